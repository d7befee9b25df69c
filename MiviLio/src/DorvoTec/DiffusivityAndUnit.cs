/*
 * A diffusivity kept as text with its unit: the constructors pass "0.0" and "m2/s" to the base,
 * and Diffusivity reads and writes the base's value field.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class DiffusivityAndUnit : ValueAndUnitBase
    {
        public DiffusivityAndUnit()
            : base("0.0", "m2/s")
        {
        }

        /// <summary>
        /// Ignores the archive and starts from the same defaults as the public constructor.
        /// </summary>
        protected DiffusivityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m2/s")
        {
        }

        [Description("The value.")]
        public string Diffusivity
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
