/*
 * Builds the outline of a drawing sheet as lines added through a DrawFactory to a new CDatabase:
 * the paper border, the border of the drawing region inside it, and a row of six points along the
 * top edge of that region. Each of those points is joined to a point that MovePoints derives from
 * it, and a further line joins the first and last derived points. The paper size defaults to 420
 * by 297. The region falls back to fixed margins when none has been set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
namespace DrawTool
{
	/// <summary>
	/// 图纸边框，定义纸张大小及绘图区域。
	/// </summary>
	[Serializable,TypeConverter(typeof(ExpandableObjectConverter))]
	public class DrawFrame
	{
		private SizeF	paperSize = new SizeF(420,297);
		private RectangleF drawRegion = RectangleF.Empty;
		public SizeF	PaperSize
		{
			get{return paperSize;}
			set{paperSize = value;}
		}
		public RectangleF RrawRegion
		{
			set{drawRegion = value;}
		}
		public RectangleF GetRrawRegion()
		{
			// Empty means no region was set. With the default 420 by 297 paper, the margins give X
			// 30, Y 25, width 420-30-10 = 380 and height 297-25-10 = 262. Setting RrawRegion back
			// to RectangleF.Empty restores this fallback.
			if(drawRegion == RectangleF.Empty)
			{
				RectangleF regin = new RectangleF();
				regin.X = 30f;
				regin.Y = 25f;
				regin.Width = paperSize.Width - regin.X - 10f;
				regin.Height= paperSize.Height - regin.Y - 10;
				return regin;
			}
			return drawRegion;
		}

		public PaletteUtil.CDatabase GetPaperFrame()
		{
			PaletteUtil.CDatabase database = new PaletteUtil.CDatabase();
			DrawFactory draw = new DrawFactory(database);

			PointF[] paper = new PointF[4];
			paper[0] = new PointF(0,0);
			paper[1] = new PointF(paperSize.Width,0);
			paper[2] = new PointF(0,paperSize.Height);
			paper[3] = new PointF(paperSize.Width,paperSize.Height);
			
			RectangleF Region = GetRrawRegion();
			PointF[] region= new PointF[4];
			region[0] = new PointF(Region.X,Region.Y);
			region[1] = new PointF(Region.X+Region.Width,Region.Y);
			region[2] = new PointF(Region.X,Region.Y+Region.Height);
			region[3] = new PointF(Region.X+Region.Width,Region.Y+Region.Height);

			draw.AddLine(paper[0],paper[1]);
			draw.AddLine(paper[2],paper[3]);
			draw.AddLine(paper[0],paper[2]);
			draw.AddLine(paper[1],paper[3]);

			draw.AddLine(region[0],region[1]);
			draw.AddLine(region[2],region[3]);
			draw.AddLine(region[0],region[2]);
			draw.AddLine(region[1],region[3]);

			PointF[] PrintText = new PointF[6];
			
 
			// The six points split the region's top edge into five equal parts. With a width of
			// 380 they sit at X 30, 106, 182, 258, 334 and 410.
			PrintText[0] = new PointF(region[0].X+0*Region.Width/5.0f,region[0].Y);
			PrintText[1] = new PointF(region[0].X+1*Region.Width/5.0f,region[0].Y);
			PrintText[2] = new PointF(region[0].X+2*Region.Width/5.0f,region[0].Y);
			PrintText[3] = new PointF(region[0].X+3*Region.Width/5.0f,region[0].Y);
			PrintText[4] = new PointF(region[0].X+4*Region.Width/5.0f,region[0].Y);
			PrintText[5] = new PointF(region[0].X+5*Region.Width/5.0f,region[0].Y);
			PointF[] PrintTextEnd;
			CalveFen.Geometry.MovePoints(PrintText,out PrintTextEnd,0,15);
			draw.AddLines(PrintText,PrintTextEnd);	
			draw.AddLine(PrintTextEnd[0],PrintTextEnd[PrintTextEnd.Length-1]);

			return database;
		} 
	}

}
