using System;
using System.ComponentModel;
using IxdaLio.DrariRix;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Desktop Modifier interface.
    /// </summary>
    [Description("Desktop Modifier interface.")]
    public interface IDesktopModifier
    {
        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The ValueChanged event.
        /// </summary>
        [Description("The ValueChanged event.")]
        event EventHandler ValueChanged;
        /// <summary>
        /// Applies a change in style for this modifier.
        /// </summary>
        [Description("Applies a change in style for this modifier.")]
        void ApplyStyle(Style style);
        /// <summary>
        /// Initializes the modifier using the given style.
        /// </summary>
        [Description("Initializes the modifier using the given style.")]
        void InitializeFromStyle(Style style);
        /// <summary>
        /// The enabled flag for the modifier.
        /// </summary>
        [Description("The enabled flag for the modifier.")]
        bool Enabled { get; set; }
        /// <summary>
        /// The string name for the style affected by this modifier.
        /// </summary>
        [Description("The string name for the style affected by this modifier.")]
        String StyleName { get; }
    }
}
