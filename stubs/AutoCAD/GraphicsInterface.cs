// Stand-in for AutoCAD's Autodesk.AutoCAD.GraphicsInterface (not the real product): no renderer,
// a WorldDraw keeps what it is given so that a caller can read it back.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Drawable { }

    public class SubEntityTraits
    {
        public short Color { get; set; }
        public IntPtr SelectionMarker { get; private set; }
        public void SetSelectionMarker(IntPtr markerId) { SelectionMarker = markerId; }
    }

    public class WorldGeometry
    {
        /// <summary>Each polygon drawn, as its points.</summary>
        public List<Point3d[]> Polygons { get; } = new List<Point3d[]>();
        public bool Polygon(Point3dCollection points)
        {
            var pts = new Point3d[points.Count];
            for (int i = 0; i < pts.Length; i++) pts[i] = points[i];
            Polygons.Add(pts);
            return true;
        }
        /// <summary>Each object drawn.</summary>
        public List<Drawable> Drawables { get; } = new List<Drawable>();
        public bool Draw(Drawable value)
        {
            Drawables.Add(value);
            return true;
        }
    }

    public class WorldDraw
    {
        public SubEntityTraits SubEntityTraits { get; } = new SubEntityTraits();
        public WorldGeometry Geometry { get; } = new WorldGeometry();
    }
}
