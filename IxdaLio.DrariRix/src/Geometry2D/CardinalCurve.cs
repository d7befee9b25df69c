/*
 * Holds an open cardinal spline as a list of Point2D plus a tension. It draws by converting the
 * points to a PointF array in the requested unit and passing them to GDI+ AddCurve or DrawCurve. A
 * curve with fewer than two points counts as empty: drawing and hit tests skip it. Transform and
 * Invert build a new curve from transformed copies of the points and keep the tension. Tension
 * changes raise events, except while deserializing, and serialization writes the tension before
 * the base points.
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
	/// An open cardinal spline through its points, from the first to the last.
	/// </summary>
	public class CardinalCurve : Point2DCollection, IGeometry1DPrimitive, ICloneable
	{
		/// <summary>
		/// The tension GDI+ uses when none is given.
		/// </summary>
		public const float DefaultTension = 0.5f;

		/// <summary>
		/// Passed unchanged to every GDI+ curve call; nothing here limits its range.
		/// </summary>
		private float tension;

		[Description("The PropertyChanged event, raised after the tension has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		[Description("The PropertyChanging event, raised when the tension is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;

		public CardinalCurve() : this(DefaultTension)
		{
		}

		public CardinalCurve(float tension) : base(2)
		{
			this.tension = tension;
		}

		/// <summary>
		/// Constructor; the curve runs through the points of the array from the index on.
		/// </summary>
		public CardinalCurve(Point2D[] array, int index, float tension) : base(array, index, 2)
		{
			this.tension = tension;
		}

		[Description("Constructor.")]
		private CardinalCurve(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// How tightly the curve bends at its points: 0 draws straight lines, higher values rounder curves.
		/// </summary>
		[Description("How tightly the curve bends at its points: 0 draws straight lines, higher values rounder curves.")]
		public float Tension
		{
			get { return this.tension; }
			set
			{
				// Unchanged values raise no events, and the Deserializing check keeps an archive
				// read from notifying listeners.
				if (this.tension != value)
				{
					if (!Deserializing && PropertyChanging != null)
						PropertyChanging(this, new PropertyChangedEventArgs("Tension"));
					this.tension = value;
					if (!Deserializing && PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("Tension"));
				}
			}
		}

		[Browsable(false)]
		public bool IsEmpty
		{
			// A spline needs two points, so a curve with zero or one point is empty and every draw
			// or contains call returns early.
			get { return Count < 2; }
		}

		/// <summary>
		/// The first point; setting it with no points adds it.
		/// </summary>
		[Browsable(false)]
		public Point2D StartPoint
		{
			// With no points this returns Point2D.Empty instead of indexing past the end.
			get { return Count == 0 ? Point2D.Empty : this[0]; }
			set { this[0] = value; }
		}

		/// <summary>
		/// The last point; setting it with no points adds it.
		/// </summary>
		[Browsable(false)]
		public Point2D EndPoint
		{
			get { return Count == 0 ? Point2D.Empty : this[Count - 1]; }
			// With no points the index is 0, not -1.
			set { this[Count == 0 ? 0 : Count - 1] = value; }
		}

		[Browsable(false), Recordable(false)]
		public Rectangle2D Bounds
		{
			// Recomputed on every read; nothing is cached.
			get { return GenericGeometry2D.GetBounds(this, false); }
		}

		private PointF[] ToPointFArray(MeasurementUnitType unitType)
		{
			PointF[] points = new PointF[Count];
			CopyTo(points, unitType, 0);
			return points;
		}

		public void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType)
		{
			AddToGraphicsPath(path, unitType, false);
		}

		public void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			// Keeps AddCurve from getting fewer than two points.
			if (IsEmpty)
				return;

			PointF[] points = ToPointFArray(unitType);
			path.AddCurve(points, this.tension);
			// GraphicsPath.Flatten turns every curve in the path into lines, including figures
			// added before this call.
			if (flatten)
				path.Flatten();
		}

		public bool Contains(Point2D point)
		{
			return !IsEmpty && GenericGeometry2D.Contains(this, point);
		}

		public bool Contains(Point2D point, IMeasurementUnit outlineWeight)
		{
			return !IsEmpty && GenericGeometry2D.Contains(this, point, outlineWeight);
		}

		public bool ContainsOnOutline(Point2D point)
		{
			return !IsEmpty && GenericGeometry2D.ContainsOnOutline(this, point);
		}

		public bool ContainsOnOutline(Point2D point, IMeasurementUnit outlineWeight)
		{
			return !IsEmpty && GenericGeometry2D.ContainsOnOutline(this, point, outlineWeight);
		}

		/// <summary>
		/// Fills the new list through InnerList, so no Add path runs.
		/// </summary>
		public override object Clone()
		{
			CardinalCurve curve = new CardinalCurve(this.tension);
			curve.InnerList.AddRange(InnerList);
			return curve;
		}

		public void CopyFrom(CardinalCurve source)
		{
			// The tension goes through the property and raises its events; the base class then
			// copies the points.
			Tension = source.tension;
			base.CopyFrom(source);
		}

		void IGeometryPrimitive.CopyFrom(IGeometryPrimitive primitive)
		{
			// Throws InvalidCastException when given a primitive of another type.
			CopyFrom((CardinalCurve)primitive);
		}

		private IGeometryPrimitive Transform(TransformOperationQueue transforms, bool invert)
		{
			if (transforms == null)
				throw new ArgumentNullException("transforms");

			// Works on an array copy, so this curve is never changed; an inverse that cannot be
			// computed returns null, which callers must check.
			Point2D[] points = ToArray();
			if (invert)
			{
				bool isInvertible;
				transforms.InvertPoints(points, out isInvertible);
				if (!isInvertible)
					return null;
			}
			else if (points.Length > 0)
			{
				transforms.TransformPoints(points);
			}

			CardinalCurve curve = new CardinalCurve(this.tension);
			curve.InnerList.AddRange(points);
			return curve;
		}

		public IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			return Transform(transforms, false);
		}

		public IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			return Transform(transforms, true);
		}

		public void RenderOutline(IRenderGraphics graphics)
		{
			if (!IsEmpty)
				graphics.DrawCurve(ToPointFArray(graphics.UnitType), this.tension);
		}

		public void RenderFill(IRenderGraphics graphics)
		{
			// FillClosedCurve closes the spline from the last point back to the first for the
			// fill, while the outline stays open.
			if (!IsEmpty)
				graphics.FillClosedCurve(ToPointFArray(graphics.UnitType), this.tension);
		}

		[Browsable(false)]
		public bool Closed
		{
			get { return false; }
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			CardinalCurve curve = new CardinalCurve(this.tension);
			// Adds the points from last to first and keeps the tension, so the shape is the same
			// with the direction reversed.
			for (int i = Count - 1; i >= 0; i--)
				curve.Add(this[i]);
			return curve;
		}

		public Path ToPath(bool closeFigure)
		{
			return GenericGeometry2D.ConvertToPath(this, closeFigure);
		}

		public Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			// A clone, so the polyspline does not share this curve's point list.
			polyspline.AddToTail((CardinalCurve)Clone());
			return polyspline;
		}

		/// <summary>
		/// Converts the curve to a closed one through the same points; a last point equal to the
		/// first is dropped.
		/// </summary>
		public ClosedCardinalCurve ToClosedCardinalCurve()
		{
			ClosedCardinalCurve curve = new ClosedCardinalCurve(this.tension);
			// For A,B,C,D,A (five points) only A,B,C,D are copied, because the closed curve
			// already joins D back to A. For A,B,A, Count is not above 3, so all three points are
			// kept and the closed curve reaches its three-point minimum.
			int count = (Count > 3 && StartPoint == EndPoint) ? Count - 1 : Count;
			for (int i = 0; i < count; i++)
				curve.Add(this[i]);
			return curve;
		}

		public Element ToElement()
		{
			return new ElementCardinalCurve(this);
		}

		public override bool Equals(object obj)
		{
			CardinalCurve other = obj as CardinalCurve;
			// The tension must match exactly and the points must match in order, so a reversed
			// curve is not equal.
			if (other == null || other.tension != this.tension || other.Count != Count)
				return false;

			for (int i = 0; i < Count; i++)
			{
				if (this[i] != other[i])
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Uses only Count and tension, which equal curves always share, so the hash agrees
			// with Equals.
			return Count ^ this.tension.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// The order is version, then tension, then base points; Deserialize reads in the same
			// order.
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.tension);
			base.Serialize(archive);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			// Assigned to the field directly, so reading raises no Tension events.
			this.tension = archive.ReadSingle();
			base.Deserialize(archive);
		}
	}
}
