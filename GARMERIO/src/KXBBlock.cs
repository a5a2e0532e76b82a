/*
 * Draws a plan sheet for a run of boards between two pier lines from entities the user picked. The
 * inputs are a centre curve, upper and lower edge curves, two pier lines, an optional start line
 * and optional stored lines. Draw clones these inputs and rotates the clones so the pier-to-pier
 * chord of the centre curve lies along +X. In that frame it builds offset border lines and a set
 * of dividing lines, draws them, and calls DimBuban for length, tag, angle and spacing dimensions.
 * It calls XuanBiWidth for sampled width labels along curved edges, then rotates the block and
 * moves it to the origin. All settings are fields read by Draw, and Draw rewrites the four offset
 * strings when useTextOffset is false.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.Colors;

namespace GARMERIO {
    /// <summary>
    /// 空心板资料图块
    /// </summary>
    class KXBBlock : BaseBlock {

        /// <summary>
        /// Picked inputs. Draw refuses to run unless the centre curve, both edge curves and both
        /// pier lines are set; user_startLine is optional. Draw only transforms clones, so these
        /// entities stay as picked.
        /// </summary>
        internal Curve user_curveZX = null;
        internal Curve user_cvBoardUp = null;
        internal Curve user_cvBoardDn = null;
        internal Line user_pierline1 = null;
        internal Line user_pierline2 = null;
        internal Line user_startLine = null;
        /// <summary>
        /// When non-empty, these lines replace every computed dividing line. Each one is trimmed
        /// between the two border lines.
        /// </summary>
        internal List<Line> m_storedLines = new List<Line>();

        /// <summary>
        /// Chooses how dividing lines are spaced. When true, each line is offset from startLine1 by
        /// a running total. When false, each line is offset from the line added just before it.
        /// </summary>
        internal bool offsetFromStartLine = false;

        /// <summary>
        /// Multiplies every model length. Labels divide by it and multiply by 1000, so with scale 1
        /// a length of 1.25 is written as 1250.
        /// </summary>
        internal int m_drawScale = 1;
        internal double m_startOffset = 0;
        /// <summary>
        /// Gap between each pier line and its border line, before scaling. Border 1 is offset by
        /// the negative value and border 2 by the positive value.
        /// </summary>
        internal double m_glWidth1 = 0.02;
        internal double m_glWidth2 = 0.02;

        internal bool drawStartLine = false;
        internal bool isDimItalia = false;
        /// <summary>
        /// Extra side distance, scaled by BlockScale, that DimBuban adds to each end of its spacing
        /// baseline.
        /// </summary>
        internal double dimSideOffset = 4;//钢绞线标注偏移值
        /// <summary>
        /// Shift, scaled by DimThirdLayer, of the copied edge and dividing line used for width
        /// labels on curved edges.
        /// </summary>
        internal double dimUpDownOffset = 2;//上下板两翼标尺偏移值

        /// <summary>
        /// Target sample spacing, before scaling, handed to KXBMath.BJ4 in XuanBiWidth.
        /// </summary>
        internal double shortLineDist = 2;

        internal bool drawHorizon = true;
        internal bool drawDimension = true;

        /// <summary>
        /// Offset lists parsed by CalveFen.ParseString.ParaseToDouble when useTextOffset is true;
        /// otherwise Draw overwrites them. The loops index each R list by the count of its L list,
        /// so an R list needs at least as many entries as its L list.
        /// </summary>
        internal string widthOffsetUpL = "5*1";
        internal string widthOffsetUpR = "5*1";
        internal string widthOffsetDownL = "5*1";
        internal string widthOffsetDownR = "5*1";
        internal bool useTextOffset = false;

        /// <summary>
        /// Sets the inherited DimScale; all other settings keep the field defaults above.
        /// </summary>
        public KXBBlock() {
            DimScale = 0.1;
        }
        public override void Draw(DatabaseToAcad block) {
            // Any of the five required inputs missing ends the call with a message and nothing
            // drawn.
            if (this.user_curveZX == null ||this.user_cvBoardUp==null||this.user_cvBoardDn==null||
                this.user_pierline1 == null || this.user_pierline2 == null) {
                MessageBox.Show("未选择线。");
                return;
            }
            // These intersections use the unrotated entities. curveZX_start becomes the pivot for
            // every rotation here and for the final rotation when drawHorizon is false.
            Point3d curveZX_start = AcadAssist.GetIntersectionPoint(this.user_curveZX, this.user_pierline1);
            Point3d curveZX_end = AcadAssist.GetIntersectionPoint(this.user_curveZX, this.user_pierline2);

            Vector3d pier_zx_vec = curveZX_start.GetVectorTo(curveZX_end);
            // Angle of the chord from pier 1 to pier 2. Rotating by -alpha makes the chord point
            // along +X; for example, a chord at 30° is turned by -30°.
            double alpha = pier_zx_vec.AngleOnPlane(this.user_curveZX.GetPlane());
            Curve user_curveZX = (Curve)this.user_curveZX.Clone();
            Curve user_cvBoardUp = (Curve)this.user_cvBoardUp.Clone();
            Curve user_cvBoardDn = (Curve)this.user_cvBoardDn.Clone();
            Line user_pierline1 = (Line)this.user_pierline1.Clone();
            Line user_pierline2 = (Line)this.user_pierline2.Clone();
            // All clones get the same rotation about the same pivot, so their relative positions
            // stay unchanged.
            user_curveZX.TransformBy(Matrix3d.Rotation(-alpha, Vector3d.ZAxis, curveZX_start));
            user_cvBoardUp.TransformBy(Matrix3d.Rotation(-alpha, Vector3d.ZAxis, curveZX_start));
            user_cvBoardDn.TransformBy(Matrix3d.Rotation(-alpha, Vector3d.ZAxis, curveZX_start));
            user_pierline1.TransformBy(Matrix3d.Rotation(-alpha, Vector3d.ZAxis, curveZX_start));
            user_pierline2.TransformBy(Matrix3d.Rotation(-alpha, Vector3d.ZAxis, curveZX_start));
            Line user_startLine = this.user_startLine == null ? null : (Line)this.user_startLine.Clone();
            if (user_startLine != null) {
                user_startLine.TransformBy(Matrix3d.Rotation(-alpha, Vector3d.ZAxis, curveZX_start));                
            }
            List<Line> user_storedLines = new List<Line>();
            for (int i = 0; i < m_storedLines.Count; i++) {
                user_storedLines.Add((Line)m_storedLines[i].Clone());
                // Stored lines are rotated the same way so they stay aligned with the borders they
                // are later trimmed to.
                user_storedLines[i].TransformBy(Matrix3d.Rotation(-alpha, Vector3d.ZAxis, curveZX_start));
            }
            
           // Normalises directions in the rotated frame: curves run left to right and pier lines
           // run bottom to top. Later steps rely on this when they take StartPoint as the left or
           // lower end.
           if (user_curveZX.StartPoint.X > user_curveZX.EndPoint.X) {
                user_curveZX = AcadAssist.ReverseCurve(user_curveZX);
            }
            if (user_cvBoardUp.StartPoint.X > user_cvBoardUp.EndPoint.X) {
                user_cvBoardUp = AcadAssist.ReverseCurve(user_cvBoardUp);
            }
            if (user_cvBoardDn.StartPoint.X > user_cvBoardDn.EndPoint.X) {
                user_cvBoardDn = AcadAssist.ReverseCurve(user_cvBoardDn);
            }
            if (user_pierline1.StartPoint.Y > user_pierline1.EndPoint.Y) {
                user_pierline1 = AcadAssist.ReverseLine(user_pierline1);
            }
            if (user_pierline2.StartPoint.Y > user_pierline2.EndPoint.Y) {
                user_pierline2 = AcadAssist.ReverseLine(user_pierline2);
            }
            
            // Any failure in the geometry calls below jumps to the catch, which shows one generic
            // message.
            try {
                // Recomputed on the rotated clones, so start and end lie on a chord parallel to X.
                Point3d start = AcadAssist.GetIntersectionPoint(user_curveZX, user_pierline1);
                Point3d end = AcadAssist.GetIntersectionPoint(user_curveZX, user_pierline2);
                block.AddMileStonePlan(start, user_curveZX.GetFirstDerivative(start));
                block.AddMileStonePlan(end, user_curveZX.GetFirstDerivative(end));
                // Each pier line trimmed or extended to run between the upper and lower edge
                // curves.
                Line kxb_hqx_line1 = AcadAssist.LineToBorder(user_pierline1, user_cvBoardUp, user_cvBoardDn);
                Line kxb_hqx_line2 = AcadAssist.LineToBorder(user_pierline2, user_cvBoardUp, user_cvBoardDn);
                Point3d kxb_midPointStart = kxb_hqx_line1.GetPointAtDist(0);
                Vector3d vec = kxb_hqx_line1.StartPoint.GetVectorTo(kxb_hqx_line1.EndPoint);
                vec=vec.GetNormal();
                // For an upward pier line, rotating its direction by +90° points to -X, away from
                // the span on the pier 1 side. The dimension there shows the border gap m_glWidth1
                // * m_drawScale.
                Vector3d uniStart = vec.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                block.AddDimAligned(kxb_midPointStart, kxb_midPointStart + uniStart * m_glWidth1 * m_drawScale, 0.5 * block.style.DimFirstLayer);
                Point3d kxb_midPointEnd = kxb_hqx_line2.GetPointAtDist(0);
                vec = kxb_hqx_line2.StartPoint.GetVectorTo(kxb_hqx_line2.EndPoint);
                vec = vec.GetNormal();
                // Mirror of the pier 1 case: -90° and a negative dimension offset put the gap
                // dimension on the pier 2 side.
                Vector3d uniEnd = vec.RotateBy(-Math.PI / 2, Vector3d.ZAxis);
                block.AddDimAligned(kxb_midPointEnd, kxb_midPointEnd + uniEnd * m_glWidth2 * m_drawScale, -0.5 * block.style.DimFirstLayer);
                block.AddLine(kxb_hqx_line1, CommonLayer.cenlayer);
                block.AddLine(kxb_hqx_line2, CommonLayer.cenlayer);
                // Centre curve cut between the two pier lines, then extended by 8 * BlockScale.
                Curve newCurveZX = AcadAssist.CurveToBorder(user_curveZX, user_pierline1, user_pierline2);
                newCurveZX = AcadAssist.ExtendCurve(newCurveZX, 8 * block.style.BlockScale);
                newCurveZX.Color = new Color();
                block.AddCurve(newCurveZX, CommonLayer.cenlayer);

                // Border lines: pier 1 offset by -m_glWidth1 and pier 2 by +m_glWidth2, both
                // scaled and trimmed to the edge curves. They are made to run upward so that
                // StartPoint is the lower end, which the down and up counts below depend on.
                Line glx1 = AcadAssist.OffsetLineToBoarder(user_pierline1, -m_glWidth1 * m_drawScale, user_cvBoardUp, user_cvBoardDn);
                Line glx2 = AcadAssist.OffsetLineToBoarder(user_pierline2, m_glWidth2 * m_drawScale, user_cvBoardUp, user_cvBoardDn);
                if (glx1.StartPoint.Y > glx1.EndPoint.Y) {
                    glx1 = AcadAssist.ReverseLine(glx1);
                }
                if (glx2.StartPoint.Y > glx2.EndPoint.Y) {
                    glx2 = AcadAssist.ReverseLine(glx2);
                }
                block.AddLine(glx1, CommonLayer.gz1layer);
                block.AddLine(glx2, CommonLayer.gz1layer);

                // Edge curves cut between the two border lines; these are the drawn outer edges.
                Curve curveUp = AcadAssist.CurveToBorder(user_cvBoardUp, glx1, glx2);
                Curve curveDn = AcadAssist.CurveToBorder(user_cvBoardDn, glx1, glx2);
                curveUp.Color = new Color();
                curveDn.Color = new Color();
                block.AddCurve(curveUp, CommonLayer.gz1layer);
                block.AddCurve(curveDn, CommonLayer.gz1layer);


                // Without a picked start line, the default is the line through the midpoints of
                // the two border lines, trimmed to them.
                if (user_startLine == null) {
                    Point3d startPoint3d = AcadAssist.Mid(glx1.StartPoint, glx1.EndPoint);
                    Point3d endPoint3d = AcadAssist.Mid(glx2.StartPoint, glx2.EndPoint);
                    Line startLine = new Line(startPoint3d, endPoint3d);
                    user_startLine = AcadAssist.LineToBorder(startLine, glx1, glx2);
                }
                Vector3d vector3d1 = user_startLine.StartPoint.GetVectorTo(user_startLine.EndPoint);
                // Direction of the start line. It sets the text angles below and the final
                // rotation when drawHorizon is true.
                double detaAngle = vector3d1.AngleOnPlane(user_startLine.GetPlane());
                
                // Reference line for all spacing: the start line shifted by m_startOffset and
                // trimmed to the borders.
                Line startLine1 = AcadAssist.OffsetLineToBoarder(user_startLine, m_startOffset, glx1, glx2);
                // The lower ends of both borders are measured perpendicular to the extended
                // reference line, and the smaller distance is used. Example: 5.3 and 5.1 with a
                // plank width times scale of 1.0 give downNum = floor(5.1) = 5.
                double dist11 = glx1.StartPoint.DistanceTo(startLine1.GetClosestPointTo(glx1.StartPoint, true));
                double dist12 = glx2.StartPoint.DistanceTo(startLine1.GetClosestPointTo(glx2.StartPoint, true));
                double dist1 = Math.Min(dist11, dist12);
                int downNum = Convert.ToInt32(Math.Floor(dist1 / (CommonSimbel.kxbWidth * m_drawScale)));

                // Same count toward the upper ends of the borders, giving upNum.
                double dist21 = glx1.EndPoint.DistanceTo(startLine1.GetClosestPointTo(glx1.EndPoint, true));
                double dist22 = glx2.EndPoint.DistanceTo(startLine1.GetClosestPointTo(glx2.EndPoint, true));
                double dist2 = Math.Min(dist21, dist22);
                int upNum = Convert.ToInt32(Math.Floor(dist2 / (CommonSimbel.kxbWidth * m_drawScale)));

                List<Line> hqxs = new List<Line>();
                // Cumulative mode: line i lies i widths from startLine1. The down loop starts at i
                // = 0, so startLine1 itself is included and the total is downNum + 1 + upNum
                // lines.
                if (offsetFromStartLine) {
                    for (int i = 0; i <= downNum; i++) {
                        hqxs.Add(AcadAssist.OffsetLineToBoarder(startLine1, -i * CommonSimbel.kxbWidth * m_drawScale, glx1, glx2));
                    }
                    for (int i = 1; i <= upNum; i++) {
                        hqxs.Add(AcadAssist.OffsetLineToBoarder(startLine1, i * CommonSimbel.kxbWidth * m_drawScale, glx1, glx2));
                    }
                } else {
                    // Chained mode: the first down line is startLine1 and each next one is offset
                    // from the last added. The up side restarts from startLine1 at i == 1 and then
                    // chains from its own previous line.
                    for (int i = 0; i <= downNum; i++) {
                        if (i == 0) {
                            hqxs.Add(AcadAssist.OffsetLineToBoarder(startLine1, -i * CommonSimbel.kxbWidth * m_drawScale, glx1, glx2));
                        } else {
                            hqxs.Add(AcadAssist.OffsetLineToBoarder(hqxs[hqxs.Count - 1], -CommonSimbel.kxbWidth * m_drawScale, glx1, glx2));
                        }
                    }
                    for (int i = 1; i <= upNum; i++) {
                        if (i == 1) {
                            hqxs.Add(AcadAssist.OffsetLineToBoarder(startLine1, i * CommonSimbel.kxbWidth * m_drawScale, glx1, glx2));
                        } else {
                            hqxs.Add(AcadAssist.OffsetLineToBoarder(hqxs[hqxs.Count - 1], CommonSimbel.kxbWidth * m_drawScale, glx1, glx2));
                        }
                    }
                }

                // The strings are rewritten to match the counts just used, in "count*width" form
                // with three decimals. For example, upNum 4 and width 1.0 give "4*1.000". Left and
                // right always get the same text here.
                if (!useTextOffset) {
                    //重新计算偏移值
                    widthOffsetUpL = string.Format("{0}*{1:F3}", upNum, CommonSimbel.kxbWidth * m_drawScale);
                    widthOffsetUpR = string.Format("{0}*{1:F3}", upNum, CommonSimbel.kxbWidth * m_drawScale);
                    widthOffsetDownL = string.Format("{0}*{1:F3}", downNum, CommonSimbel.kxbWidth * m_drawScale);
                    widthOffsetDownR = string.Format("{0}*{1:F3}", downNum, CommonSimbel.kxbWidth * m_drawScale);
                } else {
                    // Text mode discards the computed lines and adds exactly one line per list
                    // entry. Left and right offsets may differ, so each line runs from the start
                    // of the left-offset line to the end of the right-offset line and can be
                    // skewed.
                    hqxs.Clear();
                    double upOffSetValueL = 0, upOffSetValueR = 0;
                    double downOffSetValueL = 0, downOffSetValueR = 0;
                    List<double> upOffSetListL = CalveFen.ParseString.ParaseToDouble(widthOffsetUpL);
                    List<double> upOffSetListR = CalveFen.ParseString.ParaseToDouble(widthOffsetUpR);
                    List<double> downOffSetListL = CalveFen.ParseString.ParaseToDouble(widthOffsetDownL);
                    List<double> downOffSetListR = CalveFen.ParseString.ParaseToDouble(widthOffsetDownR);

                    // Up side with positive offsets. With entries 2 and 3, cumulative mode places
                    // lines at 2 and 5 from startLine1. Chained mode places the first at 2 from
                    // startLine1 and the next at 3 from that line.
                    for (int i = 0; i < upOffSetListL.Count; i++) {
                        if (offsetFromStartLine) {
                            upOffSetValueL += upOffSetListL[i];
                            upOffSetValueR += upOffSetListR[i];
                            Line tempLineL = AcadAssist.OffsetLineToBoarder(startLine1, upOffSetValueL, glx1, glx2);
                            Line tempLineR = AcadAssist.OffsetLineToBoarder(startLine1, upOffSetValueR, glx1, glx2);
                            hqxs.Add(new Line(tempLineL.StartPoint, tempLineR.EndPoint));                            
                        } else {
                            upOffSetValueL = upOffSetListL[i];
                            upOffSetValueR = upOffSetListR[i];
                            if (i == 0) {
                                Line tempLineL = AcadAssist.OffsetLineToBoarder(startLine1, upOffSetValueL, glx1, glx2);
                                Line tempLineR = AcadAssist.OffsetLineToBoarder(startLine1, upOffSetValueR, glx1, glx2);
                                hqxs.Add(new Line(tempLineL.StartPoint, tempLineR.EndPoint));  
                            } 
                            else {
                                Line tempLineL = AcadAssist.OffsetLineToBoarder(hqxs[hqxs.Count - 1], upOffSetValueL, glx1, glx2);
                                Line tempLineR = AcadAssist.OffsetLineToBoarder(hqxs[hqxs.Count - 1], upOffSetValueR, glx1, glx2);
                                hqxs.Add(new Line(tempLineL.StartPoint, tempLineR.EndPoint));
                            }
                        }
                    }
                    upOffSetValueL = 0;
                    upOffSetValueR = 0;
                    // Down side: the entries are negated so the lines fall on the other side of
                    // startLine1. In chained mode the first entry again measures from startLine1.
                    for (int i = 0; i < downOffSetListL.Count; i++) {
                        if (offsetFromStartLine) {
                            downOffSetValueL -= downOffSetListL[i];
                            downOffSetValueR -= downOffSetListR[i];
                            Line tempLineL = AcadAssist.OffsetLineToBoarder(startLine1, downOffSetValueL, glx1, glx2);
                            Line tempLineR = AcadAssist.OffsetLineToBoarder(startLine1, downOffSetValueR, glx1, glx2);
                            hqxs.Add(new Line(tempLineL.StartPoint, tempLineR.EndPoint));
                        } else {
                            downOffSetValueL = -downOffSetListL[i];
                            downOffSetValueR = -downOffSetListR[i];
                            if (i == 0) {
                                Line tempLineL = AcadAssist.OffsetLineToBoarder(startLine1, downOffSetValueL, glx1, glx2);
                                Line tempLineR = AcadAssist.OffsetLineToBoarder(startLine1, downOffSetValueR, glx1, glx2);
                                hqxs.Add(new Line(tempLineL.StartPoint, tempLineR.EndPoint));
                            } else {
                                Line tempLineL = AcadAssist.OffsetLineToBoarder(hqxs[hqxs.Count - 1], downOffSetValueL, glx1, glx2);
                                Line tempLineR = AcadAssist.OffsetLineToBoarder(hqxs[hqxs.Count - 1], downOffSetValueR, glx1, glx2);
                                hqxs.Add(new Line(tempLineL.StartPoint, tempLineR.EndPoint));
                            } 
                        }
                    }  
                }
                
                // Non-empty stored lines override both the computed and the text-mode lines.
                if (user_storedLines.Count != 0) {
                    hqxs.Clear();
                    for (int i = 0; i < m_storedLines.Count; i++) {
                        Line line = AcadAssist.LineToBorder(user_storedLines[i], glx1, glx2);
                        hqxs.Add(line);
                    }
                }
                // Sorted with CompairLineStartY. The code that follows treats the first line as
                // the lower boundary and the last as the upper one; those two go on gz2layer and
                // the lines between on gz1layer.
                CompairLineStartY compair = new CompairLineStartY();
                hqxs.Sort(compair);                

                if (drawStartLine) {
                    // Start line extended at both ends past the wider border gap plus 5 *
                    // BlockScale.
                    block.AddLine(AcadAssist.ExtendLineBoth(user_startLine, Math.Max(m_glWidth1, m_glWidth2) + 5 * block.style.BlockScale), CommonLayer.zerolayer);
                }

                for (int i = 0; i < hqxs.Count; i++) {
                    if (i == 0 || i == hqxs.Count - 1) {
                        block.AddLine(hqxs[i], CommonLayer.gz2layer);
                    } else {
                        block.AddLine(hqxs[i], CommonLayer.gz1layer);
                    }
                }

                // The border lines are passed as DimBuban's two border arguments.
                DimBuban(block, glx1, glx2, hqxs, user_startLine);

                // If text mode parsed no entries, hqxs is empty here and this index throws. The
                // catch then shows the error message.
                Line hqx1 = hqxs[hqxs.Count - 1];
                Line hqx2 = hqxs[0];


                // Unit normal of the reference line. Edge copies are shifted along it for the
                // upper side and against it for the lower side.
                Vector3d kxbVector = startLine1.StartPoint.GetVectorTo(startLine1.EndPoint);
                kxbVector = kxbVector.RotateBy(Math.PI / 2, Vector3d.ZAxis);
                Vector3d kxbUnik = kxbVector.GetNormal();  //上下翼缘单位向量

                // Runs only for a curved upper edge when dimensions are on. Copies of the trimmed
                // edge, the full edge and the upper dividing line are shifted outward. The widths
                // between the shifted edge and line are sampled, and two end lines close the
                // outline.
                if (!AcadAssist.IsCurveLine(user_cvBoardUp) && drawDimension) {
                    Curve csBoardUp3 = (Curve)curveUp.Clone();      //偏移后的空心板上缘 
                    Curve kxb_cv_boundUp = (Curve)user_cvBoardUp.Clone();//上缘边界线
                    Line hqxUp = (Line)hqx1.Clone();             //上翼缘基线

                    csBoardUp3.TransformBy(Matrix3d.Displacement(kxbUnik.MultiplyBy(dimUpDownOffset * block.style.DimThirdLayer)));
                    kxb_cv_boundUp.TransformBy(Matrix3d.Displacement(kxbUnik.MultiplyBy(dimUpDownOffset * block.style.DimThirdLayer)));
                    hqxUp.TransformBy(Matrix3d.Displacement(kxbUnik.MultiplyBy(dimUpDownOffset * block.style.DimThirdLayer)));

                    XuanBiWidth(block, kxb_cv_boundUp, hqxUp);
                    block.AddCurve(csBoardUp3);                                         //箱梁上边
                    block.AddCurve(hqxUp);                                              //箱梁背西
                    block.AddLine(csBoardUp3.StartPoint, hqxUp.StartPoint, CommonLayer.dimlayer);    //左箱梁边
                    block.AddLine(csBoardUp3.EndPoint, hqxUp.EndPoint, CommonLayer.dimlayer);  //右箱梁边                    
                }
                // Lower-side counterpart, shifted by the negative offset.
                if (!AcadAssist.IsCurveLine(user_cvBoardDn) && drawDimension) {
                    Curve csBoardDn3 = (Curve)curveDn.Clone();      //偏移后的空心板下缘                    
                    Curve kxb_cv_boundDn = (Curve)user_cvBoardDn.Clone();  //下缘边界线
                    Line hqxDn = (Line)hqx2.Clone();                     //下翼缘基线

                    csBoardDn3.TransformBy(Matrix3d.Displacement(kxbUnik.MultiplyBy(-dimUpDownOffset * block.style.DimThirdLayer)));
                    kxb_cv_boundDn.TransformBy(Matrix3d.Displacement(kxbUnik.MultiplyBy(-dimUpDownOffset * block.style.DimThirdLayer)));
                    hqxDn.TransformBy(Matrix3d.Displacement(kxbUnik.MultiplyBy(-dimUpDownOffset * block.style.DimThirdLayer)));
                    XuanBiWidth(block, kxb_cv_boundDn, hqxDn);

                    block.AddCurve(csBoardDn3);                                           //箱梁下边
                    block.AddCurve(hqxDn);                                          //箱梁背西
                    block.AddLine(csBoardDn3.StartPoint, hqxDn.StartPoint, CommonLayer.dimlayer);  //左箱梁边
                    block.AddLine(csBoardDn3.EndPoint, hqxDn.EndPoint, CommonLayer.dimlayer);      //右箱梁边                    
                }

                //桩号标注
                double deta_angle2 = detaAngle * 180 / Math.PI;
                block.AddTextDimAngle(start, "分孔线桩号", deta_angle2 - 135, 2 * block.style.DimFirstLayer, deta_angle2 + 180);
                block.AddTextDimAngle(end, "分孔线桩号", deta_angle2 - 45, 2 * block.style.DimFirstLayer, deta_angle2);

                //添加说明
                Point3d pt = end+Vector3d.XAxis.MultiplyBy(20*block.style.BlockScale)+Vector3d.XAxis.MultiplyBy(3 * block.style.BlockScale);
                block.AddDirectText(pt,user_startLine.StartPoint.GetVectorTo(user_startLine.EndPoint), "桩号前进方向");

                //其他标注
                Vector3d vc1 = curveUp.StartPoint.GetVectorTo(curveUp.EndPoint);
                Vector3d vc2 = vc1.GetNormal();
                // The upper outer edge label is anchored 1.5 * m_drawScale past the arc-length
                // midpoint. Its leader runs 8 * BlockScale at 60° from the edge chord.
                Point3d ptUp = curveUp.GetPointAtDist(curveUp.GetDistAtPoint(curveUp.EndPoint) * 0.5 + 1.5 * m_drawScale);
                Point3d vecDimEnd = ptUp + vc2.RotateBy(Math.PI / 3, Vector3d.ZAxis).MultiplyBy(8 * block.style.BlockScale);
                block.AddTextDimAngle(ptUp, "边板悬臂外边线", vecDimEnd, deta_angle2);

                // The root label is anchored 1.5 * m_drawScale before the midpoint of the upper
                // dividing line. Its leader runs parallel to the first leader and ends where it
                // meets a line drawn from the first leader's end along the chord, so both labels
                // line up.
                Point3d ptUp2 = hqx1.GetPointAtDist(hqx1.GetDistAtPoint(hqx1.EndPoint) * 0.5 - 1.5 * m_drawScale);
                Line line_dim1 = new Line(vecDimEnd, vecDimEnd + vc2 * 10);
                Line line_hqx1 = new Line(ptUp2, ptUp2 + ptUp.GetVectorTo(vecDimEnd));
                Point3d vecDimEnd1 = AcadAssist.GetIntersectionPoint(line_dim1, line_hqx1);              
                block.AddTextDimAngle(ptUp2, "边板悬臂根部", vecDimEnd1, deta_angle2);
                
                // Lower counterpart: the leader turns -60° with length 9 * BlockScale.
                vc1 = curveDn.StartPoint.GetVectorTo(curveDn.EndPoint);
                Vector3d vc3 = vc1.GetNormal();
                Point3d ptDn = curveDn.GetPointAtDist(curveDn.GetDistAtPoint(curveDn.EndPoint) * 0.5 + 1.5 * m_drawScale);
                Point3d vecDimEnd2 = ptDn + vc3.RotateBy(-Math.PI / 3, Vector3d.ZAxis).MultiplyBy(9 * block.style.BlockScale);
                block.AddTextDimAngle(ptDn, "边板悬臂外边线", vecDimEnd2,  deta_angle2);              
                Point3d ptDn2 = hqx2.GetPointAtDist(hqx2.GetDistAtPoint(hqx2.EndPoint) * 0.5 - 1.5 * m_drawScale);
                Line line_dim2 = new Line(vecDimEnd2, vecDimEnd2 + vc3 * 10);
                Line line_hqx2 = new Line(ptDn2, ptDn2 + ptDn.GetVectorTo(vecDimEnd2));
                Point3d vecDimEnd3 = AcadAssist.GetIntersectionPoint(line_dim2, line_hqx2);                
                block.AddTextDimAngle(ptDn2, "边板悬臂根部", vecDimEnd3, deta_angle2);

                // The dimension and centre layers already hold entities at this point, so turning
                // dimensions off removes whole layers rather than skipping each call.
                if (!drawDimension) {
                    block.RemoveLayer(CommonLayer.dimlayer);
                    block.RemoveLayer(CommonLayer.cenlayer);
                }

                // drawHorizon turns the start line parallel to X about start. Otherwise the
                // initial -alpha rotation is undone about the original pivot.
                if (drawHorizon) {
                    block.TransformBy(Matrix3d.Rotation(-detaAngle, Vector3d.ZAxis, start));
                } else {
                    block.TransformBy(Matrix3d.Rotation(alpha, Vector3d.ZAxis, curveZX_start));
                }
                // Both rotations leave start in place: it is the pivot in one case and equals
                // curveZX_start in the other. Shifting by -start therefore puts start at the
                // origin.
                Vector3d moveVec = -start.GetAsVector();
                block.MoveBlock(moveVec);
            } catch {
                MessageBox.Show("绘图出错，请修改结构定义。可能是结构边线不合理。");
            }
        }

        #region 公用方法,辅助施工参数说明
        /// <summary>
        /// For each dividing line, writes its length and the B/Z tag between it and the previous
        /// line, and adds angle dimensions against the border lines at both ends. It then adds
        /// spacing dimensions along a baseline parallel to the start line, or along the border
        /// lines when isDimItalia is true.
        /// </summary>
        internal void DimBuban(DatabaseToAcad block, Line kxb_hqx_line1, Line kxb_hqx_line2, List<Line> kxbLine, Line m_startLine2) {
            //中部板宽
            for (int i = 0; i < kxbLine.Count; i++) {
                double dist = kxbLine[i].StartPoint.DistanceTo(kxbLine[i].EndPoint);
                double angle1 = kxbLine[i].StartPoint.GetVectorTo(kxbLine[i].EndPoint).AngleOnPlane(kxbLine[i].GetPlane());
                // Length in labelled units: 12.345 at scale 1 becomes "L=12345", with no decimals.
                string strT1 = string.Format("L={0:F0}", dist * 1000 / m_drawScale);
                //摆正文字
                Point3d pt = kxbLine[i].GetPointAtDist(dist * 0.5);
                block.AddText(pt, strT1, block.style.RealTextHeigth, angle1, CommonLayer.dimlayer, false);
                // The last line's label switches to top alignment with its alignment point set to
                // its current position, so it hangs below that point.
                if (i == kxbLine.Count - 1) {
                    DBText text = (DBText)block.GetLastEntity();
                    text.VerticalMode = TextVerticalMode.TextTop;
                    text.AlignmentPoint = text.Position;
                }

                //首尾板块标记Bi，其余标记Zi
                if (i != 0) {
                    string strT2 = string.Format("Z{0}    ", i - 1);
                    strT2 = (i == 1)?string.Format("B{0}    ", 1):strT2;
                    strT2 = (i == kxbLine.Count - 1)?string.Format("B{0}    ", 2):strT2;
                    Point3d ptStart2 = kxbLine[i].GetPointAtDist(dist * 0.5);
                    // Both points are taken at half of line i's length, so the tag sits between
                    // the two lines near their middles. The trailing spaces with right alignment
                    // keep it off that point.
                    Point3d ptEnd2 = kxbLine[i - 1].GetPointAtDist(dist * 0.5);
                    block.AddText(AcadAssist.Mid(ptStart2, ptEnd2), strT2, block.style.RealTextHeigth, angle1, CommonLayer.dimlayer, false);
                    DBText text = (DBText)block.GetLastEntity();
                    text.VerticalMode = TextVerticalMode.TextVerticalMid;
                    text.HorizontalMode = TextHorizontalMode.TextRight;
                    text.AlignmentPoint = text.Position;
                }
                Point3d ptStart = kxbLine[i].StartPoint;
                Point3d ptEnd = kxbLine[i].EndPoint;
                Vector3d vecStart = ptEnd.GetAsVector() - kxbLine[i].StartPoint.GetAsVector();
                Vector3d vecEnd1 = kxb_hqx_line1.EndPoint.GetAsVector() - kxb_hqx_line1.StartPoint.GetAsVector();
                // Angle at the start point between the dividing line and border 1, using arms 2 *
                // BlockScale long.
                Point3d vecEnd1Start = ptStart + vecStart.GetNormal().MultiplyBy(2 * block.style.BlockScale);
                Point3d vecEnd1End = ptStart + vecEnd1.GetNormal().MultiplyBy(2 * block.style.BlockScale);
                block.AddDimAngular(ptStart, vecEnd1Start, vecEnd1End);

                // Angle at the end point between the reversed dividing line and border 2.
                Vector3d vecEnd2 = (kxbLine[i].StartPoint.GetAsVector() - kxbLine[i].EndPoint.GetAsVector());
                Vector3d vecEnd3 = kxb_hqx_line2.EndPoint.GetAsVector() - kxb_hqx_line2.StartPoint.GetAsVector();
                Point3d vecEnd2End = ptEnd + vecEnd2.GetNormal().MultiplyBy(2 * block.style.BlockScale);
                Point3d vecEnd3End = ptEnd + vecEnd3.GetNormal().MultiplyBy(2 * block.style.BlockScale);
                block.AddDimAngular(ptEnd, vecEnd2End, vecEnd3End);              
            }

            //标距标注
            if (!isDimItalia) {
                // Baseline: the offset start line, trimmed to the borders and extended past both
                // ends. Each end is extended by that side's border gap plus dimSideOffset *
                // BlockScale plus DimFirstLayer, so the dimension rows clear the drawing.
                Line tempLine = AcadAssist.OffsetLineToBoarder(m_startLine2, m_startOffset, kxb_hqx_line1, kxb_hqx_line2);
                Point3d tempLine1 = AcadAssist.ExtendLine(tempLine.EndPoint, tempLine.StartPoint, m_glWidth2 * m_drawScale + dimSideOffset * block.style.BlockScale + block.style.DimFirstLayer);
                Point3d tempLine2 = AcadAssist.ExtendLine(tempLine.StartPoint, tempLine.EndPoint, m_glWidth1 * m_drawScale + dimSideOffset * block.style.BlockScale + block.style.DimFirstLayer);

                tempLine = new Line(tempLine1, tempLine2);
                Vector3d vector = tempLine.StartPoint.GetVectorTo(tempLine.EndPoint);
                Vector3d vector1 = vector.RotateBy(Math.PI / 2, Vector3d.ZAxis);

                Vector3d unik = vector1.GetNormal();

                //获得箱梁上伸长线
                List<Point3d> hqxtop = new List<Point3d>();
                List<Point3d> hqxfoot = new List<Point3d>();
                List<Line> hqxline = new List<Line>();
                hqxline.AddRange(kxbLine);
                hqxline.Add(new Line(kxb_hqx_line1.StartPoint, kxb_hqx_line2.StartPoint));
                hqxline.Add(new Line(kxb_hqx_line1.EndPoint, kxb_hqx_line2.EndPoint));
                for (int t = 0; t < hqxline.Count; t++) {
                    Point3d perPt = tempLine.GetClosestPointTo(hqxline[t].StartPoint, true);
                    double dsit = perPt.DistanceTo(hqxline[t].StartPoint);
                    Vector3d vector2 = perPt.GetVectorTo(hqxline[t].StartPoint);
                    Vector3d unik2 = vector2.GetNormal();
                    int sign = unik.IsEqualTo(unik2, new Tolerance(0.01, 0.01)) ? 1 : -1;

                    Point3d perPt2 = tempLine.GetClosestPointTo(hqxline[t].EndPoint, true);
                    double dsit2 = perPt2.DistanceTo(hqxline[t].EndPoint);
                    Vector3d vector3 = perPt2.GetVectorTo(hqxline[t].EndPoint);
                    Vector3d unik3 = vector3.GetNormal();
                    int sign2 = unik.IsEqualTo(unik3, new Tolerance(0.01, 0.01)) ? 1 : -1;

                    hqxtop.Add(tempLine.StartPoint + sign * dsit * unik);
                    hqxfoot.Add(tempLine.EndPoint + sign2 * dsit2 * unik);
                }
                // With the two border connectors always added, each row holds at least two points.
                // The chained row sits at DimFirstLayer and the overall dimension from first to
                // last point at DimSecondLayer.
                CompairPoint3dY compair = new CompairPoint3dY();
                hqxtop.Sort(compair);
                hqxfoot.Sort(compair);

                //标注线点
                List<Point3d> dimPts = new List<Point3d>();
                block.AddDimAlignedToPointsCombine(hqxtop, block.style.DimFirstLayer, dimPts, 1000 / m_drawScale);
                block.AddDimAlignedToPointsCombine(hqxfoot, -block.style.DimFirstLayer, dimPts, 1000 / m_drawScale);

                block.AddDimAligned(hqxtop[0], hqxtop[hqxtop.Count - 1], block.style.DimSecondLayer);
                block.AddDimAligned(hqxfoot[0], hqxfoot[hqxfoot.Count - 1], -block.style.DimSecondLayer);                
                return;
            }
            // The alternative layout projects start points onto border 1 shifted by half of
            // DimFirstLayer. End points are projected onto border 2 shifted the other way.
            Line offsetDownLine = AcadAssist.GetOffsetLineToLeft(kxb_hqx_line1, block.style.DimFirstLayer * 0.5);
            Line offsetTopLine = AcadAssist.GetOffsetLineToLeft(kxb_hqx_line2, -block.style.DimFirstLayer * 0.5);
            List<Point3d> dimTopPts = new List<Point3d>();
            List<Point3d> dimDownPts = new List<Point3d>();


            List<Line> dimPositionLine = new List<Line>();
            dimPositionLine.AddRange(kxbLine);
            dimPositionLine.Add(new Line(kxb_hqx_line1.StartPoint, kxb_hqx_line2.StartPoint));
            dimPositionLine.Add(new Line(kxb_hqx_line1.EndPoint, kxb_hqx_line2.EndPoint));
            for (int i = 0; i < dimPositionLine.Count; i++) {
                Point3d topPoint = offsetDownLine.GetClosestPointTo(dimPositionLine[i].StartPoint, true);
                Point3d downPoint = offsetTopLine.GetClosestPointTo(dimPositionLine[i].EndPoint, true);
                dimTopPts.Add(topPoint);
                dimDownPts.Add(downPoint);
            }

            CompairPoint3dY compair2 = new CompairPoint3dY();
            dimTopPts.Sort(compair2);
            dimDownPts.Sort(compair2);

            List<Point3d> dimPts1 = new List<Point3d>();
            block.AddDimAlignedToPointsCombine(dimTopPts, block.style.DimFirstLayer, dimPts1, 1000 / m_drawScale);
            block.AddDimAlignedToPointsCombine(dimDownPts, -block.style.DimFirstLayer, dimPts1, 1000 / m_drawScale);
            block.AddDimAligned(dimTopPts[0], dimTopPts[dimTopPts.Count - 1], block.style.DimSecondLayer);
            block.AddDimAligned(dimDownPts[0], dimDownPts[dimDownPts.Count - 1], -block.style.DimSecondLayer);            
        }
        #endregion

        #region 新增标注，标翼线宽度
        /// <summary>
        /// 标翼缘线轮廓的宽度
        /// </summary>
        /// <param name="line">要标注的翼缘线轮廓上下限</param>
        internal void XuanBiWidth(DatabaseToAcad block, Curve cv1,Line line) {
            //对line从左向右进行采样

            double len = line.StartPoint.DistanceTo(line.EndPoint);
            //计算实例化点
            Vector3d vector = line.StartPoint.GetVectorTo(line.EndPoint);
            // The sample direction is perpendicular to the dividing line, rotated +90° from its
            // start-to-end direction.
            vector = vector.GetNormal();
            Vector3d uniformDim = vector.RotateBy(Math.PI / 2, Vector3d.ZAxis);

            //计算采样间距
            double[] xdists = KXBMath.BJ4(len, shortLineDist * m_drawScale, 0.5 * m_drawScale);
            double dist = 0;
            for (int i = 0; i < xdists.Length - 1; i++) {
                dist += xdists[i];
                Point3d startDimPt = line.GetPointAtDist(dist);
                
                // An unbounded construction line through the sample point. Only the edge curve
                // limits where it can meet.
                Xline dimLine = new Xline();
                dimLine.BasePoint = startDimPt;
                dimLine.UnitDir = uniformDim;
                // 获得交点
                Point3dCollection pts = new Point3dCollection();
                AcadAssist.GetIntersectionPoint(cv1, (Curve)dimLine);
                cv1.IntersectWith(dimLine, Intersect.OnBothOperands, pts, 0, 0);
                // Zero or several crossings throw, and the exception ends the whole Draw in its
                // catch.
                if (pts.Count != 1) {
                    throw new Exception("计算边板宽度,交点个数不等于1");
                }
                Line shortLine = new Line(startDimPt, pts[0]);
                shortLine.Layer = CommonLayer.dimlayer;

                //添加标注                
                Vector3d vec = shortLine.EndPoint.GetAsVector() - shortLine.StartPoint.GetAsVector();
                double dist1 = shortLine.StartPoint.DistanceTo(shortLine.EndPoint);
                // The label sits on the curve end of the short line, rotated along it, narrowed to
                // 0.75 width and valued as length * 1000 / m_drawScale.
                DBText text = new DBText();
                text.Rotation = vec.AngleOnPlane(line.GetPlane());
                text.TextString = string.Format("{0:0}", dist1 * 1000 / m_drawScale);
                text.Height = block.style.RealTextHeigth;
                text.WidthFactor = 0.75;
                text.VerticalMode = TextVerticalMode.TextVerticalMid;
                text.Position = shortLine.EndPoint;
                text.AlignmentPoint = shortLine.EndPoint;
                text.TextStyleId = CommonSimbel.textStyleId;
                
                text.Layer = CommonLayer.dimlayer;

                block.AddEntity(shortLine);
                block.AddEntity(text);


            }
            //加宽标注线
            Point3d closePoint = cv1.GetClosestPointTo(line.StartPoint, false);
            // The nearest curve point is compared in Y with the line's start, so the dimension row
            // goes on the same side as the edge. The row chains the same spacings used for
            // sampling.
            int sign = (closePoint.Y < line.StartPoint.Y) ? -1 : 1;
            Point3d dimStart = line.StartPoint + sign * uniformDim * block.style.DimSecondLayer;
            Point3d dimEnd = line.EndPoint + sign * uniformDim * block.style.DimSecondLayer;
            List<double> dimDist = new List<double>();
            dimDist.AddRange(xdists);
            block.AddDimAlignedToPointsCombine(dimStart, dimEnd, sign * block.style.DimFirstLayer, dimDist,1000/m_drawScale);
        }
        #endregion        
    }
}
