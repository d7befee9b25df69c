/*
 * Exception that carries a LibraryPasteSeverityType along with the message and an optional inner
 * exception. Constructors without a severity argument record Error, and the others record the
 * value passed in. Severity exposes it read-only so handlers can react according to how serious
 * the failed paste was.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	[Description("Library Paste Exception class.")]
	public class LibraryPasteException : Exception
	{
		[Description("The severity for the exception.")]
		private LibraryPasteSeverityType severity;

		/// <summary>
		/// With no severity given, the exception reports Error.
		/// </summary>
		[Description("Constructor.")]
		public LibraryPasteException(string message) : base(message)
		{
			this.severity = LibraryPasteSeverityType.Error;
		}

		[Description("Constructor.")]
		public LibraryPasteException(LibraryPasteSeverityType severity, string message) : base(message)
		{
			this.severity = LibraryPasteSeverityType.Error;

			// Set severity
			this.severity = severity;
		}

		[Description("Constructor.")]
		public LibraryPasteException(string message, Exception inner) : base(message, inner)
		{
			this.severity = LibraryPasteSeverityType.Error;
		}

		[Description("Constructor.")]
		public LibraryPasteException(LibraryPasteSeverityType severity, string message, Exception inner) : base(message, inner)
		{
			this.severity = LibraryPasteSeverityType.Error;

			// Set severity
			this.severity = severity;
		}

		[Description("The severity for the exception.")]
		public LibraryPasteSeverityType Severity
		{
			get
			{
				return severity;
			}
		}
	}
}
