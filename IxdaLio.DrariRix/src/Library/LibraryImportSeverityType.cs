namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Import Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Library Import Severity Type enumeration.")]
	public enum LibraryImportSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; append new members to keep numbers stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
