/*
 * Lays out a block-allocated store inside a host stream, starting wherever that stream is
 * positioned when the object is built. A document header sits at the base offset, followed by a
 * chain of pages linked through each page header's OffsetToNext. Each page's allocation table
 * covers BlocksPerPage blocks, so a global block ID is the page index times BlocksPerPage plus the
 * local index. Folders, files and property bags each sit on a FileSystemStream that is created new
 * or opened from a start block recorded in the parent folder's entry. The opening constructor
 * reads the header and page chain, the creating constructor writes the header, first page and root
 * folder, and both leave the stream at the base offset.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
	/// File System class.
	/// </summary>
	[System.ComponentModel.Description( "File System class." )]
	internal class FileSystem
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal FileSystem( Stream stream )
		{
			// The collection must exist before ReadPageChain, which adds each page it reads to it.
			pages = new PageCollection();

			this.stream = stream;

			// Every offset kept in the headers is an absolute stream position, so the file system
			// can start after other data already in the stream.
			baseOffset = Stream.Position;

			documentHeader = new DocumentHeader( this );
			ReadHeader( false );

			// Loads the pages in chain order, so page index N in Pages matches the Nth page in the
			// file, which the block ID arithmetic relies on.
			ReadPageChain( DocumentHeader.OffsetToRoot );

			Stream.Position = BaseOffset;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal FileSystem( Stream stream, int blocksPerPage, int blockSize )
		{
			pages = new PageCollection();

			this.stream = stream;

			baseOffset = Stream.Position;

			documentHeader = new DocumentHeader( this );
			// Both values are set before WriteHeader so the header on disk records them, and a
			// later reading constructor uses them for every block ID calculation.
			DocumentHeader.BlocksPerPage = blocksPerPage;
			DocumentHeader.BlockSize = blockSize;

			// The root page follows the header directly; with a base offset of 100 and a header
			// Length of 28, it starts at 128.
			DocumentHeader.OffsetToRoot = BaseOffset + DocumentHeader.Length;
			WriteHeader( false );

			Page page = new Page( this, DocumentHeader.OffsetToRoot );
			// Add returns the new index, 0 for this first page, which WritePage takes as its page
			// ID.
			int pageId = Pages.Add( page );
			WritePage( pageId );

			// A null parent takes CreateFolder's root branch, which skips the name checks and
			// writes an empty folder with no entry.
			CreateFolder( null, null );

			Stream.Position = BaseOffset;
		}

		/// <summary>
		/// Allocates a block from the file system.
		/// </summary>
		[System.ComponentModel.Description( "Allocates a block from the file system." )]
		internal int AllocateBlock()
		{
			int blockId = 0;
			int pageId;

			// First fit: pages are tried in chain order, so a free block on an earlier page is
			// used before any later page.
			for ( pageId = 0; pageId < Pages.Count; pageId++ )
			{
				blockId = Pages[ pageId ].AllocationTable.AllocateBlock();

				if ( blockId != -1 )
				{
					// The page is rewritten at once so the changed allocation table is persisted.
					WritePage( pageId );

					// With BlocksPerPage 10, local block 3 on page 2 gives global block 23.
					return pageId * DocumentHeader.BlocksPerPage + blockId;
				}
			}

			// Every page is full, so the new page is placed right after the end of the last one,
			// and the last page's OffsetToNext is pointed at it and written so that ReadPageChain
			// reaches it on reopening.
			Pages[ Pages.Count - 1 ].Header.OffsetToNext = Pages[ Pages.Count - 1 ].Offset + Pages[ Pages.Count - 1 ].Length;
			WritePage( Pages.Count - 1 );

			Page newPage = new Page( this, Pages[ Pages.Count - 1 ].Header.OffsetToNext );
			Pages.Add( newPage );

			blockId = Pages[ Pages.Count - 1 ].AllocationTable.AllocateBlock();
			WritePage( Pages.Count - 1 );

			// The new page is the last in Pages, so its index is Count minus one.
			return ( Pages.Count - 1 ) * DocumentHeader.BlocksPerPage + blockId;
		}

		/// <summary>
		/// Creates a file in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Creates a file in the file system." )]
		internal File CreateFile( Folder parent, string name )
		{
			if ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}

			// A null name fails here with a NullReferenceException from name.Length.
			if ( name.Length == 0 )
			{
				throw new ArgumentException( "Cannot use an empty name for the file", "name" );
			}

			// The same forbidden set is checked for folders and property bags.
			if ( name.IndexOfAny( new char[] { '\\', '/', '?', '*', ':', '<', '>' } ) != -1 )
			{
				throw new ArgumentException( "Cannot use \\, /, ?, *, :, <, or > in the name for the file", "name" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry != null )
			{
				throw new ArgumentException( "Folder entry with the given name already exists", "name" );
			}

			File file = new File( CreateStream(), parent, entry );

			// The stream's first block ID is stored as the entry's start block, which OpenFile
			// later passes to OpenStream.
			parent.AddEntry( FolderEntryType.File, name, file.UnderlyingStream.FirstBlockId );
			file.Entry = parent.GetFolderEntry( name );

			return file;
		}

		/// <summary>
		/// Creates a folder in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Creates a folder in the file system." )]
		internal Folder CreateFolder( Folder parent, string name )
		{
			// A null parent means the root folder, made without a name or entry.
			if ( parent == null )
			{
				Folder folder = new Folder( CreateStream(), null, null );
				folder.Write( true );

				return folder;
			}

			if ( name.Length == 0 )
			{
				throw new ArgumentException( "Cannot use an empty name for the folder", "name" );
			}

			if ( name.IndexOfAny( new char[] { '\\', '/', '?', '*', ':', '<', '>' } ) != -1 )
			{
				throw new ArgumentException( "Cannot use \\, /, ?, *, :, <, or > in the name for the folder", "name" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry != null )
			{
				throw new ArgumentException( "Folder entry with the given name already exists", "name" );
			}

			Folder newFolder = new Folder( CreateStream(), parent, entry );
			// The folder is written before the parent records its first block ID.
			newFolder.Write( true );

			parent.AddEntry( FolderEntryType.SubFolder, name, newFolder.UnderlyingStream.FirstBlockId );
			newFolder.Entry = parent.GetFolderEntry( name );

			return newFolder;
		}

		/// <summary>
		/// Creates a property bag in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Creates a property bag in the file system." )]
		internal PropertyBag CreatePropertyBag( Folder parent, string name )
		{
			if ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}

			if ( name.Length == 0 )
			{
				throw new ArgumentException( "Cannot use an empty name for the property bag", "name" );
			}

			if ( name.IndexOfAny( new char[] { '\\', '/', '?', '*', ':', '<', '>' } ) != -1 )
			{
				throw new ArgumentException( "Cannot use \\, /, ?, *, :, <, or > in the name for the property bag", "name" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry != null )
			{
				throw new ArgumentException( "Folder entry with the given name already exists", "name" );
			}

			PropertyBag newPropertyBag = new PropertyBag( CreateStream(), parent, entry );
			// The bag is written before its first block ID is recorded in the parent, in the same
			// order as for folders.
			newPropertyBag.Write();

			parent.AddEntry( FolderEntryType.PropertyBag, name, newPropertyBag.Stream.FirstBlockId );
			newPropertyBag.Entry = parent.GetFolderEntry( name );

			return newPropertyBag;
		}

		/// <summary>
		/// Creates a new stream in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Creates a new stream in the file system." )]
		internal FileSystemStream CreateStream()
		{
			return new FileSystemStream( this );
		}

		/// <summary>
		/// Gets the offset of the block with the given global block ID.
		/// </summary>
		[System.ComponentModel.Description( "Gets the offset of the block with the given global block ID." )]
		internal long GetBlockOffset( int blockId )
		{
			// Block 23 with 10 blocks per page maps to page 2 and local block 3.
			int pageId = blockId / DocumentHeader.BlocksPerPage;

			if ( pageId < 0 || pageId >= Pages.Count )
			{
				throw new ArgumentOutOfRangeException( "blockId", blockId, "Invalid block ID" );
			}

			return Pages[ pageId ].GetBlockOffset( blockId % DocumentHeader.BlocksPerPage );
		}

		/// <summary>
		/// Opens a file in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Opens a file in the file system." )]
		internal File OpenFile( Folder parent, string name )
		{
			if ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry == null )
			{
				throw new ArgumentException( "Folder entry with the given name does not exist", "name" );
			}

			if ( entry.EntryType != FolderEntryType.File )
			{
				throw new ArgumentException( "Folder entry with the given name is not a file", "name" );
			}

			// The File constructor copies the whole stream into its memory buffer, so reads and
			// writes go to the buffer until FlushStream copies it back.
			return new File( OpenStream( entry.StartBlockId ), parent, entry );
		}

		/// <summary>
		/// Opens a folder in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Opens a folder in the file system." )]
		internal Folder OpenFolder( Folder parent, string name )
		{
			if ( parent == null )
			{
				// The root folder is always opened from block 0, with no parent or entry.
				Folder folder = new Folder( OpenStream( 0 ), null, null );
				folder.Read();

				return folder;
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry == null )
			{
				throw new ArgumentException( "Folder entry with the given name does not exist", "name" );
			}

			// Type checks stop a file or property bag stream from being parsed as a folder.
			if ( entry.EntryType != FolderEntryType.SubFolder )
			{
				throw new ArgumentException( "Folder entry with the given name is not a sub folder", "name" );
			}

			Folder newFolder = new Folder( OpenStream( entry.StartBlockId ), parent, entry );
			newFolder.Read();

			return newFolder;
		}

		/// <summary>
		/// Opens a property bag in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Opens a property bag in the file system." )]
		internal PropertyBag OpenPropertyBag( Folder parent, string name )
		{
			if ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry == null )
			{
				throw new ArgumentException( "Folder entry with the given name does not exist", "name" );
			}

			if ( entry.EntryType != FolderEntryType.PropertyBag )
			{
				throw new ArgumentException( "Folder entry with the given name is not a property bag", "name" );
			}

			PropertyBag newPropertyBag = new PropertyBag( OpenStream( entry.StartBlockId ), parent, entry );
			newPropertyBag.Read();

			return newPropertyBag;
		}

		/// <summary>
		/// Opens an existing stream in the file system.
		/// </summary>
		[System.ComponentModel.Description( "Opens an existing stream in the file system." )]
		internal FileSystemStream OpenStream( int blockId )
		{
			return new FileSystemStream( this, blockId );
		}

		/// <summary>
		/// Prune all the contents of the folder.
		/// </summary>
		[System.ComponentModel.Description( "Prune all the contents of the folder." )]
		internal void PruneFolderContents( Folder parent, string name )
		{
			Folder folder;

			// OpenFolder throws if the name is missing or not a subfolder, so the checks in
			// RemoveFolder run first.
			folder = OpenFolder( parent, name );

			if ( folder != null )
			{
				// An empty folder has nothing to prune, so only its stream is closed.
				if ( folder.Entries.Count == 0 )
				{
					folder.Stream.Close();
					return;
				}

				// Removes every entry, from the last back, as each removal takes its entry out of the
				// list.
				for ( int i = folder.Entries.Count - 1; i >= 0; i-- )
				{
					FolderEntry entry = folder.Entries[ i ];

					switch ( entry.EntryType )
					{
						// Free entries hold no data, so they are skipped.
						case FolderEntryType.Free:
							break;
						case FolderEntryType.SubFolder:
							// RemoveFolder prunes the subfolder before removing its entry, so
							// nested contents are removed depth-first.
							RemoveFolder( folder, entry.Name );
							break;
						case FolderEntryType.File:
							RemoveFile( folder, entry.Name );
							break;
						case FolderEntryType.PropertyBag:
							RemovePropertyBag( folder, entry.Name );
							break;
						default:
							break;
					}
				}

				folder.Stream.Close();
				return;
			}

			throw new Exception( "Internal error" );
		}

		/// <summary>
		/// Reads the document header from the stream.
		/// </summary>
		[System.ComponentModel.Description( "Reads the document header from the stream." )]
		private void ReadHeader( bool savePosition )
		{
			long savedPosition = Stream.Position;

			// A stream shorter than the base offset is extended to it before seeking there.
			if ( Stream.Length < BaseOffset )
			{
				Stream.SetLength( BaseOffset );
			}

			Stream.Position = BaseOffset;

			DocumentHeader.Read();

			// With false, the stream is left just past the header.
			if ( savePosition )
			{
				Stream.Position = savedPosition;
			}
		}

		/// <summary>
		/// Reads a page chain from the stream.
		/// </summary>
		[System.ComponentModel.Description( "Reads a page chain from the stream." )]
		private void ReadPageChain( long offsetToPage )
		{
			// Records each visited page offset, so a chain that loops back, such as a page at 128
			// whose OffsetToNext is 128, throws instead of looping forever.
			HashSet<long> pageOffsets = new HashSet<long>();

			do
			{
				if ( !pageOffsets.Add( offsetToPage ) )
				{
					throw new InvalidDataException( "Page chain refers to a page more than once" );
				}

				Page page = new Page( this, offsetToPage );

				page.Read();

				pages.Add( page );

				offsetToPage = page.Header.OffsetToNext;
			}
			while ( offsetToPage != -1 );
		}

		/// <summary>
		/// Releases a block to the file system.
		/// </summary>
		[System.ComponentModel.Description( "Releases a block to the file system." )]
		internal void ReleaseBlock( int blockId )
		{
			// Maps the global ID to a page the same way GetBlockOffset does.
			int pageId = blockId / DocumentHeader.BlocksPerPage;

			if ( pageId < 0 || pageId >= Pages.Count )
			{
				throw new ArgumentOutOfRangeException( "blockId", blockId, "Invalid block ID" );
			}

			Pages[ pageId ].AllocationTable.ReleaseBlock( blockId % DocumentHeader.BlocksPerPage );

			// The page is rewritten so the freed block is persisted in its allocation table.
			WritePage( pageId );
		}

		/// <summary>
		/// Releases all the blocks in a chain starting at the given block ID.
		/// </summary>
		[System.ComponentModel.Description( "Releases all the blocks in a chain starting at the given block ID." )]
		internal void ReleaseBlockChain( int blockId )
		{
			long savedPosition = Stream.Position;

			HashSet<int> releasedBlocks = new HashSet<int>();

			do
			{
				// Same cycle guard as ReadPageChain: a block reached twice throws rather than
				// being released again.
				if ( !releasedBlocks.Add( blockId ) )
				{
					throw new InvalidDataException( "Block chain refers to a block more than once" );
				}

				long blockOffset = GetBlockOffset( blockId );
				Stream.Position = blockOffset;

				BlockHeader blockHeader = new BlockHeader();

				// The header is read from the start of the block before the block is freed,
				// because its NextBlockId, -1 on the last block, gives the next block to release.
				blockHeader.Read( this );

				ReleaseBlock( blockId );

				blockId = blockHeader.NextBlockId;
			}
			while ( blockId != -1 );
		}

		/// <summary>
		/// Removes a file from the file system.
		/// </summary>
		[System.ComponentModel.Description( "Removes a file from the file system." )]
		internal void RemoveFile( Folder parent, string name )
		{
			if ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry == null )
			{
				throw new ArgumentException( "Folder entry with the given name does not exist", "name" );
			}

			if ( entry.EntryType != FolderEntryType.File )
			{
				throw new ArgumentException( "Folder entry with the given name is not a file", "name" );
			}

			// The type was checked above, and the entry is removed through the parent folder.
			parent.RemoveEntry( name, true );
		}

		/// <summary>
		/// Removes a folder from the file system.
		/// </summary>
		[System.ComponentModel.Description( "Removes a folder from the file system." )]
		internal void RemoveFolder( Folder parent, string name )
		{
			if ( parent == null )
			{
				// A null parent would mean the root, which cannot be removed, so this throws
				// ArgumentException rather than ArgumentNullException.
				throw new ArgumentException( "Cannot remove root folder", "parent" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry == null )
			{
				throw new ArgumentException( "Folder entry with the given name does not exist", "name" );
			}

			if ( entry.EntryType != FolderEntryType.SubFolder )
			{
				throw new ArgumentException( "Folder entry with the given name is not a sub folder", "name" );
			}

			// Contents are pruned first, while the folder can still be opened by name from its
			// parent.
			PruneFolderContents( parent, name );

			parent.RemoveEntry( name, true );
		}

		/// <summary>
		/// Removes a property bag from the file system.
		/// </summary>
		[System.ComponentModel.Description( "Removes a property bag from the file system." )]
		internal void RemovePropertyBag( Folder parent, string name )
		{
			if ( parent == null )
			{
				throw new ArgumentNullException( "parent" );
			}

			FolderEntry entry = parent.GetFolderEntry( name );

			if ( entry == null )
			{
				throw new ArgumentException( "Folder entry with the given name does not exist", "name" );
			}

			if ( entry.EntryType != FolderEntryType.PropertyBag )
			{
				throw new ArgumentException( "Folder entry with the given name is not a property bag", "name" );
			}

			parent.RemoveEntry( name, true );
		}

		/// <summary>
		/// Writes the document header to the stream.
		/// </summary>
		[System.ComponentModel.Description( "Writes the document header to the stream." )]
		private void WriteHeader( bool savePosition )
		{
			long savedPosition = Stream.Position;

			// As in ReadHeader, the stream is extended to the base offset if it is shorter, so the
			// header is written at the base.
			if ( Stream.Length < BaseOffset )
			{
				Stream.SetLength( BaseOffset );
			}

			Stream.Position = BaseOffset;

			DocumentHeader.Write();

			if ( savePosition )
			{
				Stream.Position = savedPosition;
			}
		}

		/// <summary>
		/// Writes the page with the given page ID to the file system.
		/// </summary>
		[System.ComponentModel.Description( "Writes the page with the given page ID to the file system." )]
		private void WritePage( int pageId )
		{
			// Page IDs are indexes into Pages, so any value outside 0 to Count minus 1 is
			// rejected.
			if ( pageId < 0 || pageId >= Pages.Count )
			{
				throw new ArgumentOutOfRangeException( "pageId", pageId, "Invalid page ID" );
			}

			// A new page may start past the current end of the stream, as one appended by
			// AllocateBlock does, so the stream is extended to the page offset before the page
			// writes itself.
			if ( Stream.Length < Pages[ pageId ].Offset )
			{
				Stream.SetLength( Pages[ pageId ].Offset );
			}

			Pages[ pageId ].Write();
		}

		/// <summary>
		/// The base offset of the file system in the stream.
		/// </summary>
		[System.ComponentModel.Description( "The base offset of the file system in the stream." )]
		internal long BaseOffset
		{
			get
			{
				return baseOffset;
			}
		}

		/// <summary>
		/// The base offset of the file system in the stream.
		/// </summary>
		[System.ComponentModel.Description( "The base offset of the file system in the stream." )]
		private long baseOffset;
		
		/// <summary>
		/// The document header for the file system.
		/// </summary>
		[System.ComponentModel.Description( "The document header for the file system." )]
		internal DocumentHeader DocumentHeader
		{
			get
			{
				return documentHeader;
			}
		}

		/// <summary>
		/// The document header for the file system.
		/// </summary>
		[System.ComponentModel.Description( "The document header for the file system." )]
		private DocumentHeader documentHeader;

		/// <summary>
		/// The collection of pages in the file system.
		/// </summary>
		[System.ComponentModel.Description( "The collection of pages in the file system." )]
		internal PageCollection Pages
		{
			get
			{
				return pages;
			}
		}

		/// <summary>
		/// The page collection for the file system.
		/// </summary>
		[System.ComponentModel.Description( "The page collection for the file system." )]
		private PageCollection pages;
		
		/// <summary>
		/// The stream for the file system.
		/// </summary>
		[System.ComponentModel.Description( "The stream for the file system." )]
		internal Stream Stream
		{
			get
			{
				return stream;
			}
		}

		/// <summary>
		/// The stream for the file containing the file system.
		/// </summary>
		[System.ComponentModel.Description( "The stream for the file containing the file system." )]
		private Stream stream;
	}
}
