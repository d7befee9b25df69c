using System.ComponentModel;

namespace IxdaLio.EditorBase.DocumentManager
{
	/// <summary>
	///		Document interface
	/// </summary>
    [Description("Document interface")]
	public interface IDocument
	{
		#region Properties
        /// <summary>
		///		Gets the document name.
		/// </summary>
        [Description("The name for the document")]
		string DocumentName
		{
			// Get-only, so the name cannot be changed through this interface.
			get;
		}
		#endregion
	}
}
