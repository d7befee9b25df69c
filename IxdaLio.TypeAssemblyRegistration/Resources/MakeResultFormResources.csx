// Writes Resources/ResultForm.resources, the resources ResultForm's InitializeComponent reads through
// new ResourceManager(typeof(ResultForm)); the real pictures are not in the tree, so every image is a
// blank 16x16 placeholder. Run from IxdaLio.TypeAssemblyRegistration:
//   xvfb-run -a csharp -r:System.Drawing -r:System.Windows.Forms Resources/MakeResultFormResources.csx
// treeImageList: one image per ResultOutputType value (the tree indexes it by that value);
// commandImageList: Register, Unregister, ContextHelp, Help, Info; $this.Icon: the form icon.
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

int ResultOutputTypeCount = 5;

Func<int, ImageListStreamer> MakeImageStream = count =>
{
    ImageList list = new ImageList();
    list.ImageSize = new Size(16, 16);
    Image[] images = new Image[count];
    for (int i = 0; i < count; i++)
    {
        Bitmap bitmap = new Bitmap(16, 16);
        using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.White);
        images[i] = bitmap;
        list.Images.Add(bitmap);
    }
    // Mono's streamer taken from an ImageList leaves its size, images and back colour unset and
    // cannot be serialized so; they are filled in here.
    ImageListStreamer stream = list.ImageStream;
    BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
    typeof(ImageListStreamer).GetField("image_size", flags).SetValue(stream, list.ImageSize);
    typeof(ImageListStreamer).GetField("images", flags).SetValue(stream, images);
    typeof(ImageListStreamer).GetField("back_color", flags).SetValue(stream, Color.Transparent);
    return stream;
};

Bitmap iconBitmap = new Bitmap(16, 16);
using (Graphics g = Graphics.FromImage(iconBitmap)) g.Clear(Color.White);
using (ResourceWriter writer = new ResourceWriter("Resources/ResultForm.resources"))
{
    writer.AddResource("treeImageList.ImageStream", MakeImageStream(ResultOutputTypeCount));
    writer.AddResource("commandImageList.ImageStream", MakeImageStream(5));
    writer.AddResource("$this.Icon", Icon.FromHandle(iconBitmap.GetHicon()));
}
