/*
 * Builds the drawing geometry of one beam in an AutoCAD block: a cross-section (DrawDM) and a plan
 * view (DrawPM) of a beam with a sloped top flange, a web and a wider bottom bulb. SetLenth sets
 * the section dimensions from the span. SetLinePM takes the plan centre line, borders and middle
 * cross lines, and turns them into the span L, the end angles alf1/alf2 and the cross-line
 * spacings and angles HLx/HLa. DrawPM and GetHLLine read these shared fields, so SetLinePM must
 * run first for real plan geometry. Without it, the centre line falls back to a straight line of
 * length L along X.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using CalveFen;

namespace GARMERIO
{
    /// <summary>
    /// The section's top flange reaches WT1 left and WT2 right of the web centre. The web is WFb
    /// wide and the bottom bulb is WD wide, as laid out point by point in DrawDM. The location
    /// `type` from BeamBase chooses which sides get drawn.
    /// </summary>
    class BeamT : BeamBase
    {
        /// <summary>
        /// Span along the centre line. SetLenth overwrites it, and so does SetLinePM with the
        /// centre line's length.
        /// </summary>
        internal double L = 10000;
        internal double H = 1400;
        internal double WT1 = 1200;
        internal double WT2 = 1200;
        internal double WFb = 200;
        internal double WX = 170;
        internal double WD = 550;
        internal double HT = 180;
        internal double HD = 230;
        internal double HTY = 160;
        internal double HDY = 175;
        /// <summary>
        /// Top cross slope: the top edge rises iT per unit of width to the right. With WT1 = 1200
        /// the left corner sits 1200 * 0.015 = 18 below the top centre.
        /// </summary>
        internal double iT = 0.015;
        /// <summary>
        /// Depth from a top corner down to the end of the edge line DrawDM adds at a flange tip.
        /// SetLenth sets it to H - 100.
        /// </summary>
        internal double Hgb = 1300;
        /// <summary>
        /// Vertex buffers refilled by every DrawDM call: 16 section points here and 4 edge-line
        /// points below.
        /// </summary>
        internal List<Point3d> dmPoints=new List<Point3d>();
        internal List<Point3d> gbPoints=new List<Point3d>();
        /// <summary>
        /// End skew angles at the start and end of the centre line, measured from the centre-line
        /// normal. DrawPM and GetHLLine pass them straight to Math.Tan and Math.Cos, so those calls
        /// read them as radians.
        /// </summary>
        internal double alf1 = 30;
        internal double alf2 = 30;
        /// <summary>
        /// In plan the web is WD wide for Ld from each end. It then narrows to WFb over the next
        /// Ldx. With Ld = Ldx = 2000 and L = 30000, it is WFb wide from 4000 to 26000.
        /// </summary>
        internal double Ld = 2000;
        internal double Ldx = 2000;
        /// <summary>
        /// GetHLLine uses DHLK as the width of the first and last cross lines and ZHLK for the
        /// inner ones. It places the first and last LxDHL from each end of the centre line.
        /// </summary>
        internal double ZHLK = 250;
        internal double DHLK = 250;
        internal double LxDHL = 500;
        /// <summary>
        /// HLx holds, for each middle cross line, its distance from the previous one along the
        /// centre line (the first from the start). HLa holds each one's angle, as filled by
        /// SetLinePM.
        /// </summary>
        internal List<double> HLx = new List<double>();
        internal List<double> HLa = new List<double>();
        /// <summary>
        /// Resets every section dimension to fixed values, then picks H and HD by span band. For
        /// example, L = 32000 falls in the band up to 35000, giving H = 2000 and HD = 230, so Hgb =
        /// 1900. Spans over 45000 get the same values as the band up to 45000. WT1 and WT2 are
        /// reset to 750, not to the field defaults of 1200.
        /// </summary>
        internal void SetLenth(double LL)
        {
            L = LL;
            H = 1400;
            WT1 = 750;
            WT2 = 750;
            WFb = 200;
            WX = 170;
            WD = 550;
            HT = 180;
            HTY = 160;
            HD = 230;
            HDY = 170;
            if (L <= 25000)
            {
                H = 1400;
                HD = 230;
                HDY = 175;
            }
            else if (L <= 30000)
            {
                H = 1700;
                HD = 230;
                HDY = 175;
            }
            else if (L <= 35000)
            {
                H = 2000;
                HD = 230;
                HDY = 175;
            }
            else if (L <= 40000)
            {
                H = 2300;
                HD = 350;
                HDY = 175;
            }
            else if (L <= 45000)
            {
                H = 2600;
                HD = 350;
                HDY = 175;
            }
            else
            {
                H = 2600;
                HD = 350;
                HDY = 175;
            }
            Hgb = H - 100;
        }
        /// <summary>
        /// Splits a total top width by location. Left keeps WT1 and gives the rest to WT2, so a
        /// value of 2400 with WT1 = 750 makes WT2 = 1650. Mid halves the value. Right keeps WT2.
        /// Any other location leaves both widths unchanged.
        /// </summary>
        internal override void SetTopWidth(double value)
        {
            switch (type)
            {
                case BeamLocate.Left:
                    WT2 = value - WT1;
                    break;
                case BeamLocate.Mid:
                    WT1 = WT2 = value * 0.5;
                    break;
                case BeamLocate.Right:
                    WT1 = value - WT2;
                    break;
                default:
                    break;
            }
        }
        internal double GetConcreateMid()
        {
            double srf = 0;
            return srf;
        }
        internal double GetConcreateSid()
        {
            double srf = 0;
            return srf;
        }
        /// <summary>
        /// Returns the left and right top corners, computed from DeckPoint the same way DrawDM
        /// computes dmPoints[2] and dmPoints[3]. DeckPoint is the bottom of the web centre line,
        /// and the top centre is H above it.
        /// </summary>
        internal List<Point3d> GetConnerPoints()
        {
            List<Point3d> lis = new List<Point3d>();
            lis.Add(new Point3d(DeckPoint.X - WT1, DeckPoint.Y + H - WT1 * iT, 0));
            lis.Add(new Point3d(DeckPoint.X + WT2, DeckPoint.Y + H + WT2 * iT, 0));
            return lis;
        }
        internal override double TopWidth
        {
            get
            {
                return WT1 + WT2;
            }
        }
        /// <summary>
        /// Overhang of the left flange beyond the bulb edge: WT1 - WD/2, so 750 and 550 give 475.
        /// The setter inverts this, changing WT1 and leaving WD fixed.
        /// </summary>
        internal override double XuanBiLeft
        {
            get
            {
                return WT1 - WD * 0.5;
            }
            set
            {
                WT1 = value + WD * 0.5;
            }
        }
        /// <summary>
        /// Same as XuanBiLeft for the right flange, reading and writing WT2.
        /// </summary>
        internal override double XuanBiRight
        {
            get
            {
                return WT2 - WD * 0.5;
            }
            set
            {
                WT2 = value + WD * 0.5;
            }
        }
        internal override double BeamH
        {
            get
            {
                return H;
            }
            set
            {
                H = value;
            }
        }
        internal override double BeamZX
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// A Left beam reports its left flange width. Mid and Right beams both report WT2.
        /// </summary>
        internal override double BeamSideXBW
        {
            get
            {
                if (type == BeamLocate.Left)
                {
                    return WT1;
                }
                else
                {
                    return WT2;
                }
            }
        }
        /// <summary>
        /// Computes 16 section vertices from DeckPoint and the dimension fields, then draws the
        /// outline as lines on gz1layer. The indexed writes below need dmPoints to hold 16 entries
        /// after SetArray, and gbPoints needs 4.
        /// </summary>
        internal override void DrawDM(DatabaseToAcad block)
        {
            CalveFen.Array2.SetArray(dmPoints, 16);
            // Point 0 is the top centre, H above DeckPoint. Point 1 is back down at DeckPoint, the
            // bottom centre.
            dmPoints[0] = new Point3d(DeckPoint.X, DeckPoint.Y + H, 0);
            dmPoints[1] = new Point3d(dmPoints[0].X, dmPoints[0].Y - H, 0);
            // Points 2 and 3 are the top flange tips on the iT slope. Points 4 and 5 lie HT
            // straight below them.
            dmPoints[2] = new Point3d(dmPoints[0].X - WT1, dmPoints[0].Y - WT1 * iT, 0);
            dmPoints[3] = new Point3d(dmPoints[0].X + WT2, dmPoints[0].Y + WT2 * iT, 0);
            dmPoints[4] = new Point3d(dmPoints[2].X, dmPoints[2].Y - HT, 0);
            dmPoints[5] = new Point3d(dmPoints[3].X, dmPoints[3].Y - HT, 0);
            // Points 6 and 7 end the flange underside WX short of each web face, following the
            // same iT slope. Points 8 and 9 then drop HTY onto the web face at ±WFb/2.
            dmPoints[6] = new Point3d(dmPoints[4].X + (WT1 - WX - WFb * 0.5), dmPoints[4].Y + (WT1 - WX - WFb * 0.5) * iT, 0);
            dmPoints[7] = new Point3d(dmPoints[5].X - (WT2 - WX - WFb * 0.5), dmPoints[5].Y - (WT2 - WX - WFb * 0.5) * iT, 0);
            dmPoints[8] = new Point3d(dmPoints[4].X + (WT1 - WFb * 0.5), dmPoints[4].Y + (WT1 - WFb * 0.5) * iT - HTY, 0);
            dmPoints[9] = new Point3d(dmPoints[5].X - (WT2 - WFb * 0.5), dmPoints[5].Y - (WT2 - WFb * 0.5) * iT - HTY, 0);
            // Points 10 and 11 are the bulb's bottom corners at ±WD/2. Points 12 and 13 are HD
            // above them. Points 14 and 15 meet the web faces at HD + HDY above the bottom.
            dmPoints[10] = new Point3d(dmPoints[0].X - WD * 0.5, dmPoints[0].Y - H, 0);
            dmPoints[11] = new Point3d(dmPoints[0].X + WD * 0.5, dmPoints[0].Y - H, 0);
            dmPoints[12] = new Point3d(dmPoints[10].X, dmPoints[10].Y + HD, 0);
            dmPoints[13] = new Point3d(dmPoints[11].X, dmPoints[11].Y + HD, 0);
            dmPoints[14] = new Point3d(dmPoints[1].X - WFb * 0.5, dmPoints[1].Y + HD + HDY, 0);
            dmPoints[15] = new Point3d(dmPoints[1].X + WFb * 0.5, dmPoints[1].Y + HD + HDY, 0);


            // The top and bottom lines come first, then the left side as the chain
            // 2-4-6-8-14-12-10 and the right side as its mirror 3-5-7-9-15-13-11.
            block.AddLine(dmPoints[2], dmPoints[3], CommonLayer.gz1layer);
            block.AddLine(dmPoints[10], dmPoints[11], CommonLayer.gz1layer);
            block.AddLine(dmPoints[2], dmPoints[4], CommonLayer.gz1layer);
            block.AddLine(dmPoints[4], dmPoints[6], CommonLayer.gz1layer);
            block.AddLine(dmPoints[6], dmPoints[8], CommonLayer.gz1layer);
            block.AddLine(dmPoints[8], dmPoints[14], CommonLayer.gz1layer);
            block.AddLine(dmPoints[14], dmPoints[12], CommonLayer.gz1layer);
            block.AddLine(dmPoints[12], dmPoints[10], CommonLayer.gz1layer);

            block.AddLine(dmPoints[3], dmPoints[5], CommonLayer.gz1layer);
            block.AddLine(dmPoints[5], dmPoints[7], CommonLayer.gz1layer);
            block.AddLine(dmPoints[7], dmPoints[9], CommonLayer.gz1layer);
            block.AddLine(dmPoints[9], dmPoints[15], CommonLayer.gz1layer);
            block.AddLine(dmPoints[15], dmPoints[13], CommonLayer.gz1layer);
            block.AddLine(dmPoints[13], dmPoints[11], CommonLayer.gz1layer);

            CalveFen.Array2.SetArray(gbPoints, 4);
            // The edge points drop Hgb from each top corner and sit on the bulb sides at H - Hgb
            // above the bottom, adjusted by the slope over half the bulb. With H = 1400, Hgb =
            // 1300, WD = 550 and iT = 0.015, gbPoints[1] is 100 - 4.125 above the bottom on the
            // left.
            gbPoints[0] = new Point3d(dmPoints[2].X, dmPoints[2].Y - Hgb, 0);
            gbPoints[1] = new Point3d(dmPoints[10].X, dmPoints[10].Y + (H - Hgb) - iT * WD * 0.5, 0);
            gbPoints[2] = new Point3d(dmPoints[3].X, dmPoints[3].Y - Hgb, 0);
            gbPoints[3] = new Point3d(dmPoints[11].X, dmPoints[11].Y + (H - Hgb) + iT * WD * 0.5, 0);
            // Left and Mid beams get the edge line on the right flange tip. Right and Mid beams
            // get it on the left.
            if (type == BeamLocate.Left || type == BeamLocate.Mid)
            {
                block.AddLine(dmPoints[5], gbPoints[2], CommonLayer.gz1layer);
                block.AddLine(gbPoints[2], gbPoints[3], CommonLayer.gz1layer);
            }
            if (type == BeamLocate.Right || type == BeamLocate.Mid)
            {
                block.AddLine(dmPoints[4], gbPoints[0], CommonLayer.gz1layer);
                block.AddLine(gbPoints[0], gbPoints[1], CommonLayer.gz1layer);
            }

        }

        /// <summary>
        /// Plan curves stored by SetLinePM. They stay null until it runs. DrawPM and GetHLLine then
        /// use a straight centre line from the origin of length L.
        /// </summary>
        Line center = null;
        Curve borderDn = null;
        Curve borderUp = null;
        internal Point3d StartPointX
        {
            get
            {
                return center == null ? new Point3d(0, 0, 0) : center.StartPoint;
            }
        }
        /// <summary>
        /// Works on clones of the passed curves, so the caller's entities are not reoriented or
        /// scaled. It orients the centre line and borders to run with increasing X and the cross
        /// lines to run with increasing Y. It then derives L, alf1, alf2, HLx and HLa from them.
        /// HLx and HLa are rebuilt on every call.
        /// </summary>
        internal void SetLinePM(Line x_center, Curve x_borderDn, Curve x_borderUp, List<Line> midHLLines, int drawScale)
        {
            center = x_center.Clone() as Line;
            borderDn = x_borderDn.Clone() as Curve;
            borderUp = x_borderUp.Clone() as Curve;

            List<Line> midHL = new List<Line>();
            for (int i = 0; i < midHLLines.Count; i++)
            {
                midHL.Add(midHLLines[i].Clone() as Line);
            }

            if (center != null)
            {
                Point3d pt = center.StartPoint;
                if (pt.X > center.EndPoint.X)
                {
                    center = center.ReverseLine();
                }
            }
            if (borderDn != null)
            {
                Point3d pt = borderDn.StartPoint;
                if (pt.X > borderDn.EndPoint.X)
                {
                    borderDn = AcadAssist.ReverseCurve(borderDn);
                }
            }
            if (borderUp != null)
            {
                Point3d pt = borderUp.StartPoint;
                if (pt.X > borderUp.EndPoint.X)
                {
                    borderUp = AcadAssist.ReverseCurve(borderUp);
                }
            }
            for (int i = 0; i < midHL.Count; i++)
            {
                Point3d pt = midHL[i].StartPoint;
                if (pt.Y > midHL[i].EndPoint.Y)
                {
                    midHL[i] = midHL[i].ReverseLine();
                }
            }
            if (drawScale == 1)
            {
                center.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                borderDn.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                borderUp.TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                for (int i = 0; i < midHL.Count; i++)
                {
                    midHL[i].TransformBy(Matrix3d.Scaling(1000, center.StartPoint));
                }
            }
            L = center.Length;
            // cline is the chord direction turned 90 degrees counter-clockwise. The end angles are
            // measured from it, using the lines that join the two borders' start points and end
            // points.
            Vector3d cline = center.StartPoint.GetVectorTo(center.EndPoint).RotateBy(Math.PI / 2, Vector3d.ZAxis);
            Vector3d vUp = borderDn.StartPoint.GetVectorTo(borderUp.StartPoint);
            alf1 = AcadAssist.GetRotateAngle(cline, vUp);
            Vector3d vDown = borderDn.EndPoint.GetVectorTo(borderUp.EndPoint);
            alf2 = AcadAssist.GetRotateAngle(cline, vDown);

            HLx.Clear();
            HLa.Clear();

            // Each cross line's station is where it crosses the centre line. HLx stores it as a
            // difference from the previous crossing: crossings at 8000, 16000 and 24000 give HLx =
            // 8000, 8000, 8000. GetHLLine sums these back into stations.
            for (int i = 0; i < midHL.Count; i++)
            {
                Point3d pt = AcadAssist.GetIntersectionPoint(center, midHL[i]);
                double ptlen = center.GetDistAtPoint(pt);
                Vector3d ptangle = midHL[i].StartPoint.GetVectorTo(midHL[i].EndPoint);
                double anlge = AcadAssist.GetRotateAngle(cline, ptangle);
                if (i == 0)
                {
                    HLx.Add(ptlen);
                }
                else
                {
                    HLx.Add(ptlen - center.GetDistAtPoint(AcadAssist.GetIntersectionPoint(center, midHL[i - 1])));
                }
                HLa.Add(anlge);
            }

        }
        /// <summary>
        /// Returns one border and a copy of the centre line: the upper border for the left side and
        /// the lower border otherwise. The border entry is the stored field itself, not a copy, and
        /// is null before SetLinePM.
        /// </summary>
        internal List<Curve> GetXuanBiLine(bool isLeft)
        {
            Line center = null;
            if (this.center == null)
            {
                center = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                center = this.center.Clone() as Line;
            }

            List<Curve> lis = new List<Curve>();
            if (isLeft)
            {
                lis.Add(borderUp);
                lis.Add(center.Clone() as Line);
            }
            else
            {
                lis.Add(borderDn);
                lis.Add(center.Clone() as Line);
            }
            return lis;
        }
        /// <summary>
        /// Reorients the stored curves left to right again, then draws the plan on local copies.
        /// Borders that are missing fall back to the same straight line as the centre.
        /// </summary>
        internal void DrawPM(DatabaseToAcad block)
        {
            if (this.center != null)
            {
                if (this.center.StartPoint.X > this.center.EndPoint.X)
                {
                    this.center = this.center.ReverseLine();
                }
            }
            if (this.borderDn != null)
            {
                if (this.borderDn.StartPoint.X > this.borderDn.EndPoint.X)
                {
                    this.borderDn = AcadAssist.ReverseCurve(this.borderDn);
                }
            }
            if (this.borderUp != null)
            {
                if (this.borderUp.StartPoint.X > this.borderUp.EndPoint.X)
                {
                    this.borderUp = AcadAssist.ReverseCurve(this.borderUp);
                }
            }
            Line center = null;
            if (this.center == null)
            {
                center = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                center = this.center.Clone() as Line;
            }

            Curve borderDn = null;
            if (this.borderDn == null)
            {
                borderDn = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                borderDn = this.borderDn.Clone() as Curve;
            }
            Curve borderUp = null;
            if (this.borderUp == null)
            {
                borderUp = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                borderUp = this.borderUp.Clone() as Curve;
            }


            // endUp and endDown join the two borders at the start and at the end of the beam.
            Line endUp = new Line(borderDn.StartPoint, borderUp.StartPoint);
            Line endDown = new Line(borderDn.EndPoint, borderUp.EndPoint);

            Vector3d dsLine = center.StartPoint.GetVectorTo(center.EndPoint).GetNormal();

            Point3d ptStart = center.StartPoint;
            // Offsetting along the skewed end direction by (WD/2)/cos(alf1) keeps the
            // perpendicular distance from the centre line at WD/2. With alf1 = 0 this is exactly
            // 275 for WD = 550.
            Point3d ptStart1 = ptStart + dsLine.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (WD * 0.5) / Math.Cos(alf1);
            Point3d ptStart2 = ptStart - dsLine.RotateBy(Math.PI / 2 + alf1, Vector3d.ZAxis) * (WD * 0.5) / Math.Cos(alf1);

            Point3d ptEnd = center.EndPoint;
            Point3d ptEnd1 = ptEnd + dsLine.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (WD * 0.5) / Math.Cos(alf2);
            Point3d ptEnd2 = ptEnd - dsLine.RotateBy(Math.PI / 2 + alf2, Vector3d.ZAxis) * (WD * 0.5) / Math.Cos(alf2);

            // The taper points are offset in world X and Y rather than along dsLine. Y moves by
            // ±half the width, and X by tan of the end angle times that half width.
            Point3d pt1 = center.GetPointAtDist(Ld);
            Point3d pt2 = new Point3d(pt1.X + Math.Tan(alf1) * WD * 0.5, pt1.Y + WD * 0.5, 0);
            Point3d pt3 = new Point3d(pt1.X - Math.Tan(alf1) * WD * 0.5, pt1.Y - WD * 0.5, 0);

            Point3d pt4 = center.GetPointAtDist(Ld + Ldx);
            Point3d pt5 = new Point3d(pt4.X + Math.Tan(alf1) * WFb * 0.5, pt4.Y + WFb * 0.5, 0);
            Point3d pt6 = new Point3d(pt4.X - Math.Tan(alf1) * WFb * 0.5, pt4.Y - WFb * 0.5, 0);

            Point3d pt11 = center.GetPointAtDist(L - Ld);
            Point3d pt12 = new Point3d(pt11.X + Math.Tan(alf2) * WD * 0.5, pt11.Y + WD * 0.5, 0);
            Point3d pt13 = new Point3d(pt11.X - Math.Tan(alf2) * WD * 0.5, pt11.Y - WD * 0.5, 0);

            Point3d pt14 = center.GetPointAtDist(L - Ld - Ldx);
            Point3d pt15 = new Point3d(pt14.X + Math.Tan(alf2) * WFb * 0.5, pt14.Y + WFb * 0.5, 0);
            Point3d pt16 = new Point3d(pt14.X - Math.Tan(alf2) * WFb * 0.5, pt14.Y - WFb * 0.5, 0);

            // dns joins the points on the side offset one way, and ups those on the other side.
            // Each runs from the start end through the WD and WFb taper points to the far end.
            Polyline dns = new Polyline();
            dns.AddVertexAt(0, new Point2d(ptStart1.X, ptStart1.Y), 0, 0, 0);
            dns.AddVertexAt(1, new Point2d(pt2.X, pt2.Y), 0, 0, 0);
            dns.AddVertexAt(2, new Point2d(pt5.X, pt5.Y), 0, 0, 0);
            dns.AddVertexAt(3, new Point2d(pt15.X, pt15.Y), 0, 0, 0);
            dns.AddVertexAt(4, new Point2d(pt12.X, pt12.Y), 0, 0, 0);
            dns.AddVertexAt(5, new Point2d(ptEnd1.X, ptEnd1.Y), 0, 0, 0);

            Polyline ups = new Polyline();
            ups.AddVertexAt(0, new Point2d(ptStart2.X, ptStart2.Y), 0, 0, 0);
            ups.AddVertexAt(1, new Point2d(pt3.X, pt3.Y), 0, 0, 0);
            ups.AddVertexAt(2, new Point2d(pt6.X, pt6.Y), 0, 0, 0);
            ups.AddVertexAt(3, new Point2d(pt16.X, pt16.Y), 0, 0, 0);
            ups.AddVertexAt(4, new Point2d(pt13.X, pt13.Y), 0, 0, 0);
            ups.AddVertexAt(5, new Point2d(ptEnd2.X, ptEnd2.Y), 0, 0, 0);
            List<Line> HLCenter;
            List<Line> HLLinesL;
            List<Line> HLLinesR;
            // The cross lines come back with StartPoint at the lower Y end. The loop below relies
            // on that to pick which border end to draw to.
            GetHLLine(out HLCenter, out HLLinesL, out HLLinesR);
            for (int i = 0; i < HLCenter.Count; i++)
            {
                block.AddLine(HLCenter[i], CommonLayer.cenlayer);
            }
            // The L and R lists have equal counts because GetHLLine adds to all three lists
            // together. Each diaphragm edge is drawn from the web outline out to the border, on
            // the ups side for Mid/Left and the dns side for Mid/Right.
            for (int i = 0; i < HLLinesL.Count; i++)
            {
                Point3d pt0 = AcadAssist.GetIntersectionPoint(ups, HLLinesL[i]);
                Point3d ptUpR = AcadAssist.GetIntersectionPoint(ups, HLLinesR[i]);
                Point3d ptDnL = AcadAssist.GetIntersectionPoint(dns, HLLinesL[i]);
                Point3d ptDnR = AcadAssist.GetIntersectionPoint(dns, HLLinesR[i]);
                if (type == BeamLocate.Mid || type == BeamLocate.Left)
                {
                    block.AddLine(pt0, HLLinesL[i].StartPoint, CommonLayer.gz2layer);
                    block.AddLine(ptUpR, HLLinesR[i].StartPoint, CommonLayer.gz2layer);
                }
                if (type == BeamLocate.Mid || type == BeamLocate.Right)
                {
                    block.AddLine(ptDnL, HLLinesL[i].EndPoint, CommonLayer.gz2layer);
                    block.AddLine(ptDnR, HLLinesR[i].EndPoint, CommonLayer.gz2layer);
                }

            }
            // Splits dns at every crossing with a diaphragm edge, then draws only pieces 0, 2, 4
            // and so on, leaving the outline open where it passes through a diaphragm. Three
            // diaphragms give 6 split points and 7 pieces, and n1 = (7 + 1) / 2 = 4, so pieces 0,
            // 2, 4 and 6 are drawn.
            if (type == BeamLocate.Mid || type == BeamLocate.Right)
            {
                List<Point3d> pts = new List<Point3d>();
                for (int i = 0; i < HLLinesL.Count; i++)
                {
                    Point3dCollection ptLis = new Point3dCollection();
                    dns.IntersectWith(HLLinesL[i], Intersect.OnBothOperands, ptLis, 0, 0);
                    for (int j = 0; j < ptLis.Count; j++)
                    {
                        pts.Add(ptLis[j]);
                    }
                    ptLis = new Point3dCollection();
                    dns.IntersectWith(HLLinesR[i], Intersect.OnBothOperands, ptLis, 0, 0);
                    for (int j = 0; j < ptLis.Count; j++)
                    {
                        pts.Add(ptLis[j]);
                    }
                }
                pts.Sort(new CompairPoint3dX());
                Point3dCollection ptss = new Point3dCollection();
                for (int j = 0; j < pts.Count; j++)
                {
                    ptss.Add(pts[j]);
                }
                DBObjectCollection db1 = dns.GetSplitCurves(ptss);
                int n1 = Convert.ToInt32((db1.Count + 1) / 2);
                for (int k = 0; k < n1; k++)
                {
                    block.AddCurve((Curve)db1[k * 2], CommonLayer.gz2layer);
                }

            }
            // Does the same for ups, using its own list of crossings.
            if (type == BeamLocate.Mid || type == BeamLocate.Left)
            {
                List<Point3d> pts1 = new List<Point3d>();
                for (int i = 0; i < HLLinesL.Count; i++)
                {
                    Point3dCollection ptLis = new Point3dCollection();
                    ups.IntersectWith(HLLinesL[i], Intersect.OnBothOperands, ptLis, 0, 0);
                    for (int j = 0; j < ptLis.Count; j++)
                    {
                        pts1.Add(ptLis[j]);
                    }
                    ptLis = new Point3dCollection();
                    ups.IntersectWith(HLLinesR[i], Intersect.OnBothOperands, ptLis, 0, 0);
                    for (int j = 0; j < ptLis.Count; j++)
                    {
                        pts1.Add(ptLis[j]);
                    }
                }
                pts1.Sort(new CompairPoint3dX());
                Point3dCollection ptss = new Point3dCollection();
                for (int j = 0; j < pts1.Count; j++)
                {
                    ptss.Add(pts1[j]);
                }
                DBObjectCollection db1 = ups.GetSplitCurves(ptss);
                int n1 = Convert.ToInt32((db1.Count + 1) / 2);
                for (int k = 0; k < n1; k++)
                {
                    block.AddCurve((Curve)db1[k * 2], CommonLayer.gz2layer);
                }
            }

            // A one-sided beam draws the outline on the side it does not split as one whole
            // polyline.
            if (type == BeamLocate.Left)
            {
                block.AddPolyline(dns, CommonLayer.gz2layer);
            }
            if (type == BeamLocate.Right)
            {
                block.AddPolyline(ups, CommonLayer.gz2layer);
            }

            Line borderDn1 = AcadAssist.OffsetLineToBoarder(center, 0, endUp, endDown);
            block.AddCurve(borderDn1, CommonLayer.cenlayer);

            // Labels the centre-line length, rounded to a whole number. The label sits 40% along
            // the line, is rotated to the tangent there, and is sized at the style's text height
            // times 1000.
            Point3d ptjb = center.GetPointAtDist(center.Length * 0.4);
            Vector3d derv = center.GetFirstDerivative(ptjb);
            double angbz = derv.AngleOnPlane(center.GetPlane());

            block.AddText(ptjb, string.Format("中心线长度{0:F0}", center.Length), block.style.RealTextHeigth * 1000, angbz, CommonLayer.dimlayer, TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom);
            // Adds an angular dimension at each cross line between the centre direction and the
            // cross line. The last one uses the reversed centre direction so the angle is measured
            // from the end side. Leg length is 2000 times the block scale.
            for (int i = 0; i < HLCenter.Count; i++)
            {
                Point3d pt0 = AcadAssist.GetIntersectionPoint(center, HLCenter[i]);
                Vector3d vec0 = center.GetFirstDerivative(pt0).GetNormal();
                Vector3d vec1 = HLCenter[i].EndPoint.GetVectorTo(HLCenter[i].StartPoint).GetNormal();
                if (i == HLCenter.Count - 1)
                {
                    block.AddDimAngular(pt0, pt0 - vec0 * block.style.BlockScale * 2000, pt0 + vec1 * block.style.BlockScale * 2000);
                }
                else
                {
                    block.AddDimAngular(pt0, pt0 + vec0 * block.style.BlockScale * 2000, pt0 + vec1 * block.style.BlockScale * 2000);
                }
            }
        }
        /// <summary>
        /// Builds one middle line and two edge lines per station: LxDHL from the start, each summed
        /// HLx station, and LxDHL from the end. With LxDHL = 500, HLx = 8000, 8000, 8000 and L =
        /// 30000, the stations are 500, 8000, 16000, 24000 and 29500.
        /// </summary>
        internal void GetHLLine(out List<Line> hlCenter, out List<Line> hlLinesL, out List<Line> hlLinesR)
        {
            Line center = null;
            if (this.center == null)
            {
                center = new Line(new Point3d(0, 0, 0), new Point3d(L, 0, 0));
            }
            else
            {
                center = this.center.Clone() as Line;
            }

            hlCenter = new List<Line>();
            hlLinesL = new List<Line>();
            hlLinesR = new List<Line>();
            List<double> dsX = new List<double>();
            dsX.Add(LxDHL);
            double val = 0;
            for (int k = 0; k < HLx.Count; k++)
            {
                val += HLx[k];
                dsX.Add(val);
            }
            dsX.Add(L - LxDHL);
            // Sorting lets a middle diaphragm that lies inside LxDHL still take its place by
            // distance. order keeps for each sorted station its index in AngleZF, so each
            // diaphragm keeps its own angle.
            int[] order = Enumerable.Range(0, dsX.Count).OrderBy(k => dsX[k]).ToArray();
            dsX.Sort();

            // This reads the local centre line, which falls back to a straight line when no centre
            // line has been set.
            double disCenterLength = center.GetDistAtPoint(center.EndPoint);

            List<Point3d> Pts = new List<Point3d>();
            for (int i = 0; i < dsX.Count; i++)
            {
                // Stations at or past the end of the centre line are dropped, so Pts can be
                // shorter than dsX and AngleZF. The loop below still indexes dsX[i] and
                // AngleZF[order[i]] by position, which assumes nothing was dropped before the last
                // kept station.
                if (dsX[i] < disCenterLength)
                {
                    Pts.Add(center.GetPointAtDist(dsX[i]));
                }
            }
            // The angles line up with the unsorted stations: alf1 for the start line, HLa for the
            // middle ones and alf2 for the end line.
            List<double> AngleZF = new List<double>(HLa);
            AngleZF.Insert(0, alf1);
            AngleZF.Add(alf2);

            for (int i = 0; i < Pts.Count; i++)
            {
                // The first and last kept stations get width DHLK and the rest get ZHLK.
                double len = (i == 0 || i == Pts.Count - 1) ? DHLK : ZHLK;
                double anlge = AngleZF[order[i]];
                Point3d pt = center.GetPointAtDist(dsX[i]);
                Vector3d cline = center.GetFirstDerivative(pt).GetNormal();
                // The line runs along the skew direction. Dividing by cos keeps its perpendicular
                // reach at WT2/2 on one side and WT1/2 on the other, before OffsetLineToBoarder
                // fits it between the borders.
                Point3d ptUp = pt + cline.RotateBy(Math.PI / 2 + anlge, Vector3d.ZAxis) * WT2 * 0.5 / Math.Cos(anlge);
                Point3d ptDown = pt - cline.RotateBy(Math.PI / 2 + anlge, Vector3d.ZAxis) * WT1 * 0.5 / Math.Cos(anlge);
                Line hlLine = new Line(ptUp, ptDown);
                Line ptMidLine = AcadAssist.OffsetLineToBoarder(hlLine, 0, borderUp, borderDn);
                // The left and right edges are offset by plus and minus half the width from the
                // middle line.
                Line ptLeftLine = AcadAssist.OffsetLineToBoarder(ptMidLine, len * 0.5, borderUp, borderDn);
                Line ptRightLine = AcadAssist.OffsetLineToBoarder(ptMidLine, -len * 0.5, borderUp, borderDn);
                // Each line is turned to run with increasing Y. DrawPM depends on this to tell its
                // StartPoint from its EndPoint.
                if (ptMidLine.StartPoint.Y > ptMidLine.EndPoint.Y)
                {
                    ptMidLine = ptMidLine.ReverseLine();
                }
                if (ptLeftLine.StartPoint.Y > ptLeftLine.EndPoint.Y)
                {
                    ptLeftLine = ptLeftLine.ReverseLine();
                }
                if (ptRightLine.StartPoint.Y > ptRightLine.EndPoint.Y)
                {
                    ptRightLine = ptRightLine.ReverseLine();
                }
                hlCenter.Add(ptMidLine);
                hlLinesL.Add(ptLeftLine);
                hlLinesR.Add(ptRightLine);
            }
        }
    }
}
