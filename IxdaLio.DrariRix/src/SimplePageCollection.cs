namespace IxdaLio.DrariRix
{
	using System;
	using System.ComponentModel;
	using System.Collections;

	using IxdaLio.Serialization;

	/// <summary>
	/// The SimplePageCollection class is a strongly-typed collection of Page
	/// objects. It is a light-weight implementation of Page collection, where Page objects can
	/// not contain any child Page objects.
	/// </summary>
	public sealed class SimplePageCollection : CollectionBase, ICloneable, IInlineSerialization
	{
		/// <summary>
		/// The deserializing flag for deserialization.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;

		#region Constructors

		public SimplePageCollection()
		{
			
		}
		
		public SimplePageCollection(Page page)
		{
			this.Add(page);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private SimplePageCollection(StructuredDeserializationArchive archive)
		{
		}
		
		public SimplePageCollection(ICollection pages)
		{
			if (pages == null)
			{
				throw new ArgumentNullException("pages");
			}
			
			foreach (Page page in pages)
			{
				this.Add(page);
			}
		}
		
		#endregion

		#region Properties
		
		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get
			{
				return(this.deserializing);
			}
			set
			{
				this.deserializing = value;
			}
		}
		
		/// <summary>
		/// The page at the specified index.
		/// </summary>
		[Description("The page at the specified index.")]
		public Page this[int index]
		{
			get
			{
				return (this.List[index] as Page);
			}
			set
			{
				Page oldPage = this[index];
				
				// Setting at index Count is announced as an Add; any other index whose page
				// actually changes is announced as a Refresh, so assigning the same page raises no
				// events.
				if (index == this.Count)
					this.RaiseCollectionChangingEvent(CollectionChangeAction.Add, value);
				else 
					if (oldPage != value) this.RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, value);
				
				this.List[index] = value;
				
				// Checked with the same condition as the Changing event above, so both events
				// report the same action.
				if (index == this.Count)
					this.RaiseCollectionChangedEvent(CollectionChangeAction.Add, value);
				else 
					if (oldPage != value) this.RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, value);
			}
		}
		
		#endregion


		/// <summary>
		/// Adds the specified page to the end of a collection. 
		/// </summary>
		public int Add(Page page)
		{
			// Changing fires before the page is stored and Changed after, so listeners see the old
			// state first; Add never checks for duplicates or null.
			this.RaiseCollectionChangingEvent(CollectionChangeAction.Add, page);			
			int result = this.List.Add(page);
			this.RaiseCollectionChangedEvent(CollectionChangeAction.Add, page);

			return(result);
		}
		
		/// <summary>
		/// Removes all the pages from the collection.
		/// </summary>
		public new void Clear()
		{
			// Clearing an empty collection raises no events; otherwise one Refresh with a null
			// page stands for all removed pages.
			if (this.Count != 0)
			{
				this.RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
				base.Clear();
				this.RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
			}
		}

		/// <summary>
		/// Clones the object and returns the cloned SimplePageCollection object.
		/// </summary>
		public object Clone()
		{
			// The clone is shallow: it holds the same Page objects, and its handlers start empty
			// because a new collection is created.
			SimplePageCollection clone = new SimplePageCollection();
			foreach (Page page in this)
			{
				clone.Add(page);
			}
			
			return clone;
		}

		/// <summary>
		/// Determines whether this collection contains a specific page.
		/// </summary>
		public bool Contains(Page page)
		{
			return this.List.Contains(page);
		}

		/// <summary>
		/// Copies all the elements of the current collection collection to a
		/// System.Array, starting at a particular Array index. 
		/// </summary>
		public void CopyTo(Page[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// Elements go straight into InnerList so that no Changing or Changed events fire while
			// loading, whatever the Deserializing flag holds.
			try
			{
				// Read the object version.
				archive.ReadVersion(1, 0, 0, 0);

				// Read the number of elements in the collection.
				int size = archive.ReadInt32();

				// Read the elements.
				this.InnerList.Clear();
				// A stored count of zero or less leaves the collection empty; each read object is
				// stored without checking that it is a Page.
				for (int i = 0; i < size; i++)
				{
					this.InnerList.Add(archive.ReadObject());
				}
			}
			finally
			{
				// Nothing to do.
			}
		}
		
		/// <summary>
		/// Searches for the specified page and returns the zero-based index of 
		/// the first occurrence within the collection.
		/// </summary>
		public int IndexOf(Page page)
		{
			return(this.List.IndexOf(page));
		}

		/// <summary>
		/// Inserts a page into the collection at the specified index.
		/// </summary>
		public void Insert(int index, Page page)
		{
			// Insert raises Add, the same as appending, so listeners cannot tell the two apart by
			// action.
			this.RaiseCollectionChangingEvent(CollectionChangeAction.Add, page);			
			this.List.Insert(index, page);
			this.RaiseCollectionChangedEvent(CollectionChangeAction.Add, page);
		}
		
		/// <summary>
		/// While Deserializing is true, both the Changing and Changed events are suppressed for
		/// every operation.
		/// </summary>
		private void RaiseCollectionChangedEvent(CollectionChangeAction action, Page element)
		{
			// If we are deserializing, do nothing.
			if (this.Deserializing) return;
			
			if (this.CollectionChanged != null)
			{
				CollectionChangeEventArgs e = new CollectionChangeEventArgs(action, element);
				this.CollectionChanged(this, e);
			}
		}

		private void RaiseCollectionChangingEvent(CollectionChangeAction action, Page element)
		{
			// If we are deserializing, do nothing.
			if (this.Deserializing) return;
			
			if (this.CollectionChanging != null)
			{
				CollectionChangeEventArgs e = new CollectionChangeEventArgs(action, element);
				this.CollectionChanging(this, e);
			}
		}
		
		/// <summary>
		/// Removes the first occurrence of a specific  object from 
		/// the collection.
		/// </summary>
		public void Remove(Page page)
		{
			// Removing a page that is absent is silent; only the first occurrence is removed when
			// a page appears twice.
			if (this.Contains(page))
			{
				this.RaiseCollectionChangingEvent(CollectionChangeAction.Remove, page);			
				this.List.Remove(page);
				this.RaiseCollectionChangedEvent(CollectionChangeAction.Remove, page);
			}
		}

		/// <summary>
		/// Removes the System.Object at the specified index.
		/// </summary>
		public new void RemoveAt(int index)
		{
			// The page is read before removal so the events can carry it; an index out of range
			// throws here before any event fires.
			Page page = this[index];
			
			this.RaiseCollectionChangingEvent(CollectionChangeAction.Remove, page);			
			base.RemoveAt(index);
			this.RaiseCollectionChangedEvent(CollectionChangeAction.Remove, page);
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			try
			{
				// Save the object version.
				archive.WriteVersion(1, 0, 0, 0);

				// Save the number of elements in the collection.
				archive.Write(this.Count);

				// Save the elements.
				foreach (Page element in this.InnerList)
				{
					archive.WriteObject(element);
				}
			}
			finally
			{
				// Nothing to do.
			}
		}

		/// <summary>
		/// Occurs After the collection has changed. 
		/// </summary>
		public event CollectionChangeEventHandler CollectionChanged;
		
		/// <summary>
		/// Occurs Before the collection changes. 
		/// </summary>
		public event CollectionChangeEventHandler CollectionChanging;
	}
}
