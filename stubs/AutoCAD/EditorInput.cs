// Stand-in for AutoCAD's Autodesk.AutoCAD.EditorInput (not the real product): each prompt reads
// its answer from the console, one line; an empty line or the end of input cancels.
using System;
using System.Globalization;
using Autodesk.AutoCAD.ApplicationServices;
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

    public sealed class Editor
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
