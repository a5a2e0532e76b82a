/*
 * Saves the palette's Database to a user-chosen file with BinaryFormatter, so every object
 * reachable from it must be marked Serializable, as Arc2D and Point2D are; cancelling the dialog
 * writes nothing.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PaletteUtil
{
    public class SaveAsOperate : Operate
    {
        public SaveAsOperate(Palette pal)
        {
            palette = pal;
        }
        public override void StartOperate(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The dialog opens in the user's Personal folder and offers .drw project files first.
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            saveFileDialog.Filter = "Project Files (*.drw)|*.drw|All Files (*.*)|*.*";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strDesFilename = saveFileDialog.FileName;
                FileStream file = new FileStream(strDesFilename, FileMode.OpenOrCreate);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(file, palette.Database);
                file.Close();
            }

        }
    }
}
