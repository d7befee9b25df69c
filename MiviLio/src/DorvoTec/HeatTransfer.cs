/*
 * Records which heat transfer equipment a unit uses, None by default. Serialize writes a version
 * stamp and then the enum as an int, and Deserialize reads them back in the same order.
 * XmlHeatTransfer appends that choice as a parameter node.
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
    /// How a unit is heated or cooled.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HeatTransfer : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Serialized as its integer value, so renumbering the enum members would change what saved
        /// files load as.
        /// </summary>
        private eHeatTransferEquipment heatTransferEquipment = eHeatTransferEquipment.None;
        private bool deserializing;

        public HeatTransfer()
        {
        }

        /// <summary>
        /// Reads nothing from archive; the field stays None until Deserialize sets it.
        /// </summary>
        protected HeatTransfer(StructuredDeserializationArchive archive)
        {
        }

        public eHeatTransferEquipment HeatTransferEquipment
        {
            get { return heatTransferEquipment; }
            set { heatTransferEquipment = value; }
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
            archive.Write((int)heatTransferEquipment);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            heatTransferEquipment = (eHeatTransferEquipment)archive.ReadInt32();
        }

        public object Clone()
        {
            // A shallow copy is enough here because the only fields are an enum and a bool.
            return MemberwiseClone();
        }

        /// <summary>
        /// Appends the heat transfer equipment of transfer under node.
        /// </summary>
        public void XmlHeatTransfer(HeatTransfer transfer, XmlElement node)
        {
            // Writes the equipment of the transfer argument, not of this instance; a null transfer
            // throws, and the node is appended directly under node.
            new CycadXml().AppendXmlParameterNode(node, "Heat Transfer Equipment", transfer.HeatTransferEquipment.ToString(), "");
        }

        public override string ToString()
        {
            return heatTransferEquipment.ToString();
        }
    }
}
