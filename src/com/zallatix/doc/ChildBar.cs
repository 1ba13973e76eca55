/*
 * Lays out and paints the line that joins a child figure to its family bar, either as a vertical
 * strip or as a slanted Diagonal, with solid and dotted styles, a culture marker and an identical
 * twin marker. update() takes the child and family bar from the leaders and places the root of the
 * line on the family bar at a weighted mean of the child x positions of this bar and its linked
 * twin bars. It then builds the range and recomputes the twin markers for itself and its
 * followers. Twin groups are mutual links between ChildBars, ordered by compareSiblingRank, and
 * setProperty on KEY_TWIN splits or joins them. paint draws from the range, diagonal and marker
 * points that the latest update left behind.
 */
using System;
using com.zallatix.util;
using com.zallatix.client;

namespace com.zallatix.doc
{
  public class ChildBar : Element
  {
    /// <summary>
    /// Pairs of key and initial value for properties.init; style 0 paints a plain solid line,
    /// culture 0 paints no marker, and twin 0 is the value whose setting splits a bar off from its
    /// group.
    /// </summary>
    private static int[] DEFAULT_PROPERTIES = new int[]
    {
      Key.FOREGROUND, 1,
      Key.PEDIGREE_THICK, 0,
      Framework.KEY_PENCOLOR, Framework.COLOR_BLACK,
      Framework.KEY_CHILDSTYLE, 0,
      Framework.KEY_CHILD_CULTURE, 0,
      Framework.KEY_TWIN, 0
    };

    /// <summary>
    /// Width of each arc box in the single culture marker, and also the horizontal reach added on
    /// each side of the range centre in update.
    /// </summary>
    private const int IMMIGRATION_DIAMETER = 10;
    private const int IMMIGRATION_GAP = 4;
    /// <summary>
    /// Depth below the family bar at which twin marker endpoints sit; no marker is drawn unless the
    /// child's top lies more than this below the bar.
    /// </summary>
    private const int IDENTICAL_TWIN_MARKER_DROP = 10;

    /// <summary>
    /// familyBar and child are cached from the leaders by update, or filled lazily by the twin
    /// code; diagonal is null while the line is vertical.
    /// </summary>
    private FamilyBar familyBar;
    private Figure child;
    private Diagonal diagonal;

    /*
     * rootX is the x-coordinate of the child line.
     */
    private int rootX;

    /*
     * identicalTwinMarker1 and identicalTwinMarker2 are the endpoints of the
     * identical twin marker.  Both are null when no marker is shown.
     */
    private Point identicalTwinMarker1;
    private Point identicalTwinMarker2;

    public ChildBar(FamilyBar familyBar, Figure child)
    {
      // Linking both leaders marks this bar body-modified, so the next update pass lays it out.
      properties.init(DEFAULT_PROPERTIES);
      link(familyBar);
      link(child);
    }
	
    public ChildBar(int handle) : base(handle)
    {
      // Used when restoring from a blob; the leaders arrive later through restore.
      properties.init(DEFAULT_PROPERTIES);
    }

    public override void unlink(Element leader)
    {
      // A ChildBar leader is a twin link, so losing it only forces a new layout; losing the child
      // or the family bar disposes the whole bar, which in turn unlinks its remaining leaders.
      base.unlink(leader);
      if (leader is ChildBar)
      {
	modifyBody();
      }
      else
      {
	dispose();
      }
    }

    private int getLineWidth()
    {
      // Line width is 1 pixel, or 2 when the pedigree-thick flag is set.
      int width = 1;
      if (properties.getLogicalValue(Key.PEDIGREE_THICK))
      {
	width *= 2;
      }
      return width;
    }

    /// <summary>
    /// CHILDSTYLE_SOLIDANDDOTTED draws a solid and a dotted line side by side, so the bar is three
    /// line widths wide.
    /// </summary>
    private int getWidth()
    {
      // Example: a thick solid-and-dotted bar is 2 * 3 = 6 pixels wide.
      int width = getLineWidth();
      if (properties.getValue(Framework.KEY_CHILDSTYLE) == Framework.CHILDSTYLE_SOLIDANDDOTTED)
      {
	width *= 3;
      }
      return width;
    }
	
    public Figure getChild()
    {
      // Returns the first Figure among the leaders, or null when there is none.
      GEnumeration en = leaders.elements();
      while (en.hasMoreElements()) 
      {
	Object o = en.nextElement();
	if (o is Figure)
	{
	  return (Figure) o;
	}
      }
      return null;
    }

    public FamilyBar getFamilyBar()
    {
      // Returns the first FamilyBar among the leaders, or null when there is none.
      GEnumeration en = leaders.elements();
      while (en.hasMoreElements()) 
      {
	Object o = en.nextElement();
	if (o is FamilyBar)
	{
	  return (FamilyBar) o;
	}
      }
      return null;
    }

    public override int getElementIndex()
    {
      return Framework.ELEMENT_CHILDBAR;
    }
	
    public override int getPaintIndex()
    {
      return Framework.PAINT_FAMILIES;
    }
	
    public override int getBarIndex()
    {
      return Framework.BAR_CHILD;
    }
	
    public override bool isDragable()
    {
      return false;
    }
	
    public override void paintHighlight(Graphics g)
    {
      // A slanted bar highlights its own rotated strip rather than the bounding rectangle.
      if (diagonal != null)
      {
	diagonal.paintHighlight(g);
      }
      else
      {
	base.paintHighlight(g);
      }
    }
	
    public override bool overlaps(Rectangle r)
    {
      // A slanted bar is hit-tested against its segment; a vertical one uses the inner range.
      if (diagonal != null)
      {
	return diagonal.overlaps(r);
      }
      else
      {
	return base.overlaps(r);
      }
    }
	
    public int getRootX()
    {
      return rootX;
    }
	
    /*
     * Returns a negative number if cb is older than this ChildBar,
     * returns 0 if cb is the same as this ChildBar,
     * a positive number if cb is younger than this ChildBar.
     */
    public int compareSiblingRank(ChildBar cb)
    {
      // Ranking tests the root x first, then the direction of the two child lines, then their
      // horizontal offsets, and only then falls back to element indices.
      if (cb == this)
      {
	return 0;
      }
      float dx = cb.getRootX() - rootX;
      if (dx > 0)
      {
	return 1;
      }
      if (dx < 0)
      {
	return -1;
      }	
      // The cache may still be empty when another bar calls this before this bar's own update, so
      // it is filled and the leaders are updated on demand.
      if (child == null)
      {
	child = getChild();
	child.update();
      }
      if (familyBar == null)
      {
	familyBar = getFamilyBar();
	familyBar.update();
      }
      Point p1 = getChild().position;
      float dx1 = p1.x - rootX;
      float dy1 = p1.y - familyBar.getBottomY();
      Point p2 = cb.getChild().position;
      float dx2 = p2.x - rootX;
      float dy2 = p2.y - familyBar.getBottomY();
      // Cross product of the two lines from the shared root. Example: root (100, 50), this child
      // at (80, 150) and cb's child at (120, 150) give 20*100 - (-20)*100 = 4000 > 0, so cb ranks
      // after this bar.
      float angleCross = dx2 * dy1 - dx1 * dy2;
      if (angleCross > 0) 
      { 
	return 1;
      }
      if (angleCross < 0) 
      {
	return -1;
      }
      if (dx1 < dx2) 
      {
	return 1;
      }
      if (dx1 > dx2) 
      {
	return -1; 
      }	
      // Both indices come from this bar, so two bars that tie on every geometric test give -1.
      int thisElementIndex = getElementIndex();
      int cbElementIndex = getElementIndex();
      if (thisElementIndex < cbElementIndex) 
      {
	return 1;
      }
      return -1;
    }

    /// <summary>
    /// KEY_TWIN sets twin grouping. Setting 0 splits this bar and younger group members from the
    /// older ones. Setting a nonzero value from 0 joins this group with the group of the nearest
    /// older sibling; with no older sibling nothing changes and false is returned.
    /// </summary>
    public override bool setProperty(int key, int value)
    {
      if (key == Framework.KEY_TWIN)
      {
	// Splitting: followers that rank after this bar join it in current and the rest go to others,
	// then every link between the two sets is removed in both directions. Example: group A, B, C
	// with B set to 0 leaves A alone and B, C linked.
	if (value == 0)
	{
	  GVector current = new GVector();
	  GVector others = new GVector();
	  current.addElement(this);
	  GEnumeration en = followers.elements();
	  while (en.hasMoreElements())
	  {
	    ChildBar cb = (ChildBar) en.nextElement();
	    if (cb.compareSiblingRank(this) > 0)
	    {
	      current.addElement(cb);
	    }
	    else
	    {
	      others.addElement(cb);
	    }
	  }
	  en = current.elements();
	  while (en.hasMoreElements())
	  {
	    ChildBar cb1 = (ChildBar) en.nextElement();
	    GEnumeration en2 = others.elements();
	    while (en2.hasMoreElements())
	    {
	      ChildBar cb2 = (ChildBar) en2.nextElement();
	      cb1.unlink(cb2);
	      cb2.unlink(cb1);
	    }
	  }
	}
	else if (properties.getValue(key) == 0)
	{
	  // Among the family bar's child bars, keeps those that rank after this one and picks the
	  // closest: a candidate replaces best when it ranks before best. This bar itself ranks 0 and
	  // is never chosen.
	  ChildBar best = null;
	  GEnumeration en = familyBar.followers.elements();
	  while (en.hasMoreElements()) 
	  {
	    Object o = en.nextElement();
	    if (o is ChildBar)
	    {
	      ChildBar maybe = (ChildBar) o;
	      if (compareSiblingRank(maybe) > 0)
	      {
		if (best == null || best.compareSiblingRank(maybe) < 0)
		{
		  best = maybe;
		}
	      }
	    }
	  }
	  if (best == null)
	  {
	    // With no such neighbour the property is left unchanged, because base.setProperty is
	    // skipped.
	    return false;
	  }
	  // Both groups are merged by linking every pair both ways; link ignores pairs that already
	  // exist, and self-pairs are skipped.
	  GVector cur = new GVector();
	  cur.addElement(this);
	  GEnumeration en2 = followers.elements();
	  while (en2.hasMoreElements())
	  {
	    cur.addElement(en2.nextElement());
	  }
	  GVector prev = new GVector();
	  prev.addElement(best);
	  GEnumeration en3 = best.followers.elements();
	  while (en3.hasMoreElements())
	  {
	    prev.addElement(en3.nextElement());
	  }
	  en = cur.elements();
	  while (en.hasMoreElements())
	  {
	    ChildBar cb1 = (ChildBar) en.nextElement();
	    GEnumeration en4 = prev.elements();
	    while (en4.hasMoreElements())
	    {
	      ChildBar cb2 = (ChildBar) en4.nextElement();
	      if (cb1 != cb2)
	      {
		cb1.link(cb2);
		cb2.link(cb1);
	      }
	    }
	  }
	}
      }
      // Stores the value, and a real change marks the body modified.
      return base.setProperty(key, value);
    }
	
    /*
     * Computes the endpoints of the identical twin marker (if one exists).
     */
    public void updateIdenticalTwinMarker()
    {
      if (child == null)
      {
	child = getChild();
	child.update();
      }
      if (familyBar == null)
      {
	familyBar = getFamilyBar();
	familyBar.update();
      }
      // Cleared first so that every early return leaves no marker.
      identicalTwinMarker1 = null;
      identicalTwinMarker2 = null;

      // If the marker cannot be shown, then we can stop early and return
      // immediately with identicalTwinMarker1 and identicalTwinMarker2 still
      // equal to null.
      int y1 = familyBar.getBottomY();
      // Example: bar bottom at 100 and child top at 108 give a drop of 8, which is at most 10, so
      // no marker is drawn.
      int y2 = child.getOuterRange().p1.y;
      if (y2 - y1 <= IDENTICAL_TWIN_MARKER_DROP)
      {		
	return;
      }
		
      // Get the youngest twin older than *this* and keep it in older only if
      // it is marked as an identical twin.
      ChildBar older = null;
      // Among group members that rank at or before this bar, the latest-ranked one is kept as the
      // older neighbour.
      GEnumeration en = followers.elements();
      while (en.hasMoreElements())
      {
	ChildBar cb = (ChildBar) en.nextElement();
	if (compareSiblingRank(cb) <= 0)
	{
	  if (older == null || older.compareSiblingRank(cb) > 0)
	  {
            older = cb;
	  }
	}
      }
      // An older neighbour counts only when it is marked TWIN_IDENTICAL.
      if (older != null && older.properties.getValue(Framework.KEY_TWIN) != Framework.TWIN_IDENTICAL)
      {
	older = null;
      }
		
      // Get the oldest ChildBar younger than *this* and set younger to
      // reference it.
      ChildBar younger = null;
      // The younger side is looked for only when this bar is itself marked identical, because the
      // marker joins a bar to its identical-marked predecessor.
      if (properties.getValue(Framework.KEY_TWIN) == Framework.TWIN_IDENTICAL)
      {
	en = followers.elements();
	while (en.hasMoreElements())
	{
	  ChildBar cb = (ChildBar) en.nextElement();
	  if (compareSiblingRank(cb) >= 0)
	  {
	    if (younger == null || younger.compareSiblingRank(cb) < 0)
	    {
	      younger = cb;
	    }
	  }
	}
      }

      // If neither an older nor a younger identical twin was found, then we
      // can stop early and return immediately with identicalTwinMarker1 and
      // identicalTwinMarker2 still equal to null.
      if (older == null && younger == null)
      {	
	return;
      }

      // Set the coordinates of identicalTwinMarker1 and identicalTwinMarker2.
      identicalTwinMarker1 = computeIdenticalTwinMarkerEndpoint(older);
      identicalTwinMarker2 = computeIdenticalTwinMarkerEndpoint(younger);
    }
	
    /// <summary>
    /// Finds where cb's child line crosses the depth bottom + DROP by linear interpolation.
    /// Example: root (100, 50) and child at x 140 with top 150 give x = 100 + 40*10/100 = 104 and y
    /// = 60; when the child is not deeper than that, the child's x is used instead.
    /// </summary>
    private Point computeIdenticalTwinMarkerEndpoint(ChildBar cb)
    {
      if (cb == null)
      {
	cb = this;
      }
      // Unlike compareSiblingRank, these lazy fills do not call update on the leaders.
      if (cb.familyBar == null)
      {
	cb.familyBar = cb.getFamilyBar();
      }
      if (cb.child == null)
      {
	cb.child = cb.getChild();
      }
      int x1 = cb.rootX;
      int y1 = cb.familyBar.getBottomY();
      int x2 = cb.child.position.x;
      int y2 = cb.child.getOuterRange().p1.y;			
      int x3 = (y2 > y1 + IDENTICAL_TWIN_MARKER_DROP) 
	? x1 + (x2 - x1) * IDENTICAL_TWIN_MARKER_DROP / (y2 - y1)
	: x2;
      int y3 = y1 + IDENTICAL_TWIN_MARKER_DROP;
      return new Point(x3, y3);
    }

    public override void paint(Graphics g)
    {
      int childStyle = properties.getValue(Framework.KEY_CHILDSTYLE);

      // Marker2 is set whenever marker1 is, because both come from the same call.
      if (identicalTwinMarker1 != null)
      {
	g.drawLine(g.getPen(Pen.FOREGROUND), identicalTwinMarker1, identicalTwinMarker2);
      }	

      // Vertical lines end one line width above the bottom of the inner range.
      int y = getInnerRange().p2.y - getLineWidth();
      switch (childStyle)
      {
      // Solid pass: it covers style 0 and the solid half of solid-and-dotted.
      case 0:
      case Framework.CHILDSTYLE_SOLIDANDDOTTED:
      {
	if (diagonal != null)
	{
	  // The solid line is offset half the bar width to one side. Example: a thin solid-and-dotted
	  // bar has width 3, so the solid line sits at +1.5 and the dotted line at -1.5 + 1 = -0.5.
	  float f = getWidth() / 2.0f;
	  Point p1 = diagonal.translate(0, f);
	  Point p2 = diagonal.translate(diagonal.len, f);
	  g.drawLine(properties, p1, p2);
	}
	else
	{
	  // The vertical line is centred on the range; for solid-and-dotted, the solid line is shifted
	  // one line width left and the dotted line one line width right.
	  int x = (getInnerRange().center().x - getLineWidth() / 2);
	  if (childStyle == Framework.CHILDSTYLE_SOLIDANDDOTTED)
	  {
	    x -= getLineWidth();
	  }
	  g.drawLine(properties, new Point(x, getInnerRange().p1.y), new Point(x, y));
	}			
	break;
      }
      }
      // Dotted pass: it covers the dotted style and the dotted half of solid-and-dotted.
      switch (childStyle)
      {
      case Framework.CHILDSTYLE_DOTTED:
      case Framework.CHILDSTYLE_SOLIDANDDOTTED:
      {
	if (diagonal != null)
	{
	  float f = - getWidth() / 2.0f + getLineWidth();
	  Point p1 = diagonal.translate(0, f);
	  Point p2 = diagonal.translate(diagonal.len, f);
	  g.drawDottedLine(properties, p1, p2);
	}
	else
	{
	  int x = (getInnerRange().center().x - getLineWidth() / 2);
	  if (childStyle == Framework.CHILDSTYLE_SOLIDANDDOTTED)
	  {
	    x += getLineWidth();
	  }
	  g.drawDottedLine(properties, new Point(x, getInnerRange().p1.y), new Point(x, y));
	}						
	break;
      }
      }

      switch (properties.getValue(Framework.KEY_CHILD_CULTURE))
      {
      case 0:
      {
	break;
      }
      case Framework.CHILDCULTURE_SINGLE:
      {
	// The marker sits at the midpoint of the slanted line, pushed half the bar width sideways, or
	// at the centre of the vertical range.
	float halfWidth = getWidth() / 2.0f;
	Point p;
	if (diagonal != null)
	{
	  p = diagonal.translate(diagonal.len / 2, halfWidth);
	}
	else
	{
	  p = getInnerRange().center();
	}
	// Two 10-pixel arcs on either side of the centre point, the left one starting at 180 and the
	// right one at 0, each sweeping 180.
	g.drawArc(g.getPen(Pen.FOREGROUND), new Rectangle(p.x - IMMIGRATION_DIAMETER - 1, p.y - 5, IMMIGRATION_DIAMETER, IMMIGRATION_DIAMETER), 180, 180);
	g.drawArc(g.getPen(Pen.FOREGROUND), new Rectangle(p.x, p.y - 5, IMMIGRATION_DIAMETER, IMMIGRATION_DIAMETER), 0, 180);
	break;
      }
      case Framework.CHILDCULTURE_DOUBLE:
      {
	float halfWidth = getWidth() / 2.0f;
	Point p;
	if (diagonal != null)
	{
	  p = diagonal.translate(diagonal.len / 2, halfWidth);
	}
	else
	{
	  p = getInnerRange().center();
	}
	// The double marker combines small 4-pixel arcs with large 12-pixel arcs, placed around the
	// same centre point.
	int side = 4;
	int diameter = 12;
	g.drawArc(g.getPen(Pen.FOREGROUND), new Rectangle(p.x - IMMIGRATION_DIAMETER + side, p.y - side / 2, side, side), 180, 180);
	g.drawArc(g.getPen(Pen.FOREGROUND), new Rectangle(p.x - IMMIGRATION_DIAMETER, p.y - diameter / 2, diameter, diameter), 180, 180);
	g.drawArc(g.getPen(Pen.FOREGROUND), new Rectangle(p.x - IMMIGRATION_DIAMETER + side + side, p.y - diameter / 2, diameter, diameter), 0, 180);
	g.drawArc(g.getPen(Pen.FOREGROUND), new Rectangle(p.x - IMMIGRATION_DIAMETER + diameter, p.y - side / 2, side, side), 0, 180);
	break;
      }
      }
    }
		
    public override void update()
    {
      // Disposed bars keep their last layout and are not updated.
      if (isDisposed())
      {
	return;
      }
      // When the leaders hold several figures or family bars, the last one found is cached.
      GEnumeration en = leaders.elements();
      while (en.hasMoreElements()) 
      {
	Object o = en.nextElement();
	if (o is Figure)
	{
	  child = (Figure) o;
	}
	if (o is FamilyBar)
	{
	  familyBar = (FamilyBar) o;
	}
      }
      // Until both leaders are present and live, the range is left as it was.
      if (child == null || familyBar == null)
      {
	return;
      }
      if (child.isDisposed() || familyBar.isDisposed())
      {
	return;
      }
      int childY = child.position.y;
      // A nonzero KEY_FIGURE moves the end of the line up by half the child's width.
      if (child.properties.getValue(Framework.KEY_FIGURE) != 0)
      {
	childY -= child.getWidth() / 2;
      }
      // Each child is weighted by 1/drop, and drops of zero or less count as 1, which avoids a
      // division by zero. Example: this child at x 100 with drop 100 and a twin at x 200 with drop
      // 50 give (1 + 4) / 0.03, which rounds to 167.
      int drop = child.position.y - familyBar.getBottomY();
      if (drop <= 0)
      {
	drop = 1;
      }
      float f = 1.0f / drop;
      float tx = f * child.position.x;
      float ta = f;
      GEnumeration en2 = followers.elements();
      while (en2.hasMoreElements()) 
      {
	Point pc = ((ChildBar) en2.nextElement()).getChild().position;
	drop = pc.y - familyBar.getBottomY();
	if (drop <= 0)
	{
	  drop = 1;
	}
	f = 1.0f / drop;
	tx += f * pc.x;
	ta += f;
      }
      rootX = GMath.round(tx / ta);
      // The root is clamped into the family bar's horizontal span.
      rootX = GMath.max(rootX, familyBar.getInnerRange().p1.x);
      rootX = GMath.min(rootX, familyBar.getInnerRange().p2.x);
      Rectangle r = null;
      // Any horizontal offset makes the line a Diagonal. For a vertical line, (width + 1) / 2
      // covers odd widths: width 3 spans from -1 to +2.
      if (rootX != child.position.x)
      {
	diagonal = new Diagonal(new Point(rootX, familyBar.getBottomY())
				, new Point(child.position.x, childY), getWidth());
	r = diagonal.getRange();
      }
      else
      {
	diagonal = null;
	r = new Rectangle(new Point(child.position.x - getWidth() / 2
				    , familyBar.getBottomY())
			  , new Point(child.position.x + (getWidth() + 1) / 2
				      , childY));
      }
      // The culture marker needs room beyond a narrow line, so the range is widened by the
      // diameter on each side of its centre.
      if (properties.getLogicalValue(Framework.KEY_CHILD_CULTURE))
      {
	Point p = r.center();
	r = Rectangle.span(r, new Rectangle
			   (p.x - IMMIGRATION_DIAMETER, p.y, 2 * IMMIGRATION_DIAMETER, 1));
      }
      // Exceptions from the range and marker updates are swallowed, so base.update still runs.
      try
      {
	setRange(r);
	updateIdenticalTwinMarker();
	// Each twin's marker endpoints depend on this bar's new root and range, so they are recomputed
	// as well.
	GEnumeration cbEnum = followers.elements();
	while (cbEnum.hasMoreElements())
	{
	  ChildBar cb = (ChildBar) cbEnum.nextElement();
	  cb.updateIdenticalTwinMarker();
	}
      }
      catch (Exception)
      {
      }
      base.update();
    }

    public override void write(com.zallatix.blob.BlobOutputStream z)
    {
      // An extra stop marker follows Element's data, and read must consume it in the same order.
      base.write(z);
      z.writeStop();
    }
 
    public override void read(com.zallatix.blob.BlobInputStream z)
    {
      base.read(z);
      z.readStop();
    }

  }
}
