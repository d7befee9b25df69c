using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using IxdaLio.Serialization;

using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	///This element represents a cardinal curve.
	/// </summary>
	[Description(@"Cardinal curve")]
	public class ElementCardinalCurve : PolyPrimitiveElement
	{	
		#region Declarations and setup.
		
		// context menu
		private Point2D contextMenuBreakPointLocation;
		private CardinalCurveControlPoint contextMenuControlPoint;
		private int contextMenuSectionIndex;

		private CardinalCurve curve; // internal cardinal curve

		// Cached control points count before element selection refresh.
		private int pointsCountBeforeRefresh;
		#endregion	
        // constructors  
        public ElementCardinalCurve() : base()
        {
			// initialize internal members
			contextMenuSectionIndex = -1;
			contextMenuBreakPointLocation = Point2D.Empty;
			curve = new CardinalCurve();

			// make sure we are updated appropriately
			HookInternalGeometryEvents();
		}

		public ElementCardinalCurve(CardinalCurve cardinalCurve) : base()
		{
			// initialize internal members
			contextMenuSectionIndex = -1;
			contextMenuBreakPointLocation = Point2D.Empty;
			curve = cardinalCurve;

			// A curve passed in may already hold points, so control points are built for it before
			// its events are hooked.
			UpdateCardinalCurveControlPoints();

			// make sure we are updated appropriately
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// The archive constructor leaves curve unset; DeserializeData assigns it and hooks its
		/// events.
		/// </summary>
		[Description("Constructor.")]
		protected ElementCardinalCurve(StructuredDeserializationArchive archive) : base(archive) 
		{
			// initialize internal members
			contextMenuSectionIndex = -1;
			contextMenuBreakPointLocation = Point2D.Empty;
		}

		public ElementCardinalCurve(float tension) : base()
		{
			// initialize internal members
			contextMenuSectionIndex = -1;
			contextMenuBreakPointLocation = Point2D.Empty;
			curve = new CardinalCurve(tension);

			// make sure we are updated appropriately
			HookInternalGeometryEvents();
		}

        #region Overridden properties

        [Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				string typeName = "CardinalCurve";

				// If the base type name has been changed from the class name, such as in a derived
				// class, that name wins over "CardinalCurve".
				if (base.FriendlyTypeName != this.GetType().Name)
				{
					typeName = base.FriendlyTypeName;
				}

				return typeName;
			}
		}

		/// <summary>
		/// Gets or sets the internal cardinal curve geometry.
		/// </summary>
		[Description(@"Geometry cardinal curve.")]
		[Category("Size and location")]
		[MergableProperty(false)]
		[Recordable(true)]
		[RecordingCollapsible(true)]
		[Hookable(true)]
		protected internal CardinalCurve InternalCurve
		{
			get
			{
				return curve;
			}

			set
			{
				if (curve != value)
				{
					if(value == null)
						throw new ArgumentNullException("value");

					// Changing events fire before the curve is swapped and changed events fire
					// after, in reverse order, so listeners see a bracketed change.
					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("InternalCurve");
					RaiseSizePositionChangingEvent();
        
					// Handlers come off the old curve before the swap so the old instance can no
					// longer raise events into this element.
					UnhookInternalGeometryEvents();

					CardinalCurve oldCurve = curve;
					curve = value;

					// Set coordinate system to control points.
					UpdateCardinalCurveControlPoints();

					HookInternalGeometryEvents();

					//Add for element disposal.
					if(oldCurve != null)
						DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, oldCurve, false);
				
					// Any cached scaling geometry belongs to the old curve and would scale the
					// wrong shape.
					SavedGeometryForScaling = null;

					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("InternalCurve");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get
			{
				return this.InternalCurve;
			}

            set
            {
                // A primitive that is not a CardinalCurve becomes null here, so the setter above
                // throws ArgumentNullException.
                this.InternalCurve = value as CardinalCurve;
            }
		}

        [Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.OneDimensional;
			}
		}

		/// <summary>
		/// Gets or sets value that represent cardinal curve tension. 
		/// It must be equal to or larger than 0.
		/// </summary>
		[Description(@"Cardinal curve tension value, which"
			+ @" must be equal to or larger"
			+ @" than 0. A tension of 0 corresponds to infinite"
			+ @" physical tension, forcing the curve to take the"
			+ @" shortest route between points (e.g. a straight line)."
			+ @" A tension of 1 corresponds to no physical tension,"
			+ @" allowing the spline to take the path of least total bend."
			+ @" With tension values greater than 1,"
			+ @" the curve behaves like a compressed spring,"
			+ @" and is pushed to take a longer path.")]
		[Category("Size and location")]
		[Recordable(true)]
		[Hookable(false)]
		public float Tension
		{
			get {return this.InternalCurve.Tension;}
			set {this.InternalCurve.Tension = value;}
		}
		#endregion

		#region ElementBehavior interaction support

		protected override ElementBehavior BuildBehavior()
		{
			// show all adorners when selected
			ElementBehavior behavior = base.BuildBehavior();
			behavior.ShowInSelectedState = ShowElementAttributes.All;
			return behavior;
		}
		#endregion

		#region Operations

		public override bool CanConvertToClosedFigure()
		{
			if(!this.CanBeConverted())
				return false;
			
			// A closed figure needs at least three points; two points would close into a
			// degenerate shape.
			return this.InternalCurve.Count > 2;
		}

		public override bool CanConvertToOpenFigure()
		{
			return false;
		}

		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, 
			Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

			if (context == ContextMenuContext.Element)
			{
				// Remember if current menu has predefined items.
				bool predefinedItems = menu.MenuItems.Count > 0;
				int index = 0;
			
				if(ContextMenuObjects.Count == 1)
				{					
					// Convert mouse location relatively to this element.
					Point2D elementLocation = 
						CoordinateConverter.WorldToPage(this, interactiveLogicalLocation);

					// Hit test if we are on control point.
					CardinalCurveControlPoint ccControlPoint = this.HitTestElementPoint(
						typeof(CardinalCurveControlPoint), elementLocation, true) as CardinalCurveControlPoint;

					// Hit test point?
					if(ccControlPoint != null)
					{
						// Remember.
						this.contextMenuControlPoint = ccControlPoint;

						// Add to context menu.
						menu.MenuItems.Add(index, new MenuItem("Delete point",
							new EventHandler(this.OnContextMenuDeleteControlPointItemClicked)));
						index++;
					}
					else
					{
						// Hit testing section?
						Point2D containerLocation = CoordinateConverter.WorldToContainer(this, interactiveLogicalLocation);
						// The click is snapped onto the curve outline so the new point lies on the
						// curve, not just near it.
						this.ConvertToClosestLocationOnGeometryOutline(ref containerLocation, GetDefaultHitTestPadSize());
						Point2D invertedPoint = GetInvertedPoint(containerLocation);
						elementLocation = CoordinateConverter.ContainerToPage(this, this.GetTransformedPoint(invertedPoint));

						// Get section index and convert to closest location on geometry if possible.
						int sectionIndex = HitTestSection(elementLocation, 
							this.GetDefaultHitTestPadSize());

						// Found section?
						if(sectionIndex != -1)
						{
							// Remember.
							this.contextMenuSectionIndex = sectionIndex;
							this.contextMenuBreakPointLocation = invertedPoint;

							// Add to context menu.
							menu.MenuItems.Add(index, new MenuItem("Add point",
								new EventHandler(this.OnContextMenuAddBreakPointItemClicked)));
							index++;

							// You cannot delete section on curve with 2 points.
							if(this.CanBeConverted() && this.InternalCurve.Count >= 3)
							{
								// Add to context menu.
								menu.MenuItems.Add(index, new MenuItem("Delete section",
									new EventHandler(this.OnContextMenuDeleteSectionItemClicked)));
								index++;
						
								// Add break line before conversion menu items.
								menu.MenuItems.Add(index, new MenuItem("-"));
								index++;

								// Add to context menu.
								menu.MenuItems.Add(index, new MenuItem("Curve section to line",
									new EventHandler(this.OnContextMenuCurveSectionToLineItemClicked)));
								index++;

								// Add to context menu.
								menu.MenuItems.Add(index, new MenuItem("Curve section to arc",
									new EventHandler(this.OnContextMenuCurveSectionToArcItemClicked)));
								index++;

								// Add to context menu.
								menu.MenuItems.Add(index, new MenuItem("Curve section to Bezier curve",
									new EventHandler(this.OnContextMenuCurveSectionToBezierCurveItemClicked)));
								index++;
							}
						}
					}
				}

				// We can convert to connector if
				bool convertToConnector = 
					this.CanBeConverted() && this.StartPoint != this.EndPoint;

				if(ContextMenuObjects.Count > 1)
				{
					// With a multiple selection the item appears only if every object is a curve
					// and at least one of them can be converted.
					foreach(object obj in ContextMenuObjects)
					{
						// If we have at least one not CardinalCurve > 1 element - return.
						if(!(obj is ElementCardinalCurve))
						{
							convertToConnector = false;
							break;
						}

						// If we can convert to connector - cache it.
						if(!convertToConnector && 
							(obj as ElementCardinalCurve).CanBeConverted() &&
							(obj as ElementCardinalCurve).StartPoint != (obj as ElementCardinalCurve).EndPoint)
						{
							convertToConnector = true;
						}
					}
				}

				// Add additional menu items?
				if(convertToConnector)
				{
					// Add break line.
					menu.MenuItems.Add(index, new MenuItem("-"));
					index++;

					// Add to context menu.
					MenuItem menuItem = new MenuItem("To connector",
						new EventHandler(this.OnContextMenuToConnectorClicked));
					menu.MenuItems.Add(index, menuItem);
					index++;
				}

				// Add break line?
				if(predefinedItems && index > 0)
				{	// Add break line.
					menu.MenuItems.Add(index, new MenuItem("-"));
				}
			}
		}

		public override Element ConvertToClosedFigure()
		{
			// Get converted CardinalCurve> element.
			Element element = new ElementClosedCardinalCurve(
				this.InternalCurve.ToClosedCardinalCurve());

			// We need to preserve behavior.
			ShowElementAttributes showElementAttributes = element.Behavior.ShowInSelectedState;

			// Conver element data.
			Element.CopyInternalData(this, element);

			// Restore behavior.
			element.Behavior.ShowInSelectedState = showElementAttributes;

			return element;
		}

		public override Element ConvertToOpenFigure()
		{
			throw new NotSupportedException(
				"Conversion to open figure is not supported - element already represents open figure");
		}

		[Description(@"Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive)
		{
			base.DeserializeData(archive);

			// version *.*.*.*
			archive.ReadVersion(1, 0, 0, 0);

			// The field is assigned directly rather than through InternalCurve, so no change
			// events fire and no old curve is passed to the disposal list during loading.
			curve = archive.ReadObject() as CardinalCurve;

			// Set coordinate system to control points.
			UpdateCardinalCurveControlPoints();

			HookInternalGeometryEvents();
		}

		protected internal override void DrawShape(IRenderEngine engine)
		{
			// Draw geometry.
			Rendering.DrawGeometryPrimitive(engine, this.InternalCurve);
		}

		/// <summary>
		/// Handlers are removed before the curve is disposed so disposal cannot raise events into
		/// an element being torn down.
		/// </summary>
		protected override void ExecuteDispose()
		{
			UnhookInternalGeometryEvents();

			// Dispose internal object.
			if(curve != null)
			{
				curve.Dispose();
				curve = null;
			}

			contextMenuControlPoint = null;

			base.ExecuteDispose();
		}

		/// <summary>
		/// Tests a given point for a collision with the 
		/// geometry curve and returns a zero-based section index of the internal cardinal curve.
		/// </summary>
		/// <param name="point">Point that we are testing.</param>
		/// <returns>Section index or -1.</returns>
		public int HitTestSection(Point2D point)
		{
			return this.HitTestSection(point, MeasurementUnit.Empty);
		}
        
		/// <summary>
		/// Tests a given point for a collision with the 
		/// geometry curve and returns a zero-based section index of the internal cardinal curve.
		/// </summary>
		/// <param name="point">Point that we are testing.</param>
		/// <param name="padWidth">Pad width -> usually used to describe line.Width.</param>
		/// <returns>Section index or -1.</returns>
		public virtual int HitTestSection(Point2D point, IMeasurementUnit padWidth)
		{
			// See if there is enough segments in the element.
			if(!InternalCurve.IsEmpty)
			{
				//*** First check if we have a hit in the interior of the cardinal curve.
				if(!this.HitTest(point, padWidth))
					return -1;
				
				// Cover special case.
				if(InternalCurve.Count == 2)
					return 0;

				//*** Try to hit individual sections.
				// Create a new construction curve from the most transformed geometry.
				CardinalCurve constructionCurve = new CardinalCurve(InternalCurve.Tension);

				// Add the first line.
				constructionCurve.Add(this.InternalCurve[0]);
				constructionCurve.Add(this.InternalCurve[1]);
			
				try
				{
					// Loop through points and build interior construction segments.
					for (int i = 2; i < this.InternalCurve.Count; i++)
					{
						// Add curve point.
						constructionCurve.Add(this.InternalCurve[i]);

						// Get the transformed geometry primitive, cardinal curve.
						IGeometryPrimitive transformedPrimitive = 
							this.GetTransformedGeometryPrimitive(constructionCurve);

						// Is there a hit in the construction curve interior.
						int section = -1;
						if(this.HitTestGeometryPrimitive(transformedPrimitive, point, padWidth))
						{
							// Loop through added segments to find a hit test.
							for (int j = 0; j < i; j++)
							{
								Point2D point1 = constructionCurve[j];
								Point2D point2 = constructionCurve[j + 1];

								// Create the rectangle.
								Rectangle2D rectangle = new Rectangle2D(point1,
									new Size2D((point2.X - point1.X), (point2.Y - point1.Y)));

								// Normalize the rectangle orientation.
								rectangle = Rectangle2D.NormalizeRectangle(rectangle);

								// Get the transformed rectangle.
								IGeometryPrimitive transformedRectangle = 
									this.GetTransformedGeometryPrimitive(rectangle);

								// Is there a hit in this construction rectangle geometry?
								if(this.HitTestGeometryPrimitive(transformedRectangle, point, padWidth))
								{
									// Found section.
									section = j;
									break;
								}
							}
						}
				
						// Dispose the transformed primitive if it is a separate disposable copy.
						if(transformedPrimitive is IDisposable && transformedPrimitive != constructionCurve)
							((IDisposable)(transformedPrimitive as IDisposable)).Dispose();
				
						// Return?
						if(section != -1)
							return section;
					}
				}
				finally
				{
					// Dispose the construction curve.
					if(constructionCurve != null)
						constructionCurve.Dispose();
				}
			}

			// No hit.
			return -1;
		}
		#endregion

		#region Event handling

		// Hook internal geometry events.
		private void HookInternalGeometryEvents()
		{
			if(curve != null)
			{
				// Property events.
				curve.PropertyChanging += 
					new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
				curve.PropertyChanged += 
					new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);

				// Collection events.
				curve.CollectionChanging += 
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);
				curve.CollectionChanged += 
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);	
			}
		}

		/// <summary>
		/// Initializes the element with a default curve of three points.
		/// </summary>
		protected override void InitializeCoordinates()
		{
			// We shall be creating with some default values but first
			// get the default size for this element.
			Size2D defaultElementSize = this.GetDefaultElementSizeToInitializeCoordinates();

			// Default curve.
			CardinalCurve cardinalCurve = new CardinalCurve();

			// Add control points.
			cardinalCurve.Add(Point2D.Empty);
			cardinalCurve.Add(new Point2D(
				(defaultElementSize.Width / 2), MeasurementUnit.Empty));
			cardinalCurve.Add(
				new Point2D(defaultElementSize.Width, MeasurementUnit.Empty));

			// Set geometry.
			this.InternalCurve = cardinalCurve;
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Add point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Add point' item.")]
		private void OnContextMenuAddBreakPointItemClicked(object sender, System.EventArgs e)
		{
			// Convert element's section.
			PrimitiveElementFunctionality.BreakSection(this,
				contextMenuSectionIndex, contextMenuBreakPointLocation, true);
		}
	
		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Convert curve section to arc' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Curve section to arc' item.")]
		private void OnContextMenuCurveSectionToArcItemClicked(object sender, System.EventArgs e)
		{
			// Conver element's section.
			PrimitiveElementFunctionality.ConvertToCircularArc(this,
				contextMenuSectionIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Convert curve section to Bezier curve' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Curve section to Bezier curve' item.")]
		private void OnContextMenuCurveSectionToBezierCurveItemClicked(object sender, System.EventArgs e)
		{
			// Conver element's section.
			PrimitiveElementFunctionality.ConvertToBezierCurve(this,
				contextMenuSectionIndex, true);
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Convert curve section to line' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Curve section to line' item.")]
		private void OnContextMenuCurveSectionToLineItemClicked(object sender, System.EventArgs e)
		{
			// Conver element's section.
			PrimitiveElementFunctionality.ConvertToLine(this,
				contextMenuSectionIndex, true);
		}
	
		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Delete control point' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Delete point' item.")]
		private void OnContextMenuDeleteControlPointItemClicked(object sender, System.EventArgs e)
		{
			// Delete cardinal curve point.
			PrimitiveElementFunctionality.DeletePoint(this,
				contextMenuControlPoint.CardinalCurvePointIndex, true);			
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Delete section' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'Delete section' item.")]
		private void OnContextMenuDeleteSectionItemClicked(object sender, System.EventArgs e)
		{
			// Delete cardinal curve section.
			PrimitiveElementFunctionality.DeleteSection(this,
				contextMenuSectionIndex, true);
		}
	
		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To connector' item.
		/// </summary>
		[Description(@"Handles the MenuItem Click event for the context menu 'To connector' item.")]
		private void OnContextMenuToConnectorClicked(object sender, System.EventArgs e)
		{
			Guid hostId = Guid.Empty;
			bool delayCollectionChaged = false;
			IElementContainer container = this.Container;
			Page page = this.Page;

			// See if we have a number of items.
			if(ContextMenuObjects.Count > 1)
			{
				hostId = DiagramHostInstanceId;

				// Raise action initialize.
				ActionUtility.RaiseStartAtomicActionEvent(hostId,
					"Convert to cardinal curve connectors", 
					"Convert a set of cardinal curve elements to connectors");

				// Event batching is used only for large selections: more than 30 items, or more
				// than 10 items that are also over half the container's elements.
				delayCollectionChaged = ContextMenuObjects.Count > 30 
					|| ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10;
				if(delayCollectionChaged)
				{
					// Optimize.
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}

			// Convert the cardinal curve to cardinal curve connector one-by-one.
			foreach(ElementCardinalCurve cc in ContextMenuObjects)
			{
				if(cc.CanBeConverted() && cc.StartPoint != cc.EndPoint)
					ConnectorFunctionality.ConvertToCardinalCurveConnector(cc, true);
			}

			// See if we have a number of items.
			if(ContextMenuObjects.Count > 1)
			{
				if(delayCollectionChaged)
				{
					// Optimize.
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}

				// Raise action finalize.
				ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
			}
		}

		// Event fired when internal geometry collection changed. 
		protected virtual void OnInternalGeometryCollectionChanged(object sender, CollectionChangeEventArgs e)
		{	
			if(!Deserializing)
			{
				switch(e.Action)
				{
					case CollectionChangeAction.Add:
						// Add control point.
						if(this.InternalCurve.Count > 2)
							this.ControlPoints.Add(new CardinalCurveControlPoint(
								InternalCurve,
								InternalCurve.Count - 2));
						break;

					case CollectionChangeAction.Remove:
						// Search for last control point to delete first.
						for(int i = ControlPoints.Count - 1; i >= 0; i--)
						{
							if(ControlPoints[i] is CardinalCurveControlPoint)
							{
								CardinalCurveControlPoint cc = (CardinalCurveControlPoint)ControlPoints[i];
								if(cc.CardinalCurvePointIndex == InternalCurve.Count - 1)
								{
									ControlPoints.Remove(cc);
									break;
								}
							}
						}
						break;

					case CollectionChangeAction.Refresh:

						// Update.
						if(e.Element == null && pointsCountBeforeRefresh != InternalCurve.Count)
							UpdateCardinalCurveControlPoints();
	
						break;
	
					// Any other collection action throws, so a new action type has to be handled
					// here first.
					default:
						throw new NotSupportedException(
							string.Format(@"Support for CollectionChangeAction.{0} is not implemented",
							e.Action));
				}
			}

			// Size and property change notifications are raised even while deserializing, so
			// listeners see every geometry change.
			RaiseSizePositionChangedEvent();
			RaisePropertyChangedEvent("InternalCurve");
			RaisePropertyChangedEvent("InternalGeometry");
		}

		// Event fired when internal geometry collection changing. 
		protected virtual void OnInternalGeometryCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("InternalGeometry");
			RaisePropertyChangingEvent("InternalCurve");
			
			// Cache control points count.
			if(!Deserializing && e.Action == CollectionChangeAction.Refresh && e.Element == null)
				pointsCountBeforeRefresh = InternalCurve.Count;

			RaiseSizePositionChangingEvent();
		}

		// Event fired when internal geometry property changed. 
		protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{	
			RaiseSizePositionChangedEvent();
			RaisePropertyChangedEvent("InternalCurve");
			RaisePropertyChangedEvent("InternalGeometry");
		}

		// Event fired when internal geometry property changing. 
		protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
		{	
			RaisePropertyChangingEvent("InternalGeometry");
			RaisePropertyChangingEvent("InternalCurve");
			RaiseSizePositionChangingEvent();
		}
		#endregion

		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive)
		{	
			base.SerializeData(archive);
			
			// version *.*.*.*
			archive.WriteVersion(1, 0, 0, 0);

			archive.WriteObject(curve);
		}

		private void UnhookInternalGeometryEvents()
		{
			if(curve != null)
			{
				// Property events.
				curve.PropertyChanging -=
					new PropertyChangedEventHandler(OnInternalGeometryPropertyChanging);
				curve.PropertyChanged -=
					new PropertyChangedEventHandler(OnInternalGeometryPropertyChanged);

				// Collection events.
				curve.CollectionChanging -=
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanging);	
				curve.CollectionChanged -=
					new CollectionChangeEventHandler(OnInternalGeometryCollectionChanged);	
			}
		}
		
		/// <summary>
		/// Updates cardinal curve point to container coordinate system. 
		/// </summary>
		protected virtual void UpdateCardinalCurveControlPoints()
		{
			// Control-point events are unhooked for the rebuild and always rehooked in the finally
			// block, so an exception thrown mid-update cannot leave them detached.
			UnhookControlPointsEvents();

			// Track if we are change control point collection.
			bool changeCollection = false;
			try
			{
				// Cache pont count.
				int controlPointsCount = 0;
			
				// Update curve control points.
				for(int i = ControlPoints.Count - 1; i >= 0; i--)
				{
					// Search for cardinal curve point.
					if(ControlPoints[i] is CardinalCurveControlPoint)
					{
						CardinalCurveControlPoint cc = (CardinalCurveControlPoint)ControlPoints[i];
						
						// Check validity.
						if(this.InternalCurve == null ||
							cc.CardinalCurvePointIndex >= this.InternalCurve.Count - 1)
						{
							if(!changeCollection)
							{
								ControlPoints.DelayCollectionChangedEvent(true, true);
								changeCollection = true;
							}

							ControlPoints.RemoveAt(i);
						}
						else
						{
							// Update if not same.
							if(cc.Geometry != InternalCurve)
							{
								if(!changeCollection)
								{
									ControlPoints.DelayCollectionChangedEvent(true, true);
									changeCollection = true;
								}
								
								cc.Geometry = this.InternalCurve;
							}

							// Cache index.
							if(controlPointsCount < cc.CardinalCurvePointIndex)
								controlPointsCount = cc.CardinalCurvePointIndex;
						}
					}
				}

				// Create remaining control points.
				if(this.InternalCurve != null)
					for(int i = controlPointsCount + 1; i < this.InternalCurve.Count - 1; i++)
					{
						// Control-point collection events are delayed at most once per pass; the
						// flag tells the finally block whether a matching resume call is owed.
						if(!changeCollection)
						{
							ControlPoints.DelayCollectionChangedEvent(true, true);
							changeCollection = true;
						}
						
						ControlPoints.Add( 
							new CardinalCurveControlPoint(this.InternalCurve, i));
					}
			}
			finally
			{
				// Optimize.
				if(changeCollection)
					ControlPoints.DelayCollectionChangedEvent(false, true);

				// Control points events should be hooked to reset size for the element.
				HookControlPointsEvents();
			}
		}
	} // end class ElementCardinalCurve
} // end namespace IxdaLio.DrariRix
