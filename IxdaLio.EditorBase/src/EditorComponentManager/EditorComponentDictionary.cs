namespace IxdaLio.EditorBase.EditorComponentManager
{
	#region Using
	
	using System.ComponentModel;
	using System.Collections;
	
	#endregion // Using

	#region EditorComponentDictionary

	/// <summary>
	/// Editor Component Dictionary class
	/// </summary>
	public sealed class EditorComponentDictionary : DictionaryBase
	{
		#region Internal Attributes

		/// <summary>
		/// The editor component container that owns this dictionary
		/// </summary>
		private IEditorComponentContainer owner = null;

		#endregion // Internal Attributes
		
		#region Events

		/// <summary>
		/// Handles the collection changed event.
		/// </summary>
		public event CollectionChangeEventHandler CollectionChanged;

		#endregion // Events
		
		#region Public Methods
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">The editor component container that owns this dictionary</param>
		public EditorComponentDictionary(IEditorComponentContainer owner)
		{
			// This keeps each component's EditorContainer in step with membership. It is set to
			// the owner while the component is stored and to null once it is removed, replaced or
			// cleared.
			this.owner = owner;
		}

		/// <summary>
		/// Adds an editor component
		/// </summary>
		/// <param name="name">The name for the editor component</param>
		/// <param name="component">The editor component to add</param>
		public void Add(string name, IEditorComponent component)
		{
			// The underlying Hashtable throws on a duplicate or null name.
			this.Dictionary.Add(name, component);
		}
				
		/// <summary>
		/// Checks for an editor component
		/// </summary>
		/// <param name="name">The name str for the editor component</param>
		/// <returns>True if component exists, false if it doesn't</returns>
		public bool Contains(string name)
		{
			return this.Dictionary.Contains(name);
		}
		
		/// <summary>
		/// Finds the first key for a editor component
		/// </summary>
		/// <param name="component">The editor component to retrieve</param>
		/// <returns>The first key found for the given editor component, null if not found</returns>
		public string FindFirst(IEditorComponent component)
		{
			// This is a reference scan over hash order, not insertion order. If one component sits
			// under several names, which name comes back is not defined.
			foreach(DictionaryEntry entry in this.Dictionary)
			{
				if (entry.Value == component)
				{
					return (entry.Key as string);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Handles the clear event when the list is cleared.
		/// </summary>
		protected override void OnClear()
		{
			// OnClear runs before the entries are dropped, the last point where they can still be
			// enumerated and detached.
			foreach(DictionaryEntry entry in this.Dictionary)
			{
				IEditorComponent component = (entry.Value as IEditorComponent);
				if (component != null)
				{
					component.EditorContainer = null;
				}
			}
			base.OnClear ();
		}

		/// <summary>
		/// Handles the clear complete event when the list is cleared.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// A clear is reported as a single Refresh with no element, not one Remove per entry,
			// so listeners must rescan.
			RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Handles the insert event when an item is added.
		/// </summary>
		/// <param name="key">The key for the item.</param>
		/// <param name="item">The item being added.</param>
		protected override void OnInsert(object key, object item)
		{
			IEditorComponent component = (item as IEditorComponent);
			if (component != null)
			{
				component.EditorContainer = this.owner;
			}
			base.OnInsert (key, item);
		}

		/// <summary>
		/// Handles the insert complete event when an item is added.
		/// </summary>
		/// <param name="key">The key for the item.</param>
		/// <param name="item">The item being added.</param>
		protected override void OnInsertComplete(object key, object item)
		{
			base.OnInsertComplete (key, item);
			// The completion hooks run after the store has changed, so handlers see the new
			// contents.
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, new DictionaryEntry(key, item));
		}
		
		/// <summary>
		/// Handles the remove event when an item is removed.
		/// </summary>
		/// <param name="key">The key for the item.</param>
		/// <param name="item">The item being removed.</param>
		protected override void OnRemove(object key, object item)
		{
			IEditorComponent component = (item as IEditorComponent);
			if (component != null)
			{
				component.EditorContainer = null;
			}
			base.OnRemove (key, item);
		}

		/// <summary>
		/// Handles the remove complete event when an item is removed.
		/// </summary>
		/// <param name="key">The key for the item.</param>
		/// <param name="item">The item being removed.</param>
		protected override void OnRemoveComplete(object key, object item)
		{
			base.OnRemoveComplete (key, item);
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, new DictionaryEntry(key, item));
		}

		/// <summary>
		/// Handles the set event when an item is changed.
		/// </summary>
		/// <param name="key">The key for the item.</param>
		/// <param name="oldItem">The old item for the key.</param>
		/// <param name="newItem">The new item for the key.</param>
		protected override void OnSet(object key, object oldItem, object newItem)
		{
			// The old value is detached before the new one is attached. Assigning a component to
			// the key it already holds therefore leaves it attached.
			IEditorComponent component = (oldItem as IEditorComponent);
			if (component != null)
			{
				component.EditorContainer = null;
			}
			component = (newItem as IEditorComponent);
			if (component != null)
			{
				component.EditorContainer = this.owner;
			}
			
			base.OnSet (key, oldItem, newItem);
		}

		/// <summary>
		/// Handles the set complete event when an item is changed.
		/// </summary>
		/// <param name="key">The key for the item.</param>
		/// <param name="oldItem">The old item for the key.</param>
		/// <param name="newItem">The new item for the key.</param>
		protected override void OnSetComplete(object key, object oldItem, object newItem)
		{
			base.OnSetComplete (key, oldItem, newItem);
			// A replacement is reported as a Remove of the old value and then an Add of the new,
			// both under the same key.
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, new DictionaryEntry(key, oldItem));
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, new DictionaryEntry(key, newItem));
		}
		
		/// <summary>
		/// Raises the CollectionChanged event.
		/// </summary>
		/// <param name="action">The action that prompted the event.</param>
		/// <param name="element">The object that the collection changed event occured on.</param>
		private void RaiseCollectionChangedEvent(CollectionChangeAction action, object element)
		{
			if (this.CollectionChanged != null)
			{
				CollectionChangeEventArgs arg = new CollectionChangeEventArgs(action, element);
				this.CollectionChanged(this, arg);
			}
		}
		
		/// <summary>
		/// Removes an editor component
		/// </summary>
		/// <param name="name">The name str for the editor component</param>
		public void Remove(string name)
		{
			this.Dictionary.Remove(name);
		}
		
		#endregion // Public Methods
		
		#region Public Properties
		
		/// <summary>
		/// The IEditorComponent with the specified name
		/// </summary>
		public IEditorComponent this[string name]
		{
			get
			{
				// An unknown name gives null. Setting an unknown name still goes through OnSet, so
				// listeners get a Remove carrying a null value before the Add.
				return (this.Dictionary[name] as IEditorComponent);
			}
			set
			{
				this.Dictionary[name] = value;
			}
		}
	
		#endregion // Public Properties
	}
	
	#endregion // EditorComponentDictionary
}
