using System.ComponentModel;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D; 

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The base class for all custom one dimensional element types.
	/// </summary>
	public abstract class Custom1DElement : Element
	{
		/// <summary>
		/// The end point.
		/// </summary>
		private Point2D	endPoint;

		/// <summary>
		/// The start point.
		/// </summary>
		private	Point2D	startPoint;

		/// <summary>
		/// Constructor.
		/// </summary>
		protected Custom1DElement ()
		{
			// An element built without points starts with both points at Point2D.Empty.
			startPoint	= Point2D.Empty;
			endPoint	= Point2D.Empty;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected Custom1DElement (StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="startPoint">The element start point in the local coordinate system.</param>
		/// <param name="endPoint">The element end point in the local coordinate system.</param>
		protected Custom1DElement (Point2D startPoint, Point2D endPoint)
		{
			this.startPoint	= startPoint;
			this.endPoint	= endPoint;
		}

		/// <summary>
		/// Clone functionality for this object. The internals implementation.
		/// </summary>
		/// <param name="shallowCopy">The shallow copy that receives the cloned start and end points.</param>
		/// <param name="resetNontransferableData">Resets any non-transferable data.</param>
		protected override void CloneInternals (BaseObject shallowCopy, bool resetNontransferableData)
		{
			// The base class runs first. The copy then receives the points through their public
			// setters.
			base.CloneInternals (shallowCopy, resetNontransferableData);

			Custom1DElement		element = shallowCopy as Custom1DElement;

			if (element is Custom1DElement)
			{
				// The getters return transformed points and the setters invert them again, so
				// under the same transform the copy ends up with the same local points.
				element.StartPoint	= StartPoint;
				element.EndPoint	= EndPoint;
			}
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// The version and the read order must match SerializeObjectInfo: start point first,
			// then end point.
			archive.ReadVersion((byte)1, 0, 0, 0);

			startPoint = DomSerializationHelper.ReadPoint2D(archive);
			endPoint = DomSerializationHelper.ReadPoint2D(archive);
		}

		/// <summary>
		/// Moves the element by the given offset values.
		/// </summary>
		public override bool Move (IMeasurementUnit offsetX, IMeasurementUnit offsetY)
		{
			// A zero offset succeeds without calling CanMove and without raising any change
			// events.
			if (offsetX.Value != 0 || offsetY.Value != 0)
			{
				// Check to see if we can move the element by the desired amount.
				if (CanMove (offsetX, offsetY) == false)
				{
					return false;
				}

				// The offset is given in transformed coordinates. It is inverted into the local
				// space where the points are stored.
				Point2D		pnt = GetInvertedVector (new Point2D (offsetX, offsetY));

				TransformTranslate trans = new TransformTranslate(pnt.X, pnt.Y);

				TransformStartAndEndPoints (trans);
			}

			return true;
		}

		/// <summary>
		/// Scales the element by the given scaling factors and about the given point.
		/// </summary>
		public override bool Scale (float scaleX, float scaleY, Point2D point)
		{
			// A scale of 1 on both axes succeeds without calling CanScale.
			if (scaleX != 1 || scaleY != 1)
			{
				// Check to see if we can scale the element by the given values.
				if (CanScale (scaleX, scaleY, point) == false)
				{
					return false;
				}

				// The scale origin is converted to local space so it matches the stored points.
				point = GetInvertedPoint (point);

				TransformScale trans = new TransformScale(scaleX, scaleY, point);

				TransformStartAndEndPoints (trans);
			}

			return true;
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// Any change to the version or the field order must be mirrored in
			// DeserializeObjectInfo.
			archive.WriteVersion(1, 0, 0, 0);


			DomSerializationHelper.WritePoint2D(archive, startPoint);
			DomSerializationHelper.WritePoint2D(archive, endPoint);
		}

		/// <summary>
		/// Transforms the start and end points for the element.
		/// </summary>
		protected virtual void TransformStartAndEndPoints (ITransformOperation operation)
		{
			// An empty operation changes nothing and raises no events.
			if (operation.IsEmpty == false)
			{
				// Changing events are raised start point first. Changed events are raised in
				// reverse order, so the notifications nest.
				RaisePropertyChangingEvent("StartPoint");
				RaisePropertyChangingEvent("EndPoint");

				RaiseSizePositionChangingEvent();

				// Each point gets its own queue built with that point's unit type.
				TransformOperationQueue	queue = new TransformOperationQueue(startPoint.GetUnitType ());
				
				try
				{
					queue.Enqueue (operation);

					startPoint = queue.TransformPoint (startPoint);
				}
				finally
				{
					queue.Dispose ();
				}

				// EndPoint (the transformed getter) supplies the unit type here, while the point
				// transformed is the stored local endPoint.
				queue = new TransformOperationQueue(EndPoint.GetUnitType ());

				try
				{
					queue.Enqueue (operation);

					endPoint = queue.TransformPoint (endPoint);
				}
				finally
				{
					queue.Dispose ();
				}

				RaiseSizePositionChangedEvent();

				RaisePropertyChangedEvent("EndPoint");
				RaisePropertyChangedEvent("StartPoint");
			}
		}

		/// <summary>
		/// The read-only set of flags that define built-in capabilities of this element.
		/// </summary>
		[Description("The read-only set of flags that define built-in capabilities of this element.")]
		[ReadOnly(true), Category("Behavior")]
		public override ElementCapabilities Capabilities
		{
			get
			{
				return ElementCapabilities.CanDoAll;
			}
		}

		/// <summary>
		/// The coordinates of the element's end point.
		/// </summary>
		[Description("The coordinates of the element's end point.")]
		[Browsable(true), Recordable(true), Category("Size and location"), Hookable(false)]
		public override Point2D EndPoint
		{
			get
			{
				// The point is stored in local coordinates and returned in transformed
				// coordinates.
				return GetTransformedPoint (endPoint);
			}
			set
			{
				// The incoming value is in transformed coordinates and is stored inverted. Events
				// are raised only when the stored value actually changes.
				Point2D		adjusted = GetInvertedPoint (value);

				if (endPoint != adjusted)
				{
					RaisePropertyChangingEvent("EndPoint");

					RaiseSizePositionChangingEvent();
				
					endPoint = adjusted;

					RaiseSizePositionChangedEvent();

					RaisePropertyChangedEvent("EndPoint");
				}
			}
		}

		/// <summary>
		/// The element's shape type.
		/// </summary>
		[Description("The element's shape type.")]
		[Browsable(false), Category("Behavior")]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.OneDimensional;
			}
		}
		
		/// <summary>
		/// Total overriding of read-only size property (base class).
		/// </summary>
		[Browsable (false)]
		public override Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}

		/// <summary>
		/// The coordinates of the element's start point.
		/// </summary>
		[Description("The coordinates of the element's start point.")]
		[Browsable(true), Recordable(true), Category("Size and location"), Hookable(false)]
		public override Point2D StartPoint
		{
			get
			{
				return GetTransformedPoint (startPoint);
			}
			set
			{
				// The incoming value is in transformed coordinates and is stored inverted. Events
				// are raised only when the stored value actually changes.
				Point2D		adjusted = GetInvertedPoint (value);

				if (startPoint != adjusted)
				{
					RaisePropertyChangingEvent("StartPoint");

					RaiseSizePositionChangingEvent();
				
					startPoint = adjusted;

					RaiseSizePositionChangedEvent();

					RaisePropertyChangedEvent("StartPoint");
				}
			}
		}

		/// <summary>
		/// The measurement unit type.
		/// </summary>
		public override MeasurementUnitType UnitType
		{
			get
			{
				bool	transform;

				// The unit type is derived from the two stored points taken together as a line.
				Line		line = new Line (startPoint, endPoint);
					
				return line.GetUnitType (out transform);
			}
			set
			{
				RaisePropertyChangingEvent("UnitType");

				// The base class is updated first, then both stored points are converted to the
				// new unit type.
				base.UnitType = value;
					
				startPoint.SetUnitType (value);
				endPoint.SetUnitType (value);

				RaisePropertyChangedEvent("UnitType");
			}
		}
	}
}
