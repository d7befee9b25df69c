/*
 * Holds an irrigation rate as a value string, "0.0" L/h.m2 by default, read and written through
 * IrrigationRate.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class IrrigationRateAndUnit : ValueAndUnitBase
    {
        public IrrigationRateAndUnit()
            : base("0.0", "L/h.m2")
        {
        }

        /// <summary>
        /// Ignores archive and starts from the same default value and unit as the public
        /// constructor.
        /// </summary>
        protected IrrigationRateAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "L/h.m2")
        {
        }

        [Description("The value.")]
        public string IrrigationRate
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
