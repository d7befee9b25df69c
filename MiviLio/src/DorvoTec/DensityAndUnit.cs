/*
 * A density kept as text with its unit: the constructors pass "0.0" and "t/m3" to the base, and
 * Density reads and writes the base's value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class DensityAndUnit : ValueAndUnitBase
    {
        public DensityAndUnit()
            : base("0.0", "t/m3")
        {
        }

        /// <summary>
        /// Ignores the archive and starts from the same defaults.
        /// </summary>
        protected DensityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "t/m3")
        {
        }

        [Description("The value.")]
        public string Density
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
