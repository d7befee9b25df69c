/*
 * Size choices that limit a resize to the X axis, the Y axis or both.
 */
namespace IxdaLio.DrariRix.Actions {
	public enum ElementSize {

		SizeX       = 0,

		SizeY       = 1,

		SizeXY      = 2
	}
}
