// Stand-in for AutoCAD's Autodesk.AutoCAD.GraphicsSystem (not the real product): no renderer, the
// device and its views keep what they are given so that a caller can read it back.
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed partial class Document
    {
        public GraphicsSystem.Manager GraphicsManager { get; } = new GraphicsSystem.Manager();
    }
}

namespace Autodesk.AutoCAD.GraphicsSystem
{
    public class Manager
    {
        /// <summary>Each device made, in order.</summary>
        public List<Device> Devices { get; } = new List<Device>();
        public Model CreateAutoCADModel() { return new Model(); }
        public Device CreateAutoCADDevice(IntPtr handle)
        {
            var d = new Device { Handle = handle };
            Devices.Add(d);
            return d;
        }
    }

    public class Model : IDisposable
    {
        public void Dispose() { }
    }

    public class Device : IDisposable
    {
        public IntPtr Handle { get; internal set; }
        public Size Size { get; private set; }
        public List<View> Views { get; } = new List<View>();
        public bool Add(View view) { Views.Add(view); return true; }
        public bool Erase(View view) { return Views.Remove(view); }
        public void OnSize(Size size) { Size = size; }
        public void Dispose() { }
    }

    public class View : IDisposable
    {
        /// <summary>The objects added since the last EraseAll, in order.</summary>
        public List<Drawable> Drawables { get; } = new List<Drawable>();
        public Point3d Position { get; private set; }
        public Point3d Target { get; private set; }
        public Vector3d UpVector { get; private set; }
        public double FieldWidth { get; private set; }
        public double FieldHeight { get; private set; }
        public int UpdateCount { get; private set; }
        public bool Add(Drawable drawable, Model model) { Drawables.Add(drawable); return true; }
        public void EraseAll() { Drawables.Clear(); }
        public void SetView(Point3d position, Point3d target, Vector3d upVector, double fieldWidth, double fieldHeight)
        {
            Position = position; Target = target; UpVector = upVector; FieldWidth = fieldWidth; FieldHeight = fieldHeight;
        }
        /// <summary>The corners of the last zoom.</summary>
        public Point3d ZoomMinPoint { get; private set; }
        public Point3d ZoomMaxPoint { get; private set; }
        /// <summary>
        /// ZoomExtents only stores the two corners and leaves Position, Target and the field sizes
        /// unchanged; AutoCAD's View changes its view to take in that box.
        /// </summary>
        public void ZoomExtents(Point3d minPoint, Point3d maxPoint) { ZoomMinPoint = minPoint; ZoomMaxPoint = maxPoint; }
        /// <summary>
        /// Update only counts calls here; AutoCAD's View redraws on its device.
        /// </summary>
        public void Update() { UpdateCount++; }
        public void Dispose() { }
    }
}
