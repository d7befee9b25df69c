/*
 * Wraps a file-system file together with the storage that owns it, and gives callers its name,
 * parent folder, data stream, and flush and close. Parent builds a new DocumentFolder on every
 * call from the file's parent folder and this same storage. Close flushes only when the underlying
 * stream is writable, then drops both references. After that, members that reach through the file
 * fail on the null field.
 */
using System;
using System.IO;
using System.ComponentModel;

using IxdaLio.Serialization.FileSystem;

namespace IxdaLio.Serialization
{
	[Description("Document File class.")]
	public class DocumentFile
	{
		[Description("The underlying file system file object for this document file.")]
		private IxdaLio.Serialization.FileSystem.File file;

		[Description("The document storage that owns this document file.")]
		private DocumentStorage storage;

		internal DocumentFile(DocumentStorage storage, IxdaLio.Serialization.FileSystem.File file)
		{
			this.storage = storage;
			this.file = file;
		}

		[Description("The underlying file system file object for this document file.")]
		internal IxdaLio.Serialization.FileSystem.File File
		{
			get
			{
				return file;
			}
		}

		[Description("Clones this file storage object.")]
		public DocumentFile Clone()
		{
			// Only the storage goes through Clone; the file object is shared, so the original and
			// the clone read and write the same file.
			return new DocumentFile(storage.Clone(), file);
		}

		[Description("Closes the file.")]
		public void Close()
		{
			// Read-only streams are not flushed. The fields are cleared afterwards, so a second
			// Close, or any use of the file, fails.
			if (file.UnderlyingStream.CanWrite) Flush();

			file = null;
			storage = null;
		}

		[Description("Writes the file data to the file system.")]
		public void Flush()
		{
			file.FlushStream();
		}

		[Description("The name for this document file.")]
		public String Name
		{
			get
			{
				return File.Entry.Name;
			}
		}

		[Description("The parent document folder for this file.")]
		public DocumentFolder Parent
		{
			get
			{
				if (File.Parent == null) return null;

				// A new wrapper is built on each read, so two reads of Parent give different
				// objects for the same folder.
				return new DocumentFolder(Storage, File.Parent);
			}
		}

		[Description("The document storage that owns this document folder.")]
		public DocumentStorage Storage
		{
			get
			{
				return storage;
			}
		}

		[Description("The stream object to write to the given file.")]
		public System.IO.Stream Stream
		{
			get
			{
				return file.Stream;
			}
		}
	}
}
