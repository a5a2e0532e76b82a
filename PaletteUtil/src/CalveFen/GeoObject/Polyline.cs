/*
 * Stores a 2D polyline as an ordered list of PolylineVertex entries, each holding a point and the
 * bulge of the segment that leaves it, so segment i runs from vertex i to vertex i+1. That segment
 * is straight when the bulge is near zero and an arc otherwise. Callers build the line with
 * AddVertex or SetCount, then ask for per-segment lengths, X extents, the total length or the Y at
 * a given X. For arc segments, the two end points and the start vertex's bulge are passed to
 * Arc.CalArcPointChord. GetCoordY also expects vertex X values to increase along the list.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace CalveFen.GeoObject
{
    /// <summary>
    /// A polyline whose vertex bulge describes the arc to the next vertex; SegementsLength and
    /// GetCoordY read the bulge from the start vertex.
    /// </summary>
    [Serializable]
    public class Polyline 
    {
        #region 属性成员
        public bool m_IsClosed;// 是否闭合
        /// <summary>
        /// Builds a new list on each call; PointF is a value type, so editing the returned points
        /// leaves the vertices unchanged.
        /// </summary>
        public List<PointF> GetVertexes()
        {
            List<PointF> pts = new List<PointF>(m_vertexes.Count);
            for(int i=0; i<m_vertexes.Count;i++)
            {
                pts.Add(m_vertexes[i].m_vertex);
            }
            return pts;
        }
        /// <summary>
        /// Index i matches vertex i in GetVertexes; the last vertex's bulge starts no segment in
        /// the methods below.
        /// </summary>
        public List<float> GetBulges()
        {
            List<float> bulges = new List<float>();
            for (int i = 0; i < m_vertexes.Count; i++)
            {
                bulges.Add(m_vertexes[i].m_bulge);
            }
            return bulges;
        }
        #endregion

        #region 成员函数
        /// <summary>
        /// Only grows the list: a count at or below the current size does nothing. New vertices sit
        /// at the origin with bulge 0, so they are straight segments until overwritten through
        /// m_vertexes.
        /// </summary>
        public void SetCount(int count)
        {
            for(int i=m_vertexes.Count; i<count; i++)
            {
                m_vertexes.Add(new PolylineVertex(0,0,0));
            }
        }
        /// <summary>
        /// Bulge 0 makes the segment that starts at this vertex straight.
        /// </summary>
        public void AddVertex(float x, float y)
        {
            m_vertexes.Add(new PolylineVertex(x,y,0));
        }
        public void AddVertex(float x, float y, float budge)
        {
            m_vertexes.Add(new PolylineVertex(x, y, budge));
        }
        public void AddVertex(PointF pt)
        {
            m_vertexes.Add(new PolylineVertex(pt.X, pt.Y, 0));
        }
        public void AddVertex(PointF pt, float budge)
        {
            m_vertexes.Add(new PolylineVertex(pt.X, pt.Y, budge));
        }
        public void Clear()
        {
            m_vertexes.Clear();
        }
        public float[] SegementsLength()
        {
            // n vertices give n-1 lengths, so at least one vertex is needed for the array size.
            float[] length = new float[m_vertexes.Count - 1];
            for (int i = 1; i < m_vertexes.Count; i++)
            {
                if (m_vertexes[i - 1].IsLine())// 直线距离
                {
                    length[i - 1] = Math2.distance(m_vertexes[i - 1].m_vertex, m_vertexes[i].m_vertex);
                }
                else// 曲线长度
                {
                    Arc arc = Arc.CalArcPointChord(m_vertexes[i - 1].m_vertex, m_vertexes[i].m_vertex,
                                                   m_vertexes[i - 1].m_bulge);
                    // With bulge = tan(θ/4) for included angle θ, 4·atan|bulge| is θ in radians,
                    // and multiplying by the radius m_R gives the arc length. For example, bulge 1
                    // gives θ = π, a half circle of length π·R. The sign of the bulge only sets
                    // the direction, hence the Abs.
                    length[i - 1] = arc.m_R * 4 * (float)System.Math.Atan(System.Math.Abs(m_vertexes[i - 1].m_bulge));
                }
            }
            return length;
        }
        //起始点
        public PointF StartPoint()
        {
            return m_vertexes[0].m_vertex;
        }
        //终止点
        public PointF EndPoint()
        {
            return m_vertexes[m_vertexes.Count - 1].m_vertex;
        }
        //总共长度		
        public float TotelLength()
        {
            // Adds up the per-segment lengths, so it has the same one-vertex minimum as
            // SegementsLength.
            return Math2.sum(SegementsLength());
        }

        //线段在XOY平面上的投影长度
        public float[] SegementsProjections()
        {
            float[] length = new float[m_vertexes.Count - 1];
            for (int i = 1; i < m_vertexes.Count; i++)
            {
                if (m_vertexes[i - 1].IsLine())// 直线距离
                {
                    // Only the X extent is taken, so a vertical segment gives 0.
                    length[i - 1] =
                        System.Math.Abs(m_vertexes[i - 1].m_vertex.X - m_vertexes[i].m_vertex.X);
                }
                else
                {
                    Arc arc = Arc.CalArcPointChord(m_vertexes[i - 1].m_vertex, m_vertexes[i].m_vertex,
                                                   m_vertexes[i - 1].m_bulge);
                    // For an arc, only the X distance between the Arc's m_P1 and m_P2 is taken.
                    length[i - 1] = System.Math.Abs(arc.m_P1.X - arc.m_P2.X);

                }
            }
            return length;
        }

        //给定X求Y的坐标;
        public float GetCoordY(float X, float tol)
        {
            if (m_vertexes.Count < 2)
                throw new Exception("count is less than 2");

            int count = m_vertexes.Count - 1;

            // An X within tol of either end snaps to that end, so float noise just outside the
            // range still resolves. For example, tol 0.001 turns X = -0.0005 into 0 when the first
            // vertex has X 0.
            if (System.Math.Abs(X - m_vertexes[0].m_vertex.X) < tol)
                X = m_vertexes[0].m_vertex.X;
            if (System.Math.Abs(X - m_vertexes[count].m_vertex.X) < tol)
                X = m_vertexes[count].m_vertex.X;

            if (X < m_vertexes[0].m_vertex.X || X > m_vertexes[count].m_vertex.X)
                throw new Exception("x is out of range");

            float Y = 0;
            // Segments are scanned from the first, and the first one whose X span holds X answers,
            // so at a shared vertex the earlier segment wins. This search relies on X increasing
            // from vertex to vertex.
            for (int i = 0; i < count; i++)
            {
                if (X >= m_vertexes[i].m_vertex.X && X <= m_vertexes[i + 1].m_vertex.X)
                {
                    PolylineVertex pt0 = m_vertexes[i];
                    PolylineVertex pt1 = m_vertexes[i + 1];
                    if (m_vertexes[i].IsLine()) // 直线
                    {
                        // A zero-width segment, or an X at its start, returns the start Y without
                        // dividing. Otherwise Y is interpolated linearly; for example, (0,0) to
                        // (10,5) at X = 4 gives 0 + 5·4/10 = 2.
                        if (pt1.m_vertex.X == pt0.m_vertex.X || System.Math.Abs(X - pt0.m_vertex.X) < 1e-6) // 没有差值
                            Y = pt0.m_vertex.Y;
                        else
                            Y = pt0.m_vertex.Y + (pt1.m_vertex.Y - pt0.m_vertex.Y) * (X - pt0.m_vertex.X) /
                                (pt1.m_vertex.X - pt0.m_vertex.X);
                        return Y;
                    }
                    else if (m_vertexes[i].IsArc()) // 曲线
                    {
                        Arc arc = Arc.CalArcPointChord(pt0.m_vertex, pt1.m_vertex, pt0.m_bulge);
                        // The sweep test below uses the start and end angles of the Arc returned
                        // by GetArcVeseClockWise.
                        arc = arc.GetArcVeseClockWise(); // 顺时针

                        // Both circle intersections at X are computed, and the one whose angle
                        // lies within the sweep is returned. A value under the square root that
                        // rounds below zero is taken as zero.
                        float Y1 = arc.m_0.Y + Convert.ToSingle(System.Math.Sqrt(System.Math.Max(0f, arc.m_R * arc.m_R - (X - arc.m_0.X) * (X - arc.m_0.X))));
                        float Y2 = arc.m_0.Y - Convert.ToSingle(System.Math.Sqrt(System.Math.Max(0f, arc.m_R * arc.m_R - (X - arc.m_0.X) * (X - arc.m_0.X))));

                        // The vectors from the center give each candidate's angle for the sweep
                        // test. Y1 is tried first, so when both points lie in the sweep, the
                        // larger Y is returned.
                        float angle1 = Arc.Angle360(new PointF(X - arc.m_0.X, Y1 - arc.m_0.Y));
                        float angle2 = Arc.Angle360(new PointF(X - arc.m_0.X, Y2 - arc.m_0.Y));

                        if (Arc.InsideSweepAngle360(arc.StartAngle360, arc.EndAngle360, angle1))
                            return Y1;
                        else if (Arc.InsideSweepAngle360(arc.StartAngle360, arc.EndAngle360, angle2))
                            return Y2;
                    }
                    // Reached when the arc holds neither intersection; the loop does not go on to
                    // the next segment.
                    throw new Exception("所求值不在曲线范围内");
                }
            }
            // Reached only when no segment spans X, which the range check rules out while X rises
            // along the list.
            throw new Exception("所求值不在曲线范围内");
        }
        #endregion

        #region PolylineVertex 子类
        /// <summary>
        /// The bulge here shapes the segment to the next vertex.
        /// </summary>
        [Serializable]
        public class PolylineVertex
        {
            public PointF m_vertex; // 点的坐标
            public float m_bulge; // 凸度(曲线)

            // 直线
            public bool IsLine()
            {
                // Magnitudes under 1e-6 count as straight, and IsArc is the exact complement, so
                // every vertex is either a line or an arc.
                if (System.Math.Abs(m_bulge) < 1e-6)
                    return true;
                else
                    return false;
            }
            public bool IsArc()
            {
                return !IsLine();
            }
            public PolylineVertex(float x, float y, float bulge)
            {
                m_vertex = new PointF(x, y);
                m_bulge = bulge;
            }
        }
        #endregion

        #region 数据成员
        // 本身的属性信息数据成员
        public List<PolylineVertex> m_vertexes = new List<PolylineVertex>(); // 顶点集合
        #endregion

    }
}
