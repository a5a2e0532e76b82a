using System;
using System.Drawing;
using System.Xml.Serialization;

namespace PaletteUtil
{
	/// <summary>
	/// [继承自Object2D]Circle2D类实现了绘制圆的功能。
	/// </summary>
	[Serializable]
	public class Circle2D : Object2D
	{
		private PointF center;
		private float radius;
		private bool filled;
		public PointF Center
		{
			get { return center; }
			set { center = value; }
		}
		public float Radius
		{
			get { return radius; }
			set { radius = value; }
		}
		public bool Filled
		{
			get { return filled; }
			set { filled = value; }
		}
		public Circle2D(PointF o, float r)
		{
			center = o;
			radius = r;
		}
		public Circle2D(float x, float y, float r)
		{
			center = new PointF(x, y);
			radius = r;
		}
		public override void Draw(System.Drawing.Graphics graph, Transform trans)
		{
			PointF c = trans.DatabaseToWindow(center);
			// The screen radius comes from mapping a point one radius above the centre. This
			// assumes the transform scales X and Y equally.
			PointF pt = trans.DatabaseToWindow(new PointF(center.X, center.Y + radius));
			float rr = Math.Abs(pt.Y - c.Y);
			graph.DrawArc(
				new Pen(this.Color, 0),
				new RectangleF(
					c.X - (float)rr,
					c.Y - (float)rr,
					rr * 2,
					rr * 2),
				0,
				360);
			if (filled)
			{
				graph.FillPie(new SolidBrush(this.Color),
					c.X - rr,
					c.Y - rr,
					rr * 2,
					rr * 2,
					0,
					360);
			}
		}

		public override void Move(float x, float y)
		{
			center.X += x;
			center.Y += y;
		}
		public override RectangleF BoundingBox
		{
			get
			{

				return new RectangleF(center.X - radius, center.Y - radius, radius * 2, radius * 2);
			}
		}

		#region 实现接口 IHitTest 的方法。

		/// <summary>
		/// [接口IHitTest] 查看是否图形对象与指定矩形相交。
		/// </summary>
		/// <param name="rect">指定的矩形</param>
		/// <returns>图形对象与指定矩形相交情况</returns>
		public override bool IntersectWithRect(RectangleF rect)
		{
			PointF p1 = new PointF(rect.X, rect.Y);
			PointF p2 = new PointF(rect.X + rect.Width, rect.Y);
			PointF p3 = new PointF(rect.X, rect.Y + rect.Height);
			PointF p4 = new PointF(rect.X + rect.Width, rect.Y + rect.Height);

			float d1 = CalveFen.Math2.distance(center, p1);
			float d2 = CalveFen.Math2.distance(center, p2);
			float d3 = CalveFen.Math2.distance(center, p3);
			float d4 = CalveFen.Math2.distance(center, p4);

			bool inner = false;
			// A hit needs the rectangle to cross or cover the circle's edge, so one with all four
			// corners inside the circle is not.
			if (d1 < radius
				&& d2 < radius
				&& d3 < radius
				&& d4 < radius
				)
			{
				inner = true;
			}

			// A rectangle that lies wholly inside the circle is not a hit.
			if (!inner && (d1 < radius
				|| d2 < radius
				|| d3 < radius
				|| d4 < radius
				))
				return true;
			// One that covers the circle, or cuts a chord with all four corners outside, holds
			// the rectangle point nearest the centre within the circle.
			PointF near = new PointF(Math.Max(rect.X, Math.Min(center.X, rect.X + rect.Width)),
				Math.Max(rect.Y, Math.Min(center.Y, rect.Y + rect.Height)));
			if (!inner && CalveFen.Math2.distance(center, near) < radius)
				return true;

			return false;
		}
		public override PointF[] HitTest()
		{
			// The grip points are the centre and the four axis-aligned points on the circle.
			PointF[] pts = new PointF[5];

			pts[0].X = center.X; pts[0].Y = center.Y;
			pts[1].X = center.X - radius; pts[1].Y = center.Y;
			pts[2].X = center.X + radius; pts[2].Y = center.Y;
			pts[3].X = center.X; pts[3].Y = center.Y - radius;
			pts[4].X = center.X; pts[4].Y = center.Y + radius;

			return pts;
		}
		#endregion 实现接口 IHitTest 的方法。
	}
} // End of Namespace.
