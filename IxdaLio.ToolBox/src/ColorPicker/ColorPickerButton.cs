/*
 * A button that draws itself as a color swatch. It paints a chip filled with Color inside a
 * 2-pixel margin, then a dark outline. When Selected is set, a gray highlight with a light border
 * surrounds the chip. When the color is Empty or Transparent, a diagonal stroke crosses the chip.
 * The Color and Selected setters repaint only when the value changes, and the two-argument
 * constructor sets up the owner-drawn, double-buffered, non-focusable styles.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxdaLio.ToolBox.ColorPicker
{
    /// <summary>
    /// Color Picker Button class.
    /// </summary>
    [Description("Color Picker Button class.")]
    public class ColorPickerButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// The selected flag for this color picker button
        /// </summary>
        [Description("The selected flag for this color picker button")]
        private bool selected = false;

        /// <summary>
        /// The color for this color picker button
        /// </summary>
        [Description("The color for this color picker button")]
        private System.Drawing.Color color = Color.Black;

        /// <summary>
        /// Leaves Text empty, Color at Black and the control styles at their Button defaults; only
        /// the other constructor sets the painting styles.
        /// </summary>
        public ColorPickerButton()
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ColorPickerButton(System.Drawing.Color color, string text)
        {
            this.Text = text;
            this.color = color;

            // UserPaint and AllPaintingInWmPaint put all drawing in OnPaint with no separate
            // background erase. DoubleBuffer renders off-screen to avoid flicker. ResizeRedraw
            // repaints the whole control on resize, so the inset chip follows the new size.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.TabStop = false;
            // UpdateStyles applies the style changes above to a window handle that may already
            // exist.
            this.UpdateStyles();
        }  // public ColorPickerButton (Color color, string text)

        /// <summary>
        /// Handles the Paint event for this button.
        /// </summary>
        [Description("Handles the Paint event for this button.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            // Clearing to the parent's back color blends the margin around the chip into the
            // container; SystemColors.Control is the fallback while the control has no parent.
            if (this.Parent != null)
            {
                e.Graphics.Clear(this.Parent.BackColor);
            }
            else
            {
                e.Graphics.Clear(SystemColors.Control);
            }

            // A 1-pixel DrawRectangle covers x through x + Width, so the size is reduced by one to
            // keep the right and bottom edges visible. For example, a 32x32 control gives the
            // rectangle 0,0,31,31, whose outline falls on pixels 0 and 31.
            Rectangle clientRect = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top,
                                                    this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);

            // The highlight fills the whole rectangle; the chip drawn next covers its inner part
            // and leaves a 2-pixel gray frame.
            if (this.selected)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(130, 130, 130)))
                {
                    e.Graphics.FillRectangle(brush, clientRect);
                }

                using (Pen pen = new Pen(Color.FromArgb(253, 253, 253), 1))
                {
                    e.Graphics.DrawRectangle(pen, clientRect);
                }
            }

            // Each side moves in by 2, so 0,0,31,31 becomes 2,2,27,27.
            clientRect.Inflate(-2, -2);
            using (SolidBrush brush = new SolidBrush(this.Color))
            {
                e.Graphics.FillRectangle(brush, clientRect);

            }  // using (SolidBrush brush = new SolidBrush (this.Color))

            using (Pen pen = new Pen(Color.FromArgb(100, 100, 100), 1))
            {
                e.Graphics.DrawRectangle(pen, clientRect);
            }

            // Color equality also compares the known-color identity. Only Empty and the named
            // Transparent match here, not an arbitrary zero-alpha color made with FromArgb, and
            // those get a line from bottom-left to top-right.
            if (this.Color == Color.Empty || this.Color == Color.Transparent)
            {
                using (Pen pen = new Pen(Color.FromArgb(100, 100, 100), 2))
                {
                    e.Graphics.DrawLine(pen, clientRect.Left, clientRect.Bottom,
                                        clientRect.Right, clientRect.Top);
                }
                using (StringFormat fmt = new StringFormat())
                {
                    fmt.Alignment = StringAlignment.Center;
                    fmt.LineAlignment = StringAlignment.Center;
                    fmt.FormatFlags = StringFormatFlags.NoWrap;
                }
            }  // if (this.Color == Color.Empty || this.Color == Color.Transparent)

        }  // protected override void OnPaint (PaintEventArgs e)

        /// <summary>
        /// The Color for this color picker button
        /// </summary>
        [Description("The Color for this color picker button")]
        public Color Color
        {
            get
            {
                return this.color;
            }

            set
            {
                // Refresh invalidates and repaints at once, so the chip shows the new color before
                // the setter returns.
                if (value != this.Color)
                {
                    this.color = value;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// The selected flag for this color picker button.
        /// </summary>
        [Description("The selected flag for this color picker button.")]
        public bool Selected
        {
            get
            {
                return this.selected;
            }

            set
            {
                // Invalidate followed by Update forces a synchronous repaint, so the highlight
                // changes immediately.
                if (value != this.Selected)
                {
                    this.selected = value;
                    this.Invalidate();
                    this.Update();
                }
            }

        }  // public bool Selected { get }

    }
}
