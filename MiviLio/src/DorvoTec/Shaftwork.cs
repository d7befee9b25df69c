/*
 * Groups three quantities of a unit's shaft, the shaft work, the motor power and the gearbox
 * efficiency, as value-and-unit objects. Serialize writes a version stamp and then the three
 * objects in that order, and Deserialize reads them back in the same order. Clone replaces each
 * copied field with a clone of its own, so the copy shares no quantity object with the original.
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
    /// The work done on a unit by a rotating shaft: the shaft work, the motor power and the
    /// gearbox efficiency.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Shaftwork : ICloneable, IInlineSerialization
    {
        private EnergyRateAndUnit shaftWork = new EnergyRateAndUnit();
        private PowerAndUnit motorPower = new PowerAndUnit();
        /// <summary>
        /// Efficiency starts at "100.0" with the "%" unit that ValueAndPercentage supplies.
        /// </summary>
        private ValueAndPercentage efficiency = new ValueAndPercentage("100.0");
        private bool deserializing;

        public Shaftwork()
        {
        }

        protected Shaftwork(StructuredDeserializationArchive archive)
        {
        }

        public EnergyRateAndUnit ShaftWork
        {
            get { return shaftWork; }
            set { shaftWork = value; }
        }

        public PowerAndUnit MotorPower
        {
            get { return motorPower; }
            set { motorPower = value; }
        }

        public ValueAndPercentage Efficiency
        {
            get { return efficiency; }
            set { efficiency = value; }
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
            archive.WriteObject(shaftWork);
            archive.WriteObject(motorPower);
            archive.WriteObject(efficiency);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Each as cast yields null when the stored object has another type, and a null field
            // then makes Clone throw.
            shaftWork = archive.ReadObject() as EnergyRateAndUnit;
            motorPower = archive.ReadObject() as PowerAndUnit;
            efficiency = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            // MemberwiseClone alone would leave both objects holding the same three quantities, so
            // an edit through one would show in the other.
            Shaftwork s = MemberwiseClone() as Shaftwork;
            s.shaftWork = shaftWork.Clone() as EnergyRateAndUnit;
            s.motorPower = motorPower.Clone() as PowerAndUnit;
            s.efficiency = efficiency.Clone() as ValueAndPercentage;
            return s;
        }

        /// <summary>
        /// Appends the shaft work parameters of work under node.
        /// </summary>
        public void XmlShaftwork(Shaftwork work, XmlNode node)
        {
            CycadXml xml = new CycadXml();
            // Writes the quantities of work, not of this instance; efficiency goes out with an
            // empty unit rather than its Unit text.
            xml.AppendXmlParameterNode(node, "Shaft Work", work.ShaftWork.EnergyRate, work.ShaftWork.Unit);
            xml.AppendXmlParameterNode(node, "Motor Power", work.MotorPower.Power, work.MotorPower.Unit);
            xml.AppendXmlParameterNode(node, "Gearbox Efficiency", work.Efficiency.Percentage, "");
        }

        public override string ToString()
        {
            return "Shaft Work";
        }
    }
}
