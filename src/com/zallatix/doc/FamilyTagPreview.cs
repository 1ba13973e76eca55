/*
 * Previews placing a new family tag. The constructor clears the selection. Each paint finds the
 * family bar within SELECT_MARGIN of the pointer, keeps only that bar selected and draws a thick
 * slash at the pointer's x on the bar's y. finish creates the tag there, or returns null when no
 * bar was found.
 */
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc {

public class FamilyTagPreview : Preview {

  private FamilyBar target;

  public FamilyTagPreview () {
    Element.deselectAll ();
    Operations.updateView ();
  }

  public override void paint (Graphics g, Point p0, Point p1, bool paintAll) {
    FamilyBar t = (FamilyBar) Element.find (new Rectangle (p1, p1), SELECT_MARGIN, typeof (FamilyBar), null);
    bool repaintAll = false;
    if (t != target) {
      if (target != null) {
        repaintAll = target.setSelected (false);
      }
      target = t;
      if (target != null) {
        repaintAll = target.setSelected (true) || repaintAll;
      }
    }
    if (target != null) {
      int r = 8;
      int x = p1.x;
      int y = target.getY ().intValue ();
      g.drawLine (g.getPen (Pen.FOREGROUND_THICK), new Point (x - r + 2, y + r - 3),
          new Point (x + r - 3, y - r + 2));
    }
    // A full view update runs only when a selection change asked for one.
    if (repaintAll) {
      Operations.updateView ();
    }
  }
  public override Element finish (Point p0, Point p1) {
    if (target == null) {
      return null;
    }
    return new FamilyTag (p1, target);
  }
}
}
