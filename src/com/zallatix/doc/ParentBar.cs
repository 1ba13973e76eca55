/*
 * Draws the vertical bar from a parent figure down to the family bars that it leads into.
 * onLinkChange rescans the leaders and sorts each FamilyBar to the left or right side by comparing
 * this bar with that family's other parent bar. It keeps the lowest bottom on each side. update
 * then sets the range from just below the figure down to the deeper side, and paint draws either
 * one line or, with the fork flag, a separate line per side.
 */
namespace com.zallatix.doc {

using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.util;

public class ParentBar : Element {
	private int[] DEFAULT_PROPERTIES = {
		Key.FOREGROUND, 1,
		Key.PEDIGREE_THICK, 0,
		Framework.KEY_PENCOLOR, Framework.COLOR_BLACK,
		Key.FORK, 0
	};
	
	public Figure parent;
	public bool hasLeft;
	public bool hasRight;
	public int bottomLeftY;
	public int bottomRightY;
	
	public ParentBar(Figure parent) {
		properties.init(DEFAULT_PROPERTIES);
		this.parent = parent;
		link(parent);
	}
	
	public ParentBar(int handle) : base(handle) {
		properties.init(DEFAULT_PROPERTIES);
	}

	int getLineWidth() {
		int width = 1;
		if (properties.getLogicalValue(Key.PEDIGREE_THICK)) width *= 2;
		return width;
	}

	/// <summary>
	/// For example, a thick forked bar is 1*2*3 = 6 wide.
	/// </summary>
	int getWidth() {
		int width = getLineWidth();
		if (properties.getLogicalValue(Key.FORK)) width *= 3;
		return width;
	}

	/// <summary>
	/// Returns the first Figure among the leaders, or null when none is linked.
	/// </summary>
	public Figure getParent() {
		GEnumeration elements = leaders.elements();
		while (elements.hasMoreElements()) {
			object f = elements.nextElement();
			if (f is Figure) return (Figure)f;
		}
		return null;
	}
	
	/// <summary>
	/// With width 1 the bar spans x to x+1. With width 6 it spans x-3 to x+3.
	/// </summary>
	public int getLeftX() {
		return getParent().position.x - getWidth() / 2;
	}

	public int getRightX() {
		return getParent().position.x + (getWidth() + 1) / 2;
	}
	
	public override int getElementIndex() {
		return Element.ELEMENT_PARENT_BAR;
	}
	
	public override int getPaintIndex() {
		return Element.PAINT_FAMILIES;
	}
	
	public override int getBarIndex() {
		// The fork index is reported only when families hang on both sides.
		return (hasLeft && hasRight) ? Element.BAR_FORK : Element.BAR_FULL;
	}
	
	public override bool isDragable() {
		return false;
	}
	
// toolkit
	
	public override void paint(Graphics g) {
		if (properties.getLogicalValue(Key.FORK)) {
			if (hasLeft) g.drawLine(properties, getInnerRange().p1, new Point(getInnerRange().p1.x, bottomLeftY - getLineWidth()));
			if (hasRight) {
				// The right line is shifted in by the line width so that it stays inside the
				// range.
				int x = getInnerRange().p2.x - getLineWidth();
				g.drawLine(properties, new Point(x, getInnerRange().p1.y), new Point(x, bottomRightY - getLineWidth()));
			}
		} else {
			g.drawLine(properties, getInnerRange().p1, new Point(getInnerRange().p1.x, getInnerRange().p2.y - getLineWidth()));
		}
	}
	
	public override void link(Element leader) {
		base.link(leader);
		onLinkChange();
	}

	public override void unlink(Element leader) {
		base.unlink(leader);
		// Losing its figure, or losing its last follower, disposes the bar, and onLinkChange then
		// returns at once.
		if (leader is Figure) dispose();
		if (followers.isEmpty()) dispose();
		onLinkChange();
	}

	// -1 if the family lies to the left of this bar, 1 if to the right,
	// 0 if the family has no other parent bar
	public int getFamilyOrientation(FamilyBar fb) {
		ParentBar pb2 = null;
		GEnumeration elements = fb.leaders.elements();
		while (elements.hasMoreElements()) {
			object f = elements.nextElement();
			if (f is ParentBar && f != this) {
				pb2 = (ParentBar)f;
				break;
			}
		}
		if (pb2 == null) return 0;
		// An equal right edge counts as right.
		if (pb2.getRightX() < getRightX()) return -1;
		return 1;
	}

	void onLinkChange() {	
		if (isDisposed()) return;
		parent = getParent();
		hasLeft = false;
		hasRight = false;
		GEnumeration elements = leaders.elements();
		while (elements.hasMoreElements()) {
			object f = elements.nextElement();
			if (f is FamilyBar) {
				FamilyBar fb = (FamilyBar)f;
				switch (getFamilyOrientation(fb)) {
					// The !hasLeft test lets the first family on a side replace the bottom left
					// over from an earlier scan, because bottomLeftY and bottomRightY are not
					// reset.
					case -1: if ((fb.getBottomY() > bottomLeftY || !hasLeft)) {bottomLeftY = fb.getBottomY(); hasLeft = true;} break;
					case 1: if ((fb.getBottomY() > bottomRightY || !hasRight)) {bottomRightY = fb.getBottomY(); hasRight = true;} break;
				}
			}
		}
		// A fork is only kept while both sides have a family.
		if (!hasLeft || !hasRight) properties.setValue(Key.FORK, 0);
		modifyBody();
	}
	
	public override void update() {
		if(isDisposed()) return;
		onLinkChange();
		if (parent == null) return;
		int bottom;
		if (hasLeft && hasRight) bottom = GMath.max(bottomLeftY, bottomRightY);
		else if (hasLeft) bottom = bottomLeftY;
		else bottom = bottomRightY;
		// With no family on either side the bar disposes itself, and the bottom computed above
		// goes unused.
		if (!hasLeft && !hasRight) {
			dispose();
		} else {
			// The top sits half the figure's width below its position.
			setRange(new Rectangle(new Point(getLeftX(), parent.position.y + parent.getWidth() / 2), new Point(getRightX(), bottom)));
			base.update();
		}
	}
	
	public override void write(BlobOutputStream z) {
		base.write(z);
		z.writeStop();
	}
	
	public override void read(BlobInputStream z) {
		base.read(z);
		z.readStop();
	}
	
}
}
