/*
 * Tests the record view, the field editor under the drawing, and the Options dialog. Record-view
 * tests click an unlabelled sample figure through the app's mouse handler, type into the text box
 * under a field's caption, and check the labels that appear on the figure. Options tests open the
 * modal dialog from the File menu and act on it from a timer tick inside its message loop. Where a
 * control must see real pointer input, they drive it through xdotool. They then compare the
 * options, genogram or default file that OK or a page button leaves. Dispose reloads the sample
 * for the test classes that follow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.doc;
using com.zallatix.util;
using Xunit;
using DocLabel = com.zallatix.doc.Label;
using FormsLabel = System.Windows.Forms.Label;
using Rectangle = com.zallatix.client.Rectangle;
using Timer = System.Windows.Forms.Timer;

namespace GenogramMaker.Tests
{
    /// <summary>
    /// The record view (the fields under the drawing) and the Options dialog.
    /// </summary>
    public class EditingTests : IDisposable
    {
        /// <summary>
        /// Leaves what the other test classes start from: a document that closes without a question
        /// and no popups recorded.
        /// </summary>
        public void Dispose()
        {
            // This class keeps no app field, so Start is called here to reach the app.
            TestApp.Start().SampleAtNormalSize();
        }

        /// <summary>
        /// Moves the pointer and presses its buttons through xdotool as a user does, then lets the
        /// program handle the events.
        /// </summary>
        static void User(string xdotool)
        {
            // WaitForExit lets xdotool finish sending the input before Pump runs the program's
            // handlers; the tests therefore need an X display.
            Process.Start("xdotool", xdotool).WaitForExit();
            Pump();
        }

        static void Pump()
        {
            // Thirty rounds of DoEvents with 10 ms sleeps, about 300 ms, let the X events arrive
            // and be handled, along with any messages the handlers post.
            for (int i = 0; i < 30; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>
        /// The xdotool command that puts the pointer at a point of a control.
        /// </summary>
        static string At(Control c, int x, int y)
        {
            // PointToScreen turns the control's client point into the screen point that mousemove
            // takes.
            System.Drawing.Point a = c.PointToScreen(new System.Drawing.Point(x, y));
            return "mousemove " + a.X + " " + a.Y;
        }

        /// <summary>
        /// The text box under the field name on a panel of fields.
        /// </summary>
        static TextBox Field(Control panel, string name)
        {
            FormsLabel label = TestApp.Find<FormsLabel>(panel, l => l.Text == name);
            // The box starts at the caption's left edge, below the caption's top and at most 2
            // pixels below its bottom. If no caption has the name, label is null and this line
            // throws.
            return TestApp.Find<TextBox>(panel, t => t.Left == label.Left && t.Top > label.Top && t.Top <= label.Bottom + 2);
        }

        static TextBox Field(string name)
        {
            return Field(CsApp.mainForm.editPanel, name);
        }

        // The record view

        /// <summary>
        /// With the clipboard empty, as at a fresh start, loads the sample, clicks its first figure
        /// with no label as the mouse would and shows the edit panel.
        /// </summary>
        static Figure SelectUnnamedFigure(TestApp app)
        {
            // Clearing the clipboard keeps text left by an earlier test out of the paste checks.
            Clipboard.Clear();
            app.SampleAtNormalSize();
            app.onMenuClick(Menus.VIEW_NORMAL, 0);
            GEnumeration e = Element.elements();
            while (e.hasMoreElements()) {
                Figure f = e.nextElement() as Figure;
                // Skips other element types, disposed figures and figures that already have a
                // label.
                if (f == null || f.isDisposed() || LabelsOf(f).Any()) continue;
                Rectangle r = f.getInnerRange();
                // The centre of the inner range, converted to viewport coordinates by subtracting
                // the scroll offsets.
                int x = (r.p1.x + r.p2.x) / 2 - ScrollManager.getX(), y = (r.p1.y + r.p2.y) / 2 - ScrollManager.getY();
                // A figure is clicked only if it is itself hit at its centre, so an overlapping
                // label or line cannot take the click.
                if (Element.find(ScrollManager.viewportPointToDocumentRectangle(x, y), Element.PART, null, null) != f) continue;
                app.onMouseEvent(CanvasPane.MOUSE_DOWN, x, y);
                app.onMouseEvent(CanvasPane.MOUSE_UP, x, y);
                // The alignment button is pressed only when the edit panel is hidden, so that it
                // is shown.
                if (!CsApp.mainForm.getEditPanelVisible()) app.onButtonClick(Buttons.BUT_ALIGNMENT);
                Assert.True(f.isSelected());
                return f;
            }
            throw new InvalidOperationException("The sample has no figure without a label.");
        }

        static DocLabel[] LabelsOf(Element owner)
        {
            GEnumeration e = owner.followers.elements();
            var labels = new List<DocLabel>();
            while (e.hasMoreElements()) {
                DocLabel l = e.nextElement() as DocLabel;
                if (l != null) labels.Add(l);
            }
            return labels.ToArray();
        }

        /// <summary>
        /// Gives the field the caret, as a click in it does, and types there.
        /// </summary>
        static void Type(TextBox field, string s)
        {
            // Focus places the caret, and setting SelectedText puts s there, changing the text as
            // typing would.
            field.Focus();
            Assert.True(field.Focused);
            field.SelectedText = s;
        }

        [Fact]
        public void TypingANameIntoTheNameFieldShowsItUnderTheFigure()
        {
            TestApp app = TestApp.Start();
            Figure figure = SelectUnnamedFigure(app);
            Type(Field("Name"), "Tom");
            // Exactly one label results, holding the typed name, and its top lies below the
            // figure's bottom.
            DocLabel name = LabelsOf(figure).Single();
            Assert.Equal("Tom", name.getText());
            Assert.True(name.getInnerRange().p1.y > figure.getInnerRange().p2.y);
        }

        [Fact]
        public void TheFieldNamesAreDrawn()
        {
            TestApp app = TestApp.Start();
            SelectUnnamedFigure(app);
            FormsLabel label = TestApp.Find<FormsLabel>(CsApp.mainForm.editPanel, l => l.Text == "Name");
            using (Bitmap b = new Bitmap(label.Width, label.Height)) {
                label.DrawToBitmap(b, new System.Drawing.Rectangle(0, 0, b.Width, b.Height));
                // More than 10 dark pixels show that the caption's text was painted, not just its
                // background.
                int dark = 0;
                for (int x = 0; x < b.Width; x++)
                    for (int y = 0; y < b.Height; y++)
                        if (b.GetPixel(x, y).GetBrightness() < 0.5) dark++;
                Assert.True(dark > 10, dark + " dark pixels");
            }
        }

        [Fact]
        public void DoubleClickingAFieldLinksTheNextLabelClickedToIt()
        {
            TestApp app = TestApp.Start();
            Figure figure = SelectUnnamedFigure(app);
            TextBox name = Field("Name");
            // A real double-click on the Name box, with 80 ms between the clicks, puts the field
            // into linking mode, shown in orange.
            User(At(name, 5, 5) + " click --repeat 2 --delay 80 1");
            Assert.Equal(Color.Orange, name.BackColor);
            DocLabel playwright = CanvasTests.LabelOf("Playwright");
            Rectangle r = playwright.getInnerRange();
            int x = (r.p1.x + r.p2.x) / 2 - ScrollManager.getX(), y = (r.p1.y + r.p2.y) / 2 - ScrollManager.getY();
            app.onMouseEvent(CanvasPane.MOUSE_DOWN, x, y);
            app.onMouseEvent(CanvasPane.MOUSE_UP, x, y);
            // Clicking the Playwright label links it to the figure: the figure becomes its anchor,
            // and the Name field now shows its text.
            Assert.Same(figure, playwright.getAnchor());
            Assert.Equal("Playwright", Field("Name").Text);
        }

        [Fact]
        public void ALinkFromAFreeFieldEndsWhenItsOwnLabelIsClicked()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            app.onDeselectAll();
            if (!CsApp.mainForm.getEditPanelVisible()) app.onButtonClick(Buttons.BUT_ALIGNMENT);
            // With nothing selected, the fields are those of the labels of no record.
            TextBox field = Field(((Field) app.getExpandedCurrentConfig().tables[1].elementAt(1)).name);
            // Typing into the free field makes a label with the text Note.
            Type(field, "Note");
            DocLabel note = CanvasTests.LabelOf("Note");
            User(At(field, 5, 5) + " click --repeat 2 --delay 80 1");
            Assert.Equal(Color.Orange, field.BackColor);
            com.zallatix.client.Point p = note.getInnerRange().center();
            app.onMouseEvent(CanvasPane.MOUSE_DOWN, p.x - ScrollManager.getX(), p.y - ScrollManager.getY());
            app.onMouseEvent(CanvasPane.MOUSE_UP, p.x - ScrollManager.getX(), p.y - ScrollManager.getY());
            // Clicking the field's own label selects it and ends linking mode, turning the box
            // white again.
            Assert.True(note.isSelected());
            Assert.Equal(Color.White, field.BackColor);
        }

        [Fact]
        public void EditCutCopyAndPasteWorkOnAFieldsText()
        {
            TestApp app = TestApp.Start();
            Figure figure = SelectUnnamedFigure(app);
            TextBox name = Field("Name"), occupation = Field("Occupation");
            Type(name, "Tom Smith");
            // Selecting the first 3 characters and copying gives "Tom", which paste puts into
            // Occupation. Cutting the first 4 characters leaves "Smith" and puts "Tom " on the
            // clipboard, so the figure's two labels read Smith and Tom.
            name.Select(0, 3);
            app.onMenuClick(Menus.EDIT_COPY, 0);
            occupation.Focus();
            app.onMenuClick(Menus.EDIT_PASTE, 0);
            Assert.Equal("Tom", occupation.Text);
            name.Focus();
            name.Select(0, 4);
            app.onMenuClick(Menus.EDIT_CUT, 0);
            Assert.Equal("Smith", name.Text);
            Assert.Equal("Tom ", Clipboard.GetText());
            Assert.Equal(new[] { "Smith", "Tom" }, LabelsOf(figure).Select(l => l.getText()).OrderBy(s => s));
        }

        // The Options dialog

        /// <summary>
        /// Opens File > Options, acts on the dialog from a timer tick while it is shown modally, and
        /// cancels it if the act left it open; rethrows what the act or the dialog's handlers threw.
        /// </summary>
        static void Options(TestApp app, Action<ConfigDialog> act)
        {
            Exception error = null;
            // Keeps the first exception, whether act throws it or it reaches the UI thread while
            // the dialog runs.
            ThreadExceptionEventHandler unhandled = (s, e) => error = error ?? e.Exception;
            bool shown = false;
            Timer t = new Timer();
            t.Interval = 100;
            t.Tick += (s, e) => {
                foreach (Form f in Application.OpenForms)
                    if (f is ConfigDialog && f.Visible) {
                        t.Stop();
                        shown = true;
                        Pump();
                        try { act((ConfigDialog) f); } catch (Exception x) { error = error ?? x; }
                        // If act left the dialog open, Cancel closes it, so onMenuClick can
                        // return.
                        if (f.DialogResult == DialogResult.None) Click(f, "Cancel");
                        return;
                    }
            };
            t.Start();
            Application.ThreadException += unhandled;
            // The timer and the handler are removed even if the menu call throws.
            try { app.onMenuClick(Menus.FILE_CONFIG, 0); } finally { t.Dispose(); Application.ThreadException -= unhandled; }
            Assert.True(shown, "The Options dialog was not shown.");
            // ExceptionDispatchInfo rethrows the exception with its original stack trace.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        static void Click(Form f, string text)
        {
            Button b = TestApp.Find<Button>(f, c => c.Text == text);
            Assert.True(b != null, "No " + text + " button");
            // PerformClick does nothing for a button that cannot be selected, so the page holding
            // it is shown first.
            Show(b);
            b.PerformClick();
        }

        /// <summary>
        /// Selects the dialog page that holds the control, as a click on its tab does.
        /// </summary>
        static void Show(Control c)
        {
            // Walks up the parents; each TabPage it meets becomes the selected tab of its
            // TabControl, so nested pages are all shown.
            for (; c != null; c = c.Parent)
                if (c is TabPage) ((TabControl) c.Parent).SelectedTab = (TabPage) c;
        }

        /// <summary>
        /// The Fields page's layout panel, its page shown.
        /// </summary>
        static Panel LayoutPanel(ConfigDialog d)
        {
            // The private editPanel field is read by reflection. Its page is shown and the events
            // are pumped, so the panel is laid out and visible on screen before xdotool points at
            // it.
            Panel p = (Panel) typeof(ConfigDialog).GetField("editPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);
            Show(p);
            Pump();
            return p;
        }

        static void Drag(Control c, int x, int y, int dx, int dy = 0)
        {
            // Press, move and release go as three xdotool calls with pumping between them, so the
            // dialog handles a down, a move and an up.
            User(At(c, x, y) + " mousedown 1");
            User(At(c, x + dx, y + dy));
            User("mouseup 1");
        }

        static TextBox FieldNameBox(ConfigDialog d)
        {
            // The first text box placed directly on a dialog page.
            return TestApp.Find<TextBox>(d, t => t.Parent is TabPage);
        }

        static Field FigureField(string name)
        {
            return FigureField(App.app.getExpandedCurrentConfig(), name);
        }

        static Field FigureField(Config config, string name)
        {
            Table t = config.tables[RecordView.FIGURE];
            // Searches the FIGURE table from entry 1 and returns null when no field has the name.
            for (int i = 1; i < t.size(); i++)
                if (((Field) t.elementAt(i)).name == name) return (Field) t.elementAt(i);
            return null;
        }

        [Fact]
        public void OnTheFieldsPageAClickOnAFieldSelectsItAndOnAFreeSpotInsertsOne()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            Options(app, d => {
                Panel p = LayoutPanel(d);
                foreach (FormsLabel label in p.Controls.OfType<FormsLabel>().ToArray()) {
                    TextBox box = Field(p, label.Text);
                    // A click at the centre of each field's box selects that field, and the name
                    // box then shows its caption.
                    User(At(p, box.Left + box.Width / 2, box.Top + box.Height / 2) + " click 1");
                    Assert.Equal(label.Text, FieldNameBox(d).Text);
                }
                TextBox name = Field(p, "Name");
                // A point 4 pixels right of the Name box is free, and a click there inserts a
                // field named "unnamed".
                User(At(p, name.Right + 4, name.Top + name.Height / 2) + " click 1");
                Assert.Equal("unnamed", FieldNameBox(d).Text);
            });
        }

        [Fact]
        public void OnTheFieldsPageADragResizesOrMovesAFieldAndOkKeepsIt()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            Field name = FigureField("Name");
            int x = name.x, w = name.w;
            Options(app, d => {
                Panel p = LayoutPanel(d);
                TextBox box = Field(p, "Name");
                // The expected values imply 9 pixels per layout unit. Dragging the right edge 18
                // pixels left shrinks w by 2, and dragging from 13 pixels inside the box 9 pixels
                // right moves x by 1.
                Drag(p, box.Right - 3, box.Top + 5, -2 * 9);
                Drag(p, box.Left + 13, box.Top + 5, 9);
                Click(d, "OK");
            });
            name = FigureField("Name");
            Assert.Equal(x + 1, name.x);
            Assert.Equal(w - 2, name.w);
        }

        [Fact]
        public void ADroppedFieldRemovesTheFieldsItCoversAndCutsTheOnesItOverlapsAndOneDroppedOffTheRowsGoes()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            Field dob = FigureField("DOB-DOD"), age = FigureField("Age"), location = FigureField("Location");
            // Precondition: DOB-DOD, Age and Location share a row in that order, with Age ending
            // before Location starts.
            Assert.True(dob.y == age.y && age.y == location.y && dob.x + dob.w <= age.x && age.x + age.w < location.x);
            int end = location.x + 2;
            Options(app, d => {
                Panel p = LayoutPanel(d);
                TextBox box = Field(p, "DOB-DOD");
                // Stretches DOB-DOD's right edge to end, 2 units into Location. If DOB-DOD ends at
                // 20 and end is 32, the drag is (32 − 20) × 9 = 108 pixels; Age is covered and
                // removed, and Location now starts at end but keeps its right edge.
                Drag(p, box.Right - 3, box.Top + 5, (end - dob.x - dob.w) * 9);
                box = Field(p, "Comments");
                // Comments is dragged 70 pixels down, off the rows, and is removed.
                Drag(p, box.Left + 20, box.Top + 5, 0, 2 * 35);
                Click(d, "OK");
            });
            Assert.Null(FigureField("Age"));
            Assert.Null(FigureField("Comments"));
            Assert.Equal(end, FigureField("DOB-DOD").x + FigureField("DOB-DOD").w);
            Assert.Equal(end, FigureField("Location").x);
            Assert.Equal(location.x + location.w, FigureField("Location").x + FigureField("Location").w);
        }

        [Fact]
        public void OkWithAChangedTagAsksAndYesRemovesTagsAndFieldsAsOneUndoStep()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            Blob sample = app.getCurrentGenogram(), config = app.getCurrentConfig();
            Action<ConfigDialog> renameTagAndOk = d => {
                // Appends X to the first editable text box inside a group box, then presses OK.
                TestApp.Find<TextBox>(d, t => t.Parent is GroupBox && !t.ReadOnly).Text += "X";
                Click(d, "OK");
            };
            // The first OK is answered No: one question is asked, the genogram is unchanged and
            // content specific to the options remains.
            app.answers.Enqueue(App.RESPONSE_NO);
            Options(app, renameTagAndOk);
            Assert.Single(app.messages);
            Assert.True(app.getCurrentGenogram().eq(sample));
            Assert.True(Element.hasConfigSpecificContent());
            // The second OK, with no answer queued, asks again and removes that content and
            // changes the options. One undo restores the sample and leaves nothing to undo, so it
            // was all one step.
            Options(app, renameTagAndOk);
            Assert.Equal(2, app.messages.Count);
            Assert.False(Element.hasConfigSpecificContent());
            Assert.False(app.getCurrentConfig().eq(config));
            app.onMenuClick(Menus.EDIT_UNDO, 0);
            Assert.True(app.getCurrentGenogram().eq(sample));
            Assert.False(Operations.canUndo());
        }

        [Fact]
        public void AfterRevertTheDialogEditsTheFactoryOptionsAndOkKeepsTheEdits()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            // Options of the document's own: tag 1 renamed.
            Config own = new Config(app.getCurrentConfig());
            // The document's options now differ from the factory options in tag 1's name.
            own.tags[1].name = "Heart disease";
            app.setConfig(new Blob(own));
            Blob reverted = null;
            Options(app, d => {
                Click(d, "Revert to the factory genogram");
                // The options are read just after the revert. The expected result applies the same
                // two edits to them: X on tag 1's name and Name's x plus one.
                reverted = app.getCurrentConfig();
                TestApp.Find<TextBox>(d, t => t.Parent is GroupBox && !t.ReadOnly).Text += "X";
                Panel p = LayoutPanel(d);
                TextBox box = Field(p, "Name");
                Drag(p, box.Left + 13, box.Top + 5, 9);
                Click(d, "OK");
            });
            Config expected = new Config(reverted);
            expected.tags[1].name += "X";
            FigureField(expected, "Name").x++;
            Assert.True(new Blob(expected).eq(app.getCurrentConfig()));
        }

        [Fact]
        public void TheDefaultPageSavesRevertsAndAppliesTheDefault()
        {
            TestApp app = TestApp.Start();
            // The default genogram is saved in this file; defaultRevert in finally restores the
            // factory default for later tests.
            string file = Path.Combine(TestApp.Folder, "default.ggm");
            Blob factory = new Blob(Preload.FACTORY_DEFAULT_GENOGRAM);
            try {
                app.SampleAtNormalSize();
                Blob sample = app.getCurrentGenogram();
                // The sample is written to the file, and New then opens it as the new document.
                Options(app, d => Click(d, "Save this genogram as the default"));
                Assert.True(new Blob(File.ReadAllText(file)).eq(sample));
                app.onMenuClick(Menus.FILE_NEW, 0);
                Assert.True(app.getCurrentGenogram().eq(sample));

                Options(app, d => {
                    // Renaming a tag and pressing OK makes the options differ from the default;
                    // Apply makes them equal again.
                    TestApp.Find<TextBox>(d, t => t.Parent is GroupBox && !t.ReadOnly).Text += "X";
                    Click(d, "OK");
                });
                Assert.False(app.getCurrentConfig().eq(app.getDefaultConfig()));
                Options(app, d => Click(d, "Apply the default options to this genogram"));
                Assert.True(app.getCurrentConfig().eq(app.getDefaultConfig()));

                // Revert sets both the document and the default file to the factory genogram, so
                // New opens the factory genogram afterwards.
                Options(app, d => Click(d, "Revert to the factory genogram"));
                Assert.True(app.getCurrentGenogram().eq(factory));
                Assert.True(new Blob(File.ReadAllText(file)).eq(factory));
                app.SampleAtNormalSize();
                app.onMenuClick(Menus.FILE_NEW, 0);
                Assert.True(app.getCurrentGenogram().eq(factory));
            } finally {
                app.defaultRevert();
            }
        }
    }
}
