/*
 * Writes continuous-beam drawings into the active AutoCAD document and adds user-drawn tendons to
 * the beam's tendon data. The four Draw methods share one sequence: initialise styles, lock the
 * document, ask for an insertion point, build blocks inside one transaction, commit, explode the
 * net entities, then release the lock. Multi-block sheets are assembled in PaperLayout pages,
 * which are laid out, moved to a point and added to model space in that order. Single sections are
 * appended as DotNetEntity objects. The InitTendon command finds the browser's
 * ContinueBeamDataWrap and opens the tendon dialog on its tendon data.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

using System.Windows.Forms;
using Jalrimex;
using CalveFen;
using GARMERIO.Command;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
namespace GARMERIO
{
  /// <summary>
  /// Holds only static entry points and no instance state.
  /// </summary>
  class ContinueBeamCommand
    {
        /// <summary>
        /// The typed command opens the tendons of the continuous beam that the browser edits.
        /// </summary>
        [CommandMethod("InitTendon")]
        internal static void InitTendonMethod()
        {
            // Uses the first entry in BridgeBrowser.entities that is a ContinueBeamDataWrap, so
            // the browser list must hold one before the command is typed.
            InitTendonMethod(((ContinueBeamDataWrap)BridgeBrowser.entities.Find(e => e is ContinueBeamDataWrap)).cbTendonData);
        }

        /// <summary>
        /// Hands the tendon data to the dialog through the static field
        /// cbTendonInitFrom.cbBeamTendon, not a constructor argument, so the field is set before
        /// the form is created; ShowModalDialog blocks until the dialog closes.
        /// </summary>
        internal static void InitTendonMethod(ContinueBeamTendon cbBeam)
        {
            cbTendonInitFrom.cbBeamTendon = cbBeam;
            cbTendonInitFrom tdTest = new cbTendonInitFrom();
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(tdTest);
        }
        /// <summary>
        /// Builds two pages at the picked point. The first, at LMDimScale, holds the elevation, an
        /// optional table and the top and bottom plans; the second holds the section array at
        /// NormalSect.DimScale and sits to the right of the first.
        /// </summary>
        internal static void DrawStructMethod(ContinueBeamStruct cbData)
        {
            // Stops silently when style initialisation returns false, before any lock or prompt.
            if (!StyleInit.StyleInitMethod())
                return;
            // The road centre, both beam side lines and at least one pillar must be set; otherwise
            // a message is shown and the method returns before the document is locked.
            if (cbData.cbPm.roadCenter == null || cbData.cbPm.beamSideUp == null || cbData.cbPm.beamSideDn == null || cbData.cbPm.pillar.Count == 0)
            {
                MessageBox.Show("未选择线。");
                return;
            }
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // The lock is taken before the prompt, so every exit path has to dispose it; the
            // cancel branch below does this explicitly.
            DocumentLock irldoclockk=Application.DocumentManager.MdiActiveDocument.LockDocument();       
            PromptPointResult prPpr = ed.GetPoint("输出图形点位置");
            if (prPpr.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }
            PaperLayout LMpaper = new PaperLayout(cbData.LMDimScale);
            PaperLayout sectpaper = new PaperLayout(cbData.NormalSect.DimScale);
            Point3d pzhangheng0 = prPpr.Value;
           // 取得单元截面的插入点
            Point3d pzhangzhang0 = new Point3d(pzhangheng0.X + cbData.zx.sumL + 200 * cbData.LMDimScale, pzhangheng0.Y, 0);
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockTable bt0 = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord btr0 = (BlockTableRecord)trans.GetObject(bt0[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    // The flags and zx.DimScale are set before zx is cloned and the plans are
                    // built, so the clone and the plans are created from the updated values.
                    cbData.IsDrawStruct = false;
                    cbData.NormalSect.isDrawStructNoDim = false;
                    cbData.cbPm.IsDrawStruct = false;
                    cbData.zx.IsDrawStruct = false;
                    cbData.zx.DimScale = cbData.LMDimScale;
                    ContinueBeamLM lm = (ContinueBeamLM)cbData.zx.Clone();

                    ContinueBeamPM pmUp = cbData.GetContinueBeamPMTop();
                    ContinueBeamPM pmDn = cbData.GetContinueBeamPMDown();
                    
                    LMpaper.AddBlock(lm);
                    // The table is drawn only when the elevation is both isHChanged and isSegment.
                    // DrawTable fills databaseToAcad.result, which is wrapped in a block at the
                    // same scale as the elevation page.
                    if (cbData.zx.isHChanged && cbData.zx.isSegment)
                    {
                        DatabaseToAcad databaseToAcad = new DatabaseToAcad(cbData.LMDimScale);
                        cbData.DrawTable(databaseToAcad);
                        BlockWithOutData ht = new BlockWithOutData();
                        ht.DimScale = cbData.LMDimScale;
                        ht.AddEntity(databaseToAcad.result);
                        LMpaper.AddBlock(ht);
                    }
                    LMpaper.AddBlock(pmUp);
                    LMpaper.AddBlock(pmDn);

                    List<ContinueBeamSect> listSect = new List<ContinueBeamSect>();
                    // DrawSectGZArray fills the list that is passed in; each section then becomes
                    // one block on the section page.
                    cbData.DrawSectGZArray(listSect);
                    for (int i = 0; i < listSect.Count; i++)
                    {
                        sectpaper.AddBlock(listSect[i]);
                    }
                    // Pages are laid out before they are moved, because moving places the laid-out
                    // page at the target point.
                    LMpaper.AutoLayoutBlock_OneColumn(false);
                    sectpaper.AutoLayoutBlock_OneColumn(true);

                    LMpaper.MovePaperToPoint(pzhangheng0);
                    sectpaper.MovePaperToPoint(pzhangzhang0);

                    LMpaper.AddToCAD(btr0, trans);
                    sectpaper.AddToCAD(btr0, trans);

                    // Commits both pages together; any exception before this point leaves the
                    // drawing without either page.
                    trans.Commit();
                }
                catch (System.Exception ea)
                {
                    trans.Dispose();
                    // The failure message includes the exception text, unlike the other Draw
                    // methods.
                    MessageBox.Show("操作失败。"+ea.Message);
                }
            }
            // Runs after the transaction has ended, whether it committed or failed. This method
            // calls AutoExplodeNetEntitiesWhatEver, while the other Draw methods call
            // AutoExplodeNetEntities.
            BlockOperator.AutoExplodeNetEntitiesWhatEver();
            irldoclockk.Dispose();

           
        }
        /// <summary>
        /// Draws the frame and the top and bottom tendon plans at the picked point. Unless
        /// isBreviate is set, it also draws the DrawTendonDY page below them and a page of tendon
        /// sections to the right, at tendonSectScale.
        /// </summary>
        internal static void DrawTendonMethod(ContinueBeamTendon cbData,bool isBreviate)
        {
            if (!StyleInit.StyleInitMethod())
                return;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            DocumentLock irldoclockk = Application.DocumentManager.MdiActiveDocument.LockDocument();
            PromptPointResult prPpr = ed.GetPoint("输出图形点位置");
            if (prPpr.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }
           
            double sumL = CalveFen.Math2.sum(cbData.zx2.m_LK);//得到全梁总长
            double gh = cbData.cbDataWrap.cbStructData.NormalSect.bLl;
            double gd = cbData.cbDataWrap.cbStructData.NormalSect.bLd;
            Point3d point = prPpr.Value;
            // The section page is offset by the sum of the zx2.m_LK spans plus 200 × dimScale;
            // spans 30000, 40000 and 30000 at scale 100 give X + 120000.
            Point3d point1 = new Point3d(point.X + sumL + 200 * cbData.dimScale, point.Y, 0);  
            PaperLayout zkgz = new PaperLayout(cbData.dimScale);
            PaperLayout dygz = new PaperLayout(cbData.dimScale);
            PaperLayout liststsect = new PaperLayout(cbData.tendonSectScale);
            
            using (Transaction trans0 = db.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockTable bt0 = (BlockTable)trans0.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord btr0 = (BlockTableRecord)trans0.GetObject(bt0[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    
                    //图框
                    cbData.DrawTendonFb(zkgz);
                    // DrawTendonFb has already put the frame into zkgz, so the plans are added
                    // after it in the same single-column page.
                    ContinueBeamTendonPM pmup = cbData.GetPmTopTendon();
                    ContinueBeamTendonPM pmdown = cbData.GetPmDwnTendon();
                    zkgz.AddBlock(pmup);
                    zkgz.AddBlock(pmdown);
                    zkgz.AutoLayoutBlock_OneColumn(false);
                    zkgz.MovePaperToPoint(point);
                    zkgz.AddToCAD(btr0, trans0);
                    
                    if (!isBreviate)
                    {
                        cbData.DrawTendonDY(dygz);
                        dygz.AutoLayoutBlock_OneColumn(false);
                        // GetNextFramePointDown depends on zkgz already being laid out and moved,
                        // which is why the plan page is placed and added before this page.
                        dygz.MovePaperToPoint(zkgz.GetNextFramePointDown());
                        dygz.AddToCAD(btr0, trans0);

                        List<ContinueBeamTendonDM> Tendonsectlist = new List<ContinueBeamTendonDM>();
                        // Each stored section's Clone result, not the stored object itself, is
                        // added to the section page.
                        for (int i = 0; i < cbData.tendonSects.Count; i++)
                        {
                            Tendonsectlist.Add((ContinueBeamTendonDM)cbData.tendonSects[i].Clone());
                        }
                        for (int i = 0; i < Tendonsectlist.Count; i++)
                        {
                            liststsect.AddBlock(Tendonsectlist[i]);
                        }
                        liststsect.AutoLayoutBlock_OneColumn(true);
                        liststsect.MovePaperToPoint(point1);
                        liststsect.AddToCAD(btr0, trans0);
                    }
                    // One commit covers the plan page and, when drawn, the DY page and the section
                    // page.
                    trans0.Commit();
                }
                catch (System.Exception)
                {
                    trans0.Dispose();
                    MessageBox.Show("操作失败。");
                }  
            }
            BlockOperator.AutoExplodeNetEntities();
            irldoclockk.Dispose();

        }
        
        /// <summary>
        /// For each station in Lx, GetSectionOnL gives a section that is placed as a DotNetEntity
        /// in model space. Sections form a column downward from the picked point. An empty Lx
        /// commits without adding anything.
        /// </summary>
        internal static void DrawStructOneSectMethod(ContinueBeamStruct cbData,List<double> Lx)
        {
            if (!StyleInit.StyleInitMethod())
                return;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            DocumentLock irldoclockk = Application.DocumentManager.MdiActiveDocument.LockDocument();
            PromptPointResult prPpr = ed.GetPoint("输出图形点位置");
            if (prPpr.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }
            using (Transaction trans0 = db.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockTable bt0 = (BlockTable)trans0.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord btr0 = (BlockTableRecord)trans0.GetObject(bt0[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    
                    List<ContinueBeamSect> listSect = new List<ContinueBeamSect>();
                    for (int j = 0; j < Lx.Count; j++)
                    {
                        // The "{0}-{0}" pattern repeats the one-based index, so the first section
                        // is named "1-1" and the third "3-3".
                        string name = string.Format("{0}-{0}", j + 1);
                        ContinueBeamSect s1 = cbData.GetSectionOnL(Lx[j]);
                        s1.sectName = name;
                        listSect.Add(s1);
                    }
                    Vector3d V3dpt = prPpr.Value.GetAsVector(); ;
                    //画截面
                    for (int i = 0; i < listSect.Count; i++)
                    {
                        DotNetEntity dne = new DotNetEntity();
                        dne.SetManagedObject(listSect[i]);
                        // The spacing is a fixed 15000 drawing units regardless of scale, so the
                        // third section sits at Y − 30000.
                        dne.Position = new Point3d(V3dpt.X, V3dpt.Y - 15000 * i, 0);

                        btr0.AppendEntity(dne);
                        trans0.AddNewlyCreatedDBObject(dne, true);
                    }
                    trans0.Commit();
                }
                catch (System.Exception)
                {
                    trans0.Dispose();
                    MessageBox.Show("操作失败。");
                }
            }
            BlockOperator.AutoExplodeNetEntities();
            irldoclockk.Dispose();

        }
        /// <summary>
        /// Works like DrawStructOneSectMethod, but builds tendon sections with
        /// GetTendonSection(station, name). Before drawing, it attaches gear blocks to the dots of
        /// each section.
        /// </summary>
        internal static void DrawTendonOneSectMethod(ContinueBeamTendon cbData, List<double> Lx)
        {
            if (!StyleInit.StyleInitMethod())
                return;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            DocumentLock irldoclockk = Application.DocumentManager.MdiActiveDocument.LockDocument();
            PromptPointResult prPpr = ed.GetPoint("输出图形点位置");
            if (prPpr.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }
            using (Transaction trans0 = db.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockTable bt0 = (BlockTable)trans0.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    BlockTableRecord btr0 = (BlockTableRecord)trans0.GetObject(bt0[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                    List<ContinueBeamTendonDM> tendonSectsOneSect = new List<ContinueBeamTendonDM>();
                    for (int j = 0; j < Lx.Count; j++)
                    {
                        string name = string.Format("{0}-{0}", j + 1);
                        ContinueBeamTendonDM s1 = cbData.GetTendonSection(Lx[j], name);
                        // For each dot in fubanTendonDot, upsideTendonDot and downTendonDot that
                        // has isHaveGear set, GearBlock is looked up by GearName through
                        // cbDataWrap.FindGearBlock. Dots without a gear are left unchanged.
                        for (int i = 0; i < s1.fubanTendonDot.Count; i++)
                        {
                            if (s1.fubanTendonDot[i].isHaveGear)
                            {
                                s1.fubanTendonDot[i].GearBlock = cbData.cbDataWrap.FindGearBlock(s1.fubanTendonDot[i].GearName);
                            }
                        }
                        for (int i = 0; i < s1.upsideTendonDot.Count; i++)
                        {
                            if (s1.upsideTendonDot[i].isHaveGear)
                            {
                                s1.upsideTendonDot[i].GearBlock = cbData.cbDataWrap.FindGearBlock(s1.upsideTendonDot[i].GearName);
                            }
                        }
                        for (int i = 0; i < s1.downTendonDot.Count; i++)
                        {
                            if (s1.downTendonDot[i].isHaveGear)
                            {
                                s1.downTendonDot[i].GearBlock = cbData.cbDataWrap.FindGearBlock(s1.downTendonDot[i].GearName);
                            }
                        }
                        tendonSectsOneSect.Add(s1);
                    }
                    Vector3d V3dpt = prPpr.Value.GetAsVector(); ;
                    //画截面
                    for (int i = 0; i < tendonSectsOneSect.Count; i++)
                    {
                        DotNetEntity dne = new DotNetEntity();
                        dne.SetManagedObject(tendonSectsOneSect[i]);
                        // Uses the same fixed 15000-unit vertical spacing as the structural
                        // sections.
                        dne.Position = new Point3d(V3dpt.X, V3dpt.Y - 15000 * i, 0);

                        btr0.AppendEntity(dne);
                        trans0.AddNewlyCreatedDBObject(dne, true);
                    }
                    trans0.Commit();
                }
                catch (System.Exception)
                {
                    trans0.Dispose();
                    MessageBox.Show("操作失败。");
                }
            }
            BlockOperator.AutoExplodeNetEntities();
            irldoclockk.Dispose();

        }
        /// <summary>
        /// Prompts in order for a reference point on the beam top, a tendon name without spaces, a
        /// type keyword and a polyline selection. Cancelling any prompt releases the lock and
        /// returns. Unlike the Draw methods, it does not call StyleInit.
        /// </summary>
        internal static void AddTendonMethod(ContinueBeamTendon cbBeamTendon)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            DocumentLock irldoclockk = Application.DocumentManager.MdiActiveDocument.LockDocument();

            PromptPointResult ptpr = ed.GetPoint("\n输入钢束参考点(梁顶缘)");
            if (ptpr.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }
            PromptStringOptions prTdName = new PromptStringOptions("\n输入钢束名称");
            prTdName.AllowSpaces = false;
            PromptResult prTdResult = ed.GetString(prTdName);
            if (prTdResult.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }
            // A non-null result from FindTendon means the name is already used, so the tendon is
            // not added.
            if (cbBeamTendon.FindTendon(prTdResult.StringResult) != null)
            {
                MessageBox.Show("该钢束已经存在,操作取消");
                irldoclockk.Dispose();
                return;
            }
            PromptKeywordOptions prTdType=new PromptKeywordOptions("\n输入钢束类型");
            prTdType.Keywords.Add("F(腹板钢束)");
            prTdType.Keywords.Add("T(顶板钢束)");
            prTdType.Keywords.Add("D(底板钢束)");
            PromptResult prTdGJ = ed.GetKeywords(prTdType);
            if (prTdGJ.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }

            PromptSelectionOptions prso = new PromptSelectionOptions();
            prso.MessageForAdding = "\n选择多义线作为钢束";
            // Group code 0 is the entity type, so only LWPOLYLINE entities can be selected.
            TypedValue[] tvs = new TypedValue[]{
	                                   new TypedValue(0,"LWPOLYLINE")
                                       };
            SelectionFilter filter = new SelectionFilter(tvs);

            PromptSelectionResult psr = ed.GetSelection(prso, filter);
            if (psr.Status != PromptStatus.OK)
            {
                irldoclockk.Dispose();
                return;
            }
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

                ObjectId[] ids = psr.Value.GetObjectIds();
                // Only the first picked polyline sets the shape. It is moved so the reference
                // point on the beam top becomes the origin, then normalized; one tendon is added
                // with this shape under the given name.
                Polyline cs = (Polyline)trans.GetObject(ids[0], OpenMode.ForWrite);
                cs = (Polyline)AcadAssist.CloneCurve(cs);
                // Displacing by the negative of the reference vector moves the reference point to
                // the origin; a vertex at (12000, 3000) with reference (10000, 5000) becomes
                // (2000, −2000).
                cs.TransformBy(Matrix3d.Displacement(-ptpr.Value.GetAsVector()));
                cs = (Polyline)AcadAssist.CloneCurve(cs);
                cs = (Polyline)AcadAssist.NormalizeCurve(cs);
                // Every branch ends the loop on its first pass, so at most one tendon is added
                // however many polylines are picked. An unknown keyword throws out of the using
                // block without committing.
                for (int i = 0; i < ids.Length; i++)
                {
                    TendenMutilLM userTendonMutilLM = new TendenMutilLM();
                    // Each entry's offset lists start empty and millir starts false before the
                    // chosen branch fills them.
                    userTendonMutilLM.zfOffsets.Clear(); userTendonMutilLM.bfOffsets.Clear();
                    userTendonMutilLM.lmOffset.Clear(); userTendonMutilLM.millir = false;

                    Polyline tenCrv = (Polyline)trans.GetObject(ids[i], OpenMode.ForRead);
                    if (prTdGJ.StringResult == "F(腹板钢束)")
                    {
                        TendonControlDataFUser tendonControlDataFUser = new TendonControlDataFUser();
                        tendonControlDataFUser.tendonName = prTdResult.StringResult;
                        tendonControlDataFUser.tendonType = TendonType.FuBanTendon;
                        // The tendon shape comes from the shifted, normalised first polyline cs,
                        // converted by ConverToCircleCurve, not from tenCrv.
                        tendonControlDataFUser.UserTendon = AcadAssist.ConverToCircleCurve(cs);
                        //偏移量0
                        userTendonMutilLM.zfOffsets.Add(0);
                        // The second offset list receives half of NormalSect.Fbl.
                        userTendonMutilLM.bfOffsets.Add(cbBeamTendon.cbDataWrap.cbStructData.NormalSect.Fbl * 0.5);
                        userTendonMutilLM.tendonData = tendonControlDataFUser;
                        cbBeamTendon.userTendon.Add(userTendonMutilLM);
                        break;
                    }
                    else if (prTdGJ.StringResult == "T(顶板钢束)")
                    { MessageBox.Show("目前不支持顶板钢束"); break; }
                    else if (prTdGJ.StringResult == "D(底板钢束)")
                    { MessageBox.Show("目前不支持底板钢束"); break; }
                    else throw new System.Exception("keyword error");

                }

                trans.Commit();
            }
            irldoclockk.Dispose();
        }
    }
}
