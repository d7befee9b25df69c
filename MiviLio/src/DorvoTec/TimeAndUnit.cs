/*
 * Time kept as text in the value and unit fields of ValueAndUnitBase, starting at "0.0" "hr"; the
 * two-argument constructor passes any value and unit text through without checking them.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class TimeAndUnit : ValueAndUnitBase
    {
        public TimeAndUnit()
            : base("0.0", "hr")
        {
        }

        public TimeAndUnit(string time, string unit)
            : base(time, unit)
        {
        }

        protected TimeAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "hr")
        {
        }

        [Description("The value.")]
        public string Time
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
