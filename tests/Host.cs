/*
 * Test helpers that start a drawing, feed answers to prompts through Console input, dismiss
 * message boxes and forms from a Windows Forms timer, and read model space back. Queued answers,
 * Console redirection and the static data shared between tests are all process-wide. That is why
 * the assembly attribute below runs the tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Sets up a new drawing in the stand-in and types the prompts' answers.</summary>
    static class Host
    {
        public static Document NewDrawing(params string[] answers)
        {
            // Answers are queued before the document is added, so any prompt raised while the
            // drawing opens or the command runs reads them.
            Answer(answers);
            return Application.DocumentManager.Add("acad.dwt");
        }

        /// <summary>Runs the action; a MessageBox it shows is closed and its text returned (null when none).</summary>
        public static string CatchMessageBox(Action action)
        {
            string message = null;
            // A Windows Forms timer ticks on the UI thread, so it still fires while a modal
            // message box runs its own message loop. It polls every 100 ms and reads the shown
            // text from the box's private field by reflection before closing it.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm");
                if (f == null) return;
                timer.Stop();
                message = (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
                f.Close();
            };
            timer.Start();
            // The timer is stopped in finally, so when no box appears it cannot fire during a
            // later test; message then stays null.
            try { action(); }
            finally { timer.Stop(); }
            return message;
        }

        /// <summary>Once a form of type T is shown, runs the action on it and closes it.</summary>
        public static void WhenShown<T>(Action<T> action) where T : System.Windows.Forms.Form
        {
            // This returns at once. The timer keeps polling until a visible form of type T exists,
            // then stops, runs the action and closes the form.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                action(f);
                f.Close();
            };
            timer.Start();
        }

        /// <summary>The button of that text in the form's button row.</summary>
        public static System.Windows.Forms.Button FormButton(System.Windows.Forms.Form form, string text)
        {
            // Single requires exactly one FlowLayoutPanel in the form and exactly one button with
            // this text.
            return form.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().Single().Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == text);
        }

        /// <summary>Types the answers of the next prompts.</summary>
        public static void Answer(params string[] answers)
        {
            // Each answer becomes one input line and a trailing newline ends the last one. No
            // answers yield a single empty line, which cancels a point prompt. Any answers still
            // unread are replaced.
            Console.SetIn(new StringReader(string.Join("\n", answers) + "\n"));
        }

        /// <summary>
        /// The caller owns the transaction and must commit it for appended entities to stay.
        /// </summary>
        public static BlockTableRecord ModelSpaceForWrite(Transaction t, Document doc)
        {
            var bt = (BlockTable)t.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
            return (BlockTableRecord)t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
        }

        /// <summary>
        /// The record is opened in a transaction that is disposed before return; Entities only
        /// walks its object ids.
        /// </summary>
        public static BlockTableRecord ModelSpace(Document doc)
        {
            using (Transaction t = doc.Database.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)t.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                return (BlockTableRecord)t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
            }
        }

        /// <summary>
        /// The type test also matches subclasses, so Entities&lt;Entity&gt; returns every
        /// model-space entity, block references included.
        /// </summary>
        public static System.Collections.Generic.List<T> Entities<T>(Document doc) where T : Entity
        {
            var list = new System.Collections.Generic.List<T>();
            using (Transaction t = doc.Database.TransactionManager.StartTransaction())
                foreach (ObjectId id in ModelSpace(doc))
                    if (t.GetObject(id, OpenMode.ForRead) is T e) list.Add(e);
            return list;
        }
    }
}
