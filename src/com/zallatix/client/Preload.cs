using System;

namespace com.zallatix.client
{
	/// <summary>
	/// Constants covering the whole product.
	/// </summary>
	public abstract partial class Preload
	{
		/// <summary>
		/// The name of the product.  Use this in all titles, popups, pages summarizing
		/// any kind of variation in the product (e.g., a Lite, Professional, or Team Edition).
		/// </summary>
		public const string TITLE = "Genogram-Maker Millennium";


		// GObject - framework side

		/// <summary>
		/// Title used on a new genogram that has not yet been saved in a file, or
		/// which has been saved without giving it a user-defined name.
		/// </summary>
		public const string NEW_FILENAME_TITLE   = "New Genogram";

		/// <summary>
		/// Title used on a genogram that has ingested its basic data from a foreign format.
		/// </summary>
		public const string IMPORTED_FILENAME_TITLE   = "Imported Genogram";

		/// <summary>
		/// Title used on a genogram that has been created and saved as a sample.
		/// </summary>
		public const string SAMPLE_FILENAME_TITLE   = "Sample Genogram";

		/// <summary>
		/// Ask this question as a warning.
		/// </summary>
		public const string QUERY_DISCARD_TAGS_AND_FIELDS = "The current genogram diagram contains tags and fields, which will be lost, when its options are modified.";

		/// <summary>
		/// Ask this question in an interactive dialog.
		/// </summary>
		public const string QUERY_SAVE   = "Save changes to this genogram document?";

		/// <summary>
		/// Issue this alert in an interactive dialog.
		/// </summary>
		public const string ERROR_LOAD   = "Cannot load this genogram.  The file may be corrupted, or it may invoke features not supported in this version of Genogram-Maker.";

		/// <summary>
		/// Issue this alert in an interactive dialog.
		/// </summary>
		public const string ERROR_DEFAULT   = "Cannot load the default genogram.  The file may be corrupted.";

		/// <summary>
		/// Issue this alert in an interactive dialog.
		/// </summary>
		public const string ERROR_SAVE   = "Cannot save this genogram.  The destination drive is unavailable.";


		/// <summary>
		/// Link this text into a popup menu.  It prompts the user to close the menu.
		/// </summary>
		public const string POPUP_NO_ACTION   = "Close this menu";
	
		/// <summary>
		/// Prompt text directing the user to link a label to a field.
		/// </summary>
		public const string PROMPT_LINK   = "Click on an existing label to link it to the orange-colored field.";

		/// <summary>
		/// The initial value of a new configurable database field within the genogram.
		/// </summary>
		public const string DEFAULT_FIELD_NAME   = "unnamed";


		// GObject - OS side

		/// <summary>
		/// Title of any message box popped up for user messages.
		/// </summary>
		public const string MESSAGE_TITLE   = "Genogram-Maker";

		/// <summary>
		/// Message prefix indicating that a genogram file could not be loaded.
		/// </summary>
		public const string CANNOT_LOAD   = "Cannot load genogram file";
	
		/// <summary>
		/// Message prefix indicating that a file could not be read.
		/// </summary>
		public const string FILE_READ_FAILURE = "Unable to read file:";

		/// <summary>
		/// Message prefix indicating that a file could not be written.
		/// </summary>
		public const string FILE_WRITE_FAILURE   = "Unable to write file:";
	
		/// <summary>
		/// Job name on the print queue managed by the host operating system.
		/// </summary>
		public const string PRINT_JOB_TITLE   = "Genogram";
	
	
		// Menu item commands
	
	
		/// <summary>
		/// "Print" menu item.
		/// </summary>
		public const string MENU_PRINT   = "&Print...";
	
		/// <summary>
		/// "Print Selection" menu item.
		/// </summary>
		public const string MENU_PRINT_SELECTION   = "&Print Selection...";
	
		/// <summary>
		/// "Cut" menu item.
		/// </summary>
		public const string MENU_CUT   = "Cu&t";
	
		/// <summary>
		/// "Cut Text" menu item.
		/// </summary>
		public const string MENU_CUT_TEXT   = "Cu&t Text";
	
		/// <summary>
		/// "Copy" menu item.
		/// </summary>
		public const string MENU_COPY   = "Cop&y";
	
		/// <summary>
		/// "Copy Text" menu item.
		/// </summary>
		public const string MENU_COPY_TEXT   = "Cop&y Text";
	
		/// <summary>
		/// "Copy Image" menu item.
		/// </summary>
		public const string MENU_COPY_IMAGE   = "Cop&y Image";
	
		/// <summary>
		/// "Paste" menu item.
		/// </summary>
		public const string MENU_PASTE   = "&Paste";
	
		/// <summary>
		/// "Paste Text" menu item.
		/// </summary>
		public const string MENU_PASTE_TEXT   = "&Paste Text";

		
		// Options Dialog
		
	
		/// <summary>
		/// Title of the dialog in which genogram options are highlighted and updated.
		/// </summary>
		public const string CONFIG_DIALOG_TITLE   = "Genogram Options";
	
		/// <summary>
		/// Appearance of document and default options in an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_TAB_DEFAULT   = "Default";
	
		/// <summary>
		/// Appearance of tag options in an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_TAB_TAGS   = "Tags";
	
		/// <summary>
		/// Appearance of database field options in an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_TAB_FIELDS   = "Fields";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_PASTE   = "Paste";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_COPY   = "Copy";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_CUT   = "Cut";
	
		/// <summary>
		/// Appearance of a pushbutton in the Tags tab of an interactive dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_DELETE   = "Delete";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_OK   = "OK";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_CANCEL   = "Cancel";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_APPLY   = "Apply";
	
		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_HELP   = "Help";
		
		/// <summary>
		/// Appearance of a pushbutton in the Fields tab of an interactive dialog.
		/// It brings up a Styles dialog.
		/// </summary>
		public const string CONFIG_DIALOG_BUTTON_STYLE   = "Style...";
	
		/// <summary>
		/// Description popping up when the user hovers over a "Revert" dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_REVERT   = "Restore the default genogram shipped with this product.";

		/// <summary>
		/// Description popping up when the user hovers over a "Update" dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_UPDATE   = "Save the current document as your default genogram.";
	
		/// <summary>
		/// Description popping up when the user hovers over a "Standardize" dialog button.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_STANDARDIZE   = "Set the current document options to match your default genogram.";
	
		/// <summary>
		/// Description popping up when the user hovers over "default document" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_DEFAULT_A   = "The default genogram is loaded when you request a new document.";
	
		/// <summary>
		/// Description popping up when the user hovers over "default document" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_DEFAULT_B   = "It contains your preferred tags and fields.";

		/// <summary>
		/// Line 1 of a 2-line description popping up when the user hovers over "tag" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_TAGS_A   = "Tags are small images, placed alongside genogram figures.";
	
		/// <summary>
		/// Line 2 of a 2-line description popping up when the user hovers over "tag" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_TAGS_B   = "You can define up to sixteen tags for any genogram.";

		/// <summary>
		/// Description popping up when the user hovers over "field" options.
		/// </summary>
		public const string CONFIG_DIALOG_EXPLAIN_FIELDS   = "Genogram labels can be linked to fields in a database table.";

		/// <summary>
		/// Field label for a "table" location parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_TABLE   = "Table:";
	
		/// <summary>
		/// Field label for a "field" location parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_FIELDNAME   = "Field name:";
	
		/// <summary>
		/// Field label for an "image" parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_IMAGE   = "Image:";
	
		/// <summary>
		/// Field label for a "name" parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_NAME   = "Name:";
	
		/// <summary>
		/// Field label for a "text" parameter in a dialog.
		/// </summary>
		public const string CONFIG_DIALOG_LABEL_TEXT   = "Text:";
	
		/// <summary>
		/// Group label, located above a group of tag-specific commands.
		/// </summary>
		public const string CONFIG_DIALOG_GROUP_TAGS   = "Tags";
		
		/// <summary>
		/// Group label, located above a group of clipboard commands.
		/// </summary>
		public const string CONFIG_DIALOG_GROUP_CLIPBOARD   = "Clipboard";

		
		// Style Dialog

	
		/// <summary>
		/// Title of the dialog in which fonts, shades, and other appearance
		/// properties of a database field in a genogram are changed.
		/// </summary>
		public const string STYLE_DIALOG_TITLE   = "Field style - ";
	
		/// <summary>
		/// Appearance of the "Hide" font attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_HIDE   = "Hide";
	
		/// <summary>
		/// Appearance of the "Bold" font attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_BOLD   = "Bold";
	
		/// <summary>
		/// Appearance of the "Italic" font attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_ITALIC   = "Italic";
	
		/// <summary>
		/// Appearance of the "Blend" color attribute checkbox in the Style dialog.
		/// </summary>
		public const string STYLE_DIALOG_BLEND   = "Blend";

		/// <summary>
		/// Appearance of a standard dialog button.
		/// </summary>
		public const string STYLE_DIALOG_OK   = "OK";
	
		/// <summary>
		/// Appearance of a standard dialog button in a standard dialog.
		/// </summary>
		public const string STYLE_DIALOG_CANCEL   = "Cancel";


		/// <summary>
		/// Remove the ampersand character from a string, used for labeling menu items.
		/// </summary>
		public static string removeAmpersand(string s)
	 {
	  // Only the first ampersand is located, so a label with two markers keeps the second one. For
	  // example, "Cu&t" becomes "Cut", but "A&B&C" becomes "AB&C". A doubled "&&", which Windows
	  // Forms shows as a literal ampersand, also loses just one character, so "Save && Exit"
	  // becomes "Save & Exit". A null argument fails here, because IndexOf is called on it before
	  // any check.
	  int amp = s.IndexOf('&');
	  // IndexOf returns -1 when there is no ampersand, and the string is then returned unchanged.
	  // An empty string also takes this path and comes back empty.
	  if (amp >= 0) {
		// The label is rebuilt from the text before the marker and the text after it, so only the
		// marker itself is dropped. For "&Print..." the marker is at 0, the left part is empty and
		// the result is "Print...". For "Cop&y Image" the marker is at 3, giving "Cop" + "y
		// Image". When the marker is the last character, amp + 1 equals the length and the right
		// part is expected to be empty, so "Copy&" yields "Copy".
		s = com.zallatix.util.GStringUtil.substring(s, 0, amp) + com.zallatix.util.GStringUtil.substring(s, amp + 1);
	  }
	  // The input parameter is reassigned rather than modified in place, so callers keep their
	  // original label with its marker for the menu, and use the returned copy where the shortcut
	  // marker must not appear, such as captions or message text.
	  return s;
	 }	
	}
}
