using IxdaLio.DrariRix;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Template Drop Exception class.
	/// </summary>
	[Description("Template Drop Exception class.")]
	public class TemplateDropException : System.Exception
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateDropException(string message)
			: base(message)	
		{
			// Error is the default severity when the caller gives none.
			severity = TemplateDropSeverityType.Error;
		}
	
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateDropException(TemplateDropSeverityType severity, string message)
			: base(message)
		{
			this.severity = TemplateDropSeverityType.Error;
			// The explicit severity overrides the default set just above.
			this.severity = severity;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateDropException(string message, System.Exception inner)
			: base(message, inner)
		{
			severity = TemplateDropSeverityType.Error;
		}
	
	
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateDropException(TemplateDropSeverityType severity, string message, System.Exception inner)
			: base(message, inner)
		{
			this.severity = TemplateDropSeverityType.Error;
			this.severity = severity;
		}

		/// <summary>
		/// The severity for the exception.
		/// </summary>
		[Description("The severity for the exception.")]
		private TemplateDropSeverityType severity;

		/// <summary>
		/// The severity for the exception.
		/// </summary>
		[Description("The severity for the exception.")]
		public TemplateDropSeverityType Severity
		{
			get
			{
				return severity;
			}
		}
	}
}
