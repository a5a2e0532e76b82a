/*
 * Computes layout positions along a line. BJ4 splits a length into equal slab widths with two
 * equal side gaps of at least min. DivideLine returns evenly spaced points on an AutoCAD Line. The
 * two methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    /// <summary>
    /// 计算等距板布置信息
    /// </summary>
    internal static class KXBMath2
    {
        /// <summary>
        /// 等距板布置计算器
        /// </summary>
        /// <param name="length">线长度</param>
        /// <param name="s">板宽度</param>
        /// <param name="min">侧板与直线边距离控制</param>
        /// <returns>间距,中间板为均分，侧板大于指定值</returns>
        internal static double[] BJ4(double length, double s, double min)
        {
            if (length < 0 || s <= 0)
            {
                throw new Exception("length,s not valid");
            }
            if (min > s)
            {
                throw new Exception("min less than s");
            }

            // Convert.ToInt32 rounds to the nearest integer, so count*s can exceed length and side
            // can start negative; the loop below corrects this.
            int count = Convert.ToInt32(length / s);
            double side = (length - count * s) * 0.5;//侧板距离初始间距
            List<double> distance = new List<double>();
            if (count == 0)
            {
                distance.Add(side);
                distance.Add(side);
                return distance.ToArray();
            }
            // Each pass drops one slab and adds half its width to each side, so side stays (length
            // - count*s)/2. For example, length 10, s 3, min 1 gives count 3 and side 0.5, then
            // count 2 and side 2, so the result is [2,3,3,2].
            while (count != 0 && (length - count * s) * 0.5 < min)
            {
                count--;
                side += s * 0.5;
            }
            // The entries always sum to length.
            distance.Add(side);
            for (int i = 1; i < count + 1; i++)
            {

                distance.Add(s);
            }
            distance.Add(side);

            return distance.ToArray();
        }
        /// <summary>
        /// 直线等分
        /// </summary>
        /// <param name="line"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        internal static List<Point3d> DivideLine(Line line, int count)
        {
            double length = line.EndPoint.DistanceTo(line.StartPoint);
            Vector3d v = line.StartPoint.GetVectorTo(line.EndPoint);
            v = v.GetNormal();
            // Each step is length/count, so count+1 points run from the start point to the end
            // point.
            v = v.MultiplyBy(length / count);
            List<Point3d> points = new List<Point3d>();
            points.Add(line.StartPoint);
            Point3d p = line.StartPoint;
            for (int i = 0; i < count; i++)
            {
                p += v;
                points.Add(p);
            }
            return points;
        }
    }
}
