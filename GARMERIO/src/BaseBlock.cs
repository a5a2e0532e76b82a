/*
 * Common base for the drawable CAD blocks here; it derives from TX_IllustratorNet.EntityDM and
 * adds only a parameterless constructor, leaving Draw to each subclass.
 */
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;



namespace GARMERIO
{
    /// <summary>
    /// CAD图形块的基类
    /// </summary>
    public class BaseBlock:TX_IllustratorNet.EntityDM
    {
        public BaseBlock()
        {
        }
      
    }
}
