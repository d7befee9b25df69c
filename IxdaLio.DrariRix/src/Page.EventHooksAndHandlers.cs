/*
 * Page keeps its clone references, hit-test queries, designer properties and child-object events
 * in step with its elements, layers and settings. FixupReferences walks an original container and
 * its clone side by side after cloning and copies layer membership and connections by matching
 * indexes. InstantiateFields builds the rulers, grids, guides, collections and size and
 * presentation objects, and only then subscribes to their change events through the Hook methods.
 * The handlers turn child notifications into Page "changing" and "changed" events and keep the
 * page bounding rectangle current. The rectangle update for a removed element depends on bounds
 * stored by the Changing handler and read by the Changed handler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.ToolBox;
using DorneNor;

namespace IxdaLio.DrariRix
{
    public partial class Page : BaseObject, IElementContainer, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable
    {
        #region Overridable methods

        /// <summary>
        /// Rebuilds references that a clone does not carry over by itself: layer membership and
        /// connection-to-plug links. The original and the clone are matched purely by position, so
        /// the clone's element, layer, connection point and plug point collections must have the
        /// same count and order as the original's. For example, the third original element is
        /// paired with the third clone.
        /// </summary>
        protected virtual void FixupReferences(IElementContainer container, IElementContainer containerClone)
        {
            if (container == null) { throw new ArgumentNullException("container"); }
            if (containerClone == null) { throw new ArgumentNullException("containerClone"); }

            // Layers belong to the page, so the owning page is needed on both sides: the container
            // itself if it is a Page, otherwise the Page of the container element.
            Page pageManager = null;
            if (container is Page)
            {
                pageManager = container as Page;
            }
            else if (container is Element)
            {
                pageManager = (container as Element).Page;
            }

            Page pageManagerClone = null;
            if (containerClone is Page)
            {
                pageManagerClone = containerClone as Page;
            }
            else if (containerClone is Element)
            {
                pageManagerClone = (containerClone as Element).Page;
            }

            foreach (Element element in container.Elements)
            {
                // This index pairing is how the code finds each element's clone: the clone at the
                // same index as the original element.
                Element elementClone = containerClone.Elements[container.Elements.IndexOf(element)];

                // STEP 1: fixup layer-element references

                if (element.LayerCount > 0)
                {
                    foreach (Layer layer in element.Layers)
                    {
                        // The original layer's index in the original page is reused in the clone
                        // page. For example, if the element is on the layer at index 2 of the
                        // original page, its clone is added to the layer at index 2 of the clone
                        // page.
                        elementClone.Layers.Add(pageManagerClone.Layers[pageManager.Layers.IndexOf(layer)]);
                    }
                }

                // STEP 2: fixup connection point-plug point references

                if (element.ConnectionPoints != null)
                {
                    foreach (ConnectionPoint connectionPoint in element.ConnectionPoints)
                    {
                        if (connectionPoint.ConnectionsCount != 0)
                        {
                            foreach (PlugPoint referencedPlugPoint in connectionPoint.Connections)
                            {
                                // Each plug point belongs to some other element. The clone of that
                                // owner is looked up inside the clone page, so connections that
                                // cross containers resolve to cloned elements rather than to the
                                // originals.
                                Element referencedElementClone = FindClonedElement(referencedPlugPoint.Owner, pageManagerClone);

                                // The clone's connection point sits at the same index as the
                                // original connection point. It is linked to the plug point that
                                // sits at the same index on the cloned owner as the original plug
                                // point does on its owner.
                                elementClone.ConnectionPoints[element.ConnectionPoints.IndexOf(connectionPoint)]
                                    .Connections.Add(referencedElementClone.PlugPoints[referencedPlugPoint.Owner.PlugPoints.IndexOf(referencedPlugPoint)]);
                            } // foreach
                        }
                    } // foreach
                }

                // STEP 3: do recursion if necessary

                if (element is IElementContainer)
                {
                    // Nested containers are processed with the same rules. Each nested level
                    // resolves its pages again from the element's Page.
                    FixupReferences(element as IElementContainer, elementClone as IElementContainer);
                }
            } // foreach
        }

        /// <summary>
        /// Serves hierarchical traversal. Each supported child type has exactly one child, the
        /// collection itself, so index must be 0. The checks use Equals or IsSubclassOf so that
        /// derived collection types also match. ContainerElementCollection is tested first and
        /// returns Elements.
        /// </summary>
        public override BaseObject GetChild(int index, Type type)
        {
            if (type.Equals(typeof(ContainerElementCollection)) || type.IsSubclassOf(typeof(ContainerElementCollection)))
            {
                if (index != 0)
                {
                    throw new ArgumentOutOfRangeException("index", index, "Only one child object of ContainerElementCollection type. 'index' must be 0");
                }
                return Elements;
            }

            // Any type that is neither a layer collection nor an element collection, nor derived
            // from one, is rejected here.
            if (!type.Equals(typeof(PageLayerCollection)) && !type.IsSubclassOf(typeof(PageLayerCollection)))
            {
                throw new ArgumentOutOfRangeException("type", type, "Specified type does not match supported types for children objects");
            }

            if (index != 0)
            {
                throw new ArgumentOutOfRangeException("index", index, "Only one child object of PageLayerCollection type. 'index' must be 0");
            }
            return Layers;
        }

        /// <summary>
        /// Returns 1 for either supported collection type, matching GetChild, which accepts only
        /// index 0. Any other type throws instead of returning 0.
        /// </summary>
        public override int GetChildCount(Type type)
        {
            if (!type.Equals(typeof(ContainerElementCollection)) && !type.IsSubclassOf(typeof(ContainerElementCollection)) &&
                !type.Equals(typeof(PageLayerCollection)) && !type.IsSubclassOf(typeof(PageLayerCollection)))
            {
                throw new ArgumentOutOfRangeException("type", type, "Specified type does not match supported types for children objects");
            }
            return 1;
        }

        public virtual PageClippingData GetClippingData()
        {
            // A new PageClippingData is built from the current page on every call. Nothing is
            // cached.
            return new PageClippingData(this);
        }

        /// <summary>
        /// Returns the elements whose bounds, converted from world to page coordinates, fall inside
        /// the given page-space rectangle. Because &amp;&amp; binds tighter than ||, full
        /// containment always qualifies, and intersection alone qualifies only when partialOK is
        /// true. For example, an element half outside the bounds is returned only with partialOK
        /// set.
        /// </summary>
        public SimpleElementCollection GetElementsByBounds(Rectangle2D bounds, bool partialOK)
        {
            SimpleElementCollection foundElements = new SimpleElementCollection();

            IList elementsToTest = Elements;
            // When a hit-testing grid exists, only the candidates it returns for these bounds are
            // tested. Without a grid, every element in Elements is tested. An empty input set
            // yields an empty collection, not null.
            if (this.HitTestingGrid != null)
            {
                elementsToTest = this.HitTestingGrid.GetElementsForHitTesting(bounds);
            }

            for (int i = 0; i < elementsToTest.Count; i++)
            {
                Element element = (Element)elementsToTest[i];
                Rectangle2D elementBounds = WorldToPage(element.Bounds);
                if (partialOK && bounds.IntersectsWith(elementBounds) || bounds.Contains(elementBounds))
                {
                    foundElements.Add(element);
                }
            }

            return foundElements;
        }

        /// <summary>
        /// Hides the LayoutEngine and RoutingEngine entries from property browsers when no engine
        /// is set, or when the engine exposes no properties under the same attribute filter. All
        /// other descriptors pass through unchanged.
        /// </summary>
        protected internal override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Attribute[] filter)
        {
            ArrayList properties = new ArrayList(base.GetProperties(context, filter));

            // The loop runs backwards so that RemoveAt(i) shifts only entries that have already
            // been visited.
            for (int i = properties.Count - 1; i >= 0; i--)
            {
                PropertyDescriptor property = properties[i] as PropertyDescriptor;
                bool removeProperty = false;

                if (property.Name == "LayoutEngine")
                {
                    removeProperty = LayoutEngine == null;
                    if (LayoutEngine != null)
                    {
                        removeProperty = TypeDescriptor.GetProperties(LayoutEngine, filter).Count == 0;
                    }
                }
                else if (property.Name == "RoutingEngine")
                {
                    removeProperty = RoutingEngine == null;
                    if (RoutingEngine != null)
                    {
                        removeProperty = TypeDescriptor.GetProperties(RoutingEngine, filter).Count == 0;
                    }
                }

                if (removeProperty)
                {
                    properties.RemoveAt(i);
                }
            }

            return new PropertyDescriptorCollection(properties.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);
        }

        public MeasurementUnit GetRulerGridUnit(System.Windows.Forms.Orientation orientation)
        {
            // Any orientation other than Vertical selects the horizontal ruler. The interval is
            // taken at 100% zoom with the page's scale, so it does not depend on the current view
            // zoom.
            Ruler ruler = orientation == System.Windows.Forms.Orientation.Vertical ? VerticalRuler : HorizontalRuler;
            return ruler.GetMinorTickInterval(new ZoomLevel(PredefinedZoomValue.Zoom_100), this.PageSize.Scale);
        }

        public override Type GetSupportedChildType(int index)
        {
            // Index 0 is the element collection and index 1 the layer collection, matching the
            // count of 2 from GetSupportedChildTypeCount and the two types GetChild accepts.
            switch (index)
            {
                case 0:
                    return typeof(ContainerElementCollection);
                case 1:
                    return typeof(PageLayerCollection);
                default:
                    throw new ArgumentOutOfRangeException("index", index, "Only 2 child types are supported. 'index' must be either 0 or 1");
            }
        }

        public override int GetSupportedChildTypeCount()
        {
            return 2;
        }

        public Element HitTestContainedElement(Point2D point)
        {
            // Shortcut that hit-tests with MeasurementUnit.Empty as the padding.
            return HitTestContainedElement(point, MeasurementUnit.Empty);
        }

        /// <summary>
        /// Returns the first element, in candidate order, whose HitTest accepts the point with the
        /// given padding, or null when none does. Order therefore decides which of several
        /// overlapping elements wins.
        /// </summary>
        public virtual Element HitTestContainedElement(Point2D point, IMeasurementUnit padWidth)
        {
            ICollection elementsToTest = Elements;
            bool checkVisibility = true;
            if (this.HitTestingGrid != null)
            {
                // With a grid, the candidates come from the grid for this point and padding, and
                // the element's Visible flag is not checked. Without a grid, hidden elements are
                // skipped.
                elementsToTest = this.HitTestingGrid.GetElementsForHitTesting(point, padWidth);
                checkVisibility = false;
            }

            foreach (Element element in elementsToTest)
            {
                if (!checkVisibility || element.Visible)
                {
                    if (element.HitTest(point, padWidth))
                    {
                        return element;
                    }
                }
            }

            return null;
        }

        public void InvalidateBackground()
        {
            // Nothing is modified. The changing and changed pair for "Background" is raised only
            // so that listeners react as if the background had changed.
            RaisePropertyChangingEvent("Background");
            RaisePropertyChangedEvent("Background");
        }

        /// <summary>
        /// Every Hook method follows the same pattern: it subscribes the Page's changing and
        /// changed handlers to one child object, and does nothing when that object is null. Each
        /// call adds another subscription, so a method run twice on the same object makes every
        /// notification arrive twice.
        /// </summary>
        protected void HookActiveLayersEvents()
        {
            if (activeLayers != null)
            {
                activeLayers.CollectionChanging += new CollectionChangeEventHandler(OnActiveLayersCollectionChanging);
                activeLayers.CollectionChanged += new CollectionChangeEventHandler(OnActiveLayersCollectionChanged);
            }
        }

        protected void HookBackgroundEvents()
        {
            if (background != null)
            {
                background.PropertyChanging += new PropertyChangedEventHandler(OnBackgroundPropertyChanging);
                background.PropertyChanged += new PropertyChangedEventHandler(OnBackgroundPropertyChanged);
            }
        }

        protected void HookBorderEvents()
        {
            if (border != null)
            {
                border.PropertyChanging += new PropertyChangedEventHandler(OnBorderPropertyChanging);
                border.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
            }
        }

        protected void HookElementsEvents()
        {
            if (elements != null)
            {
                elements.CollectionChanging += new CollectionChangeEventHandler(OnElementsCollectionChanging);
                elements.CollectionChanged += new CollectionChangeEventHandler(OnElementsCollectionChanged);
            }
        }

        protected void HookGuideOutlinePropertiesEvents()
        {
            if (guideOutlineProperties != null)
            {
                guideOutlineProperties.ValueChanging += new StylePropertyValueChangedEventHandler(OnGuideOutlinePropertiesChanging);
                guideOutlineProperties.ValueChanged += new StylePropertyValueChangedEventHandler(OnGuideOutlinePropertiesChanged);
            }
        }

        protected void HookHorizontalGridEvents()
        {
            if (horzGrid != null)
            {
                horzGrid.PropertyChanging += new PropertyChangedEventHandler(OnHorizontalGridPropertyChanging);
                horzGrid.PropertyChanged += new PropertyChangedEventHandler(OnHorizontalGridPropertyChanged);
            }
        }

        protected void HookHorizontalGuidesEvents()
        {
            if (horzGuides != null)
            {
                horzGuides.CollectionChanging += new CollectionChangeEventHandler(OnHorizontalGuidesCollectionChanging);
                horzGuides.CollectionChanged += new CollectionChangeEventHandler(OnHorizontalGuidesCollectionChanged);
            }
        }

        protected void HookHorizontalRulerEvents()
        {
            if (horzRuler != null)
            {
                horzRuler.PropertyChanging += new PropertyChangedEventHandler(OnHorizontalRulerPropertyChanging);
                horzRuler.PropertyChanged += new PropertyChangedEventHandler(OnHorizontalRulerPropertyChanged);
            }
        }

        protected void HookLayersEvents()
        {
            if (layers != null)
            {
                layers.CollectionChanging += new CollectionChangeEventHandler(OnLayersCollectionChanging);
                layers.CollectionChanged += new CollectionChangeEventHandler(OnLayersCollectionChanged);
            }
        }

        protected void HookLayoutEngineEvents()
        {
            // Only engines derived from LayoutEngineBase are subscribed, because the
            // PropertyChanging and PropertyChanged events used here are reached through that type.
            // Other layout engine implementations get no subscription.
            if (layoutEngine is LayoutEngineBase)
            {
                (layoutEngine as LayoutEngineBase).PropertyChanging += new PropertyChangedEventHandler(OnLayoutEnginePropertyChanging);
                (layoutEngine as LayoutEngineBase).PropertyChanged += new PropertyChangedEventHandler(OnLayoutEnginePropertyChanged);
            }
        }

        protected void HookPageSizeEvents()
        {
            if (pageSize != null)
            {
                pageSize.PropertyChanging += new PropertyChangedEventHandler(OnPageSizePropertyChanging);
                pageSize.PropertyChanged += new PropertyChangedEventHandler(OnPageSizePropertyChanged);
            }
        }

        protected void HookPageViewEvents()
        {
            if (pageView != null)
            {
                pageView.PropertyChanging += new PropertyChangedEventHandler(OnPageViewPropertyChanging);
                pageView.PropertyChanged += new PropertyChangedEventHandler(OnPageViewPropertyChanged);
            }
        }

        protected void HookRoutingEngineEvents()
        {
            // The routing engine is handled the same way: only a RoutingEngineBase gets its
            // property events forwarded.
            if (routingEngine is RoutingEngineBase)
            {
                (routingEngine as RoutingEngineBase).PropertyChanging += new PropertyChangedEventHandler(OnRoutingEnginePropertyChanging);
                (routingEngine as RoutingEngineBase).PropertyChanged += new PropertyChangedEventHandler(OnRoutingEnginePropertyChanged);
            }
        }

        protected void HookSelectedElementsEvents()
        {
            if (selectedElements != null)
            {
                selectedElements.CollectionChanging += new CollectionChangeEventHandler(OnSelectedElementsCollectionChanging);
                selectedElements.CollectionChanged += new CollectionChangeEventHandler(OnSelectedElementsCollectionChanged);
            }
        }

        protected void HookSnappingEvents()
        {
            // The snapping points and the snapping strength collections are guarded separately, so
            // either can be absent without affecting the other.
            if (snappingPoints != null)
            {
                snappingPoints.CollectionChanging += new CollectionChangeEventHandler(OnSnappingPointsCollectionChanging);
                snappingPoints.CollectionChanged += new CollectionChangeEventHandler(OnSnappingPointsCollectionChanged);
            }

            if (snappingStrength != null)
            {
                snappingStrength.CollectionChanging += new CollectionChangeEventHandler(OnSnappingStrengthCollectionChanging);
                snappingStrength.CollectionChanged += new CollectionChangeEventHandler(OnSnappingStrengthCollectionChanged);
            }
        }

        protected void HookSpacingEvents()
        {
            if (spacing != null)
            {
                spacing.PropertyChanging += new PropertyChangedEventHandler(OnSpacingPropertyChanging);
                spacing.PropertyChanged += new PropertyChangedEventHandler(OnSpacingPropertyChanged);
            }
        }

        protected void HookVerticalGridEvents()
        {
            if (vertGrid != null)
            {
                vertGrid.PropertyChanging += new PropertyChangedEventHandler(OnVerticalGridPropertyChanging);
                vertGrid.PropertyChanged += new PropertyChangedEventHandler(OnVerticalGridPropertyChanged);
            }
        }

        protected void HookVerticalGuidesEvents()
        {
            if (vertGuides != null)
            {
                vertGuides.CollectionChanging += new CollectionChangeEventHandler(OnVerticalGuidesCollectionChanging);
                vertGuides.CollectionChanged += new CollectionChangeEventHandler(OnVerticalGuidesCollectionChanged);
            }
        }

        protected void HookVerticalRulerEvents()
        {
            if (vertRuler != null)
            {
                vertRuler.PropertyChanging += new PropertyChangedEventHandler(OnVerticalRulerPropertyChanging);
                vertRuler.PropertyChanged += new PropertyChangedEventHandler(OnVerticalRulerPropertyChanged);
            }
        }

        // protected helper methods...

        protected virtual void InitializeCollections()
        {
            // Both collections are created with this page as their owner. Virtual, so a subclass
            // can supply its own collection types.
            elements = new ContainerElementCollection(this);
            layers = new PageLayerCollection(this);
        }

        protected virtual void InitializePresentationProperties()
        {
            // Default look: a solid white background with a half-transparent gray shadow (alpha
            // 128), and a solid mid-gray border.
            background.Fill.Type = FillType.Solid;
            background.Fill.Color = Color.White;
            background.Fill.ShadowColor = Color.FromArgb(128, Color.Gray);

            border.Type = BorderType.Solid;
            border.Color = Color.FromArgb(255, 125, 125, 125);
            // Screen visibility is switched on here for the border, and below for the grids and
            // rulers.
            border.RenderVisibility["Screen"] = true;

            // Localize(false) is called before the guide style values are assigned. Guides are
            // then drawn as antialiased, dashed, semi-transparent dark red lines.
            guideOutlineProperties.Localize(false);
            guideOutlineProperties.DashStyle = LineDashStyle.Dash;
            guideOutlineProperties.JoinStyle = LineJoinStyle.Square;
            guideOutlineProperties.Color = Color.FromArgb(192, Color.DarkRed);
            guideOutlineProperties.EnableAntialiasing = true;

            horzGrid.RenderVisibility["Screen"] = true;
            vertGrid.RenderVisibility["Screen"] = true;

            horzRuler.RenderVisibility["Screen"] = true;
            vertRuler.RenderVisibility["Screen"] = true;

            // Each ruler draws only the edge that faces the page. The horizontal ruler keeps its
            // bottom border and the vertical ruler its right border, while the other sides get
            // Color.Empty. Labels are aligned to the bottom and the top respectively.
            horzRuler.LabelTextProperties.VerticalAlignment = VerticalAlignment.Bottom;
            horzRuler.Border.Type = BorderType.CustomIndividual;
            horzRuler.Border.Left.Color = Color.Empty;
            horzRuler.Border.Top.Color = Color.Empty;
            horzRuler.Border.Right.Color = Color.Empty;
            horzRuler.Border.Bottom.Color = Color.FromArgb(255, 125, 125, 125);
            horzRuler.Border.Bottom.DashStyle = LineDashStyle.Solid;
            horzRuler.Border.Bottom.JoinStyle = LineJoinStyle.Square;

            vertRuler.LabelTextProperties.VerticalAlignment = VerticalAlignment.Top;
            vertRuler.Border.Type = BorderType.CustomIndividual;
            vertRuler.Border.Left.Color = Color.Empty;
            vertRuler.Border.Top.Color = Color.Empty;
            vertRuler.Border.Bottom.Color = Color.Empty;
            vertRuler.Border.Right.Color = Color.FromArgb(255, 125, 125, 125);
            vertRuler.Border.Right.DashStyle = LineDashStyle.Solid;
            vertRuler.Border.Right.JoinStyle = LineJoinStyle.Square;
        }

        protected virtual void InitializeSizeProperties()
        {
            // Starts with a Letter display size and no scale. The view rectangle begins at the
            // origin and spans the display size.
            pageSize = new PageSize(new PageDisplaySize(PageDisplaySizeType.Letter), Scale.NoScale);
            pageView = new PageView(this, new Rectangle2D(Point2D.Empty, pageSize.DisplaySize.Size), pageSize.DisplaySize.Size);
            // The page view is assigned first because the computed bounding rectangle is stored on
            // it.
            pageView.PageBoundingRectangle = CalculatePageBoundingRectangle();
        }

        protected virtual void InstantiateFields()
        {
            // The rulers and grids are created with pageUnitType, so that field must already be
            // set when InstantiateFields runs.
            horzRuler = new Ruler(pageUnitType);
            vertRuler = new Ruler(pageUnitType);
            
            horzGrid = new Grid(pageUnitType);
            vertGrid = new Grid(pageUnitType);
            
            horzGuides = new GuideCollection();
            vertGuides = new GuideCollection();
            horzDynamicGuides = new GuideCollection();
            vertDynamicGuides = new GuideCollection();

            spacing = new Spacing(this);

            // A routing engine supplied by BuildRoutingEngine is registered under its own name
            // together with its runtime type. When it returns null, nothing is registered.
            routingEngine = BuildRoutingEngine();
            if (routingEngine != null)
            {
                RoutingEngines.Register(routingEngine.Name, routingEngine.GetType());
            }
            
            // The collections contain elements and layers.  
            // When the collections are instantiated, the they are associated to the page.
            InitializeCollections();
            // Size is set up before presentation. InitializePresentationProperties dereferences
            // background, border and guideOutlineProperties, which this method does not create, so
            // they must already be non-null.
            InitializeSizeProperties();
            InitializePresentationProperties();
            
            // This is when you start listening to events
            HookElementsEvents();
            // Subscribing only after the defaults are applied means that the default values set
            // above raise no Page change events. They are also not marked in needsSerialization.
            HookLayersEvents();
            HookPageSizeEvents();
            HookPageViewEvents();
            HookBackgroundEvents();
            HookBorderEvents();
            HookSpacingEvents();
            HookGuideOutlinePropertiesEvents();
            HookHorizontalRulerEvents();
            HookVerticalRulerEvents();
            HookHorizontalGridEvents();
            HookVerticalGridEvents();
            HookHorizontalGuidesEvents();
            HookVerticalGuidesEvents();
            // The active layers, selected elements, layout engine and snapping objects are not
            // created in this method. Their hooks subscribe only if those fields were already set.
            HookActiveLayersEvents();
            HookSelectedElementsEvents();
            HookLayoutEngineEvents();
            HookRoutingEngineEvents();
            HookSnappingEvents();
        }

        // event handlers...

        protected virtual void OnActivated(EventArgs e)
        {
            // Every On... raiser follows the same pattern. Nothing is raised unless CanRaiseEvents
            // allows it. The delegate is read from the Events list under the event's string key,
            // and a null result means no subscribers.
            if (CanRaiseEvents())
            {
                EventHandler handler = Events["Activated"] as EventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnActivating(EventArgs e)
        {
            if (CanRaiseEvents())
            {
                EventHandler handler = Events["Activating"] as EventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        /// <summary>
        /// Changes to the active layers collection are reported as a change of the Page's
        /// "ActiveLayers" property.
        /// </summary>
        protected virtual void OnActiveLayersCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangedEvent("ActiveLayers");
        }

        protected virtual void OnActiveLayersCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("ActiveLayers");
        }

        /// <summary>
        /// Empty virtual hooks that subclasses can override. The base class does nothing here.
        /// </summary>
        protected virtual void OnAddElement(Element element)
        {
        }

        protected virtual void OnAddToDocument(Document document)
        {
        }

        protected virtual void OnAddToDocumentComplete(Document document)
        {
        }

        protected virtual void OnBackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Values loaded while deserializing are not flagged as needing serialization. Only
            // later edits set the flag.
            if (!Deserializing)
            {
                needsSerialization["Background"] = true;
            }

            RaisePropertyChangedEvent("Background");
        }

        protected virtual void OnBackgroundPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("Background");
        }

        protected virtual void OnBorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Deserializing)
            {
                needsSerialization["Border"] = true;
                // A border change can change the page bounding rectangle, so the rectangle is
                // fully recalculated and replaces the old one rather than being combined with it.
                UpdatePageBoundingRectangle(CalculatePageBoundingRectangle(), CombineMode.Replace);
            }

            RaisePropertyChangedEvent("Border");
        }

        protected virtual void OnBorderPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("Border");
        }

        /// <summary>
        /// Mouse and drag raisers look up delegates of the diagram-specific handler types, so a
        /// delegate stored under the key with another type is read as null and not called.
        /// </summary>
        protected virtual void OnClick(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["Click"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        /// <summary>
        /// The base handler runs first. Then, for the element collection outside deserialization,
        /// removals and full refreshes invalidate the whole page, while an add invalidates only the
        /// new element. Last, the Page property change is raised.
        /// </summary>
        protected override void OnCollectionChanged(BaseObject source, CollectionChangeEventArgs e)
        {
            // handle the base class event first...
            base.OnCollectionChanged(source, e);

            // now handle derived class events...
            if (!Deserializing && source == Elements)
            {
                // A Refresh with a null Element means a refresh of the whole collection. A Refresh
                // that carries an element is treated as a per-item refresh and causes no
                // invalidation here.
                if (e.Action == CollectionChangeAction.Remove || (e.Action == CollectionChangeAction.Refresh && e.Element == null))
                {
                    Invalidate();
                }
                else if (e.Action == CollectionChangeAction.Add)
                {
                    (e.Element as Element).Invalidate();
                }

                // Only a whole-collection refresh rebuilds the hit-testing grid and the routing
                // and layout engines' element data. Adds and removes do not update them here.
                if (e.Action == CollectionChangeAction.Refresh && e.Element == null)
                {
                    if (hitTestingGrid != null)
                    {
                        hitTestingGrid.UpdateElements();
                    }

                    if (routingEngine != null)
                    {
                        routingEngine.UpdateElements(this);
                    }

                    if (layoutEngine != null)
                    {
                        layoutEngine.UpdateElements(this);
                    }
                }
            }

            // finally, raise the property changed event...
            if (source == Elements &&
                (e.Action != CollectionChangeAction.Refresh || e.Element == null))
            {
                // Per-item refreshes are not reported as an "Elements" or "Layers" property
                // change. All other actions and whole-collection refreshes are.
                RaisePropertyChangedEvent("Elements");
            }
            else if (source == Layers &&
                (e.Action != CollectionChangeAction.Refresh || e.Element == null))
            {
                RaisePropertyChangedEvent("Layers");
            }
        }

        protected override void OnCollectionChanging(BaseObject source, CollectionChangeEventArgs e)
        {
            // Uses the same filter as OnCollectionChanged. Here the Page property event is raised
            // before the base handler, the reverse of the order used on the Changed side.
            if (source == Elements &&
                (e.Action != CollectionChangeAction.Refresh || e.Element == null))
            {
                RaisePropertyChangingEvent("Elements");
            }
            else if (source == Layers &&
                (e.Action != CollectionChangeAction.Refresh || e.Element == null))
            {
                RaisePropertyChangingEvent("Layers");
            }

            // handle the base class event last...
            base.OnCollectionChanging(source, e);
        }

        protected virtual void OnDeactivated(EventArgs e)
        {
            if (CanRaiseEvents())
            {
                EventHandler handler = Events["Deactivated"] as EventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDeactivating(EventArgs e)
        {
            if (CanRaiseEvents())
            {
                EventHandler handler = Events["Deactivating"] as EventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDoubleClick(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["DoubleClick"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDragDrop(DiagramDragEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramDragEventHandler handler = Events["DragDrop"] as DiagramDragEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDragEnter(DiagramDragEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramDragEventHandler handler = Events["DragEnter"] as DiagramDragEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDragLeave(DiagramDragEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramDragEventHandler handler = Events["DragLeave"] as DiagramDragEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDragOver(DiagramDragEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramDragEventHandler handler = Events["DragOver"] as DiagramDragEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        /// <summary>
        /// Each drawing stage has a Drawing... raiser before it and a ...Complete raiser after it:
        /// background, gridlines, guides, each ruler and the rulers crossbar box.
        /// </summary>
        protected virtual void OnDrawBackgroundComplete(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawBackgroundComplete"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawGridlinesComplete(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawGridlinesComplete"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawGuidesComplete(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawGuidesComplete"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawHorizontalRulerComplete(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawHorizontalRulerComplete"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawingBackground(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawingBackground"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawingGridlines(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawingGridlines"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawingGuides(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawingGuides"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawingHorizontalRuler(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawingHorizontalRuler"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawingRulersCrossbarBox(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawingRulersCrossbarBox"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawingVerticalRuler(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawingVerticalRuler"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawRulersCrossbarBoxComplete(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawRulersCrossbarBoxComplete"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnDrawVerticalRulerComplete(RenderEventArgs e)
        {
            if (CanRaiseEvents())
            {
                RenderEventHandler handler = Events["DrawVerticalRulerComplete"] as RenderEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        // The following code handles when an element renders. Here the tasks of recalculation and recreation of page
        // bounding rectangle are performed.
        //
        protected virtual void OnElementRenderAreaChanged(Element element)
        {
            // Only visible elements that do not preserve page data, outside deserialization,
            // affect the page bounds. The element's render area is converted to page coordinates
            // and unioned in, so this path can only grow the bounding rectangle. For example, a
            // page rectangle 0..100 wide and an element area reaching 120 give a width of 0..120.
            if (!Deserializing && !element.PreservePageDataOnContainerChange && element.Visible)
            {
                if (BulkUpdate == false)
                {
                    Rectangle2D elementRenderArea = WorldToPage(element.GetRenderArea(typeof(ElementPoint)));
                    UpdatePageBoundingRectangle(elementRenderArea, CombineMode.Union);
                    return;
                }
                // During a bulk update nothing is recalculated. The flag records that the bounding
                // rectangle must be updated once the bulk update ends.
                needUpdatePageBoundingRectangleAfterBulkUpdate = true;
            }
        }

        protected virtual void OnElementRenderAreaChanging(Element element)
        {
        }

        /// <summary>
        /// Adjusts the page bounding rectangle for each collection change outside deserialization.
        /// During a bulk update it only sets the deferred-update flag.
        /// </summary>
        protected virtual void OnElementsCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            if (!Deserializing)
            {
                if (BulkUpdate == false)
                {
                    Rectangle2D newPageBoundingRectangle = Rectangle2D.Empty;
                    CombineMode pageBoundingRectangleCombineMethod = CombineMode.Union;
                    // Despite the name, this holds the changed element for both adds and removes.
                    // It is dereferenced for Add and Remove, so those actions are expected to
                    // carry an Element.
                    Element isElementAdded = e.Element as Element;

                    switch (e.Action)
                    {
                        case CollectionChangeAction.Add:
                            // when a new element is added, calculate the new bounding rectangle for
                            // the union of element's bounding rectangle and page's bounding rectangle
                            //		  
                            if ((isElementAdded.PreservePageDataOnContainerChange == false) && isElementAdded.Visible)
                            {
                                pageBoundingRectangleCombineMethod = CombineMode.Union;
                                // The added element's render area is taken in world coordinates
                                // and converted to page coordinates before being unioned in.
                                newPageBoundingRectangle = isElementAdded.GetRenderArea(typeof(ElementPoint));
                                newPageBoundingRectangle = WorldToPage(newPageBoundingRectangle);
                            }
                            break;
                        case CollectionChangeAction.Remove:
                            // when an element is deleted from the page, calculate the new bounding rectangle
                            // for the difference of page's bounding rectangle and element's bounding rectangle
                            //
                            if ((isElementAdded.PreservePageDataOnContainerChange == false) && isElementAdded.Visible)
                            {
                                pageBoundingRectangleCombineMethod = CombineMode.Exclude;
                                // The removed element's area is not recomputed here. It uses
                                // deletedElementBounds, which OnElementsCollectionChanging stored
                                // for this same removal, and excludes that area from the page
                                // rectangle.
                                newPageBoundingRectangle = deletedElementBounds;
                            }
                            break;
                        case CollectionChangeAction.Refresh:
                            // A whole-collection refresh recomputes the rectangle from scratch,
                            // replaces it, and refreshes element selections. A per-item refresh
                            // leaves Rectangle2D.Empty with Union as the values passed on.
                            if (e.Element == null)
                            {
                                pageBoundingRectangleCombineMethod = CombineMode.Replace;
                                newPageBoundingRectangle = CalculatePageBoundingRectangle();
                                RefreshElementSelections();
                            }
                            break;
                        default:
                            // CollectionChangeAction defines only Add, Remove and Refresh, so this
                            // branch is reached only for values outside that set.
                            throw new System.NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action.ToString()));
                    }

                    // Update the new bounding rectangle
                    //
                    UpdatePageBoundingRectangle(newPageBoundingRectangle, pageBoundingRectangleCombineMethod);
                }
                else
                {
                    needUpdatePageBoundingRectangleAfterBulkUpdate = true;
                }
            }
        }

        protected virtual void OnElementsCollectionChanging(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            // Runs before a removal so that the element's render area can still be read and stored
            // for the Changed handler. Outside a bulk update, this is the only place where
            // deletedElementBounds is set.
            if (!Deserializing && BulkUpdate == false)
            {
                if (e.Action == CollectionChangeAction.Remove)
                {
                    Element deletedElement = e.Element as Element;
                    // Elements that preserve page data on container change are skipped, which
                    // matches the Changed handler's check. Visibility is not tested here, but the
                    // Changed handler tests it before reading the stored bounds.
                    if (!deletedElement.PreservePageDataOnContainerChange)
                    {
                        Rectangle2D elementRenderArea = WorldToPage(deletedElement.GetRenderArea(typeof(ElementPoint)));
                        deletedElementBounds = elementRenderArea;
                    }
                }
            }
        }

        /// <summary>
        /// Empty virtual notification for a new connection between two elements, left for
        /// subclasses to override.
        /// </summary>
        protected virtual void OnElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
        {
        }
        #endregion
    }
}
