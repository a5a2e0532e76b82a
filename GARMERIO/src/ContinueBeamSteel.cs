/*
 * Declares a class whose only member is a reference to a ContinueBeamDataWrap, with no methods in
 * this file.
 */
using Jalrimex;
using CalveFen;
using GARMERIO.Command;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
namespace GARMERIO
{
    class ContinueBeamSteel
    {
        internal ContinueBeamDataWrap cbDataWrap;

    }
}
