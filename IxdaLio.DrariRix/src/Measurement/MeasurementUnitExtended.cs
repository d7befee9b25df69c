namespace IxdaLio.DrariRix.Measurement
{
    #region Namespace imports
	using System;
	using System.ComponentModel;
	using System.Globalization;

	using IxdaLio.DrariRix.Design;
    #endregion

    /// <summary>
    /// A structure representing length in both relative and absolute units of measurement.
    /// </summary>
	[ TypeConverter(typeof(MeasurementUnitExtendedConverter)) ]
	public struct MeasurementUnitExtended : ICloneable {
        /// <summary>
        /// An empty structure (absolute 0m)
        /// </summary>
        public static readonly MeasurementUnitExtended Empty;

        static MeasurementUnitExtended() {
            // Empty is absolute zero, so IsAbsoluteValue is true for it.
            Empty = new MeasurementUnitExtended(MeasurementUnit.Empty);
        }

		/// <summary>
		/// Constructs a new MeasurementUnitExtended using an IMeasurementUnit object.
		/// </summary>
		/// <param name="unitValue">IMeasurementUnit object that determines the value.</param>
		public MeasurementUnitExtended(IMeasurementUnit unitValue) { 
			// A null unit would leave the value with no kind at all, so it is rejected.
			if (unitValue == null)
				throw new ArgumentNullException("unitValue");
            
            internalValue = unitValue;
		}

		
		/// <summary>
		/// Constructs a new MeasurementUnitExtended using a UnitPercentage object.
		/// </summary>
		/// <param name="unitValue">UnitPercentage that determines the value.</param>
		public MeasurementUnitExtended(UnitPercentage unitValue) { 
            internalValue = unitValue;
		}

        /// <summary>
        /// Returns whether this extended measurment unit is empty (either relative empty or absolute empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty {
            get {
                if (IsAbsoluteValue) return AbsoluteValue.IsEmpty;
                else return RelativeValue.IsEmpty;                
            }
        }

		/// <summary>
		/// Returns whether the value is expressed in absolute (measurement) units.
		/// </summary>
        [Browsable(false)]
		public bool IsAbsoluteValue {
			// Which kind of value this is depends only on the runtime type of internalValue;
			// an unset value counts as absolute zero, and anything else that is not an
			// IMeasurementUnit is treated as relative.
			get { return internalValue == null || internalValue is IMeasurementUnit; }
		}
        
		/// <summary>
		/// Gets or sets the absolute value of the extended measurement unit.  Cannot be set or 
        /// read if the value was not originally defined as a absolute value.
		/// </summary>
        [Description("Absolute value")]
        [Browsable(false)]
        [Recordable(false)]
        [System.Xml.Serialization.XmlIgnore]
		public MeasurementUnit AbsoluteValue {
			get {
				// Reading the absolute value of a percentage throws rather than converting, since
				// a percentage has no length until it is resolved against something.
				if (!IsAbsoluteValue) throw new InvalidOperationException("This object value is defined in relative units (percents)");
                // Other IMeasurementUnit implementations are copied into a new MeasurementUnit
                // with the same value and unit type.
                if (internalValue == null) return MeasurementUnit.Empty;
                if (internalValue is MeasurementUnit) return (MeasurementUnit)internalValue;
                else return new MeasurementUnit(((IMeasurementUnit)internalValue).Value, ((IMeasurementUnit)internalValue).UnitType);
			}
            // Setting either value replaces the stored one and so switches the kind between
            // absolute and relative.
            set { internalValue = value; }
		}

		
		/// <summary>
		/// Gets or sets the relative value of the extended measurement unit.  Cannot be set or 
        /// read if the value was not originally defined as a relative value.
		/// </summary>
        [Description("Relative value")]
        [Browsable(false)]
        [Recordable(false)]
        [System.Xml.Serialization.XmlIgnore]
		public UnitPercentage RelativeValue {
			get {
				if (IsAbsoluteValue) throw new InvalidOperationException("This object value is defined in absolute units (measurement units like inches or millimeters)");
				return (UnitPercentage)internalValue;
			}
            set { internalValue = value; }
		}

		
		/// <summary>
		/// Gets or sets the value of the extended measurement unit.  Cannot be set or 
        /// read if the value was not originally defined as either a relative or absolute value.
		/// </summary>
        [Description("Internal value")]
        [Browsable(false)]
		public object Value {
			get { return internalValue; }
			set {
                if (value == null) throw new ArgumentNullException("value");
                // Only absolute or percentage values are accepted, so the casts in AbsoluteValue
                // and RelativeValue hold for anything set here.
                if (!(value is IMeasurementUnit) && 
                    !(value is UnitPercentage))
                    throw new InvalidOperationException("The specified value must be defined in either absolute units (measurement units like inches or millimeters) or relative units (percents)");

                internalValue = value;
			}
		}

        /// <summary>
        /// Parses a measurement unit expressed as a string (complete with metric/imperial unit and percentage) into
        /// a <see cref="MeasurementUnitExtended" /> object.
        /// </summary>
        /// <param name="valueToParse">Value in text format to parse</param>
        /// <returns>The actual <see cref="MeasurementUnitExtended" /> object represented by the value.</returns>
        public static MeasurementUnitExtended Parse(string valueToParse) {
            // Parsing goes through the converter named in the TypeConverter attribute, so text
            // parsing and property-grid editing share one format.
            return (MeasurementUnitExtended)TypeDescriptor.GetConverter(
                    typeof(MeasurementUnitExtended)).ConvertFromString(valueToParse);
        }

        /// <summary>
        /// Parses a measurement unit expressed as a string (complete with metric/imperial unit and percentage) into
        /// a <see cref="MeasurementUnitExtended" /> object.  If the value for the absolute unit is specified with a default unit type
        /// to use as the unit type to use in parsing.
        /// </summary>
        /// <param name="valueToParse">Value in text format to parse</param>
        /// <param name="defaultUnitType">Default <see cref="MeasurementUnitType" /> to assume if no type is specified in the text.</param>
        /// <returns>The actual <see cref="MeasurementUnitExtended" /> object represented by the value.</returns>
        public static MeasurementUnitExtended Parse(string valueToParse, MeasurementUnitType defaultUnitType) {
            TypeConverter converter = new MeasurementUnitExtendedConverter();
            // The default unit type is stored on the converter instance itself rather than passed
            // per call.
            if (converter is MeasurementUnitExtendedConverter) ((MeasurementUnitExtendedConverter)converter).DefaultUnitTypeForAbsoluteValue = defaultUnitType;
            return (MeasurementUnitExtended)converter.ConvertFromString(valueToParse);
        }

        /// <summary>
        /// Parses a measurement unit expressed as a string (complete with metric/imperial unit and percentage) into
        /// a <see cref="MeasurementUnitExtended" /> object using the specified format.
        /// </summary>
        /// <param name="valueToParse">Value in text format to parse</param>
        /// <param name="culture">The locale-specific culture information to use in the conversion.</param>
        /// <returns>The actual <see cref="MeasurementUnitExtended" /> object represented by the value.</returns>
        public static MeasurementUnitExtended Parse(string valueToParse, CultureInfo culture) {
            // The culture decides number formatting, for example the decimal separator.
            return (MeasurementUnitExtended)TypeDescriptor.GetConverter(
                       typeof(MeasurementUnitExtended)).ConvertFromString(null, culture, valueToParse);
        }

        /// <summary>
        /// Parses a measurement unit expressed as a string (complete with metric/imperial unit and percentage) into
        /// a <see cref="MeasurementUnitExtended" /> object using the specified format.  If the value for the absolute unit is specified 
        /// with a default unit type to use as the unit type to use in parsing.
        /// </summary>
        /// <param name="valueToParse">Value in text format to parse</param>
        /// <param name="defaultUnitType">Default <see cref="MeasurementUnitType" /> to assume if no type is specified in the text.</param>
        /// <param name="culture">The locale-specific culture information to use in the conversion.</param>
        /// <returns>The actual <see cref="MeasurementUnitExtended" /> object represented by the value.</returns>
        public static MeasurementUnitExtended Parse(string valueToParse, MeasurementUnitType defaultUnitType, CultureInfo culture) {
            TypeConverter converter = new MeasurementUnitExtendedConverter();
            if (converter is MeasurementUnitExtendedConverter) ((MeasurementUnitExtendedConverter)converter).DefaultUnitTypeForAbsoluteValue = defaultUnitType;
            return (MeasurementUnitExtended)converter.ConvertFromString(null, culture, valueToParse);
        }

        
            object ICloneable.Clone() {
    		// The copy is rebuilt through the constructor matching the current kind.
    		if (IsAbsoluteValue) return new MeasurementUnitExtended(AbsoluteValue);
    		else return new MeasurementUnitExtended(RelativeValue);
        }

            /// <summary>
        /// Returns whether this instance is equivalent to the given obj instance.
        /// </summary>
        /// <param name="obj">an object to test equality of.</param>
        /// <returns>whether the objects are equal or not.</returns>
        public override bool Equals(object obj) {
            if (obj == null || !(obj is MeasurementUnitExtended)) return false;

            MeasurementUnitExtended other = (MeasurementUnitExtended)obj;
            // An absolute and a relative value never compare equal, even when both are zero.
            if (other.IsAbsoluteValue != IsAbsoluteValue) return false;

            // Beyond the kind check, equality rests on the stored value's own Equals, and
            // GetHashCode uses the same stored value; an unset value counts as absolute zero.
            return ((Value ?? MeasurementUnit.Empty).Equals(other.Value ?? MeasurementUnit.Empty));
        }

        /// <summary>
        /// Returns a hash code for the instance
        /// </summary>
        /// <returns>a hash code for this instance</returns>
        public override int GetHashCode() { return (Value ?? MeasurementUnit.Empty).GetHashCode(); }

        /// <summary>
        /// Returns a text representation of the value of the object.
        /// </summary>
        public override string ToString() {
            // Text output uses the same converter as Parse, so ToString and Parse round-trip
            // through one format.
            return TypeDescriptor.GetConverter(typeof(MeasurementUnitExtended)).ConvertToString(this);
        }

        /// <summary>
        /// Returns a text representation of the value of the object.
        /// </summary>
        public string ToString(CultureInfo culture) {
            return TypeDescriptor.GetConverter(typeof(MeasurementUnitExtended)).ConvertToString(null, culture, this);
        }

        /// <summary>
        /// Overloaded operator to allow explicit conversion of a <b>MeasurementUnit</b> object
        /// to a <see cref="MeasurementUnitExtended" /> object.
        /// </summary>
        /// <param name="unit"><see cref="MeasurementUnit" /> holding the absolute value to assign to the extended object.</param>
        /// <returns><see cref="MeasurementUnitExtended" /> object set to the value of the unit object.</returns>
        public static explicit operator MeasurementUnitExtended(MeasurementUnit unit) {
            if ((object)unit == null) throw new ArgumentNullException("unit");
            return new MeasurementUnitExtended(unit);
        }

        /// <summary>
        /// Overloaded == operator.  Checks to see if the two extended measurement objects are equal.
        /// </summary>
        /// <param name="unit1">One <see cref="MeasurementUnitExtended" /> parameter to the equality check.</param>
        /// <param name="unit2">Other <see cref="MeasurementUnitExtended" /> parameter to the equality check.</param>
        /// <returns>
        ///		<b>true</b> if the two are equal (if the values and units are identical),
        ///		<b>false</b> otherwise.
        /// </returns>
        public static bool operator ==(MeasurementUnitExtended unit1, MeasurementUnitExtended unit2) {
            if (unit1 == null && unit2 == null) return true;
            if (unit1 == null || unit2 == null) return false;
            return unit1.Equals(unit2);
        }

        /// <summary>
        /// Overloaded != operator.  Checks to see if the two unit objects are not the same.
        /// </summary>
        /// <param name="unit1">One <see cref="MeasurementUnitExtended" /> parameter to the inequality check.</param>
        /// <param name="unit2">Other <see cref="MeasurementUnitExtended" /> parameter to the inequality check.</param>
        /// <returns>
        ///		<b>true</b> if the two are not equal (if either the values or units differ),
        ///		<b>false</b> if the values and units are all identical.
        /// </returns>
        public static bool operator !=(MeasurementUnitExtended unit1, MeasurementUnitExtended unit2) {
            if (unit1 == null && unit2 == null) return false;
            if (unit1 == null || unit2 == null) return true;
            return !unit1.Equals(unit2);
        }
    
        #region Fields
        [CMXmlFieldAtt] 
        private object internalValue;
        #endregion
    }
}
