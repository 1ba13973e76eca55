namespace com.zallatix.client {

	/// <summary>
	/// The key code that ends linking.
	/// </summary>
	public abstract class RecordEditor {
		public const int KEY_ESCAPE = Framework.KEYBOARD_ESCAPE;
	}

}
