/*
 * Holds the pillar and beam-arrangement data for one bridge and draws its elevation into a
 * DatabaseToAcad block. Draw walks dataPillars in order and places each entry from the summed
 * SpanToPre values. Between neighbouring entries it draws the beam outline, using arcs for
 * BGContinueBeam runs and a straight bottom line otherwise, then adds labels and an abutment or
 * pillar block for that entry. Beam depths come from GetBeamH1_M and GetBeamH2_M, which find
 * arrangements by name through FindDeckArrange. Pillar blocks are cloned from realPillar templates
 * found by name, so the templates are never edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using GARMERIO;
using Jalrimex;
namespace GARMERIO
{
    internal class GeneralBlockLM : BaseBlock
    {
        #region 基本数据
        /// <summary>
        /// 下部构造数据
        /// </summary>
        internal List<GeneralData.GenDataPillar> dataPillars = new List<GeneralData.GenDataPillar>();
        /// <summary>
        /// 上部构造数据
        /// </summary>
        internal List<GeneralData.GenDataBeam> dataBeams = new List<GeneralData.GenDataBeam>();
        /// <summary>
        /// Template pillars looked up by Name; each dataPillars entry refers to them through its
        /// pillarTypes strings.
        /// </summary>
        internal List<PillarData> realPillar = new List<PillarData>();
        /// <summary>
        /// Draw clones qt1 for the first entry and qt4 for the last one, but only when that entry
        /// has isAbutment set.
        /// </summary>
        internal AbutmentData qt1 = new AbutmentData();
        internal AbutmentData qt4 = new AbutmentData();
        #region 设计选项
        /// <summary>
        /// 横卧选项
        /// </summary>
        internal bool IsDrawLMHori = false;
        /// <summary>
        /// 行车道板厚度
        /// </summary>
        internal double PaveH = 0.16;
        /// <summary>
        /// 桩长
        /// </summary>
        internal double drawPileL = 20;
        #endregion
        #endregion
        #region 对象拷贝克隆
        /// <summary>
        /// MemberwiseClone copies every field shallowly. The three lists are then rebuilt from
        /// element clones, so editing the copy's lists leaves this instance alone. qt1 and qt4 stay
        /// shared references.
        /// </summary>
        public object Clone()
        {
            GeneralBlockLM ret = (GeneralBlockLM)this.MemberwiseClone();
            ret.dataPillars = new List<GeneralData.GenDataPillar>();
            for (int i = 0; i < this.dataPillars.Count; i++)
            {
                ret.dataPillars.Add((GeneralData.GenDataPillar)this.dataPillars[i].Clone());
            }

            ret.dataBeams = new List<GeneralData.GenDataBeam>();
            for (int i = 0; i < this.dataBeams.Count; i++)
            {
                ret.dataBeams.Add((GeneralData.GenDataBeam)this.dataBeams[i].Clone());
            }
            ret.realPillar = new List<PillarData>();
            for (int i = 0; i < this.realPillar.Count; i++)
            {
                ret.realPillar.Add((PillarData)this.realPillar[i].Clone());
            }
            return ret;
        }
        /// <summary>
        /// Uses only the first name in pillarTypes. Returns null when iPillar is past the last
        /// entry, and throws when that name is not in realPillar.
        /// </summary>
        public PillarData GetIndexPillarClone(int iPillar)
        {
            if (iPillar <= dataPillars.Count - 1)
            {
                string name = dataPillars[iPillar].pillarTypes[0];
                PillarData found = this.FindPillar(name);
                if (found == null)
                {
                    throw new Exception("未找到桥墩：" + name);
                }
                PillarData p = (PillarData)found.Clone();
                //桥墩设置梁高制动挡块高度
                double h1 = GetBeamH1_M(iPillar) * 1000 + PaveH * 1000 + 42;
                double h2 = GetBeamH2_M(iPillar) * 1000 + PaveH * 1000 + 42;
                p.SetSubH(h1, h2);
                //设置梁高
                double beamH = (dataPillars[iPillar].RoadLevel - dataPillars[iPillar].RealChenTaiLevel) * 1000;
                p.SetDeckDownToColumnDownH(beamH);
                return p;
            }
            return null;
        }
        /// <summary>
        /// Returns one clone per name in pillarTypes, in that order. A name missing from realPillar
        /// makes p null, and the Clone call then throws NullReferenceException.
        /// </summary>
        internal List<PillarData> GetPillarEntitiesClone(int indexPm)
        {
            if (indexPm >= dataPillars.Count) { throw new Exception("out of range"); }
            List<PillarData> drawPillars = new List<PillarData>();
            for (int i = 0; i < this.dataPillars[indexPm].pillarTypes.Count; i++)
            {
                var name = dataPillars[indexPm].pillarTypes[i];
                var p = this.FindPillar(name);
                drawPillars.Add((PillarData)p.Clone());
            }
            return drawPillars;
        }
        /// <summary>
        /// Linear search with ordinal string equality; the first match wins when names repeat, and
        /// null means not found.
        /// </summary>
        public PillarData FindPillar(string name)
        {
            for (int i = 0; i < realPillar.Count; i++)
            {
                if (realPillar[i].Name == name)
                {
                    return realPillar[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Same lookup over dataBeams. The height methods and Draw dereference its result without a
        /// null check, so an unknown beamArrangName throws there.
        /// </summary>
        public GeneralData.GenDataBeam FindDeckArrange(string name)
        {
            for (int i = 0; i < dataBeams.Count; i++)
            {
                if (dataBeams[i].Name == name)
                {
                    return dataBeams[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the beam depth at the entry's left side in metres, from millimetre values, e.g.
        /// Hmax 2500 gives 2.5. For BGContinueBeam the branches are tried in order: at the start of
        /// a run (index 0, or the previous entry is not continuous) it uses Hmax. At the end of a
        /// run it uses Hmin, and inside a run it uses Hmax. A run of one entry therefore takes the
        /// first branch. Any other beam type uses Hmm.
        /// </summary>
        internal double GetBeamH1_M(int index)
        {
            GeneralData.GenDataBeam db = FindDeckArrange(dataPillars[index].beamArrangName);
            if (db.beamType == BeamBase.BeamType.BGContinueBeam)
            {

                if (index == 0 || FindDeckArrange(dataPillars[index - 1].beamArrangName).beamType != BeamBase.BeamType.BGContinueBeam)
                {
                    //左侧是简支梁
                    return db.Hmax * 0.001;
                }
                else if (index == dataPillars.Count - 1 || FindDeckArrange(dataPillars[index + 1].beamArrangName).beamType != BeamBase.BeamType.BGContinueBeam)
                {
                    //右侧是简支梁
                    return db.Hmin * 0.001;
                }
                else
                {
                    return db.Hmax * 0.001;
                }
            }
            else
            {
                return db.Hmm * 0.001;
            }
        }
        /// <summary>
        /// Looks at the next entry's arrangement, or this entry's own on the last entry. If that
        /// one is continuous, the result is its Hmax when this entry is also continuous, and its
        /// Hmin otherwise. If not, the result is its Hmm.
        /// </summary>
        internal double GetBeamH2_M(int index)
        {
            GeneralData.GenDataBeam dbThis = FindDeckArrange(dataPillars[index].beamArrangName);
            GeneralData.GenDataBeam dbRight = FindDeckArrange(dataPillars[(index == dataPillars.Count - 1) ? index : index + 1].beamArrangName);
            if (dbRight.beamType == BeamBase.BeamType.BGContinueBeam)
            {
                if (dbThis.beamType == BeamBase.BeamType.BGContinueBeam)
                {
                    return dbRight.Hmax * 0.001;
                }
                else
                {
                    return dbRight.Hmin * 0.001;
                }
            }
            else
            {
                double hh = FindDeckArrange(dataPillars[index == dataPillars.Count - 1 ? index : index + 1].beamArrangName).Hmm;
                return hh * 0.001;
            }
        }
        #endregion
        /// <summary>
        /// Sums SpanToPre over every entry, the first one included, matching how Draw advances mm0.
        /// </summary>
        internal double GetSumL()
        {
            double sum = 0;
            for (int i = 0; i < dataPillars.Count; i++)
            {
                sum += dataPillars[i].SpanToPre;
            }
            return sum;
        }
        #region 绘制
        /// <summary>
        /// 绘制立面
        /// </summary>
        public override void Draw(DatabaseToAcad block)
        {
            var self = this;
            // Levels, mileages and metre lengths are multiplied by this to get drawing units.
            double scale = 1000;
            // Fewer than two entries draws nothing.
            if (self.dataPillars.Count < 2) { return; }
            Point3d o = new Point3d(0, 0, 0);
            Polyline plRoad = new Polyline(self.dataPillars.Count);
            Polyline plHonghe = new Polyline(self.dataPillars.Count);
            Polyline plGround = new Polyline(self.dataPillars.Count * 2);
            // mm0 starts at the first pillarMile and then adds SpanToPre on each entry, so x
            // positions come from the summed spans rather than from each entry's own pillarMile.
            double mink = self.dataPillars[0].pillarMile;
            double mm0 = self.dataPillars[0].pillarMile;
            double maxH = self.dataPillars[0].RoadLevel;
            double minH = self.dataPillars[0].RoadLevel;
            double maxG = self.dataPillars[0].GroundLevel;
            double minG = self.dataPillars[0].GroundLevel;
            // The extreme levels place the header rows and the title.
            for (int i = 1; i < self.dataPillars.Count; i++)
            {
                maxH = Math.Max(maxH, self.dataPillars[i].RoadLevel);
                minH = Math.Min(minH, self.dataPillars[i].RoadLevel);
                maxG = Math.Max(maxG, self.dataPillars[i].GroundLevel);
                minG = Math.Min(minG, self.dataPillars[i].GroundLevel);
            }
            // pt1 is the span-dimension row, 7·BlockScale above the highest road point. pt2 sits
            // 14·BlockScale higher and is the base for the text rows.
            Point3d pt1 = new Point3d(o.X, o.Y + (maxH - self.dataPillars[0].RoadLevel) * scale + 7 * block.style.BlockScale, 0);
            Point3d pt2 = new Point3d(pt1.X, pt1.Y + 14 * block.style.BlockScale, 0);
            // pt0 marks where the current expansion-joint group began; lastPoint is the previous
            // entry's road point.
            Point3d pt0 = pt1;
            Point3d lastPoint = pt1;
            double fan1, fan2;
            for (int i = 0; i < self.dataPillars.Count; i++)
            {
                mm0 += self.dataPillars[i].SpanToPre;
                // E.g. first SpanToPre 0 and later spans 30 and 30 give x of 0, 30000 and 60000; y
                // is relative to the first RoadLevel.
                Point3d ptRoad = new Point3d(o.X + (mm0 - mink) * scale, o.Y + (self.dataPillars[i].RoadLevel - self.dataPillars[0].RoadLevel) * scale, 0);
                double beam1H = self.GetBeamH1_M(i);
                double beam2H = self.GetBeamH2_M(i);
                // The mile marker starts below the road by the smaller adjacent beam depth plus
                // PaveH.
                Point3d ptChenTai = new Point3d(ptRoad.X, ptRoad.Y - (Math.Min(beam1H, beam2H) * scale + self.PaveH * scale), 0);
                Point3d ptGround = new Point3d(ptRoad.X, ptRoad.Y - (self.dataPillars[i].RoadLevel - self.dataPillars[i].GroundLevel) * scale, 0);
                // Horizontal mode flattens only ptRoad; ptChenTai and ptGround were already taken
                // from the real levels.
                ptRoad = IsDrawLMHori ? new Point3d(ptRoad.X, o.Y, 0) : ptRoad;
                // The span ending at this entry is drawn with this entry's beam arrangement, so
                // the first entry draws no span.
                if (i != 0)
                {
                    var zpThis = self.FindDeckArrange(self.dataPillars[i].beamArrangName);
                    if (zpThis.beamType == BeamBase.BeamType.BGContinueBeam)
                    {
                        var dbThis = zpThis as GeneralData.GenDataBeam;
                        double minHb = dbThis.Hmin * 0.001 * scale;
                        double maxHb = dbThis.Hmax * 0.001 * scale;
                        double l1 = dbThis.HL * 0.001 * scale;
                        // First span of a continuous run: an arc runs from minHb depth at
                        // lastPoint to maxHb depth l1 before this point, then a flat line of
                        // length l1 follows. The arc passes a midpoint sagged to min + 0.25·(max −
                        // min). For example, Hmin 1500 and Hmax 3000 give a midpoint 1875 below
                        // the deck bottom.
                        if (i == 0 || this.FindDeckArrange(this.dataPillars[i - 1].beamArrangName).beamType != BeamBase.BeamType.BGContinueBeam)
                        {
                            Point3d ptBeamA1 = new Point3d(lastPoint.X, lastPoint.Y - this.PaveH * scale - minHb, 0);
                            Point3d ptBeamA2 = new Point3d(ptRoad.X - l1, ptRoad.Y - this.PaveH * scale - maxHb, 0);
                            double maxHByR = minHb + (maxHb - minHb) * 0.25;
                            Point3d ptMax = new Point3d((lastPoint.X + ptRoad.X) * 0.5, lastPoint.Y - this.PaveH * scale - maxHByR, 0);
                            var lkArc1 = Arc2D.CalArcFrom3P(ptBeamA1, ptMax, ptBeamA2);
                            var arc1 = new Arc(AcadAssist.ToPoint3D(lkArc1.m_0), lkArc1.m_R, lkArc1.EndAngle2PI, lkArc1.StartAngle2PI);
                            block.AddLine(ptBeamA2, ptBeamA2 + new Vector3d(l1, 0, 0), CommonLayer.gz1layer);
                            block.AddCurve(arc1, CommonLayer.gz1layer);
                            Point3d pt1A = new Point3d(lastPoint.X + block.style.DimFirstLayer * 0.5, lastPoint.Y + block.style.DimFirstLayer * 0.5, 0);
                            Point3d pt1B = new Point3d(lastPoint.X + block.style.DimFirstLayer, lastPoint.Y + block.style.DimFirstLayer * 0.5, 0);
                            // Dimensions the depth at the span's left end.
                            block.AddDimension(lastPoint, ptBeamA1, pt1A, pt1B, "", Math.PI * 0.75, CommonLayer.dimlayer);
                        }
                        else if (i == this.dataPillars.Count - 1 || this.FindDeckArrange(this.dataPillars[i + 1].beamArrangName).beamType != BeamBase.BeamType.BGContinueBeam)
                        {
                            Point3d ptBeamA1 = new Point3d(lastPoint.X + l1, lastPoint.Y - this.PaveH * scale - maxHb, 0);
                            Point3d ptBeamA2 = new Point3d(ptRoad.X, ptRoad.Y - this.PaveH * scale - minHb, 0);
                            double maxHByR = minHb + (maxHb - minHb) * 0.25;
                            Point3d ptMax = new Point3d((lastPoint.X + ptRoad.X) * 0.5, lastPoint.Y - this.PaveH * scale - maxHByR, 0);
                            var lkArc2 = Arc2D.CalArcFrom3P(ptBeamA1, ptMax, ptBeamA2);
                            var arc1 = new Arc(AcadAssist.ToPoint3D(lkArc2.m_0), lkArc2.m_R, lkArc2.EndAngle2PI, lkArc2.StartAngle2PI);
                            block.AddLine(ptBeamA1, ptBeamA1 - new Vector3d(l1, 0, 0), CommonLayer.gz1layer);
                            block.AddCurve(arc1, CommonLayer.gz1layer);
                            Point3d pt1A = new Point3d(lastPoint.X + block.style.DimFirstLayer * 0.5, lastPoint.Y + block.style.DimFirstLayer * 0.5, 0);
                            Point3d pt1B = new Point3d(lastPoint.X + block.style.DimFirstLayer, lastPoint.Y + block.style.DimFirstLayer * 0.5, 0);
                            block.AddDimension(lastPoint, new Point3d(lastPoint.X, lastPoint.Y - maxHb, 0), pt1A, pt1B, "", Math.PI * 0.75, CommonLayer.dimlayer);
                            Point3d pt2A = new Point3d(ptRoad.X + block.style.DimFirstLayer * 0.5, ptRoad.Y + block.style.DimFirstLayer * 0.5, 0);
                            Point3d pt2B = new Point3d(ptRoad.X + block.style.DimFirstLayer, ptRoad.Y + block.style.DimFirstLayer * 0.5, 0);
                            block.AddDimension(ptRoad, ptBeamA2, pt2A, pt2B, "", Math.PI * 0.75, CommonLayer.dimlayer);
                        }
                        else
                        {
                            Point3d ptBeamA1 = new Point3d(lastPoint.X + l1, lastPoint.Y - this.PaveH * scale - maxHb, 0);
                            Point3d ptBeamA2 = new Point3d(ptRoad.X - l1, ptRoad.Y - this.PaveH * scale - maxHb, 0);
                            Point3d ptMax = new Point3d((lastPoint.X + ptRoad.X) * 0.5, lastPoint.Y - this.PaveH * scale - minHb, 0);
                            var lkArc3 = Arc2D.CalArcFrom3P(ptBeamA1, ptMax, ptBeamA2);
                            var arc1 = new Arc(AcadAssist.ToPoint3D(lkArc3.m_0), lkArc3.m_R, lkArc3.EndAngle2PI, lkArc3.StartAngle2PI);

                            block.AddLine(ptBeamA1, ptBeamA1 - new Vector3d(l1, 0, 0), CommonLayer.gz1layer);
                            block.AddLine(ptBeamA2, ptBeamA2 + new Vector3d(l1, 0, 0), CommonLayer.gz1layer);
                            block.AddCurve(arc1, CommonLayer.gz1layer);
                            Point3d pt1A = new Point3d(lastPoint.X + block.style.DimFirstLayer * 0.5, lastPoint.Y + block.style.DimFirstLayer * 0.5, 0);
                            Point3d pt1B = new Point3d(lastPoint.X + block.style.DimFirstLayer, lastPoint.Y + block.style.DimFirstLayer * 0.5, 0);
                            block.AddDimension(lastPoint, new Point3d(lastPoint.X, lastPoint.Y - maxHb, 0), pt1A, pt1B, "", Math.PI * 0.75, CommonLayer.dimlayer);
                            Point3d ptA = new Point3d(ptMax.X, ptMax.Y + minHb, 0);
                            Point3d pt1A1 = new Point3d(ptA.X + block.style.DimFirstLayer * 0.5, ptA.Y + block.style.DimFirstLayer * 0.5, 0);
                            Point3d pt1B1 = new Point3d(ptA.X + block.style.DimFirstLayer, ptA.Y + block.style.DimFirstLayer * 0.5, 0);
                            block.AddDimension(ptA, ptMax, pt1A1, pt1B1, "", Math.PI * 0.75, CommonLayer.dimlayer);
                        }
                    }
                    else
                    {
                        // The straight bottom line is trimmed by half of each side's
                        // GetTGailiangWm. It takes entry i−1 on the left (0 when i is 1) and entry
                        // i on the right, except on the last entry, which uses entry 0.
                        double a1 = this.GetIndexPillarClone(i == 1 ? 0 : i - 1).GetTGailiangWm;
                        double b1 = this.GetIndexPillarClone(i == this.dataPillars.Count - 1 ? 0 : i).GetTGailiangWm;
                        double h = this.GetBeamH1_M(i);
                        Point3d ptA = new Point3d(lastPoint.X + a1 * 0.5, lastPoint.Y - this.PaveH * scale - h * scale, 0);
                        Point3d ptB = new Point3d(ptRoad.X - b1 * 0.5, ptRoad.Y - this.PaveH * scale - h * scale, 0);
                        block.AddLine(ptA, ptB, CommonLayer.gz1layer);
                        // Depth dimension only on entries 5, 10, 15 and so on.
                        if ((i % 5) == 0)
                        {
                            Point3d ptMid = AcadAssist.Mid(ptA, ptB);
                            Point3d ptTop = new Point3d(ptMid.X, ptMid.Y + scale * h, 0);
                            Point3d pt1A1 = new Point3d(ptTop.X + block.style.DimFirstLayer * 0.5, ptTop.Y + block.style.DimFirstLayer * 0.5, 0);
                            Point3d pt1B1 = new Point3d(ptTop.X + block.style.DimFirstLayer, ptTop.Y + block.style.DimFirstLayer * 0.5, 0);
                            block.AddDimension(ptMid, ptTop, pt1A1, pt1B1, "", Math.PI * 0.75, CommonLayer.dimlayer);
                        }
                    }
                }
                // The next span starts from this point.
                lastPoint = ptRoad;
                plRoad.AddVertexAt(i, new Point2d(ptRoad.X, ptRoad.Y), 0, 0, 0);
                plHonghe.AddVertexAt(i, new Point2d(ptRoad.X, ptRoad.Y - self.PaveH * scale), 0, 0, 0);

                string corssLevel = string.Format("{0:0.000}", self.dataPillars[i].RoadLevel);
                block.AddMileStone(ptChenTai, new Point3d(ptRoad.X, pt2.Y, 0), string.Empty);
                block.AddText(new Point3d(ptRoad.X, pt2.Y + block.style.DimFirstLayer, 0), self.dataPillars[i].pillarIndex, CommonLayer.dimlayer, true);
                block.AddText(new Point3d(ptRoad.X, pt2.Y + 8 * block.style.BlockScale, 0), self.dataPillars[i].GetPillarMileString(), CommonLayer.dimlayer, true);
                block.AddText(new Point3d(ptRoad.X, pt2.Y + 12 * block.style.BlockScale, 0), corssLevel, CommonLayer.dimlayer, true);
                if (i != 0)
                {
                    // The span dimension runs from SpanToPre back to this point on the pt1 row.
                    Point3d pt = new Point3d(ptRoad.X - self.dataPillars[i].SpanToPre * scale, pt1.Y, 0);
                    block.AddDimRotated(pt, new Point3d(ptRoad.X, pt1.Y, 0), block.style.DimFirstLayer);
                }
                // slot 1 closes an expansion-joint group: it adds a label and dimensions from pt0
                // to here, captioned with the current arrangement's beam name. It then restarts
                // the group here.
                if (self.dataPillars[i].slot == 1)
                {
                    block.AddTextDim(ptRoad, "伸缩缝", 2);
                    var nextPt = new Point3d(ptRoad.X, pt0.Y, 0);
                    var st = self.FindDeckArrange(self.dataPillars[i].beamArrangName).GetBeamName();
                    block.AddDimRotated(pt0, nextPt, block.style.DimSecondLayer, Math.PI * 0.5, st);
                    pt0 = nextPt;
                }


                // Two ground vertices per entry, 2 m either side at ground level, stored at
                // indexes i*2 and i*2+1.
                plGround.AddVertexAt(i * 2, new Point2d(ptGround.X - 2 * scale, ptGround.Y), 0, 0, 0);
                plGround.AddVertexAt(i * 2 + 1, new Point2d(ptGround.X + 2 * scale, ptGround.Y), 0, 0, 0);
                // On every fifth entry a ground symbol goes a quarter of the way from the previous
                // entry's right vertex to this entry's left vertex. For example, vertices at x 10
                // and 30 put it at 15.
                if (i != 0 && (i) % 5 == 0)
                {
                    Point3d pl1 = plGround.GetPoint3dAt(i * 2 - 1);
                    Point3d pl2 = plGround.GetPoint3dAt(i * 2 + 0);
                    Point3d a = AcadAssist.Mid(pl1, pl2);
                    Point3d b = AcadAssist.Mid(pl1, a);
                    block.AddGroundGraph(b);
                }
                // The ground-line label goes on entries 6, 11, 16 and so on.
                if (i != 0 && i != 1 && (i - 1) % 5 == 0)
                {
                    Point3d pl1 = plGround.GetPoint3dAt(i * 2 - 1);
                    Point3d pl2 = plGround.GetPoint3dAt(i * 2 + 0);
                    Point3d a = AcadAssist.Mid(pl1, pl2);
                    Point3d b = AcadAssist.Mid(pl1, a);

                    block.AddTextDimAngle(b, "地面线", 300, 5 * block.style.BlockScale, 0);
                }
                if (i == 0 && self.dataPillars[i].isAbutment && self.qt1 != null)
                {
                    var qt = (AbutmentData)self.qt1.Clone();
                    qt.IsDrawGeneral = true;
                    qt.DimScale = DrawScale / scale;
                    qt.DimScale = DimScale * scale;
                    var zld0 = qt.GetBlockDM_sid();
                    zld0.zlH = self.GetBeamH1_M(i) * scale;
                    // Pile length in drawing units is the road-to-ground drop less (tmH +
                    // zlH)/scale. PileDrawL then adds drawPileL·scale to it.
                    double pileL = ptRoad.Y - ptGround.Y - (qt.tmH + qt.zlH) / scale;
                    zld0.pile.PileDrawL = pileL + this.drawPileL * scale;
                    zld0.DrawScale = 1;
                    zld0.DimScale = DimScale;
                    zld0.IsDrawScaleWithDim = true;
                    // At DrawScale 0.001 dimensions show three decimals.
                    if (DrawScale == 0.001) { zld0.DimDec = 3; }
                    var dbArrange = zld0.GetTransformDatabase();
                    // The block is moved to the deck bottom before mirroring, because the mirror
                    // line is the vertical through ptRoad. A local x then ends up at ptRoad.X − x,
                    // so the abutment faces left.
                    dbArrange.TransformBy(Matrix3d.Displacement(new Vector3d(ptRoad.X, ptRoad.Y - self.PaveH * scale, 0)));
                    dbArrange.TransformBy(Matrix3d.Mirroring(new Line3d(ptRoad, ptRoad + Vector3d.YAxis)));
                    block.Append(dbArrange);
                }
                else if (i == self.dataPillars.Count - 1 && self.dataPillars[i].isAbutment && self.qt4 != null)
                {
                    var qt = (AbutmentData)self.qt4.Clone();
                    qt.IsDrawGeneral = true;
                    qt.DimScale = DimScale;
                    qt.DimScale = DrawScale;
                    var zld0 = qt.GetBlockDM_sid();
                    zld0.zlH = self.GetBeamH2_M(i) * scale;
                    double pileL = ptRoad.Y - ptGround.Y - (qt.tmH + qt.zlH) / scale;
                    zld0.pile.PileDrawL = pileL + this.drawPileL * scale;
                    zld0.DrawScale = DrawScale;
                    zld0.DimScale = DimScale;
                    zld0.IsDrawScaleWithDim = true;
                    if (DrawScale == 0.001) { zld0.DimDec = 3; }
                    DotNetEntity en = new DotNetEntity();
                    en.SetManagedObject(zld0);
                    en.Position = new Point3d(ptRoad.X, ptRoad.Y - self.PaveH * scale, 0);
                    block.AddEntity(en);
                }
                else
                {
                    // GetIndexPillarClone already returns a copy; heights are set again here with
                    // scale in place of 1000.
                    var p = (PillarData)self.GetIndexPillarClone(i).Clone();
                    p.IsDrawGeneral = true;
                    p.drawScale = this.DrawScale / scale;
                    p.DimScale = this.DimScale / scale;
                    double h1 = this.GetBeamH1_M(i) * scale + self.PaveH * scale + 42;
                    double h2 = this.GetBeamH2_M(i) * scale + self.PaveH * scale + 42;
                    p.SetSubH(h1, h2);
                    double beamH = (self.dataPillars[i].RoadLevel - self.dataPillars[i].RealChenTaiLevel) * scale;
                    p.SetDeckDownToColumnDownH(beamH);
                    p.IsDrawGeneral = true;
                    p.SetDownSideDrawH_MM(this.drawPileL * scale, false);
                    var dbArrange = p.GetBlockCM();
                    dbArrange.DrawScale = this.DrawScale;
                    dbArrange.DimScale = this.DimScale;
                    dbArrange.IsDrawScaleWithDim = true;
                    if (DrawScale == 0.001) { dbArrange.DimDec = 3; }
                    DotNetEntity en = new DotNetEntity();
                    en.SetManagedObject(dbArrange);
                    en.Position = ptRoad;
                    block.AddEntity(en);
                }

            }
            //拉升梁底
            Point3d plh1, plh2;
            // Taken before the ends are extended, so the closing lines below can join old and new
            // ends.
            Point3d hongheStart = plHonghe.StartPoint;
            Point3d hongheEnd = plHonghe.EndPoint;
            fan1 = self.dataPillars[0].SlopAngle;
            fan2 = self.dataPillars[self.dataPillars.Count - 1].SlopAngle;
            #region 加长

            // Road and deck-bottom lines are extended 8 m past each end. The y shift is 8 times
            // that end's SlopAngle, subtracted on the left and added on the right.
            plRoad.AddVertexAt(0, new Point2d(plRoad.StartPoint.X - 8 * scale, plRoad.StartPoint.Y - 8 * fan1), 0, 0, 0);
            plHonghe.AddVertexAt(0, new Point2d(plHonghe.StartPoint.X - 8 * scale, plHonghe.StartPoint.Y - 8 * fan1), 0, 0, 0);
            plRoad.AddVertexAt(plRoad.NumberOfVertices, new Point2d(plRoad.EndPoint.X + 8 * scale, plRoad.EndPoint.Y + 8 * fan2), 0, 0, 0);
            plHonghe.AddVertexAt(plHonghe.NumberOfVertices, new Point2d(plHonghe.EndPoint.X + 8 * scale, plHonghe.EndPoint.Y + 8 * fan2), 0, 0, 0);
            #endregion

            block.AddCurve(plRoad, CommonLayer.gz1layer);
            block.AddCurve(plHonghe, CommonLayer.gz1layer);
            block.AddCurve(plGround, CommonLayer.gz1layer);
            // A non-abutment end gets a line between the original and extended deck-bottom ends,
            // each moved down along Y by the beam-height value.
            if (self.dataPillars[0].isAbutment == false)
            {
                plh1 = hongheStart - Vector3d.YAxis * self.GetBeamH2_M(0);
                plh2 = plHonghe.StartPoint - Vector3d.YAxis * self.GetBeamH2_M(0);
                block.AddLine(plh1, plh2, CommonLayer.gz1layer);
            }
            if (self.dataPillars[self.dataPillars.Count - 1].isAbutment == false)
            {
                plh1 = hongheEnd - Vector3d.YAxis * self.GetBeamH1_M(self.dataPillars.Count - 1);
                plh2 = plHonghe.EndPoint - Vector3d.YAxis * self.GetBeamH2_M(0);
                block.AddLine(plh1, plh2, CommonLayer.gz1layer);
            }
            // The title sits at half the total span length in x, at y = −(maxH − minG + drawPileL
            // + 5·DimFirstLayer).
            Point3d ptTitle = new Point3d(self.GetSumL() * scale * 0.5, -(maxH - minG + self.drawPileL + 5 * block.style.DimFirstLayer), 0);
            block.AddTitle(ptTitle, "立  面");
        }
        #endregion
    }
}
