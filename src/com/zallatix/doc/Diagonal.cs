/*
 * Models a thick straight segment from p1 to p2 as a unit direction plus a half-width, and maps
 * coordinates along and across the segment to points. From these it derives a padded bounding
 * rectangle, a highlight polygon and a hit test against a rectangle, which ChildBar uses for
 * slanted lines.
 */
using com.zallatix.util;
using com.zallatix.client;

namespace com.zallatix.doc
{
  public class Diagonal
  {
    public const int HIGHLIGHT_GAP = 4;
    public Point p1;
    public Point p2;
    /// <summary>
    /// w is half the given width; dx and dy form the unit direction, and dd is their squared
    /// length.
    /// </summary>
    private float w, dx, dy, dd;
    public float len;
    public Diagonal(Point p1, Point p2, int w)
    {
      this.p1 = p1;
      this.p2 = p2;
      this.w = w / 2.0f;
      int dx1 = p2.x - p1.x;
      int dy1 = p2.y - p1.y;
      len = GMath.diag(dx1, dy1);
      dx = dx1 / len;
      dy = dy1 / len;
      dd = dx * dx + dy * dy;
    }
    public Point getP1()
    {
      return p1;
    }
    public Point getP2()
    {
      return p2;
    }
    public Point translate(float u, float v)
    {
      // u runs along the segment and v across it. Example: p1 (0,0) and p2 (0,10) give dx 0 and dy
      // 1, so translate(5, 2) returns (-2, 5).
      return new Point(p1.x + GMath.round(u * dx - v * dy), p1.y + GMath.round(u * dy + v * dx));
    }
    /// <summary>
    /// The point u along the line.
    /// </summary>
    public Point translate(float u)
    {
      return translate(u, 0);
    }
    public Rectangle getRange()
    {
      // The four corners of the thick strip, reduced to their bounds and padded by 2 pixels on
      // every side.
      Point[] p = new Point[4];
      p[0] = translate(0, w);
      p[1] = translate(len, w);
      p[2] = translate(len, -w);
      p[3] = translate(0, -w);
      int px1 = p[0].x;
      int py1 = p[0].y;
      int px2 = p[0].x;
      int py2 = p[0].y;
      for (int i = 1; i < 4; i++)
      {
	px1 = GMath.min(px1, p[i].x);
	py1 = GMath.min(py1, p[i].y);
	px2 = GMath.max(px2, p[i].x);
	py2 = GMath.max(py2, p[i].y);
      }
      return new Rectangle(new Point(px1 - 2, py1 - 2), new Point(px2 + 2, py2 + 2));
    }
    public void paintHighlight(Graphics g)
    {
      Properties properties = g.getPen(Pen.HIGHLIGHT);
      // The highlight polygon extends HIGHLIGHT_GAP beyond the half-width on both sides.
      float m = HIGHLIGHT_GAP + w;
      Point[] p = new Point[4];
      p[0] = translate(0, m);
      p[1] = translate(len, m);
      p[2] = translate(len, -m);
      p[3] = translate(0, -m);
      g.fillPolygon(properties, p);
    }
    public bool overlaps(Rectangle r)
    {
      // For each side of r that p1 lies beyond, the result is false if p2 is beyond the same side,
      // and true if the segment crosses that edge within r's span. If p1 is beyond no side it
      // counts as inside. The test uses the centre line only, not the width.
      bool inside = true;
      if (p1.x < r.p1.x)
      {
	if (p2.x < r.p1.x)
	{
	  return false;
	}
	int m = p1.y + ((p2.y - p1.y) * (r.p1.x - p1.x) / (p2.x - p1.x));
	if (m >= r.p1.y && m <= r.p2.y)
	{
	  return true;
	}
	inside = false;
      }
      if (p1.y < r.p1.y)
      {
	if (p2.y < r.p1.y)
	{
	  return false;
	}
	int m = p1.x + ((p2.x - p1.x) * (r.p1.y - p1.y) / (p2.y - p1.y));
	if (m >= r.p1.x && m <= r.p2.x)
	{
	  return true;
	}
	inside = false;
      }
      if (p1.x > r.p2.x)
      {
	if (p2.x > r.p2.x)
	{
	  return false;
	}
	int m = p1.y + ((p2.y - p1.y) * (p1.x - r.p2.x) / (p1.x - p2.x));
	if (m >= r.p1.y && m <= r.p2.y)
	{
	  return true;
	}
	inside = false;
      }
      if (p1.y > r.p2.y)
      {
	if (p2.y > r.p2.y)
	{
	  return false;
	}
	int m = p1.x + ((p2.x - p1.x) * (p1.y - r.p2.y) / (p1.y - p2.y));
	if (m >= r.p1.x && m <= r.p2.x)
	{
	  return true;
	}
	inside = false;
      }
      return inside;
    }
       
  }
}
