/*
 * Hosts a native illustrator object inside a Windows Forms control: the native object gets the
 * window handle once it exists, files are loaded from an illPic folder, and disposal releases it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Diagnostics;

public partial class Illustrator : Control
{
   /// <summary>
   /// Native object that receives this control's window handle in OnHandleCreated.
   /// </summary>
   private unsafe CIllustratorCtrl* m_pIllustrator;

   /// <summary>
   /// For example, "map" resolves to illPic\map.ill beside the executing assembly; a missing file
   /// is silently skipped.
   /// </summary>
   public void LoadFormIllPicFolder(string illName)
   {
      String folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      String illPicPath = Path.Combine(folderPath, "illPic");
      String IllFileName = illName + ".ill";
      String fullPath = Path.Combine(illPicPath, IllFileName);

      if( File.Exists(fullPath) == true )
      {
         Load(fullPath);
      }

   }

   protected override unsafe void OnHandleCreated(EventArgs e)
   { Debug.Assert(m_pIllustrator == null || m_pIllustrator->Handle == 0);

      // The native side gets the handle before base handling raises HandleCreated.
      m_pIllustrator->CreateImp(Handle.ToPointer());

      base.OnHandleCreated(e);
   }

   protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
   {
      if (disposing == true)
      {
         try
         {
            ReleaseIllustrator();
         }
         finally
         {
            // Runs even if releasing the native object throws.
            base.Dispose(true);
         }

         return;
      }

      base.Dispose(false);

      return;
   }

}
