using System;
using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Container interface
	/// </summary>
    [Description("Command Container interface.")]
	public interface ICommand
	{
        #region Events
        /// <summary>
		///		The CommandFired event.
		/// </summary>
        [Description("The CommandFired event.")]
		event EventHandler CommandFired;

		/// <summary>
		///		The CommandFiring event.
		/// </summary>
        [Description("The CommandFiring event.")]
		event EventHandler CommandFiring;
        #endregion

        #region Methods
        /// <summary>
		///		Raises the CommandFired event.
		/// </summary>
        [Description("Raises the CommandFired event.")]
		void RaiseCommandFiredEvent();

		/// <summary>
		///		Raises the CommandFiring event.
		/// </summary>
        [Description("Raises the CommandFiring event.")]
		void RaiseCommandFiringEvent();
        #endregion

        #region Properties
        /// <summary>
		///		The description for the command.
		/// </summary>
        [Description("The description for the command.")]
		string Description
		{
			get; set;
		}
        
		/// <summary>
		///		Determines if the command is enabled.
		/// </summary>
        [Description("Determines if the command is enabled.")]
		bool Enabled
		{
			get; set;
		}
        
		/// <summary>
		///		The name of the command.
		/// </summary>
        [Description("The name of the command.")]
		string Name
		{
			// CommandDictionary keys commands by the name passed to its Add, which is not read
			// from this property, so the two can differ.
			get; set;
		}

		/// <summary>
		///		Gets or sets the container owner for the command.
		/// </summary>
        [Description("Gets or sets the container owner for the command.")]
		ICommandContainer Owner
		{
			// Settable, so a command can point at another container. This interface does not keep
			// Owner in step with that container's Commands dictionary.
			get; set;
		}
        
		/// <summary>
		///		The text for the command.
		/// </summary>
        [Description("The text for the command.")]
		string Text
		{
			get; set;
		}
        #endregion
    }
}
