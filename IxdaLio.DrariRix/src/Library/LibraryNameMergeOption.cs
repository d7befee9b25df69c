namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;

	/// <summary>
	/// Library Name Merge Option enumeration.
	/// </summary>
	[DescriptionAttribute("Library Name Merge Option enumeration.")]
	public enum LibraryNameMergeOption: int
	{
		/// <summary>
		/// Same order as LibraryMergeOption, so matching members have equal numbers.
		/// </summary>
		ReplaceExisting,
		CreateNewName,
		UseExisting
	}
}
