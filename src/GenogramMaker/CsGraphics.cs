/*
 * Implements DeviceGraphics over a GDI+ Graphics. The framework gets its pens and fonts from
 * getPen and getFont as plain objects, and each draw call casts them back. Every pen-taking call
 * first drops video-only modes when the target is not video. Tag images live in a static cache
 * that onConfigChange rebuilds. drawTags draws them as bitmaps on screen and as filled squares
 * elsewhere.
 */
namespace GenogramMaker {

using System;

using com.zallatix.client;
using com.zallatix.util;

/// <summary>
/// GDI+ drawing target; video means on screen, otherwise printing or a snapshot, which is filled
/// white and omits the video-only pen modes, DRAW_XOR_VIDEO_ONLY and DRAW_VIDEO_ONLY.
/// </summary>
public class CsGraphics : DeviceGraphics {

	/// <summary>
	/// Slots 1 to CUSTOM_MAX match tag bits; slot 0 stays unused.
	/// </summary>
	private static Bitmap16[] tagImages = new Bitmap16[ Framework.CUSTOM_MAX + 1 ];

	/// <summary>
	/// Released by dispose, which CsApp calls for the previous viewport wrapper.
	/// </summary>
	private System.Drawing.Graphics g;
	private bool _isVideo;

	//---------------------------------

	public CsGraphics ( System.Drawing.Graphics g, bool isVideo ) {
		this.g = g;
		this._isVideo = isVideo;

		if ( !isVideo ) {
			// Off screen the whole clip area starts white, which is why doSnapshot clips to its
			// bitmap first.
			g.FillRectangle( System.Drawing.Brushes.White, g.ClipBounds );
		}
	}

	public static void onConfigChange () {
		for ( int i = 1; i <= Framework.CUSTOM_MAX; i++ ) {
			TagImage t = App.app.getExpandedCurrentConfig().tags[ i ];
			// A slot with no configured tag becomes null.
			tagImages[ i ] = t != null ? new Bitmap16( t.image ) : null;
		}
	}

	//---------------------------------

	public bool isVideo () {
		return _isVideo;
	}

	public override Rectangle getClip () {
		System.Drawing.RectangleF r = g.ClipBounds;
		// Each float bound is truncated to an int.
		return new Rectangle( (int) r.X, (int) r.Y, (int) r.Width, (int) r.Height );
	}

	public override int getScale () {
		if ( g.PageUnit == System.Drawing.GraphicsUnit.Point ) {
			return 3;
		} else {
			// The printer's points (scaled to 1/300 inch) give 3; otherwise the average DPI divided
			// by 100, at least 1, so 96 DPI gives 1 and 600 gives 6.
			return GMath.max( 1, (int) ( g.DpiX + g.DpiY ) / 200 );
		}
	}

	//------------------------
	// lines
	//------------------------

	private bool skipVideoOnly ( CsPen csPen ) {
		if ( _isVideo ) {
			return false;
		}
		int mode = csPen.mode;
		if ( mode == Framework.DRAW_XOR_VIDEO_ONLY ) {
			return true;
		}
		if ( mode == Framework.DRAW_VIDEO_ONLY ) {
			return true;
		}
		return false;
	}

	public override void drawLine ( object pen, Point p1, Point p2 ) {
		CsPen csPen = (CsPen) pen;
		if ( skipVideoOnly( csPen ) ) {
			return;
		}
		int x1 = p1.x;
		int x2 = p2.x;
		int y1 = p1.y;
		int y2 = p2.y;
		// draw pixel at same points, else it is missing
		if ( x1 == x2 && y1 == y2 ) {
			// fbrush carries the pen's colour, so the single pixel matches the line.
			g.FillRectangle( csPen.fbrush,  x1, y1, 1, 1 );
			return;
		}
		g.DrawLine( csPen.pen, new System.Drawing.Point( x1, y1 ), new System.Drawing.Point( x2, y2 ) );
	}

	public override void fillRectangle ( object pen, Rectangle r ) {
		CsPen csPen = (CsPen) pen;
		if ( skipVideoOnly( csPen ) ) {
			return;
		}
		// The width excludes p2, unlike the inclusive spans in CsApp.clientToCs: p1 (0,0) and p2
		// (10,5) fill x 0 to 9 and y 0 to 4.
		g.FillRectangle( csPen.brush, r.p1.x, r.p1.y, r.p2.x - r.p1.x, r.p2.y - r.p1.y );
	}

	//------------------------
	// arcs
	//------------------------

	public override void drawArc ( object pen, Rectangle r, int startAngle, int sweepAngle ) {
		// sometimes, can be exception "Out of memory"
		try {
			CsPen csPen = (CsPen) pen;
			if ( skipVideoOnly( csPen ) ) {
				return;
			}
			// Shrinking by 1 keeps the outline inside the rectangle: (0,0) to (10,10) gives a 9 by
			// 9 box whose outline runs from 0 to 9.
			g.DrawArc( csPen.pen, r.p1.x, r.p1.y, r.p2.x - r.p1.x - 1, r.p2.y - r.p1.y - 1, startAngle, sweepAngle );
		} catch ( Exception ) {
			// ignore
		}
	}

	public override void fillPie ( object pen, Rectangle r, int startAngle, int sweepAngle ) {
		CsPen csPen = (CsPen) pen;
		if ( skipVideoOnly( csPen ) ) {
			return;
		}
		// Uses the same 1-pixel shrink as drawArc, so fills and outlines line up.
		g.FillPie( csPen.brush, r.p1.x, r.p1.y, r.p2.x - r.p1.x - 1, r.p2.y - r.p1.y - 1, startAngle, sweepAngle );
	}

	//------------------------
	// polygons
	//------------------------

	public override void fillPolygonForeground ( object pen, Point[] p ) {
		CsPen csPen = (CsPen) pen;
		if ( skipVideoOnly( csPen ) ) {
			return;
		}
		// Foreground fills use the pen colour, and background fills use bcolor's brush.
		polygon( csPen.fbrush, p );
	}

	public override void fillPolygonBackground ( object pen, Point[] p ) {
		CsPen csPen = (CsPen) pen;
		if ( skipVideoOnly( csPen ) ) {
			return;
		}
		polygon( csPen.brush, p );
	}

	private void polygon ( System.Drawing.Brush brush, Point[] p ) {
		System.Drawing.Point[] points = new System.Drawing.Point[ p.Length ];
		for ( int i = 0; i < p.Length; i++ ) {
			points[ i ] = new System.Drawing.Point( p[ i ].x, p[ i ].y );
		}
		g.FillPolygon( brush, points );
	}

	//------------------------
	// strings
	//------------------------

	private string fixAmpersand ( string s ) {
		return s;
	}

	public override void drawString ( object font, int h, string s, Point p ) {
		s = fixAmpersand( s );
		CsFont csFont = (CsFont) font;
		// May replace the font cached in CsFont. getStringWidth uses the same h, so its
		// measurements match what is drawn.
		System.Drawing.Font sysFont = csFont.getFont( h );
		using ( System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush( csFont.getColor() ) ) {
			g.DrawString( s, sysFont, brush, p.x, p.y );
		}
	}

	public override int getStringWidth ( object font, int h, string s ) {
		s = fixAmpersand( s );
		CsFont csFont = (CsFont) font;
		System.Drawing.Font sysFont = csFont.getFont( h );
		// The measured width is truncated to an int.
		return (int) g.MeasureString( s, sysFont ).Width;
	}

	//------------------------
	// tags
	//------------------------

	public override void drawTags ( int flags, int size, Point p ) {
		// Bit 0 of flags is tag 1. Each set bit draws its image and moves x on by size, and clear
		// bits leave no gap: flags 5 draws tag 1 at x and tag 3 at x + size.
		int x = p.x;
		int y = p.y;
		for ( int i = 1; i <= Framework.CUSTOM_MAX; i++ ) {
			if ( ( flags & 1 ) != 0 ) {
				Bitmap16 image = tagImages[i];
				if ( _isVideo ) {
					// On screen the image is scaled to size by size and drawn one pixel right and
					// down.
					g.DrawImage( image.toBitmap(), x + 1, y + 1, size, size );
				} else {
					// Off screen each of the TAG_SIZE by TAG_SIZE pixels becomes a filled square, at least
					// 1 unit wide, so size 48 gives 3-unit squares.
					int m = GMath.max( size / ButtonFace.TAG_SIZE, 1 );
					for ( int x2 = 0; x2 < ButtonFace.TAG_SIZE; x2++ ) {
						for ( int y2 = 0; y2 < ButtonFace.TAG_SIZE; y2++ ) {
							System.Drawing.Color c = image.toBitmap().GetPixel( x2, y2 );
							using ( System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush( c ) ) {
								// Square positions scale the pixel index with integer division, so
								// neighbouring squares abut.
								g.FillRectangle( brush, x + x2 * size / ButtonFace.TAG_SIZE, y + y2 * size / ButtonFace.TAG_SIZE, m, m );
							}
						}
					}
				}
				x = x + size;
			}
			// Shifting brings the next tag's bit to bit 0.
			flags = flags >> 1;
		}
	}

	//------------------------
	// factories
	//------------------------

	public override object getPen ( int fcolor, int bcolor, int mode ) {
		return new CsPen( fcolor, bcolor, mode );
	}

	public override object getFont ( int face, int style, int color ) {
		return new CsFont( face, style, color );
	}

	public void dispose () {
		// The wrapper cannot draw after this.
		g.Dispose();
		g = null;
	}
}
}
