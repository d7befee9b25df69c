using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command User Interface Component interface
	/// </summary>
    [Description("Command User Interface Component interface.")]
	public interface ICommandUserInterfaceComponent
	{
		#region Properties
        /// <summary>
		///		The currently attached command for the given user interface component.
		/// </summary>
        [Description("The currently attached command for the given user interface component.")]
		ICommand AttachedCommand
		{
			// Settable, so a component can be switched to another command.
			// CycadToolStripSplitButton.Component is non-null only when its wrapped control
			// implements this interface.
			get; set;
		}
        #endregion
    }
}
