/*
 * Draws a symmetric profile from twelve separate line segments. Two side edges rise from points
 * W/2 either side of the start point, each with a small notch near the top. Two cross lines then
 * join the sides. The size comes from H and W together with fixed offsets of 20, 180 and 220.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
namespace GARMERIO
{
    class PuTongLanGan1:BaseEntity
    {
        internal double H = 1000;
        internal double W = 200;
        internal double H1 = 700;
        internal double H2 = 900;
        internal double H3 = 100;
        internal double H4 = 100;
        internal double W1 = 400;
        internal double W2 = 100;
        internal double W3 = 200;
        internal double W4= 200;
        internal void DrawLM(DatabaseToAcad block, Point3d StartPoint)
        {
            // With W=200, H=1000 and the start at (0,0), the left side runs (-100,0), (-100,780),
            // (-80,800), (-80,820), (-100,820), (-100,1000). The 220 equals the 20+20+180 climbed
            // above pt2, so pt6 ends at exactly StartPoint.Y + H.
            var pt1 = new Point3d(StartPoint.X-W*0.5, StartPoint.Y, 0);
            var pt2 =new Point3d(pt1.X, pt1.Y + H - 220, 0);
            var pt3 =new Point3d(pt2.X + 20, pt2.Y + 20, 0);
            var pt4 =new Point3d(pt3.X, pt3.Y + 20, 0);
            var pt5 =new Point3d(pt4.X - 20, pt4.Y, 0);
            var pt6 =new Point3d(pt5.X, pt5.Y + 180, 0);
            // The right side mirrors the left about the start point's X, with its notch turned
            // inward by subtracting 20 where the left adds it.
            var pt11 =new Point3d(StartPoint.X + W * 0.5, StartPoint.Y, 0);
            var pt10 = new Point3d(pt11.X , pt11.Y + H - 220, 0);
            var pt9 = new Point3d(pt10.X -20, pt10.Y + 20, 0);
            var pt8 = new Point3d(pt9.X, pt9.Y + 20, 0);
            var pt7 = new Point3d(pt8.X +20, pt8.Y , 0);
            var pt12 = new Point3d(pt7.X, pt7.Y + 180, 0);
             

            block.AddLine(pt1, pt2, CommonLayer.gz1layer);
            block.AddLine(pt2, pt3, CommonLayer.gz1layer);
            block.AddLine(pt3, pt4, CommonLayer.gz1layer);
            block.AddLine(pt4, pt5, CommonLayer.gz1layer);
            block.AddLine(pt5, pt6, CommonLayer.gz1layer);
            block.AddLine(pt11, pt10, CommonLayer.gz1layer);
            block.AddLine(pt10, pt9, CommonLayer.gz1layer);
            block.AddLine(pt9, pt8, CommonLayer.gz1layer);
            block.AddLine(pt8, pt7, CommonLayer.gz1layer);
            block.AddLine(pt7, pt12, CommonLayer.gz1layer);
            // Both cross lines are horizontal because each side climbs the same amounts: one joins
            // the notch tops at H - 180 and the other joins the side tops at H.
            block.AddLine(pt5, pt7, CommonLayer.gz1layer);
            block.AddLine(pt6, pt12, CommonLayer.gz1layer);
        }
    }
}
