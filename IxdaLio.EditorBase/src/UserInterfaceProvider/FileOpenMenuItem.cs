using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using IxdaLio.ToolboxCore;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
    /// <summary>
    /// File Open Menu Item class.
    /// </summary>
    /// <version>1.0.0</version>        
    [Description("File Open Menu Item class.")]
    public class FileOpenMenuItem : CoolMenuItem, IFileOpenMenuItem
    {
        /// <summary>
        /// The path for the file open menu item.
        /// </summary>
        /// <version>1.0.0</version>        
        [Description("The path for the file open menu item.")]
        private string path;

        /// <summary>
        /// The index for the file open menu item.
        /// </summary>
        /// <version>1.0.0</version>        
        [Description("The index for the file open menu item.")]
        private int index = -1;

        /// <summary>
        /// The enabled flag for the menu item.
        /// </summary>
        /// <version>1.0.0</version>        
        [Description("The enabled flag for the menu item.")]
        bool IFileOpenMenuItem.Enabled
        {
            get{ return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <summary>
        /// The path for the file open menu item.
        /// </summary>
        /// <version>1.0.0</version>        
        [Description("The path for the file open menu item.")]
        public string Path
        {
            get { return path; }
            // Setting Path also rebuilds the menu text and the enabled state. The index must
            // therefore be assigned before Path, as the constructor does.
            set
            {
                path  = value;
                if (Path != null)
                {
                    // A file that sits directly in a root folder, such as C:\a.txt, is shown with
                    // its full path. A deeper file, such as C:\x\y\a.txt, is shortened to
                    // "C:\...\a.txt".
                    if (System.IO.Path.GetPathRoot(Path) == System.IO.Path.GetDirectoryName(Path))
                    {
                        // The leading "&" makes the index digit the menu mnemonic; an index of 3
                        // gives "&3 C:\a.txt".
                        this.Text = "&" + index.ToString() + " " + Path;
                    }
                    else
                    {
                        // GetPathRoot and GetDirectoryName throw ArgumentException for paths that
                        // contain invalid characters.
                        this.Text = "&" + index.ToString() + " " + System.IO.Path.GetPathRoot(Path) + "...\\" + System.IO.Path.GetFileName(Path);
                    }
                    this.Enabled = true;
                }
                else
                {
                    // A null path turns this item into a disabled placeholder for an empty
                    // recent-file list.
                    this.Text = "- no recent files - ";
                    this.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="path"></param>
        /// <version>1.0.0</version>        
        [Description("Constructor.")]
        public FileOpenMenuItem(string path, int index)
        {
            // This assignment must precede the Path assignment below, because the Path setter
            // reads index when it builds the text.
            this.index = index;
            this.Path = path;
        }
    }
}
