using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Represents a 2D size.
	/// </summary>
	[TypeConverter(typeof(Size2DConverter))]
	public struct Size2D
	{
		/// <summary>
		/// Represents an empty Size2D.
		/// </summary>
		public static readonly Size2D Empty = new Size2D (MeasurementUnit.Empty, MeasurementUnit.Empty);

		/// <summary>
		/// The width component of the size.
		/// </summary>
		private MeasurementUnit width;

		/// <summary>
		/// The height component of the size.
		/// </summary>
		private MeasurementUnit height;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="width">The width; must not be null.</param>
		/// <param name="height">The height; must not be null.</param>
		public Size2D(IMeasurementUnit width, IMeasurementUnit height)
		{
			// Both components are checked before either is built, so a null never leaves a
			// half-initialised size behind.
			if (width == null)
				throw new ArgumentNullException ("width");

			if (height == null)
				throw new ArgumentNullException ("height");

			// Width and height are rebuilt from Value and UnitType, so the struct keeps its own
			// MeasurementUnit and not the caller's IMeasurementUnit instance.
			this.width = new MeasurementUnit(width.Value, width.UnitType);
			this.height = new MeasurementUnit(height.Value, height.UnitType);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="unitType">The unit type of the width and height.</param>
		public Size2D(double width, double height, MeasurementUnitType unitType)
		{
			this.width = new MeasurementUnit(width, unitType);
			this.height = new MeasurementUnit(height, unitType);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="size">The size.</param>
		/// <param name="unitType">The unit type of the width and height.</param>
		public Size2D(SizeF size, MeasurementUnitType unitType)
		{
			this.width = new MeasurementUnit(size.Width, unitType);
			this.height = new MeasurementUnit(size.Height, unitType);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="size">The size.</param>
		/// <param name="dpiX">The horizontal resolution in dots per inch.</param>
		/// <param name="dpiY">The vertical resolution in dots per inch.</param>
		/// <param name="unitType">The unit type of the width and height.</param>
		public Size2D(SizeF size, float dpiX, float dpiY, MeasurementUnitType unitType)
		{
			// The size is in pixels, so each axis is converted with its own resolution; dpiX and
			// dpiY can differ on printers.
			this.width = UnitPixel.FromPixel (size.Width, dpiX, unitType);
			this.height = UnitPixel.FromPixel (size.Height, dpiY, unitType);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="size">The size.</param>
		/// <param name="graphics">The drawing surface.</param>
		/// <param name="unitType">The unit type of the width and height.</param>
		public Size2D(SizeF size, System.Drawing.Graphics graphics, MeasurementUnitType unitType)
		{
			if (graphics == null)
				throw new ArgumentNullException ("graphics");

			// In pixel page units the Graphics DPI is what turns pixels into a physical length;
			// any other page unit already has a physical scale and goes through the graphics-unit
			// conversion.
			if (graphics.PageUnit == GraphicsUnit.Pixel)
			{
				this.width = UnitPixel.FromPixel (size.Width, graphics.DpiX, unitType);
				this.height = UnitPixel.FromPixel (size.Height, graphics.DpiY, unitType);
			}
			else
			{
				this.width = new MeasurementUnit (MeasurementUnit.ConvertFromGraphicsUnitValue (size.Width, graphics, unitType), unitType);
				this.height = new MeasurementUnit(MeasurementUnit.ConvertFromGraphicsUnitValue (size.Height, graphics, unitType), unitType);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="point">The source point.</param>
		public Size2D(Point2D point)
		{
			width = point.X; // Structural copy.
			height = point.Y;
		}

		/// <summary>
		/// Indicates if size is empty.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get { return this.width.IsEmpty && this.height.IsEmpty; }
		}

		/// <summary>
		/// The width component of the size.
		/// </summary>
		[Description ("Width component of the size")]
		public MeasurementUnit Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		/// <summary>
		/// The height component of the size.
		/// </summary>
		[Description ("Height component of the size")]
		public MeasurementUnit Height
		{
			get { return this.height; }
			set { this.height = value; }
		}

		/// <summary>
		/// Converts the size to SizeF.
		/// </summary>
		/// <param name="unitType">The unit type to which to convert.</param>
		/// <returns>The SizeF equivalent of the size.</returns>
		public SizeF ToSizeF(MeasurementUnitType unitType)
		{
			// Both components are converted to the same target unit, so a size with mixed units
			// still comes out as one consistent SizeF.
			return new SizeF ((float) MeasurementUnit.ConvertValue (this.width, unitType), (float) MeasurementUnit.ConvertValue (this.height, unitType));
		}

		/// <summary>
		/// Converts the size to SizeF using the specified horizontal and vertical resolutions.
		/// </summary>
		/// <param name="dpiX">The horizontal resolution in dots per inch to use.</param>
		/// <param name="dpiY">The vertical resolution in dots per inch to use.</param>
		/// <returns>The SizeF equivalent of the size.</returns>
		public SizeF ToSizeF (float dpiX, float dpiY)
		{
			UnitPixel x = UnitPixel.ToPixel (this.width, dpiX);
			UnitPixel y = UnitPixel.ToPixel (this.height, dpiY);
			return new SizeF ((float) x.Value, (float) y.Value);
		}

		/// <summary>
		/// Converts the size to SizeF using the horizontal and vertical resolutions of the specified graphics context.
		/// </summary>
		/// <param name="graphics">The drawing surface.</param>
		/// <returns>The SizeF equivalent of the size.</returns>
		public SizeF ToSizeF (Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException ("graphics");

			// This must agree with the Graphics constructor, so a size converted to SizeF and back
			// keeps its value for the same surface.
			if (graphics.PageUnit == GraphicsUnit.Pixel)
				return ToSizeF (graphics.DpiX, graphics.DpiY);

			return new SizeF ((float) MeasurementUnit.ConvertToGraphicsUnitValue (this.width, graphics), (float) MeasurementUnit.ConvertToGraphicsUnitValue (this.height, graphics));
		}

		/// <summary>
		/// Gets the unit type of the size.
		/// </summary>
		public MeasurementUnitType GetUnitType ()
		{
			bool mixed;
			return GetUnitType (out mixed);
		}

		/// <summary>
		/// Gets the unit type of the size.
		/// </summary>
		/// <param name="mixed">True if the unit types of the width and height are different.</param>
		/// <returns>The unit type of the size.</returns>
		public MeasurementUnitType GetUnitType (out bool mixed)
		{
			// Millimeter is only an initial value; the branch below always replaces it, and when
			// both parts are empty the height's unit type is returned.
			MeasurementUnitType unitType = MeasurementUnitType.Millimeter;

			if (!this.width.IsEmpty)
				unitType = this.width.UnitType;
			else
				unitType = this.height.UnitType;

			// Empty components are left out of the comparison, so an empty width next to a height
			// in inches is not reported as mixed.
			if ((!this.width.IsEmpty && (unitType != this.width.UnitType)) || (!this.height.IsEmpty && (unitType != this.height.UnitType)))
			{
				mixed = true;
				return unitType;
			}
			else
			{
				mixed = false;
				return unitType;
			}
		}

		/// <summary>
		/// Sets the unit type of the size.
		/// </summary>
		/// <param name="unitType">The unit type to which to set the size.</param>
		public void SetUnitType (MeasurementUnitType unitType)
		{
			// Only a component whose unit differs is rebuilt, so a component already in the target
			// unit keeps its stored value exactly, with no round-trip conversion.
			if (this.width.UnitType != unitType)
				this.width = new MeasurementUnit (MeasurementUnit.ConvertValue (this.width, unitType), unitType);

			if (this.height.UnitType != unitType)
				this.height = new MeasurementUnit (MeasurementUnit.ConvertValue (this.height, unitType), unitType);
		}

		/// <summary>
		/// Parses the given string value to get the corresponding size.
		/// </summary>
		/// <remarks>
		/// The given string must be of the form {width,height} where width and height are floating point
		/// values, each optionally followed by one of the following unit suffixes: in, cm, mm, pc, pt, px.
		/// If a unit suffix is not present on the width or height then default is it but it is better to 
		/// use an overloaded version to explicitly specify the default unit type.
		/// For example "{30.5in,4in}". If the value is incorrectly formatted or does not correspond to
		/// a valid size, then an exception will be thrown.
		/// </remarks>
		/// <param name="valueToParse">The string value to parse.</param>
		/// <returns>The size.</returns>
		public static Size2D Parse (string valueToParse)
		{
			// Parsing and formatting both go through the registered Size2DConverter, so Parse and
			// ToString read and write the same text form.
			return (Size2D) TypeDescriptor.GetConverter (typeof (Size2D)).ConvertFromString (valueToParse);
		}

		/// <summary>
		/// Parses the given string value to get the corresponding size.
		/// </summary>
		/// <remarks>
		/// The given string must be of the form {width,height} where width and height are floating point
		/// values, each optionally followed by one of the following unit suffixes: in, cm, mm, pc, pt, px.
		/// For example "{30.5in,4in}". If the value is incorrectly formatted or does not correspond to
		/// a valid size, then an exception will be thrown.
		/// </remarks>
		/// <param name="valueToParse">The string value to parse.</param>
		/// <param name="defaultUnitType">The default unit type.</param>
		/// <returns>The size.</returns>
		public static Size2D Parse (string valueToParse, MeasurementUnitType defaultUnitType)
		{
			// DefaultUnitType is set on a converter of this call's own, so it does not stay set for
			// later calls.
			TypeConverter converter = new Size2DConverter ();
			if (converter is Size2DConverter)
				((Size2DConverter) converter).DefaultUnitType = defaultUnitType;

			return (Size2D) converter.ConvertFromString (valueToParse);
		}

		/// <summary>
		/// Parses the given string value to get the corresponding size using the specified culture info.
		/// </summary>
		/// <remarks>
		/// The given string must be of the form {width,height} where width and height are floating point
		/// values, each optionally followed by one of the following unit suffixes: in, cm, mm, pc, pt, px.
		/// If a unit suffix is not present on the width or height then default is it but it is better to 
		/// use an overloaded version to explicitly specify the default unit type.
		/// For example "{30.5in,4in}". If the value is incorrectly formatted or does not correspond to
		/// a valid size, then an exception will be thrown.
		/// </remarks>
		/// <param name="valueToParse">The string value to parse.</param>
		/// <param name="culture">The CultureInfo requested; null means invariant culture.</param>
		/// <returns>The size.</returns>
		public static Size2D Parse (string valueToParse, CultureInfo culture)
		{
			return (Size2D) TypeDescriptor.GetConverter (typeof (Size2D)).ConvertFromString (null, culture, valueToParse);
		}

		/// <summary>
		/// Parses the given string value to get the corresponding size using the specified culture info.
		/// </summary>
		/// <remarks>
		/// The given string must be of the form {width,height} where width and height are floating point
		/// values, each optionally followed by one of the following unit suffixes: in, cm, mm, pc, pt, px.
		/// For example "{30.5in,4in}". If the value is incorrectly formatted or does not correspond to
		/// a valid size, then an exception will be thrown.
		/// </remarks>
		/// <param name="valueToParse">The string value to parse.</param>
		/// <param name="defaultUnitType">The default unit type.</param>
		/// <param name="culture">The CultureInfo requested; null means invariant culture.</param>
		/// <returns>The size.</returns>
		public static Size2D Parse (string valueToParse, MeasurementUnitType defaultUnitType, CultureInfo culture)
		{
			TypeConverter converter = new Size2DConverter ();
			if (converter is Size2DConverter)
				((Size2DConverter) converter).DefaultUnitType = defaultUnitType;

			return (Size2D) converter.ConvertFromString (null, culture, valueToParse);
		}

		/// <summary>
		/// Indicates if the given object has same value as this object.
		/// </summary>
		public override bool Equals(object obj)
		{
			// The is-test comes before the casts, so a boxed value of another type returns false
			// and never throws.
			return (
				(obj != null) && 
				(obj is Size2D) &&
				(this.width.Equals (((Size2D) obj).width)) &&
				(this.height.Equals (((Size2D) obj).height)));
		}

		/// <summary>
		///Returns the hash code value for this Size2D.
		/// </summary>
		public override int GetHashCode()
		{
			// XOR of the component hashes keeps equal sizes hashing equally, as Equals requires; a
			// size and its transpose share a hash.
			return this.width.GetHashCode () ^ this.height.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the current Size2D.
		/// </summary>
		public override string ToString()
		{
			return TypeDescriptor.GetConverter (typeof (Size2D)).ConvertToString (this);
		}

		/// <summary>
		/// Returns a culture dependent string that represents the current Size2D.
		/// </summary>
		/// <param name="culture">The CultureInfo requested.</param>
		public string ToString (CultureInfo culture)
		{
			return TypeDescriptor.GetConverter (typeof (Size2D)).ConvertToString (null, culture, this);
		}

		/// <summary>
		/// Converts a Point2D to a Size2D.
		/// </summary>
		/// <param name="point">The Point2D to be converted.</param>
		/// <returns>The Size2D equivalent of the Point2D.</returns>
		public static explicit operator Size2D (Point2D point)
		{
			return new Size2D (point.X, point.Y);
		}

		/// <summary>
		/// Converts a Size2D to a Point2D.
		/// </summary>
		/// <param name="size">The Size2D to be converted.</param>
		/// <returns>The Point2D equivalent of the Size2D.</returns>
		public static explicit operator Point2D (Size2D size)
		{
			return new Point2D (size.width, size.height);
		}
		
		/// <summary>
		/// Indicates if the given sizes have same value.
		/// </summary>
		public static bool operator == (Size2D size1, Size2D size2)
		{
			// A boxed struct is never null, so in practice this reduces to Equals on the two
			// values.
			return (
				((object) size1 == null && (object) size2 == null) // Comparing objects not structs (obviously).
				||
				((object) size1 != null && (object) size2 != null && size1.Equals (size2)) // Comparing objects not structs (obviously).
				); 
		}
		
		/// <summary>
		/// Indicates if the given sizes do not have same value.
		/// </summary>
		public static bool operator != (Size2D size1, Size2D size2)
		{
			return (
				!((object) size1 == null && (object) size2 == null) // Comparing objects not structs (obviously).
				&&
				((object) size1 == null || (object) size2 == null || !size1.Equals (size2)) // Comparing objects not structs (obviously).
				);
		}
		
		/// <summary>
		/// Negates the given size.
		/// </summary>
		/// <param name="size">The size to be negated.</param>
		/// <returns>The negated size. 
		/// Normal arithmetic rules apply when negating the individual coordinates.</returns>
		public static Size2D operator - (Size2D size)
		{
			// Arithmetic is done on the MeasurementUnit components, so any handling of different
			// unit types comes from MeasurementUnit's operators.
			return new Size2D (-size.width, -size.height);
		}
		
		/// <summary>
		/// Subtracts the given sizes.
		/// </summary>
		/// <param name="size1">The minuend.</param>
		/// <param name="size2">The subtrahend.</param>
		/// <returns>The difference 1 - 2. 
		/// Normal arithmetic rules aplpy when subtracting individual coordinates.</returns>
		public static Size2D operator - (Size2D size1, Size2D size2)
		{
			return new Size2D (size1.width - size2.width, size1.height - size2.height);
		}
		
		/// <summary>
		/// Adds the given sizes.
		/// </summary>
		/// <param name="size1">The addend 1.</param>
		/// <param name="size2">The addend 2.</param>
		/// <returns>The Sum 1 + 2. 
		/// Normal arithmetic rules aplpy when adding individual coordinates.</returns>
		public static Size2D operator + (Size2D size1, Size2D size2)
		{
			return new Size2D (size1.width + size2.width, size1.height + size2.height);
		}
	}
}
