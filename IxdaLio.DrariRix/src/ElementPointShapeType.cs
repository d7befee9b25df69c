using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The shape drawn for an element point.
	/// </summary>
	public enum ElementPointShapeType
	{
		/// <summary>
		/// Drawn as a square.
		/// </summary>
		Square,
		/// <summary>
		/// Drawn as a circle.
		/// </summary>
		Circle,
		/// <summary>
		/// Drawn as a cross.
		/// </summary>
		Cross,
		/// <summary>
		/// Drawn as a crossed circle.
		/// </summary>
		CrossedCircle,
		/// <summary>
		/// Drawn as a crossed square.
		/// </summary>
		CrossedSquare,
		/// <summary>
		/// Drawn as a diamond.
		/// </summary>
		Diamond,
		/// <summary>
		/// Drawn by the point itself.
		/// </summary>
		Custom,
		// Names used by the element libraries.
		BoxSplit,
		DoubleArrow,
		FilledArrowheadEx,
		SizeableCircle
	}
}
