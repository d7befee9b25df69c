using System;
using System.Collections;

using System.Windows.Forms;

using IxdaLio.Serialization;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Actions;

using ComponentModel = System.ComponentModel;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// <para>Provides support for a core 2D curve element.</para>
    /// <para>It also implements persistable since DOM is based on the DOM architecture and needs persistence.</para>
    /// </summary>
    /// <remarks>
    /// <para>The element is supported on the diagram (can be selected, moved, etc).</para>
    /// <para>There is no default styling - apply the 'PrimitiveElementStyling' to provide place for inner geometry and default settings.</para>
    /// </remarks>
    [ComponentModel.Description("Simple Bezier curve")]
    public class ElementCurve : PrimitiveElement, ITraversableHierarchicalObject, ICloneable
    {
        #region private data members

        /// <summary>
        /// Logical location of the pending 'Add point' break, stored in local coordinates by
        /// CompleteContextMenu and read later by the 'Add point' click handler.
        /// </summary>
        Point2D      contextMenuBreakPointLocation;
        Curve        curve;    

        #endregion

        #region constructors/destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ElementCurve()
        {            
            contextMenuBreakPointLocation = Point2D.Empty;

            // Starts from Curve.Empty so the property getters have a geometry before
            // InitializeCoordinates or the InternalCurve setter replaces it.
            this.curve = Curve.Empty;

            HookInternalGeometryEvents();
        }

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        /// <param name="curve">Curve from which interna geometry is defined</param>        
        public ElementCurve(Curve curve)
        {            
            contextMenuBreakPointLocation = Point2D.Empty;

            // The caller's curve is used as is; this element subscribes to its events, so later
            // edits to that curve raise this element's change events.
            this.curve = curve;

            HookInternalGeometryEvents();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The archive from which the object is read</param>
        [ComponentModel.Description("Constructor.")]
        protected ElementCurve(StructuredDeserializationArchive archive)
            : base(archive)
        {            
            // The curve is not assigned here; DeserializeData reads it from the archive and hooks
            // its events.
            contextMenuBreakPointLocation = Point2D.Empty;
        }

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        /// <param name="startPoint">Curve's start point.</param>
        /// <param name="endPoint">Curve's end point.</param>
        /// <param name="controlPoint">Curve's control point.</param>
        public ElementCurve(Point2D startPoint, Point2D endPoint, Point2D controlPoint)
        {            
            contextMenuBreakPointLocation = Point2D.Empty;

            this.curve = new Curve(startPoint, endPoint, controlPoint);

            HookInternalGeometryEvents();
        }

        #endregion

        #region public properties

        /// <summary>
        /// <para>Control point of the curve. The curve doesn't pass through the control point, but it acts as a magnet, </para>
        /// <para>pulling the curve in its direction and influencing the way the curve bends.</para>
        /// </summary>
        [ComponentModel.Category("Size and location")]
        [BrowseInCartesianCoordinates(true)]
        [ComponentModel.Description("Control point of the curve. The curve doesn't pass through the control point, but it acts as a magnet, " +
                                    "pulling the curve in its direction and influencing the way the curve bends.")]
        [Hookable(false)]
        [Recordable(false)]
        public Point2D ControlPoint
        {
            get
            {
                // The stored control point is in local coordinates; the getter maps it to logical
                // ones and the setter inverts that, so the two round-trip.
                return GetTransformedPoint(InternalCurve.ControlPoint);
            }
            set
            {
                InternalCurve.ControlPoint = GetInvertedPoint(value);
            }
        }       

        /// <summary>
        /// The coordinates of the end point of the curve.
        /// </summary>
        [ComponentModel.Description("The coordinates of the end point of the curve.")]
        [ComponentModel.Browsable(true)]
        public override Point2D EndPoint
        {
            get
            {
                return base.EndPoint;
            }
            set
            {
                base.EndPoint = value;
            }
        }
       
        /// <summary>
        /// The friendly type name of this object.
        /// </summary>
        /// <remarks>
        /// This property is used by built-in features (for example Help/About dialog).
        /// For the derived classes from other built-in objects, it is recommended that
        /// this property is overridden and the friendly name is provided.
        /// For other custom-defined types, it is recommended not to override this property.
        /// </remarks>
        [ComponentModel.Browsable(false)]
        public override string FriendlyTypeName
        {            
            get
            {
                // Falls back to "Curve" only when the base returns the bare runtime type name,
                // which means nothing more specific was provided.
                string friendlyName = "Curve";
                string currentFriendlyName = base.FriendlyTypeName;

                if (currentFriendlyName != this.GetType().Name)
                {
                    friendlyName = currentFriendlyName;
                }

                return friendlyName;
            }
        }

        /// <summary>
        /// Geometry curve.
        /// </summary>
        [ComponentModel.Category("Size and location")]        
        [Hookable(true)]
        [Recordable(true)]
        [RecordingCollapsible(true)]
        [ComponentModel.MergableProperty(false)]
        [ComponentModel.Description("Geometry curve.")]
        protected internal Curve InternalCurve
        {
            get
            {                
                return curve;
            }
            set
            {                
                // Assigning the same instance is a no-op, so no changing or changed events fire
                // for it.
                if (curve != value)
                {
                    // Null is rejected only when it differs from the current curve; this also
                    // catches a non-Curve passed through InternalGeometry, since "as Curve" yields
                    // null.
                    if (value == null)
                    {
                        throw new ArgumentNullException(nameof(value));
                    }

                    // fire the events defined in the advanced editor so it knows about the property changing
                    RaisePropertyChangingEvent("InternalGeometry");
                    // Changing events fire before any handlers are moved, so listeners still see
                    // the old geometry.
                    RaisePropertyChangingEvent("InternalCurve");
                    
                    // notify coordinates change
                    RaiseSizePositionChangingEvent();

                    // unsubscribe from events
                    UnhookInternalGeometryEvents();

                    // Handlers are detached from the old curve before this swap and attached to
                    // the new one after it, so the old curve no longer drives this element's
                    // events.
                    curve = value;

                    // update handles if needed
                    UpdateCurveControlPoints();

                    // subscribe to events
                    HookInternalGeometryEvents();

                    // reset saved geometry (used for scaling)
                    SavedGeometryForScaling = null;

                    // notify coordinates change
                    RaiseSizePositionChangedEvent();
                
                    // fire the events defined in the advanced editor so it knows about the property
                    RaisePropertyChangedEvent("InternalCurve");
                    // The changed events are raised in reverse order of the changing events, so
                    // each pair nests.
                    RaisePropertyChangedEvent("InternalGeometry");
                }
            }
        }        

        /// <summary>
        /// Gets the internal geometry primitive used as a local container of this element.
        /// </summary>
        /// <remarks>
        /// The internal geometry is not directly serialized to the results.
        /// </remarks>
        [Recordable(false)]
        [Hookable(false)]
        [ComponentModel.Browsable(false)]
        protected internal override IGeometryPrimitive InternalGeometry
        {
            get
            {                
                return InternalCurve;
            }
            set
            {                
                // A primitive that is not a Curve becomes null and the InternalCurve setter throws
                // ArgumentNullException.
                InternalCurve = value as Curve;
            }
        }
               
        /// <summary>
        /// Gets the shape type of the element.
        /// </summary>
        /// <remarks>
        /// By default, all the elements are created as two-dimensional.
        /// However, depending on the object geometrical definition,
        /// an element can be treated as one-dimensional or zero-dimensional.
        /// </remarks>
        [ComponentModel.Browsable(false)]
        public override ElementShapeType ShapeType
        {            
            get
            {                
                // Always one-dimensional, whatever the curve's shape.
                return ElementShapeType.OneDimensional;                
            }
        }
              
        /// <summary>
        /// Gets or sets the size of the element.
        /// </summary>
        [ComponentModel.Browsable(false)]
        public override Size2D Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }
        
        /// <summary>
        /// The coordinates of the start point of the curve.
        /// </summary>
        [ComponentModel.Description("The coordinates of the start point of the curve.")]
        [ComponentModel.Browsable(true)]
        public override Point2D StartPoint
        {
            get
            {
                return base.StartPoint;
            }
            set
            {
                base.StartPoint = value;
            }
        }

        #endregion

        #region protected properties

        /// <summary>
        /// Gets the control point of the curve element.
        /// </summary>
        /// <remarks>
        /// For each curve element there can be a control point (point that attracts) the curve.
        /// </remarks>
        [Hookable(false)]
        [Recordable(false)]
        [ComponentModel.Browsable(false)]
        protected CurveControlPoint CurveControlPoint
        {            
            get
            {                                
                // Searches from the end and returns the last CurveControlPoint; null when
                // BuildControlPoints has not added one.
                for (int i = this.ControlPoints.Count - 1; i >= 0; --i)
                {
                    if (this.ControlPoints[i] is CurveControlPoint)
                    {
                        return (CurveControlPoint)this.ControlPoints[i];
                    }
                }

                return null;                
            }
        }

        #endregion

        #region protected and internal methods
       
        /// <summary>
        /// Builds control points for the element.
        /// </summary>
        /// <returns>The collection with control points.</returns>
        protected override ControlPointCollection BuildControlPoints()
        {
            ControlPointCollection controlPoints = base.BuildControlPoints();            
            // This is the single curve handle that CurveControlPoint and UpdateCurveControlPoints
            // look up.
            controlPoints.Add(new CurveControlPoint(InternalCurve));            
            
            return controlPoints;
        }       
        
        /// <summary>
        /// Checks whether the element can be converted to closed figure.
        /// </summary>
        /// <returns>'True' if the element can be converted to close figure, 'false' otherwise.</returns>
        public override bool CanConvertToClosedFigure()
        {
            if (!CanBeConverted())
            {
                return false;
            }
           
            return true;
        }

        /// <summary>
        /// Checks whether the element can be converted to open figure.
        /// </summary>
        /// <returns>'True' if the element can be converted to open figure, 'false' otherwise.</returns>
        public override bool CanConvertToOpenFigure()
        {
            // The curve is already an open figure; ConvertToOpenFigure throws to match.
            return false;   //ConvertToOpenFigure on an Element itself doesn't make sense
        }

        /// <summary>
        /// <para>Completes context menu for the element.</para>
        /// <para>Descendant classes should first call ancestor's implementation so the context menu can be completed with base information.</para>
        /// </summary>
        /// <param name="activeObjects">Selected elements.</param>
        /// <param name="context">The context menu context.</param>
        /// <param name="interactiveLogicalLocation">The interactive logical location.</param>
        /// <param name="menu">Menu to complete.</param>        
        public override void CompleteContextMenu(IList activeObjects,
                                                 ContextMenuContext context,
                                                 Point2D interactiveLogicalLocation,
                                                 ContextMenu menu)
        {
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

            if (context == ContextMenuContext.Diagram)
            {
                // The base already contributed items; a separator is needed between them and the
                // items inserted below.
                bool addedSectionSeparator = menu.MenuItems.Count > 0;
                // Items are inserted from index 0 so the curve-specific entries appear above the
                // base items.
                int itemIndex = 0;

                // add unique items now
                MenuItem menuItem;
                CurveControlPoint curveControlPoint;

                if (ContextMenuObjects.Count == 1)
                {
                    // The 'Control point' item appears only when the current state's behavior
                    // shows geometry control points.
                    if ((Selected) ?
                        ((Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0) :
                        ((Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints) != 0))
                    {
                        // add unique context menu item 'Display control point'                    
                        menuItem = new MenuItem("Control point", new EventHandler(OnContextMenuControlPointItemClicked));

                        curveControlPoint = this.CurveControlPoint;
                        // Assumes CurveControlPoint is not null here; it is read without a check.
                        menuItem.Checked = curveControlPoint.Visible;

                        menu.MenuItems.Add(itemIndex, menuItem);
                        ++itemIndex;

                        menu.MenuItems.Add(itemIndex, new MenuItem("-"));
                        ++itemIndex;
                    }

                    if (CanBeConverted())
                    {
                        // The click location is converted to container space, snapped onto the
                        // outline, then inverted to local space, because BreakCurve is later given
                        // local coordinates.
                        this.contextMenuBreakPointLocation = CoordinateConverter.WorldToContainer(this, interactiveLogicalLocation);

                        // if the curve is biased towards one of the points, apply the same situation to the new break point
                        ConvertToClosestLocationOnGeometryOutline(ref this.contextMenuBreakPointLocation, GetDefaultHitTestPadSize());

                        // transform from logical to local coordinates
                        this.contextMenuBreakPointLocation = GetInvertedPoint(this.contextMenuBreakPointLocation);

                        // add unique context menu item 'Add point'
                        menuItem = new MenuItem("Add point", new EventHandler(OnContextMenuAddBreakPointItemClicked));
                        menu.MenuItems.Add(itemIndex, menuItem);
                        ++itemIndex;

                        menu.MenuItems.Add(itemIndex, new MenuItem("-"));
                        ++itemIndex;
                    }
                }

                // With a single selection only this element decides; with several, every selected
                // object must be an ElementCurve and at least one must be convertible.
                bool convertToSpecificCurve = CanBeConverted();
                
                // if there is multiple selection currently
                if (ContextMenuObjects.Count > 1)
                {
                    // check whether all the elements are ElementCurve instances
                    foreach (object selectedElement in ContextMenuObjects)
                    {
                        // Any non-curve in the selection hides all the conversion items, because
                        // the click handlers cast every selected object to ElementCurve.
                        if (!(selectedElement is ElementCurve))
                        {
                            convertToSpecificCurve = false;
                            break;
                        }

                        // convert if at least one element can be converted to a specific curve
                        if (!convertToSpecificCurve && ((ElementCurve)selectedElement).CanBeConverted())
                        {
                            convertToSpecificCurve = true;
                        }
                    }
                }

                if (convertToSpecificCurve)
                {
                    // add convert to line menu item

                    menuItem = new MenuItem("To line", new EventHandler(OnContextMenuToLineClicked));
                    menu.MenuItems.Add(itemIndex, menuItem);
                    ++itemIndex;

                    // add convert to arc item

                    menuItem = new MenuItem("To arc", new EventHandler(OnContextMenuToArcClicked));
                    menu.MenuItems.Add(itemIndex, menuItem);
                    ++itemIndex;

                    // add convert to Bezier curve item
                   
                    menuItem = new MenuItem("To Bezier curve", new EventHandler(OnContextMenuToBezierCurveClicked));
                    menu.MenuItems.Add(itemIndex, menuItem);
                    ++itemIndex;

                    // add convert to cardinal curve item

                    menuItem = new MenuItem("To cardinal curve", new EventHandler(OnContextMenuToCardinalCurveClicked));
                    menu.MenuItems.Add(itemIndex, menuItem);
                    ++itemIndex;
                }

                if (addedSectionSeparator && itemIndex > 0 && menu.MenuItems[itemIndex - 1].Text != "-")
                {
                    // Puts the separator right after the inserted items, ahead of the base items,
                    // unless the last inserted item is already one.
                    menu.MenuItems.Add(itemIndex, new MenuItem("-"));
                }
            }
        }

        /// <summary>
        /// <para>Converts the curve element to polyline element.</para>
        /// <para>All properties of the current curve element are transfered to the polyline element,</para>
        /// <para>unless they are not polyline-specific.</para>
        /// </summary>
        /// <returns>The newly created polyline element (as an Element).</returns>
        public override Element ConvertToClosedFigure()
        {
            ElementPolyspline polyspline = new ElementPolyspline();            

            // save behavior, because of the 'Selected' flag
            ShowElementAttributes selectedState = polyspline.Behavior.ShowInSelectedState;

            CopyInternalData(this, polyspline);

            IxdaLio.DrariRix.Geometry2D.Polyspline internalPolyspline = new IxdaLio.DrariRix.Geometry2D.Polyspline();
                        
            // add the curve to the polyline
            internalPolyspline.AddToTail(this.InternalCurve);

            // close it 
            internalPolyspline.CloseFigure();

            polyspline.InternalPolyspline = internalPolyspline;

            // restore behavior
            polyspline.Behavior.ShowInSelectedState = selectedState;

            return polyspline;
        }

        /// <summary>
        /// Converts the curve element to open figure element.
        /// </summary>
        /// <returns>The newly created line element (as an Element).</returns>
        public override Element ConvertToOpenFigure()
        {
            throw new NotSupportedException("Conversion to open figure is not supported - element already represents open figure"); 
        }      

        /// <summary>
        /// Deserializes the data part for the element.
        /// </summary>
        /// <param name="archive">The archive to deserialize.</param>
        [ComponentModel.Description("Deserializes the data part for the element.")]
        protected override void DeserializeData(StructuredDeserializationArchive archive)
        {
            base.DeserializeData(archive);

            archive.ReadVersion(1, 0, 0, 0);           
            this.curve = archive.ReadObject() as Curve;

            // Event hooks are set up here because the archive constructor skips them; they are
            // skipped when the archive yields something that is not a Curve.
            HookInternalGeometryEvents();
        }

        /// <summary>
        /// Does actual drawing.
        /// </summary>
        /// <param name="engine">The engine to use for drawing.</param>
        protected internal override void DrawShape(IRenderEngine engine)
        {                        
            Rendering.DrawGeometryPrimitive(engine, InternalCurve);                      
        }

        /// <summary>
        /// Performs actual dispose - virtual method overridden by the descendants.
        /// </summary>
        protected override void ExecuteDispose()
        {
            // Handlers are removed before the reference is cleared so the curve no longer calls
            // back into a disposed element.
            UnhookInternalGeometryEvents();
            this.curve = null;

            base.ExecuteDispose();
        }

        /// <summary>
        /// Subscribes for the events from the internal geometry container.
        /// </summary>
        private void HookInternalGeometryEvents()
        {
            if (this.curve != null)
            {
                this.curve.PropertyChanging += OnInternalGeometryPropertyChanging;
                this.curve.PropertyChanged += OnInternalGeometryPropertyChanged;
            }
        }
        
        /// <summary>
        /// Initializes element coordinates.
        /// </summary>
        protected override void InitializeCoordinates()
        {            
            Size2D defaultElementSize = GetDefaultElementSizeToInitializeCoordinates();
            // The default curve is flat along the x axis: from the origin to (width, 0) with its
            // control point at (width/2, 0); for a width of 100 that is 0 to 100 with the control
            // point at 50.
            Curve curve = new Curve(Point2D.Empty,                                    
                                    new Point2D(defaultElementSize.Width, MeasurementUnit.Empty),
                                    new Point2D(defaultElementSize.Width / 2d, MeasurementUnit.Empty));   
         
            // Goes through the setter so events fire and the curve handle is rebound to the new
            // curve.
            this.InternalCurve = curve;                       
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'Add point' item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        [ComponentModel.Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
        private void OnContextMenuAddBreakPointItemClicked(object sender, EventArgs e)
        {                       
            // the control point doesn't need to be converted - it is not visualized
            PrimitiveElementFunctionality.BreakCurve(this, this.contextMenuBreakPointLocation, this.contextMenuBreakPointLocation, this.contextMenuBreakPointLocation, BezierCurvesSharedPointType.Symmetric, true);
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu Control point item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        [ComponentModel.Description("Handles the MenuItem Click event for the context menu Control point item.")]
        private void OnContextMenuControlPointItemClicked(object sender, EventArgs e)
        {
            CurveControlPoint controlPoint = this.CurveControlPoint;
            // Toggles visibility, then redraws so the change appears at once.
            controlPoint.SetVisibility(!controlPoint.Visible);
            Invalidate();      
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'To arc' item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        [ComponentModel.Description("Handles the MenuItem Click event for the context menu 'To arc' item.")]
        private void OnContextMenuToArcClicked(object sender, EventArgs e)
        {
            Guid hostInstanceId = Guid.Empty;
            bool suspendUpdates = false;

            IElementContainer container = this.Container;
            Page page = this.Page;
            
            if (ContextMenuObjects.Count > 1)
            {
                hostInstanceId = DiagramHostInstanceId;
                ActionUtility.RaiseStartAtomicActionEvent(hostInstanceId, "Convert to arcs", "Convert a set of curve elements to arc elements");

                // Updates are suspended for more than 30 items, or for more than 10 items when
                // they are over half of the container's elements; for example, 12 of 20 elements
                // suspends but 12 of 30 does not.
                suspendUpdates = (ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10));
                if (suspendUpdates)
                {
                    // Suspended updates must be resumed in the reverse order below, selection
                    // events first and then the container, or notifications stay held.
                    container.BeginUpdate(true, false, true);
                    page.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
            }

            // The cast is valid because the menu offered conversion only when every selected
            // object is an ElementCurve.
            foreach (ElementCurve selectedCurveElement in ContextMenuObjects)
            {
                if (selectedCurveElement.CanBeConverted())
                {
                    PrimitiveElementFunctionality.ConvertToArc(selectedCurveElement, true);
                }
            }

            if (ContextMenuObjects.Count > 1)
            {
                if (suspendUpdates)
                {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                    container.EndUpdate(true, false, true);
                }

                // Closes the atomic action opened above so that a multiple conversion undoes as
                // one step; single conversions open no action.
                ActionUtility.RaiseEndAtomicActionEvent(hostInstanceId, false);
            }
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'To Bezier curve' item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        [ComponentModel.Description("Handles the MenuItem Click event for the context menu 'To Bezier curve' item.")]
        private void OnContextMenuToBezierCurveClicked(object sender, EventArgs e)
        {
            Guid hostInstanceId = Guid.Empty;
            bool suspendUpdates = false;

            IElementContainer container = this.Container;
            Page page = this.Page;

            if (ContextMenuObjects.Count > 1)
            {
                hostInstanceId = DiagramHostInstanceId;
                ActionUtility.RaiseStartAtomicActionEvent(hostInstanceId, "Convert to Bezier curves", "Convert a set of curve elements to Bezier curve elements");

                // Same suspension threshold as the other conversions: more than 30, or more than
                // 10 and over half of the container.
                suspendUpdates = (ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10));
                if (suspendUpdates)
                {
                    container.BeginUpdate(true, false, true);
                    page.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
            }

            foreach (ElementCurve selectedCurveElement in ContextMenuObjects)
            {                
                if (selectedCurveElement.CanBeConverted())
                {
                    PrimitiveElementFunctionality.ConvertToBezierCurve(selectedCurveElement, true);
                }
            }

            if (ContextMenuObjects.Count > 1)
            {
                if (suspendUpdates)
                {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                    container.EndUpdate(true, false, true);
                }

                ActionUtility.RaiseEndAtomicActionEvent(hostInstanceId, false);
            }
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'To cardinal curve' item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        [ComponentModel.Description("Handles the MenuItem Click event for the context menu 'To cardinal curve' item.")]
        private void OnContextMenuToCardinalCurveClicked(object sender, EventArgs e)
        {            
            Guid hostInstanceId = Guid.Empty;
            bool suspendUpdates = false;

            IElementContainer container = this.Container;
            Page page = this.Page;

            if (ContextMenuObjects.Count > 1)
            {
                hostInstanceId = DiagramHostInstanceId;
                ActionUtility.RaiseStartAtomicActionEvent(hostInstanceId, "Convert to cardinal curves", "Convert a set of curve elements to cardinal curve elements");

                // Same threshold and begin/end pairing as the other conversion handlers.
                suspendUpdates = (ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10));
                if (suspendUpdates)
                {
                    container.BeginUpdate(true, false, true);
                    page.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
            }

            foreach (ElementCurve selectedCurveElement in ContextMenuObjects)
            {                
                if (selectedCurveElement.CanBeConverted())
                {
                    PrimitiveElementFunctionality.ConvertToCardinalCurve(selectedCurveElement, true);
                }
            }

            if (ContextMenuObjects.Count > 1)
            {
                if (suspendUpdates)
                {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                    container.EndUpdate(true, false, true);
                }

                ActionUtility.RaiseEndAtomicActionEvent(hostInstanceId, false);
            }
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'To line' item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        [ComponentModel.Description("Handles the MenuItem Click event for the context menu 'To line' item.")]
        private void OnContextMenuToLineClicked(object sender, EventArgs e)
        {
            Guid hostInstanceId = Guid.Empty;
            bool suspendUpdates = false;

            IElementContainer container = this.Container;
            Page page = this.Page;

            if (ContextMenuObjects.Count > 1)
            {
                hostInstanceId = DiagramHostInstanceId;
                ActionUtility.RaiseStartAtomicActionEvent(hostInstanceId, "Convert to lines", "Convert a set of curve elements to line elements");

                // Same threshold and begin/end pairing as the other conversion handlers.
                suspendUpdates = (ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10));
                if (suspendUpdates)
                {
                    container.BeginUpdate(true, false, true);
                    page.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
            }

            // convert
            foreach (ElementCurve selectedCurveElement in ContextMenuObjects)
            {
                if (selectedCurveElement.CanBeConverted())
                {
                    PrimitiveElementFunctionality.ConvertToLine(selectedCurveElement, true);
                }
            }

            if (ContextMenuObjects.Count > 1)
            {
                if (suspendUpdates)
                {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                    container.EndUpdate(true, false, true);
                }

                ActionUtility.RaiseEndAtomicActionEvent(hostInstanceId, false);
            }
        }

        /// <summary>
        /// <para>Handles Mouse messages arriving from the element handles.</para>
        /// <para>The derived elements at this level return ElementHandle objects,</para>
        /// <para>and expect back the same type of objects.</para>
        /// </summary>
        /// <param name="elementPoint">The element handle for which the mouse event occurred.</param>        
        /// <param name="eventType">Type of the event.</param>
        /// <param name="e">Standard event arguments.</param>
        protected override void OnElementPointMouseEvent(ElementPoint elementPoint, MouseEventType eventType, DiagramMouseEventArgs e)
        {
            if (elementPoint is PlugPoint)
            {
                if (eventType == MouseEventType.MouseDown)
                {
                    // Pressing either left or right on a plug point shows the curve's control
                    // point before base handling runs.
                    if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                    {                        
                        // handle geometry control point
                        this.CurveControlPoint.SetVisibility(true);
                        Invalidate();
                    }
                }
            }
            
            base.OnElementPointMouseEvent(elementPoint, eventType, e);
        }

        /// <summary>
        /// Called when the internal geometry property changed.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnInternalGeometryPropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            // Any change in the curve is reported as a change to both InternalCurve and
            // InternalGeometry, plus a size/position change.
            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("InternalCurve");
            RaisePropertyChangedEvent("InternalGeometry");
        }

        /// <summary>
        /// Called when the internal geometry property is changing.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnInternalGeometryPropertyChanging(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            // do the changing sequence, also for the virtual properties
            RaisePropertyChangingEvent("InternalGeometry");
            RaisePropertyChangingEvent("InternalCurve");

            RaiseSizePositionChangingEvent();
        }

        /// <summary>
        /// Serializes the data part for the element.
        /// </summary>
        /// <param name="archive">The archive to use for serialization.</param>
        [ComponentModel.Description("Serializes the data part for the element.")]
        protected override void SerializeData(StructuredSerializationArchive archive)
        {
            base.SerializeData(archive);

            // The version is written after the base data and before the curve; DeserializeData
            // reads them back in that order.
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(curve);            
        }

        /// <summary>
        /// Unsubscribes from events of the internal geometry container.
        /// </summary>
        private void UnhookInternalGeometryEvents()
        {
            if (this.curve != null)
            {
                this.curve.PropertyChanging -= OnInternalGeometryPropertyChanging;
                this.curve.PropertyChanged -= OnInternalGeometryPropertyChanged;
            }
        }

        /// <summary>
        /// Updates the curve control points.
        /// </summary>
        protected virtual void UpdateCurveControlPoints()
        {
            if (this.InternalCurve != null)
            {
                // Only the last CurveControlPoint is rebound, matching the lookup in
                // CurveControlPoint.
                for (int i = this.ControlPoints.Count - 1; i >= 0; --i)
                {
                    if (this.ControlPoints[i] is CurveControlPoint)
                    {
                        CurveControlPoint controlPoint = (CurveControlPoint)this.ControlPoints[i];
                        controlPoint.Geometry = this.InternalCurve;
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
