/*
 * Models a row of bars as a start coordinate plus a list of successive spacings, so every position
 * is the start plus a running sum of spacings. Start and the spacing list are the only state, and
 * End, ColumnPosition and ToString recompute positions from them on each read. The Align methods
 * share one step: AlignBordIndex finds the spacings between two coordinates and copies them into a
 * new instance, which AlignToBord and AlignExBord then reshape at the first and last spacing.
 * Middlelize builds a new instance whose positions sit halfway along each spacing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace CalveFen.SteelBarDef.OldCode
{
    [Serializable]
    [XmlRoot]
    public class SteelAlign
    {
        /// <summary>
        /// Spacings between neighbouring bars, in order; a list of n spacings describes n + 1
        /// positions.
        /// </summary>
        private List<float> m_data = new List<float>();
        private float m_start;
        /// <summary>
        /// 包括起始点
        /// </summary>
        public float Start
        {
            get { return m_start; }
            set { m_start = value; }
        }
        /// <summary>
        /// 不包括起始点
        /// </summary>
        public float End
        {
            // Start plus the sum of all spacings, e.g. Start 0 with spacings 100 and 200 gives
            // 300.
            get
            {
                float res = m_start;
                for (int i = 0; i < m_data.Count; i++)
                {
                    res += m_data[i];
                }
                return res;
            }
        }
        public int ColumnCount
        {
            get
            {
                return m_data.Count;
            }
        }
        public float FirstrColumn
        {
            get
            {
                return m_data[0];
            }
        }
        public float LastColumn
        {
            get
            {
                return m_data[m_data.Count - 1];
            }
        }
        public float[] ColumnData
        {
            get { return this.m_data.ToArray(); }
            // Appends to any spacings already present instead of replacing them, so on a fresh
            // instance it fills the list and on a used one it extends it.
            set { AddData(value); }
        }
        List<float> pos = new List<float>();
        public float[] ColumnPosition
        {
           
            get
            {
                // One more entry than there are spacings: entry 0 is Start and each later entry
                // adds the next spacing, so Start 0 with spacings 100, 200 yields 0, 100, 300.
                float[] data2 = new float[m_data.Count + 1];
                data2[0] = m_start;
                for (int i = 1; i < data2.Length; i++)
                {
                    data2[i] = data2[i - 1] + m_data[i - 1];
                }
                return data2;
            }
        }
        public override string ToString()
        {
            string result = "";
            result += string.Format("Start:{0}", Start);
            result += "\r\nData:";
            for (int i = 0; i < m_data.Count; i++)
            {
                result += string.Format("{0} ", m_data[i]);
            }
            result += "\r\nPosition:";
            for (int i = 0; i < ColumnPosition.Length; i++)
            {
                result += string.Format("{0} ", ColumnPosition[i]);
            }
            result += "\r\n";
            return result;
        }

        public void Clear()
        {
            // Removes only the spacings; Start keeps its value, so End falls back to Start.
            m_data.Clear();
        }
        public float[] AddData2
        {
            set { this.AddData(value); }
        }
        public void AddData(float s, int n)
        {
            for (int i = 0; i < n; i++)
            {
                m_data.Add(s);
            }
        }
        public void AddData(float[] data)
        {
            this.m_data.AddRange(data);
        }
        public void InsertFirst(float a)
        {
            // Adding a spacing at the front and moving Start back by the same amount keeps every
            // existing position in place and adds one before them.
            this.m_data.Insert(0, a);
            m_start -= a;
        }
        public void RemoveFirst()
        {
            // Start advances to the old second position before the first spacing is dropped, so
            // the remaining positions stay where they were.
            m_start += this.m_data[0];
            this.m_data.RemoveAt(0);
        }
        public void RemoveLast()
        {
            // Only End moves; Start is untouched.
            m_data.RemoveAt(m_data.Count - 1);
        }
        public int GetColumnCount()
        {
            return m_data.Count;
        }

        /// <summary>
        /// 查找与之相交的起始位置和结束位置索引
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <param name="bord1"></param>
        /// <param name="bord2"></param>
        /// <returns>返回对齐后的SteelAlign类</returns>
        protected SteelAlign AlignBordIndex(float x1, float x2, out int bord1, out int bord2)
        {
            // The range is taken in ascending order whatever order the caller passes it;
            // coordinates before Start or past End throw.
            if (x1 > x2)
            {
                float temp = x1;
                x1 = x2;
                x2 = temp;
            }
            if (x1 < Start)
                throw new Exception("");
            if (x2 > End)
                throw new Exception("");
            float[] pos = ColumnPosition;
            bord1 = 0;
            bord2 = 0;
            // Scanning from the end finds the last position strictly below x1; when x1 equals or
            // lies before the first position the index stays 0.
            for (int i = pos.Length - 1; i >= 0; i--)
            {
                if (x1 > pos[i])
                {
                    bord1 = i;
                    break;
                }
            }
            for (int i = pos.Length - 1; i >= 0; i--)
            {
                if (x2 > pos[i])
                {
                    bord2 = i;
                    break;
                }
            }
            // The result holds the spacings from position bord1 to position bord2, e.g. positions
            // 0, 100, 300, 450 with x1 50 and x2 350 give bord1 0 and bord2 2, so the copy is
            // spacings 100 and 200 starting at 0.
            float[] a2 = new float[bord2 - bord1];
            for (int i = bord1; i < bord2; i++)
            {
                a2[i-bord1] = m_data[i];
            }
            SteelAlign res = new SteelAlign();
            res.Start = pos[bord1];
            res.AddData2 = a2;
            return res;
        }

        public int AlignCount(float x1, float x2, bool fBoundL, bool fBoundR)
        {
            int bord1;
            int bord2;
            SteelAlign res = AlignBordIndex(x1, x2, out  bord1, out bord2);
            // Starts from the number of spacings in the sub-row, adds one when x1 is not beyond
            // res.Start and one when x2 reaches the position after bord2, each compared against
            // double.Epsilon.
            int count = bord2 - bord1;
            if (x1 - res.Start < double.Epsilon)
                count++;
            if (ColumnPosition[bord2 + 1] - x2 < double.Epsilon)
                count++;
            return count;
        }
        /// <summary>
        /// 范围内查找多少个钢筋
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <returns></returns>
        public SteelAlign AlignInBord(float x1, float x2, bool isLeft, bool isRight)
        {
            int bord1;
            int bord2;
            SteelAlign res = AlignBordIndex(x1, x2, out  bord1, out bord2);
            return res;
        }
        public SteelAlign AlignToBord(float x1, float x2, float min)
        {
            return AlignToBord(x1, x2);
        }
        /// <summary>
        /// 在范围内对齐
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <returns></returns>
        public SteelAlign AlignToBord(float x1, float x2)
        {
            int index;
            int index2;
            SteelAlign align = AlignBordIndex(x1, x2, out index, out index2);
            float[] pos = align.ColumnPosition;
            // With two positions there is a single spacing, and it is returned unchanged.
            if (pos.Length == 2)
                return align;
            // RemoveFirst then InsertFirst moves Start to x1 with first spacing pos[1] - x1, and
            // RemoveLast then AddData ends the row at x2; e.g. a sub-row 0, 100, 300 with x1 50
            // and x2 350 becomes 50, 100, 350.
            align.RemoveFirst();
            align.InsertFirst(pos[1] - x1);
            align.RemoveLast();
            align.AddData(x2 - pos[pos.Length - 2], 1);
            return align;
        }

        public SteelAlign AlignExBord(float x1, float x2, double min)
        {
            return AlignExBord(x1, x2);
        }
        /// <summary>
        /// 在范围外对齐
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <returns></returns>
        public SteelAlign AlignExBord(float x1, float x2)
        {
            int index;
            int index2;
            SteelAlign align = AlignBordIndex(x1, x2, out index, out index2);
            float[] pos = align.ColumnPosition;
            if (pos.Length == 2)
                return align;
            // The spacings put back equal the ones removed, so the result keeps the outer
            // positions pos[0] and pos[pos.Length - 1] found by AlignBordIndex rather than moving
            // them to x1 and x2.
            align.RemoveFirst();
            align.InsertFirst(pos[1] - pos[0]);
            align.RemoveLast();
            align.AddData(pos[pos.Length - 1] - pos[pos.Length - 2], 1);
            return align;
        }
        public void Devide(out SteelAlign align1, out SteelAlign align2)
        {
            List<float> data = new List<float>();
            List<float> data2 = new List<float>();
            float[] p = ColumnPosition;
            for (int i = 0; i < p.Length; i++)
            {
                if (i % 2 == 0)
                    data.Add(p[i]);
                else
                    data2.Add(p[i]);
            }
            align1 = new SteelAlign();
            align2 = new SteelAlign();
        }
        /// <summary>
        /// 间距居中化
        /// </summary>
        public SteelAlign Middlelize()
        {
            SteelAlign res = new SteelAlign();
            float[] data = this.ColumnData;
            // An empty row throws, since there is no spacing to take a midpoint of.
            if (data.Length == 0)
                throw new Exception("none");
            float pre = 0;
            // The first new position is half the first spacing past Start; each later step adds
            // half of the previous spacing and half of the current one, so spacings 100, 200, 100
            // from Start 0 give positions 50, 200, 350 and one spacing fewer than the source.
            float now = data[0] * 0.5f;
            res.Start = Start + now;
            for (int i = 1; i < data.Length; i++)
            {
                pre = now;
                now += data[i - 1] * 0.5f + data[i] * 0.5f;
                res.AddData(now - pre, 1);
            }
            return res;
        }
    }
}
