/*
 * Position of a routing bridge control point: start, middle or end.
 */
namespace IxdaLio.DrariRix {
	public enum RoutingBridgeControlPointType {

		Start       = 0,

		Middle      = 1,

		End         = 2
	}
}
