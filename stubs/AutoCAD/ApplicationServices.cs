// Stand-in for AutoCAD's Autodesk.AutoCAD.ApplicationServices (not the real product): the host's
// documents, each with its database and editor.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        /// <summary>Shows the form as a modal dialog over the host.</summary>
        public static System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.Form formToShow) => formToShow.ShowDialog();
    }

    public sealed class DocumentCollection : IEnumerable
    {
        private readonly List<Document> docs = new List<Document>();
        public Document MdiActiveDocument { get; set; }
        /// <summary>Opens a new empty drawing and makes it the active one.</summary>
        public Document Add(string templateFileName)
        {
            var d = new Document(new Database(true, false));
            docs.Add(d);
            MdiActiveDocument = d;
            return d;
        }
        public int Count => docs.Count;
        public IEnumerator GetEnumerator() => docs.GetEnumerator();
    }

    public sealed partial class Document
    {
        internal Document(Database db) { Database = db; Editor = new Editor(this); }
        public Database Database { get; }
        public Editor Editor { get; }
        public int LockCount { get; internal set; }
        public DocumentLock LockDocument() { LockCount++; return new DocumentLock(this); }
    }

    public sealed class DocumentLock : IDisposable
    {
        private Document doc;
        internal DocumentLock(Document doc) { this.doc = doc; }
        public void Dispose() { if (doc != null) { doc.LockCount--; doc = null; } }
    }
}
