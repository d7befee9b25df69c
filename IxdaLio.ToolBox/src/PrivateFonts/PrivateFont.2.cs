/*
 * An internal enum with one member that names a private font.
 */
using System.ComponentModel;
using System.Drawing;

namespace IxdaLio.ToolBox.PrivateFonts
{
    [Description("Private Font enumeration.")]
    internal enum PrivateFont
    {
        SplashProductTitle
    }
}
