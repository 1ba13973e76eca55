using System;
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc
{
	/// <summary>
	/// HouseholdPreview is the preview object when creating a household.
	/// </summary>
	public class HouseholdPreview : Preview
	{
		private const int NEAR = 20;

		private GVector sketch = new GVector ();
		private Household household = null;
		private bool firstTime = true;
		private bool selectionChanged = false;

		private static bool near (Point p, Point q)
		{
			// Chessboard distance: points closer than 20 pixels on both axes count as the same
			// point, which keeps the sketch from collecting dense vertices.
			return GMath.max (GMath.abs (p.x - q.x), GMath.abs (p.y - q.y)) < NEAR;
		}

		/// <summary>Standard constructor by default.</summary>
		public HouseholdPreview () : base ()
		{
			Element.deselectAll ();
			Operations.updateView ();
		}

		/// <summary>Constructs the polygonal shape considering the segments relative to existing households.</summary>
		public override void paint (Graphics g, Point p0, Point p1, bool paintAll)
		{
			Properties pen = g.getPen (Pen.FOREGROUND_THICK);
			if (firstTime)
			{
				sketch.addElement (p0);
				firstTime = false;
				// A sketch that starts on an existing household edits that household instead of
				// creating a new one.
				household = (Household) Element.find (new Rectangle (p0, p0), Element.NEAR_MARGIN, typeof (Household), null);
				// selectionChanged remembers any selection change so the view is refreshed once at the
				// end of paint.
				if (household != null) selectionChanged = household.setSelected (true) || selectionChanged;
			}
			Point p = (Point) sketch.lastElement ();
			if (!near (p, p1))
			{
				g.drawLine (pen, p, p1);
				sketch.addElement (p1);
				p = p1;
			}
			if (household != null)
				selectionChanged = household.setSelected (household == Element.find (new Rectangle (p1, p1), Element.NEAR_MARGIN, typeof (Household), null)) || selectionChanged;
			if (paintAll)
			{
				Point q = null;
				GEnumeration e = sketch.elements ();
				while (e.hasMoreElements ())
				{
					Point r = (Point) e.nextElement ();
					if (q != null)
						g.drawLine (pen, q, r);
					q = r;
				}
			}
			if (p1 != p)
				g.drawLine (pen, p, p1);
			if (selectionChanged) Operations.updateView ();
		}

		/// <summary>
		/// Constructs and returns the geometric Household born by this preview.
		/// </summary>
		/// <remarks>
		/// The construction should consider updating of the shape of existing households
		/// by checking if the new household crosses them. If they do, the new shape is fused into the old.
		/// </remarks>
		public override Element finish (Point p0, Point p1)
		{
			// A new household is only made when the sketch ends near its start, closing the loop.
			if (household == null)
			{
				sketch.addElement (p0);
				if (!near (p1, p0)) return null;
				household = new Household ();
			}
			else
			{
				// Merging requires the sketch to end on the same household it started on;
				// otherwise nothing is created.
				if (!household.isSelected ()) return null;
				sketch.addElement (p1);
				
				// create the margin rectangles at both ends of the datum vector
				Point first = (Point) sketch.firstElement ();
				Point last = (Point) sketch.lastElement ();
				Rectangle r0 = Rectangle.margin (new Rectangle (first, first), 10);
				Rectangle r1 = Rectangle.margin (new Rectangle (last, last), 10);
				
				// scan the household's shape to see where we cross it at both ends
				bool b0 = false;
				bool b1 = false;
				GVector[] paths = new GVector[2];	// the 2 paths between the 2 crossed segments, for the final update
				paths[0] = new GVector ();
				paths[1] = new GVector ();
				int k = 0;
				GEnumeration e = household.getShape ().getSegments ();
				while (e.hasMoreElements ())
				{
					Diagonal s = (Diagonal) e.nextElement ();
					paths[k].addElement (s.p1);
					// Only the first segment hit near each end counts, so one end cannot split the
					// outline twice.
					bool c0 = !b0 && s.overlaps (r0);	// is this segment crossed?
					bool c1 = !b1 && s.overlaps (r1);	// is this one?
					b0 |= c0;
					b1 |= c1;
					if (c0)
					{
						// The sketch is spliced into both paths: appended to the current one and
						// inserted at the split point of the other, so each path closes through
						// the new line.
						int n = paths[1-k].size ();
						GEnumeration g = sketch.elements ();
						while (g.hasMoreElements ())
						{
							Object o = g.nextElement ();
							paths[k].addElement (o);
							paths[1-k].insertElementAt (o, n);
						}
					}
					// The walk switches path on each crossing; when both ends hit the same segment
					// no switch happens.
					if (c0 ^ c1) k = 1 - k;
				}
				paths[0].addElement (paths[0].firstElement ());
				paths[1].addElement (paths[1].firstElement ());
				// The path with more points becomes the new outline, favouring the larger merged
				// loop.
				if (paths[0].size () > paths[1].size ())
					sketch = paths[0];
				else
					sketch = paths[1];
			}
			
			// collects a vector of pointers to all objects considered to be enclosed
			GVector enclosed = new GVector ();
			GEnumeration e1 = Element.elements ();
			while (e1.hasMoreElements ())
			{
				Element m = (Element) e1.nextElement ();
				if (m.getInnerRange () != null &&
					(	m is Figure ||
						m is ParentBar ||
						m is Label ))
					if (isInside (m.getInnerRange().center ()))
						enclosed.addElement (m);
			}
			// A loop that encloses nothing disposes the household, including an existing one being
			// edited.
			if (enclosed.isEmpty ())
			{
				household.dispose ();
				return null;
			}
			GEnumeration e2 = enclosed.elements ();
			while (e2.hasMoreElements ())
			{
				Object o = e2.nextElement ();
				if (!household.leaders.contains (o))
					household.link ((Element) o);
			}
			// Collected first because unlinking while enumerating leaders would change the vector
			// under the enumeration.
			GVector dropped = new GVector ();
			GEnumeration e3 = household.leaders.elements ();
			while (e3.hasMoreElements ())
			{
				Object o = e3.nextElement ();
				if (!enclosed.contains (o))
					dropped.addElement (o);
			}
			GEnumeration e4 = dropped.elements ();	// the elements no longer enclosed
			while (e4.hasMoreElements ())
				household.unlink ((Element) e4.nextElement ());
			household.modifyBody ();
			return household;
		}

		private bool isInside (Point pos)
		{
			if (sketch.isEmpty ()) return false;
			// Starts from the last point so the closing edge back to the first point is also
			// tested.
			Point s = (Point) sketch.lastElement ();
			bool inside = false;	// a ray casting methodology
			GEnumeration e = sketch.elements ();
			while (e.hasMoreElements ())
			{
				Point p = (Point) e.nextElement ();
				if (isCrossing (s, p, pos))
					inside = !inside;
				s = p;
			}
			return inside;
		}

		private bool isCrossing (Point p, Point q, Point pos)
		{
			// Half-open test on y: an edge touching the ray at a vertex counts once, not twice.
			if (p.y >= pos.y && q.y >= pos.y) return false;
			if (p.y <  pos.y && q.y <  pos.y) return false;
			// x where the edge meets the horizontal line through pos; crossings left of pos toggle
			// the inside flag.
			float offset = p.x - (((float)p.y - pos.y) * (p.x - q.x) / (p.y - q.y));
			return offset < pos.x;
		}
	}
}
