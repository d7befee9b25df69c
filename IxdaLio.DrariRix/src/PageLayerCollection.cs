/*
 * Holds the ordered layers of one page and keeps each layer informed of that page. Inserts,
 * removals and replacements call the layer's AddToPage and RemoveFromPage hooks, and their
 * Complete counterparts, whenever an owner is set. Serialization writes the owning page, then the
 * count, then each layer.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Defines a collection of layers associated with a page.
	/// </summary>
	[PropertyGridFriendlyTypeName("(Collection)")]
	[Serializable()]
	public sealed class PageLayerCollection : BaseObjectCollection
	{
		/// <summary>
		/// This is the owner. It is null for a collection built with the parameterless constructor,
		/// and then insert, remove and set skip the layer hooks.
		/// </summary>
		private Page page;

		public PageLayerCollection()
		{
		}

		public PageLayerCollection(Page page)
		{
			this.Name = ObjectNameGenerator.CreateUniqueObjectName(this, page);
			this.page = page;
		}

		[Description("Constructor.")]
		private PageLayerCollection(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		public int Add(Layer layer)
		{
			return List.Add(layer);
		}

		public bool Contains(Layer layer)
		{
			return List.Contains(layer);
		}

		public void CopyTo(Layer[] array, int index)
		{
			List.CopyTo(array, index);
		}

		[Description("Deserializes the object info part for the collection.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			// The version is read after the base part. The page, count and layers must follow in
			// the same order that SerializeObjectInfo writes them.
			archive.ReadVersion(1, 0, 0, 0);
			// The page is assigned before any layer is inserted. When it is non-null, OnInsert and
			// OnInsertComplete see an Owner and attach each re-read layer to it.
			page = archive.ReadObject() as Page;
			int count = archive.ReadInt32();
			Clear();
			for (int i = 0; i < count; i++)
			{
				List.Insert(this.Count, (archive.ReadObject() as Layer));
			}
		}

		protected override void ExecuteDispose()
		{
			if (this.InnerList != null)
			{
				// The layers are copied out and the list is cleared before any layer is disposed.
				// Disposal then works from a snapshot that later changes to the list cannot
				// affect.
				Layer[] tempListData = new Layer[this.Count];
				this.CopyTo(tempListData, 0);
				this.Clear();
				foreach (Layer layer in tempListData)
				{
					layer.Dispose();
				}
			}

			page = null;
			base.ExecuteDispose();
		}

		public override Type GetSupportedChildType(int index)
		{
			if (index != 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Only one child type is supported - Layer. 'index' must be 0");
			}
			return typeof(Layer);
		}

		public int IndexOf(Layer layer)
		{
			return List.IndexOf(layer);
		}

		public void Insert(int index, Layer layer)
		{
			List.Insert(index, layer);
		}

		public void Move(Layer layer, int newIndex)
		{
			base.Move(layer, newIndex);
		}

		public void MoveBack(Layer layer)
		{
			base.MoveBack(layer);
		}

		public void MoveForward(Layer layer)
		{
			base.MoveForward(layer);
		}

		public void MoveToBottom(Layer layer)
		{
			base.MoveToBottom(layer);
		}

		public void MoveToTop(Layer layer)
		{
			base.MoveToTop(layer);
		}

		protected override void OnInsert(int index, BaseObject item)
		{
			// Here the base hook runs before the layer is told about the page. In the Complete
			// hooks the layer is told first and the base runs after.
			base.OnInsert(index, item);
			if (this.Owner != null)
			{
				(item as Layer).AddToPage(this.Owner);
			}
		}

		protected override void OnInsertComplete(int index, BaseObject item)
		{
			if (this.Owner != null)
			{
				(item as Layer).AddToPageComplete(this.Owner);
			}
			base.OnInsertComplete(index, item);
		}

		protected override void OnRemove(int index, BaseObject item)
		{
			base.OnRemove(index, item);
			if (this.Owner != null)
			{
				(item as Layer).RemoveFromPage(this.Owner);
			}
		}

		protected override void OnRemoveComplete(int index, BaseObject item)
		{
			if (this.Owner != null)
			{
				(item as Layer).RemoveFromPageComplete(this.Owner);
			}
			base.OnRemoveComplete(index, item);
		}

		protected override void OnSet(int index, BaseObject oldItem, BaseObject newItem)
		{
			// A replacement detaches the old layer before it attaches the new one, and both use
			// the same owner.
			base.OnSet(index, oldItem, newItem);
			if (this.Owner != null)
			{
				(oldItem as Layer).RemoveFromPage(this.Owner);
				(newItem as Layer).AddToPage(this.Owner);
			}
		}

		protected override void OnSetComplete(int index, BaseObject oldItem, BaseObject newItem)
		{
			if (this.Owner != null)
			{
				(oldItem as Layer).RemoveFromPageComplete(this.Owner);
				(newItem as Layer).AddToPageComplete(this.Owner);
			}
			base.OnSetComplete(index, oldItem, newItem);
		}

		protected override void OnValidate(BaseObject obj)
		{
			base.OnValidate(obj);
			// A null item passes this check. Anything that is not a Layer is rejected before it
			// reaches the list.
			if ((obj != null) && !(obj is Layer))
			{
				throw new ArgumentException("Object added to the PageLayerCollection must be derived from Layer type", "obj");
			}
		}

		public void Remove(Layer layer)
		{
			// Removing a layer that is not in the collection does nothing, instead of letting the
			// list throw.
			if (this.Contains(layer))
			{
				List.Remove(layer);
			}
		}

		public override void Render(IRenderEngine engine)
		{
			lock (this.SyncObject)
			{
				engine.OnStartRendering(this);
				// The loop runs from the highest index down. With three layers the order is 2, 1,
				// 0, so the layer at index 0 is rendered last.
				for (int i = (this.Count - 1); i >= 0; i--)
				{
					Layer layer = this[i];
					// Visibility is looked up by the engine's device name, so a layer can render
					// on one engine and be skipped on another.
					if (layer.RenderVisibility[engine.DeviceName])
					{
						layer.Render(engine);
					}
				}
				engine.OnFinishRendering(this);
			}
		}

		[Description("Serializes the object info part for the collection.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(1, 0, 0, 0);
			archive.WriteObject(page);
			archive.Write(this.Count);
			foreach (Layer layer in this)
			{
				archive.WriteObject(layer);
			}
		}

		public override void VisitChildObjects(BaseVisitor visitor)
		{
			for (int i = 0; i < this.Count; i++)
			{
				Layer item = this[i];
				visitor.VisitGraph(item);
			}
		}

		#region Properties

		[DefaultValue("Layers")]
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				return "Layers";
			}
		}

		public Layer this[int index]
		{
			get
			{
				return (this.List[index] as Layer);
			}
			set
			{
				this.List[index] = value;
			}
		}

		public Layer this[string name]
		{
			get
			{
				return (base[name] as Layer);
			}
		}

		[Recordable(false)]
		[Hookable(false)]
		[Browsable(false)]
		public Page Owner
		{
			get
			{
				return page;
			}
			set
			{
				// Assigning the current page again does nothing and raises no events.
				if (page != value)
				{
					RaisePropertyChangingEvent("Owner");
					RaiseHierarchyChangingEvent();

					// If this collection's name would clash among the new page's children, a new
					// unique name is generated for it.
					if (!value.IsUniqueChildObjectName(this, this.Name))
					{
						this.Name = ObjectNameGenerator.CreateUniqueObjectName(this, value);
					}
					page = value;
					// Each layer's Page property is set directly, without the AddToPage hooks that
					// insertion uses.
					foreach (Layer layer in this)
					{
						layer.Page = page;
					}

					RaiseHierarchyChangedEvent();
					RaisePropertyChangedEvent("Owner");
				}
			}
		}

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
