/*
 * Represents a scaling step: when applied, it appends a scale by ScaleX and ScaleY to a GDI+
 * Matrix, about an optional origin point converted into the caller's measurement unit. The factors
 * themselves are not converted. Two scales with the same origin merge by multiplying their
 * factors, and Invert returns the reciprocal factors about the same origin. Merge and the private
 * Internal setters raise PropertyChanging and PropertyChanged through a lazily created EventBag
 * unless Deserializing is set.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Geometry2D
{
	public class TransformScale: 
		ITransformOperation, 
		ICloneable, 
		IInlineSerialization
	{
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;
		private EventBag events;

		private Point2D originPoint;
		private float scaleX;
		private float scaleY;
		

		[Category("General")]
		[Description("The PropertyChanged event will be raised when there is a completed property change for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				this.Events.AddHandler("PropertyChanged", value);
			}
			remove
			{
				this.Events.RemoveHandler("PropertyChanged", value);
			}
		}

		[Category("General")]
		[Description("The PropertyChanging event will be raised when there is a property change about to happen for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
		public event PropertyChangedEventHandler PropertyChanging
		{
			add
			{
				this.Events.AddHandler("PropertyChanging", value);
			}
			remove
			{
				this.Events.RemoveHandler("PropertyChanging", value);
			}
		}

		public TransformScale()
		{
			scaleX = 0.0F;
			scaleY = 0.0F;
			originPoint = Point2D.Empty;
		}

		/// <summary>
		/// Sets no field, so every field keeps its default value.
		/// </summary>
		[Description("Constructor.")]
		private TransformScale(StructuredDeserializationArchive archive)
		{
		}

		public TransformScale(float scaleX, float scaleY)
		{
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			originPoint = Point2D.Empty;
		}

		public TransformScale(float scaleX, float scaleY, Point2D originPoint)
		{
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.originPoint = originPoint;
		}

		/// <summary>
		/// Appends after the matrix's existing transforms. Example: with origin (10, 10) after
		/// conversion and both factors 2, point (12, 10) moves to (2, 0), scales to (4, 0) and
		/// returns to (14, 10), so the origin itself stays fixed.
		/// </summary>
		public void Apply(Matrix matrix, MeasurementUnitType unitType)
		{
			// An empty origin scales about the zero point of the output space with a single call.
			if (originPoint.IsEmpty)
			{
				matrix.Scale(scaleX, scaleY, MatrixOrder.Append);
			}
			else
			{
				matrix.Translate(-(float)MeasurementUnit.ConvertValue(originPoint.X, unitType), -(float)MeasurementUnit.ConvertValue(originPoint.Y, unitType), MatrixOrder.Append);
				matrix.Scale(scaleX, scaleY, MatrixOrder.Append);
				matrix.Translate((float)MeasurementUnit.ConvertValue(originPoint.X, unitType), (float)MeasurementUnit.ConvertValue(originPoint.Y, unitType), MatrixOrder.Append);
			}
		}
		
		/// <summary>
		/// Only an exact TransformScale matches, so instances of derived classes never merge, and
		/// the origins must compare equal by !=.
		/// </summary>
		public bool CanMerge(ITransformOperation operation)
		{
			if (!operation.GetType().Equals(typeof(TransformScale)))
			{
				return false;
			}
			TransformScale other = (TransformScale)operation;	// cast
			if (other.OriginPoint != OriginPoint)
			{
				return false;
			}
			return true;
		}

		public object Clone()
		{
			return new TransformScale(ScaleX, ScaleY, OriginPoint);
		}

		/// <summary>
		/// Reads in the order Serialize writes and sets fields directly, so no events are raised.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);

			// Scale X
			scaleX = archive.ReadSingle();

			// Scale Y
			scaleY = archive.ReadSingle();

			// Origin Point
			originPoint = DomSerializationHelper.ReadPoint2D(archive);
		}

		/// <summary>
		/// Reciprocal factors about the same origin undo the scale: factors 2 and 4 invert to 0.5
		/// and 0.25.
		/// </summary>
		public ITransformOperation Invert()
		{
			return new TransformScale(1.0F / ScaleX, 1.0F / ScaleY, OriginPoint);
		}

		/// <summary>
		/// Multiplies the factors in place, so merging a scale by 2 with one by 3 gives 6. Both
		/// Changing events go out before either field changes, and the Changed events follow in
		/// reverse order, so the two notifications nest. A plain Exception is thrown when CanMerge
		/// is false.
		/// </summary>
		public void Merge(ITransformOperation operation)
		{
			if (!CanMerge(operation))
			{
				throw new Exception("Merging with the specified operation is not supported");
			}
			TransformScale other = (TransformScale)operation;	// cast

			RaisePropertyChangingEvent("InternalScaleX");
			RaisePropertyChangingEvent("InternalScaleY");

			scaleX *= other.ScaleX;
			scaleY *= other.ScaleY;
			
			RaisePropertyChangedEvent("InternalScaleY");
			RaisePropertyChangedEvent("InternalScaleX");
		}

		/// <summary>
		/// Raises nothing while Deserializing is true. The is test skips the call when the key
		/// holds no handler, null included.
		/// </summary>
		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (Deserializing == false)
			{
				if (Events["PropertyChanged"] is PropertyChangedEventHandler)
				{
					((PropertyChangedEventHandler)(Events["PropertyChanged"]))(this, e);
				}
			}
		}

		private void OnPropertyChanging(PropertyChangedEventArgs e)
		{
			if (Deserializing == false)
			{
				if (Events["PropertyChanging"] is PropertyChangedEventHandler)
				{
					((PropertyChangedEventHandler)(Events["PropertyChanging"]))(this, e);
				}
			}
		}

		protected void RaisePropertyChangedEvent(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}


		protected void RaisePropertyChangingEvent(string propertyName)
		{
			OnPropertyChanging(new PropertyChangedEventArgs(propertyName));
		}
		
		[Description("Serializes the object using the given archive.")]
		public virtual void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);

			// Scale X
			archive.Write(scaleX);

			// Scale Y
			archive.Write(scaleY);

			// Origin Point
			DomSerializationHelper.WritePoint2D(archive, originPoint);

		}


		/// <summary>
		/// While true, both On methods raise no events.
		/// </summary>
		[Description("The deserializing flag for the object.")]
		[Browsable(false)]
		public bool Deserializing
		{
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
		/// Creates the bag on first read; because it is protected virtual, a derived class can
		/// supply its own bag.
		/// </summary>
		[Hookable(false), Recordable(false)]
		protected virtual EventBag Events
		{
			get
			{
				if (events == null)
				{
					events = new EventBag();
				}
				return events;
			}
		}

		/// <summary>
		/// The setter wraps the write in Changing and Changed events named after the property.
		/// </summary>
		[Recordable(true)]
		private Point2D InternalOriginPoint
		{
			get
			{
				return originPoint;
			}
			set
			{
				RaisePropertyChangingEvent("InternalOriginPoint");
				originPoint = value;
				RaisePropertyChangedEvent("InternalOriginPoint");
			}
		}

		[Recordable(true)]
		private float InternalScaleX
		{
			get
			{
				return scaleX;
			}
			set
			{
				RaisePropertyChangingEvent("InternalScaleX");
				scaleX = value;
				RaisePropertyChangedEvent("InternalScaleX");
			}
		}

		[Recordable(true)]
		private float InternalScaleY
		{
			get
			{
				return scaleY;
			}
			set
			{
				RaisePropertyChangingEvent("InternalScaleY");
				scaleY = value;
				RaisePropertyChangedEvent("InternalScaleY");
			}
		}

		/// <summary>
		/// Uses exact float comparison, so only factors of exactly 1 count as empty.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public bool IsEmpty
		{
			get
			{
				return ScaleX == 1.0F && ScaleY == 1.0F;
			}
		}

		[Hookable(false), Recordable(false)]
		public Point2D OriginPoint 
		{ 
			get
			{
				return originPoint;
			}
		}

		[Hookable(false), Recordable(false)]
		public float ScaleX
		{ 
			get
			{
				return scaleX;
			}
		}

		[Hookable(false), Recordable(false)]
		public float ScaleY
		{ 
			get
			{
				return scaleY;
			}
		}

	}
}
