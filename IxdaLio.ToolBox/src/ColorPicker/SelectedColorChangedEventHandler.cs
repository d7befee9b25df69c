/*
 * Declares the handler signature that receives SelectedColorChangedEventArgs when a selected color
 * changes.
 */
namespace IxdaLio.ToolBox.ColorPicker
{
    #region Using Directives

    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion

    [Description("The SelectedColorChanged event handler.")]
    public delegate void SelectedColorChangedEventHandler(object sender,
        SelectedColorChangedEventArgs e);
}
