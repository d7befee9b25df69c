#region Using Directives

using System.ComponentModel;
using System.IO;

#endregion

namespace IxdaLio.Serialization.FileSystem {
    /// <summary>
    /// Folder class.
    /// </summary>
    [Description("Folder class.")]
    internal class Folder {

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal Folder(FileSystemStream stream, Folder parent, FolderEntry entry) {

            // A folder works on an in-memory copy of its stream; changes reach the file only
            // through FlushStream.
            this.stream = stream;
            this.parent = parent;
            this.entry = entry;

            // Create a new buffer.
            buffer = new MemoryStream();

            // An empty stream leaves the buffer empty, and Read on it would fail at the header.
            if (this.stream.Length != 0) {
            
                byte[] existingBlocks = new byte[UnderlyingStream.Length];

                // Get position of underlying stream.
                long originalPosition = UnderlyingStream.Position;

                // The whole stored stream is read from the start; the cast to int limits a folder
                // to what fits in one array.
                UnderlyingStream.Position = 0;

                // Read all blocks into buffer..
                UnderlyingStream.Read(existingBlocks, 0, (int) UnderlyingStream.Length);

                UnderlyingStream.Position = originalPosition;

                // Save position of buffer.
                originalPosition = Stream.Position;
            
                // The copy goes into the buffer at offset 0 so buffer and stored stream match byte
                // for byte.
                Stream.Position = 0;

                // Write to the buffer ..
                Stream.Write(existingBlocks, 0, (int) UnderlyingStream.Length);

                // Revert to original position.
                Stream.Position = originalPosition;
            };

            // Create a new header.
            header = new FolderHeader(this);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds an entry of a given type and name to the folder.
        /// </summary>
        [Description("Adds an entry of a given type and name to the folder.")]
        internal void AddEntry(FolderEntryType type, string name, int startBlockId) {

            // Create a new folder entry.
            FolderEntry folderEntry = new FolderEntry(this);
            // Names are not checked here; adding an existing name replaces its index in the name
            // table while the old entry stays in the list.
            folderEntry.EntryType = type;
            folderEntry.Name = name;
            folderEntry.StartBlockId = startBlockId;

            // Add the folder entry.
            Entries.Add(folderEntry);
            // Marks the folder so the next Write persists the change.
            this.dirty = true;
        }

        /// <summary>
        /// Copies the whole buffer to the stored stream from offset 0 and then trims the stored
        /// stream to the buffer length.
        /// </summary>
        internal void FlushStream() {

            // Copy the buffers contents to the underlying stream ..
            // Check the buffer has contents.
            if (Stream.Length > 0) {
            
                // Entire buffer is copied in one array, so its length must fit in an int.
                byte[] allBlocks = new byte[Stream.Length];

                // Get position of underlying stream.
                long originalPosition = Stream.Position;

                Stream.Position = 0;

                // Read all blocks into buffer..
                Stream.Read(allBlocks, 0, (int) Stream.Length);

                Stream.Position = originalPosition;

                // Save position of underlying stream.
                originalPosition = UnderlyingStream.Position;

                UnderlyingStream.Position = 0;

                // Write to the underlying stream .. allocate blocks if 
                // neccessary.
                UnderlyingStream.Write(allBlocks, 0, (int) Stream.Length);

                // Revert to original position.
                UnderlyingStream.Position = originalPosition;
                // Flush writes the stream header so the new length is stored.
                UnderlyingStream.Flush();
            }

            // Resize the underlying stream ..
            UnderlyingStream.SetLength(Stream.Length);
        }

        /// <summary>
        /// Gets the folder entry for the entry with the given name.
        /// </summary>
        [Description("Gets the folder entry for the entry with the given name.")]
        internal FolderEntry GetFolderEntry(string name) {
            // Returns null when no entry has that name.
            return Entries[name];
        }

        /// <summary>
        /// Reads the folder from the stream.
        /// </summary>
        [Description("Reads the folder from the stream.")]
        internal void Read() {
            
            // Entries are read in the order Header.NumberOfEntries and Write laid them out: count,
            // then each entry.
            BinaryReader reader = null;

            // The reader is never closed, as closing it would close the buffer.
            reader = new BinaryReader(Stream);

            // Clear the entries.
            Stream.Position = 0;
            Header.Read();
            // Clearing also empties the name table through OnClearComplete.
            entries.Clear();

            // Read each entry from the buffer.
            for (int i = 0; i < Header.NumberOfEntries; i++) {

                FolderEntry folderEntry = new FolderEntry(this);
                folderEntry.Read();
                entries.Add(folderEntry);
            }

            // A freshly read folder matches its stored form, so it is not dirty.
            this.dirty = false;
        }

        /// <summary>
        /// Removes the entry with the given name and optionally releases the blocks.
        /// </summary>
        [Description("Removes the entry with the given name and optionally releases the blocks.")]
        internal void RemoveEntry(string name, bool releaseBlocks) {
            
            // An unknown name is ignored silently.
            int index = Entries.IndexOf(name);

            if (index != -1) {
                
                // Release the block chain if required.
                if (releaseBlocks) {
                    // Blocks are released before the entry is removed, while its start block is
                    // still known.
                    UnderlyingStream.FileSystem.ReleaseBlockChain(Entries[index].StartBlockId);
                }

                Entries.RemoveAt(index);
                this.dirty = true;
            }
        }

        /// <summary>
        /// Writes the folder to the stream.
        /// </summary>
        [Description("Writes the folder to the stream.")]
        internal void Write() {
            Write(false);
        }

        /// <summary>
        /// Writes the folder to the stream.
        /// </summary>
        [Description("Writes the folder to the stream.")]
        internal void Write(bool force) {

            // Nothing is written or flushed unless forced or changed since the last Read or Write.
            if (force || this.dirty) {

                BinaryWriter writer = null;

                try {
                    writer = new BinaryWriter(Stream);

                    // The buffer is rewritten from offset 0 with the current entry count first.
                    Stream.Position = 0;
                    Header.NumberOfEntries = Entries.Count;
                    Header.Write();

                    // Write each entry to the buffer.
                    for (int i = 0; i < Entries.Count; i++) {
                        Entries[i].Write();
                    }

                    // If the buffer stream is longer than the actual, then 
                    // we have removed folder entries, and need to reset the length of 
                    // the buffer stream.
                    if (Stream.Length > Stream.Position) {
                        // Trims leftover bytes from a longer previous layout, such as after
                        // removed entries or shorter names.
                        Stream.SetLength(Stream.Position);
                    }

                    this.dirty = false;
                }
                finally {

                    if (writer != null) {
                        // Ensure all writes are flushed.
                        writer.Flush();
                    }
                }

                // Copies the rewritten buffer into the stored stream after the writer has flushed.
                FlushStream();
            }
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// The collection of entries in the folder.
        /// </summary>
        [Description("The collection of entries in the folder.")]
        internal FolderEntryCollection Entries {
            get { 
                return entries; 
            }
        }
        
        /// <summary>
        /// The file system folder entry for this folder.
        /// </summary>
        [Description("The file system folder entry for this folder.")]
        internal FolderEntry Entry {
            get { 
                return entry; 
            }
            set {
                entry = value;
            }
        }
        
        /// <summary>
        /// The folder header for this folder.
        /// </summary>
        [Description("The folder header for this folder.")]
        internal FolderHeader Header {
            get { 
                return header; 
            }
        }
        
        /// <summary>
        /// The file system folder parent for this folder.
        /// </summary>
        [Description("The file system folder parent for this folder.")]
        internal Folder Parent {
            get { 
                return parent; 
            }
        }
        
        /// <summary>
        /// The buffer stream for this file.
        /// </summary>
        [Description("The buffer stream for this file.")]
        internal Stream Stream {
            get {
                return buffer;
            }
        }

        /// <summary>
        /// The file system stream for this file.
        /// </summary>
        [Description("The file system stream for this file.")]
        internal FileSystemStream UnderlyingStream {
            get { 
                return stream; 
            }
        }
        #endregion

        #region Fields
        
        /// <summary>
        /// The buffer stream for this file.
        /// </summary>
        [Description("The buffer stream for this file.")]
        private MemoryStream
            buffer;

        /// <summary>
        /// The dirty flag for the folder.
        /// </summary>
        [Description("The dirty flag for the folder.")]
        private bool
            dirty;

        /// <summary>
        /// The collection of folder entries in this folder.
        /// </summary>
        [Description("The collection of folder entries in this folder.")]
        private FolderEntryCollection 
            entries = new FolderEntryCollection();
        
        /// <summary>
        /// The file system folder entry for this folder.
        /// </summary>
        [Description("The file system folder entry for this folder.")]
        private FolderEntry
            entry;
        
        /// <summary>
        /// The folder header for this folder.
        /// </summary>
        [Description("The folder header for this folder.")]
        private FolderHeader
            header;
        
        /// <summary>
        /// The file system folder parent for this folder.
        /// </summary>
        [Description("The file system folder parent for this folder.")]
        private Folder 
            parent;
        
        /// <summary>
        /// The file system stream for this folder.
        /// </summary>
        [Description("The file system stream for this folder.")]
        private FileSystemStream 
            stream;
        #endregion
    }
}
