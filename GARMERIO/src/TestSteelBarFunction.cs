/*
 * Prompts the user in the active AutoCAD drawing to pick entities whose DXF type name is
 * TXDOTNETENTITYPROXY, then opens a transaction on the drawing database and disposes it.
 * BreakEntityXMethod allows multiple picks and disposes the transaction without committing.
 * ShowEntityFormMethod allows a single pick and commits before disposing. The methods share no
 * state; each reads the database on its own.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace GARMERIO
{
    class TestSteelBarFunction
    {
        public void BreakEntityXMethod()
        {
            Autodesk.AutoCAD.DatabaseServices.Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Database bdb = Application.DocumentManager.MdiActiveDocument.Database;

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = "选择对象";

            //选择自定义对象
            TypedValue[] vals = new TypedValue[1] { new TypedValue((int)DxfCode.Start, "TXDOTNETENTITYPROXY") };

            // The filter matches on DxfCode.Start (group code 0, the entity type name), so only
            // objects of type TXDOTNETENTITYPROXY can be added to the selection.
            SelectionFilter sf = new SelectionFilter(vals);
            PromptSelectionResult psr1 = ed.GetSelection(pso, sf);
            // Any status other than OK, such as a cancelled prompt, ends the method before a
            // transaction is started.
            if (psr1.Status != PromptStatus.OK) return;

            //开启事务
            Transaction ts = db.TransactionManager.StartTransaction();
            // The finally block disposes the transaction even if the body throws. Commit is never
            // called here, so disposal aborts the transaction.
            try
            {
                
            }
            finally
            {
                //关闭事务
                if (ts != null) ts.Dispose();
            }
        }

        public void ShowEntityFormMethod()
        {
            Autodesk.AutoCAD.DatabaseServices.Database db = Application.DocumentManager.MdiActiveDocument.Database;
            Database bdb = Application.DocumentManager.MdiActiveDocument.Database;

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            PromptSelectionOptions pso = new PromptSelectionOptions();
            pso.MessageForAdding = "选择对象";
            // SingleOnly ends the prompt after one selection attempt instead of repeating it until
            // the user presses Enter.
            pso.SingleOnly = true;

            //单选自定义对象
            TypedValue[] vals = new TypedValue[1] { new TypedValue((int)DxfCode.Start, "TXDOTNETENTITYPROXY") };

            SelectionFilter sf = new SelectionFilter(vals);
            PromptSelectionResult psr1 = ed.GetSelection(pso, sf);
            if (psr1.Status != PromptStatus.OK) return;

            //开启事务
            Transaction ts = db.TransactionManager.StartTransaction();
            try
            {
                // Committing before the finally block's Dispose keeps any changes made in this
                // transaction.
                ts.Commit();
            }
            finally
            {
                //关闭事务
                if (ts != null) ts.Dispose();
            }
        }

        public void TestFunction()
        {
        }
        public void TextFunction2()
        {
            StyleInit.StyleInitMethod();

            // Unlike the other methods, this one uses HostApplicationServices.WorkingDatabase
            // rather than the active document's database.
            Database db = HostApplicationServices.WorkingDatabase;

            // The using block disposes the transaction on exit without a Commit, so the
            // transaction is aborted.
            using (Transaction ts = db.TransactionManager.StartTransaction())
            {
                
            }
            

            return;
        }
    }
}
