/*
 * Models a horizontal family line at a stored height y between two parent bars, and draws it in
 * the style set by KEY_FAMILYSTYLE. The first constructor links the bar and both parent bars in
 * both directions. getRange later reads the two parent bars back from leaders, orders them left to
 * right into pb1 and pb2, and builds the range that update stores. A bar built from a handle
 * therefore needs update to run before paint or the parent getters use pb1 and pb2. Shifting moves
 * every connected bar at the same height, and changed bars are collected in the static modified
 * list.
 */
using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc {

/// <summary>
/// Horizontal bar joining two partners' parent bars at height y; line style comes from
/// KEY_FAMILYSTYLE.
/// </summary>
public class FamilyBar : Element {
  //==================================================================

  private class ElementXSorter : Sorter {
    /// <summary>
    /// Sorting runs in the base constructor, so building this sorter reorders the passed array.
    /// </summary>
    public ElementXSorter (Element [] a) : base (a) {}
    public override int compare (object x, object y) {
      Element fx = (Element) x;
      Element fy = (Element) y;
      // The sum of left and right x orders elements by centre. For example, ranges 10..30 and
      // 20..24 give 40 and 44, so the first sorts earlier; equal sums fall back to the handle.
      int rx = fx.getInnerRange ().p1.x + fx.getInnerRange ().p2.x;
      int ry = fy.getInnerRange ().p1.x + fy.getInnerRange ().p2.x;
       int c = rx - ry;
      if (c != 0) {
        return c;
      }
      return fx.getHandle () - fy.getHandle ();
    }
  }

  private const int AFFAIR_WIDTH = 10;
  private const int AFFAIR_GAP = 3;
  private const int AFFAIR_HEIGHT = 7;

  /// <summary>
  /// Key and value pairs used as each bar's initial properties.
  /// </summary>
  private static int [] DEFAULT_PROPERTIES = {
    Key.FOREGROUND, 1,
    Key.PEDIGREE_THICK, 0,
    Framework.KEY_PENCOLOR, Framework.COLOR_BLACK,
    Framework.KEY_FAMILYSTYLE, 0
  };

  //------------------------------------------------------------------

  private static GVector modified = new GVector ();

  //------------------------------------------------------------------

  private int y;
  private ParentBar pb1;
  private ParentBar pb2;

  //------------------------------------------------------------------

  public FamilyBar (ParentBar pb1, ParentBar pb2, int y) {
    // Each side ends up in the other's leaders, which getRange and getExtensions both walk.
    properties.init (DEFAULT_PROPERTIES);
    link (pb1);
    pb1.link (this);
    link (pb2);
    pb2.link (this);
    this.y = y;
  }
  public FamilyBar (int handle) : base (handle) {
    properties.init (DEFAULT_PROPERTIES);
  }

  //------------------------------------------------------------------

  private int getHeight () {
    // PEDIGREE_THICK doubles the stroke thickness.
    int h = properties.getLogicalValue (Key.PEDIGREE_THICK)? 2: 1;
    // The solid-and-dotted style triples the height; for example, a thick bar in that style is 6
    // high.
    switch (properties.getValue (Framework.KEY_FAMILYSTYLE)) {
      case Framework.FAMILYSTYLE_SOLIDANDDOTTED :
        return 3 * h;
    }
    return h;
  }

  public int getTopY () {
    return y;
  }
  public int getBottomY () {
    // Bottom edge uses only the stroke thickness, not the extra height of the solid-and-dotted
    // style.
    return y + (properties.getLogicalValue (Key.PEDIGREE_THICK)? 2: 1);
  }

  //------------------------------------------------------------------

  public override int getElementIndex () {
    return Framework.ELEMENT_FAMILYBAR;
  }
  public override int getPaintIndex () {
    return Framework.PAINT_FAMILIES;
  }
  public override int getBarIndex () {
    return Framework.BAR_FAMILY;
  }
  public override int getTableIndex () {
    return Framework.TABLE_FAMILY;
  }

  //------------------------------------------------------------------

  public Figure getLeftParent () {
    return pb1.getParent ();
  }
  public Figure getRightParent () {
    return pb2.getParent ();
  }

  //------------------------------------------------------------------

  public override void paint (Graphics g) {
    int h = properties.getLogicalValue (Key.PEDIGREE_THICK)? 2: 1;
    Point p1 = new Point (pb1.getRightX (), y);
    // The right end stops h short of the right parent bar's left edge.
    Point p2 = new Point (pb2.getLeftX () - h, y);
    switch (properties.getValue (Framework.KEY_FAMILYSTYLE)) {
      case 0 :
        g.drawLine (properties, p1, p2);
        break;
      case Framework.FAMILYSTYLE_DOTTED :
        g.drawDottedLine (properties, p1, p2);
        break;
      case Framework.FAMILYSTYLE_SOLIDANDDOTTED :
        g.drawLine (properties, p1, p2);
        // The solid-and-dotted style adds a dotted line 2h above, inset 2h at both ends; e.g. h=2
        // gives a 4 pixel offset and inset.
        int dh = h + h;
        p1.y -= dh;
        p2.y -= dh;
        p1.x += dh;
        p2.x -= dh;
        g.drawDottedLine (properties, p1, p2);
        break;
      case Framework.FAMILYSTYLE_AFFAIR :
        g.drawDottedLine (properties, p1, p2);
        // The affair style draws a filled triangle centred on the dotted bar, AFFAIR_GAP above it.
        int xc = (p1.x + p2.x) / 2;
        Point [] ps = { new Point (xc - AFFAIR_WIDTH / 2, y - AFFAIR_GAP), new Point (xc, y - AFFAIR_GAP - AFFAIR_HEIGHT),
            new Point (xc + AFFAIR_WIDTH / 2, y - AFFAIR_GAP)};
        g.fillPolygon (properties, ps);
        break;
    }
  }
  public override void shift (int dx, int dy) {
    // dx is not used, because a family bar only moves vertically, and every bar in the connected
    // group moves by dy together.
    GVector partners = getExtensions (this, true);
    GEnumeration e = partners.elements ();
    while (e.hasMoreElements ()) {
      FamilyBar fb = (FamilyBar) e.nextElement ();
      fb.modifyBody ();
      fb.y += dy;
    }
  }
  public override bool modifyBody () {
    bool changed = base.modifyBody ();
    if (changed) {
      // Adds this bar to the static modified list each time the base class reports a change.
      modified.addElement (this);
    }
    return changed;
  }
  /// <summary>
  /// Breadth-first walk from root over parent bars whose FORK is 0, collecting family bars at
  /// root's y. With selectedOnly, selected bars are skipped since they already shift themselves.
  /// </summary>
  private static GVector getExtensions (FamilyBar root, bool selectedOnly) {
    GVector queue = new GVector ();
    GVector list = new GVector ();
    queue.addElement (root);
    while (!queue.isEmpty ()) {
      // Processes the queue first in, first out; the contains checks keep any bar from being
      // queued or listed twice.
      FamilyBar current = (FamilyBar) queue.firstElement ();
      GEnumeration e = current.leaders.elements ();
      while (e.hasMoreElements ()) {
        // Every leader of a family bar is cast to ParentBar.
        ParentBar leader = (ParentBar) e.nextElement ();
        if (leader.properties.getValue (Key.FORK) == 0) {
          GEnumeration f = leader.leaders.elements ();
          while (f.hasMoreElements ()) {
            object o = f.nextElement ();
            if (o is FamilyBar) {
              FamilyBar fb = (FamilyBar) o;
              // The skip applies only to bars found by the walk; root is always in the result,
              // even when it is selected.
              if (selectedOnly && fb.isSelected ()) {
                continue;
              }
              // Only bars at exactly root's y join, so bars that merely share a parent bar at
              // another height stay put.
              if (fb.y == root.y && !queue.contains (fb) && !list.contains (fb)) {
                queue.addElement (fb);
              }
            }
          }
        }
      }
      queue.removeElement (current);
      list.addElement (current);
    }
    return list;
  }
  public override void unlink (Element leader) {
    base.unlink (leader);
    if (leader is ParentBar) {
      // A family bar needs both parent bars, so losing either one disposes it.
      dispose ();
    }
  }

  //------------------------------------------------------------------

  public Rectangle getRange () {
    // With no leaders the result is null, which update passes to setRange.
    if (leaders.size () == 0) {
      return null;
    }
    // pb1 and pb2 are refreshed from the first two leaders and swapped so that pb1 is the left
    // one.
    pb1 = (ParentBar) leaders.elementAt (0);
    pb2 = (ParentBar) leaders.elementAt (1);
    if (pb1.getLeftX () > pb2.getLeftX ()) {
      ParentBar pbz = pb1;
      pb1 = pb2;
      pb2 = pbz;
    }
    int h = properties.getLogicalValue (Key.PEDIGREE_THICK)? 2: 1;
    int hy = 0;
    switch (properties.getValue (Framework.KEY_FAMILYSTYLE)) {
      case Framework.FAMILYSTYLE_SOLIDANDDOTTED :
        hy = 2 * h;
        break;
      case Framework.FAMILYSTYLE_AFFAIR :
        // The affair style reserves AFFAIR_WIDTH above the line for the triangle.
        hy = AFFAIR_WIDTH;
        break;
    }
    // For example, a thick bar in solid-and-dotted style spans y - 4 to y + 2 vertically, and from
    // the left bar's right edge to the right bar's left edge horizontally.
    return new Rectangle (new Point (pb1.getRightX (), y - hy), new Point (pb2.getLeftX (), y + h));
  }
  public override void update () {
    setRange (getRange ());
  }

  //------------------------------------------------------------------

  public override void write (BlobOutputStream z) {
    base.write (z);
    // y follows the base fields, and read takes it back in the same order; the parent bars are not
    // stored and come back through leaders.
    z.writeInt (y);
    z.writeStop ();
  }
  public override void read (BlobInputStream z) {
    base.read (z);
    y = z.readInt ();
    z.readStop ();
  }
  /// <summary>
  /// The tag preview uses this value to draw on the bar's line.
  /// </summary>
  public override GInteger getY () {
    return new GInteger (y);
  }
}
}
