/*
 * Provides static 2D line helpers on PointF built around the implicit form a*x + b*y + c = 0.
 * CalLineABC turns two points into a, b, c, and XLineLine solves two such equations for their
 * crossing. The point-based intersection, perpendicular and offset helpers pass their points
 * through Geometry.CalLineABC, Geometry.OffsetLine and Geometry.XLineLine. No state is kept.
 * CalLineABC, the coefficient XLineLine, PerpendicularPoint and OffsetLine reject degenerate input
 * with a plain Exception, while ExtendLine and PerpendicularLength fall back to a value.
 */
using System;
using System.Drawing;
using CalveFen;

namespace CalveFen.GeoObject
{
    public class Line
    {

        /// <summary>
        /// Both points satisfy a*x + b*y + c = 0. Example: p1 (0,0) and p2 (2,2) give a = -2, b =
        /// 2, c = 0, which is the line y = x. Equal points give a = b = 0, which describes no line,
        /// so the method throws.
        /// </summary>
        public static void CalLineABC(PointF p1, PointF p2, out float a, out float b, out float c)
        {
            a = p1.Y - p2.Y;
            b = p2.X - p1.X;
            if ((a == 0) && (b == 0))
                throw new Exception("two points same");

            c = p1.X * p2.Y - p2.X * p1.Y;
        }

        /// <summary>
        /// Solves a1*x + b1*y = -c1 and a2*x + b2*y = -c2 by Cramer's rule with determinant d1.
        /// Example: (1,-1,0) and (1,1,-4) give d1 = 2, x = (-1*-4 - 1*0)/2 = 2 and y = (1*0 -
        /// 1*-4)/2 = 2.
        /// </summary>
        public static void XLineLine(float a1, float b1, float c1, float a2, float b2, float c2, out PointF point)
        {
            float d1 = a1 * b2 - a2 * b1;
            // double.Epsilon is the smallest positive double, so this throws only when d1 is
            // exactly zero. Nearly parallel lines pass and give very large coordinates.
            if (Math.Abs(d1) < double.Epsilon)
                throw new Exception("parallel or is a line");

            float x = (b1 * c2 - b2 * c1) / d1;
            float y = (a2 * c1 - a1 * c2) / d1;

            point = new PointF(x, y);
        }

        /// <summary>
        /// Intersects the infinite lines through p1-p2 and p3-p4, not the segments, so the point
        /// may lie outside both segments.
        /// </summary>
        public static void XLineLine(PointF p1, PointF p2, PointF p3, PointF p4, out PointF x)
        {
            float a1, b1, c1;
            float a2, b2, c2;
            Geometry.CalLineABC(p1, p2, out a1, out b1, out c1);
            Geometry.CalLineABC(p3, p4, out a2, out b2, out c2);

            Geometry.XLineLine(a1, b1, c1, a2, b2, c2, out x);
        }

        /// <summary>
        /// Same as the overload above, but the point is returned instead of passed out.
        /// </summary>
        public static PointF XLineLine(PointF p1, PointF p2, PointF p3, PointF p4)
        {
            PointF x;
            float a1, b1, c1;
            float a2, b2, c2;
            Geometry.CalLineABC(p1, p2, out a1, out b1, out c1);
            Geometry.CalLineABC(p3, p4, out a2, out b2, out c2);

            Geometry.XLineLine(a1, b1, c1, a2, b2, c2, out x);

            return x;
        }

        /// <summary>
        /// Moves secondPt further along the direction start-&gt;second by extlen; a negative extlen
        /// pulls it back toward startPt. Example: start (0,0), second (3,4) and extlen 10 give dist
        /// 5, dir (0.6, 0.8) and result (9, 12). Coincident points have no direction, so secondPt
        /// comes back unchanged.
        /// </summary>
        public static PointF ExtendLine(PointF startPt, PointF secondPt, float extlen)
        {
            float dist = Math2.distance(startPt, secondPt);
            if (dist == 0)
                return secondPt;
            PointF dir = new PointF((secondPt.X - startPt.X) / dist, (secondPt.Y - startPt.Y) / dist);
            PointF extPt = new PointF(secondPt.X + dir.X * extlen, secondPt.Y + dir.Y * extlen);
            return extPt;
        }

        /// <summary>
        /// The perpendicular uses the original normal turned by 90 degrees, (-b1, a1), and c is
        /// chosen so that pton lies on it. Example: line (0,0)-(2,0) gives a1 = 0, b1 = 2, so a =
        /// -2, b = 0; pton (1,5) then gives c = 2, which is the line x = 1.
        /// </summary>
        public static void PerpendicularLine(PointF p1s, PointF p1e, PointF pton, out float a, out float b, out float c)
        {
            float a1, b1, c1;

            Geometry.CalLineABC(p1s, p1e, out a1, out b1, out c1);

            a = -b1;
            b = a1;
            c = -(a * pton.X + b * pton.Y);
        }

        /// <summary>
        /// Returns (A*x + B*y + C) / sqrt(A*A + B*B) with no absolute value. Points on opposite
        /// sides of the line therefore give opposite signs, and a caller that needs a plain
        /// distance must apply Math.Abs.
        /// </summary>
        public static float PerpendicularLength(PointF pt, PointF start, PointF end)
        {
            float A, B, C;
            Geometry.CalLineABC(start, end, out A, out B, out C);

            if ((A * A + B * B) != 0)
            {
                return (A * pt.X + B * pt.Y + C) / Convert.ToSingle(Math.Sqrt(A * A + B * B));
            }
            else
            {
                return 0.0f;
            }

        }

        /// <summary>
        /// Projects pt onto the infinite line through start and end. t is not clamped, so the foot
        /// can lie beyond either end. Example: start (0,0), end (4,0), pt (1,3) give length2 16,
        /// dot 4, t 0.25 and result (1,0).
        /// </summary>
        public static PointF PerpendicularPoint(PointF pt, PointF start, PointF end)
        {
            if (start == end)
                throw new Exception("start equal to end");
            float w_dx = end.X - start.X;
            float w_dy = end.Y - start.Y;
            // A zero cross product means pt already lies on the line, so it is returned as is.
            if (w_dx * (pt.Y - start.Y) == w_dy * (pt.X - start.X))
                return new PointF(pt.X, pt.Y);

            float w_length2 = w_dx * w_dx + w_dy * w_dy;
            float w_dot = (pt.X - start.X) * w_dx + (pt.Y - start.Y) * w_dy;
            float w_t = w_dot / w_length2;

            return new PointF(start.X + w_t * w_dx, start.Y + w_t * w_dy);
        }

        /// <summary>
        /// Shifts both points by distance along the unit normal (-dy, dx)/length, so the line moves
        /// sideways and keeps its direction; the sign of distance picks the side. Example: p1
        /// (0,0), p2 (10,0) and distance 2 move both points to y = 2.
        /// </summary>
        public static void OffsetLine(ref PointF p1, ref PointF p2, float distance)
        {
            float dt_x = (p2.X - p1.X);
            float dt_y = (p2.Y - p1.Y);
            if (dt_x == 0 && dt_y == 0)
                throw new Exception("line have same points");

            float w_length = Convert.ToSingle(Math.Sqrt(dt_x * dt_x + dt_y * dt_y));
            float x1 = -dt_y * distance / w_length;
            float y1 = dt_x * distance / w_length;

            p1.X = p1.X + x1;
            p2.X = p2.X + x1;
            p1.Y = p1.Y + y1;
            p2.Y = p2.Y + y1;
        }

            /// <summary>
            /// Treats pt1-pt2 and pt2-pt3 as two joined segments sharing pt2. It returns the corner
            /// where their offset copies meet, such as one vertex of a sideways-offset polyline.
            /// </summary>
            public static PointF XOffsetLines(PointF pt1, PointF pt2, PointF pt3, float offset1, float offset2)
        {
            PointF x = Geometry.XOffsetLines(pt1, pt2, pt2, pt3, offset1, offset2);
            return x;
        }

            /// <summary>
            /// PointF is a struct passed by value, so the ref calls below shift only these local
            /// copies and the caller's points stay unchanged.
            /// </summary>
            public static PointF XOffsetLines(PointF start1, PointF end1, PointF start2, PointF end2, 
            float offset1, float offset2)
        {
            Geometry.OffsetLine(ref start1, ref end1, offset1);
            Geometry.OffsetLine(ref start2, ref end2, offset2);

            PointF x;
            Geometry.XLineLine(start1, end1, start2, end2, out x);
            return x;
        }
    }
}
