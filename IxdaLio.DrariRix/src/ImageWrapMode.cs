/*
 * How an image fills an area: tiled, tiled with flips, clamped or scaled.
 */
namespace IxdaLio.DrariRix {
    public enum ImageWrapMode {

		Tile			        = 0, 

	    TileFlipX		        = 1,

		TileFlipY		        = 2, 

		TileFlipXY		        = 3, 

	    Clamp			        = 4,

		Scaled			        = 5,
    }
}
