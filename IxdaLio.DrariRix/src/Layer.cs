using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;
using IxdaLio.ToolBox.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// This class provides the common functionality for all layer iliad objects.
	/// </summary>
	[
	PropertyGridFriendlyTypeName("Layer")
	]
	public class Layer : BaseObject, ITraversableHierarchicalObject
	{
		/// <summary>
        /// The ContextMenuFilter event.
		/// </summary>
		/// <exclude/>
        [Description("The ContextMenuFilter event.")]
        public static event ContextMenuFilterHandler ContextMenuFilter;

		private bool canGlue;
		private bool canSnap;
		private LayerElementCollection elements;
		private LayerFilter filter;
		private bool locked;
		private Page page;
		private bool pageBeingChanged;
		private RenderVisibility visibility;

		/// <summary>
		/// Creates a <see cref="Layer"/>.
		/// </summary>
		public Layer()
		{
			this.filter = new LayerFilter();
			this.visibility = new RenderVisibility(true);
			this.canSnap = true;
			this.canGlue = true;
			this.elements = new LayerElementCollection(this);

			// All three fields must be assigned before hooking, because each Hook helper silently
			// skips a null field.
			HookElementsEvents();
			HookRenderVisibilityEvents();
			HookFilterEvents();
		}

		/// <summary>
		/// Creates a <see cref="Layer"/>.
		/// </summary>
		/// <param name="page">The page that this layer should belong to</param> 
		public Layer(Page page)
		{
			this.filter = new LayerFilter();
			this.visibility = new RenderVisibility(true);
			this.canSnap = true;
			this.canGlue = true;
			// The page is assigned before elements exists, so the layer joins page.Layers while
			// Elements is still null.
			this.Page = page;
			this.elements = new LayerElementCollection(this);

			HookElementsEvents();
			HookRenderVisibilityEvents();
			HookFilterEvents();
        }

		/// <summary>
        /// Constructor.
		/// </summary>
		/// <exclude/>
        [Description("Constructor.")]
        protected Layer(StructuredDeserializationArchive archive) : base(archive)
		{
			// Only defaults are set here, and no events are hooked. DeserializeObjectInfo replaces
			// these fields and does the hooking.
			this.filter = new LayerFilter();
			this.visibility = new RenderVisibility(true);
			this.canSnap = true;
			this.canGlue = true;
		}

		internal void AddToPage(Page page)
		{
			if (this.page != page)
			{
				// While the Page setter drives the move, pageBeingChanged is true. The setter
				// raises its own Page and hierarchy events, so they are skipped here to avoid
				// raising them twice.
				if (!pageBeingChanged)
				{
					RaisePropertyChangingEvent("Page");
					RaiseHierarchyChangingEvent();
				}

				OnAddToPage(page);
			}
		}

		internal void AddToPageComplete(Page page)
		{
			if (this.page != page)
			{
				// On the Page setter path, page is left for the setter to assign. It is only
				// stored here when the page collection drives the change.
				if (!pageBeingChanged)
					this.page = page;

				OnAddToPageComplete(page);

				// The changed events come after OnAddToPageComplete, so listeners see the finished
				// state.
				if (!pageBeingChanged)
				{
					RaiseHierarchyChangedEvent();
					RaisePropertyChangedEvent("Page");
				}
			}
		}

		/// <summary>
		/// Copies the contents from this layer to the given layer.
		/// </summary>
		/// <param name="sourceLayer">The source layer</param>
		public virtual void CloneContentsToLayer(Layer sourceLayer)
		{
		}

		/// <summary>
		/// The filter and visibility are cloned so the copy never shares them with this layer.
		/// Locked, CanGlue and CanSnap go through their setters, so the copy raises change events.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			if (shallowCopy is Layer)
			{
				Layer layerCopy = (Layer)shallowCopy;

				if (this.filter != null)
					layerCopy.Filter = (LayerFilter)this.filter.Clone();

				if (this.visibility != null)
				{
					// RenderVisibility has no setter, so the swap is done by hand. The old
					// instance is unhooked first so it stops forwarding events into the copy.
					layerCopy.RaisePropertyChangingEvent("RenderVisibility");
					layerCopy.UnhookRenderVisibilityEvents();
					layerCopy.visibility = (RenderVisibility)this.visibility.Clone();
					layerCopy.HookRenderVisibilityEvents();
					layerCopy.RaisePropertyChangedEvent("RenderVisibility");
				}

				layerCopy.Locked = this.Locked;
				layerCopy.CanGlue = this.CanGlue;
				layerCopy.CanSnap = this.CanSnap;

				if (resetNontransferableData)
				{
					layerCopy.RaisePropertyChangingEvent("Elements");
					layerCopy.UnhookElementsEvents();
					if (layerCopy.elements != null)
						DisposableObjects.AddDisposableObject(layerCopy.Root, layerCopy.elements, false);
					layerCopy.elements = new LayerElementCollection(layerCopy);
					layerCopy.HookElementsEvents();
					layerCopy.RaisePropertyChangedEvent("Elements");
					layerCopy.Page = null;
				}
			}
		}

		/// <summary>
        /// Completes an object-specific context menu for a given context.
		/// </summary>
        [Description("Completes an object-specific context menu for a given context.")]
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, System.Windows.Forms.ContextMenu menu)
		{
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

			RaiseContextMenuFilter(this, activeObjects, context, interactiveLogicalLocation, menu);
		}

		protected internal static void CopyInternalData(Layer layerFrom, Layer layerTo)
		{
			if (layerFrom == null)
				throw new ArgumentNullException("layerFrom");

			if (layerTo == null)
				throw new ArgumentNullException("layerTo");

			// Passing false keeps layerTo's own elements and page. Only the filter, visibility and
			// flags are copied.
			layerFrom.CloneInternals(layerTo, false);
		}

		/// <summary>
        /// Deserializes the object info part for the layer.
		/// </summary>
		/// <exclude/>
        [Description("Deserializes the object info part for the layer.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// The read order must match SerializeObjectInfo exactly: page, elements, filter,
			// visibility, locked, canSnap, canGlue.
			archive.ReadVersion(1, 0, 0, 0);

			// The as casts yield null for a missing or mismatched object. The Hook helpers below
			// tolerate null fields.
			page = archive.ReadObject() as Page;

			elements = archive.ReadObject() as LayerElementCollection;

			filter = archive.ReadObject() as LayerFilter;
			visibility = archive.ReadObject() as RenderVisibility;

			locked = archive.ReadBoolean();
			canSnap = archive.ReadBoolean();
			canGlue = archive.ReadBoolean();

			HookElementsEvents();
			HookRenderVisibilityEvents();
			HookFilterEvents();
		}

		protected override void ExecuteDispose()
		{
			// Unhooking first means disposing elements below raises no Elements or
			// RenderVisibility events from this layer.
			UnhookElementsEvents();
			UnhookRenderVisibilityEvents();
			UnhookFilterEvents();

			if (page != null)
			{
				// The layer only removes itself from page.Layers when that page is not already
				// being disposed.
				if (!page.Disposing)
					page.Layers.Remove(this);
				page = null;
			}

			if (elements != null)
			{
				elements.Dispose();
				elements = null;
			}

			filter = null;
			visibility = null;

			base.ExecuteDispose();
		}

		public override BaseObject GetChild(int index, Type type)
		{
			throw new NotSupportedException("No children");
		}

		public override int GetChildCount(Type type)
		{
			throw new NotSupportedException("No children");
		}

		public virtual LayerClippingData GetClippingData()
		{
			return new LayerClippingData(this);
		}

		public override Type GetSupportedChildType(int index)
		{
			throw new NotSupportedException("No children");
		}

		/// <summary>
		/// This returns 0, so a loop bounded by this count never reaches the child methods above,
		/// which always throw.
		/// </summary>
		public override int GetSupportedChildTypeCount()
		{
			return 0;
		}

		protected void HookElementsEvents()
		{
			if (elements != null)
			{
				elements.CollectionChanging					+= new CollectionChangeEventHandler(OnElementsCollectionChanging);
				elements.CollectionChanged					+= new CollectionChangeEventHandler(OnElementsCollectionChanged);
			}
		}

		protected void HookFilterEvents()
		{
			if (filter != null)
			{
				filter.PropertyChanging						+= new PropertyChangedEventHandler(OnFilterPropertyChanging);
				filter.PropertyChanged						+= new PropertyChangedEventHandler(OnFilterPropertyChanged);
			}
		}

		protected void HookRenderVisibilityEvents()
		{
			if (visibility != null)
			{
				visibility.PropertyChanging					+= new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanging);
				visibility.PropertyChanged					+= new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanged);
				visibility.CollectionChanging				+= new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanging);
				visibility.CollectionChanged				+= new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanged);
			}
		}

		protected virtual void OnAddToPage(Page page)
		{
		}

		protected virtual void OnAddToPageComplete(Page page)
		{
		}

		protected virtual void OnElementsCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			RaisePropertyChangedEvent("Elements");
		}

		protected virtual void OnElementsCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("Elements");
		}

		protected virtual void OnFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChangedEvent("Filter");
		}

		protected virtual void OnFilterPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChangingEvent("Filter");
		}

		protected virtual void OnRemoveFromPage(Page page)
		{
			// While the page is deserializing, ActiveLayers and the element references are left
			// untouched.
			if (!page.Deserializing)
			{
				page.ActiveLayers.Remove(this);

				// Removing a layer from a page empties its element references.
				if (this.elements != null)
					this.elements.Clear();
			}
		}

		protected virtual void OnRemoveFromPageComplete(Page page)
		{
		}

		protected virtual void OnRenderVisibilityCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			// The changed side notifies elements before raising the layer's own event. This
			// mirrors the changing side, which raises first, so the element notifications nest
			// inside the layer's events.
			foreach (Element element in Elements)
				element.LayerVisibilityChanged(this);
			RaisePropertyChangedEvent("RenderVisibility");
		}

		protected virtual void OnRenderVisibilityCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("RenderVisibility");
			foreach (Element element in Elements)
				element.LayerVisibilityChanging(this);
		}

		protected virtual void OnRenderVisibilityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			foreach (Element element in Elements)
				element.LayerVisibilityChanged(this);
			RaisePropertyChangedEvent("RenderVisibility");
		}

		protected virtual void OnRenderVisibilityPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChangingEvent("RenderVisibility");
			foreach (Element element in Elements)
				element.LayerVisibilityChanging(this);
		}

		/// <summary>
        /// Raises the ContextMenuFilter event for all page context menus.
		/// </summary>
        [Description("Raises the ContextMenuFilter event for all page context menus.")]
        private static void RaiseContextMenuFilter(Layer menuOwner, IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, System.Windows.Forms.ContextMenu menu)
		{
			if (ContextMenuFilter != null)
				ContextMenuFilter(menuOwner, new ContextMenuFilterArgs(menuOwner.DiagramHostInstanceId, activeObjects, context, interactiveLogicalLocation, menu));
		}

		internal void RemoveFromPage(Page page)
		{
			if (!pageBeingChanged)
			{
				RaisePropertyChangingEvent("Page");
				RaiseHierarchyChangingEvent();
			}

			OnRemoveFromPage(page);

			if (!pageBeingChanged)
				this.page = null;
		}

		internal void RemoveFromPageComplete(Page page)
		{
			OnRemoveFromPageComplete(page);

			if (!pageBeingChanged)
			{
				RaiseHierarchyChangedEvent();
				RaisePropertyChangedEvent("Page");
			}
		}

		public override void Render( IRenderEngine engine )
		{
			lock( SyncObject )
			{
				engine.OnStartRendering( this );

				// Work on a copy so filtering for this pass never alters Elements.
				SimpleElementCollection t_drawList = new SimpleElementCollection(Elements);

				// Walking backwards keeps the remaining indices valid as items are removed.
				for (int i = t_drawList.Count - 1; i >= 0; i--)
				{
					Element t_element = t_drawList[i];
					// If this is a selection pass 2 render we only wish to draw elements in the draw list that need render selection attributes
					if( (engine.RenderSelectionAttributes && !t_element.NeedRenderSelectionAttributes( engine )) ||
						!t_element.IsVisible( engine ) )
						t_drawList.RemoveAt( i );

				}

				// Z-order is applied only after hidden and unneeded elements are dropped.
				t_drawList = PageFunctionality.SortElementsByZOrder( Page, t_drawList);

				ElementFunctionality.DrawElements( engine, t_drawList );

				engine.OnFinishRendering( this );
			}
		}

		/// <summary>
        /// Serializes the object info part for the layer.
		/// </summary>
		/// <exclude/>
        [Description("Serializes the object info part for the layer.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// The version and field order here must stay in step with DeserializeObjectInfo.
			archive.WriteVersion(1, 0, 0, 0);

			archive.WriteObject(page);

			archive.WriteObject(elements);

			archive.WriteObject(filter);
			archive.WriteObject(visibility);

			archive.Write(locked);
			archive.Write(canSnap);
			archive.Write(canGlue);
		}

		protected void UnhookElementsEvents()
		{
			if (elements != null)
			{
				elements.CollectionChanging					-= new CollectionChangeEventHandler(OnElementsCollectionChanging);
				elements.CollectionChanged					-= new CollectionChangeEventHandler(OnElementsCollectionChanged);
			}
		}

		protected void UnhookFilterEvents()
		{
			if (filter != null)
			{
				filter.PropertyChanging						-= new PropertyChangedEventHandler(OnFilterPropertyChanging);
				filter.PropertyChanged						-= new PropertyChangedEventHandler(OnFilterPropertyChanged);
			}
		}

		protected void UnhookRenderVisibilityEvents()
		{
			if (visibility != null)
			{
				visibility.PropertyChanging					-= new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanging);
				visibility.PropertyChanged					-= new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanged);
				visibility.CollectionChanging				-= new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanging);
				visibility.CollectionChanged				-= new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanged);
			}
		}

		/// <summary>
		/// Gets/Sets a value indicating whether the layer acts as an active layer. When a layer is marked as active then all new
		/// elements added to the page will be automatically referenced by that layer.
		/// </summary>
		[
		Recordable(false),
        Category("Behavior"),
        Description("Specifies whether the layer acts as an active layer. When a layer is marked as active then all new elements added to the page will be automatically referenced by that layer.")
		]
		public bool Active
		{
			get
			{
				// The layer is never active when it has no page or the page has no ActiveLayers.
				return Page != null && Page.ActiveLayers != null && Page.ActiveLayers.Contains(this);
			}
			set
			{
				if (Active != value)
				{
					// This only throws on an actual change. Setting false on a detached layer is a
					// no-op.
					if (Page == null)
						throw new Exception("Cannot set Active flag for a layer which is not assigned to a Page");
					if (value)
						Page.ActiveLayers.Add(this);
					else
						Page.ActiveLayers.Remove(this);
				}
			}
		}

		/// <summary>
		/// Gets/Sets a value indicating whether other elements can glue to the elements referenced by this layer. An element 
		/// on a non-glue layer can still glue to other elements on different layer, but other elements cannot glue to it.
		/// </summary>
		[
		Recordable(true),
        Category("Behavior"),
        Description("Specifies whether other elements can glue to the elements referenced by this layer. An element on a non-glue layer can still glue to other elements on different layer, but other elements cannot glue to it.")
		]
		public bool CanGlue
		{
			get
			{
				return canGlue;
			}
			set
			{
				if (canGlue != value)
				{
					RaisePropertyChangingEvent("CanGlue");
					canGlue = value;
					RaisePropertyChangedEvent("CanGlue");
				}
			}
		}

		/// <summary>
		/// Gets/Sets a value indicating whether the elements of the layer can snap to grid, ruler guides or
		/// other elements when they are moved interactively.
		/// </summary>
		[
		Recordable(true),
        Category("Behavior"),
        Description("Specifies whether the elements of the layer can snap to grid, ruler guides or other elements when they are moved interactively.")
		]
		public bool CanSnap
		{
			get
			{
				return canSnap;
			}
			set
			{
				if (canSnap != value)
				{
					RaisePropertyChangingEvent("CanSnap");
					canSnap = value;
					RaisePropertyChangedEvent("CanSnap");
				}
			}
		}

		/// <summary>
		/// Gets a list of diagram elements referenced by the layer.
		/// </summary>
		[
		Hookable(true),
        MergableProperty(false),
        Category("Data"),
        Description("Collection of diagram elements referenced by the layer.")
     ]
		public LayerElementCollection Elements
		{
			get
			{
				return elements;
			}
		}

		/// <summary>
		/// Gets/Sets the layer's presentation filter. This filter is applied to all elements belonging to the layer.
		/// </summary>
		[
		Recordable(true),
		InvalidateOnChanged(true),
		Hookable(true),
        Category("Appearance"),
        Description("Layer's presentation filter. This filter is applied to all elements belonging to the layer.")
     ]
		public LayerFilter Filter
		{
			get
			{
				return filter;
			}
			set
			{
				if (filter != value)
				{
					if (value == null)
						throw new ArgumentNullException("value");
					RaisePropertyChangingEvent("Filter");
					UnhookFilterEvents();
					filter = value;
					HookFilterEvents();
					RaisePropertyChangedEvent("Filter");
				}
			}
		}

		/// <summary>
		/// Gets the name of the subunit when part of a functional unit.
		/// </summary>
		[
		ReadOnly(true),
		Browsable(false),
        DefaultValue("Layer")
		]
		public override string FunctionalSubUnitName
		{
			get { return "Layer"; }
		}

		/// <summary>
		/// Gets/Sets a value indicating whether a layer is in a locked state. When a layer is locked existing diagram elements
		/// cannot be removed from the layer or new ones added to it.
		/// </summary>
		[
		Recordable(true),
        Category("Behavior"),
        Description("Specifies whether a layer is in a locked state. When a layer is locked existing diagram elements cannot be removed from the layer or new ones added to it.")
		]
		public bool Locked
		{
			get
			{
				return locked;
			}
			set
			{
				if (locked != value)
				{
					RaisePropertyChangingEvent("Locked");
					locked = value;
					RaisePropertyChangedEvent("Locked");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the page that the layer belongs to.
		/// </summary>
		[
		Hookable(false),
		Browsable(false),
		Recordable(false)
		]
		public Page Page
		{
			get
			{
				return page;
			}
			set
			{
				// The flag stops re-entry while Layers.Remove and Layers.Add call back into
				// AddToPage and RemoveFromPage. Those methods then skip their own events and page
				// assignment.
				if ((!pageBeingChanged) && (page != value))
				{
					pageBeingChanged = true;

					try
					{
						// Collection-changed delivery on the page's Layers is delayed around the Page
						// changing event. The finally ensures the delay is always ended, even if a
						// listener throws.
						if (page != null)
							page.Layers.DelayCollectionChangedEvent(true, false);
						try
						{
							RaisePropertyChangingEvent("Page");
						}
						finally
						{
							if (page != null)
								page.Layers.DelayCollectionChangedEvent(false, false);
						}
						RaiseHierarchyChangingEvent();
					}
					catch
					{
						pageBeingChanged = false;
						throw;
					}

					Page oldPage = page;
					bool oldLocked = Locked;
					try
					{
						// Locked is cleared for the move and restored in finally, whether the move
						// succeeds or fails. Each step raises Locked change events.
						Locked = false;
						if (page != null)
							page.Layers.Remove(this);
						page = value;
						// The Contains check prevents adding the layer twice when the collection
						// already holds it.
						if (page != null && !page.Layers.Contains(this))
							page.Layers.Add(this);
					}
					catch
					{
						// getting here means there is an error when either adding or removing the layer
						// page might be in an incosistent state (containing a reference to a layer which is
						// not the same with ours or this layer might not be part of the page collection). we
						// must bring it back to its initial state. however this time we won't check for errors anymore
						page = oldPage;
						if (page != null && !page.Layers.Contains(this))
							page.Layers.Add(this);
						// The layer is restored to its old page before rethrowing. The finally
						// below still raises the changed events.
						throw;
					}
					finally
					{
						Locked = oldLocked;

						RaiseHierarchyChangedEvent();

						if (page != null)
							page.Layers.DelayCollectionChangedEvent(true, false);
						try
						{
							RaisePropertyChangedEvent("Page");
						}
						finally
						{
							if (page != null)
								page.Layers.DelayCollectionChangedEvent(false, false);
						}

						// The flag is cleared last, so the whole changed sequence runs with
						// re-entry suppressed.
						pageBeingChanged = false;
					}
				}
			}
		}

		/// <summary>
		/// Gets the parent container for this Layer.
		/// </summary>
		[
		Recordable(false),
		Hookable(false),
		Browsable(false)
		]
		public override BaseObject Parent
		{
			get
			{
				// The parent is the page's Layers collection, not the page itself.
				return Page == null ? null : Page.Layers;
			}
		}

		/// <summary>
		/// Gets a <see cref="RenderVisibility"/> object that stores visibility settings for the layer when diagram is
		/// rendered on various devices (screen, printer etc).
		/// </summary>
		[
		InvalidateOnChanged(true),
		Hookable(true),
        Category("Appearance"),
        Description("Settings for layer's visibility on various rendering devices.")        
     ]
		public RenderVisibility RenderVisibility
		{
			get
			{
				return visibility;
			}
		}
	}
}
