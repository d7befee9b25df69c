using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	///		File Menu Item interface.
	/// </summary>
    [Description("File Menu Item interface.")]
	public interface IFileMenuItem : IMenuItem
    {
        #region Properties
        /// <summary>
		///		The path of the file for this menu item.
		/// </summary>
        [Description("The path for the menu item.")]
        string Path
		{
			// Everything else comes from IMenuItem; this interface adds only the path.
			get; set;
		}
        #endregion
    }
}
