using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	///		Menu Item Base interface, shared by menu items, menu lists and separators.
	/// </summary>
    [Description("Menu Item Base interface, shared by menu items, menu lists and separators.")]
	public interface IMenuItemBase
	{
	}
}
