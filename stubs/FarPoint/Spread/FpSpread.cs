// Stand-in for the FarPoint Spread control (not the real library): only the members the callers use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public enum LegacyBehaviors { None }

    public class CellClickEventArgs : EventArgs
    {
        private readonly SheetView view;
        private readonly int row, column;
        private readonly MouseButtons button;

        public CellClickEventArgs(SheetView view, int row, int column, MouseButtons button)
        {
            this.view = view;
            this.row = row;
            this.column = column;
            this.button = button;
        }

        public SheetView View { get { return view; } }
        public int Row { get { return row; } }
        public int Column { get { return column; } }
        public MouseButtons Button { get { return button; } }
    }

    public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);

    /// <summary>Draws the outline round the active cell.</summary>
    public class SolidFocusIndicatorRenderer
    {
        public Color Color;
        public int Thickness;

        public SolidFocusIndicatorRenderer(Color color, int thickness)
        {
            Color = color;
            Thickness = thickness;
        }

        internal void Paint(Graphics g, Rectangle r)
        {
            if (Thickness <= 0 || Color.A == 0)
                return;
            using (Pen pen = new Pen(Color, Thickness))
                g.DrawRectangle(pen, r);
        }
    }

    /// <summary>The sheets of a spread.</summary>
    public class SheetViewCollection
    {
        private readonly List<SheetView> sheets = new List<SheetView>();
        private readonly FpSpread owner;

        internal SheetViewCollection(FpSpread owner) { this.owner = owner; }

        public SheetView this[int index] { get { return sheets[index]; } }
        public int Count { get { return sheets.Count; } }

        public void Add(SheetView sheet)
        {
            sheets.Add(sheet);
            sheet.ContentChanged += owner.SheetChanged;
        }
    }

    /// <summary>
    /// A grid of cells with column letters and row numbers. Clicking a cell makes it active and raises
    /// CellClick; double-clicking or typing edits it, and leaving the editor stores the value and raises EditModeOff.
    /// </summary>
    public class FpSpread : ScrollableControl, ISupportInitialize
    {
        private const int HeaderWidth = 32;
        /// <summary>
        /// In this stub every column has this one width and every row has RowHeight, whereas
        /// FarPoint Spread lets each column and row have its own size.
        /// </summary>
        private const int ColumnWidth = 64;
        private const int RowHeight = 20;
        private readonly SheetViewCollection sheets;
        private TextBox editor;

        public event CellClickEventHandler CellClick;
        public event EventHandler EditModeOff;

        public SolidFocusIndicatorRenderer FocusRenderer = new SolidFocusIndicatorRenderer(Color.Black, 2);

        public FpSpread()
        {
            sheets = new SheetViewCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            AutoScroll = true;
        }

        /// <summary>A spread with one sheet holding the given contents (see SheetView).</summary>
        public FpSpread(LegacyBehaviors legacyBehaviors, object contents) : this()
        {
            sheets.Add(new SheetView(contents as string));
            SheetChanged(this, EventArgs.Empty);
        }

        public SheetViewCollection Sheets { get { return sheets; } }

        /// <summary>
        /// In this stub the active sheet is always the first one and cannot be changed, whereas
        /// FarPoint Spread lets callers set ActiveSheet or ActiveSheetIndex.
        /// </summary>
        public SheetView ActiveSheet { get { return sheets[0]; } }

        public SheetView GetSheet(int index)
        {
            return sheets[index];
        }

        public void BeginInit() { }
        public void EndInit() { }

        internal void SheetChanged(object sender, EventArgs e)
        {
            if (sheets.Count == 0)
                return;
            AutoScrollMinSize = new Size(HeaderWidth + ActiveSheet.ColumnCount * ColumnWidth, RowHeight * (ActiveSheet.RowCount + 1));
            Invalidate();
        }

        private Rectangle CellBounds(int row, int column, int span)
        {
            Point o = AutoScrollPosition;
            return new Rectangle(o.X + HeaderWidth + column * ColumnWidth, o.Y + RowHeight * (row + 1), ColumnWidth * Math.Max(1, span), RowHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (sheets.Count == 0)
                return;
            SheetView sheet = ActiveSheet;
            Graphics g = e.Graphics;
            Point o = AutoScrollPosition;
            using (Pen grid = new Pen(Color.LightGray))
            using (Brush header = new SolidBrush(SystemColors.Control))
            using (Brush text = new SolidBrush(ForeColor))
            {
                StringFormat centre = new StringFormat();
                centre.Alignment = StringAlignment.Center;
                centre.LineAlignment = StringAlignment.Center;
                for (int c = 0; c < sheet.ColumnCount; c++)
                {
                    Rectangle r = new Rectangle(o.X + HeaderWidth + c * ColumnWidth, 0, ColumnWidth, RowHeight);
                    g.FillRectangle(header, r);
                    g.DrawRectangle(grid, r);
                    g.DrawString(ColumnName(c), Font, text, r, centre);
                }
                for (int row = 0; row < sheet.RowCount; row++)
                {
                    Rectangle r = new Rectangle(0, o.Y + RowHeight * (row + 1), HeaderWidth, RowHeight);
                    if (r.Bottom < RowHeight || r.Top > ClientSize.Height)
                        continue;
                    g.FillRectangle(header, r);
                    g.DrawRectangle(grid, r);
                    g.DrawString((row + 1).ToString(), Font, text, r, centre);
                    for (int c = 0; c < sheet.ColumnCount; c++)
                        g.DrawRectangle(grid, CellBounds(row, c, 1));
                    for (int c = 0; c < sheet.ColumnCount; c++)
                    {
                        Cell cell = sheet.Find(row, c);
                        if (cell != null)
                            PaintCell(g, cell, CellBounds(row, c, cell.ColumnSpan));
                    }
                }
                if (Focused && sheet.RowCount > 0 && sheet.ColumnCount > 0 && FocusRenderer != null)
                    FocusRenderer.Paint(g, CellBounds(sheet.ActiveRowIndex, sheet.ActiveColumnIndex, 1));
            }
        }

        private void PaintCell(Graphics g, Cell cell, Rectangle r)
        {
            if (!cell.BackColor.IsEmpty)
                using (Brush b = new SolidBrush(cell.BackColor))
                    g.FillRectangle(b, r);
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            if (cell.HorizontalAlignment == CellHorizontalAlignment.Center)
                format.Alignment = StringAlignment.Center;
            else if (cell.HorizontalAlignment == CellHorizontalAlignment.Right
                || (cell.HorizontalAlignment == CellHorizontalAlignment.General && cell.Value is double))
                format.Alignment = StringAlignment.Far;
            using (Brush text = new SolidBrush(ForeColor))
                g.DrawString(cell.Text, cell.Font ?? Font, text, r, format);
            if (cell.Border != null)
                cell.Border.Draw(g, r);
        }

        private static string ColumnName(int column)
        {
            string name = "";
            for (int c = column + 1; c > 0; c = (c - 1) / 26)
                name = (char)('A' + (c - 1) % 26) + name;
            return name;
        }

        private bool HitTest(Point p, out int row, out int column)
        {
            Point o = AutoScrollPosition;
            row = (p.Y - o.Y) / RowHeight - 1;
            column = (p.X - o.X - HeaderWidth) / ColumnWidth;
            return p.X - o.X >= HeaderWidth && p.Y >= RowHeight && row >= 0 && row < ActiveSheet.RowCount
                && column >= 0 && column < ActiveSheet.ColumnCount;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int row, column;
            if (sheets.Count == 0 || !HitTest(e.Location, out row, out column))
                return;
            StopEditing();
            ActiveSheet.ActiveRowIndex = row;
            ActiveSheet.ActiveColumnIndex = column;
            Invalidate();
            if (CellClick != null)
                CellClick(this, new CellClickEventArgs(ActiveSheet, row, column, e.Button));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int row, column;
            if (sheets.Count > 0 && HitTest(e.Location, out row, out column))
                StartEditing(null);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!char.IsControl(e.KeyChar) && sheets.Count > 0 && ActiveSheet.RowCount > 0)
            {
                StartEditing(e.KeyChar.ToString());
                e.Handled = true;
            }
        }

        private void StartEditing(string typed)
        {
            if (editor != null || !Enabled)
                return;
            SheetView sheet = ActiveSheet;
            editor = new TextBox();
            editor.BorderStyle = BorderStyle.None;
            editor.Bounds = CellBounds(sheet.ActiveRowIndex, sheet.ActiveColumnIndex, 1);
            editor.Text = typed ?? sheet.ActiveCell.Text;
            editor.KeyDown += delegate(object s, KeyEventArgs k) { if (k.KeyCode == Keys.Enter) StopEditing(); };
            editor.Leave += delegate { StopEditing(); };
            Controls.Add(editor);
            editor.Focus();
            editor.SelectionStart = editor.Text.Length;
        }

        private void StopEditing()
        {
            if (editor == null)
                return;
            TextBox box = editor;
            editor = null;
            ActiveSheet.ActiveCell.SetTyped(box.Text);
            Controls.Remove(box);
            box.Dispose();
            if (EditModeOff != null)
                EditModeOff(this, EventArgs.Empty);
        }
    }
}
