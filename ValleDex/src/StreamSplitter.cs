/*
 * Defines a diagram process unit that divides one feed among any number of outgoing process
 * streams. It keeps one Split record (stream tag, stream ID, fraction) per outgoing stream in
 * splitList. OutGoingStreamsToUnit scans the page for streams that start at one of the unit's
 * connection points, records them in connectedProcessStreams, and adds a zero-fraction Split for
 * any stream not yet listed. The split list is persisted through the archive, deep-copied on
 * clone, and written into the unit's XML as Split parameters, while the Parameters property only
 * hosts the grid editor. When the unit is added to a diagram, its output points are freed from
 * connection limits so one outlet can feed many streams.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.Xml;

using IxdaLio;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;

using DorvoTec;

namespace ValleDex
{

    // ---------------------------------------------------
    // ---------- Stream Splitter
    // ---------------------------------------------------

    /// <summary>
    /// A process unit.
    /// </summary>
    [CustomElementType("StreamSplitter", "Morgan", "Steady State")]
    [Description("StreamSplitter")]
    [CycadElement("StreamSplitter")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class StreamSplitter : PFDLibProcessUnitBase, IStreamSplitter 
    {
        #region Global Variables
        /// <summary>
        /// Rebuilt on each call to OutGoingStreamsToUnit. It holds the ProcessStream elements found
        /// starting at this unit's connection points.
        /// </summary>
        public ArrayList connectedProcessStreams;

        /// <summary>
        /// One Split per outgoing stream, matched by ProcessStreamID. This class only adds or
        /// updates entries and never removes them, so a Split stays in the list after its stream is
        /// disconnected.
        /// </summary>
        public ArrayList splitList = new ArrayList();
        private string parameters = "Parameters";
        
        #endregion

        #region Constructor, Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamSplitter"/> class.
        /// </summary>
        public StreamSplitter()
        {
            // The default footprint is 0.5 m by 0.5 m. DrawSymbol scales to BoundingRectangle, so
            // the symbol follows any later resize.
            Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter), new MeasurementUnit(0.5, MeasurementUnitType.Meter));
        }
        #endregion

        #region Serialization / Deserialization, ICloneable, IDispose

        /// <summary>
        ///   Constructor.
        /// </summary>
        /// <param name = "archive"></param>
        [Description("Constructor.")]
        protected StreamSplitter(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        ///   Serializes the object info part for the element.
        /// </summary>
        /// <param name = "archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // After the base data and the version marker comes an Int32 count, followed by that
            // many objects. For two splits this writes 2, then the first Split, then the second,
            // and DeserializeObjectInfo reads them back in the same order.
            base.SerializeObjectInfo(archive);

            archive.WriteVersion((byte)2, (byte)0, (byte)0, (byte)1);

            archive.Write(splitList.Count);
            for (int i = 0; i < splitList.Count; i++)
            {
                archive.WriteObject(splitList[i]);
            }
        }

        /// <summary>
        ///   Deserializes the object info part for the element.
        /// </summary>
        /// <param name = "archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 1);

            int count;
            // Appends to the existing list rather than replacing it. The as cast yields null, not
            // an exception, for any stored object that is not a Split.
            count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                splitList.Add(archive.ReadObject() as Split);
            }

        }

        /// <summary>
        /// Clone internal data of the diagram.
        /// </summary>
        /// <param name="shallowCopy">The new shallow copy.</param>
        /// <param name="resetNontransferableData">Resets untransferable data.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // The base copy comes first. The clone's split list is then replaced with new Split
            // objects, so editing fractions on the clone leaves the original untouched. Entries
            // that are not Split objects are shared by reference.
            if (!(shallowCopy is StreamSplitter))
            {
                return;
            }
            ArrayList copiedSplits = new ArrayList();
            foreach (object o in splitList)
            {
                Split s = o as Split;
                copiedSplits.Add(s == null ? o : new Split(s.ProcessStreamTag, s.ProcessStreamID, s.SplitFraction));
            }
            ((StreamSplitter)shallowCopy).splitList = copiedSplits;
        }
        #endregion
        ///<summary>
        ///  List of Split.
        ///</summary>
        public ArrayList SplitList 
        {
            // Exposes the same list object as the public field, so callers that change it change
            // the unit's split data directly. The setter replaces the list without copying it.
            get { return splitList; }
            set { splitList = value; }
        }
        /// <summary>
        /// A property-grid row only. XmlIgnore keeps it out of XML serialization,
        /// UIParameterEventEditor supplies the editing, and the stored string is a fixed label.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Category("Calculation")]
        [Description("Edit split fractions.")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        [Editor(typeof(UIParameterEventEditor), typeof(UITypeEditor))]
        public string Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }

        #region Methods
        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="engine">The engine.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The vector symbol is drawn only when no picture image is available. The base drawing
            // runs in both cases, after it.
            if (ElePicture == null || ElePicture.Image == null)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws the symbol.
        /// </summary>
        /// <param name="engine">The engine.</param>
        protected void DrawSymbol(IRenderEngine engine)
        {
            // Draws the outline box and two lines from the middle of its left edge to its
            // top-right and bottom-right corners, forming a fork. For Left=0, Top=0, Right=10,
            // Bottom=10, the lines are (0,5)-(10,0) and (0,5)-(10,10). Point b keeps X=Right, and
            // only its Y changes for the second line.
            Point2D a = new Point2D();
            Point2D b = new Point2D();
            Rendering.DrawRectangle(engine, BoundingRectangle);
            a.X = BoundingRectangle.Left;
            a.Y = BoundingRectangle.Center.Y;
            b.X = BoundingRectangle.Right;
            b.Y = BoundingRectangle.Top;
            Rendering.DrawLine(engine, a, b);
            b.Y = BoundingRectangle.Bottom;
            Rendering.DrawLine(engine, a, b);
        }
        #endregion

        #region IElement Members

        /// <summary>
        /// When the element is added to the document this method is called.
        /// </summary>
        /// <param name="document">The document.</param>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Every plain outgoing point (neither a data point nor a design point) gets no
            // connection limit. This is what lets a single outlet carry several outgoing streams,
            // each with its own Split.
            foreach (ConnectionPoint connectionPoint in ConnectionPoints)
            {
                if (!(connectionPoint is DataPoint) && !(connectionPoint is DesignPoint) && connectionPoint.Type == ConnectionPointType.Out)
                {
                    connectionPoint.ConnectionsLimit = IxdaLio.DrariRix.MaxLimit.NoLimit;
                }
            }
            // Positioning and coloring run after the limits change, so they act on the final set
            // of points.
            PositionConnectionPoints();
           
            ColorAllConnectionPoints();
            EquipmentTagAndPosition.DisplayTag = false;
        }

        /// <summary>
        /// Positions the connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Acts only when the unit has an inlet named Inlet or Inlet1. Block mode uses the base
            // layout; otherwise Inlet is pinned left and Outlet right. With only Inlet1 present,
            // the non-block branch places the outlet and leaves Inlet1 as it is.
            if (ConnectionPoints.Contains("Inlet") || ConnectionPoints.Contains("Inlet1"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                    }

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                    }
                }
            }
        }
        #endregion

        #region Hidden Properties

        /// <summary>
        /// Hidden from the grid, and the getter always returns an empty string.
        /// </summary>
        [Browsable(false)]
        [Editor(typeof(UIReactionEventEditor), typeof(UITypeEditor))]
        public override string Reactions
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// The getter returns the base list whether or not it is null. The setter raises events
        /// only when the value changes, passing true as the extra argument, as Volume does.
        /// </summary>
        [Browsable(false)]
        public override ReactionExtList ReactionList
        {
            get
            {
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
                    RaisePropertyChangingEvent("ReactionList", true);
                    base.ReactionList = value;
                    RaisePropertyChangedEvent("ReactionList", true);
                }
            }
        }

        /// <summary>
        /// Setters here compare with the base value and, only on a change, raise the changing
        /// event, store the value, then raise the changed event. Assigning an equal value therefore
        /// raises nothing.
        /// </summary>
        [Browsable(false)]
        public override eEnergyBalance EnergyBalance
        {
            get
            {
                return base.EnergyBalance;
            }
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
            get
            {
                return base.HeatTransferDuty;
            }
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

        [Browsable(false)]
        public override VolumeAndUnit Volume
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

        [Browsable(false)]
        public override EnergyLoss HeatLoss
        {
            get
            {
                return base.HeatLoss;
            }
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
            get
            {
                return base.ShaftWork;
            }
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
        /// The connection point collections are replaced without raising any property events.
        /// </summary>
        [Browsable(false)]
        public override ConnectionPointCollection Datapoints
        {
            get
            {
                return base.Datapoints;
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
                return base.ControllerPoints;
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
                return base.DesignPoints;
            }
            set
            {
                if (base.DesignPoints != value)
                {
                    base.DesignPoints = value;
                }
            }
        }

        [Browsable(false)]
        public override EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                // Every read copies the tag into EquipmentTag as a side effect, keeping the two in
                // step.
                EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // The events are raised on every assignment, under the name EquipmentTag, and
                // Invalidate queues a redraw so the tag display updates.
                RaisePropertyChangingEvent("EquipmentTag", false);
                base.EquipmentTagAndPosition = value;
                Invalidate();
                RaisePropertyChangedEvent("EquipmentTag", false);
            }
        }

        [Browsable(false)]
        public override EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
        {
            get
            {
                // Every read refreshes EquipmentDescription from the base object, in the same way
                // the tag getter does.
                EquipmentDescription = base.EquipmentDescriptionAndType.EquipmentDescription;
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

        [Browsable(false)]
        public override int NumberOf
        {
            get
            {
                return base.NumberOf;
            }
            set
            {
                // The events are raised on every assignment, with no equality check.
                RaisePropertyChangingEvent("NumberOf", false);
                base.NumberOf = value;
                RaisePropertyChangedEvent("NumberOf", false);
            }
        }

        #endregion

        #region External Call Methods
        /// <summary>
        /// Returns the constant 1 without examining any design data.
        /// </summary>
        public int ProcessDesignCriteria()
        {
            return 0 + 1;
        }
        /// <summary>
        /// Outgoings the streams to unit.
        /// </summary>
        public void OutGoingStreamsToUnit()
        {
            // Reuses the existing list object when there is one, so any holder of that list sees
            // the refreshed contents.
            if (connectedProcessStreams == null)
            {
                connectedProcessStreams = new ArrayList();
            }
            else
            {
                connectedProcessStreams.Clear();
            }
            // d is the index of the last stream added, so connectedProcessStreams[d] is always the
            // element just appended.
            int d = -1;
            for (int k = 0; k < ConnectionPoints.Count; k++)
            {
                ConnectionCollection conns = ConnectionPoints[k].Connections;
                string conTag = ConnectionPoints[k].Name;
                // For each connection point, every ProcessStream on the page is tested. A stream
                // counts when one of its plug points is both connected to this point and located
                // at the stream's start point, meaning the stream leaves the unit. Its
                // ConnectionTag is then set to the connection point's name. The work grows with
                // the number of points times page elements times plug points.
                for (int j = 0; j < Page.Elements.Count; j++)
                {
                    if (Page.Elements[j] is ProcessStream)
                    {
                        for (int m = 0; m < Page.Elements[j].PlugPoints.Count; m++)
                        {
                            if (conns.Contains(Page.Elements[j].PlugPoints[m]) && Page.Elements[j].PlugPoints[m].Location == Page.Elements[j].StartPoint)
                            {
                                d++;
                                connectedProcessStreams.Add(Page.Elements[j]);
                                ((ProcessStream)connectedProcessStreams[d]).ConnectionTag = conTag;
                            }
                        }
                    }
                }

                // This reconciliation sits inside the connection point loop, so it runs once per
                // point over every stream collected so far. Streams already handled match an
                // existing Split on later passes and are not added twice. Example: streams with
                // IDs 7 and 9 start at Outlet, and splitList holds only ID 7 at 0.4. Afterwards ID
                // 7 keeps 0.4 with its current tag, and a Split for ID 9 is added with fraction 0.
                foreach (ProcessStream ps in connectedProcessStreams)
                {
                    bool match = false;
                    foreach (Split s in this.splitList)
                    {

                        // The loop has no break, so every Split with this ID receives the current
                        // tag.
                        if (s.ProcessStreamID == ps.ProcessStreamID)
                        {
                            match = true;
                            s.ProcessStreamTag = ps.ProcessStreamTagAndPosition.ProcessStreamTag;
                        }


                    }
                    if (!match)
                    {
                        // A newly found outgoing stream starts at fraction 0 until it is edited.
                        Split sp = new Split(ps.ProcessStreamTagAndPosition.ProcessStreamTag, ps.ProcessStreamID, 0);
                        this.splitList.Add(sp);
                    }
                }

            }
        }
        #endregion
        #region XML Methods

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // The base writes its XML first. A ParameterList child is then looked up by name, and
            // one Split parameter per entry is added to it, carrying the stream ID and fraction as
            // strings. ToString uses the current culture, so a fraction of 0.25 is written as 0,25
            // where the comma is the decimal separator.
            base.XmlProcessUnit(node, doc);
            CycadXml cX = new CycadXml();
            XmlNode parameterNode = node.SelectSingleNode("ParameterList");
            foreach (Split s in splitList)
            {
                cX.AppendXmlParameterNode(parameterNode, "Split", s.ProcessStreamID.ToString(), s.SplitFraction.ToString()); 
            }
            // If parameterNode is already a child of node, AppendChild moves it to the last
            // position rather than duplicating it.
            node.AppendChild(parameterNode);
        }
        #endregion
    }
}
