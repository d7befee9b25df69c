namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;

	/// <summary>
	/// Library Template Name Merge Option enumeration.
	/// </summary>
	[DescriptionAttribute("Library Template Name Merge Option enumeration.")]
	public enum LibraryTemplateNameMergeOption: int
	{
		/// <summary>
		/// Same numbering as LibraryTemplateMergeOption; Skip is 3 and AskUser is 4.
		/// </summary>
		ReplaceExisting,
		CreateNewName,
		UseExisting,
		Skip,
		AskUser
	}
}
