#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.Rendering;
using IxdaLio.ToolboxCore;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
	/// <summary>
	/// Text Bold Modifier class.
	/// </summary>
	/// <remarks>
	/// This modifier toggles the bold state of text styles.
	/// </remarks>
	[Description("Text Bold Modifier class.")]
	public sealed class TextBoldModifier : IDesktopLatchedModifier
	{
		#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>
		/// This creates the modifier.
		/// </remarks>
		/// <param name="owner">The owner desktop host.</param>
		[Description("Constructor.")]
		public TextBoldModifier(DesktopHost owner)
		{
			this.owner = owner;
			// This is the one value this modifier owns. Its Latched state decides whether
			// ApplyStyle sets or clears bold, and it carries the Ctrl+B shortcut.
			modifierValue = new ModifierValue(null, "Bold", Shortcut.CtrlB);
		}

		#endregion

		#region IDesktopModifier Implementation

		/// <summary>
		/// Sets the text as bold for the given Style.
		/// </summary>
		/// <param name="style">The style.</param>
		[Description("Sets the text as bold for the given Style.")]
		public void ApplyStyle(Style style)
		{
			// Unlike InitializeFromStyle, this expects a non-null font. Only the bold bit is set
			// or cleared here, and the other style bits are carried through.
			FontStyle fontStyle = style.TextProperties.Font.Style;
			if (modifierValue.Latched)
			{
				fontStyle |= FontStyle.Bold;
			}
			else
			{
				fontStyle &= ~FontStyle.Bold;
			}

			fontStyle = FontHelper.FindBestStyle(style.TextProperties.Font.FontFamily, fontStyle);
			// The Font(Font, FontStyle) constructor keeps the family and size and swaps only the
			// style.
			style.TextProperties.Font = new Font(style.TextProperties.Font, fontStyle);
		}

		/// <summary>
		/// The enabled flag for the modifier.
		/// </summary>
		[Description("The enabled flag for the modifier.")]
		private bool enabled = true;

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
				// PropertyChanged is raised only when the value actually changes.
				if (value != Enabled)
				{
					enabled = value;

					RaisePropertyChangedEvent("Enabled");
				}
			}
		}

		/// <summary>
		/// Initializes the modifier using the given style.
		/// </summary>
		/// <remarks>
		/// This is used to initialize the modifier based upon the current 
		/// styling under evaluation (e.g. highlighted).
		/// </remarks>
		/// <param name="style">The style.</param>
		[Description("Initializes the modifier using the given style.")]
		public void InitializeFromStyle(Style style)
		{
			// While this is set, SetLatched drops its calls, so loading the latch from a style
			// raises no ValueChanged.
			this.inPopulation = true;

			if (style.TextProperties.Font != null)
			{
				Value.Latched = style.TextProperties.Font.Bold;
			}
			else
			{
				// A style with no font reads as not bold.
				Value.Latched = false;
			}

			this.inPopulation = false;
		}

		/// <summary>
		/// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raise the PropertyChanged event
		/// </summary>
		[Description("Raise the PropertyChanged event")]
		private void RaisePropertyChangedEvent(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventArgs args = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, args);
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
				return "Text Bold";
			}
		}

		/// <summary>
		/// The value of the modifier.
		/// </summary>
		[Description("The value of the modifier.")]
		public ModifierValue Value
		{
			get
			{
				return modifierValue;
			}
		}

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
		/// Sets the latched (e.g. selected) value.
		/// </summary>
		/// <param name="latched">The new latch value.</param>
		[Description("Sets the latched (e.g. selected) value.")]
		public void SetLatched(bool latched)
		{
			// Outside population, ValueChanged is raised on every call, even when the latch
			// already had this value.
			if (!inPopulation)
			{
				modifierValue.Latched = latched;

				RaiseValueChangedEvent();
			}
		}

		/// <summary>
		/// The ValueChanged event
		/// </summary>
		[Description("The ValueChanged event")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raise the ValueChanged event
		/// </summary>
		[Description("Raise the ValueChanged event")]
		private void RaiseValueChangedEvent()
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The desktop host owner for this modifier.
		/// </summary>
		[Description("The desktop host owner for this modifier.")]
		private DesktopHost owner;

		#endregion
	}
}
