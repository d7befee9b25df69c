/*
 * Exception that carries a TemplatePasteSeverityType along with the message and an optional inner
 * exception. Constructors without a severity argument record Error, and the others record the
 * value passed in. Severity exposes it read-only so callers can tell a plain error from other
 * severities, such as the Failure used for an invalid data object.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	[Description("Template Paste Exception class.")]
	public class TemplatePasteException : Exception
	{
		[Description("The severity for the exception.")]
		private TemplatePasteSeverityType severity;

		/// <summary>
		/// With no severity given, the exception reports Error.
		/// </summary>
		[Description("Constructor.")]
		public TemplatePasteException(string message) : base(message)
		{
			this.severity = TemplatePasteSeverityType.Error;
		}

		[Description("Constructor.")]
		public TemplatePasteException(TemplatePasteSeverityType severity, string message) : base(message)
		{
			this.severity = TemplatePasteSeverityType.Error;

			// Set severity
			this.severity = severity;
		}

		[Description("Constructor.")]
		public TemplatePasteException(string message, Exception inner) : base(message, inner)
		{
			this.severity = TemplatePasteSeverityType.Error;
		}

		[Description("Constructor.")]
		public TemplatePasteException(TemplatePasteSeverityType severity, string message, Exception inner) : base(message, inner)
		{
			this.severity = TemplatePasteSeverityType.Error;
			
			// Set severity
			this.severity = severity;
		}

		[Description("The severity for the exception.")]
		public TemplatePasteSeverityType Severity
		{
			get
			{
				return severity;
			}
		}
	}
}
