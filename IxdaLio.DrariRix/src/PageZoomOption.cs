/*
 * Zoom choices: whole page or page width, or Constant (-1). No member is 0.
 */
namespace IxdaLio.DrariRix {
	public enum PageZoomOption {
		
		Constant		= -1,

		WholePage		= 1,

		PageWidth		= 2
	}
}
