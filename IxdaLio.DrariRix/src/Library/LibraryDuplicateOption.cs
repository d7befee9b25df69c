namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;
	
	/// <summary>
	/// Library Duplicate Option enumeration.
	/// </summary>
	[DescriptionAttribute("Library Duplicate Option enumeration.")]
	public enum LibraryDuplicateOption: int
	{
		/// <summary>
		/// Zero, the default, references the existing item rather than duplicating it.
		/// </summary>
		ReferenceExisting,
		CreateDuplicate
	}
}
