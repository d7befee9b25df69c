/*
 * Defines a flowsheet unit that splits one feed stream into two outlets, where the stored split
 * fraction is the share sent to "Stream Out 2" and the rest goes to "Stream Out 1". The fraction
 * and the ID of the stream on "Stream Out 2" are written to the binary archive and to XML, and
 * read back from the archive. When the unit is added to a diagram, the second outlet is added and
 * the ports are laid out. When no picture is set, the unit draws a T-shaped symbol with a filled
 * arrow at its inlet. Connect and disconnect callbacks keep the recorded stream ID up to date and
 * change the end cap of the inlet stream's line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using IxdaLio.Serialization;
using System.Xml;
using System.Drawing.Design;

namespace ValleDex
{
    /// <summary>
    /// A implemnetation of the IStreamSplit interface to be used to split a flow 
    /// path into two pipes. The flow in the two output pipes follow the following 
    /// relation:
    /// Output 1 = input;(1- splitFraction)
    /// Output 2 = input*splitFraction
    /// </summary>
    [CustomElementType("Stream Split1", "Morgan", "Steady State")]
    [Description("StreamSplit1PFD")]
    [CycadElement("StreamSplit1PFD")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class StreamSplit1PFD : PFDLibProcessUnitBase, IStreamSplit
    {
        #region Fields


        //
        // stream Split

        private double      splitFraction;
        /// <summary>
        /// ID of the process stream on "Stream Out 2". OnConnectedToPlugPoint fills it in, and it
        /// is set to -1 when that outlet is disconnected.
        /// </summary>
        private int         streamOut;

        //
        // connection points
        private ConnectionPoint output2 = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Lowerright,

           "Stream Out 2");


        #endregion

        #region Construction

        /// <summary>
        /// Constructs a new <c>StreamSplit1PFD</c> object.
        /// </summary>
        public StreamSplit1PFD()
            : base()
        {

            // The default footprint is 1 m wide and 0.5 m high. DrawSymbol builds its lines from
            // this bounding rectangle.
            this.Size = new Size2D( new MeasurementUnit( 1.0, MeasurementUnitType.Meter ), new MeasurementUnit( 0.5, MeasurementUnitType.Meter ));
        }


        /// <summary>
        /// Restores an element from an archive through the base constructor; this class sets no
        /// fields of its own here.
        /// </summary>
        [Description("Constructor.")]
        protected StreamSplit1PFD( StructuredDeserializationArchive archive )
            : base( archive )
        {
        }

        /// <summary>
        /// The base data is written first and this unit's data after it. DeserializeObjectInfo must
        /// read back in exactly this order: version, then split fraction, then stream ID.
        /// </summary>
        [Description( "Serializes the object info part for the element." )]
        protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
        {
            base.SerializeObjectInfo( archive );

            archive.WriteVersion( 2, 0, 0, 3 );
            archive.Write( splitFraction );
			archive.Write( streamOut );
        }

        /// <summary>
        /// Reads the fields in the same order that SerializeObjectInfo wrote them, then converts
        /// fractions from older archives to the current meaning.
        /// </summary>
        [Description( "Deserializes the object info part for the element." )]
        protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
        {
            base.DeserializeObjectInfo( archive );

            // The returned version is the one recorded in the archive, so it may be older than
            // 2.0.0.3.
            int version = archive.ReadVersion( 2, 0, 0, 3 );

            splitFraction   = archive.ReadDouble();
			streamOut		= archive.ReadInt32();

            if ( version < DottedVersion.BuildVersion( 2, 0, 0, 3 ) )
            {
                // deprecated, conversion to get consistent results from custom calc code.
                splitFraction = 1.0 - splitFraction;
            }
        }

        /// <summary>
        /// Copies this unit's state onto a copy the base class has already made. The type check
        /// lets the method return quietly when the copy is not a StreamSplit1PFD.
        /// </summary>
        protected override void CloneInternals( BaseObject shallowCopy, bool resetNontransferableData )
        {
            base.CloneInternals( shallowCopy, resetNontransferableData );

            if ( !( shallowCopy is StreamSplit1PFD ) ) return;

            (shallowCopy as StreamSplit1PFD).splitFraction = this.splitFraction;
        }


		#region Properties

        /// <summary>
        /// Gets or sets Split Fraction In Pipe.
        /// </summary>
        [Category("Process Unit")]
        [Description("The fraction of the feed stream that reports to the Output 2 stream.")]
        [CycadElement]
        public double SplitFraction
        {
            get
            {
                return splitFraction;
            }
            // The change check compares the raw incoming value before it is clamped. So setting
            // 1.5 when the fraction is already 1.0 still raises both events, and the stored value
            // stays 1.0.
            set
            {
                if ( this.splitFraction != value )
                {
                    this.RaisePropertyChangingEvent( "Split Fraction" );

                    // Keeps the fraction inside [0, 1]. For example, 1.4 is stored as 1.0 and -0.2
                    // is stored as 0.0, so the two outlet shares never go negative.
                    if (value > 1.0)
                    {
                        value = 1.0;
                    }
                    else if (value < 0.0)
                    {
                        value = 0.0;
                    }

                    this.splitFraction = value;

                    this.RaisePropertyChangedEvent( "Split Fraction" );
                }
            }
        }

        /// <summary>
        /// Normally set automatically when a stream is connected to "Stream Out 2". It can also be
        /// edited here, and that edit lasts until the next connect or disconnect of that outlet.
        /// </summary>
        [Category("Process Unit")]
        [Description("The stream ID the the split fraction refers to, usually this is the stream connected to 'Output 2'.")]
        [CycadElement]
        public int StreamIDForSplit
        {
            get
            {
                return streamOut;
            }
            set
            {
                if ( this.streamOut != value )
                {
                    this.RaisePropertyChangingEvent( "StreamIDForSplit" );

                    streamOut = value;

                    this.RaisePropertyChangedEvent( "StreamIDForSplit" );
                }
            }
        }
        /// <summary>
        /// A splitter has no reactions, so the text is always empty. The property is hidden from
        /// the property grid.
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

        [Browsable(false)]
        public override ReactionExtList ReactionList
        {
            // Passes the base list through; when the base list is null, this getter also returns
            // null.
            get
            {
                if (null != base.ReactionList)
                {
                    return base.ReactionList;

                }
                return null;
            }
            // Listeners are notified only when a different list is assigned. The same guarded
            // changing/set/changed pattern is repeated by the hidden overrides below.
            set
            {
                if (base.ReactionList != value)
                {
                    RaisePropertyChangingEvent("ReactionList",true);
                    base.ReactionList = value;
                    RaisePropertyChangedEvent("ReactionList",true);
                }
            }
        }
        /// <summary>
        /// The overrides from here on are hidden from the property grid with Browsable(false). They
        /// keep the base behaviour and add change notification.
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
                if (EnergyBalance != value)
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
                    RaisePropertyChangingEvent("Volume",true);
                    base.Volume = value;
                    RaisePropertyChangedEvent("Volume",true);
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
        /// The three connection-point collection setters assign without raising any property change
        /// events.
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
            // Reading this property has a side effect: it first copies the tag from the combined
            // object into EquipmentTag, then returns the object.
            get
            {
                this.EquipmentTag = (base.EquipmentTagAndPosition).EquipmentTag;
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // Unlike the setters above, this one has no equality check, so events fire on
                // every assignment. Invalidate is called between the events so the element is
                // redrawn with the new tag.
                RaisePropertyChangingEvent("EquipmentTag",false);
                base.EquipmentTagAndPosition = value;
                this.Invalidate();
                RaisePropertyChangedEvent("EquipmentTag",false);
            }
        }
        [Browsable(false)]
        public override EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
        {
            get
            {
                // As with EquipmentTagAndPosition, reading this property copies the description
                // into EquipmentDescription before returning.
                this.EquipmentDescription = (base.EquipmentDescriptionAndType).EquipmentDescription;
                return base.EquipmentDescriptionAndType;
            }
            set
            {
                RaisePropertyChangingEvent("EquipmentDescriptionAndType",false);
                base.EquipmentDescriptionAndType = value;
                this.Invalidate();
                RaisePropertyChangedEvent("EquipmentDescriptionAndType",false);
            }
        }
        [Browsable(false)]
        public override int NumberOf
        {
            get
            {
                return base.NumberOf;
            }
            // Raises the changing and changed events on every assignment, even when the value is
            // unchanged.
            set
            {
                RaisePropertyChangingEvent("NumberOf",false);
                base.NumberOf = value;
                RaisePropertyChangedEvent("NumberOf",false);
            }
        }
        #endregion

        #region IElementDynamic Members

        /// <summary>
        /// The drawn symbol is used only when no picture image is set. The base drawing is always
        /// done afterwards, whether or not the symbol was drawn.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (this.ElePicture == null || this.ElePicture.Image == null)
            {
                this.DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }


        /// <summary>
        /// Draws three lines meeting at the top centre of the bounding rectangle: from the top-left
        /// corner, from the top-right corner, and up from the bottom centre. A filled triangular
        /// arrow is then drawn at the inlet.
        /// </summary>
        protected void DrawSymbol(IRenderEngine engine)
        {
            Point2D pt1 = new Point2D();
            Point2D pt2 = new Point2D();

            pt1.X = this.BoundingRectangle.Left;
            pt1.Y = this.BoundingRectangle.Top;

            pt2.X = this.BoundingRectangle.Center.X;
            pt2.Y = this.BoundingRectangle.Top;

            Line leftLine = new Line(pt1, pt2);

            pt1.X = this.BoundingRectangle.Right;
            pt1.Y = this.BoundingRectangle.Top;

            pt2.X = this.BoundingRectangle.Center.X;
            pt2.Y = this.BoundingRectangle.Top;

            Line rightLine = new Line(pt1, pt2);

            pt1.X = this.BoundingRectangle.Center.X;
            pt1.Y = this.BoundingRectangle.Bottom;

            pt2.X = this.BoundingRectangle.Center.X;
            pt2.Y = this.BoundingRectangle.Top;

            Line downLine = new Line(pt1, pt2);

            Rendering.DrawGeometryPrimitive(engine, leftLine);

            Rendering.DrawGeometryPrimitive(engine, rightLine);

            Rendering.DrawGeometryPrimitive(engine, downLine);

            // The arrow is 8/3 mm long, and its base reaches length/4 = 2/3 mm to each side of the
            // line, so the base is 4/3 mm wide.
            MeasurementUnit length = new MeasurementUnit(8.0 / 3.0, MeasurementUnitType.Millimeter);

            MeasurementUnit offset = new MeasurementUnit(length.Value / 4, MeasurementUnitType.Millimeter);

            Polyspline arrow = new Polyspline();

            Point2D pt3 = new Point2D();

            bool b = false;

            ConnectionPoint port = null;

            // Only the first connection point of Inlet type is used. If there is none, only the
            // three lines are drawn.
            foreach (ConnectionPoint a in this.ConnectionPoints)
            {
                if (a.Type == ConnectionPointType.Inlet)
                {
                    b = true;

                    port = a;
                    break;
                }
            }

            if (b)
            {
                // With the inlet on the left, which is where PositionConnectionPoints puts it in
                // the normal layout, the tip sits at the end of leftLine. The other two corners
                // are 8/3 mm further left and 2/3 mm below and above the tip, and line3 closes the
                // triangle back to the tip.
                if (port.PositionType == ElementPointPositionType.Left)
                {
                    pt1 = leftLine.EndPoint;

                    pt3.X = pt1.X - length;

                    pt3.Y = pt1.Y + offset;

                    Line line1 = new Line(pt1, pt3);

                    pt1.X = pt3.X;

                    pt1.Y = pt1.Y - offset;

                    Line line2 = new Line(pt3, pt1);

                    Line line3 = new Line(pt1, leftLine.EndPoint);

                    arrow.AddToTail(line1);

                    arrow.AddToTail(line2);

                    arrow.AddToTail(line3);

                    arrow.CloseFigure();
                }

                // For an upper inlet, the corners are 8/3 mm below the end of rightLine and 2/3 mm
                // to either side of it, so the arrow points up and down instead of sideways.
                if (port.PositionType == ElementPointPositionType.Upper)
                {
                    pt1 = rightLine.EndPoint;

                    pt3.X = pt1.X + offset;

                    pt3.Y = pt1.Y + length;

                    Line line1 = new Line(pt1, pt3);

                    pt1.X = pt1.X - offset;

                    pt1.Y = pt3.Y;

                    Line line2 = new Line(pt3, pt1);

                    Line line3 = new Line(pt1, rightLine.EndPoint);

                    arrow.AddToTail(line1);

                    arrow.AddToTail(line2);

                    arrow.AddToTail(line3);

                    arrow.CloseFigure();
                }
                // For a lower-right inlet, the corners are 8/3 mm to the right of the end of
                // downLine and 2/3 mm on either side of it.
                if (port.PositionType == ElementPointPositionType.Lowerright)
                {
                    pt1 = downLine.EndPoint;

                    pt3.X = pt1.X + length;

                    pt3.Y = pt1.Y + offset;

                    Line line1 = new Line(pt1, pt3);

                    pt1.X = pt3.X;

                    pt1.Y = pt1.Y - offset;

                    Line line2 = new Line(pt3, pt1);

                    Line line3 = new Line(pt1, downLine.EndPoint);

                    arrow.AddToTail(line1);

                    arrow.AddToTail(line2);

                    arrow.AddToTail(line3);

                    arrow.CloseFigure();
                }

                // The fill colour is set to the element's outline colour so the arrow looks solid.
                // It uses a flat end cap and normal weight, and the style is disposed once the
                // arrow has been filled and outlined.
                using (Style arrowStyle = new Style())
                {
                    arrowStyle.FillProperties = this.Style.FillProperties;

                    arrowStyle.FillProperties.Color = this.Style.OutlineProperties.Color;

                    arrowStyle.OutlineProperties = this.Style.OutlineProperties;

                    arrowStyle.OutlineProperties.EndCap = LineCap.Flat;

                    arrowStyle.OutlineProperties.Weight = new LineWeight(LineWeightType.Normal);

                    engine.Graphics.SetStyle(arrowStyle);

                    Rendering.FillGeometryPrimitive(engine, arrow);

                    Rendering.DrawGeometryPrimitive(engine, arrow);
                }
            }
        }


        #endregion

        /// <summary>
        /// Adds the second outlet when the unit is placed on a diagram. The name check stops it
        /// being added twice if the element is added again, for example when a stored element
        /// already has that port.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            if (!this.ConnectionPoints.Contains(output2.Name))
            {
                this.ConnectionPoints.Add(output2);
            }

            // Ports are laid out before they are coloured, so the colouring works on the final
            // ports. The equipment tag is then hidden on the drawing.
            this.PositionConnectionPoints();

            this.ColorAllConnectionPoints();

            this.EquipmentTagAndPosition.DisplayTag = false;
        }

        /// <summary>
        /// Renames a plain "Outlet" port to "Stream Out 1" when output1 is present. Then, if the
        /// unit has an inlet, it either uses the block layout or puts the inlet on the left,
        /// "Stream Out 1" at the lower right and "Stream Out 2" at the top.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (this.ConnectionPoints.Contains(output1))
            {
                ReplaceConnectionPointName("Outlet", "Stream Out 1");
            }

            // Layout runs only when "Inlet" or "Inlet1" exists. With only "Inlet1" and no block
            // drawing, the outlets are still placed, but no inlet is moved.
            if (this.ConnectionPoints.Contains("Inlet") || this.ConnectionPoints.Contains("Inlet1"))
            {
                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    if (this.ConnectionPoints.Contains("Inlet"))
                    {
                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                    }

                    if (this.ConnectionPoints.Contains("Stream Out 1"))
                    {
                        this.ConnectionPoints["Stream Out 1"].PositionType = ElementPointPositionType.Lowerright;
                    }

                    if (this.ConnectionPoints.Contains("Stream Out 2"))
                    {
                        // This overrides the lower-right position that the output2 field was
                        // created with, so in this layout the split-fraction outlet is at the top.
                        this.ConnectionPoints["Stream Out 2"].PositionType = ElementPointPositionType.Upper;
                    }

                    // The pin point is centred only in the non-block layout.
                    this.PinPoint.PositionType = ElementPointPositionType.Center;
                }
            }
        }

        /// <summary>
        /// Returns the number of design criteria this unit supports, which is one: automatic design
        /// of the split fraction for a given stream flow rate.
        /// </summary>
        public int ProcessDesignCriteria()
        {
            int DesignCriteriaNumber = 0;
            DesignCriteriaNumber += 1;  //(1),  Auto,  Design for split fraction under given stream flow rate
            return DesignCriteriaNumber;
        }

		/// <summary>
		/// Called when a conneciton point is connected to a plug point
		/// </summary>
		/// <param name="connectionPoint"></param>
		/// <param name="plugPoint"></param>
		protected override void OnConnectedToPlugPoint( ConnectionPoint connectionPoint, PlugPoint plugPoint )
		{
			// Base handling runs first. Then an inlet connection makes the feed stream's line end
			// flat, because the symbol draws its own arrow there.
			base.OnConnectedToPlugPoint( connectionPoint, plugPoint );

            if (plugPoint != null && connectionPoint.Type == ConnectionPointType.Inlet)
            {
                (plugPoint as ElementPoint).Owner.Style.OutlineProperties.EndCap = LineCap.Flat;

            }


            // When a stream is connected to "Stream Out 2", that stream's ProcessStreamID is
            // recorded. This is the stream the split fraction refers to.
            if (plugPoint != null && connectionPoint.Type == ConnectionPointType.Outlet && connectionPoint.Name == "Stream Out 2")
            {
                streamOut = ((ProcessStream)(plugPoint as ElementPoint).Owner).ProcessStreamID;
            }
            
            

		}

        /// <summary>
        /// Called when a conneciton point is disconnected from a plug point
        /// </summary>
        /// <param name="connectionPoint"></param>
        /// <param name="plugPoint"></param>
        protected override void OnDisconnectedFromPlugPoint( ConnectionPoint connectionPoint, PlugPoint plugPoint )
        {
            // Undoes the effects of OnConnectedToPlugPoint: the recorded stream ID becomes -1 and
            // the feed stream gets its filled arrow end cap back.
            base.OnDisconnectedFromPlugPoint( connectionPoint, plugPoint );
			if (plugPoint != null && connectionPoint.Type == ConnectionPointType.Outlet && connectionPoint.Name == "Stream Out 2")
            {
                streamOut = -1;
            }
            if (plugPoint != null && connectionPoint.Type == ConnectionPointType.Inlet)
            {
                (plugPoint as ElementPoint).Owner.Style.OutlineProperties.EndCap = LineCap.ArrowFilled;

            }
        }

        // IXmlConverter
        public override void XmlProcessUnit(System.Xml.XmlNode node, XmlDocument doc)
        {
            // The base class writes the common unit data into the node first. The split fraction
            // and the stream ID are then added as entries under its "ParameterList" child.
            base.XmlProcessUnit(node, doc);
            DorvoTec.CycadXml mXml = new DorvoTec.CycadXml();
            XmlNode parameterList = node.SelectSingleNode("ParameterList");
            mXml.AppendXmlParameterNode(parameterList, "Split Fraction", splitFraction.ToString(), "");
            mXml.AppendXmlParameterNode(parameterList, "Stream", streamOut.ToString(), "");
            // In the XML DOM, appending a node that is already a child of node moves it to the end
            // of node's children rather than copying it.
            node.AppendChild(parameterList);
        }
		#endregion
	}

}
