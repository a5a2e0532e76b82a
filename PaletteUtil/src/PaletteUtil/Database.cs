/*
 * Keeps the drawable Object2D items together with a bounding rectangle, applies an optional
 * override color to each newly added item, finds items that meet a rectangle, and writes the
 * supported item types to a DXF file. The rectangle grows with each add and is rebuilt from
 * scratch after a delete. Dim is a dimension annotation built from two extension points and a
 * define point. Its dimension line ends, text anchor and text box are recomputed on every access
 * through PerpendicularLength and OffsetLine, and it owns a Text2D that carries the label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using WriteDXF;
namespace PaletteUtil
{
	/// <summary>
	/// Database包含所有与绘图相关的信息，它是DrawTool的核心。
	/// </summary>
	[Serializable]
	public class CDatabase
	{
		/// <summary>
		/// Database包含的所有图形Object2D的集合
		/// </summary>
		private List<Object2D> drawObjects = new List<Object2D>();
		/// <summary>
		/// Database包含的所有图形的最小矩形边界。
		/// </summary>
		private RectangleF boundingBox = new RectangleF();
		/// <summary>
		/// 默认绘图颜色，将覆盖新加入图形的颜色，保持新创建对象的颜色与周围对象的颜色一致。
		/// 当其值为Empty时，将不被采用
		/// </summary>
		public Color DefaultColor = Color.Empty;
		/// <summary>
		/// Holds only one saved value, so a second SaveColor before ReStoreColor overwrites the
		/// first.
		/// </summary>
		private Color savedColor = Color.Empty;

		/// <summary>
		/// 保存当前的颜色
		/// </summary>
		public void SaveColor()
		{
			savedColor = DefaultColor;
		}
		/// <summary>
		/// 还原颜色
		/// </summary>
		public void ReStoreColor()
		{
			DefaultColor = savedColor;
		}
		/// <summary>
		/// 包含的所有图形Object2D的集合
		/// </summary>
		public List<Object2D> Objects
		{
			get { return drawObjects; }
		}
		/// <summary>
		/// 包含的所有图形的最小矩形边界。
		/// </summary>
		public RectangleF BoundingBox
		{
			get { return boundingBox; }
		}
		/// <summary>
		/// 清除资料库中内容。
		/// </summary>
		public void Clear()
		{
			// Only the list is emptied. BoundingBox keeps its last value until
			// ReCalculateBoundingBox runs or a new first object replaces it.
			drawObjects.Clear();
		}
		/// <summary>
		/// 重新计算所有图形的外包矩形。
		/// </summary>
		public void ReCalculateBoundingBox()
		{
			// With no objects, the box collapses to a zero-size rectangle at the origin.
			if (drawObjects.Count == 0)
			{
				boundingBox.X = boundingBox.Y = 0;
				boundingBox.Width = boundingBox.Height = 0;
				return;
			}

			// The box is seeded from the first object so that a stale or zero rectangle cannot
			// widen it: the union of (0,0,0,0) with (10,10,5,5) would give (0,0,15,15). The loop
			// then unions the first object with itself, which changes nothing.
			boundingBox = drawObjects[0].BoundingBox;
			foreach (Object2D obj in drawObjects)
			{
				boundingBox = RectangleF.Union(boundingBox, obj.BoundingBox);
			} // For. 
		}
		/// <summary>
		/// 将指定的Object2D加入到Database中。
		/// </summary>
		/// <param name="drawObj">需要加入的Object2D</param>
		public void AddDrawObject(Object2D drawObj)
		{
			// An object that List.Contains already finds is left as it is, including its color,
			// and the box does not change.
			if (drawObjects.Contains(drawObj)) return;
			if (DefaultColor != Color.Empty) drawObj.Color = DefaultColor;
			drawObjects.Add(drawObj);
			// For the first object the box is replaced rather than unioned. Every later object can
			// only enlarge it.
			if (drawObjects.Count == 1)
				boundingBox = drawObj.BoundingBox;
			else
				boundingBox = RectangleF.Union(boundingBox, drawObj.BoundingBox);
		}
		/// <summary>
		/// 将指定Database中的所有Object2D加入到当前Database中。
		/// </summary>
		/// <param name="database">需要加入的Database</param>
		public void AddDatabase(CDatabase database)
		{
			// Every object passes through AddDrawObject, so duplicates are skipped and this
			// database's DefaultColor is written onto the shared objects themselves.
			foreach (Object2D drawObj in database.drawObjects)
			{
				this.AddDrawObject(drawObj);
			}
		}
		/// <summary>
		/// 将指定的一组Object2D加入到Database中。
		/// </summary>
		/// <param name="drawObjs">需要加入的Object2D</param>
		public void AddDrawObjects(Object2D[] drawObjs)
		{
			for (int i = 0; i < drawObjs.Length; i++)
			{
				AddDrawObject(drawObjs[i]);
			}


		}

		public void AddDrawObjects(List<Object2D> drawObjs)
		{
			for (int i = 0; i < drawObjs.Count; i++)
			{
				AddDrawObject(drawObjs[i]);
			}

		}

		/// <summary>
		/// 从Database中删除指定的Object2D对象。
		/// </summary>
		/// <param name="drawObj">需要删除的Object2D对象</param>
		public void DeleteDrawObject(Object2D drawObj)
		{
			// A removal can shrink the box, which an incremental union cannot do, so the box is
			// rebuilt from all remaining objects.
			if (drawObjects.Contains(drawObj))
			{
				drawObjects.Remove(drawObj);
				// 重新计算最小外包矩形
				this.ReCalculateBoundingBox();
			} // If. 
		}

		/// <summary>
		/// 查找所有与指定矩形区域相交的图形对象。
		/// </summary>
		/// <param name="rect">指定矩形区域</param>
		/// <returns>与指定矩形区域相交的图形对象集合</returns>
		public List<Object2D> FindDrawObjects(RectangleF rect)
		{
			// Each object judges intersection through its own IntersectWithRect. Matches keep list
			// order, and the result is an empty list, not null, when nothing matches.
			List<Object2D> selected = new List<Object2D>();
			foreach (Object2D objDraw in drawObjects)
			{
				if (objDraw.IntersectWithRect(rect))
					selected.Add(objDraw);
			}

			return selected;
		}

		/// <summary>
		/// 输出到dxf文件
		/// </summary>
		/// <param name="path"></param>
		public void ExportToDXF(string path)
		{
			// The writer calls run in a fixed order: entities section begin, one entity per
			// object, section end, end of file, then close.
			WriteDXF.WriteDXF dxfWriter = new WriteDXF.WriteDXF(path);
			// DXF文件开始
			dxfWriter.EntitiesSectionBegin();

			// Types are tested in this order, and only these six are written. Any other Object2D,
			// such as Rect2D, produces no entity.
			foreach (Object2D drawObj in drawObjects)
			{
				if (drawObj is Line2D)
				{
					Line2D line = (Line2D)drawObj;
					dxfWriter.WriteLine(line.Point1, line.Point2, "0");
				}
				else if (drawObj is Circle2D)
				{
					Circle2D circle = (Circle2D)drawObj;
					dxfWriter.WriteCircle(circle.Center, circle.Radius, "0");
				}
				else if (drawObj is Arc2D)
				{
					Arc2D arc = (Arc2D)drawObj;
					dxfWriter.WriteArc(arc.Center, arc.Radius, arc.StartAngle, arc.EndAngle, "0");
				}
				else if (drawObj is Polyline2D)
				{
					Polyline2D pline = (Polyline2D)drawObj;
					dxfWriter.WritePolyline(pline);
				}
				else if (drawObj is Text2D)
				{
					Text2D text = (Text2D)drawObj;
					dxfWriter.WriteText(text.Point, text.Text, text.Height, "0");
				}
				else if (drawObj is Dim)
				{
					Dim dim = (Dim)drawObj;
					dxfWriter.WriteDimension(dim.ExtendPoint1, dim.ExtendPoint2,
										dim.DefPoint1, dim.Text, "Standar", "0");
				}
			}

			// End of entities section
			dxfWriter.EntitiesSectionEnd();
			// End of File 
			dxfWriter.EndOfFile();

			// Close the dxf file 
			dxfWriter.CloseDXF();
		}
	}

	/// <summary>
	/// [继承自Object2D]Dim类用来绘制尺寸标注。
	/// 当前版本仅支持简单的基于一对延伸端线的尺寸标注。
	/// </summary>
	[Serializable]
	public class Dim : Object2D
	{
		/// <summary>
		/// These three points define the dimension. DefPoint1, DefPoint2, TextPoint and TextBox
		/// derive everything else from them each time they are read.
		/// </summary>
		private PointF extend1 = new PointF();
		private PointF extend2 = new PointF();
		private PointF define = new PointF();
		/// <summary>
		/// Draw divides this by trans.Scale to get the arrow length.
		/// </summary>
		private float arrowSize = 10;
		/// <summary>
		/// TextBox uses this as the depth of the text band. The TextHeight property reads and
		/// writes text2D.Height instead, so setting that property leaves this field at 10.
		/// </summary>
		private float textHeight = 10;
		private Text2D text2D;
		public Dim(PointF ex1, PointF ex2, PointF def)
		{
			extend1 = ex1;
			extend2 = ex2;
			define = def;
			this.Color = Color.Green;
			// By default the label is the straight distance between the extension points, so (0,0)
			// to (3,4) gives "5".
			float len = CalveFen.Math2.distance(ex1, ex2);

			text2D = new Text2D(len.ToString(), TextPoint, this.textHeight);
			text2D.Color = this.Color;
			text2D.VertiAlign = TextVertiAlign.Up;
			text2D.HoriAlign = TextHoriAlign.Middle;
			// The direction of the dimension line is taken as radians, converted to degrees and
			// forced to be non-positive. A line from (0,0) to (10,10) gives π/4 and then -45, and
			// a line at -π/4 also gives -45.
			text2D.Angle = CalveFen.Math2.Atan2(
				DefPoint2.Y - DefPoint1.Y,
				DefPoint2.X - DefPoint1.X);
			text2D.Angle = -System.Math.Abs(text2D.Angle) * 180 / (float)3.1415926;
		}
		public Dim(PointF ex1, PointF ex2, PointF def, string txt)
		{
			extend1 = ex1;
			extend2 = ex2;
			define = def;
			this.Color = Color.Green;
			// This is the same setup as the other constructor, except that the caller's text
			// becomes the label instead of the measured length.
			text2D = new Text2D(txt, TextPoint, this.textHeight);
			text2D.Color = this.Color;
			text2D.VertiAlign = TextVertiAlign.Up;
			text2D.HoriAlign = TextHoriAlign.Middle;
			text2D.Angle = CalveFen.Math2.Atan2(
				DefPoint2.Y - DefPoint1.Y,
				DefPoint2.X - DefPoint1.X);
			text2D.Angle = -System.Math.Abs(text2D.Angle) * 180 / (float)3.1415926;
		}
		/// <summary>
		/// 箭头的尺寸
		/// </summary>
		public float ArrowSize
		{
			get { return arrowSize; }
			set { arrowSize = value; }
		}
		/// <summary>
		/// 文字高度
		/// </summary>
		public float TextHeight
		{
			get { return text2D.Height; }
			set { text2D.Height = value; }
		}
		/// <summary>
		/// 尺寸文本
		/// </summary>
		public string Text
		{
			get { return text2D.Text; }
			set { text2D.Text = value; }
		}
		/// <summary>
		/// 第一个延伸线端点
		/// </summary>
		public PointF ExtendPoint1
		{
			// The extension point setters change only the stored points. The Text2D keeps the
			// position and angle the constructor gave it.
			get { return extend1; }
			set { extend1 = value; }
		}
		/// <summary>
		/// 第二个延伸线端点
		/// </summary>
		public PointF ExtendPoint2
		{
			get { return extend2; }
			set { extend2 = value; }
		}
		/// <summary>
		/// 定义线标注的线段端点1
		/// </summary>
		public PointF DefPoint1
		{
			get
			{
				PointF d1 = extend1;
				PointF d2 = extend2;
				// The extension line is offset by the perpendicular length of the define point,
				// and d1 is the shifted start. DefPoint2, TextPoint, TextBox and Draw repeat this
				// same computation.
				float len = CalveFen.Geometry.PerpendicularLength(define, extend1, extend2);
				CalveFen.Geometry.OffsetLine(ref d1, ref d2, len);

				return d1;
			}
		}
		/// <summary>
		/// 定义线标注的线段端点2
		/// </summary>
		public PointF DefPoint2
		{
			get
			{
				PointF d1 = extend1;
				PointF d2 = extend2;
				float len = CalveFen.Geometry.PerpendicularLength(define, extend1, extend2);
				CalveFen.Geometry.OffsetLine(ref d1, ref d2, len);

				return d2;
			}
		}
		/// <summary>
		/// 文本位置
		/// </summary>
		public PointF TextPoint
		{
			get
			{
				PointF d1 = extend1;
				PointF d2 = extend2;
				float len = CalveFen.Geometry.PerpendicularLength(define, extend1, extend2);
				CalveFen.Geometry.OffsetLine(ref d1, ref d2, len);
				// This is the midpoint of the offset dimension line, where the constructor anchors
				// the text.
				return new PointF((d1.X + d2.X) * 0.5f, (d1.Y + d2.Y) * 0.5f);
			}
		}

		/// <summary>
		/// 文本框，文本所在的四个点，为了后续操作调整文本的位置到文本中心。
		/// 四个点通过矩形的方法组织，即：第一个点和最后一个点构成一条对角线，
		/// 第二个点和第三个点构成另一条对角线。外包矩形包括四个点。
		/// </summary>
		public PointF[] TextBox
		{
			get
			{
				PointF d1 = extend1;
				PointF d2 = extend2;
				PointF d3 = extend1;
				PointF d4 = extend2;
				float len = CalveFen.Geometry.PerpendicularLength(define, extend1, extend2);
				CalveFen.Geometry.OffsetLine(ref d1, ref d2, len);
				// The second pair is offset a further textHeight. box[0] and box[1] lie on the
				// dimension line, and box[2] and box[3] lie on a parallel line one text height
				// beyond it.
				CalveFen.Geometry.OffsetLine(ref d3, ref d4, len + textHeight);

				PointF[] box = new PointF[4];
				box[0] = d1;
				box[1] = d2;
				box[2] = d3;
				box[3] = d4;

				return box;
			}
		}
		public override void Draw(System.Drawing.Graphics graph, Transform trans)
		{
			// The dimension line is found in database coordinates first and only then mapped to
			// the window, so the lines and arrows follow the current Transform.
			PointF d1 = extend1;
			PointF d2 = extend2;
			float len = CalveFen.Geometry.PerpendicularLength(define, extend1, extend2);
			CalveFen.Geometry.OffsetLine(ref d1, ref d2, len);
			PointF wext1 = trans.DatabaseToWindow(extend1);
			PointF wext2 = trans.DatabaseToWindow(extend2);
			PointF wd1 = trans.DatabaseToWindow(d1);
			PointF wd2 = trans.DatabaseToWindow(d2);
			Pen pen = new Pen(this.Color);
			SolidBrush sBrush = new SolidBrush(this.Color);
			graph.DrawLine(pen, wext1, wd1);
			graph.DrawLine(pen, wext2, wd2);
			graph.DrawLine(pen, wd1, wd2);

			text2D.Draw(graph, trans);
			// A zero-length dimension line has no direction, and the unit vector below would
			// divide by zero. The arrows are therefore skipped, but the lines and text are already
			// drawn.
			if (d1 == d2)
				return;
			PointF vec = new PointF(wd2.X - wd1.X, wd2.Y - wd1.Y);
			PointF unitVec = new PointF();
			unitVec.X = vec.X / Convert.ToSingle(Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y));
			unitVec.Y = vec.Y / Convert.ToSingle(Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y));
			// Each arrow wing is the unit vector rotated by ±π/10 (18 degrees) about the origin,
			// scaled by this length and moved to the line end. For example, arrowSize 10 with
			// Scale 2 gives 5.
			float len1 = arrowSize / trans.Scale;
			PointF[] arrow1 = new PointF[3];
			PointF[] arrow2 = new PointF[3];
			arrow1[0] = wd1;
			arrow1[1].X = arrow1[2].X = unitVec.X;
			arrow1[1].Y = arrow1[2].Y = unitVec.Y;
			CalveFen.Geometry.RotatePoint(0, 0, Math.PI / 10, ref arrow1[1]);
			CalveFen.Geometry.RotatePoint(0, 0, -Math.PI / 10, ref arrow1[2]);
			arrow1[1].X = arrow1[1].X * len1;
			arrow1[1].Y = arrow1[1].Y * len1;
			arrow1[2].X = arrow1[2].X * len1;
			arrow1[2].Y = arrow1[2].Y * len1;
			arrow1[1].X = arrow1[1].X + wd1.X;
			arrow1[1].Y = arrow1[1].Y + wd1.Y;
			arrow1[2].X = arrow1[2].X + wd1.X;
			arrow1[2].Y = arrow1[2].Y + wd1.Y;

			// The second arrow uses the reversed direction, so both heads have their tips at the
			// line ends and their wings pointing inward.
			arrow2[0] = wd2;
			arrow2[1].X = arrow2[2].X = -unitVec.X;
			arrow2[1].Y = arrow2[2].Y = -unitVec.Y;
			CalveFen.Geometry.RotatePoint(0, 0, Math.PI / 10, ref arrow2[1]);
			CalveFen.Geometry.RotatePoint(0, 0, -Math.PI / 10, ref arrow2[2]);

			arrow2[1].X = arrow2[1].X * len1;
			arrow2[1].Y = arrow2[1].Y * len1;
			arrow2[2].X = arrow2[2].X * len1;
			arrow2[2].Y = arrow2[2].Y * len1;
			arrow2[1].X = arrow2[1].X + wd2.X;
			arrow2[1].Y = arrow2[1].Y + wd2.Y;
			arrow2[2].X = arrow2[2].X + wd2.X;
			arrow2[2].Y = arrow2[2].Y + wd2.Y;

			graph.FillPolygon(sBrush, arrow1);
			graph.FillPolygon(sBrush, arrow2);
		}

		public override RectangleF BoundingBox
		{
			get
			{
				PointF p1 = new PointF();
				PointF p2 = new PointF();
				// The extension points and dimension line ends form one rectangle. The text band
				// and then the Text2D's own box are unioned into it.
				p1.X = Math.Min(Math.Min(extend1.X, extend2.X), Math.Min(DefPoint1.X, DefPoint2.X));
				p1.Y = Math.Min(Math.Min(extend1.Y, extend2.Y), Math.Min(DefPoint1.Y, DefPoint2.Y));

				p2.X = Math.Max(Math.Max(extend1.X, extend2.X), Math.Max(DefPoint1.X, DefPoint2.X));
				p2.Y = Math.Max(Math.Max(extend1.Y, extend2.Y), Math.Max(DefPoint1.Y, DefPoint2.Y));

				RectangleF rect = CalveFen.Geometry.MakeRectangle(p1, p2);
				PointF pt1 = new PointF();
				PointF pt2 = new PointF();
				PointF[] box = TextBox;
				pt1.X = Math.Min(Math.Min(box[0].X, box[1].X), Math.Min(box[2].X, box[3].X));
				pt1.Y = Math.Min(Math.Min(box[0].Y, box[1].Y), Math.Min(box[2].Y, box[3].Y));
				pt2.X = Math.Max(Math.Max(box[0].X, box[1].X), Math.Max(box[2].X, box[3].X));
				pt2.Y = Math.Max(Math.Max(box[0].Y, box[1].Y), Math.Max(box[2].Y, box[3].Y));
				rect = RectangleF.Union(rect, CalveFen.Geometry.MakeRectangle(pt1, pt2));

				rect = RectangleF.Union(rect, text2D.BoundingBox);

				return rect;
			}
		}
		public override PointF[] HitTest()
		{
			// The snap points are the two extension points and the text anchor.
			PointF[] pts = new PointF[3];
			pts[0] = extend1;
			pts[1] = extend2;
			pts[2] = TextPoint;

			return pts;
		}

		#region 实现接口 IHitTest 的方法。

		/// <summary>
		/// [接口IHitTest] 查看是否图形对象与指定矩形相交。
		/// </summary>
		/// <param name="rect">指定的矩形</param>
		/// <returns>图形对象与指定矩形相交情况</returns>
		public override bool IntersectWithRect(RectangleF rect)
		{
			// Only the two extension segments and the dimension line are tested, so the text plays
			// no part in selection.
			if (CalveFen.Geometry.IntersectRects(rect, extend1, DefPoint1)
				|| CalveFen.Geometry.IntersectRects(rect, extend2, DefPoint2)
				|| CalveFen.Geometry.IntersectRects(rect, DefPoint1, DefPoint2)
				)
				return true;

			return false;
		}

		#endregion 实现接口 IHitTest 的方法。

		/// <summary>
		/// The extension points, the define point and text2D are all moved by the same offset.
		/// </summary>
		public override void Move(float x, float y)
		{
			this.extend1.X += x;
			this.extend1.Y += y;
			this.extend2.X += x;
			this.extend2.Y += y;
			this.define.X += x;
			this.define.Y += y;
			this.text2D.Move(x, y);
		}

		public override Object2D Clone()
		{
			// The copy gets its own Text2D, so moving or editing one Dim's label leaves the
			// other's label unchanged.
			Dim copy = (Dim)base.Clone();
			copy.text2D = (Text2D)text2D.Clone();
			return copy;
		}
	}
}
