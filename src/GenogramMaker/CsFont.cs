/*
 * Wraps a GDI+ font for one face, style and colour. The constructor builds a point-sized default,
 * and getFont(h) builds and caches a pixel-sized font whenever the requested height changes.
 */
namespace GenogramMaker {

using System.Drawing;

internal class CsFont {

	/// <summary>
	/// Used in the Font overload without a unit, so it is measured in points.
	/// </summary>
	public const int DEFAULT_SIZE = 500;

	private System.Drawing.Font font;
	private int face;
	/// <summary>
	/// The cached pixel height. The constructor's local h leaves this field at 0, so the first
	/// getFont(h) with any non-zero h builds a pixel font.
	/// </summary>
	private int h;
	private System.Drawing.Color color;
	private System.Drawing.FontStyle fs;

	static System.Drawing.FontFamily[] baseFont = {
		null,
		new System.Drawing.FontFamily( "Courier New" ),
		new System.Drawing.FontFamily( "Arial" ),
		new System.Drawing.FontFamily( "Times New Roman" )
	};

	/// <summary>
	/// FONTSTYLE_BOLD is bold, FONTSTYLE_ITALIC italic, anything else regular; face indexes
	/// baseFont, where 0 is null.
	/// </summary>
	public CsFont ( int face, int style, int color ) {
		this.face = face;

		int h = DEFAULT_SIZE;
		switch ( style ) {
		case com.zallatix.client.Framework.FONTSTYLE_ITALIC: fs = System.Drawing.FontStyle.Italic; break;
		case com.zallatix.client.Framework.FONTSTYLE_BOLD: fs = System.Drawing.FontStyle.Bold; break;
		default: fs = System.Drawing.FontStyle.Regular; break;
		}
		// The colour is copied once here, so a later change to the colour table does not reach
		// this font.
		this.color = CsColors.lookup( color );

		font = new System.Drawing.Font( baseFont[ face ], h, fs );
	}

	public Color getColor () {
		return color;
	}

	public Font getFont () {
		return this.font;
	}

	public Font getFont ( int h ) {
		if ( this.h != h ) {
			this.h = h;
			// The font is 4/5 of the requested height in pixels, with integer division: h 25 gives
			// 20 and h 7 gives 5.
			font = new System.Drawing.Font( baseFont[ face ], 4 * h / 5, fs, System.Drawing.GraphicsUnit.Pixel );
		}
		return font;
	}
}
}
