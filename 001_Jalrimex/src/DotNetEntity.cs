using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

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
            Position = Position.TransformBy(transform);
            ManagedObject.TransformBy(transform);
        }

        protected override string DxfName => "TXDOTNETENTITYPROXY";
    }
}
