/*
 * Mouse-driven editing tools for a Palette, each fed by the palette's mouse events through the
 * virtual handlers of Operate. SelectOperate draws a rubber-band rectangle between two presses and
 * selects what falls inside it in database coordinates. MoveOperate and CopyOperate wrap a
 * SelectOperate and run a small state machine kept in their action field: left presses select,
 * releasing the right button arms the tool, the next press sets an anchor, and the press after
 * that shifts the selected objects, or clones of them, by the anchor-to-click offset. Drawing
 * during drags goes straight to the palette's window and is cleared by Refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace PaletteUtil
{
    /// <summary>
    /// All handlers are empty virtuals, so a tool overrides only the events it reacts to.
    /// </summary>
    public abstract class Operate : ICloneable
    {
        /// <summary>
        /// The palette the tool edits; every subclass sets it in its constructor.
        /// </summary>
        public Palette palette;

        public virtual void MouseDown(Object sender, MouseEventArgs e)
        { 
        
        }
        public virtual void MouseMove(Object sender, MouseEventArgs e)
        {
        
        }
        public virtual void MouseUp(Object sender, MouseEventArgs e)
        {
        
        }
        public virtual void Click(Object sender, EventArgs e)
        { 
        
        }
        public virtual void Dispose()
        { 
        
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone shares the same palette and copies state
        /// fields such as action, so it continues from the same step.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
        public virtual void StartOperate(Object sender, EventArgs e)
        { 
        
        }
        public virtual void FinishOperate2(Object sender, EventArgs e)
        { 
        
        }
    }
    public  class SelectOperate : Operate
    {
        Point pt1, pt2;
        /// <summary>
        /// 0 means waiting for the first corner, 1 means the first corner is placed and the rubber
        /// band is being drawn.
        /// </summary>
        int action = 0;
        /// <summary>
        /// The last corner drawn, kept so MouseMove can erase the previous rectangle before drawing
        /// the next.
        /// </summary>
        Point movePrev;
        public SelectOperate(Palette pal)
        {
            palette = pal;
        }
        public override void MouseDown(Object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                action = 1;
                pt1 = new Point(e.X, e.Y);
                movePrev = pt1;
            }
            else if (action == 1)
            {
                action = 0;
                pt2 = new Point(e.X, e.Y);
                PointF p1 = palette.WindowToDatabase(pt1);
                PointF p2 = palette.WindowToDatabase(pt2);
                // Normalizes the two corners into a positive-size rectangle; e.g. database points
                // (50,40) and (20,60) give a rectangle at (20,40) of size 30x20.
                RectangleF rect = new RectangleF(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p1.X - p2.X), Math.Abs(p1.Y - p2.Y));
                palette.SelectRect(rect);
                // The repaint also removes the dashed rubber band drawn straight onto the window.
                palette.Refresh();

            }
        }
        public override void MouseMove(Object sender, MouseEventArgs e)
        {
            if (action != 1)
            {
                return;
            }
            Graphics graph=palette.CreateGraphics() ;
             Rectangle rect;
            rect = new Rectangle(Math.Min(pt1.X, movePrev.X), Math.Min(pt1.Y, movePrev.Y),
                                            Math.Abs(pt1.X-movePrev.X), Math.Abs(pt1.Y-movePrev.Y));
            // Erases the previous rectangle by redrawing it in the background color; anything it
            // crossed stays overdrawn until the next Refresh.
            graph.DrawRectangle(new Pen  (palette.BackColor,0),rect );
            Point pt = new Point(e.X, e.Y);
            movePrev = pt;
            rect = new Rectangle(Math.Min(pt1.X, pt.X), Math.Min(pt1.Y, pt.Y),
                                           Math.Abs(pt1.X - pt.X), Math.Abs(pt1.Y - pt.Y));
            Pen p;
            // A width of 0 draws the thinnest line GDI+ can draw.
            p = new Pen(Color.Black, 0);
            p.DashStyle = DashStyle.Dash;
            graph.DrawRectangle(p, rect);
           }
        /// <summary>
        /// Left empty because the selection ends on the second press, not on release.
        /// </summary>
        public override void MouseUp(Object sender, MouseEventArgs e)
        {

        }
    }
    public class MoveOperate : Operate
    {
        /// <summary>
        /// 0 means selecting through selectOp, 1 means armed and waiting for the anchor press, 2
        /// means the anchor is set and the next press applies the move.
        /// </summary>
        int action = 0;
        SelectOperate selectOp;
        Point preMouse,mouseDownPt;
        /// <summary>
        /// Copy of the selection list taken when the anchor is set.
        /// </summary>
        List<Object2D> selectObject;
        public MoveOperate(Palette pal)
        {
            palette = pal;
            selectOp = new SelectOperate(palette);
        }
        public override void MouseDown(Object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                // A right press is not passed on, so the click that arms the tool does not place a
                // selection corner.
                if (e.Button != MouseButtons.Right)
                    selectOp.MouseDown(sender, e);
                return;
            }
            else if (action == 1)
            {
                mouseDownPt = preMouse = new Point(e.X, e.Y);
                action = 2;
                selectObject = new List<Object2D>(palette.selectObjects.Count);
                foreach (Object2D obj in palette.selectObjects)
                    selectObject.Add(obj);
            }
            else if (action == 2)
            {
                // The offset is the difference between the anchor and the current click in
                // database coordinates; e.g. if they map to (10,5) and (14,2), every selected
                // object moves by (4,-3).
                PointF f1, f2;
                foreach (Object2D obj in palette.selectObjects)
                {
                    f1 = palette.WindowToDatabase(mouseDownPt);
                    f2 = palette.WindowToDatabase(new PointF(e.X, e.Y));
                    obj.Move(f2.X - f1.X, f2.Y - f1.Y);
                }
                // Moving objects changes the database extent, so the bounding box is recomputed
                // before the repaint.
                palette.Database.ReCalculateBoundingBox();
                palette.Refresh();
                action = 0;
            }

        }
        public override void MouseMove(Object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                selectOp.MouseMove(sender, e);
            }
            if (action == 2)
            {
                Graphics graph=palette.CreateGraphics() ;
                Point pt=new Point(e.X,e.Y ) ;
                // Erases the previous guide line in the background color, then draws a black line
                // from the anchor to the cursor.
                graph.DrawLine(new Pen(palette.BackColor), mouseDownPt, preMouse);
                graph.DrawLine(new Pen(Color.Black), mouseDownPt, pt);
                preMouse = pt;
            }
        }
        /// <summary>
        /// Releasing the right button sets action 1 from any state, including 2, so the anchor is
        /// dropped and the next press sets a new one.
        /// </summary>
        public override void MouseUp(Object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                selectOp.MouseUp(sender, e);
            }
            if (e.Button == MouseButtons.Right) 
                action = 1;
        }
    }
    /// <summary>
    /// Runs the same state machine as MoveOperate, but the final press adds offset clones of the
    /// selected objects to the database and leaves the originals in place.
    /// </summary>
    public class CopyOperate : Operate
    {
        int action = 0;
        SelectOperate selectOp;
        Point preMouse, mouseDownPt;
        List<Object2D> selectObject;
        public CopyOperate(Palette pal)
        {
            palette = pal;
            selectOp = new SelectOperate(palette);
        }
        public override void MouseDown(Object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                if (e.Button != MouseButtons.Right)
                    selectOp.MouseDown(sender, e);
                return;
            }
            else if (action == 1)
            {
                mouseDownPt = preMouse = new Point(e.X, e.Y);
                action = 2;
                selectObject = new List<Object2D>(palette.selectObjects.Count);
                foreach (Object2D obj in palette.selectObjects)
                    selectObject.Add(obj);
            }
            else if (action == 2)
            {
                Object2D obj2d;
                foreach (Object2D obj in palette.selectObjects)
                {
                    // Each object is cloned before moving so the original keeps its position; the
                    // copy is then added to the palette's database.
                    obj2d = obj.Clone();
                    PointF f1 = palette.WindowToDatabase(mouseDownPt);
                    PointF f2 = palette.WindowToDatabase(new Point(e.X, e.Y));
                    obj2d.Move(f2.X - f1.X, f2.Y - f1.Y);
                    palette.Database.AddDrawObject(obj2d);
                }
                palette.Database.ReCalculateBoundingBox();
                palette.Refresh();
                action = 0;
            }

        }
        public override void MouseMove(Object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                selectOp.MouseMove(sender, e);
            }
            if (action == 2)
            {
                Graphics graph = palette.CreateGraphics();
                Point pt = new Point(e.X, e.Y);
                graph.DrawLine(new Pen(palette.BackColor), mouseDownPt, preMouse);
                graph.DrawLine(new Pen(Color.Black), mouseDownPt, pt);
                preMouse = pt;
            }
        }
        /// <summary>
        /// As in MoveOperate, a right-button release arms the tool from any state.
        /// </summary>
        public override void MouseUp(Object sender, MouseEventArgs e)
        {
            if (action == 0)
            {
                selectOp.MouseUp(sender, e);
            }
            if (e.Button == MouseButtons.Right) 
                action = 1;
        }
    }
}
