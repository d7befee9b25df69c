/*
 * Kinds of log output, numbered 0 to 4 in declaration order. Success is 4, above Fatal at 3, so
 * the numbers don't rank severity.
 */
namespace IxdaLio.DrariRix.Logging
{
	using System;
	using System.ComponentModel;

	[DescriptionAttribute("Log Output Type enumeration.")]
	public enum LogOutputType: int
	{
		[DescriptionAttribute("Informational output.")]
		Information,
		[DescriptionAttribute("Warning output.")]
		Warning,
		[DescriptionAttribute("Error output.")]
		Error,
		[DescriptionAttribute("Fatal output.")]
		Fatal,
		[DescriptionAttribute("Success output.")]
		Success
	}
}
