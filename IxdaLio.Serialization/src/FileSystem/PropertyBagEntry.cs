/*
 * Represents one named, typed value in a property bag and reads or writes it at the current
 * position of the bag's stream. The layout is a type byte and a length-prefixed name, then the
 * value: a length-prefixed string, a 4-byte Int32, or an Int32 length followed by that many bytes.
 * Free entries carry no value. Read and Write follow the same layout, so each entry ends where the
 * next one starts.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
	[Description("PropertyBag Entry class.")]
	internal class PropertyBagEntry
	{
		[Description("The property bag entry type for the property bag entry.")]
		private PropertyBagEntryType entryType;

		/// <summary>
		/// Holds the boxed value: a String, Int32 or byte[], according to entryType.
		/// </summary>
		[Description("The start block ID for the data for the property bag entry.")]
		private object entryValue = null;

		[Description("The name for the property bag entry.")]
		private String name;

		[Description("The property bag that owns this property bag entry.")]
		private PropertyBag propertyBag = null;

		[Description("Constructor.")]
		internal PropertyBagEntry(PropertyBag propertyBag)
		{
			this.propertyBag = propertyBag;
		}

		[Description("The property bag entry type for the property bag entry.")]
		internal PropertyBagEntryType EntryType
		{
			get
			{
				return entryType;
			}

			set
			{
				entryType = value;
			}
		}

		[Description("The value for the property bag entry.")]
		internal object EntryValue
		{
			get
			{
				return entryValue;
			}

			set
			{
				entryValue = value;
			}
		}

		[Description("The name for the property bag entry.")]
		internal String Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		[Description("The property bag that owns this property bag entry.")]
		internal PropertyBag PropertyBag
		{
			get
			{
				return propertyBag;
			}
		}

		[Description("Reads the property bag entry from the property bag.")]
		internal void Read()
		{
			BinaryReader reader = null;

			reader = new BinaryReader(PropertyBag.Stream);

			// The type byte is cast without a range check. A type with no case below, including
			// Free, reads nothing after the name and leaves EntryValue null.
			EntryType = (PropertyBagEntryType)reader.ReadByte();
			Name = reader.ReadString();

			switch (EntryType)
			{
				case PropertyBagEntryType.StringProperty:

					EntryValue = reader.ReadString();

					break;

				case PropertyBagEntryType.Int32Property:

					EntryValue = reader.ReadInt32();

					break;

				case PropertyBagEntryType.BlobProperty:

					Int32 length = reader.ReadInt32();

					// Bounds the blob by the bytes left in the stream. For example, with length
					// 100 and position 60, a blob length of 50 throws instead of allocating or
					// reading past the end; negative lengths throw too.
					if (length < 0 || length > PropertyBag.Stream.Length - PropertyBag.Stream.Position)
					{
						throw new EndOfStreamException("Blob property length exceeds the property bag data");
					}

					EntryValue = new byte[length];

					reader.Read(EntryValue as byte[], 0, length);

					break;
			}
		}

		[Description("Writes the property bag entry to property bag.")]
		internal void Write()
		{
			BinaryWriter writer = null;

			try
			{
				writer = new BinaryWriter(PropertyBag.Stream);

				writer.Write((byte)EntryType);
				writer.Write(Name);

				switch (EntryType)
				{
					case PropertyBagEntryType.Free:
						break;

					case PropertyBagEntryType.StringProperty:

						writer.Write((String)EntryValue);

						break;

					case PropertyBagEntryType.Int32Property:

						writer.Write((Int32)EntryValue);

						break;

					case PropertyBagEntryType.BlobProperty:

						// The Int32 length comes before the bytes, matching the blob layout that
						// Read expects.
						writer.Write(((byte[])EntryValue).Length);
						writer.Write((byte[])EntryValue);

						break;
				}
			}
			finally
			{
				if (writer != null)
				{
					// The writer is flushed but not disposed, so the bag's stream stays open for
					// the next entry.
					writer.Flush();
				}
			}
		}
	}
}
