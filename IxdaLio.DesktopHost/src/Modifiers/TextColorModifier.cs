using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.ToolBox.ColorPicker;

namespace IxdaLio.DesktopHost.Modifiers
{
	/// <summary>
	/// Text Color Modifier class.
	/// </summary>
	[Description("Text Color Modifier class.")]
	public sealed class TextColorModifier : IDesktopDropModifier, IDesktopModifier
	{
		/// <summary>
		/// The in-population semaphore flag for this modifier.
		/// </summary>
		[Description("The in-population semaphore flag for this modifier.")]
		private bool inPopulation;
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

		/// <summary>
		/// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The ValueChanged event, raised when the value changes.
		/// </summary>
		[Description("The ValueChanged event, raised when the value changes.")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// The enabled flag for the modifier.
		/// </summary>
		[Description("The enabled flag for the modifier.")]
		private bool enabled = true;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TextColorModifier(
			DesktopHost owner)
		{
			// Save the owner reference
			this.owner = owner;

			// Allocate the ModifierValue
			this.modifierValue = new ModifierValue(
				Color.Black,
				"Color",
				Shortcut.None);
		}

		/// <summary>
		/// Sets the text color of a Style.
		/// </summary>
		[Description("Sets the text color of a Style.")]
		public void ApplyStyle(
			Style	style)
		{
			// Update appropriate text color member within the given style
			style.TextProperties.Color = (Color)this.Value.Value;
		}

		/// <summary>
		/// Handle the ColorPickerControl Cancelled event.
		/// </summary>
		[Description("Handle the ColorPickerControl Cancelled event.")]
		private void colorPicker_Cancelled(
			object			sender,
			EventArgs		e)
		{
			// Ignore any calls while in population
			if (inPopulation)
				return;

			// Close the color picker
			ColorPickerControl	colorPicker = sender as ColorPickerControl;

			// The picker is found through the sender, so a sender of any other type closes
			// nothing.
			if (colorPicker != null)
			{
				// Detach both handlers before disposing so the closed picker no longer holds
				// delegates into this modifier and cannot call back into it.
				colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
				colorPicker.Cancelled -= new EventHandler(colorPicker_Cancelled);
				colorPicker.Dispose();
			}
		}

		/// <summary>
		/// Handle the ColorPickerControl SelectedColorChanged event.
		/// </summary>
		[Description("Handle the ColorPickerControl SelectedColorChanged event.")]
		private void colorPicker_SelectedColorChanged(
			object						sender,
			SelectedColorChangedEventArgs	e)
		{
			// Ignore any calls while in population
			if (inPopulation)
				return;

			// Save newly selected color
			this.Value.Value = e.SelectedColor;

			// Notify style owners that the value has changed
			RaiseValueChangedEvent();

			// Close color picker after a selection
			ColorPickerControl	colorPicker = sender as ColorPickerControl;

			// The new value is saved and ValueChanged is raised before the picker is closed, so
			// listeners already see the new colour.
			if (colorPicker != null)
			{
				// The same unhook-then-dispose order as in the Cancelled handler; both paths must
				// leave the picker fully detached.
				colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
				colorPicker.Cancelled -= new EventHandler(colorPicker_Cancelled);
				colorPicker.Dispose();
			}
		}

		/// <summary>
		/// Initializes the modifier using the given style.
		/// </summary>
		[Description("Initializes the modifier using the given style.")]
		public void InitializeFromStyle(
			Style	style)
		{
			// While this flag is set, the picker handlers and OnClick return early, so loading a
			// style's colour is not mistaken for a user change and raises no ValueChanged.
			inPopulation = true;

			// Update modifier value from matching style property
			Value.Value = style.TextProperties.Color;

			// Clearing the flag lets user actions through again; an exception in the assignment
			// above would leave it set.
			inPopulation = false;
		}

		/// <summary>
		/// The button UI was clicked for this modifier.
		/// </summary>
		[Description("The button UI was clicked for this modifier.")]
		public void OnClick()
		{
			// Ignore any calls while in population
			if (inPopulation)
				return;

			// Reapply current value
			Value.Value = Value.Value;

			// Notify style owners that the value has changed
			RaiseValueChangedEvent();
		}

		/// <summary>
		/// The drop down UI was clicked for this modifier.
		/// </summary>
		[Description("The drop down UI was clicked for this modifier.")]
		public void OnDropDown(
			int	x,
			int y)
		{
			// Build color picker attached to top level window
			ColorPickerControl	colorPicker = new ColorPickerControl(true);

			// Each drop-down builds a new picker; it is removed again only when a colour is picked
			// or the picker is cancelled.
			colorPicker.BackColor = SystemColors.Menu;
			// The current value is preselected; the cast needs Value.Value to hold a Color, as the
			// constructor's Color.Black does.
			colorPicker.SelectedColor = (Color)this.Value.Value;
			// x and y are screen coordinates; they are converted into the top-level control's
			// client space because the picker is added there rather than to the owner.
			colorPicker.Location = owner.TopLevelControl.PointToClient(new Point(x, y));
			colorPicker.SelectedColorChanged += new SelectedColorChangedEventHandler(this.colorPicker_SelectedColorChanged);
			colorPicker.Cancelled += new EventHandler(this.colorPicker_Cancelled);
			owner.TopLevelControl.Controls.Add(colorPicker);
			// Hosting the picker on the top-level control lets it overlap sibling controls;
			// BringToFront and Select put it on top and give it focus.
			colorPicker.BringToFront();
			colorPicker.Select();
		}

		/// <summary>
		/// Raise the PropertyChanged event
		/// </summary>
		[Description("Raise the PropertyChanged event")]
		private void RaisePropertyChangedEvent(
			string	propertyName)
		{
			// The event is raised only when at least one handler is attached.
			if (PropertyChanged != null)
			{
				PropertyChangedEventArgs	e = new PropertyChangedEventArgs(propertyName);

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

		#region IModifier Members

		/// <summary>
		/// The enabled flag for the modifier.
		/// </summary>
		[Description("The enabled flag for the modifier.")]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				// PropertyChanged is raised only on a real change, so setting the same value is
				// silent.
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
			get
			{
				// This constant name is the same for every instance.
				return "Text Color";
			}
		}

		/// <summary>
		/// The modifier value.
		/// </summary>
		[Description("The modifier value.")]
		public ModifierValue Value
		{
			get
			{
				return modifierValue;
			}
		}

		#endregion
	}
}
