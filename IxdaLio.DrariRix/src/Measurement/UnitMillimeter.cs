using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix.Measurement
{
	/// <summary>
	/// The UnitMillimeter struct, instances all expose length measurements in millimeters. The length can be represented
	/// in millimeters, inches or pixels at a given DPI.
	/// </summary>
	public struct UnitMillimeter : IMeasurementUnit, IComparable, ICloneable
	{
		/// <summary>
		/// The error resulting from a floating point calculation involving a UnitMillimeter.
		/// </summary>
		public const double Epsilon = 9.999e-6;

		/// <summary>
		/// A UnitMillimeter instance with a 0 unit value.
		/// </summary>
		public static readonly UnitMillimeter Empty;

		/// <summary>
		/// Holds the length in millimetres; Millimeter and Value read and write this same field,
		/// and Inch and pixels are derived from it on each call.
		/// </summary>
		private double unitValue;

		/// <summary>
		/// Constructs an instance of the UnitMillimeter type.
		/// </summary>
		/// <param name="unitValue">The unit value (in Millimeters).</param>
		public UnitMillimeter(double unitValue)
		{
			this.unitValue = unitValue;
		}

		/// <summary>
		/// Gets the measurement unit type. (This property is always set to Millimeter)
		/// </summary>
		[Description("Measurement unit type")]
		public MeasurementUnitType UnitType
		{
			get
			{
				return MeasurementUnitType.Millimeter;
			}
		}
		/// <summary>
		/// Gets or sets the unit value (in Millimeter)
		/// </summary>
		[Description("Measurement unit value")]
		public double Value
		{
			get
			{
				return unitValue;
			}
			set
			{
				unitValue = value;
			}
		}


		/// <summary>
		/// Gets or sets the measurment unit value in millimeters.
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		public double Millimeter
		{
			get
			{
				return unitValue;
			}
			set
			{
				unitValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the measurment unit value in inches.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		public double Inch
		{
			get
			{
				return MeasurementUnit.ConvertValue(unitValue, MeasurementUnitType.Millimeter, MeasurementUnitType.Inch);
			}
			set
			{
				unitValue = MeasurementUnit.ConvertValue(value, MeasurementUnitType.Inch, MeasurementUnitType.Millimeter);
			}
		}


		/// <summary>
		/// Indicates whether the measurement unit is empty (Millimeter, Inch or Pixel are 0).
		/// </summary>
		[Browsable(false)]
		bool IMeasurementUnit.IsEmpty
		{
			get
			{
				// Exact comparison against zero; a value within Epsilon of zero, for example from
				// rounding, is not empty.
				return unitValue == 0.0;
			}
		}


		/// <summary>
		/// Gets the pixel value for the specified DPI.
		/// </summary>
		/// <param name="dpi">The DPI value to use when calculating the pixel value.</param>
		/// <returns>The pixel value of the UnitMillimeter value.</returns>
		public double GetPixel(float dpi)
		{
			// A zero or negative DPI is rejected here, so no pixel value is ever computed from a
			// non-positive resolution.
			if (dpi <= 0)
			{
				throw new ArgumentException("Dpi value must be more than zero!", "dpi");
			}
			// The product is worked in decimal so that the float DPI multiplies the inch value
			// without double rounding drift; 25.4 mm is 1 inch, so at 96 DPI the result is 96
			// pixels.
			return (double)((decimal)Inch * (decimal)dpi);
		}


		/// <summary>
		/// Sets the unit value using pixels and the specified DPI.
		/// </summary>
		/// <param name="unitValue">The pixel value used to set the unit value.</param>
		/// <param name="dpi">The DPI value to use when calculating the unit value.</param>
		public void SetPixel(double unitValue, float dpi)
		{
			if (dpi <= 0)
			{
				throw new ArgumentException("Dpi value must be more than zero!", "dpi");
			}
			// Pixels divided by DPI give inches, which the Inch setter turns back into
			// millimetres; 192 pixels at 96 DPI gives 2 inches, stored as 50.8 mm.
			Inch = (double)((decimal)unitValue / (decimal)dpi);
		}


		/// <summary>
		/// Adds the value of another unit value to this one and returns the result.
		/// </summary>
		/// <param name="unitValue">The value to add to this unit value (in Millimeters).</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter AddValue(double unitValue)
		{
			// Each operand is cast to decimal, which throws OverflowException for NaN, infinity or
			// magnitudes beyond the decimal range, so arithmetic on such values fails rather than
			// returning them.
			return new UnitMillimeter((double)((decimal)this.unitValue + (decimal)unitValue));
		}


		/// <summary>
		/// Adds the value of another unit value to this one and returns the result.
		/// </summary>
		/// <param name="unitValue">The value to add to this unit value.</param>
		/// <param name="unitType">The unit type of the value to add to this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter AddValue(double unitValue, MeasurementUnitType unitType)
		{
			// The value is first brought to millimetres, so a value in inches or another unit type
			// adds in the same base as the stored field.
			return AddValue(MeasurementUnit.ConvertValueToMillimeter(unitValue, unitType));
		}


		/// <summary>
		/// Adds the value of another unit value to this one and returns the result.
		/// </summary>
		/// <param name="unit">The unit value to add to this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		IMeasurementUnit IMeasurementUnit.AddValue(IMeasurementUnit unit)
		{
			return AddValue(unit.Millimeter);
		}


		/// <summary>
		/// Adds the value of another unit value to this one and returns the result.
		/// </summary>
		/// <param name="unit">The MeasurementUnit value to add to this one.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter AddValue(IMeasurementUnit unit)
		{
			return AddValue(unit.Millimeter);
		}


		/// <summary>
		/// Subtracts the value of one unit value from this one and returns the result.
		/// </summary>
		/// <param name="unitValue">The value to subtract from this unit value (in Millimeters).</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter SubtractValue(double unitValue)
		{
			// Subtraction is addition of the negated value, so it shares the decimal conversion
			// and overflow behaviour of AddValue.
			return AddValue(-unitValue);
		}


		/// <summary>
		/// Subtracts the value of one unit value from this one and returns the result.
		/// </summary>
		/// <param name="unitValue">The value to subtract from this unit value.</param>
		/// <param name="unitType">The unit type of the value to subtract to this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter SubtractValue(double unitValue, MeasurementUnitType unitType)
		{
			return AddValue(-unitValue, unitType);
		}


		/// <summary>
		/// Subtracts the value of one unit value from this one and returns the result.
		/// </summary>
		/// <param name="unit">The unit value to subtract from this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		IMeasurementUnit IMeasurementUnit.SubtractValue(IMeasurementUnit unit)
		{
			return AddValue(-unit.Millimeter);
		}


		/// <summary>
		/// Subtracts the value of one unit value from this one and returns the result.
		/// </summary>
		/// <param name="unit">The unit value to subtract from this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter SubtractValue(IMeasurementUnit unit)
		{
			return AddValue(-unit.Millimeter);
		}


		/// <summary>
		/// Divides the value of this unit value by the specified denominator.
		/// </summary>
		/// <param name="denominator">The value by which to divide this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		IMeasurementUnit IMeasurementUnit.DivideValue(double denominator)
		{
			return DivideValue(denominator);
		}


		/// <summary>
		/// Divides the value of this unit value by the specified denominator.
		/// </summary>
		/// <param name="denominator">The value by which to divide this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter DivideValue(double denominator)
		{
			// Only an exact zero is refused; a tiny non-zero denominator passes and may overflow
			// in the decimal division instead.
			if (denominator == 0)
			{
				throw new ArgumentException("Denominator must not be zero!", "denominator");
			}
			// Decimal division keeps, for example, 10 mm divided by 4 as exactly 2.5 mm.
			return new UnitMillimeter((double)((decimal)unitValue / (decimal)denominator));
		}



		/// <summary>
		/// Multiplies the value of this unit value by the specified factor.
		/// </summary>
		/// <param name="multiplexor">The factor by which to multiply this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		IMeasurementUnit IMeasurementUnit.MultiplyValue(double multiplexor)
		{
			return MultiplyValue(multiplexor);
		}

		/// <summary>
		/// Multiplies the value of this unit value by the specified factor.
		/// </summary>
		/// <param name="multiplexor">The factor by which to multiply this unit value.</param>
		/// <returns>The result (in Millimeters).</returns>
		/// <remarks>The value of this unit is not changed to the result.</remarks>
		public UnitMillimeter MultiplyValue(double multiplexor)
		{
			// Unlike DivideValue, no argument is checked; NaN or a very large factor surfaces as
			// an exception from the decimal cast.
			return new UnitMillimeter((double)((decimal)unitValue * (decimal)multiplexor));
		}


		/// <summary>
		/// Sets the value of the UnitMillimeter struct from a string. The string can be formatted using the ConvertToString method.
		/// </summary>
		/// <param name="valueToParse">The string that should be parsed.</param>
		public static UnitMillimeter Parse(string valueToParse)
		{
			// The converter comes from the type descriptor, so parsing follows whatever converter
			// is registered for UnitMillimeter.
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(UnitMillimeter));

			// A bare number with no unit suffix is taken as millimetres only when the converter is
			// a MeasurementUnitConverter; another converter keeps its own default.
			if (converter is MeasurementUnitConverter)
			{
				((MeasurementUnitConverter)converter).DefaultUnitType = MeasurementUnitType.Millimeter;
			}
			// The result passes through MeasurementUnit before the cast to UnitMillimeter, so the
			// converter has to return a MeasurementUnit.
			return (UnitMillimeter)(MeasurementUnit)converter.ConvertFromString(valueToParse);
		}


		/// <summary>
		/// Sets the value of the UnitMillimeter struct from a string. The string can be formatted using the ConvertToString method.
		/// </summary>
		/// <param name="valueToParse">The string that should be parsed.</param>
		/// <param name="culture">The culture info object to use when parsing the string.</param>
		public static UnitMillimeter Parse(string valueToParse, CultureInfo culture)
		{
			// This overload leaves the converter's DefaultUnitType unchanged, so a unitless string
			// may be read in a different unit than with Parse(string).
			return (UnitMillimeter)(MeasurementUnit)TypeDescriptor.GetConverter(typeof(UnitMillimeter)).ConvertFromString(null, culture, valueToParse);
		}


		/// <summary>
		/// Creates an exact copy of the UnitMillimeter using the ICloneable interface.
		/// </summary>
		/// <returns>An exact copy of the UnitMillimeter.</returns>
		object ICloneable.Clone()
		{
			return new UnitMillimeter(this.Value);
		}

		/// <summary>
		/// Returns an integer value that represents the relationship between this instance and an object instance.
		/// </summary>
		/// <param name="obj">An instance being compared to.</param>
		/// <returns>
		///		0	This object is equal to the given object.
		///		-1	This object should be sorted ahead of the other object.
		///		1	This object should be sorted after the other object.
		/// </returns>
		public int CompareTo(object obj)
		{
			// Comparison goes through MeasurementUnit, so the operators below share its ordering;
			// they test for exactly -1 and 1, so a CompareTo returning other magnitudes would make
			// < and > report false.
			return ((MeasurementUnit)this).CompareTo(obj);
		}

		/// <summary>
		/// Converts a Number to a UnitMillimeter explicitly.
		/// </summary>
		/// <param name="unitValue">Value to be converted to a UnitMillimeter.</param>
		/// <returns>UnitMillimeter with the value.</returns>
		public static explicit operator UnitMillimeter(double unitValue)
		{
			return new UnitMillimeter(unitValue);
		}
		/// <summary>
		/// Converts a Number to a UnitMillimeter explicitly.
		/// </summary>
		/// <param name="unitValue">Value to be converted to a UnitMillimeter.</param>
		/// <returns>UnitMillimeter with the value.</returns>
		public static explicit operator UnitMillimeter(float unitValue)
		{
			return new UnitMillimeter(unitValue);
		}
		/// <summary>
		/// Converts a Number to a UnitMillimeter explicitly.
		/// </summary>
		/// <param name="unitValue">Value to be converted to a UnitMillimeter.</param>
		/// <returns>UnitMillimeter with the value.</returns>
		public static explicit operator UnitMillimeter(int unitValue)
		{
			return new UnitMillimeter(unitValue);
		}

		/// <summary>
		/// Converts an UnitMillimeter to an int explicitly.
		/// </summary>
		/// <param name="unit">UnitMillimeter to be converted to a int.</param>
		/// <returns>int of the value.</returns>
		public static explicit operator int(UnitMillimeter unit)
		{
			// The cast truncates toward zero, so 2.9 mm gives 2 and -2.9 mm gives -2.
			return (int)unit.Value;
		}

		/// <summary>
		/// Converts an UnitMillimeter to an float explicitly.
		/// </summary>
		/// <param name="unit">UnitMillimeter to be converted to a float.</param>
		/// <returns>float of the value.</returns>
		public static explicit operator float(UnitMillimeter unit)
		{
			return (float)unit.Value;
		}

		/// <summary>
		/// Converts an UnitMillimeter to an double explicitly.
		/// </summary>
		/// <param name="unit">UnitMillimeter to be converted to a double.</param>
		/// <returns>double of the value.</returns>
		public static explicit operator double(UnitMillimeter unit)
		{
			return unit.Value;
		}

		/// <summary>
		/// Deterimines if two UnitMillimeter are equal.
		/// </summary>
		/// <param name="unit1">First UnitMillimeter to be compared.</param>
		/// <param name="unit2">Second UnitMillimeter to be compared.</param>
		/// <returns>True if both measurements are equal.</returns>
		public static bool operator ==(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			// A struct is never null, so the null tests here are always false for the non-null
			// side; equality rests entirely on Equals.
			return ((unit1 == null) && (unit2 == null)) ||
				(unit1 != null) && (unit2 != null) && unit1.Equals(unit2);
		}

		/// <summary>
		/// Deterimines if two UnitMillimeter are notequal.
		/// </summary>
		/// <param name="unit1">First UnitMillimeter to be compared.</param>
		/// <param name="unit2">Second UnitMillimeter to be compared.</param>
		/// <returns>True if both measurements are not equal.</returns>
		public static bool operator !=(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			if ((unit1 == null) && (unit2 == null))
				return false;

			// Kept as the logical negation of ==, so exactly one of the two operators is true for
			// any pair.
			return ((unit1 == null) || (unit2 == null) || (!unit1.Equals(unit2)));
		}

		/// <summary>
		/// &lt; operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit1">Left operand.</param>
		/// <param name="unit2">Right operand.</param>
		/// <returns>True if unit1 is less than unit2.</returns>
		public static bool operator <(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			return unit1.CompareTo(unit2) == -1;
		}

		/// <summary>
		/// &gt; operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit1">Left operand.</param>
		/// <param name="unit2">Right operand.</param>
		/// <returns>True if unit1 is greater than unit2.</returns>
		public static bool operator >(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			return unit1.CompareTo(unit2) == 1;
		}

		/// <summary>
		/// &lt;= operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit1">Left operand.</param>
		/// <param name="unit2">Right operand.</param>
		/// <returns>True if unit1 is less than or equal to unit2.</returns>
		public static bool operator <=(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			return unit1.CompareTo(unit2) <= 0;
		}

		/// <summary>
		/// &gt;= operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit1">Left operand.</param>
		/// <param name="unit2">Right operand.</param>
		/// <returns>True if unit1 is greater than or equal to unit2.</returns>
		public static bool operator	>=(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			return unit1.CompareTo(unit2) >= 0;
		}

		/// <summary>
		/// + operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit1">Left operand.</param>
		/// <param name="unit2">Right operand.</param>
		/// <returns>Sum of unit1 plus unit2.</returns>
		public static UnitMillimeter operator +(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			// The sum is worked in decimal through AddValue and wrapped in a fresh instance.
			return new UnitMillimeter(unit1.AddValue(unit2).Value);
		}

		/// <summary>
		/// - operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit1">Left operand.</param>
		/// <param name="unit2">Right operand.</param>
		/// <returns>Difference between unit1 and unit2 (unit1 minus unit2).</returns>
		public static UnitMillimeter operator -(UnitMillimeter unit1, UnitMillimeter unit2)
		{
			return new UnitMillimeter(unit1.SubtractValue(unit2).Value);
		}

		/// <summary>
		/// / operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit">Left operand.</param>
		/// <param name="denominator">Right operand.</param>
		/// <returns>Quotient value from division.</returns>
		public static UnitMillimeter operator /(UnitMillimeter unit, double denominator)
		{
			return unit.DivideValue(denominator);
		}

		/// <summary>
		/// * operater for the UnitMillimeter type.
		/// </summary>
		/// <param name="unit">Left operand.</param>
		/// <param name="multiplexor">Right operand.</param>
		/// <returns>Product value from multiplication.</returns>
		public static UnitMillimeter operator *(UnitMillimeter unit, double multiplexor)
		{
			return unit.MultiplyValue(multiplexor);
		}

		/// <summary>
		/// Unary - operator for UnitMillimeter.
		/// </summary>
		/// <param name="unit">Operand.</param>
		/// <returns>Negative value of operand.</returns>
		public static UnitMillimeter operator	-(UnitMillimeter unit)
		{
			return new UnitMillimeter(-unit.Value);
		}

		/// <summary>
		/// Indicates whether this instance and a specified object are equal.
		/// </summary>
		/// <param name="obj">Another object to compare to. </param>
		/// <returns>
		///		True if the measurements are equal.
		///	</returns>
		public override bool Equals(object obj)
		{
			// Equality is decided by MeasurementUnit, so GetHashCode below builds the same
			// MeasurementUnit to keep equal values hashing alike.
			return ((MeasurementUnit)this).Equals(obj);
		}


		/// <summary>
		/// Returns the hash code of the object, taken from the equivalent MeasurementUnit.
		/// </summary>
		/// <returns>Hash code of the object.</returns>
		public override int GetHashCode()
		{
			// The hash has to come from an equivalent MeasurementUnit to match Equals, which also
			// compares through MeasurementUnit.
			MeasurementUnit unit = new MeasurementUnit(this.Value, this.UnitType);

			return unit.GetHashCode();
		}


		/// <summary>
		/// Converts the UnitMillimeter object into a string representation.
		/// </summary>
		/// <returns>The value as a string.</returns>
		public override string ToString()
		{
			return TypeDescriptor.GetConverter(typeof(UnitMillimeter)).ConvertToString(this);
		}

		/// <summary>
		/// Converts the UnitMillimeter object into a string representation using the specified culture information.
		/// </summary>
		///<param name="culture">Culture information to be used for conversion.</param>
		/// <returns>The UnitMillimeter as a string.</returns>
		public string ToString(CultureInfo culture)
		{
			return TypeDescriptor.GetConverter(typeof(UnitMillimeter)).ConvertToString(null, culture, this);
		}

		/// <summary>
		/// Static constructor for the UnitMillimeter type.
		/// </summary>
		static UnitMillimeter()
		{
			// Empty holds 0 mm, which the IsEmpty check treats as empty.
			Empty = new UnitMillimeter(0);
		}
	}
}
