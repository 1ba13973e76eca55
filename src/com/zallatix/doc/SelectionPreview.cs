/*
 * Rubber-band selection. paint draws a dotted highlight rectangle spanning the two points.
 * setState selects every element that overlaps it, deselects the rest, and refreshes the view only
 * if some selection changed.
 */
namespace com.zallatix.doc {

using com.zallatix.client;

public class SelectionPreview : Preview {
	public SelectionPreview() {
		Element.deselectAll();
		Operations.updateView();
	}
	
	Rectangle span(Point p0, Point p1) {
		return Rectangle.span(new Rectangle(p0,p0), new Rectangle(p1,p1));
	}
	
	public override void paint(Graphics g, Point p0, Point p1, bool paintAll) {
		g.drawSimpleRectangle(g.getPen(Pen.HIGHLIGHT_DOTTED), span(p0,p1));
	}
	
	public override void setState(Point p0, Point p1) {
		bool repaint = false;
		Rectangle r = span(p0,p1);
		com.zallatix.util.GEnumeration elements = Element.elements();
		while (elements.hasMoreElements()) {
			Element e = (Element)elements.nextElement();
			repaint = (e.setSelected(e.overlaps(r))) ? true : repaint;
		}
		if (repaint) Operations.updateView();
	}
}
}
