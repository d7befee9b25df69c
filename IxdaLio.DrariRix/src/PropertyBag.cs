using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// A bag of named property values, each kept under the hash code of its container type and
	/// name. A fixed size bag holds only properties registered with RegisterProperty and stores
	/// just their hash codes and values; any other bag also holds properties added at run time
	/// (extended properties) with their full descriptors.
	/// </summary>
	public class PropertyBag : ICollection, ICloneable, IDisposable, IInlineSerialization
	{
		/// <summary>
		/// Maps hash codes saved under older type names to the current ones.
		/// </summary>
		protected static Hashtable propertyHashMapping = new Hashtable();

		// Registered properties: hash code to descriptor (without value).
		private static Hashtable registeredProperties = new Hashtable();

		private bool deserializing;
		private bool disposed;
		private Hashtable entries = new Hashtable();
		private bool fixedSize;

		public event PropertyChangedEventHandler PropertyChanged;

		public event PropertyChangedEventHandler PropertyChanging;

		public PropertyBag() : this(false)
		{
		}

		public PropertyBag(bool fixedSize)
		{
			this.fixedSize = fixedSize;
		}

		[Description("Constructor.")]
		protected PropertyBag(StructuredDeserializationArchive archive)
		{
		}

		#region Static members
		/// <summary>
		/// The hash code of a property of the given container type. It does not change between
		/// runs, so it can be saved.
		/// </summary>
		public static int GeneratePropertyHashCode(Type containerType, string name)
		{
			return GeneratePropertyHashCode(containerType.FullName, name);
		}

		/// <summary>
		/// The hash code of a property of the container type of the given name.
		/// </summary>
		public static int GeneratePropertyHashCode(string containerTypeName, string name)
		{
			string key = containerTypeName + "." + name;
			int hash = 5381;
			unchecked
			{
				foreach (char c in key)
				{
					hash = hash * 33 + c;
				}
			}
			return hash;
		}

		/// <summary>
		/// Registers a property of a container type and returns the hash code it is kept under.
		/// </summary>
		public static int RegisterProperty(Type containerType, string name, Type type, bool isRemovable, bool isEditable)
		{
			int hashCode = GeneratePropertyHashCode(containerType, name);
			lock (registeredProperties)
			{
				registeredProperties[hashCode] = new PropertyBagEntryDescriptor(containerType, name, type, isRemovable, isEditable, null);
			}
			return hashCode;
		}

		private static PropertyBagEntryDescriptor GetRegisteredProperty(int hashCode)
		{
			lock (registeredProperties)
			{
				return registeredProperties[hashCode] as PropertyBagEntryDescriptor;
			}
		}
		#endregion

		#region Values
		/// <summary>
		/// The value of the property kept under the hash code, or null.
		/// </summary>
		public object this[int hashCode]
		{
			get
			{
				PropertyBagEntryDescriptor entry = this.entries[hashCode] as PropertyBagEntryDescriptor;
				return entry == null ? null : entry.Value;
			}
			set
			{
				PropertyBagEntryDescriptor entry = this.entries[hashCode] as PropertyBagEntryDescriptor;
				if (entry == null)
				{
					PropertyBagEntryDescriptor registered = GetRegisteredProperty(hashCode);
					if (registered == null)
					{
						throw new ArgumentException("No property is registered under the given hash code", "hashCode");
					}
					entry = (PropertyBagEntryDescriptor)registered.Clone();
				}
				this.SetEntryValue(hashCode, entry, value);
			}
		}

		/// <summary>
		/// The value of the property of the given name, or null. Setting a name that is neither
		/// present nor registered adds a removable, editable property, unless the bag is fixed size.
		/// </summary>
		public object this[string name]
		{
			get { return this[this.GetHashCode(name)]; }
			set
			{
				int hashCode = this.GetHashCode(name);
				PropertyBagEntryDescriptor entry = this.entries[hashCode] as PropertyBagEntryDescriptor;
				if (entry == null)
				{
					PropertyBagEntryDescriptor registered = GetRegisteredProperty(hashCode);
					if (registered != null)
					{
						entry = (PropertyBagEntryDescriptor)registered.Clone();
					}
					else if (this.fixedSize)
					{
						throw new ArgumentException("A fixed size property bag holds only registered properties", "name");
					}
					else
					{
						entry = new PropertyBagEntryDescriptor(this.GetType(), name, value == null ? typeof(object) : value.GetType(), true, true, null);
					}
				}
				this.SetEntryValue(hashCode, entry, value);
			}
		}

		/// <summary>
		/// The value of the property of the given name converted to the given type, or null.
		/// </summary>
		public object this[string name, Type type]
		{
			get
			{
				object value = this[name];
				if (value != null && !type.IsInstanceOfType(value))
				{
					value = Convert.ChangeType(value, type);
				}
				return value;
			}
		}

		/// <summary>
		/// Adds the property the descriptor describes, with its value.
		/// </summary>
		public void Add(PropertyBagEntryDescriptor descriptor)
		{
			int hashCode = this.GetHashCode(descriptor.Name);
			if (this.fixedSize && GetRegisteredProperty(hashCode) == null)
			{
				throw new ArgumentException("A fixed size property bag holds only registered properties", "descriptor");
			}
			PropertyBagEntryDescriptor entry = (PropertyBagEntryDescriptor)descriptor.Clone();
			entry.ContainerType = this.GetType();
			this.SetEntryValue(hashCode, entry, descriptor.Value);
		}

		/// <summary>
		/// True if a value is kept under the hash code.
		/// </summary>
		public bool Contains(int hashCode)
		{
			return this.entries.ContainsKey(hashCode);
		}

		/// <summary>
		/// True if the bag holds a property of the given name.
		/// </summary>
		public bool HasPropertyValue(string name)
		{
			return this.entries.ContainsKey(this.GetHashCode(name));
		}

		/// <summary>
		/// True if the property of the given name can be shown and edited in a property grid.
		/// </summary>
		public bool IsEditableProperty(string name)
		{
			PropertyBagEntryDescriptor entry = this.entries[this.GetHashCode(name)] as PropertyBagEntryDescriptor;
			return entry != null && entry.IsEditable;
		}

		/// <summary>
		/// True if the property of the given name can be removed from the bag.
		/// </summary>
		public bool IsRemovableProperty(string name)
		{
			PropertyBagEntryDescriptor entry = this.entries[this.GetHashCode(name)] as PropertyBagEntryDescriptor;
			return entry != null && entry.IsRemovable;
		}

		/// <summary>
		/// Removes the property of the given name, if the bag holds it.
		/// </summary>
		public void Remove(string name)
		{
			int hashCode = this.GetHashCode(name);
			if (this.entries.ContainsKey(hashCode))
			{
				this.RaisePropertyChangingEvent(name);
				this.entries.Remove(hashCode);
				this.RaisePropertyChangedEvent(name);
			}
		}

		/// <summary>
		/// Attempts to map a hash code from an old value to a new value for fixed size property bags.
		/// </summary>
		protected virtual int MapFixedSizeHashCode(int hashCode)
		{
			lock (propertyHashMapping)
			{
				if (propertyHashMapping.ContainsKey(hashCode))
				{
					return (int)propertyHashMapping[hashCode];
				}
			}
			return hashCode;
		}

		private int GetHashCode(string name)
		{
			return GeneratePropertyHashCode(this.GetType(), name);
		}

		private void SetEntryValue(int hashCode, PropertyBagEntryDescriptor entry, object value)
		{
			this.RaisePropertyChangingEvent(entry.Name);
			if (value == null)
			{
				this.entries.Remove(hashCode);
			}
			else
			{
				entry.Value = value;
				this.entries[hashCode] = entry;
			}
			this.RaisePropertyChangedEvent(entry.Name);
		}

		protected void RaisePropertyChangedEvent(string name)
		{
			if (this.PropertyChanged != null && !this.deserializing)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		protected void RaisePropertyChangingEvent(string name)
		{
			if (this.PropertyChanging != null && !this.deserializing)
			{
				this.PropertyChanging(this, new PropertyChangedEventArgs(name));
			}
		}
		#endregion

		#region ICloneable, IDisposable
		/// <summary>
		/// A copy of the bag; values that are cloneable are cloned.
		/// </summary>
		public virtual object Clone()
		{
			PropertyBag clone = (PropertyBag)this.MemberwiseClone();
			clone.PropertyChanged = null;
			clone.PropertyChanging = null;
			clone.entries = new Hashtable();
			foreach (DictionaryEntry item in this.entries)
			{
				PropertyBagEntryDescriptor entry = (PropertyBagEntryDescriptor)((PropertyBagEntryDescriptor)item.Value).Clone();
				if (entry.Value is ICloneable)
				{
					entry.Value = ((ICloneable)entry.Value).Clone();
				}
				clone.entries[item.Key] = entry;
			}
			return clone;
		}

		/// <summary>
		/// Disposes the values that are disposable and empties the bag.
		/// </summary>
		public virtual void Dispose()
		{
			foreach (PropertyBagEntryDescriptor entry in this.entries.Values)
			{
				if (entry.Value is IDisposable)
				{
					((IDisposable)entry.Value).Dispose();
				}
			}
			this.entries.Clear();
			this.PropertyChanged = null;
			this.PropertyChanging = null;
			this.disposed = true;
		}

		/// <summary>
		/// True once the bag has been disposed.
		/// </summary>
		[Browsable(false)]
		public bool Disposed
		{
			get { return this.disposed; }
		}
		#endregion

		#region ICollection
		/// <summary>
		/// The number of properties in the bag.
		/// </summary>
		public int Count
		{
			get { return this.entries.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			this.entries.Values.CopyTo(array, index);
		}

		/// <summary>
		/// Enumerates the PropertyBagEntryDescriptor of each property in the bag.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.entries.Values.GetEnumerator();
		}
		#endregion

		#region IInlineSerialization
		[Browsable(false)]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}

		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.fixedSize = archive.ReadBoolean();
			this.entries = new Hashtable();
			int count = archive.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				if (this.fixedSize)
				{
					int hashCode = this.MapFixedSizeHashCode(archive.ReadInt32());
					object value = archive.ReadObject();
					PropertyBagEntryDescriptor registered = GetRegisteredProperty(hashCode);
					// A property no longer registered is dropped.
					if (registered != null && value != null)
					{
						PropertyBagEntryDescriptor entry = (PropertyBagEntryDescriptor)registered.Clone();
						entry.Value = value;
						this.entries[hashCode] = entry;
					}
				}
				else
				{
					PropertyBagEntryDescriptor entry = archive.ReadObject() as PropertyBagEntryDescriptor;
					if (entry != null && entry.Value != null)
					{
						this.entries[this.GetHashCode(entry.Name)] = entry;
					}
				}
			}
		}

		[Description("Serializes the object using the given archive.")]
		public virtual void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.fixedSize);
			archive.Write(this.entries.Count);
			foreach (DictionaryEntry item in this.entries)
			{
				if (this.fixedSize)
				{
					archive.Write((int)item.Key);
					archive.WriteObject(((PropertyBagEntryDescriptor)item.Value).Value, true);
				}
				else
				{
					archive.WriteObject(item.Value);
				}
			}
		}
		#endregion
	}
}
