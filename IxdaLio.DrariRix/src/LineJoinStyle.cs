/*
 * Line join styles: Square is 0 and Round is 2, with nothing at 1.
 */
namespace IxdaLio.DrariRix {
	public enum LineJoinStyle {

		Square          = 0,

		Round           = 2
	}
}
