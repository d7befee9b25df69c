/*
 * Five line cap sizes, from VerySmall (0) to ExtraLarge (4).
 */
namespace IxdaLio.DrariRix {
	public enum LineCapSize {

		VerySmall               = 0,

		Small                   = 1,

		Medium                  = 2, 
	
		Large                   = 3, 
	
		ExtraLarge              = 4
	}
}
