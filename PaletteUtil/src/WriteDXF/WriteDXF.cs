/*
 * Writes a DXF drawing as text, with each group code on one line and its value on the next, all
 * through a single StreamWriter opened in the constructor. Callers drive the file structure
 * themselves: open a section with one of the Begin methods, fill it with table, block or entity
 * writers, close it with the matching End method, then finish with EndOfFile and CloseDXF.
 * Coordinates and sizes are formatted with the invariant culture, so the decimal separator is
 * always a point. Higher-level helpers such as WritePolyline and AddHoriDimToPoints break shapes
 * down into the primitive entity writers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using PaletteUtil;

namespace WriteDXF
{
    public class WriteDXF
    {
        /// <summary>
        /// The writer is opened once per instance and every write method assumes it is still open,
        /// so nothing may be written after CloseDXF.
        /// </summary>
        private StreamWriter w;

        /// <summary>
        /// new StreamWriter(path) creates the file, or overwrites it if it already exists.
        /// </summary>
        public WriteDXF(string path)
        {
            try
            {
                // If opening fails the error is printed and then rethrown to the caller.
                w = new StreamWriter(path);

            }
            catch (Exception ex)
            {
                Console.WriteLine("可能是文件没有关闭。\n" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Closing flushes the buffered output; without this call the file may be left incomplete.
        /// </summary>
        public void CloseDXF()
        {
            w.Close();
        }

        #region 段落特殊操作函数

        // 表段开始
        public void TablesSectionBegion()
        {
            w.WriteLine("0");
            w.WriteLine("SECTION");
            w.WriteLine("2");
            w.WriteLine("TABLES");
        }
        // 表段结束
        public void TablesSectionEnd()
        {
            w.WriteLine("0");
            w.WriteLine("ENDSEC");
        }

        // 块段开始
        public void BlocksSectionBegion()
        {
            w.WriteLine("0");
            w.WriteLine("SECTION");
            w.WriteLine("2");
            w.WriteLine("BLOCKS");
        }
        // 块段结束
        public void BlocksSectionEnd()
        {
            w.WriteLine("0");
            w.WriteLine("ENDSEC");
        }
        // 写块表头
        public void WriteBlockTable(string blockname)
        {
            w.WriteLine("0");
            w.WriteLine("TABLE");
            w.WriteLine("2");
            w.WriteLine("BLOCK_RECORD");
            w.WriteLine("5");
            w.WriteLine("1");
            w.WriteLine("330");
            w.WriteLine("0");
            w.WriteLine("100");
            w.WriteLine("AcDbSymbolTable");
            w.WriteLine("70");
            w.WriteLine("2");
            w.WriteLine("0");
            w.WriteLine("BLOCK_RECORD");
            w.WriteLine("5");
            w.WriteLine("124");
            w.WriteLine("330");
            w.WriteLine("1");
            w.WriteLine("100");
            w.WriteLine("AcDbSymbolTableRecord");
            w.WriteLine("100");
            w.WriteLine("AcDbBlockTableRecord");
            w.WriteLine("2");
            w.WriteLine(blockname);
            w.WriteLine("340");
            w.WriteLine("0");
            w.WriteLine("280");
            w.WriteLine("1");
            w.WriteLine("281");
            w.WriteLine("0");
            w.WriteLine("0");
            w.WriteLine("ENDTAB");
        }
        // 写块
        public void WriteBlock(Block2D block)
        {
            w.WriteLine("0");
            w.WriteLine("BLOCK");
            w.WriteLine("100");
            w.WriteLine("AcDbEntity");
            w.WriteLine("8");
            w.WriteLine(block.Layer);
            w.WriteLine("100");
            w.WriteLine("AcDbBlockBegin");
            w.WriteLine("2");
            w.WriteLine(block.Name);
            w.WriteLine("70");
            w.WriteLine("0");
            w.WriteLine("10");
            w.WriteLine(block.Point.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("20");
            w.WriteLine(block.Point.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("30");
            w.WriteLine("0.0");
            w.WriteLine("3");
            w.WriteLine(block.Name);
            w.WriteLine("1");
            w.WriteLine(" ");
            for(int i =0;i<block.Database.Objects.Count;i++)
            {
                // The string contains embedded CRLF pairs, so this single call writes eight lines,
                // which make four code/value pairs.
                w.WriteLine("1001\r\nAcDbBlockRepETag\r\n1070\r\n1\r\n1071\r\n3\r\n1005\r\n194");
            }
            w.WriteLine("0");
            w.WriteLine("ENDBLK");
            w.WriteLine("100");
            w.WriteLine("AcDbEntity");
            w.WriteLine("8");
            w.WriteLine(block.Layer);
            w.WriteLine("100");
            w.WriteLine("AcDbBlockEnd");
        }
        #endregion

        // 写直线
        // 直线包括线端点及线的图层
        public void WriteLine(Line2D line)
        {
            WriteLine(line.Point1, line.Point2, line.Layer);
        }

        // 写圆弧
        public void WriteArc(Arc2D arc)
        {
            WriteArc(arc.Center, arc.Radius, arc.StartAngle, arc.EndAngle, arc.Layer);
        }

        // 写多段线
        public void WritePolyline(Polyline2D pline)
        {
            List<Object2D> objs = pline.Explode();
            for (int i = 0; i < objs.Count; i++)
            {
                if (objs[i] is Line2D)
                {
                    WriteLine((Line2D)objs[i]);
                }
                else if (objs[i] is Arc2D)
                {
                    WriteArc((Arc2D)objs[i]);
                }
            }
        }

        // DXF文件段开始部分
        public void EntitiesSectionBegin()
        {
            w.WriteLine("0");
            w.WriteLine("SECTION");
            w.WriteLine("2");
            w.WriteLine("ENTITIES");
        }
        public void EntitiesSectionEnd()
        {
            w.WriteLine("0");
            w.WriteLine("ENDSEC");
        }

        // DXF文件结束
        public void EndOfFile()
        {
            w.WriteLine("0");
            w.WriteLine("EOF");
        }
        // 写直线
        public void WriteLine(PointF startPoint, PointF endPoint, string layer)
        {
            w.WriteLine("0");
            w.WriteLine("LINE");
            w.WriteLine("8");
            w.WriteLine(layer);
            w.WriteLine("10");
            w.WriteLine(startPoint.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("20");
            w.WriteLine(startPoint.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("30");
            w.WriteLine("0.0");
            w.WriteLine("11");
            w.WriteLine(endPoint.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("21");
            w.WriteLine(endPoint.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("31");
            w.WriteLine("0.0");
        }
        // 写圆
        public void WriteCircle(PointF centerPoint, double radius, string layer)
        {
            w.WriteLine("0");
            w.WriteLine("CIRCLE");
            w.WriteLine("8");
            w.WriteLine(layer);
            w.WriteLine("10");
            w.WriteLine(centerPoint.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("20");
            w.WriteLine(centerPoint.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("30");
            w.WriteLine("0.0");
            w.WriteLine("40");
            w.WriteLine(radius.ToString(CultureInfo.InvariantCulture));
        }
        // 写圆弧
        public void WriteArc(PointF centerPoint, double radius, double startAngle, double endAngle, string layer)
        {
            w.WriteLine("0");
            w.WriteLine("ARC");
            w.WriteLine("8");
            w.WriteLine(layer);
            w.WriteLine("10");
            w.WriteLine(centerPoint.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("20");
            w.WriteLine(centerPoint.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("30");
            w.WriteLine("0.0");
            w.WriteLine("40");
            w.WriteLine(radius.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("50");
            w.WriteLine(startAngle.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("51");
            w.WriteLine(endAngle.ToString(CultureInfo.InvariantCulture));
        }

        // 写多段线
        static int x = 1;
        public void WritePolyline(PointF[] vertexs, float[] bulge, string layer)
        {
            // A missing or too-short bulge array is replaced with zeros, which makes every segment
            // straight.
            if (bulge == null || bulge.Length < vertexs.Length)
            {
                bulge = new float[vertexs.Length];
            }
            w.WriteLine("0");
            w.WriteLine("LWPOLYLINE");
            w.WriteLine("5");
            w.WriteLine("B" + (x++).ToString());
            w.WriteLine("100");
            w.WriteLine("AcDbEntity");
            w.WriteLine("8");
            w.WriteLine(layer);
            w.WriteLine("100");
            w.WriteLine("AcDbPolyline");
            // Group 90 is the vertex count, 70 with value 0 leaves the polyline open, and 43 sets
            // a constant width of 0.
            w.WriteLine("90");
            w.WriteLine("        " + vertexs.Length);
            w.WriteLine("70");
            w.WriteLine("0");
            w.WriteLine("43");
            w.WriteLine("0.0");
            for (int i = 0; i < vertexs.Length; i++)
            {
                w.WriteLine("10");
                w.WriteLine(vertexs[i].X.ToString(CultureInfo.InvariantCulture));
                w.WriteLine("20");
                w.WriteLine(vertexs[i].Y.ToString(CultureInfo.InvariantCulture));
                // A bulge is written only when it is not near zero. In DXF it is the tangent of a
                // quarter of the segment's included angle, and its sign gives the direction.
                if (Math.Abs(bulge[i]) > 0.0000001)
                {
                    w.WriteLine("42");
                    w.WriteLine(bulge[i].ToString(CultureInfo.InvariantCulture));
                }
            }
        }
        // 写文字
        public void WriteText(PointF position, string text, double height, string layer)
        {
            w.WriteLine("0");
            w.WriteLine("TEXT");
            w.WriteLine("8");
            w.WriteLine(layer);
            w.WriteLine("10");
            w.WriteLine(position.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("20");
            w.WriteLine(position.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("30");
            w.WriteLine("0.0");
            w.WriteLine("40");
            w.WriteLine(height.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("1");
            w.WriteLine(text);
            // Group 41 sets the width factor to 0.75 for every text entity.
            w.WriteLine("41");
            w.WriteLine("0.75");
        }
        //标准中文标注。
        //如果用标准中文标注，则AutoCAD中的ASSOCDIMDEFPOINTS变量必须为0（缺省值为1）。
        //dimPoint为dimension线的位置（即标注线所在的位置）。
        //style参数为该标注使用的标注样式，需要和文件头声明的一致，否则可能会引起显示错误。
        //text可以和标注的实际值不一样。
        //不要对新建的中文标注样式ISO-25-CHN进行任何修改，否则将引起ACAD的异常。
        public void WriteDimension(PointF xlinePoint1, PointF xlinePoint2, PointF dimPoint,
                                    string text, string style, string layer)
        {
            w.WriteLine("0");
            w.WriteLine("DIMENSION");
            w.WriteLine("100");
            w.WriteLine("AcDbEntity");
            w.WriteLine("8");
            w.WriteLine(layer);
            w.WriteLine("100");
            w.WriteLine("AcDbDimension");
            w.WriteLine("2");
            w.WriteLine("*D1");
            w.WriteLine("10");
            w.WriteLine(dimPoint.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("20");
            w.WriteLine(dimPoint.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("30");
            w.WriteLine("0.0");
            w.WriteLine("11");
            w.WriteLine(dimPoint.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("21");
            w.WriteLine(dimPoint.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("31");
            w.WriteLine("0.0");
            w.WriteLine("42");
            w.WriteLine("100.0");
            if (text != null) // 如果标注文本为空，则使用标注的实际值。
            {
                w.WriteLine("1");
                w.WriteLine(text);//保存文本
            }
            w.WriteLine("3");
            w.WriteLine(style);
            w.WriteLine("100");
            w.WriteLine("AcDbAlignedDimension");
            w.WriteLine("13");
            w.WriteLine(xlinePoint1.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("23");
            w.WriteLine(xlinePoint1.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("33");
            w.WriteLine("0.0");
            w.WriteLine("14");
            w.WriteLine(xlinePoint2.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("24");
            w.WriteLine(xlinePoint2.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("34");
            w.WriteLine("0.0");
            w.WriteLine("100");
            w.WriteLine("AcDbRotatedDimension");
        }

        // 块插入
        public void WriteBlockReference(string blockname, PointF point,string layer)
        {
            // Uses unit scale and no rotation.
            WriteBlockReference(blockname, point, layer, 1, 1, 0);
        }
        /// <summary>
        /// Groups 41 and 42 are the X and Y scale, 43 is the Z scale fixed at 1, and 50 is the
        /// rotation angle.
        /// </summary>
        public void WriteBlockReference(string blockname, PointF point, string layer, float xScale, float yScale, float rotation)
        {
            w.WriteLine("0");
            w.WriteLine("INSERT");
            w.WriteLine("100");
            w.WriteLine("AcDbEntity");
            w.WriteLine("8");
            w.WriteLine(layer);
            w.WriteLine("100");
            w.WriteLine("AcDbBlockReference");
            w.WriteLine("10");
            w.WriteLine(point.X.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("20");
            w.WriteLine(point.Y.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("30");
            w.WriteLine("0.0");
            w.WriteLine("41");
            w.WriteLine(xScale.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("42");
            w.WriteLine(yScale.ToString(CultureInfo.InvariantCulture));
            w.WriteLine("43");
            w.WriteLine("1");
            w.WriteLine("50");
            w.WriteLine(rotation.ToString(CultureInfo.InvariantCulture));
        }
    
        // 画水平标注（在dimExtY高度处，为点集points画标注)
        // 标注是施加在点集中相邻两点之间
        public void AddHoriDimToPoints(PointF dimExtY, float DimLayerOffset, params PointF[] points)
        {
            // With no points nothing is written, and a single point produces no dimension either.
            if (points.Length == 0)
                return;
            // 标注线
            PointF startDim = new PointF(points[0].X, dimExtY.Y);
            PointF DimPoint = new PointF(points[0].X, dimExtY.Y + DimLayerOffset);
            // 合并相邻的标注
            List<int> numbers = new List<int>(); // 相邻标注的个数
            List<float> intervals = new List<float>(); // 相邻标注的间隔
            // Steps shorter than 1 unit are skipped. A step within 1 unit of the last stored
            // interval only raises that interval's count, so runs of equal spacing merge into one
            // entry.
            for (int i = 1; i < points.Length; i++)
            {
                if (Math.Abs(points[i].X - points[i - 1].X) < 1.0f) // 忽略极小范围内的标注
                    continue;
                if (intervals.Count > 0 && Math.Abs(points[i].X - points[i - 1].X - intervals[intervals.Count - 1]) < 1.0f)
                {
                    numbers[numbers.Count - 1]++;
                }
                else
                {
                    numbers.Add(1);
                    intervals.Add(points[i].X - points[i - 1].X);
                }
            }
            // 生成标注         
            PointF x0 = startDim;
            PointF x1 = startDim;
            // Example: X values 0, 200, 400, 600, 650 give intervals 200 and 50 with counts 3 and
            // 1. One dimension then runs from 0 to 600 labelled 3x200, and the next runs from 600
            // to 650 with null text, so CAD shows the measured value.
            for (int i = 0; i < numbers.Count; i++)
            {
                x1.X += intervals[i] * numbers[i];
                if (numbers[i] == 1)
                {
                    WriteDimension(x0, x1, DimPoint, null, "Smedi", "0");
                }
                else if (numbers[i] > 1)
                {
                    // Abs keeps the label positive when the points run right to left, and the F0
                    // format drops the decimals.
                    string text = numbers[i].ToString() + "x" + string.Format("{0:F0}", Math.Abs(intervals[i]));
                    WriteDimension(x0, x1, DimPoint, text, "Smedi", "0");
                }
                // Each dimension starts where the previous one ended, which keeps the chain
                // contiguous.
                x0.X = x1.X;
            }
        }
    }
}
