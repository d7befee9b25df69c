/*
 * Pairs a control point with a settable geometry primitive.
 */
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix {
	public interface IGeometryControlPoint {
		ControlPoint ControlPoint { get; }
		IGeometryPrimitive Geometry { get; set; }
	}
}
