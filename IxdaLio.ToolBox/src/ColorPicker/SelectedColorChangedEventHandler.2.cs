/*
 * Delegate signature for handlers that receive the newly selected color together with its sender.
 */
using System.ComponentModel;

namespace IxdaLio.ToolBox.ColorPicker
{
	[Description("The SelectedColorChanged event handler.")]
    public delegate void SelectedColorChangedEventHandler(object sender, SelectedColorChangedEventArgs e);
}
