#region Using Directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
	#region IDesktopDropModifier Class

	/// <summary>
	/// Desktop Drop Modifier interface
	/// </summary>
	[Description("Desktop Drop Modifier interface")]
	public interface IDesktopDropModifier : IDesktopModifier
	{
		/// <summary>
		/// The button UI was clicked for this modifier.
		/// </summary>
		[Description("The button UI was clicked for this modifier.")]
		void OnClick();

		/// <summary>
		/// The drop down UI was clicked for this modifier.
		/// </summary>
		[Description("The drop down UI was clicked for this modifier.")]
		void OnDropDown(int x, int y);

		/// <summary>
		/// The ModifierValue for the modifier
		/// </summary>
		[Description("The ModifierValue for the modifier")]
		ModifierValue Value { get; }
	}

	#endregion
}
