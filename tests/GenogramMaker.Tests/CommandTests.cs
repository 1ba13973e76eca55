/*
 * Tests the application's commands by sending the codes the main form sends. Menu and task-button
 * codes go to onMenuClick and onButtonClick, canvas events go to onMouseEvent in viewport
 * coordinates, and keys go to onKeyPress. Each test then reads back the elements, the selection,
 * the zoom state, the clipboard or a control's state. Most tests start from the sample at normal
 * size, and Dispose returns to it afterwards. Helpers share that read-back work: All lists live
 * elements of a type, Enabled searches the menu tree, Button finds a button by its code, and Made
 * checks what a tool's gesture adds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.doc;
using Xunit;
using static com.zallatix.client.Framework;
using Label = com.zallatix.doc.Label;
using Point = com.zallatix.client.Point;

namespace GenogramMaker.Tests
{
    /// <summary>
    /// The commands of the menus, the task and tool buttons, the mouse and the keys. Menus and
    /// buttons are given the interface table's codes (Framework's MENU_ and BUTTON_ constants), as
    /// MainForm gives them; keys and mouse events are given CanvasPane's codes, as MainForm gives
    /// them.
    /// </summary>
    public class CommandTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so Start runs once per test and
        /// every helper below sends its commands through this field.
        /// </summary>
        readonly TestApp app = TestApp.Start();

        /// <summary>
        /// Leaves normal size and a document that the next test can replace without a question.
        /// </summary>
        public void Dispose()
        {
            app.SampleAtNormalSize();
        }

        /// <summary>
        /// Walks the global element enumeration and keeps the elements of type T that are not
        /// disposed; elements of other types give null from the as cast and are skipped. The result
        /// is a new list, so comparing two calls, as Made does, shows what a gesture added.
        /// </summary>
        static List<T> All<T>() where T : Element
        {
            List<T> l = new List<T>();
            for (var e = Element.elements(); e.hasMoreElements();) {
                T t = e.nextElement() as T;
                if (t != null && !t.isDisposed()) l.Add(t);
            }
            return l;
        }

        /// <summary>
        /// Returns the Enabled flag of the menu item that carries the code; if no item carries it,
        /// Item returns null and this line throws, which fails the test.
        /// </summary>
        static bool Enabled(int menuIndex)
        {
            return Item(CsApp.mainForm.Menu.MenuItems, menuIndex).Enabled;
        }

        /// <summary>
        /// Depth-first search: each item is checked before its submenu is searched. Only
        /// IndexedMenuItems with valueIndex 0 match, so where one code has several value items, the
        /// first one stands for the command.
        /// </summary>
        static MenuItem Item(Menu.MenuItemCollection items, int menuIndex)
        {
            foreach (MenuItem m in items) {
                MainForm.IndexedMenuItem i = m as MainForm.IndexedMenuItem;
                if (i != null && i.menuIndex == menuIndex && i.valueIndex == 0) return i;
                MenuItem d = Item(m.MenuItems, menuIndex);
                if (d != null) return d;
            }
            return null;
        }

        /// <summary>
        /// T is ActionButton for task buttons and ToggleButton for tool buttons, as the callers use
        /// it; the search covers the main form's controls and matches on getButtonIndex.
        /// </summary>
        static T Button<T>(int buttonIndex) where T : CsButton
        {
            return TestApp.Find<T>(CsApp.mainForm, b => b.getButtonIndex() == buttonIndex);
        }

        /// <summary>
        /// A left click on the button control: its mouse down and mouse up inside it.
        /// </summary>
        static void Press(CsButton b)
        {
            // OnMouseDown and OnMouseUp are protected on Control, so they are reached through
            // reflection. The same left, single-click arguments at (5, 5) go to both, a point
            // inside any button larger than 5 by 5 pixels.
            object[] inside = { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) };
            foreach (string e in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(e, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, inside);
        }

        /// <summary>
        /// A mouse event at a document point, given in viewport coordinates as the canvas gives it.
        /// </summary>
        void Mouse(int kind, Point p)
        {
            // Subtracting the scroll offset turns a document point into the viewport point that
            // onMouseEvent takes; document (400, 300) with scroll (100, 50) is sent as (300, 250).
            // DoEvents then runs any messages the handler posted before the test checks the
            // result.
            app.onMouseEvent(kind, p.x - ScrollManager.getX(), p.y - ScrollManager.getY());
            Application.DoEvents();
        }

        /// <summary>
        /// The kind picks a plain, Ctrl or Shift press; the release is always a plain MOUSE_UP at
        /// the same point, so nothing is dragged.
        /// </summary>
        void Click(int kind, Point p)
        {
            Mouse(kind, p);
            Mouse(CanvasPane.MOUSE_UP, p);
        }

        /// <summary>
        /// The sample's figures that a click on their centre hits, not a label or line near them.
        /// </summary>
        static List<Figure> Figures()
        {
            // Element.find with a zero-size rectangle at a figure's position gives the element hit
            // there. A figure is kept only when it is that element, so a Click at its position
            // reaches the figure and not a label or line over it.
            return All<Figure>().Where(f => Element.find(new com.zallatix.client.Rectangle(f.position, f.position), Element.PART, null, null) == f).ToList();
        }

        [Fact]
        public void ExportThenImportGivesBackTheDocumentAndImportTakesOnlyAGenogram()
        {
            app.SampleAtNormalSize();
            // The sample is kept so it can be compared with the exported text and with the
            // document the import builds.
            Blob sample = app.getCurrentGenogram();
            app.onMenuClick(MENU_FILE_EXPORT, 0);
            Assert.Equal(sample.toString(), App.clipboard.paste());
            // New replaces the document first, so the equality after the import shows that the
            // import restored the sample.
            app.onMenuClick(MENU_FILE_NEW, 0);
            app.onButtonClick(BUTTON_TASK_IMPORT);
            Assert.True(sample.eq(app.getCurrentGenogram()));
            Assert.Empty(app.messages);
            // Clipboard text that is not a genogram disables both the Import menu item and the
            // Import task button; exporting again puts a genogram back and enables Import.
            App.clipboard.copy("Genogram notes");
            Assert.False(Enabled(MENU_FILE_IMPORT));
            Assert.Equal(CsButton.STATE_DISABLED, Button<ActionButton>(BUTTON_TASK_IMPORT).getState());
            app.onButtonClick(BUTTON_TASK_EXPORT);
            Assert.True(Enabled(MENU_FILE_IMPORT));
        }

        [Fact]
        public void SelectAllThenDeleteEmptiesTheDocumentAndUndoRedoStepThroughIt()
        {
            app.SampleAtNormalSize();
            Blob sample = app.getCurrentGenogram();
            // n counts every element; selectable leaves out the FigureTag elements, which select
            // all does not select, as the next assertion checks.
            int n = Element.elementCount(), selectable = All<Element>().Count(e => !(e is FigureTag));
            Assert.False(Enabled(MENU_EDIT_UNDO));
            app.onMenuClick(MENU_EDIT_SELECT_ALL, 0);
            Assert.Equal(selectable, Element.getSelectCount());
            // Erase removes tags as well, since the element count drops to 0.
            app.onButtonClick(BUTTON_TASK_ERASE);
            Assert.Equal(0, Element.elementCount());
            // The first undo restores every element with the selection as it was; the second undo,
            // from the task button, gives back the sample exactly and leaves Undo disabled, so
            // select all and erase were two undo steps.
            app.onMenuClick(MENU_EDIT_UNDO, 0);
            Assert.Equal(n, Element.elementCount());
            Assert.Equal(selectable, Element.getSelectCount());
            app.onButtonClick(BUTTON_TASK_UNDO);
            Assert.True(sample.eq(app.getCurrentGenogram()));
            Assert.False(Enabled(MENU_EDIT_UNDO));
            Assert.True(Enabled(MENU_EDIT_REDO));
            // One redo from the menu and one from the button replay both steps, empty the document
            // again and leave nothing to redo.
            app.onMenuClick(MENU_EDIT_REDO, 0);
            app.onButtonClick(BUTTON_TASK_REDO);
            Assert.Equal(0, Element.elementCount());
            Assert.False(Enabled(MENU_EDIT_REDO));
        }

        [Fact]
        public void DeleteRemovesTheClickedFigureOnly()
        {
            app.SampleAtNormalSize();
            app.onButtonClick(BUTTON_TOOL_SELECTION);
            Figure f = Figures()[0];
            int n = All<Figure>().Count;
            // Delete is disabled while nothing is selected; the click on f enables it.
            Assert.False(Enabled(MENU_EDIT_DELETE));
            Click(CanvasPane.MOUSE_DOWN, f.position);
            Assert.True(f.isSelected());
            app.onMenuClick(MENU_EDIT_DELETE, 0);
            // The count falls by exactly one, and f is no longer among the live figures.
            Assert.Equal(n - 1, All<Figure>().Count);
            Assert.DoesNotContain(f, All<Figure>());
        }

        [Fact]
        public void CtrlClickTogglesShiftClickExtendsAndAlignPutsTheSelectionInAColumnAndARow()
        {
            app.SampleAtNormalSize();
            app.onButtonClick(BUTTON_TOOL_SELECTION);
            List<Figure> figures = Figures();
            // b differs from a in both x and y, so aligning must move a coordinate of each pair,
            // and the assertions cannot pass without a move.
            Figure a = figures.First(), b = figures.First(f => f.position.x != a.position.x && f.position.y != a.position.y);
            Click(CanvasPane.MOUSE_DOWN, a.position);
            // Ctrl-click adds b; a second Ctrl-click on a removes it; a third adds it back before
            // the two align commands.
            Click(CanvasPane.MOUSE_DOWN_CTRL, b.position);
            Assert.True(a.isSelected() && b.isSelected());
            Assert.Equal(2, Element.getSelectCount());
            Click(CanvasPane.MOUSE_DOWN_CTRL, a.position);
            Assert.False(a.isSelected());
            Assert.Equal(1, Element.getSelectCount());
            Click(CanvasPane.MOUSE_DOWN_CTRL, a.position);
            // Both figures are expected at the integer midpoint: x values of 100 and 205 give 305
            // / 2 = 152.
            int x = (a.position.x + b.position.x) / 2, y = (a.position.y + b.position.y) / 2;
            app.onMenuClick(MENU_EDIT_ALIGN_COLUMN, 0);
            Assert.Equal(new[] { x, x }, new[] { a.position.x, b.position.x });
            app.onMenuClick(MENU_EDIT_ALIGN_ROW, 0);
            Assert.Equal(new[] { y, y }, new[] { a.position.y, b.position.y });
            // A plain click replaces the selection with a alone.
            Click(CanvasPane.MOUSE_DOWN, a.position);
            Assert.Equal(1, Element.getSelectCount());
            Figure c = figures.Last();
            // Shift-click extends the selection: every figure that overlaps the rectangle spanning
            // a's and c's inner ranges is selected, and no other figure is. A count above 2 shows
            // that figures between them were picked up.
            Click(CanvasPane.MOUSE_DOWN_SHIFT, c.position);
            var span = com.zallatix.client.Rectangle.span(a.getInnerRange(), c.getInnerRange());
            Assert.All(All<Figure>(), f => Assert.Equal(f.overlaps(span), f.isSelected()));
            Assert.True(a.isSelected() && c.isSelected() && Element.getSelectCount() > 2);
        }

        [Fact]
        public void CtrlArrowsMoveTheSelectionOneStep()
        {
            app.SampleAtNormalSize();
            app.onButtonClick(BUTTON_TOOL_SELECTION);
            Figure f = Figures()[0];
            Click(CanvasPane.MOUSE_DOWN, f.position);
            // The position is read after the click, so each step is measured from where f is now.
            int x = f.position.x, y = f.position.y;
            // Each arrow key moves the selection one unit: two rights and a down give (x + 2, y +
            // 1), then a left and two ups give (x + 1, y − 1).
            app.onKeyPress(CanvasPane.KEY_RIGHT);
            app.onKeyPress(CanvasPane.KEY_RIGHT);
            app.onKeyPress(CanvasPane.KEY_DOWN);
            Assert.Equal(new[] { x + 2, y + 1 }, new[] { f.position.x, f.position.y });
            app.onKeyPress(CanvasPane.KEY_LEFT);
            app.onKeyPress(CanvasPane.KEY_UP);
            app.onKeyPress(CanvasPane.KEY_UP);
            Assert.Equal(new[] { x + 1, y - 1 }, new[] { f.position.x, f.position.y });
        }

        [Fact]
        public void FormatPutsAMovedFieldBackInItsPlace()
        {
            app.SampleAtNormalSize();
            app.onButtonClick(BUTTON_TOOL_SELECTION);
            // Picks a label that shows a field of a figure, one with field index above 0.
            Label l = All<Label>().First(a => a.getFieldIndex() > 0 && a.getAnchor() is Figure);
            Assert.False(Enabled(MENU_EDIT_FORMAT));
            Click(CanvasPane.MOUSE_DOWN, l.getInnerRange().center());
            Assert.True(l.isSelected());
            Assert.True(Enabled(MENU_EDIT_FORMAT));
            // Format is applied before x and y are read, so they hold the formatted place. After a
            // one-unit move right, the Format task button must put the label back there.
            app.onMenuClick(MENU_EDIT_FORMAT, 0);
            int x = l.position.x, y = l.position.y;
            app.onKeyPress(CanvasPane.KEY_RIGHT);
            Assert.Equal(x + 1, l.position.x);
            app.onButtonClick(BUTTON_TASK_FORMAT);
            Assert.Equal(new[] { x, y }, new[] { l.position.x, l.position.y });
        }

        [Fact]
        public void SnapshotPutsAnImageOfTheDocumentOnTheClipboard()
        {
            app.SampleAtNormalSize();
            // The range at the current zoom; each snapshot bitmap must have exactly its width and
            // height.
            com.zallatix.client.Rectangle r = app.getZoomedDocumentRange();
            // Both the menu item and the task button are tried. The clipboard gets text first, so
            // the first pass's bitmap cannot satisfy the second pass.
            foreach (Action snapshot in new Action[] { () => app.onMenuClick(MENU_EDIT_SNAPSHOT, 0), () => app.onButtonClick(BUTTON_TASK_SNAPSHOT) }) {
                App.clipboard.copy("text");
                snapshot();
                Bitmap image = Assert.IsType<Bitmap>(App.clipboard.paste());
                Assert.Equal(new Size(r.width(), r.height()), image.Size);
                // At least one pixel on the middle row darker than half brightness shows that the
                // image is not blank.
                Assert.Contains(Enumerable.Range(0, image.Width), x => image.GetPixel(x, image.Height / 2).GetBrightness() < 0.5);
            }
        }

        [Fact]
        public void ZoomStepsWithinItsBoundsAndNormalSizeReturns()
        {
            app.SampleAtNormalSize();
            // Three zoom-in steps give states 1, 2 and 3, and zoom in is then disabled. Two
            // zoom-out steps reach −2 and disable zoom out. No zoom returns to 0 from either end.
            for (int i = 1; i <= 3; i++) {
                Assert.True(Enabled(MENU_VIEW_ZOOM_IN));
                app.onMenuClick(MENU_VIEW_ZOOM_IN, 0);
                Assert.Equal(i, app.getZoomState());
            }
            Assert.False(Enabled(MENU_VIEW_ZOOM_IN));
            app.onButtonClick(BUTTON_TASK_NO_ZOOM);
            Assert.Equal(0, app.getZoomState());
            for (int i = -1; i >= -2; i--) {
                Assert.True(Enabled(MENU_VIEW_ZOOM_OUT));
                app.onButtonClick(BUTTON_TASK_ZOOM_OUT);
                Assert.Equal(i, app.getZoomState());
            }
            Assert.False(Enabled(MENU_VIEW_ZOOM_OUT));
            Assert.True(Enabled(MENU_VIEW_ZOOM_IN));
            app.onMenuClick(MENU_VIEW_NO_ZOOM, 0);
            Assert.Equal(0, app.getZoomState());
        }

        [Fact]
        public void CenterPutsTheDocumentInTheMiddleOfTheView()
        {
            app.SampleAtNormalSize();
            Control v = CsApp.mainForm.viewport;
            foreach (Action center in new Action[] { () => app.onMenuClick(MENU_VIEW_CENTER, 0), () => app.onButtonClick(BUTTON_TASK_CENTER) }) {
                // The view is scrolled away before each centring, so each command has to move it.
                app.onViewportScroll(-500, -400);
                center();
                Point c = app.getZoomedDocumentRange().center();
                // The document's centre, less the scroll offset, must lie within one pixel of the
                // viewport's middle; the slack allows for halving odd sizes.
                Assert.InRange(c.x - ScrollManager.getX() - v.Width / 2, -1, 1);
                Assert.InRange(c.y - ScrollManager.getY() - v.Height / 2, -1, 1);
            }
        }

        /// <summary>
        /// The kinds of element, tags aside, that a press, drags along the path and a release make
        /// with the tool of the given tool button, clicked; that button must then be the one pushed.
        /// </summary>
        string Made(int tool, params Point[] path)
        {
            // The tool button is clicked as a mouse would click it. Exactly one of the six tool
            // codes from BUTTON_TOOL_SELECTION onward must then be pressed, and it must be this
            // tool.
            Press(Button<ToggleButton>(tool));
            Assert.Equal(new[] { tool }, Enumerable.Range(BUTTON_TOOL_SELECTION, 6).Where(t => Button<ToggleButton>(t).getPressed()));
            List<Element> before = All<Element>();
            Mouse(CanvasPane.MOUSE_DOWN, path[0]);
            foreach (Point p in path.Skip(1)) Mouse(CanvasPane.MOUSE_DRAG, p);
            Mouse(CanvasPane.MOUSE_UP, path.Last());
            // The new elements are those not in the earlier snapshot. Tags are dropped and the
            // type names are sorted and joined, so a gesture making a Figure and a FamilyBar gives
            // "FamilyBar,Figure".
            return string.Join(",", All<Element>().Except(before).Where(e => !(e is FigureTag)).Select(e => e.GetType().Name).OrderBy(s => s));
        }

        [Fact]
        public void EachToolButtonGivesItsOwnTool()
        {
            app.onMenuClick(MENU_FILE_NEW, 0);
            app.onMenuClick(MENU_VIEW_NO_ZOOM, 0);
            // The origin lies 100 units right and down of the view's top-left, so points at
            // offsets down to −30 still fall inside the view.
            int x0 = ScrollManager.getX() + 100, y0 = ScrollManager.getY() + 100;
            Func<int, int, Point> at = (x, y) => new Point(x0 + x, y0 + y);
            Assert.Equal("Figure", Made(BUTTON_TOOL_FIGURE, at(0, 0)));
            Assert.Equal("Figure", Made(BUTTON_TOOL_FIGURE, at(200, 0)));
            Figure b = All<Figure>().Last();
            // The relationship path starts below the first figure, at (0, 0), and runs through it
            // to the second figure at (200, 0).
            Assert.Equal("Relationship", Made(BUTTON_TOOL_RELATIONSHIP, at(0, 100), at(0, 0), at(200, 0)));
            Assert.Equal("Label", Made(BUTTON_TOOL_LABEL, at(0, 200)));
            // The household outline is a square of side 60 around the first figure; it ends at
            // (−30, −25), 5 units from its start.
            Assert.Equal("Household", Made(BUTTON_TOOL_HOUSEHOLD, at(-30, -30), at(30, -30), at(30, 30), at(-30, 30), at(-30, -25)));
            // A selection drag over (160, −40)–(240, 40) makes no element and selects the second
            // figure, b.
            Assert.Equal("", Made(BUTTON_TOOL_SELECTION, at(160, -40), at(240, 40)));
            Assert.True(b.isSelected());
            // Contains rather than Equal, because this Figure-tool drag, made while b is selected,
            // may add other types besides the FamilyBar.
            Assert.Contains("FamilyBar", Made(BUTTON_TOOL_FIGURE, at(260, 60), at(205, 14)));
            Assert.Equal("FamilyTag", Made(BUTTON_TOOL_FAMILYTAG, at(237, 65), at(237, 50)));
        }

        [Fact]
        public void TheTaskButtonControlClicksOnlyWhenEnabledAndLooksDisabled()
        {
            app.SampleAtNormalSize();
            ActionButton zoomIn = Button<ActionButton>(BUTTON_TASK_ZOOM_IN);
            // Zoom in allows three steps, so the fourth press lands on a disabled button and
            // leaves the state at 3.
            for (int i = 1; i <= 4; i++) Press(zoomIn);
            Assert.Equal(3, app.getZoomState());
            Assert.Equal(CsButton.STATE_DISABLED, zoomIn.getState());
            // The disabled button is drawn into a bitmap, and every pixel must be white or gray.
            Bitmap face = new Bitmap(zoomIn.Width, zoomIn.Height);
            zoomIn.DrawToBitmap(face, new System.Drawing.Rectangle(System.Drawing.Point.Empty, face.Size));
            for (int y = 0; y < face.Height; y++)
                for (int x = 0; x < face.Width; x++)
                    Assert.Contains(face.GetPixel(x, y).ToArgb(), new[] { Color.White.ToArgb(), Color.Gray.ToArgb() });
        }

        [Fact]
        public void AHintStillWaitingWhenItsWindowClosesIsDropped()
        {
            // A window of its own holds the panel, which is then the one that shows hints.
            FieldInfo shown = typeof(HintPanel).GetField("hintPanel", BindingFlags.NonPublic | BindingFlags.Static);
            // The static hintPanel field is saved and set back in finally, so later tests get the
            // original panel back for hints.
            object main = shown.GetValue(null);
            Form window = new Form();
            HintPanel panel = new HintPanel();
            window.Controls.Add(panel);
            window.Show();
            try {
                // Arms a hint at the panel's top-left screen point.
                panel.arm(panel.PointToScreen(System.Drawing.Point.Empty), "Zoom in");
                // The wait runs here, in place of the worker that disarm lets go.
                HintPanel.disarm();
                // The window is disposed before the wait runs, so the hint is still pending when
                // its window is gone; the test passes if ThreadProc returns without throwing.
                window.Dispose();
                HintPanel.ThreadProc();
            } finally {
                shown.SetValue(null, main);
            }
        }

        [Fact]
        public void AboutOpensAndCloses()
        {
            string seen = null;
            // onMenuClick blocks while About is shown modally; this timer ticks inside the
            // dialog's message loop, reads its title and clicks its first button to close it.
            Timer t = new Timer();
            t.Interval = 200;
            t.Tick += (s, e) => {
                foreach (Form f in Application.OpenForms)
                    if (f is About) {
                        t.Stop();
                        seen = f.Text;
                        TestApp.Find<System.Windows.Forms.Button>(f, b => true).PerformClick();
                        return;
                    }
            };
            t.Start();
            // Disposing in finally stops the timer even if the menu call throws.
            try { app.onMenuClick(MENU_HELP_ABOUT, 0); } finally { t.Dispose(); }
            Assert.Equal("About", seen);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is About);
        }
    }
}
