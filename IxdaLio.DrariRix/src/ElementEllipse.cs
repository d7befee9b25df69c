namespace IxdaLio.DrariRix
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// An Ellipse visual element.
	/// </summary>
	[Description("Ellipse")]
	public class ElementEllipse : PrimitiveElement, ITraversableHierarchicalObject
	{
		#region Fields

		// The geometry used.
		private IxdaLio.DrariRix.Geometry2D.Ellipse ellipse;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the Ellipse class.
		/// </summary>
		public ElementEllipse()
		{
			this.ellipse = IxdaLio.DrariRix.Geometry2D.Ellipse.Empty;
			this.HookInternalGeometryEvents();
		}

		/// <summary>
		/// Initializes a new instance of the Ellipse class with the given geometry parameters.
		/// </summary>
		/// <param name="ellipse">The ellipse used.</param>
		public ElementEllipse(IxdaLio.DrariRix.Geometry2D.Ellipse ellipse)
		{
			this.ellipse = ellipse;
			this.HookInternalGeometryEvents();
		}

		/// <summary>
		/// Initializes a new instance of the Ellipse class with the given geometry parameters.
		/// </summary>
		/// <param name="boundingRect">Bounding rectangle for ellipse used.</param>
		public ElementEllipse(IxdaLio.DrariRix.Geometry2D.Rectangle2D boundingRect)
		{
			this.ellipse = new IxdaLio.DrariRix.Geometry2D.Ellipse(boundingRect);
			this.HookInternalGeometryEvents();
		}

		/// <summary>
		/// Initializes a new instance of the Ellipse class from the given archive.
		/// </summary>
		/// <param name="archive">The archive.</param>
		[Description("Constructor.")]
		protected ElementEllipse(Serialization.StructuredDeserializationArchive archive) : base(archive)
		{
		}

		#endregion


		//----------------------------------------------------------------------

		#region Methods

		/// <summary>
		/// Determines if this object, which is an open figure, can be converted to a closed figure.
		/// </summary>
		/// <returns>True if this object can be converted to a closed figure, otherwise false.</returns>
		public override bool CanConvertToClosedFigure()
		{
			return false;
		}

		/// <summary>
		/// Determines if this object, which is a closed figure, can be converted to an open figure.
		/// </summary>
		/// <returns>True if this object can be converted to an open figure, otherwise false.</returns>
		public override bool CanConvertToOpenFigure()
		{
			return false;
		}

		/// <summary>
		/// Converts this element to a closed figure, returning the new element.
		/// </summary>
		/// <returns>An Shape object that is a closed figure.</returns>
		public override Element ConvertToClosedFigure()
		{
			// This matches CanConvertToClosedFigure returning false.
			throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure");
		}

		/// <summary>
		/// Converts this element to an open figure, returning the new element.
		/// </summary>
		/// <returns>An Shape object that is an open figure.</returns>
		public override Element ConvertToOpenFigure()
		{
			throw new NotSupportedException("Conversion to open figure is not supported");
		}

		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		/// <param name="archive">The archive.</param>
		/// <exception cref="ArgumentNullException"><paramref name="archive"/> is null.</exception>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(Serialization.StructuredDeserializationArchive archive)
		{
			base.DeserializeData (archive);

			// The version and the read order must match what SerializeData writes, so change both
			// together.
			archive.ReadVersion (1, 0, 0, 0);

			this.ellipse = archive.ReadObject() as IxdaLio.DrariRix.Geometry2D.Ellipse;

			// The archive constructor does not hook events, so they are hooked here after the
			// read. If the object read is not an Ellipse, the field is null and no hooking
			// happens.
			this.HookInternalGeometryEvents ();

		}

		/// <summary>
		/// Draws the shape primitive on the given render engine.
		/// </summary>
		/// <param name="engine">The render engine.</param>
		protected internal override void DrawShape(IRenderEngine engine)
		{
			// The fill is drawn first so the outline is drawn on top of it.
			Rendering.FillGeometryPrimitive(engine, this.InternalEllipse);
			Rendering.DrawGeometryPrimitive(engine, this.InternalEllipse);
		}

		/// <summary>
		/// Destroys the native and operating system resources.
		/// </summary>
		protected override void ExecuteDispose()
		{
			// Unhook before dropping the reference so the ellipse no longer calls back into this
			// disposed element.
			this.UnhookInternalGeometryEvents ();
			this.ellipse = null;

			base.ExecuteDispose();
		}

		private void HookInternalGeometryEvents()
		{
			if (this.ellipse != null)
			{
				this.ellipse.PropertyChanging += new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanging);
				this.ellipse.PropertyChanged += new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanged);
			}
		}

		/// <summary>
		/// Called after the internal geometry has changed.
		/// </summary>
		/// <param name="sender">The calling object.</param>
		/// <param name="e">Event parameters.</param>
		protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.RaiseSizePositionChangedEvent();

			this.RaisePropertyChangedEvent("InternalEllipse");
			this.RaisePropertyChangedEvent("InternalGeometry");
		}

		/// <summary>
		/// Called before internal geometry changes.
		/// </summary>
		/// <param name="sender">The calling object.</param>
		/// <param name="e">Event parameters.</param>
		protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			this.RaisePropertyChangingEvent("InternalGeometry");
			this.RaisePropertyChangingEvent("InternalEllipse");

			this.RaiseSizePositionChangingEvent();
		}

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		/// <param name="archive">The archive.</param>
		/// <exception cref="ArgumentNullException"><paramref name="archive"/> is null.</exception>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(Serialization.StructuredSerializationArchive archive)
		{
			base.SerializeData (archive);

			archive.WriteVersion(1, 0, 0, 0);

			archive.WriteObject (this.ellipse);
		}

		private void UnhookInternalGeometryEvents()
		{
			if (this.ellipse != null)
			{
				this.ellipse.PropertyChanging -= new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanging);
				this.ellipse.PropertyChanged -= new PropertyChangedEventHandler(this.OnInternalGeometryPropertyChanged);
			}
		}

		#endregion


		//----------------------------------------------------------------------

		#region Properties

		/// <summary>
		/// Gets a more friendly type name for the object.
		/// </summary>
		[Browsable(false)]		
		public override string FriendlyTypeName 
		{
			get 
			{
				string typeName = "Ellipse";
				string fullTypeName = base.FriendlyTypeName;
				// A friendly name from the base class wins unless it is just the runtime type
				// name, in which case "Ellipse" is used.
				if (fullTypeName != this.GetType().Name)
							typeName = fullTypeName;
				return (typeName);
			}
		}

		/// <summary>
		/// Gets or sets the ellipse element's internal geometry.
		/// </summary>
		/// <exception cref="ArgumentNullException">Attempted to set to null.</exception>
		[RecordingCollapsible(true)] 
		[Hookable(true)]		
		[Recordable(true)]				
		[MergableProperty(false)]		
		[Category("Size and location")]		
		[Description("Geometry ellipse.")]
		[Browsable(false)]
		protected internal IxdaLio.DrariRix.Geometry2D.Ellipse InternalEllipse 
		{
			get
			{
				return this.ellipse;
			}
			set
			{
				// Assigning the same instance does nothing and raises no events.
				if (this.ellipse != value)
				{
					if (value == null)
						throw new ArgumentNullException("value");

					// The Changing events fire before the swap and the Changed events after it, in
					// the same nesting as the geometry event handlers: InternalGeometry is
					// outermost.
					this.RaisePropertyChangingEvent("InternalGeometry");
					this.RaisePropertyChangingEvent("InternalEllipse");
					this.RaiseSizePositionChangingEvent();

					// Unhook the old ellipse before the swap so its changes are no longer
					// forwarded to this element.
					this.UnhookInternalGeometryEvents();

					this.ellipse = value;

					this.HookInternalGeometryEvents();
					this.SavedGeometryForScaling = null;

					this.RaiseSizePositionChangedEvent();
					this.RaisePropertyChangedEvent("InternalEllipse");
					this.RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

	
		/// <summary>
		/// Gets or sets element's geometry.
		/// </summary>
		[Browsable(false)]				
		[Hookable(false)]		
		[Recordable(false)]				
		protected internal override IxdaLio.DrariRix.Geometry2D.IGeometryPrimitive InternalGeometry
		{
			get { return this.InternalEllipse; }
			// A geometry that is not an Ellipse becomes null here, so the setter throws
			// ArgumentNullException.
			set { this.InternalEllipse = value as IxdaLio.DrariRix.Geometry2D.Ellipse; }
		}

		/// <summary>
		/// Gets the shape type for element.
		/// </summary>
		[Browsable(false)]		
		public override ElementShapeType ShapeType 
		{
			get { return ElementShapeType.TwoDimensional; }
		}

		/// <summary>
		/// Gets or sets the size of the element.
		/// </summary>
		/// <exception cref="ArgumentException">Attempted to set to a negative value.</exception>
		public override IxdaLio.DrariRix.Geometry2D.Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				if (value.Width < IxdaLio.DrariRix.Measurement.MeasurementUnit.Empty || value.Height < IxdaLio.DrariRix.Measurement.MeasurementUnit.Empty)
					throw new ArgumentException("Element width and height must be non-negative.", "value");

				this.RaisePropertyChangingEvent("Size");

				bool successfulSizeChange = true;		
				
				if (this.Size != value)
				{
					float xScaleFactor, yScaleFactor;
					IxdaLio.DrariRix.Geometry2D.Point2D center = this.GetTransformedPoint(this.InternalEllipse.BoundingRectangle.Center);

					bool scaled = false;

					// Both widths set gives a Scale ratio of new to old. Exactly one empty width
					// gives 0, and both empty gives 1, which leaves that axis unchanged. The
					// height factor below follows the same rule.
					xScaleFactor = ((value.Width.IsEmpty == false) && (this.Width.IsEmpty == false)) ? (float)new Scale(value.Width, this.Width).Value : ((value.Width.IsEmpty == false) || (this.Width.IsEmpty == false)) ? 0.0F : 1.0F;

					yScaleFactor = ((value.Height.IsEmpty == false) && (this.Height.IsEmpty == false)) ? (float)new Scale(value.Height, this.Height).Value : ((value.Height.IsEmpty == false) || (this.Height.IsEmpty == false)) ? 0.0F : 1.0F;

					// Try both axes first. If that is refused, scale only the width and keep the
					// current height, then only the height and keep the current width. If all
					// three are refused, the size stays as it was.
					if (this.CanScale(xScaleFactor, yScaleFactor, center))
						scaled = true;
					else if (this.CanScale(xScaleFactor, 1.0F, center))
					{
						Geometry2D.Size2D size = this.Size;
						// The requested height is replaced by the current one, so the rectangle
						// and the unit types below reflect only the width change.
						value.Height = size.Height;
						yScaleFactor = 1.0F;

						scaled = true;
					}
					else if (this.CanScale(1.0F, yScaleFactor, center))
					{
						value.Width = this.Size.Width;
						xScaleFactor = 1.0F;

						scaled = true;
					}
			
					if (scaled == true)
					{
						IxdaLio.DrariRix.Geometry2D.Rectangle2D boundingRect = this.InternalEllipse.BoundingRectangle;

						// An empty rectangle is anchored at Point2D.Empty. Otherwise the rectangle
						// is resized around its current center, so the ellipse stays centered.
						if (boundingRect.IsEmpty == true)
							this.InternalEllipse.BoundingRectangle = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(IxdaLio.DrariRix.Geometry2D.Point2D.Empty, value);
						else
							this.InternalEllipse.BoundingRectangle = IxdaLio.DrariRix.Geometry2D.Rectangle2D.FromCenter(this.InternalEllipse.BoundingRectangle.Center, value);
					}
					else
						successfulSizeChange = false;

					// A refused change still raises Changed, to pair with the Changing event
					// raised above. Every Changing "Size" is matched by exactly one Changed,
					// including when the size was already equal.
					if (successfulSizeChange == false)
						this.RaisePropertyChangedEvent("Size");
				} // if (this.Size != value)
				
				if (successfulSizeChange == true)
				{
					// A unit type is recorded only for a dimension that is set, so an empty width
					// or height keeps the previous unit type.
					if (value.Width.IsEmpty == false)
						this.WidthUnitType = (int)value.Width.UnitType;

					if (value.Height.IsEmpty == false)
						this.HeightUnitType = (int)value.Height.UnitType;

					this.RaisePropertyChangedEvent("Size");
				} // if (successfulSizeChange == true)

			} // set

		} // public override Size Size

		#endregion

	} // public class ElementEllipse
} // namespace IxdaLio.CycadDOM
