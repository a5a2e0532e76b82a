/*
 * Sets the plugin up when AutoCAD loads it. Initialize refuses to run once the system clock
 * reaches a fixed year. Otherwise it adds the assembly's own folder to the probing path and prints
 * a load line to the active document. Terminate does nothing.
 */
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;

namespace GARMERIO.Command
{
    public class MyApp: IExtensionApplication
    {

        #region IExtensionApplication Members

        public void Initialize()
        {
            // The year test sits outside the try block, so its exception leaves Initialize instead
            // of being swallowed.
            if (System.DateTime.Now.Year >= 2013)
            {
                throw new System.Exception("该模块无法使用，请购买正版或联系技术支持。");
            }
            try//统一设定未知错误应对方式
            {
                string this_dll_path = Assembly.GetExecutingAssembly().Location;//本DLL　路径取得。
                string strShortName = Path.GetDirectoryName(this_dll_path);

                // Lets the runtime resolve dependent assemblies placed in the same folder as this
                // DLL.
                System.AppDomain.CurrentDomain.AppendPrivatePath(strShortName);

                Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

                ed.WriteMessage("加载文件" + Path.Combine(strShortName, "BADMatrix.dll") + "\n");
            }

            catch (System.Exception)
            {

            }
        }

        public void Terminate()
        {
        }

        #endregion
    }
}
