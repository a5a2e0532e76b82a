/*
 * Static entry points that draw a GeneralData bridge into the active drawing's model space. Each
 * method first runs StyleInit.StyleInitMethod and stops if it fails, then locks the active
 * document and opens a transaction on model space. The ZongTu and ZWT methods ask the user for a
 * point and release the lock if the prompt is cancelled. They also release it in a finally block,
 * and after committing they call BlockOperator.AutoExplodeNetEntities. Sheet positions are offsets
 * from the chosen point in multiples of LMDimScale_MM × LMDMDrawScale, so frames and views scale
 * together.
 */
using System;
using System.Linq;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;

namespace GARMERIO
{
    internal class HeightWayDataCommand
    {
        // 绘制 边墩 桥墩 纵视图
        internal static void DrawGeneralDataZongTuMethod(GeneralData hwBridge)
        {
            // With fewer than two pillars the method returns silently, before style set-up or
            // locking.
            if (hwBridge.dataPillars.Count < 2) return;

            if (!StyleInit.StyleInitMethod()) return;

            Editor acEd_Ini = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            //锁定文档：
            DocumentLock acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();

            PromptPointOptions opts = new PromptPointOptions("选择起始点");
            PromptPointResult proPoint = acEd_Ini.GetPoint(opts);

            // The try/finally has not started yet, so a cancelled prompt must release the lock
            // here.
            if (proPoint.Status != PromptStatus.OK)
            {
                acLckDoc.Dispose();
                return;
            }

            try
            {
                using (Transaction acTrans = db.TransactionManager.StartTransaction())
                {
                    BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);

                    BlockTableRecord acBlkMS = (BlockTableRecord)acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);


                    // The picked point's Z is dropped, so everything is drawn at elevation 0.
                    Point3d point1 = new Point3d(proPoint.Value.X, proPoint.Value.Y, 0);
                    // The main sheet is always drawn; the extra sheets below are added only when
                    // DrawControl_IsDrawZTOnly is false.
                    hwBridge.DrawPaper(acBlkMS, acTrans, point1);

                    if(!  hwBridge.DrawControl_IsDrawZTOnly )
                    {
                        // With LMDimScale_MM = 1 and LMDMDrawScale = 100 the second sheet sits
                        // 120000 units to the right. Its frame, however, is scaled by qt4.DimScale
                        // rather than LMDimScale_MM.
                        Point3d point2 = new Point3d(point1.X + 1200 * hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale, point1.Y, 0);
                        InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, hwBridge.qt4.DimScale * hwBridge.LMDMDrawScale, point2);
                        hwBridge.qt4.DrawPaper1(acBlkMS, acTrans, point2);

                        // Guards the realPillar[0] access; with no real pillars the third sheet is
                        // skipped.
                        if (hwBridge.realPillar.Count != 0)
                        {

                            Point3d point3 = new Point3d(point2.X + 450 * hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale, point2.Y, 0);
                            InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, hwBridge.realPillar[0].DimScale * hwBridge.LMDMDrawScale, point3);
                            hwBridge.realPillar[0].DrawPaper(acBlkMS, acTrans, point3);
                        }

                        // Using the same factor of 100, point4 and point5 fall 84000 and 126000
                        // units below the start point, stacking two frames under the main sheet.
                        Point3d point4 = new Point3d(point1.X, point1.Y - 840 * hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale, 0);
                        Point3d point5 = new Point3d(point1.X, point1.Y - 1260 * hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale, 0);


                        InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale, point4);
                        InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale, point5);

                        // 绘制桩位信息 //
                        hwBridge.DrawPilePosition(acBlkMS, acTrans, point4);


                        // The table is wrapped in a DotNetEntity and added to model space and the
                        // transaction before PaperLayout arranges it in one column and moves the
                        // sheet to point5.
                        MeterialTable metrialTable = hwBridge.GetMetrialTable();
                        metrialTable.DimScale = hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale;

                        Jalrimex.DotNetEntity n_blk = new Jalrimex.DotNetEntity();
                        n_blk.SetManagedObject(metrialTable);

                        acBlkMS.AppendEntity(n_blk);
                        acTrans.AddNewlyCreatedDBObject(n_blk, true);

                        PaperLayout layout = new PaperLayout(hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale);
                        layout.AddBlock(n_blk);
                        layout.AutoLayoutBlock_OneColumn(true);
                        layout.MovePaperToPoint(point5);
                    }
                
                    acTrans.Commit();
                }

                // Runs after the using block, so the transaction has already committed and closed.
                GARMERIO.Command.BlockOperator.AutoExplodeNetEntities();
            }
            finally
            {
                acLckDoc.Dispose();
            }
        }

        /// <summary>
        /// Takes no point from the user and checks no pillar count; DrawQWT receives only model
        /// space and the transaction.
        /// </summary>
        internal static void DrawGeneralDataQWTMethod(GeneralData hwBridge)
        {
            if (!StyleInit.StyleInitMethod()) return;

            Editor acEd_Ini = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            //锁定文档：
            DocumentLock acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();


            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord acBlkMS = (BlockTableRecord)acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                hwBridge.DrawQWT(acBlkMS, acTrans);

                acTrans.Commit();
            }

            acLckDoc.Dispose();
        }

        internal static void DrawGeneralDataZWTMethod(GeneralData hwBridge)
        {
            if (!StyleInit.StyleInitMethod()) return;

            Editor acEd_Ini = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;

            //锁定文档：
            DocumentLock acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();

            PromptPointOptions opts = new PromptPointOptions("选择输出点");
            PromptPointResult proPoint = acEd_Ini.GetPoint(opts);

            if (proPoint.Status != PromptStatus.OK)
            {
                acLckDoc.Dispose();
                return;
            }

            // Computed once and shared by the frame insert, the DatabaseToAcad block and the move
            // offset.
            double drawscale = hwBridge.LMDimScale_MM * hwBridge.LMDMDrawScale;

            Point3d point1 = new Point3d(proPoint.Value.X, proPoint.Value.Y, 0);
            // The frame is inserted before the transaction starts, at the picked point itself.
            InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, drawscale, point1);

            try
            {
                using (Transaction acTrans = db.TransactionManager.StartTransaction())
                {
                    BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord acBlkMS = (BlockTableRecord)acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    DatabaseToAcad blockP = new DatabaseToAcad(drawscale);
                    hwBridge.DrawPilePosition(acBlkMS, acTrans, point1);

                    // The vector points from the origin to a spot 20·drawscale to the right of
                    // point1 and 40·drawscale below it, so blockP's contents move relative to the
                    // picked point.
                    Vector3d movevector = new Vector3d(point1.X + 20 * drawscale, point1.Y - 40 * drawscale, 0);
                    blockP.MoveBlock(movevector);
                    blockP.AddToAutoCAD(acTrans,acBlkMS);
                    blockP.ExplodeEntity(acTrans, acBlkMS);
                    acTrans.Commit();
                }

                GARMERIO.Command.BlockOperator.AutoExplodeNetEntities();
            }
            finally
            {
                acLckDoc.Dispose();
            }
        }

    }

}
