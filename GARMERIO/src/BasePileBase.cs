/*
 * Holds pile-foundation data in one PileBaseBlockLM and builds from it the drawing blocks and a
 * quantity list for the foundation. SetPileDist loads the spacing list. GetBlockPM, GetBlockLM,
 * GetBlockCM and GetPilePosition then each build a new block from that shared state. GetMeterial
 * reads the same fields to work out concrete and other amounts.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    class BasePileBase : BaseEntity
    {
        internal bool IsDrawGeneral = false;


        internal double dimScale = 80;
        internal PileBaseBlockLM blockLM = new PileBaseBlockLM();
        internal BasePileBase()
        {
        }

        /// <summary>
        /// Stores a copy of dist, so later edits to the caller's list do not reach blockLM.
        /// Elsewhere in this class the pile count is taken as the spacing count plus one.
        /// </summary>
        internal void SetPileDist(List<double> dist, bool isDimDist)
        {
            blockLM.PileDists.Clear();
            blockLM.PileDists = new List<double>(dist);
            blockLM.IsDimPileDist = isDimDist;
        }

        internal PileBaseBlockPM GetBlockPM()
        {
            PileBaseBlockPM tempBlock = new PileBaseBlockPM();
            tempBlock.IsDrawGeneral = this.IsDrawGeneral;
            tempBlock.PileDists = new List<double>(blockLM.PileDists);
            tempBlock.PileD = blockLM.PileD;
            tempBlock.PileDrawL = blockLM.PileDrawL;

            return tempBlock;
        }

        internal BaseBlock GetBlockLM()
        {
            PileBaseBlockLM tempBlock = (PileBaseBlockLM)blockLM.Clone();
            tempBlock.IsDrawGeneral =IsDrawGeneral;
            tempBlock.PileDrawL = blockLM.PileDrawL;
            return tempBlock;

        }

       internal BaseBlock GetBlockCM()
        {
            PileBaseBlockLM tempBlock = (PileBaseBlockLM)blockLM.Clone();
            tempBlock.IsDrawGeneral = this.IsDrawGeneral;
            // This view keeps no spacings and sets isHaveXL_CM instead.
            tempBlock.PileDists.Clear();
            tempBlock.isHaveXL_CM = true;
            tempBlock.PileDrawL = blockLM.PileDrawL;
            return tempBlock;
        }

       /// <summary>
       /// Builds the same plan block as GetBlockPM and returns the positions that block computes.
       /// </summary>
       internal List<Point3d> GetPilePosition()
       {
           PileBaseBlockPM tempBlock = new PileBaseBlockPM();
           tempBlock.IsDrawGeneral = this.IsDrawGeneral;
           tempBlock.PileDists = new List<double>(blockLM.PileDists);
           tempBlock.PileD = blockLM.PileD;
           tempBlock.PileDrawL = blockLM.PileDrawL;
           return tempBlock.GetPilePosition();
       }

       internal List<MeterialItem> GetMeterial()
       {           
           //桩顶设计标高-桩底设计标高                
           MeterialItem item1 = new MeterialItem();
           item1.BriPartName1 = BridgePartName.fnPillar;
           item1.BriPartName2 = BridgePartName.Pile;
           item1.MetrialName = MetrialName.C30;
           // Circle area times pile length times pile count, where the count is spacings plus one.
           // For example, PileD 1200, PileL 20000 and two spacings give 1,130,973 × 20000 × 3 ≈
           // 6.79e10, which the next line divides by 1e9 to about 67.86.
           item1.Amount =Math.PI * blockLM.PileD * blockLM.PileD * 0.25 * blockLM.PileL * (blockLM.PileDists.Count + 1);
           item1.Amount = item1.Amount / 1000000000;

           MeterialItem item2=new MeterialItem ();
           item2.BriPartName1 = BridgePartName.fnPillar;
           item2.BriPartName2 = BridgePartName.Pile;
           item2.MetrialName = MetrialName.PilePipe;
           // Pile length times pile count times 3, then divided by 1000. With PileL 20000 and
           // three piles that is 180000 / 1000 = 180.
           item2.Amount = blockLM.PileL*(blockLM.PileDists.Count + 1) * 3;
           item2.Amount = item2.Amount/1000;

           MeterialItem item3 = new MeterialItem();
           item3.BriPartName1 = BridgePartName.fnPillar;
           item3.BriPartName2 = BridgePartName.XiLiang;
           item3.MetrialName = MetrialName.C30;
           // Beam section (xlH × xlW) times the Math2.sum result over the spacings, less one pile
           // diameter per spacing. The result is then scaled down by 1e9 like item1.
           item3.Amount = blockLM.xlH * blockLM.xlW * (CalveFen.Math2.sum(blockLM.PileDists) - blockLM.PileDists.Count * blockLM.PileD);
           item3.Amount =  item3.Amount /  1000000000;

           var item = new List<MeterialItem>();
           item.Add(item1);
           item.Add(item2);
           item.Add(item3);
           return item;
       }

    }
}
