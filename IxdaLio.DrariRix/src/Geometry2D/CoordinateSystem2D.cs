using System;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The origin and axis directions of a page's Cartesian coordinates, named after the
	/// corner (in container coordinates) at which x and y start.
	/// </summary>
	public enum CoordinateSystem2D
	{
		/// <summary>
		/// Origin at the top left, x to the right, y down: the container coordinates.
		/// </summary>
		XMaxYMin,
		/// <summary>
		/// Origin at the bottom left, x to the right, y up.
		/// </summary>
		XMaxYMax,
		/// <summary>
		/// Origin at the bottom right, x to the left, y up.
		/// </summary>
		XMinYMax,
		/// <summary>
		/// Origin at the top right, x to the left, y down.
		/// </summary>
		XMinYMin
	}
}
