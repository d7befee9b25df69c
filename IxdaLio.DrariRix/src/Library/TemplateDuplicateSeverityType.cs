namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Template Duplicate Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Template Duplicate Severity Type enumeration.")]
	public enum TemplateDuplicateSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; append new members to keep numbers stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
