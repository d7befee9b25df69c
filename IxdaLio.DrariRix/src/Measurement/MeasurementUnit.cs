using System;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix.Measurement
{
	/// <summary>
	/// Structure defines a measurement unit
	/// </summary>
	public struct MeasurementUnit : IMeasurementUnit, IComparable, ICloneable
	{
		/// <summary>
		/// Indicates empty or not affected unit
		/// </summary>
		public static readonly MeasurementUnit Empty = new MeasurementUnit(0, MeasurementUnitType.Millimeter);
		
		/// <summary>
		/// Number of internal units in inch
		/// </summary>
		private static readonly double InnerUnitsPerInch = 914400.0;

		/// <summary>
		/// Indicate the biggest possible value for MeasuementUnit
		/// </summary>
		public static readonly MeasurementUnit MaxValue = new MeasurementUnit(Math.Floor((double)decimal.MaxValue / (InnerUnitsPerInch * 10.0)), MeasurementUnitType.Inch);
		
		/// <summary>
		/// Indicate the lowest possible value for MeasurementUnit
		/// </summary>
		public static readonly MeasurementUnit MinValue = new MeasurementUnit(Math.Ceiling((double)decimal.MinValue / (InnerUnitsPerInch * 10.0)), MeasurementUnitType.Inch);
		
		[CMXmlFieldAtt] private double	currentValue;
		[CMXmlFieldAtt] private MeasurementUnitType	type;
		private double	internalValue;
				
		/// <summary>
		/// Create measurement unit with value and type are specified
		/// </summary>
		public MeasurementUnit(int unitValue, MeasurementUnitType unitType)
		{
			// The cache starts as NaN so that it is computed lazily. A default-constructed struct
			// has a zero cache instead, which matches its zero value.
			this.currentValue = unitValue;
			this.type = unitType;
			this.internalValue = double.NaN;
		}
		
		/// <summary>
		/// Create measurement unit with value and type are specified
		/// </summary>
		public MeasurementUnit(double unitValue, MeasurementUnitType unitType)
		{
			this.type = unitType;
			this.currentValue = unitValue;
			this.internalValue = double.NaN;
		}
		
		/// <summary>
		/// Create masurement unit from other type of unit. If unit is null reference
		/// exception will be thrown
		/// </summary>
		public MeasurementUnit(IMeasurementUnit unit)
		{
			this.type = unit.UnitType;
			this.currentValue = unit.Value;
			this.internalValue = double.NaN;
		}
		
		/// <summary>
		/// Indicates whether value is empty or or meaningful
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get 
			{ 
				// An exact zero is empty without building the internal cache.
				if(this.currentValue == 0)
					return true;
				// A value counts as empty when its internal magnitude is below 9 units, which is
				// about 0.00025 mm. Values under one unit use the smaller bound 0.009. CompareTo
				// uses the same 9-unit tolerance when both values are one unit or more.
				return (Math.Abs(InternalValue) >= 1) ? Math.Abs(InternalValue) < 9.0 : Math.Abs(InternalValue) < 0.009; 
			}
		}
		
		/// <summary>
		/// Gets unit type
		/// </summary>
		[Description("Measurement unit type")]
		public MeasurementUnitType UnitType
		{
			get 
			{ 
				return this.type; 
			}
		}
		
		/// <summary>
		/// Gets or sets unit value
		/// </summary>
		[Description("Measurement unit value")]
		public double Value
		{
			get 
			{ 
				return this.currentValue; 
			}
			set 
			{
				// The cache is reset only when the value actually changes.
				if(this.currentValue != value)
				{
					this.currentValue = value;
					this.internalValue = double.NaN;
				}
			}
		}

		
		
		
		/// <summary>
		/// Gets or sets current unit value in milimeters
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		public double Millimeter
		{
			get 
			{ 
				return ConvertValueToMillimeter(this.Value, this.UnitType); 
			}
			set 
			{
				// The unit type is kept: the millimeter amount is converted into the current unit
				// type.
				this.currentValue = ConvertValue(value, MeasurementUnitType.Millimeter, this.UnitType);
				this.internalValue = double.NaN;
			}
		}
		
		
		/// <summary>
		/// Gets or aets current unit value in inches
		/// </summary>
		[Recordable(false)]
		[Browsable(false)]
		public double Inch
		{
			get 
			{ 
				return ConvertValueToInch(this.Value, this.UnitType); 
			}
			set 
			{
				// The unit type is kept: the inch amount is converted into the current unit type.
				this.currentValue = ConvertValue(value, MeasurementUnitType.Inch, this.UnitType);
				this.internalValue = double.NaN;
			}
		}
		
		/// <summary>
		/// Gets current value as round internal value
		/// </summary>
		private double InternalValue
		{
			// Cached length in internal units, 914400 per inch. NaN means the cache must be
			// rebuilt, so every write to currentValue or type has to reset it to NaN. For example,
			// 1 mm is 36000 units and 1 point is 12700 units.
			get 
			{ 
				if(double.IsNaN(this.internalValue))
				{
					this.internalValue = ConvertToInternalUnits(this.currentValue, this.type);
					
					// Values with a magnitude above one unit are rounded to whole units so that
					// comparisons and hash codes ignore floating noise. Values below one unit keep
					// their fraction so that tiny lengths stay distinguishable.
					if(Math.Abs(this.internalValue) > 1)
						this.internalValue = Math.Round(this.internalValue);
				}
                                
				return this.internalValue;
			}
		}
		
		/// <summary>
		/// Convert value to pixel according current unit type and Dpi
		/// </summary>
		/// <returns>Unit value in pixel</returns>
		public double GetPixel(float dpi)
		{
			if(dpi <= 0)
				throw new ArgumentException("Dpi value must be more than zero!", "dpi");
			
			return this.Inch * dpi;
		}
		
		
		/// <summary>
		/// Set value in UnitPixel according specified Dpi
		/// </summary>
		/// <param name="value">Value in Pixel</param>
		public void SetPixel(double value, float dpi)
		{
			if(dpi <= 0)
				throw new ArgumentException("Dpi value must be more than zero!", "dpi");
			
			// The division is done in decimal and stored back through the Inch setter, so the unit
			// type is kept and the cache is reset. For example, 96 pixels at 96 dpi gives 1 inch.
			this.Inch = (double)((decimal)value / (decimal)dpi);
		}
		
		/// <summary>
		/// Create new instance of UnitMeasurment as Sum of current object and new object that created from specified value;
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="unitValue">Value of new unit to add</param>
		/// <returns>New unit as sum of current object and new object that created from specified value</returns>
		public MeasurementUnit AddValue(double unitValue)
		{
			return AddValue(new MeasurementUnit(unitValue, this.UnitType));
		}
		
		/// <summary>
		/// Create new instance of UnitMeasurment as Sum of current object and new object that created from specified value and type;
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="unitValue">Value of new unit to add</param>
		/// <param name="unitType">Type of new unit to add</param>
		/// <returns>New unit as sum of current object and new object that created from specified value and type</returns>
		public MeasurementUnit AddValue(double unitValue, MeasurementUnitType unitType)
		{
			return AddValue(new MeasurementUnit(unitValue, unitType));
		}
		
		
		IMeasurementUnit IMeasurementUnit.AddValue(IMeasurementUnit unit)
		{
			return AddValue(unit);
		}
		
		/// <summary>
		/// Create new instance of UnitMeasurment as Sum of current object and specified unit;
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="unit">A unit to add to current</param>
		/// <returns>New unit as sum of current object and specified unit</returns>
		public MeasurementUnit AddValue(IMeasurementUnit unit)
		{
			// With the same unit type the raw values are added directly. This skips the rounding
			// in internal units, so no precision is lost.
			if(unit.UnitType == this.type)
				return new MeasurementUnit(this.Value + unit.Value, this.UnitType);
				
			// An empty left operand returns the other operand unchanged, so the result then takes
			// the other operand's unit type rather than this one.
			if(this.IsEmpty)
				return new MeasurementUnit(unit.Value, unit.UnitType);
			
			// An empty right operand leaves this value unchanged, including its exact stored
			// number.
			if(unit.IsEmpty)
				return this;
				
			double internalValue = this.InternalValue;
			// A MeasurementUnit reuses its cached, rounded internal value. Other IMeasurementUnit
			// implementations are converted here without that rounding.
			double unitInternalValue = (unit is MeasurementUnit) ? ((MeasurementUnit)unit).InternalValue : ConvertToInternalUnits(unit.Value, unit.UnitType);
			
			// The sum is taken in internal units and converted back to this unit type. For
			// example, 1 in + 25.4 mm is 914400 + 914400 units, which gives 2 in.
			return new MeasurementUnit(ConvertFromInternalUnits((internalValue + unitInternalValue), this.UnitType), this.UnitType);
		}
		
		/// <summary>
		/// Create new instance of UnitMeasurment as Subtraction of current object and new object that created from specified value;
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="unitValue">Value of new unit to subtract</param>
		/// <returns>New unit as subtraction of current object and new object that created from specified value</returns>
		public MeasurementUnit SubtractValue(double unitValue)
		{
			return SubtractValue(new MeasurementUnit(unitValue, this.UnitType));
		}
		
		/// <summary>
		/// Create new instance of UnitMeasurment as Subtraction of current object and new object that created from specified value and type;
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="unitValue">Value of new unit to subtract</param>
		/// <param name="unitType">Type of new unit to subtract</param>
		/// <returns>New unit as subtraction of current object and new object that created from specified value and type</returns>
		public MeasurementUnit SubtractValue(double unitValue, MeasurementUnitType unitType)
		{
			return SubtractValue(new MeasurementUnit(unitValue, unitType));
		}
		
		
		IMeasurementUnit IMeasurementUnit.SubtractValue(IMeasurementUnit unit)
		{
			return SubtractValue(unit);
		}
		
		/// <summary>
		/// Create new instance of UnitMeasurment as Subtraction of current object and specified unit;
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="unit">A unit to subtract from current</param>
		/// <returns>New unit as subtraction of current object and specified unit</returns>
		public MeasurementUnit SubtractValue(IMeasurementUnit unit)
		{
			// With the same unit type the raw values are subtracted directly, without rounding in
			// internal units.
			if(unit.UnitType == this.type)
				return new MeasurementUnit(this.Value - unit.Value, this.UnitType);
				
			// An empty left operand gives the negated right operand in the right operand's unit
			// type.
			if(this.IsEmpty)
				return new MeasurementUnit(-unit.Value, unit.UnitType);
			
			if(unit.IsEmpty)
				return this;
			
			
			double internalValue = this.InternalValue;
			double unitInternalValue = (unit is MeasurementUnit) ? ((MeasurementUnit)unit).InternalValue : ConvertToInternalUnits(unit.Value, unit.UnitType);
			
			// The difference is taken in internal units and returned in this unit type.
			return new MeasurementUnit(ConvertFromInternalUnits((internalValue - unitInternalValue), this.UnitType), this.UnitType);
		}
		
		IMeasurementUnit IMeasurementUnit.DivideValue(double denominator)
		{
			return DivideValue(denominator);
		}
		
		/// <summary>
		/// Divide current object value on specified denominator.
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="denominator">Denominator in divide operation</param>
		/// <returns>New unit as result of divide operation</returns>
		public MeasurementUnit DivideValue(double denominator)
		{
			if(denominator == 0)
				throw new ArgumentException("Denominator must not be zero!", "denominator");
				
			// The value is divided in decimal and keeps its unit type. Values outside the decimal
			// range throw OverflowException at the cast.
			return new MeasurementUnit((double)((decimal)this.Value/(decimal)denominator), this.type);
		}
		
		/// <summary>
		/// Divide current object value on specified denominatorDivide 
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="denominator">Denominator in divide operation</param>
		/// <returns>New unit as result of divide operation</returns>
		public MeasurementUnit DivideValue(IMeasurementUnit denominator)
		{
			// Only the raw value is checked for zero, before it is converted to this unit type.
			if(denominator.Value == 0)
				throw new ArgumentException("Denominator must not be zero!", "denominator");
			
			// The denominator is expressed in this unit type first, so 2 cm / 10 mm divides 2 by
			// 1.
			double denominatorValue = ConvertValue(denominator, this.UnitType);
			
			return DivideValue(denominatorValue);
		}
		
		IMeasurementUnit IMeasurementUnit.MultiplyValue(double multiplexor)
		{
			return MultiplyValue(multiplexor);
		}
		
		/// <summary>
		/// Multiplex current object value on specified denominator.
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="multiplexor">Multiplexor in multiply operation</param>
		/// <returns>New unit as result of multiply operation</returns>
		public MeasurementUnit MultiplyValue(double multiplexor)
		{
			// The value is multiplied in decimal and keeps its unit type. A product beyond the
			// decimal range throws OverflowException.
			return new MeasurementUnit((double)((decimal)this.Value*(decimal)multiplexor), this.type);
		}
		
		
		/// <summary>
		/// Multiplex current object value on specified denominator.
		/// Unit type of result is unit type of current object
		/// </summary>
		/// <param name="multiplexor">Multiplexor in multiply operation</param>
		/// <returns>New unit as result of multiply operation</returns>
		public MeasurementUnit MultiplyValue(IMeasurementUnit multiplexor)
		{
			// The multiplier is expressed in this unit type first. For example, 3 cm * 10 mm gives
			// 3 * 1 = 3 cm.
			double multiplexorValue = ConvertValue(multiplexor, this.UnitType);
			
			return this.MultiplyValue(multiplexorValue);
		}
		
		/// <summary>
		/// Create new instance of <see cref="MeasurementUnit"/> from its string representation
		/// </summary>
		/// <param name="valueToParse">String contains measurement unit value and type in format type+name (double value validates according type)</param>
		/// <returns>New instance of <see cref="MeasurementUnit"/></returns>
		public static MeasurementUnit Parse(string valueToParse)
		{
			// Parsing and formatting both go through the registered type converter, so the text
			// format is defined there.
			return (MeasurementUnit)TypeDescriptor.GetConverter(typeof(MeasurementUnit)).ConvertFromString(valueToParse);
		}
		
		/// <summary>
		/// Create new instance of <see cref="MeasurementUnit"/> from its string representation
		/// </summary>
		/// <param name="valueToParse">String contains double value to create measurement unit</param>
		/// <param name="defaultUnitType">The default unit will be used if string not contains type name</param>
		/// <returns>New instance of <see cref="MeasurementUnit"/></returns>
		public static MeasurementUnit Parse(string valueToParse, MeasurementUnitType defaultUnitType)
		{
			TypeConverter converter = new MeasurementUnitConverter();
	
			// The default unit type is written onto a converter of this call's own, so it does not
			// stay on the shared converter that TypeDescriptor returns.
			if (converter is MeasurementUnitConverter)
				((MeasurementUnitConverter)converter).DefaultUnitType = defaultUnitType;
			
			return (MeasurementUnit)converter.ConvertFromString(valueToParse);
		}
		
		/// <summary>
		/// Create new instance of <see cref="MeasurementUnit"/> from its string representation
		/// </summary>
		/// <param name="valueToParse">String contains double value to create measurement unit</param>
		/// <param name="culture">Indicating culture used when parsing <paramref name="valueToParse"/></param>
		/// <returns>New instance of <see cref="MeasurementUnit"/></returns>
		public static MeasurementUnit Parse(string valueToParse, CultureInfo culture)
		{
			return (MeasurementUnit)TypeDescriptor.GetConverter(typeof(MeasurementUnit)).ConvertFromString(null, culture, valueToParse);
		}
		
		/// <summary>
		/// Create new instance of <see cref="MeasurementUnit"/> from its string representation
		/// </summary>
		/// <param name="valueToParse">String contains double value to create measurement unit </param>
		/// <param name="defaultUnitType">The default unit will be used if string not contains type name</param>
		/// <param name="culture">Indicating culture used when parsing <paramref name="valueToParse"/></param>
		/// <returns>New instance of <see cref="MeasurementUnit"/></returns>
		public static MeasurementUnit Parse(string valueToParse, MeasurementUnitType defaultUnitType, CultureInfo culture)
		{
			TypeConverter converter = new MeasurementUnitConverter();
	
			if (converter is MeasurementUnitConverter)
				((MeasurementUnitConverter)converter).DefaultUnitType = defaultUnitType;
			
			return (MeasurementUnit)converter.ConvertFromString(null, culture, valueToParse);
		}

		/// <summary>
		/// Create short name for specified type of unit
		/// </summary>
		/// <param name="unitType">unit type to create short name</param>
		/// <returns>Unit type short name</returns>
		public static string UnitTypeShortName(MeasurementUnitType unitType)
		{
			// Short names used for unit types. Types not listed throw NotSupportedException.
			switch(unitType)
			{
				case MeasurementUnitType.Millimeter:
					return "mm";
				case MeasurementUnitType.Centimeter:
					return "cm";
				case MeasurementUnitType.Meter:
					return "m";
				case MeasurementUnitType.Kilometer:
					return "km";
				case MeasurementUnitType.Inch:
					return "in";
				case MeasurementUnitType.Foot:
					return "ft";
				case MeasurementUnitType.Mile:
					return "ml";
				case MeasurementUnitType.Pica:
					return "pic";
				case MeasurementUnitType.Point:
					return "pt";
				case MeasurementUnitType.Display:
					return "unit";
				case MeasurementUnitType.Document:
					return "doc";
				case MeasurementUnitType.Twip:
					return "twp";
				case MeasurementUnitType.Pixel:
					return "px";
			}
			
			throw new NotSupportedException("Support for specified measurement unit type is not yet implemented");
		}
		
		/// <summary>
		/// Gets name of specified type
		/// </summary>
		/// <param name="unitType">unit type to create name</param>
		/// <returns>Unit type name</returns>
		public static string UnitTypeName(MeasurementUnitType unitType)
		{
			return unitType.ToString();
		}
		
		/// <summary>
		/// Convert specified double value to internal unit value assuming convertFrom type of the value
		/// </summary>
		/// <param name="value">value to convert</param>
		/// <param name="unitTypeConvertFrom">type of the value</param>
		/// <returns>Value in internal units</returns>
		private static double ConvertToInternalUnits(double value, MeasurementUnitType unitTypeConvertFrom)
		{
			// The value is scaled to internal units before the unit conversion, so the division by
			// the unit's per-inch factor works on large numbers. A double outside the decimal
			// range makes the decimal cast throw OverflowException.
			double valueInInternalUnits = (double)((decimal)value * (decimal)InnerUnitsPerInch);
			
			// A non-finite result is clamped to the finite extremes of double, so later
			// comparisons never see an infinity.
			if(double.IsPositiveInfinity(valueInInternalUnits))
				valueInInternalUnits = double.MaxValue;
			else
				if(double.IsNegativeInfinity(valueInInternalUnits))
					valueInInternalUnits = double.MinValue;
				
			return ConvertValueToInch(valueInInternalUnits, unitTypeConvertFrom);
		}
		
		/// <summary>
		/// Convert specified double value to specified unit type assuming the value in internal units
		/// </summary>
		/// <param name="value">value to convert</param>
		/// <param name="unitTypeConvertTo">new type of the value</param>
		/// <returns>The converted value</returns>
		private static double ConvertFromInternalUnits(double value, MeasurementUnitType unitTypeConvertTo)
		{
			// This is the reverse of ConvertToInternalUnits: the unit conversion treats the
			// internal value as inches, then the result is divided by 914400. For example, 36000
			// units to Millimeter gives 914400 first and then 1.
			return (double)((decimal)ConvertValue(value, MeasurementUnitType.Inch, unitTypeConvertTo)/(decimal)InnerUnitsPerInch);
		}
		
		
		/// <summary>
		/// Convert unit value assuming unit type is unitTypeConvertFrom to unit value assuming unit type is unitTypeConvertTo
		/// </summary>
		/// <param name="unit">unit to convert the value from</param>
		/// <param name="unitTypeConvertTo">conver the value to specified unit type</param>
		/// <returns>Converted value</returns>
		public static MeasurementUnit Convert(IMeasurementUnit unit, MeasurementUnitType unitTypeConvertTo)
		{
			return new MeasurementUnit(ConvertValue(unit, unitTypeConvertTo), unitTypeConvertTo);
		}
		
		
		/// <summary>
		/// Convert unit value assuming unit type is unitTypeConvertFrom to specified unit type
		/// </summary>
		/// <param name="unit">unit to convert the value from</param>
		/// <param name="unitTypeConvertTo">conver the value to specified unit type</param>
		/// <returns>Converted value</returns>
		public static double ConvertValue(IMeasurementUnit unit, MeasurementUnitType unitTypeConvertTo)
		{
			// With an equal unit type the stored value is returned unchanged, with no decimal
			// round trip.
			if(unit.UnitType == unitTypeConvertTo)
				return unit.Value;
			
			// Metric targets are derived from millimeters. Imperial and typographic targets are
			// derived from inches, at 12 in per ft, 63360 in per mile, 6 pica, 72 points, 75
			// display units, 300 document units, 1440 twips and the primary device DPI in pixels
			// per inch.
			switch(unitTypeConvertTo)
			{
				case MeasurementUnitType.Millimeter:
					return unit.Millimeter;
					
				case MeasurementUnitType.Centimeter:
					return (double)((decimal)unit.Millimeter/(decimal)10);
					
				case MeasurementUnitType.Meter:
					return (double)((decimal)unit.Millimeter/(decimal)1000);
					
				case MeasurementUnitType.Kilometer:
					return (double)((decimal)unit.Millimeter/(decimal)1000000);
					
				case MeasurementUnitType.Inch:
					return unit.Inch;
					
				case MeasurementUnitType.Foot:
					return (double)((decimal)unit.Inch/(decimal)12);
					
				case MeasurementUnitType.Mile:
					return (double)((decimal)unit.Inch/(decimal)63360);
		
				case MeasurementUnitType.Pica:
					return (double)((decimal)unit.Inch*(decimal)6);
					
				case MeasurementUnitType.Point:
					return (double)((decimal)unit.Inch*(decimal)72);
				
				case MeasurementUnitType.Display:
					return (double)((decimal)unit.Inch*(decimal)75);
					
				case MeasurementUnitType.Document:
					return (double)((decimal)unit.Inch*(decimal)300);
					
				case MeasurementUnitType.Twip:
					return (double)((decimal)unit.Inch*(decimal)1440);

				case MeasurementUnitType.Pixel:
					return unit.Inch*UnitPixel.PrimaryOutputDeviceDpiX;
			}
			
			throw new NotImplementedException(string.Format("Support for specified MeasurementUnitType.{0} is not implemented yet", unitTypeConvertTo.ToString()));
		}
		

		/// <summary>
		/// Convert unit value assuming unit type is unitTypeConvertFrom to unit value assuming unit type is unitTypeConvertTo
		/// </summary>
		/// <param name="unitValue">unit value to convert</param>
		/// <param name="unitTypeConvertFrom">unit type of the value</param>
		/// <param name="unitTypeConvertTo">conver the vlaue to specified unit type</param>
		/// <returns>Converted value</returns>
		public static double ConvertValue(double unitValue, MeasurementUnitType unitTypeConvertFrom, MeasurementUnitType unitTypeConvertTo)
		{
			// With an equal unit type the value is returned as is. Otherwise the value is routed
			// through millimeters or inches depending on the target.
			if(unitTypeConvertFrom == unitTypeConvertTo)
				return unitValue;
			
			switch(unitTypeConvertTo)
			{
				case MeasurementUnitType.Millimeter:
					return ConvertValueToMillimeter(unitValue, unitTypeConvertFrom);
					
				case MeasurementUnitType.Centimeter:
					return (double)((decimal)ConvertValueToMillimeter(unitValue, unitTypeConvertFrom)/(decimal)10);
					
				case MeasurementUnitType.Meter:
					return (double)((decimal)ConvertValueToMillimeter(unitValue, unitTypeConvertFrom)/(decimal)1000);
					
				case MeasurementUnitType.Kilometer:
					return (double)((decimal)ConvertValueToMillimeter(unitValue, unitTypeConvertFrom)/(decimal)1000000);
					
				case MeasurementUnitType.Inch:
					return ConvertValueToInch(unitValue, unitTypeConvertFrom);
					
				case MeasurementUnitType.Foot:
					return (double)((decimal)ConvertValueToInch(unitValue, unitTypeConvertFrom)/(decimal)12);
					
				case MeasurementUnitType.Mile:
					return (double)((decimal)ConvertValueToInch(unitValue, unitTypeConvertFrom)/(decimal)63360);
		
				case MeasurementUnitType.Pica:
					return (double)((decimal)ConvertValueToInch(unitValue, unitTypeConvertFrom)*(decimal)6);
					
				case MeasurementUnitType.Point:
					return (double)((decimal)ConvertValueToInch(unitValue, unitTypeConvertFrom)*(decimal)72);
				
				case MeasurementUnitType.Display:
					return (double)((decimal)ConvertValueToInch(unitValue, unitTypeConvertFrom)*(decimal)75);
					
				case MeasurementUnitType.Document:
					return (double)((decimal)ConvertValueToInch(unitValue, unitTypeConvertFrom)*(decimal)300);
					
				case MeasurementUnitType.Twip:
					return (double)((decimal)ConvertValueToInch(unitValue, unitTypeConvertFrom)*(decimal)1440);

				case MeasurementUnitType.Pixel:
					return ConvertValueToInch(unitValue, unitTypeConvertFrom)*UnitPixel.PrimaryOutputDeviceDpiX;
			}
			
			throw new NotImplementedException(string.Format("Support for specified MeasurementUnitType.{0} is not implemented yet", unitTypeConvertTo.ToString()));
		}

		
		/// <summary>
		/// Convert value assuming it was unitTypeConvertFrom type to milimeter
		/// </summary>
		/// <param name="unitValue">value to convert</param>
		/// <param name="unitTypeConvertFrom">type of value</param>
		/// <returns>value in milimeters</returns>
		public static double ConvertValueToMillimeter(double unitValue, MeasurementUnitType unitTypeConvertFrom)
		{
			switch(unitTypeConvertFrom)
			{
				case MeasurementUnitType.Millimeter:
					return unitValue;
					
				case MeasurementUnitType.Centimeter:
					return (double)((decimal)unitValue*(decimal)10);
					
				case MeasurementUnitType.Meter:
					return (double)((decimal)unitValue*(decimal)1000);
					
				case MeasurementUnitType.Kilometer:
					return (double)((decimal)unitValue*(decimal)1000000);
					
				// One inch is exactly 25.4 mm. The factors are decimal literals, so the product
				// does not carry binary rounding error from 25.4.
				case MeasurementUnitType.Inch:
					return (double)((decimal)unitValue*25.4m);
					
				case MeasurementUnitType.Foot:
					return (double)((decimal)unitValue*304.8m);
					
				case MeasurementUnitType.Mile:
					return (double)((decimal)unitValue*1609344m);
		
				// Typographic and screen units are turned into inches first, multiplied in double,
				// and then divided by their per-inch count. For example, 72 points gives 25.4 mm.
				case MeasurementUnitType.Pica:
					return (double)((decimal)(unitValue*25.4d)/(decimal)6);
					
				case MeasurementUnitType.Point:
					return (double)((decimal)(unitValue*25.4d)/(decimal)72);
				
				case MeasurementUnitType.Display:
					return (double)((decimal)(unitValue*25.4d)/(decimal)75);
					
				case MeasurementUnitType.Document:
					return (double)((decimal)(unitValue*25.4d)/(decimal)300);
					
				case MeasurementUnitType.Twip:
					return (double)((decimal)(unitValue*25.4d)/(decimal)1440);

				case MeasurementUnitType.Pixel:
					return unitValue*25.4d/UnitPixel.PrimaryOutputDeviceDpiX;
			}
			
			throw new NotImplementedException(string.Format("Support for specified MeasurementUnitType.{0} is not implemented yet", unitTypeConvertFrom.ToString()));
		}

		/// <summary>
		/// Convert unit value assuming it was unitTypeConvertFrom type to Inch
		/// </summary>
		/// <param name="unitValue">value to convert</param>
		/// <param name="unitTypeConvertFrom">type of value</param>
		/// <returns>value in inches</returns>
		public static double ConvertValueToInch(double unitValue, MeasurementUnitType unitTypeConvertFrom)
		{
			switch(unitTypeConvertFrom)
			{
				case MeasurementUnitType.Millimeter:
					return (double)((decimal)unitValue/25.4m);
					
				case MeasurementUnitType.Centimeter:
					return (double)((decimal)unitValue/2.54m);
					
				case MeasurementUnitType.Meter:
					// Meters and kilometers are scaled to centimeters in double, then divided by
					// 2.54 cm per inch. For example, 1 m gives about 39.37 in.
					return (double)((decimal)(unitValue*100)/2.54m);
					
				case MeasurementUnitType.Kilometer:
					return (double)((decimal)(unitValue*100000d)/2.54m);
					
				case MeasurementUnitType.Inch:
					return unitValue;
					
				case MeasurementUnitType.Foot:
					return (double)((decimal)unitValue*12);
					
				case MeasurementUnitType.Mile:
					return (double)((decimal)unitValue*63360);
		
				case MeasurementUnitType.Pica:
					return (double)((decimal)unitValue/6);
					
				case MeasurementUnitType.Point:
					return (double)((decimal)unitValue/72);
				
				case MeasurementUnitType.Display:
					return (double)((decimal)unitValue/75);
					
				case MeasurementUnitType.Document:
					return (double)((decimal)unitValue/300);
					
				case MeasurementUnitType.Twip:
					return (double)((decimal)unitValue/1440);

				case MeasurementUnitType.Pixel:
					return unitValue/UnitPixel.PrimaryOutputDeviceDpiX;
			}
			
			throw new NotImplementedException(string.Format("Support for specified MeasurementUnitType.{0} is not implemented yet", unitTypeConvertFrom.ToString()));
		}
	
		/// <summary>
		/// Converts graphics unit value to specified graphics unit
		/// </summary>
		/// <param name="graphicsUnitValue">GraphicsUnit value to convert</param>
		/// <param name="graphics">Graphics was used to create specified value</param>
		/// <param name="unitTypeConvertTo">The type of unit to convert graphics unit to</param>
		/// <returns>Converted value assuming type as specified in this convertion description</returns>
		/// <exception cref="NotSupportedException">If specified graphics has graphics unit type that is not supported for convertion</exception>
		public static double ConvertFromGraphicsUnitValue(double graphicsUnitValue, Graphics graphics, MeasurementUnitType unitTypeConvertTo)
		{
			if(graphics == null)
				throw new ArgumentNullException("graphics");
			
            // Pixel page units depend on resolution, so they use the horizontal dpi only. Vertical
            // lengths on surfaces with unequal dpi are measured with DpiX too.
            if(graphics.PageUnit == GraphicsUnit.Pixel)
            	return UnitPixel.FromPixel(graphicsUnitValue, graphics.DpiX, unitTypeConvertTo).Value;
            
            // This placeholder is always replaced by the switch below or abandoned by the throw.
            MeasurementUnitType unitTypeConvertFrom = unitTypeConvertTo;
			
			// Display is taken as 75 units per inch here. World and any other page unit not listed
			// throw NotSupportedException.
			switch(graphics.PageUnit)
			{
				case GraphicsUnit.Display:
					unitTypeConvertFrom = MeasurementUnitType.Display;
					break;
				case GraphicsUnit.Point:
					unitTypeConvertFrom = MeasurementUnitType.Point;
					break;
				case GraphicsUnit.Inch:
					unitTypeConvertFrom = MeasurementUnitType.Inch;
					break;
				case GraphicsUnit.Document:
					unitTypeConvertFrom = MeasurementUnitType.Document;
					break;
				case GraphicsUnit.Millimeter:
					unitTypeConvertFrom = MeasurementUnitType.Millimeter;
					break;
				default:
					throw new NotSupportedException(string.Format("Convertion from GraphicsUnit.{0} is not supported", graphics.PageUnit));
			}
			
			return ConvertValue(graphicsUnitValue, unitTypeConvertFrom, unitTypeConvertTo);
		}

		/// <summary>
		/// Converts specified measurement unit to graphics unit value using specified Graphics
		/// </summary>
		/// <param name="unitValue">Measurement to convert</param>
		/// <param name="graphics">Graphics to grab dpi information</param>
		/// <returns>Converted value assuming graphics unit type as in specified graphics</returns>
		/// <exception cref="NotSupportedException">If specified graphics has graphics unit type that is not supported for convertion</exception>
		public static double ConvertToGraphicsUnitValue(IMeasurementUnit unitValue, Graphics graphics)
		{
			if(graphics == null)
				throw new ArgumentNullException("graphics");
			
            // In pixel mode the result is in pixels at the horizontal dpi.
            if(graphics.PageUnit == System.Drawing.GraphicsUnit.Pixel)
            	return UnitPixel.ToPixel(unitValue, graphics.DpiX).Value;
            
            MeasurementUnitType unitTypeConvertTo = unitValue.UnitType;
			
			switch(graphics.PageUnit)
			{
				case GraphicsUnit.Display:
					unitTypeConvertTo = MeasurementUnitType.Display;
					break;
				case GraphicsUnit.Point:
					unitTypeConvertTo = MeasurementUnitType.Point;
					break;
				case GraphicsUnit.Inch:
					unitTypeConvertTo = MeasurementUnitType.Inch;
					break;
				case GraphicsUnit.Document:
					unitTypeConvertTo = MeasurementUnitType.Document;
					break;
				case GraphicsUnit.Millimeter:
					unitTypeConvertTo = MeasurementUnitType.Millimeter;
					break;
				default:
					throw new NotSupportedException(string.Format("Convertion to GraphicsUnit.{0} is not supported", graphics.PageUnit));
			}
			
			// The result is a plain number in the page unit of the drawing surface, for example
			// points when PageUnit is Point.
			return ConvertValue(unitValue, unitTypeConvertTo);
		}
		
		#region IClonable implementation
		
		object ICloneable.Clone()
		{
			// The cache is not copied and is rebuilt on first use.
			return new MeasurementUnit(this.Value, this.UnitType);
		}
		
		#endregion
		
		#region IComparable implementation
		
		/// <summary>
		/// Comparison is tolerant rather than exact, so two values that each equal a third may
		/// differ from each other. Sorting and equality are based on physical length, not on the
		/// stored unit type.
		/// </summary>
		public int CompareTo(object obj)
		{
			// Any object that is not an IMeasurementUnit, null included, throws instead of being
			// ordered.
			if(!(obj is IMeasurementUnit))
				throw new NotSupportedException("Comparing to specified object type is not supported");
			
			double internalValue = this.InternalValue;
			double valueInternalValue = 0;
			
			if(obj is MeasurementUnit)
				valueInternalValue = ((MeasurementUnit)obj).InternalValue;
			else
				valueInternalValue = ConvertToInternalUnits(((IMeasurementUnit)obj).Value, ((IMeasurementUnit)obj).UnitType);

				
			// Exact equality is checked first. This also covers two zeros, which the tolerance
			// formula below could not handle because it divides by the maximum.
			if(internalValue == valueInternalValue)
				return 0;
								
			if(Math.Abs(internalValue) < 1 && Math.Abs(valueInternalValue) < 1)
			{
				double maxAbsValue = Math.Max(Math.Abs(internalValue), Math.Abs(valueInternalValue));
				
				// When both values are below one internal unit, the tolerance shrinks with the
				// larger magnitude. For example, a maximum of 0.5 gives 9/(int)2000 = 0.0045, and
				// a maximum of 0.01 gives 9/100000 = 0.00009.
				if(Math.Abs(internalValue-valueInternalValue) < (9.0/(int)(1000.0/maxAbsValue)))
					return  0;
				
				if(internalValue <= valueInternalValue)
					return -1;
				return 1;
			}
			else
			{					
				// At or above one internal unit, values within 9 units of each other compare as
				// equal. For example, 1 mm (36000) and 36008 units compare equal.
				if(Math.Abs(internalValue-valueInternalValue) < 9)				
					return 0;
				
				if(internalValue <= valueInternalValue)
					return -1;
				return 1;
			}
		}
		
		#endregion
		
		#region object implementation
		
		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">measurement unit to test for equality.</param>
		/// <returns>true if this instance is the same type of object and has the same value as value; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Equality is physical length within the CompareTo tolerance, so 25.4 mm equals 1
			// inch.
			return obj != null && (obj as IMeasurementUnit) != null && this.CompareTo(obj) == 0;
		}
		
		public override int GetHashCode()
		{
			// Equals accepts lengths within the CompareTo tolerance, and chains of such steps join
			// every length to every other, so only a constant hash keeps equal values hashing alike.
			return 0;
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent uniferm resource string.
		/// </summary>
		/// <returns>A string with this instance value as uniform resource string.</returns>
		public override string ToString()
		{
			return TypeDescriptor.GetConverter(typeof(MeasurementUnit)).ConvertToString(this);
		}
		
		/// <summary>
		/// Converts the value of this instance to its equivalent uniferm resource string.
		/// </summary>
		/// <param name="culture">Indicating culture used to generate human readable string</param>
		/// <returns>A string with this instance value as uniform resource string.</returns>
		public string ToString(CultureInfo culture)
		{
			return TypeDescriptor.GetConverter(typeof(MeasurementUnit)).ConvertToString(null, culture, this);
		}
		
		#endregion
		
		#region convert operators
		
		public static implicit operator UnitMillimeter(MeasurementUnit unit)
		{
			// The value is converted to millimeters, so the result is the same length in a
			// different unit.
			return new UnitMillimeter(MeasurementUnit.ConvertValueToMillimeter(unit.Value, unit.UnitType));
		}
		
		public static implicit operator MeasurementUnit(UnitMillimeter unit)
		{
			return new MeasurementUnit(unit.Value, unit.UnitType);
		}
		
		public static implicit operator UnitInch(MeasurementUnit unit)
		{
			return new UnitInch(MeasurementUnit.ConvertValueToInch(unit.Value, unit.UnitType));
		}
		
		public static implicit operator MeasurementUnit(UnitInch unit)
		{
			return new MeasurementUnit(unit.Value, unit.UnitType);
		}
		#endregion
		
		#region comparizon operators
		
		public static bool operator==(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			// A boxed struct is never null, so only the IMeasurementUnit side can actually be null
			// in these operators. The other side is rebuilt as a MeasurementUnit so that the
			// tolerant CompareTo is used.
			return (((object)unit1 == null) && (unit2 == null)) || (((object)unit1 != null) && (unit2 != null) && unit1.Equals(new MeasurementUnit(unit2.Value, unit2.UnitType)));
		}
		
		public static bool operator==(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((unit1 == null) && ((object)unit2 == null))
				return true;
			
			if((unit1 == null) || ((object)unit2 == null))
				return false;

			MeasurementUnit unit = new MeasurementUnit(unit1.Value, unit1.UnitType);

			return unit.Equals(unit2);
		}
		
		public static bool operator==(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			return (((object)unit1 == null) && ((object)unit2 == null)) || (((object)unit1 != null) && ((object)unit2 != null) && unit1.Equals(unit2));
		}
		

		public static bool operator!=(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			if(((object)unit1 == null) && (unit2 == null))
				return false;
				
			return (((object)unit1 == null) || (unit2 == null) || !unit1.Equals(new MeasurementUnit(unit2.Value, unit2.UnitType)));
		}
		
		public static bool operator!=(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((unit1 == null) && ((object)unit2 == null))
				return false;
			
			if((unit1 == null) || ((object)unit2 == null))
				return true;

			MeasurementUnit unit = new MeasurementUnit(unit1.Value, unit1.UnitType);
			return !unit.Equals(unit2);
		}
		
		public static bool operator!=(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			if(((object)unit1 == null) && ((object)unit2 == null))
				return false;
				
			return (((object)unit1 == null) || ((object)unit2 == null) || !unit1.Equals(unit2));
		}
		
		
		public static bool operator<(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			if((object)unit1 == null)
				return false;
				
			// A null right operand counts as smaller than any value, so the result is true.
			return ((unit2 == null) || (unit1.CompareTo(new MeasurementUnit(unit2.Value, unit2.UnitType)) == -1));
		}
		
		public static bool operator<(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if(unit1 == null)
				return false;
				
			if((object)unit2 == null)
				return true;

			MeasurementUnit unit = new MeasurementUnit(unit1.Value, unit1.UnitType);
			return unit.CompareTo(unit2) == -1;
		}
		
		public static bool operator<(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((object)unit1 == null)
				return false;
				
			return (((object)unit2 == null) || (unit1.CompareTo(unit2) == -1));
		}
		
		
		public static bool operator>(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			if((object)unit1 == null)
				return false;
				
			return ((unit2 == null) || (unit1.CompareTo(new MeasurementUnit(unit2.Value, unit2.UnitType)) == 1));
		}
		
		public static bool operator>(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if(unit1 == null)
				return false;
				
			if((object)unit2 == null)
				return true;

			MeasurementUnit unit = new MeasurementUnit(unit1.Value, unit1.UnitType);
			return unit.CompareTo(unit2) == 1;
		}
		
		public static bool operator>(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((object)unit1 == null)
				return false;
				
			return (((object)unit2 == null) || (unit1.CompareTo(unit2) == 1));
		}
				
		
		public static bool operator<=(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			// Here a null operand counts as the smallest value, which is the opposite of the rule
			// used in the < and > operators above.
			if((object)unit1 == null)
				return true;
				
			if(unit2 == null)
				return false;

			return unit1.CompareTo(new MeasurementUnit(unit2.Value, unit2.UnitType)) <= 0;
		}
		
		public static bool operator<=(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if(unit1 == null)
				return true;

			if((object)unit2 == null)
				return false;
				
			MeasurementUnit unit = new MeasurementUnit(unit1.Value, unit1.UnitType);
			return unit.CompareTo(unit2) <= 0;
		}
		
		public static bool operator<=(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((object)unit1 == null)
				return true;

			if((object)unit2 == null)
				return false;
				
			return unit1.CompareTo(new MeasurementUnit(unit2.Value, unit2.UnitType)) <= 0;
		}
		
		
		public static bool operator>=(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			// A null right operand makes >= true before the left operand is checked.
			if(unit2 == null)
				return true;
				
			if((object)unit1 == null)
				return false;

			return unit1.CompareTo(unit2) >= 0;
		}
		
		public static bool operator>=(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((object)unit2 == null)
				return true;

			if(unit1 == null)
				return false;
				
			MeasurementUnit unit = new MeasurementUnit(unit1.Value, unit1.UnitType);
			return unit.CompareTo(unit2) >= 0;
		}
		
		public static bool operator>=(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((object)unit2 == null)
				return true;

			if((object)unit1 == null)
				return false;

			return unit1.CompareTo(unit2) >= 0;
		}
		#endregion
		
		#region add/subtract operators
		
		public static MeasurementUnit operator+(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			if((object)unit1 == null)
				throw new ArgumentNullException("unit1");
				
			if(unit2 == null)
				throw new ArgumentNullException("unit2");

			return unit1.AddValue(unit2);
		}
		
		public static MeasurementUnit operator+(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if(unit1 == null)
				throw new ArgumentNullException("unit1");
				
			if((object)unit2 == null)
				throw new ArgumentNullException("unit2");

			// The left operand is added to the right one, so the result takes the unit type of the
			// MeasurementUnit on the right.
			return unit2.AddValue(unit1);
		}
		
		public static MeasurementUnit operator+(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((object)unit1 == null)
				throw new ArgumentNullException("unit1");
				
			if((object)unit2 == null)
				throw new ArgumentNullException("unit2");

			return unit1.AddValue(unit2);
		}
		
		
		public static MeasurementUnit operator-(MeasurementUnit unit1, IMeasurementUnit unit2)
		{
			if((object)unit1 == null)
				throw new ArgumentNullException("unit1");
				
			if(unit2 == null)
				throw new ArgumentNullException("unit2");
				
			return unit1.SubtractValue(unit2);
		}
		
		public static MeasurementUnit operator-(IMeasurementUnit unit1, MeasurementUnit unit2)
		{
			if(unit1 == null)
				throw new ArgumentNullException("unit1");
				
			if((object)unit2 == null)
				throw new ArgumentNullException("unit2");

			// The left operand is copied into a MeasurementUnit so that the result keeps the left
			// operand's unit type.
			MeasurementUnit unit = new MeasurementUnit(unit1.Value, unit1.UnitType);
			return unit.SubtractValue(unit2);
		}
		
		public static MeasurementUnit operator-(MeasurementUnit unit1, MeasurementUnit unit2)
		{
			if((object)unit1 == null)
				throw new ArgumentNullException("unit1");
				
			if((object)unit2 == null)
				throw new ArgumentNullException("unit2");

			return unit1.SubtractValue(unit2);
		}
		
		
		#endregion
		#region divide/multiplexor operators
		
		public static MeasurementUnit operator/(MeasurementUnit unit, double denominator)
		{
			if((object)unit == null)
				throw new ArgumentNullException("unit");

			return unit.DivideValue(denominator);
		}
		
		public static MeasurementUnit operator/(MeasurementUnit unit, MeasurementUnit denominator)
		{
			if((object)unit == null)
				throw new ArgumentNullException("unit");
				
			if((object)denominator == null)
				throw new ArgumentNullException("denominator");

			// The denominator is expressed in the left operand's unit type before dividing.
			double denominatorValue = MeasurementUnit.ConvertValue(denominator, unit.UnitType);
			
			return unit.DivideValue(denominatorValue);
		}
		
		
		public static MeasurementUnit operator*(MeasurementUnit unit, double multiplexor)
		{
			if((object)unit == null)
				throw new ArgumentNullException("unit");

			return unit.MultiplyValue(multiplexor);
		}
		
		public static MeasurementUnit operator*(double multiplexor, MeasurementUnit unit)
		{
			if((object)unit == null)
				throw new ArgumentNullException("unit");

			return unit.MultiplyValue(multiplexor);
		}
		
		public static MeasurementUnit operator*(MeasurementUnit unit, MeasurementUnit multiplexor)
		{
			if((object)unit == null)
				throw new ArgumentNullException("unit");
				
			if((object)multiplexor == null)
				throw new ArgumentNullException("multiplexor");
			
			double multiplexorValue = MeasurementUnit.ConvertValue(multiplexor, unit.UnitType);
			
			return unit.MultiplyValue(multiplexorValue);
		}
		
		
		
		
		#endregion
		
		
		#region unary operator
		
		public static MeasurementUnit operator-(MeasurementUnit unit)
		{
			if((object)unit == null)
				throw new ArgumentNullException("unit");
				
			// The value is negated in its own unit type without conversion.
			return new MeasurementUnit(-unit.Value, unit.UnitType);
		}
		
		#endregion
	}
	
}
