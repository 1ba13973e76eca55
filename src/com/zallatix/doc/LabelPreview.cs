/*
 * Rubber-band preview for placing a new label. Constructing it clears the selection and refreshes
 * the view. While dragging it shows a zero-width rectangle of the default label height at the
 * current point, and on finish it creates a label anchored at the end point.
 */
namespace com.zallatix.doc {
using Point=com.zallatix.client.Point;
using Rectangle=com.zallatix.client.Rectangle;
using Graphics=com.zallatix.client.Graphics;

public class LabelPreview : Preview {

    public LabelPreview() {
	Element.deselectAll();
	Operations.updateView();
    }

    public override void paint(Graphics g, Point p0, Point p1, bool paintAll) {
	int height = Label.getDefaultLabelHeight();
	Rectangle r = new Rectangle(p1, 0, height);
	g.drawPreviewRectangle(r);
    }

    public override Element finish(Point p0, Point p1) {
	return new Label(p1);
    }

}
}
