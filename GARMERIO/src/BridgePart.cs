/*
 * Collects bridge material quantities, each keyed by a two-level bridge part name and a material
 * name, and draws them as an AutoCAD table. Names follow a code###_label pattern: the code before
 * the marker sets the sort order, and GetStringLast strips it for display. MeterialTable.Draw
 * first sums duplicate entries from mets into comb. It then takes the distinct material names as
 * sorted columns and sorts comb by part names, so that each part pair fills one row. Finally it
 * writes the amounts, merges equal part names in the first column, and adds the table and its
 * title to the block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO

{
    /// <summary>
    /// Part names in code###_label form; under the string comparison used for sorting, the code
    /// decides the order, e.g. 1001###_上部结构 comes before 1002###_桥墩.
    /// </summary>
    internal static class BridgePartName
    {
        internal static string fnSubPart = "1001###_上部结构";
        internal static string fnPillar = "1002###_桥墩";
        internal static string fnAbutment = "1003###_桥台";
        internal static string Beam = "001###_主梁";
        internal static string SJF = "002###_湿接缝";
        internal static string PuZhuang = "003###_铺装";
        internal static string ShenSuofeng = "005###_伸缩缝";
        internal static string LanGanPT = "006###_普通栏杆";
        internal static string LanGanFZ = "007###_防撞栏杆";
        internal static string WaterPipe = "008###_排水";

        internal static string GaiLiang = "101###_盖梁";
        internal static string DunZhu = "102###_立柱";
        internal static string XiLiang = "103###_系梁";
        internal static string QaioTai = "201###_桥台";
        internal static string TaiMao = "202###_台帽";
        internal static string TaiShen = "204###_台身";
        internal static string Leban = "205###_肋板";
        internal static string ZhiZuo = "301###_支座";
        internal static string XJDangKuai = "302###_橡胶挡块";
        internal static string ChengTai = "303###_承台";
        internal static string DianChen = "304###_垫层";
        internal static string Pile = "305###_桩基";
        internal static string KuoDaGiChu = "306###_扩大基础";
    }
    /// <summary>
    /// One quantity of one material in one part. BriPartName1 is the outer group, whose equal
    /// values Draw merges in column 0, and BriPartName2 is the inner group, written in column 1.
    /// </summary>
    internal class MeterialItem
    {
        internal string BriPartName1;
        internal string BriPartName2;
        internal string MetrialName;
        internal double Amount;

        /// <summary>
        /// Returns the label after the first ###_ marker, or the whole text when there is no
        /// marker; for 102###_立柱 the marker starts at index 3, so the substring starts at 7 and
        /// gives 立柱.
        /// </summary>
        internal static string GetStringLast(string txt)
        {
            if (!txt.Contains("###_"))
            { return txt; }
            int firstsimble = txt.IndexOf("###_");
            return txt.Substring(firstsimble + 4, txt.Length - (firstsimble + 4));
        }

        #region 排序算法
        /// <summary>
        /// 材料名称排序
        /// </summary>
        internal class CompairMetrialName : Comparer<MeterialItem>
        {
            public override int Compare(MeterialItem item1, MeterialItem item2)
            {
                return item1.MetrialName.CompareTo(item2.MetrialName);
            }
        }
        /// <summary>
        /// 桥梁部位名称排序
        /// </summary>
        internal class CompairBriPartName : Comparer<MeterialItem>
        {
            /// <summary>
            /// Orders by BriPartName1 and only on a tie by BriPartName2, so items with the same
            /// part pair sit next to each other once sorted.
            /// </summary>
            public override int Compare(MeterialItem item1, MeterialItem item2)
            {
                if (item1.BriPartName1 != item2.BriPartName1)
                {
                    return item1.BriPartName1.CompareTo(item2.BriPartName1);
                }
                else
                {
                    return item1.BriPartName2.CompareTo(item2.BriPartName2);
                }
            }
        }
        #endregion
    }
    internal class MeterialTable : BaseBlock
    {
        /// <summary>
        /// mets holds the raw entries that are fed in; comb is rebuilt from them on each Draw.
        /// </summary>
        internal List<MeterialItem> mets = new List<MeterialItem>();
        internal List<MeterialItem> comb = new List<MeterialItem>();
        public override void Draw(DatabaseToAcad block)
        {
            try
            {
                #region 组合同类项
                // Clearing first keeps a second Draw from adding to the sums of the first.
                comb.Clear();
                for (int i = 0; i < mets.Count; i++)
                {
                    bool iscombine = false;
                    // A linear search, so the work grows with the square of the entry count. An
                    // entry with the same part pair and material adds its amount, e.g. entries of
                    // 3.5 and 2.0 become one entry of 5.5.
                    for (int j = 0; j < comb.Count; j++)
                    {
                        if (
                            comb[j].BriPartName1 == mets[i].BriPartName1 &&
                            comb[j].BriPartName2 == mets[i].BriPartName2 &&
                            comb[j].MetrialName == mets[i].MetrialName
                            )
                        {
                            comb[j].Amount = comb[j].Amount + mets[i].Amount;
                            iscombine = true;
                            break;
                        }
                    }
                    if (!iscombine)
                    {
                        MeterialItem item = new MeterialItem();
                        // The stored item is a copy of mets[i], so the sums below leave mets
                        // unchanged and every drawing of the table gives the same totals.
                        item.BriPartName1 = mets[i].BriPartName1; item.BriPartName2 = mets[i].BriPartName2; item.MetrialName = mets[i].MetrialName; item.Amount = mets[i].Amount;
                        comb.Add(item);
                    }
                }
                #endregion 组合同类项

                #region 获取类别排序字典
                // Column names. The two fixed headers sit over the part-name columns 0 and 1, so
                // they must sort before every material name, because the row loop always writes
                // part names into those columns.
                List<string> qlist = new List<string>();
                qlist.Add("000###_结构");
                qlist.Add("001###_类别");
                for (int i = 0; i < comb.Count; i++)
                {
                    if (!qlist.Contains(comb[i].MetrialName))
                    {
                        qlist.Add(comb[i].MetrialName);
                    }
                }
                qlist.Sort();//按名称排序材料
                // Maps each name to its column index after sorting; qlist is already free of
                // duplicates, so the guard never skips a name.
                Dictionary<string, int> dic1 = new Dictionary<string, int>();
                for (int i = 0; i < qlist.Count; i++)
                {
                    if (!dic1.ContainsKey(qlist[i]))
                    {
                        dic1.Add(qlist[i], i);
                    }//转换成字典,键是材料名称，值是材料ID
                }
                #endregion
                #region 排序算法
                // The row loop below relies on equal part pairs being adjacent, which this sort
                // provides.
                comb.Sort(new MeterialItem.CompairBriPartName());
                #endregion

                //输出
                Table tb = AcadAssist.CreateTable(comb.Count + 2, qlist.Count);
                // The table has one header row plus at most one row per combined item; rows left
                // over when items share a part pair stay empty.
                for (int j = 0; j < qlist.Count; j++)
                {
                    tb.Cells[0, j].TextString = MeterialItem.GetStringLast(qlist[j]);
                }
                int currentrow = 0;
                int currentcol = 0;
                for (int i = 0; i < comb.Count; i++)
                {
                    if (i == 0)
                    {
                        currentrow = 1;
                        currentcol = dic1[comb[i].MetrialName];
                        tb.Cells[currentrow, 0].TextString = MeterialItem.GetStringLast(comb[i].BriPartName1);
                        tb.Cells[currentrow, 1].TextString = MeterialItem.GetStringLast(comb[i].BriPartName2);
                    }
                    else
                    {
                        // A new row starts whenever the part pair differs from the previous item;
                        // otherwise the amount goes into another material column of the same row.
                        if (comb[i].BriPartName1 != comb[i - 1].BriPartName1 ||
                            comb[i].BriPartName2 != comb[i - 1].BriPartName2)
                        {
                            currentrow++;
                            tb.Cells[currentrow, 0].TextString = MeterialItem.GetStringLast(comb[i].BriPartName1);
                            tb.Cells[currentrow, 1].TextString = MeterialItem.GetStringLast(comb[i].BriPartName2);
                        }
                        currentcol = dic1[comb[i].MetrialName];
                    }
                    // Amounts show one decimal, e.g. 12.34 becomes 12.3.
                    tb.Cells[currentrow, currentcol].TextString = comb[i].Amount.ToString("F1");
                }

                AcadAssist.FormatTable(tb, CommonSimbel.tableRowHeight, CommonSimbel.tableRowHeight * 3, block.style.BlockScale);

                //合并单元格
                int startrow = 1;
                int endrow = 1;
                // Scans column 0 for runs of equal part labels and merges each finished run
                // vertically when a different label appears, e.g. rows 1 to 3 reading 上部结构
                // followed by 桥墩 in row 4 are merged when j reaches 4.
                for (int j = 2; j < tb.NumRows; j++)
                {
                    if (tb.Cells[j, 0].TextString == tb.Cells[j - 1, 0].TextString)
                    {
                        endrow = j;
                    }
                    else
                    {
                        if (endrow > startrow)
                        {
                            tb.MergeCells(CellRange.Create(tb, startrow, 0, endrow, 0));
                        }
                        startrow = j;
                        endrow = j;
                    }
                }
                block.AddEntity(tb);
                AcadAssist.AddTableTitle(block, tb, "材料数量表");
            }
            catch (Exception eee)
            {
                // A failure anywhere in building the table is shown in a message box rather than
                // passed to the caller, and no step after the failing one runs.
                System.Windows.Forms.MessageBox.Show("材料数量表出错" + eee.Message);
            }
        }
    }
    internal class MetrialTableItem
    {
    }
}
