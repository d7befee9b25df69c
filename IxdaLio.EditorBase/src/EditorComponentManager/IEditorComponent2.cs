using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.EditorBase.EditorComponentManager
{
	/// <summary>
	///		Editor Component interface
	/// </summary>
    [Description("Editor Component interface")]
	public interface IEditorComponent2: IEditorComponent
	{
		#region Properties
        /// <summary>
        ///		Gets or sets the visibility state of the editor component.
        /// </summary>
        [Description("The editor component's visibility state.")]
		ComponentVisibility ComponentVisibility
		{ 
			// The enum defines only Hidden (0) and Visible (1), but a cast from int can still
			// produce other values.
			get; set;
		}
        #endregion
    }
}
