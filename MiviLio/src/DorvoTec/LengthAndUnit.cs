/*
 * Holds a length as a value string, "0.0" m by default, read and written through Length.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class LengthAndUnit : ValueAndUnitBase
    {
        public LengthAndUnit()
            : base("0.0", "m")
        {
        }

        /// <summary>
        /// Ignores archive and starts from the same default value and unit.
        /// </summary>
        protected LengthAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m")
        {
        }

        [Description("The value.")]
        public string Length
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
