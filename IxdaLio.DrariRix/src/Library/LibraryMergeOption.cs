namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;
	
	/// <summary>
	/// Library Merge Option enumeration.
	/// </summary>
	[DescriptionAttribute("Library Merge Option enumeration.")]
	public enum LibraryMergeOption: int
	{
		/// <summary>
		/// ReplaceExisting is zero, so it is the default for an unset field.
		/// </summary>
		ReplaceExisting,
		CreateNew,
		UseExisting
	}
}
