/*
 * Holds test commands: two command names bound to an empty method, and AddEllipse, which appends
 * an ellipse centred on a picked point to model space.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using System;


namespace GARMERIO
{
    class TestEntity
    {
        /// <summary>
        /// Both xxx1 and xxx2 invoke this method, which does nothing.
        /// </summary>
        [CommandMethod("xxx1")]
        [CommandMethod("xxx2")]
        public void AddCustomEntity2Method()
        {

        }

        //添加椭圆
        [CommandMethod("AddEllipse")]
        internal void AddEllipseMethod1()
        {
            //目标数据库
            Database targetDb = Application.DocumentManager.MdiActiveDocument.Database;
            // Both variables hold the same active database.
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            //当前编辑器
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            //提示选择中心点
            PromptPointResult prPoint = ed.GetPoint("中心点");
            // If the prompt is cancelled, the method returns before any transaction starts.
            if (prPoint.Status != PromptStatus.OK) return;

            //创建新实体对象
            using (Transaction tran = targetDb.TransactionManager.StartTransaction())
            {
                //创建块表
                BlockTable bt = tran.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                //创建块表记录
                BlockTableRecord btr = tran.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                //创建椭圆对象
                Ellipse ellipse = new Ellipse();
                // A major axis of 30 with a radius ratio of 0.5 gives half-axes of 30 and 15, and
                // the angles 0 to 2π make the ellipse closed.
                Vector3d majorAixs = new Vector3d(30, 0, 0);
                //设置椭圆对象
                ellipse.Set(prPoint.Value, Vector3d.ZAxis, majorAixs, 0.5, 0, Math.PI * 2);
                // The ellipse must be appended and also registered with the transaction, or the
                // commit will not persist it.
                btr.AppendEntity(ellipse);
                tran.AddNewlyCreatedDBObject(ellipse, true);
                tran.Commit();
            }
        }
    }
}
