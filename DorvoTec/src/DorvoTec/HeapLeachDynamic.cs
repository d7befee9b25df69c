/*
 * Represents a heap leach process unit as a diagram element. It draws the unit either as a heap
 * with a sprinkler header and drain line or as a labelled block. It also holds the unit's
 * operating, thermal, dimensional, weather and reaction data and writes that data to XML and to
 * spreadsheet sheets. The default constructor and OnAddToDiagram set up the design point and the
 * ports and place the equipment tag once; after that, OnSizePositionChanged keeps the tag and the
 * gas inlet tied to the shape. SerializeObjectInfo and DeserializeObjectInfo must write and read
 * the fields in the same order, and on load the tag offset is rebuilt from the stored location.
 * The report methods hand the unit to MassAndEnergyFlowsProcessUnit to get mass and volume
 * figures.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix;
using static IxdaLio.DrariRix.Rendering;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using System.Xml;
using System.Xml.Serialization;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using MiviLio;

namespace DorvoTec
{
    /// <summary>
    /// Most setters follow one pattern: compare, raise the changing event, store, invalidate, then
    /// raise the changed event. Several others, such as ProcessUnitID, ReactorModel, DesignMode,
    /// DesignPoint, DesignPoints and the mass balance streams, store the value without any events.
    /// </summary>
    [CustomElementType("HeapLeachDynamic", "Sam Example", "Cycad Process Heap Leach Library")]
    [CycadElement("Heap Leach Dynamic")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class HeapLeachDynamic: Custom2DElement, IProcessUnit, IProcessUnitDynamic,
                           IReactor, IDesignPointContainer, IProcessUnitResults,
                           IHeapLeachDynamic, IEvaporationRate
    {
        /// <summary>
        /// When true, DrawShape draws only the bounding rectangle with Text inside it instead of
        /// the heap picture. The flag is serialized and copied to clones.
        /// </summary>
        private bool drawAsBlock = false;
        private bool active = true;
        /// <summary>
        /// Fixed caption returned by the Reactions property, which has no setter, so this text
        /// never changes.
        /// </summary>
        private string reactions = "Reactions";
        private string vleEditor = "Vapour Liquid Equilibria";
        /// <summary>
        /// Reached only through ReactionSingle; this class does not serialize or clone it.
        /// </summary>
        private Reaction reactionSingle;
        private ArrayList reactionList = new ArrayList();
        /// <summary>
        /// Holds the reactions that are serialized, cloned, written to XML and listed in the design
        /// criteria sheet. When older archives are loaded, its ReactionList is filled one item at a
        /// time.
        /// </summary>
        private ReactionExtList reactionExtList = new ReactionExtList();

        /// <summary>
        /// OnAddToDiagram passes this list to the design point through designpt.ComponentsList.
        /// </summary>
        private ArrayList componentsList = new ArrayList();
        private ArrayList selectedList = new ArrayList();
        private HeapThermalParameters thermalParameters = new HeapThermalParameters();
        private HeapDimensions heapDimensions = new HeapDimensions();
        private HeapBulkProperties heapBulkProperties = new HeapBulkProperties();
        private MiviLio.DailyWeatherConditions weatherConditions = new MiviLio.DailyWeatherConditions();
        private TemperatureAndUnit temperature = new TemperatureAndUnit();
        private PressureAndUnit pressure = new PressureAndUnit();
        private eEnergyBalance energyBalance = eEnergyBalance.Neither;
        private EvaporationRateAndUnit evaporationRate = new EvaporationRateAndUnit();
        private eReactorModel reactorModel = eReactorModel.Adiabatic;
        private EnergyRateAndUnit heatTransferDuty = new EnergyRateAndUnit();
        private eVesselMaterialsOfConstruction materialsOfConstruction = eVesselMaterialsOfConstruction.MildSteel;
        private EnergyLoss heatloss = new EnergyLoss();
        private ConnectionPoint input1 = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.WestTop, "Solution In");
        private ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.WestBottom, "Solids In");
        private ConnectionPoint output1 = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.SouthWestCenter, "Solution Out");
        private ConnectionPoint output2 = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.EastBottom, "Solids Out");
        /// <summary>
        /// The only port that PositionConnectionPoints moves; its offset is derived from the unit's
        /// height.
        /// </summary>
        private ConnectionPoint gasIn = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.TopLeft, "Gas In");
        private ConnectionPoint gasOut = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.NorthCenter, "Gas Out");
        /// <summary>
        /// Added to designPoints in the default constructor and to ConnectionPoints in
        /// OnAddToDiagram. It is also serialized on its own, after the designPoints collection.
        /// </summary>
        private DesignPoint designpt = new DesignPoint(ConnectionPointType.Input, ElementPointPositionType.BottomLeft, "Design Point");
        /// <summary>
        /// Both mass balance streams are serialized with the unit, and their setters raise no
        /// events.
        /// </summary>
        private MassBalanceStream mbStreamIn = new MassBalanceStream();
        private MassBalanceStream mbStreamOut = new MassBalanceStream();
        /// <summary>
        /// Stays -1 until ProcessUnitID assigns a value; that setter raises no property events.
        /// </summary>
        private int processUnitID = -1;
        /// <summary>
        /// Every read of ProcessType overwrites this field with a value derived from ToString.
        /// XmlProcessUnit and EquipmentList read the field directly, so they see whatever the last
        /// get or set left here.
        /// </summary>
        private string processType = "";
        private string equipmentTag = "";
        private string equipmentDescription = "";
        private string equipmentType = "";
        private eDesignMode designMode = eDesignMode.Design;
        /// <summary>
        /// World position of the tag text. It starts at 0.5 cm by 0.5 cm and is replaced when
        /// OnAddToDiagram first places the tag and on every later size or position change.
        /// </summary>
        private Point2D pTagControlPointLocation = new Point2D(0.5, 0.5, MeasurementUnitType.Centimeter);
        /// <summary>
        /// Tag position relative to the element. Dragging and loading measure it from the bounding
        /// centre, and OnSizePositionChanged adds it to Location. It is not serialized.
        /// </summary>
        private Point2D pTagControlPointOffset;
        private int numberOf = 1;
        /// <summary>
        /// Created on demand by BuildControlPoints. CloneInternals sets it to null in copies, so
        /// each copy builds its own instance.
        /// </summary>
        private ControlPoint pTagControlPoint = null;
        /// <summary>
        /// Set once the tag has a position, either by OnAddToDiagram or on load, so the initial
        /// placement in OnAddToDiagram runs only once per unit.
        /// </summary>
        private bool tagLocationPlaced = false;
        /// <summary>
        /// Created by the default constructor. After the archive constructor it is null until
        /// DeserializeObjectInfo creates it.
        /// </summary>
        private ConnectionPointCollection designPoints;
        private string performance = "";



        /// <summary>
        /// Sets a 0.75 mm outline and builds the design point collection with designpt in it. Ports
        /// are added later, in OnAddToDiagram, once the unit joins a document.
        /// </summary>
        public HeapLeachDynamic()
		{
            MeasurementUnit weight = new MeasurementUnit(0.75, MeasurementUnitType.Millimeter);
            Style.OutlineProperties.Weight = new LineWeight( weight);
            designPoints = new ConnectionPointCollection(this);
            // designpt is added only when the newly built collection is empty, so it is not listed
            // twice.
            if (DesignPoints.Count == 0)
            {
                designPoints.Add(designpt);
            }           
		}

        /// <summary>
        /// Leaves all state to DeserializeObjectInfo. Field initializers still run, but
        /// designPoints stays null here because only the default constructor creates it.
        /// </summary>
        [Description("Constructor.")]
        protected HeapLeachDynamic(StructuredDeserializationArchive archive)
            : base(archive)
        { }

        /// <summary>
        /// The write order below is the read order in DeserializeObjectInfo, so adding, removing or
        /// reordering a field needs the same change there and a version check for older data. Enum
        /// fields are written as int.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The version written here is read back in DeserializeObjectInfo to choose between the
            // reaction layouts and to decide whether the active flag is present.
            archive.WriteVersion(2, 0, 0, 1);

            archive.WriteObject(reactionExtList);
            archive.WriteObject(temperature);
            archive.WriteObject(pressure);
            archive.Write((int)energyBalance);
            archive.Write((int)reactorModel);
            archive.Write((int)designMode);
            archive.Write(processUnitID);
            archive.Write(equipmentTag);
            archive.Write(equipmentDescription);
            archive.Write(processType);
            archive.WriteObject(heatTransferDuty);
            archive.WriteObject(evaporationRate);
            archive.Write((int)materialsOfConstruction);
            // A null collection is written as a count of zero, so the reader always finds an
            // integer at this position.
            if (designPoints == null)
            {
                archive.Write(0);
            }
            else
            {
                archive.Write(designPoints.Count);
                for (int i = 0; i < designPoints.Count; i++)
                {
                    archive.WriteObject((DesignPoint)designPoints[i]);
                }
            }

            // designpt is written again after the collection. When it is also in designPoints it
            // appears twice in the stream, and the reader consumes both copies.
            archive.WriteObject(designpt);
            // Only the tag location is stored; the offset is derived from it on load.
            DomSerializationHelper.WritePoint2D(archive, pTagControlPointLocation);
            archive.WriteObject(heatloss);
            archive.Write(numberOf);
            archive.Write(drawAsBlock);
            archive.Write(equipmentType);
            archive.WriteObject(mbStreamIn);
            archive.WriteObject(mbStreamOut);
            archive.WriteObject(thermalParameters);
            archive.WriteObject(heapDimensions);
            archive.WriteObject(heapBulkProperties);
            archive.WriteObject(weatherConditions);
            archive.Write(active);
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeObjectInfo writes them. Each ReadObject
        /// result is cast with 'as', so an object of an unexpected type becomes null instead of
        /// throwing.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            int dataVersion = archive.ReadVersion(2, 0, 0, 1);
            if (dataVersion < DottedVersion.BuildVersion(2, 0, 0, 0))
            {
                int count = archive.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    reactionExtList.ReactionList.Add(archive.ReadObject() as Reaction);
                }
            }
            else
            {
                reactionExtList = archive.ReadObject() as ReactionExtList;
            }
            temperature = archive.ReadObject() as TemperatureAndUnit;
            pressure = archive.ReadObject() as PressureAndUnit;
            // Enum values are read as Int32 and narrowed through Int16 before the enum cast, so a
            // value comes back unchanged only if it fits in Int16.
            energyBalance = (eEnergyBalance)(Int16)archive.ReadInt32();
            reactorModel = (eReactorModel)(Int16)archive.ReadInt32();
            designMode = (eDesignMode)(Int16)archive.ReadInt32();
            processUnitID = archive.ReadInt32();
            equipmentTag = archive.ReadString();
            equipmentDescription = archive.ReadString();
            processType = archive.ReadString();
            heatTransferDuty = archive.ReadObject() as EnergyRateAndUnit;
            evaporationRate = archive.ReadObject() as EvaporationRateAndUnit;
            materialsOfConstruction = (eVesselMaterialsOfConstruction)(Int16)archive.ReadInt32();
            // The collection is created only when there are entries to read. Each entry read is
            // added to it and also left in designpt, so after the loop designpt holds the last
            // entry until the next read replaces it.
            int designPointCount = archive.ReadInt32();
            if (designPoints == null && designPointCount > 0)
            {
                designPoints = new ConnectionPointCollection(this);

            }
            if (designPoints != null)
            {
                for (int i = 0; i < designPointCount; i++)
                {
                    designpt = archive.ReadObject() as DesignPoint;
                    if (designPoints != null)
                    {
                        designPoints.Add(designpt);
                    }
                }
            }
            // Reads the separately written designpt. If there were no collection entries,
            // designPoints is created here and this point becomes its only member; otherwise the
            // point is kept in designpt without being added to the collection.
            designpt = archive.ReadObject() as DesignPoint;
            if (designPoints == null)
            {
                designPoints = new ConnectionPointCollection(this);
                if (designpt != null)
                {
                    designPoints.Add(designpt);
                }
            }
            pTagControlPointLocation = DomSerializationHelper.ReadPoint2D(archive);
            // The offset is not stored; it is taken from the stored tag location.
            pTagControlPointOffset = new Point2D(pTagControlPointLocation.X - BoundingRectangle.Center.X, pTagControlPointLocation.Y - BoundingRectangle.Center.Y);
            // Marks the tag as placed so that OnAddToDiagram does not move a loaded tag.
            tagLocationPlaced = true;
            heatloss = archive.ReadObject() as EnergyLoss;
            numberOf = archive.ReadInt32();
            drawAsBlock = archive.ReadBoolean();
            equipmentType = archive.ReadString();
            mbStreamIn = archive.ReadObject() as MassBalanceStream;
            mbStreamOut = archive.ReadObject() as MassBalanceStream;
            thermalParameters = archive.ReadObject() as HeapThermalParameters;
            heapDimensions = archive.ReadObject() as HeapDimensions;
            heapBulkProperties = archive.ReadObject() as HeapBulkProperties;
            weatherConditions = archive.ReadObject() as MiviLio.DailyWeatherConditions;
            if (dataVersion > DottedVersion.BuildVersion(1, 0, 0, 0))
                active = archive.ReadBoolean();
        }

        /// <summary>
        /// Completes the shallow copy made by the base class. Parameter objects are replaced with
        /// their own Clone results so the copy does not share them, and value fields are copied
        /// directly. The method returns early if the copy is not a HeapLeachDynamic.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // ReactionList, Temperature, Pressure and several other properties are set through
            // their setters, so the copy raises its own change events. pTagControlPoint is set to
            // null so that BuildControlPoints creates a new yellow point for the copy.
            if (!(shallowCopy is HeapLeachDynamic))
            {
                return;
            }
            (shallowCopy as HeapLeachDynamic).ReactionList = (ReactionExtList)ReactionList.Clone();
            (shallowCopy as HeapLeachDynamic).Temperature = (TemperatureAndUnit)Temperature.Clone();
            (shallowCopy as HeapLeachDynamic).Pressure = (PressureAndUnit)Pressure.Clone();
            (shallowCopy as HeapLeachDynamic).EnergyBalance = energyBalance;
            (shallowCopy as HeapLeachDynamic).reactorModel = reactorModel;
            (shallowCopy as HeapLeachDynamic).designMode = designMode;
            (shallowCopy as HeapLeachDynamic).equipmentTag = equipmentTag;
            (shallowCopy as HeapLeachDynamic).equipmentDescription = equipmentDescription;
            (shallowCopy as HeapLeachDynamic).ProcessType = processType;
            (shallowCopy as HeapLeachDynamic).heatTransferDuty = (EnergyRateAndUnit)heatTransferDuty.Clone();
            (shallowCopy as HeapLeachDynamic).Style = (Style)(Style).Clone();
            (shallowCopy as HeapLeachDynamic).Size = Size;
            (shallowCopy as HeapLeachDynamic).NumberOf = numberOf;
            (shallowCopy as HeapLeachDynamic).EquipmentType = equipmentType;
            (shallowCopy as HeapLeachDynamic).HeatLoss = (EnergyLoss)heatloss.Clone();
            (shallowCopy as HeapLeachDynamic).NumberOf = numberOf;
            (shallowCopy as HeapLeachDynamic).DrawAsBlock = drawAsBlock;
            (shallowCopy as HeapLeachDynamic).pTagControlPointLocation = pTagControlPointLocation;
            (shallowCopy as HeapLeachDynamic).pTagControlPointOffset = pTagControlPointOffset;
            (shallowCopy as HeapLeachDynamic).pTagControlPoint = null;
            (shallowCopy as HeapLeachDynamic).tagLocationPlaced = tagLocationPlaced;
            (shallowCopy as HeapLeachDynamic).thermalParameters = (HeapThermalParameters)thermalParameters.Clone();
            (shallowCopy as HeapLeachDynamic).heapDimensions = (HeapDimensions)heapDimensions.Clone();
            (shallowCopy as HeapLeachDynamic).heapBulkProperties = (HeapBulkProperties) heapBulkProperties.Clone();
            (shallowCopy as HeapLeachDynamic).weatherConditions = (MiviLio.DailyWeatherConditions)weatherConditions.Clone();
        }

        #region IElement
        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get
            {
                return "HeapLeachDynamic";
            }
        }

        [Browsable(false)]
        public override string Description
        {
            get
            {
                return "HeapLeachDynamic";
            }
        }

        /// <summary>
        /// Raises events and invalidates only when the text actually changes. In block mode,
        /// DrawShape prints this text inside the rectangle.
        /// </summary>
        [Category("Appearance")]
        [Description("Text description that is drawn when the unit is drawn as a block.")]
        [IxdaLio.DrariRix.Hookable(true)]
        [IxdaLio.DrariRix.Recordable(true)]
        [IxdaLio.DrariRix.InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement()]
        public new string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if (base.Text != value)
                {
                    RaisePropertyChangingEvent("Text", false);
                    base.Text = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Text", false);
                }
            }
        }

        /// <summary>
        /// Switches DrawShape between the heap picture and a labelled rectangle. The change is
        /// raised under the event name "Draw As Block".
        /// </summary>
        [Category("Appearance")]
        [Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram")]
        [CycadElement()]
        public bool DrawAsBlock
        {
            get
            {
                return drawAsBlock;
            }
            set
            {
                if (drawAsBlock != value)
                {
                    RaisePropertyChangingEvent("Draw As Block");
                    drawAsBlock = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Draw As Block");
                }
            }
        }

        [Category("Appearance")]
        [Description("Visibility")]
        [IxdaLio.DrariRix.Hookable(true)]
        [IxdaLio.DrariRix.Recordable(true)]
        [IxdaLio.DrariRix.InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement()]
        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (base.Visible != value)
                {
                    RaisePropertyChangingEvent("Visible", false);
                    base.Visible = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Visible", false);
                }
            }
        }

        [Category("Appearance")]
        [Description("Style")]
        [CycadElement()]
        public new Style Style
        {
            get { return base.Style; }
            set { if (this.Style != value) { RaisePropertyChangingEvent("Style", true); base.Style = value; Invalidate(); RaisePropertyChangedEvent("Style", true); } }
        }

        [Category("Appearance")]
        [Description("Size")]
        [CycadElement()]
        public new Size2D Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                if (this.Size != value)
                {
                    RaisePropertyChangingEvent("Size", true);
                    base.Size = value;
                    // Unlike the other appearance setters, this one raises the changed event
                    // before calling Invalidate.
                    RaisePropertyChangedEvent("Size", true);
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Opacity")]
        [CycadElement()]
        public new float Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                if (base.Opacity != value)
                {
                    RaisePropertyChangingEvent("Opacity", false);
                    base.Opacity = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Opacity", false);
                }
            }
        }

        [Category("Appearance")]
        [Description("Pinpoint")]
        [CycadElement()]
        public new ElementPinPoint PinPoint
        {
            get
            {
                return base.PinPoint;
            }
            set
            {
                if (this.PinPoint != value)
                {
                    RaisePropertyChangingEvent("Pinpoint", false);
                    base.PinPoint = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Pinpoint", false);
                }
            }
        }

        [Category("Energy Balance")]
        [Description("Sets the amount or returns the calculated amount of heat lost or gained from the environment.")]
        public EnergyLoss HeatLoss
        {
            get
            {
                return heatloss;
            }
            set
            {
                if (heatloss != value)
                {
                    RaisePropertyChangingEvent("Heat Loss");
                    heatloss = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Heat Loss");
                }
            }
        }

        [Category("Process Unit")]
        [Browsable(false)]
        public ArrayList ComponentsList
        {
            get
            {
                return componentsList;
            }
            set
            {
                componentsList = value;
            }
        }

        [Browsable(false)]
        public ArrayList SelectedList
        {
            get
            {
                if (selectedList != null)
                    return selectedList;
                else
                    return null;
            }
            set
            {
                if (selectedList != value)
                {
                    RaisePropertyChangingEvent("Selected", true);
                    selectedList = value;
                    RaisePropertyChangedEvent("Selected", true);
                }
            }
        }

        /// <summary>
        /// Raises change events but does not invalidate, because nothing in DrawShape or DrawText
        /// reads this flag.
        /// </summary>
        [Description("Set whether the unit is to be calculated.")]
        [CycadElement()]
        [Category("Calculation")]
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                if (active != value)
                {
                    RaisePropertyChangingEvent("Active");
                    active = value;
                    RaisePropertyChangedEvent("Active");
                }
            }
        }

        [Category("Process Unit")]
        [ReadOnly(true)]
        [Description("The ProcessUnitID value, which is set automatically")]
        [CycadElement()]
        public int ProcessUnitID
        {
            get
            {
                return processUnitID;
            }
            set
            {
                if (processUnitID != value)
                {
                    processUnitID = value;
                }
            }
        }

        [Category("Process Unit")]
        [Description("Gets or sets the Process Type.")]
        public string ProcessType
        {
            // Derives the type by splitting ToString on '.' and taking the second part. For
            // example, a ToString result of "DorvoTec.HeapLeachDynamic" gives "HeapLeachDynamic".
            // Each read replaces whatever value the setter stored.
            get
            {
                string type = this.ToString();
                string[] typeWords = new string[2] { "", "" };
                typeWords = type.Split('.');
                processType = typeWords[1];
                return processType;
            }
            set
            {
                if (processType != value)
                {
                    processType = value;
                }
            }
        }

        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement()]
        [Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
        public string EquipmentTag
        {
            get
            {
                return equipmentTag;
            }
            // Invalidates so that DrawText redraws the tag with the new text, but raises no
            // property events.
            set
            {
                if (equipmentTag != value)
                {
                    equipmentTag = value;
                    Invalidate();
                }
            }
        }

        [Category("Process Unit")]
        [Description("The type, model or additional name of the equipment.")]
        [CycadElement()]
        [Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
        public string EquipmentType
        {
            get
            {
                return equipmentType;
            }
            // EquipmentList fills this field from processType when it is empty, so producing a
            // report can change the stored value.
            set
            {
                if (equipmentType != value)
                {
                    equipmentType = value;
                    Invalidate();
                }
            }
        }

        [Category("Process Unit")]
        [Description("A description of the equipment.")]
        [CycadElement()]
        [Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
        public string EquipmentDescription
        {
            get
            {
                return equipmentDescription;
            }
            set
            {
                if (equipmentDescription != value)
                {
                    equipmentDescription = value;
                    Invalidate();
                }
            }
        }

        [ReadOnly(true)]
        [Category("Process Unit")]
        [Description("Position of the TagControlPoint")]
        public Point2D EquipmentTagControlPoint
        {
            get
            {
                return pTagControlPointLocation;
            }
            // The incoming point goes through GetInvertedPoint before it is compared and stored.
            // The size-position events are raised inside the property events.
            set
            {
                Point2D convertedValue = GetInvertedPoint(value);
                if (pTagControlPointLocation != convertedValue)
                {
                    RaisePropertyChangingEvent("pTagControlPoint");
                    RaiseSizePositionChangingEvent();
                    pTagControlPointLocation = convertedValue;
                    RaiseSizePositionChangedEvent();
                    RaisePropertyChangedEvent("pTagControlPoint");
                }
            }
        }

        /// <summary>
        /// The yellow tag control point is created once and cached; later rebuilds reuse the
        /// existing instance and add it to the new collection.
        /// </summary>
        protected override ControlPointCollection BuildControlPoints()
        {
            ControlPointCollection CPC = base.BuildControlPoints();
            if (pTagControlPoint == null)
            {
                pTagControlPoint = new ControlPoint(ElementPointPositionType.CenterMiddle, Point2DExtended.Empty);
                pTagControlPoint.FillColor = Color.Yellow;
            }
            CPC.Add(pTagControlPoint);
            return CPC;
        }

        /// <summary>
        /// Claims only the tag control point; every other point is passed to the base element.
        /// </summary>
        public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)   // Callbacks Methods
        {
            if (elementPoint == pTagControlPoint)
            {
                return true;
            }
            return base.GetElementPointCallbackSupported(elementPoint);
        }

        /// <summary>
        /// Reports the stored tag location for the yellow point, so that the point sits where the
        /// tag text is drawn.
        /// </summary>
        public override Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
        {
            if (elementPoint == pTagControlPoint)
            {
                return pTagControlPointLocation;
            }
            return base.GetElementPointLocationCallback(elementPoint);
        }

        /// <summary>
        /// Accepts every move of every point and leaves the offset unchanged, whatever
        /// allowAdjustingOffset says.
        /// </summary>
        public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
        {
            return true;
        }

        /// <summary>
        /// Handles only the tag point. It adds the drag offset to the current location and measures
        /// the new offset from the bounding centre, so later size or position changes carry the tag
        /// along; it then stores the point through the property setter. For example, a location of
        /// (5, 3) dragged by (1, 0.5) with the centre at (4, 2) gives an offset of (2, 1.5).
        /// </summary>
        public override void MoveElementPointCallback(ElementPoint elementPoint, Size2D offset)
        {
            if (elementPoint == pTagControlPoint)
            {
                Point2D newValue = EquipmentTagControlPoint;
                newValue.Offset((Point2D)offset);
                pTagControlPointOffset.X = newValue.X - (BoundingRectangle.Center.X);
                pTagControlPointOffset.Y = newValue.Y - (BoundingRectangle.Center.Y);
                EquipmentTagControlPoint = newValue;
            }
        }

        /// <summary>
        /// Gives the design point the unit's component list, adds the ports and the design point
        /// when the collection is empty, and then places the tag the first time only.
        /// </summary>
        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);
            designpt.ComponentsList = componentsList;
            // The empty check keeps a re-added or loaded unit from getting duplicate ports.
            if (ConnectionPoints.Count == 0)
            {
                ConnectionPoints.Add(input1);
                ConnectionPoints.Add(output1);
                ConnectionPoints.Add(gasIn);
                ConnectionPoints.Add(gasOut);
                ConnectionPoints.Add(designpt);
            }
            if (tagLocationPlaced)
            {
                return;
            }
            tagLocationPlaced = true;
            Point2D center = BoundingRectangle.Center;
            // The tag is pushed below the centre by three quarters of the height. This is done
            // only once, so a loaded or re-added unit keeps its tag location.
            pTagControlPointOffset.Y += (BoundingRectangle.Height / 2) * 1.5;
            // Starting from a zero offset, a unit 2 cm high gets an offset of 1.5 cm, so the tag
            // lands 1.5 cm below the centre.
            center.Offset(pTagControlPointOffset);
            pTagControlPointLocation = center; 
        }
        /// <summary>
        /// Runs after each move or resize. It applies the pica size reset, recomputes the tag
        /// location and repositions the gas inlet.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // A size measured in picas is replaced with 4 cm wide by 1 cm high. Sizes in any other
            // unit are left as they are.
            if (Size.GetUnitType() == MeasurementUnitType.Pica)
            {
                base.Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Centimeter),
                                       new MeasurementUnit(1.0, MeasurementUnitType.Centimeter));
            }
            // Here the offset is added to Location, whereas MoveElementPointCallback and the load
            // code measure it from the bounding centre.
            Point2D newValue = (new Point2D(Location.X, Location.Y));
            newValue.X += (pTagControlPointOffset.X);
            newValue.Y += (pTagControlPointOffset.Y);
            pTagControlPointLocation = newValue;
            PositionConnectionPoints();
        }

        /// <summary>
        /// Moves gasIn along Y by a fraction of the unit's height and leaves X at zero. The other
        /// ports keep their anchor positions.
        /// </summary>
        private void PositionConnectionPoints()
        {
            MeasurementUnit makeupArea = new MeasurementUnit();
            makeupArea = (BoundingRectangle.Bottom - BoundingRectangle.Top);
            Point2D ConnectionOffset = new Point2D();
            ConnectionOffset.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            ConnectionOffset.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            // For a unit 3 cm high the Y offset is -0.2 cm, which shifts gasIn by one fifteenth of
            // the height from its TopLeft anchor.
            ConnectionOffset.Y -= makeupArea / 15;

            if (gasIn != null)
                gasIn.Offset = new Point2DExtended(ConnectionOffset);
        }

        #endregion
        #region IReactor
        /// <summary>
        /// Stored and serialized. Changing it raises no property events and does not invalidate.
        /// </summary>
        [Category("Reactions")]
        [Description("The type of reactor model to be used.")]
        public eReactorModel ReactorModel
        {
            get
            {
                return reactorModel;
            }
            set
            {
                if (reactorModel != value)
                {
                    reactorModel = value;
                }
            }
        }

        /// <summary>
        /// Exposes the base collection with no setter. OnAddToDiagram fills it.
        /// </summary>
        [Category("Process Unit")]
        [CycadElement()]
        public new ConnectionPointCollection ConnectionPoints
        {
            get
            {
                return base.ConnectionPoints;
            }
        }

        /// <summary>
        /// Raises both events on every assignment, even when the value is unchanged. The value
        /// appears as "Number of units" in the design criteria sheet.
        /// </summary>
        [CycadElement()]
        [Category("Process Unit")]
        [Description("The number of pieces of equipment that is represented by this symbol.")]
        public int NumberOf
        {
            get
            {
                return numberOf;
            }
            set
            {
                RaisePropertyChangingEvent("NumberOf", false);
                numberOf = value;
                RaisePropertyChangedEvent("NumberOf", false);
            }
        }
        /// <summary>
        /// Replacing designpt does not update designPoints or ConnectionPoints, which keep the
        /// object they already hold.
        /// </summary>
        [Browsable(false)]
        public DesignPoint DesignPoint
        {
            get
            {
                return designpt;
            }
            set
            {
                if (designpt != value)
                {
                    designpt = value;
                }
            }
        }
        /// <summary>
        /// Assigning a new collection raises no events. SerializeObjectInfo writes whatever
        /// collection is here, or a count of zero when it is null.
        /// </summary>
        [Category("Process Unit")]
        public ConnectionPointCollection DesignPoints
        {
            get
            {
                return designPoints;
            }
            set
            {
                if (designPoints != value)
                {
                    designPoints = value;
                }
            }
        }
        #endregion

        #region IHeapLeachDynamic

        /// <summary>
        /// Stored, serialized and cloned, with no events or invalidation on change.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the calculation mode.")]
        public eDesignMode DesignMode
        {
            get
            {
                return designMode;
            }
            set
            {
                if (designMode != value)
                {
                    designMode = value;
                }
            }
        }

        /// <summary>
        /// The events are raised under the name "ThermalParameters". The object writes its own XML
        /// through XmlHeapThermalParameters.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the thermal properties for the heap.")]
        [CycadElement()]
        public HeapThermalParameters ThermalProperties
        {
            get
            {
                return thermalParameters;
            }
            set
            {
                if (thermalParameters != value)
                {
                    RaisePropertyChangingEvent("ThermalParameters", true);
                    thermalParameters = value;
                    RaisePropertyChangedEvent("ThermalParameters", true);
                }
            }
        }

        [Category("Calculation")]
        [Description("Sets the bulk properties for the heap.")]
        [CycadElement()]
        public HeapBulkProperties BulkProperties
        {
            get
            {
                return heapBulkProperties;
            }
            set
            {
                if (heapBulkProperties != value)
                {
                    RaisePropertyChangingEvent("HeapBulkProperties", true);
                    heapBulkProperties = value;
                    RaisePropertyChangedEvent("HeapBulkProperties", true);
                }
            }
        }

        [Category("Calculation")]
        [Description("Sets the weather conditions for the heap.")]
        [CycadElement()]
        public MiviLio.DailyWeatherConditions WeatherConditions
        {
            get
            {
                return weatherConditions;
            }
            set
            {
                if (weatherConditions != value)
                {
                    RaisePropertyChangingEvent("WeatherConditions", true);
                    weatherConditions = value;
                    RaisePropertyChangedEvent("WeatherConditions", true);
                }
            }
        }

        [Category("Calculation")]
        [Description("Sets the thermal properties for the heap.")]
        [CycadElement()]
        public HeapDimensions HeapDimensions
        {
            get
            {
                return heapDimensions;
            }
            set
            {
                if (heapDimensions != value)
                {
                    RaisePropertyChangingEvent("HeapDimensions", true);
                    heapDimensions = value;
                    RaisePropertyChangedEvent("HeapDimensions", true);
                }
            }
        }


        /// <summary>
        /// Returns fixed text for the property grid row; the UIReactionEventEditor named in the
        /// Editor attribute is what the grid uses to edit this row. XmlIgnore keeps the property
        /// out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        [Category("Calculation")]
        [Description("Reactions Property Editor")]
        [IxdaLio.DrariRix.Hookable(true)]
        [IxdaLio.DrariRix.InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement()]
        [Editor(typeof(DorvoTec.UIReactionEventEditor), typeof(UITypeEditor))]
        public string Reactions
        {
            get
            {
                return reactions;
            }
        }

        /// <summary>
        /// When the new value compares unequal, the change is raised under the name "Reactions",
        /// the same name as the editor row.
        /// </summary>
        [Browsable(false)]
        public ReactionExtList ReactionList
        {
            get
            {
                if (reactionExtList != null)
                    return reactionExtList;
                else
                    return null;
            }
            set
            {
                if (reactionExtList != value)
                {
                    RaisePropertyChangingEvent("Reactions", true);
                    reactionExtList = value;
                    RaisePropertyChangedEvent("Reactions", true);
                }
            }
        }

        /// <summary>
        /// Plain text with a setter but no events. The property grid edits it through
        /// UIVapourLiquidEventEditor. This class does not serialize or clone it.
        /// </summary>
        [XmlIgnore]
        [Category("Calculation")]
        [Description("Vapour Liquid Equilibria Property Editor")]
        [IxdaLio.DrariRix.Hookable(true)]
        [IxdaLio.DrariRix.InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement()]
        [Editor(typeof(DorvoTec.UIVapourLiquidEventEditor), typeof(UITypeEditor))]
        public string VapourLiquidEquilibria
        {
            get
            {
                return vleEditor;
            }
            set
            {
                vleEditor = value;
            }
        }

        /// <summary>
        /// Serialized as an int. EquipmentList and ProcessDesignCriteria show it through ToString.
        /// </summary>
        [Category("Vessel")]
        [Description("Tank vessel materials of construction")]
        [IxdaLio.DrariRix.Hookable(true)]
        [IxdaLio.DrariRix.Recordable(true)]
        [IxdaLio.DrariRix.InvalidateOnChanged(true)]
        public eVesselMaterialsOfConstruction MaterialsOfConstruction
        {
            get
            {
                return materialsOfConstruction;
            }
            set
            {
                if (this.materialsOfConstruction != value)
                {
                    RaisePropertyChangingEvent("Material", true);
                    this.materialsOfConstruction = value;
                    RaisePropertyChangedEvent("Material", true);
                }
            }
        }

        /// <summary>
        /// Holds the value and its unit as text. The reports join Temperature.Temperature and
        /// Temperature.Unit directly, without any conversion.
        /// </summary>
        [Category("Operating Conditions")]
        [Description("Tank Temperature")]
        [IxdaLio.DrariRix.Hookable(true)]
        [IxdaLio.DrariRix.Recordable(true)]
        [IxdaLio.DrariRix.InvalidateOnChanged(true)]
        [CycadElement()]
        public TemperatureAndUnit Temperature
        {
            get
            {
                return temperature;
            }
            set
            {
                if (temperature != value)
                {
                    RaisePropertyChangingEvent("Temperature", true);
                    temperature = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Temperature", true);
                }
            }
        }

        [Category("Operating Conditions")]
        [Description("Pressure")]
        [IxdaLio.DrariRix.Hookable(true)]
        [IxdaLio.DrariRix.Recordable(true)]
        [IxdaLio.DrariRix.InvalidateOnChanged(true)]
        [CycadElement()]
        public PressureAndUnit Pressure
        {
            get
            {
                return pressure;
            }
            set
            {
                if (pressure != value)
                {
                    RaisePropertyChangingEvent("Pressure", true);
                    pressure = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Pressure", true);
                }
            }
        }

        /// <summary>
        /// Defaults to Neither. XmlProcessUnit writes it by its enum name.
        /// </summary>
        [Category("Energy Balance")]
        [CycadElement()]
        public eEnergyBalance EnergyBalance
        {
            get
            {
                return energyBalance;
            }
            set
            {
                if (energyBalance != value)
                {
                    RaisePropertyChangingEvent("Energy Balance");
                    energyBalance = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Energy Balance");
                }
            }
        }

        /// <summary>
        /// The rate is held as text. ProcessDesignCriteria parses it and lists it only when it
        /// parses to a nonzero number.
        /// </summary>
        [Category("Calculation")]
        public EvaporationRateAndUnit EvaporationRate
        {
            get
            {
                return evaporationRate;
            }
            set
            {
                if (evaporationRate != value)
                {
                    RaisePropertyChangingEvent("Evaporation Rate");
                    evaporationRate = value;
                    RaisePropertyChangedEvent("Evaporation Rate");
                }
            }
        }

        /// <summary>
        /// Shown in the last EquipmentList column as the rate, a space, and the unit.
        /// </summary>
        [Category("Energy Balance")]
        public EnergyRateAndUnit HeatTransferDuty
        {
            get
            {
                return heatTransferDuty;
            }
            set
            {
                if (heatTransferDuty != value)
                {
                    RaisePropertyChangingEvent("Heat Transfer Duty");
                    heatTransferDuty = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Heat Transfer Duty");
                   
                }
            }
        }
        /// <summary>
        /// Serialized with the unit; the setter stores the value without raising events.
        /// </summary>
        public MassBalanceStream MBStreamIn
        {
            get
            {
                return mbStreamIn;
            }
            set
            {
                mbStreamIn = value;
            }
        }

        public MassBalanceStream MBStreamOut
        {
            get
            {
                return mbStreamOut;
            }
            set
            {
                mbStreamOut = value;
            }
        }
        /// <summary>
        /// Kept only in memory: this class neither serializes nor clones it.
        /// </summary>
        public string Performance
        {
            get
            {
                return performance;
            }
            set
            {
                performance = value;
            }
        }

        [Browsable(false)]
        public Reaction ReactionSingle
        {
            get
            {
                return reactionSingle;
            }
            set
            {
                reactionSingle = value;
            }
        }
        #endregion

    // Custom2DElement Methods
    #region Custom2DElement
        protected override void DrawShape(IRenderEngine engine)
        {
            // In block mode the outline is the bounding rectangle, filled and stroked, with Text
            // inside it. The method returns before the heap picture is built.
            if (drawAsBlock)
            {   //Draw process unit as a rectangular block
                FillGeometryPrimitive(engine, BoundingRectangle);
                DrawGeometryPrimitive(engine, BoundingRectangle);
                DrawString(engine, Text, BoundingRectangle);
                return;
            }
            // The heap is a trapezoid. Its top edge is inset by a tenth of the width on each side
            // and lowered by a sixth of the height, and its base is the full bottom edge. For a
            // shape 4 cm by 1.2 cm, the top runs from 0.4 cm to 3.6 cm at 0.2 cm down.
            MeasurementUnit width;
            width = default(MeasurementUnit);
            width = (BoundingRectangle.Right - BoundingRectangle.Left);
            MeasurementUnit height;
            height = default(MeasurementUnit);
            height = (BoundingRectangle.Bottom - BoundingRectangle.Top);
            Point2D topL;
            topL = default(Point2D);
            topL.Y = BoundingRectangle.Top;
            topL.X = BoundingRectangle.Left;
            Point2D topR;
            topR = default(Point2D);
            topR.Y = BoundingRectangle.Top;
            topR.X = BoundingRectangle.Right;
            Point2D bottomL;
            bottomL = default(Point2D);
            bottomL.Y = BoundingRectangle.Bottom;
            bottomL.X = BoundingRectangle.Left;
            Point2D bottomR;
            bottomR = default(Point2D);
            bottomR.Y = BoundingRectangle.Bottom;
            bottomR.X = BoundingRectangle.Right;
            Point2D p1;
            p1 = default(Point2D);
            Point2D p2;
            p2 = default(Point2D);
            // p1 and p2 are reused for each edge. Each Line receives the points' values at the
            // moment it is built.
            p1.X = topL.X + width / 10;
            p1.Y = topL.Y + height / 6;
            p2.X = topR.X - width / 10;
            p2.Y = topR.Y + height / 6;
            Line top = new Line(p1, p2);
            p1.X = topR.X - width / 10;
            p1.Y = topR.Y + height / 6;
            p2.X = bottomR.X;
            p2.Y = bottomR.Y;
            Line right = new Line(p1, p2);
            p1.X = bottomR.X;
            p1.Y = bottomR.Y;
            p2.X = bottomL.X;
            p2.Y = bottomL.Y;
            Line bottom = new Line(p1, p2);
            p1.X = bottomL.X;
            p1.Y = bottomL.Y;
            p2.X = topL.X + width / 10;
            p2.Y = topL.Y + height / 6;
            Line left = new Line(p1, p2);
            // The four edges are joined in order and closed, so the fill covers exactly the
            // trapezoid.
            Polyspline heapOutline = new Polyspline();
            heapOutline.AddToTail(top);
            heapOutline.AddToTail(right);
            heapOutline.AddToTail(bottom);
            heapOutline.AddToTail(left);
            heapOutline.CloseFigure();
            FillGeometryPrimitive(engine, heapOutline);
            DrawGeometryPrimitive(engine, heapOutline);
            Point2D p3;
            p3 = default(Point2D);
            // Sets a thinner 0.35 mm solid outline for the pipework. The style object is disposed
            // when this block ends.
            using (Style rainpipeStyle = new Style())
            {
                MeasurementUnit weight = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);
                rainpipeStyle.OutlineProperties.Weight = new LineWeight(weight);
                rainpipeStyle.OutlineProperties.DashStyle = LineDashStyle.Solid;
                engine.Graphics.SetStyle(rainpipeStyle);
                // The sprinkler header runs along the top edge of the bounding box, from its left
                // corner to one tenth of the width short of its right corner.
                p1.X = topL.X;
                p1.Y = topL.Y;
                p2.X = topR.X - width / 10;
                p2.Y = topR.Y;
                Line sprinklerHeader = new Line(p1, p2);
                DrawGeometryPrimitive(engine, sprinklerHeader);
                Line riser;
                Line rightSpray;
                Line leftSpray;
                MeasurementUnit ht;
                // Spray sizes scale with a twelfth of the height. At 1.2 cm high, ht is 0.1 cm, so
                // each riser is 0.085 cm long and each spray reaches 0.065 cm down and 0.04 cm to
                // the side.
                ht =base.BoundingRectangle.Height / 12;
                Line drainLine;
                Line drainTick;
                // Nine risers are spaced a tenth of the width apart, starting a tenth in from the
                // left. At 4 cm wide they sit at 0.4, 0.8 and so on up to 3.6 cm, which matches
                // the ends of the heap's top edge.
                for (int i = 0; i< 9; i++)
                {
                    p3.X = topL.X + width / 10 + (0.8 * width / 8) * (i);
                    p1.Y = topR.Y;
                    p1.X = p3.X;
                    p2.Y = topR.Y +0.85*ht;
                    p2.X = p3.X;
                    riser = new Line(p1, p2);
                    DrawGeometryPrimitive(engine, riser);
                    p1.Y = topR.Y;
                    p1.X = p3.X;
                    p2.Y = topR.Y + 0.65*ht;
                    p2.X = p3.X + 0.4*ht;
                    rightSpray = new Line(p1, p2);
                    DrawGeometryPrimitive(engine, rightSpray);
                    p1.Y = topR.Y;
                    p1.X = p3.X;
                    p2.Y = topR.Y + 0.65*ht;
                    p2.X = p3.X - 0.4*ht;
                    leftSpray = new Line(p1, p2);
                    DrawGeometryPrimitive(engine, leftSpray);
                }
                // The drain line lies a fifteenth of the height above the bottom and runs from the
                // left edge to a twentieth of the width short of the right edge.
                p1.X = bottomL.X;
                p1.Y = bottomL.Y -height/15;
                p2.X = bottomR.X - width / 20;
                p2.Y = bottomL.Y  -height / 15;
                drainLine = new Line(p1, p2);
                DrawGeometryPrimitive(engine, drainLine);
                // Nineteen ticks are spaced a twentieth of the width apart, starting a twentieth
                // in from the left. At 4 cm wide they run from 0.2 cm to 3.8 cm, so the last tick
                // meets the end of the drain line. Each tick rises a thirtieth of the height above
                // the line.
                for (int i = 0; i < 19; i++)
                {
                    p3.X = topL.X + width / 20 + width *0.9/18 * (i);
                    p1.X = p3.X;
                    p1.Y = bottomL.Y - height/15 - height/30;
                    p2.X = p3.X;
                    p2.Y = bottomL.Y -  height/15;
                    drainTick = new Line(p1, p2);
                    DrawGeometryPrimitive(engine, drainTick);
                }
            }

        }

        /// <summary>
        /// Draws the base text first, then the equipment tag, which is skipped when the tag is
        /// empty or a single space.
        /// </summary>
        protected override void DrawText(IRenderEngine engine)
        {
            base.DrawText(engine);
            if (equipmentTag!= "" && equipmentTag != " ")
            {
                RotateTag(engine);
            }
        }

        /// <summary>
        /// Draws the equipment tag in a box centred on the tag point, using the element's font
        /// name, size and style. The tag's text and box are converted to page coordinates and drawn
        /// under a rotation transform about the text centre.
        /// </summary>
        private void RotateTag(IRenderEngine engine)
        {
            using (Style instrumentStyle = new Style())
            {
                instrumentStyle.TextProperties.VerticalAlignment = VerticalAlignment.Bottom;
                instrumentStyle.TextProperties.HorizontalAlignment = StringAlignment.Near;
                instrumentStyle.OutlineProperties.Weight = LineWeight.Thin;
                using (Font font = new Font(Style.TextProperties.Font.Name,
                                            Style.TextProperties.Font.Size,
                                            Style.TextProperties.Font.Style))
                {
                    instrumentStyle.TextProperties.Font = font;
                    engine.Graphics.SetStyle(instrumentStyle);
                    IRenderGraphics graphics = engine.Graphics;
                    ParagraphText pt = new ParagraphText("", Rectangle2D.Empty);
                    pt.Text = equipmentTag;
                    Size2D textSize = MeasureString(engine, equipmentTag);
                    // The box is centred on the tag point. For example, a 2 cm by 0.5 cm tag at
                    // (5, 3) occupies (4, 2.75) to (6, 3.25).
                    pt.BoundingRectangle = new Rectangle2D(EquipmentTagControlPoint.X - textSize.Width / 2,
                                                          EquipmentTagControlPoint.Y - textSize.Height / 2,
                                                          textSize.Width, textSize.Height);
                    // With a zero angle the rotation keeps the text horizontal; the transform is
                    // still built, so changing this angle tilts the tag about its centre.
                    Angle angle = new Angle(0, AngleUnitType.Degree);
                    // The transform and the 0.5 mm outline are set on the shared graphics object,
                    // so the state saved here is restored after drawing to keep them from
                    // affecting later drawing.
                    IRenderGraphicsState oldGraphicsState = graphics.SaveState();
                    TransformOperationQueue transforms = new TransformOperationQueue();
                    Point2D textCenter;
                    textCenter = default(Point2D);
                    if (pt != null)
                        textCenter = CoordinateConverter.WorldToPage(this, pt.BoundingRectangle.Center);
                    if (pt == null)
                        return;

                    transforms.Enqueue(new TransformRotate(angle, textCenter));
                    graphics.Transform = transforms.GetCompositeMatrix(graphics.UnitType);
                    graphics.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.5, MeasurementUnitType.Millimeter));
                    CoordinateConverter.WorldToPage(this, pt).RenderFill(graphics);
                    CoordinateConverter.WorldToPage(this, pt.BoundingRectangle).RenderOutline(graphics);
                    graphics.RestoreState(oldGraphicsState);
                }
            }
        }
    #endregion

        #region IProcessUnit
        /// <summary>
        /// Builds a ParameterList element in the node's own document and adds the tag, type,
        /// temperature, pressure and energy balance. The thermal, dimension, bulk, weather and
        /// reaction objects then add their own children, and the finished element is attached to
        /// node last.
        /// </summary>
        public void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            XmlElement processData = node.OwnerDocument.CreateElement("ParameterList");
            CycadXml xml = new CycadXml();
            xml.AppendXmlNode(processData, "EquipmentTag", equipmentTag);
            // Uses the processType field, which holds whatever the last get or set of ProcessType
            // left.
            xml.AppendXmlNode(processData, "Type", processType);
            xml.AppendXmlParameterNode(processData, "Temperature", Temperature.Temperature, Temperature.Unit);
            xml.AppendXmlParameterNode(processData, "Pressure", Pressure.Pressure, Pressure.Unit);
            xml.AppendXmlParameterNode(processData, "Energy Balance", EnergyBalance.ToString(), "");
            thermalParameters.XmlHeapThermalParameters(processData, doc);
            heapDimensions.XmlHeapDimensions(processData, doc);
            heapBulkProperties.XmlheapBulkProperties(processData, doc);
            weatherConditions.XmlDailyWeatherConditions(processData, doc);

            reactionExtList.XmlWriteReactions(processData);
            node.AppendChild(processData);
        }
        //IProcessUnitResults Interface implementation
        public int EquipmentList(int row, int col, SheetView shv)
        {
            // Fills ten cells in the given row, from col+1 to col+10: type, temperature, pressure,
            // volume, design volume, material, mass in, mass out, difference and heat duty. It
            // returns the row unchanged.
            int c = col;
            int r = row;
            c++;
            // An empty type is replaced with processType and stored in the field, so later reports
            // and the design criteria sheet show it too.
            if (equipmentType == "")
            {
                equipmentType = processType;
            }
            shv.Cells[r, c].Text = equipmentType;
            c++;
            shv.Cells[r, c].Text = Temperature.Temperature + ", " + Temperature.Unit;
            c++;
            shv.Cells[r, c].Text = Pressure.Pressure + ", " + Pressure.Unit;
            c++;
            shv.Cells[r, c].Text = VolumeToUnit();
            c++;
            shv.Cells[r, c].Text = VolumeDesignToUnit();
            c++;
            shv.Cells[r, c].Text = MaterialsOfConstruction.ToString();
            double massIn = 0;
            double massOut = 0;
            // A single number cell type with four decimal places is shared by the three mass
            // columns.
            NumberCellType ncType1 = new NumberCellType();
            ncType1.DecimalPlaces = 4;
            c++;
            // The difference column is mass out minus mass in, e.g. 10.0 in and 9.5 out gives -0.5.
            massIn = MassToUnit();
            shv.Cells[r, c].Value = MassToUnit();
            shv.Cells[r, c].CellType = ncType1;
            c++;
            massOut = MassFromUnit();
            shv.Cells[r, c].Value = massOut;
            shv.Cells[r, c].CellType = ncType1;
            c++;
            shv.Cells[r, c].Value = massOut - massIn;
            shv.Cells[r, c].CellType = ncType1;
            c++;
            shv.Cells[r, c].Text = heatTransferDuty.EnergyRate + " " + heatTransferDuty.Unit;
            return r;
        }

        /// <summary>
        /// Each helper below creates a new MassAndEnergyFlowsProcessUnit and passes this unit to
        /// it.
        /// </summary>
        private double MassToUnit()
        {
            MassAndEnergyFlowsProcessUnit me = new MassAndEnergyFlowsProcessUnit();
            return me.MassToUnit(this);
        }
        private double MassFromUnit()
        {
            MassAndEnergyFlowsProcessUnit mt = new MassAndEnergyFlowsProcessUnit();
            return mt.MassFromUnit(this);
        }
        /// <summary>
        /// The volume is formatted with two decimals and followed by the stream volume units; for
        /// example, 3.14159 becomes "3.14" followed by ", " and the units.
        /// </summary>
        private string VolumeToUnit()
        {
            MassAndEnergyFlowsProcessUnit mt = new MassAndEnergyFlowsProcessUnit();
            int DECIMALS = 2;
            string format1 = "{0:f" + DECIMALS.ToString() + "}";
            double volume = mt.VolumeToUnit(this);
            string volumeUnits = mt.ProcessStreamVolumeUnits();
            return string.Format(format1, volume) + ", " + volumeUnits;
        }
        private string VolumeDesignToUnit()
        {
            MassAndEnergyFlowsProcessUnit me = new MassAndEnergyFlowsProcessUnit();
            int DECIMALS = 2;
            string format1 = "{0:f" + DECIMALS.ToString() + "}";
            double volume = me.VolumeDesignToUnit(this);
            string volumeUnits = me.ProcessStreamVolumeUnits();
            return string.Format(format1, volume) + ", " + volumeUnits;
        }

        /// <summary>
        /// Writes three sections: Equipment, Operating Conditions and Mass Balance, each with an
        /// underlined heading. Labels go in column 1, values in column 3 and units in column 4. It
        /// returns the next free row after the reactions.
        /// </summary>
        public int ProcessDesignCriteria(int row, SheetView pdc)
        {
            // Tracing row = 10: the Equipment heading goes at 12, Type at 13, Number of units at
            // 14 and Materials at 15. Operating Conditions starts at 17 with Temperature at 18 and
            // Pressure at 19. Mass Balance starts at 21, with Evaporation Rate at 22 when it is
            // listed.
            int r = 0;
            r = row;
            r++;
            r++;
            pdc.Cells[r, 1].Font = new Font("Arial", 8, FontStyle.Underline);
            pdc.Cells[r, 1].Text = "Equipment";
            r++;
            pdc.Cells[r, 1].Text = "Type";
            pdc.Cells[r, 3].Text = equipmentType;
            r++;
            pdc.Cells[r, 1].Text = "Number of units";
            pdc.Cells[r, 3].Text = numberOf.ToString();
            r++;
            pdc.Cells[r, 1].Text = "Materials Of Construction";
            pdc.Cells[r, 3].Text = MaterialsOfConstruction.ToString();
            r++;
            r++;
            pdc.Cells[r, 1].Font = new Font("Arial", 8, FontStyle.Underline);
            pdc.Cells[r, 1].Text = "Operating Conditions";
            r++;
            pdc.Cells[r, 1].Text = "Temperature";
            pdc.Cells[r, 3].Text = Temperature.Temperature;
            pdc.Cells[r, 4].Text = Temperature.Unit;
            r++;
            pdc.Cells[r, 1].Text = "Pressure";
            pdc.Cells[r, 3].Text = Pressure.Pressure;
            pdc.Cells[r, 4].Text = Pressure.Unit;
            r++;
            r++;
            pdc.Cells[r, 1].Font = new Font("Arial", 8, FontStyle.Underline);
            pdc.Cells[r, 1].Text = "Mass Balance";
            double ev;
            // Text that cannot be parsed leaves ev at zero, so the evaporation row is omitted both
            // for a zero rate and for unreadable text.
            double.TryParse(evaporationRate.EvaporationRate, out ev);
            if (ev != 0)
            {
                r++;
                pdc.Cells[r, 1].Text = "Evaporation Rate";
                pdc.Cells[r, 3].Text = evaporationRate.EvaporationRate;
                pdc.Cells[r, 4].Text = evaporationRate.Unit;
            }
            // Right-aligns the value and unit columns for every row written so far, from the
            // starting row to the last row of this section.
            for (int i = row; i <= r; i++)
            {
                pdc.Cells[i, 3].HorizontalAlignment = CellHorizontalAlignment.Right;
                pdc.Cells[i, 4].HorizontalAlignment = CellHorizontalAlignment.Right;
            }
            // WriteReactionsPDC continues writing from the current row and returns the last row it
            // used; one more row is added before returning.
            r = reactionExtList.WriteReactionsPDC(r,pdc, reactionExtList.ReactionList);
            r++;
            return r;
        }
        #endregion
    }
}
