using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Text laid out in its bounding rectangle with a font, a string format and the drawing
	/// scale of the page (the font keeps its size on paper).
	/// </summary>
	public class ParagraphText : TextBlock, IGeometry2DPrimitive, ICloneable, IDisposable
	{
		private Font font;
		private IxdaLio.DrariRix.Scale fontScale;
		private StringFormat format;

		public ParagraphText(string text, Rectangle2D boundingRect)
			: this(text, null, IxdaLio.DrariRix.Scale.NoScale, null, boundingRect)
		{
		}

		public ParagraphText(string text, Font font, IxdaLio.DrariRix.Scale fontScale, StringFormat format, Rectangle2D boundingRect)
			: base(text, boundingRect)
		{
			this.font = font;
			this.fontScale = fontScale;
			this.format = format;
		}

		[Description("Constructor.")]
		private ParagraphText(StructuredDeserializationArchive archive) : base(archive)
		{
			this.fontScale = IxdaLio.DrariRix.Scale.NoScale;
		}

		/// <summary>
		/// The font; null draws with the text properties of the graphics.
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
		/// The drawing scale of the page the text is on.
		/// </summary>
		[Description("The drawing scale of the page the text is on.")]
		public IxdaLio.DrariRix.Scale FontScale
		{
			get { return this.fontScale; }
			set
			{
				if (this.fontScale != value)
				{
					RaisePropertyChangingEvent("FontScale");
					this.fontScale = value;
					RaisePropertyChangedEvent("FontScale");
				}
			}
		}

		/// <summary>
		/// The alignment, trimming and wrapping of the text.
		/// </summary>
		[Browsable(false)]
		public StringFormat Format
		{
			get
			{
				if (this.format == null)
					this.format = new StringFormat();
				return this.format;
			}
			set
			{
				if (this.format != value)
				{
					RaisePropertyChangingEvent("Format");
					this.format = value;
					RaisePropertyChangedEvent("Format");
				}
			}
		}

		/// <summary>
		/// The part of the bounding rectangle the laid out text covers, placed by the alignment
		/// of the format; the bounding rectangle itself without a font or text.
		/// </summary>
		[Browsable(false)]
		public Rectangle2D MinBoundingRectangle
		{
			get
			{
				Rectangle2D rect = BoundingRectangle;
				if (this.font == null || string.IsNullOrEmpty(Text) || rect.IsEmpty)
					return rect;

				IxdaLio.DrariRix.Scale scale = this.fontScale ?? IxdaLio.DrariRix.Scale.NoScale;
				// The text is measured on paper (points), the rectangle is scaled to paper first.
				Rectangle2D paperRect = scale.OriginalToScaled(rect);
				float width = (float)MeasurementUnit.ConvertValue(paperRect.Width, MeasurementUnitType.Point);
				SizeF size;
				using (Bitmap bitmap = new Bitmap(1, 1))
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.PageUnit = GraphicsUnit.Point;
					size = graphics.MeasureString(Text, this.font, new SizeF(width, float.MaxValue), Format);
				}

				Size2D textSize = scale.ScaledToOriginal(new Size2D(Math.Min(size.Width, width), size.Height, MeasurementUnitType.Point));
				textSize.SetUnitType(rect.GetUnitType());
				MeasurementUnit x = rect.Left;
				MeasurementUnit y = rect.Top;
				if (Format.Alignment == StringAlignment.Center)
					x = rect.Left + (rect.Width - textSize.Width) / 2.0;
				else if (Format.Alignment == StringAlignment.Far)
					x = rect.Right - textSize.Width;
				if (Format.LineAlignment == StringAlignment.Center)
					y = rect.Top + (rect.Height - textSize.Height) / 2.0;
				else if (Format.LineAlignment == StringAlignment.Far)
					y = rect.Bottom - textSize.Height;
				return new Rectangle2D(new Point2D(x, y), textSize);
			}
		}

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
		/// Draws the text laid out in its rectangle, with the text properties of the graphics.
		/// </summary>
		public void RenderOutline(IRenderGraphics graphics)
		{
			if (!IsEmpty)
				graphics.DrawString(Text, BoundingRectangle.ToRectangleF(graphics.UnitType));
		}

		/// <summary>
		/// Text is not filled as a shape: nothing is drawn.
		/// </summary>
		public void RenderFill(IRenderGraphics graphics)
		{
		}

		public object Clone()
		{
			return new ParagraphText(Text, this.font, this.fontScale, this.format == null ? null : (StringFormat)this.format.Clone(), BoundingRectangle);
		}

		public void CopyFrom(ParagraphText source)
		{
			Text = source.Text;
			Font = source.font;
			FontScale = source.fontScale;
			Format = source.format == null ? null : (StringFormat)source.format.Clone();
			BoundingRectangle = source.BoundingRectangle;
		}

		void IGeometryPrimitive.CopyFrom(IGeometryPrimitive primitive)
		{
			CopyFrom((ParagraphText)primitive);
		}

		private IGeometryPrimitive WithRectangle(IGeometryPrimitive rect)
		{
			if (!(rect is Rectangle2D))
				return rect;
			ParagraphText text = (ParagraphText)Clone();
			text.BoundingRectangle = (Rectangle2D)rect;
			return text;
		}

		public IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			return WithRectangle(BoundingRectangle.Transform(transforms));
		}

		public IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			return WithRectangle(BoundingRectangle.Invert(transforms));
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
			return new ElementParagraphText(this);
		}

		/// <summary>
		/// Releases the string format.
		/// </summary>
		public void Dispose()
		{
			if (this.format != null)
			{
				this.format.Dispose();
				this.format = null;
			}
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.font != null);
			if (this.font != null)
				archive.Write(this.font);
			archive.WriteObject(this.fontScale);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize(archive);
			archive.ReadVersion(1, 0, 0, 0);
			this.font = archive.ReadBoolean() ? archive.ReadFont() : null;
			this.fontScale = (archive.ReadObject() as IxdaLio.DrariRix.Scale) ?? IxdaLio.DrariRix.Scale.NoScale;
		}
	}
}
