/*
 * Alignment within a parent: near, center or far.
 */
namespace IxdaLio.DrariRix {
	public enum ParentAlignment{

		Near                = 0,

		Center              = 1,

        Far                 = 2
	}
}
