/*
 * Speed kept as text in the value and unit fields of ValueAndUnitBase, starting at "0.0" "m/s";
 * the archive constructor ignores its archive and sets the same defaults.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class SpeedAndUnit : ValueAndUnitBase
    {
        public SpeedAndUnit()
            : base("0.0", "m/s")
        {
        }

        protected SpeedAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m/s")
        {
        }

        [Description("The value.")]
        public string Speed
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
