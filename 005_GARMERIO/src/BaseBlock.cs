using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.ApplicationServices;


using Jalrimex=TX_Hdi;

namespace GARMERIO
{
    /// <summary>
    /// CAD图形块的基类
    /// </summary>
    public class BaseBlock:TX_IllustratorNet.EntityDM
    {
        /// <summary>
        /// This is the common base for the drawable blocks. Subclasses override
        /// Draw(DatabaseToAcad) to emit their geometry.
        /// </summary>
        public BaseBlock()
        {
        }
      
    }
}
