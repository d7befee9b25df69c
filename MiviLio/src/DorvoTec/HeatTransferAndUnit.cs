/*
 * Holds a heat transfer coefficient as a value string, "0.0" W/m2.K by default, read and written
 * through HeatTransferCoefficient.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class HeatTransferAndUnit : ValueAndUnitBase
    {
        public HeatTransferAndUnit()
            : base("0.0", "W/m2.K")
        {
        }

        /// <summary>
        /// Ignores archive and starts from the same default value and unit as the public
        /// constructor.
        /// </summary>
        protected HeatTransferAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "W/m2.K")
        {
        }

        [Description("The value.")]
        public string HeatTransferCoefficient
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
