/*
 * Serializable data holders for reinforcing bars. SteelBar keeps name, alias, diameter, type,
 * count, total length, a shape and an array of segment lengths. It derives bend diameter, bend
 * radius and unit weight through Design from diameter and type. SteelBar1a, SteelBar1m and
 * SteelBar2 fix the length array's size in their constructors and expose its slots as named
 * properties. SteelBarXX stands alone: its length array starts null, and several of its properties
 * map onto the same storage slots.
 */
using System;
using CalveFen;
using CalveFen.DesignTool;
using System.Xml.Serialization;

namespace CalveFen.SteelBarDef
{
    /// <summary>
    /// SteelBarAc对象包含一个ac属性
    /// 表示钢筋截面积
    /// </summary>
    [Serializable]
    public class SteelBarAc<T>
    {
        /// <summary>
        /// The only data member, and public, so XmlSerializer picks it up.
        /// </summary>
        public float ac;
        public SteelBarAc()
        {
        }
    }

    /// <summary>
    /// 一般钢筋形状
    /// </summary>
    [Serializable][XmlRoot]
    public class SteelBar
    {       
        private string    m_name;         // 钢筋名称
        private string    m_alias;        // 钢筋别名
        /// <summary>
        /// Diameter 18 and type 2 apply to every bar built with the parameterless constructor,
        /// including what Create(null) returns.
        /// </summary>
        private int       m_diameter = 18;// 钢筋直径
        private int       m_count;        // 钢筋根数
        private int       m_type = 2;     // 钢筋类型
        private float     totalLength;
        /// <summary>
        /// Starts as an empty array and is only ever replaced by new or cloned arrays; the getter
        /// of L hands it out directly.
        /// </summary>
        protected float[]   len = new float[0];     // 各肢尺寸
        private SteelBarShape shape;
        /// <summary>
        /// 钢筋形状
        /// </summary>
        public SteelBarShape Shape
        {
            get { return shape; }
            set { shape = value; }
        }
        /// <summary>
        /// 默认构造
        /// </summary>
        public SteelBar()
        { }

        /// <summary>
        /// 复制构造
        /// </summary>
        /// <param name="bar"></param>
        public SteelBar(SteelBar bar)
        { 
            m_name      = bar.m_name;
            m_alias     = bar.m_alias;
            m_diameter  = bar.m_diameter;
            m_type      = bar.m_type;
            m_count     = bar.m_count;
            // Cloning the lengths keeps the copy's segments independent of the source. The shape
            // is copied by assignment, so if SteelBarShape is a reference type both bars share one
            // instance.
            len         = (float[])bar.len.Clone();
            totalLength = bar.totalLength;
            shape = bar.shape;
        }

        /// <summary>
        /// 根据现有钢筋生成钢筋
        /// </summary>
        /// <param name="bar"></param>
        /// <returns></returns>
        public static SteelBar Create(SteelBar bar)
        {
            // Only diameter, type, name and alias carry over; count, lengths, total length and
            // shape stay at their defaults. A null source yields a bar with diameter 18 and type
            // 2.
            SteelBar aa = new SteelBar();
            if (bar != null)
            {
                aa.Diameter = bar.Diameter;
                aa.Type = bar.Type;
                aa.Name = bar.Name;
                aa.Alias = bar.Alias;
            }
            return aa;
        }

        /// <summary>
        /// 清空钢筋
        /// </summary>
        public void Clear()
        {
            // Resets only segments and count; name, diameter, type, total length and shape are
            // kept.
            len = new float[0];
            m_count = 0;
        }

        /// <summary>
        /// 钢筋长度个数，默认为0
        /// </summary>
        public int LNumber
        {
            get { return len.Length; }
            set
            {
                // Resizing keeps the leading entries and pads with zeros: {1, 2, 3} becomes {1, 2}
                // for 2 and {1, 2, 3, 0, 0} for 5. A negative value makes the array creation throw
                // OverflowException.
                float[] pre = this.len;
                len = new float[value];
                for (int i = 0; i < Math.Min(pre.Length, len.Length); i++)
                {
                    len[i] = pre[i];
                }
            }
        }
        public object Clone()
        {
            // Always builds a plain SteelBar through the copy constructor. Called on a subclass,
            // it returns a SteelBar with the same lengths but without subclass fields such as
            // SteelBar1a.a.
            return new SteelBar(this);
        }

        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }
        public string Alias
        {
            get
            {
                return m_alias;
            }
            set
            {
                m_alias = value;
            }
        }
        public int Diameter //直径
        {
            get { return m_diameter; }
            set { m_diameter = value; }
        }
        public int Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        /// <summary>
        /// The getter returns the live array, so element writes change this bar. The setter stores
        /// a clone, so later edits to the caller's array do not reach the bar, and a null value
        /// throws NullReferenceException.
        /// </summary>
        public float[] L
        {
            get
            {
                return len;
            }
            set
            {
                len = (float[])value.Clone();
            }
        }
        public float TotalLength
        {
            get
            {
                return totalLength;
            }
            set
            {
                totalLength = value;
            }
        }
        /// <summary>
        /// 钢筋弯曲直径
        /// </summary>
        public float WD
        {
            // Recomputed on every read from Design.WD with the current diameter and type; WD2
            // halves it. Get-only properties like these are skipped by XmlSerializer.
            get { return Design.WD(m_diameter, m_type); }
        }
        /// <summary>
        /// 钢筋弯曲半径
        /// </summary>
        public float WD2
        {
            get { return WD * 0.5f; }
        }
        /// <summary>
        /// 钢筋单位重度
        /// </summary>
        public float UnitWeight
        {
            get { return Design.SteelBarUnitWeight(m_diameter); }
        }
        public override string ToString()
        {
            return m_name;
        }
    }

    [Serializable][XmlRoot]
    public class SteelBar1a : SteelBar
    {
        /// <summary>
        /// Kept outside the length array, so LNumber and Clear leave it untouched.
        /// </summary>
        public float a;     // 斜长钢筋的斜边投影尺寸
        
        public SteelBar1a()
        {
            // Runs after the base field initializer and replaces the empty array with one slot so
            // L can index len[0]. Shrinking to zero segments through LNumber or Clear makes L
            // throw IndexOutOfRangeException.
            len = new float[1];
        }

        /// <summary>
        /// Hides the base array property with a single float; through a SteelBar reference, L still
        /// returns the whole array.
        /// </summary>
        public float L
        {
            get
            {
                return len[0];
            }
            set
            {
                len[0] = value;
            }
        }
    }
    /// <summary>
    /// 一肢钢筋，墙身最大最小钢筋
    /// </summary>
    [Serializable][XmlRoot]
    public class SteelBar1m : SteelBar
    {
        public SteelBar1m()
        {
            // Index 0 holds Lmin and index 1 holds Lmax; the same LNumber and Clear caveat as
            // SteelBar1a applies.
            len = new float[2];
        }

        /// <summary>
        /// 可能在某些部位最大钢筋，某些部位是最小钢筋
        /// Lmin表示该最小钢筋长度
        /// </summary>
        public float Lmin 
        {
            get { return len[0]; }
            set
            {
                len[0] = value;
            }
        }
        /// <summary>
        /// 长度大于Lmin 的部分为最大钢筋的长度
        /// </summary>
        public float Lmax
        {
            get { return len[1]; }
            set
            {
                len[1] = value;
            }
        }
        
    }
    /// <summary>
    /// 钢制直角弯形状
    /// </summary>
    [Serializable][XmlRoot]
    public class SteelBar2 : SteelBar
    {
        public SteelBar2()
        {
            // Two slots, read and written as L0 and L1.
            len = new float[2];
        }

        public float L0
        {
            get { return len[0]; }
            set
            {
                len[0] = value;
            }
        }

        public float L1
        {
            get { return len[1]; }
            set
            {
                len[1] = value;
            }
        }
    }
    

    /// <summary>
    /// ZY4系列程序使用的钢筋
    /// </summary>
    [Serializable][XmlRoot]
    public class SteelBarXX
    {
        protected string m_name;
        protected int m_diameter;
        protected int m_type;
        protected int m_count;
        protected float m_totalLength;
        /// <summary>
        /// Starts null, and Length stores the caller's array by reference. L through L4 throw
        /// NullReferenceException until Length is assigned, and L2 and L4 need at least two
        /// elements.
        /// </summary>
        protected float[] m_L = null;
        protected float m_a = 0;
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int Diameter
        {
            get { return m_diameter; }
            set { m_diameter = value; }
        }

        public int Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public int Count
        {
            get { return m_count; }
            set { m_count = value; }
        }

        public float TotalLength
        {
            get { return m_totalLength; }
            set { m_totalLength = value; }
        }

        public float[] Length
        {
            get { return m_L; }
            set { m_L = value; }
        }

        /// <summary>
        /// a and a2 both read and write m_a, so setting one changes the other.
        /// </summary>
        public float a
        {
            get { return m_a; }
            set { m_a = value; }
        }
        public float a2
        {
            get { return m_a; }
            set { m_a = value; }
        }
        /// <summary>
        /// L, L1 and L3 all map to m_L[0], while L2 and L4 map to m_L[1], so a write through one
        /// name shows through the others.
        /// </summary>
        public float L
        {
            get { return m_L[0]; }
            set { m_L[0] = value; }
        }

        public float L1
        {
            get { return m_L[0]; }
            set { m_L[0] = value; }
        }
        public float L2
        {
            get { return m_L[1]; }
            set { m_L[1] = value; }
        }
        public float L3
        {
            get { return m_L[0]; }
            set { m_L[0] = value; }
        }
        public float L4
        {
            get { return m_L[1]; }
            set { m_L[1] = value; }
        }
        
        /// <summary>
        /// EL, AL and ALP are get-only and always return 0 without reading any field.
        /// </summary>
        public float EL
        {
            get
            {
                return 0f;
            }
        }      

        public float AL
        {
            get
            {
                return 0f;
            }
        }

        public float ALP
        {
            get
            {
                return 0f;
            }
        }

    }
}
