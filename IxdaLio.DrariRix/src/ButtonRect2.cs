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
  public class ButtonRect2 : Button
  {
    /// <summary>
    /// The data member for <see cref="ButtonRect2.Selected"/>.
    /// </summary>
    [Description("The selected flag for this button")]
    private bool selected;

    /// <summary>
    /// The data member for <see cref="ButtonRect2.Hot"/>.
    /// </summary>
    private bool hot;

    /// <summary>
    /// The data member for <see cref="ButtonRect2.Color"/>.
    /// </summary>
    [Description("The color for this button")]
    private Color color = Color.FromArgb(250, 128 , 191, 20);

    /// <summary>
    /// The data member for <see cref="ButtonRect2.Bold"/>.
    /// </summary>
    private bool bold = true;
    /// <summary>
    /// The data member for property <see cref="ButtonRect2.ButtonState"/>.
    /// </summary>
    private eButtonState buttonState= eButtonState.Up;

    /// <summary>
    /// Constructor.
    /// </summary>
    [Description("Constructor.")]
    public ButtonRect2()
    {
      Text = "1";
      color = Color.FromArgb(180, 128, 191, 20);

      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.Selectable, false);
      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      TabStop = false;
      UpdateStyles();
    }
    public ButtonRect2(string text)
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
    public ButtonRect2(Color color, string text)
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
    }
    /// <summary>
    /// Handle the MouseDown event for this control.
    /// </summary>
    /// <param name="e">Information about this event.</param>
    [Description("Handle the MouseDown event for this control.")]
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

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
      if (Parent != null)
        e.Graphics.Clear(Parent.BackColor);
      else
        e.Graphics.Clear(SystemColors.Control);

      Rectangle r = new Rectangle(ClientRectangle.Left,ClientRectangle.Top,ClientRectangle.Width-1,ClientRectangle.Height-1);
      r.Inflate(-2, -2);

      if (Color == Color.Empty || Color == Color.Transparent)
      {
        using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(120, 128, 191, 20), 2f))
          e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
      }


        e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        e.Graphics.TextContrast = 2;

        if (this.Enabled)
        {
          Graphics g = GetGraphics(null, e);
          Image im = SelectedImage(r,g);
        }
        else
        {
          using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
          {
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;
            ControlPaint.DrawStringDisabled(e.Graphics, this.Text, Font, BackColor, r, sf);
          }
        }
      
      
    }
    /// <summary>
    /// Return the graphics for this button.
    /// </summary>
    /// <param name="b">The image.</param>
    /// <param name="pe">Information about this event.</param>
    /// <returns>The graphics for this button.</returns>
    private Graphics GetGraphics(Bitmap b, PaintEventArgs pe)
    {
      Graphics g = null;
      if (b == null) 
        g = pe.Graphics;
      else 
        g = Graphics.FromImage(b);
      return g;
    }
    /// <summary>
    /// Return the image for the selected state of this button.
    /// </summary>
    /// <param name="rect">The size of the button.</param>
    /// <param name="graphics">Graphics for the button.</param>
    /// <returns>The image for the selected state of this button.</returns>
    private Image SelectedImage(Rectangle rect, Graphics graphics)
    {
      // smooth corners
        graphics.SmoothingMode = SmoothingMode.HighQuality;


      if (ButtonState == eButtonState.Up)
      {
        using (SolidBrush brush = new SolidBrush(Color.FromArgb(100, Color)))
          graphics.FillRectangle(brush, rect);
        using (Pen pen = new Pen(Color.FromArgb(250, Color), 1))
          graphics.DrawRectangle(pen, rect);
      }
      else
      {
        if (ButtonState == eButtonState.Selected)
        {
          using (SolidBrush brush = new SolidBrush(Color.FromArgb(200, color)))
            graphics.FillRectangle(brush, rect);
          using (Pen pen = new Pen(Color.FromArgb(120, 120, 120), 3))
            graphics.DrawRectangle(pen, rect);
        }
        else
        {
          if (ButtonState == eButtonState.SelectedAndHot)
          {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(250, 128, 191, 20)))
            { }
            using (Pen pen = new Pen(Color.FromArgb(153, 153, 153), 1))
              graphics.DrawRectangle(pen, rect);
          }

        }
      }


      AddString(graphics, rect);


      return null;
    }
    /// <summary>
    /// Draw a string to the graphics device.
    /// </summary>
    /// <param name="graphics">The graphics device</param>
    /// <param name="rect">The rect for the string.</param>
    private void AddString(Graphics graphics, Rectangle rect)
    {
      using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
      {
        sf.Alignment = StringAlignment.Center;
        sf.LineAlignment = StringAlignment.Center;
        sf.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;
        string[] text = Text.Split(',');
        string mass = Text;
        string massNo = "";
        if (text.Length > 0)
        {
          mass = text[0];
          
        
          using (Brush br = new SolidBrush(Color.FromArgb(10, 10, 10)))
          {
            Font f = null;
            if (Bold)
              f = new Font(Font.FontFamily, Font.Size, System.Drawing.FontStyle.Bold);
            else
              f = new Font(Font.FontFamily, 8.25f, FontStyle.Regular);
            graphics.DrawString(mass, f, br, rect, sf);
          }
        }


        
        if (text.Length > 1)
        {
          massNo = text[1];
          sf.Alignment = StringAlignment.Center;
          sf.LineAlignment = StringAlignment.Far;
          using (Brush br = new SolidBrush(Color.FromArgb(80,80,80)))
          {
            Font f = new Font(Font.FontFamily, Font.Size-2);
            graphics.DrawString(massNo, f, br, rect, sf);
          }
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
        if (value != Color)
        {
          color = value;
          Refresh();
        }
      }
    }
    [Description("The button state for this button.")]
    public eButtonState ButtonState
    {
      get
      {
        return buttonState;
      }
      set
      {
        if (value != buttonState)
        {
          buttonState = value;
          Invalidate();
          Update();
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
  }
}
