/*
 * Four flow directions, used by IElementContainer.LayoutDirection.
 */
namespace IxdaLio.DrariRix {
	public enum LayoutDirection {

		LeftToRight             = 0,

		TopToBottom             = 1,

		RightToLeft             = 2,

		BottomToTop             = 3
	}
}
