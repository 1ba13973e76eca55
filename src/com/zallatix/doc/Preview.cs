/*
 * Base for pointer-driven tool previews. init fixes both points at the press, and setPos moves the
 * end point, lets setState react and repaints. finish repaints and hands both points to the
 * subclass's finish, which by default returns null.
 */
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc {

public abstract class Preview {
  //==================================================================

  public const int SELECT_MARGIN = 20;

  //==================================================================

  private Point p0;
  private Point p1;

  public abstract void paint (Graphics g, Point p0, Point p1, bool paintAll);

  public Preview () {
    // Only non-drag previews make these two calls.
    if (!(this is DragPreview)) {
      App.app.showRecordView (0);
      App.app.showPropertyBar (0);
    }
  }
  public virtual void paint (Graphics g) {
    paint (g, p0, p1, true);
  }

  public void init (Point p) {
    p0 = p1 = p;
    repaint ();
  }
  public void setPos (Point p) {
    p1 = p;
    setState (p0, p1);
    repaint ();
  }

  public virtual void setState (Point p0, Point p1) {}

  public virtual Element finish () {
    repaint ();
    return finish (p0, p1);
  }
  public virtual Element finish (Point p0, Point p1) {
    return null;
  }

  private void repaint () {
    App.app.repaintAll ();
  }
}
}
