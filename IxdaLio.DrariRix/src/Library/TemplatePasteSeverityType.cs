namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Template Paste Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Template Paste Severity Type enumeration.")]
	public enum TemplatePasteSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; append new members to keep numbers stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
