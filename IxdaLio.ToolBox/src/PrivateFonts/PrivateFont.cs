/*
 * Names the private fonts; only the splash product title is listed.
 */
namespace IxdaLio.ToolBox.PrivateFonts
{
    #region Using Directives

    using System.ComponentModel;

    #endregion

    [Description("Private Font enumeration.")]
    enum PrivateFont
    {
        SplashProductTitle = 0,
    }
}
