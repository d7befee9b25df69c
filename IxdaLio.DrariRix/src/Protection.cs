/*
 * Flag set where each bit locks one aspect of an object. Composite members are unions of those
 * bits, for example Location = 1|2, Size = 4|8 and PinPointOffset = 4096|8192.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix {

	/// <summary>
	/// Specifies how a Layer will respond to the action being performed on it.
	/// </summary>
	[Editor(typeof(FlaggedEnumTypeEditor), typeof(UITypeEditor)), Flags]
    public enum Protection {

		None                = 0,

		AspectRatio         = 16,

		EndPoint            = 64,

		/// <summary>
		/// All (32700287) is the OR of every single-bit member in this enum. A new flag is not part
		/// of All unless this value is updated.
		/// </summary>
		All                 = 32700287,

    	FromCombination     = 131072,

		FromConversion      = 4194304,

		FromDeletion        = 32768,

		FromEditingText     = 8388608,

		FromFlippingX       = 512,

		FromFlippingXY      = 1536,

		FromFlippingY       = 1024,

		FromGroup           = 1048576,

		FromRotation        = 256,

		FromSelection       = 16384,

		FromShowingContextMenu = 16777216,

		/// <summary>
		/// 1807 = Location | Size | FromRotation | FromFlippingXY (15 + 256 + 1536).
		/// </summary>
		FromTransformations  = 1807,

		FromUngroup         = 2097152,

		Height              = 8,

		Location            = 3,

		LocationX           = 1,

    	LocationY           = 2,

		PinPointOffset      = 12288,

		PinPointOffsetX     = 4096,

		PinPointOffsetY     = 8192,

		Size                = 12,

		StartPoint          = 32,

    	Width               = 4
    }
}
