/*
 * Buttons that latch: press moves a button to ARMED_PRESSED unless it is already in a pressed
 * state, release fires click, and cancel returns it to ARMED. TagButton skips that state handling
 * and reports its own index to ConfigDialog.instance on every click.
 */
using com.zallatix.blob;
using GenogramMaker;

namespace GenogramMaker
{
  class TagButton : ToggleButton
  {
    private int buttonIndex;

    public TagButton(Blob b, int buttonIndex) : base(b, -1, null, 0, 0)
    {
      this.buttonIndex = buttonIndex;
    }

    public override void click()
    {
      ConfigDialog.instance.buttonIndexSelected(buttonIndex);
    }
  }

  public class ToggleButton:CsButton
  {
    public ToggleButton(Blob blob, int mask, System.String hint, int buttonIndex, int barIndex):base(blob, mask, hint, buttonIndex, barIndex, new int[]{ARMED, ARMED_PRESSED, PRESSED, PRESSED_DISABLED})
    {
    }

    public void  setPressed(bool b)
    {
      // Passing false gives ARMED, whatever the button's state was before.
      setState(b?PRESSED:ARMED);
    }

    public bool getPressed()
    {
      // PRESSED_BROKEN and PRESSED_DISABLED count as not pressed.
      return getState() == PRESSED;
    }

    public override void  press()
    {
      switch (getState())
      {
        case PRESSED: 
        case PRESSED_BROKEN: 
        case PRESSED_DISABLED: 
          break;
        
        default: 
          setState(ARMED_PRESSED);
          break;
        
      }
    }

    /// <summary>
    /// A PRESSED button clicks with its state kept, and broken or disabled ones do nothing. Any
    /// other state is reset to ARMED before the click.
    /// </summary>
    public override void  release()
    {
      switch (getState())
      {
        
        case PRESSED_BROKEN: 
        case PRESSED_DISABLED: 
          break;
        
        case PRESSED: 
          click();
          break;
        
        default: 
          setState(ARMED);
          click();
          break;
        
      }
    }

    public override void  cancel()
    {
      switch (getState())
      {
        
        case PRESSED: 
        case PRESSED_BROKEN: 
        case PRESSED_DISABLED: 
          break;
        
        default: 
          setState(ARMED);
          break;
        
      }
    }
  }
}
