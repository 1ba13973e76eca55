namespace GenogramMaker {
using System.Drawing;

public class CsPen {

	public System.Drawing.Pen pen;
	public System.Drawing.Brush brush;
	public System.Drawing.Brush fbrush;
	public int mode;

	public CsPen ( int fcolor, int bcolor, int mode ) {
		this.mode = mode;
		System.Drawing.Color color;
		// DRAW_NORMAL uses the plain foreground; other modes use the XOR-derived colour of
		// foreground and background.
		if ( mode == com.zallatix.client.Framework.DRAW_NORMAL ) {
			color = CsColors.lookup( fcolor );
		} else {
			color = CsColors.lookup( fcolor, bcolor );
		}
		pen = new System.Drawing.Pen( color );
		fbrush = new System.Drawing.SolidBrush( color );
		// brush fills with the background colour, fbrush with the pen colour.
		brush = new System.Drawing.SolidBrush( CsColors.lookup( bcolor ) );
	}
}
}
