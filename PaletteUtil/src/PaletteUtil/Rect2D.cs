/*
 * Stores a rectangle in database coordinates and carries out the Object2D drawing, moving,
 * bounding and hit-testing operations directly on it. Its bounding box is that stored rectangle
 * itself.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace PaletteUtil
{
	/// <summary>
	/// [继承自Object2D]Rect2D类实现了绘制一个矩形，对该对象的定义就是矩形的坐标。
	/// </summary>
	[Serializable]
	public class Rect2D : Object2D
	{
		/// <summary>
		/// Protected, so derived types can work on the same rectangle. Move shifts only its
		/// location and leaves the width and height unchanged.
		/// </summary>
		protected RectangleF box;
		/// <summary>
		/// 构造一个矩形绘图对象及确定其基本属性。
		/// </summary>
		/// <param name="rect">矩形</param>
		public Rect2D(RectangleF rect)
		{
			box = rect;
		}
		/// <summary>
		/// 构造一个矩形绘图对象及确定其基本属性。
		/// </summary>
		/// <param name="x">左上角X坐标</param>
		/// <param name="y">左上角Y坐标</param>
		/// <param name="width">宽度</param>
		/// <param name="height">高度</param>
		public Rect2D(float x, float y, float width, float height)
		{
			box = new RectangleF(x, y, width, height);
		}
		public override void Draw(System.Drawing.Graphics graph, Transform trans)
		{
			RectangleF winBox = trans.DatabaseToWindow(box);
			graph.DrawRectangle(new Pen(this.Color, 0), winBox.X, winBox.Y, winBox.Width, winBox.Height);
		}

		public override void Move(float x, float y)
		{
			box.X += x;
			box.Y += y;
		}
		public override RectangleF BoundingBox
		{
			get { return box; }
		}

		#region 实现接口 IHitTest 的方法。

		/// <summary>
		/// [接口IHitTest] 查看是否图形对象与指定矩形相交。
		/// </summary>
		/// <param name="rect">指定的矩形</param>
		/// <returns>图形对象与指定矩形相交情况</returns>
		public override bool IntersectWithRect(RectangleF rect)
		{
			return CalveFen.Geometry.IntersectRects(rect, this.box);
		}
		public override PointF[] HitTest()
		{
			// The corners come back as (X,Y), (X+W,Y), (X,Y+H) and (X+W,Y+H), so the index pairs
			// 0-3 and 1-2 are the diagonals.
			PointF[] pts = new PointF[4];
			pts[0].X = box.X; pts[0].Y = box.Y;
			pts[1].X = box.X + box.Width; pts[1].Y = box.Y;
			pts[2].X = box.X; pts[2].Y = box.Y + box.Height;
			pts[3].X = box.X + box.Width; pts[3].Y = box.Y + box.Height;

			return pts;
		}
		#endregion 实现接口 IHitTest 的方法。
	}
}
