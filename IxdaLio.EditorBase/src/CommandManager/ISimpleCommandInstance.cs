using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Simple Command Instance interface
	/// </summary>
    [Description("Simple Command Instance interface.")]
    public interface ISimpleCommandInstance : ICommandInstance
	{
        #region Properties
        /// <summary>
		///		The Command container object.
		/// </summary>
        [Description("The command object for this instance.")]
        ISimpleCommand Command
		{
			// Narrows the command to ISimpleCommand; the list counterpart is
			// IListCommandInstance.Command.
			get; set;
		}
        
		/// <summary>
		///		The ShortcutEnabled flag.
		/// </summary>
        [Description("The flag to indicate if shortcut are enabled.")]
        bool ShortcutEnabled
		{
			// A per-instance switch, separate from the Shortcut value held on ISimpleCommand.
			get; set;
		}
        
		/// <summary>
		///		Gets or sets the show image flag for the command instance.
		/// </summary>
        [Description("The show image flag for this instance.")]
        bool ShowImage
		{
			// ShowImage and ShowText are independent flags, so both may be true or both false.
			get; set;
		}
        
		/// <summary>
		///		Gets or sets the show text flag for the command instance.
		/// </summary>
        [Description("The show text flag for this instance.")]
        bool ShowText
		{
			get; set;
		}
        
		/// <summary>
		///		Gets or sets the text for the command instance.
		/// </summary>
        [Description("The text for this instance.")]
        string Text
		{
			get; set;
		}
        
		/// <summary>
		///		Gets the menu item collection of values.
		/// </summary>
        [Description("The collection of menu item values for this instance.")]
        SimpleMenuItemCollection Values
		{
			// Settable, and typed the same as ISimpleCommand.Values, so an instance may hold a
			// collection other than its command's.
			get; set;
		}
        #endregion
    }
}
