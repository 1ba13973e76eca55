/*
 * Converts diagram coordinates to device pixels and draws through a DeviceGraphics, using the
 * app's zoom state and a pixel origin fixed at construction. Each drawing call first makes sure
 * the pen or font Properties has a device tool, which is built once and cached on that Properties
 * object. It then maps points with toPlatform and passes them to the device. Pens come from a
 * static table that init fills from configuration records, so init must run before getPen. Lines,
 * circles and arcs wider than one pixel are thickened here, either as filled polygons or as
 * repeated inset outlines.
 */
using com.zallatix.util;
using static com.zallatix.client.Framework;

namespace com.zallatix.client
{
  public class Graphics
  {
    /// <summary>
    /// Gap in device pixels between a shape and its preview outline.
    /// </summary>
    public const int HIGHLIGHT_GAP = 3;
    public const int YELLOW = PEN_SELECTION, WHITE = PEN_CLEAR;

    private DeviceGraphics dg;

    /// <summary>
    /// Device-pixel offset subtracted after scaling, so diagram point (0,0) lands at (-originX,
    /// -originY).
    /// </summary>
    private int originX;
    private int originY;

    /// <summary>
    /// zoomIn multiplies diagram coordinates and zoomOut floor-divides them before that.
    /// </summary>
    private int zoomIn;
    private int zoomOut;
    private int quantum;

    /// <summary>
    /// Pen slots 0 to PEN_MAX filled by init from GROUP_PEN records; a slot with no record stays
    /// null.
    /// </summary>
    private static Properties[] preconfiguredPens = new Properties[PEN_MAX + 1];

    /// <summary>
    /// Records of other groups are skipped, and r.index must lie in 0 to PEN_MAX. A later record
    /// with the same index replaces the earlier one. Each pen gets only its draw mode and two
    /// colours, and its tool stays null until it is first drawn.
    /// </summary>
    public static void init(Framework.Record[] data)
    {
      for (int i = 0; i < data.Length; i++) {
        Framework.Record r = data[i];
        if (r.group == GROUP_PEN) {
          Properties p = new Properties();
          p.init(new int[] { KEY_DRAW, r.draw, KEY_PENCOLOR, r.fcolor, KEY_FILLCOLOR, r.bcolor });
          preconfiguredPens[r.index] = p;
        }
      }
    } // init

    public Graphics(DeviceGraphics dg, int originX, int originY)
    {
      this.dg = dg;
      this.originX = originX;
      this.originY = originY;
      // Positive zoom states scale up by a power of two on top of the device scale, and negative
      // ones divide. Zoom state 2 with scale 1 gives zoomIn 4 and zoomOut 1. Zoom state -2 gives
      // zoomIn 1, zoomOut 4 and quantum 4.
      int zoomState = App.app.getZoomState();
      zoomIn = dg.getScale() << GMath.max(zoomState, 0);
      quantum = zoomOut = 1 << GMath.max(-zoomState, 0);
    } // Graphics

    public DeviceGraphics getDeviceGraphics()
    {
      return dg;
    } // getDeviceGraphics

    /// <summary>
    /// Integer division rounded toward negative infinity for a positive denominator, where plain C#
    /// division rounds toward zero. Example: -1 over 4 becomes -4 / 4 = -1 rather than 0, so points
    /// just left of zero do not fold onto zero.
    /// </summary>
    private int divideAndRoundDown(int numerator, int denominator)
    {
      if (numerator < 0) numerator -= denominator - 1;
      return numerator / denominator;
    } // divideAndRoundDown

    private Point toPlatform(Point p)
    {
      // Floors by zoomOut, multiplies by zoomIn, then subtracts the origin. With zoomOut 2, zoomIn
      // 1 and originX 10, x = -3 gives -2 * 1 - 10 = -12.
      return new Point(divideAndRoundDown(p.x, zoomOut) * zoomIn - originX, divideAndRoundDown(p.y, zoomOut) * zoomIn - originY);
    } // toPlatform

    private Point fromPlatform(Point p)
    {
      // Reverse mapping: adds the origin back, multiplies by zoomOut and floors by zoomIn. With
      // zoomIn 4, zoomOut 1 and origin 0, pixel 7 maps to diagram 1.
      return new Point(divideAndRoundDown((p.x + originX) * zoomOut, zoomIn), divideAndRoundDown((p.y + originY) * zoomOut, zoomIn));
    } // fromPlatform

    private Rectangle toPlatform(Rectangle r)
    {
      return new Rectangle(toPlatform(r.p1), toPlatform(r.p2));
    } // toPlatform

    private Rectangle fromPlatform(Rectangle r)
    {
      return new Rectangle(fromPlatform(r.p1), fromPlatform(r.p2));
    } // fromPlatform

    public Rectangle getClip()
    {
      return fromPlatform(dg.getClip());
    } // getClip

    /// <summary>
    /// The points are taken as device pixels: only the origin is subtracted, with no zoom scaling
    /// and no width, so this is always a plain device line.
    /// </summary>
    public void drawMargin(Point p1, Point p2)
    {
      Properties pen = getPen(PEN_MARGIN);
      ensurePenTool(pen);
      p1 = new Point(p1.x - originX, p1.y - originY);
      p2 = new Point(p2.x - originX, p2.y - originY);
      dg.drawLine(pen.tool, p1, p2);
    } // drawMargin

    public void drawLine(Properties pen, Point p1, Point p2)
    {
      ensurePenTool(pen);
      // Line width in device pixels follows zoomIn and is doubled for emphasized pens.
      int pw = zoomIn;
      if (pen.getLogicalValue(KEY_EMPHASIZE)) pw *= 2;
      p1 = toPlatform(p1);
      p2 = toPlatform(p2);
      // One-pixel lines and pens whose draw mode is not DRAW_NORMAL go straight to the device;
      // wider solid lines are filled as a polygon of width pw.
      if (pw == 1 || pen.getValue(KEY_DRAW) != DRAW_NORMAL) {
        dg.drawLine(pen.tool, p1, p2);
        return;
      }
      // p3 to p5 are the other corners of a pw square whose top-left is p1, and p6 to p8 do the
      // same around p2. The chosen polygon is the area swept by that square from p1 to p2.
      // Example: p1 (0,0), p2 (10,0) and pw 2 give (0,0), (12,0), (12,2), (0,2).
      Point[] pointArray = null;
      Point p3 = new Point(p1.x + pw, p1.y);
      Point p4 = new Point(p1.x + pw, p1.y + pw);
      Point p5 = new Point(p1.x, p1.y + pw);

      Point p6 = new Point(p2.x + pw, p2.y);
      Point p7 = new Point(p2.x + pw, p2.y + pw);
      Point p8 = new Point(p2.x, p2.y + pw);

      if (p1.x < p2.x && p1.y == p2.y)
        pointArray = new Point[] {
        p1,
        p6,
        p7,
        p5
        };
      else if (p1.x == p2.x && p1.y < p2.y)
        pointArray = new Point[] {
        p1,
        p3,
        p7,
        p8
        };
      else if (p1.x > p2.x && p1.y == p2.y)
        pointArray = new Point[] {
        p2,
        p3,
        p4,
        p8
        };
      else if (p1.x == p2.x && p1.y > p2.y)
        pointArray = new Point[] {
        p2,
        p6,
        p4,
        p5
        };
      else if (p1.x < p2.x && p1.y == p2.y)
        pointArray = new Point[] {
        p1,
        p6,
        p7,
        p5
        };
      else if (p1.x < p2.x && p1.y < p2.y)
        pointArray = new Point[] {
        p1,
        p3,
        p6,
        p7,
        p8,
        p5
        };
      else if (p1.x > p2.x && p1.y < p2.y)
        pointArray = new Point[] {
        p2,
        p1,
        p3,
        p4,
        p7,
        p8
        };
      else if (p1.x > p2.x && p1.y > p2.y)
        pointArray = new Point[] {
        p2,
        p6,
        p3,
        p4,
        p5,
        p8
        };
      else if (p1.x < p2.x && p1.y > p2.y)
        pointArray = new Point[] {
        p1,
        p2,
        p6,
        p7,
        p4,
        p5
        };
      else if (p1.x == p2.x && p1.y == p2.y)
        pointArray = new Point[] {
        p1,
        p3,
        p4,
        p5
        };
      dg.fillPolygonForeground(pen.tool, pointArray);
    } // drawLine

    public void drawDottedLine(Properties pen, Point p1, Point p2)
    {
      ensurePenTool(pen);
      int pw = zoomIn;
      if (pen.getLogicalValue(KEY_EMPHASIZE)) pw *= 2;
      // DRAW_XOR_VIDEO_ONLY always uses one-pixel dots whatever the zoom or thickness flag.
      if (pen.getValue(KEY_DRAW) == DRAW_XOR_VIDEO_ONLY)
        pw = 1;
      p1 = toPlatform(p1);
      p2 = toPlatform(p2);
      // Dots are spaced about three pen widths apart along the longer axis, and steps + 1 dots are
      // placed, one at each end. Example: length 30 and pw 2 give steps 5, so there is a dot every
      // 6 pixels. A line shorter than 3 * pw gives steps 0 and draws nothing.
      int length = GMath.max(GMath.abs(p2.x - p1.x), GMath.abs(p2.y - p1.y));
      int steps = length / (pw * 3);
      if (steps == 0) return;
      for (int i = 0; i <= steps; i++) {
        Point p = new Point(((steps - i) * p1.x + i * p2.x) / steps, ((steps - i) * p1.y + i * p2.y) / steps);
        dg.fillPolygonForeground(pen.tool, new Point[] {
          p,
            new Point(p.x, p.y + pw),
            new Point(p.x + pw, p.y + pw),
            new Point(p.x + pw, p.y)
            });
      }
    } // drawDottedLine

    public void drawCircle(Properties pen, Rectangle r)
    {
      ensurePenTool(pen);
      int pw = zoomIn;
      if (pen.getLogicalValue(KEY_EMPHASIZE)) pw *= 2;
      // r1 is the device rectangle with a margin of -pw and marks how far inward the outline is
      // thickened.
      Rectangle r1 = Rectangle.margin(toPlatform(r), -pw);
      r = toPlatform(r);
      dg.drawCircle(pen.tool, r);
      // At one pixel the single device outline already has the full width.
      if (pw == 1) return;
      // Shrinks r by one pixel at a time, cycling through left, top, right and bottom, and redraws
      // after each step. It stops once the bottom edge is within one pixel of r1's, so the stacked
      // outlines form a ring about pw pixels thick. The changes touch only the points built by
      // toPlatform, not the caller's rectangle.
      int count = 0;
      while (r.p2.y > r1.p2.y + 1) {
        switch (count) {
          case 0:
            r.p1.x++;
            break;
          case 1:
            r.p1.y++;
            break;
          case 2:
            r.p2.x--;
            break;
          case 3:
            r.p2.y--;
            break;
        } // switch
        count = (count + 1) % 4;
        dg.drawCircle(pen.tool, r);
      }
    } // drawCircle

    public void fillRectangle(Properties pen, Rectangle r)
    {
      ensurePenTool(pen);
      dg.fillRectangle(pen.tool, toPlatform(r));
    }

    public void fillCircle(Properties pen, Rectangle r)
    {
      ensurePenTool(pen);
      dg.fillCircle(pen.tool, toPlatform(r));
    }

    public void drawArc(Properties pen, Rectangle r, int startAngle, int sweepAngle)
    {
      ensurePenTool(pen);
      int pw = zoomIn;
      if (pen.getLogicalValue(KEY_EMPHASIZE)) pw *= 2;
      Rectangle r1 = Rectangle.margin(toPlatform(r), -pw);
      r = toPlatform(r);
      // Angles are negated before they reach the device, which reverses their direction. The same
      // inset loop as in drawCircle then thickens the arc.
      dg.drawArc(pen.tool, r, -startAngle, -sweepAngle);
      if (pw == 1) return;
      int count = 0;
      while (r.p2.y > r1.p2.y + 1) {
        switch (count) {
          case 0:
            r.p1.x++;
            break;
          case 1:
            r.p1.y++;
            break;
          case 2:
            r.p2.x--;
            break;
          case 3:
            r.p2.y--;
            break;
        } // switch
        count = (count + 1) % 4;
        dg.drawArc(pen.tool, r, -startAngle, -sweepAngle);
      }
    } // drawArc

    public void fillPie(Properties pen, Rectangle r, int startAngle, int sweepAngle)
    {
      ensurePenTool(pen);
      // Angles are negated here as they are in drawArc.
      dg.fillPie(pen.tool, toPlatform(r), -startAngle, -sweepAngle);
    }

    public void fillPolygon(Properties pen, Point[] p)
    {
      ensurePenTool(pen);
      Point[] pp = new Point[p.Length];
      for (int i = 0; i < p.Length; i++)
        pp[i] = toPlatform(p[i]);
      // Fills with the pen's background colour, which ensurePenTool sets to the pen colour for
      // normal pens that have no fill colour.
      dg.fillPolygonBackground(pen.tool, pp);
    }

    public void fillPolygonForeground(Properties pen, Point[] p)
    {
      ensurePenTool(pen);
      Point[] pp = new Point[p.Length];
      for (int i = 0; i < p.Length; i++)
        pp[i] = toPlatform(p[i]);
      dg.fillPolygonForeground(pen.tool, pp);
    } // fillPolygonForeground

    public void drawTags(int flags, Point p)
    {
      // Tags are TagImage.SIZE diagram units high; when zoomed out far enough the height
      // truncates to zero and nothing is drawn.
      int height = TagImage.SIZE / zoomOut * zoomIn;
      if (height == 0) return;
      dg.drawTags(flags, height, toPlatform(p));
    }

    public void drawString(Properties font, int h, string s, Point p)
    {
      ensureFontTool(font);
      // Font height scales like a coordinate but truncates: h 12 at zoomOut 2 becomes 6, while h 1
      // becomes 0 and the string is skipped.
      h = h / zoomOut * zoomIn;
      if (h == 0) return;
      dg.drawString(font.tool, h, s, toPlatform(p));
    }

    public int getStringWidth(Properties font, int h, string s)
    {
      ensureFontTool(font);
      h = h / zoomOut * zoomIn;
      if (h == 0) return 0;
      // Converts the device width back to diagram units as floor(w / zoomIn) + 1, times zoomOut.
      // Example: w 8, zoomIn 4 and zoomOut 1 give 3. A scaled height of zero returns width 0.
      return (dg.getStringWidth(font.tool, h, s) + zoomIn) / zoomIn * zoomOut;
    }

    public Properties getPen(int penIndex)
    {
      // Returns the shared instance from the static table, so every caller shares its cached tool.
      // An index with no pen record returns null.
      return preconfiguredPens[penIndex];
    } // getPen

    public void drawPreviewRectangle(Rectangle r)
    {
      Properties pen = getPen(PEN_PREVIEW);
      ensurePenTool(pen);
      // The gap is added after conversion, so it stays HIGHLIGHT_GAP device pixels at every zoom.
      dg.drawRectangle(pen.tool, Rectangle.margin(toPlatform(r), HIGHLIGHT_GAP));
    } // drawPreviewRectangle

    public void drawSimpleRectangle(Properties pen, Rectangle r)
    {
      ensurePenTool(pen);
      dg.drawRectangle(pen.tool, toPlatform(r));
    } // drawSimpleRectangle

    public void drawPreviewCircle(Rectangle r)
    {
      Properties pen = getPen(PEN_PREVIEW);
      ensurePenTool(pen);
      // As in drawPreviewRectangle, the gap is measured in device pixels.
      r = Rectangle.margin(toPlatform(r), HIGHLIGHT_GAP);
      dg.drawCircle(pen.tool, r);
    }

    private void ensurePenTool(Properties p)
    {
      // The tool is stored on the Properties object and reused by any Graphics that later draws
      // with it.
      if (p.tool != null) return;
      int fcolor = p.getValue(KEY_PENCOLOR);
      int bcolor = p.getValue(KEY_FILLCOLOR);
      int draw = p.getValue(KEY_DRAW);
      // A negative background colour means none was set: DRAW_NORMAL and DRAW_VIDEO_ONLY reuse
      // the foreground colour, DRAW_XOR and DRAW_XOR_VIDEO_ONLY use 0.
      if (bcolor < 0)
        switch (draw) {
          case DRAW_NORMAL:
          case DRAW_VIDEO_ONLY:
            bcolor = fcolor;
            break;
          case DRAW_XOR:
          case DRAW_XOR_VIDEO_ONLY:
            bcolor = 0;
            break;
        } // switch
      p.tool = dg.getPen(fcolor, bcolor, draw);
    } // ensurePenTool

    private void ensureFontTool(Properties p)
    {
      if (p.tool != null) return;
      // The tool is built once and cached.
      int face = p.getValue(KEY_FONTFACE);
      int style = p.getValue(KEY_FONTSTYLE);
      int color = p.getValue(KEY_FONTCOLOR);
      p.tool = dg.getFont(face, style, color);
    } // ensureFontTool

    /// <summary>
    /// Returns zoomOut, the number of diagram units that fall into one device step; it is 1 unless
    /// the view is zoomed out.
    /// </summary>
    public int getQuantum()
    {
      return quantum;
    }
  } // Graphics
}
