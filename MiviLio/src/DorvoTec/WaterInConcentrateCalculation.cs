/*
 * Holds the share of feed water reporting to a flotation concentrate as one ValueAndPercentage,
 * and supports archive serialization, deep cloning and XML output. Serialize writes a version
 * stamp and then the recovery object, and Deserialize reads them back in that same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The water reporting to a flotation concentrate.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class WaterInConcentrateCalculation : ICloneable, IInlineSerialization
    {
        private ValueAndPercentage waterRecovery = new ValueAndPercentage();
        private bool deserializing;

        public WaterInConcentrateCalculation()
        {
        }

        protected WaterInConcentrateCalculation(StructuredDeserializationArchive archive)
        {
        }

        [Description("The recovery of the feed water to the concentrate.")]
        public ValueAndPercentage WaterRecovery
        {
            get { return waterRecovery; }
            set { waterRecovery = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(waterRecovery);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // If the archived object is not a ValueAndPercentage, the as-cast leaves waterRecovery
            // null.
            waterRecovery = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            // MemberwiseClone copies the fields by reference, so the next line gives the copy its
            // own recovery clone; without it both objects would share and edit one
            // ValueAndPercentage.
            WaterInConcentrateCalculation w = MemberwiseClone() as WaterInConcentrateCalculation;
            w.waterRecovery = waterRecovery.Clone() as ValueAndPercentage;
            return w;
        }

        public void XmlWriteWaterInConcentrate(WaterInConcentrateCalculation water, XmlNode node)
        {
            // This writes the recovery of the water argument, not of this instance, as a "Water
            // Recovery" parameter node with its percentage and unit.
            new CycadXml().AppendXmlParameterNode(node, "Water Recovery", water.WaterRecovery.Percentage, water.WaterRecovery.Unit);
        }

        public override string ToString()
        {
            return "Water In Concentrate";
        }
    }
}
