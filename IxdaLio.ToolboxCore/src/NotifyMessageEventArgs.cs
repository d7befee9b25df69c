namespace IxdaLio.ToolboxCore
{
	/// <summary>
	/// The Notify Message Event Handler.
	/// </summary>
	[System.ComponentModel.Description("The Notify Message Event Handler.")]
	public delegate void NotifyMessageEventHandler( object sender, NotifyMessageEventArgs e);

}
