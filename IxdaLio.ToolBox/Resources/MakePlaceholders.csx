// Writes the blank placeholder pictures and the PageControl image lists that IxdaLio.ToolBox embeds
// (run: csharp -r:System.Drawing -r:System.Windows.Forms Resources/MakePlaceholders.csx from
// IxdaLio.ToolBox). The real pictures are not in the tree; each one the code loads gets a white
// image of the size its control shows, and each page-size image list one white page image.
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;

static class Placeholder
{
    public static Bitmap Blank(int width, int height)
    {
        Bitmap bitmap = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.White);
        return bitmap;
    }

    public static ImageListStreamer Streamer(int size, int count)
    {
        ImageList list = new ImageList();
        list.ColorDepth = ColorDepth.Depth24Bit;
        list.ImageSize = new Size(size, size);
        for (int i = 0; i < count; i++) list.Images.Add(Blank(size, size));
        ImageListStreamer streamer = list.ImageStream;
        // Mono's streamer made from a list leaves its image size unset, which its serializer needs,
        // and its serializer reads the images from the array.
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        typeof(ImageListStreamer).GetField("image_size", flags).SetValue(streamer, list.ImageSize);
        Image[] images = new Image[count];
        for (int i = 0; i < count; i++) images[i] = list.Images[i];
        typeof(ImageListStreamer).GetField("images", flags).SetValue(streamer, images);
        typeof(ImageListStreamer).GetField("imageCollection", flags).SetValue(streamer, null);
        return streamer;
    }
}

Placeholder.Blank(144, 200).Save("Resources/AboutBox.DefaultImage.png", ImageFormat.Png);
Placeholder.Blank(144, 48).Save("Resources/AboutBox.PoweredByImage.png", ImageFormat.Png);
Placeholder.Blank(144, 48).Save("Resources/AboutBox.ProductImage.png", ImageFormat.Png);
Placeholder.Blank(502, 358).Save("Resources/SplashScreen.DefaultImage.png", ImageFormat.Png);
Placeholder.Blank(144, 48).Save("Resources/SplashScreen.PoweredByImage.png", ImageFormat.Png);
Placeholder.Blank(144, 48).Save("Resources/SplashScreen.ProductImage.png", ImageFormat.Png);
Placeholder.Blank(16, 16).Save("Resources/PageControl.ComponentImage.bmp", ImageFormat.Bmp);

using (ResourceWriter writer = new ResourceWriter("Resources/PageControl.resources"))
{
    writer.AddResource("imageListButtons.ImageStream", Placeholder.Streamer(9, 4));
    writer.AddResource("tinyPageImageList.ImageStream", Placeholder.Streamer(12, 1));
    writer.AddResource("smallPageImageList.ImageStream", Placeholder.Streamer(16, 1));
    writer.AddResource("mediumPageImageList.ImageStream", Placeholder.Streamer(24, 1));
    writer.AddResource("largePageImageList.ImageStream", Placeholder.Streamer(32, 1));
    writer.AddResource("hugePageImageList.ImageStream", Placeholder.Streamer(48, 1));
}
