/*
 * Shows one line of text in a black-outlined box on the system info color. Call set before
 * painting, since it stores the text and measures the size that the paint handler draws from.
 */
namespace GenogramMaker {

using System.Drawing;
using System.Windows.Forms;

public class Hint : UserControl {
	const int PADDING = 2;
	const int OFFSET = 20;

	static Pen PEN = new Pen(Color.Black);
	static Brush BRUSH = new SolidBrush(Color.Black);

	int width;
	int height;
	string s;

	public Hint() {
		BackColor = SystemColors.Info;
		Paint += new PaintEventHandler(Hint_Paint);
	}
	
	public void set(Point p, string s) {
		this.s = s;
		Graphics g = CreateGraphics();
		width = (int)g.MeasureString(s, Font).Width + 2*PADDING;
		g.Dispose();
		height = Font.Height + 2*PADDING;
		SetBounds(p.X, p.Y + OFFSET, this.width, this.height);
	}
	
	void Hint_Paint(object sender, PaintEventArgs e) {
		Graphics g = e.Graphics;
		// Subtracting one keeps the right and bottom edges of the outline inside the control's
		// bounds.
		g.DrawRectangle(PEN, 0, 0, width -1, height -1);
		g.DrawString(s, Font, BRUSH, PADDING, PADDING);
	}
}
}
