/*
 * Presents the control points of a CircleCurveF as polyline vertices in the XY plane. Moving a
 * vertex re-initializes the interior control points from their neighbours, and Clone rebuilds a
 * new curve point by point.
 */
using System.Drawing;
using Autodesk.AutoCAD.Geometry;

namespace CalveFen.GeoObject
{
    /// <summary>
    /// 钢束把控制点曲线当多段线用: 控制点为顶点
    /// </summary>
    public partial class CircleCurveF
    {
        public int NumberOfVertices { get { return controlPoint.Count; } }
        public Point3d StartPoint { get { return GetPoint3dAt(0); } }
        public Point3d EndPoint { get { return GetPoint3dAt(controlPoint.Count - 1); } }

        public Point3d GetPoint3dAt(int index)
        {
            return new Point3d(controlPoint[index].m_X.X, controlPoint[index].m_X.Y, 0);
        }

        /// <summary>
        /// 移动控制点, 重算内部控制点的切点
        /// </summary>
        public void SetPointAt(int index, Point2d pt)
        {
            controlPoint[index].m_X = new PointF((float)pt.X, (float)pt.Y);
            // Every interior point is re-initialized, not just the moved point's neighbours. With
            // fewer than three points the loop does not run, and the two end points are never
            // re-initialized.
            for (int i = 1; i < controlPoint.Count - 1; i++)
                controlPoint[i].Initialize(controlPoint[i - 1].m_X, controlPoint[i + 1].m_X);
        }

        public object Clone()
        {
            CircleCurveF copy = new CircleCurveF();
            foreach (CircleCurveItem item in controlPoint)
                copy.AddControlPoint(item.m_X.X, item.m_X.Y, item.m_R);
            return copy;
        }
    }
}
