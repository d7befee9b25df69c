/*
 * A value type holding a length in inches that also reads and writes it as millimeters, or as
 * pixels at a given dpi. Addition, subtraction, division and multiplication all go through decimal
 * and return new instances, so 0.1 + 0.2 comes back as 0.3 rather than a binary-rounded double.
 * Other units are first brought to inches, either through MeasurementUnit's conversion helpers or
 * through the other unit's Inch property. Equality, ordering and hashing are handed to
 * MeasurementUnit. Parsing and formatting go through the TypeConverter registered for UnitInch.
 */
namespace IxdaLio.DrariRix.Measurement
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using IxdaLio.DrariRix.Design;

	public struct UnitInch : IMeasurementUnit, ICloneable, IComparable
	{
		public readonly static UnitInch Empty = new UnitInch(0);
		public const double Epsilon = 0.000009999;
		/// <summary>
		/// The length in inches. Value, Inch and IsEmpty all read this one field, and Millimeter
		/// converts to and from it.
		/// </summary>
		private double unitValue;
		public UnitInch(double unitValue)
		{
			this.unitValue = unitValue;
		}

		[Description("Measurement unit type")]
		public MeasurementUnitType UnitType
		{
			get
			{
				return MeasurementUnitType.Inch;
			}
		}

		[Description("Measurement unit value")]
		public double Value
		{
			get
			{
				return this.unitValue;
			}
			set
			{
				this.unitValue = value;
			}
		}

		[Recordable(false)]
		[Browsable(false)]
		public double Millimeter
		{
			get
			{
				return MeasurementUnit.ConvertValue(this.unitValue, MeasurementUnitType.Inch, MeasurementUnitType.Millimeter);
			}
			set
			{
				// Setting millimeters stores the inch equivalent, so reading Millimeter back goes
				// through two conversions.
				this.unitValue = MeasurementUnit.ConvertValue(value, MeasurementUnitType.Millimeter, MeasurementUnitType.Inch);
			}
		}

		[Browsable(false)]
		[Recordable(false)]
		public double Inch
		{
			get
			{
				return this.unitValue;
			}
			set
			{
				this.unitValue = value;
			}
		}

		[Browsable(false)]
		bool IMeasurementUnit.IsEmpty
		{
			get
			{
				// The comparison is exact, so a value left at 1e-12 by arithmetic does not count
				// as empty.
				return this.unitValue == ((double)0);
			}
		}

		public double GetPixel(float dpi)
		{
			if(dpi <= 0)
			{
				throw new ArgumentException("Dpi value must be more than zero!", "dpi");
			}
			// Pixels are inches times dpi, worked out in decimal, so 8.5 inches at 96 dpi gives
			// 816. A double outside decimal's range, or NaN, makes this cast throw
			// OverflowException.
			decimal result = (decimal)this.unitValue * (decimal)dpi;
			return (double) result;
		}

		public void SetPixel(double unitValue, float dpi)
		{
			if(dpi <= 0)
			{
				throw new ArgumentException("Dpi value must be more than zero!", "dpi");
			}
			// Despite its name, the parameter is a pixel count: 816 at 96 dpi stores 8.5 inches.
			this.unitValue = (double) ((decimal)unitValue/(decimal)dpi);
		}

		public UnitInch AddValue(double unitValue)
		{
			// Each double keeps at most 15 significant digits when cast to decimal, so binary
			// noise such as 0.30000000000000004 does not carry into the sum.
			return new UnitInch((double) ((decimal)this.unitValue + (decimal)unitValue));
		}

		public UnitInch AddValue(double unitValue, MeasurementUnitType unitType)
		{
			// The value is converted to inches by MeasurementUnit.ConvertValueToInch and then
			// added as inches.
			return this.AddValue(MeasurementUnit.ConvertValueToInch(unitValue, unitType));
		}

		IMeasurementUnit IMeasurementUnit.AddValue(IMeasurementUnit unit)
		{
			// Reads the other unit's Inch property, so any IMeasurementUnit can be added whatever
			// its own unit type.
			return this.AddValue(unit.Inch);
		}

		public UnitInch AddValue(IMeasurementUnit unit)
		{
			return this.AddValue(unit.Inch);
		}

		public UnitInch SubtractValue(double unitValue)
		{
			// Subtraction adds the negated value, so it shares AddValue's decimal rounding.
			return this.AddValue(-unitValue);
		}

		public UnitInch SubtractValue(double unitValue, MeasurementUnitType unitType)
		{
			return this.AddValue(-unitValue, unitType);
		}

		IMeasurementUnit IMeasurementUnit.SubtractValue(IMeasurementUnit unit)
		{
			return this.AddValue(-unit.Inch);
		}

		public UnitInch SubtractValue(IMeasurementUnit unit)
		{
			return this.AddValue(-unit.Inch);
		}

		IMeasurementUnit IMeasurementUnit.DivideValue(double denominator)
		{
			return this.DivideValue(denominator);
		}

		public UnitInch DivideValue(double denominator)
		{
			if(denominator == (double)0)
			{
				// This check comes first so callers get an ArgumentException that names the
				// parameter, instead of decimal's DivideByZeroException.
				throw new ArgumentException("Denominator must not be zero!","denominator");
			}
			return new UnitInch((double) ((decimal)this.unitValue/(decimal)denominator));
		}

		IMeasurementUnit IMeasurementUnit.MultiplyValue(double multiplexor)
		{
			return this.MultiplyValue(multiplexor);
		}

		public UnitInch MultiplyValue(double multiplexor)
		{
			return new UnitInch((double) ((decimal)this.unitValue * (decimal)multiplexor));
		}

		public static UnitInch Parse(string valueToParse)
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(UnitInch));
			// If the registered converter is a MeasurementUnitConverter, its DefaultUnitType is
			// set to Inch before converting. The culture overload below does not set it.
			if(con is MeasurementUnitConverter)
			{
				((MeasurementUnitConverter)con).DefaultUnitType = MeasurementUnitType.Inch;
			}
			// The converter's result is cast to MeasurementUnit and then converted to UnitInch.
			return (UnitInch)(MeasurementUnit)con.ConvertFromString(valueToParse);
		}

		public static UnitInch Parse(string valueToParse, CultureInfo culture)
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(UnitInch));
			return (UnitInch)(MeasurementUnit)con.ConvertFromString(null, culture, valueToParse);
		}

		object ICloneable.Clone()
		{
			return new UnitInch(this.Value);
		}

		public int CompareTo(object obj)
		{
			// Converts this value to MeasurementUnit and lets that type compare, so ordering
			// against other unit types follows its rules.
			return ((MeasurementUnit)this).CompareTo(obj);
		}

		public override bool Equals(object obj)
		{
			return ((MeasurementUnit)this).Equals(obj);
		}

		public override int GetHashCode()
		{
			// Hashes the same value-and-type pair that MeasurementUnit would, so the hash is tied
			// to the type that Equals hands off to.
			MeasurementUnit unit = new MeasurementUnit(this.Value, this.UnitType);
			return unit.GetHashCode();
		}

		public override string ToString()
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(UnitInch));
			return con.ConvertToString(this);
		}

		public string ToString(CultureInfo culture)
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(UnitInch));
			return con.ConvertToString(null, culture, this);
		}

		public static explicit operator UnitInch(double unitValue)
		{
			return new UnitInch(unitValue);
		}

		public static explicit operator UnitInch(float unitValue)
		{
			return new UnitInch((double)unitValue);
		}

		public static explicit operator UnitInch(int unitValue)
		{
			return new UnitInch((double)unitValue);
		}

		public static explicit operator int(UnitInch unit)
		{
			// Truncates toward zero: 8.9 inches becomes 8, and -8.9 becomes -8.
			return (int) unit.Value;
		}

		public static explicit operator float(UnitInch unit)
		{
			return (float) unit.Value;
		}

		public static explicit operator double(UnitInch unit)
		{
			return (double) unit.Value;
		}

		public static bool operator ==(UnitInch unit1, UnitInch unit2)
		{
			if((object)unit1 == null && (object)unit2 == null)
			{
				return true;
			}
			else if((object)unit1 != null && (object)unit2 != null)
			{
				return unit1.Equals(unit2);
			}
			return false;
		}

		public static bool operator !=(UnitInch unit1, UnitInch unit2)
		{
			if((object)unit1 == null && (object)unit2 == null)
			{
				return false;
			}
			else if((object)unit1 == null || (object)unit2 == null)
			{
				return true;
			} 
			else
			{
				return !unit1.Equals(unit2);
			}
		}

		public static bool operator <(UnitInch unit1, UnitInch unit2)
		{
			// These two operators need CompareTo to return exactly -1 for less and 1 for greater.
			// <= and >= accept any sign.
			return (unit1.CompareTo(unit2) == -1 ? true : false);
		}

		public static bool operator >(UnitInch unit1, UnitInch unit2)
		{
			return (unit1.CompareTo(unit2) == 1 ? true : false);
		}

		public static bool operator <=(UnitInch unit1, UnitInch unit2)
		{
			return (unit1.CompareTo(unit2) <= 0 ? true : false);
		}

		public static bool operator >=(UnitInch unit1, UnitInch unit2)
		{
			return (unit1.CompareTo(unit2) >= 0 ? true : false);
		}

		public static UnitInch operator +(UnitInch unit1, UnitInch unit2)
		{
			// The right operand is boxed as IMeasurementUnit so that the interface overload of
			// AddValue reads its Inch value.
			return new UnitInch(unit1.AddValue((IMeasurementUnit)unit2).Value);
		}

		public static UnitInch operator -(UnitInch unit1, UnitInch unit2)
		{
			return new UnitInch(unit1.SubtractValue((IMeasurementUnit)unit2).Value);
		}

		public static UnitInch operator /(UnitInch unit, double denominator)
		{
			return unit.DivideValue(denominator);
		}

		public static UnitInch operator *(UnitInch unit, double multiplexor)
		{
			return unit.MultiplyValue(multiplexor);
		}

		public static UnitInch operator -(UnitInch unit)
		{
			// Negation flips the sign directly in double, without the decimal round trip the other
			// operators use.
			return new UnitInch(-unit.Value);
		}
	}
}
