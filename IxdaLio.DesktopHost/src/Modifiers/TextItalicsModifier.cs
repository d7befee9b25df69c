using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Text Italics Modifier class.
    /// </summary>
    [Description("Text Italics Modifier class.")]
    public sealed class TextItalicsModifier : IDesktopLatchedModifier
    {
        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        [field: NonSerialized()]
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ValueChanged event.
        /// </summary>
        [field: NonSerialized()]
        [Description("The ValueChanged event.")]
        public event EventHandler ValueChanged;

        #region Instance Variables

        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        [Description("The enabled flag for the modifier.")]
        private bool enabled = true;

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

        #endregion // Instance Variables

        #region Constructors and Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public TextItalicsModifier(DesktopHost owner)
        {
            this.owner = owner;
            modifierValue = new ModifierValue
            (
                /*variant*/null,
                "Italics",
                /*shortcut*/Shortcut.CtrlI
            );
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Sets the text to use italics for the given Style.
        /// </summary>
        /// <param name="style"></param>
        [Description("Sets the text to use italics for the given Style.")]
        public void ApplyStyle(Style style)
        {
            // TextProperties.Font must not be null here, unlike in InitializeFromStyle.
            if (modifierValue.Latched)
            {
                // Only the Italic flag is added. Other style flags such as bold are kept, and the
                // new Font takes its family and size from the current one.
                style.TextProperties.Font = new Font
                (
                    style.TextProperties.Font, 
                    FontHelper.FindBestStyle
                    (
                        style.TextProperties.Font.FontFamily, 
                        style.TextProperties.Font.Style | FontStyle.Italic
                    )
                );
            }
            else
            {
                // Only the Italic flag is cleared; other style flags are kept.
                style.TextProperties.Font = new Font
                (
                    style.TextProperties.Font, 
                    FontHelper.FindBestStyle
                    (
                        style.TextProperties.Font.FontFamily, 
                        style.TextProperties.Font.Style & ~FontStyle.Italic
                    )
                );
            }
        }

        /// <summary>
        /// Initializes the modifier using the given style.
        /// </summary>
        /// <param name="style"></param>
        [Description("Initializes the modifier using the given style.")]
        public void InitializeFromStyle(Style style)
        {
            // While inPopulation is true, SetLatched does nothing and raises no ValueChanged.
            // Reading a style therefore cannot come back as a user change.
            inPopulation = true;
            // A style without a font counts as not italic.
            if (style.TextProperties.Font != null)
            {
                // Latched is set directly, so populating never raises ValueChanged.
                Value.Latched = style.TextProperties.Font.Italic;
            }
            else
            {
                Value.Latched = false;
            }
            inPopulation = false;
        }

        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        /// <param name="propertyName"></param>
        [Description("Raise the PropertyChanged event")]
        private void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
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
        /// Sets the latched (e.g. selected) value.
        /// </summary>
        /// <param name="latched"></param>
        [Description("Sets the latched (e.g. selected) value.")]
        public void SetLatched(bool latched)
        {
            if (!inPopulation)
            {
                // This is the user path: the latch changes first and listeners are notified after.
                modifierValue.Latched = latched;
                RaiseValueChangedEvent();
            }
        }

        #endregion //  Methods

        #region Properties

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
                // PropertyChanged is raised only when the value really changes.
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
                return "Text Italics";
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
        #endregion // Properties
    }
}
