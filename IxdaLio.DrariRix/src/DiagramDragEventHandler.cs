namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with DiagramDragEventArgs as the arguments.
	/// </summary>
	public delegate void DiagramDragEventHandler(object sender, DiagramDragEventArgs e);
}
