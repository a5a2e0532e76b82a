/*
 * Builds and draws the cross-section outline of a T-beam from a set of dimensions. SetLenth resets
 * every dimension to defaults and then picks the beam height from the span. SetTopWidth and the
 * XuanBi setters split the top flange between its left part WT1 and right part WT2 according to
 * type. Draw turns the current fields into sixteen outline points plus a few extra lines, and
 * leaves the computed points in dmPoints and gbPoints after it returns.
 */
using System.Collections.Generic;
using System.Xml.XPath;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

using GARMERIO;

using CalveFen;
using CalveFen.GeoObject;

namespace GARMERIO
{
	class BeamTBlockDM:BaseBlock
	{
        /// <summary>
        /// A Left beam keeps WT1 fixed when the top width changes, a Right beam keeps WT2, and a
        /// Mid beam is split evenly; the same value decides which side gets the extra lines in
        /// Draw.
        /// </summary>
        internal enum BeamLocate
        {
            Left,
            Mid,
            Right
        };

        public BeamTBlockDM()
        {
        }

        //只变指标用
        internal void SetLenth(double LL)
        {
            // Every width and thickness is reset here, so earlier SetTopWidth or XuanBi changes
            // are lost and the top width returns to 750 + 750 = 1500.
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
            // Height steps up by 300 for each 5000 of span above 25000 and stops at 2600. HD
            // becomes 350 for spans over 35000, and HDY ends at 175 in every branch, replacing the
            // 170 set above. Example: L = 32000 falls in the third branch, giving H = 2000, HD =
            // 230 and Hgb = 1900.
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
                // Spans over 45000 get the same values as the 45000 branch.
                H = 2600;
                HD = 350;
                HDY = 175;
            }

            // Hgb is set after the branch, so it is always 100 less than the chosen height.
            Hgb = H - 100;
        }

        /// <summary>
        /// Mid halves the value; Left keeps WT1 and gives the remainder to WT2; Right keeps WT2.
        /// Example: a Left beam with WT1 = 750 and value 2000 gets WT2 = 1250.
        /// </summary>
        internal void SetTopWidth(double value)
        {
            if (type == BeamLocate.Mid)
            {
                WT1 = WT2 = value*0.5;
            }
            else if (type == BeamLocate.Left)
            {
                this.WT2 = value - this.WT1;
            }
            else if (type == BeamLocate.Right)
            {
                this.WT1 = value - this.WT2;
            }
        }

        /// <summary>
        /// Returns the left and right flange tips at the same positions Draw computes as
        /// dmPoints[2] and dmPoints[3], without drawing. The top follows one cross slope iT rising
        /// to the right, so with WT1 = 750 and iT = 0.015 the left tip is 11.25 below the top
        /// centre.
        /// </summary>
        internal List<Point3d> GetConnerPoints()
        {
            List<Point3d> pset = new List<Point3d>();
            pset.Add(new Point3d(DeckPoint.X - WT1,
                 DeckPoint.Y + H - WT1*iT, 0));
            pset.Add(new Point3d(DeckPoint.X + WT2,
                DeckPoint.Y + H + WT2*iT, 0));
            return pset;
        }

        internal double TopWidth
        {
            get
            {
                return this.WT1 + this.WT2;
            }
        }

        /// <summary>
        /// Length of the left flange beyond half the bottom width WD; the setter is the inverse and
        /// changes WT1. Example: WT1 = 750 and WD = 550 give 475.
        /// </summary>
        internal double XuanBiLeft
        {
            get
            {
                return this.WT1 - this.WD*0.5;
            }
            set
            {
                this.WT1 = value + this.WD*0.5;
            }
        }

        /// <summary>
        /// Same relation on the right side through WT2.
        /// </summary>
        internal double XuanBiRight
        {
            get
            {
                return this.WT2 - this.WD*0.5;
            }
            set
            {
                this.WT2 = value + this.WD*0.5;
            }
        }

        internal double BeamH
        {
            get
            {
                return H;
            }
        }
        internal double BeamZX
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Mid and Right beams both report WT2; only a Left beam reports WT1.
        /// </summary>
        internal double BeamSideXBW
        {
            get
            {
                if (this.type == BeamLocate.Left)
                {
                    return this.WT1;
                }
                else
                {
                    return this.WT2;
                }
            }
        }
        internal double L = 10000;
        /// <summary>
        /// H is the full depth from DeckPoint up to the top centre.
        /// </summary>
        internal double H=1400;
        internal double WT1=1200;
        internal double WT2=1200;
        internal double WFb=200;
        internal double WX=170;
        internal double WD=550;
        internal double HT=180;
        internal double HD=230;
        internal double HTY = 160;
        internal double HDY = 175;
        /// <summary>
        /// Cross slope of the top surface: each unit of horizontal distance from the centre changes
        /// the height by iT, higher to the right.
        /// </summary>
        internal double iT = 0.015;
        internal double Hgb = 1300;
        /// <summary>
        /// Bottom centre of the section: Draw puts the top centre H above it, and dmPoints[1] lands
        /// back on it.
        /// </summary>
        internal Point3d DeckPoint=new Point3d();
        /// <summary>
        /// Overwritten on each Draw call.
        /// </summary>
        internal List<Point3d> dmPoints = new List<Point3d>();
        internal List<Point3d> gbPoints = new List<Point3d>();
        internal BeamLocate type=BeamLocate.Mid;//0 左边，1 中间，2 右边
        /// <summary>
        /// Each outline point is derived from dmPoints[0] or an earlier point, so the assignments
        /// must stay in this order. The lines then trace the left half from the flange tip down to
        /// the bottom, and the right half mirrors it.
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            // dmPoints must have 16 slots after this call, because every index is then assigned
            // directly.
            Array2.SetArray(dmPoints, 16);
            dmPoints[0] = new Point3d(DeckPoint.X, DeckPoint.Y + H, 0);
            dmPoints[1] = new Point3d(dmPoints[0].X, dmPoints[0].Y - H, 0);
            dmPoints[2] = new Point3d(dmPoints[0].X - WT1, dmPoints[0].Y - WT1 * iT, 0);
            dmPoints[3] = new Point3d(dmPoints[0].X + WT2, dmPoints[0].Y + WT2 * iT, 0);
            dmPoints[4] = new Point3d(dmPoints[2].X, dmPoints[2].Y - HT, 0);
            dmPoints[5] = new Point3d(dmPoints[3].X, dmPoints[3].Y - HT, 0);
            // Stepping in from the flange edge by WT - WX - WFb/2 leaves this point WX from the
            // web face. Example: WT1 = 750, WX = 170 and WFb = 200 put it 480 in from the edge,
            // 270 left of centre, with its height following the slope.
            dmPoints[6] = new Point3d(dmPoints[4].X + (WT1 - WX - WFb * 0.5), dmPoints[4].Y + (WT1 - WX - WFb * 0.5) * iT, 0);
            dmPoints[7] = new Point3d(dmPoints[5].X - (WT2 - WX - WFb * 0.5), dmPoints[5].Y - (WT2 - WX - WFb * 0.5) * iT, 0);
            // Web faces sit WFb/2 from the centre and HTY below the sloped underside of the
            // flange.
            dmPoints[8] = new Point3d(dmPoints[4].X + (WT1 - WFb * 0.5), dmPoints[4].Y + (WT1 - WFb * 0.5) * iT - HTY, 0);
            dmPoints[9] = new Point3d(dmPoints[5].X - (WT2 - WFb * 0.5), dmPoints[5].Y - (WT2 - WFb * 0.5) * iT - HTY, 0);
            // Bottom part of width WD; its top edge is HD up, and the web meets it a further HDY
            // higher.
            dmPoints[10] = new Point3d(dmPoints[0].X - WD * 0.5, dmPoints[0].Y - H, 0);
            dmPoints[11] = new Point3d(dmPoints[0].X + WD * 0.5, dmPoints[0].Y - H, 0);
            dmPoints[12] = new Point3d(dmPoints[10].X, dmPoints[10].Y + HD, 0);
            dmPoints[13] = new Point3d(dmPoints[11].X, dmPoints[11].Y + HD, 0);
            dmPoints[14] = new Point3d(dmPoints[1].X - WFb * 0.5, dmPoints[1].Y + HD + HDY, 0);
            dmPoints[15] = new Point3d(dmPoints[1].X + WFb * 0.5, dmPoints[1].Y + HD + HDY, 0);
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

            Array2.SetArray(gbPoints, 4);
            // Both point pairs lie Hgb below the sloped top surface. Point 0 is under the left
            // tip. At point 1, H - Hgb above the bottom minus iT*WD/2 equals the top height at the
            // bulb edge less Hgb. Example: H = 1400, Hgb = 1300 and WD = 550 give 100 - 4.125
            // above the bottom.
            gbPoints[0] = new Point3d(dmPoints[2].X, dmPoints[2].Y - Hgb, 0);
            gbPoints[1] = new Point3d(dmPoints[10].X, dmPoints[10].Y + (H - Hgb) - iT*WD*0.5, 0);

            gbPoints[2] = new Point3d(dmPoints[3].X, dmPoints[3].Y - Hgb, 0);
            gbPoints[3] = new Point3d(dmPoints[11].X, dmPoints[11].Y + (H - Hgb) + iT*WD*0.5, 0);
            // Left beams get these lines only on the WT2 side and Right beams only on the WT1
            // side; Mid beams get both.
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
	}
}
