namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Library Duplicate Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Library Duplicate Severity Type enumeration.")]
	public enum LibraryDuplicateSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; append new members to keep numbers stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
