namespace com.zallatix.client {

	/// <summary>
	/// The mouse event code after which App.onMouseEvent brings the view up to date.
	/// </summary>
	public abstract class MouseListener {
		public const int MOUSE_UP = Framework.MOUSE_UP;
	}

}
