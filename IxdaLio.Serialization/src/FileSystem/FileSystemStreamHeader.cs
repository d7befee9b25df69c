#region Using Directives

using System.ComponentModel;
using System.IO;

#endregion

namespace IxdaLio.Serialization.FileSystem {

    /// <summary>
    /// File System Stream Header class.
    /// </summary>
    [Description("File System Stream Header class.")]
    internal class FileSystemStreamHeader {

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal FileSystemStreamHeader(FileSystemStream stream) {
            // The header has no position of its own; it is always located through the owning
            // stream's first block.
            this.stream = stream;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the file system stream header from the file system.
        /// </summary>
        [Description("Reads the file system stream header from the file system.")]
        internal void Read() {

            // The reader is left open because closing it would close the shared file system
            // stream.
            BinaryReader reader = null;

            // Note don't close reader as this would close Stream.FileSystem.Stream
            reader = new BinaryReader(this.Stream.FileSystem.Stream);

            // Read our position
            long originalPosition = Stream.FileSystem.Stream.Position;

            // StreamHeaderOffset may allocate the first block when the chain is empty.
            Stream.FileSystem.Stream.Position = Stream.StreamHeaderOffset;
            
            // The stored length is one 8-byte value, matching Length below.
            StreamLength = reader.ReadInt64();
            
            // Reset our position
            Stream.FileSystem.Stream.Position = originalPosition;
        }

        /// <summary>
        /// Writes the file system stream header to the file system.
        /// </summary>
        [Description("Writes the file system stream header to the file system.")]
        internal void Write() {

            BinaryWriter writer = null;
            // The writer is flushed but not closed, since closing it would close the shared
            // underlying stream.
            try {

                writer = new BinaryWriter(this.Stream.FileSystem.Stream);

                // Read our position
                long originalPosition = Stream.FileSystem.Stream.Position;

                Stream.FileSystem.Stream.Position = Stream.StreamHeaderOffset;

                // Writes the 8-byte length that ReadHeader reads back at the same offset.
                writer.Write(StreamLength);

                // Reset our position
                Stream.FileSystem.Stream.Position = originalPosition;

            }
            finally {

                // Flushing pushes the length through to the underlying stream even if writing
                // failed part way.
                if (writer != null) {
                    // Ensure all writes are flushed.
                    writer.Flush();
                }
            }
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// The length of the file system stream header in the stream.
        /// </summary>
        [Description("The length of the file system stream header in the stream.")]
        internal long Length {
            // The header is exactly one long; block layout maths in FileSystemStream depends on
            // this size.
            get { 
                return sizeof(long);
            }
        }
        
        /// <summary>
        /// The file system stream that owns this file system stream header.
        /// </summary>
        [Description("The file system stream that owns this file system stream header.")]
        internal FileSystemStream Stream {
            get { 
                return stream; 
            }
        }
        
        /// <summary>
        /// The length of this file system stream.
        /// </summary>
        [Description("The length of this file system stream.")]
        internal long StreamLength {
            get { 
                return streamLength; 
            }
            set {
                streamLength = value;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The file system stream that owns this file system stream header.
        /// </summary>
        [Description("The file system stream that owns this file system stream header.")]
        private FileSystemStream 
            stream;
        
        /// <summary>
        /// The length of this file system stream.
        /// </summary>
        [Description("The length of this file system stream.")]
        private long
            streamLength;
        #endregion
    }
}
