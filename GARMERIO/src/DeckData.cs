/*
 * Models a bridge deck cross-section as two parallel lists of segment names and widths, read from
 * left to right, and turns them into drawable structure items and material quantities. AutoUpdata
 * finds the reference entry to split the total width into DL and DR. It then walks the segments to
 * build DeckPave, DeckRoad and railing items positioned by GetSlopPoint, and afterwards adjusts
 * railing visibility, slopes and curb heights so that adjoining pavement blocks meet. Draw writes
 * a dimensioned layout strip, then has each item draw into a separate block that is shifted down
 * and merged. GetMeterial reads the same lists for paving, waterproofing and railing amounts.
 * deckItems is derived state, so AutoUpdata must run again after the lists, slopes or thicknesses
 * change and before Draw.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using CalveFen;

namespace GARMERIO
{
    /// <summary>
    /// Both the constructor and Clone end by calling AutoUpdata, so an instance made either way
    /// starts with deckItems built from its lists.
    /// </summary>
    class DeckData : BaseBlock
    {
        /// <summary>
        /// Base for one drawable piece of the section, spanning StartPoint to EndPoint in the
        /// deck's coordinates; the base Draw emits nothing.
        /// </summary>
        internal class DeckItem : ICloneable
        {
            public virtual void Draw(DatabaseToAcad block)
            {
            }
            #region ICloneable 成员

            public object Clone()
            {
                // Shallow copy; the fields here are strings and Point3d structs, so the copy
                // shares no mutable state with its source.
                return this.MemberwiseClone();
            }

            #endregion
            /// <summary>
            /// AutoUpdata sets this to the exact segment string, and its later passes compare it
            /// against deckPreDefine entries and literals to pick items out.
            /// </summary>
            internal string Name = "桥面结构内容";
            internal Point3d StartPoint;
            internal Point3d EndPoint;
        }

        /// <summary>
        /// Railing item that draws one PuTongLanGan1 centred on its span; AutoUpdata clears isDraw
        /// when a neighbouring DeckPave already draws this railing.
        /// </summary>
        internal class DeckPuTongLG : DeckItem
        {
            internal bool isDraw = true; //一般开始的栏杆不进行绘制

            public override void Draw(DatabaseToAcad block)
            {
                if (isDraw)
                {
                    PuTongLanGan1 lg = new PuTongLanGan1();
                    // Only the span midpoint is passed, so the railing's drawing does not depend
                    // on the span width.
                    lg.DrawLM(block, AcadAssist.Mid(this.StartPoint, EndPoint));
                }
            }
        }

        /// <summary>
        /// Barrier item whose anchor and side depend on type: EndPoint with isLeft true for 0,
        /// StartPoint with isLeft false for 1, otherwise the span midpoint with isLeft left at its
        /// default.
        /// </summary>
        internal class DeckFangZhuangLG : DeckItem
        {
            internal int type = 0; //0左，1右，2中间

            #region ICloneable 成员

            public object Clone()
            {
                return this.MemberwiseClone();
            }

            #endregion

            public override void Draw(DatabaseToAcad block)
            {
                // Any value other than 0 or 1 falls through to the midpoint case.
                if (type == 0)
                {
                    FangZhuangLanGan lg = new FangZhuangLanGan();
                    lg.isLeft = true;
                    lg.DrawLM(block, this.EndPoint);
                }
                else if (type == 1)
                {
                    FangZhuangLanGan lg = new FangZhuangLanGan();
                    lg.isLeft = false;
                    lg.DrawLM(block, this.StartPoint);
                }
                else
                {
                    FangZhuangLanGan lg = new FangZhuangLanGan();
                    lg.DrawLM(block, AcadAssist.Mid(this.StartPoint, EndPoint));
                }
            }
        }

        /// <summary>
        /// Roadway item: two pavement top lines and an optional leader label, with thicknesses and
        /// names copied in from DeckData by AutoUpdata.
        /// </summary>
        internal class DeckRoad : DeckItem
        {
            internal string BeamName = "XXX梁";
            internal string PaveDnName = "C30砼铺装";
            internal double PaveDnH = 90;
            internal string PaveUpName = "沥青";
            internal double PaveUpH = 100;
            internal bool isDrawFlag = true;
           
            #region ICloneable 成员

            public object Clone()
            {
                return this.MemberwiseClone();
            }

            #endregion

            public override void Draw(DatabaseToAcad block)
            {
                // Top of the lower layer, offset PaveDnH straight up in Y from the span; both ends
                // shift by the same amount, so the line keeps the span's cross slope.
                block.AddLine(this.StartPoint + this.PaveDnH * Vector3d.YAxis, this.EndPoint + this.PaveDnH * Vector3d.YAxis, CommonLayer.gz1layer);
                // Top of the upper layer at PaveDnH + PaveUpH. With the deck defaults of 80 + 80
                // it lies 160 above the span, the same value as PaveHsum, by which DeckData.Draw
                // shifts the section.
                block.AddLine(this.StartPoint + (this.PaveDnH + this.PaveUpH) * Vector3d.YAxis, this.EndPoint + (this.PaveDnH + this.PaveUpH) * Vector3d.YAxis, CommonLayer.gz1layer);

                if (isDrawFlag)
                {
                    // The leader is anchored 200 below the span midpoint. The four labels give the
                    // beam, the lower layer, a fixed waterproof layer and the upper layer, each
                    // paired with the xcoordinates value at the same index.
                    Point3d flagPoint = AcadAssist.Mid(this.StartPoint, this.EndPoint) - 200 * Vector3d.YAxis;
                    double[] xcoordinates = { 200, PaveDnH * 0.5, PaveUpH * 0.5, 800 };
                    // Thickness labels are built by concatenation; a thickness of 80 gives "80mm"
                    // followed by the layer name.
                    string[] strtexts = { BeamName, PaveDnH + "mm" + PaveDnName, "1mm防水层", PaveUpH + "mm" + PaveUpName };
                    // Z is forced to 0 so the flag lies in the drawing plane whatever Z the span
                    // points carry.
                    block.AddFlagText(new Point3d(flagPoint.X, flagPoint.Y, 0), xcoordinates, strtexts);
                }
            }
        }

        /// <summary>
        /// Pavement block with raised edges: a base line, a stepped left curb of height H1 and
        /// width W1, a mirrored right curb of height H2 and width W2, layered paving panels between
        /// them, optional railings on the curbs and an optional layer label.
        /// </summary>
        internal class DeckPave : DeckItem
        {
            /// <summary>
            /// Wb is the width of the ledge each curb steps down to, and it is part of the paved
            /// width.
            /// </summary>
            internal double H1 = 300, H2 = 300, W1 = 200, W2 = 200, Wb = 50;
            internal string PaveDnName = "C30砼铺装";
            internal double PaveDnH = 90;
            /// <summary>
            /// Paving layer thicknesses from top to bottom, labelled ps1, ps2 and ps3. pv sums them
            /// (150 by default); each curb steps down by pv to its ledge, and the panels fill that
            /// depth from curb-top level.
            /// </summary>
            internal double pv1 = 40, pv2 = 30, pv3 = 80;
            internal string ps1 = "人行道砖", ps2 = "砂浆", ps3 = "人行道板";
            internal double pv { get { return pv1 + pv2 + pv3; } }
            /// <summary>
            /// it is the cross slope of the paving surface and itx the slope of the base;
            /// AutoUpdata overwrites both for each block.
            /// </summary>
            internal double it = -0.015, itx = -0.015;
            internal bool IsLeftLanGan, IsRightLanGan;
            internal bool isDrawFlag=true;
            #region ICloneable 成员

            public object Clone()
            {
                return this.MemberwiseClone();
            }

            #endregion

            /// <summary>
            /// Horizontal width only; Y is ignored, so a sloped span still gives its plan width.
            /// </summary>
            internal double W { get { return Math.Abs(EndPoint.X - StartPoint.X); } }
            /// <summary>
            /// 设置左侧梯末高度，这样右侧高度会发生变化
            /// </summary>
            /// <param name="H"></param>
            internal void SetH1(double H)
            {
                // Sets the left curb height and derives H2 from it by subtracting the base rise
                // itx * W and adding the surface rise it * centerW. Example: W 2250, W1 250, W2
                // 200, itx 0.015, it -0.015 and H 240 give centerW 1800 and H2 = 240 - 33.75 - 27
                // = 179.25.
                H1 = H;
                double centerW = W - W1 - W2;
                H2 = H1 - itx * W + it * centerW;
            }
            internal void SetH2(double H)
            {
                // Inverse of SetH1: it fixes the right curb and solves the same relation for H1,
                // so with the numbers above SetH2(179.25) gives back H1 = 240.
                H2 = H;
                double centerW = W - W1 - W2;
                H1 = H2 + itx * W - it * centerW;
            }

            public override void Draw(DatabaseToAcad block)
            {
                // Width of the strip drawn at each paving joint, centred on the joint.
                double L1 = 200;
                //铺装底面

                block.AddLine(this.StartPoint + this.PaveDnH * Vector3d.YAxis, this.EndPoint + this.PaveDnH * Vector3d.YAxis, CommonLayer.gz1layer);


                // pts holds the outline, TheLMPts four corners per joint strip and ps eight
                // corners per paving panel.
                List<Point3d> pts = new List<Point3d>();
                List<Point3d> TheLMPts = new List<Point3d>();
                List<Point3d> ps = new List<Point3d>();
                // The indexed writes below need pts to already hold twelve entries, which
                // Array2.SetArray provides.
                Array2.SetArray(pts, 12);
                // pts[0] and pts[1] are the span ends lifted by PaveDnH and form the base of this
                // block.
                pts[0] = new Point3d(StartPoint.X, StartPoint.Y + PaveDnH, 0);
                pts[1] = new Point3d(EndPoint.X, EndPoint.Y + PaveDnH, 0);

                // Left curb: up H1 to pts[2], inward W1 - Wb to pts[3], down pv to the ledge at
                // pts[4], inward Wb to pts[5], then down to pts[6] on the base, which is W1 from
                // the start and lifted by W1 * itx to follow the base slope.
                pts[2] = new Point3d(pts[0].X, pts[0].Y + H1, 0);
                pts[3] = new Point3d(pts[2].X + W1 - Wb, pts[2].Y, 0);
                pts[4] = new Point3d(pts[3].X, pts[3].Y - pv, 0);
                pts[5] = new Point3d(pts[4].X + Wb, pts[4].Y, 0);
                pts[6] = new Point3d(pts[0].X + W1, pts[0].Y + W1 * itx, 0);

                // The right curb mirrors the left with H2 and W2, stepping toward smaller X;
                // pts[11] is lowered by W2 * itx because it is measured back from the right end.
                pts[7] = new Point3d(pts[1].X, pts[1].Y + H2, 0);
                pts[8] = new Point3d(pts[7].X - W2 + Wb, pts[7].Y, 0);
                pts[9] = new Point3d(pts[8].X, pts[8].Y - pv, 0);
                pts[10] = new Point3d(pts[9].X - Wb, pts[9].Y, 0);
                pts[11] = new Point3d(pts[1].X - W2, pts[1].Y - W2 * itx, 0);

                // Each curb is five segments running from its base end, over the top and ledge,
                // down to its inner foot on the base.
                block.AddLine(pts[0], pts[2], CommonLayer.gz1layer);
                block.AddLine(pts[2], pts[3], CommonLayer.gz1layer);
                block.AddLine(pts[3], pts[4], CommonLayer.gz1layer);
                block.AddLine(pts[4], pts[5], CommonLayer.gz1layer);
                block.AddLine(pts[5], pts[6], CommonLayer.gz1layer);

                block.AddLine(pts[1], pts[7], CommonLayer.gz1layer);
                block.AddLine(pts[7], pts[8], CommonLayer.gz1layer);
                block.AddLine(pts[8], pts[9], CommonLayer.gz1layer);
                block.AddLine(pts[9], pts[10], CommonLayer.gz1layer);
                block.AddLine(pts[10], pts[11], CommonLayer.gz1layer);

                //约束，分缝缝数量
                int n = Math.Max(0, Convert.ToInt32((W - W1 - W2 + Wb * 2) / 1e3) - 1);
                // The paved width LL = W - W1 - W2 + 2Wb is split into n + 1 equal panels with n
                // joints. n is LL in thousands rounded by Convert.ToInt32, where halves go to
                // even, minus one and never below 0. Example: W 2250, W1 250, W2 200, Wb 50 give
                // LL 1900, which rounds from 1.9 to 2, so n = 1 and L = 950.
                double LL = W - W1 - W2 + Wb * 2;

                double L = LL / (n + 1);


                // Four points per joint; when n is 0 the list gets no entries and the joint loop
                // is skipped.
                Array2.SetArray(TheLMPts, 4 * n);

                for (int i = 0; i < n; i++)
                {
                    // l is the joint's X offset from pts[0]: the left ledge at W1 - Wb plus i + 1
                    // panels, which is 1150 in the example above. h is the base rise there, and h2
                    // is the height from base to surface, derived from H1 with both slopes, less
                    // pv.
                    double l = W1 - Wb + L + L * i;
                    double h = (W1 - Wb + L + L * i) * itx;
                    double h2 = H1 + l * it - l * itx - pv;

                    // The bottom corners lie on the base, L1 / 2 either side of the joint and
                    // shifted along the base slope; the top corners are level, h2 above the
                    // joint's base point.
                    TheLMPts[i * 4] = new Point3d(pts[0].X + l - L1 * 0.5, pts[0].Y + h - itx * L1 * 0.5, 0);
                    TheLMPts[i * 4 + 1] = new Point3d(pts[0].X + l + L1 * 0.5, pts[0].Y + h + itx * L1 * 0.5, 0);

                    Point3d TheMid = new Point3d(pts[0].X + l, pts[0].Y + h, 0);
                    TheLMPts[i * 4 + 2] = new Point3d(TheMid.X - L1 * 0.5, TheMid.Y + h2, 0);
                    TheLMPts[i * 4 + 3] = new Point3d(TheMid.X + L1 * 0.5, TheMid.Y + h2, 0);

                    // Two sides and a top make an open strip whose bottom is the base line already
                    // drawn.
                    block.AddLine(TheLMPts[i * 4], TheLMPts[i * 4 + 2], CommonLayer.gz1layer);
                    block.AddLine(TheLMPts[i * 4 + 1], TheLMPts[i * 4 + 3], CommonLayer.gz1layer);

                    block.AddLine(TheLMPts[i * 4 + 2], TheLMPts[i * 4 + 3], CommonLayer.gz1layer);
                }

                // Eight points per panel: the four layer boundaries at each end.
                Array2.SetArray(ps, (n + 1) * 8);

                for (int i = 0; i <= n; i++)
                {
                    // Panel i spans l1 to l2 from pts[3], the inner corner of the left curb top,
                    // inset 5 at each end so neighbouring panels leave a 10 gap; its top starts at
                    // curb-top level and follows the slope it.
                    double l1 = L * i;
                    double l2 = l1 + L;

                    ps[i * 8] = new Point3d(pts[3].X + l1 + 5, pts[3].Y + it * (l1 + 5), 0);
                    ps[i * 8 + 1] = new Point3d(pts[3].X + l2 - 5, pts[3].Y + it * (l2 - 5), 0);

                    // Each lower boundary is the one above dropped by pv1, then pv2, then pv3, so
                    // the panel bottom lies pv below its top, matching the ledge depth.
                    ps[i * 8 + 2] = new Point3d(ps[i * 8].X, ps[i * 8].Y - pv1, 0);
                    ps[i * 8 + 3] = new Point3d(ps[i * 8 + 1].X, ps[i * 8 + 1].Y - pv1, 0);

                    ps[i * 8 + 4] = new Point3d(ps[i * 8 + 2].X, ps[i * 8 + 2].Y - pv2, 0);
                    ps[i * 8 + 5] = new Point3d(ps[i * 8 + 3].X, ps[i * 8 + 3].Y - pv2, 0);

                    ps[i * 8 + 6] = new Point3d(ps[i * 8 + 4].X, ps[i * 8 + 4].Y - pv3, 0);
                    ps[i * 8 + 7] = new Point3d(ps[i * 8 + 5].X, ps[i * 8 + 5].Y - pv3, 0);

                    // Four horizontal layer lines plus the two panel ends outline each panel.
                    block.AddLine(ps[i * 8], ps[i * 8 + 1], CommonLayer.gz1layer);
                    block.AddLine(ps[i * 8 + 2], ps[i * 8 + 3], CommonLayer.gz1layer);

                    block.AddLine(ps[i * 8 + 4], ps[i * 8 + 5], CommonLayer.gz1layer);
                    block.AddLine(ps[i * 8 + 6], ps[i * 8 + 7], CommonLayer.gz1layer);

                    block.AddLine(ps[i * 8], ps[i * 8 + 6], CommonLayer.gz1layer);
                    block.AddLine(ps[i * 8 + 1], ps[i * 8 + 7], CommonLayer.gz1layer);
                }

                // Railings are drawn into a separate block at the same scale and then merged,
                // anchored at the midpoint of the left curb top (pts[2]-pts[3]) or the right one
                // (pts[7]-pts[8]).
                if (IsLeftLanGan)
                {
                    var lg = new PuTongLanGan1();
                    DatabaseToAcad block2 = new DatabaseToAcad(block.style.BlockScale);

                    lg.DrawLM(block2, AcadAssist.Mid(pts[2], pts[3]));

                    block.Append(block2);
                }
                if (IsRightLanGan)
                {
                    var lg = new PuTongLanGan1();
                    DatabaseToAcad block2 = new DatabaseToAcad(block.style.BlockScale);

                    lg.DrawLM(block2, AcadAssist.Mid(pts[7], pts[8]));

                    block.Append(block2);
                }

                if (isDrawFlag)
                {
                    //在中央一侧添加内容描述
                    Point3d flagPoint = AcadAssist.Mid(this.StartPoint, this.EndPoint);
                    // The label Y is the base plus the mean curb height, less pv, plus half of
                    // pv3, which is mid-depth of the bottom layer. Example: end Y 0, PaveDnH 80,
                    // H1 = H2 = 240, pv 150 and pv3 80 give 80 + 240 - 150 + 40 = 210.
                    double y1 = PaveDnH + (StartPoint.Y + EndPoint.Y) * 0.5 + (H1 + H2) * 0.5 - pv + pv3 * 0.5;

                    flagPoint = new Point3d(flagPoint.X, y1, 0);

                    // Labels run from the bottom layer up (pv3, pv2, pv1), each paired with the
                    // xcoordinates value at the same index.
                    double[] xcoordinates = { pv3 + pv2 * 0.5, pv2 * 0.5 + pv1, 600 };
                    string[] strtexts = { string.Format("{0}mm{1}", pv3, ps3), string.Format("{0}mm{1}", pv2, ps2), string.Format("{0}mm{1}", pv1, ps1) };
                    block.AddFlagText(flagPoint, xcoordinates, strtexts);
                }
            }
        }

        internal bool fjdUpSide = false;                //非机动车道放在上面
        /// <summary>
        /// AutoUpdata recomputes both; items are placed starting at X = -DL, so X = 0 is the
        /// reference line.
        /// </summary>
        internal double DL = 0, DR = 0;                  //道路中线距离左右道路边缘的距离
        /// <summary>
        /// Passed to GetSlopPoint for every item position; AutoUpdata also uses them as the base
        /// slope of pavement blocks.
        /// </summary>
        internal double itl = 0.015, itr = 0.015;        //左右侧的横坡坡度
        internal double PaveUpH = 80, PaveDnH = 80;      //沥青和混凝土的厚度
        internal string PaveUpName = "沥青混凝土", PaveDnName = "混凝土";
        internal string PaveDnType = "C40";
        internal bool isSeparete = true, isLanGanBaobian = true;

        /// <summary>
        /// deckName and deckWidth are parallel, with entry i being one segment from left to right,
        /// and every method indexes both with the same i, so they must stay the same length.
        /// </summary>
        internal List<string> deckName = new List<string>();
        internal List<Double> deckWidth = new List<double>();
        internal double wLanGanBaobian = 100;
        /// <summary>
        /// AutoUpdata replaces this with its argument and copies it into each DeckRoad label.
        /// </summary>
        internal string curBeamName = "XXX梁";

        /// <summary>
        /// Matched by index: 0 is the reference entry that splits DL from DR; 1, and 2 when
        /// fjdUpSide is false, become DeckRoad; 3, 4, and 2 when fjdUpSide is true, become
        /// DeckPave; 5 and 6 become the two railing items; 0 and 7 produce no item.
        /// </summary>
        internal static string[] deckPreDefine = { "道路设计线", "机动车道", "非机动车道", "人行道", "分隔带", "普通栏杆", "防撞栏杆", "空白内容" };
        /// <summary>
        /// AutoUpdata clears and rebuilds this list in left-to-right order, skipping entries that
        /// yield no item.
        /// </summary>
        internal List<DeckItem> deckItems = new List<DeckItem>();


        public DeckData()
        {
            // The default layout has ten segments totalling 19800, with 9050 left of the reference
            // entry, so AutoUpdata sets DL = 9050 and DR = 10750.
            deckName.Add("普通栏杆"); deckWidth.Add(250);deckName.Add("人行道"); deckWidth.Add(2000); 
            deckName.Add("非机动车道"); deckWidth.Add(2000); deckName.Add("分隔带"); deckWidth.Add(800);
            deckName.Add("机动车道"); deckWidth.Add(4000); 
            deckName.Add("道路设计线"); deckWidth.Add(0);
            deckName.Add("机动车道"); deckWidth.Add(7000);
            deckName.Add("分隔带"); deckWidth.Add(2000); deckName.Add("人行道"); deckWidth.Add(1500);
            deckName.Add("普通栏杆"); deckWidth.Add(250);
            this.AutoUpdata("上部结构");
        }


        #region ICloneable 成员

        public object Clone()
        {
            // The lists are copied so the clone can be edited independently; the final AutoUpdata
            // then clears the item copies made here and rebuilds them from the copied lists.
            DeckData ret=(DeckData)this.MemberwiseClone();
            ret.deckName = new List<string>(this.deckName);
            ret.deckWidth = new List<double>(this.deckWidth);
            ret.deckItems = new List<DeckItem>();
            for (int i = 0; i < this.deckItems.Count; i++)
                ret.deckItems.Add((DeckItem)this.deckItems[i].Clone());
            ret.AutoUpdata("上部结构");
            return ret;
        }

        #endregion

        /// <summary>
        /// Total pavement thickness, 160 with the defaults; Draw lowers the structure drawing by
        /// this amount.
        /// </summary>
        internal double PaveHsum { get { return PaveDnH + PaveUpH; } }

        internal double DeckSumWidth()
        {
            return Math2.sum(deckWidth);
        }

        internal List<double> GetDeckEveryWidth()
        {
            double w1 = 0, w2 = 0,w3=0,w4=0;
            List<double> ret = new List<double>();
            ret.Add(w1 / 1000);
            ret.Add(w2 / 1000);
            ret.Add(w3);
            ret.Add(w4);
            return ret;
        }

        internal double GetPaveWidth()
        {
            // Sums the widths of entries equal to the deckPreDefine[3] text and divides by 1000;
            // the default layout gives 2000 + 1500 = 3500, returned as 3.5.
            double ret = 0;
            for (int i = 0; i < this.deckName.Count; i++)
                ret += this.deckName[i] == "人行道" ? this.deckWidth[i] : 0;
            return ret / 1000;
        }

        //未考虑曲线。
        internal Point3d GetSlopPoint(double dist2Peek, double itl, double itr)
        {
            // The parameters shadow the instance itl and itr; AutoUpdata passes those instance
            // values explicitly.
            return AcadAssist.GetSlopPoint(dist2Peek, itl, itr);
        }

        internal List<double> GetDeckPosition()
        {
            // Returns boundary X positions starting at -DL and adding each width, one more entry
            // than deckWidth; the defaults give -9050, -8800, -6800, -4800, -4000, 0, 0, 7000,
            // 9000, 10500, 10750.
            var sum = Math2.sum(deckWidth);

            List<double> ret = new List<double>();
            ret.Add(-DL);
            for(int i=0;i<deckWidth.Count;i++)
                ret.Add(ret[ret.Count - 1] + deckWidth[i]);
            return ret;
        }
        //按横断面，左右伸缩缝的位置，综合考虑显示内容。
        internal void AutoUpdata(string beamName)
        {
            // The name is recorded before the items are rebuilt so every new DeckRoad picks it up.
            curBeamName = beamName;
            //1.根据桥面布置，调整左右道路中线的位置

            bool isFlag = false;
            // DL is the summed width before the first reference entry, whose width is forced to 0
            // so it adds nothing to DR or the layout. With no reference entry the line sits at
            // mid-width, so a 19800 total gives DL = DR = 9900.
            DL = 0;
            for (int i = 0; i < this.deckName.Count; i++)
            {
                if (this.deckName[i] != deckPreDefine[0])
                {
                    this.DL += this.deckWidth[i];
                }
                else
                {
                    this.deckWidth[i] = 0;
                    isFlag = true;
                    break;
                }
            }
            if (isFlag)
            {
                this.DR = this.DeckSumWidth() - DL;
            }
            else
            {
                DL = DR = this.DeckSumWidth() * 0.5;
            }

            //2.根据桥面布置，组装桥面结构
            double x1, x2;
            // x1 and x2 hold each segment's left and right offsets from the reference line;
            // segments that yield no item still advance them.
            x1 = x2 = -DL;
            deckItems.Clear();
            for (int i = 0; i < this.deckName.Count; i++)
            {
                x2 += deckWidth[i];
                // A pavement block absorbs an adjacent railing segment: its span widens over the
                // railing, W1 or W2 takes the railing's width, and the block draws the railing
                // itself.
                if (this.deckName[i] == deckPreDefine[3] || this.deckName[i] == deckPreDefine[4] || (this.deckName[i] == deckPreDefine[2] && this.fjdUpSide == true)) //分隔带逻辑上总是与人行道一样
                {
                    DeckPave dp = new DeckPave();
                    dp.Name = this.deckName[i];
                    dp.PaveDnH = this.PaveDnH;
                    dp.PaveDnName = this.PaveDnName;
                    dp.StartPoint = GetSlopPoint(x1, itl, itr);
                    dp.EndPoint = GetSlopPoint(x2, itl, itr);
                    if (i != 0 && deckName[i - 1].Contains("普通栏杆"))
                    {
                        dp.StartPoint = GetSlopPoint(x1 - deckWidth[i - 1], itl, itr);
                        dp.EndPoint = GetSlopPoint(x2, itl, itr);
                        dp.IsLeftLanGan = true;
                        dp.W1 = this.deckWidth[i - 1];
                    }
                    if (i != this.deckName.Count - 1 && deckName[i + 1].Contains("普通栏杆"))
                    {
                        // If a left railing was already absorbed, the start keeps that widened
                        // position instead of reverting to x1.
                        dp.StartPoint = GetSlopPoint(dp.IsLeftLanGan ? x1 - deckWidth[i - 1] : x1, itl, itr);
                        dp.EndPoint = GetSlopPoint(x2 + deckWidth[i + 1], itl, itr);
                        dp.IsRightLanGan = true;
                        dp.W2 = this.deckWidth[i + 1];
                    }
                    deckItems.Add(dp);
                }
                else if ((this.deckName[i] == deckPreDefine[1]) || (this.deckName[i] == deckPreDefine[2] && this.fjdUpSide == false))
                {
                    DeckRoad dr = new DeckRoad();
                    dr.Name = this.deckName[i];
                    dr.PaveDnH = this.PaveDnH;
                    dr.PaveDnName = this.PaveDnName;
                    dr.PaveUpH = this.PaveUpH;
                    dr.PaveUpName = this.PaveUpName;
                    dr.BeamName = this.curBeamName;
                    dr.StartPoint = GetSlopPoint(x1, itl, itr);
                    dr.EndPoint = GetSlopPoint(x2, itl, itr);
                    deckItems.Add(dr);
                }
                else if (this.deckName[i] == deckPreDefine[6])
                {
                    DeckFangZhuangLG fzlg = new DeckFangZhuangLG();
                    fzlg.Name = this.deckName[i];
                    fzlg.StartPoint = GetSlopPoint(x1, itl, itr);
                    fzlg.EndPoint = GetSlopPoint(x2, itl, itr);
                    this.deckItems.Add(fzlg);
                    // The first and last checks come before the neighbour lookups, so deckName[i +
                    // 1] and deckName[i - 1] are read only when both exist.
                    if (i == 0)
                        fzlg.type = 0;
                    else if (i == this.deckName.Count - 1)
                        fzlg.type = 1;
                    else if (this.deckName[i + 1] == deckPreDefine[7])
                        fzlg.type = 1;
                    else if (this.deckName[i - 1] == deckPreDefine[7])
                        fzlg.type = 0;
                    else fzlg.type = 2;
                }
                else if (this.deckName[i] == deckPreDefine[5])
                {
                    DeckPuTongLG fzlg = new DeckPuTongLG();
                    fzlg.Name = this.deckName[i];
                    fzlg.StartPoint = GetSlopPoint(x1, itl, itr);
                    fzlg.EndPoint = GetSlopPoint(x2, itl, itr);
                    this.deckItems.Add(fzlg);
                }
                x1 = x2;
            }

            //普通栏杆紧接中央分隔带，不绘制。
            for (int i = 0; i < deckItems.Count; i++)
                if (deckItems[i].Name == deckPreDefine[5])
                {
                    // A railing beside a DeckPave was absorbed in step 2, so it is hidden to avoid
                    // drawing it twice; only DeckPuTongLG items carry this name, which keeps the
                    // cast valid.
                    if (i != 0 && (this.deckItems[i - 1].GetType() == typeof(DeckPave)))
                    {
                        ((DeckPuTongLG)deckItems[i]).isDraw = false;
                    }
                    if (i != deckItems.Count - 1 && (this.deckItems[i + 1].GetType() == typeof(DeckPave)))
                    {
                        ((DeckPuTongLG)deckItems[i]).isDraw = false;
                    }
                }

            //3.调整桥面铺装层的左右侧的高度。
            for (int i = 0; i < deckItems.Count; i++)
            {
                if (deckItems[i].GetType() == typeof(DeckPave))
                {
                    DeckPave ps = (DeckPave)deckItems[i];
                    x1 = deckItems[i].StartPoint.X;
                    x2 = x1 + ps.W;
                    // A block wholly left of 0 takes itl as base slope with its right curb fixed
                    // at 240; wholly right, it takes -itr with its left curb fixed; one crossing 0
                    // uses the chord slope between its end points with a level surface. it keeps
                    // its size but takes the sign opposite to itx, becoming 0 when itx is 0.
                    if (x1 < 0 && x2 < 0)
                    {
                        ps.itx = this.itl;
                        ps.it = -Math.Sign(ps.itx) * Math.Abs(ps.it);
                        ps.SetH2(240);
                    }
                    else if (x1 > 0 && x2 > 0)
                    {
                        ps.itx = -this.itr;
                        ps.it = -Math.Sign(ps.itx) * Math.Abs(ps.it);
                        ps.SetH1(240);
                    }
                    else
                    {
                        Point3d pt1 = GetSlopPoint(x1, this.itl, this.itr);
                        Point3d pt2 = GetSlopPoint(x2, this.itl, this.itr);
                        ps.itx = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
                        ps.it = 0;
                        ps.SetH1(240);
                    }
                    // Blocks with this name get a level surface and a right curb fixed at 240,
                    // replacing the choice above.
                    if (ps.Name == "分隔带")
                    {
                        ps.it = 0;
                        ps.SetH2(240);
                    }
                }
            }

            //4.处理内部铺装层的描述
            for (int i = 0; i < deckItems.Count; i++)
            {
                // Blocks and roadways with these names draw no layer label.
                if (deckItems[i].GetType() == typeof(DeckPave) && deckItems[i].Name == "分隔带")
                {
                    ((DeckPave)deckItems[i]).isDrawFlag = false;
                }
                if (deckItems[i].GetType() == typeof(DeckRoad) && deckItems[i].Name == "非机动车道")
                {
                    ((DeckRoad)deckItems[i]).isDrawFlag = false;
                }
            }
            //一组铺装层中，只有左侧铺装层和右侧铺装层进行标注
            //5.归类铺装层
            List<DeckPave> paveItems = new List<DeckPave>();
            // Pavement blocks are collected in left-to-right order so that neighbours can be
            // grouped into runs.
            for (int i = 0; i < deckItems.Count; i++)
            {
                if (deckItems[i].GetType() == typeof(DeckPave))
                {
                    paveItems.Add((DeckPave)deckItems[i]);
                }
            }

            //6.调整归类内部铺装层的描述
            if (paveItems.Count > 0)
            {
                List<List<DeckPave>> lstPaveItems = new List<List<DeckPave>>();
                lstPaveItems.Add(new List<DeckPave>());
                lstPaveItems[0].Add(paveItems[0]);
                for (int i = 1; i < paveItems.Count; i++)
                {
                    // Consecutive blocks whose shared edge differs by less than 1 in X join the
                    // same run.
                    if (Math.Abs(paveItems[i - 1].EndPoint.X - paveItems[i].StartPoint.X) < 1)//无缝连接。
                    {
                        lstPaveItems[lstPaveItems.Count - 1].Add(paveItems[i]);
                    }
                    else
                    {
                        lstPaveItems.Add(new List<DeckPave>());
                        lstPaveItems[lstPaveItems.Count - 1].Add(paveItems[i]);
                    }
                }
                for (int i = 0; i < lstPaveItems.Count; i++)
                {
                    // xend is the run's right end; a run ending left of 0 is chained from right to
                    // left, and any other run from left to right.
                    double xstart = lstPaveItems[i][0].StartPoint.X;
                    DeckPave dp = lstPaveItems[i][lstPaveItems[i].Count - 1];
                    double xend = dp.StartPoint.X + dp.W;

                    if (xend < 0)
                    {
                        // The last block's right curb is fixed at 240, and each earlier block
                        // takes its right height from the next block's left height, so joined
                        // curbs meet level. If the last block's SetH2(240) yields H1 = 179.25, the
                        // block before it gets SetH2(179.25).
                        for (int j = lstPaveItems[i].Count - 1; j >= 0; j--)
                        {
                            if (j == lstPaveItems[i].Count - 1)
                                lstPaveItems[i][j].SetH2(240);
                            else
                                lstPaveItems[i][j].SetH2(lstPaveItems[i][j + 1].H1);
                        }
                    }
                    else
                    {
                        // Mirror case: the first block's left curb is 240, and each following
                        // block's H1 equals the previous block's H2.
                        for (int j = 0; j < lstPaveItems[i].Count; j++)
                        {
                            if (j == 0)
                                lstPaveItems[i][j].SetH1(240);
                            else
                                lstPaveItems[i][j].SetH1(lstPaveItems[i][j - 1].H2);
                        }
                    }
                }
            }
        }

        public override void Draw(DatabaseToAcad block)
        {
            //1.桥面布置示意
            Point3d pt1 = new Point3d(-DL, 6 * block.style.DimFirstLayer, 0);
            // pt1 starts at -DL so the dimensions begin at the left deck edge; per-segment
            // dimensions go on one layer and the total on the next.
            block.AddDimContinueHori(pt1, block.style.DimSecondLayer, deckWidth);
            block.AddDimContinueHori(pt1, block.style.DimThirdLayer, new double[] { Math2.sum(deckWidth) });

            //指引线
            Point3d p1 = new Point3d(0, pt1.Y + block.style.DimFirstLayer + block.style.DimForthLayer, 0);
            // The centreline runs at X = 0 from above the dimensions down to below the section,
            // with its caption one DimFirstLayer below its top.
            Point3d p2 = new Point3d(0, -block.style.DimThirdLayer, 0);

            block.AddLine(p1, p2, CommonLayer.cenlayer);
            block.AddTextDim(new Point3d(p1.X, p1.Y - block.style.DimFirstLayer, 0), "道路中心线", 1);
            double x1 = pt1.X;
            for (int i = 0; i < this.deckWidth.Count; i++)
            {
                // Each name except the reference and blank entries is centred over its own width;
                // x1 advances for every entry, so unlabelled widths still shift later labels.
                if (this.deckName[i] != deckPreDefine[0] && this.deckName[i] != deckPreDefine[7])
                    block.AddText(new Point3d(x1 + this.deckWidth[i] * 0.5, pt1.Y + block.style.DimFirstLayer, 0), this.deckName[i], true);
                x1 += this.deckWidth[i];
            }
            //2.桥面结构示意图
            DatabaseToAcad block2 = new DatabaseToAcad(block.style.BlockScale);
            // Items draw into a fresh block at the same scale, which is then moved down by
            // PaveHsum and merged into the caller's block.
            for (int i = 0; i < this.deckItems.Count; i++)
            {
                this.deckItems[i].Draw(block2);
            }
            block2.MoveBlock(new Vector3d(0, -this.PaveHsum, 0));
            block.Append(block2);
        }

        /// <summary>
        /// Computes material amounts for a deck of length L from the lists alone, so the result
        /// does not depend on deckItems.
        /// </summary>
        internal List<MeterialItem> GetMeterial(double L)
        {
            //计算行车道的铺装类型和面积

            double pv1 = 0, pv2 = 0, npz1 = 0, npz2 = 0;
            // pv1 sums deckPreDefine[1] widths plus deckPreDefine[2] widths when fjdUpSide is
            // false; pv2 sums the other deckPreDefine[2], [3] and [4] widths; npz1 and npz2 count
            // the two railing kinds. Defaults: pv1 = 13000, pv2 = 6300, npz1 = 2, npz2 = 0.
            for (int i = 0; i < this.deckName.Count; i++)
            {
                pv1 += this.deckName[i] == "机动车道" ? deckWidth[i] : 0;
                pv1 += this.deckName[i] == "非机动车道" && this.fjdUpSide == false ? deckWidth[i] : 0;

                pv2 += this.deckName[i] == "非机动车道" && this.fjdUpSide == true ? deckWidth[i] : 0;
                pv2 += this.deckName[i] == "人行道" ? deckWidth[i] : 0;
                pv2 += this.deckName[i] == "分隔带" ? deckWidth[i] : 0;

                npz1 += this.deckName[i] == "普通栏杆" ? 1 : 0;
                npz2 += this.deckName[i] == "防撞栏杆" ? 1 : 0;
            }
            //铺装
            MeterialItem mi1 = new MeterialItem(), mi2 = new MeterialItem(), mi3 = new MeterialItem(), mi4 = new MeterialItem(), mi5 = new MeterialItem();
            mi1.BriPartName1 = BridgePartName.fnSubPart;
            mi1.BriPartName2 = BridgePartName.PuZhuang;
            mi1.MetrialName = MetrialName.PZCon;
            // The lower layer covers pv1 + pv2 at PaveDnH; with the defaults, 19300 * 80 * 1e-6 =
            // 1.544 per unit of L.
            mi1.Amount = (pv1 + pv2) * this.PaveDnH * L * 0.000001;

            mi2.BriPartName1 = BridgePartName.fnSubPart;
            mi2.BriPartName2 = BridgePartName.PuZhuang;
            mi2.MetrialName = MetrialName.PZLiQing;
            // The upper layer covers pv1 only: 13000 * 80 * 1e-6 = 1.04 per unit of L.
            mi2.Amount = pv1 * this.PaveUpH * L * 0.000001;

            mi3.BriPartName1 = BridgePartName.fnSubPart;
            mi3.BriPartName2 = BridgePartName.PuZhuang;
            mi3.MetrialName = MetrialName.WaterProof;
            // Waterproofing uses the full width, railings and blank entries included: 19800 *
            // 0.001 = 19.8 per unit of L.
            mi3.Amount = this.DeckSumWidth() * L * 0.001;

            //栏杆

            mi4.BriPartName1 = BridgePartName.fnSubPart;
            mi4.BriPartName2 = BridgePartName.LanGanPT;
            mi4.MetrialName = MetrialName.LanGanPT;
            // Each railing segment counts as one full length L.
            mi4.Amount = npz1 * L;

            mi5.BriPartName1 = BridgePartName.fnSubPart;
            mi5.BriPartName2 = BridgePartName.LanGanFZ;
            mi5.MetrialName = MetrialName.LanGanFZ;
            mi5.Amount = npz2 * L;

            //返回结果

            List<MeterialItem> ret = new List<MeterialItem>();
            // The list always holds five items in a fixed order: lower paving, upper paving,
            // waterproofing, then the two railing kinds.
            ret.Add(mi1); ret.Add(mi2); ret.Add(mi3); ret.Add(mi4); ret.Add(mi5);

            return ret;
        }
    }
}
