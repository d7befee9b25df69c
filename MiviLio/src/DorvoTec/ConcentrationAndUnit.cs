/*
 * Holds a concentration as text with the unit "g/L", both kept by ValueAndUnitBase; Concentration
 * reads and writes the base value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class ConcentrationAndUnit : ValueAndUnitBase
    {
        public ConcentrationAndUnit()
            : base("0.0", "g/L")
        {
        }

        /// <summary>
        /// Reads nothing from the archive; it only sets the defaults.
        /// </summary>
        protected ConcentrationAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "g/L")
        {
        }

        [Description("The value.")]
        public string Concentration
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
