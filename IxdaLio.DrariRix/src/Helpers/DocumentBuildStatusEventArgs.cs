/*
 * Passes a build status to event handlers, either as a status value alone or as progress text.
 * Text always comes with BuildProgressing. Both values are set once in a constructor and can only
 * be read afterwards.
 */
using System.ComponentModel;
namespace IxdaLio.DrariRix.Helpers
{
	[Description("Document Build Status Event Args class.")]
	public class DocumentBuildStatusEventArgs
	{
		[Description("The current status of the build.")]
		private DocumentBuildStatus status;
		[Description("The status string for the build progress.")]
		private string statusString;
		/// <summary>
		/// StatusString stays null with this constructor, so handlers should check Status before
		/// reading the text.
		/// </summary>
		[Description("Constructor.")]
		public DocumentBuildStatusEventArgs(DocumentBuildStatus status)
		{
			this.status = status;
			this.statusString = null;
		}
		[Description("Constructor.")]
		public DocumentBuildStatusEventArgs(string statusString)
		{
			this.status = DocumentBuildStatus.BuildProgressing;
			this.statusString = statusString;
		}
		[Description("The current status of the build.")]
		public DocumentBuildStatus Status {
			get {
				return status;
			}
		}
		[Description("The current status string of the build during progress.")]
		public string StatusString {
			get {
				return statusString;
			}
		}
	}
}
