// Writes the blank placeholder images that ImageProvider embeds (run: csharp -r:System.Drawing Images/MakePlaceholders.csx
// from DorneNor.ImageProvider). The real pictures are not in the tree; each name the code asks for by
// literal gets a 16x16 white image of the format its extension names, plus the fallback Redex.bmp.
using System.Drawing;
using System.Drawing.Imaging;

string[] names = System.IO.File.ReadAllLines("Images/names.txt");
foreach (string name in names)
{
    if (name.Trim().Length == 0) continue;
    using (Bitmap bitmap = new Bitmap(16, 16))
    {
        using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.White);
        string ext = System.IO.Path.GetExtension(name).ToLower();
        ImageFormat format = ext == ".png" ? ImageFormat.Png : ext == ".jpg" ? ImageFormat.Jpeg : ImageFormat.Bmp;
        bitmap.Save("Images/" + name, format);
    }
}
