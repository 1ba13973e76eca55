/*
 * Reads and writes the system clipboard for SystemClipboard. Text is preferred over a bitmap, and
 * null comes back when there is no data object or neither format is present.
 */
namespace GenogramMaker {

using System.Windows.Forms;

using com.zallatix.client;

public class CsClipboard : SystemClipboard {

	public override object _get () {
		IDataObject ido = Clipboard.GetDataObject();
		// Mono gives no data object while the clipboard is empty.
		if ( ido == null ) return null;
		// Text is checked before bitmap, so data offering both comes back as text.
		if ( ido.GetDataPresent( DataFormats.Text ) ) {
			return ido.GetData( DataFormats.Text );
		}
		if ( ido.GetDataPresent( DataFormats.Bitmap ) ) {
			return ido.GetData( DataFormats.Bitmap );
		}
		return null;
	}

	public override object _getString () {
		IDataObject ido = Clipboard.GetDataObject();
		if ( ido == null ) return null;
		if ( ido.GetDataPresent( DataFormats.Text ) ) {
			return ido.GetData( DataFormats.Text );
		}
		return null;
	}

	public override void _put ( object x ) {
		// Passing true asks Windows Forms to keep the data on the clipboard after the program
		// exits.
		Clipboard.SetDataObject( x, true );

	}
}
}
