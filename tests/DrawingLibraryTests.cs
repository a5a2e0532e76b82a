/*
 * Unit tests for the drawing and design helpers. They cover dimensions and steel marks written
 * into a CDatabase, a bar shape block arranged on a sheet, the paper frame, rebar spacing,
 * grouping and weight tables with the inputs they reject, curve and polyline maths, XML reading
 * and writing of parameters and form fields under a comma-decimal culture, and plugin loading with
 * the found entity drawing into a WorldDraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Autodesk.AutoCAD.GraphicsInterface;
using CalveFen;
using CalveFen.DesignTool;
using CalveFen.GeoObject;
using CalveFen.SteelBarDef;
using DrawTool;
using Jalrimex;
using PaletteUtil;
using Xunit;

namespace Tests
{
    public class DrawToolTests
    {
        static PointF P(float x, float y) => new PointF(x, y);

        [Fact]
        public void FactoryBarShapesArrangeAndFrame()
        {
            var db = new CDatabase();
            var f = new DrawFactory(db);
            f.AddLine(P(0, 0), P(100, 0));
            // The gaps 0, 100, 200 and 300 are equal and merge into one dimension reading 3×100.0.
            // The last gap, 50, stands alone.
            f.AddHoriDimToPoints(P(0, -10), 1, P(0, 0), P(100, 0), P(200, 0), P(300, 0), P(350, 0));
            Assert.Equal(new[] { "3×100.0", "50.0" }, db.Objects.OfType<Dim>().Select(d => d.Text));
            f.AddSteelMark(P(0, 200), P(100, 200), "1");
            // The leader stops MarkRadius short of the second point instead of reaching it.
            Assert.Contains(db.Objects.OfType<Line2D>(), l => l.Point1 == P(0, 200) && l.Point2 == P(100 - f.MarkRadius, 200));   // the leader

            var bar = new SteelBar { Name = "N1", Count = 4, Shape = new SteelBarShape() };
            bar.Shape.SetHoriLine(1000);
            var shapes = new DrawSteelBarShape();
            shapes.steelBarShape.Add(bar);
            // A bar with Count 0 is left out of the block, so only N1's shape with its length text
            // 1000 is checked.
            shapes.steelBarShape.Add(new SteelBar { Count = 0, Shape = bar.Shape });   // skipped
            Block2D block = shapes.GetSteelBarShapeBlock();
            Assert.Contains(block.Database.Objects.OfType<Text2D>(), t => t.Text == "1000");

            var arrange = new BlockArrange(new RectangleF(0, 0, 390, 275));
            arrange.InsertDatabaseUnFixScale(block);
            // An empty block is dropped, so exactly one block is placed, and its width must fit
            // within the 390-wide area.
            arrange.InsertDatabaseUnFixScale(new Block2D());                             // empty: dropped
            arrange.DoVertiArrange(out Block2D[] placed);
            Assert.InRange(placed.Single().BoundingBox.Width, 1, 390);

            // The paper frame is built from exactly 15 objects.
            Assert.Equal(15, new DrawFrame().GetPaperFrame().Objects.Count);
        }
    }

    public class RebarRuleTests
    {
        [Fact]
        public void BarsAlignmentsAndSpacingRules()
        {
            var bar = new SteelBar { Diameter = 16 };
            // Unit weight comes from a table by diameter: 16 gives 1.58, 26 gives 4.17, and 17,
            // not in the table, throws.
            Assert.Equal(1.58f, bar.UnitWeight, 2);
            var align = new SteelAlign();
            align.AddData(100, 5);
            // The line rises 100 over 1000, so the dot 100 along X sits at Y 10.
            Geometry.AlignToDotsOnHoriLine(new PointF(0, 0), new PointF(1000, 100), align, out PointF[] dots);
            Assert.Equal(new PointF(100, 10), dots[1]);
            // Each spacing rule splits the whole length: 4 × 250, 300 + 300 + 400 and 200 + 300 +
            // 300 + 200 all sum to 1000. BJ3(1080, 100, 80) sums to 1080 as well.
            Assert.Equal(new[] { 250f, 250, 250, 250 }, Design.BJ1(1000, 300));
            Assert.Equal(new[] { 300f, 300, 400 }, Design.BJ3(1000, 300, 300));
            Assert.Equal(new[] { 200f, 300, 300, 200 }, Design.BJ4(1000, 300, 150));
            // The grouping rules split a count into parts: 3 + 2 + 3 + 3 = 11 and 4 + 3 + 3 + 4 =
            // 14.
            Assert.Equal(new[] { 3, 2, 3, 3 }, Design.BG0_2(11, 3));
            Assert.Equal(1080f, Design.BJ3(1080, 100, 80).Sum());
            Assert.Equal(new[] { 4, 3, 3, 4 }, Design.BG2(14, 4));
            Assert.Equal(4.17f, new SteelBar { Diameter = 26 }.UnitWeight, 2);
            Assert.Equal(3.85, Design2.SteelBarWeight(25), 2);
            // 12 bars in 6 groups start at 0, 2, ..., 10: the pairs span two groups each, the first too
            Assert.Equal(new[] { new Point(0, 4), new Point(2, 8), new Point(6, 10) }, Design2.DivdePoisiton(new float[12], 6));
            var list = new List<int> { 1, 2, 3 };
            // SetSize pads the list with default values (0 for int) up to the new size, keeping
            // the existing items.
            ListSize.SetSize(list, 5);
            Assert.Equal(new[] { 1, 2, 3, 0, 0 }, list);
        }

        [Fact]
        public void RulesRejectWhatTheirTablesDoNotHold()
        {
            // BJ2 throws when its third argument exceeds its second, with this exact message.
            Assert.Equal("min less than s", Assert.Throws<Exception>(() => Design.BJ2(1000, 300, 400)).Message);
            Assert.Throws<Exception>(() => Design.WD(16, 3));
            Assert.Throws<Exception>(() => new SteelBar { Diameter = 17 }.UnitWeight);
            var align = new SteelAlign();
            align.AddData(100, 2);
            // An alignment of two 100 steps on this AlignToDotsOnVertLine call throws rather than
            // returning dots.
            Assert.Throws<Exception>(() => Geometry.AlignToDotsOnVertLine(new PointF(0, 0), new PointF(10, 0), align, out PointF[] dots));
        }
    }

    public class GeometryTests
    {
        [Fact]
        public void CurveAndPlaneMaths()
        {
            var curve = new CircleCurveF();
            // The control points are symmetric about X 100, so the heights at 50 and 150 match.
            // The peak at 100 lies between 4.9 and 5.0.
            curve.AddControlPoint(0, 4, 0);
            curve.AddControlPoint(100, 5, 600);
            curve.AddControlPoint(200, 4, 0);
            Assert.Equal(curve.GetCoordY(50), curve.GetCoordY(150), 4);
            Assert.InRange(curve.GetCoordY(100), 4.9, 5.0);
            var pl = new Polyline();
            // Bulge -1 makes the first segment a half circle over the 4-long chord. Worked number:
            // half the circumference of radius 2 is 2π.
            pl.AddVertex(0, 0, -1);
            pl.AddVertex(4, 0);
            Assert.Equal(2 * Math.PI, pl.TotelLength(), 4);
            pl.AddVertex(7, 4);                             // a sloped line projects its X run, as the arc does
            // Projections are X runs: 4 for the arc and 7 - 4 = 3 for the line to (7,4).
            Assert.Equal(new[] { 4f, 3f }, pl.SegementsProjections());
            Assert.Equal(5f, Math2.distance(new PointF(0, 0), new PointF(3, 4)));
            // The point (5,2) lies 2 from the line along the X axis.
            Assert.Equal(2f, Geometry.PerpendicularLength(new PointF(5, 2), new PointF(0, 0), new PointF(10, 0)), 4);
        }
    }

    public class XmlTests
    {
        [Fact]
        public void ParametersAndFormValuesRoundTrip()
        {
            var sw = new StringWriter();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Writing under de-DE and reading after the culture is restored still yields 1.5,
            // which shows the numbers are stored independently of the culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            using (var w = new XmlTextWriter(sw))         // written where the decimal separator is a comma
            {
                w.WriteStartElement("Data");
                XmlHelper.WritePara(w, "Span", 1.5);
                XmlHelper.WritePara(w, "Piles", new[] { 3, 4 });
                w.WriteStartElement("Form");
                XMlFiler.WritePara(w, 2.5, "Skew");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            var doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            XmlHelper.ReadPara(doc.DocumentElement, "Span", out double span);
            XmlHelper.ReadPara(doc.DocumentElement, "Piles", out List<int> piles);
            Assert.Equal(1.5, span);
            Assert.Equal(new[] { 3, 4 }, piles);
            // XmlHelper throws XmlException for a parameter the file lacks, while XMlFiler below
            // keeps the variable's value.
            Assert.Throws<XmlException>(() => XmlHelper.ReadPara(doc.DocumentElement, "Width", out double w2));
            double skew = 0, width = 12;
            XMlFiler.ReaderPara(doc.DocumentElement["Form"], ref skew, "Skew");
            XMlFiler.ReaderPara(doc.DocumentElement["Form"], ref width, "Width");   // a setting the file lacks keeps its value
            Assert.Equal(2.5, skew);
            Assert.Equal(12, width);

            var form = new Form();
            var text = new TextBox { Name = "Span", Text = "25" };
            var check = new CheckBox { Name = "Skew", Checked = true };
            var panel = new Panel();                      // fields in a plain panel are saved too
            panel.Controls.Add(text);
            form.Controls.Add(panel); form.Controls.Add(check);
            // The fields are cleared after saving, so the asserted values can only come back from
            // the file.
            string path = Path.GetTempFileName();
            XMlFiler.SaveFile(form, path, "Bridge");
            text.Text = ""; check.Checked = false;
            XMlFiler.ReadFile(path, form);
            Assert.Equal("25", text.Text);
            Assert.True(check.Checked);
            File.Delete(path);
        }
    }

    public class PluginTests
    {
        [Fact]
        public void LoadPluginFindsRealEntityWhichDrawsItsRectangle()
        {
            string dir = Path.GetDirectoryName(typeof(PluginMgr).Assembly.Location);
            // LoadPlugin is given only the file name and finds the file written into the folder of
            // PluginMgr's assembly.
            string xml = Path.Combine(dir, "plugins-test.xml");
            string other = typeof(Palette).Assembly.Location;             // a path of its own folder
            // One entry names GARMERIO.dll by file name, the other by the full path of the Palette
            // assembly.
            File.WriteAllText(xml, "<Plugins><Plugin Assembly=\"GARMERIO.dll\"/><Plugin Assembly=\"" + other + "\"/></Plugins>");
            try
            {
                List<IRealEntity> found = PluginMgr.LoadPlugin<IRealEntity>("plugins-test.xml", "Plugin");
                Assert.IsType<RealEntity>(found[0]);
                // The result keeps one slot per Plugin element, holding null where that assembly
                // has no IRealEntity.
                Assert.Null(found[1]);                                    // no implementation there
                File.WriteAllText(xml, "<Plugins><Plugin/></Plugins>");
                // A Plugin element without an Assembly attribute throws NullReferenceException.
                Assert.Throws<NullReferenceException>(() => PluginMgr.LoadPlugin<IRealEntity>("plugins-test.xml", "Plugin"));

                IRealEntity entity = found[0];
                // The proxy's colour index 3 is expected to come back as the trait colour.
                entity.Proxy = new Autodesk.AutoCAD.DatabaseServices.Line { ColorIndex = 3 };
                var wd = new WorldDraw();
                Assert.True(entity.WorldDraw(wd));
                Assert.Equal(3, wd.SubEntityTraits.Color);
                Assert.Equal(new IntPtr(1), wd.SubEntityTraits.SelectionMarker);
                // The third point of the single polygon drawn has Y 200.
                Assert.Equal(200, wd.Geometry.Polygons.Single()[2].Y);
            }
            finally { File.Delete(xml); }
        }
    }
}
