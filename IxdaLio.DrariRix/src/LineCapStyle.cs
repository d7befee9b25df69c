namespace IxdaLio.DrariRix {
    public enum LineCapStyle {

        Flat                    = 0,

        Square                  = 1,

        Circle                  = 2,

		Triangle                = 3,        

	    /// <summary>
	    /// Diamond, Arrow and Tee skip ahead, so the values do not form a contiguous range.
	    /// </summary>
	    Diamond                 = 19,    

	    Tee                     = 256,    

	    Arrow                   = 20,

	    // The renderers' name for the plain end without a cap.
	    None                    = Flat
    }
}
