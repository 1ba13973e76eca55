namespace GenogramMaker {
using System.Windows.Forms;

using com.zallatix.client;

public class CsFieldIndexedEdit : System.Windows.Forms.TextBox {
	public int index;
	public CsFieldIndexedEdit ( int index ) {
		this.index = index;
	}
}

public class CsField {

	public Label label;
	public CsFieldIndexedEdit edit;

	/// <summary>
	/// Single multiline edit centred in the PANEL_WIDTH by PANEL_HEIGHT panel: 270 wide gives x 90,
	/// 70 high gives y 17.
	/// </summary>
	public CsField ( Field field ) {
		field.tool = this;

		edit = new CsFieldIndexedEdit( 0 );
		edit.Multiline = true;
		edit.Size = new System.Drawing.Size( 270, 70 );
		edit.Location = new System.Drawing.Point( (BaseView.PANEL_WIDTH - edit.Width) / 2, (BaseView.PANEL_HEIGHT - edit.Height) / 2 );
	}

	// normal field
	public CsField ( Field field, int index ) {
		field.tool = this;

		edit = new CsFieldIndexedEdit( index );

		label = new Label();
		label.Text = field.name;
	}

	public void mount ( Panel panel ) {
		if ( label != null ) {
			panel.Controls.Add( label );
		}
		panel.Controls.Add( edit );
	}

	/// <summary>
	/// Only for fields built with a label; the label-only constructor leaves it null.
	/// </summary>
	public void schemaField () {
		edit.Enabled = false;
		edit.BackColor = System.Drawing.Color.White;
		label.Cursor = Cursors.Default;
	}

	public void reposition ( int x, int y, int w ) {
		label.Location = new System.Drawing.Point( x, y );
		// The label is as high as a line of its text as drawn: Mono draws no line that does not
		// fit whole.
		label.Size = new System.Drawing.Size( w, TextRenderer.MeasureText( "X", label.Font ).Height );
		// Edit sits GAP pixels under a line of the label's font.
		edit.Location = new System.Drawing.Point( x, y + label.Font.Height + BaseView.GAP );
		edit.Size = new System.Drawing.Size( w, BaseView.EDIT_HEIGHT );
	}

	public void dispose () {
		if ( label != null ) {
			label.Dispose();
		}
		edit.Dispose();
	}
}
}
