using static com.zallatix.client.Framework;
namespace com.zallatix.client {

	/// <summary>
	/// The key and mouse codes that the canvas sends to App.onKeyPress and App.onMouseEvent.
	/// </summary>
	public abstract class CanvasPane {
		public const int KEY_LEFT = KEYBOARD_LEFT, KEY_UP = KEYBOARD_UP, KEY_RIGHT = KEYBOARD_RIGHT, KEY_DOWN = KEYBOARD_DOWN;
		public const int MOUSE_MOVE = Framework.MOUSE_MOVE, MOUSE_DOWN = Framework.MOUSE_DOWN;
		public const int MOUSE_DOWN_SHIFT = MOUSE_DOWN_EXTEND, MOUSE_DOWN_CTRL = MOUSE_DOWN_TOGGLE;
		public const int MOUSE_DOWN_RIGHT = Framework.MOUSE_DOWN_RIGHT, MOUSE_DRAG = Framework.MOUSE_DRAG, MOUSE_UP = Framework.MOUSE_UP;
	}

}
