/*
 * Checks that the shared image provider returns an image for known file names. An unknown name
 * must give back the very same object as the Redex.bmp image, which is itself distinct from a
 * named image.
 */
using DorneNor.ImageProvider;
using Xunit;

namespace ScientificComputing.Tests.Base
{
    public class ImageProviderJobTests
    {
        [Fact]
        public void GetImageReturnsNamedImageOrFallback()
        {
            ImageProvider provider = ImageProvider.GetInstance;
            Assert.NotNull(provider.GetImage("HomeClipCopy.png"));
            Assert.NotNull(provider.GetImage("JALTELIN_Jaw_Crusher.jpg"));
            Assert.NotSame(provider.GetImage("Redex.bmp"), provider.GetImage("HomeClipCopy.png"));
            // Same, not Equal: the fallback has to be one shared instance, so every unknown name
            // maps to it.
            Assert.Same(provider.GetImage("Redex.bmp"), provider.GetImage("NoSuchImage.bmp"));
            Assert.NotNull(provider.GetImage("NoSuchImage.bmp"));
        }
    }
}
