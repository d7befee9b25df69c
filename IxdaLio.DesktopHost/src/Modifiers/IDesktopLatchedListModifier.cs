#region Using Directives

using System.ComponentModel;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
	#region IDesktopLatchedListModifier Class

	/// <summary>
	/// Desktop Latched List Modifier interface.
	/// </summary>
	[Description("Desktop Latched List Modifier interface.")]
	public interface IDesktopLatchedListModifier : IDesktopModifier
	{
		/// <summary>
		/// Latches (e.g. selects) the given value.
		/// </summary>
		[Description("Latches (e.g. selects) the given value.")]
		void LatchValue(ModifierValue modifierValue);
		/// <summary>
		/// The ModifierValueCollection for the modifier
		/// </summary>
		[Description("The ModifierValueCollection for the modifier")]
		ModifierValueCollection Values { get; }
	}

	#endregion
}
