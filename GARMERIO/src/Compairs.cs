/*
 * Comparers that sort AutoCAD points in ascending X or Y, and lines and curves by the X or Y of
 * their start points. The line and curve versions hand their start points to the point comparers.
 * Coordinates are compared exactly, with no tolerance, so 1.0 and 1.0000001 are ordered rather
 * than treated as equal.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    // 点按X从小到大排序
    internal class CompairPoint3dX : Comparer<Point3d>
    {
        public override int Compare(Point3d p1, Point3d p2)
        {
            // If either coordinate is NaN, both tests are false and the points compare as equal.
            if (p1.X > p2.X)
            {
                return 1;
            }
            else if (p1.X < p2.X)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    // 点按Y从小到大排序
    internal class CompairPoint3dY : Comparer<Point3d>
    {
        public override int Compare(Point3d p1, Point3d p2)
        {
            if (p1.Y > p2.Y)
            {
                return 1;
            }
            else if (p1.Y < p2.Y)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    // 直线按起点Y从小到大排序
    internal class CompairLineStartY : Comparer<Line>
    {
        public override int Compare(Line l1, Line l2)
        {
            // A new point comparer is created on every comparison. It holds no state, so the
            // result does not change.
            return new CompairPoint3dY().Compare(l1.StartPoint, l2.StartPoint);
        }
    }

    // 曲线按起点Y从小到大排序
    internal class CompairCurveStartY : Comparer<Curve>
    {
        public override int Compare(Curve c1, Curve c2)
        {
            return new CompairPoint3dY().Compare(c1.StartPoint, c2.StartPoint);
        }
    }

    // 直线按起点X从小到大排序
    internal class CompairLineStartX : Comparer<Line>
    {
        public override int Compare(Line l1, Line l2)
        {
            return new CompairPoint3dX().Compare(l1.StartPoint, l2.StartPoint);
        }
    }
}
