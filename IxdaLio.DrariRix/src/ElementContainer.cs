using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Base class for elements that contain and manage other elements.
	/// </summary>
	public abstract class ElementContainer : Element, IElementContainer, ITraversableHierarchicalObject
    {
        private bool												allowEmptyContainer;

		// No Copy
        private int													applyingTransforms;

        // Copy
        private Rectangle2D											boundingRect;

		// No Copy
        private Element												dropTargetElement;

		// Copy with special handling
        private ContainerElementCollection							elements;

        // No Copy
        private bool												geometryIncludesContainedElements;

        // No Copy
        private HitTestingGrid										hitTestingGrid;

        // Copy
        private LayoutDirection										layoutDirection;

        // Copy
        private ILayoutEngine										layoutEngine;

        // Copy
        private bool												locked;

        // No Copy
        private bool												needNormalizeAfterBulkUpdate;

        // No Copy
        private bool												normalizingBoundingRectangle;

        // Copy
        private IRoutingEngine										routingEngine;

        // Copy with special handling
        private Hashtable											savedLocationsForScaling;

        // Copy with special handling
        private Hashtable											savedSizesForScaling;

        // Copy
        private Spacing												spacing;

        // No Copy
        private int													updateCount;

        // Copy
        private bool												useContainerLayoutDirection;

        // Copy
        private bool												useContainerSpacing;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        protected ElementContainer()                                                                                {
            boundingRect                            = Rectangle2D.Empty;
            layoutDirection                         = LayoutDirection.TopToBottom;
            useContainerLayoutDirection             = true;
            useContainerSpacing                     = true;
            geometryIncludesContainedElements       = true;

            elements										= new ContainerElementCollection(this);
            spacing                                 = new Spacing(this);
            // The default routing engine is registered by name so that RoutingStyle can create it
            // again later.
            routingEngine                           = BuildRoutingEngine();
            if( routingEngine != null )                 {
                RoutingEngines.Register(routingEngine.Name, routingEngine.GetType());
            }

            HookLayoutEngineEvents();
            HookRoutingEngineEvents();
            HookSpacingEvents();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="boundingRect">Initial rendering boundaries for the element.</param>
        protected ElementContainer(Rectangle2D boundingRect)                                                        {
            // The defaults are set first and the supplied rectangle is assigned afterwards.
            this.boundingRect                       = Rectangle2D.Empty;
            layoutDirection                         = LayoutDirection.TopToBottom;
            useContainerLayoutDirection             = true;
            useContainerSpacing                     = true;
            geometryIncludesContainedElements       = true;

            this.boundingRect									= boundingRect;
            elements											= new ContainerElementCollection(this);
            spacing                                 = new Spacing(this);
            routingEngine                           = BuildRoutingEngine();
            if( routingEngine != null )                 {
                RoutingEngines.Register(routingEngine.Name, routingEngine.GetType());
            }

            HookLayoutEngineEvents();
            HookRoutingEngineEvents();
            HookSpacingEvents();
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">Archive that contains serialized object data.</param>
		[Description("Constructor.")]
		protected ElementContainer(StructuredDeserializationArchive archive) :
        base(archive)                                                                                               {
            // The archive constructor only sets defaults; collections, engines and spacing come
            // from DeserializeObjectInfo, which also attaches the handlers.
            boundingRect                            = Rectangle2D.Empty;
            layoutDirection                         = LayoutDirection.TopToBottom;
            useContainerLayoutDirection             = true;
            useContainerSpacing                     = true;
            geometryIncludesContainedElements       = true;
		}

        #endregion

        #region Operation methods

        /// <summary>
        /// Increases the update count by 1.
        /// </summary>
        public void BeginUpdate()                                                                               {
            BeginUpdate(true, true, true);
        }

        /// <summary>
        /// Increased the update count by 1. This is especially useful when many changes to the container
        /// properties are about to be made. When the update count is greater than 0 then the container
        /// will try to perform less work to posted changes and increased performance for batch changes
        /// Using Begin/EndUpdate with a try/finally statement is the recommended way to use this
        /// functionality.
        /// container.BeginUpdate();
        /// try { ...operations... }
        /// finally { container.EndUpdate(true); }
        /// </summary>
        public virtual void BeginUpdate(bool pauseRoutingEngine, bool pauseLayoutEngine,
            bool delayContentsUpdateEvents)                                                                     {
            // Only the outermost BeginUpdate raises the render-area-changing events and the
            // BulkUpdate property events; nested calls only increase the counter and pause the
            // engines again.
            bool						firstUpdate = (updateCount == 0);
            if( firstUpdate )                                                                                       {
                if( !delayContentsUpdateEvents )                                                                    {
                    Invalidate();
                }

                // The walk up the container chain stops at the first ancestor that is
                // deserializing or already in bulk update, since that ancestor will raise its own
                // events when its update ends.
                for( ElementContainer container = this; container != null && !container.Deserializing &&
                    !container.BulkUpdate; container = container.Container as ElementContainer )                {
                    container.RaiseRenderAreaChangingEvent();
                }

                // The BulkUpdate changing event is raised before the counter is increased and the
                // changed event after it, so listeners observe BulkUpdate flip from false to true
                // between the two events.
                RaisePropertyChangingEvent("BulkUpdate");
            }
            ++updateCount;

            if( firstUpdate )                                                                                       {
                RaisePropertyChangedEvent("BulkUpdate");
            }

		    // Every BeginUpdate also nests an update on the page, with no pausing and no delayed
		    // events; EndUpdate must balance it.
		    if( Page != null ) Page.BeginUpdate(false, false, false);

            // When contents events are delayed, collection change notifications for Elements are
            // held back until EndUpdate releases them.
            if( delayContentsUpdateEvents )                                                                         {
                Elements.DelayCollectionChangedEvent(true, true);
            }

            if( pauseRoutingEngine && RoutingEngine != null )                                                       {
                RoutingEngine.Pause();
            }

            if( pauseLayoutEngine && LayoutEngine != null )                                                         {
                LayoutEngine.Pause();
            }
        }

        /// <summary>
        /// Builds a new layout engine.
        /// </summary>
        protected virtual ILayoutEngine BuildLayoutEngine()                                                     {
            return null;
        }

        /// <summary>
        /// Builds a new routing engine.
        /// </summary>
        protected virtual IRoutingEngine BuildRoutingEngine()                                                   {
            return new MinimalBendingRoutingEngine(this);
        }

        /// <summary>
        /// Calculates the outline area for this element in the container coordinate system in the
        /// specified unit type.
        /// </summary>
        protected override GraphicsPath CalculateOutlineArea(MeasurementUnitType unitType, Pen pen,
            bool flatten)                                                                                       {
            // Contained elements are excluded while the base class computes the outline, so the
            // outline describes only the container's own frame. The flag is restored afterwards so
            // later geometry requests include the children again.
            geometryIncludesContainedElements = false;

            GraphicsPath geometry = base.CalculateOutlineArea(unitType, pen, flatten);

            geometryIncludesContainedElements = true;
            return geometry;
        }

        /// <summary>
        /// Checks whether, based on the current sate, can the element be combined into one element as
        /// a result of an action called by the user.
        /// </summary>
        public override bool CanBeCombined()                                                                    {
            if( !base.CanBeCombined() )                                                                             {
                return false;
            }

            foreach( Element element in Elements )                                                                  {
                if( !element.CanBeCombined() )                                                                      {
                    return false;
                }
                // A rotated container cannot be combined when it holds a picture element.
                if( !Angle.IsEmpty && element is ElementPicture )                                                   {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears any page-specific data from this element and prepares it for a different page type.
        /// </summary>
        internal protected override void ClearPageData()                                                        {
            base.ClearPageData();

            if( !Page.Deserializing )                                                                               {
                // The loop walks backwards and clamps the index after each call, because
                // ClearPageData on an element may remove elements from this collection.
                for( int i = Elements.Count - 1; i >= 0; i-- )                                                      {
                    Elements[i].ClearPageData();
                    if( i >= Elements.Count )                                                                       {
                        i = Elements.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Clones the given element and adds it to this element at the specified index.
        /// </summary>
        /// <param name="element">Element to clone.</param>
        public virtual Element CloneElementToContainer(Element element)                                         {
            int index = Elements.Count;
            // A pasted element goes on top when it comes from the same page and from above this
            // container in z-order, otherwise to the bottom. Elements from another page always go
            // to the bottom.
            if( element.Container is Element )                                                                      {
                index = Page == element.Page && CompareZOrder(element.Container as Element) > 0 ?
                    Elements.Count : 0;
            }
            else if( element.Container is Page )                                                                    {
                index = Page == element.Page && CompareZOrder(element) > 0 ? Elements.Count : 0;
            }

            return element.GetClippingData().PasteToContainer(this, ref index);
        }

        /// <summary>
        /// Clones the data of this element to the given element.
        /// </summary>
        /// <param name="shallowCopy">Object that holds the cloned properties of this element.</param>
        /// <param name="resetNontransferableData">True to reset any data that should not be transfered
        /// from this element to the given element or false to use the state of this element.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)           {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            if( shallowCopy is ElementContainer )                                                                   {
                ElementContainer clone = (ElementContainer)shallowCopy;

                // The clone must be unlocked while its collections are replaced; its lock state is
                // set to this container's at the end.
                clone.Locked = false;       //Must set to false to allow copying elements to the collection
                clone.boundingRect     = BoundingRectangle;
                clone.Cache.Remove("ContainerToCartesianTransforms");
                clone.Cache.Remove("CartesianToContainerTransforms");

                if( elements != null )                                                                              {
                    clone.RaisePropertyChangingEvent("Elements");
                    if( clone.elements != null )                                                                    {
                        // The clone's current collection is not disposed immediately but queued
                        // for deferred disposal, before it is replaced with a deep copy of this
                        // container's elements re-owned by the clone.
                        DisposableObjects.AddDisposableObject(clone.ProxyOwner == null ?
                            clone.Root : clone, clone.elements, false);
                    }
                    clone.elements = (ContainerElementCollection)elements.Clone();
                    clone.elements.Owner = clone;
                    clone.RaisePropertyChangedEvent("Elements");
                }

                if( savedSizesForScaling != null )                                                                  {
                    clone.RaisePropertyChangingEvent("SavedSizesForScaling");
                    Hashtable table = new Hashtable();
                    // Clone elements are looked up by name, so this mapping relies on element
                    // names being unique within the container.
                    table[clone] = (Size2D)savedSizesForScaling[this];
                    foreach( Element element in Elements )                                                          {
                        Element cloneElement                                                    = clone.Elements[element.Name];
                        table[cloneElement]                                                     = (Size2D)
                            savedSizesForScaling[element];
                    }
                    clone.savedSizesForScaling = table;
                    clone.RaisePropertyChangedEvent("SavedSizesForScaling");
                }
                if( savedLocationsForScaling != null )                                                              {
                    clone.RaisePropertyChangingEvent("SavedLocationsForScaling");
                    Hashtable table = new Hashtable();
                    foreach( Element element in Elements )                                                          {
                        Element cloneElement                                                    = clone.Elements[element.Name];
                        table[cloneElement]                                                     = (Point2D)
                            savedLocationsForScaling[element];
                    }
                    clone.savedLocationsForScaling = table;
                    clone.RaisePropertyChangedEvent("SavedLocationsForScaling");
                }
                clone.LayoutDirection                   = layoutDirection;
                clone.RaisePropertyChangingEvent("Spacing");
                if( clone.spacing != null )                                                                         {
                    DisposableObjects.AddDisposableObject(clone.ProxyOwner == null ? clone.Root : clone,
                        clone.spacing, false);
                }
                clone.spacing                           = (Spacing)Spacing.Clone();
                clone.spacing.Owner                     = clone;
                // The clone receives its own copy of the spacing object and stops inheriting
                // spacing from its container.
                clone.useContainerSpacing               = false;
                clone.RaisePropertyChangedEvent("Spacing");
                if( layoutEngine != null )                                                                          {
                    clone.LayoutEngine                  = layoutEngine.Clone(clone);
                }
                else                                                                                                {
                    clone.LayoutEngine                  = null;
                }
                if( routingEngine != null )                                                                         {
                    clone.RoutingEngine                 = routingEngine.Clone(clone);
                }
                else                                                                                                {
                    clone.RoutingEngine                 = null;
                }
                // The hit testing grid is not shared; the clone drops any grid it received and
                // builds one on demand.
                if( clone.hitTestingGrid != null )                                                                  {
                    clone.hitTestingGrid.Dispose();
                    clone.hitTestingGrid                = null;
                }
                clone.Locked                            = locked;
                clone.applyingTransforms                = 0;
            }
        }

        /// <summary>
        /// Customizes context menu items specific for this element before it is shown.
        /// </summary>
        /// <param name="activeObjects">Objects that should be used as action targets from the context
        /// menu, if any. Note that this could be different from the objects under the cursor in which
        /// case a property should be used by the objects to remember which objects the context menu
        /// is targeting and prevent calls to methods supplying new information.</param>
        /// <param name="context">Context, where context menu will be used.</param>
        /// <param name="interactiveLogicalLocation">Location on the page where the right mouse button
        /// was clicked to cause a display of the context menu or Point2D.Empty if this is an
        /// explicit invocation of the context menu.</param>
        /// <param name="menu">Context menu to complete.</param>
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context,
            Point2D interactiveLogicalLocation, ContextMenu menu)                                              {
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

            bool						extrasAdded = menu.MenuItems.Count > 0;
            MenuItem					menuItem = null;
            int							index = 0;

            bool                        allElementContainers = true;
            bool                        canBeConverted = CanBeConverted();
            // With several context menu targets, the normalize item is offered only if all of them
            // are containers, and conversion is offered if any of them can be converted.
            if( ContextMenuObjects.Count > 1 )                                                                      {
                foreach( object element in ContextMenuObjects )                                                     {
                    if( !(element is ElementContainer) )                                                            {
                        allElementContainers = canBeConverted = false;
                        break;
                    }
                    if( !canBeConverted && ((ElementContainer)element).CanBeConverted() )                           {
                        canBeConverted = true;
                    }
                }
            }

            if( allElementContainers )                                                                              {
                menuItem = new MenuItem("Normalize bounding rectangle",
                    new EventHandler(OnContextMenuNormalizeItemClicked));
                menu.MenuItems.Add(index, menuItem);
                index++;
            }
            if( canBeConverted )                                                                                    {
                if( allElementContainers )                                                                          {
                    menuItem = new MenuItem("-");
                    menu.MenuItems.Add(index, menuItem);
                    index++;
                }
                menuItem = new MenuItem("To &shape", new EventHandler(OnContextMenuToShapeClicked));
                menu.MenuItems.Add(index, menuItem);
                index++;
            }

            // A separator follows the new items only when the base class had already added items.
            if( extrasAdded && index > 0 )                                                                          {
                menu.MenuItems.Add(index, new MenuItem("-"));
            }
        }

        /// <summary>
        /// Adds the element to this container.
        /// This method is for internal use only.
        /// </summary>
        /// <param name="element">Element to add.</param>
        void IElementContainer.AddElement(Element element)                                                      {
            // Ancestors are collected outermost first, stopping at one that is deserializing,
            // delaying collection events or a group that normalizes automatically, so changing
            // events run from the outermost container inwards while changed events follow the same
            // order later.
            SimpleElementCollection parentElements = new SimpleElementCollection();
            if( !Deserializing )                                                                                    {
                if( element.Visible )                                                                               {
                    for( ElementContainer container = this; container != null && !container.Deserializing &&
                        !container.Elements.IsCollectionChangedEventDelayed && !(container is Group &&
                        (container as Group).NormalizeAutomatically);
                        container = container.Container as ElementContainer )                                       {
                        parentElements.Insert(0, container);
                    }
                }

                foreach( ElementContainer container in parentElements )                                             {
                    container.RaiseRenderAreaChangingEvent();
                    container.Cache.Remove("Bounds", false);
                    container.Cache.Remove("ElementPointsBounds", true);
                    container.Cache.Remove("RenderArea", true);
                    container.Cache.Remove("ElementGeometry", true);
                }
                // Adding an element outside a delayed batch makes the saved scaling data stale,
                // since it has no entry for the new element.
                if( !Elements.IsCollectionChangedEventDelayed )                                                     {
                    SavedLocationsForScaling            = null;
                    SavedSizesForScaling                = null;
                }
            }
            // The subclass hook runs between the changing and changed notifications. The grid and
            // both engines are told of the element only after the hook, and not at all during
            // deserialization.
            OnAddElement(element);

            if( !Deserializing )                                                                                    {
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.AddElement(element);
                }
                if( routingEngine != null )                                                                         {
                    routingEngine.AddElement(this, element);
                }
                if( layoutEngine != null )                                                                          {
                    layoutEngine.AddElement(this, element);
                }
                foreach( ElementContainer container in parentElements )                                             {
                    container.RaiseRenderAreaChangedEvent();
                }
            }
        }

        /// <summary>
        /// Converts a '2D geometry primitive' object from this container's cartesian coordinate-system
        /// into container container's coordinate system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        /// <param name="primitive">2D geometry primitive.</param>
        IGeometryPrimitive IElementContainer.CartesianToContainer(IGeometryPrimitive primitive)                 {
            TransformOperationQueue transformQueue = CartesianToContainerTransforms;
            if( transformQueue != null )                                                                            {
                primitive                           = primitive.Transform(transformQueue);
                // Transformed primitives are registered for deferred disposal with the root, since
                // the caller receives a new object it does not own.
                if( primitive is IDisposable )                                                                      {
                    DisposableObjects.AddDisposableObject(Root, (IDisposable)primitive, true);
                }
            }
            return primitive;
        }

        /// <summary>
        /// Converts a point from this container's cartesian coordinate-system into container
        /// container's coordinate system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        Point2D IElementContainer.CartesianToContainer(Point2D point)                                           {
			TransformOperationQueue transformQueue                                  = CartesianToContainerTransforms;
			return         transformQueue == null ? point : transformQueue.TransformPoint(point);
		}

        /// <summary>
        /// Converts a rectangle from this container's cartesian coordinate-system into container
        /// container's coordinate system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        Rectangle2D IElementContainer.CartesianToContainer(Rectangle2D rect)                                    {
			TransformOperationQueue transformQueue									= CartesianToContainerTransforms;
			return         transformQueue == null ? rect : (Rectangle2D)rect.Transform(transformQueue);
		}

        /// <summary>
        /// Converts a size from this container's cartesian coordinate-system into container
        /// container's coordinate system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        Size2D IElementContainer.CartesianToContainer(Size2D size)                                              {
			TransformOperationQueue transformQueue									= CartesianToContainerTransforms;
			return         transformQueue == null ? size : (Size2D)transformQueue.TransformVector(size);
		}

        /// <summary>
        /// Converts a given '2D geometry primitive' object from this container's coordinate-system to
        /// cartesian coordinate system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        /// <param name="primitive">2D geometry primitive.</param>
        IGeometryPrimitive IElementContainer.ContainerToCartesian(IGeometryPrimitive primitive)                 {
            TransformOperationQueue transformQueue                                  = ContainerToCartesianTransforms;
            if( transformQueue != null )                                                                            {
                primitive                           = primitive.Transform(transformQueue);
                if( primitive is IDisposable )                                                                      {
                    DisposableObjects.AddDisposableObject(Root, (IDisposable)primitive, true);
                }
            }
            return primitive;
        }

        /// <summary>
        /// Converts a given point from this container's coordinate-system to cartesian coordinate
        /// system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
		Point2D IElementContainer.ContainerToCartesian(Point2D point)                                           {
			TransformOperationQueue transformQueue                                  = ContainerToCartesianTransforms;
			return         transformQueue == null ? point : transformQueue.TransformPoint(point);
		}

        /// <summary>
        /// Converts a given rectangle from this container's coordinate-system to cartesian coordinate
        /// system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
		Rectangle2D IElementContainer.ContainerToCartesian(Rectangle2D rect)                                    {
			TransformOperationQueue transformQueue									= ContainerToCartesianTransforms;
			return         transformQueue == null ? rect : (Rectangle2D)rect.Transform(transformQueue);
		}

        /// <summary>
        /// Converts a given size from this container's coordinate-system to cartesian coordinate
        /// system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        Size2D IElementContainer.ContainerToCartesian(Size2D size)                                              {
			TransformOperationQueue transformQueue									= ContainerToCartesianTransforms;
			return         transformQueue == null ? size : (Size2D)transformQueue.TransformVector(size);
		}

        /// <summary>
        /// Converts a '2D geometry primitive' object from this container's coordinate system into
        /// world coordinate system. Unit types are not changed.
        /// </summary>
        /// <param name="primitive">2D geometry primitive.</param>
        IGeometryPrimitive IElementContainer.ContainerToWorld(IGeometryPrimitive primitive)                     {
            IGeometryPrimitive				converted = primitive;
            // The primitive is cloned before being offset, so the caller's object is not changed;
            // a zero location skips the clone.
            if( !BoundingRectangle.Location.IsEmpty )                                                               {
                converted                           = primitive.Clone() as IGeometryPrimitive;
                converted.Offset(BoundingRectangle.Location);
            }
            IGeometryPrimitive transformed      = GetTransformedGeometryPrimitive(converted);
            IGeometryPrimitive newPrimitive     = CoordinateConverter.ContainerToWorld(this, transformed);

            // Intermediate results are disposed only when they are neither the input nor the final
            // result, so nothing the caller holds or receives is disposed.
            if( transformed is IDisposable && transformed != converted && transformed != newPrimitive )         {
                ((IDisposable)transformed).Dispose();
            }
            if( converted is IDisposable && converted != primitive && converted != newPrimitive )               {
                ((IDisposable)converted).Dispose();
            }

            return     newPrimitive;
        }

        /// <summary>
        /// Converts a given point from this container's coordinate system into world coordinate
        /// system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        Point2D IElementContainer.ContainerToWorld(Point2D point)                                               {
            // Container space is relative to the bounding rectangle's location, so the location is
            // added before this container's transforms are applied; WorldToContainer undoes the
            // same steps in reverse order.
            point.Offset(BoundingRectangle.Location);
            point = GetTransformedPoint(point);
            return CoordinateConverter.ContainerToWorld(this, point);
        }

        /// <summary>
        /// Converts a given size from this container's coordinate system into world coordinate
        /// system. Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        Size2D IElementContainer.ContainerToWorld(Size2D size)                                                  {
            size = GetTransformedVector(size);
            return CoordinateConverter.ContainerToWorld(this, size);
        }

        /// <summary>
        /// Internal notification that the specified element has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its rendering area.</param>
        void IElementContainer.ElementRenderAreaChanged(Element element)                                        {
            OnElementRenderAreaChanged(element);
            // Notifications are ignored for elements that no longer belong to this container or
            // are keeping their page data while moving between containers.
            if( !Deserializing && element.Container == this && !element.PreservePageDataOnContainerChange )         {
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.ElementRenderAreaChanged(element);
                }
                RaiseRenderAreaChangedEvent();
            }
        }

        /// <summary>
        /// Internal notification that the specified element has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its rendering area.</param>
        void IElementContainer.ElementRenderAreaChanging(Element element)                                       {
            if( !Deserializing && element.Container == this && !element.PreservePageDataOnContainerChange )         {
                RaiseRenderAreaChangingEvent();
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.ElementRenderAreaChanging(element);
                }
            }
            OnElementRenderAreaChanging(element);
        }

        /// <summary>
        /// Internal notification that the specified element has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its connection.</param>
        void IElementContainer.ElementsConnected(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
            OnElementsConnected(element, connectedElement, changedConnectionPoint, changedPlugPoint,
                affectedPlugPoint);

            if( !Deserializing && layoutEngine != null )                                                            {
                layoutEngine.ElementsConnected(element, connectedElement, changedConnectionPoint,
                    changedPlugPoint, affectedPlugPoint);
            }
        }

        /// <summary>
        /// Internal notification that the specified element has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its connection.</param>
        void IElementContainer.ElementsConnecting(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
            OnElementsConnecting(element, connectedElement, changedConnectionPoint, changedPlugPoint,
                affectedPlugPoint);
        }

        /// <summary>
        /// Internal notification that the specified element has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its connection.</param>
        void IElementContainer.ElementsDisconnected(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
            OnElementsDisconnected(element, connectedElement, changedConnectionPoint, changedPlugPoint,
                affectedPlugPoint);

            if( !Deserializing && layoutEngine != null )                                                            {
                layoutEngine.ElementsDisconnected(element, connectedElement, changedConnectionPoint,
                    changedPlugPoint, affectedPlugPoint);
            }
        }

        /// <summary>
        /// Internal notification that the specified element has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its connection.</param>
        void IElementContainer.ElementsDisconnecting(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
            OnElementsDisconnecting(element, connectedElement, changedConnectionPoint, changedPlugPoint,
                affectedPlugPoint);
        }

        /// <summary>
        /// Internal notification that the selected state for the specified element has changed.
        /// </summary>
        /// <param name="element">Element whose selected state has changed.</param>
        void IElementContainer.ElementSelectedStateChanged(Element element)                                     {
            // Element points matter only when the element looks different in its selected and
            // normal states.
            bool hasElementPoints = element.Behavior.ShowInNormalState !=
                element.Behavior.ShowInSelectedState && (element.HasVisibleElementPoints(
                typeof(ElementPoint), true) || element.HasVisibleElementPoints(typeof(ElementPoint),
                false));

            SimpleElementCollection   renderAreaChangedNotificationObjects = new SimpleElementCollection();
            Hashtable                 invalidateTable = new Hashtable();
            Hashtable                 renderChanged = new Hashtable();
            for( ElementContainer container = this; container != null && !container.Deserializing &&
                !container.BulkUpdate; container = container.Container as ElementContainer )                    {
                renderAreaChangedNotificationObjects.Add(container);
                // Bit value 4 of the behavior flags decides whether the container's frame looks
                // different when selected. Only a difference in that bit forces cached frame areas
                // to be cleared and the container to be repainted.
                bool                    appearanceChanged = ((int)container.Behavior.ShowInSelectedState & 4) !=
                    ((int)container.Behavior.ShowInNormalState & 4);
                if( appearanceChanged )                                                                             {
                    container.Cache.Remove("FrameRectangleBounds_RenderArea_Normal", false);
                    invalidateTable[container]          = true;
                }

                if( hasElementPoints || appearanceChanged )                                                         {
                    StringCollection    remove = new StringCollection();
                    bool                selected = container.Selected;
                    // Only cache entries for the container's current selection state and the
                    // normal-state render areas are cleared, leaving the other state's cached
                    // values intact.
                    string              suffix = "WithContainedElements_" + (selected ? "Selected" : "Normal");
                    foreach( DictionaryEntry entry in container.Cache )                                             {
                        string          key= (string)entry.Key;
                        if( key.EndsWith(suffix) )                                                                  {
                            remove.Add(key);
                            continue;
                        }
                        if( appearanceChanged && key.StartsWith("RenderArea") && key.EndsWith("Normal") )           {
                            remove.Add(key);
                        }
                    }
                    foreach( string name in remove )                                                                {
                        container.Cache.Remove(name, false);
                    }
                    renderChanged[container] = true;
                }
            }

            OnElementSelectedStateChanged(element);

            // Changed events and invalidation run after OnElementSelectedStateChanged, so subclass
            // handling is finished before listeners recalculate.
            foreach( ElementContainer container in renderAreaChangedNotificationObjects )                           {
                if( renderChanged.Contains(container) )                                                             {
                    container.RaiseRenderAreaChangedEvent();
                }
                if( invalidateTable.Contains(container) )                                                           {
                    container.Invalidate();
                }
            }
        }

        /// <summary>
        /// Internal notification that the selected state for the specified element is about to change.
        /// </summary>
        /// <param name="element">Element whose selected state is about to change.</param>
        void IElementContainer.ElementSelectedStateChanging(Element element)                                    {
            SimpleElementCollection   renderAreaChangingNotificationObjects = new SimpleElementCollection();

            for( ElementContainer container = this; container != null && !container.Deserializing &&
                !container.BulkUpdate; container = container.Container as ElementContainer )                    {
                // Changing events are raised outermost container first; the matching changed pass
                // walks from this container outwards.
                renderAreaChangingNotificationObjects.Insert(0, container);
            }

            bool                        hasElementPoints = element.Behavior.ShowInNormalState !=
                element.Behavior.ShowInSelectedState && (element.HasVisibleElementPoints(
                typeof(ElementPoint), true) || element.HasVisibleElementPoints(typeof(ElementPoint),
                false));

            foreach( ElementContainer container in renderAreaChangingNotificationObjects )                          {
                bool                    appearanceChanged = ((int)container.Behavior.ShowInSelectedState & 4) !=
                    ((int)container.Behavior.ShowInNormalState & 4);
                if( appearanceChanged )                                                                             {
                    container.Invalidate();
                }
                if( hasElementPoints || appearanceChanged )                                                         {
                    container.RaiseRenderAreaChangingEvent();
                }
            }

            OnElementSelectedStateChanging(element);
        }

        /// <summary>
        /// Internal notification that the specified element that has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its size or position.</param>
        void IElementContainer.ElementSizePositionChanged(Element element)                                      {
            SimpleElementCollection   parentElements = new SimpleElementCollection();
            // Invisible elements do not affect the bounds, so only a visible element clears the
            // ancestors' caches; the engines are still told below.
            if( !Deserializing && element.Container == this && !element.PreservePageDataOnContainerChange &&
                element.Visible )                                                                               {
                for( ElementContainer container = this; container != null && !container.Deserializing &&
                    !container.BulkUpdate && !(container is Group && (container as Group).
                    NormalizeAutomatically); container = container.Container as ElementContainer )              {
                    parentElements.Add(container);
                    container.Cache.Remove("Bounds", false);
                    StringCollection    remove = new StringCollection();
                    foreach( DictionaryEntry entry in container.Cache )                                             {
                        string          key= (string)entry.Key;
                        // Cache keys naming contained primitives hold geometry that includes the
                        // children, so all of them depend on the moved element.
                        if( key.IndexOf("WithContainedPrimitives") != -1 )                                        {
                            remove.Add(key);
                        }
                    }
                    foreach( string name in remove )                                                                {
                        container.Cache.Remove(name, false);
                    }
                }
            }

            OnElementSizePositionChanged(element);

            if( !Deserializing && element.Container == this && !element.PreservePageDataOnContainerChange )         {
                if( RoutingEngine != null )                                                                         {
                    RoutingEngine.ElementSizePositionChanged(element);
                }
                if( LayoutEngine != null )                                                                          {
                    LayoutEngine.ElementSizePositionChanged(element);
                }
                foreach( ElementContainer container in parentElements )                                             {
                    container.RaiseRenderAreaChangedEvent();
                }
            }
        }

        /// <summary>
        /// Internal notification that the specified element that is about to change.
        /// </summary>
        /// <param name="element">Element that is about to change its size or position.</param>
        void IElementContainer.ElementSizePositionChanging(Element element)                                     {
            if( !Deserializing && element.Container == this && !element.PreservePageDataOnContainerChange )         {
                SimpleElementCollection renderAreaChangingNotificationObjects =
                    new SimpleElementCollection();

                for( ElementContainer container = this; container != null && !container.Deserializing &&
                    !container.BulkUpdate && !(container is Group && (container as Group).
                    NormalizeAutomatically); container = container.Container as ElementContainer )              {
                    renderAreaChangingNotificationObjects.Insert(0, container);
                }

                foreach( ElementContainer container in renderAreaChangingNotificationObjects )                      {
                    container.RaiseRenderAreaChangingEvent();
                }
            }

            OnElementSizePositionChanging(element);
        }

        /// <summary>
        /// Internal notification that the specified element that has been changed externally.
        /// </summary>
        /// <param name="element">Element that changed its visibility.</param>
        void IElementContainer.ElementVisibilityChanged(Element element)                                        {
            SimpleElementCollection parentElements = new SimpleElementCollection();

            if( !Deserializing && element.Container == this )                                                       {
                for( ElementContainer container = this; container != null && !container.Deserializing &&
                    !container.BulkUpdate && !(container is Group && (container as Group).
                    NormalizeAutomatically); container = container.Container as ElementContainer )              {
                    parentElements.Add(container);

                    // A selected child under an unselected container is drawn as part of that
                    // container, so the container is repainted both before and after the
                    // visibility change.
                    if( element.Selected && !container.Selected )                                                   {
                        container.Invalidate();
                    }
                    container.Cache.Remove("Bounds", false);
                    StringCollection  remove = new StringCollection();
                    foreach( DictionaryEntry entry in container.Cache )                                             {
                        string   key= (string)entry.Key;
                        if( key.IndexOf("WithContainedPrimitives") != -1 )                                        {
                            remove.Add(key);
                        }
                    }
                    foreach( string name in remove )                                                                {
                        container.Cache.Remove(name, false);
                    }
                }
            }

            OnElementVisibilityChanged(element);

            if( !Deserializing && element.Container == this )                                                       {
                if( RoutingEngine != null )                                                                         {
                    RoutingEngine.ElementVisibilityChanged(element);
                }
                if( LayoutEngine != null )                                                                          {
                    LayoutEngine.ElementVisibilityChanged(element);
                }
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.ElementVisibilityChanged(element);
                }
                foreach( ElementContainer container in parentElements )                                             {
                    container.RaiseRenderAreaChangedEvent();
                    if( element.Selected && !container.Selected )                                                   {
                        container.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Internal notification that the specified element that is about to change.
        /// </summary>
        /// <param name="element">Element that is about to change its visibility.</param>
        void IElementContainer.ElementVisibilityChanging(Element element)                                       {
            if( !Deserializing && element.Container == this )                                                       {
                SimpleElementCollection renderAreaChangingNotificationObjects =
                    new SimpleElementCollection();

                for( ElementContainer container = this; container != null && !container.Deserializing &&
                    !container.BulkUpdate && !(container is Group && (container as Group).
                    NormalizeAutomatically); container = container.Container as ElementContainer )              {
                    renderAreaChangingNotificationObjects.Insert(0, container);
                }

                foreach( ElementContainer container in renderAreaChangingNotificationObjects )                      {
                    container.RaiseRenderAreaChangingEvent();
                }
            }

            OnElementVisibilityChanging(element);
        }

        /// <summary>
        /// Removes the element from this container.
        /// This method is for internal use only.
        /// </summary>
        /// <param name="element">Element to remove.</param>
        void IElementContainer.RemoveElement(Element element)                                                   {
            // Removal mirrors AddElement: the same ancestors receive changing events before
            // OnRemoveElement and changed events after the grid and engines have dropped the
            // element.
            SimpleElementCollection   parentElements = new SimpleElementCollection();
            if( !Deserializing )                                                                                    {
                if( element.Visible )                                                                               {
                    for( ElementContainer container = this; container != null && !container.Deserializing &&
                        !container.Elements.IsCollectionChangedEventDelayed && !(container is Group &&
                        (container as Group).NormalizeAutomatically);
                        container = container.Container as ElementContainer )                                       {
                        parentElements.Insert(0, container);
                    }
                }

                foreach( ElementContainer container in parentElements )                                             {
                    container.RaiseRenderAreaChangingEvent();
                    container.Cache.Remove("Bounds", false);
                    container.Cache.Remove("ElementPointsBounds", true);
                    container.Cache.Remove("RenderArea", true);
                    container.Cache.Remove("ElementGeometry", true);
                }
                if( !Elements.IsCollectionChangedEventDelayed )                                                     {
                    SavedLocationsForScaling            = null;
                    SavedSizesForScaling                = null;
                }
            }
            OnRemoveElement(element);

            if( !Deserializing )                                                                                    {
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.RemoveElement(element);
                }
                if( routingEngine != null )                                                                         {
                    routingEngine.RemoveElement(this, element);
                }
                if( layoutEngine != null )                                                                          {
                    layoutEngine.RemoveElement(this, element);
                }
                foreach( ElementContainer container in parentElements )                                             {
                    container.RaiseRenderAreaChangedEvent();
                }
            }
        }

        /// <summary>
        /// Converts a '2D geometry primitive' object to container's coordinate system from world's
        /// coordinate system. Unit types are not changed.
        /// </summary>
        /// <param name="primitive">2D geometry primitive.</param>
        IGeometryPrimitive IElementContainer.WorldToContainer(IGeometryPrimitive primitive)                     {
            IGeometryPrimitive				converted = CoordinateConverter.WorldToContainer(this, primitive);
            IGeometryPrimitive            inverted  = GetInvertedGeometryPrimitive(converted);
            IGeometryPrimitive            newPrimitive = inverted;
            if( !BoundingRectangle.Location.IsEmpty )                                                               {
                // When inversion returned the caller's own primitive, it is cloned before being
                // offset, so the caller's object is not changed.
                if( newPrimitive == primitive )                                                                     {
                    newPrimitive            = primitive.Clone() as IGeometryPrimitive;
                }
                newPrimitive.Offset(-BoundingRectangle.Location);
            }

            if( converted is IDisposable && converted != primitive && converted != inverted )                     {
                ((IDisposable)converted).Dispose();
            }
            if( inverted is IDisposable && inverted != converted && inverted != newPrimitive )                  {
                ((IDisposable)inverted).Dispose();
            }

            return newPrimitive;
        }

        /// <summary>
        /// Converts a given point to container's coordinate system from world's coordinate system.
        /// Unit types are not changed.
        /// </summary>
        Point2D IElementContainer.WorldToContainer(Point2D point)                                               {
            point = CoordinateConverter.WorldToContainer(this, point);
            point = GetInvertedPoint(point);
            point.Offset(-BoundingRectangle.Location);

            return point;
        }

        /// <summary>
        /// Converts a given size to container's coordinate system from world's coordinate system.
        /// Unit types are not changed.
        /// This method is for internal use only.
        /// </summary>
        Size2D IElementContainer.WorldToContainer(Size2D size)                                                  {
            size = CoordinateConverter.WorldToContainer(this, size);
            // Sizes are vectors, so no location offset applies in either direction.
            size = GetInvertedVector(size);

            return size;
        }

        #endregion

        #region Serialization methods

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">Archive that contains serialized object data.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)                {
            base.DeserializeObjectInfo(archive);

            int                         version = archive.ReadVersion(1, 0, 0, 4);
            if( version >= DottedVersion.BuildVersion(1, 0, 0, 3) )                                                 {
                routingEngine                           = archive.ReadObject() as IRoutingEngine;
            }
            else                                                                                                    {
                routingEngine                           = BuildRoutingEngine();
            }
            // The routing engine is paused while the rest of the state is read and resumed once
            // locked has been read, so that it sees no half-loaded container.
            if( RoutingEngine != null )                                                                             {
                RoutingEngine.Pause();
            }

            // The element collection is read before the saved scaling data because the scaling
            // entries that follow are keyed by element and are looked up by position in this
            // collection.
            elements										= archive.ReadObject() as ContainerElementCollection;
            boundingRect                            = DomSerializationHelper.ReadRectangle2D(archive);

            if( version < DottedVersion.BuildVersion(1, 0, 0, 1) )                                                  {
                savedSizesForScaling                = null;
                savedLocationsForScaling            = null;
            }
            else                                                                                                    {
                int                     savedCount = archive.ReadInt32();
                if( savedCount > 0 )                                                                                {
                    savedSizesForScaling            = new Hashtable();
                    savedLocationsForScaling        = new Hashtable();
                    // The loop mirrors SerializeObjectInfo: index -1 reads the container's own
                    // saved size and indexes 0 to savedCount - 2 read one size and location pair
                    // per element, matched by position in Elements. This relies on the element
                    // collection having been read earlier in this method, so the order of
                    // ReadObject calls here must not change.
                    for( int i = -1; i < savedCount - 1; i++ )                                                      {
                        if( i == -1 )                                                                               {
                            savedSizesForScaling[this]  = DomSerializationHelper.ReadSize2D(archive);
                            continue;
                        }

                        Element					element = Elements[i];
                        savedSizesForScaling[element]                               = DomSerializationHelper.
                            ReadSize2D(archive);
                        savedLocationsForScaling[element]                           = DomSerializationHelper.
                            ReadPoint2D(archive);
                    }
                }
                else                                                                                                {
                    savedSizesForScaling            = null;
                    savedLocationsForScaling        = null;
                }
            }

            if( version < DottedVersion.BuildVersion(1, 0, 0, 2) )                                                  {
                useContainerLayoutDirection             = true;
                layoutDirection                         = LayoutDirection.TopToBottom;
                useContainerSpacing                     = true;
                spacing                                 = new Spacing(this);
            }
            else                                                                                                    {
                layoutEngine                            = archive.ReadObject() as ILayoutEngine;
                useContainerLayoutDirection             = archive.ReadBoolean();
                if( !useContainerLayoutDirection ||
                    version < DottedVersion.BuildVersion(1, 0, 0, 4) )                                              {
                    layoutDirection                     = (LayoutDirection)archive.ReadInt32();
                }
                else                                                                                                {
                    layoutDirection                     = LayoutDirection.TopToBottom;
                }
                if( version == DottedVersion.BuildVersion(1, 0, 0, 2) )                                             {
                    archive.ReadBoolean();
                    if( archive.ReadInt32() == 1 )                                                                  {
                        RoutingEngine                       = null;
                    }
                }
                useContainerSpacing                     = archive.ReadBoolean();
                if( !useContainerSpacing || version < DottedVersion.BuildVersion(1, 0, 0, 4) )                          {
                    spacing                             = (Spacing)archive.ReadObject();
                }
                else                                                                                                {
                    spacing                             = new Spacing(this);
                }
            }

            locked							= archive.ReadBoolean();

            if( RoutingEngine != null )                                                                             {
                RoutingEngine.Resume();
            }

            // The transform nesting counter is runtime-only state and always starts at zero after
            // loading.
            applyingTransforms                      = 0;

            // Handlers are attached only after every engine and spacing object has been read,
            // because each of these fields may have been replaced during deserialization.
            HookLayoutEngineEvents();
            HookRoutingEngineEvents();
            HookSpacingEvents();
        }

        #endregion

        #region IDispose methods

		/// <summary>
		/// Dissolves all elements in the container on the page and disposes the container.
		/// </summary>
        public abstract void Dissolve();

        /// <summary>
        /// Determines whether the container should be dissolved when it becomes empty.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public abstract bool DissolveWhenEmpty {
            get;
        }

        /// <summary>
        /// Release resources owned exclusively by this element.
        /// </summary>
        protected override void ExecuteDispose()                                                                 {
			// Handlers are detached before the objects they listen to are disposed and cleared.
			UnhookLayoutEngineEvents();
			UnhookRoutingEngineEvents();
			UnhookSpacingEvents();

            if( elements != null )                                                                                  {
                elements.Dispose();
                elements                                = null;
            }
            savedSizesForScaling                        = null;
            savedLocationsForScaling                    = null;
            if( spacing != null )                                                                                   {
                spacing.Dispose();
                spacing                                 = null;
            }
            if( layoutEngine != null )                                                                              {
                if( layoutEngine is IDisposable )                                                                   {
                    ((IDisposable)layoutEngine).Dispose();
                }
                layoutEngine                            = null;
            }
            if( routingEngine != null )                                                                             {
                if( routingEngine is IDisposable )                                                                  {
                    ((IDisposable)routingEngine).Dispose();
                }
                routingEngine                           = null;
            }

            if( hitTestingGrid != null )                                                                            {
                hitTestingGrid.Dispose();
                hitTestingGrid                          = null;
            }

            base.ExecuteDispose();
        }
        #endregion

        #region RenderWithForm methods

        /// <summary>
        /// Decreases the update count by 1. When the call to BeginUpdate was not matched with a call to
        /// EndUpdate then the user must call this method when the container is not going to be used
        /// anymore to give the element an opportunity to recover from the state it was left in.
        /// </summary>
        public void EndUpdate()                                                                                 {
            EndUpdate(true, true, true);
        }

        /// <summary>
        /// Decreases the update count by 1 and, when the last update ends, refreshes the cached data
        /// and resumes the paused engines and events.
        /// </summary>
        public virtual void EndUpdate(bool resumeRoutingEngine, bool resumeLayoutEngine,
            bool resumeContentsUpdateEvents)                                                                    {
            // lastUpdate is computed before the counter is decreased, so it is true only for the
            // call that ends the outermost update.
            bool						lastUpdate = (updateCount == 1);
            // The hit testing grid is rebuilt only at the outermost EndUpdate, and only when both
            // the routing engine and the contents events are being resumed.
            if( lastUpdate && resumeRoutingEngine && resumeContentsUpdateEvents && hitTestingGrid != null )         {
                hitTestingGrid.UpdateGrid(true);
            }

            // Engines are resumed only when they report being paused. Nested EndUpdate calls may
            // resume them before the outermost update ends.
            if( resumeLayoutEngine && LayoutEngine != null && LayoutEngine.IsPaused )                               {
                LayoutEngine.Resume();
            }

            if( resumeRoutingEngine && RoutingEngine != null && RoutingEngine.IsPaused )                            {
                RoutingEngine.Resume();
            }

            if( resumeContentsUpdateEvents )                                                                        {
                Elements.DelayCollectionChangedEvent(false, true);
            }

		    if( Page != null ) Page.EndUpdate(false, false, false);

            // The BulkUpdate changing and changed events bracket the decrement, mirroring
            // BeginUpdate, so BulkUpdate flips from true to false between them.
            if( lastUpdate )                                                                                        {
                RaisePropertyChangingEvent("BulkUpdate");
            }
            --updateCount;

            if( lastUpdate )                                                                                        {
                RaisePropertyChangedEvent("BulkUpdate");
                // Saved scaling data does not survive the end of a bulk update; the next Scale
                // captures fresh sizes and locations.
                SavedLocationsForScaling                = null;
                SavedSizesForScaling                    = null;

                // Because updateCount is already zero here, this container's own BulkUpdate is
                // false and the walk starts at this container, clearing the cached bounds of every
                // ancestor that is not itself still in an update.
                for( ElementContainer container = this; container != null && !container.Deserializing &&
                    !container.BulkUpdate; container = container.Container as ElementContainer )                {
                    container.Cache.Remove("Bounds", false);
                    container.Cache.Remove("HitTestArea", true);
                    container.Cache.Remove("ElementGeometry", true);
                    container.Cache.Remove("RenderArea", true);
                    container.Cache.Remove("ElementPointsBounds", true);
                    container.RaiseRenderAreaChangedEvent();
                }

                // A normalization requested during the bulk update was deferred through
                // needNormalizeAfterBulkUpdate and runs now that BulkUpdate is false.
                if( needNormalizeAfterBulkUpdate )                                                                  {
                    NormalizeBoundingRectangle(false);
                }

                // When contents events stay delayed nothing else triggers a repaint, so the
                // container invalidates itself.
                if( !resumeContentsUpdateEvents )                                                                   {
                    Invalidate();
                }
            }
        }

		/// <summary>
		/// Performs flip operation around the axis that is perpendicular to X axis.
		/// </summary>
		/// <param name="point">Rotation axis vector origin.</param>
		public override bool FlipX(IxdaLio.DrariRix.Geometry2D.Point2D point)                                          {
			// The counter marks a transform in progress for the whole base call, and nested
			// transforms stack.
			++applyingTransforms;
			bool				canApplyChanges = base.FlipX(point);
			--applyingTransforms;

			return canApplyChanges;
		}

		/// <summary>
		/// Performs flip operation around both X and Y axes.
		/// </summary>
		/// <param name="point">Rotation axis vector origin.</param>
		public override bool FlipXY(Point2D point)                                                                          {
			++applyingTransforms;
			bool				canApplyChanges = base.FlipXY(point);
			--applyingTransforms;

			return canApplyChanges;
		}
		/// <summary>
		/// Performs flip operation around the axis that is perpendicular to Y axis.
		/// </summary>
		/// <param name="point">Rotation axis vector origin.</param>
		public override bool FlipY(Point2D point)                                                                           {
			++applyingTransforms;
			bool				canApplyChanges = base.FlipY(point);
			--applyingTransforms;

			return canApplyChanges;
        }

        #endregion

        #region Additonal methods

        /// <summary>
        /// Returns the specified child object.
        /// </summary>
        /// <param name="index">Index for the child objects. Used when there are more than 1 child objects of
        /// the same type.</param>
        /// <param name="type">Type of the child object.</param>
        public override BaseObject GetChild(int index, Type type)                                               {
            // Elements is the only child object; any other type or an index other than zero
            // throws.
            if( !type.Equals(typeof(ContainerElementCollection)) &&
                !type.IsSubclassOf(typeof(ContainerElementCollection)) )                                            {
                throw new ArgumentOutOfRangeException("type", type,
                    "Specified type does not match supported types for children objects");
            }
            if( index != 0 )                                                                                        {
                throw new ArgumentOutOfRangeException("index", index,
                    "Only one child object of ContainerElementCollection type. 'index' must be 0");
            }
            return Elements;
        }

        /// <summary>
        /// Returns the number of child object of the specified type.
        /// </summary>
        /// <param name="type">Specified child object type.</param>
        public override int GetChildCount(Type type)                                                            {
            if( !type.Equals(typeof(ContainerElementCollection)) &&
                !type.IsSubclassOf(typeof(ContainerElementCollection)) )                                            {
                throw new ArgumentOutOfRangeException("type", type,
                    "Specified type does not match supported types for children objects.");
            }
            return                                                  1;
        }

        /// <summary>
        /// Gets the resize behavior within the group for the specified element.
        /// </summary>
        protected virtual ResizeChildren GetContainedElementResizeOption(Element element)                       {
            // UseParentSettings falls back to this container's own ResizeChildren behavior; an
            // unknown value throws.
            switch( element.Behavior.ResizeInGroup )                                                                {
                case ResizeInGroup.RepositionXNoChangeY:
                    return ResizeChildren.RepositionXNoChangeY;

                case ResizeInGroup.NoChangeXScaleY:
                    return ResizeChildren.NoChangeXScaleY;

                case ResizeInGroup.NoChangeXRepositionY:
                    return ResizeChildren.NoChangeXRepositionY;

                case ResizeInGroup.Scale:
                    return ResizeChildren.Scale;

                case ResizeInGroup.Reposition:
                    return ResizeChildren.Reposition;

                case ResizeInGroup.UseParentSettings:
                    return Behavior.ResizeChildren;

                case ResizeInGroup.NoChange:
                    return ResizeChildren.NoChange;

                case ResizeInGroup.ScaleXRepositionY:
                    return ResizeChildren.ScaleXRepositionY;

                case ResizeInGroup.ScaleXNoChangeY:
                    return ResizeChildren.ScaleXNoChangeY;

                case ResizeInGroup.RepositionXScaleY:
                    return ResizeChildren.RepositionXScaleY;

                default:
                    throw new NotImplementedException(String.Format(
                        "Support for ResizeInGroup.{0} not implemented", element.Behavior.ResizeInGroup));
            }
        }

        /// <summary>
        /// Returns the bounds for the set of element points of the specified element point type for all
        /// visible element points.
        /// </summary>
        /// <param name="elementPointType">Type of the element point to obtain the bounds for.</param>
        /// <param name="onlyVisible">True to return the bounds only for visible element points.</param>
        /// <param name="selected">True to use the selected state or false to use the unselected state.</param>
        public override Rectangle2D GetElementPointsBounds(Type elementPointType, bool onlyVisible,
            bool selected)                                                                                      {
            if( elementPointType == null )                                                                          {
				throw new ArgumentNullException("elementPointType");
			}
            // The cache key records the point type and the visibility and selection state, so each
            // combination is cached separately.
            string                  cacheItemName = "ElementPointsBounds_" + elementPointType.Name +
                "_WithContainedElements_" + (onlyVisible ? (selected ? "Selected" : "Normal") : "All");
            if( Cache.Contains(cacheItemName) )                                                                     {
                return (Rectangle2D)Cache[cacheItemName];
            }

            Rectangle2D                   bounds            = base.GetElementPointsBounds(elementPointType,
                onlyVisible, selected);

            foreach( Element element in Elements )                                                                  {
                if( element.Visible )                                                                               {
                    IGeometryPrimitive  primitive = (IGeometryPrimitive)element.
                        GetElementPointsBounds(elementPointType, onlyVisible);
                    // Children with empty point bounds are skipped, so they cannot stretch the
                    // union to include their origin.
                    if( !primitive.Bounds.Size.IsEmpty )                                                            {
                        primitive                           = CoordinateConverter.ContainerToWorld(element,
                            primitive);
                        primitive                           = CoordinateConverter.WorldToContainer(this,
                            primitive);
                        bounds.Union(primitive.Bounds);
                    }
				}
            }

			Cache.Add(cacheItemName, bounds, true);
			return bounds;
		}

		/// <summary>
		/// Returns an element collection within the specified bounds.
		/// </summary>
		/// <param name="bounds">Bounding rectangle to search within.</param>
		/// <param name="partialOK">True to include elements that only partially intersect the specified bounds.</param>
		public SimpleElementCollection GetElementsByBounds(Rectangle2D bounds, bool partialOK)                   {
            SimpleElementCollection     elements = new SimpleElementCollection();

            Rectangle2D                 rect = GetRenderArea();
            rect                                    = CoordinateConverter.ContainerToPage(this, rect).Bounds;
            // A bounds rectangle that encloses the whole container returns every child without
            // testing each one.
            if( bounds.Contains(rect) )                                                                             {
                return new SimpleElementCollection(Elements);
            }

            IList                       elementsForHitTesting = Elements;
            if( HitTestingGrid != null )                                                                            {
                elementsForHitTesting               = HitTestingGrid.GetElementsForHitTesting(bounds);
            }

            for( int i = 0; i < elementsForHitTesting.Count; i++ )                                                  {
                Element                 element = (Element)elementsForHitTesting[i];
                Rectangle2D             elementBounds = CoordinateConverter.ContainerToPage(element,
                    element.Bounds).Bounds;
                // With partialOK, touching the bounds is enough; otherwise a child must lie fully
                // inside.
                if( partialOK && bounds.IntersectsWith(elementBounds) || bounds.Contains(elementBounds) )           {
                    elements.Add(element);
                }
			}

            return                                                          elements;
		}

        /// <summary>
        /// Retrieves a copy of the object's 2D geometry as an array of geometry primitive objects.
        /// This method is for internal use only.
        /// </summary>
        /// <param name="includeElementText">True to return a geometry that encompasses all text, False to
        /// return a geometry that does not encompasses any text.</param>
        protected internal override IGeometryPrimitive[] GetGeometry(bool includeElementText)                      {
            // This path is taken while CalculateOutlineArea or GetRenderArea has switched child
            // geometry off.
            if( !geometryIncludesContainedElements )                                                                {
                return base.GetGeometry(includeElementText);
            }

            string                  cacheItemName = "ElementGeometry" + (includeElementText ? "_WithText" : "") +
                "_WithContainedElements";
            if( Cache.Contains(cacheItemName) )                                                                     {
                // Callers receive a copy of the cached array, so replacing entries in the result
                // cannot alter the cache. The primitives themselves are shared.
                return (Cache[cacheItemName] as IGeometryPrimitive[]).Clone() as IGeometryPrimitive[];
            }

            ArrayList				primitives = new ArrayList();
            foreach( Element element in elements )                                                                  {
                if( element.Visible )                                                                               {
                    IGeometryPrimitive[] containedPrimitives            = element.GetGeometry(includeElementText);
                    for( int i = 0; i < containedPrimitives.Length; i++ )                                           {
                        IGeometryPrimitive          primitive           = containedPrimitives[i];
                        // Child primitives are cloned before any transform is applied, so the
                        // child's own geometry is never changed in place.
                        containedPrimitives[i]              = primitive.Clone() as IGeometryPrimitive;
                    }

			        Point2D					offset				= BoundingRectangle.Location;
			        // Child primitives are mapped through the child's own transforms and then
			        // shifted by the container's location; untransformed primitives at a zero
			        // location are used as they are.
			        if( !offset.IsEmpty || !element.IsTransformQueueEmpty )                                             {
				        for( int i = 0; i < containedPrimitives.Length; i++ )                                           {
					        IGeometryPrimitive                      primitive = containedPrimitives[i];
					        IGeometryPrimitive					transformed =                                      
                                element.GetTransformedGeometryPrimitive(primitive);
					        if( !offset.IsEmpty )                                                                       {
						        transformed.Offset(offset);
					        }
					        containedPrimitives[i]                  = transformed;
					        // The pre-transform clone is disposed only when the transform produced
					        // a new object.
					        if( primitive is IDisposable && primitive != transformed )                                  {
						        ((IDisposable)primitive).Dispose();
					        }
                        }
                    }

                    primitives.AddRange(containedPrimitives);
                }
            }

            // The container's own geometry is appended after all the children's geometry.
            IGeometryPrimitive[]    thisPrimitives = base.GetGeometry(includeElementText);
            primitives.AddRange(thisPrimitives);

            IGeometryPrimitive[]    array = new IGeometryPrimitive[primitives.Count];
            if( primitives.Count > 0 )                                                                              {
                primitives.CopyTo(array, 0);
            }
            Cache.Add(cacheItemName, array, false);
            return array.Clone() as IGeometryPrimitive[];
        }

        /// <summary>
        /// Returns the property descriptors for this element that should be visible in the property sheet
        /// for a given context and with a specified set of attributes.
        /// This method is for internal use only.
        /// </summary>
        /// <param name="context">Design-time context for this element.</param>
        /// <param name="filter">Attributes that should be used to filter the properties.</param>
        protected internal override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            Attribute[] filter)                                                                                 {
            ArrayList			 							properties;
            properties										= new ArrayList(base.GetProperties(context, filter));
            for( int i = properties.Count - 1; i >= 0; i-- )                                                        {
                PropertyDescriptor  descriptor					= properties[i] as PropertyDescriptor;
                bool			remove							= false;
                if( descriptor.Name == "Elements" )                                                                 {
                    if( Locked )                                                                                    {
                        remove                                  = true;
					}
                }
                else if( descriptor.Name == "LayoutEngine" )                                                        {
					remove                                      = LayoutEngine == null;
					if( LayoutEngine != null )                                                                      {
						remove                                  = TypeDescriptor.GetProperties(LayoutEngine,
                            filter).Count == 0;
					}
                }
                else if( descriptor.Name == "RoutingEngine" )                                                       {
					remove                                      = RoutingEngine == null;
					if( RoutingEngine != null )                                                                     {
						remove                                  = TypeDescriptor.GetProperties(RoutingEngine,
                            filter).Count == 0;
					}
                }

                if( remove )                                                                                        {
                    properties.RemoveAt(i);
                }
            }

            return new PropertyDescriptorCollection((PropertyDescriptor[])properties.
                ToArray(typeof(PropertyDescriptor)));
		}

		/// <summary>
		/// Returns the bounding rectangle for this graphic element within its container.
		/// </summary>
        /// <param name="elementPointType">Element point type to obtain rendering area for or null to
        /// obtain the rendering area based on element points of any type.</param>
        /// <param name="selected">True to use the selected state or false to use the unselected state.</param>
        public override Rectangle2D GetRenderArea(Type elementPointType, bool selected)                         {
            string                  cacheItemName;
            if( elementPointType == null )                                                                          {
                cacheItemName = "RenderArea_None_WithContainedElements";
            }
            else                                                                                                    {
                cacheItemName = "RenderArea_" + elementPointType.Name + "_WithContainedElements_" +
                    (selected ? "Selected" : "Normal");
            }

            if( Cache.Contains(cacheItemName) )                                                                     {
                return (Rectangle2D)Cache[cacheItemName];
            }

            // The flag keeps the base render area limited to the container itself; the children's
            // areas are merged in below after being converted through world coordinates into this
            // container's space.
            geometryIncludesContainedElements = false;
            Rectangle2D                 rect = base.GetRenderArea(elementPointType, selected);
            geometryIncludesContainedElements = true;

            foreach( Element element in elements)                                                                   {
                if( element.Visible )                                                                               {
                    IGeometryPrimitive  primitive = (IGeometryPrimitive)element.GetRenderArea(
                        elementPointType);
                    primitive                           = CoordinateConverter.ContainerToWorld(element,
                        primitive);
                    primitive                           = CoordinateConverter.WorldToContainer(this,
                        primitive);
                    rect.Union(primitive.Bounds);
                }
            }

            Cache.Add(cacheItemName, rect, true);

            return rect;
        }

        /// <summary>
        /// Returns the element type for the specified child index.
        /// </summary>
        /// <param name="index">Index of the child type to return.</param>
        public override Type GetSupportedChildType(int index)                                                   {
            if( index != 0 )                                                                                        {
                throw new ArgumentOutOfRangeException("index", index,
                    "Only 1 child type is supported. 'index' must be 0.");
            }
            return typeof(ContainerElementCollection);
        }

        /// <summary>
        /// Returns the number of supported child element types.
        /// </summary>
        public override int GetSupportedChildTypeCount()                                                        {
            return 1;
        }

        /// <summary>
        /// Determines whether this element contains multiply-selected elements.
        /// </summary>
        protected bool HasMultipleSelectedElements()                                                            {
            int							selectedCount = 0;
            foreach( Element element in Elements )                                                                  {
                if( element.Visible )                                                                               {
                    if( element.Selected || element is ElementContainer &&
                        ((ElementContainer)element).HasSelectedElement() )                                          {
                        selectedCount++;
                        if( selectedCount > 1 )                                                                     {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the geometry returned from the GetGeometry method is an open shape.
        /// This method is for internal use only.
        /// </summary>
        protected internal override bool HasOpenShapeGeometry()                                                 {
            foreach( Element element in Elements )                                                                  {
                if( element.Visible && element.HasOpenShapeGeometry() )                                             {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether this element contains a selected element.
        /// </summary>
        public bool HasSelectedElement()                                                                        {
            foreach( Element element in Elements )                                                                  {
                if( element.Visible )                                                                               {
                    if( element.Selected )                                                                          {
                        return true;
                    }
                    if( element is ElementContainer && ((ElementContainer)element).HasSelectedElement() )           {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the element would have visible frame given the selected or unselected
        /// state.
        /// </summary>
        /// <param name="selected">True to use the selected state or false to use the unselected state.</param>
        public override bool HasVisibleFrame(bool selected)                                                      {
            // An unselected container with a selected child shows its frame if either state would
            // show one.
            return HasSelectedElement() && !selected ?
                base.HasVisibleFrame(selected) || base.HasVisibleFrame(!selected) :
                base.HasVisibleFrame(selected);
        }

        /// <summary>
        /// Performs a hit test at the given location in the Page's coordinate system.
        /// </summary>
        /// <param name="point">Page-coordinate point to be hit-tested.</param>
        /// <param name="padWidth">The width for the pad test area.</param>
        /// <returns>True if a hit occurred, false otherwise.</returns>
        public override bool HitTest(Point2D point, IMeasurementUnit padWidth)                                  {
            if( !Visible )                                                                                          {
                return false;
            }

            IGeometryPrimitive          pathOrRect = GetRenderArea();
            pathOrRect                              = CoordinateConverter.ContainerToPage(this, pathOrRect);
            // With a pad width a square of twice the pad around the point only has to touch the
            // render area; without one the point itself must lie inside.
            if( padWidth.Value > 0 )                                                                                {
                Rectangle2D             rect = Rectangle2D.FromCenter(point, new Size2D(
                    padWidth.MultiplyValue(2), padWidth.MultiplyValue(2)));

                if( !pathOrRect.Bounds.IntersectsWith(rect) )                                                       {
				    return false;
                }
            }
            else if( !pathOrRect.Contains(point) )                                                                  {
				return false;
            }

            // A hit on any child counts as a hit on the container, even where the container's own
            // shape is not hit.
            return HitTestContainedElement(point, padWidth) != null || base.HitTest(point, padWidth);
        }

        /// <summary>
        /// Performs hit testing for any child elements of this element at the specified logical
        /// coordinates and returns the element if found.
        /// </summary>
        /// <param name="point">Logical location to perform the hit test at.</param>
        public Element HitTestContainedElement(Point2D point)                                                   {
            return HitTestContainedElement(point, MeasurementUnit.Empty);
        }

		/// <summary>
		/// Performs hit testing for any child elements of this element at the specified logical
		/// coordinates and returns the element if found.
		/// </summary>
        /// <param name="point">Logical location to perform the hit test at.</param>
        /// <param name="padWidth">The width for the pad test area.</param>
		public virtual Element HitTestContainedElement(Point2D point, IMeasurementUnit padWidth)                {
            ICollection                 elements = null;
            bool                        checkVisible = false;
            // Grid results are already limited to visible elements, so visibility is checked only
            // when falling back to the full collection.
            if( HitTestingGrid != null )                                                                            {
                elements                            = HitTestingGrid.GetElementsForHitTesting(point, padWidth);
            }
            else                                                                                                    {
                elements                            = Elements;
                checkVisible                        = true;
            }
			foreach( Element element in elements )                                                                  {
                if( !checkVisible || element.Visible )                                                              {
                    if( element.HitTest(point, padWidth) )                                                          {
					    return element;
                    }
                }
			}

            return null;
		}

        /// <summary>
        /// Hooks layout engine events.
        /// </summary>
        protected void HookLayoutEngineEvents()                                                                 {
            if( layoutEngine is LayoutEngineBase )                                                                  {
                ((LayoutEngineBase)layoutEngine).PropertyChanging +=
                    new PropertyChangedEventHandler(OnLayoutEnginePropertyChanging);
                ((LayoutEngineBase)layoutEngine).PropertyChanged +=
                    new PropertyChangedEventHandler(OnLayoutEnginePropertyChanged);
            }
		}

        /// <summary>
        /// Hooks routing engine events.
        /// </summary>
        protected void HookRoutingEngineEvents()                                                                {
            if( routingEngine is RoutingEngineBase )                                                                {
                ((RoutingEngineBase)routingEngine).PropertyChanging +=
                    new PropertyChangedEventHandler(OnRoutingEnginePropertyChanging);
                ((RoutingEngineBase)routingEngine).PropertyChanged +=
                    new PropertyChangedEventHandler(OnRoutingEnginePropertyChanged);
            }
		}

        /// <summary>
        /// Hooks spacing object event handlers.
        /// </summary>
        protected void HookSpacingEvents()                                                                      {
            if( spacing != null )                                                                                   {
                spacing.PropertyChanging +=
                    new PropertyChangedEventHandler(OnSpacingPropertyChanging);
                spacing.PropertyChanged +=
                    new PropertyChangedEventHandler(OnSpacingPropertyChanged);
            }
		}

        /// <summary>
        /// Moves this element on the page by the specified offset. The developer should use Location
        /// property to initiate the element's move on the page. This method is for internal use only.
        /// </summary>
        /// <param name="offsetX">Specifies the amount to align the element along the x-axis by.</param>
        /// <param name="offsetY">Specifies the amount to align the element along the y-axis by.</param>
        public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY)                           {
            // A zero offset returns true without any checks or events.
            if( offsetX.Value != 0 || offsetY.Value != 0 )                                                          {
                if( !CanMove(offsetX, offsetY) )                                                                    {
					return false;
				}

                ++applyingTransforms;

				// The offset is inverted through this element's transforms, because
				// BoundingRectangle is stored untransformed.
				Point2D					newPoint = GetInvertedVector(new Point2D(offsetX, offsetY));
				Rectangle2D				rect = BoundingRectangle;
				rect.Offset(newPoint);
                // The cached geometry stays valid for a pure translation, so it is kept while the
                // rectangle is set.
                KeepCachedGeometryOnMove                = true;
				try                                                                                                 {
					BoundingRectangle                   = rect;
				}
				finally	{
					KeepCachedGeometryOnMove            = false;
				}
				--applyingTransforms;
            }

			return true;
        }

        /// <summary>
        /// Determines whether the element's appearance must be changed when the page is changed from
        /// normal rendering mode to be printed or when the resolution of the page changes when this
        /// information is available by the render engine.
        /// </summary>
        /// <param name="engine">Rendering engine to use for rendering this element.</param>
        public override bool NeedRenderSelectionAttributes(IRenderEngine engine)                                {
            if( base.NeedRenderSelectionAttributes(engine) )                                                        {
                return true;
            }

            foreach( Element element in Elements )                                                                  {
                if( element.Visible && element.NeedRenderSelectionAttributes(engine) )                              {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Positions this element at the upper-left corner of the Page plus current margins regardless
        /// of whether the coordinate system used by the page is X=Right, Y=Top or X=Left, Y=Bottom.
        /// This method can be used for elements that have been copied from another page or used as a
        /// template with a different page size. This method is for user interface purposes only.
        /// </summary>
        public virtual void NormalizeBoundingRectangle(bool includeInvisibleElements)                           {
            // The flag blocks re-entry, because OffsetContents moves the children, which can
            // trigger another normalization.
            if( !NormalizingBoundingRectangle )                                                                     {
                // During a bulk update the normalization is only recorded; EndUpdate runs it once
                // the outermost update ends.
                if( BulkUpdate )                                                                                    {
                    needNormalizeAfterBulkUpdate        = true;
                    return;
                }

                ActionUtility.RaiseStartAtomicActionEvent(DiagramHostInstanceId, "Normalize bounding rectangle",
                    "Normalizes bounding rectangle of the container");
                NormalizingBoundingRectangle            = true;
                bool                    atomicSucceded = true;
				try                                                                                                 {
					Rectangle2D			newBoundingRect = Rectangle2D.Empty;
                    // An empty rectangle takes the page's unit type, since it has none of its own
                    // to keep.
                    MeasurementUnitType unitType        = BoundingRectangle.IsEmpty && Page != null ?
                        Page.PageUnitType : BoundingRectangle.GetUnitType();
                    foreach( Element element in Elements )                                                          {
                        if( includeInvisibleElements || element.Visible )                                           {
						    Rectangle2D		rect = element.Bounds;
						    newBoundingRect.Union(rect);
                        }
					}
                    newBoundingRect.SetUnitType(unitType);
					// Child bounds are relative to the container, so the union is shifted by the
					// current location to give the new rectangle in the container's parent space.
					newBoundingRect.Offset(BoundingRectangle.Location);
					if( BoundingRectangle != newBoundingRect )                                                      {
						// The children are moved by the opposite of the change in location, so
						// they keep their place on the page. For example, moving the container
						// from (5, 5) to (7, 5) moves every child by (-2, 0).
						Size2D				offset = new Size2D(BoundingRectangle.X - newBoundingRect.X,
                            BoundingRectangle.Y - newBoundingRect.Y);

						RaisePropertyChangingEvent("BoundingRectangle");
						RaiseSizePositionChangingEvent();
						// The field is assigned directly to avoid the setter's events, which are
						// raised here around the whole change instead; on failure the old
						// rectangle is put back.
						Rectangle2D			saved = boundingRect;
                        try                                                                                         {
						    boundingRect			= newBoundingRect;
						    OffsetContents(offset);
                        }
                        catch {
                            boundingRect            = saved;
                            throw;
                        }
                        finally {
						    Cache.Remove("ContainerToCartesianTransforms");
						    Cache.Remove("CartesianToContainerTransforms");
						    RaiseSizePositionChangedEvent();
						    RaisePropertyChangedEvent("BoundingRectangle");
                        }
					}
                }
                catch {
                    atomicSucceded                      = false;
                    throw;
                }
                finally {
                    NormalizingBoundingRectangle        = false;
                    needNormalizeAfterBulkUpdate        = false;
                    // The atomic action is always closed and reports failure when an exception
                    // escaped, so the recorded action can be rolled back.
                    ActionUtility.RaiseEndAtomicActionEvent(DiagramHostInstanceId, !atomicSucceded);
                }
			}
		}

        /// <summary>
        /// Called after bounding rectangle of this container has been changed by a delta value given
        /// by the offset parameter.
        /// </summary>
        protected virtual void OffsetContents(Size2D offset)                                                    {
			if( !offset.IsEmpty )                                                                                   {
				// The layout engine keeps running during the move, while routing and contents
				// events are paused; the children are marked as part of a bulk move and bypass the
				// move check so that locking cannot block a pure offset.
				BeginUpdate(true, false, true);
                foreach( Element element in Elements )                                                              {
                    element.IsPartOfBulkMove            = true;
                }
                try                                                                                                 {
				    foreach( Element element in Elements )                                                          {
					    element.BypassMoveCheck         = true;
                        try                                                                                         {
					        element.Move(offset.Width, offset.Height);
                        }
                        finally {
                            element.BypassMoveCheck = false;
                        }
                    }
                }
                finally {
                    foreach( Element element in Elements )                                                          {
                        element.IsPartOfBulkMove        = false;
                    }
					EndUpdate(true, false, true);
                }
			}
        }

        /// <summary>
        /// Perform actions when an element has been added to this container.
        /// </summary>
        /// <param name="element">The element that was added to the Page.</param>
        protected virtual void OnAddElement(Element element)                                                    {
		}

        /// <summary>
        /// Initializes the element using data from the specified template as a prototype.
        /// </summary>
        /// <param name="template">Template to initialize element based on.</param>
        protected override void OnBuildElementFromTemplate(Template template)                                   {
            // A template holding exactly one element of a type this class derives from initializes
            // this element directly through the base class; otherwise the template's elements are
            // pasted onto the page and moved into this container.
            ElementClipping             clipping = template.DocumentClipping as ElementClipping;
            if( clipping.Elements.Count == 1 && GetType().IsSubclassOf(clipping.Elements[0].
                Element.GetType()) )                                                                                {
                base.OnBuildElementFromTemplate(template);
                return;
            }

            // The lock is lifted while the contents are replaced and restored afterwards.
            bool						wasLocked = Locked;
			Locked						= false;

            Elements.Clear();
            int                         index = Page.Elements.Count;
            foreach( Element element in clipping.PasteToPage(Page, ref index) )                                     {
                ElementFunctionality.AddElementToContainer(this, element);
            }
            // A tooltip is filled in only when empty, preferring the template's description, then
            // its title, then its name.
            if( Tooltip.Length == 0 )                                                                               {
                if( template.TemplateInfo.Description != null && template.TemplateInfo.Description.Length > 0 )     {
                    Tooltip = template.TemplateInfo.Description;
                }
                else if( template.TemplateInfo.Title != null && template.TemplateInfo.Title.Length > 0 )           {
                    Tooltip = template.TemplateInfo.Title;
                }
                else                                                                                                {
                    Tooltip = template.Name;
                }
            }

			Locked 						= wasLocked;
        }

        /// <summary>
        /// Checks if this element can be assigned to the given template, either fully or partially.
        /// </summary>
        /// <param name="template">Template to chech if can be assigned to.</param>
        /// <param name="message">The message to show if this element cannot be assigned to the specified
        /// template or null if the element can be assigned to the specified template.</param>
        protected override bool OnCheckCanAssignToTemplate(Template template, out string message)               {
            message                                 = null;
            ElementClipping             clipping = template.DocumentClipping as ElementClipping;
            return clipping.Elements.Count != 1 || !GetType().IsSubclassOf(
                clipping.Elements[0].Element.GetType()) || base.OnCheckCanAssignToTemplate(
                template, out message);
        }

        /// <summary>
        /// Called when the collection of elements changes.
        /// </summary>
        protected override void OnCollectionChanged(BaseObject source, CollectionChangeEventArgs e)             {
            base.OnCollectionChanged (source, e);

            if( !Deserializing && source == Elements )                                                              {
                // A refresh without a specific element means the whole collection was replaced, so
                // the grid and both engines rebuild their element data.
                if( e.Action == CollectionChangeAction.Remove ||
                    e.Action == CollectionChangeAction.Refresh && e.Element == null )                               {
                    Invalidate();
                }
                else if( e.Action == CollectionChangeAction.Add )                                                   {
                    (e.Element as Element).Invalidate();
                }
                if( e.Action == CollectionChangeAction.Refresh && e.Element == null )                               {
                    if( hitTestingGrid != null )                                                                    {
                        hitTestingGrid.UpdateElements();
                    }
                    if( routingEngine != null )                                                                     {
                        routingEngine.UpdateElements(this);
                    }
                    if( layoutEngine != null )                                                                      {
                        layoutEngine.UpdateElements(this);
                    }
                }
            }

            if( source == Elements )                                                                                {
                // Refreshes of a single element do not count as a change to the Elements property.
                if( e.Action != CollectionChangeAction.Refresh || e.Element == null )                               {
                    RaisePropertyChangedEvent("Elements");
                }
            }
        }

        /// <summary>
        /// Called when the collection of elements is about to change.
        /// </summary>
        protected override void OnCollectionChanging(BaseObject source, CollectionChangeEventArgs e)            {
            if( source == Elements )                                                                                {
                if( e.Action != CollectionChangeAction.Refresh || e.Element == null )                               {
                    RaisePropertyChangingEvent("Elements");
                }
            }
            base.OnCollectionChanging (source, e);
        }

        /// <summary>
        /// Override to custom handle layout direction property changed.
        /// </summary>
        protected override void OnContainerLayoutDirectionChanged(IElementContainer container)                  {
			base.OnContainerLayoutDirectionChanged(container);
			if( !Deserializing && useContainerLayoutDirection && Elements.Count > 0 )                                 {
				foreach( Element element in Elements )                                                              {
					if( element.FinalizedForContainer )                                                             {
						element.ContainerLayoutDirectionChanged(container);
					}
				}
			}
		}

        /// <summary>
        /// Override to custom handle layout direction property is about to change.
        /// </summary>
		protected override void OnContainerLayoutDirectionChanging(IElementContainer container)                 {
			base.OnContainerLayoutDirectionChanging(container);
			if( !Deserializing && useContainerLayoutDirection && Elements.Count > 0 )                                 {
				foreach( Element element in Elements )                                                              {
					if( element.FinalizedForContainer )                                                             {
						element.ContainerLayoutDirectionChanging(container);
					}
				}
			}
		}

        /// <summary>
        /// Override to custom handle container size or position change.
        /// </summary>
		protected override void OnContainerSizePositionChanged(IElementContainer container)                     {
			base.OnContainerSizePositionChanged (container);
			if( !Deserializing )                                                                                    {
                if( Elements.Count > 0 )                                                                            {
				    foreach( Element element in Elements )                                                          {
					    if( element.FinalizedForContainer )                                                         {
						    element.ContainerSizePositionChanged(container);
					    }
				    }
			    }
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.ContainerSizePositionChanged();
                }
			}
		}

        /// <summary>
        /// Override to custom handle container size or position is about to change.
        /// </summary>
		protected override void OnContainerSizePositionChanging(IElementContainer container)                    {
			base.OnContainerSizePositionChanging (container);
			if( !Deserializing )                                                                                    {
				foreach( Element element in Elements )                                                              {
					if( element.FinalizedForContainer )                                                             {
						element.ContainerSizePositionChanging(container);
					}
				}
			}
		}

        /// <summary>
        /// Override to custom handle rotate or scale transform change.
        /// </summary>
		protected override void OnContainerTransformQueueChanged(IElementContainer container)                   {
			base.OnContainerTransformQueueChanged (container);
			if( !Deserializing )                                                                                    {
				foreach( Element element in Elements )                                                              {
					if( element.FinalizedForContainer )                                                             {
						element.ContainerTransformQueueChanged(container);
					}
				}
			}
		}

        /// <summary>
        /// Override to custom handle rotate or scale transform is about to change.
        /// </summary>
		protected override void OnContainerTransformQueueChanging(IElementContainer container)                  {
			base.OnContainerTransformQueueChanging (container);
			if( !Deserializing )                                                                                    {
				foreach( Element element in Elements )                                                              {
					if( element.FinalizedForContainer )                                                             {
						element.ContainerTransformQueueChanging(container);
					}
				}
			}
		}

        /// <summary>
        /// Invoked by context menu when it is clicked.
        /// </summary>
        [Description("Handles the MenuItem Click event for the context menu 'Normalize bounding "        +
            "rectangle' item.")]
        private void OnContextMenuNormalizeItemClicked(object sender, System.EventArgs e)                       {
            Guid                        atomicId = Guid.Empty;
            bool                        delayContainerEvents = false;
            if( ContextMenuObjects.Count > 1 )                                                                      {
                atomicId                            = DiagramHostInstanceId;
                ActionUtility.RaiseStartAtomicActionEvent(atomicId, "Normalize bounding rectangle",
                    "Normalizes bounding rectangle of the containers");
                // Events are batched when there are more than 30 targets, or more than 10 targets
                // that make up over half of the parent's elements.
                delayContainerEvents = ContextMenuObjects.Count > 30 || ContextMenuObjects.
                    Count > Container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
                if( delayContainerEvents )                                                                          {
                    Container.BeginUpdate(true, false, true);
                }
            }
            foreach( ElementContainer container in ContextMenuObjects )                                             {
                container.NormalizeBoundingRectangle(false);
            }
            if( ContextMenuObjects.Count > 1 )                                                                      {
                if( delayContainerEvents )                                                                          {
                    Container.EndUpdate(true, false, true);
                }
                ActionUtility.RaiseEndAtomicActionEvent(atomicId, false);
            }
        }

        /// <summary>
        /// Invoked by context menu when it is clicked.
        /// </summary>
        [Description("Handles the MenuItem Click event for the context menu 'To shape' item.")]
        private void OnContextMenuToShapeClicked(object sender, System.EventArgs e)                             {
            Guid                        atomicId = Guid.Empty;
            bool                        delayContainerEvents = false;
            IElementContainer           container = Container;
            Page                        page = Page;
            if( ContextMenuObjects.Count > 1 )                                                                      {
                atomicId                            = DiagramHostInstanceId;
                ActionUtility.RaiseStartAtomicActionEvent(atomicId, "Convert to shape elements",
                    "Convert element containers to shape elements");
                delayContainerEvents = ContextMenuObjects.Count > 30 || ContextMenuObjects.
                    Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
                if( delayContainerEvents )                                                                          {
                    container.BeginUpdate(true, false, true);
                    page.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
            }
            foreach( ElementContainer element in ContextMenuObjects )                                               {
                ElementFunctionality.ConvertToShape(element, true);
            }
            if( ContextMenuObjects.Count > 1 )                                                                      {
                if( delayContainerEvents )                                                                          {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                    container.EndUpdate(true, false, true);
                }
                ActionUtility.RaiseEndAtomicActionEvent(atomicId, false);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a MouseClickEvent.
        /// </summary>
        protected override void OnClick(DiagramMouseEventArgs e)                                                {
            base.OnClick (e);

            Element                     element = HitTestContainedElement(e.DiagramPoint);
            if( element != null )                                                                                   {
                element.RaiseClickEvent(e);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a DoubleClickEvent.
        /// </summary>
        protected override void OnDoubleClick(DiagramMouseEventArgs e)                                           {
            base.OnDoubleClick (e);

            Element                     element = HitTestContainedElement(e.DiagramPoint);
            if( element != null )                                                                                   {
                element.RaiseDoubleClickEvent(e);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a DragDropEvent.
        /// </summary>
        protected override void OnDragDrop(DiagramDragEventArgs e)                                              {
            base.OnDragDrop (e);

            // The drop goes to the child under the cursor from the last enter or over event; the
            // stored target is cleared afterwards.
            if( dropTargetElement != null )                                                                         {
                dropTargetElement.RaiseDragDropEvent(e);
                dropTargetElement = null;
            }
        }

        /// <summary>
        /// Called when the element would like to handle a DragEnterEvent.
        /// </summary>
        protected override void OnDragEnter(DiagramDragEventArgs e)                                             {
            base.OnDragEnter (e);

            dropTargetElement = HitTestContainedElement(e.DiagramPoint);
            if( dropTargetElement != null )                                                                         {
                dropTargetElement.RaiseDragEnterEvent(e);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a DragLeaveEvent.
        /// </summary>
        protected override void OnDragLeave(DiagramDragEventArgs e)                                             {
            base.OnDragLeave (e);

            if( dropTargetElement != null )                                                                         {
                dropTargetElement.RaiseDragLeaveEvent(e);
                dropTargetElement = null;
            }
        }

        /// <summary>
        /// Called when the element would like to handle a DragOverEvent.
        /// </summary>
        protected override void OnDragOver(DiagramDragEventArgs e)                                              {
            base.OnDragOver (e);

            Element                     element = HitTestContainedElement(e.DiagramPoint);
            // When the child under the cursor changes, the previous child gets a leave event and
            // the new one an enter event before the over event.
            if( dropTargetElement != element )                                                                      {
                if( dropTargetElement != null )                                                                     {
                    dropTargetElement.RaiseDragLeaveEvent(e);
                }
                dropTargetElement = element;
                if( dropTargetElement != null )                                                                     {
                    dropTargetElement.RaiseDragEnterEvent(e);
                }
            }
            if( dropTargetElement != null )                                                                         {
                dropTargetElement.RaiseDragOverEvent(e);
            }
        }

        /// <summary>
        /// Perform actions when an elements near this container rendering area has been changed.
        /// </summary>
        protected virtual void OnElementRenderAreaChanged(Element element)                                      {
		}

        /// <summary>
        /// Perform actions when an elements near this container rendering area is about to change.
        /// </summary>
        protected virtual void OnElementRenderAreaChanging(Element element)                                     {
		}

        /// <summary>
        /// Perform actions when an elements near this container has been connected.
        /// </summary>
        protected virtual void OnElementsConnected(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
        }

        /// <summary>
        /// Perform actions when an elements near this container is about to connect.
        /// </summary>
        protected virtual void OnElementsConnecting(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
        }

        /// <summary>
        /// Perform actions when an elements near this container has been disconnected.
        /// </summary>
        protected virtual void OnElementsDisconnected(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
        }

        /// <summary>
        /// Perform actions when an elements near this container is about to disconnect.
        /// </summary>
        protected virtual void OnElementsDisconnecting(Element element, Element connectedElement,
            ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint,
            PlugPoint affectedPlugPoint)                                                                        {
        }

        /// <summary>
        /// Perform actions when an elements near this container selected state has been changed.
        /// </summary>
        protected virtual void OnElementSelectedStateChanged(Element element)                                   {
		}

        /// <summary>
        /// Perform actions when an elements near this container selected state is about to be changed.
        /// </summary>
        protected virtual void OnElementSelectedStateChanging(Element element)                                  {
		}

        /// <summary>
        /// Perform actions when an elements size or position near this container has been changed.
        /// </summary>
        protected virtual void OnElementSizePositionChanged(Element element)                                    {
		}
                
        /// <summary>
        /// Perform actions when an elements size or position near this container is about to be changed.
        /// </summary>
        protected virtual void OnElementSizePositionChanging(Element element)                                   {
		}

        /// <summary>
        /// Perform actions when an elements near this container visibility has been changed.
        /// </summary>
        protected virtual void OnElementVisibilityChanged(Element element)                                      {
		}

        /// <summary>
        /// Perform actions when an elements near this container visibility is about to be changed.
        /// </summary>
        protected virtual void OnElementVisibilityChanging(Element element)                                     {
		}

        /// <summary>
        /// Called when a key is pressed while this element is the active element.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)                                                       {
            base.OnKeyDown (e);

            foreach( Element element in Elements )                                                                  {
                element.RaiseKeyDownEvent(e);
            }
        }

        /// <summary>
        /// Called when a key is has been pressed and ownership has been established.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)                                                 {
            base.OnKeyPress (e);

            foreach( Element element in Elements )                                                                  {
                element.RaiseKeyPressEvent(e);
            }
        }

        /// <summary>
        /// Called when a key is released while this element is the active element.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)                                                         {
            base.OnKeyUp (e);

            foreach( Element element in Elements )                                                                  {
                element.RaiseKeyUpEvent(e);
            }
        }

        /// <summary>
        /// Invoked after a property value has been changed.
        /// </summary>
        protected virtual void OnLayoutEnginePropertyChanged(object sender, PropertyChangedEventArgs e)         {
			if( !Deserializing )                                                                                    {
                foreach( Element element in Elements )                                                              {
                    if( element.FinalizedForContainer )                                                             {
                        element.ContainerLayoutEnginePropertyChanged(this, e);
                    }
                }
			}
            // The changed event for the engine is raised after the children have been told.
            RaisePropertyChangedEvent("LayoutEngine");
        }

        /// <summary>
        /// Invoked before the property value has been changed.
        /// </summary>
        protected virtual void OnLayoutEnginePropertyChanging(object sender, PropertyChangedEventArgs e)        {
            RaisePropertyChangingEvent("LayoutEngine");
			if( !Deserializing )                                                                                    {
                foreach( Element element in Elements )                                                              {
                    if( element.FinalizedForContainer )                                                             {
                        element.ContainerLayoutEnginePropertyChanging(this, e);
                    }
                }
			}
        }

        /// <summary>
        /// Called when the element would like to handle a MouseDownEvent.
        /// </summary>
        protected override void OnMouseDown(DiagramMouseEventArgs e)                                            {
            base.OnMouseDown (e);

            Element                     element = HitTestContainedElement(e.DiagramPoint);
            if( element != null )                                                                                   {
                element.RaiseMouseDownEvent(e);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a MouseEnterEvent.
        /// </summary>
        protected override void OnMouseEnter(DiagramMouseEventArgs e)                                           {
            base.OnMouseEnter (e);
        }

        /// <summary>
        /// Called when the element would like to handle a MouseHoverEvent.
        /// </summary>
        protected override void OnMouseHover(DiagramMouseEventArgs e)                                           {
            base.OnMouseHover (e);

            Element                     element = HitTestContainedElement(e.DiagramPoint);
            if( element != null )                                                                                   {
                element.RaiseMouseHoverEvent(e);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a MouseLeaveEvent.
        /// </summary>
        protected override void OnMouseLeave(DiagramMouseEventArgs e)                                           {
            base.OnMouseLeave (e);
        }

        /// <summary>
        /// Called when the element would like to handle a MouseMoveEvent.
        /// </summary>
        protected override void OnMouseMove(DiagramMouseEventArgs e)                                            {
            base.OnMouseMove (e);

            Element                     element = HitTestContainedElement(e.DiagramPoint);
            if( element != null )                                                                                   {
                element.RaiseMouseMoveEvent(e);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a MouseUpEvent.
        /// </summary>
        protected override void OnMouseUp(DiagramMouseEventArgs e)                                              {
            base.OnMouseUp (e);

            Element                     element = HitTestContainedElement(e.DiagramPoint);
            if( element != null )                                                                                   {
                element.RaiseMouseUpEvent(e);
            }
        }

        /// <summary>
        /// Called when the element would like to handle a MouseWheelEvent.
        /// </summary>
        protected override void OnMouseWheel(DiagramMouseEventArgs e)                                           {
            base.OnMouseWheel (e);

            foreach( Element element in Elements )                                                                  {
                element.RaiseMouseWheelEvent(e);
            }
        }

        /// <summary>
        /// Perform actions when page coordinate system has changed for this element's containing page.
        /// </summary>
        protected override void OnPageCoordinateSystemChanged()                                                 {
            // Cached cartesian transforms depend on the page coordinate system, so they are
            // cleared before the base class and the children react.
            if( !Page.Deserializing )                                                                               {
                Cache.Remove("ContainerToCartesianTransforms");
                Cache.Remove("CartesianToContainerTransforms");
            }
			base.OnPageCoordinateSystemChanged();
            if( !Page.Deserializing )                                                                               {
                foreach( Element element in Elements )                                                              {
                    element.PageCoordinateSystemChanged();
                }
            }
        }

        /// <summary>
        /// Perform actions when page scale has changed for this element's containing page.
        /// </summary>
        protected override void OnPageScaleChanged()                                                            {
			base.OnPageScaleChanged();
			if( !Page.Deserializing )                                                                               {
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.PageScaleChanged();
                }
                foreach( Element element in Elements )                                                              {
                    element.PageScaleChanged();
                }
            }
        }

        /// <summary>
        /// Perform actions when page zoom level has changed for this element's containing page.
        /// </summary>
        protected override void OnPageZoomLevelChanged()                                                        {
			base.OnPageZoomLevelChanged();
			if( !Page.Deserializing )                                                                               {
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.PageZoomLevelChanged();
                }
				foreach( Element element in Elements )                                                              {
					element.PageZoomLevelChanged();
				}
            }
        }

        /// <summary>
        /// Called when a property value is about to changed or has changed.
        /// </summary>
        protected override void OnPropertyChanged(BaseObject source, PropertyChangedEventArgs e)                    {
			// Engines follow property changes only of direct children.
			if( !Deserializing && source is Element && ((Element)source).Container == this )                            {
                if( routingEngine != null )                                                                         {
					routingEngine.ElementPropertyChanged(source as Element, e);
				}
				if( layoutEngine != null )                                                                          {
					layoutEngine.ElementPropertyChanged(source as Element, e);
				}
			}

	        base.OnPropertyChanged (source, e);
        }

        /// <summary>
        /// Perform actions when an elements has been removed from this container.
        /// </summary>
        protected virtual void OnRemoveElement(Element element)                                                 {
		}

        /// <summary>
        /// Perform actions after this element has been removed from its current container.
        /// </summary>
        protected override void OnRemoveFromContainer(IElementContainer container)                              {
            if( !container.Object.Deserializing )                                                                   {
                Cache.Remove("ContainerToCartesianTransforms");
                Cache.Remove("CartesianToContainerTransforms");
            }
            base.OnRemoveFromContainer(container);
        }

        /// <summary>
        /// Invoked after a property value has been changed.
        /// </summary>
        protected virtual void OnRoutingEnginePropertyChanged(object sender, PropertyChangedEventArgs e)        {
			if( !Deserializing )                                                                                    {
                foreach( Element element in Elements )                                                              {
                    if( element.FinalizedForContainer )                                                             {
                        element.ContainerRoutingEnginePropertyChanged(this, e);
                    }
                }
			}
            RaisePropertyChangedEvent("RoutingEngine");
		}

        /// <summary>
        /// Invoked before the property value has been changed.
        /// </summary>
        protected virtual void OnRoutingEnginePropertyChanging(object sender, PropertyChangedEventArgs e)       {
            RaisePropertyChangingEvent("RoutingEngine");
			if( !Deserializing )                                                                                    {
                foreach( Element element in Elements )                                                              {
                    if( element.FinalizedForContainer )                                                             {
                        element.ContainerRoutingEnginePropertyChanging(this, e);
                    }
                }
			}
        }

        /// <summary>
        /// Called when the size or position has been changed.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)                                              {
            base.OnSizePositionChanged (e);

			if( !Deserializing )                                                                                    {
                if( Elements.Count > 0 )                                                                            {
                    foreach( Element element in Elements )                                                          {
                        if( element.FinalizedForContainer )                                                         {
                            element.ContainerSizePositionChanged(this);
                        }
                    }
                }
		        if( routingEngine != null )                                                                         {
					routingEngine.ContainerSizeChanged();
				}
				if( layoutEngine != null )                                                                          {
					layoutEngine.ContainerSizeChanged();
				}
                if( hitTestingGrid != null )                                                                        {
                    hitTestingGrid.ContainerSizePositionChanged();
                }
			}
        }

        /// <summary>
        /// Called when the size or position is about to be changed.
        /// </summary>
        protected override void OnSizePositionChanging(EventArgs e)                                             {
			// Children are told about the change before the base class raises it; in the changed
			// handler the order is reversed.
			if( !Deserializing && Elements.Count > 0 )                                                                {
                foreach( Element element in Elements )                                                              {
                    if( element.FinalizedForContainer )                                                             {
                        element.ContainerSizePositionChanging(this);
                    }
			    }
			}

			base.OnSizePositionChanging(e);
        }

        /// <summary>
        /// Invoked after a property value has been changed.
        /// </summary>
        protected virtual void OnSpacingPropertyChanged(object sender, PropertyChangedEventArgs e)              {
			if( !Deserializing )                                                                                    {
				// Any property change on the spacing object makes it local, so a later change of
				// the container's spacing no longer overwrites it.
				useContainerSpacing						= false;

				if( routingEngine != null )                                                                         {
					routingEngine.ContainerSpacingChanged();
				}
				if( layoutEngine != null )                                                                          {
					layoutEngine.ContainerSpacingChanged();
				}

                // Only connector spacing affects existing routes, so only automatically rerouted
                // lines are rerouted and only when a routing engine exists.
                if( e.PropertyName == "BetweenElementAndConnector" && routingEngine != null )                       {
                    foreach( Element element in Elements )                                                          {
                        if( element is ElementRoutingLine )                                                         {
                            ElementRoutingLine  line = element as ElementRoutingLine;
                            if( line.RerouteAutomatically )                                                         {
                                line.Reroute(false);
                            }
                        }
                    }
                }
			}

            RaisePropertyChangedEvent("Spacing");
		}

        /// <summary>
        /// Invoked before the property value is about to changed.
        /// </summary>
        protected virtual void OnSpacingPropertyChanging(object sender, PropertyChangedEventArgs e)             {
            RaisePropertyChangingEvent("Spacing");
        }

        /// <summary>
        /// Called when the transformation queue changed.
        /// </summary>
        protected override void OnTransformQueueCollectionChanged(object sender,
            CollectionChangeEventArgs e)                                                                        {
            base.OnTransformQueueCollectionChanged (sender, e);

            if( !Deserializing && Elements.Count > 0 )                                                                {
                foreach( Element element in Elements )                                                              {
                    if( element.FinalizedForContainer )                                                             {
                        element.ContainerTransformQueueChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the transformation queue is changing.
        /// </summary>
        protected override void OnTransformQueueCollectionChanging(object sender,
            CollectionChangeEventArgs e)                                                                        {
            if( !Deserializing && Elements.Count > 0 )                                                                {
                foreach( Element element in Elements )                                                              {
                    if( element.FinalizedForContainer )                                                             {
                        element.ContainerTransformQueueChanging(this);
                    }
                }
            }

            base.OnTransformQueueCollectionChanging (sender, e);
        }

        /// <summary>
        /// Renders the specified object.
        /// </summary>
        /// <param name="engine">Rendering engine to use for rendering this element.</param>
        public override void Render(IRenderEngine engine)                                                        {
			lock( SyncObject )                                                                                      {
				IList				elementsToRender = Elements;

                Rectangle2D         renderArea = new Rectangle2D(engine.Graphics.RenderArea,
                    engine.Graphics.UnitType);
                Rectangle2D         rect = GetRenderArea();
                rect                                    = CoordinateConverter.ContainerToPage(this, rect).Bounds;
                // Only when the container is partly outside the render area does the grid restrict
                // which children are drawn.
                if( !renderArea.Contains(rect) && HitTestingGrid != null )                                          {
                    elementsToRender                    = HitTestingGrid.GetElementsForHitTesting(renderArea);
                }

				// Children are drawn from last to first, and the container's own drawing runs
				// after them.
				for( int i = elementsToRender.Count - 1; i >= 0; i-- )                                              {
					Element				element = (Element)elementsToRender[i];
                    if( !engine.RenderSelectionAttributes || element.NeedRenderSelectionAttributes(engine) )        {
                        if( element.IsVisible(engine) )                                                             {
						    element.Render(engine);
					    }
				    }
                }
                base.Render(engine);
            }
        }

        /// <summary>
        /// Resets the layout direction to use the one for the containing page.
        /// </summary>
        public void ResetLayoutDirection()                                                                      {
            if( !useContainerLayoutDirection )                                                                      {
                RaisePropertyChangingEvent("LayoutDirection");
                useContainerLayoutDirection             = true;
                RaisePropertyChangedEvent("LayoutDirection");
            }
        }

        /// <summary>
        /// Resets the spacing to use the one for the containing page.
        /// </summary>
        public void ResetSpacing()                                                                              {
            if( !useContainerSpacing )                                                                              {
                RaisePropertyChangingEvent("Spacing");
                useContainerSpacing                     = true;
                RaisePropertyChangedEvent("Spacing");
            }
        }

		/// <summary>
		/// Performs rotate transform operation.
		/// </summary>
		/// <param name="angle">Rotation angle.</param>
		/// <param name="rotateAt">Rotation axis vector origin.</param>
		public override bool Rotate(IxdaLio.DrariRix.Measurement.Angle angle,
            IxdaLio.DrariRix.Geometry2D.Point2D rotateAt)                                                             {
			++applyingTransforms;
			bool				canApplyChanges = base.Rotate(angle, rotateAt);
			--applyingTransforms;

			return canApplyChanges;
        }

        /// <summary>
        /// Scales the element by the specified factor.
        /// </summary>
        /// <param name="scaleX">Scale factor along the X axis.</param>
        /// <param name="scaleY">Scale factor along the Y axis.</param>
        /// <param name="point">Relative Point2D for the scaling to be performed.</param>
        public override bool Scale(float scaleX, float scaleY, IxdaLio.DrariRix.Geometry2D.Point2D point)                  {
            if( scaleX == 1 && scaleY == 1 )                                                                        {
                return true;
            }
            if( !CanScale(scaleX, scaleY, point) )                                                                  {
                return false;
            }

            // The original sizes and locations are captured only on the first scale after they
            // were cleared, so a run of repeated scalings can always be traced back to the same
            // starting state. Nothing is captured while the container has an empty width or
            // height.
            if( SavedSizesForScaling == null && SavedLocationsForScaling == null )                                  {
                if( !Width.IsEmpty && !Height.IsEmpty )                                                             {
                    Hashtable           size = new Hashtable();
                    Hashtable           location = new Hashtable();
                    size[this]                          = BoundingRectangle.Size;
                    foreach( Element element in Elements )                                                          {
                        size[element]                       = element.Size;
                        location[element]                   = element.Location;
                    }
                    SavedSizesForScaling                = size;
                    SavedLocationsForScaling            = location;
                }
            }

			// applyingTransforms stays raised for the whole scaling, and every child is marked as
			// part of a bulk move, so that per-element notifications during the child moves can
			// tell they belong to one container-level operation.
			++applyingTransforms;
			BeginUpdate(true, false, true);
			foreach( Element element in Elements )                                                                  {
				element.IsPartOfBulkMove			    = true;
			}
			Rectangle2D				rect = BoundingRectangle;
			// The scale origin is mapped through the inverted transform queue first, because
			// BoundingRectangle is stored without this container's own rotation or flip.
			rect.Scale(scaleX, scaleY, GetInvertedPoint(point));
			BoundingRectangle						= rect;
			bool					canApplyChanges = true;
			foreach( Element element in Elements )                                                                  {
				element.BypassMoveCheck				= true;
				element.BypassScaleCheck			= true;
                try {
				    ResizeChildren childScalingFlags			= GetContainedElementResizeOption(element);
				    bool						scalesX = false, scalesY = false;
				    bool						repositionsX = false, repositionsY = false;
				    // Each case sets which axes of the child are scaled and which are
				    // repositioned, then jumps to the shared NoChange body. Options that scale an
				    // axis also reposition it, so a scaled child keeps its relative place in the
				    // container.
				    switch( childScalingFlags )                                                                     {
					    case ResizeChildren.RepositionXNoChangeY:
						    repositionsX			    = true;
						    goto case ResizeChildren.NoChange;

					    case ResizeChildren.NoChangeXScaleY:
						    scalesY					    = true;
						    repositionsY			    = true;
						    goto case ResizeChildren.NoChange;

					    case ResizeChildren.NoChangeXRepositionY:
						    repositionsY			    = true;
						    goto case ResizeChildren.NoChange;

					    case ResizeChildren.Scale:
						    scalesX					    = true;
						    scalesY					    = true;
						    repositionsX			    = true;
						    repositionsY			    = true;
						    goto case ResizeChildren.NoChange;

					    case ResizeChildren.Reposition:
						    repositionsX			    = true;
						    repositionsY			    = true;
						    goto case ResizeChildren.NoChange;

					    case ResizeChildren.ScaleXRepositionY:
						    scalesX					    = true;
						    repositionsX			    = true;
						    repositionsY			    = true;
						    goto case ResizeChildren.NoChange;

					    case ResizeChildren.ScaleXNoChangeY:
						    scalesX						= true;
						    repositionsX				= true;
						    goto case ResizeChildren.NoChange;

					    case ResizeChildren.RepositionXScaleY:
						    scalesY						= true;
						    repositionsX				= true;
						    repositionsY				= true;
						    goto case ResizeChildren.NoChange;

					    default:
					    case ResizeChildren.NoChange:
						    if( scalesX || scalesY || repositionsX || repositionsY )                                {
							    float					childScaleX = scalesX ? scaleX : 1F, childScaleY = scalesY ?
                                    scaleY : 1F;
							    // The child's own size changes only when an axis is actually
							    // scaled; a reposition-only option skips straight to the move
							    // below.
							    if( childScaleX != 1 || childScaleY != 1 )                                                  {
								    if( element.IsTransformQueueEmpty )                                             {
									    canApplyChanges		&= element.Scale(childScaleX, childScaleY,
                                            element.Bounds.Center);
								    }
								    else                                                                            {
									    // When the child is rotated or flipped and the two factors
									    // differ, the container's axes no longer line up with the
									    // child's. The container's factor deltas are therefore
									    // rotated into the child's frame and turned back into
									    // factors. For example, factors 2 and 1 applied to a child
									    // rotated by 90 degrees become about 1 and 2. The
									    // tolerance treats factors closer than one millionth as
									    // equal.
									    if( Math.Abs(childScaleX - childScaleY) > 9.999e-07 )                               {
										    Size2D			measurementSize = new Size2D(scaleX - 1, scaleY - 1,
                                                MeasurementUnitType.Inch);
										    measurementSize					= element.GetInvertedVector(measurementSize);
										    float			visualScaleX = (float)measurementSize.Width.Inch,
                                                visualScaleY = (float)measurementSize.Height.Inch;
										    // The inverse transform can flip the sign of a delta.
										    // The sign is forced back to match the requested
										    // direction, so a growing container never shrinks a
										    // child along an axis and a shrinking one never grows
										    // it.
										    if( (visualScaleX < 0 && (childScaleX > 1 && childScaleY >= 1 || childScaleX >= 1 &&
                                                childScaleY > 1) || visualScaleX > 0 && (childScaleX < 1 && childScaleY <= 1 ||
                                                childScaleX <= 1 && childScaleY < 1)) )                                     {
											    visualScaleX				= -visualScaleX;
										    }
										    if( (visualScaleY < 0 && (childScaleX > 1 && childScaleY >= 1 || childScaleX >= 1 &&
                                                childScaleY > 1) || visualScaleY > 0 && (childScaleX < 1 && childScaleY <= 1 ||
                                                childScaleX <= 1 && childScaleY < 1)) )                                     {
											    visualScaleY				= -visualScaleY;
										    }

											childScaleX							= visualScaleX + 1;
											childScaleY							= visualScaleY + 1;
									    }
									    // The child's transforms are removed while it is scaled in
									    // its untransformed frame around its inverted center, then
									    // put back in their original order, so the scale happens
									    // beneath the child's rotation rather than on top of it.
									    ITransformOperation[] operations	= new ITransformOperation[element.TransformQueue.Count];
										element.TransformQueue.CopyTo(operations, 0);
										element.ClearTransforms();

										bool		inverted;
										Point2D		center				= element.Bounds.Center;
										center							= element.TransformQueue.InvertPoint(center, out inverted);
										element.Scale(childScaleX, childScaleY, center);
										foreach( ITransformOperation operation in operations )                      {
											element.TransformQueue.Enqueue(operation);
										}
                                    }
                                }
							    // The reposition scales the child's transformed frame center
							    // around the origin of the container frame. For example, a center
							    // at (2, 3) with factors 2 and 1 moves by (2, 0).
							    childScaleX			        = repositionsX ? scaleX : 1F;
							    childScaleY			        = repositionsY ? scaleY : 1F;
							    Point2D	            reference = element.GetTransformedPoint(element.FrameRectangle.Center);
							    using( TransformOperationQueue queue = new
                                    TransformOperationQueue(reference.GetUnitType()) )                              {
								    queue.Enqueue(new IxdaLio.DrariRix.Geometry2D.TransformScale(childScaleX,
                                        childScaleY, Point2D.Empty));
									Point2D		target = queue.TransformPoint(reference);
								    element.Move(target.X - reference.X, target.Y - reference.Y);
                                }
						    }
						    break;
				    }
				}
				finally	{
					element.BypassMoveCheck				= false;
					element.BypassScaleCheck			= false;
				}
			}
			foreach( Element element in Elements )                                                                  {
				element.IsPartOfBulkMove				= false;
			}
			// The EndUpdate flags mirror the BeginUpdate call above; the layout engine is neither
			// paused nor resumed by a scaling.
			EndUpdate(true, false, true);
			--applyingTransforms;

			return canApplyChanges;
        }

        /// <summary>
        /// Selects diagram elements contained by this container based on the specified page space bounds.
        /// </summary>
        /// <param name="bounds">Page space bounds to select elements within.</param>
        public void SelectElementsByBounds(Rectangle2D bounds)                                                  {
            SelectElementsByBounds(bounds, true);
        }

        /// <summary>
        /// Selects diagram elements contained by this container based on the specified page space bounds.
        /// </summary>
        /// <param name="bounds">Page space bounds to select elements within.</param>
        /// <param name="onlyVisible">True to select only visible elements and false to include invisible
        /// elements.</param>
        public void SelectElementsByBounds(Rectangle2D bounds, bool onlyVisible)                                {
            if( Page == null )                                                                                      {
                throw new Exception("This element container must be on a page for this method to be executed");
            }

            SimpleElementCollection list = new SimpleElementCollection();
            IList                       elementsToProcess = Elements;
            Rectangle2D                 rect = GetRenderArea();
            rect                                    = CoordinateConverter.ContainerToPage(this, rect).Bounds;
            bool                        noBoundsAdjust = bounds.Contains(rect);
            bool                        checkVisibility = onlyVisible;
            if( !noBoundsAdjust )                                                                                   {
                // The grid already filters by visibility, so the per-element visibility check is
                // switched off when it supplies the candidates.
                if( onlyVisible && HitTestingGrid != null )                                                         {
                    elementsToProcess                   = HitTestingGrid.
                        GetElementsForHitTesting(bounds);
                    checkVisibility                     = false;
                }
            }

            for( int i = elementsToProcess.Count - 1; i >= 0; i-- )                                                 {
                Element                 element = (Element)elementsToProcess[i];
                if( !checkVisibility || element.Visible )                                                           {
                    if( !element.Selected && element.CanSelect() )                                                  {
                        bool            include = true;
                        if( !noBoundsAdjust )                                                                       {
		                    Rectangle2D     elementBounds = CoordinateConverter.ContainerToPage(element,
                                element.Bounds).Bounds;
                            if( !bounds.Contains(elementBounds) )                                                   {
                                include                 = false;
                            }
                        }
                        if( include )                                                                               {
                            list.Add(element);
                            // With single selection only the first suitable element found is
                            // selected.
                            if( !Page.AllowMultipleElementSelections )                                              {
                                break;
                            }
                        }
                    }
                }
            }

            if( list.Count > 0 )                                                                                    {
                // Selection events are batched only when more than one element is added.
                bool				delayed = list.Count > 1;
                if( delayed )                                                                                       {
		            Page.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
                try {
			        Page.SelectedElements.AddRange(list);
                }
                finally {
                    if( delayed )                                                                                   {
		                Page.SelectedElements.DelayCollectionChangedEvent(false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">Archive to serialize into.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)                     {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(1, 0, 0, 4);
            archive.WriteObject(routingEngine);
            archive.WriteObject(elements);
            DomSerializationHelper.WriteRectangle2D(archive, boundingRect);
            // The count comes from the size table alone. The location table is expected to hold an
            // entry for every element in the size table, apart from the container's own entry.
            int                         savedCount = SavedSizesForScaling == null ? 0 : SavedSizesForScaling.Count;
            archive.Write(savedCount);
            // Saved scaling data is written as one size for the container itself followed by a
            // size and location per contained element, in the order of Elements; the loop starts
            // at -1 so that the first pass writes the container's own entry, and savedCount
            // therefore counts that entry plus one per element. For example, a container with
            // three elements writes savedCount 4, then its own size, then three size and location
            // pairs.
            for( int i = -1; i < savedCount - 1; i++ )                                                              {
                if( i == -1 )                                                                                       {
                    DomSerializationHelper.WriteSize2D(archive, (Size2D)SavedSizesForScaling[this]);
                    continue;
                }

                Element                 element = Elements[i];
                DomSerializationHelper.WriteSize2D(archive, (Size2D)SavedSizesForScaling[element]);
                DomSerializationHelper.WritePoint2D(archive, (Point2D)SavedLocationsForScaling[element]);
            }
            // Layout direction and spacing are written only when they are not inherited.
            // DeserializeObjectInfo reads them under the same conditions for version 1.0.0.4.
            archive.WriteObject(layoutEngine);
            archive.Write(useContainerLayoutDirection);
            if( !useContainerLayoutDirection )                                                                      {
                archive.Write((int)layoutDirection);
            }
            archive.Write(useContainerSpacing);
            if( !useContainerSpacing )                                                                              {
                archive.WriteObject(spacing);
            }
			archive.Write(locked);
        }

        /// <summary>
        /// Unhooks layout engine events.
        /// </summary>
        protected void UnhookLayoutEngineEvents()                                                               {
            if( layoutEngine is LayoutEngineBase )                                                                  {
                ((LayoutEngineBase)layoutEngine).PropertyChanging -=
                    new PropertyChangedEventHandler(OnLayoutEnginePropertyChanging);
                ((LayoutEngineBase)layoutEngine).PropertyChanged -=
                    new PropertyChangedEventHandler(OnLayoutEnginePropertyChanged);
            }
		}

        /// <summary>
        /// Unhooks routing engine events.
        /// </summary>
        protected void UnhookRoutingEngineEvents()                                                              {
            if( routingEngine is RoutingEngineBase )                                                                {
                ((RoutingEngineBase)routingEngine).PropertyChanging -=
                    new PropertyChangedEventHandler(OnRoutingEnginePropertyChanging);
                ((RoutingEngineBase)routingEngine).PropertyChanged -=
                    new PropertyChangedEventHandler(OnRoutingEnginePropertyChanged);
            }
		}

        /// <summary>
        /// Unhooks spacing object event handlers.
        /// </summary>
        protected void UnhookSpacingEvents()                                                                    {
            if( spacing != null )                                                                                   {
                spacing.PropertyChanging -=
                    new PropertyChangedEventHandler(OnSpacingPropertyChanging);
                spacing.PropertyChanged -=
                    new PropertyChangedEventHandler(OnSpacingPropertyChanged);
            }
		}

		/// <summary>
		/// Calls the specified visitor's appropriate method for this element to allow the visitor to
		/// perform an operation on it. This method is for internal use only.
		/// </summary>
		/// <param name="visitor">Visitor to call.</param>
		public override void VisitChildObjects(BaseVisitor visitor)                                             {
			visitor.VisitGraph(Elements);
		}
        #endregion

        #region Class instance properties

        /// <summary>
        /// Determines whether this container is allowed to be empty.
        /// This property is for internal use only.
        /// </summary>
        [Recordable(true)]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool AllowEmpty {
            get {
                return allowEmptyContainer;
            }
            set {
                if( value != AllowEmpty )                                                                               {
                    RaisePropertyChangingEvent("AllowEmpty");
                    allowEmptyContainer     = value;
                    RaisePropertyChangedEvent("AllowEmpty");
                }
            }
        }

		/// <summary>
		/// Gets or sets the bounding rectangle, which determines the size and location of this element.
		/// </summary>
        [RecordingCollapsible(true)]
		[Recordable(true)]
		[Category("Size and location"), Browsable(false)]
		[Description("Bounding rectangle, which determines the size and location of this element.")]
        protected Rectangle2D BoundingRectangle {
			get {
				return boundingRect;
			}
			set {
				if( boundingRect != value )                                                                             {
					RaisePropertyChangingEvent("BoundingRectangle");
					RaiseSizePositionChangingEvent();
					boundingRect					        = value;
					Cache.Remove("ContainerToCartesianTransforms");
					Cache.Remove("CartesianToContainerTransforms");
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("BoundingRectangle");
				}
			}
		}

        /// <summary>
        /// Gets or sets a flag that specifies whether to group updates on the elements. This is the
        /// same as BeginUpdate(true) and EndUpdate(true) but will not update the routing engine.
        /// If this property is true then the call to BeginUpdate was not matched with a call to
        /// EndUpdate and the user must reset this property to false to allow the container to
        /// recover from the state it was left in.
        /// </summary>
        [Browsable(false)]
        [Recordable(true)]
        public virtual bool BulkUpdate                                                                          {
            get {
                return updateCount > 0;
            }
            // Setting true or false only calls BeginUpdate or EndUpdate once without pausing
            // engines, so each true must be matched by a false; setting false on a container that
            // is not updating still decrements the counter.
            set {
                if( value )                                                                                         {
                    BeginUpdate(false, false, false);
                }
                else                                                                                                {
                    EndUpdate(false, false, false);
                }
            }
        }

        /// <summary>
        /// Gets the read-only set of flags that define built-in capabilities of this element.
        /// </summary>
		[Recordable(false)]
        [ReadOnly(true)]
        [Category("Behavior"), Description("The read-only set of flags that define built-in " +
            "capabilities of this element.")]
        public override ElementCapabilities Capabilities                                                        {
            get {
                // Any child rotated by an angle other than a multiple of 90 degrees removes the
                // ability to change the aspect ratio.
                ElementCapabilities	capabilites = ElementCapabilities.CanDoAll;
                foreach( Element element in Elements )                                                              {
					if( element.Angle != Angle.Degree0 && element.Angle != Angle.Degree90 &&
                        element.Angle != Angle.Degree180 && element.Angle != Angle.Degree270 )                      {
					    return capabilites ^ ElementCapabilities.CanChangeAspectRatio;
                    }
                }

                return capabilites;
            }
        }

        /// <summary>
        /// Gets the transformation queue that converts container's coordinates into cartesian oordinates.
        /// This method is for internal use only.
        /// </summary>
        [Hookable(false)]
        protected TransformOperationQueue CartesianToContainerTransforms                                        {
            // The queue depends on the page coordinate system and on this container's size. It is
            // cached and removed whenever BoundingRectangle, the page coordinate system or the
            // container changes. For a page with the default orientation there is no case, so null
            // is cached and conversions leave values unchanged.
            get {
                if( Page == null )                                                                                  {
                    return null;
                }
                if( Disposed || Disposing )                                                                         {
                    return null;
                }
                if( Cache.Contains("CartesianToContainerTransforms") )                                              {
                    return (TransformOperationQueue)Cache["CartesianToContainerTransforms"];
                }

                TransformOperationQueue         queue = null;
                switch( Page.CoordinateSystem )                                                                     {
                    case CoordinateSystem2D.XMaxYMax:
                        // Maps a point from this container's y-up cartesian space into its own
                        // space: shift down by the height, then mirror y. For a height of 10, the
                        // point (2, 3) becomes (2, -7) and then (2, 7).
                        queue                       = new TransformOperationQueue(Page.PageUnitType);
                        TransformTranslate tt       = new TransformTranslate(MeasurementUnit.Empty,
                            -BoundingRectangle.Height);
                        queue.Enqueue(tt);
                        TransformFlip tf            = new TransformFlip(FlipType.FlipY);
                        queue.Enqueue(tf);
                        break;

                    case CoordinateSystem2D.XMinYMax:
                        queue                       = new TransformOperationQueue(Page.PageUnitType);
                        TransformTranslate          tt2 = new TransformTranslate(-BoundingRectangle.Width,
                            -BoundingRectangle.Height);
                        queue.Enqueue(tt2);
                        TransformFlip				tf2 = new TransformFlip(FlipType.FlipXY);
                        queue.Enqueue(tf2);
                        break;

                    case CoordinateSystem2D.XMinYMin:
                        queue                       = new TransformOperationQueue(Page.PageUnitType);
                        TransformTranslate tt3      = new TransformTranslate(-BoundingRectangle.Width,
                            MeasurementUnit.Empty);
                        queue.Enqueue(tt3);
                        TransformFlip				tf3 = new TransformFlip(FlipType.FlipX);
                        queue.Enqueue(tf3);
                        break;
                }

				Cache.Add("CartesianToContainerTransforms", queue, false);
                return                                                  queue;
            }
        }

        /// <summary>
        /// Gets the transformation queue that converts container's coordinates into page oordinates.
        /// This method is for internal use only.
        /// </summary>
        [Hookable(false)]
        protected TransformOperationQueue ContainerToCartesianTransforms                                        {
            get {
                if( Page == null )                                                                                  {
                    return null;
                }
                if( Disposed || Disposing )                                                                         {
                    return null;
                }
                if( Cache.Contains("ContainerToCartesianTransforms") )                                              {
                    return (TransformOperationQueue)Cache["ContainerToCartesianTransforms"];
                }
                TransformOperationQueue         queue = null;
                switch( Page.CoordinateSystem )                                                                     {
                    case CoordinateSystem2D.XMaxYMax:
                        queue                       = new TransformOperationQueue(Page.PageUnitType);
                        // The inverse of the cartesian conversion above: mirror first, then shift
                        // by the height. For a height of 10, the point (2, 7) becomes (2, -7) and
                        // then (2, 3).
                        TransformFlip               tf = new TransformFlip(FlipType.FlipY);
                        queue.Enqueue(tf);
                        TransformTranslate tt       = new TransformTranslate(MeasurementUnit.Empty,
                            BoundingRectangle.Height);
                        queue.Enqueue(tt);
                        break;

                    case CoordinateSystem2D.XMinYMax:
                        queue                       = new TransformOperationQueue(Page.PageUnitType);
                        // Both axes are mirrored and then shifted by the full width and height;
                        // the opposite direction applies the same steps in reverse order.
                        TransformFlip               tf2 = new TransformFlip(FlipType.FlipXY);
                        queue.Enqueue(tf2);
                        TransformTranslate          tt2 = new TransformTranslate(BoundingRectangle.Width,
                            BoundingRectangle.Height);
                        queue.Enqueue(tt2);
                        break;

                    case CoordinateSystem2D.XMinYMin:
                        queue                       = new TransformOperationQueue(Page.PageUnitType);
                        TransformFlip				tf3 = new TransformFlip(FlipType.FlipX);
                        queue.Enqueue(tf3);
                        TransformTranslate tt3      = new TransformTranslate(BoundingRectangle.Width,
                            MeasurementUnit.Empty);
                        queue.Enqueue(tt3);
                        break;
                }

				Cache.Add("ContainerToCartesianTransforms", queue, false);
                return                                                  queue;
            }
        }

        /// <summary>
        /// Gets the object that this element container manages.
        /// This method is for internal use only.
        /// </summary>
        BaseObject IElementContainer.Object {
            get {
                return this;
            }
		}

		/// <summary>
		/// Gets the collection of elements contained within this element.
		/// </summary>
		[Description("The collection of elements contained within this element.")]
        [Category("Data")]
        [Hookable(true)]
        [MergableProperty(false)]
        [TypeConverterAttribute(typeof(IxdaLio.DrariRix.Design.StaticNameObjectConverter))]
        [Editor(typeof(IxdaLio.DrariRix.Design.GroupElementCollectionEditor),
            typeof(UITypeEditor))]
		public ContainerElementCollection Elements {
			get {
				return elements;
			}
		}

		/// <summary>
		/// Gets the frame rectangle.
		/// </summary>
		[Browsable(false)]
        [Hookable(false)]
        [Recordable(false)]
		protected internal override IxdaLio.DrariRix.Geometry2D.Rectangle2D FrameRectangle {
			get {
				return BoundingRectangle;
			}
		}

        /// <summary>
        /// Gets the hit testing grid instance for this container that is used to speed up hit testing.
        /// </summary>
		[Browsable(false)]
        [Hookable(false)]
        public HitTestingGrid HitTestingGrid                                                                    {
            get {
                // The grid is created on first use and disposed with the container.
                if( hitTestingGrid == null )                                                                        {
                    hitTestingGrid              = new HitTestingGrid(this);
                }
                return hitTestingGrid;
            }
        }

        /// <summary>
        /// Gets or sets a direction in which the diagram element will be laid out.
        /// </summary>
        [Recordable(true)]
        [Description("The direction in which diagram elements will be laid out.")]
        [Category("Layout")]
        public LayoutDirection LayoutDirection                                                                  {
            get {
                // The getter writes the inherited direction into the field, so the cached value is
                // that of the container at the last read rather than a live value.
                if( useContainerLayoutDirection && Container != null )                                              {
                    layoutDirection                         = Container.LayoutDirection;
                }
                return layoutDirection;
            }
            set {
                // Setting the direction also applies when it equals the current value but is still
                // inherited; the assignment detaches it from the container. ResetLayoutDirection
                // attaches it again.
                if( layoutDirection != value || useContainerLayoutDirection ) {
                    RaisePropertyChangingEvent("LayoutDirection");
                    if( !Deserializing )                                                                            {
                        foreach( Element element in Elements )                                                      {
                            if( element.FinalizedForContainer )                                                     {
                                element.ContainerLayoutDirectionChanging(this);
                            }
                        }
                    }
                    layoutDirection         = value;
                    useContainerLayoutDirection = false;
                    if( !Deserializing )                                                                            {
                        if( layoutEngine != null )                                                                  {
                            layoutEngine.ContainerLayoutDirectionChanged();
                        }
                        foreach( Element element in Elements )                                                      {
                            if( element.FinalizedForContainer )                                                     {
                                element.ContainerLayoutDirectionChanged(this);
                            }
                        }
                    }
                    RaisePropertyChangedEvent("LayoutDirection");
                }
            }
        }

        /// <summary>
        /// Gets or sets the layout engine. Used to layout elements in the container according to the type
        /// of layout engine and layout properties.
        /// </summary>
        [TypeConverter(typeof(IxdaLio.DrariRix.Design.NoNameExpandableObjectConverter))]
        [Hookable(true)]
        [Recordable(false)]
        [XmlIgnore]
		[Category("Layout"), RefreshProperties(RefreshProperties.All), Browsable(true)]
		[Description("Layout engine. Used to layout elements in the container according to the type of layout " +
            "engine and layout properties.")]
        public IxdaLio.DrariRix.ILayoutEngine LayoutEngine {
			get {
				// The layout engine is built on first read, so BuildLayoutEngine overrides take
				// effect lazily; a disposed container returns null.
				if( layoutEngine == null && !Disposed && !Disposing )                                                       {
					layoutEngine                        = BuildLayoutEngine();
					if( layoutEngine != null )                                                                      {
						LayoutEngines.Register(layoutEngine.Name, layoutEngine.GetType());
					}
					HookLayoutEngineEvents();
				}
				return layoutEngine;
			}
			set {
				if( value != layoutEngine )                                                                         {
					RaisePropertyChangingEvent("LayoutEngine");
					// Handlers are detached from the old engine before the field changes and
					// attached to the new one afterwards, so only the current engine can raise
					// events here.
					UnhookLayoutEngineEvents();
					if( !Deserializing )                                                                            {
						foreach( Element element in Elements )                                                      {
							if( element.FinalizedForContainer )                                                     {
								element.ContainerLayoutEngineChanging(this);
							}
						}
					}
					layoutEngine                        = value;
					if( layoutEngine != null )                                                                      {
						LayoutEngines.Register(layoutEngine.Name, layoutEngine.GetType());
					}
					if( !Deserializing )                                                                            {
						foreach( Element element in Elements )                                                      {
							if( element.FinalizedForContainer )                                                     {
								element.ContainerLayoutEngineChanged(this);
							}
						}
					}
					HookLayoutEngineEvents();
					RaisePropertyChangedEvent("LayoutEngine");
				}
			}
		}

        /// <summary>
        /// Gets or sets the current layout engine style for this container.
        /// </summary>
        [Hookable(false)]
        [Recordable(true)]
		[Category("Layout"), RefreshProperties(RefreshProperties.All), Browsable(true)]
		[TypeConverterAttribute(typeof(IxdaLio.DrariRix.Design.LayoutStyleConverter))]
		[Description("Sets the style for how the shapes will be laid out in this container.")]
		public string LayoutStyle {
			get {
				if( layoutEngine != null )                                                                          {
					return layoutEngine.Name;
				}
				return                                                          "None";
			}
			set {
				if( value != LayoutStyle )                                                                          {
					RaisePropertyChangingEvent("LayoutStyle");
					// A null, empty or "None" style removes the engine.
					if( value == null || value.Length == 0 || value == "None" )                                     {
						LayoutEngine                    = null;
					}
					else                                                                                            {
						ILayoutEngine		engine = LayoutEngines.CreateEngineInstance(value, this);
						LayoutEngine                    = engine;
						// Force-directed and radial layouts switch connector routing off.
						if( engine is ForceDirectedLayoutEngineBase || engine is RadialLayoutEngine )               {
							RoutingStyle                = "None";
						}
					}
					RaisePropertyChangedEvent("LayoutStyle");
				}
			}
		}

        /// <summary>
        /// Gets or sets a flag that specifies whether the container is in a locked state. When a container
        /// is locked then all contained elements are prevented from being removed or repositioned
        /// relative to each other (they can still change their position if the element is resized).
        /// Also, new elements are prevented from being added to the locked container.
        /// </summary>
		[Recordable(true)]
        [RefreshProperties(RefreshProperties.All)]
		[Category("Behavior"), Description("Flag that specifies whether the container is in " +
            "a locked state. When a container is locked then all contained elements are prevented from being " +
            "removed or repositioned relative to each other (they can still change their position if the " +
            "element is resized). Also, new elements are prevented from being added to the locked container.")]
		public virtual bool Locked {
			get {
				return locked;
			}
			set {
				if( locked != value )                                                                               {
					RaisePropertyChangingEvent("Locked");
					locked							= value;
					RaisePropertyChangedEvent("Locked");
				}
			}
		}

        /// <summary>
        /// Determines whether this element must perform any pre-rendering for correct appearance of the
        /// shadow. This property is read-only.
        /// </summary>
        [Browsable(false)]
		[Recordable(false)]
		public override bool NeedRenderShadow {
			get {
				if( !Disposed && !Disposing )                                                                       {
					if( base.NeedRenderShadow )                                                                     {
						return true;
					}
					foreach(Element element in elements)                                                           {
						if( element.Visible && element.NeedRenderShadow )                                           {
							return true;
						}
					}
				}

				return                                                  false;
			}
		}

        /// <summary>
        /// Gets or sets a flag that indicates that normalizing bounding rectangle is in progress.
        /// </summary>
        [Recordable(true)]
		protected bool NormalizingBoundingRectangle {
			get {
				return normalizingBoundingRectangle;
			}
			set {
				if( value != normalizingBoundingRectangle )                                                         {
					RaisePropertyChangingEvent("NormalizingBoundingRectangle");
					normalizingBoundingRectangle		= value;
					RaisePropertyChangedEvent("NormalizingBoundingRectangle");
				}
			}
		}

        /// <summary>
        /// Gets or sets the routing engine. Used to generate a route for connectors that are set to be
        /// routed automatically.
        /// </summary>
        [Recordable(false)]
        [TypeConverter(typeof(IxdaLio.DrariRix.Design.NoNameExpandableObjectConverter))]
        [Hookable(true)]
        [XmlIgnore]
		[Category("Layout"), RefreshProperties(RefreshProperties.All), Browsable(true)]
		[Description("Routing engine. Used to generate a route for connectors that are set to be routed " +
            "automatically.")]
        public IRoutingEngine RoutingEngine {
			get {
				return                                                  routingEngine;
			}
			set {
				if( value != routingEngine )                                                                        {
					RaisePropertyChangingEvent("RoutingEngine");
					UnhookRoutingEngineEvents();
					if( !Deserializing )                                                                            {
						foreach( Element element in Elements )                                                      {
							if( element.FinalizedForContainer )                                                     {
								element.ContainerRoutingEngineChanging(this);
							}
						}
					}
					routingEngine						= value;
					if( routingEngine != null )                                                                     {
						RoutingEngines.Register(routingEngine.Name, routingEngine.GetType());
					}
					if( !Deserializing )                                                                            {
						foreach( Element element in Elements )                                                      {
							if( element.FinalizedForContainer )                                                     {
								element.ContainerRoutingEngineChanged(this);
							}
						}
					}
					HookRoutingEngineEvents();
					RaisePropertyChangedEvent("RoutingEngine");
				}
			}
		}

        /// <summary>
        /// Gets or sets the current routing engine style for this page.
        /// </summary>
        [Hookable(false)]
		[Recordable(true)]
		[Category("Layout"), RefreshProperties(RefreshProperties.All), Browsable(true)]
		[TypeConverterAttribute(typeof(IxdaLio.DrariRix.Design.RoutingStyleConverter))]
		[Description("Sets the style for how the connectors will be routed on this page.")]
		public string RoutingStyle {
			get {
				if( RoutingEngine != null )                                                                         {
					return RoutingEngine.Name;
				}
				return                                                  "None";
			}
			set {
				if( value != RoutingStyle )                                                                         {
					RaisePropertyChangingEvent("RoutingStyle");
					if( value == null || value.Length == 0 || value == "None" )                                     {
						RoutingEngine                   = null;
					}
					else                                                                                            {
						IRoutingEngine		engine = RoutingEngines.CreateEngineInstance(value, this);
						RoutingEngine                   = engine;
					}

					RaisePropertyChangedEvent("RoutingStyle");
				}
			}
		}

        /// <summary>
        /// Gets or sets a hashtable used to save element locations for scaling.
        /// </summary>
        [Hookable(false)]
        [Recordable(true)]
		protected Hashtable SavedLocationsForScaling {
			get {
				return                                                  savedLocationsForScaling;
			}
			set {
				if( savedLocationsForScaling != value )                                                             {
					RaisePropertyChangingEvent("SavedLocationsForScaling");
					savedLocationsForScaling			    = value;
					RaisePropertyChangedEvent("SavedLocationsForScaling");
				}
			}
		}

        /// <summary>
        /// Gets or seta a hashtable used to save element sizes for scaling.
        /// </summary>
        [Hookable(false)]
        [Recordable(true)]
		protected Hashtable SavedSizesForScaling {
			get {
				return                                                  savedSizesForScaling;
			}
			set {
				if( savedSizesForScaling != value )                                                                 {
					RaisePropertyChangingEvent("SavedSizesForScaling");
					savedSizesForScaling	        = value;
					RaisePropertyChangedEvent("SavedSizesForScaling");
				}
			}
		}

        /// <summary>
        /// Gets the shape type for this element.
        /// </summary>
        [Recordable(false)]
        [Browsable(false)]
        public override ElementShapeType ShapeType {
            get {
                return ElementShapeType.TwoDimensional;
            }
        }

        /// <summary>
        /// Gets or sets the size of this element.
        /// </summary>
        public override IxdaLio.DrariRix.Geometry2D.Size2D Size {
            set {
                bool                    savedSizesApplicable = false;
                if( Size != value )                                                                                     {
                    // When saved scaling data exists and the container currently has an empty
                    // width or height, the saved sizes and locations are restored first. A
                    // container collapsed to zero size can then grow back without losing its
                    // children's proportions, since scaling from zero cannot recover them.
                    if( SavedSizesForScaling != null && SavedLocationsForScaling != null )                              {
                        if( Width.IsEmpty || Height.IsEmpty )                                                           {
                            BoundingRectangle           = Rectangle2D.FromCenter(BoundingRectangle.Center,
                                (Size2D)SavedSizesForScaling[this]);
                            foreach( Element element in Elements )                                                      {
                                element.BypassMoveCheck = true;
                                element.BypassScaleCheck = true;
                                try {
                                    element.Size        = (Size2D)SavedSizesForScaling[element];
                                    element.Location    = (Point2D)SavedLocationsForScaling[element];
                                }
                                finally {
                                    element.BypassMoveCheck = false;
                                    element.BypassScaleCheck = false;
                                }
                            }
                        }
                    }
                    // Saved data is kept only when the new size is non-empty. After the base
                    // setter has run, the tables are dropped as soon as any child with a non-empty
                    // size exists, so one restoration uses them up.
                    savedSizesApplicable                = !value.Width.IsEmpty && !value.Height.IsEmpty;
                }
                base.Size = value;
                if( savedSizesApplicable && !Width.IsEmpty && !Height.IsEmpty )                                         {
                    foreach( Element element in Elements )                                                              {
                        Size2D          size = element.Size;
                        if( !size.Width.IsEmpty && !size.Height.IsEmpty )                                               {
                            SavedSizesForScaling        = null;
                            SavedLocationsForScaling    = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the spacing description.
        /// </summary>
        [Hookable(true)]
        [Recordable(true)]
		[Description("Set of properties that determines the recommended distances between elements in " +
            "the container. These are used by the layout and routing engines.")]
        [Category("Layout")]
        public Spacing Spacing {
            // An inherited spacing object is refreshed from the container's spacing on every read.
            // Handlers are detached meanwhile so that the copy does not count as a local change.
            get {
                if( useContainerSpacing && Container != null )                                                      {
                    UnhookSpacingEvents();
                    Container.Spacing.CopyProperties(spacing);
                    HookSpacingEvents();
                }
                return spacing;
            }
            set {
                if( spacing != value || useContainerSpacing )                                                       {
				    if( value == null )                                                                             {
                        throw new ArgumentNullException("value");
                    }
				    RaisePropertyChangingEvent("Spacing");
                    UnhookSpacingEvents();
					// The replaced spacing object is handed to the disposal list of the root, or
					// of this element when it has a proxy owner, rather than being disposed at
					// once, since listeners may still hold it during the change events.
					if( spacing != null && spacing != value )                                                       {
					DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, spacing, false);
					}
				    spacing							= value;
				    useContainerSpacing				= false;
				    if( !Deserializing )                                                                            {
					    if( routingEngine != null )                                                                 {
						    routingEngine.ContainerSpacingChanged();
					    }
					    if( layoutEngine != null )                                                                  {
						    layoutEngine.ContainerSpacingChanged();
					    }
				    }
                    HookSpacingEvents();
				    RaisePropertyChangedEvent("Spacing");
                }
            }
        }
        /// <summary>
        /// Gets or sets the measurement unit type for this element.
        /// </summary>
        public override MeasurementUnitType UnitType                                                            {
            set {
                // The element collection's change events are held back while every child's unit
                // type is changed, and released once at the end.
                RaisePropertyChangingEvent("UnitType");
                base.UnitType                   = value;
                boundingRect.SetUnitType(value);

                Elements.DelayCollectionChangedEvent(true, true);
                foreach( Element element in Elements )                                                              {
                    element.UnitType            = value;
                }
                Elements.DelayCollectionChangedEvent(false, true);
                RaisePropertyChangedEvent("UnitType");
            }
        }

        #endregion
    }
}
