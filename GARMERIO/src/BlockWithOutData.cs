/*
 * Holds ready-made AutoCAD entities and adds a clone of each to the target block on every Draw, so
 * the stored originals are never themselves put into a drawing and the same block can be drawn
 * more than once.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    /// <summary>
    /// 没有数据的图块: 保存现成的图元, 绘制时加入其副本
    /// </summary>
    internal class BlockWithOutData : BaseBlock
    {
        private readonly List<Entity> entities = new List<Entity>();

        internal void AddEntity(List<Entity> ents)
        {
            // Stores the given entities themselves, not copies; changing them later changes what
            // is drawn afterwards.
            entities.AddRange(ents);
        }

        public override void Draw(DatabaseToAcad block)
        {
            foreach (Entity ent in entities)
                block.AddEntity((Entity)ent.Clone());
        }
    }
}
