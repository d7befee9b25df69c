using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	///		Toolbar Item interface, shared by toolbar buttons and lists.
	/// </summary>
    [Description("Toolbar Item interface, shared by toolbar buttons and lists.")]
	public interface IToolbarItem
	{
	}
}
