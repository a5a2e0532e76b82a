/*
 * Models a circular arc by center, radius, end points and start/end angles stored in degrees, with
 * radian properties that convert on each access. Static helpers construct arcs in three ways: a
 * fillet of given radius between two legs meeting at a corner, a circle through three points, or a
 * chord with a bulge. The bulge case builds a third point on the arc and goes through the
 * three-point routine. Angles of constructed arcs come from atan2 of the end vectors about the
 * center, normalized by Geometry.NormalizeAngle2PI, and the instance methods derive the midpoint,
 * bulge and bounding box from these fields.
 */
using System;
using System.Drawing;

namespace CalveFen.GeoObject
{
    public class Arc
    {
      
        public PointD StartPoint;
        public PointD EndPoint;
        public PointD Center;
        public double Radius;

        /// <summary>
        /// Angles are kept only in degrees; the 2PI properties convert with Math.PI cast to float,
        /// so the factor carries single-precision rounding.
        /// </summary>
        private double m_startAngle360;
        private double m_endAngle360;

        public double StartAngle360
        {
            get { return m_startAngle360; }
            set { m_startAngle360 = value; }
        }

        public double EndAngle360
        {
            get { return m_endAngle360; }
            set { m_endAngle360 = value; }
        }

        /// <summary>
        /// End minus start with no wrap at 360, so the sweep is negative when start exceeds end.
        /// </summary>
        public double SweepAngle360
        {
            get { return m_endAngle360 - m_startAngle360; }
        }

        public double StartAngle2PI
        {
            get { return m_startAngle360 * (float)Math.PI / 180; }
            set { m_startAngle360 = value * 180 / (float)Math.PI; }
        }

        public double EndAngle2PI
        {
            get { return m_endAngle360 * (float)Math.PI / 180; }
            set { m_endAngle360 = value * 180 / (float)Math.PI; }
        }

        public double SweepAngle2PI
        {
            get { return EndAngle2PI - StartAngle2PI; }
        }
     
        public RectangleF GetBoundingBox()
        {
            // Box of the whole circle, not only the swept part: its corner is the center minus the
            // radius and its side is 2·radius, in float.
            PointD pt = new PointD(Center.X - Radius, Center.Y - Radius);
            float length = Convert.ToSingle(2.0 * Radius);
            return new RectangleF(pt.ToPointF(), new SizeF(length, length));
        }

        public static double Angle360(PointD point)
        {
            // Atan2 gives (−π, π], and negative results are raised by 2π, so the result lies in
            // [0, 360). Example: (0, −1) gives −π/2, then 3π/2, then 270.
            double angle = Math.Atan2(point.Y, point.X);
            if (angle < 0)//保证angle是正的
                angle += 2.0 * (float)Math.PI;
            return angle * 180 / (float)Math.PI;
        }
        public static double AnglePI(PointD point)
        {
            // Same as Angle360 but returns radians in [0, 2π).
            double angle = Math.Atan2(point.Y, point.X);
            if (angle < 0)//保证angle是正的
                angle += 2.0 * (float)Math.PI;
            return angle;
        }
        /// <summary>
        /// 给定角度是否在圆谢的象限之间
        /// </summary>
        /// <param name="startAngle"></param>
        /// <param name="endAngle"></param>
        /// <param name="testAngle"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public static bool InsideSweepAngle360(double startAngle, double endAngle, double testAngle, double tol)
        {
            // Plain interval test widened by tol on both sides, with no wrap at 360: start 350 and
            // end 10 contain no angle.
            if (testAngle >= startAngle - tol && testAngle <= endAngle + tol)
                return true;
            return false;
        }

        /// <summary>
        /// 获取新的按照顺时针旋转圆弧
        /// </summary>
        /// <returns></returns>
        public Arc GetArcVeseClockWise()
        {
            // The result always has start angle ≤ end angle: a reversed arc yields a new arc with
            // end points and angles swapped, and any other arc a MemberwiseClone of itself.
            if (m_startAngle360 > m_endAngle360)
            {
                Arc arc = new Arc();
                arc.Center = this.Center;
                arc.Radius = this.Radius;
                arc.StartPoint = this.EndPoint;
                arc.EndPoint = this.StartPoint;
                arc.m_startAngle360 = m_endAngle360;
                arc.m_endAngle360 = m_startAngle360;
                return arc;
            }
            else
            {
                return (Arc)this.MemberwiseClone();
            }
        }
        /// <summary>
        /// 获取圆谢上的中点
        /// </summary>
        /// <returns></returns>
        public PointD GetArcMidPoint()
        {
            // Averages the radian angles without wrapping, so start 350° and end 10° give 180°.
            double midangle = (StartAngle2PI + EndAngle2PI) * 0.5;
            return new PointD(Center.X + Radius * Math.Cos(midangle), Center.Y + Radius * Math.Sin(midangle));
        }
        /// <summary>
        /// 获取绝对bulge的值
        /// </summary>
        /// <returns></returns>
        public double GetAbsBulge()
        {
            // h is the sagitta, from chord midpoint to arc midpoint, and zh is half the chord, so
            // the magnitude is h/zh: a semicircle gives r/r = 1. The sign is the negated sign of
            // Math2.GetRotateAngle from the chord to the start-to-midpoint vector, and a
            // zero-length chord returns 0.
            PointD MiddlePoint = new PointD((StartPoint.X + EndPoint.X) * 0.5, (StartPoint.Y + EndPoint.Y) * 0.5);
            PointD arcMiddlePoint = this.GetArcMidPoint();
            double h = Math2.distance(MiddlePoint, arcMiddlePoint);
            double zh = Math2.distance(this.StartPoint, this.EndPoint) * 0.5;
            PointD zhVector = Geometry.GetVector(StartPoint, EndPoint);
            PointD hVector = Geometry.GetVector(StartPoint, arcMiddlePoint);
            int dir = -Math.Sign(Math2.GetRotateAngle(zhVector, hVector));
            if (zh == 0)
                return 0;
            else
                return dir * h / zh;
        }
        /// <summary>
        /// 计算点的计算
        /// </summary>
        /// <param name="center"></param>
        /// <param name="radius"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static PointD ArcPoint(PointD center, double radius, double angle)
        {
            // angle is in degrees; the coordinates are narrowed to float before the point is
            // built.
            double x = center.X + Math.Cos(angle * Math.PI / 180) * radius;
            double y = center.Y + Math.Sin(angle * Math.PI / 180) * radius;
            return new PointD(Convert.ToSingle(x), Convert.ToSingle(y));
        }

        /// <summary>
        /// 计算圆角FOR驱动角度
        /// 圆点还不是圆心,通过计算获取
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="r"></param>
        /// <param name="t1"></param>
        /// <param name="t2"></param>
        /// <param name="o"></param>
        public static void CalFillet(PointD p1, PointD p2, PointD p3, double r, out PointD t1, out PointD t2, out PointD o)
        {
            //a1,b1,c1 直线P1 P2
            //a2,b2,c2 直线P3 P2
            double[] a = new double[2];
            double[] b = new double[2];
            // a and b hold the leg vectors from the corner p2 to p1 and to p3; a zero cross
            // product d means the legs are parallel or collinear, which throws.
            a[0] = p1.X - p2.X;
            b[0] = p1.Y - p2.Y;
            a[1] = p3.X - p2.X;
            b[1] = p3.Y - p2.Y;
            double d = a[0] * b[1] - b[0] * a[1];
            if (d == 0)
                throw new Exception("parallel or is a line");
            double[] length = new double[2];
            length[0] = Convert.ToSingle(Math.Sqrt(a[0] * a[0] + b[0] * b[0]));
            length[1] = Convert.ToSingle(Math.Sqrt(a[1] * a[1] + b[1] * b[1]));
            double P3_x;
            double P3_y;
            // pt3 is the point on the p3 leg at the same distance from p2 as p1, so pz (equal to
            // p1) and pt3 are equidistant from the corner.
            double zh = length[0] / length[1];
            P3_x = p1.X;
            P3_y = p1.Y;
            PointD pz = new PointD();
            PointD pt3 = new PointD();
            pz.X = P3_x;
            pz.Y = P3_y;
            pt3.X = p2.X + zh * a[1];
            pt3.Y = p2.Y + zh * b[1];

            double[] A12 = new double[2];
            double[] B12 = new double[2];
            double[] C12 = new double[2];


            // Each line has its leg vector as normal and passes through pz or pt3, so the two
            // lines are the perpendiculars to the legs there; their crossing pt4 is the center of
            // the circle tangent to both legs at pz and pt3.
            A12[0] = a[0];
            B12[0] = b[0];
            C12[0] = -(a[0] * pz.X + b[0] * pz.Y);

            A12[1] = a[1];
            B12[1] = b[1];
            C12[1] = -(a[1] * pt3.X + b[1] * pt3.Y);


            PointD pt4;

            Geometry.XLineLine(A12[0], B12[0], C12[0], A12[1], B12[1], C12[1], out pt4);


            // That circle's radius is |pt4 − pz|, and scaling pz, pt3 and pt4 about p2 by r/radius
            // gives the tangent points and center for radius r. Example: p2 = (0,0), p1 = (10,0),
            // p3 = (0,10), r = 2 give pt4 = (10,10), radius 10 and factor 0.2, so t1 = (2,0), t2 =
            // (0,2), o = (2,2).
            double len = pt4.X - pz.X;
            double zh1 = pt4.Y - pz.Y;
            double sqrtlen = Convert.ToSingle(Math.Sqrt(len * len + zh1 * zh1));
            double zh3 = r / sqrtlen;
            //扣除圆弧之后的上直线端点
            t1 = new PointD();
            //扣除圆弧之后的下直线端点
            t2 = new PointD();
            //圆心
            o = new PointD();
            t1.X = p2.X + zh3 * (pz.X - p2.X);
            t1.Y = p2.Y + zh3 * (pz.Y - p2.Y);
            t2.X = p2.X + zh3 * (pt3.X - p2.X);
            t2.Y = p2.Y + zh3 * (pt3.Y - p2.Y);
            o.X = p2.X + zh3 * (pt4.X - p2.X);
            o.Y = p2.Y + zh3 * (pt4.Y - p2.Y);
        }

        public static Arc CalFillet(PointD p1, PointD p2, PointD p3, double r)
        {
            // The start point is the tangent point on the p1 leg and the end point the one on the
            // p3 leg; the out arguments write the arc's fields directly.
            Arc arc = new Arc();
            CalFillet(p1, p2, p3, r, out arc.StartPoint, out arc.EndPoint, out arc.Center);
            PointD startVec = new PointD(arc.StartPoint.X - arc.Center.X, arc.StartPoint.Y - arc.Center.Y);
            PointD endVec = new PointD(arc.EndPoint.X - arc.Center.X, arc.EndPoint.Y - arc.Center.Y);
            arc.StartAngle2PI = Geometry.NormalizeAngle2PI(Math.Atan2(startVec.Y, startVec.X));
            arc.EndAngle2PI = Geometry.NormalizeAngle2PI(Math.Atan2(endVec.Y, endVec.X));
            arc.Radius = r;

            return arc;
        }

        /// <summary>
        /// 经过一条弦高，返回弦长
        /// </summary>
        /// <returns></returns>
        public static double CircleCordLength(double r, double cordHeigth)
        {
            // Chord = 2·√(r² − (r − h)²); r = 5 and height 2 give 2·√16 = 8. The assert fires only
            // in debug builds.
            System.Diagnostics.Debug.Assert(r >= cordHeigth, "弦高大过半径");
            return Math2.Sqrt(r * r - (r - cordHeigth) * (r - cordHeigth)) * 2;
        }
        /// <summary>
        /// 得到过三个点的圆心和半径
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="point3"></param>
        /// <param name="center"></param>
        /// <returns></returns>
        public static void CalCircleFrom3P(PointD point1, PointD point2, PointD point3,
            out PointD center, out double radius)
        {
            // Intersects the perpendicular bisectors of p1p2 and p2p3: each line uses its chord
            // vector as normal and passes through that chord's midpoint. The radius is the
            // distance from the center to point1.
            double df1cx = (point1.X + point2.X) * 0.5;
            double df1cy = (point1.Y + point2.Y) * 0.5;

            double df2cx = (point3.X + point2.X) * 0.5;
            double df2cy = (point3.Y + point2.Y) * 0.5;

            double df1ax = point2.X - point1.X;
            double df1ay = point2.Y - point1.Y;

            double df2ax = point3.X - point2.X;
            double df2ay = point3.Y - point2.Y;

            double df1C = -(df1ax * df1cx + df1ay * df1cy);
            double df2C = -(df2ax * df2cx + df2ay * df2cy);

            Geometry.XLineLine(df1ax, df1ay, df1C, df2ax, df2ay, df2C, out center);

            double df12x = point1.X - center.X;
            double df12y = point1.Y - center.Y;

            radius = Math.Sqrt(df12x * df12x + df12y * df12y);
        }

        public static Arc CalArcFrom3P(PointD point1, PointD point2, PointD point3)
        {
            Arc arc = new Arc();
            arc.StartPoint = point1;
            arc.EndPoint = point3;
            // Any exception from CalCircleFrom3P is caught; the arc then keeps the given end
            // points, with a default center and zero radius and angles.
            try
            {
                CalCircleFrom3P(point1, point2, point3, out arc.Center, out arc.Radius);
            }
            catch
            {
                arc.Center = new PointD();
                arc.Radius = 0;
                arc.StartAngle360 = 0;
                arc.EndAngle360 = 0;
                return arc;
            }
            PointD startVec = new PointD(point1.X - arc.Center.X, point1.Y - arc.Center.Y);
            PointD endVec = new PointD(point3.X - arc.Center.X, point3.Y - arc.Center.Y);
            arc.StartAngle2PI = Geometry.NormalizeAngle2PI(Math.Atan2(startVec.Y, startVec.X));
            arc.EndAngle2PI = Geometry.NormalizeAngle2PI(Math.Atan2(endVec.Y, endVec.X));
            return arc;
        }
        public static Arc CalArcPointBulge(PointD pt1, PointD pt2, double bulge)
        {
            // Offsets the chord midpoint by bulge·half-chord along the chord direction rotated by
            // −90°, giving a point on the arc at that sagitta, then builds the arc through it.
            // Bulge 1 on a chord of length 2 gives a point 1 from the midpoint, a semicircle of
            // radius 1.
            double distance = Math2.distance(pt1, pt2);
            PointD vec = new PointD(pt2.X - pt1.X, pt2.Y - pt1.Y);
            vec = Geometry.NormalizeVector(vec);
            vec = Geometry.RotateVector(vec, -Math.PI * 0.5);
            vec = Geometry.MultiVector(vec, bulge * distance * 0.5);
            PointD middlePoint = Geometry.MiddlePoint(pt1, pt2);
            PointD PtSanJiao = Geometry.PlusVector(middlePoint, vec);
            Arc arc = new Arc();
            arc.StartPoint = pt1;
            arc.EndPoint = pt2;
            arc = CalArcFrom3P(arc.StartPoint, PtSanJiao, arc.EndPoint);//三点画弧							
            return arc;
        }
        public static double CalArcRadiu(PointD pt11, PointD pt22, double bulge)
        {
            // Same construction as CalArcPointBulge but returns only the radius, (c² + s²)/(2s)
            // for half chord c and sagitta s = bulge·c: distance 2 and bulge 0.5 give (1 + 0.25)/1
            // = 1.25.
            PointD pt1 = new PointD(pt11.X, pt11.Y);
            PointD pt2 = new PointD(pt22.X, pt22.Y);
            double distance = Math2.distance(pt1, pt2);
            PointD vec = new PointD(pt2.X - pt1.X, pt2.Y - pt1.Y);
            vec = Geometry.NormalizeVector(vec);
            vec = Geometry.RotateVector(vec, -Math.PI * 0.5);
            vec = Geometry.MultiVector(vec, bulge * distance * 0.5);
            PointD middlePoint = Geometry.MiddlePoint(pt1, pt2);
            PointD PtSanJiao = Geometry.PlusVector(middlePoint, vec);
            PointD center;
            double radius;
            CalCircleFrom3P(pt1, PtSanJiao, pt2, out center, out radius);//三点画弧
            return radius;
        }
    }

}
