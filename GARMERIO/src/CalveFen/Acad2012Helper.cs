/*
 * The global alias makes AcadAssist usable in every file of the project as a name for this class.
 * The class gathers the shared plane geometry on AutoCAD entities: intersections, left and right
 * offsets of lines and polylines, extending and trimming between borders, fillet and arc building
 * from bulges, and table creation and formatting. Offsets are defined to the left of a curve's
 * direction, and right offsets negate the distance. Intersections and trims go through
 * IntersectWith and GetSplitCurves, and the LINQ First call throws when no intersection exists.
 */
global using AcadAssist = CalveFen.Acad2012Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CalveFen
{
    /// <summary>
    /// AutoCAD图形的几何辅助方法, 程序中也称AcadAssist
    /// </summary>
    public static partial class Acad2012Helper
    {
        /// <summary>
        /// 两点的中点
        /// </summary>
        public static Point3d Mid(Point3d p1, Point3d p2)
        {
            return new Point3d((p1.X + p2.X) * 0.5, (p1.Y + p2.Y) * 0.5, (p1.Z + p2.Z) * 0.5);
        }

        /// <summary>
        /// 折线p1-p2-p3在p2处以半径r倒圆角, 返回两个切点组成的圆弧多段线(第一点带凸度)
        /// </summary>
        public static Polyline GetArcFillet(Point3d p1, Point3d p2, Point3d p3, double r)
        {
            Vector3d u1 = p2.GetVectorTo(p1).GetNormal();
            Vector3d u2 = p2.GetVectorTo(p3).GetNormal();
            double half = u1.GetAngleTo(u2) * 0.5;
            // Same fillet geometry as Arc2D.CalFillet; for a right angle the tangent points lie at
            // distance r from p2.
            double t = r / Math.Tan(half);
            Point3d t1 = p2 + u1 * t;
            Point3d t2 = p2 + u2 * t;
            // 转角为π减去两边夹角, 左转为正
            double turn = Math.PI - 2 * half;
            // The sign of the cross product's Z is positive for a left turn, which gives a
            // counterclockwise arc and a positive bulge.
            double sign = Math.Sign((-u1).CrossProduct(u2).Z);
            Polyline pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(t1.X, t1.Y), sign * Math.Tan(turn / 4), 0, 0);
            pl.AddVertexAt(1, new Point2d(t2.X, t2.Y), 0, 0, 0);
            return pl;
        }

        public static Point3d ToPoint3D(this Point3d pt)
        {
            return pt;
        }

        public static IEnumerable<double> GetPointsX(this Point3d[] points)
        {
            // Evaluated lazily, so the points are read only when the sequence is enumerated.
            return points.Select(p => p.X);
        }

        /// <summary>
        /// 反向后的曲线副本
        /// </summary>
        public static Curve ReverseCurve(Curve curve)
        {
            // Reverses a clone so the caller's curve keeps its direction.
            Curve c = (Curve)curve.Clone();
            c.ReverseCurve();
            return c;
        }

        public static Polyline ReversePolyline(Polyline pl)
        {
            return (Polyline)ReverseCurve(pl);
        }

        public static Line ReverseLine(this Line line)
        {
            return new Line(line.EndPoint, line.StartPoint);
        }

        /// <summary>
        /// 由v1逆时针转到v2的角度(弧度), 在-π到π之间
        /// </summary>
        public static double GetRotateAngle(Vector3d v1, Vector3d v2)
        {
            // The difference of the two Atan2 values lies in −2π..2π and is wrapped into −π..π;
            // for example, 170° to −170° gives −340°, which becomes +20°.
            double angle = Math.Atan2(v2.Y, v2.X) - Math.Atan2(v1.Y, v1.X);
            if (angle < -Math.PI)
                angle += Math.PI * 2.0;
            if (angle > Math.PI)
                angle -= Math.PI * 2.0;
            return angle;
        }

        /// <summary>
        /// 是否直线: 直线, 或各点共线且无圆弧的多段线
        /// </summary>
        public static bool IsCurveLine(Curve curve)
        {
            if (curve is Line)
                return true;
            Polyline pl = curve as Polyline;
            if (pl == null)
                return false;
            // The straight-line direction is taken from the first to the last vertex.
            Vector3d dir = pl.StartPoint.GetVectorTo(pl.EndPoint).GetNormal();
            for (int i = 0; i < pl.NumberOfVertices; i++)
            {
                Vector3d v = pl.StartPoint.GetVectorTo(pl.GetPoint3dAt(i));
                // Any bulged segment fails the test, but the last vertex's bulge is ignored
                // because no segment follows it. The cross product with a unit direction gives
                // each vertex's distance from the start-to-end line, checked against 1e-6.
                if (pl.GetBulgeAt(i) != 0 && i < pl.NumberOfVertices - 1 || Math.Abs(dir.X * v.Y - dir.Y * v.X) > 1e-6)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// p1到p2等分为n段的中间各点(n-1个)
        /// </summary>
        public static List<Point3d> GetDividPoint(Point3d p1, Point3d p2, int n)
        {
            List<Point3d> pts = new List<Point3d>();
            Vector3d step = p1.GetVectorTo(p2) / n;
            // From (0,0) to (8,0) with n = 4 this gives X = 2, 4, 6; n of 1 or less gives an empty
            // list.
            for (int i = 1; i < n; i++)
                pts.Add(p1 + step * i);
            return pts;
        }

        /// <summary>
        /// 宽度wide内布置宽one、缝宽约sjf的梁的片数, 余量达到tol时多算一片
        /// </summary>
        public static int CalBeamCountCombineSjf(double wide, double one, double sjf, double tol)
        {
            // n beams need n·one + (n−1)·sjf ≤ wide + tol, which is the same as n ≤ (wide + sjf +
            // tol)/(one + sjf). Example: wide 10000, one 2400, sjf 10 and tol 100 give
            // floor(4.195) = 4.
            return (int)Math.Floor((wide + sjf + tol) / (one + sjf));
        }

        #region 交点
        /// <summary>
        /// 两曲线的交点, 直线按无限长计; 有直线时取离其起点最近的交点, 否则取离第一条曲线起点最近的
        /// </summary>
        public static Point3d GetIntersectionPoint(Curve c1, Curve c2)
        {
            // Only lines are extended: ExtendThis extends c1, ExtendArgument extends c2, and
            // non-line curves are used as they are.
            Intersect mode = c1 is Line ? (c2 is Line ? Intersect.ExtendBoth : Intersect.ExtendThis) : (c2 is Line ? Intersect.ExtendArgument : Intersect.OnBothOperands);
            Point3dCollection pts = new Point3dCollection();
            c1.IntersectWith(c2, mode, pts, IntPtr.Zero, IntPtr.Zero);
            // When both are lines there is only one crossing; otherwise a line's start, or else
            // c1's start, picks among several crossings.
            Point3d from = c2 is Line ? c2.StartPoint : c1.StartPoint;
            return pts.Cast<Point3d>().OrderBy(p => p.DistanceTo(from)).First();
        }

        /// <summary>
        /// 直线p1p2与直线p3p4(均无限长)的交点
        /// </summary>
        public static Point3d GetIntersectionPoint(Point3d p1, Point3d p2, Point3d p3, Point3d p4)
        {
            return GetIntersectionPoint(new Line(p1, p2), new Line(p3, p4));
        }

        /// <summary>
        /// 曲线上X坐标为x的点, 有多个时取沿曲线最先的
        /// </summary>
        public static Point3d GetPoint3dAtCurveX(Curve curve, double x)
        {
            Point3dCollection pts = new Point3dCollection();
            // The vertical line through x is extended, so every crossing of the curve is found;
            // the result throws when there is none.
            curve.IntersectWith(new Line(new Point3d(x, 0, 0), new Point3d(x, 1, 0)), Intersect.ExtendArgument, pts, IntPtr.Zero, IntPtr.Zero);
            return pts.Cast<Point3d>().OrderBy(p => curve.GetDistAtPoint(p)).First();
        }
        #endregion

        #region 偏移
        public static Line GetOffsetLineToLeft(Line line, double dist)
        {
            // The direction is turned +90°, so a positive dist moves left; (0,0)–(10,0) with dist
            // 2 gives (0,2)–(10,2).
            Vector3d n = line.StartPoint.GetVectorTo(line.EndPoint).GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * dist;
            return new Line(line.StartPoint + n, line.EndPoint + n);
        }

        /// <summary>
        /// 曲线向右偏移dist(负值向左); 多段线各段偏移后在转角处相交
        /// </summary>
        public static Curve GetOffsetCurveToRight(Curve curve, double dist)
        {
            if (curve is Line line)
                return GetOffsetLineToLeft(line, -dist);
            // Any curve that is not a Line is cast to Polyline, and the cast throws for other
            // types.
            return OffsetPolylineToLeft((Polyline)curve, -dist);
        }

        private static Polyline OffsetPolylineToLeft(Polyline pl, double dist)
        {
            // Needs at least two vertices; s, e and c hold the offset start, offset end and centre
            // of each segment.
            int n = pl.NumberOfVertices - 1;
            Point3d[] s = new Point3d[n], e = new Point3d[n], c = new Point3d[n];
            for (int i = 0; i < n; i++)
            {
                Point3d a = pl.GetPoint3dAt(i), b = pl.GetPoint3dAt(i + 1);
                double bulge = pl.GetBulgeAt(i);
                if (bulge == 0)
                {
                    Line l = GetOffsetLineToLeft(new Line(a, b), dist);
                    s[i] = l.StartPoint;
                    e[i] = l.EndPoint;
                }
                else
                {
                    // 逆时针弧的左侧为圆心一侧
                    c[i] = GARMERIO.Arc2D.CalArcPointBulge(a, b, bulge).m_0;
                    // For a counterclockwise arc (positive bulge) the left side faces the centre,
                    // so the radius shrinks by dist; for a clockwise arc it grows.
                    double r = c[i].DistanceTo(a) - Math.Sign(bulge) * dist;
                    s[i] = c[i] + c[i].GetVectorTo(a).GetNormal() * r;
                    e[i] = c[i] + c[i].GetVectorTo(b).GetNormal() * r;
                }
            }
            List<Point3d> vertex = new List<Point3d> { s[0] };
            for (int i = 0; i < n - 1; i++)
            {
                // Adjacent offset pieces that still meet keep their shared end point.
                if (e[i].DistanceTo(s[i + 1]) < 1e-6)
                {
                    vertex.Add(e[i]);
                    continue;
                }
                // Otherwise the two offset pieces are extended (lines as unbounded lines, arcs as
                // full circles) and intersected.
                Curve c1 = pl.GetBulgeAt(i) == 0 ? (Curve)new Line(s[i], e[i]) : new Circle(c[i], Vector3d.ZAxis, c[i].DistanceTo(s[i]));
                Curve c2 = pl.GetBulgeAt(i + 1) == 0 ? (Curve)new Line(s[i + 1], e[i + 1]) : new Circle(c[i + 1], Vector3d.ZAxis, c[i + 1].DistanceTo(s[i + 1]));
                Point3dCollection pts = new Point3dCollection();
                c1.IntersectWith(c2, Intersect.ExtendBoth, pts, IntPtr.Zero, IntPtr.Zero);
                Point3d mid = Mid(e[i], s[i + 1]);
                // Of two line–circle or circle–circle crossings, the one nearest the gap's
                // midpoint is kept; with no crossing, the end of the first piece is used.
                vertex.Add(pts.Count == 0 ? e[i] : pts.Cast<Point3d>().OrderBy(p => p.DistanceTo(mid)).First());
            }
            vertex.Add(e[n - 1]);
            Polyline res = new Polyline();
            for (int i = 0; i <= n; i++)
            {
                double bulge = 0;
                if (i < n && pl.GetBulgeAt(i) != 0)
                {
                    // 同一圆心上新端点间的转角
                    Vector3d va = c[i].GetVectorTo(vertex[i]), vb = c[i].GetVectorTo(vertex[i + 1]);
                    // Atan2 of the cross and dot products gives the signed angle between the new
                    // end points about the original centre.
                    double sweep = Math.Atan2(va.X * vb.Y - va.Y * vb.X, va.DotProduct(vb));
                    // The sweep is forced to keep the original arc's direction; for example, a
                    // computed −0.1 on a counterclockwise arc becomes 2π − 0.1.
                    if (Math.Sign(sweep) != Math.Sign(pl.GetBulgeAt(i)))
                        sweep += Math.Sign(pl.GetBulgeAt(i)) * 2 * Math.PI;
                    bulge = Math.Tan(sweep / 4);
                }
                res.AddVertexAt(i, new Point2d(vertex[i].X, vertex[i].Y), bulge, 0, 0);
            }
            return res;
        }

        /// <summary>
        /// 折线p1-p2-p3的两段分别向左偏移offset1、offset2后的交点
        /// </summary>
        public static Point3d XOffsetLinesToLeft(Point3d p1, Point3d p2, Point3d p3, double offset1, double offset2)
        {
            // The two offset legs meet at the offset corner vertex; different offsets per leg are
            // allowed.
            return GetIntersectionPoint(GetOffsetLineToLeft(new Line(p1, p2), offset1), GetOffsetLineToLeft(new Line(p2, p3), offset2));
        }

        /// <summary>
        /// 直线p1p2向左偏移offset后与直线p3p4的交点
        /// </summary>
        public static Point3d XOffsetLinesToLeft(Point3d p1, Point3d p2, Point3d p3, Point3d p4, double offset)
        {
            return GetIntersectionPoint(GetOffsetLineToLeft(new Line(p1, p2), offset), new Line(p3, p4));
        }

        /// <summary>
        /// 直线向右偏移dist后与曲线的第index个交点(沿直线方向排序)
        /// </summary>
        public static Point3d XOffsetCurveToRight(Line line, Polyline pl, double dist, int index)
        {
            Line l = GetOffsetLineToLeft(line, -dist);
            Point3dCollection pts = new Point3dCollection();
            l.IntersectWith(pl, Intersect.ExtendThis, pts, IntPtr.Zero, IntPtr.Zero);
            // The projection onto the line's direction only orders the points along the line, and
            // index is zero-based; an index past the last crossing throws.
            return pts.Cast<Point3d>().OrderBy(p => l.StartPoint.GetVectorTo(p).DotProduct(l.StartPoint.GetVectorTo(l.EndPoint))).ElementAt(index);
        }
        /// <summary>
        /// 直线向左偏移dist后延伸或剪切到两条边界之间
        /// </summary>
        public static Line OffsetLineToBoarder(Line line, double dist, Curve border1, Curve border2)
        {
            return LineToBorder(GetOffsetLineToLeft(line, dist), border1, border2);
        }
        #endregion

        #region 延伸与剪切
        /// <summary>
        /// 直线(按无限长)在两条边界之间的部分, 从border1到border2
        /// </summary>
        public static Line LineToBorder(Line line, Curve border1, Curve border2)
        {
            // The line is extended by both intersections, and the result runs from border1 to
            // border2 whatever the original direction.
            return new Line(GetIntersectionPoint(border1, line), GetIntersectionPoint(border2, line));
        }

        /// <summary>
        /// 曲线在两条直线边界之间的部分, 从border1到border2
        /// </summary>
        public static Curve CurveToBorder(Curve curve, Line border1, Line border2)
        {
            if (curve is Line)
                return new Line(GetIntersectionPoint(curve, border1), GetIntersectionPoint(curve, border2));
            // Non-line curves must cross both borders; the trimmed piece is reversed when border2
            // comes first.
            return TrimCurveGetMid(curve, GetIntersectionPoint(curve, border1), GetIntersectionPoint(curve, border2));
        }

        /// <summary>
        /// 从p1经p2再延长len, 返回新的终点
        /// </summary>
        public static Point3d ExtendLine(Point3d p1, Point3d p2, double len)
        {
            // Without a direction, a zero-length segment returns p2 unmoved.
            if (p1.DistanceTo(p2) == 0)
                return p2;
            return p2 + p1.GetVectorTo(p2).GetNormal() * len;
        }

        public static Line ExtendLineBoth(Line line, double len)
        {
            // Each end is pushed outward: the start moves away from the end point and the end
            // moves away from the start point.
            return new Line(ExtendLine(line.EndPoint, line.StartPoint, len), ExtendLine(line.StartPoint, line.EndPoint, len));
        }

        /// <summary>
        /// 曲线两端沿切线各延长len
        /// </summary>
        public static Curve ExtendCurve(Curve curve, double len)
        {
            if (curve is Line line)
                return ExtendLineBoth(line, len);
            Polyline pl = (Polyline)curve.Clone();
            // Each end is extended along its own tangent, backward at the start and forward at the
            // end.
            Point3d st = pl.StartPoint - curve.GetFirstDerivative(curve.StartPoint).GetNormal() * len;
            Point3d ed = pl.EndPoint + curve.GetFirstDerivative(curve.EndPoint).GetNormal() * len;
            // The new first vertex has bulge 0, so the added piece is straight, and the old first
            // segment keeps its bulge at index 1.
            pl.AddVertexAt(0, new Point2d(st.X, st.Y), 0, 0, 0);
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(ed.X, ed.Y), 0, 0, 0);
            return pl;
        }

        /// <summary>
        /// 曲线上p1与p2之间的部分, 从p1到p2
        /// </summary>
        public static Curve TrimCurveGetMid(Curve curve, Point3d p1, Point3d p2)
        {
            double d1 = curve.GetDistAtPoint(p1), d2 = curve.GetDistAtPoint(p2);
            Point3dCollection pts = new Point3dCollection();
            pts.Add(p1);
            pts.Add(p2);
            DBObjectCollection pieces = curve.GetSplitCurves(pts);
            // 起点处没有切开时第一段即为中间段
            Curve mid = (Curve)pieces[Math.Min(d1, d2) > 1e-9 ? 1 : 0];
            // The piece is reversed when p2 comes before p1, so the result always runs from p1 to
            // p2.
            return d1 <= d2 ? mid : ReverseCurve(mid);
        }
        #endregion

        /// <summary>
        /// 桥面横坡上距中线x处的点: 左侧按itl, 右侧按itr下降
        /// </summary>
        public static Point3d GetSlopPoint(double x, double itl, double itr)
        {
            // Right of centre (x > 0) drops by x·itr, and left drops by |x|·itl; x = −4000 with
            // itl 0.02 gives Y = −80.
            return new Point3d(x, x > 0 ? -x * itr : -Math.Abs(x) * itl, 0);
        }

        public static List<double> DoubleListMutilBy(List<double> list, double factor)
        {
            // Returns a new list and leaves the input unchanged.
            return list.Select(v => v * factor).ToList();
        }

        public static Curve CloneCurve(Curve curve)
        {
            return (Curve)curve.Clone();
        }

        /// <summary>
        /// 曲线从起点到pt的部分
        /// </summary>
        public static Curve TrimCurveGetFront(Curve curve, Point3d pt)
        {
            return TrimCurveGetMid(curve, curve.StartPoint, pt);
        }

        /// <summary>
        /// p1到p2、半径R的圆弧; left为真时逆时针, 否则顺时针
        /// </summary>
        public static Polyline GetArc2PR(Point3d p1, Point3d p2, double R, bool left)
        {
            // This is the minor arc: sweep = 2·asin(chord/2R). A chord of 10 with R 10 gives π/3
            // and a bulge of tan(π/12) ≈ 0.268. A chord longer than 2R is clamped to a half
            // circle.
            double sweep = 2 * Math.Asin(Math.Min(1, p1.DistanceTo(p2) / (2 * R)));
            return GetArc2PBudge(p1, p2, Math.Tan(sweep / 4), left);
        }

        /// <summary>
        /// p1到p2、凸度bulge的圆弧; left为假时反向
        /// </summary>
        public static Polyline GetArc2PBudge(Point3d p1, Point3d p2, double bulge, bool left)
        {
            Polyline pl = new Polyline();
            // A positive bulge runs counterclockwise, so left selects the counterclockwise arc.
            pl.AddVertexAt(0, new Point2d(p1.X, p1.Y), left ? bulge : -bulge, 0, 0);
            pl.AddVertexAt(1, new Point2d(p2.X, p2.Y), 0, 0, 0);
            return pl;
        }

        public static Polyline ExtendCurve(Polyline pl, double len)
        {
            // The cast back is valid because ExtendCurve returns a Polyline for polyline input.
            return (Polyline)ExtendCurve((Curve)pl, len);
        }

        #region 表格
        public static Table CreateTable(int rows, int cols)
        {
            Table tb = new Table();
            tb.SetSize(rows, cols);
            return tb;
        }

        /// <summary>
        /// 首行为表头的表格
        /// </summary>
        public static Table CreateTable(int rows, string[] headers)
        {
            Table tb = CreateTable(rows, headers.Length);
            // The headers fill row 0, so the data rows start at 1.
            SetTableRows(tb, 0, headers);
            return tb;
        }

        public static void SetTableRows(Table tb, int row, string[] values)
        {
            for (int i = 0; i < values.Length; i++)
                tb.Cells[row, i].TextString = values[i];
        }

        /// <summary>
        /// 行高rowH、列宽colW(图纸毫米)乘以比例, 字高取行高的0.4
        /// </summary>
        public static void FormatTable(Table tb, double rowH, double colW, double scale)
        {
            for (int i = 0; i < tb.NumRows; i++)
            {
                // Row heights follow rowH, but the text height set per cell does not.
                tb.SetRowHeight(i, rowH * scale);
                for (int j = 0; j < tb.NumColumns; j++)
                    FormatTableCell(tb, i, j, scale);
            }
            for (int j = 0; j < tb.NumColumns; j++)
                tb.SetColumnWidth(j, colW * scale);
        }

        public static void FormatTableCell(Table tb, int row, int col, double scale)
        {
            // Text height is 0.4 of the fixed CommonSimbel.tableRowHeight times scale, not of the
            // rowH passed to FormatTable.
            tb.Cells[row, col].TextHeight = GARMERIO.CommonSimbel.tableRowHeight * 0.4 * scale;
        }

        /// <summary>
        /// 表名写在表格上方居中
        /// </summary>
        public static void AddTableTitle(GARMERIO.DatabaseToAcad block, Table tb, string title)
        {
            double w = 0;
            // The title is centred on the sum of the current column widths, so call this after
            // FormatTable has set them.
            for (int j = 0; j < tb.NumColumns; j++)
                w += tb.Columns[j].Width;
            // The title sits DimFirstLayer above the table's position, halfway across its width.
            block.AddTitle(tb.Position + new Vector3d(w * 0.5, block.style.DimFirstLayer, 0), title);
        }
        #endregion
    }
}
