namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with ConnectivityEventArgs as the arguments.
	/// </summary>
	public delegate void ConnectivityEventHandler(object sender, ConnectivityEventArgs e);
}
