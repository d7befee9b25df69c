/*
 * Temperature kept as text in the value and unit fields of ValueAndUnitBase, starting at "25.0"
 * "C" rather than zero; the base Serialize saves the unit too, so a loaded unit replaces this
 * default.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class TemperatureAndUnit : ValueAndUnitBase
    {
        public TemperatureAndUnit()
            : base("25.0", "C")
        {
        }

        protected TemperatureAndUnit(StructuredDeserializationArchive archive)
            : base("25.0", "C")
        {
        }

        [Description("The value.")]
        public string Temperature
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
