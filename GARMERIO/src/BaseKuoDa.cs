using System.Collections.Generic;

namespace GARMERIO
{
    /// <summary>
    /// 扩大基础
    /// </summary>
    internal class BaseKuoDa : BaseEntity
    {
        internal bool IsDrawGeneral;
        internal double dimScale = 80;
        /// <summary>
        /// 基础底层高度
        /// </summary>
        internal double H = 200;
        /// <summary>
        /// 各台阶高度
        /// </summary>
        internal List<double> DH2 = new List<double>();
        /// <summary>
        /// 平面块
        /// </summary>
        internal KuoDaBaseBlockPM blockPM = new KuoDaBaseBlockPM();

        /// <summary>
        /// Default footing: two steps, each 200 mm high and widened by 200 mm per side in both plan
        /// directions, on a 200 mm bottom layer.
        /// </summary>
        internal BaseKuoDa()
        {
            blockPM.DX2.Clear();
            blockPM.DY2.Clear();
            blockPM.DX2.Add(200);
            blockPM.DX2.Add(200);
            blockPM.DY2.Add(200);
            blockPM.DY2.Add(200);
            DH2.Clear();
            DH2.Add(200);
            DH2.Add(200);
        }

        internal BaseBlock GetBlockPM()
        {
            KuoDaBaseBlockPM block = (KuoDaBaseBlockPM)blockPM.Clone();
            return block;
        }

        /// <summary>
        /// The elevation is built from the plan's X widths; the side view below uses the Y widths
        /// instead. The lists are copied so that editing a block leaves this footing unchanged.
        /// </summary>
        internal BaseBlock GetBlockLM()
        {
            KuoDaBaseBlockLM block = new KuoDaBaseBlockLM();
            block.IsDrawGeneral = blockPM.IsDrawGeneral;
            block.X = blockPM.X;
            block.H = H;
            block.DX2 = new List<double>(blockPM.DX2);
            block.DH2 = new List<double>(DH2);
            return block;
        }

        internal BaseBlock GetBlockCM()
        {
            KuoDaBaseBlockLM block = new KuoDaBaseBlockLM();
            block.IsDrawGeneral = blockPM.IsDrawGeneral;
            block.X = blockPM.Y;
            block.H = H;
            block.DX2 = new List<double>(blockPM.DY2);
            block.DH2 = new List<double>(DH2);
            return block;
        }

        /// <summary>
        /// 材料数量(单位：m3)
        /// </summary>
        internal List<MeterialItem> GetMeterial()
        {
            // Index 0 of DX2/DY2 is the top layer's width and length; each later entry widens the
            // next layer down by that amount on each side, with the height of the DH2 entry of the
            // same index, as in the plan and elevation blocks. DX2 and DY2 must each hold at least
            // DH2.Count entries, or the loop will index past their ends.
            double width = blockPM.DX2[0];
            double length = blockPM.DY2[0];
            double height = H;
            // Each layer is counted as a prism of its own plan size and its own thickness, so the
            // total is a sum of stacked boxes.
            double volume = width * length * height;
            for (int i = 1; i < DH2.Count; i++)
            {
                width += blockPM.DX2[i] * 2;
                length += blockPM.DY2[i] * 2;
                // Example with the defaults: 200×200×200 = 8e6, then 600×600×200 = 7.2e7, for a
                // total of 8e7 mm³, or 0.08 m³.
                volume += width * length * DH2[i];
            }

            MeterialItem concrete = new MeterialItem();
            concrete.BriPartName1 = BridgePartName.fnPillar;
            concrete.BriPartName2 = BridgePartName.KuoDaGiChu;
            concrete.MetrialName = MetrialName.C30;
            // Dividing by 1e9 turns mm³ into m³.
            concrete.Amount = volume / 1e9;

            MeterialItem cushion = new MeterialItem();
            cushion.BriPartName1 = BridgePartName.fnPillar;
            cushion.BriPartName2 = BridgePartName.DianChen;
            cushion.MetrialName = MetrialName.C15;
            // The cushion lies under the final, widest layer and extends 100 mm past it on each
            // side, with a thickness of 100 mm. With the defaults: 800×800×100 / 1e9 = 0.064 m³.
            cushion.Amount = (width + 200) * (length + 200) * 100 / 1e9;

            List<MeterialItem> items = new List<MeterialItem>();
            items.Add(concrete);
            items.Add(cushion);
            return items;
        }
    }
}
