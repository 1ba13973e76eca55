/*
 * Abstract base for a field panel: subclasses place each Field in pixels, and the one-argument
 * overload first converts the field's grid cell coordinates.
 */
using com.zallatix.util;
namespace com.zallatix.client {

	public abstract class BaseView {
		public const int CELL_WIDTH = 9;
		public const int LABEL_HEIGHT = 13;
		public const int EDIT_HEIGHT = 18;
		public const int GAP = 2;
		public const int CELL_HEIGHT = 35;
		public const int COLUMNS = 50;
		public const int ROWS = 3;
		public const int PANEL_WIDTH = 450;
		public const int PANEL_HEIGHT = 105;
		public GVector fields;

		public abstract void repositionField(Field f, int x, int y, int w);

		public void repositionField(Field f) {
			// For example, a field at x=2, y=1, w=5 lands at pixel (18, 35) with a width of 45.
			repositionField(f, f.x * CELL_WIDTH, f.y * CELL_HEIGHT, f.w * CELL_WIDTH);
		}

		public abstract void dispose();
	}

}
