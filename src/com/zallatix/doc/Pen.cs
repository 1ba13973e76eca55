using com.zallatix.client;

namespace com.zallatix.doc {

	/// <summary>
	/// Pen slots for Graphics.getPen.
	/// </summary>
	public abstract class Pen {
		public const int FOREGROUND = Framework.PEN_STANDARD, BACK_COLOR = Framework.PEN_CLEAR, HIGHLIGHT = Framework.PEN_SELECTION;
		/// <summary>
		/// The previews' outlines.
		/// </summary>
		public const int FOREGROUND_THICK = Framework.PEN_PREVIEW, HIGHLIGHT_DOTTED = Framework.PEN_PREVIEW;
	}

}
