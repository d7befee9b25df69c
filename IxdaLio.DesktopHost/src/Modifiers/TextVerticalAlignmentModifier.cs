/*
 * Offers the three text vertical alignments as latchable values, of which at most one is latched
 * at a time. InitializeFromStyle latches the value matching a style's alignment without raising
 * ValueChanged. LatchValue latches one value exclusively and raises ValueChanged. ApplyStyle
 * writes the latched value back into a style. The inPopulation flag turns LatchValue into a no-op
 * while InitializeFromStyle runs.
 */
using System;
using System.Drawing;

namespace IxdaLio.DesktopHost.Modifiers
{
	using IxdaLio.DrariRix;
	using System.ComponentModel;
	
	[Description("Text Vertical Alignment Modifier class.")]
	public sealed class TextVerticalAlignmentModifier : IDesktopLatchedListModifier
	{
        /**
         * Constructor.
         * @param owner The desktop host owner for this modifier.
         */
        [Description("Constructor.")]
        public TextVerticalAlignmentModifier(DesktopHost owner)
        {
            this.owner = owner;

            // Values are Top, Middle and Bottom, the VerticalAlignment values in that order.
            modifierValues = new ModifierValueCollection(this);
            modifierValues.Add(new ModifierValue(VerticalAlignment.Top, "Top"));
            modifierValues.Add(new ModifierValue(VerticalAlignment.Middle, "Middle"));
            modifierValues.Add(new ModifierValue(VerticalAlignment.Bottom, "Bottom"));
        }

		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;
		
		[Description("The ValueChanged event.")]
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
		private ModifierValueCollection modifierValues;

		[Description("The desktop host owner for this modifier.")]
		private DesktopHost owner;

		[Description("The enabled flag for the modifier.")]
		private bool enabled = true;

		[Description("Latches (e.g. selects) the given value.")]
		public void LatchValue(ModifierValue modifierValue)
		{
			// While InitializeFromStyle runs, this call does nothing: no value changes and no
			// ValueChanged is raised.
			if (!inPopulation)
			{
				foreach (ModifierValue val in this.Values)
				{
					// Each value is compared with ==, so a value that compares equal to none of
					// the three leaves all of them unlatched.
					if (val == modifierValue)
						val.Latched = true;
					else
						val.Latched = false;
				}
				// This is raised after every latch, even when the same value was already latched.
				RaiseValueChangedEvent();
			}
		}

		[Description("Sets the text vertical alignment of a Style.")]
		public void ApplyStyle(Style style)
		{
			foreach(ModifierValue val in this.Values)
			{
				// If no value is latched, the style keeps its current alignment. For example,
				// after InitializeFromStyle with NotSet, nothing is latched. Only the latched
				// value's alignment is written.
				if (val.Latched)
					style.TextProperties.VerticalAlignment = (VerticalAlignment) val.Value;
			}
		}

		[Description("Initializea the modifier using the given style.")]
		public void InitializeFromStyle(Style style)
		{
			inPopulation = true;
					
			// This sets Latched directly rather than through LatchValue, so ValueChanged is not
			// raised. An alignment outside the three values (NotSet) leaves all of them unlatched.
			foreach (ModifierValue val in this.Values)
                val.Latched = style.TextProperties.VerticalAlignment == (VerticalAlignment)val.Value;

            inPopulation = false;
		}
		
		[Description("The enabled flag for the modifier.")]
		public bool Enabled
		{
			get	{ return enabled; }
			set 
			{ 
				// Setting the current value again raises no PropertyChanged. For example, setting
				// true, true, false raises the event once.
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
			get { return "Text Vertical Alignment"; }
		}

		[Description("The values collection of the modifier.")]
		public ModifierValueCollection Values
		{
			get { return modifierValues; }
		}
	}
}
