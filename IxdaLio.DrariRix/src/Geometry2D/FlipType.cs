using System;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The axes a TransformFlip mirrors.
	/// </summary>
	public enum FlipType
	{
		/// <summary>
		/// No mirroring.
		/// </summary>
		NoFlip,
		/// <summary>
		/// Mirrors the x coordinates.
		/// </summary>
		FlipX,
		/// <summary>
		/// Mirrors the y coordinates.
		/// </summary>
		FlipY,
		/// <summary>
		/// Mirrors both coordinates.
		/// </summary>
		FlipXY
	}
}
