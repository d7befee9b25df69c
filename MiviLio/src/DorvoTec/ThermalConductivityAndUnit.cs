/*
 * Thermal conductivity kept as text in the value and unit fields of ValueAndUnitBase, starting at
 * "0.0" "W/m.K"; the archive constructor ignores its archive and sets the same defaults.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class ThermalConductivityAndUnit : ValueAndUnitBase
    {
        public ThermalConductivityAndUnit()
            : base("0.0", "W/m.K")
        {
        }

        protected ThermalConductivityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "W/m.K")
        {
        }

        [Description("The value.")]
        public string ThermalConductivity
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
