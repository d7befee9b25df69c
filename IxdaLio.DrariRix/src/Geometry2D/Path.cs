using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// A primitive made of any figures a GraphicsPath can hold, with coordinates in one unit type.
	/// </summary>
	public class Path : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		private GraphicsPath path;
		private MeasurementUnitType unitType;
		private bool closed;

		/// <summary>
		/// Constructor; the path keeps its own copy of the figures.
		/// </summary>
		/// <param name="path">The figures, in unitType.</param>
		/// <param name="unitType">The unit type of the coordinates of the figures.</param>
		/// <param name="closed">True if the figures enclose an area (filled), false if they are only drawn.</param>
		public Path(GraphicsPath path, MeasurementUnitType unitType, bool closed)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			this.path = (GraphicsPath)path.Clone();
			this.unitType = unitType;
			this.closed = closed;
		}

		[Description("Constructor.")]
		private Path(StructuredDeserializationArchive archive)
		{
			this.path = new GraphicsPath();
		}

		/// <summary>
		/// Indicates whether the figures enclose an area.
		/// </summary>
		[Browsable(false)]
		public bool Closed
		{
			get { return this.closed; }
		}

		/// <summary>
		/// Indicates whether the path holds more than one figure.
		/// </summary>
		[Browsable(false)]
		public bool IsComplex
		{
			get
			{
				using (GraphicsPathIterator iterator = new GraphicsPathIterator(this.path))
				{
					return iterator.SubpathCount > 1;
				}
			}
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			get { return this.path.PointCount == 0; }
		}

		/// <summary>
		/// The first point of the figures; setting it moves that point.
		/// </summary>
		[Browsable(false)]
		public Point2D StartPoint
		{
			get { return IsEmpty ? Point2D.Empty : new Point2D(this.path.PathPoints[0], this.unitType); }
			set { MovePoint(0, value); }
		}

		/// <summary>
		/// The last point of the figures; setting it moves that point.
		/// </summary>
		[Browsable(false)]
		public Point2D EndPoint
		{
			get { return IsEmpty ? Point2D.Empty : new Point2D(this.path.PathPoints[this.path.PointCount - 1], this.unitType); }
			set { MovePoint(this.path.PointCount - 1, value); }
		}

		private void MovePoint(int index, Point2D location)
		{
			if (IsEmpty)
				return;

			PointF[] points = this.path.PathPoints;
			byte[] types = this.path.PathTypes;
			points[index] = location.ToPointF(this.unitType);
			RaisePropertyChangingEvent("Path");
			FillMode fillMode = this.path.FillMode;
			this.path.Dispose();
			this.path = new GraphicsPath(points, types, fillMode);
			RaisePropertyChangedEvent("Path");
		}

		/// <summary>
		/// Adds the figure of the primitive to the path as a new figure.
		/// </summary>
		public void Add(IGeometryPrimitive primitive)
		{
			if (primitive == null)
				throw new ArgumentNullException("primitive");

			using (GraphicsPath figure = new GraphicsPath(this.path.FillMode))
			{
				primitive.AddToGraphicsPath(figure, this.unitType);
				// An empty figure adds nothing (and libgdiplus fails on adding one).
				if (figure.PointCount > 0)
					this.path.AddPath(figure, false);
			}
		}

		/// <summary>
		/// Returns a copy of the path with every curve replaced by line segments.
		/// </summary>
		public Path Flatten()
		{
			Path flattened = (Path)Clone();
			if (!flattened.IsEmpty)
				flattened.path.Flatten();
			return flattened;
		}

		public override void AddToGraphicsPath(GraphicsPath target, MeasurementUnitType unitType, bool flatten)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			if (IsEmpty)
				return;

			using (GraphicsPath copy = (GraphicsPath)this.path.Clone())
			{
				if (unitType != this.unitType)
				{
					float factor = (float)MeasurementUnit.ConvertValue(1.0, this.unitType, unitType);
					using (Matrix matrix = new Matrix())
					{
						matrix.Scale(factor, factor);
						copy.Transform(matrix);
					}
				}
				if (flatten)
					copy.Flatten();
				target.AddPath(copy, false);
			}
		}

		public override object Clone()
		{
			return new Path(this.path, this.unitType, this.closed);
		}

		public void CopyFrom(Path source)
		{
			RaisePropertyChangingEvent("Path");
			this.path.Dispose();
			this.path = (GraphicsPath)source.path.Clone();
			this.unitType = source.unitType;
			this.closed = source.closed;
			RaisePropertyChangedEvent("Path");
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			CopyFrom((Path)primitive);
		}

		private Path Transform(TransformOperationQueue transforms, bool invert)
		{
			if (transforms == null)
				throw new ArgumentNullException("transforms");

			using (Matrix matrix = transforms.GetCompositeMatrix(this.unitType).Clone())
			{
				if (invert)
				{
					if (!matrix.IsInvertible)
						return null;
					matrix.Invert();
				}
				Path result = (Path)Clone();
				result.path.Transform(matrix);
				return result;
			}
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
			mixed = false;
			return this.unitType;
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			if (unitType == this.unitType)
				return;

			float factor = (float)MeasurementUnit.ConvertValue(1.0, this.unitType, unitType);
			using (Matrix matrix = new Matrix())
			{
				matrix.Scale(factor, factor);
				this.path.Transform(matrix);
			}
			this.unitType = unitType;
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			Path reversed = (Path)Clone();
			reversed.path.Reverse();
			return reversed;
		}

		public Path ToPath(bool closeFigure)
		{
			Path result = (Path)Clone();
			if (closeFigure && !result.IsEmpty)
			{
				result.path.CloseFigure();
				result.closed = true;
			}
			return result;
		}

		public override Polyspline ToPolyspline()
		{
			return Polyspline.FromGraphicsPath(this.path, this.unitType);
		}

		public override Element ToElement()
		{
			return new ElementPolyspline(ToPolyspline());
		}

		public override void Dispose()
		{
			this.path.Dispose();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write((int)this.unitType);
			archive.Write(this.closed);
			archive.Write((int)this.path.FillMode);
			PointF[] points = IsEmpty ? new PointF[0] : this.path.PathPoints;
			byte[] types = IsEmpty ? new byte[0] : this.path.PathTypes;
			archive.Write(points.Length);
			for (int i = 0; i < points.Length; i++)
			{
				archive.Write(points[i]);
				archive.Write(types[i]);
			}
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.unitType = (MeasurementUnitType)archive.ReadInt32();
			this.closed = archive.ReadBoolean();
			FillMode fillMode = (FillMode)archive.ReadInt32();
			int count = archive.ReadInt32();
			PointF[] points = new PointF[count];
			byte[] types = new byte[count];
			for (int i = 0; i < count; i++)
			{
				points[i] = archive.ReadPointF();
				types[i] = archive.ReadByte();
			}
			this.path.Dispose();
			this.path = count == 0 ? new GraphicsPath(fillMode) : new GraphicsPath(points, types, fillMode);
		}
	}
}
