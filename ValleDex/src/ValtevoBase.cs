/*
 * Defines a process unit base that stores settings for flash, fines carryover, volume, heat
 * transfer, heat loss and agitator. When the unit is added to a populated diagram, it adds a
 * second inlet and gas in and vent points. The settings, the base's evaporation rate and any heat
 * transfer points are written to the archive in a fixed order and read back in the same order. The
 * heat transfer point collection exists only after an archive supplies at least one point.
 */
using System;
using System.ComponentModel;
using System.Xml;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// The PFDValtevoBase class summary.
    /// </summary>
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class ValtevoBase : PFDLibProcessUnitBase
    {
        private ValueAndPercentage flash = new ValueAndPercentage();
        private ValueAndPercentage finesCarryover = new ValueAndPercentage();
        private VolumeAndUnit volume = new VolumeAndUnit();
        private ValueAndPercentage volumeUtilisation = new ValueAndPercentage();
        private eHeatTransferEquipment heatTransferEquipment = eHeatTransferEquipment.CoolingCoil;
        private HeatTransfer heatTransfer = new HeatTransfer();
        private eAgitatorType agitationEquipment = eAgitatorType.Unspecified;
        private string agitatorTag = "";
        private int agitatorNumberOf;

        private EnergyLoss heatloss = new EnergyLoss();
        /// <summary>
        /// Stays null until deserialization reads a nonzero point count; a null collection is
        /// written as count 0.
        /// </summary>
        private ConnectionPointCollection heatTransferPoints;

        #region New Connetion Points

        // New Connectionpoint
        public ConnectionPoint input2 = new ConnectionPoint(IxdaLio.DrariRix.ConnectionPointType.InTerminal, ElementPointPositionType.None, "Inlet2");

        private ConnectionPoint outputMain = new ConnectionPoint(IxdaLio.DrariRix.ConnectionPointType.OutTerminal, ElementPointPositionType.LeftBottom, "Main Outlet");

        public ConnectionPoint gasIn = new ConnectionPoint(IxdaLio.DrariRix.ConnectionPointType.InTerminal, ElementPointPositionType.Top, "Gas In");
        public ConnectionPoint gasOut = new ConnectionPoint(IxdaLio.DrariRix.ConnectionPointType.OutTerminal, ElementPointPositionType.Bottom, "Vent");

        public ConnectionPoint flashOut = new ConnectionPoint(IxdaLio.DrariRix.ConnectionPointType.OutTerminal, ElementPointPositionType.Bottom, "Outlet2");

        // a HeatTransferpoint for an In terminal on the right
        private HeatTransferPoint heatTransferPtIn = new HeatTransferPoint(IxdaLio.DrariRix.ConnectionPointType.InTerminal, ElementPointPositionType.Right, "Heat Transfer Inlet");

        // a HeatTransferpoint for an Out terminal on the right
        private HeatTransferPoint heatTransferPtOut = new HeatTransferPoint(IxdaLio.DrariRix.ConnectionPointType.OutTerminal, ElementPointPositionType.Right, "Heat Transfer Outlet");

        #endregion

        public ValtevoBase()
        {
        }

        // CONSTRUCTION ---------------------------------------------------------------------

        [Description("Constructor.")]
        protected ValtevoBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The write order must match DeserializeObjectInfo field for field. EvaporationRate
            // sits between heatTransfer and flash, and finesCarryover comes last, after the heat
            // transfer points.
            archive.WriteVersion(2, 0, 0, 8);
            archive.WriteObject(volume);
            archive.WriteObject(volumeUtilisation);
            archive.Write((int)heatTransferEquipment);
            archive.WriteObject(heatloss);
            archive.WriteObject(heatTransfer);
            archive.WriteObject(EvaporationRate);
            archive.WriteObject(flash);
            archive.Write((int)agitationEquipment);
            archive.Write(agitatorTag);
            archive.Write(agitatorNumberOf);

            // The count is written before the points. For example, two points write 2 and then two
            // objects, so the reader knows how many objects to consume.
            if (heatTransferPoints == null)
                archive.Write(0);
            else
            {
                archive.Write(heatTransferPoints.Count);

                for (int j = 0; j < heatTransferPoints.Count; j++)
                    archive.WriteObject((HeatTransferPoint)heatTransferPoints[j]);
            }

            archive.WriteObject(finesCarryover);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Must come right after the base data, as in SerializeObjectInfo.
            archive.ReadVersion(2, 0, 0, 8);
            volume = archive.ReadObject() as VolumeAndUnit;
            volumeUtilisation = archive.ReadObject() as ValueAndPercentage;
            heatTransferEquipment = (eHeatTransferEquipment)archive.ReadInt32();
            heatloss = archive.ReadObject() as EnergyLoss;
            heatTransfer = archive.ReadObject() as HeatTransfer;
            EvaporationRate = archive.ReadObject() as EvaporationRateAndUnit;
            flash = archive.ReadObject() as ValueAndPercentage;
            agitationEquipment = (eAgitatorType)archive.ReadInt32();
            agitatorTag = archive.ReadString();
            agitatorNumberOf = archive.ReadInt32();

            int numberOfHXPts = 0;

            numberOfHXPts = archive.ReadInt32();

            // The collection is created lazily, only when the archive holds at least one point. A
            // count of 0 leaves a null collection null.
            if (heatTransferPoints == null && numberOfHXPts > 0)
                heatTransferPoints = new ConnectionPointCollection(this);

            if (heatTransferPoints != null)
            {
                for (int h = 0; h < numberOfHXPts; h++)
                {
                    // Each object is read even when it is not a HeatTransferPoint, so the archive
                    // stays in step. Such an item gives null, shows a message box and is skipped
                    // instead of added.
                    HeatTransferPoint tempHXpt = archive.ReadObject() as HeatTransferPoint;

                    if (heatTransferPoints != null && tempHXpt != null)
                        heatTransferPoints.Add(tempHXpt);
                    else
                        System.Windows.Forms.MessageBox.Show("HXpt is null!");
                }
            }

            // Read last to match the write order; an object of another type yields null.
            finesCarryover = archive.ReadObject() as ValueAndPercentage;
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        [Browsable(false)]
        public override string Description
        {
            get { return "ValtevoBase"; }
        }

        // PROPERTIES FOR PFD ELEMENT ---------------------------------------------------------------------

        [Category("Calculation"),
        Description("Percentage of the product that is generated as fines as is carride in the gas exit."),
        RecordableAttribute(true), InvalidateOnChangedAttribute(true), HookableAttribute(true),
        CycadElement]
        public ValueAndPercentage FinesCarryover
        {
            get
            {
                return finesCarryover;
            }

            set
            {
                // Notifications are raised under the name "Fines" with the flag true, and only
                // when the value compares unequal.
                if ((finesCarryover) != (value))
                {
                    RaisePropertyChangingEvent("Fines", true);

                    finesCarryover = value;

                    RaisePropertyChangedEvent("Fines", true);
                }
            }
        }

        // PRIVATE METHODS  ---------------------------------------------------------------------

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Points are added only to a collection that already has entries. Each one is skipped
            // if that instance or any point with the same name is already present, so adding the
            // unit again, or loading a diagram that already has these points, does not create
            // duplicates.
            if (ConnectionPoints.Count > 0)
            {
                // add new inlet to ConnectionPointCollection
                if (!ConnectionPoints.Contains(input2) && !ConnectionPoints.Contains("Inlet2"))
                    ConnectionPoints.Add(input2);

                // add gas connections to ConnectionPointCollection
                if (!ConnectionPoints.Contains(gasIn) && !ConnectionPoints.Contains("Gas In"))
                    ConnectionPoints.Add(gasIn);

                if (!ConnectionPoints.Contains(gasOut) && !ConnectionPoints.Contains("Vent"))
                    ConnectionPoints.Add(gasOut);
            }
        }

        // [PROTECTED] Draws shape for the element.
        //
        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        /// <summary>
        /// Adds nothing to the base XML output.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
    }
}
