/*
 * Exception that carries a TemplateDuplicateSeverityType alongside its message and optional inner
 * exception. Constructors without a severity argument default it to Error, and the value is fixed
 * at construction and read back through the read-only Severity property.
 */
using System;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix.Library
{
	[System.ComponentModel.Description("Template Duplicate Exception class.")]
	public class TemplateDuplicateException : Exception
	{
		/// <summary>
		/// Set only by a constructor and exposed without a setter, so it stays constant for the
		/// exception's lifetime.
		/// </summary>
		[System.ComponentModel.Description("The severity for the exception.")]
		private TemplateDuplicateSeverityType severity;

		[System.ComponentModel.Description("Constructor.")]
		public TemplateDuplicateException(string message) : base(message)
		{
			this.severity = TemplateDuplicateSeverityType.Error;
		}

		[System.ComponentModel.Description("Constructor.")]
		public TemplateDuplicateException(TemplateDuplicateSeverityType severity, string message) : base(message)
		{
			this.severity = severity;
		}

		[System.ComponentModel.Description("Constructor.")]
		public TemplateDuplicateException(string message, Exception inner) : base(message, inner)
		{
			this.severity = TemplateDuplicateSeverityType.Error;
		}

		[System.ComponentModel.Description("Constructor.")]
		public TemplateDuplicateException(TemplateDuplicateSeverityType severity, string message, Exception inner) : base(message, inner)
		{
			this.severity = severity;
		}

		[System.ComponentModel.Description("The severity for the exception.")]
		public TemplateDuplicateSeverityType Severity {get{return severity;}}
	}
}
