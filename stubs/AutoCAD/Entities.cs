// Stand-in for AutoCAD's entity classes in Autodesk.AutoCAD.DatabaseServices (not the real
// product): polylines, circles, texts and dimensions with their geometry.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }

    public enum LineWeight { ByLayer = -1, LineWeight030 = 30 }

    /// <summary>A lightweight polyline in the XY plane; a vertex's bulge shapes the segment after it.</summary>
    public partial class Polyline : Curve
    {
        public Polyline() { }
        public Polyline(int vertices) { }
        private List<Point2d> points = new List<Point2d>();
        private List<double> bulges = new List<double>();
        private List<double[]> widths = new List<double[]>();
        public bool Closed { get; set; }
        public int NumberOfVertices => points.Count;
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            points.Insert(index, pt); bulges.Insert(index, bulge); widths.Insert(index, new[] { startWidth, endWidth });
        }
        public Point2d GetPoint2dAt(int index) => points[index];
        public Point3d GetPoint3dAt(int index) => new Point3d(points[index].X, points[index].Y, 0);
        public double GetBulgeAt(int index) => bulges[index];
        public double GetStartWidthAt(int index) => widths[index][0];
        public override Point3d StartPoint { get => GetPoint3dAt(0); set => points[0] = new Point2d(value.X, value.Y); }
        public override Point3d EndPoint
        {
            get => GetPoint3dAt(Closed ? 0 : points.Count - 1);
            set => points[points.Count - 1] = new Point2d(value.X, value.Y);
        }
        public override object Clone()
        {
            var c = (Polyline)base.Clone();
            c.points = new List<Point2d>(points);
            c.bulges = new List<double>(bulges);
            c.widths = new List<double[]>(widths);
            return c;
        }
        public double Length => TotalLength;
        internal override List<Seg> Segs()
        {
            var list = new List<Seg>();
            int n = points.Count;
            for (int i = 0; i < (Closed ? n : n - 1); i++)
                list.Add(new Seg(GetPoint3dAt(i), GetPoint3dAt((i + 1) % n), bulges[i]));
            return list;
        }
        public void SetBulgeAt(int index, double bulge) { bulges[index] = bulge; }
        public override void ReverseCurve()
        {
            int n = points.Count, m = Closed ? n : n - 1;
            var nb = new List<double>(bulges);
            for (int i = 0; i < m; i++) nb[n - 2 - i < 0 ? n - 1 : n - 2 - i] = -bulges[i];
            if (!Closed) nb[n - 1] = 0;
            points.Reverse(); widths.Reverse();
            bulges.Clear(); bulges.AddRange(nb);
        }
        /// <summary>
        /// Widths are not touched here, so a scaled polyline keeps its old segment widths. AutoCAD
        /// scales polyline widths with the rest of the geometry.
        /// </summary>
        public override void TransformBy(Matrix3d transform)
        {
            bool mirror = transform.PlaneScale < 0;
            for (int i = 0; i < points.Count; i++)
            {
                Point3d p = GetPoint3dAt(i).TransformBy(transform);
                points[i] = new Point2d(p.X, p.Y);
                if (mirror) bulges[i] = -bulges[i];
            }
        }
    }

    public class Circle : Curve
    {
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { Center = center; Normal = normal; Radius = radius; }
        public Point3d Center { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Radius { get; set; }
        public override void TransformBy(Matrix3d transform)
        {
            Center = Center.TransformBy(transform); Radius *= Math.Abs(transform.PlaneScale);
        }
        public override Point3d StartPoint { get => Center + Vector3d.XAxis * Radius; set { } }
        public override Point3d EndPoint { get => StartPoint; set { } }
        internal override List<Seg> Segs() => new List<Seg> { new Seg(StartPoint, Center - Vector3d.XAxis * Radius, 1), new Seg(Center - Vector3d.XAxis * Radius, StartPoint, 1) };
        public override void ReverseCurve() { }
    }

    public partial class DBText : Entity
    {
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public string TextString { get; set; } = "";
        public double Height { get; set; } = 2.5;
        public double Rotation { get; set; }
        public double WidthFactor { get; set; } = 1;
        public ObjectId TextStyleId { get; set; }
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public override void TransformBy(Matrix3d transform)
        {
            Position = Position.TransformBy(transform); AlignmentPoint = AlignmentPoint.TransformBy(transform);
            Height *= Math.Abs(transform.PlaneScale);
            Rotation += Math.Atan2(transform.Apply(Vector3d.XAxis).Y, transform.Apply(Vector3d.XAxis).X);
        }
    }

    public abstract partial class Dimension : Entity
    {
        /// <summary>"" shows the measurement; "<>" inside the text stands for it.</summary>
        public string DimensionText { get; set; } = "";
        public ObjectId DimensionStyle { get; set; }
        public double Dimscale { get; set; } = 1;
        public double Dimlfac { get; set; } = 1;
        public int Dimdec { get; set; }
        public abstract double Measurement { get; }
    }

    /// <summary>A linear dimension measured along Rotation between the two extension-line points.</summary>
    public partial class RotatedDimension : Dimension
    {
        public RotatedDimension() { }
        public RotatedDimension(double rotation, Point3d xLine1Point, Point3d xLine2Point, Point3d dimLinePoint, string dimensionText, ObjectId dimensionStyle)
        {
            Rotation = rotation; XLine1Point = xLine1Point; XLine2Point = xLine2Point; DimLinePoint = dimLinePoint; DimensionText = dimensionText; DimensionStyle = dimensionStyle;
        }
        public double Rotation { get; set; }
        /// <summary>Slant of the extension lines from the normal to the dimension line.</summary>
        public double Oblique { get; set; }
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d DimLinePoint { get; set; }
        public override double Measurement => Math.Abs(XLine1Point.GetVectorTo(XLine2Point).DotProduct(new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0)));
        public override void TransformBy(Matrix3d transform)
        {
            XLine1Point = XLine1Point.TransformBy(transform); XLine2Point = XLine2Point.TransformBy(transform); DimLinePoint = DimLinePoint.TransformBy(transform);
            Vector3d d = transform.Apply(new Vector3d(Math.Cos(Rotation), Math.Sin(Rotation), 0));
            Rotation = Math.Atan2(d.Y, d.X);
        }
    }

    /// <summary>The angle at CenterPoint between the lines to XLine1Point and XLine2Point.</summary>
    public partial class Point3AngularDimension : Dimension
    {
        public Point3AngularDimension(Point3d centerPoint, Point3d xLine1Point, Point3d xLine2Point, Point3d arcPoint, string dimensionText, ObjectId dimensionStyle)
        {
            CenterPoint = centerPoint; XLine1Point = xLine1Point; XLine2Point = xLine2Point; ArcPoint = arcPoint; DimensionText = dimensionText; DimensionStyle = dimensionStyle;
        }
        public Point3d CenterPoint { get; set; }
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public Point3d ArcPoint { get; set; }
        /// <summary>
        /// ArcPoint plays no part here, so the result is always the smaller angle, from 0 to π.
        /// AutoCAD measures the angle on the side where ArcPoint lies, which can be larger than π.
        /// </summary>
        public override double Measurement => CenterPoint.GetVectorTo(XLine1Point).GetAngleTo(CenterPoint.GetVectorTo(XLine2Point));
        public override void TransformBy(Matrix3d transform)
        {
            CenterPoint = CenterPoint.TransformBy(transform); XLine1Point = XLine1Point.TransformBy(transform);
            XLine2Point = XLine2Point.TransformBy(transform); ArcPoint = ArcPoint.TransformBy(transform);
        }
    }

    public enum HatchPatternType { UserDefined = 0, PreDefined = 1, CustomDefined = 2 }
    public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2 }

    public class BulgeVertex
    {
        public BulgeVertex(Point2d vertex, double bulge) { Vertex = vertex; Bulge = bulge; }
        public Point2d Vertex { get; set; }
        public double Bulge { get; set; }
    }

    public class BulgeVertexCollection : List<BulgeVertex>
    {
        public new int Add(BulgeVertex value) { base.Add(value); return Count - 1; }
    }

    public class HatchLoop
    {
        public HatchLoop(HatchLoopTypes loopType) { LoopType = loopType; }
        public HatchLoopTypes LoopType { get; }
        public BulgeVertexCollection Polyline { get; } = new BulgeVertexCollection();
    }

    /// <summary>A hatch: its pattern and its boundary loops.</summary>
    public partial class Hatch : Entity
    {
        public List<HatchLoop> Loops { get; } = new List<HatchLoop>();
        public string PatternName { get; private set; }
        public HatchPatternType PatternType { get; private set; }
        public double PatternScale { get; set; } = 1;
        public void SetHatchPattern(HatchPatternType patType, string patName) { PatternType = patType; PatternName = patName; }
        public void AppendLoop(HatchLoop loop) { Loops.Add(loop); }
        /// <summary>
        /// Only the loop vertices move here; PatternScale stays as it was. AutoCAD scales the hatch
        /// pattern along with its boundary.
        /// </summary>
        public override void TransformBy(Matrix3d transform)
        {
            foreach (var loop in Loops)
                foreach (var v in loop.Polyline)
                {
                    Point3d p = new Point3d(v.Vertex.X, v.Vertex.Y, 0).TransformBy(transform);
                    v.Vertex = new Point2d(p.X, p.Y);
                }
        }
    }

    public sealed class LayerTable : SymbolTable { }
    public sealed class LayerTableRecord : SymbolTableRecord { }
    public sealed class LinetypeTable : SymbolTable { }
    public sealed class LinetypeTableRecord : SymbolTableRecord { }
    public sealed class TextStyleTable : SymbolTable { }
    public sealed class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; }
        public double XScale { get; set; } = 1;
    }
    public sealed class DimStyleTable : SymbolTable { }
    public sealed class DimStyleTableRecord : SymbolTableRecord
    {
        public ObjectId Dimtxsty { get; set; }
    }
}
