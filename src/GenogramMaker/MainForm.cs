/*
 * Builds the main window as a tree of docked panels: an action bar on top, a left column with the
 * tool bar, the property bars and an edit toggle, a bottom edit panel that starts hidden, and a
 * viewport with scroll bars. After construction, init turns an array of Record entries into menu
 * items and buttons. It stores them in the menu and button arrays by record index and hangs a
 * context menu on the viewport. Menu, context-menu, key, mouse, scroll, paint and close events are
 * passed to App.app. The application drives the window back through public setters such as
 * setMenuChecked, setScrollbarState and showPropertyBar, which read the arrays init fills.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;

using com.zallatix.client;
using static com.zallatix.client.Framework;
using Point = System.Drawing.Point;

namespace GenogramMaker
{
public class MainForm : Form
{
	/// <summary>
	/// Thickness of both scroll-bar panels and of the corner square xScrollPanel.
	/// </summary>
	private const int SCROLL_BAR_SIZE = 16;

	private const int LEFT_MARGIN = 48;
	private const int BOTTOM_MARGIN = 105;
	private const int TASK_BAR_INDENT = 0+3;
	private const int TOOL_BAR_DROP = 0+1;
	private const int PROPERTY_BAR_DROP = 4+0+1;
	private const int BUTTON_SIZE = 22;
	/// <summary>
	/// Used only for a docked control's stretched side, whose length docking sets at layout.
	/// </summary>
	private const int ANY_INT = 42;

	/// <summary>
	/// Becomes the form's MinimumSize in the constructor.
	/// </summary>
	private Point MIN_SIZE = new Point(510, 480);

	//----------------------------------

	public class IndexedMenuItem : MenuItem
	{
		/// <summary>
		/// Top-level items carry their own record index and valueIndex 0. Submenu choices carry
		/// their parent's index and their own record index as valueIndex.
		/// </summary>
		public int menuIndex, valueIndex;

		public IndexedMenuItem(int menuIndex, int valueIndex)
		{
			this.menuIndex = menuIndex;
			this.valueIndex = valueIndex;
		}
	}

	/// <summary>
	/// Shared by every menu item; init creates it before any addMenu call attaches it.
	/// </summary>
	private EventHandler Menu_ClickEventHandler;

	private MainMenu mainMenu1 = new MainMenu();
	/// <summary>
	/// Holds only items created from GROUP_MENU_ITEM records, by rec.index. Submenu choices are
	/// reached through their parent's MenuItems.
	/// </summary>
	private IndexedMenuItem[] menu = new IndexedMenuItem[MENU_MAX+1];
	private ContextMenu contextMenu;
	/// <summary>
	/// Buttons are stored by rec.index in slots 0..BUTTON_MAX, so every button and tag index must
	/// stay at or below BUTTON_MAX.
	/// </summary>
	private CsButton[] button = new CsButton[BUTTON_MAX+1];

	private ToggleBar toolBar = new ToggleBar();
	/// <summary>
	/// Slots 1..BAR_MAX are filled in the constructor; index 0 means no bar is shown.
	/// </summary>
	private ToggleBar[] propertyBar = new ToggleBar[BAR_MAX+1];
	private int currentPropertyBarIndex = 0;
	private HintPanel hintPanel = new HintPanel();
	private ActionBar actionBar = new ActionBar();
	private MarginPanel leftPanel = new MarginPanel();
	private MarginPanel rightPanel = new MarginPanel();
	private MarginPanel leftBottomPanel = new MarginPanel();
	private ToggleBar editBar = new ToggleBar();
	private MarginPanel bottomPanel = new MarginPanel();
    public Panel editPanel = new Panel();
	private MarginPanel docPanel = new MarginPanel();
	private Panel hScrollPanel = new Panel();
	private Panel xScrollPanel = new Panel();
	private Panel vScrollPanel = new Panel();
	private Panel viewportPanel = new Panel();
	private HScrollBar hScrollBar = new HScrollBar();
	private VScrollBar vScrollBar = new VScrollBar();
	public Viewport viewport = new Viewport();

	public MainForm()
	{
		// Layout is held off until ResumeLayout(false) at the end, so the nested docking is worked
		// out once.
		SuspendLayout();

		// Fill-docked children are added before their edge-docked siblings. WinForms docks from
		// the last-added control back, so the first-added control takes the space that remains.
		hintPanel.Controls.Add(rightPanel);
		hintPanel.Controls.Add(leftPanel);
		hintPanel.Controls.Add(actionBar);

		hintPanel.Dock = DockStyle.Fill;
		
		actionBar.Dock = DockStyle.Top;
		// Three separators lead the action bar before any records add buttons.
		for (int i = 0; i < 3; i++) { actionBar.addSeparator(); }
		
		leftPanel.Controls.Add(leftBottomPanel);
		leftPanel.Dock = DockStyle.Left;
		leftPanel.Size = new Size(LEFT_MARGIN,ANY_INT);

		toolBar.Location = new System.Drawing.Point(2, BUTTON_SIZE);
		leftPanel.Controls.Add(toolBar);

		for (int i = 1; i <= BAR_MAX; i++)
		{
			ToggleBar pb = new ToggleBar();
			// All property bars share one location; showPropertyBar keeps at most one of them
			// visible.
			pb.Location = new Point(2, 110);
			pb.Visible = false;
			leftPanel.Controls.Add(pb);
			propertyBar[i] = pb;
		}

		rightPanel.Controls.Add(docPanel);
		rightPanel.Controls.Add(bottomPanel);
		rightPanel.Dock = DockStyle.Fill;

		leftBottomPanel.Dock = DockStyle.Bottom;
		leftBottomPanel.Size = new Size(ANY_INT,BOTTOM_MARGIN);
		leftBottomPanel.Controls.Add(editBar);
		editBar.Size = new Size(BUTTON_SIZE,BUTTON_SIZE);
		editBar.Location = new Point(13, 41);

		bottomPanel.Controls.Add(editPanel);
		bottomPanel.Dock = DockStyle.Bottom;
		bottomPanel.Size = new Size(ANY_INT,BOTTOM_MARGIN);
		// Shown only through setEditPanelVisible.
		bottomPanel.Visible = false;
		editPanel.Size = new Size(BaseView.PANEL_WIDTH,BOTTOM_MARGIN);

		docPanel.Controls.Add(viewportPanel);
		docPanel.Controls.Add(vScrollPanel);
		docPanel.Controls.Add(hScrollPanel);
		docPanel.Dock = DockStyle.Fill;

		hScrollPanel.Controls.Add(hScrollBar);
		// The corner square fills the gap at the right end of the horizontal bar, under the
		// vertical bar.
		hScrollPanel.Controls.Add(xScrollPanel);
		hScrollPanel.Dock = DockStyle.Bottom;
		hScrollPanel.Size = new Size(ANY_INT,SCROLL_BAR_SIZE);

		xScrollPanel.BackColor = SystemColors.Control;
		xScrollPanel.Dock = DockStyle.Right;
		xScrollPanel.Size = new Size(SCROLL_BAR_SIZE,ANY_INT);
		xScrollPanel.TabIndex = 0;

		vScrollPanel.Controls.Add(vScrollBar);
		vScrollPanel.Dock = DockStyle.Right;
		vScrollPanel.Size = new Size(SCROLL_BAR_SIZE,ANY_INT);

		hScrollBar.Dock = DockStyle.Fill;
		vScrollBar.Dock = DockStyle.Fill;

		viewportPanel.BorderStyle = BorderStyle.FixedSingle;
		viewportPanel.Dock = DockStyle.Fill;
		viewportPanel.Controls.Add(viewport);
		viewport.BackColor = SystemColors.Window;
		viewport.Dock = DockStyle.Fill;
		
		MinimumSize = new Size(MIN_SIZE);
		// The icon is read from an embedded resource named relative to the form type's namespace.
		Icon = new Icon(GetType(), "Resources.ggmapp.ico");
		BackColor = Color.White;
		ClientSize = new Size(650-2, 422);
		Controls.Add(hintPanel);
		Menu = mainMenu1;
		Screen s = Screen.PrimaryScreen;
		System.Drawing.Rectangle r = s.WorkingArea;
		// The window takes 90% of the work area with 5% margins. For a 1920x1040 area at (0,0), it
		// is 1728x936 at (96,52).
		Size = new Size(9*r.Width/10, 9*r.Height/10);
		Location = new Point(r.X+r.Width/20, r.Y+r.Height/20);
		// Manual start position makes Windows keep the Location set above.
		StartPosition = FormStartPosition.Manual;

		Closing += new CancelEventHandler(MainForm_Closing);
		Activated += new EventHandler(MainForm_Activated);
		viewport.Paint += new PaintEventHandler(viewport_Paint);
		viewport.KeyDown += new KeyEventHandler(viewport_KeyDown);
		viewport.MouseDown += new MouseEventHandler(viewport_MouseDown);
		viewport.MouseUp += new MouseEventHandler(viewport_MouseUp);
		viewport.MouseMove += new MouseEventHandler(viewport_MouseMove);
		viewport.Resize += new EventHandler(viewport_Resize);
		hScrollBar.Scroll += new ScrollEventHandler(viewport_Scroll);
		vScrollBar.Scroll += new ScrollEventHandler(viewport_Scroll);

		ResumeLayout(false);
	}
	
	/// <summary>
	/// Records are processed in array order, so a menu item must come before any separator or item
	/// that names it as parent. Every button index must fit the button array.
	/// </summary>
	public void init(Record[] recs)
	{
		Menu_ClickEventHandler = new EventHandler(Menu_Click);

		for (int i = 0; i < recs.Length; i++)
		{
			Record rec = recs[i];

			// Separator and spacer records only add their mark and skip the group switch.
			switch (rec.init)
			{
				case Record.INIT_SEPARATOR:
					menu[rec.parent].MenuItems.Add(new MenuItem("-"));
					continue;

				case Record.INIT_SPACER:
					actionBar.addSeparator();
					continue;
			}

			switch (rec.group)
			{
				case Record.GROUP_MENU_ITEM:
					
					menu[rec.index] = addMenu(rec, rec.index, 0, rec.parent);
					
					// sub or subx0 names the record group that holds this item's choices;
					// addSubMenu reads them from the same array.
					if (rec.sub != 0 || rec.subx0 != 0)
						addSubMenu(rec, recs);
					
					break;

				case Record.GROUP_BUTTON_ITEM:
					
					if (rec.parent == Record.ACTION_PARENT)
					{
						ActionButton ab = new ActionButton(rec.image, rec.hint, rec.index, rec.parent);
						button[rec.index] = ab;
						actionBar.addButton(ab);
					}
					else
					{
						ToggleButton tb = new ToggleButton(rec.image, 0, rec.hint, rec.index, rec.parent);
						button[rec.index] = tb;
						
						ToggleBar tbBar = null;
						// A positive parent selects a property bar and overrides the two checks
						// above. A button that matches no bar is still stored in button but shown
						// nowhere.
						if (rec.parent == Record.TOOL_PARENT) tbBar = toolBar;
						if (rec.parent == Record.EDIT_PARENT) tbBar = editBar;
						if (rec.parent > 0) tbBar = propertyBar[rec.parent];

						if (tbBar != null) tbBar.addButton(tb);
					}
					
					break;
			}
		}

		// context menu
		contextMenu = new ContextMenu();
		// The undo and erase buttons must have been created by the records, or the lookup below
		// fails on a null.
		int[] id = { BUTTON_TASK_UNDO, BUTTON_TASK_ERASE };
		EventHandler onCM = new EventHandler(onPopupMenuClick);
		for (int i = 0; i < id.Length; i++)
		{
			CsButton b = button[id[i]];
			IndexedContextMenuItem im = new IndexedContextMenuItem(b.getButtonIndex());
			im.Text = b.getHint();
			im.Click += onCM;
			contextMenu.MenuItems.Add(im);
			
		}
		// This plain item has no button index and never reaches onPopupMenuClick's handler.
		contextMenu.MenuItems.Add(new MenuItem("Close this menu"));
		contextMenu.Popup += new EventHandler(onContextMenuPopup);
		viewport.ContextMenu = contextMenu;
	}

	public class IndexedContextMenuItem : MenuItem {
		public int buttonIndex;
		public IndexedContextMenuItem(int buttonIndex) {
			this.buttonIndex = buttonIndex;
		}
	}

	/// <summary>
	/// Each context item is enabled unless its button is currently disabled.
	/// </summary>
	private void onContextMenuPopup(object source, EventArgs  e)
	{
		try {
			foreach (MenuItem mi in contextMenu.MenuItems) {
				// The cast fails on the plain closing item. Because it is last, every indexed item
				// has been updated by the time the catch ends the loop.
				IndexedContextMenuItem im = (IndexedContextMenuItem) mi;
				CsButton b = button[im.buttonIndex];
				mi.Enabled = (b.getState() != CsButton.STATE_DISABLED);
			}
		} catch (Exception) { }
	}

	private void onPopupMenuClick(object source, EventArgs  e)
	{
		try {
			IndexedContextMenuItem im = (IndexedContextMenuItem) source;
			App.app.onButtonClick(im.buttonIndex);
		} catch (Exception) { }
	}

	/// <summary>
	/// With sub, every record of that group that has text becomes a choice. With subx0, index 0 is
	/// skipped. For example, subx0 = G over records of group G with indexes 0, 1 and 2 yields
	/// choices 1 and 2, each hung under menu[r.index].
	/// </summary>
	private void addSubMenu(Record r, Record[] recs)
	{
		int sub, subx0;
		if (r.sub != 0) { sub = r.sub; subx0 = 0; }
		else			{ sub = r.subx0; subx0 = 1; }
		for (int i = 0; i < recs.Length; i++)
		{
			Record rec = recs[i];
			if (rec.group != sub || rec.index < subx0 || rec.text == null)
				continue;
			addMenu(rec, r.index, rec.index, r.index);
		}
	}

	private IndexedMenuItem addMenu(Record r, int menuIndex, int valueIndex, int parent)
	{
		IndexedMenuItem mi = new IndexedMenuItem(menuIndex, valueIndex);
		if (parent == 0)
			mainMenu1.MenuItems.Add(mi);
		else
			menu[parent].MenuItems.Add(mi);
		mi.Text = r.text;
		// Zero and the two listed codes give no shortcut; any other value is cast directly to a
		// Shortcut member.
		switch (r.winkey)
		{
			case 0:
				break;
			case 33:
				break;
			case 34:
				break;
			default:
				mi.Shortcut = (Shortcut)r.winkey;
				break;
		}
		mi.Click += Menu_ClickEventHandler;
		return mi;
	}

	public void setMenuEnabled(int menuIndex, bool b)
	{
		menu[menuIndex].Enabled = b;
	}

	public void setMenuText(int menuIndex, string s)
	{
		menu[menuIndex].Text = s;
	}

	public void setButtonEnabled(int buttonIndex, bool b)
	{
		CsButton cb = button[buttonIndex];
		// Only action buttons respond; a toggle button at that index is left unchanged.
		if (cb as ActionButton != null)
			((ActionButton)cb).setEnabled(b);
	}

	public void setButtonPushed(int buttonIndex, bool b)
	{
		CsButton cb = button[buttonIndex];
		// Only toggle buttons respond; an action button at that index is left unchanged.
		if (cb as ToggleButton != null)
			((ToggleButton)cb).setPressed(b);
	}

	/// <summary>
	/// An item with no children acts as a checkbox, checked when valueIndex &gt; 0. Otherwise its
	/// children act as radio items. With choices 1, 2 and 3 and valueIndex 2, only the second is
	/// checked, and a valueIndex matching none clears them all.
	/// </summary>
	public void setMenuChecked(int menuIndex, int valueIndex)
	{
		MenuItem m = menu[menuIndex];
		Menu.MenuItemCollection c = m.MenuItems;
		if (c.Count == 0)
		{
			m.Checked = valueIndex > 0;
		}
		else
			for (int i = 0; i < c.Count; i++)
			{
				IndexedMenuItem ci = (IndexedMenuItem) c[i];
				ci.Checked = (ci.valueIndex == valueIndex);
			}
	}

	private void Menu_Click(object sender, EventArgs  e)
	{
		IndexedMenuItem m = (IndexedMenuItem) sender;
		App.app.onMenuClick(m.menuIndex, m.valueIndex);
	}

	public bool getEditPanelVisible()
	{
		return bottomPanel.Visible;
	}

	/// <summary>
	/// The early return keeps repeated calls from re-centering. Showing the panel re-centers it,
	/// because the bottom panel may have been resized while hidden. The BUTTON_EDIT slot must hold
	/// a ToggleButton for the cast.
	/// </summary>
	public void setEditPanelVisible(bool b)
	{
		if (bottomPanel.Visible == b)
			return;
		bottomPanel.Visible = b;
		if (b) centerEditPanel();
		((ToggleButton) button[BUTTON_EDIT]).setPressed(b);
	}

	public com.zallatix.client.Graphics getViewportGraphics()
	{
		System.Drawing.Graphics g = viewport.CreateGraphics();
		CsGraphics cg = new CsGraphics(g, true);
		// The graphics is offset by the current scroll position, like the one used in
		// viewport_Paint.
		return new com.zallatix.client.Graphics(cg, ScrollManager.getX(), ScrollManager.getY());
	}

	public void setScrollbarState(bool hEnabled, int hMin, int hMax, int hPos, int hWidth,
		bool vEnabled, int vMin, int vMax, int vPos, int vWidth)
	{
		hScrollBar.Enabled = hEnabled;
		if (hEnabled)
		{
			hScrollBar.Minimum = hMin;
			// A WinForms scroll bar reaches at most Maximum-LargeChange+1, so the furthest value
			// is hMax-hWidth. With 0, 1000 and 300, Value runs 0..700 and an arrow click moves 60.
			// The position must lie in range or the Value setter throws.
			hScrollBar.Maximum = hMax-1;
			hScrollBar.Value = hPos;
			hScrollBar.LargeChange = hWidth;
			hScrollBar.SmallChange = hWidth/5;
		}
		
		vScrollBar.Enabled = vEnabled;
		if (vEnabled)
		{
			vScrollBar.Minimum = vMin;
			vScrollBar.Maximum = vMax-1;
			vScrollBar.Value = vPos;
			vScrollBar.LargeChange = vWidth;
			vScrollBar.SmallChange = vWidth/5;
		}
	}

	/// <summary>
	/// Hides the shown bar, then shows the requested one; 0 hides all.
	/// </summary>
	public void showPropertyBar(int barIndex)
	{
		if (currentPropertyBarIndex == barIndex) return;
		if (currentPropertyBarIndex != 0)
			propertyBar[currentPropertyBarIndex].Visible = false;
		if (barIndex != 0)
			propertyBar[barIndex].Visible = true;
		currentPropertyBarIndex = barIndex;
	}

	/// <summary>
	/// Rebuilds the figure bar from the current configuration's tags. reset keeps the bar's first
	/// baseN buttons, and the tags fill the slots that follow.
	/// </summary>
	public void onConfigChange()
	{
		TagImage[] ctags = App.app.getExpandedCurrentConfig().tags;
		ToggleBar tpb = propertyBar[BAR_FIGURE];
		tpb.reset();
		// Trailing null tags are dropped; tags of 6 entries with the last two null give j = 3.
		// Index 0 is never used.
		int j = ctags.Length-1;
		while ((j > 0) && (ctags[j] == null)) j--;
		for (int i = 1; i <= j; i++)
		{
			TagImage t = ctags[i];
			if (t != null)
			{
				// Tag i maps to button TAG_BUTTON-1+i, so tag 1 is TAG_BUTTON. That slot must
				// already hold a ToggleButton whose state the new button takes over.
				int buttonIndex = CsButton.TAG_BUTTON-1+i;
				ToggleButton tb = new ToggleButton(t.image, -1, t.name, buttonIndex, BAR_FIGURE);
				ToggleButton ob = (ToggleButton) button[buttonIndex];
				button[buttonIndex] = tb;
				tb.setState(ob.getState());
				tpb.addButton(tb);
			}
			else tpb.skipButton();
		}
	}

	private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Closing is cancelled unless the application agrees to discard unsaved work.
		if (!App.app.confirmDiscard())
			e.Cancel = true;
	}
	
	private void MainForm_Activated(object sender, EventArgs e)
	{
		App.clipboard.refreshStringOnly();
	}

	public class Viewport : UserControl
	{
		public Viewport() : base()
		{
			// Double buffering with all painting in WM_PAINT stops the background erase that would
			// flicker between frames.
			SetStyle(ControlStyles.DoubleBuffer, true);
			
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// prevents erase/repaint
		}
	}

	private void viewport_Paint(object sender, PaintEventArgs e)
	{
		CsGraphics cs = new CsGraphics(e.Graphics, true);
		com.zallatix.client.Graphics g = new com.zallatix.client.Graphics(cs, ScrollManager.getX(), ScrollManager.getY());
		App.app.paint(g, false);
	}

	private void viewport_KeyDown(object sender, KeyEventArgs e)
	{
		try {
			// Only Control alone counts; Ctrl+Shift or any other combination is ignored.
			if (Control.ModifierKeys != Keys.Control) return;
			int key;
			switch (e.KeyCode)
			{
				case Keys.Left:		key = CanvasPane.KEY_LEFT		; break;
				case Keys.Up:		key = CanvasPane.KEY_UP			; break;
				case Keys.Right:	key = CanvasPane.KEY_RIGHT		; break;
				case Keys.Down:		key = CanvasPane.KEY_DOWN		; break;
				default:			return;
			}
			App.app.onKeyPress(key);
		}
		catch (Exception) { }
	}

	private void viewport_MouseDown(object sender, MouseEventArgs e)
	{
		try {
			int mode;
			// A right click takes precedence over modifiers. Shift or Control held together counts
			// as a plain press.
			if (e.Button == MouseButtons.Right) mode = CanvasPane.MOUSE_DOWN_RIGHT;
			else switch (Control.ModifierKeys)
			{
				case Keys.Shift:	mode = CanvasPane.MOUSE_DOWN_SHIFT  ; break;
				case Keys.Control:	mode = CanvasPane.MOUSE_DOWN_CTRL   ; break;
				default:			mode = CanvasPane.MOUSE_DOWN        ; break;
			}
			App.app.onMouseEvent(mode, e.X, e.Y);
		}
		catch (Exception) { }
	}

	private void viewport_MouseUp(object sender, MouseEventArgs e)
	{
		try {
			App.app.onMouseEvent(CanvasPane.MOUSE_UP, e.X, e.Y);
		}
		catch (Exception) { }
	}

	private void viewport_MouseMove(object sender, MouseEventArgs e)
	{
		HintPanel.disarm();
		try {
			// Movement with any button held is reported as a drag.
			App.app.onMouseEvent((e.Button == MouseButtons.None) ? CanvasPane.MOUSE_MOVE : CanvasPane.MOUSE_DRAG, e.X, e.Y); }
			catch (Exception) { }
	}

	private void viewport_Resize(object sender, EventArgs e)
	{
		// The scroll manager gets the new size first; the edit panel is then re-centered for the
		// new width.
		ScrollManager.onViewportResize(viewport.Width, viewport.Height);
		centerEditPanel();
	}

	private void viewport_Scroll(object sender, ScrollEventArgs e)
	{
		// Either bar sends both values; a disabled bar holds a stale one, so the view's own
		// position stands for it.
		App.app.onViewportScroll(hScrollBar.Enabled ? hScrollBar.Value : ScrollManager.getX(),
			vScrollBar.Enabled ? vScrollBar.Value : ScrollManager.getY());
	}

	private void centerEditPanel()
	{
		// The panel is centered, and the offsets clamp at 0 so its left and top edges stay visible
		// when the bottom panel is smaller. Both panels are BOTTOM_MARGIN high, so y is normally
		// 0.
		int x = (bottomPanel.Width-editPanel.Width)/2;
		int y = (bottomPanel.Height-editPanel.Height)/2;
		x = Math.Max(x, 0);
		y = Math.Max(y, 0);
		editPanel.Location = new Point(x, y);
	}
}
}
