namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with ContextMenuFilterArgs as the arguments.
	/// </summary>
	public delegate void ContextMenuFilterHandler(object sender, ContextMenuFilterArgs e);
}
