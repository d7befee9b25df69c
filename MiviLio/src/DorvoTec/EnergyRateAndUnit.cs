/*
 * Holds an energy rate as text with its unit, starting at "0.0" kW, and exposes the inherited
 * value field under the name EnergyRate.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class EnergyRateAndUnit : ValueAndUnitBase
    {
        public EnergyRateAndUnit()
            : base("0.0", "kW")
        {
        }

        protected EnergyRateAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kW")
        {
        }

        [Description("The value.")]
        public string EnergyRate
        {
            get { return value; }
            // this. is needed because the setter's value parameter hides the inherited field of
            // the same name.
            set { this.value = value; }
        }
    }
}
