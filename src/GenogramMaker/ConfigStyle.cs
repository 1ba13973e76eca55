/*
 * Edits one Field's initial orientation and style flags in a modal dialog. Nine StyleButtons in a
 * 3 by 3 grid pick orientation 1 to 9, and each routes its click through the static instance to
 * buttonSelected. Four checkboxes map by position onto FIELDINIT masks. The static init fills the
 * shared button images, so it has to run before a dialog is built; the field is written only in
 * okButton_Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.zallatix.blob;
using com.zallatix.client;
using static com.zallatix.client.Framework;
using Point = System.Drawing.Point;

namespace GenogramMaker {

	public class StyleButton : ToggleButton {
		private int buttonIndex;
		
		public StyleButton(Blob b, int buttonIndex) : base(b, 0, null, 0, 0) {
			this.buttonIndex = buttonIndex;
		}
		
        /// <summary>
        /// The click reaches whichever dialog was constructed last, through the static instance.
        /// </summary>
        public override void click() {
           ConfigStyleDialog.instance.buttonSelected(buttonIndex);
        }
    }
    
    public class ConfigStyleDialog : Form {
        public static ConfigStyleDialog instance;
        
        private const int BUTTON_COUNT = 9;
        /// <summary>
        /// Static and shared by every dialog; slots that init did not fill stay null.
        /// </summary>
        private static Blob[] image = new Blob[BUTTON_COUNT];
        private StyleButton[] button = new StyleButton[BUTTON_COUNT];
        
        private static string[] checkboxName = new string[] { "Blend", "Italic", "Bold", "Hide" };
        /// <summary>
        /// Masks line up with checkboxName by position.
        /// </summary>
        private static int[] checkboxMask = new int[] { FIELDINIT_BLEND, FIELDINIT_ITALIC, FIELDINIT_BOLD, FIELDINIT_HIDE };
        private const int CHECKBOX_COUNT = 4;
        private CheckBox[] checkbox;

        private Button okButton;
        private Button cancelButton;
		private Field f;
		
		private int currentOrientation;
        
        public ConfigStyleDialog(Field f) {
			instance = this;
			this.f = f;
			// Orientation is 1-based, and button i is pressed when i + 1 equals it; for example,
			// orientation 5 presses button 4, the centre of the grid.
			currentOrientation = f.initialOrientation;
		
			Text = "Field style - " + f.name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(252, 169);
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
            
			for(int i = 0; i < BUTTON_COUNT; i++) {
				// Cells are 22 pixels, three to a row: button 4 lands at (50, 50) and button 8 at
				// (72, 72).
				int x = 28 + (i % 3) * 22;
				int y = 28 + (i / 3) * 22;
				StyleButton b = new StyleButton(image[i], i);
				b.Location = new Point(x, y);
				Controls.Add(b);
				button[i] = b;
			}			
			
			updateButtons();

			checkbox = new CheckBox[CHECKBOX_COUNT];
		   			
			EventHandler handler = new EventHandler(onCheckChanged);
			
			for(int i = 0; i < CHECKBOX_COUNT; i++) {
				CheckBox c = new CheckBox();
				
				c.Text = checkboxName[i];
				// Integer division spaces the four boxes at y = 15, 37, 60 and 82.
				c.Location = new Point(152, 15 + i * 90 / CHECKBOX_COUNT);
				c.Size = new Size(60, 25);
				c.Checked = ((f.initialMask & checkboxMask[i]) != 0);
				c.CheckedChanged += handler;

	            Controls.Add(c);
				checkbox[i] = c;
			}

            okButton = new Button();
            okButton.Text = "OK";
            okButton.Location = new Point(28, 130);
            okButton.Size = new Size(75, 23);
            okButton.Click += new System.EventHandler(okButton_Click);
            Controls.Add(okButton);
            
            cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Location = new Point(140, 130);
            cancelButton.Size = new Size(75, 23);
            cancelButton.DialogResult = DialogResult.Cancel;
            Controls.Add(cancelButton);
            CancelButton = cancelButton;
        }
        
		/// <summary>
		/// Only the first nine orientation records with images can be stored. A tenth would overflow
		/// the image array.
		/// </summary>
		public static void init(Record[] r) {
			int j = 0;
			
			for(int i = 0; i < r.Length; i++) {
				Record record = r[i];
				if(record.group == GROUP_ORIENTATION && record.image != null) {
					image[j] = record.image;
					j++;
				}
			}
		}
				
		// Buttons

	    public void buttonSelected(int buttonIndex) {
			currentOrientation = buttonIndex + 1;
			updateButtons();
	    }
	    
	    private void updateButtons() {
			for(int i = 0; i < BUTTON_COUNT; i++)
				button[i].setPressed(i + 1 == currentOrientation);
	    }
		
		// Checkboxes 

		private void onCheckChanged(object sender, System.EventArgs e) {
			// Italic and Bold exclude each other, so checking one clears the other. Clearing it
			// fires this handler again with only one box checked, so neither condition holds and
			// it stops there.
			if(sender == checkbox[1] && checkbox[1].Checked && checkbox[2].Checked)
				checkbox[2].Checked = false;

			if(sender == checkbox[2] && checkbox[1].Checked && checkbox[2].Checked)
				checkbox[1].Checked = false;
		}		
		
		// Ok and cancel
		
		private void okButton_Click(object sender, System.EventArgs e) {
			f.initialOrientation = currentOrientation;
			// The mask is rebuilt from zero, so bits outside the four checkbox masks are dropped.
			// Cancel never reaches here and leaves the field as it was.
			f.initialMask = 0;
				
			for(int i = 0; i < CHECKBOX_COUNT; i++)
				if(checkbox[i].Checked)
					f.initialMask |= checkboxMask[i];
        
			DialogResult = DialogResult.OK;
		}
    }

}
