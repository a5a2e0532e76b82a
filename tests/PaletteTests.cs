/*
 * Drives the Palette control through its protected mouse handlers. MousePalette turns database
 * points into window pixels and raises a down and an up per Press, so each tool Operation receives
 * clicks as a user would make them. The tests set p.Operation to a tool, feed it clicks, and read
 * the objects back from p.Database; a right click ends a multi-click tool or a box selection. The
 * file tests answer the modal file dialog through Dialog.Answer, which must be armed before the
 * operation opens it, and check that drawings, sheets and DXF files round-trip.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using PaletteUtil;
using WriteDXF;
using Xunit;

namespace Tests
{
    /// <summary>A palette whose mouse events the test raises, as the window would.</summary>
    class MousePalette : Palette
    {
        /// <summary>
        /// Converting with DatabaseToWindowI makes the click land at (x, y) in database units
        /// whatever the current zoom and pan.
        /// </summary>
        public void Press(float x, float y, MouseButtons b = MouseButtons.Left)
        {
            Point w = DatabaseToWindowI(new PointF(x, y));
            OnMouseDown(new MouseEventArgs(b, 1, w.X, w.Y, 0));
            OnMouseUp(new MouseEventArgs(b, 1, w.X, w.Y, 0));
        }
        /// <summary>
        /// Drag and Wheel take window values directly; Drag with MouseButtons.None is a plain move.
        /// </summary>
        public void Drag(int x, int y, MouseButtons b) => OnMouseMove(new MouseEventArgs(b, 0, x, y, 0));
        public void Wheel(int delta) => OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta));
        public T[] Objects<T>() => Database.Objects.OfType<T>().ToArray();
    }

    static class Dialog
    {
        /// <summary>Answers the next file dialog with a path, or cancels it when path is null.</summary>
        public static void Answer(string path)
        {
            // A WinForms timer ticks on the UI thread every 100 ms, so it still fires while the
            // dialog's modal loop runs; it stops on the first tick that finds a form whose type is
            // named DialogForm.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "DialogForm");
                if (f == null) return;
                t.Stop();
                var cs = f.Controls.Cast<Control>().ToList();
                // A null path clicks Cancel. Otherwise the path goes into the last ComboBox of
                // exactly that type, skipping subclasses, and Save or Open confirms it.
                if (path == null) { cs.OfType<Button>().First(b => b.Text == "Cancel").PerformClick(); return; }
                cs.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = path;
                cs.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
            t.Start();
        }

        /// <summary>
        /// A new GUID name in the temp folder keeps runs apart; the tests delete the files they
        /// make.
        /// </summary>
        public static string Temp(string ext) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ext);
    }

    public class PaletteToolTests
    {
        [Fact]
        public void DrawingToolsMakeTheirObjectsFromClicks()
        {
            var p = new MousePalette();
            p.Operation = new CreateLineOperate(p);
            // Three left clicks make two segments, each starting where the last one ended, and the
            // right click ends the tool.
            p.Press(10, 10); p.Press(50, 10); p.Press(50, 40); p.Press(0, 0, MouseButtons.Right);
            Assert.Equal(new[] { new PointF(50, 10), new PointF(50, 40) }, p.Objects<Line2D>().Select(l => l.Point2));

            p.Operation = new CreateCircleOperate(p);
            // From centre (100,100) to (130,140) the distance is √(30² + 40²) = 50, which is the
            // radius.
            p.Press(100, 100); p.Press(130, 140);
            Assert.Equal(50f, p.Objects<Circle2D>().Single().Radius, 3);

            // the arc runs through its middle click whichever way the clicks turn
            p.Operation = new CreateArcOperate(p);
            // The circle through (0,0), (50,50) and (100,0) has centre (50,0) and radius 50, so
            // the arc's middle point is (50,50).
            p.Press(0, 0); p.Press(50, 50); p.Press(100, 0);
            PointF mid = p.Objects<Arc2D>().Single().HitTest()[1];
            Assert.Equal(50f, mid.X, 2); Assert.Equal(50f, mid.Y, 2);

            p.Operation = new CreatePolyLineOperate(p);
            // Three left clicks and a right click give three vertices; the right click adds no
            // point.
            p.Press(0, 0); p.Press(100, 0); p.Press(100, 50); p.Press(0, 0, MouseButtons.Right);
            Assert.Equal(3, p.Objects<Polyline2D>().Single().GetVertexes().Count);

            p.Operation = new CreateDimensionOperate(p);
            // Two definition points 100 apart, then a third that places the line; the label is the
            // measured length.
            p.Press(0, 0); p.Press(100, 0); p.Press(50, 20);
            Assert.Equal("100", p.Objects<Dim>().Single().Text);

            p.Operation = new CreateBlockOperate(p);
            // Two corners give a block sub-control whose box is (200, 200, 60, 40).
            p.Press(200, 200); p.Press(260, 240);
            Assert.Equal(new RectangleF(200, 200, 60, 40), p.ControlContainer.SubControls.Single().Box);
        }

        [Fact]
        public void CopyAndMoveTakeTheBoxSelection()
        {
            var p = new MousePalette();
            var line = new Line2D(0, 0, 20, 0);
            p.Database.AddDrawObject(line);
            p.Database.AddDrawObject(new Circle2D(300, 200, 5));

            p.Operation = new CopyOperate(p);
            p.Press(-5, -5); p.Press(25, 5);                 // box
            // The box from (-5,-5) to (25,5) encloses the line but not the circle at (300,200).
            Assert.Same(line, p.selectObjects.Single());
            // The right click ends the selection. Base point (0,0) and target (0,50) then copy by
            // +50 in Y, so the copy at index 1 starts at (0,50).
            p.Press(0, 0, MouseButtons.Right); p.Press(0, 0); p.Press(0, 50);
            Assert.Equal(new PointF(0, 50), p.Objects<Line2D>()[1].Point1);

            p.Operation = new MoveOperate(p);
            p.Press(-5, -5); p.Press(25, 5);
            // The same box and a move by (10,0) shift the original line and add nothing: the three
            // objects are the line, the circle and the copy.
            p.Press(0, 0, MouseButtons.Right); p.Press(0, 0); p.Press(10, 0);
            Assert.Equal(new PointF(10, 0), line.Point1);
            Assert.Equal(3, p.Database.Objects.Count);

            var pline = new Polyline2D(new[] { new PointF(300, 0), new PointF(310, 0) });
            p.Database.AddDrawObject(pline);
            p.Operation = new CopyOperate(p);
            p.Press(295, -5); p.Press(315, 5); p.Press(0, 0, MouseButtons.Right); p.Press(0, 0); p.Press(0, 50);
            Assert.Equal(new PointF(300, 0), pline.StartPoint);   // the copy has its own vertices

            var dim = new Dim(new PointF(0, 300), new PointF(100, 300), new PointF(50, 320));
            p.Database.AddDrawObject(dim);
            RectangleF dimBox = dim.BoundingBox;
            p.Operation = new CopyOperate(p);
            p.Press(-5, 295); p.Press(105, 305); p.Press(0, 0, MouseButtons.Right); p.Press(0, 0); p.Press(0, 50);
            Assert.Equal(dimBox, dim.BoundingBox);                // the copy has its own label
            Dim dimCopy = p.Objects<Dim>()[1];
            Assert.Equal(new PointF(0, 370), dimCopy.DefPoint1);  // the dimension line keeps its offset
            Assert.Equal(dimBox.Y + 50, dimCopy.BoundingBox.Y);   // and the label goes with it

            var move = new MoveOperate(p);
            p.Operation = move;
            p.Press(-5, -5); p.Press(35, 5); p.Press(0, 0, MouseButtons.Right); p.Press(0, 0); p.Press(0, 100);
            p.Operation = move;                                   // MOVE again, as a blank command line repeats it
            // Reusing the same MoveOperate must start a new selection: the box around the polyline
            // yields only the polyline, not the line picked in the previous run.
            p.Press(295, -5); p.Press(315, 5);
            Assert.Same(pline, p.selectObjects.Single());

            foreach (var box in new[] { new[] { 290, 190, 310, 210 }, new[] { 290, 198, 310, 202 } })
            {                                                     // a box around the circle, and one across it with its corners outside
                p.Operation = new MoveOperate(p);
                p.Press(box[0], box[1]); p.Press(box[2], box[3]);
                Assert.IsType<Circle2D>(p.selectObjects.Single());
            }
        }

        [Fact]
        public void SnapZoomAndPan()
        {
            var p = new MousePalette();
            p.Database.AddDrawObject(new Line2D(0, 0, 100, 0));
            Point w = p.DatabaseToWindowI(new PointF(100, 0));
            // A click 2 and 1 pixels from the line's end snaps to (100,0); one 50 pixels off in
            // both directions finds nothing.
            Assert.Equal(new PointF(100, 0), p.FindSnapPoint(new Point(w.X + 2, w.Y + 1)));
            Assert.Null(p.FindSnapPoint(new Point(w.X + 50, w.Y + 50)));

            p.InfiniteModel();
            // After InfiniteModel, one wheel notch of 120 leaves the scale at 0.88.
            p.Wheel(120);
            Assert.Equal(0.88f, p.GetScale(), 4);
            PointF before = p.WindowToDatabase(new PointF(0, 0));
            p.Drag(0, 0, MouseButtons.None);
            // OnMouse raises the down alone, unlike Press, so the drag happens between down and
            // up.
            OnMouse(p, "OnMouseDown", MouseButtons.Middle, 0, 0);
            p.Drag(10, 5, MouseButtons.Middle);
            OnMouse(p, "OnMouseUp", MouseButtons.Middle, 10, 5);
            PointF after = p.WindowToDatabase(new PointF(0, 0));
            // The drag of (10,5) pixels moves the view by -10 × 0.88 = -8.8 in X and 5 × 0.88 =
            // 4.4 in Y.
            Assert.Equal(-8.8f, after.X - before.X, 3);
            Assert.Equal(4.4f, after.Y - before.Y, 3);

            // After FitToPalette the window must show the whole line from 0 to 100.
            p.FitToPalette();
            RectangleF view = p.WindowToDatabase(new RectangleF(0, 0, p.ClientSize.Width, p.ClientSize.Height));
            Assert.True(view.Width >= 100 && view.X <= 0 && view.Right >= 100);
        }

        /// <summary>
        /// Invokes Control's protected handler by name through reflection, so that a down or an up
        /// can be raised on its own.
        /// </summary>
        static void OnMouse(Control c, string name, MouseButtons b, int x, int y) =>
            typeof(Control).GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(b, 1, x, y, 0) });
    }

    public class CommandBoxTests
    {
        [Fact]
        public void TypedCommandsDriveThePalette()
        {
            var p = new MousePalette();
            // Commands are looked up without regard to case: "line" is registered and "Line" runs
            // it, and the log echoes the name in upper case.
            var box = new CommandBox { AttrachedPalette = p };
            box.RegistCommand("line", new CreateLineOperate(p));
            Func<string> output = () => box.Controls.Find("outputWindow", true)[0].Text;

            box.SendCommand("Line");
            p.Press(0, 0); p.Press(10, 0); p.Press(0, 0, MouseButtons.Right);
            box.SendCommand("  ");                    // blank repeats
            p.Press(0, 5); p.Press(10, 5);
            Assert.Equal(2, p.Objects<Line2D>().Length);
            box.SendCommand("?");
            box.SendCommand("zoom");
            Assert.Equal("Command:LINE\r\nCommand:LINE\r\nLINE  \r\nInvalid Command.\r\n", output());
            // Registering LINE again throws, because names clash regardless of case.
            Assert.Throws<ArgumentException>(() => box.RegistCommand("LINE", new CreateLineOperate(p)));
        }
    }

    public class PaletteFileTests
    {
        /// <summary>
        /// Builds a fresh polyline on each call, so the expected vertices never share an object
        /// with a saved one.
        /// </summary>
        static Polyline2D Pline() => new Polyline2D(new[] { new PointF(0, 0), new PointF(10, 0), new PointF(10, 20) });

        [Fact]
        public void SaveAndOpenKeepAPolyline()
        {
            var p = new MousePalette();
            p.Database.AddDrawObject(Pline());
            p.Database.AddDrawObject(new Circle2D(5, 5, 2));
            string drw = Dialog.Temp(".drw"), drw2 = Dialog.Temp(".drw2"), sheetFile = Dialog.Temp(".drw");

            // Setting Operation to SaveAsOperate or OpenOperate opens the dialog at once, so each
            // answer is armed just before it.
            Dialog.Answer(drw);
            p.Operation = new SaveAsOperate(p);
            var q = new MousePalette();
            Dialog.Answer(drw);
            q.Operation = new OpenOperate(q);
            Assert.Equal(Pline().GetVertexes(), q.Objects<Polyline2D>().Single().GetVertexes());
            Assert.Single(q.Objects<Circle2D>());

            Dialog.Answer(null);                      // a cancelled open leaves the drawing
            q.Operation = new OpenOperate(q);
            Assert.Equal(2, q.Database.Objects.Count);

            Dialog.Answer(drw2);
            p.Operation = new Save2Operate(p);
            // The file from Save2Operate deserializes with BinaryFormatter as a SavePaletteData
            // holding both objects.
            using (var f = File.OpenRead(drw2))
                Assert.Equal(2, ((SavePaletteData)new BinaryFormatter().Deserialize(f)).database.Objects.Count);

            var sheet = new Sheet { ActivePaletteChangedEvent = delegate { } };   // the host listens, as Sheet expects
            sheet.Add().Database.AddDrawObject(Pline());
            Dialog.Answer(sheetFile);
            // Save and Open return true on success; the save on sheet2 needs no new answer.
            Assert.True(sheet.Save());
            var sheet2 = new Sheet { ActivePaletteChangedEvent = delegate { } };
            Dialog.Answer(sheetFile);
            Assert.True(sheet2.Open());
            Assert.Equal(Pline().GetVertexes(), ((Polyline2D)sheet2.Palettes.Single().Database.Objects[0]).GetVertexes());
            sheet2.Palettes[0].Database.AddDrawObject(new Circle2D(5, 5, 2));
            Assert.True(sheet2.Save());                // saved to the file it was opened from
            var sheet3 = new Sheet { ActivePaletteChangedEvent = delegate { } };
            Dialog.Answer(sheetFile);
            Assert.True(sheet3.Open());
            Assert.Equal(2, sheet3.Palettes.Single().Database.Objects.Count);

            foreach (string f in new[] { drw, sheetFile })   // a file holding other objects than a drawing is refused before they are made
                using (var s = File.Create(f))
                    new BinaryFormatter().Serialize(s, new System.Collections.Generic.List<object> { new Version(1, 0) });
            Dialog.Answer(drw);
            // The exception escapes the Operation setter and reaches the caller.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => q.Operation = new OpenOperate(q));
            Dialog.Answer(sheetFile);
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => sheet3.Open());
            foreach (string f in new[] { drw, drw2, sheetFile }) File.Delete(f);
        }

        [Fact]
        public void DxfExportAndReadBack()
        {
            var db = new CDatabase();
            db.AddDrawObject(new Circle2D(10, 20, 5));
            db.AddDrawObject(new Line2D(0, 0, 10, 0));
            var arc = new Polyline2D(2);
            // Vertex 0 at (0,0) has bulge 1 and vertex 1 at (20,0) has bulge 0. A bulge of 1 is a
            // half circle on the 20 chord, radius 10, centred at (10,0).
            arc.SetVertexes(0, 0, 0, 1); arc.SetVertexes(1, 20, 0, 0);   // a half circle below the chord
            db.AddDrawObject(arc);
            string path = Dialog.Temp(".dxf");
            db.ExportToDXF(path);
            string text = File.ReadAllText(path);
            // Exactly one ARC, the bulged segment, and one LINE, the Line2D, are expected.
            Assert.Equal(1, CountOf(text, "\nARC\n"));
            Assert.Equal(1, CountOf(text, "\nLINE\n"));
            // The middle of an arc centred at (10,0) with radius 10, running from 180° to 360°,
            // lies at 270°, which is (10,-10).
            var arcBack = new Arc2D(new PointF(10, 0), 10, 180, 360);
            Assert.Equal(arcBack.HitTest()[1], ((Arc2D)arc.Explode()[0]).HitTest()[1]);
            var arcUp = new Arc2D(new PointF(0, 0), new PointF(20, 0), -1);     // clockwise: the half circle above the chord
            // For the arc from 0° to 180°, the middle point is (10,10).
            Assert.Equal(new Arc2D(new PointF(10, 0), 10, 0, 180).HitTest()[1], arcUp.HitTest()[1]);

            var r = new ReadDXF();
            r.ReadDXF_Objects(path);
            // Of the first file, only the circle comes back from ReadDXF_Objects into m_objects.
            var c = (Circle2D)r.m_objects.Single();
            Assert.Equal(new PointF(10, 20), c.Center);
            Assert.Equal(5f, c.Radius);

            var w = new WriteDXF.WriteDXF(path);
            w.EntitiesSectionBegin();
            // Bulges are given per vertex: 0.5 on the middle one bends only the second segment,
            // and the reader must still return the three vertices and layer OUT.
            w.WritePolyline(new[] { new PointF(0, 0), new PointF(11, 5), new PointF(30, 0) }, new[] { 0f, 0.5f, 0f }, "OUT");
            w.EntitiesSectionEnd(); w.EndOfFile(); w.CloseDXF();
            r = new ReadDXF();
            r.ReadDXF_Objects(path);
            Polyline2D pl = r.GetPolyline().Single();
            Assert.Equal("OUT", pl.Layer);
            Assert.Equal(new[] { new PointF(0, 0), new PointF(11, 5), new PointF(30, 0) }, pl.GetVertexes());

            // Group 90 gives a count of 2, followed by one 10/20 pair per vertex; the reader must
            // pair them into (1.5,2) and (7,8).
            File.WriteAllText(path, "0\r\nSECTION\r\n2\r\nENTITIES\r\n0\r\nLWPOLYLINE\r\n8\r\n0\r\n90\r\n2\r\n70\r\n0\r\n"
                + "10\r\n1.5\r\n20\r\n2\r\n10\r\n7\r\n20\r\n8\r\n0\r\nENDSEC\r\n0\r\nEOF\r\n");   // no 43 group
            r = new ReadDXF();
            r.ReadDXF_Objects(path);
            Assert.Equal(new[] { new PointF(1.5f, 2), new PointF(7, 8) }, r.GetPolyline().Single().GetVertexes());
            File.Delete(path);
        }

        /// <summary>
        /// Splitting on the marker gives one more piece than there are occurrences, hence Length -
        /// 1; removing \r lets CRLF text match the \n markers.
        /// </summary>
        static int CountOf(string text, string what) => text.Replace("\r", "").Split(new[] { what }, StringSplitOptions.None).Length - 1;

        [Fact]
        public void GridCellsSplit()
        {
            var g = new GridSubControl(new RectangleF(0, 0, 90, 60));
            // In the 90 × 60 box, a split into 3 gives three cells 30 wide. Splitting cell 1 into
            // 2 halves its height and appends the lower half as index 3, and splitting cell 2 into
            // 1 leaves it as it was.
            g.HSplitteCell(g.GridCells[0], 3);
            g.VSplitteCell(g.GridCells[1], 2);
            g.HSplitteCell(g.GridCells[2], 1);
            Assert.Equal(new[] { new RectangleF(0, 0, 30, 60), new RectangleF(30, 0, 30, 30), new RectangleF(60, 0, 30, 60), new RectangleF(30, 30, 30, 30) },
                g.GridCells.Select(c => c.Box));
        }
    }
}
