using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace PaletteUtil
{
    public class Sheet : UserControl
    {
        public EventHandler ActivePaletteChangedEvent;
        public EventHandler DoubleClickOnObject;

        bool dirty = false;

        private System.ComponentModel.IContainer components = null;

        // standard doc size
        public SizeF DefaultDocSize = new SizeF(420, 297);

        // the palettes in this document
        public List<Palette> Palettes = new List<Palette>();

        // The shadow effect of the palettes
        List<Label> PaletteShadows = new List<Label>();

        // Our current view scale
        float viewScale = 1;

        // the file the sheet is stored in
        public string filename = "";

        public Sheet()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
        }

        // return the document with focus or in front
        public Palette ActivePalette
        {
            get {
                // return the focussed control
                if(ActiveControl == null) 
                    return null;
                return (Palette)ActiveControl;                
            }
        }

        void OnPaletteGotFocus(object sender, EventArgs e)
        {
            ActivePaletteChangedEvent(sender, e);
        }

        // Create another empty document and add it to this sheet
        public Palette Add()
        {
            // Create the new palette
            Palette p = new Palette();
            // Thedrag and drop shadow
            Label shadow = new Label();

            p.AutoSize = false;

            // add palette and shadow to this sheet
            Controls.Add(p);
            Controls.Add(shadow);

            p.BorderStyle = BorderStyle.FixedSingle;

            DocTransform dt = p.transform as DocTransform;
            SizeF scaledDocSize;
            dt.ResetDocSize(DefaultDocSize);
            dt.SetScale(viewScale, out scaledDocSize);

            p.Size = scaledDocSize.ToSize();
            // next position in sheet
            Point pos = new Point(10, 10);
            foreach(Palette dwg in Palettes) {
                pos.Y += dwg.Height + 10;
            }
            pos.Y -= VerticalScroll.Value;
            p.Location = pos;

            // capture focus events to palette
            p.GotFocus += new EventHandler(OnPaletteGotFocus);

            // capture double Click events on object
            p.DoubleClickOnObject += new EventHandler(OnDoubleClickOnObject);

            // focus on new document
            p.Focus();

            // Make the shadow same size as the palette
            shadow.Size = p.Size;
            shadow.Location = new Point(p.Location.X + 5, p.Location.Y + 5);
            shadow.BackColor = Color.Black;

            // add to local views                       
            Palettes.Add(p);
            PaletteShadows.Add(shadow);

            return p;
        }

        void OnDoubleClickOnObject(object sender, EventArgs e)
        {
            DoubleClickOnObject(sender, e);
        }

        // get /set the view scale
        public float ViewScale
        {
            get
            {
                return viewScale;
            }
            set
            {
                viewScale = value;
                RefreshView();
            }
        }

        // Refresh the scale and position of all the palettes base on view scale
        public void RefreshView()
        {
            // position of palette on sheet. Relative to sheet origin
            Point paletteSheetPos = new Point(10, 10);
            for (int i = 0; i < Palettes.Count; i++ )
            {
                DocTransform dt = Palettes[i].transform as DocTransform;
                SizeF scaledDocSize;
                dt.SetScale(viewScale, out scaledDocSize);
                Palettes[i].Size = scaledDocSize.ToSize();
                PaletteShadows[i].Size = Palettes[i].Size;
                // apply view height offset
                Palettes[i].Location = new Point(paletteSheetPos.X, paletteSheetPos.Y - VerticalScroll.Value);
                PaletteShadows[i].Location = new Point(Palettes[i].Location.X + 5, Palettes[i].Location.Y + 5);

                // Increment Y position for next palette on sheet
                paletteSheetPos.Y += Palettes[i].Height + 10;
            }
        }

        public void SaveAs()
        {
        }

        // ask for a file name and save the document to it
        public bool Save()
        {
            if (filename == "")
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                sfd.Filter = "Project Files (*.drw)|*.drw|All Files (*.*)|*.*";
                if (sfd.ShowDialog() != DialogResult.OK)
                    return false;
                filename = sfd.FileName;
            }
            FileStream str = new FileStream(filename, FileMode.OpenOrCreate);
            BinaryFormatter f = new BinaryFormatter();
            List<CDatabase> databases = new List<CDatabase>();
            foreach (Palette p in Palettes)
            {
                databases.Add(p.Database);
            }
            f.Serialize(str, databases);
            str.Close();
            return true;
        }

        // open a doc with the specified file name
        public bool Open()
        {
            // if a document is already opened close it
            if(!dirty) Close();

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ofd.Filter = "Project Files (*.drw)|*.drw|All Files (*.*)|*.*";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                filename = ofd.FileName;
                FileStream str = new FileStream(filename, FileMode.OpenOrCreate);
                BinaryFormatter f = new BinaryFormatter();
                f.Binder = new DrawingBinder();
                List<CDatabase> drws = (List<CDatabase>)f.Deserialize(str);
                str.Close();
                for (int i = 0; i < drws.Count; i++)
                {
                    this.Add();
                }
                for (int i = 0; i < Palettes.Count; i++)
                {
                    Palettes[i].Database.AddDatabase(drws[i]);
                    Palettes[i].Refresh();
                }
                return true;
            }
            return false;
        }

        public void Close()
        {
            if (dirty)
            {
                Save();
                return;
            }
            dirty = false;
            Palettes.Clear();
            PaletteShadows.Clear();
            Controls.Clear();
            filename = "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Sheet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Name = "Sheet";
            this.Size = new Size(157, 156);
            this.ResumeLayout(false);
        }
    }
}
