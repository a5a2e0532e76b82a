/*
 * Tests the cross-beam (横梁) drawing. Two tendon curves are added to model space, picked by handle
 * through the browser form, and drawn from a picked point; the test then checks the section
 * spacing, the tendon details, the label leader and the anchor plate lines. A second test cancels
 * the point prompt and expects an empty drawing with its lock released.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using GARMERIO.Command;
using Xunit;

namespace Tests
{
    public class CrossBeamTests
    {
        /// <summary>Two tendons in model space: a straight one and a lower, sagging polyline.</summary>
        static string AddTendons(Autodesk.AutoCAD.ApplicationServices.Document doc)
        {
            // The straight tendon runs at Y -1000 over X -5700 to 5700. The sagging polyline is
            // given right to left: from -1400 at both ends down to -1800 at X 0.
            var straight = new Line(new Point3d(-5700, -1000, 0), new Point3d(5700, -1000, 0));
            var sag = new Polyline();
            sag.AddVertexAt(0, new Point2d(5700, -1400), 0, 0, 0);
            sag.AddVertexAt(1, new Point2d(0, -1800), 0, 0, 0);
            sag.AddVertexAt(2, new Point2d(-5700, -1400), 0, 0, 0);
            // Both curves are appended and committed before their handles are read, since the
            // handles are what the selection answer names.
            using (var t = doc.Database.TransactionManager.StartTransaction())
            {
                var ms = Host.ModelSpaceForWrite(t, doc);
                foreach (Curve c in new Curve[] { straight, sag })
                {
                    ms.AppendEntity(c);
                    t.AddNewlyCreatedDBObject(c, true);
                }
                t.Commit();
            }
            // Hex handles, separated by a space, form the reply to the curve selection prompt.
            return straight.Handle.ToString("X") + " " + sag.Handle.ToString("X");
        }

        [Fact]
        public void TheBrowserPicksTwoTendonsAndDrawsTheElevationDetailsAndThreeSections()
        {
            var doc = Host.NewDrawing();
            string handles = AddTendons(doc);
            // The answers are used in order: first the two handles for the curve pick, then
            // 1000,2000 for the base point.
            Host.Answer(handles, "1000,2000");
            using (var browser = new BridgeBrowser.BrowserForm())
            {
                TreeNode node = browser.tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "横梁");
                var form = Assert.IsType<EntityForm>(BridgeBrowser.GetNodeForm(node));
                form.Show();
                var buttons = form.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<Button>();
                // The selection button sits in the form's TableLayoutPanel and is found by the
                // start of its text. Drawing comes after it, so the picked curves are the ones
                // drawn.
                buttons.Single(b => b.Text.StartsWith("选择曲线")).PerformClick();
                Host.FormButton(form, "绘图").PerformClick();
                form.Close();
            }
            // Drawn coordinates are the tendon coordinates shifted by this picked point.
            var pick = new Vector3d(1000, 2000, 0);
            var texts = Host.Entities<DBText>(doc);
            Point3d At(string s) => texts.Single(t => t.TextString == s).Position;
            // sections at the command's offsets, stacked 6000 apart
            Assert.Equal(1000 + 8400 + 10000 + 600, At("1 - 2").X, 6);
            // Each later section label sits 6000 below the one before it.
            Assert.Equal(6000, At("1 - 2").Y - At("2 - 2").Y, 6);
            Assert.Equal(6000, At("2 - 2").Y - At("3 - 3").Y, 6);
            Assert.Contains(texts, t => t.TextString == "N1钢束大样");
            Assert.Contains(texts, t => t.TextString == "N2钢束大样");
            // N1 is the tendon with the lower start: its label leader starts a third along it
            var sag = Host.Entities<Polyline>(doc).First(p => p.Layer == "0");
            // The leader's expected start is one third of the sag's length along it, shifted by
            // the pick point.
            Point3d third = sag.GetPointAtDist(sag.Length / 3) + pick;
            Assert.Contains(texts, t => t.TextString == "N1");
            Assert.Contains(Host.Entities<Line>(doc), l => l.Layer == CommonLayer.dimlayer && l.StartPoint.DistanceTo(third) < 1e-6);
            // the top row of 1 - 2 is the straight tendon's: its anchor plate lines are CKH = 300 off it
            double top = Host.Entities<Circle>(doc).Max(c => c.Center.Y);
            Assert.Contains(Host.Entities<Line>(doc), l => l.Layer == CommonLayer.gz3layer && Math.Abs(l.StartPoint.Y - top - 300) < 1e-6);
            Assert.Equal(0, doc.LockCount);
        }

        [Fact]
        public void ACancelledPointDrawsNothing()
        {
            // An empty answer cancels the point prompt. The command must then add nothing and
            // leave no lock held.
            var doc = Host.NewDrawing("");
            CrossBeamCommand.DrawCrossBeamMethod(new CrossBeamData());
            Assert.Empty(Host.Entities<Entity>(doc));
            Assert.Equal(0, doc.LockCount);
        }
    }
}
