/*
 * Provides material lookup tables for bridge section calculations. Concreate maps a concrete grade
 * name to strengths, modulus and grade-dependent coefficients. SteelBar maps a bar name and
 * diameter to strengths, modulus, outer diameter and areas, and PreSteel holds strand strengths
 * and areas. Every Concreate and SteelBar switch property matches the exact name string given to
 * the constructor, so a wrong name is accepted when the object is built and throws only when such
 * a property is read. Concreate.BiaoHao turns the name into a grade number that drives the ecu and
 * get_belta interpolation and the hnt_JiXian table, which pairs a Concreate with a SteelBar name.
 */
using System;

namespace BridgeCal
{
    /// <summary>
    ///混凝土材料参数
    /// </summary>
    public class Concreate
    {
        #region 构造函数及属性

        /// <summary>
        /// Lists every name that the switch properties below accept; each of them has a case in
        /// fcd, ftk, ftd and E. The 标准 entries have their own table values but get the same grade
        /// number as their base grade from BiaoHao.
        /// </summary>
        public static string[] name = { "C15", "C20", "C25", "C30", "C35", "C40", "C45", "C50", "C55", "C60", "C65", "C70", "C75", "C80", "C28", "C30标准", "C40标准" };

        /// <summary>
        /// Set only by the constructor and exposed read-only through Name, so an instance's grade
        /// never changes after construction.
        /// </summary>
        string m_name = "";

        /// <summary>
        /// No validation happens here; an unknown or malformed name surfaces later as an exception
        /// from a switch property or from BiaoHao.
        /// </summary>
        public Concreate(string name)
        {
            this.m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }

        public double fcd
        {
            get
            {
                // The match is exact and case-sensitive, so "c30" or "C30 " falls to the default
                // branch and throws.
                switch (m_name)
                {
                    case "C15":
                        return 6.9;
                    case "C20":
                        return 9.2;
                    case "C25":
                        return 11.5;
                    case "C28":
                        return 12.88;
                    case "C30":
                        return 13.8;
                    case "C35":
                        return 16.1;
                    case "C40":
                        return 18.4;
                    case "C45":
                        return 20.5;
                    case "C50":
                        return 22.4;
                    case "C55":
                        return 24.4;
                    case "C60":
                        return 26.5;
                    case "C65":
                        return 28.5;
                    case "C70":
                        return 30.5;
                    case "C75":
                        return 32.4;
                    case "C80":
                        return 34.6;
                    case "C30标准":
                        return 20.1;
                    case "C40标准":
                        return 26.8;
                    default:
                        throw new Exception("混凝土材料数据错误");
                }
            }
        }

        public double ftk
        {
            get
            {
                switch (m_name)
                {
                    case "C15":
                        return 1.27;
                    case "C20":
                        return 1.54;
                    case "C25":
                        return 1.78;
                    case "C28":
                        return 1.918;
                    case "C30":
                        return 2.01;
                    case "C35":
                        return 2.2;
                    case "C40":
                        return 2.4;
                    case "C45":
                        return 2.51;
                    case "C50":
                        return 2.65;
                    case "C55":
                        return 2.74;
                    case "C60":
                        return 2.85;
                    case "C65":
                        return 2.93;
                    case "C70":
                        return 3.00;
                    case "C75":
                        return 3.05;
                    case "C80":
                        return 3.10;
                    case "C30标准":
                        return 2.01;
                    case "C40标准":
                        return 2.40;
                    default:
                        throw new Exception("混凝土材料数据错误");
                }
            }
        }

        public double ftd
        {
            get
            {
                switch (m_name)
                {
                    case "C15":
                        return 0.88;
                    case "C20":
                        return 1.06;
                    case "C25":
                        return 1.23;
                    case "C28":
                        return 1.326;
                    case "C30":
                        return 1.39;
                    case "C35":
                        return 1.52;
                    case "C40":
                        return 1.65;
                    case "C45":
                        return 1.74;
                    case "C50":
                        return 1.83;
                    case "C55":
                        return 1.89;
                    case "C60":
                        return 1.96;
                    case "C65":
                        return 2.02;
                    case "C70":
                        return 2.07;
                    case "C75":
                        return 2.10;
                    case "C80":
                        return 2.14;
                    case "C30标准":
                        return 2.01;
                    case "C40标准":
                        return 2.40;
                    default:
                        throw new Exception("混凝土材料数据错误");
                }
            }
        }

        /// <summary>
        /// Returns the same value as BiaoHao, so C40 and C40标准 both give 40 here.
        /// </summary>
        public int fcuk
        {
            get
            {
               return BiaoHao();
            }
        }
        /// <summary>
        /// Drops the first character, keeps at most the next two and parses them: "C30标准" → "30标准"
        /// → "30" → 30, and "C80" → "80" → 80. Each call parses the name again. A name whose
        /// remaining characters are not digits makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        public int BiaoHao()
        {
            string ss = m_name.Substring(1, m_name.Length - 1);
            if (ss.Length > 2)
            {
                ss = ss.Substring(0, 2);
            }
            return Convert.ToInt32(ss);
        }

        public  double ecu
        {
            get
            {
                int biaoHao = BiaoHao();
                // Constant up to grade 50 and from grade 80, linear in between: grade 60 gives
                // 0.0033 − 10/30 × 0.0003 = 0.0032. The 30.0 keeps the division in floating point;
                // an integer 30 would truncate 10/30 to 0 and return 0.0033.
                if (biaoHao <= 50)
                {
                    return 0.0033;
                }
                else if (biaoHao >= 80)
                {
                    return 0.0030;
                }
                else
                {
                    return 0.0033 - (biaoHao - 50) / 30.0 * (0.0033 - 0.003);
                }
               
            }
        }
        /// <summary>
        /// 受压区高度系数
        /// </summary>
        /// <returns></returns>
        public double get_belta()
        {

            // Same three-part scheme as ecu, built on the parsed grade number: grade 55 gives 0.8
            // − 5/30 × 0.06 = 0.79, and grade 70 gives 0.8 − 20/30 × 0.06 = 0.76.
            int biaoHao = BiaoHao();
            if (biaoHao <= 50)
            {
                return 0.8;
            }
            else if (biaoHao >= 80)
            {
                return 0.74;
            }
            else
            {
               return 0.8 - (biaoHao - 50) / 30.0 *(0.8  - 0.74 );
            }
      
        }

        public double E
        {
            get
            {
                // Exact-name lookup like fcd; the 标准 variants return the same moduli as C30 and
                // C40.
                switch (m_name)
                {
                    case "C15":
                        return 22000.0;
                    case "C20":
                        return 25500.0;
                    case "C25":
                        return 28000.0;
                    case "C28":
                        return 29200.0;
                    case "C30":
                        return 30000.0;
                    case "C35":
                        return 31500.0;
                    case "C40":
                        return 32500.0;
                    case "C45":
                        return 33500.0;
                    case "C50":
                        return 34500.0;
                    case "C55":
                        return 35500.0;
                    case "C60":
                        return 36000.0;
                    case "C65":
                        return 36500.0;
                    case "C70":
                        return 37000.0;
                    case "C75":
                        return 37500.0;
                    case "C80":
                        return 38000.0;
                    case "C30标准":
                        return 30000.0;
                    case "C40标准":
                        return 32500.0;
                    default:
                        throw new Exception("混凝土材料数据错误");
                }
            }
        }

        #endregion

        #region 方法

        #region 相对界限受压区高度
        /// <summary>
        /// The limit depends on the concrete grade number and on the bar name found by Contains.
        /// Because of Contains, "HRB335标准" matches HRB335, and KL400 shares the HRB400 limits.
        /// </summary>
        public static double hnt_JiXian(Concreate c, SteelBar s)
        {
            // Checks run in order and return on the first match. Grades up to 50 come first, then
            // the exact grades 55 or 60, then 65 or 70. Grades 75 and 80 match no branch. A bar
            // name containing none of R235, HRB335, HRB400 or KL400 also matches none, whatever
            // the grade.
            double K = 0.0;
            if (c.BiaoHao() <= 50 && s.Name.Contains("R235"))
            {
                K = 0.62;
                return K;
            }
            else if (c.BiaoHao() <= 50 && s.Name.Contains("HRB335"))
            {
                K = 0.56;
                return K;
            }
            else if (c.BiaoHao() <= 50 && (s.Name.Contains("HRB400") || s.Name.Contains("KL400")))
            {
                K = 0.53;
                return K;
            }
            else if (c.BiaoHao() == 55 || c.BiaoHao() == 60)
            {
                if (s.Name.Contains("R235"))
                {
                    K = 0.60;
                    return K;
                }


            }
            if (c.BiaoHao() == 55 || c.BiaoHao() == 60)
            {
                if (s.Name.Contains("HRB335"))
                {
                    K = 0.54;
                    return K;
                }
            }
            if (c.BiaoHao() == 55 || c.BiaoHao() == 60)
            {
                if (s.Name.Contains("HRB400") || s.Name.Contains("KL400"))
                {
                    K = 0.51;
                    return K;
                }
            }

            if (c.BiaoHao() == 65 || c.BiaoHao() == 70)
            {
                if (s.Name.Contains("R235"))
                {
                    K = 0.58;
                    return K;
                }
            }
            if (c.BiaoHao() == 65 || c.BiaoHao() == 70)
            {
                if (s.Name.Contains("HRB335"))
                {
                    K = 0.52;
                    return K;
                }
            }
            if (c.BiaoHao() == 65 || c.BiaoHao() == 70)
            {
                if (s.Name.Contains("HRB400") || s.Name.Contains("KL400"))
                {
                    K = 0.49;
                    return K;
                }
            }
            // Reached for grades 75 and 80, for any other grade above 50 not listed, and for
            // unmatched bar names at any grade.
            throw new Exception("相对界限受压区高度计算失败，请查看混凝土及钢筋材料是否正确。");
        }
	#endregion
	#endregion
    }


    /// <summary>
    ///钢筋材料参数
    /// </summary>
    public class SteelBar
    {
        #region 构造函数及属性

        /// <summary>
        /// Exact names accepted by fsd, fsdp and E. Each 标准 entry has its own values in those
        /// switches and does not borrow its base grade's values. hnt_JiXian, by contrast, matches
        /// by substring.
        /// </summary>
        public static string[] name = { "R235", "HRB335", "HRB400", "KL400" ,
                                    "R235标准", "HRB335标准", "HRB400标准", "KL400标准"};

        /// <summary>
        /// Diameters that D_out recognises. OneArea and GetCount compute with any diameter, listed
        /// or not.
        /// </summary>
        public static int[] diameter = { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 };

        /// <summary>
        /// Set by the constructor and the D setter. m_count is changed by the Count setter and as a
        /// side effect of GetCount.
        /// </summary>
        int m_diater = 0;
        int m_count = 0;
        string m_name = "";
        public string Note = "";

        /// <summary>
        /// Neither name nor diameter is checked here. An unknown value throws only when fsd, fsdp,
        /// E or D_out is read.
        /// </summary>
        public SteelBar(string name, int d, string txt)
        {
            this.m_name = name;
            this.m_diater = d;
            this.Note = txt;
        }

        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// fsdp below returns identical values for every name. For example, HRB400 and KL400 both
        /// give 330.0, and their 标准 forms give 400.0.
        /// </summary>
        public double fsd
        {
            get
            {
                switch (m_name)
                {
                    case "R235":
                        return 195.0;
                    case "HRB335":
                        return 280.0;
                    case "HRB400":
                        return 330.0;
                    case "KL400":
                        return 330.0;
                    case "R235标准":
                        return 235.0;
                    case "HRB335标准":
                        return 335.0;
                    case "HRB400标准":
                        return 400.0;
                    case "KL400标准":
                        return 400.0;
                    default:
                        throw new Exception("钢筋材料数据错误");
                }
            }
        }

        public double fsdp
        {
            get
            {
                switch (m_name)
                {
                    case "R235":
                        return 195.0;
                    case "HRB335":
                        return 280.0;
                    case "HRB400":
                        return 330.0;
                    case "KL400":
                        return 330.0;
                    case "R235标准":
                        return 235.0;
                    case "HRB335标准":
                        return 335.0;
                    case "HRB400标准":
                        return 400.0;
                    case "KL400标准":
                        return 400.0;
                    default:
                        throw new Exception("钢筋材料数据错误");
                }
            }
        }

        public double E
        {
            get
            {
                switch (m_name)
                {
                    case "R235":
                        return 210000.0;
                    case "HRB335":
                        return 200000.0;
                    case "HRB400":
                        return 200000.0;
                    case "KL400":
                        return 200000.0;
                    case "R235标准":
                        return 210000.0;
                    case "HRB335标准":
                        return 200000.0;
                    case "HRB400标准":
                        return 200000.0;
                    case "KL400标准":
                        return 200000.0;
                    default:
                        throw new Exception("钢筋材料数据错误");
                }
            }
        }

        /// <summary>
        /// 内径毫米
        /// </summary>
        public double D
        {
            get
            {
                return m_diater;
            }
            set
            {
                // Convert.ToInt32 rounds to the nearest integer, with ties going to even: 12.5
                // becomes 12 and 13.5 becomes 14. D_out then looks up the rounded value.
                m_diater = Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// 包括肋的外径
        /// </summary>
        public double D_out
        {
            get
            {
                // Only diameters in the diameter array have an entry. For example, 25 gives 28.4,
                // while 24 throws.
                switch (m_diater)
                {
                    case 6:
                        return 7.0;
                    case 8:
                        return 9.3;
                    case 10:
                        return 11.6;
                    case 12:
                        return 13.9;
                    case 14:
                        return 16.2;
                    case 16:
                        return 18.4;
                    case 18:
                        return 20.5;
                    case 20:
                        return 22.7;
                    case 22:
                        return 25.1;
                    case 25:
                        return 28.4;
                    case 28:
                        return 31.6;
                    case 32:
                        return 35.8;
                    case 36:
                        return 40.2;
                    case 40:
                        return 44.5;
                    case 50:
                        return 54.9;
                    default:
                        throw new Exception("钢筋材料数据错误");
                }
            }
        }

        /// <summary>
        /// 单根钢筋的面积
        /// </summary>
        public double OneArea
        {
            get
            {
                // Uses the nominal diameter, not D_out: a 20 mm bar gives π × 20² / 4 ≈ 314.16.
                return Math.PI * m_diater * m_diater * 0.25;
            }
        }

        /// <summary>
        /// 总面积
        /// </summary>
        public double SumArea
        {
            // Count starts at 0, so this stays 0 until Count is set or GetCount has run.
            get { return Count * OneArea; }
        }

        #endregion

        #region 成员方法

        public int GetCount(double area)
        {
            // Rounds up so the bars supply at least the requested area, and stores the result in
            // Count. Area 1000 with a 20 mm bar gives 1000 / 314.16 ≈ 3.18 → 4, and SumArea then
            // reads 4 × 314.16 ≈ 1256.6. Area 0 gives 0 bars. A zero diameter makes the quotient
            // infinite or NaN, and Convert.ToInt32 throws an OverflowException.
            m_count = Convert.ToInt32(Math.Ceiling(area / OneArea));
            return m_count;
        }

        #endregion
    }

    /// <summary>
    /// Holds prestressing strand values: two strengths that callers can overwrite, a per-strand
    /// area picked by m_name, and a strand count.
    /// </summary>
    public class PreSteel
    {
        /// <summary>
        /// Selects the per-strand area: "15.20" gives 139 mm², and any other value gives 140 mm².
        /// </summary>
        string m_name = "15.20";

        /// <summary>
        /// The fsd and fkz properties wrap these public fields, so writing through either the field
        /// or the property changes the same value. Both start at 1395.
        /// </summary>
        public double m_fsd = 1395;
        public double m_fkz = 1395;
        int m_GuShu = 1;

        public PreSteel()
        {

        }

        #region 属性

        public double fsd
        {
            get { return m_fsd; }
            set { m_fsd = value; }
        }
        public double fkz
        {
            get { return m_fkz; }
            set { m_fkz = value; }
        }

        public double OneAreaMM
        {
            get//MM2
            {
                if (m_name == "15.20")
                {
                    return 139;
                }
                else
                {
                    return 140;
                }
            }
        
        }

        /// <summary>
        /// The m² value is the mm² value divided by 10⁶, so 139 mm² becomes 0.000139 m². The two
        /// are separate literals, so changing one needs the same change in the other.
        /// </summary>
        public double OneAreaM
        {
            get// m2
            {
                if (m_name == "15.20")
                {
                    return 0.000139;

                }
                else
                {
                    return 0.000140;
                }
            }
         
        }
        public int GuShu
        {
            get { return m_GuShu; }
            set { m_GuShu = value; }
        }
        public double SumAraeMM
        {
            get
            {
                // Strand count times the per-strand area: 12 strands give 12 × 139 = 1668 mm².
                // GuShu starts at 1, and its setter accepts any int.
                return m_GuShu * OneAreaMM;
            }
           
        }
        public double SumAraeM
        {
            get
            {
                return m_GuShu * OneAreaM;
            }

        }
        /// <summary>
        /// Constant for every m_name, unlike the area properties above.
        /// </summary>
        public double E
        {
            get
            {
                return 195000.0;
            }
        }


        #endregion
    }
}
