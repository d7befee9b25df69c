using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// What the user and the program may do with an element; Element.CheckCapabilities tests these flags.
	/// </summary>
	[Flags]
	public enum ElementCapabilities : long
	{
		/// <summary>
		/// Nothing may be done.
		/// </summary>
		None = 0,
		CanSelect = 1L << 0,
		CanChangeLocationX = 1L << 1,
		CanChangeLocationY = 1L << 2,
		CanChangeWidth = 1L << 3,
		CanChangeHeight = 1L << 4,
		CanChangeAspectRatio = 1L << 5,
		CanRotate = 1L << 6,
		CanFlipX = 1L << 7,
		CanFlipY = 1L << 8,
		CanChangePinPointOffsetX = 1L << 9,
		CanChangePinPointOffsetY = 1L << 10,
		CanChangeStartPoint = 1L << 11,
		CanChangeEndPoint = 1L << 12,
		CanGroup = 1L << 13,
		CanBeGrouped = 1L << 14,
		CanCombine = 1L << 15,
		CanConvert = 1L << 16,
		CanEditText = 1L << 17,
		CanHaveText = 1L << 18,
		CanShowContextMenu = 1L << 19,
		CanHaveConnectionPoints = 1L << 20,
		CanHavePlugPoints = 1L << 21,
		CanHavePinPoint = 1L << 22,
		CanHaveFixedSize = 1L << 23,
		CanChangeBackColor = 1L << 24,
		CanChangeForeColor = 1L << 25,
		CanChangeLineColor = 1L << 26,
		CanChangeLineWeight = 1L << 27,
		CanChangeOpacity = 1L << 28,
		/// <summary>
		/// The start plug may be moved.
		/// </summary>
		MovePlugStart = 1L << 29,
		/// <summary>
		/// The end plug may be moved.
		/// </summary>
		MovePlugEnd = 1L << 30,
		/// <summary>
		/// The outline is always drawn by the element's own paint code.
		/// </summary>
		AlwaysUseCustomPaintOutline = 1L << 31,
		CanChangeLocation = CanChangeLocationX | CanChangeLocationY,
		CanChangeSize = CanChangeWidth | CanChangeHeight,
		CanFlipXY = CanFlipX | CanFlipY,
		CanChangePinPointOffset = CanChangePinPointOffsetX | CanChangePinPointOffsetY,
		/// <summary>
		/// Every capability an element may have (no drawing behaviour flags).
		/// </summary>
		CanDoAll = CanSelect | CanChangeLocation | CanChangeSize | CanChangeAspectRatio | CanRotate | CanFlipXY |
			CanChangePinPointOffset | CanChangeStartPoint | CanChangeEndPoint | CanGroup | CanBeGrouped | CanCombine |
			CanConvert | CanEditText | CanHaveText | CanShowContextMenu | CanHaveConnectionPoints | CanHavePlugPoints |
			CanHavePinPoint | CanHaveFixedSize | CanChangeBackColor | CanChangeForeColor | CanChangeLineColor |
			CanChangeLineWeight | CanChangeOpacity | MovePlugStart | MovePlugEnd,
		/// <summary>
		/// Same as CanDoAll.
		/// </summary>
		AllPrimaryCapabilities = CanDoAll
	}
}
