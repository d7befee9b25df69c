namespace IxdaLio.DrariRix
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	
	using IxdaLio.DrariRix.Design;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;

	/// <summary>
	/// Represents the zoom level value that can be used for controlling element zooming.
	/// </summary>
	/// <remarks>
	/// An instance of this class represents the zoom level value that is defined as the 
	/// percentage value, and can be used for controlling element zooming.
	/// </remarks>
	[DefaultProperty("Value")]
	[TypeConverter(typeof(ZoomLevelConverter))]
	public class ZoomLevel: IComparable, ICloneable
	{
		#region Constants

		/// <summary>
		/// An epsilon - the maximum different between two zoom values.
		/// If the difference is smaller than this value, the zoom values are considered equal.
		/// </summary>
		public const double Epsilon = 9.999e-05;

		/// <summary>
		/// The 100% zoom level.
		/// </summary>
		public static readonly ZoomLevel _100pc = new ZoomLevel(100.0);

		#endregion Constants

		#region Variables

		private double zoomLevelValue;

		#endregion Variables

		#region Private constructors

		private ZoomLevel()
		{
			this.zoomLevelValue = 0;
		}

		#endregion Private Constructors

		#region Constructors

		/// <summary>
		/// Initializes the zoom level with the predefined level.
		/// </summary>
		/// <remarks>
		/// Use the class fields to create predefined zoom levels (ex. ZoomLevel.Zoom_100).
		/// </remarks>
		/// <param name="predefinedZoomValue">
		/// A predefined zoom value - provide any class field except Zoom_Custom value.
		/// </param>
		public ZoomLevel(PredefinedZoomValue predefinedZoomValue)
		{
			// Zoom_Custom is refused because it would produce a zero zoom, which every conversion
			// treats as empty.
			if (predefinedZoomValue == PredefinedZoomValue.Zoom_Custom)
			{
				throw new NotSupportedException("PredefinedZoomValue.Zoom_Custom cannot be specified in this constructor!");
			}

			this.zoomLevelValue = GetZoomValue(predefinedZoomValue);
		}
		
		/// <summary>
		/// Initializes the zoom level with the specified percentage value.
		/// </summary>
		/// <param name="zoomLevelValue">The zoom level percentage value.</param>
		public ZoomLevel(double zoomLevelValue)
		{
			// Zero is accepted even though the message says larger than 0; only negative values
			// throw.
			if (zoomLevelValue < 0)
			{
				throw new ArgumentOutOfRangeException("zoomLevelValue", zoomLevelValue, "Zoom level value must be larger than 0");
			}

			this.zoomLevelValue = zoomLevelValue;
		}
		
		#endregion Constructors

		#region Operators

		/// <summary>
		/// Compares two ZoomLevel objects if they are equal.
		/// </summary>
		/// <param name="zoomLevel1">The first ZoomLevel value.</param>
		/// <param name="zoomLevel2">The second ZoomLevel value.</param>
		/// <returns>true if zoomLevel1 is equal to zoomLevel2</returns>
		public static bool operator == (ZoomLevel zoomLevel1, ZoomLevel zoomLevel2)
		{            

			// object.Equals is used instead of == to test for null, because == here would call
			// this operator again and recurse.
			if (!object.Equals(zoomLevel1, null)) 
			{
				return zoomLevel1.Equals(zoomLevel2);
			}

			// Reached only when the first operand is null: the result is true only if both are
			// null.
			if (!object.Equals(zoomLevel2, null)) 
			{
				return false;
			}

			return true;
		}
    
		/// <summary>
		/// Compares two ZoomLevel objects if the first is larger than the second.
		/// </summary>
		/// <param name="zoomLevel1">The first ZoomLevel value.</param>
		/// <param name="zoomLevel2">The second ZoomLevel value.</param>
		/// <returns>true if zoomLevel1 is larger than zoomLevel2</returns>
		public static bool operator > (ZoomLevel zoomLevel1, ZoomLevel zoomLevel2)
		{
			// Null sorts below every instance: null > x is false, x > null is true.
			if (zoomLevel1 == null)
			{
				return false;
			}

			if (zoomLevel2 == null)
			{
				return true;
			}

			// CompareTo returns exactly -1, 0 or 1, so testing for 1 is enough.
			return (zoomLevel1.CompareTo(zoomLevel2) == 1);
		}

		/// <summary>
		/// Compares two ZoomLevel objects if the first is larger or equal to the second.
		/// </summary>
		/// <param name="zoomLevel1">The first ZoomLevel value.</param>
		/// <param name="zoomLevel2">The second ZoomLevel value.</param>
		/// <returns>true if zoomLevel1 is larger or equal to zoomLevel2</returns>
		public static bool operator >= (ZoomLevel zoomLevel1, ZoomLevel zoomLevel2)
		{
			// The right side is checked first, so null >= null is true.
			if (zoomLevel2 == null)
			{
				return true;
			}

			if (zoomLevel1 == null)
			{
				return false;
			}

			return (zoomLevel1.CompareTo(zoomLevel2) >= 0);
		}
    
		/// <summary>
		/// Returns the zoom level as double value.
		/// </summary>
		/// <param name="zoomLevel">The zoom level to convert.</param>
		/// <returns>The zoom level value as double.</returns>
		public static implicit operator double (ZoomLevel zoomLevel)
		{
			// Throws NullReferenceException when given a null instance.
			return zoomLevel.Value;
		}

		/// <summary>
		/// Implicit conversion operator of ZoomLevel structure from a double value.
		/// </summary>
		/// <param name="value">The double value to convert to ZoomLevel structure.</param>
		/// <returns>The ZoomLevel from the double value.</returns>
		public static implicit operator ZoomLevel(double value)
		{
			// Negative doubles throw ArgumentOutOfRangeException through the constructor, even in
			// an implicit conversion.
			return new ZoomLevel(value);
		}

		/// <summary>
		/// Implicit conversion operator of ZoomLevel structure from an int value.
		/// </summary>
		/// <param name="value">The int value to convert to ZoomLevel structure.</param>
		/// <returns>The ZoomLevel from the int value.</returns>
		public static implicit operator ZoomLevel(int value)
		{
			return new ZoomLevel((double)value);
		}
    
		/// <summary>
		/// Compares two ZoomLevel instances if they are not equal.
		/// </summary>
		/// <param name="zoomLevel1">The first ZoomLevel value.</param>
		/// <param name="zoomLevel2">The second ZoomLevel value.</param>
		/// <returns>true if zoomLevel1 is not equal to zoomLevel2</returns>
		public static bool operator != (ZoomLevel zoomLevel1, ZoomLevel zoomLevel2)
		{
			if (!object.Equals(zoomLevel1, null)) 
			{
				return !zoomLevel1.Equals(zoomLevel2);
			}

			// Null on the left is unequal only to a non-null right side.
			return !object.Equals(zoomLevel2, null);
		}
    
		/// <summary>
		/// Compares two ZoomLevel objects if the first is smaller than the second.
		/// </summary>
		/// <param name="zoomLevel1">The first ZoomLevel value.</param>
		/// <param name="zoomLevel2">The second ZoomLevel value.</param>
		/// <returns>true if zoomLevel1 is smaller than zoomLevel2</returns>
		public static bool operator < (ZoomLevel zoomLevel1, ZoomLevel zoomLevel2)
		{
			// The right side is checked first, so null < null is false, consistent with null <=
			// null being true below.
			if (zoomLevel2 == null)
			{
				return false;
			}

			if (zoomLevel1 == null)
			{
				return true;
			}

			return zoomLevel1.CompareTo(zoomLevel2) == -1;
		}

		/// <summary>
		/// Compares two ZoomLevel objects if the first is smaller or equal to the second.
		/// </summary>
		/// <param name="zoomLevel1">The first ZoomLevel value.</param>
		/// <param name="zoomLevel2">The second ZoomLevel value.</param>
		/// <returns>true if zoomLevel1 is smaller or equal to zoomLevel2</returns>
		public static bool operator <= (ZoomLevel zoomLevel1, ZoomLevel zoomLevel2)
		{
			// The left side is checked first, so null <= null is true.
			if (zoomLevel1 == null)
			{
				return true;
			}

			if (zoomLevel2 == null)
			{
				return false;
			}

			return zoomLevel1.CompareTo(zoomLevel2) <= 0;
		}
		#endregion Operators

		#region Methods

		/// <summary>
		/// Converts the point from its original position to its zoomed position.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <returns>The converted point with zoom applied.</returns>
		public Point2D OriginalToZoomed(Point2D point)
		{
			if (NoZooming)
			{
				return point;
			}

			// A zoom of zero or within Epsilon of it collapses everything to empty rather than
			// scaling by a near-zero factor, which keeps the inverse conversions from dividing by
			// zero.
			if (Math.Abs(Value) <= Epsilon)
			{
				return Point2D.Empty;
			}
			
			return new Point2D((IMeasurementUnit)OriginalToZoomed(point.X), (IMeasurementUnit)OriginalToZoomed(point.Y));
		}

		/// <summary>
		/// Converts the rectangle from its original position to its zoomed position.
		/// </summary>
		/// <param name="rect">The rectangle to convert.</param>
		/// <returns>The converted rectangle with zoom applied.</returns>
		public Rectangle2D OriginalToZoomed(Rectangle2D rect)
		{
			if (NoZooming)
			{
				return rect;
			}
		
			if (Math.Abs(Value) <= Epsilon)
			{
				return Rectangle2D.Empty;
			}
			
			return new Rectangle2D(OriginalToZoomed(rect.Location), OriginalToZoomed(rect.Size));
		}

		/// <summary>
		/// Converts the size from its original position to its zoomed position.
		/// </summary>
		/// <param name="size">The size to convert.</param>
		/// <returns>The converted size with zoom applied.</returns>
		public Size2D OriginalToZoomed(Size2D size)
		{
			if (NoZooming)
			{
				return size;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Size2D.Empty;
			}

			return new Size2D((IMeasurementUnit)OriginalToZoomed(size.Width), (IMeasurementUnit)OriginalToZoomed(size.Height));
		}

		/// <summary>
		/// Converts the unit from its original size to its zoomed size.
		/// </summary>
		/// <param name="unit">The unit to convert.</param>
		/// <returns>The converted unit with zoom applied.</returns>
		public IMeasurementUnit OriginalToZoomed(IMeasurementUnit unit)
		{
			if (NoZooming)
			{
				return unit;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return MeasurementUnit.Empty;
			}

			// The zoom is a percentage, so the factor is the value divided by 100; at 150 a length
			// of 20 becomes 30.
			return unit.MultiplyValue(zoomLevelValue / 100);
		}

		/// <summary>
		/// Converts the unit from its original size to its zoomed size.
		/// </summary>
		/// <param name="unit">The unit to convert.</param>
		/// <returns>The converted unit with zoom applied.</returns>
		public MeasurementUnit OriginalToZoomed(MeasurementUnit unit)
		{
			if (NoZooming)
			{
				return unit;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return MeasurementUnit.Empty;
			}
			
			return unit * (zoomLevelValue / 100);
		}

		/// <summary>
		/// Converts the specified point from its original position to its zoomed
		/// position relative to the specified origin.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <param name="origin">The origin location.</param>
		/// <returns>The converted point with zoom applied.</returns>
		public Point2D OriginalToZoomed(Point2D point, Point2D origin)
		{
			if (NoZooming)
			{
				return point;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Point2D.Empty;
			}
			
			// Only the distance from the origin is scaled, so the origin itself stays fixed; at
			// 200 with origin (10,10), the point (15,20) becomes (20,30).
			Size2D delta = new Size2D((IMeasurementUnit)(point.X - origin.X), (IMeasurementUnit)(point.Y - origin.Y));
			
			// Point2D is assigned here and then offset in place, so the result starts at the
			// origin and moves by the scaled delta.
			Point2D convertedPoint = origin;
			convertedPoint.Offset((Point2D)OriginalToZoomed(delta));

			return convertedPoint;
		}

		/// <summary>
		/// Converts the specified rectangle from its original position to its zoomed
		/// position relative to the specified origin.
		/// </summary>
		/// <param name="rect">The rectangle to convert.</param>
		/// <param name="origin">The origin location.</param>
		/// <returns>The converted rectangle with zoom applied.</returns>
		public Rectangle2D OriginalToZoomed(Rectangle2D rect, Point2D origin)
		{
			if (NoZooming)
			{
				return rect;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Rectangle2D.Empty;
			}
			
			// Only the location is taken relative to the origin; the size is scaled alone because
			// a size has no position.
			return new Rectangle2D(OriginalToZoomed(rect.Location, origin), OriginalToZoomed(rect.Size));
		}

		/// <summary>
		/// Converts the specified string to the zoom level instance.
		/// </summary>
		/// <example>
		///	using System;
		///	using System.IO;
		///	using System.Drawing;
		///	using System.Windows.Forms;
		///	using IxdaLio.DrariRix;
		///	using IxdaLio.DrariRix.Design;
		///	using System.Drawing.Design;
		///	using System.ComponentModel;
		///	using System.ComponentModel.Design; 
		///	using IxdaLio.DrariRix.Measurement;
		///	 
		///public class CustomDesigner
		///{
		///	public static void Main(string[] args)
		///	{
		///		ZoomLevel zoomLevel = ZoomLevel.Parse("100%");
		///	}
		///}
		///</example>
		/// <param name="valueToParse">The string to convert, in the zoom percent format.</param>
		/// <returns>A ZoomLevel instance representing the string.</returns>
		public static ZoomLevel Parse(string valueToParse)
		{
			// Parsing and formatting both go through the type converter named in the class
			// attribute, so its format rules apply to Parse and ToString alike.
			return (ZoomLevel)TypeDescriptor.GetConverter(typeof(ZoomLevel)).ConvertFromString(valueToParse);
		}
    
		/// <summary>
		/// Converts the specified string to the zoom level instance.
		/// </summary>
		/// <example>
		///	using System;
		///	using System.IO;
		///	using System.Drawing;
		///	using System.Windows.Forms;
		///	using IxdaLio.DrariRix;
		///	using IxdaLio.DrariRix.Design;
		///	using System.Drawing.Design;
		///	using System.ComponentModel;
		///	using System.ComponentModel.Design; 
		///	using IxdaLio.DrariRix.Measurement;
		///	 
		///public class CustomDesigner
		///{
		///	public static void Main(string[] args)
		///	{
		///		ZoomLevel zoomLevel = ZoomLevel.Parse("100%");
		///	}
		///}
		///</example>
		/// <param name="valueToParse">The string to convert, in the zoom percent format.</param>
		/// <param name="culture">The CultureInfo to use for the parse process.</param>
		/// <returns>A ZoomLevel instance representing the string.</returns>
		public static ZoomLevel Parse(string valueToParse, CultureInfo culture)
		{
			// A null context is passed; the converter uses only the supplied culture for the
			// percentage format.
			return (ZoomLevel)TypeDescriptor.GetConverter(typeof(ZoomLevel)).ConvertFromString(null, culture, valueToParse);
		}

		/// <summary>
		/// Converts the specified zoom level instance to the string in the zoom percent format.
		/// </summary>
		/// <example>
		///	using System;
		///	using System.IO;
		///	using System.Drawing;
		///	using System.Windows.Forms;
		///	using IxdaLio.DrariRix;
		///	using IxdaLio.DrariRix.Design;
		///	using System.Drawing.Design;
		///	using System.ComponentModel;
		///	using System.ComponentModel.Design; 
		///	using IxdaLio.DrariRix.Measurement;
		///	 
		///public class CustomDesigner
		///{
		///	public static void Main(string[] args)
		///	{
		///		ZoomLevel zoomLevel = new ZoomLevel(PredefinedZoomValue.Zoom_100);
		///		
		///		string tempString = zoomLevel.ToString();
		///	}
		///}
		///</example>
		/// <returns>The string representation of the zoom level.</returns>
		public override string ToString()
		{
			return TypeDescriptor.GetConverter(typeof(ZoomLevel)).ConvertToString(this);
		}
    
		/// <summary>
		/// Converts the specified zoom level instance to the string in the zoom percent format.
		/// </summary>
		/// <example>
		///	using System;
		///	using System.IO;
		///	using System.Drawing;
		///	using System.Windows.Forms;
		///	using IxdaLio.DrariRix;
		///	using IxdaLio.DrariRix.Design;
		///	using System.Drawing.Design;
		///	using System.ComponentModel;
		///	using System.ComponentModel.Design; 
		///	using IxdaLio.DrariRix.Measurement;
		///	 
		///public class CustomDesigner
		///{
		///	public static void Main(string[] args)
		///	{
		///		ZoomLevel zoomLevel = new ZoomLevel(PredefinedZoomValue.Zoom_100);
		///		
		///		string tempString = zoomLevel.ToString(CultureInfo.CurrentCulture);
		///	}
		///}
		///</example>
		/// <param name="culture">The CultureInfo to use for the parse process.</param>
		/// <returns>The string representation of the zoom level.</returns>
		public string ToString(CultureInfo culture)
		{
			return TypeDescriptor.GetConverter(typeof(ZoomLevel)).ConvertToString(null, culture, this);
		}

		/// <summary>
		/// Converts the point from its zoomed position to its original position.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <returns>The converted point with zoom removed.</returns>
		public Point2D ZoomedToOriginal(Point2D point)
		{
			if (NoZooming)
			{
				return point;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Point2D.Empty;
			}
			
			return new Point2D((IMeasurementUnit)ZoomedToOriginal(point.X), (IMeasurementUnit)ZoomedToOriginal(point.Y));
		}

		/// <summary>
		/// Converts the rectangle from its zoomed position to its original position.
		/// </summary>
		/// <param name="rect">The rectangle to convert.</param>
		/// <returns>The converted rectangle with zoom removed.</returns>
		public Rectangle2D ZoomedToOriginal(Rectangle2D rect)
		{
			if (NoZooming)
			{
				return rect;
			}
		
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Rectangle2D.Empty;
			}
			
			return new Rectangle2D(ZoomedToOriginal(rect.Location), ZoomedToOriginal(rect.Size));
		}

		/// <summary>
		/// Converts the size from its zoomed position to its original position.
		/// </summary>
		/// <param name="size">The size to convert.</param>
		/// <returns>The converted size with zoom removed.</returns>
		public Size2D ZoomedToOriginal(Size2D size)
		{
			if (NoZooming)
			{
				return size;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Size2D.Empty;
			}

			return new Size2D((IMeasurementUnit)ZoomedToOriginal(size.Width), (IMeasurementUnit)ZoomedToOriginal(size.Height));
		}

		/// <summary>
		/// Converts the unit from its zoomed size to its original size.
		/// </summary>
		/// <param name="unit">The unit to convert.</param>
		/// <returns>The converted unit with zoom removed.</returns>
		public IMeasurementUnit ZoomedToOriginal(IMeasurementUnit unit)
		{
			if (NoZooming)
			{
				return unit;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return MeasurementUnit.Empty;
			}

			// This is the inverse of the zoomed conversion, dividing by the percentage; at 150 a
			// length of 30 becomes 20. The zero check above keeps the divisor from being zero or
			// near zero.
			return unit.MultiplyValue(100 / zoomLevelValue);
		}

		/// <summary>
		/// Converts the unit from its zoomed size to its original size.
		/// </summary>
		/// <param name="unit">The unit to convert.</param>
		/// <returns>The converted unit with zoom removed.</returns>
		public MeasurementUnit ZoomedToOriginal(MeasurementUnit unit)
		{
			if (NoZooming)
			{
				return unit;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return MeasurementUnit.Empty;
			}
			
			// Same inverse factor as the interface overload; at 50 a length of 10 becomes 20.
			return unit * (100 / zoomLevelValue);
		}

		/// <summary>
		/// Converts the specified point from its zoomed position to its original
		/// position relative to the specified origin.
		/// </summary>
		/// <param name="point">The point to convert.</param>
		/// <param name="origin">The origin location.</param>
		/// <returns>The converted point with zoom removed.</returns>
		public Point2D ZoomedToOriginal(Point2D point, Point2D origin)
		{
			if (NoZooming)
			{
				return point;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Point2D.Empty;
			}
			
			// The inverse of the origin-relative conversion: at 200 with origin (10,10), the point
			// (20,30) maps back to (15,20).
			Size2D delta = new Size2D((IMeasurementUnit)(point.X - origin.X), (IMeasurementUnit)(point.Y - origin.Y));
			
			Point2D convertedPoint = origin;
			convertedPoint.Offset((Point2D)ZoomedToOriginal(delta));

			return convertedPoint;
		}

		/// <summary>
		/// Converts the specified rectangle from its zoomed position to its original
		/// position relative to the specified origin.
		/// </summary>
		/// <param name="rect">The rectangle to convert.</param>
		/// <param name="origin">The origin location.</param>
		/// <returns>The converted rectangle with zoom removed.</returns>
		public Rectangle2D ZoomedToOriginal(Rectangle2D rect, Point2D origin)
		{
			if (NoZooming)
			{
				return rect;
			}
			
			if (Math.Abs(this.Value) <= Epsilon)
			{
				return Rectangle2D.Empty;
			}
			
			return new Rectangle2D(ZoomedToOriginal(rect.Location, origin), ZoomedToOriginal(rect.Size));
		}

		/// <summary>
		/// Returns if the zoom level represents no zoom (or 100%).
		/// </summary>
		[Browsable(false)]
		public bool NoZooming
		{
			get
			{
				// A value within Epsilon of 100 counts as no zoom, so 100.00005 behaves exactly
				// like 100 and every conversion returns its input unchanged.
				return Math.Abs(this.Value - 100) <= Epsilon;
			}
		}

		/// <summary>
		/// Returns the predefined zoom value based on this ZoomLevel instance's percentage value.
		/// </summary>
		[Browsable(false)]
		public PredefinedZoomValue PredefinedZoomValue
		{
			get
			{
				return ZoomLevel.GetPredefinedZoomValue(this.zoomLevelValue);
			}
		}

		/// <summary>
		/// Returns the actual zoom value.
		/// </summary>
		[Browsable(false)]
		public double Value
		{
			get
			{
				return this.zoomLevelValue;
			}
		}

		/// <summary>
		/// Clones the instance of this object.
		/// </summary>
		/// <returns>The cloned copy of this object.</returns>
		public object Clone()
		{
			// A new instance is built from the value, so the clone is an independent object that
			// compares equal.
			return new ZoomLevel(this.Value);
		}

		/// <summary>
		/// Compares the value of this object with another object.
		/// </summary>
		/// <param name="obj">The object to compare with this ZoomLevel instances's value.</param>
		/// <returns>The comparison result type.</returns>
		public int CompareTo(object obj)
		{
			// Non-ZoomLevel arguments, null included, throw rather than sort, so mixed collections
			// cannot be sorted.
			if (!(obj is ZoomLevel))
			{
				throw new NotSupportedException("Comparing to specified object type is not supported");
			}
			
			// Values within Epsilon compare as equal, so this ordering is not transitive across
			// chains of close values. Equals and the operators inherit that tolerance.
			if (Math.Abs(zoomLevelValue - ((ZoomLevel)obj).zoomLevelValue) <= Epsilon)
			{
				return 0;
			}
			
			// Reached only when the difference exceeds Epsilon, so "<=" here acts as strict
			// less-than.
			if (zoomLevelValue <= ((ZoomLevel)obj).zoomLevelValue)
			{
				return -1;
			}
			
			return 1;
		}

		/// <summary>
		/// Compares the value of this object's instance with another object's instance.
		/// </summary>
		/// <param name="obj">The object to compare this instance with.</param>
		/// <returns>True if the objects are equal, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			return (obj is ZoomLevel && CompareTo(obj) == 0);
		} 

		/// <summary>
		/// Gets the object instance's hash code.
		/// </summary>
		/// <returns>The hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// The hash uses the exact double while Equals allows an Epsilon tolerance, so two
			// equal instances may hash differently; hashed lookups match only exact values.
			return this.zoomLevelValue.GetHashCode();
		}

		/// <summary>
		/// Gets the predefined zoom value based on the specified zoom value.
		/// </summary>
		/// <param name="zoomValue">The numeric zoom value.</param>
		/// <returns>The predefined zoom value.</returns>
		protected static PredefinedZoomValue GetPredefinedZoomValue(double zoomValue)
		{
			// Exact comparison, not Epsilon-based: 99.99999 gives Zoom_Custom even though
			// NoZooming treats it as 100.
			if (zoomValue == 10)
			{
				return PredefinedZoomValue.Zoom_10;
			}
			if (zoomValue == 25)
			{
				return PredefinedZoomValue.Zoom_25;
			}
			if (zoomValue == 50)
			{
				return PredefinedZoomValue.Zoom_50;
			}
			if (zoomValue == 75)
			{
				return PredefinedZoomValue.Zoom_75;
			}
			if (zoomValue == 100)
			{
				return PredefinedZoomValue.Zoom_100;
			}
			if (zoomValue == 150)
			{
				return PredefinedZoomValue.Zoom_150;
			}
			if (zoomValue == 200)
			{
				return PredefinedZoomValue.Zoom_200;
			}
			if (zoomValue == 300)
			{
				return PredefinedZoomValue.Zoom_300;
			}
			if (zoomValue == 400)
			{
				return PredefinedZoomValue.Zoom_400;
			}
			if (zoomValue == 600)
			{
				return PredefinedZoomValue.Zoom_600;
			}
			
			return PredefinedZoomValue.Zoom_Custom;
		}

		/// <summary>
		/// Gets the zoom value associated with the specified predefined enum.
		/// </summary>
		/// <param name="predefinedZoomValue">The predefined zoom value.</param>
		/// <returns>The numeric zoom value associated with the specified predefined option</returns>
		public static double GetZoomValue(PredefinedZoomValue predefinedZoomValue)
		{
			switch (predefinedZoomValue)
			{
				case PredefinedZoomValue.Zoom_Custom:
					// Zoom_Custom has no fixed percentage; 0 is returned so the enum always maps
					// to a number. The predefined constructor rejects it before reaching here.
					return 0;
				case PredefinedZoomValue.Zoom_10:
					return 10;
				case PredefinedZoomValue.Zoom_25:
					return 25;
				case PredefinedZoomValue.Zoom_50:
					return 50;
				case PredefinedZoomValue.Zoom_75:
					return 75;
				case PredefinedZoomValue.Zoom_100:
					return 100;
				case PredefinedZoomValue.Zoom_150:
					return 150;
				case PredefinedZoomValue.Zoom_200:
					return 200;
				case PredefinedZoomValue.Zoom_300:
					return 300;
				case PredefinedZoomValue.Zoom_400:
					return 400;
				case PredefinedZoomValue.Zoom_600:
					return 600;
			}
			// Reached only for enum values not listed above, such as an integer cast to the enum.
			throw new NotSupportedException(string.Format("Support for the specified PredefinedZoomValue.{0} is not implemented", predefinedZoomValue.ToString()));
		}

		#endregion Methods
	}
}
