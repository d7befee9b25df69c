namespace IxdaLio.DrariRix.Geometry2D
{
	using System;
	using System.ComponentModel;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Serialization;

	/// <summary>
	/// Rotation transformation operation.
	/// </summary>
	public class TransformRotate : ITransformOperation, ICloneable, IInlineSerialization
	{
		// Event bag for all the event members
		private EventBag events;
		/// <summary>
		/// The public Angle and OriginPoint are read-only. Angle changes only through Merge, and
		/// both fields change through Deserialize.
		/// </summary>
		private Angle angle;
		private Point2D originPoint;
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		/// <summary>
		/// The PropertyChanged event will be raised when there is a completed property change for the given diagram object.
		/// The PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.
		/// </summary>
		[Category("General")]
		[Description("The PropertyChanged event will be raised when there is a completed property change for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Handlers live in the EventBag under the names "PropertyChanged" and
				// "PropertyChanging". These keys must match the lookups in OnPropertyChanged and
				// OnPropertyChanging.
				Events.AddHandler("PropertyChanged", value);
			}

			remove
			{
				Events.RemoveHandler("PropertyChanged", value);
			}
		}


		/// <summary>
		/// The PropertyChanging event will be raised when there is a property change about to happen for the given diagram object.
		/// The PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.
		/// </summary>
		[Category("General")]
		[Description("The PropertyChanging event will be raised when there is a property change about to happen for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
		public event PropertyChangedEventHandler PropertyChanging
		{
			add
			{
				Events.AddHandler("PropertyChanging", value);
			}

			remove
			{
				Events.RemoveHandler("PropertyChanging", value);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformRotate()
		{
			// default rotation angle is Empty
			this.angle = Angle.Empty;
			// anchor point origin is in pixels
			this.originPoint = Point2D.Empty;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformRotate(Angle angle)
		{
			// An empty origin makes Apply rotate about the coordinate origin with no translation.
			this.angle = angle;
			// anchor point origin is in pixels
			this.originPoint = Point2D.Empty;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private TransformRotate(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public TransformRotate(Angle angle, Point2D originPoint)
		{
			this.angle = angle;
			this.originPoint = originPoint;
		}

		/// <summary>
		/// Applies the transformation operation to the given matrix.
		/// </summary>
		public void Apply(System.Drawing.Drawing2D.Matrix matrix, MeasurementUnitType unitType)
		{
			// A rotation by a whole multiple of 360 degrees leaves the matrix untouched.
			if (IsEmpty) return;

			double rad = this.Angle.Radian;
			float cos = (float)Math.Cos(rad);
			float sin = (float)Math.Sin(rad);

			// fix possible floating point rounding problems with common angles
			switch(Math.Abs(Math.Round(Angle.Degree) - Angle.Degree) <= Angle.Epsilon ? (int)Math.Round(Angle.Degree) : 0) 
			{
				// Math.Cos of pi/2 gives a tiny nonzero value rather than 0. These cases force
				// exact values for the quarter turns, but only within the range of -270 to 270
				// degrees; for example, 450 is not snapped.
				case 90:
				case -270:
					cos = 0.0f;
					sin = 1.0f;
					break;
				case 180:
				case -180:
					cos = -1.0f;
					sin = 0.0f;
					break;
				case 270:
				case -90:
					cos = 0.0f;
					sin = -1.0f;
					break;
			}

			// For 90 degrees the elements are (0, 1, -1, 0). Under the row-vector convention of
			// System.Drawing, this maps the point (1, 0) to (0, 1).
			System.Drawing.Drawing2D.Matrix rotation_matrix = new System.Drawing.Drawing2D.Matrix(
				cos, sin,
				-sin,cos,
				0f, 0f 
				);

			// check if we have an origin point defined
			if (originPoint.IsEmpty)
			{
				// MatrixOrder.Append applies the rotation after any transforms already in the
				// matrix.
				matrix.Multiply(rotation_matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
			}
			else 
			{
				// The steps move the origin point to zero, rotate, then move it back, all appended
				// in that order, so the rotation pivots on the origin point converted to unitType.
				// Changing the order would rotate about a different point.
				matrix.Translate(-(float)MeasurementUnit.ConvertValue(originPoint.X, unitType),
					-(float)MeasurementUnit.ConvertValue(originPoint.Y, unitType),
					System.Drawing.Drawing2D.MatrixOrder.Append);
				matrix.Multiply(rotation_matrix, System.Drawing.Drawing2D.MatrixOrder.Append);
				matrix.Translate((float)MeasurementUnit.ConvertValue(originPoint.X, unitType),
					(float)MeasurementUnit.ConvertValue(originPoint.Y, unitType),
					System.Drawing.Drawing2D.MatrixOrder.Append);
			}
			//
			// Cleanup...
			//
			if(rotation_matrix != null) rotation_matrix.Dispose();
		}

		/// <summary>
		/// Checks whether the transform operation can merge with the given one.
		/// </summary>
		public bool CanMerge(ITransformOperation operation)
		{
			// Must be type of TransformRotate
			if(operation.GetType().Equals(typeof(TransformRotate)) == false)
				return false;

			// The exact type check above rules out subclasses, so this cast cannot fail.
			TransformRotate op = (TransformRotate)operation;
			
			// Make sure that the origin points are the same
			if(op.OriginPoint != OriginPoint)
			{
				// Different origins still merge when they lie less than one pixel apart. Origins
				// 0.5 px apart merge; origins 2 px apart do not.
				return UnitPixel.ToPixel(new Line(op.OriginPoint, OriginPoint).Length).Value < 1.0;
			}
			
			return true;
		}

		/// <summary>
		/// Clones the given point and return a copy.
		/// </summary>
		public object Clone()
		{
			// Create new TransformRotate copy
			return new TransformRotate(this.Angle, this.OriginPoint);
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			//
			// Read in version info.
			//
			archive.ReadVersion(1,0,0,0);

			//
			// Read data.
			//
			angle = DomSerializationHelper.ReadAngle(archive);
			// The fields are set directly, so no events fire. The read order must match Serialize.
			originPoint = DomSerializationHelper.ReadPoint2D(archive);
		}

		/// <summary>
		/// Inverts the current operation and returns a copy of the inverted operation.
		/// </summary>
		public ITransformOperation Invert()
		{
			// Use the negative angle value
			return new TransformRotate(-Angle, OriginPoint);
		}

		/// <summary>
		/// Merges the current transform operation with the given one.
		/// </summary>
		public void Merge(ITransformOperation operation)
		{
			// Any operation that CanMerge rejects throws here. Only the angles are summed (30 + 45
			// gives 75 degrees), and this instance keeps its own origin.
			if(CanMerge(operation) == false)
				throw new Exception("Merging with the specified operation is not supported");

			TransformRotate op = (TransformRotate)operation;

			// should raise the property events
			InternalAngle = this.Angle + op.Angle;
		}

		/// <summary>
		/// OnPropertyChanged invokes the PropertyChanged event listeners.
		/// </summary>
		/// <param name="e">
		/// Event args for the event.
		/// </param>
		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Do not raise any events while deserializing
			if (Deserializing == false)
			{
				// The Events getter creates the bag on first use, so the lookup here always has a
				// bag to read.
				PropertyChangedEventHandler eh = (PropertyChangedEventHandler)Events["PropertyChanged"];
				if ( eh != null )
					eh(this, e);
			}
		}

		/// <summary>
		/// OnPropertyChanging invokes the PropertyChanging event listeners.
		/// </summary>
		/// <param name="e">
		/// Event args for the event.
		/// </param>
		private void OnPropertyChanging(PropertyChangedEventArgs e)
		{
			// Do not raise any events while deserializing
			if (Deserializing == false)
			{
				PropertyChangedEventHandler eh = (PropertyChangedEventHandler)Events["PropertyChanging"];
				if ( eh != null )
					eh(this, e);
			}
		}

		/// <summary>
		/// Raises the PropertyChanged event. 
		/// </summary>
		protected void RaisePropertyChangedEvent(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises the PropertyChanging event.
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
			//
			// Write version info.
			//
			archive.WriteVersion(1,0,0,0);

			//
			// Write data.
			//
			DomSerializationHelper.WriteAngle(archive, angle);
			DomSerializationHelper.WritePoint2D(archive, originPoint);
		}




		/// <summary>
		/// Angle which this rotation transformation represents.
		/// </summary>
		[Hookable(false),Recordable(false)]
		public Angle Angle
		{
			get
			{
				return angle;
			}
		}

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Description("The deserializing flag for the object.")]
		[Browsable(false)]
		public bool Deserializing {
			get
			{
				return deserializing;
			}
			set
			{
				deserializing = value;
			}
		}

		/// <summary>
		/// Event bag used for the hot plugging event system.
		/// </summary>
		[Hookable(false), Recordable(false)]
		protected virtual EventBag Events
		{
			get
			{
				// The bag is created lazily, so instances with no subscribers never allocate one.
				if (events == null)
				{
					events = new EventBag();
				}
				return events;
			}
		}

		/// <summary>
		/// Rotation angle, raising the property events when set.
		/// </summary>
		[Recordable(true)]
		private Angle InternalAngle
		{
			get
			{
				return this.angle;
			}
			set
			{
				// Unlike the Keyword setters, this setter raises both events even when the value
				// does not change.
				RaisePropertyChangingEvent("InternalAngle");
				
				angle = value;

				RaisePropertyChangedEvent("InternalAngle");
			}

		}

		/// <summary>
		/// Anchor origin point for the rotation operation.
		/// </summary>
		[Recordable(true)]
		private Point2D InternalOriginPoint
		{
			get
			{
				return this.originPoint;
			}
			set
			{
				RaisePropertyChangingEvent("InternalOriginPoint");
				
				originPoint = value;

				RaisePropertyChangedEvent("InternalOriginPoint");
			}

		}

		/// <summary>
		/// Returns true if the rotation operation will have no effect.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public bool IsEmpty
		{
			get
			{
				// Rotation operation is empty if the angle is a multiple of 360 degrees
				// so we round the current angle to nearest integer degree angle 
				// and subtract that integer from the current angle. The result
				// shows how much we are from the common angle of multiple of 360.
				double approx = Math.Round(Angle.Degree);
				// An angle within 0.0009999 degrees of a whole degree is treated as that degree.
				// So 359.9995 rounds to 360, and 360 % 360 is 0, making it empty; -720 is empty as
				// well. An angle of 359.99 is not empty.
				if(Math.Abs(approx - Angle.Degree) <= Angle.Epsilon)
				{
					return (int)Math.Round(Angle.Degree) % 360 == 0;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Anchor origin point for the rotation operation.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public Point2D OriginPoint
		{
			get
			{
				return originPoint;
			}
		}
	}

}
