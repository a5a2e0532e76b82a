/*
 * Models a profile as a polyline of control points whose interior corners are rounded by circular
 * arcs of a given radius, and evaluates heights along it. AddControlPoint appends a vertex and
 * recomputes each interior vertex's fillet from its neighbours' vertex positions, storing tangent
 * points, centre, turn angle and tangent length on the item. SegementsLen and Projections read
 * those values as a straight part then an arc per vertex. GetCoords picks evenly spaced X stations
 * and asks GetCoordY for each height, which extrapolates linearly outside the vertices and
 * otherwise uses either a fillet arc or the line between vertices.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace CalveFen.GeoObject
{
    public partial class CircleCurveF
    {
        #region API
        /// <summary>
        /// Items added straight to this list skip the fillet recomputation that AddControlPoint
        /// performs.
        /// </summary>
        public List<CircleCurveItem> controlPoint = new List<CircleCurveItem>();

        public void AddControlPoint(float x, float y, float r)
        {
            if (controlPoint == null) controlPoint = new List<CircleCurveItem>();

            controlPoint.Add(new CircleCurveItem(x, y, r));//注意设置半径和桥墩高度的单位，要一致
            // The first and last items are never initialized here, so they keep P1 = P2 = m_X,
            // zero angle and zero tangent length. All interior items are recomputed on every call
            // because the previous last point has just gained a right neighbour.
            for (int i = 1; i < controlPoint.Count - 1; i++)
            {
                controlPoint[i].Initialize(controlPoint[i - 1].m_X, controlPoint[i + 1].m_X);
            }
        }

        public void Clear()
        {
            controlPoint.Clear();
        }

        /// <summary>
        /// 获取图形中各段的长度，one by one
        /// </summary>
        public float[] SegementsLen
        {
            get
            {
                // Values come in pairs per vertex: index 2i is the straight length from the
                // previous vertex's end tangent point to this vertex's start tangent point, and
                // 2i+1 is the arc length R times the turn angle in radians. Indices 0 and 1 stay
                // zero, and so does the last vertex's arc.
                float[] result = new float[controlPoint.Count * 2];
                for (int i = 1; i < controlPoint.Count; i++)
                {
                    result[i * 2] = Math2.distance(controlPoint[i - 1].m_P2,
                                                   controlPoint[i].m_P1);
                    result[i * 2 + 1] = controlPoint[i].m_R * controlPoint[i].m_alfa;
                }


                return result;
            }
        }

        /// <summary>
        /// 获取平面横坐标，one by one
        /// </summary>
        public float[] Projections
        {
            get
            {
                float X = 0.0f;
                float[] result = new float[controlPoint.Count * 2];
                for (int i = 1; i < controlPoint.Count; i++)
                {
                    // Uses the same pair layout as SegementsLen, but with horizontal widths only.
                    // Their sum is the X span from the first vertex to the last.
                    X = controlPoint[i].m_P1.X - controlPoint[i - 1].m_P2.X;
                    result[i * 2] = X;
                    X = controlPoint[i].m_P2.X - controlPoint[i].m_P1.X;
                    result[i * 2 + 1] = X;
                }
                return result;
            }
        }

        public double[] Tangents
        {
            get
            {
                double[] result = new double[controlPoint.Count];
                for (int i = 0; i < controlPoint.Count; i++)
                {
                    // The tangent length is zero for the two end points.
                    result[i] = controlPoint[i].m_T;
                }
                return result;
            }
        }

        public void GetCoords(float space, out float[] x, out float[] y)
        {
            float[] X = Projections;
            float leng = Math2.sum(X);
            // A space of zero makes the quotient infinite or NaN, and Convert.ToInt32 then throws
            // OverflowException.
            int count = Convert.ToInt32(Math.Floor(leng / space));
            // Stations run from the first point's X. When the total is not a whole multiple of
            // space, the last point's X is added at the end. For example, a curve from X 0 with
            // leng 10 and space 3 gives stations 0, 3, 6, 9 and 10.
            int c = (leng - count * space == 0) ? 0 : 1;
            int total = (c == 0) ? count : count + 1;

            x = new float[total + 1];
            y = new float[total + 1];

            // This is set before the loop. When the span divides exactly, the loop overwrites this
            // slot with the first X plus count times space.
            x[x.Length - 1] = controlPoint[controlPoint.Count - 1].m_X.X;
            for (int i = 0; i <= count; i++)
            {
                x[i] = controlPoint[0].m_X.X + i * space;
            }
            for (int i = 0; i < x.Length; i++)
                GetCoordY(x[i], out y[i]);
        }

        public double GetCoordY(double X)
        {
            float Y = 0.0f;
            GetCoordY(Convert.ToSingle(X), out Y);
            return Y;
        }
        #region 根据横坐标计算挠度

        /// <summary>
        /// 使用该轮廓线根据横坐标计算纵坐标
        /// </summary>
        /// <param name="X">横坐标，确定挠度位置</param>
        /// <param name="Y">挠度值</param>
        public void GetCoordY(float X, out float Y)
        {
            if (controlPoint.Count < 2)
                throw new Exception("count is less than 2");

            int count = controlPoint.Count - 1;
            CircleCurveItem o1, o2;
            // Left of the first vertex, the line through the first two vertices is extended; right
            // of the last vertex, the line through the last two.
            if (X < controlPoint[0].m_X.X)
            {
                o1 = controlPoint[0];
                o2 = controlPoint[1];
                Y = o1.m_X.Y + (o2.m_X.Y - o1.m_X.Y) * (X - o1.m_X.X) / (o2.m_X.X - o1.m_X.X);
                return;
            }
            if (X > controlPoint[count].m_X.X)
            {
                o1 = controlPoint[count - 1];
                o2 = controlPoint[count];
                Y = o1.m_X.Y + (o2.m_X.Y - o1.m_X.Y) * (X - o1.m_X.X) / (o2.m_X.X - o1.m_X.X);
                return;
            }

            Y = 0;
            // Scanning downward, the first match is the highest vertex whose arc contains X, or
            // whose end tangent point lies at or left of X.
            for (int i = count - 1; i >= 0; i--)
            {
                o1 = controlPoint[i];
                o2 = controlPoint[i + 1];
                if (X > o1.m_P1.X && X < o1.m_P2.X)
                {
                    #region 先计算出方程y-y0)^2=r^2-(x-x0)^2的解，确定园上的点有两个
                    // m_0 is used as the arc centre, and both roots of the circle equation are
                    // taken.
                    float Y1 = o1.m_0.Y + Convert.ToSingle(Math.Sqrt(o1.m_R * o1.m_R - (X - o1.m_0.X) * (X - o1.m_0.X)));
                    float Y2 = o1.m_0.Y - Convert.ToSingle(Math.Sqrt(o1.m_R * o1.m_R - (X - o1.m_0.X) * (X - o1.m_0.X)));
                    #endregion
                    #region 取距离控制点较近的解
                    // The arc lies on the vertex side of its circle, so the root nearer the vertex
                    // is kept.
                    Y = (Math2.distance(o1.m_X, new PointF(X, Y1)) < Math2.distance(o1.m_X, new PointF(X, Y2))) ? Y1 : Y2;
                    #endregion
                    return;
                }
                else if (X >= o1.m_P2.X)
                {
                    #region 如果没有找到段落中的弯曲部分，则返回线性结果
                    // The straight part lies on the line joining the two vertices, so
                    // interpolating between the vertices gives the height between tangent points.
                    if (o2.m_X.X == o1.m_X.X) Y = o1.m_X.Y;
                    else Y = o1.m_X.Y + (o2.m_X.Y - o1.m_X.Y) * (X - o1.m_X.X) / (o2.m_X.X - o1.m_X.X);
                    #endregion
                    return;
                }
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Holds one control vertex, the fillet derived for it and its turn angle.
        /// </summary>
        public class CircleCurveItem
        {
            public float m_R = 0.0f;
            public PointF m_X;
            public PointF m_P1;
            public PointF m_P2;
            public PointF m_0;
            public float m_T = 0.0f;
            public float m_alfa = 0.0f;

            public int m_dir = 0;

            public CircleCurveItem(float x, float y, float r)
            {
                m_X = new PointF(x, y);
                m_P1 = new PointF(x, y);
                m_P2 = new PointF(x, y);
                m_0 = new PointF(x, y);
                m_R = r;
            }

            public void Initialize(PointF pt1, PointF pt2)
            {
                // The outputs are stored as the start tangent point, end tangent point and centre,
                // which is how GetCoordY uses them.
                Geometry.CalFillet(pt1, m_X, pt2, m_R, out m_P1, out m_P2, out m_0);
                // The turn angle is the outgoing heading minus the incoming heading, wrapped into
                // [-π, π]. For example, incoming along +X and outgoing straight up gives d = π/2,
                // m_dir = 1, m_alfa = π/2 and m_T = R·tan(π/4) = R.
                double d = Math.Atan2(pt2.Y - m_X.Y, pt2.X - m_X.X) - Math.Atan2(m_X.Y - pt1.Y, m_X.X - pt1.X);
                if (d > Math.PI) d -= 2 * Math.PI;
                if (d < -Math.PI) d += 2 * Math.PI;
                m_alfa = Convert.ToSingle(d);
                m_dir = 0;
                if (m_alfa > 0) m_dir = 1;
                if (m_alfa < 0) m_dir = -1;
                m_alfa = System.Math.Abs(m_alfa);

                m_T = m_R * Convert.ToSingle(Math.Tan(m_alfa * 0.5));
            }
        }
    }
}
