using System;

namespace IxdaLio.DrariRix {
	/// <summary>
	/// The directions a hit test still has to look in from a point; combinable.
	/// </summary>
	[Flags]
	public enum HitTestDirection {

		None			= 0,

		Left			= 1,

		Right			= 2,

		Top				= 4,

		Bottom			= 8,

		TopLeft			= 16,

		TopRight		= 32,

		BottomLeft		= 64,

		BottomRight		= 128,

		All				= Left | Right | Top | Bottom | TopLeft | TopRight | BottomLeft | BottomRight
	}
}
