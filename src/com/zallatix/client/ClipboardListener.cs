/*
 * Declares one callback, onClipboardChange, taking no arguments and returning nothing.
 */
namespace com.zallatix.client
{
public interface ClipboardListener
{
	void onClipboardChange();
}
}
