using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace IxdaLio.DrariRix.Measurement
{
	/// <summary>
	/// Represents a pixel measurement unit type.
	/// </summary>
	[TypeConverter(typeof(IxdaLio.DrariRix.Design.UnitPixelConverter))]
	public struct UnitPixel : System.IComparable
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UnitPixel"/> class with a specific value.
		/// </summary>
		/// <param name="unitValue">
		/// The value to initialize unit with.
		/// </param>
		public UnitPixel(double unitValue)
		{
			this.unitValue = unitValue;
		}

		#endregion

		#region Private Member Variables

		/// <summary>
		/// Maintains the empty instance.
		/// </summary>
		public static readonly UnitPixel Empty = new UnitPixel(0);

		/// <summary>
		/// Maintains the current unit value.
		/// </summary>
		private double unitValue;

		/// <summary>
		/// Maintains the pixel density in the x-direction for the primary output device.
		/// </summary>
		private static float primaryOutputDeviceDpiX = -1;

		/// <summary>
		/// Maintains the pixel density in the y-direction for the primary output device.
		/// </summary>
		private static float primaryOutputDeviceDpiY = -1;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the number of pixels per inch (DPI) for primary output device. 
		/// Returns a particular instance if display is used as output device.
		/// </summary>
		public static float PrimaryOutputDeviceDpiX
		{
			get
			{
				// -1 marks "not yet measured". The DPI is measured lazily on first access and then
				// cached for the process.
				if (primaryOutputDeviceDpiX == -1)
				{
					DeterminePrimaryOutputDeviceDpi();
				}

				return primaryOutputDeviceDpiX;
			}
		}

		/// <summary>
		/// Gets the number of pixels per inch (DPI) for primary output device. 
		/// Returns a particular instance if display is used as output device.
		/// </summary>
		public static float PrimaryOutputDeviceDpiY
		{
			get
			{
				if (primaryOutputDeviceDpiY == -1)
				{
					DeterminePrimaryOutputDeviceDpi();
				}

				return primaryOutputDeviceDpiY;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Determines the pixel density, in dots per inch (dpi), of the primary output device.
		/// </summary>		
		private static void DeterminePrimaryOutputDeviceDpi()
		{
			// The resolution is read from a Graphics created over a 5×5 bitmap, so no window or
			// device context is needed. A single call fills both axes.
			using (Bitmap image = new Bitmap(5, 5))
			{
				using (Graphics graphics = Graphics.FromImage(image))
				{
					primaryOutputDeviceDpiX = graphics.DpiX;
					primaryOutputDeviceDpiY = graphics.DpiY;
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Converts specified <see cref="IMeasurementUnit"/> type to the <see cref="UnitPixel"/> type. 
		/// This is preferable way for conversion than just casting.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="IMeasurementUnit"/> type to convert.
		/// </param>
		/// <param name="dpi">
		/// The number of pixels per inch.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="UnitPixel"/> instance containing the specified
		/// unit value converted to pixel.
		/// </returns>
		public static UnitPixel ToPixel(IMeasurementUnit unit, float dpi)
		{
			// The source unit does the conversion itself. For example, 1 inch at 96 dpi gives 96
			// pixels.
			return new UnitPixel(unit.GetPixel(dpi));
		}

		/// <summary>
		/// Converts specified <see cref="IMeasurementUnit"/> type to the Pixel type. Uses
		/// <see cref="PrimaryOutputDeviceDpiX"/> value as DPI. This is preferable way for 
		/// conversion than just casting.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="IMeasurementUnit"/> type to convert.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="UnitPixel"/> instance containing the specified
		/// unit value converted to pixel.
		/// </returns>
		public static UnitPixel ToPixel(IMeasurementUnit unit)
		{
			// This overload uses the X-axis DPI for conversions in both directions.
			return ToPixel(unit, PrimaryOutputDeviceDpiX);
		}

		/// <summary>
		/// Converts specified pixel unit value to the specified <see cref="MeasurementUnitType"/>. 
		/// This is preferable way for conversion than just casting.
		/// </summary>
		/// <param name="unitValue">
		/// The <see cref="IMeasurementUnit"/> type to convert.
		/// </param>
		/// <param name="dpi">
		/// The number of pixels per inch.
		/// </param>
		/// <param name="unitTypeConvertTo">
		/// The type to convert to.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="MeasurementUnit"/> instance containing the specified
		/// unit value converted to the specified type.
		/// </returns>
		public static MeasurementUnit FromPixel(double unitValue,
			float dpi, MeasurementUnitType unitTypeConvertTo)
		{
			// The result starts at 0 in the target unit type, and SetPixel then overwrites the
			// value from pixels. For example, 96 pixels at 96 dpi in inches gives 1.
			MeasurementUnit result = new MeasurementUnit(0, unitTypeConvertTo);
			result.SetPixel(unitValue, dpi);
			return result;
		}

		/// <summary>
		/// Converts specified pixel unit value to the specified <see cref="MeasurementUnitType"/>. 
		/// Uses current PrimaryOutputDeviceDpiX value as DPI. This is preferable way 
		/// for conversion than just casting.
		/// </summary>
		/// <param name="unitValue">
		/// The <see cref="IMeasurementUnit"/> type to convert.
		/// </param>
		/// <param name="unitTypeConvertTo">
		/// The type to convert to.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="MeasurementUnit"/> instance containing the specified
		/// unit value converted to the specified type.
		/// </returns>
		public static MeasurementUnit FromPixel(double unitValue,
			MeasurementUnitType unitTypeConvertTo)
		{
			return FromPixel(unitValue, PrimaryOutputDeviceDpiX, unitTypeConvertTo);
		}

		/// <summary>
		/// Returns a new pixel value that is the addition of specified value and 
		/// the current pixel value.
		/// </summary>
		/// <param name="unitValue">
		/// The value to add to the current unit.
		/// </param>
		/// <returns>
		/// Returns a new pixel value that is the addition of specified value and 
		/// the current pixel value.
		/// </returns>
		public UnitPixel AddValue(double unitValue)
		{
			// The arithmetic goes through decimal to avoid binary rounding. For example, 0.1 + 0.2
			// gives exactly 0.3. Doubles outside decimal's range, or NaN, throw OverflowException
			// on this conversion.
			decimal val1 = (decimal)this.unitValue;
			decimal val2 = (decimal)unitValue;
			// This assigns to the parameter, not the field, so this instance is left unchanged.
			unitValue = (double)(val1 + val2);

			return new UnitPixel(unitValue);
		}

		/// <summary>
		/// Returns a new pixel value that is the subtraction of specified value and 
		/// the current pixel value.
		/// </summary>
		/// <param name="unitValue">
		/// The value to subtract from the current unit.
		/// </param>
		/// <returns>
		/// Returns a new pixel value that is the subtraction of specified value 
		/// and the current pixel value.
		/// </returns>
		public UnitPixel SubtractValue(double unitValue)
		{
			return AddValue(-unitValue);
		}

		/// <summary>
		/// Returns a new pixel value that is the division of current pixel value
		/// by specified denominator.
		/// </summary>
		/// <param name="denominator">
		/// The denominator value to divide the current pixel value by.
		/// </param>
		/// <returns>
		/// Returns a new pixel value that is the division of current pixel value
		/// and specified denominator value.
		/// </returns>
		public UnitPixel DivideValue(double denominator)
		{
			// Zero is rejected up front with ArgumentException rather than letting decimal
			// division throw DivideByZeroException.
			if (denominator == 0)
			{
				throw new ArgumentException("Denominator must not be zero!", "denominator");
			}
			decimal nominator = (decimal)unitValue;
			decimal denom = (decimal)denominator;
			double nomDenom = (double)(nominator / denom);

			return new UnitPixel(nomDenom);
		}

		/// <summary>
		/// Returns a new pixel value that is the multiplication of current pixel value
		/// by specified multiplexor.
		/// </summary>
		/// <param name="multiplexor">
		/// The multiplexor value to multiple the current pixel value by.
		/// </param>
		/// <returns>
		/// Returns a new pixel value that is the multiplication of current pixel value
		/// and specified multiplexor value.
		/// </returns>
		public UnitPixel MultiplyValue(double multiplexor)
		{
			decimal val1 = (decimal)unitValue;
			decimal val2 = (decimal)multiplexor;
			// Decimal multiplication keeps exact results for decimal inputs. For example, 1.1 × 3
			// gives 3.3.
			double val3 = (double)(val1 * val2);
			return new UnitPixel(val3);
		}

		/// <summary>
		/// Parses a pixel value from a string. The formats supported are examples are
		/// 35.0px, 
		/// </summary>
		/// <param name="valueToParse">
		/// The string to parse
		/// </param>		
		/// <returns>
		/// Returns a <see cref="UnitPixel"/> that has the specified value for all measurement types.
		/// </returns>
		public static UnitPixel Parse(string valueToParse)
		{
			// Parsing goes through the registered UnitPixelConverter, so the accepted text format
			// is defined there.
			return (UnitPixel)System.ComponentModel.TypeDescriptor.GetConverter(
				typeof(UnitPixel)).ConvertFromString(valueToParse);
		}		

		/// <summary>
		/// Parses a pixel value from a string. The formats supported are examples are
		///		35.0px, 
		/// </summary>
		/// <param name="valueToParse">
		/// The string to parse
		/// </param>
		/// <param name="culture">
		/// The culture to use for the parsing.
		/// </param>
		/// <returns>
		/// Returns a <see cref="UnitPixel"/> that has the specified value for all measurement types.
		/// </returns>
		public static UnitPixel Parse(string valueToParse, CultureInfo culture)
		{
			return (UnitPixel)System.ComponentModel.TypeDescriptor.GetConverter(
				typeof(UnitPixel)).ConvertFromString(null, culture, valueToParse);
		}		

		#endregion

		#region IComparable Implementation

		/// <summary>
		/// Compares current instance of type <see cref="UnitPixel"/> 
		/// with the specified <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="obj">The type to compare against.</param>
		/// <returns>0 if two instances are equal, -1 if current instance is less than 
		/// specified instance , 1 otherwise.</returns>
		public int CompareTo(object obj)
		{
			if (!(obj is UnitPixel))
			{
				throw new NotSupportedException("Comparing to specified object type is not supported");
			}
			UnitPixel otherUnit = (UnitPixel)obj;
			// Values within Epsilon of each other compare as equal. For example, 10.0 and 10.0009
			// give 0. This tolerance applies only to CompareTo and the ordering operators.
			if (Math.Abs(this.Value - otherUnit.Value) <= UnitPixel.Epsilon)
			{
				return 0;
			}
			else
			{
				UnitPixel other = (UnitPixel)obj;
				// At this point the values differ by more than Epsilon, so the "<=" effectively
				// behaves as "<".
				if (this.Value <= other.Value)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}		
		#endregion

		#region Public Constants
		
		/// <summary>
		/// Represents the allowed precision when comparing equality of double values.
		/// </summary>
		public const double Epsilon = 0.0009999;
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the unit value for this pixel type.
		/// </summary>
		[Browsable(false)]
		public double Value
		{
			get { return this.unitValue; }
			set { this.unitValue = value; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Determines whether two instances of <see cref="UnitPixel"/> type are equal.
		/// </summary>
		/// <param name="obj">
		/// UnitPixel that is compared around current instance. 
		/// </param>
		/// <returns>
		/// Returns true if two specified instance of pixel type are equal, false otherwise.
		/// </returns>
		public override bool Equals(object obj)
		{
			if (obj != null)
			{
				if (obj is UnitPixel)
				{
					UnitPixel other = (UnitPixel)obj;
					// Equals compares exactly, with no Epsilon. So == and CompareTo can disagree:
					// 10.0 and 10.0005 are not ==, yet <= and >= both return true.
					return this.Value == other.Value;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a hash code for the current <see cref="UnitPixel"/>.
		/// </summary>
		/// <returns>
		/// Returns a hash code for the current <see cref="UnitPixel"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from the exact value, which stays consistent with Equals but not with
			// the Epsilon comparison.
			return this.Value.GetHashCode();
		}

		/// <summary>
		/// Creates a string representation for the current <see cref="UnitPixel"/> instance.
		/// </summary>
		/// <returns>
		/// Returns a string representation for the current <see cref="UnitPixel"/> instance.
		/// </returns>
		public override string ToString()
		{
			// The text form comes from the same converter that Parse uses, so the two round-trip
			// only as far as that converter allows.
			return System.ComponentModel.TypeDescriptor.GetConverter(
				typeof(UnitPixel)).ConvertToString(this);
		}

		/// <summary>
		/// Creates a string representation for the current <see cref="UnitPixel"/> instance.
		/// </summary>
		/// <returns>
		/// Returns a string representation for the current <see cref="UnitPixel"/> instance.
		/// </returns>
		public string ToString(CultureInfo culture)
		{
			return System.ComponentModel.TypeDescriptor.GetConverter(
				typeof(UnitPixel)).ConvertToString(null, culture, this);
		}

		#endregion

		#region Implicit and explicit casting operators

		/// <summary>
		/// Casts double to <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unitValue">
		/// The value to assign to <see cref="UnitPixel"/> type conversion.
		/// </param>
		/// <returns>
		/// Returns new <see cref="UnitPixel"/> value with the specified <see cref="unitValue"/> value.
		/// </returns>
		public static explicit operator UnitPixel(double unitValue)
		{
			return new UnitPixel(unitValue);
		}

		/// <summary>
		///  Casts float to <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unitValue">
		/// The integer to assign to <see cref="UnitPixel"/> type conversion.
		/// </param>
		/// <returns>
		/// Returns new <see cref="UnitPixel"/> type with specified <see cref="unitValue"/> as
		/// the value.
		/// </returns>
		public static explicit operator UnitPixel(float unitValue)
		{			
			return new UnitPixel(unitValue);
		}

		/// <summary>
		///  Casts int to <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unitValue">
		/// The integer to assign to <see cref="UnitPixel"/> type conversion.
		/// </param>
		/// <returns>
		/// Returns new <see cref="UnitPixel"/> type with specified <see cref="unitValue"/> as
		/// the value.
		/// </returns>
		public static explicit operator UnitPixel(int unitValue)
		{
			return new UnitPixel(unitValue);
		}

		/// <summary>
		/// Casts <see cref="UnitPixel"/> to integer type.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="UnitPixel"/> type to convert to integer type.
		/// </param>
		/// <returns>
		/// Returns integer equal to <see cref="UnitPixel"/> value of the 
		/// specified <see cref="UnitPixel"/> type.
		/// </returns>
		public static explicit operator int(UnitPixel unit)
		{
			// The cast to int truncates toward zero. For example, 2.9 becomes 2 and -2.9 becomes
			// -2.
			return (int)unit.Value;
		}

		/// <summary>
		/// Casts <see cref="UnitPixel"/> to float type.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="UnitPixel"/> type to convert to float type.
		/// </param>
		/// <returns>
		/// Returns float equal to <see cref="UnitPixel"/> value of the 
		/// specified <see cref="UnitPixel"/> type.
		/// </returns>
		public static explicit operator float(UnitPixel unit)
		{
			return (float)unit.Value;
		}

		/// <summary>
		/// Casts <see cref="UnitPixel"/> to Double type.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="UnitPixel"/> type to convert to Double type.
		/// </param>
		/// <returns>
		/// Returns Double equal to <see cref="UnitPixel"/> value of the 
		/// specified <see cref="UnitPixel"/> type.
		/// </returns>
		public static explicit operator double(UnitPixel unit)
		{
			return unit.Value;
		}

		#endregion

		#region Unit comparison/arithmetic operators

		/// <summary>
		/// Defines the equality operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> to compare.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> to compare.	
		/// </param>
		/// <returns>
		/// Returns true if two instances of type <see cref="UnitPixel"/> are equal, false otherwise.
		/// </returns>
		public static bool operator ==(UnitPixel unit1, UnitPixel unit2)
		{
			// A boxed struct is never null, so these branches never fire and the result is always
			// Equals.
			if ((object)unit1 == null && (object)unit2 == null)
			{
				return true;
			}
			if ((object)unit1 == null || (object)unit2 == null)
			{
				return false;
			}
			return unit1.Equals(unit2);
		}

		/// <summary>
		/// Defines the in-equality operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> to compare.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> to compare.	
		/// </param>
		/// <returns>
		/// Returns true if two instances of type <see cref="UnitPixel"/> are not equal, false otherwise.
		/// </returns>
		public static bool operator !=(UnitPixel unit1, UnitPixel unit2)
		{
			if ((object)unit1 == null && (object)unit2 == null)
			{
				return false;
			}
			if ((object)unit1 == null || (object)unit2 == null)
			{
				return true;
			}
			return !unit1.Equals(unit2);
		}

		/// <summary>
		/// Defines the less than operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> to compare.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> to compare.	
		/// </param>
		/// <returns>
		/// Returns true if the first <see cref="UnitPixel"/> instance is 
		/// less than the second <see cref="UnitPixel"/> instance, false otherwise.
		/// </returns>
		public static bool operator <(UnitPixel unit1, UnitPixel unit2)
		{
			return unit1.CompareTo(unit2) == -1;
		}

		/// <summary>
		/// Defines the greater than operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> to compare.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> to compare.	
		/// </param>
		/// <returns>
		/// Returns true if the first <see cref="UnitPixel"/> instance is 
		/// greater than the second <see cref="UnitPixel"/> instance, false otherwise.
		/// </returns>
		public static bool operator >(UnitPixel unit1, UnitPixel unit2)
		{
			return unit1.CompareTo(unit2) == 1;
		}

		/// <summary>
		/// Defines the less than or equal operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> to compare.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> to compare.	
		/// </param>
		/// <returns>
		/// Returns true if the first <see cref="UnitPixel"/> instance is 
		/// less than or equal to the second <see cref="UnitPixel"/> instance, 
		/// false otherwise.
		/// </returns>
		public static bool operator <=(UnitPixel unit1, UnitPixel unit2)
		{
			return unit1.CompareTo(unit2) <= 0;
		}


		/// <summary>
		/// Defines the greater than or equal operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> to compare.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> to compare.	
		/// </param>
		/// <returns>
		/// Returns true if the first <see cref="UnitPixel"/> instance is 
		/// greater than or equal to the second <see cref="UnitPixel"/> instance, 
		/// false otherwise.
		/// </returns>
		public static bool operator >=(UnitPixel unit1, UnitPixel unit2)
		{
			return unit1.CompareTo(unit2) >= 0;
		}

		/// <summary>
		/// Defines the addition operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> instance to add.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> instance to add.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="UnitPixel"/> instance that is the
		/// sum of the two <see cref="UnitPixel"/> instances.
		/// </returns>
		public static UnitPixel operator +(UnitPixel unit1, UnitPixel unit2)
		{
			// Unlike AddValue, the operators use plain double arithmetic with no decimal step. For
			// example, 0.1 + 0.2 may not equal 0.3 exactly.
			return new UnitPixel(unit1.Value + unit2.Value);
		}

		/// <summary>
		/// Defines the subtraction operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit1">
		/// The first <see cref="UnitPixel"/> instance to subtract.
		/// </param>
		/// <param name="unit2">
		/// The second <see cref="UnitPixel"/> instance to subtract.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="UnitPixel"/> instance that is the
		/// difference of the two <see cref="UnitPixel"/> instances.
		/// </returns>
		public static UnitPixel operator -(UnitPixel unit1, UnitPixel unit2)
		{
			return new UnitPixel(unit1.Value - unit2.Value);
		}

		/// <summary>
		/// Defines the division operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="UnitPixel"/> instance to divide.
		/// </param>
		/// <param name="denominator">
		/// The denominator value to divide the <see cref="UnitPixel"/> instance with.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="UnitPixel"/> instance that is the
		/// the result of dividing the <see cref="UnitPixel"/> instance.
		/// The division may result in a division by zero exception.
		/// </returns>
		/// <exception cref="System.ArgumentException">
		/// Thrown when the specified denominator value is 
		/// zero. A denominator value should never be zero otherwise an
		/// exception will be thrown.
		/// </exception>
		public static UnitPixel operator /(UnitPixel unit, double denominator)
		{
			return unit.DivideValue(denominator);
		}

		/// <summary>
		/// Defines the multiplication operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="UnitPixel"/> instance to multiply.
		/// </param>
		/// <param name="multiplexor">
		/// The multiplexor value to multiply the <see cref="UnitPixel"/> instance with.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="UnitPixel"/> instance that is the
		/// the result of multiplying the <see cref="UnitPixel"/> instance.		
		/// </returns>
		public static UnitPixel operator *(UnitPixel unit, double multiplexor)
		{
			return unit.MultiplyValue(multiplexor);
		}

		/// <summary>
		/// Defines the unary minus operator for <see cref="UnitPixel"/> type.
		/// </summary>
		/// <param name="unit">
		/// The <see cref="UnitPixel"/> instance to apply the unary minus on.
		/// </param>
		/// <returns>
		/// Returns a new <see cref="UnitPixel"/> instance that is the
		/// the result of applying the unary minus operator on the <see cref="UnitPixel"/> instance.		
		/// </returns>
		public static UnitPixel operator -(UnitPixel unit)
		{
			return new UnitPixel(-unit.Value);
		}

		#endregion
	}
}
