// Stand-in for AutoCAD's Autodesk.AutoCAD.Geometry (not the real product): the points, vectors and
// matrices the project calls, with their real arithmetic.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Tolerance
    {
        public Tolerance(double equalVector, double equalPoint) { EqualVector = equalVector; EqualPoint = equalPoint; }
        public double EqualVector { get; }
        public double EqualPoint { get; }
        public static Tolerance Global => new Tolerance(1e-10, 1e-10);
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public Vector3d GetNormal() { double l = Length; return l == 0 ? this : this / l; }
        /// <summary>Turned by angle (radians, right-handed) about axis.</summary>
        public Vector3d RotateBy(double angle, Vector3d axis)
        {
            Vector3d k = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return this * c + k.CrossProduct(this) * s + k * (k.DotProduct(this) * (1 - c));
        }
        public bool IsEqualTo(Vector3d vector, Tolerance tolerance) => (this - vector).Length <= tolerance.EqualVector;
        /// <summary>Angle from the plane's X axis counterclockwise about its normal, 0..2π.</summary>
        public double AngleOnPlane(Plane plane)
        {
            double a = Math.Atan2(Y, X);
            return a < 0 ? a + 2 * Math.PI : a;
        }
        public double GetAngleTo(Vector3d v)
        {
            double d = Length * v.Length;
            return d == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / d)));
        }
        public Vector3d MultiplyBy(double value) => this * value;
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public static Vector3d operator *(Vector3d v, double d) => new Vector3d(v.X * d, v.Y * d, v.Z * d);
        public static Vector3d operator *(double d, Vector3d v) => v * d;
        public static Vector3d operator /(Vector3d v, double d) => new Vector3d(v.X / d, v.Y / d, v.Z / d);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public override string ToString() => $"({X},{Y},{Z})";
    }

    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public Vector3d GetVectorTo(Point3d p) => new Vector3d(p.X - X, p.Y - Y, p.Z - Z);
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public double DistanceTo(Point3d p) => GetVectorTo(p).Length;
        public Point3d TransformBy(Matrix3d m) => m.Apply(this);
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => b.GetVectorTo(a);
        public override string ToString() => $"({X},{Y},{Z})";
    }

    /// <summary>A 4 x 4 affine transform, row-major, applied to column vectors.</summary>
    public partial struct Matrix3d
    {
        private readonly double[] m;
        private Matrix3d(double[] m) { this.m = m; }
        private double[] M => m ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        public static Matrix3d Identity => new Matrix3d(null);
        public static Matrix3d Displacement(Vector3d v) => new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        /// <summary>Turns by angle (radians) about the axis through center.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d x = Vector3d.XAxis.RotateBy(angle, axis), y = Vector3d.YAxis.RotateBy(angle, axis), z = Vector3d.ZAxis.RotateBy(angle, axis);
            var r = new Matrix3d(new double[] { x.X, y.X, z.X, 0, x.Y, y.Y, z.Y, 0, x.Z, y.Z, z.Z, 0, 0, 0, 0, 1 });
            return Displacement(center.GetAsVector()) * r * Displacement(-center.GetAsVector());
        }
        /// <summary>Reflects about the line.</summary>
        public static Matrix3d Mirroring(Line3d line)
        {
            Vector3d d = line.Direction.GetNormal();
            // Z is kept here, so this reflects across the vertical plane through the line.
            // AutoCAD's mirroring about a Line3d is a half turn about that line, which also
            // negates Z and so flips the normals of the entities it transforms.
            var r = new Matrix3d(new double[] { 2 * d.X * d.X - 1, 2 * d.X * d.Y, 0, 0, 2 * d.X * d.Y, 2 * d.Y * d.Y - 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
            return Displacement(line.PointOnLine.GetAsVector()) * r * Displacement(-line.PointOnLine.GetAsVector());
        }
        public static Matrix3d Scaling(double scaleAll, Point3d center)
        {
            var r = new Matrix3d(new double[] { scaleAll, 0, 0, 0, 0, scaleAll, 0, 0, 0, 0, scaleAll, 0, 0, 0, 0, 1 });
            return Displacement(center.GetAsVector()) * r * Displacement(-center.GetAsVector());
        }
        /// <summary>Scale of lengths in the XY plane; negative when the transform mirrors.</summary>
        internal double PlaneScale
        {
            get { double[] a = M; double det = a[0] * a[5] - a[1] * a[4]; return Math.Sign(det) * Math.Sqrt(Math.Abs(det)); }
        }
        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] x = a.M, y = b.M, r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
            return new Matrix3d(r);
        }
        internal Point3d Apply(Point3d p)
        {
            double[] a = M;
            return new Point3d(a[0] * p.X + a[1] * p.Y + a[2] * p.Z + a[3], a[4] * p.X + a[5] * p.Y + a[6] * p.Z + a[7], a[8] * p.X + a[9] * p.Y + a[10] * p.Z + a[11]);
        }
        internal Vector3d Apply(Vector3d v)
        {
            double[] a = M;
            return new Vector3d(a[0] * v.X + a[1] * v.Y + a[2] * v.Z, a[4] * v.X + a[5] * v.Y + a[6] * v.Z, a[8] * v.X + a[9] * v.Y + a[10] * v.Z);
        }
    }

    public class Line3d
    {
        public Line3d(Point3d point1, Point3d point2) { PointOnLine = point1; Direction = point1.GetVectorTo(point2); }
        public Point3d PointOnLine { get; }
        public Vector3d Direction { get; }
    }

    /// <summary>The XY plane, the only one the drawings use.</summary>
    public class Plane
    {
        public Vector3d Normal => Vector3d.ZAxis;
    }

    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public double GetDistanceTo(Point2d p) => Math.Sqrt((p.X - X) * (p.X - X) + (p.Y - Y) * (p.Y - Y));
        public override string ToString() => $"({X},{Y})";
    }

    public struct Vector2d
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Vector2d YAxis => new Vector2d(0, 1);
        public double GetAngleTo(Vector2d vector)
        {
            double d = Math.Sqrt((X * X + Y * Y) * (vector.X * vector.X + vector.Y * vector.Y));
            return d == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, (X * vector.X + Y * vector.Y) / d)));
        }
    }

    public class Point3dCollection : IEnumerable
    {
        private readonly List<Point3d> items = new List<Point3d>();
        public int Count => items.Count;
        public int Add(Point3d value) { items.Add(value); return items.Count - 1; }
        public Point3d this[int index] { get => items[index]; set => items[index] = value; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
