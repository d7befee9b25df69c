using System;
using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Container interface for simple commands
	/// </summary>
    [Description("Command Container interface for simple commands.")]
	public interface ISimpleCommand : ICommand
	{
		#region Event Handlers
        /// <summary>
		///		Click event of the menu items.
		/// </summary>
        [Description("Click event of the command.")]
        event EventHandler Click;

		/// <summary>
		///		DropDown event of the menu items.
		/// </summary>
        [Description("DropDown event of the command.")]
		event EventHandler DropDown;
		#endregion

		#region Methods
        /// <summary>
		///		Raises the Click event.
		/// </summary>
        [Description("Raises the command's Click event.")]
		void RaiseClickEvent(object sender);

		/// <summary>
		///		Raises the DropDown event.
		/// </summary>
        [Description("Raises the DropDown event.")]
		void RaiseDropDownEvent(object sender);
		#endregion

		#region Properties
        /// <summary>
		///		Gets or sets the flag for a latched menu item.
		/// </summary>
        [Description("The latched flag for the command.")]
		bool Latched
		{
			// Mirrors the Latched flag that IMenuItem and the split button wrapper also carry.
			get; set;
		}
		
		/// <summary>
		///		Gets or sets the shortcut key for the menu item.
		/// </summary>
        [Description("Gets or sets the shortcut key for the command.")]
		System.Windows.Forms.Shortcut Shortcut
		{
			// Uses the same System.Windows.Forms.Shortcut enum as IMenuItem and the split button,
			// so values pass between them unchanged.
			get; set;
		}
		
		/// <summary>
		///		Gets or sets the menu item collection.
		/// </summary>
        [Description("The menu item collection of values for this drop menu command.")]
        SimpleMenuItemCollection Values
		{
			// Settable. The collection accepts any IMenuItemBase, allows duplicates and rejects
			// null.
			get; set;
		}
		#endregion
	}
}
