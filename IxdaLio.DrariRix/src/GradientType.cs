namespace IxdaLio.DrariRix {
	/// <summary>
	/// The direction of a gradient fill. None (0) is no gradient. The renderer, the style editor
	/// and the toolbar name the same directions differently; those names share one value.
	/// </summary>
	public enum GradientType {

		/// <summary>No gradient.</summary>
		None					= 0,

		/// <summary>Left to right, 0 degrees.</summary>
		Horizontal				= 1,

		/// <summary>Top to bottom, 90 degrees.</summary>
		Vertical				= 2,

		/// <summary>Top-left to bottom-right along the diagonal.</summary>
		ForwardDiagonal			= 3,

		/// <summary>Top-right to bottom-left along the diagonal.</summary>
		BackwardDiagonal		= 4,

		/// <summary>Left to centre to right.</summary>
		HorizontalCenter		= 5,

		/// <summary>Top to centre to bottom.</summary>
		VerticalCenter			= 6,

		/// <summary>Centre to edge.</summary>
		Circular				= 7,

		// Other names for the directions above.
		Unknown					= None,
		LeftRight				= Horizontal,
		HorizontalLinear		= Horizontal,
		LinearHorizontal		= Horizontal,
		H						= Horizontal,
		TopBottom				= Vertical,
		VerticalLinear			= Vertical,
		DiagonalLeft			= ForwardDiagonal,
		RectangularLinear		= ForwardDiagonal,
		DiagonalRight			= BackwardDiagonal,
		ReverseRectangularLinear = BackwardDiagonal,
		HorizontalMirrorLinear	= HorizontalCenter,
		VerticalMirrorLinear	= VerticalCenter,
		Center					= Circular,
		Rectangle				= Circular
	}
}
