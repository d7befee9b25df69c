/*
 * Resize policies for children, whole or per axis. Scale is 0, so it cannot be tested as a bit.
 */
namespace IxdaLio.DrariRix {
	public enum ResizeChildren {

		Scale                   = 0,

		Reposition              = 1,

		NoChange                = 2,

		ScaleXRepositionY       = 4,

		ScaleXNoChangeY         = 8,

		RepositionXScaleY       = 16,

		RepositionXNoChangeY    = 32,

		NoChangeXScaleY         = 64,

		NoChangeXRepositionY    = 128
	}
}
