/*
 * Holds the colour table indexed by framework colour numbers, filled from the GROUP_COLOR records.
 * Plain lookups give one slot's colour, and the two-index lookup combines two slots for non-normal
 * pen modes.
 */
namespace GenogramMaker {
using com.zallatix.client;
using static com.zallatix.client.App;

public abstract class CsColors {

	private static System.Drawing.Color[] colors;

	//--------------------------------------------

	public static System.Drawing.Color CsColorFromAwtRgb ( int rgb ) {
		// All 32 bits are used, with the top byte becoming alpha.
		return System.Drawing.Color.FromArgb( rgb );
	}

	public static int AwtRgbFromCsColor ( System.Drawing.Color c ) {
		return c.ToArgb();
	}

	//--------------------------------------------

	public static void init ( Framework.Record[] records ) {
		// Slots 0 to COLOR_MAX; a colour record whose index is above COLOR_MAX throws, and unset
		// slots stay the empty colour.
		colors = new System.Drawing.Color[ Framework.COLOR_MAX + 1 ];
		for ( int i = 0; i < records.Length; i++ ) {
			Framework.Record r = records[i];
			if ( r.group == Framework.GROUP_COLOR ) {
				colors[r.index] = CsColorFromAwtRgb( r.rgb );
			}
		}
	}

	public static System.Drawing.Color lookup ( int index ) {
		return colors[index];
	}

	public static System.Drawing.Color lookup ( int index1, int index2 ) {
		int f = colors[index1].ToArgb();
		int b = colors[index2].ToArgb();
		// Gives the bitwise complement of f XOR b. For two opaque colours the alpha byte comes out
		// 0xFF, and against white (0xFFFFFFFF) the result is the foreground itself: black
		// 0xFF000000 stays 0xFF000000.
		int x = f ^ b ^ ~0;
		return System.Drawing.Color.FromArgb( x );
	}
}
}
