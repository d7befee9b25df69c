using System;
using System.Collections.Specialized;
using System.Globalization;
using IxdaLio.DrariRix;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Text Font Size Modifier class.
    /// </summary>
    public sealed class TextFontSizeModifier : IDesktopEditListModifier
    {
        /// <summary>
        /// The in-population semaphore flag for this modifier.
        /// </summary>
        private bool inPopulation;
        /// <summary>
        /// The modifier value for this modifier; it holds the font size as a float.
        /// </summary>
        private ModifierValue modifierValue;
        /// <summary>
        /// The desktop host owner for this modifier
        /// </summary>
        private DesktopHost owner;
        /// <summary>
        /// The string collection of values for this modifier
        /// </summary>
        private StringCollection values;

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The ValueChanged event.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        public TextFontSizeModifier(DesktopHost owner)
        {
            this.owner = owner;
            this.values = new StringCollection();
            this.values.AddRange(new string[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" });
            // A size of 0 means no size is chosen; ApplyStyle then leaves the style's font as it is.
            this.modifierValue = new ModifierValue(0f, "FontSize");
        }

        /// <summary>
        /// Sets the text font size of the given Style.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            float size = (float)this.Value.Value;
            // Face, style and unit come from the current font, so only the size changes.
            if (size > 0 && style.TextProperties.Font != null)
            {
                System.Drawing.Font font = style.TextProperties.Font;
                style.TextProperties.Font = new System.Drawing.Font(font.FontFamily, size, font.Style, font.Unit);
            }
        }

        /// <summary>
        /// Initializes the modifier using the given style.
        /// </summary>
        public void InitializeFromStyle(Style style)
        {
            inPopulation = true;
            this.Value.Value = style.TextProperties.Font != null ? style.TextProperties.Font.Size : 0f;
            inPopulation = false;
        }

        /// <summary>
        /// Sets the latched (e.g. typed or selected) value; text that is no positive number is
        /// ignored.
        /// </summary>
        public void LatchValue(string latchedValue)
        {
            float size;
            if (!inPopulation && float.TryParse(latchedValue, NumberStyles.Float, CultureInfo.CurrentCulture, out size) && size > 0)
            {
                this.Value.Value = size;
                this.RaiseValueChangedEvent();
            }
        }

        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raise the ValueChanged event
        /// </summary>
        private void RaiseValueChangedEvent()
        {
            if (ValueChanged != null)
            {
                this.ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                if (value != this.Enabled)
                {
                    this.enabled = value;
                    this.RaisePropertyChangedEvent("Enabled");
                }
            }
        }

        /// <summary>
        /// The string name for the style affected by this modifier.
        /// </summary>
        public string StyleName
        {
            get
            {
                return "Text Font Size";
            }
        }

        /// <summary>
        /// The value of the modifier.
        /// </summary>
        public ModifierValue Value
        {
            get
            {
                return modifierValue;
            }
        }

        /// <summary>
        /// The StringCollection of values for the modifier.
        /// </summary>
        public StringCollection Values
        {
            get
            {
                return values;
            }
        }
    }
}
