using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.ToolBox.LibraryList
{
	/// <summary>
	/// Library List Item Collection class.
	/// </summary>
	[Description("Library List Item Collection class.")]
	public sealed class LibraryListItemCollection : CollectionBase
	{
		/// <summary>
		/// The library list control that owns this collection.
		/// </summary>
		[Description("The library list control that owns this collection.")]
		private LibraryListControl owner;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public LibraryListItemCollection(LibraryListControl owner)
		{
			// Every change hook calls into the owner, so it must not be null before the first item
			// is added, removed or cleared.
			this.owner = owner;
		}

		/// <summary>
		/// Adds a library list item.
		/// </summary>
		[Description("Adds a library list item.")]
		public int Add(LibraryListItem item)
		{
			return this.List.Add(item);
		}

		/// <summary>
		/// Checks for a library list item.
		/// </summary>
		[Description("Checks for a library list item.")]
		public bool Contains(LibraryListItem item)
		{
			return this.List.Contains(item);
		}

		/// <summary>
		/// Returns index of a library list item.
		/// </summary>
		[Description("Returns index of a library list item.")]
		public int IndexOf(LibraryListItem item)
		{
			return this.List.IndexOf(item);
		}

		/// <summary>
		/// Inserts a library list item.
		/// </summary>
		[Description("Inserts a library list item.")]
		public void Insert(int index, LibraryListItem item)
		{
			this.List.Insert(index, item);
		}

		/// <summary>
		/// Handles the Clear event.
		/// </summary>
		[Description("Handles the Clear event.")]
		protected override void OnClear()
		{
			// OnClear runs before the inner list is emptied, so each item can still be enumerated
			// and disconnected from the owner.
			foreach (LibraryListItem item in this.List)
			{
				this.owner.DisconnectItem(item);
			}

			base.OnClear();
		}

		/// <summary>
		/// Handles the ClearComplete event.
		/// </summary>
		[Description("Handles the ClearComplete event.")]
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Layout is recalculated only after the change is committed, so the owner lays out the
			// final contents; the other Complete hooks follow the same rule.
			this.owner.RecalcLayout();
		}

		/// <summary>
		/// Handles the Insert event.
		/// </summary>
		[Description("Handles the Insert event.")]
		protected override void OnInsert(int index, object item)
		{
			LibraryListItem listItem = item as LibraryListItem;
			if (listItem != null)
			{
				// Connecting happens before the item enters the list, so an exception from
				// ConnectItem aborts the insert. Objects that are not library list items are not
				// connected.
				this.owner.ConnectItem(listItem);
			}
			base.OnInsert(index, item);
		}

		/// <summary>
		/// Handles the InsertComplete event.
		/// </summary>
		[Description("Handles the InsertComplete event.")]
		protected override void OnInsertComplete(int index, object item)
		{
			base.OnInsertComplete(index, item);
			this.owner.RecalcLayout();
		}

		/// <summary>
		/// Handles the Remove event.
		/// </summary>
		[Description("Handles the Remove event.")]
		protected override void OnRemove(int index, object item)
		{
			LibraryListItem listItem = item as LibraryListItem;
			if (listItem != null)
			{
				// The item is disconnected while it is still in the list.
				this.owner.DisconnectItem(listItem);
			}
			base.OnRemove(index, item);
		}

		/// <summary>
		/// Handles the RemoveComplete event.
		/// </summary>
		[Description("Handles the RemoveComplete event.")]
		protected override void OnRemoveComplete(int index, object item)
		{
			base.OnRemoveComplete(index, item);
			this.owner.RecalcLayout();
		}

		/// <summary>
		/// Handles the Set event.
		/// </summary>
		[Description("Handles the Set event.")]
		protected override void OnSet(int index, object oldItem, object newItem)
		{
			// The old item is disconnected before the new one is connected, so assigning the same
			// item back disconnects and then reconnects it.
			LibraryListItem listItem = oldItem as LibraryListItem;
			if (listItem != null)
			{
				this.owner.DisconnectItem(listItem);
			}
			listItem = newItem as LibraryListItem;
			if (listItem != null)
			{
				this.owner.ConnectItem(listItem);
			}
			base.OnSet(index, oldItem, newItem);
		}

		/// <summary>
		/// Handles the SetComplete event.
		/// </summary>
		[Description("Handles the SetComplete event.")]
		protected override void OnSetComplete(int index, object oldItem, object newItem)
		{
			base.OnSetComplete(index, oldItem, newItem);
			this.owner.RecalcLayout();
		}

		/// <summary>
		/// Removes a library list item.
		/// </summary>
		[Description("Removes a library list item.")]
		public void Remove(LibraryListItem item)
		{
			this.List.Remove(item);
		}

		/// <summary>
		/// The LibraryListItem at the specified index.
		/// </summary>
		[Description("The LibraryListItem at the specified index.")]
		public LibraryListItem this[int index]
		{
			get
			{
				// An object of another type stored through the IList interface reads as null
				// rather than throwing.
				return this.List[index] as LibraryListItem;
			}
			set
			{
				this.List[index] = value;
			}
		}
	}
}
