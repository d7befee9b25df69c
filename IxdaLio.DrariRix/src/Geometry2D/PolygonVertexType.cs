using System;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The kind of a polygon vertex.
	/// </summary>
	public enum PolygonVertexType
	{
		/// <summary>
		/// Not known (the polygon has no direction).
		/// </summary>
		Unknown,
		/// <summary>
		/// The inner angle is below 180 degrees.
		/// </summary>
		Convex,
		/// <summary>
		/// The inner angle is above 180 degrees.
		/// </summary>
		Concave
	}
}
