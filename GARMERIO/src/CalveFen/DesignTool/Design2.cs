/*
 * Static beam-design helpers with no fields, each working only on its arguments. They provide a
 * bar-diameter adjustment by environment class, two bar weight tables, ways to split a length into
 * stirrup spacings (BJ1 to BJ4), ways to split a count of gaps into groups (BG0_1, BG0_2, BG1,
 * BG2) and ways to pick a subset of positions. BG is the entry point for grouping: it passes the
 * gap count between given positions and a group size k to a BGFunction, and BG_ASSIST turns the
 * group sizes it returns into boundary positions. BJ3 falls back to BJ1, and BG2 uses divide3 for
 * its middle groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace CalveFen.DesignTool
{
    /************************************************************************/
    /* 
     * 梁设计类
     * 钢筋扣减系数1,2
     * 钢筋单位理论重量计算
     * BJ1,BJ2,BJ3,BJ4
     * BG0_1,BG0_2,BG1,BG2
     * YM1,YM2,YM3
     * DivdePoisiton
     */
    /************************************************************************/
    public static class Design2
    {
        /// <summary>
        /// 钢筋扣减系数1，2
        /// </summary>
        /// <param name="diameter"> 钢筋直径</param>
        /// <param name="type"> 一类环境——1，二、三类环境——2</param>
        /// <returns></returns>
        public static float WD(int diameter, int type)
        {
            // Any other environment class is rejected before the diameter is looked at.
            if(type != 1 && type != 2)
                throw new Exception("WD type must 1 or 2.");

            // Class 1 accepts any diameter and returns it unchanged. Only class 2 is limited to
            // the listed sizes.
            if (type == 1) return diameter;
            float por = diameter;
            // Class 2 adds a step that grows with diameter. For example, 12 gives 13.5, 20 gives
            // 22 and 28 gives 30.5. Any size not listed, such as 25, throws.
            switch (diameter)
            {
                case 10:
                    por = diameter + 0.5f;
                    break;
                case 12:
                case 14:
                    por = diameter + 1.5f;
                    break;
                case 16:
                case 18:
                case 20:
                case 22:
                case 24:
                    por = diameter + 2;
                    break;
                case 26:
                case 28:
                case 30:
                case 32:
                    por = diameter + 2.5f;
                    break;
                default:
                    throw new Exception("diameter not valid");
            }
            return por;
        }

        /// <summary>
        /// 钢筋理论重量
        /// </summary>
        /// <param name="dimeter"> 钢筋直径</param>
        /// <returns></returns>
        public static double SteelBarWeight(int dimeter)
        {
            // Unlike SteelBarUnitWeight, this table includes 25, 36, 40 and 50, and it returns 0
            // instead of throwing for an unlisted diameter. A caller must treat 0 as "not found".
            switch (dimeter)
            {
                case 6:
                    return 0.222;
                case 8:
                    return 0.395;
                case 10:
                    return 0.617;
                case 12:
                    return 0.888;
                case 14:
                    return 1.21;
                case 16:
                    return 1.58;
                case 18:
                    return 2;
                case 20:
                    return 2.47;
                case 22:
                    return 2.98;
                case 25:
                    return 3.85;
                case 28:
                    return 4.83;
                case 32:
                    return 6.31;
                case 36:
                    return 7.99;
                case 40:
                    return 9.87;
                case 50:
                    return 15.42;
                default:
                    return 0;
            }
        }

        //5，6，8，10，12，14，16， 18，20，22，24，26，28，30，32
        public static float SteelBarUnitWeight(int diameter)
        {
            // This table covers 5, 24, 26 and 30, which SteelBarWeight lacks. Some shared sizes
            // differ in the third decimal (14 gives 1.208 here and 1.21 there). Unlisted sizes
            // throw.
            float returnValue = 0;
            switch (diameter)
            {
                case 5:
                    returnValue = 0.154f;
                    break;
                case 6:
                    returnValue = 0.222f;
                    break;
                case 8:
                    returnValue = 0.396f;
                    break;
                case 10:
                    returnValue = 0.617f;
                    break;
                case 12:
                    returnValue = 0.888f;
                    break;
                case 14:
                    returnValue = 1.208f;
                    break;
                case 16:
                    returnValue = 1.58f;
                    break;
                case 18:
                    returnValue = 1.998f;
                    break;
                case 20:
                    returnValue = 2.466f;
                    break;
                case 22:
                    returnValue = 2.98f;
                    break;
                case 24:
                    returnValue = 3.551f;
                    break;
                case 26:
                    returnValue = 4.17f;
                    break;
                case 28:
                    returnValue = 4.833f;
                    break;
                case 30:
                    returnValue = 5.549f;
                    break;
                case 32:
                    returnValue = 6.31f;
                    break;
                default:
                    throw new Exception("diameter not valid");
            }
            return returnValue;
        }

        #region 箍筋間距
        /// <summary>
        /// 1.
        /// 求长度为length 固定最大间距为ys 可能为0的间距数
        /// </summary>
        /// <param name="length"> 长度</param>
        /// <param name="ys"> 间距</param>
        /// <returns></returns>
        public static double[] BJ1(double length, double ys)
        {
            // A zero length is allowed. A zero or negative spacing is rejected because it would be
            // a divisor below.
            if (length < 0 || ys <= 0)
                throw new Exception("length,ys not valid");

            // Each spacing is length / count. For example, length 1000 with ys 300 gives 3.33 +
            // 0.5 = 3.83, which converts to 4, so the result is four spacings of 250 that sum
            // exactly to length.
            int count = Convert.ToInt32(length / ys + 0.5); //0.5 表示四舍五入
            // A length of 0 converts to count 0. Instead of dividing by zero, it returns a single
            // entry equal to length.
            if (count == 0)
            {
                double[] errorJJS = new double[1];
                errorJJS[0] = length;
                return errorJJS;
            }

            double[] returnValue = new double[count];
            for (int i = 0; i < count; i++)
            {
                returnValue[i] = length / count;
            }
            return returnValue;
        }

        /// <summary>
        /// 2.
        /// 求长度为length 固定最大间距为s 不可能为0的间距数
        /// </summary>
        /// <param name="length"> 长度</param>
        /// <param name="s"> 间距</param>
        /// <param name="min"> 最小间距</param>
        /// <returns></returns>
        public static double[] BJ2(double length, double s, double min)
        {
            // Both guards match BJ3 and BJ4. Note that min > s throws.
            if (length < 0 || s <= 0)
                throw new Exception("length,s not valid");
            if (min > s)
                throw new Exception("min less than s");

            // Convert.ToInt32 rounds to nearest, so flag can exceed the true quotient. For
            // example, 1070 / 100 gives 11, and the remainder length - flag * s becomes -30.
            int flag = Convert.ToInt32(length / s);
            // A length under half of s rounds to 0, and the single entry returned is just length.
            if (flag == 0)
            {
                double[] errorJJS = new double[1];
                errorJJS[0] = length - flag * s;
                return errorJJS;
            }

            double last;
            List<double> returnValue = new List<double>();
            // An exact fit returns flag full spacings with no trailing piece.
            if (length - flag * s == 0) //整除
            {
                for (int i = 0; i < flag; i++)
                    returnValue.Add(s);
                return returnValue.ToArray();
            }
            // A short or negative remainder gives up one full spacing to the tail. For example,
            // length 1030, s 100 and min 80 leave 30, so nine 100s are followed by 130. With 1070,
            // the -30 becomes a tail of 70, which is still below min.
            if (length - flag * s < min)
                flag--;

            // The tail always makes the entries sum to length.
            last = length - flag * s;
            for (int i = 0; i < flag; i++)
                returnValue.Add(s);
            returnValue.Add(last);

            return returnValue.ToArray();
        }

        /// <summary>
        /// 3.
        /// 求长度为length 固定最大间距为s 不可能为0的间距数
        /// </summary>
        /// <param name="length"> 长度</param>
        /// <param name="s"> 间距</param>
        /// <param name="min"> 最小间距</param>
        /// <returns></returns>
        public static double[] BJ3(double length, double s, double min)
        {
            if (length < 0 || s <= 0)
                throw new Exception("length,s not valid");
            if (min > s)
                throw new Exception("min less than s");

            // Rounding to nearest means last below can be negative. For example, 1070 / 100 gives
            // count 11 and last -30, so the closing spacings shrink to fit.
            int count = Convert.ToInt32(length / s); //个数取整数
            List<double> returnValue = new List<double>();
            // Because count is rounded, last may be negative, and then the remainder shortens the
            // closing spacings.
            double last = length - count * s;
            if (last == 0) //整除
            {
                for (int i = 0; i < count; i++)
                    returnValue.Add(s);
                return returnValue.ToArray();
            }
            // When s equals min, s - min would be zero in the divisor below. The whole remainder
            // goes on the last spacing instead. With count 0 both loops add nothing, and the array
            // is empty.
            if (s == min)
            {
                int i = 0;
                for (; i < count - 1; i++)
                    returnValue.Add(s);
                for (; i < count; i++)
                    returnValue.Add(s + last);
                return returnValue.ToArray();
            }
            // flag is how many closing spacings share the remainder. For example, length 1030, s 100 and
            // min 80 give a remainder of 30 and flag round(30 / 20) = 2, so the result is eight
            // 100s then two 115s.
            int flag = Math.Max(1, Convert.ToInt32(Math.Abs(last) / (s - min)));
            // When the remainder needs at least as many spacings as there are, the method returns
            // BJ1 with a spacing of length over the rounded count (at least 1). For example,
            // length 150, s 100 and min 80 give count 2 and flag round(2.5) = 2, and BJ1(150, 75)
            // returns two 75s.
            if (count > flag)
            {
                for (int i = 0; i < count - flag; i++)
                    returnValue.Add(s);
                for (int i = count - flag; i < count; i++)
                    returnValue.Add(s + last / flag);
            }
            else
                return BJ1(length, length / (Convert.ToInt32(length / s) == 0 ? Convert.ToInt32(length / s) + 1 : Convert.ToInt32(length / s)));
            return returnValue.ToArray();
        }

        /// <summary>
        /// 4.
        /// 求长度为length 固定最大间距为s 不可能为0的间距数
        /// </summary>
        /// <param name="length"> 长度</param>
        /// <param name="s"> 间距</param>
        /// <param name="min"> 最小间距</param>
        /// <param name="max"> 未使用</param>
        /// <returns> 箍筋与边缘距离</returns>
        public static double[] BJ4(double length, double s, double min, double max)
        {
            return BJ4(length, s, min);
        }
        /// <summary>
        /// 4.
        /// 求长度为length 固定最大间距为s 不可能为0的间距数
        /// </summary>
        /// <param name="length"> 长度</param>
        /// <param name="s"> 间距</param>
        /// <param name="min"> 最小间距</param>
        /// <returns></returns>
        public static double[] BJ4(double length, double s, double min)
        {
            // Same guards as BJ2 and BJ3.
            if (length < 0 || s <= 0)
                throw new Exception("length,s not valid");
            if (min > s)
                throw new Exception("min less than s");

            int count = Convert.ToInt32(length / s); //个数取整数
            // The first and last entries are edge distances, each half the leftover. They are
            // negative when count was rounded up.
            double boundary = (length - count * s) * 0.5;
            List<double> returnValue = new List<double>();

            // A length under half of s gives no inner spacings, only two halves of length.
            if(count == 0)
            {
                returnValue.Add(boundary);
                returnValue.Add(boundary);
                return returnValue.ToArray();
            }
            // Each dropped spacing moves s / 2 to each edge until both edges reach min. For
            // example, length 1030, s 100 and min 50 start at count 10 with edges of 15. Dropping
            // one spacing gives count 9 with edges of 65.
            while ((length - count * s) * 0.5 < min && count > 0)
            {
                count--;
                boundary += s * 0.5;
            }
            // The layout is edge, count spacings of s, edge, and it sums to length.
            returnValue.Add(boundary);
            for (int i = 1; i < count + 1; i++)
                returnValue.Add(s);
            returnValue.Add(boundary);
            return returnValue.ToArray();
        }
        #endregion
        #region 布钢筋
        /// <summary>
        /// The signature shared by BG0_1, BG0_2, BG1 and BG2: a number of gaps and a group size in,
        /// then the group sizes in order.
        /// </summary>
        public delegate int[] BGFunction(int block, int k);
        /// <summary>
        /// BG辅助方法
        /// </summary>
        /// <param name="position"> float 已有位置</param>
        /// <param name="column"> int 布几个点</param>
        /// <returns></returns>
        public static float[] BG_ASSIST(float[] position, int[] column)
        {
            // The result starts with the first position and adds the position at each running
            // total of group sizes. For example, seven positions with groups [3,3] give
            // position[0], position[3] and position[6].
            List<float> pos = new List<float>();
            pos.Add(position[0]);
            int index = 0;
            // The group sizes must sum to at most position.Length - 1, or position[index] goes
            // past the array.
            for (int i = 0; i < column.Length; i++)
            {
                index += column[i];
                pos.Add(position[index]);
            }
            return pos.ToArray();
        }

        public static float[] BG(float[] position, int k, BGFunction bf)
        {
            // The gap count is one less than the number of positions, so the groups cover the
            // spaces between them.
            int[] column = bf(position.Count() - 1, k);
            return BG_ASSIST(position, column);
        }

        /// <summary>
        /// BG1 快到k值为止  不均分快 例如：block=15 k=6 结果为 6，6，3 block=16 k=6 结果为 6，6，4
        /// 矛盾如果n>1 划不满
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG0_1(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");

            // n is the count of full groups and last is the remainder, with 0 <= last < k for the
            // non-negative input allowed.
            int n = blocks / k;
            int last = blocks - n * k;
            List<int> returnValue = new List<int>();

            // An exact fit returns n groups of k. A blocks value of 0 gives an empty array.
            if (last == 0)
            {
                for (int i = 0; i < n; i++)
                    returnValue.Add(k);
                return returnValue.ToArray();
            }
            // Fewer blocks than k yields one group holding all of them.
            if (n == 0)
            {
                returnValue.Add(last);
                return returnValue.ToArray();
            }
            if (k - last < 0)
                throw new Exception("blocks,k not valid");
            // A remainder smaller than half of k is merged into the final full group. For example,
            // 13 with k 6 gives [6,7], while 15 with k 6 keeps [6,6,3] because 3 is not less than
            // 3.
            if (last < k - last && n > 0)
            {
                n--;
                last += k;
            }
            // Full groups come first, and the remainder or merged group goes last.
            for (int i = 0; i < n; i++)
                returnValue.Add(k);
            returnValue.Add(last);
            return returnValue.ToArray();
        }

        /// <summary>
        /// BG2 快到k值为止  均分快 例如：block=15 k=6 结果为6，3，6  block=16 k=6 结果为6，4，6
        /// 矛盾如果n>1 划不满
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG0_2(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");

            int n = blocks / k;
            int last = blocks - n * k;
            List<int> returnValue = new List<int>();

            if (last == 0)
            {
                for (int i = 0; i < n; i++)
                    returnValue.Add(k);
                return returnValue.ToArray();
            }
            // Here the last group is blocks itself, which equals last because n is 0.
            if (n == 0)
            {
                returnValue.Add(blocks);
                return returnValue.ToArray();
            }
            // The same merge rule as BG0_1 applies. The leftover group goes in the middle instead
            // of at the end.
            if (last < k - last)
            {
                n--;
                last += k;
            }
            // Any odd full group goes after the middle. For example, 13 with k 6 merges to [7]
            // plus one 6, giving front 0 and behind 1, so the result is [7,6].
            int front, behind;
            front = n / 2;
            behind = n - front;

            for (int i = 0; i < front; i++)
                returnValue.Add(k);
            returnValue.Add(last);
            for (int i = 0; i < behind; i++)
                returnValue.Add(k);
            return returnValue.ToArray();
        }

        /// <summary>
        /// 均分快
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG1(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");
            List<int> returnValue = new List<int>();
            // Groups of k go on both sides in equal numbers, and the leftover in the middle is cut
            // into equal parts.
            int count = blocks / k;
            int last = blocks % k;
            if (last == 0)
            {
                for (int i = 0; i < count; i++)
                    returnValue.Add(k);
                return returnValue.ToArray();
            }
            if (count == 0)
            {
                returnValue.Add(blocks);
                return returnValue.ToArray();
            }
            // With an odd full count, one group of k joins the remainder in the middle so the
            // sides stay equal.
            if (count % 2 == 0)
                count = count / 2;
            else
            {
                count = (count - 1) / 2; last += k;
            }

            if (last == 0)
            {
                for (int i = 0; i < count * 2; i++)
                    returnValue.Add(k);
                return returnValue.ToArray();
            }

            // The middle part size is the largest divisor of last below k. Since 1 always divides,
            // the middle is always cut evenly. For example, 21 with k 6 gives a middle of 9 cut
            // into three 3s, so the result is [6,3,3,3,6]. 19 with k 6 gives a middle of 7 cut
            // into seven 1s.
            int less = k;
            for (int i = k - 1; i > 0; i--)
            {
                if (last % i == 0)
                {
                    less = i;
                    break;
                }
            }
            // sum is the number of middle parts, so sum * left == last, and the groups add up to
            // blocks.
            int left = less;
            int sum = last / left;
            for (int i = 0; i < count; i++)
                returnValue.Add(k);
            for (int i = 0; i < sum; i++)
                returnValue.Add(left);
            for (int i = 0; i < count; i++)
                returnValue.Add(k);
            return returnValue.ToArray();
        }
        /// <summary>
        /// 均分快
        /// </summary>
        /// <param name="blocks"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static int[] BG2(int blocks, int k)
        {
            if (blocks < 0 || k <= 0)
                throw new Exception("blocks,k not valid");
            List<int> returnValue = new List<int>();
            int count = blocks / k;
            int last = blocks % k;

            if (last == 0) //整除
            {
                for (int i = 0; i < count; i++)
                    returnValue.Add(k);
                return returnValue.ToArray();
            }
            // With one full group or none, the whole count is a single group.
            if (count == 0 || count == 1)
                return new int[] { blocks };
            // Exactly two full groups and a remainder are split three ways, for example 14 with k
            // 6 gives [5,4,5].
            if (count == 2)
                return divide3(blocks);

            #region 法二
            // front groups of k sit on each side, and the middle then holds between 2k + 1 and 4k
            // - 1 blocks.
            int front = count / 2;
            front--;
            // For example, 40 with k 6 gives count 6, front 2 and middle 16. That is not below 13
            // or above 16, so the three-way split [5,6,5] is used, giving [6,6,5,6,5,6,6].
            last = blocks - front * 2 * k;
            int[] one = divide3(last);
            for (int i = 0; i < front; i++)
                returnValue.Add(k);
            returnValue.AddRange(one);
            for (int i = 0; i < front; i++)
                returnValue.Add(k);
            // An even middle just above 2k is halved. For example, 50 with k 12 gives middle 26,
            // which is below 27, so the result is [12,13,13,12].
            if (last % 2 == 0 && last < 2 * k + k / 4)
            {
                List<int> temp = new List<int>();
                for (int i = 0; i < front; i++)
                    temp.Add(k);
                temp.Add(last / 2);
                temp.Add(last / 2);
                for (int i = 0; i < front; i++)
                    temp.Add(k);
                return temp.ToArray();
            }
            // An even middle above 2k + 3k/4 is cut in four. The outer parts are the ceiling and
            // the inner parts the floor of half of last / 2.
            if (last % 2 == 0 && last > 2 * k + k * 3 / 4)
            {
                List<int> temp = new List<int>();
                int sum = last / 2;
                for (int i = 0; i < front; i++)
                    temp.Add(k);
                temp.Add(sum / 2 + sum % 2);
                temp.Add(sum / 2);
                temp.Add(sum / 2);
                temp.Add(sum / 2 + sum % 2);
                for (int i = 0; i < front; i++)
                    temp.Add(k);
                return temp.ToArray();
            }
            #endregion
            return returnValue.ToArray();
        }
        /// <summary>
        /// Splits into three parts that differ by at most one and stay symmetric. One extra goes to
        /// the middle, and two extras go one to each outer part. For example, 16 gives [5,6,5] and
        /// 14 gives [5,4,5].
        /// </summary>
        private static int[] divide3(int block)
        {
            int[] ret = new int[3] { block / 3, block / 3, block / 3 };
            int last = block % 3;
            if (last == 1)
                ret[1]++;
            if (last == 2)
            {
                ret[0]++;
                ret[2]++;
            }
            return ret;
        }
        #endregion
        #region 1,2,(3)类腰筋
        /// <summary>
        /// 一类腰筋
        /// </summary>
        /// <param name="diameter"> 直径</param>
        /// <param name="type"> 钢筋类型 CalveFen.DesignTool.Option.BarSpec</param>
        /// <param name="C"> 钢筋净距</param>
        /// <returns></returns>
        public static double YM1(int diameter, int type, int C)
        {
            // The result is 20 times the diameter, for example 320 for 16. YM1, YM2 and YM3 return
            // the same value.
            return Math.Ceiling(20.0 * diameter);
        }
        /// <summary>
        /// 二类腰筋
        /// </summary>
        /// <param name="diameter"></param>
        /// <param name="type"></param>
        /// <param name="C"></param>
        /// <returns></returns>
        public static double YM2(int diameter, int type, int C)
        {
            return Math.Ceiling(20.0 * diameter);
        }
        /// <summary>
        /// 三类腰筋
        /// </summary>
        /// <returns></returns>
        public static double YM3(int diameter, int type, int C)
        {
            return Math.Ceiling(20.0 * diameter);
        }
        #endregion


        #region 分点
        /// <summary>
        /// 1.
        /// </summary>
        /// <param name="havePos"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static Point[] DivdePoisiton(float[] havePos, int count)
        {
            // Integer division already truncates here. last is how many positions are left over
            // after count equal steps.
            int rate = Convert.ToInt32(havePos.Length / count);
            int last = havePos.Length % count;

            // Indices in the first half step by rate from the start. Those in the second half are
            // shifted by last so the final index lines up with the end of havePos. For example, 10
            // positions with count 6 give rate 1, last 4 and indices [0,1,2,7,8,9].
            int[] pos = new int[count];
            for (int i = 0; i < pos.Length; i++)
            {
                if (i < pos.Length / 2)
                    pos[i] = i * rate;
                else
                    pos[i] = i * rate + last;
            }

            // There is one pair per two indices. A count below 4 matches neither branch and
            // returns pairs left at (0,0).
            Point[] returnValue = new Point[Convert.ToInt32(count / 2)];
            // For exactly four indices the pairs are the fixed index pairs (0,2) and (1,3), not
            // values taken from pos.
            if (pos.Length == 4)
            {
                returnValue[0].X = 0;
                returnValue[0].Y = 2;
                returnValue[1].X = 1;
                returnValue[1].Y = 3;
            }
            else if (pos.Length > 4)
            {
                // The first and last pairs are set apart. Each inner pair joins the index at first
                // with the one three steps later. For the six-index example the pairs are (0,2),
                // (1,8) and (7,9).
                returnValue[0].X = 0;
                returnValue[0].Y = pos[2];
                int first = 1, three = 4;
                // The loop skips both ends, so five or six indices produce only the two end pairs
                // plus at most one inner pair.
                for (int i = 1; i < returnValue.Length - 1; i++)
                {
                    returnValue[i].X = pos[first];
                    returnValue[i].Y = pos[three];
                    first += 2;
                    three += 2;
                }
                // The last pair joins the third-last and last indices, so the final position is
                // always reached.
                returnValue[returnValue.Length - 1].X = pos[pos.Length - 3];
                returnValue[returnValue.Length - 1].Y = pos[pos.Length - 1];
            }
            return returnValue;
        }

        /// <summary>
        /// 2.
        /// </summary>
        /// <param name="havePos"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static float[] DivedePosition(float[] havePos, int count)
        {
            // This uses the same rate and leftover as DivdePoisiton, but it returns the position
            // values rather than index pairs.
            int rate = Convert.ToInt32(havePos.Length / count);
            int last = havePos.Length % count;

            float[] returnValue = new float[count];
            for (int i = 0; i < returnValue.Length; i++)
            {
                // The middle index i == count / 2 stays unshifted here, while DivdePoisiton shifts
                // it. For example, 10 positions with count 4 give rate 2 and last 2, which pick
                // havePos[0], [2], [4] and [8].
                if (i <= count / 2)
                    returnValue[i] = havePos[i * rate];
                else
                    returnValue[i] = havePos[i * rate + last];
            }

            return returnValue;
        }
        #endregion
    }
}
