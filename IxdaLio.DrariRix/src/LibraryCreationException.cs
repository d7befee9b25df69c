using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Library;

namespace IxdaLio.DrariRix 
{
	/// <summary>
	/// Library Creation Exception class.
	/// </summary>
	[Description("Library Creation Exception class.")]
	public class LibraryCreationException : Exception
	{
		/// <summary>
		/// The severity for the exception.
		/// </summary>
		[Description("The severity for the exception.")]
		private LibraryCreationSeverityType severity;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public LibraryCreationException(string message)
			: base(message)
		{
			// Constructors without a severity default to Error, so callers must pass a severity
			// explicitly to report anything milder.
			this.severity = LibraryCreationSeverityType.Error;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public LibraryCreationException(LibraryCreationSeverityType severity, string message)
			: base(message)
		{
			// The Error default is immediately overwritten, so the severity argument always wins.
			this.severity = LibraryCreationSeverityType.Error;
			this.severity = severity;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public LibraryCreationException(string message, Exception inner)
			: base(message, inner)
		{
			this.severity = LibraryCreationSeverityType.Error;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public LibraryCreationException(LibraryCreationSeverityType severity, string message, Exception inner)
			: base(message, inner)
		{
			this.severity = LibraryCreationSeverityType.Error;
			this.severity = severity;
		}
 
		/// <summary>
		/// The severity for the exception.
		/// </summary>
		[Description("The severity for the exception.")]
		public LibraryCreationSeverityType Severity 
		{
			get
			{
				// Severity is set only in the constructors and cannot change after the exception
				// is created.
				return severity;
			}
		}
	}
}
