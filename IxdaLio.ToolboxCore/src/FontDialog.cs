using System.ComponentModel;

namespace IxdaLio.ToolboxCore
{
    #region ToolboxItem

    // Keeps this dialog out of the designer toolbox.
    [ToolboxItemAttribute(false)]

    #endregion

    #region Form FontDialog

    /// <summary>
    /// A dialog for setting font.
    /// </summary>
    [Description("Dialog for setting font.")]
    public partial class FontDialog : System.Windows.Forms.FontDialog
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public FontDialog()
        {
        }
    }

    #endregion
}
