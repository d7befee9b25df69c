using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Base class for all diagram elements: the public properties from SourceTemplateName to
	/// WidthUnitType, whose backing fields are declared in Element.cs.
	/// </summary>
	public abstract partial class Element
	{
		#region Public properties

		/// <summary>
		/// Get or set the name of the template used to build this element.
		/// </summary>
		[Recordable(false)]
		private string SourceTemplateName
		{
			get
			{
				object name = ExtendedProperties[SourceTemplateNamePropertyHashCode];
				return name == null ? string.Empty : (string)name;
			}
			set
			{
				if(value != SourceTemplateName)
				{
					RaisePropertyChangingEvent("SourceTemplateName");
					ExtendedProperties[SourceTemplateNamePropertyHashCode] = value;
					RaisePropertyChangedEvent("SourceTemplateName");
				}
			}
		}

		/// <summary>
		/// Get or set the time stamp of the template used to build this element.
		/// </summary>
		[Recordable(false)]
		private DateTime SourceTemplateTimeStamp
		{
			get
			{
				object timeStamp = ExtendedProperties[SourceTemplateTimeStampPropertyHashCode];
				return timeStamp == null ? DateTime.MinValue : (DateTime)timeStamp;
			}
			set
			{
				if(value != SourceTemplateTimeStamp)
				{
					RaisePropertyChangingEvent("SourceTemplateTimeStamp");
					ExtendedProperties[SourceTemplateTimeStampPropertyHashCode] = value;
					RaisePropertyChangedEvent("SourceTemplateTimeStamp");
				}
			}
		}

		/// <summary>
		/// Gets or sets the start point of the element. Setting this property will change the EndPoint, Angle and Length of the element.
		/// </summary>
		[Description("The coordinates of the element's start point.")]
		[Browsable(false)]
		[XmlIgnore]
		[BrowseInCartesianCoordinates(true)]
		[Hookable(false)]
		[Recordable(false)]
		[Category("Size and location")]
		public virtual Point2D StartPoint
		{
			get
			{
				Rectangle2D framePoints = FrameRectangle;
				Point2D startPoint = new Point2D(framePoints.Left, framePoints.Center.Y);
				return GetTransformedPoint(startPoint);
			}
			// Setting the start point keeps the end point fixed, as setting EndPoint keeps the
			// start point: the width becomes the distance between the two, the element is moved
			// back so the end point stays put, and it is turned about the end point.
			set
			{
				Point2D oldStartPoint = StartPoint;
				if(oldStartPoint == value)
					return;

				Point2D endPoint = EndPoint;
				MeasurementUnit oldWidth = Width;

				MeasurementUnit newWidth = new Line(value, endPoint).Length;
				Width = newWidth;
				Point2D delta = endPoint - EndPoint;
				Move(delta.X, delta.Y);

				if(!newWidth.IsEmpty)
				{
					Angle newAngle = Angle.Empty;
					// Without an old width there is no old direction: the angle is that of the
					// start point on a circle around the end point, less the current angle.
					if(oldWidth.IsEmpty)
					{
						Rectangle2D circle = Rectangle2D.FromCenter(endPoint, new Size2D(newWidth * 2, newWidth * 2));
						newAngle = Arc.CalculateAngle(value, circle) - (this.Angle + Angle.Degree180);
					}
					else
					{
						newAngle = GenericGeometry2D.CalculateAngle(endPoint, oldStartPoint, value);
					}
					if(!newAngle.IsEmpty && CanRotate(newAngle, endPoint))
						Rotate(newAngle, endPoint);
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the element. An element that is not in a document yet gets a
		/// temporary style, replaced by a share of the document's default style when it is added.
		/// </summary>
		[Category("Appearance")]
		[Description("The style of the element: its fill, outline and text properties.")]
		[InvalidateOnChanging(true)]
		[InvalidateOnChanged(true)]
		[Recordable(true)]
		public virtual Style Style
		{
			get
			{
				if(style == null && !Disposed && !Disposing)
				{
					Style built = BuildStyle();
					if(built == null)
					{
						built = new Style();
						usingTemporaryStyle = true;
					}
					style = built;
					ownsStyle = true;
					HookStyleEvents();
				}
				return style;
			}
			set
			{
				if(style != value)
				{
					RaisePropertyChangingEvent("Style");
					UnhookStyleEvents();
					// An assigned style belongs to whoever made it; callers that hand over a new
					// share set ownsStyle themselves after the assignment.
					style = value;
					ownsStyle = false;
					HookStyleEvents();
					RaisePropertyChangedEvent("Style");
				}
			}
		}

		/// <summary>
		/// Gets or sets the text of the element.
		/// </summary>
		[Category("Appearance")]
		[Description("The text of the element.")]
		[Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[InvalidateOnChanging(true)]
		[InvalidateOnChanged(true)]
		[Recordable(true)]
		public virtual string Text
		{
			get { return text; }
			set
			{
				if(value == null) value = string.Empty;
				if(text != value)
				{
					RaisePropertyChangingEvent("Text");
					text = value;
					RaisePropertyChangedEvent("Text");
				}
			}
		}

		/// <summary>
		/// Gets or sets the tooltip to be shown when the user hovers mouse cursor over the element.
		/// </summary>
		[Category("Behavior")]
		[Description("The tooltip shown when the mouse cursor hovers over the element.")]
		[DefaultValue("")]
		[Recordable(true)]
		public virtual string Tooltip
		{
			get { return tooltip; }
			set
			{
				if(value == null) value = string.Empty;
				if(tooltip != value)
				{
					RaisePropertyChangingEvent("Tooltip");
					tooltip = value;
					RaisePropertyChangedEvent("Tooltip");
				}
			}
		}

		/// <summary>
		/// Gets the queue of transformations (rotation, scaling, flipping, skewing) applied to
		/// the element's geometry. The queue is created when it is first needed.
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		[Recordable(false)]
		[XmlIgnore]
		public TransformOperationQueue TransformQueue
		{
			get
			{
				if(transformQueue == null && !Disposed && !Disposing)
				{
					transformQueue = new TransformOperationQueue(UnitType);
					HookTransformQueueEvents();
				}
				return transformQueue;
			}
		}

		/// <summary>
		/// Gets or sets the type of unit of measurement for measurements involving this element.
		/// The geometry is held by derived classes, which read their unit type from it and
		/// convert it when the unit type is set; an element without geometry measures in the
		/// unit type of its page.
		/// </summary>
		[Category("Size and location")]
		[Description("The unit of measurement of the element's coordinates.")]
		[Recordable(true)]
		public virtual MeasurementUnitType UnitType
		{
			get { return Page != null ? Page.PageUnitType : MeasurementUnitType.Millimeter; }
			set
			{
				// The pending unit types of size and location follow the element's unit type.
				if(WidthUnitType != -1) WidthUnitType = (int)value;
				if(HeightUnitType != -1) HeightUnitType = (int)value;
				if(LocationXUnitType != -1) LocationXUnitType = (int)value;
				if(LocationYUnitType != -1) LocationYUnitType = (int)value;
			}
		}

		/// <summary>
		/// True while the connected plug points of this element are being moved to follow it.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		public bool UpdatingConnectedPlugPointsPosition
		{
			get { return updatingConnectedPlugPointsPosition; }
			set { updatingConnectedPlugPointsPosition = value; }
		}

		/// <summary>
		/// True while the element uses the temporary style it got outside a document.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		public bool UsingTemporaryStyle
		{
			get { return usingTemporaryStyle; }
		}

		/// <summary>
		/// Gets or sets whether the element is shown. A proxy element is shown as its owner is.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines whether the element is shown.")]
		[DefaultValue(true)]
		[InvalidateOnChanging(true)]
		[InvalidateOnChanged(true)]
		[Recordable(true)]
		public virtual bool Visible
		{
			get
			{
				if(ProxyOwner != null) return ProxyOwner.Visible;
				return visible;
			}
			set
			{
				if(visible != value)
				{
					RaisePropertyChangingEvent("Visible");
					// The container is told about visibility only for a finalized element that is
					// not a proxy, as when the master layer changes.
					if(ProxyOwner == null && Container != null && FinalizedForContainer) Container.ElementVisibilityChanging(this);
					visible = value;
					if(ProxyOwner == null && Container != null && FinalizedForContainer) Container.ElementVisibilityChanged(this);
					RaisePropertyChangedEvent("Visible");
				}
			}
		}

		///# <summary>
		///# The width of this object.
		///# </summary>
		[Category("Size and location")]
		[Description("Width of the element.")]
		[Hookable(false)]
		[Recordable(false)]
		[XmlIgnore]
		[Browsable(false)]
		public virtual MeasurementUnit Width
		{
			get
			{
				// The width is measured between the transformed top-left and top-right corners
				// of the frame, as Height is measured down the left side.
				Point2D p1 = FrameRectangle.Location;
				Point2D p2 = new Point2D(FrameRectangle.Right, FrameRectangle.Top);
				p1 = GetTransformedPoint(p1);
				p2 = GetTransformedPoint(p2);
				MeasurementUnit m = new Line(p1, p2).Length;
				// A WidthUnitType of -1 means the measured unit is kept. Otherwise the width is
				// converted into the unit last given to Size.
				if(WidthUnitType != -1)
				{
					if((int)m.UnitType != WidthUnitType)
					{
						MeasurementUnitType type = (MeasurementUnitType)WidthUnitType;
						return new MeasurementUnit(MeasurementUnit.ConvertValue(m, type), type);
					}
				}
				return m;
			}
			set { Size = new Size2D(value, Size.Height); }
		}

		#endregion

		#region Internal and protected properties

		/// <summary>
		/// Width unit type. 
		/// </summary>
		[Recordable(true)]
		[Browsable(false)]
		protected internal int WidthUnitType
		{
			get { return widthUnitType; }
			set
			{
				if(widthUnitType != value)
				{
					RaisePropertyChangingEvent("WidthUnitType");
					widthUnitType = value;
					RaisePropertyChangedEvent("WidthUnitType");
				}
			}
		}

		#endregion
	}
}
