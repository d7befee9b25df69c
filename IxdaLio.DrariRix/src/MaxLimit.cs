using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Design;
using System.Globalization;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Used to specify <b>unsigned integer</b> or <b>NoLimit</b> values. <b>IxdaLio.DrariRix.MaxLimit.NoLimit</b> or <b>Microsoft.Samples.Dsl.Tools.Runtime.MaxLimit.NoLimit</b> can be used where ever this type is used.
    /// </summary>
    [TypeConverter(typeof(MaxLimitConverter))]
    public struct MaxLimit : IComparable
    {
        /// <summary>
        /// Value representing No limit that can be set to int limit options.
        /// </summary>
        public static readonly MaxLimit NoLimit;
        /// <summary>
        /// Only meaningful while infinite is false; NoLimit keeps it at 0.
        /// </summary>
        private int maxLimitValue;
        private bool infinite;

        static MaxLimit()
        {
            // NoLimit is the only value built with infinite set, because the constructor that does
            // so is private.
            NoLimit = new MaxLimit(true);
        }

        private MaxLimit(bool infinite)
        {
            maxLimitValue = 0;
            this.infinite = infinite;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="maxLimitValue">Max value to be used.</param>
        public MaxLimit(int maxLimitValue)
        {
            this.maxLimitValue = maxLimitValue;
            this.infinite = false;
        }

        /// <summary>
        /// Property representing value.
        /// </summary>
        [Browsable(false)]
        public int Value
        {
            get { return maxLimitValue; }
            // Changing Value does not clear the infinite flag, so NoLimit with a new Value still
            // compares as infinite.
            set { maxLimitValue = value; }
        }

        /// <summary>
        /// Property that returns true if NoLimit option is set.
        /// </summary>
        [Browsable(false)]
        public bool IsInfinite
        {
            get { return infinite; }
        }

        /// <summary>
        /// Parses the string given and converts it to the corresponding MaxLimit value.
        /// </summary>
        /// <param name="valueToParse">String value.</param>
        /// <returns>MaxLimit value.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1")]
        public static MaxLimit Parse(string valueToParse)
        {
            // Parsing goes through the registered MaxLimitConverter, so Parse and ToString use the
            // same text format.
            return (MaxLimit)TypeDescriptor.GetConverter(typeof(MaxLimit)).ConvertFromString(valueToParse);
        }

        /// <summary>
        /// Parses the string given and converts it to the corresponding MaxLimit value.
        /// </summary>
        /// <param name="valueToParse">String value.</param>
        /// <param name="culture">Culture to be used.</param>
        /// <returns>MaxLimit value.</returns> 
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1"),
            System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
        public static MaxLimit Parse(string valueToParse, CultureInfo culture)
        {
            // Passing null as the context lets the converter parse with the given culture alone.
            return (MaxLimit)TypeDescriptor.GetConverter(typeof(MaxLimit)).ConvertFromString(null, culture, valueToParse);
        }

        /// <summary>
        /// Compares this MaxLimit object to a second object. Throws NotSupportedException if the object being compared is not a MaxLimit.
        /// </summary>
        /// <param name="obj"> MaxLimit object to compare with. </param>
        /// <returns>
        /// Returns 1 if this MaxLimit object is greater than the object being compared(obj). 
        /// Returns 0 if this MaxLimit object is equal to the object being compared(obj).
        /// Returns -1 if this MaxLimit object is less than the object being compared(obj).
        /// </returns>
        public int CompareTo(object obj)
        {
            // A null or a non-MaxLimit argument throws here, so sort code must not mix MaxLimit
            // with other types.
            if (!(obj is MaxLimit))
            {
                throw new NotSupportedException("Comparing to specified object type is not supported");
            }
            MaxLimit maxLimitToCompare = (MaxLimit)obj;
            // NoLimit ranks above every finite value and equals only another NoLimit.
            if (maxLimitToCompare.IsInfinite && this.IsInfinite)
            {
                return 0;
            }
            else if (maxLimitToCompare.IsInfinite)
            {
                // Only the argument is infinite here, so this value is the smaller one.
                return -1;
            }
            else if (!this.IsInfinite)
            {
                // Both values are ints, so this test holds only for equal values, e.g. 5 and 5
                // give 0 while 5 and 6 give -1.
                if (Math.Abs(Value - maxLimitToCompare.Value) <= Double.Epsilon)
                {
                    return 0;
                }

                // Equal values already returned, so this branch covers strictly smaller values.
                if (Value <= maxLimitToCompare.Value)
                {
                    return -1;
                }
            }
            // Reached when this value is infinite and the argument is not, or when both are finite
            // and this one is larger.
            return 1;
        }

        /// <summary>
        /// [Overrides Object.] Overrides Object.Equals.  Compares this MaxLimit object to a second object.
        /// </summary>
        /// <param name="obj"> MaxLimit object with which to compare. </param>
        /// <returns>
        /// Returns true if the MaxLimit object object and the object being compared(obj) have the same value.
        /// Returns false if the objects do not have the same value, or the obj parameter is null or not a MaxLimit. 
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality follows CompareTo, so NoLimit equals only another NoLimit and never a
            // finite value.
            return (obj != null && obj is MaxLimit && this.CompareTo(obj) == 0);
        }

        /// <summary>
        /// [Overrides Object.] Sets hashcode of the MaxLimit.
        /// </summary>
        /// <returns>Hashcode of the Max limit.</returns>
        public override int GetHashCode()
        {
            // NoLimit hashes like a finite 0, but since they are not equal this only causes a
            // collision.
            return this.Value.GetHashCode();
        }

        /// <summary>
        /// [Overrides Object.] ToString.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return TypeDescriptor.GetConverter(typeof(MaxLimit)).ConvertToString(this);
        }

        /// <summary>
        /// ToString.
        /// </summary>
        /// <param name="culture">Culture to be used.</param>
        /// <returns>String representation.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
        public string ToString(CultureInfo culture)
        {
            return TypeDescriptor.GetConverter(typeof(MaxLimit)).ConvertToString(null, culture,this);
        }

        /// <summary>
        /// Converts an integer to the corresponding MaxLimit type.
        /// </summary>
        /// <param name="value">Integer value to be converted.</param>
        /// <returns>MaxLimit corresponding to the integer.</returns>
        public static implicit operator MaxLimit(int value)
        {
            // Lets a plain int be used wherever a MaxLimit is expected, always as a finite limit.
            return new MaxLimit(value);
        }

        /// <summary>
        /// Returns true if two max limits are same.
        /// </summary>
        /// <param name="maxLimit1">First MaxLimit object.</param>
        /// <param name="maxLimit2">Second MaxLimit object.</param>
        /// <returns>Returns <b>true</b> if two objects are same; <b>false</b> otherwise.</returns>
        public static bool operator ==(MaxLimit maxLimit1, MaxLimit maxLimit2)
        {
            // Both operands are boxed into Equals, which goes through CompareTo.
            return maxLimit1.Equals(maxLimit2);
        }

        /// <summary>
        /// Returns true if two max limits are not same.
        /// </summary>
        /// <param name="maxLimit1">First MaxLimit object.</param>
        /// <param name="maxLimit2">Second MaxLimit object.</param>
        /// <returns>Returns <b>true</b> if two objects are not same; <b>false</b> otherwise.</returns>
        public static bool operator !=(MaxLimit maxLimit1, MaxLimit maxLimit2)
        {
            return !maxLimit1.Equals(maxLimit2);            
        }

        /// <summary>
        /// Returns true if a given max limit is less than another one.
        /// </summary>
        /// <param name="maxLimit1">First MaxLimit object.</param>
        /// <param name="maxLimit2">Second MaxLimit object.</param>
        /// <returns>Returns <b>true</b> &lt; second value; <b>false</b> otherwise.</returns>
        public static bool operator <(MaxLimit maxLimit1, MaxLimit maxLimit2)
        {
            // CompareTo only returns -1, 0 or 1, so testing for exactly -1 is enough.
            return (maxLimit1.CompareTo(maxLimit2) == -1);
        }

        /// <summary>
        /// Returns true if a given max limit is greater than another one.
        /// </summary>
        /// <param name="maxLimit1">First MaxLimit object.</param>
        /// <param name="maxLimit2">Second MaxLimit object.</param>
        /// <returns>Returns <b>true</b> &gt; second value; <b>false</b> otherwise.</returns>
        public static bool operator >(MaxLimit maxLimit1, MaxLimit maxLimit2)
        {
            return (maxLimit1.CompareTo(maxLimit2) == 1);
        }

        /// <summary>
        /// Returns true if a given max limit is less than or equal to another one.
        /// </summary>
        /// <param name="maxLimit1">First MaxLimit object.</param>
        /// <param name="maxLimit2">Second MaxLimit object.</param>
        /// <returns>Returns <b>true</b> &lt;= second value; <b>false</b> otherwise.</returns>
        public static bool operator <=(MaxLimit maxLimit1, MaxLimit maxLimit2)
        {
            return (maxLimit1.CompareTo(maxLimit2) <= 0);
        }

        /// <summary>
        ///  Returns true if a given max limit is greater than or equal to another one.
        /// </summary>
        /// <param name="maxLimit1">First MaxLimit object.</param>
        /// <param name="maxLimit2">Second MaxLimit object.</param>
        /// <returns>Returns <b>true</b> &gt;= second value; <b>false</b> otherwise.</returns>
        public static bool operator >=(MaxLimit maxLimit1, MaxLimit maxLimit2)
        {
            return (maxLimit1.CompareTo(maxLimit2) >= 0);
        }
    }
}
