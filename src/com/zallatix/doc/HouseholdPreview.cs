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

		private GVector v = new GVector ();
		private Household h = null;
		private bool firstTime = true;
		private bool b = false;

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
			Properties pen = g.getPen (2);
			if (firstTime)
			{
				v.addElement (p0);
				firstTime = false;
				// A sketch that starts on an existing household edits that household instead of
				// creating a new one.
				h = (Household) Element.find (new Rectangle (p0, p0), 10, typeof (Household), null);
				// b remembers any selection change so the view is refreshed once at the end of
				// paint.
				if (h != null) b = h.setSelected (true) || b;
			}
			Point p = (Point) v.lastElement ();
			if (!near (p, p1))
			{
				g.drawLine (pen, p, p1);
				v.addElement (p1);
				p = p1;
			}
			if (h != null)
				b = h.setSelected (h == Element.find (new Rectangle (p1, p1), 10, typeof (Household), null)) || b;
			if (paintAll)
			{
				Point q = null;
				GEnumeration e = v.elements ();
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
			if (b) Operations.updateView ();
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
			if (h == null)
			{
				v.addElement (p0);
				if (!near (p1, p0)) return null;
				h = new Household ();
			}
			else
			{
				// Merging requires the sketch to end on the same household it started on;
				// otherwise nothing is created.
				if (!h.isSelected ()) return null;
				v.addElement (p1);
				
				// create the margin rectangles at both ends of the datum vector
				Point first = (Point) v.firstElement ();
				Point last = (Point) v.lastElement ();
				Rectangle r0 = Rectangle.margin (new Rectangle (first, first), 10);
				Rectangle r1 = Rectangle.margin (new Rectangle (last, last), 10);
				
				// scan the household's shape to see where we cross it at both ends
				bool b0 = false;
				bool b1 = false;
				GVector[] w = new GVector[2];	// the 2 paths between the 2 crossed segments, for the final update
				w[0] = new GVector ();
				w[1] = new GVector ();
				int k = 0;
				GEnumeration e = h.getShape ().getSegments ();
				while (e.hasMoreElements ())
				{
					Diagonal s = (Diagonal) e.nextElement ();
					Point p = s.p1;
					w[k].addElement (p);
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
						int n = w[1-k].size ();
						GEnumeration g = v.elements ();
						while (g.hasMoreElements ())
						{
							Object o = g.nextElement ();
							w[k].addElement (o);
							w[1-k].insertElementAt (o, n);
						}
					}
					// The walk switches path on each crossing; when both ends hit the same segment
					// no switch happens.
					if (c0 ^ c1) k = 1 - k;
				}
				w[0].addElement (w[0].firstElement ());
				w[1].addElement (w[1].firstElement ());
				// The path with more points becomes the new outline, favouring the larger merged
				// loop.
				if (w[0].size () > w[1].size ())
					v = w[0];
				else
					v = w[1];
			}
			
			// collects a vector of pointers to all objects considered to be enclosed
			GVector w3 = new GVector ();
			GEnumeration e1 = Element.elements ();
			while (e1.hasMoreElements ())
			{
				Element m = (Element) e1.nextElement ();
				if (m.getInnerRange () != null &&
					(	m is Figure ||
						m is ParentBar ||
						m is Label ))
					if (isInside (m.getInnerRange().center ()))
						w3.addElement (m);
			}
			// A loop that encloses nothing disposes the household, including an existing one being
			// edited.
			if (w3.isEmpty ())
			{
				h.dispose ();
				return null;
			}
			GEnumeration e2 = w3.elements ();
			while (e2.hasMoreElements ())
			{
				Object o = e2.nextElement ();
				if (!h.leaders.contains (o))
					h.link ((Element) o);
			}
			// Collected first because unlinking while enumerating leaders would change the vector
			// under the enumeration.
			GVector w4 = new GVector ();
			GEnumeration e3 = h.leaders.elements ();
			while (e3.hasMoreElements ())
			{
				Object o = e3.nextElement ();
				if (!w3.contains (o))
					w4.addElement (o);
			}
			GEnumeration e4 = w4.elements ();	// the elements no longer enclosed
			while (e4.hasMoreElements ())
				h.unlink ((Element) e4.nextElement ());
			h.modifyBody ();
			return h;
		}

		private bool isInside (Point pos)
		{
			if (v.isEmpty ()) return false;
			// Starts from the last point so the closing edge back to the first point is also
			// tested.
			Point s = (Point) v.lastElement ();
			bool b = false;	// a ray casting methodology
			GEnumeration e = v.elements ();
			while (e.hasMoreElements ())
			{
				Point p = (Point) e.nextElement ();
				if (isCrossing (s, p, pos))
					b = !b;
				s = p;
			}
			return b;
		}

		private bool isCrossing (Point p, Point q, Point pos)
		{
			// Half-open test on y: an edge touching the ray at a vertex counts once, not twice.
			if (p.y >= pos.y && q.y >= pos.y) return false;
			if (p.y <  pos.y && q.y <  pos.y) return false;
			// x where the edge meets the horizontal line through pos; crossings left of pos toggle
			// the inside flag.
			float offset = p.x - (((float)p.y - (float)pos.y) * (p.x - q.x) / (p.y - q.y));
			return offset < pos.x;
		}
	}
}
