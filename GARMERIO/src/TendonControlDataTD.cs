/*
 * Describes one tendon in a beam elevation by a few control values (anchor X positions, anchor
 * depths, a mid level Ym, end angles and fillet radii) and builds an AutoCAD polyline from them on
 * demand. Coordinates put the beam top at y = 0 with depth running negative. Top tendons are
 * measured from that line, and bottom tendons from the beam-bottom outline that GetDownStructCurve
 * and GetBeamH derive from downStuctCurve. GetTendonCurve picks one of three builders by tendon
 * type and bottom shape, and Draw, GetPointY and the IsHavePoint family work from its
 * left-to-right result or the stored X values. SetData works the other way, reading the control
 * values back off an existing tendon polyline.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    internal class TendonControlDataTD : TendonData
    {
        #region 成员与属性
        /// <summary>
        /// Degree view of Ang1 rounded to one decimal, e.g. 0.261799 rad reads as 15.0; the setter
        /// converts to radians without rounding.
        /// </summary>
        internal double Ang1360
        {
            get
            {
                return Math.Round(this.Ang1 * 180.0 / Math.PI, 1);
            }
            set
            {
                this.Ang1 = value * Math.PI / 180.0;
            }
        }
        /// <summary>
        /// Degree view of Ang2 with the same one-decimal rounding on read and no rounding on write.
        /// </summary>
        internal double Ang2360
        {
            get
            {
                return Math.Round(this.Ang2 * 180.0 / Math.PI, 1);
            }
            set
            {
                this.Ang2 = value * Math.PI / 180.0;
            }
        }
        /// <summary>
        /// Reads only R1, rounded to a whole number, but a write sets R1 and R2 together, so any
        /// difference between the two radii is lost.
        /// </summary>
        internal double R
        {
            get
            {
                return Math.Round(this.R1, 0);
            }
            set
            {
                this.R1 = this.R2 = value;
            }
        }
        /// <summary>
        /// Returns the beam-bottom outline ordered left to right and reaching at least past both
        /// anchors.
        /// </summary>
        internal Polyline GetDownStructCurve()
        {
            if (this.downStuctCurve == null)
            {
                // With no bottom curve stored, a flat bottom 2000 below the top is assumed,
                // running from X1 - 500 to X2 + 500.
                Polyline pl = new Polyline();
                pl.AddVertexAt(0, new Point2d(X1 - 500, -2000), 0, 0, 0);
                pl.AddVertexAt(1, new Point2d(X2 + 500, -2000), 0, 0, 0);
                return pl;
            }
            else
            {
                Polyline pl = this.downStuctCurve.ConvertToPolyline();
                // Orders the outline left to right so the start/end checks below compare against
                // the correct anchors.
                if (pl.StartPoint.X > pl.EndPoint.X)
                {
                    pl = AcadAssist.ReversePolyline(pl);
                }
                if (pl.StartPoint.X > X1)      //起始位置大于左边缘位置=>添加极值点
                {
                    // The new vertex keeps the end's Y, so the outline continues flat to 100 past
                    // the anchor and later intersection and depth lookups at X1 still hit a
                    // segment.
                    pl.AddVertexAt(0, new Point2d(X1 - 100, pl.StartPoint.Y), 0, 0, 0);
                }

                if (pl.EndPoint.X < X2)      //终止位置小于右边缘位置=>添加极值点
                {
                    pl.AddVertexAt(pl.NumberOfVertices, new Point2d(X2 + 100, pl.EndPoint.Y), 0, 0, 0);
                }

                return pl;
            }
        }
        #endregion
        #region 方法
        //克隆对象
        public object Clone()
        {
            // MemberwiseClone shares reference fields, so the bottom curve and both gear blocks
            // are cloned to let offset and mirrored copies change without touching this tendon.
            TendonControlDataTD clone = (TendonControlDataTD)this.MemberwiseClone();
            if (this.downStuctCurve != null)
            {
                clone.downStuctCurve = (TxPolyline)this.downStuctCurve.Clone();
            }
            if (this.dataGearBlock1 != null)
            {
                clone.dataGearBlock1 = (GearBlockStruct)this.dataGearBlock1.Clone();
            }
            if (this.dataGearBlock2 != null)
            {
                clone.dataGearBlock2 = (GearBlockStruct)this.dataGearBlock2.Clone();
            }
            return clone;
        }
        /// <summary>
        /// Depth is returned as a positive number; outside the outline's X range the nearest end
        /// depth is held, so with the default flat bottom every x gives 2000.
        /// </summary>
        internal double GetBeamH(double xPos)
        {
            Polyline pl = this.GetDownStructCurve();
            if (xPos <= pl.StartPoint.X)
            {
                return -pl.StartPoint.Y;
            }
            else if (xPos >= pl.EndPoint.X)
            {
                return -pl.EndPoint.Y;
            }
            else
            {
                return -AcadAssist.GetCoordY(pl, xPos, 0.001);
            }
        }//获取指定位置的梁高值

        /// <summary>
        /// Top tendon: a straight rise from each anchor to a flat line at y = -Ym, with fillets at
        /// the two bends.
        /// </summary>
        private Polyline GetCurveTop()
        {
            double ym = this.Ym;
            //生成钢束轮廓数据
            Point2d pt1, pt2, pt3, pt4;
            pt1 = new Point2d(X1, -Y1);
            // With the defaults X1 = 1000, Y1 = 150, Ym = 80 and 15°: (150 - 80) / tan 15° ≈
            // 261.3, so pt2 ≈ (1261.3, -80).
            pt2 = new Point2d(pt1.X + (Y1 - ym) / Math.Tan(Ang1), pt1.Y + Y1 - ym);
            // Double division by a zero tangent gives infinity or NaN instead of throwing, so pt2
            // is computed and then replaced by the anchor itself.
            if (Ang1 == 0)
            {
                pt2 = pt1;
            }
            pt4 = new Point2d(X2, -Y2);
            pt3 = new Point2d(pt4.X - (Y2 - ym) / Math.Tan(Ang2), pt4.Y + Y2 - ym);
            if (Ang2 == 0)
            {
                pt3 = pt4;
            }

            Polyline pl = new Polyline();

            //压入起点
            pl.AddVertexAt(0, new Point2d(pt1.X, pt1.Y), 0, 0, 0);
            //添加第一段圆弧
            if (Ang1360 != 0)
            {
                // The test uses the degree value rounded to 0.1. Vertex 1 gets the fillet's bulge,
                // which is where SetData reads R1 back.
                Arc2D arc = Arc2D.CalFillet(pt1, pt2, pt3, R1);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc.m_P1.X, arc.m_P1.Y), arc.GetAbsBulge(), 0, 0);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc.m_P2.X, arc.m_P2.Y), 0, 0, 0);
            }
            //添加第二段圆弧
            if (Ang2360 != 0)
            {
                // The second fillet sits at the pt2-pt3-pt4 corner, so the polyline runs pt1, arc
                // 1, arc 2, pt4 with straight pieces between.
                Arc2D arc2 = Arc2D.CalFillet(pt2, pt3, pt4, R2);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc2.m_P1.X, arc2.m_P1.Y), arc2.GetAbsBulge(), 0, 0);
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(arc2.m_P2.X, arc2.m_P2.Y), 0, 0, 0);
            }
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(pt4.X, pt4.Y), 0, 0, 0);
            return pl;
        }
        //同高度下弯钢束计算法
        private Polyline GetCurveDownHSame()
        {
            // Bottom tendon over a straight bottom: the low part follows the bottom outline raised
            // by Ym.
            Polyline pl = this.GetDownStructCurve();
            //将轮廓下移ym
            pl.TransformBy(Matrix3d.Displacement(new Vector3d(0, this.Ym, 0)));
            // GetBeamH calls GetDownStructCurve again rather than reading the shifted pl, so pt1
            // and pt2 sit Y1 and Y2 above the real bottom.
            double beamH1 = GetBeamH(X1);
            double beamH2 = GetBeamH(X2);
            //生成钢束轮廓
            Point3d pt1 = new Point3d(this.X1, -beamH1 + this.Y1, 0);
            Point3d pt2 = new Point3d(this.X2, -beamH2 + this.Y2, 0);
            //生成角度射线
            Xline xl1 = new Xline();
            xl1.BasePoint = pt1;
            // The anchor line heads right and downward at Ang1.
            xl1.UnitDir = new Vector3d(100 * Math.Cos(this.Ang1), -100 * Math.Sin(this.Ang1), 0);
            // A horizontal line would run parallel to a flat bottom and never meet it, so a
            // near-zero angle is swapped for a vertical line through the anchor.
            if (xl1.UnitDir.IsEqualTo(new Vector3d(1, 0, 0), new Autodesk.AutoCAD.Geometry.Tolerance(0.01, 0.01)))
            {
                xl1.UnitDir = new Vector3d(0, 1, 0);
            }
            Xline xl2 = new Xline();
            xl2.BasePoint = pt2;
            // The end line mirrors the start one, heading left and downward at Ang2.
            xl2.UnitDir = new Vector3d(-100 * Math.Cos(this.Ang2), -100 * Math.Sin(this.Ang2), 0);
            if (xl2.UnitDir.IsEqualTo(new Vector3d(-1, 0, 0), new Autodesk.AutoCAD.Geometry.Tolerance(0.01, 0.01)))
            {
                xl2.UnitDir = new Vector3d(0, 1, 0);
            }
            //以射线与梁轮廓相交点截断形成曲线
            Point3d int1 = AcadAssist.GetIntersectionPoint(pl, xl1);
            Point3d int2 = AcadAssist.GetIntersectionPoint(pl, xl2);
            Point3d refpt1 = pt1;
            Point3d refpt2 = pt2;
            //生成中间曲线
            Polyline curve = ((Polyline)AcadAssist.TrimCurveGetMid(pl, int1, int2));
            if (curve.StartPoint.X > curve.EndPoint.X)
            {
                curve = AcadAssist.ReversePolyline(curve);//绘制方向调整
            }
            // Walks the middle curve's vertices and, at each one, fillets the anchor line against
            // the curve's tangent there; the first fillet whose far tangent point lies no further
            // right than the next vertex is accepted.
            if (Ang1 != 0)
            {
                int count = curve.NumberOfVertices;
                Point3d ptTemp1, ptTemp2;
                Vector3d tangent;
                for (int i = 0; i < count - 1; i++)
                {
                    ptTemp1 = curve.GetPoint3dAt(i);
                    ptTemp2 = curve.GetPoint3dAt(i + 1);
                    tangent = curve.GetFirstDerivative(curve.GetPoint3dAt(i));
                    // A point 100 along the tangent gives the second leg of the corner together
                    // with its intersection with the anchor line.
                    Point3d tempPt2 = ptTemp1 + tangent.GetNormal().MultiplyBy(100);
                    Xline tempPLine = new Xline();
                    tempPLine.BasePoint = ptTemp1;
                    tempPLine.UnitDir = ptTemp1.GetVectorTo(tempPt2);
                    Point3d tempInt1 = AcadAssist.GetIntersectionPoint(xl1, tempPLine);
                    Point3d MidPt1 = tempInt1;
                    Point3d MidPt2 = tempPt2;
                    Arc2D arc = Arc2D.CalFillet(refpt1, MidPt1, MidPt2, R1);
                    if (arc.m_P2.X <= ptTemp2.X)
                    {
                        Xline tempPLine2 = new Xline();
                        tempPLine2.BasePoint = new Point3d(arc.m_P2.X, 0, 0);
                        tempPLine2.UnitDir = new Vector3d(0, 1, 0);
                        // Cuts the middle curve at a vertical line through the fillet end and
                        // keeps the part to its right.
                        curve = ((Polyline)AcadAssist.TrimCurveGetLast(curve, AcadAssist.GetIntersectionPoint(curve, tempPLine2)));
                        if (curve.StartPoint.X > curve.EndPoint.X)
                        {
                            curve = AcadAssist.ReversePolyline(curve);
                        }
                        // Vertices 0 to 2 become anchor, fillet start with bulge, and fillet end,
                        // matching the layout SetData expects.
                        curve.AddVertexAt(0, new Point2d(pt1.X, pt1.Y), 0, 0, 0);
                        curve.AddVertexAt(1, new Point2d(arc.m_P1.X, arc.m_P1.Y), arc.GetAbsBulge(), 0, 0);
                        curve.AddVertexAt(2, new Point2d(arc.m_P2.X, arc.m_P2.Y), 0, 0, 0);
                        break;
                    }
                    else
                    {
                        // If no vertex passes, the loop ends with curve unchanged.
                        continue;
                    }
                }
            }
            // The end side is handled on a right-to-left copy so the same vertex walk can start
            // from the end anchor.
            Polyline curve2 = AcadAssist.ReversePolyline(curve);
            if (Ang2 != 0)
            {
                if (curve2.StartPoint.X < curve2.EndPoint.X)
                {
                    curve2 = AcadAssist.ReversePolyline(curve2);
                }
                int count = curve.NumberOfVertices;
                Point3d ptTemp1, ptTemp2;
                for (int i = 0; i < count - 1; i++)
                {
                    ptTemp1 = curve2.GetPoint3dAt(i);
                    ptTemp2 = curve2.GetPoint3dAt(i + 1);
                    Vector3d tangent = curve2.GetFirstDerivative(curve2.GetPoint3dAt(i));
                    Point3d tempPt2 = ptTemp1 + tangent.GetNormal().MultiplyBy(100);
                    Xline tempPLine = new Xline();
                    tempPLine.BasePoint = ptTemp1;
                    tempPLine.UnitDir = ptTemp1.GetVectorTo(tempPt2);
                    Point3d tempInt1 = AcadAssist.GetIntersectionPoint(xl2, tempPLine);
                    Point3d MidPt1 = tempInt1;
                    Point3d MidPt2 = tempPt2;
                    Arc2D arc = Arc2D.CalFillet(refpt2, MidPt1, MidPt2, R2);
                    // Walking leftward, the fillet is accepted once its far tangent point is no
                    // further left than the next vertex.
                    if (arc.m_P2.X >= ptTemp2.X)
                    {
                        Xline tempPLine2 = new Xline();
                        tempPLine2.BasePoint = new Point3d(arc.m_P2.X, 0, 0);
                        tempPLine2.UnitDir = new Vector3d(0, 1, 0);
                        // Keeps the part of the curve before the vertical cut.
                        curve2 = ((Polyline)AcadAssist.TrimCurveGetFront(curve, AcadAssist.GetIntersectionPoint(curve, tempPLine2)));
                        if (curve2.StartPoint.X < curve2.EndPoint.X)
                        {
                            curve2 = AcadAssist.ReversePolyline(curve2);
                        }
                        curve2.AddVertexAt(0, new Point2d(pt2.X, pt2.Y), 0, 0, 0);
                        curve2.AddVertexAt(1, new Point2d(arc.m_P1.X, arc.m_P1.Y), arc.GetAbsBulge(), 0, 0);
                        curve2.AddVertexAt(2, new Point2d(arc.m_P2.X, arc.m_P2.Y), 0, 0, 0);
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            // Restores left-to-right order for GetTendonCurve.
            if (curve2.StartPoint.X > curve2.EndPoint.X)
            {
                curve2 = AcadAssist.ReversePolyline(curve2);
            }
            return curve2;
        }
        //不同高度下弯钢束计算法
        private Polyline GetCurveDownHChange()
        {
            // Bottom tendon over a curved bottom: rays from the anchors replace the lines, with no
            // vertical fallback.
            Polyline pl = this.GetDownStructCurve();
            //将轮廓下移ym
            pl.TransformBy(Matrix3d.Displacement(new Vector3d(0, this.Ym, 0)));
            pl = ((Polyline)AcadAssist.CloneCurve(pl));
            double beamH1 = GetBeamH(X1);
            double beamH2 = GetBeamH(X2);
            //生成钢束轮廓
            Point3d pt1 = new Point3d(this.X1, -beamH1 + this.Y1, 0);
            Point3d pt2 = new Point3d(this.X2, -beamH2 + this.Y2, 0);
            //生成角度射线
            Ray xl1 = new Ray();
            xl1.BasePoint = pt1;
            xl1.UnitDir = new Vector3d(100 * Math.Cos(this.Ang1), -100 * Math.Sin(this.Ang1), 0);

            Ray xl2 = new Ray();
            xl2.BasePoint = pt2;
            xl2.UnitDir = new Vector3d(-100 * Math.Cos(this.Ang2), -100 * Math.Sin(this.Ang2), 0);
            //以射线与梁轮廓相交点截断形成曲线
            Point3d int1 = AcadAssist.GetIntersectionPoint(pl, xl1);
            Point3d int2 = AcadAssist.GetIntersectionPoint(pl, xl2);

            //生成中间曲线
            Polyline curve = AcadAssist.GetCurveMid(pl, xl1, xl2, R1, R2, 0);
            if (curve.StartPoint.X > curve.EndPoint.X)
            {
                curve = AcadAssist.ReversePolyline(curve);//绘制方向调整
            }
            // The anchors are joined to the middle curve by straight segments at each end.
            curve.AddVertexAt(0, new Point2d(pt1.X, pt1.Y), 0, 0, 0);
            curve.AddVertexAt(curve.NumberOfVertices, new Point2d(pt2.X, pt2.Y), 0, 0, 0);
            return curve;
        }
        /// <summary>
        /// Inverse of the builders: X values come from the tendon's ends, and Y1, Y2 and Ym are
        /// absolute vertical gaps to lmDefCurve at each end and at mid-span.
        /// </summary>
        internal void SetData(Polyline lmDefCurve, Polyline tendonCurve)
        {
            double delta = 0.1;
            this.X1 = tendonCurve.StartPoint.X;
            this.X2 = tendonCurve.EndPoint.X;
            this.Y1 = Math.Abs(AcadAssist.GetCoordY(lmDefCurve, X1, delta) - AcadAssist.GetCoordY(tendonCurve, X1, delta));
            this.Y2 = Math.Abs(AcadAssist.GetCoordY(lmDefCurve, X2, delta) - AcadAssist.GetCoordY(tendonCurve, X2, delta));
            double xMid = (X1 + X2) * 0.5;
            this.Ym = Math.Abs(AcadAssist.GetCoordY(lmDefCurve, xMid, delta) - AcadAssist.GetCoordY(tendonCurve, xMid, delta));
            //设置角度
            Vector3d tgt1 = tendonCurve.GetFirstDerivative(tendonCurve.StartPoint);
            Vector3d tgt2 = tendonCurve.GetFirstDerivative(tendonCurve.EndPoint);
            // GetAngleTo returns an unsigned angle in [0, π], so the rise or fall direction is not
            // kept; a 15° slope up or down both give 15°.
            this.Ang1 = tgt1.GetAngleTo(Vector3d.XAxis);
            this.Ang2 = tgt2.GetAngleTo(Vector3d.XAxis);
            int vertex = tendonCurve.NumberOfVertices;
            for (int i = 0; i < tendonCurve.NumberOfVertices; i++)
            {
                double bulg = tendonCurve.GetBulgeAt(i);
                // Vertex 1 carries the first fillet's bulge in the layouts built by GetCurveTop
                // and GetCurveDownHSame; the radius is recovered from its two end points and the
                // bulge.
                if (i == 1 && tendonCurve.GetBulgeAt(i) != 0)
                {
                    Point3d pt1 = tendonCurve.GetPoint3dAt(i);
                    Point3d pt2 = tendonCurve.GetPoint3dAt(i + 1);
                    Arc2D arc = Arc2D.CalArcPointBulge(pt1, pt2, tendonCurve.GetBulgeAt(i));
                    this.R1 = arc.m_R;
                }
                // Mirror of the R1 test: vertex - 3 is read for R2, the arc that ends right before
                // the end anchor vertex.
                if (i == 2 && tendonCurve.GetBulgeAt(vertex - 1 - i) != 0)
                {
                    Point3d pt1 = tendonCurve.GetPoint3dAt(vertex - 1 - i);
                    Point3d pt2 = tendonCurve.GetPoint3dAt(vertex - i);
                    // The bulge is read at vertex - 1 - i, the start of the second arc.
                    Arc2D arc = Arc2D.CalArcPointBulge(pt1, pt2, tendonCurve.GetBulgeAt(vertex - 1 - i));
                    this.R2 = arc.m_R;
                }
            }
        }//根据钢束曲线回算钢束特征控制数据
        /// <summary>
        /// Adds the tendon curve, its name at both ends, and anchor blocks when present.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            Polyline pl = this.GetTendonCurve();
            pl.Layer = CommonLayer.gslayer;
            block.AddCurve(pl);
            Vector3d normT1, normT2;
            Point3d pt1, pt2;
            //钢束名称标注
            Vector3d tVector = pl.GetFirstDerivative(pl.StartPoint);
            normT1 = -tVector.GetNormal();
            Vector3d tVector2 = pl.GetFirstDerivative(pl.EndPoint);
            normT2 = tVector2.GetNormal();
            // Each label sits 0.6 text heights outward beyond the anchor along the tangent, then
            // half a text height up or down on the side the outward vector points; with a text
            // height of 3.5 that is 2.1 then ±1.75.
            Point3d start = pl.StartPoint + normT1.MultiplyBy(block.style.RealTextHeigth * 0.6);
            Vector3d y1 = new Vector3d(0, 1, 0);
            pt1 = start + y1.MultiplyBy(block.style.RealTextHeigth * (normT1.Y > 0 ? 0.5 : (-0.5)));
            Point3d start2 = pl.EndPoint + normT2.MultiplyBy(block.style.RealTextHeigth * 0.6);
            Vector3d y2 = new Vector3d(0, 1, 0);
            pt2 = start2 + y2.MultiplyBy(block.style.RealTextHeigth * (normT2.Y > 0 ? 0.5 : (-0.5)));
            block.AddText(pt1, tendonName, true);
            block.AddText(pt2, tendonName, true);
            //钢束锚头绘制
            if (dataGearBlock1 != null)
            {
                // The start anchor is drawn facing into the span along the start tangent.
                dataGearBlock1.DrawLM(block,pl.StartPoint,pl.GetFirstDerivative(pl.StartPoint));
            }
            if (dataGearBlock2 != null)
            {
                // The end tangent is negated so the end anchor also faces back into the span.
                dataGearBlock2.DrawLM(block,pl.EndPoint, -pl.GetFirstDerivative(pl.EndPoint));
            }
        }
        //判断坐标是否在钢束数据内
        internal override bool IsHavePoint(double x, double delta)
        {
            // Orders the two X values so the range test works whichever end is larger.
            double start = X1;
            double end = X2;
            if (start > end)
            {
                double temp = start;
                start = end;
                end = temp;
            }
            // Bounds are inclusive: with X1 = 1000, X2 = 8000 and delta = 10, x = 990 is inside
            // and 989.9 is not.
            if (x < (start - delta) || x > (end + delta)) { return false; }
            else { return true; }
        }
        //获取钢束数据控制点的坐标
        internal override double GetPointY(double x, double delta)
        {
            // Vertical gap between tendon and structure line at x: depth below the top for a top
            // tendon, height above the bottom for a bottom one.
            Polyline pl1 = this.GetTendonCurve();
            Polyline pl2 = this.GetStructCurve();
            double y1 = AcadAssist.GetCoordY(pl1, x, delta);
            double y2 = AcadAssist.GetCoordY(pl2, x, delta);
            return Math.Abs(y2 - y1);
        }
        //判断外部输入点是否为起始端点
        internal override bool IsDotPoint1(double x, double delta)
        {
            // Strict test: a distance exactly equal to delta is not a match.
            if (Math.Abs(x - this.X1) < delta)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //判断外部输入点是否为终止端点
        internal override bool IsDotPoint2(double x, double delta)
        {
            if (Math.Abs(x - this.X2) < delta)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        internal override Point3d StartPoint
        {
            get
            {
                // Other tendon types throw here and in EndPoint, GetTendonCurve and
                // GetStructCurve.
                if (tendonType == TendonType.TopTendon)
                {
                    return new Point3d(X1, -Y1, 0);
                }
                else if (tendonType == TendonType.DownTendon)
                {
                    // With the default flat bottom, the start point is (1000, -2000 + 150) =
                    // (1000, -1850).
                    return new Point3d(X1, -GetBeamH(X1) + Y1, 0);
                }
                else
                {
                    throw new Exception("钢束类型错误");
                }
            }
        }
        internal override Point3d EndPoint
        {
            get
            {
                if (tendonType == TendonType.TopTendon)
                {
                    return new Point3d(X2, -Y2, 0);
                }
                else if (tendonType == TendonType.DownTendon)
                {
                    return new Point3d(X2, -GetBeamH(X2) + Y2, 0);
                }
                else
                {
                    throw new Exception("钢束类型错误");
                }
            }
        }//钢束终止点
        //偏移X轴
        internal override TendonData GetOffsetData(double offset)
        {
            // Only X moves; Y1, Y2 and Ym are measured from the top or bottom, so they stay valid
            // after a shift.
            TendonControlDataTD data = (TendonControlDataTD)this.Clone();
            data.X1 += offset;
            data.X2 += offset;
            return data;
        }
        internal override TendonData GetMillarData(double millar)
        {
            TendonControlDataTD data = (TendonControlDataTD)this.Clone();
            // Reflects about x = millar: with millar = 5000, X1 = 1000 and X2 = 8000 become 9000
            // and 2000, then are swapped to 2000 and 9000.
            data.X1 = millar * 2 - X1;
            data.X2 = millar * 2 - X2;
            if (data.X1 > data.X2)
            {
                double tt = data.X1;
                data.X1 = data.X2;
                data.X2 = tt;
            }
            // Because the ends swap sides, every per-end value is exchanged so the old end data
            // now describes the left anchor.
            data.Y1 = Y2;
            data.Y2 = Y1;
            data.Ang1 = Ang2;
            data.Ang2 = Ang1;
            data.R1 = R2;
            data.R2 = R1;
            data.GearName1 = this.GearName2;
            data.GearName2 = this.GearName1;
            // Left and right are flipped; any other value is left as is.
            if (enZLType == TendonZL.LeftZL)
            {
                data.enZLType = TendonZL.RightZL;
            }
            else if (enZLType == TendonZL.RightZL)
            {
                data.enZLType = TendonZL.LeftZL;
            }
            return data;
        }
        //获取钢束曲线
        internal override Polyline GetTendonCurve()
        {
            Polyline pl = null;
            if (tendonType == TendonType.TopTendon)
            {
                pl = this.GetCurveTop();
            }
            else if (tendonType == TendonType.DownTendon)
            {
                // A missing or straight bottom uses the vertex-walk builder; any other bottom uses
                // the ray-based one.
                if (this.downStuctCurve == null || AcadAssist.IsCurveLine(this.downStuctCurve.ConvertToPolyline()))
                {
                    pl = this.GetCurveDownHSame();
                }
                else
                {
                    pl = this.GetCurveDownHChange();
                }
            }
            else
            {
                throw new Exception("钢束类型错误");
            }
            // Every builder's result is normalised left to right, which Draw and SetData rely on
            // for start and end.
            if (pl.StartPoint.X > pl.EndPoint.X)
            {
                pl = AcadAssist.ReversePolyline(pl);
            }
            return pl;
        }
        //获取结构轮廓线
        internal override Polyline GetStructCurve()
        {
            if (tendonType == TendonType.TopTendon)
            {
                Polyline pl = new Polyline();
                // For a top tendon the structure line is the beam top at y = 0, extended 1000 past
                // each anchor.
                pl.AddVertexAt(0, new Point2d(X1 - 1000, 0), 0, 0, 0);
                pl.AddVertexAt(0, new Point2d(X2 + 1000, 0), 0, 0, 0);
                return pl;
            }
            else if (tendonType == TendonType.DownTendon)
            {
                return this.GetDownStructCurve();
            }
            else
            {
                throw new Exception("aaa");
            }
        }
        #endregion
        #region 数据
        internal double X1 = 1000;//钢束起始点的X坐标
        internal double X2 = 8000;//钢束终止点的X坐标
        internal double Y1 = 150;//钢束起始点与梁顶的距离
        internal double Y2 = 150;//钢束终止点与梁顶的距离
        /// <summary>
        /// For a top tendon GetCurveTop places the flat stretch at y = -Ym, i.e. Ym below the top.
        /// </summary>
        internal double Ym = 80;//钢束定点到底板的距离
        internal double Ang1 = 15 * Math.PI / 180;//钢束起始锚点的切线夹角(单位:弧度)
        internal double Ang2 = 15 * Math.PI / 180;//钢束终止锚点的切线夹角(单位:弧度)
        internal double R1 = 5000;//钢束起始曲率半径
        internal double R2 = 5000;//钢束终止曲率半径
        internal double tendonAlf = 45;
        /// <summary>
        /// Null means GetDownStructCurve falls back to a flat bottom at depth 2000.
        /// </summary>
        internal TxPolyline downStuctCurve;//梁底拱线样式
        #endregion
    }
}
