/*
 * Groups the length, outer and inner diameters and fill of a cylindrical unit into one object that
 * can be edited and streamed. Serialize writes a version and then the four members in a fixed
 * order, and Deserialize reads them back in that order. Clone copies each member, so the copy can
 * be changed without touching the original.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The length, outer and inner diameter and fill of a cylindrical unit (kiln, reactor).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DimensionAndUnit : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Each member starts as a new instance of its own, so a new object shares nothing with
        /// another.
        /// </summary>
        private LengthAndUnit length = new LengthAndUnit();
        private LengthAndUnit outerDiameter = new LengthAndUnit();
        private LengthAndUnit innerDiameter = new LengthAndUnit();
        private ValueAndPercentage fill = new ValueAndPercentage();
        private bool deserializing;

        public DimensionAndUnit()
        {
        }

        /// <summary>
        /// Reads nothing from the archive; the members keep their initial instances until
        /// Deserialize replaces them.
        /// </summary>
        protected DimensionAndUnit(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit Length
        {
            get { return length; }
            set { length = value; }
        }

        public LengthAndUnit OuterDiameter
        {
            get { return outerDiameter; }
            set { outerDiameter = value; }
        }

        public LengthAndUnit InnerDiameter
        {
            get { return innerDiameter; }
            set { innerDiameter = value; }
        }

        public ValueAndPercentage Fill
        {
            get { return fill; }
            set { fill = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        /// <summary>
        /// The order is length, outer diameter, inner diameter, fill. Deserialize depends on
        /// exactly this sequence, and the deserializing flag is not written.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(length);
            archive.WriteObject(outerDiameter);
            archive.WriteObject(innerDiameter);
            archive.WriteObject(fill);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Each "as" cast gives null instead of throwing if the archive hands back another
            // type.
            length = archive.ReadObject() as LengthAndUnit;
            outerDiameter = archive.ReadObject() as LengthAndUnit;
            innerDiameter = archive.ReadObject() as LengthAndUnit;
            fill = archive.ReadObject() as ValueAndPercentage;
        }

        /// <summary>
        /// MemberwiseClone copies the deserializing flag; the four members are then replaced by
        /// their own clones.
        /// </summary>
        public object Clone()
        {
            DimensionAndUnit d = this.MemberwiseClone() as DimensionAndUnit;
            d.length = length.Clone() as LengthAndUnit;
            d.outerDiameter = outerDiameter.Clone() as LengthAndUnit;
            d.innerDiameter = innerDiameter.Clone() as LengthAndUnit;
            d.fill = fill.Clone() as ValueAndPercentage;
            return d;
        }

        /// <summary>
        /// A fixed label for the collapsed entry in a property grid.
        /// </summary>
        public override string ToString()
        {
            return "Dimensions";
        }
    }
}
