/*
 * Holds an area as text with the unit "m2", both kept by ValueAndUnitBase; Area reads and writes
 * the base value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class AreaAndUnit : ValueAndUnitBase
    {
        public AreaAndUnit()
            : base("0.0", "m2")
        {
        }

        /// <summary>
        /// Reads nothing from the archive; it only sets the defaults.
        /// </summary>
        protected AreaAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m2")
        {
        }

        [Description("The value.")]
        public string Area
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
