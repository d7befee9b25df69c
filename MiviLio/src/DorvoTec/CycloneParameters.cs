/*
 * Holds the settings of a hydrocyclone or cyclone cluster as unit-carrying values, plus a capacity
 * factor, a unit count and a pressure flag. Serialize and Deserialize stream the fields to and
 * from the structured archive in one fixed order. Clone makes an independent copy by cloning each
 * unit object. XmlParameters hands a subset of the values to CycadXml as Parameter nodes for the
 * solver. The ExpandableObjectConverter lets a property grid open the object and edit each
 * property in place.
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
    /// The geometry and operating parameters of a hydrocyclone (cluster).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CycloneParameters : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Each unit object starts as its own new instance, so a freshly built object has no null
        /// members and shares none with another object until a setter or Deserialize replaces them.
        /// </summary>
        private LengthAndUnit d50C = new LengthAndUnit();
        private LengthAndUnit d50Target = new LengthAndUnit();
        private LengthAndUnit diameter = new LengthAndUnit();
        private LengthAndUnit vortex = new LengthAndUnit();
        private LengthAndUnit inlet = new LengthAndUnit();
        private LengthAndUnit spigot = new LengthAndUnit();
        private DegreeAndUnit coneAngle = new DegreeAndUnit();
        private ValueAndPercentage passing = new ValueAndPercentage();
        private PressureAndUnit pressureDrop = new PressureAndUnit();
        private PressureAndUnit maxPressureDrop = new PressureAndUnit();
        private ValueAndPercentage terminalDensity = new ValueAndPercentage();
        private ValueAndPercentage split = new ValueAndPercentage();
        /// <summary>
        /// The defaults are a capacity factor of 1.0 and one unit. The setters do no range checks,
        /// so zero or negative values reach the archive and, for numberUnits, the solver XML.
        /// </summary>
        private double capacityFactor = 1.0;
        private int numberUnits = 1;
        private bool specifyPressure = false;
        /// <summary>
        /// Serialize skips this flag, so it is never saved, while Clone's MemberwiseClone copies
        /// its current value.
        /// </summary>
        private bool deserializing;

        public CycloneParameters()
        {
        }

        /// <summary>
        /// Takes the archive but reads nothing from it; the fields keep their initial values until
        /// Deserialize fills them.
        /// </summary>
        protected CycloneParameters(StructuredDeserializationArchive archive)
        {
        }

        /// <summary>
        /// The setters store the given object itself, so the caller and this instance then share
        /// it; use Clone to get a separate copy.
        /// </summary>
        public LengthAndUnit D50C
        {
            get { return d50C; }
            set { d50C = value; }
        }

        public LengthAndUnit D50Target
        {
            get { return d50Target; }
            set { d50Target = value; }
        }

        public LengthAndUnit Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }

        public LengthAndUnit Vortex
        {
            get { return vortex; }
            set { vortex = value; }
        }

        public LengthAndUnit Inlet
        {
            get { return inlet; }
            set { inlet = value; }
        }

        public LengthAndUnit Spigot
        {
            get { return spigot; }
            set { spigot = value; }
        }

        public DegreeAndUnit ConeAngle
        {
            get { return coneAngle; }
            set { coneAngle = value; }
        }

        public ValueAndPercentage Passing
        {
            get { return passing; }
            set { passing = value; }
        }

        public PressureAndUnit PressureDrop
        {
            get { return pressureDrop; }
            set { pressureDrop = value; }
        }

        public PressureAndUnit MaxPressureDrop
        {
            get { return maxPressureDrop; }
            set { maxPressureDrop = value; }
        }

        public ValueAndPercentage TerminalDensity
        {
            get { return terminalDensity; }
            set { terminalDensity = value; }
        }

        public ValueAndPercentage Split
        {
            get { return split; }
            set { split = value; }
        }

        public double CapacityFactor
        {
            get { return capacityFactor; }
            set { capacityFactor = value; }
        }

        public int NumberUnits
        {
            get { return numberUnits; }
            set { numberUnits = value; }
        }

        public bool SpecifyPressure
        {
            get { return specifyPressure; }
            set { specifyPressure = value; }
        }

        /// <summary>
        /// Browsable(false) hides it from property grids; nothing in this class reads it.
        /// </summary>
        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        /// <summary>
        /// Writes the version, then the twelve unit objects, then the double, int and bool.
        /// Deserialize must read the same sequence, so a field added or moved has to change both
        /// methods together.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(d50C);
            archive.WriteObject(d50Target);
            archive.WriteObject(diameter);
            archive.WriteObject(vortex);
            archive.WriteObject(inlet);
            archive.WriteObject(spigot);
            archive.WriteObject(coneAngle);
            archive.WriteObject(passing);
            archive.WriteObject(pressureDrop);
            archive.WriteObject(maxPressureDrop);
            archive.WriteObject(terminalDensity);
            archive.WriteObject(split);
            archive.Write(capacityFactor);
            archive.Write(numberUnits);
            archive.Write(specifyPressure);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Each "as" cast yields null instead of throwing when the archive returns another
            // type, so a stream out of step with Serialize leaves null members here.
            d50C = archive.ReadObject() as LengthAndUnit;
            d50Target = archive.ReadObject() as LengthAndUnit;
            diameter = archive.ReadObject() as LengthAndUnit;
            vortex = archive.ReadObject() as LengthAndUnit;
            inlet = archive.ReadObject() as LengthAndUnit;
            spigot = archive.ReadObject() as LengthAndUnit;
            coneAngle = archive.ReadObject() as DegreeAndUnit;
            passing = archive.ReadObject() as ValueAndPercentage;
            pressureDrop = archive.ReadObject() as PressureAndUnit;
            maxPressureDrop = archive.ReadObject() as PressureAndUnit;
            terminalDensity = archive.ReadObject() as ValueAndPercentage;
            split = archive.ReadObject() as ValueAndPercentage;
            capacityFactor = archive.ReadDouble();
            numberUnits = archive.ReadInt32();
            specifyPressure = archive.ReadBoolean();
        }

        /// <summary>
        /// MemberwiseClone copies the double, the int and both bools. Each unit object is then
        /// replaced by its own Clone, so edits to the copy never reach the original; a null member
        /// stays null.
        /// </summary>
        public object Clone()
        {
            CycloneParameters c = MemberwiseClone() as CycloneParameters;
            c.d50C = d50C == null ? null : d50C.Clone() as LengthAndUnit;
            c.d50Target = d50Target == null ? null : d50Target.Clone() as LengthAndUnit;
            c.diameter = diameter == null ? null : diameter.Clone() as LengthAndUnit;
            c.vortex = vortex == null ? null : vortex.Clone() as LengthAndUnit;
            c.inlet = inlet == null ? null : inlet.Clone() as LengthAndUnit;
            c.spigot = spigot == null ? null : spigot.Clone() as LengthAndUnit;
            c.coneAngle = coneAngle == null ? null : coneAngle.Clone() as DegreeAndUnit;
            c.passing = passing == null ? null : passing.Clone() as ValueAndPercentage;
            c.pressureDrop = pressureDrop == null ? null : pressureDrop.Clone() as PressureAndUnit;
            c.maxPressureDrop = maxPressureDrop == null ? null : maxPressureDrop.Clone() as PressureAndUnit;
            c.terminalDensity = terminalDensity == null ? null : terminalDensity.Clone() as ValueAndPercentage;
            c.split = split == null ? null : split.Clone() as ValueAndPercentage;
            return c;
        }

        /// <summary>
        /// Appends the cyclone geometry and operating parameters under node.
        /// </summary>
        public void XmlParameters(XmlNode node)
        {
            // CycadXml holds no fields, so a new instance per call carries no state between calls.
            CycadXml xml = new CycadXml();
            // Writes eight Parameter nodes in this order, each holding the member's text value and
            // unit. D50Target, Passing, MaxPressureDrop, TerminalDensity, Split, CapacityFactor
            // and SpecifyPressure are not sent. Names with spaces are fine, because they become
            // the text of a Name child, not element names.
            xml.AppendXmlParameterNode(node, "d50c", d50C.Length, d50C.Unit);
            xml.AppendXmlParameterNode(node, "Diameter", diameter.Length, diameter.Unit);
            xml.AppendXmlParameterNode(node, "Vortex", vortex.Length, vortex.Unit);
            xml.AppendXmlParameterNode(node, "Inlet", inlet.Length, inlet.Unit);
            xml.AppendXmlParameterNode(node, "Spigot", spigot.Length, spigot.Unit);
            xml.AppendXmlParameterNode(node, "Cone Angle", coneAngle.Degree, coneAngle.Unit);
            xml.AppendXmlParameterNode(node, "Pressure Drop", pressureDrop.Pressure, pressureDrop.Unit);
            // The count goes as integer text with an empty Unit; for example, 4 units gives Name
            // "Number Of Units", Value "4", Unit "".
            xml.AppendXmlParameterNode(node, "Number Of Units", numberUnits.ToString(), "");
        }

        /// <summary>
        /// A fixed label, which a property grid shows for the collapsed object whatever the values
        /// are.
        /// </summary>
        public override string ToString()
        {
            return "Cyclone Parameters";
        }
    }
}
