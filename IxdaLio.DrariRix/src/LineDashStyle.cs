/*
 * Dash patterns for outlines, declared in name order rather than value order. Solid is 0, so the
 * default is solid. No member uses the values 5 to 9, so those numbers name no pattern.
 */
namespace IxdaLio.DrariRix {
	public enum LineDashStyle {

		Dash                    = 1,

		DashDashDot             = 10,

		DashDot                 = 3,

		DashDotDot              = 4,

		Dot                     = 2,

		Doubledash              = 11,

		DoubledashDoubledashHalfdash    = 14,

		DoubledashHalfdash      = 12,

		DoubledashHalfdashHalfdash      = 13,

		Halfdash                = 19,

		HalfdashDot             = 20,

		HalfdashDotDot          = 21,

		HalfdashHalfdashDot     = 22,

		Solid                   = 0,

		Tripledash              = 15,

		TripledashDash          = 16,

		TripledashDashDash      = 17,

		TripledashTripledashDash        = 18
	}
}
