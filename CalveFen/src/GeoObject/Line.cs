/*
 * Static helpers for infinite lines in the form a·x + b·y + c = 0: building coefficients from two
 * points, intersecting two lines, perpendiculars, projection, extension and parallel offsets.
 * Several methods go through the Geometry class's CalLineABC, XLineLine and OffsetLine. The point
 * overloads and XOffsetLines are built from those steps: coefficients first, then any offset, then
 * the intersection.
 */
using System;

namespace CalveFen.GeoObject
{
    public class Line
    {
        public static void CalLineABC(PointD p1, PointD p2,
           out double a, out double b, out double c)
        {

            // Both points satisfy the equation: for (0,0) and (1,1), a = −1, b = 1 and c = 0, that
            // is y − x = 0. Identical points give a = b = 0 and throw.
            a = p1.Y - p2.Y;
            b = p2.X - p1.X;
            if (a == 0 & b == 0)
                throw new Exception("two points same");
            c = p1.X * p2.Y - p2.X * p1.Y;
        }

        /// <summary>
        /// 经过两个交叉的线段，返回另外一个点
        /// </summary>
        /// <param name="a1"></param>
        /// <param name="b1"></param>
        /// <param name="c1"></param>
        /// <param name="a2"></param>
        /// <param name="b2"></param>
        /// <param name="c2"></param>
        /// <param name="point"></param>
        public static void XLineLine(double a1, double b1, double c1,
            double a2, double b2, double c2, out PointD point)
        {
            double d;
            // Cramer's rule. No double has a magnitude below double.Epsilon except zero, so only
            // an exactly zero determinant throws. Example: x − y = 0 and x + y − 2 = 0 give d = 2
            // and the point (1, 1).
            if (Math.Abs(d = a1 * b2 - a2 * b1) < double.Epsilon)
                throw new Exception("parallel or is a line");

            double x = (b1 * c2 - b2 * c1) / d;
            double y = (a2 * c1 - a1 * c2) / d;

            point = new PointD(x, y);
        }

        /*
         * 返回两直线的交点
         */

        public static void XLineLine(PointD p1,
            PointD p2,
            PointD p3,
            PointD p4,
            out PointD x)
        {
            // Intersects the infinite lines through p1,p2 and p3,p4, not the segments.
            double a1, b1, c1, a2, b2, c2;
            Geometry.CalLineABC(p1, p2, out a1, out b1, out c1);
            Geometry.CalLineABC(p3, p4, out a2, out b2, out c2);
            Geometry.XLineLine(a1, b1, c1, a2, b2, c2, out x);
        }
        /// <summary>
        /// 求线交
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="p4"></param>
        /// <returns></returns>
        public static PointD XLineLine(PointD p1,
            PointD p2,
            PointD p3,
            PointD p4)
        {
            // Same as the out overload but returns the point.
            PointD x;
            double a1, b1, c1, a2, b2, c2;
            Geometry.CalLineABC(p1, p2, out a1, out b1, out c1);
            Geometry.CalLineABC(p3, p4, out a2, out b2, out c2);
            Geometry.XLineLine(a1, b1, c1, a2, b2, c2, out x);
            return x;
        }


        /// <summary>
        /// 线性延长一条直线
        /// 条件是:startPt是T-Line与CP的交点
        /// </summary>
        /// <param name="startPt"></param>
        /// <param name="secondPt"></param>
        /// <param name="extlen"></param>
        /// <returns></returns>
        public static PointD ExtendLine(PointD startPt, PointD secondPt, double extlen)
        {
            // Returns the point extlen beyond secondPt along start→second, and a negative extlen
            // moves back toward startPt: start (0,0), second (3,4) and extlen 5 give (6,8).
            // Coincident points return secondPt unchanged.
            double dsx = Math2.distance(startPt, secondPt);
            if (dsx == 0)
                return secondPt;
            PointD unitv = new PointD((secondPt.X - startPt.X) / dsx, (secondPt.Y - startPt.Y) / dsx);
            return new PointD(secondPt.X + unitv.X * extlen, secondPt.Y + unitv.Y * extlen);
        }
        /// <summary>
        /// 得到过线外一点的垂线的ABC直线方程
        /// </summary>
        /// <param name="p1s"></param>
        /// <param name="p1e"></param>
        /// <param name="pton"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        public static void PerpendicularLine(PointD p1s, PointD p1e, PointD pton, out double a, out double b, out double c)
        {
            double a1, b1, c1;

            Geometry.CalLineABC(p1s, p1e, out a1, out b1, out c1);
            // Turning the normal (a1, b1) into (−b1, a1) rotates it by 90°, so the new line is
            // perpendicular to the original, and c makes it pass through pton.
            a = -b1;
            b = a1;
            c = -(a * pton.X + b * pton.Y);
        }
        /// <summary>
        /// 求垂点长度
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static double PerpendicularLength(PointD pt, PointD start, PointD end)
        {
            double a, b, c;
            Geometry.CalLineABC(start, end, out a, out b, out c);
            // Signed distance, whose sign shows which side of start→end the point is on. For start
            // (0,0) and end (1,0): a = 0, b = 1 and c = 0, so (5,3) gives 3. The root is narrowed
            // to float.
            if ((a * a + b * b) != 0)
                return (a * pt.X + b * pt.Y + c) / Convert.ToSingle(Math.Sqrt(a * a + b * b));
            else
                return 0;
        }
        /// <summary>
        /// 求垂线点，计算过一点到直线段的垂线的交点
        /// NOTE:
        /// 两种方法，此方法较好
        /// </summary>
        /// <param name="pt">求垂线的点</param>
        /// <param name="start">直线段起点</param>
        /// <param name="end">直线段终点</param>
        /// <returns>垂点</returns>
        public static PointD PerpendicularPoint(PointD pt, PointD start, PointD end)
        {
            if (start == end)
                throw new Exception("start equal to end");
            double u, v, s1u, s1v, s;
            double x, y;
            u = end.X - start.X;//求出x和y轴的分量表示
            v = end.Y - start.Y;
            // A point already on the line is returned as a new point with the same coordinates.
            if (u * (pt.Y - start.Y) == v * (pt.X - start.X))
            {
                return new PointD(pt.X, pt.Y);
            }
            // s is the projection parameter along start→end and is not clamped, so the foot can
            // lie beyond the segment: start (0,0), end (4,0) and pt (6,3) give s = 1.5 and (6,0).
            s1u = u * u + v * v;
            s1v = (pt.X - start.X) * u + (pt.Y - start.Y) * v;
            s = s1v / s1u;
            x = start.X + s * u;
            y = start.Y + s * v;
            return new PointD(x, y);
        }
        /// <summary>
        /// 将一条线(startpoint,endpoint)平行某个距离D
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="distance"></param>
        public static void OffsetLine(ref PointD p1, ref PointD p2, double distance)
        {
            double vx, vy, len, Xoffset, Yoffset;
            vx = p2.X - p1.X;
            vy = p2.Y - p1.Y;
            if (vx == 0 && vy == 0)
                throw new Exception("line have same points");
            len = Convert.ToSingle(Math.Sqrt(vx * vx + vy * vy));
            // The shift is distance along the left normal (−vy, vx)/len of p1→p2, so p1 (0,0), p2
            // (2,0) and distance 1 move both points up by 1, and a negative distance moves them
            // the other way.
            Xoffset = -vy * distance / len;
            Yoffset = vx * distance / len;
            p1.X += Xoffset;
            p2.X += Xoffset;
            p1.Y += Yoffset;
            p2.Y += Yoffset;
        }
        /// <summary>
        /// 求偏移线的交点
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <param name="offset1"></param>
        /// <param name="offset2"></param>
        /// <returns></returns>
        public static PointD XOffsetLines(PointD pt1, PointD pt2, PointD pt3,
            double offset1, double offset2)
        {
            // Treats pt1→pt2 and pt2→pt3 as two lines sharing pt2 and returns the crossing of
            // their offsets.
            return Geometry.XOffsetLines(pt1, pt2, pt2, pt3, offset1, offset2);
        }

        /// <summary>
        /// 求偏移线的交点
        /// NOTE:
        /// offset1指start1方向按照该方向移动的距离.
        /// </summary>
        /// <param name="start1"></param>
        /// <param name="end1"></param>
        /// <param name="start2"></param>
        /// <param name="end2"></param>
        /// <param name="offset1"></param>
        /// <param name="offset2"></param>
        /// <returns></returns>
        public static PointD XOffsetLines(PointD start1,
            PointD end1,
            PointD start2,
            PointD end2,
            double offset1,
            double offset2)
        {
            // Each line is shifted to its own left by its own distance before the two are
            // intersected.
            Geometry.OffsetLine(ref start1, ref end1, offset1);
            Geometry.OffsetLine(ref start2, ref end2, offset2);

            PointD retPt;
            Geometry.XLineLine(start1, end1, start2, end2, out retPt);
            return retPt;
        }
    }
}
