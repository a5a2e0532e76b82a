/*
 * Drawing helpers for DatabaseToAcad: a rotated rectangle, a section-cut symbol, and continuous or
 * along-curve dimensions. Each one builds its points and passes them to a simpler Add method,
 * sizing the symbols from style.DimOffset and style.RealTextHeigth.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 连续梁立面、平面用到的图元与标注
    /// </summary>
    public partial class DatabaseToAcad
    {
        /// <summary>
        /// 以center为中心、转角angle(弧度)的矩形
        /// </summary>
        public void AddCenterSquare(Point3d center, double width, double height, double angle, string layer)
        {
            AddCenterSquare(center, width, height, layer);
            // The rectangle is drawn unrotated, and then whatever GetLastEntity returns is rotated
            // about center. This relies on the rectangle being the last entity added.
            GetLastEntity().TransformBy(Matrix3d.Rotation(angle, Vector3d.ZAxis, center));
        }

        /// <summary>
        /// 剖切符号: pt处的粗短竖线, 向右(isRight)或向左的短线, 旁边写剖面编号
        /// </summary>
        public void AddSectionLine(Point3d pt, bool isRight, string name)
        {
            // The tick runs 2 × DimOffset to the right or left. The bar spans ±DimOffset
            // vertically, and the text sits at 1.5 × h, which is 3 × DimOffset from pt.
            Vector3d h = Vector3d.XAxis * ((isRight ? 1 : -1) * 2 * style.DimOffset);
            AddLineWidth(pt - Vector3d.YAxis * style.DimOffset, pt + Vector3d.YAxis * style.DimOffset, CommonLayer.dimlayer);
            AddLine(pt, pt + h, CommonLayer.dimlayer);
            Add(NewText(pt + h * 1.5, name, style.RealTextHeigth, 0, TextHorizontalMode.TextCenter, TextVerticalMode.TextVerticalMid), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 沿dir方向从start依次量dists的连续标注, 尺寸线在左侧offset处
        /// </summary>
        public void AddDimContinue(Point3d start, Vector3d dir, double[] dists, double offset)
        {
            // Lengths become cumulative positions, so dists {3, 4} becomes {0, 3, 7}. start + dir
            // supplies only the direction.
            List<double> positions = new List<double> { 0 };
            foreach (double d in dists)
                positions.Add(positions[positions.Count - 1] + d);
            AddDimContinue(start, start + dir, positions, offset);
        }

        /// <summary>
        /// 曲线上p1到p2的标注, 尺寸线在p1→p2左侧offset处; 曲线不是直线时标注沿曲线的长度
        /// </summary>
        public void AddDimCurve(Curve curve, Point3d p1, Point3d p2, double offset)
        {
            Vector3d v = p1.GetVectorTo(p2);
            // n is v turned 90° counter-clockwise, which puts a positive offset to the left of
            // p1→p2 and a negative offset to the right.
            Vector3d n = v.GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            // For a straight curve an empty text is passed. Otherwise the text is the arc length
            // between the two points, with no decimals.
            string text = AcadAssist.IsCurveLine(curve) ? "" : Math.Abs(curve.GetDistAtPoint(p2) - curve.GetDistAtPoint(p1)).ToString("F0");
            AddDim(p1, p2, p1 + n * offset, Math.Atan2(v.Y, v.X), text);
        }

        /// <summary>
        /// 从曲线上的start起沿曲线依次量dists的连续标注
        /// </summary>
        public void AddDimCurve(Curve curve, Point3d start, double offset, List<double> dists)
        {
            // Distances are measured along the curve from start's own distance. With s = 10 and
            // dists {5, 5}, the segments run 10–15 and 15–20.
            double s = curve.GetDistAtPoint(start);
            foreach (double d in dists)
            {
                AddDimCurve(curve, curve.GetPointAtDist(s), curve.GetPointAtDist(s + d), offset);
                s += d;
            }
        }
    }
}
