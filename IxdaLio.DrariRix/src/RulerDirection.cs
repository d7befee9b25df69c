/*
 * Ruler direction: near to far (0) or far to near (1).
 */
namespace IxdaLio.DrariRix {
	public enum RulerDirection {

		NearToFar		= 0,

		FarToNear		= 1,
	}
}
