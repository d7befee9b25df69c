/*
 * A value-and-unit pair for voltage: the base is given "0.0" and "V", and Voltage reads and writes
 * the base's text value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class VoltageAndUnit : ValueAndUnitBase
    {
        public VoltageAndUnit()
            : base("0.0", "V")
        {
        }

        /// <summary>
        /// The archive is not read here, so the object starts from the same "0.0" and "V" as the
        /// public constructor.
        /// </summary>
        protected VoltageAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "V")
        {
        }

        [Description("The value.")]
        public string Voltage
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
