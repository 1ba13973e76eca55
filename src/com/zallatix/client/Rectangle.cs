using com.zallatix.util;

namespace com.zallatix.client
{
  /// <summary>
  /// An axis-aligned integer rectangle. Edges are inclusive in contains and overlaps, so rectangles
  /// that only touch count as overlapping.
  /// </summary>
  public class Rectangle
  {
    /// <summary> The upper-left corner of a rectangle (x1 &lt;= x2, y1 &lt;= y2). </summary>
    public Point p1;

    /// <summary> The lower-right corner of a rectangle (x1 &lt;= x2, y1 &lt;= y2). </summary>
    public Point p2;

    /// <summary> Create an instance of rectangle from its four coordinates.
    /// 
    /// </summary>
    /// <param name="x">one endpoint
    /// </param>
    /// <param name="y">one endpoint
    /// </param>
    /// <param name="width">width
    /// </param>
    /// <param name="height">height
    /// </param>
    public Rectangle(int x, int y, int width, int height):this(new Point(x, y), new Point(x + width, y + height))
    {
    }

    /// <summary> Create an instance of rectangle from its two endpoints.
    /// 
    /// </summary>
    /// <param name="p1">one endpoint
    /// </param>
    /// <param name="p2">one endpoint
    /// </param>
    public Rectangle(Point p1, Point p2)
    {
      this.p1 = p1;
      this.p2 = p2;
    }

    /// <summary> Create a copy of a rectangle.
    /// 
    /// </summary>
    /// <param name="r">rectangle
    /// </param>
    public Rectangle(Rectangle r)
    {
      // Copies the corners so that later edits to either rectangle leave the other unchanged.
      p1 = new Point(r.p1);
      p2 = new Point(r.p2);
    }

    /// <summary> Create an instance of a rectangle from its center and width and height.
    /// 
    /// </summary>
    /// <param name="center">the center
    /// </param>
    /// <param name="width">the width
    /// </param>
    /// <param name="height">the height
    /// </param>
    public Rectangle(Point center, int width, int height)
    {
      // Odd sizes round toward the upper-left; for example, center 10 with width 5 gives x from 8
      // to 13.
      p1 = new Point(center.x - width / 2, center.y - height / 2);
      p2 = new Point(p1.x + width, p1.y + height);
    }

    /// <summary> Find a rectangle that encloses both rectangles, if given.
    /// 
    /// </summary>
    /// <param name="r1">a rectangle
    /// </param>
    /// <param name="r2">another rectangle
    /// </param>
    /// <returns> the spanning rectangle
    /// </returns>
    public static Rectangle span(Rectangle r1, Rectangle r2)
    {
      // A null argument means no rectangle, so spans can be built up starting from null.
      if (r1 == null)
      {
        return r2;
      }
      if (r2 == null)
      {
        return r1;
      }
      return new Rectangle(new Point(GMath.min(r1.p1.x, r2.p1.x), GMath.min(r1.p1.y, r2.p1.y)), new Point(GMath.max(r1.p2.x, r2.p2.x), GMath.max(r1.p2.y, r2.p2.y)));
    }

    /// <summary> Find a rectangle that encloses a rectangle given a margin around the rectangle.
    /// If the given rectangle is null, this operation returns null.
    /// </summary>
    /// <param name="r">a rectangle
    /// </param>
    /// <param name="m">orthogonal distance from r
    /// </param>
    /// <returns> rectangle the margin
    /// </returns>
    public static Rectangle margin(Rectangle r, int m)
    {
      if (r == null)
      {
        return null;
      }
      // A negative margin shrinks the rectangle and can invert its corners.
      return new Rectangle(new Point(r.p1.x - m, r.p1.y - m), new Point(r.p2.x + m, r.p2.y + m));
    }

    /// <summary> Return the width of a rectangle (which is always nonnegative).
    /// 
    /// </summary>
    /// <returns> the width
    /// </returns>
    public int width()
    {
      return p2.x - p1.x;
    }

    /// <summary> Return the height of a rectangle (which is always nonnegative).
    /// 
    /// </summary>
    /// <returns> the height
    /// </returns>
    public int height()
    {
      return p2.y - p1.y;
    }

    /// <summary> Return the center of this rectangle.
    /// 
    /// </summary>
    /// <returns> the center
    /// </returns>
    public Point center()
    {
      return new Point((p1.x + p2.x) / 2, (p1.y + p2.y) / 2);
    }

    /// <summary> Return true iff the rectangle contains a given point.
    /// 
    /// </summary>
    /// <param name="p">a point
    /// </param>
    /// <returns> true iff the rectangle contains the point
    /// </returns>
    public bool contains(Point p)
    {
      return p1.x <= p.x && p.x <= p2.x && p1.y <= p.y && p.y <= p2.y;
    }

    /// <summary> Return true iff this rectangle overlaps another rectangle.
    /// 
    /// </summary>
    /// <param name="r">a rectangle or null
    /// </param>
    /// <returns> true iff the rectangles overlap
    /// </returns>
    public bool overlaps(Rectangle r)
    {
      if (r == null)
      {
        return false;
      }
      if (p2.x < r.p1.x)
      {
        return false;
      }
      if (p1.x > r.p2.x)
      {
        return false;
      }
      if (p2.y < r.p1.y)
      {
        return false;
      }
      if (p1.y > r.p2.y)
      {
        return false;
      }
      return true;
    }
  }
}
