// Stand-in for AutoCAD's Autodesk.AutoCAD.EditorInput (not the real product): each prompt reads
// its answer from the console, one line; an empty line or the end of input cancels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None = 5000, Keyword = -5005, Modeless = 5027, Other = -5012, OK = 5100, Cancel = -5002, Error = -5001 }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string text) { Status = status; StringResult = text; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public sealed class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value) : base(status, null) { Value = value; }
        public Point3d Value { get; }
    }

    public sealed class PromptPointOptions
    {
        public PromptPointOptions(string message) { Message = message; }
        public string Message { get; }
    }

    public sealed class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; } = "Select objects";
        public bool SingleOnly { get; set; }
    }

    /// <summary>Keeps entities whose DXF name is in the Start (code 0) list, e.g. "LINE,LWPOLYLINE".</summary>
    public sealed class SelectionFilter
    {
        public SelectionFilter(TypedValue[] value) { Values = value; }
        internal TypedValue[] Values { get; }
    }

    public abstract class SelectionSet : IEnumerable
    {
        public abstract ObjectId[] GetObjectIds();
        public int Count => GetObjectIds().Length;
        public IEnumerator GetEnumerator() => GetObjectIds().GetEnumerator();
    }

    internal sealed class IdSelectionSet : SelectionSet
    {
        private readonly ObjectId[] ids;
        internal IdSelectionSet(ObjectId[] ids) { this.ids = ids; }
        public override ObjectId[] GetObjectIds() => ids;
    }

    public sealed class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public sealed partial class Editor
    {
        internal Editor(Document doc) { Document = doc; }
        public Document Document { get; }

        public void WriteMessage(string message, params object[] parameter)
        {
            Console.Write(parameter == null || parameter.Length == 0 ? message : string.Format(message, parameter));
        }

        private string Ask(string message)
        {
            Console.Write(message + ": ");
            string line = Console.In.ReadLine();
            Console.WriteLine();
            return string.IsNullOrWhiteSpace(line) ? null : line.Trim();
        }

        internal static string DxfName(Entity e)
        {
            switch (e)
            {
                case Line _: return "LINE";
                case Polyline _: return "LWPOLYLINE";
                case Circle _: return "CIRCLE";
                case Ellipse _: return "ELLIPSE";
                case DBText _: return "TEXT";
                case Dimension _: return "DIMENSION";
                default: return e.DxfName;
            }
        }

        /// <summary>Objects typed by their handles (hexadecimal, separated by spaces or commas).</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            string line = Ask(options.MessageForAdding);
            if (line == null) return new PromptSelectionResult(PromptStatus.Cancel, null);
            // Only entries with the Start code 0 are read here, and a name must match the entity's
            // type exactly. AutoCAD also filters on other DXF codes, such as layer 8, and accepts
            // wildcard patterns such as "*POLYLINE".
            var names = filter?.Values.Where(v => v.TypeCode == (int)DxfCode.Start).SelectMany(v => ((string)v.Value).Split(',')).ToList();
            var ids = new List<ObjectId>();
            foreach (string h in line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!long.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long handle) || !(Document.Database.FromHandle(handle) is Entity e))
                    return new PromptSelectionResult(PromptStatus.Error, null);
                if (names == null || names.Count == 0 || names.Contains(DxfName(e)))
                    ids.Add(e.ObjectId);
                if (options.SingleOnly) break;
            }
            return new PromptSelectionResult(ids.Count == 0 ? PromptStatus.Error : PromptStatus.OK, new IdSelectionSet(ids.ToArray()));
        }

        public PromptPointResult GetPoint(PromptPointOptions options) => GetPoint(options.Message);

        /// <summary>A point typed as x,y[,z].</summary>
        public PromptPointResult GetPoint(string message)
        {
            string line = Ask(message);
            if (line == null) return new PromptPointResult(PromptStatus.Cancel, Point3d.Origin);
            string[] parts = line.Split(',');
            double[] v = new double[3];
            for (int i = 0; i < parts.Length && i < 3; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))
                    return new PromptPointResult(PromptStatus.Error, Point3d.Origin);
            if (parts.Length < 2) return new PromptPointResult(PromptStatus.Error, Point3d.Origin);
            return new PromptPointResult(PromptStatus.OK, new Point3d(v[0], v[1], v[2]));
        }
    }
}
