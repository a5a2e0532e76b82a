/*
 * Models one bridge pillar as an upper part, a cap beam (GaiLiang) or one of three column kinds,
 * standing on a lower part: a pile base, a pile cap (ChenTai) or a spread base (KuoDaBase). Two
 * enum fields pick the active parts, and almost every method branches on them to forward the work
 * to the matching component object. The AutoDesign methods derive component dimensions from a beam
 * layout and column spacing. Drawing methods push the shared scale and draw flags into every
 * component, stack the upper and lower blocks into PillarBlocks views, and DrawPaper places those
 * views with a table on a drawing sheet.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CalveFen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Jalrimex;

namespace GARMERIO
{
    class PillarData : BaseEntity
    {
        /// <summary>
        /// Chooses which of the four upper-part objects is used; the dispatching methods read only
        /// that object and leave the others untouched.
        /// </summary>
        internal PillarUpType pillarUpSidetype;
        /// <summary>
        /// Chooses which of the three lower-part objects is used, in the same way as the upper-side
        /// choice.
        /// </summary>
        internal PillarDownType pillarDownSidetype;
        /// <summary>
        /// Lateral offset of the pillar from the road line; the AutoDesign code sets it to the
        /// midpoint of the beam span, (beamStartX + beamEndX) / 2.
        /// </summary>
        internal double OffsetToRoad;
        /// <summary>
        /// Drawing scale copied into every component before any block is built; DrawPaper also
        /// multiplies its sheet offsets and the 40-unit pile draw length by it.
        /// </summary>
        internal double DimScale = 80;
        internal double drawScale = 1;
        /// <summary>
        /// Copied into all seven components before each block is built; DrawPaper sets it to false
        /// on this instance and leaves it that way.
        /// </summary>
        internal bool IsDrawGeneral = true;
        /// <summary>
        /// Copied onto the pile-cap or pile-base plan block in GetBlockBaseUp; DrawPaper clears it
        /// for good.
        /// </summary>
        internal bool IsDimPile = true;
        /// <summary>
        /// All seven component objects exist from construction, whatever type is chosen, so
        /// switching a type enum never meets a null component.
        /// </summary>
        internal ColumnLine columnLine = new ColumnLine();
        internal ColumnFlower1 columnFlower1 = new ColumnFlower1();
        internal ColumnFlower2 columnFlower2 = new ColumnFlower2();
        internal ColumnGailiang columnGailiang = new ColumnGailiang();
        internal BaseKuoDa baseKuoda = new BaseKuoDa();
        internal BaseChenTai baseChentai = new BaseChenTai();
        internal BasePileBase basePileBase = new BasePileBase();

        internal enum PillarUpType
        {
            GaiLiang,
            LineColumn,
            FlowerColumn,
            FlowerColumn2
        }
        internal enum PillarDownType
        {
            PileBase,
            ChenTai,
            KuoDaBase
        }

        /// <summary>
        /// Upper and lower sides both report the same stored offset.
        /// </summary>
        internal double PillarUpOffsetToRoad
        {
            get
            {
                return OffsetToRoad;
            }
        }
        internal double PillarDnOffsetToRoad
        {
            get
            {
                return OffsetToRoad;
            }
        }

        /// <summary>
        /// MemberwiseClone copies the enums, numbers and flags, then each component is cloned
        /// separately so the copy does not share component objects with this instance.
        /// </summary>
        public object Clone()
        {
            PillarData temp = (PillarData)this.MemberwiseClone();
            temp.columnLine = (ColumnLine)columnLine.Clone();
            temp.columnFlower1 = (ColumnFlower1)columnFlower1.Clone();
            temp.columnFlower2 = (ColumnFlower2)columnFlower2.Clone();
            temp.columnGailiang = (ColumnGailiang)columnGailiang.Clone();
            temp.baseKuoda = (BaseKuoDa)baseKuoda.Clone();
            temp.baseChentai = (BaseChenTai)baseChentai.Clone();
            temp.basePileBase = (BasePileBase)basePileBase.Clone();
            return temp;
        }
        public override string GetEntityShowName()
        {
            return "桥墩";
        }
        public override int GetEntityShowIndex()
        {
            return 3;
        }
        /// <summary>
        /// Opens the editor only when the tree node text equals this entity's display name; the
        /// form gets this instance through a static field set before it is created, and any other
        /// text gives null.
        /// </summary>
        public override Form GetEntityForm(string nodeText)
        {
            if (nodeText == GetEntityShowName())
            {
                PillarForm.pillar = this;
                return new PillarForm();
            }
            return null;
        }
       
        /// <summary>
        /// Lays out cap-beam block distances from the beam arrangement and sets the cap overhangs
        /// and road offset; for column types it only sets the road offset.
        /// </summary>
        internal void AutoDesignGaiLiangByBeams(BeamArrange beamArrange)
        {
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                // zzDistToBlock is rebuilt from scratch, alternating a gap between bearings and a
                // bearing pair width for each beam, closed by end widths at both sides.
                columnGailiang.zzDistToBlock.Clear();
                List<double> beamSjf = new List<double>(beamArrange.beamSjf);
                if (beamSjf.Count == 0)
                {
                    // With no gaps given, the list is sized with beams.Count - 1, one entry per
                    // gap between adjacent beams, which the loop reads as beamSjf[i - 1].
                    Array2.ResizeNotClean(ref beamSjf, beamArrange.beams.Count - 1);
                }
                // Example with two beams, xjdkWx 500, TopWidth 2400, BeamZX2 800 and gap 20: i = 0
                // adds 500 + 1200 - 800 = 900 and 1600; i = 1 adds 400 + 400 + 20 = 820, 1600,
                // then 400 + 500 = 900, giving 900, 1600, 820, 1600, 900.
                for (int i = 0; i < beamArrange.beams.Count; i++)
                {
                    // Only this branch runs for a single beam, so it also adds the closing end
                    // width for that case. With n >= 2 beams the list holds 2n + 1 entries.
                    if (i == 0)
                    {
                        columnGailiang.zzDistToBlock.Add(columnGailiang.xjdkWx + beamArrange.beams[0].TopWidth * 0.5 - beamArrange.beams[0].BeamZX2);
                        columnGailiang.zzDistToBlock.Add(beamArrange.beams[0].BeamZX2 * 2);
                        if (beamArrange.beams.Count == 1)
                            columnGailiang.zzDistToBlock.Add(beamArrange.beams[0].TopWidth * 0.5 - beamArrange.beams[0].BeamZX2 + columnGailiang.xjdkWx);
                    }
                    else if (i == beamArrange.beams.Count - 1)
                    {
                        // pre and sur are the parts of the two neighbouring beams' top widths that
                        // lie outside their bearing pairs; with the gap between beams they make up
                        // the distance between the bearing pairs.
                        double pre = beamArrange.beams[i-1].TopWidth * 0.5 - beamArrange.beams[i-1].BeamZX2;
                        double sur = beamArrange.beams[i].TopWidth * 0.5 - beamArrange.beams[i].BeamZX2;
                        columnGailiang.zzDistToBlock.Add(pre + sur + beamSjf[i-1]);
                        columnGailiang.zzDistToBlock.Add(beamArrange.beams[i].BeamZX2 * 2);
                        columnGailiang.zzDistToBlock.Add(beamArrange.beams[i].TopWidth * 0.5 - beamArrange.beams[i].BeamZX2 + columnGailiang.xjdkWx);
                    }
                    else
                    {
                        double pre = beamArrange.beams[i - 1].TopWidth * 0.5 - beamArrange.beams[i - 1].BeamZX2;
                        double sur = beamArrange.beams[i].TopWidth * 0.5 - beamArrange.beams[i].BeamZX2;
                        columnGailiang.zzDistToBlock.Add(pre + sur + beamSjf[i-1]);
                        columnGailiang.zzDistToBlock.Add(beamArrange.beams[i].BeamZX2 * 2);
                    }

                }
                // Beams entirely on one side of the road line: the cap is centred on the beam span
                // and its two skew values are mirrored, so itr = -itl here and itl = -itr in the
                // positive branch.
                if (beamArrange.beamStartX < 0 && beamArrange.beamEndX < 0)
                {
                    columnGailiang.itl = beamArrange.itl;
                    columnGailiang.itr = -beamArrange.itl;
                    columnGailiang.itlx = columnGailiang.itl;
                    columnGailiang.itrx = columnGailiang.itr;
                    // Full cap length is the span plus end widths and end blocks on both sides,
                    // e.g. start -10000, end -2000, xjdkWx 500, blockL 300 give 8000 + 1000 + 600
                    // = 9600, so DL = 4800 - beamXuanBiLeft.
                    double LLL = beamArrange.beamEndX - beamArrange.beamStartX + columnGailiang.xjdkWx * 2 + columnGailiang.blockL * 2;
                    columnGailiang.DL = LLL * 0.5 - beamArrange.beamXuanBiLeft;
                    columnGailiang.DR = LLL * 0.5 - beamArrange.beamXuanBiRight;
                    OffsetToRoad = (beamArrange.beamStartX + beamArrange.beamEndX) * 0.5;
                }
                else if (beamArrange.beamStartX > 0 && beamArrange.beamEndX > 0)
                {
                    columnGailiang.itl = -beamArrange.itr;
                    columnGailiang.itr = beamArrange.itr;
                    columnGailiang.itlx = columnGailiang.itl;
                    columnGailiang.itrx = columnGailiang.itr;
                    double LLL = beamArrange.beamEndX - beamArrange.beamStartX + columnGailiang.xjdkWx * 2 + columnGailiang.blockL * 2;
                    columnGailiang.DL = LLL * 0.5 - beamArrange.beamXuanBiLeft;
                    columnGailiang.DR = LLL * 0.5 - beamArrange.beamXuanBiRight;
                    OffsetToRoad = (beamArrange.beamStartX + beamArrange.beamEndX) * 0.5;
                }
                else
                {
                    columnGailiang.itl = beamArrange.itl;
                    columnGailiang.itr = beamArrange.itr;
                    columnGailiang.itlx = columnGailiang.itl;
                    columnGailiang.itrx = columnGailiang.itr;
                    columnGailiang.DL = -beamArrange.beamStartX - beamArrange.beamXuanBiLeft + columnGailiang.xjdkWx + columnGailiang.blockL;
                    columnGailiang.DR = beamArrange.beamEndX - beamArrange.beamXuanBiRight + columnGailiang.xjdkWx + columnGailiang.blockL;
                    columnGailiang.OffsetToRoad = 0;
                }
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                OffsetToRoad = (beamArrange.beamStartX + beamArrange.beamEndX) * 0.5;
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                OffsetToRoad = (beamArrange.beamStartX + beamArrange.beamEndX) * 0.5;
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                OffsetToRoad = (beamArrange.beamStartX + beamArrange.beamEndX) * 0.5;
            }
        }     
        internal void AutoDesignColumn(double columnDist)
        {
            // Spacing is only set where the upper type stores it; flower column types are left as
            // they are.
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                // Column count is LL / columnDist rounded with Math.Round's default to-even rule,
                // e.g. 12000 / 5000 = 2.4 gives 2 columns and one spacing, and 2.5 also gives 2; a
                // zero columnDist yields infinity and Convert.ToInt32 throws OverflowException.
                int ColumnCount = Convert.ToInt32(Math.Round(columnGailiang.LL / columnDist, 0));
                columnGailiang.ColumnDists.Clear();
                // One spacing fewer than columns; a count of 0 or 1 leaves ColumnDists empty.
                for (int i = 0; i < ColumnCount - 1; i++)
                {
                    columnGailiang.ColumnDists.Add(columnDist);
                }
                // Both side lengths use the first border distance, so ColumnDistToBorder must hold
                // at least one entry or this throws.
                columnGailiang.sideL1 = columnGailiang.ColumnDistToBorder[0] - columnGailiang.ColumnD * 0.5 - 200 + columnGailiang.ColumnLMOffset;
                columnGailiang.sideL2 = columnGailiang.ColumnDistToBorder[0] - columnGailiang.ColumnD * 0.5 - 200 + columnGailiang.ColumnLMOffset;
            }
            if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                columnLine.blockLM.ColumnDist.Clear();
                // A line column keeps a single spacing, which later sets the pile spacing and pile
                // cap size.
                columnLine.blockLM.ColumnDist.Add(columnDist);
            }
        }
        internal void AutoDesignBase2()
        {
            MessageBox.Show("test encode");
        }
        /// <summary>
        /// Sizes the lower part from the current column layout, so the column layout must already
        /// be set, as by AutoDesignColumn; a spread base and the flower column types are left
        /// unchanged.
        /// </summary>
        internal void AutoDesignBase()
        {
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                if (pillarDownSidetype == PillarDownType.PileBase)
                {
                    basePileBase.blockLM.PileDists.Clear();
                    // Pile spacing is copied straight from the cap-beam column spacing with skew
                    // taken into account, one pile under each column.
                    basePileBase.blockLM.PileDists.AddRange(columnGailiang.ColumnDistWithAngle());
                }
                else if (pillarDownSidetype == PillarDownType.ChenTai)
                {
                    if (pillarUpSidetype == PillarUpType.GaiLiang)
                    {
                        pillarDownSidetype = PillarDownType.ChenTai;
                        // Cap width spans all columns plus one pile diameter and 1000 more, and
                        // the cap height is reset to 1500.
                        double xdist = Math2.sum(columnGailiang.ColumnDistWithAngle()) + baseChentai.PileD + 1000;
                        double ydist = baseChentai.PileD + (baseChentai.PileD>1000?1000:1000);
                        baseChentai.ctX = xdist;
                        baseChentai.ctY = ydist;
                        baseChentai.ctH = 1500;
                        baseChentai.blockPM.PileInSide = 150;
                        baseChentai.blockPM.pile.Clear();
                        // Piles are centred: start at minus half the total border distances, then
                        // step by each distance except the last, e.g. [2000, 5000, 2000] gives
                        // -4500, then piles at -2500 and 2500.
                        double poffset = -Math2.sum(columnGailiang.ColumnDistToBorder)*0.5;
                        for (int i = 0; i < columnGailiang.ColumnDistToBorder.Count-1; i++)
                        {
                            poffset += columnGailiang.ColumnDistToBorder[i];
                            baseChentai.blockPM.pile.Add(new Point3d(poffset, 0, 0));
                        }
                    }
                }
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                if (pillarDownSidetype == PillarDownType.PileBase)
                {
                    basePileBase.blockLM.PileDists.Clear();
                    basePileBase.blockLM.PileDists.AddRange(columnLine.blockLM.ColumnDist);
                }
                else if (pillarDownSidetype == PillarDownType.ChenTai)
                {
                    // Same cap sizing as for the cap beam, but taken from the line column spacing.
                    double xdist = Math2.sum(columnLine.blockLM.ColumnDist) + baseChentai.PileD + 1000;
                    double ydist = baseChentai.PileD + (baseChentai.PileD > 1000 ? 1000 : 1000);
                    baseChentai.ctX = xdist;
                    baseChentai.ctY = ydist;
                    baseChentai.ctH = 1500;
                    baseChentai.blockPM.PileInSide = 150;
                    baseChentai.blockPM.pile.Clear();
                    // Example: spacing [5000] puts the first pile at -2500 and the second at 2500,
                    // so Count + 1 piles centred under the columns.
                    double poffset = -Math2.sum(columnLine.blockLM.ColumnDist) * 0.5;
                    baseChentai.blockPM.pile.Add(new Point3d(poffset, 0, 0));
                    // One point is added at the start and one after each spacing, one per column.
                    for (int i = 0; i < columnLine.blockLM.ColumnDist.Count; i++)
                    {
                        poffset += columnLine.blockLM.ColumnDist[i];
                        baseChentai.blockPM.pile.Add(new Point3d(poffset, 0, 0));
                    }
                }
            }
          
        }
        
        /// <summary>
        /// Total drawn height is the upper part's drawn height plus the lower part's; each defined
        /// enum value has a branch, so the exceptions are reached only for an undefined enum value.
        /// </summary>
        internal double GetSumDrawH()
        {
            double H = 0;
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                // A cap beam counts both its height to the deck and the drawn column length below
                // it.
                H = columnGailiang.GetHtoDeck() + columnGailiang.ColumnDrawL;
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                H = columnFlower1.dzH;
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                H = columnFlower2.dzH;
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                H = columnLine.blockLM.H;
            }else
            {
                throw new Exception("Pillar H");
            }

            if (pillarDownSidetype == PillarDownType.ChenTai)
            {
                // A pile cap adds its own height and the drawn pile length under it.
                H += baseChentai.ctH + baseChentai.PileDrawL;
            }
            else if (pillarDownSidetype == PillarDownType.KuoDaBase)
            {
                // A spread base adds the sum of its DH2 layers.
                H += Math2.sum(baseKuoda.DH2);
            }
            else if (pillarDownSidetype == PillarDownType.PileBase)
            {
                H += basePileBase.blockLM.PileDrawL;
            }else
            {
                throw new Exception("Pillar H");
            }
            return H;
        }
        /// <summary>
        /// Returns Wm only for a cap beam whose isT flag is set; every other case gives 0.
        /// </summary>
        internal double GetTGailiangWm
        {
            get
            {
                if(pillarUpSidetype == PillarUpType.GaiLiang && columnGailiang.isT)
                {
                    return columnGailiang.Wm;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Forwards two sub-heights to the active upper part; a line column takes only the first.
        /// </summary>
        internal void SetSubH(double subH1, double subH2)
        {
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                this.columnGailiang.SetHsub(subH1, subH2);
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                this.columnFlower1.SetHsub(subH1, subH2);
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                this.columnFlower2.SetHsub(subH1, subH2);
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                this.columnLine.SetHsub(subH1);
            }

        }
        internal void SetGaiLinagRoateAngle(double rotate)
        {

        }
        /// <summary>
        /// Sets the drawn height on all four upper-part objects at once, whatever type is active.
        /// </summary>
        internal void SetPillarDrawH_DM(double H)
        {
            this.columnLine.blockLM.H = H;
            this.columnFlower1.dzH = H;
            this.columnFlower2.dzH = H;
            this.columnGailiang.ColumnDrawL = H;
        }
        /// <summary>
        /// H is the height from the deck underside to the column bottom; the upper part's top
        /// portion is taken off to get the column body, e.g. H 8000 and Hm 1600 give ColumnDrawL
        /// 6400.
        /// </summary>
        internal void SetDeckDownToColumnDownH(double H)
        {
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                if(columnGailiang.isT)
                {
                    columnGailiang.ColumnDrawL = H - columnGailiang.Hm;
                }
                else
                {
                    columnGailiang.ColumnDrawL = H - columnGailiang.GetHtoDeck();
                }
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                columnLine.blockLM.H = H - columnLine.blockLM.Hsub1;
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                columnFlower1.dzH = H - columnFlower1.subH1;
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                columnFlower2.dzH = H - columnFlower2.subH1;
            }
        }
        
        /// <summary>
        /// Only the spread base has no piles; both pile types return true.
        /// </summary>
        internal bool IsHavePile()
        {
            if (pillarDownSidetype == PillarDownType.KuoDaBase)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Pile diameter of the active pile type, or 0 for the spread base.
        /// </summary>
        internal double GetPileD()
        {
            if (pillarDownSidetype == PillarDownType.PileBase)
                return basePileBase.blockLM.PileD;
            else if (pillarDownSidetype == PillarDownType.ChenTai)
                return baseChentai.blockPM.PileD;
            else return 0;
        }
        /// <summary>
        /// Sets the drawn pile length on both pile-based objects; with OnlyPile false the cap
        /// height is taken off, e.g. H 3200 and ctH 1500 give a cap pile length of 1700.
        /// </summary>
        internal void SetDownSideDrawH_MM(double H, bool OnlyPile)
        {
            basePileBase.blockLM.PileDrawL = H;
            baseChentai.PileDrawL = OnlyPile ? H : H - baseChentai.ctH;
        }
        /// <summary>
        /// A spread base returns a new empty list, so callers can iterate without a null check.
        /// </summary>
        internal List<Point3d> GetPilePosition()
        {
            if (pillarDownSidetype == PillarDownType.PileBase)
            {
                return basePileBase.GetPilePosition();
            }
            else if (pillarDownSidetype == PillarDownType.ChenTai)
            {
                return baseChentai.GetPilePosition();
            }
            else return new List<Point3d>();
        }
        /// <summary>
        /// Builds the elevation view: flags and scale are pushed into every component first, then
        /// the upper block is placed at the origin and the lower block at the upper block's align
        /// point so they stack.
        /// </summary>
        public PillarBlocks GetBlockLM()
        {
            this.columnGailiang.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower1.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower2.IsDrawGeneral = this.IsDrawGeneral;
            this.columnLine.IsDrawGeneral = this.IsDrawGeneral;
            this.baseKuoda.IsDrawGeneral = this.IsDrawGeneral;
            this.baseChentai.IsDrawGeneral = this.IsDrawGeneral;
            this.basePileBase.IsDrawGeneral = this.IsDrawGeneral;

            this.columnGailiang.dimScale = this.DimScale;
            this.columnFlower1.dimScale = this.DimScale;
            this.columnFlower2.dimScale = this.DimScale;
            this.columnLine.dimScale = this.DimScale;
            this.baseKuoda.dimScale = this.DimScale;
            this.baseChentai.dimScale = this.DimScale;
            this.basePileBase.dimScale = this.DimScale;

            BaseBlock b1 = null;
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                b1 = this.columnGailiang.GetBlockLM();
                // Pile spacing is synced from the column spacing before the lower block is built,
                // so the pile base block drawn below matches the columns.
                basePileBase.SetPileDist(columnGailiang.ColumnDists, false);
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                b1 = this.columnFlower1.GetBlockLM();
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                b1 = this.columnFlower2.GetBlockLM();
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                b1 = this.columnLine.GetBlockLM();
                basePileBase.SetPileDist(columnLine.blockLM.ColumnDist, false);
            }

            BaseBlock b2 = null;
            if (pillarDownSidetype == PillarDownType.KuoDaBase)
            {
                b2 = this.baseKuoda.GetBlockLM();
            }
            else if (pillarDownSidetype == PillarDownType.ChenTai)
            {
                b2 = this.baseChentai.GetBlockLM();
            }
            else if (pillarDownSidetype == PillarDownType.PileBase)
            {
                b2 = this.basePileBase.GetBlockLM();
            }
            PillarBlocks pb = new PillarBlocks();
            pb.AddBlock(b1, new Point3d());
            pb.AddBlock(b2, b1.GetAlignPoint());
            return pb;
        }
        /// <summary>
        /// Side view built the same way as the elevation, but from each component's CM block.
        /// </summary>
        public PillarBlocks GetBlockCM()
        {
            this.columnGailiang.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower1.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower2.IsDrawGeneral = this.IsDrawGeneral;
            this.columnLine.IsDrawGeneral = this.IsDrawGeneral;
            this.baseKuoda.IsDrawGeneral = this.IsDrawGeneral;
            this.baseChentai.IsDrawGeneral = this.IsDrawGeneral;
            this.basePileBase.IsDrawGeneral = this.IsDrawGeneral;

            this.columnGailiang.dimScale = this.DimScale;
            this.columnFlower1.dimScale = this.DimScale;
            this.columnFlower2.dimScale = this.DimScale;
            this.columnLine.dimScale = this.DimScale;
            this.baseKuoda.dimScale = this.DimScale;
            this.baseChentai.dimScale = this.DimScale;
            this.basePileBase.dimScale = this.DimScale;

            BaseBlock b1 = null;
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                b1 = this.columnGailiang.GetBlockCM();
                basePileBase.SetPileDist(columnGailiang.ColumnDists, false);
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                b1 = this.columnFlower1.GetBlockCM();
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                b1 = this.columnFlower2.GetBlockCM();
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                b1 = this.columnLine.GetBlockCM();
                basePileBase.SetPileDist(columnLine.blockLM.ColumnDist, false);
            }

            BaseBlock b2 = null;
            if (pillarDownSidetype == PillarDownType.KuoDaBase)
            {
                b2 = this.baseKuoda.GetBlockCM();
            }
            else if (pillarDownSidetype == PillarDownType.ChenTai)
            {
                b2 = this.baseChentai.GetBlockCM();
            }
            else if (pillarDownSidetype == PillarDownType.PileBase)
            {
                b2 = this.basePileBase.GetBlockCM();
            }
            PillarBlocks pb = new PillarBlocks();
            pb.AddBlock(b1, new Point3d());
            pb.AddBlock(b2, b1.GetAlignPoint());
            return pb;
        }
        /// <summary>
        /// Plan view of the upper part alone.
        /// </summary>
        public PillarBlocks GetBlockPillarUp()
        {
            PillarData data = this;
            this.columnGailiang.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower1.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower2.IsDrawGeneral = this.IsDrawGeneral;
            this.columnLine.IsDrawGeneral = this.IsDrawGeneral;
            this.baseKuoda.IsDrawGeneral = this.IsDrawGeneral;
            this.baseChentai.IsDrawGeneral = this.IsDrawGeneral;
            this.basePileBase.IsDrawGeneral = this.IsDrawGeneral;
            // Also sets the lower side's drawn pile length to 40 times DimScale, 3200 at scale 80;
            // the change stays on this instance after the call.
            data.SetDownSideDrawH_MM(40 * data.DimScale, true);
            this.columnGailiang.dimScale = this.DimScale;
            this.columnFlower1.dimScale = this.DimScale;
            this.columnFlower2.dimScale = this.DimScale;
            this.columnLine.dimScale = this.DimScale;
            this.baseKuoda.dimScale = this.DimScale;
            this.baseChentai.dimScale = this.DimScale;
            this.basePileBase.dimScale = this.DimScale;

            BaseBlock b1 = null;
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                b1 = this.columnGailiang.GetBlockPMU();
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                b1 = this.columnFlower1.GetBlockPMU();
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                b1 = this.columnFlower2.GetBlockPMU();
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                b1 = this.columnLine.GetBlockPMU();
            }
            PillarBlocks pb = new PillarBlocks();
            pb.AddBlock(b1, new Point3d());
            return pb;
        }
        /// <summary>
        /// Plan view of the lower part with the upper part's plan on top; both blocks sit at the
        /// origin so they overlap.
        /// </summary>
        public PillarBlocks GetBlockBaseUp()
        {
            PillarData data = this;
            this.columnGailiang.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower1.IsDrawGeneral = this.IsDrawGeneral;
            this.columnFlower2.IsDrawGeneral = this.IsDrawGeneral;
            this.columnLine.IsDrawGeneral = this.IsDrawGeneral;
            this.baseKuoda.IsDrawGeneral = this.IsDrawGeneral;
            this.baseChentai.IsDrawGeneral = this.IsDrawGeneral;
            this.basePileBase.IsDrawGeneral = this.IsDrawGeneral;
            data.SetDownSideDrawH_MM(40 * data.DimScale, true);
            this.columnGailiang.dimScale = this.DimScale;
            this.columnFlower1.dimScale = this.DimScale;
            this.columnFlower2.dimScale = this.DimScale;
            this.columnLine.dimScale = this.DimScale;
            this.baseKuoda.dimScale = this.DimScale;
            this.baseChentai.dimScale = this.DimScale;
            this.basePileBase.dimScale = this.DimScale;

            BaseBlock b1 = null;
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                b1 = this.columnGailiang.GetBlockPMD();
                basePileBase.SetPileDist(columnGailiang.ColumnDists, false);
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                b1 = this.columnFlower1.GetBlockPMD();
            }
            else if (pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                b1 = this.columnFlower2.GetBlockPMD();
            }
            else if (pillarUpSidetype == PillarUpType.LineColumn)
            {
                b1 = this.columnLine.GetBlockPMD();
                basePileBase.SetPileDist(columnLine.blockLM.ColumnDist, false);
            }
            BaseBlock b2 = null;
            if (pillarDownSidetype == PillarDownType.KuoDaBase)
            {
                b2 = this.baseKuoda.GetBlockPM();
            }
            else if (pillarDownSidetype == PillarDownType.ChenTai)
            {
                // IsDimPile is set through a cast, so GetBlockPM of each pile type must return
                // that exact block type or an InvalidCastException follows.
                b2 = this.baseChentai.GetBlockPM();
                ((ChenTaiBlockPM)b2).IsDimPile = IsDimPile;
            }
            else if (pillarDownSidetype == PillarDownType.PileBase)
            {
                b2 = this.basePileBase.GetBlockPM();
                ((PileBaseBlockPM)b2).IsDimPile = IsDimPile;
            }
            PillarBlocks pb = new PillarBlocks();
            pb.AddBlock(b1, new Point3d());
            pb.AddBlock(b2, new Point3d());
            return pb;
        }
        internal void DrawTable(DatabaseToAcad block)
        {
        }
        /// <summary>
        /// Upper-part materials come first, then lower-part materials; a type with no branch adds
        /// nothing.
        /// </summary>
        internal List<MeterialItem> GetMeterial()
        {
            List<MeterialItem> meterialItems = new List<MeterialItem>();
            if (this.pillarUpSidetype == PillarUpType.GaiLiang)
            {
                meterialItems.AddRange(this.columnGailiang.GetMeterial());
            }
            else if (this.pillarUpSidetype == PillarUpType.FlowerColumn)
            {
                meterialItems.AddRange(this.columnFlower1.GetMeterial());
            }
            else if (this.pillarUpSidetype == PillarUpType.FlowerColumn2)
            {
                meterialItems.AddRange(this.columnFlower2.GetMeterial());
            }
            else if (this.pillarUpSidetype == PillarUpType.LineColumn)
            {
                meterialItems.AddRange(this.columnLine.GetMeterial());
            }
            if (this.pillarDownSidetype == PillarDownType.KuoDaBase)
            {
                meterialItems.AddRange(this.baseKuoda.GetMeterial());
            }
            else if (this.pillarDownSidetype == PillarDownType.ChenTai)
            {
                meterialItems.AddRange(this.baseChentai.GetMeterial());
            }
            else if (this.pillarDownSidetype == PillarDownType.PileBase)
            {
                meterialItems.AddRange(this.basePileBase.GetMeterial());
            }
            return meterialItems;
        }
        /// <summary>
        /// Draws one full sheet: elevation, upper plan, side view and lower plan, plus the table
        /// block, laid out from framePoint.
        /// </summary>
        public void DrawPaper(BlockTableRecord btr, Transaction trans, Point3d framePoint)
        {
            PillarData data = this;
            // Both flags stay changed on this instance after the sheet is drawn, which affects
            // later block builds.
            data.IsDrawGeneral = false;
            data.IsDimPile = false;
            // Fixes the pile draw length before the first view is built, so all four views use the
            // same value.
            data.SetDownSideDrawH_MM(40 * data.DimScale, true);
            PillarBlocks lm = data.GetBlockLM();
            PillarBlocks cm = data.GetBlockCM();
            PillarBlocks pmu = data.GetBlockPillarUp();
            PillarBlocks pmd = data.GetBlockBaseUp();
            DatabaseToAcad block = new DatabaseToAcad(data.DimScale);
            data.DrawTable(block);
            
            // Each view is wrapped in a DotNetEntity, appended to the block table record and then
            // registered with the transaction, which AutoCAD requires for a newly added object.
            DotNetEntity a = new DotNetEntity();
            a.SetManagedObject(lm);
            btr.AppendEntity(a);
            trans.AddNewlyCreatedDBObject(a, true);
            DotNetEntity b = new DotNetEntity();
            b.SetManagedObject(pmu);
            btr.AppendEntity(b);
            trans.AddNewlyCreatedDBObject(b, true);
            DotNetEntity c = new DotNetEntity();
            c.SetManagedObject(cm);
            btr.AppendEntity(c);
            trans.AddNewlyCreatedDBObject(c, true);
            DotNetEntity d = new DotNetEntity();
            d.SetManagedObject(pmd);
            btr.AppendEntity(d);
            trans.AddNewlyCreatedDBObject(d, true);


            // Table origin sits at an offset from the frame point scaled by DimScale, e.g. at
            // scale 80 that is 4000 right and 17600 down.
            Point3d table = new Point3d(framePoint.X + 50 * data.DimScale, framePoint.Y - 220 * data.DimScale, 0);
            block.MoveBlock(table.GetAsVector());
            block.AddToAutoCAD(trans, btr);
            PaperLayout layout = new PaperLayout(data.DimScale);
            layout.DownSideSpace = 20;
            // Blocks are added to the layout in the order elevation, upper plan, side view, lower
            // plan, which AutoLayoutBlock_TwoRow then arranges in two rows.
            layout.AddBlock(a);
            layout.AddBlock(b);
            layout.AddBlock(c);
            layout.AddBlock(d);
            layout.AutoLayoutBlock_TwoRow();
            layout.MovePaperToPoint(framePoint);
        }
        /// <summary>
        /// Builds the level table for all pillars in general.dataPillars, one row each after the
        /// header; only a cap beam upper type produces a table.
        /// </summary>
        internal void DrawTable(DatabaseToAcad block, Curve roadPCurve, CalveFen.GeoObject.CircleCurveF roadVCurve, GeneralData general)
        {
            if (pillarUpSidetype == PillarUpType.GaiLiang)
            {
                ColumnGailiang gailiang = columnGailiang;
                List<string> names = new List<string>();
                names.Add("墩号");
                names.Add("桩号(m)");
                names.Add("标高A1(m)");
                names.Add("标高A2(m)");
                names.Add("标高A3(m)");
                // With n border distances the header has 5 fixed columns, n - 1 B levels, 2 more,
                // n - 1 H heights and the pile length, e.g. n = 3 gives 12 columns.
                List<double> geiliangListDist = gailiang.ColumnDistToBorder;
                for (int i = 1; i < geiliangListDist.Count; i++)
                {
                    names.Add("标高B" + i + "(m)");
                }
                names.Add("承台C(m))");
                names.Add("桩底D(m)");
                for (int i = 1; i < geiliangListDist.Count; i++)
                {
                    names.Add("柱高H" + i + "(m)");
                }
                names.Add("桩长L(m)");
                // Row count is the pillar count plus one header row, so pillar i fills row i + 1.
                Table table = AcadAssist.CreateTable(general.dataPillars.Count + 1, names.ToArray());
                for (int i = 0; i < general.dataPillars.Count; i++)
                {
                    List<string> nameStr = new List<string>();
                    nameStr.Add(general.dataPillars[i].pillarIndex);
                    nameStr.Add(general.dataPillars[i].GetPillarMileString());
                    nameStr.Add(general.dataPillars[i].RealChenTaiLevel.ToString("F3"));
                    nameStr.Add(general.dataPillars[i].RealChenTaiLevel.ToString("F3"));
                    nameStr.Add(general.dataPillars[i].RealChenTaiLevel.ToString("F3"));

                    List<double> sideLevel = new List<double>();
                    for (int j = 1; j < geiliangListDist.Count; j++)
                    {
                        double designSideLevel = 3;
                        sideLevel.Add(designSideLevel);
                        nameStr.Add(designSideLevel.ToString("F3"));
                    }
                    nameStr.Add(general.dataPillars[i].RealChenTaiLevel.ToString("F3"));
                    // Pile bottom level is the cap level minus this pillar's cap height divided by
                    // 1000 to match the metre levels, e.g. 12.345 and ctH 1500 give 10.845.
                    double level_D = general.dataPillars[i].RealChenTaiLevel - baseChentai.ctH / 1000.0;
                    nameStr.Add(level_D.ToString("F3"));
                    for (int j = 0; j < sideLevel.Count; j++)
                    {
                        // Each column height is the side level minus that pillar's cap level.
                        double geiliangH = sideLevel[j] - general.dataPillars[i].RealChenTaiLevel;
                        nameStr.Add(geiliangH.ToString("F3"));
                    }
                    AcadAssist.SetTableRows(table, i + 1, nameStr.ToArray());
                }
                AcadAssist.FormatTable(table, CommonSimbel.tableRowHeight, CommonSimbel.tableRowHeight * 3, block.style.BlockScale);

                // Widened after FormatTable, so the formatting does not reset it.
                table.Columns[1].Width = table.Columns[1].Width * 1.5;
                block.AddEntity(table);

            }
        }
    }

   
}
