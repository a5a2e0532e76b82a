/*
 * Tests how drawing frames and proxy blocks turn into real drawing entities. One test inserts the
 * shipped frame file as a scaled block reference. Another checks the message and the model-space
 * fallback frame drawn when that file is missing. The last explodes DotNetEntity proxies into the
 * geometry their blocks draw. Polyline extents are compared through Box.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using GARMERIO;
using GARMERIO.Command;
using Jalrimex;
using Xunit;

namespace Tests
{
    public class PlacedBlockTests
    {
        /// <summary>
        /// Returns [minX, minY, maxX, maxY] over the vertices only; arc bulges are not taken into
        /// account.
        /// </summary>
        static double[] Box(Polyline pl)
        {
            var xs = Enumerable.Range(0, pl.NumberOfVertices).Select(i => pl.GetPoint2dAt(i).X).ToList();
            var ys = Enumerable.Range(0, pl.NumberOfVertices).Select(i => pl.GetPoint2dAt(i).Y).ToList();
            return new[] { xs.Min(), ys.Min(), xs.Max(), ys.Max() };
        }

        [Fact]
        public void TheShippedFrameIsInsertedAsAScaledBlockReference()
        {
            var doc = Host.NewDrawing();
            // The frame is inserted at (1000,2000) with scale 100.
            InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, 100, new Point3d(1000, 2000, 0));

            var br = Host.Entities<BlockReference>(doc).Single();
            Assert.Single(Host.Entities<Entity>(doc));
            Assert.Equal(new Point3d(1000, 2000, 0), br.Position);
            Assert.Equal(100, br.ScaleFactors.X);
            using (Transaction t = doc.Database.TransactionManager.StartTransaction())
            {
                var btr = (BlockTableRecord)t.GetObject(br.BlockTableRecord, OpenMode.ForRead);
                Assert.Equal(CommonSimbel.FrameBlock, btr.Name);
                var pls = btr.Cast<ObjectId>().Select(id => t.GetObject(id, OpenMode.ForRead)).OfType<Polyline>().ToList();
                // The outer box is the 420 × 297 sheet, hanging below the block origin. The inner
                // box is set 30 in from the left and 10 in from the other three sides.
                Assert.Equal(new[] { 0, -297, 420, 0.0 }, Box(pls[0]));
                Assert.Equal(new[] { 30, -287, 410, -10.0 }, Box(pls[1]));
            }
        }

        [Fact]
        public void AMissingFrameFileShowsTheMessageAndDrawsTheFallbackFrame()
        {
            var doc = Host.NewDrawing();
            // FrameFile is static, so it is restored in finally and later tests see the shipped
            // file again.
            string file = CommonSimbel.FrameFile, message;
            CommonSimbel.FrameFile = "missing.dxf";
            try { message = Host.CatchMessageBox(() => InsertDocAsBlock.InsertBlock(CommonSimbel.FrameFile, CommonSimbel.FrameBlock, 100, new Point3d(1000, 2000, 0))); }
            finally { CommonSimbel.FrameFile = file; }

            Assert.StartsWith("文件不存在。", message);
            Assert.EndsWith("missing.dxf", message);
            Assert.Empty(Host.Entities<BlockReference>(doc));
            var boxes = Host.Entities<Polyline>(doc).Select(Box).ToList();
            Assert.Equal(3, boxes.Count);
            // The fallback matches the block's boxes scaled by 100 and moved to (1000,2000). For
            // the inner box, X runs 1000 + 30 × 100 = 4000 to 1000 + 410 × 100 = 42000. Y runs
            // 2000 - 287 × 100 = -26700 to 2000 - 10 × 100 = 1000. Rounding to 6 places absorbs
            // floating error.
            Assert.Equal(new[] { 1000, 2000 - 29700, 1000 + 42000, 2000.0 }, boxes[0]);
            Assert.Equal(new[] { 4000, 2000 - 28700, 42000, 1000.0 }, boxes[1].Select(v => System.Math.Round(v, 6)));
        }

        [Fact]
        public void AutoExplodeReplacesEachDotNetEntityByItsBlockDrawnAtItsPosition()
        {
            var doc = Host.NewDrawing();
            var block = new KuoDaBaseBlockPM();
            var dnet = new DotNetEntity { Position = new Point3d(10000, 20000, 0) };
            dnet.SetManagedObject(block);
            using (Transaction t = doc.Database.TransactionManager.StartTransaction())
            {
                Host.ModelSpaceForWrite(t, doc).AppendEntity(dnet);
                // The proxy is committed first so it has a handle the selection prompt can be
                // answered with.
                t.AddNewlyCreatedDBObject(dnet, true);
                t.Commit();
            }
            // The handle in hex is typed as the answer to the selection prompt.
            Host.Answer(dnet.Handle.ToString("X"));
            var filter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "TXDOTNETENTITYPROXY") });
            // Confirms the proxy can be selected under its DXF start name before the explode runs.
            Assert.Equal(PromptStatus.OK, doc.Editor.GetSelection(new PromptSelectionOptions(), filter).Status);
            // WorldDraw captures the block's own drawables to compare against the entities the
            // explode leaves behind.
            var wd = new WorldDraw();
            Assert.True(block.WorldDraw(wd));

            BlockOperator.AutoExplodeNetEntities();

            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            Assert.Equal(wd.Geometry.Drawables.Count, Host.Entities<Entity>(doc).Count);
            // The exploded polyline and the one from WorldDraw have the same box: 5000 by 3000,
            // centred on the proxy's position (10000,20000).
            Assert.Equal(new[] { 7500, 18500, 12500, 21500.0 }, Box(Host.Entities<Polyline>(doc).Single()));
            Assert.Equal(new[] { 7500, 18500, 12500, 21500.0 }, Box(wd.Geometry.Drawables.OfType<Polyline>().Single()));
        }
    }
}
