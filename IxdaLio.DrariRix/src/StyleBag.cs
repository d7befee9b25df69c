/*
 * Keeps Style objects under string names and also exposes them as a non-generic IList of
 * DictionaryEntry values. Each insert, remove, set and clear passes through DictionaryBase's On*
 * hooks, which raise CollectionChanging before and CollectionChanged after the change. The same
 * hooks attach or detach the bag's handlers on each stored Style, so a value change inside a style
 * is reported as a Refresh event for its name. Both events are suppressed while Deserializing is
 * true. Serialize writes the object ID, the count and the name/style pairs in the exact order
 * Deserialize reads them back.
 */
namespace IxdaLio.DrariRix { 
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;

	using IxdaLio.Serialization;

	/// <summary>
	/// Styles bag that holds all the styles for a wrapper object.
	/// </summary>
	[DefaultEvent("CollectionChanged"), Editor(typeof(IxdaLio.DrariRix.Design.StyleBagEditor),typeof(System.Drawing.Design.UITypeEditor))]
	public sealed class StyleBag : System.Collections.DictionaryBase, System.Collections.IList, System.ICloneable, IxdaLio.Serialization.IReferenceSerialization {

		/// <summary>
		/// Event raised when the collection is changed.
		/// </summary>
		public event System.ComponentModel.CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// Event raised when the collection is changing.
		/// </summary>
		public event System.ComponentModel.CollectionChangeEventHandler CollectionChanging;

		/// <summary>
		/// The main design constructor.
		/// </summary>
		public StyleBag() : base() {
			objectId = Guid.Empty;
			objectId = Guid.NewGuid();
			// Adds the bag to StyleBagManager's static list so GetStyleBag can find the bag that
			// holds a given style.
			StyleBagManager.Register(this);
		}

		public void Add(string name, Style style) {
			// Duplicate names are rejected here with a message naming the key.
			if (Contains(name)) {
				throw new Exception(string.Format("Style under '{0}' name already in the bag",name));
			}
			Dictionary.Add(name,style);
		}// Add

		/// <summary>
		/// Style values are copied through Style.Clone, and any other value is shared by reference.
		/// Because entries go through Dictionary.Add, the clone's insert hooks attach its handlers
		/// to the copied styles. The clone also gets its own Guid and registration from the public
		/// constructor.
		/// </summary>
		public object Clone() {
			StyleBag clone = new StyleBag();
			foreach (DictionaryEntry de in Dictionary) {
				Style s = de.Value as Style;
				if (s != null) {
					clone.Dictionary.Add(de.Key,s.Clone());
				} else {
					clone.Dictionary.Add(de.Key,de.Value);
				}
			}
			return clone;
		}// Clone

		public bool Contains(string name) {
			return Dictionary.Contains(name);
		}// Contains

		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive) {
			// The read order must match Serialize: version, Guid, count, then one name and one
			// object per entry.
			archive.ReadVersion(1, 0, 0, 0);
			this.objectId = archive.ReadGuid();

			int styleCount = archive.ReadInt32();
			for (int i = 0; i < styleCount; i++) {
				string name = archive.ReadString();
				Style style = archive.ReadObject() as Style;

				// Writing to InnerHashtable skips OnInsert and OnInsertComplete, so no collection
				// events fire and no handlers are attached. That is why HookStyleEvents is called
				// explicitly. A value that is not a Style is stored as null and left unhooked.
				this.InnerHashtable.Add(name, style);
				this.HookStyleEvents(style);
			}
			// Register ignores a bag that is already in the manager's list.
			StyleBagManager.Register(this);
		}

		private void HookStyleEvents(Style style) {
			if (style != null) {
				style.ValueChanging += new StylePropertyValueChangedEventHandler(OnContainedStyleChanging);
				style.ValueChanged += new StylePropertyValueChangedEventHandler(OnContainedStyleChanged);
			}
		}

		/// <summary>
		/// Handlers are detached before the base clear, while the values can still be enumerated.
		/// The Refresh event carries an empty name and a null style because it covers every entry.
		/// </summary>
		protected override void OnClear() {
			foreach (Style s in Dictionary.Values) {
				this.UnhookStyleEvents(s);
			}
			RaiseCollectionChangingEvent(System.ComponentModel.CollectionChangeAction.Refresh,string.Empty,null);
			base.OnClear();
		}// OnClear

		protected override void OnClearComplete() {
			base.OnClearComplete();
			this.RaiseCollectionChangedEvent(CollectionChangeAction.Refresh,string.Empty,null);
		}// OnClearComplete

		/// <summary>
		/// Finds the key by comparing the sender to each stored value by reference. The scan stops
		/// at the first match, so a style stored under two names is reported only for the first
		/// name enumerated.
		/// </summary>
		private void OnContainedStyleChanged(object sender, StylePropertyValueChangedEventArgs e) {
			foreach (DictionaryEntry de in this) {
				if (de.Value == sender) {
					this.RaiseCollectionChangedEvent(CollectionChangeAction.Refresh,(string)de.Key,(Style)de.Value);
					break;
				}
			}
		}

		private void OnContainedStyleChanging(object sender, StylePropertyValueChangedEventArgs e) {
			foreach (DictionaryEntry de in this) {
				if (de.Value == sender) {
					this.RaiseCollectionChangingEvent(CollectionChangeAction.Refresh,(string)de.Key,(Style)de.Value);
					break;
				}
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException for a non-Style value before anything is stored.
		/// </summary>
		protected override void OnInsert(object key, object value) {
			this.RaiseCollectionChangingEvent(CollectionChangeAction.Add,(string)key,(Style)value);
			base.OnInsert(key,value);
		}// OnInsert

		protected override void OnInsertComplete(object key, object value) {
			base.OnInsertComplete (key, value);
			this.HookStyleEvents((Style)value);
			this.RaiseCollectionChangedEvent(CollectionChangeAction.Add,(string)key,(Style)value);
		}// OnInsertComplete

		protected override void OnRemove(object key, object value) {
			this.RaiseCollectionChangingEvent(CollectionChangeAction.Remove,(string)key,(Style)value);
			base.OnRemove(key,value);
		}// OnRemove

		protected override void OnRemoveComplete(object key, object value) {
			base.OnRemoveComplete(key,value);
			this.UnhookStyleEvents((Style)value);
			this.RaiseCollectionChangedEvent(CollectionChangeAction.Remove,(string)key,(Style)value);
		}// OnRemoveComplete

		/// <summary>
		/// The Changing event reports the old style, and OnSetComplete reports the new one.
		/// </summary>
		protected override void OnSet(object key, object oldValue, object newValue) {
			this.RaiseCollectionChangingEvent(CollectionChangeAction.Refresh,(string)key,(Style)oldValue);
			base.OnSet (key, oldValue, newValue);
		}// OnSet

		protected override void OnSetComplete(object key, object oldValue, object newValue) {
			base.OnSetComplete (key, oldValue, newValue);
			// The old handlers are swapped for the new ones. A null oldValue is ignored by
			// UnhookStyleEvents.
			this.UnhookStyleEvents((Style)oldValue);
			this.HookStyleEvents((Style)newValue);
			this.RaiseCollectionChangedEvent(CollectionChangeAction.Refresh,(string)key,(Style)newValue);
		}// OnSetComplete

		private void RaiseCollectionChangedEvent(CollectionChangeAction action, string name, Style style) {
			// Nothing is raised while Deserializing is set or when there are no subscribers. The
			// event arguments wrap the name and style in a DictionaryEntry.
			if (!this.Deserializing) {
				if (this.CollectionChanged != null) {
					DictionaryEntry de = new DictionaryEntry(name,style);
					CollectionChangeEventArgs ev = new CollectionChangeEventArgs(action,de);
					CollectionChanged(this,ev);
				}
			}
		}// RaiseCollectionChangedEvent

		private void RaiseCollectionChangingEvent(CollectionChangeAction action, string name, Style style) {
			if (!this.Deserializing) {
				if (this.CollectionChanging != null) {
					DictionaryEntry de = new DictionaryEntry(name,style);
					CollectionChangeEventArgs ev = new CollectionChangeEventArgs(action,de);
					CollectionChanging(this,ev);
				}
			}
		}// RaiseCollectionChangingEvent

		public void Remove(string name) {
			Dictionary.Remove(name);
		}// Remove

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive) {
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.objectId);

			archive.Write(this.Dictionary.Count);
			foreach (DictionaryEntry de in this.Dictionary) {
				archive.Write(de.Key as string);
				archive.WriteObject(de.Value as Style);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private StyleBag(StructuredDeserializationArchive archive) : base() {
			objectId = Guid.Empty;
		}

		int IList.Add(object value) {

			this.ValidateListEntry(value);

			DictionaryEntry nvp = (DictionaryEntry)value;

			Dictionary.Add(nvp.Key,nvp.Value);
			// The returned position is Count minus one after the add. Hashtable.Add throws if the
			// key already exists.
			return Dictionary.Count - 1;			
		}// IList.Add

		bool IList.Contains(object value) { 

			this.ValidateListEntry(value);

			DictionaryEntry nvp = (DictionaryEntry)value;
			// Counts as a match only when both the key and the stored value are equal by Equals.
			if (Dictionary.Contains(nvp.Key)) {
				return Dictionary[nvp.Key].Equals(nvp.Value);
			}
			return false; 
		}// IList.Contains

		int IList.IndexOf(object value) {

			this.ValidateListEntry(value);

			DictionaryEntry nvp = (DictionaryEntry)value;
			if (Dictionary.Contains(nvp.Key)) {
				int i = 0;
				// Positions follow the hashtable's enumeration order, the same order the int
				// indexer walks, so IndexOf and this[int] agree while the bag is unchanged.
				foreach (DictionaryEntry nv in Dictionary) {
					if (nv.Key.Equals(nvp.Key)) {
						if (nv.Value.Equals(nvp.Value)) {
							return i;
						}
					}
					i++;
				}
				throw new Exception("Should not reach this point, entry must have been found");
			} else { 
				return -1;
			}
		
		}// IList.IndexOf

		/// <summary>
		/// The index is not used, so this behaves as Add.
		/// </summary>
		void IList.Insert(int index, object value) {
			((IList)this).Add(value);
		}// IList.Insert

		void IList.Remove(object value) {

			this.ValidateListEntry(value);

			DictionaryEntry nvp = (DictionaryEntry)value;
			// Removes by key alone. The entry's value is not compared, and an absent key is
			// silently ignored.
			if (Dictionary.Contains(nvp.Key)) {
				Dictionary.Remove(nvp.Key);
			}
		}// IList.Remove

		/// <summary>
		/// Resolves the entry at the given position through the int indexer, then removes it by
		/// key.
		/// </summary>
		void IList.RemoveAt(int index) {
			((IList)this).Remove(((IList)this)[index]);
		}// IList.RemoveAt

		private void UnhookStyleEvents(Style style) {
			if (style != null) {
				style.ValueChanging -= new StylePropertyValueChangedEventHandler(this.OnContainedStyleChanging);
				style.ValueChanged -= new StylePropertyValueChangedEventHandler(this.OnContainedStyleChanged);
			}
		}

		private void ValidateListEntry(object value) {
			if (value == null) {
				throw new System.ArgumentNullException("value");
			}
			if (!(value is DictionaryEntry)) {
				throw new System.ArgumentException("Only elements of DictionaryEntry type are supported","value");
			}
			DictionaryEntry nvp = (DictionaryEntry)value;
			// Only entries whose key and value are both non-null are type-checked. Those must have
			// a string key and a Style value.
			if ((nvp.Key != null) && (((DictionaryEntry)value).Value != null)) {
				if ((((DictionaryEntry)value).Key is string) && (((DictionaryEntry)value).Value is Style)) {
					return;
				}
				throw new System.ArgumentException("Dictionary entry contents is invalid. Key is supposed to be a String and Value is supposed to be a Style.");
			}
		}

		[Description("The deserializing flag for the object.")]
		[System.ComponentModel.Browsable(false)]
		public bool Deserializing {
			get {
				return this.deserializing;
			}
			set {
				this.deserializing = value;
			}
		}

		public Style this[string name] {
			get {
				// Returns null for a missing name, because Hashtable yields null. The setter goes
				// through OnSet or OnInsert, so events and handler wiring apply.
				return Dictionary[name] as Style;
			}
			set {
				Dictionary[name] = value;
			}
		}

		[Description("The unique object ID for the object.")]
		private Guid objectId = Guid.Empty;

		[Description("The unique object ID for the object.")]
		[Browsable(false)]
		public Guid ObjectId {
			get {
				return objectId;
			}
		}
		
		bool IList.IsFixedSize {
			get { 
				return false;
			}
		} // IList.IsFixedSize
		  
		bool IList.IsReadOnly { 
			get { 
				return false;
			}
		} // IList.IsReadOnly
		
		object IList.this[int index] {
			get {
				// For example, with 3 entries only indices 0, 1 and 2 pass. Finding an entry is a
				// linear walk over the enumeration.
				if (( index < 0) || (index >= Dictionary.Count)) {
					throw new System.ArgumentOutOfRangeException("index");
				}

				int i = 0;
				foreach (DictionaryEntry nvp in this) {
					if (i == index) {
						return nvp;
					}
					i++;
				}
				throw new Exception("This indexer must have returned the value before this line is reached!");
		
			}
			// Assigning by position adds the entry through Insert. The index does not pick a slot.
			set {
				((IList)this).Insert(index,value);
			}
		}
		

	}// StyleBag

}// IxdaLio.CycadDOM
