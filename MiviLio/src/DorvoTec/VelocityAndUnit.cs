/*
 * Velocity kept as text in the value and unit fields of ValueAndUnitBase, in "m/h"; the double
 * constructor formats with the invariant culture, so 2.5 becomes "2.5" even where the current
 * culture writes "2,5".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class VelocityAndUnit : ValueAndUnitBase
    {
        public VelocityAndUnit()
            : base("0.0", "m/h")
        {
        }

        public VelocityAndUnit(double velocity)
            : base(velocity.ToString(CultureInfo.InvariantCulture), "m/h")
        {
        }

        protected VelocityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m/h")
        {
        }

        [Description("The value.")]
        public string Velocity
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
