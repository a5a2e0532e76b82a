/*
 * Draws one hollow-slab beam cross-section into an AutoCAD block through the DatabaseToAcad passed
 * to Draw. SetShangHaiKXBLenth and SetJiaoTongKXBLenth fill the section fields from a span length
 * using fixed bands, and set isRect, which chooses between one chamfered rectangular core and
 * round-ended cores. Draw reads those fields with type, DeckPoint and the cantilever values LT,
 * HT1 and HT2, then computes outline points into reused lists and emits lines, arcs and polylines
 * on one layer. A setter must run before Draw for its values to appear; otherwise Draw uses the
 * field initialisers.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{

    internal class BeamSHKXBBlock : GARMERIO.BaseBlock
    {
        /// <summary>
        /// Default section values that Draw uses until a setter overwrites them. L only selects a
        /// band inside the setters and is never read by Draw.
        /// </summary>
        internal double L = 10000;
        internal double W = 990;
        internal double H = 520;
        internal double H1 = 80;
        internal double H2 = 80;
        internal double W1 = 100;
        internal double W2 = 70;
        internal double ZZW = 750;
        internal double JFH1 = 20;
        internal double JFH2 = 70;
        internal double JFH3 = 90;
        internal double JFS1 = 60;
        internal double JFS2 = 30;
        internal double JFS3 = 60;
        /// <summary>
        /// Defaults to false, so Draw builds round-ended cores unless SetJiaoTongKXBLenth has set
        /// it.
        /// </summary>
        bool isRect;
        /// <summary>
        /// Reference point for the section: its bottom edge lies at DeckPoint.Y, and the
        /// rectangular core is centred horizontally on DeckPoint.X.
        /// </summary>
        internal Point3d DeckPoint = new Point3d();
        /// <summary>
        /// Refilled by every Draw call; indexes 0 to 9 are written, so the list must hold at least
        /// ten entries after SetArray.
        /// </summary>
        internal List<Point3d> dmPoints = new List<Point3d>();
        internal List<Point3d> xblPoints = new List<Point3d>();
        internal List<Point3d> xbrPoints = new List<Point3d>();
        /// <summary>
        /// LT is how far the cantilever reaches past the web on an edge beam, and TopWidth and
        /// BeamSideXBW also add it in. HT1 and HT2 are the cantilever depths at its tip and at its
        /// root.
        /// </summary>
        internal double LT = 400;
        internal double HT1 = 200;
        internal double HT2 = 300;
        internal enum BeamLocate
        {
            Left,
            Mid,
            Right
        }
        /// <summary>
        /// Chooses which sides get joint lines and which side gets a cantilever in Draw. It also
        /// decides whether LT counts in TopWidth, SetTopWidth and the XuanBi properties.
        /// </summary>
        internal BeamLocate type = BeamLocate.Mid;
        //设置上海空心板截面参数
        internal void SetShangHaiKXBLenth(double LL)
        {
            JFH1 = 20;
            JFH2 = 70;
            JFH3 = 90;
            JFS1 = 60;
            JFS2 = 30;
            JFS3 = 30;
            this.isRect = false;

            W = 1000;
            ZZW = 750;
            W1 = 100;
            W2 = 70;

            L = LL;
            // Bands are tested in order and the first match wins. For example, LL = 12000 fails L
            // <= 10000 and meets L <= 13000, which gives H1 = 180, H2 = 80 and H = 620.
            if (L <= 10000)
            {
                H1 = 80;
                H2 = 80;
                H = 520;
            }
            else if (L <= 13000)
            {
                H1 = 180;
                H2 = 80;
                H = 620;
            }
            else if (L <= 16000)
            {
                H1 = 80;
                H2 = 90;
                H = 620;
            }
            else if (L <= 18000)
            {
                H1 = 80;
                H2 = 90;
                H = 620;
            }
            else if (L <= 20000)
            {
                H1 = 120;
                H2 = 130;
                H = 900;
            }
            else if (L <= 22000)
            {
                H1 = 120;
                H2 = 130;
                H = 900;
            }
            else
            {
                H1 = 120;
                H2 = 130;
                H = 900;
            }
        }
        //设置交通部空心板截面参数
        internal void SetJiaoTongKXBLenth(double LL)
        {
            this.isRect = true;
            L = LL;
            W = 1250;
            W2 = 0;
            ZZW = 750;
            if (L <= 10000)
            {
                H1 = 120;
                H2 = 120;
                H = 600;
                W1 = 240;
            }
            else if (L <= 13000)
            {
                H1 = 120;
                H2 = 120;
                H = 700;
                W1 = 320;
            }
            else if (L <= 16000)
            {
                H1 = 120;
                H2 = 120;
                H = 800;
                W1 = 240;
            }
            else if (L <= 20000)
            {
                H1 = 120;
                H2 = 120;
                H = 950;
                W1 = 320;
            }
            else
            {
                H1 = 120;
                H2 = 120;
                H = 950;
                W1 = 320;
            }
            JFH1 = 50;
            JFH3 = 80;
            // The joint heights must add up to H minus 120, so the joint starts 120 above the
            // bottom in Draw. For LL = 10000, H = 600 and JFH2 = 600 - 50 - 80 - 120 = 350.
            JFH2 = H - JFH1 - JFH3 - 120;
            JFS1 = 80;
            JFS2 = 50;
            JFS3 = 100;
            W1 = 220;
        }
        /// <summary>
        /// 设置顶面宽度
        /// </summary>
        internal void SetTopWidth(double value)
        {
            if (type == BeamLocate.Mid)
            {
                W = value;

            }
            else
            {
                // On an edge beam the given width includes the cantilever, so only the part
                // without LT is stored in W. TopWidth adds LT back, so the two stay in step while
                // LT is unchanged.
                var w = value - this.LT;
                W = w;
            }



        }
        /// <summary>
        /// 获取顶面宽度
        /// </summary>
        internal double TopWidth
        {
            get
            {
                // Example: for a Left beam with LT = 400, SetTopWidth(1400) stores W = 1000, and
                // this returns 1400 again.
                return W + (type == BeamLocate.Mid ? 0 : this.LT);
            }


        }
        /// <summary>
        /// 获取或设置左悬臂
        /// </summary>
        internal double XuanBiLeft
        {
            get
            {
                return type == BeamLocate.Left ? this.LT : 0;
            }
            set
            {
                // On a Mid or Right beam the assignment is silently ignored, and the getter
                // returns 0.
                if (type == BeamLocate.Left)
                    this.LT = value;
            }

        }
        /// <summary>
        /// 获取或设置右悬臂
        /// </summary>
        internal double XuanBiRight
        {
            get
            {
                return type == BeamLocate.Right ? this.LT : 0;
            }
            set
            {
                // Changing LT here also changes TopWidth but leaves W as it is.
                if (type == BeamLocate.Right)
                    this.LT = value;
            }

        }
        /// <summary>
        /// 获取单跨梁（板）的高度
        /// </summary>
        internal double BeamH
        {
            get { return this.H; }


        }
        /// <summary>
        /// 获取单跨梁（板）中缝宽度
        /// </summary>
        internal double BeamZX
        {
            get { return this.ZZW; }


        }
        /// <summary>
        /// 获取单跨梁（板）侧向宽度
        /// </summary>
        internal double BeamSideXBW
        {
            get
            {
                // LT is added for every type, including Mid.
                return this.LT + this.W * 0.5;
            }


        }
        //块中心点为桥面中心点
        public override void Draw(DatabaseToAcad block)
        {
            // The drawn section width is 10 narrower than W. For example, W = 1000 gives an
            // outline 990 wide.
            double w = W - 10;
            //画矩形截面
            CalveFen.Array2.SetArray(dmPoints, 16);
            dmPoints[0] = new Point3d(DeckPoint.X - W / 2, DeckPoint.Y, 0);
            if (type == BeamLocate.Left)
            {
                dmPoints[0] = new Point3d(DeckPoint.X - w / 2, DeckPoint.Y, 0);
            }
            if (type == BeamLocate.Right)
            {
                dmPoints[0] = new Point3d(DeckPoint.X - w / 2, DeckPoint.Y, 0);

            }
            dmPoints[1] = new Point3d(dmPoints[0].X + w, dmPoints[0].Y, 0);
            // Each side starts H - JFH3 - JFH2 - JFH1 above the bottom, so points 8 and 9 end
            // exactly at the top (DeckPoint.Y + H). For the setter values JFH1 + JFH2 + JFH3 = 180
            // and H = 520, the joint rises from 340.
            dmPoints[2] = new Point3d(dmPoints[0].X, dmPoints[0].Y + H - JFH3 - JFH2 - JFH1, 0);
            dmPoints[3] = new Point3d(dmPoints[1].X, dmPoints[1].Y + H - JFH3 - JFH2 - JFH1, 0);
            dmPoints[4] = new Point3d(dmPoints[2].X + JFS1, dmPoints[2].Y + JFH3, 0);
            dmPoints[5] = new Point3d(dmPoints[3].X - JFS1, dmPoints[2].Y + JFH3, 0);
            dmPoints[6] = new Point3d(dmPoints[2].X + JFS2, dmPoints[2].Y + JFH3 + JFH2, 0);
            dmPoints[7] = new Point3d(dmPoints[3].X - JFS2, dmPoints[2].Y + JFH3 + JFH2, 0);
            dmPoints[8] = new Point3d(dmPoints[2].X + JFS3, dmPoints[2].Y + JFH3 + JFH2 + JFH1, 0);
            dmPoints[9] = new Point3d(dmPoints[3].X - JFS3, dmPoints[2].Y + JFH3 + JFH2 + JFH1, 0);
            // A Left beam skips its left joint outline, because the cantilever outline drawn below
            // takes its place. A Right beam likewise skips its right joint outline.
            if (type != BeamLocate.Left)
            {
                block.AddLine(dmPoints[0], dmPoints[2], CommonLayer.gz1layer);
                block.AddLine(dmPoints[2], dmPoints[4], CommonLayer.gz1layer);
                block.AddLine(dmPoints[4], dmPoints[6], CommonLayer.gz1layer);
                block.AddLine(dmPoints[6], dmPoints[8], CommonLayer.gz1layer);
            }
            if (type != BeamLocate.Right)
            {
                block.AddLine(dmPoints[1], dmPoints[3], CommonLayer.gz1layer);
                block.AddLine(dmPoints[3], dmPoints[5], CommonLayer.gz1layer);
                block.AddLine(dmPoints[5], dmPoints[7], CommonLayer.gz1layer);
                block.AddLine(dmPoints[7], dmPoints[9], CommonLayer.gz1layer);
            }


            // The bottom line and the top line close the section for every type.
            block.AddLine(dmPoints[0], dmPoints[1], CommonLayer.gz1layer);

            block.AddLine(dmPoints[8], dmPoints[9], CommonLayer.gz1layer);
            //悬臂
            CalveFen.Array2.SetArray(xblPoints, 4);
            CalveFen.Array2.SetArray(xbrPoints, 4);
            xblPoints[0] = dmPoints[8];
            // dmPoints[8] is JFS3 in from the left web, so stepping back JFS3 + LT puts the tip LT
            // beyond the web at deck level. The tip then drops HT1, and the underside meets the
            // web HT2 below the top.
            xblPoints[1] = new Point3d(xblPoints[0].X - JFS3 - LT, xblPoints[0].Y, 0);
            xblPoints[2] = new Point3d(xblPoints[1].X, xblPoints[1].Y - HT1, 0);
            xblPoints[3] = new Point3d(dmPoints[0].X, dmPoints[0].Y + H - HT2, 0);
            xbrPoints[0] = dmPoints[9];
            xbrPoints[1] = new Point3d(xbrPoints[0].X + JFS3 + LT, dmPoints[9].Y, 0);
            xbrPoints[2] = new Point3d(xbrPoints[1].X, xbrPoints[1].Y - HT1, 0);
            xbrPoints[3] = new Point3d(dmPoints[1].X, dmPoints[1].Y + H - HT2, 0);
            if (type == BeamLocate.Left)
            {
                block.AddLine(xblPoints[0], dmPoints[8], CommonLayer.gz1layer);
                block.AddLine(xblPoints[0], xblPoints[1], CommonLayer.gz1layer);
                block.AddLine(xblPoints[1], xblPoints[2], CommonLayer.gz1layer);
                block.AddLine(xblPoints[2], xblPoints[3], CommonLayer.gz1layer);
                block.AddLine(xblPoints[3], dmPoints[0], CommonLayer.gz1layer);
            }
            if (type == BeamLocate.Right)
            {
                block.AddLine(xbrPoints[0], dmPoints[9], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[0], xbrPoints[1], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[1], xbrPoints[2], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[2], xbrPoints[3], CommonLayer.gz1layer);
                block.AddLine(xbrPoints[3], dmPoints[1], CommonLayer.gz1layer);

            }

            // Example with SetJiaoTongKXBLenth(10000): w = 1240 and W1 = 220 give a core width of
            // 800. H = 600 and H1 = H2 = 120 give a core height of 360.
            if (isRect == true)
            {
                double siderR = 150;
                double bottomR = 120;
                double topR = 80;
                double midH = H - H1 - H2;
                double midW = w - W1 * 2;
                List<Point3d> list = new List<Point3d>();
                CalveFen.Array2.Resize(ref list, 9);
                Point3d center = new Point3d(DeckPoint.X, DeckPoint.Y + H * 0.5, 0);
                // The nine points close on themselves, since point 8 repeats point 0. Top corners
                // are cut siderR across and topR down, and bottom corners are cut bottomR across
                // and topR up.
                list[0] = new Point3d(center.X - midW * 0.5 + siderR, center.Y + midH * 0.5, 0);
                list[1] = new Point3d(center.X + midW * 0.5 - siderR, center.Y + midH * 0.5, 0);
                list[2] = new Point3d(center.X + midW * 0.5, center.Y + midH * 0.5 - topR, 0);
                list[3] = new Point3d(center.X + midW * 0.5, center.Y - midH * 0.5 + topR, 0);
                list[4] = new Point3d(center.X + midW * 0.5 - bottomR, center.Y - midH * 0.5, 0);
                list[5] = new Point3d(center.X - midW * 0.5 + bottomR, center.Y - midH * 0.5, 0);
                list[6] = new Point3d(center.X - midW * 0.5, center.Y - midH * 0.5 + topR, 0);
                list[7] = new Point3d(center.X - midW * 0.5, center.Y + midH * 0.5 - topR, 0);
                list[8] = new Point3d(center.X - midW * 0.5 + siderR, center.Y + midH * 0.5, 0);
                block.AddPolyline(list, CommonLayer.gz1layer);
            }
            else
            {

                if (this.W2 == 0)
                {
                    // This is a single circular core of diameter midW. The upper half-circle is
                    // centred H1 + midW/2 below the top, the lower one H2 + midW/2 above the base,
                    // and straight sides join them.
                    double midW = w - W1 * 2;
                    var midH = H - H1 - midW * 0.5;
                    var midY = H2 + midW * 0.5;
                    Point3d pt0 = new Point3d(dmPoints[0].X + w * 0.5, DeckPoint.Y + midH, 0);
                    // The arc from 0 to PI is the upper half and starts on the right. The arc from
                    // PI to 2*PI is the lower half and starts on the left. That is why the joining
                    // lines pair start with end points.
                    Arc arc0 = new Arc(pt0, midW * 0.5, 0, Math.PI);
                    Point3d pt1 = new Point3d(dmPoints[0].X + w * 0.5, DeckPoint.Y + midY, 0);
                    Arc arc1 = new Arc(pt1, midW * 0.5, Math.PI, 2 * Math.PI);
                    block.AddCurve(arc0, CommonLayer.gz1layer);
                    block.AddCurve(arc1, CommonLayer.gz1layer);
                    block.AddLine(arc0.StartPoint, arc1.EndPoint, CommonLayer.gz1layer);
                    block.AddLine(arc0.EndPoint, arc1.StartPoint, CommonLayer.gz1layer);

                }
                else
                {
                    // Two cores share the width left after both webs and the middle web W2, with 5
                    // more taken out on a Mid beam. With the ShangHai values (w = 990, W1 = 100,
                    // W2 = 70), a Mid beam gets (990 - 200 - 70 - 5) / 2 = 357.5 and an edge beam
                    // gets 360.
                    double midW = (w - W1 * 2 - W2 - (type != BeamLocate.Mid ? 0 : 5)) * 0.5;
                    var midH = H - H1 - midW * 0.5;
                    var midY = H2 + midW * 0.5;
                    // The cores sit W1 in from each outer edge, so the gap between them equals W2,
                    // or W2 + 5 on a Mid beam.
                    Point3d pt0 = new Point3d(dmPoints[0].X + W1 + midW * 0.5, DeckPoint.Y + midH, 0);
                    Arc arc0 = new Arc(pt0, midW * 0.5, 0, Math.PI);
                    Point3d pt1 = new Point3d(dmPoints[0].X + W1 + midW * 0.5, DeckPoint.Y + midY, 0);
                    Arc arc1 = new Arc(pt1, midW * 0.5, Math.PI, 2 * Math.PI);
                    Point3d pt2 = new Point3d(dmPoints[0].X + w - W1 - midW * 0.5, DeckPoint.Y + midH, 0);
                    Arc arc2 = new Arc(pt2, midW * 0.5, 0, Math.PI);
                    Point3d pt3 = new Point3d(dmPoints[0].X + w - W1 - midW * 0.5, DeckPoint.Y + midY, 0);
                    Arc arc3 = new Arc(pt3, midW * 0.5, Math.PI, 2 * Math.PI);
                    block.AddCurve(arc0, CommonLayer.gz1layer);
                    block.AddCurve(arc1, CommonLayer.gz1layer);
                    block.AddCurve(arc2, CommonLayer.gz1layer);
                    block.AddCurve(arc3, CommonLayer.gz1layer);
                    // Each pair of lines joins the right ends and the left ends of a core's upper
                    // and lower arcs into one closed outline. For H = 520, H1 = H2 = 80 and midW =
                    // 357.5, the arc centres are 261.25 and 258.75 above the base, so the straight
                    // sides are 2.5 long.
                    block.AddLine(arc0.StartPoint, arc1.EndPoint, CommonLayer.gz1layer);
                    block.AddLine(arc0.EndPoint, arc1.StartPoint, CommonLayer.gz1layer);
                    block.AddLine(arc2.StartPoint, arc3.EndPoint, CommonLayer.gz1layer);
                    block.AddLine(arc2.EndPoint, arc3.StartPoint, CommonLayer.gz1layer);
                }
            }
        }
    }
}
