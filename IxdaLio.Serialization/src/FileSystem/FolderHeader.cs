#region Using Directives

using System.ComponentModel;
using System.IO;

#endregion

namespace IxdaLio.Serialization.FileSystem {
    
    /// <summary>
    /// Folder Header class.
    /// </summary>
    [Description("Folder Header class.")]
    internal class FolderHeader {

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal FolderHeader(Folder folder) {
            this.folder = folder;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads the folder header from the folder.
        /// </summary>
        [Description("Reads the folder header from the folder.")]
        internal void Read() {

            // Reader is not closed so the folder buffer stays open.
            BinaryReader reader;

            // Note don't close reader as this would close Folder.Stream
            reader = new BinaryReader(this.Folder.Stream);

            // Read the number of folder entries in this folder.
            NumberOfEntries = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the folder header to the folder.
        /// </summary>
        [Description("Writes the folder header to the folder.")]
        internal void Write() {

            BinaryWriter writer = null;
            try {
                // Flushed but not closed so the folder buffer stays usable.
                writer = new BinaryWriter(this.Folder.Stream);

                // Write the number of folder entries in this folder.
                writer.Write(NumberOfEntries);
            }
            finally {

                if (writer != null) {
                    // Ensure all writes are flushed.
                    writer.Flush();
                }
            }
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// The folder that owns this folder header.
        /// </summary>
        [Description("The folder that owns this folder header.")]
        internal Folder Folder {
            get { 
                return folder; 
            }
        }
        
        /// <summary>
        /// The number of folder entries in this folder.
        /// </summary>
        [Description("The number of folder entries in this folder.")]
        internal int NumberOfEntries {
            get { 
                return numberOfEntries; 
            }
            set {
                numberOfEntries = value;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The folder that owns this folder header.
        /// </summary>
        [Description("The folder that owns this folder header.")]
        private Folder 
            folder;
        
        /// <summary>
        /// The number of folder entries in this folder.
        /// </summary>
        [Description("The number of folder entries in this folder.")]
        private int
            numberOfEntries;
        #endregion
    }
}
