/*
 * Draws a separation or divorce mark, optionally crossed for reconciliation, on the family bar it
 * is linked to as its anchor. Its horizontal place is kept as ratio, a 0 to 1 fraction along the
 * anchor's range. ratioToX and xToRatio convert between ratio and x, and update rebuilds x and y
 * from the anchor. DragPreview switches on drag mode, during which shift moves the tag freely, and
 * then relinks the tag to the bar it is dropped on.
 */
using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc {

/// <summary>
/// Mark placed on a family bar; its position is stored as a ratio along the bar so it follows when
/// the bar stretches.
/// </summary>
public class FamilyTag : Element {
  //==================================================================

  private static int [] DEFAULT_PROPERTIES = {
    Framework.KEY_FAMILYTAG, Framework.FAMILYTAG_SEPARATION
  };

  //------------------------------------------------------------------

  private float ratio;
  private int x;
  private int y;
  /// <summary>
  /// While this is set, shift moves x and y freely and update keeps them instead of recomputing
  /// them from the anchor.
  /// </summary>
  private bool dragMode;

  public void setDragMode (bool b) {
    dragMode = b;
  }

  private void ratioToX () {
    Rectangle r = ((FamilyBar) getAnchor ()).getRange ();
    // Interpolates along the bar and keeps 8 pixels from each end; e.g. bar 100 to 200 with ratio
    // 0.5 gives 150.
    x = GMath.round (this.ratio * r.p2.x + (1.0f - this.ratio) * r.p1.x);
    x = GMath.max (x, r.p1.x + 8);
    x = GMath.min (x, r.p2.x - 8);
  }
  /// <summary>
  /// Inverse of ratioToX, clamped to 0..1. For example, x 175 on a bar from 100 to 200 gives 0.75,
  /// and x 250 gives 1.
  /// </summary>
  private void xToRatio () {
    Rectangle r = ((FamilyBar) getAnchor ()).getRange ();
    this.ratio = 1.0f * (x - r.p1.x) / (r.p2.x - r.p1.x);
    if (this.ratio < 0.0f) {
      this.ratio = 0.0f;
    }
    if (this.ratio > 1.0f) {
      this.ratio = 1.0f;
    }
  }

  //------------------------------------------------------------------

  public FamilyTag (Point p, FamilyBar anchor) {
    properties.init (DEFAULT_PROPERTIES);
    link (anchor);
    x = p.x;
    // Converting to ratio and back pulls the pressed x onto the bar within the 8 pixel margin; y
    // is set later by update.
    xToRatio ();
    ratioToX ();
  }
  public FamilyTag (int handle) : base (handle) {
    properties.init (DEFAULT_PROPERTIES);
  }
  public override int getElementIndex () {
    return Framework.ELEMENT_FAMILYTAG;
  }
  public override int getBarIndex () {
    return Framework.BAR_FAMILYTAG;
  }
  public override void unlink (Element leader) {
    base.unlink (leader);
    // A tag does not outlive its anchor, so unlinking it disposes the tag.
    dispose ();
  }
  public void relink (Element leader) {
    // Calls the base unlink directly, so this class's override does not dispose the tag while it
    // moves to the new bar.
    base.unlink (getAnchor ());
    link (leader);
    xToRatio ();
  }
  public override int getPaintIndex () {
    return Framework.PAINT_FAMILIES;
  }
  public override bool setProperty (int key, int value) {
    // Every property value below 1 is raised to 1, whatever the key.
    if (value < 1) {
      value = 1;
    }
    return base.setProperty (key, value);
  }
  public override void shift (int dx, int dy) {
    // While dragged, the tag moves freely and ratio follows the pointer.
    if (dragMode) {
      x += dx;
      y += dy;
      xToRatio ();
      modifyBody ();
      return;
    }
    // Skipped when the anchor is selected too, since the tag follows the bar through ratio.
    if (getAnchor ().isSelected ()) {
      return;
    }
    // x is refreshed from the current bar first and only dx is then applied. dy is ignored, so the
    // tag slides along the bar.
    ratioToX ();
    x += dx;
    xToRatio ();
    modifyBody ();
  }
  public override void update () {
    if (!dragMode) {
      FamilyBar anchor = (FamilyBar) getAnchor ();
      if (anchor == null) {
        return;
      }
      ratioToX ();
      // Centres the tag vertically on the bar's line.
      y = (anchor.getTopY () + anchor.getBottomY ()) / 2;
    }
    setRange (new Rectangle (new Point (x, y), 16, 16));
  }

  public override void paint (Graphics g) {
    Properties p = g.getPen (Pen.FOREGROUND);
    int kind = properties.getValue (Framework.KEY_FAMILYTAG);
    switch (kind) {
      // Separation draws one diagonal stroke, and divorce draws two parallel ones.
      case Framework.FAMILYTAG_SEPARATION :
      case Framework.FAMILYTAG_SEPARATION_RECONCILIATION :
        g.drawLine (p, new Point (getInnerRange ().p1.x + 2,
            getInnerRange ().p2.y - 3), new Point (getInnerRange ().p2.x - 3,
            getInnerRange ().p1.y + 2));
        break;
      case Framework.FAMILYTAG_DIVORCE :
      case Framework.FAMILYTAG_DIVORCE_RECONCILIATION :
        g.drawLine (p, new Point (getInnerRange ().p1.x, getInnerRange ().p2.y - 3),
            new Point (getInnerRange ().p2.x - 5, getInnerRange ().p1.y + 2));
        g.drawLine (p, new Point (getInnerRange ().p1.x + 4, getInnerRange ().p2.y - 3),
            new Point (getInnerRange ().p2.x - 1, getInnerRange ().p1.y + 2));
        break;
    }
    // Reconciliation kinds add a stroke on the other diagonal, crossing the first mark.
    switch (properties.getValue (Framework.KEY_FAMILYTAG)) {
      case Framework.FAMILYTAG_SEPARATION_RECONCILIATION :
      case Framework.FAMILYTAG_DIVORCE_RECONCILIATION :
        g.drawLine (p, new Point (getInnerRange ().p1.x + 2,
            getInnerRange ().p1.y + 2), new Point (getInnerRange ().p2.x - 3,
            getInnerRange ().p2.y - 3));
        break;
    }
  }

  public override void write (BlobOutputStream z) {
    base.write (z);
    // Only ratio is saved; x and y are rebuilt from the anchor in update.
    z.writeFloat (ratio);
    z.writeStop ();
  }
  public override void read (BlobInputStream z) {
    base.read (z);
    ratio = z.readFloat ();
    z.readStop ();
  }
  public override GInteger getX () {
    return new GInteger (x);
  }
}
}
