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
        static double[] Box(Polyline pl)
        {
            var xs = Enumerable.Range(0, pl.NumberOfVertices).Select(i => pl.GetPoint2dAt(i).X).ToList();
            var ys = Enumerable.Range(0, pl.NumberOfVertices).Select(i => pl.GetPoint2dAt(i).Y).ToList();
            return new[] { xs.Min(), ys.Min(), xs.Max(), ys.Max() };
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
                var ms = Host.ModalSpaceForWrite(t, doc);
                ms.AppendEntity(dnet);
                t.AddNewlyCreatedDBObject(dnet, true);
                t.Commit();
            }
            Host.Answer(dnet.Handle.ToString("X"));
            var filter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "TXDOTNETENTITYPROXY") });
            Assert.Equal(PromptStatus.OK, doc.Editor.GetSelection(new PromptSelectionOptions(), filter).Status);
            var wd = new WorldDraw();
            Assert.True(block.WorldDraw(wd));

            BlockOperator.AutoExplodeNetEntities();

            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            Assert.Equal(wd.Geometry.Drawables.Count, Host.Entities<Entity>(doc).Count);
            Assert.Equal(new[] { 7500, 18500, 12500, 21500.0 }, Box(Host.Entities<Polyline>(doc).Single()));
            Assert.Equal(new[] { 7500, 18500, 12500, 21500.0 }, Box(wd.Geometry.Drawables.OfType<Polyline>().Single()));
        }
    }
}
