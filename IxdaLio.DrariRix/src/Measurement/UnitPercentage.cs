using System;
using System.ComponentModel;
using System.Globalization;

namespace IxdaLio.DrariRix.Measurement
{
	/// <summary>
	/// Represents a percentage value
	/// </summary>	
	[TypeConverter(typeof(IxdaLio.DrariRix.Design.UnitPercentageConverter))]
	public struct UnitPercentage : IComparable
	{
		// Members.
		public const double			Epsilon = 0.000009999;
		public static readonly		UnitPercentage Empty;
		
		// Fields.
		private double percentage;
		
		/// <summary>
		/// The default constructor for UnitPercentage
		/// </summary>
		/// <param name="percentage">The percentage</param>
		public UnitPercentage( double percentage )
		{
			this.percentage = percentage;
		}
		
		/// <summary>
		/// Like units divide their raw values; mixed units are compared in millimetres. The result
		/// is a ratio, so 50 mm over 200 mm gives 0.25, not 25. A zero denominator gives infinity
		/// or NaN rather than an exception.
		/// </summary>
		public UnitPercentage( IMeasurementUnit numerator, IMeasurementUnit denominator )
		{
			if ( numerator.UnitType == denominator.UnitType )
			{
				percentage = numerator.Value / denominator.Value;
			}
			else
			{
				percentage = numerator.Millimeter / denominator.Millimeter;
			}
		}
		
		/// <summary>
		///  Flag indicating if this unit value is empty.
		///  Empty means its value is zero, which is defined as "near" zero,
		///  since Computers are unable to represend real 0.0 values.
		/// </summary>
		[Browsable( false )]
		public bool IsEmpty
		{
			get
			{
				// Values within about 1e-5 of zero count as empty.
				return Math.Abs( percentage ) <= Epsilon;
			}
		}
		
		/// <summary>
		/// The percentage value
		/// </summary>
		[Browsable( false )]
		public double Value
		{
			get
			{
				return percentage;
			}
			set
			{
				percentage = value;
			}
		}
		
		/// <summary>
		/// Add the specified value to the current value without changing the unit of the unit value
		/// </summary>
		/// <param name="unitValue">The addition value</param>
		/// <returns>The result of the addition</returns>
		public UnitPercentage AddValue( double unitValue )
		{
			// The arithmetic goes through decimal to avoid binary rounding drift, for example 0.1
			// + 0.2 gives exactly 0.3. A NaN, an infinity, or a magnitude above about 7.9e28 makes
			// the decimal conversion throw OverflowException.
			return new UnitPercentage( (double)( (decimal)percentage + (decimal)unitValue ) );
		}
		
		/// <summary>
		/// Subtract the specified value from the current value without changing the unit of the unit value
		/// </summary>
		/// <param name="unitValue">The subtraction value</param>
		/// <returns>The result of the subtraction</returns>
		public UnitPercentage SubtractValue( double unitValue )
		{
			return AddValue( -unitValue );
		}
		
		/// <summary>
		/// Divides the specified value without changing the unit of the unit value
		/// </summary>
		/// <param name="denominator">The denominator value</param>
		/// <returns>The result of the division</returns>
		/// <exception cref="ArgumentException">Thrown if denominator is equal to zero</exception>
		public UnitPercentage DivideValue( double denominator )
		{
			// Only an exact zero is rejected; a tiny nonzero denominator can still overflow the
			// decimal result.
			if ( denominator == 0.0 )
				throw new ArgumentException( "Denominator must not be zero!", "denominator" );
			
			return new UnitPercentage( (double)( (decimal)percentage / (decimal)denominator ) );
		}
		
		/// <summary>
		/// Multiply the specified factor to the current value without changing the unit of the unit value
		/// </summary>
		/// <param name="multiplexor">The multiplication factor</param>
		/// <returns>The result of the multiplication</returns>
		public UnitPercentage MultiplyValue( double multiplexor )
		{
			return new UnitPercentage( (double)( (decimal)percentage * (decimal)multiplexor ) );
		}
		
		/// <summary>
		/// Parse the specified string into an UnitPercentage instance
		/// </summary>
		/// <param name="valueToParse">The string to parse</param>
		/// <returns>The resulting UnitPercentage instance</returns>
		/// <exception cref="NotSupportedException">Thrown if the string cannot be parsed</exception>
		public static UnitPercentage Parse ( string valueToParse )
		{
			TypeConverter c = TypeDescriptor.GetConverter( typeof( UnitPercentage ) );
			return (UnitPercentage)c.ConvertFromString( valueToParse );
		}

		/// <summary>
		/// Parse the specified string into an UnitPercentage instance
		/// </summary>
		/// <param name="valueToParse">The string to parse</param>
		/// <param name="culture">The culture info to use</param>
		/// <returns>The resulting UnitPercentage instance</returns>
		/// <exception cref="NotSupportedException">Thrown if the string cannot be parsed</exception>
		public static UnitPercentage Parse ( string valueToParse, CultureInfo culture )
		{
			TypeConverter c = TypeDescriptor.GetConverter( typeof( UnitPercentage ) );
			return (UnitPercentage)c.ConvertFromString( null, culture, valueToParse );
		}
		    
		///<summary>
		/// compare the object to the current unit percentage.
		/// returns -1 if the current unit percentage is smaller,
		///            0 if both are the same.
		///            1 if the current unit percentage is larger
		///</summary>
		///<exception cref="NotSupportedException"/>
		public int CompareTo(object obj)
		{
			if (!(obj is UnitPercentage))
				throw new NotSupportedException("Comparing to specified object type is not supported");
			// Values within Epsilon compare equal here, yet Equals uses exact equality. So
			// CompareTo can return 0 while == is false.
			if (Math.Abs(Value - ((UnitPercentage)obj).Value) <= Epsilon)
				return 0;
			if (Value <= ((UnitPercentage)obj).Value)
				return -1;
			return 1;
		}
		
		/// <summary>
		/// Compare two UnitPercentages based on their values as a floating point value
		/// </summary>
		/// <param name="obj">The object to compare with</param>
		/// <returns>True if the represented value is the same, otherwise false</returns>
		public override bool Equals ( object obj )
		{
			if ( obj != null && obj is UnitPercentage )
			{
				UnitPercentage percentage = (UnitPercentage)obj;
				return ( this.Value == percentage.Value );	
			}

			return false;
		}
		
		public override int GetHashCode()
		{
			return ( Value.GetHashCode() );
		}
		
		/// <summary>
		/// Convert the UnitPercentage instance to a string
		/// </summary>
		/// <returns>A string representation of the UnitPercentage instance in the current culture</returns>
		public override string ToString()
		{
			TypeConverter c = TypeDescriptor.GetConverter( typeof( UnitPercentage ) );
			return c.ConvertToString( this );	
		}

		/// <summary>
		/// Convert the UnitPercentage instance to a string
		/// </summary>
		/// <param name="culture">The culture info to use</param>
		/// <returns>A string representation of the UnitPercentage instance</returns>
		public string ToString ( CultureInfo culture )
		{
			TypeConverter c = TypeDescriptor.GetConverter( typeof( UnitPercentage ) );
			return c.ConvertToString( null, culture, this );	
		}
		
		public static explicit operator UnitPercentage ( double unitValue )
		{
			return new UnitPercentage( unitValue );
		}

		public static explicit operator UnitPercentage ( float unitValue )
		{
			return new UnitPercentage( (double)unitValue );
		}

		public static explicit operator UnitPercentage ( int unitValue )
		{
			return new UnitPercentage( (double)unitValue );
		}

		public static explicit operator int ( UnitPercentage unit )
		{
			return (int)unit.Value;
		}

		public static explicit operator float ( UnitPercentage unit )
		{
			return (float)unit.Value;
		}

		public static explicit operator double ( UnitPercentage unit )
		{
			return (double)unit.Value;
		}

		public static bool operator == ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			// A struct boxed to object is never null, so these checks always fall through to
			// Equals.
			if ( unit1 as Object == null && unit2 as Object == null )
				return true;
			if ( unit1 as Object == null || unit2 as Object == null )
				return false;
			return unit1.Equals( unit2 );
		}
		
		public static bool operator != ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			if ( unit1 as Object == null && unit2 as Object == null )
				return false;
			if ( unit1 as Object == null || unit2 as Object == null )
				return true;
			return !unit1.Equals( unit2 );
		}

		public static bool operator < ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			return ( unit1.CompareTo( unit2 ) == -1 );
		}

		public static bool operator > ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			return ( unit1.CompareTo( unit2 ) == 1 );
		}

		public static bool operator <= ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			return ( unit1.CompareTo( unit2 ) <= 0 );
		}

		public static bool operator >= ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			return ( unit1.CompareTo( unit2 ) >= 0 );
		}
		
		/// <summary>
		/// Unlike AddValue, + and - use plain double arithmetic, without the decimal rounding.
		/// </summary>
		public static UnitPercentage operator + ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			return new UnitPercentage( (double)unit1.Value + (double)unit2.Value );
		}

		public static UnitPercentage operator - ( UnitPercentage unit1, UnitPercentage unit2 )
		{
			return new UnitPercentage( (double)unit1.Value - (double)unit2.Value ); 
		}
		
		public static UnitPercentage operator / ( UnitPercentage unit, double denominator )
		{
			return unit.DivideValue( denominator );
		}

		public static UnitPercentage operator * ( UnitPercentage unit, double multiplexor )
		{
			return unit.MultiplyValue( multiplexor );
		}
		
		public static UnitPercentage operator - ( UnitPercentage unit )
		{
			return new UnitPercentage( -unit.Value );
		}
		
		static UnitPercentage()
		{
			Empty = new UnitPercentage( 0.0 );
		}

	}

}
