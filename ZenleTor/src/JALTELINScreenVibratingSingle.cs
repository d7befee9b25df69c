/*
 * Defines a single-deck vibrating screen element and a crusher base class for a process diagram.
 * The screen sets its default size, picture and deck count in its constructor. When it is added to
 * a document, it places its connection points around its bounding box, either through the block
 * layout or through fixed fractions of its width and height. The crusher base owns a parameters
 * object. It persists that object through a versioned archive that still reads older
 * field-by-field layouts, and it exports its gradation curve as comma-separated XML lists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using FarPoint.Win.Spread.CellType;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;

namespace ZenleTor
{
    /// <summary>
    /// Registered as a custom element type for the library, with the shared type converter used for
    /// property display.
    /// </summary>
    [IxdaLio.DrariRix.Library.CustomElementTypeAttribute("JALTELIN Vibrating Screen Single", "Kestrel", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINVibratingScreenSingleImage1 : JALTELINScreenBase, IFLSScreen
    {
        #region Constructors

        /// <summary>
        /// Filled in the parameterless constructor only; the archive constructor leaves it unset.
        /// </summary>
        private DorneNor.ImageProvider.ImageProvider _imageProvider;
        /// <summary>
        /// Constructor.
        /// </summary>
        public JALTELINVibratingScreenSingleImage1()
        {
            // Default footprint is 3.0 m wide by 1.5 m high, set before the picture below is sized
            // from BoundingRectangle.
            Size = new Size2D(new MeasurementUnit(3.0, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.DrawAsBlock;

            // Get image provider instance
            _imageProvider = ImageProvider.GetInstance;
            // The image provider is fetched once through its GetInstance property, and the picture
            // is looked up by its file name.
            Image img = _imageProvider.GetImage("JALTELIN_Vibrating Horizontal Screen _1 Deck.png");
            // The picture is built over the current BoundingRectangle with a scale of 1.0.
            this.ElePicture = new Picture(new ImageDescriptor(img), BoundingRectangle, 1.0f);
            // number of decks
            Parameters.NumberOfDecks = 1;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINVibratingScreenSingleImage1(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Hidden from the property grid; it returns a fixed label for this single-deck variant.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            { return "Vibrating Screen Single Deck"; }
        }

        /// <summary>
        /// Same fixed label as FriendlyProcessName, also hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {

            get
            { return "Vibrating Screen Single Deck"; }
        }

        /// <summary>
        /// Fixed equipment code for this element, hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            { return "SCV"; }
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base state is written first so that DeserializeObjectInfo can read it back in
            // the same order before this class's version marker.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 1);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // The base state is read before the version, mirroring the write order in
            // SerializeObjectInfo.
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 1);
            // Runs after all state is read, so it works on the restored members.
            AssignPaternity();
        }

        #endregion
        #region Cloning

        /// <summary>
        /// Clone internals.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The base copy runs first; the deck values set below overwrite what it left on the
            // copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // Stops when the copy is not this screen type, so the cast on the next line is never
            // null.
            if (shallowCopy as JALTELINVibratingScreenSingleImage1 == null)
                return;
            JALTELINVibratingScreenSingleImage1 drawingUnit = shallowCopy as JALTELINVibratingScreenSingleImage1;
            //screen-1
            drawingUnit.ScreenDeck1.DeckMoistureInOversize = this.ScreenDeck1.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            // Both deck values on the copy are set from Clone() of this element's values, so the
            // copy and the original are not given the same ValueAndPercentage references here.
            drawingUnit.ScreenDeck1.DeckOversizePercentage = this.ScreenDeck1.DeckOversizePercentage.Clone() as ValueAndPercentage;
        }

        #endregion
        #region Shape

        /// <summary>
        /// Draws the shape.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Draws only what the base class draws.
            base.DrawShape(engine);
        }


        /// <summary>
        /// Traces a five-sided outline from fractions of the bounding box, fills and outlines it,
        /// and then draws a dashed line across it at a quarter of the height.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // The top-left corner of the bounding box is the origin for every point below.
            Point2D startPos = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit width = new MeasurementUnit();
            width = this.BoundingRectangle.Width;
            MeasurementUnit height = new MeasurementUnit();
            height = this.BoundingRectangle.Height;

            Point2D screenPoint1 = new Point2D();
            Point2D screenPoint2 = new Point2D();
            Point2D screenPoint3 = new Point2D();
            Point2D screenPoint4 = new Point2D();
            Point2D screenPoint5 = new Point2D();

            // Point 1 is the top-left corner and point 2 is the top-right corner.
            screenPoint1.X = startPos.X;
            screenPoint1.Y = startPos.Y;

            screenPoint2.X = startPos.X + width;
            screenPoint2.Y = startPos.Y;

            screenPoint3.X = startPos.X + width;
            // Points 3 and 5 sit a quarter of the way down the right and left sides. For a 3.0 by
            // 1.5 box they are (3.0, 0.375) and (0.0, 0.375).
            screenPoint3.Y = startPos.Y + height * 0.25;

            // Point 4 is on the bottom edge at 0.667 of the width, which is (2.001, 1.5) for a 3.0
            // by 1.5 box. The outline therefore narrows from the right side down to this point.
            screenPoint4.X = startPos.X + width * 0.667;
            screenPoint4.Y = startPos.Y + height;

            screenPoint5.X = startPos.X;
            screenPoint5.Y = startPos.Y + height * 0.25;

            Line line1 = new Line(screenPoint1, screenPoint2);
            Line line2 = new Line(screenPoint2, screenPoint3);
            Line line3 = new Line(screenPoint3, screenPoint4);
            Line line4 = new Line(screenPoint4, screenPoint5);
            Line line5 = new Line(screenPoint5, screenPoint1);

            // This line is not part of the outline. It joins points 5 and 3 and is drawn dashed
            // afterwards.
            Line line6 = new Line(screenPoint5, screenPoint3);


            // The five lines are chained in order and the figure is closed, so that the fill has a
            // closed region.
            Polyspline poly = new Polyspline();
            poly.AddToTail(line1);
            poly.AddToTail(line2);
            poly.AddToTail(line3);
            poly.AddToTail(line4);
            poly.AddToTail(line5);
            poly.CloseFigure();

            // The shape is filled before it is outlined, so the outline is drawn on top of the
            // fill.
            Rendering.FillGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly);

            // A temporary style takes the element's outline properties with a dash pattern, is
            // applied to the graphics, and is disposed when the block ends.
            using (Style temp = new Style())
            {
                temp.OutlineProperties = Style.OutlineProperties;
                temp.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(temp);
                Rendering.DrawGeometryPrimitive(engine, line6);
            }
        }
        #endregion

        #region Positions
        /// <summary>
        /// The base setup runs first. Connection points are positioned before they are colored, and
        /// the equipment tag is then centred on the element.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            AssignPaternity();

            PositionConnectionPoints();
            ColorAllConnectionPoints();

            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleCentre;
        }

        /// <summary>
        /// Does nothing unless an "Inlet" point exists. In block mode the block layout is used and
        /// the fractional offsets below are skipped.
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

                // One offset object is reused for every point; each branch sets both X and Y
                // before assigning it.
                Point2D locationOffset = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Both terms evaluate to zero (width times 0.0, and Top minus Top), so the
                    // inlet sits at the top-left corner of the box.
                    locationOffset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                    locationOffset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.BoundingBox;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(locationOffset);
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    // X is 0.667 of the width and Y is Bottom minus Top. For a box 3.0 wide with
                    // Bottom 1.5 below Top, this gives (2.001, 1.5), the bottom point of the drawn
                    // outline.
                    locationOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
                    locationOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BoundingBox;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(locationOffset);
                    // Besides its position, the outlet is given the undersize product and the name
                    // "Undersize".
                    ConnectionPoints["Outlet"].Product = "Vibratory Screen Undersize";
                    ConnectionPoints["Outlet"].Name = "Undersize";
                }
                // An "Undersize" point gets the same bottom position and product as the outlet.
                if (ConnectionPoints.Contains("Undersize"))
                {
                    locationOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
                    locationOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.0;
                    ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.BoundingBox;
                    ConnectionPoints["Undersize"].Offset = (Point2DExtended)(locationOffset);
                    ConnectionPoints["Undersize"].Product = "Vibratory Screen Undersize";
                }
                if (ConnectionPoints.Contains("Oversize"))
                {
                    locationOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                    // X is zero and Y is a quarter of Bottom minus Top, which is (0, 0.375) for a
                    // 1.5-high box. This point is positioned as Relative, unlike the BoundingBox
                    // points above.
                    locationOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.25;
                    ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.Relative;
                    ConnectionPoints["Oversize"].Offset = (Point2DExtended)(locationOffset);

                    ConnectionPoints["Oversize"].Product = "Vibratory Screen Oversize";
                }
            }
        }
        #endregion

        #region Serialization/Deserialization

        /// <summary>
        /// Adds nothing beyond the base XML output.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
        /// <summary>
        /// Takes one result entry with "Name" and "Value" children, which it expects to be present.
        /// Only the name "Screen Efficiency 1" is handled, and it copies the value text unchanged
        /// into deck 1's efficiency percentage; any other name is ignored.
        /// </summary>
        public void XmlProcessUnitResults(XmlNode nodeP)
        {
            XmlNode paramName;
            XmlNode paramValue;
            paramName = nodeP.SelectSingleNode("Name");
            paramValue = nodeP.SelectSingleNode("Value");

            if (paramName.InnerText == "Screen Efficiency 1")
            {
                this.ScreenDeck1.DeckEfficiency.Percentage = paramValue.InnerText;
            }
        }
        #endregion
    }

    #region JALTELIN Subclassed Base Classes

    /// <summary>
    /// Base for crusher elements. It owns a JALTELINCrusherParameters instance that it persists,
    /// clones and exchanges through verbose XML.
    /// </summary>
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINCrusherBase : JALTELINProcessBase, IXmlProcessUnitVerbose
    {
        #region Variables

        private JALTELINCrusherParameters _parameters = new JALTELINCrusherParameters();

        #endregion
        #region Constructors

        public JALTELINCrusherBase()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINCrusherBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        #endregion
        #region Persistence

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(1, 0, 0, 10);

            //JALTELINCrusherParameters
            archive.WriteObject(_parameters);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            int version = archive.ReadVersion(1, 0, 0, 10);
            if (version < DottedVersion.BuildVersion(1, 0, 0, 10))
            {
                //JALTELINCrusherDesignParameters
                _parameters.DesignParameters.NumberOfCrushers = archive.ReadInt32();


                _parameters.DesignParameters.UseSimulationForDesign = archive.ReadBoolean();
                // This stored double is read and discarded to keep the stream position in step.
                archive.ReadDouble();
                _parameters.DesignParameters.CrusherAvailability = archive.ReadDouble();
                _parameters.DesignParameters.CrusherRunTime = archive.ReadDouble();

                if (version < DottedVersion.BuildVersion(1, 0, 0, 6))
                {
                    //JALTELINCrusherFeedParameters
                    _parameters.FeedParameters.SimulationFeedRate = archive.ReadDouble();
                }

                _parameters.DesignParameters.DesignCapacity = archive.ReadDouble();

                if (version < DottedVersion.BuildVersion(1, 0, 0, 6))
                {
                    //JALTELINCrusherFeedParameters
                    _parameters.FeedParameters.FeedMaterialType = archive.ReadString();
                    _parameters.FeedParameters.FeedF100 = archive.ReadDouble();
                    _parameters.FeedParameters.FeedF80 = archive.ReadDouble();
                    _parameters.FeedParameters.FeedFinesPercent = archive.ReadDouble();
                    _parameters.FeedParameters.FeedMoisture = archive.ReadDouble();
                    _parameters.FeedParameters.FeedClayPercent = archive.ReadDouble();
                    _parameters.FeedParameters.FeedSpecificGravity = archive.ReadDouble();

                    _parameters.FeedParameters.FeedBulkDensity = archive.ReadDouble();
                    _parameters.FeedParameters.FeedWorkIndexCrusher = archive.ReadDouble();
                    _parameters.FeedParameters.FeedAbrasionIndex = archive.ReadDouble();
                    _parameters.FeedParameters.FeedUCStrength = archive.ReadDouble();

                    //JALTELINCrusherDesignParameters
                    _parameters.DesignParameters.CrusherEccentricSpeed = archive.ReadDouble();
                    _parameters.DesignParameters.CrusherEccentricSpeedPercent = archive.ReadDouble();
                    _parameters.DesignParameters.CrusherFeedFactor = archive.ReadDouble();
                    _parameters.DesignParameters.CrusherApplication = archive.ReadString();
                    _parameters.DesignParameters.CrusherModel = archive.ReadString();
                    _parameters.DesignParameters.CrusherFeedingMethod = archive.ReadString();
                    _parameters.DesignParameters.CrusherClosedSideSetting = archive.ReadDouble();
                }

                _parameters.DesignParameters.LinerSelection = archive.ReadString();
                _parameters.DesignParameters.LinerMaterial = archive.ReadString();
                _parameters.DesignParameters.CrusherChamber = archive.ReadString();

                // Gradation data is read as an object; if the stored object is not a Distribution,
                // the "as" cast leaves it null.
                _parameters.DesignParameters.GradationData = archive.ReadObject() as Distribution;




                if (version > DottedVersion.BuildVersion(1, 0, 0, 1))
                {
                    if (version < DottedVersion.BuildVersion(1, 0, 0, 6))
                    {
                        _parameters.DesignParameters.CrusherDesignSpeedRPM = archive.ReadDouble();
                    }

                    _parameters.DesignParameters.CrusherAveragePowerkW = archive.ReadDouble();
                    _parameters.DesignParameters.CrusherPeakPowerkW = archive.ReadDouble();
                    _parameters.DesignParameters.CrusherRatedPowerkW = archive.ReadDouble();
                    _parameters.DesignParameters.FeedPSDData = archive.ReadObject() as Distribution;
                }
                if (version > DottedVersion.BuildVersion(1, 0, 0, 2))
                {
                    //JALTELINCrusherDesignParameters
                    _parameters.DesignParameters.ReductionRatio = archive.ReadDouble();
                    _parameters.DesignParameters.ProductP80 = archive.ReadDouble();
                    _parameters.DesignParameters.MaxCapacity = archive.ReadDouble();
                }

                if ((version > DottedVersion.BuildVersion(1, 0, 0, 3)) && (version < DottedVersion.BuildVersion(1, 0, 0, 6)))
                {
                    _parameters.DesignParameters.CrusherEccentricSpeedCategory = archive.ReadString();
                }
                if (version > DottedVersion.BuildVersion(1, 0, 0, 5))
                {
                    //JALTELINCrusherFeedParameters
                    _parameters.FeedParameters = archive.ReadObject() as JALTELINCrusherFeedParameters;
                }
                if (version > DottedVersion.BuildVersion(1, 0, 0, 7))
                {
                    //JALTELINCrusherDesignParameters
                    _parameters.DesignParameters = archive.ReadObject() as JALTELINCrusherDesignParameters;
                }
                if (version > DottedVersion.BuildVersion(1, 0, 0, 8))
                {
                    _parameters.DesignParameters.ApplyFinesFactor = archive.ReadBoolean();
                    _parameters.DesignParameters.FinesCutOff = archive.ReadObject() as LengthAndUnit;
                }
            }
            else if (version > DottedVersion.BuildVersion(1, 0, 0, 9))
            {
                // The current layout is one parameters object. If the stored object is not that
                // type, the "as" cast leaves _parameters null.
                _parameters = archive.ReadObject() as JALTELINCrusherParameters;
            }

            // Runs after the parameters are in place, in both version branches.
            AssignPaternity();
        }
        #endregion
        #region Cloning

        /// <summary>
        /// Clone internals.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Stops when the copy is not a crusher, so the cast below never yields null.
            if (shallowCopy as JALTELINCrusherBase == null)
                return;
            (shallowCopy as JALTELINCrusherBase)._parameters = _parameters.Clone() as JALTELINCrusherParameters;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Hides the base property with "new" to give it the crusher category and description. The
        /// setter writes through only when the new value != the current one.
        /// </summary>
        [Category("Crusher Parameters"), Description("Installed and process power.")]
        public new MotorPowerAndUnit MotorPower
        {
            get
            {
                return base.MotorPower;
            }
            set
            {
                if (base.MotorPower != value)
                {
                    base.MotorPower = value;
                }
            }
        }

        /// <summary>
        /// The setter raises the changing and changed events around the assignment, and only when
        /// the value != the current object.
        /// </summary>
        [Hookable(true), Recordable(true), InvalidateOnChanged(true), RefreshProperties(RefreshProperties.All)]
        public JALTELINCrusherParameters Parameters
        {
            get { return _parameters; }
            set
            {
                if (value != _parameters)
                {
                    RaiseXmlCollectionChangingEvent(this, "Parameters");
                    _parameters = value;
                    RaiseXmlCollectionChangedEvent(this, "Parameters");
                }
            }
        }

        [Browsable(false)]
        public override string Description
        {
            // Fixed text, hidden from the property grid.
            get { return "JALTELINCrusherBase"; }
        }

        #endregion
        #region Element Behavior

        /// <summary>
        /// After the base setup, Inlet and Outlet, where present, are each limited to one
        /// connection. AssignPaternity is called both before and after the limits are set.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            AssignPaternity();

            if (ConnectionPoints.Contains("Inlet"))
                ConnectionPoints["Inlet"].ConnectionsLimit = new MaxLimit(1);

            if (ConnectionPoints.Contains("Outlet"))
                ConnectionPoints["Outlet"].ConnectionsLimit = new MaxLimit(1);

            AssignPaternity();
        }
        #endregion
        #region Shape

        /// <summary>
        /// Draws the shape.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Draws only what the base class draws.
            base.DrawShape(engine);
        }
        #endregion
        #region Serialization/Deserialization

        /// <summary>
        /// Appends a GradationData node holding three text children: "Classes" with the
        /// comma-separated sizes, "Size" with the fractions, and "Unit" fixed to "mm".
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            CycadXml cycadXml = new CycadXml();
            XmlNode itemData = node.OwnerDocument.CreateElement("GradationData");
            string valuesList = "";
            string sizesList = "";
            double value = 0.0;
            // With no classes, the else branch first stores a default 39-class curve in the
            // parameters, so this export also changes the element's data.
            if (Parameters.DesignParameters.GradationData.PsdXClasses > 0)
            {
                // A leading (0, 0.0) point is added only when the first size is not already 0.
                // When the first size is 0, both lists start empty and the loop begins them
                // without a leading comma.
                if ((double)Parameters.DesignParameters.GradationData.PsdXSizes[0] == 0)
                {
                    sizesList = "";
                    valuesList = "";
                }
                else
                {
                    sizesList = "0";
                    valuesList = "0.0";
                }

                int Index1 = 0;
                for (int count = 0; count < Parameters.DesignParameters.GradationData.PsdXClasses; count++)
                {
                    Index1 = count;
                    // The first entry is written without a comma and every later entry is appended
                    // after one.
                    if (sizesList.Length > 0)
                    {
                        sizesList = sizesList + "," + Convert.ToString(Parameters.DesignParameters.GradationData.PsdXSizes[Index1], CultureInfo.InvariantCulture);

                        // Stored values are percentages, and each is written as a fraction: 38
                        // becomes 0.38 and 100 becomes 1.
                        value = ((double)Parameters.DesignParameters.GradationData.PsdXValues[Index1] / 100.0);
                        valuesList = valuesList + "," + value.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // InvariantCulture keeps the decimal separator a dot, so the comma can
                        // serve only as the list separator.
                        sizesList = Convert.ToString(Parameters.DesignParameters.GradationData.PsdXSizes[Index1], CultureInfo.InvariantCulture);


                        value = (double)Parameters.DesignParameters.GradationData.PsdXValues[Index1] / 100.0;
                        valuesList = value.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            else
            {
                // Default curve of 39 sizes in mm, from 2.0 to 508.0, with passing values rising
                // from 38 to 100 by 12.7 mm. The count must equal the length of both arrays,
                // because the loop below reads that many entries.
                Parameters.DesignParameters.GradationData.PsdXClasses = 39;
                Parameters.DesignParameters.GradationData.PsdXSizes = new System.Collections.ArrayList(new double[39] { 2.0, 3.0, 6.35, 9.525, (12.7), (15.875),
                                            (19.05), (22.225), (25.4), (31.75), (38.10), (44.45),

                                            (50.8), (63.5), (76.2),
                                            (88.9), (101.6), (114.3),

                                            (127.0), (139.7), (152.4),

                                            (165.1), (177.8), (190.5),
                                            (203.2), (215.9), (228.6),
                                            (241.3), (254.0), (266.7),
                                            (279.4), (304.8), (330.2),
                                            (355.6), (381.0), (406.4),
                                            (431.8), (457.2), (508.0)});
                Parameters.DesignParameters.GradationData.PsdXValues = new System.Collections.ArrayList(new double[39] { 38, 52, 84, 99, 100, 100, 100, 100, 100, 100, 100, 100,
                                            100, 100, 100,100, 100, 100, 100, 100, 100,
                                            100, 100, 100,100, 100, 100, 100, 100, 100,
                                            100, 100, 100,100, 100, 100, 100, 100, 100});
                Parameters.DesignParameters.GradationData.PsdUnitXClass = "mm";

                // The default curve always starts from 0, so a leading (0, 0.0) point is written
                // first.
                sizesList = "0";
                valuesList = "0.0";

                // For the defaults, the output starts "0,2,3,6.35,..." for sizes and
                // "0.0,0.38,0.52,0.84,..." for values.
                for (int count = 0; count < Parameters.DesignParameters.GradationData.PsdXClasses; count++)
                {
                    sizesList = sizesList + "," + Convert.ToString(Parameters.DesignParameters.GradationData.PsdXSizes[count], CultureInfo.InvariantCulture);


                    value = (double)Parameters.DesignParameters.GradationData.PsdXValues[count] / 100.0;
                    valuesList = valuesList + "," + value.ToString(CultureInfo.InvariantCulture);
                }
            }

            cycadXml.AppendXmlNode(itemData, "Classes", sizesList);
            cycadXml.AppendXmlNode(itemData, "Size", valuesList);
            cycadXml.AppendXmlNode(itemData, "Unit", "mm");

            // The gradation node is appended after the base content has been written into the same
            // parent node.
            node.AppendChild(itemData);
        }

        /// <summary>
        /// The base values are read first, then the parameters object reads its own fields from the
        /// same node.
        /// </summary>
        public override void XmlProcessUnitReadVerbose(XmlNode node)
        {
            base.XmlProcessUnitReadVerbose(node);

            // Read the values from the tree structure and do whatever with it.
            // Read the node data from this element.
            _parameters.XmlReadParameters(node);
        }

        /// <summary>
        /// The base values are written first, then the parameters object writes its fields into the
        /// same node; the doc argument is passed only to the base call.
        /// </summary>
        public override void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnitWriteVerbose(node, doc);

            // Write the values to the tree structure.
            _parameters.XmlWriteParameters(node);
        }
        #endregion
    }
    #endregion
}
