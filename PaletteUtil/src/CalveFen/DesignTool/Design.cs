/*
 * Holds stateless rebar design helpers: per-diameter lookup tables, routines that split a length
 * into gap arrays (the BJ methods), routines that split a count of gaps into groups (the BG
 * methods), hook and anchorage lengths, and grouping of bar positions. Only a few paths link them:
 * BG asks a BGFunction splitter for group sizes and lets BG_ASSIST turn those sizes into boundary
 * positions, BJ3 falls back to BJ1 when its remainder cannot be spread, and the four-argument BJ4
 * forwards to the three-argument one. Invalid input is reported with a plain Exception.
 */
using System;
using System.Collections.Generic;
using CalveFen;
using CalveFen.SteelBarDef;
using System.Drawing;

namespace CalveFen.DesignTool
{
    /// <summary>
    /// 设计相关
    /// </summary>
    static class Design
    {
        /// <summary>
        /// 设计宽度(type=1 直线弯钩,type=2 半圆弯钩)
        /// </summary>
        /// <param name="diameter"></param>
        /// <returns></returns>
        public static float WD(int diameter, int type)
        {
            // Type 1 returns the diameter unchanged; type 2 adds a per-diameter allowance from the
            // table below, so 16 gives 18 and 26 gives 28.5.
            if (type != 1 && type != 2)
                throw new Exception("WD type must 1 or 2.");
            if (type == 1)
                return diameter;
            float d = (float)diameter;
            // Only the even diameters 10 to 32 are listed, so any other value, such as 8 or 11,
            // throws for type 2 even though type 1 accepts it.
            switch (diameter)
            {
                case 10: d = diameter + 0.5f; break;
                case 12: d = diameter + 1.5f; break;
                case 14: d = diameter + 1.5f; break;
                case 16: d = diameter + 2; break;
                case 18: d = diameter + 2; break;
                case 20: d = diameter + 2; break;
                case 22: d = diameter + 2; break;
                case 24: d = diameter + 2; break;
                case 26: d = diameter + 2.5f; break;
                case 28: d = diameter + 2.5f; break;
                case 30: d = diameter + 2.5f; break;
                case 32: d = diameter + 2.5f; break;
                default:
                    throw new Exception("diameter not valid");
            }
            return d;
        }
        /// <summary>
        /// 单根钢筋重量（Kg)
        /// </summary>
        /// <param name="diameter"></param>
        /// <returns></returns>
        public static float SteelBarUnitWeight(int diameter)
        {
            float wide = 0.0f;
            // Plain table lookup; diameters other than 5, 6 and the even values 8 to 32 throw, so
            // 20 gives 2.466 and 7 throws.
            switch (diameter)
            {
                case 5: wide = 0.154f; break;
                case 6: wide = 0.222f; break;
                case 8: wide = 0.396f; break;
                case 10: wide = 0.617f; break;
                case 12: wide = 0.888f; break;
                case 14: wide = 1.208f; break;
                case 16: wide = 1.58f; break;
                case 18: wide = 1.998f; break;
                case 20: wide = 2.466f; break;
                case 22: wide = 2.98f; break;
                case 24: wide = 3.551f; break;
                case 26: wide = 4.17f; break;
                case 28: wide = 4.833f; break;
                case 30: wide = 5.549f; break;
                case 32: wide = 6.31f; break;
                default:
                    throw new Exception("diameter not valid");
            }
            return wide;
        }

        /// <summary>
        /// 绑扎加密区域设计(梁类)
        /// </summary>
        /// <param name="length"></param>每跨梁的长度
        /// <param name="ys"></param>
        /// <returns></returns>
        public static float[] BJ1(float length, float ys)
        {
            // A zero length passes this check, while a zero or negative spacing is rejected before
            // it can divide.
            if (length < 0 || ys <= 0)
                throw new Exception("length,ys not valid");
            // Adding 0.5 before Convert.ToInt32, which rounds ties to even, usually rounds the
            // part count up: 1000/300 gives 3.83, so 4 parts of 250. Exact multiples hit a tie
            // instead, so 900/300 gives 3.5 and 4 parts, while 600/300 gives 2.5 and 2 parts.
            int len = Convert.ToInt32(length / ys + 0.5);
            // Only a zero length, or a ratio too small to register, reaches this, and it returns
            // that single length instead of dividing by zero parts.
            if (len == 0)
            {
                List<float> xs = new List<float>();
                xs.Add(length);
                return xs.ToArray();
            }
            float[] ysPos = new float[len];
            for (int i = 0; i < len; i++)
            {
                // Every part is the same, so the array sums back to length.
                ysPos[i] = length / len;
            }
            return ysPos;
        }
        /// <summary>
        /// 绑扎加密区域设计(柱类)
        /// </summary>
        /// <param name="length"></param>每层柱的长度
        /// <param name="ys"></param>短筋分布间距
        /// <param name="min"></param>最小值
        /// <param name="max"></param>最大值
        /// <returns></returns>
        public static float[] BJ1(float length, float ys, float min, float max)
        {
            throw new Exception("BJ1");
        }
        /// <summary>
        /// 绑扎加密区域设计(板类构件)
        /// </summary>
        /// <param name="length">构件尺寸</param>
        /// <param name="s">钢筋间距</param>
        /// <param name="min">最小钢筋间距(不小于150)</param>
        /// <returns></returns>
        public static float[] BJ2(float length, float s, float min)
        {
            if (length < 0 || s <= 0)
                throw new Exception("length,s not valid");
            // Rejects a min greater than s, so the remainder accepted as a final gap is never
            // required to exceed s.
            if (min > s) throw new Exception("min less than s");
            // Rounds to nearest, so the remainder length - len*s is negative whenever the ratio
            // rounds up.
            int len = Convert.ToInt32(length / s);
            // Reached when length is under about half of s; the single entry equals length because
            // len is zero.
            if (len == 0)
            {
                List<float> xs = new List<float>();
                xs.Add(length - len * s);
                return xs.ToArray();
            }
            List<float> result = new List<float>();
            // Exact fit: len equal gaps of s.
            if (length - len * s == 0)
            {
                for (int j = 0; j < len; j++)
                {
                    result.Add(s);
                }
                return result.ToArray();
            }
            int num = len;
            // A remainder below min, including a negative one, is merged by dropping one full gap:
            // length 1000, s 300, min 150 gives [300, 300, 400]; length 1100 rounds to 4 and gives
            // [300, 300, 300, 200]; with min 50, length 1000 gives [300, 300, 300, 100].
            if (length - len * s < min)
                num = len - 1;
            float sum = length - num * s;
            for (int j = 0; j < num; j++)
            {
                result.Add(s);
            }
            // The last gap takes whatever is left, so the result sums to length.
            result.Add(sum);
            return result.ToArray();
        }
        /// <summary>
        /// 绑扎加密区域设计(板类构件)
        /// </summary>
        /// <param name="length">构件尺寸</param>
        /// <param name="s">钢筋间距</param>
        /// <param name="min">最小钢筋间距(不小于150)</param>
        /// <returns></returns>
        public static float[] BJ3(float length, float s, float min)
        {
            if (length < 0 || s <= 0)
                throw new Exception("length,s not valid");
            if (min > s) throw new Exception("min less than s");
            int len = Convert.ToInt32(length / s);
            List<float> result = new List<float>();
            // As in BJ2, sum may be negative when length/s rounds up.
            float sum = length - len * s;
            if (sum == 0)
            {
                for (int j = 0; j < len; j++)
                {
                    result.Add(s);
                }
                return result.ToArray();
            }
            int k;
            //== 特例 ==//
            if (s == min)
            {
                k = 0;
                for (; k < len - 1; k++)
                {
                    result.Add(s);
                }
                for (; k < len; k++)
                {
                    result.Add(s + sum);
                }
                return result.ToArray();
            }

            // subLen is how many trailing gaps share the remainder, roughly the remainder divided
            // by s - min and at least one; the absolute value lets a negative remainder be spread
            // the same way.
            int subLen = Math.Max(1, Math.Abs(Convert.ToInt32(sum / (s - min))));
            // With room, len - subLen gaps stay at s and the last subLen gaps each take s +
            // sum/subLen. Length 1000, s 300, min 200 gives subLen 1 and [300, 300, 400]; length
            // 1100, s 300, min 250 rounds to 4 with sum -100 and subLen 2, giving [300, 300, 250,
            // 250].
            if (len > subLen)
            {
                int i = 0;
                for (; i < len - subLen; i++)
                {
                    result.Add(s);
                }
                for (; i < len; i++)
                {
                    result.Add(s + sum / subLen);
                }
            }
            else//空间不足 
            {
                // When the remainder needs more gaps than exist, the length is split into equal
                // gaps instead. count uses the same rounding as len and is forced to at least one,
                // so BJ1 gets a finite spacing; BJ1's own rounding then decides the final number
                // of parts.
                int count = Convert.ToInt32(length / s);
                if (count == 0) count++; //长度不足，扩展
                return BJ1(length, length / count);
            }

            return result.ToArray();
        }
        /// <summary>
        /// 绑扎加密区域设计(板类构件)
        /// </summary>
        /// <param name="length"></param>构件长度
        /// <param name="s"></param>绑扎钢筋的间距
        /// <param name="min"></param>最小间距
        /// <param name="max"></param>最大间距
        /// <returns></returns>
        public static float[] BJ4(float length, float s, float min, float max)
        {
            // max is ignored, so the result equals that of the three-argument form.
            return BJ4(length, s, min);
        }
        /// <summary>
        /// 绑扎加密区域设计(板类构件)
        /// </summary>
        /// <param name="length">构件尺寸</param>
        /// <param name="s">钢筋间距</param>
        /// <param name="min">最小钢筋间距(不小于150)</param>
        /// <returns></returns>
        public static float[] BJ4(float length, float s, float min)
        {
            if (length < 0 || s <= 0)
                throw new Exception("length,s not valid");
            if (min > s) throw new Exception("min less than s");
            int len = Convert.ToInt32(length / s);
            // sum is half the remainder, used as two equal end gaps on either side of the run of
            // full gaps.
            float sum = (length - len * s) / 2;
            List<float> result = new List<float>();
            // A length under about s/2 gives two end gaps of length/2 each.
            if (len == 0)
            {
                result.Add(sum);
                result.Add(sum);
                return result.ToArray();
            }
            // The condition recomputes the half remainder from len on each pass, and sum grows by
            // s/2 in step, so the two stay equal. Each dropped full gap widens both ends until
            // they reach min or no full gaps remain. Length 1000, s 300, min 100: the half
            // remainder is 50, one gap is dropped, giving [200, 300, 300, 200]. Length 1100 rounds
            // to 4 with a half remainder of -50, and one drop gives [100, 300, 300, 300, 100].
            while ((length - len * s) / 2 < min && len > 0)
            {
                len--;
                sum += s / 2f;
            }
            // The layout is an end gap, len full gaps, then an end gap, summing to length.
            result.Add(sum);
            for (int i = 1; i < len + 1; i++)
            {
                result.Add(s);
            }
            result.Add(sum);
            return result.ToArray();
        }

        /// <summary>
        /// 板辅助计算函数
        /// </summary>
        /// <param name="position">原始定位</param>
        /// <param name="column">求解的结果数据集</param>
        /// <returns></returns>
        public static float[] BG_ASSIST(float[] position, int[] column)
        {
            // Boundaries start at the first position, and each group count advances a running
            // index into position, so the result has column.Length + 1 entries. With 7 positions
            // and column [2, 2, 2], it returns position[0], [2], [4] and [6]. The counts must
            // total at most position.Length - 1, or position is indexed past its end.
            List<float> bgLoc = new List<float>();
            bgLoc.Add(position[0]);
            int count = 0;
            for (int i = 0; i < column.Length; i++)
            {
                count += column[i];
                bgLoc.Add(position[count]);
            }
            return bgLoc.ToArray();
        }
        /// <summary>
        /// 连续板区域绑扎钢筋定位计算
        /// </summary>
        /// <param name="position">空白板的定位</param>
        /// <param name="k">绑扎钢筋间距不大于k倍的钢筋间距</param>
        /// <returns></returns>
        public static float[] BG(float[] position, int k, BGFunction bf)
        {
            // position.Length - 1 is the number of gaps between consecutive positions; bf splits
            // that count into group sizes, and BG_ASSIST maps the sizes back to boundary
            // positions.
            int[] set = bf(position.Length - 1, k);
            return BG_ASSIST(position, set);
        }
        /// <summary>
        /// 方案一:在可钢筋分格的基础上均分可行的钢格数量,剩余钢筋分格数量分布在中间
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG0_1(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");
            // num full groups of k plus a remainder sum in 0..k-1; zero blocks gives an empty
            // array.
            int num = blocks / k;
            int sum = blocks - num * k;
            List<int> result = new List<int>();
            if (sum == 0)//可整除
            {
                for (int i = 0; i < num; i++)
                {
                    result.Add(k);
                }
                return result.ToArray();
            }
            // With fewer blocks than k, there is one group holding all blocks.
            if (num == 0)
            {
                result.Add(sum);
                return result.ToArray();
            }
            if (k - sum < 0)
                throw new Exception("blocks,k not valid");
            // A remainder smaller than k - sum, that is under half of k, is merged with one full
            // group; otherwise it stays a group of its own. Blocks 7, k 3 gives [3, 4]; blocks 8,
            // k 3 gives [3, 3, 2].
            if (sum < k - sum && num > 0)
            {
                num--;
                sum += k;
            }
            // Full groups come first, and the remainder group is last.
            for (int i = 0; i < num; i++)
            {
                result.Add(k);
            }
            result.Add(sum);
            return result.ToArray();
        }
        /// <summary>
        /// 方案二:在满足每格间距要求的情况下平均分配钢筋格
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG0_2(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");
            int num = blocks / k;
            int sum = blocks - num * k;
            List<int> result = new List<int>();
            if (sum == 0)//可整除
            {
                for (int i = 0; i < num; i++)
                {
                    result.Add(k);
                }
                return result.ToArray();
            }
            if (num == 0)
            {
                result.Add(blocks);
                return result.ToArray();
            }
            // Same merge rule as BG0_1.
            if (sum < k - sum)
            {
                num--;
                sum += k;
            }
            // The remainder group sits in the middle, with num/2 full groups before it and the
            // rest after: blocks 11, k 3 gives [3, 2, 3, 3], and blocks 10, k 3 merges to [3, 4,
            // 3].
            int f = num / 2;
            int l = num - f;

            for (int i = 0; i < f; i++)
            {
                result.Add(k);
            }
            result.Add(sum);
            for (int i = 0; i < l; i++)
            {
                result.Add(k);
            }
            return result.ToArray();
        }
        /// <summary>
        /// 方案一:在可钢筋分格的基础上均分可行的钢格数量,剩余钢筋分格数量分布在中间
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG1(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");
            List<int> result = new List<int>();
            int num = blocks / k;//平均的块数
            int sum = blocks % k;//剩余的块数
            if (sum == 0)//可整除
            {
                for (int i = 0; i < num; i++)
                {
                    result.Add(k);
                }
                return result.ToArray();
            }

            if (num == 0)
            {
                result.Add(blocks);
                return result.ToArray();
            }
            //如果偶数块将2块分别分配到两边，奇数块将单一的块分配两遍，单一的块加上剩余的块
            if ((num % 2) == 0)
            {
                // num becomes the count of full groups on each side; an odd count leaves one full
                // group over, which joins the remainder in the middle.
                num = num / 2;
            }
            else
            {
                num = (num - 1) / 2;
                sum += k;
            }
            if (sum == 0)
            {
                for (int i = 0; i < num * 2; i++)
                {
                    result.Add(k);
                }
                return result.ToArray();
            }

            //找到可以平分 fi 的数
            int fi = k; //除数是小于k的
            // Finds the largest divisor of the middle amount below k. Since 1 always divides, the
            // search always succeeds, and every middle group is smaller than k.
            for (int i = k - 1; i > 0; i--)
            {
                if (sum % i == 0)
                {
                    fi = i;
                    break;
                }
            }

            // The middle becomes right groups of size left, so the total equals blocks. Blocks 14,
            // k 4: num 3 is odd, giving one group per side and a middle of 6 split as 3 + 3, so
            // [4, 3, 3, 4]. Blocks 10, k 4 gives [4, 2, 4].
            int left = fi;
            int right = sum / left;

            for (int i = 0; i < num; i++)
            {
                result.Add(k);
            }
            for (int i = 0; i < right; i++)
            {
                result.Add(left);
            }
            for (int i = 0; i < num; i++)
            {
                result.Add(k);
            }
            return result.ToArray();
        }
        /// <summary>
        /// 方案二:在满足每格间距要求的情况下平均分配钢筋格
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG2(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");
            List<int> result = new List<int>();
            int num = blocks / k;//平均的块数
            int sum = blocks % k;//剩余的块数
            if (sum == 0)//可整除
            {
                for (int i = 0; i < num; i++)
                {
                    result.Add(k);
                }
                return result.ToArray();
            }

            // One full group plus a remainder is kept as a single group of all blocks.
            if (num == 0 || num ==1)
            {
                return new int[]{blocks};
            }

            // Exactly two full groups plus a remainder are split into three near-equal groups.
            if (num == 2)//2块起最好均分
            {
                return divide3(blocks);
            }
            // Keeps num/2 - 1 full groups on each side and puts the rest, sum, in the middle, so
            // with num 3 no side groups remain and the middle is all blocks.
            num = num / 2;
            num -= 1;
            sum = blocks - (num * 2 * k);

            // The default middle is three near-equal parts: blocks 18, k 4 gives a middle of 10
            // and [4, 3, 4, 3, 4].
            int[] side = divide3(sum);

            for (int i = 0; i < num; i++)
            {
                result.Add(k);
            }
            result.AddRange(side);
            for (int i = 0; i < num; i++)
            {
                result.Add(k);
            }

            // An even middle below 2k + k/4 (integer division) is replaced by two equal halves:
            // blocks 50, k 12 gives a middle of 26 and [12, 13, 13, 12].
            if (sum % 2 == 0 && sum < 2 * k + k / 4)
            {
                List<int> rs = new List<int>();
                for (int i = 0; i < num; i++)
                {
                    rs.Add(k);
                }
                rs.Add(sum / 2);
                rs.Add(sum / 2);
                for (int i = 0; i < num; i++)
                {
                    rs.Add(k);
                }
                return rs.ToArray();
            }
            // An even middle above 2k + 3k/4 is replaced by four parts built from its half, with
            // any odd remainder of the half added to the outer two: blocks 16, k 5 gives a middle
            // of 16 and [4, 4, 4, 4]. Between the thresholds, or for an odd middle, the three-part
            // split stands.
            if (sum % 2 == 0 && sum > 2 * k + k * 3 / 4)
            {
                List<int> rs = new List<int>();
                int Sum = sum / 2;
                for (int i = 0; i < num; i++)
                {
                    rs.Add(k);
                }
                rs.Add(Sum / 2 + (Sum % 2));
                rs.Add(Sum / 2);
                rs.Add(Sum / 2);
                rs.Add(Sum / 2 + (Sum % 2));
                for (int i = 0; i < num; i++)
                {
                    rs.Add(k);
                }
                return rs.ToArray();
            }
            return result.ToArray();
        }
        /// <summary>
        /// 将块按3块等分分
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        static int[] divide3(int block)
        {
            // Three parts of block/3; a remainder of 1 goes to the middle and a remainder of 2 to
            // both ends, so 10 gives [3, 4, 3] and 11 gives [4, 3, 4].
            int[] side = new int[3];
            side[0] = block / 3;
            side[1] = block / 3;
            side[2] = block / 3;
            int ex = block % 3;
            if (ex == 1) side[1]++;
            if (ex == 2)
            {
                side[0]++;
                side[2]++;
            }
            return side;
        }

        /// <summary>
        /// 弯钩长度对应的平均值
        /// </summary>
        /// <param name="steelbar">钢筋</param>
        /// <param name="alfa">弯钩角度(弧度)</param>
        /// <returns></returns>
        public static float WG1(SteelBar steelbar, float alfa)
        {
            // Angles are compared by exact float equality, so callers must pass the same float
            // casts of π/2, 3π/4 or π. Any other angle with Type 1, or any other Type, returns 0,
            // and Type 2 ignores the angle. Diameter 20, Type 1, π/2 gives 70.
            if (steelbar.Type == 1)
            {
                if (alfa == (float)(Math.PI / 2))
                {
                    return steelbar.Diameter * 3.5f;
                }
                else if (alfa == (float)(Math.PI * 3 / 4))
                {
                    return steelbar.Diameter * 4.87f;
                }
                else if (alfa == (float)Math.PI)
                {
                    return steelbar.Diameter * 6.25f;
                }
            }
            else if (steelbar.Type == 2)
            {
                return steelbar.Diameter * 4.2f;
            }
            return 0;
        }

        /// <summary>
        /// 光面圆形钢筋弯钩预留长度
        /// </summary>
        /// <param name="steelbar">钢筋</param>
        /// <param name="alfa">弯钩角度(弧度)</param>
        /// <returns></returns>
        public static float WG2(SteelBar steelbar, float alfa)
        {
            // Only a π/2 angle with Type 2, 3 or 4 gives a nonzero result: the factor times
            // diameter is divided by ten, passed through Math2.Ceiling, and multiplied by ten.
            if (alfa == (float)(Math.PI / 2))
            {
                if (steelbar.Type == 2)//一级钢
                {
                    return Math2.Ceiling((11.43f * steelbar.Diameter / 10)) * 10;
                }
                else if (steelbar.Type == 3 || steelbar.Type == 4)//二级钢/三级钢
                {
                    return Math2.Ceiling(11.71f * steelbar.Diameter / 10) * 10;
                }
            }
            return 0;
        }

        /// <summary>
        /// 变形筋弯折长度
        /// </summary>
        /// <param name="steelbar">钢筋</param>
        /// <param name="alfa">弯钩角度(弧度)</param>
        /// <returns></returns>
        public static float WG3(SteelBar steelbar, float alfa)
        {
            // Type is not checked here. π/2 and π use the factors 6.14 and 13.71 with the same
            // scaling by ten as WG2, and every other angle falls back to Math2.Ceiling of half the
            // diameter without that scaling.
            if (alfa == (float)(Math.PI / 2))
            {
                return Math2.Ceiling((6.14f * steelbar.Diameter / 10)) * 10;
            }
            else if (alfa == (float)Math.PI)
            {
                return Math2.Ceiling(13.71f * steelbar.Diameter / 10) * 10;
            }
            return Math2.Ceiling(steelbar.Diameter / 2f);
        }

        /// <summary>
        /// 锥台形螺纹钢筋的普通弯钩
        /// </summary>
        /// <param name="diameter"></param>
        /// <param name="type"></param>
        /// <param name="C"></param>
        /// <returns></returns>
        public static double YM1(int diameter, int type, int C)
        {
            // type and C are unused; the result is twenty diameters, so 16 gives 320, and YM2 and
            // YM3 return the same value.
            return Math.Ceiling(20d * diameter);
        }
        /// <summary>
        /// 直形钢筋锚固的锥台型螺纹钢筋
        /// </summary>
        /// <param name="diameter"></param>
        /// <param name="type"></param>
        /// <param name="C"></param>
        /// <returns></returns>
        public static double YM2(int diameter, int type, int C)
        {
            return Math.Ceiling(20d * diameter);
        }
        /// <summary>
        /// 螺纹钢筋弯钩
        /// </summary>
        /// <param name="diameter"></param>
        /// <param name="type"></param>
        /// <param name="C"></param>
        /// <returns></returns>
        public static double YM3(int diameter, int type, int C)
        {
            return Math.Ceiling(20d * diameter);
        }

        /// <summary>
        /// 钢筋定位分组
        /// </summary>
        /// <param name="havePos"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static Point[] DivdePoisiton(float[] havePos, int count)
        {
            // num is the group size by integer division and sum is the leftover; a count of zero
            // throws DivideByZeroException.
            int num = Convert.ToInt32(havePos.Length / count);
            int sum = havePos.Length % count;
            int[] pos = new int[count];

            //计算组的结束位置
            for (int i = 0; i < pos.Length; i++)
            {
                // Start indices for the first half of the groups are i*num; the second half is
                // shifted by sum, so the leftover positions fall into the middle group.
                if (i < pos.Length / 2)
                {
                    pos[i] = (i * num);
                }
                else
                {
                    pos[i] = (i * num + sum);
                }
            }

            // Holds one point per pair of groups; for count 2 or 3, it stays at the default (0, 0)
            // because neither branch below runs.
            Point[] set = new Point[Convert.ToInt32(count / 2)];

            // For four groups, the pairs are the group numbers (0, 2) and (1, 3), not indices from
            // pos.
            if (pos.Length == 4)
            {
                set[0].X = 0; set[0].Y = 2;
                set[1].X = 1; set[1].Y = 3;
            }
            else if (pos.Length > 4)
            {
                // For more groups, the first point ends at pos[2], the middle points pair pos[1]
                // with pos[4], then pos[3] with pos[6] and so on, and the last pairs pos[count-3]
                // with pos[count-1]. Length 20, count 6: num 3, sum 2, pos [0, 3, 6, 11, 14, 17],
                // giving (0, 6), (3, 14), (11, 17).
                set[0].X = 0; set[0].Y = pos[2];
                int left = 1, right = 4;
                for (int i = 1; i < set.Length - 1; i++)
                {
                    set[i].X = pos[left];
                    set[i].Y = pos[right];
                    left += 2;
                    right += 2;
                }
                set[set.Length - 1].X = pos[pos.Length - 3];
                set[set.Length - 1].Y = pos[pos.Length - 1];
            }

            return set;
        }

        /// <summary>
        /// 钢筋定位分组 按均匀分布算法
        /// </summary>
        /// <param name="havePos"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static float[] DivedePosition(float[] havePos, int count)
        {
            int num = Convert.ToInt32(havePos.Length / count);
            int sum = havePos.Length % count;
            float[] pos = new float[count];

            //计算组的结束位置
            for (int i = 0; i < pos.Length; i++)
            {
                // Unlike DivdePoisiton, the unshifted half includes i = count/2, and the values
                // returned are positions, not indices. Length 10, count 4: num 2, sum 2, picking
                // indices 0, 2, 4 and 8.
                if (i <= count / 2)
                {
                    pos[i] = havePos[i * num];
                }
                else
                {
                    pos[i] = havePos[i * num + sum];
                }
            }
            return pos;
        }

        /// <summary>
        /// Signature shared by the splitters BG0_1, BG0_2, BG1 and BG2, so BG can take any of them.
        /// </summary>
        public delegate int[] BGFunction(int block, int k);
    }
}
