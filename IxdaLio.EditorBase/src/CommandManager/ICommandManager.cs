using System;
using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Manager interface.
	/// </summary>
    [Description("Command Manager interface.")]
	public interface ICommandManager
	{
		#region Events
        /// <summary>
		///		CommandFired event
		/// </summary>
        [Description("CommandFired event.")]
		event EventHandler CommandFired;
        
		/// <summary>
		///		CommandFiring event
		/// </summary>
        [Description("CommandFiring event.")]
		event EventHandler CommandFiring;
		#endregion

		#region Methods
        /// <summary>
		///		Gets a command from the manager by command name.
		/// </summary>
        [Description("Gets the command object in the manager with the given command name.")]
        ICommand GetCommand(string commandName);

		/// <summary>
		///		Called to make a command container active or inactive.
		/// </summary>
        [Description("Called to make a command container active or inactive.")]
        void MakeContainerActive(ICommandContainer container,bool active);
		#endregion

		#region Properties
        /// <summary>
		///		The active command containers.
		/// </summary>
        [Description("The CommandContainerStack for the active command containers.")]
        CommandContainerStack ActiveCommandContainers
		{
			// Get-only. MakeContainerActive is the interface's member for changing which
			// containers count as active.
			get;
		}
        
		/// <summary>
		///		The interactive edit mode flag.
		/// </summary>
        [Description("The interactive edit mode flag.")]
		bool InteractiveEditMode
		{
			// A plain read-write flag. This interface attaches no event to a change of mode.
			get; set;
		}
		#endregion
	}
}
