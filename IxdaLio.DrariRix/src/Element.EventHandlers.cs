/*
 * Holds the element's event raisers and change handlers for behavior, connection, control and pin
 * points, layers, container moves, template rebuilds and page settings. Most public-event raisers
 * check CanRaiseEvents, fetch a delegate from Events by a string key and invoke it with this
 * element as sender. Collection and property handlers set a serialization flag unless
 * Deserializing, forward to ElementPointsChanged or ElementPointsChanging, and raise
 * PropertyChanged or PropertyChanging naming the affected property. OffsetCachedGeometry and
 * NotifyGluedElementPointsPositionChanged keep cached geometry and glued connections in step with
 * a move. OnAddToContainer re-applies container transforms when an element changes container, with
 * the document's action recording switched off for the duration.
 */
using System;
using System.Security;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;
using IxdaLio.Serialization;
using IxdaLio.Utility;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Registrar;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DrariRix
{
	public abstract partial class Element : BaseObject, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable
	{
		#region Public Methods

		/// <summary>
		/// The base implementation always throws NotSupportedException, so any type whose element
		/// points use ElementPointPositionType.Custom must override this to move the point by
		/// offset.
		/// </summary>
		public virtual void MoveElementPointCallback(ElementPoint elementPoint, 
			Size2D offset)
		{
			throw new NotSupportedException("MoveElementPointCallback must be implemented in the type that exposes element points which position type is defined as ElementPointPositionType.Custom");
		}

		/// <summary>
		/// Base rule: selection attributes are rendered only while the element is selected; the
		/// engine argument is unused here and is available to overrides.
		/// </summary>
		public virtual bool NeedRenderSelectionAttributes(IRenderEngine engine)
		{
			return Selected;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// True only for a fresh element: not during or after deserialization, not already
		/// initialized, and with an empty frame size. OnBuildTemplateFromElement and
		/// OnFinalizeForContainer call InitializeCoordinates when this returns true.
		/// </summary>
		protected virtual bool NeedInitializeCoordinates()
		{
			if(Deserializing) return false;
			if(IsDeserialized) return false;
			if(initializedCoordinates) return false;
			return FrameRectangle.Size.IsEmpty;
		}

		/// <summary>
		/// Pushes position updates across glued connections in both directions: plug points of
		/// other elements attached to this element's connection points, then this element's own
		/// plug points attached elsewhere. When onlyForConnectionsFromDifferentContainer is true, a
		/// connection whose other end shares this element's Container is skipped.
		/// </summary>
		private void NotifyGluedElementPointsPositionChanged(bool onlyForConnectionsFromDifferentContainer)
		{
			// Reentrancy guard: an update can cascade back to this element, and the flag makes the
			// nested call return at once. It is cleared at the end of the method.
			if(!updatingConnectedPlugPointsPosition)
			{
				updatingConnectedPlugPointsPosition = true;

				if(connectionPoints != null)
				{
					foreach(ConnectionPoint connectionPoint in connectionPoints)
					{
						if(connectionPoint.ConnectionsCount != 0)
						{
							foreach(PlugPoint plugPoint in connectionPoint.Connections)
							{
								Element plugPointOwner = plugPoint.Owner;

								// The other owner's own flag is checked too, so an owner that is
								// already pushing its updates is not updated again from here.
								if(plugPointOwner != null && 
									!plugPointOwner.UpdatingConnectedPlugPointsPosition)
								{
									if(!onlyForConnectionsFromDifferentContainer || 
										plugPointOwner.Container != Container)
									{
										// Walks from the owner up through its Element containers;
										// if the owner or any ancestor is part of a bulk move, the
										// update is skipped for that plug point.
										bool inBulkMove = false;

										for(Element _container = plugPointOwner; _container != null; _container = _container.Container as Element)
										{
											if(_container.IsPartOfBulkMove)
											{
												inBulkMove = true;
												break;
											}
										}

										if(!inBulkMove)
										{
											plugPoint.UpdateConnectedPlugPointLocation();
										}
									}
								}
							}
						}
					}
				}

				// Second pass over this element's own plug points; unlike the first pass it does
				// not check the other owner's UpdatingConnectedPlugPointsPosition.
				if(plugPoints != null)
				{
					foreach(PlugPoint plugPoint in plugPoints)
					{
						if(plugPoint.ConnectedTo != null)
						{
							Element connectionPointOwner = plugPoint.ConnectedTo.Owner;

							if(connectionPointOwner != null)
							{
								if(!onlyForConnectionsFromDifferentContainer || 
									connectionPointOwner.Container != Container)
								{
									bool inBulkMove = false;

									for(Element _container = connectionPointOwner; _container != null; _container = _container.Container as Element)
									{
										if(_container.IsPartOfBulkMove)
										{
											inBulkMove = true;
											break;
										}
									}

									if(!inBulkMove)
									{
										plugPoint.UpdateConnectedPlugPointLocation();
									}
								}
							}
						}
					}
				}

				updatingConnectedPlugPointsPosition = false;
			}
		}

		/// <summary>
		/// Translates cached geometry in place instead of dropping it, rewriting each entry with
		/// Cache.Add and keeping its serializable flag. FrameRectangle and ElementGeometry entries
		/// move by the vector GetInvertedVector returns for offset; Bounds, FrameRectangleBounds*,
		/// ElementPointsBounds* and RenderArea* entries move by offset itself. Example: with offset
		/// (5,3), a cached Bounds at (10,10) becomes (15,13). Empty rectangles and empty primitives
		/// are left unchanged.
		/// </summary>
		protected virtual void OffsetCachedGeometry(Point2D offset)
		{
			Point2D inverseOffset = GetInvertedVector(offset);

			foreach(string key in Cache.GetAllEntries())
			{
				// The switch matches only the exact keys, so a key such as
				// FrameRectangleBounds_RenderArea_Selected does not hit the FrameRectangle case
				// and falls through to the prefix checks below.
				switch(key)
				{
					case "FrameRectangle":
					{
						Rectangle2D rect = (Rectangle2D)Cache[key];
						if(rect.IsEmpty) continue;
						rect.Offset(inverseOffset);
						Cache.Add(key, rect, Cache.IsSerializable(key));
						continue;
					}
					case "Bounds":
					{
						Rectangle2D rect = (Rectangle2D)Cache[key];
						if(rect.IsEmpty) continue;
						rect.Offset(offset);
						Cache.Add(key, rect, Cache.IsSerializable(key));
						continue;
					}
				}

				if(key.StartsWith("FrameRectangleBounds"))
				{
					Rectangle2D rect = (Rectangle2D)Cache[key];
					if(!rect.IsEmpty)
					{
						rect.Offset(offset);
						Cache.Add(key, rect, Cache.IsSerializable(key));
					}
					continue;
				}

				if(key.StartsWith("ElementPointsBounds"))
				{
					Rectangle2D rect = (Rectangle2D)Cache[key];
					if(!rect.IsEmpty)
					{
						rect.Offset(offset);
						Cache.Add(key, rect, Cache.IsSerializable(key));
					}
					continue;
				}

				if(key.StartsWith("RenderArea"))
				{
					Rectangle2D rect = (Rectangle2D)Cache[key];
					if(!rect.IsEmpty)
					{
						rect.Offset(offset);
						Cache.Add(key, rect, Cache.IsSerializable(key));
					}
					continue;
				}

				if(key.StartsWith("ElementGeometry"))
				{
					// Each non-empty primitive is offset and stored back into the array, and the
					// array is then re-added under the same key.
					IGeometryPrimitive[] geometry = (IGeometryPrimitive[])Cache[key];

					for(int i=0; i<geometry.Length; ++i)
					{
						IGeometryPrimitive primitive = geometry[i];
						if(primitive.IsEmpty) continue;
						primitive.Offset(inverseOffset);
						geometry[i] = primitive;
					}

					Cache.Add(key, geometry, Cache.IsSerializable(key));
					continue;
				}

				// Hit-test paths are stored in page coordinates, so the offset is first converted
				// from container to page space. The key must have the form
				// HitTestArea_<unit>_<rest>; the unit name between the two underscores is parsed
				// case-insensitively into MeasurementUnitType and picks the unit for ToPointF. A
				// key without a second underscore makes Substring throw.
				if(key.StartsWith("HitTestArea"))
				{
					Point2D offsetInPageCoordinates = (Point2D)CoordinateConverter.ContainerToPage(this, (Size2D)offset);
					GraphicsPath hitTestArea = (GraphicsPath)Cache[key];
					string unitTypeString = key.Substring("HitTestArea_".Length);
					unitTypeString = unitTypeString.Substring(0, unitTypeString.IndexOf("_"));
					MeasurementUnitType unitType = (MeasurementUnitType)Enum.Parse(typeof(MeasurementUnitType), unitTypeString, true);
					PointF pointF = offsetInPageCoordinates.ToPointF(unitType);
					// The translation matrix transforms the cached GraphicsPath in place and is
					// disposed once the transform is applied.
					Matrix transform = new Matrix();
					using(transform)
					{
						transform.Translate(pointF.X, pointF.Y);
						hitTestArea.Transform(transform);
					}
					Cache.Add(key, hitTestArea, Cache.IsSerializable(key));
				}
			}
		}
		
		/// <summary>
		/// Does nothing while the container's object is deserializing. Otherwise it turns off
		/// action recording on the owning document and sets modifyingTransformQueue, restoring both
		/// in the finally block. Real work happens only when prevContainer is set and differs from
		/// the new container, that is, when the element is moving between containers.
		/// </summary>
		protected virtual void OnAddToContainer(IElementContainer container)
		{
			if(!container.Object.Deserializing)
			{
				// The document is found only for a Page or an ElementContainer; for any other
				// container it stays null and recording is left untouched.
				Document actionManager = null;

				if(container is Page)
				{
					actionManager = ((Page)container).Document;
				}
				else if(container is ElementContainer)
				{
					actionManager = ((ElementContainer)container).Document;
				}

				if(actionManager != null) actionManager.RecordingActions = false;
				
				modifyingTransformQueue = true;

				try
				{
					if(prevContainer != container && prevContainer != null)
					{
						// The walk starts at the new container when it is an Element and climbs
						// through Element ancestors, summing their angles into
						// currentContainerAngle.
						Element _container = container as Element;
						Angle currentContainerAngle = Angle.Degree0;

						for(; _container != null; _container = _container.Container as Element)
						{
							if(!_container.IsTransformQueueEmpty)
							{
								ITransformOperation[] operations = _container.TransformQueue.ToArray();

								// Inverses are enqueued in reverse order so that together they
								// undo the container's queue: a container queue [A, B] gives this
								// element B inverted, then A inverted.
								for(int i=operations.Length-1; i>=0; --i)
								{
									ITransformOperation operation = operations[i];
									TransformQueue.Enqueue((ITransformOperation)operation.Invert());
								}
							}

							currentContainerAngle += _container.Angle;
						}

						if(prevContainerTransforms != null)
						{
							// The saved transforms from the previous container are replayed in
							// order until the first rotation or flip this element refuses; the
							// break drops that operation and every one after it.
							foreach(ITransformOperation operation in prevContainerTransforms)
							{
								if(operation is TransformRotate)
								{
									TransformRotate rotateOperation = operation as TransformRotate;
									if(!CanRotate(rotateOperation.Angle, rotateOperation.OriginPoint)) break;
								}
								
								if(operation is TransformFlip)
								{
									TransformFlip flipOperation = operation as TransformFlip;

									if(((flipOperation.Type == FlipType.FlipX || flipOperation.Type == FlipType.FlipXY) && !CanFlipX(flipOperation.OriginPoint)) ||
										((flipOperation.Type == FlipType.FlipY || flipOperation.Type == FlipType.FlipXY) && !CanFlipY(flipOperation.OriginPoint)))
									{
										break;
									}
								}
								
								TransformQueue.Enqueue(operation);
							}
						}

						// Example: if the new container chain sums to 30 degrees and
						// prevContainerAngle is 10 degrees on a rotatable element, angle falls by
						// 20 degrees. Without CanRotate, Angle.Empty is used in place of
						// prevContainerAngle.
						angle -= currentContainerAngle - (CanRotate() ? prevContainerAngle : Angle.Empty);

						// BypassMoveCheck is raised only around the Location assignment and
						// cleared in finally even if the setter throws.
						BypassMoveCheck = true;

						try
						{
							// prevLocationInContainer goes through container.WorldToContainer, so
							// the saved point is treated as world coordinates and re-expressed in
							// the new container.
							Location = container.WorldToContainer(prevLocationInContainer);
						}
						finally
						{
							BypassMoveCheck = false;
						}

						// Clearing prevContainer and disposing the saved transforms ensures a
						// later add does not replay them.
						prevContainer = null;

						if(prevContainerTransforms != null)
						{
							prevContainerTransforms.Dispose();
							prevContainerTransforms = null;
						}
					}
				}
				finally
				{
					modifyingTransformQueue = false;

					if(actionManager != null) actionManager.RecordingActions = true;
				}
			}
		}

		protected virtual void OnAddToContainerComplete(IElementContainer container)
		{
		}

		/// <summary>
		/// Replaces a temporary style with a built one, or resolves the style against the document
		/// except on template editor pages. It then fills unset unit types, syncs the transform
		/// queue's translation unit, adds the element to layers, and calls the base last.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			if(usingTemporaryStyle)
			{
				Style style = BuildStyle();
				this.Style = style;
				usingTemporaryStyle = false;
				// ownsStyle is true only when BuildStyle returned a style.
				ownsStyle = style != null;
			}
			else 
			{
				if(!(this.Page is TemplateEditorPage))
				{
					ResolveElementStyle(document);
				}
			}

			// -1 marks an unset unit type. Example: an empty Location.X takes the page's
			// PageUnitType, while a non-empty one keeps its own UnitType; the three checks below
			// follow the same rule.
			if(LocationXUnitType == -1)
			{
				LocationXUnitType = (int)(Location.X.IsEmpty ? this.Page.PageUnitType : Location.X.UnitType);
			}

			if(LocationYUnitType == -1)
			{
				LocationYUnitType = (int)(Location.Y.IsEmpty ? this.Page.PageUnitType : Location.Y.UnitType);
			}

			if(WidthUnitType == -1)
			{
				WidthUnitType = (int)(Width.IsEmpty ? this.Page.PageUnitType : Width.UnitType);
			}

			if(HeightUnitType == -1)
			{
				HeightUnitType = (int)(Height.IsEmpty ? this.Page.PageUnitType : Height.UnitType);
			}
			
			if(transformQueue != null && transformQueue.CurrentTranslationMeasurementUnitType != UnitType)
			{
				transformQueue.CurrentTranslationMeasurementUnitType = UnitType;
			}

			// Layer membership is not changed while the application runs an undo or redo.
			if(Application == null || 
				(Application.CurrentInteractiveOperation != InteractiveOperation.Undo && 
				Application.CurrentInteractiveOperation != InteractiveOperation.Redo))
			{
				// Only non-connector elements placed directly on the page join layers: each
				// unlocked active layer that does not yet contain the element, and only if the
				// Diagram/Layer/AddElement feature is enabled.
				if(!IsConnector && Container == Page)
				{
					foreach(Layer layer in Page.ActiveLayers)
					{
						if(!layer.Locked && 
							!layer.Elements.Contains(this) && 
							FeatureEnabled("Diagram", "Layer", "AddElement"))
						{
							layer.Elements.Add(this);
						}
					}
				}
			}

			base.OnAddToDiagram(document);
		}

		/// <summary>
		/// Marks the behavior for serialization unless disposing, then reacts per property: ShowIn*
		/// changes purge state-specific cache entries, Protection and ShowIn* invalidate, and
		/// DynamicGuides adds or removes the page's guides. PropertyChanged for Behavior is raised
		/// last in every case.
		/// </summary>
		protected virtual void OnBehaviorPropertyChanged(
			object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(!Disposing) 
			{
				behaviorNeedsSerialization = true;
			}

			if(e.PropertyName == "ShowInSelectedState" || 
				e.PropertyName == "ShowInNormalState")
			{
				bool showInSelected = e.PropertyName == "ShowInSelectedState";

				// The render area changes only when the toggled state is the current one. Example:
				// a selected element whose ShowInNormalState changes gives false, so no
				// render-area events fire, yet the Normal cache entries are still purged.
				bool rectaneAreaHasChanged = ((Selected && showInSelected) || 
					(!Selected && !showInSelected));

				if(rectaneAreaHasChanged)
				{
					RaiseRenderAreaChangingEvent();
				}

				// Keys are collected first and removed after the loop, so the cache is not changed
				// during its own enumeration.
				StringCollection cachedEntriesToClear = new StringCollection();

				foreach(DictionaryEntry entry in this.Cache)
				{
					string key = (string)entry.Key;

					if(key.StartsWith("RenderArea"))
					{
						if((showInSelected && key.EndsWith("Selected")) || 
							(!showInSelected && key.EndsWith("Normal")))
						{
							cachedEntriesToClear.Add(key);
							continue;
						}
					}

					if(key.StartsWith("ElementPointsBounds"))
					{
						if((showInSelected && key.EndsWith("Selected")) || 
							(!showInSelected && key.EndsWith("Normal")))
						{
							cachedEntriesToClear.Add(key);
							continue;
						}
					}

					if(key.StartsWith("HasVisibleElementPoints"))
					{
						if((showInSelected && key.EndsWith("Selected")) || 
							(!showInSelected && key.EndsWith("Normal")))
						{
							cachedEntriesToClear.Add(key);
							continue;
						}
					}
				}

				foreach(string key in cachedEntriesToClear)
				{
					this.Cache.Remove(key, false);
				}

				// This key is removed separately because it starts with FrameRectangleBounds,
				// which none of the prefixes scanned above match.
				if(showInSelected)
				{
					this.Cache.Remove("FrameRectangleBounds_RenderArea_Selected", false);
				}
				else
				{
					this.Cache.Remove("FrameRectangleBounds_RenderArea_Normal", false);
				}

				if(rectaneAreaHasChanged)
				{
					RaiseRenderAreaChangedEvent();
				}

				Invalidate();
			}
			else if(e.PropertyName == "Protection")
			{
				Invalidate();
			}
			else if(e.PropertyName == "DynamicGuides" && Container is Page)
			{
				if(Behavior.DynamicGuides)
				{
					this.Page.AddDynamicGuides(this);
				}
				else
				{
					this.Page.RemoveDynamicGuides(this);
				}
			}

			// Turning on protection from selection deselects a selected element; this runs after
			// the Invalidate in the Protection branch above.
			if(Selected && e.PropertyName == "Protection" && 
				(Behavior.Protection & Protection.FromSelection) == Protection.FromSelection)
			{
				Selected = false;
			}

			// notify listeners that the behavior property has changed
			RaisePropertyChangedEvent("Behavior");
		}
		
		/// <summary>
		/// Raises PropertyChanging for Behavior first, then invalidates for the same
		/// display-related properties that OnBehaviorPropertyChanged invalidates after the change,
		/// so both the old and the new state get repainted.
		/// </summary>
		protected virtual void OnBehaviorPropertyChanging(object sender,
			System.ComponentModel.PropertyChangedEventArgs e)
		{
			// notify listeners that the behavior property is about to change
			RaisePropertyChangingEvent("Behavior");

			if(e.PropertyName == "ShowInSelectedState" || 
				e.PropertyName == "ShowInNormalState" || 
				e.PropertyName == "Protection")
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Same pattern as the other raisers in this file: nothing is raised when CanRaiseEvents is
		/// false, and a missing handler in Events is skipped.
		/// </summary>
		protected virtual void OnBroadcasted(BroadcastedEventArgs e)
		{
			if(CanRaiseEvents())
			{
				BroadcastedEventHandler broadcasted = (BroadcastedEventHandler)Events["Broadcasted"];
				if(broadcasted != null) broadcasted(this, e);
			}
		}

		/// <summary>
		/// Requires the template's clipping to hold exactly one element (zero elements also throws)
		/// whose type this element's type derives from. It copies that element's internal data,
		/// makes the name unique within the parent, pastes referenced objects, and fills an empty
		/// tooltip from the description, then the title, then the template name.
		/// </summary>
		protected virtual void OnBuildElementFromTemplate(Template template)
		{
			ElementClipping clip = (ElementClipping)template.DocumentClipping;

			if(clip.Elements.Count != 1) throw new InvalidOperationException("Template document clipping has more than one element. Template instance type cannot be assigned to this template. Remove the template instance type from this template or assign an appropriate template instance type");

			ElementClippingData clipElement = clip.Elements[0];

			// IsSubclassOf is false for equal types, so an element of exactly the clipped
			// element's type is rejected here.
			if(!this.GetType().IsSubclassOf(clipElement.Element.GetType())) throw new InvalidOperationException("Template document clipping has an element not derived from the type assigned");

			CopyInternalData(clipElement.Element, this);

			// Name is unknown in the template instance type construtor
			// to use its value in the element constructor.
			// We need to eventually rename it

			string oldName = this.Name;
	
			// A rename happens only when there is a parent and the current name clashes with a
			// sibling's.
			if(this.Parent != null && !this.Parent.IsUniqueChildObjectName(this, oldName))
			{
				this.Name = ObjectNameGenerator.CreateUniqueObjectName(this, this.Parent, oldName);
			}

			// Referenced objects are pasted after the rename, so they are attached to the element
			// under its final name.
			clipElement.PasteReferencedObjects(this);

			if(Tooltip.Length == 0)
			{
				if(template.TemplateInfo.Description != null && 
					template.TemplateInfo.Description.Length > 0)
				{
					Tooltip = template.TemplateInfo.Description;
				}
				else if(template.TemplateInfo.Title != null && 
					template.TemplateInfo.Title.Length > 0)
				{
					Tooltip = template.TemplateInfo.Title;
				}
				else
				{
					Tooltip = template.Name;
				}
			}
		}

		protected virtual void OnBuildElementFromTemplateComplete(Template template)
		{
		}

		/// <summary>
		/// Ensures the coordinates are initialized before a template is built from this element;
		/// the base always allows the build.
		/// </summary>
		protected virtual bool OnBuildTemplateFromElement()
		{
			if(NeedInitializeCoordinates()) InitializeCoordinates();

			return true;
		}

		protected virtual bool OnBuildTemplateFromElementComplete(Template template)
		{
			return true;
		}

		/// <summary>
		/// Runs the same two checks as OnBuildElementFromTemplate but reports the failure through
		/// message and a false result instead of throwing.
		/// </summary>
		protected virtual bool OnCheckCanAssignToTemplate(Template template, out string message)
		{
			message = null;

			ElementClipping clip = (ElementClipping)template.DocumentClipping;

			if(clip.Elements.Count != 1)
			{
				message = "Template document clipping has more than one element";
				return false;
			}

			ElementClippingData clipElement = clip.Elements[0];

			if(!this.GetType().IsSubclassOf(clipElement.Element.GetType()))
			{
				message = "Template document clipping has an element not derived from the type assigned";
				return false;
			}

			return true;
		}
		
		protected virtual void OnClick(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler click = (DiagramMouseEventHandler)Events["Click"];
				if(click != null) click(this, e);
			}
		}

		protected virtual void OnConnected(ConnectivityEventArgs e)
		{
			if(CanRaiseEvents())
			{
				ConnectivityEventHandler connected = (ConnectivityEventHandler)Events["Connected"];
				if(connected != null) connected(this, e);
			}
		}

		protected virtual void OnConnectedToPlugPoint(ConnectionPoint connectionPoint, 
			PlugPoint plugPoint)
		{
		}

		protected virtual void OnConnecting(ConnectivityEventArgs e)
		{
			if(CanRaiseEvents())
			{
				ConnectivityEventHandler connecting = (ConnectivityEventHandler)Events["Connecting"];
				if(connecting != null) connecting(this, e);
			}
		}

		protected virtual void OnConnectingToPlugPoint(ConnectionPoint connectionPoint, 
			PlugPoint plugPoint)
		{
		}

		/// <summary>
		/// Outside deserialization, forwards the change as a ConnectionPoint element-points change
		/// and flags connection points for serialization; PropertyChanged is raised even while
		/// deserializing.
		/// </summary>
		protected virtual void OnConnectionPointsCollectionChanged(object sender,
			CollectionChangeEventArgs e)
		{
			if(!Deserializing)
			{
				ElementPointsChanged(this, typeof(ConnectionPoint), e);
				connectionPointsNeedSerialization = true;
			}

			RaisePropertyChangedEvent("ConnectionPoints");
		}

		/// <summary>
		/// Order is the mirror of the Changed handler: PropertyChanging is raised before
		/// ElementPointsChanging.
		/// </summary>
		protected virtual void OnConnectionPointsCollectionChanging(object sender,
			CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("ConnectionPoints");

			if(!Deserializing)
			{
				ElementPointsChanging(this, typeof(ConnectionPoint), e);
			}
		}

		/// <summary>
		/// A property change on the collection object only flags serialization; element-point
		/// change notifications are not sent.
		/// </summary>
		protected virtual void OnConnectionPointsPropertyChanged(
			object sender, PropertyChangedEventArgs e)
		{
			if(!Deserializing)
			{
				connectionPointsNeedSerialization = true;
			}

			// notify listeners that the connection points collection type has changed
			RaisePropertyChangedEvent("ConnectionPoints");
		}
		
		protected virtual void OnConnectionPointsPropertyChanging(object sender,
			PropertyChangedEventArgs e)
		{
			// notify listeners that the connection points collection type is about to change
			RaisePropertyChangingEvent("ConnectionPoints");
		}

		/// <summary>
		/// The base container, layout, routing and transform-queue hooks below do nothing;
		/// subclasses override the ones they need.
		/// </summary>
		protected virtual void OnContainerChainChanged()
		{
		}

		protected virtual void OnContainerLayoutDirectionChanged(IElementContainer container)
		{
		}

		protected virtual void OnContainerLayoutDirectionChanging(IElementContainer container)
		{
		}

		protected virtual void OnContainerLayoutEngineChanged(IElementContainer container)
		{
		}

		protected virtual void OnContainerLayoutEngineChanging(IElementContainer container)
		{
		}

		protected virtual void OnContainerLayoutEnginePropertyChanged(IElementContainer container,
			PropertyChangedEventArgs e)
		{
		}

		protected virtual void OnContainerLayoutEnginePropertyChanging(IElementContainer container,
			PropertyChangedEventArgs e)
		{
		}

		protected virtual void OnContainerRoutingEngineChanged(IElementContainer container)
		{
		}

		protected virtual void OnContainerRoutingEngineChanging(IElementContainer container)
		{
		}

		protected virtual void OnContainerRoutingEnginePropertyChanged(IElementContainer container,
			PropertyChangedEventArgs e)
		{
		}

		protected virtual void OnContainerRoutingEnginePropertyChanging(IElementContainer container,
			PropertyChangedEventArgs e)
		{
		}

		protected virtual void OnContainerSizePositionChanged(IElementContainer container)
		{
		}

		protected virtual void OnContainerSizePositionChanging(IElementContainer container)
		{
		}

		protected virtual void OnContainerTransformQueueChanged(IElementContainer container)
		{
		}

		protected virtual void OnContainerTransformQueueChanging(IElementContainer container)
		{
		}

		/// <summary>
		/// Unlike connection points, control-point changes set no serialization flag.
		/// </summary>
		protected virtual void OnControlPointsCollectionChanged(object sender,
			CollectionChangeEventArgs e)
		{
			if(!Deserializing)
			{
				ElementPointsChanged(this, typeof(ControlPoint), e);
			}

			RaisePropertyChangedEvent("ControlPoints");
		}

		protected virtual void OnControlPointsCollectionChanging(object sender,
			CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("ControlPoints");

			if(!Deserializing)
			{
				ElementPointsChanging(this, typeof(ControlPoint), e);
			}
		}

		/// <summary>
		/// When the element is linked to its source template and a library database is available,
		/// it looks the template up by id and then by name, and rebuilds the element if the
		/// template was found by name or has a newer TimeStamp than SourceTemplateTimeStamp.
		/// </summary>
		protected override void OnDiagramHostChanged()
		{
			base.OnDiagramHostChanged();

			if(LinkToSourceTemplate && Application != null && Application.LibraryDatabase != null)
			{
				bool rebuild = false;

				IxdaLio.DrariRix.Library.Template template = null;

				if(this.SourceTemplateId != Guid.Empty && Application.LibraryDatabase.TemplateObjects.IndexOf(SourceTemplateId) >= 0)
				{
					template = Application.LibraryDatabase.GetTemplate(SourceTemplateId);
				}

				// Example: if the id resolves to a template that has since been renamed, the
				// lookup falls back to SourceTemplateName; when that name exists, a rebuild is
				// forced whatever the timestamps. When it does not exist, the template found by id
				// is kept and only the timestamp check applies.
				if(template == null || template.Name != SourceTemplateName)
				{
					if(Application.LibraryDatabase.TemplateObjects.IndexOf(SourceTemplateName) >= 0)
					{
						template = Application.LibraryDatabase.GetTemplate(SourceTemplateName);
						rebuild = true;
					}
				}

				if(template != null && !rebuild && template.TimeStamp > SourceTemplateTimeStamp)
				{
					rebuild = true;
				}

				if(template != null)
				{
					if(rebuild)
					{
						// we purposely disable actions recording here because we make very low level element
						// properties changes. The only new action which needs to be remembered is that the element
						// has been rebuilt from the current element clipping of the new version of the template

						Document document = this.Document;

						bool changedRecordingActions = false;

						// Recording is switched off only if it was on, and changedRecordingActions
						// makes the finally block restore just that case.
						if(document != null && document.RecordingActions)
						{
							changedRecordingActions = true;
							document.RecordingActions = false;
						}

						try
						{
							// The transform queue is cloned before it is cleared so that the
							// rebuild starts from an empty queue and the element's existing
							// transforms can be re-enqueued afterwards; the clone is disposed by
							// the using block.
							TransformOperationQueue transformQueueAux = (TransformOperationQueue)this.TransformQueue.Clone();

							using(transformQueueAux)
							{
								// Size and location are captured before the rebuild and written
								// back after it, so the template's own geometry does not move or
								// resize the element.
								Size2D size = this.Size;
								Point2D location = this.Location;

								this.TransformQueue.Clear();

								this.BuildElementFromTemplate(template);

								this.Location = location;
								this.Size = size;

								foreach(ITransformOperation transformation in transformQueueAux)
								{
									this.TransformQueue.Enqueue(transformation);
								}
							}

							this.Page.Document.IsDirty = true;
						}
						finally
						{
							if(changedRecordingActions)
							{
								document.RecordingActions = true;
							}
						}

					}
				}
			}
		}

		protected virtual void OnDisconnected(ConnectivityEventArgs e)
		{
			if(CanRaiseEvents())
			{
				ConnectivityEventHandler disconnected = (ConnectivityEventHandler)Events["Disconnected"];
				if(disconnected != null) disconnected(this, e);
			}
		}

		protected virtual void OnDisconnectedFromPlugPoint(ConnectionPoint connectionPoint, 
			PlugPoint plugPoint)
		{
		}

		protected virtual void OnDisconnecting(ConnectivityEventArgs e)
		{
			if(CanRaiseEvents())
			{
				ConnectivityEventHandler disconnecting = (ConnectivityEventHandler)Events["Disconnecting"];
				if(disconnecting != null) disconnecting(this, e);
			}
		}

		protected virtual void OnDisconnectingFromPlugPoint(ConnectionPoint connectionPoint, 
			PlugPoint plugPoint)
		{
		}
		
		protected virtual void OnDoubleClick(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler doubleClick = (DiagramMouseEventHandler)Events["DoubleClick"];
				if(doubleClick != null) doubleClick(this, e);
			}
		}
		
		protected virtual void OnDragDrop(DiagramDragEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramDragEventHandler dragDrop = (DiagramDragEventHandler)Events["DragDrop"];
				if(dragDrop != null) dragDrop(this, e);
			}
		}
		
		protected virtual void OnDragEnter(DiagramDragEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramDragEventHandler dragEnter = (DiagramDragEventHandler)Events["DragEnter"];
				if(dragEnter != null) dragEnter(this, e);
			}
		}
		
		protected virtual void OnDragLeave(DiagramDragEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramDragEventHandler dragLeave = (DiagramDragEventHandler)Events["DragLeave"];
				if(dragLeave != null) dragLeave(this, e);
			}
		}
		
		protected virtual void OnDragOver(DiagramDragEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramDragEventHandler dragOver = (DiagramDragEventHandler)Events["DragOver"];
				if(dragOver != null) dragOver(this, e);
			}
		}

		protected virtual void OnDrawComplete(RenderEventArgs e)
		{
			if(CanRaiseEvents())
			{
				RenderEventHandler drawComplete = (RenderEventHandler)Events["DrawComplete"];
				if(drawComplete != null) drawComplete(this, e);
			}
		}
		
		protected virtual void OnDrawing(RenderEventArgs e)
		{
			if(CanRaiseEvents())
			{
				RenderEventHandler drawing = (RenderEventHandler)Events["Drawing"];
				if(drawing != null) drawing(this, e);
			}
		}

		protected virtual void OnElementPointMouseEvent(ElementPoint elementPoint, MouseEventType eventType, DiagramMouseEventArgs e)
		{
		}

		protected virtual void OnElementPointsChanged(Type type, EventArgs e)
		{
		}
		
		protected virtual void OnElementPointsChanging(Type type, EventArgs e)
		{
		}

		/// <summary>
		/// Initializes coordinates on joining a container unless the container's object is
		/// deserializing; the base always reports success.
		/// </summary>
		protected virtual bool OnFinalizeForContainer(IElementContainer container)
		{
			if(!container.Object.Deserializing && NeedInitializeCoordinates()) InitializeCoordinates();

			return true;
		}

		protected virtual void OnFinishLayout(LayoutEventArgs e)
		{
			if(CanRaiseEvents())
			{
				LayoutEventHandler finishLayout = (LayoutEventHandler)Events["FinishLayout"];
				if(finishLayout != null) finishLayout(this, e);
			}
		}
		
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			if(CanRaiseEvents())
			{
				KeyEventHandler keyDown = (KeyEventHandler)Events["KeyDown"];
				if(keyDown != null) keyDown(this, e);
			}
		}
		
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			if(CanRaiseEvents())
			{
				KeyPressEventHandler keyPress = (KeyPressEventHandler)Events["KeyPress"];
				if(keyPress != null) keyPress(this, e);
			}
		}
		
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			if(CanRaiseEvents())
			{
				KeyEventHandler keyUp = (KeyEventHandler)Events["KeyUp"];
				if(keyUp != null) keyUp(this, e);
			}
		}

		/// <summary>
		/// Invalidates before raising PropertyChanged for Layers, so listeners run after the
		/// repaint has been requested.
		/// </summary>
		protected virtual void OnLayersCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			Invalidate();
			RaisePropertyChangedEvent("Layers");
		}

		protected virtual void OnLayersCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			RaisePropertyChangingEvent("Layers");
		}
		
		/// <summary>
		/// Base layer-visibility and page-setting hooks below are empty extension points.
		/// </summary>
		protected virtual void OnLayerVisibilityChanged(Layer layer)
		{
		}
		
		protected virtual void OnLayerVisibilityChanging(Layer layer)
		{
		}
		
		protected virtual void OnMouseDown(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler mouseDown = (DiagramMouseEventHandler)Events["MouseDown"];
				if(mouseDown != null) mouseDown(this, e);
			}
		}
		
		protected virtual void OnMouseEnter(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler mouseEnter = (DiagramMouseEventHandler)Events["MouseEnter"];
				if(mouseEnter != null) mouseEnter(this, e);
			}
		}
		
		protected virtual void OnMouseHover(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler mouseHover = (DiagramMouseEventHandler)Events["MouseHover"];
				if(mouseHover != null) mouseHover(this, e);
			}
		}
		
		protected virtual void OnMouseLeave(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler mouseLeave = (DiagramMouseEventHandler)Events["MouseLeave"];
				if(mouseLeave != null) mouseLeave(this, e);
			}
		}
		
		protected virtual void OnMouseMove(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler mouseMove = (DiagramMouseEventHandler)Events["MouseMove"];
				if(mouseMove != null) mouseMove(this, e);
			}
		}
		
		protected virtual void OnMouseUp(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler mouseUp = (DiagramMouseEventHandler)Events["MouseUp"];
				if(mouseUp != null) mouseUp(this, e);
			}
		}
		
		protected virtual void OnMouseWheel(DiagramMouseEventArgs e)
		{
			if(CanRaiseEvents())
			{
				DiagramMouseEventHandler mouseWheel = (DiagramMouseEventHandler)Events["MouseWheel"];
				if(mouseWheel != null) mouseWheel(this, e);
			}
		}
		
		protected virtual void OnPageCoordinateSystemChanged()
		{

		}

		protected virtual void OnPageScaleChanged()
		{

		}

		/// <summary>
		/// The cached RenderArea is dropped between the changing and changed events, and only when
		/// the page is not deserializing and the element renders a shadow.
		/// </summary>
		protected virtual void OnPageShadowOffsetChanged()
		{
			if(!this.Page.Deserializing && this.NeedRenderShadow)
			{
				RaiseRenderAreaChangingEvent();
				this.Cache.Remove("RenderArea", true);
				RaiseRenderAreaChangedEvent();
			}
		}

		protected virtual void OnPageZoomLevelChanged()
		{

		}

		/// <summary>
		/// Outside deserialization, reports a pin-point element-points change and flags the pin
		/// point for serialization; changes to Offset or PositionType also raise
		/// SizePositionChanged. PropertyChanged for PinPoint is raised in every case.
		/// </summary>
		protected virtual void OnPinPointPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(!Deserializing)
			{
				ElementPointsChanged(this, typeof(ElementPinPoint), e);
				pinPointNeedsSerialization = true;

				if(e.PropertyName == "Offset" || e.PropertyName == "PositionType")
				{
					RaiseSizePositionChangedEvent();
				}
			}

			RaisePropertyChangedEvent("PinPoint");
		}

		#endregion
	}
}
