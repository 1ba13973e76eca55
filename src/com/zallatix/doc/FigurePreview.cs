/*
 * Drives the outline preview shown while a new person is being placed. Each paint call recomputes
 * a mode from the cursor, draws the matching outline shapes and connecting lines, and selects the
 * element the result will attach to. Horizontal motion picks the gender, with rightward giving a
 * woman and leftward a man. The cursor's position relative to a nearby figure or family bar
 * chooses between adding parents, a spouse or a child. finish builds the real figures and bars for
 * the last computed mode, so it depends on paint having run computeState first.
 */
using System;
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc {

public class FigurePreview: Preview {

	private const int MULTIPLE_SPOUSE_INLAY = 5;

	/// <summary>
	/// Holds one of the constants below; computeState sets it, and paint and finish branch on it.
	/// </summary>
	private int mode;
	private Figure anchorFigure;
	private FamilyBar anchorFamilyBar;
	private ParentBar anchorParentBar;
	/// <summary>
	/// Keeps the last horizontal direction. It stays the same when x does not change and is false
	/// until the first rightward move.
	/// </summary>
	private bool moveRight;
	private Point previousPoint;
	private Point manPoint;
	private Point womanPoint;
	private Rectangle manRectangle;
	private Rectangle womanRectangle;
	/// <summary>
	/// The y of the horizontal family line for the current mode.
	/// </summary>
	private int familyY;
	private Element target;
	/// <summary>
	/// Collects whether any selection flag changed during a single paint, so the view is refreshed
	/// at most once.
	/// </summary>
	private bool targetChanged;

	private const int NONE = 1;
	private const int MAN = 2;
	private const int WOMAN = 3;
	private const int PARENTS = 4;
	private const int SON = 5;
	private const int DAUGHTER = 6;
	private const int HUSBAND = 7;
	private const int WIFE = 8;

	public FigurePreview() {
		// Starts with nothing selected, since the preview uses selection to mark its anchor.
		Element.deselectAll();
		Operations.updateView();
	}
	
	private void setTarget(Element f) {
		if (f == target) {
			return;
		}
		if (target != null) {
			// The OR keeps the flag true once any call in this paint reports a change.
			targetChanged = target.setSelected(false) || targetChanged;
		}
		target = f;
		if (target != null) {
			targetChanged = target.setSelected(true) || targetChanged;
		}
	}
	
	private void computeState(Point p1) {
		int size = Figure.getDefaultFigureSize();
		// Spacing derives from the default size. With size 40, the family line sits 80 from the
		// figures and partners are 120 apart.
		int intersection = 2 * size;
		int family = 3 * size;
		Rectangle innerRange = new Rectangle(p1, p1);
		// Both lookups test a zero-size rectangle at the cursor. A figure hit takes priority over
		// a family bar in the branches below.
		anchorFigure = (Figure)Element.find(innerRange, Element.NEAR_MARGIN, typeof(Figure), null);
		anchorFamilyBar = (FamilyBar)Element.find(innerRange, Element.NEAR_MARGIN, typeof(FamilyBar), null);
		if (previousPoint != null) {
			if (p1.x > previousPoint.x) {
				moveRight = true;
			}
			if (p1.x < previousPoint.x) {
				moveRight = false;
			}
		}
		previousPoint = p1;
		if (moveRight) {
			mode = WOMAN;
		} else {
			mode = MAN;
		}
		if (anchorFigure != null) {
			Point p3 = new Point(anchorFigure.position);
			// Above the anchor's top quarter means adding parents, unless a ChildBar exists.
			// Within a quarter of the centre does nothing, and below means adding a spouse. With
			// width 40 the band is ±10.
			if (p1.y < p3.y - anchorFigure.getWidth() / 4) {
				if (anchorFigure.getChildBar() != null) {
					mode = NONE;
					return;
				}
				mode = PARENTS;
				// The family line sits (width + family) / 2 above the anchor. Each parent goes a
				// further intersection above that line, half the family spacing to either side.
				familyY = p3.y - (anchorFigure.getWidth() + family) / 2;
				manPoint = new Point(anchorFigure.position.x - family / 2,
						familyY - intersection);
				manRectangle = new Rectangle(manPoint, size, size);
				womanPoint = new Point(anchorFigure.position.x + family / 2,
						familyY - intersection);
				womanRectangle = new Rectangle(womanPoint, size, size);
				return;
			}
			if (p1.y < p3.y + anchorFigure.getWidth() / 4) {
				mode = NONE;
				return;
			}
			anchorParentBar = anchorFigure.getParentBar();
			familyY = p3.y + intersection;
			// The spouse goes one family spacing away from the anchor, on the cursor's side.
			if (p3.x > p1.x) {
				p3.x -= family;
			} else {
				p3.x += family;
			}
			//ParentBar
            ParentBar pb = anchorFigure.getParentBar();
            // Splits the anchor's existing families by comparing each bar's orientation with the
            // cursor's side of p3. For the first group the line goes 5 above its highest top and
            // the spouse moves 5 further out per family; otherwise the line aligns with the other
            // group's highest top.
            if (pb != null) {
				int left = 0, minY1 = 42;
				int right = 0, minY2 = 42;
				GEnumeration e = pb.followers.elements();
                while (e.hasMoreElements()) {
                    Object o = e.nextElement();
					if (o is FamilyBar) {
						FamilyBar fb = (FamilyBar)o;
						int orientation = pb.getFamilyOrientation(fb);
						int y = fb.getTopY();
						if ((orientation == 1 && p1.x < p3.x) ||
						    (orientation == -1 && p1.x > p3.x)) {
							if (left > 0) {
								minY1 = GMath.min(minY1, y);
							} else {
								minY1 = fb.getTopY();
							}
							left++;
						} else {
							if (right > 0) {
								minY2 = GMath.min(minY2, y);
							} else {
								minY2 = fb.getTopY();
							}
							right++;
						}
					}
				}
				if (left > 0) {
					familyY = minY1 - 5;
					int deltaX = left * 5;
					if (p3.x > p1.x) {
						p3.x -= deltaX;
					} else {
						p3.x += deltaX;
					}
				} else if (right > 0) {
					familyY = minY2;
				}
            }
			Rectangle r = new Rectangle(p3, size, size);
			// The anchor fills the other partner's slot, so paint draws legs from both figures to
			// the family line.
			switch (mode) {
				case MAN:
					mode = HUSBAND;
					manPoint = p3;
					manRectangle = r;
					womanPoint = anchorFigure.position;
					womanRectangle = anchorFigure.getInnerRange();
					break;
				case WOMAN:
					mode = WIFE;
					manPoint = anchorFigure.position;
					manRectangle = anchorFigure.getInnerRange();
					womanPoint = p3;
					womanRectangle = r;
					break;
			}
		} else if (anchorFamilyBar != null) {
			familyY = anchorFamilyBar.getY().intValue();
			Point p = new Point(p1.x, familyY + intersection);
			Rectangle r2 = new Rectangle(p, size, size);
			switch (mode) {
				case MAN:
					mode = SON;
					manPoint = p;
					manRectangle = r2;
					break;
				case WOMAN:
					mode = DAUGHTER;
					womanPoint = p;
					womanRectangle = r2;
					break;
			}
		} else if (Element.find(new Rectangle(p1, p1), Element.REMOTE_MARGIN, null, null) != null) {
			mode = NONE;
		} else {
			// In free space only the outline rectangle is set; finish places a lone figure at p1
			// directly.
			Rectangle r3 = new Rectangle(p1, size, size);
			switch (mode) {
				case MAN:
					manRectangle = r3;
					break;
				case WOMAN:
					womanRectangle = r3;
					break;
			}
		}
	}

	public override void paint(Graphics g, Point p0, Point p1, bool paintAll) {
		Properties pen = g.getPen(Pen.FOREGROUND_THICK);

		//Try to move the new figure to p1:
		targetChanged = false;
		// Recomputes only when the cursor has moved; the first call always computes, because
		// previousPoint starts null.
		if (!p1.Equals(previousPoint)) {
			computeState(p1);
		}
		// Any mode with a man slot draws its square, and the next switch draws the circle for any
		// mode with a woman slot.
		switch (mode) {
			case MAN:
			case PARENTS:
			case HUSBAND:

			case SON:
				g.drawSimpleRectangle(pen, manRectangle);
				break;
		}
		switch (mode) {
			case WOMAN:
			case PARENTS:
			case WIFE:

			case DAUGHTER:
				g.drawCircle(pen, womanRectangle);
				break;
		}
		switch (mode) {
			case PARENTS:
				// Parents get a drop from the family line to the anchor's top, plus both partners'
				// legs and the joining line.
				g.drawLine(pen,
					new Point(anchorFigure.position.x, familyY + 1),
					new Point(anchorFigure.position.x, anchorFigure.getInnerRange().p1.y - 1)
				);
				g.drawLine(pen,
					new Point(manPoint.x, manRectangle.p2.y + 1),
					new Point(manPoint.x, familyY - 1)
				);
				g.drawLine(pen,
					new Point(womanPoint.x, womanRectangle.p2.y + 1),
					new Point(womanPoint.x, familyY)
				);
				g.drawLine(pen,
					new Point(manPoint.x, familyY),
					new Point(womanPoint.x, familyY)
				);
				break;
			case HUSBAND:

			case WIFE:
				g.drawLine(pen,
					new Point(manPoint.x, manRectangle.p2.y + 1),
					new Point(manPoint.x, familyY - 1)
				);
				g.drawLine(pen,
					new Point(womanPoint.x, womanRectangle.p2.y + 1),
					new Point(womanPoint.x, familyY)
				);
				g.drawLine(pen,
					new Point(manPoint.x, familyY),
					new Point(womanPoint.x, familyY)
				);
				break;
			case SON:
				g.drawLine(pen,
					new Point(manPoint.x, familyY),
					new Point(manPoint.x, manRectangle.p1.y)
				);
				break;
			case DAUGHTER:
				g.drawLine(pen,
					new Point(womanPoint.x, familyY),
					new Point(womanPoint.x, womanRectangle.p1.y)
				);
				break;
		}
		// Selection marks the anchor the new figure will join, and the view refreshes only when a
		// selection flag changed.
		switch (mode) {
			case NONE:
			case MAN:
			case WOMAN:
				setTarget(null);
				break;
			case PARENTS:
			case HUSBAND:
			case WIFE:
				setTarget(anchorFigure);
				break;
			case SON:
			case DAUGHTER:
				setTarget(anchorFamilyBar);
				break;
		}
		if (targetChanged) {
			Operations.updateView();
		}
	}

	public override Element finish(Point p0, Point p1) {
		Figure f1 = null;
		// Lone and child modes return the new figure. Parents returns null after moving the
		// selection to both new parents, and the spouse modes break out to link a new family.
		switch (mode) {
			case MAN:
				return new Figure(p1, Framework.FIGURE_MALE);
			case WOMAN:
				return new Figure(p1, Framework.FIGURE_FEMALE);
			case HUSBAND:
				f1 = new Figure(manPoint, Framework.FIGURE_MALE);
				break;
			case WIFE:
				f1 = new Figure(womanPoint, Framework.FIGURE_FEMALE);
				break;
			case SON:
				f1 = new Figure(manPoint, Framework.FIGURE_MALE);
				new ChildBar(anchorFamilyBar, f1);
				return f1;
			case DAUGHTER:
				f1 = new Figure(womanPoint, Framework.FIGURE_FEMALE);
				new ChildBar(anchorFamilyBar, f1);
				return f1;
			case PARENTS:
				Figure father = new Figure(manPoint, Framework.FIGURE_MALE);
				Figure mother = new Figure(womanPoint, Framework.FIGURE_FEMALE);
				ParentBar fathersBar = new ParentBar(father);
				ParentBar mothersBar = new ParentBar(mother);
				FamilyBar newFamily = new FamilyBar(fathersBar, mothersBar, familyY);
				new ChildBar(newFamily, anchorFigure);
				anchorFigure.setSelected(false);
				father.setSelected(true);
				mother.setSelected(true);
				return null;
			default:
				return null;
		}
		// The new spouse joins the anchor's parent bar at the previewed family line, and a parent
		// bar is created for the anchor if it has none.
		ParentBar bar = new ParentBar(f1);
		if (anchorParentBar == null) {
			anchorParentBar = new ParentBar(anchorFigure);
		}
		new FamilyBar(bar, anchorParentBar, familyY);
		return f1;
	}

}

} /* namespace */
