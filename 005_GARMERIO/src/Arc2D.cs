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

        /// <summary>
        /// 过三点的圆弧, 从point1经point2到point3; 三点共线时半径为0
        /// </summary>
        internal static Arc2D CalArcFrom3P(Point3d point1, Point3d point2, Point3d point3)
        {
            Arc2D arc = new Arc2D();
            arc.m_P1 = point1;
            arc.m_P2 = point3;
            double ax = point2.X - point1.X, ay = point2.Y - point1.Y;
            double bx = point3.X - point1.X, by = point3.Y - point1.Y;
            double d = 2 * (ax * by - ay * bx);
            if (d == 0)
                return arc;
            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by;
            arc.m_0 = new Point3d(point1.X + (by * a2 - ay * b2) / d, point1.Y + (ax * b2 - bx * a2) / d, 0);
            arc.m_R = arc.m_0.DistanceTo(point1);
            arc.StartAngle2PI = NormalizeAngle2PI(Math.Atan2(point1.Y - arc.m_0.Y, point1.X - arc.m_0.X));
            arc.EndAngle2PI = NormalizeAngle2PI(Math.Atan2(point3.Y - arc.m_0.Y, point3.X - arc.m_0.X));
            return arc;
        }

        private static double NormalizeAngle2PI(double angle)
        {
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
    }
}
