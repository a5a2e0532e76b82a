/*
 * Draws a plan of a bridge span between two pier lines from user-picked geometry: a centre curve,
 * two edge curves, two pier lines and optional web and cross lines. Draw rotates clones of the
 * picked entities about the centre-curve/pier-1 intersection so the chord between the two pier
 * intersections lies along X, and orients them left to right and bottom to top. It then draws the
 * pier and centre lines, clips the slab outline between offset pier lines, and splits the width
 * into strips: evenly, evenly with mean-width correction, or from stored lines. Each strip goes to
 * a per-girder object, and the webs are hatched. DimBuban and XuanBiWidth add the length and width
 * dimensions, and the block is rotated and moved so the pier-1 intersection lands at the origin.
 * The public fields are settings that only Draw and its helpers read, and all five user_ entities
 * must be set before Draw is called.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;

namespace GARMERIO
{
    /// <summary>
    /// Holds the picked entities and drawing settings; Draw works only on clones of the user_
    /// entities, so the caller's geometry is not moved by drawing.
    /// </summary>
    internal class BeamBoxBlock : BaseBlock
    {
        //3-1 初始设置3
        internal Curve user_curveZX = null, user_cvBoardUp = null, user_cvBoardDn = null;
        /// <summary>
        /// After rotation each pier line is reversed if needed so its start is its lower end; the
        /// perpendicular width dimensions depend on that direction.
        /// </summary>
        internal Line user_pierline1 = null, user_pierline2 = null;
        /// <summary>
        /// 5-1 底层数据5
        /// </summary>
        internal List<Line> user_storedCLines = new List<Line>(),user_hgbLines=new List<Line>();
        /// <summary>
        /// 1-1 各类宽度设置
        /// </summary>
        internal int m_drawScale = 1, m_hgbCount = 1;
        internal double m_glWidth1 = 0.04, m_glWidth2 = 0.04;
        /// <summary>
        /// Web width: each web centre line gets edges at plus and minus half of it, and it also
        /// serves as the segment length in the strip-count calculation.
        /// </summary>
        internal double m_initWone = 2.4;
        internal double m_initWsideO = 1.6;
        internal double m_initWsideI = 1.2;
        /// <summary>
        /// Passed as the gap term to CalBeamCountCombineSjf together with the web width.
        /// </summary>
        internal double m_initWsjf = 0.6;
        /// <summary>
        /// The LS/RS pair offsets the outer-outline chord (negated) and the LX/RX pair offsets the
        /// inner-outline chord; the L value fixes the start end and the R value the end end of the
        /// resulting side line.
        /// </summary>
        internal double m_initWsideLS = 1.6;
        internal double m_initWsideLX = 1.6;
        internal double m_initWsideRS = 1.6;
        internal double m_initWsideRX = 1.6;
        /// <summary>
        /// 1-2标注控制
        /// </summary>
        internal double dimSideOffset = 4, dimUpDownOffset = 2;
        /// <summary>
        /// 1-3别墅工程
        /// </summary>
        internal bool isDrawBeam = false;
        /// <summary>
        /// Selects the DimBuban branch: false projects onto a perpendicular through the extended
        /// reference line, true projects onto lines offset from the two slab boundaries.
        /// </summary>
        internal bool isDimItalia = false;
        /// <summary>
        /// True builds one cross line between the midpoints of the inner and outer outline chords;
        /// false uses the user_hgbLines clones.
        /// </summary>
        internal bool isUserhgbCount = true;
        /// <summary>
        /// Only read when useTextOffset is false; re-spaces the webs so that strip widths move
        /// toward their mean.
        /// </summary>
        internal bool isAdjustSJFW = true;

        /// <summary>
        /// 1-4虚实边设置
        /// </summary>
        internal int structType = 0;
        /// <summary>
        /// Target short-segment length (times m_drawScale) handed to KXBMath.BJ4 when splitting the
        /// cantilever chord for width labels.
        /// </summary>
        internal double shortLineDist = 2;
        /// <summary>
        /// 1-6立面表达方式控制
        /// </summary>
        internal bool drawStartLine = false;
        /// <summary>
        /// Chooses the final rotation: true turns the drawing so the line between the boundary
        /// midpoints is horizontal, false restores the picked orientation.
        /// </summary>
        internal bool drawHorizon = true;
        /// <summary>
        /// False skips the cantilever width dimensions and removes the whole dimension and
        /// centre-line layers once drawing is done.
        /// </summary>
        internal bool drawDimension = true;
        /// <summary>
        /// 1-8文字偏移
        /// </summary>
        internal string widthOffsetL = "5*2.4", widthOffsetR = "5*2.4", widthOffsetSjfL = "4*0.8", widthOffsetSjfR = "4*0.8";
        /// <summary>
        /// True skips the automatic web division, which leaves no webs unless stored lines are
        /// supplied.
        /// </summary>
        internal bool useTextOffset = false;

        public BeamBoxBlock()
            : base()
        {
            
            // Set after the base constructor so it overrides whatever the base assigns.
            DimScale = 0.1;
        }
        /// <summary>
        /// Builds the whole plan into block in the rotated frame, then rotates and moves the block
        /// as a unit at the end.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            // Any missing selection stops drawing with a message and leaves block unchanged.
            if (user_curveZX == null || user_cvBoardUp == null || user_cvBoardDn == null || user_pierline1 == null || user_pierline2 == null)
            {
                System.Windows.Forms.MessageBox.Show("未选择线。");
                return;
            }
            //1-1-1设置横旋一致
            Point3d user_inter1 = AcadAssist.GetIntersectionPoint(this.user_curveZX, this.user_pierline1);
            Point3d user_inter2 = AcadAssist.GetIntersectionPoint(this.user_curveZX, this.user_pierline2);
            Vector3d v3d_corzx = user_inter1.GetVectorTo(user_inter2);
            double user_Rotation = v3d_corzx.AngleOnPlane(this.user_curveZX.GetPlane());
            // Clones are transformed so the picked entities keep their place in the drawing.
            Curve curveZX = (Curve)user_curveZX.Clone();
            Curve cvBoardUp = (Curve)user_cvBoardUp.Clone();
            Curve cvBoardDn = (Curve)user_cvBoardDn.Clone();
            Line pierline1 = (Line)user_pierline1.Clone();
            Line pierline2 = (Line)user_pierline2.Clone();

            // Every clone is rotated by the same angle about the same point, so the entities keep
            // their relative positions.
            curveZX.TransformBy(Matrix3d.Rotation(-user_Rotation, Vector3d.ZAxis, user_inter1));
            cvBoardUp.TransformBy(Matrix3d.Rotation(-user_Rotation, Vector3d.ZAxis, user_inter1));
            cvBoardDn.TransformBy(Matrix3d.Rotation(-user_Rotation, Vector3d.ZAxis, user_inter1));
            pierline1.TransformBy(Matrix3d.Rotation(-user_Rotation, Vector3d.ZAxis, user_inter1));
            pierline2.TransformBy(Matrix3d.Rotation(-user_Rotation, Vector3d.ZAxis, user_inter1));

            List<Line> storedCLines = new List<Line>();
            // Each clone is appended before it is transformed, so index i refers to the line just
            // added.
            for (int i = 0; i < user_storedCLines.Count; i++)
            {
                storedCLines.Add((Line)user_storedCLines[i].Clone());
                storedCLines[i].TransformBy(Matrix3d.Rotation(-user_Rotation, Vector3d.ZAxis, user_inter1));
            }
            List<Line> hgbLines = new List<Line>();
            for (int i = 0; i < user_hgbLines.Count; i++)
            {
                hgbLines.Add((Line)user_hgbLines[i].Clone());
                hgbLines[i].TransformBy(Matrix3d.Rotation(-user_Rotation, Vector3d.ZAxis, user_inter1));
            }

            //1-1-4统一座标系
            if (curveZX.StartPoint.X > curveZX.EndPoint.X)
            {
                curveZX = AcadAssist.ReverseCurve(curveZX);
            }
            if (cvBoardUp.StartPoint.X > cvBoardUp.EndPoint.X)
            {
                cvBoardUp = AcadAssist.ReverseCurve(cvBoardUp);
            }
            if (cvBoardDn.StartPoint.X > cvBoardDn.EndPoint.X)
            {
                cvBoardDn = AcadAssist.ReverseCurve(cvBoardDn);
            }
            if (pierline1.StartPoint.Y > pierline1.EndPoint.Y)
            {
                pierline1 = AcadAssist.ReverseLine(pierline1);
            }
            if (pierline2.StartPoint.Y > pierline2.EndPoint.Y)
            {
                pierline2 = AcadAssist.ReverseLine(pierline2);
            }

            // Any exception from here on, including the one thrown by XuanBiWidth, ends drawing
            // with a single message box.
            try
            {
                //1-1-2 画梁桥中线的边线
                #region
                Point3d inter_curveZX_pier1 = AcadAssist.GetIntersectionPoint(curveZX, pierline1);
                Point3d inter_curveZX_pier2 = AcadAssist.GetIntersectionPoint(curveZX, pierline2);
                //1-1-2-1 画中轴线上的标注
                block.AddMileStonePlan(inter_curveZX_pier1, curveZX.GetFirstDerivative(inter_curveZX_pier1));
                block.AddMileStonePlan(inter_curveZX_pier2, curveZX.GetFirstDerivative(inter_curveZX_pier2));

                //1-1-2-1-1 画拉伸线
                Line pier1L = AcadAssist.LineToBorder(pierline1, cvBoardUp, cvBoardDn);
                Line pier2L = AcadAssist.LineToBorder(pierline2, cvBoardUp, cvBoardDn);
                Point3d pier1LStart = pier1L.GetPointAtDist(0);
                Vector3d pier1LDir = pier1L.StartPoint.GetVectorTo(pier1L.EndPoint);
                pier1LDir = pier1LDir.GetNormal();
                // For an upward pier direction (0,1), rotating by +π/2 gives (−1,0) and rotating
                // by −π/2 gives (1,0), so the first width dimension points left of pier 1 and the
                // second points right of pier 2.
                Vector3d pier1LVer = pier1LDir.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                Point3d pier2LStart = pier2L.GetPointAtDist(0);
                Vector3d pier2LDir = pier2L.StartPoint.GetVectorTo(pier2L.EndPoint);
                pier2LDir = pier2LDir.GetNormal();
                Vector3d pier2LVer = pier2LDir.RotateBy(-Math.PI / 2, Vector3d.ZAxis);

                // Dimension lengths are m_glWidth1·m_drawScale and m_glWidth2·m_drawScale, for
                // example 0.04 at scale 1, with the dimension lines set half a first layer out on
                // opposite sides.
                block.AddDimAligned(pier1LStart, pier1LStart + pier1LVer * m_glWidth1 * m_drawScale, 0.5 * block.style.DimFirstLayer);
                block.AddDimAligned(pier2LStart, pier2LStart + pier2LVer * m_glWidth2 * m_drawScale, -0.5 * block.style.DimFirstLayer);

                block.AddLine(pier1L, CommonLayer.cenlayer);
                block.AddLine(pier2L, CommonLayer.cenlayer);
                // The centre curve is clipped between the pier lines and then lengthened by
                // 8·BlockScale, so it runs past both piers on the centre layer.
                Curve curveXH = AcadAssist.CurveToBorder(curveZX, pierline1, pierline2);
                curveXH = AcadAssist.ExtendCurve(curveXH, 8 * block.style.BlockScale);
                curveXH.Color = new Color();
                block.AddCurve(curveXH, CommonLayer.cenlayer);
                #endregion

                //1-1-3 画梁桥实体部分
                //1-1-3-1 画桥面板实体部分
                Line kxb_hqx_line1 = AcadAssist.OffsetLineToBoarder(pierline1, -m_glWidth1 * m_drawScale, cvBoardUp, cvBoardDn);
                Line kxb_hqx_line2 = AcadAssist.OffsetLineToBoarder(pierline2, m_glWidth2 * m_drawScale, cvBoardUp, cvBoardDn);
                if (kxb_hqx_line1.StartPoint.Y > kxb_hqx_line1.EndPoint.Y)
                {
                    kxb_hqx_line1 = AcadAssist.ReverseLine(kxb_hqx_line1);
                }
                if (kxb_hqx_line2.StartPoint.Y > kxb_hqx_line2.EndPoint.Y)
                {
                    kxb_hqx_line2 = AcadAssist.ReverseLine(kxb_hqx_line2);
                }
                block.AddLine(kxb_hqx_line1, CommonLayer.gz1layer);
                block.AddLine(kxb_hqx_line2, CommonLayer.gz1layer);
                // The edge curves clipped between the end boundaries become the outer and inner
                // slab outlines that bound the first and last strips.
                Curve cvOutLine = AcadAssist.CurveToBorder(cvBoardUp, kxb_hqx_line1, kxb_hqx_line2);
                Curve cvInnerLine = AcadAssist.CurveToBorder(cvBoardDn, kxb_hqx_line1, kxb_hqx_line2);
                cvOutLine.Layer = CommonLayer.gz1layer;
                cvInnerLine.Layer = CommonLayer.gz1layer;
                cvOutLine.Color = new Color();
                cvInnerLine.Color = new Color();
                block.AddCurve(cvOutLine, CommonLayer.gz1layer);
                block.AddCurve(cvInnerLine, CommonLayer.gz1layer);

                //1-1-3-2 画悬臂边界
                Line lineS = new Line(cvOutLine.StartPoint, cvOutLine.EndPoint);
                Line lineSWLS = AcadAssist.OffsetLineToBoarder(lineS, -m_initWsideLS * m_drawScale, kxb_hqx_line1, kxb_hqx_line2);
                Line lineSWRS = AcadAssist.OffsetLineToBoarder(lineS, -m_initWsideRS * m_drawScale, kxb_hqx_line1, kxb_hqx_line2);
                Line lineSW = new Line(lineSWLS.StartPoint, lineSWRS.EndPoint);

                // Same construction on the inner chord, with LX fixing the start and RX fixing the
                // end.
                Line lineI = new Line(cvInnerLine.StartPoint, cvInnerLine.EndPoint);
                Line lineIWLS = AcadAssist.OffsetLineToBoarder(lineI, m_initWsideLX * m_drawScale, kxb_hqx_line1, kxb_hqx_line2);
                Line lineIWRS = AcadAssist.OffsetLineToBoarder(lineI, m_initWsideRX * m_drawScale, kxb_hqx_line1, kxb_hqx_line2);
                Line lineIW = new Line(lineIWLS.StartPoint, lineIWRS.EndPoint);
                //1-1-3-3 画腹板

                double disS = lineSW.StartPoint.DistanceTo(lineIW.StartPoint);
                double disE = lineSW.EndPoint.DistanceTo(lineIW.EndPoint);

                // Example: disS 12 and disE 10 at scale 1 give wide = 10 + 2.4 = 12.4, which goes
                // with web 2.4, gap 0.6 and half-web 1.2 into the count.
                double one = m_initWone * m_drawScale;
                double wide = System.Math.Min(disS, disE) + one;
                double sjf = m_initWsjf * m_drawScale;
                int count = AcadAssist.CalBeamCountCombineSjf(wide, one, sjf, one * 0.5);
                // co_gfb_lines collects web edge lines and dimLine collects web centre lines;
                // pairs of edges bound the girder strips.
                List<Line> co_gfb_lines = new List<Line>();
                List<Line> dimLine = new List<Line>();
                if (!useTextOffset)
                {
                    co_gfb_lines.Clear();
                    dimLine.Clear();
                    //1-1-3-3-1 腹板划分
                    List<Point3d> StartP = AcadAssist.GetDividPoint(lineIW.StartPoint, lineSW.StartPoint, count - 1);
                    List<Point3d> EndP = AcadAssist.GetDividPoint(lineIW.EndPoint, lineSW.EndPoint, count - 1);

                    for (int i = 0; i < StartP.Count; i++)
                    {
                        dimLine.Add(new Line(StartP[i], EndP[i]));
                    }
                    // Each interior web gets two edges, one offset by minus and one by plus half
                    // the web width, fitted between the end boundaries.
                    for (int i = 0; i < dimLine.Count; i++)
                    {
                        co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(dimLine[i], -one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                        co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(dimLine[i], one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                    }
                    // The two side lines join the centre-line list but contribute only one edge
                    // each, offset toward the interior.
                    dimLine.Add(lineIW);
                    dimLine.Add(lineSW);

                    co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(lineIW, one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                    co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(lineSW, -one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                    //3-1-1-3-2-1-1调整福板的宽度
                    if (isAdjustSJFW)
                    {
                        // Both lists are sorted with the same comparer so that edges pair up as
                        // (0,1), (2,3) … in co_gfb_lines and centre lines line up with those pairs
                        // in dimLine.
                        CompairLineStartY compair = new CompairLineStartY();
                        co_gfb_lines.Sort(compair);
                        dimLine.Sort(compair);
                        List<double> Ws = new List<double>();
                        List<double> We = new List<double>();
                        // Ws and We hold each edge pair's width at the start and end boundaries;
                        // for example start widths 2.3, 2.5 and 2.4 average 2.4.
                        for (int i = 0, ct = co_gfb_lines.Count / 2; i < ct; i++)
                        {

                            double wst = co_gfb_lines[i * 2].StartPoint.DistanceTo(co_gfb_lines[i * 2 + 1].StartPoint);
                            double wst1 = co_gfb_lines[i * 2].EndPoint.DistanceTo(co_gfb_lines[i * 2 + 1].EndPoint);
                            Ws.Add(wst);
                            We.Add(wst1);
                        }
                        double meanWs = CalveFen.Math2.sum(Ws) / Ws.Count;
                        double meanWe = CalveFen.Math2.sum(We) / We.Count;
                        /**03F154交界处的福板宽度宽于44福板宽度1或者0.5厘米。
                         *所以在交界处回避开悬臂的跨中壁厚会大于腹板和中板的宽度，
                         *梁拱桥示例图（03F154）为了便于统计数量在绘制时
                         *统一将中板和腹板的厚度按照悬臂的跨中畸面的厚度绘制。
                         *但是在计算时应使用实际的尺寸，
                         *因此在拟椐示意图时将按照悬臂的跨中畸面的厚度绘制
                         *但是在作为工程图纸时应反映实际尺寸，即通过空算或直接给出。
                         */
                        List<double> wstdf = new List<double>();
                        List<double> wenTdf = new List<double>();
                        // Correction for each pair except the last is the negated deviation from
                        // the mean: 2.3 gives +0.1 and 2.5 gives −0.1. Both lists are filled from
                        // the start widths Ws.
                        for (int i = 0; i < Ws.Count - 1; i ++)
                        {
                            wstdf.Add(-(Ws[i] - meanWs));
                            wenTdf.Add(-(Ws[i] - meanWs));
                        }

                        // The even division is thrown away and rebuilt with AdjustSjfW spacing,
                        // then the same edge construction is repeated.
                        co_gfb_lines.Clear();
                        dimLine.Clear();
                        List<Point3d> StartPs = AdjustSjfW(lineIW.StartPoint, lineSW.StartPoint, count - 1, wstdf);
                        List<Point3d> EndPs = AdjustSjfW(lineIW.EndPoint, lineSW.EndPoint, count - 1, wenTdf);
                        for (int i = 0; i < StartP.Count; i++)
                        {
                            dimLine.Add(new Line(StartPs[i], EndPs[i]));
                        }
                        for (int i = 0; i < dimLine.Count; i++)
                        {
                            co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(dimLine[i], -one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                            co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(dimLine[i], one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                        }
                        dimLine.Add(lineIW);
                        dimLine.Add(lineSW);

                        co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(lineIW, one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                        co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(lineSW, -one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                    }
                }
                else
                {
                    //3-1-1-3-2-1-2划分墩位
                    co_gfb_lines.Clear();
                }

                //3-1-1-3-2-1-3自指模型中轴线切割
                if (storedCLines.Count != 0)
                {
                    co_gfb_lines.Clear();
                    dimLine.Clear();
                    for (int i = 0; i < storedCLines.Count; i++)
                    {
                        Line tpline = AcadAssist.LineToBorder(storedCLines[i], kxb_hqx_line1, kxb_hqx_line2);
                        dimLine.Add(tpline);
                    }
                    CompairLineStartY compair = new CompairLineStartY();
                    dimLine.Sort(compair);
                    for (int i = 0; i < dimLine.Count; i++)
                    {
                        if (i != 0)
                        {
                            co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(dimLine[i], -one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                        }
                        if (i != dimLine.Count - 1)
                        {
                            co_gfb_lines.Add(AcadAssist.OffsetLineToBoarder(dimLine[i], one * 0.5, kxb_hqx_line1, kxb_hqx_line2));
                        }
                    }
                }

                // Final ordering shared by drawing, strip building and hatching; whichever branch
                // ran, the edges are re-sorted here.
                CompairLineStartY c1 = new CompairLineStartY();
                co_gfb_lines.Sort(c1);
                dimLine.Sort(c1);
                for (int i = 0; i < co_gfb_lines.Count; i++)
                {
                    block.AddLine(co_gfb_lines[i], CommonLayer.gz1layer);
                }
                List<Line> HLLines = new List<Line>();
                if (!isUserhgbCount)
                {
                    HLLines.AddRange(hgbLines);
                }
                else
                {
                    // Default single cross line joins the midpoint of the inner outline chord to
                    // the midpoint of the outer outline chord.
                    Line lsIC = new Line(cvInnerLine.StartPoint, cvInnerLine.EndPoint);
                    Line lsSC = new Line(cvOutLine.StartPoint, cvOutLine.EndPoint);
                    Point3d pc = AcadAssist.Mid(lsIC.StartPoint, lsIC.EndPoint);
                    Point3d pcs = AcadAssist.Mid(lsSC.StartPoint, lsSC.EndPoint);
                    HLLines.Add(new Line(pc, pcs));
                }

                List<BeamBox> beams = new List<BeamBox>();
                List<BeamT> beamTs = new List<BeamT>();
                // HLCurves is the inner outline, then the sorted edges, then the outer outline, so
                // HLCurves[2i] and HLCurves[2i+1] bound strip i. With k edges it holds k+2 curves.
                List<Curve> HLCurves = new List<Curve>();
                HLCurves.Insert(0, cvInnerLine);
                for (int i = 0; i < co_gfb_lines.Count; i++)
                {
                    HLCurves.Add(co_gfb_lines[i]);

                }
                HLCurves.Add(cvOutLine);

                // ct = k/2 and i runs 0..ct, giving ct+1 strips. For example 6 edges give strips
                // 0..3 and the last uses HLCurves[6] and HLCurves[7]; dimLine holds exactly ct+1
                // lines in both the automatic and the stored-line paths.
                for (int i = 0, ct = Convert.ToInt32(co_gfb_lines.Count / 2); i <= ct; i++)
                {
                    Line linefb = dimLine[i];

                    Curve curjbu = HLCurves[i * 2];
                    Curve curjdn = HLCurves[i * 2 + 1];
                    Point3d ptJbStart = linefb.StartPoint;
                    if (structType == 0)
                    {
                        BeamBox beambox = new BeamBox();
                        // The first strip is marked Right and the last Left, while middle strips
                        // keep the default; with a single strip the later Left assignment wins.
                        if (i == 0)
                        {
                            beambox.type = BeamBase.BeamLocate.Right;
                        }
                        if (i == ct)
                        {
                            beambox.type = BeamBase.BeamLocate.Left;
                        }
                        // The girder is drawn in its own DatabaseToAcad, then scaled by
                        // 0.001·m_drawScale about the strip centre line's start. This reverses the
                        // ×1000/m_drawScale used for labels, so girder output returns to drawing
                        // units before being appended.
                        beambox.SetLinePM(linefb, curjbu, curjdn, HLLines, m_drawScale);
                        if (isDrawBeam)
                        {
                            DatabaseToAcad tpblock = new DatabaseToAcad(block.style.BlockScale / m_drawScale);
                            beambox.DrawPM(tpblock);
                            tpblock.TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, ptJbStart));
                            tpblock.DimensionScale(m_drawScale);
                            block.Append(tpblock);
                        }
                        else
                        {
                            DatabaseToAcad tpblock = new DatabaseToAcad(block.style.BlockScale / m_drawScale);
                            beambox.DrawCenterLine(tpblock);
                            tpblock.TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, ptJbStart));
                            tpblock.DimensionScale(m_drawScale);
                            block.Append(tpblock);
                        }
                        beams.Add(beambox);
                    }
                    else
                    {
                        // The T-section path mirrors the box path, but with isDrawBeam false it
                        // draws nothing for the strip; the object is still kept for the cantilever
                        // dimensions.
                        BeamT beamT = new BeamT();
                        if (i == 0)
                        {
                            beamT.type = BeamBase.BeamLocate.Right;
                        }
                        if (i == ct)
                        {
                            beamT.type = BeamBase.BeamLocate.Left;
                        }
                        beamT.SetLinePM(linefb, curjbu, curjdn, HLLines, m_drawScale);
                        if (isDrawBeam)
                        {
                            DatabaseToAcad tpblock = new DatabaseToAcad(block.style.BlockScale / m_drawScale);
                            beamT.DrawPM(tpblock);
                            tpblock.TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, ptJbStart));
                            tpblock.DimensionScale(m_drawScale);
                            block.Append(tpblock);
                        }
                        beamTs.Add(beamT);
                    }
                }

                //1-1-1-2 添加混凝土剖面线
                for (int i = 0; i < co_gfb_lines.Count / 2; i++)
                {
                    Hatch hatch = new Hatch();
                    hatch.Layer = CommonLayer.gz3layer;
                    hatch.PatternScale = 3 * block.style.BlockScale;
                    hatch.SetDatabaseDefaults();
                    hatch.SetHatchPattern(HatchPatternType.PreDefined, "ANSI31");
                    Line lIn = co_gfb_lines[i * 2];
                    Line lOut = co_gfb_lines[i * 2+1];
                    HatchLoop hl = new HatchLoop(HatchLoopTypes.Polyline);
                    hl.Polyline.Add(new BulgeVertex(new Point2d(lIn.StartPoint.X, lIn.StartPoint.Y), 0));
                    hl.Polyline.Add(new BulgeVertex(new Point2d(lIn.EndPoint.X, lIn.EndPoint.Y), 0));
                    hl.Polyline.Add(new BulgeVertex(new Point2d(lOut.EndPoint.X, lOut.EndPoint.Y), 0));
                    hl.Polyline.Add(new BulgeVertex(new Point2d(lOut.StartPoint.X, lOut.StartPoint.Y), 0));
                    hl.Polyline.Add(new BulgeVertex(new Point2d(lIn.StartPoint.X, lIn.StartPoint.Y), 0));
                    hatch.AppendLoop(hl);
                    block.AddEntity(hatch);
                }
                // Connecting lines are collected in one extra block. For each neighbouring pair of
                // girders, both sets of lines get the same 0.001·m_drawScale scaling as the girder
                // drawings, then the end of each line of the earlier girder is joined to the start
                // of the matching line of the next.
                if (isDrawBeam)
                {
                    DatabaseToAcad tpblock = new DatabaseToAcad(block.style.BlockScale);
                    for (int i = 1; i < beams.Count; i++)
                    {
                        List<Line> co_upXline = new List<Line>();
                        List<Line> co_dnXline = new List<Line>();
                        List<Line> countLine = new List<Line>();
                        beams[i - 1].GetHLLine(out co_upXline, out co_dnXline, out countLine);
                        for (int j = 0; j < co_upXline.Count; j++)
                        {
                            co_upXline[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beams[i - 1].StartPointX));
                            co_dnXline[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beams[i - 1].StartPointX));
                            countLine[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beams[i - 1].StartPointX));
                        }
                        List<Line> co_upXline1 = new List<Line>();
                        List<Line> co_dnXline1 = new List<Line>();
                        List<Line> countLine1 = new List<Line>();
                        beams[i].GetHLLine(out co_upXline1, out co_dnXline1, out countLine1);
                        for (int j = 0; j < co_upXline.Count; j++)
                        {
                            co_upXline1[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beams[i].StartPointX));
                            co_dnXline1[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beams[i].StartPointX));
                            countLine1[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beams[i].StartPointX));
                        }

                        for (int j = 0; j < co_upXline.Count; j++)
                        {
                            // Centre connections go on the centre layer; the other two sets go on
                            // gz2layer.
                            tpblock.AddLine(new Line(co_upXline[j].EndPoint, co_upXline1[j].StartPoint), CommonLayer.cenlayer);
                        }
                        for (int j = 0; j < co_dnXline.Count; j++)
                        {
                            tpblock.AddLine(new Line(co_dnXline[j].EndPoint, co_dnXline1[j].StartPoint), CommonLayer.gz2layer);
                            tpblock.AddLine(new Line(countLine[j].EndPoint, countLine1[j].StartPoint), CommonLayer.gz2layer);
                        }
                    }
                    // Same joining for T-section girders; only one of the two girder lists is
                    // non-empty, depending on structType.
                    for (int i = 1; i < beamTs.Count; i++)
                    {
                        List<Line> co_upXline = new List<Line>();
                        List<Line> co_dnXline = new List<Line>();
                        List<Line> countLine = new List<Line>();
                        beamTs[i - 1].GetHLLine(out co_upXline, out co_dnXline, out countLine);
                        for (int j = 0; j < co_upXline.Count; j++)
                        {
                            co_upXline[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beamTs[i - 1].StartPointX));
                            co_dnXline[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beamTs[i - 1].StartPointX));
                            countLine[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beamTs[i - 1].StartPointX));
                        }
                        List<Line> co_upXline1 = new List<Line>();
                        List<Line> co_dnXline1 = new List<Line>();
                        List<Line> countLine1 = new List<Line>();
                        beamTs[i].GetHLLine(out co_upXline1, out co_dnXline1, out countLine1);
                        for (int j = 0; j < co_upXline.Count; j++)
                        {
                            co_upXline1[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beamTs[i].StartPointX));
                            co_dnXline1[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beamTs[i].StartPointX));
                            countLine1[j].TransformBy(Matrix3d.Scaling(0.001 * m_drawScale, beamTs[i].StartPointX));
                        }

                        for (int j = 0; j < co_upXline.Count; j++)
                        {
                            tpblock.AddLine(new Line(co_upXline[j].EndPoint, co_upXline1[j].StartPoint), CommonLayer.cenlayer);
                        }
                        for (int j = 0; j < co_dnXline.Count; j++)
                        {
                            tpblock.AddLine(new Line(co_dnXline[j].EndPoint, co_dnXline1[j].StartPoint), CommonLayer.gz2layer);
                            tpblock.AddLine(new Line(countLine[j].EndPoint, countLine1[j].StartPoint), CommonLayer.gz2layer);
                        }
                    }
                    block.Append(tpblock);
                }

                //1-1-1-3 添加标注
                Line ptcc = new Line(AcadAssist.Mid(kxb_hqx_line1.StartPoint, kxb_hqx_line1.EndPoint), AcadAssist.Mid(kxb_hqx_line2.StartPoint, kxb_hqx_line2.EndPoint));
                DimBuban(block, kxb_hqx_line1, kxb_hqx_line2, co_gfb_lines, ptcc);

                // Outer cantilever dimensions use the last girder's GetXuanBiLine(true): item 0 is
                // a curve and item 1 must be a Line. Any structType other than 0 or 1 leaves the
                // list empty, so indexing throws and the catch reports it. Scaling here uses 0.001
                // without m_drawScale.
                if (!AcadAssist.IsCurveLine(cvOutLine) && drawDimension)
                {
                    List<Curve> xuanBiLine = new List<Curve>();
                    if (structType == 0)
                    {
                        xuanBiLine.AddRange(beams[beams.Count - 1].GetXuanBiLine(true));
                        xuanBiLine[0].TransformBy(Matrix3d.Scaling(0.001, beams[beams.Count - 1].StartPointX));
                        xuanBiLine[1].TransformBy(Matrix3d.Scaling(0.001, beams[beams.Count - 1].StartPointX));
                    }
                    else if (structType == 1)
                    {
                        xuanBiLine.AddRange(beamTs[beamTs.Count - 1].GetXuanBiLine(true));
                        xuanBiLine[0].TransformBy(Matrix3d.Scaling(0.001, beamTs[beamTs.Count - 1].StartPointX));
                        xuanBiLine[1].TransformBy(Matrix3d.Scaling(0.001, beamTs[beamTs.Count - 1].StartPointX));
                    }
                    Curve Co1 = (Curve)xuanBiLine[0].Clone();
                    Curve Co2 = (Curve)xuanBiLine[0].Clone();
                    Line l2d = (Line)xuanBiLine[1].Clone();
                    // Unit normal to item 1; the outer copies are pushed along it by
                    // dimUpDownOffset·DimThirdLayer, and the inner block pushes the other way.
                    Vector3d v2d=l2d.StartPoint.GetVectorTo(l2d.EndPoint).RotateBy(Math.PI / 2, Vector3d.ZAxis);
                    Vector3d v3d = v2d.GetNormal();
                    Co1.TransformBy(Matrix3d.Displacement(v3d.MultiplyBy(dimUpDownOffset*block.style.DimThirdLayer)));
                    Co2.TransformBy(Matrix3d.Displacement(v3d.MultiplyBy(dimUpDownOffset * block.style.DimThirdLayer)));
                    l2d.TransformBy(Matrix3d.Displacement(v3d.MultiplyBy(dimUpDownOffset * block.style.DimThirdLayer)));
                    // The chord of the shifted curve is the base line for XuanBiWidth. The copy
                    // and the chord are drawn, and their ends are joined on the dimension layer to
                    // close the band.
                    Line XuanBiA = new Line(Co2.StartPoint, Co2.EndPoint);
                    XuanBiWidth(block, Co2, XuanBiA);
                    block.AddCurve(Co1, CommonLayer.gz1layer);
                    block.AddCurve(XuanBiA, CommonLayer.gz1layer);

                    block.AddLine(Co1.StartPoint, XuanBiA.StartPoint, CommonLayer.dimlayer);
                    block.AddLine(Co1.EndPoint, XuanBiA.EndPoint, CommonLayer.dimlayer);
                }
                // Inner side uses the first girder and GetXuanBiLine(false), mirrored in offset
                // direction.
                if (!AcadAssist.IsCurveLine(cvInnerLine) && drawDimension)
                {
                    List<Curve> xuanBiLine = new List<Curve>();
                    if (structType == 0)
                    {
                        xuanBiLine.AddRange(beams[0].GetXuanBiLine(false));
                        xuanBiLine[0].TransformBy(Matrix3d.Scaling(0.001, beams[0].StartPointX));
                        xuanBiLine[1].TransformBy(Matrix3d.Scaling(0.001, beams[0].StartPointX));
                    }
                    else if (structType == 1)
                    {
                        xuanBiLine.AddRange(beamTs[0].GetXuanBiLine(false));
                        xuanBiLine[0].TransformBy(Matrix3d.Scaling(0.001, beamTs[0].StartPointX));
                        xuanBiLine[1].TransformBy(Matrix3d.Scaling(0.001, beamTs[0].StartPointX));
                    }

                    Curve Co1 = (Curve)xuanBiLine[0].Clone();
                    Curve Co2 = (Curve)xuanBiLine[0].Clone();
                    Line l2d = (Line)xuanBiLine[1].Clone();
                    Vector3d v2d = l2d.StartPoint.GetVectorTo(l2d.EndPoint).RotateBy(Math.PI / 2, Vector3d.ZAxis);
                    Vector3d v3d = v2d.GetNormal();
                    Co1.TransformBy(Matrix3d.Displacement(v3d.MultiplyBy(-dimUpDownOffset * block.style.DimThirdLayer)));
                    Co2.TransformBy(Matrix3d.Displacement(v3d.MultiplyBy(-dimUpDownOffset * block.style.DimThirdLayer)));
                    l2d.TransformBy(Matrix3d.Displacement(v3d.MultiplyBy(-dimUpDownOffset * block.style.DimThirdLayer)));
                    Line XuanBiA = new Line(Co2.StartPoint, Co2.EndPoint);
                    XuanBiWidth(block, Co2, XuanBiA);
                    block.AddCurve(Co1, CommonLayer.gz1layer);
                    block.AddCurve(XuanBiA, CommonLayer.gz1layer);

                    block.AddLine(Co1.StartPoint , XuanBiA.StartPoint, CommonLayer.dimlayer);
                    block.AddLine(Co1.EndPoint, XuanBiA.EndPoint, CommonLayer.dimlayer);
                }

                Line ml = new Line(AcadAssist.Mid(kxb_hqx_line1.StartPoint, kxb_hqx_line1.EndPoint), AcadAssist.Mid(kxb_hqx_line2.StartPoint, kxb_hqx_line2.EndPoint));
                Vector3d v3 = ml.StartPoint.GetVectorTo(ml.EndPoint);
                // Angle of the boundary-midpoint line converted to degrees; the two station labels
                // are angled relative to it, and the direction text is placed 23·BlockScale along
                // +X from the pier-2 intersection.
                double mjAngle = v3.AngleOnPlane(ml.GetPlane());
                double mjAngeDegree = mjAngle * 180 / Math.PI;
                
                block.AddTextDimAngle(inter_curveZX_pier1, "分孔线桩号", mjAngeDegree - 135, block.style.DimFirstLayer * 2, mjAngeDegree + 180);
                block.AddTextDimAngle(inter_curveZX_pier2, "分孔线桩号", mjAngeDegree - 45, block.style.DimFirstLayer * 2, mjAngeDegree);
                Point3d text6P = inter_curveZX_pier2;
                Point3d text6P1 = text6P + Vector3d.XAxis.MultiplyBy(20 * block.style.BlockScale);
                Point3d text6P2 = text6P1 + Vector3d.XAxis.MultiplyBy(3 * block.style.BlockScale);
                block.AddDirectText(text6P2, ml.StartPoint.GetVectorTo(ml.EndPoint), "桩号前进方向");


                // Layers are removed only after everything is drawn, so dimension and centre
                // entities created above are discarded as a group.
                if (!drawDimension)
                {
                    block.RemoveLayer(CommonLayer.dimlayer);
                    block.RemoveLayer(CommonLayer.cenlayer);
                }
                //1-1-5将图形返回原始座标系下
                if (drawHorizon)
                {
                    block.TransformBy(Matrix3d.Rotation(-mjAngle, Vector3d.ZAxis, inter_curveZX_pier1));
                }
                else
                {
                    block.TransformBy(Matrix3d.Rotation(user_Rotation, Vector3d.ZAxis, user_inter1));
                }

                Vector3d moveV3d = -inter_curveZX_pier1.GetAsVector();
                block.MoveBlock(moveV3d);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("绘图出错，请修改结构定义。可能是结构边线是否合理。");
            }
        }
        //1-1-1用于为边板添加标注
        internal void DimBuban(DatabaseToAcad block, Line kxb_hqx_line1, Line kxb_hqx_line2, List<Line> kxbLine, Line m_startLine2)
        {
            for (int i = 0; i < kxbLine.Count; i++)
            {
                // Label text is length*1000/m_drawScale with no decimals, rotated along the line
                // and centred at its midpoint; for example 0.35 at scale 1 reads "L=350".
                double mjLength = kxbLine[i].StartPoint.DistanceTo(kxbLine[i].EndPoint);
                Vector3d v3 = kxbLine[i].StartPoint.GetVectorTo(kxbLine[i].EndPoint);
                double mjAngle = v3.AngleOnPlane(kxbLine[i].GetPlane());
                string text = string.Format("L={0:F0}", mjLength * 1000 / m_drawScale);
                Point3d text1P = kxbLine[i].GetPointAtDist(mjLength * 0.5);
                block.AddText(text1P, text,
                    block.style.RealTextHeigth, mjAngle, CommonLayer.dimlayer,
                    TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom);
                // Even-indexed labels switch to top alignment, so the two edges of a pair carry
                // their labels on opposite sides; AlignmentPoint is reset to Position so the text
                // stays put.
                if (i % 2 == 0)
                {
                    DBText txt = (DBText)block.GetLastEntity();
                    txt.VerticalMode = TextVerticalMode.TextTop;
                    txt.AlignmentPoint = txt.Position;
                }

            }
            if (!isDimItalia)
            {
                // Reference line fitted between the end boundaries (offset 0), then lengthened at
                // each end by that end's slab width plus the side offset and one dimension layer,
                // so dimensions clear the slab.
                Line klineEdge = AcadAssist.OffsetLineToBoarder(m_startLine2, 0, kxb_hqx_line1, kxb_hqx_line2);
                Point3d P1 = AcadAssist.ExtendLine(klineEdge.EndPoint, klineEdge.StartPoint, m_glWidth2 * m_drawScale + dimSideOffset * block.style.BlockScale + block.style.DimFirstLayer);
                Point3d P2 = AcadAssist.ExtendLine(klineEdge.StartPoint, klineEdge.EndPoint, m_glWidth1 * m_drawScale + dimSideOffset * block.style.BlockScale + block.style.DimFirstLayer);
                klineEdge = new Line(P1, P2);
                Vector3d tmpv3 = klineEdge.StartPoint.GetVectorTo(klineEdge.EndPoint);
                Vector3d tmpVerv3 = tmpv3.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                Vector3d verv3 = tmpVerv3.GetNormal();
                List<Point3d> p1 = new List<Point3d>();
                List<Point3d> p2 = new List<Point3d>();
                List<Line> kljLines = new List<Line>();
                kljLines.AddRange(kxbLine);
                // The two lines joining the boundary starts and the boundary ends are added, so
                // the chained dimensions reach the slab's outer faces.
                kljLines.Add(new Line(kxb_hqx_line1.StartPoint, kxb_hqx_line2.StartPoint));
                kljLines.Add(new Line(kxb_hqx_line1.EndPoint, kxb_hqx_line2.EndPoint));
                for (int i = 0; i < kljLines.Count; i++)
                {
                    Point3d P1Tmp = klineEdge.GetClosestPointTo(kljLines[i].StartPoint, true);
                    double P1Length = P1Tmp.DistanceTo(kljLines[i].StartPoint);
                    Vector3d itpV3d = P1Tmp.GetVectorTo(kljLines[i].StartPoint);
                    Vector3d itpInverV3d = itpV3d.GetNormal();
                    // Sign is +1 when the direction from the reference line to the point matches
                    // the unit normal within 0.01, otherwise −1. Each distance is then laid off
                    // along that normal from the reference line's start (p1) or end (p2), so all
                    // points lie on two perpendiculars.
                    int sign11 = verv3.IsEqualTo(itpInverV3d, new Tolerance(0.01, 0.01)) ? 1 : -1;

                    Point3d P2Temp = klineEdge.GetClosestPointTo(kljLines[i].EndPoint, true);
                    double P2Length = P2Temp.DistanceTo(kljLines[i].EndPoint);
                    Vector3d itpV3d1 = P2Temp.GetVectorTo(kljLines[i].EndPoint);
                    Vector3d itpInverV3d1 = itpV3d1.GetNormal();
                    int sign12 = verv3.IsEqualTo(itpInverV3d1, new Tolerance(0.01, 0.01)) ? 1 : -1;
                    p1.Add(klineEdge.StartPoint + sign11 * P1Length * verv3);
                    p2.Add(klineEdge.EndPoint + sign12 * P2Length * verv3);
                }
                // Points are sorted so the chain runs in order. The first and last points after
                // sorting give the overall dimension one layer further out, and the chain text is
                // scaled by 1000/m_drawScale.
                CompairPoint3dY comp = new CompairPoint3dY();
                p1.Sort(comp);
                p2.Sort(comp);
                List<Point3d> hg1Point = new List<Point3d>();
                block.AddDimAlignedToPointsCombine(p1, block.style.DimFirstLayer, hg1Point, 1000 / m_drawScale);
                block.AddDimAlignedToPointsCombine(p2, -block.style.DimFirstLayer, hg1Point, 1000 / m_drawScale);
                block.AddDimAligned(p1[0], p1[p1.Count - 1], block.style.DimSecondLayer);
                block.AddDimAligned(p2[0], p2[p2.Count - 1], -block.style.DimSecondLayer);
            }
            else
            {
                // In this branch the boundary lines themselves, shifted half a dimension layer,
                // serve as the dimension bases: starts project onto the first boundary and ends
                // onto the second.
                Line kljL = AcadAssist.GetOffsetLineToLeft(kxb_hqx_line1, block.style.DimFirstLayer * 0.5);
                Line kljL2 = AcadAssist.GetOffsetLineToLeft(kxb_hqx_line2, -block.style.DimFirstLayer * 0.5);
                List<Point3d> p1 = new List<Point3d>();
                List<Point3d> p2 = new List<Point3d>();
                List<Line> kljLines = new List<Line>();
                kljLines.AddRange(kxbLine);
                kljLines.Add(new Line(kxb_hqx_line1.StartPoint, kxb_hqx_line2.StartPoint));
                kljLines.Add(new Line(kxb_hqx_line1.EndPoint, kxb_hqx_line2.EndPoint));
                for (int i = 0; i < kljLines.Count; i++)
                {
                    Point3d P1Tmp = kljL.GetClosestPointTo(kljLines[i].StartPoint, true);
                    Point3d P2Temp = kljL2.GetClosestPointTo(kljLines[i].EndPoint, true);
                    p1.Add(P1Tmp);
                    p2.Add(P2Temp);
                }
                List<Point3d> hg1Point = new List<Point3d>();
                CompairPoint3dY comp = new CompairPoint3dY();
                p1.Sort(comp);
                p2.Sort(comp);
                block.AddDimAlignedToPointsCombine(p1, block.style.DimFirstLayer, hg1Point, 1000 / m_drawScale);
                block.AddDimAlignedToPointsCombine(p2, -block.style.DimFirstLayer, hg1Point, 1000 / m_drawScale);
                block.AddDimAligned(p1[0], p1[p1.Count - 1], block.style.DimSecondLayer);
                block.AddDimAligned(p2[0], p2[p2.Count - 1], -block.style.DimSecondLayer);
            }
        }
        //1-1-1-3-1添加悬臂标注
        internal void XuanBiWidth(DatabaseToAcad block, Curve cv1, Line line)
        {
            double mjLength = line.StartPoint.DistanceTo(line.EndPoint);
            Point3d lEndP = line.EndPoint;
            Vector3d v1 = lEndP.GetAsVector() - line.StartPoint.GetAsVector(); ;
            v1 = v1.GetNormal();
            Vector3d v2 = v1.RotateBy(Math.PI / 2, Vector3d.ZAxis);

            // The cumulative station skips the last segment, which would land on the chord's end;
            // for example segments {2,2,1} give stations at 2 and 4.
            double[] leij = KXBMath.BJ4(mjLength, shortLineDist * m_drawScale, 0.5 * m_drawScale);
            double L = 0;
            for (int i = 0; i < leij.Length - 1; i++)
            {
                L += leij[i];
                Point3d P1 = line.GetPointAtDist(L);
                Xline xLine = new Xline();
                xLine.BasePoint = P1;
                xLine.UnitDir = v2;
                Point3dCollection p3dColl = new Point3dCollection();
                cv1.IntersectWith(xLine, Intersect.OnBothOperands, p3dColl, IntPtr.Zero, IntPtr.Zero);
                // Each perpendicular must cross cv1 exactly once; any other count throws, and
                // Draw's catch turns that into its error message.
                if (p3dColl.Count != 1)
                {
                    throw new System.Exception("计算边板宽度,交点个数不等于1");
                }
                Line line1 = new Line(P1, p3dColl[0]);
                line1.Layer = CommonLayer.dimlayer;
                Vector3d verv3 = line1.StartPoint.GetVectorTo(line1.EndPoint);
                double wide = line1.StartPoint.DistanceTo(line1.EndPoint);
                // The width is printed as length*1000/m_drawScale rounded to an integer and placed
                // at the curve end of the perpendicular, rotated along it.
                string wideText = string.Format("{0:0}", wide*1000/m_drawScale);
                DBText ptxt = new DBText();
                ptxt.Rotation = verv3.AngleOnPlane(line.GetPlane());
                ptxt.TextString = wideText;
                ptxt.Height = block.style.RealTextHeigth;
                ptxt.WidthFactor = 0.75;
                ptxt.VerticalMode = TextVerticalMode.TextVerticalMid;
                ptxt.Position = line1.EndPoint;
                ptxt.AlignmentPoint = line1.EndPoint;
                ptxt.TextStyleId = CommonSimbel.textStyleId;
                ptxt.Layer = CommonLayer.dimlayer;

                block.AddEntity(line1);
                block.AddEntity(ptxt);

            }
            Point3d nearP = cv1.GetClosestPointTo(line.StartPoint, false);
            // The dimension goes on the side of the chord where the curve lies: −1 when the
            // curve's closest point to the chord start has a lower Y.
            int sign = nearP.Y < line.StartPoint.Y ? -1 : 1;
            Point3d temp3 = line.StartPoint + sign * v2 * block.style.DimSecondLayer;
            Point3d temp4 = line.EndPoint + sign * v2 * block.style.DimSecondLayer;
            List<double> ld = new List<double>();
            ld.AddRange(leij);
            block.AddDimAlignedToPointsCombine(temp3, temp4, sign * block.style.DimFirstLayer, ld, 1000 / m_drawScale);
        }
        //3-1-1-3-2-1-1根据底宽调整福板宽度
        private List<Point3d> AdjustSjfW(Point3d start, Point3d end, int segCount, List<double> adjustSjfW)
        {
            double dis = start.DistanceTo(end) / (double)segCount;
            Vector3d v3d = start.GetVectorTo(end);
            Vector3d v3n = v3d.GetNormal();
            List<Point3d> ps = new List<Point3d>();
            // ld accumulates both the even spacing and the corrections. For example start (0,0),
            // end (12,0), segCount 3 and adjustments {+0.1, −0.1} give dis 4 and points at X 4.1
            // and 8.0.
            double ld = 0;
            for (int i = 1; i < segCount; i++)
            {
                ld += dis + adjustSjfW[i - 1];
                ps.Add(start + (v3n.MultiplyBy(ld)));
            }
            return ps;
        }
    }
}
