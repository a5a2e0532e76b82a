/*
 * Turns space-separated token strings into lists, expanding "count*value" tokens into repeated
 * values, and parses the tokens as double, float or int through shared string parsing. It also
 * joins any sequence back into space-separated text and converts chainage text such as "K1+233" to
 * metres and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace CalveFen
{
 public    class ParseString
    {
        public static string    CombineToString(System.Collections.IEnumerable arr )
        {
         StringBuilder str=new StringBuilder ();
            // Each item gets a trailing space and the last one is trimmed off, so {1,2} gives "1
            // 2" and an empty sequence gives "". A null item throws on ToString.
            foreach (var item in  arr )
            {
                str.Append(item.ToString()+" ");
            }
            return str.ToString().Trim();
        }
        /// <summary>
        /// 解析为数组,可以快速生成带规律的规律
        /// </summary>
        /// <param name="str">1*0  5*6</param>
        /// <returns>0,6,6,6,6,6</returns>
        public static List<string> ParaseToString(string str)
        {
            str = str.Trim();
            List<string> arr = new List<string>();
            char[] split = new char[1] {' '};
            // Only spaces separate tokens, and runs of spaces give no empty tokens.
            string[] strsplit = str.Split(split, StringSplitOptions.RemoveEmptyEntries );
            for (int i = 0; i < strsplit .Length ; i++)
            {
                if (strsplit [i].Contains("*"))
                {
                    // Splits at the first '*': "5*6" gives count 5 and value "6", "2*3*4" gives
                    // count 2 and value "3*4". A count of zero or less adds nothing, and a count
                    // that is not an integer makes int.Parse throw.
                    int idex = strsplit[i].IndexOf("*");
                    string s1 = strsplit[i].Substring(0, idex);
                    string s2 = strsplit[i].Substring(idex + 1, strsplit[i].Length - idex - 1);
                    int count = int.Parse(s1);
                    for (int j = 0; j < count; j++)
                    {
                        arr.Add(s2);
                    }
                }
                else
                {
                    arr.Add(strsplit[i]);
                }
            }

            return arr;
        }
        public static List<double> ParaseToDouble(string str)
        {
            // An empty trim set makes TrimStart and TrimEnd remove whitespace.
            str=  str.TrimStart(new char[0]);
            str = str.TrimEnd(new char[0]);
            List <string> strarr = ParaseToString(str);
            // The list is filled with zeros first so that index assignment below is in range.
            List<double> arr = new List<double>(new double[strarr.Count]);
            for (int i = 0; i < strarr.Count ; i++)
            {
                // Parsing uses the current culture, and any token that is not a number throws.
                arr[i] = double.Parse(strarr[i]);
            }
            return arr;
        }
        public static List<float> ParaseToSingle(string str)
        {
            str = str.TrimStart(new char[0]);
            str = str.TrimEnd(new char[0]);
            List<string> strarr = ParaseToString(str);
            List<float> arr = new List<float>(new float[strarr.Count]);
            for (int i = 0; i < strarr.Count; i++)
            {
                arr[i] = float .Parse(strarr[i]);
            }
            return arr;
        }
        public static List<int> ParaseToInt32(string str)
        {
            // No trimming here; ParaseToString trims the input itself.
            List<string> strarr = ParaseToString(str);
            List<int> arr = new List<int>(new int[strarr.Count]);
            for (int i = 0; i < strarr.Count; i++)
            {
                arr[i] = int.Parse(strarr[i]);
            }
            return arr;
        }
        /// <summary>
        /// 把K1+233这种字符串转换为double (单位：米)
        /// </summary>
        /// <param name="strmile"></param>
        /// <returns></returns>
        public static double ParaseToMile(string strmile)
        {
            string s1 = strmile;
           // Removing the leading K and the plus joins kilometres and metres as digits: "K1+233"
           // becomes "1233" and so 1233 metres, which holds only when the metre part has three
           // integer digits, as the formatter below writes it.
           string mi= s1.TrimStart(new char[] { 'K' });
           mi = mi.Replace("+", "");
        return    Convert.ToDouble(mi);
        }
        /// <summary>
        /// 把double 转换为K1+344样式
        /// </summary>
        /// <param name="mile"></param>
        /// <returns></returns>
            public static string ParaseToMile(double mile)
        {
          // The cast truncates toward zero: 1234.5 gives 1 kilometre and 234.5 metres, written as
          // "K1+234.500".
          int m=  (int)( mile / 1000);
          mile -= m * 1000;
          return string.Format("K{0}+{1:000.000}",m,mile);
        }
    }
}
