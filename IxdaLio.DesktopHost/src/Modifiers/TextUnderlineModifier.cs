/*
 * Provides a single toggle, bound to Ctrl+U, for underlining a Style's font. SetLatched records
 * the state and raises ValueChanged unless InitializeFromStyle is filling it in from a style,
 * which raises inPopulation for that period. ApplyStyle adds or clears the Underline bit, passes
 * the result through FontHelper.FindBestStyle for the font's family, and assigns a new Font built
 * from the old one. Enabled raises PropertyChanged only when the flag changes.
 */
using System;
using System.Drawing;

namespace IxdaLio.DesktopHost.Modifiers
{
	using IxdaLio.DrariRix;
    using IxdaLio.ToolboxCore;
    using System.Windows.Forms;
	using System.ComponentModel;

	[Description("Text Underline Modifier class")]
	public sealed class TextUnderlineModifier : IDesktopLatchedModifier
    {
        /**
         * Constructor.
         * @param owner The desktop host owner for this modifier.
         */
        [Description("Constructor.")]
        public TextUnderlineModifier(DesktopHost owner)
        {
            this.owner = owner;
            // The value carries no payload object; its Latched flag alone holds the state, and the
            // shortcut ties it to Ctrl+U.
            modifierValue = new ModifierValue(null, "Underline", Shortcut.CtrlU);
        }

		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;
		
		[Description("The ValueChanged event")]
		public event EventHandler ValueChanged;

		[Description("Raise the PropertyChanged event")]
		private void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
			if (PropertyChanged != null)
				PropertyChanged(this, args);
		}

		[Description("Raise the ValueChanged event")]
		private void RaiseValueChangedEvent()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		[Description("The in-population semaphore flag for this modifier.")]
		private bool inPopulation = false;

		[Description("The modifier value for this modifier.")]
		private ModifierValue modifierValue;

		[Description("The desktop host owner for this modifier.")]
		private DesktopHost owner;

		[Description("The enabled flag for the modifier.")]
		private bool enabled = true;

		[Description("Sets the latched (e.g. selected) value.")]
		public void SetLatched(bool latched)
		{
			if (!inPopulation)
			{
				this.modifierValue.Latched = latched;
                RaiseValueChangedEvent();
            }
		}

		[Description("Sets the text as underlined for the given Style.")]
		public void ApplyStyle(Style style)
		{
            // Unlike InitializeFromStyle, this reads the font without a null check, so the style
            // must already have a font.
            FontStyle fontStyle = style.TextProperties.Font.Style;

            // Only the underline bit changes: Bold (1) becomes Bold|Underline (5) when latched,
            // and Bold|Underline (5) drops back to Bold (1) when not.
            if (modifierValue.Latched)
                fontStyle |= FontStyle.Underline;
            else
                fontStyle &= ~FontStyle.Underline;

            // The requested style is handed to FindBestStyle together with the font family, and
            // its result, not the requested bits, is what the new font gets.
            fontStyle = FontHelper.FindBestStyle(style.TextProperties.Font.FontFamily, fontStyle);

            // Building from the existing Font keeps its family and size and changes only the
            // style.
            style.TextProperties.Font = new Font(style.TextProperties.Font, fontStyle);
        }

		[Description("Initializes the modifier using the given style.")]
		public void InitializeFromStyle(Style style)
		{
			inPopulation = true;

			// A style with no font is read as not underlined.
			if (style.TextProperties.Font != null)
                this.Value.Latched = style.TextProperties.Font.Underline;
            else
                this.Value.Latched = false;

            inPopulation = false;
		}
		
		[Description("The enabled flag for the modifier.")]
		public bool Enabled
		{
			get	{ return enabled; }
			set 
			{ 
				// Assigning the current value again raises no event.
				if (value != Enabled)
				{
					enabled = value;
					RaisePropertyChangedEvent("Enabled");
				}
			}
		}

		[Description("The string name for the style affected by this modifier.")]
		public string StyleName
		{
			get { return "Text Underline"; }
		}

        [Description("The value of the modifier.")]
        public ModifierValue Value
        {
            get { return modifierValue; }
        }
	}
}
