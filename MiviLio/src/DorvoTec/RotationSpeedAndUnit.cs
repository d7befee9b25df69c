/*
 * Rotation speed kept as text in the value and unit fields of ValueAndUnitBase, starting at "0.0"
 * "rpm"; the archive constructor ignores its archive and sets the same defaults.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class RotationSpeedAndUnit : ValueAndUnitBase
    {
        public RotationSpeedAndUnit()
            : base("0.0", "rpm")
        {
        }

        protected RotationSpeedAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "rpm")
        {
        }

        [Description("The value.")]
        public string RotationSpeed
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
