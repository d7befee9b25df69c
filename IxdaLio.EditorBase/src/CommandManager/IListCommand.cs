using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Container interface for list commands
	/// </summary>
    [Description("Command Container interface for list commands.")]
	public interface IListCommand: ICommand
	{
		#region Event Handlers
        /// <summary>
		///		The CancelText event.
		/// </summary>
        [Description("The CancelText event.")]
		event EventHandler CancelText;

		/// <summary>
		///		The SelectedIndexChanged event.
		/// </summary>
        [Description("The SelectedIndexChanged event.")]
		event EventHandler SelectedIndexChanged;

		/// <summary>
		///		The TextChanged event.
		/// </summary>
        [Description("The TextChanged event.")]
		event EventHandler TextChanged;
		#endregion

		#region Methods
        /// <summary>
		///		Raises the CancelText event.
		/// </summary>
        [Description("Raises the CancelText event.")]
		void RaiseCancelTextEvent(object sender);

		/// <summary>
		///		Raises the SelectedIndexChanged event.
		/// </summary>
        [Description("Raises the SelectedIndexChanged event.")]
		void RaiseSelectedIndexChangedEvent(object sender);

		/// <summary>
		///		Raises the TextChanged event.
		/// </summary>
        [Description("Raises the TextChanged event.")]
		void RaiseTextChangedEvent(object sender);
		#endregion

		#region Properties
        /// <summary>
		///		The currently selected index.
		/// </summary>
        [Description("The index of the selected command.")]
		int SelectedIndex
		{
			// The interface declares no range for this index. Setting it and raising
			// SelectedIndexChanged are separate members; RaiseSelectedIndexChangedEvent is the
			// call that announces a change.
			get; set;
		}
		
		/// <summary>
		///		Gets the string collection of the values.
		/// </summary>
        [Description("The StringCollection of values for this list command.")]
		StringCollection Values
		{
			// Get-only, so the StringCollection object itself stays fixed and callers change its
			// contents. IListCommandInstance.Values, by contrast, can be replaced.
			get;
		}
		#endregion
	}
}
