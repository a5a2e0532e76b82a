/*
 * Draws piers of several upper and lower types, both from the browser form and by calling the
 * command with edited data. Each drawing is then checked against one A3 frame at the pier's
 * dimension scale. Every case must leave no proxy entity, exactly one frame reference at the
 * picked corner, geometry inside the frame, and drawing in all four quarters. The last test checks
 * the two-row paper layout's block positions and its next frame point on its own.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Jalrimex;
using Xunit;

namespace Tests
{
    public class PierTests
    {
        /// <summary>
        /// The frame reference is left out of the extents. The frame hangs down and to the right of
        /// its corner, so geometry must lie within 420 × scale in X and 297 × scale below the
        /// corner.
        /// </summary>
        static void AssertOnTheSheet(Autodesk.AutoCAD.ApplicationServices.Document doc, Point3d corner, double scale)
        {
            var ents = Host.Entities<Entity>(doc).Where(e => !(e is BlockReference)).ToList();
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            var br = Assert.Single(Host.Entities<BlockReference>(doc));
            Assert.Equal(corner, br.Position);
            var ext = new Extents3d();
            ents.ForEach(e => ext.AddExtents(e.GeometricExtents));
            Assert.InRange(ext.MinPoint.X, corner.X, corner.X + 420 * scale);
            Assert.InRange(ext.MaxPoint.X, corner.X, corner.X + 420 * scale);
            Assert.InRange(ext.MinPoint.Y, corner.Y - 297 * scale, corner.Y);
            Assert.InRange(ext.MaxPoint.Y, corner.Y - 297 * scale, corner.Y);
            // the four views fill both halves of the sheet, across and down
            Point3d mid = corner + new Vector3d(210 * scale, -148.5 * scale, 0);
            // Each Contains needs at least one entity wholly inside one quarter: top-left,
            // top-right, bottom-left, then bottom-right of mid.
            Assert.Contains(ents, e => e.GeometricExtents.MaxPoint.X < mid.X && e.GeometricExtents.MinPoint.Y > mid.Y);
            Assert.Contains(ents, e => e.GeometricExtents.MinPoint.X > mid.X && e.GeometricExtents.MinPoint.Y > mid.Y);
            Assert.Contains(ents, e => e.GeometricExtents.MaxPoint.X < mid.X && e.GeometricExtents.MaxPoint.Y < mid.Y);
            Assert.Contains(ents, e => e.GeometricExtents.MinPoint.X > mid.X && e.GeometricExtents.MaxPoint.Y < mid.Y);
        }

        [Fact]
        public void ALineColumnPierOnAPileCapIsDrawnFromTheBrowser()
        {
            // The picked point becomes the frame corner that is checked at the end.
            var doc = Host.NewDrawing("100000,50000");
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                TreeNode node = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "桥墩");
                var form = Assert.IsType<PillarForm>(BridgeBrowser.GetNodeForm(node));
                var controls = form.Controls.OfType<TableLayoutPanel>().Single().Controls.Cast<Control>().ToList();
                // Each label is assumed to be followed directly by its editor in control order, so
                // the editor is the next control after the label.
                Control EditorOf(string field) => controls[controls.FindIndex(c => c is Label && c.Text == field) + 1];
                ((ComboBox)EditorOf("pillarUpSidetype")).SelectedItem = "LineColumn";
                ((ComboBox)EditorOf("pillarDownSidetype")).SelectedItem = "ChenTai";
                form.Show();
                Host.FormButton(form, "绘图").PerformClick();
                form.Close();
            }
            var pier = (PillarData)BridgeBrowser.entities.Single(e => e is PillarData);
            // Checks that the combo's text selection reached the data as the matching enum value.
            Assert.Equal(PillarData.PillarUpType.LineColumn, pier.pillarUpSidetype);
            AssertOnTheSheet(doc, new Point3d(100000, 50000, 0), pier.DimScale);
            // This type draws no cap-beam plan, unlike the cap-beam pier on piles further down.
            Assert.DoesNotContain(Host.Entities<DBText>(doc), t => t.TextString == "盖梁平面");
            // the side view shows the cross tie beam under the column, with its depth dimensioned
            Assert.Contains(Host.Entities<RotatedDimension>(doc), d => d.Rotation == Math.PI / 2 && Math.Abs(d.Measurement - pier.columnLine.blockLM.xlH) < 1e-6);
            // The lock is released after a run started from the form's button as well.
            Assert.Equal(0, doc.LockCount);
        }

        /// <summary>
        /// The cases cover a wide and a narrow cap width, and a radius of 6000 or 0.
        /// </summary>
        [Theory]
        [InlineData(3000, 6000)]
        [InlineData(1500, 6000)]
        [InlineData(3000, 0)]
        public void AFlowerColumnPierShowsOneColumnHeightInElevationAndSection(double capWidth, double capRadius)
        {
            var doc = Host.NewDrawing("0,0");
            var pier = new PillarData { pillarUpSidetype = PillarData.PillarUpType.FlowerColumn, pillarDownSidetype = PillarData.PillarDownType.ChenTai };
            pier.columnFlower1.blockLM.dzX1 = capWidth;
            pier.columnFlower1.blockLM.dzRW = capRadius;
            PillarCommand.DrawPillarMethod(pier);
            AssertOnTheSheet(doc, Point3d.Origin, pier.DimScale);
            // both views dimension the column below the pads: dzH - zzH
            double h = pier.columnFlower1.dzH - pier.columnFlower1.blockLM.zzH;
            // Exactly two dimensions carry this height, one in each view.
            Assert.Equal(2, Host.Entities<RotatedDimension>(doc).Count(d => Math.Abs(d.Measurement - h) < 1e-6));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(6000)]
        public void AFlowerColumn2PierWithoutAFlareIsDrawn(double radius)
        {
            var doc = Host.NewDrawing("0,0");
            var pier = new PillarData { pillarUpSidetype = PillarData.PillarUpType.FlowerColumn2, pillarDownSidetype = PillarData.PillarDownType.ChenTai };
            // Radius 0 and 6000 must both draw.
            pier.columnFlower2.blockLM.dzRXW = radius;
            // top 2500 + 2 × 1050 equals the shaft 2200 + 2 × 1200
            pier.columnFlower2.blockLM.ColumnWTopX = 1050;
            // A null result means no message box appeared during drawing.
            Assert.Null(Host.CatchMessageBox(() => PillarCommand.DrawPillarMethod(pier)));
            AssertOnTheSheet(doc, Point3d.Origin, pier.DimScale);
        }

        [Fact]
        public void ACapBeamPierOnPilesHasItsCapPlan()
        {
            var doc = Host.NewDrawing("0,0");
            var pier = new PillarData { pillarUpSidetype = PillarData.PillarUpType.GaiLiang, pillarDownSidetype = PillarData.PillarDownType.PileBase };
            PillarCommand.DrawPillarMethod(pier);
            AssertOnTheSheet(doc, Point3d.Origin, pier.DimScale);
            // This combination adds the cap-beam plan title.
            Assert.Contains(Host.Entities<DBText>(doc), t => t.TextString == "盖梁平面");
        }

        [Fact]
        public void ACancelledPointOrAnUnknownTypeDrawsNoPier()
        {
            // An empty answer cancels the point prompt before anything is drawn.
            var doc = Host.NewDrawing("");
            PillarCommand.DrawPillarMethod(new PillarData());
            Assert.Empty(Host.Entities<Entity>(doc));
            // A fresh answer is queued because the earlier one was consumed.
            Host.Answer("0,0");
            // 99 is cast to the enum type, so the value matches no case the drawing handles; the
            // failure is reported in a message box whose text is checked.
            var pier = new PillarData { pillarUpSidetype = (PillarData.PillarUpType)99 };
            Assert.StartsWith("操作失败。", Host.CatchMessageBox(() => PillarCommand.DrawPillarMethod(pier)));
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            // The lock is released even though the drawing failed.
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void TwoRowLayoutPutsBlocksOneAndThreeAboveTwoAndFour()
        {
            // The 10 sets the scale; the expected values below multiply sheet sizes by it.
            var layout = new PaperLayout(10);
            var blocks = new[] { 1000.0, 600, 1400, 800 }.Select(h => new KuoDaBaseBlockPM { X = 1000, Y = h }).ToList();
            blocks.ForEach(layout.AddBlock);
            layout.AutoLayoutBlock_TwoRow();
            layout.MovePaperToPoint(new Point3d(5000, 3000, 0));
            var pos = layout.blocks.Select(b => b.Position).ToList();
            // a block is drawn about its centre: its top edge is Position.Y + Y/2
            double Top(int i) => pos[i].Y + blocks[i].Y / 2;
            // The heights are 1000, 600, 1400 and 800. Blocks 0 and 2 share a top edge, and blocks
            // 1 and 3 sit wholly below them.
            Assert.Equal(Top(0), Top(2), 6);
            Assert.True(Top(1) < pos[0].Y - blocks[0].Y / 2 && Top(3) < pos[2].Y - blocks[2].Y / 2);
            // Blocks 0 and 1 share a column, blocks 2 and 3 share a column, and the second column
            // lies to the right.
            Assert.Equal(pos[0].X, pos[1].X, 6);
            Assert.Equal(pos[2].X, pos[3].X, 6);
            Assert.True(pos[2].X > pos[0].X);
            // At scale 10 the shared top lies between 100 and 1000 below the sheet's top of 3000.
            Assert.InRange(Top(0), 3000 - 10 * 100, 3000 - 10 * 10);
            // The next frame is placed (297 + 20) × 10 = 3170 lower, at Y = 3000 - 3170 = -170.
            Assert.Equal(new Point3d(5000, 3000 - (297 + 20) * 10, 0), layout.GetNextFramePointDown());
        }
    }
}
