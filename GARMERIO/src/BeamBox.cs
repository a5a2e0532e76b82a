/*
 * Models one box-girder beam for AutoCAD drawings: the size fields drive the cross-section drawn
 * by DrawDM, while SetLinePM stores cloned, oriented plan curves and derives L, the end skew
 * angles alf1/alf2 and the rib lists HLx/HLa from them. GetHLLine turns those spacings and angles
 * back into rib lines, and DrawPM uses them to break the web lines and draw the ribs, alongside
 * DrawCenterLine and GetXuanBiLine. Until SetLinePM has stored curves, the plan methods put a
 * straight line of length L along X in place of each missing curve (GetHLLine does this only for
 * the centre line). The BeamLocate type inherited from BeamBase decides which side edges are drawn
 * and how SetTopWidth splits the slab width. SetLenth sets H and HGB from the span, and DrawDM
 * then reads both.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CalveFen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARMERIO
{
    /// <summary>
    /// One box girder whose section sizes feed the section view (DrawDM) and whose stored curves
    /// feed the plan views (DrawPM, DrawCenterLine).
    /// </summary>
    internal class BeamBox : BeamBase
    {
        /// <summary>
        /// Beam length along the centre line; overwritten by SetLenth and by SetLinePM, and used as
        /// the length of the fallback straight centre line when no curve is stored.
        /// </summary>
        internal double L = 10000;
        /// <summary>
        /// Depth from the deck centre top down to the beam bottom; SetLenth picks it from L, and
        /// both Wbox and the web lean in DrawDM scale with it.
        /// </summary>
        internal double H = 1600;
        /// <summary>
        /// Top slab thickness: DrawDM drops the slab edges and the slab underside by this amount.
        /// </summary>
        internal double HT = 180;
        /// <summary>
        /// Bottom slab thickness; the void's bottom corners in DrawDM sit this far above the beam
        /// bottom.
        /// </summary>
        internal double HD = 180;

        /// <summary>
        /// Web thickness, measured horizontally in DrawDM where the outer web line is shifted
        /// inward by it; DrawPM uses it for the plain inner web face.
        /// </summary>
        internal double WFb = 180;
        /// <summary>
        /// Thickened web width used by DrawPM for the inner face near each beam end, from Ln to Ln
        /// + Ld.
        /// </summary>
        internal double WFbx = 320;

        /// <summary>
        /// Top slab width left of the deck centre; with WT2 it gives TopWidth, and GetHLLine
        /// extends each rib by half of it on the minus side.
        /// </summary>
        internal double WT1 = 1200;
        internal double WT2 = 1200;
        /// <summary>
        /// Bottom width of the box; the outer webs lean outward from its ends by a quarter of H
        /// over the full depth.
        /// </summary>
        internal double WD = 1000;
        /// <summary>
        /// Horizontal run of the outer haunch along the slab underside, from the web to
        /// points[12]/[13] in DrawDM.
        /// </summary>
        internal double JYX = 180; 
        /// <summary>
        /// Depth of the haunch line below the slab underside, where the webs meet it in DrawDM.
        /// </summary>
        internal double JYY = 70; 
        /// <summary>
        /// Horizontal inset of the void's top corner from the point where the inner web meets the
        /// haunch line.
        /// </summary>
        internal double CTX = 150;
        internal double CDX;
        internal double CDY;
        /// <summary>
        /// Cross slope of the top slab: Y rises by iT per unit X across the deck, so with WT1 =
        /// 1200 the left edge sits 18 below the centre and with WT2 = 1200 the right edge sits 18
        /// above.
        /// </summary>
        internal double iT = 0.015;
        /// <summary>
        /// Drop from the slab edge to the extra side lines in DrawDM; SetLenth resets it to H -
        /// 100.
        /// </summary>
        internal double HGB = 1650;

        /// <summary>
        /// Skew angle at the start end, used as radians by Math.Cos and RotateBy; SetLinePM
        /// replaces it with the angle measured from the chord normal to the start end line.
        /// </summary>
        internal double alf1 = 20.0;
        internal double alf2 = 20.0;
        /// <summary>
        /// Distance from each beam end to where DrawPM starts the thickened inner web face.
        /// </summary>
        internal double Ln = 1000;
        /// <summary>
        /// Length of the thickened web stretch after Ln; it has no initialiser, so it is 0 unless
        /// assigned from outside this class.
        /// </summary>
        internal double Ld;
        /// <summary>
        /// Length over which DrawPM runs the inner face from the thickened width WFbx to the plain
        /// web width WFb.
        /// </summary>
        internal double Ldx = 1000;
        /// <summary>
        /// Thickness of an intermediate rib; GetHLLine uses DHLK instead for the first and last
        /// rib.
        /// </summary>
        internal double ZHLK = 250;
        internal double DHLK = 250;
        /// <summary>
        /// Distance of the first and last rib from the beam ends along the centre line.
        /// </summary>
        internal double LxDHL = 500;
        /// <summary>
        /// Filled by SetLinePM: the first entry is the station of the first intermediate rib, each
        /// later entry the step from the previous one; GetHLLine sums them back into stations.
        /// </summary>
        internal List<double> HLx = new List<double>();//高肋间距
        /// <summary>
        /// Skew angle of each intermediate rib from the chord normal, in the same order as HLx.
        /// </summary>
        internal List<double> HLa = new List<double>();//高肋角度
        /// <summary>
        /// Outer web width at half depth: the webs flare H*0.25 per side over the full depth, so
        /// halfway up each side has moved H*0.125; with WD 1000 and H 1600 this gives 1000 + 400 =
        /// 1400. The plan views offset the web lines by half of it.
        /// </summary>
        double Wbox
        {
            get { return WD + H * 0.25; }//箱梁宽度
        }

        /// <summary>
        /// 取顶板角点
        /// </summary>
        internal List<Point3d> GetConnerPoints()
        {
            // Left then right deck edge on top of the slab, H above DeckPoint and following the
            // single cross slope iT; they match points[2] and points[3] in DrawDM.
            List<Point3d> points = new List<Point3d>();
            points.Add(new Point3d(DeckPoint.X - WT1, DeckPoint.Y + H - WT1 * iT, 0));
            points.Add(new Point3d(DeckPoint.X + WT2, DeckPoint.Y + H + WT2 * iT, 0));
            return points;
        }

        /// <summary>
        /// 绘制箱梁横断面
        /// </summary>
        /// <param name="block"></param>
        internal override void DrawDM(DatabaseToAcad block)
        {
            // Indexed assignment into a List needs existing entries, and every index from 0 to 13
            // is set below, so the list is sized to 14 first.
            List<Point3d> points = new List<Point3d>();
            Array2.SetArray(points, 14);
            points[0] = new Point3d(DeckPoint.X, DeckPoint.Y + H, 0); //顶板中心
            points[1] = new Point3d(points[0].X, points[0].Y - H, 0); //梁底中心
            points[2] = new Point3d(points[0].X - WT1, points[0].Y - WT1 * iT, 0); //顶板左点
            points[3] = new Point3d(points[0].X + WT2, points[0].Y + WT2 * iT, 0); //顶板右点
            points[4] = new Point3d(points[2].X, points[2].Y - HT, 0); //顶板左底点
            points[5] = new Point3d(points[3].X, points[3].Y - HT, 0); //顶板右底点
            points[6] = new Point3d(points[0].X - WD * 0.5, points[0].Y - H, 0); //梁底左侧
            points[7] = new Point3d(points[0].X + WD * 0.5, points[0].Y - H, 0); //梁底右侧

            // Outer web lines run from each bottom corner up H and out H*0.25, so they lean
            // outward; they serve only as construction lines for the intersections below.
            Line lineDmL = new Line(points[6], new Point3d(points[6].X - H * 0.25, points[6].Y + H, 0));
            Line lineDmR = new Line(points[7], new Point3d(points[7].X + H * 0.25, points[7].Y + H, 0));
            // Haunch line: the slab underside shifted down by JYY, where the webs end and the
            // haunches begin.
            Line lineLdmUP = new Line(points[4] - Vector3d.YAxis * JYY, points[5] - Vector3d.YAxis * JYY);

            // Outer web meets slab underside; the haunch then starts JYX further out, at
            // points[12]/[13].
            points[8] = AcadAssist.GetIntersectionPoint(lineDmL, new Line(points[4], points[5]));
            points[9] = AcadAssist.GetIntersectionPoint(lineDmR, new Line(points[4], points[5]));

            points[10] = AcadAssist.GetIntersectionPoint(lineDmL, lineLdmUP);
            points[11] = AcadAssist.GetIntersectionPoint(lineDmR, lineLdmUP);

            // Step JYX outward along the slab underside, adding iT per unit so the point stays on
            // the sloped line.
            points[12] = new Point3d(points[8].X - JYX, points[8].Y - JYX * iT, 0);
            points[13] = new Point3d(points[9].X + JYX, points[9].Y + JYX * iT, 0);

            List<Point3d> points2 = new List<Point3d>();
            Array2.SetArray(points2, 8);
            // Void bottom corners: at height HD the inner web lies WFb inward from the bottom
            // corner, less the outward lean of 0.25 per unit height, so X = points[6].X + WFb -
            // HD*0.25.
            points2[0] = new Point3d(points[6].X + WFb - HD * 0.25, points[6].Y + HD, 0);
            points2[1] = new Point3d(points[7].X - WFb + HD * 0.25, points[7].Y + HD, 0);
            // Inner web faces: the outer web lines shifted horizontally by WFb toward the centre.
            Line lineDmLH = new Line(lineDmL.StartPoint + Vector3d.XAxis * WFb, lineDmL.EndPoint + Vector3d.XAxis * WFb);
            Line lineDmRH = new Line(lineDmR.StartPoint - Vector3d.XAxis * WFb, lineDmR.EndPoint - Vector3d.XAxis * WFb);
            points2[2] = AcadAssist.GetIntersectionPoint(lineDmLH, new Line(points[4], points[5]));
            points2[3] = AcadAssist.GetIntersectionPoint(lineDmRH, new Line(points[4], points[5]));
            // Inner web meets the haunch line; these are the lower ends of the void's top
            // chamfers.
            points2[4] = AcadAssist.GetIntersectionPoint(lineDmLH, lineLdmUP);
            points2[5] = AcadAssist.GetIntersectionPoint(lineDmRH, lineLdmUP);

            // Horizontal distance from the deck centre to the void's top corner; with the default
            // sizes points2[4] lies about 655 left of centre, so xDmL is about 655 - 150 = 505.
            double xDmL = Math.Abs(points2[4].X - points[0].X) - CTX;
            double xDmR = Math.Abs(points2[5].X - points[0].X) - CTX;

            // Void top corners lie on the slab underside, so the void's top follows the same cross
            // slope as the deck.
            points2[6] = new Point3d(points[0].X - xDmL, points[0].Y - xDmL * iT - HT, 0); //左侧丁字
            points2[7] = new Point3d(points[0].X + xDmR, points[0].Y + xDmR * iT - HT, 0); //右侧丁字

            // Outer outline, closed by repeating points[2]: top edge, right slab edge and haunch,
            // right web, bottom, left web and haunch, left slab edge.
            Polyline polylineDm1 = new Polyline();
            polylineDm1.AddVertexAt(0, new Point2d(points[2].X, points[2].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(1, new Point2d(points[3].X, points[3].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(2, new Point2d(points[5].X, points[5].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(3, new Point2d(points[13].X, points[13].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(4, new Point2d(points[11].X, points[11].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(5, new Point2d(points[7].X, points[7].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(6, new Point2d(points[6].X, points[6].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(7, new Point2d(points[10].X, points[10].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(8, new Point2d(points[12].X, points[12].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(9, new Point2d(points[4].X, points[4].Y), 0, 0, 0);
            polylineDm1.AddVertexAt(10, new Point2d(points[2].X, points[2].Y), 0, 0, 0);

            // Void outline, closed by repeating points2[6]: top along the slab underside, right
            // chamfer down to the haunch line, right inner web, bottom, left inner web, left
            // chamfer.
            Polyline polylineDm2 = new Polyline();
            polylineDm2.AddVertexAt(0, new Point2d(points2[6].X, points2[6].Y), 0, 0, 0);
            polylineDm2.AddVertexAt(1, new Point2d(points2[7].X, points2[7].Y), 0, 0, 0);
            polylineDm2.AddVertexAt(2, new Point2d(points2[5].X, points2[5].Y), 0, 0, 0);
            polylineDm2.AddVertexAt(3, new Point2d(points2[1].X, points2[1].Y), 0, 0, 0);
            polylineDm2.AddVertexAt(4, new Point2d(points2[0].X, points2[0].Y), 0, 0, 0);
            polylineDm2.AddVertexAt(5, new Point2d(points2[4].X, points2[4].Y), 0, 0, 0);
            polylineDm2.AddVertexAt(6, new Point2d(points2[6].X, points2[6].Y), 0, 0, 0);
            block.AddPolyline(polylineDm1, CommonLayer.gz1layer);
            block.AddPolyline(polylineDm2, CommonLayer.gz1layer);
            List<Point3d> points3 = new List<Point3d>();
            Array2.SetArray(points3, 4);
            // Line parallel to the top slab surface and HGB below it; the side lines end where it
            // meets the outer webs.
            Line lineDmjy = new Line(points[2] - Vector3d.YAxis * HGB, points[3] - Vector3d.YAxis * HGB);
            points3[0] = new Point3d(points[2].X, points[2].Y - HGB, 0);
            points3[1] = AcadAssist.GetIntersectionPoint(lineDmL, lineDmjy);
            points3[2] = new Point3d(points[3].X, points[3].Y - HGB, 0);
            points3[3] = AcadAssist.GetIntersectionPoint(lineDmR, lineDmjy);
            // Left and Mid beams get the two lines on the right side (slab edge down HGB, then
            // across to the web); Right and Mid get them on the left, so a Mid beam gets both.
            if (this.type == BeamLocate.Left || this.type == BeamLocate.Mid)
            {
                block.AddLine(points[5], points3[2], CommonLayer.gz1layer);
                block.AddLine(points3[2], points3[3], CommonLayer.gz1layer);
            }
            if (this.type == BeamLocate.Right || this.type == BeamLocate.Mid)
            {
                block.AddLine(points[4], points3[0], CommonLayer.gz1layer);
                block.AddLine(points3[0], points3[1], CommonLayer.gz1layer);
            }
        }

        internal override double TopWidth
        {
            // Full top slab width, e.g. 1200 + 1200 = 2400.
            get { return WT1 + WT2; }
        }

        internal override double XuanBiLeft
        {
            // Overhang measured from the bottom corner to the slab edge: with WT1 1200 and WD 1000
            // it is 700, and setting 800 makes WT1 1300.
            get => WT1 - WD * 0.5;
            set => WT1 = value + WD * 0.5;
        }

        internal override double XuanBiRight
        {
            get => WT2 - WD * 0.5;
            set => WT2 = value + WD * 0.5;
        }

        internal override double BeamH
        {
            get => H;
            set => H = value;
        }

        internal override double BeamZX
        {
            // Constant 250, whatever the sizes.
            get => 250;
        }

        internal override double BeamSideXBW
        {
            get
            {
                // Left beams report WT1; Mid and Right both report WT2.
                if (this.type == BeamLocate.Left)
                {
                    return WT1;
                }
                else
                {
                    return WT2;
                }
            }
        }

        internal override void SetTopWidth(double value)
        {
            // Mid splits the value evenly; Left keeps WT1 and gives the rest to WT2; Right keeps
            // WT2 and gives the rest to WT1; any other type leaves both unchanged. E.g. Left with
            // WT1 1200 and value 3000 gives WT2 1800.
            if (this.type == BeamLocate.Mid)
            {
                this.WT1 = this.WT2 = value * 0.5;
            }
            else if (this.type == BeamLocate.Left)
            {
                this.WT2 = value - WT1;
            }
            else if (this.type == BeamLocate.Right)
            {
                this.WT1 = value - WT2;
            }
        }

        internal void SetLenth(double LL)
        {
            this.L = LL;
            this.H = 1200;
            // Depth chosen in 5000 span bands with inclusive upper bounds: up to 20000 gives 1200,
            // up to 25000 1400, up to 30000 1600, up to 35000 1800, above that 2000; so 25000
            // gives 1400 and L 28000 gives H 1600 and HGB 1500.
            if (L <= 20000)
            {
                H = 1200;
            }
            else if (L <= 25000)
            {
                H = 1400;
            }
            else if (L <= 30000)
            {
                H = 1600;
            }
            else if (L <= 35000)
            {
                H = 1800;
            }
            else
            {
                H = 2000;
            }
            this.HGB = this.H - 100;
        }

        internal double GetConcreateMid()
        {
            // Fixed value, not derived from any size field.
            return 41.1;
        }

        internal double GetConcreateSid()
        {
            // Fixed value, not derived from any size field.
            return 39.85;
        }

        /// <summary>
        /// Plan curves stored by SetLinePM as oriented copies; while null, the plan methods fall
        /// back to a straight line from the origin along X of length L.
        /// </summary>
        Curve center;
        Curve borderDn;
        Curve borderUp;

        /// <summary>
        /// 中线起点
        /// </summary>
        internal Point3d StartPointX
        {
            get
            {
                // Returns the origin until SetLinePM has stored a centre curve.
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

        internal void SetLinePM(Curve x_center, Curve x_borderDn, Curve x_borderUp, List<Line> midHLLines, int drawScale)
        {
            // Inputs are cloned first, so the reversing and scaling below act on copies rather
            // than on the caller's entities.
            center = (Curve)x_center.Clone();
            borderDn = (Curve)x_borderDn.Clone();
            borderUp = (Curve)x_borderUp.Clone();

            List<Line> _midHLLines = new List<Line>();
            for (int i = 0; i < midHLLines.Count; i++)
            {
                _midHLLines.Add((Line)midHLLines[i].Clone());
            }

            // Each curve is oriented to run in increasing X, so StartPoint is the left end and
            // alf1 belongs to it.
            if (center != null)
            {
                Point3d sp = center.StartPoint;
                if (sp.X > center.EndPoint.X)
                {
                    center = AcadAssist.ReverseCurve(center);
                }
            }
            if (borderDn != null)
            {
                Point3d sp = borderDn.StartPoint;
                if (sp.X > borderDn.EndPoint.X)
                {
                    borderDn = AcadAssist.ReverseCurve(borderDn);
                }
            }
            if (borderUp != null)
            {
                Point3d sp = borderUp.StartPoint;
                if (sp.X > borderUp.EndPoint.X)
                {
                    borderUp = AcadAssist.ReverseCurve(borderUp);
                }
            }

            // Rib lines are oriented to run upward in Y.
            for (int i = 0; i < _midHLLines.Count; i++)
            {
                Point3d sp = _midHLLines[i].StartPoint;
                if (sp.Y > _midHLLines[i].EndPoint.Y)
                {
                    _midHLLines[i] = AcadAssist.ReverseLine(_midHLLines[i]);
                }
            }


            // Scale factor 1000 about the centre start point; a scaling base point stays fixed, so
            // reading center.StartPoint after center itself is scaled still gives the same base
            // for the other curves.
            if (drawScale == 1)
            {
                center.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                borderDn.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                borderUp.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                for (int i = 0; i < _midHLLines.Count; i++)
                {
                    _midHLLines[i].TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                }
            }

            // Total length along the curve, read as the distance at its end point.
            L = center.GetDistAtPoint(center.EndPoint);
            // Normal to the chord from start to end, turned 90° counter-clockwise; the end skews
            // and every rib angle are measured from this one vector through
            // AcadAssist.GetRotateAngle.
            Vector3d cDir = center.StartPoint.GetVectorTo(center.EndPoint).RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            // End lines run from borderDn to borderUp, at the start here and at the end below.
            Vector3d lDir = borderDn.StartPoint.GetVectorTo(borderUp.StartPoint);
            alf1 = AcadAssist.GetRotateAngle(cDir, lDir);
            Vector3d rDir = borderDn.EndPoint.GetVectorTo(borderUp.EndPoint);
            alf2 = AcadAssist.GetRotateAngle(cDir, rDir);

            this.HLx.Clear();
            this.HLa.Clear();
            // HLx stores increments: lines crossing the centre at 3000 and 7000 give HLx = [3000,
            // 4000]. The steps follow the order of midHLLines as passed, not their station order,
            // which GetHLLine restores by sorting.
            for (int i = 0; i < _midHLLines.Count; i++)
            {
                Point3d p = AcadAssist.GetIntersectionPoint(center, _midHLLines[i]);
                double dist = center.GetDistAtPoint(p);
                Vector3d dir = _midHLLines[i].StartPoint.GetVectorTo(_midHLLines[i].EndPoint);
                double alf = AcadAssist.GetRotateAngle(cDir, dir);
                if (i == 0)
                {
                    HLx.Add(dist);
                }
                else
                {
                    // The previous line's station is found again by a fresh intersection rather
                    // than kept from the last pass.
                    HLx.Add(dist - center.GetDistAtPoint(AcadAssist.GetIntersectionPoint(center, _midHLLines[i - 1])));
                }
                HLa.Add(alf);
            }

        }


        /// <summary>
        /// 取宣壁图形线
        /// </summary>
        internal List<Curve> GetXuanBiLine(bool isLeft)
        {
            // Each missing curve is replaced by a straight line of length L along X, as in the
            // other plan methods.
            Curve _center = null;
            Curve _borderDn = null;
            Curve _borderUp = null;
            if (center == null)
            {
                _center = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _center = (Curve)center.Clone();
            }
            if (borderDn == null)
            {
                _borderDn = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _borderDn = (Curve)borderDn.Clone();
            }
            if (borderUp == null)
            {
                _borderUp = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _borderUp = (Curve)borderUp.Clone();
            }
            List<Curve> curves = new List<Curve>();

            // Unit chord direction; both ends are offset across it, even when the centre line is
            // curved.
            Vector3d cDir = _center.StartPoint.GetVectorTo(_center.EndPoint).GetNormal();
            Point3d p1 = _center.StartPoint;
            // Corner offsets run along the chord normal turned by the skew angle, with length
            // (Wbox/2)/cos(alf), so their component across the chord is exactly Wbox/2, which is
            // 700 with the default sizes.
            Point3d p11 = p1 + cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);
            Point3d p12 = p1 - cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);
            Point3d p2 = _center.EndPoint;
            Point3d p21 = p2 + cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);
            Point3d p22 = p2 - cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);
            // The left side returns borderUp and the plus-side web line p11 to p21; otherwise
            // borderDn and the minus-side line p12 to p22.
            if (isLeft)
            {
                curves.Add(_borderUp);
                curves.Add(new Line(p11, p21));
            }
            else
            {
                curves.Add(_borderDn);
                curves.Add(new Line(p12, p22));
            }
            return curves;
        }

        /// <summary>
        /// 绘制中线
        /// </summary>
        /// <param name="block"></param>
        internal void DrawCenterLine(DatabaseToAcad block)
        {
            Curve _center = null;
            Curve _borderDn = null;
            Curve _borderUp = null;
            if (center == null)
            {
                _center = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _center = (Curve)center.Clone();
            }
            if (borderDn == null)
            {
                _borderDn = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _borderDn = (Curve)borderDn.Clone();
            }
            if (borderUp == null)
            {
                _borderUp = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _borderUp = (Curve)borderUp.Clone();
            }

            // End lines from borderDn to borderUp at each end, used as the arms of the skew-angle
            // dimensions.
            Line endLineUp = new Line(_borderDn.StartPoint, _borderUp.StartPoint);
            Line endLineDn = new Line(_borderDn.EndPoint, _borderUp.EndPoint);

            Curve cCenter = (Curve)_center.Clone();
            // The centre linetype is applied only when CommonSimbel holds one; otherwise the copy
            // keeps its default linetype.
            if (CommonSimbel.lineTypeCENT != ObjectId.Null)
            {
                cCenter.LinetypeId = CommonSimbel.lineTypeCENT;
            }
            block.AddCurve(cCenter, CommonLayer.gz1layer);

            // The label sits at mid-length, rotated to the curve tangent there, and shows the
            // length rounded to whole units by F0.
            double len = _center.GetDistAtPoint(_center.EndPoint);
            Point3d p = _center.GetPointAtDist(len * 0.5);
            Vector3d v = _center.GetFirstDerivative(p);
            double alf = v.AngleOnPlane(_center.GetPlane());
            block.AddText(p, string.Format("梁中心线 L={0:F0}", len), block.style.RealTextHeigth * 1000, alf, CommonLayer.dimlayer
              , TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom);

            // Start dimension: the angle between the forward tangent and the end line taken from
            // borderUp back to borderDn, with arms 2000 × BlockScale long.
            Point3d cp1 = _center.StartPoint;
            Vector3d cp1v = _center.GetFirstDerivative(cp1);
            Vector3d cp1v1 = cp1v.GetNormal();
            Point3d up1p2 = endLineUp.EndPoint;
            Vector3d up1v = up1p2.GetVectorTo(endLineUp.StartPoint);
            Vector3d cp1v2 = up1v.GetNormal();
            block.AddDimAngular(cp1, cp1 + cp1v1 * block.style.BlockScale * 2000, cp1 + cp1v2 * block.style.BlockScale * 2000);

            // The end dimension uses the reversed tangent, so its arm points back along the beam,
            // and the end line from borderUp to borderDn.
            Point3d cp2 = _center.EndPoint;
            Vector3d cp2v = _center.GetFirstDerivative(cp2);
            Vector3d cp2v1 = cp2v.GetNormal();
            Vector3d dn2v = endLineDn.EndPoint.GetVectorTo(endLineDn.StartPoint).GetNormal();
            block.AddDimAngular(cp2, cp2 - cp2v1 * block.style.BlockScale * 2000, cp2 + dn2v * block.style.BlockScale * 2000);
        }


        /// <summary>
        /// 绘制箱梁平面
        /// </summary>
        internal void DrawPM(DatabaseToAcad block)
        {
            Curve _center = null;
            Curve _borderDn = null;
            Curve _borderUp = null;
            if (center == null)
            {
                _center = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _center = (Curve)center.Clone();
            }
            if (borderDn == null)
            {
                _borderDn = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _borderDn = (Curve)borderDn.Clone();
            }
            if (borderUp == null)
            {
                _borderUp = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _borderUp = (Curve)borderUp.Clone();
            }

            Line endLineUp = new Line(_borderDn.StartPoint, _borderUp.StartPoint);
            Line endLineDn = new Line(_borderDn.EndPoint, _borderUp.EndPoint);

            // Outer web lines of the box at ±Wbox/2 across the chord, skewed by alf1 at the start
            // and alf2 at the end; the 1/cos length keeps the perpendicular offset at Wbox/2.
            Vector3d cDir = _center.StartPoint.GetVectorTo(_center.EndPoint).GetNormal();
            Point3d p1 = _center.StartPoint;
            Point3d p110 = p1 + cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);
            Point3d p120 = p1 - cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf1);
            Point3d p2 = _center.EndPoint;
            Point3d p210 = p2 + cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);
            Point3d p220 = p2 - cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5) / Math.Cos(alf2);

            // Inner web face near the start: thickened width WFbx from Ln to Ln + Ld, narrowing to
            // WFb at Ln + Ld + Ldx, all with alf1. With Wbox 1400 the thick face lies 700 - 320 =
            // 380 from centre and the plain face 700 - 180 = 520.
            Point3d m1 = _center.GetPointAtDist(Ln);
            Point3d ml11 = m1 + cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);
            Point3d ml12 = m1 - cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);
            Point3d m2 = _center.GetPointAtDist(Ln + Ld);
            Point3d mlr11 = m2 + cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);
            Point3d mlr12 = m2 - cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf1);
            Point3d m3 = _center.GetPointAtDist(Ln + Ld + Ldx);
            Point3d mlr211 = m3 + cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf1);
            Point3d mlr212 = m3 - cDir.RotateBy(Math.PI * 0.5 + alf1, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf1);

            // Mirror of the start side, measured back from L and skewed by alf2.
            Point3d n1 = _center.GetPointAtDist(L - Ln);
            Point3d nl21 = n1 + cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d nl22 = n1 - cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d n2 = _center.GetPointAtDist(L - Ln - Ld);
            Point3d nlr21 = n2 + cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d nlr22 = n2 - cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFbx) / Math.Cos(alf2);
            Point3d n3 = _center.GetPointAtDist(L - Ln - Ld - Ldx);
            Point3d nlr221 = n3 + cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf2);
            Point3d nlr222 = n3 - cDir.RotateBy(Math.PI * 0.5 + alf2, Vector3d.ZAxis) * (Wbox * 0.5 - WFb) / Math.Cos(alf2);

            //画中轴线
            block.AddCurve(_center, CommonLayer.cenlayer);
            block.AddLine(endLineUp, CommonLayer.cenlayer);
            block.AddLine(endLineDn, CommonLayer.cenlayer);

            // plf11/plf22 are the outer web lines; plfj11/plfj22 are the plain inner faces between
            // the two narrowing points.
            Line plf11 = new Line(p110, p210);
            Line plf22 = new Line(p120, p220);
            Line plfj11 = new Line(mlr211, nlr221);
            Line plfj22 = new Line(mlr212, nlr222);
            // Cross lines close the void at Ln from each end; each inner face then runs thick,
            // narrows, and joins the plain face.
            block.AddLine(ml11, ml12, CommonLayer.gz2layer);
            block.AddLine(nl21, nl22, CommonLayer.gz2layer);

            block.AddLine(ml11, mlr11, CommonLayer.gz2layer);
            block.AddLine(mlr11, mlr211, CommonLayer.gz2layer);

            block.AddLine(nlr221, nlr21, CommonLayer.gz2layer);
            block.AddLine(nlr21, nl21, CommonLayer.gz2layer);

            block.AddLine(ml12, mlr12, CommonLayer.gz2layer);
            block.AddLine(mlr12, mlr212, CommonLayer.gz2layer);

            block.AddLine(nlr222, nlr22, CommonLayer.gz2layer);
            block.AddLine(nlr22, nl22, CommonLayer.gz2layer);

            List<Line> HL, HL1, HL2;
            // Rib centre lines and their two faces; each is oriented upward in Y, so StartPoint is
            // the lower end.
            this.GetHLLine(out HL, out HL1, out HL2);
            List<Point3d> line1Points = new List<Point3d>();
            List<Point3d> line2Points = new List<Point3d>();
            // Web lines between ribs: the two ends plus each rib-face crossing are sorted with
            // CompairPoint3dX and joined in consecutive pairs, leaving the stretch inside each rib
            // open; e.g. ends at 0 and 10000 with one rib from 4875 to 5125 give 0–4875 and
            // 5125–10000.
            line1Points.Add(plf11.StartPoint);
            line1Points.Add(plf11.EndPoint);
            line2Points.Add(plf22.StartPoint);
            line2Points.Add(plf22.EndPoint);
            for (int i = 0; i < HL1.Count; i++)
            {
                Point3d p111 = AcadAssist.GetIntersectionPoint(plf11, HL1[i]);
                Point3d p222 = AcadAssist.GetIntersectionPoint(plf11, HL2[i]);
                line1Points.Add(p111);
                line1Points.Add(p222);
                Point3d p333 = AcadAssist.GetIntersectionPoint(plf22, HL1[i]);
                Point3d p444 = AcadAssist.GetIntersectionPoint(plf22, HL2[i]);
                line2Points.Add(p333);
                line2Points.Add(p444);
            }
            line1Points.Sort(new CompairPoint3dX());
            line2Points.Sort(new CompairPoint3dX());
            // Mid beams break both outer web lines at the ribs; Right draws the minus-side line
            // plf22 whole and breaks plf11; Left does the reverse.
            if (this.type == BeamLocate.Mid)
            {
                for (int i = 0; i < line1Points.Count / 2; i++)
                {
                    block.AddLine(line1Points[i * 2], line1Points[i * 2 + 1], CommonLayer.gz2layer);
                }
                for (int i = 0; i < line2Points.Count / 2; i++)
                {
                    block.AddLine(line2Points[i * 2], line2Points[i * 2 + 1], CommonLayer.gz2layer);
                }
            }
            else if (this.type == BeamLocate.Right)
            {
                block.AddLine(plf22, CommonLayer.gz2layer);
                for (int i = 0; i < line1Points.Count / 2; i++)
                {
                    block.AddLine(line1Points[i * 2], line1Points[i * 2 + 1], CommonLayer.gz2layer);
                }
            }
            else if (this.type == BeamLocate.Left)
            {
                block.AddLine(plf11, CommonLayer.gz2layer);
                for (int i = 0; i < line2Points.Count / 2; i++)
                {
                    block.AddLine(line2Points[i * 2], line2Points[i * 2 + 1], CommonLayer.gz2layer);
                }
            }

            List<Point3d> line1TPoints = new List<Point3d>();
            List<Point3d> line2TPoints = new List<Point3d>();
            // Inner faces are broken the same way, but only intermediate ribs are used: the first
            // and last rib are skipped.
            line1TPoints.Add(plfj11.StartPoint);
            line1TPoints.Add(plfj11.EndPoint);
            line2TPoints.Add(plfj22.StartPoint);
            line2TPoints.Add(plfj22.EndPoint);
            for (int i = 1; i < HL1.Count - 1; i++)
            {
                Point3d p111 = AcadAssist.GetIntersectionPoint(plfj11, HL1[i]);
                Point3d p222 = AcadAssist.GetIntersectionPoint(plfj11, HL2[i]);
                line1TPoints.Add(p111);
                line1TPoints.Add(p222);
                Point3d p333 = AcadAssist.GetIntersectionPoint(plfj22, HL1[i]);
                Point3d p444 = AcadAssist.GetIntersectionPoint(plfj22, HL2[i]);
                line2TPoints.Add(p333);
                line2TPoints.Add(p444);
            }
            line1TPoints.Sort(new CompairPoint3dX());
            line2TPoints.Sort(new CompairPoint3dX());
            for (int i = 0; i < line1TPoints.Count / 2; i++)
            {
                block.AddLine(line1TPoints[i * 2], line1TPoints[i * 2 + 1], CommonLayer.gz2layer);
            }
            for (int i = 0; i < line2TPoints.Count / 2; i++)
            {
                block.AddLine(line2TPoints[i * 2], line2TPoints[i * 2 + 1], CommonLayer.gz2layer);
            }

            // Rib centre lines go on the centre layer.
            for (int i = 0; i < HL.Count; i++)
            {
                block.AddLine(HL[i], CommonLayer.cenlayer);
            }
            // Rib faces from each outer web crossing to the rib's end: Mid and Left draw to the
            // lower ends from plf22, Mid and Right to the upper ends from plf11.
            for (int i = 0; i < HL1.Count; i++)
            {
                Point3d pDn1 = AcadAssist.GetIntersectionPoint(plf22, HL1[i]);
                Point3d pDn2 = AcadAssist.GetIntersectionPoint(plf22, HL2[i]);
                Point3d pUp1 = AcadAssist.GetIntersectionPoint(plf11, HL1[i]);
                Point3d pUp2 = AcadAssist.GetIntersectionPoint(plf11, HL2[i]);
                if (this.type == BeamLocate.Mid || this.type == BeamLocate.Left)
                {
                    block.AddLine(pDn1, HL1[i].StartPoint, CommonLayer.gz2layer);
                    block.AddLine(pDn2, HL2[i].StartPoint, CommonLayer.gz2layer);
                }
                if (this.type == BeamLocate.Mid || this.type == BeamLocate.Right)
                {
                    block.AddLine(pUp1, HL1[i].EndPoint, CommonLayer.gz2layer);
                    block.AddLine(pUp2, HL2[i].EndPoint, CommonLayer.gz2layer);
                }

                // Intermediate ribs also get their faces drawn across the void, between the two
                // plain inner faces.
                if (i != 0 && i != HL1.Count - 1)
                {
                    Point3d p5 = AcadAssist.GetIntersectionPoint(plfj11, HL1[i]);
                    Point3d p6 = AcadAssist.GetIntersectionPoint(plfj11, HL2[i]);
                    Point3d p7 = AcadAssist.GetIntersectionPoint(plfj22, HL1[i]);
                    Point3d p8 = AcadAssist.GetIntersectionPoint(plfj22, HL2[i]);
                    block.AddLine(p7, p5, CommonLayer.gz2layer);
                    block.AddLine(p8, p6, CommonLayer.gz2layer);
                }
            }

            // The centre line is added again, labelled at 40 % of its length with the length
            // rounded by F0.
            Curve _cCenter = (Curve)_center.Clone();
            block.AddCurve(_cCenter, CommonLayer.cenlayer);
            double len = _center.GetDistAtPoint(_center.EndPoint);
            Point3d p = _center.GetPointAtDist(len * 0.4);
            Vector3d v = _center.GetFirstDerivative(p);
            double alf = v.AngleOnPlane(_center.GetPlane());
            block.AddText(p, string.Format("中心线长度{0:F0}", len), block.style.RealTextHeigth * 1000, alf, CommonLayer.dimlayer
                , TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom);

            // One angle dimension per rib at its centre-line crossing; the last uses the reversed
            // tangent, as the end dimension in DrawCenterLine does.
            for (int i = 0; i < HL.Count; i++)
            {
                Point3d cp = AcadAssist.GetIntersectionPoint(_center, HL[i]);
                Vector3d vc = _center.GetFirstDerivative(cp).GetNormal();
                Vector3d v2 = HL[i].EndPoint.GetVectorTo(HL[i].StartPoint).GetNormal();
                if (i == HL.Count - 1)
                {
                    block.AddDimAngular(cp, cp - vc * block.style.BlockScale * 2000, cp + v2 * block.style.BlockScale * 2000);
                }
                else
                {
                    block.AddDimAngular(cp, cp + vc * block.style.BlockScale * 2000, cp + v2 * block.style.BlockScale * 2000);
                }
            }
        }


        /// <summary>
        /// 取箱梁高肋线
        /// </summary>
        internal void GetHLLine(out List<Line> hlCenter, out List<Line> hlLinesL, out List<Line> hlLinesR)
        {
            // Without a stored centre curve, stations are laid on a straight line of length L
            // along X.
            Curve _center = null;
            if (center == null)
            {
                _center = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                _center = (Curve)center.Clone();
            }
            hlCenter = new List<Line>();
            hlLinesL = new List<Line>();
            hlLinesR = new List<Line>();

            // Rib stations: LxDHL from the start, the running sums of HLx, then LxDHL before the
            // end; with L 10000, LxDHL 500 and HLx [3000, 4000] this gives 500, 3000, 7000, 9500.
            List<double> disthl = new List<double>();
            disthl.Add(this.LxDHL);
            double hll = 0;
            for (int i = 0; i < this.HLx.Count; i++)
            {
                hll += HLx[i];
                disthl.Add(hll);
            }
            disthl.Add(L - this.LxDHL);
            // Sorting keeps the stations in order along the centre line. order keeps for each
            // sorted station its index in the angle list below, which has alf1 first and alf2 last.
            int[] order = Enumerable.Range(0, disthl.Count).OrderBy(k => disthl[k]).ToArray();
            disthl.Sort();

            // Stations at or past the curve's length are dropped; since disthl is sorted, only
            // tail entries can go, so index i still matches disthl[i] and order[i] below.
            double len = _center.GetDistAtPoint(_center.EndPoint);
            List<Point3d> pList = new List<Point3d>();
            for (int i = 0; i < disthl.Count; i++)
            {
                if (disthl[i] < len)
                {
                    pList.Add(_center.GetPointAtDist(disthl[i]));
                }
            }

            // Angles in the unsorted station order: alf1, the HLa entries, then alf2.
            List<double> alf = new List<double>(this.HLa);
            alf.Insert(0, this.alf1);
            alf.Add(this.alf2);
            for (int i = 0; i < pList.Count; i++)
            {
                // The first and last kept rib take thickness DHLK; the others take ZHLK.
                double lenhl = (i == 0 || i == pList.Count - 1) ? this.DHLK : this.ZHLK;
                double alf0 = alf[order[i]];
                Point3d pc = _center.GetPointAtDist(disthl[i]);
                // Rib directions follow the local tangent here, not the chord used for the end
                // corners.
                Vector3d cDir = _center.GetFirstDerivative(pc).GetNormal();
                // Rib line through the station, skewed by alf0, reaching WT2/2 across the tangent
                // on the plus side and WT1/2 on the minus side.
                Point3d phl1 = pc + cDir.RotateBy(Math.PI * 0.5 + alf0, Vector3d.ZAxis) * WT2 * 0.5 / Math.Cos(alf0);
                Point3d phl2 = pc - cDir.RotateBy(Math.PI * 0.5 + alf0, Vector3d.ZAxis) * WT1 * 0.5 / Math.Cos(alf0);
                Line hlLine = new Line(phl1, phl2);
                // The centre line and the two faces at ± half the thickness all come from
                // AcadAssist.OffsetLineToBoarder against the stored borderUp and borderDn.
                Line hlCen = AcadAssist.OffsetLineToBoarder(hlLine, 0, borderUp, borderDn);
                Line hlDn = AcadAssist.OffsetLineToBoarder(hlCen, lenhl * 0.5, borderUp, borderDn);
                Line hlUp = AcadAssist.OffsetLineToBoarder(hlCen, -lenhl * 0.5, borderUp, borderDn);

                // Each line is oriented upward in Y; DrawPM relies on StartPoint being the lower
                // end.
                if (hlCen.StartPoint.Y > hlCen.EndPoint.Y)
                {
                    hlCen = AcadAssist.ReverseLine(hlCen);
                }
                if (hlDn.StartPoint.Y > hlDn.EndPoint.Y)
                {
                    hlDn = AcadAssist.ReverseLine(hlDn);
                }
                if (hlUp.StartPoint.Y > hlUp.EndPoint.Y)
                {
                    hlUp = AcadAssist.ReverseLine(hlUp);
                }
                // hlLinesL gets the +lenhl/2 face and hlLinesR the -lenhl/2 face.
                hlCenter.Add(hlCen);
                hlLinesL.Add(hlDn);
                hlLinesR.Add(hlUp);
            }
        }
    }
}
