/*
 * Provides a drop-down pad with a grid of color chips, an optional alpha button and a custom-color
 * button. The caller reads the choice from SelectedColorChanged or Cancelled. Chip clicks, the
 * alpha dialog and the color dialog all set SelectedColor. That setter stores the RGB part and the
 * alpha separately, updates which chip is highlighted and raises the event. After raising either
 * event, the control removes itself from its parent unless EditorMode is on. Two comparers order
 * colors: one by alpha, hue, saturation and brightness, the other by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.ToolboxCore;

namespace IxdaLio.ToolBox.ColorPicker
{
    /// <summary>
    /// The SelectedColorChanged event arguments.
    /// </summary>
    [Description("The SelectedColorChanged event arguments.")]
    public class SelectedColorChangedEventArgs : EventArgs
	{
		#region Fields
		[Description("The selected color for the event.")]
		private Color selectedColor;		
		#endregion Fields

		#region Properties
		/// <summary>
		/// The selected Color for the event.
		/// </summary>
		[Description("The selected Color for the event.")]
		public Color SelectedColor { get { return (this.selectedColor); } }
		#endregion Properties

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public SelectedColorChangedEventArgs(Color selectedColor)
		{
			this.selectedColor = selectedColor;
		}		
		#endregion Constructor
	}

    /// <summary>
    /// Color Picker Control class
    /// </summary>
    [Description("Color Picker Control class")]
	public class ColorPickerControl : DropDownPad
	{
		#region Fields
		/// <summary>
		/// Stays null when the constructor gets includeAlpha false, so the SelectedColor setter
		/// checks for null before touching it.
		/// </summary>
		[Description("The optional alpha button for this control.")]
		private Button alphaButton;

		[Description("Required designer variable")]
		private IContainer components = null;

		/// <summary>
		/// Static, so every instance shares it. It stays null until the first OK from the custom
		/// color dialog, and the dialog's own custom colors are then left untouched.
		/// </summary>
		[Description("Static copy of the last custom colors for the custom color dialog.")]
		private static int[] lastCustomColors;
		/// <summary>
		/// Alpha is kept apart from selectedColor, and the getter recombines the two. Zero means
		/// the transparent state, which changes how chip clicks and dialog results are applied.
		/// </summary>
		[Description("The selected color alpha for this control.")]
		private Byte colorAlpha = 255;
		[Description("The selected color for this control")]
		private Color selectedColor = Color.Black;
		[Description("The tool tip control for this control")]
		private System.Windows.Forms.ToolTip toolTips;
		#endregion Fields

		#region Events
		/// <summary>
		/// SelectedColorChanged, raised when the selected color changes.
		/// </summary>
		[Description("SelectedColorChanged, raised when the selected color changes.")]
		public event SelectedColorChangedEventHandler SelectedColorChanged;
		/// <summary>
		/// Cancelled, raised when the color selection is cancelled.
		/// </summary>
		[Description("Cancelled, raised when the selected color changes.")]
		public event EventHandler Cancelled;
		#endregion Events

		#region Properties
		/// <summary>
		/// The editor mode flag for the color picker.
		/// </summary>
		[Description("The editor mode flag for the color picker.")]
		public bool EditorMode
		{
			// Maps straight onto the base PreventAutoDismiss. When true, the control never removes
			// itself after an event, Cancelled is not raised, and no border is drawn.
			get { return (this.PreventAutoDismiss); }
			set
			{
				if(value != this.EditorMode)
				{
					this.PreventAutoDismiss = value;
				}
			}
		}

		/// <summary>
		/// The selected Color for this control picker control.
		/// </summary>
		[Description("The selected Color for this control picker control.")]
		public Color SelectedColor	
		{ 
			get 
			{
				// Empty and Transparent are returned unchanged so that no alpha is applied to
				// them. Otherwise, with colorAlpha 128 and selectedColor red, the result is ARGB
				// (128,255,0,0).
				if ((selectedColor == Color.Empty) || (selectedColor == Color.Transparent))
				{
					return (selectedColor);
				}
				else
				{
					return (Color.FromArgb(colorAlpha, selectedColor));
				}
			}
			set
			{
				// Compares with the composed getter value using Color's operator, which also tells
				// named from unnamed colors. A named color with the same ARGB as the current one
				// can therefore still get past this check.
				if(value != this.SelectedColor)
				{
					// Any fully transparent value collapses to Color.Transparent, so the getter's
					// pass-through branch and the transparent chip both match it.
					if(value.A != 0)
					{
						selectedColor = Color.FromArgb(value.A, value);
					}
					else
					{
						selectedColor = Color.Transparent;
					}
					// Set in both branches. An alpha of 0 then makes later chip clicks and dialog
					// results use the picked color unchanged.
					colorAlpha = value.A;

					if (this.alphaButton != null)
					{
						// Editing alpha makes no sense for a transparent selection, so the button
						// is disabled for it.
						this.alphaButton.Enabled = (selectedColor != Color.Transparent);
					}

					foreach (object obj in this.Controls)
					{
						ColorPickerButton cpb = obj as ColorPickerButton;
						if (cpb != null)
						{
							// ToArgb ignores the named/unnamed difference but includes alpha. All
							// chips except the transparent one are opaque, so with colorAlpha 128
							// none of those chips is highlighted.
							cpb.Selected = (cpb.Color.ToArgb() == this.SelectedColor.ToArgb());
						}
					}

					// Listeners run first. Afterwards the control may remove itself from its
					// parent.
					this.RaiseSelectedColorChangedEvent(this.SelectedColor);
				}
			}
		}
		#endregion Properties

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		[Description("Constructor")]
		public ColorPickerControl(bool includeAlpha)
		{
			// Must run first because it creates toolTips, which every button below is registered
			// with.
			InitializeComponent();

			ColorPickerButton[] colorButtons = new ColorPickerButton[8]
			{
				new ColorPickerButton(Color.FromArgb(0, 0, 0), ResourceHelper.GetString("Black")),
				new ColorPickerButton(Color.FromArgb(153, 51, 0), ResourceHelper.GetString("Brown")),
				new ColorPickerButton(Color.FromArgb(51, 51, 0), ResourceHelper.GetString("OliveGreen")),
				new ColorPickerButton(Color.FromArgb(0, 51, 0), ResourceHelper.GetString("DarkGreen")),
				new ColorPickerButton(Color.FromArgb(0, 51, 102), ResourceHelper.GetString("DarkTeal")),
				new ColorPickerButton(Color.FromArgb(0, 0, 128), ResourceHelper.GetString("DarkBlue")),
				new ColorPickerButton(Color.FromArgb(51, 51, 153), ResourceHelper.GetString("Indigo")),
				new ColorPickerButton(Color.FromArgb(51, 51, 51), ResourceHelper.GetString("Gray80"))
			};
			// sx is the left margin, sy is the chip width and horizontal step, and by is the chip
			// height and row step. Column i sits at x = 3 + 27*i, and row r at y = 3 + 24*r.
			int sx = 3;
			int sy = 27;
			int by = 24;
			int x = sx;
			int y = 3;
			for (int index = 0; index < 8; index++)
			{
				colorButtons[index].Location = new Point(x, y);
				colorButtons[index].Size = new Size(sy, by);
				colorButtons[index].Click += new System.EventHandler(this.button_Click);
				this.toolTips.SetToolTip(colorButtons[index], colorButtons[index].Text);

				x += sy;
			}
			// AddRange adds the eight current instances. The array slots are then filled with new
			// buttons for the next row, so reusing the array does not change the controls already
			// added.
			this.Controls.AddRange(colorButtons);

			colorButtons[0] = new ColorPickerButton(Color.FromArgb(128, 0, 0), ResourceHelper.GetString("DarkRed"));
			colorButtons[1] = new ColorPickerButton(Color.FromArgb(255, 102, 0), ResourceHelper.GetString("Orange"));
			colorButtons[2] = new ColorPickerButton(Color.FromArgb(200, 200, 0), ResourceHelper.GetString("DarkYellow"));
			colorButtons[3] = new ColorPickerButton(Color.FromArgb(0, 128, 0), ResourceHelper.GetString("Green"));
			colorButtons[4] = new ColorPickerButton(Color.FromArgb(0, 128, 128), ResourceHelper.GetString("Teal"));
			colorButtons[5] = new ColorPickerButton(Color.FromArgb(0, 0, 255), ResourceHelper.GetString("Blue"));
			colorButtons[6] = new ColorPickerButton(Color.FromArgb(102, 102, 153), ResourceHelper.GetString("BlueGray"));
			colorButtons[7] = new ColorPickerButton(Color.FromArgb(128, 128, 128), ResourceHelper.GetString("Gray50"));
			x = sx;
			// Moves down one row; the second row starts at y = 27.
			y += by;
			for (int index = 0; index < 8; index++)
			{
				colorButtons[index].Location = new Point(x, y);
				colorButtons[index].Size = new Size(sy, by);
				colorButtons[index].Click += new System.EventHandler(this.button_Click);
				this.toolTips.SetToolTip(colorButtons[index], colorButtons[index].Text);

				x += sy;
			}
			this.Controls.AddRange(colorButtons);

			colorButtons[0] = new ColorPickerButton(Color.FromArgb(255, 0, 0), ResourceHelper.GetString("Red"));
			colorButtons[1] = new ColorPickerButton(Color.FromArgb(255, 153, 0), ResourceHelper.GetString("LightOrange"));
			colorButtons[2] = new ColorPickerButton(Color.FromArgb(153, 204, 0), ResourceHelper.GetString("Lime"));
			colorButtons[3] = new ColorPickerButton(Color.FromArgb(51, 153, 102), ResourceHelper.GetString("SeaGreen"));
			colorButtons[4] = new ColorPickerButton(Color.FromArgb(51, 204, 204), ResourceHelper.GetString("Aqua"));
			colorButtons[5] = new ColorPickerButton(Color.FromArgb(51, 102, 255), ResourceHelper.GetString("LightBlue"));
			colorButtons[6] = new ColorPickerButton(Color.FromArgb(128, 0, 128), ResourceHelper.GetString("Violet"));
			colorButtons[7] = new ColorPickerButton(Color.FromArgb(153, 153, 153), ResourceHelper.GetString("Gray40"));
			x = sx;
			y += by;
			for (int index = 0; index < 8; index++)
			{
				colorButtons[index].Location = new Point(x, y);
				colorButtons[index].Size = new Size(sy, by);
				colorButtons[index].Click += new System.EventHandler(this.button_Click);
				this.toolTips.SetToolTip(colorButtons[index], colorButtons[index].Text);

				x += sy;
			}
			this.Controls.AddRange(colorButtons);

			colorButtons[0] = new ColorPickerButton(Color.FromArgb(255, 0, 255), ResourceHelper.GetString("Pink"));
			colorButtons[1] = new ColorPickerButton(Color.FromArgb(255, 204, 0), ResourceHelper.GetString("Gold"));
			colorButtons[2] = new ColorPickerButton(Color.FromArgb(255, 255, 0), ResourceHelper.GetString("Yellow"));
			colorButtons[3] = new ColorPickerButton(Color.FromArgb(0, 255, 0), ResourceHelper.GetString("BrightGreen"));
			colorButtons[4] = new ColorPickerButton(Color.FromArgb(0, 255, 255), ResourceHelper.GetString("Turquoise"));
			colorButtons[5] = new ColorPickerButton(Color.FromArgb(0, 204, 255), ResourceHelper.GetString("SkyBlue"));
			colorButtons[6] = new ColorPickerButton(Color.FromArgb(153, 51, 102), ResourceHelper.GetString("Plum"));
			colorButtons[7] = new ColorPickerButton(Color.FromArgb(192, 192, 192), ResourceHelper.GetString("Gray25"));
			x = sx;
			y += by;
			for (int index = 0; index < 8; index++)
			{
				colorButtons[index].Location = new Point(x, y);
				colorButtons[index].Size = new Size(sy, by);
				colorButtons[index].Click += new System.EventHandler(this.button_Click);
				this.toolTips.SetToolTip(colorButtons[index], colorButtons[index].Text);

				x += sy;
			}
			this.Controls.AddRange(colorButtons);

			colorButtons[0] = new ColorPickerButton(Color.FromArgb(255, 153, 204), ResourceHelper.GetString("Rose"));
			colorButtons[1] = new ColorPickerButton(Color.FromArgb(255, 204, 153), ResourceHelper.GetString("Tan"));
			colorButtons[2] = new ColorPickerButton(Color.FromArgb(255, 255, 153), ResourceHelper.GetString("LightYellow"));
			colorButtons[3] = new ColorPickerButton(Color.FromArgb(204, 255, 204), ResourceHelper.GetString("LightGreen"));
			colorButtons[4] = new ColorPickerButton(Color.FromArgb(204, 255, 255), ResourceHelper.GetString("LightTurquoise"));
			colorButtons[5] = new ColorPickerButton(Color.FromArgb(153, 204, 255), ResourceHelper.GetString("PaleBlue"));
			colorButtons[6] = new ColorPickerButton(Color.FromArgb(204, 153, 255), ResourceHelper.GetString("Lavender"));
			colorButtons[7] = new ColorPickerButton(Color.FromArgb(255, 255, 255), ResourceHelper.GetString("White"));
			x = sx;
			y += by;
			for (int index = 0; index < 8; index++)
			{
				colorButtons[index].Location = new Point(x, y);
				colorButtons[index].Size = new Size(sy, by);
				colorButtons[index].Click += new System.EventHandler(this.button_Click);
				this.toolTips.SetToolTip(colorButtons[index], colorButtons[index].Text);

				x += sy;
			}
			this.Controls.AddRange(colorButtons);

			// After the fifth row, y is 99. This moves it to 123 for the bottom row, which holds
			// the transparent chip and the two wide buttons.
			y += by;

			// Its color has A == 0, which the click handler and the setter turn into
			// Color.Transparent.
			ColorPickerButton transparentButton = new ColorPickerButton(Color.Transparent, ResourceHelper.GetString("Transparent"));
			transparentButton.Location = new Point(sx, y);
			transparentButton.Size = new Size(sy, by);
			transparentButton.Click += new System.EventHandler(this.button_Click);
			this.toolTips.SetToolTip(transparentButton, ResourceHelper.GetString("Transparent"));
			this.Controls.Add(transparentButton);

			// Update the selected state of all of the color buttons
			foreach (object obj in this.Controls)
			{
				ColorPickerButton cpb = obj as ColorPickerButton;
				if (cpb != null)
				{
					// At start selectedColor is black with alpha 255, so only the black chip in
					// the first row is highlighted.
					cpb.Selected = (cpb.Color.ToArgb() == this.SelectedColor.ToArgb());
				}
			}

			if (includeAlpha)
			{
				// The alpha button sits right of the transparent chip, at x = 30, and is 81 wide.
				int ay = y;

				// We will place the alpha editor button for the control
				alphaButton = new Button();
				alphaButton.Text = ResourceHelper.GetString("Alpha");
				alphaButton.Location = new Point(sx + sy, ay);
				alphaButton.Size = new Size(3 * sy, by);
				alphaButton.BackColor = System.Drawing.SystemColors.Control;
				alphaButton.Click += new System.EventHandler(this.alphaButton_Click);
				this.toolTips.SetToolTip(alphaButton, ResourceHelper.GetString("EditAlpha"));
				this.Controls.Add(alphaButton);
			}

			int by_ = y;
			// We will place the custom color button at the end
			Button customButton = new Button();
			customButton.Text = ResourceHelper.GetString("CustomColor");
			// Placed after the alpha slot whether or not that button exists: x = 3 + 27 + 81 =
			// 111, width 108, so it ends at 219, the same right edge as the chip grid.
			customButton.Location = new Point(sx + sy + 3 * sy, by_);
			customButton.Size = new Size(4 * sy, by);
			customButton.BackColor = System.Drawing.SystemColors.Control;
			customButton.Click += new System.EventHandler(this.customButton_Click);
			this.toolTips.SetToolTip(customButton, ResourceHelper.GetString("ChooseCustom"));
			this.Controls.Add(customButton);

			// Replaces the 260 by 200 size from InitializeComponent. The width is 8*27 + 6 = 222
			// and the height is 123 + 24 + 1 = 148.
			this.Size = new Size(8 * sy + 2 * sx, y + by + 1);

			// Opaque relies on OnPaint clearing the whole background itself, and double buffering
			// avoids flicker while it does.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.Opaque | ControlStyles.Selectable, true);
			UpdateStyles();
		}
		#endregion Constructor

		#region Methods
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		[Description("Required method for Designer support")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTips = new System.Windows.Forms.ToolTip(components);
			this.Name = "ColorPickerControl";
			this.Size = new System.Drawing.Size(260, 200);
		}

		/// <summary>
		/// Allow internal handling of the Cancelled event
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Allow internal handling of the Cancelled event")]
		protected virtual void OnCancelled(EventArgs e)
		{
			// In editor mode the host keeps the control open, so cancellation is not reported.
			if (!this.EditorMode && this.Cancelled != null)
			{
				this.Cancelled(this, e);
			}
		}

		/// <summary>
		/// Allow internal handling of the SelectedColorChanged event
		/// </summary>
		/// <param name="e">The event arguments.</param>
		[Description("Allow internal handling of the SelectedColorChanged event")]
		protected virtual void OnSelectedColorChanged(SelectedColorChangedEventArgs e)
		{
			if (this.SelectedColorChanged != null)
			{
				this.SelectedColorChanged(this, e);
			}
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		[Description("Cleans up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			// The finally block makes the base dispose run even if disposing the components
			// throws.
			try
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
						components = null;
					}
				}
			}
			finally
			{
				// We always want to call the base Dispose method.
				base.Dispose(disposing);
			}
		}		

		/// <summary>
		/// Raise the Cancelled event
		/// </summary>
		[Description("Raise the Cancelled event")]
		protected void RaiseCancelledEvent()
		{
			// Listeners are told before the control removes itself from its parent.
			this.OnCancelled(EventArgs.Empty);

			// Only auto dismiss, if we are not in the editor mode flag and if we are not still opening up.
			if (!this.EditorMode && this.Created && (this.Parent != null) && (this.Parent.Controls.Contains(this)))
			{
				this.Parent.Controls.Remove(this);
			}
		}

		/// <summary>
		/// Raise the SelectedColorChanged event
		/// </summary>
		/// <param name="selectedColor">THe selected color for the event.</param>
		[Description("Raise the SelectedColorChanged event")]
		protected void RaiseSelectedColorChangedEvent(Color selectedColor)
		{
			// Wraps the composed color, including alpha, so listeners get the same value as the
			// SelectedColor getter.
			SelectedColorChangedEventArgs e = new SelectedColorChangedEventArgs(selectedColor);
			this.OnSelectedColorChanged(e);

			// Only auto dismiss, if we are not in the editor mode flag and if we are not still opening up.
			if (!this.EditorMode && this.Created && (this.Parent != null) && (this.Parent.Controls.Contains(this)))
			{
				this.Parent.Controls.Remove(this);
			}
		}
		#endregion Methods
		#region Protected Method Overrides

		/// <summary>
		/// Handle the Paint event for the control.
		/// </summary>
		[Description("Handle the Paint event for the control.")]
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(this.BackColor);
			if (!this.EditorMode)
			{
				// draw the border only when we are not in the editor mode.
				Rectangle rect = this.ClientRectangle;
				// DrawRectangle covers width + 1 by height + 1 pixels, so shrinking by one keeps
				// the right and bottom edges inside the client area.
				rect.Width--;
				rect.Height--;
				e.Graphics.DrawRectangle(SystemPens.WindowFrame, rect);
			}
		}

		/// <summary>
		/// Executes the cancel for the pad.
		/// </summary>
		[Description("Executes the cancel for the pad.")]
		protected override void DoCancelPad()
		{
			// Routes the base pad's cancel to the same notify-then-dismiss path the dialog cancel
			// buttons use.
			this.RaiseCancelledEvent();
		}
		#endregion Protected Method Overrides

		#region Event Handling
		/// <summary>
		/// Handle the Button Click event for all the color chips
		/// </summary>
		[Description("Handle the Button Click event for all the color chips")]
		private void button_Click(object sender, EventArgs e)
		{
			if (sender is ColorPickerButton)
			{
				ColorPickerButton colorButton = sender as ColorPickerButton;
				// In the transparent state (alpha 0), the chip color is taken unchanged with its
				// own alpha. Otherwise the current alpha is kept: with alpha 128, clicking Blue
				// gives (128,0,0,255).
				if (this.colorAlpha == 0)
				{
					this.SelectedColor = colorButton.Color;
				}
				else
				{
					// The transparent chip always yields Color.Transparent, whatever the current
					// alpha is.
					if (colorButton.Color.A == 0)
					{
						this.SelectedColor = Color.Transparent;
					}
					else
					{
						this.SelectedColor = Color.FromArgb(colorAlpha, colorButton.Color);
					}
				}
			}
		}

		/// <summary>
		/// Handle the Button Click event for the alpha button
		/// </summary>
		[Description("Handle the Button Click event for the alpha button")]
		private void alphaButton_Click(object sender, EventArgs e)
		{
			AlphaEditor alphaEditor;

			// selectedColor already carries the alpha last set through the setter, so the editor
			// opens with the current alpha.
			alphaEditor = new AlphaEditor(Color.FromArgb(selectedColor.A, selectedColor));
			if (alphaEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// The new alpha is combined with the stored RGB. An alpha of 0 then becomes
				// Color.Transparent in the setter.
				this.SelectedColor = Color.FromArgb(alphaEditor.Alpha, selectedColor);
			}
			else
			{
				this.RaiseCancelledEvent();
			}
		}

		/// <summary>
		/// Handle the Button Click event for the custom color button
		/// </summary>
		[Description("Handle the Button Click event for the custom color button")]
		private void customButton_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.ColorDialog colorDialog;

			colorDialog = new System.Windows.Forms.ColorDialog();
			// Opens on the composed current color. FullOpen shows the custom-color section
			// straight away.
			colorDialog.Color = this.SelectedColor;
			colorDialog.FullOpen = true;
			if (ColorPickerControl.lastCustomColors != null)
			{
				colorDialog.CustomColors = ColorPickerControl.lastCustomColors;
			}
			if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// Saved only on OK, so custom colors edited in a dialog the user then cancels are
				// lost.
				ColorPickerControl.lastCustomColors = colorDialog.CustomColors;
				// Uses the same rules as a chip click: the current alpha is kept unless the
				// selection is transparent.
				if (this.colorAlpha == 0)
				{
					this.SelectedColor = colorDialog.Color;
				}
				else
				{
					if (colorDialog.Color.A == 0)
					{
						this.SelectedColor = Color.Transparent;
					}
					else
					{
						this.SelectedColor = Color.FromArgb(colorAlpha, colorDialog.Color);
					}
				}
			}
			else
			{
				this.RaiseCancelledEvent();
			}
		}
		#endregion Event Handling
	}

	#region WebColorComparer
	/// <summary>
	/// Web Color Comparer class.
	/// </summary>
	[Description("Web Color Comparer class.")]
	class WebColorComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			int result = 0;

			// Identical colors return 0. Otherwise the colors are ordered by alpha, then hue,
			// saturation and brightness. Red (hue 0) sorts before green (hue 120) at equal alpha,
			// and colors that tie on all four return 0.
			if (!((Color)x).Equals(y))
			{
				if (((Color)x).A < ((Color)y).A) return (-1);
				if (((Color)x).A > ((Color)y).A) return (1);
				if (((Color)x).GetHue() < ((Color)y).GetHue()) return (-1);
				if (((Color)x).GetHue() > ((Color)y).GetHue()) return (1);
				if (((Color)x).GetSaturation() < ((Color)y).GetSaturation()) return (-1);
				if (((Color)x).GetSaturation() > ((Color)y).GetSaturation()) return (1);
				if (((Color)x).GetBrightness() < ((Color)y).GetBrightness()) return (-1);
				if (((Color)x).GetBrightness() > ((Color)y).GetBrightness()) return (1);
			}
			return (result);
		}
	}
	#endregion WebColorComparer

	#region SystemColorComparer
	/// <summary>
	/// System Color Comparer class.
	/// </summary>
	[Description("System Color Comparer class.")]
	class SystemColorComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			Color c1 = (Color)x;
			Color c2 = (Color)y;

			// Orders by color name, case-sensitive, with the invariant culture, so the order is
			// the same on every locale.
			return(String.Compare(c1.Name, c2.Name, false, System.Globalization.CultureInfo.InvariantCulture));
		}
	}
	#endregion SystemColorComparer
}
