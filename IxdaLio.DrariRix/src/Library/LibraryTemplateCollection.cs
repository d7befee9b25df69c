using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Library Template Collection class.
	/// </summary>
	[Description("Library Template Collection class.")]
	public sealed class LibraryTemplateCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// The CollectionChanged event.
		/// </summary>
		[Description("The CollectionChanged event.")]
		public event System.ComponentModel.CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// This event is raised when the collection is about to be changed.
		/// </summary>
		[Description("This event is raised when the collection is about to be changed.")]
		public event System.ComponentModel.CollectionChangeEventHandler CollectionChanging;

		/// <summary>
		/// Adds a template reference.
		/// </summary>
		[Description("Adds a template reference.")]
		public int Add(System.Guid templateId)
		{
			// Duplicate ids are not rejected; Contains and IndexOf find the first match.
			return List.Add(templateId);
		}

		/// <summary>
		/// Check for a template reference.
		/// </summary>
		[Description("Check for a template reference.")]
		public bool Contains(System.Guid templateId)
		{
			return List.Contains(templateId);
		}

		/// <summary>
		/// Returns the index of a template reference.
		/// </summary>
		[Description("Returns the index of a template reference.")]
		public int IndexOf(System.Guid templateId)
		{
			return List.IndexOf(templateId);	
		}

		/// <summary>
		/// Inserts a template reference.
		/// </summary>
		[Description("Inserts a template reference.")]
		public void Insert(int index, System.Guid templateId)
		{
			List.Insert(index, templateId);
		}

		/// <summary>
		/// Handles the clear event.
		/// </summary>
		protected override void OnClear()
		{
			// Clear raises Refresh with a null element, because no single item describes the
			// change.
			RaiseCollectionChangingEvent(System.ComponentModel.CollectionChangeAction.Refresh, null);
			base.OnClear();
		}

		/// <summary>
		/// Handles the clear complete event.
		/// </summary>
		[Description("Handles the clear complete event.")]
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Changed events fire only after the base completion, so listeners see the updated
			// list, and a throw from OnInsert and the rest leaves no Changed event.
			RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Handles the insert event.
		/// </summary>
		protected override void OnInsert(int index, object item)
		{
			RaiseCollectionChangingEvent(System.ComponentModel.CollectionChangeAction.Add, item);
			base.OnInsert(index, item);
		}

		/// <summary>
		/// Handles the insert complete event.
		/// </summary>
		[Description("Handles the insert complete event.")]
		protected override void OnInsertComplete(int index, object item)
		{
			base.OnInsertComplete (index, item);
			RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Add, item);
		}

		/// <summary>
		/// Handles the remove event.
		/// </summary>
		protected override void OnRemove(int index, object item)
		{
			RaiseCollectionChangingEvent(System.ComponentModel.CollectionChangeAction.Remove, item);
			base.OnRemove(index, item);
		}

		/// <summary>
		/// Handles the remove complete event.
		/// </summary>
		[Description("Handles the remove complete event.")]
		protected override void OnRemoveComplete(int index, object item)
		{
			base.OnRemoveComplete(index, item);
			RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Remove, item);
		}

		/// <summary>
		/// Handles the set event.
		/// </summary>
		protected override void OnSet(int index, object oldItem, object newItem)
		{
			// Changing passes the old item and Changed passes the new one, so listeners get both
			// sides of a replacement.
			RaiseCollectionChangingEvent(System.ComponentModel.CollectionChangeAction.Refresh, oldItem);
			base.OnSet (index, oldItem, newItem);
		}

		/// <summary>
		/// Handles the set complete event.
		/// </summary>
		[Description("Handles the set complete event.")]
		protected override void OnSetComplete(int index, object oldItem, object newItem)
		{
			base.OnSetComplete (index, oldItem, newItem);
			RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Refresh, newItem);
		}

		/// <summary>
		/// Raise the CollectionChanged event.
		/// </summary>
		[Description("Raise the CollectionChanged event.")]
		private void RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction action, object element)
		{
			if(CollectionChanged != null)
			{
				System.ComponentModel.CollectionChangeEventArgs e = new System.ComponentModel.CollectionChangeEventArgs(action, element);
				// The handler is checked again before it is invoked; a handler removed on another
				// thread between the two checks can still race.
				if(CollectionChanged != null)
				{
					CollectionChanged(this, e);
				}
			}
		}

		/// <summary>
		/// Raises the CollectionChanging event.
		/// </summary>
		[Description("Raises the CollectionChanging event.")]
		private void RaiseCollectionChangingEvent(System.ComponentModel.CollectionChangeAction action, object element)
		{
			if(CollectionChanging != null)
			{
				System.ComponentModel.CollectionChangeEventArgs e = new System.ComponentModel.CollectionChangeEventArgs(action, element);
				if(CollectionChanging != null)
				{
					CollectionChanging(this, e);
				}
			}
		}

		/// <summary>
		/// Removes a template reference.
		/// </summary>
		[Description("Removes a template reference.")]
		public void Remove(System.Guid templateId)
		{
			List.Remove(templateId);
		}
	
		/// <summary>
		/// The template reference at the specified index.
		/// </summary>
		[Description("The template reference at the specified index.")]
		public System.Guid this[int index]
		{ 
			get 
			{ 
				// The unboxing cast holds because every public entry point stores only Guid
				// values.
				return (System.Guid)List[index]; 
			}
			set 
			{ 
				List[index] = value; 
			}
		}
	}
}
