/*
 * Draws a flat, owner-painted color swatch button that cannot take focus. OnPaint clears the
 * background, draws a gray fill with a light frame when Selected is set, then fills a rectangle
 * inset by two pixels with Color and outlines it in gray. An empty or transparent Color gets a
 * diagonal stroke. ColorPickerButton1 paints the same way on a fixed light gray background, keeps
 * its own selected flag and writes a text label instead of the stroke. Setting Color or Selected
 * to a new value repaints at once, and equal values are ignored.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.ToolBox.ColorPicker
{
    [Description("Color Picker Button class.")]
    public class ColorPickerButton : Button
    {
        /// <summary>
        /// Read by the base OnPaint. It starts false, so a new button draws without the selection
        /// frame.
        /// </summary>
        [Description("The selected flag for this color picker button")]
        private bool selected;
        [Description("The color for this color picker button")]
        private Color color = Color.Black;
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ColorPickerButton(Color color, string text)
		{
			this.Text = text;

			this.color = color;

			// ResizeRedraw repaints the swatch on every resize. Selectable off and TabStop off
			// keep the button out of focus and the tab order. The three painting styles send all
			// drawing, the background included, through OnPaint into a buffer.
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.TabStop = false;
			UpdateStyles();
		} // ColorPickerButton

        #region Property Code
        [Description("The Color for this color picker button")]
        public System.Drawing.Color Color
        {
            get
            {
                return this.color;
            }// get
            set
            {
                // Refresh invalidates and paints synchronously, so the new swatch shows before the
                // setter returns.
                if (value != this.color)
                {
                    this.color = value;
                    this.Refresh();
                } // if
            } // set
        } // Color

        [Description("The selected flag for this color picker button.")]
        public bool Selected
        {
            get
            {
                return this.selected;
            } // get
            set
            {
                if (value != this.selected)
                {
                    this.selected = value;
                    // Invalidate followed by Update forces the repaint now rather than at the next
                    // idle paint.
                    this.Invalidate();
                    this.Update();
                } // if
            } // set
        } // Selected
        #endregion

        #region Method Code
        [Description("Handles the Paint event for this button.")]
		protected override void OnPaint(PaintEventArgs e)
		{
			// Clearing to the parent's back color blends the area outside the swatch into its
			// surroundings. SystemColors.Control is used until a parent exists.
			if (Parent != null)
				e.Graphics.Clear(Parent.BackColor);
			else
				e.Graphics.Clear(SystemColors.Control);

			Rectangle r = ClientRectangle;
			// One pixel is taken off the width and height because DrawRectangle with a one-pixel
			// pen covers width + 1 pixels. For a 24x24 button, the frame spans 0..23.
			r = new Rectangle(r.Left + 0, ClientRectangle.Top + 0,
				ClientRectangle.Width - 1, ClientRectangle.Height - 1);
			if (selected)
			{
        using (Brush fillBrush = new SolidBrush(Color.FromArgb(130, 130, 130)))
          e.Graphics.FillRectangle(fillBrush, r);
        using (Pen borderPen = new Pen(Color.FromArgb(253, 253, 253), 1))
          e.Graphics.DrawRectangle(borderPen, r);
      } // if
      // Shrinking by 2 on each side leaves a ring of the selection fill around the swatch. The
      // 23x23 rectangle becomes 19x19 at (2,2).
      r.Inflate(-2, -2);
      using (Brush fillBrush2 = new SolidBrush(Color))
        e.Graphics.FillRectangle(fillBrush2, r);
      using (Pen borderPen2 = new Pen(Color.FromArgb(100, 100, 100), 1))
        e.Graphics.DrawRectangle(borderPen2, r);

      // Empty and Transparent have nothing visible to fill, so a diagonal from bottom-left to
      // top-right marks the swatch.
      if (this.Color == Color.Empty || this.Color == Color.Transparent)
      {
        using (Pen redPen = new Pen(Color.FromArgb(100, 100, 100), 2))
        {
          e.Graphics.DrawLine(redPen, r.Left, r.Bottom, r.Right, r.Top);
        } // using

        using (StringFormat strFmt = new StringFormat())
        {
          strFmt.Alignment = StringAlignment.Center;
          strFmt.LineAlignment = StringAlignment.Center;
          strFmt.FormatFlags = StringFormatFlags.NoWrap;

        } // using
      } // if
    } // OnPaint
        #endregion
    } // ColorPickerButton 

    public class ColorPickerButton1 : ColorPickerButton
    {
        /// <summary>
        /// This field is separate from the base field, and the new Selected property and this
        /// OnPaint both use it. Setting Selected through a reference typed as ColorPickerButton
        /// changes the base field instead.
        /// </summary>
        private bool selected;
        public ColorPickerButton1(Color color, string text)
            : base(color, text)
        {
            Text = text;
            // The base constructor has already stored this color, so the setter sees an equal
            // value and does not repaint.
            this.Color = color;

            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.TabStop = false;
            UpdateStyles();
        } // ColorPickerButton1


        [Description("The selected flag for this color picker button.")]
        public new bool Selected
        {
            get
            {
                return this.selected;
            }// get

            set
            {
                if (value != this.selected)
                {
                    this.selected = value;
                    this.Invalidate();
                    this.Update();
                } // if
            } // set
        } // Selected

        [Description("Handles the Paint event for this button.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent != null)
                e.Graphics.Clear(Parent.BackColor);
            else
                e.Graphics.Clear(SystemColors.Control);

            // This fixed gray clear paints over the parent-colored clear above.
            e.Graphics.Clear(Color.FromArgb(240, 240, 240));

            Rectangle r = ClientRectangle;
            r = new Rectangle(r.Left + 0, ClientRectangle.Top + 0,
                ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            if (selected)
            {
                using (Brush fillBrush = new SolidBrush(Color.FromArgb(130, 130, 130)))
                    e.Graphics.FillRectangle(fillBrush, r);
                using (Pen borderPen = new Pen(Color.FromArgb(253, 253, 253), 1))
                    e.Graphics.DrawRectangle(borderPen, r);
            } // if
            r.Inflate(-2, -2);
            using (Brush fillBrush2 = new SolidBrush(Color))
                e.Graphics.FillRectangle(fillBrush2, r);
            using (Pen borderPen2 = new Pen(Color.FromArgb(100, 100, 100), 1))
                e.Graphics.DrawRectangle(borderPen2, r);

            if (this.Color == Color.Empty || this.Color == Color.Transparent)
            {

                using (StringFormat strFmt = new StringFormat())
                {
                    strFmt.Alignment = StringAlignment.Center;
                    strFmt.LineAlignment = StringAlignment.Center;
                    strFmt.FormatFlags = StringFormatFlags.NoWrap;
                    // The label comes from ResourceHelper under the key "Transparent". It is
                    // centered in the inset rectangle by TextRenderer; the StringFormat settings
                    // above do not reach this call.
                    TextRenderer.DrawText(e.Graphics, ResourceHelper.GetString("Transparent"), this.Font, r, Color.Black,
                                          TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

                } // using
            } // if
        } // OnPaint
    }
} // IxdaLio.ToolBox.ColorPicker
