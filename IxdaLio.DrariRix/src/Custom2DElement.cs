/*
 * Base for two-dimensional elements whose whole geometry is one stored Rectangle2D. Move, Scale,
 * TransformBoundingRectangle and the Size setter each build a new rectangle and assign it through
 * BoundingRectangle. That setter wraps the store in property-changing and size/position events and
 * does nothing when the value is unchanged. Move and Scale work in an inverted reference frame, so
 * the offset vector or pivot point is inverted before it is applied to the rectangle.
 * Serialization writes a version header and then the rectangle, and deserialization reads them
 * back in that order.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	public abstract class Custom2DElement:Element
	{
		private Rectangle2D boundingRect;

		protected Custom2DElement()
		{
			this.boundingRect = Rectangle2D.Empty;
		}

		protected Custom2DElement(Rectangle2D boundingRect)
		{
			this.boundingRect = boundingRect;
		}

		#region DESERIALIZATION

		[Description("Constructor.")]
		protected Custom2DElement(IxdaLio.Serialization.StructuredDeserializationArchive archive) : base(archive)
		{
		}

		#endregion

		#region CLONING

		protected override void CloneInternals(BaseObject shallowCopy,bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy,resetNontransferableData);
			
			// The copy receives the rectangle through the property setter, so its change events
			// fire; a shallow copy of another type is left alone.
			if (shallowCopy is Custom2DElement)
			{
				Custom2DElement otherElement=(Custom2DElement)shallowCopy;

				otherElement.BoundingRectangle = BoundingRectangle;
			}
		}

		#endregion CLONING

		#region SERIALIZATION

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(IxdaLio.Serialization.StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			archive.ReadVersion(1, 0, 0, 0);

			boundingRect=DomSerializationHelper.ReadRectangle2D(archive);
		}

		#endregion SERIALIZATION

		#region IGeometry Members

		public override bool Move(IMeasurementUnit offsetX,IMeasurementUnit offsetY)
		{
			// Zero offsets on both axes return true without asking CanMove and without touching
			// the rectangle.
			if (offsetX.Value!=0.0 || offsetY.Value!=0.0)
			{
				if (!CanMove(offsetX, offsetY))
					return false;
			
				//Since we're moving the bounding rectangle actually (inverted reference system),
				//we need to calculate the inverted offset
				Point2D invvect=GetInvertedVector(new Point2D(offsetX,offsetY));

				Rectangle2D globalrect=BoundingRectangle;
				globalrect.Offset(invvect);

				//Keep the geometry in the moving procedure, so the child ports can be moved together.
				this.KeepCachedGeometryOnMove=true;

				// The finally clears the flag even if a change-event handler throws, so later
				// moves do not keep stale cached geometry.
				try{BoundingRectangle=globalrect;} finally{this.KeepCachedGeometryOnMove=false;}
			}

			return true;
		}

		public override bool Scale(float scaleX,float scaleY,Point2D point)
		{
			// Factors of 1 on both axes return true with no CanScale check and no change.
			if (scaleX!=1.0 || scaleY!=1.0)
			{
				if (!CanScale(scaleX, scaleY, point))
					return false;

				//Got to get the inverted point first, then do the scaling with the inverted measurement
				point=GetInvertedPoint(point);

				Rectangle2D boundingRect = BoundingRectangle;

				boundingRect.Scale(scaleX, scaleY, point);

				BoundingRectangle=boundingRect;
			}

			return true;
		}

		#endregion

		#region ELEMENT SPECIFICS

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(IxdaLio.Serialization.StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			archive.WriteVersion(1, 0, 0, 0);
			
			DomSerializationHelper.WriteRectangle2D(archive,boundingRect); 
		}

		protected virtual void TransformBoundingRectangle(ITransformOperation operation)
		{
			if (!operation.IsEmpty)
			{
				// The queue is disposed by the using block; an empty operation leaves the
				// rectangle and its events untouched.
				TransformOperationQueue queue = new TransformOperationQueue(UnitType);

				using (queue)
				{
					queue.Enqueue(operation);

					BoundingRectangle = (Rectangle2D)BoundingRectangle.Transform(queue);
				}
			}
		}

		[Browsable(false)]
		[Description("The element's bounding rectangle.")]
		[Recordable(true)]
		protected Rectangle2D BoundingRectangle
		{
			get
			{
				return boundingRect;
			}
			set
			{
				if (boundingRect!=value)
				{
					// Changing events fire before the store and Changed events after it, in
					// mirrored order.
					RaisePropertyChangingEvent("BoundingRectangle");
					RaiseSizePositionChangingEvent();
					boundingRect=value;
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("BoundingRectangle");
				}
			}
		}

		[Recordable(false)]
		[Description("The read-only set of flags that define built-in capabilities of this element.")]
		[Category("Behavior")]
		public override ElementCapabilities Capabilities
		{
			get
			{
				return ElementCapabilities.CanDoAll;
			}
		}

		[Browsable(false)]
		[Hookable(false)]
		[Recordable(false)]
		protected internal override Rectangle2D FrameRectangle
		{
			get
			{
				return BoundingRectangle;
			}
		}

		[Recordable(false)]
		[Browsable(false)]
		[Description("The element's shape type.")]
		[Category("Behavior")]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.TwoDimensional;
			}
		}

		public override Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				// Negative sizes throw before any event is raised.
				if (value.Width < MeasurementUnit.Empty || value.Height < MeasurementUnit.Empty)
				{
					throw new ArgumentException("Element width and height must be non-negative.",
						"value");
				}

				RaisePropertyChangingEvent("Size");
				bool sizeAccepted = true;
				if (this.Size != value)
				{
					float scaleX;

					// Both widths non-empty gives the ratio from Scale; both empty gives 1;
					// exactly one empty gives 0. For example, sizing an element of empty width to
					// width 10 gives scaleX 0.
					scaleX = (!value.Width.IsEmpty && !this.Width.IsEmpty) ? (float)((new Scale(value.Width, this.Width)).Value) :
					((value.Width.IsEmpty && this.Width.IsEmpty) ? 1F : 0F);

					float scaleY;
					scaleY = (!value.Height.IsEmpty && !this.Height.IsEmpty) ? (float)((new Scale(value.Height, this.Height)).Value) :
					((value.Height.IsEmpty && this.Height.IsEmpty) ? 1F : 0F);

					// Scalability is checked around the rectangle's center, converted to
					// transformed coordinates.
					Point2D center = this.GetTransformedPoint(BoundingRectangle.Center);

					bool canScale = false;
					// If both axes cannot scale, width alone is tried with the old height kept,
					// then height alone with the old width kept; the first combination CanScale
					// accepts wins.
					if (this.CanScale(scaleX, scaleY, center))
					{
						canScale = true;
					}
					else if (this.CanScale(scaleX, 1F, center))
					{
						Size2D oldSize = this.Size;
						value.Height = oldSize.Height;
						scaleY = 1F;
						canScale = true;
					}
					else if (this.CanScale(1F, scaleY, center))
					{
						value.Width = this.Size.Width;
						scaleX = 1F;
						canScale = true;
					}
					if (canScale)
					{
						// The new rectangle is built from value directly; scaleX and scaleY only
						// served the CanScale checks above.
						Rectangle2D oldBounds = this.BoundingRectangle;

						// An empty rectangle is rebuilt at Point2D.Empty with the new size;
						// otherwise it is resized about its existing center.
						if (oldBounds.IsEmpty)
							this.BoundingRectangle=new Rectangle2D(Point2D.Empty, value);
						else
							this.BoundingRectangle=Rectangle2D.FromCenter(BoundingRectangle.Center, value);
					}
					else
					{
						sizeAccepted = false;
					}
					// A rejected size still raises Changed, pairing the Changing event raised
					// earlier.
					if (!sizeAccepted)
					{
						this.RaisePropertyChangedEvent("Size");
					}
				}
				// This also runs when the new size equals the current one, so unit types are
				// updated and Changed raised even with no geometry change.
				if (sizeAccepted)
				{
					// Unit types are recorded only from non-empty dimensions.
					if (!value.Width.IsEmpty) this.WidthUnitType = (int)(value.Width.UnitType);
					if (!value.Height.IsEmpty) this.HeightUnitType = (int)(value.Height.UnitType);

					this.RaisePropertyChangedEvent("Size");
				}
			}
		}

		public override MeasurementUnitType UnitType
		{
			get
			{
				// The unit type is read from the rectangle, and the setter keeps the rectangle and
				// the base value in step.
				return boundingRect.GetUnitType();
			}
			set
			{
				RaisePropertyChangingEvent("UnitType");

				base.UnitType=value;
				boundingRect.SetUnitType(value);

				RaisePropertyChangedEvent("UnitType");
			}
		}
		

		#endregion
	}
}
