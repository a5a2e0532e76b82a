/*
 * Hosts a bordered panel that shows a grid of rectangular cells and any sub-controls placed on it,
 * chiefly palettes that each show a CDatabase. A DocTransform built over the panel maps document
 * coordinates, sized to the control's box, to window pixels; painting uses it to outline cells and
 * added palettes use it to size themselves. Cells start as one cell covering the whole box and are
 * divided by the split methods into equal slices. Palette contents can be written out with
 * SaveBlocks or collected as GridCellData records.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PaletteUtil
{
    public class GridSubControl : SubControl
    {
       /// <summary>
       /// Maps between document coordinates, sized in the constructor to the control's box, and
       /// window pixels; used by painting and by AddPaletteDatabase.
       /// </summary>
       DocTransform trans;
       /// <summary>
       /// Owns the hosted sub-controls; SaveBlocks and GetGridCellDatas walk its SubControls in
       /// order.
       /// </summary>
       SubControlContainer controlContainer;
       public List<GridCell> gridCells=new List<GridCell>()  ;
       /// <summary>
       /// The base class receives a fresh UserControl, which is read back through ControlObject to
       /// set its border and attach painting.
       /// </summary>
       public GridSubControl(RectangleF rect)
            : base(new UserControl(), rect)
        {
          UserControl ctrl=(UserControl)ControlObject ;
          ctrl.BorderStyle=BorderStyle.FixedSingle  ;

          GridCell cell=new GridCell() ;
          // The first cell starts at the local origin rather than at Box's own X and Y, so cell
          // boxes are in control-local document coordinates.
          cell.Box = new RectangleF(0, 0, Box.Width, Box.Height);
          gridCells.Add(cell);

          trans = new DocTransform(ControlObject);
          trans.ResetDocSize(Box.Size);

          // The container is given the same transform the grid paints with, so children and cell
          // outlines share one coordinate system.
          controlContainer = new SubControlContainer(ctrl, trans);

          ctrl.Paint += new PaintEventHandler(WindowPaint);
        }
        public void AddSubControl(SubControl subControl)
        {
            controlContainer.AddSubControl(subControl);
        }
        /// <summary>
        /// Scale is assigned before AutoFitSize is called with this grid's transform, and the
        /// palette's own border is removed so only the grid's border shows.
        /// </summary>
        public void AddPaletteDatabase(CDatabase db, RectangleF rect,float scale)
        {
           SubPalette subpal = new SubPalette(db, rect);
           subpal.Scale = scale;
           subpal.AutoFitSize(trans);
           subpal.SubControl.BorderStyle = BorderStyle.None;
           controlContainer.AddSubControl(subpal);
        }
        private void WindowPaint(Object sender, PaintEventArgs e)
        { 
            Pen pen=new Pen(Color.Blue )  ;
            RectangleF rect;
            foreach (GridCell cell in gridCells)
            { 
                 // Each cell box is converted to window pixels on every paint, so outlines follow
                 // any change in the transform.
                 rect=trans.DatabaseToWindow (cell.Box);
                 e.Graphics.DrawRectangle(pen, rect.X ,rect.Y ,rect.Width ,rect.Height  );
            }

        }
        public List<GridCell> GridCells
        {
            get
            {
                return gridCells;
            }

        }
        public GridCell PointToCell(Point point)
        { 
            GridCell cell=new GridCell() ;
            return cell;
        }
        /// <summary>
        /// Cuts the cell into count equal columns: the original cell keeps its position and becomes
        /// the first column, and count-1 new cells are appended to gridCells. Example: a cell at
        /// (0,0) of width 90 with count 3 becomes width 30, and new cells are added at x=30 and
        /// x=60, each 30 wide with the same Y and height.
        /// </summary>
        public void HSplitteCell(GridCell cell, int count)
        {
            if (count == 1)
            {
                return;
            }
            // With count 0 the width becomes infinite and the array length below is -1, which
            // throws, so callers pass at least 1.
            float w = cell.Width / count;
            cell.Width = w;

            GridCell[] cells = new GridCell[count-1];
            for(int i=0;i<cells.Length ;i++)
            { 
                cells[i]=new GridCell() ;
            }
            PointF location=cell.Location;
            foreach(GridCell c in cells)
            { 
              // Each new cell sits one slice width to the right of the previous one.
              location=new PointF(location.X+w,location.Y );
              c.Location=location;
              c.Width =w;
              c.Height=cell.Height ;


            }
            gridCells.AddRange(cells);
        }

        /// <summary>
        /// Same as HSplitteCell but cuts into count equal rows: the original cell keeps the top row
        /// and each new cell is placed one row height below the previous, with the original width.
        /// </summary>
        public void VSplitteCell(GridCell cell, int count)
        {
            if (count == 1)
            {
                return;
            }

            float h = cell.Height / count;
            cell.Height = h;

            GridCell[] cells = new GridCell[count-1];
            for(int i=0;i<cells.Length ;i++)
            { 
                cells[i]=new GridCell() ;
            }
            PointF location=cell.Location;

            foreach (GridCell c in cells)
            {
                location = new PointF(location.X , location.Y+h);
                c.Location = location;
                c.Height = h;
                c.Width = cell.Width;


            }
            gridCells.AddRange(cells);
        }

        public bool CanMargeCell(GridCell[] cells)
        { 
            return true;
        }
        public void MargeCell(GridCell[] cells)
        {
            // The union starts from the first cell's box and grows over every box in the array; an
            // empty array skips the whole step.
            if (CanMargeCell(cells)&&cells.Length>0)
            { 
               RectangleF box=cells[0].Box;
               foreach(GridCell c in cells)
               { 
                 box=RectangleF.Union (box,c.Box);
               }
            }

        }
        /// <summary>
        /// Writes the Database of each SubPalette child to its own file named filename plus a
        /// counter plus ".drw". The counter rises for every child, not only palettes, so children
        /// [palette, other, palette] produce filename1.drw and filename3.drw.
        /// </summary>
        public void SaveBlocks(string filename)
        {
            int i = 0;
            foreach (SubControl ctl in controlContainer.SubControls)
            {
                i++;
                if (ctl is SubPalette)
                {
                    SubPalette pal = (SubPalette)ctl;

                    System.IO.FileStream fs = new System.IO.FileStream(
                                           filename + i.ToString() + ".drw",
                                           System.IO.FileMode.OpenOrCreate);
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bin =
                            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    bin.Serialize(fs, pal.Database);
                    fs.Close();

                }
            }
        }
        /// <summary>
        /// Builds one GridCellData per SubPalette child, in container order, holding its box,
        /// database and scale; other children are left out.
        /// </summary>
        public List<GridCellData> GetGridCellDatas()
        {
            List<GridCellData> list = new List<GridCellData>();
            foreach (SubControl ctl in controlContainer.SubControls)
            {
                if (ctl is SubPalette)
                {
                    SubPalette pal = (SubPalette)ctl;

                    GridCellData d = new GridCellData();
                    d.box = pal.Box;
                    d.database = pal.Database;
                    d.scale = pal.Scale;
                    list.Add(d);


                }
            }
            return list;
        }
    }
    /// <summary>
    /// Plain serializable record of one palette's placement, its database and its scale.
    /// </summary>
    [Serializable]
    
    public class GridCellData
    { 
      public RectangleF box;
      public CDatabase database;
      public float scale;

    }
    /// <summary>
    /// Wraps a single RectangleF; because it is a struct, the Box getter returns a copy, so edits
    /// must go through the setters to change the cell.
    /// </summary>
    public class GridCell
    {
      /// <summary>
      /// Starts as an empty rectangle at the origin.
      /// </summary>
      RectangleF box=new Rectangle();
      public float Width
      {
        get
        {
            return box.Width;
        }
        set
        {
            box.Width =value;
        }
      }
      public float Height
      {
        get
        {
            return box.Height ;
        }
        set
        {
            box.Height =value;
        }

      }
      public PointF Location
      {
        get
        {
            return box.Location ;
        }
        // Moves the cell while leaving its width and height unchanged.
        set
        {
            box.X=value.X ;
            box.Y=value.Y ;
        }
      }
      public SizeF Size
      { 
        get
        {
          return box.Size ;
        }
      }
      public RectangleF Box
      {
        get
        {
          return box ;
        }
        set
        {
          box=value ;
        }
      }
    }
}
