/*
 * Builds and draws the side elevation of a beam box and its stirrups in AutoCAD, from a center
 * curve, a lower and an upper border curve, and a set of lines that cross the beam. SetLinePM
 * copies and orients that geometry and derives the span L, the end skew angles alf1/alf2, and the
 * station gaps and angles HLx/HLa. The other methods read this shared state, so SetLinePM must run
 * first unless the straight-line fallbacks are wanted. GetHLLine turns the stations into stirrup
 * lines, and Draw combines them with outer and inner profile lines that it cuts around each
 * stirrup. DrawCenterLine and GetXuanBiLine give a lighter center-line sketch and the border pair
 * for one side.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// Holds beam dimensions in drawing units plus cloned guide curves. Every drawing method works
    /// on fresh clones of center, borderDn and borderUp, so the stored curves stay as SetLinePM
    /// left them.
    /// </summary>
    class BeamBoxBlockLM:BaseBlock
    {
        #region 梁参数
        /// <summary>
        /// 梁跨距
        /// </summary>
        internal double L = 10000;
        /// <summary>
        /// 梁高
        /// </summary>
        internal double H = 1600;
        /// <summary>
        /// 钢筋锚固长度
        /// </summary>
        internal double WFb = 180;
        /// <summary>
        /// 箍筋保护层宽度
        /// </summary>
        internal double WFbx = 320;
        /// <summary>
        /// 上弯
        /// </summary>
        internal double WT1 = 1200;
        /// <summary>
        /// 下弯
        /// </summary>
        internal double WT2 = 1200;
        /// <summary>
        /// 中部持平
        /// </summary>
        internal double WD = 1000;
        /// <summary>
        /// 梁锚固位置
        /// </summary>
        internal BeamLocate type = BeamLocate.Mid;
        /// <summary>
        /// 显示位置角度
        /// </summary>
        internal double alf1 = 20.0 / 180 * Math.PI;
        /// <summary>
        /// 显示位置角度
        /// </summary>
        internal double alf2 = 20.0 / 180 * Math.PI;
        #endregion

        /// <summary>
        /// 梁箍筋加密
        /// </summary>
        internal double Ln = 1000;
        /// <summary>
        /// Has no initializer, so it is 0 until set. Draw uses it as the run between the WFbx-inset
        /// points at Ln and at Ln + Ld, so with 0 those two points coincide.
        /// </summary>
        internal double Ld;
        /// <summary>
        /// 梁箍筋间距
        /// </summary>
        internal double Ldx = 1000;
        /// <summary>
        /// 加密区间距
        /// </summary>
        internal double ZHLK = 250;
        /// <summary>
        /// 非加密区间距
        /// </summary>
        internal double DHLK = 250;
        /// <summary>
        /// 加密去距离端部
        /// </summary>
        internal double LxDHL = 500;

        /// <summary>
        /// 跨度列表
        /// </summary>
        internal List<double> HLx = new List<double>();
        /// <summary>
        /// 旋转角度
        /// </summary>
        internal List<double> HLa = new List<double>();

        /// <summary>
        /// Full width of the drawn box. With the defaults WD = 1000 and H = 1600 it is 1000 + 400 =
        /// 1400, so the outer lines sit 700 either side of the center, measured square to it.
        /// </summary>
        private double Wbox { get { return WD + H * 0.25; } }

        /// <summary>
        /// Chooses in Draw which outer line is cut around the stirrups: Mid cuts both, Right keeps
        /// the lower line whole and Left keeps the upper line whole.
        /// </summary>
        internal enum BeamLocate { Left, Mid, Right }

        /// <summary>
        /// 梁中街线
        /// </summary>
        Curve center;
        /// <summary>
        /// 梁下侧边界线
        /// </summary>
        Curve borderDn;
        /// <summary>
        /// 梁上侧边界线
        /// </summary>
        Curve borderUp;

        /// <summary>
        /// Start of the stored center curve, which after SetLinePM is its left end. Falls back to
        /// the origin, which matches the start of the fallback line the drawing methods build when
        /// center is null.
        /// </summary>
        internal Point3d StartPointX
        {
            get
            {
                if (center != null)
                {
                    return center.StartPoint;
                }
                else
                {
                    return new Point3d(0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Stores oriented copies of the guide geometry and derives L, alf1, alf2, HLx and HLa from
        /// them. A drawScale of 1 multiplies all copies by 1000 about the center's start point; any
        /// other value leaves them at their given size.
        /// </summary>
        internal void SetLinePM(Curve x_center, Curve x_borderDn, Curve x_borderUp, List<Line> midHLLines, int drawScale)
        {
            // Clones, so the reversing and scaling below never touch the caller's entities.
            center = (Curve)x_center.Clone();
            borderDn = (Curve)x_borderDn.Clone();
            borderUp = (Curve)x_borderUp.Clone();
            List<Line> ys_midHLLines = new List<Line>();
            for (int i = 0; i < midHLLines.Count; i++)
            {
                ys_midHLLines.Add((Line)midHLLines[i].Clone());
            }
            // Curves are turned to run left to right by X, because later code measures stations
            // from StartPoint and treats start ends as the left end of the beam.
            if (center != null)
            {
                if (center.StartPoint.X > center.EndPoint.X)
                {
                    center = AcadAssist.ReverseCurve(center);
                }
            }
            if (borderDn != null)
            {
                if (borderDn.StartPoint.X > borderDn.EndPoint.X)
                {
                    borderDn = AcadAssist.ReverseCurve(borderDn);
                }
            }
            if (borderUp != null)
            {
                if (borderUp.StartPoint.X > borderUp.EndPoint.X)
                {
                    borderUp = AcadAssist.ReverseCurve(borderUp);
                }
            }
            // Crossing lines are turned to run upward by Y, so their direction vectors, and with
            // them the angles in HLa, are measured consistently.
            for (int i = 0; i < ys_midHLLines.Count; i++)
            {
                if (ys_midHLLines[i].StartPoint.Y > ys_midHLLines[i].EndPoint.Y)
                {
                    ys_midHLLines[i] = AcadAssist.ReverseLine(ys_midHLLines[i]);
                }
            }

            //绘制比例-----
            if (drawScale == 1)
            {
                center.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                // Every piece scales about the same point, the center's start, so their relative
                // positions are kept.
                borderDn.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                borderUp.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                for (int i = 0; i < ys_midHLLines.Count; i++)
                {
                    ys_midHLLines[i].TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                }
            }
            //绘制比例-----
            L = center.GetDistAtPoint(center.EndPoint);
            // L has just been set from the center length after scaling. vec1 is the center chord
            // turned a quarter turn, the square-to-beam direction, and each skew angle is measured
            // from it, so an end edge square to a straight beam gives 0.
            Vector3d vec1 = center.StartPoint.GetVectorTo(center.EndPoint).RotateBy(Math.PI / 2, Vector3d.ZAxis);
            // The left end edge runs from borderDn's start to borderUp's start, and alf1 is its
            // angle from vec1.
            Vector3d vec2 = borderDn.StartPoint.GetVectorTo(borderUp.StartPoint);
            alf1 = AcadAssist.GetRotateAngle(vec1, vec2);
            // The right end edge is handled the same way between the border end points, giving
            // alf2.
            Vector3d vec3 = borderDn.EndPoint.GetVectorTo(borderUp.EndPoint);
            alf2 = AcadAssist.GetRotateAngle(vec1, vec3);
            // Both lists are rebuilt in step, with one entry per crossing line, in the order the
            // lines were passed in.
            HLx.Clear();
            HLa.Clear();
            // HLx stores the first crossing as an absolute distance along the center and each
            // later one as the gap from the previous crossing. For example, crossings at 3000 and
            // 7000 give HLx = [3000, 4000]. The running sum in GetHLLine telescopes back to the
            // absolute positions whatever order the lines come in.
            double prevL1 = 0;
            for (int i = 0; i < ys_midHLLines.Count; i++)
            {
                // The station of a crossing is the point where its line meets the center curve.
                Point3d Pt1 = AcadAssist.GetIntersectionPoint(center, ys_midHLLines[i]);
                double L1 = center.GetDistAtPoint(Pt1);
                Vector3d vec = ys_midHLLines[i].StartPoint.GetVectorTo(ys_midHLLines[i].EndPoint);
                double a1 = AcadAssist.GetRotateAngle(vec1, vec);
                if (i == 0)
                {
                    HLx.Add(L1);
                }
                else
                {
                    HLx.Add(L1 - prevL1);
                }
                HLa.Add(a1);
                prevL1 = L1;
            }

        }

        /// <summary>
        /// Returns two curves for one side. With isLeft true these are borderUp plus a straight
        /// line through the Wbox offset points above both ends; otherwise they are borderDn plus
        /// the matching line below. A null curve falls back to the horizontal line from (0,0) to
        /// (L,0).
        /// </summary>
        internal List<Curve> GetXuanBiLine(bool isLeft)
        {
            Curve centerX = null;
            Curve borderDnX = null;
            Curve borderUpX = null;

            //处理空指针
            if (center == null)
            {
                centerX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                centerX = (Curve)center.Clone();
            }
            if (borderDn == null)
            {
                borderDnX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                borderDnX = (Curve)borderDn.Clone();
            }
            if (borderUp == null)
            {
                borderUpX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                borderUpX = (Curve)borderUp.Clone();
            }
            List<Curve> Curves = new List<Curve>();

            //前提为位置合理

            Vector3d direct = centerX.StartPoint.GetVectorTo(centerX.EndPoint).GetNormal();
            // direct is the unit chord from start to end, so on a curved center the offsets follow
            // the chord, not the local tangent.
            Point3d pt1 = centerX.StartPoint;

            // The offset runs along the end skew direction, but dividing by cos(alf1) keeps the
            // square-to-beam distance at Wbox/2. With Wbox = 1400 and alf1 = 20°, the step is 700
            // / 0.9397 ≈ 745 along the skew, and its perpendicular part is 700 again.
            Point3d Up1 = pt1 + direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);
            Point3d Down1 = pt1 - direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);

            Point3d pt2 = centerX.EndPoint;
            // The right end uses alf2 in the same way.
            Point3d Up3 = pt2 + direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);
            Point3d Down3 = pt2 - direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);

            //画旋臂线
            if (isLeft)
            {
                Curves.Add(borderUpX);
                Curves.Add(new Line(Up1, Up3));
            }
            else
            {
                Curves.Add(borderDnX);
                Curves.Add(new Line(Down1, Down3));
            }
            return Curves;
        }

        /// <summary>
        /// Draws only the center curve, its length label, and two angular dimensions between the
        /// center tangent and the end edges. Unlike Draw, the fallback borders lie at -WT2 and
        /// +WT1, so the end edges have height when no geometry was set.
        /// </summary>
        internal void DrawCenterLine(DatabaseToAcad block)
        {
            Curve centerX = null;
            Curve borderDnX = null;
            Curve borderUpX = null;

            //设计时使用else
            if (center == null)
            {
                centerX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                centerX = (Curve)center.Clone();
            }
            if (borderDn == null)
            {
                borderDnX = new Line(new Point3d(0, -WT2, 0), new Point3d(L, -WT2, 0));
            }
            else
            {
                borderDnX = (Curve)borderDn.Clone();
            }
            if (borderUp == null)
            {
                borderUpX = new Line(new Point3d(0, WT1, 0), new Point3d(L, WT1, 0));
            }
            else
            {
                borderUpX = (Curve)borderUp.Clone();
            }

            Line lineL = new Line(borderDnX.StartPoint, borderUpX.StartPoint);
            Line lineR = new Line(borderDnX.EndPoint, borderUpX.EndPoint);

            //中心线
            Curve center123 = (Curve)centerX.Clone();
            // The center line type is applied only when a CENT line type id is available;
            // otherwise the curve keeps its default line type.
            if (CommonSimbel.lineTypeCENT != ObjectId.Null)
            {
                center123.LinetypeId = CommonSimbel.lineTypeCENT;
            }
            block.AddCurve(center123, CommonLayer.gz1layer);

            //绘制长度
            double l = centerX.GetDistAtPoint(centerX.EndPoint);
            // The label sits at half the center length, is rotated to the tangent there, and uses
            // text height RealTextHeigth scaled by 1000.
            Point3d pt = centerX.GetPointAtDist(l * 0.5);
            Vector3d vec = centerX.GetFirstDerivative(pt);
            double ang = vec.AngleOnPlane(centerX.GetPlane());
            block.AddText(pt,
                string.Format("梁中心线 L={0:F0}", l),
                block.style.RealTextHeigth * 1000, ang, CommonLayer.dimlayer, TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom);

            //绘制角度
            Point3d ptL = centerX.StartPoint;
            // For the left dimension, arms of length BlockScale*2000 go forward along the start
            // tangent and from borderUp's start toward borderDn's start.
            Vector3d v1 = centerX.GetFirstDerivative(ptL);
            Vector3d vl1 = v1.GetNormal();
            Point3d ptDn = lineL.EndPoint;
            Vector3d vl2 = ptDn.GetVectorTo(lineL.StartPoint);
            Vector3d vl2_ = vl2.GetNormal();
            block.AddDimAngular(ptL, ptL + vl1 * block.style.BlockScale * 2000, ptL + vl2_ * block.style.BlockScale * 2000);

            // The right dimension uses the reversed end tangent, so one arm points back along the
            // center from the right end and the other runs from borderUp's end toward borderDn's
            // end.
            Point3d ptR = centerX.EndPoint;
            Vector3d v2 = centerX.GetFirstDerivative(ptR);
            Vector3d vr1 = v2.GetNormal();
            Point3d ptUp = lineR.EndPoint;
            Vector3d vr2 = ptUp.GetVectorTo(lineR.StartPoint);
            Vector3d vr2_ = vr2.GetNormal();
            block.AddDimAngular(ptR, ptR - vr1 * block.style.BlockScale * 2000, ptR + vr2_ * block.style.BlockScale * 2000);

        }

        /// <summary>
        /// Computes stirrup geometry without drawing it. The three lists share one index per kept
        /// station: hlCenter holds the line through the station, and hlLinesL and hlLinesR hold
        /// lines derived from it with offsets of plus and minus half the spacing. Every returned
        /// line runs upward by Y, so StartPoint is its lower end.
        /// </summary>
        internal void GetHLLine(out List<Line> hlCenter, out List<Line> hlLinesL, out List<Line> hlLinesR)
        {
            Curve centerX = null;
            Curve borderDnX = null;
            Curve borderUpX = null;

            //设计时使用else
            if (center == null)
            {
                centerX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                centerX = (Curve)center.Clone();
            }
            if (borderDn == null)
            {
                // The fallback borders sit at -WT2 and +WT1, as in DrawCenterLine.
                borderDnX = new Line(new Point3d(0, -WT2, 0), new Point3d(L, -WT2, 0));
            }
            else
            {
                borderDnX = (Curve)borderDn.Clone();
            }
            if (borderUp == null)
            {
                borderUpX = new Line(new Point3d(0, WT1, 0), new Point3d(L, WT1, 0));
            }
            else
            {
                borderUpX = (Curve)borderUp.Clone();
            }
            hlCenter = new List<Line>();
            hlLinesL = new List<Line>();
            hlLinesR = new List<Line>();

            //设计线路
            List<double> HLL = new List<double>();

            // The station list holds a first station LxDHL from the start, one station per
            // crossing line from the running sum of HLx, and a last station LxDHL from the end.
            // With L = 10000, LxDHL = 500 and HLx = [3000, 4000] it gives 500, 3000, 7000, 9500.
            HLL.Add(LxDHL);
            double sum = 0;
            for (int i = 0; i < HLx.Count; i++)
            {
                sum += HLx[i];
                HLL.Add(sum);
            }
            HLL.Add(L - LxDHL);

            //排序
            double[] keysHLL = HLL.ToArray();
            // orderHLL starts as 0..n-1 and is sorted together with the stations, so orderHLL[i]
            // records where the i-th sorted station came from. With HLx = [300], the list 500,
            // 300, 9500 sorts to 300, 500, 9500 with order 1, 0, 2.
            int[] orderHLL = new int[keysHLL.Length];
            for (int k = 0; k < orderHLL.Length; k++)
            {
                orderHLL[k] = k;
            }
            Array.Sort(keysHLL, orderHLL);
            HLL = new List<double>(keysHLL);

            double L0 = centerX.GetDistAtPoint(centerX.EndPoint);
            //筛选小于跨度的标号
            List<Point3d> pts1 = new List<Point3d>();
            // Only stations shorter than the center length L0 are kept. Because HLL is now
            // ascending they form a prefix, so index i below still matches HLL[i] and orderHLL[i];
            // pts1 is used only for its count.
            for (int i = 0; i < HLL.Count; i++)
            {
                if (HLL[i] < L0)
                {
                    pts1.Add(centerX.GetPointAtDist(HLL[i]));
                }
            }
            // The angles line up with the unsorted stations: index 0 is alf1 for the LxDHL
            // station, the HLa values follow, and alf2 comes last for L - LxDHL. In the example
            // above, the station at 300 gets HLa[0] and the one at 500 gets alf1.
            List<double> HLa_ = new List<double>(HLa);
            HLa_.Insert(0, alf1);
            HLa_.Add(alf2);

            for (int i = 0; i < pts1.Count; i++)
            {
                //获取箍筋间距
                double HLK = (i == 0 || i == pts1.Count - 1) ? DHLK : ZHLK;
                double alf = HLa_[orderHLL[i]];

                Point3d pt = centerX.GetPointAtDist(HLL[i]);

                Vector3d vec = centerX.GetFirstDerivative(pt).GetNormal();

                // This seed line crosses the beam at the station, tilted by alf. It reaches WT2/2
                // toward the rotated side and WT1/2 toward the opposite side, both measured square
                // to the tangent because of the cos division.
                Point3d pt11 = pt + vec.RotateBy(Math.PI / 2 + alf, Vector3d.ZAxis) * WT2 * 0.5 / Math.Cos(alf);
                Point3d pt12 = pt - vec.RotateBy(Math.PI / 2 + alf, Vector3d.ZAxis) * WT1 * 0.5 / Math.Cos(alf);
                Line line11 = new Line(pt11, pt12);
                //获取拉筋长度
                Line line12 = AcadAssist.OffsetLineToBoarder(line11, 0, borderUpX, borderDnX);
                Line line13_1 = AcadAssist.OffsetLineToBoarder(line12, HLK * 0.5, borderUpX, borderDnX);
                Line line13_2 = AcadAssist.OffsetLineToBoarder(line12, -HLK * 0.5, borderUpX, borderDnX);
                //调整线段方向
                if (line12.StartPoint.Y > line12.EndPoint.Y)
                {
                    line12 = AcadAssist.ReverseLine(line12);
                }
                if (line13_1.StartPoint.Y > line13_1.EndPoint.Y)
                {
                    line13_1 = AcadAssist.ReverseLine(line13_1);
                }
                if (line13_2.StartPoint.Y > line13_2.EndPoint.Y)
                {
                    line13_2 = AcadAssist.ReverseLine(line13_2);
                }
                hlCenter.Add(line12);
                hlLinesL.Add(line13_1);
                hlLinesR.Add(line13_2);
            }
        }

        /// <summary>
        /// Draws the full elevation: end edges and center on cenlayer, the profile on gz2layer,
        /// then the stirrups and dimensions. The fallback borders here lie on the y = 0 line,
        /// unlike the ±WT offsets used by DrawCenterLine and GetHLLine.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            Curve centerX = null;
            Curve borderDnX = null;
            Curve borderUpX = null;

            //设计时使用else
            if (center == null)
            {
                centerX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                centerX = (Curve)center.Clone();
            }
            if (borderDn == null)
            {
                borderDnX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                borderDnX = (Curve)borderDn.Clone();
            }
            if (borderUp == null)
            {
                borderUpX = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                borderUpX = (Curve)borderUp.Clone();
            }

            #region 绘制梁侧面

            //梁左右端面线
            Line lineL = new Line(borderDnX.StartPoint, borderUpX.StartPoint);
            Line lineR = new Line(borderDnX.EndPoint, borderUpX.EndPoint);
            Vector3d direct = centerX.StartPoint.GetVectorTo(centerX.EndPoint).GetNormal();
            Point3d pt1 = centerX.StartPoint;
            // The outer points at each end lie Wbox/2 square to the chord, using that end's skew
            // angle.
            Point3d Up1 = pt1 + direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);
            Point3d Down1 = pt1 - direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);

            Point3d pt2 = centerX.EndPoint;
            Point3d Up2 = pt2 + direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);
            Point3d Down2 = pt2 - direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);

            // The inner profile narrows by WFbx at Ln and at Ln + Ld from the start, and by WFb
            // only at Ln + Ld + Ldx. With the defaults (Wbox/2 = 700, WFbx = 320, WFb = 180, Ln =
            // 1000, Ld = 0, Ldx = 1000), the half width is 380 at 1000 and 520 at 2000.
            Point3d pt3 = centerX.GetPointAtDist(Ln);
            Point3d Up3 = pt3 + direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);
            Point3d Down3 = pt3 - direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);

            Point3d pt4 = centerX.GetPointAtDist(Ln + Ld);
            Point3d Up4 = pt4 + direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);
            Point3d Down4 = pt4 - direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);
            Point3d pt5 = centerX.GetPointAtDist(Ln + Ld + Ldx);
            Point3d Up5 = pt5 + direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf1);
            Point3d Down5 = pt5 - direct.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf1);

            // Points 6 to 8 mirror points 3 to 5, measured back from L and using the right skew
            // alf2; for L = 10000 with the defaults they fall at 9000 and 8000.
            Point3d pt6 = centerX.GetPointAtDist(L - Ln);
            Point3d Up6 = pt6 + direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d Down6 = pt6 - direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d pt7 = centerX.GetPointAtDist(L - Ln - Ld);
            Point3d Up7 = pt7 + direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d Down7 = pt7 - direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d pt8 = centerX.GetPointAtDist(L - Ln - Ld - Ldx);
            Point3d Up8 = pt8 + direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf2);
            Point3d Down8 = pt8 - direct.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf2);

            block.AddCurve(centerX, CommonLayer.cenlayer);
            block.AddLine(lineL, CommonLayer.cenlayer);
            block.AddLine(lineR, CommonLayer.cenlayer);
            // lineX and lineY are the outer upper and lower lines. Only the side that type leaves
            // uncut is drawn whole; the rest is drawn in cut pieces below.
            Line lineX = new Line(Up1, Up2);
            Line lineY = new Line(Down1, Down2);

            // line5 and line6 are the inner lines between the WFb points, and only the interior
            // stirrups cut them.
            Line line5 = new Line(Up5, Up8);
            Line line6 = new Line(Down5, Down8);

            // Cross lines are drawn at Ln from each end, followed by the stepped profile from each
            // cross line to the inner lines.
            block.AddLine(Up3, Down3, CommonLayer.gz2layer);
            block.AddLine(Up6, Down6, CommonLayer.gz2layer);
            block.AddLine(Up3, Up4, CommonLayer.gz2layer);
            block.AddLine(Up4, Up5, CommonLayer.gz2layer);
            block.AddLine(Up8, Up7, CommonLayer.gz2layer);
            block.AddLine(Up7, Up6, CommonLayer.gz2layer);
            block.AddLine(Down3, Down4, CommonLayer.gz2layer);
            block.AddLine(Down4, Down5, CommonLayer.gz2layer);
            block.AddLine(Down8, Down7, CommonLayer.gz2layer);
            block.AddLine(Down7, Down6, CommonLayer.gz2layer);
            #endregion

            #region 绘制箍筋线

            List<Line> hlCenter;
            List<Line> hlLinesL;
            List<Line> hlLinesR;

            //设计线路
            GetHLLine(out hlCenter, out hlLinesL, out hlLinesR);

            // Each outer line is cut into pieces. Its two ends plus its crossings with both
            // shifted lines of every stirrup are sorted by X and joined in pairs (0-1, 2-3, ...),
            // which opens a gap between the two shifted lines of each stirrup. Two stirrups give 6
            // points and 3 pieces, as long as the stirrups do not overlap.
            List<Point3d> pts1 = new List<Point3d>();
            List<Point3d> pts2 = new List<Point3d>();
            pts1.Add(lineX.StartPoint);
            pts1.Add(lineX.EndPoint);
            pts2.Add(lineY.StartPoint);
            pts2.Add(lineY.EndPoint);
            for (int i = 0; i < hlCenter.Count; i++)
            {
                Point3d pt1_2 = AcadAssist.GetIntersectionPoint(lineX, hlLinesL[i]);
                Point3d pt1_3 = AcadAssist.GetIntersectionPoint(lineX, hlLinesR[i]);
                pts1.Add(pt1_2);
                pts1.Add(pt1_3);

                Point3d pt2_2 = AcadAssist.GetIntersectionPoint(lineY, hlLinesL[i]);
                Point3d pt2_3 = AcadAssist.GetIntersectionPoint(lineY, hlLinesR[i]);
                pts2.Add(pt2_2);
                pts2.Add(pt2_3);
            }
            pts1.Sort(new CompairPoint3dX());
            pts2.Sort(new CompairPoint3dX());
            // Mid cuts both outer lines, Right draws lineY whole and cuts lineX, and Left draws
            // lineX whole and cuts lineY.
            if (type == BeamLocate.Mid)
            {
                for (int i = 0; i < pts1.Count / 2; i++)
                {
                    block.AddLine(pts1[i * 2], pts1[i * 2 + 1], CommonLayer.gz2layer);
                }
                for (int i = 0; i < pts2.Count / 2; i++)
                {
                    block.AddLine(pts2[i * 2], pts2[i * 2 + 1], CommonLayer.gz2layer);
                }
            }
            else if (type == BeamLocate.Right)
            {
                block.AddLine(lineY, CommonLayer.gz2layer);
                for (int i = 0; i < pts1.Count / 2; i++)
                {
                    block.AddLine(pts1[i * 2], pts1[i * 2 + 1], CommonLayer.gz2layer);
                }
            }
            else if (type == BeamLocate.Left)
            {
                block.AddLine(lineX, CommonLayer.gz2layer);
                for (int i = 0; i < pts2.Count / 2; i++)
                {
                    block.AddLine(pts2[i * 2], pts2[i * 2 + 1], CommonLayer.gz2layer);
                }
            }

            // The inner lines are cut the same way, but only by stirrups 1 to Count-2, so the
            // first and last stirrups stop at the outer lines. With fewer than three stirrups,
            // each inner line is drawn whole as one pair.
            List<Point3d> pts3 = new List<Point3d>();
            List<Point3d> pts4 = new List<Point3d>();
            pts3.Add(line5.StartPoint);
            pts3.Add(line5.EndPoint);
            pts4.Add(line6.StartPoint);
            pts4.Add(line6.EndPoint);
            for (int i = 1; i < hlCenter.Count - 1; i++)
            {
                Point3d pt3_1 = AcadAssist.GetIntersectionPoint(line5, hlLinesL[i]);
                Point3d pt3_2 = AcadAssist.GetIntersectionPoint(line5, hlLinesR[i]);
                pts3.Add(pt3_1);
                pts3.Add(pt3_2);

                Point3d pt4_1 = AcadAssist.GetIntersectionPoint(line6, hlLinesL[i]);
                Point3d pt4_2 = AcadAssist.GetIntersectionPoint(line6, hlLinesR[i]);
                pts4.Add(pt4_1);
                pts4.Add(pt4_2);
            }
            pts3.Sort(new CompairPoint3dX());
            pts4.Sort(new CompairPoint3dX());
            for (int i = 0; i < pts3.Count / 2; i++)
            {
                block.AddLine(pts3[i * 2], pts3[i * 2 + 1], CommonLayer.gz2layer);
            }
            for (int i = 0; i < pts4.Count / 2; i++)
            {
                block.AddLine(pts4[i * 2], pts4[i * 2 + 1], CommonLayer.gz2layer);
            }

            // Stirrup center lines are drawn on the center layer.
            for (int i = 0; i < hlCenter.Count; i++)
            {
                block.AddLine(hlCenter[i], CommonLayer.cenlayer);
            }

            // On each cut side, the shifted lines are drawn out from their crossing with that
            // outer line. The lower side runs from the lineY crossing to StartPoint, the lower
            // end, and the upper side runs from the lineX crossing to EndPoint, the upper end.
            for (int i = 0; i < hlCenter.Count; i++)
            {
                Point3d ptDnL = AcadAssist.GetIntersectionPoint(lineY, hlLinesL[i]);
                Point3d ptDnR = AcadAssist.GetIntersectionPoint(lineY, hlLinesR[i]);
                Point3d ptUpL = AcadAssist.GetIntersectionPoint(lineX, hlLinesL[i]);
                Point3d ptUpR = AcadAssist.GetIntersectionPoint(lineX, hlLinesR[i]);
                if (type == BeamLocate.Mid || type == BeamLocate.Left)
                {
                    block.AddLine(ptDnL, hlLinesL[i].StartPoint, CommonLayer.gz2layer);
                    block.AddLine(ptDnR, hlLinesR[i].StartPoint, CommonLayer.gz2layer);
                }
                if (type == BeamLocate.Mid || type == BeamLocate.Right)
                {
                    block.AddLine(ptUpL, hlLinesL[i].EndPoint, CommonLayer.gz2layer);
                    block.AddLine(ptUpR, hlLinesR[i].EndPoint, CommonLayer.gz2layer);
                }
                // Interior stirrups also get the piece between line6 and line5, matching the gaps
                // cut in the inner lines.
                if (i != 0 && i != hlCenter.Count - 1)
                {
                    //加密内部进行调整
                    Point3d ptInDnL = AcadAssist.GetIntersectionPoint(line6, hlLinesL[i]);
                    Point3d ptInDnR = AcadAssist.GetIntersectionPoint(line6, hlLinesR[i]);
                    Point3d ptInUpL = AcadAssist.GetIntersectionPoint(line5, hlLinesL[i]);
                    Point3d ptInUpR = AcadAssist.GetIntersectionPoint(line5, hlLinesR[i]);
                    block.AddLine(ptInDnL, ptInUpL, CommonLayer.gz2layer);
                    block.AddLine(ptInDnR, ptInUpR, CommonLayer.gz2layer);
                }
            }

            #endregion

            #region 桥立面标注线
            // Annotation draws a second copy of the center line, a length label at 40% of the
            // length, and at each stirrup an angular dimension between the center tangent and the
            // stirrup line pointing down from its upper end.
            Curve centerXY = (Curve)centerX.Clone();
            //中心线
            block.AddCurve(centerXY, CommonLayer.cenlayer);

            //梁长度标注
            double l = centerX.GetDistAtPoint(centerX.EndPoint);
            Point3d pt = centerX.GetPointAtDist(l * 0.4);
            Vector3d vec = centerX.GetFirstDerivative(pt);
            double ang = vec.AngleOnPlane(centerX.GetPlane());
            block.AddText(pt,
                string.Format("中心线长度{0:F0}", l),
                block.style.RealTextHeigth * 1000, ang, CommonLayer.dimlayer, TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom);

            for (int i = 0; i < hlCenter.Count; i++)
            {
                Line line = hlCenter[i];
                // ptC is where the stirrup center line meets the center curve.
                Point3d ptC = AcadAssist.GetIntersectionPoint(centerX, line);
                Vector3d vec1 = centerX.GetFirstDerivative(ptC).GetNormal();
                Vector3d vec2 = line.EndPoint.GetVectorTo(line.StartPoint).GetNormal();
                // The last stirrup is measured against the backward tangent, so its dimension
                // opens back toward the start, like the right-end dimension in DrawCenterLine.
                if (i == hlCenter.Count - 1)
                {
                    block.AddDimAngular(ptC, ptC - vec1 * block.style.BlockScale * 2000, ptC + vec2 * block.style.BlockScale * 2000);
                }
                else
                {
                    block.AddDimAngular(ptC, ptC + vec1 * block.style.BlockScale * 2000, ptC + vec2 * block.style.BlockScale * 2000); ;
                }
            }
            #endregion

        }
    }


}
