/*
 * Configures a cone-crusher diagram element. The constructor fixes a 2 m by 2.7 m size, chooses
 * the specialized drawing mode and attaches a picture fetched from the shared image provider.
 * Serialization writes a version stamp after the base data and reads it back in the same order. A
 * long run of properties re-exposes the base crusher and feed values with property-grid
 * attributes, and raises changing and changed notifications around each real change. When the
 * element joins a diagram its size is reset and its inlet and outlet points are pinned to top
 * centre and bottom centre unless it is drawn as a block; a private routine can also build a
 * symbol from a circle, an outline and two stacked rectangles.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Extensions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using System.ComponentModel;
using ValleDex;
using DorvoTec;
using static DorvoTec.CrushingData;
using System.Drawing;
using DorneNor.ImageProvider;

namespace ZenleTor
{
    /// <summary>
    /// These attributes tie the class to a custom element type name and a property-grid type
    /// converter; the string arguments are data for whatever reads them, not values this class
    /// uses.
    /// </summary>
    [CustomElementType("JALTELINCrusherConeImage1", "Alex Morgan", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINCrusherConeImage1 : JALTELINCrusherBase
    {
        /// <summary>
        /// The only assignment is in the parameterless constructor, from the provider's
        /// GetInstance; the archive constructor leaves this field unset.
        /// </summary>
        ImageProvider _imageProvider;
        /// <summary>
        /// Constructor.
        /// </summary>
        public JALTELINCrusherConeImage1()
        {
            // The element is given its default extent before anything else, and the arguments are
            // 2 m first and 2.7 m second; OnAddToDiagram sets the same two values again, so a
            // change to the default size must be made in both places.
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meters), new MeasurementUnit(2.7, MeasurementUnitType.Meters));
            // This selects the specialized drawing mode, which pairs with the picture attached two
            // lines below.
            DrawingSelection = eDrawingSelection.Specialized;
            // The provider comes from the GetInstance accessor rather than from a new object, so
            // every element of this type asks the same shared source for its image.
            _imageProvider = ImageProvider.GetInstance;
            // The picture is looked up by file name; whatever the provider returns for that name
            // is what the element displays.
            Image img = _imageProvider.GetImage("JALTELIN_RaptorConeCrusher.png");
            ElePicture = new ElementPicture(new ImageDescriptor(img), BoundingRectangle);

        }//end of constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Constructor.")]
        protected JALTELINCrusherConeImage1(StructuredDeserializationArchive archive) : base(archive)
        {

        }//end of constructor

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written first and the version stamp follows it, and
            // DeserializeObjectInfo reads in that same order.
            base.SerializeObjectInfo(archive);
            // These four numbers must match the ones passed to ReadVersion in
            // DeserializeObjectInfo; change both together, or archives written by one side will
            // not line up with the other.
            archive.WriteVersion(1, 0, 0, 1);
        }//end of SerializeObjectInfo

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // This reads the stamp that SerializeObjectInfo wrote after the base data, so it has
            // to come after the base call, just as the write did.
            archive.ReadVersion(1, 0, 0, 1);
        }//end of DeserializeObjectInfo

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Cloning adds nothing beyond the base copy; any field added to this class that must
            // survive a clone has to be handled here after this call.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }//end of CloneInternals

        #region JALTELIN stuff

        /// <summary>
        /// Each property in this region re-declares a base property with new, adds grid attributes,
        /// and in its setter compares against the base value, raising changing, assigning, then
        /// raising changed only on a difference. Because new hides rather than overrides, code that
        /// holds the object as JALTELINCrusherBase reaches the base member directly and gets none
        /// of these notifications.
        /// </summary>
        [Category("Crusher Parameters"), Description("Number of crushers (only used for t/d and t/a calculations)."), CycadJALTELINElement()]
        public new int NumberOfCrushers
        {
            get { return base.NumberOfCrushers; }
            set
            {
                // For this int the comparison is exact, so setting 2 when 2 is already stored
                // raises no events.
                if (base.NumberOfCrushers != value)
                {
                    RaisePropertyChangingEvent("NumberOfCrushers");
                    base.NumberOfCrushers = value;
                    RaisePropertyChangedEvent("NumberOfCrushers");
                }
            }
        }

        /// <summary>
        /// A bool has only two states, so events fire only when the value actually flips between
        /// true and false.
        /// </summary>
        [Category("Crusher Parameters"), Description("Use simulation data for the sizing calculations."), CycadJALTELINElement()]
        public new bool UseSimulationForDesign
        {
            get { return base.UseSimulationForDesign; }
            set
            {
                if (base.UseSimulationForDesign != value)
                {
                    RaisePropertyChangingEvent("UseSimulationForDesign");
                    base.UseSimulationForDesign = value;
                    RaisePropertyChangedEvent("UseSimulationForDesign");
                }
            }
        }//end of UseSimulationForDesign

        [Category("Crusher Parameters"), Description("Design factor for sizing calculations."), CycadJALTELINElement()]
        public new double DesignFactor
        {
            get { return base.DesignFactor; }
            set
            {
                // Doubles are compared with !=, so any tiny difference such as 1.0 against
                // 1.0000001 counts as a change; NaN never equals itself, so assigning NaN over a
                // stored NaN raises both events again each time.
                if (base.DesignFactor != value)
                {
                    RaisePropertyChangingEvent("DesignFactor");
                    base.DesignFactor = value;
                    RaisePropertyChangedEvent("DesignFactor");
                }
            }
        }//end of DesignFactor

        [Category("Crusher Parameters"), Description("Crusher availability."), CycadJALTELINElement()]
        public new double CrusherAvailability
        {
            get { return base.CrusherAvailability; }
            set
            {
                if (base.CrusherAvailability != value)
                {
                    RaisePropertyChangingEvent("CrusherAvailability");
                    base.CrusherAvailability = value;
                    RaisePropertyChangedEvent("CrusherAvailability");
                }
            }
        }//end of CrusherAvailability

        [Category("Crusher Parameters"), Description("Crusher run time."), CycadJALTELINElement()]
        public new double CrusherRunTime
        {
            get { return base.CrusherRunTime; }
            set
            {
                if (base.CrusherRunTime != value)
                {
                    RaisePropertyChangingEvent("CrusherRunTime");
                    base.CrusherRunTime = value;
                    RaisePropertyChangedEvent("CrusherRunTime");
                }
            }
        }//end of CrusherRunTime

        [Category("Crusher Parameters"), Description("Crusher eccentric speed."), CycadJALTELINElement()]
        public new double CrusherEccentricSpeed
        {
            get { return base.CrusherEccentricSpeed; }
            set
            {
                if (base.CrusherEccentricSpeed != value)
                {
                    RaisePropertyChangingEvent("CrusherEccentricSpeed");
                    base.CrusherEccentricSpeed = value;
                    RaisePropertyChangedEvent("CrusherEccentricSpeed");
                }
            }
        }//end of CrusherEccentricSpeed

        [Category("Crusher Parameters"), Description("Crusher eccentric speed percent."), CycadJALTELINElement()]
        public new double CrusherEccentricSpeedPercent
        {
            get { return base.CrusherEccentricSpeedPercent; }
            set
            {
                if (base.CrusherEccentricSpeedPercent != value)
                {
                    RaisePropertyChangingEvent("CrusherEccentricSpeedPercent");
                    base.CrusherEccentricSpeedPercent = value;
                    RaisePropertyChangedEvent("CrusherEccentricSpeedPercent");
                }
            }
        }//end of CrusherEccentricSpeedPercent

        [Category("Crusher Parameters"), Description("Crusher design speed RPM."), CycadJALTELINElement()]
        public new double CrusherDesignSpeedRPM
        {
            get { return base.CrusherDesignSpeedRPM; }
            set
            {
                if (base.CrusherDesignSpeedRPM != value)
                {
                    RaisePropertyChangingEvent("CrusherDesignSpeedRPM");
                    base.CrusherDesignSpeedRPM = value;
                    RaisePropertyChangedEvent("CrusherDesignSpeedRPM");
                }
            }
        }//end of CrusherDesignSpeedRPM

        [Category("Crusher Parameters"), Description("Crusher feed factor."), CycadJALTELINElement()]
        public new double CrusherFeedFactor
        {
            get { return base.CrusherFeedFactor; }
            set
            {
                if (base.CrusherFeedFactor != value)
                {
                    RaisePropertyChangingEvent("CrusherFeedFactor");
                    base.CrusherFeedFactor = value;
                    RaisePropertyChangedEvent("CrusherFeedFactor");
                }
            }
        }//end of CrusherFeedFactor

        /// <summary>
        /// The grid description lists the expected applications, but the setter accepts any string,
        /// including null, and stores it unchecked.
        /// </summary>
        [Category("Crusher Parameters"), Description("Crusher application (secondary, tertiary or pebble)."), CycadJALTELINElement()]
        public new string CrusherApplication
        {
            get { return base.CrusherApplication; }
            set
            {
                // String != compares contents, so assigning a new string with the same text raises
                // nothing; null and the empty string count as different values.
                if (base.CrusherApplication != value)
                {
                    RaisePropertyChangingEvent("CrusherApplication");
                    base.CrusherApplication = value;
                    RaisePropertyChangedEvent("CrusherApplication");
                }
            }
        }//end of CrusherApplication

        /// <summary>
        /// The same content comparison applies here: only a different model text triggers the
        /// changing and changed events.
        /// </summary>
        [Category("Crusher Parameters"), Description("Crusher Raptor model selected."), CycadJALTELINElement()]
        public new string CrusherRaptorModel
        {
            get { return base.CrusherRaptorModel; }
            set
            {
                if (base.CrusherRaptorModel != value)
                {
                    RaisePropertyChangingEvent("CrusherRaptorModel");
                    base.CrusherRaptorModel = value;
                    RaisePropertyChangedEvent("CrusherRaptorModel");
                }
            }
        }//end of CrusherRaptorModel

        /// <summary>
        /// Like the other string properties, the text is stored as given, with no check against the
        /// feeding methods named in the description.
        /// </summary>
        [Category("Crusher Parameters"), Description("Crusher feeding method (Chocked, intermittent)."), CycadJALTELINElement()]
        public new string CrusherFeedingMethod
        {
            get { return base.CrusherFeedingMethod; }
            set
            {
                if (base.CrusherFeedingMethod != value)
                {
                    RaisePropertyChangingEvent("CrusherFeedingMethod");
                    base.CrusherFeedingMethod = value;
                    RaisePropertyChangedEvent("CrusherFeedingMethod");
                }
            }
        }//end of CrusherFeedingMethod

        [Category("Crusher Parameters"), Description("Crusher closed side setting."), CycadJALTELINElement()]
        public new double CrusherClosedSideSetting
        {
            get { return base.CrusherClosedSideSetting; }
            set
            {
                if (base.CrusherClosedSideSetting != value)
                {
                    RaisePropertyChangingEvent("CrusherClosedSideSetting");
                    base.CrusherClosedSideSetting = value;
                    RaisePropertyChangedEvent("CrusherClosedSideSetting");
                }
            }
        }//end of CrusherClosedSideSetting

        [Category("Crusher Parameters"), Description("Crusher selection."), CycadJALTELINElement()]
        public new string LinerSelection
        {
            get { return base.LinerSelection; }
            set
            {
                if (base.LinerSelection != value)
                {
                    RaisePropertyChangingEvent("LinerSelection");
                    base.LinerSelection = value;
                    RaisePropertyChangedEvent("LinerSelection");
                }
            }
        }//end of LinerSelection

        [Category("Crusher Parameters"), Description("Crusher material."), CycadJALTELINElement()]
        public new string LinerMaterial
        {
            get { return base.LinerMaterial; }
            set
            {
                if (base.LinerMaterial != value)
                {
                    RaisePropertyChangingEvent("LinerMaterial");
                    base.LinerMaterial = value;
                    RaisePropertyChangedEvent("LinerMaterial");
                }
            }
        }//end of LinerMaterial

        [Category("Crusher Parameters"), Description("Crusher chamber (standard- or short-head)."), CycadJALTELINElement()]
        public new string CrusherChamber
        {
            get { return base.CrusherChamber; }
            set
            {
                if (base.CrusherChamber != value)
                {
                    RaisePropertyChangingEvent("CrusherChamber");
                    base.CrusherChamber = value;
                    RaisePropertyChangedEvent("CrusherChamber");
                }
            }
        }//end of CrusherChamber

        /// <summary>
        /// Distribution is a reference type here, and unlike the value-typed properties its setter
        /// tests identity rather than contents.
        /// </summary>
        [Category("Crusher Parameters"), Description("Gradation data - product size distribution."), CycadJALTELINElement()]
        public new Distribution GradationData
        {
            get { return base.GradationData; }
            set
            {
                // ReferenceEquals means a different Distribution instance with identical contents
                // still raises both events, while editing the stored instance in place and
                // assigning it back raises none.
                if (!ReferenceEquals(base.GradationData, value))
                {
                    RaisePropertyChangingEvent("GradationData");
                    base.GradationData = value;
                    RaisePropertyChangedEvent("GradationData");
                }
            }
        }//end of GradationData

        [Category("Crusher Parameters"), Description("Feed size distribution."), CycadJALTELINElement()]
        public new Distribution FeedPSDData
        {
            get { return base.FeedPSDData; }
            set
            {
                // The same identity test applies: only assigning another Distribution object, or
                // null over a stored one, counts as a change.
                if (!ReferenceEquals(base.FeedPSDData, value))
                {
                    RaisePropertyChangingEvent("FeedPSDData");
                    base.FeedPSDData = value;
                    RaisePropertyChangedEvent("FeedPSDData");
                }
            }
        }//end of FeedPSDData

        /// <summary>
        /// The three power properties that follow use the same double comparison, so even a
        /// recalculated value that differs in the last digit triggers notifications.
        /// </summary>
        [Category("Crusher Parameters"), Description("Required average crusher power kW."), CycadJALTELINElement()]
        public new double CrusherAveragePowerkW
        {
            get { return base.CrusherAveragePowerkW; }
            set
            {
                if (base.CrusherAveragePowerkW != value)
                {
                    RaisePropertyChangingEvent("CrusherAveragePowerkW");
                    base.CrusherAveragePowerkW = value;
                    RaisePropertyChangedEvent("CrusherAveragePowerkW");
                }
            }
        }//end of CrusherAveragePowerkW

        [Category("Crusher Parameters"), Description("Required peak crusher power kW."), CycadJALTELINElement()]
        public new double CrusherPeakPowerkW
        {
            get { return base.CrusherPeakPowerkW; }
            set
            {
                if (base.CrusherPeakPowerkW != value)
                {
                    RaisePropertyChangingEvent("CrusherPeakPowerkW");
                    base.CrusherPeakPowerkW = value;
                    RaisePropertyChangedEvent("CrusherPeakPowerkW");
                }
            }
        }//end of CrusherPeakPowerkW

        [Category("Crusher Parameters"), Description("Crusher rated power kW."), CycadJALTELINElement()]
        public new double CrusherRatedPowerkW
        {
            get { return base.CrusherRatedPowerkW; }
            set
            {
                if (base.CrusherRatedPowerkW != value)
                {
                    RaisePropertyChangingEvent("CrusherRatedPowerkW");
                    base.CrusherRatedPowerkW = value;
                    RaisePropertyChangedEvent("CrusherRatedPowerkW");
                }
            }
        }//end of CrusherRatedPowerkW

        /// <summary>
        /// Unlike the properties above, this one carries no CycadJALTELINElement attribute. The
        /// same holds for ReductionRatio and ProductP80.
        /// </summary>
        [Category("Crusher Parameters"), Description("Crusher maximum capacity.")]
        public new double MaxCapacity
        {
            // Reads go straight to the base value, so whatever the base stores or computes for
            // this name is what the grid shows.
            get { return base.MaxCapacity; }
            set
            {
                if (base.MaxCapacity != value)
                {
                    RaisePropertyChangingEvent("MaxCapacity");
                    base.MaxCapacity = value;
                    RaisePropertyChangedEvent("MaxCapacity");
                }
            }
        }//end of MaxCapacity

        [Category("Crusher Parameters"), Description("Crusher reduction ratio.")]
        public new double ReductionRatio
        {
            // The getter returns the base value unchanged; no ratio is worked out in this class.
            get { return base.ReductionRatio; }
            set
            {
                if (base.ReductionRatio != value)
                {
                    RaisePropertyChangingEvent("ReductionRatio");
                    base.ReductionRatio = value;
                    RaisePropertyChangedEvent("ReductionRatio");
                }
            }
        }//end of ReductionRatio

        [Category("Crusher Parameters"), Description("Crusher product P80.")]
        public new double ProductP80
        {
            get { return base.ProductP80; }
            set
            {
                // The same double comparison applies: only a stored value that differs triggers
                // the two events.
                if (base.ProductP80 != value)
                {
                    RaisePropertyChangingEvent("ProductP80");
                    base.ProductP80 = value;
                    RaisePropertyChangedEvent("ProductP80");
                }
            }
        }//end of ProductP80

        /// <summary>
        /// This opens the Feed Parameters grid category; the get and set pattern matches the
        /// crusher parameters, and only the category text differs.
        /// </summary>
        [Category("Feed Parameters"), Description("Crusher feed rate from simulation."), CycadJALTELINElement()]
        public new double SimulationFeedRate
        {
            get { return base.SimulationFeedRate; }
            set
            {
                if (base.SimulationFeedRate != value)
                {
                    RaisePropertyChangingEvent("SimulationFeedRate");
                    base.SimulationFeedRate = value;
                    RaisePropertyChangedEvent("SimulationFeedRate");
                }
            }
        }//end of SimulationFeedRate

        /// <summary>
        /// This value is stored and notified like the others; nothing in this class links it to
        /// SimulationFeedRate or to UseSimulationForDesign.
        /// </summary>
        [Category("Feed Parameters"), Description("Crusher feed rate used for sizing."), CycadJALTELINElement()]
        public new double DesignCapacity
        {
            get { return base.DesignCapacity; }
            set
            {
                if (base.DesignCapacity != value)
                {
                    RaisePropertyChangingEvent("DesignCapacity");
                    base.DesignCapacity = value;
                    RaisePropertyChangedEvent("DesignCapacity");
                }
            }
        }//end of DesignCapacity

        [Category("Feed Parameters"), Description("Crusher feed material type."), CycadJALTELINElement()]
        public new string FeedMaterialType
        {
            get { return base.FeedMaterialType; }
            set
            {
                if (base.FeedMaterialType != value)
                {
                    RaisePropertyChangingEvent("FeedMaterialType");
                    base.FeedMaterialType = value;
                    RaisePropertyChangedEvent("FeedMaterialType");
                }
            }
        }//end of FeedMaterialType

        [Category("Feed Parameters"), Description("Crusher feed F100."), CycadJALTELINElement()]
        public new double FeedF100
        {
            get { return base.FeedF100; }
            set
            {
                if (base.FeedF100 != value)
                {
                    RaisePropertyChangingEvent("FeedF100");
                    base.FeedF100 = value;
                    RaisePropertyChangedEvent("FeedF100");
                }
            }
        }//end of FeedF100

        [Category("Feed Parameters"), Description("Crusher feed F80."), CycadJALTELINElement()]
        public new double FeedF80
        {
            get { return base.FeedF80; }
            set
            {
                if (base.FeedF80 != value)
                {
                    RaisePropertyChangingEvent("FeedF80");
                    base.FeedF80 = value;
                    RaisePropertyChangedEvent("FeedF80");
                }
            }
        }//end of FeedF80

        /// <summary>
        /// The value is stored as given, with no range check, so the setter does not stop a
        /// percentage outside 0 to 100.
        /// </summary>
        [Category("Feed Parameters"), Description("Percent of crusher feed below CSS."), CycadJALTELINElement()]
        public new double FeedFinesPercent
        {
            get { return base.FeedFinesPercent; }
            set
            {
                if (base.FeedFinesPercent != value)
                {
                    RaisePropertyChangingEvent("FeedFinesPercent");
                    base.FeedFinesPercent = value;
                    RaisePropertyChangedEvent("FeedFinesPercent");
                }
            }
        }//end of FeedFinesPercent

        [Category("Feed Parameters"), Description("Crusher feed moisture content."), CycadJALTELINElement()]
        public new double FeedMoisture
        {
            get { return base.FeedMoisture; }
            set
            {
                if (base.FeedMoisture != value)
                {
                    RaisePropertyChangingEvent("FeedMoisture");
                    base.FeedMoisture = value;
                    RaisePropertyChangedEvent("FeedMoisture");
                }
            }
        }//end of FeedMoisture

        [Category("Feed Parameters"), Description("Crusher feed Percent clay in feed."), CycadJALTELINElement()]
        public new double FeedClayPercent
        {
            get { return base.FeedClayPercent; }
            set
            {
                if (base.FeedClayPercent != value)
                {
                    RaisePropertyChangingEvent("FeedClayPercent");
                    base.FeedClayPercent = value;
                    RaisePropertyChangedEvent("FeedClayPercent");
                }
            }
        }//end of FeedClayPercent

        [Category("Feed Parameters"), Description("Crusher feed dry solids specific gravity."), CycadJALTELINElement()]
        public new double FeedSpecificGravity
        {
            get { return base.FeedSpecificGravity; }
            set
            {
                if (base.FeedSpecificGravity != value)
                {
                    RaisePropertyChangingEvent("FeedSpecificGravity");
                    base.FeedSpecificGravity = value;
                    RaisePropertyChangedEvent("FeedSpecificGravity");
                }
            }
        }//end of FeedSpecificGravity

        [Category("Feed Parameters"), Description("Crusher feed solids bulk density."), CycadJALTELINElement()]
        public new double FeedBulkDensity
        {
            get { return base.FeedBulkDensity; }
            set
            {
                if (base.FeedBulkDensity != value)
                {
                    RaisePropertyChangingEvent("FeedBulkDensity");
                    base.FeedBulkDensity = value;
                    RaisePropertyChangedEvent("FeedBulkDensity");
                }
            }
        }//end of FeedBulkDensity

        [Category("Feed Parameters"), Description("Crusher feed crusher work index."), CycadJALTELINElement()]
        public new double FeedCrusherWorkIndex
        {
            get { return base.FeedCrusherWorkIndex; }
            set
            {
                if (base.FeedCrusherWorkIndex != value)
                {
                    RaisePropertyChangingEvent("FeedCrusherWorkIndex");
                    base.FeedCrusherWorkIndex = value;
                    RaisePropertyChangedEvent("FeedCrusherWorkIndex");
                }
            }
        }//end of FeedCrusherWorkIndex

        [Category("Feed Parameters"), Description("Crusher feed abraision index."), CycadJALTELINElement()]
        public new double FeedAbraisionIndex
        {
            get { return base.FeedAbraisionIndex; }
            set
            {
                if (base.FeedAbraisionIndex != value)
                {
                    RaisePropertyChangingEvent("FeedAbraisionIndex");
                    base.FeedAbraisionIndex = value;
                    RaisePropertyChangedEvent("FeedAbraisionIndex");
                }
            }
        }//end of FeedAbraisionIndex

        /// <summary>
        /// This is the last re-exposed property; any new property added to the region should follow
        /// the same compare-then-notify order so listeners see changing before the value moves.
        /// </summary>
        [Category("Feed Parameters"), Description("Crusher feed UCS."), CycadJALTELINElement()]
        public new double FeedUCStrength
        {
            get { return base.FeedUCStrength; }
            set
            {
                if (base.FeedUCStrength != value)
                {
                    RaisePropertyChangingEvent("FeedUCStrength");
                    base.FeedUCStrength = value;
                    RaisePropertyChangedEvent("FeedUCStrength");
                }
            }
        }//end of FeedUCStrength
        #endregion

        protected override void DrawShape(IRenderEngine engine)
        {
            // All drawing is left to the base implementation; this override adds no geometry of
            // its own.
            base.DrawShape(engine);
        }//end of DrawShape

        private void DrawSymbol(IRenderEngine engine)
        {
            // Only the Left and Top of the bounds are taken as the origin for the outline
            // coordinates below.
            Point2D UpperLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D TopEdge = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            MeasurementUnit width;
            width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            Point2D start = new Point2D();
            Point2D end = new Point2D();
            Polyspline poly = new Polyspline();
            Line line1 = new Line();

            // Header = diameter 1/2 width, 1/16 of boundary height
            MeasurementUnit headerwidth = width * 0.5;
            // With the default 2 m by 2.7 m bounds, headerwidth is 1 m and headerheight is 2.7 /
            // 16 = 0.16875 m.
            MeasurementUnit headerheight = height / 16.0;

            // The header is centred horizontally, with X = Center.X - 0.5 m and a width of 1 m,
            // and its Y of Bottom - 0.16875 m with that height makes it end exactly at Bottom.
            Rectangle2D header = new Rectangle2D
            {
                X = (BoundingRectangle.Center.X - headerwidth / 2.0),
                Y = (BoundingRectangle.Bottom - headerheight),
                Width = headerwidth,
                Height = headerheight
            };
            // Box = full width, 1/16 of boundary height
            MeasurementUnit boxwidth = width;
            // The box uses the same sixteenth of the height as the header, 0.16875 m with the
            // default bounds.
            MeasurementUnit boxheight = height / 16.0;

            // Center.X - headerwidth is Center.X - width / 2, so a full-width box starts at the
            // left edge; its Y range from Bottom - 0.3375 m to Bottom - 0.16875 m puts it directly
            // against the header on the Top side.
            Rectangle2D box = new Rectangle2D
            {
                X = BoundingRectangle.Center.X - headerwidth,
                Y = BoundingRectangle.Bottom - headerheight - boxheight,
                Width = boxwidth,
                Height = boxheight
            };

            // The full 0 to 360 degree arc sits in a square of side width / 2 (1 m by default),
            // centred horizontally and starting at Top, so the circle's centre lies at Top + 0.5
            // m.
            Arc arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - width / 4.0, BoundingRectangle.Top, width / 2.0, width / 2.0), 0, 360);
            // The outline is drawn and then filled using whatever style the engine currently
            // holds, before the heavier style is applied further down.
            Rendering.DrawGeometryPrimitive(engine, arc);
            Rendering.FillGeometryPrimitive(engine, arc);
            
            // draw mantel of the cone
            start.X = UpperLeft.X + width / 8.0;
            // The first side of the outline starts where the box begins, Bottom - 0.3375 m, inset
            // by width / 8 (0.25 m) from the left edge.
            start.Y = BoundingRectangle.Bottom - headerheight - boxheight;

            end.X = UpperLeft.X;
            // headerwidth / 2 equals width / 4, which is 0.5 m by default and matches the circle's
            // centre height, so this side runs up to the level of the circle's middle.
            end.Y = UpperLeft.Y + headerwidth / 2.0;

            line1 = new Line(start, end);
            poly.AddToTail(line1);

            //
            start.X = UpperLeft.X;
            // headerwidth / 4 equals width / 8, so the cross segment sits 0.25 m below Top and
            // spans the full width from Left to Left + 2 m.
            start.Y = UpperLeft.Y + headerwidth / 4.0;

            end.X = UpperLeft.X + width;
            end.Y = UpperLeft.Y + headerwidth / 4.0;

            line1 = new Line(start, end);
            poly.AddToTail(line1);


            // 
            start.X = UpperLeft.X + width;
            // This mirrors the first side: it starts at the right edge at the circle's centre
            // height and ends 0.25 m inside the right edge, at Left + 1.75 m.
            start.Y = UpperLeft.Y + headerwidth / 2.0;

            end.X = UpperLeft.X + width - width / 8.0;
            end.Y = BoundingRectangle.Bottom - headerheight - boxheight;

            line1 = new Line(start, end);
            poly.AddToTail(line1);

            //
            start.X = UpperLeft.X + width - width / 8.0;
            start.Y = BoundingRectangle.Bottom - headerheight - boxheight;

            start.X = UpperLeft.X + width / 8.0;
            start.Y = BoundingRectangle.Bottom - headerheight - boxheight;

            // This segment therefore runs from Left + 0.25 m to Left + 1.75 m, both at Bottom -
            // 0.3375 m, closing the lower side of the cone.
            line1 = new Line(start, end);
            poly.AddToTail(line1);

            // Four separate Line segments make up the outline; here it is filled first and its
            // stroke drawn afterwards, the reverse of the arc's order.
            Rendering.FillGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly);

            // close figure
            poly.CloseFigure();

            // The style lives only inside this using block, so it is disposed once the header and
            // box have been drawn.
            using (Style style = new Style())
            {
                // Copy style of JALTELINCrusher Shape.
                Style.CopyValue(style);

                // Temporarily modify the style for fills and hiddens.
                LineWeight oldWeight = Style.OutlineProperties.Weight;
                // The new weight is 1.5 times the numeric value of the element's own outline
                // weight, taken as points, so 2 becomes 3 pt; the number is reused as points
                // whatever unit the original weight carried.
                MeasurementUnit newWeight = new MeasurementUnit(1.5 * oldWeight.Weight.Value, MeasurementUnitType.Points);
                style.OutlineProperties.Weight = new LineWeight(newWeight);

                // The widened style is applied only here, so the header and box get heavier
                // outlines than the arc and cone drawn before it.
                engine.Graphics.SetStyle(style);

                // The header rectangle is stroked and then filled.
                Rendering.DrawGeometryPrimitive(engine, header);
                Rendering.FillGeometryPrimitive(engine, header);

                // The box is stroked and then filled in the same way as the header.
                Rendering.DrawGeometryPrimitive(engine, box);
                Rendering.FillGeometryPrimitive(engine, box);

            }
        }//end of DrawSymbol

        protected override void OnAddToDiagram(Document document)
        {
            // The base runs first, then the size is forced back to 2 m by 2.7 m, replacing
            // whatever size the element had before.
            base.OnAddToDiagram(document);
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meters), new MeasurementUnit(2.7, MeasurementUnitType.Meters));
            // Connection points are placed after the resize, so they are positioned against the
            // final bounds; swapping these two lines would place them against the old size.
            PositionConnectionPoints();
        }//end of OnAddToDiagram

        protected override void PositionConnectionPoints()
        {
            // The whole method does nothing when there is no Inlet point, and the Outlet is
            // handled only inside this branch, so an element with an Outlet but no Inlet keeps its
            // outlet where it was.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // In block mode the block-specific placement takes over and the method returns
                // early, skipping both anchors below.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D p = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Both offset terms come to zero: with a 2 m wide box, -(2 m) * 0.0 = 0, and
                    // Top - Top = 0, so the inlet sits exactly on the TopCenter anchor.
                    p.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    p.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    // The anchor sets where the point sits and the offset shifts it from there;
                    // with a zero offset the anchor alone decides the position.
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopCenter;
                    ConnectionPoints["Inlet"].Offset = p;
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    p.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    // The outlet offset is also zero, since (Top - Bottom) * 0.0 = 0 whatever the
                    // 2.7 m height, so it sits exactly on the BottomCenter anchor.
                    p.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomCenter;
                    ConnectionPoints["Outlet"].Offset = p;
                }
            }
        }//end of PositionConnectionPoints
    }//end of class JALTELINCrusherConeImage1
}//end of namespace
