/*
 * Declares what a drawable object offers to its host entity: a settable host reference, reading
 * and writing file fields, a text listing, drawing, transforming and disposal.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Geometry;

namespace Jalrimex
{
    public interface IRealEntity
    {
        /// <summary>
        /// 원형상에 대한 MainEntity를 설정/호출 한다.
        /// </summary>
        Entity Proxy { get; set; }

        void DwgInFields(DwgFiler filer);

        void DwgOutFields(DwgFiler filer);

        string List();

        bool WorldDraw(WorldDraw wd);

        void Dispose();

        void TransformBy(Matrix3d transform);
    }
}
