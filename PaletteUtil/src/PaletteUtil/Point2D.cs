/*
 * A point entity drawn as an X-shaped cross centred on its position, with the static Raduis shared
 * by every Point2D as the cross's half-size.
 */
using System;
using System.Drawing;

namespace PaletteUtil
{
    [Serializable]
    public class Point2D:Object2D
    {
        PointF pt;
        public PointF Point
        {
            get { return pt; }
            set { pt = value; }
        }

        public Point2D(PointF p)
        {
            pt = p;
        }
        public Point2D(float x,float y)
        {
            pt = new PointF(x, y);
        }
        /// <summary>
        /// Draw adds it to window coordinates while BoundingBox adds it to the database point, so
        /// the same number is used in two different units.
        /// </summary>
        public static float Raduis = 5;

        public override void Draw(Graphics graph, Transform trans)
        {
            PointF p = trans.DatabaseToWindow(pt);
            graph.DrawLine(Object2D.pen, new PointF(p.X - Raduis, p.Y - Raduis), new PointF(p.X + Raduis, p.Y + Raduis));
            graph.DrawLine(Object2D.pen, new PointF(p.X - Raduis, p.Y + Raduis), new PointF(p.X + Raduis, p.Y - Raduis));
        }

        public override void Move(float x, float y)
        {
            pt.X += x;
            pt.Y += y;
        }

        public override System.Drawing.RectangleF BoundingBox
        {
            get { return new RectangleF(pt.X - Raduis, pt.Y - Raduis, Raduis * 2, Raduis * 2); }
        }
        public override bool IntersectWithRect(RectangleF rect)
        {
            // Edges count as inside, so a point on the rectangle's border is selected.
            if (!(rect.X <= pt.X && rect.X + rect.Width >= pt.X && rect.Y <= pt.Y && rect.Y + rect.Height >= pt.Y))
                return false;
            else
                return true;
        }

        public override PointF[] HitTest()
        {
            PointF[] pts = new PointF[1];
            pts[0] = pt;
            return pts;
        }
    }
}
