using System.Collections.Specialized;
using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		List Command Instance interface
	/// </summary>
    [Description("List Command Instance interface.")]
	public interface IListCommandInstance : ICommandInstance
	{
		#region Properties
        /// <summary>
		///		The Command container object.
		/// </summary>
        [Description("The command object for this instance.")]
		IListCommand Command
		{
			// Narrows the command to IListCommand. The instance still reports CommandName through
			// ICommandInstance.
			get; set;
		}
        
		/// <summary>
		///		The SelectedIndex.
		/// </summary>
        [Description("The selected index for this instance.")]
		int SelectedIndex
		{
			// The instance keeps its own index next to IListCommand.SelectedIndex; the
			// UpdateSelection flag (8192) is named for it.
			get; set;
		}
        
		/// <summary>
		///		Gets or sets the selected text for the command instance.
		/// </summary>
        [Description("The selected text for this instance.")]
		string SelectedText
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
		///		Gets the string collection of the values.
		/// </summary>
        [Description("The StringCollection of values for this instance.")]
		StringCollection Values
		{
			// Unlike IListCommand.Values, this is settable, so an instance may hold a different
			// collection from its command. UpdateValues (4096) is the matching flag.
			get; set;
		}
		#endregion
    }
}
