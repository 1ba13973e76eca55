/*
 * Line drawn between two figures. For adoption, update builds a 15-segment curve plus an arrow
 * segment. Otherwise it orders the figures left to right, picks a line width from the flags and
 * the relationship kind, and builds one Diagonal. setProperty keeps the kind, conflict, cut and
 * parenthood-arrow flags consistent. paint draws the end arrows, which shorten the line span, then
 * the line style, then the conflict zigzag and the cut mark. Hit testing and highlighting use the
 * same diagonals that update built.
 */
namespace com.zallatix.doc {

using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.util;

public class Relationship : Element {
	const int CONFLICT_WIDTH = 8;
	const int CUT_WIDTH = 11;
	const int SPIRITUAL_NARROW_RADIUS = 2;
	const int SPIRITUAL_WIDE_RADIUS = 6;
	/// <summary>
	/// 2*6+2 = 14.
	/// </summary>
	const int SPIRITUAL_WIDTH = 2*SPIRITUAL_WIDE_RADIUS+SPIRITUAL_NARROW_RADIUS;
	const int ADOPTION_N = 15;
	const int ADOPTION_WIDTH = 11;

	Figure f1, f2;
	Diagonal d;
	/// <summary>
	/// Holds ADOPTION_N curve segments, plus the arrow segment at index ADOPTION_N.
	/// </summary>
	Diagonal[] adoptionDiagonals;

	/// <summary>
	/// Serves both as the Diagonal thickness for range and hit tests and as the size of the end
	/// arrows.
	/// </summary>
	public int width;

	private static int[] DEFAULT_PROPERTIES = {
		Key.FOREGROUND, 1,
		Framework.KEY_PENCOLOR, Framework.COLOR_BLACK,
		Key.RELATIONSHIP, Properties.RELATIONSHIP_MARRIAGE,
		Key.RELATIONSHIP_CONFLICT, 0,
		Key.RELATIONSHIP_CUT, 0,
		Key.PARENTHOOD_FRONT, 0,
		Key.PARENTHOOD_BACK, 0
	};
	
	public Relationship(Figure f1, Figure f2) {
		properties.init(DEFAULT_PROPERTIES);
		link(f1);
		link(f2);
	}
	
	public Relationship(int handle) : base(handle) {
		properties.init(DEFAULT_PROPERTIES);
	}

	/// <summary>
	/// Removing either figure ends the relationship.
	/// </summary>
	public override void unlink(Element leader) {
		base.unlink(leader);
		dispose();
	}

	public override void update() {
		// With fewer than two figures the previous geometry is kept.
		if (leaders.size() < 2) return;
		f1 = (Figure)leaders.elementAt(0);
		f2 = (Figure)leaders.elementAt(1);
		if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_ADOPTION) {
			d = null;
			width = ADOPTION_WIDTH;
			int ax = f1.position.x;
			int ay = f1.getInnerRange().p2.y;
			// Direction is +1 when f2 lies right of f1 or at the same x, and -1 otherwise.
			int direction = (f2.position.x >= ax) ? 1 : -1;
			// The curve ends one CUT_WIDTH short of f2's near side, so the arrow segment from bx
			// to bx+direction*11 reaches that side.
			int bx = (direction > 0) ? f2.getInnerRange().p1.x - CUT_WIDTH : f2.getInnerRange().p2.x + CUT_WIDTH;
			int by = f2.position.y;
			AdoptionCurve curve = new AdoptionCurve(ax, ay, bx, by, direction, ADOPTION_N);
			adoptionDiagonals = new Diagonal[ADOPTION_N+1];
			// Segment i joins curve points i and i+1, so points 0 through ADOPTION_N are used.
			for (int i = 0; i < ADOPTION_N; i++) adoptionDiagonals[i] = new Diagonal(new Point(curve.getX(i), curve.getY(i)), new Point(curve.getX(i+1), curve.getY(i+1)), CUT_WIDTH);
			adoptionDiagonals[ADOPTION_N] = new Diagonal(new Point(bx, by), new Point(bx+direction*CUT_WIDTH, by), CUT_WIDTH);
			Rectangle r = adoptionDiagonals[0].getRange();
			// The range is the union of all 16 segment ranges.
			for (int i = 1; i <= ADOPTION_N; i++) r = Rectangle.span(r, adoptionDiagonals[i].getRange());
			setRange(r);
			return;
		}
		// Keeps f1 as the left figure, both in the fields and in the leader order. The front and
		// back arrow values are swapped along with them, so each arrow stays at the same figure.
		if (f1.position.x > f2.position.x) {
			Figure f = f1;
			f1 = f2;
			f2 = f;
			leaders.setElementAt(f1, 0);
			leaders.setElementAt(f2, 1);
			int temp = properties.getValue(Key.PARENTHOOD_FRONT);
			int back = properties.getValue(Key.PARENTHOOD_BACK);
			properties.setValue(Key.PARENTHOOD_FRONT, back);
			properties.setValue(Key.PARENTHOOD_BACK, temp);
		}
		if (properties.getLogicalValue(Key.PARENTHOOD_FRONT) || properties.getLogicalValue(Key.PARENTHOOD_BACK) || properties.getLogicalValue(Key.RELATIONSHIP_CUT)) {
			width = CUT_WIDTH;
		} else {
			if (properties.getLogicalValue(Key.RELATIONSHIP_CONFLICT)) width = CONFLICT_WIDTH;
			else {
				switch (properties.getValue(Key.RELATIONSHIP)) {
					case Properties.RELATIONSHIP_MARRIAGE: width = 1; break;
					case Properties.RELATIONSHIP_DIVORCE:
					case Properties.RELATIONSHIP_SEPARATION:
					case Properties.RELATIONSHIP_CONFLICTED: width = CONFLICT_WIDTH; break;
					case Properties.RELATIONSHIP_ENGAGEMENT: width = 1; break;
					case Properties.RELATIONSHIP_SPIRITUAL: width = SPIRITUAL_WIDTH; break;
					default: width = 1; break;
				}
			}
		}
		d = new Diagonal(f1.position, f2.position, width);
		setRange(d.getRange());
		base.update();
	}
	
// toolkit
	
	public override int getElementIndex() {
		return Element.ELEMENT_RELATIONSHIP;
	}
	
	public override int getBarIndex() {
		return Element.BAR_RELATIONSHIP;
	}
	
	public override bool isDragable() {
		return false;
	}

	public override void paintHighlight(Graphics g) {
		if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_ADOPTION) {
			// Each segment is highlighted, and a 12-pixel circle marks each joint and the arrow
			// base.
			for (int i = 0; i <= ADOPTION_N; i++) adoptionDiagonals[i].paintHighlight(g);
			for (int i = 1; i <= ADOPTION_N; i++) {
				Point p = adoptionDiagonals[i].getP1();
				Rectangle r = new Rectangle(p, ADOPTION_WIDTH+1, ADOPTION_WIDTH+1);
				g.fillCircle(g.getPen(Pen.HIGHLIGHT), r);
			}
			return;
		}
		d.paintHighlight(g);
	}
	
	public override bool overlaps(Rectangle r) {
		if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_ADOPTION) {
			for (int i = 0; i <= ADOPTION_N; i++) {
				if (adoptionDiagonals[i].overlaps(r)) return true;
			}
			return false;
		}
		return d.overlaps(r);
	}
	
	public override bool setProperty(int key, int value) {
		// Picking NONE while the conflict flag is off becomes marriage, so NONE only occurs
		// together with the conflict flag.
		if (key == Key.RELATIONSHIP && value == Properties.RELATIONSHIP_NONE && !properties.getLogicalValue(Key.RELATIONSHIP_CONFLICT)) value = Properties.RELATIONSHIP_MARRIAGE;
		// Clearing conflict while the kind is NONE restores marriage.
		if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_NONE && key == Key.RELATIONSHIP_CONFLICT && value == 0) properties.setValue(Key.RELATIONSHIP, Properties.RELATIONSHIP_MARRIAGE);
		// Turning conflict on for any kind other than divorce, separation or conflicted sets the
		// kind to NONE, so that only the zigzag is drawn.
		if (key == Key.RELATIONSHIP_CONFLICT && value == 1 && properties.getValue(Key.RELATIONSHIP) != Properties.RELATIONSHIP_DIVORCE && properties.getValue(Key.RELATIONSHIP) != Properties.RELATIONSHIP_SEPARATION && properties.getValue(Key.RELATIONSHIP) != Properties.RELATIONSHIP_CONFLICTED) properties.setValue(Key.RELATIONSHIP, Properties.RELATIONSHIP_NONE);
		// Choosing any kind other than NONE, divorce, separation or conflicted clears the conflict
		// flag.
		if (key == Key.RELATIONSHIP && value != Properties.RELATIONSHIP_NONE && value != Properties.RELATIONSHIP_DIVORCE && value != Properties.RELATIONSHIP_SEPARATION && value != Properties.RELATIONSHIP_CONFLICTED) properties.setValue(Key.RELATIONSHIP_CONFLICT, 0);
		// Only the conflicted kind keeps arrows. This step runs before the next one, so the next
		// check sees the arrows already cleared for other kinds.
		if (key == Key.RELATIONSHIP && value != Properties.RELATIONSHIP_CONFLICTED) {properties.setValue(Key.PARENTHOOD_FRONT, 0); properties.setValue(Key.PARENTHOOD_BACK, 0);}
		// Reads f1 and f2 as set by the last update. A solid back arrow is added when f1's y is
		// not greater than f2's, and a front arrow otherwise.
		if (key == Key.RELATIONSHIP && value == Properties.RELATIONSHIP_CONFLICTED && !properties.getLogicalValue(Key.PARENTHOOD_FRONT) && !properties.getLogicalValue(Key.PARENTHOOD_BACK)) {
			if (f1.position.y <= f2.position.y) properties.setValue(Key.PARENTHOOD_BACK, Framework.RELATIONSHIPARROW_SOLID);
			else properties.setValue(Key.PARENTHOOD_FRONT, Framework.RELATIONSHIPARROW_SOLID);
		}
		if (key == Key.RELATIONSHIP && (value == Properties.RELATIONSHIP_ADOPTION || value == Properties.RELATIONSHIP_SPIRITUAL)) {
			properties.setValue(Key.RELATIONSHIP_CUT, 0);
			properties.setValue(Key.PARENTHOOD_FRONT, 0);
			properties.setValue(Key.PARENTHOOD_BACK, 0);
		}
		// Setting a cut or an arrow on an adoption or spiritual line switches it back to marriage.
		if ((key == Key.RELATIONSHIP_CUT || key == Key.PARENTHOOD_FRONT || key == Key.PARENTHOOD_BACK) && value != 0) {
			if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_ADOPTION || properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_SPIRITUAL) {
				properties.setValue(Key.RELATIONSHIP, Properties.RELATIONSHIP_MARRIAGE);
			}
		}
		// The requested key is applied last, with value possibly rewritten by the first rule.
		return base.setProperty(key, value);
	}
	
// paint

	public override int getPaintIndex() {return PAINT_RELATIONSHIP;}
	
	public override void paint(Graphics g) {
		if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_ADOPTION) {
			Diagonal arrow = adoptionDiagonals[ADOPTION_N];
			Point start = arrow.getP1();
			Point end = arrow.getP2();
			// The triangle has a base from start.y-5 to start.y+5 and its tip at the arrow's end.
			Point[] p = {
				new Point(start.x, start.y-CUT_WIDTH/2), 
				new Point(start.x, start.y+CUT_WIDTH/2),
				end
			};
			g.fillPolygon(properties, p);
			for (int i = 0; i < ADOPTION_N; i++) g.drawLine(properties, adoptionDiagonals[i].getP1(), adoptionDiagonals[i].getP2());
			return;
		}
		// p0 and p1 are distances along the diagonal, and later styles draw only between them.
		float p0 = 0; // start of the line
		float p1 = d.len; // end of the line
		if (properties.getLogicalValue(Key.PARENTHOOD_FRONT)) {
			Figure f = f1;
			Rectangle r = f.getTag().getInnerRange();
			// Starts the arrow base half a figure width plus one arrow length from f1's center.
			p0 = f.getWidth()/2+width;
			while (r.contains(d.translate(p0-width, 0)) || r.contains(d.translate(p0-2*width/3, width/6)) || r.contains(d.translate(p0-2*width/3, -width/6)) || r.contains(d.translate(p0-width/3, width/3)) || r.contains(d.translate(p0-width/3, -width/3)) || r.contains(d.translate(p0, width/2)) || r.contains(d.translate(p0, -width/2))) p0++;
			// The tip points back toward f1, one width before the base.
			Point[] p = {d.translate(p0, width/2), d.translate(p0-width, 0), d.translate(p0, -width/2)};
			switch (properties.getValue(Key.PARENTHOOD_FRONT)) {
				case Framework.RELATIONSHIPARROW_SOLID: g.fillPolygon(properties, p);
					break;
				case Framework.RELATIONSHIPARROW_HOLLOW: g.drawLine(properties, p[0], p[1]); g.drawLine(properties, p[1], p[2]); g.drawLine(properties, p[2], p[0]);
					break;
				case Framework.RELATIONSHIPARROW_DOUBLE: g.drawLine(properties, p[0], p[1]); g.drawLine(properties, p[1], p[2]);
					// The second chevron sits half a width further from f1.
					p = new Point[] {d.translate(p0+width/2, width/2), d.translate(p0-width/2, 0), d.translate(p0+width/2, -width/2)};
					g.drawLine(properties, p[0], p[1]); g.drawLine(properties, p[1], p[2]);
					// For divorce and separation the lines start past the second chevron.
					if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_DIVORCE || properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_SEPARATION) p0 = p0 + width/2;
					break;
			}
		}
		if (properties.getLogicalValue(Key.PARENTHOOD_BACK)) {
			// For example, with length 200, width 11 and f2 width 40, p1 = 200-11-20 = 169 and the
			// tip lands at 180.
			p1 = d.len-width-f2.getWidth()/2;
			Point[] p = {d.translate(p1, width/2), d.translate(p1+width, 0), d.translate(p1, -width/2)};
			switch (properties.getValue(Key.PARENTHOOD_BACK)) {
				case Framework.RELATIONSHIPARROW_SOLID: g.fillPolygon(properties, p);
					break;
				case Framework.RELATIONSHIPARROW_HOLLOW: g.drawLine(properties, p[0], p[1]); g.drawLine(properties, p[1], p[2]); g.drawLine(properties, p[2], p[0]);
					break;
				case Framework.RELATIONSHIPARROW_DOUBLE: g.drawLine(properties, p[0], p[1]); g.drawLine(properties, p[1], p[2]);
					p = new Point[] {d.translate(p1-width/2, width/2), d.translate(p1+width/2, 0), d.translate(p1-width/2, -width/2)};
					g.drawLine(properties, p[0], p[1]); g.drawLine(properties, p[1], p[2]);
					if (properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_DIVORCE || properties.getValue(Key.RELATIONSHIP) == Properties.RELATIONSHIP_SEPARATION) p1 = p1 - width/2;
					break;
			}
		}
		switch (properties.getValue(Key.RELATIONSHIP)) {
			case Properties.RELATIONSHIP_MARRIAGE: g.drawLine(properties, d.translate(p0), d.translate(p1)); break;
			case Properties.RELATIONSHIP_DIVORCE: g.drawLine(properties, d.translate(p0, 2), d.translate(p1, 2)); g.drawLine(properties, d.translate(p0, -2), d.translate(p1, -2)); break;
			case Properties.RELATIONSHIP_SEPARATION: g.drawLine(properties, d.translate(p0, 8f/3), d.translate(p1, 8f/3)); g.drawLine(properties, d.translate(p0), d.translate(p1)); g.drawLine(properties, d.translate(p0, -8f/3), d.translate(p1, -8f/3)); break;
			case Properties.RELATIONSHIP_CONFLICTED: {
				float dy = 1.25f;
				// Splits the span into whole steps no longer than 1.25. A span of 10 gives 8 steps
				// of 1.25, and a span of 11 gives 9 steps of about 1.22.
				float dx = (p1-p0)/(float)GMath.ceil((p1-p0)/dy);
				float x = p0;
				// Stopping half a step early avoids an extra stroke caused by float rounding.
				while(x < p1-dx/2) {
					g.drawLine(properties, d.translate(x,dy), d.translate(x+dx,-dy));
					x = x + dx; dy = -dy;
				}
				break;
			} case Properties.RELATIONSHIP_ENGAGEMENT: g.drawDottedLine(properties, d.translate(p0), d.translate(p1)); break;
			case Properties.RELATIONSHIP_SPIRITUAL: {
				Point p0p = d.translate(p0);
				Point p1p = d.translate(p1);
				int angle = GMath.atan2(p1p.x-p0p.x, p1p.y-p0p.y)+90;
				// Arcs start one wide radius in and advance 8 pixels. Each step draws a 4-pixel
				// and a 12-pixel half circle, then flips the side by 180 degrees.
				float x = p0 + SPIRITUAL_WIDE_RADIUS;
				while(x < p1-SPIRITUAL_NARROW_RADIUS) {
					Point xp = d.translate(x);
					g.drawArc(properties, new Rectangle(xp.x-SPIRITUAL_NARROW_RADIUS,xp.y-SPIRITUAL_NARROW_RADIUS,2*SPIRITUAL_NARROW_RADIUS,2*SPIRITUAL_NARROW_RADIUS), angle, 180);
					g.drawArc(properties, new Rectangle(xp.x-SPIRITUAL_WIDE_RADIUS,xp.y-SPIRITUAL_WIDE_RADIUS,2*SPIRITUAL_WIDE_RADIUS,2*SPIRITUAL_WIDE_RADIUS), angle, 180);
					x = x + SPIRITUAL_WIDE_RADIUS + SPIRITUAL_NARROW_RADIUS;
					angle = (angle+180)%360;
				}
				break;
			}
		}
		if (properties.getLogicalValue(Key.RELATIONSHIP_CONFLICT)) {
			float dy = 4;
			// The same stepping with amplitude 4: a span of 100 gives 25 strokes 4 apart.
			float dx = (p1-p0)/(float)GMath.ceil((p1-p0)/dy);
			float x = p0;
			while(x < p1-dx/2) {
				g.drawLine(properties, d.translate(x,dy), d.translate(x+dx,-dy));
				x = x + dx; dy = -dy;
			}
		}
		if (properties.getLogicalValue(Key.RELATIONSHIP_CUT)) {
			// The cut sits at the middle of the full length, not of the shortened span.
			float p = d.len/2;
			Point[] points = {d.translate(p+3,-width/2), d.translate(p+3,width/2), d.translate(p-3,width/2), d.translate(p-3,-width/2)};
			// Clears a 6-pixel stretch with the background, then re-tints it when selected.
			g.fillPolygon(g.getPen(Pen.BACK_COLOR), points);
			if (isSelected()) g.fillPolygon(g.getPen(Pen.HIGHLIGHT), points);
			// A repaired cut has bars at ±4 and a 6-pixel circle between them, and a plain cut has
			// bars at ±3.
			if (properties.getValue(Key.RELATIONSHIP_CUT) == Framework.RELATIONSHIPCUT_REPAIRED) {
				g.drawLine(properties, d.translate(p-4,width/2), d.translate(p-4,-width/2));
				g.drawLine(properties, d.translate(p+4,width/2), d.translate(p+4,-width/2));
				Point c = d.translate(p);
				Rectangle circle = new Rectangle(c.x-3,c.y-3,6,6);
				g.drawCircle(g.getPen(Pen.FOREGROUND), circle);
			} else {
				g.drawLine(properties, d.translate(p-3,width/2), d.translate(p-3,-width/2));
				g.drawLine(properties, d.translate(p+3,width/2), d.translate(p+3,-width/2));
			}
		}
	}
}
}
