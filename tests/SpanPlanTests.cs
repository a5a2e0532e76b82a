/*
 * These tests drive the span plan commands against a fresh drawing. AddSpanCurves puts five lines
 * into model space and returns their hex handles. SetCurves matches each handle to the same-index
 * name in CurveFields and stores a clone of that curve in the block's private field. One test
 * works through the browser form: the curve handles and an insertion point are handed to
 * Host.Answer first, then the form's buttons are clicked. The other tests call the command methods
 * directly and count the entities drawn.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Jalrimex;
using Xunit;

namespace Tests
{
    public class SpanPlanTests
    {
        /// <summary>A 20 m span, about 12 m wide, in a millimetre drawing: centre line, deck edges, skewed pier lines.</summary>
        static string[] AddSpanCurves(Document doc, double width = 12000)
        {
            // h is half the width and e a twelfth of it, so for 12000 the deck edges sit near y =
            // ±6000 and the pier lines run from y = -7000 to 7000, overshooting both edges by e.
            double h = width / 2, e = width / 12;
            // The order must match CurveFields. The centre line is at y = 500, the edges are not
            // parallel, and the pier lines lean from x = 0 to 500 and from 20000 to 19500, so both
            // are skewed.
            var curves = new Curve[]
            {
                new Line(new Point3d(-1000, 500, 0), new Point3d(21000, 500, 0)),
                new Line(new Point3d(-1000, h + 500, 0), new Point3d(21000, h, 0)),
                new Line(new Point3d(-1000, -h + 500, 0), new Point3d(21000, -h, 0)),
                new Line(new Point3d(0, -h - e, 0), new Point3d(e / 2, h + e, 0)),
                new Line(new Point3d(20000, -h - e, 0), new Point3d(20000 - e / 2, h + e, 0)),
            };
            using (var t = doc.Database.TransactionManager.StartTransaction())
            {
                var ms = Host.ModelSpaceForWrite(t, doc);
                foreach (var c in curves) { ms.AppendEntity(c); t.AddNewlyCreatedDBObject(c, true); }
                t.Commit();
            }
            // Handles are read only after the curves are appended to the database, because a curve
            // outside it has no handle to match.
            return curves.Select(c => c.Handle.ToString("X")).ToArray();
        }

        /// <summary>The curve fields of a span plan block, in the order AddSpanCurves adds the curves.</summary>
        static readonly string[] CurveFields = { "user_curveZX", "user_cvBoardUp", "user_cvBoardDn", "user_pierline1", "user_pierline2" };

        /// <summary>
        /// handles must hold at least five entries in AddSpanCurves order. Single throws if a
        /// handle matches no curve or more than one.
        /// </summary>
        static void SetCurves(object block, Document doc, string[] handles)
        {
            using (var t = doc.Database.TransactionManager.StartTransaction())
                for (int i = 0; i < CurveFields.Length; i++)
                {
                    var curve = Host.Entities<Curve>(doc).Single(c => c.Handle.ToString("X") == handles[i]);
                    // The fields are non-public instance fields, so they are reached through
                    // reflection; each gets a clone rather than the database entity.
                    block.GetType().GetField(CurveFields[i], System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(block, curve.Clone());
                }
        }

        [Fact]
        public void TheHollowSlabPlanIsDrawnFromTheBrowserWithItsFrameAndDivisionLines()
        {
            var doc = Host.NewDrawing();
            string[] handles = AddSpanCurves(doc);
            // The five handles come first and then the insertion point, which the last assertion
            // checks against the centre line.
            Host.Answer(handles.Concat(new[] { "50000,0" }).ToArray());
            KXBData data;
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                TreeNode node = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "空心板布置图");
                data = (KXBData)BridgeBrowser.entities.Single(e => e is KXBData);
                var form = Assert.IsType<kxbForm>(BridgeBrowser.GetNodeForm(node));
                var table = form.Controls.OfType<TableLayoutPanel>().Single();
                var controls = table.Controls.Cast<Control>().ToList();
                // A field's editor is the control that directly follows the label bearing the
                // field's name in the table.
                Control EditorOf(string field) => controls[controls.FindIndex(c => c is Label && c.Text == field) + 1];
                EditorOf("m_drawScale").Text = "1000";
                form.Show();
                // The buttons are clicked in CurveFields order, the same order in which the
                // handles were handed to Host.Answer.
                foreach (string f in CurveFields)
                    ((Button)EditorOf(f)).PerformClick();
                Host.FormButton(form, "绘图").PerformClick();
                form.Close();
            }
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            Assert.Single(Host.Entities<BlockReference>(doc));
            // 12 boards of 990 and two edge boards: 13 inner division lines plus the two outer ones
            var division = Host.Entities<Line>(doc).Where(l => l.Layer == CommonLayer.gz1layer || l.Layer == CommonLayer.gz2layer).ToList();
            // The count is a lower bound, so extra lines on these two layers do not fail the test.
            Assert.True(division.Count >= 13);
            Assert.Contains(Host.Entities<RotatedDimension>(doc), d => d.DimensionText.StartsWith("12×990"));
            Assert.StartsWith("6*990", data.kxbBlock.widthOffsetUpL);
            // the two 0.02 m joints at the pier lines are dimensioned at their drawn 20 mm
            Assert.Equal(2, Host.Entities<RotatedDimension>(doc).Count(d => Math.Abs(d.Measurement - 20) < 1e-6));
            // the plan's start point lands on the picked point
            Assert.Contains(Host.Entities<Line>(doc), l => l.Layer == CommonLayer.cenlayer && l.GetClosestPointTo(new Point3d(50000, 0, 0), false).DistanceTo(new Point3d(50000, 0, 0)) < 1);
        }

        [Fact]
        public void TheUnitChecksAndAMissingCurveStopTheCommand()
        {
            var doc = Host.NewDrawing();
            // A width of 60 in a millimetre drawing is below the 100 the unit check allows, so the
            // message comes back.
            var block = new KXBBlock { m_drawScale = 1000, drawDimension = false };
            SetCurves(block, doc, AddSpanCurves(doc, 60));
            // The count taken here lets the last assertion show that neither failing call added
            // any entity.
            int before = Host.Entities<Entity>(doc).Count;
            Assert.Equal("毫米单位,桥宽却小于100,单位可能错了。", Host.CatchMessageBox(() => KXBCommand.DrawKXBBBTMethod(block)));
            block.user_pierline2 = null;
            // With a pier line missing, no message box is shown, yet nothing is drawn either.
            Assert.Null(Host.CatchMessageBox(() => KXBCommand.DrawKXBBBTMethod(block)));
            Assert.Equal(before, Host.Entities<Entity>(doc).Count);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void BoxAndTGirderPlansDrawGirdersWetJointsAndLengths(int structType)
        {
            var doc = Host.NewDrawing();
            var box = new BeamBoxBlock { m_drawScale = 1000, structType = structType, isDrawBeam = true };
            SetCurves(box, doc, AddSpanCurves(doc));
            // The command is answered with the origin as its insertion point.
            Host.Answer("0,0");
            BeamBoxCommand.DrawBeamBoxBBTMethod(box);
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            var hatches = Host.Entities<Hatch>(doc);
            Assert.Equal(3, hatches.Count);
            Assert.All(hatches, h => Assert.Equal("ANSI31", h.PatternName));
            Assert.Equal(4, Host.Entities<DBText>(doc).Count(t => t.TextString.Contains("中心线")));
            Assert.Equal(2, Host.Entities<DBText>(doc).Count(t => t.TextString == "分孔线桩号"));
            // the two 0.04 m joints at the pier lines are dimensioned at their drawn 40 mm
            Assert.Equal(2, Host.Entities<RotatedDimension>(doc).Count(d => Math.Abs(d.Measurement - 40) < 1e-6));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(1, false)]
        [InlineData(0, true)]
        [InlineData(1, true)]
        public void PickedRibLinesKeepTheirStationsAndSkews(int structType, bool rightToLeft)
        {
            var doc = Host.NewDrawing();
            var box = new BeamBoxBlock { m_drawScale = 1000, structType = structType, isDrawBeam = true, isUserhgbCount = false };
            SetCurves(box, doc, AddSpanCurves(doc));
            // ribs at x = 5000 (skewed), 10000 and 15000 (square); the plan starts where the first
            // pier line crosses the centre line, at x = 267.86, so they cross y = 0 at 5263.4,
            // 9732.1 and 14732.1
            var ribs = new[] { new Line(new Point3d(5000, -8000, 0), new Point3d(6000, 8000, 0)), new Line(new Point3d(10000, -8000, 0), new Point3d(10000, 8000, 0)), new Line(new Point3d(15000, -8000, 0), new Point3d(15000, 8000, 0)) };
            // Reversing the ribs checks that their stations and skews do not depend on the order
            // they were picked in.
            box.user_hgbLines.AddRange(rightToLeft ? ribs.Reverse() : ribs);
            Host.Answer("0,0");
            BeamBoxCommand.DrawBeamBoxBBTMethod(box);
            // Only centre-layer lines whose endpoints lie on opposite sides of y = 0 are kept,
            // because the product of the two Y values is then negative.
            var cen = Host.Entities<Line>(doc).Where(l => l.Layer == CommonLayer.cenlayer && l.StartPoint.Y * l.EndPoint.Y < 0).ToList();
            // Single fails unless exactly one kept line has both endpoints within 100 of x.
            Line At(double x) => Assert.Single(cen, l => Math.Abs(l.StartPoint.X - x) < 100 && Math.Abs(l.EndPoint.X - x) < 100);
            // Skew is dx over dy, so it is 0 for a square line and 1000 / 16000 = 0.0625 for the
            // first rib.
            double Skew(Line l) => (l.EndPoint.X - l.StartPoint.X) / (l.EndPoint.Y - l.StartPoint.Y);
            // The first pier line meets y = 500 at x = 500 × 7500 / 14000 = 267.86. The first rib
            // meets it at 5000 + 1000 × 8500 / 16000 = 5531.25, and 5531.25 - 267.86 = 5263.4.
            Line r1 = At(5263.4), r2 = At(9732.1), r3 = At(14732.1);
            Assert.Equal(Skew(r2), Skew(r3), 6);
            // The skewed rib must keep a lean clearly larger than the square ones; its own is
            // 0.0625.
            Assert.True(Skew(r1) - Skew(r2) > 0.03);
        }
    }
}
