// Stand-in for AutoCAD's curve geometry (not the real product): every curve is split into line and
// arc pieces (a polyline's bulges), on which length, points at a distance, closest points,
// tangents and intersections are worked out. Extension (Intersect.Extend*) lengthens lines only;
// Xline and Ray are always unbounded.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }

    /// <summary>A straight piece (Bulge 0) or an arc piece from A to B; Bulge = tan(sweep/4), positive counterclockwise.</summary>
    internal sealed class Seg
    {
        internal Point3d A, B;
        internal double Bulge;
        internal bool InfiniteBack, InfiniteFront;
        internal Seg(Point3d a, Point3d b, double bulge) { A = a; B = b; Bulge = Math.Abs(bulge) < 1e-12 ? 0 : bulge; }
        internal bool IsArc => Bulge != 0;
        internal double Sweep => 4 * Math.Atan(Bulge);
        internal double Radius => A.DistanceTo(B) / (2 * Math.Abs(Math.Sin(Sweep / 2)));
        internal Point3d Center
        {
            get
            {
                Vector3d c = A.GetVectorTo(B);
                Point3d mid = A + c / 2;
                double h = c.Length / 2 / Math.Tan(Sweep / 2);
                return mid + c.GetNormal().RotateBy(Math.PI / 2, Vector3d.ZAxis) * h;
            }
        }
        internal double Length => IsArc ? Radius * Math.Abs(Sweep) : A.DistanceTo(B);
        internal Point3d PointAt(double d)
        {
            if (!IsArc) return A + A.GetVectorTo(B).GetNormal() * d;
            return Center + Center.GetVectorTo(A).RotateBy(Math.Sign(Sweep) * d / Radius, Vector3d.ZAxis);
        }
        internal Vector3d TangentAt(double d)
        {
            if (!IsArc) return A.GetVectorTo(B).GetNormal();
            return Center.GetVectorTo(PointAt(d)).GetNormal().RotateBy(Math.Sign(Sweep) * Math.PI / 2, Vector3d.ZAxis);
        }
        /// <summary>Distance along the piece of the point of it closest to p (unclamped for unbounded ends).</summary>
        internal double DistOf(Point3d p)
        {
            if (!IsArc)
            {
                Vector3d u = A.GetVectorTo(B).GetNormal();
                double t = A.GetVectorTo(p).DotProduct(u);
                if (!InfiniteBack) t = Math.Max(0, t);
                if (!InfiniteFront) t = Math.Min(Length, t);
                return t;
            }
            double a = AngleOn(p);
            if (a <= Math.Abs(Sweep)) return a * Radius;
            return (2 * Math.PI - a) < (a - Math.Abs(Sweep)) ? 0 : Length;
        }
        /// <summary>Angle from A to p about the centre, in the direction of the arc, 0..2π.</summary>
        private double AngleOn(Point3d p)
        {
            Vector3d va = Center.GetVectorTo(A), vp = Center.GetVectorTo(p);
            double a = Math.Atan2(vp.Y, vp.X) - Math.Atan2(va.Y, va.X);
            if (Sweep < 0) a = -a;
            while (a < 0) a += 2 * Math.PI;
            while (a >= 2 * Math.PI) a -= 2 * Math.PI;
            return a;
        }
        internal bool Contains(Point3d p, double tol = 1e-7)
        {
            if (!IsArc)
            {
                Vector3d u = A.GetVectorTo(B).GetNormal();
                double t = A.GetVectorTo(p).DotProduct(u), len = Length;
                return (InfiniteBack || t >= -tol) && (InfiniteFront || t <= len + tol);
            }
            double a = AngleOn(p);
            return a <= Math.Abs(Sweep) + tol / Radius || 2 * Math.PI - a <= tol / Radius;
        }
        internal List<Point3d> IntersectWith(Seg o)
        {
            var raw = new List<Point3d>();
            if (!IsArc && !o.IsArc)
            {
                Vector3d d1 = A.GetVectorTo(B), d2 = o.A.GetVectorTo(o.B);
                double den = d1.X * d2.Y - d1.Y * d2.X;
                if (Math.Abs(den) < 1e-12 * d1.Length * d2.Length) return raw;
                Vector3d w = A.GetVectorTo(o.A);
                double t = (w.X * d2.Y - w.Y * d2.X) / den;
                raw.Add(A + d1 * t);
            }
            else if (IsArc && o.IsArc)
            {
                Point3d c1 = Center, c2 = o.Center; double r1 = Radius, r2 = o.Radius, d = c1.DistanceTo(c2);
                if (d < 1e-12 || d > r1 + r2 + 1e-9 || d < Math.Abs(r1 - r2) - 1e-9) return raw;
                double a = (r1 * r1 - r2 * r2 + d * d) / (2 * d), h = Math.Sqrt(Math.Max(0, r1 * r1 - a * a));
                Vector3d u = c1.GetVectorTo(c2).GetNormal(), n = u.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                raw.Add(c1 + u * a + n * h);
                if (h > 1e-9) raw.Add(c1 + u * a - n * h);
            }
            else
            {
                Seg line = IsArc ? o : this, arc = IsArc ? this : o;
                Point3d c = arc.Center; double r = arc.Radius;
                Vector3d u = line.A.GetVectorTo(line.B).GetNormal();
                double t0 = line.A.GetVectorTo(c).DotProduct(u);
                Point3d foot = line.A + u * t0;
                double dist = foot.DistanceTo(c);
                if (dist > r + 1e-9) return raw;
                double h = Math.Sqrt(Math.Max(0, r * r - dist * dist));
                raw.Add(foot - u * h);
                if (h > 1e-9) raw.Add(foot + u * h);
            }
            return raw.FindAll(p => Contains(p) && o.Contains(p));
        }
    }

    /// <summary>An unbounded line through BasePoint along UnitDir.</summary>
    public class Xline : Curve
    {
        public Point3d BasePoint { get; set; }
        public Vector3d UnitDir { get; set; } = Vector3d.XAxis;
        public override Point3d StartPoint { get => BasePoint; set => BasePoint = value; }
        public override Point3d EndPoint { get => BasePoint + UnitDir; set => UnitDir = BasePoint.GetVectorTo(value); }
        internal override List<Seg> Segs() => new List<Seg> { new Seg(BasePoint, BasePoint + UnitDir, 0) { InfiniteBack = true, InfiniteFront = true } };
        public override void TransformBy(Matrix3d transform) { BasePoint = BasePoint.TransformBy(transform); UnitDir = transform.Apply(UnitDir); }
        public override void ReverseCurve() { UnitDir = -UnitDir; }
    }

    /// <summary>A counterclockwise arc from StartAngle to EndAngle (radians) about Center.</summary>
    public class Arc : Curve
    {
        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) { Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle; }
        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        private double Sweep { get { double s = EndAngle - StartAngle; while (s <= 0) s += 2 * Math.PI; while (s > 2 * Math.PI) s -= 2 * Math.PI; return s; } }
        public double Length => Radius * Sweep;
        public override Point3d StartPoint { get => Center + new Vector3d(Math.Cos(StartAngle), Math.Sin(StartAngle), 0) * Radius; set { } }
        public override Point3d EndPoint { get => Center + new Vector3d(Math.Cos(EndAngle), Math.Sin(EndAngle), 0) * Radius; set { } }
        internal override List<Seg> Segs() => new List<Seg> { new Seg(StartPoint, EndPoint, Math.Tan(Sweep / 4)) };
        public override void TransformBy(Matrix3d transform)
        {
            Point3d s = StartPoint.TransformBy(transform), e = EndPoint.TransformBy(transform);
            bool mirror = transform.PlaneScale < 0;
            Center = Center.TransformBy(transform);
            Radius *= Math.Abs(transform.PlaneScale);
            if (mirror) { Point3d t = s; s = e; e = t; }
            StartAngle = Math.Atan2(s.Y - Center.Y, s.X - Center.X);
            EndAngle = Math.Atan2(e.Y - Center.Y, e.X - Center.X);
        }
        public override void ReverseCurve() => throw new NotSupportedException("an arc always runs counterclockwise");
    }

    public abstract partial class Curve
    {
        internal abstract List<Seg> Segs();
        internal double TotalLength { get { double l = 0; foreach (var s in Segs()) l += s.Length; return l; } }

        public Point3d GetPointAtDist(double value)
        {
            var segs = Segs();
            foreach (var s in segs)
            {
                // A distance beyond the end, or below zero, is carried on along the last or first
                // piece here; AutoCAD throws eInvalidInput instead.
                if (value <= s.Length + 1e-9 || s == segs[segs.Count - 1]) return s.PointAt(value);
                value -= s.Length;
            }
            throw new ArgumentException("eInvalidInput");
        }

        private void Closest(Point3d p, out Seg seg, out double along, out double before)
        {
            seg = null; along = before = 0;
            double best = double.MaxValue, sum = 0;
            foreach (var s in Segs())
            {
                double t = s.DistOf(p), d = s.PointAt(t).DistanceTo(p);
                if (d < best - 1e-9) { best = d; seg = s; along = t; before = sum; }
                sum += s.Length;
            }
        }

        public double GetDistAtPoint(Point3d point)
        {
            // A point off the curve gives the distance of its closest point here; AutoCAD throws
            // eInvalidInput.
            Closest(point, out Seg s, out double t, out double before);
            return before + t;
        }

        public Point3d GetClosestPointTo(Point3d givenPoint, bool extend)
        {
            var segs = Segs();
            if (extend && this is Line)
                segs[0].InfiniteBack = segs[0].InfiniteFront = true;
            double best = double.MaxValue; Point3d res = givenPoint;
            foreach (var s in segs)
            {
                Point3d q = s.PointAt(s.DistOf(givenPoint));
                if (q.DistanceTo(givenPoint) < best) { best = q.DistanceTo(givenPoint); res = q; }
            }
            return res;
        }

        /// <summary>The unit tangent at the point of the curve closest to point.</summary>
        public Vector3d GetFirstDerivative(Point3d point)
        {
            // AutoCAD returns the derivative with respect to the curve parameter, so on an arc its
            // length is the radius, and it throws for a point off the curve.
            Closest(point, out Seg s, out double t, out double before);
            return s.TangentAt(t);
        }

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            var mine = Segs();
            // An argument that is not a Curve throws InvalidCastException here; AutoCAD's
            // IntersectWith also takes text, block references and other entities.
            var others = ((Curve)entityPointer).Segs();
            bool extThis = intersectType == Intersect.ExtendThis || intersectType == Intersect.ExtendBoth;
            bool extOther = intersectType == Intersect.ExtendArgument || intersectType == Intersect.ExtendBoth;
            if (extThis && this is Line) mine[0].InfiniteBack = mine[0].InfiniteFront = true;
            if (extOther && entityPointer is Line) others[0].InfiniteBack = others[0].InfiniteFront = true;
            foreach (var a in mine)
                foreach (var b in others)
                    foreach (var p in a.IntersectWith(b))
                    {
                        bool dup = false;
                        foreach (Point3d q in points) dup |= q.DistanceTo(p) < 1e-7;
                        if (!dup) points.Add(p);
                    }
        }

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, long thisGraphicSystemMarker, long otherGraphicSystemMarker)
        {
            IntersectWith(entityPointer, intersectType, points, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// The pieces between the given points (taken in order along the curve); a point at an end
        /// makes no empty piece. Lines split into lines, other curves into polylines.
        /// </summary>
        public DBObjectCollection GetSplitCurves(Point3dCollection points)
        {
            double total = TotalLength;
            var cuts = new List<double> { 0 };
            foreach (Point3d p in points)
            {
                double d = GetDistAtPoint(p);
                if (d > 1e-9 && d < total - 1e-9) cuts.Add(d);
            }
            cuts.Add(total);
            cuts.Sort();
            var result = new DBObjectCollection();
            for (int i = 1; i < cuts.Count; i++)
                if (cuts[i] - cuts[i - 1] > 1e-9) result.Add(Piece(cuts[i - 1], cuts[i]));
            return result;
        }

        private Curve Piece(double from, double to)
        {
            if (this is Line) return new Line(GetPointAtDist(from), GetPointAtDist(to)) { Layer = Layer, ColorIndex = ColorIndex };
            var pl = new Polyline { Layer = Layer, ColorIndex = ColorIndex };
            double start = 0;
            foreach (var s in Segs())
            {
                double a = Math.Max(from, start), b = Math.Min(to, start + s.Length);
                if (b - a > 1e-9)
                {
                    Point3d p = s.PointAt(a - start);
                    double bulge = s.IsArc ? Math.Tan(s.Sweep * (b - a) / s.Length / 4) : 0;
                    pl.AddVertexAt(pl.NumberOfVertices, new Point2d(p.X, p.Y), bulge, 0, 0);
                }
                start += s.Length;
            }
            Point3d e = GetPointAtDist(to);
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(e.X, e.Y), 0, 0, 0);
            return pl;
        }

        /// <summary>Reverses the direction of the curve in place.</summary>
        public abstract void ReverseCurve();
    }
}
