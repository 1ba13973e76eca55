using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.doc;
using com.zallatix.util;
using Xunit;
using SD = System.Drawing;
using Label = com.zallatix.doc.Label;

namespace GenogramMaker.Tests
{
    /// <summary>
    /// The canvas, the Pen menu, the property bar and the scroll bars. Each test starts from the
    /// sample at normal zoom and leaves the program so.
    /// </summary>
    public class CanvasTests : IDisposable
    {
        readonly TestApp app = TestApp.Start();

        public CanvasTests() { app.SampleAtNormalSize(); }

        public void Dispose() { app.SampleAtNormalSize(); }

        internal static Label LabelOf(string text)
        {
            GEnumeration e = Element.elements();
            while (e.hasMoreElements()) {
                Label l = e.nextElement() as Label;
                if (l != null && l.getText() == text) return l;
            }
            return null;
        }

        static Figure FigureOf(string name)
        {
            return (Figure) LabelOf(name).leaders.firstElement();
        }

        /// <summary>
        /// Presses and releases on the upper half of f, clear of the bar below it, at the viewport
        /// point that shows it at this zoom factor; then the view paints, as on screen.
        /// </summary>
        void ClickOn(Figure f, int zoom, int press = CanvasPane.MOUSE_DOWN)
        {
            int x = zoom * f.position.x - ScrollManager.getX(), y = zoom * (f.position.y - 6) - ScrollManager.getY();
            app.onMouseEvent(press, x, y);
            app.onMouseEvent(CanvasPane.MOUSE_UP, x, y);
            Application.DoEvents();
        }

        /// <summary>
        /// The viewport's pixels as they are on the screen.
        /// </summary>
        static int[] OnScreen()
        {
            Control v = CsApp.mainForm.viewport;
            using (SD.Bitmap b = new SD.Bitmap(v.Width, v.Height, PixelFormat.Format32bppArgb)) {
                using (SD.Graphics g = SD.Graphics.FromImage(b)) g.CopyFromScreen(v.PointToScreen(SD.Point.Empty), SD.Point.Empty, b.Size);
                BitmapData d = b.LockBits(new SD.Rectangle(SD.Point.Empty, b.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] pixels = new int[b.Width * b.Height];
                Marshal.Copy(d.Scan0, pixels, 0, pixels.Length);
                b.UnlockBits(d);
                return pixels;
            }
        }

        /// <summary>
        /// Asserts that the view, once its pending paints are done, already shows what a full
        /// repaint of the document shows.
        /// </summary>
        static void AssertDrawn()
        {
            Application.DoEvents();
            int[] shown = OnScreen();
            CsApp.mainForm.viewport.Refresh();
            Assert.True(shown.SequenceEqual(OnScreen()), "the change is drawn at once");
        }

        /// <summary>
        /// Asserts that the document changed since before in one undo step: Undo takes the change
        /// back and Redo brings it again.
        /// </summary>
        void AssertOneUndoStep(Blob before)
        {
            Blob after = app.getCurrentGenogram();
            Assert.False(after.eq(before));
            app.onMenuClick(Menus.EDIT_UNDO, 0);
            Assert.True(app.getCurrentGenogram().eq(before));
            app.onMenuClick(Menus.EDIT_REDO, 0);
            Assert.True(app.getCurrentGenogram().eq(after));
        }

        [Fact]
        public void AClickInAScrolledZoomedViewSelectsTheFigureUnderThePointer()
        {
            app.onMenuClick(Menus.VIEW_ZOOM_IN, 0);
            Figure bridget = FigureOf("Bridget");
            // Bridget is then at viewport point (300, 200).
            app.onViewportScroll(2 * bridget.position.x - 300, 2 * bridget.position.y - 200);
            ClickOn(bridget, 2);
            Assert.True(bridget.isSelected());
            Assert.Equal(1, Element.getSelectCount());
        }

        [Fact]
        public void AClickInAZoomedOutViewReachesEveryDocumentPointUnderThePixel()
        {
            app.onMenuClick(Menus.VIEW_ZOOM_OUT, 0);
            Figure thomas = FigureOf("Thomas" + Platform.MARKER + "Quinlan");
            Rectangle r = thomas.getInnerRange();
            // At half size this pixel covers the two document rows Element.PART + 1 and Element.PART
            // above Thomas's top edge, which is odd: only the lower row is within reach.
            int x = r.center().x / 2 - ScrollManager.getX(), y = (r.p1.y - Element.PART - 1) / 2 - ScrollManager.getY();
            app.onMouseEvent(CanvasPane.MOUSE_DOWN, x, y);
            app.onMouseEvent(CanvasPane.MOUSE_UP, x, y);
            Assert.True(thomas.isSelected());
        }

        [Fact]
        public void AFigureToolClickInAScrolledZoomedViewCreatesTheFigureUnderThePointer()
        {
            app.onButtonClick(Buttons.BUT_SHAPE);
            app.onMenuClick(Menus.VIEW_ZOOM_IN, 0);
            // The view's corner is then far up and left of the document, whose points there are
            // half the sum of view position and viewport point.
            app.onViewportScroll(-700, -600);
            app.onMouseEvent(CanvasPane.MOUSE_DOWN, 100, 80);
            // The preview takes its shape when it paints, as it does between press and release.
            Application.DoEvents();
            app.onMouseEvent(CanvasPane.MOUSE_UP, 100, 80);
            Assert.Equal(1, Element.getSelectCount());
            Figure f = Assert.IsType<Figure>(Element.find(new Rectangle(-300, -260, 0, 0), 0, null, null));
            Assert.True(f.isSelected());
            Assert.Equal(-300, f.position.x);
            Assert.Equal(-260, f.position.y);
        }

        [Fact]
        public void AFigureDraggedInAScrolledZoomedViewMovesAsFarAsThePointer()
        {
            app.onMenuClick(Menus.VIEW_ZOOM_IN, 0);
            Figure bridget = FigureOf("Bridget");
            int x = bridget.position.x, y = bridget.position.y;
            // Bridget's upper half is then at viewport point (300, 188).
            app.onViewportScroll(2 * x - 300, 2 * y - 200);
            app.onMouseEvent(CanvasPane.MOUSE_DOWN, 300, 188);
            app.onMouseEvent(CanvasPane.MOUSE_DRAG, 310, 182);
            app.onMouseEvent(CanvasPane.MOUSE_DRAG, 240, 148);
            app.onMouseEvent(CanvasPane.MOUSE_UP, 240, 148);
            // 60 and 40 viewport pixels at twice the size.
            Assert.Equal(x - 30, bridget.position.x);
            Assert.Equal(y - 20, bridget.position.y);
        }

        [Fact]
        public void APenColorFromTheMenuIsDrawnAtOnceAndIsOneUndoStep()
        {
            ClickOn(FigureOf("Bridget"), 1);
            Blob before = app.getCurrentGenogram();
            Menu m = CsApp.mainForm.Menu;
            foreach (string text in new[] { "Pen", "Pen Color", "Blue" })
                m = m.MenuItems.Cast<MenuItem>().First(i => i.Text.Replace("&", "") == text);
            ((MenuItem) m).PerformClick();
            AssertDrawn();
            AssertOneUndoStep(before);
        }

        [Fact]
        public void TwoSelectedFiguresShowTheFigureBarAndAFigureWithALabelNone()
        {
            CsButton dead = TestApp.Find<CsButton>(CsApp.mainForm, b => b.getButtonIndex() == Framework.BUTTON_FIGURE_DEAD);
            ClickOn(FigureOf("Bridget"), 1);
            ClickOn(FigureOf("Mary"), 1, CanvasPane.MOUSE_DOWN_CTRL);
            Assert.Equal(2, Element.getSelectCount());
            Assert.True(dead.Visible);
            Point p = LabelOf("Bridget").getInnerRange().center();
            app.onMouseEvent(CanvasPane.MOUSE_DOWN_CTRL, p.x - ScrollManager.getX(), p.y - ScrollManager.getY());
            app.onMouseEvent(CanvasPane.MOUSE_UP, p.x - ScrollManager.getX(), p.y - ScrollManager.getY());
            Assert.Equal(3, Element.getSelectCount());
            Assert.False(dead.Visible);
        }

        [Fact]
        public void AFigureBarButtonIsDrawnAtOnceAndIsOneUndoStep()
        {
            ClickOn(FigureOf("Bridget"), 1);
            ClickOn(FigureOf("Mary"), 1, CanvasPane.MOUSE_DOWN_CTRL);
            Blob before = app.getCurrentGenogram();
            CsButton dead = TestApp.Find<CsButton>(CsApp.mainForm, b => b.getButtonIndex() == Framework.BUTTON_FIGURE_DEAD);
            dead.press();
            dead.release();
            AssertDrawn();
            AssertOneUndoStep(before);
        }

        [Fact]
        public void AMarginDrawnThroughTheViewportGraphicsIsOnTheCanvas()
        {
            // As App.toggleMargins draws, across the blank view left of the sample's page.
            Graphics g = app.getViewportGraphics();
            int x = ScrollManager.getX(), y = ScrollManager.getY();
            g.drawMargin(new Point(x + 10, y + 20), new Point(x + 60, y + 20));
            // Taking the next one releases g, which puts its drawing on the screen.
            app.getViewportGraphics();
            Assert.NotEqual(SD.SystemColors.Window.ToArgb(), OnScreen()[20 * CsApp.mainForm.viewport.Width + 30]);
        }

        [Fact]
        public void ScrollingTheVerticalBarMovesTheViewAlongThatAxisOnly()
        {
            Form form = CsApp.mainForm;
            SD.Size size = form.Size;
            HScrollBar h = TestApp.Find<HScrollBar>(form, b => true);
            VScrollBar v = TestApp.Find<VScrollBar>(form, b => true);
            try {
                // A view lower than the sample and wider than it.
                form.Height = 600;
                Application.DoEvents();
                // Zoomed in, the horizontal bar holds the zoomed position; at normal zoom it is
                // disabled and keeps that value.
                app.onMenuClick(Menus.VIEW_ZOOM_IN, 0);
                app.onMenuClick(Menus.VIEW_NORMAL, 0);
                Assert.False(h.Enabled);
                Assert.True(v.Enabled);
                int x = ScrollManager.getX(), y = ScrollManager.getY();
                // What the bar does when its down arrow is clicked.
                v.Value = y + v.SmallChange;
                typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(v, new object[] { new ScrollEventArgs(ScrollEventType.SmallIncrement, v.Value) });
                Assert.Equal(x, ScrollManager.getX());
                Assert.Equal(y + v.SmallChange, ScrollManager.getY());
            } finally {
                form.Size = size;
                Application.DoEvents();
            }
        }

        [Fact]
        public void AScrollAfterTheViewWasIdleDrawsTheScrolledPicture()
        {
            app.onMenuClick(Menus.VIEW_ZOOM_IN, 0);
            Application.DoEvents();
            // The scroll and paint history as it stands after a little over 500 s of idling.
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;
            long idle = (long) typeof(ScrollManager).GetMethod("now", Private).Invoke(null, null) - 5001;
            foreach (string name in new[] { "lastScrollT", "lastInvalidateT" })
                typeof(ScrollManager).GetField(name, Private).SetValue(null, idle);
            app.onViewportScroll(ScrollManager.getX() + 20, ScrollManager.getY());
            AssertDrawn();
        }

        [Fact]
        public void ZoomingBackToNormalKeepsTheMarginOfTheLoadedDocument()
        {
            Func<Rectangle, int[]> corners = r => new[] { r.p1.x, r.p1.y, r.p2.x, r.p2.y };
            int[] loaded = corners(app.getZoomedDocumentRange());
            // Each zoom command in turn brings the view back to normal size.
            foreach (int[] zooms in new[] { new[] { Menus.VIEW_ZOOM_IN, Menus.VIEW_NORMAL },
                    new[] { Menus.VIEW_ZOOM_IN, Menus.VIEW_ZOOM_OUT }, new[] { Menus.VIEW_ZOOM_OUT, Menus.VIEW_ZOOM_IN } }) {
                foreach (int zoom in zooms) app.onMenuClick(zoom, 0);
                Assert.Equal(loaded, corners(app.getZoomedDocumentRange()));
            }
        }
    }
}
