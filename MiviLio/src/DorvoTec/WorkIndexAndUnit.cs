/*
 * A work index value with the unit "kWh/t" and a start value of "0.0", read and written through
 * WorkIndex, which maps onto the base's value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class WorkIndexAndUnit : ValueAndUnitBase
    {
        public WorkIndexAndUnit()
            : base("0.0", "kWh/t")
        {
        }

        /// <summary>
        /// The archive is not read; the base gets the same defaults as the public constructor.
        /// </summary>
        protected WorkIndexAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kWh/t")
        {
        }

        [Description("The value.")]
        public string WorkIndex
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
