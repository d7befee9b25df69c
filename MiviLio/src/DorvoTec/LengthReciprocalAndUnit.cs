/*
 * Holds a reciprocal length as a value string in 1/m, "0.0" by default, read and written through
 * LengthReciprocal.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class LengthReciprocalAndUnit : ValueAndUnitBase
    {
        public LengthReciprocalAndUnit()
            : base("0.0", "1/m")
        {
        }

        /// <summary>
        /// Formats with the invariant culture, so the decimal separator is always '.'; for example
        /// 0.5 becomes "0.5" under any locale.
        /// </summary>
        public LengthReciprocalAndUnit(double lengthReciprocal)
            : base(lengthReciprocal.ToString(CultureInfo.InvariantCulture), "1/m")
        {
        }

        /// <summary>
        /// Ignores archive and starts from the "0.0" 1/m default.
        /// </summary>
        protected LengthReciprocalAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "1/m")
        {
        }

        [Description("The value.")]
        public string LengthReciprocal
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
