#region Using Directives

using IxdaLio.DrariRix;
using IxdaLio.ToolBox.ColorPicker;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
	#region TextBackgroundColorModifier Class

	/// <summary>
	/// Text Background Color Modifier class.
	/// </summary>
	[Description("Text Background Color Modifier class.")]
	public sealed class TextBackgroundColorModifier : IDesktopDropModifier
	{
		#region Fields

		/// <summary>
		/// The in-population semaphore flag for this modifier.
		/// </summary>
		[Description("The in-population semaphore flag for this modifier.")]
		private bool inPopulation = false;

		/// <summary>
		/// The modifier value for this modifier.
		/// </summary>
		[Description("The modifier value for this modifier.")]
		private ModifierValue modifierValue;

		/// <summary>
		/// The desktop host owner for this modifier.
		/// </summary>
		[Description("The desktop host owner for this modifier.")]
		private DesktopHost owner;

		#endregion

		#region Events

		/// <summary>
		/// The PropertyChanged event, raised after any object property 
		/// value has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The ValueChanged event
		/// </summary>
		[Description("The ValueChanged event")]
		public event EventHandler ValueChanged;

		#endregion

		#region Properties

		/// <summary>
		/// The enabled flag for the modifier.
		/// </summary>
		[Description("The enabled flag for the modifier.")]
		private bool enabled = true;
		[Description("The enabled flag for the modifier.")]
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				// PropertyChanged is raised only on an actual change.
				if (value != Enabled)
				{
					enabled = value;
					RaisePropertyChangedEvent("Enabled");
				}
			}
		}

		/// <summary>
		/// The string name for the style affected by this modifier.
		/// </summary>
		[Description("The string name for the style affected by this modifier.")]
		public string StyleName
		{
			get { return "Text Background Color"; }
		}

		/// <summary>
		/// The value of the modifier.
		/// </summary>
		[Description("The value of the modifier.")]
		public ModifierValue Value
		{
			get { return modifierValue; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TextBackgroundColorModifier(DesktopHost owner)
		{
			this.owner = owner;
			// Value starts as Transparent. ApplyStyle and OnDropDown cast Value.Value to Color, so
			// it must always hold a Color.
			this.modifierValue = new ModifierValue(
				Color.Transparent, "Color", Shortcut.None);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the text background color of a Style.
		/// </summary>
		[Description("Sets the text background color of a Style.")]
		public void ApplyStyle(Style style)
		{
			style.TextProperties.BackgroundColor = (Color)Value.Value;
		}

		/// <summary>
		/// Handle the ColorPickerControl Cancelled event.
		/// </summary>
		[Description("Handle the ColorPickerControl Cancelled event.")]
		private void colorPicker_Cancelled(object sender, EventArgs e)
		{
			// Ignored while InitializeFromStyle is writing Value.
			if (!inPopulation)
			{
				ColorPickerControl colorPicker = sender as ColorPickerControl;
				if (colorPicker != null)
				{
					// The picker serves one drop-down. Either outcome unhooks both handlers and
					// disposes it, which also removes it from the host controls.
					colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(this.colorPicker_SelectedColorChanged);
					colorPicker.Cancelled -= new EventHandler(this.colorPicker_Cancelled);
					colorPicker.Dispose();
				}
			}
		}

		/// <summary>
		/// Handle the ColorPickerControl SelectedColorChanged event.
		/// </summary>
		[Description("Handle the ColorPickerControl SelectedColorChanged event.")]
		private void colorPicker_SelectedColorChanged(
			object sender, SelectedColorChangedEventArgs e)
		{
			if (!inPopulation)
			{
				// Set the value before raising so listeners read the new colour.
				Value.Value = e.SelectedColor;
				RaiseValueChangedEvent();
				ColorPickerControl colorPicker = sender as ColorPickerControl;
				if (colorPicker != null)
				{
					colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(this.colorPicker_SelectedColorChanged);
					colorPicker.Cancelled -= new EventHandler(this.colorPicker_Cancelled);
					colorPicker.Dispose();
				}
			}
		}

		/// <summary>
		/// Initializes the modifier using the given style.
		/// </summary>
		[Description("Initializes the modifier using the given style.")]
		public void InitializeFromStyle(Style style)
		{
			// While set, the picker handlers and OnClick do nothing, so loading a style raises no
			// ValueChanged.
			inPopulation = true;

			Value.Value = style.TextProperties.BackgroundColor;

			inPopulation = false;
		}

		/// <summary>
		/// The button UI was clicked for this modifier.
		/// </summary>
		[Description("The button UI was clicked for this modifier.")]
		public void OnClick()
		{
			if (!inPopulation)
			{
				// A button click re-applies the current colour: ValueChanged fires although the
				// value is unchanged.
				Value.Value = Value.Value;
				RaiseValueChangedEvent();
			}
		}

		/// <summary>
		/// The drop down UI was clicked for this modifier
		/// </summary>
		[Description("The drop down UI was clicked for this modifier")]
		public void OnDropDown(int x, int y)
		{
			// A new picker is made for each drop-down and stays in the top-level control until one
			// of its handlers disposes it.
			ColorPickerControl cpicker = new ColorPickerControl(true);
			cpicker.BackColor = System.Drawing.SystemColors.Menu;
			cpicker.SelectedColor = (Color)Value.Value;
			// x and y are screen coordinates, mapped into the top-level control's client space.
			cpicker.Location = owner.TopLevelControl.PointToClient(new Point(x, y));
			cpicker.SelectedColorChanged += new SelectedColorChangedEventHandler(this.colorPicker_SelectedColorChanged);
			cpicker.Cancelled += new EventHandler(this.colorPicker_Cancelled);
			owner.TopLevelControl.Controls.Add(cpicker);
			cpicker.BringToFront();
			cpicker.Select();
		}

		/// <summary>
		/// Raise the PropertyChanged event
		/// </summary>
		[Description("Raise the PropertyChanged event")]
		private void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Raise the ValueChanged event
		/// </summary>
		[Description("Raise the ValueChanged event")]
		private void RaiseValueChangedEvent()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Returns a transparent Image for the current value.
		/// </summary>
		[Description("Returns a transparent Image for the current value.")]
		public Image GetTransparentValueImage(Image image, Color color)
		{
			return this.TextTypeImage(image, color);
		}

		/// <summary>
		/// Recolours the given image in place and returns the same instance. It must be a Bitmap of
		/// at least 16x16, or GetPixel throws; only that 16x16 corner is touched.
		/// </summary>
		private Image TextTypeImage(Image image, Color color)
		{
			for (int i = 0; i < 16; i++)
				for (int j = 0; j < 16; j++)
				{
					Color pixelcolor = ((Bitmap) image).GetPixel(i, j);
					if ((pixelcolor == Color.Magenta) || (pixelcolor == Color.Transparent) ) continue;
					// A colour with zero alpha leaves the image unchanged, and pixels with zero
					// alpha are never recoloured.
					if ((color.A != 0) && (pixelcolor.A != 0))
						((Bitmap) image).SetPixel(i, j, color);
				}
			return image;
		}

		#endregion
	}

	#endregion
}
