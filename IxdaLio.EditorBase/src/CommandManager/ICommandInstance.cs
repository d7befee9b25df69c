using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Instance interface
	/// </summary>
    [Description("Command Instance interface.")]
	public interface ICommandInstance
	{
		#region Events
        /// <summary>
		///		The PropertyChanged event.
		/// </summary>
        [Description("The PropertyChanged event.")]
        event PropertyChangedEventHandler PropertyChanged;
		#endregion
		
		#region Methods
        /// <summary>
		///		Updates the UI when changes are made to the command.
		/// </summary>
		/// <param name="updateParts">What parts of the UI to update - use CommandInstanceUpdateParts to select them.</param>
        [Description("Updates the UI when changes are made to the command.")]
        void UpdateUI(int updateParts);
		#endregion

        #region Properties
        /// <summary>
		///		The CommandManager object.
		/// </summary>
        [Description("The command manager object for this instance.")]
        ICommandManager CommandManager
		{
			// UpdateUI takes CommandInstanceUpdateParts flags as an int, so parts combine with OR.
			// For example, UpdateText | UpdateState is 1 | 4 = 5, and UpdateImage | UpdateShortcut
			// is 512 | 256 = 768.
			get; set;
		}

		/// <summary>
		///		The CommandName.
		/// </summary>
        [Description("The command name for this instance.")]
		string CommandName
		{
			// Get-only. An instance names its command, and ICommandManager.GetCommand turns that
			// name into the ICommand.
			get;
		}

		/// <summary>
		///		Gets or sets the description text for the command instance.
		/// </summary>
        [Description("The description text for this instance.")]
		string Description
		{
			// The instance keeps its own description next to ICommand.Description; the
			// UpdateDescription flag (2) is named for it.
			get; set;
		}
        #endregion
    }
}
