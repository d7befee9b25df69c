namespace IxdaLio.DrariRix {
	/// <summary>
	/// How a grid spaces its lines: following the ruler subdivisions (Fine, Normal, Sparse),
	/// at a fixed interval (Fixed), or not at all (None).
	/// </summary>
	public enum GridSpacingStyle {

		Fine			= 0,

		Normal			= 1,

		Sparse			= 2,

		None			= 3,

		Fixed			= 4,

		// The host's name for Fixed.
		FixedGridLines	= Fixed
	}
}
