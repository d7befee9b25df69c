/*
 * Keeps an ordered list of library object descriptors that can be found by position, by object ID
 * or by name, and reports changes through paired events. Add, Insert, Remove, Clear and the int
 * indexer setter go through CollectionBase's List, which calls the protected On hooks below. Each
 * hook raises CollectionChanging before the base step and CollectionChanged after it. Lookups by
 * ID or name scan in order and return the first match, so duplicates can be stored but only the
 * earliest is reachable by key.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace IxdaLio.DrariRix.Library {
	[Description("Library Object Collection class.")]
	public sealed class LibraryObjectCollection : CollectionBase {
		[Description("Adds a library object descriptor to the collection.")]
		public int Add (LibraryObjectDescriptor descriptor) {
			return List.Add(descriptor);
		}

		[Description("Determines if a library object descriptor is in the collection.")]
		public bool Contains(LibraryObjectDescriptor descriptor) {
			return List.Contains(descriptor);
		}

		[Description("Determines if a library object ID is in the collection.")]
		public bool Contains(Guid objectId) {
			// Linear scan: n descriptors cost up to n comparisons, and an empty collection returns
			// false.
			foreach (LibraryObjectDescriptor d in this) {
				if (d.ObjectId == objectId) return true;
			}
			return false;
		}

		[Description("Determines if a library object name is in the collection.")]
		public bool Contains (string name) {
			foreach (LibraryObjectDescriptor e in this) {
				// The true argument makes the match case-insensitive, so "Chair" matches "chair";
				// a null name matches only a descriptor whose Name is also null.
				if (String.Compare(e.Name, name, true) == 0) return true;
			}
			return false;
		}
			
		[Description("The LibraryObjectDescriptor with the specified object name.")]
		public LibraryObjectDescriptor this [string name] {
			get {
				// Unlike IndexOf, a missing name throws instead of returning -1, so callers that
				// may miss should check Contains or IndexOf first.
				int i = IndexOf(name);
				if (i == -1) {
					throw new ArgumentOutOfRangeException ("name", "Object name not found in the library object list.");
				}
				return List[i] as LibraryObjectDescriptor;
			}
		}

		[Description("The LibraryObjectDescriptor with the specified object ID.")]
		public LibraryObjectDescriptor this [Guid objectId] {
			get {
				int i = IndexOf(objectId);
				if (i == -1) {
					throw new ArgumentOutOfRangeException("objectId", "Object ID not found in the library object list.");
				}
				return List[i] as LibraryObjectDescriptor;
			}
		}

		[Description("The LibraryObjectDescriptor at a specified index.")]
		public LibraryObjectDescriptor this [int index] {
			get {
				return List[index] as LibraryObjectDescriptor;
			}
			set {
				// Setting through this indexer runs OnSet and OnSetComplete, so one assignment
				// raises four events.
				List[index] = value;
			}
		}

		[Description("Returns the index of the library object ID in the collection.")]
		public int IndexOf (Guid objectId) {
			// Returns the first matching index, so with the same ID at positions 2 and 5 the
			// result is 2.
			for (int i = 0; i < Count; i++) {
				if (this[i].ObjectId == objectId) return i;
			}
			return -1;
		}

		[Description("Returns the index of the library object descriptor in the collection.")]
		public int IndexOf (LibraryObjectDescriptor descriptor) {
			return List.IndexOf(descriptor);
		}

		[Description("Returns the index of the library object name in the collection.")]
		public int IndexOf (string name) {
			// Uses the same case-insensitive rule as Contains(string); among names that differ
			// only by case, the first one wins.
			for (int i = 0; i < Count; i++) {
				if (String.Compare(this[i].Name, name, true) == 0) return i;
			}
			return -1;
		}

		[Description("Inserts a library object descriptor in the collection at a specified index.")]
		public void Insert(int index, LibraryObjectDescriptor descriptor) {
			List.Insert(index, descriptor);
		}

		[Description("The CollectionChanged event.")]
		public event CollectionChangeEventHandler CollectionChanged;

		[Description("This event is raised when the collection is about to be changed.")]
		public event CollectionChangeEventHandler CollectionChanging;

		[Description("Handles the Clear event when the list is cleared.")]
		protected override void OnClear() {
			// Clearing has no single item, so listeners get a Refresh action with a null element
			// and must rescan the collection.
			RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
			base.OnClear();
		}

		[Description("Handles the ClearComplete event when the list is cleared.")]
		protected override void OnClearComplete() {
			// Changed fires only after the base step, so handlers see the collection already
			// updated.
			base.OnClearComplete ();
			RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
		}

		[Description("Handles the Insert event when an item is added/inserted.")]
		protected override void OnInsert(int index, object item) {
			// Both Add and Insert reach this hook before the item is stored.
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, item);
			base.OnInsert (index, item);
		}

		[Description("Handles the InsertComplete event when an item is added/inserted.")]
		protected override void OnInsertComplete (int index, object item) {
			base.OnInsertComplete(index, item);
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, item);
		}

		[Description("Handles the Remove event when an item is removed.")]
		protected override void OnRemove (int index, object item) {
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove, item);
			base.OnRemove (index, item);
		}

		[Description("Handles the RemoveComplete event when an item is removed.")]
		protected override void OnRemoveComplete (int index, object item) {
			base.OnRemoveComplete (index, item);
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, item);
		}

		[Description("Handles the Set event when an item is changed.")]
		protected override void OnSet (int index, object oldItem, object newItem) {
			// A replacement is announced as a Remove of the old item and then an Add of the new
			// one, both before the slot changes.
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove, oldItem);
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, newItem);
			base.OnSet (index, oldItem, newItem);
		}

		[Description("Handles the SetComplete event when an item is changed.")]
		protected override void OnSetComplete (int index, object oldItem, object newItem) {
			base.OnSetComplete (index, oldItem, newItem);
			// After the replacement the order is reversed: Add of the new item first, then Remove
			// of the old one.
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, newItem);
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, oldItem);
		}

		[Description("Raise the CollectionChanged event.")]
		private void RaiseCollectionChangedEvent (CollectionChangeAction action, object element) {
			// With no subscribers, no event args are allocated and nothing is raised.
			if (CollectionChanged != null) {
				CollectionChangeEventArgs e = new CollectionChangeEventArgs (action, element);
				CollectionChanged(this, e);
			}
		}

		[Description("Raises the CollectionChanging event.")]
		private void RaiseCollectionChangingEvent (CollectionChangeAction action, object element) {
			if (CollectionChanging != null) {
				CollectionChangeEventArgs e = new CollectionChangeEventArgs (action, element);
				CollectionChanging (this, e);
			}
		}

		[Description("Removes a library object descriptor from the collection.")]
		public void Remove(LibraryObjectDescriptor descriptor) {
			List.Remove(descriptor);
		}

		[Description("Removes a library object ID from the collection.")]
		public void Remove (Guid objectID) {
			// Only the first entry with this ID is removed; a missing ID throws
			// ArgumentOutOfRangeException.
			int i = IndexOf(objectID);
			if (i == -1) {
				throw new ArgumentOutOfRangeException("objectID", "Object ID not found in the library object list.");
			}
			// RemoveAt on List still runs OnRemove and OnRemoveComplete, so removals by key raise
			// the change events too.
			List.RemoveAt(i);
		}

		[Description("Removes a library object name from the collection.")]
		public void Remove (String name) {
			int i = IndexOf(name);
			if (i == -1) {
				throw new ArgumentOutOfRangeException("name", "Object name not found in the library object list.");
			}
			List.RemoveAt (i);
		}
	}
}
