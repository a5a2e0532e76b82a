/*
 * Converts between polylines and control-point curves and builds tendon lines in plan for
 * prestressing. A control-point curve stores corner points with a fillet radius.
 * ConverToCircleCurve and ConvertToPolyline(CircleCurveF) go in opposite directions, and both rely
 * on Arc2D for fillet and bulge geometry. makePWCurve and GetCurveMid build lines from distances
 * measured along a road curve and offsets along its normal, then round the corners with
 * Arc2D.CalFillet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CircleCurveF = CalveFen.GeoObject.CircleCurveF;
using GARMERIO;

namespace CalveFen
{
    /// <summary>
    /// 钢束用到的转换、取点和平弯线方法
    /// </summary>
    public static partial class Acad2012Helper
    {
        internal static TxPolyline ConvertToTxPolyline(Polyline pl)
        {
            TxPolyline ret = new TxPolyline();
            for (int i = 0; i < pl.NumberOfVertices; i++)
            {
                // vertices and bulges are filled in parallel, so bulges[i] belongs to the segment
                // that starts at vertices[i].
                ret.vertices.Add(pl.GetPoint2dAt(i));
                ret.bulges.Add(pl.GetBulgeAt(i));
            }
            return ret;
        }

        /// <summary>
        /// 多段线转为控制点曲线: 直线相接处为半径0的控制点, 圆弧段为两端切线交点处、半径同圆弧的控制点
        /// </summary>
        public static CircleCurveF ConverToCircleCurve(Polyline pl)
        {
            CircleCurveF cc = new CircleCurveF();
            cc.AddControlPoint((float)pl.StartPoint.X, (float)pl.StartPoint.Y, 0);
            for (int i = 0; i < pl.NumberOfVertices - 1; i++)
            {
                Point3d a = pl.GetPoint3dAt(i), b = pl.GetPoint3dAt(i + 1);
                if (pl.GetBulgeAt(i) != 0)
                {
                    // An arc segment becomes one control point where the tangents at its two ends
                    // meet, with the arc's radius, so converting back rebuilds the same fillet.
                    Point3d x = GetIntersectionPoint(new Line(a, a + pl.GetFirstDerivative(a)), new Line(b, b + pl.GetFirstDerivative(b)));
                    cc.AddControlPoint((float)x.X, (float)x.Y, (float)Arc2D.CalArcPointBulge(a, b, pl.GetBulgeAt(i)).m_R);
                }
                else if (i > 0 && pl.GetBulgeAt(i - 1) == 0)
                    cc.AddControlPoint((float)a.X, (float)a.Y, 0);
            }
            cc.AddControlPoint((float)pl.EndPoint.X, (float)pl.EndPoint.Y, 0);
            return cc;
        }

        /// <summary>
        /// 控制点曲线转为多段线: 半径不为0的控制点处为与两侧直线相切的圆弧
        /// </summary>
        public static Polyline ConvertToPolyline(CircleCurveF cc)
        {
            Polyline pl = new Polyline();
            for (int i = 0; i < cc.NumberOfVertices; i++)
            {
                Point3d x = cc.GetPoint3dAt(i);
                // The end points and radius-0 points stay as plain vertices; every other control
                // point is replaced by the two tangent points of its fillet.
                if (i == 0 || i == cc.NumberOfVertices - 1 || cc.controlPoint[i].m_R == 0)
                {
                    pl.AddVertexAt(pl.NumberOfVertices, new Point2d(x.X, x.Y), 0, 0, 0);
                    continue;
                }
                // Fillets use the neighbouring control points, not the neighbouring fillets'
                // tangent points, so two fillets must both fit on the leg they share.
                Arc2D arc = Arc2D.CalFillet(cc.GetPoint3dAt(i - 1), x, cc.GetPoint3dAt(i + 1), cc.controlPoint[i].m_R);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc.m_P1.X, arc.m_P1.Y), arc.GetAbsBulge(), 0, 0);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc.m_P2.X, arc.m_P2.Y), 0, 0, 0);
            }
            return pl;
        }

        /// <summary>
        /// 曲线调为从左向右(起点X不大于终点X)
        /// </summary>
        public static Curve NormalizeCurve(Curve curve)
        {
            // Returns the input object itself when it already runs left to right, and a reversed
            // copy otherwise.
            return curve.StartPoint.X > curve.EndPoint.X ? ReverseCurve(curve) : curve;
        }

        /// <summary>
        /// 曲线上X为x处的Y
        /// </summary>
        public static double GetCoordY(Curve curve, double x, double delta)
        {
            // When the curve crosses X = x more than once, this takes the crossing that comes
            // first along the curve.
            return GetPoint3dAtCurveX(curve, x).Y;
        }

        public static Point3d GetPoint3dAtCurveDist(Curve curve, double dist)
        {
            return curve.GetPointAtDist(dist);
        }

        /// <summary>
        /// 过曲线上距起点dist处、垂直于曲线的构造线
        /// </summary>
        public static Xline GetXlineAtCurveDist(Curve curve, double dist)
        {
            Point3d pt = curve.GetPointAtDist(dist);
            Xline xl = new Xline();
            xl.BasePoint = pt;
            // The tangent turned +90° points to the left of the curve's direction, so a positive
            // offset along UnitDir moves left.
            xl.UnitDir = curve.GetFirstDerivative(pt).GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            return xl;
        }

        /// <summary>
        /// 各点到pt的距离, 按点的Y排序; 点在pt下方(Y较小)时为负
        /// </summary>
        public static List<double> GetDistToPointSortByY(Point3d pt, List<Point3d> points)
        {
            // Example: pt at Y = 0 with points at Y = 5 and at Y = −3 straight below gives [−3,
            // 5].
            return points.OrderBy(p => p.Y).Select(p => p.Y < pt.Y ? -p.DistanceTo(pt) : p.DistanceTo(pt)).ToList();
        }

        /// <summary>
        /// 曲线curve向上(左侧)偏移offset后, 与两条射线以半径R1、R2的圆弧相接的中间段:
        /// 从ray1上的切点经偏移曲线到ray2上的切点
        /// </summary>
        public static Polyline GetCurveMid(Curve curve, Ray ray1, Ray ray2, double R1, double R2, double offset)
        {
            // A zero offset uses the caller's curve itself rather than a copy.
            Curve mid = offset == 0 ? curve : GetOffsetCurveToLeft(curve, offset);
            Point3d x1 = GetIntersectionPoint(ray1, mid), x2 = GetIntersectionPoint(ray2, mid);
            Vector3d t1 = mid.GetFirstDerivative(x1), t2 = mid.GetFirstDerivative(x2);
            // Both tangents are turned to point along the curve toward the other ray's crossing,
            // so each fillet is built on the side of its crossing that faces the middle of the
            // curve.
            if (t1.DotProduct(x1.GetVectorTo(x2)) < 0) t1 = -t1;
            if (t2.DotProduct(x2.GetVectorTo(x1)) < 0) t2 = -t2;
            Arc2D arc1 = Arc2D.CalFillet(ray1.BasePoint, x1, x1 + t1 * R1, R1);
            Arc2D arc2 = Arc2D.CalFillet(x2 + t2 * R2, x2, ray2.BasePoint, R2);
            // The closest points snap the fillet tangent points onto the curve so the split points
            // lie exactly on it.
            Polyline part = ConvertToPolyline(TrimCurveGetMid(mid, mid.GetClosestPointTo(arc1.m_P2, false), mid.GetClosestPointTo(arc2.m_P1, false)));
            Polyline pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(arc1.m_P1.X, arc1.m_P1.Y), arc1.GetAbsBulge(), 0, 0);
            // The middle piece's last vertex is left out; arc2's first tangent point takes its
            // place and carries arc2's bulge.
            for (int i = 0; i < part.NumberOfVertices - 1; i++)
                pl.AddVertexAt(pl.NumberOfVertices, part.GetPoint2dAt(i), part.GetBulgeAt(i), 0, 0);
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc2.m_P1.X, arc2.m_P1.Y), arc2.GetAbsBulge(), 0, 0);
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc2.m_P2.X, arc2.m_P2.Y), 0, 0, 0);
            return pl;
        }

        /// <summary>
        /// 平弯钢束的平面线: 沿beamLine左偏offset, 从路线上距起点X1处到X2处;
        /// 起端(sOff不为0时)先以偏移sOff平行走sToX1, 再以与路线夹角a1(度)斜回到钢束线, 终端同理; 转折处为半径R的圆弧
        /// </summary>
        public static Polyline makePWCurve(Curve road, Curve beamLine, double offset, double X1, double X2, double sToX1, double sOff, double a1, double eToX2, double eOff, double a2, double R)
        {
            Curve line = offset == 0 ? beamLine : GetOffsetCurveToLeft(beamLine, offset);
            // Each entry is a distance along the road and a lateral offset from the tendon line.
            List<double[]> local = new List<double[]> { new[] { X1, sOff } };
            if (sOff != 0)
            {
                local.Add(new[] { X1 + sToX1, sOff });
                // The slope back to the tendon line is |sOff|/tan(a1) long; for X1 = 1000, sToX1 =
                // 500, sOff = 300 and a1 = 30°, the points are (1000, 300), (1500, 300) and
                // (2019.6, 0).
                local.Add(new[] { X1 + sToX1 + Math.Abs(sOff) / Math.Tan(a1 * Math.PI / 180), 0 });
            }
            if (eOff != 0)
            {
                local.Add(new[] { X2 - eToX2 - Math.Abs(eOff) / Math.Tan(a2 * Math.PI / 180), 0 });
                local.Add(new[] { X2 - eToX2, eOff });
            }
            // The first and last entries are always present, so there are at least two points;
            // with no offsets the result is a straight two-vertex line.
            local.Add(new[] { X2, eOff });
            List<Point3d> pts = local.Select(p =>
            {
                Xline xl = GetXlineAtCurveDist(road, p[0]);
                // Each point is where the road's normal at that distance meets the tendon line,
                // shifted along that normal by the lateral offset, left for positive values.
                return GetIntersectionPoint(xl, line) + xl.UnitDir * p[1];
            }).ToList();
            Polyline pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(pts[0].X, pts[0].Y), 0, 0, 0);
            for (int i = 1; i < pts.Count - 1; i++)
            {
                // Each interior point becomes a radius-R fillet, giving two vertices with the
                // bulge on the first.
                Arc2D arc = Arc2D.CalFillet(pts[i - 1], pts[i], pts[i + 1], R);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc.m_P1.X, arc.m_P1.Y), arc.GetAbsBulge(), 0, 0);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc.m_P2.X, arc.m_P2.Y), 0, 0, 0);
            }
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(pts[pts.Count - 1].X, pts[pts.Count - 1].Y), 0, 0, 0);
            return pl;
        }
    }
}
