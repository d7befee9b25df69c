using System.ComponentModel;


namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Container interface
	/// </summary>
    [Description("Command Container interface")]
	public interface ICommandContainer
	{
		#region Methods
        /// <summary>
		///		Initializes the commands for the command container.
		/// </summary>
        [Description("Initializes the commands for the command container.")]
		void InitializeCommands();
		#endregion
        
		#region Properties
        /// <summary>
		///		Gets the command dictionary for the commands.
		/// </summary>
        [Description("The CommandDictionary of the commands in this container")]
		CommandDictionary Commands
		{
			// Get-only, so the dictionary cannot be replaced through this interface. Its contents
			// change through CommandDictionary's Add, Remove and indexer.
			get;
		}
        
		/// <summary>
		///		Gets or sets the image base ID for this container.
		/// </summary>
        [Description("The image base ID for this container.")]
		int ImageBaseID
		{
			get; set;
		}
        
		/// <summary>
		///		Gets the image list of the command images.
		/// </summary>
        [Description("The command ImageList for the commands in this container")]
		IxdaLio.ToolboxCore.SimpleImageList ImageList
		{
			get;
		}
		#endregion
	}
}
