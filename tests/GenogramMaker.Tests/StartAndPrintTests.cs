/*
 * Tests the program's entry point with command lines, the help viewer and the printing path,
 * judging results from outside: new PDF files, the scroll position after start-up, a help log and
 * the shapes each printed page receives. Private members of CsApp, App and the printer object are
 * reached by reflection. RunMain saves the statics Main replaces and restores them, so later tests
 * keep working on the one TestApp. Timers running on the message loop act on windows that Main or
 * a modal dialog shows while the test's own call is blocked.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.zallatix.client;
using Xunit;
using Point = com.zallatix.client.Point;
using Rectangle = com.zallatix.client.Rectangle;

namespace GenogramMaker.Tests
{
    public class StartAndPrintTests
    {
        /// <summary>
        /// Lookup flags used for every private field and method reached below, static or instance.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Only files that were not in this folder before a /p run count as its output.
        /// </summary>
        static readonly string pdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        static bool WaitFor(Func<bool> done)
        {
            // Polls at most 300 times, 100 ms apart (about 30 seconds), pumping window messages
            // each time so timers and other UI work on this thread can run; the last done() call
            // gives the result even when the limit is reached.
            for (int i = 0; i < 300 && !done(); i++) { Application.DoEvents(); Thread.Sleep(100); }
            return done();
        }

        /// <summary>
        /// Runs CsApp.Main with the command line, checks the program it made once Main has
        /// returned, then gives the tests their own program back. Main loads the file into the
        /// document that the test program shows: the same one.
        /// </summary>
        static void RunMain(TestApp app, Action check, params string[] args)
        {
            // Saves the statics Main overwrites: the app folder, the main form and the file name.
            FieldInfo appFolder = typeof(CsApp).GetField("appFolder", Private);
            object folder = appFolder.GetValue(null);
            MainForm form = CsApp.mainForm;
            string filename = App.filename;
            try {
                typeof(CsApp).GetMethod("Main", Private).Invoke(null, new object[] { args });
                check();
            } finally {
                // Runs even when the check fails: disposes the form Main made, restores the saved
                // statics, registers the test program again as clipboard listener and resizes the
                // scroll manager to the test window's viewport, so later tests find the program as
                // Start left it.
                CsApp.mainForm.Dispose();
                App.app = CsApp.csApp = app; CsApp.mainForm = form; App.filename = filename; appFolder.SetValue(null, folder);
                SystemClipboard.setClipboardListener(app);
                ScrollManager.onViewportResize(form.viewport.Width, form.viewport.Height);
            }
        }

        [Fact]
        public void SlashPPrintsTheFileToAPdfAndReturns()
        {
            TestApp app = TestApp.Start();
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            string file = Path.Combine(TestApp.Folder, "print.ggm");
            File.WriteAllText(file, TestApp.SampleText());
            Directory.CreateDirectory(pdfFolder);
            string[] before = Directory.GetFiles(pdfFolder);
            // The check runs just after Main returns: with /p the window must not have been shown.
            RunMain(app, () => Assert.False(CsApp.mainForm.Visible), "/p", file);
            // The PDF can appear after Main returns, so the test waits up to about 30 seconds for
            // a new file.
            Assert.True(WaitFor(() => Directory.GetFiles(pdfFolder).Except(before).Any()));
        }

        [Fact]
        public void StartWithAFileShowsItCentredAndUnchanged()
        {
            TestApp app = TestApp.Start();
            string file = Path.Combine(TestApp.Folder, "start.ggm");
            File.WriteAllText(file, TestApp.SampleText());
            MainForm form = CsApp.mainForm;
            int[] shown = null, centred = null;
            bool unchanged = false;
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 300;
            // Ticks inside Main's message loop; once Main's new form is shown, the tick records
            // the scroll position, whether the document can be dropped without asking, and the
            // position center() then gives.
            t.Tick += (s, e) => {
                if (CsApp.mainForm == form || !CsApp.mainForm.Visible) return;
                t.Stop();
                shown = new[] { ScrollManager.getX(), ScrollManager.getY() };
                unchanged = CsApp.csApp.canDiscard();
                ScrollManager.center();
                centred = new[] { ScrollManager.getX(), ScrollManager.getY() };
                // Ends Application.Run without the Closing event's question.
                CsApp.mainForm.Dispose();
            };
            t.Start();
            // As in a new process, the canvas has no size until Main shows the window.
            ScrollManager.onViewportResize(0, 0);
            try {
                RunMain(app, () => { }, file);
            } finally {
                t.Dispose();
            }
            // Equal positions mean the start already showed the drawing centred.
            Assert.Equal(centred, shown);
            Assert.True(unchanged, "the opened file counts as changed");
        }

        [Fact]
        public void HelpTopicsRunsTheViewerWithTheHelpFile()
        {
            TestApp app = TestApp.Start();
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "help-viewer.log");
            // Only log text written after this length is searched, so entries from earlier runs
            // cannot pass the test.
            long length = File.Exists(log) ? new FileInfo(log).Length : 0;
            app.onMenuClick(Menus.HELP_HELP, 0);
            string chm = Path.Combine(TestApp.Folder, "GenogramMaker.chm");
            Assert.True(WaitFor(() => File.Exists(log) && File.ReadAllText(log).Substring((int) length).Contains(chm)));
        }

        /// <summary>
        /// A printing device that draws nothing and keeps the bounding box of the shapes it is
        /// given: like the printer's, it leaves out the screen-only pens (modes 3 and 4); its text
        /// has no width, so only the shapes count.
        /// </summary>
        class Recorder : DeviceGraphics
        {
            /// <summary>
            /// The bounds start inverted so the first point sets all four; with no point recorded,
            /// each min stays above its max.
            /// </summary>
            public int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            void add(object pen, params Point[] ps)
            {
                if (pen is CsPen && (((CsPen) pen).mode == 3 || ((CsPen) pen).mode == 4)) return;
                foreach (Point p in ps) {
                    minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
                    maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
                }
            }
            public override Rectangle getClip() { return new Rectangle(-1 << 24, -1 << 24, 1 << 25, 1 << 25); }
            public override int getScale() { return 3; }
            public override void drawLine(object pen, Point p1, Point p2) { add(pen, p1, p2); }
            public override void fillRectangle(object pen, Rectangle r) { add(pen, r.p1, r.p2); }
            public override void drawArc(object pen, Rectangle r, int a, int s) { add(pen, r.p1, r.p2); }
            public override void fillPie(object pen, Rectangle r, int a, int s) { add(pen, r.p1, r.p2); }
            public override void fillPolygonForeground(object pen, Point[] p) { add(pen, p); }
            public override void fillPolygonBackground(object pen, Point[] p) { add(pen, p); }
            /// <summary>
            /// Tags have no pen, so a null pen is counted like any other.
            /// </summary>
            public override void drawTags(int flags, int size, Point p) { add(null, p); }
            public override void drawString(object font, int h, string s, Point p) { }
            public override int getStringWidth(object font, int h, string s) { return 0; }
            public override object getPen(int fcolor, int bcolor, int mode) { return new CsPen(fcolor, bcolor, mode); }
            public override object getFont(int face, int style, int color) { return null; }
        }

        [Fact]
        public void EachPageGetsItsTileOfTheDrawing()
        {
            TestApp app = TestApp.Start();
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            // Zooming in spreads the sample over several pages each way, which the column and row
            // checks need; the finally returns to normal size for the other tests.
            app.onMenuClick(Menus.VIEW_ZOOM_IN, 0);
            try {
                int w = (int) typeof(App).GetField("pageWidth", Private).GetValue(app);
                int h = (int) typeof(App).GetField("pageHeight", Private).GetValue(app);
                Rectangle r = app.getZoomedDocumentRange();
                int n = app.getPageCount(r);
                // A one-unit-high strip of the full width counts the page columns, and a
                // one-unit-wide strip the rows; their product must equal the full page count.
                int columns = app.getPageCount(new Rectangle(r.p1.x, r.p1.y, r.width(), 1));
                int rows = app.getPageCount(new Rectangle(r.p1.x, r.p1.y, 1, r.height()));
                Assert.True(columns > 1 && rows > 1 && columns * rows == n);
                // Page 1 starts at the top left of the drawing; the drawing lies within the grid.
                Recorder first = new Recorder();
                app.printPage(r, false, first, 1);
                // Page 1's box starts within a tenth of a page of the origin, near its top left.
                Assert.InRange(first.minX, 0, w / 10);
                Assert.InRange(first.minY, 0, h / 10);
                Assert.True(first.maxX < columns * w && first.maxY < rows * h);
                for (int k = 2; k <= n; k++) {
                    Recorder page = new Recorder();
                    app.printPage(r, false, page, k);
                    // Pages run left to right, then down: page k lies in column (k-1) % columns
                    // and row (k-1) / columns, so its box is page 1's box shifted back by whole
                    // pages. With 3 columns, page 5 is column 1, row 1, so minX is first.minX - w
                    // and minY is first.minY - h.
                    Assert.Equal(first.minX - (k - 1) % columns * w, page.minX);
                    Assert.Equal(first.minY - (k - 1) / columns * h, page.minY);
                }
            } finally {
                app.onMenuClick(Menus.VIEW_NORMAL, 0);
            }
        }

        [Fact]
        public void PrintAfterPrintingTheSelectionPrintsTheWholeDocument()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            object printer = typeof(CsApp).GetField("printer", Private).GetValue(app);
            // This flag shows whether the last print used only the selection.
            FieldInfo selectionOnly = printer.GetType().GetField("selectionOnly", Private);
            app.onMenuClick(Menus.EDIT_SELECT_ALL, 0);
            Print(app);
            Assert.True((bool) selectionOnly.GetValue(printer));
            // With nothing selected, the next print must turn the flag off again and print the
            // whole document.
            app.onDeselectAll();
            Print(app);
            Assert.False((bool) selectionOnly.GetValue(printer));
        }

        /// <summary>
        /// File > Print, with the print dialog accepted as it comes.
        /// </summary>
        static void Print(TestApp app)
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 300;
            // While onMenuClick blocks in the print dialog, the tick clicks the accept button of
            // the first modal form that has one, then stops the timer.
            t.Tick += (s, e) => {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal && f.AcceptButton != null) {
                        t.Stop();
                        f.AcceptButton.PerformClick();
                        return;
                    }
            };
            t.Start();
            try { app.onMenuClick(Menus.FILE_PRINT, 0); } finally { t.Dispose(); }
        }

        [Fact]
        public void QuickPrintUsesTheLandscapePageOfTheLayout()
        {
            TestApp app = TestApp.Start();
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            object printer = typeof(CsApp).GetField("printer", Private).GetValue(app);
            PageSettings settings = (PageSettings) printer.GetType().GetField("pageSettings", Private).GetValue(printer);
            // The settings are changed in place and setPageSize rerun so that App's page size
            // follows; the finally restores portrait for later tests.
            settings.Landscape = true;
            try {
                printer.GetType().GetMethod("setPageSize", Private).Invoke(printer, null);
                Assert.True((int) typeof(App).GetField("pageWidth", Private).GetValue(app) > (int) typeof(App).GetField("pageHeight", Private).GetValue(app));
                // The job of the task bar's Print button, watched through its print document.
                printer.GetType().GetMethod("createPrintDoc", Private).Invoke(printer, null);
                PrintDocument doc = (PrintDocument) printer.GetType().GetField("printDoc", Private).GetValue(printer);
                List<string> pages = new List<string>();
                // Each page adds its orientation and the six elements of its graphics transform as
                // one string.
                doc.PrintPage += (s, e) => pages.Add(e.PageSettings.Landscape + " " + string.Join(",", e.Graphics.Transform.Elements));
                app.onButtonClick(Buttons.BUT_PRINT);
                // Every page is landscape and starts from the same transform: App.printPage, not
                // the device, picks the page's part of the drawing.
                Assert.Equal(app.getPageCount(app.getZoomedDocumentRange()), pages.Count);
                Assert.Single(pages.Distinct());
                Assert.StartsWith("True ", pages[0]);
            } finally {
                settings.Landscape = false;
                printer.GetType().GetMethod("setPageSize", Private).Invoke(printer, null);
            }
        }
    }
}
