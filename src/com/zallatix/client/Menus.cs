/*
 * Keeps static per-menu tables that link menu items to property keys. It uses them to keep menu
 * state in step with a Properties set and to turn clicks into property changes. init must run
 * first to fill the parent, key and toggle data from configuration records. preset then enables
 * and checks items from the current values and records which toggles are on, and onMenuClick reads
 * that record to flip a toggle or passes a chosen value to Operations.setProperty.
 */
using System;

using static com.zallatix.client.Framework;
using com.zallatix.doc;

namespace com.zallatix.client
{
  public abstract class Menus
  {
    public const int FILE_NEW = MENU_FILE_NEW, FILE_LOAD = MENU_FILE_OPEN, FILE_SAVE = MENU_FILE_SAVE;
    public const int FILE_SAVE_AS = MENU_FILE_SAVE_AS, FILE_IMPORT = MENU_FILE_IMPORT, EDIT_EXPORT = MENU_FILE_EXPORT;
    public const int FILE_SAMPLE = MENU_FILE_SAMPLE, FILE_CONFIG = MENU_FILE_CONFIGURE;
    public const int FILE_PAGE_SETUP = MENU_FILE_PAGE_SETUP, FILE_PRINT = MENU_FILE_PRINT, FILE_EXIT = MENU_FILE_EXIT;
    public const int EDIT_UNDO = MENU_EDIT_UNDO, EDIT_REDO = MENU_EDIT_REDO, EDIT_CUT = MENU_EDIT_CUT;
    public const int EDIT_COPY = MENU_EDIT_COPY, EDIT_PASTE = MENU_EDIT_PASTE, EDIT_DELETE = MENU_EDIT_DELETE;
    public const int EDIT_SELECT_ALL = MENU_EDIT_SELECT_ALL, EDIT_FORMAT = MENU_EDIT_FORMAT;
    public const int EDIT_ALIGN_X = MENU_EDIT_ALIGN_COLUMN, EDIT_ALIGN_Y = MENU_EDIT_ALIGN_ROW;
    public const int INSERT_SNAPSHOT = MENU_EDIT_SNAPSHOT, EDIT_CENTER = MENU_VIEW_CENTER, EDIT_LINK = MENU_TEXT_LINK;
    public const int VIEW_ZOOM_IN = MENU_VIEW_ZOOM_IN, VIEW_NORMAL = MENU_VIEW_NO_ZOOM, VIEW_ZOOM_OUT = MENU_VIEW_ZOOM_OUT;
    public const int HELP_HELP = MENU_HELP_TOPICS, HELP_TUTORIAL = MENU_HELP_TUTORIAL, HELP_ABOUT = MENU_HELP_ABOUT;

    private Menus()
    {
    } // Menus

    /// <summary>
    /// Menu tables are indexed 1 to MENU_MAX; index 0 is the root and ends parent walks.
    /// </summary>
    private static int[] parent = new int[MENU_MAX + 1];
    private static int[] key = new int[MENU_MAX + 1];
    /// <summary>
    /// True for a menu bound to a key and for each of its ancestors; filled by init.
    /// </summary>
    private static bool[] isPropertyMenu = new bool[MENU_MAX + 1];
    private static bool[] toggle = new bool[MENU_MAX + 1];
    /// <summary>
    /// Set by preset when the item's value was above zero; onMenuClick reads it to pick a toggle's
    /// new value.
    /// </summary>
    private static bool[] isPreset = new bool[MENU_MAX + 1];

    public static void init(Framework.Record[] data)
    {
      for (int i = 0; i < data.Length; i++) {
        Framework.Record r = data[i];
        if (r.group == GROUP_MENU) {
          parent[r.index] = r.parent;
          key[r.index] = r.key;
          toggle[r.index] = r.toggle != 0;
          // Marks this menu and its ancestors. The walk stops at the root or at a menu already
          // marked, so shared ancestors are visited once. An ancestor's own record must come
          // earlier, or its parent entry is still 0 and the walk stops there.
          if (r.key > 0) {
            int index = r.index;
            while (index != 0 && !isPropertyMenu[index]) {
              isPropertyMenu[index] = true;
              index = parent[index];
            }
          }
        } // if
      }
    } // init

    public static void preset(Properties p)
    {
      // A menu is enabled when any descendant's property has a value other than NO_VALUE.
      bool[] isEnabled = new bool[MENU_MAX + 1];
      for (int i = 1; i <= MENU_MAX; i++) {
        int k = key[i];
        if (k > 0 && p.getValue(k) != Properties.NO_VALUE) {
          int index = i;
          while (index != 0 && !isEnabled[index]) {
            isEnabled[index] = true;
            index = parent[index];
          }
        }
      } // for
      for (int i = 1; i <= MENU_MAX; i++)
        if (isPropertyMenu[i]) {
          int parentIndex = parent[i];
          // A child of a disabled menu keeps whatever enabled state it had before.
          if (parentIndex == 0 || isEnabled[parentIndex]) {
            App.app.setMenuEnabled(i, isEnabled[i]);
          }
          int k = key[i];
          if (k > 0) {
            int c = p.getValue(k);
            // Any negative value is passed on as -1.
            if (c >= 0) {
              App.app.setMenuChecked(i, c);
            }
            else {
              App.app.setMenuChecked(i, -1);
            }
            isPreset[i] = c > 0;
          }
        }
    } // preset

    public static Boolean onMenuClick(int i, int j)
    {
      // Menus with no property key return false without changing anything.
      int k = key[i];
      if (k <= 0) return false;
      int value;
      // A toggle sets VALUE_NO if preset last saw a positive value and VALUE_YES otherwise. Other
      // items use j as the new value.
      if (toggle[i])
        value = isPreset[i] ? VALUE_NO : VALUE_YES;
      else
        value = j;
      Operations.setProperty(k, value);
      return true;
    } // onMenuClick
  } // Menus
}
