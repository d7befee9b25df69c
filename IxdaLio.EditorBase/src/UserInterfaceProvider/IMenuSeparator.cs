using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	///		Menu Separator interface.
	/// </summary>
    [Description("Menu Separator interface.")]
	public interface IMenuSeparator : IMenuItemBase
	{
	}
}
