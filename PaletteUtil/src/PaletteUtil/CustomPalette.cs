/*
 * Places WinForms controls over a drawing at rectangles given in database coordinates, and moves
 * and resizes them through a Transform whenever it raises TransformChanged. SubControlContainer
 * owns the list and the host UserControl, and SubControl does the mapping for one control.
 * SubPalette embeds a disabled Palette that refits its view after every move.
 */
using CalveFen.GeoObject;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PaletteUtil
{
    public class SubControlContainer
    {
        private List<SubControl> subControls = new List<SubControl>();
        private UserControl attachWindow;
        private Transform trans;

        public List<SubControl> SubControls
        {
            get { return subControls; }
        }
        public Transform Trans
        {
            get { return trans; }
            // Replacing the transform does not move the TransformChanged subscriptions made by
            // AddSubControl, though later refits map through the new one.
            set { trans = value; }
        }

        public SubControlContainer(UserControl ctrl, Transform transform)
        {
            attachWindow = ctrl;
            trans = transform;
        }

        public void AddSubControl(SubControl control)
        {
            subControls.Add(control);
            attachWindow.Controls.Add(control.ControlObject);
            control.AutoFitSize(trans);
            // Each call adds another subscription, so after three adds a single TransformChanged
            // refits every control three times. Clear leaves these subscriptions in place.
            trans.TransformChanged += new EventHandler(this.WindowSizeChanged);
        }

        public void Clear()
        {
            foreach (SubControl pt in subControls)
            {
                attachWindow.Controls.Remove(pt.ControlObject);
            }
            subControls.Clear();
        }

        private void WindowSizeChanged(object sender, EventArgs e)
        {
            foreach(SubControl pt in subControls)
            {
                pt.AutoFitSize(trans);
            }
        }
    }

    public class SubControl
    {
        private Control control;
        private RectangleF box;

        public Control ControlObject 
        { 
            get { return control; } 
        }
        public RectangleF Box
        {
            get { return box; }
        }

        public SubControl(Control subControl, RectangleF rect)
        {
            control = subControl;
            box = rect;
        }
        public virtual void AutoFitSize(Transform trans)
        {
            // Convert.ToInt32 rounds half to even and ToSize truncates. For example, window box
            // (10.5, 3.7, 20.9, 5.2) gives location (10, 4) and size (20, 5).
            RectangleF boxInWindow = trans.DatabaseToWindow(box);
            control.Location = new Point(Convert.ToInt32(boxInWindow.X), Convert.ToInt32(boxInWindow.Y));
            control.Size = boxInWindow.Size.ToSize();
        }
    }

    public class SubPalette : SubControl
    {
        public Palette SubControl
        {
            get { return (Palette)ControlObject; }
        }
        public CDatabase Database
        {
            get {return this.SubControl.Database;}
        }
        public float Scale
        {
            set { this.SubControl.SetScale(value); }
            get { return this.SubControl.GetScale(); }
        }
        
        public SubPalette(CDatabase db, RectangleF rect)
            :base(new Palette(),rect)
        {
            Palette pt = (Palette)ControlObject;
            pt.Database.AddDatabase(db);
            pt.BorderStyle = BorderStyle.FixedSingle;
            pt.InfiniteModel();
            pt.IsDrawCood = false;
            // Disabled, so the palette takes no mouse or keyboard input.
            pt.Enabled = false;
            pt.FitToPalette();
        }
        public override void AutoFitSize(Transform trans)
        {
            base.AutoFitSize(trans);
            // Runs after the base has set the control's new location and size.
            this.SubControl.FitToPalette();
        }
    }
}
