/*
 * Base for drawable 2D objects: subclasses supply drawing, moving, bounds and hit testing, while
 * this class holds the name, layer, color, visibility and a free Tag. The pen, brush and font
 * height are static, so every object shares them. Cloning is shallow, so a copy shares Tag and
 * other references with its source.
 */
using System;
using System.Drawing;

namespace PaletteUtil
{
	[Serializable]
	public abstract class Object2D : ICloneable
	{
		public static Pen pen = new Pen(Color.Black);
        public static Brush brush = new SolidBrush(Color.Black);
		public static float fontHeight = 10;
		private string name = "";
		private string layer = "0";
		private Color color = Color.Black;
		private bool visible = true;
		public object Tag;

		protected Object2D()
		{
		}

		public static Font font(float scale){
			// The size is fontHeight divided by scale, so the default 10 at scale 2 gives 5.
			return new Font("Arial",fontHeight/scale);
		}

		public abstract void Draw(Graphics graph, Transform trans);

		public abstract void Move(float x,float y);

		public abstract RectangleF BoundingBox{get;}

		public abstract bool IntersectWithRect(RectangleF rect);

		public abstract PointF[] HitTest();

		public string Name
		{
			get {return name;}
			set {name=value;}
		}

		public string Layer
		{
			get {return layer;}
			set {layer=value;}
		}
		
		public Color Color
		{
			get {return color;}
			set {color = value;}
		}

		public bool Visible
		{
			get{return visible;}
			set{visible=value;}
		}

		public virtual Object2D Clone()
		{
			return (Object2D)MemberwiseClone();
		}

		object ICloneable.Clone()
		{
			return (Object2D)MemberwiseClone();
		}
	}

}
