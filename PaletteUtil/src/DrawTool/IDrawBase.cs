using System.Drawing;

using PaletteUtil;

using CalveFen.GeoObject;

namespace DrawTool
{
    public enum Dir4
    {
        Up,
        Down,
        Left,
        Right

    };
    /// <summary>
    /// Font and Rear are front and rear along a line's direction.
    /// </summary>
    public enum DirH
    {
        Font,
        Rear,
        Center
    }
    public enum DirV
    {
        Upside,
        Downside,
        Center
    }
    /// <summary>
    /// 这个接口的类主要用于绘图并能改对象的坐标系为局部坐标系统的绘图工具类。
    /// 一般初始工作是指定(InitTools）绘图句柄、局部坐标系统、和计算时的精度。
    /// 这个绘图类主要用于各种绘图工作，需要一定的坐标变换，是各种绘图工作的基础类。例如.画梁的尺寸时，要求在需要的地方既能远离梁的主体，又能平行于梁轴，画起来比较麻烦：首先要求得一局部坐标系，然后才能画。
    /// 有时可以画梁的截面时，由于截面实际上垂直于梁，但我们想让它沿二维图形的长的方向排列便于查看时，也用到这个方法。
    /// </summary>
    public interface IDrawBase
    {
        /// <summary>
        /// 画一个点
        /// </summary>
        /// <param name="point">点的坐标</param>
        void AddPoint(PointF point);

        /// <summary>
        /// 画线段
        /// </summary>
        /// <param name="start">起始点</param>
        /// <param name="end">终点</param>
        void AddLine(PointF start, PointF end);
        /// <summary>
        /// 尺寸单元
        /// </summary>
        /// <param name="pt1">尺寸始末点</param>
        void AddDim(PointF pt1, PointF pt2, PointF defpt, string text);
        /// <summary>
        /// 添加文字文本。
        /// </summary>
        void AddText(string txt, PointF point, float heigth);
        /// <summary>
        /// 添加样条曲线。
        /// </summary>
        void AddSpline(PointF[] points, PointF starttan, PointF endtan);
        /// <summary>
        /// 添加多段线2D
        /// </summary>
        void AddPolyline(Polyline2D polyline);
        /// <summary>
        /// The arc passes through the three points, with pt2 lying between pt1 and pt3.
        /// </summary>
        void AddArc(PointF pt1, PointF pt2, PointF pt3);
        void AddCircle(PointF o, float r);
    }
}
