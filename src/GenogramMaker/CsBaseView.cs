/*
 * Binds a BaseView's fields to Windows Forms controls. Each Field keeps its CsField in field.tool,
 * and the CsField holds the label and edit box. The factories build a view for a table's fields or
 * a single label edit. mount adds every control to a panel, repositionField places them, and
 * dispose frees them and clears each tool.
 */
namespace GenogramMaker {
using System.Windows.Forms;

using com.zallatix.client;
using com.zallatix.util;

internal class CsBaseView : BaseView {

	private Panel panel;

	private CsBaseView ( GVector fields ) {
		this.fields = fields;
	}

	public static CsBaseView createTableView ( Table table ) {
		CsBaseView v = new CsBaseView( table );
		// Element 0 of the table is skipped. Each CsField stores itself in f.tool, so
		// repositionField finds it and does not mount it while the view still has no panel.
		for ( int i = 1; i < table.size(); i++ ) {
			Field f = (Field) table.elementAt( i );
			new CsField( f, i );
			v.repositionField( f );
		}
		return v;
	}

	public static CsBaseView createLabelView () {
		Field field = new Field();
		new CsField( field );
		GVector fields = new GVector( 1 );
		fields.addElement( field );
		return new CsBaseView( fields );
	}

	public override void repositionField ( Field f, int x, int y, int w ) {
		CsField csField = (CsField) f.tool;
		// A field with no tool gets a CsField with index 42 here and is mounted at once, which
		// needs mount to have set panel first.
		bool mount = ( csField == null );
		if ( mount ) {
			f.tool = csField = new CsField( f, 42 );
		}
		csField.reposition( x, y, w );
		if ( mount ) {
			csField.mount( panel );
		}
	}

	public void mount ( Panel panel ) {
		this.panel = panel;
		GEnumeration e = fields.elements();
		while ( e.hasMoreElements() ) {
			Field f = (Field) e.nextElement();
			// Null entries in fields are skipped, both here and in dispose.
			if ( f != null ) {
				CsField csField = (CsField) f.tool;
				csField.mount( panel );
			}
		}
	}

	public override void dispose () {
		GEnumeration e = fields.elements();
		while ( e.hasMoreElements() ) {
			Field f = (Field) e.nextElement();
			if ( f != null ) {
				CsField csField = (CsField) f.tool;
				// The tool is cleared before disposal, so a later repositionField for this field
				// builds and mounts a fresh CsField.
				f.tool = null;
				if ( csField != null ) {
					csField.dispose();
				}
			}
		}
		panel = null;
	}
}
}
