using System;
using System.Xml;
using System.ComponentModel;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace ValleDex
{
    /// <summary>
    /// The attribute arguments give the element its type name StreamMixer and a Steady State label,
    /// and the type converter handles its property-grid conversion.
    /// </summary>
    [CustomElementType("StreamMixer", "Morgan", "Steady State")]
    [Description("StreamMixer")]
    [CycadElement("StreamMixer")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class StreamMixer : PFDLibProcessUnitBase, IStreamJoin
    {
        #region Constructor
        public StreamMixer()
        {
            // New elements default to a 0.5 m by 0.5 m square; the archive constructor sets no
            // size and leaves that to the base constructor.
            this.Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter), new MeasurementUnit(0.5, MeasurementUnitType.Meter));
        }
        [Description("Constructor.")]
        protected StreamMixer(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">
        /// <see cref="StructuredSerializationArchive"/> that should be used for the serialization.
        /// </param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version block follows the base data and must match the ReadVersion call below in
            // value and position.
            archive.WriteVersion(2, 0, 0, 1);
        }
        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">
        /// <see cref="StructuredDeserializationArchive"/> that should be used for the deserialization.
        /// </param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the version at the same position where SerializeObjectInfo wrote it.
            archive.ReadVersion(2, 0, 0, 1);
        }
        /// <summary>
        /// Implementation of the <see cref="BaseObject.CloneInternals"/>.
        /// </summary>
        /// <param name="shallowCopy">
        /// The new instance of the object to be cloned into, which is a shallow
        /// copy of <c>this</c> object instance.
        /// </param>
        /// <param name="resetNontransferableData">
        /// <c>true</c> when the nontransferable data of the copied <see cref="BaseObject"/>
        /// objects (e.g. Guids) should be reset, otherwise <c>false</c>.
        /// </param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Adds nothing beyond base cloning; a field that needs per-copy handling would have to
            // be copied here.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Methods
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only without a picture image; base drawing runs afterwards in
            // both cases.
            if (this.ElePicture == null || this.ElePicture.Image == null)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }
        protected void DrawSymbol(IRenderEngine engine)
        {
            Point2D pos = new Point2D();
            Point2D neg = new Point2D();
            Rendering.DrawRectangle(engine, this.BoundingRectangle);
            // Draws two lines into the same right-middle point. For a rectangle with Left 0 and
            // Right 0.5, the first line runs from (0, Top) to (0.5, Center.Y) and the second from
            // (0, Bottom) to that same point, forming a converging wedge.
            pos.X = BoundingRectangle.Left;
            pos.Y = BoundingRectangle.Top;
            neg.X = BoundingRectangle.Right;
            neg.Y = BoundingRectangle.Center.Y;
            Rendering.DrawLine(engine, pos, neg);
            // Only Y changes, so the second line starts at the bottom-left corner and ends at the
            // same neg point.
            pos.Y = BoundingRectangle.Bottom;
            Rendering.DrawLine(engine, pos, neg);
        }
        protected override void OnAddToDiagram(Document document)
        {
            // Base handling runs first; the point set it leaves is then positioned, colored and
            // has its tag hidden, and no limits are changed here.
            base.OnAddToDiagram(document);
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.DisplayTag = false;
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing moves unless a point named Inlet or Inlet1 exists; block mode uses the block
            // layout instead, and otherwise Inlet goes to the left and Outlet to the right.
            if (ConnectionPoints.Contains("Inlet") || ConnectionPoints.Contains("Inlet1"))
            {
                if (DrawAsBlock) { PositionConnectionPointsDrawAsABlock(); return; }
                if (ConnectionPoints.Contains("Inlet"))
                {
                    ((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Left;
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    ((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.Right;
                }
            }
        }
        #endregion

        #region Override Ancestor Public Properties
        /// <summary>
        /// Always yields an empty string and is hidden, so this element shows no reactions text.
        /// </summary>
        [Browsable(false)]
        [Editor(typeof(DorvoTec.UIReactionEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override string Reactions
        {
            get
            {
                return ("");
            }
        }
        [Browsable(false)]
        public override ReactionExtList ReactionList
        {
            get
            {
                // Yields the base list, or null when the base has none.
                if (base.ReactionList != null)
                {
                    return (base.ReactionList);
                }
                return (null);
            }
            set
            {
                // Events, with the true flag, fire only when the new value differs by the !=
                // comparison.
                if (base.ReactionList != value)
                {
                    RaisePropertyChangingEvent("ReactionList", true);
                    base.ReactionList = value;
                    RaisePropertyChangedEvent("ReactionList", true);
                }
            }
        }
        /// <summary>
        /// Hidden from the grid, and events fire only when the value actually changes; the energy,
        /// evaporation, volume, heat loss and shaft work properties below follow the same pattern.
        /// </summary>
        [Browsable(false)]
        public override eEnergyBalance EnergyBalance
        {
            get { return (base.EnergyBalance); }
            set
            {
                if (base.EnergyBalance != value)
                {
                    RaisePropertyChangingEvent("EnergyBalance");
                    base.EnergyBalance = value;
                    RaisePropertyChangedEvent("EnergyBalance");
                }
            }
        }
        /// <summary>
        /// Unlike in the distributor, HeatTransferDuty is hidden from the grid here.
        /// </summary>
        [Browsable(false)]
        public override EnergyRateAndUnit HeatTransferDuty
        {
            get { return (base.HeatTransferDuty); }
            set
            {
                if (base.HeatTransferDuty != value)
                {
                    RaisePropertyChangingEvent("HeatTransferDuty");
                    base.HeatTransferDuty = value;
                    RaisePropertyChangedEvent("HeatTransferDuty");
                }
            }
        }
        [Browsable(false)]
        public override EvaporationRateAndUnit EvaporationRate
        {
            get { return (base.EvaporationRate); }
            set
            {
                if (base.EvaporationRate != value)
                {
                    RaisePropertyChangingEvent("EvaporationRate");
                    base.EvaporationRate = value;
                    RaisePropertyChangedEvent("EvaporationRate");
                }
            }
        }
        [Browsable(false)]
        public override VolumeAndUnit Volume
        {
            get { return (base.Volume); }
            set
            {
                if (base.Volume != value)
                {
                    RaisePropertyChangingEvent("Volume", true);
                    base.Volume = value;
                    RaisePropertyChangedEvent("Volume", true);
                }
            }
        }
        [Browsable(false)]
        public override EnergyLoss HeatLoss
        {
            get { return (base.HeatLoss); }
            set
            {
                if (base.HeatLoss != value)
                {
                    RaisePropertyChangingEvent("HeatLoss");
                    base.HeatLoss = value;
                    RaisePropertyChangedEvent("HeatLoss");
                }
            }
        }
        [Browsable(false)]
        public override Shaftwork ShaftWork
        {
            get { return (base.ShaftWork); }
            set
            {
                if (base.ShaftWork != value)
                {
                    RaisePropertyChangingEvent("ShaftWork");
                    base.ShaftWork = value;
                    RaisePropertyChangedEvent("ShaftWork");
                }
            }
        }
        /// <summary>
        /// Assigns only when the collection differs and raises no change events; ControllerPoints
        /// and DesignPoints below behave the same way.
        /// </summary>
        [Browsable(false)]
        public override ConnectionPointCollection Datapoints
        {
            get
            {
                return (base.Datapoints);
            }
            set
            {
                if (base.Datapoints != value)
                {
                    base.Datapoints = value;
                }
            }
        }
        [Browsable(false)]
        public override ConnectionPointCollection ControllerPoints
        {
            get
            {
                return (base.ControllerPoints);
            }
            set
            {
                if (base.ControllerPoints != value)
                {
                    base.ControllerPoints = value;
                }
            }
        }
        [Browsable(false)]
        public override ConnectionPointCollection DesignPoints
        {
            get
            {
                return (base.DesignPoints);
            }
            set
            {
                if (base.DesignPoints != value)
                {
                    base.DesignPoints = value;
                }
            }
        }
        /// <summary>
        /// Each read copies the tag into EquipmentTag; each write raises the EquipmentTag events
        /// and invalidates the element, even for the same value.
        /// </summary>
        [Browsable(false)]
        public override EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;
                return (base.EquipmentTagAndPosition);
            }
            set
            {
                RaisePropertyChangingEvent("EquipmentTag", false);
                base.EquipmentTagAndPosition = value;
                this.Invalidate();
                RaisePropertyChangedEvent("EquipmentTag", false);
            }
        }
        /// <summary>
        /// Reading copies the description into EquipmentDescription; writing always invalidates the
        /// element and raises events, with no comparison to the old value.
        /// </summary>
        [Browsable(false)]
        public override EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
        {
            get
            {
                EquipmentDescription = base.EquipmentDescriptionAndType.EquipmentDescription;
                return base.EquipmentDescriptionAndType;
            }
            set
            {
                RaisePropertyChangingEvent("EquipmentDescriptionAndType", false);
                base.EquipmentDescriptionAndType = value;
                this.Invalidate();
                RaisePropertyChangedEvent("EquipmentDescriptionAndType", false);
            }
        }
        /// <summary>
        /// Events are raised on every set, including when the value is unchanged.
        /// </summary>
        [Browsable(false)]
        public override int NumberOf
        {
            get
            {
                return (base.NumberOf);
            }
            set
            {
                RaisePropertyChangingEvent("NumberOf", false);
                base.NumberOf = value;
                RaisePropertyChangedEvent("NumberOf", false);
            }
        }

        #endregion
        #region XML Methods

        public int ProcessDesignCriteria()
        {
            int designCriteriaNumber = 0;
            designCriteriaNumber++;
            return designCriteriaNumber;
        }

        /// <summary>
        /// XML output comes entirely from the base implementation.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }

        #endregion
    }
}
