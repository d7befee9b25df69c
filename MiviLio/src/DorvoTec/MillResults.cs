/*
 * Holds the computed outputs of a mill calculation as nested value objects with units, for display
 * in a property grid, storage in a structured archive, deep copying and XML export. Serialize
 * writes a version stamp and then the twelve result objects in a fixed order, and Deserialize must
 * read them back in that same order. Clone deep-copies every nested object, and
 * MillParameters.Clone relies on it to copy its results. XmlParameters exports only seven of the
 * twelve values.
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
    /// The calculated results of a mill: feed and product d80, specific energy, operating work index and the power of each power model.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MillResults : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Each result starts as a default object, so a new instance has no null members until a
        /// setter or Deserialize puts one there.
        /// </summary>
        private LengthAndUnit feedD80 = new LengthAndUnit();
        private LengthAndUnit productD80 = new LengthAndUnit();
        private SpecificEnergyAndUnit grossSpecificEnergy = new SpecificEnergyAndUnit();
        private WorkIndexAndUnit operatingWorkIndex = new WorkIndexAndUnit();
        private PowerAndUnit powerAustin = new PowerAndUnit();
        private PowerAndUnit powerGross = new PowerAndUnit();
        private PowerAndUnit powerMorrell = new PowerAndUnit();
        private PowerAndUnit powerNet = new PowerAndUnit();
        private PowerAndUnit powerOverfilling = new PowerAndUnit();
        private PowerAndUnit powerProcess = new PowerAndUnit();
        private PowerAndUnit powerSlurry = new PowerAndUnit();
        /// <summary>
        /// The only mass-flow value here; as a new MassFlowAndUnit it starts at "0.0" with unit
        /// t/h.
        /// </summary>
        private MassFlowAndUnit selectedCapacity = new MassFlowAndUnit();
        /// <summary>
        /// Not archived and not set in this class; a clone copies it member-wise.
        /// </summary>
        private bool deserializing;

        public MillResults()
        {
        }

        /// <summary>
        /// Does not read the archive; every field keeps its initializer default.
        /// </summary>
        protected MillResults(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit FeedD80
        {
            get { return feedD80; }
            set { feedD80 = value; }
        }

        public LengthAndUnit ProductD80
        {
            get { return productD80; }
            set { productD80 = value; }
        }

        public SpecificEnergyAndUnit GrossSpecificEnergy
        {
            get { return grossSpecificEnergy; }
            set { grossSpecificEnergy = value; }
        }

        public WorkIndexAndUnit OperatingWorkIndex
        {
            get { return operatingWorkIndex; }
            set { operatingWorkIndex = value; }
        }

        public PowerAndUnit PowerAustin
        {
            get { return powerAustin; }
            set { powerAustin = value; }
        }

        public PowerAndUnit PowerGross
        {
            get { return powerGross; }
            set { powerGross = value; }
        }

        public PowerAndUnit PowerMorrell
        {
            get { return powerMorrell; }
            set { powerMorrell = value; }
        }

        public PowerAndUnit PowerNet
        {
            get { return powerNet; }
            set { powerNet = value; }
        }

        public PowerAndUnit PowerOverfilling
        {
            get { return powerOverfilling; }
            set { powerOverfilling = value; }
        }

        public PowerAndUnit PowerProcess
        {
            get { return powerProcess; }
            set { powerProcess = value; }
        }

        public PowerAndUnit PowerSlurry
        {
            get { return powerSlurry; }
            set { powerSlurry = value; }
        }

        public MassFlowAndUnit SelectedCapacity
        {
            get { return selectedCapacity; }
            set { selectedCapacity = value; }
        }

        /// <summary>
        /// Appends the mill results (product size, specific energy, powers, capacity) under node.
        /// </summary>
        public void XmlParameters(XmlNode node)
        {
            // Appends seven name, value and unit entries in call order; the Austin, Morrell,
            // overfilling, process and slurry powers are left out.
            CycadXml xml = new CycadXml();
            // Each exported member is dereferenced without a null check, so a null left by
            // Deserialize or by a setter throws here.
            xml.AppendXmlParameterNode(node, "Feed D80", feedD80.Length, feedD80.Unit);
            xml.AppendXmlParameterNode(node, "Product D80", productD80.Length, productD80.Unit);
            xml.AppendXmlParameterNode(node, "Gross Specific Energy", grossSpecificEnergy.SpecificEnergy, grossSpecificEnergy.Unit);
            xml.AppendXmlParameterNode(node, "Operating Work Index", operatingWorkIndex.WorkIndex, operatingWorkIndex.Unit);
            xml.AppendXmlParameterNode(node, "Power Gross", powerGross.Power, powerGross.Unit);
            xml.AppendXmlParameterNode(node, "Power Net", powerNet.Power, powerNet.Unit);
            // MassFlow returns the stored text, so the capacity is passed as that string.
            xml.AppendXmlParameterNode(node, "Selected Capacity", selectedCapacity.MassFlow, selectedCapacity.Unit);
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            // The version stamp precedes the fields and is read back first by Deserialize.
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(feedD80);
            archive.WriteObject(productD80);
            archive.WriteObject(grossSpecificEnergy);
            archive.WriteObject(operatingWorkIndex);
            // The seven powers are written Austin, Gross, Morrell, Net, Overfilling, Process,
            // Slurry. Deserialize reads them in the same order, so a field inserted here must be
            // inserted there at the same place.
            archive.WriteObject(powerAustin);
            archive.WriteObject(powerGross);
            archive.WriteObject(powerMorrell);
            archive.WriteObject(powerNet);
            archive.WriteObject(powerOverfilling);
            archive.WriteObject(powerProcess);
            archive.WriteObject(powerSlurry);
            archive.WriteObject(selectedCapacity);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // An "as" cast yields null instead of throwing when the archive returns another type.
            feedD80 = archive.ReadObject() as LengthAndUnit;
            productD80 = archive.ReadObject() as LengthAndUnit;
            grossSpecificEnergy = archive.ReadObject() as SpecificEnergyAndUnit;
            operatingWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            powerAustin = archive.ReadObject() as PowerAndUnit;
            powerGross = archive.ReadObject() as PowerAndUnit;
            powerMorrell = archive.ReadObject() as PowerAndUnit;
            powerNet = archive.ReadObject() as PowerAndUnit;
            powerOverfilling = archive.ReadObject() as PowerAndUnit;
            powerProcess = archive.ReadObject() as PowerAndUnit;
            powerSlurry = archive.ReadObject() as PowerAndUnit;
            // The capacity must come back as a MassFlowAndUnit, matching what Serialize wrote
            // last.
            selectedCapacity = archive.ReadObject() as MassFlowAndUnit;
        }

        public object Clone()
        {
            // MemberwiseClone copies the flag; every object member is then cloned separately
            // below.
            MillResults c = MemberwiseClone() as MillResults;
            // A null member stays null; otherwise the copy gets its own object, so edits to one do
            // not reach the other.
            c.feedD80 = feedD80 == null ? null : feedD80.Clone() as LengthAndUnit;
            c.productD80 = productD80 == null ? null : productD80.Clone() as LengthAndUnit;
            c.grossSpecificEnergy = grossSpecificEnergy == null ? null : grossSpecificEnergy.Clone() as SpecificEnergyAndUnit;
            c.operatingWorkIndex = operatingWorkIndex == null ? null : operatingWorkIndex.Clone() as WorkIndexAndUnit;
            c.powerAustin = powerAustin == null ? null : powerAustin.Clone() as PowerAndUnit;
            c.powerGross = powerGross == null ? null : powerGross.Clone() as PowerAndUnit;
            c.powerMorrell = powerMorrell == null ? null : powerMorrell.Clone() as PowerAndUnit;
            c.powerNet = powerNet == null ? null : powerNet.Clone() as PowerAndUnit;
            c.powerOverfilling = powerOverfilling == null ? null : powerOverfilling.Clone() as PowerAndUnit;
            c.powerProcess = powerProcess == null ? null : powerProcess.Clone() as PowerAndUnit;
            c.powerSlurry = powerSlurry == null ? null : powerSlurry.Clone() as PowerAndUnit;
            c.selectedCapacity = selectedCapacity == null ? null : selectedCapacity.Clone() as MassFlowAndUnit;
            return c;
        }

        public override string ToString()
        {
            // A fixed label, which a collapsed property grid row shows in place of the values.
            return "Mill Results";
        }
    }
}
