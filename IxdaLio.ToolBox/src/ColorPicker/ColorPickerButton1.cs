/*
 * A variant of the swatch button that paints over a fixed light gray background. For an Empty or
 * Transparent color it writes the resource text "Transparent" centered in the chip, instead of
 * drawing a diagonal. It declares its own selected field and Selected property, which hide the
 * base ones, and its OnPaint reads only its own field.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxdaLio.ToolBox.ColorPicker
{
    public class ColorPickerButton1 : ColorPickerButton
    {
        private bool selected;
        /// <summary>
        /// The base constructor has already run with the same arguments, so the Color setter below
        /// finds the value unchanged and skips its Refresh.
        /// </summary>
        public ColorPickerButton1(Color color, string text) : base(color, text)
        {
            this.Text = text;
            this.Color = color;
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.TabStop = false;
            this.UpdateStyles();
        }

        /// <summary>
        /// Handles the Paint event for this button.
        /// </summary>
        [Description("Handles the Paint event for this button.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Parent != null)
            {
                e.Graphics.Clear(this.Parent.BackColor);
            }
            else
            {
                e.Graphics.Clear(SystemColors.Control);
            }
            // This clear paints over the one just above, so the area outside the chip is always
            // RGB 240, 240, 240.
            e.Graphics.Clear(Color.FromArgb(240, 240, 240));

            Rectangle clientRect = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top,
                                                    this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);

            // This reads this class's own field, so only setting Selected through a
            // ColorPickerButton1 reference changes the highlight drawn here.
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

            // The rectangle shrinks by 2 on each side, as in the base class; for a 32x32 control
            // the chip covers 2,2,27,27.
            clientRect.Inflate(-2, -2);
            using (SolidBrush brush = new SolidBrush(this.Color))
            {
                e.Graphics.FillRectangle(brush, clientRect);

            }  // using (SolidBrush brush = new SolidBrush (this.Color))

            using (Pen pen = new Pen(Color.FromArgb(100, 100, 100), 1))
            {
                e.Graphics.DrawRectangle(pen, clientRect);
            }

            // As in the base class, this matches only Empty and the named Transparent. The label
            // is drawn in black with the control's Font, centered in the inset rectangle by
            // TextRenderer's own flags.
            if (this.Color == Color.Empty || this.Color == Color.Transparent)
            {
                using (StringFormat fmt = new StringFormat())
                {
                    fmt.Alignment = StringAlignment.Center;
                    fmt.LineAlignment = StringAlignment.Center;
                    fmt.FormatFlags = StringFormatFlags.NoWrap;
                    TextRenderer.DrawText(e.Graphics, ResourceHelper.GetString("Transparent"), this.Font, clientRect, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }  // if (this.Color == Color.Empty || this.Color == Color.Transparent)

        }  // protected override void OnPaint (PaintEventArgs e)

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
                // Invalidate followed by Update repaints synchronously, so the new highlight state
                // shows before the setter returns.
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
