namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Library Creation Severity Type enumeration.
	/// </summary>
	[DescriptionAttribute("Library Creation Severity Type enumeration.")]
	public enum LibraryCreationSeverityType: int
	{
		/// <summary>
		/// Members are implicit from zero; appending new levels keeps stored values stable.
		/// </summary>
		Warning,
		Error,
		Failure
	}
}
