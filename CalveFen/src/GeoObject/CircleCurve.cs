/*
 * Represents y as a function of x along a polyline of control points, where each interior vertex
 * is rounded by a circular arc of its own radius. Adding a point recomputes the fillet of every
 * interior vertex from its neighbours, while the first and last points are never filleted and keep
 * their tangent points on the vertex. The length and projection arrays and GetCoordY read those
 * tangent points, and GetCoords samples x at a fixed spacing and evaluates each sample through
 * GetCoordY, so control points are expected in increasing x.
 */
using System;
using System.Collections.Generic;

namespace CalveFen.GeoObject
{
    /// <summary>
    /// 函数 y=f(x)
    /// 带半径的一次函数
    /// </summary>
    public class CircleCurve
    {
        public List<CircleCurveItem> controlPoint = new List<CircleCurveItem>();
        /// <summary>
        /// 增加折形线控制点
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="r"></param>
        public void AddControlPoint(double x, double y, double r)
        {
            if (controlPoint == null)
                controlPoint = new List<CircleCurveItem>();
            controlPoint.Add(new CircleCurveItem(x, y, r));
            // Only the former last point gains a new neighbour, but every interior item is
            // re-initialised; the newest point stays unfilleted until another follows it.
            for (int i = 1; i < controlPoint.Count - 1; i++)
            {
                controlPoint[i].Initialize(controlPoint[i - 1].Vertex, controlPoint[i + 1].Vertex);
            }
        }

        public void Clear()
        {
            controlPoint.Clear();
        }
        /// <summary>
        /// 线段长度数组
        /// </summary>
        public double[] SegementsLen
        {
            get
            {
                // Two slots per control point: slot 2i holds the straight length from point i−1's
                // TangentEnd to point i's TangentStart, and slot 2i+1 the arc length Radius·m_alfa
                // of point i. Slots 0 and 1 stay zero, and the last point's arc slot is zero
                // because it is never initialised.
                double[] segement = new double[controlPoint.Count * 2];
                for (int i = 1; i < controlPoint.Count; i++)
                {
                    segement[i * 2] = Math2.distance(controlPoint[i - 1].TangentEnd, controlPoint[i].TangentStart);
                    segement[i * 2 + 1] = controlPoint[i].Radius * controlPoint[i].m_alfa;
                }
                return segement;
            }
        }
        /// <summary>
        /// 切线段长度数组
        /// </summary>
        public double[] Projections
        {
            get
            {
                double len = 0;
                // Same layout as SegementsLen but with x-extents; the sum telescopes to the last
                // TangentEnd.X minus the first TangentEnd.X, which equals the last vertex X minus
                // the first.
                double[] segement = new double[controlPoint.Count * 2];
                for (int i = 1; i < controlPoint.Count; i++)
                {
                    len = controlPoint[i].TangentStart.X - controlPoint[i - 1].TangentEnd.X;

                    segement[i * 2] = len;

                    len = controlPoint[i].TangentEnd.X - controlPoint[i].TangentStart.X;
                    segement[i * 2 + 1] = len;
                }
                return segement;
            }
        }
        /// <summary>
        /// 各个控制点的切线长度
        /// </summary>
        public double[] Tangents
        {
            get
            {
                // End points give zero, as only Initialize sets TangentLength.
                double[] tangent = new double[controlPoint.Count];
                for (int i = 0; i < controlPoint.Count; i++)
                {
                    tangent[i] = controlPoint[i].TangentLength;
                }
                return tangent;
            }
        }
        /// <summary>
        /// 返回指定间距的坐标点
        /// 主要用于图形显示
        /// 与方法GetCoordY 配套使用
        /// </summary>
        /// <param name="space"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void GetCoords(double space, out double[] x, out double[] y)
        {
            double[] len = Projections;
            double totalLen = Math2.sum(len);
            // Samples start at the first vertex X. Example: from X 0, totalLen 10, space 3 gives
            // x = 0, 3, 6, 9, 10; totalLen 9 gives 0, 3, 6, 9. space must be positive; 0 makes
            // Convert.ToInt32 throw on infinity.
            int intnum = Convert.ToInt32(Math.Floor(totalLen / space));
            int num;
            if (totalLen - intnum * space == 0)
                num = 0;
            else num = 1;
            num = (num != 0) ? (intnum + 1) : intnum;
            x = new double[num + 1];
            y = new double[num + 1];
            // The last vertex X is written first. When totalLen is an exact multiple of space, the
            // loop below overwrites this slot with the same value.
            x[x.Length - 1] = controlPoint[controlPoint.Count - 1].Vertex.X;
            for (int i = 0; i <= intnum; i++)
            {
                x[i] = controlPoint[0].Vertex.X + i * space;
            }
            for (int i = 0; i < x.Length; i++)
                GetCoordY(x[i], out y[i]);
        }
        /// <summary>
        /// 调用此函数时，前提保证X坐标存在，否则会得到错误的+Y值
        /// </summary>
        /// <param name="X"></param>
        public double GetCoordY(double X)
        {
            double y;
            GetCoordY(X, out y);
            return y;
        }
        /// <summary>
        /// 返回控制点相应X的Y坐标
        /// </summary>
        /// <param name="X"></param>
        /// <returns>错误 ：非法的输入坐标</returns>
        public void GetCoordY(double X, out double Y)
        {
            // Fewer than two points throws. X beyond the first or last vertex is extrapolated
            // along the line through the two vertices at that end.
            if (controlPoint.Count < 2)
                throw new Exception("count is less than 2");
            int n = controlPoint.Count - 1;
            CircleCurveItem i;
            CircleCurveItem j;
            if (X < controlPoint[0].Vertex.X)
            {
                i = controlPoint[0];
                j = controlPoint[1];
                Y = i.Vertex.Y + (j.Vertex.Y - i.Vertex.Y) * (X - i.Vertex.X) / (j.Vertex.X - i.Vertex.X);
                return;
            }
            if (X > controlPoint[n].Vertex.X)
            {
                i = controlPoint[n - 1];
                j = controlPoint[n];
                Y = i.Vertex.Y + (j.Vertex.Y - i.Vertex.Y) * (X - i.Vertex.X) / (j.Vertex.X - i.Vertex.X);
                return;
            }
            // Scans from the last segment backwards, and the first match decides. If X lies
            // strictly inside point m's arc x-range, y comes from the fillet circle, choosing the
            // root nearer the vertex. Otherwise the first point with X ≥ its TangentEnd.X uses the
            // line through its vertex and the next one, on which the straight part lies. Y stays 0
            // if nothing matches.
            Y = 0;
            for (int m = n - 1; m >= 0; m--)
            {
                i = controlPoint[m];
                j = controlPoint[m + 1];
                if (X > i.TangentStart.X && X < i.TangentEnd.X)
                {
                    double y1 = i.FilletCenter.Y + Math.Sqrt(i.Radius * i.Radius - (X - i.FilletCenter.X) * (X - i.FilletCenter.X));
                    double y2 = i.FilletCenter.Y - Math.Sqrt(i.Radius * i.Radius - (X - i.FilletCenter.X) * (X - i.FilletCenter.X));
                    Y = Math2.distance(i.Vertex, new PointD(X, y1)) < Math2.distance(i.Vertex, new PointD(X, y2)) ? y1 : y2;
                    return;
                }
                if (X >= i.TangentEnd.X)
                {
                    // Equal vertex X would divide by zero, so the vertex Y is used instead.
                    if (j.Vertex.X == i.Vertex.X)
                        Y = i.Vertex.Y;
                    else Y = i.Vertex.Y + (j.Vertex.Y - i.Vertex.Y) * (X - i.Vertex.X) / (j.Vertex.X - i.Vertex.X);
                    return;
                }
            }
        }
        /// <summary>
        /// 控制点
        /// </summary>
        public class CircleCurveItem
        {
            public PointD Vertex;
            /// <summary>
            /// 圆弧切点1
            /// </summary>
            public PointD TangentStart;
            /// <summary>
            /// 圆弧切点2
            /// </summary>
            public PointD TangentEnd;
            /// <summary>
            /// 圆心
            /// </summary>
            public PointD FilletCenter;
            /// <summary>
            /// 圆弧半径
            /// </summary>
            public double Radius = 0;
            /// <summary>
            /// 切线长度
            /// </summary>
            public double TangentLength = 0;
            /// <summary>
            /// 圆弧旋转角
            /// </summary>
            public double m_alfa = 0;
            /// <summary>
            /// 旋转顺时针还是逆时针
            /// </summary>
            public int m_dir = 0;

            public CircleCurveItem(double x, double y, double r)
            {
                // All tangent points and the center start at the vertex, so an item that is never
                // initialised acts as a sharp corner with a zero-length arc.
                Vertex = new PointD(x, y);
                TangentStart = new PointD(x, y);
                TangentEnd = new PointD(x, y);
                FilletCenter = new PointD(x, y);
                Radius = r;
            }
            /// <summary>
            /// 初始化
            /// </summary>
            /// <param name="pt1"></param>
            /// <param name="pt2"></param>
            public void Initialize(PointD pt1, PointD pt2)
            {
                Geometry.CalFillet(pt1, Vertex, pt2, Radius, out TangentStart, out TangentEnd, out FilletCenter);
                double d1x = Vertex.X - pt1.X, d1y = Vertex.Y - pt1.Y;
                double d2x = pt2.X - Vertex.X, d2y = pt2.Y - Vertex.Y;
                // The signed turn between the incoming and outgoing directions is atan2(cross,
                // dot), in (−π, π]; m_dir keeps its sign (1, −1, or 0 when straight) and m_alfa
                // keeps its magnitude.
                m_alfa = Math.Atan2(d1x * d2y - d1y * d2x, d1x * d2x + d1y * d2y);
                m_dir = 0;
                #region 旋转方向表示
                if (m_alfa > 0)
                    m_dir = 1;
                if (m_alfa < 0)
                    m_dir = -1;
                m_alfa = Math.Abs(m_alfa);
                #endregion
                // Tangent length is Radius·tan(α/2): a 90° turn with radius 2 gives 2, matching
                // the distance from vertex to tangent point.
                TangentLength = Radius * Math.Tan(m_alfa * 0.5);
            }
        }
    }
}
