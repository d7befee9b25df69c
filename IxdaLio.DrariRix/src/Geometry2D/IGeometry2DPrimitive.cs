using System;

using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// A primitive that encloses an area (rectangle, polygon, ellipse, ...).
	/// </summary>
	public interface IGeometry2DPrimitive : IGeometryPrimitive
	{
		/// <summary>
		/// The width; setting it scales the primitive about its center.
		/// </summary>
		IMeasurementUnit Width { get; set; }

		/// <summary>
		/// The height; setting it scales the primitive about its center.
		/// </summary>
		IMeasurementUnit Height { get; set; }

		/// <summary>
		/// Converts the primitive to a path.
		/// </summary>
		Path ToPath();
	}
}
