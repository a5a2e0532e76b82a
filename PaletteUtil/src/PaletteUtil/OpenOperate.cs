/*
 * Loads a drawing database from a file the user picks, letting DrawingBinder decide which types
 * the file may name. It also saves the palette's database together with the box and cell data of
 * every GridSubControl in the palette's control container. OpenOperate and Save2Operate each keep
 * the Palette passed to their constructor and act on it when StartOperate runs as an event
 * handler. Saving comes in two shapes: a list of GridControlData records, or a dictionary keyed by
 * each grid's box. Both are written with BinaryFormatter.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;

namespace PaletteUtil
{
    public class OpenOperate : Operate
    {
        public OpenOperate(Palette pal)
        {
            palette = pal;
        }
        public override void StartOperate(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            openFileDialog.Filter = "Project Files (*.drw)|*.drw|All Files (*.*)|*.*";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strSrcFilename = openFileDialog.FileName;
                FileStream file = new FileStream(strSrcFilename, FileMode.Open);
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new DrawingBinder();
                // Deserializing happens before Clear, so a file the binder rejects or that fails
                // to read throws before the current database is touched. The root object must be a
                // CDatabase; any other root makes the cast throw.
                CDatabase db = (CDatabase)bf.Deserialize(file);
                palette.Database.Clear();
                palette.Database.AddDatabase(db);
                file.Close();
            }

        }
    }

    /// <summary>
    /// Lets a drawing file name only the types a drawing is saved as, so a file from elsewhere
    /// cannot make any other object while it is read.
    /// </summary>
    public class DrawingBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, so an unknown type is
            // refused the same way as a disallowed one.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsDrawingType(type))
                throw new SerializationException("Not a drawing type: " + typeName);
            return type;
        }

        static bool IsDrawingType(Type type)
        {
            // Arrays and List<T> are judged by their element type, recursively: List<PointF[]>
            // passes because List<> is allowed and PointF[] reduces to PointF. Any other generic,
            // such as Dictionary<,>, fails.
            if (type.IsArray)
                return IsDrawingType(type.GetElementType());
            if (type.IsGenericType)
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsDrawingType(type.GetGenericArguments()[0]);
            // A non-generic type passes if it is declared in this assembly, is primitive, or is
            // string, PointF, RectangleF or Color.
            return type.Assembly == typeof(DrawingBinder).Assembly || type.IsPrimitive || type == typeof(string)
                || type == typeof(PointF) || type == typeof(RectangleF) || type == typeof(Color);
        }
    }

    /// <summary>
    /// Root object written by StartOperate3: the database plus each grid's cell list, keyed by that
    /// grid's box.
    /// </summary>
    [Serializable]
    public class SavePaletteData2
    {
        public Dictionary<RectangleF, List<GridCellData>> grid;
        public CDatabase database;
    }

    /// <summary>
    /// Root object written by StartOperate: the palette database plus one GridControlData per grid
    /// sub-control, in container order.
    /// </summary>
    [Serializable]
    public class SavePaletteData
    {
        public List<GridControlData> grid;
        public CDatabase database;
    }
    [Serializable]
    public class GridControlData
    {
        public RectangleF box;
        public List<GridCellData> cells;
    }
    public class Save2Operate : Operate
    {
        public Save2Operate(Palette pal)
        {
            palette = pal;
        }
        public override void StartOperate(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            saveFileDialog.Filter = "Project Files (*.drw2)|*.drw2|All Files (*.*)|*.*";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strDesFilename = saveFileDialog.FileName;
                FileStream file = new FileStream(strDesFilename, FileMode.OpenOrCreate);
                BinaryFormatter bf = new BinaryFormatter();
                SavePaletteData paldata = new SavePaletteData();
                paldata.database = palette.Database;
                paldata.grid = new List<GridControlData>();
                // Only GridSubControl instances are recorded and other sub-controls are skipped.
                // An empty container yields an empty grid list.
                foreach (SubControl control in palette.ControlContainer.SubControls)
                {
                    if (control is GridSubControl)
                    {
                        GridSubControl gridControl = (GridSubControl)control;
                        GridControlData grid_data = new GridControlData();
                        grid_data.box = gridControl.Box;
                        grid_data.cells = gridControl.GetGridCellDatas();
                        paldata.grid.Add(grid_data);
                    }
                }
                bf.Serialize(file, paldata);
                file.Close();
            }
        }


        /// <summary>
        /// Same dialog and flow as StartOperate, but it stores the grids in a dictionary keyed by
        /// box instead of a list.
        /// </summary>
        public void StartOperate3(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            saveFileDialog.Filter = "Project Files (*.drw2)|*.drw2|All Files (*.*)|*.*";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string strDesFilename = saveFileDialog.FileName;
                FileStream file = new FileStream(strDesFilename, FileMode.OpenOrCreate);
                BinaryFormatter bf = new BinaryFormatter();
                SavePaletteData2 paldata = new SavePaletteData2();
                paldata.database = palette.Database;
                paldata.grid = new Dictionary<RectangleF, List<GridCellData>>();
                foreach (SubControl control in palette.ControlContainer.SubControls)
                {
                    if (control is GridSubControl)
                    {
                        GridSubControl gridControl = (GridSubControl)control;
                        // Dictionary.Add throws ArgumentException if two grids have an identical
                        // Box, for example both at (0,0,100,50), which stops the save before
                        // anything is serialized.
                        paldata.grid.Add(gridControl.Box,gridControl.GetGridCellDatas());
                    }
                }
                bf.Serialize(file, paldata);
                file.Close();
            }
        
        }
    }
}
