/*
 * Holds a pressure as a string value with a unit, starting at "101.325" kPa; Pressure reads and
 * writes the value field kept by the base class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class PressureAndUnit : ValueAndUnitBase
    {
        public PressureAndUnit()
            : base("101.325", "kPa")
        {
        }

        /// <summary>
        /// Reads nothing from the archive and only sets the same defaults as the public
        /// constructor.
        /// </summary>
        protected PressureAndUnit(StructuredDeserializationArchive archive)
            : base("101.325", "kPa")
        {
        }

        [Description("The value.")]
        public string Pressure
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
