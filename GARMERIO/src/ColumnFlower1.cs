/*
 * Keeps blockLM and blockCM in step and hands out separate block objects for drawing. The height
 * properties and SetHsub write the same value into both blocks, while the getters read blockLM.
 * GetBlockLM and GetBlockCM copy stored fields into new blocks. GetBlockPMU and GetBlockPMD build
 * plan blocks from the upper (dzX1, dzY1) or lower (dzX, dzY) sizes.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    class ColumnFlower1 : BaseEntity
    {       
       internal bool IsDrawGeneral = false;
       internal double dzPM_R = 50;
       internal double dimScale = 80;
       
       internal ColumnFlowerBlockLM1 blockLM = new ColumnFlowerBlockLM1();
       internal ColumnFlowerBlockCM blockCM = new ColumnFlowerBlockCM();

       internal ColumnFlower1()
       {
       }

       #region  Clone
       /// <summary>
       /// MemberwiseClone copies references only. Both block fields are therefore replaced with
       /// their own Clone results instead of the references it copied.
       /// </summary>
       public Object Clone()
        {
            ColumnFlower1 cFClone = (ColumnFlower1)this.MemberwiseClone();
            cFClone.blockLM = (ColumnFlowerBlockLM1) blockLM.Clone();
            cFClone.blockCM = (ColumnFlowerBlockCM)blockCM.Clone();
            return cFClone;
        }
        #endregion Clone

        /// <summary>
        /// Reads from blockLM but writes both blocks, so the two stay equal only while changes go
        /// through these setters.
        /// </summary>
        internal double dzH
        {
            get { return blockLM.dzH; }
            set
            {
                blockLM.dzH = value;
                blockCM.dzH = value;
            }
        }

        internal double dzH1
        {
            get { return blockLM.dzH1; }
            set
            {
                blockLM.dzH1 = value;
                blockCM.dzH1 = value;
            }
        }

        internal double subH1
        {
            get { return blockLM.subH1; }
            set
            {
                blockLM.subH1 = value;
                blockCM.subH1 = value;
            }
        }

        internal double subH2
        {
            get { return blockLM.subH2; }
            set
            {
                blockLM.subH2 = value;
                blockCM.subH2 = value;
            }
        }

        /// <summary>
        /// Same effect as setting subH1 and subH2 through their properties.
        /// </summary>
        internal void SetHsub(double Hsub1, double Hsub2)
        {
            blockLM.subH1 = Hsub1;
            blockLM.subH2 = Hsub2;

            blockCM.subH1 = Hsub1;
            blockCM.subH2 = Hsub2;

        }


       /// <summary>
       /// Field-by-field copy into a new block, so the caller can change or draw it without
       /// touching blockLM. A field of ColumnFlowerBlockLM1 that is not listed here keeps the new
       /// block's own default.
       /// </summary>
       internal  BaseBlock GetBlockLM()
       {
           ColumnFlowerBlockLM1 tempblock = new ColumnFlowerBlockLM1();
           tempblock.dzH = blockLM.dzH;
           tempblock.dzX = blockLM.dzX;
           tempblock.dzH1 = blockLM.dzH1;
           tempblock.dzX1 = blockLM.dzX1;
           tempblock.dzRW = blockLM.dzRW;
           tempblock.dzRI = blockLM.dzRI;
           tempblock.isOneColumnHaveCut = blockLM.isOneColumnHaveCut  ;
           tempblock.cutX2 = blockLM.cutX2;
           tempblock.cutY = blockLM.cutY;
           tempblock.isKuodaLineX = blockLM.isKuodaLineX;
           tempblock.isKuodaLineY = blockLM.isKuodaLineY;
           tempblock.zzX = blockLM.zzX;
           tempblock.zzD = blockLM.zzD;
           tempblock.zzH = blockLM.zzH;
           tempblock.subH1 = blockLM.subH1;
           tempblock.subH2 = blockLM.subH2;
           tempblock.drawScale = blockLM.drawScale;
           tempblock.IsDrawGeneral = blockLM.IsDrawGeneral;
           tempblock.OffsetToRoad = blockLM.OffsetToRoad;
           return tempblock;                                          
          
       }

       internal  BaseBlock GetBlockCM()
       {
           ColumnFlowerBlockCM tempblock = new ColumnFlowerBlockCM();
           // Height comes from blockLM, not blockCM; the dzH setter keeps the two equal.
           tempblock.dzH = blockLM.dzH;
           tempblock.dzY = blockCM.dzY;
           tempblock.dzRY = blockCM.dzRY;
           tempblock.dzH1 = blockCM.dzH1;
           tempblock.dzY1 = blockCM.dzY1;
           tempblock.isKuodaLineY = blockCM.isKuodaLineY;

           // Forced off in the returned block, whatever blockCM holds.
           tempblock.isHaveTopXL = false  ; 
           tempblock.xlH1 = blockCM.xlH1;
           tempblock.xlH2 = blockCM.xlH2;
           tempblock.xlH3 = blockCM.xlH3;
           tempblock.xlW = blockCM.xlW;
           tempblock.zzY = blockCM.zzY;
           tempblock.zzD = blockCM.zzD;
           tempblock.zzH = blockCM.zzH;
           tempblock.subH1 = blockCM.subH1;
           tempblock.subH2 = blockCM.subH2;
           tempblock.drawScale = blockCM.drawScale;
           tempblock.IsDrawGeneral = blockCM.IsDrawGeneral;
           tempblock.OffsetToRoad = blockCM.OffsetToRoad;
           return tempblock;
       }

       /// <summary>
       /// Plan block for the upper section. It uses the dzX1 and dzY1 sizes and sets isUpside true,
       /// so Draw takes the top path. The corner radius is dzPM_R, 50 by default.
       /// </summary>
       internal BaseBlock GetBlockPMU()
       {
           ColumnFlowerBlockPM tempblock = new ColumnFlowerBlockPM();
           tempblock.IsDrawGeneral = blockLM.IsDrawGeneral;
           tempblock.isUpside = true;

           tempblock.dzX = blockLM.dzX1;
           tempblock.dzY = blockCM.dzY1;
           tempblock.dzR = dzPM_R;
           return tempblock;

       }

       /// <summary>
       /// Lower-section counterpart, using dzX and dzY with isUpside false, so the notch uses cutX1
       /// and no squares are drawn.
       /// </summary>
       internal BaseBlock GetBlockPMD()
       {
           ColumnFlowerBlockPM tempblock = new ColumnFlowerBlockPM();
           tempblock.IsDrawGeneral = blockLM.IsDrawGeneral;
           tempblock.isUpside = false;

           tempblock.dzX = blockLM.dzX;
           tempblock.dzY = blockCM.dzY;
           tempblock.dzR = dzPM_R;
           return tempblock;
       }

       /// <summary>
       /// Returns an empty list.
       /// </summary>
       internal List<MeterialItem> GetMeterial()
       {
           List<MeterialItem> pItems = new List<MeterialItem>();
           return pItems;
       }

    }
}
