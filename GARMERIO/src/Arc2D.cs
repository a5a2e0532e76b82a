/*
 * Stores a planar arc by its start and end points, centre, radius and start and end angles in the
 * range 0 to 2π. It can build an arc from three points, from a corner fillet, or from a polyline
 * segment's bulge. Only the fillet and bulge builders set the stored bulge; an arc made from three
 * points returns 0 from GetAbsBulge. The tendon and offset helpers use these builders to turn
 * control points and bulges into tangent points, centres and radii.
 */
using System;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 平面圆弧: 起点m_P1, 终点m_P2, 圆心m_0, 半径m_R, 起止角(弧度, 0到2π)
    /// </summary>
    class Arc2D
    {
        internal Point3d m_P1;
        internal Point3d m_P2;
        internal Point3d m_0;
        internal double m_R;
        internal double StartAngle2PI;
        internal double EndAngle2PI;
        private double bulge;

        /// <summary>
        /// 过三点的圆弧, 从point1经point2到point3; 三点共线时半径为0
        /// </summary>
        internal static Arc2D CalArcFrom3P(Point3d point1, Point3d point2, Point3d point3)
        {
            Arc2D arc = new Arc2D();
            arc.m_P1 = point1;
            arc.m_P2 = point3;
            // Works relative to point1: a and b are the chords to point2 and point3, and d is
            // twice their cross product, which is zero when the three points are collinear.
            double ax = point2.X - point1.X, ay = point2.Y - point1.Y;
            double bx = point3.X - point1.X, by = point3.Y - point1.Y;
            double d = 2 * (ax * by - ay * bx);
            if (d == 0)
                return arc;
            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by;
            // This is the circumcentre formula solved in coordinates relative to point1; point2
            // fixes the circle but is not stored.
            arc.m_0 = new Point3d(point1.X + (by * a2 - ay * b2) / d, point1.Y + (ax * b2 - bx * a2) / d, 0);
            arc.m_R = arc.m_0.DistanceTo(point1);
            arc.StartAngle2PI = NormalizeAngle2PI(Math.Atan2(point1.Y - arc.m_0.Y, point1.X - arc.m_0.X));
            arc.EndAngle2PI = NormalizeAngle2PI(Math.Atan2(point3.Y - arc.m_0.Y, point3.X - arc.m_0.X));
            return arc;
        }

        /// <summary>
        /// 角点p2处与p1-p2、p2-p3两直线相切的半径r圆弧: m_P1、m_P2为两切点
        /// </summary>
        internal static Arc2D CalFillet(Point3d p1, Point3d p2, Point3d p3, double r)
        {
            Vector3d u1 = p2.GetVectorTo(p1).GetNormal(), u2 = p2.GetVectorTo(p3).GetNormal();
            // half is half the interior angle at p2 between the directions to p1 and p3.
            double half = u1.GetAngleTo(u2) / 2;
            Arc2D arc = new Arc2D();
            arc.m_R = r;
            // The tangent points lie r/tan(half) from the corner; for a right angle, half = π/4
            // and they lie at distance r.
            arc.m_P1 = p2 + u1 * (r / Math.Tan(half));
            arc.m_P2 = p2 + u2 * (r / Math.Tan(half));
            // The centre lies on the bisector at r/sin(half), which is r·√2 for a right angle.
            arc.m_0 = p2 + (u1 + u2).GetNormal() * (r / Math.Sin(half));
            // This is the cross product of the incoming direction (p1 to p2) and the outgoing
            // direction; it is positive for a left (counterclockwise) turn and sets the bulge
            // sign.
            double turn = (-u1).X * u2.Y - (-u1).Y * u2.X;
            // The arc sweeps the deflection π − 2·half, and the bulge is tan(sweep/4); a 90°
            // corner gives tan(π/8) ≈ 0.414.
            arc.bulge = Math.Sign(turn) * Math.Tan((Math.PI - 2 * half) / 4);
            arc.SetAngles();
            return arc;
        }

        internal static Arc2D CalFillet(Point2d p1, Point2d p2, Point2d p3, double r)
        {
            return CalFillet(new Point3d(p1.X, p1.Y, 0), new Point3d(p2.X, p2.Y, 0), new Point3d(p3.X, p3.Y, 0), r);
        }

        /// <summary>
        /// 从p1到p2、凸度为bulge的圆弧(多段线的一段)
        /// </summary>
        internal static Arc2D CalArcPointBulge(Point3d p1, Point3d p2, double bulge)
        {
            Arc2D arc = new Arc2D();
            arc.m_P1 = p1;
            arc.m_P2 = p2;
            arc.bulge = bulge;
            // The bulge stores tan(sweep/4), so this inverts it; a bulge of 1 is a half circle
            // (sweep π).
            double sweep = 4 * Math.Atan(bulge);
            Vector3d c = p1.GetVectorTo(p2);
            // From the chord c: R = (c/2)/|sin(sweep/2)|; for a sweep of π/2, R = c/√2.
            arc.m_R = c.Length / 2 / Math.Abs(Math.Sin(sweep / 2));
            // The centre is off the chord midpoint along the left normal by (c/2)/tan(sweep/2). A
            // negative bulge makes this negative, which puts the centre on the right; a half
            // circle puts it at the midpoint.
            arc.m_0 = p1 + c / 2 + c.GetNormal().RotateBy(Math.PI / 2, Vector3d.ZAxis) * (c.Length / 2 / Math.Tan(sweep / 2));
            arc.SetAngles();
            return arc;
        }

        /// <summary>
        /// 从m_P1画到m_P2的凸度(逆时针为正), 供多段线在m_P1处使用
        /// </summary>
        internal double GetAbsBulge()
        {
            return bulge;
        }

        private void SetAngles()
        {
            StartAngle2PI = NormalizeAngle2PI(Math.Atan2(m_P1.Y - m_0.Y, m_P1.X - m_0.X));
            EndAngle2PI = NormalizeAngle2PI(Math.Atan2(m_P2.Y - m_0.Y, m_P2.X - m_0.X));
        }

        private static double NormalizeAngle2PI(double angle)
        {
            // Atan2 returns values in −π..π; adding 2π moves negative angles into 0..2π.
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
    }
}
