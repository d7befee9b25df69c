// Stand-in for the FarPoint Spread sheet model (not the real library): only the members the callers use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using FarPoint.Win.Spread.CellType;

namespace FarPoint.Win.Spread
{
    public enum CellHorizontalAlignment { General, Left, Center, Right }

    /// <summary>A row or column position of a cell.</summary>
    public class Row
    {
        private readonly int index;
        public Row(int index) { this.index = index; }
        public int Index { get { return index; } }
    }

    public class Column
    {
        private readonly int index;
        public Column(int index) { this.index = index; }
        public int Index { get { return index; } }
    }

    /// <summary>
    /// One cell of a sheet, or a block of cells (Cells[r, c, r2, c2]): setting a property of a block
    /// sets it on every cell of the block; reading gives the value of its first cell.
    /// </summary>
    public class Cell
    {
        private readonly SheetView sheet;
        private readonly int row, column, row2, column2;
        private object value;
        private BaseCellType cellType;
        private Font font;
        private CellHorizontalAlignment horizontalAlignment;
        private int columnSpan = 1;
        private ComplexBorder border;
        private Color backColor = Color.Empty;

        internal Cell(SheetView sheet, int row, int column, int row2, int column2)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            this.row2 = row2;
            this.column2 = column2;
        }

        private bool IsBlock { get { return row2 != row || column2 != column; } }

        /// <summary>The stored cells this cell or block stands for.</summary>
        private IEnumerable<Cell> Targets()
        {
            if (!IsBlock)
            {
                yield return this;
                yield break;
            }
            for (int r = row; r <= row2; r++)
                for (int c = column; c <= column2; c++)
                    yield return sheet.Cells[r, c];
        }

        private Cell First { get { return IsBlock ? sheet.Cells[row, column] : this; } }

        public Row Row { get { return new Row(row); } }
        public Column Column { get { return new Column(column); } }

        public object Value
        {
            get { return First.value; }
            set { foreach (Cell c in Targets()) c.value = value; sheet.Changed(); }
        }

        public string Text
        {
            get
            {
                Cell f = First;
                if (f.cellType != null)
                    return f.cellType.Format(f.value);
                return f.value == null ? "" : Convert.ToString(f.value, CultureInfo.CurrentCulture);
            }
            set
            {
                foreach (Cell c in Targets())
                    c.value = c.cellType != null ? c.cellType.Parse(value) : value;
                sheet.Changed();
            }
        }

        public BaseCellType CellType
        {
            get { return First.cellType; }
            set { foreach (Cell c in Targets()) c.cellType = value; sheet.Changed(); }
        }

        public Font Font
        {
            get { return First.font; }
            set { foreach (Cell c in Targets()) c.font = value; sheet.Changed(); }
        }

        public CellHorizontalAlignment HorizontalAlignment
        {
            get { return First.horizontalAlignment; }
            set { foreach (Cell c in Targets()) c.horizontalAlignment = value; sheet.Changed(); }
        }

        public int ColumnSpan
        {
            get { return First.columnSpan; }
            set { foreach (Cell c in Targets()) c.columnSpan = value; sheet.Changed(); }
        }

        public ComplexBorder Border
        {
            get { return First.border; }
            set { foreach (Cell c in Targets()) c.border = value; sheet.Changed(); }
        }

        public Color BackColor
        {
            get { return First.backColor; }
            set { foreach (Cell c in Targets()) c.backColor = value; sheet.Changed(); }
        }

        /// <summary>Stores text typed by the user: a number where the cell type or the text is one.</summary>
        internal void SetTyped(string text)
        {
            double d;
            if (cellType != null)
                value = cellType.Parse(text);
            else if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                value = d;
            else
                value = string.IsNullOrEmpty(text) ? null : text;
            sheet.Changed();
        }
    }

    /// <summary>Cells of a sheet by row and column.</summary>
    public class Cells
    {
        private readonly SheetView sheet;
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();

        internal Cells(SheetView sheet) { this.sheet = sheet; }

        public Cell this[int row, int column]
        {
            get
            {
                long key = ((long)row << 32) | (uint)column;
                Cell cell;
                if (!cells.TryGetValue(key, out cell))
                {
                    cell = new Cell(sheet, row, column, row, column);
                    cells[key] = cell;
                }
                return cell;
            }
        }

        public Cell this[int row, int column, int row2, int column2]
        {
            get { return new Cell(sheet, row, column, row2, column2); }
        }

        internal Cell Find(int row, int column)
        {
            Cell cell;
            cells.TryGetValue(((long)row << 32) | (uint)column, out cell);
            return cell;
        }

        /// <summary>Drops the cells at or beyond the given row count or column count.</summary>
        internal void Trim(int rowCount, int columnCount)
        {
            List<long> gone = new List<long>();
            foreach (long key in cells.Keys)
                if ((int)(key >> 32) >= rowCount || (int)(uint)key >= columnCount)
                    gone.Add(key);
            foreach (long key in gone)
                cells.Remove(key);
        }
    }

    /// <summary>One sheet: a grid of RowCount by ColumnCount cells.</summary>
    public class SheetView
    {
        private int rowCount;
        private int columnCount;
        private readonly Cells cells;
        /// <summary>
        /// In this stub the active cell position is held in internal fields, so code outside the
        /// assembly cannot read or move it, unlike FarPoint Spread's public ActiveRowIndex,
        /// ActiveColumnIndex and SetActiveCell.
        /// </summary>
        internal int ActiveRowIndex;
        internal int ActiveColumnIndex;
        internal event EventHandler ContentChanged;

        public SheetView()
        {
            cells = new Cells(this);
        }

        /// <summary>
        /// Builds a sheet from its contents as text: one line a row, cells separated by commas;
        /// a cell that reads as a number holds that number.
        /// </summary>
        internal SheetView(string contents) : this()
        {
            if (string.IsNullOrEmpty(contents))
                return;
            string[] lines = contents.Replace("\r", "").TrimEnd('\n').Split('\n');
            rowCount = lines.Length;
            for (int r = 0; r < lines.Length; r++)
            {
                string[] fields = lines[r].Split(',');
                columnCount = Math.Max(columnCount, fields.Length);
                for (int c = 0; c < fields.Length; c++)
                {
                    double d;
                    string f = fields[c].Trim();
                    if (f.Length == 0)
                        continue;
                    if (double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        cells[r, c].Value = d;
                    else
                        cells[r, c].Value = f;
                }
            }
        }

        public Cells Cells { get { return cells; } }

        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = value; cells.Trim(rowCount, columnCount); Changed(); }
        }

        public int ColumnCount
        {
            get { return columnCount; }
            set { columnCount = value; cells.Trim(rowCount, columnCount); Changed(); }
        }

        public Cell ActiveCell
        {
            get { return cells[ActiveRowIndex, ActiveColumnIndex]; }
        }

        internal Cell Find(int row, int column)
        {
            return cells.Find(row, column);
        }

        internal void Changed()
        {
            if (ContentChanged != null)
                ContentChanged(this, EventArgs.Empty);
        }
    }
}
