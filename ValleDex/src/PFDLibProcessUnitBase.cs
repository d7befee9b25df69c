using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

using System.ComponentModel;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace ValleDex
{
    /// <summary>
    /// Base type for the process units that are placed on a process flow diagram.
    /// </summary>
    /// <remarks>
    /// For serialization, the implementation of a non-abstract class must materialize the
    /// (de-)serialization services and override the appropriate <see cref="Element.Serialize"/>
    /// /<see cref="SerializeObjectInfo"/> methods (or
    /// <see cref="Element.Deserialize"/>/<see cref="DeserializeObjectInfo"/> respectively).
    /// </remarks>
    public class PFDLibProcessUnitBase : PFDLibTagBase, IXmlProcessUnitResults, IProcessUnit, IProcessUnitDynamic, IProcessUnitResults, IReactor
      ,IVolume,IDataPointContainer,IDesignPointContainer ,IEvaporationRate,IEquipmentCode,IXmlProcessUnitVerbose
    {
        
        #region Protected Or Private Data
        private bool bypass;
        /// <summary>
        /// Design point collection. The public constructor creates it and seeds it with designpt.
        /// The archive constructor leaves it null, and DeserializeObjectInfo creates it on first
        /// use.
        /// </summary>
        private ConnectionPointCollection designPoints;
        /// <summary>
        /// Controller point collection. After the archive constructor it is null, and
        /// DeserializeObjectInfo creates it only when the stored count is above zero, so code
        /// reading ControllerPoints may see null.
        /// </summary>
        private ConnectionPointCollection controllerPoints;
        /// <summary>
        /// Data point collection. It follows the same rule as controllerPoints: it is seeded by the
        /// public constructor, or created during loading only for a positive stored count.
        /// </summary>
        private ConnectionPointCollection dataPoints;

        /// <summary>
        /// -1 is the value before anything assigns an ID through ProcessUnitID or loads one from
        /// the archive.
        /// </summary>
        private int processUnitID = -1;
        /// <summary>
        /// Cached type token. XmlProcessUnit, the verbose writer, EquipmentList and
        /// ProcessDesignCriteria read this field directly rather than the ProcessType getter, so it
        /// stays empty until the getter, FriendlyTypeName, the setter or deserialization has filled
        /// it.
        /// </summary>
        private string processType = "";
        private eDesignMode designMode = eDesignMode.Rating;
        /// <summary>
        /// Older motor power object. It is the first object written and read in this class's
        /// archive block, while the MotorPower property works on motorPowerNew instead.
        /// </summary>
        private PowerAndUnit motorPowerOld = new PowerAndUnit();
        public MotorPowerAndUnit motorPowerNew = new MotorPowerAndUnit();
        /// <summary>
        /// Number of equipment items the symbol stands for. It is archived as an int, copied by
        /// CloneInternals and printed on the design-criteria sheet.
        /// </summary>
        private int numberOf = 1;
        private TemperatureAndUnit temperature = new TemperatureAndUnit();
        private PressureAndUnit pressure = new PressureAndUnit();
        /// <summary>
        /// Isothermal by default. The archive stores it as an int, while XML stores its enum name,
        /// which ReadEnergyBalance maps back only for the two names it tests.
        /// </summary>
        private eEnergyBalance energyBalance = eEnergyBalance.Isothermal;
        private ValueAndPercentage gearboxEfficiency = new ValueAndPercentage();
        /// <summary>
        /// Heat duty shown in XML output, the equipment list and the archive. The verbose reader
        /// sets its EnergyRate from a HeatDuty node directly under ParameterList, and may then
        /// override it from EnergyBalanceList.
        /// </summary>
        private EnergyRateAndUnit heatTransferDuty = new EnergyRateAndUnit();
        private EnergyRateAndUnit heatLoss = new EnergyRateAndUnit();
        private TemperatureAndUnit heatTransferDeltaT = new TemperatureAndUnit();
        //**********************************************************
        private eVesselMaterialsOfConstruction materialsOfConstruction =
            eVesselMaterialsOfConstruction.MildSteel;
        private VolumeAndUnit volume = new VolumeAndUnit();
        /// <summary>
        /// Design factor behind DesignFactor, 1.0 by default. It belongs to the newest archived
        /// block together with availability and run_time.
        /// </summary>
        private double design_factor = 1.0;
        /// <summary>
        /// Availability starts as the text "100.0" and is read back only from files newer than
        /// 2.0.0.11.
        /// </summary>
        private ValueAndPercentage availability = new ValueAndPercentage("100.0");
        /// <summary>
        /// Run time starts at 24.0 hr. ProcessRunTime raises its change events under the name
        /// RunTime rather than the property name.
        /// </summary>
        private TimeAndUnit run_time = new TimeAndUnit("24.0", "hr");
        private EvaporationRateAndUnit evaporationRate = new EvaporationRateAndUnit();
        /// <summary>
        /// Inlet and outlet mass-balance streams. Both are archived and cloned, and MBStreamIn and
        /// MBStreamOut expose them without change events.
        /// </summary>
        private MassBalanceStream mbStreamIn= new MassBalanceStream();
        private MassBalanceStream mbStreamOut = new MassBalanceStream();
        /// <summary>
        /// Energy-loss object behind HeatLoss. The XML writers hand it to a separate EnergyLoss
        /// instance that writes it into EnergyBalanceList.
        /// </summary>
        private EnergyLoss heatloss = new EnergyLoss();
        //**********************************************************
        private Shaftwork shaftWork = new Shaftwork();
        /// <summary>
        /// Free text behind Performance. SerializeObjectInfo and the XML writers here do not write
        /// it.
        /// </summary>
        private string performance = "";
        /// <summary>
        /// Fixed text returned by the read-only Reactions property, which carries the reaction
        /// editor attribute for the property grid.
        /// </summary>
        private string reactions = "Reactions";
        /// <summary>
        /// Reactor model behind ReactorModel. It is held in memory only: neither the archive,
        /// CloneInternals nor the XML code in this class reads or writes it.
        /// </summary>
        private eReactorModel reactorModel = eReactorModel.CSTR;
        /// <summary>
        /// Component list. OnAddToDiagram gives the same list instance to designpt and datapt.
        /// </summary>
        private ArrayList componentsList = new ArrayList();
        /// <summary>
        /// Selected list behind SelectedList. Its changes are announced under the name Selected.
        /// </summary>
        private ArrayList selectedList = new ArrayList();

        /// <summary>
        /// Default inlet, a plug at the left centre. OnAddToDiagram adds it only when the unit has
        /// no connection points at all.
        /// </summary>
        public ConnectionPoint input1 = new ConnectionPoint(
            ConnectionPointType.PlugPoint, ElementPointPositionType.CenterLeft, "Inlet");
        /// <summary>
        /// Default outlet, a socket at the right centre. OnAddToDiagram limits it to one connection
        /// unless the unit is a splitter or distributor.
        /// </summary>
        public ConnectionPoint output1 = new ConnectionPoint(
            ConnectionPointType.SocketPoint, ElementPointPositionType.CenterRight, "Outlet");
        /// <summary>
        /// Design point, created at the centre; OnAddToDiagram later shifts it up. It is written
        /// singly to the archive and appended to designPoints on load.
        /// </summary>
        public DesignPoint designpt = new DesignPoint(
           ConnectionPointType.PlugPoint, ElementPointPositionType.Center, "Design Point");
        /// <summary>
        /// Default controller point. The public constructor puts it into controllerPoints, but
        /// OnAddToDiagram does not add it to ConnectionPoints.
        /// </summary>
        private ControllerPoint controllerPoint = new ControllerPoint(
          ConnectionPointType.PlugPoint, ElementPointPositionType.CenterRight, "Control Point");
        /// <summary>
        /// Data point, created at the centre; OnAddToDiagram later shifts it down. On load a null
        /// result is replaced by a left-centre socket point.
        /// </summary>
        public DataPoint datapt = new DataPoint(
           ConnectionPointType.PlugPoint, ElementPointPositionType.Center, "Data Point");
        /// <summary>
        /// Whether the unit is calculated. It is exposed by Active, archived as a bool and copied
        /// by CloneInternals.
        /// </summary>
        private bool active = true;
        /// <summary>
        /// Reaction list. It is archived, cloned, written to XML by XmlWriteReactions, and rendered
        /// by ProcessDesignCriteria through WriteReactionsPDC.
        /// </summary>
        private ReactionExtList reactionExtList = new ReactionExtList();

        #endregion

        #region Constructors, destructors & Object IO

        /// <summary>
        /// Creator.
        /// </summary>
        public PFDLibProcessUnitBase()
        {
            // Each collection is created with this unit as its owner and receives its single
            // default point only if it comes back empty.
            designPoints = new ConnectionPointCollection(this);
            // This test reads the virtual DesignPoints property rather than the field. In C# a
            // subclass override runs here before the subclass constructor body has executed.
            if (DesignPoints.Count == 0)
            {
                designPoints.Add(designpt);
            }
            // The controller collection is seeded with controllerPoint the same way, so a new unit
            // starts with one controller point.
            controllerPoints = new ConnectionPointCollection(this);
            if (controllerPoints.Count == 0)
            {
                controllerPoints.Add(controllerPoint);
            }

            // The data collection is seeded with datapt. The test reads the virtual Datapoints
            // property, as the design test does.
            dataPoints = new ConnectionPointCollection(this);
            if (Datapoints.Count == 0)
            {
                dataPoints.Add(datapt);
            }

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected PFDLibProcessUnitBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
            
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written before this class's version stamp, so the reader must call the
            // base before ReadVersion.
            base.SerializeObjectInfo(archive);

            // Write version 2.0.0.12 of this class.
            archive.WriteVersion(2, 0, 0, 12);
            // Each field below is read back in exactly this order by DeserializeObjectInfo;
            // adding, removing or reordering a write breaks loading of every file saved with this
            // layout.
            archive.WriteObject(motorPowerOld);//motor power
            archive.WriteObject(temperature);
            archive.WriteObject(pressure);
            archive.WriteObject(gearboxEfficiency);
            archive.Write((int)energyBalance);  // eEnergyBalance
            archive.Write((int)designMode);
            archive.Write(processUnitID);
            archive.Write(processType);
            archive.WriteObject(heatTransferDuty);
            archive.Write((int)materialsOfConstruction);
            // Only the single design point is stored, not designPoints itself. The reader rebuilds
            // the collection by appending this object.
            archive.WriteObject(designpt);//design point
            // A null collection is stored as a count of zero, so the reader still finds an int
            // here. For example, two data points give the int 2 followed by two objects.
            if (dataPoints == null)
            {
                archive.Write(0);
            }
            else
            {
                archive.Write(dataPoints.Count);
                for (int i = 0; i < dataPoints.Count; i++)
                {
                    // The as cast turns an entry that is not a DataPoint into null before
                    // WriteObject, which keeps the object count equal to the written count.
                    archive.WriteObject(dataPoints[i] as DataPoint);
                }
            }
            // datapt is written once more on its own after the list, even when it is also one of
            // the listed entries.
            archive.WriteObject(datapt);//data point
            if (controllerPoints == null)
            {
                archive.Write(0);
            }
            else
            {
                // The controller list uses the same count-then-objects layout, and a null
                // collection is again stored as zero.
                archive.Write(controllerPoints.Count);
                for (int i = 0; i < controllerPoints.Count; i++)
                {
                    archive.WriteObject(controllerPoints[i] as ControllerPoint);
                }
            }
            // The standalone controller point follows its list, as datapt follows the data list.
            archive.WriteObject(controllerPoint);
            archive.WriteObject(heatloss);
            archive.WriteObject(shaftWork);
            // numberOf and active are written as plain values between the object entries, so their
            // position in the sequence matters as much as the objects'.
            archive.Write(numberOf);
            archive.Write(active);
            archive.WriteObject(reactionExtList);
            //Mass balance stream for equipment............
            archive.WriteObject(mbStreamIn);
            archive.WriteObject(mbStreamOut);

            // Everything from here on is version-gated on read. For example, volume is read only
            // when the stored version is newer than 2.0.0.7.
            archive.WriteObject(volume);
            archive.WriteObject(evaporationRate);
            archive.WriteObject(motorPowerNew);
            archive.Write(bypass);

            //Calculation Tab.........................
            archive.Write(design_factor);
            // availability and run_time follow design_factor and close this class's block.
            archive.WriteObject(availability);
            archive.WriteObject(run_time);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // The base block must be consumed first, because the base writer put its data ahead of
            // this class's version stamp.
            base.DeserializeObjectInfo(archive);

            // Read version 2.0.0.12 of this class.
            int objVersion = archive.ReadVersion(2, 0, 0, 12);
            // These reads mirror the writes one for one. Each as cast yields null if the object
            // read is of another type.
            motorPowerOld = archive.ReadObject() as PowerAndUnit;
            temperature = archive.ReadObject() as TemperatureAndUnit;
            pressure = archive.ReadObject() as PressureAndUnit;
            gearboxEfficiency = archive.ReadObject() as ValueAndPercentage;
            // C# accepts any int in an enum cast, so the stored number comes back as it was
            // written, even one with no named member.
            energyBalance = (eEnergyBalance)archive.ReadInt32();  // eEnergyBalance
            designMode = (eDesignMode)archive.ReadInt32();
            processUnitID = archive.ReadInt32();
            processType = archive.ReadString();
            heatTransferDuty = archive.ReadObject() as EnergyRateAndUnit;
            materialsOfConstruction = (eVesselMaterialsOfConstruction)archive.ReadInt32();
            // dataCount is reused as the counter for both the data list and the controller list.
            int dataCount = 0;
            // The design point is added to designPoints without clearing it first, so any point
            // already in the collection stays alongside the loaded one.
            designpt = archive.ReadObject() as DesignPoint;
            // A unit built by the archive constructor reaches this point with designPoints still
            // null.
            if (designPoints == null) //sets up a plug point.
            {
                designPoints = new ConnectionPointCollection(this);
            }
            // The loaded design point is appended even if it is null, because the as cast gave no
            // DesignPoint.
            designPoints.Add(designpt);

            //Now the data points
            dataCount = 0;
            // The count written by SerializeObjectInfo is followed by that many DataPoint objects;
            // they must all be consumed even when nothing is added, or every later read goes out
            // of step.
            dataCount = archive.ReadInt32();
            // The collection is created only when objects follow. With a count of zero no reads
            // are needed, so dataPoints can stay null.
            if ((dataPoints == null) && (dataCount > 0)) // sets up data points for controllers that have multiple data points.
            {
                dataPoints = new ConnectionPointCollection(this);
            }
            // For a unit built by the public constructor the collection already holds the seeded
            // datapt, and loaded points are appended after it.
            if (dataPoints != null)
            {
                for (int i = 0; i < dataCount; i++)
                {
                    // datapt is overwritten on each pass, but the single DataPoint read after the
                    // loop replaces it, so the loop's last value does not survive.
                    datapt = archive.ReadObject() as DataPoint;
                    if (dataPoints != null)
                    {
                        dataPoints.Add(datapt);
                    }


                }

            }

            // This is the separately written datapt, not one of the collection entries; a null
            // result is replaced by a fresh socket point on the left so later code can dereference
            // it.
            datapt = archive.ReadObject() as DataPoint;
            // A null result comes from an as cast that found no DataPoint. The replacement is a
            // socket at the left centre, while the field initializer uses a plug at the centre.
            if (datapt == null)
            {
                datapt = new DataPoint(ConnectionPointType.SocketPoint, ElementPointPositionType.CenterLeft);
            }
            
            //Now the Control Input points
            dataCount = 0;
            // The controller point list has the same layout as the data point list: a count
            // followed by that many ControllerPoint objects.
            dataCount = archive.ReadInt32();
            // The same create-only-if-needed rule applies to controllerPoints, so it can stay null
            // after loading a zero count.
            if ((controllerPoints == null) && (dataCount > 0)) // sets up data points for controllers that have multiple data points.
            {
                controllerPoints = new ConnectionPointCollection(this);
            }
            if (controllerPoints != null)
            {
                for (int i = 0; i < dataCount; i++)
                {
                    // Every stored controller point is read, even those the as cast turns into
                    // null, so the stream stays aligned.
                    controllerPoint = archive.ReadObject() as ControllerPoint;
                    if (controllerPoints != null)
                    {
                        controllerPoints.Add(controllerPoint);
                    }
                }
            }
            // The standalone controllerPoint is stored after the list and replaces whatever the
            // loop left in the field.
            controllerPoint = archive.ReadObject() as ControllerPoint;
            // The next values are unconditional, so every version this reader accepts must contain
            // them.
            heatloss = archive.ReadObject() as EnergyLoss;
            shaftWork = archive.ReadObject() as Shaftwork;
            numberOf = archive.ReadInt32();
            active = archive.ReadBoolean();
            reactionExtList = archive.ReadObject() as ReactionExtList;
            //Mass balance stream..................
            mbStreamIn = archive.ReadObject() as MassBalanceStream;
            mbStreamOut = archive.ReadObject() as MassBalanceStream;
            if (objVersion > DottedVersion.BuildVersion(2, 0, 0, 7))
            {
               volume = archive.ReadObject() as VolumeAndUnit;
            }
            if (objVersion > DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                evaporationRate = archive.ReadObject() as EvaporationRateAndUnit;
            }
            if (objVersion > DottedVersion.BuildVersion(2, 0, 0, 9))
            {
                motorPowerNew = archive.ReadObject() as MotorPowerAndUnit;
            }
            if (objVersion > DottedVersion.BuildVersion(2, 0, 0, 10))
            {
                bypass = archive.ReadBoolean();
            }
            // These three values were written together under the Calculation tab, so they must be
            // read together or not at all.
            if (objVersion > DottedVersion.BuildVersion(2, 0, 0, 11))
            {
                design_factor = archive.ReadDouble();
                availability=archive.ReadObject() as ValueAndPercentage;
                run_time = archive.ReadObject() as TimeAndUnit;
            }
        }

        /// <summary>
        /// Copies operating data into the clone; most reference-type members, including
        /// heatTransferDuty, are cloned so the copy can be edited independently.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Base copying runs first; this method then overwrites the listed members on the copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // The type test lets this step serve derived clones. A copy of another type gets only
            // the base work. Members not assigned below, such as the point collections, bypass,
            // design_factor, availability and run_time, are left as the incoming copy holds them.
            if (shallowCopy is PFDLibProcessUnitBase)
            {
                (shallowCopy as PFDLibProcessUnitBase).Style = Style.Clone() as Style;
                (shallowCopy as PFDLibProcessUnitBase).Text = this.Text;

                (shallowCopy as PFDLibProcessUnitBase).temperature =
                    temperature.Clone() as TemperatureAndUnit;
                (shallowCopy as PFDLibProcessUnitBase).pressure =
                    pressure.Clone() as PressureAndUnit;
                (shallowCopy as PFDLibProcessUnitBase).energyBalance = this.energyBalance;
                (shallowCopy as PFDLibProcessUnitBase).designMode = this.designMode;
                (shallowCopy as PFDLibProcessUnitBase).processType = this.processType;
                (shallowCopy as PFDLibProcessUnitBase).heatTransferDuty =
                    heatTransferDuty.Clone() as EnergyRateAndUnit;
                (shallowCopy as PFDLibProcessUnitBase).HeatLoss =
                             heatloss.Clone() as EnergyLoss;
                (shallowCopy as PFDLibProcessUnitBase).mbStreamIn = MBStreamIn.Clone() as MassBalanceStream;
                (shallowCopy as PFDLibProcessUnitBase).mbStreamOut = MBStreamOut.Clone() as MassBalanceStream;
                (shallowCopy as PFDLibProcessUnitBase).motorPowerOld =
                    motorPowerOld.Clone() as PowerAndUnit;
                (shallowCopy as PFDLibProcessUnitBase).gearboxEfficiency =
                    gearboxEfficiency.Clone() as ValueAndPercentage;
                (shallowCopy as PFDLibProcessUnitBase).materialsOfConstruction =
                    this.materialsOfConstruction;
                (shallowCopy as PFDLibProcessUnitBase).shaftWork =
                    shaftWork.Clone() as Shaftwork;
                (shallowCopy as PFDLibProcessUnitBase).numberOf =
                    this.numberOf;
                (shallowCopy as PFDLibProcessUnitBase).active =
                    this.active;
                (shallowCopy as PFDLibProcessUnitBase).reactionExtList =
                    reactionExtList.Clone() as ReactionExtList;
               
                (shallowCopy as PFDLibProcessUnitBase).volume =
                    volume.Clone() as VolumeAndUnit;
                (shallowCopy as PFDLibProcessUnitBase).evaporationRate =
                    evaporationRate.Clone() as EvaporationRateAndUnit;
                (shallowCopy as PFDLibProcessUnitBase).motorPowerNew =
                    motorPowerNew.Clone() as MotorPowerAndUnit;
            }
        }

        /// <summary>
        /// Points the child value objects back at this unit as their parent; derived classes that
        /// add such members can extend this.
        /// </summary>
        public virtual void AssignPaternity()
        {
            // Five children are given this unit as parent. shaftWork, heatloss, heatTransferDuty
            // and the other value objects are not touched here.
            this.EquipmentDescriptionAndType.Parent = this;
            this.EquipmentTagAndPosition.Parent = this;
            this.pressure.Parent = this;
            this.temperature.Parent = this;
            this.volume.Parent = this;
        }

        /// <summary>
        /// Sets FromConvert on the same set of child objects that AssignPaternity covers;
        /// XmlProcessUnitReadVerbose sets it to true before loading and to false afterwards.
        /// </summary>
        public virtual void CanUndo(bool fromConvert)
        {
            // Each call simply overwrites the flag. There is no nesting count, so a false from one
            // caller clears a true set by another.
            this.EquipmentDescriptionAndType.FromConvert = fromConvert;
            this.EquipmentTagAndPosition.FromConvert = fromConvert;
            this.pressure.FromConvert = fromConvert;
            this.temperature.FromConvert = fromConvert;
            this.volume.FromConvert = fromConvert;
        }
        #endregion

        /// <summary>
        /// The new modifier hides the base property to attach property-grid attributes; the getter
        /// returns the base collection unchanged.
        /// </summary>
        [CycadElement]
        [Description("Sets the values for the Connection Points.")]
        [Category("Process Unit")]
        [InvalidateOnChanged(true)]
        public new ConnectionPointCollection ConnectionPoints
        {
            get { return base.ConnectionPoints; }
        }

        #region Public Properties

        [CycadElement]
        [Category("Process Unit")]
        [Description("The number of pieces of equipment that is represented by this symbol.")]
        public virtual int NumberOf
        {
            get { return numberOf; }
            set
            {
                // There is no equality test, so assigning the current number still raises both
                // events.
                RaisePropertyChangingEvent("NumberOf");
                numberOf = value;
                RaisePropertyChangedEvent("NumberOf");
            }
        }

        [Browsable(false)]
        public virtual string EquipmentCode
        {
            // Fixed equipment code for this base type; it is virtual so derived units can supply
            // their own.
            get { return "PRC"; }
        }

        [Browsable(false)]
        public override string FriendlyTypeName
        {
            // This goes through the ProcessType getter, so reading the friendly name also
            // refreshes the processType field.
            get { return ProcessType; }
        }

        [Browsable(false)]
        public DesignPoint DesignPoint
        {
            get { return designpt; }
            set
            {
                // Only the field is replaced. An earlier instance already placed in designPoints
                // or ConnectionPoints stays there.
                if (designpt != value)
                {
                    designpt = value;
                }
            }
        }

        [Category("Process Unit")]
        public virtual ConnectionPointCollection DesignPoints
        {
            get { return designPoints; }
            set
            {
                // Replacing any of the point collections raises no change events, unlike the value
                // properties further down.
                if (designPoints != value)
                {
                    designPoints = value;
                }
            }
        }

        [Category("Process Unit")]
        public virtual ConnectionPointCollection ControllerPoints
        {
            get { return controllerPoints; }
            set
            {
                // A replaced collection is not re-seeded with controllerPoint.
                if (controllerPoints != value)
                {
                    controllerPoints = value;
                }
            }
        }
        [Browsable(false)]
        public ControllerPoint ControllerPoint
        {
            get { return controllerPoint; }
            set
            {
                // As with DesignPoint, only the field changes; the old point remains in whatever
                // collection holds it.
                if (controllerPoint != value)
                {
                    controllerPoint = value;
                }
            }
        }

        [Category("Process Unit")]
        public virtual ConnectionPointCollection Datapoints
        {
            get { return dataPoints; }
            set
            {
                // Setting null here is possible, and SerializeObjectInfo then stores a count of
                // zero.
                if (dataPoints != value)
                {
                    dataPoints = value;
                }
            }
        }
        [Browsable(false)]
        public DataPoint Datapoint
        {
            get { return datapt; }
            set
            {
                // Changing this field affects what SerializeObjectInfo writes as the standalone
                // data point, but it does not alter dataPoints.
                if (datapt != value)
                {
                    datapt = value;
                }
            }
        }

        [Category("EnergyBalance")]
        [CycadElement]
        public virtual EnergyLoss HeatLoss
        {
            get { return heatloss; }
            set
            {
                // The events are raised only when a different object is assigned, and they use the
                // single-argument form.
                if (heatloss != value)
                {
                    RaisePropertyChangingEvent("HeatLoss");
                    heatloss = value;
                    RaisePropertyChangedEvent("HeatLoss");
                }
            }
        }

        [Category("EnergyBalance")]
        [CycadElement]
        [Description("Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring).")]
        public virtual Shaftwork ShaftWork
        {
            get { return shaftWork; }
            set
            {
                // Same pattern as HeatLoss: the events are raised only when a different object is
                // assigned.
                if (shaftWork != value)
                {
                    RaisePropertyChangingEvent("ShaftWork");
                    shaftWork = value;
                    RaisePropertyChangedEvent("ShaftWork");
                }
            }
        }

        public MotorPowerAndUnit MotorPower
        {
            get { return motorPowerNew; }
            set
            {
                if (motorPowerNew != value)
                {
                    // The two-argument event form is used here and by Volume, Temperature,
                    // Pressure, MaterialsOfConstruction and Bypass; the single-argument form is
                    // used elsewhere.
                    RaisePropertyChangingEvent("MotorPower", true);
                    motorPowerNew = value;
                    RaisePropertyChangedEvent("MotorPower", true);

                }

            }
        }
        #region Volume

        [Category("Calculation")]
        [Description("Total Volume")] //For Pbu Inspector
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]
        public virtual VolumeAndUnit Volume
        {
            get { return volume; }
            set
            {
                if (volume != value)
                {
                    // The Volume object is replaced as a whole. AssignPaternity must run again for
                    // the new object to get this unit as its parent.
                    RaisePropertyChangingEvent("Volume", true);
                    volume = value;
                    RaisePropertyChangedEvent("Volume", true);
                }
            }
        }
        #endregion
        [Category("Calculation")]
        [Description("Set the rate of evaporation of solution from the unit.")]
        [CycadElement]
        public virtual EvaporationRateAndUnit EvaporationRate
        {
            get { return evaporationRate; }
            set
            {
                if (evaporationRate != value)
                {
                    // The events are raised only on a different object, using the single-argument
                    // form.
                    RaisePropertyChangingEvent("EvaporationRate");
                    evaporationRate = value;
                    RaisePropertyChangedEvent("EvaporationRate");
                }
            }
        }

        #region Calculation Properties

        [Category("Process Unit")]
        [Browsable(false)]
        public ArrayList ComponentsList
        {
            get { return componentsList; }
            // The setter raises no events and does not update designpt or datapt.
            set { componentsList = value; }
        }
        [Browsable(false)]
        public ArrayList SelectedList
        {
            get
            {
                // Both branches return the field's value, so a null list is returned as null.
                if (selectedList != null)
                {
                    return selectedList;
                }
                return null;
            }
            set
            {
                if (selectedList != value)
                {
                    // Change events use the name Selected rather than SelectedList.
                    RaisePropertyChangingEvent("Selected", true);
                    selectedList = value;
                    RaisePropertyChangedEvent("Selected", true);
                }
            }
        }

        [XmlIgnore]
        [Category("Calculation")]
        [Description("Reactions Property Editor")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        [Editor(typeof(UIReactionEventEditor),
            typeof(UITypeEditor))]
        public virtual string Reactions
        {
            // The text is fixed, and the property has no setter.
            get { return reactions; }
        }
        [Browsable(false)]
       
        public virtual ReactionExtList ReactionList
        {
            // Both paths return the field, null included.
            get { if (reactionExtList != null) { return reactionExtList; } return null; }
            set
            {
                if (reactionExtList != value)
                {
                    // The collection-changing pair of events is raised with this unit as the
                    // sender.
                    RaiseXmlCollectionChangingEvent(this, "ReactionList");
                    reactionExtList = value;
                    RaiseXmlCollectionChangedEvent(this, "ReactionList");
                }
            }
        }

        [Category("Reactions")]
        [Description("Gets or sets the ProcessUnitID value.")]
        public eReactorModel ReactorModel
        {
            get { return reactorModel; }
            set
            {
                // No events are raised, and no other member of this class reads the value.
                if (reactorModel != value)
                {
                    reactorModel = value;
                }
            }
        }

        [Category("Process Unit")]
        [ReadOnly(true)]
        [Description("The ProcessUnitID value, which is set automatically")]
        [CycadElement]
        public int ProcessUnitID
        {
            // Read-only in the property grid but settable from code; the value is archived as an
            // int.
            get { return processUnitID; }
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
        [CycadElement]
        public string ProcessType
        {
            get
            {
                // The type name is taken from ToString, split on '.', and the second token is
                // used; a name with no '.' throws IndexOutOfRange, and with more than one '.' only
                // the middle part is kept.
                string complexStr = ToString();
                // The new array is discarded, because Split returns its own array. If ToString
                // gives a default type name such as "ValleDex.PFDLibProcessUnitBase", the tokens
                // are "ValleDex" and "PFDLibProcessUnitBase".
                String [] tokens=new String[2];
                tokens=complexStr.Split('.');
                // The getter writes the derived name into processType, so anything set through the
                // setter is replaced by the next read.
                processType = tokens[1];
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

        [Description("Set whether the unit is to be calculated.")]
        [CycadElement]
        [Category("Calculation")]
        public bool Active
        {
            get { return active; }
            set
            {
                if (active != value)
                {
                    // The events are raised only when the flag actually changes.
                    RaisePropertyChangingEvent("Active");
                    active = value;
                    RaisePropertyChangedEvent("Active");
                }
            }
        }

        [Category("Calculation")]
        [Description("Design factor for sizing calculations.")]
        public virtual double DesignFactor
        {
            get { return design_factor; }
            set
            {
                // The events are raised only when the value changes; an equal double is not
                // reported.
                if (design_factor != value)
                {
                    RaisePropertyChangingEvent("DesignFactor");
                    design_factor = value;
                    RaisePropertyChangedEvent("DesignFactor");
                }
            }
        }

        [Category("Calculation")]
        [Description("Process availability.")]
        public virtual ValueAndPercentage ProcessAvailability
        {
            get { return availability; }
            set
            {
                if (availability != value)
                {
                    // The events use the property name ProcessAvailability, while the archive
                    // groups this value with design_factor and run_time.
                    RaisePropertyChangingEvent("ProcessAvailability");
                    availability = value;
                    RaisePropertyChangedEvent("ProcessAvailability");
                }
            }
        }

        [Category("Calculation")]
        [Description("The amout of time in every 24 hrs that this unit is operational.")]
        public virtual TimeAndUnit ProcessRunTime
        {
            get { return run_time; }
            set
            {
                if (run_time != value)
                {
                    // The event name RunTime differs from the property name ProcessRunTime, so
                    // listeners must use RunTime.
                    RaisePropertyChangingEvent("RunTime");
                    run_time = value;
                    RaisePropertyChangedEvent("RunTime");
                }
            }
        }

        /// <summary>
        /// Design Mode.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the calculation mode.")]
        public eDesignMode DesignMode
        {
            get { return designMode; }
            set
            {
                if (designMode != value)
                {
                    // No events are raised, unlike DesignFactor beside it. The value is archived
                    // as an int and copied by CloneInternals.
                    designMode = value;
                }
            }
        }
        #endregion
        #region Other Unit Properties
        /// <summary>
        /// Materials of Constuction codes
        /// </summary>
        [Category("Vessel")]
        [Description("Materials of construction")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]
        public virtual eVesselMaterialsOfConstruction MaterialsOfConstruction
        {
            get { return materialsOfConstruction; }
            set
            {
                if (materialsOfConstruction != value)
                {
                    // The enum name, via ToString, is what EquipmentList and ProcessDesignCriteria
                    // print.
                    RaisePropertyChangingEvent("MaterialsOfConstruction", true);
                    materialsOfConstruction = value;
                    RaisePropertyChangedEvent("MaterialsOfConstruction", true);
                }
            }
        }

        #region Operating Conditions

        /// <summary>
        /// Operating Temperature
        /// </summary>
        [Category("Operating Conditions")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Temperature")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]
        public TemperatureAndUnit Temperature
        {
            get { return temperature; }
            set
            {
                if (temperature != value)
                {
                    // The whole temperature object is swapped. The XML readers instead change its
                    // Temperature and Unit in place without replacing it.
                    RaisePropertyChangingEvent("Temperature", true);
                    temperature = value;
                    RaisePropertyChangedEvent("Temperature", true);
                }
            }
        }

        /// <summary>
        /// Operating Pressure
        /// </summary>
        [Category("Operating Conditions")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Pressure")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]
        public PressureAndUnit Pressure
        {
            get { return pressure; }
            set
            {
                if (pressure != value)
                {
                    // The same holds for pressure: replaced here, edited in place by the XML
                    // readers.
                    RaisePropertyChangingEvent("Pressure", true);
                    pressure = value;
                    RaisePropertyChangedEvent("Pressure", true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Bypass
        /// </summary>
        [Category("Calculation")]
        [Description("Enter whether the unit is on bypass")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        public bool Bypass
        {
            get { return bypass; }
            set
            {
                if (bypass != value)
                {
                    // Bypass has no CycadElement attribute, unlike most grid properties in this
                    // class.
                    RaisePropertyChangingEvent("Bypass", true);
                    bypass = value;
                    RaisePropertyChangedEvent("Bypass", true);
                }
            }
        }

        /// <summary>
        /// The collection object the contains the classes that represent the design of the unit.
        /// </summary>
        [Category("Calculation")]
        [Description("UnitDesigners.")]
       [InvalidateOnChanged(true)]
        public override UnitDesignerCollection UnitDesigners
        {
            // Overridden only to add the Calculation category and the InvalidateOnChanged
            // attribute.
            get { return base.UnitDesigners; }
        }
        #endregion

        /// <summary>
        /// Energy Balance
        /// </summary>
        [Category("EnergyBalance")]
        [CycadElement]
        public virtual eEnergyBalance EnergyBalance
        {
            get { return energyBalance; }
            set
            {
                if (energyBalance != value)
                {
                    // Changes raise the single-argument events; XML reading goes through
                    // ReadEnergyBalance and sets the field directly, without events.
                    RaisePropertyChangingEvent("EnergyBalance");
                    energyBalance = value;
                    RaisePropertyChangedEvent("EnergyBalance");
                }
            }
        }

        /// <summary>
        /// Calculated Heat Transfer Rate
        /// </summary>
        [Category("EnergyBalance")]
        [CycadElement]
        public virtual EnergyRateAndUnit HeatTransferDuty
        {
            get { return heatTransferDuty; }
            set
            {
                if (heatTransferDuty != value)
                {
                    // The verbose reader edits this object in place, so those changes bypass the
                    // events raised here.
                    RaisePropertyChangingEvent("HeatTransferDuty");
                    heatTransferDuty = value;
                    RaisePropertyChangedEvent("HeatTransferDuty");
                }
            }
        }
        public MassBalanceStream MBStreamIn
        {
            // Plain accessors with no events; CloneInternals reads through these getters.
            get { return mbStreamIn; }
            set { mbStreamIn = value; }
        }

        public MassBalanceStream MBStreamOut
        {
            get { return mbStreamOut; }
            set { mbStreamOut = value; }
        }

        public string Performance
        {
            // Plain accessors with no events.
            get { return performance; }
            set { performance = value; }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Replace the text of a connection point.
        /// </summary>
        /// <param name="oldStr"></param>
        /// <param name="newStr"></param>
        public void ReplaceConnectionPointName(string oldStr, string newStr)
        {
            // The point is cloned, renamed and re-added at the end of the collection, so its
            // position in the list changes. If newStr is already in use, the old point is removed
            // and nothing takes its place.
            if (ConnectionPoints.Contains(oldStr))
            {
                // The name lookup is turned into an index so RemoveAt can be used; the bounds test
                // covers IndexOf returning -1.
                int index = ConnectionPoints.IndexOf(ConnectionPoints[oldStr]);
                if ((index >= 0) && (index < ConnectionPoints.Count))
                {
                    // The clone is renamed, not the original. For example, renaming "Inlet" to
                    // "Feed" on [Inlet, Outlet] gives [Outlet, Feed].
                    ConnectionPoint cpt = ConnectionPoints[index].Clone() as ConnectionPoint;
                    cpt.Name = newStr;
                    ConnectionPoints.RemoveAt(index);
                    if (!ConnectionPoints.Contains(newStr))
                    {
                        ConnectionPoints.Add(cpt);
                    }
                }
            }

        }
        /// <summary>
        /// Remove a connection point from this unit.
        /// </summary>
        /// <param name="oldStr"></param>
        public void RemoveConnectionPointName(string oldStr)
        {
            if (ConnectionPoints.Contains(oldStr))
            {
                // Contains has already found the name, so IndexOf is expected to return a valid
                // position for RemoveAt.
                int index = ConnectionPoints.IndexOf(ConnectionPoints[oldStr]);
                ConnectionPoints.RemoveAt(index);
            }
        }
        /// <summary>
        /// Performs custom logic when the element is placed in a document.
        /// </summary>
        protected override  void OnAddToDiagram(Document document)
        {
            // The base placement runs before the bounding rectangle is read for the point offsets.
            base.OnAddToDiagram(document);
            MeasurementUnit height;
                    // The height is Bottom minus Top of the bounding rectangle, in the measurement
                    // units of the rectangle.
                    height = base.BoundingRectangle.Bottom - base.BoundingRectangle.Top;
                    Point2D vOffset = new Point2D();
                    // The design and data points sit one sixth of the symbol height above and
                    // below the centre; for a height of 60 the offsets are -10 and +10.
                    vOffset.Y = -height / 6.0;
                    // Both points are re-anchored at the centre before their offsets are set, so
                    // the offset alone decides whether each sits above or below.
                    designpt.PositionType = ElementPointPositionType.Center;
                    designpt.Offset = (Point2DExtended)(vOffset);
                    vOffset.Y = height / 6.0;
                    datapt.PositionType = ElementPointPositionType.Center;
                    datapt.Offset = (Point2DExtended)(vOffset);
                    // Default points are added only to a unit that has none yet, so subclasses
                    // that set up their own points keep them.
                    if (ConnectionPoints.Count == 0)
                    {
                        // The adds fix the order of the default points: inlet, outlet, design,
                        // data. The controller point is not among them.
                        if (!ConnectionPoints.Contains(input1))
                        {
                            ConnectionPoints.Add(input1);
                        }
                        if (!ConnectionPoints.Contains(output1))
                        {
                            ConnectionPoints.Add(output1);
                        }
                        if (!ConnectionPoints.Contains(designpt))
                        {
                            ConnectionPoints.Add(designpt);
                        }
                        if (!ConnectionPoints.Contains(datapt))
                        {
                            ConnectionPoints.Add(datapt);
                        }
                    }
                    // ColorConnectionPoints is virtual, so a subclass can restyle the points. It
                    // runs after the defaults are added, so they are coloured too.
                    ColorConnectionPoints();
                    // The cursor, rectilinear connector routing and square line joins are set on
                    // every placement, whether or not default points were added.
                    Behavior.Cursor = CursorStyle.User;
                    Behavior.ConnectorRouting = ConnectorRouting.Rectilinear;
                    Style.OutlineProperties.JoinStyle = LineJoinStyle.Square;

                    // Both points share one list instance with the unit, so later changes to
                    // componentsList show through them unless the property setter replaces the
                    // list.
                    designpt.ComponentsList = componentsList;
                    // Assigning the same list to both points keeps their component choices tied to
                    // this unit's list.
                    datapt.ComponentsList = componentsList;

                    // Splitters and distributors return before the socket limit below, so their
                    // outlets can take more than one connection.
                    if (this is IStreamSplitter || this is IStreamDistributor)
                    {
                        // Everything above still runs for splitters and distributors; only the
                        // socket limit is skipped.
                        return;
                    }
                    // Limit every socket point to a single connection..............................

                    foreach (ConnectionPoint cpt in ConnectionPoints)
                    {
                        // Data and design points are excluded from the one-connection limit even
                        // when they are sockets.
                        if (!(cpt is DataPoint) && !(cpt is DesignPoint))
                        {
                            // Plug points, such as the default inlet, get no limit here. The
                            // default outlet socket is capped at one.
                            if (cpt.Type == ConnectionPointType.SocketPoint)
                            {
                                cpt.ConnectionsLimit = new MaxLimit(1);
                            }

                        }
                    }
        }

        protected virtual void ColorConnectionPoints()
        {
            // The base version colours every point. Overriding this hook lets a unit change the
            // scheme without changing ColorAllConnectionPoints.
            ColorAllConnectionPoints();
        }

        protected virtual void ColorAllConnectionPoints()
        {
            foreach (ConnectionPoint curPoint in ConnectionPoints)
            {
                // Points are matched by name before type, so the named design, data and
                // heat-transfer points keep their own look whatever their plug or socket type.
                if (curPoint.Name == "Design Point")
                {
                    curPoint.ShapeType = ElementPointShapeType.Circle;
                    curPoint.ShapeSize = ElementPointShapeSize.Small;
                    curPoint.OutlineColor = Color.RoyalBlue;
                    curPoint.FillColor = Color.Orange;
                }
                else if (curPoint.Name == "Data Point")
                {
                    curPoint.ShapeType = ElementPointShapeType.CrossedSquare;
                    curPoint.ShapeSize = ElementPointShapeSize.Small;
                    curPoint.OutlineColor = Color.RoyalBlue;
                    curPoint.FillColor = Color.LightBlue;
                }
                else if (curPoint.Name == "Heat Transfer Inlet")
                {
                    curPoint.ShapeType = ElementPointShapeType.Circle;
                    curPoint.ShapeSize = ElementPointShapeSize.Small;
                    curPoint.OutlineColor = Color.RoyalBlue;
                    curPoint.FillColor = Color.LightBlue;
                }
                else if (curPoint.Name == "Heat Transfer Outlet")
                {
                    curPoint.ShapeType = ElementPointShapeType.Circle;
                    curPoint.ShapeSize = ElementPointShapeSize.Small;
                    curPoint.OutlineColor = Color.RoyalBlue;
                    curPoint.FillColor = Color.LightBlue;
                }
                else if (curPoint.Type == ConnectionPointType.PlugPoint)
                {
                    // Plain plugs get a medium green-yellow circle. The disconnect handler later
                    // restores plugs with LightGreen instead.
                    curPoint.ShapeType = ElementPointShapeType.Circle;
                    curPoint.ShapeSize = ElementPointShapeSize.Medium;
                    curPoint.OutlineColor = Color.OliveDrab;
                    curPoint.FillColor = Color.GreenYellow;
                }
                else if (curPoint.Type == ConnectionPointType.SocketPoint)
                {
                    // Plain sockets get a medium light-blue diamond, which is the same look the
                    // disconnect handler restores.
                    curPoint.ShapeType = ElementPointShapeType.Diamond;
                    curPoint.ShapeSize = ElementPointShapeSize.Medium;
                    curPoint.OutlineColor = Color.DarkBlue;
                    curPoint.FillColor = Color.LightBlue;
                }
            }
        }


        protected override void OnConnectedToPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
        {
            // The base handling runs before the point is restyled.
            base.OnConnectedToPlugPoint(connectionPoint, plugPoint);

            // Styling goes by plug or socket type only, so a named design or data point also takes
            // the hollow connected look.
            if (connectionPoint != null)
            {
                if (connectionPoint.Type == ConnectionPointType.PlugPoint)
                {
                    connectionPoint.FillColor = Color.Transparent;
                    connectionPoint.ShapeType = ElementPointShapeType.Circle;
                }
                else if (connectionPoint.Type == ConnectionPointType.SocketPoint)
                {
                    connectionPoint.FillColor = Color.Transparent;
                    connectionPoint.ShapeType = ElementPointShapeType.Cross;
                }
            }
        }

        protected override void OnDisconnectedFromPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
        {
            // The base handling runs first, so ConnectionsCount below already reflects the removed
            // connection.
            base.OnDisconnectedFromPlugPoint(connectionPoint, plugPoint);
            //This sets back the appropriate ShapeType and FillColor
            if (connectionPoint != null)
            {
                if (connectionPoint.Type == ConnectionPointType.PlugPoint)
                {
                    // The idle look comes back only after the last connection is removed; while
                    // other connections remain, the point keeps the connected look.
                    if (connectionPoint.ConnectionsCount==0)
                    {
                        connectionPoint.FillColor = Color.LightGreen;
                        connectionPoint.ShapeType = ElementPointShapeType.Circle;
                    }
                }
                else if (connectionPoint.Type == ConnectionPointType.SocketPoint)
                {
                    // For example, a socket going from one connection to zero returns to the
                    // light-blue diamond, while one going from two to one keeps the cross.
                    if (connectionPoint.ConnectionsCount==0)
                    {
                        connectionPoint.FillColor = Color.LightBlue;
                        connectionPoint.ShapeType = ElementPointShapeType.Diamond;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last outgoing connected unit whose type name token is BatchReactor, or null
        /// if there is none; it uses the same Split('.') rule as ProcessType.
        /// </summary>
        private Element GetConnectedUnit()
        {
            // The empty collection created here is replaced at once by the outgoing-connection
            // result.
            SimpleElementCollection sec = new SimpleElementCollection();
            sec = GetConnectedElements(ConnectionFlow.Outgoing, false);
            Element unit = null;
            for (int i = 0; (i < sec.Count); i++)
            {
                // Elements that do not implement IProcessUnit are skipped.
                if (sec[i] is IProcessUnit)
                {
                    string complexStr = (sec[i] as IProcessUnit).ToString();
                    String[] tokens = new String[2];
                    tokens = complexStr.Split('.');
                    if (tokens[1] == "BatchReactor")
                    {
                        unit = sec[i];
                    }
                }
            }
            return unit;
        }
        #endregion
        #region IXmlProcessUnit Interface
        /// <summary>
        /// Write the values out to an xml document node
        /// </summary>
        /// <param name="node"></param>
        public virtual void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Every element is created from node.OwnerDocument, which keeps it in the same
            // document as node.
            XmlElement xmlparaIn = node.OwnerDocument.CreateElement("ParameterList");

            CycadXml cycXml = new CycadXml();

            // EquipmentTag and the processType field are written as plain nodes, not as name,
            // value and unit parameters.
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentTag", EquipmentTag);
            // This writes the processType field as it stands, not the ProcessType getter, so the
            // value is whatever was last assigned or derived.
            cycXml.AppendXmlNode(xmlparaIn, "Type", processType);

            // Each parameter carries a name, a value and a unit through CycadXml. Volume adds the
            // liquid volume as a third value.
            cycXml.AppendXmlParameterNode(xmlparaIn, "Temperature", Temperature.Temperature,
                                                                    Temperature.Unit);
            cycXml.AppendXmlParameterNode(xmlparaIn, "Pressure", Pressure.Pressure,
                                                                 Pressure.Unit);
            cycXml.AppendXmlParameterUtilNode(xmlparaIn, "Volume", Volume.Volume,
                                                                     Volume.Unit,
                                                                     Volume.VolumeLiquid);
            // Energy Balance has an empty unit because it is the enum name.
            cycXml.AppendXmlParameterNode(xmlparaIn, "Energy Balance",
                                                          (energyBalance.ToString()), "");
            // The energy balance is written both as a parameter and inside EnergyBalanceList.
            // XmlProcessUnit uses spaced names such as "Heat Duty", while the verbose writer and
            // reader use names without spaces.
            XmlElement energyBalanceListParaOut = node.OwnerDocument.CreateElement("EnergyBalanceList");

            cycXml.AppendXmlParameterNode(energyBalanceListParaOut, "Energy Balance",
                                                                        (energyBalance.ToString()), "");
            cycXml.AppendXmlParameterNode(energyBalanceListParaOut, "Heat Duty",
                                                                    heatTransferDuty.EnergyRate,
                                                                    heatTransferDuty.Unit);
            // The new EnergyLoss only acts as the writer; the values come from heatloss.
            EnergyLoss eloss = new EnergyLoss();
            eloss.XmlHeatLoss(heatloss, energyBalanceListParaOut);
 
            Shaftwork swork = new Shaftwork();
            swork.XmlShaftwork(shaftWork, energyBalanceListParaOut);
            //Evaporation Rate
            EvaporationRateAndUnit evapor = new EvaporationRateAndUnit();
            // Evaporation goes directly into ParameterList, not into EnergyBalanceList.
            evapor.XmlWriteEvaporation(evaporationRate, xmlparaIn);
            // The energy balance list is attached after the evaporation entry, and the reactions
            // follow it.
            xmlparaIn.AppendChild(energyBalanceListParaOut);
            reactionExtList.XmlWriteReactions(xmlparaIn);
            // The finished ParameterList is appended to node only after all its children are in
            // place.
            node.AppendChild(xmlparaIn);
        }

        /// <summary>
        /// XmlProcessUnitResults
        /// </summary>
        /// <param name="nodeP"></param>
        public virtual void XmlProcessUnitResults(XmlNode nodeP)
        {
            // With a precision of 4 the format string is "{0:f4}".
            int precision = 4;
            string format = "{0:f" + precision.ToString() + "}";
            // Only the direct children of the first ParameterList are scanned. Entries inside
            // EnergyBalanceList are not matched here.
            XmlNode xValueResultsParaNames = nodeP.SelectSingleNode("ParameterList");
            if (xValueResultsParaNames != null)
            {
                XmlNodeList nl = xValueResultsParaNames.ChildNodes;
                if (nl != null)
                {
                    XmlNode parameters = null;
                    for (int i = 0; (i < nl.Count); i++)
                    {
                        parameters = nl.Item(i);
                        XmlNode name = parameters.SelectSingleNode("Name");
                        XmlNode val = parameters.SelectSingleNode("Value");
                        XmlNode unit = parameters.SelectSingleNode("Unit");
                        // Names are compared exactly, including case. A missing Unit leaves the
                        // current unit in place.
                        if ((name != null) && (name.InnerText == "Temperature"))
                        {
                            // val is dereferenced without a null check, so a parameter that has a
                            // Name but no Value throws here. The format applies to the string as
                            // it is, so the text is not rounded to four places.
                            Temperature.Temperature = string.Format(format, val.InnerText);
                            if (unit != null)
                            { Temperature.Unit = unit.InnerText; }
                        }
                        if ((name != null) && (name.InnerText == "Pressure"))
                        {
                            Pressure.Pressure =  string.Format(format, val.InnerText);
                            if (unit != null)
                            { Pressure.Unit = unit.InnerText; }
                        }
                        if ((name != null) && (name.InnerText == "Volume"))
                        {
                            Volume.Volume = string.Format(format, val.InnerText);
                            if (unit != null)
                            { Volume.Unit = unit.InnerText; }
                            // LiquidVolume is read from inside the same Volume parameter element,
                            // and the liquid volume is left unchanged when it is absent.
                            XmlNode vliq = parameters.SelectSingleNode("LiquidVolume");
                            if (vliq != null)
                            {
                                Volume.VolumeLiquid =string.Format(format, vliq.InnerText);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes what XmlProcessUnit writes plus the tag and description settings.
        /// XmlProcessUnitReadVerbose looks these up by the same element names, so the two methods
        /// must change together.
        /// </summary>
        public virtual void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc)
        {
            XmlElement xmlparaIn = node.OwnerDocument.CreateElement("ParameterList");
            CycadXml cycXml = new CycadXml();

            cycXml.AppendXmlNode(xmlparaIn, "EquipmentTag", EquipmentTag);
            // Enums and booleans are written with ToString, giving names such as "TopLeft" and
            // "True", which ReadPosition, ReadShape and the reader's bool tests compare against.
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentPosition", EquipmentTagAndPosition.Position.ToString());
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentBorderShape", EquipmentTagAndPosition.BorderShape.ToString());
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentDisplayTag", EquipmentTagAndPosition.DisplayTag.ToString());
            // Line weight and tag spacing are both written as their Millimeter values.
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentBorderLineWeight", EquipmentTagAndPosition.LineWeight.Millimeter.ToString());
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentTagSpacing", EquipmentTagAndPosition.TagSpacing.Millimeter.ToString());
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentDescription", EquipmentDescriptionAndType.EquipmentDescription);
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentType", EquipmentDescriptionAndType.EquipmentType);
            cycXml.AppendXmlNode(xmlparaIn, "EquipmentAddDescription", EquipmentDescriptionAndType.AddDescriptionToTag.ToString());
            // processType is the field, not the getter, as in XmlProcessUnit.
            cycXml.AppendXmlNode(xmlparaIn, "Type", processType);

            cycXml.AppendXmlParameterNode(xmlparaIn, "Temperature", Temperature.Temperature,
                                                                    Temperature.Unit);
            cycXml.AppendXmlParameterNode(xmlparaIn, "Pressure", Pressure.Pressure,
                                                                 Pressure.Unit);
            cycXml.AppendXmlParameterUtilNode(xmlparaIn, "Volume", Volume.Volume,
                                                                     Volume.Unit,
                                                                     Volume.VolumeLiquid);
            // The parameter name here has no space, unlike "Energy Balance" in XmlProcessUnit.
            cycXml.AppendXmlParameterNode(xmlparaIn, "EnergyBalance",
                                                          (energyBalance.ToString()), "");

            // The nested list is built separately and attached to ParameterList after the
            // evaporation entry.
            XmlElement energyBalanceListParaOut = node.OwnerDocument.CreateElement("EnergyBalanceList");
            // The reader looks up "EnergyBalance" under ParameterList and "HeatDuty" also inside EnergyBalanceList. These
            // copies inside EnergyBalanceList exist for the nested form.
            cycXml.AppendXmlParameterNode(energyBalanceListParaOut, "EnergyBalance",
                                                                       (energyBalance.ToString()), "");
            cycXml.AppendXmlParameterNode(energyBalanceListParaOut, "HeatDuty",
                                                                    heatTransferDuty.EnergyRate,
                                                                    heatTransferDuty.Unit);
            // As in XmlProcessUnit, separate writer objects format heatloss and shaftWork into the
            // nested list.
            EnergyLoss eloss = new EnergyLoss();
            eloss.XmlHeatLoss(heatloss, energyBalanceListParaOut);
            Shaftwork swork = new Shaftwork();
            
            swork.XmlShaftwork(shaftWork, energyBalanceListParaOut);
            EvaporationRateAndUnit evapor = new EvaporationRateAndUnit();
            // Evaporation and reactions end up in ParameterList in the same order as in the
            // non-verbose writer.
            evapor.XmlWriteEvaporation(evaporationRate, xmlparaIn);
            xmlparaIn.AppendChild(energyBalanceListParaOut);
            reactionExtList.XmlWriteReactions(xmlparaIn);
            // node gains one ParameterList for each call, so calling twice on one node produces
            // two lists.
            node.AppendChild(xmlparaIn);
        }

        //Read All the data from the xml node.
        public virtual void XmlProcessUnitReadVerbose(XmlNode nodeP)
        {
            // FromConvert is held true for the whole load and cleared at the end; an exception
            // partway through leaves it set.
            CanUndo(true);
            // format is "{0:f4}", the same as in XmlProcessUnitResults.
            CycadXml cycXml = new CycadXml();
            int precision = 4;
            string format = "{0:f" + precision.ToString() + "}";
            string sxml = "";
            // If ParameterList is missing, this is null and every ReadXmlNode call below receives
            // null.
            XmlNode xValueResultsParaNames = nodeP.SelectSingleNode("ParameterList");
            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentTag");
            // The tag text is stored as returned, with no check for empty text.
            EquipmentTagAndPosition.EquipmentTag = sxml;
            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentDisplayTag");
            // Only the exact text True turns the flag on; anything else, including an empty
            // result, turns it off.
            if (sxml == "True")
            {
                EquipmentTagAndPosition.DisplayTag = true;
            }
            else
            {
                EquipmentTagAndPosition.DisplayTag = false;
            }
            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentPosition");
            // ReadPosition and ReadShape leave the current value in place for text they do not
            // recognise.
            ReadPosition(sxml);

            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentBorderShape");
            ReadShape(sxml);

            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentBorderLineWeight");
            // double.Parse uses the current culture and throws on an empty or missing node, so a
            // file saved under another decimal separator can fail here.
            EquipmentTagAndPosition.LineWeight =
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(double.Parse(sxml),
                               IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter);

            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentTagSpacing");
            // Tag spacing is read back with MeasurementUnitType.Meter, although the writer
            // emitted its Millimeter value.
            EquipmentTagAndPosition.TagSpacing =
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(double.Parse(sxml),
                               IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter);

            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentDescription");
            // Description and type strings are copied as read, with no check for empty text.
            EquipmentDescriptionAndType.EquipmentDescription = sxml;

            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentType");
            EquipmentDescriptionAndType.EquipmentType = sxml;

            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EquipmentAddDescription");
            if (sxml == "True")
            {
                EquipmentDescriptionAndType.AddDescriptionToTag = true;
            }
            else { EquipmentDescriptionAndType.AddDescriptionToTag = false; }

            // An EnergyBalance entry that is not directly under ParameterList is not seen here;
            // ReadEnergyBalance then keeps the current mode.
            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "EnergyBalance");
            ReadEnergyBalance(sxml);

            //Now pick energy balance node XML strings
            sxml = cycXml.ReadXmlNode(xValueResultsParaNames, "HeatDuty");
            // The direct HeatDuty lookup is applied even when it yields nothing; the nested entry
            // below then overrides it and also sets the unit.
            heatTransferDuty.EnergyRate = sxml;
            // The null guard lets loading continue past the heat duty when ParameterList is
            // absent.
            XmlNode energyBalanceListNode = (xValueResultsParaNames != null) ?
                xValueResultsParaNames.SelectSingleNode("EnergyBalanceList") : null;
            if (energyBalanceListNode != null)
            {
                // Each matching HeatDuty entry overwrites the last, so with several entries the
                // final one wins.
                foreach (XmlNode ebParameter in energyBalanceListNode.ChildNodes)
                {
                    XmlNode ebName = ebParameter.SelectSingleNode("Name");
                    XmlNode ebVal = ebParameter.SelectSingleNode("Value");
                    XmlNode ebUnit = ebParameter.SelectSingleNode("Unit");
                    if ((ebName != null) && (ebName.InnerText == "HeatDuty") && (ebVal != null))
                    {
                        heatTransferDuty.EnergyRate = ebVal.InnerText;
                        if (ebUnit != null)
                        { heatTransferDuty.Unit = ebUnit.InnerText; }
                    }
                }
            }
            // This is the same Temperature, Pressure and Volume scan as XmlProcessUnitResults,
            // with the same exact-name matching.
            if (xValueResultsParaNames != null)
            {
                XmlNodeList nl = xValueResultsParaNames.ChildNodes;
                if (nl != null)
                {
                    XmlNode parameters = null;
                    for (int i = 0; (i < nl.Count); i++)
                    {
                        parameters = nl.Item(i);
                        XmlNode name = parameters.SelectSingleNode("Name");
                        XmlNode val = parameters.SelectSingleNode("Value");
                        XmlNode unit = parameters.SelectSingleNode("Unit");
                        if ((name != null) && (name.InnerText == "Temperature"))
                        {
                            Temperature.Temperature = string.Format(format, val.InnerText);
                            if (unit != null)
                            { Temperature.Unit = unit.InnerText; }
                        }
                        if ((name != null) && (name.InnerText == "Pressure"))
                        {
                            Pressure.Pressure = string.Format(format, val.InnerText);
                            if (unit != null)
                            { Pressure.Unit = unit.InnerText; }
                        }
                        if ((name != null) && (name.InnerText == "Volume"))
                        {
                            Volume.Volume = string.Format(format, val.InnerText);
                            if (unit != null)
                            { Volume.Unit = unit.InnerText; }
                            XmlNode vliq = parameters.SelectSingleNode("LiquidVolume");
                            if (vliq != null)
                            {
                                Volume.VolumeLiquid = string.Format(format, vliq.InnerText);
                            }
                        }
                    }
                }
            }
            // Clearing the flag is the last step, so every assignment above runs while it is true.
            CanUndo(false);
        }
        /// <summary>
        /// Any string other than the two exact names leaves energyBalance unchanged. The same rule
        /// applies to ReadPosition and ReadShape: text that does not match leaves the current
        /// setting in place.
        /// </summary>
        private void ReadEnergyBalance(string text)
        {
            // Two separate ifs are used rather than else-if; at most one can match because the
            // names differ.
            if (text == "Isothermal")
            {
                energyBalance = eEnergyBalance.Isothermal;
            }
            if (text == "NonIsothermal")
            {
                energyBalance = eEnergyBalance.NonIsothermal;
            }
        }
        private void ReadPosition(string text)
        {
            // Names are matched exactly. MiddleCentre is spelled that way here, while the other
            // positions use Center.
            if (text == "BottomCenter")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
            }
            if (text == "BottomLeft")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomLeft;
            }
            if (text == "BottomRight")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomRight;
            }
            if (text == "MiddleCentre")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleCentre;
            }
            if (text == "MiddleLeft")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
            }
            if (text == "MiddleRight")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
            }
            if (text == "TopCenter")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
            }
            if (text == "TopLeft")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopLeft;
            }
            if (text == "TopRight")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopRight;
            }
            if (text == "None")
            {
                EquipmentTagAndPosition.Position = eEquipmentTagPosition.None;
            }
        }

        private void ReadShape(string text)
        {
            // Matching is exact, as in ReadPosition; an unknown or empty shape leaves BorderShape
            // unchanged.
            if (text == "Circle")
            {
                EquipmentTagAndPosition.BorderShape = eEquipmentTagBorder.Circle;
            }
            if (text == "Ellipse")
            {
                EquipmentTagAndPosition.BorderShape = eEquipmentTagBorder.Ellipse;
            }
            if (text == "None")
            {
                EquipmentTagAndPosition.BorderShape = eEquipmentTagBorder.None;
            }
            if (text == "Rectangle")
            {
                EquipmentTagAndPosition.BorderShape = eEquipmentTagBorder.Rectangle;
            }
            if (text == "RoundedRectangle")
            {
                EquipmentTagAndPosition.BorderShape = eEquipmentTagBorder.RoundedRectangle;
            }
        }
        #endregion
        #region IProcessUnit Interface

        /// <summary>
        /// Fills one equipment-list row beginning one column to the right of col, and returns the
        /// row unchanged. An empty EquipmentType is replaced with processType for good, not only
        /// for display.
        /// </summary>
        public int EquipmentList(int row, int col, SheetView shv)
        {
            // With col 0 the cells are: type 1, model 2, temperature 3, pressure 4, volume 5,
            // design volume 6, material 7, mass in 8, mass out 9, net 10, heat duty 11.
            int coloumn = col;
            int rows = row;
            coloumn++;
            // If EquipmentType is empty it is filled from processType, which may itself still be
            // empty.
            if (EquipmentType == "")
            {
                EquipmentType = processType;
            }
            shv.Cells[rows, coloumn].Text = EquipmentType;

            // This test is always true inside this class, so the model text is always written to
            // the cell after the type.
            if (this is PFDLibProcessUnitBase)
            {
                // Newlines in the model text become spaces so the cell holds one line.
                string model = (this as ILibTagBase).EquipmentDescriptionAndType.Model.Model.Replace
                                ('\n', ' ');
                shv.Cells[rows, coloumn + 1].Text = model;
            }
            // The model column is stepped over, so temperature goes three columns to the right of
            // the start.
            coloumn++;
            coloumn++;
            shv.Cells[rows, coloumn].Text = Temperature.Temperature + ", " + Temperature.Unit;
            coloumn++;
            shv.Cells[rows, coloumn].Text = Pressure.Pressure + ", " + Pressure.Unit;
            coloumn++;
            shv.Cells[rows, coloumn].Text = VolumeToUnit();
            coloumn++;
            shv.Cells[rows, coloumn].Text = VolumeDesignToUnit();
            coloumn++;
            shv.Cells[rows, coloumn].Text = MaterialsOfConstruction.ToString();
            double streamIn = 0;
            double streamOut = 0;
            NumberCellType myCellType = new NumberCellType();
            // The four-decimal number cell type is shared by the three mass columns.
            myCellType.DecimalPlaces =4;
            coloumn++;
            streamIn = MassToUnit();
            // MassToUnit is called twice, once for streamIn and once for the cell, and each call
            // builds its own MassAndEnergyFlowsProcessUnit.
            shv.Cells[rows, coloumn].Value = MassToUnit();
           shv.Cells[rows, coloumn].CellType = myCellType;
            coloumn++;
            streamOut = MassFromUnit();
            shv.Cells[rows, coloumn].Value = streamOut;
            shv.Cells[rows, coloumn].CellType = myCellType;
            coloumn++;
            // The net column is outflow minus inflow; for example, 12.5 out and 10.0 in gives 2.5.
            shv.Cells[rows, coloumn].Value = streamOut - streamIn;
            shv.Cells[rows, coloumn].CellType = myCellType;
            coloumn++;
            // The heat duty is joined to its unit with a space, while temperature and pressure use
            // a comma and a space.
            shv.Cells[rows, coloumn].Text = heatTransferDuty.EnergyRate + " " + heatTransferDuty.Unit;
            return rows;
        }

        private double MassToUnit()
        {
            // The mass comes from a new MassAndEnergyFlowsProcessUnit given this unit; nothing is
            // cached between calls.
            double mass = 0;
            MassAndEnergyFlowsProcessUnit me = new MassAndEnergyFlowsProcessUnit();
            mass = me.MassToUnit(this);
            return mass;
        }
        private double MassFromUnit()
        {
            // The outflow is computed the same way as MassToUnit, and EquipmentList stores it for
            // the net column.
            double mass = 0;
            MassAndEnergyFlowsProcessUnit me = new MassAndEnergyFlowsProcessUnit();
            mass = me.MassFromUnit(this);
            return mass;
        }

        /// <summary>
        /// Volumes are rounded to two decimals and given the process stream units; for example,
        /// 3.14159 is shown as "3.14, m3" when the units are m3.
        /// </summary>
        private string VolumeToUnit()
        {
            MassAndEnergyFlowsProcessUnit me = new MassAndEnergyFlowsProcessUnit();
            int precision = 2;
            string format = "{0:f" + precision.ToString() + "}";
            double volume = me.VolumeToUnit(this);
            string vunit = me.ProcessStreamVolumeUnits();
            return string.Format(format, volume) + ", " + vunit;
        }
        private string VolumeDesignToUnit()
        {
            // This uses the same two-decimal format and stream units as VolumeToUnit, but takes
            // the design volume.
            MassAndEnergyFlowsProcessUnit me = new MassAndEnergyFlowsProcessUnit();
            int precision = 2;
            string format = "{0:f" + precision.ToString() + "}";
            double volume = me.VolumeDesignToUnit(this);
            string vunit = me.ProcessStreamVolumeUnits();
            return string.Format(format, volume) + ", " + vunit;
        }
        public override bool CanEditText()
        {

            // Always false, so the symbol's text is reported as not editable.
            return (false);
        }
        /// <summary>
        /// Writes the design criteria block, starting two rows below row, with labels in column 1,
        /// values in column 3 and units in column 4. It returns the row that follows the reactions
        /// written by the reaction list.
        /// </summary>
        public int ProcessDesignCriteria(int row, SheetView pdc)
        {
            // For row 5 the headings fall on rows 7, 13 and 17, and the reactions start on row 18.
            int ro = 0;
            ro = row;
            ro++;
            ro++;
            // Each section heading gets its own underlined eight-point font.
            pdc.Cells[ro, 1].Font = new Font("Segoe UI", 8, FontStyle.Underline);
            pdc.Cells[ro, 1].Text = "Equipment";
            ro++;
            pdc.Cells[ro, 1].Text = "Type";
            if (EquipmentType == "")
            {
                EquipmentType = processType;
            }
            pdc.Cells[ro, 3].Text = EquipmentType;
            ro++;
            // Volume and unit go together into the label column with no value column, unlike the
            // rows below.
            pdc.Cells[ro, 1].Text = Volume.Volume + ", " + Volume.Unit;
            ro++;
            pdc.Cells[ro, 1].Text = "Number of units";
            pdc.Cells[ro, 3].Text = numberOf.ToString();
            ro++;
            pdc.Cells[ro, 1].Text = "Materials Of Construction";
            pdc.Cells[ro, 3].Text = materialsOfConstruction.ToString();
            ro++;
            ro++;
            pdc.Cells[ro, 1].Font = new Font("Segoe UI", 8, FontStyle.Underline);
            pdc.Cells[ro, 1].Text = "Operating Conditions";
            ro++;
            pdc.Cells[ro, 1].Text = "Temperature";
            pdc.Cells[ro, 3].Text = temperature.Temperature;
            pdc.Cells[ro, 4].Text = temperature.Unit;
            ro++;
            pdc.Cells[ro, 1].Text = "Pressure";
            pdc.Cells[ro, 3].Text = pressure.Pressure;
            pdc.Cells[ro, 4].Text = pressure.Unit;
            ro++;
            ro++;
            pdc.Cells[ro, 1].Font = new Font("Segoe UI", 8, FontStyle.Underline);
            pdc.Cells[ro, 1].Text = "Mass Balance";
            ro++;

            // The centring covers every row from the starting row through the Mass Balance
            // heading, including the blank gap rows.
            for (int i = row; i <= ro; i++)
            {
                // Columns 3 and 4 hold the values and units, so only those are centred.
                pdc.Cells[i, 3].HorizontalAlignment = CellHorizontalAlignment.Center;
                pdc.Cells[i, 4].HorizontalAlignment = CellHorizontalAlignment.Center;
            }

            // reqexcel is filled here but nothing reads it; the reactions are written from
            // reactionExtList.ReactionList directly.
            ArrayList reqexcel = new ArrayList();
            foreach (Reaction reactions in reactionExtList.ReactionList)
            {
                reqexcel.Add(reactions);
            }
            // WriteReactionsPDC returns the row after its own output, and one more blank row is
            // added before returning.
            ro = reactionExtList.WriteReactionsPDC(ro, pdc, reactionExtList.ReactionList);
            ro++;
            return ro;
        }
        #endregion
    }

}
