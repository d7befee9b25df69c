/*
 * An angle kept as text with its unit: the constructors pass "0.0" and "deg" to the base, and
 * Degree reads and writes the base's value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class DegreeAndUnit : ValueAndUnitBase
    {
        public DegreeAndUnit()
            : base("0.0", "deg")
        {
        }

        /// <summary>
        /// Ignores the archive and starts from the same defaults as the public constructor.
        /// </summary>
        protected DegreeAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "deg")
        {
        }

        [Description("The value.")]
        public string Degree
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
