using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 与比例相关的尺寸: 图纸上的毫米数乘以块的比例
    /// </summary>
    public class DrawStyle
    {
        public DrawStyle(double blockScale)
        {
            BlockScale = blockScale;
        }
        public double BlockScale { get; }
        public double RealTextHeigth => 3 * BlockScale;//字高
        public double DimOffset => 2 * BlockScale;//标注线离开物体的距离
        public double DimFirstLayer => 8 * BlockScale;//第一层标注
        public double DimSecondLayer => 16 * BlockScale;
        public double DimThirdLayer => 24 * BlockScale;
        public double DimForthLayer => 32 * BlockScale;
    }

    /// <summary>
    /// 图元的集合: 各Draw方法把图形加入result, AddToAutoCAD时才写入图中
    /// </summary>
    public partial class DatabaseToAcad
    {
        public DrawStyle style;
        public List<Entity> result = new List<Entity>();
        /// <summary>
        /// 标注合并的精度
        /// </summary>
        private const double dimCombineEPS = 0.0001;

        public DatabaseToAcad(double blockScale)
        {
            style = new DrawStyle(blockScale);
        }

        #region 整体操作
        public void AddToAutoCAD(Transaction trans, BlockTableRecord btr)
        {
            foreach (Entity ent in result)
            {
                btr.AppendEntity(ent);
                trans.AddNewlyCreatedDBObject(ent, true);
            }
        }

        public void Append(DatabaseToAcad other)
        {
            result.AddRange(other.result);
        }

        public void TransformBy(Matrix3d transform)
        {
            foreach (Entity ent in result)
                ent.TransformBy(transform);
        }

        public void MoveBlock(Vector3d vect)
        {
            TransformBy(Matrix3d.Displacement(vect));
        }

        public Entity GetLastEntity()
        {
            return result[result.Count - 1];
        }

        /// <summary>
        /// 按毫米显示以drawScale(1为米, 1000为毫米)绘制的标注
        /// </summary>
        public void DimensionScale(int drawScale)
        {
            foreach (Entity ent in result)
                if (ent is Dimension dim)
                    dim.Dimlfac = 1000.0 / drawScale;
        }

        public void RemoveDimLayer()
        {
            RemoveLayer(CommonLayer.dimlayer);
        }

        public void RemoveLayer(string layer)
        {
            result.RemoveAll(e => e.Layer == layer);
        }
        #endregion

        #region 图元
        public void AddEntity(Entity ent)
        {
            result.Add(ent);
        }

        private void Add(Entity ent, string layer)
        {
            ent.Layer = layer;
            result.Add(ent);
        }

        public void AddLine(Point3d p1, Point3d p2, string layer)
        {
            Add(new Line(p1, p2), layer);
        }

        public void AddLine(Line line, string layer)
        {
            AddCurve(line, layer);
        }

        /// <summary>
        /// 加入曲线的副本, 调用者的曲线不变
        /// </summary>
        public void AddCurve(Curve curve, string layer)
        {
            Add((Curve)curve.Clone(), layer);
        }

        public void AddPolyline(List<Point3d> points, string layer)
        {
            Polyline pl = new Polyline();
            for (int i = 0; i < points.Count; i++)
                pl.AddVertexAt(i, new Point2d(points[i].X, points[i].Y), 0, 0, 0);
            Add(pl, layer);
        }

        /// <summary>
        /// 不给图层的曲线放在标注层
        /// </summary>
        public void AddCurve(Curve curve)
        {
            AddCurve(curve, CommonLayer.dimlayer);
        }

        public void AddPolyline(Polyline pl, string layer)
        {
            AddCurve(pl, layer);
        }

        /// <summary>
        /// 箭头: 尖端在pt, 指向dir
        /// </summary>
        public void AddArrow(Point3d pt, Vector3d dir)
        {
            Point3d tail = pt - dir.GetNormal() * (3 * style.BlockScale);
            Polyline pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(tail.X, tail.Y), 0, style.BlockScale, 0);
            pl.AddVertexAt(1, new Point2d(pt.X, pt.Y), 0, 0, 0);
            Add(pl, CommonLayer.dimlayer);
        }

        public void AddCircle(Point3d center, double r, string layer)
        {
            Add(new Circle(center, Vector3d.ZAxis, r), layer);
        }

        /// <summary>
        /// 圆及其中心线十字, d为直径, 十字按angle旋转
        /// </summary>
        public void AddCircleWithCL(Point3d center, double d, double angle, string layer, bool withCL)
        {
            AddCircle(center, d * 0.5, layer);
            if (!withCL)
                return;
            Vector3d v = Vector3d.XAxis.RotateBy(angle, Vector3d.ZAxis) * (d * 0.5 + style.DimOffset);
            Vector3d u = v.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            AddLine(center - v, center + v, CommonLayer.cenlayer);
            AddLine(center - u, center + u, CommonLayer.cenlayer);
        }

        /// <summary>
        /// 以center为中心的矩形
        /// </summary>
        public void AddCenterSquare(Point3d center, double width, double height, string layer)
        {
            AddPolyline(new List<Point3d> {
                new Point3d(center.X - width * 0.5, center.Y - height * 0.5, 0), new Point3d(center.X + width * 0.5, center.Y - height * 0.5, 0),
                new Point3d(center.X + width * 0.5, center.Y + height * 0.5, 0), new Point3d(center.X - width * 0.5, center.Y + height * 0.5, 0) }, layer);
            ((Polyline)GetLastEntity()).Closed = true;
        }

        public void AddCenterSquare(Point3d center, double width, string layer)
        {
            AddCenterSquare(center, width, width, layer);
        }

        /// <summary>
        /// 有宽度的线
        /// </summary>
        public void AddLineWidth(Point3d p1, Point3d p2, string layer)
        {
            Polyline pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(p1.X, p1.Y), 0, 0.5 * style.BlockScale, 0.5 * style.BlockScale);
            pl.AddVertexAt(1, new Point2d(p2.X, p2.Y), 0, 0.5 * style.BlockScale, 0.5 * style.BlockScale);
            Add(pl, layer);
        }

        /// <summary>
        /// 实心圆点, 直径为d
        /// </summary>
        public void AddDot(Point3d center, double d)
        {
            Polyline pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(center.X - d * 0.25, center.Y), 1, d * 0.5, d * 0.5);
            pl.AddVertexAt(1, new Point2d(center.X + d * 0.25, center.Y), 1, d * 0.5, d * 0.5);
            pl.Closed = true;
            Add(pl, CommonLayer.dimlayer);
        }

        /// <summary>
        /// 折断线: 从p1到p2, 中间一个折
        /// </summary>
        public void AddBreakLineOne(Point3d p1, Point3d p2, double scale)
        {
            Vector3d v = p1.GetVectorTo(p2).GetNormal();
            Vector3d n = v.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            Point3d mid = AcadAssist.Mid(p1, p2);
            AddPolyline(new List<Point3d> { p1, mid - v * scale, mid - v * (0.5 * scale) + n * (1.5 * scale),
                mid + v * (0.5 * scale) - n * (1.5 * scale), mid + v * scale, p2 }, CommonLayer.dimlayer);
        }
        #endregion

        #region 文字
        private DBText NewText(Point3d pt, string text, double height, double angle, TextHorizontalMode hm, TextVerticalMode vm)
        {
            DBText txt = new DBText();
            txt.TextString = text;
            txt.Height = height;
            txt.Rotation = angle;
            txt.WidthFactor = 0.7;
            txt.TextStyleId = CommonSimbel.textStyleId;
            txt.HorizontalMode = hm;
            txt.VerticalMode = vm;
            txt.Position = pt;
            txt.AlignmentPoint = pt;
            return txt;
        }

        /// <summary>
        /// 引出标注: 从pt按象限dir(1右上,2左上,3左下,4右下)斜45度引出len长, 再画水平线, 文字在线上
        /// </summary>
        public void AddTextDim(Point3d pt, string text, int dir, double len)
        {
            int sx = (dir == 1 || dir == 4) ? 1 : -1;
            int sy = (dir == 1 || dir == 2) ? 1 : -1;
            Point3d p1 = pt + new Vector3d(sx, sy, 0) * (len / Math.Sqrt(2));
            double textLen = style.RealTextHeigth * 0.7 * text.Length;
            Point3d p2 = p1 + Vector3d.XAxis * (sx * textLen);
            AddLine(pt, p1, CommonLayer.dimlayer);
            AddLine(p1, p2, CommonLayer.dimlayer);
            Add(NewText(AcadAssist.Mid(p1, p2) + Vector3d.YAxis * (0.5 * style.DimOffset), text, style.RealTextHeigth, 0,
                TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 文字: center为真时以pt为中心, 否则pt为左下角
        /// </summary>
        public void AddText(Point3d pt, string text, double height, double angle, string layer, bool center)
        {
            Add(NewText(pt, text, height, angle, center ? TextHorizontalMode.TextCenter : TextHorizontalMode.TextLeft,
                center ? TextVerticalMode.TextVerticalMid : TextVerticalMode.TextBase), layer);
        }

        public void AddText(Point3d pt, string text, double height, double angle, string layer, TextHorizontalMode hm, TextVerticalMode vm)
        {
            Add(NewText(pt, text, height, angle, hm, vm), layer);
        }

        /// <summary>
        /// 从pt引线到p2, 再沿textAngle(度)画文字下的横线, 文字在线上方; 朝左时文字转正、右对齐
        /// </summary>
        public void AddTextDimAngle(Point3d pt, string text, Point3d p2, double textAngle)
        {
            AddLine(pt, p2, CommonLayer.dimlayer);
            double a = textAngle * Math.PI / 180;
            Vector3d dir = new Vector3d(Math.Cos(a), Math.Sin(a), 0);
            bool left = dir.X < -1e-9;
            Vector3d read = left ? -dir : dir;
            Point3d p3 = p2 + dir * (style.RealTextHeigth * 0.7 * text.Length);
            AddLine(p2, p3, CommonLayer.dimlayer);
            Vector3d up = read.RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * (0.5 * style.DimOffset);
            Add(NewText(p2 + up, text, style.RealTextHeigth, Math.Atan2(read.Y, read.X),
                left ? TextHorizontalMode.TextRight : TextHorizontalMode.TextLeft, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 从pt沿angle(度)引出len长, 再按textAngle(度)写文字
        /// </summary>
        public void AddTextDimAngle(Point3d pt, string text, double angle, double len, double textAngle)
        {
            double a = angle * Math.PI / 180;
            AddTextDimAngle(pt, text, pt + new Vector3d(Math.Cos(a), Math.Sin(a), 0) * len, textAngle);
        }

        /// <summary>
        /// 方向说明: 沿dir的箭头, 文字在箭头线上方
        /// </summary>
        public void AddDirectText(Point3d pt, Vector3d dir, string text)
        {
            Vector3d u = dir.GetNormal();
            Point3d p2 = pt + u * (style.RealTextHeigth * 0.7 * text.Length + 2 * style.DimOffset);
            AddLine(pt, p2, CommonLayer.dimlayer);
            AddArrow(p2, u);
            Add(NewText(AcadAssist.Mid(pt, p2) + u.RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * (0.5 * style.DimOffset), text, style.RealTextHeigth,
                Math.Atan2(u.Y, u.X), TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 平面上的桩号线: 过pt垂直于路线方向dir的短线
        /// </summary>
        public void AddMileStonePlan(Point3d pt, Vector3d dir)
        {
            Vector3d n = dir.GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * style.DimFirstLayer;
            AddLine(pt - n, pt + n, CommonLayer.dimlayer);
        }

        public void AddMileStonePlan(Point3d pt)
        {
            AddMileStonePlan(pt, Vector3d.XAxis);
        }

        public void AddTextDim(Point3d pt, string text, int dir)
        {
            AddTextDim(pt, text, dir, style.DimFirstLayer);
        }

        /// <summary>
        /// 图名: 文字下面一粗一细两条线
        /// </summary>
        public void AddTitle(Point3d pt, string text)
        {
            double h = style.RealTextHeigth * 5.0 / 3.0;
            double halflen = h * text.Length * 0.5;
            Add(NewText(pt + Vector3d.YAxis * (0.3 * h), text, h, 0, TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
            Polyline thick = new Polyline();
            thick.AddVertexAt(0, new Point2d(pt.X - halflen, pt.Y), 0, 0.5 * style.BlockScale, 0.5 * style.BlockScale);
            thick.AddVertexAt(1, new Point2d(pt.X + halflen, pt.Y), 0, 0.5 * style.BlockScale, 0.5 * style.BlockScale);
            Add(thick, CommonLayer.dimlayer);
            AddLine(new Point3d(pt.X - halflen, pt.Y - 0.2 * h, 0), new Point3d(pt.X + halflen, pt.Y - 0.2 * h, 0), CommonLayer.dimlayer);
        }
        #endregion

        #region 尺寸标注
        /// <summary>
        /// 沿angle方向测量p1到p2的尺寸, 尺寸线过dimLinePt; 文字为空时显示测量值
        /// </summary>
        private void AddDim(Point3d p1, Point3d p2, Point3d dimLinePt, double angle, string text)
        {
            RotatedDimension dim = new RotatedDimension(angle, p1, p2, dimLinePt, text, CommonSimbel.dimStyleId);
            dim.Dimscale = style.BlockScale;
            Add(dim, CommonLayer.dimlayer);
        }

        /// <summary>
        /// p1到p2的尺寸, 尺寸线在p1→p2的左侧offset处(负值在右侧)
        /// </summary>
        public void AddDimRotated(Point3d p1, Point3d p2, double offset)
        {
            Vector3d v = p1.GetVectorTo(p2);
            Vector3d n = v.GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            AddDim(p1, p2, p1 + n * offset, Math.Atan2(v.Y, v.X), "");
        }

        /// <summary>
        /// 同AddDimRotated, 尺寸界线倾斜oblique
        /// </summary>
        public void AddDimRotated(Point3d p1, Point3d p2, double offset, double oblique)
        {
            AddDimRotated(p1, p2, offset);
            ((RotatedDimension)GetLastEntity()).Oblique = oblique;
        }

        /// <summary>
        /// 对齐标注, 尺寸线在p1→p2的左侧offset处
        /// </summary>
        public void AddDimAligned(Point3d p1, Point3d p2, double offset)
        {
            AddDimRotated(p1, p2, offset);
        }

        /// <summary>
        /// 沿各点的连续对齐标注, 尺寸线在各段左侧offset处
        /// </summary>
        public void AddDimContinueAlign(List<Point3d> points, double offset)
        {
            for (int i = 1; i < points.Count; i++)
                AddDimAligned(points[i - 1], points[i], offset);
        }

        /// <summary>
        /// start到end方向上的连续标注, positions为各点在该方向上的坐标(水平时即X); 尺寸线在左侧offset处
        /// </summary>
        public void AddDimContinue(Point3d start, Point3d end, List<double> positions, double offset)
        {
            Vector3d dir = start.GetVectorTo(end).GetNormal();
            Vector3d n = dir.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            double s0 = start.GetAsVector().DotProduct(dir);
            for (int i = 1; i < positions.Count; i++)
                AddDim(start + dir * (positions[i - 1] - s0), start + dir * (positions[i] - s0), start + n * offset, Math.Atan2(dir.Y, dir.X), "");
        }

        /// <summary>
        /// 角度标注, 圆弧半径为radius
        /// </summary>
        public void AddDimAngular(Point3d center, Point3d p1, Point3d p2, double radius)
        {
            Vector3d bisector = (center.GetVectorTo(p1).GetNormal() + center.GetVectorTo(p2).GetNormal()).GetNormal();
            Point3AngularDimension dim = new Point3AngularDimension(center, p1, p2, center + bisector * radius, "", CommonSimbel.dimStyleId);
            dim.Dimscale = style.BlockScale;
            Add(dim, CommonLayer.dimlayer);
        }

        public void AddDimAngular(Point3d center, Point3d p1, Point3d p2)
        {
            AddDimAngular(center, p1, p2, center.DistanceTo(p1));
        }

        /// <summary>
        /// 水平连续标注: 从start沿X依次量dists(负值向左), 尺寸线在start上方offset处(负值在下方)
        /// </summary>
        public void AddDimContinueHori(Point3d start, double offset, params double[] dists)
        {
            Point3d from = start;
            foreach (double d in dists)
            {
                Point3d to = from + Vector3d.XAxis * d;
                AddDim(from, to, start + Vector3d.YAxis * offset, 0, "");
                from = to;
            }
        }

        /// <summary>
        /// 竖向连续标注: 从start向上依次量dists, 尺寸线在start左侧offset处(负值在右侧)
        /// </summary>
        public void AddDimContinueVertiDU(Point3d start, double offset, params double[] dists)
        {
            Point3d from = start;
            foreach (double d in dists)
            {
                Point3d to = from + Vector3d.YAxis * d;
                AddDim(from, to, start - Vector3d.XAxis * offset, Math.PI * 0.5, "");
                from = to;
            }
        }

        /// <summary>
        /// 竖向连续标注: 从start向下依次量dists, 尺寸线在start右侧offset处(负值在左侧)
        /// </summary>
        public void AddDimContinueVertiUD(Point3d start, double offset, params double[] dists)
        {
            Point3d from = start;
            foreach (double d in dists)
            {
                Point3d to = from - Vector3d.YAxis * d;
                AddDim(from, to, start + Vector3d.XAxis * offset, Math.PI * 0.5, "");
                from = to;
            }
        }

        /// <summary>
        /// 过各点X的水平标注, 相邻的相等间距合并为 n×s; 尺寸线在pos上方offset处
        /// </summary>
        public void AddDimToPointsHori(Point3d pos, double offset, List<Point3d> points)
        {
            AddDimToPoints(pos, offset, points, Vector3d.XAxis, Vector3d.YAxis);
        }

        /// <summary>
        /// 过各点Y的竖向标注, 相邻的相等间距合并为 n×s; 尺寸线在pos右侧offset处
        /// </summary>
        public void AddDimToPointsVerti(Point3d pos, double offset, List<Point3d> points)
        {
            AddDimToPoints(pos, offset, points, Vector3d.YAxis, Vector3d.XAxis);
        }

        /// <summary>
        /// 沿points(并入extraPoints)的对齐连续标注, 相邻相等间距合并; 显示值乘以lfac; 尺寸线在左侧offset处
        /// </summary>
        public void AddDimAlignedToPointsCombine(List<Point3d> points, double offset, List<Point3d> extraPoints, double lfac)
        {
            List<Point3d> all = new List<Point3d>(points);
            all.AddRange(extraPoints);
            Vector3d dir = points[0].GetVectorTo(points[points.Count - 1]).GetNormal();
            all.Sort((a, b) => points[0].GetVectorTo(a).DotProduct(dir).CompareTo(points[0].GetVectorTo(b).DotProduct(dir)));
            List<double> dists = new List<double>();
            for (int i = 1; i < all.Count; i++)
                dists.Add(all[i - 1].GetVectorTo(all[i]).DotProduct(dir));
            AddDimAlignedToPointsCombine(all[0], all[0] + dir, offset, dists, lfac);
        }

        /// <summary>
        /// 从start向end方向依次量dists的对齐连续标注, 相邻相等间距合并; 显示值乘以lfac; 尺寸线在左侧offset处
        /// </summary>
        public void AddDimAlignedToPointsCombine(Point3d start, Point3d end, double offset, List<double> dists, double lfac)
        {
            Vector3d dir = start.GetVectorTo(end).GetNormal();
            List<Point3d> points = new List<Point3d> { start };
            foreach (double d in dists)
                points.Add(points[points.Count - 1] + dir * d);
            AddDimToPoints(start, offset, points, dir, dir.RotateBy(Math.PI * 0.5, Vector3d.ZAxis), lfac);
        }

        private void AddDimToPoints(Point3d pos, double offset, List<Point3d> points, Vector3d dir, Vector3d side)
        {
            AddDimToPoints(pos, offset, points, dir, side, 1);
        }

        private void AddDimToPoints(Point3d pos, double offset, List<Point3d> points, Vector3d dir, Vector3d side, double lfac)
        {
            if (points.Count == 0) { return; }
            List<int> listSpacingNumber = new List<int>();
            List<double> listSpacingValue = new List<double>();
            for (int i = 1; i < points.Count; i++)//构造间距表
            {
                double s = points[i - 1].GetVectorTo(points[i]).DotProduct(dir);
                if (Math.Abs(s) < dimCombineEPS)
                {
                    continue;//代表线段长度为0不考虑
                }
                if (listSpacingValue.Count != 0 && Math.Abs(s - listSpacingValue[listSpacingValue.Count - 1]) < dimCombineEPS)
                {
                    ++listSpacingNumber[listSpacingNumber.Count - 1];
                }
                else
                {
                    listSpacingNumber.Add(1);
                    listSpacingValue.Add(s);
                }
            }
            // 起点取第一点在标注基线上的投影
            Point3d temp1 = pos + dir * pos.GetVectorTo(points[0]).DotProduct(dir);
            for (int i = 0; i < listSpacingNumber.Count; i++)
            {
                Point3d temp2 = temp1 + dir * (listSpacingValue[i] * listSpacingNumber[i]);
                string text = listSpacingNumber[i] > 1 ? listSpacingNumber[i].ToString() + "×" + Math.Abs(listSpacingValue[i] * lfac).ToString("0.###") : "";
                AddDim(temp1, temp2, pos + side * offset, Math.Atan2(dir.Y, dir.X), text);
                ((Dimension)GetLastEntity()).Dimlfac = lfac;
                temp1 = temp2;
            }
        }
        #endregion
    }
}
