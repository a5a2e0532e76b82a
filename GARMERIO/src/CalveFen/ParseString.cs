/*
 * Converts between space-separated text and lists of values, using a run-length shorthand in which
 * "n*v" stands for n repeats of v. It also converts mileage stations between a number and
 * "K{km}+{m}" text. ParaseToString expands the shorthand and the typed ParaseTo methods parse its
 * tokens. The two-argument CombineToString writes the shorthand back, so its output can be fed
 * straight into ParaseToDouble. All members are static and keep no state.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace CalveFen
{
    public class ParseString
    {
        #region 合并字符串
        /// <summary>
        /// Joins each item's ToString() with single spaces. The final Trim drops the trailing
        /// separator, so an empty sequence gives "". A null item throws NullReferenceException at
        /// item.ToString().
        /// </summary>
        public static string CombineToString(IEnumerable arr)
        {
            StringBuilder str = new StringBuilder();
            foreach (object item in arr)
            {
                str.Append(item.ToString() + " ");
            }
            return str.ToString().Trim();
        }

        /// <summary>
        /// Compresses runs of near-equal values into the "n*v" shorthand, printing each value with
        /// dec decimals. For [1.0, 1.0, 1.0, 2.5] and dec = 2 the result is "3*1.00 2.50", and an
        /// empty list gives "".
        /// </summary>
        public static string CombineToString(List<double> arr, int dec)
        {
            List<int> numSame = new List<int>();
            List<Double> valueSame = new List<double>();

            for (int i = 0; i < arr.Count; i++)
            {
                // valueSame.Count is 0 only on the first pass, so arr[i - 1] is never read at i =
                // 0. Each value is compared with the element just before it, not with the first
                // value of its run. A slow drift made of steps under 0.001 therefore stays in one
                // run and prints as the run's first value.
                if (valueSame.Count == 0 || Math.Abs(arr[i] - arr[i - 1]) > 0.001)
                {
                    numSame.Add(1);
                    valueSame.Add(arr[i]);
                }
                else
                {
                    numSame[numSame.Count - 1]++;
                }
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < numSame.Count; i++)
            {
                if (numSame[i] == 1)
                {
                    // The format string is built at run time, so dec = 3 yields "{0:F3}".
                    string t = string.Format("{0:F" + dec + "}", valueSame[i]);
                    sb.Append(t);
                    sb.Append(" ");
                }
                else if (numSame[i] > 1)
                {
                    string t = string.Format("{0}*{1:F" + dec + "}", numSame[i], valueSame[i]);
                    sb.Append(t);
                    sb.Append(" ");
                }
                else
                {
                    throw new Exception("不应该发生的代码。");
                }
            }
            return sb.ToString().Trim(); 
        }

        #endregion

        #region 字符串分割
        #region string
        /// <summary>
        /// Splits on spaces only, so tabs are not separators. Each token holding '*' is split at
        /// its first '*' into a count and a value: "3*1.5 2" gives ["1.5", "1.5", "1.5", "2"]. A
        /// count of zero or below adds nothing, and a count that int.Parse rejects throws
        /// FormatException.
        /// </summary>
        public static List<string> ParaseToString(string str)
        {
            str = str.Trim();
            List<string> vr = new List<string>();
            char[] cs1 = { ' ' };
            string[] ss1 = str.Split(cs1, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < ss1.Length; i++)
            {
                if (ss1[i].Contains("*"))
                {
                    int index = ss1[i].IndexOf("*");
                    string strCt = ss1[i].Substring(0, index);
                    string strV = ss1[i].Substring(index + 1, ss1[i].Length - index - 1);
                    int numCt = int.Parse(strCt);
                    for (int j = 0; j < numCt; j++)
                    {
                        vr.Add(strV);
                    }
                }
                else
                {
                    vr.Add(ss1[i]);
                }
            }

            return vr; 
        }
        #endregion
        #region Double
        /// <summary>
        /// Expands the shorthand through ParaseToString and parses every token with double.Parse,
        /// so a non-numeric token throws. The list is pre-filled with zeros so that indexed
        /// assignment is valid.
        /// </summary>
        public static List<double> ParaseToDouble(string str)
        {
            str = str.TrimStart();
            str = str.TrimEnd();
            List<string> vsr = ParaseToString(str);
            List<double> vr = new List<double>(new double[vsr.Count]);

            for (int i = 0; i < vsr.Count; i++)
            {
                vr[i] = double.Parse(vsr[i]);
            }
            
            return vr; 
        }
        #endregion

        #region Float
        public static List<float> ParaseToSingle(string str)
        {
            str = str.TrimStart();
            str = str.TrimEnd();
            List<string> vsr = ParaseToString(str);
            List<float> vr = new List<float>(new float[vsr.Count]);

            for (int i = 0; i < vsr.Count; i++)
            {
                vr[i] = float.Parse(vsr[i]);
            }
            
            return vr; 
        }
        #endregion

        #region Int32
        /// <summary>
        /// Leaves trimming to ParaseToString, which trims the input itself.
        /// </summary>
        public static List<Int32> ParaseToInt32(string str)
        {
            List<string> vsr = ParaseToString(str);
            List<Int32> vr = new List<Int32>(new Int32[vsr.Count]);

            for (int i = 0; i < vsr.Count; i++)
            {
                vr[i] = Int32.Parse(vsr[i]);
            }

            return vr;
        }
        #endregion
        #endregion

        #region 与桩号之间的转换
        /// <summary>
        /// Index 0 gives prefix + "0". Any other index is padded to at least two digits, so 5 gives
        /// prefix + "05" and 123 gives prefix + "123".
        /// </summary>
        public static string ParaseToPillarIndex(string strPrx, int index)
        {
            if (index == 0)
            {
                return strPrx + string.Format("{0:0}", index);
            }
            else
            {
                return strPrx + string.Format("{0:00}", index);
            }
        }
        /// <summary>
        /// Leading 'K' characters are removed; the text before '+' is kilometres and the text after
        /// it is metres. For example, "K12+345.6" gives 12 * 1000 + 345.6 = 12345.6. Input without
        /// '+' throws at strMs[1].
        /// </summary>
        public static double ParaseToMile(string strmile)
        {
            string strM2 = strmile.TrimStart('K');
            string[] strMs = strM2.Split('+');
            double mK = Convert.ToDouble(strMs[0]) * 1000;
            double mM = Convert.ToDouble(strMs[1]);
            return mK + mM;
        }

        public static string ParaseToMile(double mile)
        {
            // The cast truncates toward zero, so 12345.678 gives mK = 12 and a metre part of
            // 345.678. That is formatted as "K12+345.678", with the metres padded to three integer
            // digits.
            Int32 mK = (Int32)(mile / 1000);
            mile -= mK * 1000;
            return string.Format("K{0}+{1:000.000}", mK, mile);
        }

        /// <summary>
        /// pre selects 0 to 9 decimals for the metre part, and any other value falls back to three,
        /// as in the one-argument overload. For 12345.678 and pre = 1 the result is "K12+345.7".
        /// </summary>
        public static string ParaseToMile(double mile, Int32 pre)
        {
            Int32 mK = (Int32)(mile / 1000);
            mile -= mK * 1000;
            string strR = "";
            switch (pre)
            {
                case 0:
                    strR = string.Format("K{0}+{1:000}", mK, mile);
                    break;

                case 1:
                    strR = string.Format("K{0}+{1:000.0}", mK, mile);
                    break;

                case 2:
                    strR = string.Format("K{0}+{1:000.00}", mK, mile);
                    break;

                case 3:
                    strR = string.Format("K{0}+{1:000.000}", mK, mile);
                    break;

                case 4:
                    strR = string.Format("K{0}+{1:000.0000}", mK, mile);
                    break;

                case 5:
                    strR = string.Format("K{0}+{1:000.00000}", mK, mile);
                    break;

                case 6:
                    strR = string.Format("K{0}+{1:000.000000}", mK, mile);
                    break;

                case 7:
                    strR = string.Format("K{0}+{1:000.0000000}", mK, mile);
                    break;

                case 8:
                    strR = string.Format("K{0}+{1:000.00000000}", mK, mile);
                    break;

                case 9:
                    strR = string.Format("K{0}+{1:000.000000000}", mK, mile);
                    break;

                default:
                    strR = string.Format("K{0}+{1:000.000}", mK, mile);
                    break;
            }

            return strR;
        }
        #endregion
    }
}
