/*
 * Stores a polyline as an ordered list of vertices, each carrying a point and a bulge; the bulge
 * on a vertex shapes the segment from it to the next vertex. A bulge whose magnitude is below 1e-6
 * makes that segment straight, and any other value makes it an arc built with
 * Arc.CalArcPointBulge. Segment lengths, X spans, total length and Y-at-X lookup all walk
 * consecutive vertex pairs this way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalveFen.GeoObject
{
    /// <summary>
    /// 多段线
    /// </summary>
    public class Polyline
    {
        #region 成员变量

       public bool m_IsClosed = false;
       public List<PolylineVertex> m_vertexes = new List<PolylineVertex>();

        #endregion

        #region 获取多段线的顶点集合
        public List<PointD> GetVertexes()
        {
            List<PointD> pts = new List<PointD>(this.m_vertexes.Count);
            for (int i = 0; i < this.m_vertexes.Count; i++)
                pts.Add(this.m_vertexes[i].m_vertex);
            return pts;
        }

        public List<double> GetBulges()
        {
            List<double> bulges = new List<double>();
            for (int i = 0; i < this.m_vertexes.Count; i++)
                bulges.Add(this.m_vertexes[i].m_bulge);
            return bulges;
        }

        #endregion

        #region 增加
        /// <summary>
        /// Only pads the list with (0,0,0) vertices up to count; a count at or below the current
        /// size leaves the list unchanged.
        /// </summary>
        public void SetCount(int count)
        {
            for (int i = m_vertexes.Count; i < count; i++)
            {
                this.m_vertexes.Add(new PolylineVertex(0,0,0));
            }
        }
        public void AddVertex(double x, double y)
        {
            this.m_vertexes.Add(new PolylineVertex(x, y, 0));
        }

        public void AddVertex(double x, double y, double budge)
        {
            this.m_vertexes.Add(new PolylineVertex(x, y, budge));
        }

        public void AddVertex(PointD pt)
        {
            this.m_vertexes.Add(new PolylineVertex(pt.X, pt.Y, 0));
        }

        public void AddVertex(PointD pt, double budge)
        {
            this.m_vertexes.Add(new PolylineVertex(pt.X, pt.Y, budge));
        }

        #endregion

        #region 删除

        public void Clear()
        {
            this.m_vertexes.Clear();
        }

        #endregion

        #region 获取多段线的一些数据

        public double[] SegementsLength()
        {
            // One entry per consecutive vertex pair: one vertex gives an empty array, and no
            // vertices gives a size of -1, so the allocation throws.
            double[] lengths = new double[m_vertexes.Count - 1];
            for (int i = 1; i < m_vertexes.Count; i++)
            {
                // Here the bulge stored on a segment's start vertex shapes that segment.
                if (m_vertexes[i - 1].IsLine())
                    lengths[i - 1] = Math2.distance(m_vertexes[i - 1].m_vertex, m_vertexes[i].m_vertex);
                else
                {
                    Arc arc = Arc.CalArcPointBulge(m_vertexes[i - 1].m_vertex, m_vertexes[i].m_vertex,
                                                   m_vertexes[i - 1].m_bulge);
                    // The bulge is the tangent of a quarter of the arc's included angle, so the
                    // angle is 4·atan|bulge| and the length is radius times that angle; for
                    // example bulge 1 gives atan 1 = π/4, an angle of π, a semicircle of length
                    // π·r.
                    lengths[i - 1] = arc.Radius * 4 * Math.Atan(Math.Abs(m_vertexes[i - 1].m_bulge));
                }

            }
            return lengths;
        }

        public double[] SegementsProjections()
        {
            double[] projections = new double[m_vertexes.Count - 1];
            for (int i = 1; i < m_vertexes.Count; i++)
            {
                // Each segment stores the X distance between its end points.
                if (m_vertexes[i - 1].IsLine())
                    projections[i - 1] = Math.Abs(m_vertexes[i - 1].m_vertex.X - m_vertexes[i].m_vertex.X);
                else
                {
                    Arc arc = Arc.CalArcPointBulge(m_vertexes[i - 1].m_vertex, m_vertexes[i].m_vertex,
                                                   m_vertexes[i - 1].m_bulge);
                    projections[i - 1] = Math.Abs(arc.StartPoint.X-arc.EndPoint.X);
                }

            }
            return projections;
        }
        //获得多段线的起点
        public PointD StartPoint()
        {
            // Indexing an empty vertex list throws, as does EndPoint.
            return m_vertexes[0].m_vertex;
        }
        //获得多段线的终点
        public PointD EndPoint()
        {
            return m_vertexes[m_vertexes.Count-1].m_vertex;
        }
        //计算多段线总长度
        public double TotelLength()
        {
            return Math2.sum(this.SegementsLength());
        }
        //获取y坐标
        public double GetCoordY(double X, double tol)
        {
            // Expects vertices ordered by increasing X, because the range check and the segment
            // search both treat the first vertex as the left end and the last as the right end.
            if (m_vertexes.Count < 2)
                throw (new Exception("count is less than 2"));
            int last_index = m_vertexes.Count - 1;
            // Snaps X onto an end vertex when it is within tol, so slightly out-of-range input is
            // accepted; with a first vertex at X 0 and tol 0.01, X = -0.005 becomes 0.
            if (Math.Abs(X - m_vertexes[0].m_vertex.X) < tol)
                X = m_vertexes[0].m_vertex.X;
            if (Math.Abs(X - m_vertexes[last_index].m_vertex.X) < tol)
                X = m_vertexes[last_index].m_vertex.X;
            if(X<m_vertexes[0].m_vertex.X||X>m_vertexes[last_index].m_vertex.X)
                throw (new Exception("x is out of range"));
            double Y = 0;
            for (int i = 0; i < last_index; i++)
            {
                // The first segment whose X span contains X is used, so an X equal to a shared
                // vertex is resolved by the segment that ends there.
                if (X >= m_vertexes[i].m_vertex.X && X <= m_vertexes[i + 1].m_vertex.X)
                {
                    PolylineVertex pv1 = m_vertexes[i];
                    PolylineVertex pv2 = m_vertexes[i + 1];
                    if(m_vertexes[i].IsLine())
                    {
                        // A vertical segment has no single Y for its X, so the start vertex's Y is
                        // returned instead of dividing by zero.
                        if (pv2.m_vertex.X == pv1.m_vertex.X || Math.Abs(X - pv1.m_vertex.X) < 1e-6)//说明X坐标与起点重合
                            Y = pv1.m_vertex.Y;
                        else
                            Y = pv1.m_vertex.Y + (pv2.m_vertex.Y - pv1.m_vertex.Y) * (X - pv1.m_vertex.X) / (pv2.m_vertex.X - pv1.m_vertex.X);
                        return Y;
                    }
                    if(m_vertexes[i].IsArc())
                    {
                        Arc arc = Arc.CalArcPointBulge(pv1.m_vertex, pv2.m_vertex, pv1.m_bulge);
                        arc = arc.GetArcVeseClockWise();//正转成逆转
                        // The two circle points at this X are the upper (yy1) and lower (yy2)
                        // candidates; Math.Max keeps a slightly negative radicand, which appears
                        // when X lies at the circle's left or right edge, from producing NaN, and
                        // Convert.ToSingle rounds the root to float precision.
                        double yy1 = arc.Center.Y + Convert.ToSingle(Math.Sqrt(Math.Max(0, arc.Radius * arc.Radius - (X - arc.Center.X) * (X - arc.Center.X))));
                        double yy2 = arc.Center.Y - Convert.ToSingle(Math.Sqrt(Math.Max(0, arc.Radius * arc.Radius - (X - arc.Center.X) * (X - arc.Center.X))));
                        double angle1 = Arc.Angle360(new PointD(X- arc.Center.X, yy1 - arc.Center.Y));
                        double angle2 = Arc.Angle360(new PointD(X - arc.Center.X, yy2- arc.Center.Y));
                        // The upper point is tested first against the arc's sweep with a 0.1 angle
                        // tolerance, so it wins if both points happen to lie on the arc.
                        if (Arc.InsideSweepAngle360(arc.StartAngle360,arc.EndAngle360,angle1, 0.1f))
                            return yy1;
                        if (Arc.InsideSweepAngle360(arc.StartAngle360, arc.EndAngle360, angle2, 0.1f))
                            return yy2;
                    }
                    // Reached when the containing segment is an arc but neither candidate lies
                    // within its sweep; the search does not go on to later segments.
                    throw (new Exception("所求值不在曲线范围内"));
                }
            }
            throw (new Exception("所求值不在曲线范围内"));
        }
        #endregion

        #region 成员函数
        #region 多段线顶点类
        public class PolylineVertex
        {
            public PointD m_vertex;
            public double m_bulge;

            public bool IsLine()
            {
                // Bulges with magnitude under 1e-6 count as straight, so tiny rounding noise does
                // not turn a line into a huge-radius arc.
                return Math.Abs(this.m_bulge) < 1e-6;
            }

            public bool IsArc()
            {
                return !this.IsLine();
            }

            public PolylineVertex(double x, double y, double bulge)
            {
                this.m_vertex = new PointD(x, y);
                this.m_bulge = bulge;
            }
        }
        #endregion


        #endregion
    } //end Polyline
} //end CalveFen.GeoObject
