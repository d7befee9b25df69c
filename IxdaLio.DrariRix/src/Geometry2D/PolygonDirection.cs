using System;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The winding direction of a polygon's vertices.
	/// </summary>
	public enum PolygonDirection
	{
		/// <summary>
		/// No direction (collinear or as many left as right turns).
		/// </summary>
		Singular,
		/// <summary>
		/// The vertices run clockwise.
		/// </summary>
		Clockwise,
		/// <summary>
		/// The vertices run counter-clockwise.
		/// </summary>
		CounterClockwise
	}
}
