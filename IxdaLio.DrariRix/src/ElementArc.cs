using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Element representing an arc.
	/// </summary>
	[Description("Arc")]
	public class ElementArc : PrimitiveElement, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable
	{
		#region Fields

		/// <summary>
		/// This is null after disposal. After loading it can also be null if the stored object is
		/// not an Arc.
		/// </summary>
		private Arc arc;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public ElementArc()
		{
			// Each constructor must hook the geometry events, or changes to the arc would not
			// raise the element's own change and size events.
			arc = Arc.Empty;
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="arc">The geometry arc</param>
		public ElementArc(Arc arc)
		{
			this.arc = arc;
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The deserialization archive</param>
		protected ElementArc(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="boundingRect">Bounding rectangle of the arc</param>
		/// <param name="startAngle">Start angle in degrees</param>
		/// <param name="sweepAngle">Sweep angle in degrees</param>
		public ElementArc(Rectangle2D boundingRect, float startAngle, float sweepAngle)
		{
			arc = new Arc(boundingRect, startAngle, sweepAngle);
			HookInternalGeometryEvents();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds the behavior of the element.
		/// </summary>
		/// <returns>The element behavior</returns>
		protected override ElementBehavior BuildBehavior()
		{
			ElementBehavior behavior = base.BuildBehavior();
			// All selection attributes are shown for an arc, whatever the base behaviour sets.
			behavior.ShowInSelectedState = ShowElementAttributes.All;
			return behavior;
		}

		/// <summary>
		/// Checks whether the element can be converted to a closed figure.
		/// </summary>
		/// <returns>true if the conversion is possible</returns>
		public override bool CanConvertToClosedFigure()
		{
			if (!CanBeConverted())
				return false;
			return true;
		}

		/// <summary>
		/// Checks whether the element can be converted to an open figure.
		/// </summary>
		/// <returns>Always false</returns>
		public override bool CanConvertToOpenFigure()
		{
			return false;
		}

		/// <summary>
		/// Adds the conversion items to the context menu.
		/// </summary>
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
			if (context == ContextMenuContext.Element)
			{
				// Check whether the conversion items are shown
				bool canConvert = CanBeConverted();
				// With several objects selected, any object that is not an arc hides the
				// conversions. Otherwise they are offered if at least one arc can be converted.
				if (ContextMenuObjects.Count > 1)
				{
					foreach (object item in ContextMenuObjects)
					{
						if (!(item is ElementArc))
						{
							canConvert = false;
							break;
						}
						if (!canConvert && (item as ElementArc).CanBeConverted())
							canConvert = true;
					}
				}

				if (canConvert)
				{
					// This is read before inserting, so a separator is added only when other items
					// already exist below the new ones.
					bool hasItems = menu.MenuItems.Count > 0;
					MenuItem menuItem = new MenuItem("To line", new EventHandler(OnContextMenuToLineClicked));
					// The conversion items go at the top of the menu in the fixed positions 0 to
					// 3, with the separator at 4.
					menu.MenuItems.Add(0, menuItem);
					menuItem = new MenuItem("To cardinal curve", new EventHandler(OnContextMenuToCardinalCurveClicked));
					menu.MenuItems.Add(1, menuItem);
					menuItem = new MenuItem("To Bezier curve", new EventHandler(OnContextMenuToBezierCurveClicked));
					menu.MenuItems.Add(2, menuItem);
					menuItem = new MenuItem("To pie", new EventHandler(OnContextMenuToPieClicked));
					menu.MenuItems.Add(3, menuItem);
					if (hasItems)
						menu.MenuItems.Add(4, new MenuItem("-"));
				}
			}
		}

		/// <summary>
		/// Converts the element to a closed figure.
		/// </summary>
		/// <returns>The new element</returns>
		public override Element ConvertToClosedFigure()
		{
			if (!CanConvertToClosedFigure())
				throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure");

			Element result = null;
			ShowElementAttributes showAttributes = ShowElementAttributes.All;
			// A zero sweep is turned into a full ellipse over the bounding rectangle instead of a
			// closed spline.
			Angle sweep = new Angle(InternalArc.SweepAngle, AngleUnitType.Degree);
			if (sweep.IsEmpty)
			{
				result = new ElementEllipse(InternalArc.BoundingRectangle);
				// The new element's own selected-state setting is captured before CopyInternalData
				// and put back at the end, in case the copy replaced it.
				showAttributes = result.Behavior.ShowInSelectedState;
				Element.CopyInternalData(this, result);
			}
			else
			{
				result = new ElementPolyspline();
				showAttributes = result.Behavior.ShowInSelectedState;
				Element.CopyInternalData(this, result);
				Polyspline polyspline = new Polyspline();
				polyspline.AddToTail(InternalArc);
				// Closing the figure joins the arc's end point back to its start point.
				polyspline.CloseFigure();
				((ElementPolyspline)result).InternalPolyspline = polyspline;
			}
			result.Behavior.ShowInSelectedState = showAttributes;
			return result;
		}

		/// <summary>
		/// Converts the element to an open figure.
		/// </summary>
		/// <returns>Never returns</returns>
		public override Element ConvertToOpenFigure()
		{
			throw new NotSupportedException("Conversion to open figure is not supported - element already represents open figure");
		}

		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		/// <param name="archive">The deserialization archive</param>
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			base.DeserializeData(archive);
			// This version must match the one written in SerializeData, or older or newer files
			// will not load.
			archive.ReadVersion(1, 0, 0, 0);
			arc = archive.ReadObject() as Arc;
			// The deserialization constructor does not hook the events, so they are hooked here
			// once the arc is loaded.
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Draws the shape of the element.
		/// </summary>
		/// <param name="engine">The render engine</param>
		protected internal override void DrawShape(IRenderEngine engine)
		{
			Rendering.DrawGeometryPrimitive(engine, InternalArc);
		}

		/// <summary>
		/// Releases the resources of the element.
		/// </summary>
		protected override void ExecuteDispose()
		{
			// The events are unhooked before the field is cleared, so the arc holds no handlers of
			// a disposed element.
			UnhookInternalGeometryEvents();
			arc = null;
			base.ExecuteDispose();
		}

		private void HookInternalGeometryEvents()
		{
			if (arc != null)
			{
				arc.PropertyChanging += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
				arc.PropertyChanged += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);
			}
		}

		/// <summary>
		/// Initializes the coordinates with a default arc.
		/// </summary>
		protected override void InitializeCoordinates()
		{
			Size2D size = GetDefaultElementSizeToInitializeCoordinates();
			// The default shape is a quarter arc, from 0 to 90 degrees, centred on the origin with
			// the default element size.
			InternalArc = new Arc(Rectangle2D.FromCenter(Point2D.Empty, size), 0f, 90f);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To Bezier curve' item.
		/// </summary>
		private void OnContextMenuToBezierCurveClicked(object sender, EventArgs e)
		{
			Guid hostId = Guid.Empty;
			bool delayUpdates = false;
			IElementContainer container = Container;
			Page page = this.Page;
			if (ContextMenuObjects.Count > 1)
			{
				hostId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(hostId, "Convert to Bezier curves", "Convert a set of arc elements to Bezier curve elements");
				// && binds tighter than ||. Updates are delayed for more than 30 arcs, or for more
				// than 10 arcs that are also over half the container. For example, 12 arcs out of
				// 20 elements are delayed, but 12 out of 40 are not.
				delayUpdates = ContextMenuObjects.Count > 30 || ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
				if (delayUpdates)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			// The cast in foreach is safe only because the menu items are added when every
			// selected object is an ElementArc.
			foreach (ElementArc element in ContextMenuObjects)
				if (element.CanBeConverted())
					PrimitiveElementFunctionality.ConvertToBezierCurve(element, true);

			if (ContextMenuObjects.Count > 1)
			{
				if (delayUpdates)
				{
					// The delay is ended in the reverse order it was started, with the selection
					// events first and the container update last.
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				// This closes the atomic action, so converting several arcs forms a single
				// undoable step. A single arc is converted without one.
				ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To cardinal curve' item.
		/// </summary>
		private void OnContextMenuToCardinalCurveClicked(object sender, EventArgs e)
		{
			Guid hostId = Guid.Empty;
			bool delayUpdates = false;
			IElementContainer container = Container;
			Page page = this.Page;
			if (ContextMenuObjects.Count > 1)
			{
				hostId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(hostId, "Convert to cardinal curves", "Convert a set of arc elements to cardinal curve elements");
				delayUpdates = ContextMenuObjects.Count > 30 || ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
				if (delayUpdates)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach (ElementArc element in ContextMenuObjects)
				if (element.CanBeConverted())
					PrimitiveElementFunctionality.ConvertToCardinalCurve(element, true);

			if (ContextMenuObjects.Count > 1)
			{
				if (delayUpdates)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To line' item.
		/// </summary>
		private void OnContextMenuToLineClicked(object sender, EventArgs e)
		{
			Guid hostId = Guid.Empty;
			bool delayUpdates = false;
			IElementContainer container = Container;
			Page page = this.Page;
			if (ContextMenuObjects.Count > 1)
			{
				hostId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(hostId, "Convert to line elements", "Convert a set of arc elements to line elements");
				// Same threshold as the other conversions: more than 30 arcs, or more than 10 that
				// are also over half the container.
				delayUpdates = ContextMenuObjects.Count > 30 || ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
				if (delayUpdates)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach (ElementArc element in ContextMenuObjects)
				if (element.CanBeConverted())
					PrimitiveElementFunctionality.ConvertToLine((PrimitiveElement)element, true);

			if (ContextMenuObjects.Count > 1)
			{
				if (delayUpdates)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To pie' item.
		/// </summary>
		private void OnContextMenuToPieClicked(object sender, EventArgs e)
		{
			Guid hostId = Guid.Empty;
			bool delayUpdates = false;
			IElementContainer container = Container;
			Page page = this.Page;
			if (ContextMenuObjects.Count > 1)
			{
				hostId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(hostId, "Convert to pie elements", "Convert a set of arc elements to pie elements");
				delayUpdates = ContextMenuObjects.Count > 30 || ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10;
				if (delayUpdates)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach (ElementArc element in ContextMenuObjects)
				if (element.CanBeConverted())
					PrimitiveElementFunctionality.ConvertToPie(element, true);

			if (ContextMenuObjects.Count > 1)
			{
				if (delayUpdates)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
			}
		}

		/// <summary>
		/// Handles the PropertyChanged event of the internal geometry.
		/// </summary>
		protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The Changed events fire in the reverse order of the Changing events in
			// OnInternalGeometryPropertyChanging, so each pair nests.
			RaiseSizePositionChangedEvent();
			RaisePropertyChangedEvent("InternalArc");
			RaisePropertyChangedEvent("InternalGeometry");
		}

		/// <summary>
		/// Handles the PropertyChanging event of the internal geometry.
		/// </summary>
		protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			// These events are raised in the same order as in the InternalArc setter before the
			// arc is replaced.
			RaisePropertyChangingEvent("InternalGeometry");
			RaisePropertyChangingEvent("InternalArc");
			RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		/// <param name="archive">The serialization archive</param>
		protected override void SerializeData(StructuredSerializationArchive archive)
		{
			base.SerializeData(archive);
			archive.WriteVersion(1, 0, 0, 0);
			// The arc is written after the base data, and DeserializeData reads it back in the
			// same order.
			archive.WriteObject(arc);
		}

		private void UnhookInternalGeometryEvents()
		{
			if (arc != null)
			{
				arc.PropertyChanging -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
				arc.PropertyChanged -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the friendly name of the element type.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string name = "Arc";
				string baseName = base.FriendlyTypeName;
				// A friendly name supplied by the base type is preferred over the fixed "Arc". The
				// base result equal to the type name counts as none supplied.
				if (baseName != GetType().Name)
					name = baseName;
				return name;
			}
		}

		/// <summary>
		/// Gets or sets the geometry arc.
		/// </summary>
		[RecordingCollapsible(true)]
		[Recordable(true)]
		[Description("Geometry arc.")]
		[Hookable(true)]
		[Category("Size and location")]
		[MergableProperty(false)]
		protected internal Arc InternalArc
		{
			get
			{
				return arc;
			}
			set
			{
				// This compares references, so null is rejected only when it differs from the
				// current value.
				if (arc != value)
				{
					if (value == null)
						throw new ArgumentNullException("value");

					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("InternalArc");
					RaiseSizePositionChangingEvent();
					// The old arc is unhooked before the field is replaced, so it stops notifying
					// this element.
					UnhookInternalGeometryEvents();
					arc = value;
					HookInternalGeometryEvents();
					// The cached geometry used for scaling belonged to the old arc, so it is
					// cleared here.
					SavedGeometryForScaling = null;
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("InternalArc");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		/// <summary>
		/// Gets or sets the internal geometry.
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		[Recordable(false)]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get
			{
				return InternalArc;
			}
			set
			{
				// A value that is not an Arc becomes null here, and the InternalArc setter then
				// throws.
				InternalArc = value as Arc;
			}
		}

		/// <summary>
		/// Gets the shape type of the element.
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get
			{
				// An arc is treated as a line-like shape and has no enclosed area.
				return ElementShapeType.OneDimensional;
			}
		}

		/// <summary>
		/// Gets or sets the size of the element.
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

		/// <summary>
		/// Gets or sets the start angle of the arc in degrees.
		/// </summary>
		[Recordable(false)]
		[Category("Size and location")]
		[Hookable(false)]
		[Description("Start angle of the arc. The start angle is measured clockwise from the x-axis to the starting point of the arc. It is defined in degrees.")]
		public float StartAngle
		{
			get
			{
				return InternalArc.StartAngle;
			}
			set
			{
				// The arc is changed in place. The element's change events come only through the
				// handlers hooked on this arc.
				InternalArc.StartAngle = value;
			}
		}

		/// <summary>
		/// Gets or sets the sweep angle of the arc in degrees.
		/// </summary>
		[Hookable(false)]
		[Category("Size and location")]
		[Recordable(false)]
		[Description("Sweep angle of the arc. The sweep angle is measured clockwise from the start point to the end point of the arc. It is defined in degrees.")]
		public float SweepAngle
		{
			get
			{
				return InternalArc.SweepAngle;
			}
			set
			{
				InternalArc.SweepAngle = value;
			}
		}

		#endregion
	}
}
