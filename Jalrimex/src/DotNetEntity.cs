/*
 * Custom entity that holds a position and a managed object implementing IRealEntity, which does
 * the drawing. SetManagedObject links the two both ways, and TransformBy moves Position and passes
 * the matrix on. The extents come from drawing the object into a scratch WorldDraw.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Jalrimex
{
    /// <summary>
    /// Custom entity placed at Position that carries a managed drawing object; the object draws
    /// itself through IRealEntity.
    /// </summary>
    public class DotNetEntity : Entity
    {
        public Point3d Position { get; set; }

        public IRealEntity ManagedObject { get; private set; }

        public void SetManagedObject(IRealEntity managedObject)
        {
            ManagedObject = managedObject;
            managedObject.Proxy = this;
        }

        public override void TransformBy(Matrix3d transform)
        {
            // Position follows every transform; the managed object decides what else changes.
            Position = Position.TransformBy(transform);
            ManagedObject.TransformBy(transform);
        }

        protected override string DxfName => "TXDOTNETENTITYPROXY";

        /// <summary>
        /// 范围取管理对象所绘图形的范围
        /// </summary>
        protected override IEnumerable<Point3d> ExtentPoints()
        {
            WorldDraw wd = new WorldDraw();
            ManagedObject.WorldDraw(wd);
            // An object that draws nothing yields no extent points.
            if (wd.Geometry.Drawables.Count == 0)
                yield break;
            Extents3d ext = new Extents3d();
            foreach (Entity e in wd.Geometry.Drawables)
                ext.AddExtents(e.GeometricExtents);
            yield return ext.MinPoint;
            yield return ext.MaxPoint;
        }
    }
}
