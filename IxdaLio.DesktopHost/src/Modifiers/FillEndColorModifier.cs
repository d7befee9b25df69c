using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.ToolBox.ColorPicker;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Fill End Color Modifier class.
    /// </summary>
    [Description("Fill End Color Modifier class.")]
    public sealed class FillEndColorModifier : IDesktopDropModifier
    {
        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        [field: NonSerialized()]
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The ValueChanged event, raised when the value is changed.
        /// </summary>
        [field: NonSerialized()]
        [Description("The ValueChanged event, raised when the value is changed.")]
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
        public FillEndColorModifier(DesktopHost owner)
        {
            this.owner = owner;
            // The colour is black until InitializeFromStyle loads it from a style.
            modifierValue = new ModifierValue
            (
                /*variant*/Color.Black,
                "EndColor",
                /*shortcut*/Shortcut.None
            );
        }

        #endregion // Constructors

        #region Event Handling

        /// <summary>
        /// Sets the fill end color of a Style.
        /// </summary>
        /// <param name="style"></param>
        [Description("Sets the fill end color of a Style.")]
        public void ApplyStyle(Style style)
        {
            // The cast needs Value.Value to hold a Color; every assignment in this class stores
            // one.
            style.FillProperties.EndColor = (Color) Value.Value;
        }


        /// <summary>
        /// Handle the ColorPickerControl Cancelled event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Description("Handle the ColorPickerControl Cancelled event.")]
        private void colorPicker_Cancelled(object sender, EventArgs e)
        {
            if (!inPopulation)
            {
                // On cancel, the value stays unchanged and no ValueChanged is raised.
                ColorPickerControl colorPicker = sender as ColorPickerControl;

                if (colorPicker != null)
                {
                    // The handlers are removed before Dispose, so this modifier gets no more
                    // events from the closed picker. Disposing the control also removes it from
                    // its parent's controls.
                    colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
                    colorPicker.Cancelled -= new EventHandler(colorPicker_Cancelled);
                    colorPicker.Dispose();
                }
            }
        }

        /// <summary>
        /// Handle the ColorPickerControl SelectedColorChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Description("Handle the ColorPickerControl SelectedColorChanged event.")]
        private void colorPicker_SelectedColorChanged(object sender, SelectedColorChangedEventArgs e)
        {
            if (!inPopulation)
            {
                // The value is stored and listeners are told before the picker is torn down. Each
                // picker is used for one choice only.
                Value.Value = e.SelectedColor;
                RaiseValueChangedEvent();

                ColorPickerControl colorPicker = sender as ColorPickerControl;

                if (colorPicker != null)
                {
                    colorPicker.SelectedColorChanged -= new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
                    colorPicker.Cancelled -= new EventHandler(colorPicker_Cancelled);
                    colorPicker.Dispose();
                }
            }
        }

        #endregion // Event Handling
        #region Methods

        /// <summary>
        /// Initializes the modifier using the given style.
        /// </summary>
        /// <param name="style"></param>
        [Description("Initializes the modifier using the given style.")]
        public void InitializeFromStyle(Style style)
        {
            inPopulation = true;
            // Setting Value directly while inPopulation is true keeps picker callbacks from
            // treating this as a user choice.
            Value.Value = style.FillProperties.EndColor;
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
                // Assigning the value to itself leaves the colour unchanged. The button click then
                // re-raises ValueChanged, so the current colour is applied again without opening
                // the picker.
                Value.Value = Value.Value;
                RaiseValueChangedEvent();
            }
        }

        /// <summary>
        /// The drop down UI was clicked for this modifier.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        [Description("The drop down UI was clicked for this modifier.")]
        public void OnDropDown(int x, int y)
        {
            // A new picker is made on each drop-down; the handlers above dispose it after a choice
            // or a cancel.
            ColorPickerControl colorPickerControl = new ColorPickerControl(/*limitColors*/true);
            colorPickerControl.BackColor = SystemColors.Menu;
            colorPickerControl.SelectedColor = (Color) Value.Value;
            // x and y are taken as screen coordinates and turned into client coordinates of the
            // top-level control, which hosts the picker.
            colorPickerControl.Location = owner.TopLevelControl.PointToClient(new Point(x, y));
            // Handlers are attached before the picker is shown, so no choice can be missed.
            colorPickerControl.SelectedColorChanged += new SelectedColorChangedEventHandler(colorPicker_SelectedColorChanged);
            colorPickerControl.Cancelled += new EventHandler(colorPicker_Cancelled);
            owner.TopLevelControl.Controls.Add(colorPickerControl);
            // The picker is brought to the front so it draws above the other child controls.
            // Select gives it focus so it gets keyboard input.
            colorPickerControl.BringToFront();
            colorPickerControl.Select();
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
                // PropertyChanged is raised only when the enabled flag really changes.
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
                return "Fill End Color";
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
