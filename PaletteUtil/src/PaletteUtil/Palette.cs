/*
 * A WinForms drawing surface that keeps a CDatabase of Object2D shapes and a Transform that maps
 * window pixels to database coordinates and back. Painting draws an optional axis marker, every
 * object in the database, and blue squares on the hit points of the selected objects. Mouse events
 * go to the current Operate, which is a clone of whatever was last assigned to Operation.
 * Assigning a new operation, or the control losing focus, finishes and disposes the old one.
 * Snapping turns a small pixel box around the cursor into database space and picks the nearest hit
 * point of the objects found there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace PaletteUtil
{
    /// <summary>
    /// 绘图板类
    /// </summary>
    public class Palette:UserControl
    {
        /// <summary>
        /// Half-size in pixels of the hit-point squares. It is static, so every palette shares the
        /// value.
        /// </summary>
        public static int HitRectSize=4;//热点矩形半径
        /// <summary>
        /// Half-width in pixels of the search box FindSnapPoint builds around the cursor; 4 gives
        /// an 8x8 pixel box.
        /// </summary>
        public static int SnapScop = 4;//捕捉范围
        private System.ComponentModel.IContainer components = null;
        CDatabase database = new CDatabase();//数据库
        bool drawCood=true;//绘制坐标系标志
        private SubControlContainer ctrlContainer = null;//子控件容器
        public List<Object2D> selectObjects = new List<Object2D>();//选择集
        /// <summary>
        /// Used only as the half-size of the red marker square that ShowSnap draws.
        /// </summary>
        private int snapRadius = 5;//物体吸附半径,屏幕空间中数值
        /// <summary>
        /// Database-space point last marked by ShowSnap, so the marker is redrawn only when the
        /// nearest point changes; it starts at (0,0).
        /// </summary>
        private PointF oldSnapPoint = new PointF();//上一吸附点
        /// <summary>
        /// Created once in the constructor; DrawCood and DrawPointRection draw through this field,
        /// not through the Graphics passed to Draw.
        /// </summary>
        private System.Drawing.Graphics graphic;
        private Operate operation;//操作模式
        public Transform transform;//坐标变换
        /// <summary>
        /// When true, every mouse move runs ShowSnap before the current operation sees the move.
        /// </summary>
        public bool IsSnap;//吸附方式
        /// <summary>
        /// 绘图板构造函数
        /// </summary>
        public Palette()
        {
            InitializeComponent();
            graphic = this.CreateGraphics();
            // The transform must exist before the container is built, because the container takes
            // this same instance.
            transform = new DocTransform(this);
            ctrlContainer = new SubControlContainer(this,transform);
            // Losing focus ends whatever operation is running, through FinishOperator.
            this.LostFocus += new EventHandler(FinishOperator);
        }
        /// <summary>
        /// 图形数据库
        /// </summary>
        public CDatabase Database
        {
            get
            {
                return database;
            }
        }
        public System.Drawing.Graphics Graphics
        {
            set
            {
                graphic = value;
            }
            get
            {
                return graphic;
            }
        }
        /// <summary>
        /// 子控件容器
        /// </summary>
        public SubControlContainer ControlContainer
        {
            get
            {
                return ctrlContainer;
            }
        }
        /// <summary>
        /// 设置操作
        /// </summary>
        public Operate Operation
        {
            set
            {
                // A null value is ignored and the current operation keeps running.
                if (value == null)
                    return;
                selectObjects.Clear();
                if (operation != null)
                {
                    // The old operation is finished with null arguments and disposed before its
                    // clone replacement starts. The control then works on the value returned by
                    // Clone, not on the assigned object itself.
                    operation.FinishOperate2(null,null);
                    operation.Dispose();
                }
                operation = (Operate)value.Clone();
                operation.StartOperate(null,null);
            }
        }
        /// <summary>
        /// 结束操作
        /// </summary>
        public void FinishOperator(object sender, EventArgs e)
        {
            // Setting operation to null afterwards makes a repeated call do nothing.
            if (operation != null)
            {
                operation.FinishOperate2(null,null);
                operation.Dispose();
                operation = null;
            }
        }
        /// <summary>
        /// 清除绘板上的所有图形
        /// </summary>
        public void Clear()
        {
            database.Clear();
            ctrlContainer.Clear();
        }
        public bool IsDrawCood
        {
            get
            {
                return drawCood;
            }
            set
            {
                drawCood = value;
            }
        }
        /// <summary>
        /// 绘制绘图板
        /// </summary>
        /// <param name="graph">绘图的使用的Graph</param>
        public void Draw(System.Drawing.Graphics graph,Transform trans)
        {
            // Any exception raised while drawing is swallowed, so the rest of that frame is
            // skipped and the Paint handler does not see the error.
            try
            {
                if (drawCood)
                {
                    DrawCood();
                }
                //遍历图形数据库，将每一个图元绘制
                foreach (Object2D obj in database.Objects)
                {
                    obj.Draw(graph, trans);
                }
                //绘制选中图元的热点
                PointF[] v;
                // Hit points are in database coordinates; DrawPointRection converts each one to
                // window space.
                foreach (Object2D obj in selectObjects)
                {
                    v = obj.HitTest();
                    foreach (PointF ptf in v)
                    {
                        DrawPointRection(ptf,HitRectSize,Color.Blue);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 绘制工作区坐标系
        /// </summary>
        private void DrawCood()
        {
            Point pt1 = DatabaseToWindowI(new PointF(0, 0));
            // If the database origin is off-screen, the marker is pinned 10 pixels in from the
            // bottom-left corner of the client area.
            if (!CalveFen.Geometry.InsideRect(this.ClientRectangle, pt1))
            {
                pt1.X=10;
                pt1.Y=this.ClientSize.Height-10;
            }
            Pen pen = new Pen(Color.Gray);
            // The X arrow runs 30 pixels right, with head strokes back to x+15 at ±5 pixels. The Y
            // arrow runs 30 pixels up, since screen Y grows downward.
            graphic.DrawLine(pen, pt1, new Point(pt1.X + 30, pt1.Y));
            graphic.DrawLine(pen, new Point(pt1.X + 30, pt1.Y), new Point(pt1.X + 15, pt1.Y - 5));
            graphic.DrawLine(pen, new Point(pt1.X + 30, pt1.Y), new Point(pt1.X + 15, pt1.Y + 5));
            graphic.DrawLine(pen, pt1, new Point(pt1.X, pt1.Y - 30));
            graphic.DrawLine(pen, new Point(pt1.X, pt1.Y - 30), new Point(pt1.X + 5, pt1.Y - 15));
            graphic.DrawLine(pen, new Point(pt1.X, pt1.Y - 30), new Point(pt1.X - 5, pt1.Y - 15));
        }
        /// <summary>
        /// 绘制数据库点
        /// </summary>
        /// <param name="ptf">数据库点</param>
        /// <param name="size">矩形的长度</param>
        /// <param name="color">矩形的颜色</param>
        private void DrawPointRection(PointF ptf, int size, Color color)
        {
            PointF ptDraw = DatabaseToWindow(ptf);
            // With size 4 this draws an 8x8 square centred on the point; a pen width of 0 draws a
            // one-pixel line.
            graphic.DrawRectangle(new Pen(color, 0),ptDraw.X - size, ptDraw.Y - size, size * 2, size * 2);
        }
        /// <summary>
        /// 处理画板图形重绘的事件
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">事件触发的参数</param>
        private void Palette_Paint(object sender, PaintEventArgs e)
        {
            Bitmap bp = new Bitmap(this.Width, this.Height);
            Graphics graph = Graphics.FromImage(bp);
            // Objects are drawn to e.Graphics, while the axis marker and hit squares go through
            // the stored graphic field.
            Draw(e.Graphics, transform);
            e.Graphics.DrawImage(bp, 0, 0);
            graph.Dispose();
            bp.Dispose();
        }
        public float scale
        {
            get
            {
                return transform.Scale;
            }
        }
        //无限画板模式
        public void InfiniteModel()
        {
            //如果之前为文档模式
            if(transform is DocTransform)
            {
                // Acts only when the current transform is a DocTransform, so a second call does
                // nothing. The container is given the new transform so sub-controls use the same
                // mapping.
                transform.Dispose();
                transform=new InfiniteTransform(this);
                ControlContainer.Trans=(Transform)transform;
            }
        }
        //文档模式
        public void DocModel()
        {
            //如果之前为无限画板模式
            if (transform is InfiniteTransform)
            {
                // Mirror of InfiniteModel: it acts only when the current transform is an
                // InfiniteTransform.
                transform.Dispose();
                transform = new DocTransform(this);
                ControlContainer.Trans = transform;
            }
        }
        //坐标变换
        public PointF WindowToDatabase(PointF wPoint)//窗口坐标到工程坐标转换
        {
            return transform.WindowToDatabase(wPoint);
        }
        public RectangleF WindowToDatabase(RectangleF wRect)
        {
            return transform.WindowToDatabase(wRect);
        }
        public PointF DatabaseToWindow(PointF dbPoint)//工程坐标到窗口坐标转换
        {
            return transform.DatabaseToWindow(dbPoint);
        }
        public Point DatabaseToWindowI(PointF dbPoint)//工程坐标到窗口坐标转换
        {
            PointF tmp = transform.DatabaseToWindow(dbPoint);
            // Convert.ToInt32 rounds halves to even, so 10.5 becomes 10 and 11.5 becomes 12.
            return new Point(Convert.ToInt32(tmp.X), Convert.ToInt32(tmp.Y));
        }
        public RectangleF DatabaseToWindow(RectangleF dbRect)
        {
            return transform.DatabaseToWindow(dbRect);
        }
        //获取比例
        public float GetScale()
        {
            return transform.Scale;
        }
        //缩放比例
        public void SetScale(float s)
        {
            // Invalidate queues a repaint, so the new scale shows on the next Paint.
            transform.Scale = s;
            this.Invalidate();
        }
        //适应绘板
        public void FitToPalette()
        {
            // Does nothing in document mode. In infinite mode it fits the view to the database
            // bounding box and repaints at once.
            if(transform is InfiniteTransform)
            {
                ((InfiniteTransform)transform).FitToDatabase(database.BoundingBox);
                this.Refresh();
            }
        }
        /// <summary>
        /// 清空选择集
        /// </summary>
        public void ClearSelection()
        {
            selectObjects.Clear();
        }
        /// <summary>
        /// 框选图元
        /// </summary>
        public void SelectRect(RectangleF rectf)
        {
            // The rectangle is in database coordinates. Found objects are added to the existing
            // selection, duplicates are skipped, and no repaint is requested.
            List<Object2D> objs = database.FindDrawObjects(rectf);
            foreach (Object2D obj in objs)
            {
                if (!selectObjects.Contains(obj))
                    selectObjects.Add(obj);
            }
        }
        /// <summary>
        /// 捕捉功能（屏幕空间）
        /// </summary>
        public object FindSnapPoint(Point pt)
        {
            // For pt (100,50) and SnapScop 4 the box is (96,46,8,8) in pixels, then converted to
            // database space.
            Rectangle rect= new Rectangle(pt.X - SnapScop, pt.Y - SnapScop, SnapScop * 2, SnapScop * 2);
            RectangleF rectf=WindowToDatabase(rect);
            List<Object2D> objs = database.FindDrawObjects(rectf);
            // Returns null when no object is in the box or the found objects have no hit points;
            // otherwise it returns a boxed PointF.
            if (objs.Count == 0)
                return null;
            List<PointF> vs = new List<PointF>();
            foreach (Object2D obj in objs)
            {
                vs.AddRange(obj.HitTest());
            }
            if (vs.Count == 0)
                return null;
            // Distances are measured in database space. Hit points come from whole objects, so the
            // chosen point may lie outside the search box.
            PointF dbPt = WindowToDatabase((PointF)pt);
            PointF first = vs[0];
            // Linear scan that keeps a point only if it is strictly closer, so on a tie the
            // earlier point wins.
            foreach (PointF v in vs)
            {
                if(CalveFen.Math2.distance(v,dbPt)<CalveFen.Math2.distance(first,dbPt))
                {
                    first = v;
                }
            }
            return first;
        }
        /// <summary>
        /// 显示捕捉
        /// </summary>
        private void ShowSnap(object sender, MouseEventArgs e)
        {
            object _object = FindSnapPoint(new Point(e.X, e.Y));
            // The marker is drawn only for a PointF result that differs from the last point
            // marked.
            if((_object!=null)&&(_object.GetType()==(typeof(PointF)))&&((PointF)_object!=oldSnapPoint))
            {
                PointF objectPoint=(PointF)_object;
                PointF wObjectPoint=DatabaseToWindow(objectPoint);
                // Refresh repaints the whole control first, which clears the previous marker
                // before the new one is drawn on a fresh Graphics.
                this.Refresh();
                System.Drawing.Graphics graph = this.CreateGraphics();
                graph.DrawRectangle(new Pen(Color.Red, 0), wObjectPoint.X - snapRadius, wObjectPoint.Y - snapRadius, snapRadius * 2, snapRadius * 2);
                graph.Dispose();
                oldSnapPoint = objectPoint;
            }
        }
        /// <summary>
        /// 设置光标
        /// </summary>
        /// <param name="point"></param>
        public void SetMousePosition(PointF point)
        {
            PointF pt = DatabaseToWindow(point);
            // Converts the database point to client pixels, rounds it, then converts it to screen
            // coordinates for Cursor.Position.
            System.Windows.Forms.Cursor.Position = this.PointToScreen(new Point(Convert.ToInt32(pt.X), Convert.ToInt32(pt.Y)));
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Name = "Palette";
            this.Size = new System.Drawing.Size(196, 146);
            this.DoubleClick += new System.EventHandler(this.Palette_DoubleClick1);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Palette_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Palette_MouseMove);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Palette_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Palette_MouseUp);
            this.ResumeLayout(false);
        }
        //双击事件
        public EventHandler DoubleClickOnObject;
        void Palette_DoubleClick1(object sender, EventArgs e)
        {
            // The handler relies on e being a MouseEventArgs; any other argument type makes this
            // cast throw InvalidCastException.
            MouseEventArgs mouse=(MouseEventArgs)e;
            Point pt = new Point(mouse.X, mouse.Y);
            //寻找鼠标箱子范围内的所有图形
            Rectangle rect= new Rectangle(pt.X - 1, pt.Y - 1, 2, 2);
            RectangleF rectf=WindowToDatabase(rect);
            List<Object2D> objs = database.FindDrawObjects(rectf);
            // On empty space the selection is cleared, the control repaints, and the event is
            // raised with the palette as sender. Otherwise the sender is the first object found,
            // so subscribers can tell the cases apart by the sender's type.
            if (objs.Count == 0)
            {
                selectObjects.Clear();
                this.Refresh();
                if (DoubleClickOnObject != null)
                    DoubleClickOnObject.Invoke(this, e);
                return;
            }
            if (DoubleClickOnObject != null)
                DoubleClickOnObject.Invoke(objs[0], e);
        }
        //处理各种鼠标事件
        private void Palette_MouseMove(object sender, MouseEventArgs e)
        {
            // Snap feedback is drawn before the operation handles the move.
            if (IsSnap)
                ShowSnap(sender, e);
            if (operation != null)
            {
                operation.MouseMove(sender, e);
            }
        }
        private void Palette_MouseDown(object sender, MouseEventArgs e)
        {
            // Without an active operation, mouse presses and releases have no effect on the
            // palette.
            if (operation != null)
            {
                operation.MouseDown(sender, e);
            }
        }
        private void Palette_MouseUp(object sender, MouseEventArgs e)
        {
            if (operation != null)
            {
                operation.MouseUp(sender, e);
            }
        }
    }
}
