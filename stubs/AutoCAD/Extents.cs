// Stand-in for AutoCAD's geometric extents (not the real product): the box around an entity's
// points; arcs are sampled.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct Extents3d
    {
        private bool set;
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; set = true; }
        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }
        public void AddPoint(Point3d p)
        {
            if (!set) { MinPoint = MaxPoint = p; set = true; return; }
            MinPoint = new Point3d(Math.Min(MinPoint.X, p.X), Math.Min(MinPoint.Y, p.Y), Math.Min(MinPoint.Z, p.Z));
            MaxPoint = new Point3d(Math.Max(MaxPoint.X, p.X), Math.Max(MaxPoint.Y, p.Y), Math.Max(MaxPoint.Z, p.Z));
        }
        public void AddExtents(Extents3d src)
        {
            if (!src.set) return;
            AddPoint(src.MinPoint);
            AddPoint(src.MaxPoint);
        }
    }

    public abstract partial class Entity
    {
        /// <summary>The points that bound the entity.</summary>
        protected internal virtual IEnumerable<Point3d> ExtentPoints() { yield break; }
        public Extents3d GeometricExtents
        {
            get
            {
                // An entity that yields no points gets an empty, unset box here, with both corners
                // at the origin. AutoCAD throws for an entity that has no extents.
                var e = new Extents3d();
                foreach (Point3d p in ExtentPoints()) e.AddPoint(p);
                return e;
            }
        }
    }

    public abstract partial class Curve
    {
        protected internal override IEnumerable<Point3d> ExtentPoints()
        {
            foreach (var s in Segs())
            {
                // Sampling an arc at 16 steps can miss its true extreme points, so the box may be
                // slightly too small. AutoCAD gives the exact extents of an arc.
                int n = s.IsArc ? 16 : 1;
                for (int i = 0; i <= n; i++) yield return s.PointAt(s.Length * i / n);
            }
        }
    }

    public partial class DBText { protected internal override IEnumerable<Point3d> ExtentPoints() { yield return Position; yield return AlignmentPoint; } }
    public abstract partial class Dimension { }
    public partial class RotatedDimension { protected internal override IEnumerable<Point3d> ExtentPoints() { yield return XLine1Point; yield return XLine2Point; yield return DimLinePoint; } }
    public partial class Point3AngularDimension { protected internal override IEnumerable<Point3d> ExtentPoints() { yield return CenterPoint; yield return XLine1Point; yield return XLine2Point; yield return ArcPoint; } }
    public partial class Hatch
    {
        protected internal override IEnumerable<Point3d> ExtentPoints()
        {
            foreach (var loop in Loops) foreach (var v in loop.Polyline) yield return new Point3d(v.Vertex.X, v.Vertex.Y, 0);
        }
    }
    public partial class BlockReference { protected internal override IEnumerable<Point3d> ExtentPoints() { yield return Position; } }
}
