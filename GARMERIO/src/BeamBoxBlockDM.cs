/*
 * Draws a box-girder cross-section into a DatabaseToAcad block from the dimension fields, with
 * every point placed relative to DeckPoint. Draw first computes outline points for the top slab,
 * cantilevers, outward-leaning webs and haunches. It then adds the outer outline and the inner
 * cell as two closed polylines. Last, it adds side lines under one or both cantilever tips,
 * depending on type. Most inner points come from intersecting web lines with lines parallel to the
 * top edge through AcadAssist.GetIntersectionPoint, because the webs are battered rather than
 * vertical.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using CalveFen;

namespace GARMERIO
{
    class BeamBoxBlockDM : BaseBlock
    {

        #region 变量
        internal double L = 10000;
        /// <summary>
        /// Total section depth: DeckPoint is the bottom centre and the top centre sits this far
        /// above it. It also sets the web batter, since each web rises H while moving H*0.25
        /// outward.
        /// </summary>
        internal double H = 1600;
        /// <summary>
        /// Slab thickness at the cantilever tips, measured straight down from the top edge.
        /// </summary>
        internal double HT = 180;
        /// <summary>
        /// Bottom slab thickness: the inner cell's lower corners sit this far above the base.
        /// </summary>
        internal double HD = 180;
        /// <summary>
        /// Horizontal web thickness: the inner web faces are the outer web lines shifted inward by
        /// this amount.
        /// </summary>
        internal double WFb = 180;
        internal double WFbx = 320;
        /// <summary>
        /// WT1 and WT2 are the horizontal distances from the centre to the left and right top
        /// edges, and their sum is TopWidth.
        /// </summary>
        internal double WT1 = 1200;
        internal double WT2 = 1200;
        internal double WD = 1000;
        /// <summary>
        /// JYX is how far each haunch reaches along the slab underside beyond the web, and JYY is
        /// how far the haunch line lies below the slab underside.
        /// </summary>
        internal double JYX = 180;
        internal double JYY = 70;
        /// <summary>
        /// Horizontal setback of the inner cell's top corners from where the inner web faces cross
        /// the haunch line.
        /// </summary>
        internal double CTX = 150;
        internal double iT = 0.015;  //上边线角度百分比
        /// <summary>
        /// Depth below the top edge at which the side lines under the cantilever tips turn inward
        /// to the web.
        /// </summary>
        internal double HGB = 1650;

        internal double TopWidth { get { return WT1 + WT2; } }//梁体顶宽
        /// <summary>
        /// Overhang past the bottom corner on each side, 1200 − 1000/2 = 700 with defaults. The
        /// setter keeps WD and rewrites WT1 or WT2 instead.
        /// </summary>
        internal double XuanBiLeft { get { return WT1 - WD * 0.5; } set { WT1 = value + WD * 0.5; } }
        internal double XuanBiRight { get { return WT2 - WD * 0.5; } set { WT2 = value + WD * 0.5; } }

        internal double CDX = 0;//测点位置横坐标
        internal double CDY = 0;//测点位置纵坐标

        /// <summary>
        /// 梁高
        /// </summary>
        internal double BeamH { get { return this.H; } }
        /// <summary>
        /// 梁体折线横坐标
        /// </summary>
        internal double BeamZX
        {
            get
            {
                // Returns a constant 250, whatever the fields hold.
                return 250;
            }
        }
        internal double BeamSideXBW
        {
            get
            {
                // Only Left selects WT1; both Mid and Right return WT2.
                if (type == BeamLocate.Left)
                    return WT1;
                else
                    return WT2;
            }

        }
        /// <summary>
        /// Chooses which side lines Draw adds: Left gives only the right-hand pair, Right only the
        /// left-hand pair, and Mid both.
        /// </summary>
        internal enum BeamLocate
        {
            Left = 0,
            Mid = 1,
            Right = 2
        }
        internal BeamLocate type = BeamLocate.Mid;
        internal Point3d DeckPoint = new Point3d();
        #endregion
        public override void Draw(DatabaseToAcad block)
        {
            List<Point3d> pList = new List<Point3d>();
            pList.SetArray(14);
            // Top centre. Crossfall iT makes the top edge drop to the left and rise to the right:
            // with defaults pList[2] is 1200 left and 18 lower, and pList[3] is 1200 right and 18
            // higher.
            pList[0] = new Point3d(DeckPoint.X, DeckPoint.Y + this.H, 0);
            pList[1] = new Point3d(pList[0].X, pList[0].Y - this.H, 0);
            pList[2] = new Point3d(pList[0].X - WT1, pList[0].Y - WT1 * iT, 0);
            pList[3] = new Point3d(pList[0].X + WT2, pList[0].Y + WT2 * iT, 0);
            pList[4] = new Point3d(pList[2].X, pList[2].Y - HT, 0);
            pList[5] = new Point3d(pList[3].X, pList[3].Y - HT, 0);
            pList[6] = new Point3d(pList[0].X - WD * 0.5, pList[0].Y - this.H, 0);
            pList[7] = new Point3d(pList[0].X + WD * 0.5, pList[0].Y - this.H, 0);

            // Outer web faces run from the bottom corners (±500 with defaults) up H with an
            // outward shift of H/4 (400), so they cross the slab and haunch lines.
            Line L1 = new Line(pList[6], new Point3d(pList[6].X - this.H * 0.25, pList[6].Y + this.H, 0));
            Line L2 = new Line(pList[7], new Point3d(pList[7].X + this.H * 0.25, pList[7].Y + this.H, 0));
            // Haunch line: the slab underside lowered by JYY, keeping the crossfall.
            Line LG = new Line(pList[4] - Vector3d.YAxis * JYY, pList[5] - Vector3d.YAxis * JYY);

            // Webs meet the slab underside at 8 and 9 and the haunch line at 10 and 11; points 12
            // and 13 step JYX further out along the crossfall to end each haunch.
            pList[8] = AcadAssist.GetIntersectionPoint(L1, new Line(pList[4], pList[5]));
            pList[9] = AcadAssist.GetIntersectionPoint(L2, new Line(pList[4], pList[5]));
            pList[10] = AcadAssist.GetIntersectionPoint(L1, LG);
            pList[11] = AcadAssist.GetIntersectionPoint(L2, LG);
            pList[12] = new Point3d(pList[8].X - JYX, pList[8].Y - JYX * iT, 0);
            pList[13] = new Point3d(pList[9].X + JYX, pList[9].Y + JYX * iT, 0);


            List<Point3d> pListw = new List<Point3d>();
            pListw.SetArray(8);
            // Inner bottom corners sit HD above the base and WFb inward, then move back out by
            // HD/4 so they lie on the battered inner web face.
            pListw[0] = new Point3d(pList[6].X + WFb - HD * 0.25, pList[6].Y + HD, 0);
            pListw[1] = new Point3d(pList[7].X - WFb + HD * 0.25, pList[7].Y + HD, 0);

            Line LW1 = new Line(L1.StartPoint + Vector3d.XAxis * WFb, L1.EndPoint + Vector3d.XAxis * WFb);
            Line LW2 = new Line(L2.StartPoint - Vector3d.XAxis * WFb, L2.EndPoint - Vector3d.XAxis * WFb);

            pListw[2] = AcadAssist.GetIntersectionPoint(LW1, new Line(pList[4], pList[5]));
            pListw[3] = AcadAssist.GetIntersectionPoint(LW2, new Line(pList[4], pList[5]));
            pListw[4] = AcadAssist.GetIntersectionPoint(LW1, LG);
            pListw[5] = AcadAssist.GetIntersectionPoint(LW2, LG);

            // Distance from the centre to where each inner web face crosses the haunch line, less
            // CTX. The inner top corners go there, on a line HT below the top edge with the same
            // crossfall.
            double Mm = Math.Abs(pListw[4].X - pList[0].X) - CTX;
            double Nm = Math.Abs(pListw[5].X - pList[0].X) - CTX;

            pListw[6] = new Point3d(pList[0].X - Mm, pList[0].Y - Mm * iT - HT, 0);
            pListw[7] = new Point3d(pList[0].X + Nm, pList[0].Y + Nm * iT - HT, 0);

            Polyline pl1 = new Polyline();
            // The outer outline runs across the top, round the right cantilever, haunch and web,
            // along the base, and up the left side; repeating pList[2] as the last vertex closes
            // it.
            pl1.AddVertexAt(0, new Point2d(pList[2].X, pList[2].Y), 0, 0, 0);
            pl1.AddVertexAt(1, new Point2d(pList[3].X, pList[3].Y), 0, 0, 0);
            pl1.AddVertexAt(2, new Point2d(pList[5].X, pList[5].Y), 0, 0, 0);
            pl1.AddVertexAt(3, new Point2d(pList[13].X, pList[13].Y), 0, 0, 0);
            pl1.AddVertexAt(4, new Point2d(pList[11].X, pList[11].Y), 0, 0, 0);
            pl1.AddVertexAt(5, new Point2d(pList[7].X, pList[7].Y), 0, 0, 0);
            pl1.AddVertexAt(6, new Point2d(pList[6].X, pList[6].Y), 0, 0, 0);
            pl1.AddVertexAt(7, new Point2d(pList[10].X, pList[10].Y), 0, 0, 0);
            pl1.AddVertexAt(8, new Point2d(pList[12].X, pList[12].Y), 0, 0, 0);
            pl1.AddVertexAt(9, new Point2d(pList[4].X, pList[4].Y), 0, 0, 0);
            pl1.AddVertexAt(10, new Point2d(pList[2].X, pList[2].Y), 0, 0, 0);

            Polyline pl2 = new Polyline();
            // Inner cell: top edge, then down the right inner web face, across the bottom slab,
            // and up the left face, closed by repeating pListw[6].
            pl2.AddVertexAt(0, new Point2d(pListw[6].X, pListw[6].Y), 0, 0, 0);
            pl2.AddVertexAt(1, new Point2d(pListw[7].X, pListw[7].Y), 0, 0, 0);
            pl2.AddVertexAt(2, new Point2d(pListw[5].X, pListw[5].Y), 0, 0, 0);
            pl2.AddVertexAt(3, new Point2d(pListw[1].X, pListw[1].Y), 0, 0, 0);
            pl2.AddVertexAt(4, new Point2d(pListw[0].X, pListw[0].Y), 0, 0, 0);
            pl2.AddVertexAt(5, new Point2d(pListw[4].X, pListw[4].Y), 0, 0, 0);
            pl2.AddVertexAt(6, new Point2d(pListw[6].X, pListw[6].Y), 0, 0, 0);

            block.AddPolyline(pl1, CommonLayer.gz1layer);
            block.AddPolyline(pl2, CommonLayer.gz1layer);

            List<Point3d> pListg = new List<Point3d>();
            pListg.SetArray(4);
            // Line HGB below the top edge and parallel to it: pListg[0] and [2] are its ends under
            // the tips, and [1] and [3] are where it meets each outer web.
            Line Lg = new Line(pList[2] - Vector3d.YAxis * HGB, pList[3] - Vector3d.YAxis * HGB);
            pListg[0] = new Point3d(pList[2].X, pList[2].Y - HGB, 0);
            pListg[1] = AcadAssist.GetIntersectionPoint(L1, Lg);
            pListg[2] = new Point3d(pList[3].X, pList[3].Y - HGB, 0);
            pListg[3] = AcadAssist.GetIntersectionPoint(L2, Lg);

            // The right-side pair runs straight down from the right tip's underside to HGB below
            // the top, then across to the web.
            if (type == BeamLocate.Left || type == BeamLocate.Mid)
            {
                block.AddLine(pList[5], pListg[2], CommonLayer.gz1layer);
                block.AddLine(pListg[2], pListg[3], CommonLayer.gz1layer);
            }
            if (type == BeamLocate.Right || type == BeamLocate.Mid)
            {
                block.AddLine(pList[4], pListg[0], CommonLayer.gz1layer);
                block.AddLine(pListg[0], pListg[1], CommonLayer.gz1layer);
            }
        }
    }
}
