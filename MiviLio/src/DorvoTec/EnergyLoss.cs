/*
 * Holds the inputs of a heat loss setting: a model choice plus five value-and-unit objects. Each
 * object covers one quantity that any of the models may use, and all five are kept and saved
 * whichever model is chosen. Serialize and Deserialize write and read the same seven items in the
 * same order after a version mark, so a change to one must be made to the other. Clone copies the
 * object and gives the copy its own value objects. XmlHeatLoss writes all six settings as
 * parameter nodes for an XML report.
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
    /// The heat lost by a unit: an absolute rate, a percentage of the heat content, or from the
    /// shell area, shell temperature and heat transfer coefficient.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class EnergyLoss : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Defaults to the absolute model; the fields below also start as fresh objects, so a new
        /// instance returns objects, not null, from every property.
        /// </summary>
        private eHeatLossModel model = eHeatLossModel.Absolute;
        private EnergyRateAndUnit heatLoss = new EnergyRateAndUnit();
        private ValueAndPercentage heatLossPercentage = new ValueAndPercentage();
        private AreaAndUnit area = new AreaAndUnit();
        private TemperatureAndUnit shellTemperature = new TemperatureAndUnit();
        private HeatTransferAndUnit heatTransferCoefficient = new HeatTransferAndUnit();
        private bool deserializing;

        public EnergyLoss()
        {
        }

        /// <summary>
        /// Reads nothing from archive; the field initializers above still run, so the instance
        /// starts with the same defaults as the public constructor.
        /// </summary>
        protected EnergyLoss(StructuredDeserializationArchive archive)
        {
        }

        public eHeatLossModel Model
        {
            get { return model; }
            set { model = value; }
        }

        public EnergyRateAndUnit HeatLoss
        {
            get { return heatLoss; }
            set { heatLoss = value; }
        }

        public ValueAndPercentage HeatLossPercentage
        {
            get { return heatLossPercentage; }
            set { heatLossPercentage = value; }
        }

        public AreaAndUnit Area
        {
            get { return area; }
            set { area = value; }
        }

        public TemperatureAndUnit ShellTemperature
        {
            get { return shellTemperature; }
            set { shellTemperature = value; }
        }

        public HeatTransferAndUnit HeatTransferCoefficient
        {
            get { return heatTransferCoefficient; }
            set { heatTransferCoefficient = value; }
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
            // The model is stored as its integer value and cast back in Deserialize, so reordering
            // the members of eHeatLossModel would change what a stored number means.
            archive.Write((int)model);
            // Each value object is written whole, in the fixed order absolute rate, percentage,
            // area, shell temperature, coefficient, and Deserialize reads them back one for one in
            // that order.
            archive.WriteObject(heatLoss);
            archive.WriteObject(heatLossPercentage);
            archive.WriteObject(area);
            archive.WriteObject(shellTemperature);
            archive.WriteObject(heatTransferCoefficient);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            model = (eHeatLossModel)archive.ReadInt32();
            // Each ReadObject result is cast with as, so an object of another type gives null here
            // rather than an exception.
            heatLoss = archive.ReadObject() as EnergyRateAndUnit;
            heatLossPercentage = archive.ReadObject() as ValueAndPercentage;
            area = archive.ReadObject() as AreaAndUnit;
            shellTemperature = archive.ReadObject() as TemperatureAndUnit;
            heatTransferCoefficient = archive.ReadObject() as HeatTransferAndUnit;
        }

        public object Clone()
        {
            // MemberwiseClone copies the enum and flag by value but shares the five value objects,
            // so each one is cloned below; without that, editing the copy's area would also change
            // the original's.
            EnergyLoss e = MemberwiseClone() as EnergyLoss;
            e.heatLoss = heatLoss.Clone() as EnergyRateAndUnit;
            e.heatLossPercentage = heatLossPercentage.Clone() as ValueAndPercentage;
            e.area = area.Clone() as AreaAndUnit;
            e.shellTemperature = shellTemperature.Clone() as TemperatureAndUnit;
            e.heatTransferCoefficient = heatTransferCoefficient.Clone() as HeatTransferAndUnit;
            return e;
        }

        /// <summary>
        /// Appends the heat loss parameters of loss under node.
        /// </summary>
        public void XmlHeatLoss(EnergyLoss loss, XmlNode node)
        {
            // Everything is taken from loss, not from this instance, so the method writes
            // whichever EnergyLoss is passed in.
            CycadXml xml = new CycadXml();
            xml.AppendXmlParameterNode(node, "Heat Loss Absolute", loss.HeatLoss.EnergyRate, loss.HeatLoss.Unit);
            // The model goes out as its enum name with an empty unit, unlike the integer form that
            // Serialize uses.
            xml.AppendXmlParameterNode(node, "Heat Loss Model", loss.Model.ToString(), "");
            xml.AppendXmlParameterNode(node, "Heat Loss Percentage", loss.HeatLossPercentage.Percentage, loss.HeatLossPercentage.Unit);
            xml.AppendXmlParameterNode(node, "Heat Loss Area", loss.Area.Area, loss.Area.Unit);
            xml.AppendXmlParameterNode(node, "Heat Loss Shell Temperature", loss.ShellTemperature.Temperature, loss.ShellTemperature.Unit);
            xml.AppendXmlParameterNode(node, "Heat Loss Coefficient", loss.HeatTransferCoefficient.HeatTransferCoefficient, loss.HeatTransferCoefficient.Unit);
        }

        /// <summary>
        /// Returns a fixed label, which an expandable property grid entry shows as its collapsed
        /// text.
        /// </summary>
        public override string ToString()
        {
            return "Heat Loss";
        }
    }
}
