/*
 * Replaces each DotNetEntity in the active drawing's model space with the plain entities of its
 * block, all inside one transaction. Explode takes a transformed copy of the block's database and
 * shifts it to the entity's Position. It then writes the copy into the target record, explodes any
 * nested DotNetEntity there, and erases the source entity.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Jalrimex;

namespace GARMERIO.Command
{
    /// <summary>
    /// 命令提交后把DotNetEntity分解为普通图形
    /// </summary>
    public static class BlockOperator
    {
        /// <summary>
        /// 模型空间中的每个DotNetEntity换成它的块在Position处绘出的图形, 并删除DotNetEntity
        /// </summary>
        public static void AutoExplodeNetEntities()
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                foreach (ObjectId id in btr)
                {
                    // The object is opened ForWrite because Explode erases it. Objects that are
                    // not a DotNetEntity become null through "as" and are skipped.
                    DotNetEntity dnet = trans.GetObject(id, OpenMode.ForWrite) as DotNetEntity;
                    if (dnet == null) continue;
                    Explode(dnet, trans, btr);
                }
                // Without Commit, disposing the transaction rolls back every added entity and
                // every erasure.
                trans.Commit();
            }
        }

        /// <summary>
        /// 把DotNetEntity的块按其比例和转角在其Position处绘入btr(块中的DotNetEntity也分解), 并删除DotNetEntity
        /// </summary>
        internal static void Explode(DotNetEntity dnet, Transaction trans, BlockTableRecord btr)
        {
            // The managed object must be a BaseBlock, or the cast throws InvalidCastException.
            DatabaseToAcad block = ((BaseBlock)dnet.ManagedObject).GetTransformDatabase();
            // The move comes before AddToAutoCAD, so the entities are written already placed at
            // the entity's Position.
            block.MoveBlock(dnet.Position.GetAsVector());
            block.AddToAutoCAD(trans, btr);
            block.ExplodeEntity(trans, btr);
            dnet.Erase();
        }

        /// <summary>
        /// 同AutoExplodeNetEntities: 分解模型空间中所有的DotNetEntity
        /// </summary>
        public static void AutoExplodeNetEntitiesWhatEver()
        {
            AutoExplodeNetEntities();
        }
    }
}
