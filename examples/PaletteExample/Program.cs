/*
 * Builds a window around a Palette drawing surface and a CommandBox, registers one operation per
 * command name, and starts the message loop. The menu's Open and Save send the same commands a
 * user would type. Export DXF writes the palette's database to the file chosen.
 */
using System;
using System.Windows.Forms;
using PaletteUtil;

namespace PaletteExample
{
    /// <summary>The host's part: a palette, a command box with the palette's tools, save, open and DXF export.</summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var form = new Form { Text = "Palette", Width = 800, Height = 600 };
            var palette = new Palette { AutoSize = false, Dock = DockStyle.Fill };
            var box = new CommandBox { Dock = DockStyle.Bottom, Height = 140 };
            var menu = new MenuStrip();
            form.Controls.Add(palette);
            form.Controls.Add(box);
            // Docked controls added later claim their edge first, so the menu takes the top and
            // the command box the bottom before the palette fills the rest.
            form.Controls.Add(menu);
            box.AttrachedPalette = palette;
            // Each operation is built on this palette, so its command acts on it.
            box.RegistCommand("LINE", new CreateLineOperate(palette));
            box.RegistCommand("CIRCLE", new CreateCircleOperate(palette));
            box.RegistCommand("ARC", new CreateArcOperate(palette));
            box.RegistCommand("PLINE", new CreatePolyLineOperate(palette));
            box.RegistCommand("DIM", new CreateDimensionOperate(palette));
            box.RegistCommand("BLOCK", new CreateBlockOperate(palette));
            box.RegistCommand("SELECT", new SelectOperate(palette));
            box.RegistCommand("MOVE", new MoveOperate(palette));
            box.RegistCommand("COPY", new CopyOperate(palette));
            box.RegistCommand("OPEN", new OpenOperate(palette));
            box.RegistCommand("SAVE", new SaveAsOperate(palette));
            menu.Items.Add("Open", null, (s, e) => box.SendCommand("OPEN"));
            menu.Items.Add("Save", null, (s, e) => box.SendCommand("SAVE"));
            menu.Items.Add("Export DXF", null, (s, e) =>
            {
                var dialog = new SaveFileDialog { Filter = "DXF (*.dxf)|*.dxf" };
                // A file is written only when the dialog is confirmed.
                if (dialog.ShowDialog() == DialogResult.OK)
                    palette.Database.ExportToDXF(dialog.FileName);
            });
            palette.InfiniteModel();
            palette.IsSnap = true;
            box.SendMessage("Type a command (? lists them); the wheel zooms, the middle button pans.");
            Application.Run(form);
        }
    }
}
