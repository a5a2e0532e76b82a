/*
 * Wraps one ColumnLineBlockLM that holds all column-row data, and derives the other blocks and the
 * material list from it. ColumnDists and every GetBlock method hand out copies or new blocks, so
 * callers cannot change blockLM through them; SetHsub writes to it.
 */
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using CalveFen;
namespace GARMERIO
{
    class ColumnLine : BaseEntity
    {

        internal double dimScale = 80;
        internal List<double> ColumnDists
        {
            get
            {
                // Returns a new list on each call, so adding to the result leaves blockLM's
                // spacings as they were.
                return new List<double>(blockLM.ColumnDist);
            }
        }

        public Object Clone()
        {
            ColumnLine newC = (ColumnLine)this.MemberwiseClone();
            // Copies blockLM so the clone and the original do not share one block.
            newC.blockLM = (ColumnLineBlockLM)blockLM.Clone();
            return newC;
        }
        internal ColumnLineBlockLM blockLM = new ColumnLineBlockLM();
        internal bool IsDrawGeneral = false;
        /// <summary>
        /// 设置桥墩截面，以便绘图。
        /// </summary>
        /// <param name="Hsub1"></param>
        internal void SetHsub(double Hsub1)
        {
            blockLM.Hsub1 = Hsub1;
        }
        internal BaseBlock GetBlockPMU()
        {
            // The plan block takes its shape and spacings from blockLM with IsHaveXL false;
            // GetBlockPMD builds the same block.
            ColumnLineBlockPM blockPm = new ColumnLineBlockPM();
            blockPm.IsRound = blockLM.IsRound;
            blockPm.DX = blockLM.DX;
            blockPm.DY = blockLM.DY;
            blockPm.DR = blockLM.DR;
            blockPm.ColumnD = blockLM.ColumnD;
            blockPm.ColumnDist.Clear();
            blockPm.ColumnDist.AddRange(blockLM.ColumnDist);
            blockPm.IsHaveXL = false;
            return blockPm;
        }
        internal BaseBlock GetBlockPMD()
        {
            ColumnLineBlockPM blockPm = new ColumnLineBlockPM();
            blockPm.IsRound = blockLM.IsRound;
            blockPm.DX = blockLM.DX;
            blockPm.DY = blockLM.DY;
            blockPm.DR = blockLM.DR;
            blockPm.ColumnD = blockLM.ColumnD;
            blockPm.ColumnDist.Clear();
            blockPm.ColumnDist.AddRange(blockLM.ColumnDist);
            blockPm.IsHaveXL = false;
            return blockPm;
        }
        internal BaseBlock GetBlockLM()
        {
            return (ColumnLineBlockLM)blockLM.Clone();
        }
        internal BaseBlock GetBlockCM()
        {
            ColumnLineBlockLM blockCM = (ColumnLineBlockLM)this.blockLM.Clone();
            blockCM.ColumnDist.Clear();
            blockCM.ColumnD = this.blockLM.ColumnD;
            // Counts the spacings on this.blockLM, not on the clone whose list was just cleared;
            // one spacing or more, that is two columns or more, turns IsHaveXL_CM on.
            blockCM.IsHaveXL_CM = this.blockLM.ColumnDist.Count > 0;
            blockCM.xlH = this.blockLM.xlH;
            blockCM.xlW = this.blockLM.xlW;
            return blockCM;
        }
        internal List<MeterialItem> GetMeterial()
        {
            MeterialItem a = new MeterialItem();
            a.BriPartName1 = BridgePartName.fnPillar;
            a.BriPartName2 = BridgePartName.DunZhu;
            a.MetrialName = MetrialName.C40;
            // The column count is spacings + 1, each a circle of ColumnD over blockLM.H; spacings
            // [4000] with ColumnD 800 and H 3000 give about 3.016e9 before scaling.
            a.Amount = Math.PI * blockLM.ColumnD * blockLM.ColumnD * 0.25 * blockLM.H * (blockLM.ColumnDist.Count + 1);
            a.Amount = a.Amount / 1000000000;
            MeterialItem b = new MeterialItem();
            b.BriPartName1 = BridgePartName.fnPillar;
            b.BriPartName2 = BridgePartName.XiLiang;
            b.MetrialName = MetrialName.C40;
            // Tie beam length is the sum of spacings minus one column diameter per spacing; with an
            // empty list this gives zero.
            b.Amount = blockLM.xlH * blockLM.xlW * (Math2.sum(blockLM.ColumnDist) - blockLM.ColumnD * blockLM.ColumnDist.Count);
            b.Amount = b.Amount / 1000000000;
            List<MeterialItem> meterials=new List<MeterialItem>();
            meterials.Add(a);
            meterials.Add(b);
            return meterials;
        }
    }
}
