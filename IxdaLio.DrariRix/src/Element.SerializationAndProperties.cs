/*
 * Forwards events between connected elements, moves an element between containers, renders it,
 * rotates and scales it, resolves its style against the document and writes it to storage, and
 * exposes lazily built or derived properties. Property setters raise a Changing event before and a
 * Changed event after the state they alter. The Container setter and
 * RemoveFromContainer/RemoveFromContainerComplete share the
 * containerBeingChangedViaPropertyMutator flag, so each container change raises its events once.
 * The Angle setter goes through Rotate, which adds to the angle field and enqueues a
 * TransformRotate. SerializeObjectInfo writes presence flags ahead of optional values, and
 * Serialize writes the data part to a separate "Data" file only when dirty bit 2 is set or
 * serialization is forced.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	public abstract partial class Element: BaseObject, ITraversableHierarchicalObject
	{
		#region Public methods

		/// <summary>
		/// Passes an event raised by another element on through this element's connections: out
		/// through its End plug points to the owner of the connection point each is plugged into,
		/// and out through its connection points to connectors whose Start plug point is attached.
		/// Calls from the element itself are ignored.
		/// </summary>
		public void RebroadcastEvent(Element source, string eventName, EventArgs e)
		{
			if (source != this)
			{
				// The key identifies one event in flight, e.g. source "Box1", event "Click" and
				// MouseEventArgs give "Box1_Click_MouseEventArgs".
				String key = source.Name + "_" + eventName + "_" + e.GetType().Name;

				if(rebroadcastedEvents == null)
				{
					rebroadcastedEvents = new System.Collections.Hashtable();
				}
				
				// The key stays in the table while forwarding runs, so if the connection graph
				// loops back here, the second arrival finds the key and stops instead of recursing
				// forever.
				if(!rebroadcastedEvents.ContainsKey(key) && CanRebroadcastEvent(source, eventName, e))
				{
					rebroadcastedEvents.Add(key, null);
					// Only End plug points that are plugged in forward the event, to the element
					// that owns the connection point they touch.
					foreach(PlugPoint point in PlugPoints)
					{
						if(point.Type == PlugPointType.End && point.ConnectedTo != null)
						{
							point.ConnectedTo.Owner.RaiseBroadcastedEvent(source, point.ConnectedTo, eventName, e);
						}
					}

					foreach(ConnectionPoint point in ConnectionPoints)
					{
						if(point.ConnectionsCount > 0)
						{
							// A per-point check lets a single connection point be excluded while
							// the others still forward.
							if(CanRebroadcastEvent(source, point, eventName, e))
							{
								foreach(PlugPoint pt in point.Connections)
								{
									if(pt.Owner.IsConnector && pt.Type == PlugPointType.Start)
									{
										pt.Owner.RaiseBroadcastedEvent(source, pt, eventName, e);
									}
								}
							}
						}
					}
					// Removing the key afterwards lets the same source raise the same event again
					// later.
					rebroadcastedEvents.Remove(key);
				}
			}
		}

		/// <summary>
		/// When called directly rather than from the Container setter, this raises the Container
		/// and hierarchy Changing events itself and clears the container field. When the setter is
		/// running, it raises those events and manages the field.
		/// </summary>
		internal void RemoveFromContainer(IElementContainer container)
		{
			if(!containerBeingChangedViaPropertyMutator)
			{
				RaisePropertyChangingEvent("Container");
				if(!containerBeingChangedViaPropertyMutator)
				{
					RaiseHierarchyChangingEvent();
				}
			}
			OnRemoveFromContainer(container);

			if(!containerBeingChangedViaPropertyMutator)
			{
				this.container = null;
			}
		}

		/// <summary>
		/// Counterpart to RemoveFromContainer, called after removal. The container chain visitor
		/// runs over this element's graph unless the old container's object is being deserialized.
		/// Hierarchy Changed is raised before Container Changed, the reverse of the Changing order.
		/// </summary>
		internal void RemoveFromContainerComplete(IElementContainer container)
		{
			OnRemoveFromContainerComplete(container);

			if(!container.Object.Deserializing)
			{
				ContainerChainChangedVisitor visitor = new ContainerChainChangedVisitor();
				visitor.VisitGraph(this);
			}


			if(!containerBeingChangedViaPropertyMutator)
			{
				if(!containerBeingChangedViaPropertyMutator)
				{
					RaiseHierarchyChangedEvent();
				}
				RaisePropertyChangedEvent("Container");
			}
		}

		/// <summary>
		/// Holds SyncObject for the whole pass. Graphics state is saved before PrepareToDraw and
		/// restored after Draw, so state set while drawing this element does not carry into the
		/// next one.
		/// </summary>
		public override void Render(IRenderEngine engine)
		{
			lock(SyncObject)
			{
				engine.OnStartRendering(this);
				IRenderGraphics graphics = engine.Graphics;
				IRenderGraphicsState graphicsState = graphics.SaveState();
				
				PrepareToDraw(engine);
				Draw(engine);

				graphics.RestoreState(graphicsState);
				engine.OnFinishRendering(this);
			}
		}

		/// <summary>
		/// Does nothing when the angle is already empty. Otherwise the reset runs inside a
		/// start/end atomic action pair. An exception from the assignment is caught and not
		/// rethrown, and the end call then receives true.
		/// </summary>
		public void ResetAngle()
		{
			if(Angle != Measurement.Angle.Empty)
			{
				ActionUtility.RaiseStartAtomicActionEvent(DiagramHostInstanceId, "Reset Angle property", "Reset Angle property value");
				bool success = true;
				try
				{
					Angle = Measurement.Angle.Empty;
				}
				catch
				{
					success = false;
				}
				finally
				{
					ActionUtility.RaiseEndAtomicActionEvent(DiagramHostInstanceId, !success);
				}
			}
		}

		/// <summary>
		/// Clears only the values set locally on the style; does nothing when no style exists.
		/// </summary>
		public void ResetStyle()
		{
			if(style != null)
			{
				style.ClearLocalValue();
			}
		}

		/// <summary>
		/// Attaches each base style of the element's style to the document's style of the same
		/// name. For a base style the document lacks, a clone is added to the document and used as
		/// the external source, and the walk continues. For a name the document holds as a
		/// different instance, differing values are localized first, that instance becomes the
		/// external source, and the walk stops.
		/// </summary>
		protected virtual void ResolveElementStyle(Document document)
		{
			StyleBag styles = document.Styles;
			Style elementStyle = this.Style;

			// The style at the end of the SharedStyle chain is the one whose base chain is
			// resolved, so Style must not be null here.
			while(elementStyle.SharedStyle != null)
			{
				elementStyle = elementStyle.SharedStyle;
			}

			Style baseStyle = elementStyle.BaseStyle;

			while(baseStyle != null)
			{
				// A base style that is already the document's instance under its name needs no
				// change at this level.
				if(!styles.Contains(baseStyle.Name) || styles[baseStyle.Name] != baseStyle)
				{
					// Value-changed events stay delayed while the source is swapped, and the
					// finally block releases them even if cloning or localizing throws.
					elementStyle.DelayValueChangedEvent(true, false);
					try
					{
						if(!styles.Contains(baseStyle.Name))
						{
							Style style = baseStyle.Clone() as Style;
							styles[baseStyle.Name] = style;

							elementStyle.SetExternalSource(style, true);
						}
						else
						{
							Style fromResolve = styles[baseStyle.Name];
							if(!baseStyle.CompareValue(fromResolve))
							{
								elementStyle.LocalizeDifference(fromResolve);
							}
							elementStyle.SetExternalSource(fromResolve, true);

							break;
						}
					}
					finally
					{
						elementStyle.DelayValueChangedEvent(false, false);
					}
				}

				// Moves one level up the base chain. The loop ends when a style has no base.
				elementStyle = elementStyle.BaseStyle;
				baseStyle = elementStyle.BaseStyle;
			}
		}
		#endregion
		#region Protected and internal methods
		#endregion
		#region Rotate methods
		/// <summary>
		/// Rotates about the current pin point location.
		/// </summary>
		public virtual bool Rotate(Measurement.Angle angle)
		{
			return Rotate(angle, PinPoint.Location);
		}

		/// <summary>
		/// An empty angle returns true without raising events, and a refused CanRotate returns
		/// false. Otherwise the angle field accumulates the delta: a field of 30° rotated by 15°
		/// becomes 45°, and a 15° TransformRotate about rotateAt is enqueued.
		/// </summary>
		public virtual bool Rotate(Measurement.Angle angle, Geometry2D.Point2D rotateAt)
		{
			if(angle.IsEmpty)
				return true;

			if(!CanRotate(angle, rotateAt))
				return false;

			RaisePropertyChangingEvent("Angle");
			Measurement.Angle oldAngle = this.angle;
			bool success = true;
			// The flag is true only while this method modifies the queue and is cleared in
			// finally.
			modifyingTransformQueue = true;
			try
			{
				this.angle = this.angle + angle;
				TransformQueue.Enqueue(new TransformRotate(angle, rotateAt));
			}
			catch
			{
				// The angle is restored and the exception rethrown. Angle Changed is still raised
				// from finally, so listeners always get a matching pair.
				success = false;
				this.angle = oldAngle;
				throw;
			}
			finally
			{
				modifyingTransformQueue = false;
				RaisePropertyChangedEvent("Angle");
			}
			return success;
		}
		#endregion

		#region Scale methods
		

		/// <summary>
		/// Scales about the current pin point location.
		/// </summary>
		public bool Scale(float scaleX, float scaleY)
		{
			return this.Scale(scaleX, scaleY, this.PinPoint.Location);
		}
		#endregion
		#region Serialize methods

		/// <summary>
		/// Serializes the object's dirty parts using the given archive.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the object's dirty parts using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// The base call writes the object info part. The data part goes to a separate file
			// that is replaced only when needed.
			base.Serialize(archive);

			DocumentFile stream = null;

			try
			{
				// Bit 2 of DirtyParts marks the data part as dirty, e.g. DirtyParts 3 becomes 1
				// after a successful write. The bit stays set if SerializeData throws.
				if((DirtyParts & 2) == 2 || 
					archive.Context.SerializationStorage.ForceSerialization)
				{
					// Any existing "Data" file beside the object info file is removed first, so
					// the new file replaces it rather than colliding with it.
					if(archive.Context.ObjectInfoFile.Parent.ContainsFile("Data"))
					{
						archive.Context.ObjectInfoFile.Parent.RemoveFile("Data");
					}
					DocumentFolder folder = archive.Context.ObjectInfoFile.Parent;
					stream = folder.CreateFile("Data");
					folder.Flush();

					StructuredSerializationArchive dataArchive = new StructuredSerializationArchive(stream.Stream, archive.Context);
					SerializeData(dataArchive);
					DirtyParts &= ~2;
				}
			}
			finally
			{
				// The file is closed even when writing fails.
				if(stream != null)
				{
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the data part for the element.")]
		protected virtual void SerializeData(StructuredSerializationArchive archive)
		{}
	
		/// <summary>
		/// Field order here is the stored format, and reading must follow it exactly. Booleans
		/// written before optional values tell the reader whether each value follows.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(1, 0, 0, 9);
			// A container that is a Page is stored as null.
			archive.WriteObject(container is Page ? null : container);
			// An owned style that points to a shared style is stored as its name plus a reference
			// to the shared style, instead of as a full style object.
			bool serializeStyleAsCopy = (Style.SharedStyle != null && ownsStyle);
			archive.Write(serializeStyleAsCopy);
			if(serializeStyleAsCopy)
			{
				archive.WriteHashedString(Style.Name);
				archive.WriteObject(Style.SharedStyle);
			}
			else
			{
				archive.WriteObject(style);
			}
			archive.Write(ownsStyle);
			archive.Write(behaviorNeedsSerialization);
			if(behaviorNeedsSerialization)
			{
				archive.WriteObject(behavior);
			}
			archive.Write(text);
			archive.Write(tooltip);
			// Empty angle, transform queue and layer list are stored as a single true flag with no
			// value after it.
			bool isAngleEmpty = angle.IsEmpty;
			archive.Write(isAngleEmpty);//Storage optimization
			if(!isAngleEmpty)
				DomSerializationHelper.WriteAngle(archive, angle);
			bool isTransformQueueEmpty = IsTransformQueueEmpty;
			archive.Write(isTransformQueueEmpty);
			if(!isTransformQueueEmpty)
				archive.WriteObject(transformQueue);
			
			bool areLayersEmpty = layers == null || layers.Count == 0;
			archive.Write(areLayersEmpty);
			if(!areLayersEmpty)
				archive.WriteObject(layers);
			
			archive.WriteObject(masterLayer);
			archive.Write(visible);
			// The pin point and the connection and plug point collections are written only when
			// their NeedsSerialization flags are set.
			archive.Write(pinPointNeedsSerialization);
			
			if(pinPointNeedsSerialization)
				archive.WriteObject(pinPoint, SerializationMethod.Inline);
			
			archive.Write(connectionPointsNeedSerialization);
			if(connectionPointsNeedSerialization)
				archive.WriteObject(connectionPoints);
			
			archive.Write(plugPointsNeedSerialization);
			if(plugPointsNeedSerialization)
				archive.WriteObject(plugPoints);

			// Unit types for size and location follow the geometry-related fields, then the
			// temporary-style flag and opacity.
			archive.Write(widthUnitType);
			archive.Write(heightUnitType);
			archive.Write(locationXUnitType);
			archive.Write(locationYUnitType);
			archive.Write(usingTemporaryStyle);
			archive.Write(opacity);
		}
		#endregion
		
		#region UnhookEvents methods
		/// <summary>
		/// Each Unhook method detaches this element's handlers from one sub-object if it exists.
		/// Removing a newly created delegate works because delegates compare equal by target and
		/// method. Setters such as Behavior unhook the old object before hooking the new one.
		/// </summary>
		protected virtual void UnhookBehaviorEvents()
		{
			if(behavior != null)
			{
				behavior.PropertyChanging -= new System.ComponentModel.PropertyChangedEventHandler(OnBehaviorPropertyChanging);
				behavior.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnBehaviorPropertyChanged);
			}
		}

		protected virtual void UnhookConnectionPointsEvents()
		{
			if(connectionPoints != null)
			{
				connectionPoints.CollectionChanging -= new System.ComponentModel.CollectionChangeEventHandler(OnConnectionPointsCollectionChanging);
				connectionPoints.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(OnConnectionPointsCollectionChanged);
				connectionPoints.PropertyChanging -= new System.ComponentModel.PropertyChangedEventHandler(OnConnectionPointsPropertyChanging);
				connectionPoints.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnConnectionPointsPropertyChanged);
			}
		}

		protected virtual void UnhookControlPointsEvents()
		{
			if(controlPoints != null)
			{
				controlPoints.CollectionChanging -= new System.ComponentModel.CollectionChangeEventHandler(OnControlPointsCollectionChanging);
				controlPoints.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(OnControlPointsCollectionChanged);
			}
		}

		protected virtual void UnhookLayersEvents()
		{
			if(layers != null)
			{
				layers.CollectionChanging -= new System.ComponentModel.CollectionChangeEventHandler(OnLayersCollectionChanging);
				layers.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(OnLayersCollectionChanged);
			}
		}

		protected virtual void UnhookPinPointEvents()
		{
			if(pinPoint != null)
			{
				pinPoint.PropertyChanging -= new System.ComponentModel.PropertyChangedEventHandler(OnPinPointPropertyChanging);
				pinPoint.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnPinPointPropertyChanged);
			}
		}

		protected virtual void UnhookPlugPointsEvents()
		{
			if(plugPoints != null)
			{
				plugPoints.CollectionChanging -= new System.ComponentModel.CollectionChangeEventHandler(OnPlugPointsCollectionChanging);
				plugPoints.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(OnPlugPointsCollectionChanged);
			}
		}

		protected virtual void UnhookResizeHandlesEvents()
		{
			if(resizeHandles != null)
			{
				resizeHandles.CollectionChanging -= new System.ComponentModel.CollectionChangeEventHandler(OnResizeHandlesCollectionChanging);
				resizeHandles.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(OnResizeHandlesCollectionChanged);
			}
		}

		protected virtual void UnhookRotationPointsEvents()
		{
			if(rotationPoints != null)
			{
				rotationPoints.CollectionChanging -= new System.ComponentModel.CollectionChangeEventHandler(OnRotationPointsCollectionChanging);
				rotationPoints.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(OnRotationPointsCollectionChanged);
			}
		}

		/// <summary>
		/// Detaches the handlers for style value changes on both the Changing and the Changed side.
		/// </summary>
		protected virtual void UnhookStyleEvents()
		{
			if(style != null)
			{
				style.ValueChanging -= new StylePropertyValueChangedEventHandler(OnStyleChanging);
				style.ValueChanged -= new StylePropertyValueChangedEventHandler(OnStyleChanged);
			}
		}

		protected virtual void UnhookTransformQueueEvents()
		{
			if(transformQueue != null)
			{
				transformQueue.CollectionChanging -= new System.ComponentModel.CollectionChangeEventHandler(OnTransformQueueCollectionChanging);
				transformQueue.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(OnTransformQueueCollectionChanged);
			}
		}

		#endregion

		#region Event handlers
		
		/// <summary>
		/// Called after a plug point of this element leaves a connection point on another element.
		/// After validation, the virtual hook runs, then the connectivity handler with its last
		/// argument false, marking the completed state.
		/// </summary>
		internal void UnpluggedFromConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{
			if(plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}

			// The plug point must belong to this element and the connection point to a different
			// one. Anything else throws before any notification.
			if(plugPoint.Owner != this)
			{
				throw new ArgumentException("Specified plug point must be owned by this element", "plugPoint");
			}

			if(connectionPoint == null)
			{
				throw new ArgumentNullException("connectionPoint");
			}

			if(connectionPoint.Owner == this)
			{
				throw new ArgumentException("Specified connection point cannot be owned by this element", "connectionPoint");
			}

			OnUnpluggedFromConnectionPoint(plugPoint, connectionPoint);

			HandleChangeInElementPointsConnectivity(plugPoint, connectionPoint, false, false);
		}
		
		/// <summary>
		/// Pre-change counterpart of UnpluggedFromConnectionPoint. The same checks apply, and the
		/// connectivity handler gets true as its last argument.
		/// </summary>
		internal void UnpluggingFromConnectionPoint(PlugPoint plugPoint, ConnectionPoint connectionPoint)
		{
			if(plugPoint == null)
			{
				throw new ArgumentNullException("plugPoint");
			}

			if(plugPoint.Owner != this)
			{
				throw new ArgumentException("Specified plug point must be owned by this element", "plugPoint");
			}

			if(connectionPoint == null)
			{
				throw new ArgumentNullException("connectionPoint");
			}

			if(connectionPoint.Owner == this)
			{
				throw new ArgumentException("Specified connection point cannot be owned by this element", "connectionPoint");
			}

			OnUnpluggingFromConnectionPoint(plugPoint, connectionPoint);

			HandleChangeInElementPointsConnectivity(plugPoint, connectionPoint, false, true);
		}
		#endregion

		#region Private and Protected Properties

		/// <summary>
		/// Gets or sets the angle of the element measured clockwise.
		/// </summary>
		[Category("Size and location")]
		[Recordable(false)]
		[Description("Angle of rotation. To rotate the element clockwise, enter a positive value. " +
			"To rotate the element counterclockwise, enter a negative value. The rotation " +
			"is relative to the current location of the element's PinPoint.")]
		[Hookable(false)]
		public Measurement.Angle Angle
		{
			get{return angle;}
			set
			{
				if(angle != value)
				{
					// The stored angle is first converted to the new value's unit, so the
					// difference is taken in one unit. From 90° to a value of π radians, the field
					// becomes π/2 rad and Rotate applies π/2 rad.
					angle = new Measurement.Angle(Measurement.Angle.ConvertValue(angle, value.UnitType),value.UnitType);
					Rotate(value - angle);
				}
			}
		}

		/// <summary>
		/// Gets or sets the diagram host of the element. A proxied element uses the host of its owner.
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		[Hookable(false)]
		[XmlIgnore]
		public override IDiagramHost Application
		{
			get
			{
				// A proxied element reports the host of the element that owns it.
				if(ProxyOwner != null)
					return ProxyOwner.Application;

				return base.Application;
			}
			set
			{
				base.Application = value;
			}
		}

		/// <summary>
		/// Gets or sets the object that encapsulates 
		/// the element's behavior.
		/// </summary>
		[Category("Behavior")]
		[Hookable(true)]
		[Recordable(true)]
		[Description("The set of properties that defines an element's interactive behavior.")]
		[RefreshProperties(RefreshProperties.All)]
		public ElementBehavior Behavior
		{
			get{return behavior;}
			set
			{
				if(behavior != value)
				{
					// Null is rejected only when it differs from the current behavior.
					if(value == null)
					{
						throw new ArgumentNullException("value");
					}
					RaisePropertyChangingEvent("Behavior");
					UnhookBehaviorEvents();
					if(behavior != null)
					{
						// The old behavior is queued for disposal on the root, or on this element
						// when it is proxied, rather than disposed here.
						DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, behavior, false);
					}
					behavior = value;
					if(!Disposing)
					{
						// Marks the behavior to be written by SerializeObjectInfo, except during
						// disposal.
						behaviorNeedsSerialization = true;
					}
					HookBehaviorEvents();
					RaisePropertyChangedEvent("Behavior");
				}
			}
		}

		/// <summary>
		/// Gets the element bounds in PageCoords.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		public virtual Rectangle2D Bounds
		{
			get
			{
				// Disposed or disposing elements report empty bounds.
				if(Disposed || Disposing)
					return Rectangle2D.Empty;

				// The result is cached under "Bounds" and returned from the cache until that entry
				// is removed.
				if(Cache.Contains("Bounds"))
					return (Rectangle2D)Cache["Bounds"];

				// Bounds are the union of the transformed geometry and the transformed frame
				// rectangle, the latter only when it is still a Rectangle2D after the transform.
				Rectangle2D bounds = GetTransformedGeometryPrimitivesBounds(GetGeometry(false));
				
				IGeometryPrimitive transformedFrameRectangle = GetTransformedGeometryPrimitive(FrameRectangle);
				if(transformedFrameRectangle is Rectangle2D)
				{
					bounds.Union((Rectangle2D)transformedFrameRectangle);
				}
				
				if(Text.Length > 0)
				{
					//When there is no margins and it's not a ParagraphText, we do not calculate the bounds of the text because is not necessary
					//If there are no Margins the text should not go out of the element Bounds
					if(!this.Style.TextProperties.Margins.IsEmpty || ShapeType == ElementShapeType.ParagraphText)
					{	
						// A temporary paragraph text built from this element's text and frame,
						// proxied to this element, supplies the minimum rectangle the text
						// occupies. The using block disposes it.
						using(ElementParagraphText textElement = new ElementParagraphText(Text, FrameRectangle))
						{
							textElement.ProxyOwner = this;
							ParagraphText paragraphText = textElement.GetGeometry(true)[0] as ParagraphText;
							bounds.Union(GetTransformedGeometryPrimitiveBounds(paragraphText.MinBoundingRectangle));
						}
					}
				}

				Cache.Add("Bounds", bounds, true);
				return bounds;
			}
		}
	
		[Recordable(true)]
		protected internal bool BypassMoveCheck
		{
			get{return bypassMoveCheck;}
			set
			{
				// Both bypass flags raise change events only when the value actually changes.
				if(bypassMoveCheck != value)
				{
					RaisePropertyChangingEvent("BypassMoveCheck");
					bypassMoveCheck = value;
					RaisePropertyChangedEvent("BypassMoveCheck");
				}
			}
		}

		[Recordable(true)]
		protected internal bool BypassScaleCheck
		{
			get{return bypassScaleCheck;}
			set
			{
				if(bypassScaleCheck != value)
				{
					RaisePropertyChangingEvent("BypassScaleCheck");
					bypassScaleCheck = value;
					RaisePropertyChangedEvent("BypassScaleCheck");
				}
			}
		}

		/// <summary>
		/// The element's connection points. Connectors and other types of elements can be connected to the element via these connection points.
		/// </summary>
		[Hookable(true)]
		[MergableProperty(false)]
		[InvalidateOnChanging(true)]
		[InvalidateOnChanged(true)]
		[Category("Element points")]
		[TypeConverter(typeof(NoNameExpandableObjectConverter))]
		[Description("The element's connection points. Connectors and other types of elements can be connected to the element via these connection points.")]
		public ConnectionPointCollection ConnectionPoints
		{
			get
			{
				// Built and hooked on first access. Stays null if first requested during or after
				// disposal.
				if(connectionPoints == null && !Disposed && !Disposing)
				{
					connectionPoints = BuildConnectionPoints();
					HookConnectionPointsEvents();
				}
				return connectionPoints;
			}
		}

		/// <summary>
		/// Gets the diagram object that contains the element.
		/// </summary>
		[Category("Data")]
		[Description("The name of the diagram object that contains the element. Top level diagram elements are owned by a diagram page. An element can also be contained within a group, or other element containers.")]
		[RefreshProperties(RefreshProperties.All)]
		[XmlIgnore]
		[Recordable(false)]
		[MergableProperty(false)]
		[TypeConverter(typeof(ElementContainerConverter))]
		[Hookable(false)]
		public IElementContainer Container
		{
			get
			{
				if(this.ProxyOwner != null)
					return this.ProxyOwner.Container;
				
				return container;
			}
			set
			{
				// While this setter is running, a nested assignment is ignored.
				// RemoveFromContainer checks the same flag to skip its own events.
				if(containerBeingChangedViaPropertyMutator)
				{
					return;
				}

				if(container == value)
					return;
				
				// Group membership rules are checked before any state changes.
				if(this.Container is Group && !CanRemoveFromGroup())
					throw new Exception("Element cannot be removed from the group");

				if(value is Group && !CanAddToGroup())
					throw new Exception("Element cannot be added to a group");

				containerBeingChangedViaPropertyMutator = true;

				//Mark this element to bypass PreservePageDataOnContainerChange
				bool preserveDataOnResetting = false;
				// When the element stays on its page, because the target is that page or an
				// element on it, page data preservation is switched on here. It is switched off
				// again only if this setter turned it on.
				if(!PreservePageDataOnContainerChange && Page != null && value != null)
				{
					if((value is Page && value == Page) || (value is Element && (value as Element).Page == Page))
					{
						preserveDataOnResetting = true;
						PreservePageDataOnContainerChange = true;
					}
				}

				bool modificationSucceeded = true;
				try
				{
					// The Container Changing event runs while the old container's
					// collection-changed events are delayed.
					if(container != null) container.Elements.DelayCollectionChangedEvent(true, false);
					try
					{
						RaisePropertyChangingEvent("Container");
					}
					finally
					{
						if(container != null) container.Elements.DelayCollectionChangedEvent(false, false);
					}

					RaiseHierarchyChangingEvent();
				}
				catch
				{
					// A failed Changing event undoes the flags set above and rethrows, leaving the
					// element where it was.
					if(preserveDataOnResetting)
					{
						PreservePageDataOnContainerChange = false;
					}
					containerBeingChangedViaPropertyMutator = false;
					throw;
				}
				
				IElementContainer oldContainer = container;
				// The old position is kept so a failed move can reinsert the element at the same
				// index.
				int oldIndex = (oldContainer == null) ? -1 : oldContainer.Elements.IndexOf(this);

				bool selected = Selected;

				try
				{
					// The default is appending at the end. Between two element containers, the
					// element goes to the end if the new one is above the old in z-order,
					// otherwise to the front. From an element container to a page, it goes just
					// above the old container unless it was that container's first child: a
					// container at z-order 4 and a child at index 2 give index 5.
					int newIndex = (value == null) ? -1 : value.Elements.Count;
					if(oldContainer is Element)
					{
						if(value is Element)
						{
							newIndex = (value as Element).CompareZOrder(oldContainer as Element) > 0 ? value.Elements.Count : 0;
						}
						else if(value is Page)
						{
							newIndex = (oldContainer as Element).GetZOrder();
							if(oldContainer.Elements.IndexOf(this) != 0)
							{
								newIndex++;
							}
						}
					}
					else if(oldContainer is Page && value is Element)
					{
						newIndex = (value as Element).CompareZOrder(this) > 0 ? value.Elements.Count : 0;
					}
					
					// The element is removed from the old container before the field changes, then
					// inserted into the new one and finalized for it.
					if(container != null && container.Elements.Contains(this)) container.Elements.Remove(this);
					container = value;

					if(value != null && !value.Elements.Contains(this))
					{
						value.Elements.InsertInternal(newIndex, this);
						FinalizeForContainer(value);
					}
				}
				catch
				{
					// On failure the element is taken out of the new container and reinserted into
					// the old one at its old index, then the exception is rethrown.
					modificationSucceeded = false;
					if(value != null && value.Elements.Contains(this)) value.Elements.Remove(this);
					container = oldContainer;
					if(oldContainer != null && !oldContainer.Elements.Contains(this))
					{
						oldContainer.Elements.InsertInternal(oldIndex, this);
						FinalizeForContainer(oldContainer);
					}

					throw;
				}
				finally
				{
					if(container != null)
					{
						// A selection lost during the move is restored once the element has a
						// container.
						if(selected && !Selected) Selected = true;
					}

					RaiseHierarchyChangedEvent();
					
					if(container != null) container.Elements.DelayCollectionChangedEvent(true, false);
					try
					{
						RaisePropertyChangedEvent("Container");
					}
					finally
					{
						if(container != null) container.Elements.DelayCollectionChangedEvent(false, false);
					}
				
					// After a successful move, an old container that may dissolve is dissolved
					// when it is left empty, or, for a group, with a single element. This is
					// skipped during a bulk update or while its collection events are delayed.
					if(modificationSucceeded && oldContainer != null && oldContainer.DissolveWhenEmpty && !oldContainer.AllowEmpty)
					{
						if(oldContainer.Elements.Count == 0 || (oldContainer is Group && oldContainer.Elements.Count == 1))
						{
							if(!oldContainer.BulkUpdate && !oldContainer.Elements.IsCollectionChangedEventDelayed)
								oldContainer.Dissolve();
						}
					}

					if(preserveDataOnResetting)
					{
						PreservePageDataOnContainerChange = false;
					}
					containerBeingChangedViaPropertyMutator = false;
				}
			}
		}
		
		/// <summary>
		/// Gets the element's control points.
		/// </summary>
		[MergableProperty(false)]
		[Browsable(false)]
		[Hookable(false)]
		public ControlPointCollection ControlPoints
		{
			get
			{
				// Built and hooked on first access, like ConnectionPoints.
				if(controlPoints == null && !Disposed && !Disposing)
				{
					controlPoints = BuildControlPoints();
					HookControlPointsEvents();
				}
				return controlPoints;
			}
		}

		/// <summary>
		/// Gets a description of the element.
		/// </summary>
		[Browsable(false)]
		public virtual string Description
		{
			get
			{
				// Only a DescriptionAttribute declared directly on the runtime type counts. A
				// subclass without its own falls back to FriendlyTypeName.
				object[] attributes = GetType().GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
				
				if (0 < attributes.Length)
				{
					System.ComponentModel.DescriptionAttribute attribute = attributes[0] as System.ComponentModel.DescriptionAttribute;
					
					return attribute.Description;
				}
				
				return this.FriendlyTypeName;
			}
		}
	
		/// <summary>
		/// Gets the document to which the element belongs.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		[Recordable(false)]
		public Document Document
		{
			get
			{
				// Null when the element is not on a page.
				Page page = Page; 
				if(page != null)
				{
					return page.Document;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the element frame rectangle. (It doesn't take into account text.)
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		[Recordable(false)]
		[XmlIgnore]
		protected internal virtual Rectangle2D ElementPointsOriginRectangle
		{
			get
			{
				return FrameRectangle;
			}
		}

		/// <summary>
		/// Gets or sets the end point of the element. Setting this propertie will change the StartPoint, Angle and Length of the element.
		/// </summary>
		[Description("The coordinates of the element's end point.")]
		[Browsable(false)]
		[XmlIgnore]
		[BrowseInCartesianCoordinates(true)]
		[Hookable(false)]
		[Recordable(false)]
		[Category("Size and location")]
		public virtual Geometry2D.Point2D EndPoint
		{
			get
			{
				// The midpoint of the frame's right edge, mapped through the element's transform.
				Geometry2D.Rectangle2D framePoints = FrameRectangle;
				Geometry2D.Point2D endPoint = new Geometry2D.Point2D(framePoints.Right, framePoints.Center.Y);
				return GetTransformedPoint(endPoint);
			}
			set
			{
				Geometry2D.Point2D oldEndPoint = EndPoint;
				if(oldEndPoint == value)
					return;

				Geometry2D.Point2D startPoint = StartPoint;
				Measurement.MeasurementUnit oldWidth = Width;

				// The new width is the distance from the start point to the new end.
				Measurement.MeasurementUnit newWidth = new Geometry2D.Line(value, startPoint).Length;
				Width = newWidth;
				// Resizing can shift the start point, so the element is moved back so that
				// StartPoint stays where it was.
				Geometry2D.Point2D delta = startPoint - StartPoint;
				Move(delta.X, delta.Y);

				if(!newWidth.IsEmpty)
				{
					Measurement.Angle newAngle = Measurement.Angle.Empty;
					// Starting from zero width, the angle comes from a square of side twice the
					// width centered on the new end, less the current angle plus 180°. Otherwise
					// it is the angle swept from the old end to the new one around the start
					// point.
					if(oldWidth.IsEmpty)
					{
						Measurement.Angle a = this.Angle + Measurement.Angle.Degree180;
						Geometry2D.Rectangle2D c90deg = Geometry2D.Rectangle2D.FromCenter(value, new Geometry2D.Size2D(newWidth*2, newWidth*2));
						newAngle = Arc.CalculateAngle(startPoint, c90deg) - a;
					}
					else
					{
						newAngle = Geometry2D.GenericGeometry2D.CalculateAngle(startPoint, oldEndPoint, value);
					}
					// No rotation is applied for an empty width, an empty angle or a refused
					// CanRotate.
					if(!newAngle.IsEmpty && CanRotate(newAngle, startPoint))
						Rotate(newAngle, startPoint);
				}
			}
		}

		/// <summary>
		/// Gets the layer filter that must be applied to the element.
		/// </summary>
		[Category("Appearance")]
		[Hookable(false)]
		[Recordable(false)]
		[Description("Represents the layer filter that must be applied to the element.")]
		[Browsable(false)]
		public virtual LayerFilter Filter
		{
			get
			{
				// An element with no layers uses its element container's filter, or null under a
				// page. One layer gives that layer's filter.
				if(LayerCount == 0)
				{
					if(this.Container is Element)
					{
						return (this.Container as Element).Filter;
					}
					else
					{
						return null;
					}
				}
				else if(LayerCount == 1)
				{
					return Layers[0].Filter;
				}
				else
				{
					// With several layers, a master layer filter wins. Otherwise the first
					// non-null filter is cloned and its empty colors are filled from later layers,
					// returning as soon as both are set. A red foreground on one layer and a blue
					// background on the next give red on blue.
					if(MasterLayer != null && MasterLayer.Filter != null)
					{
						return MasterLayer.Filter;
					}
					else
					{
						LayerFilter filter = null;
						foreach(Layer layer in Layers)
						{
							if(layer.Filter != null)
							{
								if(filter == null)
								{
									filter = layer.Filter.Clone() as LayerFilter;
								}
								else 
								{
									if(filter.ForegroundColor == System.Drawing.Color.Empty)
									{
										filter.ForegroundColor = layer.Filter.ForegroundColor;
									}
									if(filter.BackgroundColor == System.Drawing.Color.Empty)
									{
										filter.BackgroundColor = layer.Filter.BackgroundColor;
									}
								}

								if(filter.ForegroundColor != System.Drawing.Color.Empty && filter.BackgroundColor != System.Drawing.Color.Empty)
								{
									return filter;
								}
							}
						}

						return filter;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether is ended the proccess to add a Element inside of diagram
		/// </summary>
		[Browsable(false)]
		public bool FinalizedForContainer
		{
			// Returns the partOfDiagram flag.
			get{return partOfDiagram;}
		}
		#endregion
	}
}
