#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.IO;

#endregion

namespace IxdaLio.Serialization.FileSystem {
    /// <summary>
    /// File System Stream class.
    /// </summary>
    [Description("File System Stream class.")]
    internal class FileSystemStream : Stream {

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal FileSystemStream(FileSystem fileSystem) {

            // The stream is a chain of blocks in the underlying file; index 0 in allocatedBlocks
            // is always the block holding the 8-byte length header, followed by data.
            this.allocatedBlocks = new AllocatedBlockDescriptorCollection();
            this.fileSystem = fileSystem;
            // The header must exist before WriteHeader, which reaches StreamHeaderOffset and so
            // allocates the first block of an empty chain.
            this.header = new FileSystemStreamHeader(this);

            // Write the header - allocates one block in the underlying stream.
            WriteHeader();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal FileSystemStream(FileSystem fileSystem, int firstBlockId) {

            // Opens an existing stream: the chain must be read before the header, because the
            // header sits inside the first block of that chain.
            this.allocatedBlocks = new AllocatedBlockDescriptorCollection();
            this.fileSystem = fileSystem;

            // Read the block chain from the underlying stream.
            ReadBlockChain(firstBlockId);

            // Read the header.
            this.header = new FileSystemStreamHeader(this);
            // Length comes only from the stored header, not from the number of blocks, so a chain
            // may hold more room than Length reports.
            ReadHeader();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Flushes the stream output to disk.
        /// </summary>
        [Description("Flushes the stream output to disk.")]
        public override void Flush() {
            // Write the header.
            WriteHeader();
        }

        /// <summary>
        /// Reads from the stream to an array of bytes.
        /// </summary>
        [Description("Reads from the stream to an array of bytes.")]
        public override int Read(byte[] buffer, int offset, int count) {

            // Ensure we don't read past the end of the stream.
            if (count > this.Length - this.Position) {
                // Clamps count so reads never run past Length; a caller asking for more simply
                // gets fewer bytes back.
                count = (int) (this.Length - this.Position);
            }
            // The shared underlying position is saved so reads by one stream do not disturb
            // another stream or the file system.
            long streamPosition = FileSystem.Stream.Position;

            // Shortcut if no bytes to read.
            if (count == 0) {
                // Returns before touching allocatedBlocks, so a read at the end of a stream never
                // indexes past the last block.
                return 0;
            }

            // Actual amount of bytes read.
            int bytesRead = 0;

            // Which block in the stream?
            int streamPage = (int) ((Header.Length + Position) / LengthDataPerBlock);
            // The header occupies the first Header.Length bytes of block 0, so logical position is
            // offset by it when finding the block; with 500 data bytes per block and an 8-byte
            // header, Position 492 falls in block 1.
            AllocatedBlockDescriptor block = allocatedBlocks[streamPage];

            // Length of data we can store per block.
            long lengthDataPerBlock = LengthDataPerBlock;

            // Start position of this block.
            long startPosition = 0;
            if (streamPage != 0) {
                // Logical start of block n (n > 0) is the 492 bytes of block 0 plus (n - 1) full
                // blocks; with 500 bytes per block, block 2 starts at 992.
                startPosition = (streamPage - 1) * lengthDataPerBlock + (lengthDataPerBlock - Header.Length);
            }

            // Start position of next block.
            long endPosition = (streamPage) * lengthDataPerBlock + (lengthDataPerBlock - Header.Length);

            // See if we need to read on to the next block.
            int bytesToRead = (int) (endPosition - Position);
            // bytesToRead is what remains in the current block, capped at what the caller still
            // wants.
            if (bytesToRead > count) {
                bytesToRead = count;
            }

            // Seek to start of block + block header length.
            FileSystem.Stream.Position = block.Offset + block.BlockHeader.Length;

            // Special case for first block - offset by stream header length.
            if (streamPage == 0) {
                // Only block 0 carries the stream header after its block header, so only there is
                // the data start shifted by Header.Length.
                FileSystem.Stream.Position += Header.Length;
            }

            // Seek to start position for data.
            FileSystem.Stream.Position += Position - startPosition;

            // Read the bytes.
            int blockBytesRead = FileSystem.Stream.Read(buffer, offset, bytesToRead);
            // A short read from the underlying stream ends the read early; Position advances only
            // by what was actually read.
            bytesRead += blockBytesRead;

            // If we didn't read the entire amount, we're at the end of the stream.
            if (blockBytesRead < bytesToRead) {
                // The early return leaves the underlying position where the read stopped rather
                // than restoring it.
                Position += blockBytesRead;
                return bytesRead;
            }

            // Update number of bytes to read and the offset from which to start copying.
            offset += bytesToRead;
            count -= bytesToRead;
            // Position is advanced through the validating setter, which throws outside 0..Length.
            Position += bytesToRead;

            // Proceed if there are still bytes to read.
            while (count != 0) {

                // Move to next block.
                streamPage++;
                // Later blocks have no stream header, so data starts right after the block header
                // and each holds a full LengthDataPerBlock.
                block = allocatedBlocks[streamPage];

                // Move to start position.
                bytesToRead = LengthDataPerBlock;

                // See if we've gone past our spec.
                if (bytesToRead > count) {
                    bytesToRead = count;
                }

                // Seek to start of block + block header length.
                FileSystem.Stream.Position = block.Offset + block.BlockHeader.Length;

                // Read the bytes.
                blockBytesRead = FileSystem.Stream.Read(buffer, offset, bytesToRead);
                bytesRead += blockBytesRead;

                // If we didn't read the entire amount, we're at the end of the stream.
                if (blockBytesRead < bytesToRead) {
                    Position += blockBytesRead;
                    return bytesRead;
                }

                // Update number of bytes to read and the offset from which to start copying.
                offset += bytesToRead;
                count -= bytesToRead;
                Position += bytesToRead;
            }

            // Reset the stream position to where it was before the read.
            FileSystem.Stream.Position = streamPosition;

            // Return the actual number of bytes read.
            return bytesRead;
        }

        /// <summary>
        /// Reads a block chain from the block with the given block ID.
        /// </summary>
        [Description("Reads a block chain from the block with the given block ID.")]
        private void ReadBlockChain(int blockId) {
            
            // Walks NextBlockId links from the first block until -1, building allocatedBlocks in
            // chain order.
            long streamPosition = FileSystem.Stream.Position;
            int currentBlockId = blockId;
            // Tracks visited IDs so a looping chain in a damaged file throws instead of growing
            // without end.
            Hashtable visitedBlockIds = new Hashtable();
            while (currentBlockId != -1) {

                // Each block may appear only once in a chain.
                if (visitedBlockIds.Contains(currentBlockId)) {
                    // The underlying position is restored before throwing so the file system is
                    // left where the caller had it.
                    FileSystem.Stream.Position = streamPosition;
                    throw new IOException("Block chain refers to block " + currentBlockId + " more than once");
                }
                visitedBlockIds.Add(currentBlockId, null);

                // Create the next block descriptor.
                AllocatedBlockDescriptor newDescriptor = new AllocatedBlockDescriptor(currentBlockId, 
                    FileSystem.GetBlockOffset(currentBlockId));

                // Read the block header.
                FileSystem.Stream.Position = newDescriptor.Offset;
                // The underlying stream must be positioned at the block start before the header
                // can be read from it.
                newDescriptor.BlockHeader.Read(this.FileSystem);

                // Add the next block descriptor.
                allocatedBlocks.Add(newDescriptor);

                // Move to next block.
                currentBlockId = newDescriptor.BlockHeader.NextBlockId;
            }

            // Reset the stream position to where it was before we modified it.
            FileSystem.Stream.Position = streamPosition;
        }

        /// <summary>
        /// Reads the header from the file stream.
        /// </summary>
        [Description("Reads the header from the file stream.")]
        private void ReadHeader() {
            // Header.Read reaches the first block through StreamHeaderOffset, so the chain must
            // already be loaded.
            Header.Read();
            this.length = Header.StreamLength;
        }

        /// <summary>
        /// Seeks to a new position in the stream.
        /// </summary>
        [Description("Seeks to a new position in the stream.")]
        public override long Seek(long offset, SeekOrigin origin) {

            // Goto to the requested position.
            switch (origin) {
                case SeekOrigin.Begin:
                    // All origins go through the Position setter, so seeking below 0 or beyond
                    // Length throws rather than extending the stream.
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position += offset;
                    break;
                case SeekOrigin.End:
                    Position = Length + offset;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("origin", "Unhandled SeekOrigin value");
            }
            return Position;
        }

        /// <summary>
        /// Sets the length of the stream to a new length.
        /// </summary>
        [Description("Sets the length of the stream to a new length.")]
        public override void SetLength(long length) {
            // Public SetLength always writes the stream header and never forces reallocation.
            SetLength(length, false, true);
        }

        /// <summary>
        /// Sets the length of the stream to a new length.
        /// </summary>
        [Description("Sets the length of the stream to a new length.")]
        private void SetLength(long length, bool forceLength, bool writeHeader) {

            // Perform validation.
            if (length < 0) {
                // Negative lengths are rejected before any block is touched.
                throw new ArgumentOutOfRangeException("length", length, "Invalid stream length");
            }

            // See if the stream actually needs to change size.
            if (length != this.Length || forceLength) {

                // Equal length reaches this branch only when forced; that path is used to allocate
                // block 0 for an empty chain.
                if (length >= this.Length) {

                    // We should be growing the stream.
                    // How many blocks should we have?
                    int numberOfBlocks = (int) ((Header.Length + length + LengthDataPerBlock - 1) / LengthDataPerBlock);

                    // The stream length doesn't include the block headers.
                    // Get the current position so we can restore it later.
                    long originalPosition = FileSystem.Stream.Position;
                    // Blocks needed is a ceiling division over header plus data; with 500 bytes
                    // per block and an 8-byte header, a length of 1000 needs 3 blocks.
                    while (numberOfBlocks > allocatedBlocks.Count) {

                        // We need to allocate another block in the underlying stream.
                        int blockId = FileSystem.AllocateBlock();
                        // The block ID from AllocateBlock is turned into a file offset by the file
                        // system; a new block is appended to the end of the chain.
                        AllocatedBlockDescriptor descriptor = new AllocatedBlockDescriptor(blockId, FileSystem.GetBlockOffset(blockId));
                        int index = allocatedBlocks.Add(descriptor);

                        // Force the new header to be written to avoid blocks being allocated but never used.
                        WriteAllocatedBlockHeader(index);

                        // Modify the previous last blocks next block ID.
                        if (index > 0) {
                            // Linking the old tail to the new block is written immediately so the
                            // on-disk chain stays walkable after each step.
                            allocatedBlocks[index - 1].BlockHeader.NextBlockId = blockId;
                            WriteAllocatedBlockHeader(index - 1);
                        }
                    }

                    // Update our new length.
                    this.length = length;
                    
                    // Write the new stream header.
                    if (writeHeader) {
                        // The header is written only after length is updated, since WriteHeader
                        // copies this.length into it.
                        WriteHeader();
                    }
                    // Restores the underlying position that the header and block writes moved.
                    FileSystem.Stream.Position = originalPosition;
                }
                else {

                    // We should be shrinking the stream.
                    // How many blocks should we have?
                    int numberOfBlocks = (int) ((Header.Length + length + LengthDataPerBlock - 1) / LengthDataPerBlock);

                    // The stream length doesn't include the block headers.
                    // Get the current position so we can restore it later.
                    long originalPosition = FileSystem.Stream.Position;
                    // Blocks are released from the tail back toward the target count, which can
                    // reach zero blocks for length 0 only if the header fits in none, which the
                    // ceiling formula never allows once Header.Length is positive.
                    while (numberOfBlocks < allocatedBlocks.Count) {

                        // We need to release a block in the underlying stream.
                        FileSystem.ReleaseBlock(allocatedBlocks[allocatedBlocks.Count - 1].BlockId);
                        allocatedBlocks.RemoveAt(allocatedBlocks.Count - 1);

                        // Modify the previous last blocks next block ID.
                        if (allocatedBlocks.Count > 0) {
                            // The new tail must end the chain with -1, otherwise ReadBlockChain
                            // would follow into a released block.
                            allocatedBlocks[allocatedBlocks.Count - 1].BlockHeader.NextBlockId = -1;
                            WriteAllocatedBlockHeader(allocatedBlocks.Count - 1);
                        }
                    }

                    // Update our new length.
                    this.length = length;
                    
                    // We may have to reposition ourselves if the new stream length
                    // is less than the current position.
                    if (Position > Length) {
                        // Position is pulled back to the new end so later reads and writes stay
                        // within bounds.
                        Position = Length;
                    }

                    // Write the new stream header.
                    if (writeHeader) {
                        WriteHeader();
                    }

                    // Protect outselves from shrinking the actual length of the underlying stream!
                    if (originalPosition > FileSystem.Stream.Length) {
                        // If the saved position lies past the current underlying length it is
                        // clamped to the end instead of restored.
                        FileSystem.Stream.Position = FileSystem.Stream.Length;
                    }
                    else {
                        FileSystem.Stream.Position = originalPosition;
                    }
                }
            }
        }

        /// <summary>
        /// Writes to the stream from an array of bytes.
        /// </summary>
        [Description("Writes to the stream from an array of bytes.")]
        public override void Write(byte[] buffer, int offset, int count) {

            // Saved so the shared underlying position is restored after the write.
            long streamPosition = FileSystem.Stream.Position;

            // Ensure we don't write past the end of the stream ..
            if (Position + count > Length) {
                // Grows the stream before writing so every block the write touches already exists
                // in allocatedBlocks.
                SetLength(Position + count);
            }

            // Which block in the stream?
            int streamPage = (int) ((Header.Length + Position) / LengthDataPerBlock);
            // Block lookup and offsets follow the same layout as Read: header in block 0, full
            // data in later blocks.
            AllocatedBlockDescriptor block = allocatedBlocks[streamPage];

            // Length of data we can store per block.
            long lengthDataPerBlock = LengthDataPerBlock;

            // Start position of this block.
            long startPosition = 0;
            if (streamPage != 0) {
                startPosition = (streamPage - 1) * lengthDataPerBlock + (lengthDataPerBlock - Header.Length);
            }

            // Start position of next block.
            long endPosition = (streamPage) * lengthDataPerBlock + (lengthDataPerBlock - Header.Length);

            // See if we need to write on to the next block.
            int bytesToWrite = (int) (endPosition - Position);
            if (bytesToWrite > count) {
                bytesToWrite = count;
            }

            // Seek to start of block + block header length.
            FileSystem.Stream.Position = block.Offset + block.BlockHeader.Length;
            
            // Special case for first block - offset by stream header length.
            if (streamPage == 0) {
                // Only block 0 has the stream header ahead of its data.
                FileSystem.Stream.Position += Header.Length;
            }

            // Seek to start position for data.
            FileSystem.Stream.Position += Position - startPosition;
            
            // Write the bytes.
            FileSystem.Stream.Write(buffer, offset, bytesToWrite);

            // Update number of bytes to write and the offset from which to start copying.
            offset += bytesToWrite;
            count -= bytesToWrite;
            // Position can be advanced here because the stream was already grown to cover the
            // whole write.
            Position += bytesToWrite;

            // Proceed if there are still bytes to write.
            while (count != 0) {

                // Move to next block.
                streamPage++;
                // Each following block is written from just after its block header with up to a
                // full block of data.
                block = allocatedBlocks[streamPage];

                // Move to start position.
                bytesToWrite = LengthDataPerBlock;

                // See if we've gone past our spec.
                if (bytesToWrite > count) {
                    bytesToWrite = count;
                }

                // Seek to start of block + block header length.
                FileSystem.Stream.Position = block.Offset + block.BlockHeader.Length;

                // Write the bytes.
                FileSystem.Stream.Write(buffer, offset, bytesToWrite);

                // Update number of bytes to write and the offset from which to start copying.
                offset += bytesToWrite;
                count -= bytesToWrite;
                Position += bytesToWrite;
            }

            // Reset the stream position to where it was before the write.
            FileSystem.Stream.Position = streamPosition;
        }

        /// <summary>
        /// Writes the block header for the allocated block with the given allocated block ID.
        /// </summary>
        [Description("Writes the block header for the allocated block with the given allocated block ID.")]
        private void WriteAllocatedBlockHeader(int allocatedBlockId) {

            // Rejects indexes outside the collection before seeking to the block.
            if (allocatedBlockId < 0 || allocatedBlockId > allocatedBlocks.Count) {
                throw new ArgumentOutOfRangeException("allocatedBlockId", allocatedBlockId, "Invalid allocated block ID");
            }
            
            // Write the header.
            long position = FileSystem.Stream.Position;
            // Block headers sit at the very start of each block; the underlying position is
            // restored afterwards.
            FileSystem.Stream.Position = allocatedBlocks[allocatedBlockId].Offset;
            allocatedBlocks[allocatedBlockId].BlockHeader.Write(this.FileSystem);
            FileSystem.Stream.Position = position;
        }

        /// <summary>
        /// Writes the header to the file stream.
        /// </summary>
        [Description("Writes the header to the file stream.")]
        private void WriteHeader() {
            // Keeps the stored length in step with this.length before writing it out.
            Header.StreamLength = this.length;
            Header.Write();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The block size for the file system.
        /// </summary>
        [Description("The block size for the file system.")]
        internal int BlockSize {
            get { 
                return FileSystem.DocumentHeader.BlockSize; 
            }
        }

        /// <summary>
        /// The can-read flag for the stream.
        /// </summary>
        [Description("The can-read flag for the stream.")]
        public override bool CanRead {
            get { 
                return FileSystem.Stream.CanRead; 
            }
        }

        /// <summary>
        /// The can-seek flag for the stream.
        /// </summary>
        [Description("The can-seek flag for the stream.")]
        public override bool CanSeek {
            get { 
                return true;
            }
        }

        /// <summary>
        /// The can-write flag for the stream.
        /// </summary>
        [Description("The can-write flag for the stream.")]
        public override bool CanWrite {
            get { 
                return FileSystem.Stream.CanWrite; 
            }
        }

        /// <summary>
        /// The file system the owns this stream.
        /// </summary>
        [Description("The file system the owns this stream.")]
        internal FileSystem FileSystem {
            get {
                return fileSystem;
            }
        }
        
        /// <summary>
        /// The block ID for the first block in the stream.
        /// </summary>
        [Description("The block ID for the first block in the stream.")]
        internal int FirstBlockId {
            get {
                if (allocatedBlocks.Count == 0) {
                    // Oops - empty stream.
                    return -1;
                }

                return allocatedBlocks[0].BlockId;
            }
        }
        
        /// <summary>
        /// The file system stream header for this stream.
        /// </summary>
        [Description("The file system stream header for this stream.")]
        internal FileSystemStreamHeader Header {
            get { 
                return header; 
            }
        }
        
        /// <summary>
        /// The length of the stream in bytes.
        /// </summary>
        [Description("The length of the stream in bytes.")]
        public override long Length {
            get { 
                return length; 
            }
        }
        
        /// <summary>
        /// The length of data per block in bytes (excluding the block header).
        /// </summary>
        [Description("The length of data per block in bytes (excluding the block header).")]
        internal int LengthDataPerBlock {
            get {

                // We don't want to read them from the underlying stream ..
                // so we just create a dummy.
                BlockHeader dummyBlockHeader = new BlockHeader();
                
                // Data room per block is the block size less one block header; a fresh BlockHeader
                // gives the header length without reading from disk.
                return BlockSize - (int) dummyBlockHeader.Length; 
            }
        }

        /// <summary>
        /// The current position in the stream.
        /// </summary>
        [Description("The current position in the stream.")]
        public override long Position {
            get { 
                return position; 
            }
            set {
                
                // Perform validation.
                if (value < 0 || value > length) {
                    // Position can never exceed Length; writes grow Length first so this check
                    // holds.
                    throw new Exception("Tried to set a position outside the bounds of the stream");
                }
                position = value;
            }
        }
        
        /// <summary>
        /// The stream header offset for this stream.
        /// </summary>
        [Description("The stream header offset for this stream.")]
        internal long StreamHeaderOffset {
            // Reading this property on an empty chain allocates block 0 without writing the
            // header, so a header write never recurses back here.
            get {

                // Immediately after the first block header.
                
                if (allocatedBlocks.Count == 0) {
                    // Need to create a block.
                    SetLength(this.length, true, false);
                }
                
                // The stream header starts right after the first block header.
                return allocatedBlocks[0].Offset + allocatedBlocks[0].BlockHeader.Length; 
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The allocated block descriptor collection for the stream.
        /// </summary>
        [Description("The allocated block descriptor collection for the stream.")]
        private AllocatedBlockDescriptorCollection 
            allocatedBlocks;

        /// <summary>
        /// The file system that owns this stream.
        /// </summary>
        [Description("The file system that owns this stream.")]
        private FileSystem 
            fileSystem;
        
        /// <summary>
        /// The file system stream header for this stream.
        /// </summary>
        [Description("The file system stream header for this stream.")]
        private FileSystemStreamHeader
            header;
        
        /// <summary>
        /// The current length of the stream.
        /// </summary>
        [Description("The current length of the stream.")]
        private long
            length;
        
        /// <summary>
        /// The current position of the stream.
        /// </summary>
        [Description("The current position of the stream.")]
        private long
            position;
        #endregion
    }
}
