/*
 * Models a row of bars as an ordered list of absolute positions, from which Start, End, Length and
 * the spacings in Column are derived on each read. The AddData methods grow the row from its last
 * position and re-sort it, the InsertFirst methods grow it leftward from its first position, and
 * SetStart or MoveStartTo shift the whole row. The Align methods do not change the row: each
 * builds a new instance from the positions that fall in or around a range, and Devide and
 * Middlelize likewise return new rows. Name and Alias are carried by Clone and the copy
 * constructor but not by these derived rows.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace CalveFen.SteelBarDef
{
    [Serializable]
    [XmlRoot]
    public class SteelAlign
    {
        private string name;
        /// <summary>
        /// 布置名
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string alias;
        /// <summary>
        /// 布置唯一标识
        /// </summary>
        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        /// <summary>
        /// Absolute bar positions; AddData keeps them ascending, while Position's setter and the
        /// InsertFirst methods store them as given.
        /// </summary>
        private List<float> pos = new List<float>();
        /// <summary>
        /// 起始点值
        /// </summary>
        public float Start
        { 
            get 
            {
                // An empty row reports 0, which AddData then uses as the first position when it
                // seeds an empty list.
                if (pos.Count == 0)
                    return 0;
                return pos[0];
            }
            set
            {
                SetStart(value);
            }
        }
        /// <summary>
        /// 终了点值
        /// </summary>
        public float End
        {
            get
            {
                if (pos.Count == 0)
                    return 0;
                return pos[pos.Count - 1];
            }
        }
        /// <summary>
        /// 布置跨度
        /// </summary>
        public float Length
        {
            get
            {
                return Math.Abs(End - Start);
            }
        }
        public int PositionCount
        {
            get 
            {
                return pos.Count;
            }
        }
        public float FirstrColumn
        {
            get
            {
                if (pos.Count < 2)
                    return 0;
                return pos[1] - pos[0];
            }
        }
        public float LastColumn
        {
            get
            {
                if (pos.Count < 2)
                    return 0;
                return pos[pos.Count - 1] - pos[pos.Count - 2];
            }
        }
        /// <summary>
        /// 重置钢筋位置（重复钢筋Column会缺失）
        /// </summary>
        public float[] Position
        {
            get { return this.pos.ToArray(); }
            set { pos.Clear(); pos.AddRange(value); }
        }
        /// <summary>
        /// 钢筋的净距（并无重复钢筋）
        /// </summary>
        public float[] Column
        {
            get
            {
                // n positions give n - 1 spacings, and an empty row gives an empty array rather
                // than a negative length.
                float[] column = new float[Math.Max(0, pos.Count - 1)];
                for (int i = 0; i < column.Length; i++)
                    column[i] = pos[i + 1] - pos[i];
                return column;
            }
        }

        public override string ToString()
        {
            return Name+"布置";
        }

        public object Clone()
        {
            SteelAlign res = (SteelAlign)this.MemberwiseClone();
            // A fresh list keeps the clone's positions from changing with the original's.
            res.pos = new List<float>();
            res.pos.AddRange(this.pos);
            return res;
        }
        public SteelAlign()
        { }
        public SteelAlign(SteelAlign align)
        {
            this.name = align.name;
            this.alias = align.alias;
            this.pos.AddRange(align.pos.ToArray());
        }

        /// <summary>
        /// 清空钢筋位置
        /// </summary>
        public void Clear()
        {
            pos.Clear();
        }
        public float[] SetColumn
        {
            set { this.pos.Clear(); this.AddData(value); }
        }
        public float[] AddColumn
        {
            set { this.AddData(value); }
        }
        public void AddData(float s, int n)
        {
            // An empty row is seeded with Start, which is 0 there, so spacings are measured from
            // 0.
            if (pos.Count == 0 && n > 0)
                pos.Add(Start);
            for (int i = 0; i < n; i++)
            {
                // End is the element just added, so each copy lies s beyond the previous one: s
                // 100 and n 3 after position 0 give 100, 200, 300.
                pos.Add(End + s);
            }
            pos.Sort();
        }
        public void AddData(float[] data)
        {
            if (pos.Count == 0 && data.Length > 0)
                pos.Add(Start);
            for (int i = 0; i < data.Length; i++)
            {
                // Zero spacings are skipped, so no duplicate position is created; AddData(float,
                // int) has no such check.
                if (data[i] != 0)
                    pos.Add(End + data[i]);
            }
            pos.Sort();
        }
        public void AddDataNegative(float[] data)
        {
            if (pos.Count == 0 && data.Length > 0)
                pos.Add(Start);
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != 0)
                    pos.Add(End - data[i]);
            }
            pos.Sort();
        }
        /// <summary>
        /// 设置布置的起始位置
        /// </summary>
        /// <param name="start">起始位置</param>
        public void SetStart(float start)
        {
            // An empty row gets the start as its single position; otherwise the whole row is
            // shifted.
            if (pos.Count == 0)
                pos.Add(start);
            else
                this.MoveStartTo(start);
        }
        public void MoveStartTo(float start)
        {
            if (pos.Count == 0)
                return;
            // Every position moves by the same offset, so spacings are unchanged: 10, 20 moved to
            // 0 become 0, 10.
            float offset = pos[0] - start;
            for (int i = 0; i < pos.Count; i++)
                pos[i] -= offset;
        }
        public void InsertFirstPosition(float a)
        {
            this.pos.Insert(0, a);
        }
        
        public void InsertFirstColumn(float a)
        {
            // Start reads the current first position, so repeated calls stack leftward, and an
            // empty row measures from 0; the list is not re-sorted afterwards.
            this.pos.Insert(0, Start-a);
        }
        public void InsertFirstColumn(float s, int n)
        {
            for(int i=0;i<n;i++)
                this.InsertFirstColumn(s);
            
        }
        public void InsertFirstColumn(float[] s)
        {
            // Each spacing is taken from the position inserted just before it, so 10, 20 before a
            // first position 100 give 90 then 70.
            for (int i = 0; i < s.Length; i++)
                this.InsertFirstPosition(Start - s[i]);
        }
        public void RemoveFirst()
        {
            pos.RemoveAt(0);
        }
        public void RemoveLast()
        {
            pos.RemoveAt(pos.Count - 1);
        }
        public int AlignCount(float x1, float x2, bool bLeft, bool bRight)
        {
            // Counts the positions AlignInBord keeps, so the boundary flags decide whether bars
            // exactly on x1 or x2 count.
            return AlignInBord(x1, x2, bLeft, bRight).PositionCount;
        }
        public SteelAlign AlignInBord(float x1, float x2, bool isLeft, bool isRight)
        {
            if (x1 > x2)
            {
                float temp = x1;
                x1 = x2;
                x2 = temp;
            }
            SteelAlign align = new SteelAlign();
            for (int i = 0; i < pos.Count; i++)
            {
                // Strictly interior positions are always kept; a position exactly equal to a bound
                // is added only when its flag is set, tested with exact float equality.
                if (pos[i] > x1 && pos[i] < x2)
                    align.pos.Add(pos[i]);
                if (isLeft && pos[i] == x1)
                    align.pos.Add(pos[i]);
                if (isRight && pos[i] == x2)
                    align.pos.Add(pos[i]);
            }
            return align;
        }

        public SteelAlign AlignToBord(float x1, float x2,float min)
        {
            if (x1 > x2)
            {
                float temp = x1;
                x1 = x2;
                x2 = temp;
            }
            SteelAlign align = new SteelAlign();
            for (int i = 0; i < pos.Count; i++)
            {
                // Positions in the closed range are collected in order, then the first and last
                // are overwritten with x1 and x2 so the edge bars sit on the bounds; e.g. 0, 100,
                // 200, 300 with 50 and 300 gives 50, 200, 300.
                if (pos[i] >= x1 && pos[i] <= x2)
                    align.pos.Add(pos[i]);
            }
            align.pos[0] = x1;
            align.pos[align.pos.Count - 1] = x2;
            return align;
        }

        public SteelAlign AlignExBord(float x1, float x2,float min)
        {
                        if (x1 > x2)
            {
                float temp = x1;
                x1 = x2;
                x2 = temp;
            }
            SteelAlign align = new SteelAlign();
            for (int i = 0; i < pos.Count; i++)
            {
                // Besides positions in the closed range, the last position before x1 and the first
                // past x2 are kept when they straddle the bound, so 0, 100, 200, 300 with 50 and
                // 250 keeps all four; a bar exactly on a bound keeps its outside neighbour out.
                if (pos[i] >= x1 && pos[i] <= x2)
                    align.pos.Add(pos[i]);
                else if (pos[i] < x1 && i + 1 < pos.Count && pos[i + 1] > x1)
                    align.pos.Add(pos[i]);
                else if (pos[i] > x2 && i > 0 && pos[i - 1] < x2)
                    align.pos.Add(pos[i]);
            }
            return align;
        }

        public void Devide(out SteelAlign align1, out SteelAlign align2)
        {
            align1 = new SteelAlign();
            align2 = new SteelAlign();
            for (int i = 0; i < pos.Count; i++)
            {
                // Positions alternate between the two results by index, the first to align1, the
                // second to align2, and so on.
                if (i % 2 == 0)
                    align1.pos.Add(pos[i]);
                else 
                    align2.pos.Add(pos[i]);
            }
        }
        /// <summary>
        /// 间距居中化
        /// </summary>
        public SteelAlign Middlelize()
        {
            SteelAlign res = new SteelAlign();
            // The result has one position per spacing, at its midpoint: 0, 100, 300 gives 50, 200.
            float[] pos1 = new float[pos.Count-1];
            for (int i = 0; i < pos.Count - 1; i++)
                pos1[i] = (pos[i] + pos[i + 1]) * 0.5f;
            res.pos.Clear();
            res.pos.AddRange(pos1);
            return res;
        }
    }
}
