using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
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
    /// The attribute arguments give the element its type name StreamDistributor and a Steady State
    /// label, and the type converter handles its property-grid conversion.
    /// </summary>
    [CustomElementType("StreamDistributor", "Morgan", "Steady State")]
    [Description("StreamDistributor")]
    [CycadElement("StreamDistributor")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class StreamDistributor : PFDLibProcessUnitBase, IStreamDistributor
    {
        #region Public Var
        public ArrayList connectedProcessStreams;
        #endregion
        #region Private Var
        /// <summary>
        /// Backs the Parameters property; it starts as the word Parameters, so the grid row shows
        /// that label until another value is assigned.
        /// </summary>
        private string parameters = "Parameters";
        /// <summary>
        /// Field initializers run for both constructors, so a deserialized instance also gets its
        /// own Free-positioned "Fixed Feed" inlet object; it only joins ConnectionPoints in
        /// OnAddToDiagram.
        /// </summary>
        private ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Free, "Fixed Feed");
        #endregion
        #region Constructor
        public StreamDistributor()
        {
            // New elements default to a 0.5 m by 0.5 m square; the archive constructor sets no
            // size and leaves that to the base constructor.
            this.Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter), new MeasurementUnit(0.5, MeasurementUnitType.Meter));
        }
        [Description("Constructor.")]
        protected StreamDistributor(StructuredDeserializationArchive archive)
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
            // The version block follows the base data, and DeserializeObjectInfo reads it at the
            // same position, so changing these four numbers needs the same change to ReadVersion
            // below.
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
            // Must match the version written in SerializeObjectInfo, in both value and position
            // after the base data.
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
        #region Properties
        /// <summary>
        /// XmlIgnore keeps this value out of XML serialization, and the Editor attribute makes the
        /// grid open UIParameterEventEditor for it instead of a plain text box.
        /// </summary>
        [XmlIgnore]
        [Category("Calculation")]
        [Description("Edit split fractions.")]
        [HookableAttribute(true)]
        [InvalidateOnChangedAttribute(true)]
        [MergableProperty(false)]
        [Editor(typeof(UIParameterEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Parameters
        {
            get
            {
                return (this.parameters);
            }
            set
            {
                // Stores the value without raising changing or changed events, unlike the
                // overridden properties below.
                this.parameters = value;
            }
        }
        #endregion
        #region Methods
        protected override void DrawShape(IRenderEngine engine)
        {
            // The built-in symbol is drawn only when there is no picture or the picture has no
            // image; base drawing runs afterwards in both cases, so it lands on top of the symbol.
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
            // A full 0 to 360 degree arc over the same bounding rectangle draws a circle inside
            // the square, or an ellipse if width and height differ.
            Rendering.DrawArc(engine, this.BoundingRectangle, 0, 360);
            pos.X = BoundingRectangle.Left;
            pos.Y = BoundingRectangle.Center.Y;
            neg.X = BoundingRectangle.Right;
            neg.Y = BoundingRectangle.Top;
            neg.Y = BoundingRectangle.Bottom;


        }
        protected override void OnAddToDiagram(Document document)
        {
            // Base handling runs first; the steps below then adjust the point set it leaves
            // behind.
            base.OnAddToDiagram(document);
            // Added before the limit loop so the fixed-feed inlet also gets the one-connection
            // inlet limit below. A pasted copy already holds its own "Fixed Feed".
            if (!this.ConnectionPoints.Contains(input2.Name))
                this.ConnectionPoints.Add(input2);
            // Data and design points keep their limits, while outlets get no limit and inlets one
            // connection each. With Inlet, Outlet and Fixed Feed present, Inlet and Fixed Feed
            // each take one connection and Outlet takes any number.
            foreach (ConnectionPoint p in ConnectionPoints)
            {
                if (!(p is DataPoint) && !(p is DesignPoint))
                {
                    if ((p.Type == ConnectionPointType.Outlet))
                    {
                        p.ConnectionsLimit = MaxLimit.NoLimit;
                    }
                    else if ((p.Type == ConnectionPointType.Inlet))
                    {
                        p.ConnectionsLimit = new MaxLimit(1);
                    }
                }

            }
            // Placement and coloring run after the point set is complete, so the added Fixed Feed
            // point is colored as well.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // Hides the equipment tag for this element on the diagram.
            this.EquipmentTagAndPosition.DisplayTag = false;
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing moves unless a point named Inlet or Inlet1 exists; in block mode the block
            // layout replaces the left and right placement. For example, with Inlet1 and Outlet
            // but no Inlet, only Outlet is set to the right, and Fixed Feed keeps its Free
            // position.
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
                // Events fire only when the new value differs by the != comparison; the true flag
                // is passed to both events for this property.
                if (base.ReactionList != value)
                {
                    RaisePropertyChangingEvent("ReactionList", true);
                    base.ReactionList = value;
                    RaisePropertyChangedEvent("ReactionList", true);
                }
            }
        }
        /// <summary>
        /// Hidden from the grid, and changing and changed events fire only when the value actually
        /// changes; EvaporationRate, Volume, HeatLoss and ShaftWork below follow the same pattern.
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
        /// HeatTransferDuty, unlike the properties around it, stays visible in the grid under the
        /// EnergyBalance category.
        /// </summary>
        [Category("EnergyBalance")]
        [CycadElement]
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
        /// Each read copies the tag into EquipmentTag, keeping the two in sync. Each write raises
        /// the EquipmentTag events and invalidates the element, even when the value is the same.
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
