/*
 * Builds the plan view of a bridge general drawing and a pile-coordinate table from three inputs:
 * a list of stations (dataPillars), a library of pier types (realPillar) and two abutment
 * definitions (qt1, qt4). Draw walks the stations in order and maps each station point into
 * drawing units by scaling its offset from the first station by 1000. At each station it places an
 * abutment, pier drawings or block references, then adds the deck center line, the station name,
 * the mileage and span annotation. When every station is done it shifts the whole result back by
 * the first station point. Pier type names listed per station are resolved through FindPillar and
 * cloned before any drawing settings are written to them. DrawPilePostion reuses the same station
 * geometry without the 1000 scaling, so pile coordinates stay in station units, and writes them
 * into a table.
 */
namespace GARMERIO
{
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.Colors;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using CalveFen;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// 综合框图类和现有的类不同
    /// 综合视图类-平面
    /// </summary>
    internal class GeneralBlockPM : BaseBlock
    {
        public GeneralBlockPM()
        {

        }
        /// <summary>
        /// 自定义桥墩名称
        /// </summary>
        internal List<GeneralData.GenDataPillar> dataPillars = new List<GeneralData.GenDataPillar>();
        /// <summary>
        /// Pier type library that GetPillarEntitiesClone and UpdateDataPMBlock look up by Name;
        /// FindPillar returns the first match, so a repeated name hides the later entries.
        /// </summary>
        internal List<PillarData> realPillar = new List<PillarData>();
        /// <summary>
        /// Abutment used at the first station when that station has isAbutment set; Draw works on a
        /// clone of it, while DrawPilePostion reads its piles directly.
        /// </summary>
        internal AbutmentData qt1 = new AbutmentData();
        /// <summary>
        /// Abutment used at the last station in Draw; in DrawPilePostion it is used at any abutment
        /// station other than the first.
        /// </summary>
        internal AbutmentData qt4 = new AbutmentData();
        internal DeckData deck = new DeckData();
        internal double PaveH = 0.16;
        internal bool IsDimMile = true;
        internal bool IsDimPillarName = true;
        internal bool IsPillaRotate = true;
        internal bool IsDimSpanLenText = true;
        internal bool isDrawPillar = true;
        internal bool isTableAlign = true;
        internal bool isCenLineColor = true;
        /// <summary>
        /// Extra clearance beyond a station's deck edge for labels: multiplied by 1000 with DR for
        /// the side name in Draw, by BlockScale in the leader style, and left unscaled in
        /// DrawPilePostion.
        /// </summary>
        internal double dimOffset = 10;
        internal bool IsDrawOnMap = true;
        internal bool IsDrawPMGL = true;
        internal bool isDrawDeckLine;
        internal bool IsNormalXY;

        public object Clone()
        {
            // MemberwiseClone copies every field, then the station list, the pier library and the
            // deck are replaced by clones; qt1 and qt4 are not replaced, so the copy and the
            // original refer to the same abutment instances.
            GeneralBlockPM workRP = (GeneralBlockPM)this.MemberwiseClone();
            workRP.dataPillars = new List<GeneralData.GenDataPillar>();
            for (int i = 0; i < dataPillars.Count; i++)
            {
                workRP.dataPillars.Add((GeneralData.GenDataPillar)dataPillars[i].Clone());
            }
            workRP.realPillar = new List<PillarData>();
            for (int i = 0; i < realPillar.Count; i++)
            {
                workRP.realPillar.Add((PillarData)realPillar[i].Clone());
            }

            workRP.deck = (DeckData)deck.Clone();
            return workRP;
        }
        /// <summary>
        /// Returns one clone per pier type name of station indexPm, in list order, so element k
        /// pairs with pillarOffset[k] in Draw. A station with no type names yields an empty list.
        /// </summary>
        internal List<PillarData> GetPillarEntitiesClone(int indexPm)
        {
            // Only the upper bound is checked here; an index equal to the count throws with this
            // message.
            if (indexPm >= dataPillars.Count)
            {
                throw new System.Exception("out of range");
            }
            List<PillarData> outs = new List<PillarData>();
            for (int i = 0; i < dataPillars[indexPm].pillarTypes.Count; i++)
            {
                var workR = FindPillar(dataPillars[indexPm].pillarTypes[i]);
                if (workR == null)
                {
                    // A type name with no entry in realPillar stops the whole lookup rather than
                    // skipping that pier.
                    throw new Exception("未找到桥墩类型" + dataPillars[indexPm].pillarTypes[i]);
                }

                outs.Add((PillarData)workR.Clone());
            }
            return outs;
        }

        public PillarData FindPillar(string name)
        {
            // Linear search by exact Name; returns null when nothing matches.
            for (int i = 0; i < this.realPillar.Count; i++)
            {
                if (realPillar[i].Name == name)
                {
                    return realPillar[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Has one entry fewer than there are stations, because station 0 has no predecessor: entry
        /// i-1 is dataPillars[i].SpanToPre. For example, four stations with spans 30, 35, 30 give
        /// [30, 35, 30], and one or zero stations give an empty list.
        /// </summary>
        internal List<double> GetSpan()
        {
            List<double> workR = new List<double>();
            for (int i = 1; i < dataPillars.Count; i++)
            {
                workR.Add(this.dataPillars[i].SpanToPre);
            }
            return workR;
        }
        /// <summary>
        /// Same as GetSpan with each value multiplied by 1000, so a span of 35 becomes 35000.
        /// </summary>
        internal List<double> GetSpanMM()
        {
            List<double> workR = new List<double>();
            for (int i = 1; i < dataPillars.Count; i++)
            {
                workR.Add(this.dataPillars[i].SpanToPre * 1000);
            }
            return workR;
        }
        internal double GetMaxRoadLevel()
        {
            // An empty station list yields 0 instead of a level.
            if (dataPillars.Count == 0)
            {
                return 0;
            }
            // Seeding with the first level instead of zero keeps all-negative levels correct; for
            // example, levels -2 and -5 give -2.
            double maxH = dataPillars[0].RoadLevel;
            for (int i = 0; i < dataPillars.Count; i++)
            {
                maxH = Math.Max(maxH, dataPillars[i].RoadLevel);
            }
            return maxH;
        }
        /// <summary>
        /// 是否采用用户自定义块
        /// </summary>
        internal bool IsUserPillarBlock = false;
        /// <summary>
        /// Returns block definition ids keyed by the prefix plus the pier Name, creating any
        /// definition the drawing lacks. With IsUserPillarBlock false it returns an empty
        /// dictionary without touching the database. Draw calls this for every non-abutment
        /// station, so from the second call on each key is found by bt.Has and reused.
        /// </summary>
        internal Dictionary<string, ObjectId> UpdateDataPMBlock()
        {
            Dictionary<string, ObjectId> workR = new Dictionary<string, ObjectId>();
            if (!this.IsUserPillarBlock)
            {
                return workR;
            }
            // Works on the drawing that is active in the editor, not on the database behind the
            // block passed to Draw.
            Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);

                BlockTableRecord btr
                = (BlockTableRecord)tr.GetObject
                       (bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                try
                {
                    for (int i = 0; i < realPillar.Count; i++)
                    {
                        string blockName = "桥墩" + realPillar[i].Name;
                        //生成块定义;
                        BlockTableRecord btrNew = null;
                        // An existing definition is reused as it stands, so later changes to a
                        // pier type do not reach a block that was already defined.
                        if (bt.Has(blockName))
                        {//已有块存在
                            BlockTableRecord btrExist = (BlockTableRecord)tr.GetObject(
bt[blockName], OpenMode.ForWrite);

                            workR.Add(blockName, btrExist.Id);
                        }
                        else
                        {
                            btrNew = new BlockTableRecord();
                            btrNew.Name = blockName;
                            DatabaseToAcad pillar = realPillar[i].GetBlockPillarUp().GetTransformDatabase();
                            pillar.RemoveDimLayer();
                            // The pier drawing is scaled down by 1000 about the origin, so a width
                            // of 1500 becomes 1.5 inside the block.
                            pillar.TransformBy(Matrix3d.Scaling(1 / 1000.0, new Point3d(0, 0, 0)));
                            for (int kk = 0; kk < pillar.result.Count; kk++)
                            {
                                btrNew.AppendEntity(pillar.result[kk]);
                            }
                            // The new record has to be added to the block table and registered
                            // with the transaction before the commit, or it would not persist.
                            ObjectId btrId = bt.Add(btrNew);
                            tr.AddNewlyCreatedDBObject(btrNew, true);
                            workR.Add(blockName, btrId);
                        }
                    }

                }
                catch (Exception ek)
                {
                    // Any failure is only reported here, including a duplicate Name that makes
                    // workR.Add throw. The finally block still commits, so definitions created
                    // before the failure are kept and the partial dictionary is returned.
                    MessageBox.Show("平面数据定义出错" + ek.Message);
                }
                finally
                {
                    tr.Commit();
                }
            }

            return workR;
        }
        /// <summary>
        /// 按比例绘制
        /// </summary>
        /// <param name="block"></param>
        public override void Draw(DatabaseToAcad block)
        {
            // Drawing stops when the style setup reports failure.
            if (!StyleInit.StyleInitMethod())
            {
                return;
            }
            // Station offsets in metres become drawing units through this factor.
            double dScale = 1000;
            GeneralBlockPM drawPillar = this;
            // Fewer than two stations draw nothing.
            if (drawPillar.dataPillars.Count < 2)
            {
                return;
            }
            //轴线
            Line CenLine = new Line(new Point3d(0, 0, 0), new Point3d(100 * dScale, 0, 0));
            // The first station is the fixed point of the scaling. For example, with a first
            // station at (100,0), a station at (130,0) maps to 100 + 30×1000 = 30100; the final
            // MoveBlock then brings it to 30000.
            Point3d targetInsert = drawPillar.dataPillars[0].pillarPoint3d;

            // Sets which side of the road direction carries the labels: +1 turns xVect by +90°, -1
            // by -90°.
            int side = IsDimLeft ? 1 : -1;
            int milePlus = IsMilePlus ? 1 : -1;

            for (int i = 0; i < drawPillar.dataPillars.Count; i++)
            {
                Point3d offsetPoint = drawPillar.dataPillars[i].pillarPoint3d;

                //移位后的基准点
                Point3d DocToScr = targetInsert + targetInsert.GetVectorTo(offsetPoint).MultiplyBy(dScale);

                Vector3d xVect = drawPillar.dataPillars[i].pillarVector3d;

                Vector3d yVect = xVect.RotateBy(side * Math.PI * 0.5, Vector3d.ZAxis).GetNormal();

                //相对于轴线的桥面
                Vector3d plRotate = xVect.RotateBy(System.Math.PI / 2, Vector3d.ZAxis).GetNormal();
                // realDM is xVect turned by 90° and then by the station skew pillarRotate, the
                // line along which piers are spaced. Offsets are measured square to the road, so
                // dividing by cos(pillarRotate) stretches them along the skewed line: 2.5 at 30°
                // gives 2.5×1000/0.866 ≈ 2886.8.
                Vector3d realDM = plRotate.RotateBy(drawPillar.dataPillars[i].pillarRotate, Vector3d.ZAxis).GetNormal();

                if (isDrawPillar)
                {
                    // Only the first station uses qt1 and only the last uses qt4; a middle station
                    // flagged as an abutment falls through to the pier branches.
                    if (dataPillars[i].isAbutment && i == 0)
                    {
                        //左端桥台
                        AbutmentData qt = (AbutmentData)this.qt1.Clone();
                        qt.IsDrawGeneral = true;
                        DatabaseToAcad qtd = new DatabaseToAcad(block.style.BlockScale);
                        AbutmentBlockPM qtp = qt.GetBlockPM();
                        qtp.IsDrawGeneral = true;
                        qtp.Draw(qtd);
                        // The start abutment is turned by +90° plus the skew plus the road's
                        // angle, while the end abutment uses -90°, so the two face opposite ways.
                        // Rotating about the origin before the displacement turns each abutment
                        // about its own insertion point.
                        double targetAngle = Math.PI * 0.5 + (dataPillars[i].pillarRotate);
                        double angle = xVect.AngleOnPlane(CenLine.GetPlane());
                        qtd.TransformBy(Matrix3d.Rotation(targetAngle + angle, Vector3d.ZAxis, new Point3d(0, 0, 0)));
                        //左端桥台
                        qtd.TransformBy(Matrix3d.Displacement(DocToScr.GetAsVector()));
                        block.Append(qtd);
                    }
                    else if (dataPillars[i].isAbutment && i == dataPillars.Count - 1)
                    {
                        //右端桥台
                        AbutmentData qt = (AbutmentData)qt4.Clone();
                        qt.IsDrawGeneral = true;
                        DatabaseToAcad qtd = new DatabaseToAcad(block.style.BlockScale);
                        AbutmentBlockPM qtp = qt.GetBlockPM();
                        qtp.IsDrawGeneral = true;
                        qtp.Draw(qtd);

                        double targetAngle = -Math.PI * 0.5 + (dataPillars[i].pillarRotate);
                        double angle = xVect.AngleOnPlane(CenLine.GetPlane());
                        qtd.TransformBy(Matrix3d.Rotation(targetAngle + angle, Vector3d.ZAxis, new Point3d(0, 0, 0)));
                        qtd.TransformBy(Matrix3d.Displacement(DocToScr.GetAsVector()));
                        block.Append(qtd);
                    }
                    else if (this.IsUserPillarBlock)
                    {
                        // The dictionary has to exist before the block references below look up
                        // their keys in it.
                        var pillarBlock = UpdateDataPMBlock();
                        List<PillarData> pillarIn = drawPillar.GetPillarEntitiesClone(i);

                        for (int pillarIndex = 0; pillarIndex < pillarIn.Count; pillarIndex++)
                        {
                            PillarData left = pillarIn[pillarIndex];
                            left.IsDrawGeneral = true;
                            double angle = xVect.AngleOnPlane(CenLine.GetPlane());
                            Point3d leftLocation = new Point3d();
                            //中间桥墩移动
                            leftLocation = DocToScr + realDM.MultiplyBy(-drawPillar.dataPillars[i].pillarOffset[pillarIndex] * dScale / Math.Cos(drawPillar.dataPillars[i].pillarRotate));
                            string blockKey = "桥墩" + pillarIn[pillarIndex].Name;
                            //左侧桥墩
                            BlockReference pillarBR = new BlockReference(leftLocation, pillarBlock[blockKey]);
                            // The reference rotation uses only the road angle plus 90°; the skew
                            // affects only the insertion point.
                            pillarBR.Rotation = angle + Math.PI * 0.5;
                            pillarBR.Layer = CommonLayer.gz3layer;
                            block.AddEntity(pillarBR);
                        }
                    }
                    else
                    {
                        // Each pier is drawn in full, so pillarOffset needs at least as many
                        // entries as the station has pier types.
                        List<PillarData> pillarIn = drawPillar.GetPillarEntitiesClone(i);
                        for (int pillarIndex = 0; pillarIndex < pillarIn.Count; pillarIndex++)
                        {
                            double offset = dataPillars[i].pillarOffset[pillarIndex];
                            double leftA = -Math.PI * 0.5 + (dataPillars[i].pillarRotate);
                            double angle = xVect.AngleOnPlane(CenLine.GetPlane());
                            //左幅
                            PillarData left = pillarIn[pillarIndex];
                            left.IsDrawGeneral = true;
                            // The pier's drawScale is derived from this block's DrawScale divided
                            // by 1000.
                            left.drawScale = this.DrawScale / 1000.0;
                            left.DimScale = drawPillar.DimScale;
                            left.OffsetToRoad = offset;
                            left.SetGaiLinagRoateAngle(drawPillar.dataPillars[i].pillarRotate);
                            //台身前的盖梁选择,如果允许采用定义的模块，走定义模块
                            PillarBlocks leftPillar = left.pillarUpSidetype == PillarData.PillarUpType.GaiLiang && this.IsDrawPMGL ? left.GetBlockPillarUp() : left.GetBlockBaseUp();
                            leftPillar.DrawScale = 1;
                            leftPillar.DimScale = this.DimScale;
                            leftPillar.IsDrawScaleWithDim = true;
                            // Rotate is set before GetTransformDatabase, so the entities come back
                            // already turned and only a displacement remains.
                            leftPillar.Rotate = leftA + angle;
                            DatabaseToAcad leftEtPM = leftPillar.GetTransformDatabase();
                            //中间桥墩移动
                            Point3d leftLocation = new Point3d();
                            if (left.pillarUpSidetype == PillarData.PillarUpType.GaiLiang && drawPillar.IsDrawPMGL)
                            {
                                leftLocation = DocToScr + realDM.MultiplyBy(-offset * dScale / Math.Cos(drawPillar.dataPillars[i].pillarRotate));
                            }
                            else
                            {
                                leftLocation = DocToScr + realDM.MultiplyBy(-offset * dScale / Math.Cos(drawPillar.dataPillars[i].pillarRotate));
                            }
                            // Moves the pier from the origin to its place on the skewed line.
                            leftEtPM.TransformBy(Matrix3d.Displacement(leftLocation.GetAsVector()));
                            block.Append(leftEtPM);
                        }
                    }
                }
                //桥面
                //桥面位置为四点
                //目前只考虑一座桥，不考虑多座桥并行
                Vector3d centerSlot = yVect.RotateBy(drawPillar.dataPillars[i].pillarRotate, Vector3d.ZAxis).GetNormal();
                Point3d centerSlotUp = DocToScr + dScale * centerSlot * drawPillar.dataPillars[i].DL / Math.Cos(drawPillar.dataPillars[i].pillarRotate);
                Point3d centerSlotDw = DocToScr - dScale * centerSlot * drawPillar.dataPillars[i].DR / Math.Cos(drawPillar.dataPillars[i].pillarRotate);

                // Both cases draw the same line on the center layer; when isCenLineColor is set,
                // slot 1 gets color index 1 and any other value gets color index 3, both with
                // weight 0.30.
                if (drawPillar.dataPillars[i].slot == 1)
                {//单幅-单点划线
                    Line line = new Line(centerSlotUp, centerSlotDw);
                    if (this.isCenLineColor)
                    {
                        line.LineWeight = LineWeight.LineWeight030;
                        line.Color = Color.FromColorIndex(ColorMethod.ByLayer, 1);
                    }
                    block.AddLine(line, CommonLayer.cenlayer);
                }
                else
                {//双幅-双点划线
                    Line line = new Line(centerSlotUp, centerSlotDw);
                    if (this.isCenLineColor)
                    {
                        line.LineWeight = LineWeight.LineWeight030;
                        line.Color = Color.FromColorIndex(ColorMethod.ByLayer, 3);
                    }
                    block.AddLine(line, CommonLayer.cenlayer);
                }
                // There are two label styles: plain name and mileage texts, or a leader from the
                // deck edge ending in a circled name.
                if (drawPillar.IsDimFront)
                {
                    Point3d dimBasePoint = DocToScr;
                    string pillarIndex = drawPillar.dataPillars[i].pillarIndex;
                    // The name is turned 180° from yVect when it sits at the station point.
                    double pl = yVect.AngleOnPlane(CenLine.GetPlane()) + Math.PI;

                    if (IsPillaSide)
                    {
                        //标注位置
                        Vector3d realDMTo = yVect.MultiplyBy(-1).RotateBy(dataPillars[i].pillarRotate, Vector3d.ZAxis);
                        // The side name sits dimOffset metres beyond the DR edge, stretched by the
                        // skew like the deck edge.
                        Point3d realPoint = DocToScr + dScale * realDMTo * (drawPillar.dataPillars[i].DR + this.dimOffset) / Math.Cos(dataPillars[i].pillarRotate);
                        double x8 = xVect.AngleOnPlane(CenLine.GetPlane());
                        // With IsPillaRotate false, the name is turned a further 180°.
                        x8 += ((IsPillaRotate) ? 0 : 1) * Math.PI;
                        if (IsDimPillarName)
                        {
                            block.AddText(realPoint, pillarIndex, block.style.RealTextHeigth, x8, CommonLayer.dimlayer, true);
                        }
                    }
                    else
                    if (IsDimPillarName)
                    {
                        block.AddText(dimBasePoint, pillarIndex, block.style.RealTextHeigth, pl, CommonLayer.dimlayer, true);
                    }

                    // The mileage text is placed offsetText metres ahead of the station along the
                    // road direction.
                    Point3d dimMile = DocToScr + xVect.MultiplyBy(dScale * offsetText);
                    string mile = CalveFen.ParseString.ParaseToMile(dataPillars[i].pillarMile);
                    double xM = xVect.AngleOnPlane(CenLine.GetPlane()) - Math.PI * 0.5;
                    if (IsDimMile)
                    {
                        block.AddText(dimMile, mile, block.style.RealTextHeigth, xM, CommonLayer.dimlayer, true);
                    }
                }
                else
                {
                    // In the leader style, M = DL×1000 + dimOffset×BlockScale; the leader ends
                    // tailField past M and the circled name sits asField past M. For example, DL
                    // 6, dimOffset 10 and BlockScale 1 give M = 6010, a tail at 6012 and a name at
                    // 6014.
                    double asField = 4 * block.style.BlockScale;
                    double tailField = 2 * block.style.BlockScale;
                    double M = dScale * drawPillar.dataPillars[i].DL + dimOffset * block.style.BlockScale;
                    Point3d tailP = DocToScr + (yVect).MultiplyBy(M + tailField);

                    // The leader starts at the unskewed DL edge of the deck.
                    block.AddLine(DocToScr + yVect * drawPillar.dataPillars[i].DL * dScale, tailP, CommonLayer.dimlayer);


                    string titleP = drawPillar.dataPillars[i].pillarIndex;
                    Point3d titlePoint = DocToScr + (yVect).MultiplyBy(M + asField);

                    double pl = xVect.AngleOnPlane(CenLine.GetPlane()) + ((IsPillaRotate) ? 0 : 1) * Math.PI;
                    block.AddText(titlePoint, titleP, block.style.RealTextHeigth, pl, CommonLayer.dimlayer, true);

                    Vector3d cir = xVect.MultiplyBy(asField);
                    // An ellipse around the name, with its axis along the road direction and
                    // length asField.
                    block.AddEllipse(titlePoint, cir, 0.5, CommonLayer.dimlayer);

                    string mile = CalveFen.ParseString.ParaseToMile(drawPillar.dataPillars[i].pillarMile);

                    double mAngle = yVect.AngleOnPlane(CenLine.GetPlane()) + Math.PI;

                    // The mileage is nudged 0.2 along the road (its sign set by IsMilePlus) and
                    // 0.2 back across it from the leader tail.
                    Point3d locTO = tailP + xVect * 0.2 * milePlus - yVect * 0.2;
                    block.AddText(locTO, mile, block.style.RealTextHeigth, mAngle, CommonLayer.dimlayer, false);

                    // For labels on the right side, the mileage text just added is fetched as the
                    // last entity and realigned right-bottom at yVect's own angle. This relies on
                    // AddText having been the last call that added an entity.
                    if (!IsDimLeft)
                    {
                        mAngle = yVect.AngleOnPlane(CenLine.GetPlane());
                        locTO = tailP + xVect * 0.2 - yVect * 0.2;
                        DBText add = (DBText)block.GetLastEntity();
                        add.Position = locTO;
                        add.HorizontalMode = TextHorizontalMode.TextRight;
                        add.VerticalMode = TextVerticalMode.TextBottom;
                        add.AlignmentPoint = locTO;
                        add.Rotation = mAngle;
                    }
                }
                if (IsDimSpanLenText)
                {//如果标注跨径-仅前端
                    // From the second station on, the span to the previous station is written at
                    // the midpoint of the two scaled points.
                    if (i != 0)
                    {
                        Point3d prePill = drawPillar.dataPillars[i - 1].pillarPoint3d;

                        Point3d DocToScrPre = targetInsert + targetInsert.GetVectorTo(prePill).MultiplyBy(dScale);
                        Point3d p1 = DocToScr;
                        Point3d p2 = DocToScrPre;
                        Point3d midp = AcadAssist.Mid(p1, p2);
                        Vector3d slot = p2.GetVectorTo(p1).GetNormal();
                        // The text is offset 0.6 text heights to the left of the direction from
                        // the previous station to this one, and rotated to that direction.
                        Point3d txtSplot = midp + slot.GetNormal().RotateBy(Math.PI / 2, Vector3d.ZAxis) * block.style.RealTextHeigth * 0.6;

                        double angSplot = slot.AngleOnPlane(CenLine.GetPlane());
                        string spanTXT = string.Format("{0}m", drawPillar.dataPillars[i].SpanToPre);

                        //将txt放在中心
                        block.AddText(txtSplot, spanTXT, block.style.RealTextHeigth, angSplot, CommonLayer.dimlayer, true);
                    }
                }
                else
                {//如果仅标注总体跨径-仅前端
                    // From the second station on, an aligned dimension measures the span between
                    // the two stations' DL edges.
                    if (i != 0)
                    {
                        Point3d prePill = drawPillar.dataPillars[i - 1].pillarPoint3d;

                        Point3d DocToScrPre = targetInsert + targetInsert.GetVectorTo(prePill).MultiplyBy(dScale);
                        Vector3d centerSlotTwo = drawPillar.dataPillars[i].pillarVector3d;
                        Vector3d plRotateTwo = centerSlotTwo.RotateBy(side * Math.PI * 0.5, Vector3d.ZAxis).GetNormal();
                        // Both ends use this station's DL and road direction; only the start point
                        // comes from the previous station.
                        Point3d p1 = DocToScrPre + plRotateTwo * (dScale * drawPillar.dataPillars[i].DL);
                        Point3d p2 = DocToScr + (yVect) * (dScale * drawPillar.dataPillars[i].DL);
                        double dd = p2.DistanceTo(p1);

                        // When the measured length differs from SpanToPre by 0.001 or more, the
                        // dimension text is overridden with SpanToPre.
                        if (Math.Abs(dd - drawPillar.dataPillars[i].SpanToPre) < 0.001)
                        {

                            block.AddDimAligned(p1, p2, block.style.DimFirstLayer);
                        }
                        else
                        {
                            block.AddDimAligned(p1, p2, block.style.DimFirstLayer, 0, drawPillar.dataPillars[i].SpanToPre.ToString());
                        }
                    }
                }
            }

            //移动所有的点
            if (drawPillar.dataPillars.Count > 0)
            {
                // Shifting by the first station's coordinates puts that station at the origin and
                // every other station at 1000 times its offset from it.
                Vector3d sVect = drawPillar.dataPillars[0].pillarPoint3d.GetAsVector();
                block.MoveBlock(-sVect);
            }
        }

        /// <summary>
        /// Sign source for side in both Draw and DrawPilePostion.
        /// </summary>
        internal bool IsDimLeft = true;
        internal bool IsPillaSide = true;
        /// <summary>
        /// Distance, in metres before scaling, from a station to its mileage text along the road.
        /// </summary>
        internal double offsetText = 4;
        internal bool IsDimFront = true;
        /// <summary>
        /// Sign of the along-road nudge of the mileage text in the leader style.
        /// </summary>
        internal bool IsMilePlus = true;
        /// <summary>
        /// 绘制桩位图
        /// </summary>
        /// <param name="block"></param>
        internal void DrawPilePostion(DatabaseToAcad block)
        {
            // Any exception, including an empty station list reaching dataPillars[0], is shown in
            // a message box, and then neither the table nor its title is added.
            try
            {
                DatabaseToAcad block1 = new DatabaseToAcad(block.style.BlockScale);
                GeneralBlockPM drawPillar = this;
                // maxCount becomes the largest pile count at any one station, summed over its pier
                // types, or over either abutment's wDist if that is larger. For example, stations
                // with 4, 8 and 6 piles and abutments with 5 give 8 data rows.
                int maxCount = 0;
                Point3d s = dataPillars[0].pillarPoint3d;
                Point3d e = dataPillars[dataPillars.Count - 1].pillarPoint3d;
                Line line = new Line(s, e);
                Vector3d lineV = s.GetVectorTo(e).GetNormal();
                double angleh = lineV.AngleOnPlane(line.GetPlane());
                for (int i = 0; i < drawPillar.dataPillars.Count; i++)
                {
                    int cout = 0;
                    List<PillarData> pillarIn = drawPillar.GetPillarEntitiesClone(i);
                    for (int pillarIndex = 0; pillarIndex < pillarIn.Count; pillarIndex++)
                    {
                        cout += pillarIn[pillarIndex].GetPilePosition().Count;
                    }
                    maxCount = Math.Max(maxCount, cout);
                }

                maxCount = Math.Max(maxCount, qt1.wDist.Count);
                maxCount = Math.Max(maxCount, qt4.wDist.Count);

                //创建桩位表
                Table table = AcadAssist.CreateTable(maxCount + 2, dataPillars.Count * 2 + 1);
                // Data rows start at row 2 and are numbered from 1.
                for (int row = 2; row < table.Rows.Count; row++)
                {
                    table.Cells[row, 0].TextString = (row - 1).ToString();
                }
                // The index column is filled with pile numbers below the two header rows, and the
                // top header cell is then set.
                table.SetTextString(0, 0, "桩编号");
                for (int col = 0; col < drawPillar.dataPillars.Count; col++)
                {
                    table.Cells[0, col * 2 + 1].TextString = drawPillar.dataPillars[col].pillarIndex;
                    table.Cells[1, col * 2 + 1].TextString = "X(m)";
                    table.Cells[1, col * 2 + 2].TextString = "Y(m)";
                    // The station name cell spans that station's X and Y columns.
                    table.MergeCells(CellRange.Create(table, 0, col * 2 + 1, 0, col * 2 + 2));
                }

                // This line serves only to measure angles, so its length has no effect.
                Line CenLine = new Line(new Point3d(0, 0, 0), new Point3d(100, 0, 0));

                int side = IsDimLeft ? 1 : -1;
                for (int i = 0; i < drawPillar.dataPillars.Count; i++)
                {
                    Point3d offsetPoint = drawPillar.dataPillars[i].pillarPoint3d;

                    //移位后的基准点
                    Point3d DocToScr = offsetPoint;

                    Vector3d xVect = drawPillar.dataPillars[i].pillarVector3d;

                    Vector3d yVect = xVect.RotateBy(side * Math.PI * 0.5, Vector3d.ZAxis).GetNormal();

                    //相对于轴线的桥面
                    Vector3d plRotate = xVect.RotateBy(System.Math.PI / 2, Vector3d.ZAxis).GetNormal();
                    Vector3d realDM = plRotate.RotateBy(drawPillar.dataPillars[i].pillarRotate, Vector3d.ZAxis).GetNormal();
                    if (!dataPillars[i].isAbutment)
                    {
                        List<PillarData> pillarIn = drawPillar.GetPillarEntitiesClone(i);
                        int rowBase = 0;
                        for (int pillarIndex = 0; pillarIndex < pillarIn.Count; pillarIndex++)
                        {
                            //左幅

                            PillarData left = pillarIn[pillarIndex];
                            //桥墩左幅旋转90度
                            double leftA = -Math.PI * 0.5 + (dataPillars[i].pillarRotate);
                            double angle = xVect.AngleOnPlane(CenLine.GetPlane());
                            //中间桥墩移动
                            Point3d leftLocation = DocToScr + realDM.MultiplyBy(-left.PillarDnOffsetToRoad / 1000 / Math.Cos(drawPillar.dataPillars[i].pillarRotate));
                            var list = left.GetPilePosition();
                            for (int col = 0; col < list.Count; col++)
                            {
                                Point3d v = list[col];
                                // Each pile point is scaled down by 1000, turned by -90° plus the
                                // skew plus the road angle, then moved to the pier position. For
                                // example, a pile at (1000,0) on a road at angle 0 with no skew
                                // becomes (1,0), then (0,-1), then that offset from the pier.
                                v = v.TransformBy(Matrix3d.Scaling(1 / 1000.0, new Point3d(0, 0, 0)));
                                v = v.TransformBy(Matrix3d.Rotation(leftA + angle, Vector3d.ZAxis, new Point3d(0, 0, 0)));
                                v = v.TransformBy(Matrix3d.Displacement(leftLocation.GetAsVector()));
                                double txtangle = (((angleh * 180) / Math.PI));
                                // Numbers continue across a station's piers through rowBase, so
                                // two piers of four piles each are numbered 1 to 8 and fill rows 2
                                // to 9.
                                block1.AddTextDimAngle(v, (rowBase + col + 1).ToString(), txtangle + 45, 5 * block1.style.BlockScale, txtangle);
                                //1+y（列） 2+x(行)
                                table.Cells[rowBase + col + 2, i * 2 + 1].TextString = string.Format("{0:F3}", v.Y);
                                table.Cells[rowBase + col + 2, i * 2 + 2].TextString = string.Format("{0:F3}", v.X);
                            }
                            rowBase += list.Count;
                        }
                    }
                    else
                    {
                        // The first station uses qt1 with an extra 180° turn, and any other
                        // abutment station uses qt4; abutment piles are placed at the station
                        // point itself.
                        AbutmentData qt = (i == 0) ? qt1 : qt4;
                        double leftA = -Math.PI * 0.5 + (dataPillars[i].pillarRotate);
                        double angle = xVect.AngleOnPlane(CenLine.GetPlane());
                        if (i == 0)
                        {
                            leftA += Math.PI;
                        }

                        var list = qt.GetPilePosition();
                        for (int col = 0; col < list.Count; col++)
                        {
                            Point3d v = list[col];
                            v = v.TransformBy(Matrix3d.Scaling(1 / 1000.0, new Point3d(0, 0, 0)));
                            v = v.TransformBy(Matrix3d.Rotation(leftA + angle, Vector3d.ZAxis, new Point3d(0, 0, 0)));
                            v = v.TransformBy(Matrix3d.Displacement(DocToScr.GetAsVector()));
                            double txtangle = (((angleh * 180) / Math.PI));
                            block1.AddTextDimAngle(v, (col + 1).ToString(), txtangle + 45, 5 * block1.style.BlockScale, txtangle);
                            //1+y（列） 2+x(行)
                            table.Cells[col + 2, i * 2 + 1].TextString = string.Format("{0:F3}", v.Y);
                            table.Cells[col + 2, i * 2 + 2].TextString = string.Format("{0:F3}", v.X);
                        }
                    }
                    string pillarIndexName = drawPillar.dataPillars[i].pillarIndex;
                    Vector3d sideVect = yVect.MultiplyBy(-1).RotateBy(dataPillars[i].pillarRotate, Vector3d.ZAxis);
                    // The name label goes dimOffset beyond the DR edge, as in Draw but without the
                    // 1000 scaling.
                    Point3d realPoint = DocToScr + sideVect * (drawPillar.dataPillars[i].DR + this.dimOffset) / Math.Cos(dataPillars[i].pillarRotate);
                    double x8 = xVect.AngleOnPlane(CenLine.GetPlane());
                    x8 += ((IsPillaRotate) ? 0 : 1) * Math.PI;
                    block1.AddText(realPoint, pillarIndexName, block1.style.RealTextHeigth, x8, CommonLayer.dimlayer, true);
                }

                AcadAssist.FormatTable(table, CommonSimbel.tableRowHeight, CommonSimbel.tableRowHeight * 4, block1.style.BlockScale);
                // After general formatting, the index column is widened to four row heights times
                // BlockScale.
                table.Columns[0].Width = CommonSimbel.tableRowHeight * 4 * block1.style.BlockScale;

                // The title is added before the table, and both go to the caller's block.
                AcadAssist.AddTableTitle(block, table, "桩位坐标表");
                block.AddEntity(table);
            }
            catch (System.Exception ek)
            {
                System.Windows.Forms.MessageBox.Show("操作发生错误" + ek.Message);
            }
        }
    }
}
