namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with BroadcastedEventArgs as the arguments.
	/// </summary>
	public delegate void BroadcastedEventHandler(object sender, BroadcastedEventArgs e);
}
