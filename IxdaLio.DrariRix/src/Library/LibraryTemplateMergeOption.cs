namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;

	/// <summary>
	/// Library Template Merge Option enumeration.
	/// </summary>
	[DescriptionAttribute("Library Template Merge Option enumeration.")]
	public enum LibraryTemplateMergeOption: int
	{
		/// <summary>
		/// The first three members match LibraryMergeOption numerically; Skip is 3 and AskUser is
		/// 4.
		/// </summary>
		ReplaceExisting,
		CreateNew,
		UseExisting,
		Skip,
		AskUser
	}
}
