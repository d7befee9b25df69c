#region Using Directives

using System.ComponentModel;
using System.IO;

#endregion

namespace IxdaLio.Serialization.FileSystem {
    /// <summary>
    /// Folder Entry class.
    /// </summary>
    [Description("Folder Entry class.")]
    internal class FolderEntry {

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal FolderEntry(Folder folder) {
            // An entry reads and writes through its folder's buffer at its current position.
            this.folder = folder;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads the folder entry from the folder.
        /// </summary>
        [Description("Reads the folder entry from the folder.")]
        internal void Read() {
        
            // Fields are read in the same order Write emits them: type byte, length-prefixed name,
            // start block ID.
            BinaryReader reader = null;

            // Note don't close reader as this would close folder.Stream
            reader = new BinaryReader(this.Folder.Stream);

            // The type is stored as a single byte, so FolderEntryType values must fit in a byte.
            EntryType = (FolderEntryType) reader.ReadByte();
            Name = reader.ReadString();
            StartBlockId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the folder entry to folder.
        /// </summary>
        [Description("Writes the folder entry to folder.")]
        internal void Write() {
        
            BinaryWriter writer = null;
            try {

                // The writer is flushed but not closed so the folder buffer stays open.
                writer = new BinaryWriter(this.Folder.Stream);

                writer.Write((byte) EntryType);
                // BinaryWriter stores the name with a length prefix, so names of any length read
                // back intact.
                writer.Write(Name);
                // Start block ID is a 4-byte int, matching ReadInt32 in Read.
                writer.Write(StartBlockId);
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
        /// The folder entry type for the folder entry.
        /// </summary>
        [Description("The folder entry type for the folder entry.")]
        internal FolderEntryType EntryType {
            get {
                return entryType;
            }
            set {
                entryType = value;
            }
        }
        
        /// <summary>
        /// The folder that owns this folder entry.
        /// </summary>
        [Description("The folder that owns this folder entry.")]
        internal Folder Folder {
            get { 
                return folder; 
            }
        }
        
        /// <summary>
        /// The name for the folder entry.
        /// </summary>
        [Description("The name for the folder entry.")]
        internal string Name {
            get { 
                return name; 
            }
            set {
                name = value;
            }
        }
        
        /// <summary>
        /// The start block ID for the data for the folder entry.
        /// </summary>
        [Description("The start block ID for the data for the folder entry.")]
        internal int StartBlockId {
            get { 
                return startBlockId; 
            }
            set {
                startBlockId = value;
            }
        }
        #endregion

        #region Fields
        
        /// <summary>
        /// The folder entry type for the folder entry.
        /// </summary>
        [Description("The folder entry type for the folder entry.")]
        private FolderEntryType 
            entryType;
        
        /// <summary>
        /// The folder that owns this folder entry.
        /// </summary>
        [Description("The folder that owns this folder entry.")]
        private Folder 
            folder;
        
        /// <summary>
        /// The name for the folder entry.
        /// </summary>
        [Description("The name for the folder entry.")]
        private string
            name;
        
        /// <summary>
        /// The start block ID for the data for the folder entry.
        /// </summary>
        [Description("The start block ID for the data for the folder entry.")]
        private int 
            startBlockId;
        #endregion
    }
}
