using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	#region SimpleGuidCollection class
	/// <summary>
	/// Simple Guid Collection class.
	/// </summary>
	[Description("Simple Guid Collection class.")]
	public sealed class SimpleGuidCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Backing fields for the events; they are updated with compare-and-swap rather than a
		/// lock.
		/// </summary>
		private CollectionChangeEventHandler collectionChangedHandler;
		private CollectionChangeEventHandler collectionChangingHandler;

		/// <summary>
		/// Adds a unique ID to the collection.
		/// </summary>
		[Description("Adds a unique ID to the collection.")]
		public int Add(Guid id)
		{
			return List.Add(id);
		}

		/// <summary>
		/// Determines if a unique ID is in the collection.
		/// </summary>
		[Description("Determines if a unique ID is in the collection.")]
		public bool Contains(Guid id)
		{
			return List.Contains(id);
		}

		/// <summary>
		/// The CollectionChanged event.
		/// </summary>
		[Description("The CollectionChanged event.")]
		public event CollectionChangeEventHandler CollectionChanged
		{
			add
			{
				CollectionChangeEventHandler original, updated;

				// Retries until no other thread replaced the handler list between the read and the
				// swap, so concurrent subscriptions are never lost.
				do
				{
					original = this.collectionChangedHandler;
					updated = (CollectionChangeEventHandler)System.Delegate.Combine(original, value);

					// Note that this says "if it has changed, then try to write the new value. If the write didn't work
					// then try it all over again."
				} while (original != Interlocked.CompareExchange(ref this.collectionChangedHandler, updated, original));
			}
			remove
			{
				CollectionChangeEventHandler original, updated;

				// Same retry loop as add; removing a handler that is not subscribed leaves the
				// list unchanged.
				do
				{
					original = this.collectionChangedHandler;
					updated = (CollectionChangeEventHandler)System.Delegate.Remove(original, value);
					// Note that this says "if it has changed, then try to write the new value. If the write didn't work
					// then try it all over again."
				} while (original != Interlocked.CompareExchange(ref this.collectionChangedHandler, updated, original));
			}
		}

		/// <summary>
		/// This event is raised when the collection is about to be changed.
		/// </summary>
		[Description("This event is raised when the collection is about to be changed.")]
		public event CollectionChangeEventHandler CollectionChanging
		{
			add
			{
				CollectionChangeEventHandler original, updated;

				do
				{
					original = this.collectionChangingHandler;
					updated = (CollectionChangeEventHandler)System.Delegate.Combine(original, value);

					// Note that this says "if it has changed, then try to write the new value. If the write didn't work
					// then try it all over again."
				} while (original != Interlocked.CompareExchange(ref this.collectionChangingHandler, updated, original));
			}
			remove
			{
				CollectionChangeEventHandler original, updated;

				do
				{
					original = this.collectionChangingHandler;
					updated = (CollectionChangeEventHandler)System.Delegate.Remove(original, value);
					// Note that this says "if it has changed, then try to write the new value. If the write didn't work
					// then try it all over again."
				} while (original != Interlocked.CompareExchange(ref this.collectionChangingHandler, updated, original));
			}
		}

		/// <summary>
		/// Returns the index of the unique ID in the collection.
		/// </summary>
		[Description("Returns the index of the unique ID in the collection.")]
		public int IndexOf(Guid id)
		{
			return List.IndexOf(id);
		}

		/// <summary>
		/// Inserts a unique ID in the collection at a specified index.
		/// </summary>
		[Description("Inserts a unique ID in the collection at a specified index.")]
		public void Insert(int index, Guid id)
		{
			List.Insert(index, id);
		}

		/// <summary>
		/// Handles the onClear event
		/// </summary>
		protected override void OnClear()
		{
			// Clear reports one Refresh with no element instead of a Remove per id.
			RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
			base.OnClear ();
		}

		[Description("Handles the clear complete event.")]
		protected override void OnClearComplete() 
		{
			base.OnClearComplete ();
			RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Handles the insert event.
		/// </summary>
		protected override void OnInsert(int index, object item) 
		{
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, item);
			base.OnInsert (index, item);
		}		

		[Description("Handles the insert complete event.")]
		protected override void OnInsertComplete(int index, object item) 
		{
			base.OnInsertComplete (index, item);
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, item);
		}			

		/// <summary>
		/// Handles the remove event.
		/// </summary>
		protected override void OnRemove(int index, object item) 
		{
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove, item);
			base.OnRemove (index, item);
		}			

		[Description("Handles the remove complete event.")]
		protected override void OnRemoveComplete(int index, object item) 
		{
			base.OnRemoveComplete (index, item);
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, item);
		}

		/// <summary>
		/// Handles the set event.
		/// </summary>
		protected override void OnSet(int index, object oldItem, object newItem) 
		{
			// A replace is reported as a Remove of the old id then an Add of the new one before
			// the change.
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove, oldItem);
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, newItem);
			base.OnSet (index, oldItem, newItem);
		}		

		[Description("Handles the set complete event.")]
		protected override void OnSetComplete(int index, object oldItem, object newItem) 
		{
			base.OnSetComplete (index, oldItem, newItem);
			// After the change the order flips: Add of the new id is reported before Remove of the
			// old one.
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, newItem);
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, oldItem);
		}

		[Description("Raise the CollectionChanged event.")]
		private void RaiseCollectionChangedEvent(CollectionChangeAction action, object element)
		{
			// The field is read twice, so a handler removed on another thread between the check
			// and the call can still leave it null at the call.
			if (this.collectionChangedHandler != null)
				this.collectionChangedHandler(this, new CollectionChangeEventArgs(action, element));
		}

		[Description("Raises the CollectionChanging event.")]
		private void RaiseCollectionChangingEvent(CollectionChangeAction action, object element)
		{
			if (this.collectionChangingHandler != null)
				this.collectionChangingHandler(this, new CollectionChangeEventArgs(action, element));
		}		

		/// <summary>
		/// Removes a unique ID from the collection.
		/// </summary>
		[Description("Removes a unique ID from the collection.")]
		public void Remove(Guid id)
		{
			List.Remove(id);
		}

		#region Indexor
		/// <summary>
		/// The Guid at a specified index.
		/// </summary>
		[Description("The Guid at a specified index.")]
		public System.Guid this[int index]
		{
			// The unboxing cast throws if a non-Guid value was put in through the untyped list.
			get { return (System.Guid) List[index]; }
			set { List[index] = value; }
		}
		#endregion // Indexor
	}
	#endregion // SimpleGuidCollection class
}
