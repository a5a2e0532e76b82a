/*
 * Makes sure the current drawing has the layers, the CENTER linetype, and the text and dimension
 * styles that the drawing code uses, and stores their ids in CommonSimbel. Everything runs under
 * one document lock and one transaction. Existing records are reused, missing ones are added, and
 * nothing is committed if a step throws.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace GARMERIO
{
    /// <summary>
    /// 图层和样式的初始化, 缺少时添加, 否则程序出错
    /// </summary>
    public static class StyleInit
    {
        public const string StyleName = "GARMERIO";

        /// <summary>
        /// 在当前图中建立CommonLayer的图层、文字样式和标注样式; 没有当前图时返回false
        /// </summary>
        public static bool StyleInitMethod()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
                return false;
            Database db = doc.Database;
            // The document must be locked when its database is changed outside a command context.
            using (DocumentLock doclock = doc.LockDocument())
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)trans.GetObject(db.LayerTableId, OpenMode.ForWrite);
                foreach (string name in new string[] { CommonLayer.gz1layer, CommonLayer.gz2layer, CommonLayer.gz3layer, CommonLayer.gz4layer,
                    CommonLayer.cenlayer, CommonLayer.dimlayer, CommonLayer.gslayer, CommonLayer.txtlayer, CommonLayer.zerolayer, CommonLayer.gjlayer })
                {
                    if (!lt.Has(name))
                        Add(trans, lt, new LayerTableRecord { Name = name });
                }
                LinetypeTable ltt = (LinetypeTable)trans.GetObject(db.LinetypeTableId, OpenMode.ForRead);
                if (!ltt.Has("CENTER"))
                    db.LoadLineTypeFile("CENTER", "acad.lin");
                // This is read after any load, so the id refers to the CENTER linetype now in the
                // drawing.
                CommonSimbel.lineTypeCENT = ltt["CENTER"];
                TextStyleTable ts = (TextStyleTable)trans.GetObject(db.TextStyleTableId, OpenMode.ForWrite);
                // An existing style of this name is reused unchanged; only a new style gets
                // txt.shx and a width factor of 0.7.
                CommonSimbel.textStyleId = ts.Has(StyleName) ? ts[StyleName] : Add(trans, ts, new TextStyleTableRecord { Name = StyleName, FileName = "txt.shx", XScale = 0.7 });
                DimStyleTable ds = (DimStyleTable)trans.GetObject(db.DimStyleTableId, OpenMode.ForWrite);
                // The dimension style is created after the text style so that a new dimension
                // style can use it for its text.
                CommonSimbel.dimStyleId = ds.Has(StyleName) ? ds[StyleName] : Add(trans, ds, new DimStyleTableRecord { Name = StyleName, Dimtxsty = CommonSimbel.textStyleId });
                trans.Commit();
            }
            return true;
        }

        private static ObjectId Add(Transaction trans, SymbolTable table, SymbolTableRecord record)
        {
            // AddNewlyCreatedDBObject registers the new record with the transaction, so it is kept
            // on Commit.
            ObjectId id = table.Add(record);
            trans.AddNewlyCreatedDBObject(record, true);
            return id;
        }
    }
}
