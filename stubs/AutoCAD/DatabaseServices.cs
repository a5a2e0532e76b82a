// Stand-in for AutoCAD's Autodesk.AutoCAD.DatabaseServices (not the real product): an in-memory
// drawing database with a block table, model space, handles, ObjectIds and transactions, and the
// entities the project calls with their real geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite, ForNotify }

    public enum DxfCode { Start = 0 }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
    }

    public struct ObjectId
    {
        internal ObjectId(DBObject obj) { Target = obj; }
        internal DBObject Target { get; }
        public static ObjectId Null => new ObjectId(null);
        public bool IsNull => Target == null;
        public bool IsErased => Target != null && Target.IsErased;
        public long Handle => Target?.Handle ?? 0;
        public Database Database => Target?.Database;
        public static bool operator ==(ObjectId a, ObjectId b) => a.Target == b.Target;
        public static bool operator !=(ObjectId a, ObjectId b) => a.Target != b.Target;
        public override bool Equals(object obj) => obj is ObjectId o && o.Target == Target;
        public override int GetHashCode() => Target?.GetHashCode() ?? 0;
    }

    public abstract class DBObject : GraphicsInterface.Drawable, IDisposable
    {
        public Database Database { get; internal set; }
        public long Handle { get; internal set; }
        public ObjectId ObjectId => Database == null ? ObjectId.Null : new ObjectId(this);
        public ObjectId Id => ObjectId;
        public bool IsErased { get; private set; }
        public void Erase() { Erase(true); }
        public void Erase(bool erasing) { IsErased = erasing; }
        /// <summary>A copy that belongs to no database.</summary>
        public virtual object Clone()
        {
            var c = (DBObject)MemberwiseClone();
            c.Database = null; c.Handle = 0; c.IsErased = false;
            return c;
        }
        public void Dispose() { }
    }

    public abstract partial class Entity : DBObject
    {
        public int ColorIndex { get; set; } = 256;
        public string Layer { get; set; } = "0";
        public Colors.Color Color { get; set; } = new Colors.Color();
        public ObjectId LinetypeId { get; set; }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public Plane GetPlane() => new Plane();
        /// <summary>
        /// Does nothing here; AutoCAD copies the database's current layer, colour, line type and
        /// other settings into the entity.
        /// </summary>
        public void SetDatabaseDefaults() { }
        public abstract void TransformBy(Matrix3d transform);
        /// <summary>The name a selection filter matches (real AutoCAD takes it from the class's registration).</summary>
        protected internal virtual string DxfName => GetType().Name.ToUpperInvariant();
    }

    public abstract partial class Curve : Entity
    {
        public virtual Point3d StartPoint { get; set; }
        public virtual Point3d EndPoint { get; set; }
    }

    public class Line : Curve
    {
        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { StartPoint = pointer1; EndPoint = pointer2; }
        public double Length => StartPoint.DistanceTo(EndPoint);
        public override void TransformBy(Matrix3d transform)
        {
            StartPoint = StartPoint.TransformBy(transform); EndPoint = EndPoint.TransformBy(transform);
        }
        internal override List<Seg> Segs() => new List<Seg> { new Seg(StartPoint, EndPoint, 0) };
        public override void ReverseCurve() { Point3d p = StartPoint; StartPoint = EndPoint; EndPoint = p; }
    }

    public class Ellipse : Curve
    {
        public Point3d Center { get; private set; }
        public Vector3d Normal { get; private set; } = Vector3d.ZAxis;
        public Vector3d MajorAxis { get; private set; }
        public double RadiusRatio { get; private set; }
        public double StartAngle { get; private set; }
        public double EndAngle { get; private set; }
        public void Set(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        {
            Center = center; Normal = unitNormal; MajorAxis = majorAxis; RadiusRatio = radiusRatio; StartAngle = startAngle; EndAngle = endAngle;
        }
        public override void TransformBy(Matrix3d transform)
        {
            Center = Center.TransformBy(transform); MajorAxis = transform.Apply(MajorAxis); Normal = transform.Apply(Normal).GetNormal();
        }
        internal override List<Seg> Segs() => throw new NotSupportedException("Ellipse geometry");
        public override void ReverseCurve() => throw new NotSupportedException("Ellipse geometry");
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public abstract class SymbolTable : DBObject, IEnumerable
    {
        internal readonly Dictionary<string, SymbolTableRecord> records = new Dictionary<string, SymbolTableRecord>(StringComparer.OrdinalIgnoreCase);
        public ObjectId this[string key] => records.TryGetValue(key, out var r) && !r.IsErased ? r.ObjectId : throw new ArgumentException("eKeyNotFound: " + key);
        public bool Has(string key) => records.TryGetValue(key, out var r) && !r.IsErased;
        public ObjectId Add(SymbolTableRecord value)
        {
            // A record with the same name replaces the old one here; AutoCAD throws
            // eDuplicateRecordName.
            records[value.Name] = value;
            return Database.Register(value);
        }
        public IEnumerator GetEnumerator()
        {
            foreach (var r in records.Values) if (!r.IsErased) yield return r.ObjectId;
        }
    }

    public sealed class BlockTable : SymbolTable { }

    public class DBObjectCollection : IEnumerable
    {
        private readonly List<DBObject> items = new List<DBObject>();
        public int Count => items.Count;
        public DBObject this[int index] { get => items[index]; set => items[index] = value; }
        public int Add(DBObject value) { items.Add(value); return items.Count - 1; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public sealed partial class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public static string ModelSpace => "*Model_Space";
        internal readonly List<Entity> entities = new List<Entity>();
        public ObjectId AppendEntity(Entity entity)
        {
            if (Database == null) throw new InvalidOperationException("eNoDatabase");
            entities.Add(entity);
            Database.OnAppended(this, entity);
            return Database.Register(entity);
        }
        public IEnumerator GetEnumerator()
        {
            foreach (var e in entities.ToArray()) if (!e.IsErased) yield return e.ObjectId;
        }
        internal void Remove(Entity e) { entities.Remove(e); }
    }

    public sealed partial class Database : IDisposable
    {
        private long nextHandle = 0x20;
        private Transaction current;
        /// <summary>
        /// Both arguments are ignored and the default tables are always built, whereas AutoCAD
        /// leaves a database made with buildDefaultDrawing false empty until a file is read into
        /// it.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            var bt = new BlockTable();
            BlockTableId = Register(bt);
            var ms = new BlockTableRecord { Name = BlockTableRecord.ModelSpace };
            bt.Add(ms);
            var lt = new LayerTable();
            LayerTableId = Register(lt);
            lt.Add(new LayerTableRecord { Name = "0" });
            var ltt = new LinetypeTable();
            LinetypeTableId = Register(ltt);
            ltt.Add(new LinetypeTableRecord { Name = "Continuous" });
            var ts = new TextStyleTable();
            TextStyleTableId = Register(ts);
            ts.Add(new TextStyleTableRecord { Name = "Standard" });
            var ds = new DimStyleTable();
            DimStyleTableId = Register(ds);
            ds.Add(new DimStyleTableRecord { Name = "Standard" });
        }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId LinetypeTableId { get; }
        /// <summary>Defines the named line type (the pattern itself is not kept).</summary>
        public void LoadLineTypeFile(string ltName, string filename)
        {
            ((LinetypeTable)LinetypeTableId.Target).Add(new LinetypeTableRecord { Name = ltName });
        }
        public ObjectId DimStyleTableId { get; }
        public TransactionManager TransactionManager { get; }
        private readonly Dictionary<long, DBObject> byHandle = new Dictionary<long, DBObject>();
        internal ObjectId Register(DBObject obj)
        {
            if (obj.Database == null) { obj.Database = this; obj.Handle = nextHandle++; byHandle[obj.Handle] = obj; }
            return obj.ObjectId;
        }
        internal DBObject FromHandle(long handle) => byHandle.TryGetValue(handle, out var o) && !o.IsErased ? o : null;
        internal void Begin(Transaction t) { if (current == null) current = t; }
        internal void End(Transaction t) { if (current == t) current = null; }
        internal void OnAppended(BlockTableRecord owner, Entity e) { current?.Appended.Add(Tuple.Create(owner, e)); }
        public void Dispose() { }
    }

    public class TransactionManager
    {
        private readonly Database db;
        internal TransactionManager(Database db) { this.db = db; }
        public Transaction StartTransaction() => new Transaction(db);
    }

    /// <summary>Objects appended while it is open stay only when it is committed.</summary>
    public class Transaction : IDisposable
    {
        private readonly Database db;
        private bool committed, disposed;
        internal readonly List<Tuple<BlockTableRecord, Entity>> Appended = new List<Tuple<BlockTableRecord, Entity>>();
        internal Transaction(Database db) { this.db = db; db.Begin(this); }
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            if (id.IsNull) throw new ArgumentException("eNullObjectId");
            // The mode is ignored and an erased object is returned as well; AutoCAD throws
            // eWasErased unless openErased is true.
            return id.Target;
        }
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode);
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (obj.Database != db) throw new InvalidOperationException("eNotInDatabase");
            if (obj is SymbolTableRecord r) Added.Add(r);
        }
        internal readonly List<SymbolTableRecord> Added = new List<SymbolTableRecord>();
        public void Commit() { committed = true; }
        public void Abort() { Dispose(); }
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (!committed)
            {
                foreach (var a in Appended) a.Item1.Remove(a.Item2);
                foreach (var r in Added) r.Erase();
            }
            db.End(this);
        }
    }

    /// <summary>What a custom object saves and reads; the stand-in keeps the values in order.</summary>
    public abstract partial class DwgFiler
    {
    }
}
