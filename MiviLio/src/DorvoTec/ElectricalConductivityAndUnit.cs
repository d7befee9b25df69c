/*
 * A conductivity kept as text with its unit: the constructors pass "0.0" and "S/m" to the base,
 * and ElectricalConductivity reads and writes the base's value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class ElectricalConductivityAndUnit : ValueAndUnitBase
    {
        public ElectricalConductivityAndUnit()
            : base("0.0", "S/m")
        {
        }

        /// <summary>
        /// Ignores the archive and starts from the same defaults.
        /// </summary>
        protected ElectricalConductivityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "S/m")
        {
        }

        [Description("The value.")]
        public string ElectricalConductivity
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
