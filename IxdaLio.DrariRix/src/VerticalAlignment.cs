/*
 * Vertical alignment: top, middle or bottom, with NotSet last at 3.
 */
namespace IxdaLio.DrariRix {
	public enum VerticalAlignment {

		Top             = 0,

		Middle          = 1,

		Bottom          = 2,

		NotSet          = 3
	}
}
