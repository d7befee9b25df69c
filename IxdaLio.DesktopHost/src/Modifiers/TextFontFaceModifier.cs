using System;
using System.Collections.Specialized;
using IxdaLio.DrariRix;
using System.Drawing;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Text Font Face Modifier class.
    /// </summary>
    public sealed class TextFontFaceModifier : IDesktopListModifier
    {
        /// <summary>
        /// The in-population semaphore flag for this modifier.
        /// </summary>
        private bool inPopulation;
        /// <summary>
        /// The modifier value for this modifier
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
        public TextFontFaceModifier(DesktopHost owner)
        {
            this.owner = owner;
            this.values = new StringCollection();

            // Values is filled once, at construction. The modifier's Value stores an index into
            // it, not a face name.
            System.Drawing.Text.InstalledFontCollection installedFonts = new System.Drawing.Text.InstalledFontCollection();
            foreach (System.Drawing.FontFamily family in installedFonts.Families)
            {
                this.values.Add(family.Name);
            }
            // An index of -1 means no face is chosen; ApplyStyle then leaves the style's font as
            // it is.
            this.modifierValue = new ModifierValue(-1, "FontFace");
        }

        /// <summary>
        /// Sets the text font face of the given Style.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            // Value must hold a boxed int for this cast. Any index other than -1 must lie within
            // Values.
            if ((int)this.Value.Value != -1)
            {
                // The requested style is the current font's style; FindBestStyle gets that request
                // and the chosen family and returns the style actually used.
                FontStyle fontStyle = IxdaLio.ToolboxCore.FontHelper.FindBestStyle(new System.Drawing.FontFamily(this.Values[(int)this.Value.Value]), style.TextProperties.Font.Style);
                // Size and unit come from the current font, so only the face and style change.
                try
                {
                    // Only the Font construction is guarded; if it throws, the style keeps its
                    // previous font.
                    style.TextProperties.Font = new System.Drawing.Font(this.Values[(int)this.Value.Value], style.TextProperties.Font.Size, fontStyle, style.TextProperties.Font.Unit);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Initializes the modifier using the given style.
        /// </summary>
        public void InitializeFromStyle(Style style)
        {
            // While the flag is set, LatchValue does nothing, so selection changes caused by this
            // sync raise no ValueChanged.
            inPopulation = true;
            if (style.TextProperties.Font != null)
            {
                // If the font's name is not among the installed faces, Value keeps whatever index
                // it held before.
                for (int i = 0; i < this.Values.Count; i++)
                {
                    if (style.TextProperties.Font.Name == this.Values[i])
                    {
                        this.Value.Value = i;
                        break;
                    }
                }
            }
            else
            {
                // A style with no font clears the selection.
                this.Value.Value = -1;
            }
            inPopulation = false;
        }

        /// <summary>
        /// Sets the latched (e.g. selected) value
        /// </summary>
        public void LatchValue(int selectedIndex)
        {
            // The index is stored unchecked; ValueChanged is raised even when it equals the
            // current one.
            if (!inPopulation)
            {
                this.Value.Value = selectedIndex;
                this.RaiseValueChangedEvent();
            }
        }

        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventArgs eventArgs = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, eventArgs);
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
                return "Text Font Face";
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
