/*
 * Represents an arc by centre, radius and start and end angles in degrees, running
 * counterclockwise from the start angle to the end angle. EndAngle720 adds 360 to an end angle
 * below the start, so SweepAngle, drawing, bounds and grip points can treat the arc as one
 * increasing angle range that may pass 360. The three constructors build that form from a chord
 * and bulge, from explicit values, or from three points, swapping the angles when the input runs
 * clockwise. The remaining members are the Object2D drawing, bounding, selection and grip-point
 * overrides.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalveFen;
using CalveFen.GeoObject;
namespace PaletteUtil
{
    [Serializable]
    public class Arc2D:Object2D
    {
        private PointF center;
        public PointF Center
        {
            get { return center; }
            set { center = value; }
        }
        private float radius;
        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        private float startAngle;
        private float endAngle;
        public float StartAngle
        {
            get { return startAngle; }
        }
        public float EndAngle
        {
            get { return endAngle; }
        }

        public float EndAngle720
        {
            get
            {
                // E.g. start 300 and end 30 give 390, so the sweep is 90.
                return endAngle >= startAngle ? endAngle : endAngle + 360;
            }
        }

        public float SweepAngle
        {
            get
            {
                return EndAngle720 - startAngle;
            }
        }
        public Arc2D(PointF pt1, PointF pt2, float buldge)
        {
            Arc arc = Arc.CalArcPointChord(pt1, pt2, buldge);
            this.center = arc.m_0;
            this.radius = arc.m_R;
            this.startAngle = arc.StartAngle360;
            this.endAngle = arc.EndAngle360;
            // A negative bulge runs clockwise from pt1 to pt2, so the arc goes from pt2 to pt1.
            if (buldge < 0)
            {
                this.startAngle = arc.EndAngle360;
                this.endAngle = arc.StartAngle360;
            }
        }
        public Arc2D(PointF cen, float rad, float startAngle360, float endAngle360)
        {
            center = cen;
            radius = rad;
            this.startAngle = startAngle360;
            this.endAngle = endAngle360;
        }
        public Arc2D(PointF pt1, PointF pt2, PointF pt3)
        {
            Geometry.CalArcFrom3P(pt1, pt2, pt3, out center, out radius, out startAngle, out endAngle);
            // The angles are converted from radians to degrees, then negatives get 360 added so
            // both lie in [0, 360).
            startAngle = startAngle * 180f / (float)Math.PI;
            endAngle = endAngle * 180f / (float)Math.PI;
            if (startAngle < 0)
                startAngle += 360;
            if(endAngle<0)
                endAngle+=360;
            // Clicks turning clockwise: the arc through pt2 runs from pt3 to pt1.
            if ((pt2.X - pt1.X) * (pt3.Y - pt1.Y) < (pt2.Y - pt1.Y) * (pt3.X - pt1.X))
            {
                float a = startAngle; startAngle = endAngle; endAngle = a;
            }
        }

        public override void Draw(Graphics graph, Transform trans)
        {
            PointF cen = trans.DatabaseToWindow(center);
            // The radius is scaled by transforming a point one radius above the centre and
            // measuring its window distance from the transformed centre.
            PointF p2 = trans.DatabaseToWindow(new PointF(center.X,center.Y+radius));
            float r = Math2.distance(cen, p2);
            // GDI+ measures DrawArc angles clockwise, so the start angle and the sweep are passed
            // negated.
            graph.DrawArc(new Pen(Color), new RectangleF(cen.X - r, cen.Y - r, r * 2, r * 2), -StartAngle, StartAngle - EndAngle720);
        }

        public override void Move(float x, float y)
        {
            // Only the centre moves; radius and angles describe the arc relative to it.
            center.X += x;
            center.Y += y;
        }
  
        public override System.Drawing.RectangleF BoundingBox
        {
            get
            {
                float maxX, maxY, minX, minY;
                // The box starts from the two end points and then grows to each axis extreme whose
                // angle 90, 180, 270 or 360, or the same plus 360, lies inside the arc's range.
                PointF sp = Geometry.ArcPoint(center, radius, StartAngle);
                PointF ep = Geometry.ArcPoint(center, radius, EndAngle720);
                minX = Math.Min(sp.X, ep.X);
                minY = Math.Min(sp.Y, ep.Y);
                maxX = Math.Max(sp.X, ep.X);
                maxY = Math.Max(sp.Y, ep.Y);
                if (StartAngle <= 90 && EndAngle720 >= 90)
                    maxY = center.Y + radius;
                if (StartAngle <= 180 && EndAngle720 >= 180)
                    minX = center.X - radius;
                if (StartAngle <= 270 && EndAngle720 >= 270)
                    minY = center.Y - radius;
                // With a start below 360, an unwrapped end at or past 360 means the arc crosses
                // angle 0, e.g. start 300 and end 30 reach the right extreme centre.X + radius;
                // the 450 to 630 tests cover the further extremes passed after that crossing.
                if (EndAngle720 >= 360)
                    maxX = center.X + radius;
                if (EndAngle720 >= 450)
                    maxY = center.Y + radius;
                if (EndAngle720 >= 540)
                    minX = center.X - radius;
                if (EndAngle720 >= 630)
                    minY = center.Y - radius;
                return new RectangleF(minX, minY, maxX - minX, maxY - minY);
            }
        }
        /// <summary>
        /// 是否和矩形相交
        /// 处理方式分两种情况：
        /// 从是否与外切矩形相交入手，如果相交则进一步测试是否与弧段精确相交，res=true
        /// 如果不相交则进一步测试是否在矩形内部，res=true
        /// 否则极为不相交，res=false
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public override bool IntersectWithRect(RectangleF rect)
        {
            // Geometry.InsideRect and Geometry.OutsideRect on the arc's bounding box settle the
            // clear cases first; only the remaining cases reach the corner checks.
            if (Geometry.InsideRect(rect, BoundingBox))
                return true;
            if (Geometry.OutsideRect(rect, BoundingBox))
                return false;

            PointF p1 = new PointF(rect.X, rect.Y);//左下角
            PointF p2 = new PointF(rect.X + rect.Width, rect.Y);
            PointF p3 = new PointF(rect.X, rect.Y + rect.Height);
            PointF p4 = new PointF(rect.X + rect.Width, rect.Y + rect.Height);
            float dis1 = Math2.distance(center, p1);
            float dis2 = Math2.distance(center, p2);
            float dis3 = Math2.distance(center, p3);
            float dis4 = Math2.distance(center, p4);
            bool in1 = false;//内部
            bool in2 = false;//相交
            
            // All four corners inside the circle means the rectangle lies within it and does not
            // reach the arc, which ends as false; some but not all inside means the circle's
            // boundary crosses the rectangle.
            if(dis1<radius&&dis2<radius&&dis3<radius&&dis4<radius)
                in1=true;
            if(!in1)
                if(dis1<radius||dis2<radius||dis3<radius||dis4<radius)
                    in2=true;
            if(in2)
            {
                float angle1=Convert.ToSingle(Math.Atan2(p1.Y - center.Y, p1.X - center.X) * 180 / Math.PI);
                float angle2=Convert.ToSingle(Math.Atan2(p2.Y - center.Y, p2.X - center.X) * 180 / Math.PI);
                float angle3= Convert.ToSingle(Math.Atan2(p3.Y - center.Y, p3.X - center.X) * 180 / Math.PI);
                float angle4 = Convert.ToSingle(Math.Atan2(p4.Y - center.Y, p4.X - center.X) * 180 / Math.PI);
                // Atan2 yields -180 to 180, so negatives are shifted into 0 to 360 to compare with
                // the arc's angles.
                if(angle1<0) angle1 +=360;
                if(angle2<0) angle2 +=360;
                if(angle3<0) angle3 +=360;
                if(angle4<0) angle4 +=360;

                // The rectangle is reported as hitting the arc when any corner's direction from
                // the centre falls within StartAngle to EndAngle720.
                if((angle1 >= StartAngle && angle1 <= EndAngle720) ||
                 (angle2 >= StartAngle && angle2 <= EndAngle720) ||
                 (angle3 >= StartAngle && angle3 <= EndAngle720) ||
                 (angle4 >= StartAngle && angle4 <= EndAngle720) )
                {
                    return true;
                }
                else return false;
                  
            }
                // No corner inside the circle, or all of them, is reported as no intersection.
                return false;
        }

        public override PointF[] HitTest()
        {
            PointF[] pts = new PointF[3];
            pts[0] = Geometry.ArcPoint(center, radius, StartAngle);
            // Grip points are the start, the point at the mean of the start and the unwrapped end,
            // and the end, so the middle point lies on the arc even when it crosses 0.
            pts[1] = Geometry.ArcPoint(center, radius, (StartAngle + EndAngle720) * 0.5f);
            pts[2] = Geometry.ArcPoint(center, radius, EndAngle720);
            return pts;
        }
    }
}
