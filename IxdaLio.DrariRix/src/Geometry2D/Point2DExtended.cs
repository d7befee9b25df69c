using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Represents a 2D point whose coordinates may be absolute (measurement units) or relative
	/// (percentages).
	/// </summary>
	[TypeConverter(typeof(ExpandablePoint2DExtendedConverter))]
	public struct Point2DExtended : ICloneable
	{
		/// <summary>
		/// Represents an empty Point2DExtended (absolute zero on both axes).
		/// </summary>
		public static readonly Point2DExtended Empty = new Point2DExtended (MeasurementUnitExtended.Empty, MeasurementUnitExtended.Empty);

		private MeasurementUnitExtended x;
		private MeasurementUnitExtended y;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Point2DExtended(MeasurementUnitExtended x, MeasurementUnitExtended y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Constructor; both coordinates are absolute.
		/// </summary>
		public Point2DExtended(IMeasurementUnit x, IMeasurementUnit y)
		{
			this.x = new MeasurementUnitExtended (x);
			this.y = new MeasurementUnitExtended (y);
		}

		/// <summary>
		/// Constructor; both coordinates are absolute.
		/// </summary>
		public Point2DExtended(Point2D point)
		{
			this.x = new MeasurementUnitExtended (point.X);
			this.y = new MeasurementUnitExtended (point.Y);
		}

		/// <summary>
		/// Indicates if both coordinates are empty.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get { return this.x.IsEmpty && this.y.IsEmpty; }
		}

		/// <summary>
		/// The x coordinate.
		/// </summary>
		[Description ("X coordinate of the point")]
		public MeasurementUnitExtended X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		/// <summary>
		/// The y coordinate.
		/// </summary>
		[Description ("Y coordinate of the point")]
		public MeasurementUnitExtended Y
		{
			get { return this.y; }
			set { this.y = value; }
		}

		/// <summary>
		/// Returns a copy of the point.
		/// </summary>
		public object Clone()
		{
			return new Point2DExtended ((MeasurementUnitExtended) ((ICloneable) this.x).Clone (), (MeasurementUnitExtended) ((ICloneable) this.y).Clone ());
		}

		/// <summary>
		/// Indicates if the given object has same value as this object.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj is Point2DExtended) && this.x == ((Point2DExtended) obj).x && this.y == ((Point2DExtended) obj).y;
		}

		/// <summary>
		/// Returns the hash code value for this point.
		/// </summary>
		public override int GetHashCode()
		{
			return this.x.GetHashCode () ^ this.y.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the current point.
		/// </summary>
		public override string ToString()
		{
			return TypeDescriptor.GetConverter (typeof (Point2DExtended)).ConvertToString (this);
		}

		/// <summary>
		/// Converts a Point2D to an absolute Point2DExtended.
		/// </summary>
		public static explicit operator Point2DExtended (Point2D point)
		{
			return new Point2DExtended (point);
		}

		/// <summary>
		/// Indicates if the given points have same value.
		/// </summary>
		public static bool operator == (Point2DExtended point1, Point2DExtended point2)
		{
			return point1.Equals (point2);
		}

		/// <summary>
		/// Indicates if the given points do not have same value.
		/// </summary>
		public static bool operator != (Point2DExtended point1, Point2DExtended point2)
		{
			return !point1.Equals (point2);
		}
	}
}
