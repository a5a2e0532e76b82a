/*
 * Shows the entities that callers put in DbObjList inside a WinForms control, using AutoCAD's
 * graphics system. The constructor builds a model, a device bound to the control's window handle,
 * and one view. On Load the listed objects are added to the view and zoomed to their combined
 * extents. SizeChanged resizes the device and zooms again, and Paint redraws the view. Regenerate
 * redraws clones of the objects, and Dispose releases the model, device and view.
 */
using System;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;

using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using View = Autodesk.AutoCAD.GraphicsSystem.View;

namespace GARMERIO
{
    public class CadViewer : UserControl
    {
        Device device;
        Model model;
        View view;
        DBObjectCollection dbObjList = new DBObjectCollection();

        public DBObjectCollection DbObjList
        {
            get { return dbObjList; }
        }

        public CadViewer()
        {
            // The graphics manager comes from the active document, so a document must be open when
            // the control is constructed.
            Manager manager = Application.DocumentManager.MdiActiveDocument.GraphicsManager;
            model = manager.CreateAutoCADModel();
            device = manager.CreateAutoCADDevice(this.Handle);
            device.OnSize(this.Size);
            view = new View();

            // Puts the eye at z=100 looking down at (50,50,50), with +Y as up and a 2-by-2 field;
            // ZoomToExtent replaces this window once objects are loaded.
            view.SetView(new Point3d(50, 50, 100),
                                new Point3d(50, 50, 50), new Vector3d(0, 1, 0), 2, 2);
            device.Add(view);

            Load += new EventHandler(CadViewer_Load);
            this.SizeChanged += new EventHandler(CadViewer_SizeChanged);
            this.Paint += new PaintEventHandler(CadViewer_Paint);
        }

        /// <summary>
        /// Left empty so WinForms does not fill the background over the area the device draws.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (model != null)
                {
                    model.Dispose();
                }
                if (device != null)
                {
                    // Detaches the view from the device before the device is disposed.
                    device.Erase(view);
                    device.Dispose();
                }
                if (view != null)
                {
                    view.EraseAll();
                    view.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public void CadViewer_Paint(object sender, PaintEventArgs e)
        {
            if (view != null)
            {
                view.Update();
            }
        }

        public void Regenerate()
        {
            if (view == null) return;

            view.EraseAll();
            foreach (DBObject dbObj in dbObjList)
            {
                // Adds clones instead of the listed objects and keeps the current zoom, because
                // this method never calls ZoomToExtent.
                view.Add((Drawable)dbObj.Clone(), model);
            }
            view.Update();
        }

        public void CadViewer_SizeChanged(object sender, EventArgs e)
        {
            if (device != null)
            {
                device.OnSize(this.Size);
            }
            ZoomToExtent();
        }

        void CadViewer_Load(object sender, EventArgs e)
        {
            UpdateListView();
        }

        public void UpdateListView()
        {
            view.EraseAll();
            foreach (DBObject dbObj in dbObjList)
            {
                // Unlike Regenerate, this adds the listed objects themselves and then fits the
                // zoom to them.
                view.Add((Drawable)dbObj, model);
            }
            ZoomToExtent();
        }

        void ZoomToExtent()
        {
            if (view == null) return;
            // Counts the entities visited; only the first one's extents seed ext, and each later
            // one widens it.
            int isClone = 0;
            Extents3d ext = new Extents3d();
            foreach (Entity ent in dbObjList)
            {
                try
                {
                    Extents3d tmpExt = ent.GeometricExtents;
                    if (isClone == 0)
                    {
                        ext = tmpExt;
                    }
                    else
                    {
                        ext.AddExtents(tmpExt);
                    }
                }
                catch { }
                isClone++;
            }
            // For example, extents of (0,0)-(10,5) and (20,-3)-(30,2) give a zoom window from
            // (0,-3) to (30,5).
            view.ZoomExtents(ext.MinPoint, ext.MaxPoint);
            view.Update();
        }
    }
}
