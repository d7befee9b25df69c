/*
 * Holds a composition as text with the unit "%", both kept by ValueAndUnitBase; Composition reads
 * and writes the base value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class CompositionValueAndUnit : ValueAndUnitBase
    {
        public CompositionValueAndUnit()
            : base("0.0", "%")
        {
        }

        /// <summary>
        /// Reads nothing from the archive; it only sets the defaults.
        /// </summary>
        protected CompositionValueAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "%")
        {
        }

        [Description("The value.")]
        public string Composition
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
