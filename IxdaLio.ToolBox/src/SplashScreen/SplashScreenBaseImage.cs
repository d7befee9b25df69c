/*
 * Names the three base images a splash screen can use.
 */
namespace IxdaLio.ToolBox.SplashScreen
{
    #region Using Directives

    using System.ComponentModel;

    #endregion

    [Description("Splash Screen Base Image enumeration.")]
    public enum SplashScreenBaseImage
    {
        DiagramImage = 0,
        ProductImage = 1,
        PoweredByImage = 2,
    }
}
