namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
	/// Block Header class.
	/// </summary>
	[System.ComponentModel.Description( "Block Header class." )]
	internal class BlockHeader
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal BlockHeader()
		{
		}

		/// <summary>
		/// The length of the block header (in the file system).
		/// </summary>
		[System.ComponentModel.Description( "The length of the block header (in the file system)." )]
		internal long Length
		{
			get
			{
				// Four bytes, matching the single Int32 next block ID that Read and Write move.
				return 4U;
			}
		}

		/// <summary>
		/// The block ID of the next block in the chain (-1 if last block).
		/// </summary>
		[System.ComponentModel.Description( "The block ID of the next block in the chain (-1 if last block)." )]
		internal int NextBlockId
		{
			get
			{
				return nextBlockId;
			}
			set
			{
				nextBlockId = value;
			}
		}

		/// <summary>
		/// The block ID of the next block in the chain (-1 if last block).
		/// </summary>
		[System.ComponentModel.Description( "The block ID of the next block in the chain (-1 if last block)." )]
		private int nextBlockId = -1;

		/// <summary>
		/// Reads the block header from the file system.
		/// </summary>
		[System.ComponentModel.Description( "Reads the block header from the file system." )]
		internal void Read( FileSystem fileSystem )
		{
			// The reader is not disposed, because disposing it would close the file system's
			// shared stream.
			System.IO.BinaryReader br = null;

			br = new System.IO.BinaryReader( fileSystem.Stream );

			// Reads from wherever the stream is positioned, so the caller must seek to the block
			// offset first.
			NextBlockId = br.ReadInt32();
		}

		/// <summary>
		/// Writes the block header to the file system.
		/// </summary>
		[System.ComponentModel.Description( "Writes the block header to the file system." )]
		internal void Write( FileSystem fileSystem )
		{
			System.IO.BinaryWriter bw = null;

			try
			{
				// Writes at the current stream position; the caller must seek to the block's
				// offset beforehand.
				bw = new System.IO.BinaryWriter( fileSystem.Stream );

				bw.Write( NextBlockId );
			}
			finally
			{
				if ( bw != null )
				{
					// Flushes without disposing the writer, which leaves the shared stream open.
					bw.Flush();
				}
			}
		}
	}
}
