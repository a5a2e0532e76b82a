/*
 * Drives the continuous-beam tendon form from the bridge browser and checks what it draws and
 * computes: detail sheets, the tendon quantity table and its elongations, station sections, plan
 * lines, and user tendons taken from a drawn polyline. NewTendons resets the browser's shared beam
 * to one tendon F1 and one tendon D1. RunTendonForm finds the 连续梁/钢束 node, queues a button action
 * for when the form is shown, and returns the text of any message box raised. Entities are then
 * read back from the drawing, and some tests also require the document lock count to be back to
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Xunit;

namespace Tests
{
    public class TendonTests
    {
        /// <summary>
        /// Empties the beam's user tendon and plan-bend lists, then adds F1, with control points at
        /// 0 and 30000 and one dndist of 200, and a D1 with default data.
        /// </summary>
        static ContinueBeamTendon NewTendons(ContinueBeamDataWrap wrap)
        {
            var cb = wrap.cbTendonData;
            // the browser's beam is shared by the tests
            cb.ClearTendon();
            cb.userTendon.Clear();
            cb.tendonPW.Clear();
            var fb = new TendonControlDataFb { tendonName = "F1" };
            fb.LKx.AddRange(new double[] { 0, 30000 });
            fb.dndist.Add(200);
            cb.fubanTendon.Add(new TendenMutilLM { tendonData = fb });
            var td = new TendonControlDataTD { tendonName = "D1" };
            cb.downsideTendon.Add(new TendenMutilLM { tendonData = td });
            return cb;
        }

        /// <summary>Opens the 连续梁 node's 钢束 form from the browser and clicks the button on it.</summary>
        static string RunTendonForm(BridgeBrowser.BrowserForm browser, Action<cbTendonInitFrom> act)
        {
            // Single throws if either tree level lacks the named node or holds two of them.
            TreeNode node = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "连续梁").Nodes.Cast<TreeNode>().Single(n => n.Text == "钢束");
            // The action is registered before GetNodeForm opens the form, so the click happens
            // while the form is shown. GetNodeForm is expected to return null, and CatchMessageBox
            // returns the message text, or null when no box appears.
            Host.WhenShown(act);
            return Host.CatchMessageBox(() => Assert.Null(BridgeBrowser.GetNodeForm(node)));
        }

        [Fact]
        public void TheBrowsersTendonFormDrawsTheDetailSheetTheTableAndTheSections()
        {
            var doc = Host.NewDrawing("0,0");
            ContinueBeamTendon cb;
            string message;
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                cb = NewTendons((ContinueBeamDataWrap)browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "连续梁").Tag);
                message = RunTendonForm(browser, f => Host.FormButton(f, "绘图").PerformClick());
            }
            Assert.Null(message);
            var texts = Host.Entities<DBText>(doc).Select(t => t.TextString).ToList();
            Assert.Contains("顶底板钢束", texts);
            Assert.Contains("F1钢束立面", texts);
            Assert.Contains("D1钢束立面", texts);
            Assert.Contains("钢束数量表", texts);
            Assert.Contains("1-1", texts);
            // the working length is written at both jacked ends, each text aligned where it stands
            var working = Host.Entities<DBText>(doc).Where(t => t.TextString.StartsWith("工作长度")).ToList();
            // Both ends are jacked, so at least two working-length texts are expected.
            Assert.True(working.Count >= 2);
            Assert.All(working, t => Assert.Equal(t.Position, t.AlignmentPoint));
            Table table = Host.Entities<Table>(doc).Single();
            // the detail sheet starts below the plan sheet, whose blocks run past its frame
            double planBottom = Host.Entities<DBText>(doc).Where(t => t.TextString == "底平面").Min(t => t.Position.Y);
            // Every elevation title and the table must sit below the lowest "底平面" text.
            Assert.All(Host.Entities<DBText>(doc).Where(t => t.TextString == "F1钢束立面" || t.TextString == "D1钢束立面").Select(t => t.Position.Y).Append(table.Position.Y), y => Assert.True(y < planBottom));
            // Rows 2 to 4 hold F1, D1 and the total; column 12 of D1's row gives its jacking mode.
            Assert.Equal(new[] { "F1", "D1", "合计" }, Enumerable.Range(2, 3).Select(r => table.Cells[r, 0].TextString));
            Assert.Equal("两端张拉", table.Cells[3, 12].TextString);
            // two-end jacking of the symmetric D1: the elongation at each end is the friction
            // integral over half its length, σk e^-(kx+μθ) / Ey, walked in 100 mm steps
            Polyline d1 = cb.downsideTendon[0].tendonData.GetTendonCurve();
            // The reference uses an initial stress of 1395, a modulus of 195000, k = 0.0015 per
            // metre (step / 1000 converts mm to m) and μ = 0.16.
            double half = d1.Length / 2, stress = 1395, elong = 0;
            // n = ceil(half / 100), so every step is at most 100 mm long.
            int n = (int)Math.Ceiling(half / 100);
            // The tangent is estimated by a chord from 1 mm behind to 1 mm ahead, clamped to the
            // curve's ends.
            Vector3d Dir(double at) => d1.GetPointAtDist(Math.Max(0, at - 1)).GetVectorTo(d1.GetPointAtDist(Math.Min(d1.Length, at + 1)));
            for (int i = 1; i <= n; i++)
            {
                // For a straight 100 mm step, x = 0.00015, and the step adds about 100 × 1395 /
                // 195000 ≈ 0.715 mm.
                double step = half / n, x = 0.0015 * step / 1000 + 0.16 * Dir(step * (i - 1)).GetAngleTo(Dir(step * i));
                // (1 - e^-x) / x averages the decaying stress over the step before it is turned
                // into strain.
                elong += step * stress * (1 - Math.Exp(-x)) / (195000 * x);
                // The stress then carries its decay into the next step.
                stress *= Math.Exp(-x);
            }
            // The table's value must match the integral rounded to whole millimetres.
            Assert.Equal(Math.Round(elong), double.Parse(table.Cells[3, 6].TextString), 0);
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void TheTendonFormDrawsTheTendonSectionAtOneStation()
        {
            var doc = Host.NewDrawing("0,0");
            ContinueBeamTendon cb;
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                cb = NewTendons((ContinueBeamDataWrap)browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "连续梁").Tag);
                // D1 gets an offset of 500 and a plan-bend record.
                cb.downsideTendon[0].bfOffsets.Add(500);
                cb.tendonPW.Add(new TendonPW { tendonName = "D1", PWStartToX1 = 1000, PWStartOffset = 100, PWEndToX2 = 1000, PWEndOffset = 100 });
                // A single station of 15000 must draw one section only, so "1-1" appears and "2-2"
                // does not.
                Assert.Null(RunTendonForm(browser, f => { f.stations.Text = "15000"; Host.FormButton(f, "绘桩号断面").PerformClick(); }));
            }
            var texts = Host.Entities<DBText>(doc).Select(t => t.TextString).ToList();
            Assert.Contains("1-1", texts);
            Assert.DoesNotContain("2-2", texts);
            // a plan bend at its default 3° angles keeps D1's plan lines between its anchors at 1000 and 8000
            var plan = cb.tendonPmArray.SelectMany(p => p.GetAllTendonCurvePM()).Where(t => t.tendonName == "D1").Select(t => t.GetTendonCurve().GeometricExtents).ToList();
            // The failure message prints the offending extents.
            Assert.All(plan, e => Assert.True(e.MinPoint.X > 999 && e.MaxPoint.X < 8001, e.MinPoint.X + ".." + e.MaxPoint.X));
        }

        [Fact]
        public void EdgeWebDetailsComeFromALaterTendonsOffsetAndOneEndJackingShowsBothElongations()
        {
            var doc = Host.NewDrawing("0,0");
            Table table;
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                var cb = NewTendons((ContinueBeamDataWrap)browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "连续梁").Tag);
                // only F2, not the first tendon F1, has an edge-web offset
                var f2 = new TendonControlDataFb { tendonName = "F2" };
                f2.LKx.AddRange(new double[] { 0, 30000 });
                f2.dndist.Add(400);
                cb.fubanTendon.Add(new TendenMutilLM { tendonData = f2, bfOffsets = { 500 } });
                // With zlType 3 on D1, its elongation cell is expected to hold two values
                // separated by a backslash.
                cb.downsideTendon[0].tendonData.zlType = 3;
                Assert.Null(RunTendonForm(browser, f => Host.FormButton(f, "绘图").PerformClick()));
                table = Host.Entities<Table>(doc).Single();
            }
            // The primed title shows that an edge-web detail was drawn for F2.
            Assert.Contains("F2'钢束立面", Host.Entities<DBText>(doc).Select(t => t.TextString));
            // D1 is symmetric: either end gives the same non-zero elongation
            int d1 = Enumerable.Range(2, table.NumRows - 3).Single(r => table.Cells[r, 0].TextString == "D1");
            string[] both = table.Cells[d1, 6].TextString.Split('\\');
            Assert.Equal(both[0], both[1]);
            Assert.NotEqual("0", both[1]);
        }

        [Fact]
        public void AUserTendonComesFromAPolylineAndADuplicateNameIsRefused()
        {
            var doc = Host.NewDrawing();
            // The polyline runs from X = 1000 to X = 21000 and dips to -1500 at its middle vertex.
            var pl = new Polyline();
            pl.AddVertexAt(0, new Point2d(1000, -200), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(11000, -1500), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(21000, -200), 0, 0, 0);
            using (var t = doc.Database.TransactionManager.StartTransaction())
            {
                Host.ModelSpaceForWrite(t, doc).AppendEntity(pl);
                t.AddNewlyCreatedDBObject(pl, true);
                t.Commit();
            }
            // The handle in hex is typed as the answer that selects the polyline.
            string handle = pl.Handle.ToString("X");
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                var cb = ((ContinueBeamDataWrap)browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "连续梁").Tag).cbTendonData;
                // Answers are queued in prompt order: the reference point, the name, "F", then the
                // handle.
                Host.Answer("1000,0", "U1", "F", handle);
                Assert.Null(RunTendonForm(browser, f => Host.FormButton(f, "增加用户钢束").PerformClick()));
                var user = (TendonControlDataFUser)cb.userTendon.Single().tendonData;
                Assert.Equal("U1", user.tendonName);
                // moved to the reference point: starts at the top, 20000 long, 1500 deep at the low point
                Assert.Equal(0, user.X1, 3);
                Assert.Equal(20000, user.X2, 3);
                Assert.Equal(1500, -user.UserTendon.GetPoint3dAt(1).Y, 3);
                // The second run answers only the point and the name. The name already exists, so
                // the form stops with its message and adds nothing.
                Host.Answer("1000,0", "U1");
                Assert.Equal("该钢束已经存在,操作取消", RunTendonForm(browser, f => Host.FormButton(f, "增加用户钢束").PerformClick()));
                Assert.Single(cb.userTendon);
                // Cleared because the browser's beam is shared by the tests.
                cb.userTendon.Clear();
            }
            Assert.Equal(0, doc.LockCount);
        }
    }
}
