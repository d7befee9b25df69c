namespace IxdaLio.DrariRix {
	/// <summary>
	/// The state of a collection being edited in the collection editor.
	/// </summary>
	public enum CollectionEditingStatus {

		EditingStarted			= 0,

		EditingFinishedOk		= 1,

		EditingFinishedCancel	= 2
	}
}
