/*
 * Opens or creates block-based storage over a stream, and checks whether a stream starts with a
 * known XML document header. DocumentStorage holds one FileSystem, built either from a new layout
 * (CreateStorage) or from an existing stream (OpenStorage). Until one of those is called, its
 * block readings fall back to fixed defaults, and GetRootFolder needs one of them first.
 * DocumentStream works separately: it peeks at the start of the stream, rewinds, and then reads or
 * writes an XmlDocumentHeader or marks the stream as raw.
 */
using System;
using System.ComponentModel;
using System.IO;
using IxdaLio.Serialization.FileSystem;

namespace IxdaLio.Serialization
{
	#region Document Storage Class

	[Description("Document Storage class.")]
	public class DocumentStorage
	{

		#region Fields

		[Description("The underlying file system for the document storage.")]
		private FileSystem.FileSystem	fileSystem;

		#endregion

		#region Accessors

		[Description("The block size in bytes for the document storage.")]
		public int BlockSize
		{
			get
			{
				// With no file system (before Create/OpenStorage, or after Close), the defaults of
				// 2048 bytes per block and 10 blocks per page are reported.
				if( FileSystem != null )
				{
					return FileSystem.DocumentHeader.BlockSize;
				}
				return 2048;
			}
		}

		[Description("The blocks per page for the document storage.")]
		public int BlocksPerPage
		{
			get
			{
				if( FileSystem != null )
				{
					return FileSystem.DocumentHeader.BlocksPerPage;
				}
				return 10;
			}
		}

		[Description("The underlying file system for the document storage.")]
		internal FileSystem.FileSystem FileSystem
		{
			get
			{
				return fileSystem;
			}
		}

		#endregion

		#region Methods

		[Description("Clones this document storage object.")]
		public DocumentStorage Clone()
		{
			DocumentStorage storage		= new DocumentStorage();
			// The clone shares the same FileSystem reference, so both objects work on one
			// underlying stream, and closing one clears only its own reference.
			storage.fileSystem			= fileSystem;
			return storage;
		}

		[Description("Close the storage.")]
		public void Close()
		{
			// Only the reference is dropped; the stream passed to Create/OpenStorage is not closed
			// here.
			fileSystem					= null;
		}
 
		[Description("Creates a new storage with the given blocks per page and block size.")]
		public void CreateStorage( Stream stream, int blocksPerPage, int blockSize )
		{
			fileSystem					= new FileSystem.FileSystem( stream, blocksPerPage, blockSize );
		}

		[Description("Gets the root folder for the file system.")]
		public DocumentFolder GetRootFolder()
		{
			// Null for both arguments opens the root; with no storage open, FileSystem is null and
			// this call throws.
			return new DocumentFolder( this, FileSystem.OpenFolder( null, null ) );
		}

		[Description("Opens an existing storage in the given stream.")]
		public void OpenStorage( Stream stream )
		{
			fileSystem					= new FileSystem.FileSystem( stream );
		}

		#endregion

	}

	#endregion

	#region Document Stream Class

	[Description("Document Stream class.")]
	public class DocumentStream : IxdaLio.Serialization.IDocumentStream
	{

		#region Private Data

		[Description("The document header handler object.")]
		private IDocumentHeader								header;

		[Description("Flag for raw files.")]
		private bool										isRawFile;

		#endregion

		#region Methods

		[Description("Closes the document object.")]
		public void CloseDocument()
		{
			header											= null;
			isRawFile										= false;
		}

		[Description("Opens a document stream for reading.")]
		public void OpenDocumentForReading( Stream stream )
		{
			CloseDocument();
			string dundasHeader								= "<DundasFile";
			string bravotorHeader							= "<BravotorFile";
			// The start position is kept so each peek can rewind, leaving the stream at the marker
			// for ReadHeader, or unmoved for raw data.
			Int64 startOfHeader								= stream.Position;

			BinaryReader reader								= new BinaryReader( stream );
			// The 13-character marker is tried first; a stream starting with the 11-character
			// marker fails this comparison, is rewound, and then matches on the shorter read.
			char[] headerBits								= reader.ReadChars( bravotorHeader.Length );
			stream.Seek( startOfHeader, SeekOrigin.Begin );
			string header									= new string( headerBits );
			
			if( header != bravotorHeader )
			{
				headerBits									= reader.ReadChars( dundasHeader.Length );
				stream.Seek( startOfHeader, SeekOrigin.Begin );
				header										= new string( headerBits );
				if( header != dundasHeader )
				{
					// Neither marker matched, so header stays null (CloseDocument cleared it) and
					// callers see the stream as raw data.
					isRawFile								= true;
					return;
				}
			}

			this.header										= new XmlDocumentHeader();
			this.header.ReadHeader( stream );

			switch( this.header.DataSchema )
			{
				case DocumentDataSchema.DotNetSerialized:
					break;
				case DocumentDataSchema.StructuredStorage:
					break;
				case DocumentDataSchema.ExtensibleText:
					break;
				default:
					throw new Exception("Unknown document data schema");
			}
		}

		[Description("Opens a document stream for writing.")]
		public void OpenDocumentForWriting( 
			Stream				stream, 
			string				fileType,
			DocumentDataSchema	schema,
			int					schemaVersion,
			System.Collections.Specialized.StringDictionary		globalProperties )
		{
			// Resetting first also clears a raw-file flag left from an earlier read.
			CloseDocument();

			header											= new XmlDocumentHeader();
			header.FileType									= fileType;
			header.DataSchema								= schema;
			header.SchemaVersion							= schemaVersion;

			// Existing header properties are replaced by the caller's entries, not merged with
			// them.
			header.GlobalProperties.Clear();
			foreach( System.Collections.DictionaryEntry entry in globalProperties )
			{
				header.GlobalProperties.Add( entry.Key as string, entry.Value as string );
			}
			
			// The header is written at the stream's current position.
			header.WriteHeader( stream );

			switch( schema )
			{
				case DocumentDataSchema.DotNetSerialized:
					break;
				case DocumentDataSchema.StructuredStorage:
					break;
				case DocumentDataSchema.ExtensibleText:
					break;
				default:
					throw new Exception("Unknown document data schema");
			}
		}

		#endregion

		#region Accessors

		[Description("The IDocumentHeader interface for the file.")]
		public IDocumentHeader Header
		{
			get
			{
				return header;
			}
		}

		[Description("The raw file flag for the document stream.")]
		public bool IsRawFile
		{
			get
			{
				return isRawFile;
			}
		}

		#endregion

	}

	#endregion

}
