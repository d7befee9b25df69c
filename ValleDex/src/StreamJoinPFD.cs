/*
 * Defines the stream join element, which merges two inlets into one outlet on a process flow
 * diagram. It has no fields of its own to save, so its serialization only writes and checks a
 * version. When it is added to a diagram, it makes sure a second inlet exists, places its points
 * and hides the equipment tag. Most inherited engineering, connection and tagging properties are
 * overridden only to hide them from the property grid, and their setters raise change events
 * around the base write. Without a picture, the element is drawn as a T-shaped symbol, and its XML
 * export lists only temperature and pressure.
 */
using DorvoTec;
using IxdaLio.DrariRix;
using System;
using System.Xml;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using System.ComponentModel;

namespace ValleDex
{

    #region StreamJoin
    /// <summary>
    /// These attributes register the element under the name Stream Join and tie it to the shared
    /// element type converter used by the property grid.
    /// </summary>
    [CustomElementType("Stream Join", "Alex", "Steady State")]
    [Description("StreamJoinPFD")]
    [CycadElement("StreamJoinPFD")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class StreamJoinPFD : PFDLibProcessUnitBase, IStreamJoin
    {

        /// <summary>
        /// Second inlet, kept in a field so OnAddToDiagram can add it when no point named Inlet2
        /// is present yet. Its default position is bottom right, matching the non-block layout
        /// below.
        /// </summary>
        private ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.InConnectionPoint, ElementPointPositionType.BottomRight, "Inlet2");

        #region Constructors and Serialization

        public StreamJoinPFD() : base()
        {
            // Sets the default footprint to 1 m wide by 0.5 m high. Instances rebuilt from an
            // archive do not run this constructor and take their size from the base state.
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(0.5, MeasurementUnitType.Meter));
        }

        [Description("Constructor.")]
        protected StreamJoinPFD(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Only a version marker is written after the base data. It must match the constants
            // checked in DeserializeObjectInfo.
            archive.WriteVersion(2, 0, 0, 2);
        }


        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            const byte thisVersion = 2;
            const byte minVersion = 0;
            const byte fixedVersion = 0;
            const byte newAndNeverSerializedMembersVersion = 2;
            archive.ReadVersion(thisVersion, minVersion, fixedVersion, newAndNeverSerializedMembersVersion);
        }

        #endregion

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // The name check stops a second copy of Inlet2 being added when the element is
            // added to a diagram again, loaded or cloned.
            if (!ConnectionPoints.Contains("Inlet2"))
            {
                ConnectionPoints.Add(this.input2);
            }

            // Positioning runs after Inlet2 is guaranteed present, so all three named points get
            // placed in one pass, and coloring follows once they are positioned.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // Hides the tag label for this element on the diagram.
            this.EquipmentTagAndPosition.DisplayTag = false;
        }

        protected override void PositionConnectionPoints()
        {
            // When the inherited input1 instance is present, the base Inlet point is renamed to
            // Inlet1, so the lookups below find it by that name.
            if (this.ConnectionPoints.Contains(this.input1))
            {
                this.ReplaceConnectionPointName(eConnectionPointNames.Inlet.ToString(), "Inlet1");
            }

            // Nothing is moved unless at least one inlet is present under any of its names.
            if (this.ConnectionPoints.Contains("Inlet") || this.ConnectionPoints.Contains("Inlet1") || this.ConnectionPoints.Contains("Inlet2"))
            {
                // Block mode hands all placement to PositionConnectionPointsDrawAsABlock. The
                // explicit positions below apply only in symbol mode.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    // Symbol layout: Inlet1 at the left of the top edge, Inlet2 at the bottom
                    // right, the outlet at the middle of the right side and the pin point at the
                    // middle of the top. Each point is looked up by name and cast to ElementPoint
                    // to set its position type.
                    if (this.ConnectionPoints.Contains("Inlet1"))
                    {
                        ((ElementPoint)this.ConnectionPoints["Inlet1"]).PositionType = ElementPointPositionType.LeftOfTop;
                    }
                    if (this.ConnectionPoints.Contains("Inlet2"))
                    {
                        ((ElementPoint) this.ConnectionPoints["Inlet2"]).PositionType = ElementPointPositionType.BottomRight;
                    }
                    if (this.ConnectionPoints.Contains("Outlet"))
                    {
                        ((ElementPoint)this.ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.RightOfMiddle;
                    }
                    if (this.ConnectionPoints.Contains("Outlet"))
                    {
                        ((ElementPoint)this.ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.RightOfMiddle;
                    }
                    ((ElementPoint)PinPoint).PositionType = ElementPointPositionType.TopOfMiddle;
                }
            }
        }

        #region IProcessUnit Members

        #region events

        [Browsable(false)]
        [Editor(typeof(UIReactionEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public override string Reactions => "";


        [Browsable(false)]
        public override ReactionExtList ReactionList
        {
            get
            {
                // Gives back whatever the base holds, which is null when the base has none.
                if (base.ReactionList != null)
                {
                    return base.ReactionList;
                }
                return null;
            }
            set
            {
                if (base.ReactionList != value)
                {
                    // The extra true argument is passed for ReactionList and Volume but not for
                    // the other engineering properties.
                    RaisePropertyChangingEvent("ReactionList", true);
                    base.ReactionList = value;
                    RaisePropertyChangedEvent("ReactionList", true);
                }
            }
        }

        #endregion

        #region engineering

        [Browsable(false)]
        public override eEnergyBalance EnergyBalance
        {
            // The engineering properties below only hide the base values from the grid. Each
            // setter skips events when the value is unchanged under the != operator and otherwise
            // wraps the base write in changing and changed events.
            get { return base.EnergyBalance; }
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

        [Browsable(false)]
        public override EnergyRateAndUnit HeatTransferDuty
        {
            get { return base.HeatTransferDuty; }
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
            get { return base.EvaporationRate; }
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
            get { return base.Volume; }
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
            get { return base.HeatLoss; }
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
            get { return base.ShaftWork; }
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

        #endregion

        #region connections

        [Browsable(false)]
        public override ConnectionPointCollection Datapoints
        {
            get { return base.Datapoints; }
            set
            {
                // Unlike the engineering properties, the three connection-point collections are
                // replaced without raising any change events.
                if (base.Datapoints != value)
                {
                    base.Datapoints = value;
                }
            }
        }

        [Browsable(false)]
        public override ConnectionPointCollection ControllerPoints
        {
            get { return base.ControllerPoints; }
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
            get { return base.DesignPoints; }
            set
            {
                if (base.DesignPoints != value)
                {
                    base.DesignPoints = value;
                }
            }
        }

        #endregion

        #region ElementTagAndIndex

        [Browsable(false)]
        public override EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                // Each read copies the tag from the base object into EquipmentTag, so the two stay
                // in step even if the object was edited directly.
                this.EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // This setter has no equality check: events and a repaint happen on every
                // assignment, even with the same object.
                RaisePropertyChangingEvent("EquipmentTag", false);
                base.EquipmentTagAndPosition = value;
                Invalidate();
                RaisePropertyChangedEvent("EquipmentTag", false);
            }
        }

        #endregion

        #region ElementTitleAndDescription

        [Browsable(false)]
        public override EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
        {
            get
            {
                this.EquipmentDescription = base.EquipmentDescriptionAndType.EquipmentDescription;
                return base.EquipmentDescriptionAndType;
            }
            set
            {
                RaisePropertyChangingEvent("EquipmentDescriptionAndType", false);
                base.EquipmentDescriptionAndType = value;
                Invalidate();
                RaisePropertyChangedEvent("EquipmentDescriptionAndType", false);
            }
        }

        #endregion

        [Browsable(false)]
        public override int NumberOf
        {
            get { return base.NumberOf; }
            set
            {
                // Events are raised on every assignment, with no check that the count changed.
                RaisePropertyChangingEvent("NumberOf", false);
                base.NumberOf = value;
                RaisePropertyChangedEvent("NumberOf", false);
            }
        }

        #endregion

        protected override void DrawShape(IRenderEngine engine)
        {
            // The fallback symbol is drawn only when there is no picture or the picture has no
            // image. It is drawn before the base so that base drawing lands on top.
            if (ElePicture == null || ElePicture.Image == null)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }


        private void DrawSymbol(IRenderEngine engine)
        {
            // Builds a T from the bounding rectangle: one line along the top edge, and one down
            // the centre from top to bottom. For Left 0, Right 1, Top 0 and Bottom 0.5, the lines
            // run from (0,0) to (1,0) and from (0.5,0.5) to (0.5,0).
            Point2D Point1 = new Point2D();
            Point1.Y = BoundingRectangle.Top;
            Point1.X = BoundingRectangle.Left;
            Point2D Point2 = new Point2D();
            Point2.Y = BoundingRectangle.Top;
            Point2.X = BoundingRectangle.Right;
            Point2D Point3 = new Point2D();
            Point3.Y = BoundingRectangle.Bottom;
            Point3.X = ((BoundingRectangle.Right - BoundingRectangle.Left) / 2) + BoundingRectangle.Left;
            Point2D Point5 = new Point2D();
            Point5.Y = BoundingRectangle.Top;
            Point5.X = ((BoundingRectangle.Right - BoundingRectangle.Left) / 2) + BoundingRectangle.Left;
            Rendering.DrawLine(engine, Point1, Point2);
            Rendering.DrawLine(engine, Point3, Point5);
        }


        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }


        #region methods
        /// <summary>
        /// Starts at 0 and increments once, so the result is 1 on every call.
        /// </summary>
        public int ProcessDesignCriteria()
        {
            var returnCode = 0;
            returnCode++;
            return returnCode;
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // The list element is created from the node's owner document, not the doc argument.
            // The base export is not called, so this list holds only temperature and pressure.
            XmlElement xmlProcessParameters = node.OwnerDocument.CreateElement("ParameterList");
            CycadXml cycadXml = new CycadXml();

            cycadXml.AppendXmlParameterNode(xmlProcessParameters, "Temperature", Temperature.Temperature, Temperature.Unit);
            cycadXml.AppendXmlParameterNode(xmlProcessParameters, "Pressure", Pressure.Pressure, Pressure.Unit);
            // The list is attached to the node only after both parameters are added.
            node.AppendChild(xmlProcessParameters);
        }

        #endregion

    }

    #endregion
}
