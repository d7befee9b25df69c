using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	///		File Open Menu Item interface.
	/// </summary>
    [Description("File Open Menu Item interface.")]
	public interface IFileOpenMenuItem
    {
        #region Properties
        /// <summary>
		///		Gets or sets if this file open menu item is enabled.
		/// </summary>
        [Description("The enabled flag for the menu item.")]
        bool Enabled
		{
			// This interface does not extend IMenuItem, so only Enabled and Path are reachable
			// through it.
			get; set;
		}

		/// <summary>
		///		The path of the file for this menu item.
		/// </summary>
        [Description("The path for the menu item.")]
        string Path
		{
			get; set;
		}
        #endregion
    }
}
