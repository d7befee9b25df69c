namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
	/// File Header class.
	/// </summary>
	[System.ComponentModel.Description( "File Header class." )]
	internal class FileHeader
	{
		/// <summary>
		/// The file that owns this file header.
		/// </summary>
		[System.ComponentModel.Description( "The file that owns this file header." )]
		internal File File
		{
			get
			{
				return file;
			}
		}

		/// <summary>
		/// The file that owns this file header.
		/// </summary>
		[System.ComponentModel.Description( "The file that owns this file header." )]
		private File file;

		/// <summary>
		/// The length of this file.
		/// </summary>
		[System.ComponentModel.Description( "The length of this file." )]
		internal long Length
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}

		/// <summary>
		/// The length of this file.
		/// </summary>
		[System.ComponentModel.Description( "The length of this file." )]
		private long length;

		/// <summary>
		/// Constructor.
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		internal FileHeader( File file )
		{
			this.file = file;
		}

		/// <summary>
		/// Reads the file header from the file.
		/// </summary>
		[System.ComponentModel.Description( "Reads the file header from the file." )]
		internal void Read()
		{
			System.IO.BinaryReader br = null;

			// Reads from the buffer's current position, so the caller must place it at the header
			// first.
			br = new System.IO.BinaryReader( File.Stream );

			// Reads eight bytes, as Write stores the length as an Int64 of eight bytes.
			Length = br.ReadInt64();
		}

		/// <summary>
		/// Writes the file header to the file.
		/// </summary>
		[System.ComponentModel.Description( "Writes the file header to the file." )]
		internal void Write()
		{
			System.IO.BinaryWriter bw = null;

			try
			{
				bw = new System.IO.BinaryWriter( File.Stream );

				// Writes the long Length as eight bytes.
				bw.Write( Length );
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
