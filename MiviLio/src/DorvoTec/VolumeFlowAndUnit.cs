/*
 * A volume flow value with the unit "m3/h" and a start value of "0.0", read and written through
 * VolumeFlow, which maps onto the base's value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class VolumeFlowAndUnit : ValueAndUnitBase
    {
        public VolumeFlowAndUnit()
            : base("0.0", "m3/h")
        {
        }

        /// <summary>
        /// The archive is not read; the base gets the same defaults as the public constructor.
        /// </summary>
        protected VolumeFlowAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m3/h")
        {
        }

        [Description("The value.")]
        public string VolumeFlow
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
