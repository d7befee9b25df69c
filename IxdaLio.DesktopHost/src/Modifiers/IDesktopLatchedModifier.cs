using System.ComponentModel;

namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Desktop Latched Modifier interface.
    /// </summary>
    [Description("Desktop Latched Modifier interface.")]
    public interface IDesktopLatchedModifier : IDesktopModifier
    {
        /// <summary>
        /// Sets the latched (e.g. selected) value.
        /// </summary>
        [Description("Sets the latched (e.g. selected) value.")]
        void SetLatched(bool latched);
        /// <summary>
        /// The ModifierValue for the modifier.
        /// </summary>
        [Description("The ModifierValue for the modifier.")]
        ModifierValue Value { get; }
    }
}
