/*
 * Holds the dimensions of one abutment and hands them to the elevation, plan and side blocks. Each
 * block is a new object that gets its own copies of pile and the spacing lists, so editing a block
 * leaves this data unchanged. DrawPaper1 ties these together: it clears IsDrawGeneral, builds the
 * three blocks, lets PaperLayout arrange them in two rows, moves the sheet to the frame point and
 * adds it through the caller's transaction. The spacing list written by SetPileDist feeds both
 * GetPilePosition and the pile count used by GetMeterial.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Jalrimex;

namespace GARMERIO
{
    /// <summary>
    /// 桥台数据: 与桥墩的PillarData相当, 把尺寸交给立面、平面、侧面三个图块
    /// </summary>
    class AbutmentData : BaseEntity
    {
        /// <summary>
        /// 桥台型式: 桩柱式、重力式、埋置式(桩基台身)、过渡墩
        /// </summary>
        internal enum QTType { ZhuangZhu, ZhongLi, TongLi, GuoDu }

        /// <summary>
        /// Only ZhuangZhu changes geometry here: Hsum leaves out tsH and ctH for it.
        /// </summary>
        internal QTType QtType = QTType.TongLi;
        internal bool IsDrawGeneral = false;
        internal double DimScale = 50;

        internal double DL = 8000;//左宽
        internal double DR = 8000;//右宽
        internal double itl = 0.02;
        internal double itr = 0.02;
        internal double PvH = 160;//铺装厚
        internal double blockH = 300;//挡块高
        internal double blockLx = 25;
        internal double blockL1 = 425;
        internal double blockL2 = 425;
        internal double zlH = 800;//支座垫石及梁高
        internal double tmH = 1500;//台帽高
        internal double tsH = 3000;//台身高
        internal double ctH = 1500;//承台高
        internal Pile pile = new Pile();
        /// <summary>
        /// Entries are increments from the left edge -DL, not absolute positions; the first is the
        /// edge distance and the rest are pile spacings.
        /// </summary>
        internal List<double> wDist = new List<double>() { 2000, 4000, 4000, 4000 };//横向桩距
        internal List<double> sDist = new List<double>() { 800 };//纵向排距

        /// <summary>
        /// 路面至桩顶的高度
        /// </summary>
        internal double Hsum
        {
            // With the defaults (TongLi) the height is 160 + 800 + 1500 + 3000 + 1500 = 6960; for
            // ZhuangZhu it is 160 + 800 + 1500 = 2460.
            get { return PvH + zlH + tmH + (QtType == QTType.ZhuangZhu ? 0 : tsH + ctH); }
        }

        /// <summary>
        /// Declared with new, so it hides BaseEntity.Clone: only a call through an AbutmentData
        /// reference gets the copied pile and lists, while a call through BaseEntity returns the
        /// plain memberwise copy.
        /// </summary>
        public new object Clone()
        {
            // MemberwiseClone shares reference fields, so the next three lines replace pile and
            // both lists with copies owned by the clone.
            AbutmentData item = (AbutmentData)this.MemberwiseClone();
            item.pile = (Pile)pile.Clone();
            item.wDist = new List<double>(wDist);
            item.sDist = new List<double>(sDist);
            return item;
        }

        /// <summary>
        /// 桩的横向间距均匀布置: 桥宽范围内间距不大于dist
        /// </summary>
        internal void SetPileDist(double dist)
        {
            // n is the smallest pile count whose equal spacing does not exceed dist; for 16000 of
            // width and dist 5000, n = ceil(3.2) = 4, giving spacings of 2000, 4000, 4000, 4000.
            int n = (int)System.Math.Ceiling((DL + DR) / dist);
            wDist.Clear();
            // The first entry is half a spacing, so each pile sits at the centre of one of n equal
            // strips across the width.
            wDist.Add((DL + DR) / n * 0.5);
            for (int i = 1; i < n; i++)
                wDist.Add((DL + DR) / n);
        }

        internal AbutmentBlockLM GetBlockLM()
        {
            AbutmentBlockLM lm = new AbutmentBlockLM();
            lm.QtType = QtType; lm.IsDrawGeneral = IsDrawGeneral; lm.DimScale = DimScale;
            lm.DL = DL; lm.DR = DR; lm.itl = itl; lm.itr = itr; lm.PvH = PvH;
            lm.blockH = blockH; lm.blockLx = blockLx; lm.blockL1 = blockL1; lm.blockL2 = blockL2;
            lm.zlH = zlH; lm.tmH = tmH; lm.tsH = tsH; lm.ctH = ctH; lm.pile = (Pile)pile.Clone();
            return lm;
        }

        internal AbutmentBlockPM GetBlockPM()
        {
            AbutmentBlockPM pm = new AbutmentBlockPM();
            pm.QtType = QtType; pm.IsDrawGeneral = IsDrawGeneral; pm.DimScale = DimScale;
            pm.DL = DL; pm.DR = DR; pm.blockLx = blockLx; pm.blockL1 = blockL1; pm.blockL2 = blockL2;
            pm.tsH = tsH; pm.ctH = ctH; pm.pile = (Pile)pile.Clone();
            pm.wDist = new List<double>(wDist); pm.sDist = new List<double>(sDist);
            return pm;
        }

        /// <summary>
        /// 侧面(纵断面)图块
        /// </summary>
        internal AbutmentBlockDM GetBlockDM_sid()
        {
            AbutmentBlockDM dm = new AbutmentBlockDM();
            dm.QtType = QtType; dm.IsDrawGeneral = IsDrawGeneral; dm.DimScale = DimScale;
            dm.PvH = PvH; dm.blockH = blockH; dm.zlH = zlH; dm.tmH = tmH; dm.tsH = tsH; dm.ctH = ctH;
            dm.pile = (Pile)pile.Clone(); dm.sDist = new List<double>(sDist);
            return dm;
        }

        /// <summary>
        /// 桩位: 以桥台中心为原点, 横向按wDist, 单排时交替放在两排上
        /// </summary>
        internal List<Point3d> GetPilePosition()
        {
            List<Point3d> pts = new List<Point3d>();
            // With one row distance all piles share row1; a second entry puts odd-indexed piles a
            // further sDist[1] away.
            double row1 = sDist.Count > 0 ? sDist[0] : 0;
            double row2 = sDist.Count > 1 ? sDist[0] + sDist[1] : row1;
            // Positions accumulate from the left edge; with DL = 8000 and the default spacings the
            // piles land at X = -6000, -2000, 2000, 6000.
            double x = -DL;
            for (int i = 0; i < wDist.Count; i++)
            {
                x += wDist[i];
                // Even indices go on the first row and odd ones on the second, which staggers the
                // piles when two rows exist.
                pts.Add(new Point3d(x, i % 2 == 0 ? row1 : row2, 0));
            }
            return pts;
        }

        internal List<MeterialItem> GetMeterial()
        {
            double width = DL + DR;
            MeterialItem tm = new MeterialItem();
            tm.BriPartName1 = BridgePartName.fnAbutment;
            tm.BriPartName2 = BridgePartName.TaiMao;
            tm.MetrialName = MetrialName.C30;
            // Dimensions are in millimetres, so dividing by 10^9 gives cubic metres; the cap width
            // comes from a freshly built side block.
            tm.Amount = width * tmH * GetBlockDM_sid().tmW / 1000000000;
            MeterialItem pl = new MeterialItem();
            pl.BriPartName1 = BridgePartName.fnAbutment;
            pl.BriPartName2 = BridgePartName.Pile;
            pl.MetrialName = MetrialName.C30;
            // Pile volume is π·D²/4·L for one pile times the number of wDist entries, which is the
            // pile count.
            pl.Amount = System.Math.PI * pile.D * pile.D * 0.25 * pile.L * wDist.Count / 1000000000;
            return new List<MeterialItem> { tm, pl };
        }

        /// <summary>
        /// 桥台图纸: 立面、平面、侧面布置在一张图上
        /// </summary>
        internal void DrawPaper1(BlockTableRecord btr, Transaction trans, Point3d framePoint)
        {
            // Cleared before the blocks are built because each GetBlock method copies this flag
            // into its block.
            IsDrawGeneral = false;
            PaperLayout layout = new PaperLayout(DimScale);
            layout.AddBlock(GetBlockLM());
            layout.AddBlock(GetBlockPM());
            layout.AddBlock(GetBlockDM_sid());
            // Layout has to run after all three blocks are added and before the move, because
            // MovePaperToPoint shifts the arranged sheet.
            layout.AutoLayoutBlock_TwoRow();
            layout.MovePaperToPoint(framePoint);
            layout.AddToCAD(btr, trans);
        }
    }
}
