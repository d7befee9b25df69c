/*
 * Holds a mass as a value string with a unit, "0.0" kg by default, read and written through Mass.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class MassAndUnit : ValueAndUnitBase
    {
        public MassAndUnit()
            : base("0.0", "kg")
        {
        }

        /// <summary>
        /// The unit is taken as given and the float is formatted with the invariant culture; for
        /// example 2.5f and "t" give "2.5" in t.
        /// </summary>
        public MassAndUnit(float mass, string unit)
            : base(mass.ToString(CultureInfo.InvariantCulture), unit)
        {
        }

        /// <summary>
        /// Ignores archive and starts from the "0.0" kg default.
        /// </summary>
        protected MassAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kg")
        {
        }

        [Description("The value.")]
        public string Mass
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
