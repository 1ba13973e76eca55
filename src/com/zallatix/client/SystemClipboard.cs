namespace com.zallatix.client
{
  /// <summary> A SystemClipboard is a holding place for other Objects to use.
  /// Typically, it is used when a String is put onto the clipboard, and
  /// a String is taken off the clipboard, but the use of the clipboard
  /// could easily involve other kinds of data and additional methods could
  /// be added to this API.
  /// </summary>
  public abstract class SystemClipboard
  {

    /// <summary>
    /// Static, so every SystemClipboard instance shares one cached copy and one listener.
    /// </summary>
    private static System.Object contents;

    private static ClipboardListener listener;

    /// <summary>
    /// Called after every change to contents so the single listener can update, for example, paste
    /// enablement.
    /// </summary>
    private static void  modified()
    {
      if (listener != null)
      {
        listener.onClipboardChange();
      }
    }

    /// <summary> Set a clipboard listener.
    /// 
    /// </summary>
    /// <param name="listener">the clipboard listener
    /// </param>
    public static void  setClipboardListener(ClipboardListener listener)
    {
      SystemClipboard.listener = listener;
    }

    public abstract System.Object _get();

    public abstract System.Object _getString();

    /// <summary> Find out the latest contents of the universal clipboard.
    /// 
    /// </summary>
    public void  refresh()
    {
      // Caches the platform clipboard; paste returns this cache and never queries the platform
      // itself.
      contents = _get();
      modified();
    }

    /// <summary> Find out the latest string in the universal clipboard.
    /// 
    /// </summary>
    public void  refreshStringOnly()
    {
      contents = _getString();
      modified();
    }

    public abstract void  _put(System.Object x);

    /// <summary> Put something to the clipboard.
    /// 
    /// </summary>
    /// <param name="x">a string or integer
    /// </param>
    public void  copy(System.Object x)
    {
      _put(x);
      // Also cached locally so a paste works without another refresh.
      contents = x;
      modified();
    }

    /// <summary> Take something from the universal clipboard.
    /// 
    /// </summary>
    /// <returns> a string or integer
    /// </returns>
    public System.Object paste()
    {
      return contents;
    }
  }
}
