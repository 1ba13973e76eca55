using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc
{
	/// <summary>
	/// The class Household represents a polygonal closed curve that encloses a bunch of figures in that environment.
	/// </summary>
	public class Household : Element
	{
		public Household ()
		{
			properties.init (DEFAULT_PROPERTIES);
		}

		public Household (int handle) : base (handle)
		{
			properties.init (DEFAULT_PROPERTIES);
		}

		private HouseholdShape shape;

		/// <summary>Gets the shape of this object currently.</summary>
		public HouseholdShape getShape ()
		{
			return shape;
		}

		/// <summary>Gets this element index.</summary>
		public override int getElementIndex ()
		{
			return Framework.ELEMENT_HOUSEHOLD;
		}

		/// <summary>Gets the table index.</summary>
		public override int getTableIndex ()
		{
			return Framework.TABLE_HOME;
		}

		/// <summary>Gets the paint index: household lines should be painted as surface.</summary>
		public override int getPaintIndex ()
		{
			return Framework.PAINT_FAMILIES;
		}

		/// <summary>Gets the bar index.</summary>
		public override int getBarIndex ()
		{
			return Framework.BAR_HOUSEHOLD;
		}
		
		/// <summary>It is not dragable because it moves with its members.</summary>
		public override bool isDragable ()
		{
			return false;
		}
		
		/// <summary>Removes this object's leader; to unlink everybody, use dispose() instead.</summary>
		public override void unlink (Element leader)
		{
			base.unlink (leader);
			
			// A household with no members left is removed rather than kept as an empty outline.
			if (leaders.isEmpty ()) dispose ();	
		}

		/// <summary>Updates the shape and range.</summary>
		public override void update ()
		{
			// Checked before building the shape because HouseholdShape needs at least one member
			// to compute a range.
			if (leaders.isEmpty ())
			{
				dispose ();
				return;
			}

			// recompute the shape
			shape = new HouseholdShape (leaders);
			setRange (shape.getRange ());

			// When PEDIGREE_THICK is set the range grows by one pixel right and down, so the last
			// row and column of the outline stay inside the repaint area.
			if (properties.getLogicalValue (Key.PEDIGREE_THICK))
			{
				getInnerRange().p2.x ++;
				getInnerRange().p2.y ++;
			}
		}

		private static int[] DEFAULT_PROPERTIES = {
			Key.FOREGROUND, 1,
			Key.PEDIGREE_THICK, 0,
			Framework.KEY_PENCOLOR, Framework.COLOR_BLACK,
			Framework.KEY_HOUSEHOLD, 0
		};

		/// <summary>Paints the household shape.</summary>
		public override void paint (Graphics g)
		{
			GEnumeration e = shape.getSegments ();
			while (e.hasMoreElements ())
			{
				Diagonal d = (Diagonal) e.nextElement ();
				// KEY_HOUSEHOLD chooses a solid outline; otherwise the outline is dotted.
				if (properties.getLogicalValue (Framework.KEY_HOUSEHOLD))
					g.drawLine (properties, d.p1, d.p2);
				else
					g.drawDottedLine (properties, d.p1, d.p2);
			}
		}

		/// <summary>Paints the household shape's spots on corners.</summary>
		public override void paintHighlight (Graphics g)
		{
			GEnumeration e = shape.getSegments ();
			while (e.hasMoreElements ())
			{
				Diagonal d = (Diagonal) e.nextElement ();
				d.paintHighlight (g);
			}
			Properties p = g.getPen (Pen.HIGHLIGHT);
			GEnumeration f = shape.getVertices ();
			while (f.hasMoreElements ())
			{
				Point k = (Point) f.nextElement ();
				g.fillCircle (p, new Rectangle (k.x - 4, k.y - 4, 8, 8));
			}
		}

		/// <summary>A household is hit when the rectangle overlaps any segment of its shape.</summary>
		public override bool overlaps (Rectangle r)
		{
			GEnumeration e = shape.getSegments ();
			while (e.hasMoreElements ())
			{
				Diagonal d = (Diagonal) e.nextElement ();
				if (d.overlaps (r)) return true;
			}
			return false;
		}

		/// <summary>Does not shift.</summary>
		public override void shift (int dx, int dy) {}
	}
}
