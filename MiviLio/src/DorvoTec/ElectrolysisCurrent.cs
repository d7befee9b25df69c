/*
 * Holds the inputs of an electrowinning cell as unit-carrying values, plus an electron count and a
 * component name. Serialize writes a version and then every member except the deserializing flag
 * in a fixed order, and Deserialize reads them back in that same order. Clone copies each unit
 * object so the copy can be edited on its own. The ExpandableObjectConverter lets a property grid
 * show and edit the members in place.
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
    /// The electrolysis of an electrowinning cell: current efficiency, cell voltage, electrolyte conductivity, electrode gap and area, and the electrons per atom deposited.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ElectrolysisCurrent : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Efficiency is built from the text "90.0"; the other unit objects take their own class
        /// defaults.
        /// </summary>
        private ValueAndPercentage currentEfficiency = new ValueAndPercentage("90.0");
        private VoltageAndUnit cellVoltage = new VoltageAndUnit();
        private ElectricalConductivityAndUnit conductivity = new ElectricalConductivityAndUnit();
        private LengthAndUnit electrodeSpacing = new LengthAndUnit();
        private AreaAndUnit electrodeArea = new AreaAndUnit();
        /// <summary>
        /// Defaults to 2 electrons per atom. The setter accepts any int, zero and negatives
        /// included.
        /// </summary>
        private int numberOfElectrons = 2;
        /// <summary>
        /// An empty string by default; Serialize writes null as "", so a deserialized object never
        /// holds null here.
        /// </summary>
        private string component = "";
        private bool deserializing;

        public ElectrolysisCurrent()
        {
        }

        /// <summary>
        /// Reads nothing from the archive; the members keep their initial values until Deserialize
        /// assigns them.
        /// </summary>
        protected ElectrolysisCurrent(StructuredDeserializationArchive archive)
        {
        }

        public ValueAndPercentage CurrentEfficiency
        {
            get { return currentEfficiency; }
            set { currentEfficiency = value; }
        }

        public VoltageAndUnit CellVoltage
        {
            get { return cellVoltage; }
            set { cellVoltage = value; }
        }

        public ElectricalConductivityAndUnit Conductivity
        {
            get { return conductivity; }
            set { conductivity = value; }
        }

        public LengthAndUnit ElectrodeSpacing
        {
            get { return electrodeSpacing; }
            set { electrodeSpacing = value; }
        }

        public AreaAndUnit ElectrodeArea
        {
            get { return electrodeArea; }
            set { electrodeArea = value; }
        }

        public int NumberOfElectrons
        {
            get { return numberOfElectrons; }
            set { numberOfElectrons = value; }
        }

        public string Component
        {
            get { return component; }
            set { component = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        /// <summary>
        /// The order is efficiency, voltage, conductivity, spacing, area, electron count,
        /// component. Deserialize reads this exact sequence, so any change must be made in both
        /// methods.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(currentEfficiency);
            archive.WriteObject(cellVoltage);
            archive.WriteObject(conductivity);
            archive.WriteObject(electrodeSpacing);
            archive.WriteObject(electrodeArea);
            archive.Write(numberOfElectrons);
            archive.Write(component == null ? "" : component);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Each "as" cast yields null instead of throwing if the archive returns another type.
            currentEfficiency = archive.ReadObject() as ValueAndPercentage;
            cellVoltage = archive.ReadObject() as VoltageAndUnit;
            conductivity = archive.ReadObject() as ElectricalConductivityAndUnit;
            electrodeSpacing = archive.ReadObject() as LengthAndUnit;
            electrodeArea = archive.ReadObject() as AreaAndUnit;
            numberOfElectrons = archive.ReadInt32();
            component = archive.ReadString();
        }

        public object Clone()
        {
            // MemberwiseClone copies the int, the string and the flag. The string can be shared
            // because strings are immutable, and each unit object is replaced by its own clone,
            // with null left as null.
            ElectrolysisCurrent c = MemberwiseClone() as ElectrolysisCurrent;
            c.currentEfficiency = currentEfficiency == null ? null : currentEfficiency.Clone() as ValueAndPercentage;
            c.cellVoltage = cellVoltage == null ? null : cellVoltage.Clone() as VoltageAndUnit;
            c.conductivity = conductivity == null ? null : conductivity.Clone() as ElectricalConductivityAndUnit;
            c.electrodeSpacing = electrodeSpacing == null ? null : electrodeSpacing.Clone() as LengthAndUnit;
            c.electrodeArea = electrodeArea == null ? null : electrodeArea.Clone() as AreaAndUnit;
            return c;
        }

        /// <summary>
        /// A fixed label for the collapsed entry in a property grid.
        /// </summary>
        public override string ToString()
        {
            return "Electrolysis Current";
        }
    }
}
