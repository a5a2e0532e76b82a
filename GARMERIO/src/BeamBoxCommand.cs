/*
 * Places a bridge box-beam layout in the active drawing's model space from a BeamBoxBlock's stored
 * curves. The DrawBoxBT command takes the browser's shared block and passes it to the overload.
 * The overload checks that all five curves are set and that the unit scale fits the first pier
 * line's length, then makes sure the layer styles exist and asks for a start point. It wraps the
 * block in a DotNetEntity at that point, commits it to model space and explodes the new net
 * entities.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Jalrimex;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace GARMERIO
{
    class BeamBoxCommand
    {
        #region 画箱梁 No3
        /// <summary>
        /// The typed command draws the layout that the browser edits.
        /// </summary>
        [CommandMethod("DrawBoxBT")]
        internal static void DrawBeamBoxBBTMethod()
        {
            // The cast fails with an exception if the entry under this key is not a BeamBoxBlock.
            DrawBeamBoxBBTMethod((BeamBoxBlock)Command.BridgeBrowser.blocks["箱梁T梁布置图"]);
        }

        internal static void DrawBeamBoxBBTMethod(BeamBoxBlock boxBeamData)
        {
            // If any curve is unset, the command ends here silently, before any unit check, style
            // check or prompt.
            if (boxBeamData.user_curveZX == null || boxBeamData.user_cvBoardUp == null || boxBeamData.user_cvBoardDn == null || boxBeamData.user_pierline1 == null || boxBeamData.user_pierline2 == null)
            {
                return;
            }
            //毫米单位,桥宽却小于100,单位可能错了。
            double distTemp = boxBeamData.user_pierline1.GetDistAtPoint(boxBeamData.user_pierline1.EndPoint);
            // A scale of 1000 means millimetres, so a width under 100 (for example 12, as if
            // entered in metres) stops the command.
            if (boxBeamData.m_drawScale == 1000 && distTemp < 100)
            {
                System.Windows.Forms.MessageBox.Show("毫米单位,桥宽却小于100,单位可能错了。");
                return;
            }
            //米单位,桥宽却大于1000,否则单位可能错了。
            if (boxBeamData.m_drawScale == 1 && distTemp > 1000)
            {
                System.Windows.Forms.MessageBox.Show("米单位,桥宽却大于1000,否则单位可能错了。");
            }
            if (boxBeamData.user_curveZX == null || boxBeamData.user_cvBoardUp == null || boxBeamData.user_cvBoardDn == null  || boxBeamData.user_pierline1 == null||boxBeamData.user_pierline2==null)
            {
                System.Windows.Forms.MessageBox.Show("未选择线。");
                return;
            }
            #region 检查图层样式
            //如果没有这个图层的哪个样式， 可能会添加新的样式,否则程序会死掉
            if (!StyleInit.StyleInitMethod())
            {
                return;
            }
            #endregion
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            
          
            DocumentLock docloc;
            // The lock is released on the cancel path and after the explosion, so the model-space
            // write and the explode both run under it.
            docloc = Application.DocumentManager.MdiActiveDocument.LockDocument();


            PromptPointResult pPtRes;
            pPtRes = ed.GetPoint("选择起始点");
            if (pPtRes.Status != PromptStatus.OK)
            {
                docloc.Dispose();
                return;
            }
            DotNetEntity pt;
            
           
            
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt;
                bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord space;
                space = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                pt = new DotNetEntity();
                pt.Position = pPtRes.Value;
                // The entity carries the block data, and its insertion position is the picked
                // point.
                pt.SetManagedObject(boxBeamData);
                space.AppendEntity(pt);
                trans.AddNewlyCreatedDBObject(pt, true);
                trans.Commit();
               
            }
            //nanCAD无法触发构造function,只能用此方法自动炸开网络
            Command.BlockOperator.AutoExplodeNetEntities();
            docloc.Dispose();
        }
        #endregion
    }
}
