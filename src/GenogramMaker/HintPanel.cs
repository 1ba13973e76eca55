namespace GenogramMaker {

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

/// <summary>
/// Shows one shared hint after DELAY milliseconds without movement; arming again restarts the wait.
/// </summary>
public class HintPanel : MarginPanel {
	private static HintPanel hintPanel;
	private static Thread thread;
	private static Hint hint = new Hint();
	private delegate void SafeShow();

	const int DELAY = 750;
	static long showAt;
	static bool isShowing = false;

	static long now() {
		return(DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
	}

	private void show() {
		hintPanel.Controls.Add(hint);
		hint.BringToFront();
		isShowing = true;
	}

	private static void hide() {
		if (isShowing) {
			isShowing = false;
			hintPanel.Controls.Remove(hint);
		}
	}

	public HintPanel() {
		hintPanel = this;
	}

	public void arm(Point p, string s) {
		hide();
		hint.set(PointToClient(p), s);
		// Pushing the deadline forward is enough, as the running thread re-checks it after every
		// sleep.
		showAt = now() + DELAY;
		if (thread == null) {
			thread = new Thread(new ThreadStart(ThreadProc));
			thread.Start();
		}
	}

	public static void disarm() {
		if (thread != null) {
			// Interrupt wakes the sleeping thread, which then quits without showing.
			thread.Interrupt();
			thread = null;
		}
		hide();
	}
	
	public static void ThreadProc() {
		try {
			long delta;
			while ((delta = showAt - now()) > 0) Thread.Sleep((int)delta);
			// Controls may only be changed on the UI thread, so the show is marshalled through
			// Invoke.
			hintPanel.Invoke(new SafeShow(hintPanel.show));
		} catch (ThreadInterruptedException) {}
		// The window may have closed during the wait, and the panel with it.
		catch (InvalidOperationException) {}
		// A worker that disarm has already let go leaves the field to the one armed after it.
		if (thread == Thread.CurrentThread) thread = null;
	}
}
}
