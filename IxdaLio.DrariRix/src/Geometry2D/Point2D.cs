using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Represents a 2D point whose coordinates are measurement units.
	/// </summary>
	[TypeConverter(typeof(ExpandablePoint2DConverter))]
	public struct Point2D : ICloneable
	{
		/// <summary>
		/// Represents an empty Point2D.
		/// </summary>
		public static readonly Point2D Empty = new Point2D (MeasurementUnit.Empty, MeasurementUnit.Empty);

		/// <summary>
		/// The x coordinate.
		/// </summary>
		private MeasurementUnit x;

		/// <summary>
		/// The y coordinate.
		/// </summary>
		private MeasurementUnit y;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="x">The x coordinate; must not be null.</param>
		/// <param name="y">The y coordinate; must not be null.</param>
		public Point2D(IMeasurementUnit x, IMeasurementUnit y)
		{
			if (x == null)
				throw new ArgumentNullException ("x");

			if (y == null)
				throw new ArgumentNullException ("y");

			// The point keeps its own MeasurementUnit values, not the caller's instances.
			this.x = new MeasurementUnit(x.Value, x.UnitType);
			this.y = new MeasurementUnit(y.Value, y.UnitType);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		/// <param name="unitType">The unit type of the coordinates.</param>
		public Point2D(double x, double y, MeasurementUnitType unitType)
		{
			this.x = new MeasurementUnit(x, unitType);
			this.y = new MeasurementUnit(y, unitType);
		}

		/// <summary>
		/// Constructor; the coordinates are in millimeters, the unit type of Empty.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public Point2D(double x, double y) : this (x, y, MeasurementUnitType.Millimeter)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <param name="unitType">The unit type of the coordinates.</param>
		public Point2D(PointF point, MeasurementUnitType unitType)
		{
			this.x = new MeasurementUnit(point.X, unitType);
			this.y = new MeasurementUnit(point.Y, unitType);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="point">The point in pixels.</param>
		/// <param name="dpiX">The horizontal resolution in dots per inch.</param>
		/// <param name="dpiY">The vertical resolution in dots per inch.</param>
		/// <param name="unitType">The unit type of the coordinates.</param>
		public Point2D(PointF point, float dpiX, float dpiY, MeasurementUnitType unitType)
		{
			this.x = UnitPixel.FromPixel (point.X, dpiX, unitType);
			this.y = UnitPixel.FromPixel (point.Y, dpiY, unitType);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="point">The point in the page units of the graphics.</param>
		/// <param name="graphics">The drawing surface.</param>
		/// <param name="unitType">The unit type of the coordinates.</param>
		public Point2D(PointF point, System.Drawing.Graphics graphics, MeasurementUnitType unitType)
		{
			if (graphics == null)
				throw new ArgumentNullException ("graphics");

			// Same rule as Size2D: pixel page units go through the DPI, any other page unit
			// through the graphics-unit conversion.
			if (graphics.PageUnit == GraphicsUnit.Pixel)
			{
				this.x = UnitPixel.FromPixel (point.X, graphics.DpiX, unitType);
				this.y = UnitPixel.FromPixel (point.Y, graphics.DpiY, unitType);
			}
			else
			{
				this.x = new MeasurementUnit (MeasurementUnit.ConvertFromGraphicsUnitValue (point.X, graphics, unitType), unitType);
				this.y = new MeasurementUnit (MeasurementUnit.ConvertFromGraphicsUnitValue (point.Y, graphics, unitType), unitType);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="size">The source size.</param>
		public Point2D(Size2D size)
		{
			x = size.Width;
			y = size.Height;
		}

		/// <summary>
		/// Indicates if the point is empty.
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
		public MeasurementUnit X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		/// <summary>
		/// The y coordinate.
		/// </summary>
		[Description ("Y coordinate of the point")]
		public MeasurementUnit Y
		{
			get { return this.y; }
			set { this.y = value; }
		}

		/// <summary>
		/// Converts the point to PointF.
		/// </summary>
		/// <param name="unitType">The unit type to which to convert.</param>
		public PointF ToPointF(MeasurementUnitType unitType)
		{
			return new PointF ((float) MeasurementUnit.ConvertValue (this.x, unitType), (float) MeasurementUnit.ConvertValue (this.y, unitType));
		}

		/// <summary>
		/// Converts the point to PointF in pixels using the given resolutions.
		/// </summary>
		public PointF ToPointF (float dpiX, float dpiY)
		{
			UnitPixel px = UnitPixel.ToPixel (this.x, dpiX);
			UnitPixel py = UnitPixel.ToPixel (this.y, dpiY);
			return new PointF ((float) px.Value, (float) py.Value);
		}

		/// <summary>
		/// Converts the point to PointF in the page units of the given graphics.
		/// </summary>
		public PointF ToPointF (Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException ("graphics");

			if (graphics.PageUnit == GraphicsUnit.Pixel)
				return ToPointF (graphics.DpiX, graphics.DpiY);

			return new PointF ((float) MeasurementUnit.ConvertToGraphicsUnitValue (this.x, graphics), (float) MeasurementUnit.ConvertToGraphicsUnitValue (this.y, graphics));
		}

		/// <summary>
		/// Moves the point by the given offset.
		/// </summary>
		public void Offset(Point2D offset)
		{
			this.x += offset.x;
			this.y += offset.y;
		}

		/// <summary>
		/// Moves the point by the width and height of the given size.
		/// </summary>
		public void Offset(Size2D offset)
		{
			this.x += offset.Width;
			this.y += offset.Height;
		}

		/// <summary>
		/// Moves the point by the given offsets.
		/// </summary>
		public void Offset(IMeasurementUnit dx, IMeasurementUnit dy)
		{
			this.x += dx;
			this.y += dy;
		}

		/// <summary>
		/// Gets the unit type of the point.
		/// </summary>
		public MeasurementUnitType GetUnitType ()
		{
			bool mixed;
			return GetUnitType (out mixed);
		}

		/// <summary>
		/// Gets the unit type of the point.
		/// </summary>
		/// <param name="mixed">True if the unit types of x and y are different.</param>
		public MeasurementUnitType GetUnitType (out bool mixed)
		{
			// An empty coordinate carries no unit, so it is left out of the comparison.
			MeasurementUnitType unitType;

			if (!this.x.IsEmpty)
				unitType = this.x.UnitType;
			else
				unitType = this.y.UnitType;

			mixed = (!this.x.IsEmpty && unitType != this.x.UnitType) || (!this.y.IsEmpty && unitType != this.y.UnitType);
			return unitType;
		}

		/// <summary>
		/// Sets the unit type of the point.
		/// </summary>
		public void SetUnitType (MeasurementUnitType unitType)
		{
			if (this.x.UnitType != unitType)
				this.x = new MeasurementUnit (MeasurementUnit.ConvertValue (this.x, unitType), unitType);

			if (this.y.UnitType != unitType)
				this.y = new MeasurementUnit (MeasurementUnit.ConvertValue (this.y, unitType), unitType);
		}

		/// <summary>
		/// Returns a copy of the point.
		/// </summary>
		public object Clone()
		{
			return new Point2D (this.x, this.y);
		}

		/// <summary>
		/// Parses the given string value, of the form {x,y}, to get the corresponding point.
		/// </summary>
		public static Point2D Parse (string valueToParse)
		{
			return (Point2D) TypeDescriptor.GetConverter (typeof (Point2D)).ConvertFromString (valueToParse);
		}

		/// <summary>
		/// Parses the given string value using the given default unit type.
		/// </summary>
		public static Point2D Parse (string valueToParse, MeasurementUnitType defaultUnitType)
		{
			TypeConverter converter = new Point2DConverter ();
			if (converter is Point2DConverter)
				((Point2DConverter) converter).DefaultUnitType = defaultUnitType;

			return (Point2D) converter.ConvertFromString (valueToParse);
		}

		/// <summary>
		/// Parses the given string value using the specified culture info.
		/// </summary>
		public static Point2D Parse (string valueToParse, CultureInfo culture)
		{
			return (Point2D) TypeDescriptor.GetConverter (typeof (Point2D)).ConvertFromString (null, culture, valueToParse);
		}

		/// <summary>
		/// Indicates if the given object has same value as this object.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (
				(obj is Point2D) &&
				(this.x.Equals (((Point2D) obj).x)) &&
				(this.y.Equals (((Point2D) obj).y)));
		}

		/// <summary>
		/// Returns the hash code value for this Point2D.
		/// </summary>
		public override int GetHashCode()
		{
			return this.x.GetHashCode () ^ this.y.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the current Point2D.
		/// </summary>
		public override string ToString()
		{
			return TypeDescriptor.GetConverter (typeof (Point2D)).ConvertToString (this);
		}

		/// <summary>
		/// Returns a culture dependent string that represents the current Point2D.
		/// </summary>
		public string ToString (CultureInfo culture)
		{
			return TypeDescriptor.GetConverter (typeof (Point2D)).ConvertToString (null, culture, this);
		}

		/// <summary>
		/// Indicates if the given points have same value.
		/// </summary>
		public static bool operator == (Point2D point1, Point2D point2)
		{
			return point1.Equals (point2);
		}

		/// <summary>
		/// Indicates if the given points do not have same value.
		/// </summary>
		public static bool operator != (Point2D point1, Point2D point2)
		{
			return !point1.Equals (point2);
		}

		/// <summary>
		/// Negates the given point.
		/// </summary>
		public static Point2D operator - (Point2D point)
		{
			return new Point2D (-point.x, -point.y);
		}

		/// <summary>
		/// Subtracts the given points coordinate by coordinate.
		/// </summary>
		public static Point2D operator - (Point2D point1, Point2D point2)
		{
			return new Point2D (point1.x - point2.x, point1.y - point2.y);
		}

		/// <summary>
		/// Adds the given points coordinate by coordinate.
		/// </summary>
		public static Point2D operator + (Point2D point1, Point2D point2)
		{
			return new Point2D (point1.x + point2.x, point1.y + point2.y);
		}
	}
}
