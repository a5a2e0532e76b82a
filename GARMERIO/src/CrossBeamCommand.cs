/*
 * Runs an AutoCAD command that asks for an insertion point and draws a cross beam's longitudinal
 * view plus three section views into model space. Style setup must succeed first, then the
 * document is locked. Each view is built into its own DatabaseToAcad at the beam's dimScale, moved
 * to its position and added in one transaction.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace GARMERIO {
    class CrossBeamCommand {

        /// <summary>
        /// 画交叉梁。
        /// </summary>
        [CommandMethod("DrawCrossBeam")]
        internal static void DrawCrossBeamMethod() {
            // Uses the data returned by CrossBeamData.GetCrossBeam(); the overload below lets
            // callers pass their own beam data.
            DrawCrossBeamMethod(CrossBeamData.GetCrossBeam());
        }

        /// <summary>
        /// If style setup fails, the method returns before the document is locked or anything is
        /// drawn.
        /// </summary>
        internal static void DrawCrossBeamMethod(CrossBeamData csBeam) {
            // 初始化样式
            if (!StyleInit.StyleInitMethod())
                return;

            // 文档锁定
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // The lock is released in two places: at the cancelled prompt and after the
            // transaction block.
            DocumentLock dLock = Application.DocumentManager.MdiActiveDocument.LockDocument();

            PromptPointResult prPointRes = ed.GetPoint("输出图形点位置");
            // A cancelled or empty pick leaves the drawing untouched.
            if (prPointRes.Status != PromptStatus.OK) {
                dLock.Dispose();
                return;
            }

            // 开始数据库事务
            using (Transaction trans = db.TransactionManager.StartTransaction()) {
                try {
                    // 打开块表
                    BlockTable blkTbl = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    BlockTableRecord ms = (BlockTableRecord)trans.GetObject(blkTbl[BlockTableRecord.ModelSpace], OpenMode.ForRead);

                    // ---------------------CrossBeamCommand画图---------------------
                    // 纵梁
                    DatabaseToAcad dTOaLM = new DatabaseToAcad(csBeam.dimScale);
                    csBeam.DrawLM(dTOaLM);
                    // 1#
                    DatabaseToAcad dTOaDM1 = new DatabaseToAcad(csBeam.dimScale);
                    csBeam.DrawDM1(dTOaDM1);
                    //2#
                    DatabaseToAcad dTOaDM2 = new DatabaseToAcad(csBeam.dimScale);
                    csBeam.DrawDM2(dTOaDM2);
                    //3#
                    DatabaseToAcad dTOaDM3 = new DatabaseToAcad(csBeam.dimScale);
                    csBeam.DrawDM3(dTOaDM3);
                    // 点位
                    Vector3d pOri = prPointRes.Value.GetAsVector();
                    // 分图位置
                    Vector3d pOriDM1 = new Vector3d(pOri.X + csBeam.NormalSect.bLr + 10000, pOri.Y, pOri.Z);
                    Vector3d pOriDM2 = new Vector3d(pOriDM1.X, pOriDM1.Y - 6000, pOri.Z);
                    Vector3d pOriDM3 = new Vector3d(pOriDM1.X, pOriDM1.Y - 12000, pOri.Z);

                    // 移动图形
                    dTOaLM.MoveBlock(pOri);
                    dTOaDM1.MoveBlock(pOriDM1);
                    dTOaDM2.MoveBlock(pOriDM2);
                    dTOaDM3.MoveBlock(pOriDM3);

                    // All four views share one transaction, so either all of them appear or none
                    // do.
                    dTOaLM.AddToAutoCAD(trans, ms);
                    dTOaDM1.AddToAutoCAD(trans, ms);
                    dTOaDM2.AddToAutoCAD(trans, ms);
                    dTOaDM3.AddToAutoCAD(trans, ms);

                    // 事务提交
                    trans.Commit();
                }
                catch (System.Exception) {
                    // On failure nothing is committed, so none of the views are kept, and the lock
                    // is still released below.
                    trans.Dispose();
                    MessageBox.Show("操作失败。");
                }
            }
            dLock.Dispose();
        }
    }
}
