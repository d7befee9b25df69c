/*
 * Pairs a rotation speed with the fraction of rated speed, which starts at "100.0", and saves both
 * as nested objects behind a version header. Clone replaces both references in the copy with the
 * results of their own Clone calls and checks each for null first. ToString builds a label from
 * the speed and its unit.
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
    /// The speed of a pump and the fraction of its rated speed.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PumpSpeed : ICloneable, IInlineSerialization
    {
        private RotationSpeedAndUnit speed = new RotationSpeedAndUnit();
        private ValueAndPercentage fractionOfRated = new ValueAndPercentage("100.0");
        private bool deserializing;

        public PumpSpeed()
        {
        }

        protected PumpSpeed(StructuredDeserializationArchive archive)
        {
        }

        public RotationSpeedAndUnit Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public ValueAndPercentage FractionOfRated
        {
            get { return fractionOfRated; }
            set { fractionOfRated = value; }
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
            archive.WriteObject(speed);
            archive.WriteObject(fractionOfRated);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Reads in the order written, speed and then fraction; a stored object of another type
            // makes its as cast yield null.
            speed = archive.ReadObject() as RotationSpeedAndUnit;
            fractionOfRated = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            PumpSpeed c = MemberwiseClone() as PumpSpeed;
            // The null checks let a PumpSpeed whose parts were left null by Deserialize still be
            // cloned; such a part stays null in the copy.
            c.speed = speed == null ? null : speed.Clone() as RotationSpeedAndUnit;
            c.fractionOfRated = fractionOfRated == null ? null : fractionOfRated.Clone() as ValueAndPercentage;
            return c;
        }

        /// <summary>
        /// Joins the speed's own text and its unit with one space, so the result depends on
        /// RotationSpeedAndUnit's ToString; speed must not be null here.
        /// </summary>
        public override string ToString()
        {
            return speed.ToString() + " " + speed.Unit;
        }
    }
}
