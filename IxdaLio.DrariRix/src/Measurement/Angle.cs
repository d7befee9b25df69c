/*
 * Represents an angle as a number plus a unit, degrees or radians. The constructor and the Value
 * setter normalize it into one turn, 0 up to but not including 360 degrees. Arithmetic converts
 * the other operand into this angle's unit, computes in decimal, and builds a new Angle so the
 * result is normalized again. Comparison and equality allow a tolerance of Epsilon, compare raw
 * values when units match and degrees otherwise. Text conversion in both directions goes through
 * the AngleConverter named on the type.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix.Measurement
{
	[ TypeConverter(typeof(AngleConverter))
	]
	public struct Angle : IComparable
	{
		/// <summary>
		/// Tolerance used by CompareTo on raw values when units match and on degrees otherwise: 10
		/// and 10.0009 degrees compare as equal.
		/// </summary>
		public const double Epsilon = 0.0009999;

		public static readonly Angle Empty = new Angle(0, AngleUnitType.Degree);

		public static readonly Angle Degree0 = new Angle(0, AngleUnitType.Degree);
		public static readonly Angle Degree15 = new Angle(15, AngleUnitType.Degree);
		public static readonly Angle Degree30 = new Angle(30, AngleUnitType.Degree);
		public static readonly Angle Degree45 = new Angle(45, AngleUnitType.Degree);
		public static readonly Angle Degree60 = new Angle(60, AngleUnitType.Degree);
		public static readonly Angle Degree75 = new Angle(75, AngleUnitType.Degree);
		public static readonly Angle Degree90 = new Angle(90, AngleUnitType.Degree);
		public static readonly Angle Degree105 = new Angle(105, AngleUnitType.Degree);
		public static readonly Angle Degree120 = new Angle(120, AngleUnitType.Degree);
		public static readonly Angle Degree135 = new Angle(135, AngleUnitType.Degree);
		public static readonly Angle Degree150 = new Angle(150, AngleUnitType.Degree);
		public static readonly Angle Degree165 = new Angle(165, AngleUnitType.Degree);
		public static readonly Angle Degree180 = new Angle(180, AngleUnitType.Degree);
		public static readonly Angle Degree195 = new Angle(195, AngleUnitType.Degree);
		public static readonly Angle Degree210 = new Angle(210, AngleUnitType.Degree);
		public static readonly Angle Degree225 = new Angle(225, AngleUnitType.Degree);
		public static readonly Angle Degree240 = new Angle(240, AngleUnitType.Degree);
		public static readonly Angle Degree255 = new Angle(255, AngleUnitType.Degree);
		public static readonly Angle Degree270 = new Angle(270, AngleUnitType.Degree);
		public static readonly Angle Degree285 = new Angle(285, AngleUnitType.Degree);
		public static readonly Angle Degree300 = new Angle(300, AngleUnitType.Degree);
		public static readonly Angle Degree315 = new Angle(315, AngleUnitType.Degree);
		public static readonly Angle Degree330 = new Angle(330, AngleUnitType.Degree);
		public static readonly Angle Degree345 = new Angle(345, AngleUnitType.Degree);
		/// <summary>
		/// The constructor normalizes this to a Value of 0, so it holds the same number as Degree0.
		/// </summary>
		public static readonly Angle Degree360 = new Angle(360, AngleUnitType.Degree);

		private double angle;
		private AngleUnitType type;

		/// <summary>
		/// Normalizes on construction: new Angle(400, Degree) holds 40, and new Angle(-30, Degree)
		/// holds 330.
		/// </summary>
		public Angle(double angleValue, AngleUnitType angleUnitType)
		{
			angle = angleValue;
			type = angleUnitType;
			
			AdjustValue();
		}

		[Browsable(false)]
		public bool IsEmpty {
			get {
				// True only when the degree value rounds to a multiple of 360 and lies within
				// Epsilon of 0, 360 or -360: 359.9995 counts as empty, 0.5 does not.
				return (int) Math.Round(this.Degree) % 360 == 0
						&& (Math.Abs(this.Degree) <= Epsilon 
						|| Math.Abs(this.Degree - 360) <= Epsilon
						|| Math.Abs(this.Degree + 360) <= Epsilon);
			}
		}

		[ Description("Angle value")
		]
		public double Value {
			get {
				return angle;
			}
			set {
				// Only a changed value is renormalized; assigning 370 to a degree angle leaves 10.
				if (angle != value) {
					angle = value;
					AdjustValue();					
				}
			}
		}

		[ Description("Angle unit type"),
		  DefaultValue(AngleUnitType.Degree)
		]
		public AngleUnitType UnitType {
			get {
				return type;
			}
			// Changing the unit neither converts nor renormalizes the stored number: 90 degrees
			// relabeled as Radian becomes 90 radians.
			set {
				type = value;
			}
		}

		[ Recordable(false),
		 Browsable(false)
		]
		public double Degree {
			get {
				return ConvertValue(angle, type, AngleUnitType.Degree);
			}
			set {
				// Converts into the current unit and stores the result directly, without the
				// normalization the constructor and Value setter apply.
				angle = ConvertValue(value, AngleUnitType.Degree, type);
			}
		}

		[ Recordable(false),
		 Browsable(false)
		]
		public double Radian {
			get {
				return ConvertValue(angle, type, AngleUnitType.Radian);
			}
			set {
				angle = ConvertValue(value, AngleUnitType.Radian, type);
			}
		}

		private void AdjustValue()
		{
			bool adjustedValue = false;
			// Normalization works in degrees whatever the unit and converts back: a radian angle
			// of 7 becomes 7 - 2π, about 0.717.
			double convertedAngle = ConvertValue(this, AngleUnitType.Degree);

			if (convertedAngle < 0) {
				// For negative input the remainder is shifted by one full turn: -30 gives 330, and
				// -400 gives -40 + 360 = 320.
				convertedAngle = convertedAngle % 360;
				if (convertedAngle < 0) convertedAngle += 360;
				adjustedValue = true;
			} else if (convertedAngle >= 360) {
				// Removes whole turns counted from the rounded value: 400 gives 400 - 360 * 1 =
				// 40, and 725 gives 725 - 720 = 5.
				convertedAngle = convertedAngle - 360 * ((int) Math.Round(convertedAngle) / 360);
				adjustedValue = true;
			}

			if (adjustedValue) {
				// Only a value that needed adjusting is rewritten, so an in-range angle keeps its
				// exact stored number.
				angle = ConvertValue(convertedAngle, AngleUnitType.Degree, UnitType);
			}
		}

		public Angle AddValue(double angleValue)
		{
			// Decimal arithmetic keeps sums such as 0.1 + 0.2 at exactly 0.3 before converting
			// back; values outside the decimal range make the cast throw OverflowException.
			return new Angle((double) ((decimal) angle + (decimal) angleValue), type);
		}

		public Angle AddValue(double angleValue, AngleUnitType angleUnitType)
		{
			// The argument is converted into this angle's unit first: adding 180 degrees to a
			// radian angle adds π.
			return AddValue(ConvertValue(angleValue, angleUnitType, type));
		}

		public Angle AddValue(Angle angle)
		{
			// Same units add raw values; otherwise the other angle is read in this angle's unit,
			// so 90 degrees plus π/2 radians gives 180 degrees.
			if (angle.UnitType == this.UnitType)
				return AddValue(angle.Value);
			else {
				switch (this.UnitType) {
					case AngleUnitType.Degree:
						return AddValue(angle.Degree);
					case AngleUnitType.Radian:
						return AddValue(angle.Radian);
					default:
						throw new NotImplementedException(string.Format("Support for AngleUnitType.{0} is not implemented", this.UnitType));
				}
			}
		}

		public Angle SubtractValue(double angleValue)
		{
			// The sum is normalized by the constructor: 10 degrees minus 30 gives -20, stored as
			// 340.
			return AddValue(-angleValue);
		}

		public Angle SubtractValue(double angleValue, AngleUnitType angleUnitType)
		{
			return AddValue(-angleValue, angleUnitType);
		}

		public Angle SubtractValue(Angle angle)
		{
			// The negated angle is itself normalized, so subtracting 30 degrees adds 330, and 10 +
			// 330 = 340 matches the result of SubtractValue(30).
			return AddValue(new Angle(-angle.Value, angle.UnitType));
		}

		public Angle DivideValue(double denominator)
		{
			// Zero is rejected before the decimal division, which would otherwise throw
			// DivideByZeroException.
			if (denominator == 0) {
				throw new ArgumentException("Denominator must not be zero!", "denominator");
			}

			// The quotient is renormalized: 90 degrees divided by 0.2 gives 450, stored as 90.
			return new Angle((double) ((decimal) angle / (decimal) denominator), type);
		}

		public Angle MultiplyValue(double multiplexor)
		{
			// Products wrap into one turn as well: 200 degrees times 2 gives 400, stored as 40.
			return new Angle((double) ((decimal) angle * (decimal) multiplexor), type);
		}

	#region Parsing

		public static Angle Parse(string valueToParse)
		{
			// Delegates to the converter named by the TypeConverter attribute; the accepted text
			// format is defined there.
			return (Angle) TypeDescriptor.GetConverter(typeof(Angle)).ConvertFromString(valueToParse);
		}

		public static Angle Parse(string valueToParse, CultureInfo culture)
		{
			return (Angle) TypeDescriptor.GetConverter(typeof(Angle)).ConvertFromString(null, culture, valueToParse);
		}

		/// <summary>
		/// Only Degree and Radian have short names; any other unit value throws
		/// NotImplementedException.
		/// </summary>
		public static string UnitTypeShortName(AngleUnitType angleUnitType)
		{
			switch (angleUnitType) {
				case AngleUnitType.Degree:		return "deg";
				case AngleUnitType.Radian:		return "rad";

				default:
					throw new NotImplementedException(string.Format("Support for AngleUnitType.{0} is not implemented", angleUnitType));
			}
		}

		public static string UnitTypeName(AngleUnitType angleUnitType)
		{
			return angleUnitType.ToString();
		}

		public static double ConvertValue(Angle angle, AngleUnitType angleUnitTypeConvertTo)
		{
			switch (angleUnitTypeConvertTo) {
				case AngleUnitType.Degree:
					return angle.Degree;
				case AngleUnitType.Radian:
					return angle.Radian;
				default:
					throw new NotImplementedException(string.Format("Support for AngleUnitType.{0} is not implemented", angleUnitTypeConvertTo));
			}
		}

		public static double ConvertValue(double angleValue, AngleUnitType angleUnitTypeConvertFrom, AngleUnitType angleUnitTypeConvertTo)
		{
			// Equal units return the value untouched; otherwise a single conversion through
			// decimal, so 180 degrees gives π and π radians gives about 180.
			if (angleUnitTypeConvertFrom == angleUnitTypeConvertTo) {
				return angleValue;
			} else {
				switch (angleUnitTypeConvertFrom) {
					case AngleUnitType.Degree:
						return (double) ((decimal) (angleValue * Math.PI) / 180);

					case AngleUnitType.Radian:
						return (double) ((decimal) (angleValue * 180) / (decimal) Math.PI);

					default:
						throw new NotImplementedException(string.Format("Support for AngleUnitType.{0} is not implemented", angleUnitTypeConvertFrom));
				}
			}
		}

	#endregion

	#region IComparable Members

		public int CompareTo(object obj)
		{
			double valueAngleToCompare = 0;
			double valueAngleToBeCompared = 0;

			// Only another Angle can be compared; anything else, including null, throws
			// NotSupportedException.
			if (!(obj is Angle)) {
				throw new NotSupportedException("Comparing to specified object type is not supported");
			}
			
			Angle angleToCompare = (Angle) obj;

			// Mixed units are compared in degrees, so 90 degrees and π/2 radians compare as 0.
			if (this.UnitType == angleToCompare.UnitType) {	// compare in appropriate unit type

				valueAngleToCompare	 = this.Value;
				valueAngleToBeCompared = ((Angle)obj).Value;

			} else {										// compare in degree unit type
				
				valueAngleToCompare	 = this.Degree;		
				valueAngleToBeCompared = ((Angle)obj).Degree;
			}

			if (valueAngleToCompare < 0) 	valueAngleToCompare = 360 + valueAngleToCompare;
			if (valueAngleToBeCompared < 0) valueAngleToBeCompared = 360 + valueAngleToBeCompared;

			if (Math.Abs(valueAngleToCompare - valueAngleToBeCompared) <= Epsilon) {
				return 0;
			} else if (valueAngleToCompare <= valueAngleToBeCompared) {
 				return -1;
			} else {
				return 1;
			}			
		}		
		
	#endregion

	#region Object Equality

		public override bool Equals(object obj)
		{
			// Testing the type first keeps CompareTo from throwing, so Equals returns false for
			// non-Angle arguments.
			return obj != null && obj is Angle && CompareTo(obj) == 0;
		}

		public override int GetHashCode()
		{
			// Equality is tolerance based and spans units, so only a constant hash stays
			// consistent with Equals.
			return 0;
		}

		public override string ToString()
		{
			return TypeDescriptor.GetConverter(typeof(Angle)).ConvertToString(this);
		}

		public string ToString(CultureInfo culture)
		{
			return TypeDescriptor.GetConverter(typeof(Angle)).ConvertToString(null, culture, this);
		}

		public static bool operator == (Angle angle1, Angle angle2)
		{
			return
				(angle1 == null && angle2 == null) ||
				(angle1 != null && angle2 != null && angle1.Equals(angle2));
		}

		public static bool operator != (Angle angle1, Angle angle2)
		{
			return
				!(angle1 == null && angle2 == null) &&
				(angle1 == null || angle2 == null || !angle1.Equals(angle2));
		}

		public static bool operator < (Angle angle1, Angle angle2)
		{
			// Strict comparisons test for exactly -1 or 1, so angles within Epsilon of each other
			// are neither less nor greater.
			return angle1.CompareTo(angle2) == -1;
		}

		public static bool operator > (Angle angle1, Angle angle2)
		{
			return angle1.CompareTo(angle2) == 1;
		}

		public static bool operator <= (Angle angle1, Angle angle2)
		{
			return angle1.CompareTo(angle2) <= 0;
		}

		public static bool operator >= (Angle angle1, Angle angle2)
		{
			return angle1.CompareTo(angle2) >= 0;
		}

		public static Angle operator + (Angle angle1, Angle angle2)
		{
			return angle1.AddValue(angle2);
		}

		public static Angle operator - (Angle angle1, Angle angle2)
		{
			return angle1.SubtractValue(angle2);
		}

		public static Angle operator / (Angle angle, double denominator)
		{
			return angle.DivideValue(denominator);
		}

		public static Angle operator * (Angle angle, double multiplexor)
		{
			return angle.MultiplyValue(multiplexor);
		}

		public static Angle operator - (Angle angle) 
		{
			// Negates, then normalizes through the constructor: -(30 degrees) is 330 degrees.
			return new Angle(-angle.Value, angle.UnitType);
		}

	#endregion  

	}
}
