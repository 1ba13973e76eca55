/*
 * Defines integer codes for many option families (bars, buttons, colors, keys, menus, styles and
 * more) and turns the embedded RESOURCES text into an array of Record objects. getRecords wraps
 * RESOURCES in a Blob and reads a stream of integer tags from it. For each tag it either starts a
 * new Record or fills one field of the current Record, until a negative tag ends the stream.
 * Records are gathered in a GVector in stream order and copied out to an array, and any exception
 * makes the whole result null. Record's own constants alias codes from the outer class, so record
 * values are read against these same numbers.
 */
using System;
using com.zallatix.blob;
using com.zallatix.util;

namespace com.zallatix.client {

/// <summary>
/// The class is abstract and has only a non-public constructor, so its constants, the static
/// getRecords and the nested Record type are reached without an instance. Within each family the
/// constants are sorted alphabetically, not by value, so check the numbers rather than the order
/// before adding one.
/// </summary>
public abstract class Framework {

	// INDEX

	public const int ALCOHOLIC_MAX = 3; // VALUE OPTION ////////////////////////////
	/// <summary>
	/// In each family the *_MAX constant equals the largest value in it; here that is 3, the value
	/// of RECOVERING. The ALCOHOLIC codes shown start at 2, so no ALCOHOLIC constant has the value
	/// 1.
	/// </summary>
	public const int ALCOHOLIC_RECOVERING = 3;
	public const int ALCOHOLIC_SUSPECTED = 2;

	/// <summary>
	/// Left is 1 and right is 2, and ALIGNMENT_MAX repeats the right value.
	/// </summary>
	public const int ALIGNMENT_LEFT = 1; // VALUE OPTION ////////////////////////////
	public const int ALIGNMENT_MAX = 2;
	public const int ALIGNMENT_RIGHT = 2;

	/// <summary>
	/// The positive BAR codes run from 1 to 8, and BAR_MAX covers only those. The three negative
	/// codes (TASKS −1, TOOLS −2, EDIT −3) lie outside that range. Record aliases them as
	/// ACTION_PARENT, TOOL_PARENT and EDIT_PARENT.
	/// </summary>
	public const int BAR_CHILD = 4; // SIGN ////////////////////////////
	public const int BAR_EDIT = -3;
	public const int BAR_FAMILY = 5;
	public const int BAR_FAMILYTAG = 6;
	public const int BAR_FIGURE = 1;
	public const int BAR_HOUSEHOLD = 8;
	public const int BAR_LABEL = 7;
	public const int BAR_MAX = 8;
	public const int BAR_PARENT = 3;
	public const int BAR_RELATIONSHIP = 2;
	public const int BAR_TASKS = -1;
	public const int BAR_TOOLS = -2;

	/// <summary>
	/// Button codes run up to BUTTON_MAX 92 in blocks: task 1–15, tool 16–21, edit 22, then figure,
	/// relationship, parent, family, family tag, child, label and household. Several blocks match
	/// their value family at a fixed offset: FIGURE + 22 (MALE 1 → 23, SECRET 6 → 28), CUSTOM + 38
	/// (A 1 → 39, P 16 → 54), FAMILYSTYLE + 73 (DOTTED 1 → 74, AFFAIR 3 → 76) and CHILDSTYLE + 80
	/// (DOTTED 1 → 81). Check both sides before renumbering either one.
	/// </summary>
	public const int BUTTON_CHILD_ = 86; // STYLE OPTION ////////////////////////////
	public const int BUTTON_CHILD_DOTTED = 81;
	public const int BUTTON_CHILD_SOLIDANDDOTTED = 82;
	public const int BUTTON_EDIT = 22;
	public const int BUTTON_FAMILYSTYLE_AFFAIR = 76;
	public const int BUTTON_FAMILYSTYLE_DOTTED = 74;
	public const int BUTTON_FAMILYSTYLE_SOLID = 73;
	public const int BUTTON_FAMILYSTYLE_SOLIDANDDOTTED = 75;
	public const int BUTTON_FAMILYTAG_DIVORCE = 78;
	public const int BUTTON_FAMILYTAG_DIVORCEANDRECONCILIATION = 80;
	public const int BUTTON_FAMILYTAG_RECONCILIATION = 79;
	public const int BUTTON_FAMILYTAG_SEPARATION = 77;
	/// <summary>
	/// The figure marker buttons follow the same pattern against their value families.
	/// SEXUALORIENTATION + 30 gives GAY 1 → HOMOSEXUAL 31 and BI 2 → 32. TRANSGENDER + 32 gives F2M
	/// 1 → 33 and M2F 2 → 34. ALCOHOLIC + 35 gives SUSPECTED 2 → 37 and RECOVERING 3 → 38.
	/// </summary>
	public const int BUTTON_FIGURE_ALCOHOLIC = 36;
	public const int BUTTON_FIGURE_BISEXUAL = 32;
	public const int BUTTON_FIGURE_CUSTOM_A = 39;
	public const int BUTTON_FIGURE_CUSTOM_B = 40;
	public const int BUTTON_FIGURE_CUSTOM_C = 41;
	public const int BUTTON_FIGURE_CUSTOM_D = 42;
	public const int BUTTON_FIGURE_CUSTOM_E = 43;
	public const int BUTTON_FIGURE_CUSTOM_F = 44;
	public const int BUTTON_FIGURE_CUSTOM_G = 45;
	public const int BUTTON_FIGURE_CUSTOM_H = 46;
	public const int BUTTON_FIGURE_CUSTOM_I = 47;
	public const int BUTTON_FIGURE_CUSTOM_J = 48;
	public const int BUTTON_FIGURE_CUSTOM_K = 49;
	public const int BUTTON_FIGURE_CUSTOM_L = 50;
	public const int BUTTON_FIGURE_CUSTOM_M = 51;
	public const int BUTTON_FIGURE_CUSTOM_N = 52;
	public const int BUTTON_FIGURE_CUSTOM_O = 53;
	public const int BUTTON_FIGURE_CUSTOM_P = 54;
	public const int BUTTON_FIGURE_DEAD = 30;
	public const int BUTTON_FIGURE_DISTURBED = 35;
	public const int BUTTON_FIGURE_F2M = 33;
	public const int BUTTON_FIGURE_FEMALE = 24;
	public const int BUTTON_FIGURE_HOMOSEXUAL = 31;
	public const int BUTTON_FIGURE_IP = 29;
	public const int BUTTON_FIGURE_M2F = 34;
	public const int BUTTON_FIGURE_MALE = 23;
	public const int BUTTON_FIGURE_PET = 27;
	public const int BUTTON_FIGURE_PREGNANCY = 25;
	public const int BUTTON_FIGURE_RECOVERING = 38;
	public const int BUTTON_FIGURE_SECRET = 28;
	public const int BUTTON_FIGURE_SUSPECTED = 37;
	public const int BUTTON_FIGURE_THERAPIST = 26;
	public const int BUTTON_HOUSEHOLD_DOTTED = 91;
	public const int BUTTON_HOUSEHOLD_SOLID = 92;
	public const int BUTTON_LABEL_BOLD = 87;
	public const int BUTTON_LABEL_ITALIC = 88;
	public const int BUTTON_LABEL_LEFT = 89;
	public const int BUTTON_LABEL_RIGHT = 90;
	public const int BUTTON_MAX = 92;
	/// <summary>
	/// PARENTSTYLE_DOUBLE 1 plus 71 gives 72, while SOLID sits at the offset 71 itself, which a
	/// parent style value of 0 would produce.
	/// </summary>
	public const int BUTTON_PARENTSTYLE_DOUBLE = 72;
	public const int BUTTON_PARENTSTYLE_SOLID = 71;
	public const int BUTTON_RELATIONSHIP_ADOPTED = 63;
	public const int BUTTON_RELATIONSHIP_CONFLICT = 59;
	public const int BUTTON_RELATIONSHIP_CUT = 61;
	public const int BUTTON_RELATIONSHIP_DOTTED = 56;
	public const int BUTTON_RELATIONSHIP_DOUBLE = 57;
	public const int BUTTON_RELATIONSHIP_LEFT = 65;
	public const int BUTTON_RELATIONSHIP_LEFT_DOUBLE = 69;
	public const int BUTTON_RELATIONSHIP_LEFT_HOLLOW = 67;
	public const int BUTTON_RELATIONSHIP_REPAIRED = 62;
	public const int BUTTON_RELATIONSHIP_RIGHT = 66;
	public const int BUTTON_RELATIONSHIP_RIGHT_DOUBLE = 70;
	public const int BUTTON_RELATIONSHIP_RIGHT_HOLLOW = 68;
	public const int BUTTON_RELATIONSHIP_ROUGH = 60;
	public const int BUTTON_RELATIONSHIP_SINGLE = 55;
	public const int BUTTON_RELATIONSHIP_SPIRITUAL = 64;
	public const int BUTTON_RELATIONSHIP_TRIPLE = 58;
	/// <summary>
	/// The task buttons hold codes 1–15 and the tool buttons 16–21, so every BUTTON code below 22
	/// falls in one of these two blocks.
	/// </summary>
	public const int BUTTON_TASK_CENTER = 10;
	public const int BUTTON_TASK_ERASE = 12;
	public const int BUTTON_TASK_EXPORT = 5;
	public const int BUTTON_TASK_FORMAT = 11;
	public const int BUTTON_TASK_IMPORT = 4;
	public const int BUTTON_TASK_NEW = 1;
	public const int BUTTON_TASK_NO_ZOOM = 14;
	public const int BUTTON_TASK_OPEN = 2;
	public const int BUTTON_TASK_PRINT = 7;
	public const int BUTTON_TASK_REDO = 9;
	public const int BUTTON_TASK_SAVE = 3;
	public const int BUTTON_TASK_SNAPSHOT = 6;
	public const int BUTTON_TASK_UNDO = 8;
	public const int BUTTON_TASK_ZOOM_IN = 13;
	public const int BUTTON_TASK_ZOOM_OUT = 15;
	public const int BUTTON_TOOL_FAMILYTAG = 20;
	public const int BUTTON_TOOL_FIGURE = 17;
	public const int BUTTON_TOOL_HOUSEHOLD = 19;
	public const int BUTTON_TOOL_LABEL = 21;
	public const int BUTTON_TOOL_RELATIONSHIP = 18;
	public const int BUTTON_TOOL_SELECTION = 16;

	/// <summary>
	/// SINGLE is 1 and DOUBLE is 2, and CHILDCULTURE_MAX equals DOUBLE.
	/// </summary>
	public const int CHILDCULTURE_DOUBLE = 2; // VALUE OPTION ////////////////////////////
	public const int CHILDCULTURE_MAX = 2;
	public const int CHILDCULTURE_SINGLE = 1;

	/// <summary>
	/// Only two child styles are numbered, 1 and 2. BUTTON_CHILD_DOTTED and
	/// BUTTON_CHILD_SOLIDANDDOTTED are these values plus 80.
	/// </summary>
	public const int CHILDSTYLE_DOTTED = 1; // STYLE OPTION ////////////////////////////
	public const int CHILDSTYLE_MAX = 2;
	public const int CHILDSTYLE_SOLIDANDDOTTED = 2;

	/// <summary>
	/// Codes 0 to 9 name plain colors, and WHITE is 0, so an int field left at its default of 0
	/// equals COLOR_WHITE. Codes 10 to 12 (PREVIEW, SHADE, SELECTION) follow them. COLOR_MAX is 12,
	/// so a table indexed by color needs 13 entries, 0 through 12.
	/// </summary>
	public const int COLOR_BLACK = 1; // COLOR VALUE ////////////////////////////
	public const int COLOR_BLUE = 2;
	public const int COLOR_BROWN = 3;
	public const int COLOR_GREEN = 4;
	public const int COLOR_MAGENTA = 5;
	public const int COLOR_MAX = 12;
	public const int COLOR_ORANGE = 6;
	public const int COLOR_PINK = 7;
	public const int COLOR_PREVIEW = 10;
	public const int COLOR_RED = 8;
	public const int COLOR_SELECTION = 12;
	public const int COLOR_SHADE = 11;
	public const int COLOR_WHITE = 0;
	public const int COLOR_YELLOW = 9;

	/// <summary>
	/// There are three cursor kinds, 1 to 3, and CURSOR_MAX equals WAIT.
	/// </summary>
	public const int CURSOR_INSERT = 2; // CURSOR TYPE ////////////////////////////
	public const int CURSOR_MAX = 3;
	public const int CURSOR_SELECT = 1;
	public const int CURSOR_WAIT = 3;

	/// <summary>
	/// A to P run from 1 to 16 with no gaps, so CUSTOM_MAX 16 is also the count. The matching
	/// KEY_CUSTOM codes do not keep a single offset. A–D are 27–30, then KEY_FAMILYTAG 31 and
	/// KEY_ORIENTATION 32 come between, so E–P are 33–44 (E is 33, not 31).
	/// </summary>
	public const int CUSTOM_A = 1; // STYLE OPTION ////////////////////////////
	public const int CUSTOM_B = 2;
	public const int CUSTOM_C = 3;
	public const int CUSTOM_D = 4;
	public const int CUSTOM_E = 5;
	public const int CUSTOM_F = 6;
	public const int CUSTOM_G = 7;
	public const int CUSTOM_H = 8;
	public const int CUSTOM_I = 9;
	public const int CUSTOM_J = 10;
	public const int CUSTOM_K = 11;
	public const int CUSTOM_L = 12;
	public const int CUSTOM_M = 13;
	public const int CUSTOM_MAX = 16;
	public const int CUSTOM_N = 14;
	public const int CUSTOM_O = 15;
	public const int CUSTOM_P = 16;

	/// <summary>
	/// The four drawing modes are numbered 1 to 4, and DRAW_MAX equals VIDEO_ONLY.
	/// </summary>
	public const int DRAW_MAX = 4; // DRAWING TYPE ////////////////////////////
	public const int DRAW_NORMAL = 1;
	public const int DRAW_VIDEO_ONLY = 4;
	public const int DRAW_XOR = 2;
	public const int DRAW_XOR_VIDEO_ONLY = 3;

	/// <summary>
	/// Element indexes run from 1 to 9 with no gaps, and ELEMENT_MAX 9 is HOUSEHOLD.
	/// </summary>
	public const int ELEMENT_CHILDBAR = 7; // ELEMENT INDEX ////////////////////////////
	public const int ELEMENT_FAMILYBAR = 6;
	public const int ELEMENT_FAMILYTAG = 8;
	public const int ELEMENT_FIGURE = 1;
	public const int ELEMENT_FIGURETAG = 4;
	public const int ELEMENT_HOUSEHOLD = 9;
	public const int ELEMENT_LABEL = 2;
	public const int ELEMENT_MAX = 9;
	public const int ELEMENT_PARENTBAR = 5;
	public const int ELEMENT_RELATIONSHIP = 3;

	/// <summary>
	/// The values are 1 to 3, and no FAMILYSTYLE constant has the value 0. In the button block,
	/// SOLID sits at 73, one below DOTTED's 74.
	/// </summary>
	public const int FAMILYSTYLE_AFFAIR = 3; // STYLE OPTION ////////////////////////////
	public const int FAMILYSTYLE_DOTTED = 1;
	public const int FAMILYSTYLE_MAX = 3;
	public const int FAMILYSTYLE_SOLIDANDDOTTED = 2;

	/// <summary>
	/// The values are 1 to 4. The two base tags are 1 and 2, and their reconciliation forms are 3
	/// and 4. So for 3 or 4, subtracting 2 gives the base tag: 3 → SEPARATION 1 and 4 → DIVORCE 2.
	/// </summary>
	public const int FAMILYTAG_DIVORCE = 2; // FAMILY TAG VALUE ////////////////////////////
	public const int FAMILYTAG_DIVORCE_RECONCILIATION = 4;
	public const int FAMILYTAG_MAX = 4;
	public const int FAMILYTAG_SEPARATION = 1;
	public const int FAMILYTAG_SEPARATION_RECONCILIATION = 3;

	/// <summary>
	/// These are single bits (1, 2, 4, 8), so any set of them ORs into one distinct mask, unlike
	/// the sequential families. FIELDINIT_MAX 8 is the highest bit, not the highest combined value.
	/// For example, HIDE | BOLD = 1 | 4 = 5, and all four together give 15.
	/// </summary>
	public const int FIELDINIT_BLEND = 2; // FIELD INIT MASK ////////////////////////////
	public const int FIELDINIT_BOLD = 4;
	public const int FIELDINIT_HIDE = 1;
	public const int FIELDINIT_ITALIC = 8;
	public const int FIELDINIT_MAX = 8;

	/// <summary>
	/// The sizes grow with the number, from TINY 1 to LARGE 4, with STANDARD at 3.
	/// </summary>
	public const int FIGURESIZE_LARGE = 4; // FIGURE SIZE ////////////////////////////
	public const int FIGURESIZE_MAX = 4;
	public const int FIGURESIZE_SMALL = 2;
	public const int FIGURESIZE_STANDARD = 3;
	public const int FIGURESIZE_TINY = 1;

	/// <summary>
	/// Figure values run from 1 to 6, and each plus 22 gives its BUTTON_FIGURE code.
	/// </summary>
	public const int FIGURE_FEMALE = 2; // FIGURE VALUE ////////////////////////////
	public const int FIGURE_MALE = 1;
	public const int FIGURE_MAX = 6;
	public const int FIGURE_PET = 5;
	public const int FIGURE_PREGNANCY = 3;
	public const int FIGURE_SECRET = 6;
	public const int FIGURE_THERAPIST = 4;

	/// <summary>
	/// There are three faces, numbered 1 to 3.
	/// </summary>
	public const int FONTFACE_MAX = 3; // FONT TYPE ////////////////////////////
	public const int FONTFACE_MONOSPACED = 1;
	public const int FONTFACE_SANS_SERIF = 2;
	public const int FONTFACE_SERIF = 3;

	/// <summary>
	/// Unlike most families, this one starts at 0: SMALL 0, STANDARD 1, LARGE 2, BANNER 3. So a
	/// zero value here is a valid size, not an unset one.
	/// </summary>
	public const int FONTSIZE_BANNER = 3; // FONT SIZE ////////////////////////////
	public const int FONTSIZE_LARGE = 2;
	public const int FONTSIZE_MAX = 3;
	public const int FONTSIZE_SMALL = 0;
	public const int FONTSIZE_STANDARD = 1;

	/// <summary>
	/// This family also starts at 0, with PLAIN. BOLD is 1, ITALIC is 2, and FONTSTYLE_MAX is 2.
	/// </summary>
	public const int FONTSTYLE_BOLD = 1; // EFFECTS OPTION ////////////////////////////
	public const int FONTSTYLE_ITALIC = 2;
	public const int FONTSTYLE_MAX = 2;
	public const int FONTSTYLE_PLAIN = 0;

	/// <summary>
	/// There is one group number for each of the other 36 constant families in this class. They run
	/// from 1 to 36 with no gaps, but not in alphabetical order (INIT is 1, RELATIONSHIPCUT is 36).
	/// Record's GROUP_MENU_ITEM and GROUP_BUTTON_ITEM alias MENU 18 and BUTTON 20.
	/// </summary>
	public const int GROUP_ALCOHOLIC = 10; // INITIALIZATION GROUP ////////////////////////////
	public const int GROUP_ALIGNMENT = 9;
	public const int GROUP_BAR = 19;
	public const int GROUP_BUTTON = 20;
	public const int GROUP_CHILDCULTURE = 34;
	public const int GROUP_CHILDSTYLE = 7;
	public const int GROUP_COLOR = 2;
	public const int GROUP_CURSOR = 23;
	public const int GROUP_CUSTOM = 17;
	public const int GROUP_DRAW = 25;
	public const int GROUP_ELEMENT = 28;
	public const int GROUP_FAMILYSTYLE = 6;
	public const int GROUP_FAMILYTAG = 12;
	public const int GROUP_FIELDINIT = 30;
	public const int GROUP_FIGURE = 4;
	public const int GROUP_FIGURESIZE = 15;
	public const int GROUP_FONTFACE = 13;
	public const int GROUP_FONTSIZE = 14;
	public const int GROUP_FONTSTYLE = 8;
	public const int GROUP_INIT = 1;
	public const int GROUP_KEY = 16;
	public const int GROUP_KEYBOARD = 21;
	public const int GROUP_MENU = 18;
	public const int GROUP_MOUSE = 22;
	public const int GROUP_ORIENTATION = 29;
	public const int GROUP_PAINT = 27;
	public const int GROUP_PARENTSTYLE = 5;
	public const int GROUP_PEN = 24;
	public const int GROUP_RELATIONSHIP = 11;
	public const int GROUP_RELATIONSHIPARROW = 33;
	public const int GROUP_RELATIONSHIPCUT = 36;
	public const int GROUP_SEXUALORIENTATION = 31;
	public const int GROUP_TABLE = 26;
	public const int GROUP_TRANSGENDER = 32;
	public const int GROUP_TWIN = 35;
	public const int GROUP_VALUE = 3;
	/// <summary>
	/// The group of the records that give the label font sizes.
	/// </summary>
	public const int DEFAULT_LABEL_SIZE = GROUP_FONTSIZE;

	/// <summary>
	/// There are two initializers: MENU_SEPARATOR 1 and BUTTON_SEPARATOR 2. Record aliases them as
	/// INIT_SEPARATOR and INIT_SPACER.
	/// </summary>
	public const int INIT_BUTTON_SEPARATOR = 2; // ITEM INITIALIZER ////////////////////////////
	public const int INIT_MAX = 2;
	public const int INIT_MENU_SEPARATOR = 1;

	/// <summary>
	/// There are five keys, 1 to 5, and KEYBOARD_MAX equals ESCAPE.
	/// </summary>
	public const int KEYBOARD_DOWN = 4; // KEY VALUE ////////////////////////////
	public const int KEYBOARD_ESCAPE = 5;
	public const int KEYBOARD_LEFT = 1;
	public const int KEYBOARD_MAX = 5;
	public const int KEYBOARD_RIGHT = 2;
	public const int KEYBOARD_UP = 3;

	/// <summary>
	/// Selector codes run from 1 to 51, each number used exactly once, and KEY_MAX 51 is HOUSEHOLD.
	/// The custom keys are split into two runs, 27–30 and 33–44.
	/// </summary>
	public const int KEY_ALCOHOLIC = 21; // SPECIAL KEY SELECTOR ////////////////////////////
	public const int KEY_ALIGNMENT = 14;
	public const int KEY_BLEND = 12;
	public const int KEY_CHILDSTYLE = 5;
	public const int KEY_CHILD_CULTURE = 47;
	public const int KEY_CUSTOM_A = 27;
	public const int KEY_CUSTOM_B = 28;
	public const int KEY_CUSTOM_C = 29;
	public const int KEY_CUSTOM_D = 30;
	public const int KEY_CUSTOM_E = 33;
	public const int KEY_CUSTOM_F = 34;
	public const int KEY_CUSTOM_G = 35;
	public const int KEY_CUSTOM_H = 36;
	public const int KEY_CUSTOM_I = 37;
	public const int KEY_CUSTOM_J = 38;
	public const int KEY_CUSTOM_K = 39;
	public const int KEY_CUSTOM_L = 40;
	public const int KEY_CUSTOM_M = 41;
	public const int KEY_CUSTOM_N = 42;
	public const int KEY_CUSTOM_O = 43;
	public const int KEY_CUSTOM_P = 44;
	public const int KEY_DEAD = 17;
	public const int KEY_DISTURBED = 20;
	public const int KEY_DRAW = 1;
	public const int KEY_EMPHASIZE = 2;
	public const int KEY_FAMILYSTYLE = 4;
	public const int KEY_FAMILYTAG = 31;
	public const int KEY_FIGURE = 15;
	public const int KEY_FIGURESIZE = 16;
	public const int KEY_FILLCOLOR = 7;
	public const int KEY_FONTCOLOR = 11;
	public const int KEY_FONTFACE = 8;
	public const int KEY_FONTSIZE = 9;
	public const int KEY_FONTSTYLE = 10;
	public const int KEY_HIDE = 13;
	public const int KEY_HOMOSEXUAL = 18;
	public const int KEY_HOUSEHOLD = 51;
	public const int KEY_INDEX_PERSON = 19;
	public const int KEY_LOCKED = 45;
	public const int KEY_MAX = 51;
	public const int KEY_ORIENTATION = 32;
	public const int KEY_PARENTSTYLE = 3;
	public const int KEY_PENCOLOR = 6;
	public const int KEY_RELATIONSHIP = 22;
	public const int KEY_RELATIONSHIP_CONFLICT = 23;
	public const int KEY_RELATIONSHIP_CUT = 24;
	public const int KEY_RELATIONSHIP_LEFT = 25;
	public const int KEY_RELATIONSHIP_RIGHT = 26;
	public const int KEY_REMISSION = 50;
	public const int KEY_SUSPECTED = 49;
	public const int KEY_TRANSGENDER = 46;
	public const int KEY_TWIN = 48;

	/// <summary>
	/// Each menu title has a code just below those of its items. FILE 1 has items 2–12, EDIT 13 has
	/// 14–24, VIEW 25 has 26–29, PEN 30 has 31–34, TEXT 35 has 36–42 and HELP 43 has 44–46. So a
	/// title's items run from its code + 1 up to the next title's code − 1 (EDIT: 14 to 24). The
	/// last menu ends at MENU_MAX 46.
	/// </summary>
	public const int MENU_EDIT = 13; // MENU TITLE & ITEM ////////////////////////////
	public const int MENU_EDIT_ALIGN_COLUMN = 22;
	public const int MENU_EDIT_ALIGN_ROW = 21;
	public const int MENU_EDIT_COPY = 17;
	public const int MENU_EDIT_CUT = 16;
	public const int MENU_EDIT_DELETE = 19;
	public const int MENU_EDIT_FORMAT = 23;
	public const int MENU_EDIT_PASTE = 18;
	public const int MENU_EDIT_REDO = 15;
	public const int MENU_EDIT_SELECT_ALL = 20;
	public const int MENU_EDIT_SNAPSHOT = 24;
	public const int MENU_EDIT_UNDO = 14;
	public const int MENU_FILE = 1;
	public const int MENU_FILE_CONFIGURE = 9;
	public const int MENU_FILE_EXIT = 12;
	public const int MENU_FILE_EXPORT = 7;
	public const int MENU_FILE_IMPORT = 6;
	public const int MENU_FILE_NEW = 2;
	public const int MENU_FILE_OPEN = 3;
	public const int MENU_FILE_PAGE_SETUP = 10;
	public const int MENU_FILE_PRINT = 11;
	public const int MENU_FILE_SAMPLE = 8;
	public const int MENU_FILE_SAVE = 4;
	public const int MENU_FILE_SAVE_AS = 5;
	public const int MENU_FILL_COLOR = 33;
	public const int MENU_HELP = 43;
	public const int MENU_HELP_ABOUT = 46;
	public const int MENU_HELP_TOPICS = 44;
	public const int MENU_HELP_TUTORIAL = 45;
	public const int MENU_MAX = 46;
	public const int MENU_PEN = 30;
	public const int MENU_PEN_COLOR = 32;
	public const int MENU_PEN_EMPHASIZE = 31;
	public const int MENU_PEN_FIGURESIZE = 34;
	public const int MENU_TEXT = 35;
	public const int MENU_TEXT_BLEND = 40;
	public const int MENU_TEXT_COLOR = 39;
	public const int MENU_TEXT_FONT = 36;
	public const int MENU_TEXT_HIDE = 41;
	public const int MENU_TEXT_LINK = 42;
	public const int MENU_TEXT_SIZE = 37;
	public const int MENU_TEXT_STYLE = 38;
	public const int MENU_VIEW = 25;
	public const int MENU_VIEW_CENTER = 29;
	public const int MENU_VIEW_NO_ZOOM = 27;
	public const int MENU_VIEW_ZOOM_IN = 26;
	public const int MENU_VIEW_ZOOM_OUT = 28;

	/// <summary>
	/// Mouse actions run from 1 to 7. The press variants (plain 2, EXTEND 3, TOGGLE 4, RIGHT 5) sit
	/// between MOVE 1 and DRAG 6, and MOUSE_MAX is UP 7.
	/// </summary>
	public const int MOUSE_DOWN = 2; // ACTION VALUE ////////////////////////////
	public const int MOUSE_DOWN_EXTEND = 3;
	public const int MOUSE_DOWN_RIGHT = 5;
	public const int MOUSE_DOWN_TOGGLE = 4;
	public const int MOUSE_DRAG = 6;
	public const int MOUSE_MAX = 7;
	public const int MOUSE_MOVE = 1;
	public const int MOUSE_UP = 7;

	/// <summary>
	/// Compass points are numbered row by row over a 3×3 grid starting at NW: NW 1, N 2, NE 3, W 4,
	/// CENTER 5, E 6, SW 7, S 8, SE 9. So row = (v − 1) / 3 and column = (v − 1) % 3. SE 9 gives
	/// row 2, column 2, and CENTER 5 gives row 1, column 1.
	/// </summary>
	public const int ORIENTATION_CENTER = 5; // ORIENTATION TYPE ////////////////////////////
	public const int ORIENTATION_E = 6;
	public const int ORIENTATION_MAX = 9;
	public const int ORIENTATION_N = 2;
	public const int ORIENTATION_NE = 3;
	public const int ORIENTATION_NW = 1;
	public const int ORIENTATION_S = 8;
	public const int ORIENTATION_SE = 9;
	public const int ORIENTATION_SW = 7;
	public const int ORIENTATION_W = 4;

	/// <summary>
	/// Layer codes run from 1 to 7 with no gaps, and PAINT_MAX is XOR.
	/// </summary>
	public const int PAINT_FAMILIES = 4; // PAINT LAYER ////////////////////////////
	public const int PAINT_FIGURES = 2;
	public const int PAINT_FIGURE_TAGS = 3;
	public const int PAINT_MAX = 7;
	public const int PAINT_RELATIONSHIPS = 1;
	public const int PAINT_TEXT_BLEND = 5;
	public const int PAINT_TEXT_OVER = 6;
	public const int PAINT_XOR = 7;

	/// <summary>
	/// Only DOUBLE is defined, so the range is 1 to PARENTSTYLE_MAX, which is also 1.
	/// </summary>
	public const int PARENTSTYLE_DOUBLE = 1; // STYLE OPTION ////////////////////////////
	public const int PARENTSTYLE_MAX = 1;

	/// <summary>
	/// The pen codes 1 to 6 are separate from the COLOR codes. Both families have PREVIEW, SHADE
	/// and SELECTION, but with different numbers (PREVIEW is 2 here and 10 in COLOR), so a value
	/// from one family cannot stand in for the other.
	/// </summary>
	public const int PEN_CLEAR = 4; // COLOR VALUE ////////////////////////////
	public const int PEN_MARGIN = 5;
	public const int PEN_MAX = 6;
	public const int PEN_PREVIEW = 2;
	public const int PEN_SELECTION = 6;
	public const int PEN_SHADE = 3;
	public const int PEN_STANDARD = 1;

	/// <summary>
	/// There are three arrowhead kinds, 1 to 3, from SOLID to DOUBLE.
	/// </summary>
	public const int RELATIONSHIPARROW_DOUBLE = 3; // PARAMETER ////////////////////////////
	public const int RELATIONSHIPARROW_HOLLOW = 2;
	public const int RELATIONSHIPARROW_MAX = 3;
	public const int RELATIONSHIPARROW_SOLID = 1;

	/// <summary>
	/// YES is 1 and REPAIRED is 2, and RELATIONSHIPCUT_MAX equals REPAIRED.
	/// </summary>
	public const int RELATIONSHIPCUT_MAX = 2; // VALUE OPTION ////////////////////////////
	public const int RELATIONSHIPCUT_REPAIRED = 2;
	public const int RELATIONSHIPCUT_YES = 1;

	/// <summary>
	/// Relationship types run from 1 to 7 with no gaps, and RELATIONSHIP_MAX equals SPIRITUAL. The
	/// BUTTON_RELATIONSHIP codes 55–64 do not follow these at one offset: DOUBLE is 2 but its
	/// button is 57, and DOTTED is 5 but its button is 56.
	/// </summary>
	public const int RELATIONSHIP_ADOPTED = 6; // RELATIONSHIP TYPE ////////////////////////////
	public const int RELATIONSHIP_DOTTED = 5;
	public const int RELATIONSHIP_DOUBLE = 2;
	public const int RELATIONSHIP_MAX = 7;
	public const int RELATIONSHIP_ROUGH = 4;
	public const int RELATIONSHIP_SINGLE = 1;
	public const int RELATIONSHIP_SPIRITUAL = 7;
	public const int RELATIONSHIP_TRIPLE = 3;

	/// <summary>
	/// GAY is 1 and BI is 2; adding 30 gives the HOMOSEXUAL and BISEXUAL button codes.
	/// </summary>
	public const int SEXUALORIENTATION_BI = 2; // VALUE OPTION ////////////////////////////
	public const int SEXUALORIENTATION_GAY = 1;
	public const int SEXUALORIENTATION_MAX = 2;

	/// <summary>
	/// DOC 1 through HOME 4 fall within 1 to TABLE_MAX. LABEL is −1, outside that range.
	/// </summary>
	public const int TABLE_DOC = 1; // TABLE INDEX ////////////////////////////
	public const int TABLE_FAMILY = 3;
	public const int TABLE_FIGURE = 2;
	public const int TABLE_HOME = 4;
	public const int TABLE_LABEL = -1;
	public const int TABLE_MAX = 4;

	/// <summary>
	/// F2M is 1 and M2F is 2; adding 32 gives their button codes.
	/// </summary>
	public const int TRANSGENDER_F2M = 1; // VALUE OPTION ////////////////////////////
	public const int TRANSGENDER_M2F = 2;
	public const int TRANSGENDER_MAX = 2;

	/// <summary>
	/// FRATERNAL is 1 and IDENTICAL is 2, and TWIN_MAX equals IDENTICAL.
	/// </summary>
	public const int TWIN_FRATERNAL = 1; // VALUE OPTION ////////////////////////////
	public const int TWIN_IDENTICAL = 2;
	public const int TWIN_MAX = 2;

	/// <summary>
	/// A plain no/yes pair, NO 0 and YES 1, so an int left at its default of 0 equals VALUE_NO.
	/// </summary>
	public const int VALUE_MAX = 1; // NO/YES OPTION ////////////////////////////
	public const int VALUE_NO = 0;
	public const int VALUE_YES = 1;

	// RECORD

	private const int bcolorBlobKey = 7;
	/// <summary>
	/// These keys are the case labels in getRecords, one for each field of Record.
	/// </summary>
	private const int drawBlobKey = 6;
	/// <summary>
	/// The tag values cover 1 to 19 with no gaps. That leaves tag 0 for starting a new Record and
	/// negative tags for ending the stream in getRecords.
	/// </summary>
	private const int fcolorBlobKey = 17;
	private const int groupBlobKey = 18;
	private const int hintBlobKey = 12;
	private const int imageBlobKey = 2;
	private const int indexBlobKey = 5;
	private const int initBlobKey = 16;
	private const int keyBlobKey = 9;
	private const int mackeyBlobKey = 15;
	private const int maxBlobKey = 4;
	private const int parentBlobKey = 14;
	private const int rgbBlobKey = 10;
	private const int subBlobKey = 3;
	private const int subx0BlobKey = 11;
	private const int textBlobKey = 8;
	private const int toggleBlobKey = 19;
	private const int valueBlobKey = 13;
	private const int winkeyBlobKey = 1;

	/// <summary>
	/// This text is handed to new Blob(...) in getRecords, and its content is used only through the
	/// tag stream read there. Any edit must still yield a stream that loop can read to a negative
	/// tag.
	/// </summary>
	private const string RESOURCES = "{un9bQb0MJTjjU31IOC1PG648112WA88W3Lb84PIH3aOjAjI94E0n6IY914eM1LSWMh8eFXg#AOLx5qRjLljtQrodK47wWjEW#qsgNKiMGhsUzY855oxC2dizmfNyx3Hp_Qz_lMxnrQ300#VibuR0NH_oQqlSmCwVG_kT0kYbg1Hf1m8sPb5sHyvOsbW6bgU3QsPDaT4yPR2YrK42DpuOXPLCFIwImWEnhMBDxinIwCJ9Ro6GGeRdjMc60pqmuQ9M54SmJiC3ArcFzWY7aXjI4xYJNjMwfeTGQHmdDYbZaBDhi7QWbIrbZeHZkLJpG7immipERQOEQ1MZDs8DCdi0hrMRb66W43BK50iQ9u_J75dk6bgrAQ98bOYcjMPfj9Gcq9eJ3zqnQBjALoi9LJAreM53ivCfaBIdMT6rhK52JaHQa2bYrQKa243gpZcHSim8kAG4R9ELEodq6x9iJiY2LgH33H4bTEYRdzA4RIfsSLQWfuYoKIf5dcI3vpqgNAxydSq81bQrYmqk61a6oZSmT9grMA3wIP6bkmf278xycCLCXE02bAs0PgmH9LiYqMAxT1AiiXMMG7Z3BOKynX1CAShP0ZB9cJCWnZ5CxOHFxP1p1MY57PHFdO9tTc5C#ied0ICkCWv2OqdZ67BwvABwv6B#vEBOUmouvu9nun0cdimfNi4dUpYU#m2s4OHFVP1pFMmyd5CXWHVEI4vdRF3O1m2dJa5i0P1B8Mm2c5CniW52BOXo2MOiWD9MmcCBOJX5imP1B2melERgiW59BOHnYUJZ5ieP1ZwpmsRZjcP2qmi62pNQOSWmyZ6cDGO#J3pM8i0eXn52RYqmu1X58DCxWm2Y6czGO1J3p18CnqmS42B4QOE1X5ADCdXm2Z66V8i9H3J04safXv24sKeXHD_HKlajYJIj6ghSvJ2JVgqLyFpQmYnbqg538AdSn8hc1du0vaC2daHAbCz3NMCTli1oB54UfWqB5ABcf0qM0zymHCh49EUZH4H4G6x2vtX9WBaion9QyYJjGzwCOIKU6qLe8fQKhF7TZKy2T_v1v_hWxlxYJi4S_DfRKzUqY8x0qJ9NGhyiGzQG4bCYMTvRGPXCuXzMuX3oqRIjEjZXn07imV#fhKS#8erwQg8zl87qNaJbpfJCLbEkxsBET3grQQqLN0m65BCrqPWNdenx8MXExdeuIKJlV0d1MkwDnS76cgUNwRSeYpC9YpC9zwbrchE6yI0aNB7_piESItaB6v5S3UWbYANWeQP41mo86eaMaOJqxqXkdZ3oJf4UAbO6MgEzYBTqSrL8NNAXhB5GsWbIZcG6DVTp2V9kE2hhXvZe1n423EuEaOnJ8My4Yf0rDLc45luXRHulQ4p3BuZ3#sHi1VYjb2YNZwyrA2j1HbY4BNtgPWWn3HWKI286vSbE1Irffe2ro07U2nHIu#oF9nwCKeIqp4KZe9NZ_NcGU1D0HqdBQhTQLgtO1welgsRWbhgNgQBEUrRm8bKIVEQY43vlAkNsbfEq3i4dgM6SS2GXIY4EENS7TIyYnoEDYKekC46SsN8L3WmvLGaE4gAh8JGU2FgGncVGXoY8ORH0YbRIHqQoYcKztYX6R4d#mNXu6f2y9jYgGNAhnERqQSlSGSY5gl0b6jC_eyH4WuSDhXybBfleAA2T1ZE3CuBsO176ybeLQ7nkSLpewy49TM0apkGCjaawyBo0wTQqcMegjc#Q5ezp126fCRCoT6YSx8TB9TQPojW9TZFaRsJw6qQ4At4JwcTGkv0WuvH4RgKDCvN8ZoOFnpWmLCyGNWWNSb55NX2nXJ0Yz_908Mfb0WwH1HqYTZiRZ2FX1nZpaya29FfGEKaYwSHOXc91iSXUQaqa6fxfPvxsDPefrKGqed6hJ6CIt5qtCg7Gi56pSHBHdUrgCoWNXR1vsBU95PId1rArmWfHGpKwt4xXuupHNHc6kOamNaotOuDgy9VRMwrNwEvqwKAPlgokH#zB3us15wfesSQz3ilO2klkCoBh1B8ltz#2_m1ggzDWEGttiglOyfDEqAka6nM3HyhKoUlGrlh3W8jfovUYPyvzjZVxordvYMHe_hrrzRjbCsuJ6ujzyMRujEhRvdSu_Z7iyi5_ubAihRVlhCtnTo7zDFIoWTwmolto##XUrhDqhhy_Pg7R2DSngl4mft_pB4F6iXUjgq22EG1X4yiptd7YRxlRT5ClnTwyzSQBQRhT1FCvNPsQwLwP#tv4KHBx9kzEVzdrGQFLnzBFpxdVhxRpN_vIHJutQ67j82neLYhBa43BiDG2Blaz#PrS970YiZpWcR8B1ndYwiocJ07xc1TX57snt_bdo3TgDJPLwcgGoV4HIny31ovFFyiQorp#qrunJKyoylHvzzehzWl9arSdVl_o3#NJXZ_kejMyOn3wb_g2k0MQ1ajG1KAOZ4jQZPxpE7my3VwfCdMrozXFySVKTVoQNJVrgJoncvg0rzM7OJIchLxBcaIxwT9VposMczvcguYQWmkmRsTnt#Ay0ZRwaXXRZK5DR11NeW8Eyf31zNTbVzrCRMoI7qyNt#ExEnB9RIYEWmRulfeIOWuVEVHEVwI#EXxSWLzdDu#WL2yuEbVS08sNk0ZuIxFQDMbA2zU8red#gkGbeL4_N45y0lmS3QK4N_oivi7kEN4baaf_cLTr5AzahQZMTqYDBHVdWfTXAkG4lcNBQglzCZoh6y#0dWpobSq#wwnpkv1gfj6qyqzVE_yMxvsIvJCgOj2y#Ml6x8cRmhlcAqoLdgYA4PuJn7j5Es15Sp3Buyos#RjSJ#wZFlz2zp79kNvHRonpa7tlRDrxZrQRhPXtqlxsT8voDg1MrxjklrSxWj7N2AZsXKu0#dRIyFIiabU9qqKpU8raIeMa_XaOYfN9R9fs2w#EV6NuzsxxTK5jdx9BDF#u_SYf8vOPDj7UkFMucDVqUEZ77fpFnwTlXVmlzNn90W4idIGv8CAe30cM1uN_oMNScIRR_l7_wjtTmRIMARRPHjWdeonfcGzxkF5IbCzP9lDXxn7vT9SvX_5z8ekNbBwvVRCc8l8kMSjeA4wgv8aQJ2FzcLdIyeNtUZpMkrrF##SRQrjziMmDJigNFiZAy6RDZvXMrs9tu4#5ScTE9cAaac0EnKwurjwKY_fjpiUjAIeb#xrjE#fBUnAMeaCARLTBCqMqFOanU#wTjbpFmgwEu58n_M2Dli_gDWMcb#C_pFc8Tie6#HRTYp06sFZk86ThqbtiJR96UI5#IYUP9ZFkKBkBN2if6iAsdVnVf0bIEuGdh7kksxflGhtZFtBVPNFX_6kIWn5zctWtY0Wx#rSS2F6uXNdeQcEIbFWXbCG2tu#MhxjuKJ3bST1#jQbtxEmazljfrUSlx#UYgoD7luJs#Uy_V_Upotl3zwdleMyAgS2u8PTjqhxZck2#lJtrNczrlkFWMwIgRaR_ztb5wMpdYn8gk4LYhRaIYHrS8Wbz5I9gYIsx7jZKvZTC#pC##RppkSDnL#PUkueZ90mSrcNMXKPCPPAjlipbr_2FtkEb#AdJFpynL6ulu6lpuupknMdpv_#P7tZZQDNldJBhfIV8ezFFqxqMbo9cq9w0ZXGOSGXmqmoxipk_gvv67zDFXhAxBNx2QhXbyVIzgBShUTqoIDALDzWpTmjjtPsOnxk2h0h8e9VL258AGb15S5IX0m7Pbql4m0ctlookUgDFK6puA9RETJH_P0mBT0l_L0nLFOxwKg2xDCGdsINf9q_hM6utD8#ZaSFVrRGyI5syZRVtoS#jEm0LzZP7qFPM8lzupzgvmxwdZvTMeVjqcd0#Pxn3mbp#KqLaHa26vda8T9S7I2_9E7hzACFphVw4_zoTDgFxtyRAbbCQLUDv3Py7W24zADe4By3V#gBMd1L8XB7HbEjgKhHD#7pWGU09qBXBqNsfaDMcoIQy9xObdjyWsTc3KLiSMXVn#4tKnz4b9ltkgDahvK26EUlT5T3lsfk8wfIhijPUUyWmsqKc3Y6Q2D8mosZf4Q2u25NdIgfaFPzPyK1Jnhx_eGGl9pki3v64ZFOljY8JMsU1r3su9DsidSp4wXqBI9UP#EJQ9cE2nrntEbKbNxPjo_DVkga3rmFEGOfUAEs2ixYuhbWBXcI4lOK4k9XKu8oODvNHWBpQwK2_q#xPPukRfcpztsqoUwjbFx3rmq6izT7Vg#8AOdhTFhj7d1ygGujPHLlPKLxJt0I#QLgLLfa2JrsNuu2_pTQ6SVpLdqLK8v4#B_2UboW7l3NV3k1FWzDll3#yoTzFosAmJhr_xmYk#mek1la2GtJeNjHJYqPGKgQDQIjfY8tX8LdMj8g8NOHzpsZSC_PISe9EUvbNfqsrxT7vy_fl3Pfs_xQznG7eAQlRZbeO2C65SI7n4Oads0JZPZfnrjY37EdfilEAEhGGOvrfy5kLlhiZEtH8NxTlU7ruJIxi#uhIOesBT1tPxr6pyVtOI3jvejCdFjOMqtN6r7zqCL66E4uI62p4B4g7B4IiCbrVh1gv9rg2T8_ez4yPSQ1zsrLGZcTsT89DruYEqB9xjpQ1NE8KlB#FjQIielVGwx6k#EbgsSHAHaU4367UmcQ1UuMk0ljWJQhjKPlkTiLl495#45kMUxWNZSvkZTcyNmYq#39zumbscvZeCN89d5baUqXhgu6GizVtgAAmfNq1wNmAcRpbLpJgvmr9VmTUy6gzFsVG35QgIw8bJnnA0t6zi7MaN8aykYBlZ9hiqfc6YnSKh4Ennlumhvqf4xHBXjoVhn3EduYjzkFucMhcLcwbcjNz6u328vf6RlAEKT#CWQd1xPdikyN4ZoRN2gDYKIHujgIVxUOuJz0qf#KZ9yRElZC7q_Im9NrDIKs9lq3zrkJUfR6PQM1krG_mhoYa109P4uIwpICeKhnyHGdnD8AFypQmQ0emNyejOn2YbX74uJzJCeDz3nbm0XLpv#L1hPbRwTMxAF_fx_kdLO0eLh5SFhk20ehOdpZO9WcuVT0H5EvnqXWHZ5GUXjXOf3VA8tbltj_iZ#UHD9PBl_RxM89wSmzmRv#z5zKtt30DKOsV3BXJWGXZxuXJ0fNGf6Lh2zy7q3aqRiKLeNXgBVyFGl1Tve1fGeXf07P3oX7QW1ApzjUkZanWxVWcFI3sCdb10tkdtRoi451155UW752KKKE6DXUUCY8bvWUFEacX2VhJrXbaw#D_nVy77Y32Ub1Tlo_ryi2afpiASmG275kmUhe8ZwHFr59NH6PD4YcXGuX_HoU#igbwR3PgPD9CGgHzER_dIvVFvWlzCI70kqsdxfP9Q435DJ3FQyGEIXgDQ4zA0iP33eLRKCYXIXYa91jE5FKIRcTTbN_rVzgNVoxUjBuo_Egn7#3Jy2G10ztObAG21OPX4Z3bTpbx#MNV6HAtAGfVupZWcyq_94p4PXEM9pNM8BinAP#n2PJQiIc_iGsa7ha50BaDbnAPJa5o2ViIMWiGM4ZLo2Y5ocwObiWPXi87ha9c5oYQiIM8iGsq6ha5ABa5zObimOXiO6haD9M8BsnAPJc5oc#ObCgV18uJw069p0Ov1gOD8XMmHwwCgsawYXFDtJipGx0zCqJtqjoebDiWVt5kWb_eVI6u5FncIWPoe0yclQiBDWBdsJyRBoiJpDro#xZVWl9Fqs1#XVssdn2_pYH#jLg6T6XBC0lzr65slaKwjsSkMJtwsVKTRVvzUvPZUjpllRy#X7DHU9c599qxxegAbgJeWf4nkUhTbyZebshFw3jw_u11VMVb_LphdWHxjSKwyYIhP3fbd43Ofe3jfdNeuBg7LGMo3QULPdvrZjZdKzcyuF785dFyNPDGqFwLtieqSOUg9Uqhn7PgdgRA_mdQAhJ9sEGsbqnjouDR6Pg7xcIHDvkrD#xpYAp5I5l8KHQHezobNU0cAN0L5_wD759VeMClgF9rZ#K9RilQpP6nUXMldM3jLXyJjZtOgDNXhjmnU0t2OTUBE6rsEv8wLgsmmJTKhFI4RrjxO5EUZ7NPlt1JVUyzjnpdbBJeoQkG0SheZzl7f7oxk7uIdPB5nv4#dptrgdRx0t_WjdbSGmbnp5KDD#FibbmHoeCWdhEzc6EQewhB2YsNvXs#Q17g1VUS_TqPjRe7fdjzxdyu3CN9J_9jVS1rzc9ZzxQGRXrIXi8xyOKMxLeNj1qse7kh2UWXVRyd9J7sljwdzkO9t2#vrzttblhkrUJ_3gpz1Zqio_pC2hlCEadrDxjS99ktctVukshUndrl3S_0pOgWZt_ks9BXIyGXYtuXY39fJLH65f19Fg34eMF8cu5dwWhvmwOX7P8pETt7OMs4_m_vWTdNwM7wLbKB0quFnO3TKAc0aY#WheZ4AQGT#50BP84IsBmSpDsWhHFKqTEZkaKLz_OVkTu6UjvfkV1l20igdpgcIPCBvdOXw8Vp2QPArYl9HCTB0TwEqBlmZiswZp0QlZhxBiI8MsMi2iiTz0GwxfrLoYopdniLm8AJFZjKwknUeaGlcigyEoME#tLnxLjWzld4NqpgwIoSsSrMZIOnrmgq9oSIBLf1ayHFEn0zacwmIXZi6_JEsctTMki8xKyj3zLvTMxu0oVpVkHMaB9cpqHaZUcQfU580NFUxmRHn5GQDFxDz1tI9VmfodHzuGgNo0BljTyaFHfvc6AZ1bkCpeNYKw5SeFI11aH57yeojqLQmaMqO2h15j8YCIy3D7MYKWI92d7Ffp6nyE7TcA0tTZGhQ9EUUlTAXVVO1qdsXPXstbRJ0j4WKA3_bPXpBgVwbf29AnlHzyMaI36KFyPI0ILyWOln__ECZ_HT1xlf01AMptdxlY7JtBiQwyxJcbbPUf3i7yfdQ9P0UEcGsl86KRXr_qUI9zp5d0GDVuNWr610pQy6hMZOEdVkvcP9WwaQHfc3unUkuCoi06GDrlCWJJm6_WsMF9dqFtoccl0onwX1MAyrkvPY3FsfFOrEv5oOqfGYfb6mgOGBvdk0jg#vt03CuFgBU3VvG6itlgyhLzuyurNI#oUxf5NWv4AMvDcqYJm3cP8eVDp9Y5xcDesjlePto3skv2nGlZM8AqujZqq_NSLjlrxDHEOWb7m#FnZ5u7Mj0sXEW#e522fLRiso1gdf_4uUTEwtx1RCmw1u_Zunyz7hcli8y0AaOUf0kdyeCl187OgD4Rz4Fm#PMKBNHmLB#ihAelgqhLESzNwlqiGxLzXktxFa6OgR2uI20hk4fWwJnjp0MxYq7#C8yeTS51NiOpFkICz9l0OrcnyjBVxuYvTB0O5eFg79CsDWzB8qfZrsZn2KdIWevKWCLeyu6mM#1iiZap8pSGV8Gb6MXGCywbBIFxg#4EO0bRFm6S9yznQiBCBA8iQHy2jT8eOJmYZb7HvBEy2rPldTD_g#r9Pavt#l5o43bU0Xmsuv1ps26DRJVms6t6fj29NQEbKQHOKM6eHKqVl1s043ovBDV33yPLrLYj7PMDUUxIwCBmzVymYbNp_TaZfkfhvYlD59Sxbz3icW2AR5DX7NG8Ot5u9mI7I7byBmyjk1p5uWf_L1puPohI#OvVZfzWDtl46xn6RV2tjb_qtw4JQVFXl7vMUsv#x8KdzAc7tLy1TPkCx_1p4RHPlWCmmMtGBB3FEfGHp9P0Od4BXKUcedtrdAcpMdadSnW1SmydBf#xTfc3WbEdLOdemaYvQdd95sexffsNdt7Ciyhxy3tyS3rMHctTxkIDgvhXRK_Q##wVMIlPjtOx6_VlZx4xdnxVf9l3yuY23hk8#yC5Ghq2GZhP98SRm2dy3aRBGGkDdikApl_DEk2jiYIu#Nriih#h8JJjDkyx6xiEx7UHrhgmzQiaJOkPbYrl_3NTlQnRhl_VUji3#fTyykwjtYL_dn_fc#FlB_iLV1iuwO7ghBSqSTS19y2wMW4vmBvWbXaHVMba_u8jrq_cupgFhZyVWbgkHzjwOunEY0hs1Rmt0bOqNIGB91#yPTIEbRO_gckPLjI1FkoYo03fMc2F0FsIaePBy1sMun7WjEIXiA5OdyI3zHkK6OZXAZsSXlTvRfxY_dytyVoh13Cyib2U#EnbD55Mj9U32K3ZGpgWvjK4s48oeD2KsbkLT1T7Z4ei##ryhxVBNT6OuuR3hs77GjleHp#C6IudBvNI9OqI2YlEUOcUCOrqPDuyp9JqJ2GKDJ1soqZDeqWCRGzFKGeyPd140OZF18roCQgbBieMcnXvoDKroDIgb5SeM6mYv2RrUXkRWLieMsO0nsr4Pro3Kro3QX3WKZKW3lv0jzQ1CVF2LWwgU0cF6XyS3hDhGQk5oUL4A2ZbU0ok4PP0vrZYC0JbmrN__oFYCgOy9CYTVjFodz03QEZY_mBK_MoeqPEGsyjnVfP1Chw3Tma3a4RUoWjsEHcNn4rF3UPebtqMLOnR0pujfYvyspO8VWA0BmtLVctwYBqHkNjQ#yiQTG#PNVwl_5c9KywCNtUayVRrJiY4TltZm_QoHbvTilr0plmfMh6BUVOchRG7N6#FwJU5pFw_Bv5kVPttISwyhEkK_kBVSxbblymhu_IiBfteMqsBOQ2mw9uqSbEZ2IEX97N1pmH1NG8sh8m09FHnbp2QsWrWJZR5unZP6#Kx_NuCYfMNUvnNC_hlEbWOwpwc0xvsaJWFFRuE_uu9pdhD4qVl13CKIueumP5DZboNvO8d#3J7SCWMbO7s0M_r_TsmJ#i5yIrlfCoyhEDhz6ghfd9mAbFF#cxRL_w__9jP_E_e_1#h53iG7Ld1AEOsHpOz0c3cr_#aPnuL_jyTfvLzVII6nNcKAi9tVPviAiWfl09FohEUQi9OLVyOgll2K#ottbbB_N#YJfLpadQSQwvpd2JCShWH9ic3qi38pqChAyXvpJF7kd_xI2rad2HR_4JJ0XvBbNhU2i58mWMBEZ2S6mga_iyi96MwlICj7mC3_XTKSuSYcXwAmwEliXWgxqv0VVzlia25wYpu2ESylp#25iUslygiJtFPvtUYqURERx#N7jFUdn_kHYlNXxFnNCdhLoIcQVsyyulYjvlXsg2qIv200anYIf}";

	/// <summary>
	/// With no access modifier this constructor is private. Since the class is also abstract, only
	/// types nested inside Framework could derive from it.
	/// </summary>
	Framework() { }

	/// <summary>
	/// Parses RESOURCES into records in stream order and returns them as an array, or null if any
	/// step throws. If the first tag is negative, the result is an empty array, not null. Each call
	/// parses the text again and builds new Record objects.
	/// </summary>
	public static Framework.Record[] getRecords() {
		// A GVector collects the records as they are created, because the count is only known once
		// the stream ends.
		GVector records= new GVector();

		try {
			// Building the Blob and every read below sit inside the try, so a failure anywhere
			// ends in the catch.
			Blob resources= new Blob(RESOURCES);
			BlobInputStream input= resources.getInputStream();
			// This stays null until the first 0 tag. A field tag met before then dereferences
			// null, which throws and makes the method return null.
			Framework.Record record= null;

			int tag;
			// Each pass reads one tag, and a negative tag ends parsing normally. A field tag's
			// value is read inside its case, so within a record the stream alternates tag, value,
			// tag, value.
			while ((tag= input.readInt()) >= 0) {
				// A tag that matches no case (above 19) reads nothing more, so whatever follows it
				// is read as the next tag.
				switch (tag) {
				// Tag 0 carries no value. It appends a fresh Record and makes it the target of the
				// field tags that follow. The record is added before it is filled, so the list
				// holds the same object that later cases update.
				case 0:
					records.addElement(record= new Framework.Record());
					break;
				// A tag repeated within one record overwrites the earlier value. A field whose tag
				// never appears keeps its default of 0 or null.
				case winkeyBlobKey:
					record.winkey= input.readInt();
					break;
				case imageBlobKey:
					// The image tag is followed by a nested blob that the Blob constructor builds
					// from the same input stream, before the loop reads the next tag.
					record.image= new Blob(input);
					break;
				case subBlobKey:
					record.sub= input.readInt();
					break;
				case maxBlobKey:
					record.max= input.readInt();
					break;
				case indexBlobKey:
					record.index= input.readInt();
					break;
				case drawBlobKey:
					record.draw= input.readInt();
					break;
				case bcolorBlobKey:
					record.bcolor= input.readInt();
					break;
				case textBlobKey:
					// text, hint and mackey are the only string fields and are read with readUTF;
					// every other field is read with readInt.
					record.text= input.readUTF();
					break;
				case keyBlobKey:
					record.key= input.readInt();
					break;
				case rgbBlobKey:
					record.rgb= input.readInt();
					break;
				case subx0BlobKey:
					record.subx0= input.readInt();
					break;
				case hintBlobKey:
					record.hint= input.readUTF();
					break;
				case valueBlobKey:
					record.value= input.readInt();
					break;
				case parentBlobKey:
					record.parent= input.readInt();
					break;
				case mackeyBlobKey:
					record.mackey= input.readUTF();
					break;
				case initBlobKey:
					record.init= input.readInt();
					break;
				case fcolorBlobKey:
					record.fcolor= input.readInt();
					break;
				case groupBlobKey:
					record.group= input.readInt();
					break;
				case toggleBlobKey:
					record.toggle= input.readInt();
					break;
				};
			}

			// The size is taken after the loop, so the array length equals the number of 0 tags
			// seen. For example, the tags 0, 1, 5, 0, 8, "x", −1 give two records: the first with
			// winkey 5, the second with text "x".
			Framework.Record[] recordList= new Framework.Record[records.size()];
			// copyInto keeps insertion order, so element i is the (i + 1)th record that a 0 tag
			// started.
			records.copyInto(recordList);
			return recordList;
		}
		catch (Exception) {
			// Any exception discards the records already parsed. Callers get null rather than a
			// partial array, and must check for it before use.
			return null;
		}
	}
  /// <summary>
  /// A data holder with one public field per tag. getRecords fills it field by field, and its
  /// values are not checked against the constant ranges above.
  /// </summary>
  public class Record {
	/// <summary>
	/// INIT_SEPARATOR is 1 and INIT_SPACER is 2, the menu and button separator codes.
	/// </summary>
	public const int INIT_SEPARATOR = INIT_MENU_SEPARATOR, INIT_SPACER = INIT_BUTTON_SEPARATOR;
	/// <summary>
	/// GROUP_MENU_ITEM is 18 and GROUP_BUTTON_ITEM is 20, taken from the GROUP family.
	/// </summary>
	public const int GROUP_MENU_ITEM = GROUP_MENU, GROUP_BUTTON_ITEM = GROUP_BUTTON;
	/// <summary>
	/// These are the negative BAR codes −1, −2 and −3, so they never collide with the positive BAR
	/// codes 1 to 8.
	/// </summary>
	public const int ACTION_PARENT = BAR_TASKS, TOOL_PARENT = BAR_TOOLS, EDIT_PARENT = BAR_EDIT;

	/// <summary>
	/// Each field below is set only by its own tag: winkey 1, image 2, sub 3, max 4, index 5, draw
	/// 6, bcolor 7, text 8, key 9, rgb 10, subx0 11, hint 12, value 13, parent 14, mackey 15, init
	/// 16, fcolor 17, group 18, toggle 19.
	/// </summary>
	public int winkey;
	/// <summary>
	/// This is null unless tag 2 appears, in which case it holds the nested Blob read at that tag.
	/// </summary>
	public Blob image;
	public int sub;
	public int max;
	public int index;
	public int draw;
	public int bcolor;
	/// <summary>
	/// text, hint and mackey stay null when their tags are absent, unlike the int fields, which
	/// default to 0.
	/// </summary>
	public String text;
	public int key;
	public int rgb;
	public int subx0;
	public String hint;
	public int value;
	public int parent;
	public String mackey;
	public int init;
	public int fcolor;
	public int group;
	public int toggle;
  }
}
}
