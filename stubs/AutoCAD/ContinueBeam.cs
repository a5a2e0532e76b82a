// Stand-in (not the real product) for what the continuous-beam drawings call: Arc, Line3d with
// Matrix3d.Mirroring, and Table with its cells, columns and merged ranges.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Geometry
{
    public class Line3d
    {
        public Line3d(Point3d point1, Point3d point2) { StartPoint = point1; EndPoint = point2; }
        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
    }

    public partial struct Matrix3d
    {
        /// <summary>Mirrors about the line (in the XY plane).</summary>
        public static Matrix3d Mirroring(Line3d line)
        {
            Vector3d u = line.StartPoint.GetVectorTo(line.EndPoint).GetNormal();
            double c = u.X * u.X - u.Y * u.Y, s = 2 * u.X * u.Y;
            var r = new Matrix3d(new double[] { c, s, 0, 0, s, -c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
            return Displacement(line.StartPoint.GetAsVector()) * r * Displacement(-line.StartPoint.GetAsVector());
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A counterclockwise arc from StartAngle to EndAngle (radians).</summary>
    public class Arc : Curve
    {
        public Arc(Point3d center, double radius, double startAngle, double endAngle)
        {
            Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
        }
        public Point3d Center { get; private set; }
        public double Radius { get; private set; }
        public double StartAngle { get; private set; }
        public double EndAngle { get; private set; }
        private double Sweep { get { double a = EndAngle - StartAngle; while (a <= 0) a += 2 * Math.PI; while (a > 2 * Math.PI) a -= 2 * Math.PI; return a; } }
        public override Point3d StartPoint { get => Center + Vector3d.XAxis.RotateBy(StartAngle, Vector3d.ZAxis) * Radius; set { } }
        public override Point3d EndPoint { get => Center + Vector3d.XAxis.RotateBy(EndAngle, Vector3d.ZAxis) * Radius; set { } }
        internal override List<Seg> Segs() => new List<Seg> { new Seg(StartPoint, EndPoint, Math.Tan(Sweep / 4)) };
        public override void TransformBy(Matrix3d transform)
        {
            Point3d s = StartPoint.TransformBy(transform), e = EndPoint.TransformBy(transform);
            Center = Center.TransformBy(transform);
            Radius *= Math.Abs(transform.PlaneScale);
            if (transform.PlaneScale < 0) { Point3d t = s; s = e; e = t; }
            StartAngle = Math.Atan2(s.Y - Center.Y, s.X - Center.X);
            EndAngle = Math.Atan2(e.Y - Center.Y, e.X - Center.X);
        }
        public override void ReverseCurve() { throw new NotSupportedException("an Arc always runs counterclockwise"); }
    }

    public class Cell
    {
        public string TextString { get; set; } = "";
    }

    public class Column
    {
        public double Width { get; set; }
    }

    public class CellRange
    {
        internal int TopRow, LeftColumn, BottomRow, RightColumn;
        public static CellRange Create(Table table, int topRow, int leftColumn, int bottomRow, int rightColumn)
        {
            return new CellRange { TopRow = topRow, LeftColumn = leftColumn, BottomRow = bottomRow, RightColumn = rightColumn };
        }
    }

    public class Row
    {
        public double Height { get; set; }
    }

    /// <summary>A table whose top left corner is at Position; rows go down, columns go right.</summary>
    public class Table : Entity
    {
        private Cell[,] cells = new Cell[0, 0];
        public Point3d Position { get; set; }
        public List<Row> Rows { get; private set; } = new List<Row>();
        public List<Column> Columns { get; private set; } = new List<Column>();
        public List<CellRange> MergedCells { get; private set; } = new List<CellRange>();
        public Cell[,] Cells => cells;
        public void SetSize(int rows, int columns)
        {
            cells = new Cell[rows, columns];
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < columns; j++) cells[i, j] = new Cell();
            Rows = new List<Row>(); for (int i = 0; i < rows; i++) Rows.Add(new Row());
            Columns = new List<Column>(); for (int j = 0; j < columns; j++) Columns.Add(new Column());
        }
        public void MergeCells(CellRange range) { MergedCells.Add(range); }
        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }
        internal override IEnumerable<Point3d> ExtentPoints()
        {
            double w = 0, h = 0;
            foreach (var c in Columns) w += c.Width;
            foreach (var r in Rows) h += r.Height;
            yield return Position;
            yield return new Point3d(Position.X + w, Position.Y - h, Position.Z);
        }
        public override object Clone()
        {
            var t = (Table)base.Clone();
            t.cells = (Cell[,])cells.Clone();
            t.Rows = new List<Row>(Rows); t.Columns = new List<Column>(Columns); t.MergedCells = new List<CellRange>(MergedCells);
            return t;
        }
    }
}
