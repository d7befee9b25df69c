/*
 * Holds a heat capacity as a value string, "0.0" J/kg.K by default, which HeatCapacity reads and
 * writes through the base class's value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class HeatCapacityAndUnit : ValueAndUnitBase
    {
        public HeatCapacityAndUnit()
            : base("0.0", "J/kg.K")
        {
        }

        /// <summary>
        /// Ignores archive and sets the same defaults as the public constructor.
        /// </summary>
        protected HeatCapacityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "J/kg.K")
        {
        }

        [Description("The value.")]
        public string HeatCapacity
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
