/*
 * Builds a ten-vertex outline around a local origin, mirrors it left to right when isLeft is
 * false, then shifts it to the start point. It adds the result as one polyline on the gz1layer
 * layer of the target block.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System.Collections.Generic;
using CalveFen;
namespace GARMERIO
{
    class FangZhuangLanGan:BaseEntity
    {
        internal double H = 1000;
        internal double W = 200;
        internal double H1 = 200;
        internal double H2 = 100;
        internal double H3 = 700;
        internal double H4 = 100;
        internal double W1 = 400;
        internal double W2 = 100;
        internal double W3 = 200;
        internal double W4 = 100;
        internal bool isLeft = true;
        internal void DrawLM(DatabaseToAcad block, Point3d StartPoint)
        {
            var pt = new List<Point3d>();
            Array2.Resize(ref pt, 10);
            // The list is filled by index from 0 to 9, so the resize before it must leave at least
            // ten entries. With the defaults the points are (-400,0), (0,0), (0,200), (-100,300),
            // (-100,1000), (-300,1000), (-500,200), (-500,0), (-450,-100) and (-400,-100).
            pt[0] = new Point3d(-W1, 0, 0);
            pt[1]= new Point3d(pt[0].X+W1, pt[0].Y, 0);
            pt[2]= new Point3d(pt[1].X, pt[1].Y+H1, 0);
            pt[3] = new Point3d(pt[2].X-W2, pt[2].Y+H2, 0);
            pt[4] = new Point3d(pt[3].X, pt[3].Y+H3, 0);
            pt[5] = new Point3d(pt[4].X-W3, pt[4].Y, 0);
            pt[6] = new Point3d(pt[0].X - W4, pt[5].Y-H3-H2, 0);
            pt[7] = new Point3d(pt[6].X, pt[6].Y - H1, 0);
            // pt[9] is set before pt[8] because pt[8] is placed 50 units left of pt[9].
            pt[9] = new Point3d(pt[0].X, pt[0].Y -H4, 0);
            pt[8] = new Point3d(pt[9].X - 50, pt[9].Y, 0);
            // Negating X here flips the shape about the vertical line through the local origin.
            // This has to happen before the shift, or the flip would be about the drawing origin.
            if (!isLeft)
            {
                for (int i = 0; i < pt.Count; i++)
                {
                    pt[i] = new Point3d(-pt[i].X, pt[i].Y, 0);
                }             
            }
            for (int i = 0; i < pt.Count; i++)
            {
                pt[i] = new Point3d(StartPoint.X + pt[i].X, StartPoint.Y + pt[i].Y, 0);
            }
            block.AddPolyline(pt, CommonLayer.gz1layer);
        }
    }
}
