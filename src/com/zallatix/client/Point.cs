/*
 * A mutable integer x,y pair with copy and offset constructors and a value comparison.
 */
using System;

namespace com.zallatix.client
{
  public class Point
  {
    public int x;
    public int y;

    public Point(Point p)
    {
      x = p.x;
      y = p.y;
    } // Point

    public Point(int x, int y)
    {
      this.x = x;
      this.y = y;
    } // Point

    public Point(Point p, int dx, int dy)
    {
      x = p.x + dx;
      y = p.y + dy;
    } // Point

    /// <summary>
    /// Compares by value only through this method; it does not override Equals, so == still
    /// compares references.
    /// </summary>
    public Boolean equals(Object p)
    {
      if (!(p is Point)) return false;
      if (((Point)p).x != x) return false;
      if (((Point)p).y != y) return false;
      return true;
    }
  }
}
