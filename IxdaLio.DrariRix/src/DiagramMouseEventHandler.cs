namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with DiagramMouseEventArgs as the arguments.
	/// </summary>
	public delegate void DiagramMouseEventHandler(object sender, DiagramMouseEventArgs e);
}
