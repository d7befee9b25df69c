/*
 * Describes a pie wedge by the ellipse rectangle, a start angle and a sweep angle, all passed
 * straight to the GDI+ pie calls. The path, outline and fill methods each convert the rectangle to
 * one unit type and do nothing when its width or height is not positive. Transforms move the
 * rectangle first and then let the arc helper recompute both angles for the new rectangle. The
 * property setters raise change events only on real changes. Equality compares all three fields
 * exactly.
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
	/// A pie section of the ellipse fitting a rectangle: the arc from a start angle through a
	/// sweep angle (degrees, clockwise on the page) closed by two radii to the center.
	/// </summary>
	public class Pie : GeometryPrimitiveBase, IGeometry2DPrimitive, ICloneable
	{
		private Rectangle2D boundingRectangle;
		private float startAngle;
		private float sweepAngle;

		/// <summary>
		/// Angles stay zero and the rectangle is Empty, so IsEmpty is true.
		/// </summary>
		public Pie()
		{
			this.boundingRectangle = Rectangle2D.Empty;
		}

		/// <summary>
		/// A new empty pie.
		/// </summary>
		public static Pie Empty
		{
			// Returns a fresh instance on each call, so changing it does not affect later calls.
			get { return new Pie(); }
		}

		[Description("Constructor.")]
		private Pie(StructuredDeserializationArchive archive)
		{
		}

		public Pie(Rectangle2D boundingRectangle, float startAngle, float sweepAngle)
		{
			this.boundingRectangle = boundingRectangle;
			this.startAngle = startAngle;
			this.sweepAngle = sweepAngle;
		}

		/// <summary>
		/// The rectangle of the ellipse the arc is part of.
		/// </summary>
		[Description("The rectangle of the ellipse the arc is part of.")]
		public Rectangle2D BoundingRectangle
		{
			get { return this.boundingRectangle; }
			set
			{
				// An equal value raises no events; otherwise Changing is raised before the field
				// is replaced and Changed after.
				if (this.boundingRectangle != value)
				{
					RaisePropertyChangingEvent("BoundingRectangle");
					this.boundingRectangle = value;
					RaisePropertyChangedEvent("BoundingRectangle");
				}
			}
		}

		/// <summary>
		/// The angle, in degrees clockwise from the x axis, at which the arc starts.
		/// </summary>
		[Description("The angle, in degrees clockwise from the x axis, at which the arc starts.")]
		public float StartAngle
		{
			get { return this.startAngle; }
			set
			{
				if (this.startAngle != value)
				{
					RaisePropertyChangingEvent("StartAngle");
					this.startAngle = value;
					RaisePropertyChangedEvent("StartAngle");
				}
			}
		}

		/// <summary>
		/// The angle, in degrees clockwise, from the start to the end of the arc.
		/// </summary>
		[Description("The angle, in degrees clockwise, from the start to the end of the arc.")]
		public float SweepAngle
		{
			get { return this.sweepAngle; }
			set
			{
				if (this.sweepAngle != value)
				{
					RaisePropertyChangingEvent("SweepAngle");
					this.sweepAngle = value;
					RaisePropertyChangedEvent("SweepAngle");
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
			// A degenerate rectangle adds nothing to the path; no exception is raised for it.
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			// Angles are in degrees and a negative sweep goes the other way round, as AddPie
			// defines.
			path.AddPie(rect.X, rect.Y, rect.Width, rect.Height, this.startAngle, this.sweepAngle);
		}

		public override void RenderOutline(IRenderGraphics graphics)
		{
			RectangleF rect = this.boundingRectangle.ToRectangleF(graphics.UnitType);
			if (rect.Width > 0 && rect.Height > 0)
				graphics.DrawPie(rect, this.startAngle, this.sweepAngle);
		}

		public override void RenderFill(IRenderGraphics graphics)
		{
			RectangleF rect = this.boundingRectangle.ToRectangleF(graphics.UnitType);
			if (rect.Width > 0 && rect.Height > 0)
				graphics.FillPie(rect, this.startAngle, this.sweepAngle);
		}

		public override object Clone()
		{
			return new Pie(this.boundingRectangle, this.startAngle, this.sweepAngle);
		}

		public void CopyFrom(Pie source)
		{
			BoundingRectangle = source.boundingRectangle;
			StartAngle = source.startAngle;
			SweepAngle = source.sweepAngle;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			CopyFrom((Pie)primitive);
		}

		private IGeometryPrimitive Transform(TransformOperationQueue transforms, bool invert)
		{
			Rectangle2D rect;
			// A primitive returned by the helper is passed on as is; if none is returned and the
			// rectangle came out empty, the result is null.
			IGeometryPrimitive rotated = TransformRectangle(transforms, this.boundingRectangle, invert, out rect);
			if (rotated != null || rect.IsEmpty)
				return rotated;

			float start, sweep;
			// The angles are derived from both the old and the new rectangle, so the wedge follows
			// the transformed ellipse rather than keeping its old angle values.
			Arc.TransformAngles(this.boundingRectangle, rect, this.startAngle, this.sweepAngle, transforms, invert, out start, out sweep);
			return new Pie(rect, start, sweep);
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

		public Path ToPath()
		{
			return GenericGeometry2D.ConvertToPath(this, true);
		}

		public override Element ToElement()
		{
			return new ElementPie(this);
		}

		public override bool Equals(object obj)
		{
			Pie pie = obj as Pie;
			// Floats are compared exactly, so a sweep of 90 and 90.0001 are different pies. A
			// subclass instance passes the type check.
			return pie != null && pie.boundingRectangle == this.boundingRectangle && pie.startAngle == this.startAngle && pie.sweepAngle == this.sweepAngle;
		}

		public override int GetHashCode()
		{
			// Pies that are equal by Equals have equal fields and so equal hashes; a pie changed
			// after being stored in a hash table will not be found under its old hash.
			return this.boundingRectangle.GetHashCode() ^ this.startAngle.GetHashCode() ^ this.sweepAngle.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			// Deserialize reads the rectangle, start angle and sweep angle in this same order
			// after the version.
			DomSerializationHelper.WriteRectangle2D(archive, this.boundingRectangle);
			archive.Write(this.startAngle);
			archive.Write(this.sweepAngle);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// Assigns the fields directly, so no property events are raised while reading.
			archive.ReadVersion(1, 0, 0, 0);
			this.boundingRectangle = DomSerializationHelper.ReadRectangle2D(archive);
			this.startAngle = archive.ReadSingle();
			this.sweepAngle = archive.ReadSingle();
		}
	}
}
