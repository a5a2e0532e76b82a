/*
 * Computes the geometry of a tendon anchorage block (齿块) from one shared set of fields and draws
 * it into a DatabaseToAcad target: an elevation, a plan, and two cross sections, one of which sits
 * against a web. It also reports the block's volume. The size fields (H1, H2, tendonH2, HtoGear,
 * angle, W1, W2, L1) feed every method, mostly through the derived HtoBeam. Each draw method
 * places points in its own local coordinates and passes them to the target's line, dimension, text
 * and title helpers, with offsets scaled by block.style. No method writes to a field, so the
 * fields can be set once and the methods called in any order.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 上下布置的齿块数据
    /// </summary>
    internal class GearBlockData : BaseEntity
    {
        internal double dimScale = 50;
        internal string name = "T1";
        /// <summary>
        /// H1 is the lower edge of the beam at the left end of the elevation and H2 at the right
        /// end. HtoBeam uses their average. The two section views use only H1.
        /// </summary>
        internal double H1 = 250;
        internal double H2 = 250;

        internal double L1 = 500;//齿的长度

        /// <summary>
        /// 预应力筋中心点到梁底的距离
        /// </summary>
        internal double HtoBeam
        {
            get
            {
                // With the defaults this is 450 − (250 + 250)/2 = 200. If tendonH2 is at or below
                // that average, the result is zero or negative, and the outer face moves to or
                // past the tendon center in every view.
                return tendonH2 - (H1 + H2) * 0.5;
            }
        }
        internal double tendonH1 = 120d;
        internal double tendonH2 = 450d;//预应力筋从梁底到齿中心的距离
        /// <summary>
        /// The angle must lie strictly between 0 and 90 degrees. The code divides by Sin and Tan of
        /// it, so an angle of zero makes x3 and the run from p8 to p9 infinite.
        /// </summary>
        internal double angle = 0.2617993877991494;//齿块与预应力筋的角度，15度

        internal double W1 = 300;
        internal double W2 = 600;
        /// <summary>
        /// Side length of the square drawn around the tendon center in both section views.
        /// </summary>
        internal double LenMDB = 210;
        /// <summary>
        /// Radius passed to AcadAssist.GetArcFillet to round the tendon's bend in the elevation.
        /// </summary>
        internal double tendonR = 5000;
        internal double HtoGear = 170;//预应力筋中心点到齿的距离


        internal List<double> dmTendonDist = new List<double>();

        //以下是布置到腹板上的齿块数据
        internal double DistToFuban = 1000;//连接钢筋到腹板的距离
        internal double conorX = 200;//连接钢筋弯钩处的长度，水平长度
        internal double conorY = 150;//连接钢筋弯钩处的长度，垂直长度

        /// <summary>
        /// 腹板钢筋的位置
        /// </summary>
        internal List<double> zfxPosition = new List<double>();
        internal List<double> bfxPosition = new List<double>();

        internal bool IsUpside = true;//上下方向的布置，上部为true
        internal bool IsToLeft = true;//水平方向的布置，齿朝向左为true

        /// <summary>
        /// 计算工程量
        /// </summary>
        internal double GetCreateMount()
        {
            // Volume of one block, treated as a prism whose two end faces are averaged and
            // multiplied by the block's depth. With the defaults: gear face 300×500 = 150000;
            // tan15° ≈ 0.268, so x1 ≈ 53.6, x2 ≈ 45.5; x3 = 370/tan15° ≈ 1380.9; end face ≈
            // 600×1980.0 ≈ 1188000; volume ≈ 1338000×0.5×370 ≈ 2.48e8 in drawing units cubed.
            double gearArea = W1 * L1;
            double ang=Math.Tan(angle) ;
            double x1 =ang * HtoBeam ;
            double x2 = ang * HtoGear;
            double x3 = (HtoBeam+HtoGear) / Math.Tan(angle) ;
            double endArea = W2 * (x2 + x1 + L1 + x3);
            // The depth factor written out here equals HtoBeam + HtoGear, which is 370 with the
            // defaults. If HtoBeam's formula changes, this line has to change with it.
            double gearVolume = (gearArea + endArea) * 0.5 * (tendonH2 - (H1 + H2) * 0.5 + HtoGear);
            return gearVolume;
        }
        internal void DrawChiKuaiLM(DatabaseToAcad block)
        {
            Point3d p1 = new Point3d(0, 0, 0);
            Point3d p2 = new Point3d(5000, 0, 0);
            Point3d p3 = new Point3d(0, -H1, 0);
            Point3d p4 = new Point3d(5000, -H2, 0);
            block.AddLine(p1, p2, CommonLayer.gz1layer);
            block.AddLine(p3, p4, CommonLayer.gz1layer);
            block.AddBreakLineOne(p1 + Vector3d.YAxis * 100, p3 - Vector3d.YAxis * 100, block.style.BlockScale);
            block.AddBreakLineOne(p2 + Vector3d.YAxis * 100, p4 - Vector3d.YAxis * 100, block.style.BlockScale);

            //预应力筋的位置
            Point3d p5 = new Point3d(1000, -tendonH2, 0);
            // v1 points from the anchorage back along the tendon, to the left and downward. For
            // any angle below 90 degrees, v1.X is negative. In that case sita1 = -1, sx = 1, newx
            // = p2.X and sx2 = 4, so those are the branches the defaults take.
            Vector3d v1 = new Vector3d(-Math.Cos(angle), -Math.Sin(angle), 0);
            int sita1 = 1;
            if (v1.X > 0)
            {
                sita1 = 1;
            }
            else
            {
                sita1 = -1;
            }
            // Rotating (−cos, −sin) by −90° gives (−sin, cos). That is the direction perpendicular
            // to the tendon, pointing up toward the line y = 0.
            Vector3d v2 = v1.RotateBy(sita1 * Math.PI * 0.5, Vector3d.ZAxis);

            double x1 = HtoBeam / Math.Cos(angle);
            double x2 = HtoGear / Math.Cos(angle);

            // These lengths are divided by cos so that their vertical parts equal HtoBeam and
            // HtoGear. With the defaults, p6 ≈ (946.4, −250), which lies on the −H1 line, and p7 ≈
            // (1045.6, −620). The X offsets of p6 and p7 from 1000 equal x1 and x2 in the plan
            // view.
            Point3d p6 = new Point3d(p5.X + v2.X * x1, p5.Y + v2.Y * x1, 0);
            Point3d p7 = new Point3d(p5.X - v2.X * x2, p5.Y - v2.Y * x2, 0);
            int sx = 1;
            if (v1.X > 0)
            {
                sx = -1;
            }
            else
            {
                sx = 1;
            }

            Point3d p8 = new Point3d(p7.X + L1 * sx, p7.Y, 0);
            // Moving backward along v1 by (HtoBeam + HtoGear)/sin raises p9 exactly that height
            // above p8. Its horizontal run is (HtoBeam + HtoGear)/tan. With the defaults, p9 ≈
            // (2926.5, −250), back on the beam line.
            Point3d p9 = p8 - v1.MultiplyBy((HtoBeam + HtoGear) / Math.Sin(angle));
            block.AddLine(p6, p7, CommonLayer.gz1layer);
            block.AddLine(p7, p8, CommonLayer.gz1layer);
            block.AddLine(p8, p9, CommonLayer.gz1layer);

            Point3d p10 = p5;
            // p11 is the point where the rising tendon reaches tendonH1 below y = 0. With the
            // defaults, the length is 330/sin15° ≈ 1275, so p11 ≈ (2231.6, −120). From there the
            // tendon runs level to p12 at the end of the drawing.
            Point3d p11 = p5 - v1.MultiplyBy((tendonH2 - tendonH1) / Math.Sin(angle));
            double newx;

            if (v1.X > 0)
            {
                newx = p1.X;
            }
            else
            {
                newx = p2.X;
            }
            Point3d p12 = new Point3d(newx, p11.Y, 0);//底筋的排布线
            Polyline pl1 = AcadAssist.GetArcFillet(p10, p11, p12, tendonR);

            // The tendon polyline is rebuilt from p10, then the first two vertices of the fillet
            // with their bulges, then p12. This keeps the arc and extends the tendon to both ends.
            Polyline pl2 = new Polyline();
            pl2.AddVertexAt(0, new Point2d(p10.X, p10.Y), 0, 0, 0);
            pl2.AddVertexAt(1, pl1.GetPoint2dAt(0), pl1.GetBulgeAt(0), 0, 0);
            pl2.AddVertexAt(2, pl1.GetPoint2dAt(1), pl1.GetBulgeAt(1), 0, 0);
            pl2.AddVertexAt(3, new Point2d(p12.X, p12.Y), 0, 0, 0);
            block.AddCurve(pl2, CommonLayer.gslayer);

            int sx2;
            if (v1.X > 0)
            {
                sx2 = 3;
            }
            else
            {
                sx2 = 4;
            }
            block.AddTextDim(AcadAssist.Mid(p8, p9), name, sx2, block.style.DimFirstLayer);

            // Dimension lines sit one DimFirstLayer below the gear face when IsUpside is true and
            // above it otherwise. The point order p9, p8, p7, p6 is the sequence of the chained
            // horizontal dimensions.
            Point3d p13 = new Point3d(p8.X, p8.Y + (IsUpside ? -1 : 1) * block.style.DimFirstLayer, 0);
            List<Point3d> pt1 = new List<Point3d>();
            pt1.Add(p9);
            pt1.Add(p8);
            pt1.Add(p7);
            pt1.Add(p6);
            block.AddDimToPointsHori(p13, -block.style.DimFirstLayer, pt1);

            Point3d ppo = p10;
            Point3d pp2 = ppo + (v1.X > 0 ? 1 : -1) * (Vector3d.XAxis).MultiplyBy(block.style.DimFirstLayer);
            List<Point3d> pt2 = new List<Point3d>();
            pt2.Add(p2);
            pt2.Add(p10);
            pt2.Add(p7);
            // This dimensions vertically, from the line y = 0 down to the tendon anchorage and
            // then down to the gear face. The dimension is placed on the side of p10 away from the
            // block.
            block.AddDimToPointsVerti(pp2, (v1.X > 0 ? 1 : -1) * block.style.DimFirstLayer, pt2);


            Point3d p15 = ppo - (v1.MultiplyBy(block.style.BlockScale));
            Point3d p16 = ppo + (v1.X > 0 ? -1 : 1) * (Vector3d.XAxis).MultiplyBy(block.style.BlockScale);
            // The angular dimension is measured at p10, between the tendon direction (p15) and a
            // horizontal reference (p16). It therefore displays the value of the angle field. The
            // short line to p16 draws that reference.
            block.AddDimAngular(p10, p15, p16, 3 * block.style.BlockScale);
            block.AddLine(p10, p16, CommonLayer.dimlayer);

            Point3d titlePt = new Point3d((p6.X + p9.X) * 0.5, p7.Y + (IsUpside ? -1 : 1) * 15 * block.style.BlockScale, 0);
            block.AddTitle(titlePt, name + "齿块立面");
        }

        internal void DrawChiKuaiPM(DatabaseToAcad block)
        {
            Point3d midPt = new Point3d(1000, 0, 0);
            double x1 = Math.Tan(angle) * HtoBeam;
            double x2 = Math.Tan(angle) * HtoGear;
            // This uses Tan, as the volume does, while the elevation uses Sin for the same run. Changing
            // one of these formulas therefore changes the plan dimensions and the volume
            // differently.
            double x3 = (HtoBeam + HtoGear) / Math.Tan(angle);
            // The outer rectangle is W2 wide and spans from −x1 to x2 + L1 + x3 around the
            // anchorage at X = 1000. The inner rectangle is the W1 × L1 gear face. The
            // corner-to-corner lines join the two rectangles.
            Point3d p1 = new Point3d(midPt.X - x1, -W2 * 0.5, 0);
            Point3d p2 = new Point3d(midPt.X - x1, W2 * 0.5, 0);
            Point3d p3 = new Point3d(midPt.X + x2 + L1 + x3, -W2 * 0.5, 0);
            Point3d p4 = new Point3d(midPt.X + x2 + L1 + x3, W2 * 0.5, 0);
            Point3d p5 = new Point3d(midPt.X + x2, -W1 * 0.5, 0);
            Point3d p6 = new Point3d(midPt.X + x2, W1 * 0.5, 0);
            Point3d p7 = new Point3d(midPt.X + x2 + L1, -W1 * 0.5, 0);
            Point3d p8 = new Point3d(midPt.X + x2 + L1, W1 * 0.5, 0);
            block.AddLine(p1, p2, CommonLayer.gz1layer);
            block.AddLine(p3, p4, CommonLayer.gz1layer);
            block.AddLine(p1, p3, CommonLayer.gz1layer);
            block.AddLine(p2, p4, CommonLayer.gz1layer);

            block.AddLine(p5, p6, CommonLayer.gz1layer);
            block.AddLine(p7, p8, CommonLayer.gz1layer);
            block.AddLine(p5, p7, CommonLayer.gz1layer);
            block.AddLine(p6, p8, CommonLayer.gz1layer);

            block.AddLine(p1, p5, CommonLayer.gz1layer);
            block.AddLine(p2, p6, CommonLayer.gz1layer);
            block.AddLine(p3, p7, CommonLayer.gz1layer);
            block.AddLine(p4, p8, CommonLayer.gz1layer);

            block.AddDot(midPt, 0.3 * block.style.BlockScale);

            // This is the tendon's plan trace, from the anchorage dot to the end of the block.
            block.AddLine(midPt, midPt + Vector3d.XAxis * (x2 + L1 + x3), CommonLayer.gslayer);


            Point3d pgd1 = new Point3d(p1.X, p1.Y - block.style.DimOffset, 0);
            // The chained lengths x1, x2, L1 and x3 add up to the same total length that
            // GetCreateMount uses for the end face.
            block.AddDimContinueHori(pgd1, -block.style.DimFirstLayer, new double[] { x1, x2, L1, x3 });

            Point3d p17 = p1;
            // The four widths add up to W2. With the defaults they are 150, 150, 150 and 150. The
            // second call adds the overall W2 on an outer dimension layer.
            double[] d2 = new double[] { W2 * 0.5 - W1 * 0.5, W1 * 0.5, W1 * 0.5, W2 * 0.5 - W1 * 0.5 };
            block.AddDimContinueVertiDU(p17, block.style.DimFirstLayer, d2);
            block.AddDimContinueVertiDU(p17, block.style.DimSecondLayer, new double[] { W2 });

            Point3d titlePt = new Point3d((p1.X + p4.X) * 0.5, p1.Y - 15 * block.style.BlockScale, 0);
            block.AddTitle(titlePt, name + "齿块平面");
        }
        internal void DrawChiKuaiDM(DatabaseToAcad block)
        {
            Point3d p1 = new Point3d(-1000, 0, 0);
            Point3d p2 = new Point3d(1000, 0, 0);
            Point3d p3 = new Point3d(-1000, -H1, 0);
            Point3d p4 = new Point3d(1000, -H1, 0);
            block.AddLine(p1, p2, CommonLayer.gz1layer);
            block.AddLine(p3, p4, CommonLayer.gz1layer);
            block.AddBreakLineOne(p1 + Vector3d.YAxis * 100, p3 - Vector3d.YAxis * 100, block.style.BlockScale);
            block.AddBreakLineOne(p2 + Vector3d.YAxis * 100, p4 - Vector3d.YAxis * 100, block.style.BlockScale);

            int sx = IsUpside ? 1 : -1;
            //预应力筋的位置
            Point3d midPt = new Point3d(0, -tendonH2, 0);
            // The gear face lies HtoGear from the tendon center, and the outer face lies HtoBeam
            // on the opposite side. sx flips both sides when IsUpside is false. With the defaults
            // and IsUpside true, p11 and p6 are at y = −620, and p7 and p8 are at y = −250, on the
            // −H1 line.
            Point3d p11 = new Point3d(midPt.X + W1 * 0.5, midPt.Y - sx * HtoGear, 0);
            Point3d p6 = new Point3d(midPt.X - W1 * 0.5, midPt.Y - sx * HtoGear, 0);

            Point3d p7 = new Point3d(midPt.X + W2 * 0.5, midPt.Y + sx * HtoBeam, 0);
            Point3d p8 = new Point3d(midPt.X - W2 * 0.5, midPt.Y + sx * HtoBeam, 0);

            block.AddLine(p11, p6, CommonLayer.gz1layer);
            block.AddLine(p11, p7, CommonLayer.gz1layer);
            block.AddLine(p6, p8, CommonLayer.gz1layer);

            block.AddCenterSquare(midPt, LenMDB, LenMDB, CommonLayer.gz3layer);
            block.AddCircle(midPt, 70, CommonLayer.gslayer);

            block.AddLine(midPt - Vector3d.XAxis * 100, midPt + Vector3d.XAxis * 100, CommonLayer.cenlayer);
            block.AddLine(midPt - Vector3d.YAxis * 100, midPt + Vector3d.YAxis * 100, CommonLayer.cenlayer);


            block.AddTextDim(AcadAssist.Mid(p11, p6), name, IsUpside ? 3 : 2, 3 * block.style.BlockScale);

            Point3d p9 = new Point3d(p6.X, p6.Y + (IsUpside ? -1 : 1) * 3 * block.style.BlockScale, 0);
            List<Point3d> pt1 = new List<Point3d>();
            pt1.Add(p8);
            pt1.Add(p6);
            pt1.Add(midPt);
            pt1.Add(p11);
            pt1.Add(p7);
            // This chains the widths across the section, from outer edge to gear face to tendon
            // center and back out. The rotated dimension on the next line adds the overall W2 on
            // the second layer.
            block.AddDimToPointsHori(p9, (IsUpside ? -1 : 1) * block.style.DimFirstLayer, pt1);

            block.AddDimRotated(new Point3d(p7.X, p9.Y, 0), new Point3d(p8.X, p9.Y, 0), -(IsUpside ? -1 : 1) * block.style.DimSecondLayer);

            Point3d p10 = new Point3d(p7.X + 5 * block.style.BlockScale, p7.Y, 0);
            List<Point3d> pt2 = new List<Point3d>();
            pt2.Add(p1);
            pt2.Add(midPt);
            pt2.Add(p11);
            // This dimensions vertically from the top line to the tendon center (tendonH2) and
            // then to the gear face (HtoGear). It is placed five block scales to the right of p7.
            block.AddDimToPointsVerti(p10, block.style.DimFirstLayer, pt2);

            Point3d titlePt = new Point3d((p1.X + p2.X) * 0.5, p6.Y + (IsUpside ? -20 : 20) * block.style.BlockScale, 0);
            block.AddTitle(titlePt, name + "齿块断面");
        }
        internal void DrawChiKuaiDMtoFuban(DatabaseToAcad block)
        {
            Point3d p1 = new Point3d(0, 0, 0);
            // The section runs from the web outward. x = 0 to 100 is the web, closed off at y =
            // −1000 by the break line p6–p7. The top line extends 2000 + DistToFuban to the right.
            Point3d p2 = new Point3d(2000 + DistToFuban, 0, 0);
            Point3d p3 = new Point3d(conorX + 100, -H1, 0);
            Point3d p4 = new Point3d(2000 + DistToFuban, -H1, 0);
            // The corner between the flange underside and the web is cut by a chamfer, from p3
            // (conorX beyond the web face, at −H1) to p5 (conorY lower, on the web face at x =
            // 100).
            Point3d p5 = new Point3d(100, -H1 - conorY, 0);
            Point3d p6 = new Point3d(0, -1000, 0);
            Point3d p7 = new Point3d(100, -1000, 0);

            block.AddLine(p1, p2, CommonLayer.gz1layer);
            block.AddLine(p3, p4, CommonLayer.gz1layer);
            block.AddLine(p3, p5, CommonLayer.gz1layer);
            block.AddLine(p5, p7, CommonLayer.gz1layer);
            block.AddBreakLineOne(p6, p7, block.style.BlockScale);
            block.AddBreakLineOne(p1 + Vector3d.YAxis * 100, p6 - Vector3d.YAxis * 100, block.style.BlockScale);
            block.AddBreakLineOne(p2 + Vector3d.YAxis * 100, p4 - Vector3d.YAxis * 100, block.style.BlockScale);

            int sx = IsUpside ? 1 : -1;
            //预应力筋的位置
            Point3d midPt = new Point3d(100 + DistToFuban, -tendonH2, 0);
            Point3d p11 = new Point3d(midPt.X + W1 * 0.5, midPt.Y - sx * HtoGear, 0);
            // The suffix _1 keeps these block corners apart from p6 and p7, which were already
            // used for the web outline.
            Point3d p6_1 = new Point3d(midPt.X - W1 * 0.5, midPt.Y - sx * HtoGear, 0);

            Point3d p7_1 = new Point3d(midPt.X + W2 * 0.5, midPt.Y + sx * HtoBeam, 0);
            Point3d p8 = new Point3d(midPt.X - W2 * 0.5, midPt.Y + sx * HtoBeam, 0);

            block.AddLine(p11, p6_1, CommonLayer.gz1layer);
            block.AddLine(p11, p7_1, CommonLayer.gz1layer);
            block.AddLine(p6_1, p8, CommonLayer.gz1layer);

            block.AddCenterSquare(midPt, LenMDB, CommonLayer.gz3layer);
            block.AddCircle(midPt, 70, CommonLayer.gslayer);

            block.AddLine(midPt - Vector3d.XAxis * 100, midPt + Vector3d.XAxis * 100, CommonLayer.cenlayer);
            block.AddLine(midPt - Vector3d.YAxis * 100, midPt + Vector3d.YAxis * 100, CommonLayer.cenlayer);


            block.AddTextDim(AcadAssist.Mid(p11, p6_1), name, IsUpside ? 3 : 2, 3 * block.style.BlockScale);

            Point3d p9 = new Point3d(p6_1.X, p6_1.Y + (IsUpside ? -1 : 1) * 3 * block.style.BlockScale, 0);
            List<Point3d> pt1 = new List<Point3d>();
            pt1.Add(p8);
            pt1.Add(p6_1);
            pt1.Add(midPt);
            pt1.Add(p11);
            pt1.Add(p7_1);
            block.AddDimToPointsHori(p9, (IsUpside ? -1 : 1) * block.style.DimFirstLayer, pt1);

            block.AddDimRotated(new Point3d(p7_1.X, p9.Y, 0), new Point3d(p8.X, p9.Y, 0), -(IsUpside ? -1 : 1) * block.style.DimSecondLayer);

            Point3d p10 = new Point3d(p7_1.X + 5 * block.style.BlockScale, p7_1.Y, 0);
            List<Point3d> pt2 = new List<Point3d>();
            pt2.Add(p1);
            pt2.Add(midPt);
            pt2.Add(p11);
            // This is the same vertical chain as in DrawChiKuaiDM. Here p1 is the top line at the
            // outer face of the web, x = 0.
            block.AddDimToPointsVerti(p10, block.style.DimFirstLayer, pt2);

            Point3d titlePt = new Point3d((p1.X + p2.X) * 0.5, p6_1.Y + (IsUpside ? -20 : 20) * block.style.BlockScale, 0);
            block.AddTitle(titlePt, name + "齿块断面");
        }
    }

}
