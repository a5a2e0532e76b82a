using System;
using System.Collections.Generic;
using System.Globalization;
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
    public class PlanTests
    {
        [Fact]
        public void TheLocationPlanIsPlacedAtTheFirstPiersCoordinates()
        {
            var doc = Host.NewDrawing();
            var gd = GeneralDrawingTests.FourPierBridge(new GeneralData());
            gd.CreateDeckBeamArrange();
            HeightWayDataCommand.DrawGeneralDataQWTMethod(gd);
            var placed = Assert.Single(Host.Entities<DotNetEntity>(doc));
            Assert.Equal(new Point3d(500600, 3000800, 0), placed.Position);
            Assert.IsType<GeneralBlockPM>(placed.ManagedObject);
            // drawn in metres: the plan lies within a few metres of the supports (500600…500639, 3000800…3000852)
            Assert.InRange(placed.GeometricExtents.MinPoint.X, 500570, 500600);
            Assert.InRange(placed.GeometricExtents.MaxPoint.Y, 3000852, 3000880);
        }

        [Fact]
        public void ThePilePlanTabulatesPileCoordinatesInMetres()
        {
            var doc = Host.NewDrawing("0,0");
            var gd = GeneralDrawingTests.FourPierBridge(new GeneralData());
            // support 1 carries a second pier type 6 m aside: its piles follow the first one's in the table
            gd.SetNewSubEntity(BaseEntity.SubEntityOp.Add, "P2", "桥墩结构");
            gd.FindPillar("P2").OffsetToRoad = 6000;
            gd.dataPillars[1].pillarTypes.Add("P2");
            gd.dataPillars[1].pillarOffset.Add(6);
            gd.CreateDeckBeamArrange();
            HeightWayDataCommand.DrawGeneralDataZWTMethod(gd);
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            var frame = Assert.Single(Host.Entities<BlockReference>(doc));
            var table = Assert.Single(Host.Entities<Table>(doc));
            Assert.Equal(4 * 2 + 1, table.NumColumns);
            Assert.Equal("X(m)", table.Cells[1, 1].TextString);
            Assert.Equal("", table.Cells[1, 0].TextString);
            Assert.Equal("1", table.Cells[2, 0].TextString);
            double Cell(int row, int col) => double.Parse(table.Cells[row, col].TextString, CultureInfo.InvariantCulture);
            Assert.Equal(6, Math.Sqrt(Math.Pow(Cell(3, 3) - Cell(2, 3), 2) + Math.Pow(Cell(3, 4) - Cell(2, 4), 2)), 3);
            // the sheet is at 1:1000 in metres: the 65 m long plan and the table lie within the 420 x 297 frame
            Assert.Equal(1, frame.ScaleFactors.X);
            Assert.InRange(table.Position.X, 0, 420);
            Assert.InRange(table.Position.Y, -297, 0);
            // each support's piles lie within a few metres of its coordinates (north under X, east under Y)
            for (int col = 0; col < 4; col++)
            {
                Assert.Equal(gd.dataPillars[col].pillarIndex, table.Cells[0, col * 2 + 1].TextString);
                double north = Cell(2, col * 2 + 1);
                double east = Cell(2, col * 2 + 2);
                Assert.InRange(north - gd.dataPillars[col].pillarPoint.Y, -20, 20);
                Assert.InRange(east - gd.dataPillars[col].pillarPoint.X, -20, 20);
            }
        }

        [Fact]
        public void TheExtendedSheetsAddTheAbutmentAndPierSheetsAndTheMaterialTable()
        {
            var doc = Host.NewDrawing("0,0");
            var gd = GeneralDrawingTests.FourPierBridge(new GeneralData());
            gd.DrawControl_IsDrawZTOnly = false;
            gd.deck.deckName[0] = "防撞栏杆";
            gd.CreateDeckBeamArrange();
            HeightWayDataCommand.DrawGeneralDataZongTuMethod(gd);
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            Assert.Contains(Host.Entities<DBText>(doc), t => t.TextString == "材料数量表");
            // the pile sheet's frame is placed 840 below the start point at 1:1000 in metres; its table and plan lie within it
            var pileTable = Host.Entities<Table>(doc).Single(t => t.Cells[0, 0].TextString == "桩编号");
            Assert.InRange(pileTable.Position.X, 0, 420);
            Assert.InRange(pileTable.Position.Y, -840 - 297, -840);
            var pierLines = Host.Entities<Line>(doc).Where(l => l.Layer == CommonLayer.cenlayer && Math.Abs(l.Length - 40) < 1e-6 && l.StartPoint.Y < -840).ToList();
            Assert.Equal(4, pierLines.Count);
            Assert.All(pierLines, l => { Assert.InRange(l.StartPoint.X, 0, 420); Assert.InRange(l.EndPoint.Y, -840 - 297, -840); });
            Assert.True(Host.Entities<BlockReference>(doc).Count >= 3);
            // both abutments' piles (4 piles of %%c800, 30 m long each) are summed into one cell
            var table = Host.Entities<Table>(doc).Single(t => t.Cells[0, 0].TextString == "结构");
            int row = Enumerable.Range(1, table.NumRows - 1).Single(r => table.Cells[r, 0].TextString == "桥台" && table.Cells[r, 1].TextString == "桩基");
            int col = Enumerable.Range(2, table.NumColumns - 2).Single(c => table.Cells[0, c].TextString == "C30");
            Assert.Equal((2 * Math.PI * 0.8 * 0.8 / 4 * 30 * 4).ToString("F1"), table.Cells[row, col].TextString);
            // the crash barrier at one edge is billed as such, the plain railing at the other as plain
            foreach (string railing in new[] { "防撞栏杆", "普通栏杆" })
            {
                row = Enumerable.Range(1, table.NumRows - 1).Single(r => table.Cells[r, 1].TextString == railing);
                col = Enumerable.Range(2, table.NumColumns - 2).Single(c => table.Cells[0, c].TextString == railing + "(m)");
                Assert.NotEqual("", table.Cells[row, col].TextString);
            }
        }

        [Fact]
        public void APileCapAndAWidenedFootingAreCountedInTheMaterialTable()
        {
            // the material cell of the two piers' (P1) foundation row, for P1 on that foundation
            string PierCell(Action<PillarData> foundation, string part, string material)
            {
                var doc = Host.NewDrawing("0,0");
                var gd = GeneralDrawingTests.FourPierBridge(new GeneralData());
                gd.DrawControl_IsDrawZTOnly = false;
                foundation(gd.realPillar.Single(p => p.Name == "P1"));
                gd.CreateDeckBeamArrange();
                HeightWayDataCommand.DrawGeneralDataZongTuMethod(gd);
                var table = Host.Entities<Table>(doc).Single(t => t.Cells[0, 0].TextString == "结构");
                int row = Enumerable.Range(1, table.NumRows - 1).Single(r => table.Cells[r, 0].TextString == "桥墩" && table.Cells[r, 1].TextString == part);
                int col = Enumerable.Range(2, table.NumColumns - 2).Single(c => table.Cells[0, c].TextString == material);
                return table.Cells[row, col].TextString;
            }
            // a cap on the default 2 x 2 grid: 4 piles of 30 m, 3 tubes each, under two piers
            Assert.Equal("720.0", PierCell(p => p.pillarDownSidetype = PillarData.PillarDownType.ChenTai, "桩基", "声测管(m)"));
            // two layers, 1 m thick: 1 x 1 m on 2 x 2 m, so 1 + 4 m³ under each of the two piers
            Assert.Equal("10.0", PierCell(p =>
            {
                p.pillarDownSidetype = PillarData.PillarDownType.KuoDaBase;
                p.baseKuoda.blockPM.X = p.baseKuoda.blockPM.Y = 1000;
                p.baseKuoda.blockPM.DX2 = new List<double> { 1000, 500 };
                p.baseKuoda.blockPM.DY2 = new List<double> { 1000, 500 };
                p.baseKuoda.H = 1000;
                p.baseKuoda.DH2 = new List<double> { 1000, 1000 };
            }, "扩大基础", "C30"));
        }

        /// <summary>The form's editor for the field of that name: the control after its label.</summary>
        static Control Field(Form form, string name)
        {
            var table = form.Controls.OfType<TableLayoutPanel>().Single();
            return table.Controls[table.Controls.IndexOf(table.Controls.OfType<Label>().Single(l => l.Text == name)) + 1];
        }

        [Fact]
        public void TheSmallBridgeFormPlacesPiersAtTheSpanSumsAndDraws()
        {
            var doc = Host.NewDrawing("0,0");
            var sm = (SmallBridgeData)BridgeBrowser.entities.Single(e => e is SmallBridgeData);
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                TreeNode node = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "小桥总图");
                var form = Assert.IsType<SmallBridgeForm>(BridgeBrowser.GetNodeForm(node));
                ((ComboBox)Field(form, "SubStructType")).SelectedItem = "TBeam";
                form.Show();
                Host.FormButton(form, "绘图").PerformClick();
                form.Close();
            }
            Assert.Equal(new[] { 82.0, 92, 108, 118 }, sm.dataPillars.Select(p => p.pillarMile));
            Assert.Equal(new[] { true, false, false, true }, sm.dataPillars.Select(p => p.isAbutment));
            Assert.Equal(sm.route.roadVCurve.GetCoordY(92), sm.dataPillars[1].RoadLevel);
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            // one beam arrangement (B1): one section, at its first support from index 1, pier 1
            Assert.Equal("桥墩断面(1)", Assert.Single(Host.Entities<DBText>(doc), t => t.TextString.Contains("断面")).TextString);
            Assert.Contains(Host.Entities<DBText>(doc), t => t.TextString == "T梁");
        }

        [Fact]
        public void AOneSpanBridgeOnFootedAbutmentsDimensionsTheWholeFooting()
        {
            var doc = Host.NewDrawing("0,0");
            var sm = (SmallBridgeData)BridgeBrowser.entities.Single(e => e is SmallBridgeData);
            var spans = new List<double>(sm.Span);
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                var form = (SmallBridgeForm)BridgeBrowser.GetNodeForm(browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "小桥总图"));
                ((ComboBox)Field(form, "AbutmentType")).SelectedItem = "ZhongLi";
                Field(form, "Span").Text = "16000";
                form.Show();
                Host.FormButton(form, "绘图").PerformClick();
                form.Close();
            }
            sm.Span = spans;
            sm.AbutmentType = default(AbutmentData.QTType);
            // the abutment section's pile chain spans the footing, 200 past each wall: its total says so too
            Assert.Contains(Host.Entities<DBText>(doc), t => t.TextString == "桥台断面");
            Assert.Contains(Host.Entities<RotatedDimension>(doc), d => Math.Abs(d.Measurement - (16000 + 2 * 200)) < 1e-6);
        }
    }
}
