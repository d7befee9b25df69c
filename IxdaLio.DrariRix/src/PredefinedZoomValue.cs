namespace IxdaLio.DrariRix {
	/// <summary>
	/// Listed by name, but the values rise with the figure in each name. Custom is -1.
	/// </summary>
	public enum PredefinedZoomValue {

		Zoom_10			= 1,

		Zoom_100		= 5,

		Zoom_150		= 6,

		Zoom_200		= 7,

		Zoom_25			= 2,

		Zoom_300		= 8,

		Zoom_400		= 9,

		Zoom_50			= 3,

		Zoom_600		= 10,

		Zoom_75			= 4,

		Zoom_Custom		= -1,

		// The host's names for a zoom that is none of the predefined values and for 100%.
		None			= Zoom_Custom,

		OneHundredPercent	= Zoom_100
	}
}
