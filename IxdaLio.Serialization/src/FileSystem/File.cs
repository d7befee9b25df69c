namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
	/// File class.
	/// </summary>
	[System.ComponentModel.Description( "File class." )]
	internal class File
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal File( FileSystemStream stream, Folder parent, FolderEntry entry )
		{
			// The stream, parent and entry are kept as given, and the entry may be null until the
			// creator assigns it.
			this.stream = stream;
			this.parent = parent;
			this.entry = entry;

			// All reads and writes go to this in-memory copy; nothing reaches the file system
			// stream until FlushStream runs.
			buffer = new System.IO.MemoryStream();

			if ( this.stream.Length != 0 )
			{
				// The whole file is loaded into memory at once, and the cast to int limits it to
				// about 2 GB.
				byte[] data = new byte[ UnderlyingStream.Length ];

				long savedPosition = UnderlyingStream.Position;
				// Both position swaps restore where each stream was, so building the copy leaves
				// the caller's position unchanged in either stream.
				UnderlyingStream.Position = 0;
				UnderlyingStream.Read( data, 0, (int) UnderlyingStream.Length );
				UnderlyingStream.Position = savedPosition;
				
				savedPosition = Stream.Position;
				Stream.Position = 0;
				Stream.Write( data, 0, (int) UnderlyingStream.Length );
				Stream.Position = savedPosition;
			}
		}

		internal void FlushStream()
		{
			// An empty buffer skips the copy, but the SetLength below still truncates the stored
			// stream to zero.
			if ( Stream.Length != 0 )
			{
				byte[] data = new byte[ Stream.Length ];

				long savedPosition = Stream.Position;
				Stream.Position = 0;
				Stream.Read( data, 0, (int) Stream.Length );
				Stream.Position = savedPosition;
				
				savedPosition = UnderlyingStream.Position;
				UnderlyingStream.Position = 0;
				UnderlyingStream.Write( data, 0, (int) Stream.Length );
				UnderlyingStream.Position = savedPosition;
				UnderlyingStream.Flush();
			}

			// Trims the stored stream so bytes left over from a longer earlier version are
			// dropped.
			UnderlyingStream.SetLength( Stream.Length );
		}

		/// <summary>
		/// The file system folder entry for this file.
		/// </summary>
		[System.ComponentModel.Description( "The file system folder entry for this file." )]
		internal FolderEntry Entry
		{
			get
			{
				return entry;
			}
			set
			{
				entry = value;
			}
		}

		/// <summary>
		/// The file system folder entry for this folder.
		/// </summary>
		[System.ComponentModel.Description( "The file system folder entry for this folder." )]
		private FolderEntry entry;

		/// <summary>
		/// The file system folder parent for this file.
		/// </summary>
		[System.ComponentModel.Description( "The file system folder parent for this file." )]
		internal Folder Parent
		{
			get
			{
				return parent;
			}
		}

		/// <summary>
		/// The file system folder parent for this folder.
		/// </summary>
		[System.ComponentModel.Description( "The file system folder parent for this folder." )]
		private Folder parent;

		/// <summary>
		/// The buffer stream for this file.
		/// </summary>
		[System.ComponentModel.Description( "The buffer stream for this file." )]
		internal System.IO.Stream Stream
		{
			get
			{
				return buffer;
			}
		}

		/// <summary>
		/// The buffer stream for this file.
		/// </summary>
		[System.ComponentModel.Description( "The buffer stream for this file." )]
		private System.IO.MemoryStream buffer;

		/// <summary>
		/// The file system stream for this file.
		/// </summary>
		[System.ComponentModel.Description( "The file system stream for this file." )]
		internal FileSystemStream UnderlyingStream
		{
			get
			{
				return stream;
			}
		}

		/// <summary>
		/// The file system stream for this file.
		/// </summary>
		[System.ComponentModel.Description( "The file system stream for this file." )]
		private FileSystemStream stream;
	}
}
