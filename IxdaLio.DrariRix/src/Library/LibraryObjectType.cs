namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Library Object Type enumeration.
	/// </summary>
	[DescriptionAttribute("Library Object Type enumeration.")]
	public enum LibraryObjectType: byte
	{
		/// <summary>
		/// Stored as a byte; values are implicit, so Library is zero.
		/// </summary>
		Library,
		Template
	}
}
