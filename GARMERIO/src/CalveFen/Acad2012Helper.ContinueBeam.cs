/*
 * Converts lines and arcs into polylines, joins pieces into one polyline, and offsets and trims
 * curves between borders for the continuous-beam drawings. Most methods are thin wrappers that
 * delegate to the offset, intersection and trim methods of the main Acad2012Helper file.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CalveFen
{
    /// <summary>
    /// 连续梁立面、平面用到的复制、转换、偏移、剪切和表格方法
    /// </summary>
    public static partial class Acad2012Helper
    {
        /// <summary>
        /// 直线、圆弧转为多段线(圆弧为一段带凸度的线); 多段线原样返回
        /// </summary>
        public static Polyline ConvertToPolyline(Curve curve)
        {
            // Returns the same polyline object, not a copy, so changes to the result affect the
            // caller's curve.
            if (curve is Polyline pl)
                return pl;
            double bulge = 0;
            if (curve is Arc arc)
            {
                double sweep = arc.EndAngle - arc.StartAngle;
                // AutoCAD arcs run counterclockwise, so the sweep is wrapped into (0, 2π] and the
                // bulge is positive; for example, start 3π/2 and end π/2 give −π, which wraps to π
                // and a bulge of 1.
                while (sweep <= 0)
                    sweep += 2 * Math.PI;
                bulge = Math.Tan(sweep / 4);
            }
            Polyline ret = new Polyline();
            // Any other curve type becomes a straight two-vertex polyline from its start to its
            // end.
            ret.AddVertexAt(0, new Point2d(curve.StartPoint.X, curve.StartPoint.Y), bulge, 0, 0);
            ret.AddVertexAt(1, new Point2d(curve.EndPoint.X, curve.EndPoint.Y), 0, 0, 0);
            ret.Layer = curve.Layer;
            return ret;
        }

        /// <summary>
        /// 首尾相接的曲线连成一条多段线
        /// </summary>
        public static Polyline CombineToPolyline(List<Curve> curves)
        {
            Polyline ret = new Polyline();
            foreach (Curve c in curves)
            {
                Polyline pl = ConvertToPolyline(c);
                for (int i = 0; i < pl.NumberOfVertices; i++)
                {
                    Point2d p = pl.GetPoint2dAt(i);
                    // When a piece starts where the result ends (within 1e-6), the shared vertex
                    // is not repeated; the result's last vertex takes the piece's first bulge
                    // instead. Pieces that do not touch are joined by a straight segment. Pieces
                    // are used in the given order and direction.
                    if (ret.NumberOfVertices > 0 && i == 0 && ret.EndPoint.DistanceTo(pl.StartPoint) < 1e-6)
                        ret.SetBulgeAt(ret.NumberOfVertices - 1, pl.GetBulgeAt(0));
                    else
                        ret.AddVertexAt(ret.NumberOfVertices, p, pl.GetBulgeAt(i), 0, 0);
                }
            }
            return ret;
        }

        /// <summary>
        /// 曲线向左偏移dist(负值向右)
        /// </summary>
        public static Curve GetOffsetCurveToLeft(Curve curve, double dist)
        {
            // The left offset is the right offset with the distance negated.
            return GetOffsetCurveToRight(curve, -dist);
        }

        /// <summary>
        /// 曲线向右偏移dist后剪切到两条直线边界之间(调用处与GetOffsetCurveToRight给出同一条边线)
        /// </summary>
        public static Curve OffsetCurveToBoarder(Curve curve, double dist, Line border1, Line border2)
        {
            return CurveToBorder(GetOffsetCurveToRight(curve, dist), border1, border2);
        }

        /// <summary>
        /// 直线p1p2向右偏移offset1与直线p3p4向右偏移offset2的交点
        /// </summary>
        public static Point3d XOffsetLinesToRight(Point3d p1, Point3d p2, Point3d p3, Point3d p4, double offset1, double offset2)
        {
            // Right offsets are left offsets with the sign flipped; both lines are treated as
            // unbounded when intersecting.
            return GetIntersectionPoint(GetOffsetLineToLeft(new Line(p1, p2), -offset1), GetOffsetLineToLeft(new Line(p3, p4), -offset2));
        }

        /// <summary>
        /// 曲线从pt到终点的部分
        /// </summary>
        public static Curve TrimCurveGetLast(Curve curve, Point3d pt)
        {
            Point3dCollection pts = new Point3dCollection();
            pts.Add(pt);
            DBObjectCollection pieces = curve.GetSplitCurves(pts);
            // The last split piece is the part after pt.
            return (Curve)pieces[pieces.Count - 1];
        }

    }
}
