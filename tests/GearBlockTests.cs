/*
 * Exercises the gear-block drawing along two paths: the drawing command called directly, and the
 * browser's form with its draw button. It also covers the shared drawing helpers: style setup,
 * chains of dimensions, fillets, and curve offset and trim. Each test starts a drawing through
 * Host. Host queues the typed prompt answers on Console input before anything prompts for them.
 * The tests then read model space back and check text, layers, dimensions and the document's lock
 * count.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Xunit;

namespace Tests
{
    public class GearBlockTests
    {
        [Fact]
        public void DrawGearBlockPutsFourViewsAndPrintsTheVolumeInCubicMetres()
        {
            // The single queued answer "1000,500" answers the point prompt, so the X of 1000 is
            // the base that the section title's position is checked against below.
            var doc = Host.NewDrawing("1000,500");
            var output = new StringWriter();
            // Console output is process-wide, so it is swapped for a StringWriter only around the
            // drawing call. Standard output is reopened with AutoFlush right after, so later
            // writes still reach the console.
            Console.SetOut(output);
            var gear = new GearBlockData();
            GearBlockCommand.DrawGearBlockMethod(gear);
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });

            var texts = Host.Entities<DBText>(doc);
            // Single makes Title an assertion too: each title it looks up must occur exactly once.
            DBText Title(string s) => texts.Single(t => t.TextString == s);
            // The section title is expected twice, unlike the elevation and plan titles.
            Assert.Equal(2, texts.Count(t => t.TextString == "T1齿块断面"));
            Assert.True(Title("T1齿块立面").Position.Y > Title("T1齿块平面").Position.Y + 1000);
            // One of the two section titles must sit exactly 8000 to the right of the picked X of
            // 1000.
            Assert.Contains(texts, t => t.TextString == "T1齿块断面" && Math.Abs(t.Position.X - (1000 + 8000)) < 1e-6);
            Assert.All(Host.Entities<Entity>(doc), e => Assert.Contains(e.Layer, new[] { "GZ1", "GZ3", "GS", "CEN", "DIM" }));
            // Exactly four entities are expected on layer GS.
            Assert.Equal(4, Host.Entities<Entity>(doc).Count(e => e.Layer == "GS"));

            // The expected volume is worked from the default data with a 15° angle in radians and
            // heights of 200 and 170. With tan 15° ≈ 0.26795, the bracket is 99.14 + 500 + 1380.86
            // ≈ 1980.0, so end ≈ 1,188,002. The result is (150,000 + 1,188,002) × 0.5 × 370 / 1e9
            // ≈ 0.2475 m3.
            double a = 15 * Math.PI / 180, hBeam = 450 - 250, hGear = 170;
            double end = 600 * (Math.Tan(a) * hBeam + Math.Tan(a) * hGear + 500 + (hBeam + hGear) / Math.Tan(a));
            double m3 = (300 * 500 + end) * 0.5 * (hBeam + hGear) / 1e9;
            // The pattern accepts plain and exponent notation. If it does not match, the captured
            // output is shown in the failure message. The number is parsed with the invariant
            // culture and compared to 6 decimal places.
            var m = Regex.Match(output.ToString(), @"混凝土数量:([0-9.Ee+-]+)m3");
            Assert.True(m.Success, output.ToString());
            Assert.Equal(m3, double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), 6);
            // A lock count of 0 shows the command released the document lock it held while
            // drawing.
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void ACancelledPointDrawsNothingAndReleasesTheLock()
        {
            // The empty answer leaves a blank line on Console input, which cancels the point
            // prompt.
            var doc = Host.NewDrawing("");
            GearBlockCommand.DrawGearBlockMethod(new GearBlockData());
            Assert.Empty(Host.Entities<Entity>(doc));
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void TheBrowserOpensThePlainFormWhoseDrawButtonDrawsTheEditedBlock()
        {
            var doc = Host.NewDrawing("0,0");
            // The browser is disposed when the block ends; the edited data lives on in the static
            // BridgeBrowser.entities.
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                // Single asserts the tree has exactly one top-level node with this text.
                TreeNode node = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "齿块");
                var form = Assert.IsType<EntityForm>(BridgeBrowser.GetNodeForm(node));
                // The name box is found by its default text "T1" and renamed, so the drawn titles
                // show whether the edit reached the data.
                form.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>()
                    .Single(t => t.Text == "T1").Text = "T9";
                form.Show();
                Host.FormButton(form, "绘图").PerformClick();
                form.Close();
            }
            // The rename is read back from the shared static entity list. Host disables test
            // parallelization because tests share this static list.
            Assert.Equal("T9", ((GearBlockData)BridgeBrowser.entities.Single(e => e is GearBlockData)).name);
            Assert.Contains(Host.Entities<DBText>(doc), t => t.TextString == "T9齿块平面");
        }
    }

    /// <summary>
    /// Calls the drawing helpers on their own, with no form or prompt, except StyleInit, which
    /// needs an open drawing.
    /// </summary>
    public class DrawingCoreTests
    {
        [Fact]
        public void StyleInitCreatesLayersAndStylesOnce()
        {
            var doc = Host.NewDrawing();
            // StyleInit is called twice. The second call must still succeed and keep the same text
            // style id, and the table counts below show that nothing is added twice.
            Assert.True(StyleInit.StyleInitMethod());
            var textStyle = CommonSimbel.textStyleId;
            Assert.True(StyleInit.StyleInitMethod());
            Assert.Equal(textStyle, CommonSimbel.textStyleId);
            using (var t = doc.Database.TransactionManager.StartTransaction())
            {
                var layers = (LayerTable)t.GetObject(doc.Database.LayerTableId, OpenMode.ForRead);
                Assert.Equal(10, layers.Cast<ObjectId>().Count());
                Assert.True(layers.Has(CommonLayer.gslayer));
                Assert.Equal(2, ((DimStyleTable)t.GetObject(doc.Database.DimStyleTableId, OpenMode.ForRead)).Cast<ObjectId>().Count());
            }
        }

        [Fact]
        public void PointChainsMergeEqualNeighbouringSpacings()
        {
            var block = new DatabaseToAcad(10);
            // The points give spacings of 100, 100, 100, 0 and 50. The three equal 100s merge into
            // one "3×100" dimension that measures 300. The zero gap between the repeated 300s adds
            // no dimension. The 50 keeps its measured text, shown as an empty override. The
            // dimension line lands at -5 + -80 = -85.
            block.AddDimToPointsHori(new Point3d(0, -5, 0), -80, new[] { 0, 100, 200, 300, 300, 350 }.Select(x => new Point3d(x, 0, 0)).ToList());
            var dims = block.result.Cast<RotatedDimension>().ToList();
            Assert.Equal(new[] { "3×100", "" }, dims.Select(d => d.DimensionText));
            Assert.Equal(new[] { 300.0, 50.0 }, dims.Select(d => d.Measurement));
            Assert.All(dims, d => Assert.Equal(-85, d.DimLinePoint.Y));
        }

        [Fact]
        public void ArcFilletTouchesBothLegsAtTheRadius()
        {
            // The legs meet at (100,0), one running along +X and one along +Y. A radius of 20
            // pulls each tangent point back 20 along its leg, to (80,0) and (100,20). The quarter
            // arc's bulge is tan(90°/4) = tan(π/8) ≈ 0.4142.
            Polyline pl = CalveFen.Acad2012Helper.GetArcFillet(new Point3d(0, 0, 0), new Point3d(100, 0, 0), new Point3d(100, 100, 0), 20);
            Assert.Equal(0, pl.GetPoint2dAt(0).GetDistanceTo(new Point2d(80, 0)), 9);
            Assert.Equal(0, pl.GetPoint2dAt(1).GetDistanceTo(new Point2d(100, 20)), 9);
            Assert.Equal(Math.Tan(Math.PI / 8), pl.GetBulgeAt(0), 9);
        }

        [Fact]
        public void CurveHelpersExtendLinesOffsetCornersAndTrimInOrder()
        {
            var corner = new Polyline();
            corner.AddVertexAt(0, new Point2d(0, 100), 0, 0, 0);
            corner.AddVertexAt(1, new Point2d(0, 0), 0, 0, 0);
            corner.AddVertexAt(2, new Point2d(100, 0), 0, 0, 0);
            // a short line is taken as unbounded
            var hit = CalveFen.Acad2012Helper.GetIntersectionPoint(corner, new Line(new Point3d(50, 50, 0), new Point3d(50, 40, 0)));
            // The vertical through X = 50 meets the bottom leg at (50,0), well beyond the short
            // line's own ends.
            Assert.Equal(0, hit.DistanceTo(new Point3d(50, 0, 0)), 9);
            // offsetting to the right of travel moves the corner outwards, joined at the corner
            var off = (Polyline)CalveFen.Acad2012Helper.GetOffsetCurveToRight(corner, 10);
            Assert.Equal(3, off.NumberOfVertices);
            // Moving down the first leg, right is -X; moving along the second leg, right is -Y. So
            // the corner (0,0) moves to (-10,-10).
            Assert.Equal(0, off.GetPoint3dAt(1).DistanceTo(new Point3d(-10, -10, 0)), 9);
            // The first point passed lies further along the polyline than the second. The result
            // starts at the first point anyway and runs 50 back to the corner and 50 up, 100 in
            // all.
            var mid = CalveFen.Acad2012Helper.TrimCurveGetMid(corner, new Point3d(50, 0, 0), new Point3d(0, 50, 0));
            Assert.Equal(new Point3d(50, 0, 0), mid.StartPoint);
            Assert.Equal(100, mid.GetDistAtPoint(mid.EndPoint), 9);
        }
    }
}
