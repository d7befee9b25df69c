/*
 * Resize policies inside a group. The same names have different numbers than in ResizeChildren
 * (NoChange is 4 here and 2 there), so convert between the two by name.
 */
namespace IxdaLio.DrariRix {
	public enum ResizeInGroup {

		Scale                   = 0,

		Reposition              = 1,

		UseParentSettings       = 2,

		NoChange                = 4,

		ScaleXRepositionY       = 8,

		ScaleXNoChangeY         = 16,

		RepositionXScaleY       = 32,

		RepositionXNoChangeY    = 64,

		NoChangeXScaleY         = 128,

		NoChangeXRepositionY    = 256
	}
}
