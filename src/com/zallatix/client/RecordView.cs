using com.zallatix.doc;
using com.zallatix.util;

namespace com.zallatix.client
{
  /// <summary> A RecordView represents a table and a relationship between
  /// the table and the displayed tabular data.
  /// 
  /// </summary>
  public abstract class RecordView
  {
    public const int FIGURE = Framework.TABLE_FIGURE;

    /// <summary> Return the table identifier of this RecordView.
    /// 
    /// </summary>
    /// <returns>a table index 
    /// </returns>
    public int getTableIndex()
    {
      return tableIndex;
    }

    private int tableIndex;

    private System.String[] text;

    /// <summary> Create a RecordView.
    /// 
    /// </summary>
    /// <param name="tableIndex">which table viewed by this RecordView
    /// </param>
    protected RecordView(int tableIndex)
    {
      this.tableIndex = tableIndex;
      // Table 0 and negative indexes get a single field without consulting the configuration.
      if (tableIndex > 0)
      {
        text = new System.String[App.app.getExpandedCurrentConfig().tables[tableIndex].size()];
      }
      else
      {
        text = new System.String[1];
      }
      for (int i = 0; i < text.Length; i++)
      {
        // Fields start empty rather than null so setText and onControlTextChange can compare with
        // Equals.
        text[i] = "";
      }
    }

    /// <summary> Return the number of fields of this RecordView.
    /// 
    /// </summary>
    /// <returns>the number of fields minus one
    /// </returns>
    public int getControlCount()
    {
      // Field 0 is not counted as a control.
      return text.Length - 1;
    }

    /// <summary> Set the text value of a field, and update the display if necessary.
    /// 
    /// </summary>
    /// <param name="i">the field index
    /// </param>
    /// <param name="s">the new text value
    /// </param>
    public void  setText(int i, System.String s)
    {
      if (s.Equals(text[i]))
      {
        return ;
      }
      text[i] = s;
      // Only field 0 is converted to control form when shown; the other fields go through
      // unchanged.
      if (i == 0)
      {
        s = Platform.toControl(s);
      }
      setControlText(i, s);
    }

    public abstract void  setControlText(int i, System.String s);
    public abstract int getFocusIndex();
    public abstract int getEditPos();
    public abstract void  setEditPos(int i);
    public abstract int getControlSelectionStart();
    public abstract int getControlSelectionEnd();
    public abstract System.String getControlText();

    /// <summary> Return true iff there is a selection.
    /// 
    /// </summary>
    /// <returns>true iff a selection is highlighted
    /// </returns>
    public bool isTextSelected()
    {
      return getControlSelectionEnd() > getControlSelectionStart();
    }

    public abstract void  setSubstitutionIndicator(bool b);

    /// <summary> Transfer focus to a field in this RecordView.
    /// 
    /// </summary>
    /// <param name="i">the field index
    /// </param>
    public abstract void  focus(int i);

    /// <summary> Disable text entry in a field.
    /// 
    /// </summary>
    /// <param name="i">the field index
    /// </param>
    public abstract void  disable(int i);

    /// <summary> Respond to a new text value in this RecordView.
    /// 
    /// </summary>
    /// <param name="i">the field index
    /// </param>
    /// <param name="s">the new text value
    /// </param>
    protected void  onControlTextChange(int i, System.String s)
    {
      // Control text is converted back to internal form before comparing, so text echoed by
      // setText does not trigger a second change notification.
      s = Platform.toInternal(s);
      if (text[i].Equals(s))
      {
        return ;
      }
      text[i] = s;
      App.app.onTextChange(i, s);
    }

    /// <summary> Respond to a change in focus.
    /// 
    /// </summary>
    /// <param name="i">the field index
    /// </param>
    /// <param name="b">true iff getting the focus
    /// </param>
    protected void  onFocusChange(int i, bool b)
    {
      App.app.onFocusChange(i, b);
    }

    /// <summary>  Respond to a double-click event.
    /// 
    /// </summary>
    /// <param name="i">the field index
    /// </param>
    protected void  onDoubleClick(int i)
    {
      if (Operations.canLink())
      {
        App.app.startLink();
      }
    }

    public bool canDelete()
    {
      // True while the caret or selection start is before the end, so a forward delete has a
      // character to remove.
      return getControlSelectionStart() < getControlText().Length;
    }

    public void  textCopy()
    {
      System.String s = getControlText();
      s = GStringUtil.substring(s, getControlSelectionStart(), getControlSelectionEnd());
      s = Platform.toControl(s);
      App.app.putClipboardText(s);
    }

    public void  textCut()
    {
      textCopy();
      textDelete();
    }

    public void  textPaste()
    {
      System.String s = getControlText();
      int i = getControlSelectionStart();
      int j = getControlSelectionEnd();
      System.String u = App.app.getClipboardText();
      // Clipboard text is converted for every field except field 0, the reverse of the conversion
      // used by setText.
      if (getFocusIndex() > 0)
      {
        u = Platform.toInternal(u);
      }
      s = GStringUtil.substring(s, 0, i) + u + GStringUtil.substring(s, j);
      setControlText(getFocusIndex(), s);
      // Moves the caret to just past the pasted text; for example, pasting 3 characters at
      // position 4 puts it at 7.
      setEditPos(i + u.Length);
    }

    public void  textDelete()
    {
      System.String s = getControlText();
      int i = getControlSelectionStart();
      int j = getControlSelectionEnd();
      // With no selection, deletes the single character after the caret, like the Delete key.
      if (i == j)
      {
        ++j;
      }
      s = GStringUtil.substring(s, 0, i) + GStringUtil.substring(s, j);
      setControlText(getFocusIndex(), s);
      setEditPos(i);
    }
  }
}
