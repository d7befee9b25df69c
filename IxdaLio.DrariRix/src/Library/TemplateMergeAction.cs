namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	using IxdaLio.Serialization;

	/// <summary>
	/// Template Merge Action enumeration.
	/// </summary>
	[DescriptionAttribute("Template Merge Action enumeration.")]
	public enum TemplateMergeAction: int
	{
		/// <summary>
		/// Numbered like LibraryMergeAction's first three members, with no Import member.
		/// </summary>
		Duplicate,
		Paste,
		Drop
	}
}
