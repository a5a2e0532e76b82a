/*
 * Exercises the bridge general drawing from data to finished entities. FourPierBridge fills a
 * GeneralData with sub-entity names, four supports and a vertical curve. The tests then hand that
 * data either to the browser's node forms or straight to the HeightWayDataCommand drawing methods,
 * and read the resulting tables, texts and lines back out of a fresh Host drawing. Several tests
 * use the GeneralData held in BridgeBrowser.entities, so they share its state: they clear its
 * lists first, or put back what they changed (scale 1000, the added P7), so that later tests start
 * from the same values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Jalrimex;
using Xunit;

namespace Tests
{
    public class GeneralDrawingTests
    {
        /// <summary>Two beam types, one pier type and four supports (abutment, two piers, abutment) on a rising road that runs north-east.</summary>
        internal static GeneralData FourPierBridge(GeneralData gd)
        {
            // The names are registered before the supports refer to them, because beamArrangName
            // and pillarTypes below point at B1, B2 and P1; a later test swaps P1 for an
            // unregistered P9 to see the unknown name reported.
            gd.SetNewSubEntity(BaseEntity.SubEntityOp.Add, "B1", "上部结构");
            gd.SetNewSubEntity(BaseEntity.SubEntityOp.Add, "B2", "上部结构");
            gd.SetNewSubEntity(BaseEntity.SubEntityOp.Add, "P1", "桥墩结构");
            // Stations are in metres, and SpanToPre is the gap to the previous one, so the spans
            // are 20, 20 and 25 and the bridge is 65 long, which the 65 spread of the station
            // labels later checks.
            double[] miles = { 1000, 1020, 1040, 1065 };
            // Supports 0 and 3 are abutments, 0 and 1 carry B1, and 2 and 3 carry B2. Road levels
            // rise 0.1 per support (20 to 20.3) over ground at 12. Mile 1000 gives the point
            // (500600, 3000800), and each later point moves along the unit vector (0.6, 0.8).
            for (int i = 0; i < 4; i++)
                gd.dataPillars.Add(new GeneralData.GenDataPillar
                {
                    pillarIndex = i.ToString(), pillarMile = miles[i], SpanToPre = i == 0 ? 0 : miles[i] - miles[i - 1],
                    RoadLevel = 20 + i * 0.1, GroundLevel = 12, beamArrangName = i < 2 ? "B1" : "B2", isAbutment = i == 0 || i == 3,
                    pillarTypes = new List<string> { "P1" }, pillarOffset = new List<double> { 0 },
                    pillarPoint = new Point2d(500000 + 0.6 * miles[i], 3000000 + 0.8 * miles[i]), pillarVector = new Vector2d(0.6, 0.8),
                });
            // The first test clears these and types the same three triples as "900,19,0
            // 1030,21,3000 1200,20,0" into the route form, then checks that the text reads back
            // unchanged.
            gd.route.roadVCurve.AddControlPoint(900, 19, 0);
            gd.route.roadVCurve.AddControlPoint(1030, 21, 3000);
            gd.route.roadVCurve.AddControlPoint(1200, 20, 0);
            return gd;
        }

        /// <summary>
        /// Finds a child of the 高架总图 root by its exact text and returns the form BridgeBrowser
        /// builds for it; Single throws if the text is missing or appears twice, so renaming a tree
        /// node breaks these lookups.
        /// </summary>
        static Form NodeForm(BridgeBrowser.BrowserForm browser, string text)
        {
            TreeNode root = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "高架总图");
            return BridgeBrowser.GetNodeForm(root.Nodes.Cast<TreeNode>().Single(n => n.Text == text));
        }

        [Fact]
        public void TheGeneralDrawingOfAFourPierBridgeIsDrawnFromItsLayoutForm()
        {
            var doc = Host.NewDrawing("0,0");
            var gd = (GeneralData)BridgeBrowser.entities.Single(e => e.GetType() == typeof(GeneralData));
            // The shared GeneralData is emptied so that FourPierBridge's four supports are the
            // only ones drawn.
            gd.dataPillars.Clear(); gd.dataBeams.Clear(); gd.realPillar.Clear();
            FourPierBridge(gd).route.roadVCurve.Clear(); // entered through its form below
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                // The vertical-curve box is taken as the single TextBox inside the form's single
                // TableLayoutPanel; adding another TextBox there would break this lookup.
                TextBox VCurve(Form f) => f.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<TextBox>().Single();
                var route = Assert.IsType<RouteForm>(NodeForm(browser, "路线信息"));
                VCurve(route).Text = "900,19,0 1030,21,3000 1200,20,0";
                // The form is shown before its 确定 button is clicked. Reading the text from a
                // freshly built node form after Close then checks that it was kept in the data,
                // not only in the closed form's box.
                route.Show();
                Host.FormButton(route, "确定").PerformClick();
                route.Close();
                Assert.Equal("900,19,0 1030,21,3000 1200,20,0", VCurve(NodeForm(browser, "路线信息")).Text);
                // Both abutment nodes must build an AbutmentForm; they are only created and
                // disposed.
                Assert.IsType<AbutmentForm>(NodeForm(browser, "起点桥台")).Dispose();
                Assert.IsType<AbutmentForm>(NodeForm(browser, "终点桥台")).Dispose();
                var form = Assert.IsType<HeightWayDataForm>(NodeForm(browser, "总体布置"));
                form.Show();
                // Clicking 绘图 on the 总体布置 form draws into doc, and the asserts after the using
                // block read what it left there.
                Host.FormButton(form, "绘图").PerformClick();
                form.Close();
            }
            // Drawing builds one realBeam per beam arrangement named on the supports, in order of
            // first use.
            Assert.Equal(new[] { "B1", "B2" }, gd.realBeam.Select(b => b.BeamArrangeName));
            Assert.Empty(Host.Entities<DotNetEntity>(doc));
            var table = Assert.Single(Host.Entities<Table>(doc));
            Assert.Equal(5, table.NumColumns);
            Assert.Equal(14, table.NumRows);
            Assert.Equal("13.190", table.Cells[11, 1].TextString);   // abutment pile top in m: 20 - 6.96 + 0.15
            var texts = Host.Entities<DBText>(doc).Select(t => t.TextString).ToList();
            Assert.All(new[] { "0", "1", "2", "3" }, n => Assert.Contains(n, texts));
            // one section per beam arrangement, each at its first support from index 1: piers 1 (B1) and 2 (B2)
            Assert.Equal(new[] { "桥墩断面(1)", "桥墩断面(2)" }, texts.Where(t => t.Contains("断面")).OrderBy(t => t));
            // the elevation and the plan (turned level) at metre size, the sections to the right of both
            var stations = Host.Entities<DBText>(doc).Where(t => t.TextString.StartsWith("K1+")).GroupBy(t => Math.Round(t.Position.Y, 6)).ToList();
            Assert.Equal(2, stations.Count);
            Assert.All(stations, g => Assert.Equal(65, g.Max(t => t.Position.X) - g.Min(t => t.Position.X), 6));
            Assert.True(Host.Entities<DBText>(doc).Where(t => t.TextString.Contains("断面")).Min(t => t.Position.X) > stations.SelectMany(g => g).Max(t => t.Position.X));
            // A LockCount back at 0 shows that every lock taken while drawing from the form was
            // released.
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void FewerThanTwoSupportsDrawNothingAndAnUnknownPierTypeNamesIt()
        {
            var doc = Host.NewDrawing("0,0", "0,0");
            var gd = new GeneralData();
            // A single default support is fewer than two, so the draw call must return without
            // adding any entity.
            gd.dataPillars.Add(new GeneralData.GenDataPillar());
            HeightWayDataCommand.DrawGeneralDataZongTuMethod(gd);
            Assert.Empty(Host.Entities<Entity>(doc));
            gd = FourPierBridge(new GeneralData());
            // P9 was never added with SetNewSubEntity, so support 1 names a pier type that cannot
            // be found; CreateDeckBeamArrange still runs, and the error surfaces only when
            // drawing.
            gd.dataPillars[1].pillarTypes[0] = "P9";
            gd.CreateDeckBeamArrange();
            // The ZongTu path throws with the name in its message, while the ZWT path also shows a
            // message box whose text must be exactly this; CatchMessageBox returns that text.
            Assert.Contains("P9", Assert.ThrowsAny<Exception>(() => HeightWayDataCommand.DrawGeneralDataZongTuMethod(gd)).Message);
            Assert.Equal("操作发生错误未找到桥墩类型P9", Host.CatchMessageBox(() => Assert.ThrowsAny<Exception>(() => HeightWayDataCommand.DrawGeneralDataZWTMethod(gd))));
            Assert.Equal(0, doc.LockCount);                             // the failed drawings leave the document unlocked
        }

        [Fact]
        public void ASeparatedDeckEndingAtTheDesignLineLaysBeamsUnderBothCarriageways()
        {
            var gd = FourPierBridge(new GeneralData());
            // Widths sum to 19500 and the 道路设计线 entry of width 0 comes last, so the deck runs from
            // -19500 to 0.
            gd.deck.deckName = new List<string> { "普通栏杆", "人行道", "机动车道", "空白内容", "机动车道", "人行道", "普通栏杆", "道路设计线" };
            gd.deck.deckWidth = new List<double> { 250, 2000, 7000, 1000, 7000, 2000, 250, 0 };
            gd.deck.AutoUpdata("上部结构");
            gd.CreateDeckBeamArrange();
            var groups = gd.realBeam[0].beamArrange;
            Assert.Equal(2, groups.Count);
            // The first group starts at the deck edge, -19500. The second starts after 250 + 2000
            // + 7000 + 1000 = 10250, at -9250.
            Assert.Equal(new[] { -19500.0, -9250 }, groups.Select(g => g.deckStartX));
        }

        [Fact]
        public void AContinuousGirderIsDrawnWithItsHaunchesAtFullSize()
        {
            Host.NewDrawing();
            var gd = FourPierBridge(new GeneralData());
            gd.dataBeams[1].beamType = BeamBase.BeamType.BGContinueBeam; // B2: spans 2 and 3
            // The elevation block is drawn into a DatabaseToAcad at the block's own DimScale, and
            // its result list is searched directly.
            GeneralBlockLM lm = gd.GetGeneralBlockLM();
            var block = new DatabaseToAcad(lm.DimScale);
            lm.Draw(block);
            // in mm like the spans: the haunch of HL 1500 at support 2 (road +200), Hmax 2500 under the 160 deck; the soffit at Hmin 2000 at support 1 (road +100)
            Assert.Contains(block.result.OfType<Line>(), l => l.StartPoint.DistanceTo(new Point3d(40000 - 1500, 200 - 160 - 2500, 0)) < 1e-6 && Math.Abs(l.Length - 1500) < 1e-6);
            // Support 1 at mile 1020 lies 20000 mm from support 0, and its road is 100 above.
            // Taking off the 160 deck and Hmin 2000 puts the arc's end at Y -2060.
            Assert.Contains(block.result.OfType<Arc>(), a => a.EndPoint.DistanceTo(new Point3d(20000, 100 - 160 - 2000, 0)) < 1e-6);
        }

        [Fact]
        public void SubStructuresAreAddedCopiedAndDeletedFromTheBrowser()
        {
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                // The browser edits the shared GeneralData; emptying dataBeams makes the added T20
                // the only beam.
                var gd = (GeneralData)BridgeBrowser.entities.Single(e => e.GetType() == typeof(GeneralData));
                gd.dataBeams.Clear();
                TreeNode beams = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "高架总图").Nodes.Cast<TreeNode>().Single(n => n.Text == "上部结构");
                browser.tree.SelectedNode = beams;
                browser.nameBox.Text = "T20";
                // Add takes its name from nameBox and its parent from the selected 上部结构 node. Copy
                // and Delete then act on the selected child, and the data list and the tree nodes
                // are both checked to stay in step.
                browser.SubEntity(BaseEntity.SubEntityOp.Add);
                Assert.Equal("T20", Assert.Single(gd.dataBeams).Name);
                browser.tree.SelectedNode = beams.Nodes[0];
                browser.SubEntity(BaseEntity.SubEntityOp.Copy);
                Assert.Equal(2, gd.dataBeams.Count);
                Assert.Equal(2, beams.Nodes.Count);
                browser.tree.SelectedNode = beams.Nodes[1];
                browser.SubEntity(BaseEntity.SubEntityOp.Delete);
                Assert.Single(gd.dataBeams);
                Assert.Single(beams.Nodes.Cast<TreeNode>());
                browser.tree.SelectedNode = beams.Nodes[0];
                Assert.IsType<BeamForm1>(BridgeBrowser.GetNodeForm(beams.Nodes[0])).Dispose();
            }
        }

        /// <summary>Runs the BridgeBrowser command; once its form is shown, the action works on the tree's 高架总图 node and the form is closed.</summary>
        static void RunBrowser(Action<BridgeBrowser.BrowserForm, TreeNode> action)
        {
            // The action is registered with WhenShown before ShowBrowser shows the form, so it is
            // already in place when the form appears.
            Host.WhenShown<BridgeBrowser.BrowserForm>(browser => action(browser, browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "高架总图")));
            new BridgeBrowser().ShowBrowser();
        }

        [Fact]
        public void APierTypeAddedInOneRunOfTheBrowserIsInTheTreeOfTheNext()
        {
            RunBrowser((browser, root) =>
            {
                browser.tree.SelectedNode = root.Nodes.Cast<TreeNode>().Single(n => n.Text == "桥墩结构");
                browser.nameBox.Text = "P7";
                browser.SubEntity(BaseEntity.SubEntityOp.Add);
            });
            Form opened = null;
            // A second, new run of the browser must list P7 under 桥墩结构, so the addition is kept in
            // BridgeBrowser.entities between runs; the form is captured and checked after the
            // browser has closed.
            RunBrowser((browser, root) => opened = BridgeBrowser.GetNodeForm(root.Nodes.Cast<TreeNode>().Single(n => n.Text == "桥墩结构").Nodes.Cast<TreeNode>().Single(n => n.Text == "P7")));
            Assert.IsType<PillarForm>(opened).Dispose();
            var gd = (GeneralData)BridgeBrowser.entities.Single(e => e.GetType() == typeof(GeneralData));
            // Removes P7 from the shared data so that other tests see the original pier types.
            gd.realPillar.RemoveAll(p => p.Name == "P7");
        }

        [Fact]
        public void DrawSettingsAreWrittenBackOnOk()
        {
            var gd = (GeneralData)BridgeBrowser.entities.Single(e => e.GetType() == typeof(GeneralData));
            using (var browser = new BridgeBrowser.BrowserForm())
            using (var form = Assert.IsType<DrawSetForm>(NodeForm(browser, "出图设置")))
            {
                form.textBoxScale.Text = "2000";
                form.textBox10.Text = "x";             // not a number: nothing is written and the dialog stays open
                form.Show();
                // buttonOK is private, so it is fetched by reflection; PerformClick runs its Click
                // handler as a user's click would.
                var ok = (Button)typeof(DrawSetForm).GetField("buttonOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal("输入不是数字，请修改。", Host.CatchMessageBox(ok.PerformClick));
                Assert.Equal(DialogResult.None, form.DialogResult);
                // The typed 2000 is not written while textBox10 holds a non-number.
                Assert.Equal(1000, gd.m_lmblockScale);
                form.textBox10.Text = "100";
                // With 100 in textBox10, OK succeeds, and the scale reads 2000 after the using
                // block.
                ok.PerformClick();
            }
            Assert.Equal(2000, gd.m_lmblockScale);
            // Restores the shared scale for other tests.
            gd.m_lmblockScale = 1000;
        }
    }
}
