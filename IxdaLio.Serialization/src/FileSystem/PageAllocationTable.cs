#region Using Directives

using System.ComponentModel;
using System.IO;

#endregion

namespace IxdaLio.Serialization.FileSystem {
    /// <summary>
    /// Page Allocation Table class.
    /// </summary>
    [Description("Page Allocation Table class.")]
    internal class PageAllocationTable {
    
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal PageAllocationTable(Page page) {
            
            // We're going to allocate one byte per block.
            this.page = page;
            // One byte per block, so the table length equals BlocksPerPage and each status must
            // fit in a byte.
            this.length = this.Page.FileSystem.DocumentHeader.BlocksPerPage;
            this.allocationTable = new BlockAllocation[this.length];
            for (int i = 0; i < this.length; i++) {
                // A new page starts with every block marked free.
                this.allocationTable[i] = BlockAllocation.FreeBlock;
            }
        }
        #endregion
        
        #region Methods

        /// <summary>
        /// Allocates a block to be used.
        /// </summary>
        [Description("Allocates a block to be used.")]
        internal int AllocateBlock() {

            // Loop through the block allocation table until we find a free block.
            for (int i = 0; i < this.length; i++) {
                // Takes the lowest block that is either never used or released; used blocks are
                // skipped.
                switch (allocationTable[i]) {
                    case BlockAllocation.FreeBlock:
                        // Free block - mark it as used.
                        allocationTable[i] = BlockAllocation.UsedBlock;
                        // The returned ID is local to this page.
                        return i;
                    case BlockAllocation.AllocatedBlock:
                        // This block was used once and released, so it can be reused.
                        allocationTable[i] = BlockAllocation.UsedBlock;
                        // A released block is reused the same way as a free one.
                        return i;
                }
            }

            // Ouch, no blocks available.
            return -1;
        }
        
        /// <summary>
        /// Gets the allocation status for the block with the given block ID.
        /// </summary>
        [Description("Gets the allocation status for the block with the given block ID.")]
        internal BlockAllocation GetAllocation(int blockId) {
            // No range check; an ID outside the table throws from the array access.
            return allocationTable[blockId];
        }

        /// <summary>
        /// Reads the page allocation table from the file system.
        /// </summary>
        [Description("Reads the page allocation table from the file system.")]
        internal void Read() {

            for (int i = 0; i < length; i++) {
                // ReadByte returns -1 at end of stream, and the cast to byte turns that into 255
                // rather than failing.
                allocationTable[i] = (BlockAllocation) (byte) Page.FileSystem.Stream.ReadByte();
            }
        }

        /// <summary>
        /// Releases a block to the unused pool.
        /// </summary>
        [Description("Releases a block to the unused pool.")]
        internal void ReleaseBlock(int blockId) {
            // Released blocks are marked AllocatedBlock, not FreeBlock; AllocateBlock treats both
            // as available.
            SetAllocation(blockId, BlockAllocation.AllocatedBlock);
        }

        /// <summary>
        /// Sets the allocation status for the block with the given block ID.
        /// </summary>
        [Description("Sets the allocation status for the block with the given block ID.")]
        internal void SetAllocation(int blockId, BlockAllocation allocation) {
            allocationTable[blockId] = allocation;
        }
        
        /// <summary>
        /// Writes the page allocation table to the file system.
        /// </summary>
        [Description("Writes the page allocation table to the file system.")]
        internal void Write() {

            for (int i = 0; i < length; i++) {
                // Writes exactly one byte per block, matching Read and the Length used in offsets.
                Page.FileSystem.Stream.WriteByte((byte) allocationTable[i]);
            }
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// The allocation table for this page allocation table.
        /// </summary>
        [Description("The allocation table for this page allocation table.")]
        internal BlockAllocation[] AllocationTable {
            get { 
                return allocationTable; 
            }
        }
        
        /// <summary>
        /// The length of the page allocation table (in the file system).
        /// </summary>
        [Description("The length of the page allocation table (in the file system).")]
        internal long Length {
            get { 
                return length; 
            }
        }
        
        /// <summary>
        /// The page that owns this page allocation table.
        /// </summary>
        [Description("The page that owns this page allocation table.")]
        internal Page Page {
            get { 
                return page; 
            }
        }
        #endregion

        #region Fields
        
        /// <summary>
        /// The allocation table for this page allocation table.
        /// </summary>
        [Description("The allocation table for this page allocation table.")]
        private BlockAllocation[] 
            allocationTable;
        
        /// <summary>
        /// The length of the allocation table.
        /// </summary>
        [Description("The length of the allocation table.")]
        private int 
            length;

        /// <summary>
        /// The page that owns this page allocation table.
        /// </summary>
        [Description("The page that owns this page allocation table.")]
        private Page 
            page;
        #endregion
    }
}
