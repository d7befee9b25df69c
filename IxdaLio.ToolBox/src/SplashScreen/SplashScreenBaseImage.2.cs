/*
 * Chooses one of three base images, numbered 0 to 2 in declaration order.
 */
using System.ComponentModel;

namespace IxdaLio.ToolBox.SplashScreen
{
    [Description("Splash Screen Base Image enumeration.")]
    public enum SplashScreenBaseImage
    {
        DiagramImage,
        ProductImage,
        PoweredByImage
    }
}
