namespace IxdaLio.DrariRix
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using IxdaLio.Serialization;
	using IxdaLio.DrariRix.Geometry2D;

	/// <summary>
	/// Provides an implementation of a routing engine.
	/// </summary>
	public abstract class RoutingEngineBase : IRoutingEngine, IReferenceSerialization
	{
		#region Construction
		/// <summary>
		/// Initializes an instance of the RoutingEngineBase class.
		/// </summary>
		protected RoutingEngineBase()
		{
			// Each new instance gets a fresh id. Deserialize replaces it with the stored one.
			this.objectId = Guid.NewGuid();
		}

		/// <summary>
		/// Initializes an instance of the RoutingEngineBase class.
		/// </summary>
		/// <param name="container">The container which control the routing engine.</param>
		protected RoutingEngineBase(IElementContainer container)
		{
			if(container == null)
				throw new ArgumentNullException("container");
			
			this.objectId = Guid.NewGuid();
		
			this.container = container;
		}

		/// <summary>
		/// Initializes an instance of the RoutingEngineBase class.
		/// </summary>
		/// <param name="archive">The StructuredDeserializationArchive object which stores the serialized information.</param>
		[Description("Constructor.")]
		protected RoutingEngineBase(StructuredDeserializationArchive archive)
		{
		}
		#endregion
		
		#region Construction
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;

		/// <summary>
		/// Gets and Sets the deserializing flag.
		/// </summary>
		[Description("The deserializing flag for the object.")]
		[Browsable(false)]
		public bool Deserializing
		{
			get
			{
				return this.deserializing;
			}
			set
			{
				this.deserializing = value;
			}
		}	
		#endregion Construction

		#region Serialization
		/// <summary>
		/// Serializes the object using the given context.
		/// </summary>
		/// <param name="archive">The serialization archive.</param>
		[Description("Serializes the object using the given context.")]
		public virtual void Serialize(StructuredSerializationArchive archive)
		{
			// Deserialize must read the same version and fields in the same order: objectId, then
			// container.
			archive.WriteVersion(1, 0, 0, 0);

			archive.Write(this.objectId);			
			archive.WriteObject(this.container);
		}

		/// <summary>
		/// Deserializes the object using the given context.
		/// </summary>
		/// <param name="archive">The deserialization archive.</param>
		[Description("Deserializes the object using the given context.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);

			this.objectId = archive.ReadGuid();
			// If the stored object is not an IElementContainer, container becomes null.
			this.container = archive.ReadObject() as IElementContainer;
		}
		#endregion

		#region Properties
		[Description("The unique object ID for the object.")]
		private Guid objectId = Guid.Empty;

		/// <summary>
		/// The container which controls the routing engine.
		/// </summary>
		private IElementContainer container = null;

		/// <summary>
		/// Gets the unique object ID.
		/// </summary>
		[Description("The unique object ID for the object.")]
		[Browsable(false)]
		public Guid ObjectId
		{
			get
			{
				return this.objectId;
			}
		}

		/// <summary>
		/// Gets the description of the routing engine.
		/// </summary>
		public abstract string Description
		{
			get;
		}

		/// <summary>
		/// Gets the name of the routing engine.
		/// </summary>
		public abstract string Name
		{
			get;
		}
		#endregion Properties

		#region Public Methods
		/// <summary>
		/// Reteurns the route between two points
		/// </summary>
		/// <param name="routingElement"></param>
		/// <returns></returns>
		public virtual Point2DCollection GetRoute(Element routingElement, MaxLimit maxRoutingPointsCount)
		{
			if(routingElement == null)
				throw new ArgumentNullException("routingElement");

			// While paused, the grid route is not computed. The element is recorded once (the
			// table is used as a set, so its value means nothing) and gets a route that ignores
			// constraints; Resume reroutes it later.
			if(IsPaused)
			{
				// if request was made during pause, note that this will bee needed later for proper update
				if(!routeRequestedDuringPause.Contains(routingElement))
					routeRequestedDuringPause.Add(routingElement, 0);

				return GetRouteWithoutConstraints(routingElement);
			}

			// The grid is created on first use and shared by all later requests.
			if(routingGrid == null)
				routingGrid = new RoutingGrid(this);
			
			// using routing grid
			return routingGrid.GetRoute(routingElement, maxRoutingPointsCount);
		}

		/// <summary>
		/// Returns the route from starting to ending point only considering the connectors for elements.
		/// </summary>
		/// <param name="routingElement">The routing element for which the route has to be determined</param>
		/// <returns>A collection of the Point2D objects</returns>
		/// <remarks> Uses AStar algorithm.</remarks>
		public virtual Point2DCollection GetRouteWithoutConstraints(Element routingElement)
		{
			if(routingElement == null)
				throw new ArgumentNullException("routingElement");

			if(routingGrid == null)
				routingGrid = new RoutingGrid(this);

			return routingGrid.GetRouteWithoutConstraints(routingElement);
		}

		/// <summary>
		/// Returns the distance value between two points.
		/// </summary>
		/// <param name="distance">The distance between two points.</param>
		/// <param name="routeStartPoint">The starting point of the route.</param>
		/// <param name="routeEndPoint">The ending point of the route.</param>
		/// <returns>The distance double</returns>
		/// <remarks>This method is used for calculating the distance value between two points, usign the distance parameter.</remarks>
		protected virtual double GetDistanceValue(SizeF distance, PointF routeStartPoint, PointF routeEndPoint)
		{
			LayoutDirection layoutDirection = this.Container.LayoutDirection;

			// A zero component along the layout axis gives half the other one. Example: distance
			// (0, 40) with TopToBottom gives 20. Otherwise it is the Manhattan sum: (30, 40) gives
			// 70.
			if(distance.Width == 0)
			{
				switch(layoutDirection)
				{
					case LayoutDirection.TopToBottom:
					case LayoutDirection.BottomToTop:
						return distance.Height / 2.0f;
				}
			}

			if(distance.Height == 0)
			{
				if(layoutDirection == LayoutDirection.RightToLeft || layoutDirection == LayoutDirection.LeftToRight)
					return distance.Width / 2.0f;
			}

			return distance.Width + distance.Height;
		}

		/// <summary>
		/// Returns the movement cost value based on given input parameters.
		/// </summary>
		/// <param name="movementCost">The MovementCost enumerator indicating the movement relative to the source object.</param>
		/// <param name="routeStartPoint">The starting point of the route.</param>
		/// <param name="routeEndPoint">The ending point of the route.</param>
		/// <returns>The weight double</returns>
		public abstract double GetMovementCostValue(MovementCost movementCost, PointF routeStartPoint, PointF routeEndPoint);
		#endregion Public Methods

		#region Interface IRoutingEngine
		void IRoutingEngine.ElementPropertyChanged(Element element, PropertyChangedEventArgs e)
		{
			OnElementPropertyChanged(element, e);
		}

		void IRoutingEngine.ElementSizePositionChanged(Element element)
		{
			OnElementSizePositionChanged(element);

			// enough to update only elements container engine
			if(Container is Element)
				if((Container as Element).Behavior.ConnectorRouting == ConnectorRouting.RouteAroundContainedElements)
				{
					IElementContainer elementContainer = (Container as Element).Container;
					if(elementContainer.RoutingEngine != null)
						elementContainer.RoutingEngine.ElementSizePositionChanged(Container as Element);
				}
		}

		void IRoutingEngine.ElementVisibilityChanged(Element element)
		{
			OnElementVisibilityChanged(element);
		}

		void IRoutingEngine.AddElement(IElementContainer container, Element element)
		{
			OnAddElement(container, element);
		}
		
		IRoutingEngine IRoutingEngine.Clone(IElementContainer container)
		{
			Type type = this.GetType();
			// GetConstructor finds only public constructors. A derived class must declare a public
			// constructor taking IElementContainer, or Clone returns null. The protected base
			// constructor does not count.
			System.Reflection.ConstructorInfo constructor = type.GetConstructor(new Type[] {typeof(IElementContainer)});
			
			System.Reflection.ConstructorInfo usedDelegate = constructor;
			
			if(usedDelegate == null)
				return null;

			object[] parameters = new Object[] {
												container
											   };

			// create clone
			IRoutingEngine result = usedDelegate.Invoke(parameters) as IRoutingEngine;

			// clone all mumebers - perform in derived classes
			this.CloneInternals(result);

			return result;
		}

		/// <summary>
		/// Copies the internal members to the given clone.
		/// </summary>
		/// <param name="shallowCopy">The newly created routing engine.</param>
		protected virtual void CloneInternals(IRoutingEngine shallowCopy)
		{
		}

		void IRoutingEngine.CompleteContextMenu(System.Collections.IList activeObjects, ContextMenuContext context, Geometry2D.Point2D interactiveLogicalLocation, System.Windows.Forms.ContextMenu menu)
		{
			OnCompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
		}

		void IRoutingEngine.ContainerSizeChanged()
		{
			OnContainerSizeChanged();
		}

		void IRoutingEngine.ContainerSpacingChanged()
		{
			OnContainerSpacingChanged();
		}

		void IRoutingEngine.RemoveElement(IElementContainer container, Element element)
		{
			OnRemoveElement(container, element);
		}

		void IRoutingEngine.UpdateElements(IElementContainer container)
		{
			OnUpdateElements(container);
		}
		#endregion Interface IRoutingEngine

		#region Properties
		/// <summary>
		/// Gets the container which controls the routing engine.
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		public IElementContainer Container
		{
			get
			{
				return container;
			}
		}

		[Hookable(false)]
		protected Page Page
		{
			get
			{
				if(Container is Page)
					return Container as Page;
				if(Container is Element)
					return (Container as Element).Page;
				// Null when the container is neither a page nor an element.
				return null;
			}
		}
		
		[Browsable(false)]
		[Recordable(true)]
		public bool IsPaused
		{ 
			get
			{
				return pauseCounter > 0;
			}
			// Setting true twice counts as two pauses and needs two false sets to resume.
			set
			{
				if(value)
					Pause();
				else
					Resume();
			}
		}

		protected bool NeedUpdateRoutingGrid
		{
			get
			{
				return routingGrid == null || routingGrid.NeedUpdate;
			}
		}
		#endregion

		#region Methods
		public virtual void Pause()
		{
			// Pauses nest. Events fire only on the 0 to 1 transition here and the 1 to 0
			// transition in Resume. Example: Pause, Pause, Resume leaves the count at 1, still
			// paused, with no events from the second pause or the resume.
			bool raiseChangingEvent = pauseCounter == 0;

			if(raiseChangingEvent)
				RaisePropertyChangingEvent("IsPaused");

			pauseCounter++;

			if(raiseChangingEvent)
				RaisePropertyChangedEvent("IsPaused");
		}
	
		public virtual void Resume()
		{
			// Every Resume must match an earlier Pause. Resuming while not paused throws.
			if(pauseCounter == 0)
				throw new Exception("Engine has to be paused before getting resumed");

			bool raiseChangingEvent = pauseCounter == 1;

			if(raiseChangingEvent)
				RaisePropertyChangingEvent("IsPaused");

			pauseCounter--;

			// we are resuming
			if(pauseCounter == 0)
			{
				// The keys are copied first so the table can be cleared before rerouting. Reroute
				// runs with pauseCounter already at zero, so it takes the normal grid path and
				// records nothing new.
				SimpleElementCollection routeRequestedElements = new SimpleElementCollection(routeRequestedDuringPause.Keys);

				if(routeRequestedElements.Count > 0)
				{
					routeRequestedDuringPause.Clear();

					foreach(Element e in routeRequestedElements)
					{
						// Only routing lines that are live and set to reroute automatically are
						// redone. Every other recorded element is dropped from the set without a
						// reroute.
						if(e is ElementRoutingLine && !(e as ElementRoutingLine).Disposed && !(e as ElementRoutingLine).Disposing)
							if((e as ElementRoutingLine).RerouteAutomatically)
								(e as ElementRoutingLine).Reroute(false);
					}
				}
			}

			if(raiseChangingEvent)
				RaisePropertyChangedEvent("IsPaused");
		}

		#endregion

		#region Event Handling
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;

		protected void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
			OnPropertyChanged(e);
		}

		protected void RaisePropertyChangingEvent(string propertyName)
		{
			PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
			OnPropertyChanging(e);
		}
		#endregion

		#region Event Routing
		protected virtual void OnAddElement(IElementContainer container, Element element)
		{
			// When the grid is missing or already marked for update, nothing is done here, because
			// the pending rebuild covers this change. The same applies to the other element
			// handlers.
			if(NeedUpdateRoutingGrid == false)
				if(element.Visible == true)
					if(NeedRouteAroundHorizontally(element) || NeedRouteAroundVertically(element) || (element is IElementContainer && element.Behavior.ConnectorRouting == ConnectorRouting.RouteAroundContainedElements))
					{
						UpdateRoutingGrid(false);
						RerouteIntersectingElements(element);
					}
		}

		/// <summary>
		/// Indicates wether the element need to be routed horizontally.
		/// </summary>
		/// <returns></returns>
		public virtual bool NeedRouteAroundHorizontally(Element element)
		{
			// DontCare makes an element an obstacle only when its container holds at most 50
			// elements. Above that it is routed through, unless the element itself forbids it.
			return element.Behavior.ConnectorRouting == ConnectorRouting.DontRouteAround || element.Behavior.ConnectorRouting == ConnectorRouting.RouteThroughOnlyVertically ||
				(element.Behavior.ConnectorRouting == ConnectorRouting.DontCare && element.Container != null && 
				element.Container.Elements != null && element.Container.Elements.Count <= 50) || !element.CanRouteThroughHorizontally();
		}


		/// <summary>
		/// Indicates wether the element need to be routed vertically.
		/// </summary>
		/// <returns></returns>
		public virtual bool NeedRouteAroundVertically(Element element)
		{
			return element.Behavior.ConnectorRouting == ConnectorRouting.DontRouteAround || element.Behavior.ConnectorRouting == ConnectorRouting.RouteThroughOnlyHorizontally||
				(element.Behavior.ConnectorRouting == ConnectorRouting.DontCare && element.Container != null && 
				element.Container.Elements != null && element.Container.Elements.Count <= 50) || !element.CanRouteThroughVertically();
		}

		protected virtual void OnCompleteContextMenu(System.Collections.IList activeObjects, ContextMenuContext context, Geometry2D.Point2D interactiveLogicalLocation, System.Windows.Forms.ContextMenu menu)
		{
		}

		protected virtual void OnContainerSizeChanged()
		{
		}

		protected virtual void OnContainerSpacingChanged()
		{
		}

		protected virtual void OnElementPropertyChanged(Element element, PropertyChangedEventArgs e)
		{
			// Only Behavior changes alter how an element blocks routes. Other property changes
			// leave the grid as it is.
			if(e.PropertyName == "Behavior")
			{
				if(NeedUpdateRoutingGrid == false)
					if(element.Visible)
							UpdateRoutingGrid(false);
			};
		}

		protected virtual void OnElementSizePositionChanged(Element element)
		{
			if(NeedUpdateRoutingGrid == false)
				if(element.Visible == true)
					if(NeedRouteAroundHorizontally(element) || NeedRouteAroundVertically(element) || (element is IElementContainer && element.Behavior.ConnectorRouting == ConnectorRouting.RouteAroundContainedElements))
					{
						UpdateRoutingGrid(false);
						RerouteIntersectingElements(element);
					}
		}

		protected virtual void OnElementVisibilityChanged(Element element)
		{
			// There is no Visible check here, since hiding an element and showing it both change
			// the grid.
			if(NeedUpdateRoutingGrid == false)
				if(NeedRouteAroundHorizontally(element) || NeedRouteAroundVertically(element) || (element is IElementContainer && element.Behavior.ConnectorRouting == ConnectorRouting.RouteAroundContainedElements))
				{
					UpdateRoutingGrid(false);
					RerouteIntersectingElements(element);
				}
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// do not fire events when deserializing.
			if(!Deserializing && this.PropertyChanged != null)
				this.PropertyChanged(this, e);
		}

		protected virtual void OnPropertyChanging(PropertyChangedEventArgs e)
		{
			// do not fire events when deserializing.
			if(!Deserializing && this.PropertyChanging != null)
				this.PropertyChanging(this, e);
		}

		protected virtual void OnRemoveElement(IElementContainer container, Element element)
		{
			if(NeedUpdateRoutingGrid == false)
				if(element.Visible == true)
					if(NeedRouteAroundHorizontally(element) || NeedRouteAroundVertically(element) || (element is IElementContainer && element.Behavior.ConnectorRouting == ConnectorRouting.RouteAroundContainedElements))
					{
						UpdateRoutingGrid(false);
						RerouteIntersectingElements(element);
					}
		}

		protected virtual void OnUpdateElements(IElementContainer container)
		{
			// Unlike the single-element handlers, this always passes the update to the grid,
			// whether or not it is marked for update.
			UpdateRoutingGrid(false);
		}
		#endregion Event Routing

		#region Routing To Elements
		private void RerouteIntersectingElements(Element element)
		{
		}
		#endregion Routing To Elements

		#region Non-Persistent Members
		private RoutingGrid routingGrid = null;

		private int pauseCounter = 0;
		/// <summary>
		/// Keys are the elements whose routes were requested during a pause. It is emptied only
		/// when the last Resume runs.
		/// </summary>
		private System.Collections.Hashtable routeRequestedDuringPause = new System.Collections.Hashtable();
		#endregion Non-Persistent Members

		#region Methods
		protected void UpdateRoutingGrid(bool updateImmediately)
		{
			// Before the first route request there is no grid, so this does nothing.
			if(routingGrid != null)
				routingGrid.Update(updateImmediately);
		}
		#endregion

	}
}
