/*
 * Builds a curve from control points whose interior corners are rounded by fillet arcs, each with
 * that point's own radius, and samples Y at evenly spaced X. Each added point re-runs
 * Geometry.CalFillet for every interior corner. The per-point tangent points, centre and turn
 * angle then feed the length, projection and tangent arrays, and GetCoordY. GetCoordY, and so
 * GetCoords, expects at least two points with X rising from the first to the last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalveFen;
using CalveFen.GeoObject;
namespace CalveFen.GeoObject
{
    class CircleCurve
    {
        /// <summary>
        /// All four points start at the control point, so the first and last items, which are never
        /// initialised, act as corners with no arc.
        /// </summary>
        class CircleCurveItem
        {
            public PointF m_X;
            public PointF m_P1;
            public PointF m_P2;
            public PointF m_0;
            public float m_R;
            public float m_T;
            public float m_alfa;
            public int m_dir;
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
                Geometry.CalFillet(pt1, m_X, pt2, m_R, out m_P1, out m_P2, out m_0);
                // Turn angle is the outgoing leg's direction minus the incoming one, wrapped into
                // [-π, π]. For example, coming in along +X and leaving along +Y gives π/2, so
                // m_dir is 1 and m_T is r·tan(π/4) = r.
                double d = Math.Atan2(pt2.Y - m_X.Y, pt2.X - m_X.X) - Math.Atan2(m_X.Y - pt1.Y, m_X.X - pt1.X);
                if (d > Math.PI) d -= 2 * Math.PI;
                if (d < -Math.PI) d += 2 * Math.PI;
                m_alfa = Convert.ToSingle(d);
                m_dir = 0;
                if (m_alfa > 0) m_dir = 1;
                if (m_alfa < 0) m_dir = -1;
                m_alfa = Math.Abs(m_alfa);
                m_T = m_R * Convert.ToSingle(Math.Tan(m_alfa * 0.5));
            }
        }
        List<CircleCurveItem> controlPoint;
        public void AddControlPoint(float x, float y, float r)
        {
            if (controlPoint == null)
                controlPoint = new List<CircleCurveItem>();
            this.controlPoint.Add(new CircleCurveItem(x, y, r));
            // The point that was last now has a successor, so all interior corners are recomputed.
            // Collinear neighbours make CalFillet throw.
            for (int i = 1; i < controlPoint.Count - 1; i++)
            {
                controlPoint[i].Initialize(controlPoint[i - 1].m_X, controlPoint[i + 1].m_X);
            }
        }
        public void Clear()
        {
            this.controlPoint.Clear();
        }
        public float[] SegementsLen
        {
            get
            {
                // Entries 0 and 1 stay zero. Entry 2i is the straight run into point i, and entry
                // 2i+1 is its arc length R·alfa.
                float[] val = new float[controlPoint.Count * 2];
                for (int i = 1; i < controlPoint.Count; i++)
                {
                    val[i * 2] = Math2.distance(controlPoint[i - 1].m_P2, controlPoint[i].m_P1);
                    val[i * 2 + 1] = controlPoint[i].m_R * controlPoint[i].m_alfa;

                }
                return val;
            }
        }
        public float[] Projections
        {
            get
            {
                float temp = 0;
                // The signed spans telescope. Their sum is the last control point's X minus the
                // first's, because the end items keep P2 at m_X.
                float[] val = new float[controlPoint.Count * 2];
                for (int i = 1; i < controlPoint.Count; i++)
                {
                    temp = controlPoint[i].m_P1.X - controlPoint[i - 1].m_P2.X;
                    val[i * 2] = temp;
                    temp = controlPoint[i].m_P2.X - controlPoint[i].m_P1.X;
                    val[i * 2 + 1] = temp;
                }
                return val;
            }
        }
        public double[] Tangents
        {
            get
            {
                double[] val = new double[controlPoint.Count];
                for (int i = 0; i < controlPoint.Count; i++)
                {
                    val[i] = controlPoint[i].m_T;
                }
                return val;
            }
        }
        public void GetCoords(float space, out float[] x, out float[] y)
        {
            float[] pj = Projections;
            float length = Math2.sum(pj);
            // For a span of 10 and space 3: np is 3, np1 is 1 and np2 is 4. This gives X values
            // x0, x0+3, x0+6, x0+9 and the last point's X.
            int np = Convert.ToInt32(Math.Floor(length / space));
            int np1 = length - np * space == 0 ? 0 : 1;
            int np2 = np1 == 0 ? np : np + 1;
            x = new float[np2 + 1];
            y = new float[np2 + 1];
            // When the span divides evenly, the loop below writes this slot again with the same X.
            x[x.Length - 1] = controlPoint[controlPoint.Count - 1].m_X.X;
            for (int i = 0; i <= np; i++)
            {
                x[i] = controlPoint[0].m_X.X + i * space;
            }
            for (int i = 0; i < x.Length; i++)
            {
                GetCoordY(x[i], out y[i]);
            }
        }
        public void GetCoordY(float X, out float Y)
        {
            if (this.controlPoint.Count < 2)
                throw new Exception("count is less than 2");
            int n = this.controlPoint.Count - 1;
            if (X < controlPoint[0].m_X.X || X > controlPoint[n].m_X.X)
                throw new Exception("x is out of range");
            Y = 0;
            // Scans corners from the end. The arc test uses strict bounds, so an X exactly on a
            // tangent point falls through to the straight-leg formula.
            for (int i = n - 1; i >= 0; i--)
            {
                CircleCurveItem item1 = controlPoint[i];
                CircleCurveItem item2 = controlPoint[i + 1];
                if (X > item1.m_P1.X && X < item1.m_P2.X)
                {
                    float yup = item1.m_0.Y + Convert.ToSingle(Math.Sqrt(item1.m_R * item1.m_R - (X - item1.m_0.X) * (X - item1.m_0.X)));
                    float ydown = item1.m_0.Y - Convert.ToSingle(Math.Sqrt(item1.m_R * item1.m_R - (X - item1.m_0.X) * (X - item1.m_0.X)));
                    // Of the two circle heights at X, the arc is the one nearer the corner point.
                    Y = Math2.distance(item1.m_X, new PointF(X, yup)) < Math2.distance(item1.m_X, new PointF(X, ydown)) ?
                        yup : ydown;
                    return;
                }
                if (X >= item1.m_P2.X)
                {
                    if (item2.m_X.X == item1.m_X.X)
                    {
                        Y = item1.m_X.Y;
                        return;
                    }

                    // A straight leg lies on the line joining the two control points, so
                    // interpolating between them gives the leg's Y.
                    Y = item1.m_X.Y + (item2.m_X.Y - item1.m_X.Y) * (X - item1.m_X.X) / (item2.m_X.X - item1.m_X.X);
                    return;
                }
            }
        }
    }
}
