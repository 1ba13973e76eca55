/*
 * Label is a movable text element. Its text is split into lines at Platform.MARKER and drawn in a
 * box placed around an anchor point, position, according to the ORIENTATION property. Text inside
 * the box is aligned by JUSTIFY. A label may belong to a field of its anchor element's table
 * through fieldIndex. setFieldIndex and format then take styling and placement from that field's
 * configuration, and setProperty keeps justify, orientation and position consistent. update
 * rebuilds the cached lines, size and ranges that paint, overlaps and paintHighlight rely on, so
 * it must run after any change. write and read persist position, field index and text in the same
 * order.
 */
namespace com.zallatix.doc {
using GEnumeration=com.zallatix.util.GEnumeration;
using BlobInputStream=com.zallatix.blob.BlobInputStream;
using BlobOutputStream=com.zallatix.blob.BlobOutputStream;
using System;
using Point=com.zallatix.client.Point;
using Rectangle=com.zallatix.client.Rectangle;
using Graphics=com.zallatix.client.Graphics;
using App=com.zallatix.client.App;
using Framework=com.zallatix.client.Framework;
using Field=com.zallatix.client.Field;
using Properties=com.zallatix.client.Properties;
using GInteger=com.zallatix.util.GInteger;
using GMath=com.zallatix.util.GMath;
using GStringUtil=com.zallatix.util.GStringUtil;
using GVector=com.zallatix.util.GVector;

public class Label : Element {

    /// <summary>
    /// Pairs of key and default value, read by properties.init.
    /// </summary>
    private static int[] DEFAULT_PROPERTIES = {
	Key.FOREGROUND,               1,
	Framework.KEY_FONTFACE,       Framework.FONTFACE_SANS_SERIF,
	Properties.SIZE,              1,
	Framework.KEY_FONTSTYLE,      0,
	Framework.KEY_FONTCOLOR,      Framework.COLOR_BLACK,
	Properties.CLEAR,             0,
	Properties.JUSTIFY,           0,
	Properties.HIDE,              0,
	Properties.ORIENTATION,       Properties.CenterCenter,
	Properties.LOCKED,            0
    };

    /// <summary>
    /// Line heights for the four label sizes, indexed by the SIZE property and shared by every
    /// label. Entries stay 0 until init has loaded them.
    /// </summary>
    private static int[] size = new int[4];

    /// <summary>
    /// Matches the SIZE default of 1 in DEFAULT_PROPERTIES, so getDefaultLabelHeight gives the
    /// height a new label gets.
    /// </summary>
    private const int DEFAULT_SIZE_INDEX = 1;

    public override int getElementIndex() {
	return Framework.ELEMENT_LABEL;
    }

    public override int getBarIndex() {
	return Framework.BAR_LABEL;
    }

    /// <summary>
    /// Width of the widest line and total height of all lines, both recomputed by update.
    /// </summary>
    private int width;
    private int height;

    /// <summary>
    /// Index of the field this label shows in its anchor's table. 0 means no field, and callers
    /// test for a positive value before treating the label as a field label.
    /// </summary>
    private int fieldIndex;

    /// <summary>
    /// Inner range pulled in by a small margin, set by update and used only by overlaps. It is null
    /// while the label is hidden or has no position, so such a label never overlaps anything.
    /// </summary>
    private Rectangle selectRange;

    /// <summary>
    /// Anchor point that the box is placed around. The orientation says which corner or edge of the
    /// box sits here. update hides the label while it is null.
    /// </summary>
    public Point position;

    public int getFieldIndex() {
	return this.fieldIndex;
    }

    public void clearFieldIndex() {
	this.fieldIndex = 0;
    }

    /// <summary>
    /// Styles a label from its field's initial mask and orientation, but only while its text is
    /// empty, so a label that already has text keeps its styling. With no anchor it uses mask
    /// FIELDINIT_BLEND and CenterCenter.
    /// </summary>
    public void setFieldIndex(int i) {
	this.fieldIndex = i;
	if (this.text.Length == 0) {
	    int t;
	    int mask;
	    int ori;
	    Element anchor = this.getAnchor();
	    Field f;
	    if (anchor != null) {
		t = anchor.getTableIndex();
		// The anchor's table index picks the configuration table, and the field index picks the
		// Field within it.
		f = (Field)App.app.getExpandedCurrentConfig().tables[t].elementAt(this.fieldIndex);
		mask = f.initialMask;
		ori = f.initialOrientation;
	    } else {
		mask = Framework.FIELDINIT_BLEND;
		ori = Properties.CenterCenter;
	    }
	    // Mask bits only ever turn styles on. A label whose field has no BOLD or ITALIC bit keeps
	    // its current font style.
	    if ((mask & Framework.FIELDINIT_BLEND) != 0) {
		this.properties.setValue(Properties.CLEAR, 1);
	    }
	    if ((mask & Framework.FIELDINIT_BOLD) != 0) {
		this.properties.setValue(Framework.KEY_FONTSTYLE, Framework.FONTSTYLE_BOLD);
	    }
	    // FIELDINIT_ITALIC is tested after FIELDINIT_BOLD, so when both are set the font style ends
	    // up italic.
	    if ((mask & Framework.FIELDINIT_ITALIC) != 0) {
		this.properties.setValue(Framework.KEY_FONTSTYLE, Framework.FONTSTYLE_ITALIC);
	    }
	    if ((mask & Framework.FIELDINIT_HIDE) != 0) {
		this.properties.setValue(Properties.HIDE, 1);
	    }
	    this.properties.setValue(Properties.ORIENTATION, ori);
	    // Justify mirrors orientation so text hugs the position. Left-of-point orientations push
	    // the text against the right edge of the box, and right-of-point orientations push it
	    // against the left edge.
	    switch (ori) {
	    case Properties.TopLeft:
	    case Properties.CenterLeft:
	    case Properties.BottomLeft:
		this.properties.setValue(Properties.JUSTIFY, Properties.RIGHT);
		break;
	    case Properties.TopCenter:
	    case Properties.CenterCenter:
	    case Properties.BottomCenter:
		this.properties.setValue(Properties.JUSTIFY, Properties.CENTER);
		break;
	    case Properties.TopRight:
	    case Properties.CenterRight:
	    case Properties.BottomRight:
		this.properties.setValue(Properties.JUSTIFY, Properties.LEFT);
		break;
	    }
	}
    }

    /// <summary>
    /// Each DEFAULT_LABEL_SIZE record sets one size entry, scaled by 100/72 with integer division.
    /// For example, a value of 12 gives 1200/72 = 16, and 10 gives 13. r.index must be 0 to 3 to
    /// fit the table.
    /// </summary>
    public static void init(Framework.Record[] records) {
	for (int i=0; i<records.Length; i++) {
	    Framework.Record r = records[i];
	    if (r.group == Framework.DEFAULT_LABEL_SIZE)
		size[r.index] = r.value*100/72;
	}
    }

    public static int getDefaultLabelHeight() {
	return size[DEFAULT_SIZE_INDEX];
    }

    public Label(int handle) : base(handle) {
	this.properties.init(DEFAULT_PROPERTIES);
    }

    public Label(Point position) {
	this.properties.init(DEFAULT_PROPERTIES);
	this.position = position;
    }

    /// <summary>
    /// Justify and orientation are read before and after the base change so that whichever one
    /// changed can drag the other, and position, along with it.
    /// </summary>
    public override bool setProperty(int key, int value) {
	int ju = this.properties.getValue(Properties.JUSTIFY);
	int or = this.properties.getValue(Properties.ORIENTATION);
	bool b = base.setProperty(key, value);
	int jn = this.properties.getValue(Properties.JUSTIFY);
	int on = this.properties.getValue(Properties.ORIENTATION);
	// When justify changes, the position moves to the edge of the current inner range that the
	// text now hugs, and orientation is set so the box stays where it is. For example, with LEFT
	// the position becomes the left edge p1.x at mid-height, and CenterRight lays the box out to
	// the right of it. on was read before this, so this change to orientation does not trigger the
	// block below.
	if (ju != jn) {
	    Point here = this.getInnerRange().center();
	    switch (jn) {
	    case Properties.LEFT:
		this.position = new Point(this.getInnerRange().p1.x, here.y);
		this.properties.setValue(Properties.ORIENTATION, Properties.CenterRight);
		break;
	    case Properties.RIGHT:
		this.position = new Point(this.getInnerRange().p2.x, here.y);
		this.properties.setValue(Properties.ORIENTATION, Properties.CenterLeft);
		break;
	    default:
		this.position = here;
		this.properties.setValue(Properties.ORIENTATION, Properties.CenterCenter);
		break;
	    }
	}
	// Moves the position to the corner or edge of the current inner range that the new orientation
	// anchors. For example, TopLeft takes p2, because update lays a TopLeft box above and left of
	// position. The label therefore does not jump on the next update.
	if (or != on) {
	    Point here = this.getInnerRange().center();
	    switch (on) {
	    case Properties.TopLeft:
		this.position = this.getInnerRange().p2;
		break;
	    case Properties.TopCenter:
		this.position = new Point(here.x, this.getInnerRange().p2.y);
		break;
	    case Properties.TopRight:
		this.position = new Point(this.getInnerRange().p1.x, this.getInnerRange().p2.y);
		break;
	    case Properties.CenterLeft:
		this.position = new Point(this.getInnerRange().p2.x, here.y);
		break;
	    case Properties.CenterCenter:
		this.position = here;
		break;
	    case Properties.CenterRight:
		this.position = new Point(this.getInnerRange().p1.x, here.y);
		break;
	    case Properties.BottomLeft:
		this.position = new Point(this.getInnerRange().p2.x, this.getInnerRange().p1.y);
		break;
	    case Properties.BottomCenter:
		this.position = new Point(here.x, this.getInnerRange().p1.y);
		break;
	    case Properties.BottomRight:
		this.position = this.getInnerRange().p1;
		break;
	    }
	    // Justify is then derived from the new orientation, in the same way as setFieldIndex and
	    // format.
	    switch (on) {
	    case Properties.TopLeft:
	    case Properties.CenterLeft:
	    case Properties.BottomLeft:
		this.properties.setValue(Properties.JUSTIFY, Properties.RIGHT);
		break;
	    case Properties.TopCenter:
	    case Properties.CenterCenter:
	    case Properties.BottomCenter:
		this.properties.setValue(Properties.JUSTIFY, Properties.CENTER);
		break;
	    case Properties.TopRight:
	    case Properties.CenterRight:
	    case Properties.BottomRight:
		this.properties.setValue(Properties.JUSTIFY, Properties.LEFT);
		break;
	    }
	}
	return b;
    }

    private String text = "";

    /// <summary>
    /// Setting equal text returns early, so modifyBody and the change it records are skipped.
    /// </summary>
    public void setText(String s) {
	if (this.text.Equals(s)) return;
	this.text = s;
	this.modifyBody();
    }

    public String getText() {
	return this.text;
    }

    public override bool setSelected(bool b) {
	// The test runs before the base call because isSelected changes afterwards. Deselecting a
	// label with empty text disposes of it, so empty labels do not linger.
	bool disposeEmpty = !b && this.isSelected() && this.text.Length == 0;
	bool changed = base.setSelected(b);
	if (disposeEmpty) {
	    this.dispose();
	    this.update();
	}
	return changed;
    }

    public override void shift(int dx, int dy) {
	// modifyBody runs before position changes.
	this.modifyBody();
	this.position = new Point(this.position, dx, dy);
    }

    private GVector lines = new GVector();

    public override void update() {
	// A hidden or unplaced label gets a null range and a null selectRange. It is neither painted
	// nor hit.
	if (this.position == null || this.properties.getLogicalValue(Properties.HIDE)) {
	    this.setRange(null);
	    base.update();
	    this.selectRange = null;
	    return;
	}
	this.lines = new GVector();
	// s is the height of one line for this label's SIZE property. Each line takes exactly s pixels
	// in height.
	int s = size[this.properties.getValue(Properties.SIZE)];
	int maxWidth = 0;
	String rest = this.text;
	// The do-while always yields at least one line. Empty text gives a single empty line of height
	// s. For "A", MARKER, "B" the lines are A and B. A trailing MARKER leaves rest empty, so no
	// empty last line is added.
	do {
	    int i = GStringUtil.indexOf(rest, com.zallatix.client.Platform.MARKER);
	    String line;
	    if (i >= 0) {
		line = GStringUtil.substring(rest, 0, i);
		rest = GStringUtil.substring(rest, i+1);
	    } else {
		line = rest;
		rest = "";
	    }
	    line = line.Trim();
	    this.lines.addElement(line);
	    maxWidth = GMath.max(maxWidth, App.app.getStringWidth(this.properties, s, line));
	} while (rest.Length > 0);
	this.width = maxWidth;
	this.height = this.lines.size()*s;
	// Positions the box relative to position by orientation. For example, TopCenter with width 40
	// and height 32 at (100, 100) gives a box from (80, 68) with size 40×32, above the point and
	// centred on it horizontally.
	switch (this.properties.getValue(Properties.ORIENTATION)) {
	case Properties.TopLeft:
	    this.setRange(new Rectangle(this.position.x - this.width, this.position.y - this.height, this.width, this.height));
	    break;
	case Properties.TopCenter:
	    this.setRange(new Rectangle(this.position.x - this.width/2, this.position.y - this.height, this.width, this.height));
	    break;
	case Properties.TopRight:
	    this.setRange(new Rectangle(this.position.x, this.position.y - this.height, this.width, this.height));
	    break;
	case Properties.CenterLeft:
	    this.setRange(new Rectangle(this.position.x - this.width, this.position.y - this.height/2, this.width, this.height));
	    break;
	case Properties.CenterCenter:
	    this.setRange(new Rectangle(this.position, this.width, this.height));
	    break;
	case Properties.CenterRight:
	    this.setRange(new Rectangle(this.position.x, this.position.y - this.height/2, this.width, this.height));
	    break;
	case Properties.BottomLeft:
	    this.setRange(new Rectangle(this.position.x - this.width, this.position.y, this.width, this.height));
	    break;
	case Properties.BottomCenter:
	    this.setRange(new Rectangle(this.position.x - this.width/2, this.position.y, this.width, this.height));
	    break;
	case Properties.BottomRight:
	    this.setRange(new Rectangle(this.position.x, this.position.y, this.width, this.height));
	    break;
	}
	base.update();
	// The select margin is a quarter of the smaller side, capped at 6. A 40×16 box gives 4, and a
	// 200×48 box gives min(12, 6) = 6. The resulting rectangle comes from Rectangle.margin with
	// the negated value.
	int margin = GMath.min(this.width, this.height)/4;
	margin = GMath.min(margin, 6);
	this.selectRange = Rectangle.margin(this.getInnerRange(), -margin);
    }

    public override void paintHighlight(Graphics g) {
	if (this.properties.getLogicalValue(Properties.HIDE))
	    return;
	// The outer range is filled yellow as the highlight. An opaque label also gets its inner range
	// filled white.
	g.fillRectangle(g.getPen(Graphics.YELLOW), this.getOuterRange());
	if (!this.properties.getLogicalValue(Properties.CLEAR))
	    g.fillRectangle(g.getPen(Graphics.WHITE), this.getInnerRange());
    }

    /// <summary>
    /// Clear labels paint in the PAINT_TEXT_BLEND layer and opaque ones in PAINT_TEXT_OVER.
    /// </summary>
    public override int getPaintIndex() {
	return this.properties.getLogicalValue(Properties.CLEAR) ? Framework.PAINT_TEXT_BLEND : Framework.PAINT_TEXT_OVER;
    }

    public override void paint(Graphics g) {
	if (this.isDisposed())
	    return;
	if (this.properties.getLogicalValue(Properties.HIDE))
	    return;
	int s = size[this.properties.getValue(Properties.SIZE)];
	int y = this.getInnerRange().p1.y;
	GEnumeration e = this.lines.elements();
	while (e.hasMoreElements()) {
	    String b = (String)e.nextElement();
	    int w = g.getStringWidth(this.properties, s, b);
	    int x = this.getInnerRange().p1.x;
	    switch (this.properties.getValue(Properties.JUSTIFY)) {
	    case Properties.RIGHT:
		x += this.width - w;
		break;
	    case Properties.LEFT:
		break;
	    default:
		x += (this.width - w)/2;
		break;
	    }
	    // An opaque label backs each line with white individually rather than filling the whole
	    // box.
	    Rectangle r = new Rectangle(x, y, w, s);
	    if (!this.properties.getLogicalValue(Properties.CLEAR))
		g.fillRectangle(g.getPen(Graphics.WHITE), r);
	    g.drawString(this.properties, s, b, r.p1);
	    y += s;
	}
    }

    /// <summary>
    /// The field order after the base data is x, y, fieldIndex, text and then the stop marker. read
    /// must consume them in exactly this order.
    /// </summary>
    public override void write(BlobOutputStream z) {
	base.write(z);
	if (this.position == null) z.abort();
	z.writeInt(this.position.x);
	z.writeInt(this.position.y);
	z.writeInt(this.fieldIndex);
	z.writeUTF(this.text);
	z.writeStop();
    }

    /// <summary>
    /// Mirrors write. selectRange and lines are not restored here; they are rebuilt the next time
    /// update runs.
    /// </summary>
    public override void read(BlobInputStream z) {
	base.read(z);
	this.position = new Point(z.readInt(), z.readInt());
	this.fieldIndex = z.readInt();
	this.text = z.readUTF();
	z.readStop();
    }

    /// <summary>
    /// Alignment uses the anchor point, not the box. Both getX and getY require position to be set.
    /// </summary>
    public override GInteger getX() {
	return new GInteger(this.position.x);
    }

    public override GInteger getY() {
	return new GInteger(this.position.y);
    }

    /// <summary>
    /// The field index is cleared before unlinking, so the label no longer claims a field. If the
    /// leader it left has been disposed, the label is disposed as well.
    /// </summary>
    public override void unlink(Element leader) {
	this.clearFieldIndex();
	base.unlink(leader);
	if (leader != null && leader.isDisposed()) {
	    this.dispose();
	}
    }

    /// <summary>
    /// Gap in pixels kept between a formatted label and the rectangle it is placed around.
    /// </summary>
    const int FORMAT_MARGIN = 2;

    /// <summary>
    /// Restores field defaults from the configuration and places the label FORMAT_MARGIN pixels
    /// outside the anchor on the side given by the orientation. Unlike setFieldIndex it always
    /// overwrites hide, clear and the font style.
    /// </summary>
    public void format() {
	Element anchor = this.getAnchor();
	if (anchor == null) return;
	int t = anchor.getTableIndex();
	// The field lookup matches setFieldIndex. format returns early without an anchor, so
	// unanchored labels are left untouched.
	Field f = (Field)App.app.getExpandedCurrentConfig().tables[t].elementAt(this.fieldIndex);
	int mask = f.initialMask;
	int ori = f.initialOrientation;
	int ju=0, hide, clear;
	switch (ori) {
	case Properties.TopLeft:
	case Properties.CenterLeft:
	case Properties.BottomLeft:
	    ju = Properties.RIGHT;
	    break;
	case Properties.TopCenter:
	case Properties.CenterCenter:
	case Properties.BottomCenter:
	    ju = Properties.CENTER;
	    break;
	case Properties.TopRight:
	case Properties.CenterRight:
	case Properties.BottomRight:
	    ju = Properties.LEFT;
	    break;
	}
	hide = (mask&Framework.FIELDINIT_HIDE) == 0 ? 0 : 1;
	clear = (mask&Framework.FIELDINIT_BLEND) == 0 ? 0 : 1;
	int fontStyle;
	// BOLD wins over ITALIC here, whereas setFieldIndex ends up italic when both bits are set.
	if ((mask&Framework.FIELDINIT_BOLD) != 0) fontStyle = Framework.FONTSTYLE_BOLD;
	else if ((mask&Framework.FIELDINIT_ITALIC) != 0) fontStyle = Framework.FONTSTYLE_ITALIC;
	else fontStyle = Framework.FONTSTYLE_PLAIN;
	this.properties.setValue(Properties.ORIENTATION, ori);
	this.properties.setValue(Properties.JUSTIFY, ju);
	this.properties.setValue(Properties.HIDE, hide);
	this.properties.setValue(Properties.CLEAR, clear);
	this.properties.setValue(Framework.KEY_FONTSTYLE, fontStyle);
	Rectangle r = anchor.getInnerRange();
	// The centre is taken from the anchor alone before r is widened to include a figure's tag.
	// Centred orientations therefore line up with the figure, while edge orientations clear the
	// tag as well.
	Point center = r.center();
	if (anchor is Figure) {
	    FigureTag t0 = ((Figure)anchor).getTag();
	    if (t0 != null) r = Rectangle.span(r, t0.getInnerRange());
	}
	// Each orientation puts position just outside the matching corner or edge of r. Because update
	// extends the box away from position, the label lands outside the anchor. For example, TopLeft
	// sits at p1 minus 2 on both axes, and the box extends further up and left from there.
	switch (ori) {
	case Properties.TopLeft:
	    this.position = new Point(r.p1.x - FORMAT_MARGIN, r.p1.y - FORMAT_MARGIN);
	    break;
	case Properties.TopCenter:
	    this.position = new Point(center.x, r.p1.y - FORMAT_MARGIN);
	    break;
	case Properties.TopRight:
	    this.position = new Point(r.p2.x + FORMAT_MARGIN, r.p1.y - FORMAT_MARGIN);
	    break;
	case Properties.CenterLeft:
	    this.position = new Point(r.p1.x - FORMAT_MARGIN, center.y);
	    break;
	case Properties.CenterCenter:
	    this.position = center;
	    break;
	case Properties.CenterRight:
	    this.position = new Point(r.p2.x + FORMAT_MARGIN, center.y);
	    break;
	case Properties.BottomLeft:
	    this.position = new Point(r.p1.x - FORMAT_MARGIN, r.p2.y + FORMAT_MARGIN);
	    break;
	case Properties.BottomCenter:
	    this.position = new Point(center.x, r.p2.y + FORMAT_MARGIN);
	    break;
	case Properties.BottomRight:
	    this.position = new Point(r.p2.x + FORMAT_MARGIN, r.p2.y + FORMAT_MARGIN);
	    break;
	}
	this.modifyBody();
    }

    /// <summary>
    /// Hit tests use the reduced selectRange, not the full range.
    /// </summary>
    public override bool overlaps(Rectangle r) {
	return this.selectRange != null && this.selectRange.overlaps(r);
    }

}

}
