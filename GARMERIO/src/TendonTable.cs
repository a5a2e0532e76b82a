/*
 * Computes each tendon polyline's length and end elongations as it is passed to AddTendon, then
 * Draw writes all stored tendons into an AutoCAD table with lengths, weights, ducts and anchor
 * counts. The TendonCal helper walks a polyline in equal segments. Over each segment the starting
 * stress decays exponentially with segment length and turning angle, and the segment's elongation
 * is added to a running sum. For tensioning at both ends, it bisects for the point where the
 * stresses coming from the two ends meet, using a reversed copy of the polyline for the right
 * side. TendonTableItem runs these calculations once in its constructor and derives every table
 * cell from the stored results plus the counts and tensioning type that AddTendon sets afterwards.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;

namespace GARMERIO
{
    /// <summary>
    /// 钢束表格类
    /// </summary>
    class TendonTable : BaseBlock
    {
        /// <summary>
        /// 钢束计算参数
        /// </summary>
        internal double sigma_k = 1395;
        /// <summary>
        /// These enter the per-segment exponent fack_k·length·0.001 + fack_u·angle and the
        /// elongation divisor fact_Ey, while sigma_k is the starting stress. Each item's calculator
        /// receives a copy of them when AddTendon runs, so later changes affect only tendons added
        /// afterwards.
        /// </summary>
        internal double fack_k = 0.0015;
        internal double fack_u = 0.16;
        internal double fact_Ey = 195000;
        /// <summary>
        /// 孔道分段间隔长度
        /// </summary>
        internal double segLength = 100;

        /// <summary>
        /// When true, Draw's total-length column uses TendonSumL, which multiplies by the strand
        /// count scount; when false it uses TendonSumLx, which counts tendons only. The weight
        /// column uses TendonSumL either way.
        /// </summary>
        internal bool IsOneTendonXGuShu = true;

        /// <summary>
        /// 钢束Helper类
        /// </summary>
        private class TendonCal
        {
            /// <summary>
            /// 钢束计算参数
            /// </summary>
            public double sigma_k = 1395;
            /// <summary>
            /// Defaults only; TendonTableItem overwrites all five from the owning TendonTable
            /// before any calculation runs.
            /// </summary>
            public double fack_k = 0.0015;
            public double fack_u = 0.16;
            public double fact_Ey = 195000;
            /// <summary>
            /// 孔道分段间隔长度
            /// </summary>
            public double segLength = 100;

            /// <summary>
            /// 曲线上任意点X坐标的张拉力、张拉伸长量
            /// </summary>
            /// <param name="curve"></param>
            /// <param name="LenX"></param>
            /// <param name="IsYL"></param>
            /// <returns></returns>
            public double GetCurveLengthYL(Curve curve, double LenX,bool IsYL)
            {
                // The walk splits LenX into the fewest equal pieces no longer than segLength: LenX
                // 250 with segLength 100 gives num 3 and jg about 83.33. A LenX of 0 gives num 0,
                // the loop is skipped and the method returns sigma_k or 0.
                double extension = 0;
                // 分段数量
                int num = (int)Math.Ceiling(LenX / segLength);
                // 精确分段间隔
                double jg = LenX / num;
                // F0 holds the stress at the start of the current segment and ends as the stress
                // at distance LenX.
                double F0 = sigma_k;
                double F1 = sigma_k;
                // v0 is the tangent at the curve's start parameter; each step compares it with the
                // tangent at the segment's far end, so the angle used is the turn over that one
                // segment only.
                Vector3d v0 = curve.GetFirstDerivative(0);
                Vector3d v1 = curve.GetFirstDerivative(0); ;
                double dj = 0;
                for (int i = 1; i <= num; i++)
                {
                    v1 = curve.GetFirstDerivative(curve.GetPointAtDist(jg * i));

                    // GetAngleTo gives a non-negative angle in radians, so a straight segment
                    // contributes no angle term.
                    dj = Math.Abs(v0.GetAngleTo(v1));
                    // With jg 100 on a straight segment, xitaAll = 0.0015 × 100 × 0.001 = 0.00015.
                    // While fack_k and jg are positive, xitaAll stays above zero and the division
                    // in the elongation line is defined.
                    double xitaAll = fack_k * jg * 0.001 + fack_u * dj;
                    // Stress falls exponentially over the segment: 1395 × e^−0.00015 ≈ 1394.79.
                    F1 = F0 * Math.Exp(-xitaAll);
                    // Segment elongation is the segment's average stress F0(1 − e^−x)/x times its
                    // length over fact_Ey: for the numbers above, 100 × 1395 × 0.999925 / 195000 ≈
                    // 0.715.
                    extension += jg * F0 * (1 - Math.Exp(-xitaAll)) / (fact_Ey * xitaAll);
                    v0 = v1;
                    F0 = F1;
                }
                // IsYL selects the stress left at LenX, which the bisection compares, or the
                // summed elongation up to LenX.
                if (IsYL)
                    return F0;
                else
                    return extension;
            }

            /// <summary>
            /// 曲线上到直曲线交点处处，张拉力，伸长量
            /// </summary>
            /// <param name="curve1"></param>
            /// <param name="curve2"></param>
            /// <returns></returns>
            public double[] GetCurveLengthYL_both(Curve curve1, Curve curve2)
            {
                // Searches for the distance along curve1 where stress from curve1's start equals
                // stress from curve2's start at the same physical point. curve2 must be curve1
                // traversed backwards with the same length, because positions on it are taken as
                // curveLength − EPSILON.
                bool continued = true;
                // 曲线1的整体长度
                double curveLength = curve1.GetDistAtPoint(curve1.EndPoint);
                // 定义二分迭代需要用到的参数
                double negative = 0;
                // The meeting distance is bracketed between negative and positive, starting with
                // the whole length.
                double positive = curveLength;

                // EPSILON is the current guess for the meeting distance, not a tolerance; it
                // starts at the midpoint, where the distance from either end is equal, so both
                // first calls use EPSILON.
                double EPSILON = curveLength * 0.5;

                double yl1 = GetCurveLengthYL(curve1, EPSILON, true);
                double yl2 = GetCurveLengthYL(curve2, EPSILON, true);

                // The loop ends once the two stresses differ by at most 1 in sigma_k's units.
                while (Math.Abs(yl1 - yl2) > 1)
                {

                    // Stress from curve1 falls as EPSILON grows while stress from curve2 at
                    // curveLength − EPSILON rises, so a higher yl1 means the meeting point lies
                    // further along and the lower bound moves up; otherwise the upper bound moves
                    // down.
                    if (yl1 > yl2)
                        negative = EPSILON;
                    else
                        positive = EPSILON;
                    EPSILON = (negative + positive) * 0.5;
                    yl1 = GetCurveLengthYL(curve1, EPSILON, true);
                    yl2 = GetCurveLengthYL(curve2, curveLength - EPSILON, true);
                    // If the bracket shrinks below 1e-7 before the stresses agree within 1, the
                    // search gives up.
                    if (Math.Abs(positive - negative) < 0.0000001)
                    {
                        continued = false;
                        break;
                    }
                }
                if (continued == false)
                {
                    // A failed search returns two zeros rather than throwing, so the item records
                    // zero both-end elongations.
                    return new double[2];
                }
                // Elongations are measured from each end up to the meeting point; together they
                // cover the whole curve.
                double xl1 = GetCurveLengthYL(curve1, EPSILON,false);
                double xl2 = GetCurveLengthYL(curve2,curveLength - EPSILON, false);
                return new double[] { xl1, xl2 };
            }

            /// <summary>
            /// 反向curve
            /// </summary>
            /// <param name="polyline"></param>
            /// <returns></returns>
            public static Polyline ReversePolyLine(Polyline polyline)
            {
                // The new polyline has the vertices in reverse order; only 2D positions and bulges
                // are carried over, with widths set to zero.
                Polyline temp = new Polyline(polyline.NumberOfVertices);

                int num = polyline.NumberOfVertices;
                for (int i = 0; i < num; i++)
                    temp.AddVertexAt(i, polyline.GetPoint2dAt(num - 1 - i), 0, 0, 0);
                // A bulge belongs to the segment starting at its vertex, so new segment i is old
                // segment num − 2 − i, negated because an arc traversed backwards turns the other
                // way. For 3 vertices, new bulge 0 is −old bulge 1 and new bulge 1 is −old bulge
                // 0.
                for (int i = 0; i < num - 1; i++)
                    temp.SetBulgeAt(i, -polyline.GetBulgeAt(num - 1 - i - 1));
                // The caller owns the returned polyline and must dispose it; the input is only
                // read.
                return temp;
            }
        }
        /// <summary>
        /// 钢束表格项
        /// </summary>
        private class TendonTableItem
        {
            /// <summary>
            /// 构造函数，根据曲线计算信息
            /// </summary>
            /// <param name="tb">表格对象</param>
            /// <param name="name2">符号名称"N-1"</param>
            /// <param name="cv">曲线</param>
            public TendonTableItem(TendonTable tb, string name2, Polyline cv)
            {
                // Each item gets its own calculator loaded with the table's current parameters, so
                // the results stored below are fixed at construction.
                TendonCal tc = new TendonCal();
                tc.sigma_k = tb.sigma_k;
                tc.fack_k = tb.fack_k;
                tc.fack_u = tb.fack_u;
                tc.fact_Ey = tb.fact_Ey;
                tc.segLength = tb.segLength;
                // start表示从左往右的钢束Polyline
                Polyline start = null;
                // end表示从右往左的钢束Polyline
                Polyline end = null;
                // 计算，需要将曲线初始化为两条
                if (cv.StartPoint.X <= cv.EndPoint.X)
                {
                    // start always runs toward increasing X and end toward decreasing X, so the
                    // left results come from the lower-X end whichever way the polyline was drawn.
                    start = (Polyline)cv.Clone();
                    end = TendonCal.ReversePolyLine(cv);
                }
                else
                {
                    start = TendonCal.ReversePolyLine(cv);
                    end = (Polyline)cv.Clone();
                }
                // 钢束长度
                double LenX = cv.GetDistAtPoint(cv.EndPoint);
                // Single-end elongations: tensioning the whole length from the left end, then from
                // the right end.
                double yl1 = tc.GetCurveLengthYL(start, LenX, false);
                double yl2 = tc.GetCurveLengthYL(end, LenX, false);
                // Both-end elongations come from the bisection, split where the two stresses meet;
                // both are zero if the search fails.
                double[] bothYL = tc.GetCurveLengthYL_both(start, end);

                // 最后返回了钢束长度，左右YS长度，双端YS长度
                name = name2;
                // Counts default to 1 and the type to both-end; AddTendon overwrites them after
                // construction, and none of the elongations above depend on them.
                gcount = 1;
                scount = 1;
                netlength = LenX;
                zlType = 0;
                YSsLeft = yl1;
                YSsRight = yl2;
                YSdLeft = bothYL[0];
                YSdRight = bothYL[1];
                // Only the copies made here are disposed; the caller's polyline cv is left alone.
                start.Dispose();
                end.Dispose();
            }
            /// <summary>
            /// 钢束规格，如<example>%%cs15.2-15</example>
            /// </summary>
            /// <returns></returns>
            public string TendonType
            {
                get
                {
                    // %%c is the AutoCAD text code for the diameter symbol; the strand count
                    // scount is appended at the end.
                    return "%%cs15.2-" + scount.ToString();
                }
            }
            /// <summary>
            /// 钢束长度
            /// </summary>
            /// <returns></returns>
            public double TendonLen
            {
                get
                {
                    // Both-end tensioning (type 0) adds CommonSimbel.tendenExt at each end, and
                    // every other type adds it once. The sum is rounded to a whole unit, while
                    // netlength itself stays the bare polyline length.
                    return Math.Round(zlType == 0 ? netlength + CommonSimbel.tendenExt * 2 : netlength + CommonSimbel.tendenExt, 0);
                }
            }
            /// <summary>
            /// 钢束总长(m)
            /// </summary>
            /// <returns></returns>
            public double TendonSumL
            {
                get
                {
                    // Counts every strand: TendonLen 30000 with scount 7 and gcount 2 gives 30000
                    // × 7 × 2 / 1000 = 420.0.
                    return Math.Round(TendonLen * scount * gcount / 1000, 1);
                }
            }

            /// <summary>
            /// 钢束总长(m)
            /// </summary>
            /// <returns></returns>
            public double TendonSumLx
            {
                get
                {
                    // Same as TendonSumL without scount: the example above gives 60.0.
                    return Math.Round(TendonLen * gcount / 1000, 1);
                }
            }

            /// <summary>
            /// 钢束总重(kg)，按1.101kg/m计算
            /// </summary>
            /// <returns></returns>
            public double TendonSumW
            {
                get
                {
                    // Built from the already rounded TendonSumL: 420.0 × 1.101 = 462.42, kept as
                    // 462.4.
                    return Math.Round(TendonSumL * 1.101, 1);
                }
            }

            /// <summary>
            /// 张拉端引伸量(mm)，左端
            /// </summary>
            /// <returns></returns>
            public double TendonYSL_Left
            {
                get
                {
                    // Both-end type takes the bisection result, left-end and one-end types take
                    // the single-end left value, right-end gives 0, and any other type throws.
                    // Math.Round rounds halves to even, so 12.5 becomes 12.
                    double yl = 0;
                    // 两端
                    if (zlType == 0)
                    {
                        yl = YSdLeft;
                    }
                    // 左端
                    else if (zlType == 1 || zlType == 3)
                    {
                        yl = YSsLeft;
                    }
                    // 右端
                    else if (zlType == 2)
                    {
                        yl = 0;
                    }
                    else
                    {
                        throw new Exception("张拉类型错误");
                    }
                    return Math.Round(yl);
                }
            }

            /// <summary>
            /// 张拉端引伸量(mm)，右端
            /// </summary>
            /// <returns></returns>
            public double TendonYSL_Right
            {
                get
                {
                    // Mirrors TendonYSL_Left: type 1 gives 0, and types 2 and 3 use the single-end
                    // right value.
                    double yl = 0;
                    // 两端
                    if (zlType == 0)
                    {
                        yl = YSdRight;
                    }
                    // 左端
                    else if (zlType == 1)
                    {
                        yl = 0;
                    }
                    // 右端
                    else if (zlType == 2 || zlType == 3)
                    {
                        yl = YSsRight;
                    }
                    else
                    {
                        throw new Exception("张拉类型错误");
                    }
                    return Math.Round(yl);
                }
            }

            public string TendonZL
            {
                // Maps zlType to the label written in the remarks column; values outside 0 to 3
                // throw, which Draw's catch turns into a message box.
                get
                {
                    if (zlType == 0)
                    {
                        return "两端张拉";
                    }
                    else if (zlType == 1)
                    {
                        return "左端张拉";
                    }
                    else if (zlType == 2)
                    {
                        return "右端张拉";
                    }

                    else if (zlType == 3)
                    {
                        return "一端张拉";
                    }
                    else
                    {
                        throw new Exception("张拉类型错误");
                    }
                }
            }

            /// <summary>
            /// 管道长度cm
            /// </summary>
            /// <returns></returns>
            public double PipeLength
            {
                get
                {
                    // Duct length is the bare polyline length, without the tendenExt that
                    // TendonLen adds.
                    return Math.Round(netlength, 0);
                }
            }

            /// <summary>
            /// 管道总长(m)
            /// </summary>
            /// <returns></returns>
            public double PipeSumL
            {
                get
                {
                    // netlength 30000 with gcount 2 gives 60.0.
                    return Math.Round(netlength * gcount / 1000, 1);
                }
            }

            /// <summary>
            /// 管道规格
            /// </summary>
            /// <returns></returns>
            public string PipeDiameter
            {
                get
                {
                    return CommonSimbel.GetPipeDiameter(scount);
                }
            }

            /// <summary>
            /// 锚具1
            /// </summary>
            /// <returns></returns>
            public string MaoGu1
            {
                get
                {
                    // With gcount 3, scount 7 and both-end tensioning this gives "6*(15-7)"; other
                    // types give "3*(15-7)".
                    return (zlType == 0 ? 2 * gcount : gcount).ToString() + "*(15-" + scount.ToString() + ")";
                }
            }
            /// <summary>
            /// 锚具2
            /// </summary>
            /// <returns></returns>
            public string MaoGu2
            {
                get
                {
                    // Fixed anchors exist only for types other than both-end; both-end returns a
                    // single space.
                    return zlType != 0 ? gcount.ToString() + "*(15-" + scount.ToString() + ")" : " ";
                }
            }

            /// <summary>
            /// 锚具类型15-7
            /// </summary>
            /// <returns></returns>
            public string MaoJuType
            {
                get
                {
                    return "15-" + scount.ToString();
                }
            }

            /// <summary>
            /// 锚具名称
            /// </summary>
            /// <returns></returns>
            public string MaoGuZLName
            {
                get
                {
                    // This name and MaoGuGDName are the keys Draw groups anchors by, so tendons
                    // with the same scount share one column.
                    return "15-" + scount.ToString() + "张拉";
                }
            }

            /// <summary>
            /// 锚具名称
            /// </summary>
            /// <returns></returns>
            public string MaoGuGDName
            {
                get
                {
                    return "15-" + scount.ToString() + "固定";
                }
            }

            /// <summary>
            /// 张拉数量
            /// </summary>
            /// <returns></returns>
            public int MaoGuZLCount
            {
                get
                {
                    // Both-end tensioning needs two tensioning anchors per tendon and other types
                    // need one; Draw leaves out any total that would be 0.
                    return zlType == 0 ? 2 * gcount : gcount;
                }
            }

            /// <summary>
            /// 固定数量
            /// </summary>
            /// <returns></returns>
            public int MaoGuGDCount
            {
                get
                {
                    // One fixed anchor per tendon for all types except both-end, so each tendon
                    // totals two anchors.
                    return zlType != 0 ? gcount : 0;
                }
            }

            /// <summary>
            /// 设置张拉类型
            /// </summary>
            /// <param name="strZLType"></param>
            public void SetTendonZL(string strZLType)
            {
                // Accepts only the exact labels for types 0, 1 and 2; any other string, including
                // the type-3 label from TendonZL, reaches the throw below.
                if (strZLType == "两端张拉")
                {
                    zlType = 0;
                    return;
                }
                else if (strZLType == "左端张拉")
                {
                    zlType = 1;
                    return;
                }
                else if (strZLType == "右端张拉")
                {
                    zlType = 2;
                    return;
                }
                throw new Exception("张拉类型填写错误");
            }

            public Curve cv;
            /// <summary>
            /// 钢束名称，如N1
            /// </summary>
            public string name = "";
            /// <summary>
            /// 含有相同钢束的根数，如6根
            /// </summary>
            public int gcount = 1;
            /// <summary>
            /// 钢束中含有的钢绞线根数，Y15-17中的17
            /// </summary>
            public int scount = 1;
            /// <summary>
            /// 张拉类型，两端=0，左端=1，右端=2，一端=3
            /// </summary>
            public int zlType;
            /// <summary>
            /// 钢束长度
            /// </summary>
            public double netlength;
            ///最终两端张拉结果:左端
            public double YSdLeft;
            ///最终两端张拉结果:右端
            public double YSdRight;
            ///最终一端张拉结果:左端
            public double YSsLeft;
            ///最终一端张拉结果:右端
            public double YSsRight;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        internal TendonTable()
        {
            
        }

        /// <summary>
        /// 清空已输入的钢束
        /// </summary>
        internal void ClearTendon()
        {
            // Removes every stored item; the calculation parameters are kept.
            tendonItems.Clear();
        }

        /// <summary>
        /// 加入钢束
        /// </summary>
        /// <param name="tendonName"></param>
        /// <param name="tendonCurve"></param>
        /// <param name="gcount"></param>
        /// <param name="scount"></param>
        /// <param name="enZLType"></param>
        internal void AddTendon(string tendonName, Polyline tendonCurve, int gcount,int scount, TendonZL enZLType)
        {
            // The item computes length and elongations from the curve first; counts and type are
            // set afterwards. The enum is cast to int, so its values must match the 0 to 3 scheme
            // the item's properties accept or Draw will throw.
            TendonTableItem tti = new TendonTableItem(this,tendonName, tendonCurve);
            tti.name = tendonName;
            tti.gcount = gcount;
            tti.scount = scount;
            tti.zlType = (int)enZLType;
            // Items become table rows in insertion order.
            tendonItems.Add(tti);
        }

        /// <summary>
        /// 存放了钢束数据的List
        /// </summary>
        private List<TendonTableItem> tendonItems = new List<TendonTableItem>();
        
        /// <summary>
        /// 绘制钢束数量表
        /// </summary>
        /// <param name="block"></param>
        public override void Draw(DatabaseToAcad block)
        {
            // Any exception inside, such as an unknown tensioning type, is caught below and shown
            // in a message box, and the table is not added to the block.
            try
            {
                // 首先统计锚具数量，将所有锚具按照张拉、固定也统计好
                Dictionary<string, int> strMaoju = new Dictionary<string, int>();
                // Tensioning and fixed anchors are totalled separately by name: two both-end
                // tendons with scount 7 and gcount 3 and 2 give a "15-7张拉" total of 10 and no
                // fixed entry.
                for (int i = 0; i < tendonItems.Count; i++)
                {
                    // 张拉
                    if (tendonItems[i].MaoGuZLCount != 0)
                    {
                        if (!strMaoju.ContainsKey(tendonItems[i].MaoGuZLName))
                        {
                            // 如果锚具没有就增加
                            strMaoju.Add(tendonItems[i].MaoGuZLName, tendonItems[i].MaoGuZLCount);
                        }
                        else
                        {
                            // 如果锚具已经有了就加上数量
                            strMaoju[tendonItems[i].MaoGuZLName] += tendonItems[i].MaoGuZLCount;
                        }
                    }

                    // 固定
                    if (tendonItems[i].MaoGuGDCount != 0)
                    {
                        if (!strMaoju.ContainsKey(tendonItems[i].MaoGuGDName))
                        {
                            // 如果锚具没有就增加
                            strMaoju.Add(tendonItems[i].MaoGuGDName, tendonItems[i].MaoGuGDCount);
                        }
                        else
                        {
                            // 如果锚具已经有了就加上数量
                            strMaoju[tendonItems[i].MaoGuGDName] += tendonItems[i].MaoGuGDCount;
                        }
                    }
                    
                }
                // 按照顺序锚具组成一个List
                List<string> strNames = new List<string>();
                // Each distinct anchor name becomes one column, in the dictionary's enumeration
                // order; each row finds its anchor columns by looking names up in this list.
                foreach (KeyValuePair<string, int> de in strMaoju)
                {
                    if (de.Value != 0)
                        strNames.Add(de.Key);
                }

                // Two header rows, one row per tendon and a total row; twelve fixed columns, one
                // per anchor name, then a remarks column.
                Autodesk.AutoCAD.DatabaseServices.Table acadTable = AcadAssist.CreateTable(tendonItems.Count + 3, 13 + strNames.Count);
                // The same IsHaoMi flag sets the divisor bz in the row loop: mm labels pair with
                // bz 1, cm labels with bz 10.
                string isHaomi = CommonSimbel.IsHaoMi == true ? "(mm)" : "(cm)";
                acadTable.SetTextString(0, 0, "名称");
                acadTable.SetTextString(0, 1, "规格");
                acadTable.SetTextString(0, 2, "钢束长度" + isHaomi);
                acadTable.SetTextString(0, 3, "根数");
                acadTable.SetTextString(0, 4, "钢束总长(m)");
                acadTable.SetTextString(0, 5, "总重(kg)");
                acadTable.SetTextString(0, 6, "张拉端引伸量" + isHaomi);
                acadTable.SetTextString(1, 6, "左端");
                acadTable.SetTextString(1, 7, "右端");
                acadTable.SetTextString(0, 8, "管道规格(mm)");
                acadTable.SetTextString(0, 9, "波纹管长" + isHaomi);
                acadTable.SetTextString(0, 10, "管道根数");
                acadTable.SetTextString(0, 11, "管道总长(m)");
                acadTable.SetTextString(0, 12, "锚具");
                for (int j = 0; j < strNames.Count; j++)
                {
                    acadTable.SetTextString(1, 12 + j, strNames[j]);
                }
                acadTable.SetTextString(0, 12 + strNames.Count, "备注");

                // Columns without sub-headings are merged down across both header rows; the
                // elongation heading spans columns 6 and 7 and the anchor heading spans every
                // anchor column in row 0.
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 0, 1, 0));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 1, 1, 1));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 2, 1, 2));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 3, 1, 3));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 4, 1, 4));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 5, 1, 5));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 8, 1, 8));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 9, 1, 9));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 10, 1, 10));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 11, 1, 11));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 11, 1, 11));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 12 + strNames.Count, 1, 12 + strNames.Count));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 6, 0, 7));
                acadTable.MergeCells(Autodesk.AutoCAD.DatabaseServices.CellRange.Create(acadTable, 0, 12, 0, 12 + strNames.Count - 1));

                // These totals add the per-row rounded values.
                double sumLWithout1 = 0; double sumWWithout1 = 0;   // 不乘以根数，行相加,最后总长、总重
                double sumPipeL = 0;                                //最后波纹管相加
                // Data rows start at row 2, below the two header rows.
                for (int i = 0; i < tendonItems.Count; i++)
                {
                    sumLWithout1 += tendonItems[i].TendonSumL;
                    sumWWithout1 += tendonItems[i].TendonSumW;
                    sumPipeL += tendonItems[i].PipeSumL;
                    double tSumL = IsOneTendonXGuShu ? tendonItems[i].TendonSumL: tendonItems[i].TendonSumLx;

                    double bz = CommonSimbel.IsHaoMi == true ? 1 : 10;
                    acadTable.SetTextString(i + 2, 0, tendonItems[i].name);
                    acadTable.SetTextString(i + 2, 1, tendonItems[i].TendonType);
                    // With bz 10, a TendonLen of 30000 is written as 3000; "F0" prints whole
                    // numbers.
                    double tndLen = tendonItems[i].TendonLen / bz;
                    acadTable.SetTextString(i + 2, 2, tndLen.ToString("F0"));
                    acadTable.SetTextString(i + 2, 3, tendonItems[i].gcount.ToString());
                    acadTable.SetTextString(i + 2, 4, tSumL.ToString("F1"));
                    acadTable.SetTextString(i + 2, 5, tendonItems[i].TendonSumW.ToString("F1"));
                    // Elongations are divided the same way but printed with default formatting, so
                    // 123 in cm mode shows as 12.3.
                    double l_hz = tendonItems[i].TendonYSL_Left / bz;
                    double r_hz = tendonItems[i].TendonYSL_Right / bz;
                    // For type 3, each cell shows its own end's single-end value, a backslash,
                    // then the other end's value: left 120 and right 118 give 120\118 and 118\120.
                    if (tendonItems[i].zlType == 3)
                    {
                        acadTable.SetTextString(i + 2, 6, string.Format("{0}\\{1}",l_hz,r_hz));
                        acadTable.SetTextString(i + 2, 7, string.Format("{0}\\{1}",r_hz,l_hz));
                    }
                    else
                    {
                        acadTable.SetTextString(i + 2, 6, l_hz.ToString());
                        acadTable.SetTextString(i + 2, 7, r_hz.ToString());
                    }
                    acadTable.SetTextString(i + 2, 8, tendonItems[i].PipeDiameter);
                    double pDiameter = tendonItems[i].PipeLength / bz;
                    acadTable.SetTextString(i + 2, 9, pDiameter.ToString("F0"));
                    acadTable.SetTextString(i + 2, 10, tendonItems[i].gcount.ToString());
                    acadTable.SetTextString(i + 2, 11, tendonItems[i].PipeSumL.ToString("F1"));
                    // IndexOf returns −1 for a name that never entered the totals, which happens
                    // when that count is 0, so such cells stay empty.
                    int keyMaoju1 = strNames.IndexOf(tendonItems[i].MaoGuZLName);
                    int keyMaoju2 = strNames.IndexOf(tendonItems[i].MaoGuGDName);
                    if (keyMaoju1 != -1 && tendonItems[i].MaoGuZLCount != 0)
                    {
                        acadTable.SetTextString(i + 2, 12 + keyMaoju1, tendonItems[i].MaoGuZLCount.ToString());
                    }
                    if (keyMaoju2 != -1 && tendonItems[i].MaoGuGDCount != 0)
                    {
                        acadTable.SetTextString(i + 2, 12 + keyMaoju2, tendonItems[i].MaoGuGDCount.ToString());
                    }
                    // The tensioning label goes in the column after all anchor columns.
                    acadTable.SetTextString(i + 2, 12 + strMaoju.Count, tendonItems[i].TendonZL);
                }
                // The total row is the table's last row; only total weight and total duct length
                // are filled in.
                acadTable.SetTextString(acadTable.NumRows - 1, 0, "合计");
                acadTable.SetTextString(acadTable.NumRows - 1, 5, sumWWithout1.ToString("F1"));
                acadTable.SetTextString(acadTable.NumRows - 1, 11, sumPipeL.ToString("F1"));

                // Column 1 holds the tendon type text and is widened by half before the shared
                // formatting runs.
                acadTable.SetColumnWidth(1, acadTable.Columns[1].Width * 1.5);
                AcadAssist.FormatTable(acadTable, CommonSimbel.tableRowHeight, 15,DimScale);
                AcadAssist.AddTableTitle(block, acadTable, "钢束数量表");
                // The table reaches the block only if every row was written without an exception.
                block.AddEntity(acadTable);
            }
            catch (Exception e)
            {
                MessageBox.Show("发生错误" + e.Message);
            }
        }
    }
}
