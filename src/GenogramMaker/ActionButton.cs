using com.zallatix.blob;

namespace GenogramMaker
{
/// <summary>
/// Task bar push button; a disabled one looks grayed and does not click.
/// </summary>
public class ActionButton : CsButton
{
	public ActionButton(Blob image, string hint, int buttonIndex, int barIndex) : base(image, 0, hint, buttonIndex, barIndex, new int[]{ARMED, ARMED_PRESSED, STATE_DISABLED})
	{
	}

	public void setEnabled(bool b)
	{
		// Enabling leaves a button held down as it is; the base press ignores a disabled one.
		if (!b)
		{
			if (getState() != STATE_DISABLED) setState(STATE_DISABLED);
		}
		else if (getState() == STATE_DISABLED)
			setState(ARMED);
	}
}
}
