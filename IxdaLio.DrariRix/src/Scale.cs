using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix {

	/// <summary>
	/// Represents a scale that is defined by a ratio between scaled and original measurement units.
	/// </summary>
	[DefaultProperty("Value")]
	[TypeConverter(typeof(ScaleConverter))]
	public class Scale: IComparable, ICloneable, IInlineSerialization {
		/// <summary>
		/// A small value that allows comparing that treats a very small difference between two values as none (prevents rounding errors).
		/// </summary>
		public const double Epsilon = 0.0000009999;
		
		#region IInlineSerialization Instance Members
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;
		#endregion

		private IMeasurementUnit originalUnit;
		/// <summary>
		/// Cached ratio of scaled to original; zero means not yet computed, so Value recomputes it
		/// lazily on first read.
		/// </summary>
		private double scale;
		private IMeasurementUnit scaledUnit;


		/// <summary>
		/// Constructor.
		/// </summary>
		public Scale() {
			originalUnit = MeasurementUnit.Empty;
			scaledUnit = MeasurementUnit.Empty;
			scale = 0;
		}

		#region IInlineSerialization Construction
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private Scale(
			StructuredDeserializationArchive archive
		) {}
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="scaledUnit"></param>
		/// <param name="originalUnit"></param>
		public Scale(IMeasurementUnit scaledUnit, IMeasurementUnit originalUnit) {
			if (originalUnit.Value == 0) {
				throw new ArgumentException("Zero original value is not allowed for the scale object!");
			}
			this.originalUnit = originalUnit;
			this.scaledUnit = scaledUnit;
			scale = 0;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="scaledUnit"></param>
		/// <param name="originalUnit"></param>
		public Scale(double scaledUnit, double originalUnit) {
			if (originalUnit == 0) {
				throw new ArgumentException("Zero original value is not allowed for the scale object!");
			}

			this.originalUnit = new UnitMillimeter(originalUnit);
			this.scaledUnit = new UnitMillimeter(scaledUnit);
			scale = 0;
		}

		/// <summary>
		/// Decimal division reduces binary rounding: for 1 and 3 in one unit type it gives 0.333...
		/// from a decimal quotient before the cast back to double.
		/// </summary>
		private double CalculateScaleValue() {
			// if units are compatible then just calculate value using their numeric value
			// (to impricice binary arithmetics)
			if (originalUnit.UnitType == scaledUnit.UnitType) {
				// Same unit type, so raw values divide directly; 1 cm : 50 cm gives 0.02 without a
				// millimeter conversion.
				return (double)((decimal)scaledUnit.Value
				     / (decimal)originalUnit.Value);
			}
			// if units are incompatible then calculate value using millimeter values
			return (double)((decimal)scaledUnit.Millimeter
			     / (decimal)originalUnit.Millimeter);
		}

		/// <summary>
		/// Creates and returns a deep copy of the object.
		/// </summary>
		/// <returns></returns>
		public object Clone() {
			return new Scale((IMeasurementUnit)scaledUnit.Clone(),
				(IMeasurementUnit)originalUnit.Clone());
		}

		/// <summary>
		/// The IComparable interface-member.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj) {
			// Only Scale is comparable; a null argument also lands here and throws rather than
			// returning a value.
			if (!(obj is Scale)) {
				throw new NotSupportedException("Comparing to specified object type is not supported");
			}
			double value1 = this.Value;
			double value2 = ((Scale)obj).Value;

			bool inverted = false;
			// Both values are tiny (for example 1:20000 gives 0.00005), where Epsilon would treat
			// them as equal, so the inverted ratios (20000 and 10000) are compared instead.
			if (value1 != 0 && value1 < 0.0001
				&& value2 != 0 && value2 < 0.0001) {
				inverted = true;
				value1 = Invert().Value;
				value2 = (((Scale)obj).Invert()).Value;
			}

			// Differences up to Epsilon count as equal, so 0.5 and 0.5000005 compare as 0.
			int result = Math.Abs(value1 - value2) <= Scale.Epsilon? 
								0: value1 > value2? 1: -1;
			// Inverting reverses the order, so the sign is flipped back to keep the result about
			// the original ratios.
			return inverted? -result: result;
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive) {
			archive.ReadVersion(1, 0, 0, 0);
			this.originalUnit = DomSerializationHelper.ReadMeasurementUnit(archive);
			this.scaledUnit = DomSerializationHelper.ReadMeasurementUnit(archive);
			this.scale = archive.ReadDouble();
		}

		/// <summary>
		/// Checks whether this object and the given one are representing the same numeric value and Type
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj) {
			if (null == obj) {
				return false;
			}
			// Equality is numeric within Epsilon, so 1 cm : 2 cm equals 5 mm : 10 mm even though
			// the units differ.
			return obj is Scale && CompareTo(obj) == 0;
		}

		/// <summary>
		/// Returns a number (hash code) that represents this object's value.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode() {
			// Hashing the exact double while Equals tolerates Epsilon means two equal scales can
			// still hash differently.
			return Value.GetHashCode();
		}

		/// <summary>
		/// Inverts the scale unit and returns a new object.
		/// </summary>
		/// <returns></returns>
		public Scale Invert() {
			// The swap turns a 1:100 scale into 100:1; the units are cloned so the new scale
			// shares no unit objects with this one.
			return new Scale((IMeasurementUnit)originalUnit.Clone(), (IMeasurementUnit)scaledUnit.Clone());
		}


		/// <summary>
		/// Checks whether a scale is equal to another scale.
		/// </summary>
		/// <param name="scale1"></param>
		/// <param name="scale2"></param>
		/// <returns>True if scales are equal; False otherwise</returns>
		public static bool operator == (Scale scale1, Scale scale2) {
			return (null == (object)scale1 && null == (object)scale2)
				|| (null != (object)scale1 && null != (object)scale2 && scale1.Equals(scale2));
		}

		/// <summary>
		/// Checks whether a scale is bigger than another scale.
		/// </summary>
		/// <param name="scale1"></param>
		/// <param name="scale2"></param>
		/// <returns>True if the first scale is bigger; False otherwise</returns>
		public static bool operator > (Scale scale1, Scale scale2) {
			// A non-null scale is greater than null, and null is never greater than anything.
			return (null != (object)scale1 && (null == (object)scale2 || scale1.CompareTo(scale2)==1));
		}

		/// <summary>
		/// Checks whether a scale is bigger or equal to another scale.
		/// </summary>
		/// <param name="scale1"></param>
		/// <param name="scale2"></param>
		/// <returns>True if the first scale is bigger or equal; False otherwise</returns>
		public static bool operator >= (Scale scale1, Scale scale2) {
			// Everything is at least null, including null itself.
			return (null == (object)scale2 || 
				(null != (object)scale1 && scale1.CompareTo(scale2)>=0));
		}

		/// <summary>
		/// Checks whether a scale is not equal to another scale.
		/// </summary>
		/// <param name="scale1"></param>
		/// <param name="scale2"></param>
		/// <returns>True if scales are not equal; False otherwise</returns>
		public static bool operator != (Scale scale1, Scale scale2) {
			// Two nulls are equal, so this returns false for them; one null and one non-null are
			// unequal.
			return (null != (object)scale1 || null != (object)scale2) 
				&& (null == (object)scale1 || null == (object)scale2 || !scale1.Equals(scale2));
		}

		/// <summary>
		/// Checks whether a scale is smaller than another scale.
		/// </summary>
		/// <param name="scale1"></param>
		/// <param name="scale2"></param>
		/// <returns>True if the first scale is smaller; False otherwise</returns>
		public static bool operator < (Scale scale1, Scale scale2) {
			// Null ranks below every non-null scale, but a non-null scale is never less than null
			// here.
			return (null != (object)scale2 && (null == (object)scale1 || scale1.CompareTo(scale2)==-1));
		}

		/// <summary>
		/// Checks whether a scale is smaller or equal to another scale.
		/// </summary>
		/// <param name="scale1"></param>
		/// <param name="scale2"></param>
		/// <returns>True if the first scale is smaller or equal; False otherwise</returns>
		public static bool operator <= (Scale scale1, Scale scale2) {
			// Null is at most anything, including null.
			return (null == (object)scale1 ||
				(null != (object)scale2 && scale1.CompareTo(scale2)<=0));
		}

		/// <summary>
		/// Converts a real (original) point to a scaled one.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Point2D OriginalToScaled(Point2D point) {
			// Exact comparison to 1: only a precisely 1:1 ratio skips the arithmetic and returns
			// the input unchanged.
			if (Value == 1) {
				// speed up obvious calculations
				return point;
			}
			return new Point2D(OriginalToScaled(point.X), OriginalToScaled(point.Y));
		}

		/// <summary>
		/// Converts a real (original) rectangle to a scaled one.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public Rectangle2D OriginalToScaled(Rectangle2D rect) {
			if (Value == 1) {
				// speed up obvious calculations
				return rect;
			}
			return new Rectangle2D(OriginalToScaled(rect.Location),
					OriginalToScaled(rect.Size));
		}

		/// <summary>
		/// Converts a real (original) size to a scaled one.
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		public Size2D OriginalToScaled(Size2D size) {
			if (Value == 1) {
				// speed up obvious calculations
				return size;
			}
			return new Size2D(OriginalToScaled(size.Width),
				OriginalToScaled(size.Height));
		}

		/// <summary>
		/// Converts a real (original) unit to a scaled one.
		/// </summary>
		/// <param name="unit"></param>
		/// <returns></returns>
		public IMeasurementUnit OriginalToScaled(IMeasurementUnit unit) {
			if (Value == 1) {
				// speed up obvious calculations
				return unit;
			}

			return OriginalToScaled(new MeasurementUnit(unit.Value, unit.UnitType));
		}

		/// <summary>
		/// Converts a real (original) unit to a scaled one.
		/// </summary>
		/// <param name="unit"></param>
		/// <returns></returns>
		public MeasurementUnit OriginalToScaled(MeasurementUnit unit) {
			if (Value == 1) {
				// speed up obvious calculations
				return unit;
			}

			double value = 0;
			MeasurementUnitType unitType = unit.UnitType;
			// if units are compatible then just calculate value using their numeric value
			// (to impricice binary arithmetics)
			if (originalUnit.UnitType == scaledUnit.UnitType) {
				// With matching unit types the ratio applies to the raw values; 200 at 1:100 gives
				// 200 * 1 / 100 = 2 in the input unit type.
				value = (double)((decimal)(unit.Value
					* scaledUnit.Value)
						/ (decimal)originalUnit.Value);
			} else {
			// if units are incompatible then calculate value using millimeter values

				value = (double)((decimal)(MeasurementUnit.ConvertValue(ScaledUnit, unitType)
					* unit.Value)
						/ (decimal)MeasurementUnit.ConvertValue(OriginalUnit, unitType));
			}
			return new MeasurementUnit(value, unitType);
		}

		/// <summary>
		/// Converts a real (original) point to a scaled one.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Point2D OriginalToScaled(Point2D point, Point2D origin) {
			if (Value == 1) {
				// speed up obvious calculations
				return point;
			}
			// Only the offset from origin is scaled, so the origin itself stays fixed; a point 100
			// right of origin at 1:10 ends 10 right of it.
			Size2D vector = new Size2D(point.X - origin.X, point.Y - origin.Y);
			Point2D result = origin;
			result.Offset((Point2D)OriginalToScaled(vector));
			return result;
		}

		/// <summary>
		/// Converts a real (original) rectangle to a scaled one.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public Rectangle2D OriginalToScaled(Rectangle2D rect, Point2D origin) {
			if (Value == 1) {
				// speed up obvious calculations
				return rect;
			}
			// Only the location is taken relative to origin; the size is scaled on its own since
			// it has no position.
			return new Rectangle2D(OriginalToScaled(rect.Location,origin),
					OriginalToScaled(rect.Size));
		}

		/// <summary>
		/// Parses the specified string to create a new scale.
		/// </summary>
		/// <param name="valueToParse"></param>
		/// <returns></returns>
		public static Scale Parse(string valueToParse) {
			return (Scale)TypeDescriptor.GetConverter(typeof(Scale)).ConvertFromString(valueToParse);
		}

		/// <summary>
		/// Parses the specified string to create a new scale.
		/// </summary>
		/// <param name="valueToParse"></param>
		/// <param name="defaultUnitType"></param>
		/// <returns></returns>
		public static Scale Parse(string valueToParse, MeasurementUnitType defaultUnitType) {
			TypeConverter converter = new ScaleConverter();
			// DefaultUnitType is set on a converter of this call's own, so the setting does not
			// carry over to later parses.
			if (converter is ScaleConverter) {
				((ScaleConverter)converter).DefaultUnitType = defaultUnitType;
			}
			return (Scale)converter.ConvertFromString(valueToParse);
		}

		/// <summary>
		/// Parses the specified string to create a new scale.
		/// </summary>
		/// <param name="valueToParse"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public static Scale Parse(string valueToParse, System.Globalization.CultureInfo culture) {
			return (Scale)TypeDescriptor.GetConverter(typeof(Scale)).ConvertFromString(null, culture, valueToParse);
		}

		/// <summary>
		/// Parses the specified string to create a new scale.
		/// </summary>
		/// <param name="valueToParse"></param>
		/// <param name="defaultUnitType"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public static Scale Parse(string valueToParse, MeasurementUnitType defaultUnitType,
			System.Globalization.CultureInfo culture) {
			TypeConverter converter = new ScaleConverter();
			if (converter is ScaleConverter) {
				((ScaleConverter)converter).DefaultUnitType = defaultUnitType;
			}
			return (Scale)converter.ConvertFromString(null, culture, valueToParse);
		}

		/// <summary>
		/// Converts a scaled point to a real (original) one.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Point2D ScaledToOriginal(Point2D point) {
			if (Value == 1) {
				// speed up obvious calculations
				return point;
			}
			return new Point2D(ScaledToOriginal(point.X), ScaledToOriginal(point.Y));
		}

		/// <summary>
		/// Converts a scaled rectangle to a real (original) one.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public Rectangle2D ScaledToOriginal(Rectangle2D rect) {
			if (Value == 1) {
				// speed up obvious calculations
				return rect;
			}
			return new Rectangle2D(ScaledToOriginal(rect.Location),
					ScaledToOriginal(rect.Size));
		}

		/// <summary>
		/// Converts a scaled size to a real (original) one.
		/// </summary>
		/// <param name="size"></param>
		/// <returns></returns>
		public Size2D ScaledToOriginal(Size2D size) {
			if (Value == 1) {
				// speed up obvious calculations
				return size;
			}
			return new Size2D(ScaledToOriginal(size.Width),
				ScaledToOriginal(size.Height));
		}

		/// <summary>
		/// Converts a scaled unit to a real (original) one.
		/// </summary>
		/// <param name="unit"></param>
		/// <returns></returns>
		public IMeasurementUnit ScaledToOriginal(IMeasurementUnit unit) {
			if (Value == 1) {
				// speed up obvious calculations
				return unit;
			}

			return ScaledToOriginal(new MeasurementUnit(unit.Value, unit.UnitType));
		}

		/// <summary>
		/// Converts a scaled unit to a real (original) one.
		/// </summary>
		/// <param name="unit"></param>
		/// <returns></returns>
		public MeasurementUnit ScaledToOriginal(MeasurementUnit unit) {
			if (Value == 1) {
				// speed up obvious calculations
				return unit;
			}

			double value = 0;
			MeasurementUnitType unitType = unit.UnitType;
			// if units are compatible then just calculate value using their numeric value
			// (to impricice binary arithmetics)
			if (originalUnit.UnitType == scaledUnit.UnitType) {
				// Inverse of the forward case: multiplies by the original value and divides by the
				// scaled one, so 2 at 1:100 gives 200.
				value = (double)((decimal)(unit.Value
					* originalUnit.Value)
						/ (decimal)scaledUnit.Value);
			} else {
			// if units are incompatible then calculate value using millimeter values
				value = (double)((decimal)(MeasurementUnit.ConvertValue(OriginalUnit, unitType)
					* unit.Value)
						/ (decimal)MeasurementUnit.ConvertValue(ScaledUnit, unitType));
			}
			return new MeasurementUnit(value, unitType);
		}

		/// <summary>
		/// Converts a scaled point to a real (original) one.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		public Point2D ScaledToOriginal(Point2D point, Point2D origin) {
			if (Value == 1) {
				// speed up obvious calculations
				return point;
			}
			Size2D vector = new Size2D(point.X - origin.X, point.Y - origin.Y);
			Point2D result = origin;
			result.Offset((Point2D)ScaledToOriginal(vector));
			return result;
		}

		/// <summary>
		/// Converts a scaled rectangle to a real (original) one.
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		public Rectangle2D ScaledToOriginal(Rectangle2D rect, Point2D origin) {
			if (Value == 1) {
				// speed up obvious calculations
				return rect;
			}
			return new Rectangle2D(ScaledToOriginal(rect.Location, origin),
					ScaledToOriginal(rect.Size));
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the object using the given archive.")]
		public virtual void Serialize(StructuredSerializationArchive archive) {
			// Field order must match Deserialize: version, original unit, scaled unit, cached
			// ratio.
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WriteMeasurementUnit(archive, OriginalUnit);
			DomSerializationHelper.WriteMeasurementUnit(archive, ScaledUnit);
			// The cached ratio is written as is, so a 0 here means it gets computed again after
			// reading.
			archive.Write(scale);
		}

		/// <summary>
		/// Converts the object to a text
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			return TypeDescriptor.GetConverter(typeof(Scale)).ConvertToString(this);
		}

		/// <summary>
		/// Converts the object to a text
		/// </summary>
		/// <param name="culture"></param>
		/// <returns></returns>
		public string ToString(System.Globalization.CultureInfo culture) {
			return TypeDescriptor.GetConverter(typeof(Scale)).ConvertToString(null, culture, this);
		}

        #region IInlineSerialization Instance Properties
        /// <summary>
		/// Provides access to deserializing.
		/// </summary>
        [Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }
        #endregion


		/// <summary>
		/// Retrieves a 1:1 predefined scale
		/// </summary>
		public static Scale NoScale {
			get {
				// Both values are wrapped as millimeters, giving a ratio of exactly 1 that takes
				// the conversion shortcuts.
				return new Scale(1, 1);
			}
		}

		/// <summary>
		/// Returns the original unit used in creating this scale.
		/// </summary>
		[Description("The original unit component of this scale, where scale value is defined as 'ScaledUnit : OriginalUnit'")]
        [Hookable(false)]
        public MeasurementUnit OriginalUnit {
			get {
				// Returns the stored instance when it already is a MeasurementUnit; otherwise a
				// new copy is built from value and unit type.
				if (originalUnit is MeasurementUnit) {
					return (MeasurementUnit)originalUnit;
				}
				return new MeasurementUnit(originalUnit.Value,
					originalUnit.UnitType);
			}
		}

		/// <summary>
		/// Returns the scaled unit used in creating this scale.
		/// </summary>
		[Description("The scaled unit component of this scale, where scale value is defined as 'ScaledUnit : OriginalUnit'")]
        [Hookable(false)]
        public MeasurementUnit ScaledUnit {
			get {
				if (scaledUnit is MeasurementUnit) {
					return (MeasurementUnit)scaledUnit;
				}
				return new MeasurementUnit(scaledUnit.Value,
					scaledUnit.UnitType);
			}
		}

		/// <summary>
		/// Retrieves the value of this scale used in scaling calculations.
		/// </summary>
		[Browsable(false)]
		public double Value {
			get {
				// Deserialize can load a zero ratio, and every constructor sets zero, so the first
				// read computes it here.
				if (scale == 0) {
					scale = CalculateScaleValue();
				}
				return scale;
			}
		}

	} // end of Scale class
}
