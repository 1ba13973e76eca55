namespace com.zallatix.client {
   using System;
   using System.Windows.Forms;
   using System.IO;
   using com.zallatix.blob;
   using com.zallatix.util;
	using com.zallatix.doc;


/** Genogram-Maker framework major version 2.2.0.0.
 * Client code in com.zallatix.client.App may inherit from this class.
 * The client code must implement methods for
 * accessing the clipboard through the system framework and through
 * any communications media if any.
 * 
 * Client code is responsible also to implement the user interface by
 * calling methods of the runtime.
 * 
 * @version 2.2.0.0
 * @since 2.2.0.0
 */
public abstract class App : ClipboardListener {

   /** The running application instance. */
   public static App app;

   /** The system clipboard used for copy, paste, import and export. */
   public static SystemClipboard clipboard;

   /** The platform-dependent filename separator character. */
   public const char FILE_SEPARATOR = '\\';

   /** When showing a response-dialog, select from one or
    * two buttons having the words "Ok" or "Cancel". */
   public const int STYLE_OK = 0;

   /** When showing a response-dialog, select from one or
    * two buttons having the words "Ok" or "Cancel". */
   public const int STYLE_OK_CANCEL = 1;

   /** When showing a response-dialog, select from three
    * buttons having the words "Yes", "No" or "Cancel". */
	public const int STYLE_YES_NO_CANCEL = 2;

   /** When showing a response-dialog, select from two
    * buttons having the words "Yes" or "No". */
	public const int STYLE_YES_NO = 3;

   /** A response-dialog was dismissed by a default response. */
   public const int RESPONSE_OK = 0;

   /** A response-dialog was dismissed by a non-default response. */
   public const int RESPONSE_NO = 1;

   /** A response-dialog was dismissed by cancellation. */
   public const int RESPONSE_CANCEL = 2;

   /** The separator used between the parts of the window title. */
   public const string TITLE_SEPARATOR = " - ";


/** ZOOM_MAX is a zoom state bound.  When the zoom state is at or
  * greater than ZOOM_MAX, the zoom-in command is disabled.  When
  * the zoom state is less than ZOOM_MAX, the zoom-in command is
  * enabled. */
const int ZOOM_MAX = 3;

/** ZOOM_MIN is a zoom state bound.  When the zoom state is at or
  * smaller than ZOOM_MIN, the zoom-out command is disabled.  When
  * the zoom state is greater than ZOOM_MIN, the zoom-out command is
  * enabled. */
const int ZOOM_MIN = -2;



   /** A "blob" holding the default genogram to be saved to disk.
     * @since 3.0.6.6 */
	private Blob defaultGenogram;

   /** A "blob" holding the default config to be saved to disk.
     * @since 3.0.6.6 */
	private Blob defaultConfig;

   /** A "blob" holding the master version of the genogram while
     * the user is working on this document.  (If the user's edits
     * make the genogram empty, we can disrupt the master version.)
     * @since 3.0.6.7 */
	private Blob originalGenogram;

   /** A non-functional "blob" containing a well-formed genogram
     * to appear in the new-document state, and also at startup
     * when the default cannot be loaded.
     * @since 3.0.6.6 */
	private Blob factoryGenogram;


   /** The command line argument of the program. */
	public static string filename;

   /** The config object contains parameters for default drawing
     * and behavior.
     * @since 3.0.6.7 */
	private Config config; 


   /** A state index ranging from ZOOM_MIN to ZOOM_MAX governing
     * how many times the user has pressed the zoom-in or zoom-out
     * commands.
     * @since 3.0.6.9 */
	private int zoomState;

   /** A "margin state" describing the page layout. */
	private Rectangle marginState = null;

   /** The page width in screen pixels. */
	int pageWidth;

   /** The page height in screen pixels. */
	int   pageHeight;

   /** The scaling factor from logical space to screen space. */
	int pageScale;


public App(){
   app = this;
} // constructor

//====================================================
//  A P P     I N T E R F A C E   methods
//====================================================

abstract public string querySaveFilename (string filename);

abstract public string queryLoadFilename (string filename);

abstract public void writeFile(string filename, string contents);

abstract public string readFile(string filename);

abstract public void writeDefault (string contents); // 2.5.8

abstract public string readDefault (); // 2.5.8

abstract public void doSnapshot (Rectangle r, bool isSelection);
abstract public void doPrint (Rectangle r, bool isSelection);
abstract public void doPageSetup ();

abstract public void doQuickPrint (Rectangle r, bool isSelection);

abstract public void doConfig ();

abstract public void doTutorial (); // 2.5.8

abstract public void doAbout (); // 2.2.0.0

abstract public void doExit ();

abstract public  int doPopupMessage (string message, int style); // 2.6.9


abstract public void doHelp ();

//=====================================================
//  G U I     S T A T E    M A N I P U L A T I O N
//=====================================================

/** Call the platform routine to set Enabled or Disabled the
  * menu command.
  * @param menuIndex the index constant specifying a command.
  * @param boolean b true to Enable, or false to Disable. */
abstract public void setMenuEnabled (int menuIndex, bool b);

/** Call the platform routine to set the toolbar button
  * to be Enabled or Disabled.
  * @param buttonIndex the index constant specifying a button.
  * @param boolean b true to Enable, or false to Disable. */
abstract public void setButtonEnabled (int buttonIndex, bool b);


/** For the implementation: tell which command is checked
  * in the specified named menu.
  * @param menuIndex the integer index specifying a
  * command-set.
  * @param valueIndex the integer index specifying the
  * checked command in the command set.
  */
abstract public void setMenuChecked (int menuIndex, int valueIndex);

/** Call the platform routine to press or unpress the given
  * toolbar button.
  * @param buttonIndex the index specifying a unique button.
  * @param boolean b true to press, or false to unpress it.
  * @since 2.6.9 */
abstract public void setButtonPushed (int buttonIndex, bool b);

/** Call the platform code that sets the state of the viewport's
  * scroll bars.
  * @param hEnabled true to enable horizontal scrolling.
  * @param hMin the minimum horizontal scrolling position
  *    (should be zero).
  * @param hMax the maximum horizontal scrolling position.
  * @param hPos the current horizontal scrolling position.
  * @param hWidth the width of the scrolling thumb (a 3D shape
  *    on some platforms).
  * @param vEnabled true to enable vertical scrolling.
  * @param vMin the minimum vertical scrolling position
  *    (should be zero).
  * @param vMax the maximum horizontal scrolling position.
  * @param vPos the current horizontal scrolling position.
  * @param vWidth the width of the scrolling thumb (a 3D shape
  *    on some platforms).
  * @since 2.6.9 */
abstract public void setScrollbarState(bool hEnabled, int hMin, int hMax, int hPos, int hWidth, bool vEnabled, int vMin, int vMax, int vPos, int vWidth);

/** Display the specified property panel.
  * @param barIndex the one of the propertybar indexes,
  *    propz.PILL, propz.LINE, etc. (but NOT propz.TEXT). */
abstract public void showPropertyBar (int barIndex);



/** Display the named menu entry as (&Q)uit, (&U)ndo, etc.
  * @param i index of the menu
  * @param s name of the menu
  * @since 3.0.0 */
abstract public void setMenuText(int i, string s);


//================================================================
//   V I E W P O R T      M A N I P U L A T I O N    methods
//================================================================

/** Call required methods of the AWT to clear the viewport
  * whenever a repaint command is interpreted.
  * @since 2.6.9 */
abstract public void viewportInvalidate (Rectangle r);

/** Scroll the viewport contents by the specified number of
  * dots.
  * @param int x the left side of the bounding box of the region
  *    to be preserved.
  * @param int y the top side of the bounding box of the region
  *    to be preserved.
  * @param int width the width of the bounding box of the region
  *    to be preserved.
  * @param int height the height of the bounding box of the
  *    region to be preserved.
  * @param int dx the number of horizontal pixels by which to
  *    scroll. May be positive or negative.
  * @param int dy the number of vertical pixels by which to
  *    scroll. May be positive or negative.
  * @since 2.6.9 */
abstract public void doViewportScroll (int x, int y, int width, int height, int dx, int dy);

//======================================================================
//  R E C O R D    V I E W    M A N I P U L A T I O N     methods
//======================================================================

/* 3.0.5.4 R E C O R D    V I E W    I N T E R F A C E    methods

	** Set a new focus within the record view identified by the
	* client's table index.  If the record view does not exist,
	* create it, and request the focus for it.  If the record
	* view exists, request the focus for the old engine.
	* @since 3.0.5.3
   * @since 3.0.6.1 (was packaged) */
abstract public void showRecordView (int tableIndex);


/** Show whether the existing record view has a focus.
  * @return the RecordView of the existing engine, null if it's not
  * alive.
  * @since 3.0.6.1 (was packaged)
  */
abstract public RecordView getRecordView();

//============================================================
//    V I E W P O R T    F U N C T I O N S
//============================================================
/** Get a drawing object that draws on the viewport.
  * @since 2.6.9. */
abstract public Graphics getViewportGraphics();

/** Tell the Operating-System interface to change the cursor.
  * @param int i the index denoting the cursor to install. */
abstract public void setViewportCursor(int cursorIndex);



/** Tell the Operating-System interface to show or hide the
  * edit panel.
  * @since 3.0.5.4 */
abstract public void showEditPanel (bool b);



//==========================================
//     I N S T A L L    M E T H O D S
//==========================================


/** Perform the initial setup. Call other setup methods in Graphics,
  * Operations, Properties, Records, and the desktop interface.
  * Interpret a default genogram in the method for Known files.
  * @param rec a list of constant-translation records.
  * @since 2.5.5
  * @since 2.6.9 Do not set originalGenogram until we know whether we are successful.
  * @since 3.0.5.1 Install the record-processor objects.
  * @since 3.0.5.5 Create a Blob for assigning the defaultGenogram.
  * @since 3.0.6.7 Remember the factory-new genogram and factory-new config.
  */
public void init(Framework.Record [] rec){
   // The setup order is kept as is; the pressed shape button matches the tool state set up before
   // Properties and Operations.
   Graphics.init(rec);
   Config.init(rec);
   Menus.init(rec);
   Buttons.init(rec);
   setButtonPushed(Buttons.BUT_SHAPE, true);
   Properties.init(rec);
   Operations.init (rec);

      // The factory genogram is both the fallback default and the reference that updateGUI
      // compares with to tell a factory-new document. If this parse fails the application exits.
      try {
		  defaultGenogram = factoryGenogram = new Blob (Preload.FACTORY_DEFAULT_GENOGRAM);
	  } catch (Exception e){ showException (e); // this really shouldn't happen
	     System.Windows.Forms.Application.Exit ();
	  }

   // When the saved default cannot be read or parsed, b stays null.
   Blob b = null;
   try {
      b = new Blob (readDefault());
	} catch (Exception ){}

	// With no usable saved default, the factory text is written out as the new default so the next
	// start finds one.
	if (b == null){
      try {
	      b = factoryGenogram;
			writeDefault (Preload.FACTORY_DEFAULT_GENOGRAM);
		} catch (Exception e){ showException (e); } // this really shouldn't happen
	}

   // defaultGenogram is replaced only after the load succeeds, so a corrupt saved default leaves
   // the factory blob in place.
   try {
		load (b, "Cannot load the default genogram.  The file may be corrupted.");
		defaultGenogram = b;
	} catch (Exception e){ showException (e); } // maybe the file was corrupted

	// This runs even when the load failed, so the default config is taken from whatever document
	// load left behind, which after a failure is the one doNew made.
	defaultConfig = getCurrentConfig();

}  // init method


//======================================================
//   F I L E    I N T E R E A C T I O N    methods
//======================================================

/** The client code's Exit button or command calls here.
  * This function activates a method in class App to which the
  * call is delegated.
  * 
  * @since 3.0.1
  * @since 3.0.2 Call App.
  */
public void doMenuExit (){
   doExit ();
} // doExit

public void setTitle () { setTitle (filename); }

/** Set the window title to the client-implemented App.setTitle method.
  * @param filename the current file name.  
  * @since 3.0.0
  * @since 3.0.2 fixed to do nothing!
  */
public virtual void setTitle (string filename){}


/** Load the given genogram text and make it the default genogram
  * and the default config.
  * @param s the genogram source text. */
private void loadAsDefault (string s){
   // The default is read back from the document after loading, not kept as the input text, so it
   // compares equal to what getCurrentGenogram returns later.
   load (s);
   defaultGenogram = getCurrentGenogram();
   defaultConfig = getCurrentConfig();
}

/** Load a genogram from its source text.  Text that does not parse fails in load below as a
  * damaged genogram does: with a new document and the load message.
  * @param s the genogram source text. */
public void load (string s){
   Blob b = null;
   try { b = new Blob (s); } catch (Exception){}
   load (b);
}

/** Load the given genogram into the document.
  * @param genogram the genogram to load. */
public void load (Blob genogram){
   load (genogram, "Cannot load this genogram.  The file may be corrupted, or it may invoke features not supported in this version of Genogram-Maker.");
}

/** Load the given genogram into the document.  On failure, start a
  * new document and report the given message.
  * @param genogram the genogram to load.
  * @param errormsg the message of the exception thrown on failure. */
private void load (Blob genogram, string errormsg){
   // If parsing fails, a new document is started before the error is thrown, so the view never
   // holds a half-loaded genogram.
   setViewportCursor (Framework.CURSOR_WAIT);
   showPropertyBar (0);
   try {
      Operations.load (genogram);
   } catch (Exception){
      doNew ();
      throw new GenogramIOException (errormsg);
   }
   // The freshly loaded state, as updateGUI marks it, becomes the baseline for canDiscard.
   updateGUI ();
   originalGenogram = getCurrentGenogram ();
   ScrollManager.repaintAll ();
   ScrollManager.center ();
} // load

/** Returns the genogram currently in the document. */
public Blob getCurrentGenogram () { return Operations.getCurrentGenogram (); }

/** Returns the config currently associated with the document. */
public Blob getCurrentConfig () { return Operations.getCurrentConfig (); }

/** Apply the given config to the document.
  * @param b the config to apply. */
public bool setConfig (Blob b) { return Operations.setConfig (b); }

/** Rebuild the expanded config object from the current config. */
public virtual void onConfigChange (){
   // If the current config cannot be expanded, the previous Config object is kept.
   try {
      config = new Config (getCurrentConfig ());
   } catch (Exception){}
}

/** Returns the expanded config object. */
public Config getExpandedCurrentConfig () { return config; }


/** Implement the Defaults Revert To Default menu command.
  * Write the factory genogram to disk as the default, load it, and reset
  * the defaultGenogram and defaultConfig variables from the document.
  * @since 3.0.6.7 Save defaultGenogram and defaultConfig.
  * @since 3.0.6.9 Save and reuse raw toString output.
  */
public void defaultRevert () { 
	try {
      string s =  Preload.FACTORY_DEFAULT_GENOGRAM;
		// The default is written to disk before it is loaded. If the write throws, the load is
		// skipped, and so is the reset of the default fields from the loaded document.
		writeDefault (s);
		load(s);
		defaultGenogram = getCurrentGenogram();
		defaultConfig = getCurrentConfig();
   }catch (Exception e){ showException (e); }
}

/** Implement the Save as default menu command.
  * defaultRevert, but use the current config instead of the config on disk.
  * @since 3.0.6.7 Save the defaultGenogram and defaultConfig variables.
  */
public void defaultUpdate () {
	try {
      // The default is updated in memory only after the disk write succeeds.
      writeDefault (getCurrentGenogram ().toString());
      defaultGenogram = getCurrentGenogram();
      defaultConfig = getCurrentConfig();
   }catch (Exception e){ showException (e); }
} // defaultUpdate


/** @since 2.4.0
* implement the Standardize menu command.
*  defaultStandardize, but don't load the genogram (affects zoom and window position)
* @since 2.4.0 Modified in 3.0.4 to call setConfig. 
* @since 3.0.6.3 Use the defaultConfig structure. */
public void defaultStandardize (){
	// Only the config is applied; the document is not reloaded, so zoom and window position are
	// kept.
	setConfig (defaultConfig);
} // defaultStandardize

/** Returns the program's default genogram.
  * @return the defaultGenogram instance. */
public Blob getDefaultGenogram () { return defaultGenogram; }

/** Returns the program's default config.
  * @return the defaultConfig instance. */
public Blob getDefaultConfig () { return defaultConfig; }

/** Returns the program's factory-new genogram
  * that was compiled into the program source.
  * @return the factoryGenogram instance.
  * @since 2.5.8 obsolete
  */
public Blob getFactoryGenogram () { return factoryGenogram; }


/// <summary>
/// If the clipboard does not hold a string, getClipboardText returns null. That null goes to the
/// Blob constructor, and any failure reaches the caller.
/// </summary>
public void doImport () { load (getClipboardText());
	setTitle ("Imported Genogram");
}


private string fixFilename (string s){
	// A name ending in "." is kept as is, so it gets no ".ggm" extension. Any other name gets
	// ".ggm" added.
	if (s.EndsWith (".ggm")) return s;
	if (s.EndsWith (".")) return s;
	return s + ".ggm";
}

/// <summary>
/// This keeps the directory and its trailing separator and drops the file name; a name with no
/// directory, as given on the command line, is in the current one. doQuickSave takes a trailing
/// separator to mean no file name is known yet.
/// </summary>
private void fileNameToPath () { if (filename != null)
   filename = filename.IndexOf(FILE_SEPARATOR) < 0 ? "." + FILE_SEPARATOR
      : GStringUtil.substring (filename, 0, filename.LastIndexOf(FILE_SEPARATOR) + 1); }

/** Write the contents of the blob to the desired file.
  * @param contents the executable client code writes its saved information As a string into the String argument.
  * @return true if the save was successful, false otherwise (perhaps the user cancelled the save dialog).
  * @since 2.5.8
  * @since 2.5.9 throw IOException or GenogramIOException on failure.
  * @since 2.6.9 load and save the first file as if it ends with .
  * @since 3.0.2 return true if the save was successful; the user may cancel the filename request.
  */
public bool doSave (string contents){
   // A null result means the user cancelled the dialog. The file name and title stay unchanged.
   string newFilename = querySaveFilename (filename); // throw IOException
	if (newFilename == null) return false;
   newFilename = fixFilename (newFilename);
   try {
      writeFile (newFilename, contents);
   } catch (Exception){
      throw new GenogramIOException ("Cannot save this genogram.  The destination drive is unavailable."); // 2.6.9 the user may have canceled the filename operation
	}
   // The file name changes only after a successful write, so a failed save keeps the old name.
   filename = newFilename;
   setTitle (filename);
   return true;
} // doSave



/** This method is the same as doSave, but throw an IOException rather than asking for a filename
  * if the filename is not known (as if a Quick Save, or "Save current document," command).
  * @param contents the contents to be serialized.
  * @return false if user cancelled the filename operation, true otherwise.
  * @since 3.0.2 Return false if the user cancelled the filename operation.
 */
public bool doQuickSave (string contents){
   // Here filename must not be null or empty, or the index throws. A name that ends in the
   // separator is only a directory, so the user is asked for a name.
   if (filename [filename.Length - 1] == FILE_SEPARATOR)	return
     (doSave (contents)); // maybe the user can supply a filename now.
   try {
      writeFile (filename, contents);
   }catch (Exception){
      throw new GenogramIOException ("Cannot save this genogram.  The destination drive is unavailable.");
   }
   return true;
} // doQuickSave



/** Ask the user for a file and read its source text.
  * @return the source string on success; null if the user cancelled the operation.
  * @throws IOException if the filename was invalid, or if the file was corrupted, or included unavailable features.
  * @since 3.0.4 Return the filename (usually different from the parameter.)  Return null on canceled operation.
  * @since 3.0.6.5 Return the source string on success; otherwise return null.
  */
public string doOpen (){
   string newFilename = queryLoadFilename (filename);
	if (newFilename == null) return null;
   newFilename = fixFilename (newFilename);
	// loadFile also sets the file name and title, and throws before doing so if the read fails.
	string s = loadFile (newFilename);
	filename = newFilename; setTitle (filename);
	return s;
} // doOpen


/** Provide a helper routine used by "doOpen".
  * @param newFilename the new filename to open.  It will over-ride the instance filename variable.
  * #return the source string.
  * @since 2.6.9.
  * @since 3.0.2 Return the old filename; throw IOException when filename invalid.
  * @since gm-3r0001 Return the source string; set secondary data structures.
  */
private string loadFile (string newFilename)
{ string s; try { s = readFile (newFilename); } catch (Exception){ // to close this reader
   throw new GenogramIOException ("Cannot load this genogram.  The file may be corrupted, or it may invoke features not supported in this version of Genogram-Maker.");
}
   filename = newFilename; setTitle ();
   return s;
} // loadFile

/**Open the sample file.
* @since 3.0.2 ignore bad filename in openSample because it's self-defined. */
public void doSample () {
   try {

	  load (Preload.SAMPLE_GENOGRAM);

		// After the sample loads, only its directory is kept, so Save asks for a new name and the
		// sample file is not overwritten.
		fileNameToPath (); setTitle ("Sample Genogram");

   }catch (Exception e){ showException (e); }
} // openSample method

/** Implement the New menu command.
  * Load the default genogram. 
  * @since 3.0.5.4 Change menu to "new genogram" */
public void doNew () {

	try {
		// If the default fails to load, load itself calls doNew again.
		load (defaultGenogram);// 3.4.3.1

	} catch (Exception e){ showException (e); }
	// Only the directory is kept, so the next Save asks for a file name.
	fileNameToPath (); setTitle ("New Genogram");
}



//==============================================
//    C L I P B O A R D    methods
//==============================================


/** Respond to a hardware event telling the platform code that a copy,
  * cut, or paste operation has taken place.
  * @since 3.0.6.6
 */
public void onClipboardChange (){
	enableCutAndPaste ();
	string s = getClipboardText ();
	bool canImport = false;
	// Import is enabled only when the clipboard text contains "Genogram" and also parses as a
	// Blob. The cheap text check runs first, so the full parse is skipped for unrelated text.
	if (s != null && s.IndexOf ("Genogram") >= 0) try { new Blob (s); canImport = true;
	} catch (Exception){}
	setMenuEnabled (Menus.FILE_IMPORT, canImport); // 3.0.6.10a
	setButtonEnabled (Buttons.BUT_IMPORT, canImport);
}


/** Read the textual contents of the desktop clipboard.
  * @since 2.5.5
  * @since 2.5.9 test every type that isn't null and catch IllegalArgumentException in the caller.
  * @since 3.0.6.5 Return null for bad type.
  * @since 3.0.6.6 Now a trivial call to the new clipboard object. */
public string getClipboardText () {
   // Any clipboard content that is not a string is treated as empty.
   object ob = clipboard._get ();
   return ob is string ? (string) ob : null;
} // getClipboardText



/** Write the specified text to the desktop clipboard.
  * @since 2.5.9 use InmutableString.
  * @since 3.0.6.6 Now a trivial call to the new clipboard object. */
public void putClipboardText (string s) { clipboard.copy (s); }



//+++++++++++++++++++++++++++++++++++++++++++++++++
//    R I C H    C L I E N T    I N T E R F A C E
//+++++++++++++++++++++++++++++++++++++++++++++++++

/** Respond to the start of the program.
  * @since 2.6.9
  */
public void onStart () { updateGUI (); }

/** Respond to a user interface event that signals that a
  * view has gained or lost keyboard focus.
  * @param focusState the value true if the view gained focus,
  * or false if it lost focus.
  * @param viewIndex the number of the view (important because
  * the application may have more than one view).
  * corresponding to the indicated view in the !onFocus!
  * event.
  * @since 3.0.1 mark and unmark lines when the viewport has
  * gained or lost focus.
  */
public void onFocusChange (int viewIndex, bool focusState) {
   Operations.onFocus (viewIndex, focusState);
   updateGUI ();
} // viewportFocus

//+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
//     A C T I O N    L I S T E N E R     methods  3.0.0
//+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++



/** Refresh the enabled state and the text of the menu commands and
  * toolbar buttons.
  * @since 2.6.6.2 Break down into two subroutines.
  */
private void updateGUI () {
	// Scroll tracking and the view update run before any state is queried, so the enablement below
	// reflects the current caret and field positions.
	ScrollManager.track (); // in case user selects from some other menu before choosing 'parameter dialog'
	// bug-fix 3.0.1
	Operations.updateView(); // guarantee that caret 'runs' and field positions are consistent before menus are selected
	Operations.mark ();
	// New is disabled when the document already equals the default, because a new document would
	// look the same.
	bool isDefault = defaultGenogram.eq (getCurrentGenogram ());
	bool isNotFactory = !factoryGenogram.eq(getCurrentGenogram()); // 2.6.4 Prevent Standardize or Revert when the genogram is factory-new
	bool isNotEmpty = !Operations.isEmpty(); // 2.4.0 Ensure a nonempty document, at least one item selected
	bool isSelection = getZoomedSelectedRange() != null;
	bool hasUndo = Operations.canUndo();
	bool hasRedo = Operations.canRedo();
	bool canForm = Operations.canFormat();
	bool canDelete = Operations.canDelete();
   setMenuEnabled (Menus.FILE_NEW, !isDefault);
   setButtonEnabled (Buttons.BUT_NEW, !isDefault);
   // A factory-new document can be saved only if it is also the default.
   setMenuEnabled (Menus.FILE_SAVE, isNotFactory ? true : isDefault);
   setButtonEnabled (Buttons.BUT_SAVE, isNotFactory ? true : isDefault);
   setMenuEnabled (Menus.EDIT_EXPORT, isNotEmpty);
   setButtonEnabled (Buttons.BUT_EXPORT, isNotEmpty);
   setMenuEnabled (Menus.INSERT_SNAPSHOT, isNotEmpty);
   setButtonEnabled (Buttons.BUT_SNAPSHOT, isNotEmpty);
   setMenuText (Menus.FILE_PRINT, isSelection ? "&Print Selection..." : "&Print...");
   setMenuEnabled (Menus.FILE_PRINT, isNotEmpty);
   setButtonEnabled (Buttons.BUT_PRINT, isNotEmpty);
   setMenuEnabled (Menus.EDIT_SELECT_ALL, isNotEmpty);
   setMenuEnabled (Menus.EDIT_CENTER, isNotEmpty);
   setButtonEnabled (Buttons.BUT_CENTER, isNotEmpty);
   setMenuEnabled (Menus.EDIT_UNDO, hasUndo);
   setButtonEnabled (Buttons.BUT_UNDO, hasUndo);
   setMenuEnabled (Menus.EDIT_REDO, hasRedo);
   setButtonEnabled (Buttons.BUT_REDO, hasRedo);
   setMenuEnabled (Menus.VIEW_ZOOM_IN, zoomState < ZOOM_MAX);
   setButtonEnabled (Buttons.BUT_ZOOMIN, zoomState < ZOOM_MAX);
   setMenuEnabled (Menus.VIEW_ZOOM_OUT, zoomState > ZOOM_MIN);
   setButtonEnabled (Buttons.BUT_ZOOMOUT, zoomState > ZOOM_MIN);
   setButtonEnabled (Buttons.BUT_DELETE, canDelete);
   setMenuEnabled (Menus.EDIT_ALIGN_X, isSelection);
   setMenuEnabled (Menus.EDIT_ALIGN_Y, isSelection);
	setMenuEnabled (Menus.EDIT_FORMAT, canForm); // 2.6.9
	setButtonEnabled (Buttons.BUT_FORMAT, canForm);
	// 3.0.5.7c calls added here
	enableCutAndPaste (); // (3.0.6.6 in onFocus) this may have changed in response to user events.
	enableLink ();
	updateMargins (); // Update dashed lines on margin
} // updateGUI


/** Individual commands that operator on the current single data item
  * or entire genogram need to know what data item in the text editor
  * has the "focus."
  * @since 3.0.5.7c*/
public void enableCutAndPaste (){
	// The record view counts as active only if it exists and has a focused field; a focus index
	// below zero means no field.
	bool recordViewIsAlive = getRecordView() != null && getRecordView().getFocusIndex() >= 0;
	bool isTextSelected = recordViewIsAlive && getRecordView().isTextSelected ();
	bool canPaste = recordViewIsAlive && getClipboardText () != null;
   bool canDelete = recordViewIsAlive ? getRecordView().canDelete() : Operations.canDelete(); // 3.0.5.5c 3.0.5.9 eliminate unnecessary messages
	// With no active text, Copy copies the selected part of the drawing as an image.
	bool copiesImage = !recordViewIsAlive && getZoomedSelectedRange() != null;
   setMenuText (Menus.EDIT_COPY, isTextSelected ? "Cop&y Text" : copiesImage ? "Cop&y Image" : "Cop&y"); // 3.1.7.16 was cupcake.
   setMenuText (Menus.EDIT_CUT, isTextSelected ? "Cu&t Text" : "Cu&t");
   setMenuText (Menus.EDIT_PASTE, canPaste ? "&Paste Text" : "&Paste");
   setMenuEnabled (Menus.EDIT_CUT, isTextSelected);
   setMenuEnabled (Menus.EDIT_COPY, isTextSelected ? true : copiesImage);// 3.0.0 rich look bool menu enabled
   setMenuEnabled (Menus.EDIT_PASTE, canPaste); // 3.0.3 rich look tool menu changes
   setMenuEnabled (Menus.EDIT_DELETE, canDelete);
}

/** Enable the Link Fields command depending on whether the current
  * document is appropriate for Linking.
  * @since 3.0.5.7c */
public void enableLink () {
	setMenuEnabled (Menus.EDIT_LINK, Operations.canLink ());
}

/** Respond to a commandEvent from the user.
  * @param i the index of the command-button that was pressed.
  * @param j the index of the caller's array of command-sets.
  * @since 3.0.0
  * @since 3.0.5.1 except exit, add radio buttons for stock shapes
  * @since 3.0.5.5a move radio button code to the end of this function, after isSelectableElement.
  * @since 3.0.5.5.1 check for null result returned from onImport.
  * @since 3.0.5.5c add EDIT cut, copy, paste, and delete.
  * @since 3.0.5.7c call ScrollManager.markMargins in the updateGUI(..) method.
  * @since 3.0.6.4 determine validity of the clipboard string.
 */
public void onMenuClick (int i, int j) {
	// If Menus handles the click itself, only the final updateGUI follows, which draws the change
	// and marks it for undo.
	if (Menus.onMenuClick (i, j)) { updateGUI (); return; } // reserve panel processed the event
   try {
		switch (i){

			case Menus.FILE_NEW:
				// The early returns after confirmDiscard skip the updateGUI at the end of this
				// method.
				if (!confirmDiscard()) return;
            // doNew may have replaced the document and its config, so the discard baseline and the
            // expanded config are both refreshed.
            doNew (); originalGenogram = getCurrentGenogram (); onConfigChange ();
				break;

			case Menus.FILE_SAVE:			/* Save to desktop file */
				// A known file name, even one that is only a directory, goes through doQuickSave;
				// a null file name asks for one.
				if (filename != null){
					// The baseline moves only when the save actually happened, so a cancelled save
					// still counts as unsaved changes.
					if (doQuickSave (getCurrentGenogram().toString())) originalGenogram = getCurrentGenogram ();
				} else if (doSave (getCurrentGenogram().toString ())) originalGenogram = getCurrentGenogram ();
				break;

			case Menus.FILE_SAVE_AS:      /* Save to desktop file */
				if (doSave (getCurrentGenogram().toString ())) originalGenogram = getCurrentGenogram ();
				break;

			case Menus.FILE_LOAD:
				if (!confirmDiscard()) return;
            string s = doOpen ();
            // A cancelled open has changed nothing, and the current document remains valid.
            if (s == null)  return; // the old genogram is still valid
				load (s);
				originalGenogram = getCurrentGenogram();
				break;

			case Menus.FILE_SAMPLE:
				if (!confirmDiscard()) return;
				doSample (); originalGenogram = getCurrentGenogram ();
				break;

			case Menus.FILE_IMPORT:
				if (!confirmDiscard()) return;
				doImport (); originalGenogram = getCurrentGenogram ();
				break;

			case Menus.EDIT_EXPORT:
				putClipboardText (getCurrentGenogram().toString ());
				break;

			case Menus.FILE_PAGE_SETUP:
				doPageSetup ();
				break;

			case Menus.FILE_PRINT:
            // With no selection, the whole document is printed.
            Rectangle r = getZoomedSelectedRange();
            bool isSelection = true;
            if (r == null){ r = getZoomedDocumentRange (); isSelection = false; }
            doPrint (r, isSelection);
				break;

			case Menus.FILE_CONFIG:
				doConfig();
				break;

			case Menus.FILE_EXIT:
				doMenuExit ();
				break;

			case Menus.EDIT_FORMAT:
            Operations.format();
				break;

			case Menus.EDIT_UNDO:
            Operations.undo ();
				break;

			case Menus.EDIT_REDO:
            Operations.redo ();
				break;

			case Menus.EDIT_ALIGN_X:
            Operations.alignX ();
				break;

			case Menus.EDIT_ALIGN_Y:
            Operations.alignY ();
				break;

			case Menus.INSERT_SNAPSHOT:
				// 3.1.7.20 cupcake
            r = getZoomedDocumentRange ();
            if (r != null) doSnapshot (r, false);
				break;


			// This assumes the record view exists. The menu is enabled only when text is selected
			// there; otherwise the exception goes to showException.
			case Menus.EDIT_CUT: getRecordView().textCut(); break;



			case Menus.EDIT_COPY:
           if (getRecordView() != null &&
				getRecordView().getFocusIndex() >= 0 &&
				getRecordView().isTextSelected())
					getRecordView () .textCopy();
			else doSnapshot (getZoomedSelectedRange(), true); // 3.1.7.17 cupcake
				  break;



			// This assumes a live record view, as enableCutAndPaste enables Paste only when one
			// has focus.
			case Menus.EDIT_PASTE: getRecordView().textPaste(); break;



			case Menus.EDIT_DELETE:
				if (getRecordView() != null &&
				    getRecordView().getFocusIndex() >= 0)
				  getRecordView().textDelete();
				  else Operations.deleteSelectedElements();
				break;


			case Menus.EDIT_CENTER: ScrollManager.center();	break;


			case Menus.EDIT_SELECT_ALL:
            Operations.selectAll ();
				break;


			case Menus.VIEW_NORMAL:
				// Every zoom change clears marginState, so the next updateMargins sees a change
				// and redraws the margins at the new scale.
				zoomState = 0; marginState = null;
				ScrollManager.onZoom(); break;



			case Menus.VIEW_ZOOM_IN:
				// No bound is checked here; the zoom-in command is disabled in updateGUI once
				// zoomState reaches ZOOM_MAX.
				zoomState++; marginState = null;
				ScrollManager.onZoom (); break;


			case Menus.EDIT_LINK:
				Operations.startLink (); // show where we have to click
				// If the user cancels the prompt, an Escape key press is sent so the link mode
				// started above ends.
				if (doPopupMessage ("Click on an existing label to link it to the orange-colored field.", STYLE_OK_CANCEL) == RESPONSE_CANCEL) // 3.1.5a
				    Operations.onKeyPress (RecordEditor.KEY_ESCAPE);  break;


			case Menus.VIEW_ZOOM_OUT:
				// Likewise bounded only by updateGUI disabling zoom-out at ZOOM_MIN.
				zoomState--;marginState = null;
				ScrollManager.onZoom (); break;


			case Menus.HELP_HELP:
				doHelp (); break;


			case Menus.HELP_TUTORIAL:
				doTutorial (); break;

			case Menus.HELP_ABOUT:
				doAbout (); break;
		} // switch
   } catch (Exception e){ showException (e); }
   updateGUI ();
}


/** Implement the "startLink" command. 
  * @since 3.1.5a */
public void startLink () { Operations.startLink (); updateGUI (); }



/** Respond to a command button that was clicked.
  * @param buttonIndex the index of the command button
  * that was clicked.
  * @since 3.0
  * @since 3.0.5.4 Respond only to the 'text' part of the edit panel, other commands moved to new PropertyV0 class.
  * @since 3.0.5.5a see mouseevent new Macintosh code.
  */
public void onButtonClick (int buttonIndex) {
	// If Buttons handles the click itself, only the final updateGUI follows.
	if (Buttons.onButtonClick (buttonIndex)) { updateGUI (); return; }
   try {
		switch (buttonIndex){
			case Buttons.BUT_NEW: onMenuClick (Menus.FILE_NEW, 0); break;
			case Buttons.BUT_OPEN: onMenuClick (Menus.FILE_LOAD, 0); break;
			case Buttons.BUT_SAVE: onMenuClick (Menus.FILE_SAVE, 0); break;
			// The toolbar Print prints the whole document directly, unlike the menu command, which
			// prints the selection when there is one.
			case Buttons.BUT_PRINT: doQuickPrint (getZoomedDocumentRange(), false); break;
			case Buttons.BUT_SNAPSHOT: onMenuClick (Menus.INSERT_SNAPSHOT, 0); break;
			case Buttons.BUT_FORMAT: Operations.format(); break; // 2.4.0 recover from Customize after all fields have been deleted
			case Buttons.BUT_UNDO: Operations.undo (); break;
			case Buttons.BUT_REDO: Operations.redo (); break;
			case Buttons.BUT_CENTER: ScrollManager.center(); break;
			case Buttons.BUT_ZOOMIN: onMenuClick (Menus.VIEW_ZOOM_IN, 0); break;
			case Buttons.BUT_ZOOMOUT: onMenuClick (Menus.VIEW_ZOOM_OUT, 0); break;
			case Buttons.BUT_NORMAL: onMenuClick (Menus.VIEW_NORMAL, 0);	break;
			case Buttons.BUT_IMPORT: onMenuClick (Menus.FILE_IMPORT, 0); break;
			case Buttons.BUT_EXPORT: onMenuClick (Menus.EDIT_EXPORT, 0); break;
			case Buttons.BUT_DELETE: Operations.deleteSelectedElements (); break;

			// The drawing tools behave as radio buttons: exactly one stays pushed, and it matches
			// the tool given to Operations.
			case Buttons.BUT_ARROW:
			case Buttons.BUT_TEXT:
			case Buttons.BUT_SHAPE:
			case Buttons.BUT_LINE:
			case Buttons.BUT_PILL:
			case Buttons.BUT_EMOTION:

	      setButtonPushed (Buttons.BUT_ARROW, buttonIndex == Buttons.BUT_ARROW);
	      setButtonPushed (Buttons.BUT_TEXT, buttonIndex == Buttons.BUT_TEXT);
	      setButtonPushed (Buttons.BUT_SHAPE, buttonIndex == Buttons.BUT_SHAPE);
	      setButtonPushed (Buttons.BUT_LINE, buttonIndex == Buttons.BUT_LINE);
	      setButtonPushed (Buttons.BUT_PILL, buttonIndex == Buttons.BUT_PILL);
	      setButtonPushed (Buttons.BUT_EMOTION, buttonIndex == Buttons.BUT_EMOTION);
			Operations.setTool (buttonIndex);
			break;

			case Buttons.BUT_ALIGNMENT:
				showEditPanel (false); break;
		} // switch
   } catch (Exception e){ showException (e); }
   updateGUI ();
}

/** Implement the "select nothing" command.
  * Tell the software object model to deselect the design elements.
  * @since 3.0 Modified in 3.0.5.4
  */
public void onDeselectAll (){
   Operations.deselectAll ();
   updateGUI ();
}

/** Respond to a keyboard user-interface event:
  */
public void onKeyPress (int keystrokeIndex){
   Operations.onKeyPress (keystrokeIndex);
   updateGUI ();
}

/** Respond to a hardware-interface event triggering
  * a user interface event.
  * 
  * @param Point p the horizontal or vertical coordinate of the mouse event.
  * @since 2.6.9 rewrite to conform to MSJ'95 Tech Corner article.
  * #since 3.0.2 update label and radio menu states. 
  * #since 3.0.4 single index mouseEventIndex.
  */
public void onMouseEvent (int mouseEventIndex, int x, int y)
{
   // Every event is turned into a document-space rectangle by ScrollManager.
   Rectangle r = ScrollManager.viewportPointToDocumentRectangle (x, y);
   Operations.onMouseEvent (mouseEventIndex, r);
   // The GUI is refreshed only on mouse-up, not during drags.
   if (mouseEventIndex == MouseListener.MOUSE_UP) updateGUI (); // bug fix 2.6.9e
}



/** Respond to a change in the viewport's dimensions.
  * @param width the new viewport width.
  * @param height the new viewport height.
  * @since 2.6.9. */
public void onViewportResize (int width, int height)
{
   // Allow the GPS to call this before width and height it were known
   if (height <= 0) return;
   if (width <= 0) return;
   ScrollManager.onViewportResize(width, height);
}



/** Respond to any change in the viewport's contents' scroll position.
  * @param hScrollPosition new horizontal scroll position.
  * @param vScrollPosition new vertical scroll position.
  * @since 2.6.9 */
public void onViewportScroll (int x, int y)
{
   ScrollManager.onViewportScroll(x, y);
}



/** Respond to a user event that forces a major rescan of
  * design element layout.
  * Re-layout the genogram and reconfigure the viewport,
  * preserving window scroll position and keeping the
  * "root position" at the upper-left corner of the
  * scrollable region.
  * @param docRange the document item's (x0, y0, x1, y1)
  * bounding box interval.
  * @param selectedRange the selected interval.
  * @since 2.6.9
  */
public void onDocumentResize (Rectangle docRange, Rectangle selectedRange)
{
   ScrollManager.onDocumentResize(docRange, selectedRange);
}

public Rectangle getZoomedDocumentRange () { return ScrollManager.getZoomedDocumentRange (); }
public Rectangle getZoomedSelectedRange(){ return ScrollManager.getZoomedSelectedRange (); }

/** Provide a test as to whether the document is unmodified. If the document is modified, ask the
  * client to store the document, or to abort the loading or opening algorithm.
  * @return false if failure.
  * @since 3.0.2
  * @since 3.0.4 If this method becomes complicated, move to the method library.
  */
public bool canDiscard () { return originalGenogram == null || originalGenogram.eq (getCurrentGenogram()); }

/** Call canDiscard; if modified, ask the client to confirm or cancel the unsaved operation.
  * @since 3.0.2
  * @since 3.0.4 If this method becomes complicated, move to the method library.
  */
public bool confirmDiscard () {
	if (canDiscard ()) return true;
	switch (doPopupMessage ("Save changes to this genogram document?", STYLE_YES_NO_CANCEL)){
		// Any answer other than No or Cancel means save first. A failed save shows its error; a
		// failed or cancelled save counts as not confirmed, so the pending operation stops.
		default: try { return doSave (getCurrentGenogram().toString ());
		} catch (Exception e){ showException (e); return false; }
		case RESPONSE_NO: return true;
		case RESPONSE_CANCEL: return false;
	} // switch
} // confirmDiscard



/** Set the environment for printing.
 * @parm g the graphics context to install. */
public void paint (Graphics g, bool selectionOnly){
   Operations.onPaint (g, selectionOnly); toggleMargins (g);
}


/** Respond to a request to repaint an area of the viewport.
  * @param g the drawing context necessary for paint operations.
  * @param r boundaries of the region in document space.
  * @since 2.6.9.
  * @since 3.0.4 rename forceRepaint to repaint */
public void repaint (Rectangle r){ ScrollManager.repaint (r); }


/** Respond to a request to repaint the whole viewport.
  * @since 3.0.4 rename forceRepaintAll to repaintAll. */
public void repaintAll () { ScrollManager.repaintAll(); }




/** @since 3.0.0B2 */
public int getZoomState() { return zoomState; }


/** Compute the actual horizontal extent of the string at some
  * scale.  This function is called whenever the user-driven PropertyBar
  * needs to predict whether a field insertion would overflow the
  * text column.  JPropertyBar calls this method.
  *
  * @param font the font name to be measured.
  * @param h the size of the font in device space units.
  * @param s the string to be measured.
  * @return the integer value of the extent in device-space
  * units.
  * @since 2.6.9 remove OffScreenViewport argument.
  */
public int getStringWidth (Properties font, int h, string s){
   return getViewportGraphics ().getStringWidth(font, h, s);
}

/** Call the Operations.onTextChange method.  Re-scan the
  * genogram layout if necessary.
  * @since 3.0.5.4 */
public void onTextChange (int i, string s){
	if (Operations.onTextChange (i, s)) updateGUI ();
}


/** Respond to user changes in preview dialog
  * @param s the new scaling factor
  * */
public void setPrintPageSize (int width, int height, int scale){
   Graphics g = getViewportGraphics ();
   // Margin lines are drawn by toggling. This call runs before repaintAll while the new page size
   // is in effect.
   pageWidth = width; pageHeight = height; pageScale = scale; toggleMargins(g);
   repaintAll();
}


/** Find out how many pages to print.
  * @param r the bounding box of the region to print
  * @return the number of pages
  * @see #printPage
  * @since 2.6.9 */
public int getPageCount (Rectangle r){
   // Pages needed per axis is a ceiling division of the scaled extent by the page size. For
   // example, width 250 at scale 2 is 500 units on 300-unit pages: (500 + 299) / 300 = 2 pages.
   // pageWidth and pageHeight must be nonzero here.
   int pagesHorizontal = (r.width () * pageScale + pageWidth - 1) / pageWidth;
   int pagesVertical = (r.height () * pageScale + pageHeight - 1) / pageHeight;
  	return pagesHorizontal * pagesVertical;
}


/** Print a page centered at the given page number.
  * @param r the bounding box of the genogram.
  * @param selectionOnly true if this is a local (selection) print, false if the display was smoothed to integer coordinates, and the size and position was post-re-adjusted.
  * @param dg the graphics context of the 
  * @param pageNumber the number of the page to print (starting at 1).
  * @since 2.6.9 */
public void printPage (Rectangle r, bool selectionOnly, DeviceGraphics dg, int pageNumber){
   // Same ceiling count as getPageCount, so page numbers handed out there match the grid used
   // here.
   int pagesHorizontal = (r.width () * pageScale + pageWidth - 1) / pageWidth;
   int pagesVertical = (r.height () * pageScale + pageHeight - 1) / pageHeight;
   // A drawing that fits on one page across is centred on it; x0 is half the spare width. For
   // example, pageWidth 600 with 200 units at scale 2 gives x0 = (600 - 400) / 2 = 100. When
   // several pages are needed the drawing starts at the page edge.
   int x0 = pagesHorizontal > 1 ? 0 : (pageWidth - r.width () * pageScale) / 2;
   int y0 = pagesVertical > 1 ? 0 : (pageHeight - r.height () * pageScale) / 2;
   // Pages are numbered from 1 in row-major order. For example, with 3 pages across, page 5 is
   // column (5-1)%3 = 1 and row (5-1)/3 = 1.
   int xpage = (pageNumber - 1) % pagesHorizontal;
   int ypage = (pageNumber - 1) / pagesHorizontal;
   // The origin moves by whole pages into the scaled drawing, less the centring offset, so each
   // page shows its own tile.
   Graphics g = new Graphics (dg, r.p1.x * pageScale + xpage * pageWidth - x0, r.p1.y * pageScale + ypage * pageHeight - y0);
   paint(g, selectionOnly);
}

/** Report an exception to the user in a popup message.
  * Only the message of a GenogramIOException is shown; any other
  * exception is reported as a general failure.
* @since 3.0.4 Do not call doAbout on unknown exception. */
public void showException (Exception e){
   string s;
   // Only GenogramIOException messages are meant for the user; anything else is shown as a generic
   // failure.
   if (e is GenogramIOException) s = e.Message;
   else s = "General failure";
   doPopupMessage (s, STYLE_OK);
}


private void toggleMargins (Graphics g){
   if (marginState == null) return;
   // pageScale is zero until setPrintPageSize supplies one; dividing by it below would throw.
   if (pageScale == 0) return; // bug-fix #17: divide by zero error from disabled printing.
   int pagesHorizontal = (marginState.width () * pageScale + pageWidth - 1) / pageWidth;
   int pagesVertical = (marginState.height () * pageScale + pageHeight - 1) / pageHeight;
   // A drawing that fits on a single page gets no margin lines.
   if (pagesHorizontal == 1 && pagesVertical == 1) return;
   // bug fix 3.0.0B1 compare with printPage
   int x0 = pagesHorizontal > 1 ? 0 : (pageWidth - marginState.width () * pageScale) / 2;
   int y0 = pagesVertical > 1 ? 0 : (pageHeight - marginState.height () * pageScale) / 2;
   // The loop uses <= so that n pages get n+1 lines, closing the last edge. Page units are turned
   // back into document units by dividing by pageScale.
   for (int x = 0; x <= pagesHorizontal; x++){
      // Vertical Lines
      g.drawMargin (new Point (marginState.p1.x + (x * pageWidth - x0)/pageScale, marginState.p1.y - y0/pageScale),
                    new Point (marginState.p1.x + (x * pageWidth - x0)/pageScale, marginState.p1.y + (pagesVertical * pageHeight - y0)/pageScale));
   }
   for (int y = 0; y <= pagesVertical; y++){
      // Horizontal Lines
      g.drawMargin (new Point (marginState.p1.x - x0/pageScale, marginState.p1.y + (y * pageHeight - y0)/pageScale),
                    new Point (marginState.p1.x + (pagesHorizontal * pageWidth - x0)/pageScale, marginState.p1.y + (y * pageHeight - y0)/pageScale));
   }
} // toggleMargins

/** Update the dashed margin lines if the underlying document has changed.
  * @since 3.0.5.7c moved from UI toolkit desktop code 3.1.0 moved from ScrollManager.
  * If changed, toggle the current margins off; toggle the new margins on; preserve the state;
  * call repaint explicitly. */
private void updateMargins () {
	// The margin lines are drawn by toggling. Drawing the same lines twice removes them, so the
	// old set is toggled off before the new range is stored and toggled on.
	Rectangle margin = getZoomedDocumentRange();
	// Nothing is drawn and nothing changes, so there is nothing to toggle.
	if (margin == null && marginState == null) return;
	// If the range has not moved, toggling again would only erase the lines that are already
	// shown.
	if (margin != null && marginState != null &&
		margin.p1.x == marginState.p1.x &&
		margin.p1.y == marginState.p1.y &&
		margin.p2.x == marginState.p2.x && 
		margin.p2.y == marginState.p2.y) return;
	Graphics g = getViewportGraphics ();
	// This must run while marginState still holds the old range, so that the old lines are
	// removed.
	toggleMargins (g);
	marginState = margin;
	toggleMargins (g);
} // mark margins

} // class App

} // package com.zallatix.client
