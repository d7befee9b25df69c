/*
 * Page orientation: portrait by default (0), or landscape.
 */
namespace IxdaLio.DrariRix {
	public enum PageOrientation {

		Portrait    = 0,

		Landscape   = 1
	}
}
