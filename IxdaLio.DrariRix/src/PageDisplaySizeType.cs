/*
 * Page size presets whose values are fixed, non-sequential codes rather than positions. Stored or
 * exchanged values must keep these exact numbers. Fixed (0) is the zero default.
 */
namespace IxdaLio.DrariRix {
	public enum PageDisplaySizeType {

		Fixed               = 0,

		Letter              = 1,

		Ledger              = 4,

		Legal               = 5, 
	
		LetterRotated       = 75,     
	
		Executive           = 7, 
	
		A2                  = 66, 
	
		A3                  = 8, 
	
		A3Rotated           = 76, 
	
		A4                  = 9, 
	
		A4Rotated           = 77, 
	
		A5                  = 11, 
	
		A5Rotated           = 78, 
	
		A6                  = 70, 
	
		A6Rotated           = 83, 
	
		B4                  = 12, 
	
		B5                  = 13, 
	
		Folio               = 14, 
	
		A3Extra             = 63, 
	
		A5Extra             = 64, 
	
		APlus               = 57, 
	
		BPlus               = 58,
	
		A4Plus              = 60
	}
}
