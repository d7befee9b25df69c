/*
 * Handles change notification and event raising for diagram elements. Collection, style,
 * transform-queue and page-level handlers clear entries from the element's Cache and then call the
 * Raise methods. Each Raise method calls its virtual On hook, tells the container when there is no
 * ProxyOwner and FinalizedForContainer is set, and bubbles the event when CanRaiseEvents allows.
 * Render-area and size/position changes are bracketed by counters, so nested Changing/Changed
 * pairs fire their events only at the outermost level, and every Changing call needs a matching
 * Changed call. While deserializing, most cache work and element-point notifications are skipped.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DrawingPoint = System.Drawing.Point;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Design;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	#region Element members

	public abstract partial class Element : BaseObject, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable
	{

		#region Event handler methods

		protected virtual void OnPinPointPropertyChanging(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The PropertyChanging notification is raised even while deserializing; only the steps
			// after it are skipped.
			RaisePropertyChangingEvent("PinPoint");

			if (Deserializing)
				return;

			// Only these two pin point properties open a size/position bracket; changes to other
			// pin point properties only notify about element points.
			if (e.PropertyName == "Offset" || e.PropertyName == "PositionType")
			{
				RaiseSizePositionChangingEvent();
			}

			ElementPointsChanging(this, typeof(ElementPinPoint), e);
		}

		/// <summary>
		/// Empty hook that PluggedIntoConnectionPoint calls after its argument checks and before
		/// HandleChangeInElementPointsConnectivity, so an override runs first.
		/// </summary>
		protected virtual void OnPluggedIntoConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{

		}

		/// <summary>
		/// Empty hook that PluggingIntoConnectionPoint calls after its argument checks and before
		/// HandleChangeInElementPointsConnectivity.
		/// </summary>
		protected virtual void OnPluggingIntoConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{

		}

		protected virtual void OnPlugPointsCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			// Outside deserialization, a plug point change is forwarded as an element point change
			// and marks the plug points for serialization. PropertyChanged for "PlugPoints" is
			// raised in every case.
			if (!this.Deserializing)
			{
				ElementPointsChanged(this, typeof(PlugPoint), e);
				this.plugPointsNeedSerialization = true;
			}

			this.RaisePropertyChangedEvent("PlugPoints");
		}

		protected virtual void OnPlugPointsCollectionChanging(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			// Raised before the deserialization check, so listeners see PropertyChanging even
			// while loading. The resize handle and rotation point handlers below follow the same
			// order.
			this.RaisePropertyChangingEvent("PlugPoints");

			if (this.Deserializing)
				return;

			this.ElementPointsChanging(this, typeof(PlugPoint), e);
		}

		protected virtual void OnRemoveFromContainer(IElementContainer container)
		{
			// The container must not be null, because its Object is read first. Page data is
			// cleared only when the container is not deserializing, the element does not preserve
			// page data, and the current operation is neither Undo nor Redo (or there is no
			// Application).
			if (!container.Object.Deserializing)
			{
				if (!this.PreservePageDataOnContainerChange)
				{
					if (this.Application == null || (this.Application.CurrentInteractiveOperation != InteractiveOperation.Undo && this.Application.CurrentInteractiveOperation != InteractiveOperation.Redo))
						this.ClearPageData();
				}
			}
		}

		protected virtual void OnRemoveFromContainerComplete(IElementContainer container)
		{
			// Records where the element sat before leaving the container: the old container, its
			// world location, cloned transforms and the accumulated angle of its Element
			// ancestors.
			if (container.Object.Deserializing)
				return;

			Document ownerDoc = null;

			// The owner document is found only for a Page or an ElementContainer. For any other
			// container ownerDoc stays null and action recording is left as it is.
			if (container is Page)
			{
				ownerDoc = (container as Page).Document;
			}
			else if (container is ElementContainer)
			{
				ownerDoc = (container as ElementContainer).Document;
			}
			// Recording is turned off while the snapshot is taken and is turned back on in the
			// finally block only if it was on before.
			bool recordingActions = false;
			if (ownerDoc != null && ownerDoc.RecordingActions)
			{
				recordingActions = true;
				ownerDoc.RecordingActions = false;
			}

			try
			{
				this.prevContainer = container;
				this.prevContainerTransforms = null;
				this.prevContainerAngle = Angle.Degree0;

				// Starts from the local location and is replaced by the world coordinates whenever
				// a container exists.
				this.prevLocationInContainer = this.Location;
				if (container != null)
				{
					this.prevLocationInContainer = container.ContainerToWorld(this.Location);

					// Walks up while the container is an Element and stops at the first container
					// that is not one, such as a Page. Transforms are queued from the innermost
					// container outward. For example, inside a group rotated 30° that sits in a
					// group rotated 15°, prevContainerAngle ends at 45°.
					Element ce = container as Element;
					while (ce != null)
					{
						if (!ce.IsTransformQueueEmpty)
						{
							if (this.prevContainerTransforms == null)
								this.prevContainerTransforms = new TransformOperationQueue();

							foreach (ITransformOperation tr in ce.TransformQueue)
							{
								// The snapshot holds clones, not the containers' own operation
								// objects.
								this.prevContainerTransforms.Enqueue(tr.Clone() as ITransformOperation);
							}
						}
						
						this.prevContainerAngle += ce.Angle;
						ce = ce.Container as Element;
					}
				}
			}
			finally
			{
				if (recordingActions)
					ownerDoc.RecordingActions = true;				
			}
		}

		protected override void OnRemoveFromDiagram()
		{
			// Assigns the field directly, so none of the selected-state Raise methods run when the
			// element leaves the diagram.
			this.selected = false;
			base.OnRemoveFromDiagram ();
		}

		protected virtual void OnRenderAreaChanged(EventArgs e)
		{
			// Called by RaiseRenderAreaChangedEvent only when the outermost bracket closes.
			// Handlers are taken from the Events list under the "RenderAreaChanged" key. The other
			// On methods below that read Events follow the same pattern.
			if (!this.CanRaiseEvents())
				return;

			// invoke user-code delegate(s)
			EventHandler handlers = Events["RenderAreaChanged"] as EventHandler;
			if (handlers != null)
				handlers(this, e);
		}

		protected virtual void OnRenderAreaChanging(EventArgs e)
		{
			// Called by RaiseRenderAreaChangingEvent only when the first bracket opens.
			if (!this.CanRaiseEvents())
				return;

			// invoke user-code delegate(s)
			EventHandler handlers = Events["RenderAreaChanging"] as EventHandler;
			if (handlers != null)
				handlers(this, e);
		}

		protected virtual void OnResizeHandlesCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			// Same shape as the plug point handler, but no serialization flag is set.
			if (!this.Deserializing)
				ElementPointsChanged(this, typeof(ResizeHandle), e);

			this.RaisePropertyChangedEvent("ResizeHandles");
		}

		protected virtual void OnResizeHandlesCollectionChanging(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			this.RaisePropertyChangingEvent("ResizeHandles");

			if (this.Deserializing)
				return;

			ElementPointsChanging(this, typeof(ResizeHandle), e);
		}

		protected virtual void OnRotationPointsCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			if (!this.Deserializing)
				ElementPointsChanged(this, typeof(RotationPoint), e);

			this.RaisePropertyChangedEvent("RotationPoints");
		}

		protected virtual void OnRotationPointsCollectionChanging(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			this.RaisePropertyChangingEvent("RotationPoints");

			if (this.Deserializing)
				return;

			ElementPointsChanging(this, typeof(RotationPoint), e);
		}

		/// <summary>
		/// Invoked by RaiseSelectedStateChangedEvent before the container and bubbling
		/// notifications.
		/// </summary>
		protected virtual void OnSelectedStateChanged(EventArgs e)
		{
			if (!this.CanRaiseEvents())
				return;

			// invoke user-code delegate(s)
			EventHandler handlers = Events["SelectedStateChanged"] as EventHandler;
			if (handlers != null)
				handlers(this, e);
		}

		protected virtual void OnSelectedStateChanging(EventArgs e)
		{
			if (!this.CanRaiseEvents())
				return;

			// invoke user-code delegate(s)
			EventHandler handlers = Events["SelectedStateChanging"] as EventHandler;
			if (handlers != null)
				handlers(this, e);
		}

		/// <summary>
		/// Invoked by RaiseSizePositionChangedEvent after the cached geometry has been cleared or
		/// offset.
		/// </summary>
		protected virtual void OnSizePositionChanged(System.EventArgs e)
		{
			if (!this.CanRaiseEvents())
				return;

			// invoke user-code delegate(s)
			EventHandler handlers = Events["SizePositionChanged"] as EventHandler;
			if (handlers != null)
				handlers(this, e);
		}

		protected virtual void OnSizePositionChanging(System.EventArgs e)
		{
			if (!this.CanRaiseEvents())
				return;

			// invoke user-code delegate(s)
			EventHandler handlers = Events["SizePositionChanging"] as EventHandler;
			if (handlers != null)
				handlers(this, e);
		}

		/// <summary>
		/// Invoked from RaiseStartLayoutEvent after IsBeingLayedOut has been set to true.
		/// </summary>
		protected virtual void OnStartLayout(LayoutEventArgs e)
		{
			if (!this.CanRaiseEvents())
				return;

			// invoke user-code delegate(s)
			LayoutEventHandler handlers = Events["StartLayout"] as LayoutEventHandler;
			if (handlers != null)
				handlers(this, e);
		}

		protected virtual void OnStyleChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// needEvent makes sure at most one render-area bracket is opened, however many
			// branches below ask for it. The same flag closes the bracket at the end.
			bool needEvent = false;
			if (!this.Deserializing)
			{
				BaseStyleProperty prop = e.Source;
				if (prop is IBasicTypeStyleProperty)
				{
					// A shadow colour change invalidates only the cached NeedRenderShadow
					// decision.
					if (prop.Name == "ShadowColor")
					{
						this.Cache.Remove("NeedRenderShadow", false);
					}

					if (prop.Parent is OutlineProperties)
					{
						// Outline properties other than colours, dash style and compound style
						// change the drawn extent, so the render area bracket opens and the
						// hit-test area is dropped.
						if (!(prop is StyleColor) && !(prop is StyleOutlineColor) && !(prop is StyleLineDashStyle) && !(prop is StyleLineCompoundStyle))
						{
							if (!needEvent)
							{
								RaiseRenderAreaChangingEvent();
								needEvent = true;
							}
							this.Cache.Remove("HitTestArea", true);
						}

						if (prop.Name == "Weight")
							this.Cache.Remove("OutlineWeight", false);
					}
					else if (prop.Parent is TextProperties)
					{
						// Text properties matter only when the element has text and the property
						// is not a colour. Bounds change when the element is a stencil, when
						// Margins itself changed, or when the margins are not empty.
						if (this.Text.Length > 0 && !(prop is StyleColor) && !(prop is StyleTextColor))
						{
							if (this.ShapeType == ElementShapeType.Stencil || prop.Name == "Margins" || !this.style.TextProperties.Margins.IsEmpty)
							{
								if (!needEvent)
								{
									RaiseRenderAreaChangingEvent();
									needEvent = true;
								}
								this.Cache.Remove("Bounds", false);
							}

							this.Cache.Remove("ElementGeometry_WithText", true);
							this.Cache.Remove("HitTestArea", true);
						}
					}

					// RenderArea is cleared only when the event was opened, that is, only for
					// outline or text changes that alter the drawn extent.
					if (needEvent)
						this.Cache.Remove("RenderArea", true);
				}
			}

			if (this.usingTemporaryStyle)
			{
				// A temporary style becomes owned by the element once it has local values and no
				// shared style.
				if (this.Style.SharedStyle == null && this.Style.HasLocalValue)
				{
					this.usingTemporaryStyle = false;
					this.ownsStyle = true;
				}
			}

			// Closes the bracket opened above, so the changing and changed counts stay balanced.
			if (needEvent)
				RaiseRenderAreaChangedEvent();

			// When the changed property is within this element's Style, PropertyChanged is raised
			// for "Style". Otherwise the element is only repainted. OnStyleChanging uses the same
			// test.
			if (BaseStyleProperty.IsDescendantStyleProperty(this.Style, e.Source))
				RaisePropertyChangedEvent("Style");
			else
				Invalidate();
		}

		protected virtual void OnStyleChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			if (BaseStyleProperty.IsDescendantStyleProperty(this.Style, e.Source))
				RaisePropertyChangingEvent("Style");
			else
				Invalidate();
		}

		protected virtual void OnTransformQueueCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			if (!Deserializing)
			{
				//clear transform matrix
				this.Cache.Remove("TransformMatrix", true);

				// While modifyingTransformQueue is set, the angle field is left alone.
				if (!this.modifyingTransformQueue)
				{
					if (CanRotate())
					{
						// Keeps the angle field equal to the sum of the rotations in the queue.
						// For example, with angle 10°, adding a 20° rotate gives 30° and removing
						// it gives 10° again. A Refresh with queue [rotate 20°, translate, rotate
						// 5°] gives 25°, kept in the unit type of the old angle.
						if (e.Element is TransformRotate || (e.Action == CollectionChangeAction.Refresh && e.Element == null))
						{
							switch (e.Action)
							{
								case CollectionChangeAction.Add:
									this.angle += (e.Element as TransformRotate).Angle;
									break;

								case CollectionChangeAction.Remove:
									this.angle -= (e.Element as TransformRotate).Angle;
									break;

								case CollectionChangeAction.Refresh:
									Angle angleTotal = Angle.Empty;
									foreach (ITransformOperation op in this.TransformQueue)
									{
										if (op is TransformRotate)
											angleTotal += (op as TransformRotate).Angle;
									}

									angleTotal.UnitType = this.angle.UnitType;
									this.angle = angleTotal;
									break;
							}

							RaisePropertyChangedEvent("Angle");
						}
					}
				}
			}

			// Always closes the size/position bracket that OnTransformQueueCollectionChanging
			// opened, even while deserializing.
			RaiseSizePositionChangedEvent();

			// PropertyChanged for "TransformQueue" is skipped only for a Refresh that names an
			// element, matching the condition in the changing handler.
			if (e.Action != CollectionChangeAction.Refresh || e.Element == null)
				RaisePropertyChangedEvent("TransformQueue");
		}

		protected virtual void OnTransformQueueCollectionChanging(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			if (e.Action != CollectionChangeAction.Refresh || e.Element == null)
				RaisePropertyChangingEvent("TransformQueue");

			// Opens the size/position bracket unconditionally. The matching close is in
			// OnTransformQueueCollectionChanged.
			RaiseSizePositionChangingEvent();

			if (!Deserializing)
			{
				// Must run after RaiseSizePositionChangingEvent, which records the current
				// location and size. Overwriting them with MaxValue makes
				// RaiseSizePositionChangedEvent see both as changed, so a transform change always
				// clears the cached geometry instead of offsetting it.
				if (this.KeepCachedGeometryOnMove)
				{
					this.lastUsedLocation = new Point2D(MeasurementUnit.MaxValue, MeasurementUnit.MaxValue);
					this.lastUsedSize = new Size2D(MeasurementUnit.MaxValue, MeasurementUnit.MaxValue);
				}

				if (!this.modifyingTransformQueue)
				{
					// Raises PropertyChanging for "Angle" under the same conditions under which
					// the changed handler updates the angle.
					if (CanRotate() && (e.Element is TransformRotate || (e.Action == CollectionChangeAction.Refresh && e.Element == null)))
						RaisePropertyChangingEvent("Angle");
				}
			}
		}

		protected virtual void OnUnpluggedFromConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{

		}

		protected virtual void OnUnpluggingFromConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{

		}

		#endregion		
		
		internal void PageCoordinateSystemChanged()
		{
			OnPageCoordinateSystemChanged();
		}		
		
		/// <summary>
		/// Page must not be null. Outside page deserialization, OnPageScaleChanged is bracketed by
		/// render-area changing and changed calls, and the scale-dependent cache entries are
		/// dropped before the hook runs.
		/// </summary>
		internal void PageScaleChanged()
		{
			if (!this.Page.Deserializing)
			{
				RaiseRenderAreaChangingEvent();
				this.Cache.Remove("TransformMatrix", true);
				this.Cache.Remove("HitTestArea", true);
				this.Cache.Remove("ElementPointsBounds", true);
				this.Cache.Remove("RenderArea", true);
			}

			OnPageScaleChanged();

			if (!this.Page.Deserializing)
				RaiseRenderAreaChangedEvent();
		}
		
		internal void PageShadowOffsetChanged()
		{
			OnPageShadowOffsetChanged();
		}
				
		/// <summary>
		/// Only cache entries for element point states that are actually visible are dropped, and
		/// the render-area event is raised only when the element's current state has visible
		/// points.
		/// </summary>
		internal void PageZoomLevelChanged()
		{
			bool needEvent = false;
			if (!this.Page.Deserializing)
			{
				// Only stencil hit-test areas depend on the zoom level here.
				if (this.ShapeType == ElementShapeType.Stencil)
					this.Cache.Remove("HitTestArea", true);

				bool haveSelected = HasVisibleElementPoints(typeof(ElementPoint), true);
				bool haveNormal = HasVisibleElementPoints(typeof(ElementPoint), false);

				if (haveSelected || haveNormal)
				{
					// && binds tighter than ||. For example, with Selected true, haveSelected true
					// and haveNormal false, needEvent is true. With Selected false and only
					// haveSelected true, needEvent is false, but the "Selected" cache keys are
					// still dropped.
					needEvent = Selected && haveSelected == true || Selected == false && haveNormal;
					if (needEvent)
						RaiseRenderAreaChangingEvent();

					// Keys are gathered first and removed in a second pass, so the cache is not
					// changed while it is being enumerated.
					StringCollection keys = new StringCollection();
					string keyName;
					foreach (DictionaryEntry en in Cache)
					{
						keyName = (string)en.Key;
						if (keyName.StartsWith("RenderArea"))
						{
							if (haveSelected && keyName.EndsWith("Selected") || haveNormal && keyName.EndsWith("Normal"))
								keys.Add(keyName);
						}
						else if (keyName.StartsWith("ElementPointsBounds"))
						{
							if (haveSelected && keyName.EndsWith("Selected") || haveNormal && keyName.EndsWith("Normal"))
								keys.Add(keyName);
						}
					}
					foreach (string key in keys)
						this.Cache.Remove(key, false);
				}
			}

			OnPageZoomLevelChanged();

			if (!this.Page.Deserializing && needEvent)
				RaiseRenderAreaChangedEvent();
		}
		
		internal void PluggedIntoConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{
			// The plug point must belong to this element and the connection point to another
			// element; otherwise the call throws before any hook runs.
			if (plugPoint == null)
				throw new ArgumentNullException("plugPoint");

			if (plugPoint.Owner != this)
				throw new ArgumentException("Specified plug point must be owned by this element", "plugPoint");

			if (connectionPoint == null)
				throw new ArgumentNullException("connectionPoint");

			if (connectionPoint.Owner == this)
				throw new ArgumentException("Specified connection point cannot be owned by this element", "connectionPoint");

			this.OnPluggedIntoConnectionPoint(plugPoint, connectionPoint);
			// Differs from PluggingIntoConnectionPoint only in the last argument passed here,
			// false instead of true.
			HandleChangeInElementPointsConnectivity(plugPoint, connectionPoint, true, false);
		}
		
		internal void PluggingIntoConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{
			if (plugPoint == null)
				throw new ArgumentNullException("plugPoint");

			if (plugPoint.Owner != this)
				throw new ArgumentException("Specified plug point must be owned by this element", "plugPoint");

			if (connectionPoint == null)
				throw new ArgumentNullException("connectionPoint");

			if (connectionPoint.Owner == this)
				throw new ArgumentException("Specified connection point cannot be owned by this element", "connectionPoint");

			this.OnPluggingIntoConnectionPoint(plugPoint, connectionPoint);
			HandleChangeInElementPointsConnectivity(plugPoint, connectionPoint, true, true);
		}

		protected virtual void PrepareToDraw(IRenderEngine engine)
		{			
			//set style possibly updating references to shared style providers
			//set filter possibly deriving the filter the first time the page selection filter is set and updating references to the style provider

			IRenderGraphics IGraphics = engine.Graphics;
			float opacity;
			IElementContainer container;
			
			// Graphics state is set under SyncObject, so the style, opacity and transform
			// assignments are made together.
			lock (SyncObject)
			{
				// When only selection attributes are drawn, style, filter and opacity are left as
				// they are and only the transform is set.
				if (!engine.RenderSelectionAttributes)
				{
					IGraphics.SetStyle(this.Style);
					IGraphics.Filter = Filter;					
					opacity = Opacity;
				
					container = Container;
					// Opacity is multiplied through the Element ancestors, stopping at the first
					// container that is not an Element. For example, 0.8 inside a group with
					// opacity 0.5 gives 0.4.
					while (container != null)
					{
						if (!(container is Element))
							break;

						opacity *= (container as Element).Opacity;
						container = (container as Element).Container;
					}
					
					IGraphics.Opacity = opacity;
				}
				
				//the transform can be changed by the actions on the Graphics too,
				//and the graphics transform can be changed by the actions with the Opacity,
				//so the transform needs to be set after these two settings to put things back
				//where they should be
				Matrix matrix = GetTransformMatrix(IGraphics.UnitType);

				using (matrix)
				{
					IGraphics.Transform = matrix;
				}
			}
		}

		#region Connectivity event handling

		/// <summary>
		/// Identifies a connector element and notifies the connector element's connected targets of the event using this method.
		/// </summary>
		/// <param name="element">The element that the source of the event is connected to.</param>
		/// <param name="connectionFlow">The flow of the connection for which the source was notified.</param>
		private void PropagateConnectivityEventHandling(Element element, ConnectionFlow connectionFlow, PlugPoint changedPlugPoint, ConnectionPoint changedConnectionPoint, bool connecting, bool beforeFact)
		{			
			// Only connectors forward connectivity events; calling this on any other element
			// throws.
			if (!this.IsConnector)
				throw new Exception("This method can be called only on an element that acts as a connector");

			// The flag stops the walk from looping when connectors form a cycle. It is set before
			// the walk and cleared after it.
			if (this.propagatingConnectivityEvent)
				return;

			this.propagatingConnectivityEvent = true;

			Element targetElement;
			// Outgoing flow follows End plug points to the next element, and incoming flow
			// follows Start plug points. Plain elements at the end of the chain receive the
			// event, while connectors forward it further.
			PlugPointType plugPointType = (connectionFlow == ConnectionFlow.Outgoing) ? PlugPointType.End : PlugPointType.Start;
			foreach (PlugPoint plugPoint in this.PlugPoints)
			{
				// Plug points that are unconnected, or whose connection point has no owner, are
				// skipped.
				if (plugPoint.Type == plugPointType && plugPoint.ConnectedTo != null && plugPoint.ConnectedTo.Owner != null)
				{
					targetElement = plugPoint.ConnectedTo.Owner;
					if (targetElement.IsConnector)
					{
						targetElement.PropagateConnectivityEventHandling(element, connectionFlow, changedPlugPoint, changedConnectionPoint, connecting, beforeFact);
					}
					else
					{
						// The two flags choose among the four events. For example, connecting true
						// with beforeFact true raises Connecting, and connecting false with
						// beforeFact false raises Disconnected.
						if (connecting)
						{
							if (beforeFact)
								targetElement.RaiseConnectingEvent(element, changedConnectionPoint, changedPlugPoint, plugPoint);
							else
								targetElement.RaiseConnectedEvent(element, changedConnectionPoint, changedPlugPoint, plugPoint);
						}
						else
						{
							if (beforeFact)
								targetElement.RaiseDisconnectingEvent(element, changedConnectionPoint, changedPlugPoint, plugPoint);
							else
								targetElement.RaiseDisconnectedEvent(element, changedConnectionPoint, changedPlugPoint, plugPoint);
						}
					}
				}
			}

			// The roles are reversed for connectors plugged into this one's connection points. On
			// those, a Start plug means the connector continues the outgoing flow.
			plugPointType = (connectionFlow == ConnectionFlow.Outgoing) ? PlugPointType.Start : PlugPointType.End;
			foreach (ConnectionPoint cp in this.ConnectionPoints)
			{
				if (cp.ConnectionsCount != 0)
				{
					foreach (PlugPoint plugPoint in cp.Connections)
					{
						if (plugPoint.Type == plugPointType)
						{
							// On this side only connectors are followed. Non-connector owners
							// plugged into this element's connection points receive nothing from
							// here.
							if (plugPoint.Owner != null && plugPoint.Owner.IsConnector)
								plugPoint.Owner.PropagateConnectivityEventHandling(element, connectionFlow, changedPlugPoint, changedConnectionPoint, connecting, beforeFact);
						}
					}
				}
			}

			this.propagatingConnectivityEvent = false;
		}
		
		#endregion

		#region Event-raising methods

		protected internal void RaiseBroadcastedEvent(Element source, ElementPoint receivingPoint, string eventName, EventArgs e)
		{
			BroadcastedEventArgs args = new BroadcastedEventArgs(source, receivingPoint, eventName, e);
			// OnBroadcasted always runs; rebroadcasting happens only when CanRaiseEvents allows.
			OnBroadcasted(args);
			if (CanRaiseEvents())
				RebroadcastEvent(source, eventName, e);
		}

		public void RaiseClickEvent(DiagramMouseEventArgs e)
		{
			// Input events call the virtual On method first and bubble only when CanRaiseEvents
			// allows. The key and mouse methods below follow the same pattern.
			OnClick(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "Click", e);
		}

		protected internal void RaiseConnectedEvent(Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			ConnectivityEventArgs e = new ConnectivityEventArgs(connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
			OnConnected(e);

			// affectedPlugPoint must not be null. A routing line set to reroute automatically is
			// rerouted as soon as it reports being connected.
			if (affectedPlugPoint.Owner is ElementRoutingLine)
			{
				ElementRoutingLine line = affectedPlugPoint.Owner as ElementRoutingLine;
				if (line.RerouteAutomatically)
					line.Reroute(false);
			}

			if (ProxyOwner == null && Container != null && FinalizedForContainer)
				Container.ElementsConnected(this, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);

			if (CanRaiseEvents())
				BubbleEvent(this, "Connected", e);
		}

		protected internal void RaiseConnectingEvent(Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			ConnectivityEventArgs e = new ConnectivityEventArgs(connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
			OnConnecting(e);
			// Unlike RaiseConnectedEvent, this method does no rerouting before the container
			// notification.
			if (ProxyOwner == null && Container != null && FinalizedForContainer)
				Container.ElementsConnecting(this, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);

			if (CanRaiseEvents())
				BubbleEvent(this, "Connecting", e);
		}

		[Description("Raises the ContextMenuFilter event for all element context menus.")]
		static private void RaiseContextMenuFilter(Element menuOwner, IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			// Does nothing when no filter handler is attached; otherwise menuOwner must not be
			// null.
			if (contextMenuFilter != null)
				contextMenuFilter(menuOwner, new ContextMenuFilterArgs(menuOwner.DiagramHostInstanceId, activeObjects, context, interactiveLogicalLocation, menu));
		}

		protected internal void RaiseDisconnectedEvent(Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			ConnectivityEventArgs e = new ConnectivityEventArgs(connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
			OnDisconnected(e);

			if (ProxyOwner == null && Container != null && FinalizedForContainer)
				Container.ElementsDisconnected(this, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);

			if (CanRaiseEvents())
				BubbleEvent(this, "Disconnected", e);
		}

		protected internal void RaiseDisconnectingEvent(Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			ConnectivityEventArgs e = new ConnectivityEventArgs(connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
			OnDisconnecting(e);

			if (ProxyOwner == null && Container != null && FinalizedForContainer)
				Container.ElementsDisconnecting(this, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);

			if (CanRaiseEvents())
				BubbleEvent(this, "Disconnecting", e);
		}

		public void RaiseDoubleClickEvent(DiagramMouseEventArgs e)
		{
			OnDoubleClick(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "DoubleClick", e);
		}

		public void RaiseDragDropEvent(DiagramDragEventArgs e)
		{
			// Drag events are neither bubbled nor passed to the container; only the On method
			// runs.
			this.OnDragDrop(e);
		}

		public void RaiseDragEnterEvent(DiagramDragEventArgs e)
		{
			OnDragEnter(e);
		}

		public void RaiseDragLeaveEvent(DiagramDragEventArgs e)
		{
			OnDragLeave(e);
		}

		public void RaiseDragOverEvent(DiagramDragEventArgs e)
		{
			OnDragOver(e);
		}

		protected void RaiseDrawCompleteEvent(IRenderEngine engine)
		{
			RenderEventArgs e = new RenderEventArgs(engine);
			OnDrawComplete(e);
		}

		protected void RaiseDrawingEvent(IRenderEngine engine)
		{
			RenderEventArgs e = new RenderEventArgs(engine);
			OnDrawing(e);
		}

		public void RaiseFinishLayoutEvent(ILayoutEngine engine)
		{
			LayoutEventArgs e = new LayoutEventArgs(engine);
			OnFinishLayout(e);
			// Cleared after the finish handlers run, so they still see the element as being laid
			// out.
			this.IsBeingLayedOut = false;
		}

		public void RaiseKeyDownEvent(KeyEventArgs e)
		{
			OnKeyDown(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "KeyDown", e);
		}

		public void RaiseKeyPressEvent(KeyPressEventArgs e)
		{
			OnKeyPress(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "KeyPress", e);
		}

		public void RaiseKeyUpEvent(KeyEventArgs e)
		{
			OnKeyUp(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "KeyUp", e);
		}

		public void RaiseMouseDownEvent(DiagramMouseEventArgs e)
		{
			OnMouseDown(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "MouseDown", e);
		}

		public void RaiseMouseEnterEvent(DiagramMouseEventArgs e)
		{
			OnMouseEnter(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "MouseEnter", e);
		}

		public void RaiseMouseHoverEvent(DiagramMouseEventArgs e)
		{
			OnMouseHover(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "MouseHover", e);
		}

		public void RaiseMouseLeaveEvent(DiagramMouseEventArgs e)
		{
			OnMouseLeave(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "MouseLeave", e);
		}

		public void RaiseMouseMoveEvent(DiagramMouseEventArgs e)
		{
			OnMouseMove(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "MouseMove", e);
		}

		public void RaiseMouseUpEvent(DiagramMouseEventArgs e)
		{
			OnMouseUp(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "MouseUp", e);
		}

		public void RaiseMouseWheelEvent(DiagramMouseEventArgs e)
		{
			OnMouseWheel(e);
			if (CanRaiseEvents())
				BubbleEvent(this, "MouseWheel", e);
		}

		protected internal void RaiseRenderAreaChangedEvent()
		{
			// Each call must match an earlier RaiseRenderAreaChangingEvent. For example, after two
			// nested changing calls the count is 2; the first changed call drops it to 1 and
			// returns, and the second reaches 0 and fires the events.
			this.activeRenderAreaChangeEventCount--;
			if (this.activeRenderAreaChangeEventCount != 0)
				return;

			OnRenderAreaChanged(EventArgs.Empty);

			if (this.ProxyOwner == null && Container != null && FinalizedForContainer)
				this.Container.ElementRenderAreaChanged(this);

			if (CanRaiseEvents())
				BubbleEvent(this, "RenderAreaChanged", EventArgs.Empty);
		}

		protected internal void RaiseRenderAreaChangingEvent()
		{
			// The events fire only when the count goes from 0 to 1; nested calls only raise the
			// count.
			if (this.activeRenderAreaChangeEventCount == 0)
			{
				OnRenderAreaChanging(EventArgs.Empty);
				if (this.ProxyOwner == null && Container != null && FinalizedForContainer)
					this.Container.ElementRenderAreaChanging(this);

				if (CanRaiseEvents())
					BubbleEvent(this, "RenderAreaChanging", EventArgs.Empty);				
			}

			this.activeRenderAreaChangeEventCount++;
		}

		public void RaiseSelectedStateChangedEvent()
		{
			OnSelectedStateChanged(EventArgs.Empty);
			if (ProxyOwner == null && Container != null && FinalizedForContainer)
				Container.ElementSelectedStateChanged(this);

			if (CanRaiseEvents())
				BubbleEvent(this, "SelectedStateChanged", EventArgs.Empty);

			// Closes the render-area bracket that RaiseSelectedStateChangingEvent opened under the
			// same test, so the test must give the same result on both calls for the count to stay
			// balanced.
			if (this.Behavior.ShowInNormalState != this.Behavior.ShowInSelectedState)
			{
				if (HasVisibleElementPoints(typeof(ElementPoint), false) || HasVisibleElementPoints(typeof(ElementPoint), true))
					RaiseRenderAreaChangedEvent();
			}

			Invalidate();
		}

		public void RaiseSelectedStateChangingEvent()
		{
			OnSelectedStateChanging(EventArgs.Empty);
			if (ProxyOwner == null && Container != null && FinalizedForContainer)
				Container.ElementSelectedStateChanging(this);

			if (CanRaiseEvents())
				BubbleEvent(this, "SelectedStateChanging", EventArgs.Empty);

			Invalidate();

			// Opened after the handlers have run, whereas the changed side closes it after its
			// handlers.
			if (this.Behavior.ShowInNormalState != this.Behavior.ShowInSelectedState)
			{
				if (HasVisibleElementPoints(typeof(ElementPoint), false) || HasVisibleElementPoints(typeof(ElementPoint), true))
					RaiseRenderAreaChangingEvent();
			}
		}

		protected internal void RaiseSizePositionChangedEvent()
		{
			// Same counting as the render-area events: only the call that brings the count to 0
			// does the work below.
			this.activeSizePositionChangeEventCount--;
			if (this.activeSizePositionChangeEventCount != 0)
				return;

			if (!this.Deserializing)
			{
				bool updateCache = true;
				// In this block validLocation and validSize mean "changed since the changing
				// call". If only the location moved, the cached geometry is shifted instead of
				// cleared. For example, a move from (10,10) to (15,10) with the same size offsets
				// it by (5,0). If nothing changed, the cache is kept; if the size changed, it is
				// cleared.
				if (this.KeepCachedGeometryOnMove)
				{
					bool validLocation = this.Location != this.lastUsedLocation;
					bool validSize = this.Size != this.lastUsedSize;
					updateCache = (validLocation || validSize);
					if (validLocation && !validSize)
					{
						updateCache = false;
						OffsetCachedGeometry(this.Location - this.lastUsedLocation);
					}
				}

				if (updateCache)
				{
					this.Cache.Remove("FrameRectangle", false);
					this.Cache.Remove("FrameRectangleBounds", true);
					this.Cache.Remove("Bounds", false);
					this.Cache.Remove("ElementGeometry", true);
					this.Cache.Remove("ElementPointsBounds", true);
					this.Cache.Remove("RenderArea", true);
					this.Cache.Remove("HitTestArea", true);				

				}
			}

			OnSizePositionChanged(EventArgs.Empty);

			// Set once, the first time a size/position change completes with a non-empty size.
			if (!this.initializedCoordinates)
			{
				if (!Size.IsEmpty)
					this.initializedCoordinates = true;
			}

			if (ProxyOwner == null && Container != null && FinalizedForContainer)
				Container.ElementSizePositionChanged(this);

			// Closes the render-area bracket opened in RaiseSizePositionChangingEvent; both sides
			// skip it during deserialization.
			if (!this.Deserializing)
				RaiseRenderAreaChangedEvent();

			// Glued element points are not notified during Undo or Redo, or when the element
			// preserves page data on container change.
			if (!this.Deserializing && !this.PreservePageDataOnContainerChange)
			{
				if (this.Application == null || (this.Application.CurrentInteractiveOperation != InteractiveOperation.Undo && this.Application.CurrentInteractiveOperation != InteractiveOperation.Redo))
					this.NotifyGluedElementPointsPositionChanged(false);
			}

			if (CanRaiseEvents())
				BubbleEvent(this, "SizePositionChanged", EventArgs.Empty);

			Invalidate();
		}

		protected internal void RaiseSizePositionChangingEvent()
		{
			if (this.activeSizePositionChangeEventCount == 0)
			{
				// Location and size are recorded only at the outermost opening, so a nested change
				// is compared against the state before the first change.
				if (!this.Deserializing && this.KeepCachedGeometryOnMove)
				{
					this.lastUsedLocation = this.Location;
					this.lastUsedSize = this.Size;
				}
				OnSizePositionChanging(EventArgs.Empty);

				if (ProxyOwner == null && Container != null && FinalizedForContainer)
					Container.ElementSizePositionChanging(this);

				if (CanRaiseEvents())
					BubbleEvent(this, "SizePositionChanging", EventArgs.Empty);		

				if (!this.Deserializing)
					RaiseRenderAreaChangingEvent();

				Invalidate();
			}
			this.activeSizePositionChangeEventCount++;
		}

		public void RaiseStartLayoutEvent(ILayoutEngine engine)
		{
			// Set before the start handlers run, so they see the element as being laid out.
			this.IsBeingLayedOut = true;
			LayoutEventArgs e = new LayoutEventArgs(engine);
			OnStartLayout(e);
		}

		#endregion

	}
		
	#endregion
}
