/*
 * Describes a continuous tendon laid over supports whose x positions are in LKx, and builds its
 * polyline path. Each span starts at a top point near one support, goes down toward the bottom
 * curve from downStuctCurve, and comes back up near the next support, with bends of radius Radiu.
 * GetFubanTendonsChangeH assembles the path. StartPoint, EndPoint, GetPointY and Draw all rebuild
 * it on demand, so edits to the lists show up at once. Clone copies the lists so GetOffsetData can
 * shift a copy without touching this instance.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CalveFen;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;

#pragma warning disable 1591

namespace GARMERIO
{
    class TendonControlDataFb:TendonData 
    {
        /// <summary>
        /// Support x positions. X1 is measured from the first entry, X2 from the last, and each
        /// adjacent pair bounds one span.
        /// </summary>
        internal List<double> LKx = new List<double>();



        internal TxPolyline downStuctCurve;

        /// <summary>
        /// updist holds one top depth per interior support and dndist one height above the bottom
        /// curve per span. GetFubanTendonsChangeH resizes both to fit LKx before use.
        /// </summary>
        internal List<double> updist = new List<double>();
        internal List<double> dndist = new List<double>();
        /// <summary>
        /// Two horizontal offsets per interior support, one for each side. The outer ends use
        /// X1toBeam/X2toBeam instead, plus X1toNx/X2toNx for the lower points.
        /// </summary>
        internal List<double> distLInUp = new List<double>();
        internal List<double> distLInDn = new List<double>();

        internal double Radiu = 6000;
        internal double X1toBeam = 150;
        internal double X2toBeam = 150;
        internal double X1toNx = 2500;
        internal double X2toNx = 2500;
        internal double Y1 = 150;
        internal double Y2 = 150;

        /// <summary>
        /// LKx [0, 30000, 60000] with X1toBeam 150 gives 150, and X2 with X2toBeam 150 gives 59850.
        /// With no supports each falls back to its own offset.
        /// </summary>
        internal double X1
        {
            get 
            {
                if (LKx.Count != 0)
                {
                    return LKx[0] + X1toBeam;
                }
                return X1toBeam;
            }
        }

        internal double X2
        {
            get
            {
                if (LKx.Count != 0)
                {
                    return LKx[LKx.Count - 1] - X2toBeam;
                }
                return X2toBeam;
            }
        }


        public TendonControlDataFb() { }

        /// <summary>
        /// The lists get new instances and the bottom curve and gear blocks are cloned. Changing a
        /// clone's LKx, as GetOffsetData does, therefore leaves this instance's lists untouched.
        /// </summary>
        public object Clone()
        {
            TendonControlDataFb tempData = (TendonControlDataFb)this.MemberwiseClone();
            tempData.LKx = new List<double>(this.LKx);
            tempData.updist = new List<double>(this.updist);
            tempData.dndist = new List<double>(this.dndist);
            tempData.distLInUp = new List<double>(this.distLInUp);
            tempData.distLInDn = new List<double>(this.distLInDn);

            if (this.downStuctCurve != null)
            {
                tempData.downStuctCurve = (TxPolyline)this.downStuctCurve.Clone();
            }
            if (this.dataGearBlock1 != null)
            {
                tempData.dataGearBlock1 = (GearBlockStruct)dataGearBlock1.Clone();
            }
            if (this.dataGearBlock2 != null)
            {
                tempData.dataGearBlock2 = (GearBlockStruct)dataGearBlock2.Clone();
            }
            return tempData;
        }

        /// <summary>
        /// Returns the bottom curve as a polyline running with increasing x. It is extended flat
        /// when it stops short of X1 or X2. For example, a curve starting at x 500 with X1 150 gets
        /// a new first vertex at x 50 with the same y. Throws when no curve is set.
        /// </summary>
        internal Polyline GetDownStructCurve()
        {
            if (downStuctCurve == null)
            {
                throw new Exception("no down down curve");
            }
            Polyline downSpline = downStuctCurve.ConvertToPolyline();
            if (downSpline.StartPoint.X > downSpline.EndPoint.X)
            {
                downSpline = AcadAssist.ReversePolyline(downSpline);
            }
            if (downSpline.StartPoint.X > X1)
            {
                downSpline.AddVertexAt(0, new Point2d(X1 - 100, downSpline.StartPoint.Y), 0, 0, 0);
            }
            if (downSpline.EndPoint.X < X2)
            {
                downSpline.AddVertexAt(downSpline.NumberOfVertices, new Point2d(X2 + 100, downSpline.EndPoint.Y), 0, 0, 0);
            }
            return downSpline;
        }

        /// <summary>
        /// Depth of the bottom curve below y 0 at xPos, i.e. its negated y, held constant beyond
        /// either end. A curve at y -1800 gives 1800.
        /// </summary>
        internal double GetBeamH(double xPos)
        {
            Polyline downBoard = GetDownStructCurve();
            if (xPos <= downBoard.StartPoint.X)
            {
                return -(downBoard.StartPoint.Y);
            }
            else if (xPos >= downBoard.EndPoint.X)
            {
                return -(downBoard.EndPoint.Y);
            }
            else
            {
                return -AcadAssist.GetCoordY(downBoard, xPos, 0.001);
            }
        }

        internal Polyline GetFubanTendonsChangeH()
        {
            // With n supports, updist gets n-2 entries, dndist n-1, and each distLIn list 2(n-2).
            // Adding Y1/Y2 and the outer offsets then gives n top depths and 2(n-1) offsets, two
            // per span. For n = 3 that is 3 depths and 4 offsets.
            Array2.ResizeNotClean<double>(ref this.updist, this.LKx.Count - 2);
            Array2.ResizeNotClean<double>(ref this.dndist, this.LKx.Count - 1);
            List<double> newupdist = new List<double>(this.updist);
            List<double> newdndist = new List<double>(this.dndist);
            newupdist.Insert(0, Y1);
            newupdist.Add(Y2);
            Array2.ResizeNotClean<double>(ref this.distLInUp, this.updist.Count * 2);
            Array2.ResizeNotClean<double>(ref this.distLInDn, this.updist.Count * 2);
            List<double> newdistlin = new List<double>(this.distLInUp);
            List<double> newdistldn = new List<double>(this.distLInDn);
            newdistlin.Insert(0, X1toBeam);
            newdistlin.Add(X2toBeam);
            newdistldn.Insert(0, X1toBeam + X1toNx);
            newdistldn.Add(X2toBeam + X2toNx);

            Polyline downBoard = GetDownStructCurve();
            Polyline assistCurve = new Polyline();
            for (int i = 0; i < this.LKx.Count - 1; i++)
            {
                // Top points sit newupdist below y 0, offset in from each support. Lower points
                // sit dndist[i] above the bottom curve, further in. For example, LKx[0] 0,
                // X1toBeam 150, X1toNx 2500 and Y1 150 give a top point (150, -150) and a lower
                // point at x 2650.
                double xPos1 = LKx[i] + newdistlin[i * 2];
                double yPos1 = -newupdist[i];
                double xPos2 = LKx[i + 1] - newdistlin[i * 2 + 1];
                double yPos2 = -newupdist[i + 1];
                double xPos1dn = LKx[i] + newdistldn[i * 2];
                double yPos1dn = -GetBeamH(xPos1dn) + newdndist[i];
                double xPos2dn = LKx[i + 1] - newdistldn[i * 2 + 1];
                double yPos2dn = -GetBeamH(xPos2dn) + newdndist[i];

                // Each ray runs from a top point through its lower point. Both rays go, with the
                // bottom curve, Radiu and dndist[i], to AcadAssist.GetCurveMid, whose result forms
                // the span's middle vertices.
                Ray ray1 = new Ray();
                ray1.BasePoint = new Point3d(xPos1, yPos1, 0);
                ray1.SecondPoint = new Point3d(xPos1dn, yPos1dn, 0);
                Ray ray2 = new Ray();
                ray2.BasePoint = new Point3d(xPos2, yPos2, 0);
                ray2.SecondPoint = new Point3d(xPos2dn, yPos2dn, 0);
                // The points 100 beyond each top point add a horizontal leg, so Arc2D.CalFillet
                // works on the bend at that top point.
                Point2d nullstart1 = new Point2d(xPos1 - 100, yPos1);
                Point2d start1 = new Point2d(xPos1, yPos1);
                Point2d end1 = new Point2d(xPos1dn, yPos1dn);
                Point2d start2 = new Point2d(xPos2dn, yPos2dn);
                Point2d end2 = new Point2d(xPos2, yPos2);
                Point2d nullend2 = new Point2d(xPos2 + 100, yPos2);

                Arc2D arc1 = Arc2D.CalFillet(nullstart1, start1, end1, this.Radiu);
                Arc2D arc2 = Arc2D.CalFillet(start2, end2, nullend2, this.Radiu);
                Polyline arcCurve = AcadAssist.GetCurveMid(downBoard, ray1, ray2, this.Radiu, this.Radiu, newdndist[i]);
                arcCurve = (Polyline)AcadAssist.NormalizeCurve(arcCurve);

                // Only the two outer ends of the whole tendon are plain vertices. At interior
                // supports the arc goes in as a bulged vertex at m_P1 followed by m_P2, since a
                // polyline bulge shapes the segment to the next vertex.
                if (i == 0)
                {
                    assistCurve.AddVertexAt(assistCurve.NumberOfVertices, new Point2d(start1.X, start1.Y), 0, 0, 0);
                }
                else
                {
                    assistCurve.AddVertexAt(assistCurve.NumberOfVertices, new Point2d(arc1.m_P1.X, arc1.m_P1.Y), arc1.GetAbsBulge(), 0, 0);
                    assistCurve.AddVertexAt(assistCurve.NumberOfVertices, new Point2d(arc1.m_P2.X, arc1.m_P2.Y), 0, 0, 0);
                }

                // Vertices are copied with their bulges so the arcs in the middle part are kept.
                for (int j = 0; j < arcCurve.NumberOfVertices; j++)
                {
                    Point3d pos1 = arcCurve.GetPoint3dAt(j);
                    double bulge1 = arcCurve.GetBulgeAt(j);
                    assistCurve.AddVertexAt(assistCurve.NumberOfVertices, new Point2d(pos1.X, pos1.Y), bulge1, 0, 0);
                }

                if (i == this.LKx.Count - 2)
                {
                    assistCurve.AddVertexAt(assistCurve.NumberOfVertices, new Point2d(end2.X, end2.Y), 0, 0, 0);
                }
                else
                {
                    assistCurve.AddVertexAt(assistCurve.NumberOfVertices, new Point2d(arc2.m_P1.X, arc2.m_P1.Y), arc2.GetAbsBulge(), 0, 0);
                    assistCurve.AddVertexAt(assistCurve.NumberOfVertices, new Point2d(arc2.m_P2.X, arc2.m_P2.Y), 0, 0, 0);
                }
            }
            return assistCurve;
        }

        /// <summary>
        /// True when x lies between X1 and X2, widened by delta at both ends, in whichever order X1
        /// and X2 fall.
        /// </summary>
        internal override bool IsHavePoint(double x, double delta)
        {
            double x1 = this.X1;
            double x2 = this.X2;
            if (x1 > x2)
            {
                double temp;
                temp = x1;
                x1 = x2;
                x2 = temp;
            }
            if (x < x1 - delta || x > x2 + delta)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The struct curve is the line y 0, so the result is the tendon's depth below it at x; a
        /// tendon at y -420 gives 420.
        /// </summary>
        internal override double GetPointY(double x, double delta)
        {
            Polyline tendonCurve = this.GetTendonCurve();
            Polyline structCurve = this.GetStructCurve();
            double tendonY = AcadAssist.GetCoordY(tendonCurve, x, delta);
            double structY = AcadAssist.GetCoordY(structCurve, x, delta);
            return (structY - tendonY);
        }



        /// <summary>
        /// Matches only when x lies strictly within delta of X1; IsDotPoint2 does the same for X2.
        /// </summary>
        internal override bool IsDotPoint1(double x, double delta)
        {
            if (Math.Abs(x - this.X1) < delta)
            {
                return true;
            }
            return false;
        }

        internal override bool IsDotPoint2(double x, double delta)
        {
            if (Math.Abs(x - this.X2) < delta)
            {
                return true;
            }
            return false;
        }

        internal override Point3d StartPoint
        {
            get
            {
                Polyline alignCurve = this.GetTendonCurve();
                return alignCurve.StartPoint;
            }
        }

        internal override Point3d EndPoint
        {
            get
            {
                Polyline alignCurve = this.GetTendonCurve();
                return alignCurve.EndPoint;
            }
        }

        /// <summary>
        /// Shifts every support by offset on a clone, which moves X1, X2 and every span.
        /// downStuctCurve keeps its x values, so the bottom curve is sampled at the shifted
        /// positions. LKx [0, 30000] with offset 500 becomes [500, 30500].
        /// </summary>
        internal override TendonData GetOffsetData(double offset)
        {
            TendonControlDataFb NewData = (TendonControlDataFb)this.Clone();
            for (int i = 0; i < this.LKx.Count; i++)
            {
                NewData.LKx[i] += offset;
            }
            return NewData;
        }

        /// <summary>
        /// Always throws for this tendon type.
        /// </summary>
        internal override TendonData GetMillarData(double millar)
        {
            throw new Exception("can not millar fuban tendon");
        }

        /// <summary>
        /// A flat line at y 0 reaching 1000 beyond each tendon end. The second vertex is inserted
        /// at index 0, so the line runs from the EndPoint side to the StartPoint side.
        /// </summary>
        internal override Polyline GetStructCurve()
        {
            Polyline line = new Polyline();
            line.AddVertexAt(0, new Point2d(this.StartPoint.X - 1000, 0), 0, 0, 0);
            line.AddVertexAt(0, new Point2d(this.EndPoint.X + 1000, 0), 0, 0, 0);
            return line;
        }

        /// <summary>
        /// Rebuilds the path on every call, and throws through GetDownStructCurve when no bottom
        /// curve is set.
        /// </summary>
        internal override Polyline GetTendonCurve()
        {
            Polyline downSpline = this.GetDownStructCurve();
            if (AcadAssist.IsCurveLine(downSpline))
            {
                return this.GetFubanTendonsChangeH();
            }
            else
            {
                return this.GetFubanTendonsChangeH();
            }
        }


        /// <summary>
        /// Adds the path on CommonLayer.gslayer with tendonName at both ends, then any gear blocks
        /// that are set, oriented along the path's inward tangent at each end.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            Polyline curve4 = this.GetTendonCurve();
            curve4.Layer = CommonLayer.gslayer;
            block.AddCurve(curve4);
            Vector3d dir1, dir4;
            Point3d ptText1, ptText4;
            // Each label goes half a text height beyond its end along the outward tangent, then
            // one text height up or down, depending on whether that tangent rises or falls.
            Vector3d temp = curve4.GetFirstDerivative(curve4.StartPoint);
            dir1 = -temp.GetNormal();
            Vector3d temp2 = curve4.GetFirstDerivative(curve4.EndPoint);
            dir4 = temp2.GetNormal();
            ptText1 = curve4.StartPoint + dir1.MultiplyBy(block.style.RealTextHeigth * 0.5)
                + Vector3d.YAxis.MultiplyBy(block.style.RealTextHeigth * (dir1.Y > 0 ? 1 : -1));
            ptText4 = curve4.EndPoint + dir4.MultiplyBy(block.style.RealTextHeigth * 0.5)
                + Vector3d.YAxis.MultiplyBy(block.style.RealTextHeigth * (dir4.Y > 0 ? 1 : -1));
            block.AddText(ptText1, this.tendonName, true);
            block.AddText(ptText4, this.tendonName, true);
            if (this.dataGearBlock1 != null)
            {
                this.dataGearBlock1.DrawLM(block, curve4.StartPoint, curve4.GetFirstDerivative(curve4.StartPoint));
            }
            if (this.dataGearBlock2 != null)
            {
                this.dataGearBlock2.DrawLM(block, curve4.EndPoint, -curve4.GetFirstDerivative(curve4.EndPoint));
            }
        }
    }
}
