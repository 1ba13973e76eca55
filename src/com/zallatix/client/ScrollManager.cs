using System;
using com.zallatix.util;

namespace com.zallatix.client
{
  /// <summary> A ScrollManager manages the scrolling, zooming and redisplay of the
  /// graph view. It keeps track of which parts of the viewport have to be
  /// repainted after a scroll and updates the scrollbars.
  /// </summary>
  public abstract class ScrollManager
  {

    /// <summary>
    /// Scroll and invalidate history older than this many now() units is forgotten.
    /// </summary>
    private const int MAX_DELAY = 5000;
    private const int MARGIN = 5;
    private const int TRACK_MARGIN = 90;

    private static Rectangle zoomedDocRange;
    private static Rectangle zoomedSelectedRange;

    private static Rectangle docRange;
    private static Rectangle selectedRange;

    private static int shiftX;

    private static int shiftY;

    private static int viewportWidth;

    private static int viewportHeight;

    /// <summary>
    /// Accumulated positive and negative scroll amounts on each axis since the last full repaint;
    /// they bound the strips already exposed and waiting to paint.
    /// </summary>
    private static int pdx;

    private static int ndx;

    private static int pdy;

    private static int ndy;

    /// <summary>
    /// Union of recent invalidated areas in viewport coordinates; it is moved along with later
    /// scrolls so pending repaints land in the right place.
    /// </summary>
    private static Rectangle pendingArea;

    private static long now()
    {
      // Ticks are 100 ns, so one unit is 0.1 s and MAX_DELAY is about 500 s.
      return (int)(System.DateTime.Now.Ticks / 1000000L);
    }

    private static int scaleDownForZoom(int v)
    {
      // Rounds down here and up in scaleUpForZoom, so a scaled rectangle always covers the
      // original; for example, with zoomOut 4, x 1 to 5 becomes 0 to 2.
      return (v / zoomOut) * zoomIn;
    }

    private static int scaleUpForZoom(int v)
    {
      return ((v + zoomOut - 1) / zoomOut) * zoomIn;
    }

    private static Rectangle scaleForZoom(Rectangle r)
    {
      if (r != null)
      {
        return new Rectangle(new Point(scaleDownForZoom(r.p1.x), scaleDownForZoom(r.p1.y)), new Point(scaleUpForZoom(r.p2.x), scaleUpForZoom(r.p2.y)));
      }
      else
      {
        return null;
      }
    }

    /// <summary> Note that the Viewport has new dimensions.
    /// 
    /// </summary>
    /// <param name="width">the new width of the display
    /// </param>
    /// <param name="height">the new height of the display
    /// </param>
    public static void  onViewportResize(int width, int height)
    {
      viewportWidth = width;
      viewportHeight = height;
      updateScrollbars();
    }

    /// <summary> Note that the document has new dimensions.
    /// 
    /// </summary>
    /// <param name="docRange">the range of the document
    /// </param>
    /// <param name="selectedRange"> may be null if no selection
    /// </param>
    public static void  onDocumentResize(Rectangle docRange, Rectangle selectedRange)
    {
      ScrollManager.docRange = docRange;
      ScrollManager.selectedRange = selectedRange;
      zoomedDocRange = Rectangle.margin(scaleForZoom(docRange), MARGIN);
      zoomedSelectedRange = Rectangle.margin(scaleForZoom(selectedRange), MARGIN);
      updateScrollbars();
    }

    /// <summary> Note that the document has scrolled to a given position.
    /// The new position of the viewport may be outside the document.
    /// 
    /// </summary>
    /// <param name="x">new x scrollbar position
    /// </param>
    /// <param name="y">new y scrollbar position
    /// </param>
    public static void  onViewportScroll(int x, int y)
    {
      // Positive values mean content moves right or down, exposing strips on the left or top.
      int sx = shiftX - x;
      int sy = shiftY - y;
      long t = now();
      if (t - lastScrollT > MAX_DELAY)
      {
        ndy = pdy = ndx = pdx = 0;
      }
      if (t - lastInvalidateT > MAX_DELAY)
      {
        pendingArea = null;
      }
      shiftX = x;
      shiftY = y;
      lastScrollT = t;
      updateScrollbars();
      if (sx >= 0)
      {
        pdx += sx;
      }
      else
      {
        ndx += sx;
      }
      if (sy >= 0)
      {
        pdy += sy;
      }
      else
      {
        ndy += sy;
      }
      int w = pendingArea == null?0:pendingArea.width();
      int h = pendingArea == null?0:pendingArea.height();
      // Once the exposed strips plus the pending area could span the viewport, a full repaint is
      // cheaper and still correct.
      if (pdx + w >= viewportWidth || ndx - w <= - viewportWidth || pdy + h >= viewportHeight || ndy - h <= - viewportHeight)
      {
        repaintAll();
        return ;
      }
      // Blits the part still visible, then invalidates the exposed strips.
      App.app.doViewportScroll(GMath.max(0, - sx), GMath.max(0, - sy), viewportWidth - GMath.abs(sx), viewportHeight - GMath.abs(sy), sx, sy);
      if (pdx > 0)
      {
        App.app.viewportInvalidate(new Rectangle(0, 0, pdx, viewportHeight));
      }
      if (ndx < 0)
      {
        App.app.viewportInvalidate(new Rectangle(viewportWidth + ndx, 0, - ndx, viewportHeight));
      }
      if (pdy > 0)
      {
        App.app.viewportInvalidate(new Rectangle(0, 0, viewportWidth, pdy));
      }
      if (ndy < 0)
      {
        App.app.viewportInvalidate(new Rectangle(0, viewportHeight + ndy, viewportWidth, - ndy));
      }
      if (pendingArea != null)
      {
        // Grows the pending area by the accumulated scroll in every direction so it still covers
        // what needed painting.
        App.app.viewportInvalidate(new Rectangle(new Point(pendingArea.p1.x + ndx, pendingArea.p1.y + ndy), new Point(pendingArea.p2.x + pdx, pendingArea.p2.y + pdy)));
      }
    }

    /// <summary> Repaint a given rectangle.
    /// 
    /// </summary>
    /// <param name="r">a rectangle within the document
    /// </param>
    public static void  repaint(Rectangle r)
    {
      Rectangle u = scaleForZoom(r);
      // Converts zoomed document coordinates into viewport coordinates. The caller must pass a
      // non-null rectangle.
      u.p1.x -= shiftX;
      u.p1.y -= shiftY;
      u.p2.x -= shiftX;
      u.p2.y -= shiftY;
      App.app.viewportInvalidate(u);
      long t = now();
      if (t - lastInvalidateT < MAX_DELAY)
      {
        pendingArea = Rectangle.span(pendingArea, u);
      }
      else
      {
        pendingArea = u;
      }
      lastInvalidateT = t;
    }

    /// <summary> Repaint the entire view port.
    /// 
    /// </summary>
    public static void  repaintAll()
    {
      lastInvalidateT = now();
      ndy = pdy = ndx = pdx = 0;
      pendingArea = new Rectangle(0, 0, viewportWidth, viewportHeight);
      App.app.viewportInvalidate(pendingArea);
    }

    /// <summary> Center the document in its viewport. If there is a selection,
    /// the center of the viewport is aligned with the center of the selection
    /// instead of the center of the document.
    /// 
    /// </summary>
    public static void  center()
    {
      Rectangle r = zoomedSelectedRange;
      if (r == null)
      {
        r = zoomedDocRange;
      }
      if (r == null)
      {
        return ;
      }
      // Negative positions are allowed; the viewport may show area beyond the document.
      onViewportScroll(r.p1.x + (r.width() - viewportWidth) / 2, r.p1.y + (r.height() - viewportHeight) / 2);
    }

    /// <summary> Scroll the graph view as little as possible so that the selection,
    /// with a margin around it, is within the viewport. Nothing happens if there
    /// is no selection.
    /// </summary>
    public static void  track()
    {
      Rectangle r = Rectangle.margin(zoomedSelectedRange, TRACK_MARGIN);
      if (r == null)
      {
        return ;
      }
      // When the margined selection is wider than the viewport, the range is flipped by min and
      // max, so the current position is kept if it lies in between.
      int leftAligned = r.p1.x;
      int rightAligned = r.p2.x - viewportWidth;
      int left = GMath.min(leftAligned, rightAligned);
      int right = GMath.max(leftAligned, rightAligned);
      int x = shiftX;
      if (x < left)
      {
        x = left;
      }
      if (x > right)
      {
        x = right;
      }
      int topAligned = r.p1.y;
      int bottomAligned = r.p2.y - viewportHeight;
      int top = GMath.min(topAligned, bottomAligned);
      int bottom = GMath.max(topAligned, bottomAligned);
      int y = shiftY;
      if (y < top)
      {
        y = top;
      }
      if (y > bottom)
      {
        y = bottom;
      }
      if (x != shiftX || y != shiftY)
      {
        onViewportScroll(x, y);
      }
    }

    private static void updateScrollbars()
    {
      bool hEnabled, vEnabled;
      int left, right, x, w;
      int top, bottom, y, height;
      if (docRange == null)
      {
        left = shiftX;
        right = shiftX + viewportWidth;
        top = shiftY;
        bottom = shiftY + viewportHeight;
      }
      else
      {
        // The scroll range always includes the current view, so scrolling outside the document
        // does not jump the thumb back.
        left = GMath.min(zoomedDocRange.p1.x - TRACK_MARGIN, shiftX);
        right = GMath.max(zoomedDocRange.p2.x + TRACK_MARGIN, shiftX + viewportWidth);
        top = GMath.min(zoomedDocRange.p1.y - TRACK_MARGIN, shiftY);
        bottom = GMath.max(zoomedDocRange.p2.y + TRACK_MARGIN, shiftY + viewportHeight);
      }
      x = shiftX;
      w = viewportWidth;
      hEnabled = right - left > w;
      y = shiftY;
      height = viewportHeight;
      vEnabled = bottom - top > height;
      App.app.setScrollbarState(hEnabled, left, right, x, w, vEnabled, top, bottom, y, height);
    }

    public static Rectangle getZoomedDocumentRange()
    {
      return zoomedDocRange;
    }

    public static Rectangle getZoomedSelectedRange()
    {
      return zoomedSelectedRange;
    }

    private static int zoomIn = 1, zoomOut = 1;
    private static long lastScrollT = now();
    private static long lastInvalidateT = now();

    public static void  onZoom()
    {
      // Remembers the viewport center in unzoomed document units so the same point stays centered
      // after the zoom changes.
      int ucx = (shiftX + viewportWidth / 2) / zoomIn * zoomOut;
      int ucy = (shiftY + viewportHeight / 2) / zoomIn * zoomOut;
      int zoomState = App.app.getZoomState();
      if (zoomState >= 0)
      {
        // Zoom state n gives magnification 2^n; negative n shrinks by 2^-n.
        zoomIn = 1 << zoomState;
        zoomOut = 1;
      }
      else
      {
        zoomIn = 1;
        zoomOut = 1 << - zoomState;
      }
      // MARGIN is added as in onDocumentResize.
      zoomedDocRange = Rectangle.margin(scaleForZoom(docRange), MARGIN);
      zoomedSelectedRange = Rectangle.margin(scaleForZoom(selectedRange), MARGIN);
      shiftX = ucx / zoomOut * zoomIn - viewportWidth / 2;
      shiftY = ucy / zoomOut * zoomIn - viewportHeight / 2;
      updateScrollbars();
      App.app.viewportInvalidate(new Rectangle(0, 0, viewportWidth, viewportHeight));
    }

    /// <summary> Convert from a viewport point to a document rectangle.
    /// 
    /// </summary>
    /// <param name="x">the x coordinate of a point in the viewport's coordinates
    /// </param>
    /// <param name="y">the y coordinate of a point in the viewport's coordinates
    /// </param>
    /// <returns> the largest document rectangle that can cover the view port point
    /// </returns>
    public static Rectangle viewportPointToDocumentRectangle(int x, int y)
    {
      // Rounds down for p1 and up for p2; when zoomed out, p2 is the last of the several document
      // units that one pixel covers.
      return new Rectangle(new Point((x + shiftX) * zoomOut / zoomIn, (y + shiftY) * zoomOut / zoomIn), new Point(((x + shiftX) * zoomOut + zoomOut + zoomIn - 2) / zoomIn, ((y + shiftY) * zoomOut + zoomOut + zoomIn - 2) / zoomIn));
    }

    public static int getX()
    {
      return shiftX;
    }

    public static int getY()
    {
      return shiftY;
    }
  }
}
