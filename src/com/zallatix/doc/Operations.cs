/*
 * Operations is the static controller between the application shell and the document's elements.
 * It turns mouse, key, focus and text events into selection changes, element edits and previews.
 * Shared static state tracks the active tool, the primary selected element (rootElement), the
 * element whose fields the record view shows (recordElement), an in-progress preview, and a link
 * mode for reassigning a label to a field. updateDoc is the central refresh that most actions end
 * with: it recomputes document and selection ranges, the property bar, which record view table is
 * shown and the texts in it. While updateDoc runs, the updating flag makes onFocus and
 * onTextChange ignore callbacks from the record view.
 */
namespace com.zallatix.doc {
using System;
using Point=com.zallatix.client.Point;
using Rectangle=com.zallatix.client.Rectangle;
using Graphics=com.zallatix.client.Graphics;
using Properties=com.zallatix.client.Properties;
using App=com.zallatix.client.App;
using RecordView=com.zallatix.client.RecordView;
using Platform=com.zallatix.client.Platform;
using Menus=com.zallatix.client.Menus;
using Buttons=com.zallatix.client.Buttons;
using Blob=com.zallatix.blob.Blob;
using GInteger=com.zallatix.util.GInteger;
using GEnumeration=com.zallatix.util.GEnumeration;
using Framework=com.zallatix.client.Framework;

public abstract class Operations {
    /// <summary>
    /// The tools are App's tool button codes, which setTool receives.
    /// </summary>
    class Tool {
	public const int SELECTION = Framework.BUTTON_TOOL_SELECTION, FIGURE = Framework.BUTTON_TOOL_FIGURE;
	public const int RELATIONSHIP = Framework.BUTTON_TOOL_RELATIONSHIP, HOUSEHOLD = Framework.BUTTON_TOOL_HOUSEHOLD;
	public const int FAMILY_TAG = Framework.BUTTON_TOOL_FAMILYTAG, LABEL = Framework.BUTTON_TOOL_LABEL;
    }
    /// <summary>
    /// Aliases used by setToolCursor and onMouseEvent for the Framework constants.
    /// </summary>
    class Cursor {
	public const int SELECT = Framework.CURSOR_SELECT, INSERT = Framework.CURSOR_INSERT;
    }
    class Keystroke {
	public const int LEFT = Framework.KEYBOARD_LEFT, RIGHT = Framework.KEYBOARD_RIGHT, UP = Framework.KEYBOARD_UP, DOWN = Framework.KEYBOARD_DOWN;
    }
    class Event {
	public const int MOUSE_MOVE = Framework.MOUSE_MOVE, MOUSE_DOWN = Framework.MOUSE_DOWN, MOUSE_DRAG = Framework.MOUSE_DRAG;
	public const int MOUSE_UP = Framework.MOUSE_UP, MOUSE_DOWN_SHIFT = Framework.MOUSE_DOWN_EXTEND;
	public const int MOUSE_DOWN_CTRL = Framework.MOUSE_DOWN_TOGGLE, MOUSE_DOWN_RIGHT = Framework.MOUSE_DOWN_RIGHT;
    }


    /// <summary>
    /// The figure tool is active until setTool is called.
    /// </summary>
    private static int tool = Tool.FIGURE;

    /// <summary>
    /// Where the last press or move happened. It is set to null on the first real drag movement,
    /// which is how MOUSE_DRAG tells a first move from later ones.
    /// </summary>
    private static Point mouseDownPoint;
    private static int mouseDownType;
    /// <summary>
    /// Field index carried by the label being relinked, captured in startLink and given to the
    /// label chosen in substitute.
    /// </summary>
    private static int linkFieldIndex;
    private static int toolCursorIndex;
    private static Element mouseDownElement;
    private static Preview preview;
    private static String editString;
    /// <summary>
    /// Raised while updateDoc, or substitute's clearing of a field, writes to the record view.
    /// onFocus and onTextChange then return without acting on their own echoes.
    /// </summary>
    private static bool updating = false;
    private static bool linking = false;
    /// <summary>
    /// The single element that drives the record view and property bar. updateDoc drops it once it
    /// is no longer selected and sets it whenever exactly one non-tag element is selected.
    /// </summary>
    private static Element rootElement;
    /// <summary>
    /// Element whose table the record view shows: a figure, family bar or household, or a free
    /// plain label. It is null for the document view or a multiple selection.
    /// </summary>
    private static Element recordElement;
    /// <summary>
    /// The label that was root when linking started. A click on it cancels the relink.
    /// </summary>
    private static Element linkElement;

    private Operations() {
    }

    /// <summary>
    /// Figure, label and tag sizes are loaded from the records before the first cursor is set.
    /// </summary>
    public static void init(com.zallatix.client.Framework.Record[] records) {
	Figure.init(records);
	Label.init(records);
	FigureTag.init(records);
	Operations.setToolCursor();
    }

    public static void deselectAll() {
	// When a link is in progress the call only ends the link and leaves the selection alone.
	// selectAll does the same.
	if (Operations.endLink()) return;
	Element.deselectAll();
	Operations.updateDoc();
    }

    public static void selectAll() {
	if (Operations.endLink()) return;
	Element.selectAll();
	Operations.updateDoc();
    }

    public static void load(Blob genogram) {
	// Root and record references are cleared before Element.reset so nothing keeps pointing at
	// elements of the previous document.
	Operations.rootElement = null;
	Operations.recordElement = null;
	Element.reset();
	App.app.showRecordView(0);
	ChangeManager.load(genogram);
	App.app.onConfigChange();
	Operations.updateDoc();
    }

    public static Blob getCurrentGenogram() {
	return ChangeManager.getCurrentGenogram();
    }

    public static bool setConfig(Blob config) {
	// A rejected configuration returns false with no view changes.
	if (!ChangeManager.setConfig(config)) return false;
	App.app.onConfigChange();
	App.app.showRecordView(0);
	Operations.updateDoc();
	return true;
    }

    public static Blob getCurrentConfig() {
	return ChangeManager.getCurrentConfig();
    }

    public static void undo() {
	ChangeManager.undo();
	Operations.updateDoc();
    }

    public static void redo() {
	ChangeManager.redo();
	Operations.updateDoc();
    }

    public static bool canUndo() {
	return ChangeManager.canUndo();
    }

    public static bool canRedo() {
	return ChangeManager.canRedo();
    }

    public static bool canLink() {
	RecordView v = App.app.getRecordView();
	// Field 0 can never be linked; only a focused field index above 0 qualifies.
	return v != null && v.getFocusIndex() > 0;
    }

    /// <summary>
    /// Requires rootElement to be a Label. Selection switches from the label to the record element
    /// so the user can click the label that should take over the focused field. onMouseEvent
    /// resolves the link on the next press.
    /// </summary>
    public static void startLink() {
	RecordView v = App.app.getRecordView();
	Operations.linkFieldIndex = ((Label)Operations.rootElement).getFieldIndex();
	v.focus(Operations.linkFieldIndex);
	v.setSubstitutionIndicator(true);
	Operations.linking = true;
	Operations.linkElement = Operations.rootElement;
	Operations.rootElement.setSelected(false);
	if (Operations.recordElement != null) Operations.recordElement.setSelected(true);
	Operations.updateDoc();
	Operations.updateView();
    }

    /// <summary>
    /// Returns whether a link was active. deselectAll and selectAll use a true result to skip their
    /// own action.
    /// </summary>
    private static bool endLink() {
	if (!Operations.linking) return false;
	RecordView v = App.app.getRecordView();
	v.setSubstitutionIndicator(false);
	Operations.linking = false;
	return true;
    }

    public static void setTool(int tool) {
	Operations.tool = tool;
	Operations.setToolCursor();
	Operations.deselectAll();
    }

    private static void setToolCursor() {
	switch (Operations.tool) {
	case Tool.SELECTION:
	    Operations.toolCursorIndex = Cursor.SELECT;
	    break;
	default:
	    Operations.toolCursorIndex = Cursor.INSERT;
	    break;
	}
	// The chosen cursor is kept in toolCursorIndex so mouse moves over empty space can restore it.
	App.app.setViewportCursor(Operations.toolCursorIndex);
    }

    public static void onPaint(Graphics g, bool selectionOnly) {
	Element.paintAll(g, selectionOnly);
	if (Operations.preview != null) Operations.preview.paint(g);
    }

    /// <summary>
    /// Any keystroke ends linking. Arrow keys then nudge each selected element by one unit, and
    /// other keys return without refreshing.
    /// </summary>
    public static void onKeyPress(int keystrokeIndex) {
	Operations.endLink();
	int dx, dy;
	switch (keystrokeIndex) {
	case Keystroke.LEFT:
	    dx = -1;
	    dy = 0;
	    break;
	case Keystroke.RIGHT:
	    dx = 1;
	    dy = 0;
	    break;
	case Keystroke.UP:
	    dx = 0;
	    dy = -1;
	    break;
	case Keystroke.DOWN:
	    dx = 0;
	    dy = 1;
	    break;
	default:
	    return;
	}
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    if (o.isSelected()) o.shift(dx, dy);
	}
	Operations.updateDoc();
    }

    public static void mark() {
	ChangeManager.mark();
    }

    public static void updateView() {
	Element.updateView();
    }

    public static void updateDoc() {
	Operations.updating = true;
	Properties newProperties = new Properties();
	int barIndex = 0;
	Element.updateState();
	// A root that has been deselected since the last refresh is forgotten before the scan can
	// choose a new one.
	if (Operations.rootElement != null && !Operations.rootElement.isSelected())
	    Operations.rootElement = null;
	Rectangle allRange = null;
	Rectangle selectAllRange = null;
	GEnumeration x = Element.elements();
	while (x.hasMoreElements()) {
	    Element e = (Element)x.nextElement();
	    // The document range covers every live element, while the selection range covers every
	    // selected one.
	    if (!e.isDisposed())
		allRange = Rectangle.span(allRange, e.getOuterRange());
	    if (e.isSelected()) {
		selectAllRange = Rectangle.span(selectAllRange, e.getOuterRange());
		// Figure tags never contribute properties or a property bar, and they never become root.
		if (!(e is FigureTag)) {
		    newProperties.merge(e.properties);
		    // barIndex is 0 for none, the first bar seen, or -1 as soon as two selected elements
		    // want different bars. For example, a selected label and a selected figure end at -1,
		    // which becomes 0 below, so no bar is shown.
		    if (e.getBarIndex() > 0) {
			if (barIndex == 0)
			    barIndex = e.getBarIndex();
			else
			if (barIndex != e.getBarIndex())
			    barIndex = (-1);
		    }
		    if (Element.getSelectCount() == 1) Operations.rootElement = e;
		}
	    }
	}
	if (barIndex < 0) barIndex = 0;
	// A hidden root shows no property bar.
	if (Operations.rootElement != null && Operations.rootElement.properties.getLogicalValue(Properties.HIDE))
	    barIndex = 0;
	App.app.onDocumentResize(allRange, selectAllRange);
	App.app.showPropertyBar(barIndex);
	// Starts from the table currently shown, so the view is rebuilt below only when the table or
	// element changes.
	int newRecordViewIndex = 0;
	RecordView v = App.app.getRecordView();
	if (v != null) newRecordViewIndex = v.getTableIndex();
	int selectCount = Element.getSelectCount();
	int newRecordElementIndex = 0;
	Element newRecordElement = null;
	// Record view index: TABLE_DOC for no owner or a free field label, TABLE_FIGURE, TABLE_FAMILY
	// or TABLE_HOME for a figure, family bar or household, TABLE_LABEL for a free label edited as
	// plain text, 0 otherwise.
	switch (selectCount) {
	case 0:
	    newRecordElementIndex = Framework.TABLE_DOC;
	    break;
	case 1:
	    // A label that follows an element passes the decision on to its first leader.
	    Element r = Operations.rootElement;
	    if (r is Label) {
		if (Operations.rootElement.leaders.size() > 0)
		    r = (Element)Operations.rootElement.leaders.firstElement();
		else {
		    if (((Label)Operations.rootElement).getFieldIndex() > 0) {
			newRecordElementIndex = Framework.TABLE_DOC;
			break;
		    }
		    newRecordElementIndex = Framework.TABLE_LABEL;
		    newRecordElement = Operations.rootElement;
		}
	    }
	    if (r is Figure) {
		newRecordElement = r;
		newRecordElementIndex = Framework.TABLE_FIGURE;
	    } else
	    if (r is FamilyBar) {
		newRecordElement = r;
		newRecordElementIndex = Framework.TABLE_FAMILY;
	    } else
	    if (r is Household) {
		newRecordElement = r;
		newRecordElementIndex = Framework.TABLE_HOME;
	    }
	    break;
	}
	// v is fetched again after showRecordView, because the view may have changed.
	if (newRecordElementIndex != newRecordViewIndex || newRecordElement != Operations.recordElement) {
	    newRecordViewIndex = newRecordElementIndex;
	    Operations.recordElement = newRecordElement;
	    App.app.showRecordView(newRecordViewIndex);
	    v = App.app.getRecordView();
	}
	switch (newRecordViewIndex) {
	case Framework.TABLE_LABEL:
	    String s = ((Label)Operations.rootElement).getText();
	    Operations.editString = s;
	    ((Label)Operations.rootElement).setText(s);
	    v.setText(0, s);
	    // A new empty label opens the edit panel and puts focus on its single text field at index
	    // 0.
	    if (s.Length == 0) {
		App.app.showEditPanel(true);
		App.app.getRecordView().focus(0);
	    }
	    break;
	case Framework.TABLE_DOC:
	    {
		// The document table lists only free labels that carry a field index, each under that
		// index.
		GEnumeration e = Element.elements();
		while (e.hasMoreElements()) {
		    object o = e.nextElement();
		    if (o is Label) {
			Label label = (Label)o;
			if (!label.isDisposed() && label.getFieldIndex() != 0 && label.leaders.size() <= 0) {
			    v.setText(label.getFieldIndex(), label.getText());
			}
		    }
		}
	    }
	    break;
	case Framework.TABLE_FIGURE:
	case Framework.TABLE_FAMILY:
	case Framework.TABLE_HOME:
	    {
		// Each label following the record element fills the field it carries. Locked labels
		// disable their field so it cannot be typed into.
		GEnumeration e = Operations.recordElement.followers.elements();
		while (e.hasMoreElements()) {
		    object o = e.nextElement();
		    if (o is Label) {
			Label label = (Label)o;
			v.setText(label.getFieldIndex(), label.getText());
			if (label.properties.getLogicalValue(Properties.LOCKED)) v.disable(label.getFieldIndex());
		    }
		}
	    }
	    break;
	}
	// Menus and buttons are preset from the merged properties of the selection, excluding tags.
	ChangeManager.restoreEditState();
	Menus.preset(newProperties);
	Buttons.preset(newProperties);
	Operations.updating = false;
    }

    public static void setProperty(int key, int value) {
	bool update = false;
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    // setProperty is called before the || so every selected element receives the change even
	    // after one has reported an update. Only a reported change triggers updateDoc.
	    if (o.isSelected()) update = o.setProperty(key, value)||update;
	}
	if (update) Operations.updateDoc();
    }

    private static void substitute(Element f) {
	// Clicking the label that started the link cancels the relink and restores its selection over
	// the record element.
	if (Operations.linkElement == f) {
	    Operations.rootElement = Operations.linkElement;
	    Operations.rootElement.setSelected(true);
	    if (Operations.recordElement != null) Operations.recordElement.setSelected(false);
	    return;
	}
	Label oldLabel = (Label)Operations.linkElement;
	Label newLabel = (Label)f;
	// The clicked label leaves its old anchor and joins the record element under the link's field,
	// and the original label gives up the field. Unlinking clears the old label's field index, and
	// the old label is disposed if its leader was disposed.
	Element oldTableElement = newLabel.getAnchor();
	Element newTableElement = Operations.recordElement;
	int oldFieldIndex = newLabel.getFieldIndex();
	if (oldTableElement != null) newLabel.unlink(oldTableElement);
	oldLabel.unlink(newTableElement);
	newLabel.link(newTableElement);
	newLabel.setFieldIndex(Operations.linkFieldIndex);
	oldLabel.clearFieldIndex();
	// If the clicked label already held another field of the same element, that field's text is
	// emptied in the view. updating is raised around this so onTextChange ignores the echo.
	if (oldTableElement == newTableElement && oldFieldIndex > 0) {
	    Operations.updating = true;
	    RecordView v = App.app.getRecordView();
	    v.setText(oldFieldIndex, "");
	    Operations.updating = false;
	}
	Operations.rootElement = f;
    }

    /// <summary>
    /// Selects the label for field i when the record view focuses that field, creating and
    /// formatting one when none exists. A loss of focus, or focus on the root's own field, does
    /// nothing.
    /// </summary>
    public static void onFocus(int i, bool b) {
	if (Operations.updating) return;
	if (!b) return;
	if (Operations.rootElement is Label && ((Label)Operations.rootElement).getFieldIndex() == i)
	    return;
	Label correspondingLabel = null;
	// After each search loop correspondingLabel is either the match or null, because every
	// non-matching label resets it.
	if (Operations.recordElement != null) {
	    GEnumeration e = Operations.recordElement.followers.elements();
	    while (e.hasMoreElements()) {
		object o = e.nextElement();
		if (o is Label) {
		    correspondingLabel = (Label)o;
		    if (correspondingLabel.getFieldIndex() == i) break;
				else correspondingLabel = null;
		}
	    }
	} else {
	    GEnumeration e = Element.elements();
	    while (e.hasMoreElements()) {
		object o = e.nextElement();
		if (o is Label) {
		    correspondingLabel = (Label)o;
		    if (correspondingLabel.leaders.size() <= 0 && correspondingLabel.getFieldIndex() == i) break;
				else correspondingLabel = null;
		}
	    }
	}
	if (Operations.rootElement != null) {
	    Operations.rootElement.setSelected(false);
	    if (correspondingLabel != null) {
		Operations.rootElement = correspondingLabel;
		Operations.rootElement.setSelected(true);
		Operations.updateDoc();
		return;
	    }
	    // A new label for a record element starts at its inner range's p2 and is linked to it.
	    // format then moves it beside the element.
	    if (Operations.recordElement != null) {
		correspondingLabel = new Label(Operations.recordElement.getInnerRange().p2);
		correspondingLabel.link(Operations.recordElement);
	    } else {
		correspondingLabel = new Label(new Point(0, 0));
	    }
	} else {
	    // With no root, only free labels are searched, even when a record element is set.
	    GEnumeration e = Element.elements();
	    while (e.hasMoreElements()) {
		object o = e.nextElement();
		if (o is Label) {
		    Label l = (Label)o;
		    if (l.leaders.size() <= 0 && l.getFieldIndex() == i) {
			Operations.rootElement = l;
			Operations.rootElement.setSelected(true);
			Operations.updateDoc();
			return;
		    }
		}
	    }
	    correspondingLabel = new Label(new Point(0, 0));
	}
	// setFieldIndex styles the new label and format positions it. format returns early for an
	// unlinked label, so that one stays at (0, 0).
	correspondingLabel.setFieldIndex(i);
	correspondingLabel.format();
	Operations.rootElement = correspondingLabel;
	Operations.rootElement.setSelected(true);
	Operations.updateDoc();
	Operations.updateView();
    }

    /// <summary>
    /// Typing into field i goes to its label, which onFocus finds or creates first. Text from a
    /// view with table index TABLE_LABEL is converted to internal form. Returns false when the text
    /// is unchanged.
    /// </summary>
    public static bool onTextChange(int i, String s) {
	if (Operations.updating) return false;
	RecordView v = App.app.getRecordView();
	if (v != null && v.getTableIndex() == Framework.TABLE_LABEL)
	    s = Platform.toInternal(s);
	// onFocus makes rootElement the Label for field i, finding or creating it, so the cast below
	// holds.
	Operations.onFocus(i, true);
	Label l = (Label)Operations.rootElement;
	if (l.getText().Equals(s)) return false;
	l.setText(s);
	Operations.editString = s;
	Operations.updateDoc();
	return true;
    }

    public static void onMouseEvent(int mouseEventIndex, Rectangle r) {
	// Presses and moves record the hit element, point and event type. Drags and releases reuse the
	// values from the press.
	switch (mouseEventIndex) {
	case Event.MOUSE_MOVE:
	case Event.MOUSE_DOWN:
	case Event.MOUSE_DOWN_CTRL:
	case Event.MOUSE_DOWN_SHIFT:
	case Event.MOUSE_DOWN_RIGHT:
	    Operations.mouseDownElement = Element.find(r, Element.PART, null, null);
	    Operations.mouseDownPoint = r.p1;
	    Operations.mouseDownType = mouseEventIndex;
	    break;
	}
	switch (mouseEventIndex) {
	case Event.MOUSE_MOVE:
	    {
		App.app.setViewportCursor(Operations.mouseDownElement != null ? Cursor.SELECT : Operations.toolCursorIndex);
	    }
	    break;
	case Event.MOUSE_DOWN:
	    {
		// While linking, a press on an unlocked label relinks it. A press on empty space cancels
		// the link and leaves the original label free of its field and selected. Any other press
		// just ends the link. Except for the empty-space case, the press then goes on to the
		// normal handling below.
		if (linking) {
		    if (mouseDownElement is Label && !mouseDownElement.properties.getLogicalValue(Properties.LOCKED))
			substitute(mouseDownElement);
		    else
		    if (mouseDownElement == null) {
			((Label)linkElement).clearFieldIndex();
			if (recordElement != null) {
			    linkElement.unlink(recordElement);
			    recordElement.setSelected(false);
			}
			linkElement.setSelected(true);
			endLink();
			Operations.updateDoc();
			break;
		    }
		    endLink();
		}
		// A press on empty space clears the selection and starts the preview for the active tool
		// at the press point.
		if (Operations.mouseDownElement == null) {
		    Element.deselectAll();
		    Operations.rootElement = null;
		    switch (Operations.tool) {
		    case Tool.SELECTION:
			Operations.preview = new SelectionPreview();
			break;
		    case Tool.FIGURE:
			Operations.preview = new FigurePreview();
			break;
		    case Tool.HOUSEHOLD:
			Operations.preview = new HouseholdPreview();
			break;
		    case Tool.FAMILY_TAG:
			Operations.preview = new FamilyTagPreview();
			break;
		    case Tool.RELATIONSHIP:
			Operations.preview = new RelationshipPreview();
			break;
		    case Tool.LABEL:
			Operations.preview = new LabelPreview();
			break;
		    }
		    Operations.preview.init(r.p1);
		    break;
		}
		// Pressing an element that is already selected keeps a multiple selection intact so a drag
		// can move all of it.
		if (!Operations.mouseDownElement.isSelected()) {
		    Element.deselectAll();
		    Operations.mouseDownElement.setSelected(true);
		    Operations.rootElement = Operations.mouseDownElement;
		    Operations.updateDoc();
		    Operations.updateView();
		}
	    }
	    break;
	case Event.MOUSE_DRAG:
	    {
		if (Operations.mouseDownType != Event.MOUSE_DOWN) break;
		// A drag event with no movement is ignored. Once moved, mouseDownPoint becomes null so
		// later events count as movement; a preview started here starts at the press.
		if (Operations.mouseDownPoint != null && r.p1.x == Operations.mouseDownPoint.x && r.p1.y == Operations.mouseDownPoint.y) break;
		Point p = Operations.mouseDownPoint;
		Operations.mouseDownPoint = null;
		if (Operations.preview != null) {
		    Operations.preview.setPos(r.p1);
		    break;
		}
		// Dragging a selected element starts a move preview from the original press point, or a
		// household preview when a household is dragged.
		if (Operations.mouseDownElement != null && Operations.mouseDownElement.isSelected()) {
		    Operations.preview = (Operations.mouseDownElement is Household) ? (Preview)new HouseholdPreview() : new DragPreview();
		    Operations.preview.init(p);
		    Operations.preview.setPos(r.p1);
		}
	    }
	    break;
	case Event.MOUSE_UP:
	    {
		// Releasing clears the record view's focus first, so the next focus event is seen as a
		// change.
		RecordView v = App.app.getRecordView();
		if (v != null)
		    v.focus(-1);
		switch (Operations.mouseDownType) {
		case Event.MOUSE_DOWN:
		    // A click that does not drag on one element of a multiple selection narrows the
		    // selection to that element.
		    if (Operations.preview == null && Operations.mouseDownElement != null
			    && Operations.mouseDownElement.isSelected() && Element.getSelectCount() > 1) {
			Element.deselectAll();
			Operations.mouseDownElement.setSelected(true);
		    }
		    if (Operations.preview != null) {
			// A finished preview's element, if any, becomes the only selected element and the
			// root. A new figure is passed to Arrange first.
			Element e = Operations.preview.finish();
			Operations.preview = null;
			if (e is Figure) Arrange.newFigure((Figure)e);
			if (e != null) {
			    Element.deselectAll();
			    Operations.rootElement = e;
			    Operations.rootElement.setSelected(true);
			}
		    }
		    break;
		}
		Operations.updateDoc();
		break;
	    }
	case Event.MOUSE_DOWN_CTRL:
	    {
		if (Operations.mouseDownElement == null) break;
		// A ctrl-click toggles one element. If the toggled element was the root, the root is
		// dropped and updateDoc picks a new one.
		Operations.mouseDownElement.setSelected(!Operations.mouseDownElement.isSelected());
		if (Operations.mouseDownElement == Operations.rootElement)
		    Operations.rootElement = null;
		Operations.updateDoc();
	    }
	    break;
	case Event.MOUSE_DOWN_SHIFT:
	    {
		if (Operations.mouseDownElement == null) break;
		if (Operations.mouseDownElement.getInnerRange() == null) break;
		if (Operations.rootElement == null) Operations.rootElement = Operations.mouseDownElement;
		if (Operations.rootElement.getInnerRange() == null) break;
		// A shift click selects every element overlapping the span of the root and the clicked
		// element.
		Rectangle s = Rectangle.span(Operations.rootElement.getInnerRange(), Operations.mouseDownElement.getInnerRange());
		GEnumeration e = Element.elements();
		while (e.hasMoreElements()) {
		    Element o = (Element)e.nextElement();
		    // Elements outside the span are deselected, so the span replaces the selection. An
		    // empty label that is deselected this way disposes of itself.
		    o.setSelected(o.overlaps(s));
		}
		Operations.updateDoc();
	    }
	    break;
	case Event.MOUSE_DOWN_RIGHT:
	    {
		if (Operations.mouseDownElement == null) break;
		// A right-click on an unselected element selects only that element, while a right-click on
		// the selection keeps it whole.
		if (Operations.mouseDownElement.isSelected()) break;
		Element.deselectAll();
		Operations.mouseDownElement.setSelected(true);
		Operations.updateDoc();
	    }
	    break;
	}
    }

    public static void deleteSelectedElements() {
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    // Elements with LOCKED set can be neither deleted nor linked. canDelete applies the same
	    // test.
	    if (o.isSelected() && !o.properties.getLogicalValue(Properties.LOCKED))
		o.dispose();
	}
	// updateDoc runs even when nothing was deleted.
	Operations.updateDoc();
    }

    public static bool isEmpty() {
	return Element.isEmpty();
    }

    public static bool canDelete() {
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    if (o.isSelected() && !o.properties.getLogicalValue(Properties.LOCKED))
		return true;
	}
	return false;
    }

    /// <summary>
    /// Selected elements that report an x are shifted to the truncated average of those x values.
    /// For example, 10 and 15 average 25 / 2 = 12, so the shifts are +2 and -3. With no such
    /// element it returns without refreshing.
    /// </summary>
    public static void alignX() {
	int n = 0;
	int x = 0;
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    if (o.isSelected()) {
		GInteger gi = o.getX();
		if (gi != null) {
		    n++;
		    x += gi.intValue();
		}
	    }
	}
	if (n == 0) return;
	x /= n;
	e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    if (o.isSelected()) {
		GInteger gi = o.getX();
		if (gi != null)
		o.shift(x-gi.intValue(), 0);
	    }
	}
	Operations.updateDoc();
    }

    /// <summary>
    /// Vertical counterpart of alignX, averaging getY values in the same way.
    /// </summary>
    public static void alignY() {
	int n = 0;
	int y = 0;
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    if (o.isSelected()) {
		GInteger gi = o.getY();
		if (gi != null) {
		    n++;
		    y += gi.intValue();
		}
	    }
	}
	if (n == 0) return;
	y /= n;
	e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    if (o.isSelected()) {
		GInteger gi = o.getY();
		if (gi != null) o.shift(0, y-gi.intValue());
	    }
	}
	Operations.updateDoc();
    }

    public static bool canFormat() {
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    // Only labels holding a field index above 0 can be formatted.
	    if (o.isSelected() && o is Label && ((Label)o).getFieldIndex() > 0)
		return true;
	}
	return false;
    }

    public static void format() {
	GEnumeration e = Element.elements();
	while (e.hasMoreElements()) {
	    Element o = (Element)e.nextElement();
	    // Labels without an anchor are skipped by Label.format itself.
	    if (o.isSelected() && o is Label) ((Label)o).format();
	}
	Operations.updateDoc();
    }

}

}
