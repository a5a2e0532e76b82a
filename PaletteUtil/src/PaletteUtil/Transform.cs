/*
 * Maps points and rectangles between window pixels and database drawing units, where Scale is
 * database units per pixel. Window-to-database multiplies offsets from the window center by Scale,
 * and database-to-window divides by it. DocTransform fits a fixed-size document into its control
 * with both Y axes pointing down. InfiniteTransform flips Y so database Y points up, and lets the
 * user pan with the middle mouse button and zoom with the wheel. FixedInfiniteTransform uses the
 * same flipped mapping for a fixed window rectangle with no control. Dependent views listen on
 * TransformChanged, which the control-bound transforms raise after size, fit, pan and zoom
 * changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PaletteUtil
{
    #region 转换器

    public abstract class Transform
    {
        public abstract PointF WindowToDatabase(PointF inObj);
        public abstract RectangleF WindowToDatabase(RectangleF inObj);
        public abstract PointF DatabaseToWindow(PointF inObj);
        public abstract RectangleF DatabaseToWindow(RectangleF inObj);

        public abstract float Scale
        {
            get;
            set;
        }

        /// <summary>
        /// This is a public delegate field rather than an event, so it is invoked directly after a
        /// null check, and any holder can assign or raise it.
        /// </summary>
        public EventHandler TransformChanged;

        public abstract void Dispose();
    }

    public class DocTransform : Transform
    {
        private SizeF winSize = new SizeF(420, 297);   // 客户区的大小
        private SizeF docSize = new SizeF(420, 297);   // 文档的大小
        private float  scale = 1.0f;         // 比例系数 = 文档大小/屏幕大小
        private PointF paletteCenter = new PointF(210, 297 * 0.5f);    // 屏幕中心
        private PointF databaseCenter = new PointF(210, 297 * 0.5f);   // 界面中心
        private readonly SizeF centerOffset = new SizeF(0, 0);  // 对象坐标系与数据库坐标系中心偏移
        private Control window;
        public DocTransform(Control win)
        {
            window = win;
            window.SizeChanged += new System.EventHandler(this.WindowSizeChanged);
        }
        public override void Dispose()
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // handler added in the constructor.
            window.SizeChanged -= new System.EventHandler(this.WindowSizeChanged);
        }
        public override float Scale
        {
            get { return scale; }
            set
            {
                // Setting Scale repaints but does not raise TransformChanged.
                scale = value;
                window.Invalidate();
            }
        }
        public override PointF WindowToDatabase(PointF inObj)
        {
            return new PointF(databaseCenter.X + centerOffset.Width + (inObj.X - paletteCenter.X) * scale,
                              databaseCenter.Y + centerOffset.Height + (inObj.Y - paletteCenter.Y) * scale);
        }
        public override RectangleF WindowToDatabase(RectangleF inObj)
        {
            return new RectangleF(databaseCenter.X + centerOffset.Width + (inObj.X - paletteCenter.X) * scale,
                                  databaseCenter.Y + centerOffset.Height + (inObj.Y - paletteCenter.Y) * scale,
                                  inObj.Width * scale,
                                  inObj.Height * scale);
        }
        public override PointF DatabaseToWindow(PointF inObj)
        {
            // Inverse of WindowToDatabase: dividing by scale turns unit offsets back into pixels,
            // so scale must not be zero.
            return new PointF(paletteCenter.X - centerOffset.Width / scale + (inObj.X - databaseCenter.X) / scale,
                              paletteCenter.Y - centerOffset.Height / scale + (inObj.Y - databaseCenter.Y) / scale);
        }
        public override RectangleF DatabaseToWindow(RectangleF inObj)
        {
            return new RectangleF(paletteCenter.X - centerOffset.Width / scale + (inObj.X - databaseCenter.X) / scale,
                                  paletteCenter.Y - centerOffset.Height / scale + (inObj.Y - databaseCenter.Y) / scale,
                                  inObj.Width / scale,
                                  inObj.Height / scale);
        }

        public void WindowSizeChanged(object sender, System.EventArgs e)
        {
            winSize = ((Control)sender).ClientSize;
            // The larger ratio keeps the whole document visible with equal scaling on both axes.
            // For example, a 420×297 document in an 840×600 client gives max(0.5, 0.495) = 0.5,
            // two pixels per unit, so the document's height fills 594 of the 600 pixels.
            this.scale = Math.Max(docSize.Width / winSize.Width, docSize.Height / winSize.Height);// 等比例的
            // With databaseCenter at the document middle (210, 148.5), database (0, 0) then maps
            // to window (420 − 210/0.5, 300 − 148.5/0.5) = (0, 3).
            paletteCenter.X = winSize.Width * 0.5f;
            paletteCenter.Y = winSize.Height * 0.5f;
            window.Invalidate();
            if (TransformChanged != null)
                TransformChanged(this, e);
        }
        public void ResetDocSize(SizeF documentSize)
        {
            docSize = documentSize;
            this.scale = Math.Max(docSize.Width / winSize.Width, docSize.Height / winSize.Height);// 等比例的
            // Centers the database side on the document's middle. Unlike WindowSizeChanged, this
            // does not repaint, and it raises TransformChanged with null arguments.
            databaseCenter.X = docSize.Width * 0.5f;
            databaseCenter.Y = docSize.Height * 0.5f;
            if (TransformChanged != null)
                TransformChanged(this,null);
        }

        /// <summary>
        /// newScale is pixels per unit, the inverse of the stored scale, and newWin is the client
        /// size that holds the whole document at that zoom. For example, newScale 2 with a 420×297
        /// document gives scale 0.5 and newWin 840×594. paletteCenter is left alone until a
        /// SizeChanged arrives; resizing to newWin then derives the same 0.5.
        /// </summary>
        public void SetScale(float newScale, out SizeF newWin)
        {
            scale = 1f / newScale;
            winSize.Width = docSize.Width / scale ;
            winSize.Height = docSize.Height / scale;
            newWin = winSize;

            if (TransformChanged != null)
                TransformChanged(this, null);
        }
    }

    public class InfiniteTransform : Transform
    {
        private float scale = 1.0f;	// 放大系数	
        // 对象坐标系与界面坐标系中心偏移
        private readonly SizeF centerOffset = new SizeF(0, 0);
        // 默认使用的是Windows客户区坐标系原点在左上角， X轴向右，Y轴向下。
        private Control window;
        // 坐标系的中心点，数据库坐标系中的坐标，单位 mm
        private PointF paletteCenter;
        /// <summary>
        /// The database point shown at paletteCenter; it starts at the origin and is moved by
        /// panning and FitToDatabase.
        /// </summary>
        private PointF databaseCenter;
        //视图变换的内部变量
        private int action = 0;
        /// <summary>
        /// Snapshot taken at a middle-button press; action (0 idle, 1 panning) gates its use.
        /// </summary>
        private Point prevMouse;
        private SizeF prevOffset;
        private PointF prevDbCenter;

        public InfiniteTransform(Control p)
        {
            window = p;
            // Uses the control's outer Width and Height, while WindowSizeChanged later uses
            // ClientSize.
            paletteCenter = new PointF(window.Width * 0.5f, window.Height * 0.5f);
            databaseCenter = new PointF(0, 0);

            window.SizeChanged += new System.EventHandler(this.WindowSizeChanged);
            window.MouseDown += new MouseEventHandler(this.MouseDown);
            window.MouseUp += new MouseEventHandler(this.MouseUp);
            window.MouseMove += new MouseEventHandler(this.MouseMove);
            window.MouseWheel += new MouseEventHandler(this.MouseWheel);
        }
        public override void Dispose()
        {
            window.SizeChanged -= new System.EventHandler(this.WindowSizeChanged);
            window.MouseDown -= new MouseEventHandler(this.MouseDown);
            window.MouseUp -= new MouseEventHandler(this.MouseUp);
            window.MouseMove -= new MouseEventHandler(this.MouseMove);
            window.MouseWheel -= new MouseEventHandler(this.MouseWheel);
        }
        // 缩放系数
        public override float Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                window.Invalidate();
            }
        }
        // 窗口坐标系转数据库坐标系
        public override PointF WindowToDatabase(PointF inObj)
        {
            // Y is negated so database Y grows upward while window Y grows downward.
            return new PointF(databaseCenter.X + centerOffset.Width + (inObj.X - paletteCenter.X) * scale,
                              databaseCenter.Y + centerOffset.Height - (inObj.Y - paletteCenter.Y) * scale);
        }
        // 窗口坐标系转数据库坐标系
        public override RectangleF WindowToDatabase(RectangleF inObj)
        {
            // A window rectangle's bottom edge, Y + Height, has the lowest database Y, so it
            // becomes the database rectangle's Y. For example, scale 1, paletteCenter (100, 100)
            // and databaseCenter (0, 0) turn window (100, 80, 10, 20) into database (0, 0, 10,
            // 20).
            return new RectangleF(databaseCenter.X + centerOffset.Width + (inObj.X - paletteCenter.X) * scale,
                                  databaseCenter.Y + centerOffset.Height - (inObj.Y + inObj.Height - paletteCenter.Y) * scale,
                                  inObj.Width * scale,
                                  inObj.Height * scale);
        }
        // 数据库坐标系转窗口坐标系
        public override PointF DatabaseToWindow(PointF inObj)
        {
            return new PointF(paletteCenter.X - centerOffset.Width / scale + (inObj.X - databaseCenter.X) / scale,
                              paletteCenter.Y - centerOffset.Height / scale - (inObj.Y - databaseCenter.Y) / scale);
        }
        // 数据库坐标系转窗口坐标系
        public override RectangleF DatabaseToWindow(RectangleF inObj)
        {
            // Same flip in reverse: the database rectangle's top, Y + Height, becomes the window
            // rectangle's Y.
            return new RectangleF(paletteCenter.X - centerOffset.Width / scale + (inObj.X - databaseCenter.X) / scale,
                                  paletteCenter.Y - centerOffset.Height / scale - (inObj.Y + inObj.Height - databaseCenter.Y) / scale,
                                  inObj.Width / scale,
                                  inObj.Height / scale);
        }

        private void MouseWheel(object sender, MouseEventArgs e)
        {
            // One notch forward (Delta 120) multiplies scale by 0.88, zooming in, and one notch
            // back multiplies it by 1.12. databaseCenter is unchanged, so the zoom is about the
            // window center, not the cursor.
            scale *= (1 - e.Delta / 1000.0f);
            if (TransformChanged != null)
                TransformChanged(this, e);
            window.Invalidate();
        }
        // 按下鼠标中键
        private void MouseDown(object sender, MouseEventArgs e)
        {
            // Snapshots the press position and database center; MouseMove measures from this
            // snapshot, so errors do not build up over many moves.
            if (action == 0 && e.Button == MouseButtons.Middle)
            {
                action = 1;
                prevMouse.X = e.X;
                prevMouse.Y = e.Y;
                prevOffset = centerOffset;
                prevDbCenter = databaseCenter;
            }
        }
        // 鼠标移动
        private void MouseMove(object sender, MouseEventArgs e)
        {
            if (action == 1)
            {
                Point p = new Point(e.X, e.Y);
                // Dragging right by 20 pixels at scale 0.5 lowers the center X by 10 units, so the
                // drawing follows the cursor. Y uses plus because window Y runs opposite to
                // database Y.
                databaseCenter.X = prevDbCenter.X - (p.X - prevMouse.X) * scale;
                databaseCenter.Y = prevDbCenter.Y + (p.Y - prevMouse.Y) * scale;

                if (TransformChanged != null)
                    TransformChanged(this, e);
                window.Invalidate();
            }
        }
        // 松开鼠标中键
        private void MouseUp(object sender, MouseEventArgs e)
        {
            // Only a middle-button release ends the pan; other buttons leave action at 1.
            if (action == 1 && e.Button == MouseButtons.Middle)
            {
                action = 0;
            }
        }
        public void SetScale(float s)
        {
            // Same effect as the Scale setter; neither raises TransformChanged.
            scale = s;
            window.Invalidate();
        }
        public void WindowSizeChanged(object sender, System.EventArgs e)
        {
            SizeF winSize = ((Control)sender).ClientSize;
            // Only the center moves and scale is kept, so resizing shows more or less of the
            // drawing at the same zoom.
            paletteCenter.X = winSize.Width * 0.5f;
            paletteCenter.Y = winSize.Height * 0.5f;
            if (TransformChanged != null)
                TransformChanged(this, e);
            window.Invalidate();
        }
        public void FitToDatabase(RectangleF databaseRect)
        {
            float L = 0, B = 0;//窗口中的左下角坐标
            // The center is set before the zero-size check, so a degenerate rectangle still
            // recenters the view but keeps the scale, raises nothing and does not repaint.
            databaseCenter.X = (databaseRect.Left + databaseRect.Right) * 0.5f;
            databaseCenter.Y = (databaseRect.Top + databaseRect.Bottom) * 0.5f;
            if (databaseRect.Width == 0 || databaseRect.Height == 0)
                return;
            float dScale1, dScale2;
            // With L and B at 0, the divisors are the full window width and height, and the larger
            // ratio fits the whole rectangle. For example, 200×100 units in a 400×300 window gives
            // max(0.5, 0.333) = 0.5.
            dScale1 = databaseRect.Width / (paletteCenter.X * 2 - L);
            dScale2 = databaseRect.Height / (paletteCenter.Y * 2 - B);
            scale = Math.Max(dScale1, dScale2);
            if (TransformChanged != null)
                TransformChanged(this, null);
            window.Invalidate();
        }
    }

    public class FixedInfiniteTransform : Transform
    {
        private float scale = 1.0f;	// 放大系数	
        // 对象坐标系与界面坐标系中心偏移
        private readonly SizeF centerOffset = new SizeF(0, 0);
        // 默认使用的是Windows客户区坐标系原点在左上角， X轴向右，Y轴向下。
        private PointF paletteCenter;
        private PointF databaseCenter;

        public FixedInfiniteTransform(RectangleF winRect, RectangleF dbRect)
        {
            // Only winRect's size is used, not its location; FitToDatabase then sets the center
            // and scale.
            paletteCenter = new PointF(winRect.Width * 0.5f, winRect.Height * 0.5f);
            databaseCenter = new PointF(0, 0);
            FitToDatabase(dbRect);
        }
        // 缩放系数
        public override float Scale
        {
            get { return scale; }
            set
            {
                // With no control here, setting Scale neither repaints nor notifies; this class
                // never raises TransformChanged.
                scale = value;
            }
        }

        #region 坐标转换
        // 窗口坐标系转数据库坐标系
        public override PointF WindowToDatabase(PointF inObj)
        {
            return new PointF(databaseCenter.X + centerOffset.Width + (inObj.X - paletteCenter.X) * scale,
                              databaseCenter.Y + centerOffset.Height - (inObj.Y - paletteCenter.Y) * scale);
        }
        // 窗口坐标系转数据库坐标系
        public override RectangleF WindowToDatabase(RectangleF inObj)
        {
            return new RectangleF(databaseCenter.X + centerOffset.Width + (inObj.X - paletteCenter.X) * scale,
                                  databaseCenter.Y + centerOffset.Height - (inObj.Y + inObj.Height - paletteCenter.Y) * scale,
                                  inObj.Width * scale,
                                  inObj.Height * scale);
        }
        // 数据库坐标系转窗口坐标系
        public override PointF DatabaseToWindow(PointF inObj)
        {
            return new PointF(paletteCenter.X - centerOffset.Width / scale + (inObj.X - databaseCenter.X) / scale,
                              paletteCenter.Y - centerOffset.Height / scale - (inObj.Y - databaseCenter.Y) / scale);
        }
        // 数据库坐标系转窗口坐标系
        public override RectangleF DatabaseToWindow(RectangleF inObj)
        {
            return new RectangleF(paletteCenter.X - centerOffset.Width / scale + (inObj.X - databaseCenter.X) / scale,
                                  paletteCenter.Y - centerOffset.Height / scale - (inObj.Y + inObj.Height - databaseCenter.Y) / scale,
                                  inObj.Width / scale,
                                  inObj.Height / scale);
        }
        #endregion

        /// <summary>
        /// Nothing to detach, as no control events are subscribed.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Same fitting rule as InfiniteTransform.FitToDatabase, but with no notification or
        /// repaint.
        /// </summary>
        public void FitToDatabase(RectangleF databaseRect)
        {
            float L = 0, B = 0;//窗口中的左下角坐标
            databaseCenter.X = (databaseRect.Left + databaseRect.Right) * 0.5f;
            databaseCenter.Y = (databaseRect.Top + databaseRect.Bottom) * 0.5f;
            if (databaseRect.Width == 0 || databaseRect.Height == 0)
                return;
            float dScale1, dScale2;
            dScale1 = databaseRect.Width / (paletteCenter.X * 2 - L);
            dScale2 = databaseRect.Height / (paletteCenter.Y * 2 - B);
            scale = Math.Max(dScale1, dScale2);
        }
    }
    #endregion
}
