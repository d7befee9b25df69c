/*
 * Flip choices for elements: across X, across Y, or both at once.
 */
namespace IxdaLio.DrariRix.Actions {
	public enum ElementFlip {

		FlipX       = 0,

		FlipY       = 1,

		FlipXY      = 2
	}
}
