/*
 * Tests the continuous-beam drawing along four routes: the browser tree opening the structure form
 * and drawing from it, the draw command on a beam built in code, sections drawn at typed stations,
 * and the plan rebuilt from the elevation data. The string given to Host.NewDrawing is the answer
 * to the point prompt, so the sheets are laid out from that point. Host.CatchMessageBox hands back
 * the text of any message box raised, and the tests expect null where none should appear. Each
 * drawing test ends by checking that LockCount is back to 0, so every document lock taken while
 * drawing was released.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Xunit;

namespace Tests
{
    public class ContinueBeamTests
    {
        /// <summary>
        /// Single throws if the 连续梁 node or its 结构 child is missing or repeated, which fails the
        /// test before any drawing. IsType also asserts the type of the form the node opens.
        /// </summary>
        static ContinueBeamStructForm OpenStructForm(BridgeBrowser.BrowserForm browser)
        {
            TreeNode node = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "连续梁").Nodes.Cast<TreeNode>().Single(n => n.Text == "结构");
            return Assert.IsType<ContinueBeamStructForm>(BridgeBrowser.GetNodeForm(node));
        }

        [Fact]
        public void TheBrowserDrawsTheDefaultBeamsLayoutSheetAndItsSectionSheetToTheRight()
        {
            var doc = Host.NewDrawing("1000,2000");
            string message;
            using (var browser = new BridgeBrowser.BrowserForm())
            using (var form = OpenStructForm(browser))
            {
                form.Show();
                // The click runs inside CatchMessageBox, so a warning comes back as text and does
                // not block the test.
                message = Host.CatchMessageBox(() => Host.FormButton(form, "绘图").PerformClick());
            }
            Assert.Null(message);
            var texts = Host.Entities<DBText>(doc);
            // the section sheet starts at pick.X + 3 x 30000 + 200 x LMDimScale (150)
            double sectX = 1000 + 90000 + 200 * 150;
            // Worked number: 1000 + 90000 + 30000 = 121000. The elevation title must lie left of
            // that X, on the layout sheet.
            Assert.True(texts.Single(t => t.TextString == "立  面").Position.X < sectX);
            // the top and the bottom plan (the code titles both 顶平面), one below the other
            var plans = texts.Where(t => t.TextString == "顶平面").ToList();
            Assert.Equal(2, plans.Count);
            Assert.All(plans, t => Assert.True(t.Position.X < sectX));
            // The names are 1-1 to 7-7. Single requires each label to appear exactly once, and
            // each must lie right of sectX, on the section sheet.
            string[] sects = Enumerable.Range(1, 7).Select(i => i + "-" + i).ToArray();
            foreach (string name in sects)
                Assert.True(texts.Single(t => t.TextString == name).Position.X > sectX, name);
            // the sections are stacked in one column, 1-1 on top
            var ys = sects.Select(n => texts.Single(t => t.TextString == n).Position.Y).ToList();
            // The list equals its own descending order only if each section label sits no higher
            // than the one before it.
            Assert.Equal(ys.OrderByDescending(y => y), ys);
            // constant height: no segment table
            Assert.Empty(Host.Entities<Table>(doc));
            // No Jalrimex.DotNetEntity may be left in the drawing after the command.
            Assert.Empty(Host.Entities<Jalrimex.DotNetEntity>(doc));
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void ASegmentedVaryingHeightBeamGetsTheSegmentTable()
        {
            var doc = Host.NewDrawing("0,0");
            var cb = new ContinueBeamStruct();
            cb.zx = new ContinueBeamLM();
            // The beam is built in code rather than through the form. InitData(2) is the data set
            // this test needs, and UpdataPMByZx(true) rebuilds the plan (supports and centre line)
            // from the elevation data before drawing.
            cb.zx.InitData(2);
            cb.UpdataPMByZx(true);
            Assert.Null(Host.CatchMessageBox(() => ContinueBeamCommand.DrawStructMethod(cb)));
            // Single: exactly one table is drawn for this beam.
            Table table = Host.Entities<Table>(doc).Single();
            // The header row is checked in columns 0, 2 and 4.
            Assert.Equal("节段编号", table.Cells[0, 0].TextString);
            Assert.Equal("边跨现浇段", table.Cells[0, 2].TextString);
            Assert.Equal("边跨合拢段", table.Cells[0, 4].TextString);
            // A position far beyond the beam length throws, and the message is part of the check.
            Assert.Equal("位置不在梁长范围内", Assert.ThrowsAny<Exception>(() => cb.GetSectionOnL(1000000)).Message);
        }

        [Fact]
        public void TheStructFormDrawsSectionsAtTwoStations15000Apart()
        {
            var doc = Host.NewDrawing("500,700");
            using (var browser = new BridgeBrowser.BrowserForm())
            using (var form = OpenStructForm(browser))
            {
                form.Show();
                // Two stations give exactly two sections, 1-1 and 2-2. Their labels are checked to
                // sit in one column, 1-1 exactly 15000 above 2-2, with no 3-3.
                form.stations.Text = "15000 45000";
                Assert.Null(Host.CatchMessageBox(() => Host.FormButton(form, "绘桩号断面").PerformClick()));
            }
            var texts = Host.Entities<DBText>(doc);
            DBText s1 = texts.Single(t => t.TextString == "1-1"), s2 = texts.Single(t => t.TextString == "2-2");
            Assert.Equal(15000, s1.Position.Y - s2.Position.Y, 6);
            Assert.Equal(s1.Position.X, s2.Position.X, 6);
            Assert.DoesNotContain(texts, t => t.TextString == "3-3");
            Assert.Empty(Host.Entities<Jalrimex.DotNetEntity>(doc));
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void WithoutPlanLinesNothingIsDrawn()
        {
            var doc = Host.NewDrawing("0,0");
            var cb = new ContinueBeamStruct();
            // With the supports cleared, the command shows 未选择线。, adds no entity, and still
            // releases its lock.
            cb.cbPm.pillar.Clear();
            Assert.Equal("未选择线。", Host.CatchMessageBox(() => ContinueBeamCommand.DrawStructMethod(cb)));
            Assert.Empty(Host.Entities<Entity>(doc));
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void ARadiusBelow100000WarnsButStillBuildsTheCurvedPlan()
        {
            var cb = new ContinueBeamStruct();
            // 95000 is under 100000, which triggers the warning, but it still lets the curved plan
            // be built: four supports and an arc centre line.
            cb.zx.Radiu = 95000;
            Assert.Equal("输入半径过小，请修改。", Host.CatchMessageBox(() => cb.UpdataPMByZx(true)));
            // four supports, the first moved to the origin; the centre line is an arc of radius 95000
            Assert.Equal(4, cb.cbPm.pillar.Count);
            Assert.Equal(0, cb.cbPm.roadCenter.StartPoint.DistanceTo(Point3d.Origin), 6);
            // 45000 is halfway along the centre line. A Y far off the X axis there proves the line
            // bends.
            Point3d mid = cb.cbPm.roadCenter.GetPointAtDist(45000);
            Assert.True(Math.Abs(mid.Y) > 1000);
            // A radius of 0 builds a straight centre line, so the same point has Y 0 and no
            // warning is shown.
            cb.zx.Radiu = 0;
            Assert.Null(Host.CatchMessageBox(() => cb.UpdataPMByZx(true)));
            Assert.Equal(0, cb.cbPm.roadCenter.GetPointAtDist(45000).Y, 6);
            // a radius below the beam length (90000) builds no plan: it warns and throws nothing
            cb.zx.Radiu = 50000;
            Assert.Equal("输入半径过小，请修改。", Host.CatchMessageBox(() => cb.UpdataPMByZx(true)));
            // After the failed rebuild the supports list is empty, so the supports of the previous
            // build are not kept.
            Assert.Empty(cb.cbPm.pillar);
        }

        [Fact]
        public void ASingleCellBeamWithAUserBottomCurveIsDrawn()
        {
            var doc = Host.NewDrawing("0,0");
            var cb = new ContinueBeamStruct();
            // An empty array of box widths leaves a single cell. Combined with the user bottom
            // curve, the draw must still finish without a message and label section 1-1.
            cb.NormalSect.SetBoxWidthToSide(new double[0]);
            cb.NormalSect.isUserDownCurve = true;
            cb.UpdataPMByZx(true);
            Assert.Null(Host.CatchMessageBox(() => ContinueBeamCommand.DrawStructMethod(cb)));
            Assert.Contains(Host.Entities<DBText>(doc), t => t.TextString == "1-1");
        }

        [Fact]
        public void TheElevationRoundTripsThroughXml()
        {
            var zx = new ContinueBeamLM();
            // InitData(1) gives spans 30000, 50000 and 30000, as the read-back shows. m_H is then
            // changed so that a value differing from the default is carried through.
            zx.InitData(1);
            zx.m_H = 2200;
            var sw = new StringWriter();
            // WriteToXml writes its data inside an enclosing Beam element, and ReadFromXml is
            // handed that same element as the document element.
            using (var w = new XmlTextWriter(sw))
            {
                w.WriteStartElement("Beam");
                zx.WriteToXml(w);
                w.WriteEndElement();
            }
            var doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            var back = new ContinueBeamLM();
            back.ReadFromXml(doc.DocumentElement);
            Assert.Equal(new double[] { 30000, 50000, 30000 }, back.m_LK);
            // m_FL and m_abt are compared with the written object rather than with fixed numbers,
            // so any InitData values must survive the round trip.
            Assert.Equal(zx.m_FL, back.m_FL);
            Assert.Equal(2200, back.m_H);
            Assert.Equal(zx.m_abt, back.m_abt);
        }
    }
}
