namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
	/// Allocated Block Descriptor class.
	/// </summary>
	[System.ComponentModel.Description( "Allocated Block Descriptor class." )]
	internal class AllocatedBlockDescriptor
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal AllocatedBlockDescriptor( int blockId, long offset )
		{
			// The block ID and offset are fixed for the life of the descriptor; only the block
			// header it carries can change.
			this.blockId = blockId;
			this.offset = offset;

			// Starts with a fresh header whose next block ID is -1, so the block reads as the end
			// of a chain until it is linked.
			blockHeader = new BlockHeader();
		}

		/// <summary>
		/// The block header for the block.
		/// </summary>
		[System.ComponentModel.Description( "The block header for the block." )]
		internal BlockHeader BlockHeader
		{
			get
			{
				return blockHeader;
			}
		}

		/// <summary>
		/// The block header for the block.
		/// </summary>
		[System.ComponentModel.Description( "The block header for the block." )]
		private BlockHeader blockHeader;

		/// <summary>
		/// The block ID for the descriptor.
		/// </summary>
		[System.ComponentModel.Description( "The block ID for the descriptor." )]
		internal int BlockId
		{
			get
			{
				return blockId;
			}
		}

		/// <summary>
		/// The block ID for the descriptor.
		/// </summary>
		[System.ComponentModel.Description( "The block ID for the descriptor." )]
		private int blockId;

		/// <summary>
		/// The offset of the block in the file system.
		/// </summary>
		[System.ComponentModel.Description( "The offset of the block in the file system." )]
		internal long Offset
		{
			get
			{
				return offset;
			}
		}

		/// <summary>
		/// The offset of the block in the file system.
		/// </summary>
		[System.ComponentModel.Description( "The offset of the block in the file system." )]
		private long offset;
	}
}
