/*
 * Maps toolbar buttons to document properties. init loads, for each button index, a property key,
 * a value and a toggle flag from records of the button group. preset compares each button's value
 * with the current Properties and pushes or releases the button only when that state changes.
 * onButtonClick sets the property to the button's value, or to NIL_CODE when a toggle button is
 * already pushed. Both methods read the static tables that init fills.
 */
using static com.zallatix.client.Framework;
namespace com.zallatix.client {

	public abstract class Buttons {
		public const int BUT_NEW = BUTTON_TASK_NEW, BUT_OPEN = BUTTON_TASK_OPEN, BUT_SAVE = BUTTON_TASK_SAVE;
		public const int BUT_IMPORT = BUTTON_TASK_IMPORT, BUT_EXPORT = BUTTON_TASK_EXPORT, BUT_SNAPSHOT = BUTTON_TASK_SNAPSHOT;
		public const int BUT_PRINT = BUTTON_TASK_PRINT, BUT_UNDO = BUTTON_TASK_UNDO, BUT_REDO = BUTTON_TASK_REDO;
		public const int BUT_CENTER = BUTTON_TASK_CENTER, BUT_FORMAT = BUTTON_TASK_FORMAT, BUT_DELETE = BUTTON_TASK_ERASE;
		public const int BUT_ZOOMIN = BUTTON_TASK_ZOOM_IN, BUT_NORMAL = BUTTON_TASK_NO_ZOOM, BUT_ZOOMOUT = BUTTON_TASK_ZOOM_OUT;
		public const int BUT_ARROW = BUTTON_TOOL_SELECTION, BUT_SHAPE = BUTTON_TOOL_FIGURE, BUT_LINE = BUTTON_TOOL_RELATIONSHIP;
		public const int BUT_PILL = BUTTON_TOOL_HOUSEHOLD, BUT_EMOTION = BUTTON_TOOL_FAMILYTAG, BUT_TEXT = BUTTON_TOOL_LABEL;
		public const int BUT_ALIGNMENT = BUTTON_EDIT;

		const int MAX = BUTTON_MAX;
		const int BUTTON_GROUP = GROUP_BUTTON;
		const int NIL_CODE = 0;

		/// <summary>
		/// These arrays are parallel and indexed by button number; preset walks indices 1 through
		/// MAX.
		/// </summary>
		static int[] key = new int[MAX + 1];
		static int[] value = new int[MAX + 1];
		static bool[] toggle = new bool[MAX + 1];
		static bool[] isPreset = new bool[MAX + 1];

		Buttons() {
		}

		public static void init(Record[] records) {
			for (int j = 0; j < records.Length; j++) {
				Record r = records[j];
				if (r.group == BUTTON_GROUP) {
					key[r.index] = r.key;
					value[r.index] = r.value;
					toggle[r.index] = r.toggle != 0;
				}
			}
		}

		public static void preset(Properties p) {
			for (int j = 1; j <= MAX; j++) {
				int key = Buttons.key[j];
				if (key > 0) {
					bool b = p.getValue(key) == value[j];
					// isPreset caches the last pushed state, so setButtonPushed runs only on a
					// change.
					if (b != isPreset[j]) {
						App.app.setButtonPushed(j, isPreset[j] = b);
					}
				}
			}
		}

		public static bool onButtonClick(int i) {
			int key = Buttons.key[i];
			// A key of 0 or less means the button sets no property, and false reports that nothing
			// was set.
			if (key <= 0) {
				return false;
			}
			int value;
			// A toggle that is already pushed clears its property instead of setting the value
			// again.
			if (toggle[i] && isPreset[i]) {
				value = NIL_CODE;
			} else {
				value = Buttons.value[i];
			}
			com.zallatix.doc.Operations.setProperty(key, value);
			return true;
		}

	}

}
