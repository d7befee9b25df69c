/*
 * A percentage kept as text in the value and unit fields of ValueAndUnitBase; the one-argument
 * constructor takes only the value and keeps "%", as Shaftwork does with "100.0".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class ValueAndPercentage : ValueAndUnitBase
    {
        public ValueAndPercentage()
            : base("0.0", "%")
        {
        }

        public ValueAndPercentage(string percentage)
            : base(percentage, "%")
        {
        }

        protected ValueAndPercentage(StructuredDeserializationArchive archive)
            : base("0.0", "%")
        {
        }

        [Description("The value.")]
        public string Percentage
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
