using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using IxdaLio.Utility;

namespace IxdaLio.ToolBox.PrivateFonts
{
    /// <summary>
    /// Private Fonts class.
    /// </summary>
    [Description("Private Fonts class.")]
    class PrivateFonts
    {
        /// <summary>
        /// The singleton instance of the class.
        /// </summary>
        [Description("The singleton instance of the class.")]
        private static PrivateFonts instance;
        
        /// <summary>
        /// Collection of files to delete when the application exits.
        /// </summary>
        [Description("Collection of files to delete when the application exits.")]
        private ArrayList filesToDelete=new ArrayList();

        /// <summary>
        /// The collection of private fonts in the system.
        /// </summary>
        [Description("The collection of private fonts in the system.")]
        private PrivateFontCollection privateFonts=new PrivateFontCollection();

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private PrivateFonts()
        {
        }

        /// <summary>
        /// Cleans up the temporary font files.
        /// </summary>
        [Description("Cleans up the temporary font files.")]
        public void CleanUp()
        {
            // Dispose of the font collection.
            privateFonts.Dispose();

            // For each file, delete it.
            foreach(string filename in filesToDelete)
            {
                // A file that cannot be deleted is left behind silently.
                try
                {
                    File.Delete(filename);
                }
                catch
                {
                }
            }
        }			

        /// <summary>
        /// Destructor.
        /// </summary>
        [Description("Destructor.")]
        ~PrivateFonts()
        {
            // The static instance field keeps the singleton reachable, so finalization runs only
            // once that reference is gone.
            CleanUp();
        }

        /// <summary>
        /// Gets a given private font with the given em-size.
        /// </summary>
        [Description("Gets a given private font with the given em-size.")]
        public static Font GetFont(PrivateFont font, float emSize)
        {
            // Create the singleton instance of the PrivateFonts class if necessary.
            if(instance==null)
            {
                instance=new PrivateFonts();
            }
            // With no explicit style, FindBestStyle chooses a style starting from Regular.
            return(instance.GetFont(font, emSize, FontStyle.Regular, false));
        }

        /// <summary>
        /// Gets a given private font with the given em-size and font style.
        /// </summary>
        [Description("Gets a given private font with the given em-size and font style.")]
        public static Font GetFont(PrivateFont font, float emSize, FontStyle fontStyle)
        {
            // Create the singleton instance of the PrivateFonts class if necessary.
            if(instance==null)
            {
                instance=new PrivateFonts();
            }
            // The requested style is used only when the family offers it; otherwise FindBestStyle
            // substitutes.
            return(instance.GetFont(font, emSize, fontStyle, true));
        }

        /// <summary>
        /// Gets a given private font with the given em-size and font style.
        /// </summary>
        [Description("Gets a given private font with the given em-size and font style.")]
        private Font GetFont(PrivateFont font, float emSize, FontStyle fontStyle, bool useFontStyle)
        {
            // Search existing font families to determine if there is already an instance of this font family.
            foreach(FontFamily fontFamily in privateFonts.Families)
            {
                // Searching loaded families first means the font file is extracted and added only
                // on the first successful request.
                switch(font)
                {
                    case PrivateFont.SplashProductTitle:
                        // This name must equal the family name stored in the bundled file. The
                        // recursive call after loading returns only through this match.
                        if(fontFamily.Name=="Avenir LT Std 65 Medium")
                        {
                            if(useFontStyle && fontFamily.IsStyleAvailable(fontStyle))
                            {
                                return(new Font(fontFamily, emSize, fontStyle));
                            }
                            else
                            {
                                return(new Font(fontFamily, emSize,
                                    ToolboxCore.FontHelper.FindBestStyle(fontFamily, fontStyle)));
                            }
                        }
                        break;

                    default:
                        break;
                }
            }

            // Setup the default manifest resource name and stream.
            Stream stream=null;
            string manifestResourceName=null;

            // For the ProductFont enum value, update the manifest resource name and stream if the file is present.
            if(font==PrivateFont.SplashProductTitle)
            {
                manifestResourceName="ProductFont.ttf";
                // The Type overload prefixes the name with that type's namespace. A missing
                // resource yields null, and the method then returns null.
                stream=Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(PrivateFonts), manifestResourceName);

                // If the stream is not null, save the file and create a font family (by adding
                // the font file to the private font collection) by calling GetFont again.
                if(stream!=null)
                {
                    // Get the writable application path.
                    string appPath=AssemblyLocationHelper.GetAssemblyPath(
                        System.Reflection.Assembly.GetEntryAssembly());

                    // Create a file stream and write the font data into the stream.
                    try
                    {
                        // FileMode.Create overwrites any existing copy in the application folder.
                        FileStream fileStream=new FileStream(Path.Combine(appPath, manifestResourceName),
                            FileMode.Create);
                        byte[] buffer=new byte[32768];
                        // Read may return fewer bytes than requested, so the loop counts down the
                        // actual bytes read, in chunks of at most 32 KB.
                        for(long count=stream.Length; count!=0;)
                        {
                            int sizeToRead=buffer.Length;
                            if(count<sizeToRead)
                            {
                                sizeToRead=(int)count;
                            }
                            int sizeRead=stream.Read(buffer, 0, sizeToRead);
                            fileStream.Write(buffer, 0, sizeRead);
                            count-=sizeRead;
                        }

                        // Close the file stream.
                        fileStream.Close();
                    }

                    // Catch any exceptions.
                    catch
                    {
                        // Nothing can be done if the file can't be written.
                    }

                    // Close the manifest stream.
                    stream.Close();

                    // Ensure there is a file to load.
                    if(!File.Exists(Path.Combine(appPath, manifestResourceName)))
                    {
                        // A write that failed can still pass this check if an earlier copy of the
                        // file is present.
                        return(null);
                    }

                    // Load the fonts using the private font collection.
                    privateFonts.AddFontFile(Path.Combine(appPath, manifestResourceName));

                    // Add the file to the files to delete when the application exists.
                    filesToDelete.Add(Path.Combine(appPath, manifestResourceName));

                    // Call this function again to get the font.
                    return(GetFont(font, emSize, fontStyle, useFontStyle));
                }
            }

            // Throw an exception for an unhandled private font.
            else
            {
                // Any enum value other than ProductFont throws instead of returning null.
                throw(new Exception(ResourceHelper.GetString("UnhandledPrivateFont")));
            }

            // Return null by default.
            return(null);
        }
    }
}
