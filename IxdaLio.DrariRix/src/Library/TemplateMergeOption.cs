namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;
	
	/// <summary>
	/// Template Merge Option enumeration.
	/// </summary>
	[DescriptionAttribute("Template Merge Option enumeration.")]
	public enum TemplateMergeOption: int
	{
		/// <summary>
		/// AskUser is 3 here, but it is 4 in LibraryTemplateMergeOption, so map by name.
		/// </summary>
		ReplaceExisting,
		CreateNew,
		UseExisting,
		AskUser
	}
}
