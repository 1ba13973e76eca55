using System.Drawing;

using Point = System.Drawing.Point;

namespace GenogramMaker
{
/// <summary>
/// Single row of action buttons, laid out left to right; each separator leaves a gap.
/// </summary>
public class ActionBar : MarginPanel
{
	private const int BUTTON_SIZE = 22;
	private const int SEPARATOR_WIDTH = 8;
	private const int MARGIN = 2;

	private int x;

	public ActionBar()
	{
		Height = BUTTON_SIZE + 2*MARGIN;
	}

	public void addButton(ActionButton b)
	{
		b.Location = new Point(x, MARGIN);
		x += BUTTON_SIZE;
		Controls.Add(b);
	}

	public void addSeparator()
	{
		x += SEPARATOR_WIDTH;
	}
}
}
