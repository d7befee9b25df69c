/*
 * Holds a mass-flow reading as text with its unit, starting at "0.0" in t/h through the base
 * class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class MassFlowAndUnit : ValueAndUnitBase
    {
        public MassFlowAndUnit()
            : base("0.0", "t/h")
        {
        }

        protected MassFlowAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "t/h")
        {
        }

        [Description("The value.")]
        public string MassFlow
        {
            get { return value; }
            // The parameter shadows the inherited field, so this. is needed to store the new value
            // in the field.
            set { this.value = value; }
        }
    }
}
