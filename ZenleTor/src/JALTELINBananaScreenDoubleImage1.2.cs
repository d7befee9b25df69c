/*
 * Models a two-deck banana screen element. Its first deck lives in the base screen class and its
 * second deck is held here in screenDeck2, and on the diagram it is a 3 by 1.5 inch element with
 * an image and a symbol drawing. Public properties forward to the base class, raise changing and
 * changed events around real changes, and carry the CycadJALTELINElement marker so
 * CycadJALTELINElementTypeConverter lists them, sorted by name. SerializeObjectInfo and
 * DeserializeObjectInfo must stay in step: both walk the deck 2 fields in the same order after the
 * base data, and a version check decides whether a whole deck object follows. When the element is
 * added to or copied into a document, OnAddToDiagram adds a deck 2 wash water inlet and a
 * middlings outlet, renames the first wash water inlet, and calls PositionConnectionPoints to
 * place the named points. XmlProcessUnit appends deck 2 values to the parameter list the base
 * class writes.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;

namespace ZenleTor
{
    /// <summary>
    /// The class represents a banana screen of double image.
    /// </summary>
    [CustomElementType("JALTELINBananaScreenDoubleImage1", "Syterix", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINBananaScreenDoubleImage1 : JALTELINScreenBase
    {
        #region private data members
        /// <summary>
        /// Holds the ImageProvider instance taken in the constructor, where it is used to load the
        /// element picture.
        /// </summary>
        private ImageProvider _imageProvider;
        #endregion

        /// <summary>
        /// Deck 2 settings. The field starts as a fresh ScreenDeck and is replaced by another
        /// object when a newer archive is read, when the element is cloned, or when ScreenDeck2 is
        /// assigned.
        /// </summary>
        ScreenDeck screenDeck2 = new ScreenDeck();
        /// <summary>
        /// Each instance creates its own two extra points, but they are attached only in
        /// OnAddToDiagram. The names "Wash Water Deck 2" and "Middlings" are what the Contains
        /// checks and PositionConnectionPoints look for, so renaming them here means changing those
        /// strings too.
        /// </summary>
        public ConnectionPoint inputB = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Top, "Wash Water Deck 2");
        public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Bottom, "Middlings");
        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public JALTELINBananaScreenDoubleImage1()
        {
            // Default size is 3 inches wide by 1.5 inches high; the worked numbers in DrawSymbol
            // and PositionConnectionPoints use this box.
            this.Size = new Size2D(new MeasurementUnit(3.0, MeasurementUnitType.Inch), new MeasurementUnit(1.5, MeasurementUnitType.Inch));

            // Both flags are combined, so the drawing selection includes the image and the symbol.
            this.DrawingSelection = eDrawingSelection.Image | eDrawingSelection.Symbol;

            _imageProvider = ImageProvider.GetInstance;
            // The picture is looked up in the provider by this exact file name, so a renamed
            // resource needs a matching change here.
            System.Drawing.Image image = _imageProvider.GetImage("JALTELIN_Vibrating Banana Screen_2 Deck.png");
            this.ElePicture = new ElementPicture(new ImageDescriptor(image), this.BoundingRectangle);
        }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The archive to deserialize.</param>
        [Description("Constructor.")]
        protected JALTELINBananaScreenDoubleImage1(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Serialize the data.
        /// </summary>
        /// <param name="archive">The archive to serialize to.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written first, mirroring DeserializeObjectInfo, which lets the base
            // reader consume its part before this class reads its own.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 2);
            // Each deck 2 field is written in the exact order DeserializeObjectInfo reads it back.
            // Objects go through WriteObject, and doubles, strings and booleans through Write, so
            // a reordered or added field needs the matching ReadObject or typed Read call at the
            // same place.
            archive.WriteObject(this.screenDeck2.DeckMoistureInOversize);
            archive.WriteObject(this.screenDeck2.DeckOversizePercentage);
            archive.Write(this.screenDeck2.DeckWashWaterRatio);
            archive.Write(this.screenDeck2.DeckMaterialType);
            archive.WriteObject(this.screenDeck2.DeckAperture);
            archive.WriteObject(this.screenDeck2.DeckPercentPassing);
            archive.WriteObject(this.screenDeck2.DeckPercentPassingHalf);
            archive.WriteObject(this.screenDeck2.DeckPercentOpenArea);
            archive.Write(this.screenDeck2.DeckSlotRatio);
            archive.Write(this.screenDeck2.DeckTransmissionEfficiency);
            archive.WriteObject(this.screenDeck2.DeckFeedEndBedDepth);
            archive.WriteObject(this.screenDeck2.DeckDischargeEndBedDepth);
            archive.Write(this.screenDeck2.DeckDesignFactor);
            archive.Write(this.screenDeck2.DeckUseSimulationFeedrate);
            archive.Write(this.screenDeck2.DeckBasicCapacity);
            archive.Write(this.screenDeck2.DeckAdjustedCapacity);
            archive.WriteObject(this.screenDeck2.DeckSelectedArea);
            archive.WriteObject(this.screenDeck2.DeckPartitionCurve);
            archive.WriteObject(this.screenDeck2);
        }

        /// <summary>
        ///  Deserialize the data.
        /// </summary>
        /// <param name="archive">The archive to serialize from.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // formatVer is the version stored in the archive, compared below with 2.0.0.1.
            int formatVer = archive.ReadVersion(2, 0, 0, 2);
            // Each "as" cast gives null instead of throwing when the stored object has another
            // type, so a mismatched archive leaves that deck value null.
            this.screenDeck2.DeckMoistureInOversize = archive.ReadObject() as ValueAndPercentage;
            this.screenDeck2.DeckOversizePercentage = archive.ReadObject() as ValueAndPercentage;
            this.screenDeck2.DeckWashWaterRatio = archive.ReadDouble();
            this.screenDeck2.DeckMaterialType = archive.ReadString();
            this.screenDeck2.DeckAperture = archive.ReadObject() as LengthAndUnit;
            this.screenDeck2.DeckPercentPassing = archive.ReadObject() as ValueAndPercentage;
            this.screenDeck2.DeckPercentPassingHalf = archive.ReadObject() as ValueAndPercentage;
            this.screenDeck2.DeckPercentOpenArea = archive.ReadObject() as ValueAndPercentage;
            this.screenDeck2.DeckSlotRatio = archive.ReadDouble();
            this.screenDeck2.DeckTransmissionEfficiency = archive.ReadBoolean();
            this.screenDeck2.DeckFeedEndBedDepth = archive.ReadObject() as LengthAndUnit;
            this.screenDeck2.DeckDischargeEndBedDepth = archive.ReadObject() as LengthAndUnit;
            this.screenDeck2.DeckDesignFactor = archive.ReadDouble();
            this.screenDeck2.DeckUseSimulationFeedrate = archive.ReadBoolean();
            this.screenDeck2.DeckBasicCapacity = archive.ReadDouble();
            this.screenDeck2.DeckAdjustedCapacity = archive.ReadDouble();
            this.screenDeck2.DeckSelectedArea = archive.ReadObject() as AreaAndUnit;
            this.screenDeck2.DeckPartitionCurve = archive.ReadObject() as PartitionCurve;
            if (formatVer > DottedVersion.BuildVersion(2, 0, 0, 1))
            {
                // The read deck replaces screenDeck2, so the field values set above belong to the
                // replaced object. They are still read because they sit before the whole deck in
                // the archive.
                this.screenDeck2 = archive.ReadObject() as ScreenDeck;
            }
        }

        /// <summary>
        /// Completes a copy after the base class has handled shallowCopy. The copy gets this
        /// element's model, its own cloned deck 1 moisture and oversize values, and its own cloned
        /// deck 2.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // A copy of any other type gets only the base handling.
            if (!(shallowCopy is JALTELINBananaScreenDoubleImage1))
                return;

            (shallowCopy as JALTELINBananaScreenDoubleImage1).Model = this.Model;
            JALTELINBananaScreenDoubleImage1 iObj = shallowCopy as JALTELINBananaScreenDoubleImage1;
            // Clone is called on this element's deck 1 values, so both must be non-null here or a
            // NullReferenceException is thrown.
            iObj.ScreenDeck.DeckMoistureInOversize = this.ScreenDeck.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            iObj.ScreenDeck.DeckOversizePercentage = this.ScreenDeck.DeckOversizePercentage.Clone() as ValueAndPercentage;
            // Deck 2 is held in this class, so the copy gets its own deck object.
            iObj.screenDeck2 = this.screenDeck2.Clone() as ScreenDeck;
        }

        #region drawing methods

        /// <summary>
        /// Draws the dimensionless outline of the unit.
        /// </summary>
        /// <param name="engine">The render engine.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape (engine);
        }

        /// <summary>
        /// Draws a screen shape.
        /// </summary>
        /// <param name="engine">The render engine.</param>
        private void DrawSymbol(IRenderEngine engine)
        {
            // Builds the screen symbol from the bounding box. For a 3 by 1.5 inch box with
            // top-left (0,0) the points are feedPoint (0,0), p1 (3,0), p2 (3,0.375), p3
            // (2.001,1.5) and p4 (0,0.375).
            Point2D topLeft = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit width = new MeasurementUnit();
            width = this.BoundingRectangle.Width;
            MeasurementUnit height = new MeasurementUnit();
            height = this.BoundingRectangle.Height;
            Point2D feedPoint = new Point2D();
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            feedPoint.X = topLeft.X;
            feedPoint.Y = topLeft.Y;
            p1.X = topLeft.X + width;
            p1.Y = topLeft.Y;
            p2.X = topLeft.X + width;
            p2.Y = topLeft.Y + height * .25;
            p3.X = topLeft.X + width * .667;
            p3.Y = topLeft.Y + height;
            p4.X = topLeft.X;
            p4.Y = topLeft.Y + height * .25;
            // l1 to l5 walk the five points in order and close the outline; l6 runs across at a
            // quarter of the height, from p4 to p2, as the deck line.
            Line l1 = new Line(feedPoint, p1);
            Line l2 = new Line(p1, p2);
            Line l3 = new Line(p2, p3);
            Line l4 = new Line(p3, p4);
            Line l5 = new Line(p4, feedPoint);
            Line l6 = new Line(p4, p2);

            // Only l1 to l5 go into the polyspline, so the fill and the solid outline cover the
            // body, and l6 is drawn on its own with a dashed style.
            Polyspline lines = new Polyspline();
            lines.AddToTail(l1);
            lines.AddToTail(l2);
            lines.AddToTail(l3);
            lines.AddToTail(l4);
            lines.AddToTail(l5);
            lines.CloseFigure();

            // Filling comes before outlining, so the solid outline is painted over the fill.
            Rendering.FillGeometryPrimitive(engine, lines);
            Rendering.DrawGeometryPrimitive(engine, lines);
            // The temporary style takes the element's outline settings, switches them to dashed,
            // and is disposed when the using block ends; l6 is the only line drawn with it.
            using (Style style = new Style())
            {
                style.OutlineProperties = this.Style.OutlineProperties;

                // dashed outline for the deck line
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;

                engine.Graphics.SetStyle(style);
                Rendering.DrawGeometryPrimitive(engine, l6);
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets a collection of input and output connection points associated with the JALTELIN unit.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Connection points for the connection of input and output streams to the unit")]
        [CycadJALTELINElement]
        public ConnectionPointCollection ConnectionPoints
        {
            get
            {
                // Returns the base collection; OnAddToDiagram and PositionConnectionPoints look up
                // and add points in it by name.
                return base.ConnectionPoints;
            }
        }

        /// <summary>
        /// Gets or sets the ScreenModel.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Choose the model type for the calculation of the screen.")]
        [CycadJALTELINElement]
        public eScreenModel Model
        {
            get
            {
                return base.Model;
            }
            set
            {
                // Events fire only when the new value differs by !=, so assigning the current
                // value raises neither. Every setter below follows the same pattern.
                if (base.Model != value)
                {
                    RaisePropertyChangingEvent("Model");

                    base.Model = value;

                    RaisePropertyChangedEvent("Model");
                }
            }
        }

        /// <summary>
        /// Gets or sets the NumberOfScreens.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Number of screen units.")]
        [CycadJALTELINElement]
        public int NumberOfScreens 
        {
            get
            {
                return base.NumberOfScreens;
            }
            set
            {
                if (base.NumberOfScreens != value)
                {
                    RaisePropertyChangingEvent("NumberOfScreens");

                    base.NumberOfScreens = value;

                    RaisePropertyChangedEvent("NumberOfScreens");
                }
            }
        }

        /// <summary>
        /// Gets or sets the NumberOfDecks.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Number of decks.")]
        [CycadJALTELINElement]
        public int NumberOfDecks
        {
            get
            {
                return base.NumberOfDecks;
            }
            set
            {
                if (base.NumberOfDecks != value)
                {
                    RaisePropertyChangingEvent("NumberOfDecks");

                    base.NumberOfDecks = value;

                    RaisePropertyChangedEvent("NumberOfDecks");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignFeedrate.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design feed rate to screen for capacity calculation.")]
        [CycadJALTELINElement]
        public MassFlowAndUnit DesignFeedrate 
        {
            get
            {
                return base.DesignFeedrate;
            }
            set
            {
                if (base.DesignFeedrate != value)
                {
                    RaisePropertyChangingEvent("DesignFeedrate");

                    base.DesignFeedrate = value;

                    RaisePropertyChangedEvent("DesignFeedrate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignBulkDensity.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design bulk density for capacity calculation.")]
        [CycadJALTELINElement]
        public DensityAndUnit DesignBulkDensity 
        {
            get
            {
                return base.DesignBulkDensity;
            }
            set
            {
                if (base.DesignBulkDensity != value)
                {
                    RaisePropertyChangingEvent("DesignBulkDensity");

                    base.DesignBulkDensity = value;

                    RaisePropertyChangedEvent("DesignBulkDensity");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignFeedMoisture.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design feed moisture for capacity calculation.")]
        [CycadJALTELINElement]
        public ValueAndPercentage DesignFeedMoisture 
        {
            get
            {
                return base.DesignFeedMoisture;
            }
            set
            {
                if (base.DesignFeedMoisture != value)
                {
                    RaisePropertyChangingEvent("DesignFeedMoisture");

                    base.DesignFeedMoisture = value;

                    RaisePropertyChangedEvent("DesignFeedMoisture");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignWidth.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design screen width for capacity calculation.")]
        [CycadJALTELINElement]
        public LengthAndUnit DesignWidth 
        {
            get
            {
                return base.DesignWidth;
            }
            set
            {
                if (base.DesignWidth != value)
                {
                    RaisePropertyChangingEvent("DesignWidth");

                    base.DesignWidth = value;

                    RaisePropertyChangedEvent("DesignWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignDischargeAngle.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design discharge angle for capacity calculation.")]
        [CycadJALTELINElement]
        public DegreeAndUnit DesignDischargeAngle 
        {
            get
            {
                return base.DesignDischargeAngle;
            }
            set
            {
                if (base.DesignDischargeAngle != value)
                {
                    RaisePropertyChangingEvent("DesignDischargeAngle");

                    base.DesignDischargeAngle = value;

                    RaisePropertyChangedEvent("DesignDischargeAngle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignTravelSpeed.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design travel speed for capacity calculation.")]
        [CycadJALTELINElement]
        public SpeedAndUnit DesignTravelSpeed 
        {
            get
            {
                return base.DesignTravelSpeed;
            }
            set
            {
                if (base.DesignTravelSpeed != value)
                {
                    RaisePropertyChangingEvent("DesignTravelSpeed");

                    base.DesignTravelSpeed = value;

                    RaisePropertyChangedEvent("DesignTravelSpeed");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignMaterialShape.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design material shape for capacity calculation.")]
        [CycadJALTELINElement]
        public string DesignMaterialShape 
        {
            get
            {
                return base.DesignMaterialShape;
            }
            set
            {
                if (base.DesignMaterialShape != value)
                {
                    RaisePropertyChangingEvent("DesignMaterialShape");

                    base.DesignMaterialShape = value;

                    RaisePropertyChangedEvent("DesignMaterialShape");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DesignWetScreening.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design wet screening for capacity calculation.")]
        [CycadJALTELINElement]
        public bool DesignWetScreening 
        {
            get
            {
                return base.DesignWetScreening;
            }
            set
            {
                if (base.DesignWetScreening != value)
                {
                    RaisePropertyChangingEvent("DesignWetScreening");

                    base.DesignWetScreening = value;

                    RaisePropertyChangedEvent("DesignWetScreening");
                }
            }
        }

        /// <summary>
        /// Gets or sets the parameters for Deck 1.
        /// </summary>
        [Category("Deck 1 Parameters")]
        [Description("Parameters for Deck 1.")]
        [CycadJALTELINElement]
        public ScreenDeck ScreenDeck1 
        {
            get
            {
                // Deck 1 is the base class ScreenDeck shown under the name ScreenDeck1, so its
                // change events carry "ScreenDeck1" rather than the base name.
                return base.ScreenDeck;
            }
            set
            {
                if (base.ScreenDeck != value)
                {
                    RaisePropertyChangingEvent("ScreenDeck1");

                    base.ScreenDeck = value;

                    RaisePropertyChangedEvent("ScreenDeck1");
                }
            }
        }

        /// <summary>
        /// Deck 2 lives in screenDeck2 rather than in the base class, which is why serialization,
        /// cloning and XML output handle it in this class.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Parameters for Deck 2.")]
        [CycadJALTELINElement]
        public ScreenDeck ScreenDeck2 
        {
            get
            {
                return this.screenDeck2;
            }
            set
            {
                if (this.screenDeck2 != value)
                {
                    RaisePropertyChangingEvent("ScreenDeck2");

                    this.screenDeck2 = value;

                    RaisePropertyChangedEvent("ScreenDeck2");
                }
            }
        }
        #endregion

        #region internal/private methods/properties

        /// <summary>
        /// This method is called at the end of a copy operation or an add operation to a document
        /// </summary>
        /// <param name="document">The Diagram the element was added to</param>
        protected override void OnAddToDiagram(Document document)
        {
            // Runs on every add and every copy, so the deck 2 aperture is set to 50.0 mm each
            // time, before the base handling runs.
            this.ScreenDeck2.DeckAperture.Length = "50.0";
            this.ScreenDeck2.DeckAperture.Unit = "mm";
            base.OnAddToDiagram(document);

            // The name checks keep repeated calls from adding the same point twice; the shared
            // inputB and outputB instances are added at most once.
            if (!this.ConnectionPoints.Contains("Middlings"))
            {
                ConnectionPoints.Add(outputB);
            }
            if (!this.ConnectionPoints.Contains("Wash Water Deck 2"))
            {
                ConnectionPoints.Add(inputB);
            }
            // After the first rename no point is called "Wash Water" any more, so later calls skip
            // this step.
            if (this.ConnectionPoints.Contains("Wash Water"))
            {
                this.ConnectionPoints["Wash Water"].Name = "Wash Water Deck 1";
            }
            // Coloring and positioning run last, so the points added above are included.
            base.ColorConnectionPoints();
            this.PositionConnectionPoints();
        }

        #endregion

        /// <summary>
        /// Positions the connection points of the element.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned unless an "Inlet" point exists. When DrawAsBlock is set, the
            // block layout handles every point and the offsets below are skipped.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                else
                {
                    // Offsets are fractions of the bounding box width and height. Top minus Top
                    // always gives a Y of zero, and the 0.0 factor gives an X of zero, so the
                    // inlet sits at its Left anchor.
                    Point2D deltaOffset = new Point2D();
                    if (this.ConnectionPoints.Contains("Inlet"))
                    {
                        deltaOffset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * (0.0);
                        deltaOffset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                        this.ConnectionPoints["Inlet"].Offset = deltaOffset;
                    }

                    if (this.ConnectionPoints.Contains("Wash Water Deck 2"))
                    {
                        // On the right anchor, X is moved back by a tenth of the width: -0.3 inch
                        // for the 3 inch default.
                        deltaOffset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * (0.10);


                        deltaOffset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                        this.ConnectionPoints["Wash Water Deck 2"].PositionType = ElementPointPositionType.Right;
                        this.ConnectionPoints["Wash Water Deck 2"].Offset = deltaOffset;
                    }

                    if (this.ConnectionPoints.Contains("Middlings"))
                    {
                        deltaOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * (0.0);
                        // (Top - Bottom) times 0.20; with Top 0 and Bottom 1.5 that is -0.3 inch.
                        deltaOffset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * (0.20);
                        this.ConnectionPoints["Middlings"].PositionType = ElementPointPositionType.Bottom;
                        this.ConnectionPoints["Middlings"].Offset = deltaOffset;
                        this.ConnectionPoints["Middlings"].Name = "Middlings";

                    }

                    if (this.ConnectionPoints.Contains("Undersize"))
                    {
                        // Undersize uses 0.667 of the width and the full height, the same
                        // fractions as p3 in DrawSymbol; with Top 0 and Bottom 1.5 on the 3 inch
                        // box that is X 2.001, Y 1.5.
                        deltaOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * (0.667);
                        deltaOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * (1.0);
                        this.ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Left;
                        this.ConnectionPoints["Undersize"].Offset = deltaOffset;
                    }

                    if (this.ConnectionPoints.Contains("Oversize"))
                    {
                        deltaOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * (0.0);
                        // Oversize is moved down by a quarter of the height, the fraction used for
                        // p2 in DrawSymbol; 0.375 inch for the 1.5 inch default.
                        deltaOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * (0.25);
                        this.ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.Right;
                        this.ConnectionPoints["Oversize"].Offset = deltaOffset;
                    }
                }
            }
        }

        /// <summary>
        /// the element is converted to an xml description by overriding the XmlProcessUnit method.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // The base description is written first; the ParameterList node is looked up after it,
            // and the deck 2 entries are appended there.
            base.XmlProcessUnit(node, doc);

            CycadXml CXml = new CycadXml();

            System.Xml.XmlNode myParameterNode = node.SelectSingleNode("ParameterList");

            // Deck 2
            CXml.AppendXmlParameterNode(myParameterNode, "Deck 2 Oversize Moisture", this.screenDeck2.DeckMoistureInOversize.Percentage, "");
            // Percentage values are passed as they are, doubles and the aperture length are turned
            // into text with ToString, and every entry gets an empty unit string.
            CXml.AppendXmlParameterNode(myParameterNode, "Deck 2 Oversize Fraction", this.screenDeck2.DeckOversizePercentage.Percentage, "");
            CXml.AppendXmlParameterNode(myParameterNode, "Deck 2 Wash Water Ratio", this.screenDeck2.DeckWashWaterRatio.ToString(), "");
            CXml.AppendXmlParameterNode(myParameterNode, "Deck 2 Aperture", this.screenDeck2.DeckAperture.Length.ToString(), "");

            // The list element is created from the parameter node's own document so it can be
            // appended to that node, which happens only after its curve node has been filled.
            System.Xml.XmlElement chartListNode = myParameterNode.OwnerDocument.CreateElement("Deck2PartitionCurveList");
            // One curve named "Overall" is added, and partition curve parameters 1 to 3 are
            // written under it as d50, Sharpness Index and Short Circuit Factor.
            System.Xml.XmlNode PartitionCurveNode = CXml.AppendXmlPartitionCurveNode(chartListNode, "Overall", "", this.screenDeck2.DeckPartitionCurve.PartitionCurveName, this.screenDeck2.DeckPartitionCurve.PartitionCurveVariable);
            CXml.AppendXmlParameterNode(PartitionCurveNode, "d50", this.screenDeck2.DeckPartitionCurve.PartitionCurveParameter1.ToString(), "");
            CXml.AppendXmlParameterNode(PartitionCurveNode, "Sharpness Index", this.screenDeck2.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
            CXml.AppendXmlParameterNode(PartitionCurveNode, "Short Circuit Factor", this.screenDeck2.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");
            myParameterNode.AppendChild(chartListNode);
        }
    }
}
