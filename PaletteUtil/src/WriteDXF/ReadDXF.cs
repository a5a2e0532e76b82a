/*
 * Reads LWPOLYLINE and CIRCLE entities from a DXF file into PaletteUtil objects. For each type,
 * one full scan of a temporary copy of the file gathers the code and value lines of every matching
 * entity in the ENTITIES section into one text block per entity. Each block is then parsed into a
 * Polyline2D or a Circle2D and appended to m_objects. Because nothing here clears m_objects,
 * results build up across calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Globalization;
using PaletteUtil;

namespace WriteDXF
{
	public class ReadDXF
	{
		/// <summary>
		/// Holds one group code and its value, each taken from one trimmed line. index is always
		/// set to 0.
		/// </summary>
		private class Codes
		{
			public int index;
			public string value1 = "";
			public string value2 = "";
		}

		/// <summary>
		/// Within one call, every polyline is added before any circle, whatever their order in the
		/// file.
		/// </summary>
		public List<Object2D> m_objects=new List<Object2D>();

		/// <summary>
		/// 获取所有poline
		/// </summary>
		/// <returns></returns>
		public List<Polyline2D> GetPolyline()
		{
			// Picks out the Polyline2D entries from m_objects in their stored order.
			List<Polyline2D> plineLst = new List<Polyline2D>();
			for (int i = 0; i < m_objects.Count; i++)
			{
				if (m_objects[i] is Polyline2D)
				{
					plineLst.Add((Polyline2D)m_objects[i]);
				}
			}
			return plineLst;
		}

		public void ReadDXF_Objects(string dxfFile)
		{
			List<string> dxfLst = new List<string>();
			//轮廓线
			ReadObject_InDXF(dxfFile, "LWPOLYLINE", dxfLst);
			for (int i = 0; i < dxfLst.Count; i++)
			{
				Polyline2D pLine = new Polyline2D(2);
				this.ReadPolyline(pLine, dxfLst[i]);
				m_objects.Add(pLine);
			}
			dxfLst.Clear();

			ReadObject_InDXF(dxfFile, "CIRCLE", dxfLst);
			for (int i = 0; i < dxfLst.Count; i++)
			{
				// ReadCircle overwrites the center and radius given here.
				Circle2D circle = new Circle2D(0f,0f,1f);
				this.ReadCircle(circle, dxfLst[i]);
				m_objects.Add(circle);
			}
		}

		/// <summary>
		/// 返回某个对象在DXF中的代码
		/// </summary>
		/// <param name="dxfFile"></param>
		/// <param name="strObject"></param>
		/// <param name="strCodeList"></param>
		private void ReadObject_InDXF(string dxfFile, string strObject, List<string> strCodeList)
		{
			// The input is read from a temporary copy. The copy is deleted when the scan
			// finishes, whether or not it succeeds.
			string tmpBase = Path.GetTempFileName();
			string tmp = tmpBase + ".dxf";
			try
			{
			File.Copy(dxfFile, tmp, true);
			using (StreamReader reader = new StreamReader(tmp, System.Text.Encoding.Default))
			{
				string strDxf = "";
				string tmpObject = "";
				Codes code;
				code = ReadCode(reader);
				// The file is read as pairs of code and value lines until a value of EOF. A file
				// without one makes ReadCode call Trim on the null that ReadLine returns at the
				// end of the stream, which throws.
				while (code.value2 != "EOF")
				{
					if (code.value1 == "0" && code.value2 == "SECTION")
					{
						code = ReadCode(reader);
						if (code.value2 == "ENTITIES")
						{
							code = ReadCode(reader);
							while (code.value2 != "ENDSEC")
							{
								// Group code 0 starts a new entity. The block gathered for the
								// previous matching entity is flushed, and the new entity's type
								// becomes current.
								if (code.value1 == "0")
								{
									if (strDxf != "")
									{
										strCodeList.Add(strDxf);
										strDxf = "";
									}
									tmpObject = code.value2;
								}

								if (tmpObject == strObject)
								{
									// Each pair is stored as two CRLF-ended lines, so a
									// StringReader can later read the block back as pairs.
									strDxf = strDxf + code.value1 + "\r\n" + code.value2 + "\r\n";
								}
								code = ReadCode(reader);
							}
							// The last matching entity before ENDSEC has no following code 0, so
							// it is flushed here.
							if (strDxf != "")
							{
								strCodeList.Add(strDxf);
								strDxf = "";
							}
						}
					}
					else
						code = ReadCode(reader);
				}
				reader.Close();
				File.Delete(tmp);
			}
			}
			finally
			{
				File.Delete(tmp);
				File.Delete(tmpBase);
			}
		}

		/// <summary>
		/// 读取2D polyline
		/// </summary>
		/// <param name="polyline"></param>
		/// <param name="strDxf"></param>
		private void ReadPolyline(Polyline2D polyline,string strDxf)
		{
			StringReader reader = new StringReader(strDxf);
			// ReadNextCode skips pairs until the requested code, so codes 8, 90 and 70 must appear
			// in that order. A flag of 1 marks the polyline closed, and any other value leaves it
			// open.
			polyline.Layer = ReadNextCode(reader, 8);
			string val = ReadNextCode(reader, 90);
			polyline.SetCount(Convert.ToInt32(val));
			val = ReadNextCode(reader, 70);
			polyline.IsClosed = Convert.ToInt32(val) == 1 ? true : false;
			string res = reader.ReadToEnd();
			// Turning line breaks into commas and adding a leading comma makes every pair read
			// ",code,value,". The text is then cut from the first vertex and split at each ",10,".
			// For example, ",10,1,20,2,42,0.5,10,3,20,4," splits into "1,20,2,42,0.5," and
			// "3,20,4,".
			res = "," + res.Replace("\r\n", ",");
			int nIndex=res.IndexOf(",10,");
			res = res.Substring(nIndex,res.Length-nIndex);
			string[] strs = res.Split(new string[] { ",10," }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < strs.Length; i++)
			{
				string str = ",10," + strs[i];
				// GetFirstStringValue needs a comma after each value to find where that value
				// ends.
				if (!str.EndsWith(","))
				{
					str = str + ",";
				}
				PointF pt;
				float bg;
				ReadPoint(str, out pt, out bg);
				// Vertices are indexed by their position among the split pieces, starting at 0.
				polyline.SetVertexes(i, pt, bg);
			}
		}

		/// <summary>
		/// 读取2D circle
		/// </summary>
		/// <param name="circle"></param>
		/// <param name="strDxf"></param>
		private void ReadCircle(Circle2D circle,string strDxf)
		{
			StringReader reader = new StringReader(strDxf);
			circle.Layer	= ReadNextCode(reader, 8);
			string strx		= ReadNextCode(reader, 10);
			string stry		= ReadNextCode(reader, 20);
			string strz		= ReadNextCode(reader, 30);
			string radius	= ReadNextCode(reader, 40);
			// The Z value is read only to move past it. Numbers are parsed with the invariant
			// culture, matching the dot-decimal format of DXF.
			circle.Center	= new PointF(Convert.ToSingle(strx, CultureInfo.InvariantCulture), Convert.ToSingle(stry, CultureInfo.InvariantCulture));
			circle.Radius   = Convert.ToSingle(radius, CultureInfo.InvariantCulture);
		} // End of ReadCircle().

		private Codes ReadCode(StreamReader reader)
		{
			Codes code = new Codes();
			// Both lines are trimmed so that a space-padded code such as "  8" compares equal to
			// "8". ReadNextCode does the same.
			code.value1 = reader.ReadLine().Trim();
			code.value2 = reader.ReadLine().Trim();
			code.index = 0;
			return code;
		}
		#region 读取DXF文件相关函数定义

		/// <summary>
		/// 读取一组DXF代码。
		/// 一般情况下，DXF文件的一行定义一行代码，每一行代码，包含两个取值。
		/// Codes类用于保存读取的代码以及取值，index标识该代码是否被读取。
		/// </summary>
		/// <param name="reader">StringReader，用于读取DXF代码的读取器</param>
		/// <returns>读取的代码</returns>
		private static Codes ReadNextCode(StringReader reader)
		{
			Codes nextCode = new Codes();
			nextCode.value1 = reader.ReadLine().Trim();
			nextCode.value2 = reader.ReadLine().Trim();
			nextCode.index = 0;

			return nextCode;
		} // End of ReadNextCode();

		/// <summary>
		/// 读取具有特定代码（由mathcCode指定）的代码的取值。
		/// </summary>
		/// <param name="reader">StringReader，用于读取DXF代码的读取器</param>
		/// <param name="mathcCode">具有特定的代码</param>
		/// <returns>读取的代码的值</returns>
		private static string ReadNextCode(StringReader reader, int mathcCode)
		{
			Codes nextTag = null;

			do
			{
				// Pairs before the match are discarded, so the reader ends just past it. A code
				// that never appears runs the reader to its end, where ReadLine returns null and
				// Trim throws.
				nextTag = ReadNextCode(reader);
			} while (nextTag.value1 != mathcCode.ToString());

			return nextTag.value2;
		} // End of ReadNextCode().

		/// <summary>
		/// 从DXF代码字符串中读取代码首次出现的代码取值。
		/// </summary>
		/// <param name="dxf">DXF代码，只包含与读取相关的少部分代码</param>
		/// <param name="match">使用的匹配字符串</param>
		/// <returns></returns>
		private static string GetFirstStringValue(string dxf, string match)
		{
			if (dxf.IndexOf(match) >= 0)
			{
				// The value is the text between the match and the next comma. In ",10,1.5,20,2.0,"
				// a match of ",20," returns "2.0", and a missing match returns an empty string.
				int iStart = dxf.IndexOf(match) + match.Length;
				int iEnd = dxf.IndexOf(",", iStart);
				string res = dxf.Substring(iStart, iEnd - iStart);
				return res;
			}
			return "";
		} // End of GetFirstStringValue().

		/// <summary>
		/// 从DXF代码中读取顶点的坐标值。
		/// </summary>
		/// <param name="dxf">DXF代码，只包含与读取相关的少部分代码</param>
		/// <param name="pt">顶点坐标</param>
		/// <param name="bg">凹凸度</param>
		private static void ReadPoint(string dxf, out PointF pt, out float bg)
		{
			// The bulge stays 0 when the vertex has no code 42.
			bg = 0;
			string val1 = GetFirstStringValue(dxf, ",10,");
			string val2 = GetFirstStringValue(dxf, ",20,");
			string val3 = GetFirstStringValue(dxf, ",42,");
			pt = new PointF(Convert.ToSingle(val1, CultureInfo.InvariantCulture), Convert.ToSingle(val2, CultureInfo.InvariantCulture));
			if (val3 != "")
			{
				bg = Convert.ToSingle(val3, CultureInfo.InvariantCulture);
			}
		} // End of ReadPoint().
		#endregion 读取DXF文件相关函数定义
	}
}
