namespace IxdaLio.DrariRix.Actions {
	/// <summary>
	/// Values run 0 to 3, and Delete sits alongside the transfers.
	/// </summary>
	public enum ClipboardOperation {

		Cut             = 0,

		Copy            = 1,

		Paste           = 2,

		Delete          = 3,

		// The host's name for Delete on a page.
		DeletePage      = Delete
	};
}
