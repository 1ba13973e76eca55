namespace com.zallatix.client {

	/// <summary>
	/// The mouse event codes of SchemaView.onMouseEvent. A mouse-up is a click when no drag came
	/// after the press, and a drag release when one did; Framework has no code for the release.
	/// </summary>
	public abstract class InputProcessor {
		public const int MOUSE_PRESS = Framework.MOUSE_DOWN, MOUSE_DRAG = Framework.MOUSE_DRAG;
		public const int MOUSE_CLICK = Framework.MOUSE_UP, MOUSE_DRAG_RELEASE = Framework.MOUSE_MAX + 1;
	}

}
