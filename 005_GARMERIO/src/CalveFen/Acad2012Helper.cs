global using AcadAssist = CalveFen.Acad2012Helper;
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CalveFen
{
    /// <summary>
    /// AutoCAD图形的几何辅助方法, 程序中也称AcadAssist
    /// </summary>
    public static class Acad2012Helper
    {
        /// <summary>
        /// 两点的中点
        /// </summary>
        public static Point3d Mid(Point3d p1, Point3d p2)
        {
            return new Point3d((p1.X + p2.X) * 0.5, (p1.Y + p2.Y) * 0.5, (p1.Z + p2.Z) * 0.5);
        }

        /// <summary>
        /// 折线p1-p2-p3在p2处以半径r倒圆角, 返回两个切点组成的圆弧多段线(第一点带凸度)
        /// </summary>
        public static Polyline GetArcFillet(Point3d p1, Point3d p2, Point3d p3, double r)
        {
            Vector3d u1 = p2.GetVectorTo(p1).GetNormal();
            Vector3d u2 = p2.GetVectorTo(p3).GetNormal();
            double half = u1.GetAngleTo(u2) * 0.5;
            double t = r / Math.Tan(half);
            Point3d t1 = p2 + u1 * t;
            Point3d t2 = p2 + u2 * t;
            // 转角为π减去两边夹角, 左转为正
            double turn = Math.PI - 2 * half;
            double sign = Math.Sign((-u1).CrossProduct(u2).Z);
            Polyline pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(t1.X, t1.Y), sign * Math.Tan(turn / 4), 0, 0);
            pl.AddVertexAt(1, new Point2d(t2.X, t2.Y), 0, 0, 0);
            return pl;
        }
    }
}
