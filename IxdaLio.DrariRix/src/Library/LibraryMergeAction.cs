namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	using IxdaLio.Serialization;

	/// <summary>
	/// Library Merge Action enumeration.
	/// </summary>
	[DescriptionAttribute("Library Merge Action enumeration.")]
	public enum LibraryMergeAction: int
	{
		/// <summary>
		/// Unlike TemplateMergeAction, this also has Import; the shared members have matching
		/// numbers.
		/// </summary>
		Duplicate,
		Paste,
		Drop,
		Import
	}
}
