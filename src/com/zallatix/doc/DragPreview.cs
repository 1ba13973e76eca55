/*
 * Moves the selected element with the pointer and, on release, drops it onto another element. A
 * family tag moves onto another family bar, and a figure either becomes a child of a family bar or
 * merges into another figure. The constructor picks the dragged source. Each setState call runs
 * step, which picks the drop target again and shifts every selected element by the pointer delta.
 * finish runs step once more before applying the drop. The fields source, target and pm carry this
 * state between calls, and pm holds the pointer position already applied.
 */
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc {

public class DragPreview : Preview {
  //==================================================================

  //------------------------------------------------------------------

  private Element source;
  /// <summary>
  /// Drop candidate under the pointer; it stays selected while hovered so it is highlighted, and it
  /// is excluded from shifting.
  /// </summary>
  private Element target;
  private Point pm;

  public DragPreview () {
    // Only a single selection is dragged. With none or several selected, or with a selected
    // element that is not dragable, source stays null and no drop target is ever chosen.
    if (Element.getSelectCount () == 1) {
      GEnumeration e = Element.elements ();
      while (e.hasMoreElements ()) {
        Element x = (Element) e.nextElement ();
        if (x.isSelected () && x.isDragable ()) {
          source = x;
        }
      }
    }
  }
  public override void paint (Graphics g, Point p0, Point p1, bool paintAll) {}

  public override void setState (Point p0, Point p1) {
    step (p0, p1);
    Operations.updateDoc ();
    Operations.updateView ();
  }
  private void step (Point p0, Point p1) {
    // Previous target, compared below so the selection changes only when the hovered candidate
    // changes.
    Element t0 = target;
    if (source is FamilyTag) {
      ((FamilyTag) source).setDragMode (true);
      // Tags only land on family bars, found within SELECT_MARGIN of the pointer.
      target = Element.find (new Rectangle (p1, p1), SELECT_MARGIN, typeof (FamilyBar), null);
    }
    else if (source is Figure) {
      target = Element.find (new Rectangle (p1, p1), 0, null, source);
      if (target is Figure) {
        Figure sourceFigure = (Figure) source;
        Figure targetFigure = (Figure) target;
        // Two figures that each have a child bar cannot merge.
        if (sourceFigure.getChildBar () != null && targetFigure.getChildBar () != null) {
          target = null;
        }
        // Merging is refused when both figures are locked.
        if (target != null && source.properties.getLogicalValue (Framework.KEY_LOCKED) && target.properties.getLogicalValue (Framework.KEY_LOCKED)) {
          target = null;
        }
      }
      else
      if (target is FamilyBar) {
        ChildBar cb = ((Figure) source).getChildBar ();
        // A drop onto the family bar that the figure's own child bar already leads from is
        // refused.
        if (cb != null && cb.leaders.contains (target)) {
          target = null;
        }
      }
      else {
        target = null;
      }
    }
    if (t0 != target) {
      if (t0 != null) {
        t0.setSelected (false);
      }
      if (target != null) {
        target.setSelected (true);
      }
    }
    // The first call measures from the press point, so the first shift is p1 - p0. For example, p0
    // (10,10) and p1 (15,12) shift by (5,2), and a next p1 of (20,12) shifts by (5,0).
    if (pm == null) {
      pm = p0;
    }
    GEnumeration e = Element.elements ();
    while (e.hasMoreElements ()) {
      Element x = (Element) e.nextElement ();
      // The target is skipped, so the hovered element stays put while everything else that is
      // selected moves.
      if (x != target && x.isSelected ()) {
        x.shift (p1.x - pm.x, p1.y - pm.y);
      }
    }
    pm = p1;
  }
  public override Element finish (Point p0, Point p1) {
    step (p0, p1);
    // A tag dropped on no bar, or back on its own anchor, keeps its anchor; leaving drag mode then
    // makes update recompute x and y from the anchor and the ratio set during the drag.
    if (source is FamilyTag) {
      FamilyTag ft = (FamilyTag) source;
      if (target != null && target != ft.getAnchor ()) {
        ft.relink (target);
      }
      ft.setDragMode (false);
      ft.update ();
      return ft;
    }
    if (source is Figure) {
      if (target is FamilyBar) {
        // An existing child bar is disposed first, so the figure descends only from the new
        // family.
        ChildBar cb0 = ((Figure) source).getChildBar ();
        if (cb0 != null) {
          cb0.dispose ();
        }
        new ChildBar ((FamilyBar) target, (Figure) source);
        // After step, pm equals p1, so the x shift is 0 and the vertical shift is measured from
        // the pointer to width + 2 below the bar's bottom. For example, bottom 100, width 20 and
        // pointer y 150 give y 122 and a shift of -28.
        p1 = new Point (p1.x, ((FamilyBar) target).getBottomY () + ((Figure) source).getWidth () + 2);
        source.shift (p1.x - pm.x, p1.y - pm.y);
        return source;
      }
      if (target is Figure) {
        Point ps = ((Figure) source).position;
        Point pt = ((Figure) target).position;
        // Offset from source to target position, applied to the source's labels so they land where
        // the target's labels are.
        int dx = pt.x - ps.x;
        int dy = pt.y - ps.y;
        ParentBar pbs = ((Figure) source).getParentBar ();
        ParentBar pbt = ((Figure) target).getParentBar ();
        if (pbs != null && pbt != null) { // merge parents
          // A family bar that already links the two merging parent bars would join the figure to
          // itself, so it is disposed.
          GEnumeration ef0 = pbt.leaders.elements ();
          while (ef0.hasMoreElements ()) {
            object o0 = ef0.nextElement ();
            if (o0 is FamilyBar) {
              FamilyBar fb = (FamilyBar) o0;
              if (fb.leaders.contains (pbs)) {
                fb.dispose ();
              }
            }
          }
          // Maps each other parent bar that has a family with pbt to the family bar they share.
          GHashtable ht = new GHashtable ();
          GEnumeration ep0 = pbt.leaders.elements ();
          while (ep0.hasMoreElements ()) {
            Element f0 = (Element) ep0.nextElement ();
            if (f0 is FamilyBar) {
              GEnumeration e0 = f0.leaders.elements ();
              while (e0.hasMoreElements ()) {
                object p = e0.nextElement ();
                if (p is ParentBar && p != pbt) {
                  ht.put (p, f0);
                }
              }
            }
          }
          GEnumeration ef1 = pbs.leaders.elements ();
          while (ef1.hasMoreElements ()) {
            Element f1 = (Element) ef1.nextElement ();
            if (f1 is FamilyBar) {
              GEnumeration e1 = f1.leaders.elements ();
              while (e1.hasMoreElements ()) {
                object q = e1.nextElement ();
                // A partner that has a family with both figures yields two family bars; the
                // source's bar is folded into the target's.
                FamilyBar fb = (FamilyBar) ht.get (q);
                if (fb != null) {
                  xferLinks (f1, fb);
                }
              }
            }
          }
          xferLinks (pbs, pbt);
        }
        // Label slots by field index. The array is sized by the largest index found, with one slot
        // even when the target has no labels.
        int maxIndex = 0;
        GEnumeration ef2 = target.followers.elements ();
        while (ef2.hasMoreElements ()) {
          object fx = ef2.nextElement ();
          if (fx is Label) {
            maxIndex = GMath.max (maxIndex, ((Label) fx).getFieldIndex ());
          }
        }
        Label[] labels = new Label [maxIndex + 1];
        GEnumeration efs2 = target.followers.elements ();
        while (efs2.hasMoreElements ()) {
          object fx = efs2.nextElement ();
          if (fx is Label) {
            Label l = (Label) fx;
            int i = l.getFieldIndex ();
            labels [i] = l;
          }
        }
        GEnumeration ef3 = source.followers.elements ();
        while (ef3.hasMoreElements ()) {
          object o3 = ef3.nextElement ();
          if (o3 is Label) {
            Label l = (Label) o3;
            l.shift (dx, dy);
            int i = l.getFieldIndex ();
            // Both figures have a label in this field; the one not kept is detached. With the
            // source locked, the target's label is dropped instead.
            if (i < labels.Length && labels [i] != null) {
              Element z = source;
              if (source.properties.getLogicalValue (Framework.KEY_LOCKED)) {
                z = target;
                l = labels [i];
              }
              l.clearFieldIndex ();
              l.unlink (z);
            }
          }
        }
        // Moves the source's remaining links to the target and disposes the source, which is why
        // the target is returned as the merged figure.
        xferLinks (source, target);
        return target;
      }
    }
    return null;
  }
  /// <summary>
  /// Rewires every leader and follower of source onto target, except leaders that are figures and
  /// followers that are figure tags, which stay with source. Each moved link is also rewritten on
  /// the far side and reported through modifyLink. Source's properties are then passed to target's
  /// sup, source is disposed and target's body is marked modified.
  /// </summary>
  public static void xferLinks (Element source, Element target) {
    GVector v = new GVector ();
    GEnumeration e0 = source.leaders.elements ();
    while (e0.hasMoreElements ()) {
      Element f = (Element) e0.nextElement ();
      if (f is Figure) {
        v.addElement (f);
      }
      else {
        target.leaders.addElement (f);
        f.followers.removeElement (source);
        f.followers.addElement (target);
        f.modifyLink ();
      }
    }
    source.leaders = v;
    v = new GVector ();
    GEnumeration e1 = source.followers.elements ();
    while (e1.hasMoreElements ()) {
      Element f = (Element) e1.nextElement ();
      if (f is FigureTag) {
        v.addElement (f);
      }
      else {
        target.followers.addElement (f);
        f.leaders.removeElement (source);
        f.leaders.addElement (target);
        f.modifyLink ();
      }
    }
    source.followers = v;
    target.properties.sup (source.properties);
    source.dispose ();
    target.modifyBody ();
  }
}
}
