/*
 * Builds the plan drawing of a multi-span beam from a road centre line, two beam edge curves,
 * pillar lines that cross them and a set of longitudinal centre lines, and emits it through a
 * DatabaseToAcad block. Either constructor first lays out sample geometry and then calls
 * UpdataSortCurve. UpdataSortCurve turns the curves into polylines, orients and sorts them, and
 * moves everything so the road centre meets the first pillar at the origin. Draw then walks every
 * span (each pair of neighbouring pillars) and every strip between neighbouring centre lines, and
 * intersects offset lines and curves to place outlines, corner triangles, drain holes and
 * dimensions. GetDownSideCurve and GetSpanLWithSlot supply the lower edge curves and the span
 * lengths that Draw and GetPmDownCenter reuse. The per-span arrays m_HL, m_FL, m_abf, m_azf and
 * m_FLX are read as two entries per span (front end at i*2, back end at i*2+1), so they need at
 * least 2 × SpanCount entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace GARMERIO
{
    #region 快速桥布置图
    /// <summary>
    /// 快速桥布置图PM
    /// 实体以毫米为基本单位
    /// </summary>
    class ContinueBeamPM : BaseBlock
    {
        /// <summary>
        /// 链接类型 主标文件
        /// </summary>
        internal int connerType = 0;
        /// <summary>
        /// 横梁参数 数量为墩顶个数
        /// </summary>
        internal double[] m_HL;
        /// <summary>
        /// 桥墩参数 数量为桥墩个数*2 和横梁交替 任何部分为0即不绘制
        /// </summary>
        internal double[] m_FL;
        /// <summary>
        /// 桥墩隅撑参数
        /// </summary>
        internal double[] m_FLX;
        /// <summary>
        /// 复板参数 数量为桥墩个数*2 和横梁交替 应为ab复板等宽
        /// </summary>
        internal double[] m_abf;
        /// <summary>
        /// 复板参数 数量为桥墩个数*2 和横梁交替 应为ab复板等宽
        /// </summary>
        internal double[] m_azf;

        /// <summary>
        /// Reference line for stations and span lengths; after UpdataSortCurve it is a polyline
        /// that starts where it crosses pillar[0], at the origin, so a distance along it is
        /// measured from the first pillar.
        /// </summary>
        internal Curve roadCenter;
        /// <summary>
        /// Outer edges of the beam; pillar lines are cut between them, and the drain-fold,
        /// dimension and bearing geometry is found by intersecting with them. Clone casts them to
        /// Polyline, so they must already be polylines, which UpdataSortCurve ensures.
        /// </summary>
        internal Curve beamSideUp;
        internal Curve beamSideDn;
        /// <summary>
        /// deltaH multiplied by VT1 (upper edge) or VT2 (lower edge) gives the full extra inward
        /// offset that GetDownSideCurve applies around each interior pillar; if any of the three is
        /// 0 the lower edge curves stay plain offsets.
        /// </summary>
        internal double deltaH;
        /// <summary>
        /// Factor for the upper edge; see deltaH.
        /// </summary>
        internal double VT1;
        internal double VT2;

        /// <summary>
        /// Bearing offsets, one ';'-separated group per pillar in pillar order, each group parsed
        /// into numbers that are measured along the pillar from the road centre; groups beyond the
        /// pillar count are ignored, and a pillar without a group gets no bearing marks.
        /// </summary>
        internal string strZZPosition = "";
        /// <summary>
        /// When false, the inner drain holes of each span are moved onto the lines that close the
        /// corner triangles instead of sitting next to the strip ends.
        /// </summary>
        internal bool isXSKmid = true;
        /// <summary>
        /// Chooses whether the fold-line crossings of a strip are drawn as one full line across the
        /// strip (true) or as two short segments down to the corner curves (false).
        /// </summary>
        internal bool isPMLineConnect = true;
        /// <summary>
        /// Together with a non-zero m_FLX entry, switches a strip end to the layout that has an
        /// extra brace line; if false, the plain triangle layout is always used.
        /// </summary>
        internal bool isFubanHaveSameB = true;

        /// <summary>
        /// 三角 边墩 下切边限
        /// </summary>
        internal double m_bfConner = 600;
        /// <summary>
        /// 三角 中墩 下切边限
        /// </summary>
        internal double m_zfConner = 600;
        //内收缩 衔接直接桥墩的边墩
        internal double m_sidConner = 600;
        //内收缩 衔接隅撑横梁的中墩
        internal double m_midConner = 600;

        //桥墩起点的衔接梁 非0需要绘制衔接梁
        internal double m_Si = 40;
        //桥墩终点的衔接梁 非0需要绘制衔接梁
        internal double m_Sj = 40;

        /// <summary>
        /// Half-offset rule for the strip edges: m_bf is applied in full on the outermost side of
        /// the outermost strips, and m_zf is halved on every interior side, so two neighbouring
        /// strips share the full m_zf between them.
        /// </summary>
        internal double m_bf = 550;
        /// <summary>
        /// Interior strip edge offset; each strip side next to another strip takes half of it (550
        /// gives 275).
        /// </summary>
        internal double m_zf = 550;
        
        #region 实体 {桥墩中心线 桥墩竖面 标高线 隔墙中心线}
        /// <summary>
        /// 墩位中心线数组
        /// </summary>
        internal List<Line> pillar = new List<Line>(); 
        #region 标高线
        /// <summary>
        /// 每组要绘制的标高线
        /// </summary>
        internal List<Curve> center = new List<Curve>();
        #endregion
        #endregion

        /// <summary>
        /// 是否绘制玄笔线
        /// </summary>
        internal bool haveXuanBiLine = true;
        /// <summary>
        /// 是否偏移玄笔线
        /// </summary>
        internal bool offsetXuanBiLine = true;
        /// <summary>
        /// 玄笔线上 左侧距离
        /// </summary>
        internal double XuanBiUpL = 2500;
        /// <summary>
        /// 玄笔线上 右侧距离
        /// </summary>
        internal double XuanBiUpR = 2500;
        /// <summary>
        /// 玄笔线下 左侧距离
        /// </summary>
        internal double XuanBiDnL = 2500;
        /// <summary>
        /// 玄笔线下 右侧距离
        /// </summary>
        internal double XuanBiDnR = 2500;

        /// <summary>
        /// 是否绘制底缘处的终桥边
        /// </summary>
        internal bool isDrawDownPM = true;
        /// <summary>
        /// 底缘偏移 左右侧距离
        /// </summary>
        internal double downCurveX = 1500;
        /// <summary>
        /// 底缘偏移 上下侧距离
        /// </summary>
        internal double downCurveL = 10000;
        /// <summary>
        /// 底缘三角形 水平距离
        /// </summary>
        internal double DnOff1 = 150;
        /// <summary>
        /// 底缘三角形 水平距离
        /// </summary>
        internal double DnOff2 = 150;
        //底缘三角顶点距离路线的宽度
        internal double[] DnOffadd1;
        /// <summary>
        /// Optional per-end offsets of the outer strip edges from the lower edge curves, laid out
        /// like m_HL; they are used only when isDrawDownPM is set and their length equals
        /// m_HL.Length. When isDrawDownPM is set both arrays are read for their length, so they
        /// must be assigned.
        /// </summary>
        internal double[] DnOffadd2;

        /// <summary>
        /// 支座左侧横向距离
        /// </summary>
        internal double ZZL = 500;
        /// <summary>
        /// 支座右侧横向距离
        /// </summary>
        internal double ZZR = 500;

        /// <summary>
        /// 是否绘制泄水孔
        /// </summary>
        internal bool isDrawXSK = true;
        /// <summary>
        /// 绘制泄水孔距离
        /// </summary>
        internal double xskD = 70;

        #region IsDrawStruct 是否绘制道路与横梁信息 铁路站场横断面图需要调用
        /// <summary>
        /// 是否绘制道路与横梁信息 铁路站场横断面图需要调用
        /// </summary>
        internal bool IsDrawStruct = true;
        #endregion
        #region 构造函数
        /// <summary>
        /// Default straight layout: three 30000 spans give pillars at x = 0, 30000, 60000 and
        /// 90000, beam edges at y = 8400 and -8400, and four centre lines at y = 6200, 2200, -2200
        /// and -6200.
        /// </summary>
        public ContinueBeamPM()
        {
            List<double> l = new List<double>() { 30000, 30000, 30000 };
            double sum = CalveFen.Math2.sum(l);

            double LR = 8400;
            double LL = 8400;
            double m_Angle = 0;
            // The road centre and the beam edges reach 10 past the first and last pillar so that
            // every pillar really crosses them when intersections are taken later.
            roadCenter = new Line(new Point3d(-10, 0, 0), new Point3d(sum + 10, 0, 0));
            // m_Angle is 0 here, so every Math.Tan term is 0 and all the lines are axis-parallel;
            // a non-zero value would skew the pillars by tan(angle) per unit of width.
            beamSideUp = new Line(new Point3d(-10 + LR * Math.Tan(m_Angle), LR, 0), new Point3d(sum + 10 + LR * Math.Tan(m_Angle), LR, 0));
            beamSideDn = new Line(new Point3d(-10 - LL * Math.Tan(m_Angle), -LL, 0), new Point3d(sum + 10 + LL * Math.Tan(m_Angle), -LL, 0));
            double ls = 0;
            for (int i = 0; i < l.Count; i++)
            {
                // Each pillar line runs from 10 above the upper edge to 10 below the lower edge,
                // so cutting it at both edges always finds two crossings.
                pillar.Add(new Line(new Point3d(ls + LR * Math.Tan(m_Angle), LR + 10, 0), new Point3d(ls - LL * Math.Tan(m_Angle), -LL - 10, 0)));
                ls += l[i];
            }

            // One pillar more than spans: three spans need four pillars, so the closing pillar at
            // ls = 90000 is added after the loop.
            pillar.Add(new Line(new Point3d(ls + LR * Math.Tan(m_Angle), LR + 10, 0), new Point3d(ls - LL * Math.Tan(m_Angle), -LL - 10, 0)));

            // The widths add up to 16800 = LR + LL; the loop stops one entry early, so only the
            // four inner boundaries (6200, 2200, -2200, -6200) become centre lines and the last
            // 2200 just reaches the lower edge at -8400.
            List<double> zx = new List<double>() { 2200, 4000, 4400, 4000, 2200 };
            XuanBiUpL = 2200;
            XuanBiUpR = 2200;
            double sumzx = CalveFen.Math2.sum(zx);

            double ly = LR;
            for (int i = 0; i < zx.Count - 1; i++)
            {
                ly -= zx[i];
                center.Add(new Line(new Point3d(-10 - LL * Math.Tan(m_Angle), ly, 0), new Point3d(sum + 10 + LR * Math.Tan(m_Angle), ly, 0)));
            }

            // Must run after every curve and pillar exists: it sorts and translates them together,
            // and everything else assumes the road starts at pillar[0] at the origin.
            UpdataSortCurve();

            // Six entries = two per span for three spans (front and back end of each span), not
            // one per pillar.
            m_HL = new double[] { 1000, 1000, 1000, 1000, 1000, 1000 };
            m_FL = new double[] { 4000, 4000, 4000, 4000, 4000, 4000 };
            m_abf = new double[] { 700, 700, 700, 700, 700, 700 };
            m_azf = new double[] { 800, 800, 800, 800, 800, 800 };

            isDrawDownPM = false;
            // Four groups for four pillars; each pair such as "-2500 2500" places two bearings on
            // either side of the road centre.
            strZZPosition = "-2500 2500;-2300 2300;-2300 2300;-2600 2600";
        }
        /// <summary>
        /// Curved layout: the road is an arc of radius 80000 whose centre is at (0, -80000). The
        /// beam edges are concentric arcs at radii 80000 + LR and 80000 - LL, and Angle skews the
        /// pillars away from the radial direction.
        /// </summary>
        public ContinueBeamPM(double Angle)
        {
            List<double> l = new List<double>() { 30000, 30000, 30000 };
            double sum = CalveFen.Math2.sum(l);

            double LR = 8400;
            double LL = 8400;

            double m_R = 80000;
            // Half-angle in radians chosen so that the arc length is twice the total span: 90000 /
            // 80000 = 1.125, so the arc covers 2.25 rad, that is 180000 of length.
            double m_Theta = sum / m_R;

            roadCenter = AcadAssist.ConvertToPolyline(new Arc(new Point3d(0, -m_R, 0), m_R, Math.PI * 0.5 - m_Theta, Math.PI * 0.5 + m_Theta));
            beamSideUp = AcadAssist.ConvertToPolyline(new Arc(new Point3d(0, -m_R, 0), m_R + LR, Math.PI * 0.5 - m_Theta, Math.PI * 0.5 + m_Theta));
            beamSideDn = AcadAssist.ConvertToPolyline(new Arc(new Point3d(0, -m_R, 0), m_R - LL, Math.PI * 0.5 - m_Theta, Math.PI * 0.5 + m_Theta));

            // Centres the spans on the arc: (180000 - 90000) / 2 = 45000, so the pillars sit at
            // distances 45000, 75000, 105000 and 135000 along the road.
            double ds = (this.roadCenter.GetDistAtPoint(this.roadCenter.EndPoint) - sum) * 0.5;
            for (int i = 0; i < l.Count; i++)
            {
                Point3d pt = this.roadCenter.GetPointAtDist(ds);
                Vector3d fr = this.roadCenter.GetFirstDerivative(pt);
                Vector3d v = fr.GetNormal();
                // Turning the unit tangent by 90° gives the road normal; the extra Angle tilts the
                // pillar away from that normal.
                Vector3d v2 = v.RotateBy(Math.PI * 0.5 + Angle, Vector3d.ZAxis);

                // Each pillar reaches twice the edge width on both sides of the road point, so it
                // always crosses both beam edge arcs.
                pillar.Add(new Line(pt + v2 * LR * 2, pt - v2 * LL * 2));
                ds += l[i];
            }

            Point3d pt1 = this.roadCenter.GetPointAtDist(ds);
            Vector3d fr1 = this.roadCenter.GetFirstDerivative(pt1);
            Vector3d v3 = fr1.GetNormal();
            Vector3d v4 = v3.RotateBy(Math.PI * 0.5 + Angle, Vector3d.ZAxis);

            // The closing pillar at the last accumulated distance, so there are l.Count + 1
            // pillars.
            pillar.Add(new Line(pt1 + v4 * LR * 2, pt1 - v4 * LL * 2));
            List<double> zx = new List<double>() { 2200, 4000, 4400, 4000, 2200 };
            XuanBiUpL = 2200;
            XuanBiUpR = 2200;
            double sumzx = CalveFen.Math2.sum(zx);

            double ly = LR;
            for (int i = 0; i < zx.Count - 1; i++)
            {
                ly -= zx[i];
                // The centre lines are offsets of the curved road, here by 6200, 2200, -2200 and
                // -6200, so they follow the arc.
                Curve c = AcadAssist.GetOffsetCurveToLeft(this.roadCenter, ly);
                center.Add(c);
            }

            UpdataSortCurve();

            m_HL = new double[] { 1000, 1000, 1000, 1000, 1000, 1000 };
            m_FL = new double[] { 4000, 4000, 4000, 4000, 4000, 4000 };
            m_abf = new double[] { 700, 700, 700, 700, 700, 700 };
            m_azf = new double[] { 800, 800, 800, 800, 800, 800 };

            isDrawDownPM = false;
            strZZPosition = "-2500 2500;-2300 2300;-2300 2300;-2600 2600";
        }
        #endregion

        #region SpanCount
        /// <summary>
        /// 桥跨数
        /// </summary>
        internal int SpanCount 
        {
            get
            {
                // The number of spans is one less than the number of pillars; with an empty pillar
                // list (after ClearStuctCurve) it returns -1.
                return pillar.Count -1 ;
            }
        }
        #endregion
        #region Clone 底层复制函数
        /// <summary>
        /// 底层复制函数，
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone shares every reference with the source, so each array and curve that
            // Draw or the geometry helpers change is replaced by its own copy below; m_FLX and the
            // DnOffadd arrays are copied only when they are set.
            ContinueBeamPM clone = (ContinueBeamPM)this.MemberwiseClone();

            clone.m_HL = (double[])m_HL.Clone();
            clone.m_FL = (double[])m_FL.Clone();
            clone.m_abf = (double[])m_abf.Clone();
            clone.m_azf = (double[])m_azf.Clone();
            if (m_FLX!=null) clone.m_FLX = (double[])m_FLX.Clone();
            clone.DnOffadd1 = DnOffadd1 == null ? null : (double[])DnOffadd1.Clone();
            clone.DnOffadd2 = DnOffadd2 == null ? null : (double[])DnOffadd2.Clone();
            // The casts to Polyline and Line require that UpdataSortCurve has already turned these
            // curves into polylines.
            clone.roadCenter = (Polyline)AcadAssist.CloneCurve(this.roadCenter);
            clone.beamSideUp = (Polyline)AcadAssist.CloneCurve(this.beamSideUp);
            clone.beamSideDn = (Polyline)AcadAssist.CloneCurve(this.beamSideDn);
            // Fresh lists so that adding to or clearing a clone's pillars or centre lines does not
            // touch the source object.
            clone.pillar = new List<Line>();
            clone.center = new List<Curve>();
            for (int i = 0; i < this.pillar.Count; i++)
            {
                clone.pillar.Add((Line)AcadAssist.CloneCurve(this.pillar[i]));
            }
            for (int i = 0; i < this.center.Count; i++)
            {
                clone.center.Add(AcadAssist.CloneCurve(this.center[i]));
            }
            return clone;
        }
        #endregion

        #region ClearStuctCurve 清空所有需要转出的图元
        /// <summary>
        /// 清空所有需要转出的图元
        /// </summary>
        internal void ClearStuctCurve()
        {
            // Drops all geometry; until new curves and pillars are assigned and UpdataSortCurve
            // has run, Draw, GetDownSideCurve and GetSpanLWithSlot have nothing to intersect.
            this.roadCenter = null;
            this.beamSideUp = null;
            this.beamSideDn = null;
            this.pillar.Clear();
            this.center.Clear();
        }
        #endregion
        #region GetDownSideCurve 
        /// <summary>
        /// 根据终桥边位置 主动trimToBorder是否修剪
        /// </summary>
        /// <param name="trimToBorder"></param>
        /// <returns></returns>
        internal List<Polyline> GetDownSideCurve(bool trimToBorder)
        {
            // Returns two polylines, lower edge first and upper edge second, lying XuanBiDnR
            // inside beamSideDn and XuanBiDnL inside beamSideUp. When deltaH, VT1 and VT2 are all
            // non-zero, the edges bulge further inward around each interior pillar along a
            // parabolic transition.
            ContinueBeamPM pm = this;

            // Fast path for a straight road without offset mode: the edge copies are simply
            // translated along the road normal. This path never clips to the pillars and never
            // applies the deltaH fold.
            if (!this.offsetXuanBiLine && AcadAssist.IsCurveLine(this.roadCenter))
            {
                Vector3d v = this.roadCenter.StartPoint.GetVectorTo(this.roadCenter.EndPoint).GetNormal();
                Vector3d v2 = v.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                Curve c1 = AcadAssist.CloneCurve(pm.beamSideUp);
                Curve c2 = AcadAssist.CloneCurve(pm.beamSideDn);
                // v2 is the road direction turned +90°, so the upper edge is moved by -XuanBiDnL
                // and the lower edge by +XuanBiDnR; both move toward the road (with LR = 8400 and
                // 2500, the upper copy sits at y = 5900).
                c1.TransformBy(Matrix3d.Displacement(v2.MultiplyBy(-pm.XuanBiDnL)));
                c2.TransformBy(Matrix3d.Displacement(v2.MultiplyBy(pm.XuanBiDnR)));

                // Lower edge first, upper edge second; Draw and GetPmDownCenter depend on this
                // order.
                List<Polyline> l = new List<Polyline>();
                l.Add(AcadAssist.ConvertToPolyline(c2));
                l.Add(AcadAssist.ConvertToPolyline(c1));
                return l;
            }
            else
            {
                // Zero-offset copies of the end pillars act as clipping borders when trimToBorder
                // is false; the folded pieces further down are always clipped between l1 and l2.
                Line l1 = AcadAssist.GetOffsetLineToLeft(pm.pillar[0], 0);
                Line l2 = AcadAssist.GetOffsetLineToLeft(pm.pillar[pm.pillar.Count - 1], 0);
                Polyline p1 = AcadAssist.ConvertToPolyline(AcadAssist.GetOffsetCurveToRight(pm.beamSideUp, pm.XuanBiDnL));
                Polyline p2 = AcadAssist.ConvertToPolyline(AcadAssist.GetOffsetCurveToRight(pm.beamSideDn, -pm.XuanBiDnR));
                // Clipping moves the borders inward by m_Si at the start and by m_Sj at the end,
                // matching the beam outline lFront and lBack that Draw uses.
                if (trimToBorder)
                {
                    l1 = AcadAssist.GetOffsetLineToLeft(pm.pillar[0], m_Si);
                    l2 = AcadAssist.GetOffsetLineToLeft(pm.pillar[pm.pillar.Count - 1], -m_Sj);
                    p1 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideUp, pm.XuanBiDnL, l1, l2));
                    p2 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideDn, -pm.XuanBiDnR, l1, l2));
                }
                // Any zero factor means no fold, so only the plain offset edges are returned.
                if (this.deltaH == 0 || this.VT1 == 0 || this.VT2 == 0)
                {
                    List<Polyline> l = new List<Polyline>();
                    l.Add(p2);
                    l.Add(p1);
                    return l;
                }

                // Full extra inward offset at an interior pillar; with deltaH = 1000 and VT1 = 2
                // the upper edge moves a further 2000 there.
                double Full1 = this.deltaH * this.VT1;
                double Full2 = this.deltaH * this.VT2;

                Polyline p3 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideUp, pm.XuanBiDnL + Full1, l1, l2));
                Polyline p4 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideDn, -pm.XuanBiDnR - Full2, l1, l2));

                Polyline p5 = new Polyline();
                Polyline p6 = new Polyline();
                // Only interior pillars get a fold. With fewer than three pillars the loop body
                // never runs and p5 and p6 come back with no vertices. Each pass appends, in
                // order: the plain part up to the fold, nine rising transition points, the fully
                // offset part, nine falling points, and after the last interior pillar the plain
                // tail.
                for (int i = 1; i < pm.pillar.Count - 1; i++)
                {
                    // Four borders around pillar i: the transition runs from downCurveX +
                    // downCurveL before the pillar to downCurveX before it, the full offset holds
                    // over ±downCurveX, and the transition back ends downCurveX + downCurveL after
                    // the pillar.
                    Line lfold = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], -pm.downCurveX - pm.downCurveL);
                    Line lup = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], -pm.downCurveX);
                    Line ldn = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], pm.downCurveX);
                    Line lfoldfold = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], pm.downCurveX + pm.downCurveL);
                    // The first interior pillar starts from the beam start border l1; later
                    // pillars start where the previous pillar's falling transition ended.
                    if (i == 1)
                    {
                        Polyline _p1 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideUp, pm.XuanBiDnL, l1, lfold));
                        Polyline _p2 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideDn, -pm.XuanBiDnR, l1, lfold));
                        for (int j = 0; j < _p1.NumberOfVertices; j++)
                        {
                            Point3d pt = _p1.GetPoint3dAt(j);
                            double bulge = _p1.GetBulgeAt(j);
                            p5.AddVertexAt(p5.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                        }
                        for (int j = 0; j < _p2.NumberOfVertices; j++)
                        {
                            Point3d pt = _p2.GetPoint3dAt(j);
                            double bulge = _p2.GetBulgeAt(j);
                            p6.AddVertexAt(p6.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                        }
                    }
                    else
                    {
                        // The far transition border of the previous pillar, so the plain piece
                        // between two folds joins the two transitions end to end.
                        Line lold = AcadAssist.GetOffsetLineToLeft(pm.pillar[i - 1], pm.downCurveX + pm.downCurveL);
                        Polyline po1 = AcadAssist.ConvertToPolyline(AcadAssist.CurveToBorder(p1, lold, lfold));
                        Polyline po2 = AcadAssist.ConvertToPolyline(AcadAssist.CurveToBorder(p2, lold, lfold));

                        for (int j = 0; j < po1.NumberOfVertices; j++)
                        {
                            Point3d pt = po1.GetPoint3dAt(j);
                            double bulge = po1.GetBulgeAt(j);
                            p5.AddVertexAt(p5.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                        }

                        for (int j = 0; j < po2.NumberOfVertices; j++)
                        {
                            Point3d pt = po2.GetPoint3dAt(j);
                            double bulge = po2.GetBulgeAt(j);
                            p6.AddVertexAt(p6.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                        }
                    }

                    // Ten parts give nine inner sample points per transition; the ends of each
                    // transition come from the plain and full-offset pieces on either side.
                    double partnum = 10;
                    double part = pm.downCurveL / partnum;
                    for (int j = 1; j < partnum; j++)
                    {
                        // Parabolic growth f = Full × (s / downCurveL)². With downCurveL = 10000
                        // the step is 1000, so at j = 3 f is 0.09 × Full; the nine points go from
                        // 0.01 to 0.81 of Full.
                        double f1 = pm.deltaH / (pm.downCurveL * pm.downCurveL) * (j * part) * (j * part) * pm.VT1;
                        double f2 = pm.deltaH / (pm.downCurveL * pm.downCurveL) * (j * part) * (j * part) * pm.VT2;
                        Line lj = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], -pm.downCurveX - pm.downCurveL + j * part);

                        Point3d pj1 = AcadAssist.GetIntersectionPoint(pm.beamSideUp, lj);
                        Vector3d vj1 = pm.beamSideUp.GetFirstDerivative(pj1).GetNormal();
                        Vector3d vj2 = vj1.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                        // The normal is the edge tangent turned +90°, and subtracting it moves the
                        // upper edge inward, as the plain offset does. Transition vertices get
                        // bulge 0, so they are joined by straight chords.
                        Point3d pjm = pj1 - vj2.MultiplyBy(pm.XuanBiDnL + f1);
                        p5.AddVertexAt(p5.NumberOfVertices, new Point2d(pjm.X, pjm.Y), 0, 0, 0);

                        Point3d pj2 = AcadAssist.GetIntersectionPoint(pm.beamSideDn, lj);
                        Vector3d vj3 = pm.beamSideDn.GetFirstDerivative(pj2).GetNormal();
                        Vector3d vj4 = vj3.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                        Point3d pjn = pj2 + vj4.MultiplyBy(pm.XuanBiDnR + f2);
                        p6.AddVertexAt(p6.NumberOfVertices, new Point2d(pjn.X, pjn.Y), 0, 0, 0);

                    }

                    // The fully offset edge between lup and ldn keeps its bulges, so a curved edge
                    // stays an arc across the pillar zone.
                    Polyline pfold1 = (Polyline)AcadAssist.CurveToBorder(p3, lup, ldn);
                    Polyline pfold2 = (Polyline)AcadAssist.CurveToBorder(p4, lup, ldn);

                    for (int j = 0; j < pfold1.NumberOfVertices; j++)
                    {
                        Point3d pt = pfold1.GetPoint3dAt(j);
                        double bulge = pfold1.GetBulgeAt(j);
                        p5.AddVertexAt(p5.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                    }

                    for (int j = 0; j < pfold2.NumberOfVertices; j++)
                    {
                        Point3d pt = pfold2.GetPoint3dAt(j);
                        double bulge = pfold2.GetBulgeAt(j);
                        p6.AddVertexAt(p6.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                    }
                    // Mirror of the rising transition: the distance to the far border shrinks, so
                    // f falls from 0.81 to 0.01 of Full as the points move away from the pillar.
                    for (int j = 1; j < partnum; j++)
                    {
                        double f1 = pm.deltaH / (pm.downCurveL * pm.downCurveL) * (pm.downCurveL - j * part) * (pm.downCurveL - j * part) * pm.VT1;
                        double f2 = pm.deltaH / (pm.downCurveL * pm.downCurveL) * (pm.downCurveL - j * part) * (pm.downCurveL - j * part) * pm.VT2;
                        Line lj = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], pm.downCurveX + j * part);

                        Point3d pj1 = AcadAssist.GetIntersectionPoint(pm.beamSideUp, lj);
                        Vector3d vj1 = pm.beamSideUp.GetFirstDerivative(pj1).GetNormal();
                        Vector3d vj2 = vj1.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                        Point3d pjm = pj1 - vj2.MultiplyBy(pm.XuanBiDnL + f1);
                        p5.AddVertexAt(p5.NumberOfVertices, new Point2d(pjm.X, pjm.Y), 0, 0, 0);

                        Point3d pj2 = AcadAssist.GetIntersectionPoint(pm.beamSideDn, lj);
                        Vector3d vj3 = pm.beamSideDn.GetFirstDerivative(pj2).GetNormal();
                        Vector3d vj4 = vj3.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                        Point3d pjn = pj2 + vj4.MultiplyBy(pm.XuanBiDnR + f2);
                        p6.AddVertexAt(p6.NumberOfVertices, new Point2d(pjn.X, pjn.Y), 0, 0, 0);
                    }
                    // After the last interior pillar the plain offset continues from its far
                    // transition border to the end border l2, which closes the polyline.
                    if (i == pm.pillar.Count -2 )
                    {
                        Polyline _p1 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideUp, pm.XuanBiDnL, lfoldfold, l2));
                        Polyline _p2 = AcadAssist.ConvertToPolyline(AcadAssist.OffsetCurveToBoarder(pm.beamSideDn, -pm.XuanBiDnR, lfoldfold, l2));
                        for (int j = 0; j < _p1.NumberOfVertices; j++)
                        {
                            Point3d pt = _p1.GetPoint3dAt(j);
                            double bulge = _p1.GetBulgeAt(j);
                            p5.AddVertexAt(p5.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                        }
                        for (int j = 0; j < _p2.NumberOfVertices; j++)
                        {
                            Point3d pt = _p2.GetPoint3dAt(j);
                            double bulge = _p2.GetBulgeAt(j);
                            p6.AddVertexAt(p6.NumberOfVertices, new Point2d(pt.X, pt.Y), bulge, 0, 0);
                        }
                    }
                }

                // Same lower-then-upper order as the other return paths.
                List<Polyline> l2a = new List<Polyline>();
                l2a.Add(p6);
                l2a.Add(p5);
                return l2a;
            }
        }
        #endregion
    

        #region GetPillarZZDist
        /// <summary>
        /// 返回每个桥墩对应支座中心线
        /// </summary>
        /// <returns></returns>
        internal List<double> GetPillarZZDist(int iPillar)
        {
            // Returns the parsed bearing offsets for pillar iPillar, or an empty list when iPillar
            // is negative or not below both the number of ';' groups and the number of pillars.
            List<double> l = new List<double>();
            string[] sp = this.strZZPosition.Split(new string[] { ";" }, StringSplitOptions.None);

            // Only groups that have a matching pillar count; extra groups in strZZPosition are
            // ignored here and in Draw.
            int min = Math.Min(sp.Length, pillar.Count);
            for (int i = 0; i < min; i++)
            {
                if (i == iPillar)
                {
                    List<double> ls = CalveFen.ParseString.ParaseToDouble(sp[i]);
                    return ls;
                }
            }
            return l;
        }
        #endregion

        #region UpdataSortCurve 
        /// <summary>
        /// 升序排列曲线 修剪combpm中的所有曲线
        /// </summary>
        internal void UpdataSortCurve()
        {
            // Normalises all geometry in a fixed order: turn the curves into polylines, orient
            // them, sort pillars and centre lines, then translate everything so the road centre
            // meets pillar[0] at the origin. The translation needs the sort, because it uses
            // pillar[0].
            this.roadCenter = (Polyline)AcadAssist.ConvertToPolyline(this.roadCenter);
            this.beamSideUp = (Polyline)AcadAssist.ConvertToPolyline(this.beamSideUp);
            this.beamSideDn = (Polyline)AcadAssist.ConvertToPolyline(this.beamSideDn);
            for (int i = 0; i < center.Count; i++)
            {
                this.center[i] = (Polyline)AcadAssist.ConvertToPolyline(this.center[i]);
            }

            // The longitudinal curves are turned to run with increasing X, so distances along them
            // grow from the first pillar toward the last.
            if (this.roadCenter.StartPoint.X > this.roadCenter.EndPoint.X)
            {
                this.roadCenter = AcadAssist.ReverseCurve(this.roadCenter);
            }
            if (this.beamSideUp.StartPoint.X > this.beamSideUp.EndPoint.X)
            {
                this.beamSideUp = AcadAssist.ReverseCurve(this.beamSideUp);
            }
            if (this.beamSideDn.StartPoint.X > this.beamSideDn.EndPoint.X)
            {
                this.beamSideDn = AcadAssist.ReverseCurve(this.beamSideDn);
            }

            for (int i = 0; i < pillar.Count; i++)
            {
                // Pillars are turned so that they start at the higher Y end; Draw places pillar
                // labels and text at StartPoint and relies on a consistent end.
                if (pillar[i].StartPoint.Y < pillar[i].EndPoint.Y)
                {
                    this.pillar[i] = AcadAssist.ReverseLine(this.pillar[i]);
                }
            }

            for (int i = 0; i < center.Count; i++)
            {
                if (center[i].StartPoint.X > center[i].EndPoint.X)
                {
                    this.center[i] = AcadAssist.ReverseCurve(this.center[i]);
                }
            }

            // Pillars are sorted by start X, and centre lines by the start Y comparer; Draw takes
            // the first and last centre line as the outer strip edges.
            CompairLineStartX cmp2 = new CompairLineStartX();
            CompairCurveStartY cmp3 = new CompairCurveStartY();

            pillar.Sort(cmp2);
            center.Sort(cmp3);

            // pillar[0] must cross the road centre. v moves that crossing to the origin; in the
            // default straight layout the crossing is already (0, 0), so v is zero.
            Point3d pt = AcadAssist.GetIntersectionPoint(roadCenter, pillar[0]);
            Vector3d v = -pt.GetAsVector();

            // The road centre is cut at the first pillar with TrimCurveGetLast before the move, so
            // later station distances start at the first pillar.
            this.roadCenter = AcadAssist.TrimCurveGetLast(roadCenter, pt);
            this.roadCenter.TransformBy(Matrix3d.Displacement(v));

            beamSideUp.TransformBy(Matrix3d.Displacement(v));
            beamSideDn.TransformBy(Matrix3d.Displacement(v));

            for (int i = 0; i < center.Count; i++)
            {
                center[i].TransformBy(Matrix3d.Displacement(v));
            }
            for (int i = 0; i < pillar.Count; i++)
            {
                pillar[i].TransformBy(Matrix3d.Displacement(v));
            }
        }
        #endregion


        #region GetSpanLWithSlot
        /// <summary>
        /// 每孔跨设计长度
        /// </summary>
        /// <returns>孔数-1的设计长度</returns>
        internal List<double> GetSpanLWithSlot()
        {
            // Span lengths measured along the road centre between consecutive pillar crossings:
            // the default layouts give [30000, 30000, 30000], one entry per span.
            ContinueBeamPM pm = this;
            List<Point3d> l = new List<Point3d>();
            try
            {
                for (int i = 0; i < pm.pillar.Count ; i++)
                {
                    Point3d pillarPt = AcadAssist.GetIntersectionPoint(pm.roadCenter, pm.pillar[i]);
                    l.Add(pillarPt);
                }
            }
            catch
            {
                // If an intersection throws, the road start point stands in for pillar[0]. After
                // UpdataSortCurve that is the same crossing, and the remaining pillars are
                // intersected again; a failure there is not caught.
                l.Clear();
                l.Add(pm.roadCenter.StartPoint);
                for (int i = 1; i < pm.pillar.Count; i++)
                {
                    Point3d pillarPt = AcadAssist.GetIntersectionPoint(pm.roadCenter, pm.pillar[i]);
                    l.Add(pillarPt);
                }
            }
            List<double> l2 = new List<double>();
            // Each crossing is projected onto the road and converted to a distance along it; the
            // differences between consecutive distances are the span lengths.
            for (int i = 0; i < l.Count - 1; i++)
            {
                Point3d pt1 = pm.roadCenter.GetClosestPointTo(l[i], false);
                Point3d pt2 = pm.roadCenter.GetClosestPointTo(l[i + 1], false);

                double dist1 = pm.roadCenter.GetDistAtPoint(pt1);
                double dist2 = pm.roadCenter.GetDistAtPoint(pt2);
                l2.Add(dist2 - dist1);
            }

            return l2;
        }
        #endregion
        #region GetXlineAtDist
        /// <summary>
        /// 根据桩号得到垂线
        /// </summary>
        /// <param name="dist"></param>
        /// <returns></returns>
        internal Xline GetXlineAtDist(double dist)
        {
            // Builds an infinite line through the road point at distance dist, perpendicular to
            // the road there.
            Xline xl = new Xline();
            xl.BasePoint = this.roadCenter.GetPointAtDist(dist);
            Vector3d vDir = this.roadCenter.GetFirstDerivative(xl.BasePoint);
            // The tangent turned +90° in the XY plane gives the cross direction.
            xl.UnitDir = vDir.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            return xl;
        }
        #endregion
        #region Draw
        /// <summary>
        /// 绘制实体
        /// </summary>
        /// <param name="block"></param>
        public override void Draw(DatabaseToAcad block)
        {
            // Draws on clones of the road and beam edges where they get cut, so the stored
            // geometry stays as it was; the stored pm curves are still used directly for
            // intersections.
            ContinueBeamPM pm = this;
            Curve c = AcadAssist.CloneCurve(pm.roadCenter);
            Curve u = AcadAssist.CloneCurve(pm.beamSideUp);
            Curve d = AcadAssist.CloneCurve(pm.beamSideDn);
            // End pillars are cut between their crossings with both beam edges and extended by
            // DimForthLayer at each end, so they stick out past the beam.
            Line pillarS = pm.pillar[0];
            Line pillarE = pm.pillar[pm.pillar.Count - 1];
            Point3d pillarSUpPt = AcadAssist.GetIntersectionPoint(u, pillarS);
            Point3d pillarEUpPt = AcadAssist.GetIntersectionPoint(u, pillarE);
            Point3d pillarSDnPt = AcadAssist.GetIntersectionPoint(d, pillarS);
            Point3d pillarEDnPt = AcadAssist.GetIntersectionPoint(d, pillarE);
            pillarS = (Line)AcadAssist.TrimCurveGetMid(pillarS, pillarSUpPt, pillarSDnPt);
            pillarE = (Line)AcadAssist.TrimCurveGetMid(pillarE, pillarEUpPt, pillarEDnPt);
            pillarS = AcadAssist.ExtendLineBoth(pillarS, block.style.DimForthLayer);
            pillarE = AcadAssist.ExtendLineBoth(pillarE, block.style.DimForthLayer);
            block.AddLine(pillarS, CommonLayer.cenlayer);
            block.AddLine(pillarE, CommonLayer.cenlayer);

            Vector3d vs = pillarS.EndPoint.GetVectorTo(pillarS.StartPoint).GetNormal();
            Vector3d ve = pillarE.EndPoint.GetVectorTo(pillarE.StartPoint).GetNormal();
            // Labels the end pillars by number; the last label uses pillar.Count, so four pillars
            // give "桥墩4".
            block.AddMileStone(pillarS.StartPoint, pillarS.StartPoint + vs * block.style.DimForthLayer, "桥墩1");
            block.AddMileStone(pillarE.StartPoint, pillarE.StartPoint + ve * block.style.DimForthLayer, "桥墩"+pm.pillar.Count.ToString());
            // Angles in degrees of each end pillar's direction, used to tilt the "伸缩缝中心线" text at
            // ±135° and its leader at ±90°.
            double angs = vs.AngleOnPlane(pillarS.GetPlane()) * 180 / Math.PI;
            double ange = ve.AngleOnPlane(pillarS.GetPlane()) * 180 / Math.PI;

            block.AddTextDimAngle(pillarS.StartPoint, "伸缩缝中心线", angs + 135, block.style.DimFirstLayer, angs + 90);
            block.AddTextDimAngle(pillarE.StartPoint, "伸缩缝中心线", ange - 135, block.style.DimFirstLayer, ange - 90);

            // Interior pillars are cut to the beam edges and labelled 2 to Count-1, so the labels
            // match the pillar index + 1.
            for (int i = 1; i < pm.pillar.Count - 1; i++)
            {
                Line pillar = AcadAssist.LineToBorder(pm.pillar[i], pm.beamSideUp, pm.beamSideDn);
                pillar = AcadAssist.ExtendLineBoth(pillar, block.style.DimForthLayer);
                Vector3d v = pillar.EndPoint.GetVectorTo(pillar.StartPoint).GetNormal();
                block.AddCurve(pillar, CommonLayer.cenlayer);
                block.AddMileStone(pillar.StartPoint, pillar.StartPoint + v * block.style.DimForthLayer, "桥墩" + (i + 1).ToString());

            }

            // The beam outline ends m_Si inside the first pillar and m_Sj inside the last pillar;
            // the edges are cut between those two lines and drawn as a closed outline on gz1layer.
            Line lFront = AcadAssist.GetOffsetLineToLeft(pm.pillar[0], m_Si);
            Line lBack = AcadAssist.GetOffsetLineToLeft(pm.pillar[pm.pillar.Count - 1], -m_Sj);
            Point3d pUpS = AcadAssist.GetIntersectionPoint(u, lFront);
            Point3d pUpE = AcadAssist.GetIntersectionPoint(u, lBack);
            Point3d pDnS = AcadAssist.GetIntersectionPoint(d, lFront);
            Point3d pDnE = AcadAssist.GetIntersectionPoint(d, lBack);
            lFront = (Line)AcadAssist.TrimCurveGetMid(lFront, pUpS, pDnS);
            lBack = (Line)AcadAssist.TrimCurveGetMid(lBack, pUpE, pDnE);
            Curve beamUp = AcadAssist.TrimCurveGetMid(u, pUpS, pUpE);
            Curve beamDn = AcadAssist.TrimCurveGetMid(d, pDnS, pDnE);
            block.AddCurve(beamUp, CommonLayer.gz1layer) ;
            block.AddCurve(beamDn, CommonLayer.gz1layer) ;
            block.AddCurve(lFront, CommonLayer.gz1layer) ;
            block.AddCurve(lBack, CommonLayer.gz1layer) ;
            // The road centre is drawn from its start up to the back border and extended by 20 ×
            // BlockScale.
            Point3d pCenter = AcadAssist.GetIntersectionPoint(pm.roadCenter, lBack);
            Curve c0 = AcadAssist.TrimCurveGetFront(pm.roadCenter, pCenter);
            block.AddCurve(AcadAssist.ExtendCurve(c0, 20 * block.style.BlockScale), CommonLayer.cenlayer);

            // Only the inner centre lines are drawn; the first and last are the outermost strip
            // edges and are not drawn. With the default four centre lines, indices 1 and 2 are
            // drawn.
            for (int i = 1; i < pm.center.Count - 1; i++)
            {
                Curve _c = AcadAssist.CurveToBorder(pm.center[i], lFront, lBack);
                block.AddCurve(_c, CommonLayer.cenlayer);
            }


            // cClone1 and cClone2 default to plain copies of the beam edges; later they serve as
            // dimension targets, whether or not edge offset lines are drawn.
            Curve cClone1 = AcadAssist.CloneCurve(this.beamSideUp);
            Curve cClone2 = AcadAssist.CloneCurve(this.beamSideDn);

            // In the straight, non-offset branch the translated copy only feeds the dimensions and
            // is not drawn; the offset branch both draws the clipped line and keeps the unclipped
            // curve for dimensions.
            if (this.haveXuanBiLine && this.XuanBiUpL != 0)
            {
                if (!this.offsetXuanBiLine && AcadAssist.IsCurveLine(this.roadCenter))
                {
                    Vector3d v = this.roadCenter.StartPoint.GetVectorTo(this.roadCenter.EndPoint).GetNormal();
                    Vector3d v2 = v.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                    cClone1 = (Curve)this.beamSideUp.Clone();
                    cClone1.TransformBy(Matrix3d.Displacement(v2.MultiplyBy(-this.XuanBiUpL)));
                }
                else
                {
                    cClone1 = AcadAssist.GetOffsetCurveToRight(this.beamSideUp, this.XuanBiUpL);
                    Line lF = AcadAssist.GetOffsetLineToLeft(pm.pillar[0], m_Si);
                    Curve _c2 = AcadAssist.CurveToBorder(cClone1, lFront, lBack);
                    block.AddCurve(_c2, CommonLayer.gz2layer);
                }
            }
            // Same rule for the lower edge, with the opposite sign so that the line moves toward
            // the road.
            if (this.haveXuanBiLine && this.XuanBiUpR != 0)
            {
                if (!this.offsetXuanBiLine && AcadAssist.IsCurveLine(this.roadCenter))
                {
                    Vector3d v = this.roadCenter.StartPoint.GetVectorTo(this.roadCenter.EndPoint).GetNormal();
                    Vector3d v2 = v.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                    cClone2 = (Curve)this.beamSideDn.Clone();
                    cClone2.TransformBy(Matrix3d.Displacement(v2.MultiplyBy(this.XuanBiUpR)));

                }
                else
                {
                    cClone2 = AcadAssist.GetOffsetCurveToRight(this.beamSideDn, -this.XuanBiUpR);
                    Curve _c = AcadAssist.CurveToBorder(cClone2, lFront, lBack);
                    block.AddCurve(_c, CommonLayer.gz2layer);
                }

            }

            // Lower edges from GetDownSideCurve clipped to the beam ends: l[0] is the lower one
            // and l[1] the upper one. They are computed even when isDrawDownPM is false, but are
            // then neither drawn nor used for offsets.
            List<Polyline> l = this.GetDownSideCurve(true);
            Polyline downSideCurve1 = l[0];
            Polyline downSideCurve2 = l[1];

            //绘制终桥边
            if (this.isDrawDownPM)
            {
                for (int i = 0; i < l.Count; i++)
                {
                    block.AddCurve(l[i], CommonLayer.gz2layer);
                }
            }
            // shuChi1 and shuChi2 collect strip corner points at the front and back fold line of a
            // span; lddmian collects the curves crossed by the mid-span section dimension.
            List<Point3d> shuChi1 = new List<Point3d>(); ;
            List<Point3d> shuChi2 = new List<Point3d>(); ;
            //墩左侧的各条线
            List<Curve> lddmian = new List<Curve>();
            // Span lengths along the road; zhdx adds them up to give the station of the current
            // span start.
            List<double> l2 = this.GetSpanLWithSlot();
            //站号偏移量
            double zhdx = 0;
            // One pass per span between pillar i and pillar i + 1.
            for (int i = 0; i < pm.pillar.Count - 1; i++)
            {
                //从前挡砰到后挡砰的常量
                double sh1 = i == 0 ? m_Si : 0;
                // Only the first span is shortened by m_Si at its front and only the last span by
                // m_Sj at its back; a single span gets both.
                double sh2 = i == pm.pillar.Count - 2 ? m_Sj : 0;
                //里包角的常量
                double sl1 = i == 0 ? m_sidConner : m_midConner;//三角
                // Outer span ends use m_sidConner and ends at interior pillars use m_midConner;
                // both only matter when connerType is non-zero and for the triangle width.
                double sl2 = i == pm.pillar.Count - 2 ? m_sidConner : m_midConner;

                #region 基本内容
                // Fold lines measured from the pillars: for the first span with the defaults
                // lFoldUp lies 40 + 1000 = 1040 past pillar 0 and lFoldDn 5040; the back pair is
                // mirrored from pillar i + 1 with negative offsets.
                Line lFoldUp = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], sh1 + m_HL[i * 2]);
                Line lFoldDn = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], sh1 + m_HL[i * 2] + m_FL[i * 2]);
                Line lBackFoldDn = AcadAssist.GetOffsetLineToLeft(pm.pillar[i + 1], -sh2 - m_HL[i * 2 + 1] - m_FL[i * 2 + 1]);
                Line lBackFoldUp = AcadAssist.GetOffsetLineToLeft(pm.pillar[i + 1], -sh2 - m_HL[i * 2 + 1]);
                Line lFoldXuanBiFront = null;
                Line lFoldXuanBiBack = null;
                // Brace lines exist only where m_FLX is set and its entry is non-zero; otherwise
                // they stay null and the plain triangle layout is used.
                if (m_FLX!=null && m_FLX[i * 2] != 0)
                {
                    lFoldXuanBiFront = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], sh1 + m_HL[i * 2] + m_FLX[i * 2]);
                }
                if (m_FLX!=null && m_FLX[i * 2 + 1] != 0)
                {
                    lFoldXuanBiBack = AcadAssist.GetOffsetLineToLeft(pm.pillar[i + 1], -sh2 - m_HL[i * 2 + 1] - m_FLX[i * 2 + 1]);
                }

                // A non-zero connerType moves only the Up fold lines a further sl1 or sl2 into the
                // span (1040 becomes 1640 with 600); the Dn lines get the same values again.
                if (connerType != 0)
                {
                    lFoldUp = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], sh1 + m_HL[i * 2] + sl1);
                    lFoldDn = AcadAssist.GetOffsetLineToLeft(pm.pillar[i], sh1 + m_HL[i * 2] + m_FL[i * 2]);
                    lBackFoldDn = AcadAssist.GetOffsetLineToLeft(pm.pillar[i + 1], -sh2 - m_HL[i * 2 + 1] - m_FL[i * 2 + 1]);
                    lBackFoldUp = AcadAssist.GetOffsetLineToLeft(pm.pillar[i + 1], -sh2 - m_HL[i * 2 + 1] - sl2);
                }
                #endregion
                // One strip per pair of neighbouring centre lines; the default four centre lines
                // give three strips.
                for (int iCurve = 0; iCurve < pm.center.Count - 1; iCurve++)
                {
                    double m_alLong = m_bf;
                    double m_alShort = m_zf;
                    double m_dLong1 = m_abf[i * 2];
                    double m_dLong2 = m_abf[i * 2 + 1];
                    double m_dShort1 = m_azf[i * 2];
                    double m_dShort2 = m_azf[i * 2 + 1];
                    // Outermost sides use the full m_bf and m_abf values; interior sides use half
                    // of m_zf and m_azf. With the defaults strip 0 gets 550 on its outer side and
                    // 275 on its inner side.
                    double _OffLong = iCurve == 0 ? m_alLong : m_alShort * 0.5;
                    double _OffLongLow1 = iCurve == 0 ? m_dLong1 : m_dShort1 * 0.5;
                    double _OffLongLow2 = iCurve == 0 ? m_dLong2 : m_dShort2 * 0.5;
                    double _OffShort = iCurve == pm.center.Count - 2 ? m_alLong : m_alShort * 0.5;
                    double _OffShortLow1 = iCurve == pm.center.Count - 2 ? m_dLong1 : m_dShort1 * 0.5;
                    double _OffShortLow2 = iCurve == pm.center.Count - 2 ? m_dLong2 : m_dShort2 * 0.5;
                    // The Plus curves offset the lower-index centre line and the Min curves the
                    // higher-index one, with opposite signs, so each pair are the two long edges
                    // of the strip; the 1, 2 and 3 variants meet the fold, front-up and back-up
                    // lines.
                    Curve curvePlus1 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve], -_OffLong);
                    Curve curvePlus2 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve], -_OffLongLow1);
                    Curve curvePlus3 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve], -_OffLongLow2);
                    Curve curveMin1 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve + 1], _OffShort);
                    Curve curveMin2 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve + 1], _OffShortLow1);
                    Curve curveMin3 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve + 1], _OffShortLow2);

                    // With the lower edges on, the outer edge of the first strip is measured from
                    // downSideCurve1 instead of the centre line, using this span's pair of
                    // DnOffadd1 entries.
                    if (this.isDrawDownPM && this.DnOffadd1.Length == this.m_HL.Length && iCurve == 0)
                    {
                        double off1 = this.DnOffadd1[i * 2];
                        double off2 = this.DnOffadd1[i * 2 + 1];

                        curvePlus1 = AcadAssist.GetOffsetCurveToRight(downSideCurve1, -this.DnOff1);
                        curvePlus2 = AcadAssist.GetOffsetCurveToRight(downSideCurve1, -off1);
                        curvePlus3 = AcadAssist.GetOffsetCurveToRight(downSideCurve1, -off2);
                    }
                    // Matching override for the last strip against downSideCurve2, with DnOffadd2
                    // and DnOff2.
                    if (this.isDrawDownPM && this.DnOffadd2.Length == this.m_HL.Length && iCurve == pm.center.Count - 2)
                    {
                        double off1 = this.DnOffadd2[i * 2];
                        double off2 = this.DnOffadd2[i * 2 + 1];

                        curveMin2 = AcadAssist.GetOffsetCurveToRight(downSideCurve2, off1);
                        curveMin3 = AcadAssist.GetOffsetCurveToRight(downSideCurve2, off2);
                        curveMin1 = AcadAssist.GetOffsetCurveToRight(downSideCurve2, this.DnOff2);
                    }

                    // Corner limit: m_bfConner on the outermost strip sides and m_zfConner inside;
                    // the "4" curves sit that far further into the strip.
                    double _down1 = iCurve == 0 ? pm.m_bfConner : pm.m_zfConner;
                    double _down2 = iCurve == pm.center.Count - 2 ? pm.m_bfConner : pm.m_zfConner;

                    Curve curvePlus4 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve], -_OffLong - _down1);
                    Curve curveMin4 = AcadAssist.GetOffsetCurveToRight(pm.center[iCurve + 1], _OffShort + _down2);

                    // When the lower edges are on, the outer corner curves follow the lower edge
                    // curves as well.
                    if (this.isDrawDownPM && iCurve == 0)
                    {
                        curvePlus4 = AcadAssist.GetOffsetCurveToRight(downSideCurve1, -this.DnOff1 - _down1);
                    }
                    if (this.isDrawDownPM && iCurve == pm.center.Count - 2)
                    {
                        curveMin4 = AcadAssist.GetOffsetCurveToRight(downSideCurve2, this.DnOff2 + _down2);
                    }



                    // The corner points of the strip: 11/12 on the front-up line, 21/22 on the
                    // front-fold line, 31/32 on the back-up line, 41/42 on the back-fold line; the
                    // first digit of each 1/2 pair is the Plus side and the second the Min side.
                    Point3d pt11 = AcadAssist.GetIntersectionPoint(lFoldUp, curvePlus2);
                    Point3d pt12 = AcadAssist.GetIntersectionPoint(lFoldUp, curveMin2);
                    Point3d pt21 = AcadAssist.GetIntersectionPoint(lFoldDn, curvePlus1);
                    Point3d pt22 = AcadAssist.GetIntersectionPoint(lFoldDn, curveMin1);
                    Point3d pt31 = AcadAssist.GetIntersectionPoint(lBackFoldUp, curvePlus3);
                    Point3d pt32 = AcadAssist.GetIntersectionPoint(lBackFoldUp, curveMin3);
                    Point3d pt41 = AcadAssist.GetIntersectionPoint(lBackFoldDn, curvePlus1);
                    Point3d pt42 = AcadAssist.GetIntersectionPoint(lBackFoldDn, curveMin1);


                    // Where the corner curves cross the fold lines; these end the short segments
                    // and the corner curve outline.
                    Point3d cPtL1 = AcadAssist.GetIntersectionPoint(lFoldDn, curvePlus4);
                    Point3d cPtL2 = AcadAssist.GetIntersectionPoint(lFoldDn, curveMin4);
                    Point3d cPtU1 = AcadAssist.GetIntersectionPoint(lBackFoldDn, curvePlus4);
                    Point3d cPtU2 = AcadAssist.GetIntersectionPoint(lBackFoldDn, curveMin4);

                    if (pm.isPMLineConnect)
                    {
                        block.AddLine(pt21, pt22, CommonLayer.gz2layer);
                        block.AddLine(pt41, pt42, CommonLayer.gz2layer);
                    }
                    else
                    {
                        block.AddLine(pt21, cPtL1, CommonLayer.gz2layer);
                        block.AddLine(pt22, cPtL2, CommonLayer.gz2layer);
                        block.AddLine(pt41, cPtU1, CommonLayer.gz2layer);
                        block.AddLine(pt42, cPtU2, CommonLayer.gz2layer);
                    }
                    //画左侧三角形
                    Point3d pDu1 = new Point3d();
                    Point3d pDd1 = new Point3d();
                    // Flips the side toward which the triangle tips are pushed when connerType is
                    // non-zero.
                    int xFromLeftToRight = pm.connerType == 0 ? 1 : -1;
                    // Plain layout: a triangle at the strip end, whose tip points pDu1 and pDd1
                    // come from XOffsetLinesToRight, with lines from the front-up corners down to
                    // the fold line and from the tips down to the corner curves.
                    if (!pm.isFubanHaveSameB || lFoldXuanBiFront == null)
                    {
                        pDu1 = AcadAssist.XOffsetLinesToRight(pt11, pt12, pt11, pt21, xFromLeftToRight * sl1, -_down1);
                        pDd1 = AcadAssist.XOffsetLinesToRight(pt11, pt12, pt12, pt22, xFromLeftToRight * sl1, _down2);

                        block.AddLine(pt11, pt12, CommonLayer.gz2layer);
                        block.AddLine(pDu1, pDd1, CommonLayer.gz2layer);
                        block.AddLine(pDu1, pt11, CommonLayer.gz2layer);
                        block.AddLine(pDd1, pt12, CommonLayer.gz2layer);

                        block.AddLine(pt11, pt21, CommonLayer.gz2layer);
                        block.AddLine(pt12, pt22, CommonLayer.gz2layer);
                        block.AddLine(pDu1, cPtL1, CommonLayer.gz2layer);
                        block.AddLine(pDd1, cPtL2, CommonLayer.gz2layer);
                    }
                    else
                    {
                        //新图纸 复板等宽
                        Point3d pflu = AcadAssist.GetIntersectionPoint(lFoldXuanBiFront, curvePlus2);
                        Point3d pfld = AcadAssist.GetIntersectionPoint(lFoldXuanBiFront, curveMin2);
                        pDu1 = AcadAssist.XOffsetLinesToRight(pt11, pt12, pt11, pflu, xFromLeftToRight * sl1, -_down1);
                        pDd1 = AcadAssist.XOffsetLinesToRight(pt11, pt12, pt12, pfld, xFromLeftToRight * sl1, _down2);

                        // Brace layout: the outer ends pFlu1 and pFld1 are the brace points
                        // shifted by the same vector as from the fold corner to its corner-curve
                        // point, so the brace outline runs parallel to the plain one.
                        Point3d pFlu1 = pflu + pt21.GetVectorTo(cPtL1);
                        Point3d pFld1 = pfld + pt22.GetVectorTo(cPtL2);

                        block.AddLine(pt11, pt12, CommonLayer.gz2layer);
                        block.AddLine(pDu1, pDd1, CommonLayer.gz2layer);
                        block.AddLine(pDu1, pt11, CommonLayer.gz2layer);
                        block.AddLine(pDd1, pt12, CommonLayer.gz2layer);

                        block.AddLine(pt11, pflu, CommonLayer.gz2layer);
                        block.AddLine(pt12, pfld, CommonLayer.gz2layer);

                        block.AddLine(pt21, pflu, CommonLayer.gz2layer);//下三角
                        block.AddLine(pt22, pfld, CommonLayer.gz2layer);

                        block.AddLine(pDu1, pFlu1, CommonLayer.gz2layer);
                        block.AddLine(pDd1, pFld1, CommonLayer.gz2layer);

                        block.AddLine(cPtL1, pFlu1, CommonLayer.gz2layer);
                        block.AddLine(cPtL2, pFld1, CommonLayer.gz2layer);

                        // Mirrors isPMLineConnect for the brace line: one line across the strip,
                        // or two short drops.
                        if (pm.isPMLineConnect)
                        {
                            block.AddLine(pflu, pfld, CommonLayer.gz2layer);
                        }
                        else
                        {
                            block.AddLine(pflu, pFlu1, CommonLayer.gz2layer);
                            block.AddLine(pfld, pFld1, CommonLayer.gz2layer);
                        }
                    }
                    //右侧三角形
                    Point3d pDu2 = new Point3d();
                    Point3d pDd2 = new Point3d();
                    // Back end of the strip, the same two layouts as the front end; the sign of
                    // the triangle offset and of the corner limits is reversed so that the
                    // triangle points back into the span.
                    if (!pm.isFubanHaveSameB || lFoldXuanBiBack == null)
                    {
                        pDu2 = AcadAssist.XOffsetLinesToRight(pt31, pt32, pt31, pt41, xFromLeftToRight * -1 * sl2, _down1);
                        pDd2 = AcadAssist.XOffsetLinesToRight(pt31, pt32, pt32, pt42, xFromLeftToRight * -1 * sl2, -_down2);
                        block.AddLine(pt31, pt32, CommonLayer.gz2layer);
                        block.AddLine(pDu2, pDd2, CommonLayer.gz2layer);
                        block.AddLine(pDu2, pt31, CommonLayer.gz2layer);
                        block.AddLine(pDd2, pt32, CommonLayer.gz2layer);
                        block.AddLine(pt31, pt41, CommonLayer.gz2layer);
                        block.AddLine(pt32, pt42, CommonLayer.gz2layer);
                        block.AddLine(pDu2, cPtU1, CommonLayer.gz2layer);
                        block.AddLine(pDd2, cPtU2, CommonLayer.gz2layer);
                    }
                    else
                    {
                        //新图纸 复板等宽
                        Point3d pfru = AcadAssist.GetIntersectionPoint(lFoldXuanBiBack, curvePlus3);
                        Point3d pfrd = AcadAssist.GetIntersectionPoint(lFoldXuanBiBack, curveMin3);
                        pDu2 = AcadAssist.XOffsetLinesToRight(pt31, pt32, pt31, pfru, xFromLeftToRight * -1 * sl2, _down1);
                        pDd2 = AcadAssist.XOffsetLinesToRight(pt31, pt32, pt32, pfrd, xFromLeftToRight * -1 * sl2, -_down2);

                        Point3d pFru1 = pfru + pt41.GetVectorTo(cPtU1);
                        Point3d pFrd1 = pfrd + pt42.GetVectorTo(cPtU2);

                        block.AddLine(pt31, pt32, CommonLayer.gz2layer);
                        block.AddLine(pDu2, pDd2, CommonLayer.gz2layer);
                        block.AddLine(pDu2, pt31, CommonLayer.gz2layer);
                        block.AddLine(pDd2, pt32, CommonLayer.gz2layer);

                        block.AddLine(pt31, pfru, CommonLayer.gz2layer);
                        block.AddLine(pt32, pfrd, CommonLayer.gz2layer);

                        block.AddLine(pt41, pfru, CommonLayer.gz2layer);//下三角
                        block.AddLine(pt42, pfrd, CommonLayer.gz2layer);

                        block.AddLine(pDu2, pFru1, CommonLayer.gz2layer);
                        block.AddLine(pDd2, pFrd1, CommonLayer.gz2layer);

                        block.AddLine(cPtU1, pFru1, CommonLayer.gz2layer);
                        block.AddLine(cPtU2, pFrd1, CommonLayer.gz2layer);

                        if (pm.isPMLineConnect)
                        {
                            block.AddLine(pfru, pfrd, CommonLayer.gz2layer);
                        }
                        else
                        {
                            block.AddLine(pfru, pFru1, CommonLayer.gz2layer);
                            block.AddLine(pfrd, pFrd1, CommonLayer.gz2layer);
                        }
                    }

                    // The long strip edges and corner curves are cut between the two fold lines
                    // before they are drawn, so they meet the cross lines drawn above.
                    curvePlus1 = AcadAssist.CurveToBorder(curvePlus1, lFoldDn, lBackFoldDn);
                    curveMin1 = AcadAssist.CurveToBorder(curveMin1, lFoldDn, lBackFoldDn);
                    curvePlus1.Layer = CommonLayer.gz2layer;
                    curveMin1.Layer = CommonLayer.gz2layer;
                    block.AddCurve(curvePlus1);
                    block.AddCurve(curveMin1);

                    curvePlus4 = AcadAssist.CurveToBorder(curvePlus4, lFoldDn, lBackFoldDn);
                    curveMin4 = AcadAssist.CurveToBorder(curveMin4, lFoldDn, lBackFoldDn);
                    curvePlus4.Layer = CommonLayer.gz2layer;
                    curveMin4.Layer = CommonLayer.gz2layer;
                    block.AddCurve(curvePlus4);
                    block.AddCurve(curveMin4);

                    //记录点位，添加尺寸线
                    shuChi1.Add(pt11);
                    // Front and back corner points, one pair per strip, collected for the
                    // continuous dimension across the span ends.
                    shuChi1.Add(pt12);
                    shuChi2.Add(pt31);
                    shuChi2.Add(pt32);

                    lddmian.Add(curvePlus1);
                    lddmian.Add(curveMin1);
                    lddmian.Add(curvePlus4);
                    lddmian.Add(curveMin4);
                    // The lower edge curves are added once per strip, so with several strips they
                    // appear more than once in the section list.
                    if (this.isDrawDownPM)
                    {
                        lddmian.Add(downSideCurve1);
                        lddmian.Add(downSideCurve2);
                    }

                    //绘制泄水孔
                    if (!this.IsDrawStruct && this.isDrawXSK)
                    {
                        // Default holes sit at the ends of the outer corner curves, moved half a
                        // diameter in X and Y; the move is along the axes, not along the curve.
                        Point3d p1 = new Point3d(curvePlus4.StartPoint.X + this.xskD * 0.5, curvePlus4.StartPoint.Y + this.xskD * 0.5, 0);
                        Point3d p2 = new Point3d(curveMin4.StartPoint.X + this.xskD * 0.5, curveMin4.StartPoint.Y - this.xskD * 0.5, 0);

                        Point3d p3 = new Point3d(curvePlus4.EndPoint.X - this.xskD * 0.5, curvePlus4.EndPoint.Y + this.xskD * 0.5, 0);
                        Point3d p4 = new Point3d(curveMin4.EndPoint.X - this.xskD * 0.5, curveMin4.EndPoint.Y - this.xskD * 0.5, 0);

                        // Inner holes move onto the triangle closing lines: a first span moves
                        // only its back holes, a last span only its front holes, and middle spans
                        // both. A single span takes the first-span branch.
                        if (!this.isXSKmid)
                        {
                            if (i == 0)
                            {
                                p3 = AcadAssist.GetIntersectionPoint(pDu2, cPtU1, pt31, pt32);
                                p4 = AcadAssist.GetIntersectionPoint(pDd2, cPtU2, pt31, pt32);
                                p3 = new Point3d(p3.X - this.xskD * 0.5, p3.Y + this.xskD * 0.5, 0);
                                p4 = new Point3d(p4.X - this.xskD * 0.5, p4.Y - this.xskD * 0.5, 0);

                            }
                            else if (i == pm.pillar.Count - 2)
                            {
                                p1 = AcadAssist.GetIntersectionPoint(pDu1, cPtL1, pt11, pt12);
                                p2 = AcadAssist.GetIntersectionPoint(pDd1, cPtL2, pt11, pt12);
                                p1 = new Point3d(p1.X + this.xskD * 0.5, p1.Y + this.xskD * 0.5, 0);
                                p2 = new Point3d(p2.X + this.xskD * 0.5, p2.Y - this.xskD * 0.5, 0);
                            }
                            else
                            {
                                p1 = AcadAssist.GetIntersectionPoint(pDu1, cPtL1, pt11, pt12);
                                p2 = AcadAssist.GetIntersectionPoint(pDd1, cPtL2, pt11, pt12);
                                p3 = AcadAssist.GetIntersectionPoint(pDu2, cPtU1, pt31, pt32);
                                p4 = AcadAssist.GetIntersectionPoint(pDd2, cPtU2, pt31, pt32);
                                p1 = new Point3d(p1.X + this.xskD * 0.5, p1.Y + this.xskD * 0.5, 0);
                                p2 = new Point3d(p2.X + this.xskD * 0.5, p2.Y - this.xskD * 0.5, 0);
                                p3 = new Point3d(p3.X - this.xskD * 0.5, p3.Y + this.xskD * 0.5, 0);
                                p4 = new Point3d(p4.X - this.xskD * 0.5, p4.Y - this.xskD * 0.5, 0);
                            }
                        }
                        // Four holes of diameter xskD per strip, on gz3layer.
                        block.AddCircle(p1, this.xskD * 0.5, CommonLayer.gz3layer);
                        block.AddCircle(p2, this.xskD * 0.5, CommonLayer.gz3layer);
                        block.AddCircle(p3, this.xskD * 0.5, CommonLayer.gz3layer);
                        block.AddCircle(p4, this.xskD * 0.5, CommonLayer.gz3layer);

                        double dst1 = p1.DistanceTo(p2);

                        // Each pair of holes gets a leader to a point 5 × BlockScale beside their
                        // midpoint: on the front side the point is moved against the turned
                        // vector, and on the back side along it.
                        Point3d pM1 = AcadAssist.Mid(p1, p2);
                        Vector3d p21 = p1.GetVectorTo(p2);
                        p21 = p21.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                        p21 = p21.GetNormal();
                        Point3d pM2 = pM1 - p21.MultiplyBy(5 * block.style.BlockScale);

                        Point3d pM3 = AcadAssist.Mid(p3, p4);
                        Vector3d p43 = p3.GetVectorTo(p4);
                        p43 = p43.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                        p43 = p43.GetNormal();
                        Point3d pM4 = pM3 + p43.MultiplyBy(5 * block.style.BlockScale);

                        block.AddLine(p1, pM2, CommonLayer.dimlayer);
                        block.AddLine(p2, pM2, CommonLayer.dimlayer);

                        block.AddLine(p3, pM4, CommonLayer.dimlayer);
                        block.AddLine(p4, pM4, CommonLayer.dimlayer);

                        // "%%c" is the AutoCAD diameter control code, so the label shows the
                        // diameter and the text.
                        block.AddTextDimAngle(pM2, "%%c" + this.xskD.ToString() + "泄水孔", 0, 1, 0);
                        block.AddTextDimAngle(pM4, "%%c" + this.xskD.ToString() + "泄水孔", 180, 1, 180);
                    }
                }


                // Dimensions are drawn only when IsDrawStruct is false.
                if (!IsDrawStruct)
                {
                    Point3d? p = AcadAssist.GetIntersectionPoint(d, lFoldUp);
                    p = AcadAssist.GetIntersectionPoint(u, lFoldUp);
                    // The beam edges and the offset edge curves are added as dimension targets:
                    // the lower ones at the front of the list, the upper ones at the end.
                    shuChi1.Insert(0, (Point3d)AcadAssist.GetIntersectionPoint(d, lFoldUp));
                    shuChi1.Insert(1, (Point3d)AcadAssist.GetIntersectionPoint(cClone2, lFoldUp));
                    shuChi1.Add((Point3d)AcadAssist.GetIntersectionPoint(cClone1, lFoldUp));
                    shuChi1.Add((Point3d)AcadAssist.GetIntersectionPoint(u, lFoldUp));
                    // Sorting by Y puts the points in order across the beam before the continuous
                    // dimension is built.
                    shuChi1.Sort(new CompairPoint3dY());
                    // The first span pushes its front dimension out by m_HL[0] + 8 × BlockScale;
                    // other spans use -8 × BlockScale.
                    double uj1 = i == 0 ? m_HL[0] + 8 * block.style.BlockScale : -8 * block.style.BlockScale;
                    block.AddDimContinueAlign(shuChi1, uj1);

                    if (i == 0)
                    {
                        // Overall beam width at the first pillar, placed 16 × BlockScale off; the
                        // last span adds the same at the last pillar on the other side.
                        Point3d pp1 = AcadAssist.GetIntersectionPoint(pm.beamSideUp, pm.pillar[i]);
                        Point3d pp2 = AcadAssist.GetIntersectionPoint(pm.beamSideDn, pm.pillar[i]);

                        block.AddDimAligned(pp1, pp2, -16 * block.style.BlockScale);
                    }

                    p = AcadAssist.GetIntersectionPoint(d, lBackFoldUp);
                    p = AcadAssist.GetIntersectionPoint(u, lBackFoldUp);
                    shuChi2.Insert(0, (Point3d)AcadAssist.GetIntersectionPoint(d, lBackFoldUp));
                    shuChi2.Insert(1, (Point3d)AcadAssist.GetIntersectionPoint(cClone2, lBackFoldUp));
                    shuChi2.Add((Point3d)AcadAssist.GetIntersectionPoint(cClone1, lBackFoldUp));
                    shuChi2.Add((Point3d)AcadAssist.GetIntersectionPoint(u, lBackFoldUp));
                    shuChi2.Sort(new CompairPoint3dY());
                    // The last span pushes its back dimension out by the last m_HL entry; other
                    // spans use +8 × BlockScale.
                    double uj2 = i == pm.pillar.Count - 2 ? -m_HL[m_HL.Length - 1] - 8 * block.style.BlockScale : 8 * block.style.BlockScale;
                    block.AddDimContinueAlign(shuChi2, uj2);

                    if (i == pm.pillar.Count - 2)
                    {
                        Point3d pp1 = AcadAssist.GetIntersectionPoint(pm.beamSideUp, pm.pillar[i + 1]);
                        Point3d pp2 = AcadAssist.GetIntersectionPoint(pm.beamSideDn, pm.pillar[i + 1]);

                        block.AddDimAligned(pp1, pp2, 16 * block.style.BlockScale);
                    }

                    // The lists are cleared after each span so the next span starts a fresh
                    // dimension.
                    shuChi1.Clear();
                    shuChi2.Clear();

                    // The mid-span section crosses the beam edges, the offset edge curves and
                    // every strip curve recorded in this span.
                    lddmian.Insert(0, d);
                    lddmian.Insert(1, cClone2);
                    lddmian.Add(cClone1);
                    lddmian.Add(u);


                    // Clear middle length of the span: span length minus both end beam and fold
                    // lengths. With the defaults, 30000 - (1000 + 4000 + 1000 + 4000) = 20000.
                    double dimSpan = l2[i] - (m_HL[i * 2] + m_FL[i * 2] + m_HL[i * 2 + 1] + m_FL[i * 2 + 1]);
                    // The section is placed near the middle of the clear part, at a station
                    // measured from the road start plus zhdx, the summed length of the earlier
                    // spans.
                    Point3d ptL2 = c.GetPointAtDist(zhdx + m_FL[i] + m_HL[i * 2] + dimSpan * 0.5);
                    Vector3d dr = c.GetFirstDerivative(ptL2);
                    dr = dr.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                    Xline pdX = new Xline();
                    pdX.BasePoint = ptL2;
                    pdX.UnitDir = dr;
                    List<Point3d> pdmian = new List<Point3d>();
                    for (int j = 0; j < lddmian.Count; j++)
                    {
                        // A curve shorter than 1 has no usable direction, so its start point
                        // stands in for the intersection.
                        if (lddmian[j].StartPoint.DistanceTo(lddmian[j].EndPoint) < 1)
                        {
                            pdmian.Add(lddmian[j].StartPoint);
                        }
                        else
                        {
                            pdmian.Add((Point3d)AcadAssist.GetIntersectionPoint(pdX, lddmian[j]));
                        }
                    }

                    CompairPoint3dY CmpY = new CompairPoint3dY();
                    pdmian.Sort(CmpY);
                    // The section crossings are sorted across the beam and dimensioned
                    // continuously at DimFirstLayer.
                    block.AddDimContinueAlign(pdmian, block.style.DimFirstLayer);

                    //清空列表
                    lddmian.Clear();
                    //累积桩号
                    zhdx += l2[i];
                }
            }
            // After all spans: bearing marks per pillar, then the length dimensions and the title.
            if (!IsDrawStruct)
            {
                //有支座的地方绘制支座定位尺寸线
                string[] sp = this.strZZPosition.Split(new string[] { ";" }, StringSplitOptions.None);

                int min = Math.Min(sp.Length, pm.pillar.Count);
                for (int i = 0; i < min; i++)
                {
                    // The end pillars' bearing lines are moved 500 into the beam (first by -500,
                    // last group by +500, both passed negated), and interior pillars stay on the
                    // pillar line.
                    double xDimMovForBean = 0;
                    if (i == 0)
                    {
                        xDimMovForBean = -500;
                    }
                    else if (i == sp.Length - 1)
                    {
                        xDimMovForBean = 500;
                    }
                    Line lPillar = (Line)AcadAssist.GetOffsetCurveToLeft(pm.pillar[i], -xDimMovForBean);
                    Point3d pOnRoad = AcadAssist.GetIntersectionPoint(c, lPillar);
                    // v2 runs along the pillar, so bearing offsets are measured across the road;
                    // ang is the turned direction, used to rotate the bearing symbols.
                    Vector3d v2 = lPillar.GetFirstDerivative(pOnRoad).GetNormal();
                    Vector3d v3 = v2.RotateBy(-Math.PI * 0.5, Vector3d.ZAxis);
                    double ang = v3.AngleOnPlane(pm.pillar[i].GetPlane());

                    // Each parsed value places one bearing: an 800 × 800 square, a 1000 cross and
                    // a "支座中心线" label, added to the dimension chain after the road crossing.
                    List<double> lzz = CalveFen.ParseString.ParaseToDouble(sp[i]);
                    List<Point3d> ps = new List<Point3d>();
                    ps.Add(pOnRoad);
                    for (int j = 0; j < lzz.Count; j++)
                    {
                        Point3d pt = pOnRoad + v2.MultiplyBy(lzz[j]);
                        block.AddCenterSquare(pt, 800, 800, ang, CommonLayer.gz2layer);
                        block.AddCrossLine(pt, 1000, 1000, ang, CommonLayer.gz2layer);
                        block.AddTextDim(pt, "支座中心线", 1);
                        ps.Add(pt);
                    }
                    // At the first and last group a line is drawn across the beam along the moved
                    // pillar line, marking the bearing line.
                    if (i == 0 || i == sp.Length - 1)
                    {
                        Point3d pt1 = AcadAssist.GetIntersectionPoint(lPillar, u);
                        Point3d pt2 = AcadAssist.GetIntersectionPoint(lPillar, d);
                        block.AddLine(pt1, pt2, CommonLayer.cenlayer);
                    }

                    ps.Sort(new CompairPoint3dY());
                    // The last pillar's bearing dimension sits on the positive side and all the
                    // others on the negative side.
                    block.AddDimContinueAlign(ps, (int)(i == min - 1 ? 1 : -1) * block.style.DimFirstLayer);
                }

                // Span lengths without the end gaps: with the defaults [29960, 30000, 29960].
                List<double> l3a = new List<double>(l2);
                l3a[0] -= m_Si;
                l3a[l3a.Count - 1] -= m_Sj;

                // Five segments per span: front beam, front fold, clear middle, back fold, back
                // beam; for the first default span that is 1000, 4000, 19960, 4000, 1000.
                List<double> l3b = new List<double>();
                for (int i = 0; i < l2.Count; i++)
                {
                    l3b.Add(m_HL[i * 2]);
                    l3b.Add(m_FL[i * 2]);
                    l3b.Add(l3a[i] - m_HL[i * 2] - m_HL[i * 2 + 1] - m_FL[i * 2] - m_FL[i * 2 + 1]);
                    l3b.Add(m_FL[i * 2 + 1]);
                    l3b.Add(m_HL[i * 2 + 1]);
                }

                // Full chain including the end gaps: [40, 29960, 30000, 29960, 40].
                List<double> l3 = new List<double>(l3a);
                l3.Insert(0, m_Si);
                l3.Add(m_Sj);
                // A straight road gets horizontal dimension chains above the upper edge; a curved
                // road gets chains along the road and per-span chains along both edges.
                if (AcadAssist.IsCurveLine(this.roadCenter))
                {
                    Point3d xpr = AcadAssist.GetIntersectionPoint(u, lFront);
                    Point3d xpr1 = AcadAssist.GetIntersectionPoint(u, lBack);
                    Point3d basexp = new Point3d(xpr.X - 0, xpr.Y + 2 * block.style.DimFirstLayer, 0);
                    block.AddDimContinueHori(basexp, block.style.DimSecondLayer, l3b.ToArray());
                    // The overall chain starts m_Si before the beam start, so its first segment is
                    // the end gap.
                    block.AddDimContinueHori(new Point3d(basexp.X - m_Si, basexp.Y, 0), block.style.DimForthLayer, l3.ToArray());
                }
                else
                {
                    Point3d xpr = AcadAssist.GetIntersectionPoint(pm.roadCenter, lFront);
                    Point3d xpr1 = pm.roadCenter.StartPoint;
                    block.AddDimCurve(c, xpr, block.style.DimFirstLayer, l3b);

                    block.AddDimCurve(c, xpr1, block.style.DimSecondLayer, l3);
                    // Border list for the per-span edge dimensions: the interior pillars, with the
                    // beam ends lFront and lBack in place of the first and last pillar.
                    List<Line> pm2 = new List<Line>(pm.pillar);
                    pm2.RemoveAt(0);
                    pm2.RemoveAt(pm2.Count - 1);
                    pm2.Insert(0, lFront);
                    pm2.Add(lBack);

                    for (int i = 0; i < pm.pillar.Count - 1; i++)
                    {
                        Point3d f1 = AcadAssist.GetIntersectionPoint(u, pm2[i]);
                        Point3d f2 = AcadAssist.GetIntersectionPoint(u, pm2[i + 1]);
                        block.AddDimCurve(u, f1, f2, block.style.DimForthLayer);

                        Point3d f3 = AcadAssist.GetIntersectionPoint(d, pm2[i]);
                        Point3d f4 = AcadAssist.GetIntersectionPoint(d, pm2[i + 1]);
                        block.AddDimCurve(d, f3, f4, -block.style.DimForthLayer);

                        // Perpendiculars at each span end carry the m_HL and m_FL chain; the back
                        // end is turned the other way so that both chains point into the span.
                        Vector3d v11 = f1.GetVectorTo(f3).GetNormal();
                        Vector3d v21 = v11.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
                        Vector3d v12 = f2.GetVectorTo(f4).GetNormal();
                        Vector3d v22 = v12.RotateBy(-Math.PI * 0.5, Vector3d.ZAxis);

                        block.AddDimContinue(f1, v21, new double[] { m_HL[i * 2], m_FL[i * 2] }, block.style.DimSecondLayer);

                        block.AddDimContinue(f2, v22, new double[] { m_HL[i * 2 + 1], m_FL[i * 2 + 1] }, -block.style.DimSecondLayer);
                    }
                }


                // The "顶平面" title sits 6 × DimFirstLayer below the middle of the clipped lower
                // beam edge.
                double l9 = beamDn.GetDistAtPoint(beamDn.EndPoint);
                Point3d l9pt = beamDn.GetPointAtDist(l9 * 0.5);
                block.AddTitle(new Point3d(l9pt.X, l9pt.Y - 6 * block.style.DimFirstLayer, 0), "顶平面");
            }

        }
        #endregion

        #region GetPmTopCenter 获得桥墩的所有顶标高线
        /// <summary>
        /// 获得桥墩的所有顶标高线
        /// </summary>
        /// <returns></returns>
        internal List<Curve> GetPmTopCenter()
        {
            // Copies of the centre lines, so callers can cut or move them without changing this
            // object.
            List<Curve> l = new List<Curve>();
            for (int i = 0; i < this.center.Count; i++)
            {
                l.Add(AcadAssist.CloneCurve(this.center[i]));
            }
            return l;
        }
        #endregion
        #region GetPmDownCenter 获得桥墩的所有底标高线
        /// <summary>
        /// 获得桥墩的所有底标高线
        /// </summary>
        /// <returns></returns>
        internal List<Curve> GetPmDownCenter()
        {
            // Centre lines with the first and last entries replaced by the unclipped lower edge
            // curves (lower one first, upper one last); the interior centre lines are copied as
            // they are, so the count stays center.Count when there are at least two centre lines.
            List<Polyline> l = this.GetDownSideCurve(false);
            List<Curve> l1 = new List<Curve>();
            l1.Add(AcadAssist.CloneCurve(l[0]));
            for (int i = 1; i < this.center.Count-1; i++)
            {
                l1.Add(AcadAssist.CloneCurve(this.center[i]));
            }
            l1.Add(AcadAssist.CloneCurve(l[1]));
            return l1;
        }
        #endregion
    }
    #endregion


}
