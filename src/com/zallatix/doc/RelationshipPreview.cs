/*
 * Rubber-band preview for drawing a relationship. The first figure hit under the pointer becomes
 * f1, and a thick line runs from its center to the pointer. A figure under the pointer becomes the
 * candidate f2 unless it is f1 or already related to f1. Selection marks both figures, and the
 * view refreshes only when a selection changed. finish creates the relationship only when both
 * figures are set, and otherwise deselects them.
 */
namespace com.zallatix.doc {

using com.zallatix.client;

public class RelationshipPreview : Preview {
	Figure f1;
	Figure f2;
	Point p0a;
	
	public RelationshipPreview() {
		Element.deselectAll();
		Operations.updateView();
	}
	
	public override void paint(Graphics g, Point p0, Point p1, bool paintAll) {
		Figure f3 = (Figure)Element.find(new Rectangle(p1,p1), Element.FIGURE_MARGIN, typeof(Figure), null);
		bool repaint = false;
		if (f1 != null && f3 != null) {
			com.zallatix.util.GEnumeration elements = Element.elements();
			while (elements.hasMoreElements()) {
				object f = elements.nextElement();
				if (f is Relationship) {
					Relationship relationship = (Relationship)f;
					// An existing relationship between the pair blocks a second one.
					if (relationship.leaders.contains(f1) && relationship.leaders.contains(f3)) {
						f3 = null;
						break;
					}
				}
			}
		}
		if (f1 == null) {
			if (f3 != null) {
				f1 = f3;
				p0a = f1.getInnerRange().center();
				repaint = f1.setSelected(true);
			} else {
				return;
			}
		}
		g.drawLine(g.getPen(Pen.FOREGROUND_THICK), p0a, p1);
		if (f2 != null && f2 != f3) {repaint = (f2.setSelected(false)) ? true : repaint; f2 = null;}
		if (f3 != null && f3 != f1) {
			f2 = f3;
			if (f2 != null) repaint = (f2.setSelected(true)) ? true : repaint;
		}
		if (repaint) Operations.updateView();
	}
	
	public override Element finish(Point p0, Point p1) {
		if (f1 == null || f2 == null) {
			if (f1 != null) f1.setSelected(false);
			if (f2 != null) f2.setSelected(false);
			return null;
		}
		return new Relationship(f1, f2);
	}
}
}
