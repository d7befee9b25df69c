/*
 * Partial Page code that turns changes in its sub-objects (grids, rulers, guides, page size, view,
 * spacing, engines, selection) into page-level PropertyChanging/PropertyChanged events, raises
 * input and render events, converts page coordinates to world coordinates, and removes dynamic
 * guides. Most Changed handlers skip their side effects while Deserializing, but they still raise
 * the page event. Changing handlers snapshot state (lastUsedPageSize, lastSelectedElements) that
 * the matching Changed handler reads, so each Changing call must come before its Changed call.
 * Public Raise*Event methods first call the local On* method and then bubble the event up the
 * hierarchy when CanRaiseEvents allows it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
namespace IxdaLio.DrariRix
{
    public partial class Page : BaseObject, IElementContainer, ITraversableHierarchicalObject
    {
        // Methods
        protected virtual void OnElementsConnecting(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
        {
        }
        /// <summary>
        /// Empty virtual hooks for element connection, selection, size/position and visibility
        /// notifications; the page itself does nothing here, and derived pages override them to
        /// react.
        /// </summary>
        protected virtual void OnElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
        {
        }
        protected virtual void OnElementsDisconnecting(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
        {
        }
        protected virtual void OnElementSelectedStateChanged(Element element)
        {
        }
        protected virtual void OnElementSelectedStateChanging(Element element)
        {
        }
        protected virtual void OnElementSizePositionChanged(Element element)
        {
        }
        protected virtual void OnElementSizePositionChanging(Element element)
        {
        }
        protected virtual void OnElementVisibilityChanged(Element element)
        {
        }
        protected virtual void OnElementVisibilityChanging(Element element)
        {
        }
        /// <summary>
        /// Marks the guide outline properties for saving only outside deserialization, so loading a
        /// file does not flag loaded values as user changes. The Changed event is raised in both
        /// cases.
        /// </summary>
        protected virtual void OnGuideOutlinePropertiesChanged(object sender, StylePropertyValueChangedEventArgs e)
        {
            if (!Deserializing)
            {
                // needsSerialization is keyed by the page property name; the same pattern repeats
                // for grids, guides, rulers, page size, snapping and spacing.
                needsSerialization["GuideOutlineProperties"] = true;
            }
            RaisePropertyChangedEvent("GuideOutlineProperties");
        }
        protected virtual void OnGuideOutlinePropertiesChanging(object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangingEvent("GuideOutlineProperties");
        }
        protected virtual void OnHorizontalGridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["HorizontalGrid"] = true;
            }
            RaisePropertyChangedEvent("HorizontalGrid");
        }
        protected virtual void OnHorizontalGridPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("HorizontalGrid");
        }
        protected virtual void OnHorizontalGuidesCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["HorizontalGuides"] = true;
            }
            RaisePropertyChangedEvent("HorizontalGuides");
        }
        protected virtual void OnHorizontalGuidesCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("HorizontalGuides");
        }
        protected virtual void OnHorizontalRulerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["HorizontalRuler"] = true;
                // Only a case-insensitive match on RenderVisibility or Height changes how much
                // room the ruler takes, so only those two recompute the page bounding rectangle;
                // any other ruler property only marks the ruler for saving.
                if ((string.Compare(e.PropertyName, "RenderVisibility", true) == 0) || (string.Compare(e.PropertyName, "Height", true) == 0))
                {
                    // Replace discards the old bounding rectangle and uses the newly calculated
                    // one.
                    UpdatePageBoundingRectangle(CalculatePageBoundingRectangle(), CombineMode.Replace);
                }
            }
            RaisePropertyChangedEvent("HorizontalRuler");
        }
        protected virtual void OnHorizontalRulerPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("HorizontalRuler");
        }
        /// <summary>
        /// Looks up the KeyDown delegate in the Events list by its string key; the 'as' cast yields
        /// null for a missing or differently typed entry, and then nothing is called. The key and
        /// mouse On* methods below follow the same pattern.
        /// </summary>
        protected virtual void OnKeyDown(KeyEventArgs e)
        {
            if (CanRaiseEvents())
            {
                KeyEventHandler handler = Events["KeyDown"] as KeyEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnKeyPress(KeyPressEventArgs e)
        {
            if (CanRaiseEvents())
            {
                KeyPressEventHandler handler = Events["KeyPress"] as KeyPressEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnKeyUp(KeyEventArgs e)
        {
            if (CanRaiseEvents())
            {
                KeyEventHandler handler = Events["KeyUp"] as KeyEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        /// <summary>
        /// Layer changes are not flagged in needsSerialization here; they only raise the page-level
        /// Layers events.
        /// </summary>
        protected virtual void OnLayersCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangedEvent("Layers");
        }
        protected virtual void OnLayersCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("Layers");
        }
        /// <summary>
        /// Each element is told about the engine change before the page raises its own Changed
        /// event, so page listeners see elements that have already reacted.
        /// </summary>
        protected virtual void OnLayoutEnginePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                foreach (Element element in Elements)
                {
                    element.ContainerLayoutEnginePropertyChanged(this, e);
                }
            }
            RaisePropertyChangedEvent("LayoutEngine");
        }
        protected virtual void OnLayoutEnginePropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            // The page-level Changing event is raised before the elements are told, which mirrors
            // the Changed order and nests the element notifications inside the page's event pair.
            RaisePropertyChangingEvent("LayoutEngine");
            if (!Deserializing)
            {
                foreach (Element element in Elements)
                {
                    element.ContainerLayoutEnginePropertyChanging(this, e);
                }
            }
        }
        protected virtual void OnMouseDown(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["MouseDown"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnMouseEnter(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["MouseEnter"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnMouseHover(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["MouseHover"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnMouseLeave(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["MouseLeave"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnMouseMove(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["MouseMove"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnMouseUp(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["MouseUp"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        protected virtual void OnMouseWheel(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["MouseWheel"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
        /// <summary>
        /// Handles each PageSize sub-property separately and then compares against
        /// lastUsedPageSize, the snapshot taken in OnPageSizePropertyChanging, to decide whether
        /// the engines, the hit-testing grid and the elements must hear about a logical-size or
        /// scale change.
        /// </summary>
        protected virtual void OnPageSizePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["PageSize"] = true;
                if (e.PropertyName == "DisplaySize")
                {
                    // During a bulk update the bounding rectangle and pad area work is deferred by
                    // setting two flags instead of running once per change.
                    if (!BulkUpdate)
                    {
                        UpdatePageBoundingRectangle(CalculatePageBoundingRectangle(), CombineMode.Replace);
                        PageView.NormalizePadArea();
                    }
                    else
                    {
                        needUpdatePageBoundingRectangleAfterBulkUpdate = true;
                        needNormalizePadAreaAfterBulkUpdate = true;
                    }
                }
                else if (e.PropertyName == "Scale")
                {
                    // ClearCache is given a separate collection built from Elements rather than
                    // Elements itself.
                    SimpleElementCollection elements = new SimpleElementCollection(Elements);
                    PageFunctionality.ClearCache(elements, true);
                }
                else if (e.PropertyName == "LogicalSize")
                {
                    // A new logical size invalidates both cached transform directions, so both
                    // entries are dropped together; the next lookup rebuilds them.
                    Cache.Remove("ContainerToCartesianTransforms");
                    Cache.Remove("CartesianToContainerTransforms");
                }
                // LogicalSize and Scale are checked separately, so a change to both notifies the
                // engines and also the hit-testing grid and the elements.
                if (lastUsedPageSize.LogicalSize != PageSize.LogicalSize)
                {
                    if (routingEngine != null)
                    {
                        routingEngine.ContainerSizeChanged();
                    }
                    if (layoutEngine != null)
                    {
                        layoutEngine.ContainerSizeChanged();
                    }
                }
                if (lastUsedPageSize.Scale != PageSize.Scale)
                {
                    if (hitTestingGrid != null)
                    {
                        hitTestingGrid.PageScaleChanged();
                    }
                    foreach (Element element2 in Elements)
                    {
                        element2.PageScaleChanged();
                    }
                }
            }
            RaisePropertyChangedEvent("PageSize");
        }
        protected virtual void OnPageSizePropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                // Clones the current PageSize before it changes; the Changed handler compares this
                // copy with the new value. Not taken while deserializing, which matches the
                // Changed handler skipping its comparison then.
                lastUsedPageSize = PageSize.Clone() as PageSize;
            }
            RaisePropertyChangingEvent("PageSize");
        }
        /// <summary>
        /// Only ZoomLevel and ZoomOption are forwarded as page events; any other view property is
        /// ignored here.
        /// </summary>
        protected virtual void OnPageViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ZoomLevel")
            {
                RaisePropertyChangedEvent("ZoomLevel");
                if (!Deserializing)
                {
                    // Notifications about the zoom change run inside one BeginUpdate/EndUpdate
                    // pair, so the grid and all elements update as a batch.
                    BeginUpdate(true, false, false);
                    try
                    {
                        if (hitTestingGrid != null)
                        {
                            hitTestingGrid.PageZoomLevelChanged();
                        }
                        foreach (Element element in Elements)
                        {
                            element.PageZoomLevelChanged();
                        }
                        // The return leaves the method from inside try, but the finally block
                        // still calls EndUpdate, so the update pair stays balanced even if a
                        // notification throws.
                        return;
                    }
                    finally
                    {
                        EndUpdate(true, false, false);
                    }
                }
            }
            else if (e.PropertyName == "ZoomOption")
            {
                RaisePropertyChangedEvent("ZoomOption");
            }
        }
        protected virtual void OnPageViewPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ZoomLevel")
            {
                RaisePropertyChangingEvent("ZoomLevel");
            }
            else if (e.PropertyName == "ZoomOption")
            {
                RaisePropertyChangingEvent("ZoomOption");
            }
        }
        protected override void OnPropertyChanged(BaseObject source, PropertyChangedEventArgs e)
        {
            // Only elements whose Container is this page are forwarded to the routing and layout
            // engines; changes bubbling up from deeper or foreign objects skip the engines and go
            // only to the base handler.
            if (!Deserializing && ((source is Element) && ((source as Element).Container == this)))
            {
                if (routingEngine != null)
                {
                    routingEngine.ElementPropertyChanged(source as Element, e);
                }
                if (layoutEngine != null)
                {
                    layoutEngine.ElementPropertyChanged(source as Element, e);
                }
            }
            base.OnPropertyChanged(source, e);
        }
        protected virtual void OnRemoveElement(Element element)
        {
        }
        /// <summary>
        /// Chooses a new active page before this page leaves the document, but only when this page
        /// is the active one and the document is not loading.
        /// </summary>
        protected virtual void OnRemoveFromDocument(Document document)
        {
            if (!document.Deserializing && (document.ActivePage == this))
            {
                int index = document.Pages.IndexOf(this);
                // Because IndexOf returned 0 the page is still in the list, so index 1 is the page
                // after it. For pages [A,B,C], removing active A activates B, removing active B or
                // C activates A, and removing the only page leaves no active page.
                if (index == 0)
                {
                    if (document.Pages.Count != 1)
                    {
                        document.ActivePageIndex = index + 1;
                    }
                    else
                    {
                        document.ActivePage = null;
                    }
                }
                else
                {
                    document.ActivePageIndex = 0;
                }
            }
        }
        protected virtual void OnRemoveFromDocumentComplete(Document document)
        {
        }
        protected virtual void OnRoutingEnginePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                foreach (Element element in Elements)
                {
                    element.ContainerRoutingEnginePropertyChanged(this, e);
                }
            }
            RaisePropertyChangedEvent("RoutingEngine");
        }
        protected virtual void OnRoutingEnginePropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("RoutingEngine");
            if (!Deserializing)
            {
                foreach (Element element in Elements)
                {
                    element.ContainerRoutingEnginePropertyChanging(this, e);
                }
            }
        }
        protected virtual void OnSelectedElementsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (!Deserializing)
            {
                // A Refresh with no element is treated as a whole-collection replacement, compared
                // with the snapshot from the Changing handler.
                if ((e.Action == CollectionChangeAction.Refresh) && (e.Element == null))
                {
                    int previousCount = lastSelectedElements.Count;
                    int count = SelectedElements.Count;
                    // The threshold mode turns on only when the selection grew by more than one,
                    // now exceeds SelectedElementThreshold and was not already on. If the
                    // threshold were 30, going from 2 to 40 selected elements switches it on,
                    // while growing one by one from 30 to 31 does not.
                    if (((count - previousCount) > 1) && ((count > SelectedElementThreshold) && !UseSelectedElementThreshold))
                    {
                        UseSelectedElementThreshold = true;
                        foreach (Element element in lastSelectedElements)
                        {
                            // Previously selected elements that draw any point handles are
                            // repainted so their handles reflect the new mode.
                            if ((element.Behavior.ShowInSelectedState & ShowElementAttributes.AllPoints) != ShowElementAttributes.None)
                            {
                                element.Invalidate();
                            }
                        }
                    }
                    else
                    {
                        if (count == 0)
                        {
                            // Clearing the selection entirely leaves threshold mode, so the next
                            // large selection can trigger it again.
                            UseSelectedElementThreshold = false;
                        }
                    }
                }
                else if ((e.Action == CollectionChangeAction.Add) && ((SelectedElements.Count > 1) && (SelectedElements.IndexOf((Element)e.Element) == (SelectedElements.Count - 1))))
                {
                    SelectedElements[SelectedElements.Count - 2].Invalidate();
                }
                else
                {
                    // After a removal, the element that is now last is repainted to show its new
                    // position.
                    if ((e.Action == CollectionChangeAction.Remove) && (SelectedElements.Count > 0))
                    {
                        SelectedElements[SelectedElements.Count - 1].Invalidate();
                    }
                }
            }
            // The snapshot is only valid for one Changing/Changed pair and is released once the
            // change is handled.
            lastSelectedElements = null;
            RaisePropertyChangedEvent("SelectedElements");
        }
        protected virtual void OnSelectedElementsCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("SelectedElements");
            // Copies the selection after raising the Changing event, so the snapshot holds the
            // collection as it stands just before the change is applied.
            lastSelectedElements = new SimpleElementCollection(SelectedElements);
        }
        protected virtual void OnSnappingPointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["SnappingPoints"] = true;
            }
            RaisePropertyChangedEvent("SnappingPoints");
        }
        protected virtual void OnSnappingPointsCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("SnappingPoints");
        }
        protected virtual void OnSnappingStrengthCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["SnappingStrength"] = true;
            }
            RaisePropertyChangedEvent("SnappingStrength");
        }
        protected virtual void OnSnappingStrengthCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("SnappingStrength");
        }
        protected virtual void OnSpacingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["Spacing"] = true;
                // Dynamic guides were removed in the Changing handler when BetweenElements
                // changes; they are rebuilt here with the new spacing.
                if (e.PropertyName == "BetweenElements")
                {
                    BuildDynamicGuides();
                }
                // Both engines hear about every spacing change, whichever sub-property it was.
                if (routingEngine != null)
                {
                    routingEngine.ContainerSpacingChanged();
                }
                if (layoutEngine != null)
                {
                    layoutEngine.ContainerSpacingChanged();
                }
                // Only a connector-spacing change reroutes lines, and only lines flagged
                // RerouteAutomatically; other lines keep their path.
                if ((e.PropertyName == "BetweenElementAndConnector") && (routingEngine != null))
                {
                    foreach (Element element in Elements)
                    {
                        if (element is ElementRoutingLine)
                        {
                            ElementRoutingLine routingLine = element as ElementRoutingLine;
                            if (routingLine.RerouteAutomatically)
                            {
                                routingLine.Reroute(false);
                            }
                        }
                    }
                }
            }
            RaisePropertyChangedEvent("Spacing");
        }
        protected virtual void OnSpacingPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            // Guides built from the old BetweenElements spacing are cleared before it changes, so
            // none are left at stale positions.
            if (!Deserializing && (e.PropertyName == "BetweenElements"))
            {
                RemoveAllDynamicGuides();
            }
            RaisePropertyChangingEvent("Spacing");
        }
        protected virtual void OnVerticalGridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["VerticalGrid"] = true;
            }
            RaisePropertyChangedEvent("VerticalGrid");
        }
        protected virtual void OnVerticalGridPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("VerticalGrid");
        }
        protected virtual void OnVerticalGuidesCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["VerticalGuides"] = true;
            }
            RaisePropertyChangedEvent("VerticalGuides");
        }
        protected virtual void OnVerticalGuidesCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("VerticalGuides");
        }
        protected virtual void OnVerticalRulerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["VerticalRuler"] = true;
                // Same rule as the horizontal ruler: a case-insensitive match on RenderVisibility
                // or Height triggers the bounding rectangle recalculation.
                if ((string.Compare(e.PropertyName, "RenderVisibility", true) == 0) || (string.Compare(e.PropertyName, "Height", true) == 0))
                {
                    UpdatePageBoundingRectangle(CalculatePageBoundingRectangle(), CombineMode.Replace);
                }
            }
            RaisePropertyChangedEvent("VerticalRuler");
        }
        protected virtual void OnVerticalRulerPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("VerticalRuler");
        }
        /// <summary>
        /// With a scale value of exactly 1.0 the same primitive instance is returned, so callers
        /// must not assume a copy; otherwise a clone is scaled by the inverted scale about
        /// Point2D.Empty. If the inverted value were 0.5, a point at (10,20) in the clone would end
        /// at (5,10).
        /// </summary>
        public IGeometryPrimitive PageToWorld(IGeometryPrimitive primitive)
        {
            if (PageSize.Scale.Value != 1.0)
            {
                float sx = (float)PageSize.Scale.Invert().Value;
                IGeometryPrimitive resultPrimitive = (IGeometryPrimitive)primitive.Clone();
                resultPrimitive.Scale(sx, sx, Point2D.Empty);
                return resultPrimitive;
            }
            return primitive;
        }
        public Point2D PageToWorld(Point2D point)
        {
            return PageSize.Scale.ScaledToOriginal(point);
        }
        /// <summary>
        /// Throws on a null array. At scale 1.0 the input array itself is returned; otherwise a new
        /// array of the same length holds each point converted with ScaledToOriginal.
        /// </summary>
        public Point2D[] PageToWorld(Point2D[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            if (PageSize.Scale.Value == 1.0)
            {
                return points;
            }
            Point2D[] result = new Point2D[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                result[i] = PageSize.Scale.ScaledToOriginal(points[i]);
            }
            return result;
        }
        public Rectangle2D PageToWorld(Rectangle2D rect)
        {
            return PageSize.Scale.ScaledToOriginal(rect);
        }
        public Size2D PageToWorld(Size2D size)
        {
            return PageSize.Scale.ScaledToOriginal(size);
        }
        public IMeasurementUnit PageToWorld(IMeasurementUnit value)
        {
            return PageSize.Scale.ScaledToOriginal(value);
        }
        public MeasurementUnit PageToWorld(MeasurementUnit value)
        {
            return PageSize.Scale.ScaledToOriginal(value);
        }
        public void RaiseActivatedEvent()
        {
            RaiseActivatedEvent(true);
        }
        /// <summary>
        /// OnActivated always runs, so local handlers fire even when bubbleEvent is false; the
        /// event travels up the hierarchy only if bubbleEvent is true and CanRaiseEvents allows it.
        /// The Activating, Deactivated and Deactivating variants follow the same rule.
        /// </summary>
        public void RaiseActivatedEvent(bool bubbleEvent)
        {
            OnActivated(System.EventArgs.Empty);
            if (bubbleEvent && CanRaiseEvents())
            {
                BubbleEvent(this, "Activated", System.EventArgs.Empty);
            }
        }
        public void RaiseActivatingEvent()
        {
            RaiseActivatingEvent(true);
        }
        public void RaiseActivatingEvent(bool bubbleEvent)
        {
            OnActivating(System.EventArgs.Empty);
            if (bubbleEvent && CanRaiseEvents())
            {
                BubbleEvent(this, "Activating", System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// Click always bubbles when CanRaiseEvents allows it; there is no flag to keep it local.
        /// </summary>
        public void RaiseClickEvent(DiagramMouseEventArgs e)
        {
            OnClick(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "Click", e);
            }
        }
        /// <summary>
        /// Uses one static handler shared by every page, passing the owner page as sender and its
        /// DiagramHostInstanceId in the arguments so listeners can tell hosts apart.
        /// </summary>
        [Description("Raises the ContextMenuFilter event for all page context menus.")]
        private static void RaiseContextMenuFilter(Page menuOwner, IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
        {
            if (contextMenuFilterHandler != null)
            {
                contextMenuFilterHandler(menuOwner, new ContextMenuFilterArgs(menuOwner.DiagramHostInstanceId, activeObjects, context, interactiveLogicalLocation, menu));
            }
        }
        public void RaiseDeactivatedEvent()
        {
            RaiseDeactivatedEvent(true);
        }
        public void RaiseDeactivatedEvent(bool bubbleEvent)
        {
            OnDeactivated(System.EventArgs.Empty);
            if (bubbleEvent && CanRaiseEvents())
            {
                BubbleEvent(this, "Deactivated", System.EventArgs.Empty);
            }
        }
        public void RaiseDeactivatingEvent()
        {
            RaiseDeactivatingEvent(true);
        }
        public void RaiseDeactivatingEvent(bool bubbleEvent)
        {
            OnDeactivating(System.EventArgs.Empty);
            if (bubbleEvent && CanRaiseEvents())
            {
                BubbleEvent(this, "Deactivating", System.EventArgs.Empty);
            }
        }
        public void RaiseDoubleClickEvent(DiagramMouseEventArgs e)
        {
            OnDoubleClick(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "DoubleClick", e);
            }
        }
        /// <summary>
        /// The drag events are only raised locally and are not bubbled.
        /// </summary>
        public void RaiseDragDropEvent(DiagramDragEventArgs e)
        {
            OnDragDrop(e);
        }
        public void RaiseDragEnterEvent(DiagramDragEventArgs e)
        {
            OnDragEnter(e);
        }
        public void RaiseDragLeaveEvent(DiagramDragEventArgs e)
        {
            OnDragLeave(e);
        }
        public void RaiseDragOverEvent(DiagramDragEventArgs e)
        {
            OnDragOver(e);
        }
        /// <summary>
        /// Each Draw* raiser wraps the engine in a new RenderEventArgs so handlers can draw with
        /// the same engine at that stage of rendering.
        /// </summary>
        protected void RaiseDrawBackgroundCompleteEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawBackgroundComplete(e);
        }
        protected void RaiseDrawGridlinesCompleteEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawGridlinesComplete(e);
        }
        protected void RaiseDrawGuidesCompleteEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawGuidesComplete(e);
        }
        protected void RaiseDrawHorizontalRulerCompleteEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawHorizontalRulerComplete(e);
        }
        protected void RaiseDrawingBackgroundEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawingBackground(e);
        }
        protected void RaiseDrawingGridlinesEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawingGridlines(e);
        }
        protected void RaiseDrawingGuidesEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawingGuides(e);
        }
        protected void RaiseDrawingHorizontalRulerEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawingHorizontalRuler(e);
        }
        protected void RaiseDrawingRulersCrossbarBoxEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawingRulersCrossbarBox(e);
        }
        protected void RaiseDrawingVerticalRulerEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawingVerticalRuler(e);
        }
        protected void RaiseDrawRulersCrossbarBoxCompleteEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawRulersCrossbarBoxComplete(e);
        }
        protected void RaiseDrawVerticalRulerCompleteEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            OnDrawVerticalRulerComplete(e);
        }
        /// <summary>
        /// OnKeyDown checks CanRaiseEvents itself, and the same check gates bubbling, so when
        /// events are blocked neither local nor bubbled handlers run.
        /// </summary>
        public void RaiseKeyDownEvent(KeyEventArgs e)
        {
            OnKeyDown(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "KeyDown", e);
            }
        }
        public void RaiseKeyPressEvent(KeyPressEventArgs e)
        {
            OnKeyPress(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "KeyPress", e);
            }
        }
        public void RaiseKeyUpEvent(KeyEventArgs e)
        {
            OnKeyUp(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "KeyUp", e);
            }
        }
        public void RaiseMouseDownEvent(DiagramMouseEventArgs e)
        {
            OnMouseDown(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "MouseDown", e);
            }
        }
        public void RaiseMouseEnterEvent(DiagramMouseEventArgs e)
        {
            OnMouseEnter(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "MouseEnter", e);
            }
        }
        public void RaiseMouseHoverEvent(DiagramMouseEventArgs e)
        {
            OnMouseHover(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "MouseHover", e);
            }
        }
        public void RaiseMouseLeaveEvent(DiagramMouseEventArgs e)
        {
            OnMouseLeave(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "MouseLeave", e);
            }
        }
        public void RaiseMouseMoveEvent(DiagramMouseEventArgs e)
        {
            OnMouseMove(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "MouseMove", e);
            }
        }
        public void RaiseMouseUpEvent(DiagramMouseEventArgs e)
        {
            OnMouseUp(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "MouseUp", e);
            }
        }
        public void RaiseMouseWheelEvent(DiagramMouseEventArgs e)
        {
            OnMouseWheel(e);
            if (CanRaiseEvents())
            {
                BubbleEvent(this, "MouseWheel", e);
            }
        }
        /// <summary>
        /// Drops selected elements that no longer belong to this page. The index advances only when
        /// an element is kept, because a removal shifts the later items down. With [A(other page),
        /// B(this page)], A is removed, B moves to index 0 and is checked next, then the index
        /// reaches 1 and the loop ends.
        /// </summary>
        protected virtual void RefreshElementSelections()
        {
            int index = 0;
            while (index < SelectedElements.Count)
            {
                Element elem = SelectedElements[index];
                if (elem.Page != this)
                {
                    SelectedElements.Remove(SelectedElements[index]);
                }
                else
                {
                    index++;
                }
            }
        }
        protected void RemoveAllDynamicGuides()
        {
            HorizontalDynamicGuides.Clear();
            VerticalDynamicGuides.Clear();
        }
        /// <summary>
        /// Guides are looked up by location, and only a DynamicGuide there is touched. When
        /// RemoveElement returns false the guide itself is taken out of the collection.
        /// </summary>
        protected void RemoveDynamicGuide(GuideCollection guides, Element element, MeasurementUnit location)
        {
            DynamicGuide guide = guides[location] as DynamicGuide;
            if ((guide != null) && !guide.RemoveElement(element))
            {
                guides.Remove(guide);
            }
        }
        /// <summary>
        /// Removes the element from the six dynamic guides that can be tied to it: its centre on
        /// each axis and, on each side, one element-spacing plus half a default element size beyond
        /// its world bounds. With bounds from 100 to 200 on X, a BetweenElements width of 20 and a
        /// default width of 60, the horizontal locations are 150, 250 (200+20+30) and 50
        /// (100-20-30).
        /// </summary>
        protected internal void RemoveDynamicGuides(Element element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // Guide locations are world coordinates, so the element's container-relative bounds
            // are converted before the positions are computed.
            Rectangle2D bounds = CoordinateConverter.ContainerToWorld(element, element.Bounds).Bounds;
            Point2D center = bounds.Center;
            RemoveDynamicGuide(HorizontalDynamicGuides, element, center.X);
            RemoveDynamicGuide(VerticalDynamicGuides, element, center.Y);
            Size2D defaultElementSizeToInitializeCoordinates = element.GetDefaultElementSizeToInitializeCoordinates();
            RemoveDynamicGuide(HorizontalDynamicGuides, element, ((bounds.Right + Spacing.BetweenElements.Width) + (defaultElementSizeToInitializeCoordinates.Width / 2.0)));
            RemoveDynamicGuide(HorizontalDynamicGuides, element, ((bounds.Left - Spacing.BetweenElements.Width) - (defaultElementSizeToInitializeCoordinates.Width / 2.0)));
            RemoveDynamicGuide(VerticalDynamicGuides, element, ((bounds.Bottom + Spacing.BetweenElements.Height) + (defaultElementSizeToInitializeCoordinates.Height / 2.0)));
            RemoveDynamicGuide(VerticalDynamicGuides, element, ((bounds.Top - Spacing.BetweenElements.Height) - (defaultElementSizeToInitializeCoordinates.Height / 2.0)));
        }
        /// <summary>
        /// documentBeingChanged suppresses the Document and hierarchy events and keeps the document
        /// field; OnRemoveFromDocument always runs so the active page can be moved on.
        /// </summary>
        internal void RemoveFromDocument(Document document)
        {
            if (!documentBeingChanged)
            {
                RaisePropertyChangingEvent("Document");
                RaiseHierarchyChangingEvent();
            }
            OnRemoveFromDocument(document);
            if (!documentBeingChanged)
            {
                this.document = null;
            }
        }
        /// <summary>
        /// Raises the Changed pair in the reverse order of the Changing pair in RemoveFromDocument,
        /// so the two event pairs nest.
        /// </summary>
        internal void RemoveFromDocumentComplete(Document document)
        {
            OnRemoveFromDocumentComplete(document);
            if (!documentBeingChanged)
            {
                RaiseHierarchyChangedEvent();
                RaisePropertyChangedEvent("Document");
            }
        }
        /// <summary>
        /// Draws under SyncObject in a fixed order from back to front: background, gridlines,
        /// guides, contents, then rulers, so rulers end up on top of the elements. OnStartRendering
        /// and OnFinishRendering bracket the whole pass.
        /// </summary>
        public override void Render(IRenderEngine engine)
        {
            lock (SyncObject)
            {
                engine.OnStartRendering(this);
                DrawBackground(engine);
                DrawGridlines(engine);
                DrawGuides(engine);
                DrawContents(engine);
                DrawRulers(engine);
                engine.OnFinishRendering(this);
            }
        }
        /// <summary>
        /// Passes true as the second argument to the two-argument overload.
        /// </summary>
        public void SelectElementsByBounds(Rectangle2D bounds)
        {
            SelectElementsByBounds(bounds, true);
        }
    }
}
