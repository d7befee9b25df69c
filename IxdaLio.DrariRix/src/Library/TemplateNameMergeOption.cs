namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;

	/// <summary>
	/// Template Name Merge Option enumeration.
	/// </summary>
	[DescriptionAttribute("Template Name Merge Option enumeration.")]
	public enum TemplateNameMergeOption: int
	{
		/// <summary>
		/// AskUser is 3 here, unlike the Library template variant where it is 4.
		/// </summary>
		ReplaceExisting,
		CreateNewName,
		UseExisting,
		AskUser
	}
}
