namespace IxdaLio.DrariRix {

	/// <summary>
	/// Sender and arguments signature, with CollectionEditingStatusChangedEventArgs as the arguments.
	/// </summary>
	public delegate void CollectionEditingStatusChangedEventHandler(object sender, CollectionEditingStatusChangedEventArgs e);
}
