/*
 * Runs an AutoCAD command that draws four views of the gear block being edited in the browser and
 * adds them to model space in one transaction. Each view is drawn into its own DatabaseToAcad
 * buffer and then moved relative to a point the user picks. Only after that are all four buffers
 * written to model space. The active document stays locked from before the point prompt until the
 * end.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using System;

namespace GARMERIO
{
    class GearBlockCommand
    {
        /// <summary>
        /// The typed command draws the block that the browser edits.
        /// </summary>
        [CommandMethod("DrawGearBlock")]
        internal static void DrawGearBlockMethod() {
            // Uses the first GearBlockData in the browser's entity list. If none is found, null is
            // passed on, and the first use of it is inside the try block, so the error appears in
            // the failure message box.
            DrawGearBlockMethod((GearBlockData)Command.BridgeBrowser.entities.Find(e => e is GearBlockData));
        }

        internal static void DrawGearBlockMethod(GearBlockData gearblock) {
            // If style setup fails, the method returns before the document is locked and before
            // any prompt.
            if (!StyleInit.StyleInitMethod())
                return;
            var ed = Application.DocumentManager.MdiActiveDocument.Editor;
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            // The lock is released on the cancel path below and at the end of the method.
            var doclock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            var pLM = ed.GetPoint("输出图形点位置");
            if (pLM.Status != PromptStatus.OK) {
                doclock.Dispose();
                return;
            }
            using (var trans = db.TransactionManager.StartTransaction()) {
                try {
                    var bt = trans.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                    var btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    // The scale is set before the buffers are built, because each DatabaseToAcad
                    // takes the scale when it is constructed.
                    gearblock.dimScale = 25;
                    DatabaseToAcad LM = new DatabaseToAcad(gearblock.dimScale);
                    gearblock.DrawChiKuaiLM(LM);
                    DatabaseToAcad PM = new DatabaseToAcad(gearblock.dimScale);
                    gearblock.DrawChiKuaiPM(PM);
                    DatabaseToAcad DM = new DatabaseToAcad(gearblock.dimScale);
                    gearblock.DrawChiKuaiDM(DM);
                    DatabaseToAcad Ft = new DatabaseToAcad(gearblock.dimScale);
                    gearblock.DrawChiKuaiDMtoFuban(Ft);
                    var uppos = pLM.Value.GetAsVector();
                    // Layout example: for a picked point (0,0), the first view goes at (0,0), the
                    // second at (0,-2000), the third at (8000,0) and the fourth at (8000,-2000).
                    var pPM = new Vector3d(uppos.X, uppos.Y - 2000, uppos.Z);
                    var pDM = new Vector3d(uppos.X + 8000, uppos.Y, uppos.Z);
                    var pFt = new Vector3d(pDM.X, uppos.Y - 2000, uppos.Z);
                    LM.MoveBlock(uppos);
                    PM.MoveBlock(pPM);
                    DM.MoveBlock(pDM);
                    Ft.MoveBlock(pFt);
                    // The volume is multiplied by 1e-9 for the m3 message, so a value of 2.5e9
                    // prints as 2.5.
                    ed.WriteMessage("\n混凝土数量:{0}m3\n", gearblock.GetCreateMount() * 1e-9);
                    // Entities are added only after every move, so they go into model space
                    // already offset.
                    LM.AddToAutoCAD(trans, btr);
                    PM.AddToAutoCAD(trans, btr);
                    DM.AddToAutoCAD(trans, btr);
                    Ft.AddToAutoCAD(trans, btr);
                    trans.Commit();
                }
                catch (System.Exception ex) {
                    // The transaction is disposed without a commit, so nothing from this run is
                    // kept.
                    trans.Dispose();
                    System.Windows.Forms.MessageBox.Show("操作失败。" + ex.Message);
                }
            }
            doclock.Dispose();
        }
    }
}
