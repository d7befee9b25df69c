/*
 * Maps each single SnappingOptions flag to an integer snapping strength. Only overrides are
 * stored; any flag without an override reads from the shared static default table. The typed
 * indexer is the one write path, and IDictionary.Add and the IDictionary indexer both route
 * through it, so every change raises CollectionChanging and CollectionChanged unless Deserializing
 * is true. ResetDefault and IDictionary.Remove delete an override, which restores the default.
 * Serialization writes a version, the override count and each key and value as Int32.
 */
using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	[TypeConverter(typeof(SnappingStrengthConverter))]
	[Editor(typeof(NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public sealed class SnappingStrength : IDictionary, ICollection, IEnumerable, ICloneable, IInlineSerialization
	{
		/// <summary>
		/// Shared by all instances and filled once; it holds the fallback strength for each option
		/// that has no override.
		/// </summary>
		static Hashtable DefaultSnappingStrength;
		
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;

		static SnappingStrength()
		{
			DefaultSnappingStrength = new Hashtable();
			lock (DefaultSnappingStrength)
			{
				DefaultSnappingStrength[SnappingOptions.ElementGeometry] = 12;
				DefaultSnappingStrength[SnappingOptions.Grid] = 3;
				DefaultSnappingStrength[SnappingOptions.Ruler] = 3;
				DefaultSnappingStrength[SnappingOptions.Guide] = 10;
				DefaultSnappingStrength[SnappingOptions.DynamicGuide] = 8;
				DefaultSnappingStrength[SnappingOptions.ConnectionPoint] = 12;
				DefaultSnappingStrength[SnappingOptions.PlugPoint] = 5;
				DefaultSnappingStrength[SnappingOptions.ControlPoint] = 5;
			}
		}

		Hashtable snappingStrength;

		public SnappingStrength()
		{
			snappingStrength = new Hashtable();
		}

		/// <summary>
		/// Creates an empty override table; Deserialize fills it.
		/// </summary>
		SnappingStrength(StructuredDeserializationArchive archive)
		{
			snappingStrength = new Hashtable();
		}

		public object Clone()
		{
			// Only overrides are copied; event handlers and the Deserializing flag start fresh on
			// the clone.
			SnappingStrength clone = new SnappingStrength();
			foreach (DictionaryEntry entry in this.snappingStrength)
				clone.snappingStrength.Add(entry.Key, entry.Value);

			return clone;
		}

		// The deserializing flag for the object.
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return deserializing; }
			set { deserializing = value; }
		}

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			
			// The Count of the hashtable.
			int count = archive.ReadInt32();

			// The hashtable.
			snappingStrength.Clear();
			// Entries go straight into the table, so no change events are raised; a repeated key
			// in the archive makes Hashtable.Add throw.
			for (int i = 0; i < count; i++)
			{
				SnappingOptions key = (SnappingOptions)archive.ReadInt32();
				int value = archive.ReadInt32();
				snappingStrength.Add(key, value);
			}
		}

		public int GetMaxStrength(SnappingOptions snappingOptions)
		{
			int maxStrength = 0;
			// Every enum value except None and All is tested against the mask. For each flag
			// present, the override or default strength is used. With defaults, Grid|Guide gives
			// max(3, 10) = 10, and a mask with no matching flag gives 0.
			Array values = System.Enum.GetValues(typeof(SnappingOptions));
			for (int i = 0; i < values.Length; i++)
			{
				SnappingOptions option = (SnappingOptions)values.GetValue(i);
				switch (option)
				{
					case SnappingOptions.None:
					case SnappingOptions.All:
						continue;
				}
				if ((snappingOptions & option) != SnappingOptions.None)
				{
					int strength = this[option];
					if (strength > maxStrength)
						maxStrength = strength;
				}
			}
			return maxStrength;
		}

		public int GetMinStrength(SnappingOptions snappingOptions)
		{
			// int.MaxValue marks that nothing matched. With defaults, Grid|Guide gives 3, and a
			// mask with no matching flag returns 0 instead of the sentinel.
			int minStrength = int.MaxValue;
			Array values = System.Enum.GetValues(typeof(SnappingOptions));
			for (int i = 0; i < values.Length; i++)
			{
				SnappingOptions option = (SnappingOptions)values.GetValue(i);
				switch (option)
				{
					case SnappingOptions.None:
					case SnappingOptions.All:
						continue;
				}
				if ((snappingOptions & option) != SnappingOptions.None)
				{
					int strength = this[option];
					if (strength < minStrength)
						minStrength = strength;
				}
			}

			return (minStrength == int.MaxValue) ? 0 : minStrength;
		}

		/// <summary>
		/// True when no override is stored, meaning the static default applies.
		/// </summary>
		public bool IsDefault(SnappingOptions snappingOptions)
		{
			return (!snappingStrength.Contains(snappingOptions));
		}

		
		// collection management stuff.
		CollectionChangeEventHandler collectionChanged;
		public event CollectionChangeEventHandler CollectionChanged
		{
			add
			{
				CollectionChangeEventHandler currentHandler;
				CollectionChangeEventHandler changedHandler;
				// The delegate is combined lock-free. If another thread changes the field between
				// the read and CompareExchange, the loop retries with the new value.
				do
				{
					currentHandler = collectionChanged;
					changedHandler = (CollectionChangeEventHandler) Delegate.Combine(currentHandler, value);
				}
				while (currentHandler != System.Threading.Interlocked.CompareExchange(ref collectionChanged, changedHandler, currentHandler));
			}
			remove
			{
				CollectionChangeEventHandler currentHandler;
				CollectionChangeEventHandler changedHandler;
				do
				{
					currentHandler = collectionChanged;
					changedHandler = (CollectionChangeEventHandler) Delegate.Remove(currentHandler, value);
				}
				while (currentHandler != System.Threading.Interlocked.CompareExchange(ref collectionChanged, changedHandler, currentHandler));
			}
		}

		CollectionChangeEventHandler collectionChanging;
		public event CollectionChangeEventHandler CollectionChanging
		{
			add
			{
				CollectionChangeEventHandler currentHandler;
				CollectionChangeEventHandler changedHandler;
				do
				{
					currentHandler = collectionChanging;
					changedHandler = (CollectionChangeEventHandler) Delegate.Combine(currentHandler, value);
				}
				while (currentHandler != System.Threading.Interlocked.CompareExchange(ref collectionChanging, changedHandler, currentHandler));
			}
			remove
			{
				CollectionChangeEventHandler currentHandler;
				CollectionChangeEventHandler changedHandler;
				do
				{
					currentHandler = collectionChanging;
					changedHandler = (CollectionChangeEventHandler) Delegate.Remove(currentHandler, value);
				}
				while (currentHandler != System.Threading.Interlocked.CompareExchange(ref collectionChanging, changedHandler, currentHandler));
			}
		}

		void RaiseCollectionChangedEvent(CollectionChangeAction action, object entry)
		{
			// Suppressed while Deserializing is true and when no handler is attached.
			if (!this.Deserializing && collectionChanged != null)
			{
				CollectionChangeEventArgs arg = new CollectionChangeEventArgs(action, entry);
				collectionChanged(this, arg);
			}
		}

		void RaiseCollectionChangingEvent(CollectionChangeAction action, object entry)
		{
			if (!this.Deserializing && collectionChanging != null)
			{
				CollectionChangeEventArgs arg = new CollectionChangeEventArgs(action, entry);
				collectionChanging(this, arg);
			}
		}

		public void ResetDefault(SnappingOptions snappingOptions)
		{
			// A no-op when no override exists. The events carry the removed entry with its old
			// strength and the Remove action.
			if (snappingStrength.Contains(snappingOptions))
			{
				int strength = this[snappingOptions];
				DictionaryEntry entry = new DictionaryEntry(snappingOptions, strength);
				RaiseCollectionChangingEvent (CollectionChangeAction.Remove, entry);
				snappingStrength.Remove(snappingOptions);
				RaiseCollectionChangedEvent (CollectionChangeAction.Remove, entry);
			}
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);

			// The Count of the hashtable.
			archive.Write(snappingStrength.Count);

			// The hashtable.
			foreach (DictionaryEntry entry in snappingStrength)
			{
				archive.Write((int)entry.Key);
				archive.Write((int)entry.Value);
			}
		}

		#region ICollection Members

		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			snappingStrength.CopyTo (array, index);
		}

		/// <summary>
		/// Counts overrides only, so a new instance reports 0 even though the indexer returns a
		/// strength for every option.
		/// </summary>
		int System.Collections.ICollection.Count
		{
			get
			{
				return snappingStrength.Count;
			}
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return snappingStrength.IsSynchronized;
			}
		}

		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return snappingStrength.SyncRoot;
			}
		}
		#endregion

		#region IDictionary members

		void System.Collections.IDictionary.Add(object key, object value)
		{
			// Unlike Hashtable.Add, an existing key is not an error. A value equal to the current
			// strength stores nothing: for example, Add(Grid, 3) with the default of 3 leaves
			// Contains(Grid) false.
			this[(SnappingOptions)key] = (int)value;
		}

		void System.Collections.IDictionary.Clear()
		{
			// Uses the Refresh action with a null entry, and raises nothing when there are no
			// overrides.
			if (snappingStrength.Count > 0)
			{
				RaiseCollectionChangingEvent (CollectionChangeAction.Refresh, null);
				snappingStrength.Clear ();
				RaiseCollectionChangedEvent (CollectionChangeAction.Refresh, null);
			}
		}

		bool System.Collections.IDictionary.Contains(object key)
		{
			// Reports overrides only, not options served from the defaults.
			return snappingStrength.Contains (key);
		}

		bool System.Collections.IDictionary.IsFixedSize
		{
			get
			{
				return snappingStrength.IsFixedSize;
			}
		}

		bool System.Collections.IDictionary.IsReadOnly
		{
			get
			{
				return snappingStrength.IsReadOnly;
			}
		}

		System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
		{
			return snappingStrength.GetEnumerator ();
		}

		object System.Collections.IDictionary.this[object key]
		{
			get
			{
				// Returns the effective strength, boxed; a key that is not a SnappingOptions fails
				// the cast.
				return this[(SnappingOptions)key];
			}
			set
			{
				this[(SnappingOptions)key] = (int)value;
			}
		}

		System.Collections.ICollection System.Collections.IDictionary.Keys
		{
			get
			{
				return snappingStrength.Keys;
			}
		}

		void System.Collections.IDictionary.Remove(object key)
		{
			// Behaves the same as ResetDefault: a missing key is ignored, and events carry the old
			// strength.
			if (snappingStrength.ContainsKey(key))
			{
				SnappingOptions option = (SnappingOptions)key;
				int oldStrength = this[option];
				DictionaryEntry oldEntry = new DictionaryEntry(option, oldStrength);
				RaiseCollectionChangingEvent (CollectionChangeAction.Remove, oldEntry);
				snappingStrength.Remove (key);
				RaiseCollectionChangedEvent (CollectionChangeAction.Remove, oldEntry);
			}
		}

		System.Collections.ICollection System.Collections.IDictionary.Values
		{
			get
			{
				return snappingStrength.Values;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((IEnumerable)snappingStrength).GetEnumerator ();
		}
		#endregion

		public int this[SnappingOptions snappingOptions]
		{
			get
			{
				// None and All have no strength of their own, so reading them throws as well.
				if (snappingOptions == SnappingOptions.None || snappingOptions == SnappingOptions.All)
					throw new ArgumentException ("Snapping strength for " + snappingOptions + " cannot be set.", "snappingOptions");

				if (snappingStrength.ContainsKey(snappingOptions))
					return (int)(snappingStrength[snappingOptions]);

				return (int)(DefaultSnappingStrength[snappingOptions]);            
			}
			set
			{
				if (snappingOptions == SnappingOptions.None || snappingOptions == SnappingOptions.All)
					throw new ArgumentException ("Snapping strength for " + snappingOptions + " cannot be set.", "snappingOptions");

				// The comparison uses the effective value. For example, with Guide's default of
				// 10, setting 15 stores an override with the Add action, and setting 20 later uses
				// Refresh. Setting 10 after that stores 10 as an override and does not remove the
				// entry.
				int currentValue = this[snappingOptions];
				if (currentValue != value)
				{
					bool addNewItem = !snappingStrength.ContainsKey(snappingOptions);
					DictionaryEntry item = new DictionaryEntry(snappingOptions, value);
					RaiseCollectionChangingEvent ((addNewItem ? CollectionChangeAction.Add : CollectionChangeAction.Refresh), item);
					snappingStrength[snappingOptions] = value;
					RaiseCollectionChangedEvent ((addNewItem ? CollectionChangeAction.Add : CollectionChangeAction.Refresh), item);
				}
			}
		}
	}
}
