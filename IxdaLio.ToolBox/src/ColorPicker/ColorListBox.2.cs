using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxdaLio.ToolBox.ColorPicker
{
    /// <summary>
    /// Color List Box class.
    /// </summary>
    [Description("Color List Box class.")]
    public class ColorListBox : System.Windows.Forms.ListBox
    {
        /// <summary>
        /// Determines if the given key is an input key or not.
        /// </summary>
        [Description("Determines if the given key is an input key or not.")]
        protected override bool IsInputKey(Keys keyData)
        {
            // Return counts as an input key, so the list box receives it instead of the form
            // treating it as a dialog key.
            return (keyData == Keys.Return) || base.IsInputKey(keyData);
        }
    }
}
