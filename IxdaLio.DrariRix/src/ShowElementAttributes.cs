/*
 * Flag set used by IDiagramHost.ShowElementAttributes. Composites are unions of the single bits,
 * and bits 32 and 128 are unused.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix {

	/// <summary>
	/// Specifies the attributes of an element that are shown different colors on screen, in the 
	/// element color properties.
	/// </summary>
	[Editor(typeof(FlaggedEnumTypeEditor), typeof(UITypeEditor)), Flags]
    public enum ShowElementAttributes {
		
		None                    = 0,

		PinPoint                = 1,

		RotationPoints          = 2,

		/// <summary>
		/// ForRotation = 3, ForResizing = 12, and their union ForRotationAndResizing = 15.
		/// </summary>
		ForRotation				= RotationPoints | PinPoint,

    	Frame                   = 4,

		ResizeHandles           = 8,

		ForResizing				= Frame | ResizeHandles,

		ForRotationAndResizing  = ForResizing | ForRotation,

		PlugPoints              = 16,

		/// <summary>
		/// AllPoints = 859 (1+2+8+16+64+768) and leaves out Frame. All below adds Frame, giving
		/// 863.
		/// </summary>
		AllPoints               = PinPoint | RotationPoints | ResizeHandles | PlugPoints | ConnectionPoints | AllControlPoints,

    	ConnectionPoints        = 64,

		GeometryControlPoints   = 256,

		CustomControlPoints     = 512,

		AllControlPoints        = CustomControlPoints | GeometryControlPoints,

		/// <summary>
		/// AllExceptResizing = 851, which is AllPoints without ResizeHandles (859 - 8). Frame is
		/// also absent.
		/// </summary>
		AllExceptResizing       = AllControlPoints | GeometryControlPoints | ConnectionPoints | PlugPoints | ForRotation,

		All                     = PinPoint | Frame | ConnectionPoints | AllControlPoints |
            RotationPoints | ResizeHandles | PlugPoints
	}
}
