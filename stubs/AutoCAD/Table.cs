// Stand-in for AutoCAD's Table entity (not the real product): a grid of text cells placed from
// its top-left corner, with row heights, column widths and merged ranges.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Cell
    {
        public string TextString { get; set; } = "";
        public double TextHeight { get; set; } = 2.5;
    }

    public class CellRange
    {
        private readonly Table table;
        internal CellRange(Table table, int topRow, int leftColumn, int bottomRow, int rightColumn)
        {
            this.table = table; TopRow = topRow; LeftColumn = leftColumn; BottomRow = bottomRow; RightColumn = rightColumn;
        }
        public int TopRow { get; }
        public int LeftColumn { get; }
        public int BottomRow { get; }
        public int RightColumn { get; }
        public static CellRange Create(Table table, int topRow, int leftColumn, int bottomRow, int rightColumn) => new CellRange(table, topRow, leftColumn, bottomRow, rightColumn);
        public Cell this[int row, int column] => table.cells[row][column];
    }

    public class Column { public double Width { get; set; } = 10; }
    public class Row { public double Height { get; set; } = 5; }

    public class ColumnsCollection : List<Column> { }
    public class RowsCollection : List<Row> { }

    public partial class Table : Entity
    {
        internal readonly List<List<Cell>> cells = new List<List<Cell>>();
        public Point3d Position { get; set; }
        public ColumnsCollection Columns { get; } = new ColumnsCollection();
        public RowsCollection Rows { get; } = new RowsCollection();
        public List<CellRange> MergedRanges { get; } = new List<CellRange>();
        public CellRange Cells => new CellRange(this, 0, 0, NumRows - 1, NumColumns - 1);
        public int NumRows => Rows.Count;
        public int NumColumns => Columns.Count;
        public void SetSize(int rows, int columns)
        {
            while (Columns.Count < columns) Columns.Add(new Column());
            while (Columns.Count > columns) Columns.RemoveAt(Columns.Count - 1);
            while (Rows.Count > rows) { Rows.RemoveAt(Rows.Count - 1); cells.RemoveAt(cells.Count - 1); }
            while (Rows.Count < rows) { Rows.Add(new Row()); cells.Add(new List<Cell>()); }
            foreach (var r in cells)
            {
                while (r.Count < columns) r.Add(new Cell());
                while (r.Count > columns) r.RemoveAt(r.Count - 1);
            }
        }
        public void InsertRows(int row, double height, int rows)
        {
            for (int i = 0; i < rows; i++)
            {
                Rows.Insert(row, new Row { Height = height });
                var r = new List<Cell>();
                for (int c = 0; c < NumColumns; c++) r.Add(new Cell());
                cells.Insert(row, r);
            }
        }
        /// <summary>
        /// MergeCells only records the range in MergedRanges and leaves every cell and its text as
        /// it was; AutoCAD joins the cells into one.
        /// </summary>
        public void MergeCells(CellRange range) { MergedRanges.Add(range); }
        public double RowHeight(int row) => Rows[row].Height;
        public void SetRowHeight(int row, double height) { Rows[row].Height = height; }
        public void SetColumnWidth(int col, double width) { Columns[col].Width = width; }
        public void SetTextString(int row, int column, string val) { cells[row][column].TextString = val; }
        /// <summary>
        /// Only moves Position and scales sizes by the plane scale, so the grid keeps running right
        /// and down; AutoCAD also turns the table's direction with a rotating transform.
        /// </summary>
        public override void TransformBy(Matrix3d transform)
        {
            double s = Math.Abs(transform.PlaneScale);
            Position = Position.TransformBy(transform);
            foreach (var c in Columns) c.Width *= s;
            foreach (var r in Rows) r.Height *= s;
            foreach (var r in cells) foreach (var c in r) c.TextHeight *= s;
        }
        protected internal override IEnumerable<Point3d> ExtentPoints()
        {
            double w = 0, h = 0;
            foreach (var c in Columns) w += c.Width;
            foreach (var r in Rows) h += r.Height;
            yield return Position;
            yield return Position + new Vector3d(w, -h, 0);
        }
    }
}
