namespace IxdaLio.DrariRix {
	/// <summary>
	/// The cursor shown over an element. Default is 0 (ElementBehavior stores only non-zero values).
	/// The screen host and the web image map name some cursors differently; those names share
	/// the value of the same cursor.
	/// </summary>
	public enum CursorStyle {

		Default				= 0,

		None				= 1,

		ApplicationDefault	= 2,

		Arrow				= 3,

		Cross				= 4,

		Hand				= 5,

		Busy				= 6,

		Text				= 7,

		Help				= 8,

		ResizeNS			= 9,

		ResizeWE			= 10,

		ResizeNESW			= 11,

		ResizeNWSE			= 12,

		ResizeAll			= 13,

		User				= 14,

		// Other names for the cursors above.
		Crosshair			= Cross,
		Wait				= Busy,
		QuestionArrow		= Help,
		Move				= ResizeAll,
		ResizeN				= ResizeNS,
		ResizeW				= ResizeWE,
		ResizeNE			= ResizeNESW,
		ResizeNW			= ResizeNWSE
	}
}
