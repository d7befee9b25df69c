/*
 * Defines an exception for library drop failures that carries a severity along with the message
 * and an optional inner exception. Constructors without a severity argument default it to Error.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	[Description("Library Drop Exception class.")]	
	public class LibraryDropException: Exception
    {
		/// <summary>
		/// Fixed at construction; only the Severity getter exposes it.
		/// </summary>
		[Description("The severity for the exception.")]
		private LibraryDropSeverityType severity;

		[Description("Constructor.")]
		public LibraryDropException(string message) : base(message)
		{
			severity = LibraryDropSeverityType.Error;
		}
		
		[Description("Constructor.")]
		public LibraryDropException(LibraryDropSeverityType severity, string message) : base(message)
		{
			this.severity = severity;
		}

		[Description("Constructor.")]
		public LibraryDropException(string message, Exception inner) : base(message, inner)
		{
			severity = LibraryDropSeverityType.Error;
		}

		[Description("Constructor.")]
		public LibraryDropException(LibraryDropSeverityType severity, string message, Exception inner) : base(message, inner)
		{
			this.severity = severity;
		}

		[Description("The severity for the exception.")]
		public LibraryDropSeverityType Severity
		{
			get
			{
				return this.severity;
			}
		}
	}
}
