/*
 * Writes named values to an XmlTextWriter as simple elements and reads them back from an
 * XmlElement by child name. Scalars become <Name>text</Name>. Arrays become a <Name> element
 * holding one <value> child per item, which the list readers collect with SelectSingleNode and
 * SelectNodes. Every typed reader first fetches text through the string or List<string> overload
 * and then converts it, so a missing scalar element raises XmlException from the string reader.
 * Doubles and floats use the invariant culture on both sides, so writer and reader agree on the
 * decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CalveFen
{
    /// <summary> Helper utility for serialize and deserialize. </summary>
    public static class XmlHelper
    {
        // -------------   write xml -----------------------

        #region serialize

        // Write
        public static void WritePara(XmlTextWriter myWriter, string Name, string Value)
        {
            myWriter.WriteStartElement(Name);       // <Name>
            myWriter.WriteString(Value);            // Value
            myWriter.WriteEndElement();             // </Name>
        }

        public static void WritePara(XmlTextWriter myWriter, string Name, double value)
        {
            // Numbers are written and read in the invariant culture, so a file reads the same on
            // a machine with a comma decimal separator.
            WritePara(myWriter, Name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WritePara(XmlTextWriter myWriter, string Name, float value)
        {
            WritePara(myWriter, Name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WritePara(XmlTextWriter myWriter, string Name, int value)
        {
            // Written without an explicit culture, matching the int reader, which parses with
            // Convert.ToInt32 and no culture.
            WritePara(myWriter, Name, value.ToString());
        }

        public static void WritePara(XmlTextWriter myWriter, string Name, bool value)
        {
            // bool.ToString gives "True" or "False", which Convert.ToBoolean in the matching
            // reader accepts.
            WritePara(myWriter, Name, value.ToString());
        }

        public static void WritePara(XmlTextWriter myWriter, string Name, double[] value)
        {
            myWriter.WriteStartElement(Name);       // <Name>
            // An empty array writes the Name element with no children, which the list readers turn
            // into an empty list.
            for (int i = 0; i < value.Length; i++)
            {
                WritePara(myWriter, "value", value[i].ToString(CultureInfo.InvariantCulture)); // <value>value</value>
            }
            myWriter.WriteEndElement();             // </Name>
        }

        public static void WritePara(XmlTextWriter myWriter, string Name, float[] value)
        {
            myWriter.WriteStartElement(Name);       // <Name>
            for (int i = 0; i < value.Length; i++)
            {
                WritePara(myWriter, "value", value[i].ToString(CultureInfo.InvariantCulture)); // <value>value</value>
            }
            myWriter.WriteEndElement();             // </Name>
        }

        public static void WritePara(XmlTextWriter myWriter, string Name, int[] value)
        {
            myWriter.WriteStartElement(Name);       // <Name>
            for (int i = 0; i < value.Length; i++)
            {
                WritePara(myWriter, "value", value[i].ToString()); // <value>value</value>
            }
            myWriter.WriteEndElement();             // </Name>
        }

        #endregion

        // ----------  read xml  -------------------------

        #region deserialize

        public static void ReadPara(XmlElement element, string Name, out string value)
        {
            XmlNodeList nodeList = element.ChildNodes;          // 获取节点数据
            // Only direct children are searched. The first one whose Name matches wins, so any
            // later duplicates are ignored.
            for (int i = 0; i < nodeList.Count; i++)
            {
                if (nodeList[i].Name == Name)
                {
                    // InnerText returns the unescaped text, so entities written by WriteString
                    // reach the caller as the original characters.
                    value = nodeList[i].InnerText;
                    return;
                }
            }
            throw new XmlException("读取XML数据文件发生错误！");   // 不能返回空值。
        }

        public static void ReadPara(XmlElement element, string Name, out List<string> value)
        {
            value = new List<string>();
            // SelectSingleNode treats Name as an XPath relative to element, so it picks the first
            // direct child with that name. If none exists, One is null and the next line throws
            // NullReferenceException rather than XmlException.
            XmlNode One = element.SelectSingleNode(Name);
            // Only children named "value" are taken, in document order, matching what the array
            // writers emit.
            XmlNodeList List = One.SelectNodes("value");

            for (int i = 0; i < List.Count; i++)
            {
                value.Add(List[i].InnerXml);
            }
        }

        public static void ReadPara(XmlElement element, string Name, out double value)
        {
            string val = "";
            ReadPara(element, Name, out val);
            // Invariant culture matches the writer, so "1.5" parses as 1.5 whatever the machine's
            // locale. Text that is not a number throws FormatException.
            value = Convert.ToDouble(val, CultureInfo.InvariantCulture);
        }

        public static void ReadPara(XmlElement element, string Name, out float value)
        {
            string val = "";
            ReadPara(element, Name, out val);
            value = Convert.ToSingle(val, CultureInfo.InvariantCulture);
        }

        public static void ReadPara(XmlElement element, string Name, out int value)
        {
            string val = "";
            ReadPara(element, Name, out val);
            value = Convert.ToInt32(val);
        }

        public static void ReadPara(XmlElement element, string Name, out bool value)
        {
            string val = "";
            ReadPara(element, Name, out val);
            value = Convert.ToBoolean(val);
        }

        public static void ReadPara(XmlElement element, string Name, out List<double> value)
        {
            List<string> val = new List<string>();
            // The raw strings of the <value> children are read first and then converted one by
            // one. A bad item throws, so the caller gets no list at all.
            ReadPara(element, Name, out val);
            value = new List<double>();
            for (int i = 0; i < val.Count; i++)
            {
                value.Add(Convert.ToDouble(val[i], CultureInfo.InvariantCulture));
            }
        }

        public static void ReadPara(XmlElement element, string Name, out List<float> value)
        {
            List<string> val = new List<string>();
            ReadPara(element, Name, out val);
            value = new List<float>();
            for (int i = 0; i < val.Count; i++)
            {
                value.Add(Convert.ToSingle(val[i], CultureInfo.InvariantCulture));
            }
        }

        public static void ReadPara(XmlElement element, string Name, out List<int> value)
        {
            List<string> val = new List<string>();
            ReadPara(element, Name, out val);
            value = new List<int>();
            for (int i = 0; i < val.Count; i++)
            {
                value.Add(Convert.ToInt32(val[i]));
            }
        }

        public static void ReadPara(XmlElement element, string Name, out float[] value)
        {
            List<string> val = new List<string>();
            ReadPara(element, Name, out val);
            // The array is sized from the number of <value> children, so an empty container yields
            // a zero-length array.
            value = new float[val.Count];
            for (int i = 0; i < val.Count; i++)
            {
                value[i] = Convert.ToSingle(val[i], CultureInfo.InvariantCulture);
            }
        }

        public static void ReadPara(XmlElement element, string Name, out double[] value)
        {
            List<string> val = new List<string>();
            ReadPara(element, Name, out val);
            value = new double[val.Count];
            for (int i = 0; i < val.Count; i++)
            {
                value[i] = Convert.ToDouble(val[i], CultureInfo.InvariantCulture);
            }
        }
        #endregion
    }
}
