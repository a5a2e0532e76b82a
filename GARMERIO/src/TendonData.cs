/*
 * Describes the plan-view geometry of tendons along a cast-in-place beam. TendonOnePM holds one
 * tendon's bend parameters, builds its curve through AcadAssist.makePWCurve, and draws it with
 * name labels and anchor blocks. TendonDataPM expands one template TendonOnePM into a group. It
 * makes one copy per beam center line, per offset in fbOffsets and per cumulative shift from
 * lmOffset, plus a mirrored copy when millir is set. The start, end, section-point and drawing
 * queries rebuild the curve from the current fields, so a changed field takes effect on the next
 * call without any refresh step.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 每条钢束的衡量值
    /// </summary>
    class TendonOnePM : TendonData
    {
        internal double PointX1 = 500.0;      //纵断期序点X1 
        internal double PointX2 = 23000.0;    //纵断起终点X2 
        /// <summary>
        /// Sign matters: when this value is below zero, GetTendonCurve negates PWStartOffset and
        /// PWEndOffset before building the curve, so the bend offsets follow the side the tendon
        /// sits on.
        /// </summary>
        internal double offsetToFb = 400;    //钢束中心到现浇梁中心的偏移量
        internal double PWStartToX1 = 0.0;      //平弯线 起点控制点到X1的直线距离 
        internal double PWStartOffset = 0.0;    //平弯线 起点控制点的偏移量
        internal double PWEndToX2 = 0.0;        //平弯线 终点控制点到X2的直线距离 
        internal double PWEndOffset = 0.0;      //平弯线 终点控制点的偏移量
        internal double PWRadiu = 6000;         //平弯线  转弯半径
        /// <summary>
        /// Kept in degrees and passed unchanged to makePWCurve, the same unit TendonPW passes
        /// through its PWAngle1_360 property.
        /// </summary>
        internal double PWAngle1_360 = 7;     //角度值，平弯线起点切线和路线法线夹角；7度
        internal double PWAngle2_360 = 7;     //角度值，平弯线终点切线和路线法线夹角；7度

        public Polyline roadCenter = new Polyline();           //钢束中心线吗，x方向一直线
        public Polyline fbCenter = new Polyline();        //现浇梁中心线，x方向一直线，减去offsetToFb

        public TendonOnePM()
        {
            // Default geometry: the road center runs along x from 0 to 100000, and the beam center
            // line runs parallel at y = -3000 from 0 to 90000. TendonDataPM replaces both with its
            // own lines on each tendon it generates.
            roadCenter.AddVertexAt(0, new Point2d(0, 0), 0.0, 0.0, 0.0);
            roadCenter.AddVertexAt(1, new Point2d(100000, 0), 0.0, 0.0, 0.0);
            fbCenter.AddVertexAt(0, new Point2d(0.0, -3000.0), 0.0, 0.0, 0.0);
            fbCenter.AddVertexAt(1, new Point2d(90000.0, -3000.0), 0.0, 0.0, 0.0);
        }

        public Object Clone()
        {
            // MemberwiseClone copies every value field, so PointX1, the bend data and the angles
            // can be changed on the copy without touching this tendon; GetOffsetData and
            // GetMillarData build on that.
            TendonOnePM copy = (TendonOnePM)this.MemberwiseClone();
            this.roadCenter = AcadAssist.ConvertToPolyline(this.roadCenter);
            this.fbCenter = AcadAssist.ConvertToPolyline(this.fbCenter);
            return copy;
        }

        /// <summary>
        /// 计算平弯线偏移位置，从roadCenter到fbCenter
        /// </summary>
        /// <param name="Lx">插值位置</param>
        /// <returns></returns>
        internal double GetDistanceTofbCenter(double Lx)
        {
            // Outside the X1..X2 span the method throws instead of extrapolating; with the
            // defaults, Lx = 400 or Lx = 23500 throws.
            if (Lx < PointX1 || Lx > PointX2)       //Lx 必须在点X1和X2之间
            {
                throw new Exception("aa");
            }

            // A bare x-axis line from X1-1000 to X2+10000 serves as both base curves with zero
            // offset, so the result depends only on the bend parameters, not on roadCenter,
            // fbCenter or offsetToFb.
            Line lineTenPM = new Line(new Point3d(PointX1 - 1000, 0, 0), new Point3d(PointX2 + 10000, 0, 0));

            Polyline lineTen = AcadAssist.makePWCurve(lineTenPM, lineTenPM, 0.0, PointX1, PointX2, PWStartToX1, PWStartOffset, PWAngle1_360, PWEndToX2, PWEndOffset, PWAngle2_360, PWRadiu);
            // The built curve, Lx and a tolerance of 10.0 go to GetCoordY, whose result is
            // returned as the offset.
            double offsetY = AcadAssist.GetCoordY(lineTen, Lx, 10.0);

            return offsetY;
        }

        /// <summary>
        /// 获得空间钢束线上某点
        /// </summary>
        /// <param name="XPosition"></param>
        /// <returns></returns>
        internal Point3d GetTendonPointAtPm(double XPosition)
        {
            // A construction line is taken at XPosition along roadCenter and intersected with the
            // freshly rebuilt tendon curve; the point found there is returned.
            Xline xline = AcadAssist.GetXlineAtCurveDist(this.roadCenter, XPosition);  //过桥台中心线nXPosition并垂直与中心线的直线
            Polyline tendonLine = this.GetTendonCurve();
            Point3d pnt = AcadAssist.GetIntersectionPoint(xline, tendonLine);
            return pnt;

        }
        //点是否在这条钢束线上
        internal override  bool IsHavePoint(double x, double delta)
        {
            // The ends are put in order first, so the test also works for a tendon whose X1 is
            // greater than X2.
            double xx1 = this.PointX1;
            double xx2 = this.PointX2;
            if (xx1 > xx2)
            {
                double t = xx1;
                xx1 = xx2;
                xx2 = t;
            }
            //内部的节点
            if (x < xx1 - delta || x > xx2 + delta) return false;
            //返回真
            return true;
        }


        internal override bool IsDotPoint1(double x, double delta)
        {
            // Strict comparison: a distance of exactly delta from PointX1 does not count as a
            // match.
            if (Math.Abs(x - this.PointX1) < delta) return true;  //两个节点在相邻的位置，视作同一位置
            return false;
        }


        internal override bool IsDotPoint2(double x, double delta)
        {
            if (Math.Abs(x - this.PointX2) < delta) return true;  //两个节点在相邻的位置，视作同一位置
            return false;
        }

        internal override Point3d StartPoint
        {
            get
            {
                // Rebuilt from the current fields on each read, so the value follows any change to
                // PointX1, the bend data or the center lines.
                Polyline cvTcurve = GetTendonCurve();
                return cvTcurve.StartPoint;
            }
        }

        internal override  Point3d EndPoint
        {
            get
            {
                Polyline cvTcurve = GetTendonCurve();
                return cvTcurve.EndPoint;
            }
        }


        internal override  TendonData GetOffsetData(double offset)
        {
            // Only the two control positions move by offset; bend distances, offsets, angles and
            // radius stay as they are. For example, offset 2000 turns X1 = 500 and X2 = 23000 into
            // 2500 and 25000.
            TendonOnePM tendonData = (TendonOnePM)this.Clone();
            tendonData.PointX1 = tendonData.PointX1 + offset;
            tendonData.PointX2 = tendonData.PointX2 + offset;
            return tendonData;
        }


        internal override  TendonData GetMillarData(double millar)
        {
            TendonOnePM tendonData = (TendonOnePM)this.Clone();
            tendonData.PointX1 = millar - this.PointX1;
            tendonData.PointX2 = millar - this.PointX2;

            // Mirror about millar: each end maps to 2*millar - x and the two ends swap roles. With
            // millar = 40000, X1 = 500 and X2 = 23000 give X1 = 57000 and X2 = 79500.
            double hfbPointX2 = millar * 2 - this.PointX1;
            double hfbPointX1 = millar * 2 - this.PointX2;
            // The swap keeps X1 not greater than X2 after mirroring.
            if (hfbPointX2 < hfbPointX1)
            {
                double t = hfbPointX2; hfbPointX2 = hfbPointX1; hfbPointX1 = t;
            }

            tendonData.PointX1 = hfbPointX1;
            tendonData.PointX2 = hfbPointX2;

            // Mirroring reverses the tendon direction, so the start and end bend data, the anchor
            // names and the left/right type all trade places. The angles are swapped as well.
            tendonData.PWStartToX1 = PWEndToX2;
            tendonData.PWStartOffset = PWEndOffset;
            tendonData.PWEndToX2 = PWStartToX1;
            tendonData.PWEndOffset = PWStartOffset;
            tendonData.PWAngle1_360 = PWAngle2_360;
            tendonData.PWAngle2_360 = PWAngle1_360;
            tendonData.GearName1 = this.GearName2;
            tendonData.GearName2 = this.GearName1;
            // Both tests read this tendon's type, so the second is not affected by the first
            // assignment; any other type stays as cloned.
            if (this.enZLType == TendonZL.LeftZL) tendonData.enZLType = TendonZL.RightZL;
            if (this.enZLType == TendonZL.RightZL) tendonData.enZLType = TendonZL.LeftZL;

            return tendonData;
        }

        /// <summary>
        /// 获得现浇梁中心线
        /// </summary>
        /// <returns></returns>
        internal override Polyline GetStructCurve()
        {
            return AcadAssist.ConvertToPolyline(this.fbCenter);
        }

        /// <summary>
        /// 得到钢束线，x为PointX1到PointX2，终点和始点为PointZ
        /// </summary>
        /// <returns></returns>
        internal override Polyline GetTendonCurve()
        {
            double PointX1 = this.PointX1;
            double PointX2 = this.PointX2;

            Curve tendonCurve;
            if (this.offsetToFb >= 0)
            {
                tendonCurve = AcadAssist.makePWCurve(this.roadCenter, this.fbCenter, offsetToFb, PointX1, PointX2, PWStartToX1, PWStartOffset, PWAngle1_360, PWEndToX2, PWEndOffset, PWAngle2_360, PWRadiu);
                return AcadAssist.ConvertToPolyline(tendonCurve);
            }
            else
            {
                // Only the two end offsets are negated here; the distances to X1 and X2, the
                // angles and the radius are passed as they are.
                tendonCurve = AcadAssist.makePWCurve(this.roadCenter, this.fbCenter, offsetToFb, PointX1, PointX2, PWStartToX1, -PWStartOffset, PWAngle1_360, PWEndToX2, -PWEndOffset, PWAngle2_360, PWRadiu);
                return AcadAssist.ConvertToPolyline(tendonCurve);
            }
        }

        /// <summary>
        /// 在blcok中绘制图形
        /// </summary>
        /// <param name="block"></param>
        public override void Draw(DatabaseToAcad block)
        {
            Polyline PmCurv = this.GetTendonCurve();

            PmCurv.Layer = CommonLayer.gslayer;
            PmCurv.Linetype = "ByLayer";
            block.AddCurve(PmCurv);


            //绘制钢束名称
            Point3d pnt1 = PmCurv.StartPoint - (PmCurv.GetFirstDerivative(PmCurv.StartPoint).GetNormal().MultiplyBy(block.style.RealTextHeigth));
            Point3d pnt2 = PmCurv.EndPoint + (PmCurv.GetFirstDerivative(PmCurv.EndPoint).GetNormal().MultiplyBy(block.style.RealTextHeigth));

            //出口处标注上下移动
            if (dataGearBlock1 != null && dataGearBlock1.gearblockType == GearBlockStruct.GearType.CaoKou)
            {
                Vector3d vec = PmCurv.GetFirstDerivative(PmCurv.StartPoint);
                Vector3d vec0 = vec.GetNormal();
                Vector3d vec1 = vec0.RotateBy(Math.PI * 90.0 / 180.0, Vector3d.ZAxis);
                pnt1 = (PmCurv.StartPoint + vec0.MultiplyBy(block.style.RealTextHeigth)) + vec1.MultiplyBy(block.style.RealTextHeigth);
            }
            if (dataGearBlock2 != null && dataGearBlock2.gearblockType == GearBlockStruct.GearType.CaoKou)
            {
                // The end tangent is reversed so it points back into the tendon; turning that -90
                // degrees places the label on the same side of the line as at the start.
                Vector3d vec = -PmCurv.GetFirstDerivative(PmCurv.EndPoint);
                Vector3d vec0 = vec.GetNormal();
                Vector3d vec1 = vec0.RotateBy(-Math.PI * 90.0 / 180.0, Vector3d.ZAxis);
                pnt2 = (PmCurv.EndPoint + vec0.MultiplyBy(block.style.RealTextHeigth)) + vec1.MultiplyBy(block.style.RealTextHeigth);
            }


            block.AddText(pnt1, this.tendonName, true);
            block.AddText(pnt2, this.tendonName, true);


            // Each anchor block gets the tendon end point and a direction pointing into the
            // tendon: the start tangent as is, and the end tangent negated.
            if (dataGearBlock1 != null)
                dataGearBlock1.DrawPM(block, PmCurv.StartPoint, PmCurv.GetFirstDerivative(PmCurv.StartPoint));
            if (dataGearBlock2 != null)
                dataGearBlock2.DrawPM(block, PmCurv.EndPoint, -PmCurv.GetFirstDerivative(PmCurv.EndPoint));

        }
    }

    /// <summary>
    /// 钢束数据
    /// </summary>
    class TendonDataPM : BaseBlock
    {
        /// <summary>
        /// When true, GetAllTendonCurvePM adds one copy of tendonData mirrored about millarX for
        /// each beam line and offset pair.
        /// </summary>
        internal bool millir = false;
        internal TendonOnePM tendonData = new TendonOnePM();

        public Polyline roadCenter = new Polyline();           //钢束中心线吗，x方向一直线
        public List<Polyline> fbCenter = new List<Polyline>();        //现浇梁中心线，x方向一直线，减去offsetToFb

        /// <summary>
        /// Each entry becomes the offsetToFb of one set of generated tendons; the defaults are -300
        /// and 700.
        /// </summary>
        internal List<double> fbOffsets = new List<double>(); //偏移量
        /// <summary>
        /// Gaps between successive shifted copies along x, summed cumulatively; empty by default,
        /// so only the unshifted tendon is made.
        /// </summary>
        internal List<double> lmOffset = new List<double>(); //偏移量

        internal double millarX = 40000;

        public TendonDataPM()
        {
            // Four parallel beam center lines at y = -3000, 3000, 6000 and 9000; with the two
            // default offsets and no lmOffset this yields 8 tendons, or 16 when millir is set.
            roadCenter.AddVertexAt(0, new Point2d(0, 0), 0.0, 0.0, 0.0);
            roadCenter.AddVertexAt(1, new Point2d(100000, 0), 0.0, 0.0, 0.0);
            fbCenter.Add(new Polyline());
            fbCenter.Add(new Polyline());
            fbCenter.Add(new Polyline());
            fbCenter.Add(new Polyline());
            fbCenter[0].AddVertexAt(0, new Point2d(0.0, -3000.0), 0.0, 0.0, 0.0);
            fbCenter[0].AddVertexAt(1, new Point2d(90000.0, -3000.0), 0.0, 0.0, 0.0);

            fbCenter[1].AddVertexAt(0, new Point2d(0.0, 3000.0), 0.0, 0.0, 0.0);
            fbCenter[1].AddVertexAt(1, new Point2d(90000.0, 3000.0), 0.0, 0.0, 0.0);

            fbCenter[2].AddVertexAt(0, new Point2d(0.0, 6000.0), 0.0, 0.0, 0.0);
            fbCenter[2].AddVertexAt(1, new Point2d(90000.0, 6000.0), 0.0, 0.0, 0.0);

            fbCenter[3].AddVertexAt(0, new Point2d(0.0, 9000.0), 0.0, 0.0, 0.0);
            fbCenter[3].AddVertexAt(1, new Point2d(90000.0, 9000.0), 0.0, 0.0, 0.0);

            fbOffsets.Add(-300.0);
            fbOffsets.Add(700.0);
        }

        /// <summary>
        /// Forwards to the template tendon, whose name is copied into each tendon generated from
        /// it.
        /// </summary>
        internal string tendonName
        {
            get
            {
                return tendonData.tendonName;
            }
            set
            {
                tendonData.tendonName = value;
            }
        }

        internal TendonType tendonType
        {
            get
            {
                return tendonData.tendonType;
            }
        }

        public Object Clone()
        {
            TendonDataPM copy = (TendonDataPM)this.MemberwiseClone();
            // fbOffsets and fbCenter get fresh lists here, so adding or removing entries on the
            // copy leaves this object's lists unchanged.
            copy.fbOffsets = new List<double>(this.fbOffsets);
            this.roadCenter = AcadAssist.ConvertToPolyline(this.roadCenter);
            copy.fbCenter = new List<Polyline>();

            for (int i = 0; i < this.fbCenter.Count; i++)
            {
                copy.fbCenter.Add(AcadAssist.ConvertToPolyline(this.fbCenter[i]));
            }
            return copy;
        }

        /// <summary>
        /// XPosition点截断
        /// </summary>
        /// <param name="XPosition"></param>
        /// <returns></returns>
        internal List<Point3d> GetTendonPointsAtXline(double XPosition)
        {
            List<Point3d> Points = new List<Point3d>();
            // Each generated tendon is intersected with one construction line at XPosition along
            // roadCenter. OnBothOperands keeps only hits on the tendon curve itself, so a tendon
            // not spanning XPosition adds nothing and the result can be shorter than the tendon
            // list.
            Xline xline = AcadAssist.GetXlineAtCurveDist(this.roadCenter, XPosition);  //过桥台中心线nXPosition并垂直与中心线的直线

            List<TendonOnePM> tendonPmList = this.GetAllTendonCurvePM();
            for (int j = 0; j < tendonPmList.Count; j++)
            {
                Polyline posLine = tendonPmList[j].GetTendonCurve();
                Point3dCollection pnts = new Point3dCollection();
                xline.IntersectWith(posLine, Intersect.OnBothOperands, pnts, IntPtr.Zero, IntPtr.Zero);

                for (int i = 0; i < pnts.Count; i++)
                {
                    Points.Add(pnts[i]);
                }
            }

            return Points;
        }

        internal List<TendonOnePM> GetAllTendonCurvePM()
        {
            List<TendonOnePM> tendonPmList = new List<TendonOnePM>();

            // Generation order: for each beam line and then each offset, the shifted copies come
            // first, followed by the mirrored copy if millir is set.
            for (int j = 0; j < this.fbCenter.Count; j++)
            {
                for (int i = 0; i < fbOffsets.Count; i++)
                {

                    // A leading 0 makes the first copy unshifted. For example, lmOffset = [2000,
                    // 3000] gives shifts 0, 2000 and 5000, so X1 becomes 500, 2500 and 5500 with
                    // the default template.
                    List<double> lms = new List<double>(this.lmOffset);
                    lms.Insert(0, 0);
                    double s = 0.0;
                    for (int ii = 0; ii < lms.Count; ii++)
                    {
                        s += lms[ii];
                        TendonOnePM pm1 = (TendonOnePM)this.tendonData.GetOffsetData(s);
                        // Each copy gets its own road and beam center line and this pair's offset,
                        // overriding whatever the template held.
                        pm1.roadCenter = AcadAssist.ConvertToPolyline(this.roadCenter);
                        pm1.fbCenter = AcadAssist.ConvertToPolyline(this.fbCenter[j]);
                        pm1.offsetToFb = this.fbOffsets[i];
                        tendonPmList.Add(pm1);
                    }

                    if (this.millir == false) continue;


                    // The mirror is taken from the unshifted template only, so lmOffset shifts
                    // never reach the mirrored tendon.
                    TendonOnePM pm2 = (TendonOnePM)this.tendonData.GetMillarData(this.millarX);
                    pm2.roadCenter = AcadAssist.ConvertToPolyline(this.roadCenter);
                    pm2.fbCenter = AcadAssist.ConvertToPolyline(this.fbCenter[j]);
                    pm2.offsetToFb = this.fbOffsets[i];
                    tendonPmList.Add(pm2);
                }
            }

            return tendonPmList;
        }


        /// <summary>
        /// 在块中绘制群束钢束线称
        /// </summary>
        /// <param name="block"></param>
        public override void Draw(DatabaseToAcad block)
        {
            //将群束钢束转化为线
            List<TendonOnePM> tendonPmList = this.GetAllTendonCurvePM();
            for (int j = 0; j < tendonPmList.Count; j++)
            {
                // Each tendon is wrapped in a DotNetEntity through SetManagedObject and handed to
                // the block, rather than having its curve drawn here.
                Jalrimex.DotNetEntity acadDotNetEntity2 = new Jalrimex.DotNetEntity();
                acadDotNetEntity2.SetManagedObject(tendonPmList[j]);
                block.AddEntity(acadDotNetEntity2);
            }
        }
    }
}
