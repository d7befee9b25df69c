using System.Collections.Specialized;
using System.ComponentModel;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Desktop List Modifier interface.
    /// </summary>
    [Description("Desktop List Modifier interface.")]
    public interface IDesktopListModifier : IDesktopModifier
    {
        /// <summary>
        /// Latches (e.g. selects) the given value.
        /// </summary>
        [Description("Latches (e.g. selects) the given value.")]
        void LatchValue(int selectedIndex);
        /// <summary>
        /// The ModifierValue for the modifier.
        /// </summary>
        [Description("The ModifierValue for the modifier.")]
        ModifierValue Value { get; }
        /// <summary>
        /// The StringCollection of values for the modifier.
        /// </summary>
        [Description("The StringCollection of values for the modifier.")]
        StringCollection Values { get; }
    }
}
