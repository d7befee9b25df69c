using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The size of the shape drawn for an element point.
	/// </summary>
	public enum ElementPointShapeSize
	{
		/// <summary>
		/// Small shape.
		/// </summary>
		Small,
		/// <summary>
		/// Medium shape.
		/// </summary>
		Medium,
		/// <summary>
		/// Large shape.
		/// </summary>
		Large,
		/// <summary>
		/// Size set by the point.
		/// </summary>
		Custom
	}
}
