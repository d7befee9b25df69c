/*
 * Groups three value objects and a shape choice for a burner flame; the C50 position starts at
 * "50.0" and the shape at cylindrical. Serialize writes the three objects and then the shape as an
 * integer after a version mark. Deserialize reads them in the same order, so the two methods must
 * change together. Clone gives the copy its own length, C50 and nozzle objects.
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
    /// The flame of a kiln burner: its length, the position of its 50 % heat release, the nozzle
    /// position and its shape.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FlameDimensions : ICloneable, IInlineSerialization
    {
        private LengthAndUnit flameLength = new LengthAndUnit();
        /// <summary>
        /// Built with "50.0" rather than through the default constructor used for the two lengths,
        /// so a new flame's C50 starts at 50.0.
        /// </summary>
        private ValueAndPercentage flameC50 = new ValueAndPercentage("50.0");
        private LengthAndUnit nozzlePosition = new LengthAndUnit();
        private eFlameShape flameShape = eFlameShape.Cylindrical;
        private bool deserializing;

        public FlameDimensions()
        {
        }

        /// <summary>
        /// Reads nothing from archive; the field initializers above still give the defaults.
        /// </summary>
        protected FlameDimensions(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit FlameLength
        {
            get { return flameLength; }
            set { flameLength = value; }
        }

        public ValueAndPercentage FlameC50
        {
            get { return flameC50; }
            set { flameC50 = value; }
        }

        public LengthAndUnit NozzlePosition
        {
            get { return nozzlePosition; }
            set { nozzlePosition = value; }
        }

        public eFlameShape FlameShape
        {
            get { return flameShape; }
            set { flameShape = value; }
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
            archive.WriteObject(flameLength);
            archive.WriteObject(flameC50);
            archive.WriteObject(nozzlePosition);
            // The shape comes last as an integer and is cast back in Deserialize, so the order of
            // the eFlameShape members fixes what a stored number means.
            archive.Write((int)flameShape);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            flameLength = archive.ReadObject() as LengthAndUnit;
            flameC50 = archive.ReadObject() as ValueAndPercentage;
            nozzlePosition = archive.ReadObject() as LengthAndUnit;
            flameShape = (eFlameShape)archive.ReadInt32();
        }

        public object Clone()
        {
            // The enum and flag are copied by value, but the three objects would be shared without
            // the clones below.
            FlameDimensions f = MemberwiseClone() as FlameDimensions;
            f.flameLength = flameLength.Clone() as LengthAndUnit;
            f.flameC50 = flameC50.Clone() as ValueAndPercentage;
            f.nozzlePosition = nozzlePosition.Clone() as LengthAndUnit;
            return f;
        }

        public override string ToString()
        {
            // Returns a fixed label, which an expandable property grid entry shows as its
            // collapsed text.
            return "Flame";
        }
    }
}
