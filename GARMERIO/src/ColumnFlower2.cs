/*
 * Keeps one pier's data as two linked blocks, blockLM and blockCM, and turns them into separate
 * drawing blocks for the LM and CM views and an upper and a lower plan view. The wrapper
 * properties read from blockLM but write to both blocks, so any height set through them stays
 * matched across the pair. Each Get method builds a new block and copies values into it, so
 * callers can place or change the result without touching the stored pair. The two plan views take
 * widths and zz values from blockLM and dzY values from blockCM, so both blocks must be filled
 * before those views are built.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;


namespace GARMERIO
{
    internal class ColumnFlower2 : BaseEntity
    {
        internal bool IsDrawGeneral = false;

        internal double dimScale = 80.0;

        /// <summary>
        /// Passed as DR to both plan-view blocks built below.
        /// </summary>
        internal double dzPM_R = 50.0;
        internal double dzTopXLW = 800.0;

        /// <summary>
        /// The getter reads only blockLM; setting this property is what keeps blockLM.dzH and
        /// blockCM.dzH equal.
        /// </summary>
        internal double dzH { get { return blockLM.dzH; } set { blockLM.dzH = value; blockCM.dzH = value; } }
        /// <summary>
        /// The same value lands under different names: dzHtw in blockLM and dzH1 in blockCM.
        /// </summary>
        internal double dzHtw { get { return blockLM.dzHtw; } set { blockLM.dzHtw = value; blockCM.dzH1 = value; } }

        internal double subH1 { get { return blockLM.subH1; } set { blockLM.subH1 = value;blockCM.subH1=value; } }
        internal double subH2 { get { return blockLM.subH2; } set { blockLM.subH2 = value; blockCM.subH2 = value; } }

        internal ColumnFlowerBlockCM blockCM = new ColumnFlowerBlockCM();
        internal ColumnFlowerBlockLM2 blockLM = new ColumnFlowerBlockLM2();

        internal ColumnFlower2()
        {

        }
        /// <summary>
        /// MemberwiseClone alone would leave the copy sharing both blocks with the original, so
        /// each block is cloned too and edits to one pier do not leak into the other.
        /// </summary>
        public object Clone()
        {
            ColumnFlower2 item = (ColumnFlower2)this.MemberwiseClone();
            item.blockLM = (ColumnFlowerBlockLM2)blockLM.Clone();
            item.blockCM = (ColumnFlowerBlockCM)blockCM.Clone();
            return item;
        }

        /// <summary>
        /// Has the same effect as setting subH1 and subH2 through their properties, in a single
        /// call.
        /// </summary>
        internal void SetHsub(double Hsub1, double Hsub2)
        {
            blockLM.subH1 = Hsub1;
            blockLM.subH2 = Hsub2;
            blockCM.subH1 = Hsub1;
            blockCM.subH2 = Hsub2;
        }

        /// <summary>
        /// The caller gets a new block, so moving or scaling it leaves the stored blockLM as it
        /// was.
        /// </summary>
        internal BaseBlock GetBlockLM()
        {
            ColumnFlowerBlockLM2 blockTemp = new ColumnFlowerBlockLM2();
            blockTemp.dzH = this.blockLM.dzH;
            blockTemp.dzHtw = this.blockLM.dzHtw;
            blockTemp.dzHti = this.blockLM.dzHti;
            blockTemp.dzRXW = this.blockLM.dzRXW;
            blockTemp.dzRXI = this.blockLM.dzRXI;
            blockTemp.isKuodaLineW = this.blockLM.isKuodaLineW;
            blockTemp.isKuodaLineI = this.blockLM.isKuodaLineI;
            blockTemp.ColumnWX = this.blockLM.ColumnWX;
            blockTemp.ColumnWI = this.blockLM.ColumnWI;
            blockTemp.ColumnWTopX = this.blockLM.ColumnWTopX;
            blockTemp.ColumnWTopI = this.blockLM.ColumnWTopI;

            blockTemp.dzRXW = this.blockLM.dzRXW;
            blockTemp.dzRXI = this.blockLM.dzRXI;
            blockTemp.isHaveTopXL = this.blockLM.isHaveTopXL;
            blockTemp.xlH1 = this.blockLM.xlH1;
            blockTemp.xlH2 = this.blockLM.xlH2;
            blockTemp.xlH3 = this.blockLM.xlH3;
            blockTemp.xlW = this.blockLM.xlW;

            blockTemp.zzX = this.blockLM.zzX;
            blockTemp.zzD = this.blockLM.zzD;
            blockTemp.zzH = this.blockLM.zzH;

            blockTemp.subH1 = this.blockLM.subH1;
            blockTemp.subH2 = this.blockLM.subH2;

            blockTemp.drawScale = this.blockLM.drawScale;
            blockTemp.IsDrawGeneral = this.blockLM.IsDrawGeneral;
            blockTemp.OffsetToRoad = this.blockLM.OffsetToRoad;

            return blockTemp;
        }

        internal BaseBlock GetBlockCM()
        {
            ColumnFlowerBlockCM blockTemp = new ColumnFlowerBlockCM();

            // dzH is read from blockLM, not blockCM; the two match as long as dzH was set through
            // the wrapper property.
            blockTemp.dzH = this.blockLM.dzH;
            blockTemp.dzY = this.blockCM.dzY;
            blockTemp.dzRY = this.blockCM.dzRY;

            blockTemp.dzH1 = this.blockCM.dzH1;
            blockTemp.dzY1 = this.blockCM.dzY1;
            blockTemp.isKuodaLineY = this.blockCM.isKuodaLineY;

            blockTemp.isHaveTopXL = this.blockCM.isHaveTopXL;
            // Whatever blockCM holds, the copy's isHaveTopXL ends up true.
            blockTemp.isHaveTopXL = true;
            blockTemp.xlH1 = this.blockCM.xlH1;
            blockTemp.xlH2 = this.blockCM.xlH2;
            blockTemp.xlH3 = this.blockCM.xlH3;
            blockTemp.xlW = this.blockCM.xlW;

            blockTemp.zzY = this.blockCM.zzY;
            blockTemp.zzD = this.blockCM.zzD;
            blockTemp.zzH = this.blockCM.zzH;

            blockTemp.subH1 = this.blockCM.subH1;
            blockTemp.subH2 = this.blockCM.subH2;
            blockTemp.drawScale = this.blockCM.drawScale;            

            blockTemp.IsDrawGeneral = this.blockCM.IsDrawGeneral;
            blockTemp.OffsetToRoad = this.blockCM.OffsetToRoad;

            return blockTemp;
        }

        /// <summary>
        /// The upper plan view uses the top widths ColumnWTopX and ColumnWTopI with blockCM.dzY1,
        /// and also draws the xl and zz parts.
        /// </summary>
        internal BaseBlock GetBlockPMU()
        {
            ColumnLineBlockPM blockTemp = new ColumnLineBlockPM();

            blockTemp.IsRound = false;
            blockTemp.DX = this.blockLM.ColumnWTopX;
            blockTemp.DY = this.blockCM.dzY1;
            blockTemp.ColumnDist.Clear();
            // ColumnDist gets exactly one entry, ColumnWTopI plus DX; for example ColumnWTopX =
            // 1000 and ColumnWTopI = 2000 give 3000.
            blockTemp.ColumnDist.Add(this.blockLM.ColumnWTopI + blockTemp.DX);
            blockTemp.DR = this.dzPM_R;

            blockTemp.IsHaveXL = true;
            blockTemp.xlW = this.blockCM.xlW;
            blockTemp.IsDrawZZ = true;
            blockTemp.zzX = this.blockLM.zzX;
            blockTemp.zzY = this.blockCM.zzY;
            blockTemp.zzD = this.blockLM.zzD;
            return blockTemp;
        }

        /// <summary>
        /// The lower plan view uses the base widths ColumnWX and ColumnWI with blockCM.dzY, and
        /// sets no xl or zz data.
        /// </summary>
        internal BaseBlock GetBlockPMD()
        {
            ColumnLineBlockPM blockTemp = new ColumnLineBlockPM();
            blockTemp.IsRound = false;
            blockTemp.DX = this.blockLM.ColumnWX;
            blockTemp.DY = this.blockCM.dzY;
            blockTemp.ColumnDist.Clear();
            blockTemp.ColumnDist.Add(this.blockLM.ColumnWI + blockTemp.DX);
            blockTemp.DR = this.dzPM_R;
            return blockTemp;
        }
        /// <summary>
        /// Always returns a new, empty list.
        /// </summary>
        internal List<MeterialItem> GetMeterial()
        {
            return new List<MeterialItem>();
        }

    }
}
