/*
 * Holds three linked objects for a continuous box beam: zx, the plan data cbPm and the standard
 * cross-section NormalSect. UpdataPMByZx copies span, corner and plate values from zx and
 * NormalSect into cbPm. When asked, it also rebuilds the road center, the beam edges, the support
 * lines and the web lines, and the constructor runs it once without that rebuild.
 * GetContinueBeamPMTop and GetContinueBeamPMDown return clones of cbPm set up for the top or the
 * bottom plan view. GetSectionOnL builds a section at a distance along the beam from a clone of
 * NormalSect, and DrawSectGZArray and DrawTable use it, together with zx, to collect sections and
 * fill a segment table. The constant-height section path reads the curves that UpdataPMByZx(true)
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;





using Autodesk.AutoCAD.Geometry;
using CalveFen;
using GARMERIO;

namespace GARMERIO
{
    internal class ContinueBeamStruct:BaseEntity
    {
        internal ContinueBeamDataWrap cbDataWrap;
        /// <summary>
        /// Copied into DimScale of each plan returned by GetContinueBeamPMTop and
        /// GetContinueBeamPMDown; sections take NormalSect.DimScale instead.
        /// </summary>
        internal double LMDimScale = 150;
        /// <summary>
        /// Shared plan state: UpdataPMByZx writes into it directly, while the two plan getters set
        /// their drawing flags on a clone.
        /// </summary>
        internal ContinueBeamPM cbPm = new ContinueBeamPM();
        /// <summary>
        /// Template section: GetSectionOnL_Same and GetSectionOnL_Change each start from a clone of
        /// it, and its corner and cantilever values are copied into the plan.
        /// </summary>
        internal ContinueBeamSect NormalSect = new ContinueBeamSect();
        internal ContinueBeamLM zx = new ContinueBeamLM();

        internal bool IsDrawStruct = true;
        /// <summary>
        /// False makes GetContinueBeamPMDown build the bottom plan from cbPm's bottom side curves
        /// with zeroed cantilever values; true derives it from the top plan instead.
        /// </summary>
        internal bool IsDrawPMDownXuanBi = true;
        /// <summary>
        /// zx is initialised first because UpdataPMByZx clones its arrays; passing false keeps the
        /// plan curves from being rebuilt here.
        /// </summary>
        public ContinueBeamStruct()
        {
            //初始化数据

            zx.InitData(0);
            //根据立面，更新平面数据
            UpdataPMByZx(false);
        }
        /// <summary>
        /// 根据立面数据，更新平面结构数据
        /// </summary>
        internal void UpdataPMByZx(bool isRedefineCenterLine)
        {
            ContinueBeamPM pm = cbPm;
            pm.isPMLineConnect = false;
            pm.isDrawXSK = false;
            pm.m_midConner = zx.cvXm1;
            pm.m_sidConner = zx.cvXs1;
            pm.m_bfConner = NormalSect.sidUpX;
            pm.m_zfConner = NormalSect.midUpX;
            pm.XuanBiUpL = NormalSect.XuanBiUpL;
            pm.XuanBiUpR = NormalSect.XuanBiUpR;
            pm.XuanBiDnL = NormalSect.XuanBiDnL;
            pm.XuanBiDnR = NormalSect.XuanBiDnR;

            pm.m_Si = zx.m_Si;
            pm.m_Sj = zx.m_Sj;
            // The arrays are cloned so the loop below can rewrite pm.m_FL without writing into
            // zx.m_FL.
            pm.m_HL =(double[]) zx.m_HL.Clone();
            pm.m_FL =(double[])zx.m_FL.Clone();
            pm.m_FLX = (double[])zx.m_FLX.Clone();
            pm.m_bf = zx.m_EL;
            pm.m_zf = zx.m_zf;
            pm.m_abf = (double[])zx.m_ELw.Clone();
            pm.m_azf = (double[])zx.m_azf.Clone();
            pm.xskD = zx.xskD;

            // downCurveX, downCurveL and the VT ratios are set only in this branch; the else
            // branch leaves downCurveX and downCurveL as they were.
            if (zx.isHChanged)
            {//跨径间变化
                pm.downCurveX = zx.DownCurveX;
                pm.downCurveL = zx.DownCurveL;
                pm.deltaH = zx.Hmax-zx.Hmin;
                Point3d[] pts = NormalSect.GetSectOutPoints();
                Point3d pt8 = pts[8];
                Point3d pt10 = pts[10];
                Point3d pt9 = pts[9];
                Point3d pt11 = pts[11];
                // Horizontal run over vertical drop between outer points 8 and 10. Example: (100,
                // 0) and (300, -2000) give 200 / 2000 = 0.1. Only the X difference is taken as
                // absolute, so the sign follows which point is higher, and equal Y values give an
                // infinite or NaN ratio rather than an exception.
                pm.VT1 = Math.Abs(pt8.X - pt10.X) / (pt8.Y - pt10.Y);
                pm.VT2 = Math.Abs(pt9.X - pt11.X) / (pt9.Y - pt11.Y);


                // Only interior entries are rewritten; the first and last keep the values cloned
                // from zx. Example: DownCurveX 20000, LdbChange 3000 and m_HL[i] 5000 give m_FL[i]
                // = 18000.
                for (int i = 1; i < pm.m_FL.Length - 1; i++)
                {
                    pm.m_FL[i] = zx.DownCurveX+zx.LdbChange - pm.m_HL[i];
                }
            }
            else
            {
                pm.deltaH = 0;
                Point3d[] pts = NormalSect.GetSectOutPoints();
                Point3d pt8 = pts[8];
                Point3d pt10 = pts[10];
                Point3d pt9 = pts[9];
                Point3d pt11 = pts[11];
                pm.VT1 = Math.Abs(pt8.X - pt10.X) / (pt8.Y - pt10.Y);
                pm.VT2 = Math.Abs(pt9.X - pt11.X) / (pt9.Y - pt11.Y);
            }

            if (isRedefineCenterLine)
            {
                List<double> LK = new List<double>(zx.m_LK);
                double bLl = NormalSect.bLl;
                double bLr = NormalSect.bLr;
                // Total of all span lengths; it sets the length of the straight or arc center line
                // and the position of the first support.
                double sumLK = Math2.sum(LK);
                double angle = zx.Angle;
                double R = zx.Radiu;
                pm.ClearStuctCurve();

                // The message does not stop the method: a radius in this range still draws an arc
                // if it is at least sumLK, and returns otherwise.
                if (zx.Radiu > 0 && zx.Radiu < 100000)
                {
                    MessageBox.Show("输入半径过小，请修改。");
                }

                if (zx.Radiu == 0)
                {
                    //直线
                    pm.roadCenter = new Line(new Point3d(-10, 0, 0), new Point3d(sumLK + 10, 0, 0));
                    // The road center runs along X from -10 to sumLK + 10. The upper edge sits at
                    // Y = bLl and the lower edge at Y = -bLr, each shifted in X by its offset
                    // times tan(angle). Example: bLl = 5000 and angle 0 give an upper edge from
                    // (-10, 5000) to (sumLK + 10, 5000).
                    pm.beamSideUp = new Line(new Point3d(-10 + bLl * Math.Tan(angle), bLl, 0), new Point3d(sumLK + 10 + bLl * Math.Tan(angle), bLl, 0));
                    pm.beamSideDn = new Line(new Point3d(-10 - bLr * Math.Tan(angle), -bLr, 0), new Point3d(sumLK + 10 + bLr * Math.Tan(angle), -bLr, 0));
                }
                else if (zx.Radiu >= sumLK)
                {
                    // aj is half the swept angle, so the arc is 2 * sumLK long, symmetric about
                    // the Y axis and at its highest at the origin. Example: R = 200000 and sumLK =
                    // 100000 give aj = 0.5 rad; the edge arcs share the center with radii R + bLl
                    // and R - bLr.
                    double aj = sumLK / R;
                    pm.roadCenter = AcadAssist.ConvertToPolyline(new Arc(new Point3d(0, -R, 0), R, 0.5 * Math.PI - aj, 0.5 * Math.PI + aj));
                    pm.beamSideUp = AcadAssist.ConvertToPolyline(new Arc(new Point3d(0, -R, 0), R + bLl, 0.5 * Math.PI - aj, 0.5 * Math.PI + aj));
                    pm.beamSideDn = AcadAssist.ConvertToPolyline(new Arc(new Point3d(0, -R, 0), R - bLr, 0.5 * Math.PI - aj, 0.5 * Math.PI + aj));

                    // The arcs run from the positive-X end toward negative X, so they are reversed
                    // to run with increasing X, in the same direction as the straight case.
                    pm.roadCenter = AcadAssist.ReverseCurve(pm.roadCenter);
                    pm.beamSideUp = AcadAssist.ReverseCurve(pm.beamSideUp);
                    pm.beamSideDn = AcadAssist.ReverseCurve(pm.beamSideDn);
                }
                else
                {
                    // Reached for a negative radius or for a positive radius below sumLK. It
                    // leaves before supports, web lines or UpdataSortCurve.
                    return;
                }

                //绘制支座与中线
                double distZz = (pm.roadCenter.GetDistAtPoint(pm.roadCenter.EndPoint) - sumLK) * 0.5;
                // One support at the start of each span, then one more after the loop, SpanCount +
                // 1 in all; LK needs at least SpanCount entries.
                for (int i = 0; i < zx.SpanCount; i++)
                {
                    Point3d tempPt = pm.roadCenter.GetPointAtDist(distZz);
                    Vector3d vect = pm.roadCenter.GetFirstDerivative(tempPt);
                    Vector3d vectn = vect.GetNormal();
                    // The tangent is turned by 90 degrees plus the skew angle, so angle 0 gives
                    // supports square to the road. Each support reaches 2 * bLl to one side and 2
                    // * bLr to the other.
                    Vector3d vectp = vectn.RotateBy(Math.PI * 0.5 + angle, Vector3d.ZAxis);
                    pm.pillar.Add(new Line(tempPt + vectp * bLl * 2, tempPt - vectp * bLr * 2));
                    distZz += LK[i];
                }
                Point3d tempPt2 = pm.roadCenter.GetPointAtDist(distZz);
                Vector3d vect2 = pm.roadCenter.GetFirstDerivative(tempPt2);
                Vector3d vectp2 = vect2.GetNormal().RotateBy(Math.PI * 0.5 + angle, Vector3d.ZAxis);
                pm.pillar.Add(new Line(tempPt2 + vectp2 * bLl * 2, tempPt2 - vectp2 * bLr * 2));

                //绘制中腹板
                List<double> dists = NormalSect.GetFubanDistToSideTop();
                // Offsets start at -bLl and add each gap except the last. Example: bLl = 6000 and
                // gaps [1500, 3000, 3000, 1500] give web offsets -4500, -1500 and 1500.
                double sumDist = -bLl;
                for (int i = 0; i < dists.Count - 1; i++)
                {
                    sumDist += dists[i];
                    Curve c = AcadAssist.GetOffsetCurveToLeft(pm.roadCenter, sumDist);
                    pm.center.Add(c);
                }
            }

            pm.UpdataSortCurve();
        }

        /// <summary>
        ///  获取平面对象，以便进行绘制处理
        /// </summary>
        /// <returns></returns>
        internal ContinueBeamPM GetContinueBeamPMTop()
        {
            // Top view: the clone gets the upper corner widths, no line connection, no XSK and no
            // bottom-plan flag, so cbPm itself stays as UpdataPMByZx left it.
            ContinueBeamPM pm = (ContinueBeamPM)cbPm.Clone();
            pm.DimScale = LMDimScale;
            pm.isPMLineConnect = false;
            pm.isDrawXSK = false;
            pm.strZZPosition = "";
            pm.m_bfConner = NormalSect.sidUpX;
            pm.m_zfConner = NormalSect.midUpX;
            pm.m_sidConner = zx.cvXs1;
            pm.m_midConner = zx.cvXm1;
            pm.isDrawDownPM = false;
            if (NormalSect.isUserDownCurve)
            {
                pm.haveXuanBiLine = false;
            }
            return pm;
        }


        internal ContinueBeamPM GetContinueBeamPMDown()
        {
            if (IsDrawPMDownXuanBi == false)
            {
                ContinueBeamPM pm2 = (ContinueBeamPM)cbPm.Clone();
                pm2.DimScale = LMDimScale;
                pm2.isDrawDownPM = true;

                //梁两侧外边线
                List<Polyline> curver = cbPm.GetDownSideCurve(false);
                pm2.beamSideDn = curver[0];
                pm2.beamSideUp = curver[1];

                pm2.haveXuanBiLine = true;
                pm2.XuanBiUpL =0;
                pm2.XuanBiUpR =0;
                pm2.XuanBiDnL=0;
                pm2.XuanBiDnR =0;
                pm2.VT1 = 0;
                pm2.VT2 = 0;

                pm2.isPMLineConnect = true;
                pm2.isDrawXSK = true;
                pm2.m_sidConner = zx.cvXs2;
                pm2.m_midConner = zx.cvXm1;
                // With a constant beam height the haunch corners are zero, so only the plate
                // corner values remain.
                if (zx.isHChanged==false)
                { 
                    pm2.m_sidConner = 0;
                    pm2.m_midConner = 0;
                }                
                pm2.m_bfConner = NormalSect.sidDnX;
                pm2.m_zfConner = NormalSect.midDnX;
                pm2.DnOff1 = cbPm.m_bf;
                pm2.DnOff2 = cbPm.m_bf;
                pm2.DnOffadd1 = (double[])cbPm.m_abf.Clone();
                pm2.DnOffadd2 = (double[])cbPm.m_abf.Clone();

                Point3d[] pts1 = NormalSect.GetSectOutPoints();
                Point3d[] pts2 = NormalSect.GetSideWebPoints();
                // Horizontal gaps between side-web points and outer section points of the standard
                // section: point 1 to point 10 on one side, point 11 to point 6 on the other.
                pm2.DnOff1 = pts2[1].X - pts1[10].X;
                pm2.DnOff2 = pts1[11].X - pts2[6].X;
                pm2.m_bfConner = pts2[0].X - pts2[1].X;

                // The section at the first span length minus m_HL[1] fills all 2 * SpanCount
                // entries. The section at m_HL[0] then replaces the first and last entries.
                // Example: SpanCount 3 gives six entries; entries 0 and 5 come from the second
                // section and entries 1 to 4 from the first.
                ContinueBeamSect cbs = GetSectionOnL(zx.m_LK[0] - zx.m_HL[1]);
                Point3d[] pts11 = cbs.GetSectOutPoints();
                Point3d[] pts21 = cbs.GetSideWebPoints();
                pm2.DnOffadd1 = Array2.SetArray(zx.SpanCount * 2, pts21[1].X - pts11[10].X);
                pm2.DnOffadd2 = Array2.SetArray(zx.SpanCount * 2, pts11[11].X - pts21[6].X);
                ContinueBeamSect cbs2 = GetSectionOnL(zx.m_HL[0]);
                Point3d[] pts12 = cbs2.GetSectOutPoints();
                Point3d[] pts22 = cbs2.GetSideWebPoints();
                double offset1 = pts22[1].X - pts12[10].X;
                double offset2 = pts12[11].X - pts22[6].X;

                pm2.DnOffadd1[0] = offset1;
                pm2.DnOffadd1[pm2.DnOffadd1.Length - 1] = offset1;
                pm2.DnOffadd2[0] = offset2;
                pm2.DnOffadd2[pm2.DnOffadd2.Length - 1] = offset2;
                            
                return pm2;
            }
            //下图 
            ContinueBeamPM pm = GetContinueBeamPMTop();
            pm.DimScale = LMDimScale;
            pm.isPMLineConnect = true;
            pm.isDrawXSK = true;           
            pm.m_sidConner = zx.cvXs2;
            pm.m_midConner = zx.cvXm1;
            if (zx.isHChanged == false)
            {
                pm.m_sidConner = 0;
                pm.m_midConner = 0;
            }          
            pm.m_bfConner = NormalSect.sidDnX;
            pm.m_zfConner = NormalSect.midDnX;
            if (NormalSect.isUserDownCurve)
            {
                pm.m_bfConner = 0;
            }
            return pm;
        }

        //更新已有的构件截面
        internal void DrawSectGZArray(List<ContinueBeamSect> sectArray)
        {
            double x = 0;
            List<double> xs = new List<double>();

            //绘制第一、第二、中间三种构件
            int midStartBlock = 0;

            if (zx.isSegment)
            {
                List<double> dist = new List<double>(zx.distSeg);
                List<double> distX = new List<double>();

                double h = zx.DownCurveL;
                double H = zx.Hmax - zx.Hmin;
                double concaveP = H / h / h;

                double sumX = 0;
                double tempX = 0;
                for (int i = 0; i < dist.Count; i++)
                {
                    sumX += dist[i];
                    tempX = -zx.Hmin - concaveP * sumX * sumX;
                    distX.Add(-tempX);
                }
                dist.Reverse();
                List<double> Lx = new List<double>();
                // Lengths in order: the first end piece, the first closure, the segments reversed,
                // the segments again, and half the middle closure. Example: FirstLduanbu 2000,
                // FirstLhelong 2000, distSeg [3000, 4000] and MidLhelong 2000 give xs = [2000,
                // 4000, 8000, 11000, 14000, 18000, 19000].
                Lx.Add(zx.FirstLduanbu);
                Lx.Add(zx.FirstLhelong);
                Lx.AddRange(dist);
                Lx.AddRange(zx.distSeg);
                Lx.Add(zx.MidLhelong * 0.5);

                 x = 0;
                for (int i = 0; i < Lx.Count; i++)
                {
                    x += Lx[i];
                    xs.Add(x);
                }
                // For that example, 2 + 2 - 1 = 3, so the station at 11000 gets the distance of
                // support 1.
                midStartBlock = 2 + dist.Count - 1;
            }
            else
            {
                // Stations are the midpoint and end of each span, starting at 10, with the final
                // end pulled back by 10. Example: spans [30000, 40000] give [10, 15000, 30000,
                // 50000, 69990]. Even indexes fall on supports, so index 2k takes support k's
                // distance.
                xs.Add(10);
                for (int i = 0; i < zx.m_LK.Length; i++)
                {
                    xs.Add(x + zx.m_LK[i] * 0.5);
                    xs.Add(x + zx.m_LK[i]);
                    x += zx.m_LK[i];
                }
                xs[xs.Count - 1] -= 10;
            }

            for (int i = 0; i < xs.Count; i++)
            {
                //绘制所有构件截面
                ContinueBeamSect cbs = GetSectionOnL(xs[i]);
                if (zx.isSegment == false && i % 2 == 0)
                {
                    cbs.zzDist = cbPm.GetPillarZZDist(System.Convert.ToInt32(i / 2)); ;
                }

                if (zx.isSegment)
                {
                    if (i == 0)//边跨支座距离
                    {
                        cbs.zzDist = cbPm.GetPillarZZDist(0);
                    }
                    if (i == midStartBlock)
                    {
                        cbs.zzDist = cbPm.GetPillarZZDist(1);
                    }
                }
                cbs.DimScale = NormalSect.DimScale;
                string name;
                name = (i + 1) + "-" + (i + 1);               
                cbs.sectName = name;
                sectArray.Add(cbs);
            }           
        }



        /// <summary>
        /// Changing height scales the template section vertically; constant height cuts the plan
        /// curves at Lx.
        /// </summary>
        internal ContinueBeamSect GetSectionOnL(double Lx)
        {
            if (zx.isHChanged)
            {
                return GetSectionOnL_Change(Lx);
            }
            else
            {
                return GetSectionOnL_Same(Lx);
            }
        }

        private ContinueBeamSect GetSectionOnL_Same(double Lx)
        {
            ContinueBeamPM pm = cbPm;
            ContinueBeamSect sect = (ContinueBeamSect)NormalSect.Clone();
            // The cut is taken square to the road center at a distance Lx along it, so Lx must lie
            // within the center line's length.
            Point3d ptD = pm.roadCenter.GetPointAtDist(Lx);
            Vector3d vect = pm.roadCenter.GetFirstDerivative(ptD);
            Vector3d vectn = vect.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);//底面法向
            Vector3d vectpn = vectn.GetNormal();

            Xline line = new Xline();
            line.BasePoint = ptD;
            line.UnitDir = vectpn;
            Point3d ptU = AcadAssist.GetIntersectionPoint(pm.beamSideUp, line);
            Point3d ptD2 = AcadAssist.GetIntersectionPoint(pm.beamSideDn, line);
            List<Polyline> keys = pm.GetDownSideCurve(false);
            Curve ll = keys[0], lr = keys[1];

            Point3d ptDL = AcadAssist.GetIntersectionPoint(ll, line);
            Point3d ptDR = AcadAssist.GetIntersectionPoint(lr, line);

            //中腹板交点
            List<Point3d> ptmid = new List<Point3d>();
            List<double> ptmidwidth = new List<double>();
            List<double> ptmidAngle = new List<double>();
            for (int i = 0; i < pm.center.Count; i++)
            {
                Point3d tmpPt = AcadAssist.GetIntersectionPoint(line, pm.center[i]);
                Vector3d vect2 = pm.center[i].GetFirstDerivative(tmpPt);
                Vector3d atemp = vect2.GetNormal();
                ptmid.Add(tmpPt);
                // The angle is between each web line and the road tangent, obtained by turning the
                // cut direction back by 90 degrees; a web parallel to the road gives 0.
                ptmidAngle.Add(atemp.GetAngleTo(vectpn.RotateBy(-Math.PI * 0.5, Vector3d.ZAxis)));
            }
            ptmid.Insert(0, ptD2);
            ptmid.Add(ptU);
            ptmid.Sort(new CompairPoint3dY());
            ptmid.Reverse();//直线从上到下的点
            ptmidAngle.Reverse();
            for (int i = 0; i < ptmid.Count - 1; i++)
            {
                // Gaps between neighbouring cut points. Example: points at Y 6000, 3000, 0, -3000,
                // -6000 give [3000, 3000, 3000, 3000]; the outer two become the cantilever widths
                // below.
                ptmidwidth.Add(ptmid[i + 1].DistanceTo(ptmid[i]));
            }
          
            double aBtwr = ptmidwidth[0];
            double aBtwl = ptmidwidth[ptmidwidth.Count - 1];
            double hUpr = ptDL.DistanceTo(ptD2);
            double hUpl = ptDR.DistanceTo(ptU);

            double bf = zx.GetBf(Lx);
            double zf = zx.GetZf(Lx);
            double bt = zx.GetBt(Lx);
            // The edge thickness is widened by 1 / cos of the outer web angle. Example: 300 at 0.2
            // rad becomes about 306, and angle 0 leaves it unchanged.
            double elr = zx.GetEl(Lx) / Math.Cos(ptmidAngle[0]);
            double ell = zx.GetEl(Lx) / Math.Cos(ptmidAngle[ptmidAngle.Count - 1]);

            // Half widths are measured along the cut from the road-center point to the upper and
            // lower edge lines.
            sect.bLl = ptD.DistanceTo(ptU);
            sect.bLr = ptD.DistanceTo(ptD2);
            sect.Fbl = bf;
            sect.Fbr = bf;
            sect.Fbz = zf;
            sect.Hb = bt;
            sect.El = elr;
            sect.Er = ell;
            sect.XuanBiDnL = hUpl;
            sect.XuanBiDnR = hUpr;

            sect.SetXubanBi(aBtwr, aBtwl);

            // Removes the first gap and the last two, so n gaps leave n - 3 box widths.
            ptmidwidth.RemoveAt(0);
            ptmidwidth.RemoveAt(ptmidwidth.Count - 1);
            ptmidwidth.RemoveAt(ptmidwidth.Count - 1);
            sect.SetBoxWidthToXuanBi(ptmidwidth.ToArray());

            // The first and last angles belong to the outer webs, so they are dropped by index.
            ptmidAngle.RemoveAt(0);
            ptmidAngle.RemoveAt(ptmidAngle.Count - 1);

            sect.IsMidFuVarietyl = true;//中腹板角度调整
            // The middle web widths start at zf for nMidWeb webs and are divided by the cosine of
            // the inner angles left after the two removals. ptmidAngle therefore needs at least
            // nMidWeb entries here.
            sect.midFubanW = new List<double>(Array2.SetArray(sect.nMidWeb, zf));
            for (int i = 0; i < sect.midFubanW.Count; i++)
            {
                sect.midFubanW[i] = sect.midFubanW[i] / Math.Cos(ptmidAngle[i]);
            }
            return sect;
        }
        
        /// <summary>
        /// Reads no cbPm curve. The height comes from Lx, and the bottom widths move with the web
        /// slopes taken from outer points 8 to 10 and 9 to 11.
        /// </summary>
        private ContinueBeamSect GetSectionOnL_Change(double Lx)
        {
            ContinueBeamLM zx = this.zx;
            ContinueBeamSect sect = (ContinueBeamSect)NormalSect.Clone();

            double newH = zx.GetBeamH(Lx);
            double oldH = sect.H;
            double sumXBL = sect.m_sumXBL;
            double sumXBR = sect.m_sumXBR;
            Point3d[] pts = sect.GetSectOutPoints();
            Point3d pt8 = pts[8];
            Point3d pt10 = pts[10];
            Point3d pt9 = pts[9];
            Point3d pt11 = pts[11];
            double k1 = Math.Abs(pt8.X - pt10.X) / (pt8.Y - pt10.Y);
            double k2 = Math.Abs(pt9.X - pt11.X) / (pt9.Y - pt11.Y);

            // Example: k1 = 0.1 with the height going from 2000 to 3000 moves the left bottom
            // width sum by 100.
            double offsetBtwl = k1 * (newH - oldH);
            double offsetBtwr = k2 * (newH - oldH);

            sect.H = newH;
            sect.m_sumXBL = sumXBL + offsetBtwl;
            sect.m_sumXBR = sumXBR + offsetBtwr;



            double bf = zx.GetBf(Lx);
            double zf = zx.GetZf(Lx);
            double bt = zx.GetBt(Lx);
            sect.Fbl = bf;
            sect.Fbr = bf;
            sect.Fbz = zf;
            sect.Hb = bt;
            // The edge thicknesses shift by the same amount the web thickness at Lx differs from
            // zx.m_bf.
            sect.El = sect.El + (bf - zx.m_bf);
            sect.Er = sect.Er + (bf - zx.m_bf);


            return sect;
        }


        /// <summary>
        /// 绘制框图
        /// </summary>
        /// <param name="block"></param>
        internal void DrawTable(DatabaseToAcad block)
        {
            ContinueBeamStruct cbs = this;
            //除挂篮之外的所有构件划分
            List<double> dist = new List<double>(zx.distSeg);
            List<double> distX = new List<double>();

            double h = zx.DownCurveL;
            double H = zx.Hmax - zx.Hmin;
            double concaveP = H / h / h;

            double sumX = 0;
            double tempX = 0;
            for (int i = 0; i < dist.Count; i++)
            {
                sumX += dist[i];
                tempX = -zx.Hmin - concaveP * sumX * sumX;
                distX.Add(-tempX);
            }
            dist.Reverse();
           
            List<double> Lx = new List<double>();
            Lx.Add(cbs.zx.FirstLduanbu);
            Lx.Add(cbs.zx.FirstLhelong);
            Lx.AddRange(dist);
            Lx.AddRange(zx.distSeg);
            Lx.Add(cbs.zx.MidLhelong * 0.5);

            //数据
            Table table = AcadAssist.CreateTable(7, Lx.Count * 2 + 3);
            table.Cells[0, 0].TextString = "节段编号";
            table.Cells[1, 0].TextString = "节段长度(mm)";
            table.Cells[2, 0].TextString = "节段重量(t)";
            table.Cells[3, 0].TextString = "断面编号";
            table.Cells[4, 0].TextString = "梁高(mm)";
            table.Cells[5, 0].TextString = "腹板厚(mm)";
            table.Cells[6, 0].TextString = "底板厚(mm)";
            double lx = 0;
            for (int i = 0; i <= Lx.Count; i++)
            {
                if (i != Lx.Count)
                {
                    // The segment number is |dist.Count + 1 - i|. The first two and the last
                    // segment are instead labelled side-span cast-in-place segment, side-span
                    // closure segment and mid-span closure segment.
                    string t = Math.Abs(dist.Count + 1 - i) + "号块";
                    if (i == 0)
                        t = "边跨现浇段";
                    if (i == 1)
                        t = "边跨合拢段";
                    if (i == Lx.Count - 1)
                        t = "中跨合拢段";
                    double weight = 100 + i;
                    table.MergeCells(CellRange.Create(table, 0, 2 + i * 2, 0, 2 + i * 2 + 1));
                    table.MergeCells(CellRange.Create(table, 1, 2 + i * 2, 1, 2 + i * 2 + 1));
                    table.MergeCells(CellRange.Create(table, 2, 2 + i * 2, 2, 2 + i * 2 + 1));
                    table.Cells[0, i * 2 + 2].TextString = t;
                    table.Cells[1, i * 2 + 2].TextString = Lx[i].ToString();
                    table.Cells[2, i * 2 + 2].TextString = weight.ToString();
                }
                string bh = (i + 1).ToString();
                // Section values are read at lx, which advances only after each segment, so
                // section i + 1 sits at the start of segment i. The extra pass i = Lx.Count gives
                // the end of the last segment.
                double zf = cbs.zx.GetZf(lx);
                double bt = cbs.zx.GetBt(lx);
                double bh2 = cbs.zx.GetBeamH(lx);

                // Section cells are merged one column left of the segment cells, so each section
                // number straddles the boundary between two segments.
                table.MergeCells(CellRange.Create(table, 3, 1 + i * 2, 3, 1 + i * 2 + 1));
                table.MergeCells(CellRange.Create(table, 4, 1 + i * 2, 4, 1 + i * 2 + 1));
                table.MergeCells(CellRange.Create(table, 5, 1 + i * 2, 5, 1 + i * 2 + 1));
                table.MergeCells(CellRange.Create(table, 6, 1 + i * 2, 6, 1 + i * 2 + 1));
                table.Cells[3, 1 + i * 2].TextString = bh;
                table.Cells[4, 1 + i * 2].TextString = bh2.ToString("F0");
                table.Cells[5, 1 + i * 2].TextString = zf.ToString("F0");
                table.Cells[6, 1 + i * 2].TextString = bt.ToString("F0");
                if (i != Lx.Count)
                {
                    lx += Lx[i];
                }
            }
            //格式化       
            AcadAssist.FormatTable(table, CommonSimbel.tableRowHeight, CommonSimbel.tableRowHeight * 5, block.style.BlockScale);
            for (int i = 0; i < Lx.Count; i++)
            {
                // Each segment's two columns share its length, so column widths follow the segment
                // lengths; column 1 and the last column take half of the first and last segment.
                table.Columns[2 + i * 2].Width = Lx[i] * 0.5;
                table.Columns[2 + i * 2 + 1].Width = Lx[i] * 0.5;
            }
            table.Columns[1].Width = Lx[0] * 0.5;
            table.Columns[table.Columns.Count - 1].Width = Lx[Lx.Count - 1] * 0.5;

            // The table moves left by Lx[0] * 0.5 plus tableRowHeight * 5 scaled by BlockScale,
            // the width given to column 1 plus the second size passed to FormatTable.
            table.Position = new Point3d(table.Position.X - Lx[0] * 0.5-CommonSimbel.tableRowHeight*5*block.style.BlockScale, table.Position.Y, 0);
            block.AddEntity(table);

        }
    }
}
