/*
 * Holds text that is stretched to fill its bounding rectangle, adding a font to the text and
 * rectangle kept by TextBlock. Drawing, transforming, moving and scaling all work through the
 * bounding rectangle. A transform yields new text only while the rectangle stays a Rectangle2D.
 * Serialization writes the base data first and the font after it, and reading must follow the same
 * order.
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
	/// Text scaled to fill its bounding rectangle.
	/// </summary>
	public class ArtisticText : TextBlock, IGeometry2DPrimitive, ICloneable
	{
		/// <summary>
		/// May be null; Serialize writes a presence flag so that a null font survives a round trip.
		/// </summary>
		private Font font;

		public ArtisticText() : base()
		{
		}

		public ArtisticText(string text, Font font, Rectangle2D boundingRect) : base(text, boundingRect)
		{
			this.font = font;
		}

		[Description("Constructor.")]
		private ArtisticText(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// The font of the text.
		/// </summary>
		[Description("The font of the text.")]
		public Font Font
		{
			get { return this.font; }
			set
			{
				if (this.font != value)
				{
					RaisePropertyChangingEvent("Font");
					this.font = value;
					RaisePropertyChangedEvent("Font");
				}
			}
		}

		/// <summary>
		/// The explicit interface accessors wrap any assigned IMeasurementUnit in a new
		/// MeasurementUnit before handing it to the Width or Height of the text block.
		/// </summary>
		IMeasurementUnit IGeometry2DPrimitive.Width
		{
			get { return Width; }
			set { Width = new MeasurementUnit(value); }
		}

		IMeasurementUnit IGeometry2DPrimitive.Height
		{
			get { return Height; }
			set { Height = new MeasurementUnit(value); }
		}

		/// <summary>
		/// Draws the text scaled into its rectangle, with the text properties of the graphics.
		/// </summary>
		public void RenderOutline(IRenderGraphics graphics)
		{
			if (!IsEmpty)
				graphics.DrawScaledString(Text, BoundingRectangle.ToRectangleF(graphics.UnitType));
		}

		/// <summary>
		/// Text is not filled as a shape: nothing is drawn.
		/// </summary>
		public void RenderFill(IRenderGraphics graphics)
		{
		}

		public object Clone()
		{
			// The copy shares the same Font object as this instance, because Font is a reference
			// type.
			return new ArtisticText(Text, this.font, BoundingRectangle);
		}

		public void CopyFrom(ArtisticText source)
		{
			// Each value goes through its property setter, so every property that changes raises
			// its own changing and changed events.
			Text = source.Text;
			Font = source.font;
			BoundingRectangle = source.BoundingRectangle;
		}

		void IGeometryPrimitive.CopyFrom(IGeometryPrimitive primitive)
		{
			CopyFrom((ArtisticText)primitive);
		}

		public IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			// If the transform turns the rectangle into some other primitive, that primitive is
			// returned in place of text and the text is dropped.
			IGeometryPrimitive rect = BoundingRectangle.Transform(transforms);
			return rect is Rectangle2D ? new ArtisticText(Text, this.font, (Rectangle2D)rect) : rect;
		}

		public IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			// This works like Transform but applies the inverse operations.
			IGeometryPrimitive rect = BoundingRectangle.Invert(transforms);
			return rect is Rectangle2D ? new ArtisticText(Text, this.font, (Rectangle2D)rect) : rect;
		}

		/// <summary>
		/// Moves the text by the offset.
		/// </summary>
		public void Offset(Point2D offset)
		{
			Rectangle2D rect = BoundingRectangle;
			rect.Offset(offset);
			BoundingRectangle = rect;
		}

		/// <summary>
		/// Scales the rectangle of the text about the origin.
		/// </summary>
		public void Scale(float scaleX, float scaleY, Point2D origin)
		{
			Rectangle2D rect = BoundingRectangle;
			rect.Scale(scaleX, scaleY, origin);
			BoundingRectangle = rect;
		}

		public Path ToPath()
		{
			return GenericGeometry2D.ConvertToPath(this, true);
		}

		public Element ToElement()
		{
			return new ElementArtisticText(this);
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);
			archive.WriteVersion(1, 0, 0, 0);
			// The flag is written before the font, so Deserialize can tell whether a font follows.
			archive.Write(this.font != null);
			if (this.font != null)
				archive.Write(this.font);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// The order must mirror Serialize: base data, then version, then flag, then font.
			base.Deserialize(archive);
			archive.ReadVersion(1, 0, 0, 0);
			this.font = archive.ReadBoolean() ? archive.ReadFont() : null;
		}
	}
}
