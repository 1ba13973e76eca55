using System;
using com.zallatix.client;
using com.zallatix.blob;
using com.zallatix.util;
using static com.zallatix.client.Framework;

namespace com.zallatix.doc {


public class Figure: Element {

	public bool isCircle;
	public Point position;
	private const int DEFAULT_SIZE_INDEX = 3;
    private static int[] size = new int[5];
    
	/// <summary>
	/// Only records in group 15 fill the size table, indexed by the record index; an index of 5 or
	/// more throws.
	/// </summary>
	public static void init(Framework.Record[] records) {
        for (int i = 0; i < records.Length; i++) {
            Framework.Record r = records[i];
            if (r.group == 15) {
                size[r.index] = r.value;
            }
        }
    }


	private class Vertex {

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
    /// Pairs of property key and default value.
    /// </summary>
    private int[] DEFAULT_PROPERTIES = { 
        1, 1, 2, 0, 6, 1, 7, 0, 15, 0, 16, 3, 17, 0, 18, 0, 20, 0, 19, 0, 21, 0, 
        27, 0, 28, 0, 29, 0, 30, 0, 33, 0, 34, 0, 35, 0, 36, 0, 37, 0, 38, 0, 39, 
        0, 40, 0, 41, 0, 42, 0, 43, 0, 44, 0, 45, 0, 49, 0, 50, 0, 46, 0
    };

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

	private Vertex[] HOMOSEXUAL = {
		new Vertex(0.3001, 0.32, Vertex.TOP_LEFT),
		new Vertex(0.6999, 0.32, Vertex.TOP_RIGHT),
		new Vertex(0.5, 0.73, Vertex.BOTTOM)
	};

	private Vertex[] DISTURBED_FILL = {
		new Vertex(0.0, 0.0, Vertex.TOP_LEFT),
		new Vertex(0.5, 0.0, Vertex.TOP_RIGHT),
		new Vertex(0.5, 1.0, Vertex.BOTTOM_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};
	
	private Vertex[] ALCOHOLIC_FILL = {
		new Vertex(0.0, 0.5, Vertex.TOP_LEFT),
		new Vertex(1.0, 0.5, Vertex.TOP_RIGHT),
		new Vertex(1.0, 1.0, Vertex.BOTTOM_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};
	
	private Vertex[] RECOVERING_FILL = {
		new Vertex(0.0, 0.5, Vertex.TOP_LEFT),
		new Vertex(0.5, 0.5, Vertex.TOP_RIGHT),
		new Vertex(0.5, 1.0, Vertex.BOTTOM_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};

	private Vertex[][] SUSPECTED_MALE_HASH = {
		new Vertex[] { new Vertex(0.4, 0.5, Vertex.TOP), new Vertex(0.0, 0.9, Vertex.LEFT) },
		new Vertex[] { new Vertex(0.75, 0.5, Vertex.TOP), new Vertex(0.25, 1.0, Vertex.BOTTOM_LEFT) },
		new Vertex[] { new Vertex(1.0, 0.6, Vertex.RIGHT), new Vertex(0.6, 1.0, Vertex.BOTTOM_LEFT) }
	};

	private Vertex[][] SUSPECTED_FEMALE_HASH = {
		new Vertex[] { new Vertex(0.4, 0.5, Vertex.TOP),
				new Vertex(0.1, 0.8, Vertex.BOTTOM) },
		new Vertex[] { new Vertex(0.75, 0.5, Vertex.TOP),
				new Vertex(0.295, 0.945, Vertex.BOTTOM) },
		new Vertex[] { new Vertex(0.98, 0.62, Vertex.BOTTOM_RIGHT),
				new Vertex(0.66, 0.94, Vertex.BOTTOM) }
	};

	private Vertex[] DISTURBED_SEPARATOR = {
		new Vertex(0.51, 0.0, Vertex.TOP_RIGHT),
		new Vertex(0.51, 1.0, Vertex.BOTTOM_RIGHT)
	};

	private Vertex[] ALCOHOLIC_SEPARATOR = {
		new Vertex(0.0, 0.51, Vertex.BOTTOM_LEFT),
		new Vertex(1.0, 0.51, Vertex.BOTTOM_RIGHT)
	};

	private Vertex[] REMISSION_SEPARATOR = {
		new Vertex(0.05, 0.49, Vertex.TOP_RIGHT),
		new Vertex(0.51, 0.49, Vertex.TOP_RIGHT),
		new Vertex(0.51, 1.0, Vertex.BOTTOM_RIGHT)
	};
	
	private Vertex[] DEAD_MALE_A = {
		new Vertex(0.0, 0.0, Vertex.TOP_LEFT),
		new Vertex(1.0, 1.0, Vertex.BOTTOM_RIGHT)
	};

	private Vertex[] DEAD_MALE_B = {
		new Vertex(1.0, 0.0, Vertex.TOP_RIGHT),
		new Vertex(0.0, 1.0, Vertex.BOTTOM_LEFT)
	};

	private Vertex[] DEAD_A = {
		new Vertex(0.146, 0.146, Vertex.TOP_LEFT),
		new Vertex(0.854, 0.854, Vertex.BOTTOM_RIGHT)
	};
	private Vertex[] DEAD_B = {
		new Vertex(0.854, 0.146, Vertex.TOP_RIGHT),
		new Vertex(0.146, 0.854, Vertex.BOTTOM_LEFT)
	};
	
	/// <summary>
	/// Used when reading a stored figure, so position comes from read.
	/// </summary>
	public Figure(int handle): base(handle) {
        properties.init(DEFAULT_PROPERTIES);
	}
	
	public Figure(Point position, int gender): base() {
		properties.init(DEFAULT_PROPERTIES);
		properties.setValue(15, gender);
		this.position = position;
		// Every new figure gets a tag following it.
		new FigureTag(this);
	}

	public override int getElementIndex() {
		return 1;	
	}

	public override int getTableIndex() {
		return 2;	
	}




	/// <summary>
	/// Property 16 picks an entry of the size table; defaults to index 3.
	/// </summary>
	public int getWidth() {
		return size[properties.getValue(16)];
	}
	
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
	/// Households are refreshed after any body change or removal since they enclose figures.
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
	
	public override bool modifyBody() {
		if (!base.modifyBody()) {
			return false;
		}
		modifyHouseholds();
		return true;
	}

	public override bool dispose() {
		if (!base.dispose()) {
			return false;
		}
		modifyHouseholds();
		return true;
	}
	
	public override void update() {
	    // Until a position is set there is no range to compute.
	    if (position == null) {
	        return;
	    }
	    int width = getWidth();
		setRange(new Rectangle(position, width, width));
		isCircle = properties.getValue(15) == 2;
		base.update();
	}

	public static int getDefaultFigureSize() {
		return size[DEFAULT_SIZE_INDEX];
    }
    
    public override int getBarIndex() {
        return 1;
    }
    
    private int square(int i) {
        return i * i;
    }
	
	/// <summary>
	/// Pre-steps run before the base setter so linked properties agree with the new value: markers
	/// 18 to 21 force the gender to male unless it is already male or female, and 46 follows the
	/// chosen core shape.
	/// </summary>
	public override bool setProperty(int key, int value) {
		bool changed = false;
		switch (key) {
			case 18:
			case 19:
			case 20:
			case 21:
				switch (properties.getValue(15)) {
					case 1:
					case 2:
						break;
					default:
						properties.setValue(15, 1);
						break;
				}
				break;
			case 46:
				switch (value) {
					case 1:
						properties.setValue(15, 1);
						break;
					case 2:
						properties.setValue(15, 2);
						break;
				}
				break;
			case 50:
				// Turning on recovering (50) with neither disturbed (20) nor alcoholic (21) set
				// also turns on 20, so the recovering fill always has an illness beside it.
				if (value == 1 && properties.getValue(20) == 0 && properties.getValue(21) == 0) {
					properties.setValue(20, 1);
				}
				break;
		}
		changed = base.setProperty(key, value);
		// Post-steps run after the base setter; changing gender (15) clears the core body (46),
		// and any gender other than male or female clears every marker that only squares and
		// circles can show.
		switch (key) {
			case 15:
				properties.setValue(46, 0);
				switch (value) {
					case 1:
					case 2:
						break;
					default:
						properties.setValue(18, 0);
						properties.setValue(19, 0);
						properties.setValue(20, 0);
						properties.setValue(21, 0);
						properties.setValue(49, 0);
						properties.setValue(50, 0);
						// Returns true even when the base setter returned false, because the
						// cleared markers count as a change.
						return true;
				}
				break;
			case 20:
			case 21:
				// Recovering is dropped once the last of disturbed and alcoholic is switched off.
				if (value == 0 && properties.getValue(20) == 0 && properties.getValue(21) == 0 &&
						properties.getValue(50) == 1) {
					properties.setValue(50, 0);
				}
				break;
		}
		return changed;
	}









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
	/// Vertices are fractions of the inner range, so a = 0.5 with p1.x = 100 and p2.x = 140 gives x
	/// = 120; lines drawn on right or bottom edges move in by one pen width (doubled for a
	/// strengthened pen) so the stroke stays inside the shape.
	/// </summary>
	private void inscribe(Graphics g, Properties pen, Vertex[] v,
			bool circuit, bool dotted) {
		double quantum = g.getQuantum();
		if (pen.getLogicalValue(2)) {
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
				g.drawDottedLine(pen, sample[0], sample[v.Length-1]);
			} else {
				g.drawLine(pen, sample[0], sample[v.Length-1]);
			}
		}
	}
	
	private void dot(Graphics g, double a, double b) {
		Properties pen = g.getPen(1); /* NORMAL */
		Vertex v = new Vertex(a, b, Vertex.CENTER);
		// A two-point line with both ends equal draws one pen-sized dot at (a, b).
		inscribe(g, pen, new Vertex[] { v, v }, false, false);
	}

	private void hash(Graphics g, Vertex[][] v) {
		Properties pen = g.getPen(1); /* NORMAL */
		for (int i = 0; i < v.Length; i++) {
			inscribe(g, pen, v[i], false, false);
		}
	}
	
	/// <summary>
	/// The right and bottom edges are pulled in by one pen width so the stroke lies inside r; the
	/// fifth point repeats p1 to close the loop.
	/// </summary>
	private void inscribeRectangle(Graphics g, Properties pen, Rectangle r) {
		int quantum = g.getQuantum();
		if (pen.getLogicalValue(2)) { /* STRENGTHEN */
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
		return 2;
	}

	/// <summary>
	/// Paint order matters: body fill first, then illness fills, separators, hash, core body,
	/// sexuality mark, death cross, token border, and the outline last so it sits on top of every
	/// fill.
	/// </summary>
	public override void paint(Graphics g) {
		//'Fill the figure with the desired color:
		switch (properties.getValue(15)) {
			case 1: //MALE:
				g.fillRectangle(properties, getInnerRange());
				break;
			case 2: //FEMALE:
				g.fillCircle(properties, getInnerRange());
				break;
			case 3: //FETUS:
				fill(g, properties, PREGNANCY);
				break;
			case 4: //THERAPIST:
				fill(g, properties, THERAPIST);
				break;
			case 5: //PET:
				fill(g, properties, PET);
				break;
			case 6: //SECRET:
				fillForeground(g, properties, SECRET);
				break;
		}
		// Fill male disturbed:
		if (properties.getLogicalValue(20) && !properties.getLogicalValue(50)) {
			switch (properties.getValue(15)) {
				case 1: //MALE:
					fill(g, g.getPen(3), DISTURBED_FILL);
					break;
				case 2: //FEMALE:
					g.fillPie(g.getPen(3), getInnerRange(), 90, 180);
					break;
			}
		}
		// Fill male alcoholic:
		if (properties.getLogicalValue(21) && !properties.getLogicalValue(50)) {
			switch (properties.getValue(15)) {
				case 1: //MALE:
					fill(g, g.getPen(3), ALCOHOLIC_FILL);
					break;
				case 2: //FEMALE:
					g.fillPie(g.getPen(3), getInnerRange(), 180, 180);
					break;
			}
		}
		// Fill male recovering:
		if (properties.getLogicalValue(50)) {
			switch (properties.getValue(15)) {
				case 1: //MALE:
					fill(g, g.getPen(3), RECOVERING_FILL);
					break;
				case 2: //FEMALE:
					g.fillPie(g.getPen(3), getInnerRange(), 180, 90);
					break;
			}
		}
		// Inscribe disturbed separator line:
		if (properties.getLogicalValue(50)) {
			inscribe(g, g.getPen(1),REMISSION_SEPARATOR, false, false);
		}
		if (properties.getLogicalValue(20)) {
			inscribe(g, g.getPen(1), DISTURBED_SEPARATOR, false, false);
		}
		if (properties.getLogicalValue(21) || properties.getLogicalValue(49)) {
			inscribe(g, g.getPen(1), ALCOHOLIC_SEPARATOR, false, false);
		}
		// Draw suspected male or female:
		if (properties.getLogicalValue(49)) {
			switch (properties.getValue(15)) {
				case 1: //MALE:
					hash(g, SUSPECTED_MALE_HASH);
					break;
				case 2: //FEMALE:
					hash(g, SUSPECTED_FEMALE_HASH);
					break;
			}
		}
		// Inscribe core body:
		if (properties.getLogicalValue(46)) {
			Rectangle r = getInnerRange();
			bool rectangle = properties.getValue(46) == 2;
			if (properties.getLogicalValue(19)) { /* TOKEN_MEMBER */
				// A token member's core body shrinks further so it stays inside the token border
				// drawn at one seventh of the width.
				r = Rectangle.margin(r, -r.width() / 7);
			}
			if (rectangle) {
				r = Rectangle.margin(r, -r.width() / 5);
				inscribeRectangle(g, g.getPen(1), r);
			} else {
				r = Rectangle.margin(r, -r.width() / 10);
				g.drawCircle(g.getPen(1), r);
			}
		}
		switch (properties.getValue(18)) {
			case 1: //HOMOSEXUAL:
				inscribe(g, g.getPen(1), HOMOSEXUAL, true, false);
				break;
			case 2: //HETEROSEXUAL:
				inscribe(g, g.getPen(1), HOMOSEXUAL, true, true);
				break;
		}
		if (properties.getLogicalValue(17)) { /* DEAD */
			// Males get corner-to-corner crosses; other shapes use points near 0.146 and 0.854,
			// where the diagonals meet the circle.
			if (properties.getValue(15) == 1) {
				inscribe(g, g.getPen(1), DEAD_MALE_A, false, false);
				inscribe(g, g.getPen(1), DEAD_MALE_B, false, false);
			} else {
				inscribe(g, g.getPen(1), DEAD_A, false, false);
				inscribe(g, g.getPen(1), DEAD_B, false, false);
			}
		}
		if (properties.getLogicalValue(19)) { /* TOKEN_MEMBER */
			int borderWidth = getInnerRange().width() / 7;
			Rectangle innerRange = Rectangle.margin(getInnerRange(),
					-borderWidth);
			switch (properties.getValue(15)) {
				case 1: //MALE:
					inscribeRectangle(g, g.getPen(1), innerRange);
					break;
				case 2: //FEMALE:
					g.drawCircle(g.getPen(1), innerRange);
					break;
			}
		}
		//'Draw the extra foreground icons:
		switch (properties.getValue(15)) {
			case 1: //MALE:
				inscribeRectangle(g, properties, getInnerRange());
				break;
			case 2: //FEMALE:
				g.drawCircle(properties, getInnerRange());
				break;
			case 3: //FETUS:
				inscribe(g, properties, PREGNANCY, true, false);
				break;
			case 4: //THERAPIST:
				inscribe(g, properties, THERAPIST, true, false);
				break;
			case 5: //PET:
				inscribe(g, properties, PET, true, false);
				break;
		}
	}

	public override void paintHighlight(Graphics g) {
		if (isCircle) {
			g.fillCircle(g.getPen(6), getOuterRange()); /* HIGHLIGHT */
			return;
		}
		base.paintHighlight(g);
	}

	/// <summary>
	/// Female figures test against the circle: the nearest point of r to the centre must lie within
	/// the radius, taken as the distance from position to the right edge.
	/// </summary>
	public override bool overlaps(Rectangle r) {
		if (properties.getValue(15) != 2) {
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
		// Marks the body modified before moving so households are told of the change.
		modifyBody();
		position = new Point(position, dx, dy);
		base.shift(dx, dy);
	}

	public override void write(BlobOutputStream z) {
		base.write(z);

        // A figure with no position cannot be written; the stream is aborted instead.
        if (position == null) {
            z.abort();
        }
		z.writeInt(position.x);
		z.writeInt(position.y);
		z.writeStop();
	}

	public override void read(BlobInputStream z) {
		base.read(z);
		position = new Point(z.readInt(), z.readInt());
		z.readStop();
		// Older files stored suspected and recovering states in property 21 itself: value 2
		// becomes suspected (49) with 21 cleared, value 3 becomes recovering (50) with 21 kept
		// set.
		switch (properties.getValue(21)) {
			case 2:
				properties.setValue(49, 1);
			    properties.setValue(21, 0);
                break;
			case 3:
				properties.setValue(50, 1);
                properties.setValue(21, 1);
                break;
		}
	}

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
	
	public override GInteger getX() {
		return new GInteger(position.x);
	}
	
	public override GInteger getY() {
		return new GInteger(position.y);
	}

}

} /* namespace */
