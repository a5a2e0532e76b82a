/*
 * A single line of text anchored at point, with a height, a rotation angle in degrees and
 * alignments that decide where the text box lies around the anchor. TextBox estimates that box
 * without measuring through Graphics and returns its four rotated corners. BoundingBox,
 * IntersectWithRect and Draw all derive from those corners, so changing point, height, angle, text
 * or alignment moves them all together.
 */
using System;
using System.Text;
using System.Drawing;
using CalveFen.GeoObject;

namespace PaletteUtil
{
    [Serializable]
     public class Text2D : Object2D
    {
        string text = string.Empty;      
      
        float height;       
        PointF point;       
        float angle = 0.0f;

        TextHoriAlign horiAlign = TextHoriAlign.Middle;
        TextVertiAlign vertiAlign = TextVertiAlign.Middle;

        /// <summary>
        /// A null txt leaves text as the empty string, so TextBox has a string to measure.
        /// </summary>
        public Text2D(string txt, PointF pt, float aheight):
            base()
        {
            if (txt != null)
            {
                text = txt;
            }
            point = pt;
            height = aheight;
        }

        public System.String Text
        {
            set { text = value; }
            get { return text; }
        }

        public float Height
        {
            set { height = value; }
            get { return height; }
        }

        public PointF Point
        {
            set { point = value; }
            get { return point; }
        }

        public float Angle
        {
            set { angle = value; }
            get { return angle; }
        }

        public TextHoriAlign HoriAlign
        {
            get { return horiAlign; }
            set { horiAlign = value; }
        }
        public TextVertiAlign VertiAlign
        {
            get { return vertiAlign; }
            set { vertiAlign = value; }
        }

        /// <summary>
        /// Draws from corner 2 of TextBox, the corner at rect.X and rect.Y + height, after
        /// rotation.
        /// </summary>
        public override void Draw(Graphics graph, Transform trans)
        {
            RectangleF boundBox = BoundingBox;
            PointF[] pts = TextBox();

            PointF p = trans.DatabaseToWindow(pts[2]);
  
            Font f = new Font("Arial", height * 0.7f / trans.Scale);                        
            SolidBrush brush = new SolidBrush(this.Color);
            // The translate and rotate are undone in reverse order afterwards, which leaves the
            // Graphics transform as it was for the next object drawn.
            graph.TranslateTransform(p.X, p.Y);
            graph.RotateTransform(angle);
            
            graph.DrawString(text, f, new SolidBrush(Color), new PointF());
            
            graph.RotateTransform(-angle);
            graph.TranslateTransform(-p.X, -p.Y);
        }

        public override void Move(float x, float y)
        {
            point.X += x;
            point.Y += y;
        }

        public PointF[] TextBox()
        {
            //I add calculate the font size according to the character length,i don't use the graph to calc it.
            //i think it is quicker by hand,and i don't known how to calc by graphics.
            int charLength = System.Text.Encoding.Default.GetBytes(text).Length;
            int textLength = text.Length;
            // The width assumes each byte of the text in Encoding.Default is half the height wide,
            // so a character encoded in two bytes counts as a full height. Example: "N12" in a
            // one-byte encoding with height 10 gives width 15.
            float width = height * (charLength * 0.5f);

            RectangleF rect = new RectangleF(point.X, point.Y, width, height);

            // Up leaves the box starting at point.Y, Middle centers it on point.Y and Down shifts
            // it back by a full height; Left, Middle and Right do the same for X. Example: point
            // (0,0), width 15, height 10 and Middle on both axes give rect (-7.5, -5, 15, 10).
            if (vertiAlign == TextVertiAlign.Middle)
                rect.Y -= height * 0.5f;
            if (vertiAlign == TextVertiAlign.Down)
                rect.Y -= height;

            if (horiAlign == TextHoriAlign.Middle)
                rect.X -= rect.Width * 0.5f;
            if (horiAlign == TextHoriAlign.Right)
                rect.X -= rect.Width;

            PointF[] pts = new PointF[4];
            pts[0] = new PointF(rect.X, rect.Y);
            pts[1] = new PointF(rect.X + rect.Width, rect.Y);
            pts[2] = new PointF(rect.X, rect.Y + rect.Height);
            pts[3] = new PointF(rect.X + rect.Width, rect.Y + rect.Height);
            // Each corner is rotated about the anchor by -angle, converted from degrees to
            // radians, so the box turns around point itself.
            for (int i = 0; i < pts.Length; i++)
            {
                CalveFen.Geometry.RotatePoint(this.point.X, this.point.Y, -angle * 3.1415927f / 180.0f, ref pts[i]);
            }
            return pts;
        }

        /// <summary>
        /// An axis-aligned box around the four rotated corners, so it grows as the text is rotated
        /// away from 0 degrees.
        /// </summary>
        public override RectangleF  BoundingBox
        {
            get
            {
                PointF[] pts = TextBox();
                PointF min = pts[0];
                PointF max = pts[0];
                foreach (PointF pt in pts)
                {
                    if (min.X > pt.X)
                        min.X = pt.X;
                    if (min.Y > pt.Y)
                        min.Y = pt.Y;
                    if (max.X < pt.X)
                        max.X = pt.X; 
                    if (max.Y < pt.Y)
                        max.Y = pt.Y;
                }

                return CalveFen.Geometry.MakeRectangle(min, max);
            }
        }

        public override bool IntersectWithRect(RectangleF rect)
        {
            RectangleF boundbox = this.BoundingBox;
            return CalveFen.Geometry.IntersectRects(rect, boundbox);
        }

        /// <summary>
        /// A single grip at the anchor shifted by height in Y, which is the corner where Draw
        /// starts when the angle is 0.
        /// </summary>
        public override PointF[] HitTest()
        {
            PointF[] pts = new PointF[1];            
            pts[0].X = point.X;
            pts[0].Y = point.Y + height;
            return pts;
        }      
    }
}
