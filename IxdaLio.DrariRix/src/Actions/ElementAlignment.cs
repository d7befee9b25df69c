/*
 * Alignment choices for elements: edges and centers on each axis, pin-point alignment on either
 * axis, and equal spacing horizontally or vertically.
 */
namespace IxdaLio.DrariRix.Actions {
	public enum ElementAlignment {

		Left                        = 0,

		Center                      = 1,

		Right                       = 2,

		Top                         = 3,		

		Middle                      = 4,	

		Bottom                      = 5,

		HorizontalPinpoint          = 6,

		VerticalPinpoint            = 7,

		EqualHorizontal             = 8,

		EqualVertical               = 9
	}
}
