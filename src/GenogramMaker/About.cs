/*
 * Builds a fixed-size About dialog centered on its parent, with the program title from
 * Preload.TITLE in a centered label above a single OK button.
 */
using System.Drawing;
using System.Windows.Forms;

using Point = System.Drawing.Point;

namespace GenogramMaker
{
/// <summary>
/// Fixed dialog showing the program title; OK, Enter or Escape closes it.
/// </summary>
public class About : Form
{
	public About()
	{
		Text = "About";
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		ClientSize = new Size(280, 110);

		Label title = new Label();
		title.Text = com.zallatix.client.Preload.TITLE;
		title.TextAlign = ContentAlignment.MiddleCenter;
		title.Location = new Point(10, 20);
		title.Size = new Size(260, 30);
		Controls.Add(title);

		Button okButton = new Button();
		okButton.Text = "OK";
		okButton.DialogResult = DialogResult.OK;
		// An x of 102 centers the 75-wide button in the 280-wide client area, as (280 - 75) / 2 =
		// 102.
		okButton.Location = new Point(102, 70);
		okButton.Size = new Size(75, 23);
		Controls.Add(okButton);

		AcceptButton = okButton;
		// With the one button also the cancel button, Escape returns DialogResult.OK, not Cancel.
		CancelButton = okButton;
	}
}
}
