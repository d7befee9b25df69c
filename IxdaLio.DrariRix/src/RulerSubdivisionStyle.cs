/*
 * Ruler subdivision density from Fine to Sparse, or None.
 */
namespace IxdaLio.DrariRix {
	public enum RulerSubdivisionStyle {
		
		Fine            = 0,

		Normal          = 1,

		Sparse          = 2,
		
		None            = 3
	}
}
