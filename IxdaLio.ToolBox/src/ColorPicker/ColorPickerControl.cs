/*
 * Drop-down palette that lets the user pick a color from forty fixed swatches, a transparent chip,
 * the standard color dialog and, optionally, an alpha editor, then reports the choice through
 * SelectedColorChanged. The constructor lays out the buttons in a grid and wires every chip to one
 * click handler. All three click handlers set the new color through the SelectedColor setter. That
 * setter splits the value into an RGB part and a separate alpha, re-marks the matching swatch and
 * raises the event. Picking or cancelling removes the control from its parent unless EditorMode is
 * on, and SelectedColorChangedEventArgs carries the color passed with that event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.ToolBox;
using IxdaLio.ToolboxCore;

namespace IxdaLio.ToolBox.ColorPicker
{

	/// <summary>
	/// Inherits PreventAutoDismiss from DropDownPad and overrides its DoCancelPad; the fields
	/// selectedColor and colorAlpha together form the current value, which is read back through
	/// SelectedColor.
	/// </summary>
	[Description("Color Picker Control class")]
	public class ColorPickerControl : IxdaLio.ToolboxCore.DropDownPad
    {
        #region Declarations

        /// <summary>
        /// Owns the tool tip, so Dispose releases it; it is set to null once disposed, so a second
        /// Dispose skips it.
        /// </summary>
        [Description("Required designer variable")]
        private IContainer components;

        /// <summary>
        /// Shared by every instance, so custom colors chosen in one picker's dialog are offered
        /// again in the next one; it stays null until a dialog first closes with OK.
        /// </summary>
        [Description("Static copy of the last custom colors for the custom color dialog.")]
        static int[] lastCustomColors;

        /// <summary>
        /// Alpha kept apart from selectedColor and reapplied by the SelectedColor getter; 0 marks
        /// the transparent state, in which a new chip or dialog color is taken with its own alpha
        /// instead of this one.
        /// </summary>
        [Description("The selected color alpha for this control.")]
        byte colorAlpha = 255;

        /// <summary>
        /// Starts as black, so with alpha 255 the black chip is marked selected after construction;
        /// holds Color.Transparent whenever a value with alpha 0 has been set.
        /// </summary>
        [Description("The selected color for this control")]
        Color selectedColor = Color.Black;

        [Description("The tool tip control for this control")]
        ToolTip toolTips;
        
        /// <summary>
        /// Null unless the constructor got includeAlpha true, which is why the setter checks it
        /// before toggling Enabled.
        /// </summary>
        [Description("The optional alpha button for this control.")]
        Button alphaButton;
        #endregion
 
        #region Constructor

        /// <summary>
        /// Lays out a 3-pixel margin and a grid of 27 by 24 chips: rows start at y 3, 27, 51, 75
        /// and 99, and the transparent, alpha and custom buttons share the row at y 123.
        /// InitializeComponent must run first because every chip registers its tool tip on
        /// toolTips.
        /// </summary>
        [Description("Constructor")]
        public ColorPickerControl(bool includeAlpha)
        {
            InitializeComponent();
            
            #region Row 1
            // One array is reused for all five rows: AddRange stores the eight button references,
            // and the next row assigns fresh buttons into the slots, so earlier rows stay on the
            // control.
            ColorPickerButton[] swatch = new ColorPickerButton[] {
                new ColorPickerButton(Color.FromArgb(0,   0,   0),    ResourceHelper.GetString("Black")),
                new ColorPickerButton(Color.FromArgb(153, 51,  0),    ResourceHelper.GetString("Brown")),
                new ColorPickerButton(Color.FromArgb(51,  51,  0),    ResourceHelper.GetString("OliveGreen")),
                new ColorPickerButton(Color.FromArgb(0,   51,  0),    ResourceHelper.GetString("DarkGreen")),
                new ColorPickerButton(Color.FromArgb(0,   51,  102),  ResourceHelper.GetString("DarkTeal")),
                new ColorPickerButton(Color.FromArgb(0,   0,   128),  ResourceHelper.GetString("DarkBlue")),
                new ColorPickerButton(Color.FromArgb(51,  51,  153),  ResourceHelper.GetString("Indigo")),
                new ColorPickerButton(Color.FromArgb(51,  51,  51),   ResourceHelper.GetString("Gray80"))
            };
            
            // Position and add the color swatches
            int i, x = 3, y = 3, width = 27, height = 24, left = x, top = y;
            // Each chip sits one width to the right of the previous one, so a row spans x 3 to
            // 219.
            for (i = 0; i < 8; i++)
            {
                swatch[i].Location = new Point(left, top);
                swatch[i].Size = new Size(width, height);
                swatch[i].Click += new EventHandler(button_Click);  
                toolTips.SetToolTip(swatch[i], swatch[i].Text);
                left += width;
            }
            this.Controls.AddRange(swatch);
            #endregion
            
            #region Row 2
            swatch[0] = new ColorPickerButton(Color.FromArgb(128, 0,   0),    ResourceHelper.GetString("DarkRed"));
            swatch[1] = new ColorPickerButton(Color.FromArgb(255, 102, 0),    ResourceHelper.GetString("Orange"));
            swatch[2] = new ColorPickerButton(Color.FromArgb(200, 200, 0),    ResourceHelper.GetString("DarkYellow"));
            swatch[3] = new ColorPickerButton(Color.FromArgb(0,   128, 0),    ResourceHelper.GetString("Green"));
            swatch[4] = new ColorPickerButton(Color.FromArgb(0,   128, 128),  ResourceHelper.GetString("Teal"));
            swatch[5] = new ColorPickerButton(Color.FromArgb(0,   0,   255),  ResourceHelper.GetString("Blue"));
            swatch[6] = new ColorPickerButton(Color.FromArgb(102, 102, 153),  ResourceHelper.GetString("BlueGray"));
            swatch[7] = new ColorPickerButton(Color.FromArgb(128, 128, 128),  ResourceHelper.GetString("Gray50"));
            
            // Back to the left margin and one chip height lower, so this row starts at y 27.
            left = x;
            top += height;
            for (i = 0; i < 8; i++)
            {
                swatch[i].Location = new Point(left, top);
                swatch[i].Size = new Size(width, height);
                swatch[i].Click += new EventHandler(button_Click);  
                toolTips.SetToolTip(swatch[i], swatch[i].Text);
                left += width;
            }
            this.Controls.AddRange(swatch);
            #endregion
            
            #region Row 3
            swatch[0] = new ColorPickerButton(Color.FromArgb(255, 0,   0),   ResourceHelper.GetString("Red"));
            swatch[1] = new ColorPickerButton(Color.FromArgb(255, 153, 0),   ResourceHelper.GetString("LightOrange"));
            swatch[2] = new ColorPickerButton(Color.FromArgb(153, 204, 0),   ResourceHelper.GetString("Lime"));
            swatch[3] = new ColorPickerButton(Color.FromArgb(51,  153, 102), ResourceHelper.GetString("SeaGreen"));
            swatch[4] = new ColorPickerButton(Color.FromArgb(51,  204, 204), ResourceHelper.GetString("Aqua"));
            swatch[5] = new ColorPickerButton(Color.FromArgb(51,  102, 255), ResourceHelper.GetString("LightBlue"));
            swatch[6] = new ColorPickerButton(Color.FromArgb(128, 0,   128), ResourceHelper.GetString("Violet"));
            swatch[7] = new ColorPickerButton(Color.FromArgb(153, 153, 153), ResourceHelper.GetString("Gray40"));
            
            left = x;
            top += height;
            for (i = 0; i < 8; i++)
            {
                swatch[i].Location = new Point(left, top);
                swatch[i].Size = new Size(width, height);
                swatch[i].Click += new EventHandler(button_Click);  
                toolTips.SetToolTip(swatch[i], swatch[i].Text);
                left += width;
            }
            this.Controls.AddRange(swatch);
            #endregion
            
            #region Row 4
            swatch[0] = new ColorPickerButton(Color.FromArgb(255, 0,   255), ResourceHelper.GetString("Pink"));
            swatch[1] = new ColorPickerButton(Color.FromArgb(255, 204, 0),   ResourceHelper.GetString("Gold"));
            swatch[2] = new ColorPickerButton(Color.FromArgb(255, 255, 0),   ResourceHelper.GetString("Yellow"));
            swatch[3] = new ColorPickerButton(Color.FromArgb(0,   255, 0),   ResourceHelper.GetString("BrightGreen"));
            swatch[4] = new ColorPickerButton(Color.FromArgb(0,   255, 255), ResourceHelper.GetString("Turquoise"));
            swatch[5] = new ColorPickerButton(Color.FromArgb(0,   204, 255), ResourceHelper.GetString("SkyBlue"));
            swatch[6] = new ColorPickerButton(Color.FromArgb(153, 51,  102), ResourceHelper.GetString("Plum"));
            swatch[7] = new ColorPickerButton(Color.FromArgb(192, 192, 192), ResourceHelper.GetString("Gray25"));
            
            left = x;
            top += height;
            for (i = 0; i < 8; i++)
            {
                swatch[i].Location = new Point(left, top);
                swatch[i].Size = new Size(width, height);
                swatch[i].Click += new EventHandler(button_Click);  
                toolTips.SetToolTip(swatch[i], swatch[i].Text);
                left += width;
            }
            this.Controls.AddRange(swatch);
            #endregion
            
            #region Row 5
            swatch[0] = new ColorPickerButton(Color.FromArgb(255, 153, 204), ResourceHelper.GetString("Rose"));
            swatch[1] = new ColorPickerButton(Color.FromArgb(255, 204, 153), ResourceHelper.GetString("Tan"));
            swatch[2] = new ColorPickerButton(Color.FromArgb(255, 255, 153), ResourceHelper.GetString("LightYellow"));
            swatch[3] = new ColorPickerButton(Color.FromArgb(204, 255, 204), ResourceHelper.GetString("LightGreen"));
            swatch[4] = new ColorPickerButton(Color.FromArgb(204, 255, 255), ResourceHelper.GetString("LightTurquoise"));
            swatch[5] = new ColorPickerButton(Color.FromArgb(153, 204, 255), ResourceHelper.GetString("PaleBlue"));
            swatch[6] = new ColorPickerButton(Color.FromArgb(204, 153, 255), ResourceHelper.GetString("Lavender"));
            swatch[7] = new ColorPickerButton(Color.FromArgb(255, 255, 255), ResourceHelper.GetString("White"));
            
            left = x;
            top += height;
            for (i = 0; i < 8; i++)
            {
                swatch[i].Location = new Point(left, top);
                swatch[i].Size = new Size(width, height);
                swatch[i].Click += new EventHandler(button_Click);  
                toolTips.SetToolTip(swatch[i], swatch[i].Text);
                left += width;
            }
            this.Controls.AddRange(swatch);
            #endregion
            
            #region Row 6

            // Transparent Choice
            top += height;
            // A chip whose color has alpha 0, so its clicks go through the transparent branches of
            // button_Click and always end as Color.Transparent.
            ColorPickerButton transparentButton = new ColorPickerButton(Color.Transparent, ResourceHelper.GetString("Transparent"));
            transparentButton.Location = new Point(x, top);
            transparentButton.Size = new Size(width, height);
            transparentButton.Click += new EventHandler(button_Click);
            toolTips.SetToolTip(transparentButton, ResourceHelper.GetString("Transparent"));
            this.Controls.Add(transparentButton);
            
            // Select the previously selected color
            foreach (System.Windows.Forms.Control c in this.Controls)
            {
                // Compares by ToArgb, so a chip matches by its ARGB value regardless of name; at
                // this point SelectedColor is opaque black, so only the black chip is marked.
                ColorPickerButton canBeChoosen = c as ColorPickerButton;
                if (null != canBeChoosen)
                    canBeChoosen.Selected = (canBeChoosen.Color.ToArgb() == this.SelectedColor.ToArgb());
            }

            // Without alpha, the slot from x 30 to 111 stays empty, since the custom button keeps
            // its position either way.
            if (includeAlpha)
            {
                // Alpha Choice
                int buttonY = top;
                alphaButton = new System.Windows.Forms.Button();
                alphaButton.Text = ResourceHelper.GetString("Alpha");
                alphaButton.Location = new Point(x + width, buttonY);
                alphaButton.Size = new Size(width * 3, height);
                alphaButton.BackColor = SystemColors.Control;
                alphaButton.Click += new EventHandler(alphaButton_Click);
                toolTips.SetToolTip(alphaButton, ResourceHelper.GetString("EditAlpha"));
                this.Controls.Add(alphaButton);
            }

            // Custom Choice
            int customBtnY = top;
            Button customButton = new System.Windows.Forms.Button();
            customButton.Text = ResourceHelper.GetString("CustomColor");
            // x plus four widths gives 111, just right of the alpha button's 81-pixel span; at 108
            // pixels wide it ends at 219, the grid's right edge.
            customButton.Location = new Point(x + width + (3 * width), customBtnY);
            customButton.Size = new Size(width * 4, height);
            customButton.BackColor = SystemColors.Control;
            customButton.Click += new EventHandler(customButton_Click);
            toolTips.SetToolTip(customButton, ResourceHelper.GetString("ChooseCustom"));
            this.Controls.Add(customButton);
            
            // Width 8 * 27 + 2 * 3 = 222 and height 123 + 25 = 148, replacing the placeholder size
            // set in InitializeComponent.
            this.Size = new Size(width * 8 + x * 2, customBtnY + 25 );

            // Opaque skips background erasing, so OnPaint must clear the whole surface itself;
            // double buffering with all painting in WM_PAINT avoids flicker.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.UpdateStyles();
            #endregion
        }
        #endregion

        #region Properties

        /// <summary>
        /// The getter returns the stored RGB combined with colorAlpha, except that Color.Empty and
        /// Color.Transparent come back unchanged; for example, stored red with colorAlpha 128 reads
        /// as ARGB (128, 255, 0, 0).
        /// </summary>
        [Description("The selected Color for this control picker control.")]
        public System.Drawing.Color SelectedColor
        {
            get
            {
                if ((this.selectedColor == Color.Empty) || (this.selectedColor == Color.Transparent))
                {
                    return selectedColor;
                }
                
                return Color.FromArgb((int)this.colorAlpha, this.selectedColor);                
            }
            set
            {
                // When the value equals the current getter result, nothing happens, including the
                // event.
                if(value != SelectedColor)
                {
                
                    //set the color
                    this.selectedColor = (value.A != 0 ? Color.FromArgb((int)value.A, value) : Color.Transparent);
                    this.colorAlpha = value.A;
                    // Alpha editing is turned off while the color is transparent, so the alpha
                    // editor can't be opened by clicking in that state.
                    if (this.alphaButton != null)
                        this.alphaButton.Enabled = selectedColor != Color.Transparent;
                    
                    // Clear the old selection and select the new one
                    foreach (System.Windows.Forms.Control c in this.Controls)
                    {
                        ColorPickerButton canBeChoosen = c as ColorPickerButton;
                        if (canBeChoosen != null)
                            canBeChoosen.Selected = (canBeChoosen.Color.ToArgb() == this.SelectedColor.ToArgb());
                    }
                    
					// Passes the getter result, so handlers see the alpha-applied color; outside
					// editor mode this also removes the control from its parent.
					this.RaiseSelectedColorChangedEvent(SelectedColor);
                }
            }
        }

        /// <summary>
        /// Stored entirely in the base PreventAutoDismiss; when true, it also suppresses Cancelled,
        /// the self-removal from the parent and the border drawn in OnPaint.
        /// </summary>
        [Description("The editor mode flag for the color picker.")]
        public bool EditorMode
        {
            get { return PreventAutoDismiss; }
            set
            {
                if (value != EditorMode)
                {
                    PreventAutoDismiss = value;
                }
            }
        }

		#endregion

       #region Cancelled Event

		[Description("Cancelled, raised when the selected color changes.")]
		public event EventHandler Cancelled;

		[Description("Allow internal handling of the Cancelled event")]
		protected virtual void OnCancelled(EventArgs e)
		{
            // In EditorMode the Cancelled event is swallowed, while SelectedColorChanged is still
            // raised.
            if (EditorMode != true && Cancelled != null)
            {
                this.Cancelled(this, e);
            }
		}
		#endregion

		#region SelectedColorChanged Event

		[Description("SelectedColorChanged, raised when the selected color changes.")]
		public event SelectedColorChangedEventHandler SelectedColorChanged;

		[Description("Allow internal handling of the SelectedColorChanged event")]
		protected virtual void OnSelectedColorChanged(SelectedColorChangedEventArgs e)
		{
			if (SelectedColorChanged != null)
			{
				this.SelectedColorChanged(this, e);
			}
		}

		#endregion

        #region Protected Methods

        /// <summary>
        /// components owns toolTips, so disposing it releases the tool tip; the finally block makes
        /// base.Dispose run even if that throws.
        /// </summary>
        [Description("Cleans up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if( disposing && components != null)
				{
					components.Dispose();
                    components = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}


        /// <summary>
        /// Routes the pad's cancel into the same path as a cancelled dialog: Cancelled is raised,
        /// then the control may remove itself.
        /// </summary>
        [Description("Executes the cancel for the pad.")]
		protected override void DoCancelPad()
		{
            // Raise the cancelled event
			this.RaiseCancelledEvent();
		}


        [Description("Raise the Cancelled event")]
		protected void RaiseCancelledEvent()
		{
			OnCancelled(EventArgs.Empty);

            // Removes the control only when it is not in editor mode, it has been created and its
            // parent still lists it, so a repeat call or an unparented control does nothing.
            if (!EditorMode && this.Created && ((null != this.Parent) && this.Parent.Controls.Contains(this)))
            {
                this.Parent.Controls.Remove(this);
            }
		}


        [Description("Raise the SelectedColorChanged event")]
		protected void RaiseSelectedColorChangedEvent(Color selectedColor)
		{
			SelectedColorChangedEventArgs e = new SelectedColorChangedEventArgs(selectedColor);
			OnSelectedColorChanged(e);
            
            // Same self-removal as on cancel, so a pick closes the drop-down; SelectedColorChanged
            // handlers run before the removal.
            if (!EditorMode && this.Created && ((null != this.Parent) && this.Parent.Controls.Contains(this)))
            {
                this.Parent.Controls.Remove(this);
            }
		}


        [Description("Handle the Paint event for the control.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);

            if (!EditorMode)
            {
	            Rectangle rect = this.ClientRectangle;
	            // DrawRectangle covers width + 1 by height + 1 pixels, so shrinking by one keeps
	            // the right and bottom edges inside the client area.
	            rect.Width -= 1;
	            rect.Height -= 1;
	            e.Graphics.DrawRectangle(SystemPens.WindowFrame, rect);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates components before toolTips, so the tool tip is owned and disposed with it; the
        /// 260 by 200 size is overwritten at the end of the constructor.
        /// </summary>
        [Description("Required method for Designer support")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTips = new ToolTip(this.components);
			this.Name = "ColorPickerControl";
			this.Size = new System.Drawing.Size(260, 200);
		}
        #endregion

        #region Event Handlers

        /// <summary>
        /// Keeps the current alpha when applying a chip: at colorAlpha 128, a blue chip gives (128,
        /// 0, 0, 255). In the transparent state (colorAlpha 0), the chip's color is taken as it is,
        /// so blue becomes opaque.
        /// </summary>
        [Description("Handle the Button Click event for all the color chips")]
        private void button_Click(object sender, System.EventArgs e)
        {
            if (sender is ColorPickerButton)
            {
                if (this.colorAlpha == 0)
                {
                    this.SelectedColor = (sender as ColorPickerButton).Color;
                }
                else
                {
                    // A transparent chip yields Color.Transparent here rather than a translucent
                    // color.
                    if ((sender as ColorPickerButton).Color.A == 0)
                    {
                        this.SelectedColor = Color.Transparent;
                    }
                    else
                    {
                        this.SelectedColor = Color.FromArgb((int)this.colorAlpha, (sender as ColorPickerButton).Color);
                    }
                }
            }
        }
        
        /// <summary>
        /// Opens the standard color dialog seeded with the current color and the shared custom
        /// colors; OK applies the same alpha rules as the chips, and any other result raises
        /// Cancelled.
        /// </summary>
        [Description("Handle the Button Click event for the custom color button")]
        void customButton_Click(object sender, System.EventArgs e)
        {
            ColorDialog c = new ColorDialog();             
            c.Color = SelectedColor;
            c.FullOpen = true;
            if (lastCustomColors != null)
                c.CustomColors = lastCustomColors;
            
            if (c.ShowDialog() == DialogResult.OK)
            {
                // Saved only on OK, so custom colors edited in a cancelled dialog are not kept.
                lastCustomColors = c.CustomColors;
                if (this.colorAlpha == 0)
                {
                    this.SelectedColor = c.Color;
                }
                else
                {
                    if (c.Color.A == 0)
                    {
                        this.SelectedColor = Color.Transparent;
                    }
                    else
                    {
                        this.SelectedColor = Color.FromArgb((int)this.colorAlpha, c.Color);
                    }
                }
            }
            else
            {
                this.RaiseCancelledEvent();
            }
        }
        
        [Description("Handle the Button Click event for the alpha button")]
        void alphaButton_Click(object sender, System.EventArgs e)
        {
            // FromArgb with the color's own alpha yields the same ARGB value, so the editor starts
            // from the stored color, whose alpha the setter keeps equal to colorAlpha.
            AlphaEditor cdlg = new AlphaEditor(Color.FromArgb((int)this.selectedColor.A, this.selectedColor));

            if (cdlg.ShowDialog() == DialogResult.OK)
            {
                // The new alpha replaces the old one through the setter; an alpha of 0 turns the
                // value into Color.Transparent and disables this button.
                this.SelectedColor = Color.FromArgb((int)cdlg.Alpha, this.selectedColor);
            }
            else
            {
                this.RaiseCancelledEvent();
            }
        }
        #endregion
    }

    #region Selected Color Changed Arguments class

    /// <summary>
    /// Carries the color passed to RaiseSelectedColorChangedEvent, which is the alpha-applied
    /// SelectedColor.
    /// </summary>
    [Description("The SelectedColorChanged event arguments.")]
    public class SelectedColorChangedEventArgs : EventArgs
    {
		#region Declarations
		[Description("The selected color for the event.")]
		private Color selectedColor;
		#endregion

		#region Constructors
		[Description("Constructor.")]
		public SelectedColorChangedEventArgs(Color selectedColor)
		{
			this.selectedColor = selectedColor;
		}
		#endregion

		#region Properties
		[Description("The selected Color for the event.")]
		public System.Drawing.Color SelectedColor
		{
			get
			{
				return selectedColor;
			}
		}
        #endregion
    }
    #endregion
}
