/*
 * Tests the steel-bar shapes that SteelbarShapeFactory builds from their type keys, and the
 * CadViewer control. Each key yields its class, which draws a fixed number of bar lines on the
 * rebar layer with one dimension text per bar and reports a total length. Further tests cover how
 * varying runs are averaged and how a detail drawing (IsOutLine) differs from the fixed display
 * size. Shapes draw into a DatabaseToAcad whose result list collects the created entities, which
 * the tests filter by type and layer. The viewer test checks the view's drawables and zoom extents
 * as the list changes, the control resizes and the view regenerates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using GARMERIO;
using Xunit;
using Line = Autodesk.AutoCAD.DatabaseServices.Line;

namespace Tests
{
    public class RestTests
    {
        /// <summary>
        /// sumL is each shape's default total length, and bars is the number of lines it draws on
        /// CommonLayer.gjlayer.
        /// </summary>
        [Theory]
        [InlineData("类型I", typeof(SteelBarShapeI), 50, 1)]
        [InlineData("类型L", typeof(SteelBarShapeL), 200, 2)]
        [InlineData("类型U", typeof(SteelBarShapeU), 100, 1)]
        [InlineData("类型U5", typeof(SteelBarShapeU5), 5400, 5)]
        [InlineData("类型EQ", typeof(SteelBarShapeEQ), 420, 5)]
        [InlineData("类型R", typeof(SteelBarShapeRect), 2400, 6)]
        [InlineData("类型RL", typeof(SteelBarShapeLRect), 620, 6)]
        public void CreatBuildsTheShapeOfEachKeyWhichDrawsItsBarsAndGivesItsLength(string key, Type type, double sumL, int bars)
        {
            SteelbarShapeBase shape = SteelbarShapeFactory.Creat(key);
            Assert.IsType(type, shape);
            Assert.Equal(key, shape.TextString);
            // GetSteelbarString maps the class back to the same key, so the key table must stay
            // one-to-one.
            Assert.Equal(key, SteelbarShapeFactory.GetSteelbarString(type));

            // A fresh collector for each draw, so the counts cover only this shape's entities.
            var block = new DatabaseToAcad(1);
            shape.Draw(block);
            Assert.Equal(bars, block.result.OfType<Line>().Count(l => l.Layer == CommonLayer.gjlayer));
            // Every bar line must be non-degenerate and lie flat at Z = 0.
            Assert.All(block.result.OfType<Line>(), l => Assert.True(l.Length > 0 && l.StartPoint.Z == 0 && l.EndPoint.Z == 0));
            Assert.Equal(bars, block.result.OfType<DBText>().Count(t => t.Layer == CommonLayer.dimlayer));
            // The length is compared to six decimal places.
            Assert.Equal(sumL, shape.GetSumL(), 6);
        }

        [Fact]
        public void AnUnknownKeyThrows()
        {
            // A key missing from the factory's table surfaces as KeyNotFoundException, not as
            // null.
            Assert.Throws<KeyNotFoundException>(() => SteelbarShapeFactory.Creat("类型X"));
        }

        [Fact]
        public void TheLengthsAverageAVaryingRunAndTheSlopeIsTheDistanceBetweenTheEnds()
        {
            var i = (SteelBarShapeI)SteelbarShapeFactory.Creat("类型I");
            // A run varying from 100 to 300 counts as its average, 200.
            i.LL1 = 100; i.LL2 = 300;
            Assert.Equal(200, i.GetSumL(), 6);
            var l = (SteelBarShapeL)SteelbarShapeFactory.Creat("类型L");
            // X averages (100 + 200) / 2 = 150 and Y averages 100, giving 250.
            l.XX1 = 100; l.XX2 = 200; l.YY1 = 100; l.YY2 = 100;
            Assert.Equal(250, l.GetSumL(), 6);
            var u = (SteelBarShapeU)SteelbarShapeFactory.Creat("类型U");
            // The base averages 150, and the legs with YY2 = 50 bring the total to 250.
            u.LL1 = 100; u.LL2 = 200; u.YY2 = 50;
            Assert.Equal(250, u.GetSumL(), 6);
            var eq = (SteelBarShapeEQ)SteelbarShapeFactory.Creat("类型EQ");
            // X1 and Y1 replace two terms of the sum; the remaining terms stay at their defaults
            // of 100, 100, 50 and 20.
            eq.X1 = 130; eq.Y1 = 140;
            Assert.Equal(130 + 100 + 140 + 100 + 50 + 20, eq.GetSumL(), 6);
        }

        [Fact]
        public void ADetailDrawingUsesTheRealLengthTurnedByRotateInDegreesAndLabelsTheRange()
        {
            var i = (SteelBarShapeI)SteelbarShapeFactory.Creat("类型I");
            // Rotate is in degrees, so 90 turns the bar from X onto Y.
            i.LL1 = 100; i.LL2 = 300; i.Rotate = 90;
            var block = new DatabaseToAcad(1);
            i.Draw(block);
            Line line = block.result.OfType<Line>().Single();
            // Without IsOutLine the bar is drawn at a display size of 10, whatever its real
            // length.
            Assert.Equal(10, line.Length, 6);

            // As a detail, the bar uses the longer end of the range, 300. It is centred on the
            // origin, so after the 90° turn it starts at (0, -150), and its label shows the range
            // "100~300".
            i.IsOutLine = true;
            block = new DatabaseToAcad(1);
            i.Draw(block);
            line = block.result.OfType<Line>().Single();
            Assert.Equal(300, line.Length, 6);
            Assert.Equal(0, line.StartPoint.X, 6);
            Assert.Equal(-150, line.StartPoint.Y, 6);
            Assert.Equal("100~300", block.result.OfType<DBText>().Single().TextString);

            var u5 = (SteelBarShapeU5)SteelbarShapeFactory.Creat("类型U5");
            foreach (bool detail in new[] { false, true })           // display size, then the real length; both labelled with it
            {
                u5.IsOutLine = detail;
                block = new DatabaseToAcad(1);
                u5.Draw(block);
                Assert.Equal(detail ? 5000 : 10, block.result.OfType<Line>().First().Length, 6);
                Assert.Equal("5000", block.result.OfType<DBText>().First().TextString);
                var u5Bars = block.result.OfType<Line>().ToList();   // each end leg runs on outward from the top of its slope
                Assert.Equal(u5Bars[1].EndPoint, u5Bars[3].StartPoint);
                Assert.Equal(u5Bars[2].EndPoint, u5Bars[4].StartPoint);
                Assert.True(u5Bars[3].EndPoint.X < u5Bars[3].StartPoint.X && u5Bars[4].EndPoint.X > u5Bars[4].StartPoint.X);
            }

            var u = (SteelBarShapeU)SteelbarShapeFactory.Creat("类型U");
            // IsHori false stands the U up. With YY2 = 50, each leg runs 50 along +X from an end
            // of the base at Y = -50 and Y = 50.
            u.IsHori = false; u.YY2 = 50; u.IsOutLine = true;
            block = new DatabaseToAcad(1);
            u.Draw(block);
            // The first line is the base, so it is skipped.
            var legs = block.result.OfType<Line>().Skip(1).ToList();     // a standing U: a leg of Y across each end of its base
            Assert.Equal(new[] { -50.0, 50 }, legs.Select(l => l.StartPoint.Y));
            Assert.All(legs, l => Assert.Equal(new Vector3d(50, 0, 0), l.StartPoint.GetVectorTo(l.EndPoint)));
        }

        [Fact]
        public void CadViewerShowsItsTwoEntitiesAndZoomsToTheirExtents()
        {
            var doc = Host.NewDrawing();
            using (var form = new Form())
            {
                var viewer = new CadViewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                // The form is shown and its messages pumped so that the control is created and
                // loaded before the list is filled.
                form.Show();
                Application.DoEvents();
                // Under Mono reading Handle in the constructor raises Load before it is handled,
                // so the list is shown here as a form filling it after Load does.
                viewer.DbObjList.Add(new Line(new Point3d(100, 200, 0), new Point3d(300, 250, 0)));
                viewer.DbObjList.Add(new Circle(new Point3d(500, 400, 0), Vector3d.ZAxis, 50));
                viewer.UpdateListView();

                // The viewer's device is the one most recently added to the drawing's
                // GraphicsManager, and it carries a single view.
                var device = doc.GraphicsManager.Devices.Last();
                var view = device.Views.Single();
                Assert.Equal(new object[] { viewer.DbObjList[0], viewer.DbObjList[1] }, view.Drawables);
                Assert.Equal(new Point3d(100, 200, 0), view.ZoomMinPoint);
                // The zoom extents run from the line's start (100,200) to the circle's centre plus
                // its radius 50, which is (550,450).
                Assert.Equal(new Point3d(550, 450, 0), view.ZoomMaxPoint);

                // This line is added without calling UpdateListView. The resize that follows must
                // sync the device to the control's size and refit the extents to include it,
                // moving the minimum to (-100,-50).
                viewer.DbObjList.Add(new Line(new Point3d(-100, -50, 0), new Point3d(0, 0, 0)));
                form.ClientSize = new Size(321, 123);
                Application.DoEvents();
                Assert.Equal(viewer.Size, device.Size);
                Assert.Equal(new Point3d(-100, -50, 0), view.ZoomMinPoint);
                Assert.Equal(new Point3d(550, 450, 0), view.ZoomMaxPoint);

                // After Regenerate the view holds three new objects, none of them the list's own,
                // and the first still ends at X = 300.
                viewer.Regenerate();
                Assert.Equal(3, view.Drawables.Count);
                Assert.DoesNotContain(view.Drawables, d => viewer.DbObjList.Cast<object>().Contains(d));
                Assert.Equal(300, ((Line)view.Drawables[0]).EndPoint.X, 6);
            }
        }
    }
}
