/*
 * Models one person symbol whose shape and markings come from an integer property table. The
 * gender key picks a square, a circle or one of several polygons, and other keys add shading,
 * divider lines, hatch strokes, a core body, a cross and an inner border. The static init must
 * load the shared size table first. After that, update turns the size and position into the
 * element's range, and paint maps unit-square vertex tables onto the inner range. setProperty
 * keeps linked keys consistent, changes and removals make every Household element recompute, and
 * read and write persist the position after the base data.
 */
using System;
using com.zallatix.client;
using com.zallatix.blob;
using com.zallatix.util;
using static com.zallatix.client.Framework;

namespace com.zallatix.doc {


public class Figure: Element {

	/// <summary>
	/// Cached by update from the gender key. paintHighlight reads it, so it only follows a gender
	/// change after the next update.
	/// </summary>
	public bool isCircle;
	/// <summary>
	/// Passed with the width to build the range, and treated by overlaps as the circle's centre. It
	/// stays null for a handle-built figure until read sets it.
	/// </summary>
	public Point position;
	/// <summary>
	/// The table entry returned by getDefaultFigureSize, which FigurePreview uses for its placement
	/// spacing.
	/// </summary>
	private const int DEFAULT_SIZE_INDEX = 3;
    /// <summary>
    /// Shared by all figures. Entries stay 0 until init writes them, so a figure updated before
    /// init gets a zero-size range.
    /// </summary>
    private static int[] size = new int[5];
    
	/// <summary>
	/// Only records in GROUP_FIGURESIZE fill the size table, indexed by the record index; an index
	/// of 5 or more throws.
	/// </summary>
	public static void init(Framework.Record[] records) {
        for (int i = 0; i < records.Length; i++) {
            Framework.Record r = records[i];
            if (r.group == GROUP_FIGURESIZE) {
                // A later record with the same index overwrites an earlier one.
                size[r.index] = r.value;
            }
        }
    }


	/// <summary>
	/// A point in the unit square of the inner range (a across, b down), plus an orientation that
	/// tells inscribe how far to shift the point back by the stroke width.
	/// </summary>
	private class Vertex {

		/// <summary>
		/// Nine positions laid out row by row like a keypad. inscribe only uses the column (left,
		/// middle, right) and the row (top, middle, bottom) of each.
		/// </summary>
		public const int TOP_LEFT = 1;
		public const int TOP = 2;
		public const int TOP_RIGHT = 3;
		public const int LEFT = 4;
		public const int CENTER = 5;
		public const int RIGHT = 6;
		public const int BOTTOM_LEFT = 7;
		public const int BOTTOM = 8;
		public const int BOTTOM_RIGHT = 9;
		
		public double a;
		public double b;
		public int orientation;

		public Vertex(double a, double b, int orientation) {
			this.a = a;
			this.b = b;
			this.orientation = orientation;
		}
	
	}


    /// <summary>
    /// Flat key/value pairs given to properties.init by both constructors. Every figure starts
    /// drawn, with a black pen, standard size, and all markers and custom keys off.
    /// </summary>
    private int[] DEFAULT_PROPERTIES = { 
        KEY_DRAW, 1, KEY_EMPHASIZE, 0, KEY_PENCOLOR, COLOR_BLACK, KEY_FILLCOLOR, 0,
        KEY_FIGURE, 0, KEY_FIGURESIZE, FIGURESIZE_STANDARD, KEY_DEAD, 0, KEY_HOMOSEXUAL, 0,
        KEY_DISTURBED, 0, KEY_INDEX_PERSON, 0, KEY_ALCOHOLIC, 0,
        KEY_CUSTOM_A, 0, KEY_CUSTOM_B, 0, KEY_CUSTOM_C, 0, KEY_CUSTOM_D, 0,
        KEY_CUSTOM_E, 0, KEY_CUSTOM_F, 0, KEY_CUSTOM_G, 0, KEY_CUSTOM_H, 0,
        KEY_CUSTOM_I, 0, KEY_CUSTOM_J, 0, KEY_CUSTOM_K, 0, KEY_CUSTOM_L, 0,
        KEY_CUSTOM_M, 0, KEY_CUSTOM_N, 0, KEY_CUSTOM_O, 0, KEY_CUSTOM_P, 0,
        KEY_LOCKED, 0, KEY_SUSPECTED, 0, KEY_REMISSION, 0, KEY_TRANSGENDER, 0
    };

	/// <summary>
	/// Shape tables in unit coordinates, scaled onto the inner range by fill and inscribe, so (0.5,
	/// 0.0) lands on the middle of the top edge.
	/// </summary>
	private Vertex[] PREGNANCY = { 
		new Vertex(0.5, 0.0, Vertex.TOP),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT),
		new Vertex(1.0, 1.0, Vertex.BOTTOM_RIGHT)
	};

	private Vertex[] THERAPIST = {
		new Vertex(0.0, 0.75, Vertex.TOP_LEFT),
		new Vertex(1.0, 0.75, Vertex.TOP_RIGHT),
		new Vertex(1.0, 0.25, Vertex.BOTTOM_RIGHT),
		new Vertex(0.0, 0.25, Vertex.BOTTOM_LEFT),
	};

	private Vertex[] PET = {
		new Vertex(0.15, 0.5, Vertex.LEFT),
		new Vertex(0.5, 0.8, Vertex.TOP),
		new Vertex(0.85, 0.5, Vertex.RIGHT),
		new Vertex(0.5, 0.2, Vertex.BOTTOM)
	};
	
	private Vertex[] SECRET = {
		new Vertex(0.5, 0.2, Vertex.TOP),
		new Vertex(0.15, 0.8, Vertex.BOTTOM_LEFT),
		new Vertex(0.85, 0.8, Vertex.BOTTOM_RIGHT)
	};

	/// <summary>
	/// A small inverted triangle in the upper middle, which paint strokes as a closed path, solid
	/// or dotted, depending on the orientation value.
	/// </summary>
	private Vertex[] HOMOSEXUAL = {
		new Vertex(0.3001, 0.32, Vertex.TOP_LEFT),
		new Vertex(0.6999, 0.32, Vertex.TOP_RIGHT),
		new Vertex(0.5, 0.73, Vertex.BOTTOM)
	};

	/// <summary>
	/// The left half of the square, shaded for a disturbed square figure.
	/// </summary>
	private Vertex[] DISTURBED_FILL = {
		new Vertex(0.0, 0.0, Vertex.TOP_LEFT),
		new Vertex(0.5, 0.0, Vertex.TOP_RIGHT),
		new Vertex(0.5, 1.0, Vertex.BOTTOM_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};
	
	/// <summary>
	/// The bottom half, shaded for an alcoholic square figure.
	/// </summary>
	private Vertex[] ALCOHOLIC_FILL = {
		new Vertex(0.0, 0.5, Vertex.TOP_LEFT),
		new Vertex(1.0, 0.5, Vertex.TOP_RIGHT),
		new Vertex(1.0, 1.0, Vertex.BOTTOM_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};
	
	/// <summary>
	/// The bottom-left quarter, shaded instead of the halves when the remission key is set.
	/// </summary>
	private Vertex[] RECOVERING_FILL = {
		new Vertex(0.0, 0.5, Vertex.TOP_LEFT),
		new Vertex(0.5, 0.5, Vertex.TOP_RIGHT),
		new Vertex(0.5, 1.0, Vertex.BOTTOM_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};

	/// <summary>
	/// Each inner pair is one open two-point stroke, and hash draws all three as diagonals across
	/// the lower half of the square.
	/// </summary>
	private Vertex[][] SUSPECTED_MALE_HASH = {
		new Vertex[] { new Vertex(0.4, 0.5, Vertex.TOP), new Vertex(0.0, 0.9, Vertex.LEFT) },
		new Vertex[] { new Vertex(0.75, 0.5, Vertex.TOP), new Vertex(0.25, 1.0, Vertex.BOTTOM_LEFT) },
		new Vertex[] { new Vertex(1.0, 0.6, Vertex.RIGHT), new Vertex(0.6, 1.0, Vertex.BOTTOM_LEFT) }
	};

	/// <summary>
	/// The same three strokes as the male hash, with endpoints moved inward so each ends close to
	/// the circle outline instead of the square's edge.
	/// </summary>
	private Vertex[][] SUSPECTED_FEMALE_HASH = {
		new Vertex[] { new Vertex(0.4, 0.5, Vertex.TOP),
				new Vertex(0.1, 0.8, Vertex.BOTTOM) },
		new Vertex[] { new Vertex(0.75, 0.5, Vertex.TOP),
				new Vertex(0.295, 0.945, Vertex.BOTTOM) },
		new Vertex[] { new Vertex(0.98, 0.62, Vertex.BOTTOM_RIGHT),
				new Vertex(0.66, 0.94, Vertex.BOTTOM) }
	};

	/// <summary>
	/// A vertical divider at 0.51 of the width, shifted left by a full stroke width because of its
	/// right-side orientation.
	/// </summary>
	private Vertex[] DISTURBED_SEPARATOR = {
		new Vertex(0.51, 0.0, Vertex.TOP_RIGHT),
		new Vertex(0.51, 1.0, Vertex.BOTTOM_RIGHT)
	};

	/// <summary>
	/// A horizontal divider at 0.51 of the height, shifted up a full stroke width by its bottom
	/// orientation. paint also draws it for the suspected marker.
	/// </summary>
	private Vertex[] ALCOHOLIC_SEPARATOR = {
		new Vertex(0.0, 0.51, Vertex.BOTTOM_LEFT),
		new Vertex(1.0, 0.51, Vertex.BOTTOM_RIGHT)
	};

	/// <summary>
	/// An open L-shaped path that bounds the recovering quarter, running across at 0.49 of the
	/// height and then down at 0.51 of the width.
	/// </summary>
	private Vertex[] REMISSION_SEPARATOR = {
		new Vertex(0.05, 0.49, Vertex.TOP_RIGHT),
		new Vertex(0.51, 0.49, Vertex.TOP_RIGHT),
		new Vertex(0.51, 1.0, Vertex.BOTTOM_RIGHT)
	};
	
	/// <summary>
	/// Corner-to-corner diagonals that together form the cross over a square.
	/// </summary>
	private Vertex[] DEAD_MALE_A = {
		new Vertex(0.0, 0.0, Vertex.TOP_LEFT),
		new Vertex(1.0, 1.0, Vertex.BOTTOM_RIGHT)
	};

	private Vertex[] DEAD_MALE_B = {
		new Vertex(1.0, 0.0, Vertex.TOP_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};

	/// <summary>
	/// For non-square shapes the cross ends at 0.146 and 0.854, which is 0.5 minus and plus 0.5
	/// divided by root two, so the diagonals end on the inscribed circle.
	/// </summary>
	private Vertex[] DEAD_A = {
		new Vertex(0.146, 0.146, Vertex.TOP_LEFT),
		new Vertex(0.854, 0.854, Vertex.BOTTOM_RIGHT)
	};
	private Vertex[] DEAD_B = {
		new Vertex(0.854, 0.146, Vertex.TOP_RIGHT),
		new Vertex(0.146, 0.854, Vertex.BOTTOM_LEFT)
	};
	
	/// <summary>
	/// Sets only the default properties. The position is left for read to fill in, and update does
	/// nothing until then.
	/// </summary>
	public Figure(int handle): base(handle) {
        properties.init(DEFAULT_PROPERTIES);
	}
	
	/// <summary>
	/// Overrides the default gender with the given value and creates a FigureTag for the figure,
	/// which getTag later looks for among the followers.
	/// </summary>
	public Figure(Point position, int gender): base() {
		properties.init(DEFAULT_PROPERTIES);
		properties.setValue(KEY_FIGURE, gender);
		this.position = position;
		new FigureTag(this);
	}

	public override int getElementIndex() {
		return ELEMENT_FIGURE;	
	}

	public override int getTableIndex() {
		return TABLE_FIGURE;	
	}




	/// <summary>
	/// KEY_FIGURESIZE picks an entry of the size table; defaults to FIGURESIZE_STANDARD.
	/// </summary>
	public int getWidth() {
		// The stored size key indexes the static table directly, so a value outside 0 to 4 throws.
		return size[properties.getValue(KEY_FIGURESIZE)];
	}
	
	/// <summary>
	/// Returns the first FigureTag follower, or null when there is none.
	/// </summary>
	public FigureTag getTag() {
		GEnumeration followers = this.followers.elements();
		while (followers.hasMoreElements()) {
			Object anObject = followers.nextElement();
			if (anObject is FigureTag) {
				return (FigureTag)anObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Walks every element and asks each Household to recompute its body after this figure changes
	/// or goes away.
	/// </summary>
	private void modifyHouseholds() {
		GEnumeration elements = Element.elements();
		while (elements.hasMoreElements()) {
			Object anObject = elements.nextElement();
			if (anObject is Household) {
				((Household)anObject).modifyBody();
			}
		}
	}
	
	/// <summary>
	/// Households are only told when the base reports a change; a false result returns early
	/// without touching them.
	/// </summary>
	public override bool modifyBody() {
		if (!base.modifyBody()) {
			return false;
		}
		modifyHouseholds();
		return true;
	}

	/// <summary>
	/// The same rule applies on removal: households recompute only after a successful base dispose.
	/// </summary>
	public override bool dispose() {
		if (!base.dispose()) {
			return false;
		}
		modifyHouseholds();
		return true;
	}
	
	/// <summary>
	/// Returns at once for a figure whose position is still null, such as one built from a handle
	/// before read.
	/// </summary>
	public override void update() {
	    if (position == null) {
	        return;
	    }
	    int width = getWidth();
		setRange(new Rectangle(position, width, width));
		// Refreshed here so that paintHighlight and any later gender-dependent step see the
		// current shape.
		isCircle = properties.getValue(KEY_FIGURE) == FIGURE_FEMALE;
		base.update();
	}

	public static int getDefaultFigureSize() {
		// Always reads the same table entry, whatever size key an individual figure holds.
		return size[DEFAULT_SIZE_INDEX];
    }
    
    public override int getBarIndex() {
        return BAR_FIGURE;
    }
    
    /// <summary>
    /// Lets overlaps compare squared distances without taking a square root.
    /// </summary>
    private int square(int i) {
        return i * i;
    }
	
	/// <summary>
	/// Pre-steps run before the base setter so linked properties agree with the new value: the
	/// homosexual, index person, disturbed and alcoholic markers force the gender to male unless it
	/// is already male or female, and the gender follows the chosen transgender core shape.
	/// </summary>
	public override bool setProperty(int key, int value) {
		bool changed = false;
		switch (key) {
			case KEY_HOMOSEXUAL:
			case KEY_INDEX_PERSON:
			case KEY_DISTURBED:
			case KEY_ALCOHOLIC:
				switch (properties.getValue(KEY_FIGURE)) {
					case FIGURE_MALE:
					case FIGURE_FEMALE:
						break;
					default:
						properties.setValue(KEY_FIGURE, FIGURE_MALE);
						break;
				}
				break;
			case KEY_TRANSGENDER:
				// Transgender values other than the two handled cases leave the gender as it is.
				switch (value) {
					case TRANSGENDER_F2M:
						properties.setValue(KEY_FIGURE, FIGURE_MALE);
						break;
					case TRANSGENDER_M2F:
						properties.setValue(KEY_FIGURE, FIGURE_FEMALE);
						break;
				}
				break;
			case KEY_REMISSION:
				// Turning on recovering with neither disturbed nor alcoholic set also turns on
				// disturbed, so the recovering fill always has an illness beside it.
				if (value == 1 && properties.getValue(KEY_DISTURBED) == 0 && properties.getValue(KEY_ALCOHOLIC) == 0) {
					properties.setValue(KEY_DISTURBED, 1);
				}
				break;
		}
		// The result only reflects the base setter; the setValue calls made before and after it do
		// not affect it.
		changed = base.setProperty(key, value);
		// Post-steps run after the base setter; changing gender clears the transgender core body,
		// and any gender other than male or female clears every marker that only squares and
		// circles can show.
		switch (key) {
			case KEY_FIGURE:
				properties.setValue(KEY_TRANSGENDER, 0);
				switch (value) {
					case FIGURE_MALE:
					case FIGURE_FEMALE:
						break;
					default:
						properties.setValue(KEY_HOMOSEXUAL, 0);
						properties.setValue(KEY_INDEX_PERSON, 0);
						properties.setValue(KEY_DISTURBED, 0);
						properties.setValue(KEY_ALCOHOLIC, 0);
						properties.setValue(KEY_SUSPECTED, 0);
						properties.setValue(KEY_REMISSION, 0);
						// This path returns true whatever the base setter reported.
						return true;
				}
				break;
			case KEY_DISTURBED:
			case KEY_ALCOHOLIC:
				// Switching off the last illness while recovering also clears recovering. For
				// example, with disturbed 1, alcoholic 0 and remission 1, setting disturbed to 0
				// leaves both illnesses at 0, so remission goes to 0.
				if (value == 0 && properties.getValue(KEY_DISTURBED) == 0 && properties.getValue(KEY_ALCOHOLIC) == 0 &&
						properties.getValue(KEY_REMISSION) == 1) {
					properties.setValue(KEY_REMISSION, 0);
				}
				break;
		}
		return changed;
	}









	/// <summary>
	/// Maps each unit vertex linearly onto the inner range with x = (1 - a)·p1.x + a·p2.x, rounded.
	/// With p1.x 10, p2.x 30 and a 0.5 this gives 20; y uses b the same way.
	/// </summary>
	private void fill(Graphics g, Properties pen, Vertex[] v) {
		Point[] sample = new Point[v.Length];
		for (int i = 0; i < v.Length; i++) {
			Vertex n = v[i];
			sample[i] = new Point(
				(int)GMath.round((1.0 - n.a) * getInnerRange().p1.x + n.a * getInnerRange().p2.x),
				(int)GMath.round((1.0 - n.b) * getInnerRange().p1.y + n.b * getInnerRange().p2.y)
			);
		}
		g.fillPolygon(pen, sample);
	}
	

	/// <summary>
	/// Uses the same mapping as fill but paints through fillPolygonForeground; paint only uses this
	/// for the secret shape.
	/// </summary>
	private void fillForeground(Graphics g, Properties pen, Vertex[] v) {
		Point[] sample = new Point[v.Length];
		for (int i = 0; i < v.Length; i++) {
			Vertex n = v[i];
			sample[i] = new Point(
				(int)GMath.round((1.0 - n.a) * getInnerRange().p1.x +
						n.a * getInnerRange().p2.x),
				(int)GMath.round((1.0 - n.b) * getInnerRange().p1.y +
						n.b * getInnerRange().p2.y)
			);
		}
		g.fillPolygonForeground(pen, sample);
	}

	/// <summary>
	/// Strokes a path through the mapped vertices after shifting each one by the stroke width,
	/// doubled when the pen is emphasized. Right-column points move left by a full width and
	/// middle-column points by half; bottom-row points move up by a full width and middle-row
	/// points by half. With quantum 2 and emphasis, a BOTTOM_RIGHT vertex moves 4 left and 4 up.
	/// </summary>
	private void inscribe(Graphics g, Properties pen, Vertex[] v,
			bool circuit, bool dotted) {
		double quantum = g.getQuantum();
		if (pen.getLogicalValue(KEY_EMPHASIZE)) {
			quantum *= 2.0;
		}
		Point[] sample = new Point[v.Length];
		for (int i = 0; i < v.Length; i++) {
			Vertex n = v[i];
			double deltaX = 0.0;
			double deltaY = 0.0;
			switch (n.orientation) {
				case Vertex.TOP:
				case Vertex.CENTER:
				case Vertex.BOTTOM:
					deltaX = -quantum / 2.0;
					break;
				case Vertex.TOP_RIGHT:
				case Vertex.RIGHT:
				case Vertex.BOTTOM_RIGHT:
					deltaX = -quantum;
					break;
			}
			switch (n.orientation) {
				case Vertex.LEFT:
				case Vertex.CENTER:
				case Vertex.RIGHT:
					deltaY = -quantum / 2.0;
					break;
				case Vertex.BOTTOM_LEFT:
				case Vertex.BOTTOM:
				case Vertex.BOTTOM_RIGHT:
					deltaY = -quantum;
					break;
			}
			sample[i] = new Point(
				(int)GMath.round((1.0 - n.a) * getInnerRange().p1.x +
						n.a * getInnerRange().p2.x + deltaX),
				(int)GMath.round((1.0 - n.b) * getInnerRange().p1.y +
						n.b * getInnerRange().p2.y + deltaY)
			);
		}
		// Draw the positive lines:
		for (int i = 0; i < v.Length - 1; i++) {
			if (dotted) {
				g.drawDottedLine(pen, sample[i], sample[i + 1]);
			} else {
				g.drawLine(pen, sample[i], sample[i + 1]);
			}
		}
		// Draw the circuit if required:
		if (circuit) {
			if (dotted) {
				// Closes the path from the last vertex back to the first, for closed shapes such
				// as the triangle and the polygon outlines.
				g.drawDottedLine(pen, sample[0], sample[v.Length-1]);
			} else {
				g.drawLine(pen, sample[0], sample[v.Length-1]);
			}
		}
	}
	
	/// <summary>
	/// Marks a single point by stroking a segment from a centred vertex to itself, so the
	/// half-width shift centres the mark.
	/// </summary>
	private void dot(Graphics g, double a, double b) {
		Properties pen = g.getPen(Pen.FOREGROUND);
		Vertex v = new Vertex(a, b, Vertex.CENTER);
		inscribe(g, pen, new Vertex[] { v, v }, false, false);
	}

	/// <summary>
	/// Strokes each inner vertex list as its own open path with the foreground pen.
	/// </summary>
	private void hash(Graphics g, Vertex[][] v) {
		Properties pen = g.getPen(Pen.FOREGROUND);
		for (int i = 0; i < v.Length; i++) {
			inscribe(g, pen, v[i], false, false);
		}
	}
	
	/// <summary>
	/// Strokes the four sides of r with the right and bottom edges moved in by the stroke width
	/// (doubled when emphasized), matching inscribe's shift for right and bottom vertices. The
	/// fifth point repeats r.p1 to close the loop.
	/// </summary>
	private void inscribeRectangle(Graphics g, Properties pen, Rectangle r) {
		int quantum = g.getQuantum();
		if (pen.getLogicalValue(KEY_EMPHASIZE)) {
			quantum += quantum;
		}
		Point[] v = {
			r.p1,
			new Point(r.p2.x - quantum, r.p1.y),
			new Point(r.p2.x - quantum, r.p2.y - quantum),
			new Point(r.p1.x, r.p2.y - quantum),
			r.p1
		};
		for (int i = 0; i < 4; i++) {
			g.drawLine(pen, v[i], v[i+1]);
		}
	}

	public override int getPaintIndex() {
		return PAINT_FIGURES;
	}

	/// <summary>
	/// Paint order matters: body fill first, then illness fills, separators, hash, core body,
	/// sexuality mark, death cross, index person border, and the outline last so it sits on top of
	/// every fill.
	/// </summary>
	public override void paint(Graphics g) {
		// Fill the figure with the desired color:
		switch (properties.getValue(KEY_FIGURE)) {
			case FIGURE_MALE:
				g.fillRectangle(properties, getInnerRange());
				break;
			case FIGURE_FEMALE:
				g.fillCircle(properties, getInnerRange());
				break;
			case FIGURE_PREGNANCY:
				fill(g, properties, PREGNANCY);
				break;
			case FIGURE_THERAPIST:
				fill(g, properties, THERAPIST);
				break;
			case FIGURE_PET:
				fill(g, properties, PET);
				break;
			case FIGURE_SECRET:
				// The secret shape is filled in the foreground and, unlike the other shapes, gets
				// no outline in the final switch.
				fillForeground(g, properties, SECRET);
				break;
		}
		// Fill male disturbed:
		if (properties.getLogicalValue(KEY_DISTURBED) && !properties.getLogicalValue(KEY_REMISSION)) {
			// Only squares and circles are shaded; for a circle a pie sector stands in for the
			// polygon.
			switch (properties.getValue(KEY_FIGURE)) {
				case FIGURE_MALE:
					fill(g, g.getPen(PEN_SHADE), DISTURBED_FILL);
					break;
				case FIGURE_FEMALE:
					g.fillPie(g.getPen(PEN_SHADE), getInnerRange(), 90, 180);
					break;
			}
		}
		// Fill male alcoholic:
		if (properties.getLogicalValue(KEY_ALCOHOLIC) && !properties.getLogicalValue(KEY_REMISSION)) {
			switch (properties.getValue(KEY_FIGURE)) {
				case FIGURE_MALE:
					fill(g, g.getPen(PEN_SHADE), ALCOHOLIC_FILL);
					break;
				case FIGURE_FEMALE:
					g.fillPie(g.getPen(PEN_SHADE), getInnerRange(), 180, 180);
					break;
			}
		}
		// Fill male recovering:
		if (properties.getLogicalValue(KEY_REMISSION)) {
			switch (properties.getValue(KEY_FIGURE)) {
				case FIGURE_MALE:
					fill(g, g.getPen(PEN_SHADE), RECOVERING_FILL);
					break;
				case FIGURE_FEMALE:
					g.fillPie(g.getPen(PEN_SHADE), getInnerRange(), 180, 90);
					break;
			}
		}
		// Inscribe disturbed separator line:
		if (properties.getLogicalValue(KEY_REMISSION)) {
			// Recovering draws its own L-shaped divider. The disturbed or alcoholic divider below
			// still draws for whichever illness remains set beside it.
			inscribe(g, g.getPen(Pen.FOREGROUND),REMISSION_SEPARATOR, false, false);
		}
		if (properties.getLogicalValue(KEY_DISTURBED)) {
			inscribe(g, g.getPen(Pen.FOREGROUND), DISTURBED_SEPARATOR, false, false);
		}
		// Suspected shares the horizontal divider with alcoholic, so either key draws it, and it
		// is drawn once even if both are set.
		if (properties.getLogicalValue(KEY_ALCOHOLIC) || properties.getLogicalValue(KEY_SUSPECTED)) {
			inscribe(g, g.getPen(Pen.FOREGROUND), ALCOHOLIC_SEPARATOR, false, false);
		}
		// Draw suspected male or female:
		if (properties.getLogicalValue(KEY_SUSPECTED)) {
			switch (properties.getValue(KEY_FIGURE)) {
				case FIGURE_MALE:
					hash(g, SUSPECTED_MALE_HASH);
					break;
				case FIGURE_FEMALE:
					hash(g, SUSPECTED_FEMALE_HASH);
					break;
			}
		}
		// Inscribe core body:
		if (properties.getLogicalValue(KEY_TRANSGENDER)) {
			Rectangle r = getInnerRange();
			// An M2F value gives a square core and any other set value a circle. The square
			// shrinks by a fifth of the width and the circle by a tenth. With an index person and
			// an inner width of 70, the first margin step uses 10 before the shape step.
			bool rectangle = properties.getValue(KEY_TRANSGENDER) == TRANSGENDER_M2F;
			if (properties.getLogicalValue(KEY_INDEX_PERSON)) {
				// An index person's core body shrinks further so it stays inside the index person
				// border drawn at one seventh of the width.
				r = Rectangle.margin(r, -r.width() / 7);
			}
			if (rectangle) {
				r = Rectangle.margin(r, -r.width() / 5);
				inscribeRectangle(g, g.getPen(Pen.FOREGROUND), r);
			} else {
				r = Rectangle.margin(r, -r.width() / 10);
				g.drawCircle(g.getPen(Pen.FOREGROUND), r);
			}
		}
		// Gay draws the triangle solid and bi draws it dotted; any other value draws nothing.
		switch (properties.getValue(KEY_HOMOSEXUAL)) {
			case SEXUALORIENTATION_GAY:
				inscribe(g, g.getPen(Pen.FOREGROUND), HOMOSEXUAL, true, false);
				break;
			case SEXUALORIENTATION_BI:
				inscribe(g, g.getPen(Pen.FOREGROUND), HOMOSEXUAL, true, true);
				break;
		}
		if (properties.getLogicalValue(KEY_DEAD)) {
			// Squares take full corner-to-corner diagonals; every other shape uses the shorter
			// pair that ends on the circle.
			if (properties.getValue(KEY_FIGURE) == FIGURE_MALE) {
				inscribe(g, g.getPen(Pen.FOREGROUND), DEAD_MALE_A, false, false);
				inscribe(g, g.getPen(Pen.FOREGROUND), DEAD_MALE_B, false, false);
			} else {
				inscribe(g, g.getPen(Pen.FOREGROUND), DEAD_A, false, false);
				inscribe(g, g.getPen(Pen.FOREGROUND), DEAD_B, false, false);
			}
		}
		if (properties.getLogicalValue(KEY_INDEX_PERSON)) {
			// With an inner width of 70 the border is inset by 10. Integer division means widths
			// under 7 give no inset at all.
			int borderWidth = getInnerRange().width() / 7;
			Rectangle innerRange = Rectangle.margin(getInnerRange(),
					-borderWidth);
			switch (properties.getValue(KEY_FIGURE)) {
				case FIGURE_MALE:
					inscribeRectangle(g, g.getPen(Pen.FOREGROUND), innerRange);
					break;
				case FIGURE_FEMALE:
					g.drawCircle(g.getPen(Pen.FOREGROUND), innerRange);
					break;
			}
		}
		// Draw the extra foreground icons:
		switch (properties.getValue(KEY_FIGURE)) {
			case FIGURE_MALE:
				// The outlines use the figure's own properties as the pen, so its pen colour and
				// emphasis apply here, unlike the markings above, which use the foreground pen.
				inscribeRectangle(g, properties, getInnerRange());
				break;
			case FIGURE_FEMALE:
				g.drawCircle(properties, getInnerRange());
				break;
			case FIGURE_PREGNANCY:
				inscribe(g, properties, PREGNANCY, true, false);
				break;
			case FIGURE_THERAPIST:
				inscribe(g, properties, THERAPIST, true, false);
				break;
			case FIGURE_PET:
				inscribe(g, properties, PET, true, false);
				break;
		}
	}

	public override void paintHighlight(Graphics g) {
		// Uses the cached flag, so a circle gets a round highlight over the outer range, while
		// every other shape uses the base highlight.
		if (isCircle) {
			g.fillCircle(g.getPen(Pen.HIGHLIGHT), getOuterRange());
			return;
		}
		base.paintHighlight(g);
	}

	public override bool overlaps(Rectangle r) {
		// For circles, clamps the centre into r to find r's nearest point, then tests whether that
		// point lies within the radius. Example: centre (50,50), radius 20, r from (65,65) to
		// (80,80); the nearest point is (65,65), and 225 + 225 = 450 > 400, so there is no
		// overlap.
		if (properties.getValue(KEY_FIGURE) != FIGURE_FEMALE) {
			return base.overlaps(r);
		}
		int x = position.x;
		x = GMath.max(x, r.p1.x);
		x = GMath.min(x, r.p2.x);
		int y = position.y;
		y = GMath.max(y, r.p1.y);
		y = GMath.min(y, r.p2.y);
		int radius = getInnerRange().p2.x - position.x;
		return square(x - position.x) + square(y - position.y) <= square(radius);
	}

	public override void shift(int dx, int dy) {
		// Households are asked to recompute first, then the stored position and the base element
		// move by the same offset.
		modifyBody();
		position = new Point(position, dx, dy);
		base.shift(dx, dy);
	}

	public override void write(BlobOutputStream z) {
		base.write(z);

        if (position == null) {
            z.abort();
        }
		// The position follows the base data and ends with a stop marker, in the order read
		// consumes them.
		z.writeInt(position.x);
		z.writeInt(position.y);
		z.writeStop();
	}

	public override void read(BlobInputStream z) {
		base.read(z);
		// Reads in the same order write emits: base data, x, y, then the stop marker.
		position = new Point(z.readInt(), z.readInt());
		z.readStop();
		// Older files stored suspected and recovering states in KEY_ALCOHOLIC itself: suspected
		// becomes KEY_SUSPECTED with KEY_ALCOHOLIC cleared, recovering becomes KEY_REMISSION with
		// KEY_ALCOHOLIC kept set.
		switch (properties.getValue(KEY_ALCOHOLIC)) {
			case ALCOHOLIC_SUSPECTED:
				properties.setValue(KEY_SUSPECTED, 1);
			    properties.setValue(KEY_ALCOHOLIC, 0);
                break;
			case ALCOHOLIC_RECOVERING:
				properties.setValue(KEY_REMISSION, 1);
                properties.setValue(KEY_ALCOHOLIC, 1);
                break;
		}
	}

	/// <summary>
	/// Returns the first ParentBar follower, or null. FigurePreview uses it to attach a new spouse
	/// to an existing family.
	/// </summary>
	public ParentBar getParentBar() {
		GEnumeration followers = this.followers.elements();
		while (followers.hasMoreElements()) {
			Object anObject = followers.nextElement();
			if (anObject is ParentBar) {
				return (ParentBar)anObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first ChildBar follower, or null. FigurePreview refuses to add parents to a
	/// figure that already has one.
	/// </summary>
	public ChildBar getChildBar() {
		GEnumeration followers = this.followers.elements();
		while (followers.hasMoreElements()) {
			Object anObject = followers.nextElement();
			if (anObject is ChildBar) {
				return (ChildBar)anObject;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Wraps the stored position coordinates as new GInteger values.
	/// </summary>
	public override GInteger getX() {
		return new GInteger(position.x);
	}
	
	public override GInteger getY() {
		return new GInteger(position.y);
	}

}

} /* namespace */
