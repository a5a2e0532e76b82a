/*
 * Holds a polyline's vertices and bulges as parallel lists that can be copied and turned back into
 * a new Polyline. bulges[i] belongs to the segment that starts at vertices[i].
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 多段线的顶点和凸度副本, 可脱离图形保存、复制, 再转回多段线
    /// </summary>
    class TxPolyline
    {
        internal List<Point2d> vertices = new List<Point2d>();
        internal List<double> bulges = new List<double>();

        public object Clone()
        {
            TxPolyline copy = new TxPolyline();
            copy.vertices.AddRange(vertices);
            copy.bulges.AddRange(bulges);
            return copy;
        }

        internal Polyline ConvertToPolyline()
        {
            Polyline pl = new Polyline();
            for (int i = 0; i < vertices.Count; i++)
                pl.AddVertexAt(i, vertices[i], bulges[i], 0, 0);
            return pl;
        }
    }
}
