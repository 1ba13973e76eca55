/*
 * Abstract drawing surface. Subclasses supply the primitives for lines, arcs, pies, polygons,
 * text, pens and fonts. This class implements only drawRectangle, drawCircle and fillCircle, by
 * calling drawLine, drawArc and fillPie.
 */
using com.zallatix.util;

namespace com.zallatix.client {

	public abstract class DeviceGraphics {
		public abstract Rectangle getClip();
		public abstract int getScale();

		public abstract void drawLine(object pen, Point p1, Point p2);

		public void drawRectangle(object pen, Rectangle r) {
			// With width or height under 2, a single line from p1 to the last pixel before p2 is drawn.
			if (r.width() < 2 || r.height() < 2) {
				drawLine(pen, r.p1, new Point(GMath.max(r.p1.x, r.p2.x - 1), GMath.max(r.p1.y, r.p2.y - 1)));
				return;
			}
			// The outline covers p1 up to p2 exclusive. The sides skip the corner rows so corners
			// are not drawn twice. For example, (0,0)-(4,3) gives a top edge (0,0)-(3,0), a bottom
			// edge (0,2)-(3,2), and sides (0,1)-(0,1) and (3,1)-(3,1).
			drawLine(pen, r.p1, new Point(r.p2.x - 1, r.p1.y));
			drawLine(pen, new Point(r.p1.x, r.p2.y - 1), new Point(r.p2.x - 1, r.p2.y - 1));
			drawLine(pen, new Point(r.p1.x, r.p1.y + 1), new Point(r.p1.x, r.p2.y - 2));
			drawLine(pen, new Point(r.p2.x - 1, r.p1.y + 1), new Point(r.p2.x - 1, r.p2.y - 2));
		}

		public abstract void fillRectangle(object pen, Rectangle r);
		public abstract void drawArc(object pen, Rectangle r, int startAngle, int sweepAngle);
		public abstract void fillPie(object pen, Rectangle r, int startAngle, int sweepAngle);

		public void drawCircle(object pen, Rectangle r) {
			// A full 360-degree sweep from angle 0.
			drawArc(pen, r, 0, 360);
		}

		public void fillCircle(object pen, Rectangle r) {
			fillPie(pen, r, 0, 360);
		}

		public abstract void fillPolygonForeground(object pen, Point[] p);
		public abstract void fillPolygonBackground(object pen, Point[] p);

		public abstract void drawTags(int flags, int size, Point p);

		public abstract void drawString(object font, int h, string s, Point p);
		public abstract int getStringWidth(object font, int h, string s);

		public abstract object getPen(int fcolor, int bcolor, int mode);
		public abstract object getFont(int face, int style, int color);
	}

}
