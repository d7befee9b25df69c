namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Library Export Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Library Export Severity Type enumeration.")]
	public enum LibraryExportSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; append new members to keep numbers stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
