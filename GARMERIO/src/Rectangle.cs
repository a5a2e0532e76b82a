using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 矩形范围: 左下角和右上角
    /// </summary>
    public class Rectangle
    {
        public Point3d LeftDown;
        public Point3d RightTop;
    }
}
