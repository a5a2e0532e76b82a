/*
 * Draws a pillar drawing from a PillarData. Once styles initialise and the user picks an output
 * point, it inserts the frame block there and lets the PillarData write its geometry into model
 * space inside one transaction. It then runs BlockOperator.AutoExplodeNetEntities and releases the
 * document lock.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CalveFen;
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using System.Windows.Forms;
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CalveFen;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using GARMERIO.Command;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;


#pragma warning disable 1591

namespace GARMERIO
{
    class PillarCommand
    {
        internal static void DrawPillarMethod(PillarData pillar)
        {
            // Styles must initialise before any geometry is made; on failure nothing is drawn, and
            // the document has not yet been locked.
            if (!StyleInit.StyleInitMethod())
            {
                return;
            }

            Editor editor = AcadApp.DocumentManager.MdiActiveDocument.Editor;
            Database db = AcadApp.DocumentManager.MdiActiveDocument.Database;
            DocumentLock docLock = AcadApp.DocumentManager.MdiActiveDocument.LockDocument();

            PromptPointResult st1 = editor.GetPoint("输出图形点位置");
            if (st1.Status != PromptStatus.OK)
            {
                docLock.Dispose();
                return;
            }

            Point3d ptBase = st1.Value;

            // The frame goes at the picked point itself, scaled by pillar.DimScale, with no option
            // to skip it. It is inserted before the transaction opens and outside its try block.
            InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, pillar.DimScale, ptBase);
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockTable bt = (BlockTable)(trans.GetObject(db.BlockTableId, OpenMode.ForWrite));
                    BlockTableRecord btr = (BlockTableRecord)(trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite));
                    // DrawPaper receives the open model space record and the transaction, so
                    // everything it adds commits or is discarded together.
                    pillar.DrawPaper(btr, trans, ptBase);
                    trans.Commit();
                }
                catch (System.Exception ex1)
                {
                    trans.Dispose();
                    MessageBox.Show("操作失败。" + ex1.Message);
                }

            }

            BlockOperator.AutoExplodeNetEntities();
            docLock.Dispose();

        }



    }
}
