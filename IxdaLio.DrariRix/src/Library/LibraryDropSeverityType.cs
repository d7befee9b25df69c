namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Library Drop Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Library Drop Severity Type enumeration.")]
	public enum LibraryDropSeverityType: int
	{
		/// <summary>
		/// Implicit values start at zero; appending keeps existing numbers unchanged.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
