namespace IxdaLio.ToolboxCore
{
	using System.Windows.Forms;

	/// <summary>
	/// Group Item Context Menu Handler delegate.
	/// </summary>
	[System.ComponentModel.Description("Group Item Context Menu Handler delegate.")]
	public delegate void GroupItemContextMenuHandler( object sender, GroupItemContextMenuArgs e);
}
