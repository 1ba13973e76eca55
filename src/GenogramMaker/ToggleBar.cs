/*
 * Lays out toggle buttons two per row in 22-pixel cells and shows at most maxN of them. Beyond
 * that, a vertical scroll bar shifts the view one row (two buttons) per step. reset drops buttons
 * past baseN, so the first baseN buttons stay while later ones are rebuilt.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using com.zallatix.client;
using Point = System.Drawing.Point;

namespace GenogramMaker
{
public class ToggleBar : MarginPanel
{
	private const int MAX_BUTTONS = 32;
	private const int BUTTON_SIZE = 22;
	private const int SCROLL_GAP = 7;
	private const int SCROLL_HEIGHT = 32;
	private const int DEFAULT_BASE_N = 16;
	private const int DEFAULT_MAX_N = 12;

	/// <summary>
	/// Holds at most 32 buttons; adding more overruns the array.
	/// </summary>
	private ToggleButton[] buttons = new ToggleButton[MAX_BUTTONS];
	private int baseN, maxN, n;
	private int state;
	private VScrollBar upDown;

	public ToggleBar() : this(DEFAULT_BASE_N, DEFAULT_MAX_N)
	{
	}

	public ToggleBar(int baseN, int maxN) : base()
	{
		this.baseN = baseN;
		this.maxN = maxN;
		upDown = new VScrollBar();
		// Sits under the visible rows: with maxN 12 that is 6 rows, so y = 6*22+7 = 139.
		upDown.Location = new Point(0, (maxN+1)/2*BUTTON_SIZE+SCROLL_GAP);
		upDown.Size = new Size(44, SCROLL_HEIGHT);
		upDown.SmallChange = 1;
		upDown.LargeChange = 1;
		upDown.Minimum = 0;
		upDown.Maximum = 0;
		upDown.Value = 0;
		upDown.ValueChanged += new EventHandler(upDown_ValueChanged);
	}

	public void skipButton()
	{
		ToggleButton b = new ToggleButton(null, 0, null, 0, 0);
		b.setState(CsButton.STATE_SKIP);
		addButton(b);
	}

	public void addButton(ToggleButton b)
	{
		if (n < maxN)
			b.Location = new Point((n%2)*BUTTON_SIZE, (n/2)*BUTTON_SIZE);
		else
		{
			b.Location = new Point(0, -BUTTON_SIZE);
			// Overflowing buttons start off-view. Maximum counts extra rows: n = 12 or 13 gives 1,
			// and 14 gives 2.
			upDown.Maximum = Math.Max(0, (n-maxN)/2+1);
		}
		// The scroll bar is added once, with the first button past maxN.
		if (n == maxN) Controls.Add(upDown);
		buttons[n++] = b;
		Controls.Add(b);
		setSize();
	}

	public void reset()
	{
		setScrollState(0);
		for (int i = baseN; i < n; i++)
		{
			Controls.Remove(buttons[i]);
			buttons[i] = null;
		}
		if (n > maxN)
			if (baseN > maxN)
				upDown.Maximum = Math.Max(0, (baseN+1-maxN)/2);
			else
				Controls.Remove(upDown);
		n = baseN;
		setSize();
	}

	private void setSize()
	{
		int mn = Math.Min(n, maxN);
		mn = Math.Max(mn, 1);
		int h = (mn+1)/2*BUTTON_SIZE;
		if (n > maxN) h += SCROLL_GAP+SCROLL_HEIGHT;
		Size = new Size(44, h);
	}

	public void setScrollState(int state)
	{
		if (this.state == state) return;
		this.state = state;
		upDown.Value = state;
		for (int i = 0; i < n; i++)
		{
			Control b = buttons[i];
			// Only buttons from row state through the next maxN buttons stay in view. For example,
			// state 1 with maxN 12 shows buttons 2..13 shifted up one row, and the rest move
			// off-view.
			if (i >= 2*state && i < (2*state)+maxN)
			{
				b.Location = new Point((i%2)*BUTTON_SIZE, (i/2-state)*BUTTON_SIZE);
			}
			else
				b.Location = new Point(-BUTTON_SIZE, 0);
		}
	}

	public int getScrollState()
	{
		return state;
	}

	private void upDown_ValueChanged(object sender, EventArgs e)
	{
		setScrollState(upDown.Value);
	}
}
}
