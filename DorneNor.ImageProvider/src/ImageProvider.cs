/*
 * Loads the images embedded as manifest resources in the assembly named ImageProvider once, when
 * the shared instance is built, and serves them by short name. The constructor fills a
 * ResImageDictionary, which is a DictionaryBase of Image values keyed by string. GetImage reads
 * from that dictionary and falls back to the image keyed "Redex.bmp" for unknown names.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Reflection;

namespace DorneNor.ImageProvider
{
  public sealed class ImageProvider
  {
    private ImageProvider()
    {
      // Get ImageProvider.DLL
      Assembly entryAssembly = Assembly.GetEntryAssembly();
      Assembly imageAssembly  = Assembly.Load("ImageProvider");
      foreach(String name in imageAssembly.GetManifestResourceNames())
      {
        if( name.Contains("Images") )
        {
          string[] arr = name.Split(new char[]{'.'});
          int arrLen = arr.Length;
          if( arrLen>=2)
          {
            // The key is the file name and extension: "App.Images.Open.bmp" splits into four parts
            // and gives "Open.bmp". Resources that share a file name collide, and the first one
            // listed is kept.
            String key = arr[ arrLen-2] + "." + arr[ arrLen-1];
            if( _resImages.Contains( key )==false )
            {
              // A resource that fails to load is skipped silently, so its key stays absent.
              try 
              {
                System.IO.Stream stream = imageAssembly.GetManifestResourceStream(name);
                // The test is case-sensitive, so "JPG" goes to the Bitmap path, where magenta
                // becomes transparent.
                if( arr[ arrLen-1] == "jpg" )
                {
                  Image pic = Image.FromStream( stream);
                  _resImages.Add(pic,key); 
                }
                else
                {
                  Bitmap pic = new Bitmap(stream);
                  pic.MakeTransparent(Color.Magenta);
                  _resImages.Add( pic, key);
                }
              }
              catch
              {
              }
            }
          }
        }
      }
    }

    private static ImageProvider _instance = new ImageProvider();
    public static ImageProvider GetInstance
    {
      get
      {
        return _instance;
      }
    }

    public Image GetImage(String imageName)
    {
      if( _resImages.Contains(imageName) )
        return _resImages[ imageName];
      // If "Redex.bmp" was never loaded, the indexer returns null rather than throwing.
      return _resImages[ "Redex.bmp"];
    }
    private ResImageDictionary _resImages = new ResImageDictionary();
   }//ImageProvider class

  [Description("Resource Image Dictionary class.")]
  public sealed class ResImageDictionary :
    DictionaryBase
  {
    [Description("Adds an image to the dictionary.")]
    public void Add(Image pic,
     string resName)
    {
      Dictionary.Add(resName, pic);
    }

    [Description( "Determines if an image ID is in the dictionary.")]
    public bool Contains(string resName)
    {
      return Dictionary.Contains(resName);
    }

    [Description("Removes an image from the dictionary.")]
    public void Remove(string resName)
    {
      Dictionary.Remove(resName);
    }

    [Description("The image ID for the specified command.")]
    public Image this[string resName]
    {
      get
      {
        return (Image)Dictionary[resName];
      }
      set
      {
        Dictionary[resName] = value;
      }
    }

  }//class ResImageDictionary
}
