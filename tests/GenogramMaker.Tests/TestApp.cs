using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using com.zallatix.client;
using GenogramMaker;

namespace GenogramMaker.Tests
{
    /// <summary>
    /// The program as CsApp.Main starts it, in a folder of its own, with the popups answered by
    /// the test: each answer is taken in turn, and OK (0) when none is left.
    /// </summary>
    public class TestApp : CsApp
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "genogram-tests");
        static TestApp started;

        public Queue<int> answers = new Queue<int>();
        public List<string> messages = new List<string>();
        /// <summary>
        /// The file that the next file dialog chooses, typed into it as a user would; with none,
        /// the dialog is cancelled.
        /// </summary>
        public string fileToChoose;

        public static TestApp Start()
        {
            if (started != null) return started;
            Directory.CreateDirectory(Folder);
            File.Delete(Path.Combine(Folder, "default.ggm"));
            typeof(CsApp).GetField("appFolder", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Folder);
            filename = Folder + "\\";
            started = new TestApp();
            started.setTitle("New Genogram");
            started.onStart();
            SystemClipboard.setClipboardListener(started);
            mainForm.Show();
            Application.DoEvents();
            return started;
        }

        /// <summary>
        /// File > Sample Genogram at normal size, answering No to saving what an earlier test
        /// left, with no popups recorded.
        /// </summary>
        public void SampleAtNormalSize()
        {
            onMenuClick(Menus.VIEW_NORMAL, 0);
            if (!canDiscard()) answers.Enqueue(RESPONSE_NO);
            onMenuClick(Menus.FILE_SAMPLE, 0);
            messages.Clear();
            Application.DoEvents();
        }

        public override int doPopupMessage(string message, int style)
        {
            messages.Add(message);
            return answers.Count > 0 ? answers.Dequeue() : RESPONSE_OK;
        }

        public override string querySaveFilename(string filename)
        {
            return choose(() => base.querySaveFilename(filename));
        }

        public override string queryLoadFilename(string filename)
        {
            return choose(() => base.queryLoadFilename(filename));
        }

        string choose(Func<string> dialog)
        {
            string name = fileToChoose;
            fileToChoose = null;
            Timer t = new Timer();
            t.Interval = 300;
            t.Tick += (s, e) => {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal && f != mainForm) {
                        t.Stop();
                        if (name != null) Find<ComboBox>(f, c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = name;
                        Find<Button>(f, b => b.Text.Replace("&", "") == (name != null ? (f.Text.StartsWith("Save") ? "Save" : "Open") : "Cancel")).PerformClick();
                        return;
                    }
            };
            t.Start();
            try { return dialog(); } finally { t.Dispose(); }
        }

        public static T Find<T>(Control c, Predicate<T> p) where T : Control
        {
            if (c is T && p((T) c)) return (T) c;
            foreach (Control d in c.Controls) {
                T found = Find(d, p);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// The sample genogram text of App.doSample.
        /// </summary>
        public static string SampleText()
        {
            return Preload.SAMPLE_GENOGRAM;
        }
    }
}
