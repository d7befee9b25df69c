namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Library Paste Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Library Paste Severity Type enumeration.")]
	public enum LibraryPasteSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; append new members to keep numbers stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
