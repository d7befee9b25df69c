using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
// IxdaLio assemblies:
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents 'pie' element (as a container for <see cref="Pie"/> geometry primitive).
	/// </summary>
	[Description("Pie")]
	public class ElementPie : PrimitiveElement
	{
		#region Fields (1)
		/// <summary>
		/// Pie geometry
		/// </summary>
		private Pie pie;

		#endregion Fields
        /// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public ElementPie() : base() // empty element
		{
			// Geometry events must be hooked in every constructor so that edits to the pie raise
			// the element's change events.
			this.pie = Pie.Empty;
            HookInternalGeometryEvents();
		}

		/// <summary>
		/// Initializes a new instance of the class to the given 'pie'.
		/// </summary>
		/// <param name="pie">'Pie' to assign to the element's geometry.</param>
		public ElementPie(Pie pie) : base()
		{
			this.pie = pie;
            HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">Archive to use during deserialization.</param>
		[Description("Constructor.")]
		protected ElementPie(StructuredDeserializationArchive archive) : base(archive)
		{ }

		/// <summary>
		/// Initializes a new instance of the class to the given 'pie'.
		/// </summary>
		/// <param name="boundingRect">Bounding rectangle.</param>
		/// <param name="startAngle">Start angle.</param>
		/// <param name="sweepAngle">Sweep angle.</param>
		public ElementPie(Rectangle2D boundingRect, float startAngle, float sweepAngle) : base()
		{
			this.pie = new Pie(boundingRect, startAngle, sweepAngle);
            HookInternalGeometryEvents();
		}

        public override bool CanConvertToClosedFigure()
        {
            // A pie is already closed and is not offered as an open figure, so both conversions
            // are disabled. The matching Convert methods throw.
            return false;
        }

        public override bool CanConvertToOpenFigure()
        {
            return false;
        }

		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu (activeObjects, context, interactiveLogicalLocation, menu);

			MenuItem menuItem;

			switch(context)
			{
				case ContextMenuContext.MultipleSelection:
				{
					// With several pies selected, the items appear if at least one selected pie
					// can be converted. Any non-pie object in the selection suppresses them
					// entirely, because the click handlers cast every object to ElementPie.
					bool convert = this.CanBeConverted();

					if(base.ContextMenuObjects.Count > 1)
					{
						foreach(object obj in base.ContextMenuObjects)
						{
							if(!(obj is ElementPie))
							{
								convert = false;
								break;
							}
							if(convert == false)
							{
								if((obj as ElementPie).CanBeConverted())
								{
									convert = true;
								}
							}
						}
					}

					if(convert)
					{
						// Remember whether base added items before ours were inserted. A separator
						// is only needed to split our two items from existing ones.
						bool requireAdditionalSeparator = menu.MenuItems.Count > 0;

						menuItem = new MenuItem("To arc", new EventHandler(this.OnContextMenuToArcClicked));
						// Inserted at the top of the menu, ahead of the items added by base.
						menu.MenuItems.Add(0, menuItem);

						menuItem = new MenuItem("To polyspline", new EventHandler(this.OnContextMenuToPolysplineClicked));
						menu.MenuItems.Add(1, menuItem);

						if(requireAdditionalSeparator)
						{
							menu.MenuItems.Add(2, new MenuItem("-"));
						}
					}
				}
				break;
				default:
					break;
			}
		}
  
        public override Element ConvertToClosedFigure()
        {
            throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure");
        }

        public override Element ConvertToOpenFigure()
        {
            throw new NotSupportedException("Conversion to open figure is not supported");
        }

		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		/// <param name="archive">Archive to use during deserialization.</param>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			base.DeserializeData(archive);

			// Must match the version written in SerializeData, and must be read after the base
			// data, in the same order.
			archive.ReadVersion(1, 0, 0, 0);
			
			// A missing or non-Pie object leaves the field null. The hook call tolerates that, but
			// the accessors below do not.
			this.pie = archive.ReadObject() as Pie;
            HookInternalGeometryEvents();
		}

        /// <summary>
		/// Invokes actual drawing/rendering of the shape presented by the element.
		/// </summary>
		protected internal override void DrawShape(IRenderEngine engine)
		{
			// Render the whole geometry
			Rendering.FillGeometryPrimitive(engine, this.InternalPie);
			Rendering.DrawGeometryPrimitive(engine, this.InternalPie);
		}

        /// <summary>
		/// Core disposal.
		/// </summary>
		protected override void ExecuteDispose()
		{
            // Detach from the geometry before dropping the reference, so the pie no longer calls
            // back into a disposed element.
            UnhookInternalGeometryEvents();

			this.pie = null;

			base.ExecuteDispose ();
		}

        private void HookInternalGeometryEvents()
        {
            // The geometry may be null after deserializing a non-Pie object or after disposal.
            if (this.pie != null)
            {
                this.pie.PropertyChanging += new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanging);
                this.pie.PropertyChanged += new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanged);
            }
        }

		/// <summary>
		/// Initializes coordinates (when the 'display' is empty (e.g. for new user-drawn element)).
		/// </summary>
		protected override void InitializeCoordinates()
		{
			Size2D defaultSize = this.GetDefaultElementSizeToInitializeCoordinates();
			Rectangle2D rect = Rectangle2D.FromCenter(Point2D.Empty, defaultSize);
			
			// A new user-drawn slice defaults to a quarter pie, starting at 0 degrees and sweeping
			// 90, centred on the origin.
			this.InternalPie = new Pie(rect, 0, 90);
		}
		
		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To arc' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To arc' item.")]
		private void OnContextMenuToArcClicked(object sender, EventArgs e)
		{
			Guid diagramHostInstanceId = Guid.Empty;
			bool delayUpdates = false;
			IElementContainer coll = this.Container;
			Page page = this.Page;
				
			// A single conversion stands alone. Only a multi-element selection is wrapped in one
			// atomic action, so that a single undo reverts the whole batch.
			if(this.ContextMenuObjects.Count > 1)
			{
				diagramHostInstanceId = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(diagramHostInstanceId, "Convert to arcs", "Convert a set of pie elements to arc elements");
					
				// Batch updates and delay selection-change events only when the selection is
				// large: more than 30 items, or more than 10 that are also over half the
				// container's elements. For example, 12 selected out of 20 delays, but 12 out of
				// 30 does not.
				delayUpdates = this.ContextMenuObjects.Count > 30 ||
					(this.ContextMenuObjects.Count > (coll.Elements.Count >> 1) && this.ContextMenuObjects.Count > 10);

				if(delayUpdates)
				{
					coll.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);					
				}
			}

			// The cast in the foreach assumes every context-menu object is an ElementPie. The menu
			// items are only added when that holds for a multi-selection.
			foreach(ElementPie element in base.ContextMenuObjects)
			{
				// Each element is checked on its own, so a mixed selection converts only those
				// slices that allow it.
				if(element.CanBeConverted())
				{
					PrimitiveElementFunctionality.ConvertToArc(element, true);
				}
			}
					
			// Close the bracket in reverse order of opening. Selection events are released before
			// the container's EndUpdate, and the atomic action ends last. Skipping this after a
			// multi-selection leaves updates suspended and the undo action open.
			if(this.ContextMenuObjects.Count > 1)
			{
				if(delayUpdates)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					coll.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(diagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To polyspline' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To polyspline' item.")]
		private void OnContextMenuToPolysplineClicked(object sender, EventArgs e)
		{
			Guid diagramHostInstanceId = Guid.Empty;
			bool delayUpdates = false;
			IElementContainer coll = this.Container;
			Page page = this.Page;
				
			// A lone slice converts without an atomic wrapper; a batch becomes one undoable
			// action.
			if(this.ContextMenuObjects.Count > 1)
			{
				diagramHostInstanceId = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(diagramHostInstanceId, "Convert to polysplines", "Convert a set of pie elements to polyspline elements");
				
				// Uses the same thresholds as the arc conversion. For example, 31 selected always
				// delays; 11 out of 20 delays.
				delayUpdates = this.ContextMenuObjects.Count > 30 ||
					(this.ContextMenuObjects.Count > (coll.Elements.Count >> 1) && this.ContextMenuObjects.Count > 10);

				if(delayUpdates)
				{
					coll.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach(ElementPie element in base.ContextMenuObjects)
			{
				if(element.CanBeConverted())
				{
					PrimitiveElementFunctionality.ConvertToPolyspline(element, true);
				}
			}
					
			// Restores event delivery and ends the batch update before closing the atomic action,
			// mirroring the opening order.
			if(this.ContextMenuObjects.Count > 1)
			{
				if(delayUpdates)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					coll.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(diagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Handles internal geometry changed event.
		/// </summary>
		protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any internal pie edit may change the bounds, so size and position are reported as
			// changed as well as the geometry.
			this.RaiseSizePositionChangedEvent();
			this.RaisePropertyChangedEvent("InternalPie");

			// because when internal geometry changes we may need to redraw whole element
			// - this is a type of abstract 'geometry property', thus 'InternalGeometry' property name;
			this.RaisePropertyChangedEvent("InternalGeometry");
		}

		/// <summary>
		/// Handles internal geometry changing event.
		/// </summary>
		protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			// because when internal geometry changes we may need to redraw whole element
			// - this is a type of abstract 'geometry property', thus 'InternalGeometry' property name;
			this.RaisePropertyChangingEvent("InternalGeometry");

			// Notification order here is the reverse of the changed handler, so the events nest
			// properly.
			this.RaisePropertyChangingEvent("InternalPie");
			this.RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		/// <param name="archive">Archive to use during serialization.</param>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive)
		{
			base.SerializeData(archive);

			// The version tag precedes the pie object. DeserializeData reads them back in this
			// order.
			archive.WriteVersion(1, 0, 0, 0);

			archive.WriteObject(this.pie);
		}
		
		private void UnhookInternalGeometryEvents()
		{
			if(this.pie != null)
			{
				this.pie.PropertyChanging -= new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanging);
				this.pie.PropertyChanged -= new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanged);
			}
		}

        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get
            {
                string toReturn = "Pie";
                string parentFriendlyName = base.FriendlyTypeName;
                // A friendly name supplied by the base, rather than the bare type name, takes
                // precedence over "Pie".
                if (parentFriendlyName != this.GetType().Name)
                {
                    toReturn = parentFriendlyName;
                }
                return toReturn;
            }
        }

        #region Internal geometry property
        /// <summary>
		/// Gets or sets internal geometry.
		/// </summary>
		/// <remarks>
		/// Internal geometry is different to 'geometry' property because cannot be set from external clients;
		/// it's used only by internal functionality: to make compound operations of undo-aware nature:
		/// we need such geometry property that allows for setting geometry without providing to
		/// undo manager a special undo unit (to support undo we provide, through other properties
		/// like 'start point', 'end point' etc., special undo units: 'UndoableActionList').
		/// </remarks>
		[Browsable(false), Recordable(false), Hookable(false)]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get
			{
				return this.InternalPie;
			}
			set
			{
				// A non-Pie value becomes null, which the InternalPie setter rejects unless the
				// current pie is already null.
				this.InternalPie = value as Pie;
			}
		}
        #endregion Internal geometry property

		#region Internal pie property
		/// <summary>
		/// Gets or sets geometry primitive.
		/// </summary>
		[Recordable(true), RecordingCollapsible(true)]
		[Description("Geometry pie.")]
		[Category("Size and location")]
		[MergableProperty(false)]
		[Hookable(true)]
		protected internal Pie InternalPie
		{
			get
			{
                return this.pie;
			}
			set
			{
				// Assigning the same instance is a no-op and raises no events. Null is rejected
				// only when it differs from the current value.
				if(this.pie != value)
				{
					if(value == null)
					{
						throw new ArgumentNullException("value");
					}

					// Changing events fire before the swap, and changed events fire after it in
					// reverse order, matching the internal geometry handlers.
					this.RaisePropertyChangingEvent("InternalGeometry");
					this.RaisePropertyChangingEvent("InternalPie");
                    this.RaiseSizePositionChangingEvent();

                    // Move the subscriptions from the old pie to the new one, so that the old pie
                    // no longer raises this element's events.
                    this.UnhookInternalGeometryEvents();

					this.pie = value;

                    this.HookInternalGeometryEvents();

                    // The cached scaling geometry belongs to the old pie and would be stale.
                    this.SavedGeometryForScaling = null;

					this.RaiseSizePositionChangedEvent();
					this.RaisePropertyChangedEvent("InternalPie");
					this.RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}
		#endregion Internal pie property

		#region Shape type property
        [Browsable(false)]
        public override ElementShapeType ShapeType
        {
            get
            {
                return ElementShapeType.TwoDimensional;
            }
        }
		#endregion Shape type property

		#region Size property
		/// <summary>
		/// Size.
		/// </summary>
		[Browsable(false)]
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
		#endregion Size property

		#region StartAngle property
		[Recordable(false)]
		[Hookable(false)]
		[Description("Start angle of the pie's arc. The start angle is measured clockwise from the x-axis to the starting point of the pie's arc, and is defined in degrees.")]
        [Category("Size and location")]
		public float StartAngle
		{
			get
			{
				return this.InternalPie.StartAngle;
			}
			set
			{
				// This writes into the shared pie instance, and the hooked change handlers report
				// the edit. The property itself is not recorded for undo.
				this.InternalPie.StartAngle = value;
			}
		}
		#endregion StartAngle property

		#region SweepAngle property
		[Recordable(false)]
		[Hookable(false)]
		[Description("Sweep angle of the pie's arc. The sweep angle is measured clockwise from the start point to the end point of the pie's arc, and is defined in degrees.")]
        [Category("Size and location")]
		public float SweepAngle
		{
			get
			{
				return this.InternalPie.SweepAngle;
			}
			set
			{
				// This edits the pie in place. Notification flows through the geometry's change
				// events.
				this.InternalPie.SweepAngle = value;
			}
		}
		#endregion SweepAngle property
	}
}
