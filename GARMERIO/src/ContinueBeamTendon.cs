/*
 * Builds and holds the tendon model of a continuous beam and derives drawing blocks from it.
 * Tendons are kept in web, top, bottom and user lists. CreateTendonLM_Fb and CreateTendonLM_Td
 * copy them into layout blocks, CreateTendonPM expands top and bottom tendons into plan entries
 * per web centre line, and CreateTendonDM cuts sections at positions gathered from those blocks.
 * Order matters: CreateTendonPM reads tendonFuban, and the section step reads both tendonFuban and
 * tendonPmArray, so run CreateTendonLM_Fb, then CreateTendonPM, then CreateTendonDM. DrawTendonFb,
 * GetPmTopTendon, GetPmDwnTendon and DrawTendonDY then place the results on a paper layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalveFen;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    //钢束对象的绘制
    internal class ContinueBeamTendon
    {
        /// <summary>
        /// Shared source of structural data. zx2, the plan getters and every block built here read
        /// through it, so it must be set before any other member is used.
        /// </summary>
        internal ContinueBeamDataWrap cbDataWrap;


        /// <summary>
        /// Read from cbDataWrap on each access; the layout blocks are given the result of calling
        /// Clone on it instead.
        /// </summary>
        internal ContinueBeamLM zx2
        {
            get { return cbDataWrap.cbStructData.zx; }
        }

        internal ContinueBeamPM GetPmTop()
        {
            return cbDataWrap.cbStructData.GetContinueBeamPMTop();
        }

        internal ContinueBeamPM GetPmDwn()
        {
            return cbDataWrap.cbStructData.GetContinueBeamPMDown();
        }

        public double beamH
        {
            get { return zx2.Hmax; }
        }

        /// <summary>
        /// The lists feed different outputs: fubanTendon and userTendon go into the web layout
        /// blocks, while upsideTendon and downsideTendon go into the top/bottom block, the plan
        /// entries and the sections.
        /// </summary>
        internal List<TendenMutilLM> fubanTendon = new List<TendenMutilLM>();
        internal List<TendenMutilLM> upsideTendon = new List<TendenMutilLM>();
        internal List<TendenMutilLM> downsideTendon = new List<TendenMutilLM>();
        /// <summary>
        /// Bend parameters matched by tendon name; CreateTendonPM copies them onto plan entries at
        /// its end.
        /// </summary>
        internal List<TendonPW> tendonPW = new List<TendonPW>();
        internal List<TendenMutilLM> userTendon = new List<TendenMutilLM>();
        /// <summary>
        /// 用于计算的中间量
        /// </summary>
        internal List<TendonDataPM> tendonPmArray = new List<TendonDataPM>();


        //数据块
        internal List<ContinueBeamTendonDM> tendonSects = new List<ContinueBeamTendonDM>();
        /// <summary>
        /// CreateTendonLM_Fb and CreateTendonLM_Td each clear their list before rebuilding it.
        /// </summary>
        internal List<ContinueBeamTendonLM_Fb> tendonFuban = new List<ContinueBeamTendonLM_Fb>();
        internal List<ContinueBeamTendonLM_Td> tendonTopDn = new List<ContinueBeamTendonLM_Td>();


        //绘图比例
        internal double dimScale = 100;

        //断面比例
        internal double tendonSectScale = 80;

        //绘制边跨和中跨的构造图
        public bool isDrawHaveSect = true;

        internal ContinueBeamTendon()
        {
        }

        //清除钢束
        internal void ClearTendon()
        {
            // Only the three built-in tendon lists and the plan entries are emptied; userTendon,
            // tendonPW and the derived block lists keep their contents.
            fubanTendon.Clear();
            upsideTendon.Clear();
            downsideTendon.Clear();
            tendonPmArray.Clear();
        }

        internal TendenMutilLM GetTendonIndex(int index)
        {
            // Indexes the concatenation web, top, bottom and leaves out userTendon; with 2 web and
            // 3 top tendons, index 2 is the first top tendon. An index at or past the total throws
            // ArgumentOutOfRangeException.
            List<TendenMutilLM> list = new List<TendenMutilLM>();
            list.AddRange(fubanTendon);
            list.AddRange(upsideTendon);
            list.AddRange(downsideTendon);
            return list[index];
        }

        //查找钢束
        internal TendenMutilLM FindTendon(string name)
        {
            // Lists are searched in the order web, top, bottom, user, and the first name match
            // wins; null means no list holds the name.
            for (int i = 0; i < fubanTendon.Count; i++)
                if (fubanTendon[i].TendonName == name)
                    return fubanTendon[i];
            for (int i = 0; i < upsideTendon.Count; i++)
                if (upsideTendon[i].TendonName == name)
                    return upsideTendon[i];
            for (int i = 0; i < downsideTendon.Count; i++)
                if (downsideTendon[i].TendonName == name)
                    return downsideTendon[i];
            for (int i = 0; i < userTendon.Count; i++)
                if (userTendon[i].TendonName == name)
                    return userTendon[i];
            return null;
        }

        //返回PW数据
        internal TendonPW FindTendonPWData(string tendonName)
        {
            // Returns the first entry with an equal name, or null if there is none.
            for (int i = 0; i < tendonPW.Count; i++)
                if (tendonPW[i].tendonName == tendonName)
                    return tendonPW[i];
            return null;
        }

        internal bool RemoveTendon(string name)
        {
            // Returns false and changes nothing when no tendon has the name; otherwise the
            // instance FindTendon found is removed from each list that holds that name.
            TendenMutilLM tnd = FindTendon(name);
            if (tnd == null)
                return false;
            for (int i = 0; i < fubanTendon.Count; i++)
                if (fubanTendon[i].TendonName == name)
                    fubanTendon.Remove(tnd);
            for (int i = 0; i < upsideTendon.Count; i++)
                if (upsideTendon[i].TendonName == name)
                    upsideTendon.Remove(tnd);
            for (int i = 0; i < downsideTendon.Count; i++)
                if (downsideTendon[i].TendonName == name)
                    downsideTendon.Remove(tnd);
            for (int i = 0; i < userTendon.Count; i++)
                if (userTendon[i].TendonName == name)
                    userTendon.Remove(tnd);
            return true;
        }



        //为钢束详图块准备计算数据
        internal void CreateTendonPM()
        {
            // The top plan data supplies the road centre and the web centre lines for top tendons;
            // bottom tendons use its GetPmDownCenter curves further down.
            ContinueBeamPM cbPM = GetPmTop();
            // Emptied first, so repeated calls rebuild the entries rather than append to them.
            tendonPmArray.Clear();
            int i;
            for (i = 0; i < tendonFuban.Count; i++)
            {
                // Web tendon entries come from each web layout block, so CreateTendonLM_Fb must
                // have run before this.
                List<TendonDataPM> fubanTendons = tendonFuban[i].GetFubanTendonPM(cbPM.roadCenter, cbPM.GetPmTopCenter());
                tendonPmArray.AddRange(fubanTendons);
            }

            //顶部钢束     
            for (i = 0; i < upsideTendon.Count; i++)
            {
                // Each top tendon gives three entries: this one on the inner web centre lines
                // using zfOffsets, then one on the first centre line and one on the last, both
                // using bfOffsets.
                TendonDataPM tpm0 = new TendonDataPM();
                tpm0.tendonData.tendonName = upsideTendon[i].tendonData.tendonName;
                tpm0.tendonData.tendonType = upsideTendon[i].tendonData.tendonType;
                tpm0.tendonData.enZLType = upsideTendon[i].tendonData.enZLType;
                tpm0.tendonData.GearName1 = upsideTendon[i].tendonData.GearName1;
                tpm0.tendonData.GearName2 = upsideTendon[i].tendonData.GearName2;
                tpm0.roadCenter = AcadAssist.ConvertToPolyline(cbPM.roadCenter);
                tpm0.fbCenter.Clear();
                // Skips the first and last centre lines. With 4 lines, indices 1 and 2 are used;
                // with 2 or fewer lines the entry gets no centre line at all.
                for (int j = 1; j < cbPM.center.Count - 1; j++)
                    tpm0.fbCenter.Add(AcadAssist.ConvertToPolyline(cbPM.center[j]));
                tpm0.tendonData.PointX1 = upsideTendon[i].tendonData.StartPoint.X;
                tpm0.tendonData.PointX2 = upsideTendon[i].tendonData.EndPoint.X;
                // Offset lists are copied into new lists, so the sign change below does not reach
                // the tendon's own bfOffsets.
                tpm0.fbOffsets = new List<double>(upsideTendon[i].zfOffsets);
                tpm0.lmOffset = new List<double>(upsideTendon[i].lmOffset);
                // millir and millarX travel with every entry; DrawTendonDY doubles an entry's
                // count when millir is true.
                tpm0.millir = upsideTendon[i].millir;
                tpm0.millarX = upsideTendon[i].millarX;
                tendonPmArray.Add(tpm0);

                TendonDataPM tpm1 = new TendonDataPM();
                tpm1.tendonData.tendonName = upsideTendon[i].tendonData.tendonName;
                tpm1.tendonData.tendonType = upsideTendon[i].tendonData.tendonType;
                tpm1.tendonData.enZLType = upsideTendon[i].tendonData.enZLType;
                tpm1.tendonData.GearName1 = upsideTendon[i].tendonData.GearName1;
                tpm1.tendonData.GearName2 = upsideTendon[i].tendonData.GearName2;
                tpm1.roadCenter = AcadAssist.ConvertToPolyline(cbPM.roadCenter);
                tpm1.fbCenter.Clear();
                tpm1.fbCenter.Add(AcadAssist.ConvertToPolyline(cbPM.center[0]));
                tpm1.tendonData.PointX1 = upsideTendon[i].tendonData.StartPoint.X;
                tpm1.tendonData.PointX2 = upsideTendon[i].tendonData.EndPoint.X;
                tpm1.fbOffsets = new List<double>(upsideTendon[i].bfOffsets);
                tpm1.lmOffset = new List<double>(upsideTendon[i].lmOffset);
                tpm1.millir = upsideTendon[i].millir;
                tpm1.millarX = upsideTendon[i].millarX;
                // Offsets for the first centre line are negated. A bfOffset of 300 becomes -300
                // here, while the entry for the last centre line keeps +300.
                for (int j = 0; j < tpm1.fbOffsets.Count; j++)
                    tpm1.fbOffsets[j] *= -1;
                tendonPmArray.Add(tpm1);

                TendonDataPM tpm22 = new TendonDataPM();
                tpm22.tendonData.tendonName = upsideTendon[i].tendonData.tendonName;
                tpm22.tendonData.tendonType = upsideTendon[i].tendonData.tendonType;
                tpm22.tendonData.enZLType = upsideTendon[i].tendonData.enZLType;
                tpm22.tendonData.GearName1 = upsideTendon[i].tendonData.GearName1;
                tpm22.tendonData.GearName2 = upsideTendon[i].tendonData.GearName2;
                tpm22.roadCenter = AcadAssist.ConvertToPolyline(cbPM.roadCenter);
                tpm22.fbCenter.Clear();
                tpm22.fbCenter.Add(AcadAssist.ConvertToPolyline(cbPM.center[cbPM.center.Count - 1]));
                tpm22.tendonData.PointX1 = upsideTendon[i].tendonData.StartPoint.X;
                tpm22.tendonData.PointX2 = upsideTendon[i].tendonData.EndPoint.X;
                tpm22.fbOffsets = new List<double>(upsideTendon[i].bfOffsets);
                tpm22.lmOffset = new List<double>(upsideTendon[i].lmOffset);
                tpm22.millir = upsideTendon[i].millir;
                tpm22.millarX = upsideTendon[i].millarX;
                tendonPmArray.Add(tpm22);
            }

            //底部钢束
            List<Curve> bottomCenter = cbPM.GetPmDownCenter();
            // Bottom tendons repeat the same three-way split on the bottom centre lines: inner
            // lines with zfOffsets, the first line with negated bfOffsets, and the last line with
            // bfOffsets unchanged.
            for (i = 0; i < downsideTendon.Count; i++)
            {
                TendonDataPM tpm3 = new TendonDataPM();
                tpm3.tendonData.tendonName = downsideTendon[i].tendonData.tendonName;
                tpm3.tendonData.tendonType = downsideTendon[i].tendonData.tendonType;
                tpm3.tendonData.enZLType = downsideTendon[i].tendonData.enZLType;
                tpm3.tendonData.GearName1 = downsideTendon[i].tendonData.GearName1;
                tpm3.tendonData.GearName2 = downsideTendon[i].tendonData.GearName2;
                tpm3.roadCenter = AcadAssist.ConvertToPolyline(cbPM.roadCenter);
                tpm3.fbCenter.Clear();
                for (int j = 1; j < bottomCenter.Count - 1; j++)
                    tpm3.fbCenter.Add(AcadAssist.ConvertToPolyline(bottomCenter[j]));
                tpm3.tendonData.PointX1 = downsideTendon[i].tendonData.StartPoint.X;
                tpm3.tendonData.PointX2 = downsideTendon[i].tendonData.EndPoint.X;
                tpm3.fbOffsets = new List<double>(downsideTendon[i].zfOffsets);
                tpm3.lmOffset = new List<double>(downsideTendon[i].lmOffset);
                tpm3.millir = downsideTendon[i].millir;
                tpm3.millarX = downsideTendon[i].millarX;
                tendonPmArray.Add(tpm3);

                TendonDataPM tpm4 = new TendonDataPM();
                tpm4.tendonData.tendonName = downsideTendon[i].tendonData.tendonName;
                tpm4.tendonData.tendonType = downsideTendon[i].tendonData.tendonType;
                tpm4.tendonData.enZLType = downsideTendon[i].tendonData.enZLType;
                tpm4.tendonData.GearName1 = downsideTendon[i].tendonData.GearName1;
                tpm4.tendonData.GearName2 = downsideTendon[i].tendonData.GearName2;
                tpm4.roadCenter = AcadAssist.ConvertToPolyline(cbPM.roadCenter);
                tpm4.fbCenter.Clear();
                tpm4.fbCenter.Add(AcadAssist.ConvertToPolyline(bottomCenter[0]));
                tpm4.tendonData.PointX1 = downsideTendon[i].tendonData.StartPoint.X;
                tpm4.tendonData.PointX2 = downsideTendon[i].tendonData.EndPoint.X;
                tpm4.fbOffsets = new List<double>(downsideTendon[i].bfOffsets);
                tpm4.lmOffset = new List<double>(downsideTendon[i].lmOffset);
                tpm4.millir = downsideTendon[i].millir;               
                tpm4.millarX = downsideTendon[i].millarX;
                for (int j = 0; j < tpm4.fbOffsets.Count; j++)
                    tpm4.fbOffsets[j] *= -1;
                tendonPmArray.Add(tpm4);

                TendonDataPM tpm44 = new TendonDataPM();
                tpm44.tendonData.tendonName = downsideTendon[i].tendonData.tendonName;
                tpm44.tendonData.tendonType = downsideTendon[i].tendonData.tendonType;
                tpm44.tendonData.enZLType = downsideTendon[i].tendonData.enZLType;
                tpm44.tendonData.GearName1 = downsideTendon[i].tendonData.GearName1;
                tpm44.tendonData.GearName2 = downsideTendon[i].tendonData.GearName2;
                tpm44.roadCenter = AcadAssist.ConvertToPolyline(cbPM.roadCenter);
                tpm44.fbCenter.Clear();
                tpm44.fbCenter.Add(AcadAssist.ConvertToPolyline(bottomCenter[bottomCenter.Count - 1]));
                tpm44.tendonData.PointX1 = downsideTendon[i].tendonData.StartPoint.X;
                tpm44.tendonData.PointX2 = downsideTendon[i].tendonData.EndPoint.X;
                tpm44.fbOffsets = new List<double>(downsideTendon[i].bfOffsets);
                tpm44.lmOffset = new List<double>(downsideTendon[i].lmOffset);
                tpm44.millir = downsideTendon[i].millir;
                tpm44.millarX = downsideTendon[i].millarX;
                tendonPmArray.Add(tpm44);
            }

            //设置PW转角参数
            for (int k = 0; k < tendonPmArray.Count; k++)
            {
                // Every plan entry whose name matches a PW record gets that record's bend values.
                // With duplicate PW names the last match wins, and entries with no match keep the
                // values they had.
                for (int i2 = 0; i2 < tendonPW.Count; i2++)
                {
                    if (tendonPmArray[k].tendonName == tendonPW[i2].tendonName)
                    {
                        tendonPmArray[k].tendonData.PWStartToX1 = tendonPW[i2].PWStartToX1;
                        tendonPmArray[k].tendonData.PWStartOffset = tendonPW[i2].PWStartOffset;
                        tendonPmArray[k].tendonData.PWEndToX2 = tendonPW[i2].PWEndToX2;
                        tendonPmArray[k].tendonData.PWEndOffset = tendonPW[i2].PWEndOffset;
                        tendonPmArray[k].tendonData.PWRadiu = tendonPW[i2].PWRadiu;
                        tendonPmArray[k].tendonData.PWAngle1_360 = tendonPW[i2].PWAngle1_360;
                        tendonPmArray[k].tendonData.PWAngle2_360 = tendonPW[i2].PWAngle2_360;
                    }
                }
            }
        }


        //建立钢束断面图
        internal void CreateTendonDM()
        {
            List<string> allName = new List<string>(); //以后数据断面的名称
            List<double> allD = new List<double>();    //断面的距离数组

            List<string> names1 = new List<string>(); //右半跨数据断面的名称
            List<double> dists1 = new List<double>(); //右半跨断面的距离数组
            List<string> names2 = new List<string>(); //锚具断面的名称
            List<double> dists2 = new List<double>(); //锚具断面的距离数组

            //获取钢束断面的位置数据
            GetTendonSectionPosition(ref names1, ref dists1, ref names2, ref dists2);
            // Names and distances are appended in the same order, names1 before names2, so
            // allName[i] labels allD[i].
            allName.AddRange(names1);
            allName.AddRange(names2);
            allD.AddRange(dists1);
            allD.AddRange(dists2);

            tendonSects.Clear();
            double l = zx2.sumL;
            for (int i = 0; i < allD.Count; i++)
            {
                // A section is built when isDrawHaveSect is false, or when its distance is at most
                // half the total length plus 100. With sumL 60000, 30100 is kept and 30101 is
                // skipped. This also drops the first entry of each list, which
                // GetTendonSectionPosition keeps regardless of its distance.
                if (!isDrawHaveSect || !(allD[i] > l * 0.5 + 100))
                {
                    // The name is doubled into a section mark, so B1 becomes B1-B1.
                    string name = String.Format("{0}-{0}", allName[i]);
                    try
                    {
                        ContinueBeamTendonDM sect = GetTendonSection(allD[i], name);
                        tendonSects.Add(sect);
                    }
                    catch (Exception e)
                    {
                        // A failing section is reported in a message box and left out; the loop
                        // carries on with the remaining positions.
                        MessageBox.Show(e.Message + string.Format("\r\n\r\n提示：断面{0}绘制发生错误", name));
                    }
                }
            }
        }




        //钢束详图块的坐标计算
        internal void CreateTendonLM_Fb()
        {
            tendonFuban.Clear();

            //中腹板的块;
            ContinueBeamSect sect0 = cbDataWrap.cbStructData.GetSectionOnL(zx2.sumL * 0.5);
            // All heights and edge geometry come from the single section at mid-length (sumL *
            // 0.5). The layout blocks are shifted by differences from its height h0.
            List<Point3d> arrMftCenter = sect0.GetMfbCenterPoints();

            //每个中腹板的高度值
            //为了安排底部钢束的说需要计算出底部钢束的高度，使用四舍五入
            List<int> arrMftCenterH = new List<int>();
            for (int i = 0; i < arrMftCenter.Count; i++)
            {
                Point3d p1 = sect0.GetDeckPoint(arrMftCenter[i].X);
                Point3d p2 = sect0.GetButtonPoint(arrMftCenter[i].X);
                // Heights are rounded to whole units before grouping, so webs of 1999.6 and 2000.4
                // both count as 2000 and share a block.
                arrMftCenterH.Add(Convert.ToInt32(p1.Y - p2.Y));
            }


            double h0 = sect0.H;
            List<int> ydGroups = new List<int>();
            for (int i = 0; i < arrMftCenterH.Count; i++)
            {
                // ydGroups and tendonFuban grow together in the same order, so a group's index is
                // also its block's index. With rounded heights 2000, 2000, 2200, the first block
                // covers webs 1 and 2 and a second block covers web 3.
                if (ydGroups.Contains(arrMftCenterH[i]))
                {
                    int index = ydGroups.IndexOf(arrMftCenterH[i]);
                    tendonFuban[index].fubanIndex.Add(i + 1);
                }
                else
                {
                    ydGroups.Add(arrMftCenterH[i]);
                    ContinueBeamTendonLM_Fb tendonLM_Fb = new ContinueBeamTendonLM_Fb();
                    // isMidFuban is true for these middle-web blocks; the edge blocks below set it
                    // to false.
                    tendonLM_Fb.isMidFuban = true;
                    tendonLM_Fb.DimScale = dimScale;
                    tendonLM_Fb.cbDataWrap = cbDataWrap;
                    tendonLM_Fb.fubanIndex.Add(i + 1);
                    tendonLM_Fb.zx2 = (ContinueBeamLM)zx2.Clone();
                    // Middle-web blocks get copies with bfOffsets cleared, keeping only zfOffsets;
                    // the edge blocks below clear zfOffsets instead.
                    for (int j = 0; j < fubanTendon.Count; j++)
                    {
                        tendonLM_Fb.fubanTendon.Add((TendenMutilLM)fubanTendon[j].Clone());
                        tendonLM_Fb.fubanTendon[j].bfOffsets.Clear();
                    }
                    for(int j=0;j<userTendon.Count;j++)
                    {
                        tendonLM_Fb.userTendon.Add((TendenMutilLM)userTendon[j].Clone());
                        tendonLM_Fb.userTendon[j].bfOffsets.Clear();
                    }
                    // The block's beam height is shifted by the web height minus h0; for example,
                    // a 2200 web on a 2000 section shifts it by +200.
                    double delY = arrMftCenterH[i] - h0;
                    tendonLM_Fb.BeamHeightModify(delY);
                    tendonFuban.Add(tendonLM_Fb);
                }
            }

            //修正钢束数据
            for (int i = 1; i < tendonFuban.Count; i++)
                tendonFuban[i].AddNameFix(Math2.CalExcelColumn(i - 1));


            //检测是否某个有钢束定位
            int sum = 0;
            for (int i = 0; i < fubanTendon.Count; i++)
                sum += fubanTendon[i].bfOffsets.Count;
            for (int i = 0; i < userTendon.Count; i++)
                sum += userTendon[i].bfOffsets.Count;
            // Edge webs are added only if some tendon has an edge offset. The offset is taken
            // from the first tendon that has at least one bfOffset.
            if (fubanTendon.Count + userTendon.Count == 0 || sum == 0)
                return;

            // The first web tendon's first bfOffset is used when present. Otherwise First picks
            // the first web or user tendon that has any bfOffset, and such a tendon exists because
            // sum is above zero by this point.
            double offset = 0;
            if (fubanTendon.Count > 0 && fubanTendon[0].bfOffsets.Count > 0)
                offset = fubanTendon[0].bfOffsets[0];
            else
                offset = fubanTendon.Concat(userTendon).First(t => t.bfOffsets.Count > 0).bfOffsets[0];
            
            // The four points from GetPointOffsetFb give one edge web as p[0]–p[1] and the other
            // as p[2]–p[3]. sL and sR are their lengths, and bl and br are the vertical gaps from
            // p[1] and p[3] to the deck point above each.
            List<Point3d> p = sect0.GetPointOffsetFb(offset);
            double sL = p[0].DistanceTo(p[1]);
            double sR = p[2].DistanceTo(p[3]);
            Point3d buttomLCenter = sect0.GetDeckPoint(p[1].X);
            Point3d buttomRCenter = sect0.GetDeckPoint(p[3].X);
            double bl = Math.Abs(buttomLCenter.Y - p[1].Y);
            double br = Math.Abs(buttomRCenter.Y - p[3].Y);

            ContinueBeamTendonLM_Fb tendonLM_FbL = new ContinueBeamTendonLM_Fb();
            tendonLM_FbL.isMidFuban = false;
            tendonLM_FbL.DimScale = dimScale;
            tendonLM_FbL.cbDataWrap = cbDataWrap;
            // Index 0 marks this edge web, ahead of the middle webs 1 to n.
            tendonLM_FbL.fubanIndex.Add(0);
            tendonLM_FbL.zx2 = (ContinueBeamLM)zx2.Clone();
            for (int j = 0; j < fubanTendon.Count; j++)
            {
                tendonLM_FbL.fubanTendon.Add((TendenMutilLM)fubanTendon[j].Clone());
                tendonLM_FbL.fubanTendon[j].zfOffsets.Clear();
            }
            for (int j = 0; j < userTendon.Count; j++)
            {
                tendonLM_FbL.userTendon.Add((TendenMutilLM)userTendon[j].Clone());
                tendonLM_FbL.userTendon[j].zfOffsets.Clear();
            }
            tendonLM_FbL.BeamHeightModify(bl - h0);
            // The ratio sL / bl, for example 2100 / 2000 = 1.05, is passed to BeamTangVModefy and
            // also stored in tangV.
            tendonLM_FbL.BeamTangVModefy(sL / bl);

            tendonLM_FbL.tangV = sL / bl;

            // Names in this edge block get the suffix '; the other edge block, when it is built,
            // gets ''.
            tendonLM_FbL.AddNameFix("'");
            tendonFuban.Add(tendonLM_FbL);
            // When both edges agree within 1 unit in height and in length, this block also stands
            // for web n + 1 and no second edge block is built. For example, bl 2000 and br 2000.5
            // with equal lengths share one block.
            if (Math.Abs(br - bl) < 1 && Math.Abs(sL - sR) < 1)
            {
                tendonFuban[tendonFuban.Count - 1].fubanIndex.Add(arrMftCenterH.Count + 1);
                return;
            }

            ContinueBeamTendonLM_Fb tendonLM_FbR = new ContinueBeamTendonLM_Fb();
            tendonLM_FbR.isMidFuban = false;
            tendonLM_FbR.DimScale = dimScale;
            tendonLM_FbR.cbDataWrap = cbDataWrap;
            // The second edge web is index n + 1, where n is the number of middle webs.
            tendonLM_FbR.fubanIndex.Add(arrMftCenterH.Count + 1);
            tendonLM_FbR.zx2 = (ContinueBeamLM)zx2.Clone();
            for (int j = 0; j < fubanTendon.Count; j++)
            {
                tendonLM_FbR.fubanTendon.Add((TendenMutilLM)fubanTendon[j].Clone());
                tendonLM_FbR.fubanTendon[j].zfOffsets.Clear();
            }
            for (int j = 0; j < userTendon.Count; j++)
            {
                tendonLM_FbR.userTendon.Add((TendenMutilLM)userTendon[j].Clone());
                tendonLM_FbR.userTendon[j].zfOffsets.Clear();
            }
            tendonLM_FbR.BeamHeightModify(br - h0);
            tendonLM_FbR.BeamTangVModefy(sR / br);

            tendonLM_FbR.tangV = sR / br;

            tendonLM_FbR.AddNameFix("''");
            tendonFuban.Add(tendonLM_FbR);
        }




        //生成钢束的详图数据块
        internal void CreateTendonLM_Td()
        {
            // Cleared first, so after this call the list holds exactly one block, carrying Clone
            // results of zx2 and of each top and bottom tendon.
            tendonTopDn.Clear();
            ContinueBeamTendonLM_Td tendonLM_Td = new ContinueBeamTendonLM_Td();
            tendonLM_Td.DimScale = dimScale;
            tendonLM_Td.cbDataWrap = cbDataWrap;
            tendonLM_Td.zx2 = (ContinueBeamLM)zx2.Clone();
            tendonLM_Td.isDrawHaveSect = isDrawHaveSect;
            
            for (int i = 0; i < upsideTendon.Count; i++)
                tendonLM_Td.upsideTendon.Add((TendenMutilLM)(upsideTendon[i]).Clone());
            for (int i = 0; i < downsideTendon.Count; i++)
                tendonLM_Td.downsideTendon.Add((TendenMutilLM)(downsideTendon[i]).Clone());
            tendonTopDn.Add(tendonLM_Td);
        }

        internal void DrawTendonFb(PaperLayout paper)
        {
            // Web blocks are placed first, in list order, followed by the top/bottom block.
            for (int i = 0; i < tendonFuban.Count; i++)
                paper.AddBlock(tendonFuban[i]);

            for (int i = 0; i < tendonTopDn.Count; i++)
                paper.AddBlock(tendonTopDn[i]);  
        }

        //绘制顶部的钢束块的平面定位图
        internal ContinueBeamTendonPM GetPmTopTendon()
        {
            // 从ContinueBeamData形成钢束对象ContinueBeamTendon
            ContinueBeamTendonPM pm = new ContinueBeamTendonPM();
            pm.DimScale = dimScale;
            pm.cbDataWrap = cbDataWrap;
            pm.cbPm2 = GetPmTop();
            pm.TitleString = "顶平面";

            for (int i = 0; i < tendonPmArray.Count; i++)
            {
                // The top plan takes entries whose tendonType is TopTendon or has integer value 0;
                // the bottom plan below takes only DownTendon entries.
                if((int)tendonPmArray[i].tendonType == 0 ||
                    tendonPmArray[i].tendonType == TendonType.TopTendon)
                {
                    pm.tendonPmArray.Add(tendonPmArray[i]);
                }
            }
            return pm;
        }

        internal ContinueBeamTendonPM GetPmDwnTendon()
        {
            // 从ContinueBeamData形成钢束对象ContinueBeamTendon
            ContinueBeamTendonPM pm = new ContinueBeamTendonPM();
            pm.DimScale = dimScale;
            pm.cbDataWrap = cbDataWrap;
            pm.cbPm2 = GetPmDwn();
            pm.TitleString = "底平面";

            for (int i = 0; i < tendonPmArray.Count; i++)
            {
                if (tendonPmArray[i].tendonType == TendonType.DownTendon)
                {
                    pm.tendonPmArray.Add(tendonPmArray[i]);
                }
            }
            return pm;
        }

        internal void DrawTendonDY(PaperLayout paper)
        {
            // One table collects a row per tendon and is added after all elevation blocks; each
            // tendon also gets its own elevation block, named with the suffix 钢束立面.
            TendonTable tt = new TendonTable();

            for (int i = 0; i < tendonFuban.Count; i++)
            {
                for (int j = 0; j < tendonFuban[i].fubanTendon.Count; j++)
                {
                    // A web tendon's count is its total offsets times the number of webs its block
                    // covers; 2 zfOffsets on a block for webs 1 and 2 give 4.
                    tt.AddTendon(tendonFuban[i].fubanTendon[j].tendonData.tendonName, tendonFuban[i].fubanTendon[j].tendonData.GetTendonCurve(),
                        (tendonFuban[i].fubanTendon[j].zfOffsets.Count + tendonFuban[i].fubanTendon[j].bfOffsets.Count) * tendonFuban[i].fubanIndex.Count,
                        tendonFuban[i].fubanTendon[j].tendonData.CountGuShu, tendonFuban[i].fubanTendon[j].tendonData.enZLType);
                    TendonDimBlock tdb = new TendonDimBlock();
                    tdb.structLine = tendonFuban[i].fubanTendon[j].tendonData.GetStructCurve();
                    tdb.tendonCurve = tendonFuban[i].fubanTendon[j].tendonData.GetTendonCurve();
                    tdb.enZLType = tendonFuban[i].fubanTendon[j].tendonData.enZLType;
                    tdb.tendonName = tendonFuban[i].fubanTendon[j].tendonData.tendonName + "钢束立面";
                    paper.AddBlock(tdb);
                }

                for (int j = 0; j < tendonFuban[i].userTendon.Count; j++)
                {
                    tt.AddTendon(tendonFuban[i].userTendon[j].tendonData.tendonName, tendonFuban[i].userTendon[j].tendonData.GetTendonCurve(),
                        (tendonFuban[i].userTendon[j].zfOffsets.Count + tendonFuban[i].userTendon[j].bfOffsets.Count) * tendonFuban[i].fubanIndex.Count,
                        tendonFuban[i].userTendon[j].tendonData.CountGuShu, tendonFuban[i].userTendon[j].tendonData.enZLType);
                    TendonDimBlock tdb = new TendonDimBlock();
                    tdb.structLine = tendonFuban[i].userTendon[j].tendonData.GetStructCurve();
                    tdb.tendonCurve = tendonFuban[i].userTendon[j].tendonData.GetTendonCurve();
                    tdb.enZLType = tendonFuban[i].userTendon[j].tendonData.enZLType;
                    tdb.tendonName = tendonFuban[i].userTendon[j].tendonData.tendonName + "钢束立面";
                    paper.AddBlock(tdb);
                }
            }

            for (int i = 0; i < upsideTendon.Count; i++)
            {
                int n = 0;
                for (int j = 0; j < tendonPmArray.Count; j++)
                {
                    if (tendonPmArray[j].tendonName == upsideTendon[i].tendonData.tendonName)
                    {
                        // Each matching plan entry adds centre lines × offsets × (lmOffset.Count +
                        // 1) × 2 when millir is true. For example, 2 lines, 3 offsets, 1 lmOffset
                        // and millir give 2 × 3 × 2 × 2 = 24. Entries come from CreateTendonPM, so
                        // a tendon without entries counts as 0.
                        int m = tendonPmArray[j].fbCenter.Count * tendonPmArray[j].fbOffsets.Count;
                        m *= (tendonPmArray[j].lmOffset.Count + 1) * (tendonPmArray[j].millir ? 2 : 1);
                        n += m;
                    }
                }
                tt.AddTendon(upsideTendon[i].tendonData.tendonName, upsideTendon[i].tendonData.GetTendonCurve(),
                    n, upsideTendon[i].tendonData.CountGuShu, upsideTendon[i].tendonData.enZLType);
                TendonDimBlock tdb = new TendonDimBlock();
                tdb.structLine = upsideTendon[i].tendonData.GetStructCurve();
                tdb.tendonCurve = upsideTendon[i].tendonData.GetTendonCurve();
                tdb.enZLType = upsideTendon[i].tendonData.enZLType;
                tdb.tendonName = upsideTendon[i].tendonData.tendonName + "钢束立面";
                paper.AddBlock(tdb);
            }

            for (int i = 0; i < downsideTendon.Count; i++)
            {
                int n = 0;
                for (int j = 0; j < tendonPmArray.Count; j++)
                {
                    if (tendonPmArray[j].tendonName == downsideTendon[i].tendonData.tendonName)
                    {
                        int m = tendonPmArray[j].fbCenter.Count * tendonPmArray[j].fbOffsets.Count;
                        m *= (tendonPmArray[j].lmOffset.Count + 1) * (tendonPmArray[j].millir ? 2 : 1);
                        n += m;
                    }
                }
                tt.AddTendon(downsideTendon[i].tendonData.tendonName, downsideTendon[i].tendonData.GetTendonCurve(),
                    n, downsideTendon[i].tendonData.CountGuShu, downsideTendon[i].tendonData.enZLType);
                TendonDimBlock tdb = new TendonDimBlock();
                tdb.structLine = downsideTendon[i].tendonData.GetStructCurve();
                tdb.tendonCurve = downsideTendon[i].tendonData.GetTendonCurve();
                tdb.enZLType = downsideTendon[i].tendonData.enZLType;
                tdb.tendonName = downsideTendon[i].tendonData.tendonName + "钢束立面";
                paper.AddBlock(tdb);
            }

            paper.AddBlock(tt);
        }

        //获取断面点的实例
        internal ContinueBeamTendonDM GetTendonSection(double Lx, string name)
        {
            ContinueBeamTendonDM proj = new ContinueBeamTendonDM();
            
            //Section断面 Lx孔径处ContinueBeamSection实例
            ContinueBeamSect sect = cbDataWrap.cbStructData.GetSectionOnL(Lx);
            proj.sect = sect;
            proj.sect.sectName = name;
            proj.DimScale = tendonSectScale;
            proj.sect.DimScale = tendonSectScale;
            proj.fubanTendonDot.Clear();
            proj.upsideTendonDot.Clear();
            proj.downTendonDot.Clear();


            List<double> arrDistOfFBC = new List<double>();
            List<double> distOfFBC = sect.GetFubanDistToSideTop();
            double distToCenter = 0;
            // Builds cumulative web distances minus bLl, leaving out the last entry. Distances
            // 1000, 2000, 2000, 1000 with bLl 1000 give 0, 2000, 4000.
            for(int i=0;i<distOfFBC.Count - 1;i++)
            {
                distToCenter += distOfFBC[i];
                arrDistOfFBC.Add(distToCenter - sect.bLl);
            }


            //腹部钢束
            for (int i = 0; i < tendonFuban.Count; i++)
            {
                List<ContinueBeamTendonDM.TendonDotFb> point3Ds = tendonFuban[i].GetTendonDotsY(Lx, this);
                for (int j = 0; j < point3Ds.Count; j++)
                {
                    // XtoPeek is rounded to a web number: 0 is the left edge web,
                    // arrDistOfFBC.Count - 1 is the right edge web, and any other value is a
                    // middle web at arrDistOfFBC[d].
                    int d = Convert.ToInt32(point3Ds[j].XtoPeek);
                    //放到左腹板
                    if (d == 0)
                    {
                        for (int k = 0; k < point3Ds[j].arrPosToFb.Count; k++)
                        {
                            ContinueBeamTendonDM.TendonDotFb point1 = (ContinueBeamTendonDM.TendonDotFb)point3Ds[j].Clone();
                            point1.tendonDot = sect.GetPointToDeckInBFL(
                                point3Ds[j].arrPosToFb[k], point3Ds[j].YtoBeam);
                            // Left edge dots move by minus their PW offset and right edge dots by
                            // plus it.
                            point1.tendonDot = new Point3d(point1.tendonDot.X - point3Ds[j].arrPWOffset[k], point1.tendonDot.Y, 0);
                            proj.fubanTendonDot.Add(point1);
                        }
                    }
                    else if (d == arrDistOfFBC.Count - 1)
                    {
                        for (int k = 0; k < point3Ds[j].arrPosToFb.Count; k++)
                        {
                            ContinueBeamTendonDM.TendonDotFb point2 = (ContinueBeamTendonDM.TendonDotFb)point3Ds[j].Clone();
                            point2.tendonDot = sect.GetPointToDeckInBFR(
                                point3Ds[j].arrPosToFb[k], point3Ds[j].YtoBeam);
                            point2.tendonDot = new Point3d(point2.tendonDot.X + point3Ds[j].arrPWOffset[k], point2.tendonDot.Y, 0);
                            proj.fubanTendonDot.Add(point2);
                        }
                    }
                    else
                    {
                        double x2 = arrDistOfFBC[d];
                        for (int k = 0; k < point3Ds[j].arrPosToFb.Count; k++)
                        {
                            ContinueBeamTendonDM.TendonDotFb point2 = (ContinueBeamTendonDM.TendonDotFb)point3Ds[j].Clone();
                            point2.tendonDot = sect.GetPointToDeck(x2, point3Ds[j].YtoBeam);
                            // A middle-web dot starts at the deck point at the web's x and is
                            // shifted by position-to-web plus PW offset; 150 + 50 moves it 200
                            // along X.
                            double offset = point3Ds[j].arrPosToFb[k] + point3Ds[j].arrPWOffset[k];
                            point2.tendonDot = new Point3d(
                                point2.tendonDot.X + offset, point2.tendonDot.Y, 0);
                            proj.fubanTendonDot.Add(point2);
                        }
                    }
                }
            }


            for(int i=0;i<upsideTendon.Count;i++)
            {
                // Top tendons are handled only where IsHavePoint holds at Lx. gearName stays X1
                // and isHaveGear stays false unless IsDotPoint1 or IsDotPoint2 holds.
                if(upsideTendon[i].IsHavePoint(Lx, 1))
                {
                    double z = upsideTendon[i].GetPointY(Lx, 1);
                    string name1 = upsideTendon[i].TendonName;
                    bool isHaveGear = false;
                    string gearName = "X1";
                    if (upsideTendon[i].IsDotPoint1(Lx, 1) || upsideTendon[i].IsDotPoint2(Lx, 1))
                    {
                        isHaveGear = true;
                        // Takes GearName1 or GearName2 from the first curve that reports a dot at
                        // Lx; First throws InvalidOperationException if no curve reports one.
                        gearName = upsideTendon[i].GetTendonCurveLmAll().Select(t => t.IsDotPoint1(Lx, 1) ? t.GearName1 : t.IsDotPoint2(Lx, 1) ? t.GearName2 : null).First(g => g != null);
                    }
                    // Point on the road centre line at distance Lx, the origin for the transverse
                    // distances to this tendon's plan points.
                    Point3d p1 = AcadAssist.GetPoint3dAtCurveDist(cbDataWrap.cbStructData.cbPm.roadCenter, Lx);


                    List<Point3d> ptss = new List<Point3d>();
                    // Points come from every plan entry with the tendon's name, so one top tendon
                    // yields a dot for each of its inner and edge entries that crosses Lx.
                    for (int j = 0; j < tendonPmArray.Count; j++)
                    {
                        if (upsideTendon[i].TendonName == tendonPmArray[j].tendonName)
                        {
                            List<Point3d> pts = tendonPmArray[j].GetTendonPointsAtXline(Lx);
                            ptss.AddRange(pts);
                        }
                    }
                    List<double> ds = AcadAssist.GetDistToPointSortByY(p1, ptss);
                    for (int j = 0; j < ds.Count; j++)
                    {
                        ContinueBeamTendonDM.TendonDotFb p1a = new ContinueBeamTendonDM.TendonDotFb();
                        p1a.tendonName = name1;
                        // The distance is negated and placed against the deck with GetPointToDeck;
                        // bottom tendons below use GetPointToButton instead.
                        p1a.XtoPeek = -ds[j];
                        p1a.YtoBeam = z;
                        Point3d p2 = sect.GetPointToDeck(p1a.XtoPeek, z);
                        p1a.tendonDot = p2;
                        p1a.arrPosToFb.Clear();
                        p1a.arrPosToFb.Add(0);
                        p1a.type = TendonType.DownTendon;
                        p1a.isHaveGear = isHaveGear;
                        p1a.GearName = gearName;
                        proj.upsideTendonDot.Add(p1a);
                    }
                }
            }

            for (int i = 0; i < downsideTendon.Count; i++)
            {
                if (downsideTendon[i].IsHavePoint(Lx, 1))
                {
                    double z = downsideTendon[i].GetPointY(Lx, 1);
                    string name1 = downsideTendon[i].TendonName;
                    bool isHaveGear = false;
                    string gearName = "X1";
                    if (downsideTendon[i].IsDotPoint1(Lx, 1) || downsideTendon[i].IsDotPoint2(Lx, 1))
                    {
                        isHaveGear = true;
                        gearName = downsideTendon[i].GetTendonCurveLmAll().Select(t => t.IsDotPoint1(Lx, 1) ? t.GearName1 : t.IsDotPoint2(Lx, 1) ? t.GearName2 : null).First(g => g != null);
                    }

                    Point3d p1 = AcadAssist.GetPoint3dAtCurveDist(cbDataWrap.cbStructData.cbPm.roadCenter, Lx);


                    List<Point3d> ptss = new List<Point3d>();
                    for (int j = 0; j < tendonPmArray.Count; j++)
                    {
                        if (downsideTendon[i].TendonName == tendonPmArray[j].tendonName)
                        {
                            List<Point3d> pts = tendonPmArray[j].GetTendonPointsAtXline(Lx);
                            ptss.AddRange(pts);
                        }
                    }
                    List<double> ds = AcadAssist.GetDistToPointSortByY(p1, ptss);
                    for (int j = 0; j < ds.Count; j++)
                    {
                        ContinueBeamTendonDM.TendonDotFb p1a = new ContinueBeamTendonDM.TendonDotFb();
                        p1a.tendonName = name1;
                        p1a.XtoPeek = -ds[j];
                        p1a.YtoBeam = z;
                        Point3d p2 = sect.GetPointToButton(p1a.XtoPeek, z);
                        p1a.tendonDot = p2;
                        p1a.arrPosToFb.Clear();
                        p1a.arrPosToFb.Add(0);
                        p1a.type = TendonType.DownTendon;
                        p1a.isHaveGear = isHaveGear;
                        p1a.GearName = gearName;
                        proj.downTendonDot.Add(p1a);
                    }
                }
            }
            return proj;
        }

        //要求设计部分的参数
        internal void GetTendonSectionPosition(ref List<string> names1, ref List<double> dists1, ref List<string> names2, ref List<double> dists2)
        {
            // Web section positions come from the first web block alone; with no web blocks,
            // names1 and dists1 are left as passed in.
            if (tendonFuban.Count > 0)
                tendonFuban[0].GetTendonSectionPosition(ref names1, ref dists1);

            //混在一起
            List<double> arrD1 = new List<double>(dists1);
            arrD1.Sort();
            arrD1 = Array2.Union<double>(arrD1);


            // Top tendon dot positions are sorted, passed through Array2.Union, filtered with
            // Array2.Remove against the web positions, then named B1, B2 and so on. Bottom
            // positions are also filtered against the top ones and named C1, C2 and so on.
            List<double> arr2 = new List<double>();
            for (int i = 0; i < upsideTendon.Count; i++)
                arr2.AddRange(upsideTendon[i].GetDotPositionX());
            arr2.Sort();
            arr2 = Array2.Union<double>(arr2);
            arr2 = Array2.Remove<double>(arr2, arrD1);

            for (int i = 0; i < arr2.Count; i++)
            {
                dists2.Add(arr2[i]);
                names2.Add("B" + (i + 1).ToString());
            }

            List<double> arr3 = new List<double>();
            for (int i = 0; i < downsideTendon.Count; i++)
                arr3.AddRange(downsideTendon[i].GetDotPositionX());
            arr3.Sort();
            arr3 = Array2.Union<double>(arr3);
            arr3 = Array2.Remove<double>(arr3, arrD1);
            arr3 = Array2.Remove<double>(arr3, arr2);

            for (int i = 0; i < arr3.Count; i++)
            {
                dists2.Add(arr3[i]);
                names2.Add("C" + (i + 1).ToString());
            }


            //顶平面详图块的参数
            ContinueBeamLM zx = this.zx2;
            double l = zx.sumL;
            // When isDrawHaveSect is set, positions beyond sumL/2 + 100 are removed walking
            // backwards so the remaining indices stay valid. The loops stop at index 1, so the
            // first entry of each list is kept whatever its distance.
            for (int i = names1.Count - 1; i > 0; i--)
            {
                if (isDrawHaveSect && dists1[i] > l * 0.5 + 100)
                {
                    names1.RemoveAt(i);
                    dists1.RemoveAt(i);
                }
            }
            for (int i = names2.Count - 1; i > 0; i--)
            {
                if (isDrawHaveSect && dists2[i] > l * 0.5 + 100)
                {
                    names2.RemoveAt(i);
                    dists2.RemoveAt(i);
                }
            }
        }


    }
}
