using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using com.zallatix.blob;
using com.zallatix.client;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace GenogramMaker
{
/// <summary>
/// 22x22 button painted from a 16x16 tag image by ButtonFace, one precomputed bitmap per state.
/// By default it behaves as a push button: up, down while pressed, and a release inside clicks.
/// </summary>
public class CsButton : Control
{
	public const int ARMED = 0;
	public const int ARMED_PRESSED = 1;
	public const int PRESSED = 2;
	public const int PRESSED_DISABLED = 3;
	public const int PRESSED_BROKEN = 4;
	public const int STATE_DISABLED = 5;
	public const int STATE_SKIP = 6;
	private const int STATE_COUNT = 7;

	public const int TAG_BUTTON = Framework.BUTTON_FIGURE_CUSTOM_A;

	private ButtonFace face;
	/// <summary>
	/// Indexed by state; the states given to the constructor are built at once, any other on
	/// first paint.
	/// </summary>
	private Bitmap[] faces = new Bitmap[STATE_COUNT];
	private string hint;
	private int buttonIndex;
	private int state = ARMED;
	private bool mouseDown;
	private Point hintPoint;

	public CsButton(Blob image, int mask, string hint, int buttonIndex, int barIndex, int[] states)
	{
		this.hint = hint;
		this.buttonIndex = buttonIndex;
		face = new ButtonFace(image, mask);
		foreach (int s in states)
			faces[s] = makeFace(s);

		SetStyle(ControlStyles.DoubleBuffer, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		SetStyle(ControlStyles.UserPaint, true);
		Size = new Size(ButtonFace.BUTTON_SIZE, ButtonFace.BUTTON_SIZE);

		Paint += new PaintEventHandler(CsButton_Paint);
		MouseDown += new MouseEventHandler(CsButton_MouseDown);
		MouseUp += new MouseEventHandler(CsButton_MouseUp);
		MouseMove += new MouseEventHandler(CsButton_MouseMove);
		MouseLeave += new EventHandler(CsButton_MouseLeave);
	}

	public int getState()
	{
		return state;
	}

	public void setState(int state)
	{
		this.state = state;
		Invalidate();
	}

	public int getButtonIndex()
	{
		return buttonIndex;
	}

	public string getHint()
	{
		return hint;
	}

	public virtual void press()
	{
		if (state == ARMED) setState(ARMED_PRESSED);
	}

	public virtual void release()
	{
		if (state == ARMED_PRESSED)
		{
			setState(ARMED);
			click();
		}
	}

	public virtual void cancel()
	{
		if (state == ARMED_PRESSED) setState(ARMED);
	}

	public virtual void click()
	{
		App.app.onButtonClick(buttonIndex);
	}

	private static int faceState(int state)
	{
		switch (state)
		{
			case ARMED_PRESSED:
			case PRESSED_BROKEN:
				return ButtonFace.DOWN_STATE;
			case PRESSED:
				return ButtonFace.SELECTED_STATE;
			case PRESSED_DISABLED:
			case STATE_DISABLED:
				return ButtonFace.DISABLED_STATE;
			default:
				return ButtonFace.UP_STATE;
		}
	}

	/// <summary>
	/// PANEL_PIXEL is 0, fully transparent, so the background painted beneath shows through.
	/// </summary>
	private Bitmap makeFace(int state)
	{
		int[] pixels = face.getPixels(faceState(state));
		int n = ButtonFace.BUTTON_SIZE;
		Bitmap bm = new Bitmap(n, n, PixelFormat.Format32bppArgb);
		BitmapData d = bm.LockBits(new Rectangle(0, 0, n, n), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
		try
		{
			for (int y = 0; y < n; y++)
				Marshal.Copy(pixels, y*n, new IntPtr(d.Scan0.ToInt64() + (long)y*d.Stride), n);
		}
		finally
		{
			bm.UnlockBits(d);
		}
		return bm;
	}

	private void CsButton_Paint(object sender, PaintEventArgs e)
	{
		if (state == STATE_SKIP) return;
		if (faces[state] == null) faces[state] = makeFace(state);
		e.Graphics.DrawImage(faces[state], 0, 0, Width, Height);
	}

	private void CsButton_MouseDown(object sender, MouseEventArgs e)
	{
		HintPanel.disarm();
		if (state == STATE_SKIP || e.Button != MouseButtons.Left) return;
		mouseDown = true;
		press();
	}

	private void CsButton_MouseUp(object sender, MouseEventArgs e)
	{
		if (!mouseDown || e.Button != MouseButtons.Left) return;
		mouseDown = false;
		if (ClientRectangle.Contains(e.X, e.Y)) release();
		else cancel();
	}

	private void CsButton_MouseMove(object sender, MouseEventArgs e)
	{
		if (state == STATE_SKIP || hint == null || e.Button != MouseButtons.None) return;
		// Re-arming restarts the hint delay; a repeated move to the same point is ignored, as the
		// hint appearing may itself send one.
		Point p = Cursor.Position;
		if (p == hintPoint) return;
		hintPoint = p;
		for (Control c = Parent; c != null; c = c.Parent)
		{
			HintPanel hp = c as HintPanel;
			if (hp != null)
			{
				hp.arm(p, hint);
				break;
			}
		}
	}

	private void CsButton_MouseLeave(object sender, EventArgs e)
	{
		hintPoint = Point.Empty;
		HintPanel.disarm();
	}
}
}
