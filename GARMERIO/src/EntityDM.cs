/*
 * Holds the scale, dimension-format and rotation settings for a drawing block whose subclasses add
 * geometry in Draw. GetTransformDatabase runs Draw into a fresh DatabaseToAcad, then scales,
 * rotates and sets the dimension formats. WorldDraw takes that result, shifts it to the hosting
 * DotNetEntity's Position and passes each entity to the graphics; DotNetEntity also uses this to
 * work out its extents. Proxy must be set, as SetManagedObject does, before WorldDraw runs.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using GARMERIO;
using Jalrimex;

namespace TX_IllustratorNet
{
    /// <summary>
    /// 图形块: 子类在Draw中把图形加入DatabaseToAcad; 由DotNetEntity承载时经IRealEntity显示
    /// </summary>
    public class EntityDM : IRealEntity
    {
        public double DimScale { get; set; } = 1;//标注比例
        public double DrawScale { get; set; } = 1;//绘图比例
        public double DimLfac { get; set; } = 1;//标注测量值的比例因子
        public int DimDec { get; set; }//标注的小数位数
        public bool IsDrawScaleWithDim { get; set; }//按绘图比例缩放后标注仍显示原尺寸
        public double Rotate { get; set; }//绕原点的转角

        public virtual void Draw(DatabaseToAcad block)
        {
        }

        /// <summary>
        /// 下一个块的对齐点
        /// </summary>
        public virtual Point3d GetAlignPoint()
        {
            return Point3d.Origin;
        }

        /// <summary>
        /// 绘制后按DrawScale缩放、按Rotate旋转, 并设置标注的比例因子(乘在Draw所设的因子上)和小数位数;
        /// 块中的DotNetEntity只移动其Position, 分解或显示时按其自身的比例和转角绘出
        /// </summary>
        public DatabaseToAcad GetTransformDatabase()
        {
            DatabaseToAcad db = new DatabaseToAcad(DimScale);
            Draw(db);
            db.TransformBy(Matrix3d.Scaling(DrawScale, Point3d.Origin));
            // Matrix3d.Rotation takes radians, so Rotate is an angle in radians about the Z axis
            // through the origin.
            db.TransformBy(Matrix3d.Rotation(Rotate, Vector3d.ZAxis, Point3d.Origin));
            foreach (Entity ent in db.result)
            {
                if (ent is Dimension dim)
                {
                    // The factor is multiplied onto any Dimlfac that Draw set. With
                    // IsDrawScaleWithDim, a DrawScale of 2 and a DimLfac of 1 give 0.5, so a
                    // segment 100 long and drawn 200 long still reads 100.
                    dim.Dimlfac *= IsDrawScaleWithDim ? DimLfac / DrawScale : DimLfac;
                    dim.Dimdec = DimDec;
                }
            }
            return db;
        }

        /// <summary>
        /// 绘出全部图形后求其范围
        /// </summary>
        public Rectangle GetBoundingBoxSlow()
        {
            DatabaseToAcad db = new DatabaseToAcad(DimScale);
            Draw(db);
            // DrawScale, Rotate and the dimension settings are not applied here, unlike in
            // GetTransformDatabase, so the rectangle is in Draw's own coordinates.
            Extents3d ext = new Extents3d();
            foreach (Entity ent in db.result)
                ext.AddExtents(ent.GeometricExtents);
            return new Rectangle { LeftDown = ext.MinPoint, RightTop = ext.MaxPoint };
        }

        public object Clone()
        {
            // This is a shallow copy, so reference fields such as Proxy are shared with the
            // original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// 承载本块的DotNetEntity
        /// </summary>
        public Entity Proxy { get; set; }

        /// <summary>
        /// 在Proxy的Position处显示块按比例和转角绘出的图形
        /// </summary>
        public bool WorldDraw(WorldDraw wd)
        {
            DatabaseToAcad db = GetTransformDatabase();
            // The block is built around the origin and is moved to the Proxy's Position only here.
            // Proxy must be a DotNetEntity, or the cast throws.
            db.MoveBlock(((DotNetEntity)Proxy).Position.GetAsVector());
            foreach (Entity ent in db.result)
                wd.Geometry.Draw(ent);
            return true;
        }

        /// <summary>
        /// 位置由Proxy的Position记录, 块本身不变
        /// </summary>
        public void TransformBy(Matrix3d transform)
        {
        }

        public void DwgInFields(DwgFiler filer)
        {
        }

        public void DwgOutFields(DwgFiler filer)
        {
        }

        public string List()
        {
            return ToString();
        }

        public void Dispose()
        {
        }
    }
}
