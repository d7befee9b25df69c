/*
 * Marks a plug point as the start one or the end one.
 */
namespace IxdaLio.DrariRix {
	public enum PlugPointType {
		
		Start		= 0,

		End			= 1
	}
}
