/*
 * Defines two process elements for a flowsheet diagram. TankSolidsAdjustment is a tank that
 * carries a solids percentage (30.0 by default). It saves that percentage with a version check,
 * gives clones their own copy, draws itself as an open flat-bottomed shell with a side port, adds
 * a "Water" inlet and drops several inherited connection points when placed, and reads and writes
 * the percentage as XML. PlugFlowReactorBase holds dimensions, heat transfer settings and three
 * profile lists. It writes them to the archive in a fixed order that the reader mirrors field by
 * field, using the stored version to decide which parts exist. It also writes the dimensions and
 * heat transfer settings into an XML parameter list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

// Framework specific
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("TankSolidsAdjustment", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class TankSolidsAdjustment : TankBase
    {
        /// <summary>
        /// Sets a default footprint of 1.5 m wide by 1.0 m high; the solids default comes from the
        /// field initializer, and the "Water" inlet is attached later, in OnAddToDiagram.
        /// </summary>
        public TankSolidsAdjustment()
        {
            // default size of the element
            Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The structured serialization archive where the element will be deserialized</param>
        protected TankSolidsAdjustment(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The structured serialization archive where the element will be serialized</param>
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // first call the base class to serialize the rest of objects in the hierarchy
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 2);

            // serialize properties, start with the simplest ones

            // then the object references, important the order in which the references are serialized/deserialized
            archive.WriteObject(solids);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The structured serialization archive where the element will be deserialized</param>
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // first call the base class to serialize the rest of objects in the hierarchy
            base.DeserializeObjectInfo(archive);

            int version = archive.ReadVersion(2, 0, 0, 2);

            // deserialize properties, start with the simplest ones
            if (version > DottedVersion.BuildVersion(2, 0, 0, 1))
            {
                // AssignPaternity below runs after this read, so the loaded solids object gets
                // this element as its Parent.
                solids = archive.ReadObject() as ValueAndPercentage;
            }

            // then the object references, important the order in which the references are serialized/deserialized
            AssignPaternity();
        }

        /// <summary>
        /// Runs after the base copy; replaces the copy's solids with its own clone, so changing the
        /// percentage on one element does not change it on the other.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // When the copy is not a TankSolidsAdjustment, only the base class's cloning has taken
            // effect.
            if (!(shallowCopy is TankSolidsAdjustment))
                return;

            // deep copy
            TankSolidsAdjustment clonedElement = shallowCopy as TankSolidsAdjustment;

            // clone properties, don't clone internal variables
            clonedElement.solids = solids.Clone() as ValueAndPercentage;
            // The cloned solids object is pointed at the new element, so it reports to the copy
            // rather than to the source element.
            clonedElement.solids.Parent = clonedElement;
        }

        #region Rendering Functionality

        /// <summary>
        /// Built from the text "30.0"; this is the percentage that the Solids property, the archive
        /// and the XML methods all read and write.
        /// </summary>
        private ValueAndPercentage solids = new ValueAndPercentage("30.0");
        /// <summary>
        /// A public input point named "Water" at the Apeiron position; it joins ConnectionPoints
        /// only in OnAddToDiagram, and PositionConnectionPoints finds it by that name.
        /// </summary>
        public ConnectionPoint inputA = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Apeiron, "Water");

        /// <summary>
        /// Shown in the "Calculation" category; the setter raises the changing and changed events
        /// only when the new value differs from the current one, so assigning the same instance
        /// raises no events.
        /// </summary>
        [Category("Calculation")]
        [Description("The percentage solids in the discharge.")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DorvoTec.CycadElement]
        public ValueAndPercentage Solids
        {
            get
            {
                return solids;
            }
            set
            {
                if (value != solids)
                {
                    RaisePropertyChangingEvent("Solids", false);
                    solids = value;
                    RaisePropertyChangedEvent("Solids", false);
                }
            }
        }

        /// <summary>
        /// Redeclared with new so it can be hidden from the property grid; it still reads and
        /// writes the base value, passing true as the second event argument, unlike Solids.
        /// </summary>
        [Browsable(false)]
        public new ValueAndPercentage SplitToSecondOutlet
        {
            get
            {
                return base.SplitToSecondOutlet;
            }
            set
            {
                if (base.SplitToSecondOutlet != value)
                {
                    RaisePropertyChangingEvent("SplitToSecondOutlet", true);
                    base.SplitToSecondOutlet = value;
                    RaisePropertyChangedEvent("SplitToSecondOutlet", true);
                }
            }
        }

        /// <summary>
        /// Hidden the same way, forwarding to the base property; it uses the event overloads that
        /// take only the property name.
        /// </summary>
        [Browsable(false)]
        public new EvaporationRateAndUnit EvaporationRate
        {
            get
            {
                return base.EvaporationRate;
            }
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

        /// <summary>
        /// Both the short and the full process name are the fixed text "Tank".
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Tank";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Tank";
            }
        }

        /// <summary>
        /// Fixed equipment code reported for every instance.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "TNK";
            }
        }

        /// <summary>
        /// Draws the shape for the element.
        /// </summary>
        /// <param name="engine">The active rendering engine</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The tank symbol is drawn only for the Standard drawing selection; the base drawing
            // runs in every case and is drawn after the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }

        /// <summary>
        /// The shell is drawn first and the port lines afterwards, so the port lines are drawn
        /// after the shell's fill.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            DrawShellOpenFlatBottom(engine);
            DrawSidePort(engine);
        }

        /// <summary>
        /// Builds one six-segment outline from the bounding box, with Y growing from Top toward
        /// Bottom. With the default 1.5 m by 1.0 m box, the rim width is 0.15 m and the segment end
        /// points, measured from the top-left corner, are (0.15,0), (0.15,0.5), (0.75,1.0),
        /// (1.35,1.0), (1.35,0) and (1.5,0).
        /// </summary>
        private void DrawShellOpenFlatBottom(IRenderEngine engine)
        {
            Point2D parameterPoint        = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit parameterH    = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit parameterL    = BoundingRectangle.Right - BoundingRectangle.Left;
            // The rim width is 10% of the box width; it sets both the left ledge and the inset of
            // the right wall.
            MeasurementUnit parameterMinW = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1f;

            Point2D A = new Point2D();
            Point2D B = new Point2D();

            Polyspline tankSymbol = new Polyspline();
            Line line = new Line();

            A.X = parameterPoint.X;
            A.Y = parameterPoint.Y;
            B.X = parameterPoint.X + parameterMinW;
            B.Y = parameterPoint.Y;

            line = new Line(A, B);
            tankSymbol.AddToTail(line);

            A = B;
            B.X = A.X;
            // The left wall goes down only half the height; the next segment is a diagonal to the
            // middle of the bottom edge.
            B.Y = A.Y + (parameterH * 0.5);

            line = new Line(A, B);
            tankSymbol.AddToTail(line);

            A = B;
            B.X = parameterPoint.X + (parameterL * 0.5);
            B.Y = parameterPoint.Y + parameterH;

            line = new Line(A, B);
            tankSymbol.AddToTail(line);

            A = B;
            // The bottom edge stops one rim width short of the right side, where the right wall
            // rises.
            B.X = parameterPoint.X + parameterL - parameterMinW;
            B.Y = A.Y;

            line = new Line(A, B);
            tankSymbol.AddToTail(line);

            A = B;
            B.X = A.X;
            // The right wall climbs the full height, back to the top edge.
            B.Y = A.Y - parameterH;

            line = new Line(A, B);
            tankSymbol.AddToTail(line);

            A = B;
            B.X = A.X + parameterMinW;
            B.Y = A.Y;

            line = new Line(A, B);
            tankSymbol.AddToTail(line);

            // Fills the closed outline first, then strokes it, so the outline is drawn after the
            // fill.
            Rendering.FillGeometryPrimitive(engine, tankSymbol);
            Rendering.DrawGeometryPrimitive(engine, tankSymbol);
        }

        /// <summary>
        /// Draws a short pipe leaving the right wall, with two vertical ticks marking its end. For
        /// a 1.5 m by 1.0 m box the pipe runs at y 0.9 from x 1.35 to 1.45, and the ticks span y
        /// 0.85 to 0.95 at x 1.45 and x 1.5.
        /// </summary>
        private void DrawSidePort(IRenderEngine engine)
        {
            Point2D parameterPoint = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit parameterH = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit parameterL = BoundingRectangle.Right - BoundingRectangle.Left;
            MeasurementUnit parameterMinW = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1f;
            // A fixed 0.05 m that does not scale with the element; it sets the gap between the two
            // ticks.
            MeasurementUnit parameterH2 = new MeasurementUnit(0.05, MeasurementUnitType.Meter);

            Point2D A = new Point2D();
            Point2D B = new Point2D();

            Line line = new Line();

            // The port position is set to Bottom right here, which puts the pipe at 90% of the
            // height below the top.
            eTankPortPosition tankPortPosition = eTankPortPosition.Bottom;
            MeasurementUnit portPosition = new MeasurementUnit();

            if (tankPortPosition == eTankPortPosition.Bottom)
            {
                portPosition = parameterH * 0.9f;
            }
            else if (tankPortPosition == eTankPortPosition.Top)
            {
                portPosition = parameterH * 0.15f;
            }

            A.X = parameterPoint.X + parameterL - parameterMinW;
            A.Y = parameterPoint.Y + portPosition;
            B.X = parameterPoint.X + parameterL - parameterH2;
            B.Y = A.Y;
            line = new Line(A, B);
            Rendering.DrawGeometryPrimitive(engine, line);

            A.X = parameterPoint.X + parameterL - parameterH2;
            // Each tick reaches 5% of the height above and below the pipe line.
            A.Y = parameterPoint.Y + portPosition + parameterH * 0.05f;
            B.X = A.X;
            B.Y = parameterPoint.Y + portPosition - parameterH * 0.05f;
            line = new Line(A, B);
            Rendering.DrawGeometryPrimitive(engine, line);

            A.X = parameterPoint.X + parameterL;
            A.Y = parameterPoint.Y + portPosition + parameterH * 0.05f;
            B.X = A.X;
            B.Y = parameterPoint.Y + portPosition - parameterH * 0.05f;
            line = new Line(A, B);
            Rendering.DrawGeometryPrimitive(engine, line);
        }
        #endregion

        #region Diagram Manipulation

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // The water inlet is added here rather than in the constructor, so it joins the
            // connection point list only once the element is placed on a diagram, and not when a
            // pasted copy already holds its own.
            if (!ConnectionPoints.Contains(inputA.Name))
                ConnectionPoints.Add(inputA);

            // These inherited points are removed by name after the water inlet is added, leaving
            // this tank with the inlet, the water inlet and the outlet among its connection
            // points.
            RemoveConnectionPointName("Inlet2");
            RemoveConnectionPointName("Gas In");
            RemoveConnectionPointName("Vent");
            RemoveConnectionPointName("Outlet2");

            // Parent links are refreshed after the connection point list changes, before the
            // points are positioned and coloured.
            AssignPaternity();

            PositionConnectionPoints();
            ColorAllConnectionPoints();

            //Label
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;

            // Data and design points are hidden and skipped; every other input accepts up to 10
            // connections and every other output accepts one. Points of any other type are left as
            // they are.
            foreach (ConnectionPoint connectionPoint in ConnectionPoints)
            {
                if (connectionPoint is DataPoint || connectionPoint is DesignPoint)
                {
                    connectionPoint.SetVisibility(false);
                    continue;
                }

                if (connectionPoint.Type == ConnectionPointType.Input)
                    connectionPoint.ConnectionsLimit = new MaxLimit(10);
                if (connectionPoint.Type == ConnectionPointType.Output)
                    connectionPoint.ConnectionsLimit = new MaxLimit(1);
            }

        }

        /// <summary>
        /// Base links first, then the solids value; this runs after deserialization and after the
        /// element is added to a diagram.
        /// </summary>
        public override void AssignPaternity()
        {
            base.AssignPaternity();
            solids.Parent = this;
        }

        /// <summary>
        /// Does nothing unless an "Inlet" point exists; in block drawing mode it hands off to the
        /// block layout and returns early.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                // Reused by each branch below, and each branch sets both coordinates before using
                // it.
                Point2D ptCenter = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Multiplying by 0.00 gives an X offset of 0, and Top minus Top gives a Y
                    // offset of 0, so the inlet sits at the Apeiron anchor itself.
                    ptCenter.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                    ptCenter.Y = BoundingRectangle.Top - this.BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Apeiron;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(ptCenter);
                }
                if (ConnectionPoints.Contains("Water"))
                {
                    // For a 1.5 m wide element the water inlet's X offset is -0.375 m (a quarter
                    // of the width), with a Y offset of 0.
                    ptCenter.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.25f;
                    ptCenter.Y = BoundingRectangle.Top - this.BoundingRectangle.Top;
                    ConnectionPoints["Water"].PositionType = ElementPointPositionType.Apeiron;
                    ConnectionPoints["Water"].Offset = (Point2DExtended)(ptCenter);
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    ptCenter.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                    // For a 1.0 m high element the outlet's Y offset is -0.1 m from the Nadir
                    // anchor, with an X offset of 0; it is also given the product label "Tank
                    // Outlet".
                    ptCenter.Y = -(BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.10f;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Nadir;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(ptCenter);
                    ConnectionPoints["Outlet"].Product = "Tank Outlet";
                }
            }
        }

        #endregion

        #region XML Interface

        /// <summary>
        /// Reads properties on process units, values must be in parameter form
        /// </summary>
        /// <param name="node">Xml node containing the xml data</param>
        public override void XmlProcessUnitReadVerbose(XmlNode node)
        {
            // After the base properties are read, the "Solids" node value is stored as the
            // percentage on the existing solids object; the object itself is not replaced.
            base.XmlProcessUnitReadVerbose(node);

            CycadXml xml = new CycadXml();

            solids.Percentage = xml.ReadXmlNode(node, "Solids");
        }

        /// <summary>
        /// Writes node information in verbose mode, if necessary
        /// </summary>
        /// <param name="node">Xml node where the new values will be saved</param>
        /// <param name="doc">Xml document where the node will be saved</param>
        public override void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnitWriteVerbose(node, doc);

            CycadXml xml = new CycadXml();

            // Writes the percentage as text under the name "Solids", the same name the verbose
            // reader looks up.
            xml.AppendXmlNode(node, "Solids", solids.Percentage.ToString());
        }

        /// <summary>
        /// Writes node information only in parameter form
        /// </summary>
        /// <param name="node">Xml node where the new values will be saved</param>
        /// <param name="doc">Xml document where the node will be saved</param>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            CycadXml xml = new CycadXml();

            // parameter list
            XmlNode parameterList = node.SelectSingleNode("ParameterList");           
            // The ParameterList child is looked up after the base call, so it must exist by then;
            // SelectSingleNode returns null when there is no such child.
            xml.AppendXmlParameterNode(parameterList, "Solids", solids.Percentage.ToString());
        }

        #endregion
    }

    /// <summary>
    /// Base for plug flow reactor elements, holding tube dimensions, heat transfer settings and
    /// lists of component, temperature and mass flow profiles. These are saved to the archive in
    /// sequence and written as XML parameters.
    /// </summary>
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class PlugFlowReactorBase : PFDLibProcessUnitBase, IProcessUnitResultsExtended, IPlugFlowReactor, IProfileResults
    {
        /// <summary>
        /// Tube length, diameters and fill fraction; XmlProcessUnit reads these through the
        /// Dimensions property.
        /// </summary>
        private DimensionAndUnit dimensions = new DimensionAndUnit();

        private List<ProfileData> massFlowProfiles = new List<ProfileData>();
        private List<ProfileData> componentProfiles = new List<ProfileData>();
        /// <summary>
        /// Temperature profiles are stored as plain strings, unlike the other two lists, which hold
        /// ProfileData objects.
        /// </summary>
        private List<string> temperatureProfiles = new List<string>();

        /// <summary>
        /// Copied from heatTransfer each time the HeatTransfer property is read; this is the value
        /// SerializeObjectInfo writes.
        /// </summary>
        private eHeatTransferEquipment heatTransferEquipment = eHeatTransferEquipment.None;
        private HeatTransfer heatTransfer = new HeatTransfer();

        /// <summary>
        /// Sets a default footprint of 2.5 m by 2.5 m.
        /// </summary>
        public PlugFlowReactorBase()
        {
            // default size of the element
            Size = new Size2D(new MeasurementUnit(2.5, MeasurementUnitType.Meter), new MeasurementUnit(2.5, MeasurementUnitType.Meter));
        }
        #region Persistence Functionality

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The structured serialization archive where the element will be deserialized</param>
        protected PlugFlowReactorBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The structured serialization archive where the element will be serialized</param>
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // first call the base class to serialize the rest of objects in the hierarchy
            base.SerializeObjectInfo(archive);

            // Writes version 2.0.0.3. The order that follows is the equipment enum as an int, the
            // heat transfer object, the component profiles (count then objects), the temperature
            // profiles (count then strings), the dimensions, and the mass flow profiles (count
            // then objects). DeserializeObjectInfo reads them in the same order.
            archive.WriteVersion(2, 0, 0, 3);

            archive.Write((int)heatTransferEquipment);

            // then the object references, important the order in which the references are serialized/deserialized
            archive.WriteObject(heatTransfer);

            archive.Write(componentProfiles.Count);
            for (int i = 0; i < componentProfiles.Count; i++)
            {
                archive.WriteObject(componentProfiles[i]);
            }

            archive.Write(temperatureProfiles.Count);
            for (int i = 0; i < temperatureProfiles.Count; i++)
            {
                archive.Write(temperatureProfiles[i]);
            }

            archive.WriteObject(dimensions);

            archive.Write(massFlowProfiles.Count);
            for (int i = 0; i < massFlowProfiles.Count; i++)
            {
                archive.WriteObject(massFlowProfiles[i]);
            }
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The structured serialization archive where the element will be deserialized</param>
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // first call the base class to serialize the rest of objects in the hierarchy
            base.DeserializeObjectInfo(archive);

            int version = archive.ReadVersion(2, 0, 0, 3);

            // deserialize properties, start with the simplest ones
            heatTransferEquipment = (eHeatTransferEquipment)archive.ReadInt32();

            // then the object references, important the order in which the references are serialized/deserialized
            heatTransfer = archive.ReadObject() as HeatTransfer;

            // The list is cleared before loading, so profiles already held in memory are not kept
            // alongside the stored ones.
            componentProfiles.Clear();
            int numberProfileData = archive.ReadInt32();
            for (int i = 0; i < numberProfileData; i++)
            {
                if (version < DottedVersion.BuildVersion(2, 0, 0, 2))
                {
                    string name = archive.ReadString();
                    string variable = "";
                    componentProfiles.Add(new ProfileData(name, variable));
                }
                else
                    componentProfiles.Add(archive.ReadObject() as ProfileData);
            }

            temperatureProfiles.Clear();
            int temperatureDataCount = archive.ReadInt32();
            for (int i = 0; i < temperatureDataCount; i++)
            {
                temperatureProfiles.Add(archive.ReadString());
            }

            dimensions = archive.ReadObject() as DimensionAndUnit;

            if (version > DottedVersion.BuildVersion(2, 0, 0, 2))
            {
                massFlowProfiles.Clear();

                int numberMassFlowData = archive.ReadInt32();
                for (int i = 0; i < numberMassFlowData; i++)
                {
                    massFlowProfiles.Add(archive.ReadObject() as ProfileData);
                }
            }
        }

        /// <summary>
        /// Does no copying of its own beyond what the base class does.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hidden from the property grid but still forwards to the base volume, raising events only
        /// when the value changes.
        /// </summary>
        [Browsable(false)]
        public new VolumeAndUnit Volume
        {
            get
            {
                return base.Volume;
            }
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

        [DorvoTec.CycadElement]
        [Category("EnergyBalance")]
        [Description("Set the information required in order to calculate the heat transfer to the equipment.")]
        public HeatTransfer HeatTransfer
        {
            // Reading this property copies the equipment choice into heatTransferEquipment and
            // invalidates the element on every read.
            get
            {
                heatTransferEquipment = heatTransfer.HeatTransferEquipment;
                Invalidate();

                return heatTransfer;
            }
            // The element is invalidated between the changing and changed events, and only when a
            // different object is assigned.
            set
            {
                if (heatTransfer != value)
                {
                    RaisePropertyChangingEvent("HeatTransfer");
                    heatTransfer = value;
                    Invalidate();
                    RaisePropertyChangedEvent("HeatTransfer");
                }
            }
        }

        /// <summary>
        /// A fixed placeholder value; the attached UIProfileEventEditor makes it the entry point
        /// for editing profiles, and XmlIgnore keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        [Category("Calculation")]
        [Editor(typeof(UIProfileEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Profiles Property Editor")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [DorvoTec.CycadElement]
        public string Profiles
        {
            get
            {
                return "Profiles";
            }
        }
        #endregion

        /// <summary>
        /// These setters replace the object only when it differs and raise no property events; the
        /// getters return the live object, so callers can change list contents without going
        /// through a setter.
        /// </summary>
        public DimensionAndUnit Dimensions
        {
            get { return dimensions; }
            set
            {
                if (value != dimensions)
                {
                    dimensions = value;
                }
            }
        }

        public List<ProfileData> ComponentProfiles
        {
            get { return componentProfiles; }
            set
            {
                if(value != componentProfiles)
                {
                    componentProfiles = value;
                }
            }
        }

        public List<ProfileData> MassFlowProfiles
        {
            get { return massFlowProfiles; }
            set
            {
                if (value != massFlowProfiles)
                {
                    massFlowProfiles = value;
                }
            }
        }

        public List<string> TemperatureProfiles
        {
            get { return temperatureProfiles; }
            set
            {
                if (value != temperatureProfiles)
                {
                    temperatureProfiles = value;
                }
            }
        }

        #region Diagram Manipulation

        /// <summary>
        /// Adds nothing to the base placement behaviour.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
        }

        #endregion

        #region Rendering Functionality

        /// <summary>
        /// Draws the shape for the element.
        /// </summary>
        /// <param name="engine">The active rendering engine</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Adds nothing to the base drawing.
            base.DrawShape(engine);
        }


        #endregion

        #region XML Interface

        /// <summary>
        /// Writes node information only in parameter form
        /// </summary>
        /// <param name="node">Xml node where the new values will be saved</param>
        /// <param name="doc">Xml document where the node will be saved</param>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Writes the four dimensions, each with its unit, into the ParameterList, then passes
            // the heat transfer settings to the EnergyBalanceList node under it.
            base.XmlProcessUnit(node, doc);

            CycadXml xml = new CycadXml();

            // parameter list
            XmlNode parameterList = node.SelectSingleNode("ParameterList");
            xml.AppendXmlParameterNode(parameterList, "Length", Dimensions.Length.Length, Dimensions.Length.Unit);
            xml.AppendXmlParameterNode(parameterList, "OuterDiameter", Dimensions.OuterDiameter.Length, Dimensions.OuterDiameter.Unit);
            xml.AppendXmlParameterNode(parameterList, "InnerDiameter", Dimensions.InnerDiameter.Length, Dimensions.InnerDiameter.Unit);
            xml.AppendXmlParameterNode(parameterList, "FillFraction", Dimensions.Fill.Percentage, Dimensions.Fill.Unit);


            // heat transfer settings
            XmlNode energyBalanceList = (XmlNode)parameterList.SelectSingleNode("EnergyBalanceList");

            HeatTransfer newHtr = new HeatTransfer();
            // A fresh HeatTransfer does the writing, with this element's heatTransfer passed in as
            // the data source.
            newHtr.XmlHeatTransfer(heatTransfer, (XmlElement)energyBalanceList);
        }

        #endregion
    }

}
