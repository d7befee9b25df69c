namespace IxdaLio.DrariRix
{
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;
using IxdaLio.Utility;

    /// <summary>
    /// An element that represents a freehand freeline.
    /// </summary>
    [Description("Freeline")]
    public class ElementFreeline : PolyPrimitiveElement
    {
        #region Fields

        /// <summary>
        /// The geometry of the element - contains an unclosed polyline.
        /// </summary>
        private Lines lines;

        #endregion

        #region Construct & Dispose

        /// <summary>
        /// Constructor.
        /// </summary>
        public ElementFreeline()
        {
            lines = new Lines();
            HookInternalGeometryEvents();
        }

        /// <summary>
        /// Constructor, which specifies the freeline geometry using lines.
        /// </summary>
		/// <param name="lines">Lines that specify the freeline geometry.</param>
        public ElementFreeline(Lines lines)
        {
            this.lines = lines;
            HookInternalGeometryEvents();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The archive object.</param>
        [Description("Constructor.")]
        protected ElementFreeline(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #endregion
        #region Public and Protected Methods

        /// <summary>
        /// Builds the element behavior.
        /// </summary>
        /// <returns>The built element behavior.</returns>
        protected override ElementBehavior BuildBehavior()
        {
            ElementBehavior behavior = base.BuildBehavior();
            behavior.ShowInSelectedState = Element.DefaultAttributesFor2DElementInSelectedState;
            return behavior;
        }

        /// <summary>
        /// Builds and returns a plug points collection holding plug points for this element.
        /// </summary>
        /// <returns>The plug points collection.</returns>
        protected override PlugPointCollection BuildPlugPoints()
        {
            return new PlugPointCollection(this);
        }

        /// <summary>
        /// Returns true, if the element can be converted to a closed-figure element.
        /// </summary>
        /// <returns>True, if the element can be converted to a closed-figure element.</returns>
        public override bool CanConvertToClosedFigure()
        {
            if (!CanBeConverted())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true, if the element can be converted to an open-figure element.
        /// </summary>
        /// <returns>True, if the element can be converted to an open-figure element.</returns>
        public override bool CanConvertToOpenFigure()
        {
            return false;
        }

        /// <summary>
        /// Completes the element context menu adding new items to it.
        /// </summary>
        /// <param name="activeObjects">Objects in the active state which are part of total context objects (includes possible proxy object of this element).</param>
        /// <param name="context">The requested element context menu type.</param>  
		/// <param name="interactiveLogicalLocation">The interactive logical location where the context menu request was made.</param>   
        /// <param name="menu">The context menu.</param>
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
        {
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

            if (context == ContextMenuContext.Diagram)
            {
                // test if all of the context elements can be converted to a line (polyline)

                bool convertToLinesMenuItem = CanBeConverted();

                // With several context objects, any object that is not a freeline hides both
                // items. Otherwise one convertible freeline is enough to show them.
                // Non-convertible freelines are skipped later by the click handlers.
                if (ContextMenuObjects.Count > 1)
                {
                    foreach (object o in ContextMenuObjects)
                    {
                        ElementFreeline element = o as ElementFreeline;
                        if (element == null)
                        {
                            convertToLinesMenuItem = false;
                            break;
                        }

                        // if not yet needed, check if we have a covnertable class
                        if (!convertToLinesMenuItem && element.CanBeConverted())
                        {
                            convertToLinesMenuItem = true;
                        }
                    }
                }
                if (convertToLinesMenuItem)
                {
                    MenuItem item;

                    // Taken before inserting, because the separator is only wanted when base items
                    // follow the two new ones at positions 0 and 1.
                    bool hasMenuItems = (menu.MenuItems.Count > 0);

                    item = new MenuItem("To polyline", new EventHandler(OnContextMenuToLinesClicked));
                    menu.MenuItems.Add(0, item);

                    item = new MenuItem("To cardinal curve", new EventHandler(OnContextMenuToCardinalCurveClicked));
                    menu.MenuItems.Add(1, item);

                    if (hasMenuItems)
                    {
                        // Separates the two conversion items from the existing base items.
                        menu.MenuItems.Add(2, new MenuItem("-"));
                    }
                }
            }
        }

        /// <summary>
        /// Converts an open-figure element to a closed-figure element.
        /// </summary>
        /// <returns>A closed-figure element.</returns>
        public override Element ConvertToClosedFigure()
        {
            ElementPolyspline element = new ElementPolyspline();

            // remember attributes.
            ShowElementAttributes oldAttributes = element.Behavior.ShowInSelectedState;

            // copy the internal data (e.g. the text table) to the new element
            Element.CopyInternalData(this, element);

            // change to closed figure geometry.
            Polyspline polyspline = new Polyspline();
            polyspline.AddToTail(InternalLines);
            // The polyspline is closed after the lines are appended, turning the open freeline
            // into a closed figure.
            polyspline.CloseFigure();
            element.InternalPolyspline = polyspline;

            // restore statted attributes
            element.Behavior.ShowInSelectedState = oldAttributes;

            return element;
        }

        /// <summary>
        /// Converts a closed-figure element to an open-figure element.
        /// </summary>
        /// <returns>An open-figure element.</returns>
        public override Element ConvertToOpenFigure()
        {
            throw new NotSupportedException("Conversion to open figure is not supported - element already represents open figure");
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Deserializes the data part for the element.
        /// </summary>
        /// <param name="archive">The archive object.</param>
        [Description("Deserializes the data part for the element.")]
        protected override void DeserializeData(StructuredDeserializationArchive archive)
        {
            base.DeserializeData(archive);

            // Must mirror the version written in SerializeData, and be read after the base data,
            // in the same order it was written.
            archive.ReadVersion(1, 0, 0, 0);

            // A stored object that is not Lines leaves lines null. Hook, dispose and unhook all
            // tolerate null.
            lines = archive.ReadObject() as Lines;
            // The deserialization constructor does not create or hook lines, so this is the only
            // place a loaded element gets its geometry events.
            HookInternalGeometryEvents();
        }

        /// <summary>
        /// Serializes the data part for the element.
        /// </summary>
        /// <param name="archive">The archive object.</param>
        [Description("Serializes the data part for the element.")]
        protected override void SerializeData(StructuredSerializationArchive archive)
        {
            base.SerializeData(archive);

            // version 1.0.0.0
            archive.WriteVersion(1, 0, 0, 0);

            // write the connected lines

            archive.WriteObject(lines);
        }

        #endregion
        #region Drawing

        /// <summary>
        /// Draws the primitive geometry of the element.
        /// </summary>
        /// <param name="engine">The rendering engine.</param>
        protected internal override void DrawShape(IRenderEngine engine)
        {
            Rendering.DrawGeometryPrimitive(engine, InternalLines);
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Releases all resources owned by the element.
        /// </summary>
        protected override void ExecuteDispose()
        {
            // Unhook before disposing, so disposing the lines cannot call back into this element.
            UnhookInternalGeometryEvents();

            // delete the lines disposable object
            if (lines != null)
            {
                lines.Dispose();
                lines = null;
            }

            base.ExecuteDispose();
        }
        #endregion;
        #region Event Handling

        /// <summary>
        /// Hooks the events of the geometry object.
        /// </summary>
        private void HookInternalGeometryEvents()
        {
			if (lines != null)
			{
				lines.CollectionChanging += new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);
				lines.CollectionChanged += new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);
			}
        }

        /// <summary>
        /// Returns true, if the coordinates of the element should be intialized to zero when the 
        /// element is inserted into the diagram.
        /// </summary>
        /// <returns>True, if the coordinates of the element should be intialized to zero.</returns>
        protected override bool NeedInitializeCoordinates()
        {
            // let diagram align the origin to the grid
            return false;
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'To cardinal curve' item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        [Description("Handles the MenuItem Click event for the context menu 'To cardinal curve' item.")]
        private void OnContextMenuToCardinalCurveClicked(object sender, EventArgs e)
        {
            Guid hostId = Guid.Empty;

            bool useBatchedUpdate = false;
            IElementContainer parent = this.Container;
            Page diagramPage = this.Page;

            if (ContextMenuObjects.Count > 1)
            {
                hostId = DiagramHostInstanceId;

                ActionUtility.RaiseStartAtomicActionEvent(hostId, "Convert to cardinal curves", "Convert a set of freeline elements to cardinal curve elements");

                // if there are a lot of elements, bath the container updates to get better performance
                useBatchedUpdate = ContextMenuObjects.Count > 30
                    || ((ContextMenuObjects.Count > (parent.Elements.Count / 2)) && ContextMenuObjects.Count > 10);

                if (useBatchedUpdate)
                {
                    parent.BeginUpdate(true, false, true);
                    diagramPage.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
            }

            // The cast in the loop assumes every context object is an ElementFreeline. A mixed
            // selection throws InvalidCastException here. The menu item is only added when all
            // context objects are freelines.
            foreach (ElementFreeline element in ContextMenuObjects)
            {
                if (element.CanBeConverted())
                {
                    PrimitiveElementFunctionality.ConvertToCardinalCurve(element, true);
                }
            }

            if (ContextMenuObjects.Count > 1)
            {
                if (useBatchedUpdate)
                {
                    // Undo in the reverse order of the begin calls: the selection's delayed events
                    // are released first, then the container update ends. This keeps the begin/end
                    // pairs nested.
                    diagramPage.SelectedElements.DelayCollectionChangedEvent(false, true);
                    parent.EndUpdate(true, false, true);
                }
                // Closes the atomic action opened above, so the conversions of several elements
                // undo as one step. A single element converts without an atomic action.
                ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
            }
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'To polyline' item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        [Description("Handles the MenuItem Click event for the context menu 'To polyline' item.")]
        private void OnContextMenuToLinesClicked(object sender, EventArgs e)
        {
            Guid hostId = Guid.Empty;

            bool useBatchedUpdate = false;
            IElementContainer parent = this.Container;
            Page diagramPage = this.Page;

            if (ContextMenuObjects.Count > 1)
            {
                hostId = DiagramHostInstanceId;

                ActionUtility.RaiseStartAtomicActionEvent(hostId, "Convert to connected lines", "Convert a set of freeline elements to connected line elements");

                // if there are a lot of elements, bath the container updates to get better performance
                useBatchedUpdate = ContextMenuObjects.Count > 30
                    || ((ContextMenuObjects.Count > (parent.Elements.Count / 2)) && ContextMenuObjects.Count > 10);

                if (useBatchedUpdate)
                {
                    parent.BeginUpdate(true, false, true);
                    diagramPage.SelectedElements.DelayCollectionChangedEvent(true, true);
                }
            }

            // Same assumption as the cardinal curve handler: every context menu object must be an
            // ElementFreeline, or the foreach cast throws.
            foreach (ElementFreeline element in ContextMenuObjects)
            {
                if (element.CanBeConverted())
                {
                    PrimitiveElementFunctionality.ConvertToLines(element, true);
                }
            }

            if (ContextMenuObjects.Count > 1)
            {
                if (useBatchedUpdate)
                {
                    // Reverse order of the begin calls, so the selection event delay is released
                    // before the container update ends.
                    diagramPage.SelectedElements.DelayCollectionChangedEvent(false, true);
                    parent.EndUpdate(true, false, true);
                }
                ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
            }
        }

        /// <summary>
        /// Handles the 'CollectionChanged' event of the internal geometry object.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnInternalGeometryCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("InternalLines");
            RaisePropertyChangedEvent("InternalGeometry");
        }

        /// <summary>
        /// Handles the 'CollectionChanging' event of the internal geometry object.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnInternalGeometryCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            // Order is the reverse of OnInternalGeometryCollectionChanged, so changing/changed
            // notifications nest.
            RaisePropertyChangingEvent("InternalGeometry");
            RaisePropertyChangingEvent("InternalLines");
            RaiseSizePositionChangingEvent();
        }

        /// <summary>
        /// Unhooks the events of the geometry object.
        /// </summary>
        private void UnhookInternalGeometryEvents()
        {
			if (lines != null)
			{
				lines.CollectionChanging -= new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);
				lines.CollectionChanged -= new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);
			}
        }
        #endregion;
        /// <summary>
        /// Gets a value indicating the user friendly type name.
        /// </summary>
        /// <value>The User friendly type name.</value>
        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get
            {
                string FriendlyTypeName = "Freeline";

                // see if we have a type holding a special friendly name
                string typeName = base.FriendlyTypeName;
                // The base name is used only when it differs from the plain class name. Otherwise
                // the fixed "Freeline" is returned.
                if (typeName != this.GetType().Name)
                {
                    FriendlyTypeName = typeName;
                }
                return FriendlyTypeName;
            }
        }

        #region GeometricRole members

        /// <summary>
        /// Gets or sets the internal geometry of the element.
        /// </summary>
        /// <value>The internal geometry.</value>
        [Recordable(false)]
        [Browsable(false), Hookable(false)]
        protected internal override IGeometryPrimitive InternalGeometry
        {
            get
            {
                return InternalLines;
            }
            set
            {
                InternalLines = value as Lines;
            }
        }

        #endregion

        #region Properties

		/// <summary>
		/// Gets or sets the connected lines that represent the geometry of the freeline.
		/// </summary>
		[Recordable(true), RecordingCollapsible(true)]
        [Category("Size and location"), MergableProperty(false)]
        [Description("Collection of connected geometry lines.")]
        [Hookable(true)]
		protected internal Lines InternalLines
		{
			get
			{
				return lines;
			}
            set
            {
                if (lines != value)
                {
                    if (value == null)
                    {
                        // Null is rejected only when it differs from the current value, so setting
                        // null while lines is already null returns silently. InternalGeometry's
                        // setter maps a non-Lines value to null and so ends up here.
                        throw new ArgumentNullException("value");
                    }

                    // The changing events are raised before the swap and the changed events after
                    // it, in mirrored order, matching the collection handlers below.
                    RaisePropertyChangingEvent("InternalGeometry");
                    RaisePropertyChangingEvent("InternalLines");
                    RaiseSizePositionChangingEvent();

                    // Detach from the old collection before swapping it, so its later changes no
                    // longer raise events for this element.
                    UnhookInternalGeometryEvents();

                    // if there is an existing geometry and we are not a proxy, then dispose the old object forcefully
                    // because a new object is being set
                    if (lines != null)
                    {
                        // With no proxy owner, disposal of the old lines is handed to the root;
                        // otherwise it is handed to this element. Disposal is deferred rather than
                        // immediate, since the old geometry may still be referenced, for example
                        // by an undo record.
                        DisposableObjects.AddDisposableObject(ProxyOwner == null ? (IDisposable) this.Root : this, lines, false);
                    }

                    lines = value;
                    HookInternalGeometryEvents();

                    // The cached scaling geometry belongs to the old lines and would rescale stale
                    // points.
                    this.SavedGeometryForScaling = null;

                    RaiseSizePositionChangedEvent();
                    RaisePropertyChangedEvent("InternalLines");
                    RaisePropertyChangedEvent("InternalGeometry");
                }
            }
		}

        /// <summary>
        /// Gets the shape type of the element.
        /// </summary>
        [Browsable(false)]
        public override ElementShapeType ShapeType
        {
            get
            {
                return ElementShapeType.OneDimensional;
            }
        }
        
        #endregion
    }
}
