/*
 * Builds and draws a bridge cross-section: the deck, the beam arrangement under it, and either the
 * pier sections or the abutment section, depending on isDrawPillar. AutoDesign must run first,
 * since it creates one PillarData per beam arrangement and fills curAbutment from the deck and
 * from the first and last arrangements. Draw copies the scale settings onto each sub-object and
 * adds it as a managed entity. It positions the parts using the deck paving thickness, the beam
 * height in mm and a fixed 42 offset.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Jalrimex;
namespace GARMERIO
{
    class GeneralBlockDM : BaseBlock
    {
        internal string PillarName = "";
        internal DeckData deck = new DeckData();
        internal DeckBeamArrange curBeamArrange = new DeckBeamArrange();     
        internal AbutmentData curAbutment = new AbutmentData();
        internal List<PillarData> pillarEntities = new List<PillarData>();
        internal bool isDrawPillar = true;
        internal double drawPillarColumnH = 5;
        internal double drawPillarPileL = 5;
        internal double drawAbutmentPileL = 8;
        public GeneralBlockDM() { }
        /// <summary>
        /// MemberwiseClone copies the scalar settings. The list and the three data members are then
        /// replaced with their own clones, so the copy holds separate objects for them.
        /// </summary>
        public object Clone() 
        {
            GeneralBlockDM tmp = (GeneralBlockDM)this.MemberwiseClone();
            tmp.pillarEntities = new List<PillarData>();
            for (int i = 0; i < this.pillarEntities.Count; i++)
            {
                tmp.pillarEntities.Add((PillarData)this.pillarEntities[i].Clone());
            }
            tmp.curAbutment = (AbutmentData)this.curAbutment.Clone();
            tmp.deck = (DeckData)this.deck.Clone();
            tmp.curBeamArrange = (DeckBeamArrange)(this.curBeamArrange.Clone());
            return tmp;
        }
        internal double GetBeamH_MM()
        {
            return curBeamArrange.BeamHmm;
        }
        /// <summary>
        /// Throws when no beam arrangement exists, before any pillar is created.
        /// </summary>
        public void AutoDesign()
        {
            double blockZLH = 1700;
            if (curBeamArrange.beamArrange.Count == 0)
            {
                throw new Exception("上部结构未定义");
            }
            // Designs one pier per arrangement (cap, then column, then base) and appends it to
            // whatever pillarEntities already holds.
            for (int i = 0; i < curBeamArrange.beamArrange.Count; i++)
            {
                PillarData tmp = new PillarData();
                tmp.AutoDesignGaiLiangByBeams(curBeamArrange.beamArrange[i]);
                tmp.AutoDesignColumn(CommonSimbel.initPillarDist);
                tmp.AutoDesignBase();
                pillarEntities.Add(tmp);              
            }          
            curAbutment.DimScale = this.DimScale;
            curAbutment.DL = deck.DL;
            curAbutment.DR = deck.DR;
            // The abutment block lengths come from the left overhang of the first arrangement and
            // the right overhang of the last, each less blockLx.
            BeamArrange bfirst = curBeamArrange.beamArrange[0];
            BeamArrange bend = curBeamArrange.beamArrange[ curBeamArrange.beamArrange.Count - 1];
            curAbutment.blockL1 = bfirst.beamXuanBiLeft - curAbutment.blockLx;
            curAbutment.blockL2 = bend.beamXuanBiRight - curAbutment.blockLx;
            curAbutment.zlH = blockZLH;
            curAbutment.PvH = deck.PaveDnH + deck.PaveUpH;
            curAbutment.itl = deck.itr;
            curAbutment.itr = deck.itl;
            curAbutment.SetPileDist(CommonSimbel.initPillarDist);
            // After this, sDist holds a single entry, the pile's D.
            curAbutment.sDist.Clear();
            curAbutment.sDist.Add(this.curAbutment.pile.D);        
        }
        public override void Draw(DatabaseToAcad block)
        {
            deck.DrawScale = DrawScale;
            deck.DimScale = DimScale;
            deck.DimLfac = DimLfac;
            deck.curBeamName = this.curBeamArrange.BeamString;           
            DotNetEntity ent1 = new DotNetEntity();         
            ent1.Position = new Point3d(0, 0, 0);
            ent1.SetManagedObject(deck);
            block.AddEntity(ent1);          
            curBeamArrange.DrawScale = DrawScale;
            curBeamArrange.DimScale = DimScale;
            curBeamArrange.DimLfac = DimLfac;
            DotNetEntity ent3 = new DotNetEntity();
            // The beam arrangement hangs below the deck by the total paving thickness plus the
            // beam height in mm.
            ent3.Position = new Point3d(0, -deck.PaveHsum- GetBeamH_MM(), 0);
            ent3.SetManagedObject(curBeamArrange);
            block.AddEntity(ent3);
            // A diagonal line is drawn corner to corner across each bounding box on gz1layer.
            Rectangle bb = deck.GetBoundingBoxSlow();
            block.AddLine(bb.LeftDown, bb.RightTop, CommonLayer.gz1layer);
             bb = curBeamArrange.GetBoundingBoxSlow();
            block.AddLine(bb.LeftDown, bb.RightTop, CommonLayer.gz1layer);
            double beamH = curBeamArrange.BeamHmm;
            if(this.isDrawPillar)
            {//如果绘制桥墩断面
                int tmpcount = this.pillarEntities.Count;
                for (int i = 0; i < tmpcount; ++i)
                {
                    // Each pier is drawn from a clone, so the draw-only heights set below do not
                    // change the stored entries.
                    PillarData pd2 = (PillarData)this.pillarEntities[i].Clone();
                    pd2.IsDrawGeneral = true;
                    // The sub-height is the beam height plus the paving thickness plus 42, the
                    // same 42 used for subH in the abutment branch.
                    pd2.SetSubH(beamH + deck.PaveHsum + 42, beamH + deck.PaveHsum + 42);
                    // The metre settings are multiplied by 1000. The default drawPillarColumnH of
                    // 5 gives 5000, and the same applies to the pile length.
                    pd2.SetDeckDownToColumnDownH(this.drawPillarColumnH * 1000);
                    pd2.SetDownSideDrawH_MM(drawPillarPileL * 1000, true);
                    PillarBlocks pb = pd2.GetBlockLM();
                    pb.DrawScale = DrawScale;
                    pb.DimScale = DimScale;
                    pb.DimLfac = DimLfac;
                    // The pier is placed at its road offset times 1000 on the deck cross-slope
                    // given by itl and itr.
                    Point3d pos = AcadAssist.GetSlopPoint(pd2.OffsetToRoad * 1000, deck.itl, deck.itr);
                    DotNetEntity dne = new DotNetEntity();
                    dne.SetManagedObject(pb);
                    dne.Position = pos;
                    block.AddEntity(dne);
                    if (i==0)
                    {
                        pd2.GetSumDrawH();
                    }
                }
                // For the ZhuangZhu abutment type nothing is added. Otherwise tsH + ctH pushes the
                // title further down.
                double yDistAdd = this.curAbutment.QtType == AbutmentData.QTType.ZhuangZhu ? 0 : curAbutment.tsH + curAbutment.ctH;
                block.AddTitle(new Point3d(0, -beamH - curAbutment.tmH - yDistAdd - curAbutment.pile.PileDrawL - block.style.DimSecondLayer, 0), "桥墩断面(" + PillarName+")");
            }
            else
            {//如果绘制桥台断面
                double subH = 42;
                // The deck edges at -DL and DR on the cross-slope are lowered by PaveUpH to give
                // the starting points of the two side lines.
                Point3d left = deck.GetSlopPoint( - deck.DL, deck.itl, deck.itr);
                Point3d right = deck.GetSlopPoint( deck.DR, deck.itl, deck.itr);
                left = new Point3d(left.X, left.Y - deck.PaveUpH, 0);
                right = new Point3d(right.X, right.Y - deck.PaveUpH, 0);
                // Each side line drops by beamH + 42 + PaveDnH - blockH, so a taller abutment
                // block gives shorter lines.
                block.AddLine(left, left - Vector3d.YAxis * (beamH + subH+ deck.PaveDnH - curAbutment.blockH), CommonLayer.gz1layer);
                block.AddLine(right, right - Vector3d.YAxis * (beamH + subH+ deck.PaveDnH - curAbutment.blockH), CommonLayer.gz1layer);  
                AbutmentBlockLM ablm = curAbutment.GetBlockLM();
                ablm.DrawScale = DrawScale;
                ablm.DimScale = DimScale;
                ablm.DimLfac = DimLfac;
                ablm.IsDrawGeneral = true;
                ablm.pile.PileDrawL = this.drawAbutmentPileL*1000;
                DotNetEntity dne = new DotNetEntity();
                dne.SetManagedObject(ablm);
                // The abutment sits at the underside of the paving, the beam and the 42 offset.
                dne.Position = new Point3d(0, -deck.PaveHsum - beamH - 42, 0);
                block.AddEntity(dne);                              
                double yDistAdd = this.curAbutment.QtType == AbutmentData.QTType.ZhuangZhu ? 0 : curAbutment.tsH + curAbutment.ctH;
                block.AddTitle(new Point3d(0, -beamH - curAbutment.tmH - yDistAdd - curAbutment.pile.PileDrawL - block.style.DimSecondLayer, 0), "桥台断面");                      
            }
        }
    }
}
