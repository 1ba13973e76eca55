/*
 * Makes room for a newly placed figure among the other figures of its family. Starting from the
 * figure's child bar and its family bar, every ChildBar or ParentBar follower is resolved to a
 * figure and sorted into the right side or the left side of the new figure by x position. Each
 * side records how far it would have to move to keep figures at least twice the default figure
 * size from the new figure. A constrained figure clears the matching clear flag. The new figure
 * then moves instead of that side, and when both flags are cleared nothing moves.
 */
using System;
using GenogramMaker;
using com.zallatix.util;

namespace com.zallatix.doc
{
    public abstract class Arrange
    {
        public static void newFigure(Figure newFigure)
        {
            int nx = newFigure.position.x;
            // Required distance between x positions; e.g. a default size of 40 gives 80, so a
            // figure at nx + 50 needs 30 more, while one at nx + 100 needs nothing.
            int sizeDiff = 2 * Figure.getDefaultFigureSize();

            bool leftIsClear = true;
            int leftNeed = 0;
            GVector leftList = new GVector();

            bool rightIsClear = true;
            int rightNeed = 0;
            GVector rightList = new GVector();

            ChildBar cb = newFigure.getChildBar();
            if (cb == null)
            {
                // Figures without a child bar are left where they are.
                return;
            }
            FamilyBar fb = cb.getFamilyBar();

            GEnumeration e = fb.followers.elements();
            while (e.hasMoreElements())
            {
                Object obj = e.nextElement();
                bool constrained = false;
                if (obj is ChildBar)
                {
                    // A ChildBar follower stands for the child figure. It is constrained when that
                    // figure also has a ParentBar follower of its own.
                    obj = ((ChildBar)obj).getChild();
                    // If a figure has links to other figures that it +both+
                    // adopts and fosters, then, we leave it alone.
                    GEnumeration g = ((Figure)obj).followers.elements();
                    while (g.hasMoreElements())
                    {
                        if (g.nextElement() is ParentBar)
                        {
                            constrained = true;
                        }
                    }
                }
                else if (obj is ParentBar)
                {
                    // If a figure is a partner who has other partners, then,
                    // don't touch it.
                    GEnumeration g = ((ParentBar)obj).followers.elements();
                    while (g.hasMoreElements())
                    {
                        Object o = g.nextElement();
                        if (o is FamilyBar)
                        {
                            // A partner whose ParentBar also leads to a family bar other than fb
                            // is constrained.
                            if (o != fb)
                            {
                                constrained = true;
                            }
                        }
                    }
                    // The partner figure itself is also constrained when it has a ChildBar
                    // follower.
                    obj = ((ParentBar)obj).getParent();
                    // If a figure has links to other figures that it +both+
                    // adopts and fosters, then, we leave it alone.
                    g = ((Figure)obj).followers.elements();
                    while (g.hasMoreElements())
                    {
                        Object o = g.nextElement();
                        if (o is ChildBar)
                        {
                            constrained = true;
                        }
                    }
                }
                else
                {
                    // Followers that are neither ChildBar nor ParentBar are skipped.
                    continue;
                }
                int x = ((Figure)obj).position.x;
                // The left parent is never put on the right-hand list and the right parent never
                // on the left-hand one. Figures at exactly nx go on neither list.
                if (x > nx && obj != fb.getLeftParent())
                {
                    if (constrained)
                    {
                        leftIsClear = false;
                    }
                    leftNeed = GMath.max(leftNeed, sizeDiff - (x - nx));
                    // Every figure to the right is listed, not only the close ones, so the whole
                    // side moves together and keeps its spacing.
                    rightList.addElement(obj);
                }
                else if (x < nx && obj != fb.getRightParent())
                {
                    if (constrained)
                    {
                        rightIsClear = false;
                    }
                    rightNeed = GMath.max(rightNeed, sizeDiff - (nx - x));
                    leftList.addElement(obj);
                }
            }
            // Both sides hold a constrained figure, so nothing moves.
            if (!rightIsClear && !leftIsClear)
            {
                return;
            }
            if (!rightIsClear && rightNeed > 0)
            {
                // e.g. rightNeed 30 moves the new figure 30 to the right, and the right side must
                // then move 30 more than it needed before.
                newFigure.shift(rightNeed, 0);
                leftNeed += rightNeed;
                rightNeed = 0;
            }
            if (!leftIsClear && leftNeed > 0)
            {
                newFigure.shift(-leftNeed, 0);
                rightNeed += leftNeed;
                leftNeed = 0;
            }
            // The left-hand figures move left by rightNeed.
            if (rightNeed > 0)
            {
                // move left
                GEnumeration l = leftList.elements();
                while (l.hasMoreElements())
                {
                    ((Element)l.nextElement()).shift(-rightNeed, 0);
                }
            }
            if (leftNeed > 0)
            {
                // move right
                GEnumeration r = rightList.elements();
                while (r.hasMoreElements())
                {
                    ((Element)r.nextElement()).shift(leftNeed, 0);
                }
            }
            return;
        }
    }
}
