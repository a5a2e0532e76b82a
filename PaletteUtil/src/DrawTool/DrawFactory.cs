/*
 * Turns drawing requests (points, lines, arcs, circles, text, dimensions, steel-bar leader marks
 * and bar labels) into drawing objects appended to a PaletteUtil.CDatabase through its
 * AddDrawObject method. Size settings such as mark radius, text heights, layer offset and arrow
 * length are kept as fields, set one by one or multiplied together through Scale, and read by the
 * higher-level methods. Those methods build on the simpler ones: dimension chains group equal
 * spacings and then call AddDim, and the mark methods work out a leader path and pass it to
 * AddSteelMark or AddArrowZigLineMark, which draw the lines, the circle and the label. Many steel
 * methods bracket their drawing with SaveColor, DefaultColor and ReStoreColor on the shared
 * database. Several mark methods overwrite the last element of the array they are given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CalveFen.SteelBarDef;
using CalveFen;

namespace DrawTool
{
    /// <summary>
    /// ExpandableObjectConverter lets a PropertyGrid show an instance as an expandable node, so the
    /// public float size properties below can be edited there.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]//可编程类型
    public class DrawFactory:IDrawBase//此类用于做图纸生产的辅助工具类
    {
        #region 浮点变量
        /// <summary>
        /// Setting Scale multiplies all nine of these defaults, so they are the sizes at scale 1.
        /// </summary>
        float markRadius=5f;//mark圆的半径
        float markTextHeigth = 8f;//mark文本的高度
        float dotRadius = 2f;//钢筋上圆点的半径
        float dimTextHeight = 8f;//标注的高度
        float dimLayerOffset = 10f;//标注的距离
        float arrowLength = 6f;//钢筋标注上箭头的长度
        float titleHeight = 15f;//标题字高的高度
        float zigLength = 5f; //钢筋标牌线的线折的长度
        float hookCrossLength = 5f;//钢筋上的勾叉距钢筋中心的距离
        #endregion

        #region 标注生成控制变量
        /// <summary>
        /// DimCombineEPS标注合并的精度
        /// </summary>
        float dimCombineEPS = 0.0001f;
        /// <summary>
        /// 标注显示格式
        /// </summary>
        string dimPrep = "0.0";
        #endregion

        #region 属性
        /// <summary>
        /// MarkRadius,钢筋标记上的圆半径标记点的圆半径
        /// </summary>
        public float MarkRadius
        {
            set { markRadius = value; }
            get { return markRadius; }
        }
        /// <summary>
        /// MarkTextHeigth,钢筋标记上的文字高度，用于图纸生产
        /// </summary>
        public float MarkTextHeigth
        {
            set { markTextHeigth = value; }
            get { return markTextHeigth; }
        }
        /// <summary>
        /// 钢筋标记线上的圆圈的半径
        /// </summary>
        public float DotRadius
        {
            set { dotRadius = value; }
            get { return dotRadius; }
        }
        /// <summary>
        /// 各种标注的示字高度
        /// </summary>
        public float DimTextHeight
        {
            set { dimTextHeight = value; }
            get { return dimTextHeight; }
        }
        /// <summary>
        /// DimLayerOffset多层标注之间的距离
        /// </summary>
        public float DimLayerOffset
        {
            set { dimLayerOffset = value; }
            get { return dimLayerOffset; }
        }
        /// <summary>
        /// ArrowLength箭头的长度
        /// </summary>
        public float ArrowLength
        {
            set { arrowLength = value; }
            get { return arrowLength; }
        }
        /// <summary>
        /// AddTitle uses this as the title text height, and scales from it the gap to the text and
        /// to the two underlines.
        /// </summary>
        public float TitleHeight
        {
            set { titleHeight = value; }
            get { return titleHeight; }
        }
        /// <summary>
        /// 钢筋标注上的折线长度
        /// </summary>
        public float ZigLength
        {
            set { zigLength = value; }
            get { return zigLength; }
        }
        /// <summary>
        /// 钢筋上勾叉图标出去位置的叉叉大小
        /// </summary>
        public float HookCrossLength
        {
            set { hookCrossLength = value; }
            get { return hookCrossLength; }
        }

        /// <summary>
        /// Write-only, and each set multiplies the current values, so settings compound. Setting 2
        /// once turns markRadius 5→10 and dimTextHeight 8→16, while dotRadius (2·2·0.5) stays 2 and
        /// hookCrossLength stays 5. Setting 2 twice gives markRadius 20, and setting 0.5 afterwards
        /// brings it back to 10.
        /// </summary>
        public float Scale
        {
            set
            {
                markRadius *= value;
                dotRadius *= value * 0.5f;
                dimTextHeight *= value;
                dimLayerOffset *= value;
                arrowLength *= value;
                titleHeight *= value;
                markTextHeigth *= value;
                zigLength *= value;
                hookCrossLength *= value * 0.5f;

            }
        }
        #endregion

        #region 数据库定义
        /// <summary>
        /// Every drawing object this class creates is added to this database, and the color save,
        /// switch and restore calls also act on it.
        /// </summary>
        private PaletteUtil.CDatabase database;
        public PaletteUtil.CDatabase Database
        {
            get { return database; }
            set { database = value; }
        }
        /// <summary>
        /// Without an argument the factory draws into a new database of its own. Read Database to
        /// get the result.
        /// </summary>
        public DrawFactory()
        {
            database = new PaletteUtil.CDatabase();
        }
        /// <summary>
        /// The given database is used as it is, so objects from this factory are added to the
        /// caller's database with whatever it already holds.
        /// </summary>
        public DrawFactory(PaletteUtil.CDatabase db)
        {
            database = db;
        }
        #endregion

        public void AddPoint(PointF point)
        {
            database.AddDrawObject(new PaletteUtil.Point2D(point));
        }

        public void AddLine(PointF start, PointF end)
        {
            database.AddDrawObject(new PaletteUtil.Line2D(start, end));
        }

        /// <summary>
        /// Only this overload sets the dimension's TextHeight, from DimTextHeight. The other AddDim
        /// overloads and the dimension chains pass through here, so they pick it up too.
        /// </summary>
        public void AddDim(PointF pt1, PointF pt2, PointF defpt, string text)
        {
            PaletteUtil.Dim d = new PaletteUtil.Dim(pt1, pt2, defpt, text);
            d.TextHeight = this.DimTextHeight;
            this.database.AddDrawObject(d);
        }

        public void AddText(string txt, PointF point, float heigth)
        {
            database.AddDrawObject(new PaletteUtil.Text2D(txt, point, heigth));
        }

        /// <summary>
        /// Same as the three-argument AddText, but also sets the vertical and horizontal alignment
        /// before the text is added.
        /// </summary>
        public void AddText(string txt, PointF point, float heigth, PaletteUtil.TextVertiAlign va, PaletteUtil.TextHoriAlign ha)
        {
            PaletteUtil.Text2D t = new PaletteUtil.Text2D(txt, point, heigth);
            t.VertiAlign = va;
            t.HoriAlign = ha;
            database.AddDrawObject(t);
        }

        public void AddPolyline(PaletteUtil.Polyline2D polyline)
        {
            this.database.AddDrawObject(polyline);
        }

        /// <summary>
        /// convert a spline into line
        /// </summary>
        /// <param name="points"></param>
        /// <param name="starttan"></param>
        /// <param name="endtan"></param>
        public void AddSpline(PointF[] points, PointF starttan, PointF endtan)
        {
            // Joins consecutive points with straight segments, so n points give n-1 lines and
            // fewer than two points give none.
            for (int i = 0; i < (points.Length - 1); ++i)
            {
                this.AddLine(points[i], points[i + 1]);
            }
        }
        /// <summary>
        /// 添加一个圆弧
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        public void AddArc(PointF pt1, PointF pt2, PointF pt3)
        {
            database.AddDrawObject(new PaletteUtil.Arc2D(pt1,pt2,pt3));
        }
        /// <summary>
        /// 输入圆心、半径，开始角度、结束角度的样式添加圆弧
        /// </summary>
        /// <param name="center">圆心</param>
        /// <param name="r">半径</param>
        /// <param name="startAngle360">起始角度，360度转化</param>
        /// <param name="endAngle360">结束角度，360度转化</param>
        public void AddArc(PointF center, float r, float startAngle360, float endAngle360)
        {
            database.AddDrawObject(new PaletteUtil.Arc2D(center,r,startAngle360,endAngle360));
        }

        public void AddCircle(PointF o, float r)
        {
            this.database.AddDrawObject(new PaletteUtil.Circle2D(o, r));
        }

        /// <summary>
        /// The filled flag is set on the circle before it is added. AddSteelDots uses this overload
        /// with filled = true.
        /// </summary>
        public void AddCircle(PointF o, float r, bool filled)
        {
            PaletteUtil.Circle2D cirlce = new PaletteUtil.Circle2D(o, r);
            cirlce.Filled = filled;
            database.AddDrawObject(cirlce);
        }

        public enum Dir8 { East, North, West, South, EN };
        public enum Align { BW_HOR, BW_VER };
        #region 标注
        public void AddDimHor(PointF point1, PointF point2, float offset)
        {
            // OffsetLine moves copies of both points by offset. Only the first moved point becomes
            // the definition point, and the Dim here is built without text or a TextHeight
            // setting.
            PointF defpt = point1;
            PointF defpt2 = point2;
            Geometry.OffsetLine(ref defpt, ref defpt2, offset);
            this.database.AddDrawObject(new PaletteUtil.Dim(point1, point2, defpt));
        }

        public void AddDimHor(PointF point1, PointF point2, float offset, string Text)
        {
        }

        public void AddDimVer(PointF point1, PointF point2, float offset)
        {
            // Same steps as the three-argument AddDimHor: the first offset point is the definition
            // point of a Dim without text.
            PointF defpt = point1;
            PointF defpt2 = point2;
            Geometry.OffsetLine(ref defpt, ref defpt2, offset);
            this.database.AddDrawObject(new PaletteUtil.Dim(point1, point2, defpt));
        }

        public void AddDimVer(PointF point1, PointF point2, float offset, string Text)
        {
        }

        public void AddContinueDim(PointF[] ptArr, float offset, Align dimAlign)
        {
        }

        public void AddContinueDimAln(PointF[] ptArr, string[] Texts, float offset)
        {
        }

        public void AddDimAng(PointF AngleVertex, PointF FirstEnd, PointF SecondEnd, PointF TextPoint, string Text, float TextHeight)
        {
        }
        #endregion
        public void AddPoints(PointF[] points)
        {
            foreach (PointF p in points)
            {
                this.AddPoint(p);
            }
        }

        public void AddTitle(string text, PointF pt)
        {
            // Each spacing is a multiple of titleHeight. With titleHeight 15, the underlines sit
            // 16.5 and 18 above pt and the text anchor sits 19.5 above it, aligned Up and centred
            // on pt.X.
            float offsetLine = this.titleHeight * 1.1f;
            float offsetLine2 = this.titleHeight * 1.2f;
            float offsetText = this.titleHeight * 1.3f;
            this.AddText(text, new PointF(pt.X, pt.Y + offsetText), this.titleHeight, PaletteUtil.TextVertiAlign.Up, PaletteUtil.TextHoriAlign.Middle);
            // The underline width is one titleHeight per character. "ABCD" at height 15 gives
            // halflen 30, so lines run from pt.X-30 to pt.X+30. An empty string gives zero-length
            // lines.
            float halflen = this.titleHeight * text.Length * .5f;
            this.AddLine(new PointF(pt.X - halflen, pt.Y + offsetLine), new PointF(pt.X + halflen, pt.Y + offsetLine));
            this.AddLine(new PointF(pt.X - halflen, pt.Y + offsetLine2), new PointF(pt.X + halflen, pt.Y + offsetLine2));
        }

        public void AddLines(PointF[] pt1s, PointF[] pt2s)
        {
            // Pairs the arrays by index, so pt2s needs at least as many elements as pt1s, or
            // indexing throws.
            for (int i = 0; i < pt1s.Length; i++)
            {
                this.AddLine(pt1s[i], pt2s[i]);
            }
        }

        public void AddSteelLine(PointF pt1, PointF pt2)
        {
            PaletteUtil.Line2D line = new PaletteUtil.Line2D(pt1, pt2);
            // The color is set on the line itself, so the result is red without changing the
            // database default color.
            line.Color = Color.Red;
            database.AddDrawObject(line);
        }

        public void AddSteelDots(PointF[] points)
        {
            // The database default color is switched to red for the dots and put back by
            // ReStoreColor once every dot is added. The dots are filled circles of radius
            // DotRadius.
            this.database.SaveColor();
            this.database.DefaultColor = Color.Red;
            foreach (PointF p in points)
            {
                this.AddCircle(p, this.DotRadius, true);
            }
            this.database.ReStoreColor();
        }

        public void AddSteelLines(PointF[] points1, PointF[] points2)
        {
            this.database.SaveColor();
            this.database.DefaultColor = Color.Red;
            this.AddLines(points1, points2);
            this.database.ReStoreColor();
        }

        public void AddHookedPoints(PointF[] points)
        {
            foreach (PointF p in points)
            {
                // The two diagonals through p form an X. With HookCrossLength 5 at (10,10), the
                // lines run (15,15)-(5,5) and (15,5)-(5,15), both drawn red by AddSteelLine.
                this.AddSteelLine(new PointF(p.X + this.HookCrossLength, p.Y + this.HookCrossLength), new PointF(p.X - this.HookCrossLength, p.Y - this.HookCrossLength));
                this.AddSteelLine(new PointF(p.X + this.HookCrossLength, p.Y - this.HookCrossLength), new PointF(p.X - this.HookCrossLength, p.Y + this.HookCrossLength));
            }
        }

        public void AddCenterLine(PointF pt1, PointF pt2, float extLen1, float extLen2)
        {
            this.database.SaveColor();
            this.database.DefaultColor = Color.Yellow;
            // extLen2 goes to the end computed from pt1 toward pt2, and extLen1 to the end
            // computed from pt2 toward pt1. The yellow default color is in force only for this one
            // line.
            this.AddLine(Geometry.ExtendLine(pt1, pt2, extLen2), Geometry.ExtendLine(pt2, pt1, extLen1));
            this.database.ReStoreColor();
        }

        /// <summary>
        /// 添加一个指示线，
        /// </summary>
        /// <param name="pt1">指定开始的点</param>
        /// <param name="upText">三点的上标注</param>
        /// <param name="downText">三点的下边的标注</param>
        /// <param name="angle">角度</param>
        public void AddGuideLine(PointF pt1, String upText, String downText, Single angle)
        {
            // The leader goes from pt1 up and right by 5 on each axis, then 20 units horizontally.
            // upText is placed at the bend with a fixed height of 50, not a scaled size.
            PointF pt2 = new PointF(pt1.X + 5F, pt1.Y + 5F);
            this.database.AddDrawObject(new PaletteUtil.Line2D(pt1, pt2));
            this.database.AddDrawObject(new PaletteUtil.Line2D(pt2, new PointF(pt2.X + 20f, pt2.Y)));
            this.database.AddDrawObject(new PaletteUtil.Text2D(upText, pt2, 50f));
        }

        public void AddZigLine(PointF pt1, PointF pt2)
        {
            // The five segments pt1→ept1→tempX→tempY→ept2→pt2 replace a straight line. The middle
            // two are moved sideways by zigLength with OffsetLine, and their far ends are pulled
            // back by half zigLength, forming the kink near the midpoint.
            PointF mid = Geometry.MiddlePoint(pt1, pt2);
            PointF ept1 = Geometry.ExtendLine(pt1, mid, -this.zigLength);
            PointF ept2 = Geometry.ExtendLine(pt2, mid, -this.zigLength);
            PointF tempPt1 = pt1;
            PointF tempX = mid;
            Geometry.OffsetLine(ref tempPt1, ref tempX, this.zigLength);
            tempX = Geometry.ExtendLine(tempPt1, tempX, -this.zigLength * .5f);
            PointF tempPt2 = pt2;
            PointF tempY = mid;
            Geometry.OffsetLine(ref tempPt2, ref tempY, this.zigLength);
            tempY = Geometry.ExtendLine(tempPt2, tempY, -this.zigLength * .5f);
            this.AddLine(pt1, ept1);
            this.AddLine(ept1, tempX);
            this.AddLine(tempX, tempY);
            this.AddLine(tempY, ept2);
            this.AddLine(ept2, pt2);
        }
        /// <summary>
        /// 添加一个指向线
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="sectLabel"></param>
        public void AddSxnPosLine(PointF pt1, PointF pt2, string sectLabel)
        {
            // Each end gets a fixed 50-unit vertical tick, downward (Y-50) at pt1 and upward
            // (Y+50) at pt2. The label is drawn at both points with height 50, independent of
            // Scale.
            this.database.AddDrawObject(new PaletteUtil.Line2D(pt1, new PointF(pt1.X, pt1.Y - 50f)));
            this.database.AddDrawObject(new PaletteUtil.Text2D(sectLabel, pt1, 50f));
            this.database.AddDrawObject(new PaletteUtil.Line2D(pt2, new PointF(pt2.X, pt2.Y + 50f)));
            this.database.AddDrawObject(new PaletteUtil.Text2D(sectLabel, pt2, 50f));
        }

        public void AddSxnPosLine(PointF pt1, PointF pt2, string sectLabel, float oblAngle)
        {
            this.database.AddDrawObject(new PaletteUtil.Line2D(pt1, new PointF(pt1.X, pt1.Y - 50f)));
            this.database.AddDrawObject(new PaletteUtil.Text2D(sectLabel, pt1, 50f));
            this.database.AddDrawObject(new PaletteUtil.Line2D(pt2, new PointF(pt2.X, pt2.Y + 50f)));
            this.database.AddDrawObject(new PaletteUtil.Text2D(sectLabel, pt2, 50f));
        }

        public void AddDim(PointF pt1, PointF pt2, float offset)
        {
            // OffsetLine moves both copies. Only the moved first point is passed on as the
            // definition point.
            PointF defpt = pt1;
            PointF defpt2 = pt2;
            Geometry.OffsetLine(ref defpt, ref defpt2, offset);
            // The label is the true distance between the points, formatted with dimPrep "0.0", so
            // 1234.56 is shown as "1234.6".
            float len = Math2.distance(pt1, pt2);
            this.AddDim(pt1, pt2, defpt, len.ToString(this.dimPrep));
        }

        public void AddDim(PointF pt1, PointF pt2, float offset, string text)
        {
            PointF defpt = pt1;
            PointF defpt2 = pt2;
            Geometry.OffsetLine(ref defpt, ref defpt2, offset);
            // A null or empty text falls back to the measured length. AddDimContinue relies on
            // this by passing string.Empty.
            if (text == null || text == string.Empty)
            {
                text = Math2.distance(pt1, pt2).ToString(this.dimPrep);
            }
            this.AddDim(pt1, pt2, defpt, text);
        }

        public void AddDimContinue(PointF start, PointF end, float[] dis, bool bLeft)
        {
            // Despite their names, sin and cos hold the x and y parts of the unit direction from
            // start to end. start and end must differ, because a zero length makes them NaN.
            float sin = end.X - start.X, cos = end.Y - start.Y;
            float len = (float)Math.Sqrt(sin * sin + cos * cos);
            sin /= len; cos /= len;
            // from and to both begin at start, and from is set to to at the end of each pass. So
            // to.Y equals from.Y on entry and each step adds dis[i] along the direction from the
            // previous point.
            PointF from = start, to = start;
            for (int i = 0; i < dis.Length; i++)
            {
                to.X = from.X + dis[i] * sin;
                to.Y = to.Y + dis[i] * cos;
                // bLeft picks the sign of the offset. For start (0,0), end (0,10) and dis {3,4},
                // the dimensions are (0,0)-(0,3) and (0,3)-(0,7), each labelled with its measured
                // length.
                this.AddDim(from, to, bLeft ? this.DimLayerOffset : -this.DimLayerOffset, string.Empty);
                from = to;
            }
        }

        public void AddHoriDimToPoints(PointF dimExtY, int layer, params PointF[] points)
        {
            // An empty point list draws nothing. A single point builds no spacing and also draws
            // nothing.
            if (points.Length == 0) { return; }

            // Dimensions are measured along the line y = dimExtY.Y, so only the X of each point
            // counts. Their definition point sits DimLayerOffset·layer above it, so each layer
            // stacks one offset further out.
            PointF pt1 = new PointF(points[0].X, dimExtY.Y);
            PointF pt2 = new PointF(points[0].X, dimExtY.Y + DimLayerOffset * layer);
            List<int> listSpacingNumber = new List<int>();
            List<float> listSpacingValue = new List<float>();
            // Spacings that repeat are merged into one entry with a count. Points at X
            // 0,100,200,300,300,350 give values {100,50} and counts {3,1}. The zero step from 300
            // to 300 is dropped without breaking the run of 100s.
            for (int i = 1; i < points.Length; i++)//构造间距表
            {
                if (Math.Abs(points[i].X - points[i - 1].X) < dimCombineEPS)
                {
                    continue;//代表线段长度为0不考虑
                }
                // Each step is compared with the last recorded spacing, not the previous raw step,
                // within dimCombineEPS. A value equal to an earlier, non-adjacent group starts a
                // new entry.
                if (listSpacingValue.Count != 0 && Math.Abs(points[i].X - points[i - 1].X - listSpacingValue[listSpacingValue.Count - 1]) < dimCombineEPS)
                {
                    ++listSpacingNumber[listSpacingNumber.Count - 1];
                }
                else
                {
                    // Signed steps are stored, so points that run leftwards give negative spacings
                    // and the dimensions move left.
                    listSpacingNumber.Add(1);
                    listSpacingValue.Add(points[i].X - points[i - 1].X);
                }
            }
            // temp1 and temp2 walk along the measuring line from the first point's X. Each group
            // spans value·count.
            PointF temp1 = pt1, temp2 = pt1;
            for (int i = 0; i < listSpacingNumber.Count; i++)
            {
                temp2.X += listSpacingValue[i] * listSpacingNumber[i];
                // A group of more than one step is labelled count×value. The example above yields
                // "3×100.0" for 0→300 and "50.0" for 300→350.
                string Pref = listSpacingNumber[i] > 1 ? listSpacingNumber[i].ToString() + "×" : "";
                // The label uses the absolute spacing, so leftward steps still read as positive
                // lengths.
                float val = Math.Abs(listSpacingValue[i]);
                AddDim(temp1, temp2, pt2, Pref + val.ToString(this.dimPrep));
                temp1.X = temp2.X;
            }
        }

        public void AddDimToPoints(PointF[] points, string[] dimText, int layer)
        {
            for (int i = 0; i < points.Length - 1; ++i)
            {
                this.AddDim(points[i], points[i + 1], layer * this.DimLayerOffset, dimText[i]);
            }
        }

        public void AddHoriDimToPointsWithBorder(PointF dimExtY, int layer, PointF border1, PointF[] points, PointF border2)//依序输入边界点，
        {
            // Both border points are projected onto y = dimExtY.Y, so only their X matters.
            PointF temp1 = new PointF(border1.X, dimExtY.Y);
            PointF temp2 = new PointF(border2.X, dimExtY.Y);
            // With no inner points, a single dimension spans border to border.
            if (points.Length == 0)
            {
                this.AddDim(temp1, temp2, this.DimLayerOffset * layer);
                return;
            }
            // The end pieces are added only when the border X differs exactly from the first or
            // last inner point. Equal X adds no zero-length dimension.
            if ((temp1.X - points[0].X) != 0)
            {
                this.AddDim(temp1, new PointF(points[0].X, dimExtY.Y), this.DimLayerOffset * layer);
            }
            // The inner points are dimensioned by the grouping method at the same layer, between
            // the two border pieces.
            this.AddHoriDimToPoints(dimExtY, layer, points);
            if (temp2.X - points[points.Length - 1].X != 0)
            {
                this.AddDim(new PointF(points[points.Length - 1].X, dimExtY.Y), temp2, this.DimLayerOffset * layer);
            }
        }

        public void AddVertiDimToPoints(PointF dimExtX, int layer, params PointF[] points)
        {
            if (points.Length == 0) { return; }

            // The vertical version measures along x = dimExtX.X using only each point's Y. Its
            // definition point is DimLayerOffset·layer to the left (negative X direction) for a
            // positive layer.
            PointF pt1 = new PointF(dimExtX.X, points[0].Y);
            // From here the grouping works like AddHoriDimToPoints, with Y in place of X.
            PointF pt2 = new PointF(dimExtX.X - DimLayerOffset * layer, points[0].Y);
            List<int> listSpacingNumber = new List<int>();
            List<float> listSpacingValue = new List<float>();
            for (int i = 1; i < points.Length; i++)//构造间距表
            {
                if (Math.Abs(points[i].Y - points[i - 1].Y) < dimCombineEPS)
                {
                    continue;//代表线段长度为0不考虑
                }
                if (listSpacingValue.Count != 0 && Math.Abs(points[i].Y - points[i - 1].Y - listSpacingValue[listSpacingValue.Count - 1]) < dimCombineEPS)
                {
                    ++listSpacingNumber[listSpacingNumber.Count - 1];
                }
                else
                {
                    listSpacingNumber.Add(1);
                    listSpacingValue.Add(points[i].Y - points[i - 1].Y);
                }
            }
            PointF temp1 = pt1, temp2 = pt1;
            for (int i = 0; i < listSpacingNumber.Count; i++)
            {
                // Each group advances temp2 by value·count along Y. The labels use the same
                // "count×value" format as the horizontal version.
                temp2.Y += listSpacingValue[i] * listSpacingNumber[i];
                string Pref = listSpacingNumber[i] > 1 ? listSpacingNumber[i].ToString() + "×" : "";
                float val = Math.Abs(listSpacingValue[i]);
                AddDim(temp1, temp2, pt2, Pref + val.ToString(this.dimPrep));
                temp1.Y = temp2.Y;
            }
        }

        public void AddVertiDimToPointsWithBorder(PointF dimExtX, int layer, PointF border1, PointF[] points, PointF border2)
        {
            // Both borders are projected onto x = dimExtX.X, and the end pieces are added only
            // when their Y differs exactly from the nearest inner point.
            PointF temp1 = new PointF(dimExtX.X, border1.Y);
            PointF temp2 = new PointF(dimExtX.X, border2.Y);
            if (points.Length == 0)
            {
                this.AddDim(temp1, temp2, this.DimLayerOffset * layer);
                return;
            }
            if ((temp1.Y - points[0].Y) != 0)
            {
                this.AddDim(temp1, new PointF(dimExtX.X, points[0].Y), this.DimLayerOffset * layer);
            }
            // The inner points are dimensioned between the two optional end pieces, at the same
            // layer.
            this.AddVertiDimToPoints(dimExtX, layer, points);
            if (temp2.Y - points[points.Length - 1].Y != 0)
            {
                this.AddDim(new PointF(dimExtX.X, points[points.Length - 1].Y), temp2, this.DimLayerOffset * layer);
            }
        }

        public void AddSteelMark(PointF[] lines, string mark)
        {
            List<PointF> listTemp = new List<PointF>();
            listTemp.AddRange(lines);
            this.database.SaveColor();
            this.database.DefaultColor = Color.Green;
            // Needs at least two points. The last point is kept as the circle centre before its
            // slot in the caller's array is overwritten.
            PointF ptCircleCenter = lines[lines.Length - 1];
            // This writes into the array passed in, so the caller's last point is replaced by the
            // point ExtendLine returns with -MarkRadius. The leader ends at that point, not at the
            // circle centre.
            lines[lines.Length - 1] = Geometry.ExtendLine(lines[lines.Length - 2], lines[lines.Length - 1], -this.MarkRadius);
            // The leader is drawn through every point in order, with its final segment ending at
            // the replaced point.
            for (int i = 0; i < lines.Length - 1; i++)
            {
                this.AddLine(lines[i], lines[i + 1]);
            }
            // A short tick is drawn at the first point only when the first two points differ,
            // since its direction comes from dividing by this length.
            float len = Math2.distance(lines[1], lines[0]);
            if (len > 0)
            {
                // end starts as the unit direction of the first segment. RotatePoint about (0,0)
                // turns it by 20° (about 0.349 rad), then it is scaled to a fixed 10 units and
                // moved to start at lines[0].
                PointF end = new PointF((lines[1].X - lines[0].X) / len, (lines[1].Y - lines[0].Y) / len);
                Geometry.RotatePoint(0, 0, 20d * (float)Math.PI / 180, ref end);
                end.X *= 10f;
                end.Y *= 10f;
                end.X += lines[0].X;
                end.Y += lines[0].Y;
                this.AddLine(lines[0], end);
            }
            // The circle has radius MarkRadius around the original last point, and the mark text
            // is centred on it both ways.
            this.AddCircle(ptCircleCenter, this.MarkRadius);
            PaletteUtil.Text2D txt = new PaletteUtil.Text2D(mark, ptCircleCenter, this.markTextHeigth);
            txt.HoriAlign = PaletteUtil.TextHoriAlign.Middle;
            txt.VertiAlign = PaletteUtil.TextVertiAlign.Middle;
            this.database.AddDrawObject(txt);
            this.database.ReStoreColor();
        }

        public void AddSteelMark(PointF startPt, PointF endPt, string mark)
        {
            // Builds a fresh two-point array, so the in-place overwrite by the array overload does
            // not reach the caller's points.
            PointF[] lines = new PointF[2];
            lines[0] = startPt;
            lines[1] = endPt;
            this.AddSteelMark(lines, mark);
        }

        public void AddSteelDotsMark(PointF[] points, PointF markPoint, string mark)//输入钢筋上圆点的坐标和要标记的点
        {
            this.database.SaveColor();
            this.database.DefaultColor = Color.Green;
            // An empty list draws nothing. One dot is marked with a plain two-point steel mark
            // straight to markPoint.
            if (points.Length == 0) { return; }
            if (points.Length == 1)
            {
                this.AddSteelMark(points[0], markPoint, mark);
            }
            else
            {
                // len is the absolute value PerpendicularLength gives for markPoint against the
                // line through the first and last dots. Every dot's branch is offset by this same
                // amount.
                float len = Geometry.PerpendicularLength(markPoint, points[0], points[points.Length - 1]);
                len = Math.Abs(len);
                Geometry.PerpendicularPoint(markPoint, points[0], points[points.Length - 1]);
                PointF[] lines = new PointF[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    // Each dot is moved len units along each axis toward markPoint's side. With
                    // len 100 and markPoint (50,100), a dot at (0,0) gets the branch end (100,100)
                    // and a dot at (40,0) gets (140,100).
                    lines[i] = new PointF(markPoint.X - points[i].X, markPoint.Y - points[i].Y);
                    lines[i].X = points[i].X + Math.Sign(lines[i].X) * len;
                    lines[i].Y = points[i].Y + Math.Sign(lines[i].Y) * len;
                }
                // Draws each dot's branch, then a bar joining the first and last branch ends.
                this.AddLines(points, lines);
                this.AddLine(lines[0], lines[lines.Length - 1]);
                // Both outer branch ends are joined toward markPoint, stopping at the point
                // ExtendLine returns with -MarkRadius. The circle and unaligned text are then
                // placed at markPoint.
                PointF pt1 = Geometry.ExtendLine(lines[0], markPoint, -this.MarkRadius);
                PointF pt2 = Geometry.ExtendLine(lines[lines.Length - 1], markPoint, -this.MarkRadius);
                this.AddLine(lines[0], pt1);
                this.AddLine(lines[lines.Length - 1], pt2);
                this.AddCircle(markPoint, this.MarkRadius);
                this.AddText(mark, markPoint, this.markTextHeigth);
            }
            this.database.ReStoreColor();
        }

        private void AddRawArrow(PointF[] points)
        {
            // Fewer than two points draw nothing. Otherwise a line joins the first and last point.
            if (points.Length >= 2)
            {
                PointF pt1 = points[0];
                PointF pt2 = points[points.Length - 1];
                this.AddLine(pt1, pt2);
                float arrowlen = this.ArrowLength;
                float wholelen = Math2.distance(pt1, pt2);
                PointF vec = new PointF((pt2.X - pt1.X) / wholelen, (pt2.Y - pt1.Y) / wholelen);
                Geometry.RotatePoint(0, 0, 20d * (float)Math.PI / 180, ref vec);
                vec.X *= arrowlen;
                vec.Y *= arrowlen;
                foreach (PointF p in points)
                {
                    // Each point gets a 45° slash from (x-a/2, y-a/2) to (x+a/2, y+a/2). With
                    // ArrowLength 6 that is (x-3,y-3)-(x+3,y+3), about 8.49 long.
                    this.AddLine(new PointF(p.X - arrowlen * .5f, p.Y - arrowlen * .5f), new PointF(p.X + arrowlen * .5f, p.Y + arrowlen * .5f));
                }
            }
        }

        private void AddRowMark(PointF[] lines, string mark)
        {
            this.database.SaveColor();
            this.database.DefaultColor = Color.Green;
            // Like AddSteelMark without the angled tick: it overwrites the last array element with
            // the shortened end, and the circle and unaligned text sit at the original last point.
            PointF ptCircleCenter = lines[lines.Length - 1];
            lines[lines.Length - 1] = Geometry.ExtendLine(lines[lines.Length - 2], ptCircleCenter, -this.MarkRadius);
            for (int i = 0; i < lines.Length - 1; i++)
            {
                this.AddLine(lines[i], lines[i + 1]);
            }
            this.AddCircle(ptCircleCenter, this.MarkRadius);
            this.AddText(mark, ptCircleCenter, this.markTextHeigth);
            this.database.ReStoreColor();
        }

        private void AddArrowZigLineMark(PointF[] points, PointF[] lines, string mark)//输入钢筋的箭头相切多义线形成
        {
            this.database.SaveColor();
            this.database.DefaultColor = Color.Green;
            if (points.Length == 0) { return; }
            // With one point, the point is placed in front of the leader points and drawn as a
            // steel mark, including its tick, from the point through the leader to the circle.
            if (points.Length == 1)
            {
                List<PointF> ptlist = new List<PointF>();
                ptlist.Add(points[0]);
                ptlist.AddRange(lines);
                this.AddSteelMark(ptlist.ToArray(), mark);
                return;
            }
            // With several points, a line joins the first and last point and each point gets the
            // same 45° slash as AddRawArrow.
            this.AddLine(points[0], points[points.Length - 1]);
            float arrowlen = this.ArrowLength;
            foreach (PointF p in points)
            {
                this.AddLine(new PointF(p.X - arrowlen * .5f, p.Y - arrowlen * .5f), new PointF(p.X + arrowlen * .5f, p.Y + arrowlen * .5f));
            }
            // The leader in lines is handled as in AddSteelMark. Its last element is replaced in
            // the caller's array, and the circle and text go at its original position.
            PointF ptCircleCenter = lines[lines.Length - 1];
            lines[lines.Length - 1] = Geometry.ExtendLine(lines[lines.Length - 2], lines[lines.Length - 1], -this.MarkRadius);
            for (int i = 0; i < lines.Length - 1; i++)
            {
                this.AddLine(lines[i], lines[i + 1]);
            }
            this.AddCircle(ptCircleCenter, this.MarkRadius);
            this.AddText(mark, ptCircleCenter, this.markTextHeigth);
            this.database.ReStoreColor();
        }

        private void AddArrowLineMark(PointF[] points, PointF defPt1, PointF defPt2, string mark)
        {
            // Exactly one point throws. An empty array falls through and draws nothing.
            if (points.Length == 1) { throw new Exception("error in AddArrowLineMark,only on point"); }
            else if (points.Length > 1)
            {
                // The leader bends at the point XLineLine returns for the line through the first
                // and last points and the line defPt1–defPt2. It then runs from the last point to
                // that bend, where the circle is drawn.
                PointF onePoint = Geometry.XLineLine(points[0], points[points.Length - 1], defPt1, defPt2);
                PointF[] lines = new PointF[2];
                lines[0] = points[points.Length - 1];
                lines[1] = onePoint;
                this.AddArrowZigLineMark(points, lines, mark);
            }
        }

        public void AddArrowSingleLineMark(PointF point, PointF defPt, string mark)
        {
            this.database.SaveColor();
            this.database.DefaultColor = Color.Green;
            //点与线标记的情况
            PointF circlePnt = defPt;
            // defPt is reused as the leader end shortened by MarkRadius, so circlePnt keeps the
            // original position for the circle and text.
            defPt = Geometry.ExtendLine(point, defPt, -this.MarkRadius);
            this.AddLine(point, defPt);
            // The slash at point matches the per-point slashes of the multi-point marks. It is
            // drawn as a separate line, not as part of the leader.
            this.AddLine(new PointF(point.X - this.ArrowLength * .5f, point.Y - this.ArrowLength * .5f), new PointF(point.X + this.ArrowLength * .5f, point.Y + this.ArrowLength * .5f));
            this.AddCircle(circlePnt, this.MarkRadius);
            this.AddText(mark, circlePnt, this.markTextHeigth);
            this.database.ReStoreColor();
        }

        public void AddHoriArrowZigLineMark(PointF[] points, PointF defPt1, string mark)
        {
            if (points.Length == 1)
            {
                // One point gives a three-point leader: horizontal from the point to defPt1's X,
                // then to defPt1, where the circle goes.
                PointF[] ptArr = new PointF[3];
                ptArr[0] = points[0];
                ptArr[1] = new PointF(defPt1.X, points[0].Y);
                ptArr[2] = defPt1;
                this.AddSteelMark(ptArr, mark);
                return;
            }
            else if (points.Length > 1)
            {
                // Several points use the line through the first and last points and a vertical
                // line through defPt1 (its second point is 100 below). The leader runs from the
                // last point to that bend and on to defPt1. An empty array draws nothing.
                PointF onePoint = Geometry.XLineLine(points[0], points[points.Length - 1], defPt1, new PointF(defPt1.X, defPt1.Y - 100));
                PointF[] lines = new PointF[3];
                lines[0] = points[points.Length - 1];
                lines[1] = onePoint;
                lines[2] = defPt1;
                this.AddArrowZigLineMark(points, lines, mark);
                return;
            }
        }

        public void AddVertiArrowLineMark(PointF[] points, PointF defPtY, string mark)//根据定位点y坐标来自动定位其它点
        {
            if (points.Length == 1)
            {
                // One point gives a vertical leader from the point to defPtY's height. Only
                // defPtY.Y is used, and the circle is centred at (point.X, defPtY.Y).
                PointF[] ptArr = new PointF[2];
                ptArr[0] = points[0];
                ptArr[1] = new PointF(points[0].X, defPtY.Y);
                this.AddSteelMark(ptArr, mark);
                return;
            }
            else if (points.Length > 1)
            {
                // Several points use the line through the first and last points and a horizontal
                // line through defPtY (its second point is 100 to the left). The circle sits at
                // that bend.
                PointF onePoint = Geometry.XLineLine(points[0], points[points.Length - 1], defPtY, new PointF(defPtY.X - 100, defPtY.Y));
                PointF[] lines = new PointF[2];
                lines[0] = points[points.Length - 1];
                lines[1] = onePoint;
                this.AddArrowZigLineMark(points, lines, mark);
                return;
            }
        }

        public void AddVertiArrowLineMark(PointF[] points, PointF defPt1, PointF defPt2, string mark)
        {
            // Needs at least one point. The bend point found here replaces defPtY, so a single
            // point uses only its Y.
            PointF onePoint = Geometry.XLineLine(points[0], points[points.Length - 1], defPt1, defPt2);
            this.AddVertiArrowLineMark(points, onePoint, mark);
        }

        public void AddHoriArrowLineMark(PointF[] points, PointF defPt1, PointF defPt2, string mark)
        {
            PointF onePoint = Geometry.XLineLine(points[0], points[points.Length - 1], defPt1, defPt2);
            // Needs at least one point. The bend point found here becomes defPtX, so a single
            // point uses only its X.
            this.AddHoriArrowLineMark(points, onePoint, mark);
        }

        public void AddHoriArrowLineMark(PointF[] points, PointF defPtX, string mark)
        {
            if (points.Length == 1)
            {
                // One point gives a horizontal leader to defPtX's X at the point's own height,
                // with the circle there.
                PointF[] ptArr = new PointF[2];
                ptArr[0] = points[0];
                ptArr[1] = new PointF(defPtX.X, points[0].Y);
                this.AddSteelMark(ptArr, mark);
                return;
            }
            else if (points.Length > 1)
            {
                // Several points use the line through the first and last points and a vertical
                // line through defPtX (its second point is 100 below). The circle sits at that
                // bend.
                PointF onePoint = Geometry.XLineLine(points[0], points[points.Length - 1], defPtX, new PointF(defPtX.X, defPtX.Y - 100));
                PointF[] lines = new PointF[2];
                lines[0] = points[points.Length - 1];
                lines[1] = onePoint;
                this.AddArrowZigLineMark(points, lines, mark);
                return;
            }

        }

        public void AddVertiArrowZLineMark(PointF[] points, PointF defPt1, string mark)
        {
            if (points.Length == 1)
            {
                // One point gives a three-point leader: vertical from the point to defPt1's Y,
                // then to defPt1, where the circle goes.
                PointF[] ptArr = new PointF[3];
                ptArr[0] = points[0];
                ptArr[1] = new PointF(points[0].X, defPt1.Y);
                ptArr[2] = defPt1;
                this.AddSteelMark(ptArr, mark);
                return;
            }
            else if (points.Length > 1)
            {
                // Several points use the line through the first and last points and a horizontal
                // line through defPt1. The leader runs from the last point to that bend and on to
                // defPt1.
                PointF onePoint = Geometry.XLineLine(points[0], points[points.Length - 1], defPt1, new PointF(defPt1.X - 100, defPt1.Y));
                PointF[] lines = new PointF[3];
                lines[0] = points[points.Length - 1];
                lines[1] = onePoint;
                lines[2] = defPt1;
                this.AddArrowZigLineMark(points, lines, mark);
                return;
            }
        }

        public void AddSteelBarMarkAssembly(PointF[] points, bool bLeft, double distance, string strR)
        {
            PointF centre;
            // new PointF() is (0,0), so each point is joined to the origin.
            centre = new PointF();
            for (int i = 0; i < points.Length; i++)
            {
                this.AddLine(points[i], centre);
            }
        }

        public void AddSteelBarMarkLiner(PointF[] points, bool bLeft, double distance, string strR, int nbzCount)
        {
            // Fewer than two points throw before any array work.
            if (points.Length < 2)
            {
                throw new Exception("Liner");
            }
            PointF[] tempPoints = new PointF[points.Length];
            PointF ptCircle = tempPoints[0], ptCircle1 = tempPoints[1],
                ptCircle2 = tempPoints[0], ptCircle3 = tempPoints[1],
                ptCircle4 = tempPoints[0];
        }

        public void AddSteelBarMarkBrokenLine(PointF[] points, bool bLeft, double distance, string strR, int nbzCount)
        {
            if (points.Length < 2)
            {
                throw new Exception("BrokenLine");
            }
            PointF[] tempPoints = new PointF[points.Length];
            PointF ptCircle = tempPoints[0], ptCircle1 = tempPoints[1],
                ptCircle2 = tempPoints[0], ptCircle3 = tempPoints[1],
                ptCircle4 = tempPoints[0];
        }

        public void AddSteelDYLabel(SteelBar steelbar, PointF defPoint)
        {
            this.database.SaveColor();
            this.database.DefaultColor = Color.Green;
            // All label sizes derive from MarkRadius. With radius 5, the diagonal goes 15 up and
            // right from defPoint, the shelf is 25 long, and the count and length text is 5 high.
            float x1 = this.MarkRadius * 3, x2 = this.MarkRadius * 5, x3 = this.MarkRadius;
            PointF basePoint = new PointF(defPoint.X + x1, defPoint.Y + x1);
            this.AddLine(defPoint, basePoint);
            this.AddLine(basePoint, new PointF(basePoint.X + x2, basePoint.Y));

            // The upper text joins Count, "N" and Diameter, left-aligned on basePoint with Up
            // alignment. TotalLength uses the same anchor with Down alignment.
            PaletteUtil.Text2D textUp = new PaletteUtil.Text2D(steelbar.Count.ToString() + "N" + steelbar.Diameter.ToString(), basePoint, x3);
            textUp.HoriAlign = PaletteUtil.TextHoriAlign.Left;
            textUp.VertiAlign = PaletteUtil.TextVertiAlign.Up;
            this.database.AddDrawObject(textUp);

            PaletteUtil.Text2D textDown = new PaletteUtil.Text2D(steelbar.TotalLength.ToString(), basePoint, x3);
            textDown.HoriAlign = PaletteUtil.TextHoriAlign.Left;
            textDown.VertiAlign = PaletteUtil.TextVertiAlign.Down;
            this.database.AddDrawObject(textDown);

            // The centre is 6·MarkRadius past basePoint, so a circle of radius MarkRadius just
            // touches the end of the 5·MarkRadius shelf. The bar's Name is centred in it.
            PointF circleCenter = new PointF(basePoint.X + x2 + x3, basePoint.Y);
            AddCircle(circleCenter, this.MarkRadius);
            PaletteUtil.Text2D textIndex = new PaletteUtil.Text2D(steelbar.Name, circleCenter, this.markTextHeigth);
            textIndex.HoriAlign = PaletteUtil.TextHoriAlign.Middle;
            textIndex.VertiAlign = PaletteUtil.TextVertiAlign.Middle;
            this.database.AddDrawObject(textIndex);
            this.database.ReStoreColor();
        }

        public void AddSteelDYHori(SteelBar steelbar, PointF pt)
        {
            // Draws a horizontal line L[0] long starting at pt, with the label attached at its
            // midpoint.
            float width = steelbar.L[0];
            this.AddLine(pt, new PointF(pt.X + width, pt.Y));
            PointF defpoint = new PointF(pt.X + width * .5f, pt.Y);
            this.AddSteelDYLabel(steelbar, defpoint);
        }

        public void AddSteelDYVerti(SteelBar steelbar, PointF pt)
        {
            // Draws a vertical line L[0] long centred on pt, with the label attached at pt.
            float height = steelbar.L[0];
            PointF pt1 = new PointF(pt.X, pt.Y - height * .5f);
            PointF pt2 = new PointF(pt.X, pt.Y + height * .5f);
            this.AddLine(pt1, pt2);
            this.AddSteelDYLabel(steelbar, pt);
        }

        public void AddSteelDYHoriEL(SteelBar steelbar, PointF pt)
        {
            // Draws the same as AddSteelDYHori: a horizontal line L[0] long from pt, labelled at
            // its midpoint.
            float width = steelbar.L[0];
            this.AddLine(pt, new PointF(pt.X + width, pt.Y));
            PointF defpoint = new PointF(pt.X + width * .5f, pt.Y);
            this.AddSteelDYLabel(steelbar, defpoint);
        }

        public void AddSteelDYVertiEL(SteelBar steelbar, PointF pt)
        {
            // Draws the same as AddSteelDYVerti: a vertical line L[0] long centred on pt, labelled
            // at pt.
            float height = steelbar.L[0];
            PointF pt1 = new PointF(pt.X, pt.Y - height * .5f);
            PointF pt2 = new PointF(pt.X, pt.Y + height * .5f);
            this.AddLine(pt1, pt2);
            this.AddSteelDYLabel(steelbar, pt);
        }

        public void AddSteelDYStupd(SteelBar steelbar, PointF pt)
        {
            // When LNumber is 1, the bar is drawn as a single horizontal line from L[0], as in
            // AddSteelDYHori.
            if (steelbar.LNumber == 1)
            {
                this.AddSteelDYHori(steelbar, pt);
                return;
            }
            PointF pt1 = new PointF(pt.X, pt.Y);
            PointF pt2 = new PointF(pt.X, pt.Y);
            this.AddSteelDYLabel(steelbar, pt1);
            // The elements of L are drawn as a staircase from pt. pt1 = pt2 copies the struct, so
            // each segment starts where the previous one ended.
            for (int i = 0; i < steelbar.L.Length; i++)
            {
                // Even indices advance X and odd indices advance Y. For L = {100,50,80}, the path
                // goes pt → (+100,0) → (+100,+50) → (+180,+50).
                if (i % 2 == 0)
                {
                    pt2.X += steelbar.L[i];
                }
                else
                {
                    pt2.Y += steelbar.L[i];
                }
                this.AddLine(pt1, pt2);
                pt1 = pt2;
            }
        }
        /// <summary>
        /// 绘制水平对齐曲线
        /// </summary>
        /// <param name="pos">位置</param>
        /// <param name="y">水平高度</param>
        public void DrawHoriGJAlign(double[] pos, double y)
        {
            for (int i = 0; i < pos.Length; ++i)
            {

            }
        }

        /// <summary>
        /// 绘制垂直对载线
        /// </summary>
        /// <param name="pos">位置</param>
        /// <param name="x">垂直位置</param>
        public void DrawVertGJAlign(double[] pos, double x)
        {
            for (int i = 0; i < pos.Length; ++i)
            {

            }
        }
    }
}
