using static com.zallatix.client.Framework;
using static com.zallatix.client.BaseView;
using com.zallatix.util;

namespace com.zallatix.client
{
  /// <summary> A SchemaView is an editor for the layout of the fields of a
  /// record in its base view. Fields can be inserted, selected, moved,
  /// resized, renamed and removed.
  /// 
  /// </summary>
  public abstract class SchemaView
  {
    /// <summary>
    /// Results of whatsAt, also passed straight to setCursor as the cursor type; 0 means outside
    /// the layout.
    /// </summary>
    public const int POINT_INTERIOR = 1;
    public const int POINT_LEFT = 2;
    public const int POINT_RIGHT = 3;
    public const int POINT_AVAILABLE = 4;
    public const int PTC_MODE_MOVE = POINT_INTERIOR, PTC_MODE_WEST = POINT_LEFT, PTC_MODE_EAST = POINT_RIGHT, PTC_MODE_DRAW = POINT_AVAILABLE;
    /// <summary>
    /// A press, a drag, and a hover, which onMouseEvent does not handle.
    /// </summary>
    public const int PTC_EVENT_DOWN = InputProcessor.MOUSE_PRESS, PTC_EVENT_DRAG = InputProcessor.MOUSE_DRAG, PTC_EVENT_OVER = MOUSE_MOVE;
    /// <summary>
    /// Width in character cells of a newly inserted field.
    /// </summary>
    private const int INIT_WIDTH = 6;
    private int flybyMode;
    private Field flybyField;
    private Field selectedField;
    private int flybyX;
    private int flybyY;
    private int dragLeftX;
    private int dragRightX;
    private int dragY;

    /// <summary> Release the resources of this schema view and its base view. Discard any
    /// unnamed selected field. 
    /// 
    /// </summary>
    public virtual void  dispose()
    {
      // A field still named "" was never confirmed, so it is removed instead of being kept.
      if (selectedField != null && selectedField.name.Length == 0)
      {
        removeField(selectedField);
      }
      selectedField = null;
      getBaseView().dispose();
    }

    /// <summary> Set the name of a field.
    /// 
    /// </summary>
    /// <param name="f">the field
    /// </param>
    /// <param name="s">its new name
    /// </param>
    public abstract void  setFieldName(Field f, System.String s);

    /// <summary> Remove a given field.
    /// 
    /// </summary>
    /// <param name="f">the field to remove
    /// </param>
    public virtual void  removeField(Field f)
    {
      getBaseView().fields.removeElement(f);
      modified();
    }

    /// <summary> Insert a given field without otherwise changing the state
    /// of this schema view.
    /// 
    /// </summary>
    /// <param name="f">the field
    /// </param>
    public virtual void  insertField(Field f)
    {
      getBaseView().fields.addElement(f);
      getBaseView().repositionField(f);
      modified();
    }

    /// <summary> Notify of a change in this schema view or its base view.
    /// 
    /// </summary>
    public abstract void  modified();

    public abstract BaseView getBaseView();

    /// <summary> Return the selected field.
    /// 
    /// </summary>
    /// <returns>a field or null
    /// </returns>
    public Field getSelectedField()
    {
      return selectedField;
    }

    /// <summary> Set the name of the selected field.
    /// 
    /// </summary>
    /// <param name="s">its new name or null to delete it
    /// </param>
    public void  setFieldName(System.String s)
    {
      if (selectedField == null)
      {
        return ;
      }
      // A null name deletes the field; the name is cleared before removal so nothing later treats
      // it as named.
      if (s == null)
      {
        setFieldName(selectedField, "");
        removeField(selectedField);
        selectedField = null;
        return ;
      }
      setFieldName(selectedField, s);
      modified();
    }

    /// <summary> Return the name of the selected field.
    /// 
    /// </summary>
    /// <returns>the name of the field or null if there is none
    /// </returns>
    public System.String getFieldName()
    {
      if (selectedField != null)
      {
        return selectedField.name;
      }
      return null;
    }

    /// <summary> Set the cursor.
    /// 
    /// </summary>
    /// <param name="cursor">the type of cursor
    /// </param>
    public abstract void  setCursor(int cursor);

    /// <summary> Select or unselect a field.
    /// 
    /// </summary>
    /// <param name="f">the field to select or unselect
    /// </param>
    /// <param name="b">true iff it is to be selected
    /// </param>
    public abstract void  setFieldSelected(Field f, bool b);

    /// <summary>  Respond to a mouse event in the base view: select or insert a field
    /// on a click, move or resize the selected field while dragging, and place it
    /// when the drag ends. The cursor shape reflects what is under the mouse.
    /// 
    /// </summary>
    /// <param name="mouseEventIndex">the mouse event
    /// </param>
    /// <param name="x">the x position in the base view
    /// </param>
    /// <param name="y">the y position in the base view
    /// </param>
    public void  onMouseEvent(int mouseEventIndex, int x, int y)
    {
      switch (mouseEventIndex)
      {
        
        case InputProcessor.MOUSE_PRESS: 
          // Cleared before the hit test because whatsAt sets it only when the press lands on a
          // field.
          flybyField = null;
          flybyMode = whatsAt(x, y);
          setCursor(flybyMode);
          flybyX = x;
          flybyY = y;
          break;
        
        case InputProcessor.MOUSE_CLICK: 
          if (selectedField != null)
          {
            // The previous selection is deselected if it is named, and discarded if it is still
            // unnamed.
            if (selectedField.name.Length > 0)
            {
              setFieldSelected(selectedField, false);
            }
            else
            {
              removeField(selectedField);
              selectedField = null;
            }
          }
          if (flybyMode == 0)
          {
            break;
          }
          // Uses the field found by the press, not by this click, so press and click act on the
          // same field.
          selectedField = flybyField;
          if (flybyMode == POINT_AVAILABLE)
          {
            insert();
          }
          setFieldSelected(selectedField, true);
          break;
        
        
        case InputProcessor.MOUSE_DRAG: 
          if (flybyMode != 0)
          {
            // A drag from a field that is not selected, or from a free spot, first selects or
            // inserts it as a click would, so the drag moves what was pressed.
            if (flybyField == null || flybyField != selectedField)
            {
              onMouseEvent(InputProcessor.MOUSE_CLICK, x, y);
            }
            drag(x, y);
          }
          break;
        
        
        case InputProcessor.MOUSE_DRAG_RELEASE: 
          if (flybyMode != 0)
          {
            drop(x, y);
          }
          break;
      }
    }

    /// <summary>
    /// Layout grid: PANEL_WIDTH by PANEL_HEIGHT pixels in cells CELL_WIDTH wide and CELL_HEIGHT
    /// high, which gives COLUMNS columns and ROWS rows. A field is hit only within its EDIT_HEIGHT
    /// pixel text band starting LABEL_HEIGHT pixels into its row.
    /// </summary>
    private int whatsAt(int x, int y)
    {
      BaseView b = getBaseView();
      if (x < 0)
      {
        return 0;
      }
      if (x >= PANEL_WIDTH)
      {
        return 0;
      }
      if (y < 0)
      {
        return 0;
      }
      if (y >= PANEL_HEIGHT)
      {
        return 0;
      }
      int u = x / CELL_WIDTH;
      int v = y / CELL_HEIGHT;
      GEnumeration ee = b.fields.elements();
      while (ee.hasMoreElements())
      {
        Field f = (Field) ee.nextElement();
        if (f != null)
        {
          if (v == f.y)
          {
            if (u >= f.x && u < f.x + f.w)
            {
              if (y >= f.y * CELL_HEIGHT + LABEL_HEIGHT && y <= f.y * CELL_HEIGHT + LABEL_HEIGHT + EDIT_HEIGHT)
              {
                flybyField = f;
                // Within a third of a cell of either end, the press resizes that edge instead of
                // moving the field.
                if (x <= f.x * CELL_WIDTH + CELL_WIDTH / 3)
                {
                  return POINT_LEFT;
                }
                if (x >= (f.x + f.w) * CELL_WIDTH - CELL_WIDTH / 3)
                {
                  return POINT_RIGHT;
                }
                return POINT_INTERIOR;
              }
            }
          }
        }
      }
      return POINT_AVAILABLE;
    }

    private void  insert()
    {
      Field f = new Field();
      // Converts the press position into grid cells; for example, x 100 and y 40 give column 11,
      // row 1.
      f.x = flybyX / CELL_WIDTH;
      f.y = flybyY / CELL_HEIGHT;
      f.w = INIT_WIDTH;
      f.name = "unnamed";
      GEnumeration ee = getBaseView().fields.elements();
      while (ee.hasMoreElements())
      {
        Field g = (Field) ee.nextElement();
        if (g != null)
        {
          // Shortens the new field so it ends where the nearest field to its right on the same row
          // begins.
          if (g.x > f.x && g.x < f.x + f.w)
          {
            if (g.y == f.y)
            {
              f.w = g.x - f.x;
            }
          }
        }
      }
      insertField(f);
      flybyField = selectedField = f;
      flybyMode = POINT_INTERIOR;
      setCursor(POINT_INTERIOR);
    }

    private void  drag(int x, int y)
    {
      BaseView b = getBaseView();
      // Recomputed from the stored field on every call because moves are measured from the
      // original press, not the last drag step.
      dragLeftX = selectedField.x * CELL_WIDTH;
      dragRightX = (selectedField.x + selectedField.w) * CELL_WIDTH;
      dragY = selectedField.y * CELL_HEIGHT;
      // A left-edge drag moves only the left edge, a right-edge drag only the right, and an
      // interior drag both.
      if (flybyMode != POINT_RIGHT)
      {
        dragLeftX += x - flybyX;
      }
      if (flybyMode != POINT_LEFT)
      {
        dragRightX += x - flybyX;
      }
      if (flybyMode != POINT_RIGHT)
      {
        // Keeps the edges in order, with width never negative, and clamps them to the 0 to
        // PANEL_WIDTH pixel width.
        if (dragLeftX > dragRightX)
        {
          dragLeftX = dragRightX;
        }
        if (dragLeftX < 0)
        {
          dragLeftX = 0;
        }
      }
      if (flybyMode != POINT_LEFT)
      {
        if (dragRightX < dragLeftX)
        {
          dragRightX = dragLeftX;
        }
        if (dragRightX > PANEL_WIDTH)
        {
          dragRightX = PANEL_WIDTH;
        }
      }
      // Only an interior drag moves the field between rows.
      if (flybyMode == POINT_INTERIOR)
      {
        dragY += y - flybyY;
      }
      b.repositionField(selectedField, dragLeftX, dragY, dragRightX - dragLeftX);
    }

    private void  drop(int x, int y)
    {
      drag(x, y);
      BaseView b = getBaseView();
      // A field dropped with zero width or more than half a row outside the three rows is deleted.
      bool keep = dragLeftX < dragRightX && dragY >= - 17 && dragY < CELL_HEIGHT * 2 + 18;
      if (!keep)
      {
        setFieldSelected(selectedField, false);
        removeField(selectedField);
        selectedField = null;
        return ;
      }
      // Rounds pixels to the nearest cell; for example, dragLeftX 50 gives (50+4)/9 = 6.
      selectedField.x = (dragLeftX + 4) / CELL_WIDTH;
      selectedField.y = (dragY + 17) / CELL_HEIGHT;
      selectedField.w = (dragRightX + 4) / CELL_WIDTH - selectedField.x;
      getBaseView().repositionField(selectedField);
      GEnumeration ee = b.fields.elements();
      while (ee.hasMoreElements())
      {
        Field f = (Field) ee.nextElement();
        if (f != null)
        {
          // Resolves overlaps on the same row: a field starting left of the dropped one is cut
          // short, one extending past its right end is trimmed from the left, and one fully
          // covered is removed.
          if (f != selectedField && f.y == selectedField.y && f.x < selectedField.x + selectedField.w && f.x + f.w > selectedField.x)
          {
            if (f.x < selectedField.x)
            {
              f.w = selectedField.x - f.x;
            }
            else
            {
              if (f.x + f.w > selectedField.x + selectedField.w)
              {
                int end = f.x + f.w;
                f.x = selectedField.x + selectedField.w;
                f.w = end - f.x;
              }
              else
              {
                removeField(f);
                // Skips the reposition call, since the field is no longer in the view, and starts
                // the changed list over; the fields already cut no longer overlap.
                ee = b.fields.elements();
                continue;
              }
            }
            getBaseView().repositionField(f);
          }
        }
      }
      modified();
    }

    /// <summary> The default constructor can be inherited by classes that
    /// need it. There is no constructor other than the default.
    /// </summary>
    protected SchemaView()
    {
    }
  }
}
