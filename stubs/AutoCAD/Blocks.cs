// Stand-in for AutoCAD's block definitions and references (not the real product): a drawing read
// from an ASCII DXF file, defined as a block in another drawing and placed by a BlockReference.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Scale3d
    {
        public Scale3d(double factor) { X = factor; Y = factor; Z = factor; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// WorkingDatabase cannot be set here, unlike AutoCAD's, where it can be pointed at another
    /// database.
    /// </summary>
    public static class HostApplicationServices
    {
        /// <summary>The database of the active document.</summary>
        public static Database WorkingDatabase => Application.DocumentManager.MdiActiveDocument.Database;
    }

    /// <summary>A placed block; TransformBy moves its position only.</summary>
    public partial class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord) { Position = position; BlockTableRecord = blockTableRecord; }
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1);
        public double Rotation { get; set; }
        /// <summary>
        /// Rotation and ScaleFactors are left as they are; AutoCAD's TransformBy changes them too.
        /// </summary>
        public override void TransformBy(Matrix3d transform) { Position = Position.TransformBy(transform); }
        protected internal override string DxfName => "INSERT";
    }

    public sealed partial class Database
    {
        private BlockTableRecord ModelSpace => (BlockTableRecord)((BlockTable)BlockTableId.Target)[BlockTableRecord.ModelSpace].Target;

        /// <summary>Reads the LINE and LWPOLYLINE entities of an ASCII DXF file into model space.</summary>
        public void DxfIn(string fileName, string logFilename)
        {
            string[] lines = File.ReadAllLines(fileName);
            var pairs = new List<KeyValuePair<int, string>>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
                pairs.Add(new KeyValuePair<int, string>(int.Parse(lines[i].Trim()), lines[i + 1].Trim()));
            bool inEntities = false;
            for (int i = 0; i < pairs.Count; i++)
            {
                if (pairs[i].Key == 2 && pairs[i].Value == "ENTITIES") inEntities = true;
                if (pairs[i].Key != 0 || !inEntities) continue;
                if (pairs[i].Value == "ENDSEC") break;
                string name = pairs[i].Value;
                var codes = new List<KeyValuePair<int, string>>();
                while (i + 1 < pairs.Count && pairs[i + 1].Key != 0) codes.Add(pairs[++i]);
                ModelSpace.AppendEntity(DxfEntity(name, codes));
            }
        }

        private static Entity DxfEntity(string name, List<KeyValuePair<int, string>> codes)
        {
            double D(string s) => double.Parse(s, CultureInfo.InvariantCulture);
            string layer = "0";
            var v = new Dictionary<int, double> { [30] = 0, [31] = 0 };
            var pl = new Polyline();
            foreach (var c in codes)
            {
                if (c.Key == 8) layer = c.Value;
                else if (name == "LWPOLYLINE" && c.Key == 10) pl.AddVertexAt(pl.NumberOfVertices, new Point2d(D(c.Value), 0), 0, 0, 0);
                else if (name == "LWPOLYLINE" && c.Key == 20) pl.EndPoint = new Point3d(pl.GetPoint2dAt(pl.NumberOfVertices - 1).X, D(c.Value), 0);
                else if (name == "LWPOLYLINE" && c.Key == 42) pl.SetBulgeAt(pl.NumberOfVertices - 1, D(c.Value));
                else if (name == "LWPOLYLINE" && c.Key == 70) pl.Closed = (int.Parse(c.Value) & 1) == 1;
                else if (c.Key >= 10 && c.Key <= 31) v[c.Key] = D(c.Value);
            }
            switch (name)
            {
                case "LINE": return new Line(new Point3d(v[10], v[20], v[30]), new Point3d(v[11], v[21], v[31])) { Layer = layer };
                case "LWPOLYLINE": pl.Layer = layer; return pl;
                default: throw new NotSupportedException("DXF entity " + name);
            }
        }

        /// <summary>Defines a block named blockName holding copies of dataBase's model space.</summary>
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            // Only entities are copied and preserveSourceDatabase is ignored; AutoCAD's Insert
            // also copies the layers and other records they use.
            var btr = new BlockTableRecord { Name = blockName };
            ObjectId id = ((BlockTable)BlockTableId.Target).Add(btr);
            foreach (Entity e in dataBase.ModelSpace.entities)
                if (!e.IsErased) btr.AppendEntity((Entity)e.Clone());
            return id;
        }
    }
}
