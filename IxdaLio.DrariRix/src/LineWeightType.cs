/*
 * Line weight presets, with Custom as the zero default.
 */
namespace IxdaLio.DrariRix {
	public enum LineWeightType {     

        Custom      = 0,
        
        Normal      = 1,

        Thin        = 2,

		Thick       = 3
    }
}
