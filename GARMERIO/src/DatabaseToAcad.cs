/*
 * Builds AutoCAD drawing entities in memory and writes them into a drawing only when asked.
 * DrawStyle turns a block scale into paper sizes: text height, dimension offsets and the four
 * dimension-row distances. DatabaseToAcad collects every line, polyline, text and dimension in its
 * public result list, where each entity gets its layer before it is stored. Later calls such as
 * GetLastEntity, SetOblique and Dimlfac edits work on entities that the draw calls have just
 * appended. Callers then move or scale the whole set, remove layers, and call AddToAutoCAD inside
 * an open transaction, with ExplodeEntity as an optional step after that.
 */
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
        /// <summary>
        /// The scale is fixed at construction, so every size derived from it stays consistent for
        /// the life of the style.
        /// </summary>
        public DrawStyle(double blockScale)
        {
            BlockScale = blockScale;
        }
        /// <summary>
        /// Paper millimetres times this value give model units, so a block scale of 100 makes a 3
        /// mm text 300 units tall.
        /// </summary>
        public double BlockScale { get; }
        /// <summary>
        /// With BlockScale 100 this gives 300; text-width estimates elsewhere multiply it by 0.7
        /// per character, matching the width factor NewText sets.
        /// </summary>
        public double RealTextHeigth => 3 * BlockScale;//字高
        public double DimOffset => 2 * BlockScale;//标注线离开物体的距离
        /// <summary>
        /// The dimension rows sit 8, 16, 24 and 32 paper millimetres from the object; with
        /// BlockScale 50 that is 400, 800, 1200 and 1600 units.
        /// </summary>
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
        /// <summary>
        /// Every draw method reads its sizes from this style, so replacing it only affects entities
        /// added afterwards.
        /// </summary>
        public DrawStyle style;
        /// <summary>
        /// Entities live only in this list until AddToAutoCAD; methods that read the last entry
        /// assume the call just before them appended it.
        /// </summary>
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
        /// <summary>
        /// The transaction and btr must already be open for write. Each entity is registered with
        /// the transaction so it commits with it, and the list keeps its references so
        /// ExplodeEntity can still reach the entities afterwards.
        /// </summary>
        public void AddToAutoCAD(Transaction trans, BlockTableRecord btr)
        {
            foreach (Entity ent in result)
            {
                btr.AppendEntity(ent);
                trans.AddNewlyCreatedDBObject(ent, true);
            }
        }

        /// <summary>
        /// 已加入图中的DotNetEntity分解为普通图形
        /// </summary>
        public void ExplodeEntity(Transaction trans, BlockTableRecord btr)
        {
            // Only works after AddToAutoCAD, since the entities must already be in the database;
            // the IsErased check skips entities that are already erased.
            foreach (Entity ent in result)
                if (ent is Jalrimex.DotNetEntity dnet && !dnet.IsErased)
                    Command.BlockOperator.Explode(dnet, trans, btr);
        }

        public void Append(DatabaseToAcad other)
        {
            // AddRange copies references, not entities, so both objects now share the same
            // entities and a transform applied through one also moves them in the other.
            result.AddRange(other.result);
        }

        public void TransformBy(Matrix3d transform)
        {
            // Entities are changed in place; nothing is copied first.
            foreach (Entity ent in result)
                ent.TransformBy(transform);
        }

        public void MoveBlock(Vector3d vect)
        {
            TransformBy(Matrix3d.Displacement(vect));
        }

        public Entity GetLastEntity()
        {
            // Throws ArgumentOutOfRangeException when result is empty; callers use it straight
            // after an Add to edit the entity they just created.
            return result[result.Count - 1];
        }

        /// <summary>
        /// 按毫米显示以drawScale(1为米, 1000为毫米)绘制的标注
        /// </summary>
        public void DimensionScale(int drawScale)
        {
            // Only Dimension entities change. A drawScale of 1 (drawn in metres) gives Dimlfac
            // 1000, so a measured 2.5 shows as 2500; a drawScale of 1000 gives 1. This overwrites
            // any Dimlfac set earlier, including the one AddDimToPoints sets.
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
            // Removes entities from the list only; the layer match is an exact, case-sensitive
            // string comparison.
            result.RemoveAll(e => e.Layer == layer);
        }
        #endregion

        #region 图元
        public void AddEntity(Entity ent)
        {
            result.Add(ent);
        }

        /// <summary>
        /// Every draw method goes through here, so the layer is always assigned before the entity
        /// enters result.
        /// </summary>
        private void Add(Entity ent, string layer)
        {
            ent.Layer = layer;
            result.Add(ent);
        }

        public void AddLine(Point3d p1, Point3d p2, string layer)
        {
            // A new Line is created, so no copy is needed, unlike the overload that takes an
            // existing curve.
            Add(new Line(p1, p2), layer);
        }

        public void AddLine(Line line, string layer)
        {
            // Goes through AddCurve, so the stored line is a clone.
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
            // Only X and Y are kept, because Polyline is a 2D entity; vertices get no bulge and no
            // width, and the polyline stays open.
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
            // Cloned through AddCurve, so the caller's polyline can still be changed or added
            // elsewhere.
            AddCurve(pl, layer);
        }

        /// <summary>
        /// 箭头: 尖端在pt, 指向dir
        /// </summary>
        public void AddArrow(Point3d pt, Vector3d dir)
        {
            // The head is 3 paper millimetres long and starts BlockScale wide at the tail,
            // narrowing to zero at the tip, so with BlockScale 10 it is 30 long and 10 wide.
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
            // d is a diameter, so it is halved to get the radius.
            AddCircle(center, d * 0.5, layer);
            if (!withCL)
                return;
            // Each centre line reaches DimOffset past the circle: with d 1000 and BlockScale 10,
            // the half-length is 500 + 20 = 520.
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
            // The corners run counter-clockwise from bottom-left; the last entity is then closed,
            // which relies on AddPolyline having just appended this polyline.
            AddPolyline(new List<Point3d> {
                new Point3d(center.X - width * 0.5, center.Y - height * 0.5, 0), new Point3d(center.X + width * 0.5, center.Y - height * 0.5, 0),
                new Point3d(center.X + width * 0.5, center.Y + height * 0.5, 0), new Point3d(center.X - width * 0.5, center.Y + height * 0.5, 0) }, layer);
            ((Polyline)GetLastEntity()).Closed = true;
        }

        public void AddCenterSquare(Point3d center, double width, string layer)
        {
            // Delegates with height equal to width, so the result is a square.
            AddCenterSquare(center, width, width, layer);
        }

        /// <summary>
        /// 有宽度的线
        /// </summary>
        public void AddLineWidth(Point3d p1, Point3d p2, string layer)
        {
            Polyline pl = new Polyline();
            // Both ends share a constant width of half a paper millimetre, which draws a thick
            // line rather than a taper.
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
            // Two half-circle arcs (bulge 1) around a path of radius d/4 with width d/2 fill the
            // disc out to radius d/4 + d/4 = d/2, so the dot's outer diameter is d and it has no
            // hole.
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
            // n is v turned 90° counter-clockwise; the zigzag is symmetric about the midpoint.
            Vector3d v = p1.GetVectorTo(p2).GetNormal();
            Vector3d n = v.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            Point3d mid = AcadAssist.Mid(p1, p2);
            // With scale 10 the line goes straight to 10 before the midpoint, jumps 15 to the left
            // at 5 before it, and 15 to the right at 5 after it, then runs straight again from 10
            // after the midpoint to p2.
            AddPolyline(new List<Point3d> { p1, mid - v * scale, mid - v * (0.5 * scale) + n * (1.5 * scale),
                mid + v * (0.5 * scale) - n * (1.5 * scale), mid + v * scale, p2 }, CommonLayer.dimlayer);
        }

        /// <summary>
        /// 以basePt为一边中点、沿p1→p2方向宽w、向左侧高h的矩形
        /// </summary>
        public void AddRectangleWithDirect(Point3d p1, Point3d p2, Point3d basePt, double w, double h, string layer)
        {
            // Only the direction of p1→p2 is used; the rectangle is placed from basePt.
            Vector3d u = p1.GetVectorTo(p2).GetNormal();
            Vector3d n = u.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            // n is the counter-clockwise normal, so the rectangle rises on the left of p1→p2; a
            // negative h puts it on the right.
            AddPolyline(new List<Point3d> { basePt - u * (w * 0.5), basePt + u * (w * 0.5), basePt + u * (w * 0.5) + n * h, basePt - u * (w * 0.5) + n * h }, layer);
            ((Polyline)GetLastEntity()).Closed = true;
        }

        /// <summary>
        /// 圆角矩形, 角部半径r
        /// </summary>
        public void AddCenterSquareFilter(Point3d center, double width, double height, double r, string layer)
        {
            // A bulge of tan(π/8) is an arc of 90°, since a bulge is the tangent of a quarter of
            // the arc's angle. r must not exceed half the width or height, or the straight edges
            // reverse.
            double x = width * 0.5, y = height * 0.5, b = Math.Tan(Math.PI / 8);
            Polyline pl = new Polyline();
            Point2d[] pts = { new Point2d(-x + r, -y), new Point2d(x - r, -y), new Point2d(x, -y + r), new Point2d(x, y - r),
                new Point2d(x - r, y), new Point2d(-x + r, y), new Point2d(-x, y - r), new Point2d(-x, -y + r) };
            // The vertices alternate between corner-arc starts (odd index) and straight-edge
            // starts (even index); vertex 7 is odd, so the closing segment back to vertex 0 is
            // also a corner arc.
            for (int i = 0; i < pts.Length; i++)
                pl.AddVertexAt(i, new Point2d(center.X + pts[i].X, center.Y + pts[i].Y), i % 2 == 1 ? b : 0, 0, 0);
            pl.Closed = true;
            Add(pl, layer);
        }

        /// <summary>
        /// 平面上的桩: 直径D的圆(或边长D的方桩, 转角angle)及中心线
        /// </summary>
        public void AddPilePlane(Point3d center, double D, double angle, string layer, bool isCircle)
        {
            if (isCircle)
                AddCircle(center, D * 0.5, layer);
            else
            {
                // The square is built axis-aligned, then rotated about its centre after it has
                // been appended, which keeps the centre fixed.
                AddCenterSquare(center, D, D, layer);
                GetLastEntity().TransformBy(Matrix3d.Rotation(angle, Vector3d.ZAxis, center));
            }
            // The cross is rotated by the same angle as the square and overshoots the pile by
            // DimOffset on every side.
            AddCrossLine(center, D + 2 * style.DimOffset, D + 2 * style.DimOffset, angle, CommonLayer.cenlayer);
        }

        /// <summary>
        /// 十字线: 长lx、ly, 转角angle
        /// </summary>
        public void AddCrossLine(Point3d center, double lx, double ly, double angle, string layer)
        {
            // u is the local X axis turned by angle in radians, and v is perpendicular to it.
            Vector3d u = Vector3d.XAxis.RotateBy(angle, Vector3d.ZAxis);
            Vector3d v = u.RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            AddLine(center - u * (lx * 0.5), center + u * (lx * 0.5), layer);
            AddLine(center - v * (ly * 0.5), center + v * (ly * 0.5), layer);
        }

        public void AddCircleWithCL(Point3d center, double d, double angle, string layer)
        {
            AddCircleWithCL(center, d, angle, layer, true);
        }

        /// <summary>
        /// 立柱: 轴线从top到bottom, 宽width, 轴线画中心线
        /// </summary>
        public void AddColumn(Point3d top, Point3d bottom, double width, string layer)
        {
            // u points from top to bottom, and n is half the width across it, so the two edges lie
            // width/2 on either side of the axis.
            Vector3d u = top.GetVectorTo(bottom).GetNormal();
            Vector3d n = u.RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * (width * 0.5);
            AddLine(top + n, bottom + n, layer);
            AddLine(top - n, bottom - n, layer);
            // The centre line extends DimOffset beyond both top and bottom.
            AddLine(top - u * style.DimOffset, bottom + u * style.DimOffset, CommonLayer.cenlayer);
        }

        public void AddEllipse(Point3d center, Vector3d majorAxis, double radiusRatio, string layer)
        {
            Ellipse e = new Ellipse();
            // radiusRatio is the minor axis length over the length of majorAxis; the angle range 0
            // to 2π gives a full ellipse in the XY plane.
            e.Set(center, Vector3d.ZAxis, majorAxis, radiusRatio, 0, Math.PI * 2);
            Add(e, layer);
        }

        /// <summary>
        /// 地面线符号: 短横线下方三条斜短线
        /// </summary>
        public void AddGroundGraph(Point3d pt)
        {
            // The bar is 6 paper millimetres long around pt.
            double s = style.BlockScale;
            AddLine(pt - Vector3d.XAxis * (3 * s), pt + Vector3d.XAxis * (3 * s), CommonLayer.dimlayer);
            // Three short strokes start at −2s, 0 and 2s along the bar and each runs s to the left
            // and s down.
            for (int i = -1; i <= 1; i++)
                AddLine(pt + Vector3d.XAxis * (i * 2 * s), pt + new Vector3d(i * 2 * s - s, -s, 0), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 竖曲线: 桩号mile1到mile2之间的设计高程线, p1、p2为两端在图上的点, 高程与桩号同一比例
        /// </summary>
        public void AddSQXCurve(CalveFen.GeoObject.CircleCurveF curve, double mile1, double mile2, Point3d p1, Point3d p2)
        {
            // k is drawing units per chainage unit, and heights use the same k: with mile1 100,
            // mile2 200 and p1.X 0, p2.X 1000, k is 10, and a rise of 0.5 above the level at mile1
            // puts a point 5 units above p1.
            double k = (p2.X - p1.X) / (mile2 - mile1);
            double level1 = curve.GetCoordY(mile1);
            List<Point3d> pts = new List<Point3d>();
            // 51 evenly spaced samples, both ends included, approximate the curve as a polyline.
            for (int i = 0; i <= 50; i++)
            {
                double m = mile1 + (mile2 - mile1) * i / 50;
                pts.Add(new Point3d(p1.X + (m - mile1) * k, p1.Y + (curve.GetCoordY(m) - level1) * k, 0));
            }
            AddPolyline(pts, CommonLayer.gz1layer);
        }
        #endregion

        #region 文字
        private DBText NewText(Point3d pt, string text, double height, double angle, TextHorizontalMode hm, TextVerticalMode vm)
        {
            DBText txt = new DBText();
            // Position and AlignmentPoint both get pt: AutoCAD places text by Position when it is
            // left/baseline aligned and by AlignmentPoint otherwise, so either mode puts the text
            // at pt.
            txt.TextString = text;
            txt.Height = height;
            txt.Rotation = angle;
            // Width factor 0.7 is the same factor the layout code uses for its text-width
            // estimates of height × 0.7 × character count.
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
            // Quadrants 1 and 4 go right and 1 and 2 go up; for example dir 3 gives sx −1 and sy
            // −1, down-left. Any other number also takes the left and down branches.
            int sx = (dir == 1 || dir == 4) ? 1 : -1;
            int sy = (dir == 1 || dir == 2) ? 1 : -1;
            // Each axis gets len/√2, so the slanted leader is len long.
            Point3d p1 = pt + new Vector3d(sx, sy, 0) * (len / Math.Sqrt(2));
            // The shelf length is an estimate of the text width from the character count, not a
            // measured extent.
            double textLen = style.RealTextHeigth * 0.7 * text.Length;
            Point3d p2 = p1 + Vector3d.XAxis * (sx * textLen);
            AddLine(pt, p1, CommonLayer.dimlayer);
            AddLine(p1, p2, CommonLayer.dimlayer);
            // The text is centred on the horizontal shelf and lifted half a DimOffset above it.
            Add(NewText(AcadAssist.Mid(p1, p2) + Vector3d.YAxis * (0.5 * style.DimOffset), text, style.RealTextHeigth, 0,
                TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 文字: center为真时以pt为中心, 否则pt为左下角
        /// </summary>
        public void AddText(Point3d pt, string text, double height, double angle, string layer, bool center)
        {
            // The base or middle point is chosen to match the alignment, so pt is either the
            // baseline start or the exact centre.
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
            // The small tolerance keeps a straight-up or straight-down angle from counting as
            // leftward through rounding.
            bool left = dir.X < -1e-9;
            // A leftward direction is flipped so the text is never upside down: textAngle 180
            // gives dir (−1,0), read (1,0) and rotation 0.
            Vector3d read = left ? -dir : dir;
            Point3d p3 = p2 + dir * (style.RealTextHeigth * 0.7 * text.Length);
            AddLine(p2, p3, CommonLayer.dimlayer);
            Vector3d up = read.RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * (0.5 * style.DimOffset);
            // When flipped, the text is right-aligned at p2, so it runs back from p2 along the
            // shelf, which extends leftward to p3; up is the left normal of read, so the text
            // stays above the shelf.
            Add(NewText(p2 + up, text, style.RealTextHeigth, Math.Atan2(read.Y, read.X),
                left ? TextHorizontalMode.TextRight : TextHorizontalMode.TextLeft, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 从pt沿angle(度)引出len长, 再按textAngle(度)写文字
        /// </summary>
        public void AddTextDimAngle(Point3d pt, string text, double angle, double len, double textAngle)
        {
            double a = angle * Math.PI / 180;
            // Degrees are turned into radians here, and the tail of the leader is computed before
            // handing off to the overload that takes points.
            AddTextDimAngle(pt, text, pt + new Vector3d(Math.Cos(a), Math.Sin(a), 0) * len, textAngle);
        }

        /// <summary>
        /// 方向说明: 沿dir的箭头, 文字在箭头线上方
        /// </summary>
        public void AddDirectText(Point3d pt, Vector3d dir, string text)
        {
            Vector3d u = dir.GetNormal();
            // The shaft is the estimated text width plus 2 DimOffset long, leaving room on both
            // sides of the text.
            Point3d p2 = pt + u * (style.RealTextHeigth * 0.7 * text.Length + 2 * style.DimOffset);
            AddLine(pt, p2, CommonLayer.dimlayer);
            AddArrow(p2, u);
            // The text follows the arrow's direction and sits on its left side; an arrow pointing
            // left therefore gets upside-down text.
            Add(NewText(AcadAssist.Mid(pt, p2) + u.RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * (0.5 * style.DimOffset), text, style.RealTextHeigth,
                Math.Atan2(u.Y, u.X), TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 平面上的桩号线: 过pt垂直于路线方向dir的短线
        /// </summary>
        public void AddMileStonePlan(Point3d pt, Vector3d dir)
        {
            // The tick is DimFirstLayer long on each side of pt, 2 × DimFirstLayer in all, and
            // perpendicular to dir.
            Vector3d n = dir.GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis) * style.DimFirstLayer;
            AddLine(pt - n, pt + n, CommonLayer.dimlayer);
        }

        public void AddMileStonePlan(Point3d pt)
        {
            AddMileStonePlan(pt, Vector3d.XAxis);
        }


        public void AddText(Point3d pt, string text, bool center)
        {
            // These overloads fill in the style text height, zero rotation and, here, the
            // dimension layer.
            AddText(pt, text, style.RealTextHeigth, 0, CommonLayer.dimlayer, center);
        }

        public void AddText(Point3d pt, string text, string layer, bool center)
        {
            AddText(pt, text, style.RealTextHeigth, 0, layer, center);
        }

        public void AddText(Point3d pt, string text, double height, string layer, bool center)
        {
            AddText(pt, text, height, 0, layer, center);
        }

        public void AddTextDim(Point3d pt, string text)
        {
            // Defaults to the up-right quadrant and, through the next overload, a leader
            // DimFirstLayer long.
            AddTextDim(pt, text, 1);
        }

        /// <summary>
        /// 标高符号: 尖端在pt的倒三角, 上方横线上写文字; toLeft为真时横线向左
        /// </summary>
        public void AddLevel(Point3d pt, string text, bool toLeft)
        {
            // All sizes scale with text height s: the triangle is s tall with a 2s base and its
            // apex at pt.
            double s = style.RealTextHeigth;
            int dir = toLeft ? -1 : 1;
            Point3d top = pt + Vector3d.YAxis * s;
            AddPolyline(new List<Point3d> { pt, top - Vector3d.XAxis * s, top + Vector3d.XAxis * s }, CommonLayer.dimlayer);
            ((Polyline)GetLastEntity()).Closed = true;
            // The shelf is the estimated text width plus one extra text height, drawn from the
            // triangle's top to the left or right.
            double len = s * 0.7 * text.Length + s;
            AddLine(top, top + Vector3d.XAxis * (dir * len), CommonLayer.dimlayer);
            Add(NewText(top + Vector3d.XAxis * (dir * len * 0.5) + Vector3d.YAxis * (0.5 * style.DimOffset), text, s, 0,
                TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        public void AddLevel(Point3d pt, string text)
        {
            AddLevel(pt, text, false);
        }

        public void AddLevel(Point3d pt, double level)
        {
            // Always three decimals, so 12.5 prints as 12.500; the decimal separator follows the
            // current culture.
            AddLevel(pt, level.ToString("0.000"), false);
        }

        /// <summary>
        /// 桩号线: p1到p2的线, 文字沿线写在p2端
        /// </summary>
        public void AddMileStone(Point3d p1, Point3d p2, string text)
        {
            AddLine(p1, p2, CommonLayer.dimlayer);
            // The text starts DimOffset past p2 and is rotated to the line's direction, vertically
            // centred on it.
            Vector3d u = p1.GetVectorTo(p2).GetNormal();
            Add(NewText(p2 + u * style.DimOffset, text, style.RealTextHeigth, Math.Atan2(u.Y, u.X), TextHorizontalMode.TextLeft, TextVerticalMode.TextVerticalMid), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 坡度: 向左的箭头, 上方写坡度文字
        /// </summary>
        public void AddSlopToLeft(Point3d pt, string text, int dir)
        {
            // The arrow shaft is the estimated text width plus 2 DimOffset, drawn leftward from pt
            // with the head at its left end.
            double len = style.RealTextHeigth * 0.7 * text.Length + 2 * style.DimOffset;
            AddLine(pt, pt - Vector3d.XAxis * len, CommonLayer.dimlayer);
            AddArrow(pt - Vector3d.XAxis * len, -Vector3d.XAxis);
            Add(NewText(pt - Vector3d.XAxis * (len * 0.5) + Vector3d.YAxis * (0.5 * style.DimOffset), text, style.RealTextHeigth, 0,
                TextHorizontalMode.TextCenter, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 桩的说明: 根数、直径和名称, 写在桩底下方
        /// </summary>
        public void AddDimPileText(double D, string name, Point3d start, List<double> dists, double drawL)
        {
            // The text top sits DimFirstLayer below the point drawL under start.
            Point3d pt = start - Vector3d.YAxis * (drawL + style.DimFirstLayer);
            // The number printed is one more than the entries in dists; %%c is AutoCAD's diameter
            // sign, so D 1.2, name "m" and three dists give "4-%%c1.2m".
            Add(NewText(pt, string.Format("{0}-%%c{1}{2}", dists.Count + 1, D, name), style.RealTextHeigth, 0,
                TextHorizontalMode.TextLeft, TextVerticalMode.TextTop), CommonLayer.dimlayer);
        }

        /// <summary>
        /// 分层说明: 从pt向上的引线, 按heights逐层在横线上写文字
        /// </summary>
        public void AddFlagText(Point3d pt, double[] heights, string[] texts)
        {
            // heights must have at least as many entries as texts; only the first texts.Length
            // heights are summed to set the top of the leader.
            double y = 0;
            for (int i = 0; i < texts.Length; i++)
                y += heights[i];
            Point3d top = pt + Vector3d.YAxis * y;
            // The vertical leader starts DimFirstLayer below pt and ends at the summed height
            // above it.
            AddLine(pt - Vector3d.YAxis * style.DimFirstLayer, top, CommonLayer.dimlayer);
            for (int i = 0; i < texts.Length; i++)
            {
                // Each row steps 1.5 text heights further down from the leader's bottom, and each
                // underline is as long as that row's estimated text width.
                Point3d p = pt - Vector3d.YAxis * (style.DimFirstLayer + i * style.RealTextHeigth * 1.5);
                double len = style.RealTextHeigth * 0.7 * texts[i].Length;
                AddLine(p, p + Vector3d.XAxis * len, CommonLayer.dimlayer);
                Add(NewText(p + Vector3d.YAxis * (0.3 * style.DimOffset), texts[i], style.RealTextHeigth, 0, TextHorizontalMode.TextLeft, TextVerticalMode.TextBottom), CommonLayer.dimlayer);
            }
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
            // The title is 5/3 of the normal text height, so with BlockScale 30 it is 150 tall.
            double h = style.RealTextHeigth * 5.0 / 3.0;
            // The underline length assumes each character is a full height wide, unlike the 0.7
            // factor used elsewhere.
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
            // Every dimension uses the shared dimension style; setting Dimscale to BlockScale
            // scales that style's arrows, text and gaps with the block.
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
            // n is the counter-clockwise normal of p1→p2, so a positive offset puts the dimension
            // line on the left.
            Vector3d n = v.GetNormal().RotateBy(Math.PI * 0.5, Vector3d.ZAxis);
            // The rotation equals the direction of p1→p2, so the dimension measures the true
            // distance between the points.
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
            // AddDimRotated already rotates to the p1→p2 direction, which gives the same result as
            // an aligned dimension.
            AddDimRotated(p1, p2, offset);
        }

        /// <summary>
        /// 沿各点的连续对齐标注, 尺寸线在各段左侧offset处
        /// </summary>
        public void AddDimContinueAlign(List<Point3d> points, double offset)
        {
            // With fewer than two points nothing is drawn; each segment is dimensioned on its own
            // left side.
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
            // s0 is where start lies along dir, so each position becomes a point along the line:
            // for a horizontal line from (100,0), positions 100, 150 and 300 give dimensions of 50
            // and 150.
            double s0 = start.GetAsVector().DotProduct(dir);
            for (int i = 1; i < positions.Count; i++)
                AddDim(start + dir * (positions[i - 1] - s0), start + dir * (positions[i] - s0), start + n * offset, Math.Atan2(dir.Y, dir.X), "");
        }


        public void AddDimAligned(Point3d p1, Point3d p2, double offset, double oblique)
        {
            AddDimRotated(p1, p2, offset, oblique);
        }

        public void AddDimAligned(Point3d p1, Point3d p2, double offset, double oblique, string text)
        {
            // Goes through the overload that sets the text last, so it replaces the empty text
            // AddDim gave.
            AddDimRotated(p1, p2, offset, oblique, text);
        }

        public void AddDimRotated(Point3d p1, Point3d p2, double offset, double oblique, string text)
        {
            AddDimRotated(p1, p2, offset, oblique);
            ((Dimension)GetLastEntity()).DimensionText = text ?? "";
        }

        /// <summary>
        /// 水平尺寸, 尺寸线在p1上方offset处
        /// </summary>
        public void AddDimRotatedHori(Point3d p1, Point3d p2, double offset, double oblique, string text)
        {
            // Angle 0 measures only the X difference, whatever the Y difference between p1 and p2.
            AddDim(p1, p2, p1 + Vector3d.YAxis * offset, 0, text ?? "");
            ((RotatedDimension)GetLastEntity()).Oblique = oblique;
        }

        /// <summary>
        /// 竖向尺寸, 尺寸线在p1右侧offset处
        /// </summary>
        public void AddDimRotatedVerti(Point3d p1, Point3d p2, double offset, double oblique, string text)
        {
            // Angle π/2 measures only the Y difference between the points.
            AddDim(p1, p2, p1 + Vector3d.XAxis * offset, Math.PI * 0.5, text ?? "");
            ((RotatedDimension)GetLastEntity()).Oblique = oblique;
        }

        public void AddDimRotatedVerti(Point3d p1, Point3d p2, double offset, double oblique)
        {
            AddDimRotatedVerti(p1, p2, offset, oblique, "");
        }

        /// <summary>
        /// p1到p2的尺寸, 尺寸线过p3, 尺寸界线倾斜oblique, 文字为空时显示测量值; p4为文字处的引线点
        /// </summary>
        public void AddDimension(Point3d p1, Point3d p2, Point3d p3, Point3d p4, string text, double oblique, string layer)
        {
            Vector3d v = p1.GetVectorTo(p2);
            // AddDim puts the dimension on the dimension layer; the Layer assignment that follows
            // moves it to the caller's layer.
            AddDim(p1, p2, p3, Math.Atan2(v.Y, v.X), text);
            ((RotatedDimension)GetLastEntity()).Oblique = oblique;
            GetLastEntity().Layer = layer;
            // The extra line from the dimension-line point p3 to p4 is drawn on the same layer as
            // the dimension.
            AddLine(p3, p4, layer);
        }

        /// <summary>
        /// 直径标注: 沿angle方向过圆心
        /// </summary>
        public void AddDimCircle(Point3d center, double D, double angle)
        {
            Vector3d u = Vector3d.XAxis.RotateBy(angle, Vector3d.ZAxis) * (D * 0.5);
            // The points lie on both sides of the centre along angle, so the dimension measures D;
            // <> stands for the measured value, so D 800 shows as the diameter sign followed by
            // 800.
            AddDim(center - u, center + u, center, angle, "%%c<>");
        }

        public void AddDimContinueHori(Point3d start, double offset, List<double> dists)
        {
            AddDimContinueHori(start, offset, dists.ToArray());
        }

        /// <summary>
        /// 同AddDimContinueHori, 尺寸界线倾斜oblique
        /// </summary>
        public void AddDimContinueHori(Point3d start, double offset, List<double> dists, double oblique)
        {
            // The count before the call marks where the new dimensions start, so SetOblique
            // changes only those and leaves earlier entities alone.
            int first = result.Count;
            AddDimContinueHori(start, offset, dists.ToArray());
            SetOblique(first, oblique);
        }

        public void AddDimContinueVertiDU(Point3d start, double offset, List<double> dists, double oblique)
        {
            int first = result.Count;
            AddDimContinueVertiDU(start, offset, dists.ToArray());
            SetOblique(first, oblique);
        }

        private void SetOblique(int first, double oblique)
        {
            // Every entity from first to the end is cast to RotatedDimension, so nothing else may
            // be added between the count and this call.
            for (int i = first; i < result.Count; i++)
                ((RotatedDimension)result[i]).Oblique = oblique;
        }

        public void AddDimToPointsVerti(Point3d pos, double offset, params Point3d[] points)
        {
            AddDimToPointsVerti(pos, offset, new List<Point3d>(points));
        }

        /// <summary>
        /// 角度标注, 圆弧半径为radius
        /// </summary>
        public void AddDimAngular(Point3d center, Point3d p1, Point3d p2, double radius)
        {
            // The sum of the two unit vectors points halfway between the rays, and the arc is
            // placed radius along it.
            Vector3d bisector = (center.GetVectorTo(p1).GetNormal() + center.GetVectorTo(p2).GetNormal()).GetNormal();
            Point3AngularDimension dim = new Point3AngularDimension(center, p1, p2, center + bisector * radius, "", CommonSimbel.dimStyleId);
            dim.Dimscale = style.BlockScale;
            Add(dim, CommonLayer.dimlayer);
        }

        public void AddDimAngular(Point3d center, Point3d p1, Point3d p2)
        {
            // The arc radius defaults to the distance from center to p1.
            AddDimAngular(center, p1, p2, center.DistanceTo(p1));
        }

        /// <summary>
        /// 水平连续标注: 从start沿X依次量dists(负值向左), 尺寸线在start上方offset处(负值在下方)
        /// </summary>
        public void AddDimContinueHori(Point3d start, double offset, params double[] dists)
        {
            // Angle 0 keeps every dimension horizontal; the dimension line passes through start
            // lifted by offset.
            AddDimChain(start, Vector3d.XAxis, start + Vector3d.YAxis * offset, 0, dists);
        }

        /// <summary>
        /// 竖向连续标注: 从start向上依次量dists, 尺寸线在start左侧offset处(负值在右侧)
        /// </summary>
        public void AddDimContinueVertiDU(Point3d start, double offset, params double[] dists)
        {
            AddDimChain(start, Vector3d.YAxis, start - Vector3d.XAxis * offset, Math.PI * 0.5, dists);
        }

        /// <summary>
        /// 竖向连续标注: 从start向下依次量dists, 尺寸线在start右侧offset处(负值在左侧)
        /// </summary>
        public void AddDimContinueVertiUD(Point3d start, double offset, params double[] dists)
        {
            // The chain steps downward while the dimension line sits offset to the right of start.
            AddDimChain(start, -Vector3d.YAxis, start + Vector3d.XAxis * offset, Math.PI * 0.5, dists);
        }

        /// <summary>
        /// 从start沿step依次量dists的连续标注, 尺寸线过dimLinePt
        /// </summary>
        private void AddDimChain(Point3d start, Vector3d step, Point3d dimLinePt, double angle, double[] dists)
        {
            // Each dimension starts where the previous one ended: from (0,0) with dists 100 and
            // 200, they span 0→100 and 100→300. A zero entry still adds a zero-length dimension,
            // and an empty dists adds nothing.
            Point3d from = start;
            foreach (double d in dists)
            {
                Point3d to = from + step * d;
                AddDim(from, to, dimLinePt, angle, "");
                from = to;
            }
        }

        /// <summary>
        /// 过各点X的水平标注, 相邻的相等间距合并为 n×s; 尺寸线在pos上方offset处
        /// </summary>
        public void AddDimToPointsHori(Point3d pos, double offset, List<Point3d> points)
        {
            // Only the X spacing along the points counts; the dimension line passes through pos +
            // Y × offset.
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
            // The extra points are merged into one list; dir runs from the first to the last of
            // the original points, so points must not be empty.
            List<Point3d> all = new List<Point3d>(points);
            all.AddRange(extraPoints);
            Vector3d dir = points[0].GetVectorTo(points[points.Count - 1]).GetNormal();
            // Points are sorted by how far along dir they lie from points[0], so extra points fall
            // into place between the originals.
            all.Sort((a, b) => points[0].GetVectorTo(a).DotProduct(dir).CompareTo(points[0].GetVectorTo(b).DotProduct(dir)));
            List<double> dists = new List<double>();
            for (int i = 1; i < all.Count; i++)
                dists.Add(all[i - 1].GetVectorTo(all[i]).DotProduct(dir));
            // all[0] + dir is only used to carry the direction into the next overload.
            AddDimAlignedToPointsCombine(all[0], all[0] + dir, offset, dists, lfac);
        }

        /// <summary>
        /// 从start向end方向依次量dists的对齐连续标注, 相邻相等间距合并; 显示值乘以lfac; 尺寸线在左侧offset处
        /// </summary>
        public void AddDimAlignedToPointsCombine(Point3d start, Point3d end, double offset, List<double> dists, double lfac)
        {
            Vector3d dir = start.GetVectorTo(end).GetNormal();
            List<Point3d> points = new List<Point3d> { start };
            // Each point is the previous one moved d along dir, so dists are relative steps, not
            // positions.
            foreach (double d in dists)
                points.Add(points[points.Count - 1] + dir * d);
            // The side is the counter-clockwise normal of dir, so the dimension line lies to the
            // left, and lfac is passed on.
            AddDimToPoints(start, offset, points, dir, dir.RotateBy(Math.PI * 0.5, Vector3d.ZAxis), lfac);
        }

        private void AddDimToPoints(Point3d pos, double offset, List<Point3d> points, Vector3d dir, Vector3d side)
        {
            // Factor 1 keeps displayed values equal to the measured lengths.
            AddDimToPoints(pos, offset, points, dir, side, 1);
        }

        private void AddDimToPoints(Point3d pos, double offset, List<Point3d> points, Vector3d dir, Vector3d side, double lfac)
        {
            // An empty list returns at once, because points[0] is read below; a single point
            // builds no spacings and adds nothing.
            if (points.Count == 0) { return; }
            List<int> listSpacingNumber = new List<int>();
            List<double> listSpacingValue = new List<double>();
            for (int i = 1; i < points.Count; i++)//构造间距表
            {
                // Only the component along dir counts, so points can sit off the line and spacings
                // keep their sign.
                double s = points[i - 1].GetVectorTo(points[i]).DotProduct(dir);
                if (Math.Abs(s) < dimCombineEPS)
                {
                    continue;//代表线段长度为0不考虑
                }
                // A spacing joins the current run when it equals the run's value within
                // dimCombineEPS; points along X at 0, 2, 4, 6 and 9.5 give runs (3 × 2) and (1 ×
                // 3.5).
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
                // One dimension covers a whole run, value × count long; in the example the first
                // spans 6 and the second 3.5.
                Point3d temp2 = temp1 + dir * (listSpacingValue[i] * listSpacingNumber[i]);
                // Merged runs get the text "3×2", with the spacing multiplied by lfac and shown
                // with up to three decimals; single spacings get empty text and show the measured
                // value.
                string text = listSpacingNumber[i] > 1 ? listSpacingNumber[i].ToString() + "×" + Math.Abs(listSpacingValue[i] * lfac).ToString("0.###") : "";
                AddDim(temp1, temp2, pos + side * offset, Math.Atan2(dir.Y, dir.X), text);
                ((Dimension)GetLastEntity()).Dimlfac = lfac;
                temp1 = temp2;
            }
        }
        #endregion
    }
}
