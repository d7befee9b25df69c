/*
 * Specific energy kept as text in the value and unit fields of ValueAndUnitBase, starting at "0.0"
 * "kWh/t"; the archive constructor ignores its archive and sets the same defaults.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class SpecificEnergyAndUnit : ValueAndUnitBase
    {
        public SpecificEnergyAndUnit()
            : base("0.0", "kWh/t")
        {
        }

        protected SpecificEnergyAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kWh/t")
        {
        }

        [Description("The value.")]
        public string SpecificEnergy
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
