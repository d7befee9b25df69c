namespace IxdaLio.DrariRix
{
	#region Namespaces

	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading;
	using IxdaLio.DrariRix.Design;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Library;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Serialization;
	#endregion

	/// <summary>
	/// Base abstract class for all elements
	/// </summary>
	/// <remarks>All elements must derive from this class</remarks>
	[PropertyGridFriendlyTypeName("Diagram element")]
	public abstract partial class Element : BaseObject,
		ITraversableHierarchicalObject
	{
		#region Fields

		private int activeRenderAreaChangeEventCount;
		private int activeSizePositionChangeEventCount;
		private Angle angle;
		private ElementBehavior behavior;
		private bool behaviorNeedsSerialization;
		private int beingLayedOut;
		private bool bypassMoveCheck;
		private bool bypassScaleCheck;
		private ConnectionPointCollection connectionPoints;
		internal bool connectionPointsNeedSerialization;
		private IElementContainer container;
		// Used to correctly seralize container
		private bool containerBeingChangedViaPropertyMutator;
		private ControlPointCollection controlPoints;
		// Default attributes settings for 1D element
		// Used for automatically assigned attributes when hosting element's behavior is marked
		// with PermanentOnly setting
		// 1D Element. First state - Normal
		/// <summary>
		/// Default attributes for 1D element to preserve display optimization. Elements that always show all attributes are 'heavy'.
		/// This is a default for Normal state - do not use
		/// </summary>
		protected internal static readonly ShowElementAttributes DefaultAttributesFor1DElementInNormalState;
		// 1D Element. Second state - Selected
		/// <summary>
		/// Default attributes for 1D element to preserve display optimization. Elements that always show all attributes are 'heavy'.
		/// This is a default for Selected state - do not use
		/// </summary>
		protected internal static readonly ShowElementAttributes DefaultAttributesFor1DElementInSelectedState;
		// 2D Element. First state - Normal
		/// <summary>
		/// Default attributes for 2D element to preserve display optimization. Elements that always show all attributes are 'heavy'.
		/// This is a default for Normal state - do not use
		/// </summary>
		protected internal static readonly ShowElementAttributes DefaultAttributesFor2DElementInNormalState;
		// 2D Element. Second state - Selected
		/// <summary>
		/// Default attributes for 2D element to preserve display optimization. Elements that always show all attributes are 'heavy'.
		/// This is a default for Selected state - do not use
		/// </summary>
		protected internal static readonly ShowElementAttributes DefaultAttributesFor2DElementInSelectedState;
		// Is used to generate delayed geometry
		internal static ElementGeometryGeneratorPool ElementGeometryGeneratorPool;
		/// <summary>
		/// Frame last seleceted color constant
		/// </summary>
		public static Color FrameLastSelectedColor;
		/// <summary>
		/// The default frame normal color
		/// </summary>
		public static Color FrameNormalColor;
		/// <summary>
		/// Default outline properties for frame
		/// </summary>
		public static OutlineProperties FrameOutlineProperties;
		private bool gettingConnectedElements;
		private int heightUnitType;
		// Property hash codes
		private static readonly int HrefPropertyHashCode;
		private bool initializedCoordinates;
		private bool initializingStyle;
		private bool keepCachedGeometryOnMove;
		private Point2D lastUsedLocation;
		private Size2D lastUsedSize;
		private ElementLayerCollection layers;
		private int locationXUnitType;
		private int locationYUnitType;
		private static readonly int MapAreaAttributesPropertyHashCode;
		private Layer masterLayer;
		private bool modifyingTransformQueue;
		private float opacity;
		internal bool ownsStyle;
		private int partOfBulkMove;
		private ElementPinPoint pinPoint;
		private bool pinPointNeedsSerialization;
		private PlugPointCollection plugPoints;
		internal bool plugPointsNeedSerialization;
		private bool preservePageDataOnContainerChange;
		private IElementContainer prevContainer;
		private Angle prevContainerAngle;
		private TransformOperationQueue prevContainerTransforms;
		private Point2D prevLocationInContainer;
		private bool propagatingConnectivityEvent;
		private Element proxyOwner;
		private Hashtable rebroadcastedEvents;
		private ResizeHandleCollection resizeHandles;
		private RotationPointCollection rotationPoints;
		internal bool selected;
		private static readonly int SourceTemplateIdPropertyHashCode;
		private static readonly int SourceTemplateNamePropertyHashCode;
		private static readonly int SourceTemplateTimeStampPropertyHashCode;
		private Style style;
		private string text;
		private string tooltip;
		private TransformOperationQueue transformQueue;
		private bool updatingConnectedPlugPointsPosition;
		private bool usingTemporaryStyle;
		private bool visible;
		private int widthUnitType;

		static private ContextMenuFilterHandler contextMenuFilter;
		#endregion

		#region Constructors

		static Element()
		{
			// Both normal-state defaults show only connection points, so an element that is not
			// selected draws the least set of attributes.
			DefaultAttributesFor1DElementInNormalState = ShowElementAttributes.ConnectionPoints;
			DefaultAttributesFor1DElementInSelectedState = ShowElementAttributes.AllExceptResizing;
			DefaultAttributesFor2DElementInNormalState = ShowElementAttributes.ConnectionPoints;
			// The selected 2D default lists each attribute that applies to a 2D element, whereas
			// the 1D default uses AllExceptResizing.
			DefaultAttributesFor2DElementInSelectedState = ShowElementAttributes.PinPoint | ShowElementAttributes.RotationPoints |
				ShowElementAttributes.Frame | ShowElementAttributes.ResizeHandles | ShowElementAttributes.ConnectionPoints |
				ShowElementAttributes.GeometryControlPoints | ShowElementAttributes.CustomControlPoints;
			ElementGeometryGeneratorPool = new ElementGeometryGeneratorPool();
			FrameLastSelectedColor = Color.DarkBlue;
			FrameNormalColor = Color.DarkRed;
			FrameOutlineProperties = new OutlineProperties();

			// Each property is registered once in the static constructor and the returned hash
			// code is kept as the key for reading and writing that value in the property bag.
			HrefPropertyHashCode = PropertyBag.RegisterProperty(typeof(PropertyBag), "Href", typeof(string), false, false);
			MapAreaAttributesPropertyHashCode = PropertyBag.RegisterProperty(typeof(PropertyBag), "MapAreaAttributes", typeof(string), false, false);
			SourceTemplateIdPropertyHashCode = PropertyBag.RegisterProperty(typeof(PropertyBag), "SourceTemplateId", typeof(Guid), false, false);
			SourceTemplateNamePropertyHashCode = PropertyBag.RegisterProperty(typeof(PropertyBag), "SourceTemplateName", typeof(string), false, false);
			SourceTemplateTimeStampPropertyHashCode = PropertyBag.RegisterProperty(typeof(PropertyBag), "SourceTemplateTimeStamp", typeof(DateTime), false, false);

			// The frame outline is shared by every element, so it is set up once here after being
			// created above.
			FrameOutlineProperties.Localize(false);
			FrameOutlineProperties.DashStyle = LineDashStyle.Dash;
			FrameOutlineProperties.JoinStyle = LineJoinStyle.Square;
		}

		/// <summary>
		/// Initializes a new element and builds its behavior
		/// </summary>
		protected Element()
		{
			text = string.Empty;
			tooltip = string.Empty;
			angle = Angle.Empty;
			// Opacity starts fully opaque, 1 on a 0 to 1 scale.
			opacity = 1f;
			// A value of -1 marks a unit type that has not been set.
			widthUnitType = -1;
			heightUnitType = -1;
			locationXUnitType = -1;
			locationYUnitType = -1;
			visible = true;
			prevLocationInContainer = Point2D.Empty;
			prevContainerAngle = Angle.Degree0;
			lastUsedLocation = Point2D.Empty;
			lastUsedSize = Size2D.Empty;

			// BuildBehavior is virtual and reads the abstract ShapeType, so a derived override
			// runs here before the derived constructor body; it may only use state that is ready
			// at this point.
			behavior = BuildBehavior();

			// Hooks run after the behavior is built, so the behavior's events are attached to the
			// instance just created.
			HookStyleEvents();
			HookBehaviorEvents();
			HookTransformQueueEvents();
			HookPinPointEvents();
			HookConnectionPointsEvents();
			HookResizeHandlesEvents();
			HookRotationPointsEvents();
			HookControlPointsEvents();
			HookPlugPointsEvents();
			HookLayersEvents();
		}

		/// <summary>
		/// Initializes an element from a deserialization archive
		/// </summary>
		/// <param name="archive">The archive to read the element from</param>
		[Description("Constructor.")]
		protected Element(StructuredDeserializationArchive archive)
			: base(archive)
		{
			// The archive constructor sets the same defaults as the parameterless one but builds
			// no behavior and hooks no events; those parts are left to the deserialization path.
			text = string.Empty;
			tooltip = string.Empty;
			angle = Angle.Empty;
			opacity = 1f;
			widthUnitType = -1;
			heightUnitType = -1;
			locationXUnitType = -1;
			locationYUnitType = -1;
			visible = true;
			prevLocationInContainer = Point2D.Empty;
			prevContainerAngle = Angle.Degree0;
			lastUsedLocation = Point2D.Empty;
			lastUsedSize = Size2D.Empty;
		}
		#endregion

		#region Abstract properties

		/// <summary>
		/// Gets the capabilities of the element
		/// </summary>
		public abstract ElementCapabilities Capabilities { get; }

		/// <summary>
		/// Gets the shape type of the element
		/// </summary>
		public abstract ElementShapeType ShapeType { get; }
		#endregion

		#region Events

		[Description("The Broadcasted event will be raised when the given element receives an event that was broadcasted from another element.\nThe event handler receives an argument of type BroadcastedEventArgs containing data related to this event. The 'Source' property specifies the reference to the element that initiated the broadcasting of the event, which name is contained in 'EventName' property.\n'EventArgs' property specifies the event arguments for the broadcasted event.")]
		[Category("General")]
		public event BroadcastedEventHandler Broadcasted
		{
			add { Events.AddHandler("Broadcasted", value); }
			remove { Events.RemoveHandler("Broadcasted", value); }
		}

		[Category("Mouse input")]
		[Description("The Click event will be raised when the mouse pointer is over this element hit testing area and a mouse button is clicked.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		public event DiagramMouseEventHandler Click
		{
			add { Events.AddHandler("Click", value); }
			remove { Events.RemoveHandler("Click", value); }
		}

		[Category("Connectivity")]
		[Description("The Connected event will be raised after the given element got connected to another element.\nThe event handler receives an argument of type ConnectivityEventArgs containing data related to this event. The 'Element' property specifies the reference to the element that got connected to the given element.\n'ConnectionPoint' property references the connection point of the given element and 'PlugPoint' property references the plug point of the connector via which 'Element' is reachable.")]
		public event ConnectivityEventHandler Connected
		{
			add { Events.AddHandler("Connected", value); }
			remove { Events.RemoveHandler("Connected", value); }
		}

		[Category("Connectivity")]
		[Description("The Connecting event will be raised when the given element is about to get connected to another element.\nThe event handler receives an argument of type ConnectivityEventArgs containing data related to this event. The 'Element' property specifies the reference to the element that is about to get connected to the given element.\n'ConnectionPoint' property references the connection point of the given element and 'PlugPoint' property references the plug point of the connector via which 'Element' will be reachable.")]
		public event ConnectivityEventHandler Connecting
		{
			add { Events.AddHandler("Connecting", value); }
			remove { Events.RemoveHandler("Connecting", value); }
		}

		[Description("The ContextMenuFilter event.")]
		public static event ContextMenuFilterHandler ContextMenuFilter
		{
			add
			{
				// Lock-free add: combine against a snapshot and publish only if the static field
				// still holds that snapshot; if another thread changed it meanwhile,
				// CompareExchange returns the newer value and the loop retries, so no concurrent
				// subscription is lost.
				ContextMenuFilterHandler current = contextMenuFilter;
				ContextMenuFilterHandler previous;
				do
				{
					previous = current;
					ContextMenuFilterHandler combined = (ContextMenuFilterHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref contextMenuFilter, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				// Same compare-and-swap retry as the add accessor; removing a handler that was
				// never added leaves the delegate unchanged and the loop ends after one pass.
				ContextMenuFilterHandler current = contextMenuFilter;
				ContextMenuFilterHandler previous;
				do
				{
					previous = current;
					ContextMenuFilterHandler reduced = (ContextMenuFilterHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref contextMenuFilter, reduced, previous);
				}
				while (current != previous);
			}
		}

		[Description("The Disconnected event will be raised when the given element got disconnected from another element.\nThe event handler receives an argument of type ConnectivityEventArgs containing data related to this event. The 'Element' property specifies the reference to the element that got disconnected from the given element.\n'ConnectionPoint' property references the connection point of the given element and 'PlugPoint' property references the plug point of the connector via which 'Element' used to be reachable.")]
		[Category("Connectivity")]
		public event ConnectivityEventHandler Disconnected
		{
			add { Events.AddHandler("Disconnected", value); }
			remove { Events.RemoveHandler("Disconnected", value); }
		}

		[Category("Connectivity")]
		[Description("The Disconnecting event will be raised when the given element is about to get disconnected from another element.\nThe event handler receives an argument of type ConnectivityEventArgs containing data related to this event. The 'Element' property specifies the reference to the element that is about to get disconnected from the given element.\n'ConnectionPoint' property references the connection point of the given element and 'PlugPoint' property references the plug point of the connector via which 'Element' used to be reachable.")]
		public event ConnectivityEventHandler Disconnecting
		{
			add { Events.AddHandler("Disconnecting", value); }
			remove { Events.RemoveHandler("Disconnecting", value); }
		}

		[Description("The DoubleClick event will be raised when the mouse pointer is over this element hit testing area and a mouse button is double clicked.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		[Category("Mouse input")]
		public event DiagramMouseEventHandler DoubleClick
		{
			add { Events.AddHandler("DoubleClick", value); }
			remove { Events.RemoveHandler("DoubleClick", value); }
		}

		[Description("The DragOver event will be raised when drag-and-drop operation is completed.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		[Category("Drag and drop")]
		public event DiagramDragEventHandler DragDrop
		{
			add { Events.AddHandler("DragDrop", value); }
			remove { Events.RemoveHandler("DragDrop", value); }
		}

		[Category("Drag and drop")]
		[Description("The DragEnter event will be raised when an object is dragged into this element's bounds.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		public event DiagramDragEventHandler DragEnter
		{
			add { Events.AddHandler("DragEnter", value); }
			remove { Events.RemoveHandler("DragEnter", value); }
		}

		[Category("Drag and drop")]
		[Description("The DragLeave event will be raised when an object is dragged out of this element's bounds.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		public event DiagramDragEventHandler DragLeave
		{
			add { Events.AddHandler("DragLeave", value); }
			remove { Events.RemoveHandler("DragLeave", value); }
		}

		[Category("Drag and drop")]
		[Description("The DragOver event will be raised when an object is dragged over this element's bounds.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		public event DiagramDragEventHandler DragOver
		{
			add { Events.AddHandler("DragOver", value); }
			remove { Events.RemoveHandler("DragOver", value); }
		}

		[Category("Rendering")]
		[Description("The DrawComplete event will be raised after this element is rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
		public event RenderEventHandler DrawComplete
		{
			add { Events.AddHandler("DrawComplete", value); }
			remove { Events.RemoveHandler("DrawComplete", value); }
		}

		[Category("Rendering")]
		[Description("The Drawing event will be raised when this element is about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
		public event RenderEventHandler Drawing
		{
			add { Events.AddHandler("Drawing", value); }
			remove { Events.RemoveHandler("Drawing", value); }
		}

		[Category("Status")]
		[Description("The FinishLayout event will be raised after element has been laid out as a result of layout operation.")]
		public event LayoutEventHandler FinishLayout
		{
			add { Events.AddHandler("FinishLayout", value); }
			remove { Events.RemoveHandler("FinishLayout", value); }
		}

		[Category("Keyboard input")]
		[Description("The KeyDown event will be raised when a key is pressed while this element is selected.\nThe event handler receives an argument of type KeyEventArgs containing data related to this event. The 'KeyData' property specifies the value representing the key code for the key that was pressed, combined with modifier flags that indicate which combination of CTRL, SHIFT, and ALT keys were pressed at the same time. To determine whether a specific modifier key was pressed, use the 'Control', 'Shift', and 'Alt' properties.")]
		public event System.Windows.Forms.KeyEventHandler KeyDown
		{
			add { Events.AddHandler("KeyDown", value); }
			remove { Events.RemoveHandler("KeyDown", value); }
		}

		[Category("Keyboard input")]
		[Description("The KeyPress event will be raised when a key is pressed while this element is selected.\nThe KeyPress event is not raised by non-character keys; however, the non-character keys do raise the KeyDown and KeyUp events.\nThe event handler receives an argument of type KeyEventArgs containing data related to this event. The 'KeyData' property specifies the value representing the key code for the key that was pressed, combined with modifier flags that indicate which combination of CTRL, SHIFT, and ALT keys were pressed at the same time. To determine whether a specific modifier key was pressed, use the 'Control', 'Shift', and 'Alt' properties.")]
		public event System.Windows.Forms.KeyPressEventHandler KeyPress
		{
			add { Events.AddHandler("KeyPress", value); }
			remove { Events.RemoveHandler("KeyPress", value); }
		}

		[Description("The KeyUp event will be raised when a key is released while this element is selected.\nThe event handler receives an argument of type KeyEventArgs containing data related to this event. The 'KeyData' property specifies the value representing the key code for the key that was pressed, combined with modifier flags that indicate which combination of CTRL, SHIFT, and ALT keys were pressed at the same time. To determine whether a specific modifier key was pressed, use the 'Control', 'Shift', and 'Alt' properties.")]
		[Category("Keyboard input")]
		public event System.Windows.Forms.KeyEventHandler KeyUp
		{
			add { Events.AddHandler("KeyUp", value); }
			remove { Events.RemoveHandler("KeyUp", value); }
		}

		[Description("The MouseDown event will be raised when the mouse pointer is over this element hit testing area and a mouse button is pressed.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		[Category("Mouse input")]
		public event DiagramMouseEventHandler MouseDown
		{
			add { Events.AddHandler("MouseDown", value); }
			remove { Events.RemoveHandler("MouseDown", value); }
		}

		[Description("The MouseEnter event will be raised when the mouse pointer enters this element hit testing area.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		[Category("Mouse input")]
		public event DiagramMouseEventHandler MouseEnter
		{
			add { Events.AddHandler("MouseEnter", value); }
			remove { Events.RemoveHandler("MouseEnter", value); }
		}

		[Category("Mouse input")]
		[Description("The MouseHover event will be raised when the mouse pointer hovers over this element hit testing area.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		public event DiagramMouseEventHandler MouseHover
		{
			add { Events.AddHandler("MouseHover", value); }
			remove { Events.RemoveHandler("MouseHover", value); }
		}

		[Category("Mouse input")]
		[Description("The MouseLeave event will be raised when the mouse pointer leaves this element hit testing area.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		public event DiagramMouseEventHandler MouseLeave
		{
			add { Events.AddHandler("MouseLeave", value); }
			remove { Events.RemoveHandler("MouseLeave", value); }
		}

		[Description("The MouseMove event will be raised when the mouse pointer is moved over this element hit testing area.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		[Category("Mouse input")]
		public event DiagramMouseEventHandler MouseMove
		{
			add { Events.AddHandler("MouseMove", value); }
			remove { Events.RemoveHandler("MouseMove", value); }
		}

		[Description("The MouseUp event will be raised when the mouse pointer is over this element hit testing area and a mouse button is released.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		[Category("Mouse input")]
		public event DiagramMouseEventHandler MouseUp
		{
			add { Events.AddHandler("MouseUp", value); }
			remove { Events.RemoveHandler("MouseUp", value); }
		}

		[Category("Mouse input")]
		[Description("The MouseWheel event will be raised when the mouse wheel moves while this element is selected.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
		public event DiagramMouseEventHandler MouseWheel
		{
			add { Events.AddHandler("MouseWheel", value); }
			remove { Events.RemoveHandler("MouseWheel", value); }
		}

		[Category("Status")]
		[Description("The RenderAreaChanged event will be raised when either size or position of this element's render area has changed.")]
		public event EventHandler RenderAreaChanged
		{
			add { Events.AddHandler("RenderAreaChanged", value); }
			remove { Events.RemoveHandler("RenderAreaChanged", value); }
		}

		[Description("The RenderAreaChanging event will be raised when either size or position of this element's render area is about to be changed.")]
		[Category("Status")]
		public event EventHandler RenderAreaChanging
		{
			add { Events.AddHandler("RenderAreaChanging", value); }
			remove { Events.RemoveHandler("RenderAreaChanging", value); }
		}

		[Category("Status")]
		[Description("The SelectedStateChanged event will be raised when either this element has been selected or deselected.")]
		public event EventHandler SelectedStateChanged
		{
			add { Events.AddHandler("SelectedStateChanged", value); }
			remove { Events.RemoveHandler("SelectedStateChanged", value); }
		}

		[Category("Status")]
		[Description("The SelectedStateChanging event will be raised when either this element is about to be selected or deselected.")]
		public event EventHandler SelectedStateChanging
		{
			add { Events.AddHandler("SelectedStateChanging", value); }
			remove { Events.RemoveHandler("SelectedStateChanging", value); }
		}

		[Category("Status")]
		[Description("The SizePositionChanged event will be raised when either size or position of this element has changed.")]
		public event EventHandler SizePositionChanged
		{
			add { Events.AddHandler("SizePositionChanged", value); }
			remove { Events.RemoveHandler("SizePositionChanged", value); }
		}

		[Description("The SizePositionChanging event will be raised when either size or position of this element is about to be changed.")]
		[Category("Status")]
		public event EventHandler SizePositionChanging
		{
			add { Events.AddHandler("SizePositionChanging", value); }
			remove { Events.RemoveHandler("SizePositionChanging", value); }
		}

		[Category("Status")]
		[Description("The StartLayout event will be raised when element is about to be laid out as a result of layout operation.")]
		public event LayoutEventHandler StartLayout
		{
			add { Events.AddHandler("StartLayout", value); }
			remove { Events.RemoveHandler("StartLayout", value); }
		}
		#endregion

		#region Methods


		#region Abstract methods

		/// <summary>
		/// Scales the element along x and y axis around a specified point
		/// </summary>
		/// <param name="scaleX">Scale factor for x-axis</param>
		/// <param name="scaleY">Scale factor for y-axis</param>
		/// <param name="point">Anchor point for scaling</param>
		/// <returns>True if the element was scaled successfully</returns>
		public abstract bool Scale(float scaleX, float scaleY, Point2D point);
		#endregion

		#region Overridable methods

		/// <summary>
		/// Adds the element to the specified container
		/// </summary>
		/// <param name="container">The container to add the element to</param>
		internal void AddToContainer(IElementContainer container)
		{
			// While the container's object is deserializing, no hierarchy or property changing
			// events are raised, so loading a document does not trigger validation or change
			// notifications; the element is still handed to OnAddToContainer.
			if (container.Object.Deserializing)
			{
				// Do nothing
			}
			else
			{
				// Allow other elements to validate that this element can be placed inside
				// a different hierarchy
				if (!containerBeingChangedViaPropertyMutator)
					RaiseHierarchyChangingEvent();

				RaisePropertyChangingEvent("Container");
			}

			// Runs for both deserializing and live containers, after any changing events, so
			// handlers of those events see the element before it is added.
			OnAddToContainer(container);
		}

		/// <summary>
		/// Called after the element has been added to the specified container
		/// </summary>
		/// <param name="container">The container that the element was added to</param>
		internal void AddToContainerComplete(IElementContainer container)
		{
			// Set this before user events are raised to
			// ensure IElementContainer.HasElement() will return true
			// while user events are firing
			if (!containerBeingChangedViaPropertyMutator)
				this.container = container;

			// Runs before the chain visitor below so overrides finish their own setup before
			// ContainerChanged notifications reach this element and its children.
			OnAddToContainerComplete(container);

			// Must come after OnAddToContainerComplete()
			if (!container.Object.Deserializing)
			{
				// Visit this element and all of its children
				// Notifies all of the ContainerChanged events
				new ContainerChainChangedVisitor().VisitGraph(this);
			}

			// Pairs with the Container changing event in AddToContainer; both are skipped on the
			// property mutator path, but this one is also raised when the container is
			// deserializing.
			if (!containerBeingChangedViaPropertyMutator)
				RaisePropertyChangedEvent("Container");
		}

		/// <summary>
		/// Broadcasts event with no arguments to all existing connectors that can accept it
		/// </summary>
		/// <param name="eventName">The delegate that will be executed</param>
		/// <param name="e"> The arguments of the event</param>
		public void BroadcastEvent(string eventName, EventArgs e)
		{
			BroadcastEvent(this, eventName, e);
		}

		/// <summary>
		/// Broadcasts event with no arguments to all existing connectors that can accept it
		/// </summary>
		/// <param name="connectionPoints">Connection points on which to broadcast the event</param>
		/// <param name="eventName">The delegate that will be executed</param>
		/// <param name="e">The arguments of the event</param>
		public void BroadcastEvent(ConnectionPoint[] connectionPoints, string eventName, EventArgs e)
		{
			BroadcastEvent(this, connectionPoints, eventName, e);
		}

		/// <summary>
		/// Broadcasts event with no arguments to all existing connectors that can accept it
		/// </summary>
		/// <param name="connectionPoint">A connection point on which to broadcast the event</param>
		/// <param name="eventName">The delegate that will be executed</param>
		/// <param name="e">The arguments of the event</param>
		public void BroadcastEvent(ConnectionPoint connectionPoint, string eventName, EventArgs e)
		{
			BroadcastEvent(this, connectionPoint, eventName, e);
		}

		/// <summary>
		/// Broadcasts event to all existing connectors that can accept it
		/// </summary>
		/// <remarks>
		/// Broadcasting event means finding all connectors and raising
		/// the broadcasted event for each of them with specified parameters
		/// </remarks>
		/// <param name="source">The element that initiates broadcasting</param>
		/// <param name="eventName">The delegate that should be executed</param>
		/// <param name="e">The arguments of the event</param>
		public void BroadcastEvent(Element source, string eventName, EventArgs e)
		{
			// Snapshot the connection points into an array so the overload that validates
			// ownership and walks connections sees a fixed list; with no connection points the
			// array is empty and that overload returns without broadcasting.
			ConnectionPoint[] array = new ConnectionPoint[ConnectionPoints.Count];
			ConnectionPoints.CopyTo(array, 0);

			BroadcastEvent(source, array, eventName, e);
		}

		/// <summary>
		/// Broadcasts event to all existing connectors that can accept it
		/// </summary>
		/// <remarks>
		/// Broadcasting event means finding all connectors and raising
		/// the broadcasted event for each of them with specified parameters
		/// </remarks>
		/// <param name="source">The element that initiates broadcasting</param>
		/// <param name="connectionPoint">A connection point on which to broadcast the event</param>
		/// <param name="eventName">Name of the event to broadcast</param>
		/// <param name="e">The arguments of the event</param>     
		public void BroadcastEvent(Element source, ConnectionPoint connectionPoint, string eventName, EventArgs e)
		{
			// Checked here as well as in the array overload so the exception names this parameter;
			// the ownership check below would otherwise fail on a null reference.
			if (connectionPoint == null)
				throw new ArgumentNullException("connectionPoint");

			if (connectionPoint.Owner != this)
				throw new ArgumentException("Specified connection point must belong to this element", "connectionPoint");

			ConnectionPoint[] points;
			// Wrap the single point in a one-element array so it goes through the same null,
			// ownership and veto checks as the array overload.
			ConnectionPoint[] points2 = new ConnectionPoint[1];
			points2[0] = connectionPoint;
			points = points2;

			BroadcastEvent(source, points, eventName, e);
		}

		/// <summary>
		/// Broadcasts event to all existing connectors that can accept it
		/// </summary>
		/// <remarks>
		/// Broadcasting event means finding all connectors and raising
		/// the broadcasted event for each of them with specified parameters
		/// </remarks>
		/// <param name="source">The element that initiates broadcasting</param>
		/// <param name="connectionPoints">Connection points on which to broadcast the event</param>
		/// <param name="eventName">Name of the event to broadcast</param>
		/// <param name="e">The arguments of the event</param>     
		public void BroadcastEvent(Element source, ConnectionPoint[] connectionPoints, string eventName, EventArgs e)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			if (connectionPoints == null)
				throw new ArgumentNullException("connectionPoints");

			// Every entry is validated before any event is raised, so a null or foreign point
			// anywhere in the array throws without a partial broadcast to the points before it.
			foreach (ConnectionPoint point in connectionPoints)
			{

				if (point == null)
					throw new ArgumentException("Specified connection point is null", "connectionPoints");

				if (point.Owner != this)
					throw new ArgumentException("Specified connection points must belong to this element", "connectionPoints");
			}

			// Checked after validation, so an empty array returns quietly but a null array still
			// throws.
			if (connectionPoints.Length == 0)
				return;

			// The source element gets a single veto for the whole broadcast, asked once before any
			// connection point is visited.
			if (!source.CanBroadcastEvent(eventName, e))
				return;

			// Points with no connections are skipped before the per-point check, so that check is
			// only asked for points that could deliver the event.
			foreach (ConnectionPoint point in connectionPoints)
			{

				if (point.ConnectionsCount == 0)
					continue;

				if (!CanBroadcastEvent(source, point, eventName, e))
					continue;

				// Only a connector's Start plug point receives the event; plug points of
				// non-connectors and End plug points are passed over, so one connector attached by
				// both ends to this element is raised once.
				foreach (PlugPoint connection in point.Connections)
				{

					if (!connection.Owner.IsConnector)
						continue;

					if (connection.Type != PlugPointType.Start)
						continue;

					// Only PlugPoint.Start can accept broadcasted messages
					connection.Owner.RaiseBroadcastedEvent(source, connection, eventName, e);
				}
			}
		}

		/// <summary>
		/// Override this function to build customized behavior
		/// </summary>
		/// <returns>ElementBehavior-derived object</returns>
		protected virtual ElementBehavior BuildBehavior()
		{
			// Selected-state attributes follow the shape type: 1D elements get AllExceptResizing,
			// 2D elements get the explicit set built in the static constructor.
			ElementBehavior newBehavior = new ElementBehavior();
			// The assumption is that relevant attributes will follow selection state on/off
			// Note: if behavior is permanent() the attribures will be overridden to ShowAllAttributes state
			newBehavior.ShowInSelectedState = (ShapeType == ElementShapeType.OneDimensional ? DefaultAttributesFor1DElementInSelectedState : DefaultAttributesFor2DElementInSelectedState); // May be customized on per-element basis
			return newBehavior;
		}

		/// <summary>
		/// Override this function to build customized connection point collection
		/// </summary>
		/// <returns>ConnectionPointCollection-derived object</returns>
		protected virtual ConnectionPointCollection BuildConnectionPoints()
		{
			return new ConnectionPointCollection(this);
		}

		/// <summary>
		/// Override this function to customize connection points for a specific element
		/// </summary>
		/// <returns>ControlPointCollection-derived object</returns>
		protected virtual ControlPointCollection BuildControlPoints()
		{
			return new ControlPointCollection(this);
		}

		/// <summary>
		/// This is a helper method called during document/element deserialization
		/// </summary>
		/// <param name="template"></param>
		protected internal void BuildElementFromTemplate(Template template)
		{
			// All three checks run before OnBuildElementFromTemplate, so an override never sees a
			// template without an element clipping.
			if (template == null)
				throw new ArgumentNullException("template");

			if (template.DocumentClipping == null)
				throw new InvalidOperationException("Template has no document clipping");

			if (!(template.DocumentClipping is Clipboard.ElementClipping))
				throw new InvalidOperationException("Template document clipping is not an element clipping");

			OnBuildElementFromTemplate(template);

			// The source template's name, id and time stamp are recorded only when
			// LinkToSourceTemplate is set, and before the Complete hook so that hook can read
			// them.
			if (LinkToSourceTemplate)
			{
				// Remember what template we have been constructed from
				SourceTemplateName = template.Name;
				SourceTemplateId = template.ObjectId;
				SourceTemplateTimeStamp = template.TimeStamp;
			}

			OnBuildElementFromTemplateComplete(template);
		}

		/// <summary>
		/// Override this function to build customized pin point
		/// </summary>
		/// <returns>ElementPinPoint-derived object</returns>
		protected virtual ElementPinPoint BuildPinPoint()
		{
			return new ElementPinPoint(this, ElementPointPositionType.MiddleCenter);
		}

		/// <summary>
		/// Override this function to build customized plug point collection
		/// </summary>
		/// <returns>PlugPointCollection-derived object</returns>
		protected virtual PlugPointCollection BuildPlugPoints()
		{
			PlugPointCollection points = new PlugPointCollection(this);

			// Change notifications are held while the default plug points are added and released
			// in finally, so an exception from Add still leaves the collection out of delayed
			// mode.
			points.DelayCollectionChangedEvent(true, false);
			try
			{
				// A default 1D element gets a Start and an End plug point; BroadcastEvent only
				// delivers to a connector through its Start point.
				points.Add(new PlugPoint(PlugPointType.Start, ElementPointPositionType.StartPoint));
				points.Add(new PlugPoint(PlugPointType.End, ElementPointPositionType.EndPoint));
			}
			finally
			{
				points.DelayCollectionChangedEvent(false, false);
			}

			return points;
		}

		/// <summary>
		/// Override this function to build customized resize handles
		/// </summary>
		/// <returns>ResizeHandleCollection-derived object</returns>
		protected virtual ResizeHandleCollection BuildResizeHandles()
		{
			ResizeHandleCollection handles = new ResizeHandleCollection(this);

			// With the Size feature off, or with neither height nor width changeable, the
			// collection is returned empty.
			if (FeatureEnabled("Size"))
			{
				// Find what kind of handles can be applicable to this element
				bool verticalHandleApplicable = (Capabilities & ElementCapabilities.CanChangeHeight) == ElementCapabilities.CanChangeHeight;
				bool horizontalHandleApplicable = (Capabilities & ElementCapabilities.CanChangeWidth) == ElementCapabilities.CanChangeWidth;

				if (!verticalHandleApplicable && !horizontalHandleApplicable)
					return handles;

				// Notifications are delayed while up to eight handles are added, and restored in
				// finally even if an Add throws.
				handles.DelayCollectionChangedEvent(true, false);
				try
				{
					// Corner handles are added only when both height and width can change; for
					// example an element with only CanChangeHeight gets just TopCenter and
					// BottomCenter.
					if (verticalHandleApplicable)
					{
						if (horizontalHandleApplicable)
						{
							handles.Add(new ResizeHandle(ElementPointPositionType.TopLeft));
							handles.Add(new ResizeHandle(ElementPointPositionType.TopRight));
							handles.Add(new ResizeHandle(ElementPointPositionType.BottomLeft));
							handles.Add(new ResizeHandle(ElementPointPositionType.BottomRight));
						}
					}

					if (verticalHandleApplicable)
					{
						handles.Add(new ResizeHandle(ElementPointPositionType.TopCenter));
						handles.Add(new ResizeHandle(ElementPointPositionType.BottomCenter));
					}

					if (horizontalHandleApplicable)
					{
						handles.Add(new ResizeHandle(ElementPointPositionType.MiddleLeft));
						handles.Add(new ResizeHandle(ElementPointPositionType.MiddleRight));
					}
				}

				finally
				{
					handles.DelayCollectionChangedEvent(false, false);
				}
			}
			return handles;
		}

		/// <summary>
		/// Override this function to build customized rotation points
		/// </summary>
		/// <returns>RotationPointCollection-derived object</returns>
		protected virtual RotationPointCollection BuildRotationPoints()
		{
			RotationPointCollection points = new RotationPointCollection(this);

			// A rotation point is added only when the Rotate feature is enabled and the element
			// reports CanRotate; otherwise the collection stays empty.
			if (FeatureEnabled("Rotate"))
				if ((Capabilities & ElementCapabilities.CanRotate) == ElementCapabilities.CanRotate)
					points.Add(new RotationPoint(ElementPointPositionType.Custom));

			return points;
		}

		/// <summary>
		/// Override this function to build customized style
		/// </summary>
		/// <returns>Style-derived object</returns>
		protected virtual Style BuildStyle()
		{
			// Returns null when the element is not on a page or the page has no document, so
			// callers must cope with a missing style.
			Style styleShare = null;
			if (Page != null && Page.Document != null)
			{
				// Connectors share the document's default connector style, every other element
				// shares the default style; each call creates a new share of it.
				if (this.IsConnector)
				{
					styleShare = Page.Document.DefaultConnectorStyle.CreateShare(string.Empty);
				}
				else
					styleShare = Page.Document.DefaultStyle.CreateShare(string.Empty);
			}
			return styleShare;
		}

		/// <summary>
		/// Override this function to build a dictionary of key-value pairs that can be
		/// used to build a template that represents element
		/// </summary>
		/// <remarks>
		/// Remember to override BuildElementFromTemplate() if you override this method.
		/// Elements constructed from templates should be able to seralized as regular elements
		/// </remarks>
		internal bool BuildTemplateFromElement()
		{
			// Wraps the overridable hook so the internal template code calls one entry point; the
			// hook's result is returned unchanged.
			return OnBuildTemplateFromElement();
		}

		/// <summary>
		/// This is a helper method called for element templates
		/// </summary>
		/// <param name="template"></param>
		internal bool BuildTemplateFromElementComplete(Template template)
		{
			return OnBuildTemplateFromElementComplete(template);
		}
		#endregion

		#endregion
	}
}
