#region Namespaces

using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

#endregion

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Diagram page. A Document contains many pages.
	/// </summary>
	public partial class Page: BaseObject, IElementContainer, ITraversableHierarchicalObject, ICloneable
	{
		#region Public instance properties

		/// <summary>
		/// Gets and sets the page's document.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		public Document Document
		{
			get 
			{
				return document;
			}
			set 
			{
				// The documentBeingChanged flag stops re-entry, because Pages.Remove and Pages.Add
				// below can set Document back on this page while the change is still in progress.
				if(!documentBeingChanged && document != value)
				{
					documentBeingChanged = true;
					try
					{
						// Collection-changed events from the old document's Pages are held back while
						// the changing event is raised, then released in the finally block even if a
						// handler throws.
						if(document != null)
							document.Pages.DelayCollectionChangedEvent(true, false);

						try
						{
							RaisePropertyChangingEvent("Document");
						}
						finally
						{
							if(document != null)
								document.Pages.DelayCollectionChangedEvent(false, false);
						}
	
						RaiseHierarchyChangingEvent();
					}
					catch
					{
						documentBeingChanged = false;
						throw;
					}

					Document oldDocument = document;
					try
					{
						// The page leaves the old document before the field changes, so the old
						// Pages collection never holds a page whose Document is already another
						// document.
						if(document != null)
							document.Pages.Remove(this);

						document = value;

						// The Contains check is needed because Pages.Add may itself have set
						// Document and added this page before this line runs.
						if(document != null && !document.Pages.Contains(this))
							document.Pages.Add(this);
					}
					catch
					{
						// On failure the old document is restored and the page is put back into
						// its Pages before the exception is rethrown, so the page is never left
						// without a document it had.
						document = oldDocument;

						if(document != null && !document.Pages.Contains(this))
							document.Pages.Add(this);
					
						throw;
					}
					finally
					{
						// The hierarchy changed event and the property changed event are raised
						// whether or not the move succeeded, which keeps them paired with the
						// changing events raised above.
						RaiseHierarchyChangedEvent();
						
						if(document != null)
							document.Pages.DelayCollectionChangedEvent(true, false);
							
						try
						{
							RaisePropertyChangedEvent("Document");
						}
						finally
						{
							if(document != null)
								document.Pages.DelayCollectionChangedEvent(false, false);
						}
						// The flag is cleared last, so handlers of the changed event that set
						// Document again are ignored.
						documentBeingChanged = false;
					}
				}
			}
		}

		/// <summary>
		/// The element container that is a mediator between the page and a drag-n-dropped element.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		public ElementContainer DropTargetContainer
		{
			get {return dropTargetContainer;}
			set
			{
				if(dropTargetContainer != value)
				{
					RaisePropertyChangingEvent("DropTargetContainer");
					dropTargetContainer = value;
					RaisePropertyChangedEvent("DropTargetContainer");
				}
			}
		}

		/// <summary>
		/// Gets the page's Elements collection.
		/// </summary>
		[Category("Data")]
		[Description("Collection of diagram elements that belong to the page.")]
		[MergableProperty(false)]
		[TypeConverter(typeof(StaticNameObjectConverter))]
		[Hookable(true)]
		[Recordable(false)]
		public ContainerElementCollection Elements
		{
			get {return elements;}
		}

		[Browsable(false)]
		[DefaultValue("Page")]
		[ReadOnly(true)]
		public override string FunctionalSubUnitName
		{
			get	{return "Page";}
		}

		/// <summary>
		/// Gets and sets presentation properties that define how guides are rendered.
		/// Guides are used to simplify the alignment of elements and element points 
		/// during interactive move operations.
		/// </summary>
		[Category("Guides")]
		[Description("Presentation properties that define how guides are rendered. Guides are used to simplify the alignment of elements and element points during interactive move operations.")]
		[TypeConverter(typeof(GuideOutlinePropertiesConverter))]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		public OutlineProperties GuideOutlineProperties
		{
			get {return guideOutlineProperties;}
			set
			{
				if(guideOutlineProperties != value)
				{
					if(value == null)
						throw new ArgumentNullException("value");

					RaisePropertyChangingEvent("GuideOutlineProperties");

					UnhookGuideOutlinePropertiesEvents();

					// The replaced properties object goes to the root's disposable list instead of
					// being disposed here, because listeners notified by the changing event may
					// still hold it.
					if(guideOutlineProperties != null)
						DisposableObjects.AddDisposableObject(Root, guideOutlineProperties, false);

					guideOutlineProperties = value;
					// Values read during deserialization are not flagged for serialization. Only
					// values set by code or by a user are.
					if(!Deserializing)
						needsSerialization["GuideOutlineProperties"] = true;

					HookGuideOutlinePropertiesEvents();

					RaisePropertyChangedEvent("GuideOutlineProperties");
				}
			}
		}

		/// <summary>
		/// Gets the page's HitTestingGrid instance.
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		public HitTestingGrid HitTestingGrid
		{
			get
			{
				if(hitTestingGrid == null)
				{
					hitTestingGrid = new HitTestingGrid(this);
				}
				return hitTestingGrid;
			}
		}

		/// <summary>
		/// Gets the collection of the horizontal dynamic guides that help to align horizontally
		/// elements and element points during interactive move operations.
		/// </summary>
		[Browsable(false)]
		[Category("Guides")]
		[Description("Collection of the horizontal dynamic guides that help to align horizontally elements and element points during interactive move operations.")]
		[Hookable(false)]
		[Recordable(false)]
		public GuideCollection HorizontalDynamicGuides
		{
			get {return horzDynamicGuides;}
		}

		/// <summary>
		/// Gets the properties that determine the appearance of the horizontal grid.
		/// </summary>
		[Category("Rulers and grids")]
		[Description("Properties that determine the appearance of the horizontal grid.")]
		[Hookable(true)]
		[Recordable(false)]
		[InvalidateOnChanged(true)]
		public Grid HorizontalGrid
		{
			get {return horzGrid;}
		}

		/// <summary>
		/// Gets the collection of horizontal guides that help to align elements and element points
		/// during interactive move operations.
		/// </summary>
		[Category("Guides")]
		[Description("Collection of horizontal guides that help to align elements and element points during interactive move operations.")]
		[Hookable(true)]
		[Recordable(false)]
		[InvalidateOnChanged(true)]
		public GuideCollection HorizontalGuides
		{
			get {return horzGuides;}
		}

		/// <summary>
		/// Gets the properties that determine the behavior and appearance of the horizontal ruler.
		/// </summary>
		[Category("Rulers and grids")]
		[Description("Properties that determine the behavior and appearance of the horizontal ruler.")]
		[Hookable(true)]
		[Recordable(false)]
		[InvalidateOnChanged(true)]
		public Ruler HorizontalRuler
		{
			get {return horzRuler;}
		}

		/// <summary>
		/// Gets the page's Layers collection.
		/// </summary>
		[Category("Data")]
		[Description("Collection of layers that belong to the page.\nLayers are used to logically group a page's diagram elements.")]
		[MergableProperty(false)]
		[TypeConverter(typeof(StaticNameObjectConverter))]
		[Hookable(true)]
		[Recordable(false)]
		public PageLayerCollection Layers
		{
			get {return layers;}
		}

		/// <summary>
		/// Gets and sets the direction in which diagram elements will be laid out.
		/// </summary>
		[Category("Layout")]
		[Description("The direction in which diagram elements will be laid out.")]
		[Recordable(true)]
		public LayoutDirection LayoutDirection
		{
			get {return layoutDirection;}
			set
			{
				if(layoutDirection != value)
				{
					ActionUtility.RaiseAllowAtomicProgressEvent(DiagramHostInstanceId, "Change layout direction");
					
					RaisePropertyChangingEvent("LayoutDirection");

					if(!Deserializing)
					{
						// Elements are told before and after the direction changes, so each one
						// can compare the old value with the new one.
						foreach(Element element in Elements)
						{
							element.ContainerLayoutDirectionChanging(this);
						}
					}

					layoutDirection = value;

					if(!Deserializing)
					{
						if(layoutEngine != null)
							layoutEngine.ContainerLayoutDirectionChanged();

						foreach(Element element in Elements)
						{
							element.ContainerLayoutDirectionChanged(this);
						}
					}

					RaisePropertyChangedEvent("LayoutDirection");
				}
			}
		}

		/// <summary>
		/// Gets and sets the layout engine.  Used to layout elements on the page according
		/// to the type of layout engine and layout properties.
		/// </summary>
		[Browsable(true)]
		[Category("Layout")]
		[Description("Layout engine. Used to layout elements on the page according to the type of layout engine and layout properties.")]
		[Hookable(true)]
		[Recordable(false)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(NoNameExpandableObjectConverter))]
		[XmlIgnore]
		public ILayoutEngine LayoutEngine
		{
			get
			{
				// The engine is created lazily on first read, and never for a page that is being
				// disposed or is already disposed.
				if(layoutEngine == null && !Disposed && !Disposing)
				{
					layoutEngine = BuildLayoutEngine();

					if(layoutEngine != null)
						LayoutEngines.Register(layoutEngine.Name, layoutEngine.GetType());
		
					// The engine events are hooked even when BuildLayoutEngine returns null. The
					// getter will try to build an engine again on the next read.
					HookLayoutEngineEvents();
				}
				return layoutEngine;
			}
			set
			{
				if(value != layoutEngine)
				{
					ActionUtility.RaiseAllowAtomicProgressEvent(DiagramHostInstanceId, "Change layout engine");

					RaisePropertyChangingEvent("LayoutEngine");

					// Events are unhooked from the old engine before it is replaced, so the page
					// does not keep receiving its notifications.
					UnhookLayoutEngineEvents();
	
					if(!Deserializing)
					{
						foreach(Element element in Elements)
						{
							element.ContainerLayoutEngineChanging(this);
						}
					}

					layoutEngine = value;

					if(layoutEngine != null)
						LayoutEngines.Register(layoutEngine.Name, layoutEngine.GetType());

					if(!Deserializing)
					{
						foreach(Element element in Elements)
						{
							element.ContainerLayoutEngineChanged(this);
						}
					}

				    HookLayoutEngineEvents();

					RaisePropertyChangedEvent("LayoutEngine");
				}
			}
		}

		/// <summary>
		/// Gets and sets the name of the layout style that the page uses.  This allows you
		/// to determine how the shapes will be taken into account when they are laid out. 
		/// </summary>
		[Browsable(true)]
		[Category("Layout")]
		[Description("Sets the style for how the shapes will be laid out on this page.")]
		[Hookable(false)]
		[Recordable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(LayoutStyleConverter))]
		public string LayoutStyle
		{
			get
			{
				if(layoutEngine != null)
					return layoutEngine.Name;
				else
					return "None";
			}
			set
			{
				string newValue = value;
				if(newValue != LayoutStyle)
				{
					ActionUtility.RaiseAllowAtomicProgressEvent(DiagramHostInstanceId, "Change layout style");

					RaisePropertyChangingEvent("LayoutStyle");

					// A null value, an empty string and "None" all clear the engine. The getter
					// reports "None" when no engine is set.
					if(newValue == null || newValue.Length == 0 || newValue == "None")
					{
						LayoutEngine = null;
					}
					else
					{
						ILayoutEngine layoutEngine = LayoutEngines.CreateEngineInstance(newValue, this);
						LayoutEngine = layoutEngine;
						
						// Force-directed and radial layouts also switch connector routing off by
						// setting RoutingStyle to "None".
						if(layoutEngine is ForceDirectedLayoutEngineBase ||
							layoutEngine is RadialLayoutEngine)
							RoutingStyle = "None";
					}

					RaisePropertyChangedEvent("LayoutStyle");
				}
			}
		}

		/// <summary>
		/// Gets and sets the PageSize instance.
		/// </summary>
		[Category("Appearance")]
		[Description("Defines the orientation as well as the logical size, display size, and the scale of the page.")]
		[Editor(typeof(PageSizeTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		public PageSize PageSize
		{
			get {return pageSize;}
			set
			{
				if(pageSize != value)
				{
					if(value == null)
						throw new ArgumentNullException("value");

					RaisePropertyChangingEvent("PageSize");

					UnhookPageSizeEvents();

					// A copy of the old size is kept so the logical size and scale can be compared
					// after the swap. It is taken before the null check on pageSize, so pageSize
					// must already hold a value here.
					lastUsedPageSize = pageSize.Clone() as PageSize;

					pageSize = value;
					if(!Deserializing)
						needsSerialization["PageSize"] = true;

					HookPageSizeEvents();

					// During a bulk update the bounding rectangle and pad area are not
					// recalculated here. Flags are set instead so the work is done once when the
					// bulk update ends.
					if(!BulkUpdate)
					{
						UpdatePageBoundingRectangle(CalculatePageBoundingRectangle(), CombineMode.Replace);
						PageView.NormalizePadArea();
					}
					else
					{
						needUpdatePageBoundingRectangleAfterBulkUpdate = true;
						needNormalizePadAreaAfterBulkUpdate = true;
					}
				
					if(!Deserializing)
					{
						// The cached coordinate transforms depend on the page size, so they are
						// dropped and will be rebuilt on next use.
						Cache.Remove("ContainerToCartesianTransforms");
						Cache.Remove("CartesianToContainerTransforms");
	
						// The routing and layout engines are told only when the logical size
						// changes. A change to display size alone does not reach them.
						if(lastUsedPageSize.LogicalSize != pageSize.LogicalSize)
						{
							if(routingEngine != null)
								routingEngine.ContainerSizeChanged();

							if(layoutEngine != null)
								layoutEngine.ContainerSizeChanged();
						}

						if(lastUsedPageSize.Scale != pageSize.Scale)
						{
							// Every element is told about the scale change inside one update
							// block, so all elements refresh together instead of once each.
							BeginUpdate(true, false, false);
							try
							{
								if(hitTestingGrid != null)
									hitTestingGrid.PageScaleChanged();

								foreach(Element element in Elements)
								{
									element.PageScaleChanged();
								}
							}
							finally
							{
								EndUpdate(true, false, false);
							}
						}
					}

					RaisePropertyChangedEvent("PageSize");
				}
			}
		}

		/// <summary>
		/// Gets and sets the measurement unit type used by default for the diagram elements on the page.
		/// Also it specifies the unit type of the vertical and horizontal rulers.
		/// </summary>
		[Category("Data")]
		[Description("Value that specifies the measurement unit type that will be used by default for the diagram elements on the page. Also it defines the unit type of the vertical and horizontal rulers.")]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		public MeasurementUnitType PageUnitType
		{
			get {return pageUnitType;}
			set
			{
				if(pageUnitType != value)
				{
					RaisePropertyChangingEvent("PageUnitType");

					MeasurementUnitType pageTypeOld = pageUnitType;

					pageUnitType = value;

					// The rulers and grids always follow the page unit type.
					HorizontalRuler.UnitType = value;
					VerticalRuler.UnitType = value;

					HorizontalGrid.UnitType = value;
					VerticalGrid.UnitType = value;

					bool forceRecordableChanged;
					Size2D logicalSize = PageSize.LogicalSize;
					MeasurementUnitType pageLogicalSizeType = logicalSize.GetUnitType(out forceRecordableChanged);
					// The logical size is converted only when it was stored in the old page unit,
					// and only when the unit lookup does not report a forced recordable change. A
					// size stored in some other unit is left as it is.
					if(!forceRecordableChanged && pageLogicalSizeType == pageTypeOld)
					{
						logicalSize.SetUnitType(pageUnitType);
						PageSize.SetLogicalSize(logicalSize, true);
					}

					RaisePropertyChangedEvent("PageUnitType");
				}
			}
		}

		/// <summary>
		/// The page's PageView.
		/// </summary>
		[Browsable(false)]
		[Category("Appearance")]
		[Description("The current view of this page.")]
		[Hookable(false)]
		[MarkDocumentDirty(false)]
		[Recordable(false)]
		public PageView PageView
		{
			get {return pageView;}
		}

		/// <summary>
		/// The page's parent object.
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		[Recordable(false)]
		public override BaseObject Parent
		{
			get
			{
				if(Document == null)
					return null;
				else
					return Document.Pages;
			}
		}

		/// <summary>
		/// The bitmask of parts for this object.
		/// </summary>
		[Browsable(false)]
		[Description("The bitmask of parts for this object.")]
		[ReadOnly(true)]
		public override int Parts
		{
			// Bit 2 is added to the base parts mask to mark this object as a page.
			get	{return base.Parts | 2;}
		}

		/// <summary>
		/// Gets and sets the routing engine.  Used to generate a route for connectors that are set to
		/// be routed automatically.
		/// </summary>
		[Browsable(true)]
		[Category("Layout")]
		[Description("Routing engine. Used to generate a route for connectors that are set to be routed automatically.")]
		[Hookable(true)]
		[Recordable(false)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(NoNameExpandableObjectConverter))]
		[XmlIgnore]
		public IRoutingEngine RoutingEngine
		{
			get {return routingEngine;}
			set
			{
				if(value != routingEngine)
				{
					ActionUtility.RaiseAllowAtomicProgressEvent(DiagramHostInstanceId, "Change routing engine");

					RaisePropertyChangingEvent("RoutingEngine");
	
					UnhookRoutingEngineEvents();
			
					if(!Deserializing)
					{
						foreach(Element element in Elements)
						{
							element.ContainerRoutingEngineChanging(this);
						}
					}

					routingEngine = value;

					if(routingEngine != null)
						RoutingEngines.Register(routingEngine.Name, routingEngine.GetType());

					if(!Deserializing)
					{
						foreach(Element element in Elements)
						{
							element.ContainerRoutingEngineChanged(this);
						}
					}

					HookRoutingEngineEvents();

					RaisePropertyChangedEvent("RoutingEngine");
				}				
			}
		}

		/// <summary>
		/// Gets and sets the name of the routing style that the page uses.  This allows you
		/// to determine how the connectors will be routed. 
		/// </summary>
		[Browsable(true)]
		[Category("Layout")]
		[Description("Sets the style for how the connectors will be routed on this page.")]
		[Hookable(false)]
		[Recordable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(RoutingStyleConverter))]
		public string RoutingStyle
		{
			get
			{
				if(routingEngine != null)
					return routingEngine.Name;
				else
					return "None";
			}

			set
			{
				string newValue = value;

				if(newValue != RoutingStyle)
				{
					ActionUtility.RaiseAllowAtomicProgressEvent(DiagramHostInstanceId, "Change routing style");

					RaisePropertyChangingEvent("RoutingStyle");
	
					// A null value, an empty string and "None" all remove the routing engine.
					if(newValue == null || newValue.Length == 0 || newValue == "None")
					{
						RoutingEngine = null;
					}
					else
					{
						IRoutingEngine routingEngine = RoutingEngines.CreateEngineInstance(newValue, this);
						RoutingEngine = routingEngine;
					}

					RaisePropertyChangedEvent("RoutingStyle");
				}
			}
		}

		/// <summary>
		/// Gets the page's SelectedElements collection.
		/// </summary>
		[Category("Data")]
		[Description("Collection of page elements that are marked as being selected.")]
		[MarkDocumentDirty(false)]
		[MergableProperty(false)]
		[Hookable(true)]
		[Recordable(false)]
		public SelectedElementCollection SelectedElements
		{
			get
			{
				if(selectedElements == null && !Disposed && !Disposing)
				{
					selectedElements = new SelectedElementCollection(this);
					HookSelectedElementsEvents();
				}
				
				return selectedElements;
			}
		}
	
		/// <summary>
		/// Gets and sets an offset that is applied to a diagram element's
		/// silhouette when its shadow is rendered. Positive 'width' and 'height' values 
		/// result in a shadow rendered to the 'right' and 'down'
		/// from the element's border. Negative values result in 'left' and 'up' 
		/// offsets from the element's border.
		/// </summary>
		[Category("Appearance")]
		[Description("An offset that is applied to a diagram element's silhouette when its shadow is rendered. Positive 'width' and 'height' values result in a shadow rendered to the 'right' and 'down' from the element's border. Negative values result in 'left' and 'up' offsets from the element's border.")]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		public Size2D ShadowOffset
		{
			get {return shadowOffset;}
			set
			{
				if(shadowOffset != value)
				{
					// Each offset component must lie within plus or minus the display size. For
					// example, with a display size of 8.5 x 11 inches, a width of -9 inches
					// throws.
					Size2D maxOffset = PageSize.DisplaySize.Size;
					if(value.Width < -maxOffset.Width || value.Width > maxOffset.Width ||
						value.Height < -maxOffset.Height || value.Height > maxOffset.Height)
					{
						throw new ArgumentOutOfRangeException("ShadowOffset", value.ToString(), "Specified shadow horizontal and vertical offset values must not exceed " + maxOffset.ToString());
					}

					RaisePropertyChangingEvent("ShadowOffset");

					shadowOffset = value;

					if(!Deserializing)
					{
						foreach(Element element in Elements)
						{
							element.PageShadowOffsetChanged();
						}

						// The bounding rectangle is recalculated because shadows can extend past
						// the element bounds.
						UpdatePageBoundingRectangle(CalculatePageBoundingRectangle(), CombineMode.Replace);	
					}
	
					RaisePropertyChangedEvent("ShadowOffset");
				}
			}
		}

		/// <summary>
		/// Gets a table that determines the snapping options of the diagram element points during
		/// interactive move operations.
		/// </summary>
		[XmlIgnore]
		[Category("Behavior")]
		[Description("A table that determines the snapping options of the diagram element points during interactive move operations.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Hookable(true)]
		public SnappingPoints SnappingPoints
		{
			get {return snappingPoints;}
		}

		/// <summary>
		/// Gets a table that determines the snapping strength for all snapping options
		/// employed on the page.  Snapping strength defines the distance in pixels that 
		/// must be traveled to remove the diagram object from its 'snapped to' location
		/// during an interactive move operation. The higher the value the stronger the snapping.
		/// </summary>
		[XmlIgnore]
		[Category("Behavior")]
		[Description("A table that determines the snapping strength for all snapping options employed on the page.\nSnapping strength defines the distance in pixels that must be traveled to remove the diagram object from its 'snapped to' location during an interactive move operation. The higher the value the stronger the snapping.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Hookable(true)]
		public SnappingStrength SnappingStrength
		{
			get {return snappingStrength;}
		}

		/// <summary>
		/// Gets and sets whether the grid snapping or the guides snapping is enabled.
		/// Note that the SnappingPoints and SnappingStrength tables lists the snapping
		/// options supported by each of the two.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines the snapping behavior of the elements or element points when they are being moved in interactive mode.")]
		[Recordable(true)]
		public SnappingOptions SnapTo
		{
			get {return snapTo;}
			set
			{
				if(snapTo != value)
				{
					RaisePropertyChangingEvent("SnapTo");

					snapTo = value;

					RaisePropertyChangedEvent("SnapTo");
				}
			}
		}

		/// <summary>
		/// Gets and sets the Spacing instance. Spacing determines the recommended distances between
		/// elements on a page. These are used by the page's layout and routing engines.
		/// </summary>
		[Category("Layout")]
		[Description("Set of properties that determines the recommended distances between elements on a page. These are used by the page's layout and routing engines.")]
		[Hookable(true)]
		[Recordable(true)]
		public Spacing Spacing
		{
			get {return spacing;}
			set
			{
				if(spacing != value)
				{
					if(value == null)
						throw new System.ArgumentNullException("value");

					ActionUtility.RaiseAllowAtomicProgressEvent(DiagramHostInstanceId, "Change element spacing");

					RaisePropertyChangingEvent("Spacing");

					UnhookSpacingEvents();

					// The dynamic guides are built from the spacing values, so they are removed
					// before the swap and rebuilt afterwards. This is skipped during
					// deserialization.
					if(!Deserializing)
						RemoveAllDynamicGuides();

					if(spacing != null)
						DisposableObjects.AddDisposableObject(Root, spacing, false);

					spacing = value;
					
					if(!Deserializing)
					{
						needsSerialization["Spacing"] = true;	
						BuildDynamicGuides();
						
						if(routingEngine != null)
							routingEngine.ContainerSpacingChanged();

						if(layoutEngine != null)
							layoutEngine.ContainerSpacingChanged();
					}

					HookSpacingEvents();

					RaisePropertyChangedEvent("Spacing");
				}
			}
		}

		/// <summary>
		/// Historically there was only one type of guide. However with the introduction of Dynamic
		/// guides we had to modify the algorithm to consider both the dynamic guide in determining
		/// the threshold distance from any move or resize operation to the guide. If at any time,
		/// if the SelectedElement thredhold is present we should used just the selected element threshold
		/// to calcualte distance. Do not used both.
		/// </summary>
		[Hookable(false)]
		[Recordable(false)]
		protected internal bool UseSelectedElementThreshold
		{
			get
			{
				return useSelectedElementThreshold;
			}
			set
			{
				useSelectedElementThreshold = value;
			}
		}

		/// <summary>
		/// Gets the collection of the vertical dynamic guides that help to align vertically
		/// elements and element points during interactive move operations.
		/// </summary>
		[Browsable(false)]
		[Category("Guides")]
		[Description("Collection of the vertical dynamic guides that help to align vertically elements and element points during interactive move operations.")]
		[Hookable(false)]
		[Recordable(false)]
		public GuideCollection VerticalDynamicGuides
		{
			get {return vertDynamicGuides;}
		}

		/// <summary>
		/// Gets the properties that determine the appearance of the vertical grid.
		/// </summary>
		[Category("Rulers and grids")]
		[Description("Properties that determine the appearance of the vertical grid.")]
		[Hookable(true)]
		[Recordable(false)]
		[InvalidateOnChanged(true)]
		public Grid VerticalGrid
		{
			get {return vertGrid;}
		}

		/// <summary>
		/// Gets the collection of vertical guides that help to align elements and element points
		/// during interactive move operations.
		/// </summary>
		[Category("Guides")]
		[Description("Collection of vertical guides that help to align elements and element points during interactive move operations.")]
		[Hookable(true)]
		[Recordable(false)]
		[InvalidateOnChanged(true)]
		public GuideCollection VerticalGuides
		{
			get {return vertGuides;}
		}

		/// <summary>
		/// Gets the properties that determine the behavior and appearance of the vertical ruler.
		/// </summary>
		[Category("Rulers and grids")]
		[Description("Properties that determine the behavior and appearance of the vertical ruler.")]
		[Hookable(true)]
		[Recordable(false)]
		[InvalidateOnChanged(true)]
		public Ruler VerticalRuler
		{
			get {return vertRuler;}
		}

		/// <summary>
		/// Gets the current zoom level at which this page is being operated. This is a calculated
		/// value if the zoom option is either WholePage to PageWidth. Changing the zoom level
		/// value will result in the zoom option being set to Constant.
		/// </summary>
		[Category("Appearance")]
		[Description("The current zoom level of the page. This is a calculated value if the zoom option is 'WholePage' or 'PageWidth'. Changing the zoom level value will result in the zoom option being set to 'Constant'.")]
		[Hookable(false)]
		[MarkDocumentDirty(false)]
		[Recordable(false)]
		public ZoomLevel ZoomLevel
		{
			get	
			{
				if(pageView == null)
					return ZoomLevel._100pc;

				return pageView.ZoomLevel;
			}
			// Both setters assume a page view exists. Unlike the getters, they have no fallback
			// when pageView is null.
			set {pageView.SetZoomLevel(value, true);}
		}

		/// <summary>
		/// Gets and sets the zoom option that defines the zoom level used when viewing the page.
		/// </summary>
		[Category("Appearance")]
		[Description("The zoom option defines the zoom level used when viewing the page. The 'WholePage' option can be used to enforce that the whole page is visible at all times. The 'PageWidth' option can be used to ensure that the whole width of the page is visible. The 'Constant' option indicates that the zoom level has been set explicitly by a user.")]
		[Hookable(false)]
		[Recordable(false)]
		public PageZoomOption ZoomOption
		{
			get	
			{
				if(pageView == null)
					return PageZoomOption.Constant;

				return pageView.ZoomOption;
			}
			// The zoom option is changed by resizing the view to its current render size with the
			// new option.
			set {pageView.SetRenderSize(pageView.RenderSize, value);}
		}
		#endregion
	}
}
