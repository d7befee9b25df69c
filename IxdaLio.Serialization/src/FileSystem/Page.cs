#region Using Directives

using System;
using System.IO;
using System.ComponentModel;

#endregion

namespace IxdaLio.Serialization.FileSystem {

    /// <summary>
    /// Page class.
    /// </summary>
    [Description("Page class.")]
    internal class Page {

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal Page(FileSystem fileSystem, long offset) {
            
            // Set up default values.
            this.fileSystem = fileSystem;
            // A page starts with its header, then one allocation byte per block, then the blocks
            // themselves.
            this.offset = offset;

            // Header and allocation table are created before any Read so their lengths are
            // available for offsets.
            this.header = new PageHeader(this);
            this.allocationTable = new PageAllocationTable(this);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the offset of the given block in the page.
        /// </summary>
        [Description("Gets the offset of the given block in the page.")]
        internal long GetBlockOffset(int blockId) {
            
            // Perform validation.
            if (blockId < 0 || blockId > AllocationTable.Length) {
                // The check allows blockId equal to the table length, one past the last block,
                // which gives the offset just after the page's blocks.
                throw new ArgumentOutOfRangeException("blockId", blockId, "Invalid block ID");
            }
            
            // Calculate page length.
            long offset = Offset + Header.Length;
            
            // Allocation Table Length.
            offset += AllocationTable.Length;
            
            // Add page size.
            offset += blockId * FileSystem.DocumentHeader.BlockSize;
            return offset;
        }

        /// <summary>
        /// Reads the page from the file system.
        /// </summary>
        [Description("Reads the page from the file system.")]
        internal void Read() {
            
            // Get our current position so we can restore it later.
            long currentPosition = FileSystem.Stream.Position;

            // Seek to the page start offset.
            FileSystem.Stream.Position = Offset;

            // Read the header.
            Header.Read();

            // Read the allocation table.
            AllocationTable.Read();

            // Restore our position.
            FileSystem.Stream.Position = currentPosition;
        }

        /// <summary>
        /// Writes the page to the file system.
        /// </summary>
        [Description("Writes the page to the file system.")]
        internal void Write() {
            
            // Get our current position so we can restore it later.
            long currentPosition = FileSystem.Stream.Position;

            // Seek to the page start offset.
            FileSystem.Stream.Position = Offset;

            // Write the header.
            Header.Write();

            // Write the allocation table.
            AllocationTable.Write();            

            // Restore our position.
            FileSystem.Stream.Position = currentPosition;
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// The allocation table for the page.
        /// </summary>
        [Description("The allocation table for the page.")]
        internal PageAllocationTable AllocationTable {
            get { 
                return allocationTable; 
            }
        }
        
        /// <summary>
        /// The file system that owns this page.
        /// </summary>
        [Description("The file system that owns this page.")]
        internal FileSystem FileSystem {
            get { 
                return fileSystem; 
            }
        }

        /// <summary>
        /// The header for the page.
        /// </summary>
        [Description("The header for the page.")]	
        internal PageHeader Header {
            get { 
                return header;
            }
        }
        
        /// <summary>
        /// The length of the page (in the file system).
        /// </summary>
        [Description("The length of the page (in the file system).")]
        internal long Length {
            get { 
                // Page length covers header, one byte per block and every block; the next page
                // begins at Offset + Length.
                return Header.Length + AllocationTable.Length + FileSystem.DocumentHeader.BlockSize * FileSystem.DocumentHeader.BlocksPerPage; 
            }
        }
        
        /// <summary>
        /// The offset of the page in the file system.
        /// </summary>
        [Description("The offset of the page in the file system.")]
        internal long Offset {
            get { 
                return offset; 
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The allocation table for the page.
        /// </summary>
        [Description("The allocation table for the page.")]
        private PageAllocationTable 
            allocationTable;
        
        /// <summary>
        /// The file system that owns this page.
        /// </summary>
        [Description("The file system that owns this page.")]
        private FileSystem 
            fileSystem;

        /// <summary>
        /// The header for the page.
        /// </summary>
        [Description("The header for the page.")]
        private PageHeader
            header;

        /// <summary>
        /// The offset of the page in the file system.
        /// </summary>
        [Description("The offset of the page in the file system.")]
        private long 
            offset = -1;

        #endregion
    }
}
