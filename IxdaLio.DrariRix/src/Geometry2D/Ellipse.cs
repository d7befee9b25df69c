/*
 * An ellipse primitive stored only as a bounding Rectangle2D, to which drawing, path building,
 * transforming, unit handling, equality and serialization all delegate. Rendering and path
 * building convert the rectangle to a RectangleF in the requested unit and skip the ellipse when
 * its width or height is not positive. Transforms pass the rectangle through the base class's
 * TransformRectangle, which may hand back a different primitive to return instead. Changes made
 * through BoundingRectangle raise changing and changed events, but only when the value actually
 * differs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The ellipse fitting a rectangle.
	/// </summary>
	public class Ellipse : GeometryPrimitiveBase, IGeometry2DPrimitive, ICloneable
	{
		private Rectangle2D boundingRectangle;
		public Ellipse()
		{
			this.boundingRectangle = Rectangle2D.Empty;
		}

		/// <summary>
		/// A new empty ellipse.
		/// </summary>
		public static Ellipse Empty
		{
			get { return new Ellipse(); }
		}

		/// <summary>
		/// Leaves boundingRectangle unassigned; Deserialize assigns it from the archive.
		/// </summary>
		[Description("Constructor.")]
		private Ellipse(StructuredDeserializationArchive archive)
		{
		}

		public Ellipse(Rectangle2D boundingRectangle)
		{
			this.boundingRectangle = boundingRectangle;
		}

		/// <summary>
		/// The rectangle the ellipse fits.
		/// </summary>
		[Description("The rectangle the ellipse fits.")]
		public Rectangle2D BoundingRectangle
		{
			get { return this.boundingRectangle; }
			set
			{
				// An equal value raises no events; the changing event fires before the assignment
				// and the changed event after it.
				if (this.boundingRectangle != value)
				{
					RaisePropertyChangingEvent("BoundingRectangle");
					this.boundingRectangle = value;
					RaisePropertyChangedEvent("BoundingRectangle");
				}
			}
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			get { return this.boundingRectangle.IsEmpty; }
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			RectangleF rect = this.boundingRectangle.ToRectangleF(unitType);
			// A degenerate rectangle, such as 10 by 0, adds nothing to the path instead of a flat
			// figure.
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			path.AddEllipse(rect);
		}

		public override void RenderOutline(IRenderGraphics graphics)
		{
			RectangleF rect = this.boundingRectangle.ToRectangleF(graphics.UnitType);
			if (rect.Width > 0 && rect.Height > 0)
				graphics.DrawEllipse(rect);
		}

		public override void RenderFill(IRenderGraphics graphics)
		{
			RectangleF rect = this.boundingRectangle.ToRectangleF(graphics.UnitType);
			if (rect.Width > 0 && rect.Height > 0)
				graphics.FillEllipse(rect);
		}

		public override object Clone()
		{
			return new Ellipse(this.boundingRectangle);
		}

		public void CopyFrom(Ellipse source)
		{
			// Assigning through the property, not the field, makes listeners see the copy as a
			// change.
			BoundingRectangle = source.boundingRectangle;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			// Throws InvalidCastException if the primitive is not an Ellipse.
			CopyFrom((Ellipse)primitive);
		}

		private IGeometryPrimitive Transform(TransformOperationQueue transforms, bool invert)
		{
			Rectangle2D rect;
			// A non-null primitive from TransformRectangle is returned as it is; if it is null and
			// the resulting rectangle is empty, null is returned.
			IGeometryPrimitive rotated = TransformRectangle(transforms, this.boundingRectangle, invert, out rect);
			if (rotated != null || rect.IsEmpty)
				return rotated;
			return new Ellipse(rect);
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			return Transform(transforms, false);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			return Transform(transforms, true);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			return this.boundingRectangle.GetUnitType(out mixed);
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			// Writes to the field directly, so no change events are raised.
			this.boundingRectangle.SetUnitType(unitType);
		}

		IMeasurementUnit IGeometry2DPrimitive.Width
		{
			get { return this.boundingRectangle.Width; }
			// Keeps the location and the height and replaces only the width, going through the
			// setter so events fire.
			set { BoundingRectangle = new Rectangle2D(this.boundingRectangle.Location, new Size2D(value, this.boundingRectangle.Height)); }
		}

		IMeasurementUnit IGeometry2DPrimitive.Height
		{
			get { return this.boundingRectangle.Height; }
			set { BoundingRectangle = new Rectangle2D(this.boundingRectangle.Location, new Size2D(this.boundingRectangle.Width, value)); }
		}

		public Path ToPath()
		{
			return GenericGeometry2D.ConvertToPath(this, true);
		}

		public override Element ToElement()
		{
			return new ElementEllipse(this);
		}

		public override bool Equals(object obj)
		{
			Ellipse ellipse = obj as Ellipse;
			// Equality and GetHashCode both depend only on the bounding rectangle, so equal
			// ellipses hash alike.
			return ellipse != null && ellipse.boundingRectangle == this.boundingRectangle;
		}

		public override int GetHashCode()
		{
			return this.boundingRectangle.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// The version is written before the rectangle, and Deserialize reads them in the same
			// order.
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WriteRectangle2D(archive, this.boundingRectangle);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.boundingRectangle = DomSerializationHelper.ReadRectangle2D(archive);
		}
	}
}
