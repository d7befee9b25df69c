namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with BubbledEventArgs as the arguments.
	/// </summary>
	public delegate void BubbledEventHandler(object sender, BubbledEventArgs e);
}
