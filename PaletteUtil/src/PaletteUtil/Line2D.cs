using System;
using System.Drawing;
using System.Xml.Serialization;

namespace PaletteUtil
{
	/// <summary>
	/// [继承自Object2D]Line2D类实现了绘制带颜色直线的功能。
	/// </summary>
	[Serializable]
	public class Line2D : Object2D
	{
		private PointF pt1;
		private PointF pt2;
		/// <summary>
		/// 直线类的构造函数
		/// </summary>
		/// <param name="pta">直线起点</param>
		/// <param name="ptb">直线终点</param>
		public Line2D(PointF pta, PointF ptb)
		{
			pt1 = pta;
			pt2 = ptb;
		}
		/// <summary>
		/// 直线类的构造函数
		/// </summary>
		/// <param name="x1">直线起点X坐标</param>
		/// <param name="y1">直线起点Y坐标</param>
		/// <param name="x2">直线终点X坐标</param>
		/// <param name="y2">直线终点Y坐标</param>
		public Line2D(float x1, float y1, float x2, float y2)
		{
			pt1.X = x1;
			pt1.Y = y1;
			pt2.X = x2;
			pt2.Y = y2;
		}
		/// <summary>
		/// 起点通过属性来设置
		/// </summary>
		public PointF Point1
		{
			get { return pt1; }
			set { pt1 = value; }
		}

		/// <summary>
		/// 终点通过属性来设置
		/// </summary>
		public PointF Point2
		{
			get { return pt2; }
			set { pt2 = value; }
		}

		/// <summary>
		/// 起始点X坐标
		/// </summary>
		public float X1
		{
			get { return pt1.X; }
		}

		/// <summary>
		/// 起始点Y坐标
		/// </summary>
		public float Y1
		{
			get { return pt1.Y; }
		}

		/// <summary>
		/// 终点X坐标
		/// </summary>
		public float X2
		{
			get { return pt2.X; }
		}

		/// <summary>
		/// 终点Y坐标
		/// </summary>
		public float Y2
		{
			get { return pt2.Y; }
		}

		/// <summary>
		/// 实现Object2D类的虚函数，返回直线最小外接矩形
		/// </summary>
		public override RectangleF BoundingBox
		{
			get
			{
				// Width and height are absolute differences. A horizontal or vertical line
				// therefore gets a zero-height or zero-width box.
				return new RectangleF(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y),
					System.Math.Abs(pt1.X - pt2.X), System.Math.Abs(pt1.Y - pt2.Y));
			}
		}

		/// <summary>
		/// 图形对象的绘制函数。
		/// 当两个端点相等时，将直线绘制成一个点。
		/// </summary>
		/// <param name="graph">DrawTool的绘图函数GDI+的绘图设备</param>
		/// <param name="trans">DrawTool的绘图转换器</param>
		public override void Draw(System.Drawing.Graphics graph, Transform trans)
		{
			PointF p1 = trans.DatabaseToWindow(pt1);
			PointF p2 = trans.DatabaseToWindow(pt2);
			// Equal window points would draw nothing with DrawLine, so a 1 × 1 pixel square stands
			// in for a point.
			if (p1 != p2)
			{
				graph.DrawLine(new Pen(this.Color, 0), p1, p2);
			}
			else
				graph.FillRectangle(new SolidBrush(Color),
					new RectangleF(p1.X, p1.Y, 1, 1));
		}

		#region 实现接口 IHitTest 的方法。

		/// <summary>
		/// [接口IHitTest] 查看是否图形对象与指定矩形相交。
		/// </summary>
		/// <param name="rect">指定的矩形</param>
		/// <returns>图形对象与指定矩形相交情况</returns>
		public override bool IntersectWithRect(RectangleF rect)
		{
			// The line is a hit if it lies inside the rectangle or crosses it. The first test
			// catches lines that are fully enclosed and do not touch any edge.
			if (CalveFen.Geometry.InsideRect(rect, pt1, pt2)
				|| CalveFen.Geometry.IntersectRects(rect, pt1, pt2))
				return true;

			return false;
		}
		public override PointF[] HitTest()
		{
			PointF[] pts = new PointF[2];

			pts[0] = pt1;
			pts[1] = pt2;

			return pts;
		}		
		#endregion 实现接口 IHitTest 的方法。

		public override void Move(float x, float y)
		{
			pt1.X += x;
			pt1.Y += y;
			pt2.X += x;
			pt2.Y += y;
		}
	}
}
