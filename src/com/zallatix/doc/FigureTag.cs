using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc
{
	/// <summary>
	/// A FigureTag represents the information below a figure, as for the number of children or marriages, in a genogram.
	/// </summary>
	public class FigureTag : Element
	{
		/// <summary>
		/// Indexed by the record index of GROUP_CUSTOM entries; slot 0 is never read by update, so
		/// at most 16 flags are used.
		/// </summary>
		public static int[] keys;
		private int flags = 0;

		/// <summary>Creates a new tag anchored to the given figure.</summary>
		public FigureTag (Figure anchor)
		{
			link (anchor);
			properties.init (DEFAULT_PROPERTIES);
		}

		/// <summary>Loads a tag from its handle in the connection.</summary>
		public FigureTag (int handle) : base (handle)
		{
			properties.init (DEFAULT_PROPERTIES);
		}

		/// <summary>Gets the keys from the record description.</summary>
		public static void init (Framework.Record[] records)
		{
			// Sized 17 so record indices 0 to 16 fit; a larger index in GROUP_CUSTOM would throw.
			keys = new int[17];
			for (int i = 0; i < records.Length; i++)
			{
				Framework.Record record = records[i];
				if (record.group == Framework.GROUP_CUSTOM)
					keys[record.index] = record.key;
			}
		}

		/// <summary>Gets the index of this element.</summary>
		public override int getElementIndex ()
		{
			return Framework.ELEMENT_FIGURETAG;
		}

		/// <summary>Tags are not dragable themselves but can move with their leaders.</summary>
		public override bool isDragable ()
		{
			return false;
		}

		/// <summary>Tags cannot be selected by mouse overlap.</summary>
		public override bool overlaps (Rectangle r)
		{
			return false;
		}

		/// <summary>Tags are not selected themselves but only via the leader.</summary>
		public override bool setSelected (bool b)
		{
			return false;
		}

		/// <summary>Does not paint its own highlight.</summary>
		public override void paintHighlight (Graphics g) {}

		/// <summary>Tells if the leader is selected.</summary>
		public override bool isSelected ()
		{
			Element anchor = getAnchor ();
			return anchor != null && anchor.isSelected ();
		}
		
		/// <summary>Just removes its anchor in the normal way, and then unregisters from the collection.</summary>
		public override void unlink (Element leader)
		{
			// A tag has no meaning without its figure, so losing the anchor also disposes the tag.
			base.unlink (leader);
			dispose ();
		}

		/// <summary>Recomputes the range and other data of this tag.</summary>
		public override void update ()
		{
			Figure anchor = (Figure) getAnchor ();
			if (anchor == null) return;

			int m = 0;
			flags = 0;
			// Key k maps to bit k-1, so the first flag is bit 0 and the sixteenth is bit 15,
			// matching the bit order drawTags receives.
			for (int k = 1; k < keys.Length; k++)
			{
				if (anchor.properties.getLogicalValue (keys[k]))
				{
					m++;
					flags += (1 << (k-1));	// up to 16 bits from 0x0001 to 0x8000
				}
			}
			// With no flags set the range is a 1-pixel-wide strip beside the figure; with m flags
			// it is m icons of 16 by 16 starting 8 pixels above the figure's top, e.g. 3 flags
			// give a 48 by 16 box.
			int r = anchor.getWidth () + 1;
			if (m > 0)
				setRange (new Rectangle (anchor.position.x + r/2 + 1, anchor.position.y - r/2 - 8, m*16, 16));
			else
				setRange (new Rectangle (anchor.position.x + r/2 + 1, anchor.position.y - r/2, 1, r-1));
			base.update ();
		}

		/// <summary>Gets the paint index of tags.</summary>
		public override int getPaintIndex ()
		{
			return Framework.PAINT_FIGURE_TAGS;
		}

		/// <summary>Paints the tag at its position.</summary>
		public override void paint (Graphics g)
		{
			g.drawTags (flags, getInnerRange().p1);
		}

		private static int[] DEFAULT_PROPERTIES = {Framework.KEY_LOCKED, 0};
	}
}
