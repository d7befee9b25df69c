/*
 * Wraps a file-system folder together with its owning storage, and lists, tests, creates, opens
 * and removes the files, sub-folders and property bags it holds by name. Create, open and remove
 * calls go through Storage.FileSystem with this folder, and every result is wrapped with the same
 * storage. Listing and the Contains checks read the folder's in-memory Entries, so they reflect
 * the last Refresh or change; Flush writes the folder back. Parent, IsRoot and Path build new
 * wrapper objects up the parent chain on every call.
 */
using System;
using System.Collections;
using System.IO;
using System.ComponentModel;

using IxdaLio.Serialization.FileSystem;

namespace IxdaLio.Serialization
{
	[Description("Document Folder class.")]
	public class DocumentFolder
	{
		[Description("The underlying file system folder for this document folder.")]
		private IxdaLio.Serialization.FileSystem.Folder folder;

		[Description("The document storage that owns this document folder.")]
		private DocumentStorage storage;

		[Description("Constructor.")]
		internal DocumentFolder(DocumentStorage storage, IxdaLio.Serialization.FileSystem.Folder folder)
		{
			this.storage = storage;
			this.folder = folder;
		}

		[Description("The underlying file system folder for this document folder.")]
		internal IxdaLio.Serialization.FileSystem.Folder Folder
		{
			get
			{
				return folder;
			}
		}

		[Description("Clones this folder storage object.")]
		public DocumentFolder Clone()
		{
			// Only the storage goes through Clone; the underlying folder object is shared between
			// both wrappers.
			return new DocumentFolder(storage.Clone(), folder);
		}

		[Description("Closes the folder.")]
		public void Close()
		{
			// The folder is written before the references are dropped; any later member that
			// touches the folder then fails on the null field.
			Flush();

			folder = null;
			storage = null;
		}

		[Description("Determines if this folder contains a file with the given name.")]
		public bool ContainsFile(String name)
		{
			// The name lookup yields null when no entry has that name, and that case is handled as
			// false.
			FolderEntry entry = Folder.Entries[name];

			if (entry == null) return false;

			// A name held by another kind of entry gives false; for example, a property bag named
			// "a" makes ContainsFile("a") false.
			return entry.EntryType == FolderEntryType.File;
		}

		[Description("Determines if this folder contains a sub-folder with the given name.")]
		public bool ContainsFolder(String name)
		{
			FolderEntry entry = Folder.Entries[name];

			if (entry == null) return false;

			return entry.EntryType == FolderEntryType.SubFolder;
		}

		[Description("Determines if this folder contains a property bag with the given name.")]
		public bool ContainsPropertyBag(String name)
		{
			FolderEntry entry = Folder.Entries[name];

			if (entry == null) return false;

			return entry.EntryType == FolderEntryType.PropertyBag;
		}

		[Description("Creates a file in this document folder.")]
		public DocumentFile CreateFile(String name)
		{
			return new DocumentFile(Storage, Storage.FileSystem.CreateFile(folder, name));
		}

		[Description("Creates a sub-folder in this document folder.")]
		public DocumentFolder CreateFolder(String name)
		{
			return new DocumentFolder(Storage, Storage.FileSystem.CreateFolder(folder, name));
		}

		[Description("Creates a property bag in this document folder.")]
		public DocumentPropertyBag CreatePropertyBag(String name)
		{
			return new DocumentPropertyBag(Storage, Storage.FileSystem.CreatePropertyBag(folder, name));
		}

		[Description("Writes the folder to the file system.")]
		public void Flush()
		{
			folder.Write();
		}

		[Description("Gets a collection of folder entries in this folder matching the type and pattern.")]
		private string[] GetEntries(FolderEntryType type, String pattern)
		{
			// Collects names of entries of the given type, in Entries order; no match gives an
			// empty array, never null.
			ArrayList names = new ArrayList();

			foreach (FolderEntry entry in folder.Entries)
			{
				if (entry.EntryType == type)
				{
					// The pattern "*" skips WildcardMatch and accepts every entry of the type.
					if (pattern == "*" || Utility.WildcardMatch(entry.Name, pattern))
					{
						names.Add(entry.Name);
					}
				}
			}

			// The ArrayList is copied into a typed String array, because the public methods return
			// String[].
			String[] _names = new String[names.Count];

			names.CopyTo(_names);

			return _names;
		}

		[Description("Gets a collection of file names for all files in this folder.")]
		public String[] GetFiles()
		{
			return GetEntries(FolderEntryType.File, "*");
		}

		[Description("Gets a collection of file names for files in this folder matching a search pattern.")]
		public String[] GetFiles(String pattern)
		{
			return GetEntries(FolderEntryType.File, pattern);
		}

		[Description("Gets a collection of folder names for all folders in this folder.")]
		public String[] GetFolders()
		{
			return GetEntries(FolderEntryType.SubFolder, "*");
		}

		[Description("Gets a collection of folder names for folders in this folder matching a search pattern.")]
		public String[] GetFolders(String pattern)
		{
			return GetEntries(FolderEntryType.SubFolder, pattern);
		}

		[Description("Whether or not the given folder is the root folder.")]
		public bool IsRoot
		{
			get
			{
				// The root is recognised only by having no parent folder; a Parent wrapper is
				// built just for this test.
				return Parent == null;
			}
		}

		[Description("Gets a collection of property bag names for all property bags in this folder.")]
		public String[] GetPropertyBags()
		{
			return GetEntries(FolderEntryType.PropertyBag, "*");
		}

		[Description("Gets a collection of property bag names for property bags in this folder matching a search pattern.")]
		public String[] GetPropertyBags(String pattern)
		{
			return GetEntries(FolderEntryType.PropertyBag, pattern);
		}

		[Description("The name for this document folder.")]
		public String Name
		{
			get
			{
				// A folder without an entry, as the root is here, has the empty string as its
				// name.
				if (Folder.Entry == null) return "";

				return Folder.Entry.Name;
			}
		}

		[Description("Opens a file in this document folder.")]
		public DocumentFile OpenFile(String name)
		{
			return new DocumentFile(Storage, Storage.FileSystem.OpenFile(folder, name));
		}

		[Description("Opens a sub-folder in this document folder.")]
		public DocumentFolder OpenFolder(String name)
		{
			return new DocumentFolder(Storage, Storage.FileSystem.OpenFolder(Folder, name));
		}

		[Description("Opens a property bag in this document folder.")]
		public DocumentPropertyBag OpenPropertyBag(String name)
		{
			return new DocumentPropertyBag(Storage, Storage.FileSystem.OpenPropertyBag(folder, name));
		}

		[Description("The parent document folder for this folder.")]
		public DocumentFolder Parent
		{
			get
			{
				if (Folder.Parent == null) return null;

				return new DocumentFolder(Storage, Folder.Parent);
			}
		}

		[Description("The full path to this folder as a file-system path.")]
		public String Path
		{
			get
			{
				// The path is built by recursion up the parent chain. The root gives "", and each
				// level appends a backslash and its name, so root > "docs" > "img" gives
				// "\docs\img".
				if (IsRoot) return "";

				return Parent.Path + "\\" + Name;
			}
		}

		[Description("Reads the folder from the file system.")]
		public void Refresh()
		{
			// Reloads the folder from the file system, replacing the in-memory entries that the
			// Contains and Get methods read.
			folder.Read();
		}

		[Description("Removes a file from this document folder.")]
		public void RemoveFile(String name)
		{
			Storage.FileSystem.RemoveFile(folder, name);
		}

		[Description("Removes a sub-folder from this document folder.")]
		public void RemoveFolder(String name)
		{
			Storage.FileSystem.RemoveFolder(folder, name);
		}

		[Description("Removes a property bag from this document folder.")]
		public void RemovePropertyBag(String name)
		{
			Storage.FileSystem.RemovePropertyBag(folder, name);
		}

		[Description("The document storage that owns this document folder.")]
		public DocumentStorage Storage
		{
			get
			{
				return storage;
			}
		}
	}
}
