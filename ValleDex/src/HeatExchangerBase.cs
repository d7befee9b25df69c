/*
 * Base for heat-exchanging process units; it holds the evaporator model, steam economy, boiling
 * point rise and heat-transfer settings, plus an inlet and an outlet heat-transfer connection
 * point. When the unit is added to a diagram, those two points are put into ConnectionPoints if no
 * point of that name exists yet, and then the points are coloured. SerializeObjectInfo writes a
 * version marker followed by a fixed field order, which DeserializeObjectInfo reads back in the
 * same order. CloneInternals copies these values onto clones, and XmlProcessUnit exports them as
 * parameter nodes. Private helpers ask MassAndEnergyFlowsProcessUnit for this unit's mass and
 * volume flows.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;


using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;

using DorvoTec;

namespace ValleDex
{
    [Serializable()]
    [CycadElement("Process Unit")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class HeatExchangerBase : PFDLibProcessUnitBase, IProcessUnitResultsExtended
    {
        /// <summary>
        /// The defaults are a Steady model and a steam economy of 0, and the constructor sets the
        /// boiling point rise's temperature text to "0.0".
        /// </summary>
        private eEvaporatorModel evaporatorModel = eEvaporatorModel.Steady;
        private double steamEconomy;
        private TemperatureAndUnit boilingPointRise = new TemperatureAndUnit();

        /// <summary>
        /// A collection of heat transfer connection points.
        /// </summary>
        private ConnectionPointCollection heatTransferPoints;

        /// <summary>
        /// Field initializers such as this one run under both constructors, unlike
        /// heatTransferPoints, which only the parameterless constructor creates.
        /// </summary>
        private HeatTransfer heatTransfer = new HeatTransfer();

        /// <summary>
        /// Heat transfer connection points.
        /// </summary>
        public HeatTransferPoint heatTransferPtIn = new HeatTransferPoint(ConnectionPointType.Inlet, ElementPointPositionType.Bottom, "Heat Transfer Inlet");
        /// <summary>
        /// Both points start at the Bottom position. Their names are the keys OnAddToDiagram checks
        /// before adding them, and the falling-film evaporator looks up the same names to
        /// reposition them.
        /// </summary>
        public HeatTransferPoint heatTransferPtOut = new HeatTransferPoint(ConnectionPointType.Outlet, ElementPointPositionType.Bottom, "Heat Transfer Outlet");

        /// <summary>
        /// Constructor.
        /// </summary>
        public HeatExchangerBase()
        {
            // Only this constructor creates the collection; under the archive constructor it stays
            // null until DeserializeObjectInfo deals with it.
            heatTransferPoints = new ConnectionPointCollection(this);
            boilingPointRise.Temperature = "0.0";
        }


        #region IStructuredSerializedObject members

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected HeatExchangerBase(StructuredDeserializationArchive archive)
               : base(archive)
        {
        }

        /// <summary> 
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The write order is base, version, model as an int, point count followed by each
            // point, heat transfer, steam economy, then boiling point rise; DeserializeObjectInfo
            // must read in exactly this order.
            archive.WriteVersion(2, 0, 0, 4);
            archive.Write((int)this.evaporatorModel);
            // Write the list of heat transfer connection points.
            if (this.heatTransferPoints == null)
            {
                // A null collection is written as a count of zero, so the reader needs no separate
                // marker for it.
                archive.Write(0);
            }
            else
            {
                archive.Write(this.heatTransferPoints.Count);
                for (int i = 0; i < this.heatTransferPoints.Count; i++)
                {
                    archive.WriteObject((HeatTransferPoint)this.heatTransferPoints[i]);
                }
            }
            archive.WriteObject(this.heatTransfer);
            archive.Write(this.steamEconomy);
            archive.WriteObject(this.boilingPointRise);
        }

        /// <summary> 
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 4);
            // The model comes back from the Int32 written by SerializeObjectInfo and is converted
            // to the enum through short.
            this.evaporatorModel = (eEvaporatorModel)(short)archive.ReadInt32();
            int countHeatTransferPoints = 0;

            //version 2.0.0.4.
            countHeatTransferPoints = archive.ReadInt32();
            // Under the archive constructor the collection is still null here, so it is created,
            // but only when there are points to read; with a count of zero it can stay null.
            if ((this.heatTransferPoints == null) && (countHeatTransferPoints > 0))
                this.heatTransferPoints = new ConnectionPointCollection(this);
            if (this.heatTransferPoints != null)
            {
                for (int i = 0; i < countHeatTransferPoints; i++)
                {
                    // The as cast yields null instead of throwing if the archive holds another
                    // type at this position.
                    HeatTransferPoint newPt = archive.ReadObject() as HeatTransferPoint;
                    if (this.heatTransferPoints != null)
                        heatTransferPoints.Add(newPt);
                }
            }
            // The remaining fields are read in write order, and each as cast yields null on a type
            // mismatch.
            this.heatTransfer = archive.ReadObject() as HeatTransfer;
            this.steamEconomy = archive.ReadDouble();
            this.boilingPointRise = archive.ReadObject() as TemperatureAndUnit;
        }
        #endregion

        #region BaseObject members

        /// <summary> 
        /// This is the clone implementation.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, Boolean resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // For a target that is not a HeatExchangerBase, only the base state is copied.
            // Otherwise the model and steam economy are copied as values, while boiling point
            // rise, heat loss and heat transfer receive Clone() results instead of this object's
            // references.
            if (!(shallowCopy is HeatExchangerBase))
                return;
            (shallowCopy as HeatExchangerBase).EvaporatorModel = this.evaporatorModel;
            (shallowCopy as HeatExchangerBase).steamEconomy = this.steamEconomy;
            (shallowCopy as HeatExchangerBase).boilingPointRise = this.boilingPointRise.Clone() as TemperatureAndUnit;
            (shallowCopy as HeatExchangerBase).HeatLoss = this.HeatLoss.Clone() as EnergyLoss;
            (shallowCopy as HeatExchangerBase).HeatTransfer = this.HeatTransfer.Clone() as HeatTransfer;


        }
        #endregion


        #region Properties
        [Category("EnergyBalance"), CycadElement()]
        [Description("Set the information required in order to calculate the heat transfer to the equipment.")]
        public HeatTransfer HeatTransfer
        {
            get
            {
                return this.heatTransfer;
            }
            set
            {
                // Change events are raised only when the new value differs by the != comparison,
                // with the changing event before the assignment and the changed event after it.
                if (this.heatTransfer != value)
                {
                    RaisePropertyChangingEvent("HeatTransfer");
                    this.heatTransfer = value;
                    RaisePropertyChangedEvent("HeatTransfer");
                }
            }
        }

        [Category("Calculation"), CycadElement()]
        [Description("The increase of the boiling point of the solution above that of pure water due to salts in solution.")]
        public TemperatureAndUnit BoilingPointRise
        {
            get { return boilingPointRise; }
            set
            {
                if (boilingPointRise != value)
                {
                    // The event name is the spaced label "Boiling Point Rise", not the property
                    // name.
                    RaisePropertyChangingEvent("Boiling Point Rise");
                    boilingPointRise = value;
                    RaisePropertyChangedEvent("Boiling Point Rise");
                }
            }
        }

        [Category("Calculation"), CycadElement()]
        [Description("The amount of water evaporated per ton of steam provided. This is used to calculate the steam supply to the evaporator.")]
        public Double SteamEconomy
        {
            get { return steamEconomy; }
            set
            {
                if (steamEconomy != value)
                {
                    // The events use "Steam Efficiency", the same label that XmlProcessUnit writes
                    // for this value.
                    RaisePropertyChangingEvent("Steam Efficiency");
                    steamEconomy = value;
                    RaisePropertyChangedEvent("Steam Efficiency");
                }
            }
        }

        [Category("Calculation")]
        [Description("The type of evaporator model to be used.")]
        public eEvaporatorModel EvaporatorModel
        {
            get { return evaporatorModel; }
            set
            {
                // Unlike the other properties, the model setter raises no change events.
                if (evaporatorModel != value)
                {
                    evaporatorModel = value;
                }
            }
        }
        #endregion

        protected override void OnAddToDiagram(Document document)
        {
            // Points are added only after a name check, so a unit that already has them, for
            // instance after loading, gets no duplicates; colouring runs once both are present.
            base.OnAddToDiagram(document);

            // color connection points
            if (!this.ConnectionPoints.Contains(this.heatTransferPtIn.Name))
                this.ConnectionPoints.Add(this.heatTransferPtIn);
            if (!this.ConnectionPoints.Contains(this.heatTransferPtOut.Name))
                this.ConnectionPoints.Add(this.heatTransferPtOut);
            ColorConnectionPoints();
        }

        /// <summary>
        /// Populates the specified XML element with the necessary information
        /// from this process unit.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            CycadXml co = new CycadXml();

            // ParameterList is looked up under node after the base has written its part. Steam
            // economy is written with double.ToString(), so its text follows the current culture,
            // and the model is written as its enum name.
            XmlNode parameterListNode = node.SelectSingleNode("ParameterList");
            co.AppendXmlParameterNode(parameterListNode, "Steam Efficiency", this.steamEconomy.ToString(), "");
            co.AppendXmlParameterNode(parameterListNode, "Model", this.evaporatorModel.ToString(), "");
            // EnergyBalanceList is taken from inside ParameterList and filled from this unit's
            // heat transfer through a separate HeatTransfer instance.
            System.Xml.XmlNode heatTransferNode = parameterListNode.SelectSingleNode("EnergyBalanceList");

            HeatTransfer h = new HeatTransfer();
            h.XmlHeatTransfer(this.heatTransfer, (XmlElement)heatTransferNode);
            // Both nodes are already in the tree, so these AppendChild calls move
            // EnergyBalanceList to the end of ParameterList and ParameterList to the end of node
            // instead of copying them.
            parameterListNode.AppendChild(heatTransferNode);

            node.AppendChild(parameterListNode);
        }



        /// <summary>
        /// Each helper builds a fresh MassAndEnergyFlowsProcessUnit and passes this unit to it.
        /// </summary>
        private double MassToUnit()
        {
            MassAndEnergyFlowsProcessUnit ma = new MassAndEnergyFlowsProcessUnit();
            return ma.MassToUnit(this);
        }

        private double MassFromUnit()
        {
            MassAndEnergyFlowsProcessUnit ma = new MassAndEnergyFlowsProcessUnit();
            return ma.MassFromUnit(this);
        }

        private string VolumeToUnit()
        {
            MassAndEnergyFlowsProcessUnit ma = new MassAndEnergyFlowsProcessUnit();
            int decPl = 2;
            // The format becomes "{0:f2}", so a volume of 3.14159 is shown as "3.14" followed by
            // ", " and the unit text.
            string strFormat = "{0:f" + decPl.ToString() + "}";
            double v = ma.VolumeToUnit(this);
            string u = ma.ProcessStreamVolumeUnits();
            return string.Format(strFormat, v) + ", " + u;
        }

        private string VolumeDesignToUnit()
        {
            MassAndEnergyFlowsProcessUnit ma = new MassAndEnergyFlowsProcessUnit();
            int decPl = 2;
            // This uses the same two-decimal formatting as VolumeToUnit, applied to the design
            // volume.
            string strFormat = "{0:f" + decPl.ToString() + "}";
            double v = ma.VolumeDesignToUnit(this);
            string u = ma.ProcessStreamVolumeUnits();
            return string.Format(strFormat, v) + ", " + u;
        }
    }
}
