/*
 * Keeps a property bag's entries in memory and serializes them to the bag's own stream: a header
 * count, then each entry in list order. Write always starts at position 0 and trims the leftover
 * tail. AddEntry and RemoveEntry call Write after each change, so the stream tracks the list. Read
 * rebuilds the list from position 0 using the header count. The folder entry and parent are held
 * for the wrapper's Name and Parent.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
	[Description("PropertyBag class.")]
	internal class PropertyBag
	{
		[Description("The file system folder entry for this folder.")]
		private FolderEntry entry = null;

		[Description("The collection of property bag entries in this property bag.")]
		private PropertyBagEntryCollection entries = new PropertyBagEntryCollection();

		[Description("The property bag header for this property bag.")]
		private PropertyBagHeader header = null;

		[Description("The file system folder parent for this folder.")]
		private Folder parent = null;

		[Description("The file system stream for this property bag.")]
		private FileSystemStream stream = null;

		[Description("Constructor.")]
		internal PropertyBag(FileSystemStream stream, Folder parent, FolderEntry entry)
		{
			this.stream = stream;
			this.parent = parent;
			this.entry = entry;

			header = new PropertyBagHeader(this);
		}

		[Description("Adds an entry of a given type and name to the property bag.")]
		internal void AddEntry(PropertyBagEntryType type, String name, Object entryValue)
		{
			// No duplicate-name check is made here; DocumentPropertyBag checks before it calls
			// this.
			PropertyBagEntry entry = new PropertyBagEntry(this);
			entry.EntryType = type;
			entry.Name = name;
			entry.EntryValue = entryValue;

			Entries.Add(entry);

			Write();
		}

		[Description("The collection of entries in the property bag.")]
		internal PropertyBagEntryCollection Entries
		{
			get
			{
				return entries;
			}
		}

		[Description("The file system folder entry for this property bag.")]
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

		[Description("Gets the property bag entry for the entry with the given name.")]
		internal PropertyBagEntry GetPropertyBagEntry(String name)
		{
			for (int i = 0; i < Entries.Count; i++)
			{
				// The first entry whose name compares equal, case-sensitively, is returned; null
				// when none matches.
				if (String.Compare(Entries[i].Name, name) == 0)
				{
					return Entries[i] as PropertyBagEntry;
				}
			}
			return null;
		}

		[Description("The property bag header for this property bag.")]
		internal PropertyBagHeader Header
		{
			get
			{
				return header;
			}
		}

		[Description("The file system folder parent for this property bag.")]
		internal Folder Parent
		{
			get
			{
				return parent;
			}
		}

		[Description("Reads the property bag from the stream.")]
		internal void Read()
		{

			BinaryReader reader = new BinaryReader(Stream);

			// Reading starts at 0, because the header is the first thing in the bag's stream.
			Stream.Position = 0;

			Header.Read();

			// The list is cleared so that Read replaces the entries rather than appending
			// duplicates of them.
			entries.Clear();

			// The header count bounds the loop. Each entry's Read continues where the previous one
			// stopped, so the entries come back in their written order.
			for (int i = 0; i < Header.NumberOfEntries; i++)
			{
				PropertyBagEntry entry = new PropertyBagEntry(this);
				entry.Read();
				entries.Add(entry);
			}
		}

		[Description("Removes the entry with the given name and optionally releases the blocks.")]
		internal void RemoveEntry(String name)
		{
			int i = 0;

			// Removes every entry with the name. The index only advances when nothing was removed,
			// because RemoveAt shifts the later items down into slot i.
			while (i < Entries.Count)
			{
				if (String.Compare(Entries[i].Name, name) == 0)
				{
					Entries.RemoveAt(i);
				}
				else
				{
					++i;
				}
			}

			Write();
		}

		[Description("The file system stream for this property bag.")]
		internal FileSystemStream Stream
		{
			get
			{
				return stream;
			}
		}


		[Description("Writes the property bag to the stream.")]
		internal void Write()
		{
			BinaryWriter writer = null;

			try
			{
				writer = new BinaryWriter(Stream);

				Stream.Position = 0;

				// The count is refreshed from the list first, so that a later Read loops exactly
				// over the entries written below.
				Header.NumberOfEntries = Entries.Count;

				Header.Write();

				for (int i = 0; i < Entries.Count; i++)
				{
					Entries[i].Write();
				}

				// Drops stale bytes from a longer earlier version; for example, a 120-byte bag
				// rewritten to 90 bytes is cut to 90.
				if (Stream.Length > Stream.Position)
				{
					Stream.SetLength(Stream.Position);
				}
			}
			finally
			{
				if (writer != null)
				{
					// The writer is flushed without being disposed, so the bag's stream stays open
					// for later writes.
					writer.Flush();
				}
			}
		}
	}
}
