using System;
using System.ComponentModel;
using System.Collections;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Element that represents a circular arc.
	/// </summary>
	[Description("Circular arc")]
	public class ElementCircularArc : PrimitiveElement, ITraversableHierarchicalObject, ICloneable
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ElementCircularArc()
		{
			// The geometry is hooked at creation so that later edits to it raise this element's
			// change events.
			this.circularArc = CircularArc.Empty;

			this.HookInternalGeometryEvents();
		}
		/// <summary>
		/// Constructor. Sets the Geometry2D.CircularArc instance to the given one.
		/// </summary>
		/// <param name="circularArc">The 2D geometry to set.</param>
		public ElementCircularArc(CircularArc circularArc)
		{
			this.circularArc = circularArc;

			this.HookInternalGeometryEvents();
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The archive to deserialize from.</param>
		[Description("Constructor.")]
		protected ElementCircularArc(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		/// <summary>
		/// Constructor. Initializes the underpinning geometry instance by constructing it with given parameters.
		/// </summary>
		/// <param name="startPoint">Start point of the line.</param>
		/// <param name="endPoint">End point of the line.</param>
		/// <param name="controlPoint">Control point of the circular arc.</param>
		public ElementCircularArc(Point2D startPoint, Point2D endPoint, Point2D controlPoint)
		{
			this.circularArc = new CircularArc(startPoint, endPoint, controlPoint);

			this.HookInternalGeometryEvents();
		}

		/// <summary>
		/// Will create control point collection for primitive element containing standard primitive elements
		/// and primitive element live area.
		/// </summary>
		protected override ControlPointCollection BuildControlPoints()
		{
			ControlPointCollection cpc = base.BuildControlPoints();

			// Add circular arc control point
			cpc.Add(new CircularArcControlPoint(this.InternalCircularArc));

			return cpc;
		}
		/// <summary>
		/// Q: Can this element be converted to another? Implements IConvertableElement interface.
		/// </summary>
		/// <returns>true if both conditions for conversion are satisfied.</returns>
		public override bool CanConvertToClosedFigure()
		{
			// Closing the arc into a polyspline is allowed whenever the element may be converted
			// at all.
			if (!this.CanBeConverted()) return false;

			return true;
		}
		/// <summary>
		/// Q: Can this element be converted to another? Implements IConvertableElement interface.
		/// </summary>
		/// <returns>true if both conditions for conversion are satisfied.</returns>
		public override bool CanConvertToOpenFigure()
		{
			// An arc is already an open figure, so ConvertToOpenFigure is never offered.
			return false;
		}

		/// <summary>
		/// Called before showing the context menu for the selected element set.
		/// </summary>
		/// <param name="activeObjects">The element set that will be given a context menu.</param>
		/// <param name="context">Context in which to complete</param>
		/// <param name="interactiveLogicalLocation">Location where the context menu would fire from</param>
		/// <param name="menu">The context menu being prepared for showing.</param>
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
		    base.CompleteContextMenu (activeObjects, context, interactiveLogicalLocation, menu);

			// Check for context
			if (context == ContextMenuContext.None)
			{
				bool canBeChanged = this.CanBeConverted();
				// When several objects are selected, the options appear only if every one of them
				// is a circular arc and at least one of them can be converted.
				if (this.ContextMenuObjects.Count > 1)
				{
					// Check if all of the selected objects are of the same type as this elementType
					foreach (object de in this.ContextMenuObjects)
					{
						if (!(de is ElementCircularArc))
						{
							canBeChanged = false;
							break;
						}
						else if (!canBeChanged && ((ElementCircularArc)de).CanBeConverted())
							canBeChanged = true;
					}
				}
				
				// Now add smoothing options
				if (canBeChanged)
				{
					// The conversion items go at positions 0-2; a separator at position 3 is added
					// only when there were items already, to keep them apart from those.
					bool firstOptionExists = menu.MenuItems.Count > 0;
					MenuItem menuItem;

					// Add 'to line' elements context menu option
					menuItem = null;
					menuItem = new MenuItem("To line", this.OnContextMenuToLineClicked);
					menu.MenuItems.Add(0, menuItem);

					// Add 'to Bezier curve' elements context menu option
					menuItem = null;
					menuItem = new MenuItem("To Bezier curve", this.OnContextMenuToBezierCurveClicked);
					menu.MenuItems.Add(1, menuItem);
					
					// Add 'to cardinal curve' elements context menu option
					menuItem = null;
					menuItem = new MenuItem("To cardinal curve",   this.OnContextMenuToCardinalCurveClicked);
					menu.MenuItems.Add(2, menuItem);
					
					// Add the separator
					if (firstOptionExists)
						menu.MenuItems.Add(3, new MenuItem("-"));
				}
			}
		}
		/// <summary>
		/// Converts itself to closed figure element of the same class and returns a reference.
		/// Implements IConvertableElement interface.
		/// </summary>
		/// <returns>Closed figure element, like line when converting from curve, or null if closed element cannot be obtained</returns>
		public override Element ConvertToClosedFigure()
		{
			ElementPolyspline eps = new ElementPolyspline();
			// CopyInternalData may overwrite the new element's selected-state display setting, so
			// it is saved here and restored afterwards.
			ShowElementAttributes sea = eps.Behavior.ShowInSelectedState;
			Element.CopyInternalData(this, eps);
			Polyspline ps = new Polyspline();
			ps.AddToTail(this.InternalCircularArc);
			// Closing joins the arc's end back to its start in the polyspline.
			ps.CloseFigure();
			eps.InternalPolyspline = ps;
			eps.Behavior.ShowInSelectedState = sea;
			return eps;
		}
		/// <summary>
		/// Converts itself to open figure element of the same class and returns a reference.
		/// Implements IConvertableElement interface.
		/// </summary>
		/// <exception cref="NotSupportedException">Always, as this element is already an open figure.</exception>
		public override Element ConvertToOpenFigure()
		{
			// Always throws; CanConvertToOpenFigure returns false so callers do not get here.
			throw new NotSupportedException("Conversion to open figure is not supported - element already represents open figure");
		}

		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		/// <param name="archive">The archive to deserialize from.</param>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			// Deserialize the received data container - let primitive base to do this...
			base.DeserializeData (archive);

			// Version
			archive.ReadVersion((byte)1, 0, 0, 0);

            // Geometry
			this.circularArc = archive.ReadObject() as CircularArc;

			// This element has now fresh new geometry so we have to re-hook its events
			this.HookInternalGeometryEvents();
		}
		/// <summary>
		/// Rendering method. Implementaion entry for drawing primitive element.
		/// </summary>
		/// <param name="engine">Rendering engine to use in rendering.</param>
		protected internal override	void			DrawShape(IxdaLio.DrariRix.IRenderEngine engine)
		{
			Rendering.DrawGeometryPrimitive(engine, this.InternalCircularArc);
		}
		/// <summary>
		/// Called when the resources should be released. You override this method to release the resources
		/// that subclasses use and then perform the default disposing by calling the base class.
		/// </summary>
		protected override void ExecuteDispose()
		{
			// Release underlying geometry in shape due to its events
			this.UnhookInternalGeometryEvents();

			// Unhooking comes first so the released geometry stops holding references to this
			// element through its events.
			this.circularArc = null;

			base.ExecuteDispose ();
		}
		/// <summary>
		/// Hook the events we are interested in.
		/// </summary>
		private void HookInternalGeometryEvents()
		{
			if (this.circularArc != null)
			{
				// UnhookInternalGeometryEvents removes exactly these two handlers; keep the two
				// methods in step.
				this.circularArc.PropertyChanging += new System.ComponentModel.PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanging);
				this.circularArc.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanged);
			}
		}   

		/// <summary>
		/// Initializes element on initial addition to container.
		/// </summary>
		protected override void	InitializeCoordinates()
		{
			// Initialization of coordinates is so trivial it is done in place...
			Size2D defaultSize = this.GetDefaultElementSizeToInitializeCoordinates();
			// The default arc is a straight horizontal run of the default width, with its control
			// point at the midpoint. For a width of 100, this gives start (0,0), end (100,0) and
			// control (50,0).
			CircularArc arc = new CircularArc(Point2D.Empty,
				new Point2D(defaultSize.Width,      MeasurementUnit.Empty),
				new Point2D(defaultSize.Width / 2d, MeasurementUnit.Empty));

			// Set through the property so that change events fire and the control point is
			// updated.
			this.InternalCircularArc = arc;
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To Bezier curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To Bezier curve' item.")]
		private void OnContextMenuToBezierCurveClicked(Object sender, EventArgs e)
		{
			Guid instanceId = Guid.Empty;
			bool optimized = false;
			IElementContainer container = this.Container;
			Page page		= this.Page;

			// Converting more than one element is wrapped in a single atomic action so that it
			// undoes as one step.
			if (this.ContextMenuObjects.Count > 1)
			{
				instanceId = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(instanceId, "Convert to Bezier curves", "Convert a set of circular arc elements to Bezier curve elements");
				// Updates are suspended for large batches: more than 30 elements, or more than 10
				// elements that are also over half the container. For example, 12 of 20 elements
				// counts as large, but 12 of 30 does not.
				optimized = (this.ContextMenuObjects.Count > 30) || (this.ContextMenuObjects.Count > container.Elements.Count/2 && this.ContextMenuObjects.Count > 10);
				if (optimized)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			// The cast assumes every selected object is an ElementCircularArc, which
			// CompleteContextMenu checks before adding this item. Elements that cannot be
			// converted are skipped.
			foreach (ElementCircularArc ela in this.ContextMenuObjects)
				if (ela.CanBeConverted()) PrimitiveElementFunctionality.ConvertToBezierCurve(ela, true);

			if (this.ContextMenuObjects.Count > 1)
			{
				// The delayed events and suspended update are resumed in the reverse order they
				// were started.
				if (optimized)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(instanceId, false);
			}
		}
		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To cardinal curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To cardinal curve' item.")]
		private void OnContextMenuToCardinalCurveClicked(Object sender, EventArgs e)
		{
			Guid instanceId = Guid.Empty;
			bool optimized = false;
			IElementContainer container = this.Container;
			Page page		= this.Page;

			// Same batching rule as the Bezier conversion: one atomic action, with updates
			// suspended for large batches.
			if (this.ContextMenuObjects.Count > 1)
			{
				instanceId = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(instanceId, "Convert to cardinal curves", "Convert a set of circular arc elements to cardinal curve elements");
				optimized = (this.ContextMenuObjects.Count > 30) || (this.ContextMenuObjects.Count > container.Elements.Count/2 && this.ContextMenuObjects.Count > 10);
				if (optimized)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach (ElementCircularArc ela in this.ContextMenuObjects)
				if (ela.CanBeConverted()) PrimitiveElementFunctionality.ConvertToCardinalCurve(ela, true);

			if (this.ContextMenuObjects.Count > 1)
			{
				if (optimized)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(instanceId, false);
			}
		}
		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To line' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To line' item.")]
		private void OnContextMenuToLineClicked(Object sender, EventArgs e)
		{
			Guid instanceId = Guid.Empty;
			bool optimized = false;
			IElementContainer container = this.Container;
			Page page		= this.Page;

			// Same batching rule as the Bezier conversion.
			if (this.ContextMenuObjects.Count > 1)
			{
				instanceId = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(instanceId, "Convert to line elements", "Convert a set of circular arc elements to line elements");
				optimized = (this.ContextMenuObjects.Count > 30) || (this.ContextMenuObjects.Count > container.Elements.Count/2 && this.ContextMenuObjects.Count > 10);
				if (optimized)
				{
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach (ElementCircularArc ela in this.ContextMenuObjects)
				if (ela.CanBeConverted()) PrimitiveElementFunctionality.ConvertToLine(ela, true);

			if (this.ContextMenuObjects.Count > 1)
			{
				if (optimized)
				{
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(instanceId, false);
			}
		}
		/// <summary>
		/// Internal geometry's PropertyChanged handler.
		/// </summary>
		protected virtual void OnInternalGeometryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Geometry edits are passed on as size/position changes and as changes to both
			// geometry properties. This mirrors the order used in
			// OnInternalGeometryPropertyChanging.
			this.RaiseSizePositionChangedEvent();
			this.RaisePropertyChangedEvent("InternalCircularArc");
			this.RaisePropertyChangedEvent("InternalGeometry");
		}
		/// <summary>
		/// Internal geometry's PropertyChanging handler.
		/// </summary>
		protected virtual void OnInternalGeometryPropertyChanging(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.RaisePropertyChangingEvent("InternalGeometry");
			this.RaisePropertyChangingEvent("InternalCircularArc");
			this.RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		/// <param name="archive">The archive to serialize to.</param>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive)
		{
			// Serialize the received data container - let primitive base to do this...
			base.SerializeData(archive);

			// Version
			archive.WriteVersion((byte)1, 0, 0, 0);

			// Geometry
			archive.WriteObject(this.circularArc);
		}
		/// <summary>
		/// Unhook the events we are interested in.
		/// </summary>
		private void UnhookInternalGeometryEvents()
		{
			if (this.circularArc != null)
			{
				this.circularArc.PropertyChanging -= new System.ComponentModel.PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanging);
				this.circularArc.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanged);
			}
		}

		/// <summary>
		/// Updates the control point that represents cricular arc control point.
		/// </summary>
		/// <remarks>
		/// No-op if there is no instance of CircularArcControlPoint.
		/// </remarks>
		protected virtual void	UpdateCircularArcControlPoints()
		{
			// Only the last CircularArcControlPoint is pointed at the new geometry; does nothing
			// if there is none.
			if (this.InternalCircularArc != null)
				for (int i = this.ControlPoints.Count - 1; i >=0 ; i--)
					if (this.ControlPoints[i] is CircularArcControlPoint)
					{
						CircularArcControlPoint cp = (CircularArcControlPoint )this.ControlPoints[i];
						
						cp.Geometry = this.InternalCircularArc;
						
						return;
					}
		}

		/// <summary>
		/// Gets a quick glance at what the circular arc can do.
		/// </summary>
		public override	ElementCapabilities Capabilities
		{
			get
			{
				ElementCapabilities ec = base.Capabilities;

				// Aspect-ratio changes are turned off for this element; the XOR runs only when the
				// flag is set, so it can only clear it.
				if ((ec & ElementCapabilities.CanChangeAspectRatio) == ElementCapabilities.CanChangeAspectRatio)	ec ^= ElementCapabilities.CanChangeAspectRatio;

				return ec;
			}
		}
		/// <summary>
		/// Gets the instance of the circular arc control point.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false)]
		protected CircularArcControlPoint CircularArcControlPoint
		{
			get
			{
				for (int i = this.ControlPoints.Count - 1; i >= 0; i--)
					if (this.ControlPoints[i] is CircularArcControlPoint)
						return (CircularArcControlPoint )this.ControlPoints[i];

				return null;
			}
		}

		/// <summary>
		/// Gets/sets the control point of the circular arc. By definition the arc starts at start point, ends at end point
		/// and the control point is always on the arc between start and end points.
		/// </summary>
		[Description("Control point of the circular arc. By definition the arc starts at start point, ends at end point and the control point is always on the arc between start and end points.")]
		[Hookable(false)]
		[Recordable(false)]
		[Category("Size and location")]
		public Point2D ControlPoint
		{
			get
			{
				// The stored point is in geometry space; the element's transform is applied on get
				// and its inverse on set.
				return this.GetTransformedPoint(this.InternalCircularArc.ControlPoint);
			}
			set
			{
				this.InternalCircularArc.ControlPoint = this.GetInvertedPoint(value);
			}
		}
		/// <summary>
		/// Gets/sets the coordinates of the end point of the circular arc.
		/// </summary>
		[Browsable(true), Description("The coordinates of the end point of the circular arc.")]
		public override Point2D EndPoint
		{
			get
			{
				// Base already implements getter and setter - we make getter and setter browsable
				return base.EndPoint;
			}
			set
			{
				// Base already implements getter and setter - we make getter and setter browsable
				base.EndPoint = value;
			}
		}
		/// <summary>
		/// Read-only. Gets the user friendly name of the element. Implementation returns a name
		/// that should never be localized.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string returnValue = "CircularArc";

				string toCompare = base.FriendlyTypeName;
				// A base name that differs from the runtime type name, such as one from a
				// subclass, is used instead of "CircularArc".
				if (toCompare != this.GetType().Name)
					returnValue = toCompare;

				return returnValue;		
			}
		}
		/// <summary>
		/// Gets/sets the geometry used for drawing the circular arc.
		/// </summary>
		[RecordingCollapsible(true)]
		[Recordable(true)]
		[Description("Geometry circular arc.")]
		[System.ComponentModel.MergableProperty(false)]
		[Category("Size and location")]
		[Hookable(true)]
		protected internal CircularArc InternalCircularArc
		{
			get
			{
				return this.circularArc;
			}
			set
			{
				if (this.circularArc != value)
				{
					// Null is rejected, but only after the equality check, so setting null again
					// when the arc is already null passes silently.
					if (value == null)
						throw new ArgumentNullException("value");

					// Unfortunately the raising of the property event is scattered here and there 
					// because we have to wrap events out of the recording block so there is no confusion 
					// related to events firing
					this.RaisePropertyChangingEvent("InternalGeometry");
					this.RaisePropertyChangingEvent("InternalCircularArc");
					this.RaiseSizePositionChangingEvent();

					// Handlers are moved from the old geometry to the new one before the Changed
					// events, so that edits to the old arc no longer reach this element.
					this.UnhookInternalGeometryEvents();
					this.circularArc = value;
					this.UpdateCircularArcControlPoints();
					this.HookInternalGeometryEvents();

					// Invalidate the saved geometry for scaling as we've got a new line
					this.SavedGeometryForScaling = null;

					this.RaiseSizePositionChangedEvent();
					this.RaisePropertyChangedEvent("InternalCircularArc");
					this.RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}
		/// <summary>
		/// Hookable override to get/set the CircularArc geometry.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get {	return this.InternalCircularArc;	}
			// A value that is not a CircularArc becomes null here, and the setter then throws
			// ArgumentNullException.
			set {	this.InternalCircularArc = value as CircularArc;	}
		}
		/// <summary>
		/// Read-only. Gets the type of the shape that exposes the element: one-dimensional in this case.
		/// </summary>
		[Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get { return ElementShapeType.OneDimensional; }
		}
		/// <summary>
		/// Gets/sets the size of circular arc element. Overridden to hide it from the property grid.
		/// </summary>
		[Browsable(false)]
		public override Size2D Size
		{
			get { return base.Size; }
			set { base.Size = value; }
		}
		/// <summary>
		/// Gets/sets the coordinates of the start point of the circular arc.
		/// </summary>
		[Browsable(true), Description("The coordinates of the start point of the circular arc.")]
		public override Point2D StartPoint
		{
			get
			{
				// Base already implements getter and setter - we make getter and setter stand alone and browsable
				return base.StartPoint;
			}
			set
			{
				// Base already implements getter and setter - we make setter stand alone and browsable
				base.StartPoint = value;
			}
		}

		// Attributes
		/// <summary>
		/// The geometry of the circular arc.
		/// </summary>
		private CircularArc circularArc;
	}
}
