/*
 * Move choices that limit an element move to X, Y or both axes.
 */
namespace IxdaLio.DrariRix.Actions {
	public enum ElementMove {

		MoveX       = 0,

		MoveY       = 1,

		MoveXY      = 2
	}
}
