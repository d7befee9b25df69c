/*
 * Mouse event kinds, from enter and leave to clicks and double clicks.
 */
namespace IxdaLio.DrariRix {
	public enum MouseEventType {

		MouseEnter		= 0,
		
		MouseLeave		= 1,
		
		MouseMove		= 2,
		
		MouseHover		= 3,
		
		MouseDown		= 4,
		
		MouseUp			= 5,
		
		Click			= 6,
		
		DoubleClick		= 7
	}
}
