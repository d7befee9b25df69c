/*
 * A ListBox that reports Return as an input key, so its KeyDown handlers receive it.
 */
using System.Windows.Forms;

namespace IxdaLio.ToolBox.ColorPicker
{
    public class ColorListBox : ListBox
    {
        protected override bool IsInputKey( Keys keyData )
        {
            if ( keyData == Keys.Return )
                return true;

            return base.IsInputKey( keyData );
        }
    }
}
