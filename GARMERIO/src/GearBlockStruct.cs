/*
 * Holds the sizes of one tendon recess or block and draws its outline into a DatabaseToAcad block
 * in three views. Lengths along the tendon are recomputed on each read from Htendon, Hslab,
 * HdotToGear and AngleLM. DrawDM draws an upright shape chosen by tendonType, and DrawLM derives
 * its own angle from the vector it is given. DrawPM uses the stored AngleLM, so SetAngleLM must
 * run before DrawPM. gearblockType picks the shape in all three.
 */
using System;

using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    class GearBlockStruct : ICloneable
    {
        /// <summary>
        /// PGear draws a small anchor mark in each view, and the other three members draw recess
        /// outlines. DrawLM and DrawPM throw for any value outside these four, while DrawDM treats
        /// every non-PGear value alike.
        /// </summary>
        internal enum GearType
        {
            PGear,
            CaoKou,
            ChiKuai,
            ShuzhiCaokou
        }

        public GearBlockStruct() { }

        /// <summary>
        /// Selects the DrawDM branch. Only TopTendon, DownTendon and FuBanTendon draw there; any
        /// other value leaves DrawDM's non-PGear path empty.
        /// </summary>
        internal TendonType tendonType = TendonType.TopTendon;

        /// <summary>
        /// Drawn as the label text. DrawLM skips the ChiKuai label when it is empty.
        /// </summary>
        internal string name = "槽口C1";

        internal GearType gearblockType = GearType.ChiKuai;

        /// <summary>
        /// Enters the geometry only through HdotToBeam.
        /// </summary>
        internal double Hslab = 170; // 盖梁高度。

        /// <summary>
        /// With the default Hslab, HdotToBeam is 500 - 170 = 330. Htendon is also the full offset
        /// in DrawDM's FuBanTendon shape and in DrawLM's CaoKou outline, and it is the dimension
        /// value in DrawLM.
        /// </summary>
        internal double Htendon = 500; // 预留槽总高度。

        /// <summary>
        /// W1 is the width at the HdotToGear end of the DrawDM trapezoid and of the inner rectangle
        /// in DrawPM. W2 is the width at the far end and of the outer rectangle.
        /// </summary>
        internal double W1 = 350; // 横槽竖向预留最大宽度。

        internal double W2 = 500; // 横槽竖向预留最小宽度。

        /// <summary>
        /// Side of the centred square drawn in DrawDM.
        /// </summary>
        internal double LenMDB = 230; // 千斤顶槽梯形边长。

        /// <summary>
        /// Offset added along the curve in DrawPM and sideways along X in DrawLM.
        /// </summary>
        internal double L1 = 150; // 齿块长度。

        #region 计算变量。
        /// <summary>
        /// Goes negative when Hslab exceeds Htendon, and the offsets built from it then point the
        /// other way.
        /// </summary>
        internal double HdotToBeam
        {
            get { return Htendon - Hslab; }
        }// 高差，需要设置。

        /// <summary>
        /// Horizontal run of HdotToBeam at the recess angle. With the defaults tan(15°) ≈ 0.268, so
        /// this is 330 * 0.268 ≈ 88.4.
        /// </summary>
        internal double LdotToBeam
        {
            get { return HdotToBeam * Math.Abs(Math.Tan(AngleLM)); }
        }

        /// <summary>
        /// With the defaults, 170 * 0.268 ≈ 45.6.
        /// </summary>
        internal double LdotToGear
        {
            get { return HdotToGear * Math.Abs(Math.Tan(AngleLM)); }
        }

        /// <summary>
        /// Stored rather than derived, unlike HdotToBeam.
        /// </summary>
        internal double HdotToGear = 170; // other part's height(at 0)

        /// <summary>
        /// 330 + 170 = 500 with the defaults.
        /// </summary>
        internal double Hsum
        {
            get { return HdotToBeam + HdotToGear; }
        }// all H of part to Gear;

        /// <summary>
        /// Degree form of AngleLM, read by DrawPM's near-horizontal check.
        /// </summary>
        internal double AngleLM360
        {
            get { return AngleLM * 180 / Math.PI; }
        } // 预留槽角度。

        /// <summary>
        /// Stored in radians; the default equals 15 degrees. SetAngleLM stores a value between 0
        /// and 90 degrees.
        /// </summary>
        internal double AngleLM = 0.2617993877991494; // 预留槽角度。

        internal double tendonOffsetShuzhiCaoKou = 150; // 数值槽口预留偏移间距。

        /// <summary>
        /// Radius of the circle DrawPM draws at the tendon point.
        /// </summary>
        internal double tendonPmCricle = 50; // Point Mark 的大小。  
        #endregion

        #region 绘图控制信号
        internal bool isDrawGearBlock = true; // 是否绘制块体。

        /// <summary>
        /// Chooses between the two label position codes passed to AddTextDim in DrawDM.
        /// </summary>
        internal bool isDimDMLeft = true;
        #endregion

        /// <summary>
        /// 500 * 0.268 ≈ 134 with the defaults.
        /// </summary>
        internal double LenFront
        {
            get { return Hsum * Math.Abs(Math.Tan(AngleLM)); }
        }
        /// <summary>
        /// 500 / 0.268 ≈ 1866 with the defaults. It grows without bound as AngleLM nears 0, a case
        /// that DrawPM's 3 degree check keeps out of its drawing.
        /// </summary>
        internal double LenBack
        {
            get { return Hsum / Math.Abs(Math.Tan(AngleLM)); }
        }

        /// <summary>
        /// 预留槽dot(angle)Beam方向。
        /// </summary>
        /// <param name="vect"></param>
        internal void SetAngleLM(Vector3d vect)
        {
            // GetAngleTo gives 0 to π, which is converted to degrees. Values past 90 are folded,
            // so a vector at 150 degrees and one at 30 degrees both give 30 degrees, stored as
            // about 0.5236 rad.
            double ang = Math.Abs(vect.GetAngleTo(Vector3d.XAxis)) * 180 / Math.PI;
            ang = ang > 90 ? Math.Abs(ang - 180) : ang; // angle between beam.
            AngleLM = ang / 180 * Math.PI;
        }

        internal void SetTendonVect(Vector3d tendonVect)
        {
        }

        /// <summary>
        /// Read only in DrawDM's FuBanTendon branch, where false mirrors the shape downward.
        /// </summary>
        internal bool isFuBanUp = true;

        #region 图纸输出
        /// <summary>
        /// PGear draws the square, a circle of radius 70 and the fixed "P锚" label. Other types draw
        /// an open trapezoid: a W1 edge at HdotToGear on one side of the point and two sides
        /// reaching the W2 width at the other height. The W2 edge itself is left undrawn, and the
        /// LenMDB square and a 200-long centre cross are added.
        /// </summary>
        internal void DrawDM(DatabaseToAcad block, Point3d tendonPoint)
        {
            if (gearblockType == GearType.PGear)
            {
                block.AddCenterSquare(tendonPoint, LenMDB, LenMDB, CommonLayer.gz3layer);
                block.AddCircleWithCL(tendonPoint, 70, 0, CommonLayer.dimlayer, true);
                block.AddTextDim(tendonPoint, "P锚", isDimDMLeft ? 3 : 4, block.style.DimFirstLayer);
            }
            else
            {
                if (tendonType == TendonType.FuBanTendon)
                {
                    // sign flips every Y offset, so the trapezoid opens upward to Htendon when
                    // isFuBanUp is true and downward otherwise.
                    int sign = isFuBanUp ? 1 : -1;
                    Point3d p1 = new Point3d(tendonPoint.X + W1 * 0.5, tendonPoint.Y - sign * HdotToGear, 0);
                    Point3d p2 = new Point3d(tendonPoint.X - W1 * 0.5, tendonPoint.Y - sign * HdotToGear, 0);
                    Point3d p3 = new Point3d(tendonPoint.X + W2 * 0.5, tendonPoint.Y + sign * Htendon, 0);
                    Point3d p4 = new Point3d(tendonPoint.X - W2 * 0.5, tendonPoint.Y + sign * Htendon, 0);

                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p1, p3, CommonLayer.gz3layer);
                    block.AddLine(p2, p4, CommonLayer.gz3layer);
                    block.AddCenterSquare(tendonPoint, LenMDB, LenMDB, CommonLayer.gz3layer);
                    block.AddLine(tendonPoint - Vector3d.XAxis * 100, tendonPoint + Vector3d.XAxis * 100, CommonLayer.cenlayer);
                    block.AddLine(tendonPoint - Vector3d.YAxis * 100, tendonPoint + Vector3d.YAxis * 100, CommonLayer.cenlayer);
                    // Labels the open W2 end, whereas the TopTendon and DownTendon branches label
                    // the W1 edge.
                    block.AddTextDim(AcadAssist.Mid(p3, p4), name,
                        isDimDMLeft ? 2 : 1, 5 * block.style.BlockScale);
                }
                else if (tendonType == TendonType.TopTendon)
                {
                    // Same layout as FuBanTendon, but the far edge sits at HdotToBeam rather than
                    // Htendon.
                    int sign = 1;
                    Point3d p1 = new Point3d(tendonPoint.X + W1 * 0.5, tendonPoint.Y - sign * HdotToGear, 0);
                    Point3d p2 = new Point3d(tendonPoint.X - W1 * 0.5, tendonPoint.Y - sign * HdotToGear, 0);
                    Point3d p3 = new Point3d(tendonPoint.X + W2 * 0.5, tendonPoint.Y + sign * HdotToBeam, 0);
                    Point3d p4 = new Point3d(tendonPoint.X - W2 * 0.5, tendonPoint.Y + sign * HdotToBeam, 0);

                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p1, p3, CommonLayer.gz3layer);
                    block.AddLine(p2, p4, CommonLayer.gz3layer);
                    block.AddCenterSquare(tendonPoint, LenMDB, LenMDB, CommonLayer.gz3layer);
                    block.AddLine(tendonPoint - Vector3d.XAxis * 100, tendonPoint + Vector3d.XAxis * 100, CommonLayer.cenlayer);
                    block.AddLine(tendonPoint - Vector3d.YAxis * 100, tendonPoint + Vector3d.YAxis * 100, CommonLayer.cenlayer);
                    block.AddTextDim(AcadAssist.Mid(p1, p2), name,
                        isDimDMLeft ? 3 : 4, 5 * block.style.BlockScale);
                }
                else if (tendonType == TendonType.DownTendon)
                {
                    // sign = -1 mirrors the TopTendon shape below the point.
                    int sign = -1;
                    Point3d p1 = new Point3d(tendonPoint.X + W1 * 0.5, tendonPoint.Y - sign * HdotToGear, 0);
                    Point3d p2 = new Point3d(tendonPoint.X - W1 * 0.5, tendonPoint.Y - sign * HdotToGear, 0);
                    Point3d p3 = new Point3d(tendonPoint.X + W2 * 0.5, tendonPoint.Y + sign * HdotToBeam, 0);
                    Point3d p4 = new Point3d(tendonPoint.X - W2 * 0.5, tendonPoint.Y + sign * HdotToBeam, 0);

                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p1, p3, CommonLayer.gz3layer);
                    block.AddLine(p2, p4, CommonLayer.gz3layer);
                    block.AddCenterSquare(tendonPoint, LenMDB, LenMDB, CommonLayer.gz3layer);
                    block.AddLine(tendonPoint - Vector3d.XAxis * 100, tendonPoint + Vector3d.XAxis * 100, CommonLayer.cenlayer);
                    block.AddLine(tendonPoint - Vector3d.YAxis * 100, tendonPoint + Vector3d.YAxis * 100, CommonLayer.cenlayer);
                    block.AddTextDim(AcadAssist.Mid(p1, p2), name,
                        isDimDMLeft ? 2 : 1, 3 * block.style.BlockScale);
                }
            }
        }

        /// <summary>
        /// The angle comes from tendonVect, not from AngleLM, and is folded into 0 to 90 degrees
        /// the same way as in SetAngleLM.
        /// </summary>
        internal void DrawLM(DatabaseToAcad block, Point3d tendonPoint, Vector3d tendonVect)
        {
            tendonVect = tendonVect.GetNormal();
            // Rotating by +90 degrees when X > 0 and -90 degrees otherwise makes the perpendicular
            // point toward +Y whenever X is nonzero. For example, (0.8, 0.6) becomes (-0.6, 0.8)
            // and (-0.8, 0.6) becomes (0.6, 0.8).
            Vector3d vectLLine = tendonVect.RotateBy((tendonVect.X > 0 ? 1 : -1) * Math.PI / 2, Vector3d.ZAxis); // 垂线向量。
            double angleOLine = Math.Abs(tendonVect.GetAngleTo(Vector3d.XAxis)) * 180 / Math.PI;
            angleOLine = angleOLine > 90 ? Math.Abs(angleOLine - 180) : angleOLine; // angle between beam.
            double angLM = angleOLine / 180 * Math.PI;

            // Skips drawing when the tendon is within 3 degrees of horizontal, which also keeps
            // the divisions by sin(angLM) below away from zero.
            if (Math.Abs(angleOLine) < 3 || Math.Abs(angleOLine - 180) < 3 || Math.Abs(angleOLine - 360) < 3)
            {
                return;
            }

            if (gearblockType == GearType.PGear)
            {
                // A 100-long wide stroke across the tendon through its point.
                block.AddLineWidth(tendonPoint + vectLLine.GetNormal().MultiplyBy(50), tendonPoint - vectLLine.GetNormal().MultiplyBy(50), CommonLayer.gslayer);
                int dim = (tendonVect.X > 0) ? 3 : 4;
                block.AddTextDim(tendonPoint, "P锚", dim, block.style.DimFirstLayer);
            }
            else if (gearblockType == GearType.ShuzhiCaokou)
            {
                if (tendonVect.Y < 0)
                {
                    // At 30 degrees with the default offset 150, lenup = lencao = 150 / 0.5 = 300
                    // and lendn = 300 / 0.866 ≈ 346.4.
                    double lenup = Math.Abs(tendonOffsetShuzhiCaoKou / Math.Sin(angLM));
                    double lencao = Math.Abs(tendonOffsetShuzhiCaoKou / Math.Sin(angLM));
                    double lendn = Math.Abs((tendonOffsetShuzhiCaoKou + tendonOffsetShuzhiCaoKou) / Math.Cos(angLM));

                    // For a downward tendon p2 lies on the +Y side of the point, and the else
                    // branch mirrors it to the -Y side. The line p2-p3 runs back against the
                    // tendon direction.
                    Point3d p1 = tendonPoint - vectLLine.MultiplyBy(lenup);
                    Point3d p2 = tendonPoint + vectLLine.MultiplyBy(lencao);
                    Point3d p3 = p2 - tendonVect.MultiplyBy(lendn);

                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p2, p3, CommonLayer.gz3layer);
                    int dim1 = (tendonVect.X > 0) ? 3 : 4;
                    block.AddTextDim(AcadAssist.Mid(p2, p3), name, dim1, block.style.DimFirstLayer);
                }
                else
                {
                    double lenup = Math.Abs(tendonOffsetShuzhiCaoKou / Math.Sin(angLM));
                    double lencao = Math.Abs(tendonOffsetShuzhiCaoKou / Math.Sin(angLM));
                    double lendn = Math.Abs((tendonOffsetShuzhiCaoKou + tendonOffsetShuzhiCaoKou) / Math.Cos(angLM));

                    Point3d p1 = tendonPoint + vectLLine.MultiplyBy(lenup);
                    Point3d p2 = tendonPoint - vectLLine.MultiplyBy(lencao);
                    Point3d p3 = p2 - tendonVect.MultiplyBy(lendn);

                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p2, p3, CommonLayer.gz3layer);
                    int dim1 = (tendonVect.X > 0) ? 3 : 4;
                    block.AddTextDim(AcadAssist.Mid(p2, p3), name, dim1, block.style.DimFirstLayer);
                }
            }
            else if (gearblockType == GearType.CaoKou)
            {
                // Picks between the two vertical dimension helpers by the size of Htendon, with
                // the offset side opposite the tendon's X direction.
                if (Htendon < 1000)
                {
                    block.AddDimContinueVertiDU(tendonPoint, (tendonVect.X > 0 ? -1 : 1) * block.style.DimFirstLayer, Htendon);
                }
                else
                {
                    block.AddDimContinueVertiUD(tendonPoint, (tendonVect.X > 0 ? -1 : 1) * block.style.DimFirstLayer, Htendon);
                }
                if (tendonVect.Y <= 0)
                {
                    // At 15 degrees with the defaults, a1 = 500 / 0.966 ≈ 517.6 and a2 = 170 /
                    // 0.966 ≈ 176.0. The p3-p4 length is 670 / 0.259 ≈ 2588.
                    double a1 = Math.Abs(Htendon / Math.Cos(angLM));
                    double a2 = Math.Abs(HdotToGear / Math.Cos(angLM));

                    Point3d p1 = tendonPoint + vectLLine.MultiplyBy(a1);
                    Point3d p2 = tendonPoint - vectLLine.MultiplyBy(a2);
                    // p3 steps L1 horizontally against the tendon's X direction, and p4 goes back
                    // along the tendon; ChiKuai does both the other way.
                    Point3d p3 = new Point3d(p2.X - L1 * (tendonVect.X > 0 ? 1 : -1), p2.Y, 0);
                    Point3d p4 = p3 - tendonVect.MultiplyBy((Htendon + HdotToGear) / Math.Sin(angLM));

                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p2, p3, CommonLayer.gz3layer);
                    block.AddLine(p3, p4, CommonLayer.gz3layer);
                    int dim1 = (tendonVect.X > 0) ? 2 : 1;
                    block.AddTextDim(AcadAssist.Mid(tendonPoint, p4), name, dim1, block.style.DimFirstLayer);
                }
                else
                {
                    double a1 = Math.Abs(Htendon / Math.Cos(angLM));
                    double a2 = Math.Abs(HdotToGear / Math.Cos(angLM));

                    // Mirrors the first branch: p1 goes to the -Y side and p2 to the +Y side.
                    Point3d p1 = tendonPoint - vectLLine.MultiplyBy(a1);
                    Point3d p2 = tendonPoint + vectLLine.MultiplyBy(a2);
                    Point3d p3 = new Point3d(p2.X - L1 * (tendonVect.X > 0 ? 1 : -1), p2.Y, 0);
                    Point3d p4 = p3 - tendonVect.MultiplyBy((Htendon + HdotToGear) / Math.Sin(angLM));

                    block.AddLine(p1, p2, CommonLayer.gz3layer);
                    block.AddLine(p2, p3, CommonLayer.gz3layer);
                    block.AddLine(p3, p4, CommonLayer.gz3layer);
                    int dim1 = (tendonVect.X > 0) ? 3 : 4;
                    block.AddTextDim(AcadAssist.Mid(tendonPoint, p4), name, dim1, block.style.DimFirstLayer);
                }
            }
            else if (gearblockType == GearType.ChiKuai)
            {
                // Uses HdotToBeam rather than Htendon for the first leg. With the defaults at 15
                // degrees, lenDot ≈ 330 / 0.966 ≈ 341.6 and lendn ≈ 176.0.
                double lenDot = Math.Abs(HdotToBeam / Math.Cos(angLM));
                double lendn = Math.Abs(HdotToGear / Math.Cos(angLM));

                // Flipping the perpendicular puts p1 on the -Y side for a downward tendon and on
                // the +Y side otherwise.
                if (tendonVect.Y < 0)
                {
                    vectLLine = vectLLine.MultiplyBy(-1);
                }

                Point3d p1 = tendonPoint + vectLLine.MultiplyBy(lenDot);
                Point3d p2 = tendonPoint - vectLLine.MultiplyBy(lendn);
                Point3d p3 = new Point3d(p2.X + L1 * (tendonVect.X > 0 ? 1 : -1), p2.Y, 0);
                // p4 runs forward along the tendon from p3, for a length of (HdotToBeam +
                // HdotToGear) / sin(angLM), which is 500 / sin(angLM) with the defaults.
                Point3d p4 = p3 + tendonVect.MultiplyBy((HdotToBeam + HdotToGear) / Math.Sin(angLM));

                block.AddLine(p1, p2, CommonLayer.gz3layer);
                block.AddLine(p2, p3, CommonLayer.gz3layer);
                block.AddLine(p3, p4, CommonLayer.gz3layer);

                // The label code is chosen from the signs of both tendon components.
                int dim1 = (tendonVect.X > 0) ? 4 : 3;
                if (tendonVect.Y < 0)
                {
                    dim1 = (tendonVect.X > 0) ? 1 : 2;
                }

                if (tendonVect.Y > 0)
                {
                    block.AddDimContinueVertiDU(tendonPoint, (tendonVect.X > 0 ? 1 : -1) * block.style.DimFirstLayer, Htendon);
                }
                else
                {
                    block.AddDimContinueVertiUD(tendonPoint, (tendonVect.X > 0 ? -1 : 1) * block.style.DimFirstLayer, Htendon);
                }

                if (name != "")
                {
                    block.AddTextDim(AcadAssist.Mid(p3, p4), name, dim1, block.style.DimFirstLayer);
                }
            }
            else
            {
                // Reached only for a value outside the four GearType members.
                throw new Exception("槽口齿块类型不支持");
            }
        }

        /// <summary>
        /// 在曲线端坐标点绘制槽口。
        /// </summary>
        /// <param name="block"></param>
        /// <param name="tendonPoint"></param>
        /// <param name="vectCurve"></param>
        internal void DrawPM(DatabaseToAcad block, Point3d tendonPoint, Vector3d vectCurve)
        {
            // Checks the stored angle, not vectCurve, so AngleLM must already suit this curve.
            if (Math.Abs(AngleLM360) < 3 || Math.Abs(AngleLM360 - 180) < 3 || Math.Abs(AngleLM360 - 360) < 3)
            {
                return;
            }

            vectCurve = vectCurve.GetNormal();
            Vector3d vectLLine = vectCurve.RotateBy((vectCurve.X > 0 ? 1 : -1) * Math.PI / 2, Vector3d.ZAxis); // 垂线向量。

            if (gearblockType == GearType.PGear)
            {
                block.AddLineWidth(tendonPoint + vectLLine.GetNormal().MultiplyBy(50), tendonPoint - vectLLine.GetNormal().MultiplyBy(50), CommonLayer.gslayer);
                int dim = (vectCurve.X > 0) ? 3 : 4;
                block.AddTextDim(tendonPoint, "P锚", dim, block.style.DimFirstLayer);
            }
            else if (gearblockType == GearType.CaoKou || gearblockType == GearType.ChiKuai)
            {
                // porxy is 1 for ChiKuai and -1 for CaoKou, which mirrors the whole outline along
                // the curve.
                int porxy = gearblockType == GearType.ChiKuai ? 1 : -1;

                // The outer rectangle has width W2 and runs along the curve from -LdotToBeam to
                // LdotToGear + L1 + LenBack, which is -88.4 to about 2062 with the defaults.
                Point3d p11 = tendonPoint - porxy * vectCurve.MultiplyBy(LdotToBeam);
                Point3d p21 = tendonPoint - porxy * vectCurve.MultiplyBy(LdotToBeam);
                Point3d p12 = tendonPoint + porxy * vectCurve.MultiplyBy(LdotToGear + L1 + LenBack);
                Point3d p22 = tendonPoint + porxy * vectCurve.MultiplyBy(LdotToGear + L1 + LenBack);

                p11 = p11 + vectLLine.MultiplyBy(W2 * 0.5);
                p21 = p21 - vectLLine.MultiplyBy(W2 * 0.5);
                p12 = p12 + vectLLine.MultiplyBy(W2 * 0.5);
                p22 = p22 - vectLLine.MultiplyBy(W2 * 0.5);

                // The inner rectangle has width W1 and runs from LdotToGear to LdotToGear + L1,
                // about 45.6 to 195.6 with the defaults.
                Point3d p13 = tendonPoint + porxy * vectCurve.MultiplyBy(LdotToGear);
                Point3d p23 = tendonPoint + porxy * vectCurve.MultiplyBy(LdotToGear);
                Point3d p14 = tendonPoint + porxy * vectCurve.MultiplyBy(LdotToGear + L1);
                Point3d p24 = tendonPoint + porxy * vectCurve.MultiplyBy(LdotToGear + L1);

                p13 = p13 + vectLLine.MultiplyBy(W1 * 0.5);
                p23 = p23 - vectLLine.MultiplyBy(W1 * 0.5);
                p14 = p14 + vectLLine.MultiplyBy(W1 * 0.5);
                p24 = p24 - vectLLine.MultiplyBy(W1 * 0.5);

                block.AddLine(p11, p21, CommonLayer.gz3layer);
                block.AddLine(p12, p22, CommonLayer.gz3layer);

                block.AddLine(p11, p12, CommonLayer.gz3layer);
                block.AddLine(p21, p22, CommonLayer.gz3layer);

                block.AddLine(p13, p23, CommonLayer.gz3layer);
                block.AddLine(p14, p24, CommonLayer.gz3layer);

                block.AddLine(p13, p14, CommonLayer.gz3layer);
                block.AddLine(p23, p24, CommonLayer.gz3layer);

                // These four lines join each outer corner to the matching inner corner.
                block.AddLine(p11, p13, CommonLayer.gz3layer);
                block.AddLine(p21, p23, CommonLayer.gz3layer);
                block.AddLine(p12, p14, CommonLayer.gz3layer);
                block.AddLine(p22, p24, CommonLayer.gz3layer);

                block.AddCircle(tendonPoint, tendonPmCricle, CommonLayer.gslayer);

                Point3d tx = AcadAssist.Mid(p13, p14);

                block.AddTextDim(tx, name, vectCurve.X > 0 ? 2 : 1);
            }
            else if (gearblockType == GearType.ShuzhiCaokou)
            {
                // Draws an open U: a 2 * HdotToGear line across the curve with both ends extended
                // LdotToBeam along it. The label sits on the side picked by vectCurve.X.
                Point3d p1 = tendonPoint + vectLLine.MultiplyBy(HdotToGear);
                Point3d p2 = tendonPoint - vectLLine.MultiplyBy(HdotToGear);
                Point3d p3 = p1 + vectCurve.MultiplyBy(LdotToBeam);
                Point3d p4 = p2 + vectCurve.MultiplyBy(LdotToBeam);

                block.AddLine(p1, p2, CommonLayer.gz3layer);
                block.AddLine(p1, p3, CommonLayer.gz3layer);
                block.AddLine(p2, p4, CommonLayer.gz3layer);

                block.AddCircle(tendonPoint, tendonPmCricle, CommonLayer.gslayer);

                Point3d tx = vectCurve.X > 0 ? AcadAssist.Mid(p1, p3) : AcadAssist.Mid(p2, p4);

                block.AddTextDim(tx, name, vectCurve.X > 0 ? 2 : 1);
            }
            else
            {
                throw new Exception("槽口齿块类型不支持");
            }
        }
        #endregion

        #region ICloneable 成员

        /// <summary>
        /// A shallow copy is enough, because every field is a value type or an immutable string.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }



        #endregion
    }
}
