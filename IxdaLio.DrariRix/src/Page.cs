/*
 * Defines a diagram page that stores its elements, layers, guides, grids, rulers, snapping
 * settings and event handlers, and raises notifications while it is drawn, edited and attached to
 * a document. Every instance event keeps its handlers in the inherited Events list under a string
 * key, while the context-menu filter lives in one static delegate shared by every page. The
 * constructors first set default geometry and snapping values and then build the remaining fields,
 * except the deserialization constructor, which leaves that step out. Joining a document takes two
 * calls, AddToDocument and then AddToDocumentComplete, and only the second stores the new
 * document. Dynamic guides are rebuilt from each element's connection points, and BeginUpdate
 * counts nested bulk updates and pauses the routing and layout engines on request.
 */
namespace IxdaLio.DrariRix
{
    #region Namespace Inclusions
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using IxdaLio.DrariRix.Design;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;
    #endregion

    /// <summary>
    /// Implements the container an instance of Diagram, and provides the functionality of drawing any type of
    /// element created and called from this unique class or from a derived class.
    /// </summary>
    [PropertyGridFriendlyTypeName("Diagram page")]
    public partial class Page : BaseObject, IElementContainer
    {
        #region Event Declarations	   
        #region Rendering Events
        /// <summary>
        /// Every instance event below follows the same pattern: no backing delegate field, only an
        /// add/remove pair that stores handlers in the Events list under a literal key.
        /// </summary>
        [Category("Rendering")]
        [Description("The DrawingBackground event will be raised when the background of this diagram page is about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawingBackground
        {
            // The key string is the only link between this accessor and the code that raises the
            // event, so the raising side must use exactly the same text or subscribed handlers are
            // never called.
            add	     { Events.AddHandler("DrawingBackground", value); }
            remove   { Events.RemoveHandler("DrawingBackground", value); }
        }
                
        /// <summary>
        /// The Drawing/Complete pairs bracket one rendering step each: the first is raised before
        /// that part of the page is drawn, the second after it.
        /// </summary>
        [Category("Rendering")]
        [Description("The DrawBackgroundComplete event will be raised after the background of this diagram page is rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]        
        public event RenderEventHandler DrawBackgroundComplete
        {
            add      { Events.AddHandler("DrawBackgroundComplete", value); }
            remove   { Events.RemoveHandler("DrawBackgroundComplete", value); }
        }
        
        [Category("Rendering")]       
        [Description("The DrawingGridlines event will be raised when the gridlines for this diagram page are about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawingGridlines
        {
            add      { Events.AddHandler("DrawingGridlines", value); }
            remove   { Events.RemoveHandler("DrawingGridlines", value); }
        }

        [Category("Rendering")]        
        [Description("The DrawGridlinesComplete event will be raised after the gridlines for this diagram page are rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawGridlinesComplete
        {
            add      { Events.AddHandler("DrawGridlinesComplete", value); }
            remove   { Events.RemoveHandler("DrawGridlinesComplete", value); }
        }
        
        [Category("Rendering")]
        [Description("The DrawingGuides event will be raised when the guides for this diagram page are about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawingGuides
        {
            add      { Events.AddHandler("DrawingGuides", value); }
            remove   { Events.RemoveHandler("DrawingGuides", value); }
        }
        
        [Category("Rendering")]
        [Description("The DrawGuidesComplete event will be raised after the guides for this diagram page are rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawGuidesComplete
        {
            add      { Events.AddHandler("DrawGuidesComplete", value); }
            remove   { Events.RemoveHandler("DrawGuidesComplete", value); }
        }
        
        [Category("Rendering")]
        [Description("The DrawingVerticalRuler event will be raised when the vertical ruler for this diagram page is about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawingVerticalRuler
        {
            add      { Events.AddHandler("DrawingVerticalRuler", value); }
            remove   { Events.RemoveHandler("DrawingVerticalRuler", value); }
        }
        
        [Category("Rendering")]
        [Description("The DrawVerticalRulerComplete event will be raised after the vertical ruler for this diagram page is rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawVerticalRulerComplete
        {
            add      { Events.AddHandler("DrawVerticalRulerComplete", value); }
            remove   { Events.RemoveHandler("DrawVerticalRulerComplete", value); }
        }
        
        [Category("Rendering")]
        [Description("The DrawingHorizontalRuler event will be raised when the horizontal ruler for this diagram page is about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawingHorizontalRuler
        {
            add      { Events.AddHandler("DrawingHorizontalRuler", value); }
            remove   { Events.RemoveHandler("DrawingHorizontalRuler", value); }
        }
        
        /// <summary>
        /// The key matches the event name, DrawingRulersCrossbarBox, even though the description
        /// attribute above repeats part of the name.
        /// </summary>
        [Category("Rendering")]
        [Description("The DrawingRulersCrossbarBoxCrossbarBox event will be raised when the crossbar that is formed between horizontal and vertical rulers is about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine'property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawingRulersCrossbarBox
        {
            add      { Events.AddHandler("DrawingRulersCrossbarBox", value); }
            remove   { Events.RemoveHandler("DrawingRulersCrossbarBox", value); }
        }
        
        [Category("Rendering")]
        [Description("The DrawRulersCrossbarBoxComplete event will be raised after the crossbar that is formed between horizontal and vertical rulers is rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine'property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawRulersCrossbarBoxComplete
        {
            add      { Events.AddHandler("DrawRulersCrossbarBoxComplete", value); }
            remove   { Events.RemoveHandler("DrawRulersCrossbarBoxComplete", value); }
        }
        
        /// <summary>
        /// Placed after the crossbar events, but it pairs with DrawingHorizontalRuler; declaration
        /// order has no effect on when events are raised.
        /// </summary>
        [Category("Rendering")]
        [Description("The DrawHorizontalRulerComplete event will be raised after the horizontal ruler for this diagram page is rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawHorizontalRulerComplete
        {
            add      { Events.AddHandler("DrawHorizontalRulerComplete", value); }
            remove   { Events.RemoveHandler("DrawHorizontalRulerComplete", value); }
        }
        #endregion
        
        #region Drag-and-drop Events        
        /// <summary>
        /// The four drag-and-drop events pass DiagramDragEventArgs, whose DiagramPoint gives the
        /// mouse position in page coordinates rather than control coordinates.
        /// </summary>
        [Category("Drag and drop")]        
        [Description("The DragEnter event will be raised when an object is dragged into this diagram page's bounds.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramDragEventHandler DragEnter
        {
            add { Events.AddHandler("DragEnter", value); }
            remove { Events.RemoveHandler("DragEnter", value); }
        }
                
        [Category("Drag and drop")]        
        [Description("The DragOver event will be raised when an object is dragged over this diagram page's bounds.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramDragEventHandler DragOver
        {
            add { Events.AddHandler("DragOver", value); }
            remove { Events.RemoveHandler("DragOver", value); }
        }
        
        [Category("Drag and drop")]        
        [Description("The DragLeave event will be raised when an object is dragged out of this diagram page's bounds.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramDragEventHandler DragLeave
        {
            add { Events.AddHandler("DragLeave", value); }
            remove { Events.RemoveHandler("DragLeave", value); }
        }

        [Category("Drag and drop")]        
        [Description("The DragOver event will be raised when drag-and-drop operation is completed.\nThe event handler receives an argument of type DiagramDragEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramDragEventHandler DragDrop
        {
            add { Events.AddHandler("DragDrop", value); }
            remove { Events.RemoveHandler("DragDrop", value); }
        }
        #endregion

        #region Keyboard Events
        /// <summary>
        /// The keyboard events reuse the Windows Forms handler types, so subscribers receive the
        /// standard KeyEventArgs and KeyPressEventArgs unchanged.
        /// </summary>
        [Category("Keyboard input")]
        [Description("The KeyDown event will be raised when a key is pressed while this diagram page is active.\nThe event handler receives an argument of type KeyEventArgs containing data related to this event. The 'KeyData' property specifies the value representing the key code for the key that was pressed, combined with modifier flags that indicate which combination of CTRL, SHIFT, and ALT keys were pressed at the same time. To determine whether a specific modifier key was pressed, use the 'Control', 'Shift', and 'Alt' properties.")]
        public event System.Windows.Forms.KeyEventHandler KeyDown
        {
            add     { Events.AddHandler("KeyDown", value); }
            remove  { Events.RemoveHandler("KeyDown", value); }
        }
         
        /// <summary>
        /// KeyPress is the only keyboard event typed as KeyPressEventHandler; a handler written for
        /// KeyDown or KeyUp will not match this signature.
        /// </summary>
        [Category("Keyboard input")]
        [Description("The KeyPress event will be raised when a key is pressed while this diagram page is active.\nThe KeyPress event is not raised by non-character keys; however, the non-character keys do raise the KeyDown and KeyUp events.\nThe event handler receives an argument of type KeyEventArgs containing data related to this event. The 'KeyData' property specifies the value representing the key code for the key that was pressed, combined with modifier flags that indicate which combination of CTRL, SHIFT, and ALT keys were pressed at the same time. To determine whether a specific modifier key was pressed, use the 'Control', 'Shift', and 'Alt' properties.")]
        public event System.Windows.Forms.KeyPressEventHandler KeyPress
        {
            add      { Events.AddHandler("KeyPress", value); }
            remove   { Events.RemoveHandler("KeyPress", value); }
        }
        
        [Category("Keyboard input")]
        [Description("The KeyUp event will be raised when a key is released while this diagram page is active.\nThe event handler receives an argument of type KeyEventArgs containing data related to this event. The 'KeyData' property specifies the value representing the key code for the key that was pressed, combined with modifier flags that indicate which combination of CTRL, SHIFT, and ALT keys were pressed at the same time. To determine whether a specific modifier key was pressed, use the 'Control', 'Shift', and 'Alt' properties.")]
        public event System.Windows.Forms.KeyEventHandler KeyUp
        {
            add      { Events.AddHandler("KeyUp", value); }
            remove   { Events.RemoveHandler("KeyUp", value); }
        }
        #endregion

        #region Mouse Events
        /// <summary>
        /// Mouse events use DiagramMouseEventHandler so handlers get the pointer position already
        /// converted to page coordinates.
        /// </summary>
        [Category("Mouse input")]
        [Description("The Click event will be raised when the mouse pointer is over this diagram page and a mouse button is clicked.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler Click
        {
            add      { Events.AddHandler("Click", value); }
            remove   { Events.RemoveHandler("Click", value); }
        }
        
        [Category("Mouse input")]
        [Description("The DoubleClick event will be raised when the mouse pointer is over this diagram page and a mouse button is double clicked.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler DoubleClick
        {
            add       { Events.AddHandler("DoubleClick", value); }
            remove    { Events.RemoveHandler("DoubleClick", value); }
        }
        
        [Category("Mouse input")]
        [Description("The MouseDown event will be raised when the mouse pointer is over this diagram page and a mouse button is pressed.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler MouseDown
        {
            add       { Events.AddHandler("MouseDown", value); }
            remove    { Events.RemoveHandler("MouseDown", value); }
        }
        
        [Category("Mouse input")]
        [Description("The MouseEnter event will be raised when the mouse pointer enters this diagram page.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler MouseEnter
        {
            add       { Events.AddHandler("MouseEnter", value); }
            remove    { Events.RemoveHandler("MouseEnter", value); }
        }
        
        [Category("Mouse input")]
        [Description("The MouseHover event will be raised when the mouse pointer hovers over this diagram page.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler MouseHover
        {
            add       { Events.AddHandler("MouseHover", value); }
            remove    { Events.RemoveHandler("MouseHover", value); }
        }
        
        [Category("Mouse input")]
        [Description("The MouseLeave event will be raised when the mouse pointer leaves this diagram page.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler MouseLeave
        {
            add       { Events.AddHandler("MouseLeave", value); }
            remove    { Events.RemoveHandler("MouseLeave", value); }
        }
        
        [Category("Mouse input")]
        [Description("The MouseMove event will be raised when the mouse pointer is moved over this diagram page.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler MouseMove
        {
            add       { Events.AddHandler("MouseMove", value); }
            remove    { Events.RemoveHandler("MouseMove", value); }
        }

        [Category("Mouse input")]
        [Description("The MouseUp event will be raised when the mouse pointer is over this diagram page and a mouse button is released.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]
        public event DiagramMouseEventHandler MouseUp
        {
            add     { Events.AddHandler("MouseUp", value); }
            remove  { Events.RemoveHandler("MouseUp", value); }
        }

        [Category("Mouse input")]
        [Description("The MouseWheel event will be raised when the mouse wheel moves while this diagram page is active.\nThe event handler receives an argument of type DiagramMouseEventArgs containing data related to this event. The 'DiagramPoint' property specifies the mouse position in page coordinates.")]        
        public event DiagramMouseEventHandler MouseWheel
        {
            add       { Events.AddHandler("MouseWheel", value); }
            remove    { Events.RemoveHandler("MouseWheel", value); }
        }
        #endregion
 
        #region Page (Life-cycle related) Events
        /// <summary>
        /// Activation events use the plain EventHandler signature; they bracket the moment this
        /// page becomes or stops being the active page of its document.
        /// </summary>
        [Category("General")]
        [Description("The Activating event will be raised when the page is about to become the active page in the document.")]
        public event EventHandler Activating
        { 
            add      { Events.AddHandler("Activating", value); }
            remove   { Events.RemoveHandler("Activating", value); }
        }

        [Category("General")]
        [Description("The Activated event will be raised after the page has become the active page in the document.")]
        public event EventHandler Activated
        { 
            add      { Events.AddHandler("Activated", value); }
            remove   { Events.RemoveHandler("Activated", value); }
        }
        
        [Category("General")]
        [Description("The Deactivating event will be raised for the active page in the document before other page becomes active.")]
        public event EventHandler Deactivating
        { 
            add      { Events.AddHandler("Deactivating", value); }
            remove   { Events.RemoveHandler("Deactivating", value); }
        }
        
        [Category("General")]
        [Description("The Deactivated event will be raised after the page looses its status as the active page in the document.")]
        public event EventHandler Deactivated 
        { 
            add      { Events.AddHandler("Deactivated", value); }
            remove   { Events.RemoveHandler("Deactivated", value); }
        }
        #endregion

        #region ContextMenuFilter Event
		/// <summary>
		/// This delegate is static, so one subscription receives the filter call for every page in
		/// the process, and it holds a reference to each subscriber's target until that handler is
		/// removed.
		/// </summary>
		private static ContextMenuFilterHandler contextMenuFilterHandler;
        [Description("The ContextMenuFilter event.")]
        public static event ContextMenuFilterHandler ContextMenuFilter
		{
			// Combining with += and -= on a static field is not synchronized; adding or removing
			// handlers from several threads at once can lose an update.
			add    {  contextMenuFilterHandler += value; }
			remove { contextMenuFilterHandler -= value; }
		}    
        #endregion
        #endregion

        #region Constant Declarations
        /// <summary>
        /// As a const, this value is compiled into every assembly that reads it, so changing it
        /// means rebuilding derived classes in other assemblies too.
        /// </summary>
        protected internal const int SelectedElementThreshold = 20;
        #endregion

        #region Field Declarations	      
        /// <summary>
        /// Instance state; the constructors assign only some of these fields directly, the rest are
        /// left to InstantiateFields.
        /// </summary>
        private ActiveLayerCollection activeLayers;        
        private bool allowMultipleElementSelections;
        private Background background;
        private Border border;
        private Geometry2D.CoordinateSystem2D coordinateSystem;
        /// <summary>
        /// Starts as Rectangle2D.Empty in every constructor.
        /// </summary>
        private Geometry2D.Rectangle2D deletedElementBounds;
        private Document document;
        /// <summary>
        /// While true, AddToDocument and AddToDocumentComplete raise no property or hierarchy
        /// events, and AddToDocumentComplete does not assign the document field.
        /// </summary>
        private bool documentBeingChanged;
        private ElementContainer dropTargetContainer;
        private ContainerElementCollection elements;        
        private OutlineProperties guideOutlineProperties;
        private HitTestingGrid hitTestingGrid;        
        private GuideCollection horzDynamicGuides;        
        private Grid horzGrid;
        private GuideCollection horzGuides;
        private Ruler horzRuler;       
        private SimpleElementCollection lastSelectedElements;
        private PageSize lastUsedPageSize;        
        private PageLayerCollection layers;
        private LayoutDirection layoutDirection;
        private ILayoutEngine layoutEngine;
        private bool needNormalizePadAreaAfterBulkUpdate;
        /// <summary>
        /// Created empty in every constructor, including the deserialization one.
        /// </summary>
        private Hashtable needsSerialization;
        private bool needUpdatePageBoundingRectangleAfterBulkUpdate;
        private PageSize pageSize;
        private Measurement.MeasurementUnitType pageUnitType;
        private PageView pageView;
        private IRoutingEngine routingEngine;
        /// <summary>
        /// Public static fields: every page shares these two objects, so changing a property on one
        /// of them changes the crossbar box on all pages.
        /// </summary>
        public static Border RulersCrossbarBoxBorder;        
        public static TextProperties RulersCrossbarBoxTextProperties;
        private SelectedElementCollection selectedElements;
        private Geometry2D.Size2D shadowOffset;
        private SnappingPoints snappingPoints;
        private SnappingStrength snappingStrength;
        private SnappingOptions snapTo;
        private Spacing spacing;
        /// <summary>
        /// Depth of nested BeginUpdate calls; zero means no bulk update is in progress, and
        /// BulkUpdate change events are raised only when it moves up from zero.
        /// </summary>
        private int updateCount;
        private bool useSelectedElementThreshold;        
        private GuideCollection vertDynamicGuides;        
        private Grid vertGrid;
        private GuideCollection vertGuides;
        private Ruler vertRuler;
        #endregion

        /// <summary>
        /// Runs once per process before the first use of Page, setting up the shared crossbar
        /// style.
        /// </summary>
        static Page()
        {
            RulersCrossbarBoxBorder = new Border();
            // CustomIndividual lets each edge have its own settings; left and top get Color.Empty
            // while right and bottom get solid black, so only the right and bottom edges are
            // visibly drawn.
            RulersCrossbarBoxBorder.Type = BorderType.CustomIndividual;
            RulersCrossbarBoxBorder.Left.Color = Color.Empty;
            RulersCrossbarBoxBorder.Top.Color = Color.Empty;
            RulersCrossbarBoxBorder.Right.Color = Color.Black;
            RulersCrossbarBoxBorder.Right.DashStyle = LineDashStyle.Solid;
            RulersCrossbarBoxBorder.Right.JoinStyle = LineJoinStyle.Square;
            RulersCrossbarBoxBorder.Bottom.Color = Color.Black;
            RulersCrossbarBoxBorder.Bottom.DashStyle = LineDashStyle.Solid;
            RulersCrossbarBoxBorder.Bottom.JoinStyle = LineJoinStyle.Square;

            // ResetFont is called before the alignment settings, giving a default font; the text
            // is centred both ways, trimmed per character, with no background colour and no
            // margins.
            RulersCrossbarBoxTextProperties = new TextProperties();
            RulersCrossbarBoxTextProperties.ResetFont();
            RulersCrossbarBoxTextProperties.HorizontalAlignment = StringAlignment.Center;
            RulersCrossbarBoxTextProperties.VerticalAlignment = VerticalAlignment.Middle;
            RulersCrossbarBoxTextProperties.Trimming = StringTrimming.Character;
            RulersCrossbarBoxTextProperties.BackgroundColor = Color.Empty;
            RulersCrossbarBoxTextProperties.Margins = Margins2DExtended.Empty;
        }

        /// <summary>
        /// The default constructor uses inches as the page unit; everything else matches the
        /// unit-taking constructor.
        /// </summary>
        public Page()
        {
            this.coordinateSystem = Geometry2D.CoordinateSystem2D.XMaxYMin;
            this.background = new Background(true);
            this.border = new Border(false);
            this.guideOutlineProperties = new OutlineProperties("GuideOutline");
            
            // Shadow offset is a quarter inch right and down, set with inch units no matter which
            // page unit is chosen.
            this.shadowOffset = new Geometry2D.Size2D(new Measurement.UnitInch(0.25), new Measurement.UnitInch(0.25));
                
            // Snapping starts enabled for connection points, dynamic guides, grid, guides and
            // ruler at the same time.
            this.snapTo = SnappingOptions.ConnectionPoint | SnappingOptions.DynamicGuide | SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.Ruler;
            this.snappingStrength = new SnappingStrength();
            this.snappingPoints = new SnappingPoints();

            this.layoutDirection = LayoutDirection.TopToBottom;

            this.allowMultipleElementSelections = true;

            this.deletedElementBounds = Geometry2D.Rectangle2D.Empty;

            this.needsSerialization = new Hashtable();
            this.pageUnitType = Measurement.MeasurementUnitType.Inch;

            // InstantiateFields runs last, after the defaults above are in place; the same
            // defaults are written out again in the other two constructors, so a change to one
            // must be made to all three.
            this.InstantiateFields();
        }

        /// <summary>
        /// Same setup as the default constructor, except the caller picks the measurement unit kept
        /// in pageUnitType.
        /// </summary>
        public Page(Measurement.MeasurementUnitType pageUnitType)
        {
            this.coordinateSystem = Geometry2D.CoordinateSystem2D.XMaxYMin;
            this.background = new Background(true);
            this.border = new Border(false);
            this.guideOutlineProperties = new OutlineProperties("GuideOutline");
            
            this.shadowOffset = new Geometry2D.Size2D(new Measurement.UnitInch(0.25), new Measurement.UnitInch(0.25));
                
            this.snapTo = SnappingOptions.ConnectionPoint | SnappingOptions.DynamicGuide | SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.Ruler;
            this.snappingStrength = new SnappingStrength();
            this.snappingPoints = new SnappingPoints();

            this.layoutDirection = LayoutDirection.TopToBottom;

            this.allowMultipleElementSelections = true;

            this.deletedElementBounds = Geometry2D.Rectangle2D.Empty;

            this.needsSerialization = new Hashtable();
            this.pageUnitType = pageUnitType;
            
            this.InstantiateFields();
        }
        
        /// <summary>
        /// Deserialization constructor: base(archive) runs first, then the same defaults as the
        /// other constructors are assigned.
        /// </summary>
        [Description("Constructor.")]
        protected Page(StructuredDeserializationArchive archive)
			: base(archive)
		{
            this.coordinateSystem = Geometry2D.CoordinateSystem2D.XMaxYMin;
            this.background = new Background(true);
            this.border = new Border(false);
            this.guideOutlineProperties = new OutlineProperties("GuideOutline");
            
            this.shadowOffset = new Geometry2D.Size2D(new Measurement.UnitInch(0.25), new Measurement.UnitInch(0.25));
                
            this.snapTo = SnappingOptions.ConnectionPoint | SnappingOptions.DynamicGuide | SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.Ruler;
            this.snappingStrength = new SnappingStrength();
            this.snappingPoints = new SnappingPoints();
            
            this.layoutDirection = LayoutDirection.TopToBottom;
            
            this.allowMultipleElementSelections = true;

            this.deletedElementBounds = Geometry2D.Rectangle2D.Empty;
            
            // Unlike the other constructors, this one does not set pageUnitType and does not call
            // InstantiateFields, so any field created only by that method is not created here.
            this.needsSerialization = new Hashtable();
        }

        /// <summary>
        /// Adds an element to the dynamic guide at a given location, creating the guide when none
        /// exists there.
        /// </summary>
        protected void AddDynamicGuide(GuideCollection guides,
                                        Element element,
                                        Measurement.MeasurementUnit location)
        {
            // The collection is indexed by location; the "as" cast yields null both when nothing
            // is stored at that location and when the entry there is not a DynamicGuide.
            DynamicGuide guide = guides[location] as DynamicGuide;
            // When a guide already sits at that location the element is attached to it. For
            // example, two shapes whose top edges are both at 2 in share one guide listing both
            // elements.
            if (guide != null)
                guide.AddElement(element);
            else
            {
                // No guide was found at that location, so a new one is created with this element
                // as its first member and added to the collection.
                guide = new DynamicGuide(element, location);
                guides.Add(guide);
            }
        }

        /// <summary>
        /// Associates the specified element with dynamic guides.
        /// </summary>
        /// <param name="element">Element whose dynamic guides to set.</param>
        protected internal void AddDynamicGuides(Element element)
        {
            // A null element is rejected before any guide work.
            if (element == null)
                throw new ArgumentNullException("element");
            
            // Routing connectors never get dynamic guides, so snapping cannot align elements to
            // them.
            if (element is RoutingConnector)
                return;
            
            // The element's bounds are converted from its container's coordinates to world
            // coordinates, so guides from nested elements line up with guides from top-level ones.
            Geometry2D.Rectangle2D rect = CoordinateConverter.ContainerToWorld(element, element.Bounds).Bounds;

            // The centre is computed once and used by every Center and Middle case below.
            Geometry2D.Point2D center = rect.Center;

            element.GetDefaultElementSizeToInitializeCoordinates();

            // Only connection points produce guides; an element without any adds nothing, even
            // with DynamicGuides behaviour on.
            if (element.ConnectionPoints.Count > 0)
            {
                foreach (ConnectionPoint connectionPoint in element.ConnectionPoints)
                {
                    // Each point's position type picks a Y edge (top, middle, bottom), which goes
                    // to VerticalDynamicGuides, and an X edge (left, centre, right), which goes to
                    // HorizontalDynamicGuides, each shifted by the point's offset. Example: bounds
                    // left 1, top 2, right 3, bottom 4 with a TopRight point at zero offset give a
                    // vertical-collection guide at 2 and a horizontal-collection guide at 3.
                    switch (connectionPoint.PositionType)
                    {
                        case ElementPointPositionType.TopLeft:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (rect.Top + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (rect.Left + connectionPoint.Offset.X.AbsoluteValue));
                            break;
                        
                        case ElementPointPositionType.TopCenter:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (rect.Top + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (center.X + connectionPoint.Offset.X.AbsoluteValue));
                            break;
                        
                        case ElementPointPositionType.TopRight:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (rect.Top + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (rect.Right + connectionPoint.Offset.X.AbsoluteValue));
                            break;

                        case ElementPointPositionType.BottomLeft:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (rect.Bottom + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (rect.Left + connectionPoint.Offset.X.AbsoluteValue));
                            break;
                                    
                        case ElementPointPositionType.BottomCenter:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (rect.Bottom + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (center.X + connectionPoint.Offset.X.AbsoluteValue));
                            break;
                            
                        case ElementPointPositionType.BottomRight:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (rect.Bottom + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (rect.Right + connectionPoint.Offset.X.AbsoluteValue));
                            break;

                        case ElementPointPositionType.MiddleLeft:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (center.Y + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (rect.Left + connectionPoint.Offset.X.AbsoluteValue));
                            break;
                                    
                        // A MiddleCenter point uses the centre on both axes; with bounds 1..3 by
                        // 2..4 and zero offset it adds guides at Y 3 and X 2.
                        case ElementPointPositionType.MiddleCenter:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (center.Y + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (center.X + connectionPoint.Offset.X.AbsoluteValue));
                            break;
                            
                        case ElementPointPositionType.MiddleRight:
                            this.AddDynamicGuide(this.VerticalDynamicGuides, element, (center.Y + connectionPoint.Offset.Y.AbsoluteValue));
                            this.AddDynamicGuide(this.HorizontalDynamicGuides, element, (rect.Right + connectionPoint.Offset.X.AbsoluteValue));
                            // Position types not listed in this switch add no guide.
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// First half of attaching to a document: it announces the change and lets derived code
        /// react, but does not change the document field.
        /// </summary>
        internal void AddToDocument(Document document)
        {
            // If the page already belongs to this document, nothing is raised and OnAddToDocument
            // is not called.
            if (this.document != document)
            {
                // Unless a document change is already being handled, the Changing notifications go
                // out before OnAddToDocument runs, so listeners still see the old document.
                if(!this.documentBeingChanged)
                {
                    RaisePropertyChangingEvent("Document");
                    RaiseHierarchyChangingEvent();
                }

                this.OnAddToDocument(document);
            }
        }

        /// <summary>
        /// Second half of attaching: it must be called with the same document after AddToDocument,
        /// because only here is the document field assigned.
        /// </summary>
        internal void AddToDocumentComplete(Document document)
        {
            // The comparison still uses the old document, so this step does nothing if the field
            // already holds the new one.
            if (this.document != document)
            {
                if(!this.documentBeingChanged)
                {
                    // The field is stored before OnAddToDocumentComplete runs, so overrides can
                    // read the new document; while documentBeingChanged is set the field is left
                    // unchanged here.
                    this.document = document;    
                }
                
                this.OnAddToDocumentComplete(document);

                if(!this.documentBeingChanged)
                {
                    // The Changed notifications are raised in the reverse order of the Changing
                    // ones in AddToDocument: hierarchy first, then the Document property.
                    RaiseHierarchyChangedEvent();
                    RaisePropertyChangedEvent("Document");
                }
            }
        }

        /// <summary>
        /// Defers the execution of all layout and routing engines until the corresponding endupdate call has been made.        
        /// </summary>
        public void BeginUpdate()
        {
            // The parameterless form pauses both engines and delays element collection events.
            this.BeginUpdate(true, true, true);
        }

        /// <summary>
        /// Defers the execution of all layout and routing engines until the corresponding endupdate call has been made.        
        /// </summary>
        public void BeginUpdate(bool pauseRoutingEngine, bool pauseLayoutEngine, bool delayContentsUpdateEvents)
        {
            // Read before the counter is increased; only the outermost call (count 0) raises the
            // BulkUpdate notifications.
            bool firstUpdate = this.updateCount == 0;
            
            // The delay request is sent on every call, nested or not, whenever the flag is set.
            if (delayContentsUpdateEvents)
                this.Elements.DelayCollectionChangedEvent(true, true);

            // Changing is raised while the count is still 0 and Changed once it is 1, so the two
            // notifications surround the switch into bulk mode.
            if (firstUpdate)
                this.RaisePropertyChangingEvent("BulkUpdate");

            this.updateCount++;
            
            if (firstUpdate)
                this.RaisePropertyChangedEvent("BulkUpdate");

            // Engines are paused on every call that asks for it, not only the outermost; a null
            // engine is skipped, which covers pages whose BuildLayoutEngine returns null.
            if (pauseRoutingEngine && this.RoutingEngine != null)
                this.RoutingEngine.Pause();
                
            if (pauseLayoutEngine && this.LayoutEngine != null)
                this.LayoutEngine.Pause();
        }
        
        /// <summary>
        /// Associates dynamic guides with all elements in this page.
        /// </summary>
        protected void BuildDynamicGuides()
        {
            // Old guides are cleared first; AddDynamicGuide would otherwise attach the same
            // element again to guides left over from an earlier build.
            this.RemoveAllDynamicGuides();
                        
            foreach (Element element in this.Elements)
            {
                // Only elements whose behaviour enables dynamic guides are added; the others stay
                // out of guide snapping.
                if(element.Behavior.DynamicGuides)
                    this.AddDynamicGuides(element);
            }            
        }

        /// <summary>
        /// Retrieves the layout engine for this page.
        /// </summary>
        /// <returns>An instance of the ILayoutEngine interface.</returns>
        protected virtual ILayoutEngine BuildLayoutEngine()
        {
            // The base page returns null, meaning no layout engine; derived pages override this to
            // supply one.
            return null;
        }

        /// <summary>
        /// Retrieves the routing engine for this page.
        /// </summary>
        /// <returns>An instance of the IRoutingEngine interface.</returns>
        protected virtual IRoutingEngine BuildRoutingEngine()
        {
            // The base page returns a minimal-bending router bound to this page; the cast to
            // IElementContainer always succeeds because Page implements that interface.
            return new MinimalBendingRoutingEngine((IElementContainer)this);
        }
    }
}
