/*
 * Lays out drawing blocks, each held by a DotNetEntity, on one sheet measured in paper millimetres
 * times dimScale, with the sheet's top-left corner at paperPoint. The layout methods measure each
 * block by drawing it at the origin (GetExtents) and set only Position as if the sheet were at the
 * origin. They therefore belong before MovePaperToPoint shifts the sheet. AddToCAD then appends
 * the entities, and GetNextFramePointDown gives the corner of the next sheet.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Jalrimex;

namespace GARMERIO
{
    /// <summary>
    /// 一张图纸上的图块布置: 图纸左上角为原点, 420x297的A3图框(左侧装订边30, 其余10, 下部图签15),
    /// 尺寸按图纸毫米乘以比例
    /// </summary>
    class PaperLayout
    {
        internal List<DotNetEntity> blocks = new List<DotNetEntity>();
        private readonly double dimScale;
        /// <summary>
        /// The sheet's top-left corner in drawing units. It starts at the origin and changes only
        /// in MovePaperToPoint.
        /// </summary>
        private Point3d paperPoint = Point3d.Origin;

        /// <summary>
        /// 图纸下部留空(图纸毫米)
        /// </summary>
        internal int DownSideSpace { get; set; }

        internal PaperLayout(double dimScale)
        {
            this.dimScale = dimScale;
        }

        internal void AddBlock(BaseBlock block)
        {
            DotNetEntity ent = new DotNetEntity();
            // SetManagedObject also sets the block's Proxy, which WorldDraw and the extents need.
            ent.SetManagedObject(block);
            blocks.Add(ent);
        }

        internal void AddBlock(DotNetEntity ent)
        {
            blocks.Add(ent);
        }

        /// <summary>
        /// 图块按其比例和转角在原点绘制时的范围
        /// </summary>
        private static Extents3d GetExtents(DotNetEntity ent)
        {
            DatabaseToAcad db = ((BaseBlock)ent.ManagedObject).GetTransformDatabase();
            Extents3d ext = new Extents3d();
            foreach (Entity e in db.result)
                ext.AddExtents(e.GeometricExtents);
            return ext;
        }

        /// <summary>
        /// 把图块的范围左上角放到图纸上的点(图纸毫米)
        /// </summary>
        private void Place(DotNetEntity ent, Extents3d ext, double x, double y)
        {
            // Moves the extents' top-left corner (MinPoint.X, MaxPoint.Y) onto the target. For
            // example, at dimScale 100, x = 30 and MinPoint.X = -50 give a Position.X of 3050.
            ent.Position = new Point3d(x * dimScale - ext.MinPoint.X, y * dimScale - ext.MaxPoint.Y, 0);
        }

        /// <summary>
        /// 自上而下排成一列, 上下间距相等; alignLeft为真时靠左, 否则居中
        /// </summary>
        internal void AutoLayoutBlock_OneColumn(bool alignLeft)
        {
            List<Extents3d> exts = blocks.ConvertAll(GetExtents);
            double sumH = 0;
            foreach (Extents3d e in exts)
                sumH += (e.MaxPoint.Y - e.MinPoint.Y) / dimScale;
            // The usable height runs from 10 mm below the top edge to 272 mm below it, and
            // DownSideSpace raises the bottom limit.
            double top = -10, bottom = -272 + DownSideSpace;
            // The leftover height is shared by blocks.Count + 1 gaps. With 262 mm free and blocks
            // 80 and 100 mm high, 82 mm is left, so each gap is 27.33 mm. If the blocks overflow,
            // space is 0 and they stack with no gaps.
            double space = Math.Max(0, (top - bottom - sumH) / (blocks.Count + 1));
            double y = top - space;
            for (int i = 0; i < blocks.Count; i++)
            {
                double w = (exts[i].MaxPoint.X - exts[i].MinPoint.X) / dimScale;
                // Left-aligned blocks sit space mm right of the 30 mm binding edge. Centred blocks
                // are centred in the 380 mm between the borders.
                Place(blocks[i], exts[i], alignLeft ? 30 + space : 30 + (380 - w) * 0.5, y);
                y -= (exts[i].MaxPoint.Y - exts[i].MinPoint.Y) / dimScale + space;
            }
        }

        /// <summary>
        /// 排成上下两排两列: 第一列放第1、2块, 第二列放第3、4块, 各列居中
        /// </summary>
        internal void AutoLayoutBlock_TwoRow()
        {
            List<Extents3d> exts = blocks.ConvertAll(GetExtents);
            // Missing indices count as 0, so fewer than four blocks still lay out.
            double H(int i) => i < exts.Count ? (exts[i].MaxPoint.Y - exts[i].MinPoint.Y) / dimScale : 0;
            double W(int i) => i < exts.Count ? (exts[i].MaxPoint.X - exts[i].MinPoint.X) / dimScale : 0;
            double top = -10, bottom = -272 + DownSideSpace;
            double topRowH = Math.Max(H(0), H(2)), bottomRowH = Math.Max(H(1), H(3));
            double space = Math.Max(0, (top - bottom - topRowH - bottomRowH) / 3);
            double[] colW = { Math.Max(W(0), W(1)), Math.Max(W(2), W(3)) };
            // The leftover width is split into three equal gaps: one on the left, one between the
            // columns and one on the right.
            double gap = Math.Max(0, (380 - colW[0] - colW[1]) / 3);
            for (int i = 0; i < blocks.Count; i++)
            {
                // Blocks 0 and 1 fill column 0, top and then bottom, and blocks 2 and 3 fill
                // column 1.
                int col = i / 2, row = i % 2;
                double x = 30 + gap + col * (colW[0] + gap) + (colW[col] - W(i)) * 0.5;
                double y = row == 0 ? top - space : top - space - topRowH - space;
                Place(blocks[i], exts[i], x, y);
            }
        }

        /// <summary>
        /// 整张图纸移到point(图纸左上角)
        /// </summary>
        internal void MovePaperToPoint(Point3d point)
        {
            // Every block moves by the offset from the old corner, so repeated calls do not add
            // up.
            Vector3d v = paperPoint.GetVectorTo(point);
            foreach (DotNetEntity ent in blocks)
                ent.Position = ent.Position + v;
            paperPoint = point;
        }

        internal void AddToCAD(BlockTableRecord btr, Transaction trans)
        {
            foreach (DotNetEntity ent in blocks)
            {
                btr.AppendEntity(ent);
                trans.AddNewlyCreatedDBObject(ent, true);
            }
        }

        /// <summary>
        /// 下一张图纸的左上角: 本图纸正下方, 排不下而伸出图纸的图块之下
        /// </summary>
        internal Point3d GetNextFramePointDown()
        {
            // Starts at the sheet's bottom edge and lowers it to any block that reaches further
            // down, then leaves 20 paper millimetres.
            double bottom = paperPoint.Y - 297 * dimScale;
            foreach (DotNetEntity ent in blocks)
                bottom = Math.Min(bottom, ent.GeometricExtents.MinPoint.Y);
            return new Point3d(paperPoint.X, bottom - 20 * dimScale, paperPoint.Z);
        }
    }
}
