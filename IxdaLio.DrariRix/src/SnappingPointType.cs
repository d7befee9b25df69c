/*
 * Snapping point kinds: frame corners and center, the pin point, and plug, connection or control
 * points.
 */
namespace IxdaLio.DrariRix {
	public enum SnappingPointType {

		FrameTopLeft        = 0,

		FrameBottomRight    = 1,

		FrameCenter         = 2,

		PinPoint            = 3,

		PlugPoints          = 4,

		ConnectionPoints    = 5,

		ControlPoints       = 6
	}
}
