/*
 * Models a two-deck vibrating screen as a diagram element built on JALTELINScreenBase. It adds a
 * second set of deck parameters, a "Middlings" outlet and the property-grid entries that expose
 * both. The deck 2 fields are the shared state: the property setters change them,
 * SerializeObjectInfo and DeserializeObjectInfo write and read them in one fixed order,
 * CloneInternals gives a copy its own instances of them, and XmlProcessUnit exports some of them.
 * When the element is placed, OnAddToDiagram adds the Middlings point if it is missing and then
 * calls PositionConnectionPoints to lay out every outlet.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DorvoTec;
using ValleDex;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using FarPoint.Win.Spread.Model;

namespace ZenleTor
{
	/// <summary>
	/// Represents a Double Deck Vibrating Screen Unit Operation.
	/// </summary>
    [CustomElementTypeAttribute("JALTELINVibratingScreenDoubleImage1", "J. Doe", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    
    class JALTELINVibratingScreenDoubleImage1 : JALTELINScreenBase
    {
        //These are variables which are used for Double_Deck_Vibrating_Screen Unit
        private ImageProvider _imageProvider;
        /// <summary>
        /// These four fields have no initializer, so they start as false and 0 until a setter or
        /// DeserializeObjectInfo assigns them.
        /// </summary>
        private Boolean deck2_transmision_efficiency;
        private Boolean deck2_use_simulation_feedrate;
        private Double deck2_basic_capacity;
        private Double deck2_adjusted_capacity;
        /// <summary>
        /// Each instance creates its own Middlings outlet here, but it is not in ConnectionPoints
        /// until OnAddToDiagram adds it, and only when no point named "Middlings" is already
        /// present.
        /// </summary>
        public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.RelativeOnFocalPoint, "Middlings");
        private ValueAndPercentage deck2_oversize_moisture = new ValueAndPercentage();
        private ValueAndPercentage deck2_oversize_fraction = new ValueAndPercentage();
        /// <summary>
        /// Starting values for deck 2 are material "RUBBER", slot ratio 1 and design factor 1.15.
        /// DeserializeObjectInfo replaces all of them with the archived values.
        /// </summary>
        private string deck2_material = "RUBBER";
        private LengthAndUnit deck2_aperture = new LengthAndUnit();
        private ValueAndPercentage deck2_percent_open_area = new ValueAndPercentage();
        private double deck2_slot_ratio = 1;
        private LengthAndUnit deck2_feed_bed_depth = new LengthAndUnit();
        private LengthAndUnit deck2_discharge_bed_depth = new LengthAndUnit();
        private double deck2_design_factor = 1.15;
        private AreaAndUnit deck2_selected_area = new AreaAndUnit();
        private PartitionCurve deck2_partition_curve = new PartitionCurve();
        /// <summary>
        /// Field initializers run before base(), so the deck 2 holders already exist when the base
        /// constructor runs.
        /// </summary>
        public JALTELINVibratingScreenDoubleImage1()
            : base()
        {
            // Sets the element to 1.5 wide by 0.75 high in user-defined units, a 2:1 shape. The
            // same proportions appear in the worked numbers for DrawSymbol and
            // PositionConnectionPoints.
            this.Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.UserDefined), new MeasurementUnit(0.75, MeasurementUnitType.UserDefined));
            this.DrawingSelection = ValleDex.eDrawingSelection.eOnlyCoordinates;
            // The image is fetched through the provider returned by GetInstance, using the file
            // name exactly as written, spaces included.
            _imageProvider = ImageProvider.GetInstance;
            System.Drawing.Image img = _imageProvider.GetImage("JALTELIN_Vibrating Horizontal Screen _2 Deck.png");
            ImageDescriptor imgd = new ImageDescriptor(img);
            // The picture is built after Size is assigned, so it takes BoundingRectangle as it
            // stands for the sized element.
            this.ElePicture = new ElementPicture(imgd, this.BoundingRectangle);

        }
        /// <summary>
        /// Constructor that takes a serialization archive as a parameter.
        /// </summary>
        /// <param name="archive">Serialization archive to use for deserializing the instance object state.</param>
        [Description("Constructor.")]
        protected JALTELINVibratingScreenDoubleImage1(StructuredDeserializationArchive archive)
		    : base(archive)
        {
        }

        /// <summary>
        /// Writes the base state first and then this class's state. The sequence must stay in step
        /// with DeserializeObjectInfo, which reads the same archive back from the start.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base part must come first because DeserializeObjectInfo reads the base part
            // before it checks the version.
            base.SerializeObjectInfo(archive);
            //
            // Serialize based on revision 02.00.
            //
            archive.WriteVersion(2, 0, 0, 1);
            // Serialized variables from revision 02.00.00.00.
            archive.WriteObject(deck2_oversize_moisture);
            // The fifteen deck 2 values follow in one fixed order: moisture, fraction, material,
            // aperture, open area, slot ratio, transmission flag, feed-end and discharge-end
            // depths, design factor, simulation flag, basic and adjusted capacity, area, then
            // curve. Objects, strings, doubles and booleans are interleaved, so moving or dropping
            // one entry misaligns every later read.
            archive.WriteObject(deck2_oversize_fraction);
            archive.Write(deck2_material);
            archive.WriteObject(deck2_aperture);
            archive.WriteObject(deck2_percent_open_area);
            archive.Write(deck2_slot_ratio);
            archive.Write(deck2_transmision_efficiency);
            archive.WriteObject(deck2_feed_bed_depth);
            archive.WriteObject(deck2_discharge_bed_depth);
            archive.Write(deck2_design_factor);
            archive.Write(deck2_use_simulation_feedrate);
            archive.Write(deck2_basic_capacity);
            archive.Write(deck2_adjusted_capacity);
            archive.WriteObject(deck2_selected_area);
            archive.WriteObject(deck2_partition_curve);
        }
        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">Archive to deserialize from.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // The base part is read before ReadVersion, matching the order in which
            // SerializeObjectInfo wrote it.
            base.DeserializeObjectInfo(archive);
            //
            // Deserialize based on revision 02.00
            //
            archive.ReadVersion(2, 0, 0, 1);
            // Deserialized variables from revision 02.00.00.00.
            deck2_oversize_moisture = archive.ReadObject() as DorvoTec.ValueAndPercentage;
            // The `as` casts return null instead of throwing when the archived object is of
            // another type, so a field read this way can end up null.
            deck2_oversize_fraction = archive.ReadObject() as DorvoTec.ValueAndPercentage;
            deck2_material = archive.ReadString();
            deck2_aperture = archive.ReadObject() as DorvoTec.LengthAndUnit;
            deck2_percent_open_area = archive.ReadObject() as DorvoTec.ValueAndPercentage;
            // ReadDouble and ReadBoolean must sit at the same positions where Write put the double
            // and bool values. Reading a type out of place shifts every read after it.
            deck2_slot_ratio = archive.ReadDouble();
            deck2_transmision_efficiency = archive.ReadBoolean();
            deck2_feed_bed_depth = archive.ReadObject() as DorvoTec.LengthAndUnit;
            deck2_discharge_bed_depth = archive.ReadObject() as DorvoTec.LengthAndUnit;
            deck2_design_factor = archive.ReadDouble();
            deck2_use_simulation_feedrate = archive.ReadBoolean();
            deck2_basic_capacity = archive.ReadDouble();
            deck2_adjusted_capacity = archive.ReadDouble();
            deck2_selected_area = archive.ReadObject() as DorvoTec.AreaAndUnit;
            deck2_partition_curve = archive.ReadObject() as DorvoTec.PartitionCurve;
        }

        /// <summary>
        /// Purpose: Called when cloning in order for internals of this instance to be cloned.
        /// </summary>
        /// <param name="shallowCopy">Shallow copy of this instance (as done by MemberWiseClone()).</param>
        /// <param name="resetNontransferableData">Indicator whether nontransferable data needs to
        /// be reset. If false, nothing needs to be done in this operation.</param>
        protected override void CloneInternals(IxdaLio.DrariRix.BaseObject shallowCopy,
            bool resetNontransferableData)
        {
            // Allow base element to perform regular cloning.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            //
            // Clone internals (nested objects) of this instance if needed.
            //
            if (!(shallowCopy is JALTELINVibratingScreenDoubleImage1))
                return;
            (shallowCopy as JALTELINVibratingScreenDoubleImage1).Model = this.Model;

            // The copy's deck 1 moisture and oversize holders and its deck 2 holders get their own
            // instances, so editing them on the copy leaves this element unchanged.
            JALTELINVibratingScreenDoubleImage1 shallowCopyCast = shallowCopy as JALTELINVibratingScreenDoubleImage1;
            shallowCopyCast.ScreenDeck.DeckMoistureInOversize = this.ScreenDeck.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            shallowCopyCast.ScreenDeck.DeckOversizePercentage = this.ScreenDeck.DeckOversizePercentage.Clone() as ValueAndPercentage;
            // The string and the numeric and boolean fields are not cloned. A member-wise copy
            // already carries the value types, and a string cannot be changed in place, so sharing
            // it between original and copy is harmless.
            shallowCopyCast.deck2_oversize_moisture = deck2_oversize_moisture.Clone() as ValueAndPercentage;
            shallowCopyCast.deck2_oversize_fraction = deck2_oversize_fraction.Clone() as ValueAndPercentage;
            shallowCopyCast.deck2_aperture = deck2_aperture.Clone() as LengthAndUnit;
            shallowCopyCast.deck2_percent_open_area = deck2_percent_open_area.Clone() as ValueAndPercentage;
            shallowCopyCast.deck2_feed_bed_depth = deck2_feed_bed_depth.Clone() as LengthAndUnit;
            shallowCopyCast.deck2_discharge_bed_depth = deck2_discharge_bed_depth.Clone() as LengthAndUnit;
            shallowCopyCast.deck2_selected_area = deck2_selected_area.Clone() as AreaAndUnit;
            shallowCopyCast.deck2_partition_curve = deck2_partition_curve.Clone() as PartitionCurve;
        }

        /// <summary>
        /// Drawing the element.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the base drawing runs here; DrawSymbol is not called from this method.
            base.DrawShape(engine); //this is draw the base
        }
        #region DrawSymbol
        /// <summary>
        /// Builds a five-sided outline from BoundingRectangle and fills it. It then draws a dashed
        /// line across at a quarter of the height. For example, with Left 0, Top 0, width 1.5 and
        /// height 0.75, the vertices are (0,0), (1.5,0), (1.5,0.1875), (1.0005,0.75) and
        /// (0,0.1875).
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
           Point2D StartPoint = new Point2D(BoundingRectangle.Left,BoundingRectangle.Top);
           MeasurementUnit Width;
           Width = this.BoundingRectangle.Width;
           MeasurementUnit Height;
           Height= this.BoundingRectangle.Height;
           Point2D TopLeft = new Point2D();
           Point2D TopRight = new Point2D();
           Point2D BottomRight = new Point2D();
           Point2D BottomParrel = new Point2D();
           Point2D BottomLeft = new Point2D();
           
           TopLeft.X = StartPoint.X;
           TopLeft.Y = StartPoint.Y;
           TopRight.X = StartPoint.X + Width;
           TopRight.Y = StartPoint.Y;
           BottomRight.X = StartPoint.X + Width;
           BottomRight.Y = StartPoint.Y+ Height*0.25;
           // This vertex sits 0.667 of the width across and at Top plus the full height, so the
           // right-hand edge slants in toward it from BottomRight.
           BottomParrel.X = StartPoint.X + Width * 0.667;
           BottomParrel.Y = StartPoint.Y + Height;
           BottomLeft.X = StartPoint.X;
           // BottomLeft and BottomRight share the quarter-height Y value, so line7 between them
           // runs level across the shape.
           BottomLeft.Y = StartPoint.Y + Height * 0.25;
          
                 Line line1 = new Line(TopLeft, TopRight);
                 Line line2 = new Line(TopRight, BottomRight);
                 Line line4 = new Line(BottomRight, BottomParrel);
                 Line line5 = new Line(BottomParrel, BottomLeft);
                 Line line3 = new Line(BottomLeft, TopLeft);
          

               // line7 is not part of the outline polyspline. It is drawn separately below with a
               // dashed style.
               Line line7 = new Line(BottomLeft, BottomRight);
               Polyspline polyspline1 = new Polyspline();
               polyspline1.AddToTail(line1);
               polyspline1.AddToTail(line2);
               polyspline1.AddToTail(line4);
               polyspline1.AddToTail(line5);
               polyspline1.AddToTail(line3);
               // CloseFigure is called after all five edges are appended, in order, so that the
               // polyspline is a closed shape for the fill.
               polyspline1.CloseFigure();

              // The shape is filled first and then outlined, so the fill does not cover the
              // outline.
              IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, polyspline1);
              IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, polyspline1);
              // The temporary Style is disposed when the using block ends. Its outline settings
              // come from this element's Style, with the dash style changed for the divider line.
              using (Style style = new Style())
              {
                  style.OutlineProperties = this.Style.OutlineProperties;
                  style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                  engine.Graphics.SetStyle(style);
                  // The dashed divider is drawn last, so it appears on top of the filled shape.
                  IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, line7);
              }
        
      
        }
        #endregion

        /// <summary>
        /// Redeclared with new only to carry this category and the JALTELIN attribute; it returns
        /// the base collection unchanged.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Connection points for the connection of input and output streams to the unit")]
        [CycadJALTELINElement]
        public new ConnectionPointCollection ConnectionPoints
        {
            get
            {
                return base.ConnectionPoints;
            }
        }
        /// <summary>
        /// `new` hides base.Model rather than overriding it. Code that holds this element as
        /// JALTELINScreenBase reaches base.Model directly and skips this setter and its events.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Choose the model type for the calculation of the screen.")]
        [CycadJALTELINElement]
        public new DorvoTec.eScreenModel Model
        {
            get
            {
                return base.Model;
            }
            set
            {
                // The change events are raised only when the value actually differs. Assigning the
                // current value again does nothing.
                if (base.Model != value)
                {
                    this.RaisePropertyChangingEvent("Model");
                    base.Model = value;
                    this.RaisePropertyChangedEvent("Model");
                }
            }
        }
        /// <summary>
        /// Exposes base.NumberOfScreens under "Screen Parameters". The setter wraps the base
        /// assignment in Changing and Changed events and skips both when the value is unchanged.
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
                    this.RaisePropertyChangingEvent("NumberOfScreens");
                    base.NumberOfScreens = value;
                    this.RaisePropertyChangedEvent("NumberOfScreens");
                }
            }
        }
        /// <summary>
        /// Like Model, the Design properties below hide the base members with `new`, so they take
        /// effect only when the caller holds this class's type. Each setter forwards to the base
        /// and raises events only when the value changes.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design feed rate to screen for capacity calculation.")]
        [CycadJALTELINElement]
        public new MassFlowAndUnit DesignFeedrate
        {
            get
            {
                return base.DesignFeedrate;
            }
            set
            {
                if (base.DesignFeedrate != value)
                {
                    this.RaisePropertyChangingEvent("DesignFeedrate");
                    base.DesignFeedrate = value;
                    this.RaisePropertyChangedEvent("DesignFeedrate");
                }
            }
        }
        [Category("Screen Parameters")]
        [Description("Design bulk density for capacity calculation.")]
        [CycadJALTELINElement]
        public new DensityAndUnit DesignBulkDensity
        {
            get
            {
                return base.DesignBulkDensity;
            }
            set
            {
                if (base.DesignBulkDensity != value)
                {
                    this.RaisePropertyChangingEvent("DesignBulkDensity");
                    base.DesignBulkDensity = value;
                    this.RaisePropertyChangedEvent("DesignBulkDensity");
                }
            }
        }
        [Category("Screen Parameters")]
        [Description("Design feed moisture for capacity calculation.")]
        [CycadJALTELINElement]
        public new ValueAndPercentage DesignFeedMoisture
        {
            get
            {
                return base.DesignFeedMoisture;
            }
            set
            {
                if (base.DesignFeedMoisture != value)
                {
                    this.RaisePropertyChangingEvent("DesignFeedMoisture");
                    base.DesignFeedMoisture = value;
                    this.RaisePropertyChangedEvent("DesignFeedMoisture");
                }
            }
        }
        [Category("Screen Parameters")]
        [Description("Design screen width for capacity calculation.")]
        [CycadJALTELINElement]
        public new LengthAndUnit DesignWidth
        {
            get
            {
                return base.DesignWidth;
            }
            set
            {
                if (base.DesignWidth != value)
                {
                    this.RaisePropertyChangingEvent("DesignWidth");
                    base.DesignWidth = value;
                    this.RaisePropertyChangedEvent("DesignWidth");
                }
            }
        }
        [Category("Screen Parameters")]
        [Description("Design discharge angle for capacity calculation.")]
        [CycadJALTELINElement]
        public new DegreeAndUnit DesignDischargeAngle
        {
            get
            {
                return base.DesignDischargeAngle;
            }
            set
            {
                if (base.DesignDischargeAngle != value)
                {
                    this.RaisePropertyChangingEvent("DesignDischargeAngle");
                    base.DesignDischargeAngle = value;
                    this.RaisePropertyChangedEvent("DesignDischargeAngle");
                }
            }
        }
        [Category("Screen Parameters")]
        [Description("Design travel speed for capacity calculation.")]
        [CycadJALTELINElement]
        public new SpeedAndUnit DesignTravelSpeed
        {
            get
            {
                return base.DesignTravelSpeed;
            }
            set
            {
                if (base.DesignTravelSpeed != value)
                {
                    this.RaisePropertyChangingEvent("DesignTravelSpeed");
                    base.DesignTravelSpeed = value;
                    this.RaisePropertyChangedEvent("DesignTravelSpeed");
                }
            }
        }
        /// <summary>
        /// Strings compare by content with !=, so assigning equal text that is a different string
        /// object raises no events.
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design material shape for capacity calculation.")]
        [CycadJALTELINElement]
        public new string DesignMaterialShape
        {
            get
            {
                return base.DesignMaterialShape;
            }
            set
            {
                if (base.DesignMaterialShape != value)
                {
                    this.RaisePropertyChangingEvent("DesignMaterialShape");
                    base.DesignMaterialShape = value;
                    this.RaisePropertyChangedEvent("DesignMaterialShape");
                }
            }
        }
        [Category("Screen Parameters")]
        [Description("Design wet screening for capacity calculation.")]
        [CycadJALTELINElement]
        public new bool DesignWetScreening
        {
            get
            {
                return base.DesignWetScreening;
            }
            set
            {
                if (base.DesignWetScreening != value)
                {
                    this.RaisePropertyChangingEvent("DesignWetScreening");
                    base.DesignWetScreening = value;
                    this.RaisePropertyChangedEvent("DesignWetScreening");
                }
            }
        }
        /// <summary>
        /// Unlike the `new` properties, this one overrides a virtual base member. A call through a
        /// JALTELINScreenBase reference still runs this setter and raises its events.
        /// </summary>
        [Category("Deck Parameters")]
        [Description("Deck parameters.")]
        [CycadElementAttribute]
        public override ScreenDeck ScreenDeck
        {
            get
            {
                return base.ScreenDeck;
            }
            set
            {
                if (base.ScreenDeck != value)
                {
                    this.RaisePropertyChangingEvent("ScreenDeck");
                    base.ScreenDeck = value;
                    this.RaisePropertyChangedEvent("ScreenDeck");
                }
            }
        }
        /// <summary>
        /// The getter returns the held object itself. Because `as` in DeserializeObjectInfo
        /// requires a reference type, changes made through that returned object alter this
        /// element's state without raising any event.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Moisture in the oversize stream for Deck 2.")]
        [CycadJALTELINElement]
        public ValueAndPercentage Deck2MoistureInOversize
        {
            get
            {
                return deck2_oversize_moisture;
            }
            set
            {
                if (deck2_oversize_moisture != value)
                {
                    this.RaisePropertyChangingEvent("Deck2MoistureInOversize");
                    deck2_oversize_moisture = value;
                    this.RaisePropertyChangedEvent("Deck2MoistureInOversize");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Percentage of solids reporting to the oversize stream for Deck 2.")]
        [CycadJALTELINElement]
        public ValueAndPercentage Deck2OversizeFraction
        {
            get
            {
                return deck2_oversize_fraction;
            }
            set
            {
                if (deck2_oversize_fraction != value)
                {
                    this.RaisePropertyChangingEvent("Deck2OversizeFraction");
                    deck2_oversize_fraction = value;
                    this.RaisePropertyChangedEvent("Deck2OversizeFraction");
                }
            }
        }
        /// <summary>
        /// String != compares content, so assigning text equal to "RUBBER" while that is the
        /// current value raises no events.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Material type for Deck 2.")]
        [CycadJALTELINElement]
        public String Deck2MaterialType
        {
            get
            {
                return deck2_material;
            }
            set
            {
                if (deck2_material != value)
                {
                    this.RaisePropertyChangingEvent("Deck2MaterialType");
                    deck2_material = value;
                    this.RaisePropertyChangedEvent("Deck2MaterialType");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Aperture for Deck 2.")]
        [CycadJALTELINElement]
        public LengthAndUnit Deck2Aperture
        {
            get
            {
                return deck2_aperture;
            }
            set
            {
                if (deck2_aperture != value)
                {
                    this.RaisePropertyChangingEvent("Deck2Aperture");
                    deck2_aperture = value;
                    this.RaisePropertyChangedEvent("Deck2Aperture");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Percent open area for Deck 2.")]
        [CycadJALTELINElement]
        public ValueAndPercentage Deck2PercentOpenArea
        {
            get
            {
                return deck2_percent_open_area;
            }
            set
            {
                if (deck2_percent_open_area != value)
                {
                    this.RaisePropertyChangingEvent("Deck2PercentOpenArea");
                    deck2_percent_open_area = value;
                    this.RaisePropertyChangedEvent("Deck2PercentOpenArea");
                }
            }
        }
        /// <summary>
        /// Double != is true when either side is NaN, so assigning NaN raises the events again even
        /// if the stored value is already NaN.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Slot ratio for Deck 2.")]
        [CycadJALTELINElement]
        public double Deck2SlotRatio
        {
            get
            {
                return deck2_slot_ratio;
            }
            set
            {
                if (deck2_slot_ratio != value)
                {
                    this.RaisePropertyChangingEvent("Deck2SlotRatio");
                    deck2_slot_ratio = value;
                    this.RaisePropertyChangedEvent("Deck2SlotRatio");
                }
            }
        }
        /// <summary>
        /// Only the boolean is stored here. Nothing in this class checks it against any efficiency
        /// value.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Transmission Efficiency is larger than 95% for Deck 2.")]
        [CycadJALTELINElement]
        public Boolean Deck2TransmissionEfficiency
        {
            get
            {
                return deck2_transmision_efficiency;
            }
            set
            {
                if (deck2_transmision_efficiency != value)
                {
                    this.RaisePropertyChangingEvent("Deck2TransmissionEfficiency");
                    deck2_transmision_efficiency = value;
                    this.RaisePropertyChangedEvent("Deck2TransmissionEfficiency");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Feed-end bed depth for Deck 2.")]
        [CycadJALTELINElement]
        public LengthAndUnit Deck2FeedEndBedDepth
        {
            get
            {
                return deck2_feed_bed_depth;
            }
            set
            {
                if (deck2_feed_bed_depth != value)
                {
                    this.RaisePropertyChangingEvent("Deck2FeedEndBedDepth");
                    deck2_feed_bed_depth = value;
                    this.RaisePropertyChangedEvent("Deck2FeedEndBedDepth");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Discharge-end bed depth for Deck 2.")]
        [CycadJALTELINElement]
        public LengthAndUnit Deck2DischargeEndBedDepth
        {
            get
            {
                return deck2_discharge_bed_depth;
            }
            set
            {
                if (deck2_discharge_bed_depth != value)
                {
                    this.RaisePropertyChangingEvent("Deck2DischargeEndBedDepth");
                    deck2_discharge_bed_depth = value;
                    this.RaisePropertyChangedEvent("Deck2DischargeEndBedDepth");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Design factor for Deck 2.")]
        [CycadJALTELINElement]
        public double Deck2DesignFactor
        {
            get
            {
                return deck2_design_factor;
            }
            set
            {
                if (deck2_design_factor != value)
                {
                    this.RaisePropertyChangingEvent("Deck2DesignFactor");
                    deck2_design_factor = value;
                    this.RaisePropertyChangedEvent("Deck2DesignFactor");
                }
            }
        }
        /// <summary>
        /// Stored, serialized and exposed as given. This class does not read the flag anywhere
        /// else.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Use simulation feedrate for design capacity for Deck 2.")]
        [CycadJALTELINElement]
        public Boolean Deck2UseSimulationFeedrate
        {
            get
            {
                return deck2_use_simulation_feedrate;
            }
            set
            {
                if (deck2_use_simulation_feedrate != value)
                {
                    this.RaisePropertyChangingEvent("Deck2UseSimulationFeedrate");
                    deck2_use_simulation_feedrate = value;
                    this.RaisePropertyChangedEvent("Deck2UseSimulationFeedrate");
                }
            }
        }
        /// <summary>
        /// This class does not derive the basic or adjusted capacity. It holds only what a setter
        /// assigns or what DeserializeObjectInfo reads.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Basic capacity for Deck 2.")]
        [CycadJALTELINElement]
        public Double Deck2BasicCapacity
        {
            get
            {
                return deck2_basic_capacity;
            }
            set
            {
                if (deck2_basic_capacity != value)
                {
                    this.RaisePropertyChangingEvent("Deck2BasicCapacity");
                    deck2_basic_capacity = value;
                    this.RaisePropertyChangedEvent("Deck2BasicCapacity");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Adjusted capacity for Deck 2.")]
        [CycadJALTELINElement]
        public Double Deck2AdjustedCapacity
        {
            get
            {
                return deck2_adjusted_capacity;
            }
            set
            {
                if (deck2_adjusted_capacity != value)
                {
                    this.RaisePropertyChangingEvent("Deck2AdjustedCapacity");
                    deck2_adjusted_capacity = value;
                    this.RaisePropertyChangedEvent("Deck2AdjustedCapacity");
                }
            }
        }
        [Category("Deck 2 Parameters")]
        [Description("Selected area for Deck 2.")]
        [CycadJALTELINElement]
        public AreaAndUnit Deck2SelectedArea
        {
            get
            {
                return deck2_selected_area;
            }
            set
            {
                if (deck2_selected_area != value)
                {
                    this.RaisePropertyChangingEvent("Deck2SelectedArea");
                    deck2_selected_area = value;
                    this.RaisePropertyChangedEvent("Deck2SelectedArea");
                }
            }
        }
        /// <summary>
        /// The curve is a reference type that is cloned in CloneInternals. XmlProcessUnit reads it
        /// through this property when it writes the partition-curve element.
        /// </summary>
        [Category("Deck 2 Parameters")]
        [Description("Partition curve for Deck 2.")]
        [CycadJALTELINElement]
        public PartitionCurve Deck2PartitionCurve
        {
            get
            {
                return deck2_partition_curve;
            }
            set
            {
                if (deck2_partition_curve != value)
                {
                    this.RaisePropertyChangingEvent("Deck2PartitionCurve");
                    deck2_partition_curve = value;
                    this.RaisePropertyChangedEvent("Deck2PartitionCurve");
                }
            }
        }
        /// <summary>
        /// Runs the base placement first, then adds the Middlings outlet, colors the points and
        /// positions them. The outlet is added before coloring and positioning so that it is
        /// included in both.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // The check is by name, so an element that already holds a "Middlings" point, for
            // example when it is added again, does not get a second one.
            if (!this.ConnectionPoints.Contains("Middlings"))
            {
                this.ConnectionPoints.Add(this.outputB);
            }
            base.ColorConnectionPoints();


            this.PositionConnectionPoints();
        }
        protected override void PositionConnectionPoints()
        {         
           // Nothing is positioned unless an "Inlet" point exists. Block drawing hands the whole
           // layout to the base method and returns early.
           if (this.ConnectionPoints.Contains("Inlet"))
           {
               if (this.DrawAsBlock)
               {          
                  base.PositionConnectionPointsDrawAsABlock();
                  return;
               }
               else
               {
            
                   // One Point2D is reused for every outlet below. Each branch assigns both X and
                   // Y before setting an Offset.
                   Point2D points = new Point2D();
              
                   if (this.ConnectionPoints.Contains("Inlet"))
                   {
                       // Both terms come to zero (width times 0, and Top minus Top), so the Inlet
                       // sits at offset (0,0) from the focal point.
                       points.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                       points.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                       this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.RelativeOnFocalPoint;
                       this.ConnectionPoints["Inlet"].Offset = points;          
                   }
                   if (this.ConnectionPoints.Contains("Middlings"))
                   {
                        points.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left)* 0;
                        // X is zero and Y is half of Top minus Bottom. For example, Top 0 and
                        // Bottom 0.75 give an offset of (0, -0.375) from the focal point.
                        points.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.50;
                       this.ConnectionPoints["Middlings"].PositionType = ElementPointPositionType.RelativeOnFocalPoint;
                       this.ConnectionPoints["Middlings"].Offset = points;
                       this.ConnectionPoints["Middlings"].Name = "Middlings";
                   }
                   if (this.ConnectionPoints.Contains("Undersize"))
                   {
                       // With width 1.5 and height 0.75 this gives (1.0005, 0.75), the same offset
                       // from the top-left corner as the slanted bottom vertex in DrawSymbol. This
                       // point uses Absolute positioning, unlike the others.
                       points.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left)*0.667;
                       points.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom)*1;
                       this.ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Absolute;
                       this.ConnectionPoints["Undersize"].Offset = points;
                   }
                   if (this.ConnectionPoints.Contains("Oversize"))
                   {
                        points.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left)*0;
                        // With height 0.75 the offset is (0, 0.1875), matching the quarter-height
                        // left corner in DrawSymbol. This point is positioned on the bounding
                        // rectangle.
                        points.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom)*0.250;
                       this.ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.OnBoundingRectangle;
                       this.ConnectionPoints["Oversize"].Offset = points;
                   }
               }
           }
        }
        /// <summary>
        /// Lets the base write its XML first and then appends the deck 2 entries under the same
        /// parameter list.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            DorvoTec.CycadXml cx = new DorvoTec.CycadXml();
            // SelectSingleNode returns null when node has no "ParameterList" child. The appends
            // below expect that child to exist once base.XmlProcessUnit has run.
            XmlNode nodeProperties = node.SelectSingleNode("ParameterList");
            // Only the Percentage parts of the two deck 2 holders are exported. The other deck 2
            // fields do not appear in this XML.
            cx.AppendXmlParameterNode(nodeProperties, "Deck 2 Oversize Moisture", deck2_oversize_moisture.Percentage, "");
            cx.AppendXmlParameterNode(nodeProperties, "Deck 2 Oversize Fraction", deck2_oversize_fraction.Percentage, "");
            // The element is created from node.OwnerDocument because XmlNode.AppendChild rejects a
            // node made by a different document. Its tag name is used exactly as spelled.
            XmlElement del_deck2_xe = node.OwnerDocument.CreateElement("Deck2ParitionCurveParameters");
            PartitionCurve del_deck2_pc = new PartitionCurve();
            // A fresh PartitionCurve is the object the call is made on, and Deck2PartitionCurve is
            // passed in as the first argument together with the target element.
            del_deck2_pc.XmlWriteOverallPartitionCurve(Deck2PartitionCurve, del_deck2_xe);
            nodeProperties.AppendChild(del_deck2_xe);
        }
    }

}
