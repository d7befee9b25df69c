/*
 * Holds an abrasion index as text with the unit "-", both kept by ValueAndUnitBase; AbrasionIndex
 * reads and writes the base value.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class AbrasionIndexAndUnit : ValueAndUnitBase
    {
        public AbrasionIndexAndUnit()
            : base("0.0", "-")
        {
        }

        /// <summary>
        /// Reads nothing from the archive; it only sets the defaults.
        /// </summary>
        protected AbrasionIndexAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "-")
        {
        }

        [Description("The value.")]
        public string AbrasionIndex
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
