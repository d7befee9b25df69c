using System;

namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
	/// Document Header class.
	/// </summary>
	[System.ComponentModel.Description( "Document Header class." )]
	internal class DocumentHeader
	{
		/// <summary>
		/// The default block allocation schema ID.
		/// </summary>
		[System.ComponentModel.Description( "The default block allocation schema ID." )]
		internal const int BlockAllocationSchema = 1;

		/// <summary>
		/// The default block allocation version.
		/// </summary>
		[System.ComponentModel.Description( "The default block allocation version." )]
		internal const int BlockAllocationVersion10 = 65536;

		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal DocumentHeader( FileSystem fileSystem )
		{
			// Holds the owner so Read and Write can reach its stream, which must already be
			// positioned at the base offset.
			this.fileSystem = fileSystem;
		}

		/// <summary>
		/// The size of the block (including the block header) in bytes.
		/// </summary>
		[System.ComponentModel.Description( "The size of the block (including the block header) in bytes." )]
		internal int BlockSize
		{
			get
			{
				return blockSize;
			}
			set
			{
				blockSize = value;
			}
		}

		/// <summary>
		/// The size of the block (including the block header) in bytes.
		/// </summary>
		[System.ComponentModel.Description( "The size of the block (including the block header) in bytes." )]
		private int blockSize = 2048;

		/// <summary>
		/// The number of blocks per page for the document.
		/// </summary>
		[System.ComponentModel.Description( "The number of blocks per page for the document." )]
		internal int BlocksPerPage
		{
			get
			{
				return blocksPerPage;
			}
			set
			{
				blocksPerPage = value;
			}
		}

		/// <summary>
		/// The number of blocks per page for the document.
		/// </summary>
		[System.ComponentModel.Description( "The number of blocks per page for the document." )]
		private int blocksPerPage = 10;

		/// <summary>
		/// The file system that owns this document header.
		/// </summary>
		internal FileSystem FileSystem
		{
			get
			{
				return fileSystem;
			}
		}

		/// <summary>
		/// The file system that owns this document header.
		/// </summary>
		[System.ComponentModel.Description( "The file system that owns this document header." )]
		private FileSystem fileSystem;

		/// <summary>
		/// The file type for the document.
		/// </summary>
		[System.ComponentModel.Description( "The file type for the document." )]
		internal int FileType
		{
			get
			{
				return fileType;
			}
			set
			{
				fileType = value;
			}
		}

		/// <summary>
		/// The file type for the document.
		/// </summary>
		[System.ComponentModel.Description( "The file type for the document." )]
		private int fileType;

		/// <summary>
		/// The length of the document header.
		/// </summary>
		[System.ComponentModel.Description( "The length of the document header." )]
		internal long Length
		{
			get
			{
				// Five Int32 fields plus one Int64: 5 * 4 + 8 = 28 bytes, the same layout Read and
				// Write use.
				return 28U;
			}
		}

		/// <summary>
		/// The offset to the root page.
		/// </summary>
		[System.ComponentModel.Description( "The offset to the root page." )]
		internal long OffsetToRoot
		{
			get
			{
				return offsetToRoot;
			}
			set
			{
				offsetToRoot = value;
			}
		}

		/// <summary>
		/// The offset to the root page.
		/// </summary>
		[System.ComponentModel.Description( "The offset to the root page." )]
		private long offsetToRoot;

		/// <summary>
		/// The data schema for the document.
		/// </summary>
		[System.ComponentModel.Description( "The data schema for the document." )]
		internal int Schema
		{
			get
			{
				return schema;
			}
			set
			{
				schema = value;
			}
		}

		/// <summary>
		/// The data schema for the document.
		/// </summary>
		[System.ComponentModel.Description( "The data schema for the document." )]
		private int schema = BlockAllocationSchema;

		/// <summary>
		/// The data schema version for the document.
		/// </summary>
		[System.ComponentModel.Description( "The data schema version for the document." )]
		internal int Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		/// <summary>
		/// The data schema version for the document.
		/// </summary>
		[System.ComponentModel.Description( "The data schema version for the document." )]
		private int version = BlockAllocationVersion10;

		/// <summary>
		/// Reads the document header from the file system.
		/// </summary>
		[System.ComponentModel.Description( "Reads the document header from the file system." )]
		internal void Read()
		{
			// The reader is left undisposed so the shared stream stays open.
			System.IO.BinaryReader br = null;

			br = new System.IO.BinaryReader( FileSystem.Stream );

			// Field order must match Write exactly, since the header has no tags; any reordering
			// corrupts existing documents.
			FileType = br.ReadInt32();
			Schema = br.ReadInt32();
			Version = br.ReadInt32();
			BlocksPerPage = br.ReadInt32();
			BlockSize = br.ReadInt32();

			// The root offset is an absolute stream position, not one relative to the base offset.
			OffsetToRoot = br.ReadInt64();
		}

		/// <summary>
		/// Writes the document header to the file system.
		/// </summary>
		[System.ComponentModel.Description( "Writes the document header to the file system." )]
		internal void Write()
		{
			// Writes from the current position, which the file system sets to its base offset
			// before calling.
			System.IO.BinaryWriter bw = null;

			try
			{
				bw = new System.IO.BinaryWriter( FileSystem.Stream );

				// Order must stay in step with Read: file type, schema, version, blocks per page,
				// block size, root offset.
				bw.Write( FileType );
				bw.Write( Schema );
				bw.Write( Version );
				bw.Write( BlocksPerPage );
				bw.Write( BlockSize );
				bw.Write( OffsetToRoot );
			}
			finally
			{
				if ( bw != null )
				{
					bw.Flush();
				}
			}
		}
	}
}
