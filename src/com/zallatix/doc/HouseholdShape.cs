using System;
using com.zallatix.client;
using com.zallatix.util;


namespace com.zallatix.doc
{
	/// <summary>
	/// The class HouseholdShape is the basis for painting a household lines.
	/// </summary>
	/// <remarks>
	/// Normally, a household wraps up some objects, that are its 'well-intentioned' leaders.
	/// Why 'well-intentioned'? Leaders are subordinated to the users' decision;
	/// however, the household tries to cleverly infer what are the leaders that the user wants it to take responsibility for;
	/// so some unwanted subordinated elements may be excluded by the algorithm. 
	/// It is also the case that unsubordinated figures, that are unwanted to be considered as members, are nevertheless enclosed in the polygon.
	/// </remarks>
	public class HouseholdShape
	{
		private GVector vertices;	// the polygon we compute the shape for
		private GVector segments;	// the segments of the polygon in Diagonal type.
		private GVector basis;	// a placemap for comparing members, their margins and positions.
		private Rectangle innerRange;	// the total range enclosed by all members
		private Rectangle outerRange;	// the total range of the shape including it

		private const int MARGIN = 3;

		/// <summary>Gets the shape's total bounds.</summary>
		public Rectangle getRange ()
		{
			if (outerRange == null) return null;
			return new Rectangle (outerRange);
		}

		private static Rectangle getInnerRange (GVector members)
		{
			Rectangle r = null;
			GEnumeration e = members.elements ();
			while (e.hasMoreElements ())
			{
				Element o = (Element) e.nextElement ();
				if (r == null)
					r = o.getInnerRange ();
				else
					r = Rectangle.span (r, o.getInnerRange ());
			}
			return r;
		}

		public class BasisElement
		{
			public Element element;	// the element this object describes
			public bool isMember;	// true if the element is a member of the household
			public bool hasCorners;	// false if NOT in envelope (such as parent bar)
			public Rectangle r;	// its range
			public int cx;		// centers
			public int cy;		// of its bounds
			public Point ul, ur,
						 ll, lr;// and the 4 corners
			/// <summary>
			/// Insertion order, used as a tie-break so elements with equal centers keep a stable
			/// order.
			/// </summary>
			public int order;	// an index number to sort equally

			public static void sort (BasisElement[] a)
			{
				new CenterXSorter (a);
			}
		}

		public class CenterXSorter : Sorter
		{
			public CenterXSorter (BasisElement[] a) : base (a) {}

			public override int compare (Object x, Object y)
			{
				BasisElement xx = (BasisElement) x;
				BasisElement yy = (BasisElement) y;
				if (xx.cx != yy.cx)
					return xx.cx - yy.cx;
				return xx.order - yy.order;
			}
		}
		
		private GVector getBasis (GVector members)
		{
			GVector v = new GVector ();
			int i = 0;
			GEnumeration e = Element.elements ();
			while (e.hasMoreElements ())
			{
				Element o = (Element) e.nextElement ();
				if (!(o is Figure || members.contains (o))) continue;
				// Only figures and members overlapping the members' bounds matter; farther figures
				// cannot touch the outline.
				if (!o.getInnerRange().overlaps (innerRange)) continue;
				if (o.isDisposed ()) continue;
				BasisElement b = new BasisElement ();
				b.element = o;
				b.isMember = members.contains (o);
				b.r = o.getInnerRange ();
				// Parent bars are kept in the basis but have no corners, so they do not shape the
				// outline.
				b.hasCorners = !(o is ParentBar);
				if (o is Figure)
				{
					ParentBar p = ((Figure) o).getParentBar ();
					if (p != null && members.contains (p))
						b.r = Rectangle.span (b.r, p.getInnerRange ());
					FigureTag t = ((Figure) o).getTag ();
					if (t != null)
						b.r = Rectangle.span (b.r, t.getInnerRange ());
				}
				v.addElement (b);
				b.order = i++;
			}
			return v;
		}

		/// <summary>Creates a shape for the given member figures, boards, parentbars etc.</summary>
		public HouseholdShape (GVector members)
		{
			innerRange = getInnerRange (members);
			basis = getBasis (members);
			getOuterRange ();
			getPath (members);
		}

		/// <summary>Returns the vertex index such that the first point of the segment is the closest from the current mouse position.</summary>
		private int getLowerIndexOfNearSegment (Point p)
		{
			// Starts on the closing segment from the last vertex to the first, so index i names
			// the segment's first vertex.
			int i = vertices.size () - 1;
			Point t = (Point) vertices.lastElement ();
			GEnumeration e = vertices.elements ();
			while (e.hasMoreElements ())
			{
				Point v = (Point) e.nextElement ();
				Diagonal d = new Diagonal (t, v, 1);
				if (d.overlaps (new Rectangle (p, p)))
					return i;
				t = v;
				i = nextIndex (i);
			}
			// -1 means the point is on no segment.
			return -1;
		}

		/// <summary>Returns true if the shape can be considered as near the specified point.</summary>
		public bool selectedBy (Point p)
		{
			return getLowerIndexOfNearSegment (p) >= 0;
		}

		// circular sweepers on the vertex sequence
		private int nextIndex (int i) { i ++; if (i >= vertices.size ()) i = 0; return i; }
		private int prevIndex (int i) { i --; if (i < 0) i = vertices.size () - 1; return i; }

		/// <summary>Computes the area of the bounding box of the given vector of points.</summary>
		private int area (GVector z)
		{
			Point p0 = (Point) z.firstElement ();
			int x0 = p0.x;
			int x1 = p0.x;
			int y0 = p0.y;
			int y1 = p0.y;
			GEnumeration i3 = z.elements ();
			while (i3.hasMoreElements ())
			{
				p0 = (Point) i3.nextElement ();
				x0 = GMath.min (x0, p0.x);
				x1 = GMath.max (x1, p0.x);
				y0 = GMath.min (y0, p0.y);
				y1 = GMath.max (y1, p0.y);
			}
			// Bounding box area, e.g. points (0,0), (10,5), (4,20) give 10 by 20 = 200.
			return (x1 - x0) * (y1 - y0);
		}

		public void modifyEnvelope (GVector newPath)
		{
			Point a = (Point) newPath.firstElement ();
			Point b = (Point) newPath.lastElement ();
			int i = getLowerIndexOfNearSegment (a);
			int j = getLowerIndexOfNearSegment (b);
			// Both ends on the same segment: the whole old polygon is walked backwards and
			// appended to close the path.
			if (i == j)	// both ends are near the same segment: the whole polygon is appended
			{
				int k = i;
				do
				{
					newPath.addElement (vertices.elementAt (k));
					k = prevIndex (k);
				} while (k != i);
				return;
			}
			int k1 = nextIndex (i);
			int l1 = nextIndex (j);	// the new points directed from j to i
			GVector r = new GVector ();
			r.addElement (b);
			int m;
			for (m = l1; m != k1; m = nextIndex (m))
				r.addElement (vertices.elementAt (m));
			r.addElement (a);
			int n = area (r);
			r = new GVector ();
			r.addElement (b);
			int m1;
			for (m1 = j; m1 != i; m1 = prevIndex (m1))
				r.addElement (vertices.elementAt (m1));
			r.addElement (a);
			int n1 = area (r);
			// Two candidate arcs of the old polygon close the new path; the one whose bounding box
			// is larger is kept.
			if (n > n1)
				for (int i2 = l1; i2 != k1; i2 = nextIndex (i2))
					newPath.addElement (vertices.elementAt (i2));
			else // on equality, taking a longer path is less severe than losing a member
				for (int j2 = j; j2 != i; j2 = prevIndex (j2))
					newPath.addElement (vertices.elementAt (j2));
		}

		/// <summary>Computes the outer range, i.e., the bounds including the inner range.</summary>
		private void getOuterRange ()
		{
			outerRange = null;
			GEnumeration e = basis.elements ();
			while (e.hasMoreElements ())
			{
				BasisElement b = (BasisElement) e.nextElement ();
				if (!b.hasCorners) continue;
				b.cx = (b.r.p1.x + b.r.p2.x) / 2;
				b.cy = (b.r.p1.y + b.r.p2.y) / 2;
				Rectangle r = Rectangle.margin (b.r, MARGIN);
				b.ul = r.p1;
				b.ur = new Point (r.p2.x, r.p1.y);
				b.ll = new Point (r.p1.x, r.p2.y);
				b.lr = r.p2;
				if (!b.isMember) continue;
				Rectangle rr = new Rectangle (b.ul, b.lr);
				if (outerRange == null)
					outerRange = rr;
				else
					outerRange = Rectangle.span (outerRange, rr);
			}
			if (outerRange != null)
			{
				// Two extra pixels on each side leave room for the line width and corner spots.
				outerRange.p1.x -= 2;
				outerRange.p1.y -= 2;
				outerRange.p2.x += 2;
				outerRange.p2.y += 2;
			}
		}

		public class UpperPathMaker	// here upper = northwards
		{
			public Point anchor;
			public GVector ubs, lbs;
			public GVector vertices;

			public UpperPathMaker (GVector vertices)
			{
				this.vertices = vertices;
			}

			public virtual float slope (Point p, Point q)
			{
				// Divisor is at least 1, so vertical or backward steps give a finite slope instead
				// of dividing by zero.
				return (float) (p.y - q.y) / GMath.max (1, q.x - p.x);
			}

			public float endSlope (GVector v, Point p)
			{
				return slope ((Point) v.lastElement (), p);
			}

			public float endSlope (GVector v)
			{
				return slope ((Point) v.elementAt (v.size () - 2), (Point) v.lastElement ());
			}

			public float startSlope (GVector v, Point p)
			{
				return slope ((Point) v.firstElement (), p);
			}

			public float startSlope (GVector v)
			{
				return slope ((Point) v.firstElement (), (Point) v.elementAt (1));
			}

			public void include (Point p)
			{
				if (anchor == null)	// first time
				{
					vertices.addElement (p);
					anchor = p;
					ubs = new GVector ();
					lbs = new GVector ();
					ubs.addElement (anchor);
					lbs.addElement (anchor);
					return;
				}
				// Included corners pop lower hull points that would leave p outside the path.
				while (lbs.size () > 1 && endSlope (lbs, p) >= endSlope (lbs))
					lbs.removeElementAt (lbs.size () - 1);
				// When p rises above the current upper bound the anchor advances and becomes a
				// fixed vertex.
				while (ubs.size () > 1 && startSlope (ubs) < startSlope (ubs, p))
				{
					ubs.removeElementAt (0);
					anchor = (Point) ubs.elementAt (0);
					lbs = new GVector ();
					lbs.addElement (anchor);
					vertices.addElement (anchor);
				}
				lbs.addElement (p);
			}

			public void exclude (Point p)
			{
				// Excluded corners pull the upper bound down so the path passes below non-members.
				while (ubs.size () > 1 && endSlope (ubs, p) <= endSlope (ubs))
					ubs.removeElementAt (ubs.size () - 1);
				while (lbs.size () > 1 && startSlope (lbs) > startSlope (lbs, p))
				{
					lbs.removeElementAt (0);
					anchor = (Point) lbs.elementAt (0);
					ubs = new GVector ();
					ubs.addElement (anchor);
					vertices.addElement (anchor);
				}
				ubs.addElement (p);
			}

			public void finish ()
			{
				// The first lower point is the anchor already added to vertices.
				lbs.removeElementAt (0);
				while (!lbs.isEmpty ())
				{
					anchor = (Point) lbs.firstElement ();
					lbs.removeElementAt (0);
					vertices.addElement (anchor);
				}
			}
		}

		public class LowerPathMaker : UpperPathMaker	// here lower = southwards
		{
			public LowerPathMaker (GVector v) : base (v) {}

			public override float slope (Point p, Point q)
			{
				// Mirrors the upper slope so the same hull logic runs westward along the south
				// side.
				return (float) (q.y - p.y) / GMath.max (1, p.x - q.x);
			}
		}

		private void getPath (GVector members)
		{
			if (basis.isEmpty ()) return;
			BasisElement leftmost = null;
			BasisElement rightmost = null;
			GEnumeration e = basis.elements ();
			while (e.hasMoreElements ())
			{
				BasisElement p = (BasisElement) e.nextElement ();
				if (!p.hasCorners) continue;
				if (p.isMember)
				{
					if (leftmost == null || leftmost.cx > p.cx)
						leftmost = p;
					if (rightmost == null || rightmost.cx < p.cx)
						rightmost = p;
				}
			}
			// All member centers share one x, so the regression slope would divide by zero; a
			// rectangle is used instead.
			if (leftmost.cx == rightmost.cx)	// in this case the household is trivially rect
			{
				vertices = new GVector ();
				vertices.addElement (new Point (outerRange.p1.x, outerRange.p1.y));
				vertices.addElement (new Point (outerRange.p2.x - 1, outerRange.p1.y));
				vertices.addElement (new Point (outerRange.p2.x - 1, outerRange.p2.y - 1));
				vertices.addElement (new Point (outerRange.p1.x, outerRange.p2.y - 1));
				computeSegments ();
				return;
			}
			int n = 0;	// number of entries
			float sx_, sy_, sxy_, sxx, syy;	// for the Gaussian approximation
			sx_ = sy_ = sxy_ = sxx = syy = 0;
			GEnumeration f = basis.elements ();
			while (f.hasMoreElements ())
			{
				BasisElement p = (BasisElement) f.nextElement ();
				if (!p.hasCorners) continue;
				if (p.isMember)
				{
					n ++;
					sx_ += p.cx;
					sy_ += p.cy;
					sxx += p.cx * p.cx;
					sxy_ += p.cx * p.cy;
					syy += p.cy * p.cy;
				}
			}
			// Least-squares line through member centers; points above it go to the north path, the
			// rest to the south.
			float slope = (n * sxy_ - sx_ * sy_) / (n * sxx - sx_ * sx_);	// the normal equation: y = slope * x + intercept
			float intercept = (sy_ - slope * sx_) / n;
			GVector north = new GVector ();
			GVector south = new GVector ();
			GEnumeration g = basis.elements ();
			while (g.hasMoreElements ())
			{
				BasisElement p = (BasisElement) g.nextElement ();
				if (!p.hasCorners || p == leftmost || p == rightmost) continue;
				if (p.cy <= slope * p.cx + intercept)
					north.addElement (p);
				else
					south.addElement (p);
			}
			BasisElement[] nn = new BasisElement[north.size ()];
			north.copyInto (nn);
			HouseholdShape.BasisElement.sort (nn);
			BasisElement[] ss = new BasisElement[south.size ()];
			south.copyInto (ss);
			HouseholdShape.BasisElement.sort (ss);
			vertices = new GVector ();
			UpperPathMaker up = new UpperPathMaker (vertices);
			up.include (leftmost.ul);
			up.include (leftmost.ur);
			for (int i = 0; i < nn.Length; i++)
			{
				if (nn[i].isMember)
				{
					up.include (nn[i].ll);
					up.include (nn[i].ul);
					up.include (nn[i].ur);
					up.include (nn[i].lr);
				}
				else
				{
					up.exclude (nn[i].ul);
					up.exclude (nn[i].ll);
					up.exclude (nn[i].lr);
					up.exclude (nn[i].ur);
				}
			}
			up.include (rightmost.ul);
			up.include (rightmost.ur);
			up.finish ();
			LowerPathMaker low = new LowerPathMaker (vertices);
			low.include (rightmost.lr);
			low.include (rightmost.ll);
			// The south side is walked from high x back to low, so the polygon closes in one
			// direction.
			for (int j = ss.Length-1; j >= 0; j--)
			{
				if (ss[j].isMember)
				{
					low.include (ss[j].ur);
					low.include (ss[j].lr);
					low.include (ss[j].ll);
					low.include (ss[j].ul);
				}
				else
				{
					low.exclude (ss[j].lr);
					low.exclude (ss[j].ur);
					low.exclude (ss[j].ul);
					low.exclude (ss[j].ll);
				}
			}
			low.include (leftmost.lr);
			low.include (leftmost.ll);
			low.finish ();
			computeSegments ();
		}

		/// <summary>Computes the segments, from the polygon vertices.</summary>
		private void computeSegments ()
		{
			segments = new GVector ();
			Point u = null;
			Point v = null;
			GEnumeration e = vertices.elements ();
			while (e.hasMoreElements ())
			{
				Point p = (Point) e.nextElement ();
				if (v != null)
					segments.addElement (new Diagonal (v, p, 1));
				v = p;
				if (u == null) u = v;
			}
			// Closing segment from the last vertex back to the first.
			segments.addElement (new Diagonal (v, u, 1));
		}

		/// <summary>Gets the vector of Diagonal objects that make up the shape line.</summary>
		public GEnumeration getSegments ()
		{
			return segments.elements ();
		}

		/// <summary>Gets the vertices of the polygon.</summary>
		public GEnumeration getVertices ()
		{
			return vertices.elements ();
		}
	}
}
