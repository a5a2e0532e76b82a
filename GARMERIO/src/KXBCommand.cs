/*
 * Draws a bridge drawing from a KXBBlock. The overload checks that the five user curves are chosen
 * and that the bridge width fits the drawing scale, then asks for a start point. It optionally
 * inserts the frame block and appends a DotNetEntity carrying the data into model space. The
 * document stays locked from the point prompt until BlockOperator.AutoExplodeNetEntities has run.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CalveFen;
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
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CalveFen;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Jalrimex;
using GARMERIO.Command;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace GARMERIO
{
    class KXBCommand
    {
        /// <summary>
        /// The typed command draws the hollow slab that the browser edits.
        /// </summary>
        [CommandMethod("DrawKXBBBT")]
        internal static void DrawKXBBBTMethod()
        {
            // Takes its data from the first entry of BridgeBrowser.entities that is a KXBData.
            DrawKXBBBTMethod(((KXBData)BridgeBrowser.entities.Find(e => e is KXBData)).kxbBlock);
        }

        internal static void DrawKXBBBTMethod(KXBBlock kxbData)
        {
            if (kxbData.user_curveZX == null
                || kxbData.user_cvBoardUp == null
                || kxbData.user_cvBoardDn == null
                || kxbData.user_pierline1 == null
                || kxbData.user_pierline2 == null)
            {
                return;
            }
            // The length of user_pierline1 from its start to its end point is used as the bridge
            // width for the unit check.
            double dist1 = kxbData.user_pierline1.GetDistAtPoint(kxbData.user_pierline1.EndPoint);
            if (kxbData.m_drawScale == 1000 && dist1 < 100)
            {
                System.Windows.Forms.MessageBox.Show("毫米单位,桥宽却小于100,单位可能错了。");
                return;
            }
            if (kxbData.m_drawScale == 1
                && dist1 > 1000)
            {
                System.Windows.Forms.MessageBox.Show("米单位,桥宽却大于1000,否则单位可能错了。");
            }
            if (kxbData.user_curveZX == null
                || kxbData.user_cvBoardUp == null
                || kxbData.user_cvBoardDn == null
                || kxbData.user_pierline1 == null
                || kxbData.user_pierline2 == null)
            {
                System.Windows.Forms.MessageBox.Show("未选择线。");
                return;
            }
            if (!StyleInit.StyleInitMethod())
            {
                return;
            }
            Editor editor = AcadApp.DocumentManager.MdiActiveDocument.Editor;
            Database db = AcadApp.DocumentManager.MdiActiveDocument.Database;
            // The lock is released on both normal exits: after a cancelled point prompt and after
            // the explode step.
            DocumentLock docLock = AcadApp.DocumentManager.MdiActiveDocument.LockDocument();
            PromptPointResult st = editor.GetPoint("选择起始点");
            if (st.Status != PromptStatus.OK)
            {
                docLock.Dispose();
                return;
            }


            if (kxbData.drawDimension)
            {
                Point3d prompt1 = st.Value;
                // The frame origin lies 100 units times DimScale to the left of and above the
                // picked point, at Z 0. For example, DimScale 50 with a pick at (0,0) gives
                // (-5000,5000).
                Point3d ptBase = new Point3d(prompt1.X - 100 * kxbData.DimScale,
                st.Value.Y + 100 * kxbData.DimScale, 0);
                InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, kxbData.DimScale, ptBase);
              
            }

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {

                BlockTable bt = (BlockTable)(trans.GetObject(db.BlockTableId, OpenMode.ForWrite));
                BlockTableRecord btr = (BlockTableRecord)(trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite));
                DotNetEntity dnet = new DotNetEntity();
                dnet.Position = st.Value;
                // The entity is handed kxbData as its managed object and placed at the picked
                // point; no curves are added here directly.
                dnet.SetManagedObject(kxbData);
                btr.AppendEntity(dnet);
                trans.AddNewlyCreatedDBObject(dnet, true);
                trans.Commit();
            }

            // Runs after the commit so the new entity is already in the database when
            // AutoExplodeNetEntities processes it.
            BlockOperator.AutoExplodeNetEntities();
            docLock.Dispose();
        }




    }
#pragma warning restore 1591
}
