/*
 * Places a drawing frame in the model space of the active AutoCAD document. InsertBlock first
 * calls InsertDocumentBlock2, which loads a frame block from a DXF file in the FrameFile folder
 * beside the assembly and commits that in its own transaction. InsertBlock then opens a second
 * transaction. If the requested block name exists by then, it inserts a scaled reference to it;
 * otherwise it draws a fallback outer rectangle, inner border and strip line through
 * DatabaseToAcad. The load has to run first so that the second transaction can see the new block
 * definition.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using System.Reflection;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace GARMERIO
{
    class InsertDocAsBlock
    {

        /// <summary>
        /// 外部图框的插入
        /// </summary>
        /// <param name="blockname">图块中的名称</param>
        /// <param name="scale">插入放大系数</param>
        /// <param name="insertPoint">插入点</param>
        internal static void InsertBlock(string blockfileNotUsed, string blockname, double scale, Point3d insertPoint)
        {
            // This runs and commits before the transaction below starts, so bt.Has can find a
            // block loaded just now. The parameterless overload loads CommonSimbel.FrameBlock,
            // which need not equal blockname.
            InsertDocumentBlock2();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction trans1 = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans1.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord btr0 = (BlockTableRecord)trans1.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                if (bt.Has(blockname))
                {
                    BlockTableRecord btr1 = (BlockTableRecord)trans1.GetObject(bt[blockname], OpenMode.ForWrite);
                    BlockReference br1 = new BlockReference(insertPoint, btr1.Id);
                    br1.ScaleFactors = new Scale3d(scale);
                    btr0.AppendEntity(br1);
                    trans1.AddNewlyCreatedDBObject(br1, true);
                }
                else
                {
                    DatabaseToAcad db2 = new DatabaseToAcad(scale);
                    db2.result.Clear();
                    double footAc = 10;
                    double footAl = 30;
                    double btit = 15;
                    // With these margins the inner border is 420 - 10 - 30 = 380 wide and 297 - 2
                    // * 10 = 277 high, leaving 30 on the left and 10 on the other sides.
                    double widthd = 420 - footAc - footAl;
                    double widtha = 297 - footAc * 2;

                    Point3d p3 = new Point3d(insertPoint.X + 210, insertPoint.Y - 148.5, 0);

                    // Relative to insertPoint, p4 is (30 + 190, -10 - 138.5) = (220, -148.5), so
                    // the inner border spans x 30 to 410 and y -10 to -287.
                    Point3d p4 = new Point3d(insertPoint.X + footAl + widthd / 2, insertPoint.Y - footAc - widtha / 2, 0);
                    db2.AddCenterSquare(p3, 420, 297, CommonLayer.zerolayer);

                    Polyline pl1 = new Polyline();
                    pl1.AddVertexAt(0, new Point2d(p4.X - widthd / 2, p4.Y + widtha / 2), 0.0, 0.006, 0.006);
                    pl1.AddVertexAt(1, new Point2d(p4.X + widthd / 2, p4.Y + widtha / 2), 0.0, 0.006, 0.006);
                    pl1.AddVertexAt(2, new Point2d(p4.X + widthd / 2, p4.Y - widtha / 2), 0.0, 0.006, 0.006);
                    pl1.AddVertexAt(3, new Point2d(p4.X - widthd / 2, p4.Y - widtha / 2), 0.0, 0.006, 0.006);
                    pl1.Closed = true;
                    db2.AddCurve(pl1, CommonLayer.zerolayer);

                    Polyline pl2 = new Polyline();
                    pl2.AddVertexAt(0, new Point2d(p4.X - widthd / 2, p4.Y - widtha / 2 + btit), 0.0, 0.006, 0.006);
                    pl2.AddVertexAt(1, new Point2d(p4.X + widthd / 2, p4.Y - widtha / 2 + btit), 0.0, 0.006, 0.006);
                    db2.AddCurve(pl2, CommonLayer.zerolayer);
                    // The geometry is built at unit size and then scaled about insertPoint, so
                    // insertPoint stays fixed and every offset above is multiplied by scale.
                    db2.TransformBy(Matrix3d.Scaling(scale, insertPoint));

                    db2.AddToAutoCAD(trans1, btr0); ;
                }
                trans1.Commit();

            }

        }
        internal static void InsertDocumentBlock2()
        {
            InsertDocumentBlock2(CommonSimbel.FrameFile, CommonSimbel.FrameBlock);
        }
        internal static void InsertDocumentBlock2(string blockfile, string blockname)
        {
            if (blockfile == blockname)
            {
                throw new System.Exception("图框文件名和图框块名必须不同");
            }
        
            string asmFile = Assembly.GetExecutingAssembly().Location;
            string asmPath = System.IO.Path.GetDirectoryName(asmFile);
            // The DXF is looked up as the assembly folder, then FrameFile, then blockfile. If the
            // file is missing, a message box is shown and the drawing is left untouched.
            string filepath = System.IO.Path.Combine(System.IO.Path.Combine(asmPath, "FrameFile"), blockfile);
            if(!System.IO.File.Exists(filepath))
            {
                MessageBox.Show("文件不存在。\r\n" + filepath);
                return;
            }
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                if (!bt.Has(blockname))
                {
                    try
                    {
                        // A database created with both flags false is empty and has no document,
                        // so DxfIn can fill it from the file. Insert then turns its model space
                        // into a block definition named blockname in the active drawing.
                        Database bdb = new Database(false, false);
                        bdb.DxfIn(filepath,null);
                        db.Insert(blockname, bdb, true);
                    }
                    catch (System.Exception e)
                    {
                        // A failure is written to the command line and swallowed. InsertBlock then
                        // carries on and draws its own frame if the block is still absent.
                        ed.WriteMessage("操作取消,导入文件" + blockfile + "错误," + e.Message);
                    }
                }
                trans.Commit();
            }
        }
    }
}
