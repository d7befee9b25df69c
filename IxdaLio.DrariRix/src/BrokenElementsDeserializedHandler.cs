namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with BrokenElementsDeserializedArgs as the arguments.
	/// </summary>
	public delegate void BrokenElementsDeserializedHandler(object sender, BrokenElementsDeserializedArgs e);
}
