/*
 * Holds the parameters of one BaseChenTai with its piles and turns them into drawing blocks and a
 * material list. Plan size and pile diameter live inside blockPM, while height, cushion and
 * pile-length values are plain fields. GetBlockLM and GetBlockCM copy both kinds into new
 * ChenTaiBlockLM objects, one per horizontal direction.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;
using GARMERIO;
using _CAD = Autodesk.AutoCAD.ApplicationServices.Application;
using CalveFen;
namespace GARMERIO
{
  internal  class BaseChenTai : BaseEntity
    {

        internal double dimScale = 80;
        internal double ctH = 2000;
        /// <summary>
        /// ctX, ctY and PileD store nothing here: they read and write blockPM, so replacing blockPM
        /// changes them, and they travel with any copy of it.
        /// </summary>
        internal double ctX { get {return blockPM.ctX; } set { blockPM.ctX = value; }  }
        internal double ctY { get { return blockPM.ctY; } set { blockPM.ctY = value; } }
        internal ChenTaiBlockPM blockPM = new ChenTaiBlockPM();
        internal double PileL = 30000;
        internal double PileD { get { return blockPM.PileD; } set { blockPM.PileD= value; } }
        internal double PileDrawL = 10000, cursionH = 100, cursionW = 100;
        internal double drawScale = 1;
        internal bool drawPileInGeneral=false;
        internal bool IsDrawGeneral = false;
        public object Clone()
        {
            BaseChenTai newC = (BaseChenTai)this.MemberwiseClone();
            // MemberwiseClone alone would leave both objects pointing at one blockPM, so edits to
            // ctX, ctY or PileD on the clone would reach the original; copying blockPM keeps them
            // apart.
            newC.blockPM = (ChenTaiBlockPM)this.blockPM.Clone();
            return newC;
        }
        internal ChenTaiBlockPM GetBlockPM()
        {
            // Returns a copy rather than blockPM itself, with this object's IsDrawGeneral laid
            // over it, so changes to the returned block do not flow back.
            ChenTaiBlockPM pb = (ChenTaiBlockPM)blockPM.Clone();
            pb.IsDrawGeneral = this.IsDrawGeneral;
            return pb;
        }
        internal BaseBlock GetBlockLM()
        {
            ChenTaiBlockLM a = new ChenTaiBlockLM();
            a.IsDrawGeneral = this.IsDrawGeneral;
            a.ctH = this.ctH;
            a.ctX = this.ctX;
            a.cursionH = this.cursionH;
            a.cursionW = this.cursionW;
            a.PileL = this.PileL;
            a.PileDrawL = this.PileDrawL;
            a.PileDistToBprder.Clear();
            a.PileDistToBprder.AddRange(blockPM.GetXDist());
            a.PileDrawL = this.PileDrawL;
            return a;
        }
        internal BaseBlock GetBlockCM()
        {
            ChenTaiBlockLM a = new ChenTaiBlockLM();
            a.IsDrawGeneral = this.IsDrawGeneral;
            a.ctH = this.ctH;
            // Reuses ChenTaiBlockLM for the Y direction by passing ctY as its ctX and the Y
            // spacings from blockPM, so one block type serves both directions.
            a.ctX = this.ctY;
            a.cursionH = this.cursionH;
            a.cursionW = this.cursionW;
            a.PileL = this.PileL;
            a.PileDrawL = this.PileDrawL;
            a.PileDistToBprder.Clear();
            a.PileDistToBprder.AddRange(blockPM.GetYDist());
            a.PileDrawL = this.PileDrawL;
            return a;
        }
        internal List<Point3d> GetPilePosition()
        {
            return this.blockPM.GetPointsArray();
        }
        internal List<MeterialItem> GetMeterial()
        {
            MeterialItem a = new MeterialItem();
            a.BriPartName1 = BridgePartName.fnPillar;
            a.BriPartName2 = BridgePartName.ChengTai;
            a.MetrialName = MetrialName.C30;
            // Body volume is ctX × ctY × ctH, scaled down by 1e9; with ctX 5000, ctY 3000 and ctH
            // 2000 that is 3e10 / 1e9 = 30.
            a.Amount = this.ctX * this.ctY * this.ctH;
            a.Amount = a.Amount / 1000000000;

            MeterialItem b = new MeterialItem();
            b.BriPartName1 = BridgePartName.fnPillar;
            b.BriPartName2 = BridgePartName.DianChen;
            b.MetrialName = MetrialName.C15;
            // The cushion is cursionW wider on every side, so twice cursionW is added to both plan
            // sizes; 5000 × 3000 with cursionW 100 and cursionH 100 gives 5200 × 3200 × 100 =
            // 1.664e9, or 1.664 after scaling.
            b.Amount = (this.ctX+this.cursionW*2) * (this.ctY+this.cursionW*2) * this.cursionH;
            b.Amount = b.Amount / 1000000000;

            MeterialItem c = new MeterialItem();
            c.BriPartName1 = BridgePartName.fnPillar;
            c.BriPartName2 = BridgePartName.Pile;
            c.MetrialName = MetrialName.C30W;
            // Each pile counts as a solid circle of area π·PileD²/4 over the full PileL, not
            // PileDrawL, times the number of entries in blockPM.pile.
            c.Amount = Math.PI * this.PileD * this.PileD * 0.25 * this.PileL*this.blockPM.pile.Count;
            c.Amount = c.Amount / 1000000000;

            MeterialItem d = new MeterialItem();
            d.BriPartName1 = BridgePartName.fnPillar;
            d.BriPartName2 = BridgePartName.Pile;
            d.MetrialName = MetrialName.PilePipe;
            // Length in metres, counted as three per pile over the number of piles.
            d.Amount = this.PileL *this.blockPM.pile.Count*3;
            d.Amount = d.Amount / 1000;

            List<MeterialItem> meterials = new List<MeterialItem>();
            meterials.Add(a);
            meterials.Add(b);
            meterials.Add(c);
            meterials.Add(d);
            return meterials;

        }
    }
}
