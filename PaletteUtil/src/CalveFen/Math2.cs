/*
 * Static geometry and statistics helpers for the drawing and design code: signed rotation angle
 * between vectors, sums, list minimum and maximum, point distances, float wrappers around
 * System.Math, and spreadsheet-style column letters. Every member is static and stateless, so
 * calls may come in any order. The four-point GetRotateAngle turns segments into direction vectors
 * and hands them to the two-vector form. The float wrappers compute in double and narrow the
 * result with Convert.ToSingle.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace CalveFen
{
    public class Math2
    {
        /// <summary>
        /// Single-precision angles in radians; PI_2 and PI_90 hold the same value, as do PI and
        /// PI_180.
        /// </summary>
        public const float PI = (float)Math.PI;//圆周率
        public const float PI_2 = (float)Math.PI / 2.0f;//π/2度数
        public const float PI_4 = (float)Math.PI / 4.0f;//π/4度数
        public const float PI_90 = (float)Math.PI / 2.0f;//π/2度数
        public const float PI_135 = (float)Math.PI * 0.75f;//135°弧度数
        public const float PI_180 = (float)Math.PI;//180°弧度数

        /// <summary>
        /// 逆时针为正，顺时针为负,由第一个角度旋转到第二个角度
        /// 范围为（-180，180）度
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns>角度值弧度制</returns>
        public static float GetRotateAngle(PointF v1, PointF v2)
        {
            // Each vector's polar angle comes from Atan2 and lies within [-π, π]; a zero vector
            // yields 0 because Math.Atan2(0, 0) returns 0.
            double roatrion_v1 = Math.Atan2(v1.Y, v1.X);
            double roatrion_v2 = Math.Atan2(v2.Y, v2.X);
            // The raw difference can lie anywhere in [-2π, 2π], and the two checks below wrap it
            // back by one full turn. Example: v1 at 170° and v2 at -170° give -340°, which becomes
            // +20°, the short turn counterclockwise in a y-up frame.
            double roatrion_v = roatrion_v2 - roatrion_v1;
            if (roatrion_v < -Math.PI)
            {
                roatrion_v += Math.PI * 2.0;
            }
            if (roatrion_v > Math.PI)
            {
                roatrion_v -= Math.PI * 2.0;
            }
            return Convert.ToSingle(roatrion_v);
        }

        /// <summary>
        /// 逆时针为正，顺时针为负,由第一个线段向量旋转到第二个向量
        /// 范围为（-180，180）度
        /// </summary>
        /// <returns>角度值弧度制</returns>
        public static float GetRotateAngle(PointF p1s, PointF p1e, PointF p2s, PointF p2e)
        {
            // Each segment becomes its end-minus-start vector, so only direction matters, not
            // position or length.
            PointF v1 = new PointF(p1e.X - p1s.X, p1e.Y - p1s.Y);
            PointF v2 = new PointF(p2e.X - p2s.X, p2e.Y - p2s.Y);
            return GetRotateAngle(v1, v2);
        }

        #region Max And Min And Sum方法
        /// <summary>
        /// 求和
        /// </summary>
        /// <returns></returns>
        public static double sum(List<double> arr)
        {
            // Copies the list into an array and reuses the double[] overload; a null list throws
            // NullReferenceException.
            return sum(arr.ToArray());
        }

        public static double sum(double[] arr)
        {
            // Starts at 0, so an empty array returns 0.
            double rtn = 0;
            for (int i = 0; i < arr.Length; ++i)
            {
                rtn += arr[i];
            }
            return rtn;
        }
        public static float sum(float[] arr)
        {
            float rtn = 0;
            for (int i = 0; i < arr.Length; ++i)
            {
                rtn += arr[i];
            }
            return rtn;
        }
        public static int sum(int[] arr)
        {
            // The total is kept in int with no wider type, so large inputs can overflow it.
            int rtn = 0;
            for (int i = 0; i < arr.Length; ++i)
            {
                rtn += arr[i];
            }
            return rtn;
        }

        /// <summary>
        /// 求较小值
        /// </summary>
        /// <returns></returns>
        public static double min(List<double> arr)
        {
            // An empty list throws a plain Exception rather than returning a sentinel; a null list
            // fails earlier, on Count.
            if (arr.Count == 0)
            {
                throw new Exception("个数必须大于0");
            }
            double rtn = arr[0];
            // Math.Min returns NaN when either argument is NaN, so one NaN element makes the
            // result NaN.
            foreach (double v in arr)
            {
                rtn = Math.Min(rtn, v);
            }
            return rtn;
        }

        public static float min(List<float> arr)
        {
            if (arr.Count == 0)
            {
                throw new Exception("个数必须大于0");
            }
            float rtn = arr[0];
            for (int i = 0; i < arr.Count; ++i)
            {
                // Unlike the double overload, a NaN element never wins this comparison, so NaN
                // comes out only when it is the first element.
                if (rtn > arr[i])
                {
                    rtn = arr[i];
                }
            }
            return rtn;
        }
        public static float max(List<float> arr)
        {
            if (arr.Count == 0)
            {
                throw new Exception("个数必须大于0");
            }
            float rtn = arr[0];
            for (int i = 0; i < arr.Count; ++i)
            {
                if (rtn < arr[i])
                {
                    rtn = arr[i];
                }
            }
            return rtn;
        }
        public static double max(List<double> arr)
        {
            if (arr.Count == 0)
            {
                throw new Exception("个数必须大于0");
            }
            double rtn = arr[0];
            for (int i = 0; i < arr.Count; ++i)
            {
                if (rtn < arr[i])
                {
                    rtn = arr[i];
                }
            }
            return rtn;
        }

        #endregion
        #region 距离方法
        /// <summary>
        /// 计算两点距离
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static float distance(PointF p1, PointF p2)
        {
            // Squares and their sum are formed in float and widen to double only for Math.Sqrt;
            // for example (0,0) to (3,4) gives 5.
            return Convert.ToSingle(Math.Sqrt((p2.Y - p1.Y) * (p2.Y - p1.Y)
                                      + (p2.X - p1.X) * (p2.X - p1.X)));
        }

        public static float distance(float X1, float Y1, float X2, float Y2)
        {
            return Convert.ToSingle(Math.Sqrt((Y2 - Y1) * (Y2 - Y1)
                                    + (X2 - X1) * (X2 - X1)));
        }
        /// <summary>
        /// 计算两点距离
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int distance(Point p1, Point p2)
        {
            int deltaY = p2.Y - p1.Y;
            int deltaX = p2.X - p1.X;
            int iDist = (deltaY * deltaY) + (deltaX * deltaX);
            // Convert.ToInt32 rounds the root to the nearest integer, so (0,0) to (3,4) gives 5 and (0,0) to (1,1)
            // gives 1. The int sum of squares overflows beyond about 46340 pixels per axis.
            return Convert.ToInt32(Math.Sqrt(Convert.ToDouble(iDist)));
        }
        #endregion
        #region 各种函数重写
        /// <summary>
        /// Each wrapper widens its float argument to double for System.Math and narrows the result
        /// back with Convert.ToSingle, so results beyond float range become infinity.
        /// </summary>
        public static float Ceiling(float a)
        {
            return Convert.ToSingle(Math.Ceiling(a));
        }

        public static float Floor(float a)
        {
            return Convert.ToSingle(Math.Floor(a));
        }

        public static float Pow(float x, float y)
        {
            return Convert.ToSingle(Math.Pow(x, y));
        }

        public static float Asin(float d)
        {
            return Convert.ToSingle(Math.Asin(d));
        }

        public static float Acos(float d)
        {
            return Convert.ToSingle(Math.Acos(d));
        }

        public static float Atan(float d)
        {
            return Convert.ToSingle(Math.Atan(d));
        }

        public static float Atan2(float y, float x)
        {
            return Convert.ToSingle(Math.Atan2(y, x));
        }

        public static float Sin(float a)
        {
            return Convert.ToSingle(Math.Sin(a));
        }
        public static float Cos(float d)
        {
            return Convert.ToSingle(Math.Cos(d));
        }

        /// <summary>
        /// Tan and Sqrt take double, so callers may pass float or double; the result is still
        /// narrowed to float.
        /// </summary>
        public static float Tan(double a)
        {
            return Convert.ToSingle(Math.Tan(a));
        }

        public static float Sqrt(double d)
        {
            return Convert.ToSingle(Math.Sqrt(d));
        }
        #endregion

        /// <summary>
        /// Excel式的列名: 0为A, 25为Z, 26为AA
        /// </summary>
        public static string CalExcelColumn(int index)
        {
            string name = "";
            // Works as bijective base 26. The index is made 1-based, each pass takes a letter from
            // (index - 1) % 26, and then index moves to (index - 1) / 26. Trace for 27: index
            // becomes 28, 27 % 26 = 1 gives 'B', then index 1 gives 'A', so the result is "AB". A
            // negative index never enters the loop and returns an empty string.
            for (index++; index > 0; index = (index - 1) / 26)
                name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }
    }
}
