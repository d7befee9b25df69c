/*
 * Wraps an image descriptor, a target rectangle and an opacity as a drawable primitive whose
 * geometry is only its rectangle. The public properties notify listeners around each real change.
 * Bounds, emptiness, path outline, unit type and transforms all come from the rectangle.
 * RenderFill draws the image into the rectangle converted to the graphics' unit type, and
 * RenderOutline draws nothing. Serialize and Deserialize read and write the three fields in a
 * fixed order.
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
	/// An image drawn into a rectangle with an opacity.
	/// </summary>
	public class Picture : GeometryPrimitiveBase, IGeometry2DPrimitive, ICloneable
	{
		/// <summary>
		/// May be null, or hold a null Image; RenderFill then draws nothing.
		/// </summary>
		private ImageDescriptor image;
		private Rectangle2D boundingRectangle;
		/// <summary>
		/// Not range-checked here; the value goes to DrawImage unchanged.
		/// </summary>
		private float opacity;

		public Picture(ImageDescriptor image, Rectangle2D boundingRectangle, float opacity)
		{
			this.image = image;
			this.boundingRectangle = boundingRectangle;
			this.opacity = opacity;
		}

		public Picture(Image image, Rectangle2D boundingRectangle, float opacity)
			: this(new ImageDescriptor(image), boundingRectangle, opacity)
		{
		}

		/// <summary>
		/// Sets no field: the image stays null and the opacity zero until Deserialize assigns them.
		/// </summary>
		[Description("Constructor.")]
		private Picture(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// The image.
		/// </summary>
		[Description("The image.")]
		public ImageDescriptor Image
		{
			get { return this.image; }
			set
			{
				// An equal value raises no events; otherwise Changing is raised before the field
				// is replaced and Changed after.
				if (this.image != value)
				{
					RaisePropertyChangingEvent("Image");
					this.image = value;
					RaisePropertyChangedEvent("Image");
				}
			}
		}

		/// <summary>
		/// The rectangle the image is drawn into.
		/// </summary>
		[Description("The rectangle the image is drawn into.")]
		public Rectangle2D BoundingRectangle
		{
			get { return this.boundingRectangle; }
			set
			{
				if (this.boundingRectangle != value)
				{
					RaisePropertyChangingEvent("BoundingRectangle");
					this.boundingRectangle = value;
					RaisePropertyChangedEvent("BoundingRectangle");
				}
			}
		}

		/// <summary>
		/// The opacity from 0 (invisible) to 1 (opaque).
		/// </summary>
		[Description("The opacity from 0 (invisible) to 1 (opaque).")]
		public float Opacity
		{
			get { return this.opacity; }
			set
			{
				if (this.opacity != value)
				{
					RaisePropertyChangingEvent("Opacity");
					this.opacity = value;
					RaisePropertyChangedEvent("Opacity");
				}
			}
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			get { return this.boundingRectangle.IsEmpty; }
		}

		[Browsable(false), Recordable(false)]
		public override Rectangle2D Bounds
		{
			get { return this.boundingRectangle; }
		}

		IMeasurementUnit IGeometry2DPrimitive.Width
		{
			get { return this.boundingRectangle.Width; }
			// Keeps the location and the other dimension and goes through the property setter so
			// events fire; e.g. a 30 by 40 rectangle given width 50 becomes 50 by 40 at the same
			// location.
			set { BoundingRectangle = new Rectangle2D(this.boundingRectangle.Location, new Size2D(value, this.boundingRectangle.Height)); }
		}

		IMeasurementUnit IGeometry2DPrimitive.Height
		{
			get { return this.boundingRectangle.Height; }
			set { BoundingRectangle = new Rectangle2D(this.boundingRectangle.Location, new Size2D(this.boundingRectangle.Width, value)); }
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			// The path gets the rectangle's outline, not the image content.
			this.boundingRectangle.AddToGraphicsPath(path, unitType, flatten);
		}

		/// <summary>
		/// Draws the image.
		/// </summary>
		public override void RenderFill(IRenderGraphics graphics)
		{
			// Skips drawing for an empty rectangle or a missing image, so a partly deserialized
			// picture renders as nothing.
			if (!IsEmpty && this.image != null && this.image.Image != null)
				graphics.DrawImage(this.image.Image, this.boundingRectangle.ToRectangleF(graphics.UnitType), true, this.opacity);
		}

		/// <summary>
		/// A picture has no outline: nothing is drawn.
		/// </summary>
		public override void RenderOutline(IRenderGraphics graphics)
		{
		}

		public override object Clone()
		{
			// The new picture refers to the same ImageDescriptor instance; the descriptor itself
			// is not copied.
			return new Picture(this.image, this.boundingRectangle, this.opacity);
		}

		public void CopyFrom(Picture source)
		{
			// Goes through the setters, so each property that differs raises its own Changing and
			// Changed pair.
			Image = source.image;
			BoundingRectangle = source.boundingRectangle;
			Opacity = source.opacity;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			// Throws InvalidCastException if the primitive is not a Picture.
			CopyFrom((Picture)primitive);
		}

		private IGeometryPrimitive Transform(TransformOperationQueue transforms, bool invert)
		{
			Rectangle2D rect;
			IGeometryPrimitive rotated = TransformRectangle(transforms, this.boundingRectangle, invert, out rect);
			// A primitive returned by the helper is passed on as is; if none is returned and the
			// rectangle came out empty, the result is null.
			if (rotated != null || rect.IsEmpty)
				return rotated;
			return new Picture(this.image, rect, this.opacity);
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
			// Changes the rectangle directly, so no property events are raised.
			this.boundingRectangle.SetUnitType(unitType);
		}

		public Path ToPath()
		{
			return GenericGeometry2D.ConvertToPath(this, true);
		}

		public override Element ToElement()
		{
			return new ElementPicture(this);
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.WriteObject(this.image);
			DomSerializationHelper.WriteRectangle2D(archive, this.boundingRectangle);
			archive.Write(this.opacity);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			// Must read in the same order Serialize writes. A stored object that is not an
			// ImageDescriptor becomes null here.
			this.image = archive.ReadObject() as ImageDescriptor;
			this.boundingRectangle = DomSerializationHelper.ReadRectangle2D(archive);
			this.opacity = archive.ReadSingle();
		}
	}
}
