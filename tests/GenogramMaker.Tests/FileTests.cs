/*
 * Drives the shared test program through File menu clicks and checks what reaches the disk against
 * the current genogram with Blob.eq. Each file dialog is answered by setting fileToChoose just
 * before the click that opens it. TestApp.Start hands every test the same program, so each test
 * checks that no popup message was left, or clears it.
 */
using System;
using System.IO;
using com.zallatix.blob;
using com.zallatix.client;
using com.zallatix.doc;
using Xunit;

namespace GenogramMaker.Tests
{
    public class FileTests
    {
        [Fact]
        public void SaveAsThenNewThenSaveAsksForANameInTheSameFolder()
        {
            TestApp app = TestApp.Start();
            string first = Path.Combine(TestApp.Folder, "first.ggm"), second = Path.Combine(TestApp.Folder, "second.ggm");
            // Deleting both files first means the later File.Exists and content checks depend on
            // this run alone; File.Delete does nothing when a file is absent.
            File.Delete(first); File.Delete(second);
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            app.fileToChoose = first;
            app.onMenuClick(Menus.FILE_SAVE_AS, 0);
            Assert.True(new Blob(File.ReadAllText(first)).eq(app.getCurrentGenogram()));
            app.onMenuClick(Menus.FILE_NEW, 0);
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            app.fileToChoose = second;
            // second.ggm appears only if this Save shows a dialog that takes fileToChoose, so a
            // Save that went back to first.ggm would fail here.
            app.onMenuClick(Menus.FILE_SAVE, 0);
            Assert.True(File.Exists(second));
            app.onMenuClick(Menus.FILE_NEW, 0);
            app.fileToChoose = first;
            app.onMenuClick(Menus.FILE_LOAD, 0);
            Assert.True(new Blob(File.ReadAllText(first)).eq(app.getCurrentGenogram()));
            Assert.Empty(app.messages);
        }

        [Fact]
        public void AfterStartingWithANameWithNoFolderNewThenSaveAsksForAName()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            string file = Path.Combine(TestApp.Folder, "named.ggm");
            File.Delete(file);
            // The name as CsApp.Main keeps it from the command line "start sample.ggm".
            App.filename = "sample.ggm";
            app.onMenuClick(Menus.FILE_NEW, 0);
            app.onMenuClick(Menus.FILE_SAMPLE, 0);
            app.fileToChoose = file;
            app.onMenuClick(Menus.FILE_SAVE, 0);
            Assert.True(new Blob(File.ReadAllText(file)).eq(app.getCurrentGenogram()));
            Assert.Empty(app.messages);
        }

        [Fact]
        public void OpeningAFileThatIsNoGenogramStartsANewDocumentAndASaveLeavesTheFile()
        {
            TestApp app = TestApp.Start();
            app.SampleAtNormalSize();
            string bad = Path.Combine(TestApp.Folder, "bad.ggm");
            File.WriteAllText(bad, "a shopping list\nmilk\n");
            app.fileToChoose = bad;
            app.onMenuClick(Menus.FILE_LOAD, 0);
            Assert.StartsWith("Cannot load this genogram.", Assert.Single(app.messages));
            // A failed load leaves the default genogram as the document and retitles the window as
            // new.
            Assert.True(app.getCurrentGenogram().eq(app.getDefaultGenogram()));
            Assert.EndsWith("New Genogram", CsApp.mainForm.Text);
            // The Save dialog that a Save asks for is cancelled.
            app.onMenuClick(Menus.FILE_SAVE, 0);
            // The cancelled Save must leave the bad file's text as it was written.
            Assert.Equal("a shopping list\nmilk\n", File.ReadAllText(bad));
            // Clearing keeps the error message out of the next test that shares this program.
            app.messages.Clear();
        }
    }
}
