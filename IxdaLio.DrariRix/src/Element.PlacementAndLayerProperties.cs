using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml.Serialization;

using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.ToolBox.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Base class for all diagram elements, both native Cycad and custom user elements, drawing on the Diagram's containers
	/// </summary>
	public abstract partial class Element : BaseObject, ITraversableHierarchicalObject, ICloneable
	{
		#region Public properties (behavior and data)

		/// <summary>
		/// The friendly name of the element's type
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				// A custom element attribute takes precedence over a template instance attribute.
				// Otherwise the base friendly name is used.
				object[] attributes = GetType().GetCustomAttributes(typeof(CustomElementTypeAttribute), false);
				if(attributes.Length > 0)
				{
					CustomElementTypeAttribute customElementTypeAttribute = attributes[0] as CustomElementTypeAttribute;
					return customElementTypeAttribute.FriendlyName;
				}
				attributes = GetType().GetCustomAttributes(typeof(TemplateInstanceTypeAttribute), false);
				if(attributes.Length > 0)
				{
					TemplateInstanceTypeAttribute templateInstanceTypeAttribute = attributes[0] as TemplateInstanceTypeAttribute;
					return templateInstanceTypeAttribute.FriendlyName;
				}
				return base.FriendlyTypeName;
			}
		}

		/// <summary>
		/// The name of the functional sub unit this object belongs to
		/// </summary>
		[ReadOnly(true)]
		[DefaultValue("Element")]
		[Browsable(false)]
		public override string FunctionalSubUnitName
		{
			get { return "Element"; }
		}

		//# <summary>
		///# The height of this object.
		///# </summary>
		[Category("Size and location")]
		[Description("Height of the element.")]
		[Hookable(false)]
		[Recordable(false)]
		[XmlIgnore]
		[Browsable(false)]
		public virtual MeasurementUnit Height
		{
			get
			{
				// The height is measured between the transformed top-left and bottom-left corners
				// of the frame. This makes it follow rotation and scaling rather than the
				// untransformed box.
				Point2D p1 = FrameRectangle.Location;
				Point2D p2 = new Point2D(FrameRectangle.Left, FrameRectangle.Bottom);
				p1 = GetTransformedPoint(p1);
				p2 = GetTransformedPoint(p2);
				MeasurementUnit m = new Line(p1, p2).Length;
				// A HeightUnitType of -1 means the measured unit is kept. Otherwise the height is
				// converted into the unit last given to Size.
				if(HeightUnitType != -1)
				{
					if((int)m.UnitType != HeightUnitType)
					{
						MeasurementUnitType type = (MeasurementUnitType)HeightUnitType;
						return new MeasurementUnit(MeasurementUnit.ConvertValue(m, type), type);
					}
				}
				return m;
			}
			set { Size = new Size2D(Size.Width, value); }
		}

		/// <summary>
		/// The hyperlinked reference associated with the element
		/// </summary>
		[Description("Hyperlinked reference associated with the element. When the mouse is clicked over the element the hosting application will attempt to navigate to the hyperlinked reference. Supported only in a Web environment.")]
		[DefaultValue("")]
		[Recordable(true)]
		[Category("Data Web")]
		public virtual string Href
		{
			get
			{
				object href = ExtendedProperties[HrefPropertyHashCode];
				return href == null ? string.Empty : (string)href;
			}
			set
			{
				if(value != Href)
				{
					RaisePropertyChangingEvent("Href");
					// Clearing the value removes the entry by the name "Href", while reads and
					// writes use HrefPropertyHashCode.
					if(value == null || value.Length == 0) ExtendedProperties.Remove("Href");
					else ExtendedProperties[HrefPropertyHashCode] = value;
					RaisePropertyChangedEvent("Href");
				}
			}
		}

		/// <summary>
		/// Determines whether the element is a connector. Connectors may provide services for connecting with other elements.
		/// </summary>
		[Description("The flag that specifies whether this element acts as a connector. Connector can rebroadcast events and can be dynamically glued to other connectors.")]
		[Category("Behavior")]
		[Browsable(false)]
		public virtual bool IsConnector
		{
			get { return this is IConnector; }
		}

		/// <summary>
		/// True if this element is part of a larger set of elements that are moved simultaneously as an aggregate object
		/// </summary>
		[Recordable(true)]
		[Browsable(false)]
		public bool IsPartOfBulkMove
		{
			get { return partOfBulkMove > 0; }
			set
			{
				// Events fire only on the outer transitions of the nesting counter, 0 to 1 and 1
				// to 0. Nested calls just adjust the count, so each true must be matched by a
				// false.
				bool raiseEvents = (partOfBulkMove == 0 && value) || (partOfBulkMove == 1 && !value);
				if(raiseEvents) RaisePropertyChangingEvent("IsPartOfBulkMove");
				// The count is not clamped, so an unmatched false drives it below zero and
				// IsPartOfBulkMove stays false until it is balanced.
				partOfBulkMove += value ? 1 : -1;
				if(raiseEvents)
				{
					// The glued elements are told about the new point positions only when the last
					// bulk move ends, not after every step.
					if(!IsPartOfBulkMove) NotifyGluedElementPointsPositionChanged(false);
					RaisePropertyChangedEvent("IsPartOfBulkMove");
				}
			}
		}

		/// <summary>
		/// Get the number of layers this element is assigned to
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		public int LayerCount
		{
			get
			{
				if(ProxyOwner != null) return ProxyOwner.LayerCount;
				return layers == null ? 0 : layers.Count;
			}
		}

		/// <summary>
		/// Get the layers this element is assigned to
		/// </summary>
		[Recordable(false)]
		[MergableProperty(false)]
		[Hookable(false)]
		[Category("Data")]
		[Description("The collection of layers that the element is assigned to. A layer is a diagramming unit that logically groups a page's diagram elements, and is used to: apply an appearance filter; apply snapping and gluing; and display or hide elements.")]
		public ElementLayerCollection Layers
		{
			get
			{
				if(ProxyOwner != null) return ProxyOwner.Layers;
				// Layers are created lazily and never while the element is disposed or disposing,
				// so the result can be null then.
				if(layers == null && !Disposed && !Disposing)
				{
					layers = new ElementLayerCollection(this);
					HookLayersEvents();
				}
				return layers;
			}
		}

		///# <summary>
		///# The length of this object.
		///# </summary>
		[Category("Size and location")]
		[Hookable(false)]
		[Browsable(false)]
		[Description("The length of the element, measured from its start point to its end point.")]
		[Recordable(false)]
		public virtual MeasurementUnit Length
		{
			get
			{
				Line line = new Line(StartPoint, EndPoint);
				return line.Length;
			}
		}

		/// <summary>
		/// The element's offset position, which is stored in the element's Location property.  
		/// The offset position uses the element's PinPoint property to set the offset
		/// </summary>
		[Category("Size and location")]
		[Description("Element's location, which is the same as the location of the element's PinPoint.")]
		[Recordable(false)]
		[XmlIgnore]
		[BrowseInCartesianCoordinates(true)]
		[Hookable(false)]
		public virtual Point2D Location
		{
			get
			{
				if(Disposed || Disposing) return Point2D.Empty;
				Point2D point = PinPoint.Location;
				// A unit type of -1 means no unit has been stored, so the pin point's own unit is
				// kept. If both axes already match, the point is returned without conversion.
				if((LocationXUnitType == -1 || (int)point.X.UnitType == LocationXUnitType) && (LocationYUnitType == -1 || (int)point.Y.UnitType == LocationYUnitType)) return point;
				MeasurementUnitType typex = LocationXUnitType == -1 ? point.X.UnitType : (MeasurementUnitType)LocationXUnitType;
				MeasurementUnitType typey = LocationYUnitType == -1 ? point.Y.UnitType : (MeasurementUnitType)LocationYUnitType;
				return new Point2D(new MeasurementUnit(MeasurementUnit.ConvertValue(point.X, typex), typex), new MeasurementUnit(MeasurementUnit.ConvertValue(point.Y, typey), typey));
			}
			set
			{
				// The unit of each non-empty coordinate is stored before the equality check. A
				// value that equals the current location but uses a new unit still changes the
				// unit the getter reports.
				if(!value.X.IsEmpty) LocationXUnitType = (int)value.X.UnitType;
				if(!value.Y.IsEmpty) LocationYUnitType = (int)value.Y.UnitType;
				if(Location == value) return;
				Point2D p = new Point2D(value.X - Location.X, value.Y - Location.Y);
				// When a combined move is refused, the code tries a move along X only, then along
				// Y only. If neither is allowed the location stays as it is.
				if(!CanMove(p.X, p.Y))
				{
					if(CanMove(p.X, MeasurementUnit.Empty)) p.Y = MeasurementUnit.Empty;
					else if(CanMove(MeasurementUnit.Empty, p.Y)) p.X = MeasurementUnit.Empty;
					else return; // No movement in either direction
				}
				Move(p.X, p.Y);
			}
		}

		/// <summary>
		/// True if the element's type is a template instance type that is linked to its template
		/// </summary>
		[Recordable(false)]
		private bool LinkToSourceTemplate
		{
			get
			{
				object[] attributes = GetType().GetCustomAttributes(typeof(TemplateInstanceTypeAttribute), false);
				if(attributes.Length == 0) return false;
				TemplateInstanceTypeAttribute templateInstanceTypeAttribute = attributes[0] as TemplateInstanceTypeAttribute;
				// Both flags must be set. An instance type not linked to its template returns
				// false.
				return templateInstanceTypeAttribute.IsInstanceType && templateInstanceTypeAttribute.LinkToTemplate;
			}
		}

		/// <summary>
		/// An arbitrary string added to the end of the map area tag generated for this element during web rendering
		/// </summary>
		[Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[Recordable(true)]
		[Category("Data Web")]
		[Description("An arbitrary string which is added to the end of map area tag which is generated for this element during web rendering.\nThis property is for advanced use only.")]
		public virtual string MapAreaAttributes
		{
			get
			{
				object mapAreaAttributes = ExtendedProperties[MapAreaAttributesPropertyHashCode];
				return mapAreaAttributes == null ? string.Empty : (string)mapAreaAttributes;
			}
			set
			{
				if(value != MapAreaAttributes)
				{
					RaisePropertyChangingEvent("MapAreaAttributes");
					// As with Href, removal uses the property name while reads and writes use
					// MapAreaAttributesPropertyHashCode.
					if(value == null || value.Length == 0) ExtendedProperties.Remove("MapAreaAttributes");
					else ExtendedProperties[MapAreaAttributesPropertyHashCode] = value;
					RaisePropertyChangedEvent("MapAreaAttributes");
				}
			}
		}

		/// <summary>
		/// Gets or sets the master layer of this element.
		/// </summary>
		[Category("Data")]
		[Description("The layer that is marked as the element's master layer. If an element is assigned to more than one layer then the settings of the master layer (such as layer filter and render visibility) will have precedence over other layers.")]
		[MergableProperty(false)]
		[TypeConverter(typeof(ElementMasterLayerConverter))]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[Hookable(false)]
		public Layer MasterLayer
		{
			get
			{
				if(ProxyOwner != null) return ProxyOwner.MasterLayer;
				return masterLayer;
			}
			set
			{
				if(masterLayer != value)
				{
					// A master layer must be one of the element's own layers. Null clears it, and
					// the check runs before any changing event is raised.
					if(value != null && (layers == null || !layers.Contains(value))) throw new Exception("Cannot set the Master layer - the element is not assigned to the specified layer");
					RaisePropertyChangingEvent("MasterLayer");
					Document document = Document;
					bool suspendRecording = false;
					// The Visible change events are raised with recording switched off, so they
					// are not recorded as separate actions. Only the MasterLayer change itself is
					// recorded.
					if(document != null && document.RecordingActions)
					{
						suspendRecording = true;
						document.RecordingActions = false;
					}
					RaisePropertyChangingEvent("Visible");
					// Recording is switched back on between the Visible events so the container
					// visibility calls run with the caller's recording state. It is switched off
					// again around the changed event.
					if(suspendRecording) document.RecordingActions = true;
					// The container is told about visibility only for a finalized element that is
					// not a proxy. A proxy defers to its owner's container.
					if(ProxyOwner == null && Container != null && FinalizedForContainer) Container.ElementVisibilityChanging(this);
					masterLayer = value;
					if(ProxyOwner == null && Container != null && FinalizedForContainer) Container.ElementVisibilityChanged(this);
					if(suspendRecording) document.RecordingActions = false;
					RaisePropertyChangedEvent("Visible");
					if(suspendRecording) document.RecordingActions = true;
					RaisePropertyChangedEvent("MasterLayer");
				}
			}
		}
		/// <summary>
		/// Determines if the element displays a shadow.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		public virtual bool NeedRenderShadow
		{
			get
			{
				if(Disposed || Disposing) return false;
				// The result is cached. A shadow is needed if the outline, fill or text shadow
				// color is neither empty nor transparent.
				if(Cache.Contains("NeedRenderShadow")) return (bool)Cache["NeedRenderShadow"];
				bool needsShadow = false;
				if(Style.OutlineProperties.ShadowColor != Color.Empty && Style.OutlineProperties.ShadowColor != Color.Transparent) needsShadow = true;
				if(Style.FillProperties.ShadowColor != Color.Empty && Style.FillProperties.ShadowColor != Color.Transparent) needsShadow = true;
				if(Style.TextProperties.ShadowColor != Color.Empty && Style.TextProperties.ShadowColor != Color.Transparent) needsShadow = true;
				Cache.Add("NeedRenderShadow", needsShadow, true);
				return needsShadow;
			}
		}

		/// <summary>
		/// The element's opacity - a value in 0-1 range with 0 being transparent and 1 being opaque
		/// </summary>
		[Editor(typeof(OpacityEditor), typeof(UITypeEditor))]
		[Category("Appearance")]
		[DefaultValue(1f)]		
		[Description("Element opacity. This is a value in 0.0 to 1.0 range where 0.0 designates full transparency and 1.0 designates full opacity.")]
		[MergableProperty(true)]
		[InvalidateOnChanged(true)]
		[InvalidateOnChanging(true)]
		[Hookable(false)]
		[Recordable(true)]
		public virtual float Opacity
		{
			get { return opacity; }
			set
			{
				if(value != Opacity)
				{
					// The range check runs only when the value differs, so setting the current
					// value never throws.
					if(value < 0 || value > 1) throw new ArgumentException("Opacity value must be defined in 0.0 to 1.0 range where 0.0 designates full transparency and 1.0 designates full opacity.", "value");
					RaisePropertyChangingEvent("Opacity");
					opacity = value;
					RaisePropertyChangedEvent("Opacity");
				}
			}
		}

		/// <summary>
		/// Page that hosts this element
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		[Hookable(false)]
		public Page Page
		{
			get
			{
				if(ProxyOwner != null) return ProxyOwner.Page;
				if(Container != null)
				{
					// A nested element resolves its page through the chain of parent elements. The
					// result is null when no ancestor is a Page.
					if(Container.Object is Page) return Container.Object as Page;
					if(Container.Object is Element) return ((Element)Container.Object).Page;
				}
				return null;
			}
		}

		/// <summary>
		/// Parent element of this element
		/// </summary>
		[Hookable(false)]
		[Recordable(false)]
		[Browsable(false)]
		public override BaseObject Parent
		{
			get
			{
				return Container == null ? null : Container.Elements;
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[Description("The bitmask of parts for this object.")]
		public override int Parts
		{
			// Bit 2 is added to whatever parts the base class reports.
			get { return base.Parts | 2; }
		}

		/// <summary>
		/// The element's pin point, which is used to define the element's location. It is also used as the origin point for interactive rotation and flip operations applied to the element.
		/// </summary>
		[Category("Element points")]
		[MergableProperty(false)]
		[Recordable(true)]
		[Hookable(true)]
		[InvalidateOnChanged(true)]
		[InvalidateOnChanging(true)]
		[Description("The element's pin point, which is used to define the element's location. It is also used as the origin point for interactive rotation and flip operations applied to the element.")]
		[XmlIgnore]
		public ElementPinPoint PinPoint
		{
			get
			{
				// The pin point is built lazily on first access, and not during or after disposal,
				// when the result stays null.
				if(pinPoint == null && !Disposed && !Disposing)
				{
					pinPoint = BuildPinPoint();
                    HookPinPointEvents();
				}
				return pinPoint;
			}
			set
			{
				if(pinPoint != value)
				{
                    // Null is rejected only when it differs from the current pin point.
                    if(value == null) throw new ArgumentNullException("value");
					RaisePropertyChangingEvent("PinPoint");
                    UnhookPinPointEvents();
					// The old pin point is handed to the root, or to this element when it is a
					// proxy, for later disposal instead of being disposed here.
					if(pinPoint != null) DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, pinPoint, false);
					pinPoint = value;
					// A pin point set during deserialization is not marked for serialization.
					if(!Deserializing) pinPointNeedsSerialization = true;
                    HookPinPointEvents();
					RaisePropertyChangedEvent("PinPoint");
				}
			}
		}

		/// <summary>
		/// The collection of element-specific plug points
		/// </summary>
		[MergableProperty(false)]
		[Browsable(false)]
		[Hookable(true)]
		public PlugPointCollection PlugPoints
		{
			get
			{
			    if(plugPoints == null && !Disposed && !Disposing)
				{
					plugPoints = BuildPlugPoints();
	                HookPlugPointsEvents();
	            }
				return plugPoints;
			}
		}

		/// <summary>
		/// If true, the element's page is not modified when element is moved from one page to another
		/// </summary>
		[Recordable(true)]
		[Browsable(false)]
		public bool PreservePageDataOnContainerChange
		{
			get { return preservePageDataOnContainerChange; }
			set
			{
				if(value != PreservePageDataOnContainerChange)
				{
					RaisePropertyChangingEvent("PreservePageDataOnContainerChange");
					preservePageDataOnContainerChange = value;
					RaisePropertyChangedEvent("PreservePageDataOnContainerChange");
				}
			}
		}

		/// <summary>
		/// The proxy owner of this element
		/// </summary>
		[Hookable(false)]
		[Recordable(false)]
		[Browsable(false)]
		[XmlIgnore]
		public Element ProxyOwner
		{
			get { return proxyOwner; }
			set
			{
				if(proxyOwner != value)
				{
					RaisePropertyChangingEvent("ProxyOwner");
					// When an element first becomes a proxy it is detached from its container.
					// From then on Page, layers and master layer come from the owner.
					if(proxyOwner == null && Container != null) Container = null;
					proxyOwner = value;
					// The owner's internal data is copied into this element whenever a non-null
					// owner is assigned.
					if(proxyOwner != null) CopyInternalData(proxyOwner, this);
					RaisePropertyChangedEvent("ProxyOwner");
				}
			}
		}

		/// <summary>
		/// The collection of element's resize handles
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		[MergableProperty(false)]
		public ResizeHandleCollection ResizeHandles
		{
			get
			{
			    if(resizeHandles == null && !Disposed && !Disposing)
				{
			        resizeHandles = BuildResizeHandles();
			        HookResizeHandlesEvents();
                }
				return resizeHandles;
			}
		}

		/// <summary>
		/// The collection of element's rotation points
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		[MergableProperty(false)]
		public RotationPointCollection RotationPoints
		{
			get
			{
			    if(rotationPoints == null && !Disposed && !Disposing)
				{
					rotationPoints = BuildRotationPoints();
                    HookRotationPointsEvents();
                }
				return rotationPoints;
			}
		}

		/// <summary>
		/// Get or set the element's selected state
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		public virtual bool Selected
		{
			get { return selected; }
			set
			{
				if(Selected != value)
				{
					if(value && Page == null) throw new Exception("Element can be selected only if it is on a Page");
					if(value)
					{
						// A selection refused by CanSelect returns quietly, with no atomic action
						// started.
						if(!CanSelect()) return;
						ActionUtility.RaiseStartAtomicActionEvent(DiagramHostInstanceId, "Change selection", "Change the set of selected elements on the current page");
						bool success = true;
						try
						{
							// When only single selection is allowed and something is already
							// selected, collection-changed events are delayed around the add, so
							// listeners see one change.
							if(Page.AllowMultipleElementSelections || Page.SelectedElements.Count == 0) Page.SelectedElements.Add(this);
							else
							{
								Page.SelectedElements.DelayCollectionChangedEvent(true, true);
								Page.SelectedElements.Add(this);
								Page.SelectedElements.DelayCollectionChangedEvent(false, true);
							}
						}
						catch { success = false; throw; }
						finally { ActionUtility.RaiseEndAtomicActionEvent(DiagramHostInstanceId, !success); }
					}
					else if(Page != null)
					{
						ActionUtility.RaiseStartAtomicActionEvent(DiagramHostInstanceId, "Change selection", "Change the set of selected elements on the current page");
						bool success = true;
						try { Page.SelectedElements.Remove(this); }
						catch { success = false; throw; }
						finally { ActionUtility.RaiseEndAtomicActionEvent(DiagramHostInstanceId, !success); }
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of this object.
		/// </summary>
		[Category("Size and location")]
		[Description("Width and height of the element.")]
		[Hookable(false)]
		[Recordable(false)]
		public virtual Size2D Size
		{
			get { return new Size2D(Width, Height); }
			set
			{
				// Negative sizes are rejected before any event is raised. An empty MeasurementUnit
				// is the lower bound.
				if(value.Width < MeasurementUnit.Empty || value.Height < MeasurementUnit.Empty) throw new ArgumentException("Element width and height must be non-negative.", "value");
				RaisePropertyChangingEvent("Size");
				bool success = true;
				if(Size != value)
				{
					float x, y;
					// The scale factor is the new size over the old size. For example, a width
					// going from 2 to 5 gives x = 2.5. If both are empty the factor is 1; if only
					// one is empty it is 0.
					if(!value.Width.IsEmpty && !Width.IsEmpty) x = (float)new Scale(value.Width, Width).Value;
					else x = value.Width.IsEmpty && Width.IsEmpty ? 1 : 0;
					if(!value.Height.IsEmpty && !Height.IsEmpty) y = (float)new Scale(value.Height, Height).Value;
					else y = value.Height.IsEmpty && Height.IsEmpty ? 1 : 0;
					// Scaling is about the transformed frame centre, so the element grows or
					// shrinks evenly about its middle.
					Point2D p = GetTransformedPoint(FrameRectangle.Center);
					// If the requested scale is refused, the code falls back to scaling width
					// only, then height only.
					if(CanScale(x, y, p)) Scale(x, y, p);
					else if(CanScale(x, 1, p)) Scale(x, 1, p);
					else if(CanScale(1, y, p)) Scale(1, y, p);
					else success = false;
					// A refused resize still raises the changed event, so the changing event
					// raised earlier is always balanced.
					if(!success) RaisePropertyChangedEvent("Size");
				}
				if(success)
				{
					// Unit types are stored only after a successful resize. An empty dimension
					// leaves the stored unit unchanged.
					if(!value.Width.IsEmpty) WidthUnitType = (int)value.Width.UnitType;
					if(!value.Height.IsEmpty) HeightUnitType = (int)value.Height.UnitType;
					RaisePropertyChangedEvent("Size");
				}
			}
		}

        /// <summary>
		/// Get or set the id of the template used to build this element.
		/// </summary>
		[Recordable(false)]
		private Guid SourceTemplateId
		{
			get
			{
				object id = ExtendedProperties[SourceTemplateIdPropertyHashCode];
				return id == null ? Guid.Empty : (Guid)id;
			}
			set
			{
				if(value != SourceTemplateId)
				{
					RaisePropertyChangingEvent("SourceTemplateId");
					ExtendedProperties[SourceTemplateIdPropertyHashCode] = value;
					RaisePropertyChangedEvent("SourceTemplateId");
				}
			}
		}
		#endregion

		#region Internal and protected properties

		/// <summary>
		/// The smallest rectangle that surrounds the element's untransformed geometry
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		[Hookable(false)]
		[Recordable(false)]
		protected internal virtual Rectangle2D FrameRectangle
		{
			get
			{
				if(Disposed || Disposing) return Rectangle2D.Empty;
				// The frame is cached. An element with no geometry caches and returns
				// Rectangle2D.Empty.
				if(Cache.Contains("FrameRectangle")) return (Rectangle2D)Cache["FrameRectangle"];
				IGeometryPrimitive[] primitives = GetGeometry(false);
				if(primitives.Length == 0)
				{
					Cache.Add("FrameRectangle", Rectangle2D.Empty, true);
					return Rectangle2D.Empty;
				}
				using(GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding))
				using(Path path = new Path(graphicsPath, UnitType, true))
				{
					foreach(IGeometryPrimitive primitive in primitives) path.Add(primitive);
					// Bounds are taken from the flattened path, so the box encloses curves as
					// drawn rather than their control points.
					using(Path flattened = path.Flatten())
					{
						Rectangle2D bounds = flattened.Bounds;
						// The bounds are stamped with the element's own unit type before caching.
						bounds.SetUnitType(UnitType);
						Cache.Add("FrameRectangle", bounds, true);
						return bounds;
					}
				}
			}
		}

		/// <summary>
		/// True if the style is set during the deserialization of the element
		/// </summary>
		protected internal bool InitializingStyle
		{
			get { return initializingStyle; }
		}

	    /// <summary>
	    /// Get or set the flag that specifies whether cached geometry data should be kept when an element
	    /// is moved.
	    /// </summary>
		[Recordable(true)]
		protected bool KeepCachedGeometryOnMove
		{
			get { return keepCachedGeometryOnMove; }
			set
			{
				if(keepCachedGeometryOnMove != value)
				{
					RaisePropertyChangingEvent("KeepCachedGeometryOnMove");
					keepCachedGeometryOnMove = value;
					RaisePropertyChangedEvent("KeepCachedGeometryOnMove");
				}
			}
		}

		/// <summary>
		/// Height unit type. 
		/// </summary>
		[Recordable(true)]
		[Browsable(false)]
		protected internal int HeightUnitType
		{
			get { return heightUnitType; }
			set
			{
				if(heightUnitType != value)
				{
					RaisePropertyChangingEvent("HeightUnitType");
					heightUnitType = value;
					RaisePropertyChangedEvent("HeightUnitType");
				}
			}
		}

		/// <summary>
		/// Unit type of the location's x coordinate
		/// </summary>
		[Browsable(false)]
		[Recordable(true)]
		protected internal int LocationXUnitType
		{
			get { return locationXUnitType; }
			set
			{
				if(locationXUnitType != value)
				{
					RaisePropertyChangingEvent("LocationXUnitType");
					locationXUnitType = value;
					RaisePropertyChangedEvent("LocationXUnitType");
				}
			}
		}

		/// <summary>
		/// Unit type of the location's y coordinate
		/// </summary>
		[Browsable(false)]
		[Recordable(true)]
		protected internal int LocationYUnitType
		{
			get { return locationYUnitType; }
			set
			{
				if(locationYUnitType != value)
				{
					RaisePropertyChangingEvent("LocationYUnitType");
					locationYUnitType = value;
					RaisePropertyChangedEvent("LocationYUnitType");
				}
			}
		}
	    
		/// <summary>
		/// True if the element is being laid out (used by layout manager)
		/// </summary>
		[Recordable(true)]
		[Browsable(false)]
		protected virtual bool IsBeingLayedOut
		{
			get { return beingLayedOut > 0; }
			set
			{
				// This is the same nesting scheme as IsPartOfBulkMove: the property changes only
				// when the counter moves between 0 and 1, so calls must be paired.
				bool raiseEvents = (beingLayedOut == 0 && value == true) || (beingLayedOut == 1 && value == false);
				if(raiseEvents) RaisePropertyChangingEvent("IsBeingLayedOut");
				beingLayedOut += value ? 1 : -1;
				if(raiseEvents) RaisePropertyChangedEvent("IsBeingLayedOut");
			}
		}

		/// <summary>
		/// Determines whether element has transform operations queued
		/// </summary>
		protected internal bool IsTransformQueueEmpty
		{
			get { return transformQueue == null || transformQueue.Count == 0; }
		}

		#endregion
	}
}
