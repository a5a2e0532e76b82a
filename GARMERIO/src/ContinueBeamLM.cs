    /*
     * Holds the dimensions of a continuous beam over several spans and draws its elevation into a
     * DatabaseToAcad block, either at constant height or with a parabolic bottom near interior
     * supports. Span lengths in m_LK and per-end arrays, indexed 2i for the left end of span i and
     * 2i + 1 for its right end, are filled by SetData or InitData and must exist before any lookup
     * or drawing. GetLKx turns the spans into cumulative support positions, GetSpan maps a
     * position to a span, and the value lookups and GetBeamH build on both. Draw dispatches on
     * isHChanged to DrawZX or DrawZXChange, while WriteToXml and ReadFromXml carry a subset of the
     * fields.
     */
    namespace GARMERIO
    {
        /// <summary>
        /// Drawable block for the beam elevation; BaseBlock provides the Draw method overridden
        /// below. All lengths and offsets here are added directly to span lengths and support
        /// positions, so they share one drawing unit.
        /// </summary>
        internal class ContinueBeamLM : BaseBlock
        {
            /// <summary>
            /// m_Si and m_Sj set the beam in from its two outer supports: m_Si is added after the
            /// support at x = 0 and m_Sj is taken off before the last one, in the outline, the
            /// section lookups and the dimension chains. Interior supports get no such offset.
            /// </summary>
            internal double m_Si = 40;
            internal double m_Sj = 40;
            /// <summary>
            /// Constant beam height used by DrawZX, GetInsidePoints and, when isHChanged is false,
            /// GetBeamH; the drawing puts the top at y = 0 and the bottom at y = -m_H.
            /// </summary>
            internal double m_H = 2000;
            /// <summary>
            /// m_tt is the depth below the top line at which the inner outline runs (y = -m_tt in
            /// GetInsidePoints), and m_bt is both the middle value returned by GetBt and the height
            /// of the inner lower line above the beam bottom.
            /// </summary>
            internal double m_tt = 250;
            internal double m_bt = 250;
            /// <summary>
            /// Middle values for GetBf, GetZf and GetEl; their end values come from m_abf, m_azf
            /// and m_ELw.
            /// </summary>
            internal double m_bf = 450;
            internal double m_zf = 550;
            internal double m_EL = 700;
            /// <summary>
            /// xskD is the spacing of the two vertical lines drawn for each hole pair and the
            /// diameter shown in its label; the %%c prefix in those labels is the AutoCAD control
            /// code for the diameter symbol.
            /// </summary>
            internal double xskD = 80;
            /// <summary>
            /// Circle row: centres at y = -tqY, drawn with size tqD and spaced tqkDist apart along
            /// each span.
            /// </summary>
            internal double tqY = 600;
            internal double tqD = 80;
            internal double tqkDist = 2000;
            /// <summary>
            /// Gap between the two horizontal lines drawn next to each interior support in
            /// DrawZXChange; zero skips those lines.
            /// </summary>
            internal double renHole = 600;
            /// <summary>
            /// Chamfer sizes of the inner outline: cvY1 is the drop below m_tt at the top corners,
            /// cvXs1 the horizontal run beside the outer beam ends and cvXm1 beside interior
            /// supports. cvY2, cvXs2 and cvYm1 set the lower corners in DrawZXChange, and cvY2 is
            /// also the gap between the two offset curves.
            /// </summary>
            internal double cvY1 = 300;
            internal double cvY2 = 300;
            internal double cvXm1 = 600;
            internal double cvYm1 = 300;
            internal double cvXs1 = 600;
            /// <summary>
            /// Heights of the varying beam: Hmax at interior supports and Hmin along the flat
            /// middle, with Hmax - Hmin as the parabola rise, 1000 with the defaults. DrawZX also
            /// uses Hmax to place its section marks.
            /// </summary>
            internal double Hmax = 3000;
            internal double Hmin = 2000;
            internal double Angle;
            internal double Radiu;
            /// <summary>
            /// Span lengths, one per span; the array length is the span count, and GetLKx sums it
            /// into support positions.
            /// </summary>
            internal double[] m_LK;
            /// <summary>
            /// Per-end arrays hold two entries per span, index 2i for the left end of span i and 2i
            /// + 1 for its right end, so an interior support has one entry from each neighbouring
            /// span. m_HL is measured in from the support (after m_Si or m_Sj at outer ends) and
            /// m_FL follows it as the taper length used by the lookups.
            /// </summary>
            internal double[] m_HL;
            internal double[] m_FL;
            /// <summary>
            /// Part of m_FL that keeps the end value before tapering starts in GetChangSegValueFb;
            /// SetData(int, ...) zeroes it, while SetData(double[], ...) sets it equal to m_FL,
            /// which turns each taper into a step.
            /// </summary>
            internal double[] m_FLX;
            internal double[] m_abf;
            internal double[] m_azf;
            internal double[] m_abt;
            internal double[] m_ELw;
            /// <summary>
            /// ZLtoBeam and ZRtoBeam place the support lines in from the left and right outline
            /// ends in DrawZX; DrawZXChange uses ZLtoBeam at both outer ends.
            /// </summary>
            internal double ZLtoBeam = 500;
            internal double ZRtoBeam = 500;
            /// <summary>
            /// Varying-height layout measured from each interior support: a flat run of DownCurveX
            /// at Hmax, then a curve over DownCurveL reaching Hmin. DownCurvePow is the exponent
            /// used by GetDownCurves and shown in the formula text.
            /// </summary>
            internal double DownCurveX = 1500;
            internal double DownCurveL = 20000;
            internal double DownCurvePow = 2;
            /// <summary>
            /// Length over which GetDownCurves changes the offset curves from Hdbmin to Hdbmax,
            /// ending m_HL[1] from the support; a value of DownCurveL or more spreads the change
            /// linearly over the whole curve instead.
            /// </summary>
            internal double LdbChange = 10000;
            /// <summary>
            /// DrawZX returns after the outline, inner outline and pier lines when this is set;
            /// DrawZXChange draws its per-span dimensions first, then calls RemoveDimLayer and
            /// skips the rest.
            /// </summary>
            internal bool IsDrawStruct;
            internal double cvXs2;
            /// <summary>
            /// Selects the varying-height model; Draw, GetBeamH, GetDownCurveAllInOne and
            /// GetMidAndTopPosition branch on it.
            /// </summary>
            internal bool isHChanged;
            /// <summary>
            /// Only read by DrawZXChange, where it adds cut lines at the distSeg lengths and places
            /// section marks from those cuts.
            /// </summary>
            internal bool isSegment;
            /// <summary>
            /// Successive segment lengths measured outward from each interior support; InitData
            /// appends to it, and Clone copies it so a clone can change it independently.
            /// </summary>
            internal System.Collections.Generic.List<double> distSeg = new System.Collections.Generic.List<double>();
            /// <summary>
            /// Starts from the type 0 layout, so the arrays are filled as soon as the object
            /// exists.
            /// </summary>
            internal ContinueBeamLM()
            {
                InitData(0);
            }
            /// <summary>
            /// Type 0 gives three equal constant-height spans; types 1 and 2 give a varying-height
            /// layout with a 50000 middle span, 4000 tapers at the outer ends and five segment
            /// lengths, type 2 with a smaller m_abf and segment drawing switched on. Any other type
            /// changes nothing. Types 1 and 2 append to distSeg without clearing it, so repeating
            /// them doubles the list.
            /// </summary>
            internal void InitData(int type)
            {
                if (type == 0)
                {
                    // Three spans of 30000, end length 1000, taper 4000, and end values 750, 700,
                    // 500 and 900 for m_abf, m_azf, m_abt and m_ELw; this overload zeroes m_FLX.
                    SetData(3, 30000, 1000, 4000, 750, 700, 500, 900);
                    isHChanged = false;
                }
                else if (type == 1)
                {
                    SetData(3, 30000, 1000, 10000, 750, 700, 500, 900);
                    // Only the first and last per-end tapers are shortened; the four tapers at
                    // interior supports keep 10000.
                    m_LK[1] = 50000;
                    m_FL[0] = 4000;
                    m_FL[m_FL.Length - 1] = 4000;
                    // These five lengths sum to 21500, which equals DownCurveX + DownCurveL with
                    // the defaults, so the last cut lands where the curve reaches Hmin.
                    distSeg.Add(5000);
                    distSeg.Add(5000);
                    distSeg.Add(4000);
                    distSeg.Add(4000);
                    distSeg.Add(3500);
                    isHChanged = true;
                    isSegment = false;
                }
                else if (type == 2)
                {
                    SetData(3, 30000, 1000, 10000, 350, 700, 500, 900);
                    m_LK[1] = 50000;
                    m_FL[0] = 4000;
                    m_FL[m_FL.Length - 1] = 4000;
                    distSeg.Add(5000);
                    distSeg.Add(5000);
                    distSeg.Add(4000);
                    distSeg.Add(4000);
                    distSeg.Add(3500);
                    isHChanged = true;
                    isSegment = true;
                }
            }
            /// <summary>
            /// HH, Ht and Hdbmin are plain aliases of m_H, m_tt and m_bt, so Hdbmin is also the
            /// middle value of GetBt.
            /// </summary>
            internal double HH
            {
                get { return m_H; }
                set { m_H = value; }
            }
            internal double Ht
            {
                get { return m_tt; }
                set { m_tt = value; }
            }
            internal double Hdbmin
            {
                get { return m_bt; }
                set { m_bt = value; }
            }
            /// <summary>
            /// X0 and Y0 are the run and rise of the bottom curve; GetDownCurves and GetBeamH
            /// recompute the same values in locals of the same names.
            /// </summary>
            internal double X0
            {
                get { return DownCurveL; }
            }
            internal double Y0
            {
                get { return Hmax - Hmin; }
            }
            /// <summary>
            /// Outer end length plus taper of the first span; with InitData(1) this is 1000 + 4000
            /// = 5000.
            /// </summary>
            internal double FirstLduanbu
            {
                get { return m_HL[0] + m_FL[0]; }
            }
            /// <summary>
            /// What is left of the first span between the outer taper and the flat run and curve:
            /// 30000 - 40 - 20000 - 1500 - 5000 = 3460 with InitData(1). It turns negative when the
            /// span is too short for that layout.
            /// </summary>
            internal double FirstLhelong
            {
                get { return m_LK[0] - m_Si - DownCurveL - DownCurveX - (FirstLduanbu); }
            }
            /// <summary>
            /// Flat middle left in the second span after a flat run and curve at both supports;
            /// with InitData(1), 50000 - 2 * 21500 = 7000. Only m_LK[1] is read, whatever the span
            /// count.
            /// </summary>
            internal double MidLhelong
            {
                get { return m_LK[1] - (DownCurveL + DownCurveX) * 2; }
            }
            internal double LastLduanbu
            {
                get { return m_HL[m_HL.Length - 1] + m_FL[m_FL.Length - 1]; }
            }
            /// <summary>
            /// Mirror of FirstLhelong for the last span, using m_Sj and the last per-end entries;
            /// 3460 with InitData(1).
            /// </summary>
            internal double LastLhelong
            {
                get { return m_LK[m_LK.Length - 1] - m_Sj - DownCurveL - DownCurveX - (LastLduanbu); }
            }
            internal double sumL
            {
                get { return CalveFen.Math2.sum(m_LK); }
            }
            internal int SpanCount
            {
                get { return m_LK.Length; }
            }

            /// <summary>
            /// MemberwiseClone copies field values, so m_LK, m_HL and the other arrays are shared
            /// with the original; only distSeg gets a new list. Changing an array element in the
            /// clone changes the original, while assigning new arrays through SetData does not.
            /// </summary>
            public object Clone()
            {
                ContinueBeamLM ret = (ContinueBeamLM)this.MemberwiseClone();
                ret.distSeg = new System.Collections.Generic.List<double>(distSeg);
                return ret;
            }
            /// <summary>
            /// Support positions starting at 0, one more entry than spans: spans 30000, 50000,
            /// 30000 give 0, 30000, 80000, 110000. A new array is built on each call, and the
            /// lookups call it every time.
            /// </summary>
            internal double[] GetLKx()
            {
                double[] lkx = new double[m_LK.Length + 1];


                for (int i = 0; i < m_LK.Length; i++)
                {
                    lkx[i + 1] = lkx[i] + m_LK[i];
                }
                return lkx;
            }
            /// <summary>
            /// Straight-line interpolation through (x1, y1) and (x2, y2), extrapolating outside
            /// that range; a zero-width interval returns y1 instead of dividing by zero. Example:
            /// x1 1040, x2 5040, y1 500, y2 250 and xPos 3040 give 500 - 250 / 4000 * 2000 = 375.
            /// </summary>
            internal static double LineInsert(double x1, double x2, double y1, double y2, double xPos)
            {
                if ((x2 - x1) == 0)
                {
                    return y1;
                }
                return y1 + (y2 - y1) / (x2 - x1) * (xPos - x1);
            }
            /// <summary>
            /// Gives every span the same length and every span end the same values, sized by nSpan
            /// for spans and nSpan * 2 for ends. Previous arrays are replaced, not resized.
            /// </summary>
            internal void SetData(int nSpan, double LK, double HL, double FL, double abf, double azf, double abt, double ELx)
            {
                m_LK = CalveFen.Array2.SetArray(nSpan, LK);
                m_HL = CalveFen.Array2.SetArray(nSpan * 2, HL);
                m_FL = CalveFen.Array2.SetArray(nSpan * 2, FL);
                m_FLX = CalveFen.Array2.SetArray(nSpan * 2, 0);
                m_abf = CalveFen.Array2.SetArray(nSpan * 2, abf);
                m_azf = CalveFen.Array2.SetArray(nSpan * 2, azf);
                m_abt = CalveFen.Array2.SetArray(nSpan * 2, abt);
                m_ELw = CalveFen.Array2.SetArray(nSpan * 2, ELx);
            }
            /// <summary>
            /// Stores the caller's span array itself, so later changes to it show up here. The
            /// parameter order differs from the other overload, azf before abf, and m_FLX is set to
            /// FL rather than 0.
            /// </summary>
            internal void SetData(double[] LK, double HL, double FL, double azf, double abf, double abt, double ELx)
            {
                int nSpan = LK.Length;
                m_LK = LK;
                m_HL = CalveFen.Array2.SetArray(nSpan * 2, HL);
                m_FL = CalveFen.Array2.SetArray(nSpan * 2, FL);
                m_FLX = CalveFen.Array2.SetArray(nSpan * 2, FL);
                m_azf = CalveFen.Array2.SetArray(nSpan * 2, azf);
                m_abf = CalveFen.Array2.SetArray(nSpan * 2, abf);
                m_abt = CalveFen.Array2.SetArray(nSpan * 2, abt);
                m_ELw = CalveFen.Array2.SetArray(nSpan * 2, ELx);
            }
            /// <summary>
            /// Both span ends are inclusive and later spans overwrite earlier ones. A point exactly
            /// on an interior support therefore belongs to the span on its right. An x outside
            /// 0..sum(m_LK) throws.
            /// </summary>
            internal int GetSpan(double x)
            {
                int inNSpan = -1;
                double[] lkx = GetLKx();


                for (int i = 0; i < lkx.Length - 1; i++)
                {
                    if ((x >= lkx[i]) && (x <= lkx[i + 1]))
                    {
                        inNSpan = i;
                    }
                }
                if (inNSpan == -1)
                {
                    throw new System.Exception("位置不在梁长范围内");
                }
                return inNSpan;
            }
            /// <summary>
            /// Lists 0, then each span's midpoint and end, 2n + 1 values: spans 30000, 50000, 30000
            /// give 0, 15000, 30000, 55000, 80000, 95000, 110000. For a varying height the first
            /// and last values move to the middle of the outer flat stretches, with InitData(1)
            /// 5000 + 3460 / 2 = 6730 and 110000 - 5000 - 1730 = 103270.
            /// </summary>
            internal System.Collections.Generic.List<double> GetMidAndTopPosition()
            {
                double temp = 0;
                System.Collections.Generic.List<double> xPos = new System.Collections.Generic.List<double>();
                xPos.Add(0);
                for (int i = 0; i < m_LK.Length; i++)
                {
                    xPos.Add(temp + m_LK[i] / 2);
                    xPos.Add(temp + m_LK[i]);
                    temp += m_LK[i];
                }
                if ((this.isHChanged) && (xPos.Count > 0))
                {
                    xPos[0] = FirstLduanbu + FirstLhelong * 0.5;
                    xPos[xPos.Count - 1] = CalveFen.Math2.sum(m_LK) - LastLduanbu - LastLhelong * 0.5;
                }
                return xPos;
            }
            /// <summary>
            /// Piecewise profile over span nSpan: v1 through the end length, a straight change to
            /// v2 across m_FL, v2 in the middle, a straight change to v3 across the right taper,
            /// then v3. Tests are inclusive and taken in order, so a shared boundary takes the
            /// earlier branch, which gives the same value there. Type 0, span 0, v1 500, v2 250: v1
            /// up to 1040, 375 at 3040, v2 from 5040 to 25000, v3 from 29000.
            /// </summary>
            private double GetChangSegValueDb(int nSpan, double v1, double v2, double v3, double x)
            {
                double[] lkx = GetLKx();
                // Only the outer beam ends are set back by m_Si and m_Sj; spans at interior
                // supports start right at the support.
                double si = (nSpan == 0) ? m_Si : 0;
                double sj = (nSpan == SpanCount - 1) ? m_Sj : 0;
                // 在第一段段长内
                if ((x <= si + lkx[nSpan] + m_HL[nSpan * 2]))
                {
                    return v1;
                }
                // 在第一段变截面内
                else if (((x >= si + lkx[nSpan] + m_HL[nSpan * 2])) && (x <= si + lkx[nSpan] + m_HL[nSpan * 2] + m_FL[nSpan * 2]))
                {
                    return LineInsert(si + lkx[nSpan] + m_HL[nSpan * 2], si + lkx[nSpan] + m_HL[nSpan * 2] + m_FL[nSpan * 2], v1, v2, x);
                }
                // 在中间段长内
                else if (((x >= si + lkx[nSpan] + m_HL[nSpan * 2] + m_FL[nSpan * 2])) && (x <= lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - m_FL[nSpan * 2 + 1] - sj))
                {
                    return v2;
                }
                // 在第二段变截面内
                else if (((x >= lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - m_FL[nSpan * 2 + 1] - sj)) && (x <= lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - sj))
                {
                    return LineInsert(lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - m_FL[nSpan * 2 + 1] - sj, lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - sj, v2, v3, x);
                }
                else if ((x >= lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - sj))
                {
                    return v3;
                }
                else
                {
                    throw new System.Exception("没有找到范围");
                }
            }
            /// <summary>
            /// Same layout as GetChangSegValueDb, except that each end value is held for m_FLX more
            /// before the taper starts, so the taper covers m_FL - m_FLX. With m_FLX 0 both give
            /// the same result; with m_FLX equal to m_FL the first test already covers the whole
            /// end zone and the value steps from the end value to the middle value.
            /// </summary>
            private double GetChangSegValueFb(int nSpan, double v1, double v2, double v3, double x)
            {
                double[] lkx = GetLKx();
                double si = (nSpan == 0) ? m_Si : 0;
                double sj = (nSpan == SpanCount - 1) ? m_Sj : 0;
                // 在第一段段长内
                if ((x <= si + lkx[nSpan] + m_HL[nSpan * 2] + m_FLX[nSpan * 2]))
                {
                    return v1;
                }
                // 在第一段变截面内
                else if (((x >= si + lkx[nSpan] + m_HL[nSpan * 2] + m_FLX[nSpan * 2])) && (x <= si + lkx[nSpan] + m_HL[nSpan * 2] + m_FL[nSpan * 2]))
                {
                    return LineInsert(si + lkx[nSpan] + m_HL[nSpan * 2] + m_FLX[nSpan * 2], si + lkx[nSpan] + m_HL[nSpan * 2] + m_FL[nSpan * 2], v1, v2, x);
                }
                // 在中间段长内
                else if (((x >= si + lkx[nSpan] + m_HL[nSpan * 2] + m_FL[nSpan * 2])) && (x <= lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - m_FL[nSpan * 2 + 1] - sj))
                {
                    return v2;
                }
                // 在第二段变截面内
                else if (((x >= lkx[nSpan + 1] - m_HL[nSpan * 2 + 1] - m_FL[nSpan * 2 + 1] - sj)) && (x <= lkx[nSpan + 1] - sj - m_HL[nSpan * 2 + 1] - m_FLX[nSpan * 2 + 1]))
                {
                    return LineInsert(lkx[nSpan + 1] - sj - m_HL[nSpan * 2 + 1] - m_FL[nSpan * 2 + 1], lkx[nSpan + 1] - sj - m_HL[nSpan * 2 + 1] - m_FLX[nSpan * 2 + 1], v2, v3, x);
                }
                else if ((x >= lkx[nSpan + 1] - sj - m_HL[nSpan * 2 + 1] - m_FLX[nSpan * 2 + 1]))
                {
                    return v3;
                }
                else
                {
                    throw new System.Exception("没有找到范围");
                }
            }
            /// <summary>
            /// These four lookups throw through GetSpan when x does not lie on the beam.
            /// </summary>
            internal double GetBf(double x)
            {
                // Type 0 example: GetBf(3040) picks span 0 and, with m_FLX 0, interpolates from
                // m_abf[0] = 750 toward m_bf = 450, giving 750 - 300 / 4000 * 2000 = 600.
                int nSpan = GetSpan(x);
                return GetChangSegValueFb(nSpan, m_abf[nSpan * 2], m_bf, m_abf[nSpan * 2 + 1], x);
            }
            internal double GetZf(double x)
            {
                int nSpan = GetSpan(x);
                return GetChangSegValueFb(nSpan, m_azf[nSpan * 2], m_zf, m_azf[nSpan * 2 + 1], x);
            }
            /// <summary>
            /// Uses the variant that ignores m_FLX, so this taper always spans the full m_FL.
            /// </summary>
            internal double GetBt(double x)
            {
                int nSpan = GetSpan(x);
                return GetChangSegValueDb(nSpan, m_abt[nSpan * 2], m_bt, m_abt[nSpan * 2 + 1], x);
            }
            internal double GetEl(double x)
            {
                int nSpan = GetSpan(x);
                return GetChangSegValueFb(nSpan, m_ELw[nSpan * 2], m_EL, m_ELw[nSpan * 2 + 1], x);
            }
            /// <summary>
            /// Returns ten points per span at index i * 10 + k for the inner outline, with the top
            /// at y = 0. k 0 is at the left end length, cvY1 below y = -m_tt; k 1 the chamfer end
            /// on y = -m_tt; k 2 sits m_abt[2i] above the bottom. k 3 to 5 mirror these at the
            /// right end. k 6 and 7 mark the left taper end at y = -m_tt and m_bt above the bottom;
            /// k 8 and 9 do the same on the right.
            /// </summary>
            internal Autodesk.AutoCAD.Geometry.Point3d[] GetInsidePoints()
            {
                double[] p = GetLKx();
                // 点的位置+连接关系
                Autodesk.AutoCAD.Geometry.Point3d[] ret = new Autodesk.AutoCAD.Geometry.Point3d[SpanCount * 10];


                for (int i = 0; i < SpanCount; i++)
                {
                    double si = (i == 0) ? m_Si : 0;
                    double sj = (i == SpanCount - 1) ? m_Sj : 0;
                    // The chamfer run is cvXs1 beside the outer beam ends and cvXm1 beside
                    // interior supports; a single span uses cvXs1 at both ends.
                    double xks1 = (i == 0) ? cvXs1 : cvXm1;
                    double xks2 = (i == SpanCount - 1) ? cvXs1 : cvXm1;
                    // Span 0 with the defaults: x = 0 + 40 + 1000 = 1040 and y = -250 - 300 =
                    // -550; point 1 is (1640, -250) and point 2 is (1040, -1500).
                    ret[i * 10] = new Autodesk.AutoCAD.Geometry.Point3d(p[i] + si + m_HL[i * 2], -m_tt - cvY1, 0);
                    ret[i * 10 + 1] = new Autodesk.AutoCAD.Geometry.Point3d(p[i] + si + m_HL[i * 2] + xks1, -m_tt, 0);
                    ret[i * 10 + 2] = new Autodesk.AutoCAD.Geometry.Point3d(p[i] + si + m_HL[i * 2], -m_H + m_abt[i * 2], 0);
                    ret[i * 10 + 3] = new Autodesk.AutoCAD.Geometry.Point3d(p[i + 1] - sj - m_HL[i * 2 + 1], -m_tt - cvY1, 0);
                    ret[i * 10 + 4] = new Autodesk.AutoCAD.Geometry.Point3d(p[i + 1] - sj - m_HL[i * 2 + 1] - xks2, -m_tt, 0);
                    ret[i * 10 + 5] = new Autodesk.AutoCAD.Geometry.Point3d(p[i + 1] - sj - m_HL[i * 2 + 1], -m_H + m_abt[i * 2 + 1], 0);
                    ret[i * 10 + 6] = new Autodesk.AutoCAD.Geometry.Point3d(p[i] + si + m_HL[i * 2] + m_FL[i * 2], -m_tt, 0);
                    ret[i * 10 + 7] = new Autodesk.AutoCAD.Geometry.Point3d(p[i] + si + m_HL[i * 2] + m_FL[i * 2], -m_H + m_bt, 0);
                    ret[i * 10 + 8] = new Autodesk.AutoCAD.Geometry.Point3d(p[i + 1] - sj - m_HL[i * 2 + 1] - m_FL[i * 2 + 1], -m_tt, 0);
                    ret[i * 10 + 9] = new Autodesk.AutoCAD.Geometry.Point3d(p[i + 1] - sj - m_HL[i * 2 + 1] - m_FL[i * 2 + 1], -m_H + m_bt, 0);
                }
                return ret;
            }
            /// <summary>
            /// Writes one ZX element with thirteen named values. ReadFromXml reads back exactly
            /// these names; m_FLX, m_ELw, m_EL, the varying-height fields, the hole and chamfer
            /// sizes and distSeg are not written and keep whatever the reading object holds.
            /// </summary>
            internal void WriteToXml(System.Xml.XmlTextWriter myWriter)
            {
                myWriter.WriteStartElement("ZX");
                CalveFen.XmlHelper.WritePara(myWriter, "m_Si", m_Si);
                CalveFen.XmlHelper.WritePara(myWriter, "m_Sj", m_Sj);
                CalveFen.XmlHelper.WritePara(myWriter, "m_LK", m_LK);
                CalveFen.XmlHelper.WritePara(myWriter, "m_HL", m_HL);
                CalveFen.XmlHelper.WritePara(myWriter, "m_FL", m_FL);
                CalveFen.XmlHelper.WritePara(myWriter, "m_H", m_H);
                CalveFen.XmlHelper.WritePara(myWriter, "m_tt", m_tt);
                CalveFen.XmlHelper.WritePara(myWriter, "m_bt", m_bt);
                CalveFen.XmlHelper.WritePara(myWriter, "m_bf", m_bf);
                CalveFen.XmlHelper.WritePara(myWriter, "m_zf", m_zf);
                CalveFen.XmlHelper.WritePara(myWriter, "m_abf", m_abf);
                CalveFen.XmlHelper.WritePara(myWriter, "m_azf", m_azf);
                CalveFen.XmlHelper.WritePara(myWriter, "m_abt", m_abt);
                myWriter.WriteEndElement();
            }
            /// <summary>
            /// GetElementsByTagName searches all descendants, and nothing is read unless exactly
            /// one ZX element is found. The arrays read here replace the current ones, while m_FLX
            /// and m_ELw keep their current contents and length.
            /// </summary>
            internal void ReadFromXml(System.Xml.XmlElement elementParent)
            {
                System.Xml.XmlNodeList ndList = elementParent.GetElementsByTagName("ZX");
                if (ndList.Count != 1)
                {
                    return;
                }
                System.Xml.XmlElement element = (System.Xml.XmlElement)ndList[0];
                CalveFen.XmlHelper.ReadPara(element, "m_Si", out m_Si);
                CalveFen.XmlHelper.ReadPara(element, "m_Sj", out m_Sj);
                CalveFen.XmlHelper.ReadPara(element, "m_LK", out m_LK);
                CalveFen.XmlHelper.ReadPara(element, "m_HL", out m_HL);
                CalveFen.XmlHelper.ReadPara(element, "m_FL", out m_FL);
                CalveFen.XmlHelper.ReadPara(element, "m_H", out m_H);
                CalveFen.XmlHelper.ReadPara(element, "m_tt", out m_tt);
                CalveFen.XmlHelper.ReadPara(element, "m_bt", out m_bt);
                CalveFen.XmlHelper.ReadPara(element, "m_bf", out m_bf);
                CalveFen.XmlHelper.ReadPara(element, "m_zf", out m_zf);
                CalveFen.XmlHelper.ReadPara(element, "m_abf", out m_abf);
                CalveFen.XmlHelper.ReadPara(element, "m_azf", out m_azf);
                CalveFen.XmlHelper.ReadPara(element, "m_abt", out m_abt);
            }
            /// <summary>
            /// Draws the constant-height elevation in this order: outline, inner outline from
            /// GetInsidePoints, pier lines with labels, then, unless IsDrawStruct, support lines,
            /// dimension chains, chamfer labels, hole pairs, the circle row, section marks and the
            /// title. The outline runs from m_Si to the total length minus m_Sj between y = 0 and
            /// -m_H; the point at x = 0 only anchors dimensions.
            /// </summary>
            private void DrawZX(DatabaseToAcad block)
            {
                ContinueBeamLM cb = this;
                Autodesk.AutoCAD.Geometry.Point3d start1 = new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0);
                Autodesk.AutoCAD.Geometry.Point3d end1 = new Autodesk.AutoCAD.Geometry.Point3d(cb.m_Si, 0, 0);
                Autodesk.AutoCAD.Geometry.Point3d end2 = new Autodesk.AutoCAD.Geometry.Point3d(CalveFen.Math2.sum(cb.m_LK) - m_Sj, 0, 0);
                Autodesk.AutoCAD.Geometry.Point3d start2 = new Autodesk.AutoCAD.Geometry.Point3d(end1.X, end1.Y - cb.m_H, 0);
                Autodesk.AutoCAD.Geometry.Point3d end3 = new Autodesk.AutoCAD.Geometry.Point3d(end2.X, end2.Y - cb.m_H, 0);
                block.AddLine(end1, end2, CommonLayer.gz1layer);
                block.AddLine(end1, start2, CommonLayer.gz1layer);
                block.AddLine(start2, end3, CommonLayer.gz1layer);
                block.AddLine(end2, end3, CommonLayer.gz1layer);
                Autodesk.AutoCAD.Geometry.Point3d[] inP = cb.GetInsidePoints();


                for (int i = 0; i < SpanCount; i++)
                {
                    block.AddLine(inP[i * 10], inP[i * 10 + 1], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10], inP[i * 10 + 2], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 2], inP[i * 10 + 7], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 6], inP[i * 10 + 7], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 3], inP[i * 10 + 4], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 3], inP[i * 10 + 5], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 5], inP[i * 10 + 9], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 8], inP[i * 10 + 9], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 1], inP[i * 10 + 4], CommonLayer.gz1layer);
                    block.AddLine(inP[i * 10 + 7], inP[i * 10 + 9], CommonLayer.gz1layer);
                }
                System.Collections.Generic.List<double> NLKx = new System.Collections.Generic.List<double>(cb.GetLKx());


                // One line per support, from the beam bottom to 10 scale units above the top, with
                // a label numbered i + 1; the first and last supports also get an end text, on the
                // sides chosen by 2 and 1.
                for (int i = 0; i < NLKx.Count; i++)
                {
                    Autodesk.AutoCAD.Geometry.Point3d dimStart = new Autodesk.AutoCAD.Geometry.Point3d(NLKx[i], -cb.m_H, 0);
                    Autodesk.AutoCAD.Geometry.Point3d lineEnd = new Autodesk.AutoCAD.Geometry.Point3d(dimStart.X, dimStart.Y + cb.m_H + 10 * block.style.BlockScale, 0);
                    Autodesk.AutoCAD.Geometry.Point3d msEnd = new Autodesk.AutoCAD.Geometry.Point3d(dimStart.X, dimStart.Y + cb.m_H + 15 * block.style.BlockScale, 0);
                    block.AddLine(dimStart, lineEnd, CommonLayer.cenlayer);
                    block.AddMileStone(lineEnd, msEnd, string.Format("桥墩{0}", i + 1));
                    if (i == 0)
                    {
                        block.AddTextDim(lineEnd, "伸缩缝中心线", 2);
                    }
                    if (i == NLKx.Count - 1)
                    {
                        block.AddTextDim(lineEnd, "伸缩缝中心线", 1);
                    }
                }
                // Everything after this point is dimensions and annotation, which IsDrawStruct
                // leaves out.
                if (this.IsDrawStruct)
                {
                    return;
                }
                Autodesk.AutoCAD.Geometry.Point3d dimStartLeft = new Autodesk.AutoCAD.Geometry.Point3d(start2.X + cb.ZLtoBeam, start2.Y - block.style.DimFirstLayer, 0);
                Autodesk.AutoCAD.Geometry.Point3d dimEndLeft = new Autodesk.AutoCAD.Geometry.Point3d(start2.X + cb.ZLtoBeam, start2.Y + block.style.DimFirstLayer, 0);
                Autodesk.AutoCAD.Geometry.Point3d dimStartRight = new Autodesk.AutoCAD.Geometry.Point3d(end3.X - cb.ZRtoBeam, end3.Y - block.style.DimFirstLayer, 0);
                Autodesk.AutoCAD.Geometry.Point3d dimEndRight = new Autodesk.AutoCAD.Geometry.Point3d(end3.X - cb.ZRtoBeam, end3.Y + block.style.DimFirstLayer, 0);
                block.AddLine(dimStartLeft, dimEndLeft, CommonLayer.cenlayer);
                block.AddLine(dimStartRight, dimEndRight, CommonLayer.cenlayer);
                block.AddTextDimAngle(new Autodesk.AutoCAD.Geometry.Point3d(dimStartLeft.X, dimStartLeft.Y + block.style.BlockScale, 0), "支座中心线", -20, block.style.DimFirstLayer, 0);
                block.AddTextDimAngle(new Autodesk.AutoCAD.Geometry.Point3d(dimStartRight.X, dimStartRight.Y + block.style.BlockScale, 0), "支座中心线", 200, block.style.DimFirstLayer, 180);
                block.AddDimContinueHori(dimEndLeft, 2 * block.style.BlockScale, -cb.ZLtoBeam);
                block.AddDimContinueHori(dimEndRight, 2 * block.style.BlockScale, cb.ZRtoBeam);
                // Top chain: m_Si, the first span without m_Si, inner spans whole, the last span
                // without m_Sj, then m_Sj; type 0 gives 40, 29960, 30000, 29960, 40, summing to
                // 90000.
                Autodesk.AutoCAD.Geometry.Point3d dim0HPos = new Autodesk.AutoCAD.Geometry.Point3d(start1.X, start1.Y + block.style.DimFirstLayer, 0);
                System.Collections.Generic.List<double> dim0Hdists = new System.Collections.Generic.List<double>(cb.m_LK);
                dim0Hdists[0] = dim0Hdists[0] - cb.m_Si;
                dim0Hdists[dim0Hdists.Count - 1] = dim0Hdists[dim0Hdists.Count - 1] - cb.m_Sj;
                dim0Hdists.Insert(0, cb.m_Si);
                dim0Hdists.Add(cb.m_Sj);
                block.AddDimContinueHori(dim0HPos, block.style.DimFirstLayer, dim0Hdists.ToArray());
                Autodesk.AutoCAD.Geometry.Point3d dim1L4Pos = new Autodesk.AutoCAD.Geometry.Point3d(start2.X, start2.Y - block.style.DimFirstLayer, 0);
                System.Collections.Generic.List<double> dim1Dists = new System.Collections.Generic.List<double>();
                // Bottom chain from x = m_Si, five pieces per span: end length, taper, middle,
                // taper, end length. Span 0 of type 0 gives 1000, 4000, 19960, 4000, 1000, adding
                // up to 30000 - 40.
                for (int i = 0; i < m_LK.Length; i++)
                {
                    double xl = (i == 0) ? m_Si : 0;
                    double xr = (i == SpanCount - 1) ? m_Sj : 0;
                    dim1Dists.Add(cb.m_HL[i * 2]);
                    dim1Dists.Add(cb.m_FL[i * 2]);
                    dim1Dists.Add(m_LK[i] - xl - xr - cb.m_HL[i * 2] - cb.m_HL[i * 2 + 1] - cb.m_FL[i * 2] - cb.m_FL[i * 2 + 1]);
                    dim1Dists.Add(cb.m_FL[i * 2 + 1]);
                    dim1Dists.Add(cb.m_HL[i * 2 + 1]);
                }
                block.AddDimContinueHori(dim1L4Pos, -block.style.DimFirstLayer, dim1Dists.ToArray());
                Autodesk.AutoCAD.Geometry.Point3d dim2HPos = new Autodesk.AutoCAD.Geometry.Point3d(start1.X, start1.Y, 0);
                Autodesk.AutoCAD.Geometry.Point3d dim3HPos = new Autodesk.AutoCAD.Geometry.Point3d(start1.X, start1.Y, 0);
                // Height split at x = 0 into m_tt, the rest and m_abt[0]: 250 + 1250 + 500 = 2000
                // with the defaults, plus an overall m_H one layer further out.
                double[] dim2Hdists = { cb.m_tt, cb.m_H - cb.m_tt - cb.m_abt[0], cb.m_abt[0] };
                block.AddDimContinueVertiUD(dim2HPos, -block.style.DimFirstLayer, dim2Hdists);
                block.AddDimContinueVertiUD(dim2HPos, -block.style.DimSecondLayer, cb.m_H);
                double Lstart2 = start1.X;
                // Each span gets a split at mid-span with m_bt and one at its right support with
                // that span's right-end m_abt; Lstart2 is advanced before the support dimensions
                // so they land on the support.
                for (int i = 0; i < m_LK.Length; i++)
                {
                    double[] dim3Hdists1 = { cb.m_tt, cb.m_H - cb.m_tt - cb.m_bt, cb.m_bt };
                    dim3HPos = new Autodesk.AutoCAD.Geometry.Point3d(Lstart2 + m_LK[i] * 0.5, dim2HPos.Y, 0);
                    block.AddDimContinueVertiUD(dim3HPos, block.style.DimFirstLayer, dim3Hdists1);
                    block.AddDimContinueVertiUD(dim3HPos, block.style.DimSecondLayer, cb.m_H);
                    double[] dim11Hdists = { cb.m_tt, cb.m_H - cb.m_tt - cb.m_abt[2 * i + 1], cb.m_abt[2 * i + 1] };
                    Lstart2 = Lstart2 + m_LK[i];
                    block.AddDimContinueVertiUD(new Autodesk.AutoCAD.Geometry.Point3d(Lstart2, start1.Y, 0), block.style.DimFirstLayer, dim11Hdists);
                    block.AddDimContinueVertiUD(new Autodesk.AutoCAD.Geometry.Point3d(Lstart2, start1.Y, 0), block.style.DimSecondLayer, cb.m_H);
                }
                for (int i = 0; i < cb.SpanCount; i++)
                {
                    // Both chamfers of every span get a size label, the left one showing cvXs1 and
                    // the right one cvXm1, whenever cvXm1 and cvY1 are positive.
                    if ((cvXm1 > 0) && (cvY1 > 0))
                    {
                        Autodesk.AutoCAD.Geometry.Point3d midP1 = AcadAssist.Mid(inP[i * 10], inP[i * 10 + 1]);
                        Autodesk.AutoCAD.Geometry.Point3d midP2 = AcadAssist.Mid(inP[i * 10 + 3], inP[i * 10 + 4]);
                        block.AddTextDim(midP1, string.Format("{0}x{1}", cvXs1, cvY1), 4);
                        block.AddTextDim(midP2, string.Format("{0}x{1}", cvXm1, cvY1), 3);
                    }
                }
                // Each span gets a hole pair at inner points 7 and 9: two vertical lines of length
                // m_tt, xskD apart toward mid-span, and a diameter label. With the defaults point
                // 7 lies at y = -1750 and the lines reach -2000, the beam bottom.
                for (int i = 0; i < cb.SpanCount; i++)
                {
                    Autodesk.AutoCAD.Geometry.Point3d PLleft1 = inP[i * 10 + 7];
                    Autodesk.AutoCAD.Geometry.Point3d PLleft2 = new Autodesk.AutoCAD.Geometry.Point3d(PLleft1.X, PLleft1.Y - cb.m_tt, 0);
                    Autodesk.AutoCAD.Geometry.Point3d PLleft3 = new Autodesk.AutoCAD.Geometry.Point3d(PLleft1.X + xskD, PLleft1.Y, 0);
                    Autodesk.AutoCAD.Geometry.Point3d PLleft4 = new Autodesk.AutoCAD.Geometry.Point3d(PLleft2.X + xskD, PLleft2.Y, 0);
                    block.AddLine(PLleft1, PLleft2, CommonLayer.gz1layer);
                    block.AddLine(PLleft3, PLleft4, CommonLayer.gz1layer);
                    Autodesk.AutoCAD.Geometry.Point3d PLright1 = inP[i * 10 + 9];
                    Autodesk.AutoCAD.Geometry.Point3d PLright2 = new Autodesk.AutoCAD.Geometry.Point3d(PLright1.X, PLright1.Y - cb.m_tt, 0);
                    Autodesk.AutoCAD.Geometry.Point3d PLright3 = new Autodesk.AutoCAD.Geometry.Point3d(PLright1.X - xskD, PLright1.Y, 0);
                    Autodesk.AutoCAD.Geometry.Point3d PLright4 = new Autodesk.AutoCAD.Geometry.Point3d(PLright2.X - xskD, PLright2.Y, 0);
                    block.AddLine(PLright1, PLright2, CommonLayer.gz1layer);
                    block.AddLine(PLright3, PLright4, CommonLayer.gz1layer);
                    block.AddTextDim(AcadAssist.Mid(PLleft1, PLleft4), "%%c" + xskD.ToString() + "泄水孔", 1);
                    block.AddTextDim(AcadAssist.Mid(PLright1, PLright4), "%%c" + xskD.ToString() + "泄水孔", 2);
                }
                double temp = 0;
                // Circle row per span: lc is the span less both end lengths and 500 at each side,
                // n = floor(lc / tqkDist), and the leftover is split evenly, giving n + 1 circles.
                // A 30000 span with end lengths 1000 gives lc 27000, n 13, leftover 1000 and
                // circles from 2000 to 28000 every 2000.
                for (int i = 0; i < cb.SpanCount; i++)
                {
                    double lc = m_LK[i] - m_HL[i * 2] - m_HL[i * 2 + 1] - 1000;
                    int n = System.Convert.ToInt32(System.Math.Floor(lc / tqkDist));
                    double pos = temp + m_HL[i] + 500 + (lc - n * tqkDist) * 0.5;
                    for (int mj = 0; mj <= n; mj++)
                    {
                        block.AddCircle(new
                        Autodesk.AutoCAD.Geometry.Point3d(pos + mj * tqkDist, -tqY, 0), tqD, CommonLayer.gz3layer);
                        // n / 4 is integer division, so with n 13 the circle at index 3 carries
                        // the depth dimension and the label, placed one spacing to its right.
                        if (mj == System.Convert.ToInt32(n / 4))
                        {
                            Autodesk.AutoCAD.Geometry.Point3d posDim = new Autodesk.AutoCAD.Geometry.Point3d(pos + mj * tqkDist, -tqY, 0);
                            block.AddDimContinueVertiDU(posDim, -6 * block.style.BlockScale, tqY);
                            block.AddTextDim(new Autodesk.AutoCAD.Geometry.Point3d(pos + tqkDist + mj * tqkDist, -tqY, 0), "%%c" + tqD.ToString() + "通气孔", 4);
                        }
                    }
                    temp += m_LK[i];
                }
                double templocation = 0;
                // Section marks at 100 from the start, each span's midpoint and end, with the last
                // moved 100 back inside the beam; type 0 gives 100, 15000, 30000, 45000, 60000,
                // 75000, 89900. Each position gets a numbered pair above and below the beam.
                System.Collections.Generic.List<double> dragPtList = new System.Collections.Generic.List<double>();
                dragPtList.Add(100);
                for (int i = 0; i < cb.m_LK.Length; i++)
                {
                    dragPtList.Add(templocation + cb.m_LK[i] / 2);
                    dragPtList.Add(templocation + cb.m_LK[i]);
                    templocation += cb.m_LK[i];
                }
                dragPtList[dragPtList.Count - 1] = dragPtList[dragPtList.Count - 1] - 100;
                for (int i = 0; i < dragPtList.Count; i++)
                {
                    Autodesk.AutoCAD.Geometry.Point3d start = new Autodesk.AutoCAD.Geometry.Point3d(dragPtList[i], -Hmax - 20 * block.style.BlockScale, 0);
                    Autodesk.AutoCAD.Geometry.Point3d end = new Autodesk.AutoCAD.Geometry.Point3d(dragPtList[i], 25 * block.style.BlockScale, 0);
                    block.AddSectionLine(start, true, (i + 1).ToString());
                    block.AddSectionLine(end, true, (i + 1).ToString());
                }
                block.AddTitle(new Autodesk.AutoCAD.Geometry.Point3d(CalveFen.Math2.sum(cb.m_LK) * 0.5, -cb.m_H - 6 * block.style.DimFirstLayer, 0), "立  面");
            }
            /// <summary>
            /// Builds, in a local frame, the bottom curve for one interior support and two curves
            /// offset above it. The curve runs from (X0, Y0) down to (0, 0) as Y = Y0 - m (X0 -
            /// X)^pow, then flat to (-DownCurveX, 0); DrawZXChange moves the origin to DownCurveX
            /// from the support at depth -Hmax. Hdbmax is the offset at the support end, Hdbmin
            /// further out, cvYm2 the extra gap of the third curve and dist the target vertex
            /// spacing.
            /// </summary>
            private System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Polyline> GetDownCurves(double Hdbmax, double Hdbmin, double cvYm2, double dist)
            {
                double X0 = DownCurveL;
                double Y0 = Hmax - Hmin;
                double m = Y0 / System.Math.Pow(X0, DownCurvePow);
                // n1 rounds X0 / dist to the nearest integer (Convert.ToInt32 rounds halves to
                // even) and m1 is the spacing actually used. Defaults with dist 500: n1 40, m1
                // 500, m = 1000 / 20000^2 = 0.0000025, and the vertex at i = 1 is (19500,
                // 999.375). A dist above twice X0 makes n1 zero and m1 a division by zero.
                int n1 = System.Convert.ToInt32(X0 / dist);
                double m1 = X0 / n1;
                double x1 = 0;
                double y1 = 0;
                System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> pts = new System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d>();


                for (int i = 0; i <= n1; i++)
                {
                    x1 = -m1 * i;
                    y1 = -m * System.Math.Pow(-x1, DownCurvePow);
                    pts.Add(new Autodesk.AutoCAD.Geometry.Point3d(X0 + x1, Y0 + y1, 0));
                }
                System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Polyline> plines = new System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Polyline>();
                // When LdbChange reaches DownCurveL, the offset at X is Hdbmin + (Hdbmax -
                // Hdbmin)(X0 - X) / X0, Hdbmax at X = 0 and Hdbmin at X0; the third curve adds
                // cvYm2 to that.
                if (this.LdbChange >= DownCurveL)
                {
                    Autodesk.AutoCAD.DatabaseServices.Polyline pl = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                    Autodesk.AutoCAD.DatabaseServices.Polyline pl1 = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                    Autodesk.AutoCAD.DatabaseServices.Polyline pl2 = new Autodesk.AutoCAD.DatabaseServices.Polyline();


                    for (int i = 0; i < pts.Count; i++)
                    {
                        pl.AddVertexAt(i, new Autodesk.AutoCAD.Geometry.Point2d(pts[i].X, pts[i].Y), 0, 0, 0);
                        double h1;
                        h1 = Hdbmin + (Hdbmax - Hdbmin) * (X0 - pts[i].X) / X0;
                        pl1.AddVertexAt(i, new Autodesk.AutoCAD.Geometry.Point2d(pts[i].X, pts[i].Y + h1), 0, 0, 0);
                        pl2.AddVertexAt(i, new Autodesk.AutoCAD.Geometry.Point2d(pts[i].X, pts[i].Y + h1 + cvYm2), 0, 0, 0);
                    }
                    // The extra vertex extends each curve flat by DownCurveX toward the support.
                    pl.AddVertexAt(pl.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pl.EndPoint.X - DownCurveX, pl.EndPoint.Y), 0, 0, 0);
                    pl1.AddVertexAt(pl1.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pl1.EndPoint.X - DownCurveX, pl1.EndPoint.Y), 0, 0, 0);
                    pl2.AddVertexAt(pl2.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pl2.EndPoint.X - DownCurveX, pl2.EndPoint.Y), 0, 0, 0);
                    // TrimCurveGetFront cuts the offset curves measured from the support at local
                    // X = -DownCurveX: at m_HL[1] + cvXm1 for the second curve and m_HL[1] for the
                    // third. m_HL[1] is the right-end length of the first span.
                    Autodesk.AutoCAD.Geometry.Point3d pl1Pt1 = AcadAssist.GetPoint3dAtCurveX(pl1, -DownCurveX + m_HL[1] + cvXm1);
                    Autodesk.AutoCAD.Geometry.Point3d pl2Pt1 = AcadAssist.GetPoint3dAtCurveX(pl2, -DownCurveX + m_HL[1]);
                    pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.TrimCurveGetFront(pl1, pl1Pt1);
                    pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.TrimCurveGetFront(pl2, pl2Pt1);
                    plines.Add(pl);
                    plines.Add(pl1);
                    plines.Add(pl2);
                }
                else
                {
                    // Here the offset curves start as copies of the bottom curve raised by Hdbmin
                    // and Hdbmin + cvYm2, are cut at m_HL[1] + LdbChange from the support, and are
                    // then continued toward the support with vertices whose offset grows linearly
                    // to Hdbmax over LdbChange.
                    Autodesk.AutoCAD.DatabaseServices.Polyline pl = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                    Autodesk.AutoCAD.DatabaseServices.Polyline pl1 = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                    Autodesk.AutoCAD.DatabaseServices.Polyline pl2 = new Autodesk.AutoCAD.DatabaseServices.Polyline();


                    for (int i = 0; i < pts.Count; i++)
                    {
                        pl.AddVertexAt(i, new Autodesk.AutoCAD.Geometry.Point2d(pts[i].X, pts[i].Y), 0, 0, 0);
                    }
                    pl.AddVertexAt(pl.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pl.EndPoint.X - DownCurveX, pl.EndPoint.Y), 0, 0, 0);
                    pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl);
                    pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl);
                    pl1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(0, Hdbmin, 0)));
                    pl2.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(0, Hdbmin + cvYm2, 0)));
                    Autodesk.AutoCAD.Geometry.Point3d pl1Pt1 = AcadAssist.GetPoint3dAtCurveX(pl1, -DownCurveX + m_HL[1] + LdbChange);
                    Autodesk.AutoCAD.Geometry.Point3d pl2Pt1 = AcadAssist.GetPoint3dAtCurveX(pl2, -DownCurveX + m_HL[1] + LdbChange);
                    pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.TrimCurveGetFront(pl1, pl1Pt1);
                    pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.TrimCurveGetFront(pl2, pl2Pt1);
                    // n2 and m2 reuse the spacing m1: LdbChange 10000 with m1 500 gives 20 steps
                    // of 500, and at step 10 the offset is halfway between Hdbmin and Hdbmax. Each
                    // new vertex takes the bottom curve height at its x plus that offset.
                    int n2 = System.Convert.ToInt32(LdbChange / m1);
                    double m2 = LdbChange / n2;
                    for (int i = 1; i <= n2; i++)
                    {
                        double h2 = Hdbmin + (Hdbmax - Hdbmin) * (m2 * i) / LdbChange;
                        Autodesk.AutoCAD.Geometry.Point3d pt2 = AcadAssist.GetPoint3dAtCurveX(pl, pl1Pt1.X - i * m2);
                        pl1.AddVertexAt(pl1.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pt2.X, pt2.Y + h2), 0, 0, 0);
                        pl2.AddVertexAt(pl2.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pt2.X, pt2.Y + h2 + cvYm2), 0, 0, 0);
                    }
                    pl1.AddVertexAt(pl1.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pl1.EndPoint.X - DownCurveX, pl1.EndPoint.Y), 0, 0, 0);
                    pl2.AddVertexAt(pl2.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(pl2.EndPoint.X - DownCurveX, pl2.EndPoint.Y), 0, 0, 0);
                    // After the flat run is added, both offset curves are cut at m_HL[1] + cvXm1
                    // from the support.
                    Autodesk.AutoCAD.Geometry.Point3d pl1Pt2 = AcadAssist.GetPoint3dAtCurveX(pl1, -DownCurveX + m_HL[1] + cvXm1);
                    Autodesk.AutoCAD.Geometry.Point3d pl2Pt2 = AcadAssist.GetPoint3dAtCurveX(pl2, -DownCurveX + m_HL[1] + cvXm1);
                    pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.TrimCurveGetFront(pl1, pl1Pt2);
                    pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.TrimCurveGetFront(pl2, pl2Pt2);
                    plines.Add(pl);
                    plines.Add(pl1);
                    plines.Add(pl2);
                }
                return plines;
            }
            /// <summary>
            /// Returns the beam bottom as one polyline over the whole length: the parabolic profile
            /// when isHChanged is set, otherwise a straight line at y = -m_H from 0 to the sum of
            /// m_LK.
            /// </summary>
            internal Autodesk.AutoCAD.DatabaseServices.Polyline GetDownCurveAllInOne()
            {
                if (isHChanged)
                {
                    return GetDownCurveChangeH();
                }
                Autodesk.AutoCAD.DatabaseServices.Polyline plRet = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                plRet.AddVertexAt(0, new Autodesk.AutoCAD.Geometry.Point2d(0, -m_H), 0, 0, 0);
                plRet.AddVertexAt(1, new Autodesk.AutoCAD.Geometry.Point2d(CalveFen.Math2.sum(m_LK), -m_H), 0, 0, 0);
                return plRet;
            }
            internal void GetDbH(double x, double Hdbmax, double Hdbmin, double X0)
            {
                double y = (Hdbmax - Hdbmin) * x / X0;
            }
            /// <summary>
            /// Height at xPos. For a varying height, x is measured from the interior support in
            /// outer spans and from the left support in inner spans: Hmax within DownCurveX of a
            /// support, Hmin beyond DownCurveX + DownCurveL, and Hmin + AA * (DownCurveX +
            /// DownCurveL - x)^2 in between. The square is fixed here, while GetDownCurves uses
            /// DownCurvePow, 2 by default. Positions off the beam throw through GetSpan.
            /// </summary>
            internal double GetBeamH(double xPos)
            {
                if (!this.isHChanged)
                {
                    return m_H;
                }
                double X0 = DownCurveL;
                double Y0 = Hmax - Hmin;
                // 抛物线系数
                double AA = Y0 / X0 / X0;
                double[] nlKx = GetLKx();
                int inSpan = GetSpan(xPos);


                // 第一跨与最后一跨按统一形式标注
                if ((inSpan == 0) || (inSpan == SpanCount - 1))
                {
                    // Span 0 with the defaults: xPos 18500 gives x = 30000 - 18500 = 11500, then
                    // 21500 - 11500 = 10000 and h = 2000 + 0.0000025 * 10000^2 = 2250.
                    double x = (inSpan == 0) ? (nlKx[1] - xPos) : (xPos - nlKx[inSpan]);
                    // 平段
                    if (x < this.DownCurveX)
                    {
                        return this.Hmax;
                    }
                    // 中间段
                    else if (x > this.DownCurveX + this.DownCurveL)
                    {
                        return Hmin;
                    }
                    // 曲线段
                    else
                    {
                        double h = Hmin + AA * (DownCurveX + DownCurveL - x) * (DownCurveX + DownCurveL - x);
                        return h;
                    }
                }
                else
                {
                    // Inner spans rise at both ends. In a 50000 span, x = 40000 is 10000 from the
                    // right support, so the last branch gives 2000 + 0.0000025 * 11500^2 =
                    // 2330.625.
                    double x = xPos - nlKx[inSpan];
                    if (x <= DownCurveX)
                    {
                        return this.Hmax;
                    }
                    else if (x >= this.m_LK[inSpan] - this.DownCurveX)
                    {
                        return this.Hmax;
                    }
                    else if ((x >= this.DownCurveX + this.DownCurveL) && (x <= m_LK[inSpan] - DownCurveX - DownCurveL))
                    {
                        // The flat middle lies between DownCurveX + DownCurveL from each support:
                        // 21500 to 28500 in a 50000 span.
                        return this.Hmin;
                    }
                    else if (x < this.DownCurveX + this.DownCurveL)
                    {
                        return this.Hmin + AA * (DownCurveX + DownCurveL - x) * (DownCurveX + DownCurveL - x);
                    }
                    else
                    {
                        return this.Hmin + AA * (DownCurveX + DownCurveL - (m_LK[inSpan] - x)) * (DownCurveX + DownCurveL - (m_LK[inSpan] - x));
                    }
                }
            }
            /// <summary>
            /// Draws the varying-height elevation span by span. The two outer spans share one path,
            /// with pp = 1 for the first (drawing rightward from its outer end) and pp = -1 for the
            /// last (leftward); inner spans take a symmetric path with curves from both supports.
            /// Curved parts come from GetDownCurves placed at each interior support, and straight
            /// parts, inner outlines, holes and dimensions are drawn around them. After the loop,
            /// unless IsDrawStruct, the circle row, span centre line, section marks and title
            /// follow.
            /// </summary>
            private void DrawZXChange(DatabaseToAcad block)
            {
                double[] nlKx = GetLKx();
                double nsumL = CalveFen.Math2.sum(m_LK);
                for (int n = 0; n < SpanCount; n++)
                {
                    if (n == 0 || n == SpanCount - 1)
                    {
                        int pp = (n == 0) ? 1 : -1;
                        // dd and endB are the interior support of the outer span and endA its
                        // outer support; dim1A is endA moved inward by m_Si or m_Sj. hl and fl
                        // belong to the outer end, hl1 and beamdb to the interior end.
                        double dd = (n == 0) ? nlKx[1] : nlKx[nlKx.Length - 2];
                        double h = this.Hmax;
                        double db = this.Hmin;
                        double hl1 = (n == 0) ? this.m_HL[1] : this.m_HL[this.m_HL.Length - 2];
                        double hl = (n == 0) ? this.m_HL[0] : this.m_HL[this.m_HL.Length - 1];
                        double fl = (n == 0) ? this.m_FL[0] : this.m_FL[this.m_FL.Length - 1];
                        double beamdb = (n == 0) ? this.m_abt[1] : this.m_abt[this.m_FL.Length - 2];
                        double beamdb1 = (n == 0) ? this.m_abt[0] : this.m_abt[this.m_FL.Length - 1];
                        double si = (n == 0) ? this.m_Si : this.m_Sj;
                        Autodesk.AutoCAD.Geometry.Point3d endA = new Autodesk.AutoCAD.Geometry.Point3d((n == 0) ? nlKx[n] : nlKx[n + 1], 0, 0);
                        Autodesk.AutoCAD.Geometry.Point3d dim1A = endA + pp * si * Autodesk.AutoCAD.Geometry.Vector3d.XAxis;
                        Autodesk.AutoCAD.Geometry.Point3d endB = new Autodesk.AutoCAD.Geometry.Point3d((n == 0) ? nlKx[n + 1] : nlKx[n], 0, 0);
                        Autodesk.AutoCAD.DatabaseServices.Line line2 = new Autodesk.AutoCAD.DatabaseServices.Line(endA + block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, endA - (this.Hmin + block.style.DimSecondLayer) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis);
                        block.AddLine(line2, CommonLayer.cenlayer);
                        block.AddLine(dim1A, endB, CommonLayer.gz1layer);
                        block.AddLine(dim1A, dim1A - db * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        // x is the outer span without its set-back, x1 the part before the flat
                        // run and curve, x2 the outer end length plus taper and x3 what lies
                        // between. InitData(1): x 29960, x1 8460, x2 5000, x3 3460, the same as
                        // FirstLhelong.
                        double x = System.Math.Abs(dim1A.X - endB.X);
                        double x1 = x - this.DownCurveL - this.DownCurveX;
                        double x2 = hl + fl;
                        double x3 = x1 - x2;
                        System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> ptList = new System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d>();
                        CalveFen.Array2.SetArray(ptList, 4);
                        // Inner outline at the outer end, measured from dim1A in direction pp: top
                        // chamfer from (hl + cvXs1, -Ht) to (hl, -Ht - cvY1), a vertical down to
                        // cvY2 above the lower inner line, and a lower corner of width cvXs2.
                        ptList[0] = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X + pp * hl + pp * this.cvXs1, dim1A.Y - this.Ht, 0);
                        ptList[1] = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X + pp * hl, dim1A.Y - this.Ht - this.cvY1, 0);
                        ptList[2] = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X + pp * hl, dim1A.Y - db + beamdb1 + this.cvY2, 0);
                        ptList[3] = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X + pp * hl + pp * this.cvXs2, dim1A.Y - db + beamdb1, 0);
                        block.AddLine(ptList[0], ptList[1], CommonLayer.gz1layer);
                        block.AddLine(ptList[1], ptList[2], CommonLayer.gz1layer);
                        block.AddLine(ptList[2], ptList[3], CommonLayer.gz1layer);
                        double xMid1 = this.cvXm1;
                        block.AddLine(ptList[0], ptList[0] + pp * (x - hl1 - hl - cvXs1 - xMid1) * Autodesk.AutoCAD.Geometry.Vector3d.XAxis, CommonLayer.gz1layer);
                        block.AddLine(ptList[1], ptList[1] + pp * (x - hl1 - hl) * Autodesk.AutoCAD.Geometry.Vector3d.XAxis, CommonLayer.gz1layer);
                        // The stretch from x2 to x1, at depth Hmin, is drawn straight: its two
                        // ends, the bottom back to the outer end, and inner lines Hdbmin and
                        // Hdbmin + cvY2 above the bottom, which then run to the lower inner
                        // corners at the outer end.
                        Autodesk.AutoCAD.Geometry.Point3d ptHelongStart = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X + pp * x1 - pp * x3, dim1A.Y, 0);
                        Autodesk.AutoCAD.Geometry.Point3d ptHelongEnd = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X + pp * x1, dim1A.Y, 0);
                        Autodesk.AutoCAD.Geometry.Point3d ptY3 = new Autodesk.AutoCAD.Geometry.Point3d(ptHelongStart.X, ptHelongStart.Y - db, 0);
                        Autodesk.AutoCAD.Geometry.Point3d ptRightY1 = new Autodesk.AutoCAD.Geometry.Point3d(ptHelongEnd.X, ptHelongEnd.Y - db, 0);
                        block.AddLine(ptHelongStart, ptY3, CommonLayer.gz1layer);
                        block.AddLine(ptHelongEnd, ptRightY1, CommonLayer.gz1layer);
                        block.AddLine(ptRightY1, ptRightY1 - pp * x1 * Autodesk.AutoCAD.Geometry.Vector3d.XAxis, CommonLayer.gz1layer);
                        block.AddLine(ptY3 + this.Hdbmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptRightY1 + this.Hdbmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        block.AddLine(ptY3 + (this.Hdbmin + this.cvY2) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptRightY1 + (this.Hdbmin + this.cvY2) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        block.AddLine(ptY3 + this.Hdbmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptList[3], CommonLayer.gz1layer);
                        block.AddLine(ptY3 + (this.Hdbmin + this.cvY2) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptList[2], CommonLayer.gz1layer);
                        // These curves use the interior-end value beamdb at the support and Hdbmin
                        // further out, with vertices about 500 apart. Moving the local origin to
                        // (dd + DownCurveX, -Hmax) puts the flat run's far vertex on the support;
                        // the first span's curves are mirrored about x = dd so they extend into
                        // it, while the last span's already extend rightward.
                        System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Polyline> pl11 = GetDownCurves(beamdb, Hdbmin, cvY2, 500);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl11[0]);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl11[1]);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl3 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl11[2]);
                        // 第一步挪动
                        pl1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(dd + DownCurveX, -Hmax, 0)));
                        pl2.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(dd + DownCurveX, -Hmax, 0)));
                        pl3.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(dd + DownCurveX, -Hmax, 0)));
                        // 对称点分别下来
                        if (n == 0)
                        {
                            Autodesk.AutoCAD.Geometry.Line3d line = new Autodesk.AutoCAD.Geometry.Line3d(new Autodesk.AutoCAD.Geometry.Point3d(dd, 0, 0), new Autodesk.AutoCAD.Geometry.Point3d(dd, 100000, 0));
                            pl1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(line));
                            pl2.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(line));
                            pl3.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(line));
                            pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl1);
                            pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl2);
                            pl3 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl3);
                        }
                        block.AddPolyline(pl1, CommonLayer.gz1layer);
                        block.AddPolyline(pl2, CommonLayer.gz1layer);
                        block.AddPolyline(pl3, CommonLayer.gz1layer);
                        // A size-50 circle marks the bottom curve at DownCurveX + LdbChange from
                        // the interior support.
                        Autodesk.AutoCAD.Geometry.Point3d PtMidYMin = AcadAssist.GetPoint3dAtCurveX(pl1, dd - pp * (DownCurveX + LdbChange));
                        block.AddCircle(PtMidYMin, 50, CommonLayer.gz2layer);
                        System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> ptList1 = new System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d>();
                        CalveFen.Array2.SetArray(ptList1, 8);
                        // Inner outline hl1 in from the interior support: a top chamfer of width
                        // cvXm1, a vertical down to cvYm1 above the inner line at beamdb, and a
                        // last point taken from the end of the second curve so the outline meets
                        // the trimmed offset curve.
                        ptList1[0] = new Autodesk.AutoCAD.Geometry.Point3d(endB.X - pp * hl1 - pp * xMid1, endB.Y - Ht, 0);
                        ptList1[1] = new Autodesk.AutoCAD.Geometry.Point3d(endB.X - pp * hl1, endB.Y - this.Ht - cvY1, 0);
                        ptList1[2] = new Autodesk.AutoCAD.Geometry.Point3d(endB.X - pp * hl1, endB.Y - h + beamdb + cvYm1, 0);
                        ptList1[3] = new Autodesk.AutoCAD.Geometry.Point3d(endB.X - pp * hl1 - pp * xMid1, endB.Y - h + beamdb, 0);
                        ptList1[3] = pl2.EndPoint;
                        block.AddLine(ptList1[2], pl2.EndPoint, CommonLayer.gz1layer);
                        block.AddLine(ptList1[2], pl3.EndPoint, CommonLayer.gz1layer);
                        block.AddLine(ptList1[0], ptList1[1], CommonLayer.gz1layer);
                        block.AddLine(ptList1[0], ptList1[1], CommonLayer.gz1layer);
                        block.AddLine(ptList1[1], ptList1[2], CommonLayer.gz1layer);
                        block.AddLine(ptList1[2], ptList1[3], CommonLayer.gz1layer);
                        block.AddLine(ptList1[0], ptList1[3], CommonLayer.gz1layer);
                        block.AddLine(pl3.EndPoint, ptList1[2], CommonLayer.gz1layer);
                        // The hole pair goes one unit beyond whichever of the two end vertices
                        // lies farther from the support, with its second line xskD further out;
                        // both lines span between the bottom curve and the first offset curve.
                        Autodesk.AutoCAD.Geometry.Point3d plpt = pl1.GetPoint3dAt(pl1.NumberOfVertices - 2);
                        Autodesk.AutoCAD.Geometry.Point3d plpt2 = pl2.GetPoint3dAt(pl2.NumberOfVertices - 1);
                        double pY = (n == 0) ? System.Math.Min(plpt.X, plpt2.X) - 1 : System.Math.Max(plpt.X, plpt2.X) + 1;
                        Autodesk.AutoCAD.Geometry.Point3d ptR = AcadAssist.GetPoint3dAtCurveX(pl1, pY);
                        Autodesk.AutoCAD.Geometry.Point3d ptRR = AcadAssist.GetPoint3dAtCurveX(pl2, pY);
                        Autodesk.AutoCAD.Geometry.Point3d ptR1 = AcadAssist.GetPoint3dAtCurveX(pl1, ptR.X - pp * this.xskD);
                        Autodesk.AutoCAD.Geometry.Point3d ptR2 = AcadAssist.GetPoint3dAtCurveX(pl2, ptR.X - pp * this.xskD);
                        block.AddLine(ptR, ptRR, CommonLayer.gz2layer);
                        block.AddLine(ptR1, ptR2, CommonLayer.gz2layer);
                        // A second hole pair stands at the start of the x2-to-x1 stretch, from the
                        // bottom up to Hdbmin.
                        block.AddLine(ptY3, ptY3 + this.Hdbmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz2layer);
                        block.AddLine(ptY3 + pp * this.xskD * Autodesk.AutoCAD.Geometry.Vector3d.XAxis, ptY3 + pp * this.xskD * Autodesk.AutoCAD.Geometry.Vector3d.XAxis + this.Hdbmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz2layer);
                        block.AddTextDim(AcadAssist.Mid(ptR, ptR1), string.Format("%%c{0}泄水孔", this.xskD), (n == 0) ? 3 : 4);
                        if (this.renHole != 0)
                        {
                            // Centres the pair between the top inner corner at Ht + cvY1 and the
                            // lower one at beamdb + cvY2; the lines run hl1 from the interior
                            // support. With h 3000, beamdb 500, Ht 250 and both chamfers 300:
                            // mdbeamx = 3000 - 500 - 300 - 825 = 1375, so the lines sit at -1075
                            // and -1675.
                            double mdbeamx = h - beamdb - cvY2 - (h - Ht - beamdb - cvY1 - cvY2) * 0.5;
                            Autodesk.AutoCAD.Geometry.Point3d rdp1 = new Autodesk.AutoCAD.Geometry.Point3d(endB.X, endB.Y - mdbeamx + renHole * 0.5, 0);
                            Autodesk.AutoCAD.Geometry.Point3d rdp2 = new Autodesk.AutoCAD.Geometry.Point3d(endB.X, endB.Y - mdbeamx - renHole * 0.5, 0);
                            block.AddLine(rdp1, rdp1 + (-pp) * Autodesk.AutoCAD.Geometry.Vector3d.XAxis * hl1, CommonLayer.gz2layer);
                            block.AddLine(rdp2, rdp2 + (-pp) * Autodesk.AutoCAD.Geometry.Vector3d.XAxis * hl1, CommonLayer.gz2layer);
                        }
                        if (isSegment)
                        {
                            // Cut lines at the distSeg lengths walk from the interior support into
                            // the outer span, each as deep as GetBeamH there. InitData(2) with dd
                            // 30000 gives cuts at 25000, 20000, 16000, 12000 and 8500; the first
                            // is 2680.625 deep.
                            double segPos = dd;
                            for (int j1 = 0; j1 < this.distSeg.Count; j1++)
                            {
                                segPos = segPos - pp * distSeg[j1];
                                double ha = this.GetBeamH(segPos);
                                block.AddLine(new Autodesk.AutoCAD.Geometry.Point3d(segPos, 0, 0), new Autodesk.AutoCAD.Geometry.Point3d(segPos, -ha, 0), CommonLayer.gz1layer);
                            }
                            Autodesk.AutoCAD.Geometry.Point3d dimStart1 = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X, dim1A.Y + block.style.DimFirstLayer, 0);
                            Autodesk.AutoCAD.Geometry.Point3d dimStart2 = new Autodesk.AutoCAD.Geometry.Point3d(endB.X, endB.Y + block.style.DimFirstLayer, 0);
                            block.AddDimContinueHori(dimStart1, pp * 1.5 * block.style.DimFirstLayer, pp * x2, pp * x3);
                            block.AddDimContinue(dimStart2, (-pp) * Autodesk.AutoCAD.Geometry.Vector3d.XAxis, this.distSeg.ToArray(), -pp * 1.5 * block.style.DimFirstLayer);
                        }
                        Autodesk.AutoCAD.Geometry.Point3d dim2X1 = new Autodesk.AutoCAD.Geometry.Point3d(endA.X, endA.Y + block.style.DimFirstLayer, 0);
                        // Dimensions: m_Si or m_Sj and x along the top; along the bottom hl, fl
                        // (x2 - hl), x3, DownCurveL and DownCurveX, which add up to x again.
                        block.AddDimContinueHori(dim2X1, pp * block.style.DimThirdLayer, pp * si, pp * x);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X2 = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X, dim1A.Y - Hmax - block.style.DimFirstLayer, 0);
                        block.AddDimContinueHori(dim2X2, -pp * block.style.DimSecondLayer, pp * hl, pp * (x2 - hl), pp * x3, pp * DownCurveL, pp * DownCurveX);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X2Text1 = new Autodesk.AutoCAD.Geometry.Point3d(dd - pp * DownCurveX - pp * DownCurveL * 0.5, dim2X2.Y - block.style.DimSecondLayer - block.style.RealTextHeigth, 0);
                        // The formula text shows Y0, X0 and DownCurvePow; with the defaults the
                        // formula reads Y=1000/(20000^2)*(X^2).
                        block.AddText(dim2X2Text1, string.Format("梁底按抛物线Y={0}/({1}^{2})*(X^{2})", Y0, X0, DownCurvePow), true);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X4 = new Autodesk.AutoCAD.Geometry.Point3d(endB.X, endB.Y - Hmax - block.style.DimOffset, 0);
                        block.AddDimContinueHori(dim2X4, pp * block.style.DimFirstLayer, -pp * hl1);
                        Autodesk.AutoCAD.Geometry.Point3d dimHx1 = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X - pp * block.style.DimFirstLayer, dim1A.Y - Hmin, 0);
                        block.AddDimContinueVertiDU(dimHx1, pp * block.style.DimFirstLayer, beamdb1, Hmin - (Ht + beamdb1), Ht);
                        block.AddDimContinueVertiDU(dimHx1, pp * block.style.DimThirdLayer, Hmin);
                        // Outer piers are numbered 1 and SpanCount + 1; inner spans label their
                        // own left pier n + 1, and the last inner span also its right one, so with
                        // three spans piers 1 to 4 are each labelled once.
                        block.AddMileStone(dim2X1, dim2X1 + 5 * block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, string.Format("桥墩#{0}", (n == 0) ? 1 : SpanCount + 1));
                        block.AddTextDim(dim2X1 + block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, "伸缩缝中心线", (n == 0) ? 2 : 1);
                        // The support line sits ZLtoBeam inward from dim1A at both outer ends.
                        Autodesk.AutoCAD.Geometry.Point3d ptSupport = new Autodesk.AutoCAD.Geometry.Point3d(dim1A.X + pp * ZLtoBeam, dim1A.Y - Hmin, 0);
                        block.AddLine(ptSupport + block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptSupport - block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.cenlayer);
                        block.AddTextDim(ptSupport - 0.5 * block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, "支座中心线", (n == 0) ? 4 : 3);
                        block.AddDimContinueHori(ptSupport, -pp * block.style.DimFirstLayer, -pp * ZLtoBeam);
                    }
                    else
                    {
                        // Inner span: both supports get curves from one GetDownCurves call with
                        // the left-end m_abt and vertices about 200 apart. pl1 to pl3 start at the
                        // left support; pl4 to pl6 are placed at the right support and mirrored
                        // about it so they run back into the span.
                        Autodesk.AutoCAD.Geometry.Point3d spanStart = new Autodesk.AutoCAD.Geometry.Point3d(nlKx[n], 0, 0);
                        Autodesk.AutoCAD.Geometry.Point3d spanEnd = new Autodesk.AutoCAD.Geometry.Point3d(nlKx[n + 1], 0, 0);
                        block.AddLine(spanStart, spanEnd, CommonLayer.gz1layer);
                        System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Polyline> plMid = GetDownCurves(m_abt[n * 2], Hdbmin, cvY2, 200);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plMid[0]);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plMid[1]);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl3 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plMid[2]);
                        pl1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(nlKx[n] + DownCurveX, -Hmax, 0)));
                        pl2.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(nlKx[n] + DownCurveX, -Hmax, 0)));
                        pl3.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(nlKx[n] + DownCurveX, -Hmax, 0)));
                        pl1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl1);
                        pl2 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl2);
                        pl3 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl3);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl4 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plMid[0]);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl5 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plMid[1]);
                        Autodesk.AutoCAD.DatabaseServices.Polyline pl6 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plMid[2]);
                        pl4.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(nlKx[n + 1] + DownCurveX, -Hmax, 0)));
                        pl5.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(nlKx[n + 1] + DownCurveX, -Hmax, 0)));
                        pl6.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(nlKx[n + 1] + DownCurveX, -Hmax, 0)));
                        Autodesk.AutoCAD.Geometry.Line3d line = new Autodesk.AutoCAD.Geometry.Line3d(new Autodesk.AutoCAD.Geometry.Point3d(nlKx[n + 1], 0, 0), new Autodesk.AutoCAD.Geometry.Point3d(nlKx[n + 1], 100, 0));
                        pl4.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(line));
                        pl5.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(line));
                        pl6.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(line));
                        pl4 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl4);
                        pl5 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl5);
                        pl6 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pl6);
                        block.AddPolyline(pl1, CommonLayer.gz1layer);
                        block.AddPolyline(pl2, CommonLayer.gz1layer);
                        block.AddPolyline(pl3, CommonLayer.gz1layer);
                        block.AddPolyline(pl4, CommonLayer.gz1layer);
                        block.AddPolyline(pl5, CommonLayer.gz1layer);
                        block.AddPolyline(pl6, CommonLayer.gz1layer);
                        // Flat bottom runs of DownCurveX at Hmax next to both supports.
                        block.AddLine(new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X, spanStart.Y - Hmax, 0), new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X + DownCurveX, spanStart.Y - Hmax, 0), CommonLayer.gz1layer);
                        block.AddLine(new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X, spanEnd.Y - Hmax, 0), new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X - DownCurveX, spanEnd.Y - Hmax, 0), CommonLayer.gz1layer);
                        Autodesk.AutoCAD.Geometry.Point3d PtMidYMin1 = AcadAssist.GetPoint3dAtCurveX(pl1, spanStart.X + (DownCurveX + LdbChange));
                        Autodesk.AutoCAD.Geometry.Point3d PtMidYMin2 = AcadAssist.GetPoint3dAtCurveX(pl4, spanEnd.X - (DownCurveX + LdbChange));
                        block.AddCircle(PtMidYMin1, 50, CommonLayer.gz2layer);
                        block.AddCircle(PtMidYMin2, 50, CommonLayer.gz2layer);
                        double hlLeft = m_HL[n * 2];
                        double hlRight = m_HL[n * 2 + 1];
                        double beamdbLeft = m_abt[n * 2];
                        double beamdbRight = m_abt[n * 2 + 1];
                        System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> ptList1 = new System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d>();
                        CalveFen.Array2.SetArray(ptList1, 4);
                        // Inner outlines hlLeft and hlRight in from the supports: a chamfer of
                        // width cvXm1 and height cvY1 at the top, a vertical down to cvYm1 above
                        // the support value, and the end of the second curve as the last point;
                        // two long lines then join the two tops across the span.
                        ptList1[0] = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X + hlLeft + cvXm1, spanStart.Y - Ht, 0);
                        ptList1[1] = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X + hlLeft, spanStart.Y - Ht - cvY1, 0);
                        ptList1[2] = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X + hlLeft, spanStart.Y - Hmax + beamdbLeft + cvYm1, 0);
                        ptList1[3] = pl2.EndPoint;
                        block.AddLine(ptList1[2], pl2.EndPoint, CommonLayer.gz1layer);
                        block.AddLine(ptList1[0], ptList1[1], CommonLayer.gz1layer);
                        block.AddLine(ptList1[1], ptList1[2], CommonLayer.gz1layer);
                        block.AddLine(ptList1[2], ptList1[3], CommonLayer.gz1layer);
                        block.AddLine(ptList1[0], ptList1[3], CommonLayer.gz1layer);
                        block.AddLine(pl3.EndPoint, ptList1[2], CommonLayer.gz1layer);
                        System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d> ptList2 = new System.Collections.Generic.List<Autodesk.AutoCAD.Geometry.Point3d>();
                        CalveFen.Array2.SetArray(ptList2, 4);
                        ptList2[0] = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X - hlRight - cvXm1, spanEnd.Y - Ht, 0);
                        ptList2[1] = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X - hlRight, spanEnd.Y - Ht - cvY1, 0);
                        ptList2[2] = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X - hlRight, spanEnd.Y - Hmax + beamdbRight + cvYm1, 0);
                        ptList2[3] = pl5.EndPoint;
                        block.AddLine(ptList2[2], pl6.EndPoint, CommonLayer.gz1layer);
                        block.AddLine(ptList2[0], ptList2[1], CommonLayer.gz1layer);
                        block.AddLine(ptList2[1], ptList2[2], CommonLayer.gz1layer);
                        block.AddLine(ptList2[2], ptList2[3], CommonLayer.gz1layer);
                        block.AddLine(ptList2[0], ptList2[3], CommonLayer.gz1layer);
                        block.AddLine(pl6.EndPoint, ptList2[2], CommonLayer.gz1layer);
                        block.AddLine(ptList1[0], ptList2[0], CommonLayer.gz1layer);
                        block.AddLine(ptList1[1], ptList2[1], CommonLayer.gz1layer);
                        // The flat middle between DownCurveX + DownCurveL from each support is
                        // drawn straight: the bottom at -Hmin and inner lines Hdbmin and Hdbmin +
                        // cvY2 above it.
                        Autodesk.AutoCAD.Geometry.Point3d ptbbStart = spanStart + (DownCurveX + DownCurveL) * Autodesk.AutoCAD.Geometry.Vector3d.XAxis;
                        Autodesk.AutoCAD.Geometry.Point3d ptbbEnd = spanEnd - (DownCurveX + DownCurveL) * Autodesk.AutoCAD.Geometry.Vector3d.XAxis;
                        block.AddLine(ptbbStart, ptbbStart - Hmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        block.AddLine(ptbbEnd, ptbbEnd - Hmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        block.AddLine(ptbbStart - Hmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptbbEnd - Hmin * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        block.AddLine(ptbbStart - (Hmin - Hdbmin) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptbbEnd - (Hmin - Hdbmin) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        block.AddLine(ptbbStart - (Hmin - Hdbmin - cvY2) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, ptbbEnd - (Hmin - Hdbmin - cvY2) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, CommonLayer.gz1layer);
                        // Cuts walk inward from both supports by the same lengths; the inner-span
                        // profile of GetBeamH is symmetric about mid-span, so the height found at
                        // the left cut serves the mirrored right cut. The chain is distSeg, the
                        // middle rest, then distSeg reversed: 5000, 5000, 4000, 4000, 3500, 7000,
                        // 3500, 4000, 4000, 5000, 5000 for the 50000 span of InitData(2).
                        if (isSegment)
                        {
                            double segMaxLeft = spanStart.X;
                            double segMaxRight = spanEnd.X;
                            for (int j1 = 0; j1 < this.distSeg.Count; j1++)
                            {
                                segMaxLeft = segMaxLeft + distSeg[j1];
                                segMaxRight = segMaxRight - distSeg[j1];
                                double ha = this.GetBeamH(segMaxLeft);
                                block.AddLine(new Autodesk.AutoCAD.Geometry.Point3d(segMaxLeft, 0, 0), new Autodesk.AutoCAD.Geometry.Point3d(segMaxLeft, -ha, 0), CommonLayer.gz1layer);
                                block.AddLine(new Autodesk.AutoCAD.Geometry.Point3d(segMaxRight, 0, 0), new Autodesk.AutoCAD.Geometry.Point3d(segMaxRight, -ha, 0), CommonLayer.gz1layer);
                            }
                            Autodesk.AutoCAD.Geometry.Point3d dimStart1 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X, spanStart.Y + block.style.DimFirstLayer, 0);
                            double mid = this.m_LK[n] - CalveFen.Math2.sum(this.distSeg) * 2;
                            System.Collections.Generic.List<double> distList1 = new System.Collections.Generic.List<double>(this.distSeg);
                            distList1.Reverse();
                            System.Collections.Generic.List<double> distList2 = new System.Collections.Generic.List<double>();
                            distList2.AddRange(this.distSeg);
                            distList2.Add(mid);
                            distList2.AddRange(distList1);
                            block.AddDimContinueHori(dimStart1, 1.5 * block.style.DimFirstLayer, distList2.ToArray());
                        }
                        // Hole pairs beside both curve sets, placed as in the outer spans: one
                        // unit past the farther of the two end vertices, then xskD further from
                        // the support.
                        Autodesk.AutoCAD.Geometry.Point3d plpt = pl1.GetPoint3dAt(pl1.NumberOfVertices - 2);
                        Autodesk.AutoCAD.Geometry.Point3d plpt2 = pl2.GetPoint3dAt(pl2.NumberOfVertices - 1);
                        double pY = System.Math.Max(plpt.X, plpt2.X) + 1;
                        Autodesk.AutoCAD.Geometry.Point3d ptR = AcadAssist.GetPoint3dAtCurveX(pl1, pY);
                        Autodesk.AutoCAD.Geometry.Point3d ptRR = AcadAssist.GetPoint3dAtCurveX(pl2, pY);
                        Autodesk.AutoCAD.Geometry.Point3d ptR1 = AcadAssist.GetPoint3dAtCurveX(pl1, ptR.X + this.xskD);
                        Autodesk.AutoCAD.Geometry.Point3d ptR2 = AcadAssist.GetPoint3dAtCurveX(pl2, ptR.X + this.xskD);
                        block.AddLine(ptR, ptRR, CommonLayer.gz2layer);
                        block.AddLine(ptR1, ptR2, CommonLayer.gz2layer);
                        Autodesk.AutoCAD.Geometry.Point3d p3dd1 = pl4.GetPoint3dAt(pl4.NumberOfVertices - 2);
                        Autodesk.AutoCAD.Geometry.Point3d p3dd2 = pl5.GetPoint3dAt(pl5.NumberOfVertices - 1);
                        double p3d = System.Math.Min(p3dd1.X, p3dd2.X) - 1;
                        Autodesk.AutoCAD.Geometry.Point3d ptL = AcadAssist.GetPoint3dAtCurveX(pl4, p3d);
                        Autodesk.AutoCAD.Geometry.Point3d ptLL = AcadAssist.GetPoint3dAtCurveX(pl5, p3d);
                        Autodesk.AutoCAD.Geometry.Point3d ptL1 = AcadAssist.GetPoint3dAtCurveX(pl4, ptL.X - this.xskD);
                        Autodesk.AutoCAD.Geometry.Point3d ptL2 = AcadAssist.GetPoint3dAtCurveX(pl5, ptL.X - this.xskD);
                        block.AddLine(ptL, ptLL, CommonLayer.gz2layer);
                        block.AddLine(ptL1, ptL2, CommonLayer.gz2layer);
                        if (this.renHole != 0)
                        {
                            // Same centring as in the outer spans, with Hmax as the height and
                            // each support's own m_abt.
                            double mdbeamx = Hmax - beamdbLeft - cvY2 - (Hmax - Ht - beamdbLeft - cvY1 - cvY2) * 0.5;
                            Autodesk.AutoCAD.Geometry.Point3d rdp1 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X, spanStart.Y - mdbeamx + renHole * 0.5, 0);
                            Autodesk.AutoCAD.Geometry.Point3d rdp2 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X, spanStart.Y - mdbeamx - renHole * 0.5, 0);
                            block.AddLine(rdp1, rdp1 + Autodesk.AutoCAD.Geometry.Vector3d.XAxis * hlLeft, CommonLayer.gz2layer);
                            block.AddLine(rdp2, rdp2 + Autodesk.AutoCAD.Geometry.Vector3d.XAxis * hlLeft, CommonLayer.gz2layer);
                            double mdbeamxEnd = Hmax - beamdbRight - cvY2 - (Hmax - Ht - beamdbRight - cvY1 - cvY2) * 0.5;
                            Autodesk.AutoCAD.Geometry.Point3d lstp1 = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X, spanEnd.Y - mdbeamxEnd + renHole * 0.5, 0);
                            Autodesk.AutoCAD.Geometry.Point3d lstp2 = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X, spanEnd.Y - mdbeamxEnd - renHole * 0.5, 0);
                            block.AddLine(lstp1, lstp1 - Autodesk.AutoCAD.Geometry.Vector3d.XAxis * hlRight, CommonLayer.gz2layer);
                            block.AddLine(lstp2, lstp2 - Autodesk.AutoCAD.Geometry.Vector3d.XAxis * hlRight, CommonLayer.gz2layer);
                            block.AddTextDim(rdp2 + Autodesk.AutoCAD.Geometry.Vector3d.XAxis * (hlLeft - 100), "人孔", 4);
                            block.AddTextDim(lstp2 - Autodesk.AutoCAD.Geometry.Vector3d.XAxis * (hlRight - 100), "人孔", 3);
                        }
                        Autodesk.AutoCAD.Geometry.Point3d dim2X1 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X, spanStart.Y + block.style.DimFirstLayer, 0);
                        block.AddDimContinueHori(dim2X1, block.style.DimThirdLayer, m_LK[n]);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X2 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X, spanStart.Y - Hmax - block.style.DimFirstLayer, 0);
                        double dimX2 = m_LK[n] - DownCurveX * 2 - DownCurveL * 2;
                        block.AddDimContinueHori(dim2X2, -block.style.DimSecondLayer, DownCurveX, DownCurveL, dimX2, DownCurveL, DownCurveX);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X2Text1 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X + DownCurveX + DownCurveL * 0.5, dim2X2.Y - block.style.DimSecondLayer - block.style.RealTextHeigth, 0);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X2Text2 = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X - DownCurveX - DownCurveL * 0.5, dim2X2.Y - block.style.DimSecondLayer - block.style.RealTextHeigth, 0);
                        block.AddText(dim2X2Text1, string.Format("梁底按抛物线Y={0}/({1}^{2})*(X^{2})", Y0, X0, DownCurvePow), true);
                        block.AddText(dim2X2Text2, string.Format("梁底按抛物线Y={0}/({1}^{2})*(X^{2})", Y0, X0, DownCurvePow), true);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X3 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X, spanStart.Y - Hmax - block.style.DimOffset, 0);
                        Autodesk.AutoCAD.Geometry.Point3d dim2X4 = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X, spanEnd.Y - Hmax - block.style.DimOffset, 0);
                        block.AddDimContinueHori(dim2X3, -block.style.DimFirstLayer, hlLeft);
                        block.AddDimContinueHori(dim2X4, block.style.DimFirstLayer, -hlRight);
                        Autodesk.AutoCAD.Geometry.Point3d dimHx1 = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X - hlLeft, -Hmax, 0);
                        // Height split hlLeft before the left support: m_abt + cvYm1, the rest and
                        // Ht, plus Hmax overall; the last inner span repeats this at its right
                        // support.
                        block.AddDimContinueVertiDU(dimHx1, -block.style.DimFirstLayer, m_abt[n * 2] + cvYm1, Hmax - (Ht + m_abt[n * 2] + cvYm1), Ht);
                        block.AddDimContinueVertiDU(dimHx1, -block.style.DimSecondLayer, Hmax);
                        if (n == SpanCount - 2)
                        {
                            Autodesk.AutoCAD.Geometry.Point3d dimHx2 = new Autodesk.AutoCAD.Geometry.Point3d(spanEnd.X - hlRight, -Hmax, 0);
                            block.AddDimContinueVertiDU(dimHx2, -block.style.DimFirstLayer, m_abt[n * 2 + 1] + cvYm1, Hmax - (Ht + m_abt[n * 2 + 1] + cvYm1), Ht);
                            block.AddDimContinueVertiDU(dimHx2, -block.style.DimSecondLayer, Hmax);
                        }
                        // Mid-span split into Hdbmin, the rest and Ht, summing to Hmin.
                        Autodesk.AutoCAD.Geometry.Point3d dimHxb = new Autodesk.AutoCAD.Geometry.Point3d(spanStart.X + m_LK[n] * 0.5 + block.style.DimFirstLayer, -Hmin, 0);
                        block.AddDimContinueVertiDU(dimHxb, -block.style.DimFirstLayer, Hdbmin, Hmin - (Ht + Hdbmin), Ht);
                        block.AddDimContinueVertiDU(dimHxb, -block.style.DimThirdLayer, Hmin);
                        Autodesk.AutoCAD.Geometry.Point3d dimSx1 = spanStart + 5 * block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis;
                        Autodesk.AutoCAD.Geometry.Point3d dimSx2 = spanStart - (Hmax + 4 * block.style.DimFirstLayer) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis;
                        block.AddLine(dimSx1, dimSx2, CommonLayer.cenlayer);
                        block.AddMileStone(spanStart, dim2X1 + 5 * block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, string.Format("桥墩{0}", n + 1));
                        if (n == SpanCount - 2)
                        {
                            Autodesk.AutoCAD.Geometry.Point3d dimSx3 = spanEnd + 5 * block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis;
                            Autodesk.AutoCAD.Geometry.Point3d dimSx4 = spanEnd - (Hmin + 4 * block.style.DimFirstLayer) * Autodesk.AutoCAD.Geometry.Vector3d.YAxis;
                            block.AddLine(dimSx3, dimSx4, CommonLayer.cenlayer);
                            block.AddMileStone(spanEnd, spanEnd + 6 * block.style.DimFirstLayer * Autodesk.AutoCAD.Geometry.Vector3d.YAxis, string.Format("桥墩{0}", n + 2));
                        }
                    }
                }
                // RemoveDimLayer is called and the remaining annotation is skipped.
                if (IsDrawStruct)
                {
                    block.RemoveDimLayer();
                    return;
                }
                double temp = 0;
                // Same circle row as in DrawZX, except that the label sits a fixed 2000 to the
                // right instead of tqkDist.
                for (int i = 0; i < SpanCount; i++)
                {
                    double length = m_LK[i] - m_HL[i * 2] - m_HL[i * 2 + 1] - 1000;
                    int n = System.Convert.ToInt32(System.Math.Floor(length / tqkDist));
                    double pos = temp + m_HL[i] + 500 + (length - n * tqkDist) * 0.5;
                    for (int j = 0; j <= n; j++)
                    {
                        Autodesk.AutoCAD.Geometry.Point3d p1 = new Autodesk.AutoCAD.Geometry.Point3d(pos + j * this.tqkDist, -this.tqY, 0);
                        block.AddCircle(p1, this.tqD, CommonLayer.gz3layer);
                        if (j == System.Convert.ToInt32(n / 4))
                        {
                            Autodesk.AutoCAD.Geometry.Point3d p2 = new Autodesk.AutoCAD.Geometry.Point3d(pos + j * this.tqkDist, -this.tqY, 0);
                            block.AddDimContinueVertiDU(p2, -6 * block.style.BlockScale, this.tqY);
                            block.AddTextDim(new Autodesk.AutoCAD.Geometry.Point3d(pos + 2000 + j * this.tqkDist, -this.tqY, 0), "%%c" + this.tqD.ToString() + "通气孔", 4);
                        }
                    }
                    temp += m_LK[i];
                }
                Autodesk.AutoCAD.Geometry.Point3d dimStartSection = new Autodesk.AutoCAD.Geometry.Point3d(nsumL * 0.5, 8 * block.style.DimFirstLayer, 0);
                Autodesk.AutoCAD.Geometry.Point3d dimEndSection = new Autodesk.AutoCAD.Geometry.Point3d(nsumL * 0.5, -(Hmin + 8 * block.style.DimFirstLayer), 0);
                block.AddLine(dimStartSection, dimEndSection, CommonLayer.cenlayer);
                block.AddTextDim(new Autodesk.AutoCAD.Geometry.Point3d(dimStartSection.X, dimStartSection.Y - block.style.DimFirstLayer, 0), "跨径中心线", 1);
                double templocation = 0;
                System.Collections.Generic.List<double> dragPtList = new System.Collections.Generic.List<double>();
                // With segments, section marks follow the cuts through the first span and on to
                // the middle of the second: cumulative sums of FirstLduanbu, FirstLhelong, distSeg
                // reversed, distSeg and half of MidLhelong. InitData(2) gives 5000, 8460, 11960,
                // 15960, 19960, 24960, 29960, 34960, 39960, 43960, 47960, 51460, 54960.
                if (this.isSegment)
                {
                    System.Collections.Generic.List<double> cutList1 = new System.Collections.Generic.List<double>(this.distSeg);
                    System.Collections.Generic.List<double> cutList2 = new System.Collections.Generic.List<double>();
                    double d = this.DownCurveL;
                    double H0 = Hmax - Hmin;
                    double AA = H0 / d / d;
                    double cut = 0;
                    double h;
                    for (int i = 0; i < cutList1.Count; i++)
                    {
                        cut += cutList1[i];
                        h = -Hmin - AA * cut * cut;
                        cutList2.Add(-h);
                    }
                    System.Collections.Generic.List<double> cutList = new System.Collections.Generic.List<double>(cutList1);
                    cutList.Reverse();
                    System.Collections.Generic.List<double> cutList1_2 = new System.Collections.Generic.List<double>();
                    // 第一段梁长
                    cutList1_2.Add(this.FirstLduanbu);
                    // 第一段桥墩至最后一段断面
                    cutList1_2.Add(this.FirstLhelong);
                    // 第一段桥墩至变截面段判断位置
                    cutList1_2.AddRange(cutList);
                    // 剩余段长
                    cutList1_2.AddRange(cutList1);
                    cutList1_2.Add(this.MidLhelong * 0.5);
                    double temp2 = 0;
                    for (int i = 0; i < cutList1_2.Count; i++)
                    {
                        temp2 += cutList1_2[i];
                        dragPtList.Add(temp2);
                    }
                }
                else
                {
                    // Without segments the marks start as in DrawZX; Draw only calls this method
                    // with isHChanged set, so the second and second-last marks move to the middle
                    // of the outer flat stretches, 6730 and 103270 for InitData(1).
                    dragPtList.Add(100);
                    for (int i = 0; i < this.m_LK.Length; i++)
                    {
                        dragPtList.Add(templocation + this.m_LK[i] / 2);
                        dragPtList.Add(templocation + this.m_LK[i]);
                        templocation += this.m_LK[i];
                    }
                    dragPtList[dragPtList.Count - 1] = dragPtList[dragPtList.Count - 1] - 100;
                    bool delSide = false;
                    if (delSide)
                    {
                        double templocation2 = dragPtList[0];
                        double templocation3 = dragPtList[2];
                        double templocation4 = dragPtList[3];
                        dragPtList.Clear();
                        dragPtList.Add(templocation2);
                        dragPtList.Add(templocation3);
                        dragPtList.Add(templocation4);
                    }
                    if (this.isHChanged && dragPtList.Count > 2)
                    {
                        dragPtList[1] = this.FirstLduanbu + this.FirstLhelong * 0.5;
                        dragPtList[dragPtList.Count - 2] = CalveFen.Math2.sum(this.m_LK) - this.LastLduanbu - this.LastLhelong * 0.5;
                    }
                }
                // GetBeamH is evaluated at every mark, so each mark position has to lie on the
                // beam or GetSpan throws.
                for (int i = 0; i < dragPtList.Count; i++)
                {
                    double position = dragPtList[i];
                    double endHa = this.GetBeamH(position);
                    Autodesk.AutoCAD.Geometry.Point3d start = new Autodesk.AutoCAD.Geometry.Point3d(dragPtList[i], -Hmax - 22 * block.style.BlockScale, 0);
                    Autodesk.AutoCAD.Geometry.Point3d end = new Autodesk.AutoCAD.Geometry.Point3d(dragPtList[i], 33 * block.style.BlockScale, 0);
                    block.AddSectionLine(start, true, (i + 1).ToString());
                    block.AddSectionLine(end, true, (i + 1).ToString());
                }
                block.AddTitle(new Autodesk.AutoCAD.Geometry.Point3d(nsumL * 0.5, -Hmax - 7 * block.style.DimFirstLayer, 0), "立  面");
                if (this.IsDrawStruct)
                {
                    block.RemoveDimLayer();
                }
            }
            /// <summary>
            /// Constant height goes to DrawZX and varying height to DrawZXChange; both add their
            /// entities to the given block.
            /// </summary>
            public override void Draw(DatabaseToAcad block)
            {
                if (!(this.isHChanged))
                {
                    this.DrawZX(block);
                }
                else
                {
                    this.DrawZXChange(block);
                }
            }
            /// <summary>
            /// Assembles the whole beam bottom as one polyline from the bottom curve of
            /// GetDownCurves: a piece for the first span, one for the last, and for each inner span
            /// a curve from each support joined across the flat middle. Each piece is built with
            /// its support end at the local origin, placed along x, and all are merged by
            /// CombineToPolyline.
            /// </summary>
            private Autodesk.AutoCAD.DatabaseServices.Polyline GetDownCurveChangeH()
            {
                System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Curve> curveList = new System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Curve>();
                ContinueBeamLM zhx = this;
                System.Collections.Generic.List<double> nlKx = new System.Collections.Generic.List<double>(zhx.GetLKx());
                // Only the first of the three returned curves, the beam bottom, is taken from
                // GetDownCurves here.
                System.Collections.Generic.List<Autodesk.AutoCAD.DatabaseServices.Polyline> pls = zhx.GetDownCurves(zhx.m_abt[1], zhx.m_bt, zhx.cvY2, 500);
                Autodesk.AutoCAD.DatabaseServices.Polyline pls1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pls[0]);
                // After reversing, shifting, mirroring and moving by m_LK[0], the first-span piece
                // runs from the support at x = m_LK[0] to x = 0: the flat run, the curve, then a
                // flat stretch of segACalcL = m_LK[0] - DownCurveL - DownCurveX at height Y0. With
                // InitData(1), segACalcL is 8500 and the piece covers 1500 + 20000 + 8500 = 30000.
                double segACalcL = zhx.m_LK[0] - zhx.DownCurveL - zhx.DownCurveX;
                Autodesk.AutoCAD.Geometry.Point3d ptDown1 = pls1.StartPoint;
                Autodesk.AutoCAD.Geometry.Point2d ptS1 = new Autodesk.AutoCAD.Geometry.Point2d(ptDown1.X + segACalcL, pls1.StartPoint.Y);
                pls1.AddVertexAt(0, ptS1, 0, 0, 0);
                pls1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.ReversePolyline(pls1);
                Autodesk.AutoCAD.Geometry.Point3d sp1 = pls1.StartPoint;
                pls1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(-sp1.GetAsVector()));
                pls1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(new Autodesk.AutoCAD.Geometry.Line3d(new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0), new Autodesk.AutoCAD.Geometry.Point3d(0, 1000, 0))));
                pls1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pls1);
                pls1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(zhx.m_LK[0], 0, 0)));
                pls1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pls1);
                // Reversed when needed so it runs left to right.
                if (pls1.StartPoint.X > pls1.EndPoint.X)
                {
                    pls1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.ReversePolyline(pls1);
                }
                curveList.Add(pls1);


                {
                    // The last-span piece is built the same way but not mirrored; it is shifted to
                    // start at the last interior support, sumL - m_LK[last], and extends rightward
                    // to the beam end.
                    double endRightLength = zhx.m_LK[zhx.m_LK.Length - 1];
                    Autodesk.AutoCAD.DatabaseServices.Polyline plsright1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pls[0]);
                    double segBCalcL = endRightLength - zhx.DownCurveL - zhx.DownCurveX;
                    Autodesk.AutoCAD.Geometry.Point3d ptDownRIght = plsright1.StartPoint;
                    Autodesk.AutoCAD.Geometry.Point2d ptSB1 = new Autodesk.AutoCAD.Geometry.Point2d(ptDownRIght.X + segBCalcL, plsright1.StartPoint.Y);
                    plsright1.AddVertexAt(0, ptSB1, 0, 0, 0);
                    plsright1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.ReversePolyline(plsright1);
                    Autodesk.AutoCAD.Geometry.Point3d spright1 = plsright1.StartPoint;
                    plsright1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(-spright1.GetAsVector()));
                    plsright1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(zhx.sumL - endRightLength, 0, 0)));
                    // 至此最左右两侧的曲线绘制完毕
                    curveList.Add(plsright1);
                    // 开始绘制中间曲线样本段
                    for (int i = 1; i < nlKx.Count - 2; i++)
                    {
                        // Each inner span takes two copies: one starting at its left support, the
                        // other mirrored and shifted by the span length so it ends at the right
                        // support. The second copy's vertices and bulges are appended to the
                        // first, so a straight segment at height Y0 bridges the flat middle, from
                        // 21500 to 28500 in a 50000 span.
                        double midL = nlKx[i + 1] - nlKx[i];
                        Autodesk.AutoCAD.DatabaseServices.Polyline plmid = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pls[0]);
                        Autodesk.AutoCAD.DatabaseServices.Polyline plmid1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(pls[0]);
                        plmid = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.ReversePolyline(plmid);
                        plmid1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.ReversePolyline(plmid1);
                        Autodesk.AutoCAD.Geometry.Point3d pmid = plmid.StartPoint;
                        Autodesk.AutoCAD.Geometry.Point3d pmid1 = plmid1.StartPoint;
                        plmid.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(-pmid.GetAsVector()));
                        plmid1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(-pmid1.GetAsVector()));
                        plmid1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Mirroring(new Autodesk.AutoCAD.Geometry.Line3d(new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0), new Autodesk.AutoCAD.Geometry.Point3d(0, 1000, 0))));
                        plmid1.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(midL, 0, 0)));
                        plmid1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plmid1);
                        if (plmid1.StartPoint.X > plmid1.EndPoint.X)
                        {
                            plmid1 = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.ReversePolyline(plmid1);
                        }
                        for (int j = 0; j < plmid1.NumberOfVertices; j++)
                        {
                            Autodesk.AutoCAD.Geometry.Point3d po = plmid1.GetPoint3dAt(j);
                            plmid.AddVertexAt(plmid.NumberOfVertices, new Autodesk.AutoCAD.Geometry.Point2d(po.X, po.Y), plmid1.GetBulgeAt(j), 0, 0);
                        }
                        plmid.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(nlKx[i], 0, 0)));
                        plmid = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plmid);
                        curveList.Add(plmid);
                    }
                    Autodesk.AutoCAD.DatabaseServices.Polyline plRet = AcadAssist.CombineToPolyline(curveList);
                    // Pieces were built with supports at y = 0 and flat parts at Y0; moving down
                    // by Hmax puts supports at -Hmax and the flat parts at -Hmin, matching
                    // GetBeamH.
                    plRet.TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d.Displacement(new Autodesk.AutoCAD.Geometry.Vector3d(0, -Hmax, 0)));
                    plRet = (Autodesk.AutoCAD.DatabaseServices.Polyline)AcadAssist.CloneCurve(plRet);
                    return plRet;
                }
            }
        }
    }
