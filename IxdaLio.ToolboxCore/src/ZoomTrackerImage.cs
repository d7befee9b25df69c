namespace IxdaLio.ToolboxCore
{

	/// <summary>
	/// Zoom Tracker Image enumeration.
	/// </summary>
	[System.ComponentModel.Description("Zoom Tracker Image enumeration.")]
	public enum ZoomTrackerImage
	{
		/// <summary>
		/// Blue chip image.
		/// </summary>
		BlueChip,
		/// <summary>
		/// Blue diamond image.
		/// </summary>
		BlueDiamond,
		/// <summary>
		/// Blue globe image.
		/// </summary>
		BlueGlobe,
		/// <summary>
		/// Green chip image.
		/// </summary>
		GreenChip,
		/// <summary>
		/// Green diamond image.
		/// </summary>
		GreenDiamond,
		/// <summary>
		/// Green globe image.
		/// </summary>
		GreenGlobe,
		/// <summary>
		/// Red chip image.
		/// </summary>
		RedChip,
		/// <summary>
		/// Red diamond image.
		/// </summary>
		RedDiamond,
		/// <summary>
		/// Red globe image.
		/// </summary>
		RedGlobe
	}
}
