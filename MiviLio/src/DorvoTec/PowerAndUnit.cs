/*
 * Holds a power as a string value with a unit, starting at "0.0" kW; Power reads and writes the
 * value field kept by the base class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class PowerAndUnit : ValueAndUnitBase
    {
        public PowerAndUnit()
            : base("0.0", "kW")
        {
        }

        /// <summary>
        /// Reads nothing from the archive and only sets the same defaults as the public
        /// constructor.
        /// </summary>
        protected PowerAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kW")
        {
        }

        [Description("The value.")]
        public string Power
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
