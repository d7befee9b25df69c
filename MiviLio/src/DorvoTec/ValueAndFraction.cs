/*
 * A dimensionless fraction kept as text in the value and unit fields of ValueAndUnitBase, starting
 * at "0.0" with "-" as its unit.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class ValueAndFraction : ValueAndUnitBase
    {
        public ValueAndFraction()
            : base("0.0", "-")
        {
        }

        protected ValueAndFraction(StructuredDeserializationArchive archive)
            : base("0.0", "-")
        {
        }

        [Description("The value.")]
        public string Fraction
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
