/*
 * Builds and adjusts the web-tendon elevation block for a continuous beam. zx2 holds the beam
 * geometry, fubanTendon and userTendon hold the tendons, and fubanIndex lists the webs the block
 * stands for. BeamHeightModify and BeamTangVModefy edit zx2 and the tendon data in place, so they
 * must run before DrawMe for the drawing to show their changes. DrawMe adds clones of the beam and
 * tendons to the block, then section marks, horizontal and vertical dimensions and a title, with
 * the beam top at Y = 0 and depths as negative Y. GetTendonDotsY and GetFubanTendonPM turn the
 * same tendon lists into per-station dot records and per-web plan records.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARMERIO
{
    /// <summary>
    /// 钢束立面图块
    /// </summary>
    internal class ContinueBeamTendonLM_Fb : BaseBlock
    {
        #region 成员

        /// <summary>
        /// Last value passed to BeamHeightModify. The beam fields are shifted by it there, and
        /// within this class the field is not read anywhere else.
        /// </summary>
        internal double deltaH;
        internal ContinueBeamDataWrap cbDataWrap;
        /// <summary>
        /// Beam geometry that most methods here read. BeamHeightModify and BeamTangVModefy change
        /// it in place, DrawMe draws a clone of it, and its span lengths m_LK and total length sumL
        /// decide where sections and dimensions go.
        /// </summary>
        internal ContinueBeamLM zx2;
        /// <summary>
        /// Chooses which offset list of each tendon goes into GetTendonDotsY results: zfOffsets
        /// when true, bfOffsets when false.
        /// </summary>
        internal bool isMidFuban = true;
        /// <summary>
        /// Divisor that GetTendonDotsY applies to web tendon Y values, where 0 and 1 both leave Y
        /// unscaled. BeamTangVModefy doesn't change this field, because its parameter of the same
        /// name hides it.
        /// </summary>
        internal double tangV = 1;
        /// <summary>
        /// Text appended after the web numbers in the title that DrawMe writes.
        /// </summary>
        internal string sectName = "腹板钢束立面";
        /// <summary>
        /// When true, GetTendonSectionPosition drops section marks that lie past half the beam
        /// length plus 100.
        /// </summary>
        internal bool isDrawHaveSect = true;

        /// <summary>
        /// Zero-based web numbers. DrawMe adds 1 to each for the title, GetTendonDotsY emits one
        /// dot per entry with the entry as XtoPeek, and GetFubanTendonPM uses them as indexes into
        /// the sorted web center curves.
        /// </summary>
        internal List<int> fubanIndex = new List<int>();
        /// <summary>
        /// Each tendonData here must be a TendonControlDataFb, because both beam-change methods
        /// cast to that type and any other type throws InvalidCastException.
        /// </summary>
        internal List<TendenMutilLM> fubanTendon = new List<TendenMutilLM>();
        /// <summary>
        /// Each tendonData here must be a TendonControlDataFUser for the same reason. DrawMe draws
        /// only those whose tendonType is FuBanTendon, but all of them feed the dimensions and
        /// section marks.
        /// </summary>
        internal List<TendenMutilLM> userTendon = new List<TendenMutilLM>();

        #endregion

        #region 构造函数

        /// <summary>
        /// zx2 must be set before BeamHeightModify, BeamTangVModefy, DrawMe,
        /// GetTendonSectionPosition or GetTendonDotsY runs, because they all read it without a null
        /// check.
        /// </summary>
        internal ContinueBeamTendonLM_Fb() { }

        #endregion

        #region **************** 数据 ****************

        /// <summary>
        /// 梁高变化量改变了，则多个钢束数据都需要相应微调
        /// </summary>
        /// <param name="beamDeltaH"></param>
        internal void BeamHeightModify(double beamDeltaH)
        {
            // The shift adds to the current heights, so two calls with 100 raise m_H, Hmin and
            // Hmax by 200 in total, while deltaH keeps only the latest 100.
            deltaH = beamDeltaH;

            var beam = this.zx2;
            beam.m_H += deltaH;
            beam.Hmin += deltaH;
            beam.Hmax += deltaH;

            // Every web tendon gets its downStuctCurve replaced by the beam's new lower outline,
            // converted through AcadAssist.ConvertToTxPolyline. The outline is read after the
            // heights above were changed.
            for (int i = 0; i < fubanTendon.Count; i++)
            {
                var data = (TendonControlDataFb)fubanTendon[i].tendonData;
                var curve = beam.GetDownCurveAllInOne();
                ((TendonControlDataFb)fubanTendon[i].tendonData).downStuctCurve = AcadAssist.ConvertToTxPolyline(curve);
            }

            // User tendons keep their own control points, so only points deeper than 60% of HH
            // move down by deltaH. Example: with HH 2000 and deltaH 100, a point at Y = -1500 has
            // depth 1500 > 1200 and moves to -1600, while a point at -800 stays.
            for (int i = 0; i < userTendon.Count; i++)
            {
                var data = (TendonControlDataFUser)userTendon[i].tendonData;
                for (int j = 0; j < data.UserTendon.controlPoint.Count; j++)
                {
                    var pt = data.UserTendon.GetPoint3dAt(j);
                    if (-pt.Y > beam.HH * 0.6)
                    {
                        data.UserTendon.SetPointAt(j, new Point2d(pt.X, pt.Y - deltaH));
                    }
                }
            }
        }

        /// <summary>
        /// 纵坡变化量改变了，则多个钢束数据都需要相应微调
        /// </summary>
        /// <param name="tangV"></param>
        internal void BeamTangVModefy(double tangV)
        {
            // Heights are multiplied in place, so the scaling compounds: two calls with 1.1 leave
            // m_H at 1.21 times its starting value. Ht and Hdbmin are scaled here too, unlike in
            // BeamHeightModify.
            var beam = this.zx2;
            beam.m_H = zx2.m_H * tangV;
            beam.Hmin = zx2.Hmin * tangV;
            beam.Hmax = zx2.Hmax * tangV;
            beam.Ht = zx2.Ht * tangV;
            beam.Hdbmin = zx2.Hdbmin * tangV;

            // Each web tendon takes the rebuilt lower outline and has its vertical control values
            // Y1, Y2, updist and dndist multiplied by the same factor, which keeps its shape in
            // step with the beam. For example, Y1 = 800 with tangV 1.25 becomes 1000.
            for (int i = 0; i < fubanTendon.Count; i++)
            {
                var data = (TendonControlDataFb)fubanTendon[i].tendonData;
                var curve = beam.GetDownCurveAllInOne();
                ((TendonControlDataFb)fubanTendon[i].tendonData).downStuctCurve = AcadAssist.ConvertToTxPolyline(curve);

                data.Y1 *= tangV;
                data.Y2 *= tangV;
                for (int j = 0; j < data.updist.Count; j++)
                {
                    data.updist[j] *= tangV;
                }
                for (int j = 0; j < data.dndist.Count; j++)
                {
                    data.dndist[j] *= tangV;
                }
            }

            // Every user control point has its Y multiplied by the factor and keeps its X, so a
            // point at (5000, -900) becomes (5000, -990) for tangV 1.1.
            for (int i = 0; i < userTendon.Count; i++)
            {
                var data = (TendonControlDataFUser)userTendon[i].tendonData;
                for (int j = 0; j < data.UserTendon.controlPoint.Count; j++)
                {
                    var pt = data.UserTendon.GetPoint3dAt(j);
                    data.UserTendon.SetPointAt(j, new Point2d(pt.X, pt.Y * tangV));
                }
            }
        }

        #endregion

        #region **************** 绘图 ****************

        public override void Draw(DatabaseToAcad block)
        {
            this.DrawMe(block);
        }

        internal void DrawMe(DatabaseToAcad block)
        {
            // A clone is drawn so that setting IsDrawStruct doesn't alter zx2. The entity is
            // placed at the origin, which matches the coordinates every later step uses.
            var beam = (ContinueBeamLM)this.zx2.Clone();
            //B-1.梁体
            beam.IsDrawStruct = true;
            Jalrimex.DotNetEntity ent = new Jalrimex.DotNetEntity();
            ent.SetManagedObject(beam);
            ent.Position = new Point3d(0, 0, 0);
            block.AddEntity(ent);

            // Placement below the beam uses the deepest height: Hmax when isHChanged is set,
            // otherwise the constant m_H.
            double maxH = beam.isHChanged ? beam.Hmax : beam.m_H;

            //B-2.桥剖面线
            List<string> names1 = new List<string>();
            // names2 and dists2 receive the span-midpoint, support and anchor sections from
            // GetTendonSectionPosition, and names1 and dists1 start as a copy of them.
            List<double> dists1 = new List<double>();
            List<string> names2 = new List<string>();
            List<double> dists2 = new List<double>();
            //A.1梁孔剖面
            this.GetTendonSectionPosition(ref names2, ref dists2);

            //B.1全孔剖面 + A.1梁孔剖面
            names1.AddRange(names2);
            dists1.AddRange(dists2);

            //去掉界外数据
            for (int i = dists1.Count - 1; i >= 0; i--)
            {
                // Entries outside 0..sumL are removed from the copy. The loop walks backwards so
                // that RemoveAt doesn't shift items not yet visited.
                if (dists1[i] < 0 || dists1[i] > beam.sumL)
                {
                    dists1.RemoveAt(i);
                    names1.RemoveAt(i);
                }
            }

            //B-3.绘制桥剖面
            for (int i = 0; i < dists2.Count; i++)
            {
                // Each section gets one mark below the beam, at depth maxH plus three dimension
                // layers, and another mark three layers above the top, both with the same name.
                var pt1 = new Point3d(dists2[i], -maxH - 3 * block.style.DimFirstLayer, 0);
                block.AddSectionLine(pt1, true, names2[i]);
                var pt2 = new Point3d(dists2[i], 3 * block.style.DimFirstLayer, 0);
                block.AddSectionLine(pt2, true, names2[i]);
            }

            //B-4.绘制钢束
            for (int i = 0; i < this.fubanTendon.Count; i++)
            {
                // Tendons are cloned before being wrapped as entities, so the block doesn't hold
                // the instances kept in fubanTendon.
                TendenMutilLM t = (TendenMutilLM)this.fubanTendon[i].Clone();
                Jalrimex.DotNetEntity entU = new Jalrimex.DotNetEntity();
                entU.SetManagedObject(t);
                entU.Position = new Point3d(0, 0, 0);
                block.AddEntity(entU);
            }
            for (int i = 0; i < this.userTendon.Count; i++)
            {
                // Only user tendons typed FuBanTendon are drawn, but all user tendons still feed
                // the dimension points below.
                if (userTendon[i].tendonType == TendonType.FuBanTendon)
                {
                    TendenMutilLM t = (TendenMutilLM)this.userTendon[i].Clone();
                    Jalrimex.DotNetEntity entU = new Jalrimex.DotNetEntity();
                    entU.SetManagedObject(t);
                    entU.Position = new Point3d(0, 0, 0);
                    block.AddEntity(entU);
                }
            }

            //B-5.梁端，张拉端，锚固端 标注
            Point3d pt3 = new Point3d(0, block.style.DimFirstLayer * 0.5, 0);
            // pt3 sits half a layer above the top and pt4 half a layer below the deepest bottom.
            // They anchor the upper and lower horizontal dimension rows.
            Point3d pt4 = new Point3d(0, -maxH - block.style.DimFirstLayer * 0.5, 0);

            //B.5.1孔边标注
            List<Point3d> pts1 = new List<Point3d>();
            List<Point3d> lmPts1 = new List<Point3d>();
            // Both rows start with the span boundaries. X1 accumulates m_LK, so spans of 30000 and
            // 35000 give points at 0, 30000 and 65000.
            double X1 = 0;
            pts1.Add(new Point3d(X1, 0, 0));
            lmPts1.Add(new Point3d(X1, 0, 0));
            for (int i = 0; i < beam.SpanCount; i++)
            {
                X1 += beam.m_LK[i];
                pts1.Add(new Point3d(X1, 0, 0));
                lmPts1.Add(new Point3d(X1, 0, 0));
            }

            //B.5.2钢束端部点坐标
            List<Point3d> tendonPTs = new List<Point3d>();
            // End points from both tendon lists are gathered once and reused for the horizontal
            // rows and for the end height chains.
            for (int i = 0; i < this.fubanTendon.Count; i++)
            {
                tendonPTs.AddRange(this.fubanTendon[i].GetDotPoints());
            }
            for (int i = 0; i < this.userTendon.Count; i++)
            {
                tendonPTs.AddRange(this.userTendon[i].GetDotPoints());
            }

            // A point higher than half of m_H (Y above -m_H/2) goes to the top row, and any other
            // point goes to the bottom row. With m_H 2000, Y = -600 goes up and Y = -1400 goes
            // down.
            for (int i = 0; i < tendonPTs.Count; i++)
            {
                if (tendonPTs[i].Y > -beam.m_H * 0.5)
                {
                    pts1.Add(tendonPTs[i]);
                }
                else
                {
                    lmPts1.Add(tendonPTs[i]);
                }
            }
            //让pts1和lmPts1按照X值得升序排列
            CompairPoint3dX comp = new CompairPoint3dX();
            // Both rows are sorted by X with CompairPoint3dX before dimensioning, because span
            // boundaries and tendon points were appended out of order.
            pts1.Sort(comp);
            lmPts1.Sort(comp);
            //B-5.1 绘制X轴标注
            block.AddDimToPointsHori(pt3, block.style.DimFirstLayer, pts1);
            block.AddDimToPointsHori(pt4, -block.style.DimFirstLayer, lmPts1);
            //B.5.2右侧H标注
            //总长
            double allLength = beam.sumL;
            // rightPt sits DimOffset to the left of the start, and rightPt2 sits the same distance
            // to the left of the far end. The vertical chains hang from these two points.
            Point3d rightPt = new Point3d(-block.style.DimOffset, 0, 0);
            Point3d rightPt2 = new Point3d(-block.style.DimOffset + allLength, 0, 0);
            List<double> heiList = new List<double>();
            List<double> heiList2 = new List<double>();
            for (int i = 0; i < tendonPTs.Count; i++)
            {
                // Points within 1000 of an end feed that end's height chain as depths (positive
                // -Y). A point can feed both chains if the beam is shorter than 2000.
                if (tendonPTs[i].X < 1000)
                {
                    heiList.Add(-tendonPTs[i].Y);
                }
                if (tendonPTs[i].X > allLength - 1000)
                {
                    heiList2.Add(-tendonPTs[i].Y);
                }
            }
            if (heiList.Count > 0)
            {
                // Depths are sorted and m_H is appended as the bottom. The list then goes through
                // CalveFen.Array2.SubstructPre, with the first depth put back at the front, and
                // the result is passed to AddDimContinueVertiUD on the first layer.
                heiList.Sort();
                heiList.Add(beam.m_H);
                var arr1 = CalveFen.Array2.SubstructPre(heiList);
                arr1.Insert(0, heiList[0]);
                block.AddDimContinueVertiUD(rightPt, -block.style.DimFirstLayer, arr1.ToArray());
            }
            // The total m_H is dimensioned on the third layer at each end, whether or not any
            // tendon point lies near that end.
            block.AddDimContinueVertiUD(rightPt, -block.style.DimThirdLayer, new double[] { beam.m_H });
            if (heiList2.Count > 0)
            {
                heiList2.Sort();
                heiList2.Add(beam.m_H);
                var arr1 = CalveFen.Array2.SubstructPre(heiList2);
                arr1.Insert(0, heiList2[0]);
                // The far-end chains use positive layer offsets, which mirror the negative offsets
                // used at the start.
                block.AddDimContinueVertiUD(rightPt2, block.style.DimFirstLayer, arr1.ToArray());
            }
            block.AddDimContinueVertiUD(rightPt2, block.style.DimThirdLayer, new double[] { beam.m_H });

            //B-5.3无锚固点的坐标标注
            List<double> fubanX = beam.GetMidAndTopPosition();
            // GetMidAndTopPosition supplies stations, and its first and last entries are skipped.
            // Each inner station gets a vertical chain made of the beam height plus every tendon
            // that crosses it.
            double lastX = 0;
            for (int i = 1; i < fubanX.Count - 1; i++)
            {
                lastX = fubanX[i];
                List<double> ys = new List<double>();
                //梁高
                double hw = zx2.GetBeamH(lastX);
                // The chain is anchored at the beam bottom, which is read from zx2 at this
                // station.
                ys.Add(hw);
                for (int j = 0; j < this.fubanTendon.Count; j++)
                {
                    if (this.fubanTendon[j].IsHavePoint(lastX, 1))
                    {
                        double y = this.fubanTendon[j].GetPointY(lastX, 1);
                        ys.Add(y);
                    }
                }
                for (int j = 0; j < this.userTendon.Count; j++)
                {
                    if (this.userTendon[j].IsHavePoint(lastX, 1))
                    {
                        double y = this.userTendon[j].GetPointY(lastX, 1);
                        ys.Add(y);
                    }
                }
                // The values are sorted and passed through SubstructPre, the smallest is put back
                // at the front, and the list is reversed before it goes to
                // AddVertiDimToPointsCombine.
                ys.Sort();
                var arr = CalveFen.Array2.SubstructPre(ys);
                arr.Insert(0, ys[0]);
                arr.Reverse();
                block.AddVertiDimToPointsCombine(new Point3d(lastX, -hw, 0), block.style.DimFirstLayer, arr, 0);
            }

            //B-6.1立面图名称
            List<int> xtoIndex = new List<int>();
            // Web indices are zero based, so 1 is added before CombineToString. For example,
            // fubanIndex {0, 2} gives the numbers 1 and 3 ahead of sectName.
            for (int i = 0; i < this.fubanIndex.Count; i++)
            {
                xtoIndex.Add(this.fubanIndex[i] + 1);
            }
            string posNumber = CalveFen.ParseString.CombineToString(xtoIndex);
            // The title is centred on the summed span lengths, five layers below the deepest
            // bottom.
            block.AddTitle(new Point3d(CalveFen.Math2.sum(beam.m_LK) * 0.5, -maxH - 5 * block.style.DimFirstLayer, 0),
                                       String.Format("{0}{1}", posNumber, sectName));
        }

        /// <summary>
        /// 添加钢束名称的前缀和后缀
        /// <para> 腹板和顶板名称 规则不一致</para>
        /// </summary>
        /// <param name="strFix"></param>
        internal void AddNameFix(string strFix)
        {
            // strFix is appended to the end of each name in both lists. Repeated calls keep
            // appending, so calling twice with "a" adds "aa".
            for (int i = 0; i < fubanTendon.Count; i++)
            {
                fubanTendon[i].tendonData.tendonName = fubanTendon[i].tendonData.tendonName + strFix;
            }
            for (int i = 0; i < userTendon.Count; i++)
            {
                userTendon[i].tendonData.tendonName = userTendon[i].tendonData.tendonName + strFix;
            }
        }

        #endregion


        /// <summary>
        /// 得到钢束立面图上需要标注的位置  这是预制梁，为空心梁中线处
        /// </summary>
        internal void GetTendonSectionPosition(ref List<string> names1, ref List<double> dists1)
        {
            // Entries are appended to the caller's lists, which are not cleared first. Span
            // midpoints and supports share one numbering sequence: with m_LK {30000, 30000}, "1"
            // is at 15000, "2" at 30000 and "3" at 45000, while number 4 for the far end at 60000
            // is used up but not added.
            ContinueBeamLM beam = zx2;
            double lastDist = 0;
            int index = 0;
            for (int i = 0; i < beam.m_LK.Length; i++)
            {
                lastDist += beam.m_LK[i] * 0.5;
                index++;
                names1.Add(index.ToString());
                dists1.Add(lastDist);

                lastDist += beam.m_LK[i] * 0.5;
                index++;
                if (i != beam.m_LK.Length - 1)
                {
                    names1.Add(index.ToString());
                    dists1.Add(lastDist);
                }
            }

            //增加端部的和张拉端、锚固端的
            List<double> eDist = new List<double>();
            //十字交叉的钢束会有多个锚固位置
            for (int i = 0; i < this.fubanTendon.Count; i++)
            {
                // Anchor X positions of all tendons are gathered, since one tendon can have
                // several. After sorting and CalveFen.Array2.Union they are named A1, A2 and so on
                // in X order.
                eDist.AddRange(this.fubanTendon[i].GetDotPositionX());
            }
            for (int i = 0; i < this.userTendon.Count; i++)
            {
                eDist.AddRange(this.userTendon[i].GetDotPositionX());
            }
            eDist.Sort();
            eDist = CalveFen.Array2.Union(eDist);
            for (int i = 0; i < eDist.Count; i++)
            {
                dists1.Add(eDist[i]);
                names1.Add("A" + (i + 1));
            }

            //剔除掉一半以后的

            double halLen = beam.sumL;
            // With isDrawHaveSect set, marks beyond sumL/2 + 100 are removed, and index 0 is not
            // checked. With sumL 60000 the limit is 30100, so "3" at 45000 and any anchor past the
            // limit are dropped.
            for (int i = names1.Count - 1; i > 0; i--)
            {
                if (isDrawHaveSect && dists1[i] > halLen * 0.5 + 100)
                {
                    names1.RemoveAt(i);
                    dists1.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 给出腹板的端部各点的位置 返回大于0的数值
        /// </summary>
        /// <param name="Lx"></param>
        internal List<ContinueBeamTendonDM.TendonDotFb> GetTendonDotsY(double Lx, ContinueBeamTendon data)
        {
            // One dot is returned per (tendon, web) pair for every tendon that passes station Lx.
            // A tendon that doesn't pass Lx adds nothing, and an empty fubanIndex yields an empty
            // list.
            List<ContinueBeamTendonDM.TendonDotFb> lst = new List<ContinueBeamTendonDM.TendonDotFb>();
            double bili = this.tangV;
            for (int i = 0; i < this.fubanTendon.Count; i++)
            {
                if (this.fubanTendon[i].IsHavePoint(Lx, 1))
                {
                    double v1 = this.fubanTendon[i].GetPointY(Lx, 1);
                    // Web tendon Y values are divided by tangV to undo the slope scaling, so 1100
                    // with tangV 1.1 gives 1000. The user tendon values below are not divided.
                    if (bili != 0 && bili != 1)
                    {
                        v1 = v1 / bili;
                    }

                    string name = this.fubanTendon[i].TendonName;
                    bool isHaveGear = false;
                    // "X1" is the default when the station is not an anchor, and the tendon's own
                    // gear name for the matching anchor replaces it when it is.
                    string GearName = "X1";
                    if (this.fubanTendon[i].IsDotPoint1(Lx, 1) || fubanTendon[i].IsDotPoint2(Lx, 1))
                    {
                        isHaveGear = true;
                        GearName = this.fubanTendon[i].IsDotPoint1(Lx, 1) ? this.fubanTendon[i].tendonData.GearName1 : this.fubanTendon[i].tendonData.GearName2;
                    }

                    // The offset found by FindTendonPWData is negated, and it stays 0 when no
                    // entry matches the tendon name.
                    double offsetOfPW = 0;
                    var pwData = data.FindTendonPWData(fubanTendon[i].tendonData.tendonName);
                    if (pwData != null)
                        offsetOfPW = -1 * pwData.GetOffsetToCenter(this.zx2.sumL, fubanTendon[i].tendonData.StartPoint.X, fubanTendon[i].tendonData.EndPoint.X, Lx);

                    for (int j = 0; j < fubanIndex.Count; j++)
                    {
                        ContinueBeamTendonDM.TendonDotFb TendonDot = new ContinueBeamTendonDM.TendonDotFb();
                        TendonDot.tendonName = name;
                        // The copies differ only in XtoPeek, so one tendon with fubanIndex {1, 2}
                        // gives two dots with the same Y and gear data.
                        TendonDot.XtoPeek = fubanIndex[j];
                        TendonDot.YtoBeam = v1;
                        TendonDot.type = TendonType.FuBanTendon;
                        TendonDot.isHaveGear = isHaveGear;
                        TendonDot.GearName = GearName;

                        TendonDot.arrPosToFb.Clear();
                        if (isMidFuban)
                        {
                            TendonDot.arrPosToFb.AddRange(this.fubanTendon[i].zfOffsets);
                        }
                        else
                        {
                            TendonDot.arrPosToFb.AddRange(this.fubanTendon[i].bfOffsets);
                        }
                        TendonDot.arrPWOffset.Clear();
                        // Each PW offset takes the sign of its matching position, so positions
                        // {-150, 0, 150} with offsetOfPW 20 give {-20, 0, 20}.
                        for (int v = 0; v < TendonDot.arrPosToFb.Count; v++)
                            TendonDot.arrPWOffset.Add(Math.Sign(TendonDot.arrPosToFb[v]) * offsetOfPW);
                        lst.Add(TendonDot);
                    }
                }
            }

            for (int i = 0; i < this.userTendon.Count; i++)
            {
                if (this.userTendon[i].IsHavePoint(Lx, 1))
                {
                    // Same steps as the web loop, except that Y is not divided by tangV. These
                    // dots are also typed FuBanTendon.
                    double v1 = this.userTendon[i].GetPointY(Lx, 1);

                    string name = this.userTendon[i].TendonName;
                    bool isHaveGear = false;
                    string GearName = "X1";
                    if (this.userTendon[i].IsDotPoint1(Lx, 1) || this.userTendon[i].IsDotPoint2(Lx, 1))
                    {
                        isHaveGear = true;
                        GearName = this.userTendon[i].IsDotPoint1(Lx, 1) ? this.userTendon[i].tendonData.GearName1 : this.userTendon[i].tendonData.GearName2;
                    }

                    double offsetOfPW = 0;
                    var pwData = data.FindTendonPWData(userTendon[i].tendonData.tendonName);
                    if (pwData != null)
                        offsetOfPW = -1 * pwData.GetOffsetToCenter(this.zx2.sumL, userTendon[i].tendonData.StartPoint.X, userTendon[i].tendonData.EndPoint.X, Lx);

                    for (int j = 0; j < fubanIndex.Count; j++)
                    {
                        ContinueBeamTendonDM.TendonDotFb TendonDot = new ContinueBeamTendonDM.TendonDotFb();
                        TendonDot.tendonName = name;
                        TendonDot.XtoPeek = fubanIndex[j];
                        TendonDot.YtoBeam = v1;
                        TendonDot.type = TendonType.FuBanTendon;
                        TendonDot.isHaveGear = isHaveGear;
                        TendonDot.GearName = GearName;

                        TendonDot.arrPosToFb.Clear();
                        if (isMidFuban)
                        {
                            TendonDot.arrPosToFb.AddRange(this.userTendon[i].zfOffsets);
                        }
                        else
                        {
                            TendonDot.arrPosToFb.AddRange(this.userTendon[i].bfOffsets);
                        }
                        TendonDot.arrPWOffset.Clear();
                        for (int v = 0; v < TendonDot.arrPosToFb.Count; v++)
                            TendonDot.arrPWOffset.Add(Math.Sign(TendonDot.arrPosToFb[v]) * offsetOfPW);
                        lst.Add(TendonDot);
                    }
                }
            }

            return lst;
        }

        internal List<TendonDataPM> GetFubanTendonPM(Curve roadCenter, List<Curve> fbCenter2)
        {
            //X值从大到小，从边板开始
            List<Curve> fbCenter1 = new List<Curve>(fbCenter2);
            // Sorting is done on a copy with CompairCurveStartY and the copy is then reversed, so
            // the caller's list keeps its order. The indexes below refer to this reversed order.
            fbCenter1.Sort(new CompairCurveStartY());
            fbCenter1.Reverse();

            //以防要在边梁处，添加腹板钢束，再加新edlb判断
            List<TendonDataPM> lst = new List<TendonDataPM>();

            // Each web tendon yields one record for the inner webs and up to two more records for
            // the outer webs, at index 0 and at the last index.
            for (int i = 0; i < this.fubanTendon.Count; i++)
            {
                TendonDataPM t = new TendonDataPM();
                t.tendonData.tendonName = this.fubanTendon[i].tendonData.tendonName;
                t.tendonData.tendonType = this.fubanTendon[i].tendonData.tendonType;
                t.tendonData.enZLType = this.fubanTendon[i].tendonData.enZLType;
                t.tendonData.GearName1 = this.fubanTendon[i].tendonData.GearName1;
                t.tendonData.GearName2 = this.fubanTendon[i].tendonData.GearName2;
                t.roadCenter = AcadAssist.ConvertToPolyline(roadCenter);
                t.fbCenter.Clear();
                // Inner webs are indexes 1 to Count-2 that appear in fubanIndex. The record is
                // still added, with an empty fbCenter, when none of them is listed.
                for (int j = 1; j < fbCenter1.Count - 1; j++)
                {
                    if (fubanIndex.Contains(j))
                        t.fbCenter.Add(AcadAssist.ConvertToPolyline(fbCenter1[j]));
                }

                t.tendonData.PointX1 = this.fubanTendon[i].tendonData.StartPoint.X;
                t.tendonData.PointX2 = this.fubanTendon[i].tendonData.EndPoint.X;
                // Offsets are copied into new lists, so the records don't share lists with the
                // tendons.
                t.fbOffsets = new System.Collections.Generic.List<double>(this.fubanTendon[i].zfOffsets);
                t.lmOffset = new System.Collections.Generic.List<double>(this.fubanTendon[i].lmOffset);
                t.millir = this.fubanTendon[i].millir;
                t.millarX = this.fubanTendon[i].millarX;
                lst.Add(t);

                // The first outer web uses bfOffsets as they stand.
                if (fubanIndex.Contains(0))
                {
                    t = new TendonDataPM();
                    t.tendonData.tendonName = this.fubanTendon[i].tendonData.tendonName;
                    t.tendonData.tendonType = this.fubanTendon[i].tendonData.tendonType;
                    t.tendonData.enZLType = this.fubanTendon[i].tendonData.enZLType;
                    t.tendonData.GearName1 = this.fubanTendon[i].tendonData.GearName1;
                    t.tendonData.GearName2 = this.fubanTendon[i].tendonData.GearName2;
                    t.roadCenter = AcadAssist.ConvertToPolyline(roadCenter);
                    t.fbCenter.Clear();
                    t.fbCenter.Add(AcadAssist.ConvertToPolyline(fbCenter1[0]));

                    t.tendonData.PointX1 = this.fubanTendon[i].tendonData.StartPoint.X;
                    t.tendonData.PointX2 = this.fubanTendon[i].tendonData.EndPoint.X;
                    t.fbOffsets = new System.Collections.Generic.List<double>(this.fubanTendon[i].bfOffsets);
                    t.lmOffset = new System.Collections.Generic.List<double>(this.fubanTendon[i].lmOffset);
                    t.millir = this.fubanTendon[i].millir;
                    t.millarX = this.fubanTendon[i].millarX;
                    lst.Add(t);
                }

                // The last outer web uses bfOffsets with every sign flipped, so {120, -80} becomes
                // {-120, 80}. With five curves and fubanIndex {0, 2, 4}, each tendon yields three
                // records: curve 2 with zfOffsets, curve 0 and curve 4. With a single curve, index
                // 0 is both first and last.
                if (fubanIndex.Contains(fbCenter1.Count - 1))
                {
                    t = new TendonDataPM();
                    t.tendonData.tendonName = this.fubanTendon[i].tendonData.tendonName;
                    t.tendonData.tendonType = this.fubanTendon[i].tendonData.tendonType;
                    t.tendonData.enZLType = this.fubanTendon[i].tendonData.enZLType;
                    t.tendonData.GearName1 = this.fubanTendon[i].tendonData.GearName1;
                    t.tendonData.GearName2 = this.fubanTendon[i].tendonData.GearName2;
                    t.roadCenter = AcadAssist.ConvertToPolyline(roadCenter);
                    t.fbCenter.Clear();
                    t.fbCenter.Add(AcadAssist.ConvertToPolyline(fbCenter1[fbCenter1.Count - 1]));
                    t.tendonData.PointX1 = this.fubanTendon[i].tendonData.StartPoint.X;
                    t.tendonData.PointX2 = this.fubanTendon[i].tendonData.EndPoint.X;
                    t.fbOffsets = new System.Collections.Generic.List<double>(this.fubanTendon[i].bfOffsets);
                    t.lmOffset = new System.Collections.Generic.List<double>(this.fubanTendon[i].lmOffset);
                    t.millir = this.fubanTendon[i].millir;
                    t.millarX = this.fubanTendon[i].millarX;
                    for (int j = 0; j < t.fbOffsets.Count; j++)
                    {
                        t.fbOffsets[j] *= -1;
                    }
                    lst.Add(t);
                }
            }

            // User tendons produce records by the same rules as web tendons.
            for (int i = 0; i < this.userTendon.Count; i++)
            {
                TendonDataPM t = new TendonDataPM();
                t.tendonData.tendonName = this.userTendon[i].tendonData.tendonName;
                t.tendonData.tendonType = this.userTendon[i].tendonData.tendonType;
                t.tendonData.enZLType = this.userTendon[i].tendonData.enZLType;
                t.tendonData.GearName1 = this.userTendon[i].tendonData.GearName1;
                t.tendonData.GearName2 = this.userTendon[i].tendonData.GearName2;
                t.roadCenter = AcadAssist.ConvertToPolyline(roadCenter);
                t.fbCenter.Clear();
                for (int j = 1; j < fbCenter1.Count - 1; j++)
                {
                    if (fubanIndex.Contains(j))
                        t.fbCenter.Add(AcadAssist.ConvertToPolyline(fbCenter1[j]));
                }

                t.tendonData.PointX1 = this.userTendon[i].tendonData.StartPoint.X;
                t.tendonData.PointX2 = this.userTendon[i].tendonData.EndPoint.X;
                t.fbOffsets = new System.Collections.Generic.List<double>(this.userTendon[i].zfOffsets);
                t.lmOffset = new System.Collections.Generic.List<double>(this.userTendon[i].lmOffset);
                t.millir = this.userTendon[i].millir;
                t.millarX = this.userTendon[i].millarX;
                lst.Add(t);

                if (fubanIndex.Contains(0))
                {
                    t = new TendonDataPM();
                    t.tendonData.tendonName = this.userTendon[i].tendonData.tendonName;
                    t.tendonData.tendonType = this.userTendon[i].tendonData.tendonType;
                    t.tendonData.enZLType = this.userTendon[i].tendonData.enZLType;
                    t.tendonData.GearName1 = this.userTendon[i].tendonData.GearName1;
                    t.tendonData.GearName2 = this.userTendon[i].tendonData.GearName2;
                    t.roadCenter = AcadAssist.ConvertToPolyline(roadCenter);
                    t.fbCenter.Clear();
                    t.fbCenter.Add(AcadAssist.ConvertToPolyline(fbCenter1[0]));

                    t.tendonData.PointX1 = this.userTendon[i].tendonData.StartPoint.X;
                    t.tendonData.PointX2 = this.userTendon[i].tendonData.EndPoint.X;
                    t.fbOffsets = new System.Collections.Generic.List<double>(this.userTendon[i].bfOffsets);
                    t.lmOffset = new System.Collections.Generic.List<double>(this.userTendon[i].lmOffset);
                    t.millir = this.userTendon[i].millir;
                    t.millarX = this.userTendon[i].millarX;
                    lst.Add(t);
                }

                if (fubanIndex.Contains(fbCenter1.Count - 1))
                {
                    t = new TendonDataPM();
                    t.tendonData.tendonName = this.userTendon[i].tendonData.tendonName;
                    t.tendonData.tendonType = this.userTendon[i].tendonData.tendonType;
                    t.tendonData.enZLType = this.userTendon[i].tendonData.enZLType;
                    t.tendonData.GearName1 = this.userTendon[i].tendonData.GearName1;
                    t.tendonData.GearName2 = this.userTendon[i].tendonData.GearName2;
                    t.roadCenter = AcadAssist.ConvertToPolyline(roadCenter);
                    t.fbCenter.Clear();
                    t.fbCenter.Add(AcadAssist.ConvertToPolyline(fbCenter1[fbCenter1.Count - 1]));
                    t.tendonData.PointX1 = this.userTendon[i].tendonData.StartPoint.X;
                    t.tendonData.PointX2 = this.userTendon[i].tendonData.EndPoint.X;
                    t.fbOffsets = new System.Collections.Generic.List<double>(this.userTendon[i].bfOffsets);
                    t.lmOffset = new System.Collections.Generic.List<double>(this.userTendon[i].lmOffset);
                    t.millir = this.userTendon[i].millir;
                    t.millarX = this.userTendon[i].millarX;
                    for (int j = 0; j < t.fbOffsets.Count; j++)
                    {
                        t.fbOffsets[j] *= -1;
                    }
                    lst.Add(t);
                }
            }

            return lst;
        }
    }
}
