namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with GenerateUniqueObjectNameEventArgs as the arguments.
	/// </summary>
	public delegate void GenerateUniqueObjectNameEventHandler(object sender, GenerateUniqueObjectNameEventArgs e);
}
