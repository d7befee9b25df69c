/*
 * Groups the solids properties of a stream into one object that a property grid can expand, that
 * writes itself to and reads itself from a structured archive, and that can be deep-copied.
 * Serialize and Deserialize form a pair. Deserialize must read the version stamp, the eight nested
 * objects, the shape and the type string in the same order that Serialize wrote them. Clone starts
 * from a member-wise copy and then gives the copy its own nested value objects, so editing one
 * copy leaves the other alone.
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
    /// The solids properties of a stream that crushers, mills and screens size with: bulk and specific density, clay content, abrasion and work indices, strength, shape and material type.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MaterialProperties : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Every nested value starts as a fresh default object, so a new instance has no null
        /// members until a setter or Deserialize puts null there.
        /// </summary>
        private DensityAndUnit bulkDensity = new DensityAndUnit();
        private DensityAndUnit specificDensity = new DensityAndUnit();
        private ValueAndPercentage clayPercent = new ValueAndPercentage();
        private AbrasionIndexAndUnit abrasionIndex = new AbrasionIndexAndUnit();
        private WorkIndexAndUnit crusherWorkIndex = new WorkIndexAndUnit();
        private WorkIndexAndUnit bondRodWorkIndex = new WorkIndexAndUnit();
        private WorkIndexAndUnit bondBallWorkIndex = new WorkIndexAndUnit();
        private PressureAndUnit uniaxialCompressiveStrength = new PressureAndUnit();
        private eMaterialShape materialShape = eMaterialShape.Cubical;
        private string materialType = "";
        /// <summary>
        /// Only stored and exposed through Deserializing; nothing in this class sets it, and
        /// Serialize does not write it.
        /// </summary>
        private bool deserializing;

        public MaterialProperties()
        {
        }

        /// <summary>
        /// The archive is not read here; every field keeps its initializer default.
        /// </summary>
        protected MaterialProperties(StructuredDeserializationArchive archive)
        {
        }

        public DensityAndUnit BulkDensity
        {
            get { return bulkDensity; }
            set { bulkDensity = value; }
        }

        public DensityAndUnit SpecificDensity
        {
            get { return specificDensity; }
            set { specificDensity = value; }
        }

        public ValueAndPercentage ClayPercent
        {
            get { return clayPercent; }
            set { clayPercent = value; }
        }

        public AbrasionIndexAndUnit AbrasionIndex
        {
            get { return abrasionIndex; }
            set { abrasionIndex = value; }
        }

        public WorkIndexAndUnit CrusherWorkIndex
        {
            get { return crusherWorkIndex; }
            set { crusherWorkIndex = value; }
        }

        public WorkIndexAndUnit BondRodWorkIndex
        {
            get { return bondRodWorkIndex; }
            set { bondRodWorkIndex = value; }
        }

        public WorkIndexAndUnit BondBallWorkIndex
        {
            get { return bondBallWorkIndex; }
            set { bondBallWorkIndex = value; }
        }

        public PressureAndUnit UniaxialCompressiveStrength
        {
            get { return uniaxialCompressiveStrength; }
            set { uniaxialCompressiveStrength = value; }
        }

        public eMaterialShape MaterialShape
        {
            get { return materialShape; }
            set { materialShape = value; }
        }

        public string MaterialType
        {
            get { return materialType; }
            set { materialType = value; }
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
            archive.WriteObject(bulkDensity);
            archive.WriteObject(specificDensity);
            archive.WriteObject(clayPercent);
            archive.WriteObject(abrasionIndex);
            archive.WriteObject(crusherWorkIndex);
            archive.WriteObject(bondRodWorkIndex);
            archive.WriteObject(bondBallWorkIndex);
            archive.WriteObject(uniaxialCompressiveStrength);
            // The shape is written as its integer value, so changing the numeric values of
            // eMaterialShape changes how saved archives load.
            archive.Write((int)materialShape);
            // A null type is written as an empty string, so the archive never holds null here and
            // a round trip turns null into "".
            archive.Write(materialType == null ? "" : materialType);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Each "as" cast yields null instead of throwing when the archive returns an object of
            // another type, so a mismatch shows up later as a null member.
            bulkDensity = archive.ReadObject() as DensityAndUnit;
            specificDensity = archive.ReadObject() as DensityAndUnit;
            clayPercent = archive.ReadObject() as ValueAndPercentage;
            abrasionIndex = archive.ReadObject() as AbrasionIndexAndUnit;
            crusherWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            bondRodWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            bondBallWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            uniaxialCompressiveStrength = archive.ReadObject() as PressureAndUnit;
            // An integer with no matching eMaterialShape member is still cast without error.
            materialShape = (eMaterialShape)archive.ReadInt32();
            materialType = archive.ReadString();
        }

        public object Clone()
        {
            // MemberwiseClone copies the shape, the type string and the flag directly; sharing the
            // string is harmless because strings are immutable.
            MaterialProperties c = MemberwiseClone() as MaterialProperties;
            // Each nested object is replaced with its own clone, so the copy shares no value
            // object with the original; a null member stays null.
            c.bulkDensity = bulkDensity == null ? null : bulkDensity.Clone() as DensityAndUnit;
            c.specificDensity = specificDensity == null ? null : specificDensity.Clone() as DensityAndUnit;
            c.clayPercent = clayPercent == null ? null : clayPercent.Clone() as ValueAndPercentage;
            c.abrasionIndex = abrasionIndex == null ? null : abrasionIndex.Clone() as AbrasionIndexAndUnit;
            c.crusherWorkIndex = crusherWorkIndex == null ? null : crusherWorkIndex.Clone() as WorkIndexAndUnit;
            c.bondRodWorkIndex = bondRodWorkIndex == null ? null : bondRodWorkIndex.Clone() as WorkIndexAndUnit;
            c.bondBallWorkIndex = bondBallWorkIndex == null ? null : bondBallWorkIndex.Clone() as WorkIndexAndUnit;
            c.uniaxialCompressiveStrength = uniaxialCompressiveStrength == null ? null : uniaxialCompressiveStrength.Clone() as PressureAndUnit;
            return c;
        }

        public override string ToString()
        {
            // A fixed label, which an expandable property grid row shows in place of the values.
            return "Material Properties";
        }
    }
}
