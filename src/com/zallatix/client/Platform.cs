/*
 * Converts line breaks between the single-character marker used in stored text and the CRLF pairs
 * used in controls.
 */
using com.zallatix.util;

namespace com.zallatix.client
{
  public abstract class Platform
  {
    public const bool IS_MAC = false;
    public const string MARKER = "÷"; // alt+0247
    private const string SEPARATOR = "\r\n";
    private const int MARKER_LENGTH = 1;
    private const int SEPARATOR_LENGTH = 2;

    private Platform() {}

    public static string toControl(string s)
    {
      int i;
      while ((i = s.IndexOf(MARKER)) >= 0)
        s = GStringUtil.substring(s, 0, i) + SEPARATOR + GStringUtil.substring(s, i + MARKER_LENGTH);
      return s;
    } // toControl

    public static string toInternal(string s)
    {
      int i;
      while ((i = s.IndexOf(SEPARATOR)) >= 0)
        s = GStringUtil.substring(s, 0, i) + MARKER + GStringUtil.substring(s, i + SEPARATOR_LENGTH);
      // CRLF pairs are replaced before lone LFs, so "a\r\nb\nc" becomes a, marker, b, marker, c.
      // Doing LFs first would leave a stray CR.
      while ((i = s.IndexOf('\n')) >= 0)
        s = GStringUtil.substring(s, 0, i) + MARKER + GStringUtil.substring(s, i + 1);
      return s;
    } // toInternal
  } // Platform
}
