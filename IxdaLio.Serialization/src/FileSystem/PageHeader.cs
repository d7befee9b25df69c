/*
 * Holds and serializes a page header, which is a single Int64 offset to the next page. Reads and
 * writes happen at the current position of the file system's shared stream, so the caller must
 * seek first. The offset stays at -1 until it is set or read.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
	[Description("Page Header class.")]
	internal class PageHeader
	{
		[Description("The page that owns this page header.")]
		private Page page = null;

		[Description("The offset to the next page.")]
		private Int64 offsetToNext = -1;

		[Description("Constructor.")]
		internal PageHeader(Page page)
		{
			this.page = page;
		}

		[Description("The length of the page header (in the file system).")]
		internal Int64 Length
		{
			get
			{
				// Eight bytes, the size of the single Int64 that Write emits and Read consumes.
				return 8;
			}
		}

		[Description("The offset to the next page.")]
		internal Int64 OffsetToNext
		{
			get
			{
				return offsetToNext;
			}

			set
			{
				offsetToNext = value;
			}
		}

		[Description("The page that owns this page header.")]
		internal Page Page
		{
			get
			{
				return page;
			}
		}

		[Description("Reads the page header from the file system.")]
		internal void Read()
		{
			BinaryReader reader = new BinaryReader(Page.FileSystem.Stream);
			offsetToNext = reader.ReadInt64();
		}

		[Description("Writes the page header to the file system.")]
		internal void Write()
		{
			BinaryWriter writer = null;
			try
			{
				writer = new BinaryWriter(Page.FileSystem.Stream);
				writer.Write(offsetToNext);
			}
			finally
			{
				if (writer != null)
				{
					// The writer is flushed but not disposed, because disposing a BinaryWriter
					// would close the shared file-system stream.
					writer.Flush();
				}
			}
		}
	}
}
