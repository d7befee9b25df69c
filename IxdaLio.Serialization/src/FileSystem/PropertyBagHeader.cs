/*
 * Holds the entry count that begins a property bag's stream, stored as a 4-byte Int32. Reads and
 * writes happen at the stream's current position, so PropertyBag sets Position to 0 first.
 * PropertyBag.Write sets the count from its list before writing, and PropertyBag.Read uses it as
 * its loop bound.
 */
using System;
using System.IO;
using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
	[Description("PropertyBag Header class.")]
	internal class PropertyBagHeader
	{
		[Description("The number of property bag entries in this property bag.")]
		private Int32 numberOfEntries = 0;

		[Description("The property bag that owns this property bag header.")]
		private PropertyBag propertyBag = null;

		[Description("Constructor.")]
		internal PropertyBagHeader(PropertyBag propertyBag)
		{
			this.propertyBag = propertyBag;
		}

		[Description("The number of property bag entries in this property bag.")]
		internal Int32 NumberOfEntries
		{
			get
			{
				return numberOfEntries;
			}

			set
			{
				numberOfEntries = value;
			}
		}

		[Description("The property bag that owns this property bag header.")]
		internal PropertyBag PropertyBag
		{
			get
			{
				return propertyBag;
			}
		}

		[Description("Reads the property bag header from the property bag.")]
		internal void Read()
		{
			BinaryReader reader = new BinaryReader(PropertyBag.Stream);

			// The value is not validated; a negative count makes PropertyBag.Read's loop run zero
			// times.
			NumberOfEntries = reader.ReadInt32();
		}

		[Description("Writes the property bag header to the property bag.")]
		internal void Write()
		{
			BinaryWriter writer = null;

			try
			{
				writer = new BinaryWriter(PropertyBag.Stream);

				writer.Write(NumberOfEntries);
			}
			finally
			{
				if (writer != null)
				{
					// The writer is flushed but not disposed, leaving the stream open for the
					// entries written after the header.
					writer.Flush();
				}
			}
		}
	}
}
