/*
 * Spacing and subdivision helpers for beam layout geometry. BJ4 splits a total length into two
 * equal end gaps and a run of full support spacings. It shrinks the run until each end gap reaches
 * a minimum. DivideLine returns evenly spaced points along a line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    static class KXBMath
    {
        /// <summary>
        ///		4部位立面间距分布算法.梁长在部件纵向的分布间距.依据目前掌握的几个分部图像素材,拼合测试.
        /// </summary>
        /// <param name="length">需要4部位分部的长度总长</param>
        /// <param name="s">支撑中心</param>
        ///	<param name="min"> 端头最小距离</param>
        /// <returns>左右端头+中间各分部间距</returns>
        internal static double[] BJ4(double length,double s,double min)
        {
            // A negative length or a non-positive spacing is rejected, as is a minimum end gap
            // larger than the spacing.
            if (length < 0.0 || s<=0.0)
            {
                throw new Exception("length,s not valid");
            }

            if (min > s)
            {
                throw new Exception("min less than s");
            }
            //根据要求的最大分隔长度,分隔成的份数
            int numeber = Convert.ToInt32(length / s);
            double d1;//左右端头距离
            d1 = (length - numeber * s) * 0.5;
            //结果集返回  此值都是左右端头距离
            List<double> result=new List<double>();
            
            
            // This is the case of a length under half a spacing: the result is just two end gaps,
            // each length/2.
            if (numeber == 0)
            {
                result.Add(d1);
                result.Add(d1);
                return result.ToArray();
            }
            else
            {
                // Each dropped spacing adds s/2 to each end, which keeps d1 equal to (length -
                // numeber*s)/2. For length 10, s 3, min 1: 3 spacings give d1 0.5, one is dropped,
                // d1 becomes 2, and the result is [2,3,3,2].
                while ((length - numeber * s) * 0.5 < min && numeber > 0)
                {
                    --numeber;
                    d1 += s * 0.5;
                }
            }
            result.Add(d1);
            // The numeber middle entries plus both ends always sum to length.
            for(int i = 1; i < numeber + 1; i++)
            {
                result.Add(s);
            }

            result.Add(d1);
            return result.ToArray();
        }

        /// <summary>
        /// Returns count+1 points starting at StartPoint, each step dis/count along the unit
        /// direction; a line (0,0)-(10,0) with count 4 gives x = 0, 2.5, 5, 7.5, 10.
        /// </summary>
        internal static List<Point3d> DivideLine(Line line,int count)
        {
            Point3d submit = line.EndPoint;

            //两个点之间的距离
            double dis = submit.DistanceTo(line.StartPoint);
            //归一法 
            Vector3d v = line.StartPoint.GetVectorTo(line.EndPoint);
                    v = v.GetNormal();
            v = v.MultiplyBy(dis / count);
            
            //存储结果
            List<Point3d> list = new List<Point3d>();
            list.Add(line.StartPoint);
            Point3d result = line.StartPoint ;

            for (int i = 0; i < count; i++)
            {
                // The last point comes from summing steps, not from copying EndPoint.
                result += v;
                list.Add(result);
            }
            return list;
            
        }



    }
}
