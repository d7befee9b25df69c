using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Represents a skew transform operation.
	/// </summary>
	public class TransformSkew : ITransformOperation, ICloneable, IInlineSerialization
	{
		#region Internal data
		/// <summary>
		/// The deserializing flag for deserialization.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		/// <summary>
		/// The event bag for this object.
		/// </summary>
		private EventBag events;

		/// <summary>
		/// The origin point about which the skew is applied.
		/// </summary>
		private Point2D originPoint;

		/// <summary>
		/// The horizontal skew factor.
		/// </summary>
		private float skewX;

		/// <summary>
		/// The vertical skew factor.
		/// </summary>
		private float skewY;
		#endregion	//Internal data
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformSkew()
		{
			this.skewX = 0;
			this.skewY = 0;
			this.originPoint  = Point2D.Empty;
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private TransformSkew(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Initializes a new instance of TransformSkew.
		/// </summary>
		/// <param name="skewX">The horizontal skew factor.</param>
		/// <param name="skewY">The vertical skew factor.</param>
		public TransformSkew(float skewX, float skewY)
		{
			this.skewX = skewX;
			this.skewY = skewY;
			this.originPoint = Point2D.Empty;
		}

		/// <summary>
		/// Initializes a new instance of TransformSkew.
		/// </summary>
		/// <param name="skewX">The horizontal skew factor.</param>
		/// <param name="skewY">The vertical skew factor.</param>
		/// <param name="originPoint">The origin point about which the skew is applied.</param>
		public TransformSkew(float skewX, float skewY, Point2D originPoint)
		{
			this.skewX = skewX;
			this.skewY = skewY;
			this.originPoint  = originPoint;
		}
		#endregion	//Constructors
		#region Methods
		/// <summary>
		/// Applies this transform operation to the specified matrix.
		/// </summary>
		/// <param name="matrix">The matrix to apply the transform operation.</param>
		/// <param name="unitType">The measurement unit operation origin.</param>
		public void Apply(Matrix matrix, MeasurementUnitType unitType)
		{
			// With no origin, the shear is taken about the matrix origin, and no translation is
			// needed.
			if ( originPoint.IsEmpty)
			{
				matrix.Shear(skewX, skewY, MatrixOrder.Append);
				return;
			}
			else
			{
				// The steps are: move the origin to zero, shear, then move back. All three use
				// Append, so they apply after whatever the matrix already holds, in this order.
				// For example, with origin (10,0) in converted units and skewX 0.5, the point
				// (10,4) becomes (0,4), then (2,4), then (12,4).
				matrix.Translate((float)-MeasurementUnit.ConvertValue(originPoint.X, unitType), (float)-MeasurementUnit.ConvertValue(originPoint.Y, unitType), MatrixOrder.Append);
				matrix.Shear(skewX, skewY, MatrixOrder.Append);
				matrix.Translate((float)MeasurementUnit.ConvertValue(originPoint.X, unitType), (float)MeasurementUnit.ConvertValue(originPoint.Y, unitType), MatrixOrder.Append);
				return;
			}
		}

		/// <summary>
		/// Gets a value which indicates whether merging with the specified operation is supported.
		/// </summary>
		/// <param name="operation">The operation being checked.</param>
		public bool CanMerge(ITransformOperation operation)
		{
			// The type must match exactly, so instances of derived types are never merged.
			if ( !operation.GetType().Equals( typeof(TransformSkew)))
				return false;
			TransformSkew skew = (TransformSkew)operation;
			// Only skews about the same origin can merge, because their factors are combined
			// without regard to the origin.
			if ( skew.OriginPoint != OriginPoint)
				return false;
			return true;
		}

		/// <summary>
		/// Provides an independent copy of the TransformSkew.
		/// </summary>
		/// <returns>An independent copy of the TransformSkew.</returns>
		public object Clone()
		{
			// Only the factors and the origin are copied. Event handlers and the Deserializing
			// flag are not carried over.
			return new TransformSkew(SkewX, SkewY, OriginPoint);
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			// The version and the field order must match what Serialize writes: skewX, then skewY,
			// then the origin.
			archive.ReadVersion(1,0,0,0);
			this.skewX = archive.ReadSingle();
			this.skewY = archive.ReadSingle();
			this.originPoint  = DomSerializationHelper.ReadPoint2D(archive);
		}

		/// <summary>
		/// Gets an inverted version of this transform operation.
		/// </summary>
		public ITransformOperation Invert()
		{
			// Each factor is replaced by its negation, so a zero factor stays zero.
			return new TransformSkew(-SkewX, -SkewY, OriginPoint);
		}

		/// <summary>
		/// Merges the specified skew operation into the skew operation represented by this instance.
		/// </summary>
		/// <param name="operation">The skew operation to be merged.</param>
		public void Merge(ITransformOperation operation)
		{
			if ( !CanMerge(operation))
				throw new Exception("Merging with the specified operation is not supported");
			TransformSkew other = (TransformSkew)operation;
			// Both Changing events fire before either field changes, and the Changed events
			// follow, so listeners never see one factor updated alone. The names match the
			// recordable Internal properties.
			RaisePropertyChangingEvent("InternalSkewX");
			RaisePropertyChangingEvent("InternalSkewY");
			// The factors are added. For example, skewX 2 merged with skewX 3 gives 5.
			this.skewX += other.SkewX;
			this.skewY += other.SkewY;
			RaisePropertyChangedEvent("InternalSkewY");
			RaisePropertyChangedEvent("InternalSkewX");
		}

		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// No notifications are sent while Deserializing is set, so reading fields from an
			// archive produces no change events.
			if (!Deserializing)
			{
				// Handlers live in the EventBag under the same string key the event accessors use.
				PropertyChangedEventHandler changeHandler = Events["PropertyChanged"] as PropertyChangedEventHandler;
				if (changeHandler != null)
					changeHandler(this, e);
			}
		}

		private void OnPropertyChanging(PropertyChangedEventArgs e)
		{
			if (!Deserializing)
			{
				PropertyChangedEventHandler changingHandler = Events["PropertyChanging"] as PropertyChangedEventHandler;
				if (changingHandler != null)
					changingHandler(this, e);
			}
		}

		/// <summary>
		/// Used by derived classes to raise PropertyChangedEvents.
		/// </summary>
		protected void RaisePropertyChangedEvent(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Used by derived classes to raise PropertyChangingEvents.
		/// </summary>
		protected void RaisePropertyChangingEvent(string propertyName)
		{
			OnPropertyChanging(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public virtual void Serialize(StructuredSerializationArchive archive)
		{
			// Keep this in step with Deserialize. Changing the field order or the version breaks
			// reading of existing archives.
			archive.WriteVersion(1,0,0,0);
			archive.Write(this.skewX);
			archive.Write(this.skewY);
			DomSerializationHelper.WritePoint2D(archive, this.originPoint);
		}
		#endregion //Methods
		#region Events

		/// <summary>
		/// The PropertyChanged event will be raised when there is a completed property change for the given diagram object.
		/// The PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.
		/// </summary>
		[Description("The PropertyChanged event will be raised when there is a completed property change for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
		[Category("General")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add {Events.AddHandler("PropertyChanged", value);}
			remove {Events.RemoveHandler("PropertyChanged", value);}
		}

		/// <summary>
		/// The PropertyChanging event will be raised when there is a property change about to happen for the given diagram object.
		/// The PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.
		/// </summary>
		[Description("The PropertyChanging event will be raised when there is a property change about to happen for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
		[Category("General")]
		public event PropertyChangedEventHandler PropertyChanging
		{
			add {Events.AddHandler("PropertyChanging", value);}
			remove {Events.RemoveHandler("PropertyChanging", value);}
		}

		#endregion // Events
		#region Properties

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get{return this.deserializing;}
			set{deserializing= value;}
		}

		/// <summary>
		/// The set of events handled by this class.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		protected virtual EventBag Events
		{
			get
			{
				// The bag is created on first use, so instances that have no listeners never
				// allocate one.
				if(events == null)
				{
					events = new EventBag();
				}
				return this.events;
			}
		}

		/// <summary>
		/// The origin point about which the skew is applied.
		/// </summary>
		[Recordable(true)]
		private Point2D InternalOriginPoint
		{
			get { return this.originPoint; }
			set
			{
				// Changing is raised before the assignment and Changed after it, so recorders can
				// capture both the old and the new value.
				RaisePropertyChangingEvent("InternalOriginPoint");
				originPoint = value;
				RaisePropertyChangedEvent("InternalOriginPoint");
			}
		}
		/// <summary>
		/// The horizontal skew factor.
		/// </summary>
		[Recordable(true)]
		private float InternalSkewX
		{
			get { return this.skewX; }
			set
			{
				RaisePropertyChangingEvent("InternalSkewX");
				skewX = value;
				RaisePropertyChangedEvent("InternalSkewX");
			}
		}
		/// <summary>
		/// The vertical skew factor.
		/// </summary>
		[Recordable(true)]
		private float InternalSkewY
		{
			get { return this.skewY; }
			set
			{
				RaisePropertyChangingEvent("InternalSkewY");
				skewY = value;
				RaisePropertyChangedEvent("InternalSkewY");
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ITransformOperation is the identity transform operation.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		public bool IsEmpty
		{
			// The origin is ignored here. A zero skew about any origin counts as the identity.
			get {return SkewX == 0 && SkewY == 0;}
		}

		/// <summary>
		/// Gets the origin point about which the skew is applied.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		public Point2D OriginPoint
		{
			get {return this.originPoint;}
		}

		/// <summary>
		/// Gets the horizontal skew factor.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		public float SkewX
		{
			get {return this.skewX;}
		}

		/// <summary>
		/// Gets the vertical skew factor.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		public float SkewY
		{
			get {return this.skewY;}
		}

		#endregion	// Properties
	}
}
