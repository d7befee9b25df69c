/*
 * Holds the connection points of one Element, naming each unnamed point after its runtime type
 * plus the first free counter and handing it the collection's owner when it is initialized. While
 * Locked is true, the OnInsert, OnRemove, OnSet and OnClear overrides throw, so nothing can be
 * added, replaced, removed or cleared. Serialize writes a version, the item count, each point by
 * reference and then the extra data (owner and locked flag); Deserialize must read back in exactly
 * that order. Deserialize fills InnerList directly and calls HookItem on each point only after the
 * extra data has been read.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	[Editor(typeof(IxdaLio.DrariRix.Design.ConnectionPointCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public sealed class ConnectionPointCollection : ExtendedCollectionBase, IList, ICollection, IEnumerable, ICloneable, IInlineSerialization
	{
		bool locked = false;
		Element owner;

		/// <summary>
		/// The owner is required here; Clone falls back to the parameterless constructor when the
		/// source collection has no owner.
		/// </summary>
		public ConnectionPointCollection(Element owner) : base(true)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			this.owner = owner;
		}

		[Description("Constructor.")]
		ConnectionPointCollection(StructuredDeserializationArchive archive) : base(archive)
		{
			RaiseRefreshOnItemPropertyChanged = true;
		}

		public ConnectionPointCollection() : base(true)
		{
			RaiseRefreshOnItemPropertyChanged = true;
		}

		/// <summary>
		/// The name is checked only after the point is in the list. Its own empty name then joins
		/// the name table, but a generated name is never empty, so it cannot collide.
		/// </summary>
		public int Add(ConnectionPoint connectionPoint)
		{
			int index = List.Add(connectionPoint);
			if (connectionPoint.Name.Length == 0)
				connectionPoint.Name = GenerateUniqueName(connectionPoint);
			return index;
		}

        public object Clone()
        {
            // Setting Locked to false first keeps the OnInsert check from rejecting the copied
            // items during Add.
            ConnectionPointCollection newCollection = this.owner != null ? new ConnectionPointCollection(this.owner) : new ConnectionPointCollection();
			newCollection.Locked = false;

            foreach (ConnectionPoint item in this)
            {
                // Each point is cloned rather than shared, and Add gives any unnamed clone a
                // generated name.
                ConnectionPoint newItem = (ConnectionPoint)item.Clone();
                newCollection.Add(newItem);
            }

			// Restore the value of the Locked property to the original to ensure the exact copy.
			newCollection.Locked = this.Locked;
			return newCollection;
        }

		public bool Contains(ConnectionPoint connectionPoint)
		{
			return List.Contains(connectionPoint);
		}

		/// <summary>
		/// Linear scan by exact, case-sensitive name; returns true at the first match and false for
		/// an empty collection.
		/// </summary>
		public bool Contains(string name)
		{
			for (int nIdx = 0; nIdx < this.Count; nIdx++)
			{
				ConnectionPoint item = this[nIdx];
				if (item.Name == name)
					return true;
			}
			return false;
		}

		public void CopyTo(ConnectionPoint[] array, int index)
		{
			List.CopyTo(array, index);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);

			// The number of items in the list
			int count = archive.ReadInt32();
			
			// Existing items are dropped before reading, so the result holds exactly count items.
			InnerList.Clear();
			for (int nIdx = 0; nIdx < count; nIdx++)
				InnerList.Add(MapDeserializedObject(archive.ReadObject()));
			
			// Extra data follows the items in the archive, so it must be read here, before each
			// item is hooked.
			DeserializeExtraData(archive);
			foreach (object connectionPoint in InnerList)
				HookItem(connectionPoint);
		}

		[Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData (archive);
			int version = archive.ReadVersion(1, 0, 0, 1);

			this.owner = (archive.ReadObject() as Element);
			
			if (version < DottedVersion.BuildVersion(1, 0, 0, 1))
				this.locked = false;
			else
				this.locked	= archive.ReadBoolean();
		}

		public override void Dispose()
		{
			try
			{
				// The owner reference is released only on the first call; base.Dispose runs in the
				// finally block even if this step throws.
				if (!this.Disposed)
				{
					this.owner = null;
				}
				// Otherwise the object has already been disposed...
			}
			finally
			{
				base.Dispose ();
			}
		}

		private string GenerateUniqueName(ConnectionPoint connectionPoint)
		{
			if (connectionPoint == null)
				throw new ArgumentNullException("connectionPoint");
			
			// First get all existing names in the hashtable for faster lookup.
			Hashtable table = new Hashtable();
			for (int index = 0; index < this.Count; index++)
			{
				if (!table.Contains(this[index].Name))
					table.Add(this[index].Name, null);
			}
			
			// Get the base name from the type.
			string baseName = connectionPoint.GetType().Name;
			int counter = 1;
			string uniqueName = string.Empty;
			// Counting starts at 1. For a point of type ConnectionPoint whose siblings are named
			// ConnectionPoint1 and ConnectionPoint2, the candidates 1 and 2 are taken, so the
			// method returns ConnectionPoint3.
			do
			{
				uniqueName = baseName + counter.ToString();
				counter++;
			}
			while (table.ContainsKey(uniqueName));

			return uniqueName;
		}

		public int IndexOf(ConnectionPoint connectionPoint)
		{
			return List.IndexOf(connectionPoint);
		}

		protected override void InitializeItem(object item)
		{
			base.InitializeItem (item);

			if (item is ConnectionPoint)
			{
				ConnectionPoint connectionPoint = item as ConnectionPoint;
				// The point receives this collection's Owner, which is null if the collection has
				// none.
				connectionPoint.SetOwner(this.Owner);

				if (connectionPoint.Name.Length == 0)
					connectionPoint.Name = GenerateUniqueName(connectionPoint);
			}
		}

		/// <summary>
		/// Naming follows the insert for the same reason as in Add.
		/// </summary>
		public void Insert(int index, ConnectionPoint connectionPoint)
		{
			List.Insert(index, connectionPoint);
			if (connectionPoint.Name.Length == 0)
				connectionPoint.Name = GenerateUniqueName(connectionPoint);
		}

		protected override void OnClear()
		{
			if (this.Locked)
				throw new Exception ("This collection is in locked state and therefore contained items are not allowed to be removed");
			
			base.OnClear ();
		}

		protected override void OnInsert(int index, object item)
		{
			if (this.Locked)
				throw new Exception ("This collection is in locked state and therefore new items are not allowed to be added");

			base.OnInsert (index, item);
		}

		protected override void OnRemove(int index, object item)
		{
			if (this.Locked)
				throw new Exception ("This collection is in locked state and therefore contained items are not allowed to be removed");

			base.OnRemove (index, item);
		}

		protected override void OnSet(int index, object oldItem, object newItem)
		{
			if (this.Locked)
				throw new Exception ("This collection is in locked state and therefore new items are not allowed to be added");

			base.OnSet (index, oldItem, newItem);
		}

		/// <summary>
		/// The base check runs first; anything that is not a ConnectionPoint, including null, is
		/// then rejected.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);

			if (!(value is ConnectionPoint))
				throw new Exception ("This collection only handles items of ConnectionPoint type");
		}

		public void Remove(ConnectionPoint connectionPoint)
		{
			// A point that is not in the collection is ignored instead of being passed to
			// List.Remove.
			if (Contains(connectionPoint))
				List.Remove(connectionPoint);
		}

		protected override void ResetItem(object item)
		{
			if (item is ConnectionPoint)
			{
				ConnectionPoint connectionPoint = item as ConnectionPoint;
				// Only points owned by this collection's owner are detached and lose their
				// connections; a point owned by another element is left unchanged.
				if (connectionPoint.Owner == this.Owner)
				{
					connectionPoint.SetOwner(null);
					if (connectionPoint.ConnectionsCount > 0)
						connectionPoint.Connections.Clear();
				}
			}
			base.ResetItem (item);
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);

			// Store the number of items in the list.
			archive.Write(this.Count);

			// Go through the list and serialize the items.
			foreach (ConnectionPoint connectionPoint in InnerList)
				// Connection points are serialized by reference, so the plug points and glue data
				// that use them restore the same objects.
				archive.WriteObject(connectionPoint, SerializationMethod.Reference);
			
			SerializeExtraData(archive);
		}

		[Description("Serializes extra data for the collection.")]
		protected override void SerializeExtraData(StructuredSerializationArchive archive)
		{
			base.SerializeExtraData (archive);
			archive.WriteVersion(1, 0, 0, 1);

			// Written after the base extra data and the version, and before the locked flag, to
			// match the read order in DeserializeExtraData.
			archive.WriteObject(this.owner);

			archive.Write(this.Locked);
		}

		// IExtendedCollectionBase members.
		protected override BaseObject BaseObjectOwner
		{
			get
			{
				return this.Owner;
			}
		}
		// End of IExtendedCollectionBase members.

        public ConnectionPoint this[string name]
        {
            // Returns the first point whose name matches exactly, or null when none does.
            get
            {
                for (int nIdx = 0; nIdx < this.Count; nIdx++)
                {
                    ConnectionPoint item = this[nIdx];
                    if (item.Name == name)
                        return item;
                }
                return null;
            }
        }

		// Visible members.
		public ConnectionPoint this[int index]
		{
			get
			{
				return List[index] as ConnectionPoint;
			}
			set
			{
				// Checked here before List is touched; the OnSet override applies the same rule.
				if (this.Locked)
					throw new Exception("Cannot modify the collection - it is in locked state.");
				
				List[index] = value;
			}
		}

		[DefaultValue(false)]
		[Recordable(true)]
		[Category("Behavior")]
		[Description("Flag that specifies whether the collection is in a locked state. When a collection is locked then all contained connection points are prevented from being removed and new elements are prevented from being added to the collection.")]
		public bool Locked
		{
			get
			{ 
				return this.locked;
			}
			set 
			{ 
				// Setting the current value again raises neither the changing nor the changed
				// event.
				if (this.locked != value)
				{
					RaisePropertyChangingEvent("Locked");
					this.locked = value;
					RaisePropertyChangedEvent("Locked");
				}
			}
		}

		[Browsable(false)]
		[Hookable(false)]
		[Recordable(false)]
		public Element Owner
		{
			get
			{
				return this.owner;
			} 
			set
			{
				// We cannot set the owner without changing owners of all connection points.
				if (this.owner != value)
				{
					this.owner = value;
					// Points are updated through their Owner property, unlike InitializeItem,
					// which calls SetOwner.
					foreach (ConnectionPoint connectionPoint in this)
						connectionPoint.Owner = this.owner;
				}
			}
		}
		// End of visible members.

		// IList
		bool System.Collections.IList.IsFixedSize
		{
			get
			{
				// A locked collection reports a fixed size even when the inner list does not.
				return (InnerList.IsFixedSize || this.Locked);
			}
		}

		bool System.Collections.IList.IsReadOnly
		{
			get
			{
				// A locked collection also reports itself read-only.
				return (InnerList.IsReadOnly || this.Locked);
			}
		}
		// End of IList Members.
	}
}
