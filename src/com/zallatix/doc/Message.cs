using com.zallatix.client;

namespace com.zallatix.doc {

	/// <summary>
	/// A question with Yes and No for App.doPopupMessage, and its No answer.
	/// </summary>
	public abstract class Message {
		public const int YES_NO = App.STYLE_YES_NO, NO = App.RESPONSE_NO;
	}

}
