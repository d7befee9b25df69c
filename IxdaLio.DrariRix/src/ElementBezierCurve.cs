using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Resources;
using IxdaLio.Utility;
using IxdaLio.Serialization;
using IxdaLio.ToolboxCore;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;
namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents a Bezier curve that can be placed and edited in a diagram page. 
	/// </summary>
	[Description("Bezier curve")]
	public class ElementBezierCurve : PrimitiveElement, ITraversableHierarchicalObject, IHierarchicalObject, System.ICloneable
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ElementBezierCurve() : base()
		{
			contextMenuBreakPointLocation = Point2D.Empty;
			curve = BezierCurve.Empty;
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="bezierCurve">A given Bezier curve.</param>
		public ElementBezierCurve(BezierCurve bezierCurve) : base()
		{
			contextMenuBreakPointLocation = Point2D.Empty;
			curve = bezierCurve;
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The deserialization archive.</param>
		[Description("Constructor.")]
		protected ElementBezierCurve(StructuredDeserializationArchive archive) : base (archive)
		{
			// The geometry and its event hooks are set up later, in DeserializeData.
			contextMenuBreakPointLocation = Point2D.Empty;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="startPoint">The start point.</param>
		/// <param name="endPoint">The end point.</param>
		/// <param name="controlPoint1">The first control point.</param>
		/// <param name="controlPoint2">The second control point.</param>
		public ElementBezierCurve(Point2D startPoint, Point2D endPoint, Point2D controlPoint1, Point2D controlPoint2) : base()
		{
			contextMenuBreakPointLocation = Point2D.Empty;
			curve = new BezierCurve(startPoint, endPoint, controlPoint1, controlPoint2);
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Builds lazily the element's control points.
		/// </summary>
		protected override ControlPointCollection BuildControlPoints()
		{
			ControlPointCollection controlPointCollection = base.BuildControlPoints();
			// Indexes 1 and 2 select the first and second control points. They match the lookups
			// in BezierControlPoint1 and BezierControlPoint2.
			controlPointCollection.Add(new BezierCurveControlPoint(this.InternalCurve, 1));
			controlPointCollection.Add(new BezierCurveControlPoint(this.InternalCurve, 2));
			return controlPointCollection;
		}

		/// <summary>
		/// Determines whether this element can be converted from an open figure element to a closed figure element.
		/// </summary>
		/// <returns>True if the element can be converted from an open figure element to a closed figure element.</returns>
		/// <seealso cref="ICanConvertToClosedFigure"/>
		public override bool CanConvertToClosedFigure()
		{
			// Closing is allowed exactly when the element can be converted.
			if( ! this.CanBeConverted() )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether this element can be converted from a closed figure element to an open figure element.
		/// </summary>
		/// <returns>True if the element can be converted from a closed figure element to an open figure element.</returns>
		/// <remarks>
		/// Bezier curve elements cannot be open.
		/// </remarks>
		/// <seealso cref="ICanConvertToClosedFigure"/>
		public override bool CanConvertToOpenFigure()
		{
			// This element always represents an open figure.
			return false;
		}

	/// <summary>
	/// Completes a given context menu for the specified active objects, in the given context.
	/// </summary>
	/// <param name="activeObjects">The active objects for the context menu.</param>
	/// <param name="menu">The context menu being built.</param>
	/// <param name="context">The current context to display the menu.</param>
	/// <param name="interactiveLogicalLocation">The interactive logical location.</param>
	public override void CompleteContextMenu(System.Collections.IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu (activeObjects, context, interactiveLogicalLocation, menu);

			if(context == ContextMenuContext.ElementCollection)
			{
				MenuItem item = null;
				bool containsElements = menu.MenuItems.Count > 0;
				int itemsAdded = 0;

				if( this.ContextMenuObjects.Count == 1 )
				{
					// The control point items appear only if geometry control points are shown in
					// the current state, selected or normal.
					if( this.Selected ?
                                !((this.Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) == 0) :
                                !((this.Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints) == 0))
					{
						item = new MenuItem("Control point 1", new EventHandler(OnContextMenuControlPoint1ItemClicked));
						BezierCurveControlPoint cp = this.BezierControlPoint1;
						item.Checked = cp.Visible;
						// Items are inserted from index 0 upward, so this element's entries appear
						// at the top of the menu in the order added.
						menu.MenuItems.Add(itemsAdded, item);
						itemsAdded++;

						item = new MenuItem("Control point 2", new EventHandler(OnContextMenuControlPoint2ItemClicked));
						cp = this.BezierControlPoint2;
						item.Checked = cp.Visible;
						menu.MenuItems.Add(itemsAdded, item);
						itemsAdded++;

						menu.MenuItems.Add(itemsAdded, new MenuItem("-"));
						itemsAdded++;
					}

					if( this.CanBeConverted() )
					{
						// The right-click location is taken from world to container coordinates,
						// snapped to the nearest point on the curve within the hit-test pad, then
						// inverted into untransformed geometry space. It is stored for use when
						// 'Add point' is clicked later.
						contextMenuBreakPointLocation = CoordinateConverter.WorldToContainer(this, interactiveLogicalLocation);

						ConvertToClosestLocationOnGeometryOutline(ref contextMenuBreakPointLocation, this.GetDefaultHitTestPadSize());
						contextMenuBreakPointLocation = this.GetInvertedPoint(contextMenuBreakPointLocation);

						item = new MenuItem("Add point", new EventHandler(OnContextMenuAddBreakPointItemClicked));
						menu.MenuItems.Add(itemsAdded, item);
						itemsAdded++;

						menu.MenuItems.Add(itemsAdded, new MenuItem("-"));
						itemsAdded++;
					}
				}

				// A single object uses its own convertibility. For several objects, any object
				// that is not a Bezier curve disables conversion, and otherwise one convertible
				// curve is enough to enable it.
				bool canBeConverted = this.CanBeConverted();
				if( this.ContextMenuObjects.Count > 1 )
				{
					// If only one element out of multiple can be converted - allow conversion for that element.
					foreach(Object obj in this.ContextMenuObjects)
					{
						if( ! (obj is ElementBezierCurve) )
						{
							canBeConverted = false;
							break;
						}
						if( ! canBeConverted )
						{
							if( (obj as ElementBezierCurve).CanBeConverted() )
							{
								canBeConverted = true;
							}
						}
					}
				}
				if( canBeConverted )
				{
					item = new MenuItem("To line", new EventHandler(OnContextMenuToLineClicked));
					menu.MenuItems.Add(itemsAdded, item);
					itemsAdded++;

					item = new MenuItem("To curve", new EventHandler(OnContextMenuToCurveClicked));
					menu.MenuItems.Add(itemsAdded, item);
					itemsAdded++;

					item = new MenuItem("To cardinal curve", new EventHandler(OnContextMenuToCardinalCurveClicked));
					menu.MenuItems.Add(itemsAdded, item);
					itemsAdded++;
				}

				// A separator is added between these items and the entries already in the menu,
				// but only if the menu had entries and something was added here.
				if( containsElements && itemsAdded > 0 )
				{
					menu.MenuItems.Add(itemsAdded, new MenuItem("-"));
				}
			}
		}

		/// <summary>
		/// Converts an open figure element to a closed figure element.
		/// </summary>
		/// <returns>The converted element.</returns>
		/// <seealso cref="ICanConvertToClosedFigure"/>
		public override Element ConvertToClosedFigure()
		{
			ElementPolyspline element = new ElementPolyspline();
			// CopyInternalData overwrites the behavior, so the new element's own selected-state
			// display settings are saved here and restored after the copy.
			ShowElementAttributes showAttrInSelState = element.Behavior.ShowInSelectedState;
			Element.CopyInternalData(this, element);
			Polyspline geometry = new Polyspline();
			geometry.AddToTail(this.InternalCurve);
			// Closing turns the single curve section into a closed shape.
			geometry.CloseFigure();
			element.InternalPolyspline = geometry;
			element.Behavior.ShowInSelectedState = showAttrInSelState;
			return element;
		}

		/// <summary>
		/// Converts a closed figure element to an open figure element.
		/// </summary>
		/// <exception cref="System.NotSupportedException">Thrown always since it is not supported.</exception>
		/// <remarks>
		/// Bezier curve elements cannot be open.
		/// </remarks>
		/// <seealso cref="ICanConvertToClosedFigure"/>
		public override Element ConvertToOpenFigure()
		{
			// This element is always open, so the conversion always throws.
			throw new NotSupportedException("Conversion to open figure is not supported - element already represents open figure");
		}

		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		/// <param name="archive">The deserialization archive.</param>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData (StructuredDeserializationArchive archive)
		{
			base.DeserializeData (archive);
			// The version must match the one written in SerializeData.
			archive.ReadVersion(1, 0, 0, 0);

			// Anything that is not a BezierCurve reads as null. The hook then does nothing for a
			// null curve.
			curve = archive.ReadObject() as BezierCurve;

			// The deserialization constructor does not hook the events; they are hooked here once
			// the curve is loaded.
			this.HookInternalGeometryEvents();
		}

		/// <summary>
		/// Draws the element's shape, without any highlights.
		/// </summary>
		/// <param name="engine">The render engine to use.</param>
		protected internal override void DrawShape(IRenderEngine engine)
		{
			Rendering.DrawGeometryPrimitive(engine, this.InternalCurve);
		}

		/// <summary>
		/// Implements the actual dispose.
		/// </summary>
		protected override void ExecuteDispose()
		{
			// Handlers are removed while the curve is still referenced, so the old curve no longer
			// calls into this disposed element.
			this.UnhookInternalGeometryEvents ();

			curve = null;

			base.ExecuteDispose ();
		}

		/// <summary>
		/// Hook the internal geometry events.
		/// </summary>
		private void HookInternalGeometryEvents()
		{
			// Null is tolerated, so the hook runs harmlessly before a curve exists or after a
			// failed read.
			if( curve != null )
			{
				curve.PropertyChanging += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
				curve.PropertyChanged += new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);
			}
		}

		/// <summary>
		/// Initializes the element's coordinates.
		/// </summary>
		protected override void InitializeCoordinates()
		{
			Size2D initialSize = this.GetDefaultElementSizeToInitializeCoordinates();

			// The default curve lies flat on the x axis, with control points at a quarter and
			// three quarters of its width. For a width of 100 the points are start (0,0), end
			// (100,0), and control points (25,0) and (75,0).
			BezierCurve curve = new BezierCurve(
                Point2D.Empty, 
                new Point2D(initialSize.Width, MeasurementUnit.Empty), 
                new Point2D(initialSize.Width / 4d, MeasurementUnit.Empty),
                new Point2D(3d * initialSize.Width / 4d, MeasurementUnit.Empty));

			this.InternalCurve = curve;
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Add point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
		private void OnContextMenuAddBreakPointItemClicked(object sender, System.EventArgs e)
		{
			// The break point and both of its new control points start at the same stored
			// location, with a symmetric shared point.
			PrimitiveElementFunctionality.BreakCurve(this, this.contextMenuBreakPointLocation, this.contextMenuBreakPointLocation, this.contextMenuBreakPointLocation, BezierCurvesSharedPointType.Symmetric, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu Control point 1 item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu Control point 1 item.")]
		private void OnContextMenuControlPoint1ItemClicked(object sender, System.EventArgs e)
		{
			BezierCurveControlPoint cp = this.BezierControlPoint1;
			// Toggles the visibility. The menu checkmark reflects the state at the time the menu
			// was built.
			cp.SetVisibility(!cp.Visible);
			this.Invalidate();
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu Control point 2 item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu Control point 2 item.")]
		private void OnContextMenuControlPoint2ItemClicked(object sender, System.EventArgs e)
		{
			BezierCurveControlPoint cp = this.BezierControlPoint2;
			cp.SetVisibility(!cp.Visible);
			this.Invalidate();
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To cardinal curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To cardinal curve' item.")]
		private void OnContextMenuToCardinalCurveClicked(object sender, System.EventArgs e)
		{
			Guid diaHostGuid = Guid.Empty;
			bool optimizeSelectionEvents = false;
			IElementContainer container = this.Container;
			Page elem = this.Page;
			if( this.ContextMenuObjects.Count > 1 )
			{
				diaHostGuid = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(diaHostGuid, "Convert to cardinal curves", "Convert a set of Bezier curve elements to cardinal curve elements");

				// Bulk optimization applies above 30 objects, or above 10 when they are more than
				// half the container's elements (integer division). With 40 of 100 it applies (40
				// > 30); with 12 of 20 it applies (12 > 10 and 12 > 10); with 8 of 10 it does not
				// (8 is not > 10).
				optimizeSelectionEvents = this.ContextMenuObjects.Count > 30 || (this.ContextMenuObjects.Count > container.Elements.Count / 2  &&  this.ContextMenuObjects.Count > 10);
				if( optimizeSelectionEvents )
				{
					// Container updates and selection events are held while many elements are
					// replaced, and released once at the end.
					container.BeginUpdate(true, false, true);

					// In the process of determining the selection changes, 
					// the selection events are delayed - and then raised, if changed.
					elem.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			// Each object is cast to ElementBezierCurve, which throws InvalidCastException for any
			// other type. For multiple objects the menu only offers this item when all of them are
			// Bezier curves.
			foreach(ElementBezierCurve element in this.ContextMenuObjects)
			{
				if( element.CanBeConverted() )
				{
					IxdaLio.DrariRix.Actions.PrimitiveElementFunctionality.ConvertToCardinalCurve(element, true);
				}
			}

			if( this.ContextMenuObjects.Count > 1 )
			{
				if( optimizeSelectionEvents )
				{
					// Released in the reverse order of acquisition: first the selection events,
					// then the container update.
					elem.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				// Closes the atomic action opened above, so a multi-element conversion is one
				// undoable step. A single element is not wrapped.
				ActionUtility.RaiseEndAtomicActionEvent(diaHostGuid, false);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To curve' item.")]
		private void OnContextMenuToCurveClicked(object sender, System.EventArgs e)
		{
			Guid diaHostGuid = Guid.Empty;
			bool optimizeSelectionEvents = false;
			IElementContainer container = this.Container;
			Page elem = this.Page;
			if( this.ContextMenuObjects.Count > 1 )
			{
				diaHostGuid = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(diaHostGuid, "Convert to simle Bezier curves", "Convert a set of Bezier curve elements to simple Bezier curve elements");

				// Same thresholds as the cardinal conversion: above 30 objects, or above 10 and
				// more than half of the container's elements.
				optimizeSelectionEvents = (this.ContextMenuObjects.Count > 30  ||  (this.ContextMenuObjects.Count > container.Elements.Count / 2  &&  this.ContextMenuObjects.Count > 10) );
				if( optimizeSelectionEvents )
				{
					container.BeginUpdate(true, false, true);

					// In the process of determining the selection changes, 
					// the selection events are delayed - and then raised, if changed.
					elem.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach(ElementBezierCurve element in this.ContextMenuObjects)
			{
				if( element.CanBeConverted() )
				{
					IxdaLio.DrariRix.Actions.PrimitiveElementFunctionality.ConvertToCurve(element, true);
				}
			}

			if( this.ContextMenuObjects.Count > 1 )
			{
				if( optimizeSelectionEvents )
				{
					// Released in reverse order: selection events first, then the container
					// update.
					elem.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(diaHostGuid, false);
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To line' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To line' item.")]
		private void OnContextMenuToLineClicked(object sender, System.EventArgs e)
		{
			Guid diaHostGuid = Guid.Empty;
			bool optimizeSelectionEvents = false;
			IElementContainer container = this.Container;
			Page elem = this.Page;
			if( this.ContextMenuObjects.Count > 1 )
			{
				diaHostGuid = this.DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(diaHostGuid, "Convert to line elements", "Convert a set of Bezier curve elements to line elements");

				// Same thresholds as the other conversions, for example 40 of 100 optimizes and 8
				// of 10 does not.
				optimizeSelectionEvents = (this.ContextMenuObjects.Count > 30 || (this.ContextMenuObjects.Count > container.Elements.Count / 2  &&  this.ContextMenuObjects.Count > 10) );
				if( optimizeSelectionEvents )
				{
					container.BeginUpdate(true, false, true);

					// In the process of determining the selection changes, 
					// the selection events are delayed - and then raised, if changed.
					elem.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			foreach(ElementBezierCurve element in this.ContextMenuObjects)
			{
				if( element.CanBeConverted() )
				{
					IxdaLio.DrariRix.Actions.PrimitiveElementFunctionality.ConvertToLine(element, true);
				}
			}

			if( this.ContextMenuObjects.Count > 1 )
			{
				if( optimizeSelectionEvents )
				{
					// Released in reverse order: selection events first, then the container
					// update.
					elem.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(diaHostGuid, false);
			}
		}

		/// <summary>
		/// Called when an element point mouse event occurred.
		/// </summary>
		/// <param name="elementPoint">The control or plug point that received the mouse event.</param>
		/// <param name="eventType">The actual Element Point mouse event that occured.</param>
		/// <param name="e">The DiagramMouseEventArgs that contains the event data.</param>
		protected override void OnElementPointMouseEvent(ElementPoint elementPoint, MouseEventType eventType, DiagramMouseEventArgs e)
		{
			// If the current element point is a plug point, check whether the left mouse button or the right button is pressed - in either case ..
			if( elementPoint is PlugPoint  &&  eventType == MouseEventType.MouseDown  &&  
				(e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right ) )
			{
				// .. adjust the Visible property of the control points.
				if( ((PlugPoint) elementPoint).Type == PlugPointType.Start )
				{
					// Visibility is only turned on here, never off; the menu items toggle it both
					// ways.
					this.BezierControlPoint1.SetVisibility(true);
				}
				else
				{
					this.BezierControlPoint2.SetVisibility(true);
				}
				this.Invalidate();
			}

			// Finally, call the base.
			base.OnElementPointMouseEvent(elementPoint, eventType, e);
		}

		/// <summary>
		/// Called when the geometry object for the element has its property changed.
		/// </summary>
		/// <param name="sender">The geometry object.</param>
		/// <param name="e">The arguments indicating which property was changed.</param>
		protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Geometry edits made directly on the curve are reported as this element's size,
			// position and property changes.
			this.RaiseSizePositionChangedEvent();
			this.RaisePropertyChangedEvent("InternalCurve");
			this.RaisePropertyChangedEvent("InternalGeometry");
		}

		/// <summary>
		/// Called when the geometry object for the element has its property changing.
		/// </summary>
		/// <param name="sender">The geometry object.</param>
		/// <param name="e">The arguments indicating which property is to be changed.</param>
		protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			// The changing events are raised in the reverse order of the changed events.
			this.RaisePropertyChangingEvent("InternalGeometry");
			this.RaisePropertyChangingEvent("InternalCurve");
			this.RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		/// <param name="archive">The serialization archive.</param>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData (StructuredSerializationArchive archive)
		{
			base.SerializeData (archive);
			// The version written here must match the one read in DeserializeData.
			archive.WriteVersion(1, 0, 0, 0);
		
			archive.WriteObject(this.curve);
		}

		/// <summary>
		/// Unhook the internal geometry events.
		/// </summary>
		private void UnhookInternalGeometryEvents()
		{
			// Removing handlers that are not attached has no effect, so this is safe to call
			// before any hook.
			if( curve != null )
			{
				curve.PropertyChanging -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
				curve.PropertyChanged -= new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);
			}
		}

		/// <summary>
		/// Updates the BezierCurveControlPoint objects for the element.
		/// </summary>
		protected virtual void UpdateBezierCurveControlPoints()
		{
			// Control point events are unhooked during retargeting, and the finally block always
			// rehooks them.
			this.UnhookControlPointsEvents ();

			bool delayCollChanged = false;
			try
			{
				if( this.InternalCurve != null )
				{
					// Collection-changed events are delayed only when at least one Bezier control
					// point is found, and are released in the finally block.
					for(int i=this.ControlPoints.Count - 1; i >=0; i-- )
					{
						if( this.ControlPoints[i] is BezierCurveControlPoint )	
						{
							if( ! delayCollChanged )
							{
								this.ControlPoints.DelayCollectionChangedEvent(true, true);
								delayCollChanged = true;
							}

							BezierCurveControlPoint cp = (BezierCurveControlPoint) this.ControlPoints[i];
							cp.Geometry = this.InternalCurve;
						}
					}
				}
			}
			finally
			{
				if( delayCollChanged )
				{
					this.ControlPoints.DelayCollectionChangedEvent(false, true);
				}

				this.HookControlPointsEvents ();
			}
		}

		/// <summary>
		/// Gets the BezierCurveControlPoint that corresponds to the first Bezie curve section.
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		[Hookable(false)]
		protected BezierCurveControlPoint BezierControlPoint1
		{
			get
			{
				// Returns null when no control point with index 1 exists.
				for(int i=this.ControlPoints.Count - 1; i >=0; i-- )
				{
					if( this.ControlPoints[i] is BezierCurveControlPoint)	
					{
						BezierCurveControlPoint cp = (BezierCurveControlPoint) this.ControlPoints[i];
						if( cp.BezierCurveControlPointIndex == 1 )
						{
							return cp;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the BezierCurveControlPoint that corresponds to the second Bezie curve section.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		[Recordable(false)]
		protected BezierCurveControlPoint BezierControlPoint2
		{
			get
			{
				// Returns null when no control point with index 2 exists.
				for(int i=this.ControlPoints.Count - 1; i >=0; i-- )
				{
					if( this.ControlPoints[i] is BezierCurveControlPoint)	
					{
						BezierCurveControlPoint cp = (BezierCurveControlPoint) this.ControlPoints[i];
						if( cp.BezierCurveControlPointIndex == 2 )
						{
							return cp;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets or sets the first, control point of the Bezier curve.
		/// The curve does not pass necessarily through this point.
		/// </summary>
		[Hookable(false)]
		[Recordable(false)]
		[Description("First control point of the Bezier curve. The curve doesn't pass through the control point, but it acts as a magnet, pulling the curve in its direction and influencing the way the curve bends.")]
		[Category("Size and location"),
		BrowseInCartesianCoordinates(true)
		]
		public Point2D ControlPoint1
		{
			get
			{
				// Return a copy.
				return this.GetTransformedPoint(this.InternalCurve.ControlPoint1);
			}
			set
			{
				this.InternalCurve.ControlPoint1 = this.GetInvertedPoint(value);
			}
		}

		/// <summary>
		/// Gets or sets the second, control point of the Bezier curve.
		/// The curve does not pass necessarily through this point.
		/// </summary>
		[Hookable(false)]
		[Recordable(false)]
		[Description("Second control point of the Bezier curve. The curve doesn't pass through the control point, but it acts as a magnet, pulling the curve in its direction and influencing the way the curve bends.")]
		[Category("Size and location"),
		BrowseInCartesianCoordinates(true)
		]
		public Point2D ControlPoint2
		{
			get
			{
				// Return a copy.
				return this.GetTransformedPoint(this.InternalCurve.ControlPoint2);
			}
			set
			{
				this.InternalCurve.ControlPoint2 = this.GetInvertedPoint(value);
			}
		}

		/// <summary>
		/// Gets or sets the coordinates of the end point of the Bezier curve.
		/// </summary>
		[Browsable(true)]
		[Description("The coordinates of the end point of the Bezier curve.")]
		[Category("Size and location")]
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
		/// Gets the type name to be displayed.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string typeName = "BezierCurve";
				string baseTypeName = base.FriendlyTypeName;
				// If the base name differs from the class name, a user-defined name is mirrored.
				// Otherwise the fixed name is returned.
				if( baseTypeName != this.GetType().Name )
				{
					// Mirror the user defined name.
					typeName = baseTypeName;
				}
				return typeName;
			}
		}

		/// <summary>
		/// Gets or sets the BezierCurve that is used as the geometry for the element.
		/// </summary>
		[Hookable(true)]
		[Recordable(true)]
		[Description("Geometry Bezier curve.")]
		[Category("Size and location"),
		MergableProperty(false),
		RecordingCollapsible(true)
		]
		protected internal BezierCurve InternalCurve
		{
			get
			{
				// Return a reference.
				return curve;
			}
			set
			{
				// Assigning the same reference does nothing. Assigning null throws, unless the
				// curve is already null, in which case the equality test skips the assignment.
				if( this.curve != value )
				{
					if( value == null )
					{
						throw new ArgumentNullException("value");
					}

					// The changing events are raised before the swap, in the reverse order of the
					// changed events raised afterwards.
					this.RaisePropertyChangingEvent("InternalGeometry");
					this.RaisePropertyChangingEvent("InternalCurve");
					this.RaiseSizePositionChangingEvent();

					// Handlers are moved from the old curve to the new one, so the old curve no
					// longer raises events for this element.
					UnhookInternalGeometryEvents();

					curve = value;

					// Control points still reference the old curve and are retargeted before
					// listeners see the change.
					UpdateBezierCurveControlPoints();
					HookInternalGeometryEvents();

					this.RaiseSizePositionChangedEvent();

					// Saved scaling geometry belongs to the old curve and is discarded.
					this.SavedGeometryForScaling = null;

					this.RaisePropertyChangedEvent("InternalCurve");
					this.RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		/// <summary>
		/// Gets or sets the geometry object of the element.
		/// </summary>
		[Hookable(false)]
		[Recordable(false)]
		[Browsable(false)]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get
			{
				return this.InternalCurve;
			}
			set
			{
				// A geometry that is not a BezierCurve becomes null, so the setter throws
				// ArgumentNullException.
				this.InternalCurve = value as BezierCurve;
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
				// The curve is treated as one-dimensional, like a line.
				return ElementShapeType.OneDimensional;
			}
		}

		/// <summary>
		/// Gets or sets the size of the Bezier curve.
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
		/// Gets or sets the coordinates of the start point of the Bezier curve.
		/// </summary>
		[Browsable(true)]
		[Description("The coordinates of the start point of the Bezier curve.")]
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

		private Point2D contextMenuBreakPointLocation;
		private BezierCurve curve;
	}
}
