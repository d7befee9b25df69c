using System;
using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Instance Update Parts enumeration
	/// </summary>
	[System.Flags]
    [Description("Command Instance Update Parts enumeration.")]
	public enum CommandInstanceUpdateParts
	{
        #region Public Fields
        /// <summary>
		///		Updates the Text of the command instance.
		/// </summary>
        UpdateText = 1,

		/// <summary>
		///		Updates the description of the command instance.
		/// </summary>
        UpdateDescription = 2,

		/// <summary>
		///		Updates the state of the command instance.
		/// </summary>
        UpdateState = 4,

		/// <summary>
		///		Updates the image of the command instance.
		/// </summary>
        UpdateImage = 512,

		/// <summary>
		///		Updates the shortcut of the command.
		/// </summary>
        UpdateShortcut = 256,

		/// <summary>
		///		Updates the selection of the list command instance.
		/// </summary>
		UpdateSelection = 8192,

		/// <summary>
		///		Updates the values of the list command instance.
		/// </summary>
		UpdateValues = 4096,

		/// <summary>
		///		Updates the command instance completely.
		/// </summary>
        UpdateComplete = 2147483647,
        #endregion
	}
}
