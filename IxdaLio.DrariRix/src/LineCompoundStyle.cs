/*
 * Compound line patterns of two or three parallel lines in thin and thick mixes. OneLine is 10,
 * not 0, so the zero default is TwoLines.
 */
namespace IxdaLio.DrariRix {
	public enum LineCompoundStyle {

		TwoLines                = 0,

		TwoThinLines            = 1,

		TwoThickLines           = 2,

		ThickLineThinLine       = 3, 
	
		ThinLineThickLine       = 4, 
	
		ThreeLines              = 5, 
	
		ThreeThinLines          = 6, 
	
		ThreeThickLines         = 7, 
	
		ThinLineThickLineThinLine       = 8, 
	
		ThickLineThinLineThickLine      = 9,  

		OneLine                         = 10
	}
}
