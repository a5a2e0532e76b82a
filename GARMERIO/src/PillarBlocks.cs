/*
 * Combines several blocks into one. Draw draws each part into its own DatabaseToAcad using the
 * outer style's BlockScale, moves it by that part's base point and appends it to the outer
 * drawing. AddBlock keeps parts and basePoints as parallel lists.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO
{
    /// <summary>
    /// 桥墩的组合图块: 各部分在其基点处绘制
    /// </summary>
    class PillarBlocks : BaseBlock
    {
        private readonly List<BaseBlock> parts = new List<BaseBlock>();
        private readonly List<Point3d> basePoints = new List<Point3d>();

        internal void AddBlock(BaseBlock block, Point3d basePoint)
        {
            parts.Add(block);
            basePoints.Add(basePoint);
        }

        public override void Draw(DatabaseToAcad block)
        {
            for (int i = 0; i < parts.Count; i++)
            {
                DatabaseToAcad part = new DatabaseToAcad(block.style.BlockScale);
                parts[i].Draw(part);
                part.MoveBlock(basePoints[i].GetAsVector());
                block.Append(part);
            }
        }
    }
}
