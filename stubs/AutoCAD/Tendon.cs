// Stand-in additions the tendon drawings call (not the real product): rays, polyline segments,
// dimension variables, string and keyword prompts.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum SegmentType { Line = 0, Arc = 1, Coincident = 2, Point = 3, Empty = 4 }

    /// <summary>A line from BasePoint along UnitDir, unbounded forward.</summary>
    public class Ray : Curve
    {
        public Point3d BasePoint { get; set; }
        public Vector3d UnitDir { get; set; } = Vector3d.XAxis;
        public Point3d SecondPoint { get => BasePoint + UnitDir; set => UnitDir = BasePoint.GetVectorTo(value).GetNormal(); }
        public override Point3d StartPoint { get => BasePoint; set => BasePoint = value; }
        public override Point3d EndPoint { get => SecondPoint; set => SecondPoint = value; }
        internal override List<Seg> Segs() => new List<Seg> { new Seg(BasePoint, BasePoint + UnitDir, 0) { InfiniteFront = true } };
        public override void TransformBy(Matrix3d transform) { BasePoint = BasePoint.TransformBy(transform); UnitDir = transform.Apply(UnitDir); }
        public override void ReverseCurve() { UnitDir = -UnitDir; }
    }

    public partial class Polyline
    {
        /// <summary>
        /// Only Line, Arc or Empty come back here; AutoCAD also reports a zero-length segment as
        /// Coincident and a lone vertex as Point.
        /// </summary>
        public SegmentType GetSegmentType(int index) => index >= (Closed ? NumberOfVertices : NumberOfVertices - 1) ? SegmentType.Empty : Segs()[index].IsArc ? SegmentType.Arc : SegmentType.Line;
        public LineSegment3d GetLineSegmentAt(int index) => new LineSegment3d(Segs()[index].A, Segs()[index].B);
        public CircularArc3d GetArcSegmentAt(int index) => new CircularArc3d(Segs()[index]);
    }

    public abstract partial class Curve
    {
        /// <summary>The unit tangent at a parameter: the segment index plus the fraction along it.</summary>
        public Vector3d GetFirstDerivative(double value)
        {
            var segs = Segs();
            int i = Math.Min((int)Math.Floor(value), segs.Count - 1);
            return segs[i].TangentAt((value - i) * segs[i].Length);
        }
    }

    public abstract partial class Entity
    {
        public string Linetype { get; set; } = "ByLayer";
    }

    public abstract partial class Dimension
    {
        public Point3d TextPosition { get; set; }
        public double Dimasz { get; set; } = 2.5;
        public double Dimexo { get; set; } = 0.625;
        public bool Dimtix { get; set; }
        public bool Dimtofl { get; set; }
    }

    public sealed partial class Database
    {
        /// <summary>
        /// Always model space here; AutoCAD gives the record of whichever space is current, which
        /// can be a paper space layout.
        /// </summary>
        public ObjectId CurrentSpaceId => ((BlockTable)BlockTableId.Target)[BlockTableRecord.ModelSpace];
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public class LineSegment3d
    {
        public LineSegment3d(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; }
        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
        public double Length => StartPoint.DistanceTo(EndPoint);
        public Point3d MidPoint => StartPoint + StartPoint.GetVectorTo(EndPoint) / 2;
    }

    public class PointOnCurve3d
    {
        internal PointOnCurve3d(Point3d point) { Point = point; }
        public Point3d Point { get; }
    }

    /// <summary>An arc piece of a polyline; its parameter is the distance along it.</summary>
    public class CircularArc3d
    {
        private readonly Seg seg;
        internal CircularArc3d(Seg seg) { this.seg = seg; }
        public Point3d StartPoint => seg.A;
        public Point3d EndPoint => seg.B;
        public Point3d Center => seg.Center;
        public double Radius => seg.Radius;
        public PointOnCurve3d[] GetSamplePoints(int numSample)
        {
            var result = new PointOnCurve3d[numSample];
            for (int i = 0; i < numSample; i++) result[i] = new PointOnCurve3d(seg.PointAt(seg.Length * i / (numSample - 1)));
            return result;
        }
        public double GetParameterOf(Point3d point) => seg.DistOf(point);
        public double GetLength(double fromParameter, double toParameter, double tolerance) => Math.Abs(toParameter - fromParameter);
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class PromptStringOptions
    {
        public PromptStringOptions(string message) { Message = message; }
        public string Message { get; }
        public bool AllowSpaces { get; set; }
    }

    public sealed class PromptKeywordOptions
    {
        public PromptKeywordOptions(string message) { Message = message; }
        public string Message { get; }
        public List<string> Keywords { get; } = new List<string>();
    }

    public sealed partial class Editor
    {
        public PromptResult GetString(PromptStringOptions options)
        {
            string line = Ask(options.Message);
            return new PromptResult(line == null ? PromptStatus.Cancel : PromptStatus.OK, options.AllowSpaces || line == null ? line : line.Split(' ')[0]);
        }

        /// <summary>A keyword typed whole or by its first letters; an unknown one is an error.</summary>
        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            string line = Ask(options.Message + " [" + string.Join("/", options.Keywords) + "]");
            if (line == null) return new PromptResult(PromptStatus.Cancel, null);
            string key = options.Keywords.Find(k => k.StartsWith(line, StringComparison.OrdinalIgnoreCase));
            return new PromptResult(key == null ? PromptStatus.Error : PromptStatus.OK, key);
        }
    }
}
