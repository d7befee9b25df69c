using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.EditorBase.EditorComponentManager
{
	/// <summary>
	///		Editor Component interface
	/// </summary>
    [Description("Editor Component interface")]
	public interface IEditorComponentWithPrint: IEditorComponent
	{
        #region Methods
        /// <summary>
		///		Prints the given page of the editor component.
		/// </summary>
        [Description("Saves the preferences to the Preferences XML node.")]
        void PrintPage2(System.Drawing.Printing.PrintPageEventArgs ev ,int pageNum);
        #endregion
    }
}
