using System;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// A primitive with a start and an end (line, polyline, curve, arc).
	/// </summary>
	public interface IGeometry1DPrimitive : IGeometryPrimitive
	{
		/// <summary>
		/// The first point.
		/// </summary>
		Point2D StartPoint { get; set; }

		/// <summary>
		/// The last point.
		/// </summary>
		Point2D EndPoint { get; set; }

		/// <summary>
		/// Indicates whether the end joins the start.
		/// </summary>
		bool Closed { get; }

		/// <summary>
		/// Returns the primitive run from its end to its start.
		/// </summary>
		IGeometry1DPrimitive ReverseStartAndEndPoints();

		/// <summary>
		/// Converts the primitive to a path.
		/// </summary>
		Path ToPath(bool closeFigure);
	}
}
