/*
 * Holds an evaporation rate as text with its unit, starting at "0.0" kg/h. It exposes the
 * inherited value field as EvaporationRate and can write a rate into an XML report node.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class EvaporationRateAndUnit : ValueAndUnitBase
    {
        public EvaporationRateAndUnit()
            : base("0.0", "kg/h")
        {
        }

        protected EvaporationRateAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kg/h")
        {
        }

        [Description("The value.")]
        public string EvaporationRate
        {
            get { return value; }
            // this. is needed because the setter's value parameter hides the inherited field of
            // the same name.
            set { this.value = value; }
        }

        /// <summary>
        /// Appends an "Evaporation Rate" parameter (value and unit of rate) under node.
        /// </summary>
        public void XmlWriteEvaporation(EvaporationRateAndUnit rate, System.Xml.XmlNode node)
        {
            // The value and unit come from rate, not from this instance, so any instance can write
            // any rate.
            CycadXml cycXml = new CycadXml();
            cycXml.AppendXmlParameterNode(node, "Evaporation Rate", rate.EvaporationRate, rate.Unit);
        }
    }
}
