/*
 * Gives callers typed access to named String, Int32 and blob properties held in a file-system
 * property bag. Every get, set and remove first looks the name up and throws ArgumentException
 * when it is missing or has another type, so a property keeps the type it was added with. Adds,
 * sets and removals each rewrite the whole bag to its stream at once. Blob values are copied on
 * get and on set.
 */
using System;
using System.IO;
using System.ComponentModel;

using IxdaLio.Serialization.FileSystem;

namespace IxdaLio.Serialization
{
	[Description("Document Property Bag class.")]
	public class DocumentPropertyBag
	{
		[Description("The underlying file system property bag object for this document property bag.")]
		private IxdaLio.Serialization.FileSystem.PropertyBag propertyBag;

		[Description("The document storage that owns this document property bag.")]
		private DocumentStorage storage;

		internal DocumentPropertyBag(DocumentStorage storage, IxdaLio.Serialization.FileSystem.PropertyBag propertyBag)
		{
			this.storage = storage;
			this.propertyBag = propertyBag;
		}

		[Description("Adds a blob property to the property bag.")]
		public void AddBlobProperty(String name, byte[] propertyValue)
		{
			// Names are unique across all types: an existing Int32 property "x" also blocks
			// AddBlobProperty("x"). The lookup is a case-sensitive String.Compare.
			if (PropertyBag.GetPropertyBagEntry(name) != null)
			{
				throw new ArgumentException("Property with given name already exists", "name");
			}

			// AddEntry appends the entry and rewrites the bag straight away, so no separate save
			// is needed.
			PropertyBag.AddEntry(PropertyBagEntryType.BlobProperty, name, propertyValue);
		}

		[Description("Adds a integer property to the property bag.")]
		public void AddInt32Property(String name, Int32 propertyValue)
		{
			if (PropertyBag.GetPropertyBagEntry(name) != null)
			{
				throw new ArgumentException("Property with given name already exists", "name");
			}

			PropertyBag.AddEntry(PropertyBagEntryType.Int32Property, name, propertyValue);
		}

		[Description("Adds a string property to the property bag.")]
		public void AddStringProperty(String name, String propertyValue)
		{
			if (PropertyBag.GetPropertyBagEntry(name) != null)
			{
				throw new ArgumentException("Property with given name already exists", "name");
			}

			PropertyBag.AddEntry(PropertyBagEntryType.StringProperty, name, propertyValue);
		}

		[Description("Clones this property bag storage object.")]
		public DocumentPropertyBag Clone()
		{
			return new DocumentPropertyBag(storage.Clone(), propertyBag);
		}

		[Description("Closes the property bag.")]
		public void Close()
		{
			// Only the stream is flushed here, because each change has already rewritten the bag;
			// the cleared fields make later calls fail.
			propertyBag.Stream.Flush();

			propertyBag = null;
			storage = null;
		}

		[Description("Gets the blob value of a blob property.")]
		public byte[] GetBlobProperty(String name)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.BlobProperty)
			{
				throw new ArgumentException("Property with given name is not a blob property", "name");
			}

			// A copy is returned, so editing the array the caller gets leaves the stored value
			// unchanged until SetBlobProperty.
			byte[] _blob = new byte[((byte[])entry.EntryValue).Length];

			((byte[])entry.EntryValue).CopyTo(_blob, 0);

			return _blob;
		}

		[Description("Gets a collection of property entries in this property bag matching the pattern.")]
		private String[] GetEntries(String pattern)
		{
			System.Collections.ArrayList names = new System.Collections.ArrayList();

			// Matches all entries regardless of type, in list order; a pattern of "*" skips
			// WildcardMatch, and no match gives an empty array.
			foreach (PropertyBagEntry entry in propertyBag.Entries)
			{
				if (pattern == "*" || Utility.WildcardMatch(entry.Name, pattern))
				{
					names.Add(entry.Name);
				}
			}

			String[] _names = new String[names.Count];

			names.CopyTo(_names);

			return _names;
		}

		[Description("Gets the integer value of an integer property.")]
		public Int32 GetInt32Property(String name)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.Int32Property)
			{
				throw new ArgumentException("Property with given name is not an integer property", "name");
			}

			// The stored boxed Int32 is unboxed; the type check above keeps this cast from
			// failing.
			return (Int32)entry.EntryValue;
		}

		[Description("The name for this document property bag.")]
		public String Name
		{
			get
			{
				return PropertyBag.Entry.Name;
			}
		}

		[Description("The parent document folder for this property bag.")]
		public DocumentFolder Parent
		{
			get
			{
				if (PropertyBag.Parent == null) return null;

				return new DocumentFolder(Storage, PropertyBag.Parent);
			}
		}

		[Description("The underlying file system property bag object for this document property bag.")]
		internal IxdaLio.Serialization.FileSystem.PropertyBag PropertyBag
		{
			get
			{
				return propertyBag;
			}
		}

		[Description("Gets a collection of property names for all properties in this property bag.")]
		public String[] GetPropertyNames()
		{
			return GetEntries("*");
		}

		[Description("Gets a collection of property names for properties in this property bag matching a search pattern.")]
		public String[] GetPropertyNames(String pattern)
		{
			return GetEntries(pattern);
		}

		[Description("Gets the property type for the property with the given name.")]
		public DocumentPropertyType GetPropertyType(String name)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property with given name does not exist", "name");

			// Maps the file-system entry type to the public property type. Any other stored type,
			// such as Free, throws a plain Exception.
			switch (entry.EntryType)
			{
				case PropertyBagEntryType.StringProperty:
					return DocumentPropertyType.String;

				case PropertyBagEntryType.Int32Property:
					return DocumentPropertyType.Int32;

				case PropertyBagEntryType.BlobProperty:
					return DocumentPropertyType.Blob;

				default:
					throw new Exception("Unhandled property bag entry type");
			}
		}

		[Description("Gets the string value of a string property.")]
		public String GetStringProperty(String name)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.StringProperty)
			{
				throw new ArgumentException("Property with given name is not a string property", "name");
			}

			return (entry.EntryValue as String).Clone() as String;
		}

		[Description("Removes a blob property from the property bag.")]
		public void RemoveBlobProperty(String name)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.BlobProperty)
			{
				throw new ArgumentException("Property with given name is not a blob property", "name");
			}

			// RemoveEntry deletes every entry with this name and then rewrites the bag.
			PropertyBag.RemoveEntry(name);
		}

		[Description("Removes an integer property from the property bag.")]
		public void RemoveInt32Property(String name)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.Int32Property)
			{
				throw new ArgumentException("Property with given name is not an integer property", "name");
			}

			PropertyBag.RemoveEntry(name);
		}

		[Description("Removes a string property from the property bag.")]
		public void RemoveStringProperty(String name)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.StringProperty)
			{
				throw new ArgumentException("Property with given name is not a string property", "name");
			}

			PropertyBag.RemoveEntry(name);
		}

		[Description("Sets the blob value of a blob property.")]
		public void SetBlobProperty(String name, byte[] propertyValue)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.BlobProperty)
			{
				throw new ArgumentException("Property with given name is not a blob property", "name");
			}

			// A fresh array of the new length replaces the old one, so the new value may have a
			// different size from the stored one; the whole bag is then rewritten.
			entry.EntryValue = new byte[propertyValue.Length];

			propertyValue.CopyTo(((byte[])entry.EntryValue), 0);

			PropertyBag.Write();
		}

		[Description("Sets the integer value of an integer property.")]
		public void SetInt32Property(String name, Int32 propertyValue)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.Int32Property)
			{
				throw new ArgumentException("Property with given name is not an integer property", "name");
			}

			// The value is stored boxed and written out by the full rewrite that follows.
			entry.EntryValue = propertyValue;

			PropertyBag.Write();
		}

		[Description("Sets the string value of a string property.")]
		public void SetStringProperty(String name, String propertyValue)
		{
			PropertyBagEntry entry = PropertyBag.GetPropertyBagEntry(name);

			if (entry == null) throw new ArgumentException("Property not found with given name", "name");

			if (entry.EntryType != PropertyBagEntryType.StringProperty)
			{
				throw new ArgumentException("Property with given name is not a string property", "name");
			}

			// String.Clone returns Object, which is stored as is; the entry's Write later casts it
			// back to String.
			entry.EntryValue = propertyValue.Clone();

			PropertyBag.Write();
		}

		[Description("The document storage that owns this document property bag.")]
		public DocumentStorage Storage
		{
			get
			{
				return storage;
			}
		}
	}
}
