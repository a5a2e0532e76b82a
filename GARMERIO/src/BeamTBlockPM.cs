/*
 * Builds and draws the plan view of one small box girder. SetLenth picks section sizes from the
 * span length. SetLinePM copies the picked centre line, the two edge curves and the cross lines,
 * turns them to a common direction, and derives the end skew angles and the cross-beam spacing.
 * Draw turns these values into two side outlines and a set of cross beams, which it writes to a
 * DatabaseToAcad block; it calls GetHLLine to rebuild the cross-beam lines. If SetLinePM has not
 * run, every method falls back to a straight line from the origin along X of length L. Both
 * SetLenth and SetLinePM assign L, so whichever runs last decides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using GARMERIO;
namespace GARMERIO
{
    class BeamTBlockPM:BaseBlock
    {
        /// <summary>
        /// Span length. It is replaced by SetLenth or by the centre line's length in SetLinePM, and
        /// it sets the far end of the fallback lines and the right-hand positions L - Ld and L -
        /// LxDHL.
        /// </summary>
        internal double L = 10000;    // 小箱梁全长；
        /// <summary>
        /// Stays null until SetLinePM runs. After that it always points in +X (its StartPoint.X is
        /// no greater than its EndPoint.X), because both SetLinePM and Draw reverse it otherwise.
        /// </summary>
        private Line center;    // 中心线
        /// <summary>
        /// Its start and end points, paired with those of borderUp, form the two skewed end edges
        /// that alf1 and alf2 are measured from.
        /// </summary>
        private Curve borderDn;    // 湿接缝底部边缘线；
        private Curve borderUp;    // 湿接缝顶部边缘线；

        /// <summary>
        /// Set by SetLenth from the length bracket; Hgb is derived from it as H - 100.
        /// </summary>
        internal double H = 1400;    // 小箱梁截面高度
        /// <summary>
        /// Distance of the fallback upper edge line above the centre. GetHLLine also uses it as the
        /// half-length of each cross line on the minus side.
        /// </summary>
        internal double WT1 = 1200;    // 小箱养上顶板宽度
        /// <summary>
        /// Distance of the fallback lower edge line below the centre. GetHLLine also uses it as the
        /// half-length of each cross line on the plus side.
        /// </summary>
        internal double WT2 = 1200;    // 小箱梁下顶板宽度
        /// <summary>
        /// Full width across the two outlines at Ld + Ldx from each end, where Draw narrows them
        /// from WD.
        /// </summary>
        internal double WFb = 200;    // 小箱梁锚垫块尺寸
        internal double WX = 170;    // 小箱梁泄水孔直径
        /// <summary>
        /// Full width across the two outlines at the beam ends and at Ld from each end.
        /// </summary>
        internal double WD = 550;    // 小箱梁端立柱直径
        internal double HT  = 180;    // 小箱梁上翼缘板厚度
        internal double HD  = 230;    // 小箱梁端立柱厚度
        internal double HTY = 160;    // 小箱梁预应力孔直径
        internal double HDY = 175;    // 小箱梁端预应力孔道直径
        internal double iT  = 0.015;  // 小箱梁横坡坡度向下；
        internal double Hgb = 1300;   // 小箱梁梁高度；

        internal Point3d DeckPoint = new Point3d();    // 小箱梁梁面块标记位置；
        internal List<Point3d> dmPoints = new List<Point3d>();    // 小箱梁梁面砖块标记位置；
        internal List<Point3d> gbPoints = new List<Point3d>();    // 小箱梁梁底板标记位置;

        // 找出小箱梁的位置，左端，中间，右端
        internal enum BeamLocate
        {
           Left = 0,
           Mid  = 1,
           Right = 2,
        }

        /// <summary>
        /// Decides which outline Draw breaks where cross beams pass. Mid breaks both. Left breaks
        /// the minus-Y outline and draws the plus-Y one whole. Right does the reverse.
        /// </summary>
        internal BeamLocate type = BeamLocate.Mid;    // 标记小箱梁在横向上的位置，左侧、中部、右侧或单跨中部

        /// <summary>
        /// Angle of the left end edge measured from the perpendicular to the centre line. Draw uses
        /// its cosine and tangent, so it must stay away from ±π/2.
        /// </summary>
        internal double alf1 = Math.PI / 6;    // 小箱梁湿接缝与小箱梁左侧夹角
        internal double alf2 = Math.PI / 6;    // 小箱梁湿接缝与小箱梁右侧夹角

        /// <summary>
        /// Distance from each beam end to the point where the outline stops being WD wide. Draw
        /// uses it at the start and at L - Ld.
        /// </summary>
        internal double Ld  = 2000;   // 小箱梁左侧端立柱中心线到小箱梁梁端的距离；
        /// <summary>
        /// Extra distance past Ld where the outline reaches WFb width, measured from both ends.
        /// </summary>
        internal double Ldx = 2000;   // 小箱梁端间隔；

        internal double ZHLK = 250;   // 支座横梁宽度
        internal double DHLK = 250;   // 底板横梁宽度；
        /// <summary>
        /// Distance of the first and last cross beams from the beam ends. GetHLLine places them at
        /// LxDHL and at L - LxDHL.
        /// </summary>
        internal double LxDHL = 500;  // 底板横梁左侧距离小箱梁梁端的距离；

        /// <summary>
        /// Holds gaps rather than positions: the first entry is measured from the start, and each
        /// later entry from the previous cross line. GetHLLine sums them back into positions.
        /// </summary>
        internal List<double> HLx = new List<double>();       // 第一个底板横梁与小箱梁前端的距离
        /// <summary>
        /// One angle per entry of HLx, in the same order, as returned by AcadAssist.GetRotateAngle
        /// against the perpendicular of the centre line.
        /// </summary>
        internal List<double> HLa = new List<double>();       // 第一个底板横梁底部边缘线与小箱梁前端的夹角

        // 根据梁长，设定梁的基本尺寸
        internal void SetLenth(double LL)
        {
            // Every size is reset to its base value first, so a second call does not keep values
            // left by an earlier, longer length.
            L = LL;
            H = 1400;    // 小箱梁截面高度
            // These widths replace the 1200 initial values with 750.
            WT1 = 750;    // 小箱梁上顶板宽度
            WT2 = 750;    // 小箱梁下顶板宽度
            WFb = 200;    // 小箱梁锚垫块尺寸
            WX  = 170;    // 小箱梁泄水孔直径
            WD  = 550;    // 小箱梁端立柱直径
            HT  = 180;    // 小箱梁上翼缘板厚度
            HD  = 230;    // 小箱梁端立柱厚度
            HTY = 160;    // 小箱梁预应力孔直径
            HDY = 170;    // 小箱梁端预应力孔道直径

            // The branches step H by 300 for each 5000 of length, and HD rises to 350 above 35000.
            // For example, L = 32000 gives H = 2000, HD = 230 and Hgb = 1900. Every branch sets
            // HDY to 175, which overrides the 170 set just above.
            if ((L <= 25000))
            {
                H = 1400;    // 小箱梁截面高度
                HD = 230;    // 小箱梁端立柱厚度
                HDY = 175;    // 小箱梁端预应力孔道直径
            }
            else if ( (25000<L) && (L <= 30000) )
            {
                H = 1700;    // 小箱梁截面高度
                HD = 230;    // 小箱梁端立柱厚度
                HDY = 175;    // 小箱梁端预应力孔道直径
            }
            else if ((30000 < L) && (L <= 35000))
            {
                H = 2000;    // 小箱梁截面高度
                HD = 230;    // 小箱梁端立柱厚度
                HDY = 175;    // 小箱梁端预应力孔道直径
            }
            else if ((35000 < L) && (L <= 40000))
            {
                H = 2300;    // 小箱梁截面高度
                HD = 350;    // 小箱梁端立柱厚度
                HDY = 175;    // 小箱梁端预应力孔道直径
            }
            else if ((40000 < L) && (L <= 45000))
            {
                H = 2600;    // 小箱梁截面高度
                HD = 350;    // 小箱梁端立柱厚度
                HDY = 175;    // 小箱梁端预应力孔道直径
            }
            else
            {
                // Lengths above 45000 keep the same sizes as the 40000–45000 bracket.
                H = 2600;    // 小箱梁截面高度
                HD = 350;    // 小箱梁端立柱厚度
                HDY = 175;    // 小箱梁端预应力孔道直径
            }
            Hgb = H - 100;
        }

        // 梁起始点坐标
        internal Point3d StartPointX 
        {
            // Gives the origin until SetLinePM has stored a centre line.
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
        }    // 小箱梁梁面起点坐标；

        // 定义小箱梁及相关参数；
        internal void SetLinePM(Line x_center, Curve x_borderDn, Curve x_borderUp, List<Line> midHLLines, int drawScale)
        {
            // Clones are stored so that the later reversing and scaling do not change the caller's
            // entities.
            center = (Line)x_center.Clone();
            borderDn = (Curve)x_borderDn.Clone();
            borderUp = (Curve)x_borderUp.Clone();

            List<Line> x_midHLLines = new List<Line>();
            for (int i = 0; i < midHLLines.Count; i++)
            {
                x_midHLLines.Add((Line)midHLLines[i].Clone());
            }
            
            // 统一线的方向；
            if (center != null)
            {
                // Beam curves are oriented left to right. Cross lines are oriented bottom to top,
                // so that a cross line's StartPoint is its lower end; Draw relies on this to pick
                // which end it draws toward.
                if (center.StartPoint.X > center.EndPoint.X)
                {
                    center = AcadAssist.ReverseLine(center);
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
            for (int i = 0; i < x_midHLLines.Count; i++)
            {
                if (x_midHLLines[i].StartPoint.Y > x_midHLLines[i].EndPoint.Y)
                {
                    x_midHLLines[i] = AcadAssist.ReverseLine(x_midHLLines[i]);
                }
            }

            // 将所有坐标比例调整为千；
            if (drawScale == 1)
            {
                center.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                borderDn.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                borderUp.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));

                for (int i = 0; i < x_midHLLines.Count; i++)
                {
                    x_midHLLines[i].TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                }
            }

            // L is taken from the scaled centre line, which replaces any value set by SetLenth.
            L = center.Length;
            // v30 is the centre direction turned 90° counter-clockwise, the perpendicular that all
            // skew angles here are measured from.
            Vector3d v30 = (center.StartPoint.GetVectorTo(center.EndPoint)).RotateBy(Math.PI / 2, Vector3d.ZAxis);
            // The left end edge runs from the start of the lower edge curve to the start of the
            // upper one. The right end edge, for alf2, is built the same way from the end points.
            Vector3d v1 = (borderDn.StartPoint).GetVectorTo(borderUp.StartPoint);
            alf1 = AcadAssist.GetRotateAngle(v30, v1);

            Vector3d v2 = (borderDn.EndPoint).GetVectorTo(borderUp.EndPoint);
            alf2 = AcadAssist.GetRotateAngle(v30, v2);


            HLx.Clear();
            HLa.Clear();
            // The first entry is the distance along the centre line to the first cross line. Each
            // later entry subtracts the previous cross line's distance. GetHLLine adds the entries up
            // again to get positions.
            for (int i = 0; i < x_midHLLines.Count; i++)
            {
                // A worked example: cross lines meeting the centre line at 5000, 12000 and 20000
                // give HLx = 5000, 7000, 8000. Each new entry is its own distance minus the sum of
                // the earlier gaps, and that sum equals the previous line's distance.
                Point3d iPit = AcadAssist.GetIntersectionPoint(center, x_midHLLines[i]);
                double iLength = center.GetDistAtPoint(iPit);
                
                Vector3d p30 = x_midHLLines[i].StartPoint.GetVectorTo(x_midHLLines[i].EndPoint);
                double iAlf = AcadAssist.GetRotateAngle(v30, p30);

                if (i == 0)
                {
                    HLx.Add(iLength);
                }
                else
                {
                    HLx.Add(iLength - HLx.Sum());
                }
                HLa.Add(iAlf);
            }
        }

        // 计算获取小箱梁下部所有的现浇结构体线圈，用于配筋；
        internal List<Curve> GetXuanBiLine(bool isLeft)
        {
            // Uses the same fallback centre line as Draw and GetHLLine when SetLinePM has not run.
            Line baseLine = null;
            if (center == null)    // 如果初始中心线为空，则创建一条；
            {
                baseLine = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                baseLine = (Line)center.Clone();
            }

            // 将线上的点标定出来；
            List<Curve> curves = new List<Curve>();
            Vector3d vector = (baseLine.StartPoint.GetVectorTo(baseLine.EndPoint)).GetNormal();

            // Returns a pair: the edge curve on the chosen side, then a copy of the centre line.
            // The edge is the stored object itself, not a copy, and it is null if SetLinePM has
            // not run.
            if (isLeft)
            {
                curves.Add(borderUp);
                curves.Add((Line)baseLine.Clone());
            }
            else
            {
                curves.Add(borderDn);
                curves.Add((Line)baseLine.Clone());
            }
            return curves;
        }  

        // 绘制小箱梁平面；
        public override void Draw(DatabaseToAcad block)
        {
            // The same orientation step as in SetLinePM runs again here, because the point offsets
            // below assume a left-to-right beam.
            if (center != null)
            {
                if (center.StartPoint.X > center.EndPoint.X)
                {
                    center = AcadAssist.ReverseLine(center);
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
            
            Line baseLine = null;
            Curve borderD = null, borderU = null;
            if (center == null)    // 如果初始中心线为空，则创建一条；
            {
                baseLine = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                baseLine = (Line)center.Clone();
            }
            if (borderDn == null)   // 如果初始中心线为空，则创建一条；
            {
                // The fallback edge lines are straight lines at -WT2 and +WT1, running from X = 0
                // to X = L.
                borderD = new Line(new Point3d(0, -WT2, 0), new Point3d(L, -WT2, 0));
            }
            else
            {
                borderD = (Curve)borderDn.Clone();
            }
            if (borderUp == null)   // 如果初始中心线为空，则创建一条；
            {
                borderU = new Line(new Point3d(0, WT1, 0), new Point3d(L, WT1, 0));
            }
            else
            {
                borderU = (Curve)borderUp.Clone();
            }

            // These two lines join the lower and upper edge ends. They are passed below as the
            // limits for the drawn centre line.
            Line tempU2D = new Line(borderD.StartPoint, borderU.StartPoint);    // 梁左侧端头斜面边缘线
            Line tempU2U = new Line(borderD.EndPoint, borderU.EndPoint);        // 梁右侧端头斜面边缘线

            // 将线上的点标定出来；
            Vector3d normal = (baseLine.StartPoint.GetVectorTo(baseLine.EndPoint)).GetNormal();
            Point3d startPoint = baseLine.StartPoint;
            // The offset length WD/2/cos(alf1), along the direction turned 90° + alf1, keeps the
            // perpendicular distance from the centre at WD/2. For example, WD = 550 and alf1 = π/6
            // give about 317.5 along the skewed end edge. p1 lies on the +Y side and p2 on the -Y
            // side.
            Point3d p1 = startPoint + normal.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (WD / 2) / Math.Cos(alf1);
            Point3d p2 = startPoint - normal.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (WD / 2) / Math.Cos(alf1);
            
            Point3d endPoint = baseLine.EndPoint;
            Point3d p11 = endPoint + normal.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (WD / 2) / Math.Cos(alf2);
            Point3d p22 = endPoint - normal.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (WD / 2) / Math.Cos(alf2);

            Point3d point2 = baseLine.GetPointAtDist(Ld);
            // These offsets are applied in world X and Y, not along the beam, so they match the
            // end skew only for a beam lying along X. With WD = 550 and alf1 = π/6, the shift is
            // about 158.8 in X and 275 in Y.
            Point3d point1 = new Point3d(point2.X + Math.Tan(alf1) * WD / 2, point2.Y + WD / 2, 0);
            Point3d point3 = new Point3d(point2.X - Math.Tan(alf1) * WD / 2, point2.Y - WD / 2, 0);

            Point3d point22 = baseLine.GetPointAtDist(Ld + Ldx);
            Point3d point11 = new Point3d(point22.X + Math.Tan(alf1) * WFb / 2, point22.Y + WFb / 2, 0);
            Point3d point33 = new Point3d(point22.X - Math.Tan(alf1) * WFb / 2, point22.Y - WFb / 2, 0);


            // The right half mirrors the left: it uses alf2, and distances are measured back from
            // L.
            Point3d point2X = baseLine.GetPointAtDist(L - Ld);                                                      // 端头3， 获取小箱梁右侧立柱中心；
            Point3d point1X = new Point3d(point2X.X + Math.Tan(alf2) * WD / 2, point2X.Y + WD / 2, 0);             //   1左
            Point3d point3X = new Point3d(point2X.X - Math.Tan(alf2) * WD / 2, point2X.Y - WD / 2, 0);             //   3右

            Point3d point22X = baseLine.GetPointAtDist(L - Ld - Ldx);                                               // 梁底可传力构件3 
            Point3d point11X = new Point3d(point22X.X + Math.Tan(alf2) * WFb / 2, point22X.Y + WFb / 2, 0);         // 梁底可传力构件3 左
            Point3d point33X = new Point3d(point22X.X - Math.Tan(alf2) * WFb / 2, point22X.Y - WFb / 2, 0);         // 梁底可传力构件3 右
            
            // pl1 is the open outline on the +Y side. It runs WD/2 from the centre at the ends and
            // narrows to WFb/2 between Ld + Ldx and L - Ld - Ldx. pl2 is the matching outline on
            // the -Y side.
            Polyline pl1 = new Polyline();
            pl1.AddVertexAt(0, new Point2d((p1.X), (p1.Y)), 0, 0, 0);
            pl1.AddVertexAt(1, new Point2d((point1.X), (point1.Y)), 0, 0, 0);
            pl1.AddVertexAt(2, new Point2d((point11.X), (point11.Y)), 0, 0, 0);
            pl1.AddVertexAt(3, new Point2d((point11X.X), (point11X.Y)), 0, 0, 0);
            pl1.AddVertexAt(4, new Point2d((point1X.X), (point1X.Y)), 0, 0, 0);
            pl1.AddVertexAt(5, new Point2d((p11.X), (p11.Y)), 0, 0, 0);

            Polyline pl2 = new Polyline();
            pl2.AddVertexAt(0, new Point2d((p2.X), (p2.Y)), 0, 0, 0);
            pl2.AddVertexAt(1, new Point2d((point3.X), (point3.Y)), 0, 0, 0);
            pl2.AddVertexAt(2, new Point2d((point33.X), (point33.Y)), 0, 0, 0);
            pl2.AddVertexAt(3, new Point2d((point33X.X), (point33X.Y)), 0, 0, 0);
            pl2.AddVertexAt(4, new Point2d((point3X.X), (point3X.Y)), 0, 0, 0);
            pl2.AddVertexAt(5, new Point2d((p22.X), (p22.Y)), 0, 0, 0);
            
            #region 绘制底板横梁；
            List<Line> mids = null;
            List<Line> mids1 = null;
            List<Line> mids2 = null;
            
            // mids holds the cross-beam centre lines. mids1 and mids2 hold the two edges of each
            // cross beam, offset by +d/2 and -d/2. All three lists have the same count and order.
            GetHLLine(out mids, out mids1, out mids2);
            
            for (int i = 0; i < mids.Count; i++)
            {
                block.AddLine(mids[i], CommonLayer.cenlayer);
            }

            for (int i = 0; i < mids1.Count; i++)
            {
                // These take one intersection of each cross-beam edge with each outline, as
                // AcadAssist.GetIntersectionPoint returns it.
                Point3d ip1 = AcadAssist.GetIntersectionPoint(pl2, mids1[i]);           // 左侧
                Point3d ip2 = AcadAssist.GetIntersectionPoint(pl2, mids2[i]);           // 左侧
                Point3d ip12 = AcadAssist.GetIntersectionPoint(pl1, mids1[i]);          // 右侧；
                Point3d ip22 = AcadAssist.GetIntersectionPoint(pl1, mids2[i]);          // 右侧：

                // The stub of each cross-beam edge is drawn from the outline to the line's outer
                // end. For the -Y outline this is the StartPoint, which is the lower end after
                // GetHLLine's reversal; for the +Y outline it is the EndPoint.
                if (type == BeamLocate.Mid || type == BeamLocate.Left)
                {
                    block.AddLine(ip1, mids1[i].StartPoint, CommonLayer.gz2layer);
                    block.AddLine(ip2, mids2[i].StartPoint, CommonLayer.gz2layer);
                }
                if (type == BeamLocate.Mid || type == BeamLocate.Right)
                {
                    block.AddLine(ip12, mids1[i].EndPoint, CommonLayer.gz2layer);
                    block.AddLine(ip22, mids2[i].EndPoint, CommonLayer.gz2layer);
                }
            }

            if (type == BeamLocate.Mid || type == BeamLocate.Right)
            {
                List<Point3d> allP12 = new List<Point3d>();
                for (int i = 0; i < mids1.Count; i++)
                {
                    Point3dCollection p01 = new Point3dCollection();
                    pl1.IntersectWith(mids1[i], Intersect.OnBothOperands, p01, IntPtr.Zero, IntPtr.Zero);
                    for (int j = 0; j < p01.Count; j++)
                    {
                        allP12.Add(p01[j]);
                    }
                    Point3dCollection p02 = new Point3dCollection();
                    pl1.IntersectWith(mids2[i], Intersect.OnBothOperands, p02, IntPtr.Zero, IntPtr.Zero);
                    for (int j = 0; j < p02.Count; j++)
                    {
                        allP12.Add(p02[j]);
                    }
                }

                // The outline is split at every crossing, sorted with CompairPoint3dX, and only
                // the even-numbered pieces are drawn. The odd pieces lie between the two edges of
                // one cross beam, so the outline shows a gap where each cross beam passes. For
                // example, two cross beams give 4 points, 5 pieces and halfCount 3, so pieces 0, 2
                // and 4 are drawn.
                allP12.Sort(new CompairPoint3dX());
                Point3dCollection pg12 = new Point3dCollection();
                for (int i = 0; i < allP12.Count; i++)
                {
                    pg12.Add(allP12[i]);
                }
                DBObjectCollection curveGG12 = pl1.GetSplitCurves(pg12);
                // (Count + 1) / 2 uses integer division, so an odd piece count includes the last
                // piece.
                int halfCount12 = Convert.ToInt32((curveGG12.Count + 1) / 2);
                for (int i = 0; i < halfCount12; i++)
                {
                    block.AddCurve((Curve)curveGG12[i * 2], CommonLayer.gz2layer);
                }
            }

            if (type == BeamLocate.Mid || type == BeamLocate.Left)
            {
                List<Point3d> allIPs = new List<Point3d>();
                for (int i = 0; i < mids1.Count; i++)
                {
                    Point3dCollection p01 = new Point3dCollection();
                    pl2.IntersectWith(mids1[i], Intersect.OnBothOperands, p01, IntPtr.Zero, IntPtr.Zero);
                    for (int j = 0; j < p01.Count; j++)
                    {
                        allIPs.Add(p01[j]);
                    }
                    Point3dCollection p02 = new Point3dCollection();
                    pl2.IntersectWith(mids2[i], Intersect.OnBothOperands, p02, IntPtr.Zero, IntPtr.Zero);
                    for (int j = 0; j < p02.Count; j++)
                    {
                        allIPs.Add(p02[j]);
                    }
                }

                allIPs.Sort(new CompairPoint3dX());
                Point3dCollection pg = new Point3dCollection();
                for (int i = 0; i < allIPs.Count; i++)
                {
                    pg.Add(allIPs[i]);
                }
                DBObjectCollection curveGG = pl2.GetSplitCurves(pg);
                int halfCount = Convert.ToInt32((curveGG.Count + 1) / 2);
                for (int i = 0; i < halfCount; i++)
                {
                    block.AddCurve((Curve)curveGG[i * 2], CommonLayer.gz2layer);
                }
            }
            #endregion

            // On an edge beam, the outer outline has no cross beams crossing it, so it is drawn
            // whole.
            if (type == BeamLocate.Left)
            {
                block.AddPolyline(pl1, CommonLayer.gz2layer);
            }
            if (type == BeamLocate.Right)
            {
                block.AddPolyline(pl2, CommonLayer.gz2layer);
            }

            #region 绘制中心线及其他相关数据；
            // The centre line is sent through AcadAssist.OffsetLineToBoarder with a zero offset
            // and the two end edges, and the curve it returns is drawn.
            Curve offsetCeterline = AcadAssist.OffsetLineToBoarder(baseLine, 0, tempU2D, tempU2U);
            block.AddCurve(offsetCeterline, CommonLayer.cenlayer);

            // 添加中心线长度标注；
            Point3d pgh = baseLine.GetPointAtDist(baseLine.Length * 0.4);
            Vector3d pghv = baseLine.GetFirstDerivative(pgh);
            double ia = pghv.AngleOnPlane(baseLine.GetPlane());
            block.AddText(pgh,
                string.Format("中心线长度{0:F0}", baseLine.Length), 
                block.style.RealTextHeigth * 1000, ia, CommonLayer.dimlayer,
                TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom);

            // 添加角度标注；
            for (int i = 0; i < mids.Count; i++)
            {
                Point3d ipi = AcadAssist.GetIntersectionPoint(baseLine, mids[i]);
                Vector3d pi1 = baseLine.GetFirstDerivative(ipi).GetNormal();
                // pi2 points from a cross line's end to its start, which is its lower end, so
                // every angle opens toward -Y.
                Vector3d pi2 = (mids[i].EndPoint).GetVectorTo(mids[i].StartPoint).GetNormal();
                // For the last cross line, the along-beam arm points back toward the start instead
                // of forward. Each arm is BlockScale × 2000 long.
                if (i == mids.Count -1)
                {
                     block.AddDimAngular(ipi, ipi - pi1 * block.style.BlockScale * 2000, ipi + pi2 * block.style.BlockScale * 2000);
                }
                else
                {
                    block.AddDimAngular(ipi, ipi + pi1 * block.style.BlockScale * 2000, ipi + pi2 * block.style.BlockScale * 2000);
                }
            }
            #endregion
        }

        // 获取横梁中心线，右侧横梁线，左侧横梁线；
        internal void GetHLLine(out List<Line> hlCenter, out List<Line> hlLinesL, out List<Line> hlLinesR)
        {
            // Uses the same fallback lines as Draw, so it can run before SetLinePM. In that case
            // HLx and HLa are empty, and only the two end cross beams at LxDHL and L - LxDHL are
            // produced.
            Line baseLine = null;
            Curve borderD = null, borderU = null;
            if (center == null)    // 如果初始中心线为空，则创建一条；
            {
                baseLine = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                baseLine = (Line)center.Clone();
            }
            if (borderDn == null)   // 如果初始中心线为空，则创建一条；
            {
                borderD = new Line(new Point3d(0, -WT2, 0), new Point3d(L, -WT2, 0));
            }
            else
            {
                borderD = (Curve)borderDn.Clone();
            }
            if (borderUp == null)   // 如果初始中心线为空，则创建一条；
            {
                borderU = new Line(new Point3d(0, WT1, 0), new Point3d(L, WT1, 0));
            }
            else
            {
                borderU = (Curve)borderUp.Clone();
            }

            hlCenter = new List<Line>();
            hlLinesL = new List<Line>();
            hlLinesR = new List<Line>();

            List<double> midPositionLength = new List<double>();
            // The list starts in the same order as midAlf below: the left end beam, the positions
            // summed from the HLx gaps, then the right end beam. For example, LxDHL = 500, HLx =
            // 5000, 7000 and L = 30000 give 500, 5000, 12000, 29500.
            midPositionLength.Add(LxDHL);
            
            double sumHLx = 0;
            for(int i = 0; i < HLx.Count; i++)
            {
                sumHLx += HLx[i];
                midPositionLength.Add(sumHLx);
            }
            midPositionLength.Add(L - LxDHL);
            // order records, for each sorted slot, the index that position had before sorting.
            // This keeps each position matched with its angle when an inner cross line lies nearer
            // an end than LxDHL.
            int[] order = Enumerable.Range(0, midPositionLength.Count).OrderBy(k => midPositionLength[k]).ToArray();
            midPositionLength.Sort();

            double baseLength = baseLine.GetDistAtPoint(baseLine.EndPoint);
            List<Point3d> midPoints = new List<Point3d>();
            for (int i = 0; i < midPositionLength.Count; i++)
            {
                // Positions at or beyond the line's length are dropped. Because the list is
                // sorted, only trailing entries can drop, so slot i still matches order[i].
                if (midPositionLength[i] < baseLength)
                {
                    midPoints.Add(baseLine.GetPointAtDist(midPositionLength[i]));
                }
            }
            // midAlf is built in the unsorted order: alf1 for the first end beam, HLa for the
            // inner beams, and alf2 for the last; order finds each sorted position's angle.
            List<double> midAlf = new List<double>(HLa);
            midAlf.Insert(0, alf1);
            midAlf.Add(alf2);

            // 生成横梁中心线；
            for (int i = 0; i < midPoints.Count; i++)
            {
                // The first and last sorted cross beams take width DHLK and all others take ZHLK.
                double d = (i == 0 || i == midPoints.Count - 1) ? DHLK : ZHLK;
                double ia = midAlf[order[i]];
                
                Point3d pm = midPoints[i];
                Vector3d pmv = baseLine.GetFirstDerivative(pm).GetNormal();

                // As in Draw, dividing by cos(ia) keeps the perpendicular reach at WT2/2 on the
                // plus side and WT1/2 on the minus side, measured along the skewed direction.
                Point3d tp1 = pm + pmv.RotateBy(Math.PI / 2 + ia, Vector3d.ZAxis) * WT2 / 2 / Math.Cos(ia);
                Point3d tp2 = pm - pmv.RotateBy(Math.PI / 2 + ia, Vector3d.ZAxis) * WT1 / 2 / Math.Cos(ia);

                // 生成一条中心线；
                Line temLine = new Line(tp1, tp2);
                // The centre line of each cross beam and its two edges, offset by ±d/2, are each
                // passed through AcadAssist.OffsetLineToBoarder with the two edge curves as
                // limits.
                Line hl = AcadAssist.OffsetLineToBoarder(temLine, 0, borderU, borderD);
                Line hl1 = AcadAssist.OffsetLineToBoarder(hl, d * 0.5, borderU, borderD);
                Line hl2 = AcadAssist.OffsetLineToBoarder(hl, -d * 0.5, borderU, borderD);
                
                {
                    // Each line is reversed if needed so that its StartPoint is its lower end.
                    // Draw depends on this when it joins the -Y outline to StartPoint and the +Y
                    // outline to EndPoint.
                    Point3d p30 = hl.StartPoint;                    
                    if (p30.Y > hl.EndPoint.Y)
                    {
                        hl = AcadAssist.ReverseLine(hl);
                    }
                    Point3d p31 = hl1.StartPoint;                    
                    if (p31.Y > hl1.EndPoint.Y)
                    {
                        hl1 = AcadAssist.ReverseLine(hl1);
                    }
                    Point3d p32 = hl2.StartPoint;
                    if (p32.Y > hl2.EndPoint.Y)
                    {
                        hl2 = AcadAssist.ReverseLine(hl2);
                    }
                }
                // The three output lists are filled in the same step, so index i in each refers to
                // the same cross beam, in order along the beam.
                hlCenter.Add(hl);
                hlLinesL.Add(hl1);
                hlLinesR.Add(hl2);
            }
        }
    }
}
