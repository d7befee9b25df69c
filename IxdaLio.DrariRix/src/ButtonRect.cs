/*
 * Implements a self-drawing Windows Forms button that paints a filled, inset rectangle and splits
 * its Text on commas into up to three labels (a large centred label, a small top-right one and a
 * small bottom-left one). A left mouse press toggles Selected, and mouse enter, move and leave
 * track Hot. OnPaint turns these two flags into a border: a thick grey frame when selected,
 * otherwise a thin lighter frame while hot. The Color, Selected, Hot and Bold setters repaint at
 * once, but only when the value actually changes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
  /// <summary>
  /// Buat sebuah button rectangular yang bisa diselect
  /// </summary>
  [Description("Rectangle Button class for Periodic Table"),DefaultProperty("Text"),ToolboxItem(true),DefaultEvent("Click")]
  public class ButtonRect : Button
  {
    /// <summary>
    /// The data member for <see cref="ButtonRect.Selected"/>.
    /// </summary>
    [Description("The selected flag for this button")]
    private bool selected;

    /// <summary>
    /// The data member for <see cref="ButtonRect.Hot"/>.
    /// </summary>
    private bool hot;

    /// <summary>
    /// The data member for <see cref="ButtonRect.Color"/>.
    /// </summary>
    [Description("The color for this button")]
    private Color color=Color.FromArgb(250,128 , 191, 20);

    /// <summary>
    /// The data member for <see cref="ButtonRect.Bold"/>.
    /// </summary>
    private bool bold=true;
    private eButtonState buttonState= eButtonState.Up;

    /// <summary>
    /// Constructor.
    /// </summary>
    [Description("Constructor.")]
    public ButtonRect()
    {
      // Default label and fill; alpha 180 replaces the 250 given in the field initializer.
      Text = "1";
      color = Color.FromArgb(180, 128, 191, 20);

      // UserPaint with AllPaintingInWmPaint and DoubleBuffer makes OnPaint do all drawing, without
      // a separate background erase, into an off-screen buffer.
      SetStyle(ControlStyles.ResizeRedraw, true);
      // Not selectable and not a tab stop, so the button never takes focus through the keyboard.
      SetStyle(ControlStyles.Selectable, false);
      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      TabStop = false;
      UpdateStyles();
    }
    /// <summary>
    /// Same setup as the default constructor, with a caller-supplied comma-separated label.
    /// </summary>
    public ButtonRect(string text)
    {
      Text = text;
      color = Color.FromArgb(180, 128, 191, 20);

      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.Selectable, false);
      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      TabStop = false;
      UpdateStyles();
    }
    /// <summary>
    /// Takes the colour exactly as given, so Color.Empty or Color.Transparent produces the
    /// crossed-out drawing in OnPaint.
    /// </summary>
    public ButtonRect(Color color, string text)
    {
      Text = text;
      this.color = color;
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.Selectable, false);
      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      TabStop = false;
      UpdateStyles();
    }
    /// <summary>
    /// Handle the KeyDown event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the KeyDown event for this control.")]
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // Return sets selected only while the pointer is hot, and any other key clears it; the field
      // is written directly, so nothing repaints until the next paint.
      if (e.KeyCode == Keys.Return && Hot)
      {
        selected = true;
        return;
      }
      else
      {
        selected = false;
      }
    }
    /// <summary>
    /// Handle the KeyUp event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the KeyUp event for this control.")]
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      // On key release, hot is cleared unless the button is selected.
      if (!selected)
        hot = false;
    }
    /// <summary>
    /// Handle the MouseDown event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the MouseDown event for this control.")]
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // Bitwise test, so the toggle also happens when other buttons are held together with the
      // left one; it goes through the property so the frame redraws.
      if ((e.Button & MouseButtons.Left) == MouseButtons.Left)        
        Selected = !Selected;        
    }
    /// <summary>
    /// Handle the MouseEnter event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the MouseEnter event for this control.")]
    protected override void OnMouseEnter(System.EventArgs e)
    {
      base.OnMouseEnter(e);
      // Writes the field rather than Hot, so the hover frame only appears once something else
      // repaints, such as the next OnMouseMove.
      hot = true;
    }
    /// <summary>
    /// Handle the MouseLeave event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the MouseLeave event for this control.")]
    protected override void OnMouseLeave(System.EventArgs e)
    {
      base.OnMouseLeave(e);
      hot = false;
    }
    /// <summary>
    /// Handle the MouseMove event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the MouseMove event for this control.")]
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // While selected, hover tracking stops and Hot keeps its last value.
      if (!Selected)
      {
        Point pt = new Point(e.X, e.Y);
        pt.Offset(ClientRectangle.Left, ClientRectangle.Top);
        Hot = ClientRectangle.Contains(pt);
      }
    }
    /// <summary>
    /// Handle the MouseUp event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the MouseUp event for this control.")]
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
      { }
    }
    /// <summary>
    /// Handles the Paint event for this button.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handles the Paint event for this button.")]
    protected override void OnPaint(PaintEventArgs e)
    {

      // smooth corners
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
      e.Graphics.TextContrast = 2;

      // Clearing with the parent's background makes the 2-pixel margin around the fill blend into
      // the container.
      if (Parent != null)
        e.Graphics.Clear(Parent.BackColor);
      else
        e.Graphics.Clear(SystemColors.Control);

      // Width and height are reduced by one so a 1-pixel outline stays inside the client area;
      // with a 40x30 client, r becomes (2,2,35,25) after the inset.
      Rectangle r = new Rectangle(ClientRectangle.Left,ClientRectangle.Top,ClientRectangle.Width-1,ClientRectangle.Height-1);
      r.Inflate(-2, -2);
      using (SolidBrush brush = new SolidBrush(Color))
        e.Graphics.FillRectangle(brush, r);

      using (Pen pen = new Pen(Color.FromArgb(100, 100, 100), 1))
        e.Graphics.DrawRectangle(pen, r);

      // An empty or transparent colour is marked with a diagonal line from bottom-left to
      // top-right.
      if (Color == Color.Empty || Color == Color.Transparent)
      {
        using (Pen pen = new Pen(Color.FromArgb(100, 100, 100), 2))
          e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
      }

      r.Inflate(0, 0);

      using (System.Drawing.StringFormat sf = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap))
      {
        sf.Alignment = System.Drawing.StringAlignment.Center;
        sf.LineAlignment = System.Drawing.StringAlignment.Center;
        sf.HotkeyPrefix = ShowKeyboardCues ? System.Drawing.Text.HotkeyPrefix.Show : System.Drawing.Text.HotkeyPrefix.Hide;
        if (this.Enabled)
        {
          // "H,1,+" draws "H" centred, "1" top-right and "+" bottom-left. Split always returns at
          // least one element, so text without commas is drawn whole as the main label.
          string[] text = Text.Split(',');
          string mass = Text;
          string massNo = "";
          if (text.Length >= 1)
          {
            mass = text[0];
            using (Brush br = new SolidBrush(Color.FromArgb(30, 30, 30)))
            {
              Font f = null;
              // Bold uses the control's font size; otherwise a fixed 8.25-point regular font is
              // used.
              if (Bold)
                f = new Font(Font.FontFamily, Font.Size, System.Drawing.FontStyle.Bold);
              else
                f = new Font(Font.FontFamily, 8.25f, FontStyle.Regular);
              e.Graphics.DrawString(mass, f, br, r, sf);
            }
          }
          
          if (text.Length > 1)
          {
            massNo = text[1];
            // Far/Near places the second label in the top-right corner of r.
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Near;
            using (Brush br = new SolidBrush(Color.FromArgb(80, 80, 80)))
            {
              Font f = new Font(Font.FontFamily, 6);
              e.Graphics.DrawString(massNo, f, br, r, sf);
            }
          }

          if (text.Length > 2)
          {
            string charge = text[2];
            // Near/Far places the third label in the bottom-left corner.
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Far;
            using (Brush br = new SolidBrush(Color.FromArgb(80, 80, 80)))
            {
              Font f = new Font(Font.FontFamily, 5.5f);
              e.Graphics.DrawString(charge, f, br, r, sf);
            }
          }
        }
        else
        {
          // A disabled button draws the whole Text, commas included, in the disabled style.
          ControlPaint.DrawStringDisabled(e.Graphics, this.Text, Font, BackColor, r, sf);
        }
      }
      // Restores r to the outer frame, so the state borders surround the fill and its outline.
      r.Inflate(2, 2);
      // Selected takes priority over Hot: a 3-pixel grey frame, otherwise a 1-pixel lighter frame
      // only while hot.
      if (Selected)
      {

        using (SolidBrush brush = new SolidBrush(color))
        { }
        using (Pen pen = new Pen(Color.FromArgb(120, 120, 120), 3))
          e.Graphics.DrawRectangle(pen, r);
      }
      else
      {
        if (Hot)
        {
          using (SolidBrush brush = new SolidBrush(Color.FromArgb(250, 128, 191, 20)))
          { }
          using (Pen pen = new Pen(Color.FromArgb(153, 153, 153), 1))
            e.Graphics.DrawRectangle(pen, r);
        }
      }
    }
    /// <summary>
    /// The Color for this button
    /// </summary>
    [Description("The Color for this button")]
    public System.Drawing.Color Color
    {
      get
      {
        return color;
      }
      set
      {
        // Refresh repaints synchronously, and only when the colour differs.
        if (value != Color)
        {
          color = value;
          Refresh();
        }
      }
    }
    /// <summary>
    /// Gets or sets the selected flag for this button.
    /// </summary>
    [Description("The selected flag for this button.")]
    public bool Selected
    {
      get { return selected; }
      set
      {
        // Invalidate followed by Update forces an immediate repaint; Hot and Bold follow the same
        // pattern.
        if (value != Selected)
        {
          selected = value;
          Invalidate();
          Update();
        }
      }
    }
    public bool Hot
    {
      get { return hot; }
      set
      {
        if (value != hot)
        {
          hot = value;
          Invalidate();
          Update();
        }
      }
    }
    public bool Bold
    {
      get { return bold; }
      set
      {
        if (value != bold)
        {
          bold = value;
          Invalidate();
          Update();
        }
      }
    }
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // ButtonRect
      // 
      this.AutoSize = true;
      this.ResumeLayout(false);

    }
  }
}
