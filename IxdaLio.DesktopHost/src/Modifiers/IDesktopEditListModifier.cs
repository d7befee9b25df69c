#region Using Directives

using System.Collections.Specialized;
using System.ComponentModel;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
	#region IDesktopEditListModifier Class

	/// <summary>
	/// Desktop Edit List Modifier interface.
	/// </summary>
	[Description("Desktop Edit List Modifier interface.")]
	public interface IDesktopEditListModifier : IDesktopModifier
	{
		/// <summary>
		/// Latches (e.g. selects) the given value.
		/// </summary>
		[Description("Latches (e.g. selects) the given value.")]
		void LatchValue(string latchedValue);
		/// <summary>
		/// The ModifierValue for the modifier
		/// </summary>
		[Description("The ModifierValue for the modifier")]
		ModifierValue Value { get; }
		/// <summary>
		/// The StringCollection of values for the modifier.
		/// </summary>
		[Description("The StringCollection of values for the modifier.")]
		StringCollection Values { get; }
	}

	#endregion
}
