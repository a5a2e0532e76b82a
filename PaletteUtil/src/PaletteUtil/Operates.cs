/*
 * Mouse-driven drawing commands for the Palette control, plus a block reference drawing object.
 * Each command keeps an action counter as its step. MouseDown converts window pixels to database
 * coordinates with WindowToDatabase and adds the finished Line2D, Circle2D, Arc2D, Polyline2D or
 * Dim to palette.Database; the block command adds a SubPalette to the control container instead.
 * MouseMove previews the pending shape on the control: it redraws the previous preview in the
 * background colour, then the new one in black, so each command keeps the last window-space mouse
 * point for erasing. Blockference2D draws an embedded CDatabase inside its bounding box and can
 * explode it into moved copies.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using CalveFen;

namespace PaletteUtil
{
    /// <summary>
    /// 不断的创建直线，右键终止
    /// </summary>
    public class CreateLineOperate : Operate
    {
        /// <summary>
        /// Step 0 waits for a first point; step 1 means a start point exists. prePt is that start
        /// in database coordinates, while preMousePt is the last mouse position in window pixels,
        /// kept so the previous rubber-band line can be erased.
        /// </summary>
        int action;
        PointF prePt;
        Point preMousePt;

        public CreateLineOperate(Palette pal)
        {
            palette = pal;
        }

        public override void MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (action == 0)
                {
                    preMousePt = new Point(e.X, e.Y);
                    prePt = palette.WindowToDatabase(preMousePt);
                    action = 1;
                }
                else if (action == 1)
                {
                    PointF nowPt = palette.WindowToDatabase(new Point(e.X, e.Y));
                    // Each click commits a segment and becomes the next start, so clicks A, B, C
                    // yield lines A–B and B–C.
                    palette.Database.AddDrawObject(new Line2D(prePt, nowPt)); // 增加到文档中			
                    preMousePt = new Point(e.X, e.Y);
                    // Resetting preMousePt to the click makes the next MouseMove erase a
                    // near-zero-length line. The black rubber line, which now stands for the
                    // committed segment, therefore stays visible until a repaint.
                    prePt = palette.WindowToDatabase(preMousePt);
                    action = 1;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Right click ends the command at any step without committing a pending start
                // point; Invalidate then schedules a repaint over the preview strokes.
                palette.FinishOperator(null, null);
                palette.Invalidate();
            }
        }


        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (action == 1)
            {
                // Drawing straight through CreateGraphics bypasses the paint cycle, so the preview
                // disappears on the next repaint, and the background-coloured erase line paints
                // over whatever lay beneath it.
                Graphics graph = palette.CreateGraphics();
                PointF P1 = palette.DatabaseToWindow(prePt);
                Point P2 = new Point(e.X, e.Y);
                graph.DrawLine(new Pen(this.palette.BackColor), preMousePt, P1);
                graph.DrawLine(new Pen(Color.Black), P2, P1);
                preMousePt = P2;
            }
        }
    }
    /// <summary>
    /// 绘制圆
    /// </summary>
    public class CreateCircleOperate : Operate
    {
        /// <summary>
        /// Step 0 waits for the centre; step 1 previews until the click that sets the radius, then
        /// returns to 0 for another circle. There is no button check, so any mouse button counts as
        /// a click.
        /// </summary>
        int action;
        PointF mouseDownPt;
        Point preMousePt;

        public CreateCircleOperate(Palette pal)
        {
            palette = pal;
        }
        public override void MouseDown(object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                preMousePt = new Point(e.X, e.Y);
                mouseDownPt = palette.WindowToDatabase(preMousePt);
                action = 1;
            }
            else if (action == 1)
            {
                PointF pt = palette.WindowToDatabase(new Point(e.X, e.Y));
                // The committed radius is measured in database units between the two converted
                // clicks, while the preview measures in window pixels.
                float radius = Math2.distance(mouseDownPt, pt);
                palette.Database.AddDrawObject(new Circle2D(mouseDownPt, radius));// 增加到文档中
                action = 0;
            }
        }


        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (action == 1)
            {
                Graphics graph = palette.CreateGraphics();
                Point P2 = new Point(e.X, e.Y);
                PointF P1 = palette.DatabaseToWindow(mouseDownPt);
                float radius = Math2.distance(P1, P2);
                // Right after the centre click preMousePt equals that click, giving preRadius 0,
                // so the first move skips the erase. Example: centre at window (100,100) and mouse
                // at (103,104) give radius 5 and the square (95, 95, 10, 10) with a 360° sweep.
                float preRadius = Math2.distance(P1, preMousePt);
                preMousePt = P2;
                if (preRadius > 0.0)
                {
                    graph.DrawArc(new Pen(this.palette.BackColor), new RectangleF(P1.X - preRadius, P1.Y - preRadius, preRadius * 2, preRadius * 2), 0.0f, 360.0f);
                }
                if (radius > 0.0)
                {
                    graph.DrawArc(new Pen(Color.Black), new RectangleF(P1.X - radius, P1.Y - radius, radius * 2, radius * 2), 0.0f, 360.0f);
                }
            }
        }
    }

    /// <summary>
    /// 绘制圆弧
    /// </summary>
    public class CreateArcOperate : Operate
    {
        /// <summary>
        /// point1 and point2 are the first two clicks in database coordinates; preMousePt is in
        /// window pixels. After commit, step 3 matches no branch, so later clicks and moves do
        /// nothing until the command is replaced.
        /// </summary>
        int action;
        PointF point1;
        PointF point2;
        PointF preMousePt;

        public CreateArcOperate(Palette pal)
        {
            palette = pal;
        }

        public override void MouseDown(object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                point1 = palette.WindowToDatabase(new PointF(e.X, e.Y));
                preMousePt = new PointF(e.X, e.Y);
                action = 1;
            }
            else if (action == 1)
            {
                point2 = palette.WindowToDatabase(new PointF(e.X, e.Y));
                preMousePt = new PointF(e.X, e.Y);
                action = 2;
            }
            else if (action == 2)
            {
                PointF pt = palette.WindowToDatabase(new PointF(e.X, e.Y));
                // The third click is the third defining point; the arc's geometry is computed by
                // Arc2D.
                Arc2D arc = new Arc2D(point1, point2, pt);
                palette.Database.AddDrawObject(arc);// 增加到文档中
                palette.Invalidate();
                action = 3;
            }
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (action == 1)
            {
                Graphics graph = palette.CreateGraphics();
                PointF p = palette.DatabaseToWindow(point1);
                PointF nowmousept = new PointF(e.X, e.Y);
                graph.DrawLine(new Pen(this.palette.BackColor), preMousePt, p);
                graph.DrawLine(new Pen(Color.Black), nowmousept, p);
                preMousePt = nowmousept;
            }
            else if (action == 2)
            {
                Graphics graph = palette.CreateGraphics();
                PointF p_arc1 = palette.DatabaseToWindow(point1);
                PointF p_arc2 = palette.DatabaseToWindow(point2);
                PointF nowmousept = new PointF(e.X, e.Y);
                // Any exception from building or drawing either preview arc is swallowed, and
                // preMousePt still advances. While the previous mouse point equals the second
                // point's window position, both erase and draw are skipped.
                try
                {
                    if (preMousePt != p_arc2)
                    {
                        // Both arcs are built from window-space points, so their square is Center
                        // ± Radius in pixels and the sweep is EndAngle720 − StartAngle starting at
                        // StartAngle.
                        Arc2D p_arc = new Arc2D(p_arc1, p_arc2, preMousePt);
                        graph.DrawArc(new Pen(this.palette.BackColor), new RectangleF(p_arc.Center.X - p_arc.Radius, p_arc.Center.Y - p_arc.Radius, p_arc.Radius * 2, p_arc.Radius * 2), p_arc.StartAngle, p_arc.EndAngle720 - p_arc.StartAngle);
                        p_arc = new Arc2D(p_arc1, p_arc2, nowmousept);
                        graph.DrawArc(new Pen(Color.Black), new RectangleF(p_arc.Center.X - p_arc.Radius, p_arc.Center.Y - p_arc.Radius, p_arc.Radius * 2, p_arc.Radius * 2), p_arc.StartAngle, p_arc.EndAngle720 - p_arc.StartAngle);
                    }
                }
                catch
                { }
                preMousePt = nowmousept;
            }
        }
    }

    /// <summary>
    /// 绘制多义线
    /// </summary>
    public class CreatePolyLineOperate : Operate
    {
        int action;
        Point preMousePt;
        /// <summary>
        /// Vertices in database coordinates; cleared after each commit.
        /// </summary>
        List<PointF> points = new List<PointF>();

        public CreatePolyLineOperate(Palette pal)
        {
            palette = pal;
        }
        public override void MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // action is set in the same branch that appends a vertex, so MouseMove never reads
                // the last element of an empty list.
                action = 1;
                preMousePt = new Point(e.X, e.Y);
                //预存之前的坐标值
                points.Add(palette.WindowToDatabase(preMousePt));
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click with at least one vertex commits, even a single-point polyline;
                // with none it just ends the command.
                if (points.Count > 0)
                {
                    palette.Database.AddDrawObject(new Polyline2D(points.ToArray()));// 增加到文档中
                    points.Clear();
                }
                palette.FinishOperator(null, null);
                palette.Invalidate();
            }
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (action == 1)
            {
                Graphics graph = palette.CreateGraphics();

                PointF prePt = palette.DatabaseToWindow(points[points.Count - 1]);
                Point nowPt = new Point(e.X, e.Y);
                graph.DrawLine(new Pen(this.palette.BackColor), preMousePt, prePt);
                graph.DrawLine(new Pen(Color.Black), nowPt, prePt);
                preMousePt = nowPt;
            }
        }
    }

    /// <summary>
    /// 标注命令
    /// </summary>
    public class CreateDimensionOperate : Operate
    {
        /// <summary>
        /// extPt1 and extPt2 are the two measured points. Step 2 takes the placement point, commits
        /// a Dim, resets to step 0 and ends the command.
        /// </summary>
        int action;
        PointF extPt1;
        PointF extPt2;
        PointF preMousePt;

        public CreateDimensionOperate(Palette pal)
        {
            palette = pal;
        }
        public override void MouseDown(object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                preMousePt = new PointF((float)e.X, (float)e.Y);
                extPt1 = palette.WindowToDatabase(preMousePt);
                action = 1;
                return;
            }
            else if (action == 1)
            {
                preMousePt = new PointF((float)e.X, (float)e.Y);
                extPt2 = palette.WindowToDatabase(preMousePt);
                action = 2;
                return;
            }
            else if (action == 2)
            {
                PointF pt = palette.WindowToDatabase(new Point(e.X, e.Y));
                palette.Database.AddDrawObject(new Dim(extPt1, extPt2, pt));       // 增加到文档中
                palette.Invalidate();
                action = 0;
                palette.FinishOperator(null, null);
                return;
            }
        }


        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (action == 1)
            {
                Graphics graph = palette.CreateGraphics();
                PointF P1 = palette.DatabaseToWindow(extPt1);
                Point P2 = new Point(e.X, e.Y);
                graph.DrawLine(new Pen(this.palette.BackColor), preMousePt, P1);
                graph.DrawLine(new Pen(Color.Black), P2, P1);
                preMousePt = P2;
                return;
            }
            else if (action == 2)
            {
                Graphics graph = palette.CreateGraphics();
                PointF p_arc1 = palette.DatabaseToWindow(extPt1);
                PointF p_arc2 = palette.DatabaseToWindow(extPt2);
                // OffsetLine takes its endpoints by ref and shifts them, so it gets copies; p_arc1
                // and p_arc2 stay unshifted as the starts of the extension lines.
                PointF p_arc1_1 = p_arc1;
                PointF p_arc2_1 = p_arc2;
                // The previous preview is rebuilt from preMousePt: its perpendicular length to the
                // line through the two window points sets the offset. The two extension lines and
                // the dimension line are then painted in the background colour before the new set
                // is drawn for the current mouse point.
                float dist = Geometry.PerpendicularLength(preMousePt, p_arc1_1, p_arc2_1);
                Geometry.OffsetLine(ref p_arc1_1, ref p_arc2_1, dist);
                graph.DrawLine(new Pen(this.palette.BackColor), p_arc1, p_arc1_1);
                graph.DrawLine(new Pen(this.palette.BackColor), p_arc2, p_arc2_1);
                graph.DrawLine(new Pen(this.palette.BackColor), p_arc1_1, p_arc2_1);
                PointF curPt = new PointF((float)e.X, (float)e.Y);
                PointF p_arc1_2 = p_arc1;
                PointF p_arc2_2 = p_arc2;
                float dist2d = Geometry.PerpendicularLength(curPt, p_arc1_2, p_arc2_2);
                Geometry.OffsetLine(ref p_arc1_2, ref p_arc2_2, dist2d);
                graph.DrawLine(new Pen(Color.Black), p_arc1, p_arc1_2);
                graph.DrawLine(new Pen(Color.Black), p_arc2, p_arc2_2);
                graph.DrawLine(new Pen(Color.Black), p_arc1_2, p_arc2_2);
                preMousePt = curPt;
            }
        }
        
    }

    /// <summary>
    /// 绘图块，可以是多个对象
    /// 绘图块的原点为图形的原点
    /// </summary>
    public class CreateBlockOperate : Operate
    {
        /// <summary>
        /// point1 is the first corner in database coordinates; preMousePt is the last window
        /// position and serves as the corner of the rectangle to erase.
        /// </summary>
        int action;
        PointF point1;
        PointF preMousePt;

        public CreateBlockOperate(Palette pal)
        {
            palette = pal;
        }
        public override void MouseDown(object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                preMousePt = new PointF((float)e.X, (float)e.Y);
                point1 = palette.WindowToDatabase(new PointF((float)e.X, (float)e.Y));
                action = 1;
                return;
            }
            else if (action == 1)
            {
                PointF p_end = palette.WindowToDatabase(new PointF((float)e.X, (float)e.Y));
                // point1 and the second click define the SubPalette's rectangle in database
                // coordinates, with an empty CDatabase as its content; FinishOperator then ends
                // the command.
                palette.ControlContainer.AddSubControl(new SubPalette(new CDatabase(),
                    Geometry.MakeRectangle(point1, p_end)));      // 增加到文档中
                palette.Invalidate();
                palette.FinishOperator(null, null);
                return;
            }
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (action == 1)
            {
                PointF preDatabasePt = palette.DatabaseToWindow(point1);
                PointF p_curpt = new PointF((float)e.X, (float)e.Y);
                Graphics graph = palette.CreateGraphics();
                // The old rectangle, from the first corner's window position to the previous mouse
                // point, is repainted in the background colour before the new one is drawn to the
                // current point.
                RectangleF p_rect = Geometry.MakeRectangle(preDatabasePt, preMousePt);
                graph.DrawRectangle(new Pen(palette.BackColor), p_rect.X, p_rect.Y, p_rect.Width, p_rect.Height);
                RectangleF p_rectarc = Geometry.MakeRectangle(preDatabasePt, p_curpt);
                graph.DrawRectangle(new Pen(Color.Black), p_rectarc.X, p_rectarc.Y, p_rectarc.Width, p_rectarc.Height);
                preMousePt = p_curpt;
            }
        }
    }

    [Serializable]
    public class Blockference2D : Object2D
    {
        /// <summary>
        /// point is the insertion point in database coordinates and the top-left of the bounding
        /// box; scale multiplies only the bounding size; database holds the block's contents.
        /// </summary>
        float scale = 1.0f;
		PointF point = new PointF();
		CDatabase database = new CDatabase();
		string blockName = "";

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public PointF Point
        {
            get { return point; }
            set { point = value; }
        }

        /// <summary>
        /// Get-only, but returns the live CDatabase, so objects added through it become part of the
        /// block.
        /// </summary>
        public CDatabase Database
        {
            get { return database; }
        }

        public override void Draw(Graphics graph, Transform trans)
        {
            // The bounding box is mapped to window space. A FixedInfiniteTransform built from that
            // window rectangle and the contents' own bounding box then draws the contents through
            // a temporary Palette.
            RectangleF p_db_rect = this.BoundingBox;
            RectangleF p_win_rect = trans.DatabaseToWindow(p_db_rect);
            FixedInfiniteTransform p_trans = new FixedInfiniteTransform(p_win_rect, this.database.BoundingBox);
            Palette pal = new Palette();
            pal.Database.AddDatabase(this.database);
            // The Graphics origin is moved to the box corner before drawing and moved back
            // afterwards, because the translation persists on graph and would otherwise offset
            // every object drawn after this one.
            graph.TranslateTransform(p_win_rect.X, p_win_rect.Y);
            pal.Draw(graph, p_trans);
            graph.TranslateTransform(-p_win_rect.X, -p_win_rect.Y);
        }
        
        /// <summary>
        /// Only the insertion point moves; the contents keep their own coordinates and follow
        /// through BoundingBox, Draw and Explode.
        /// </summary>
        public override void Move(float x, float y)
        {
            point.X += x;
            point.Y += y;
        }
        public override RectangleF BoundingBox
        {
            get
            {
                // Position comes from the insertion point, and size from the contents' extent
                // times scale; the contents' own X and Y are not used. Example: contents 10×4,
                // scale 2 and point (5,5) give (5, 5, 20, 8).
                RectangleF p_db_rect = this.database.BoundingBox;
                return new RectangleF(this.point.X, this.point.Y, p_db_rect.Width * this.scale, p_db_rect.Height * this.scale);
            }
        }
        public override bool IntersectWithRect(RectangleF rect)
        {
            return Geometry.IntersectRects(rect, this.BoundingBox);
        }
        public override PointF[] HitTest()
        {
            // The insertion point is the only grip point returned.
            PointF[] p = new PointF[1];
            p[0] = new PointF(point.X, point.Y);
            return p;
        }


        public List<Object2D> Explode()
        {
            List<Object2D> p_obj = new List<Object2D>();
            for (int i = 0; i < this.database.Objects.Count; i++)
            {
                // Each object is cloned, and the clone is shifted by the insertion point; Scale is
                // not applied to the copies.
                Object2D p_obj2dcopy = (Object2D)this.database.Objects[i].Clone();
                p_obj2dcopy.Move(this.point.X, this.point.Y);

                p_obj.Add(p_obj2dcopy);
            }
            return p_obj;
        }



    }
}
