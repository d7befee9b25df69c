/*
 * Represents a mirroring step: when applied, it appends a reflection across x, y, both or neither
 * to a GDI+ Matrix, optionally about an origin point converted into the caller's measurement unit.
 * Two flips with the same origin merge into one whose type is their composition, and a flip serves
 * as its own inverse. Changes made through the private Internal properties raise PropertyChanging
 * and PropertyChanged through a lazily created EventBag unless Deserializing is set. Serialize and
 * Deserialize handle a version, the type as an int and the origin, in that order.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;

using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	public sealed class TransformFlip : 
		ITransformOperation, 
		ICloneable, 
		IInlineSerialization
	{
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;
		/// <summary>
		/// Holds the handlers for both events keyed by event name; it stays null until the Events
		/// property first needs it.
		/// </summary>
		private EventBag events;

		/// <summary>
		/// Pivot of the flip; Point2D.Empty means the reflection is appended with no translation
		/// around it.
		/// </summary>
		private Point2D originPoint;
		private FlipType type; 

		/// <summary>
		/// Handlers are stored under the key "PropertyChanged", which OnPropertyChanged reads back,
		/// so both strings must stay identical.
		/// </summary>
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

		/// <summary>
		/// The default flip negates x coordinates and has no origin.
		/// </summary>
		public TransformFlip()
		{
			type = FlipType.FlipX;
			originPoint = Point2D.Empty;
		}

		public TransformFlip(FlipType type)
		{
			this.type = type;
			originPoint = Point2D.Empty;
		}

		/// <summary>
		/// Sets no field, so every field keeps its default value.
		/// </summary>
		[Description("Constructor.")]
		private TransformFlip(StructuredDeserializationArchive archive)
		{
		}

		public TransformFlip(FlipType type, Point2D originPoint)
		{
			this.type = type;
			this.originPoint = originPoint;
		}
		
		/// <summary>
		/// Chooses the 2x2 linear part for the type, with a translation part of zero. It then
		/// appends that after whatever matrix already holds, so the flip acts on the result of
		/// earlier transforms.
		/// </summary>
		public void Apply(Matrix matrix, MeasurementUnitType unitType)
		{
			Matrix flipMatrix = null;
			switch (type)
			{
				case FlipType.NoFlip:
					flipMatrix = new Matrix(1.0F, 0.0F, 0.0F, 1.0F, 0.0F, 0.0F);
					break;

				case FlipType.FlipX:
					flipMatrix = new Matrix(-1.0F, 0.0F, 0.0F, 1.0F, 0.0F, 0.0F);
					break;
			
				case FlipType.FlipY:
					flipMatrix = new Matrix(1.0F, 0.0F, 0.0F, -1.0F, 0.0F, 0.0F);
					break;

				case FlipType.FlipXY:
					flipMatrix = new Matrix(-1.0F, 0.0F, 0.0F, -1.0F, 0.0F, 0.0F);
					break;
			
				// Any value outside the four named types, such as an int cast from an archive,
				// throws here before matrix is touched.
				default:
					throw new NotImplementedException(string.Format("Support for FlipType.{0} not implemented", type));
			}//:~Switch

			if (originPoint.IsEmpty)
			{
				matrix.Multiply(flipMatrix, MatrixOrder.Append);
			}
			else
			{
				// Moves the origin to zero, flips, then moves back, so the origin stays fixed.
				// Example: with origin x 10 after conversion and FlipX, point x 12 becomes 2, then
				// -2, then 8.
				matrix.Translate(-(float)MeasurementUnit.ConvertValue(originPoint.X, unitType), -(float)MeasurementUnit.ConvertValue(originPoint.Y, unitType), MatrixOrder.Append);
				matrix.Multiply(flipMatrix, MatrixOrder.Append);
				matrix.Translate((float)MeasurementUnit.ConvertValue(originPoint.X, unitType), (float)MeasurementUnit.ConvertValue(originPoint.Y, unitType), MatrixOrder.Append);
			}
			// The temporary matrix is only needed for the multiplication, so its GDI+ resources
			// are released here.
			flipMatrix.Dispose();
		}

		/// <summary>
		/// Requires the exact TransformFlip type and an origin that compares equal by !=.
		/// </summary>
		public bool CanMerge(ITransformOperation operation)
		{
			if (!operation.GetType().Equals(typeof(TransformFlip)))
			{
				return false;
			}
			TransformFlip other = (TransformFlip)operation;	// cast
			if (other.OriginPoint != OriginPoint)
			{
				return false;
			}
			return true;
		}

		public object Clone()
		{
			return new TransformFlip(Type, OriginPoint);
		}

		/// <summary>
		/// Reads the version, the type as an int and then the origin, matching the order Serialize
		/// writes. Fields are set directly, so no property events fire.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);

			// Type
			type = (FlipType)archive.ReadInt32();

			// Origin Point
			originPoint = DomSerializationHelper.ReadPoint2D(archive);
		}

		/// <summary>
		/// A reflection is undone by the same reflection, so a copy with the same type and origin
		/// acts as the inverse.
		/// </summary>
		public ITransformOperation Invert()
		{
			return Clone() as ITransformOperation;
		}

		/// <summary>
		/// Composes the other flip into this one by treating each type as a sign for x and one for
		/// y. The cases below cover all sixteen pairs of types, and each ends in a return. Updates
		/// go through InternalType so change events fire, and a plain Exception is thrown when
		/// CanMerge is false.
		/// </summary>
		public void Merge(ITransformOperation operation)
		{
			if (!CanMerge(operation))
			{
				throw new Exception("Merging with the specified operation is not supported");
			}
			TransformFlip other = (TransformFlip)operation;	// cast

			// Equal flips cancel: FlipX merged with FlipX gives NoFlip.
			if (Type == other.Type)
			{
				InternalType = FlipType.NoFlip;
				return;
			}

			if (other.Type == FlipType.NoFlip)
			{
				return;
			}

			if (Type == FlipType.NoFlip)
			{
				InternalType = other.Type;
				return;
			}

			// Example: FlipX with FlipXY negates x twice and y once, which leaves FlipY.
			if (Type == FlipType.FlipX)
			{
				if (other.Type == FlipType.FlipY)
				{
					InternalType = FlipType.FlipXY;
					return;
				}

				if (other.Type == FlipType.FlipXY)
				{
					InternalType = FlipType.FlipY;
					return;
				}
			}

			if (Type == FlipType.FlipY)
			{
				if (other.Type == FlipType.FlipX)
				{
					InternalType = FlipType.FlipXY;
					return;
				}

				if (other.Type == FlipType.FlipXY)
				{
					InternalType = FlipType.FlipX;
					return;
				}
			}

			if (Type == FlipType.FlipXY)
			{
				if (other.Type == FlipType.FlipX)
				{
					InternalType = FlipType.FlipY;
					return;
				}

				if (other.Type == FlipType.FlipY)
				{
					InternalType = FlipType.FlipX;
					return;
				}
			}
		}
		
		/// <summary>
		/// Raises nothing while Deserializing is true. The is test also skips the call when the key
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

		private void RaisePropertyChangedEvent(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		private void RaisePropertyChangingEvent(string propertyName)
		{
			OnPropertyChanging(new PropertyChangedEventArgs(propertyName));
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);

			// Type
			archive.Write((int)type);

			// Origin Point
			DomSerializationHelper.WritePoint2D(archive, originPoint);
		}

		/// <summary>
		/// While true, OnPropertyChanged and OnPropertyChanging raise no events.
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
		/// Creates the bag on first read, so adding, removing or raising works before any handler
		/// exists.
		/// </summary>
		[Hookable(false), Recordable(false)]
		private EventBag Events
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

		/// <summary>
		/// The setter raises PropertyChanging before the write and PropertyChanged after it, both
		/// naming InternalType; Merge relies on this to report type changes.
		/// </summary>
		[Recordable(true)]
		private FlipType InternalType
		{
			get
			{
				return type;
			}
			set
			{
				RaisePropertyChangingEvent("InternalType");
				type = value;
				RaisePropertyChangedEvent("InternalType");
			}
		}

		/// <summary>
		/// NoFlip leaves the matrix unchanged in Apply whatever the origin, because the two
		/// translations cancel.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public bool IsEmpty
		{ 
			get
			{
				return Type == FlipType.NoFlip;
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
		public FlipType Type 
		{ 
			get
			{
				return type;
			}
		}
	}
}
