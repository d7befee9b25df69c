namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Template Drop Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Template Drop Severity Type enumeration.")]
	public enum TemplateDropSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; append new members to keep numbers stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
