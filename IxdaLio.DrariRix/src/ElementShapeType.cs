using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The kind of shape of an element.
	/// </summary>
	public enum ElementShapeType
	{
		/// <summary>
		/// An element defined by a start and an end point.
		/// </summary>
		OneDimensional,
		/// <summary>
		/// An element defined by a bounding rectangle.
		/// </summary>
		TwoDimensional,
		/// <summary>
		/// A line.
		/// </summary>
		Line,
		/// <summary>
		/// A rectangle.
		/// </summary>
		Rectangle,
		/// <summary>
		/// A paragraph of text.
		/// </summary>
		ParagraphText,
		/// <summary>
		/// A stencil shape.
		/// </summary>
		Stencil,
		/// <summary>
		/// A two-dimensional element whose shape stays as it is: it is moved and rotated, not resized.
		/// </summary>
		Fixed
	}
}
