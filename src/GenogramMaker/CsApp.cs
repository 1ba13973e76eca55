/*
 * Hosts the platform-neutral App framework in a Windows Forms program. Main reads the install and
 * document folders from the registry and builds the single CsApp, whose constructor fills the
 * colour table, main form, style dialog and App state from one shared record set. It then opens a
 * file named on the command line, or prints one and exits for "/p", before running MainForm. The
 * overrides pass each framework request on to MainForm, CsFileSys, Printer, MessageBox or the help
 * viewer. The static csApp and mainForm are shared with the other classes.
 */
namespace GenogramMaker {

using System;
using System.Windows.Forms;
using Microsoft.Win32;

using com.zallatix.client;
using com.zallatix.util;
using static com.zallatix.client.App;
using static com.zallatix.client.Framework;

public class CsApp : App, ClipboardListener {

	/// <summary>
	/// Set at the top of the constructor, before any init call, and set again to the same object by
	/// Main.
	/// </summary>
	public static CsApp csApp;
	public static MainForm mainForm;

	/// <summary>
	/// The install folder from the registry value InstallDir, which locates default.ggm and the
	/// help file.
	/// </summary>
	private static string appFolder;
	private CsRecordView recordView;
	private Printer printer;
	/// <summary>
	/// The most recent wrapper handed out by getViewportGraphics, kept so the next call can dispose
	/// its device graphics.
	/// </summary>
	private Graphics viewportGraphics;

	//--------------------------------------
	// Start-up
	//--------------------------------------

	public CsApp() {
		csApp = this;

		clipboard = new CsClipboard();

		mainForm = new MainForm();

		// The same records feed all of the inits below. CsColors.init runs first, so the colour
		// table is filled before the form, the dialog and the App take the records.
		Record[] records = getRecords();

		CsColors.init( records );
		mainForm.init( records );
		ConfigStyleDialog.init( records );

		csApp.init( records );

		printer = new Printer();
	}

	[STAThread]
	static void Main (string[] args) {
		RegistryKey reg = Registry.LocalMachine.OpenSubKey( "software\\Miscellaneous\\Genogram-Maker Millennium" );
		appFolder = (string) reg.GetValue( "InstallDir" );
		// The path falls back to the user's Personal folder. The separator appended below makes it
		// name a folder, so CsFileSys.run opens its dialogs there rather than pre-filling a file
		// name.
		filename = (string) reg.GetValue( "DocDir" );
		if ( filename == null ) {
			filename = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
		}
		filename += FILE_SEPARATOR;

		csApp = new CsApp();
		csApp.setTitle( "New Genogram" );

		// One argument opens that file. Two arguments quick-print the file when the first is "/p"
		// and then exit without showing the form, whatever the first argument is. Any other count
		// starts with an empty genogram.
		switch ( args.Length ) {
		case 1:
			try {
				filename = args[0].Replace( '/', FILE_SEPARATOR );
				csApp.load( CsFileSys.load( filename ) );
				csApp.setTitle();
			} catch ( Exception ) {
				// A failed load ends the program after the message, and the form is never run.
				csApp.doPopupMessage( "Cannot load genogram file " + filename, STYLE_OK );
				return;
			}
			break;
		case 2:
			if ( args[0].ToLower().Equals( "/p" ) ) {
				filename = args[1].Replace( '/', FILE_SEPARATOR );
				csApp.load( CsFileSys.load( filename ) );
				// The rectangle is not used by the doQuickPrint override; only isSelection false
				// reaches Printer.quick.
				csApp.doQuickPrint( csApp.getZoomedDocumentRange(), false );
			}
			return;
		}

		csApp.onStart();

		// doConfig registers this listener again after the configuration dialog.
		SystemClipboard.setClipboardListener( csApp );

		// The loads above centred the view on a canvas that had no size yet; it has one once shown.
		mainForm.Shown += ( sender, e ) => ScrollManager.center();
		// Blocks until the form closes, which is also how doExit ends the program.
		System.Windows.Forms.Application.Run( mainForm );
	}

	//--------------------------------------
	// CLIENT INTERFACE
	//--------------------------------------

	public override void setMenuText ( int i, string s ) {
		mainForm.setMenuText( i, s );
	}

	public override void setTitle ( string filename ) {
		mainForm.Text = "Genogram-Maker Millennium - " + filename;
	}

	public override string querySaveFilename ( string filename ) {
		return CsFileSys.getSaveFilename( filename );
	}

	public override string queryLoadFilename ( string filename ) {
		return CsFileSys.getLoadFilename( filename );
	}

	public override void writeFile ( string filename, string contents ) {
		CsFileSys.save( filename, contents );
	}

	public override string readFile ( string filename ) {
		return CsFileSys.load( filename );
	}

	public override void writeDefault ( string contents ) {
		writeFile( appFolder + FILE_SEPARATOR + "default.ggm", contents );
	}

	public override string readDefault () {
		return readFile( appFolder + FILE_SEPARATOR + "default.ggm" );
	}

	public override void doAbout () {
		About about = new About();
		about.ShowDialog();
		about.Dispose();
	}

	public override void doConfig () {
		// Only constructs the dialog. Afterwards the clipboard listener is registered again and
		// the clipboard is refreshed.
		new ConfigDialog();
		SystemClipboard.setClipboardListener( this );
		clipboard.refresh();
	}

	public override void doExit () {
		mainForm.Close();
	}

	public override void doSnapshot ( Rectangle r, bool isSelection ) {
		// Renders r into a bitmap of the same size, through a wrapper offset by r.p1. CsGraphics
		// is built with isVideo false, so the bitmap is filled white and video-only drawing is
		// left out.
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap( r.width(), r.height() );
		System.Drawing.Graphics g = System.Drawing.Graphics.FromImage( bitmap );
		// Clips to the bitmap's bounds, because CsGraphics fills its ClipBounds white when it is
		// not drawing to video.
		using ( System.Drawing.Region clip = new System.Drawing.Region( new System.Drawing.Rectangle( 0, 0, r.width(), r.height() ) ) ) g.Clip = clip;

		Graphics graphics = new Graphics( new CsGraphics( g, false ), r.p1.x, r.p1.y );

		paint( graphics, isSelection );
		// The drawing surface is released before the bitmap goes to the clipboard.
		g.Dispose();

		clipboard.copy( bitmap );
	}

	public override void doPrint ( Rectangle r, bool isSelection ) {
		// Printer works from isSelection alone; r is not passed on.
		this.printer.print( isSelection );
	}

	public override void doPageSetup () {
		this.printer.setup();
	}

	public override void doQuickPrint ( Rectangle r, bool isSelection ) {
		this.printer.quick( isSelection );
	}

	/// <summary>
	/// Maps buttons to codes: Cancel gives RESPONSE_CANCEL, No gives RESPONSE_NO, and OK or Yes
	/// gives RESPONSE_OK.
	/// </summary>
	public override int doPopupMessage ( string message, int style ) {
		MessageBoxButtons buttons;
		switch ( style ) {
		// Any style not listed, STYLE_OK included, falls to a plain OK button.
		default : buttons = MessageBoxButtons.OK; break;
		case STYLE_OK_CANCEL: buttons = MessageBoxButtons.OKCancel; break;
		case STYLE_YES_NO_CANCEL: buttons = MessageBoxButtons.YesNoCancel; break;
		case STYLE_YES_NO: buttons = MessageBoxButtons.YesNo; break;
		}
		switch ( MessageBox.Show( message, "Genogram-Maker", buttons ) ) {
		case System.Windows.Forms.DialogResult.Cancel: return RESPONSE_CANCEL;
		case System.Windows.Forms.DialogResult.No: return RESPONSE_NO;
		default: return RESPONSE_OK;
		}
	}

	public override void doHelp () {
		Help.ShowHelp( mainForm, appFolder + FILE_SEPARATOR + "GenogramMaker.chm" );
	}

	public override void doTutorial () {
		Help.ShowHelp( mainForm, appFolder + FILE_SEPARATOR + "GenogramMaker.chm", "tutorial.html" );
	}

	public override void setMenuEnabled ( int menuIndex, bool b ) {
		mainForm.setMenuEnabled( menuIndex, b );
	}

	public override void setButtonEnabled ( int buttonIndex, bool b ) {
		mainForm.setButtonEnabled( buttonIndex, b );
	}

	public override void setMenuChecked ( int menuIndex, int valueIndex ) {
		mainForm.setMenuChecked( menuIndex, valueIndex );
	}

	public override void setButtonPushed ( int buttonIndex, bool b ) {
		mainForm.setButtonPushed( buttonIndex, b );
	}

	public override void setScrollbarState (
			bool hEnabled, int hMin, int hMax, int hPos, int hWidth,
			bool vEnabled, int vMin, int vMax, int vPos, int vWidth
	) {
		mainForm.setScrollbarState( hEnabled, hMin, hMax, hPos, hWidth,
				vEnabled, vMin, vMax, vPos, vWidth );
	}

	public override void showPropertyBar ( int barIndex ) {
		mainForm.showPropertyBar( barIndex );
	}

	static System.Drawing.Rectangle clientToCs ( Rectangle r ) {
		// Framework rectangles hold inclusive corners, so 1 is added to each span: p1 (10,10) and
		// p2 (19,14) give width 10 and height 5.
		return new System.Drawing.Rectangle( r.p1.x, r.p1.y, 1 + r.p2.x - r.p1.x, 1 + r.p2.y - r.p1.y );
	}

	public override void viewportInvalidate ( Rectangle r ) {
		mainForm.viewport.Invalidate( clientToCs( r ) );
	}

	/// <summary>
	/// The part still visible is drawn again where the scroll moved it.
	/// </summary>
	public override void doViewportScroll ( int x, int y, int width, int height, int dx, int dy ) {
		// No pixels are copied. The area shifted by dx, dy is invalidated and repainted, so x 0
		// with dx 5 invalidates from x 5.
		mainForm.viewport.Invalidate( new System.Drawing.Rectangle( x + dx, y + dy, width, height ) );
	}

	public override void showRecordView ( int tableIndex ) {
		// Any earlier view is disposed before a new one is made. tableIndex 0 leaves no view, and
		// getRecordView then returns null.
		if ( recordView != null ) {
			recordView.dispose();
			recordView = null;
		}
		if ( tableIndex != 0 ) {
			recordView = new CsRecordView( tableIndex );
		}
	}

	public override RecordView getRecordView () {
		return recordView;
	}

	public override Graphics getViewportGraphics () {
		// Disposes the previous wrapper's device graphics before fetching a new one, so only the
		// latest wrapper returned stays usable.
		if ( viewportGraphics != null ) {
			((CsGraphics) viewportGraphics.getDeviceGraphics()).dispose();
		}
		viewportGraphics = mainForm.getViewportGraphics();
		return viewportGraphics;
	}

	public override void setViewportCursor ( int cursorIndex ) {
		// Any other cursor index leaves the current cursor unchanged.
		switch ( cursorIndex ) {
		case CURSOR_SELECT: mainForm.viewport.Cursor = Cursors.Arrow; break;
		case CURSOR_INSERT: mainForm.viewport.Cursor = Cursors.Cross; break;
		case CURSOR_WAIT: mainForm.viewport.Cursor = Cursors.WaitCursor; break;
		}
	}

	public override void showEditPanel ( bool b ) {
		// false toggles the panel and true always shows it. The record view is told only when the
		// panel ends up visible.
		if ( !b ) { b = !mainForm.getEditPanelVisible(); }
		mainForm.setEditPanelVisible( b );
		if ( b && recordView != null ) { recordView.onShow(); }
	}

	public override void onConfigChange () {
		// Framework state is updated first, then the form, then CsGraphics rebuilds its tag images
		// from the expanded current config.
		base.onConfigChange();
		mainForm.onConfigChange();
		CsGraphics.onConfigChange();
	}

}
}
