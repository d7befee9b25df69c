using System;
using System.ComponentModel;

namespace IxdaLio.DesktopHost {
	/// <summary>
	/// Image Export Exception class.
	/// </summary>
	[Description("Image Export Exception class.")]
	public class ImageExportException : Exception {
		#region Member Fields
		/// <summary>
		/// The severity for the exception.
		/// </summary>
		[Description("The severity for the exception.")]
		private ImageExportSeverityType severity;
		#endregion
		#region Functions

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ImageExportException(string message) : base(message) {
			// Severity defaults to Error when none is given.
			this.severity = ImageExportSeverityType.Error;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ImageExportException(ImageExportSeverityType severity, string message) : base(message) {
			// The default is overwritten at once by the given severity.
			this.severity = ImageExportSeverityType.Error;
			this.severity = severity;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ImageExportException(string message, Exception inner) : base(message, inner) {
			this.severity = ImageExportSeverityType.Error;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ImageExportException(ImageExportSeverityType severity, string message, Exception inner) : base(message, inner) {
			this.severity = ImageExportSeverityType.Error;
			this.severity = severity;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The severity for the exception.
		/// </summary>
		[Description("The severity for the exception.")]
		public ImageExportSeverityType Severity {
			get {
				return this.severity;
			}
		}
		#endregion
	}
}
