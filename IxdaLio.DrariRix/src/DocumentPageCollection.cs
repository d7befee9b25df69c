using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using System.Diagnostics.CodeAnalysis;
using IxdaLio.DrariRix.Design;
using System.Collections;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// A collection of <see cref="IxdaLio.DrariRix.Page"/> objects.
	/// </summary>
	[PropertyGridFriendlyTypeName("(Collection)")]
	public sealed class DocumentPageCollection : BaseObjectCollection, ITraversableHierarchicalObject, System.Collections.IList
	{
		#region Private Fields
		/// <summary>
		/// Backing field for Owner; it is null for a collection built with the parameterless
		/// constructor and is cleared on dispose.
		/// </summary>
		private Document document;
		#endregion

		#region Public Constructors
		public DocumentPageCollection()
		{
		}

		public DocumentPageCollection(Document document)
		{
			// The name is made unique within the given document before the collection is attached
			// to it.
			this.Name = ObjectNameGenerator.CreateUniqueObjectName(this, document);
			this.document = document;
		}
		#endregion

		#region Private Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		[SuppressMessage("Microsoft.Performance", "CA1811", Justification = "This is required by the framework.")]
		private DocumentPageCollection(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Deserializes the object info part for the collection.
		/// </summary>
		/// <param name="archive">The archive the object is to be deserialized from.</param>
		[Description("Deserializes the object info part for the collection.")]
		[SuppressMessage("Microsoft.Design", "CA1062", Justification = "The archive is checked in calling method, no need to check it here.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// Reads must mirror SerializeObjectInfo: version, owning document, page count, then
			// each page in order.
			archive.ReadVersion(1, 0, 0, 0);
			document = archive.ReadObject() as Document;
			int count = archive.ReadInt32();
 
			// Add pages to the list
			Clear();
			// Pages are appended at the current end, so the order they were written in is kept.
			for (int index = 0; index < count; index++)
				List.Insert(Count, archive.ReadObject() as Page);
		}

		/// <summary>
		/// Implements IDisposable interface implementation - releases all the used objects.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1065", Justification="It is preferable, that this exception is thrown while disposing.")]
		protected override void ExecuteDispose()
		{
			// Delete all the pages
			if (InnerList != null)
			{
				// The pages are copied out and the list is cleared before they are disposed, so
				// each page is removed through the remove handlers while it is still alive.
				Page[] pages = new Page[Count];
				CopyTo(pages, 0);
				Clear();
				
				foreach (Page page in pages)
					page.Dispose();
			}

			document = null;
			base.ExecuteDispose();
		}

		/// <summary>
		/// Allows for the inheriting classes to return the type of child object(s) supported by this object.
		/// </summary>
		/// <param name="index">The index of the expected child object type.</param>
		/// <returns>
		/// Type of object that is supported as a child object of the current instance.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1062", Justification="This parameter is checked externally - in BaseObjectCollection for example.")]
		public override Type GetSupportedChildType(int index)
		{
			// Only index 0 is valid; any other value throws.
			if (index != 0)
				throw new ArgumentOutOfRangeException("index", index, "Only one child type is supported - Page. 'index' must be 0");
			return typeof(Page);
		}

		/// <summary>
		/// Raises an OnClear event inside the collection.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();

			// On clearing the collection - make sure the active page is removed from owner document
			if (document != null && document.ActivePage != null && Contains(document.ActivePage))
				document.ActivePage = null;
		}

		/// <summary>
		/// Raises the OnInsert event inside the collection.
		/// </summary>
		/// <param name="item">The item inserted into the collection.</param>
		protected override void OnInsert(int index, BaseObject item)
		{
			// The base handler runs first, then the page is attached to the owning document; with
			// no owner, the page is only stored.
			base.OnInsert(index, item);
			if (this.Owner != null)
				(item as Page).AddToDocument(this.Owner);
		}

		/// <summary>
		/// Raises the OnInsert event inside the collection.
		/// </summary>
		/// <param name="item">The item inserted into the collection.</param>
		protected override void OnInsertComplete(int index, BaseObject item)
		{
			// The page finishes joining the document before the base completion runs, which is the
			// reverse of the order in OnInsert.
			if (this.Owner != null)
				(item as Page).AddToDocumentComplete(this.Owner);
			base.OnInsertComplete(index, item);
		}

		/// <summary>
		/// Raises the OnRemove event inside the collection.
		/// </summary>
		/// <param name="item">The item removed from the collection.</param>
		protected override void OnRemove(int index, BaseObject item)
		{
			base.OnRemove(index, item);
			if (this.Owner != null)
				(item as Page).RemoveFromDocument(this.Owner);
		}

		/// <summary>
		/// Raises the OnRemove event inside the collection.
		/// </summary>
		/// <param name="item">The item removed from the collection.</param>
		protected override void OnRemoveComplete(int index, BaseObject item)
		{
			// The active page is read after removal is complete, so the page count already
			// excludes the removed page.
			Page page = item as Page;
			if (this.Owner != null)
				page.RemoveFromDocumentComplete(this.Owner);
			base.OnRemoveComplete(index, item);

			if (this.Owner != null)
			{
				// If the page being removed was active - new active page is the next one in line
				Page activePage = this.Owner.ActivePage;
				if (page == activePage)
				{
					int newIndex = index;
					// Example: with three pages, removing the active page at index 2 leaves
					// PageCount 2, so index 1 becomes active; removing it at index 0 makes the
					// page now at index 0 active.
					if (index == this.Owner.PageCount)
						newIndex--;
					this.Owner.ActivePageIndex = newIndex;
				}
			}
		}

		/// <summary>
		/// Raises the OnSet event inside the collection.
		/// </summary>
		/// <param name="index">First parameter of the OnSet event.</param>
		/// <param name="oldItem">Second parameter of the OnSet event - the item being replaced.</param>
		/// <param name="newItem">Third parameter of the OnSet event.</param>
		protected override void OnSet(int index, BaseObject oldItem, BaseObject newItem)
		{
			// The outgoing page is detached before the incoming one is attached.
			base.OnSet(index, oldItem, newItem);
			if (this.Owner != null)
			{
				(oldItem as Page).RemoveFromDocument(this.Owner);
				(newItem as Page).AddToDocument(this.Owner);
			}
		}

		/// <summary>
		/// Raises the OnSetComplete event inside the collection.
		/// </summary>
		/// <param name="index">First parameter of the OnSet event.</param>
		/// <param name="oldItem">Second parameter of the OnSet event - the item being replaced.</param>
		/// <param name="newItem">Third parameter of the OnSet event.</param>
		protected override void OnSetComplete(int index, BaseObject oldItem, BaseObject newItem)
		{
			if (this.Owner != null)
			{
				(oldItem as Page).RemoveFromDocumentComplete(this.Owner);
				(newItem as Page).AddToDocumentComplete(this.Owner);
			}
			base.OnSetComplete(index, oldItem, newItem);
		}

		/// <summary>
		/// Called when manipulating objects inside the collection - makes sure only <see cref="IxdaLio.DrariRix.Page"/>
		/// object can be inserted inside the collection.
		/// </summary>
		protected override void OnValidate(BaseObject obj)
		{
			base.OnValidate(obj);
			// A null object passes this check; any other object must be a Page.
			if (obj != null && !(obj is Page))
				throw new ArgumentException("Object added to the DocumentPageCollection must be derived from Page type", "obj");
		}

		/// <summary>
		/// Renders the current object.
		/// </summary>
		/// <param name="engine">Render engine responsible for the rendering.</param>
		public override void Render(IRenderEngine engine)
		{
			// Only the active page is drawn; with no owner or no active page, only the start and
			// finish calls reach the engine.
			lock (SyncObject)
			{
				engine.OnStartRendering(this);

				// Only render the current page
				if (this.Owner != null && this.Owner.ActivePage != null)
					this.Owner.ActivePage.Render(engine);

				engine.OnFinishRendering(this);
			}
		}

		/// <summary>
		/// Serializes the object info part for the collection.
		/// </summary>
		/// <param name="archive">The archive the object is to be serialized to.</param>
		[Description("Serializes the object info part for the collection.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// The write order here is the read order in DeserializeObjectInfo, and the version
			// number must match there.
			archive.WriteVersion(1, 0, 0, 0);
			archive.WriteObject(document);
			archive.Write(Count);
			foreach (Page page in this)
				archive.WriteObject(page);
		}

		/// <summary>
		/// Visits the child objects of this object.
		/// </summary>
		/// <param name="visitor">The visitor visiting this object.</param>
		public override void VisitChildObjects(BaseVisitor visitor)
		{
			for (int index = 0; index < Count; index++)
			{
				Page page = this[index];
				visitor.VisitGraph(page);
			}
		}
		#endregion

		#region Public Members
		/// <summary>
		/// Adds a <see cref="IxdaLio.DrariRix.Page"/> object to the collection.
		/// </summary>
		/// <param name="page">The <see cref="IxdaLio.DrariRix.Page"/> object to be added to the collection.</param>
		public int Add(Page page)
		{
			return List.Add(page);
		}

		/// <summary>
		/// Returns true if the collection contains the given <see cref="IxdaLio.DrariRix.Page"/> object,
		/// false otherwise.
		/// </summary>
		/// <param name="page">The <see cref="IxdaLio.DrariRix.Page"/> object to check if it's in the collection.</param>
		public bool Contains(Page page)
		{
			return List.Contains(page);
		}

		/// <summary>
		/// Copies the whole collection to an array.
		/// </summary>
		/// <param name="array">The array to copy the data to.</param>
		/// <param name="index">The index in the array to which the data should be copied to.</param>
		public void CopyTo(Page[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns an index of the <see cref="IxdaLio.DrariRix.Page"/> object.
		/// </summary>
		/// <param name="page">The <see cref="IxdaLio.DrariRix.Page"/> object to search for.</param>
		public int IndexOf(Page page)
		{
			return List.IndexOf(page);
		}

		/// <summary>
		/// Inserts a <see cref="IxdaLio.DrariRix.Page"/> object at a given index in the colleciton.
		/// </summary>
		/// <param name="index">The index in the collection to add the <see cref="IxdaLio.DrariRix.Page"/> object at.</param>
		/// <param name="page">The <see cref="IxdaLio.DrariRix.Page"/> object to be inserted into the collection.</param>
		public void Insert(int index, Page page)
		{
			List.Insert(index, page);
		}

		/// <summary>
		/// Moves a given page to the given index.
		/// </summary>
		/// <param name="page">The page to move in the collection.</param>
		/// <param name="newIndex">The new index of the page.</param>
		public void Move(Page page, int newIndex)
		{
			base.Move(page, newIndex);
		}

		/// <summary>
		/// Moves the given page back by one.
		/// </summary>
		/// <param name="page">The page to move back in the collection.</param>
		public void MoveBack(Page page)
		{
			base.MoveBack(page);
		}

		/// <summary>
		/// Moves the given page forward by one.
		/// </summary>
		/// <param name="page">The page to move forward in the collection.</param>
		public void MoveForward(Page page)
		{
			base.MoveForward(page);
		}

		/// <summary>
		/// Moves the given page to the bottom of the collection.
		/// </summary>
		/// <param name="page">The page to move.</param>
		public void MoveToBottom(Page page)
		{
			base.MoveToBottom(page);
		}

		/// <summary>
		/// Moves the given page to the top of the collection.
		/// </summary>
		/// <param name="page">The page to move.</param>
		public void MoveToTop(Page page)
		{
			base.MoveToTop(page);
		}

		/// <summary>
		/// Removes a <see cref="IxdaLio.DrariRix.Page"/> object from the collection.
		/// </summary>
		/// <param name="page">The <see cref="IxdaLio.DrariRix.Page"/> object to be removed from the collection.</param>
		public void Remove(Page page)
		{
			if (Contains(page))
				List.Remove(page);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// A friendly name of the object's type that can be used for example in the user interface or in
		/// description of the object.
		/// </summary>
		[Browsable(false)]
		[DefaultValue("Pages")]
		public override string FriendlyTypeName
		{
			get
			{
				return "Pages";
			}
		}

		/// <summary>
		/// Gets a <see cref="IxdaLio.DrariRix.Page"/> object located at a given index in the collection.
		/// </summary>
		public Page this[int index]
		{
			get
			{
				return List[index] as Page;
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Gets a <see cref="IxdaLio.DrariRix.Page"/> object from the collection with a given name.
		/// </summary>
		public Page this[string name]
		{
			get
			{
				return base[name] as Page;
			}
		}

		/// <summary>
		/// The <see cref="IxdaLio.DrariRix.Document"/> owning this page collection.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		[Recordable(false)]
		public Document Owner
		{
			get
			{
				return document;
			}
			set
			{
				// Assigning the same document does nothing and raises no events.
				if (document != value)
				{
					RaisePropertyChangingEvent("Owner");
					RaiseHierarchyChangingEvent();
					// The name is regenerated only when it clashes within the new document. A null
					// value fails here, because the check is called on it.
					if (!value.IsUniqueChildObjectName(this, Name))
						Name = ObjectNameGenerator.CreateUniqueObjectName(this, value);

					document = value;
					// Every page is pointed at the new document so pages and collection agree on
					// the owner.
					foreach (Page page in this)
						page.Document = document;

					RaiseHierarchyChangedEvent();
					RaisePropertyChangedEvent("Owner");
				}
			}
		}

		/// <summary>
		/// The parent of the object or null if the object does not have a parent.
		/// </summary>
		/// <remarks>
		/// The <see cref="IxdaLio.DrariRix.Document"/> is the root object of the whole hierarchy.
		/// </remarks>
		[Hookable(false)]
		[Browsable(false)]
		public override BaseObject Parent
		{
			get
			{
				return this.Owner;
			}
		}
		#endregion
	}
}
