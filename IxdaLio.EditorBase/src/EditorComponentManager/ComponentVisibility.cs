using System.ComponentModel;

namespace IxdaLio.EditorBase.EditorComponentManager
{
	/// <summary>
	///		Component Visibility enumeration
	/// </summary>
    [Description("Component Visibility enumeration.")]
	public enum ComponentVisibility : int
	{
        #region Public Fields
        /// <summary>
		///		The component is hidden.
		/// </summary>
        Hidden = 0,
		/// <summary>
		///		The component is visible.
		/// </summary>
        Visible = 1,
        #endregion
	}
}
