/*
 * Dimension helpers for tendon drawings. They merge point lists, sort them by the measured
 * coordinate, and pass them to AddDimToPointsVerti or AddDimToPointsHori. The vertical versions
 * then slant the dimensions they just added by the given oblique angle.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 钢束图用到的标注
    /// </summary>
    public partial class DatabaseToAcad
    {
        /// <summary>
        /// 过points(并入extraPoints)各点Y的竖向标注, 相邻相等间距合并; 尺寸线在pos右侧offset处, 尺寸界线倾斜oblique
        /// </summary>
        public void AddVertiDimToPointsCombine(Point3d pos, double offset, List<Point3d> points, List<Point3d> extraPoints, double oblique)
        {
            // The caller's lists are copied into a new list, so sorting here does not reorder
            // them.
            List<Point3d> all = new List<Point3d>(points);
            all.AddRange(extraPoints);
            all.Sort(new CompairPoint3dY());
            // result.Count is recorded beforehand so that SetOblique changes only the dimensions
            // added by this call.
            int first = result.Count;
            AddDimToPointsVerti(pos, offset, all);
            SetOblique(first, oblique);
        }

        /// <summary>
        /// 从start向上依次量dists的竖向标注, 相邻相等间距合并; 尺寸线在start右侧offset处, 尺寸界线倾斜oblique
        /// </summary>
        public void AddVertiDimToPointsCombine(Point3d start, double offset, List<double> dists, double oblique)
        {
            // Lengths are stacked upward from start, so start Y 0 with dists {100, 200} gives
            // points at Y 0, 100 and 300.
            List<Point3d> points = new List<Point3d> { start };
            foreach (double d in dists)
                points.Add(points[points.Count - 1] + Vector3d.YAxis * d);
            AddVertiDimToPointsCombine(start, offset, points, new List<Point3d>(), oblique);
        }

        /// <summary>
        /// 过points(并入extraPoints)各点X的水平标注, 相邻相等间距合并; 尺寸线在pos上方offset处
        /// </summary>
        public void AddHoriDimToPointsCombine(Point3d pos, double offset, List<Point3d> points, List<Point3d> extraPoints)
        {
            List<Point3d> all = new List<Point3d>(points);
            all.AddRange(extraPoints);
            // Horizontal dimensions take no oblique angle.
            all.Sort(new CompairPoint3dX());
            AddDimToPointsHori(pos, offset, all);
        }
    }
}
