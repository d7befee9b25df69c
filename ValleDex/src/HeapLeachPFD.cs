/*
 * Models a heap leach process unit as an element on a flowsheet diagram and exposes its parameter
 * groups (thermal, dimensions, bulk, liquid flow, gas flow, thermal contacts, weather model) as
 * editable properties. These groups are written to a versioned binary archive, read back with
 * per-version checks, copied when cloning, and exported under an XML ParameterList node. On its
 * first placement on a diagram the unit creates its connection points, and each size or position
 * change moves the gas inlet. Drawing adds a four-sided heap outline, a marked top line and a
 * ticked line near the base. Result datasets sit in lists this class only stores and hands out, a
 * double-click opens a performance form on the unit, and EquipmentList writes one summary row to a
 * spreadsheet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Xml.Serialization;

using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.Utility;

using DorvoTec;
using MiviLio;
// DorvoTec holds an older DailyWeatherConditions; the heap leach unit uses the MiviLio one.
using DailyWeatherConditions = MiviLio.DailyWeatherConditions;

namespace ValleDex
{
    /// <summary>
    /// The TypeConverter attribute makes the component model use CycadElementTypeConverter when
    /// converting this unit or listing its properties.
    /// </summary>
    [CustomElementType("HeapLeachPFD", "Alex Example", "Dynamic")]
    [CycadElement("Heap Leach Dynamic")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class HeapLeachPFD : PFDLibProcessUnitBase, IProcessUnitDynamic, IReactor, IDesignPointContainer, IProcessUnitResults, IHeapLeachDynamic
    {
        List<string> names = new List<string>();
        List<XYDataset> profiles = new List<XYDataset>();

        /// <summary>
        /// Result series behind the Heap... properties below. This class never fills or reads them
        /// itself. Those property setters keep the current list when given null.
        /// </summary>
        public List<XYDataset> heapPerformance = new List<XYDataset>();
        public List<XYDataset> heapFlows = new List<XYDataset>();

        public List<XYDataset> heapEnergyBalance = new List<XYDataset>();
        public List<XYDataset> heapAverage = new List<XYDataset>();
        public List<XYDataset> heapProduction = new List<XYDataset>();


        /// <summary>
        /// These lists hold groups of profiles (XYDatasets) rather than single series, but are
        /// handled the same way as the lists above.
        /// </summary>
        public List<XYDatasets> heapProfiles = new List<XYDatasets>();
        public List<XYDatasets> heapComponentProfiles = new List<XYDatasets>();
        public List<XYDatasets> heapElementAqueousProfiles = new List<XYDatasets>();
        public List<XYDatasets> heapElementSolidProfiles = new List<XYDatasets>();
        public List<XYDatasets> heapConversionProfiles = new List<XYDatasets>();

        public List<XYDataset> heapAverageConversion = new List<XYDataset>();
        public List<XYDataset> heapAverageRate = new List<XYDataset>();
        public List<XYDatasets> heapRateProfiles = new List<XYDatasets>();
        public List<XYDatasets> heapGasFlowProfiles = new List<XYDatasets>();

        /// <summary>
        /// Text shown in the grid cell for VapourLiquidEquilibria. The attached editor does the
        /// editing, and the setter stores whatever text comes back.
        /// </summary>
        string vleEditor = "Vapour Liquid Equilibria";

        /// <summary>
        /// These groups are created for every instance, including one built from an archive,
        /// because field initializers run before any constructor body. DeserializeObjectInfo
        /// replaces a group only for archive versions that contain it, so older archives leave
        /// these defaults in place.
        /// </summary>
        HeapThermalParameters thermalParameters = new HeapThermalParameters();
        HeapDimensions heapDimensions = new HeapDimensions();
        HeapBulkProperties heapBulkProperties = new HeapBulkProperties();
        HeapFlowParameters heapFlowParameters = new HeapFlowParameters();
        HeapGasFlowParameters heapGasFlowParameters  = new HeapGasFlowParameters();

        private eWeatherModel weatherModel = eWeatherModel.DefaultValue;
        private EvaporationRateAndUnit evaporationRate = new EvaporationRateAndUnit();
        bool bThermalContacts;

        DailyWeatherConditions weatherConditions;
        /// <summary>
        /// Created only by the parameterless constructor; the archive constructor leaves it unset.
        /// </summary>
        ConnectionPointCollection designPoints;

        ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Right, "Solids In");
        /// <summary>
        /// Built here with the parameterless constructor. The ThermalContacts getter creates a
        /// replacement that is passed this unit only when the field is null.
        /// </summary>
        ThermalContactsCollection thermalContacts = new ThermalContactsCollection();
        ConnectionPoint output2 = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Bottom, "Solids Out");

        /// <summary>
        /// These four points, together with the inherited input1, output1 and designpt, are added
        /// to ConnectionPoints on the first OnAddToDiagram. Their position types decide which side
        /// of the symbol each sits on.
        /// </summary>
        ConnectionPoint gasIn = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Left, "Gas In");
        ConnectionPoint gasOut = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Top, "Gas Out");
        ConnectionPoint stackingIn = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Right, "Stacking");
        ConnectionPoint reclaimingOut = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Bottom, "Reclaiming");

        /// <summary>
        /// The default symbol is 4 m by 1 m, and the heap defaults to 6 m high on a 1 m by 1 m
        /// footprint. Each dimension is stored as text with a separate unit string.
        /// </summary>
        public HeapLeachPFD()
        {
            Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
            heapDimensions.HeapHeight.Length = "6.0";
            heapDimensions.HeapHeight.Unit = "m";
            heapDimensions.HeapWidth.Length = "1.0";
            heapDimensions.HeapWidth.Unit = "m";
            heapDimensions.HeapLength.Length = "1.0";
            heapDimensions.HeapLength.Unit = "m";
            // The design point collection is owned by this unit. designpt is added only when
            // DesignPoints reports no entries, so it is not added twice.
            designPoints = new ConnectionPointCollection(this);

            if (DesignPoints.Count == 0)
            {
                designPoints.Add(designpt);
            }
            
        }

        /// <summary>
        /// Passes the archive to the base constructor and does nothing else. The default heap
        /// dimensions, size and design point collection set by the parameterless constructor are
        /// therefore not applied on this path.
        /// </summary>
        [Description("Constructor.")]
        protected HeapLeachPFD(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion((byte)2, (byte)0, (byte)0, (byte)8);
            archive.WriteObject(thermalParameters);
            archive.WriteObject(heapDimensions);
            archive.WriteObject(heapBulkProperties);
            archive.Write((int)weatherModel);
            // The count is written first so the reader knows whether a collection object follows;
            // with zero contacts, nothing more is written for them.
            archive.Write(thermalContacts.Count);
            if(thermalContacts.Count > 0 )
            {
                archive.WriteObject(thermalContacts);
            }

            archive.WriteObject(heapFlowParameters);
            archive.WriteObject(heapGasFlowParameters);

        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int version = archive.ReadVersion((byte)2, 0, 0, 8);

            if (version > DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 1))
            {
                // The as cast yields null rather than throwing when the stored object is of
                // another type.
                thermalParameters = archive.ReadObject() as HeapThermalParameters;
                heapDimensions = archive.ReadObject() as HeapDimensions;
                heapBulkProperties = archive.ReadObject() as HeapBulkProperties;

                if (version <= DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 2))
                    weatherConditions = archive.ReadObject() as DailyWeatherConditions;

                if (version > DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 2))
                    weatherModel = (eWeatherModel) archive.ReadInt32();
            }

            if (version == DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 4))
            {
                object pipe = archive.ReadObject();
            }

            if (version == DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 5))
            {
                BThermalContacts = archive.ReadBoolean();

                // The contact collection is read according to the boolean just read.
                if (bThermalContacts)
                {
                    thermalContacts = archive.ReadObject() as ThermalContactsCollection;
                }
            }

            if (version > DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 5) )
            {
                if(archive.ReadInt32() > 0 )
                    thermalContacts = archive.ReadObject() as ThermalContactsCollection;
            }

            if (version > DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 6))
            {
                heapFlowParameters = archive.ReadObject() as HeapFlowParameters;
            }
            if (version > DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, 7))
            {
                heapGasFlowParameters = archive.ReadObject() as HeapGasFlowParameters;
            }


        }

        /// <summary>
        /// Copies this unit's settings onto the shallow copy made by the base, and returns at once
        /// if that copy is not a HeapLeachPFD. Style, the parameter groups and the contact
        /// collection are cloned so the copy can be edited on its own. Size, weatherConditions and
        /// weatherModel are assigned directly.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            if (!(shallowCopy is HeapLeachPFD)) return;

            (shallowCopy as HeapLeachPFD).Style = (Style)Style.Clone();
            (shallowCopy as HeapLeachPFD).Size = this.Size;

            (shallowCopy as HeapLeachPFD).thermalParameters = (HeapThermalParameters)this.thermalParameters.Clone();
            (shallowCopy as HeapLeachPFD).heapDimensions = (HeapDimensions)this.heapDimensions.Clone();
            (shallowCopy as HeapLeachPFD).heapBulkProperties= (HeapBulkProperties)this.heapBulkProperties.Clone();
            (shallowCopy as HeapLeachPFD).weatherConditions = (DailyWeatherConditions)this.weatherConditions;
            (shallowCopy as HeapLeachPFD).heapFlowParameters = (HeapFlowParameters)this.heapFlowParameters.Clone();
            (shallowCopy as HeapLeachPFD).heapGasFlowParameters = (HeapGasFlowParameters)this.heapGasFlowParameters.Clone();
            (shallowCopy as HeapLeachPFD).thermalContacts = (ThermalContactsCollection)this.thermalContacts.Clone();
            (shallowCopy as HeapLeachPFD).weatherModel = this.weatherModel;
        }

        /// <summary>
        /// The setter raises the changing and changed events only when a different object is
        /// assigned (compared with !=); reassigning the same object raises nothing. The events
        /// carry the name HeapFlowParameters, not the property name.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the liquid flow properties for the heap.")]
        [CycadElement]
        public HeapFlowParameters FlowProperties
        {
            get
            {
                return heapFlowParameters;
            }
            set
            {
                if (heapFlowParameters != value)
                {
                    RaisePropertyChangingEvent("HeapFlowParameters", true);
                    heapFlowParameters = value;
                    RaisePropertyChangedEvent("HeapFlowParameters", true);
                }
            }

        }

        /// <summary>
        /// Same pattern as FlowProperties, with events named HeapGasFlowParameters.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the gas flow properties for the heap.")]
        [CycadElement]
        public HeapGasFlowParameters GasFlowProperties
        {
            get
            {
                return heapGasFlowParameters;
            }
            set
            {
                if (heapGasFlowParameters != value)
                {
                    RaisePropertyChangingEvent("HeapGasFlowParameters", true);
                    heapGasFlowParameters = value;
                    RaisePropertyChangedEvent("HeapGasFlowParameters", true);
                }
            }

        }

        /// <summary>
        /// Same pattern, with events named ThermalParameters.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the thermal properties for the heap.")]
        [CycadElement]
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

        /// <summary>
        /// Same pattern, with events named HeapBulkProperties.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the bulk properties for the heap.")]
        [CycadElement]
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

        /// <summary>
        /// Read-only. When the field is null and the unit is not disposed or disposing, a new
        /// collection owned by this unit is created and the flag set. Outside disposal, callers
        /// therefore get a non-null collection.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the thermal contact for heap with lifts.")]
        [InvalidateOnChanged(true)]
        [CycadElement]
        public ThermalContactsCollection ThermalContacts
        {
            get
            {
                if (thermalContacts == null && !Disposed && !Disposing)
                {
                    thermalContacts = new ThermalContactsCollection(this);
                    bThermalContacts = true;
                }
                return thermalContacts;
            }
        }

        /// <summary>
        /// The getter reports whether any contacts exist by going through ThermalContacts, which
        /// can create the collection. The setter only stores the flag, which this getter does not
        /// consult.
        /// </summary>
        [Browsable(false)]
        bool BThermalContacts
        {
            get
            {
                if (ThermalContacts.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                bThermalContacts = value;
            }
        }



        /// <summary>
        /// Volume, HeatLoss and ShaftWork are hidden from the property grid, and their reads and
        /// writes go straight to the base.
        /// </summary>
        [Browsable(false)]
        public override VolumeAndUnit Volume
        {
            get
            {
                return base.Volume;
            }
            set
            {
                base.Volume = value;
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
                base.HeatLoss = value;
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
                base.ShaftWork = value;
            }
        }

        /// <summary>
        /// Unlike the other hidden overrides, a changed value raises property events and calls
        /// Invalidate between the changing and changed events.
        /// </summary>
        [Browsable(false)]
        public override EnergyRateAndUnit HeatTransferDuty
        {
            get
            {
                return base.HeatTransferDuty;
            }
            set
            {
                if (HeatTransferDuty != value)
                {
                    RaisePropertyChangingEvent("HeatTransferDuty");
                    base.HeatTransferDuty = value;
                    Invalidate();
                    RaisePropertyChangedEvent("HeatTransferDuty");
                }
            }
        }

        /// <summary>
        /// Assigns to the base only when the value differs, and raises no property events.
        /// </summary>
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
                    base.EvaporationRate = value;
                }
            }
        }

        /// <summary>
        /// Declared without override, it exposes base.Temperature through a getter only, so it is
        /// shown read-only under Operating Conditions.
        /// </summary>
        [Category("Operating Conditions")]
        [Description("Temperature")]
        [Hookable(true), Recordable(true), InvalidateOnChanged(true), CycadElement]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        public TemperatureAndUnit Temperature
        {
            get
            {
                return base.Temperature;
            }
        }

        /// <summary>
        /// Shown read-only in the grid but still settable from code. The setter also copies the
        /// value into MBStreamIn as a number.
        /// </summary>
        [Category("Operating Conditions")]
        [Description("Pressure")]
        [Hookable(true), Recordable(true), InvalidateOnChanged(true)]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [CycadElement]
        public PressureAndUnit Pressure
        {
            get
            {
                return base.Pressure;
            }
            set
            {
                if (base.Pressure != value)
                {
                    RaisePropertyChangingEvent("Pressure", true);
                    base.Pressure = value;
                    // value.Pressure is text that double.Parse reads with the current culture.
                    // Text it cannot parse throws FormatException after base.Pressure has already
                    // been assigned and the changing event raised.
                    this.MBStreamIn.Pressure = double.Parse(value.Pressure);
                    RaisePropertyChangedEvent("Pressure", true);
                }

            }
        }

        /// <summary>
        /// Hidden from the grid; reads go straight to the base.
        /// </summary>
        [Browsable(false)]
        public override UnitDesignerCollection UnitDesigners
        {
            get
            {
                return base.UnitDesigners;
            }
        }

        /// <summary>
        /// Events fire only when a different enum value is set. The value is what
        /// SerializeObjectInfo and XmlProcessUnit store.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the weather model for the heap.")]
        [CycadElement]
        public eWeatherModel WeatherModel
        {
            get
            {
                return weatherModel;
            }
            set
            {
                if (weatherModel != value)
                {
                    RaisePropertyChangingEvent("WeatherModel", true);
                    weatherModel = value;
                    RaisePropertyChangedEvent("WeatherModel", true);
                }
            }

        }

        /// <summary>
        /// Gets and sets the heap dimensions group whose defaults the parameterless constructor
        /// fills in. Events carry the name HeapDimensions and fire only when a different object is
        /// assigned.
        /// </summary>
        [Category("Calculation")]
        [Description("Sets the thermal properties for the heap.")]
        [CycadElement]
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
        /// The value is fixed text for the grid cell, and the attached UIProfilePFDEventEditor does
        /// the work. XmlIgnore keeps it out of XmlSerializer output.
        /// </summary>
        [XmlIgnore()]
        [Category("Calculation")]
        [Description("Profiles Property Editor")]
        [Hookable(true), InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        [Editor(typeof(UIProfilePFDEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Profiles
        {
            get
            {
                return "Profiles";
            }
        }

        
        /// <summary>
        /// Result list accessor. Because the setter ignores null, the getter returns null only if
        /// the public field itself has been set to null.
        /// </summary>
        public List<XYDataset> HeapPerformance
        {
            get
            {
                return heapPerformance;
            }
            set
            {
                if (value != null)
                {
                    this.heapPerformance = value;
                }
            }
        }

        public List<XYDataset> HeapFlows
        {
            get
            {
                return heapFlows;
            }
            set
            {
                if (value != null)
                {
                    this.heapFlows = value;
                }
            }
        }

        public List<XYDataset> HeapEnergyBalance
        {
            get
            {
                return heapEnergyBalance;
            }
            set
            {
                if (value != null)
                {
                    this.heapEnergyBalance = value;
                }
            }
        }

        public List<XYDataset> HeapAverage
        {
            get
            {
                return heapAverage;
            }
            set
            {
                if (value != null)
                {
                    this.heapAverage = value;
                }
            }
        }
         
          
        public List<XYDataset> HeapProduction
        {
            get
            {
                return heapProduction;
            }
            set
            {
                if (value != null)
                {
                    this.heapProduction = value;
                }
            }
        }

        /// <summary>
        /// Same null-ignoring pattern for a list of profile groups; the accessors below follow it
        /// as well.
        /// </summary>
        public List<XYDatasets> HeapProfiles
        {
            get
            {
                return heapProfiles;
            }
            set
            {
                if (value != null)
                {
                    this.heapProfiles = value;
                }
            }
        }

        public List<XYDatasets> HeapComponentProfiles
        {
            get
            {
                return heapComponentProfiles;
            }
            set
            {
                if (value != null)
                {
                    this.heapComponentProfiles = value;
                }
            }
        }

        public List<XYDatasets> HeapGasFlowProfiles
        {
            get
            {
                return heapGasFlowProfiles;
            }
            set
            {
                if (value != null)
                {
                    this.heapGasFlowProfiles = value;
                }
            }
        }

        public List<XYDatasets> HeapElementAqueousProfiles
        {
            get
            {
                return heapElementAqueousProfiles;
            }
            set
            {
                if (value != null)
                {
                    this.heapElementAqueousProfiles = value;
                }
            }
        }

        public List<XYDatasets> HeapElementSolidProfiles
        {
            get
            {
                return heapElementSolidProfiles;
            }
            set
            {
                if (value != null)
                {
                    this.heapElementSolidProfiles = value;
                }
            }
        }

        public List<XYDatasets> HeapConversionProfiles
        {
            get
            {
                return heapConversionProfiles;
            }
            set
            {
                if (value != null)
                {
                    this.heapConversionProfiles = value;
                }
            }
        }

        public List<XYDataset> HeapAverageConversion 
        {
            get
            {
                return heapAverageConversion;
            }
            set
            {
                if (value != null)
                {
                    this.heapAverageConversion = value;
                }
            }
        }

        public List<XYDataset> HeapAverageRate
        {
            get
            {
                return heapAverageRate;
            }
            set
            {
                if (value != null)
                {
                    this.heapAverageRate = value;
                }
            }
        }

        public List<XYDatasets> HeapRateProfiles
        {
            get
            {
                return heapRateProfiles;
            }
            set
            {
                if (value != null)
                {
                    this.heapRateProfiles = value;
                }
            }
        }

        /// <summary>
        /// Like Profiles, this text fronts an editor, but here the text is stored and can be
        /// changed.
        /// </summary>
        [XmlIgnore()]
        [Category("Calculation")]
        [Description("Vapour Liquid Equilibria Property Editor")]
        [Hookable(true), InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [Editor(typeof(UIVapourLiquidEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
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
        /// FriendlyTypeName and Description both return the class name as fixed text.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get
            {
                return "HeapLeachPFD";
            }
        }

        [Browsable(false)]
        public override string Description
        {
            get
            {
                return "HeapLeachPFD";
            }
        }

        /// <summary>
        /// Connection points are created only when the unit has none, so an element that already
        /// has points keeps them. The inherited input1 and output1 are renamed for solution flow
        /// and moved to the left and top. Colouring runs on every add, before the base handles it.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            if (ConnectionPoints.Count == 0)
            {

                input1.PositionType = ElementPointPositionType.Left;
                input1.Name = "Solution In";
                output1.PositionType = ElementPointPositionType.Top;
                output1.Name = "Solution Out";

                ConnectionPoints.Add(input1);
                ConnectionPoints.Add(output1);
                ConnectionPoints.Add(gasIn);
                ConnectionPoints.Add(gasOut);
                ConnectionPoints.Add(stackingIn);
                ConnectionPoints.Add(reclaimingOut);
                // The order of these calls sets the order of ConnectionPoints: solution in,
                // solution out, gas in, gas out, stacking, reclaiming, design point.
                ConnectionPoints.Add(designpt);
            }
            ColorAllConnectionPoints();
            base.OnAddToDiagram(document);
        }

        /// <summary>
        /// After the base updates the geometry, the gas inlet is repositioned and the equipment tag
        /// is pinned to bottom centre, so neither is left in an old place after a resize or move.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            PositionConnectionPoints();
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        /// <summary>
        /// Offsets the gas inlet by (0, -height/15); for the default 1 m tall symbol that is about
        /// -0.067 m. Only gasIn is moved, and the other points keep the placement given by their
        /// position types.
        /// </summary>
        void PositionConnectionPoints()
        {
            MeasurementUnit height = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
  
            height = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;

            Point2D point1;
            point1 = new Point2D();
            point1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            point1.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            point1.Y -= height / 15.0;

            if (gasIn != null)
            {
                gasIn.Offset = new Point2DExtended(point1);
            }      
        }

        /// <summary>
        /// The heap symbol is drawn only for the standard drawing selection, before whatever the
        /// base then draws.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws within the bounding rectangle, adding vertical offsets to Top in the same
        /// direction as Bottom. It draws a filled four-sided outline, a top line with nine marks,
        /// and a ticked line near the base.
        /// </summary>
        void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit width;
            width = new MeasurementUnit();
            width = this.BoundingRectangle.Right - this.BoundingRectangle.Left;

            MeasurementUnit height;
            height = new MeasurementUnit();
            height = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;

            Point2D point1;
            point1 = new Point2D();
            point1.Y = this.BoundingRectangle.Top;
            point1.X = this.BoundingRectangle.Left;
            Point2D point2;
            point2 = new Point2D();
            point2.Y = this.BoundingRectangle.Top;
            point2.X = this.BoundingRectangle.Right;
            Point2D point3;
            point3 = new Point2D();
            point3.Y = this.BoundingRectangle.Bottom;
            point3.X = this.BoundingRectangle.Left;
            Point2D point4;
            point4 = new Point2D();
            point4.Y = this.BoundingRectangle.Bottom;
            point4.X = this.BoundingRectangle.Right;

            Point2D origin;
            Point2D terminus;
            origin = new Point2D();
            terminus = new Point2D();
            // The outline's top corners are inset by width/10 from each side and shifted height/6
            // from Top, while its bottom corners are the rectangle's own bottom corners. On the
            // default 4 m by 1 m symbol, the top edge runs from 0.4 m to 3.6 m across, about 0.167
            // m from Top.
            origin.X = point1.X + width / 10.0;
            origin.Y = point1.Y + height / 6.0;
            terminus.X = point2.X - width / 10.0;
            terminus.Y = point2.Y + height / 6.0;
            Line seg1 = new Line(origin, terminus);
            origin.X = point2.X - width / 10.0;
            origin.Y = point2.Y + height / 6.0;
            terminus.X = point4.X;
            terminus.Y = point4.Y;
            Line seg2 = new Line(origin, terminus);
            origin.X = point4.X;
            origin.Y = point4.Y;
            terminus.X = point3.X;
            terminus.Y = point3.Y;
            Line seg3 = new Line(origin, terminus);
            origin.X = point3.X;
            origin.Y = point3.Y;
            terminus.X = point1.X + width / 10.0;
            terminus.Y = point1.Y + height / 6.0;
            Line seg4 = new Line(origin, terminus);
            Polyspline TriGeometry = new Polyspline();
            TriGeometry.AddToTail(seg1);
            TriGeometry.AddToTail(seg2);
            TriGeometry.AddToTail(seg3);
            TriGeometry.AddToTail(seg4);
            TriGeometry.CloseFigure();
            // The outline is filled and drawn with the current style, before TempStyle is applied
            // to the lines that follow.
            Rendering.FillGeometryPrimitive(engine, TriGeometry);
            Rendering.DrawGeometryPrimitive(engine, TriGeometry);

            Point2D point0;
            point0 = new Point2D();
            // TempStyle gives the top line, the marks and the base line a 0.35 mm solid outline;
            // the using block disposes it after the last line is drawn.
            using (var TempStyle = new Style())
            {
                MeasurementUnit lineWidth = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);
                TempStyle.OutlineProperties.Weight = new LineWeight(lineWidth);
                TempStyle.OutlineProperties.DashStyle = LineDashStyle.Solid;

                engine.Graphics.SetStyle(TempStyle);
                // The top line runs along Top from the left edge to width/10 short of the right
                // edge.
                origin.X = point1.X;
                origin.Y = point1.Y;
                terminus.X = point2.X - width / 10.0;
                terminus.Y = point2.Y;
                Line tempLine = new Line(origin, terminus);
                Rendering.DrawGeometryPrimitive(engine, tempLine);
                // circleWidth is one twelfth of the rectangle height and sets the size of each
                // mark, about 0.083 m for the default 1 m height.
                MeasurementUnit circleWidth = this.BoundingRectangle.Height / 12;
                // Nine marks are spaced 0.8*width/8 = width/10 apart, from width/10 to 9*width/10
                // from the left; on a 4 m width they sit at 0.4 m, 0.8 m and so on to 3.6 m. Each
                // mark is a straight stroke 0.85*circleWidth long plus two strokes reaching
                // 0.4*circleWidth to either side at 0.65*circleWidth.
                for (int i = 0; i < 9; i++)
                {
                    point0.X = point1.X + width / 10.0 + (0.8 * width / 8.0 * (double)i);
                    origin.Y = point2.Y;
                    origin.X = point0.X;
                    terminus.Y = point2.Y + 0.85 * circleWidth;
                    terminus.X = point0.X;

                    Line tempLineCirc = new Line(origin, terminus);
                    Rendering.DrawGeometryPrimitive(engine, tempLineCirc);
                    origin.Y = point2.Y;
                    origin.X = point0.X;
                    terminus.Y = point2.Y + 0.65 * circleWidth;
                    terminus.X = point0.X + 0.4 * circleWidth;

                    Line tempLineCira = new Line(origin, terminus);
                    Rendering.DrawGeometryPrimitive(engine, tempLineCira);
                    origin.Y = point2.Y;
                    origin.X = point0.X;
                    terminus.Y = point2.Y + 0.65 * circleWidth;
                    terminus.X = point0.X - 0.4 * circleWidth;

                    Line tempLineCirl = new Line(origin, terminus);
                    Rendering.DrawGeometryPrimitive(engine, tempLineCirl);
                }

                // The base line lies height/15 from Bottom and runs from the left edge to width/20
                // short of the right edge.
                origin.X = point3.X;
                origin.Y = point3.Y - height / 15.0;
                terminus.X = point4.X - width / 20.0;
                terminus.Y = point3.Y - height / 15.0;
                Line tempLine2 = new Line(origin, terminus);
                Rendering.DrawGeometryPrimitive(engine, tempLine2);
                // Nineteen ticks are spaced width*0.9/18 = width/20 apart, from width/20 to
                // 19*width/20, each reaching height/30 from the base line away from Bottom. On the
                // default 4 m by 1 m symbol the ticks are 0.2 m apart and about 0.033 m long.
                for (int i = 0; i < 19; i++)
                {
                    point0.X = point1.X + width / 20.0 + (width * 0.9 / 18.0 * (double)i);
                    origin.X = point0.X;
                    origin.Y = point3.Y - height / 15.0 - height / 30.0;
                    terminus.X = point0.X;
                    terminus.Y = point3.Y - height / 15.0;

                    Line tempLine2i = new Line(origin, terminus);
                    Rendering.DrawGeometryPrimitive(engine, tempLine2i);
                }
            }
        }

        /// <summary>
        /// After the base export, looks up the ParameterList child of node and has each parameter
        /// group append its entries there; the gas flow group also uses a method named
        /// XmlHeapFlowParameters. The weather model goes into its own DailyWeatherConditionsList
        /// element as its enum name.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            CycadXml cxml = new CycadXml();

            XmlNode XmlRootNode = node.SelectSingleNode("ParameterList");

            thermalParameters.XmlHeapThermalParameters(XmlRootNode, doc);
            heapDimensions.XmlHeapDimensions(XmlRootNode, doc);
            heapBulkProperties.XmlheapBulkProperties(XmlRootNode, doc);
            thermalContacts.XmlThermalContactsProperties(XmlRootNode, doc);
            heapFlowParameters.XmlHeapFlowParameters(XmlRootNode, doc);
            heapGasFlowParameters.XmlHeapFlowParameters(XmlRootNode, doc);

           
            XmlElement rootNode = node.OwnerDocument.CreateElement("DailyWeatherConditionsList");
            cxml.AppendXmlParameterNode(rootNode, "Weather Model", weatherModel.ToString(), "");
            XmlRootNode.AppendChild(rootNode);
            // XmlRootNode was found under node, so AppendChild moves it instead of copying it, and
            // ParameterList becomes node's last child.
            node.AppendChild(XmlRootNode);
        }

        /// <summary>
        /// Fills one spreadsheet row, starting one column to the right of col: type, temperature,
        /// pressure, volume, design volume, materials, mass out, mass in, their difference and heat
        /// duty. With col = 0 these land in columns 1 to 10. The row is returned unchanged, since
        /// nothing here advances it.
        /// </summary>
        public int EquipmentList(int row, int col, FarPoint.Win.Spread.SheetView shv)
        {
            int tcol = col;
            int trow = row;

            tcol++;
            //Type of Equipment
            if (EquipmentType == "")
                EquipmentType = ProcessType;
            shv.Cells[trow, tcol].Text = EquipmentType;

            //Temperatures
            tcol++;
            shv.Cells[trow, tcol].Text = Temperature.Temperature + ", " + Temperature.Unit;

            //Pressures
            tcol++;
            shv.Cells[trow, tcol].Text = this.Pressure.Pressure + ", " + this.Pressure.Unit;

            //Volumes
            tcol++;
            shv.Cells[trow, tcol].Text = VolumeToUnit();

            tcol++;
            shv.Cells[trow, tcol].Text = VolumeDesignToUnit();

            //Material of Construction
            tcol++;
            shv.Cells[trow, tcol].Text = this.MaterialsOfConstruction.ToString();

            double massOut = 0;
            double massIn = 0;
            // One number cell type with four decimal places is shared by the three mass cells.
            FarPoint.Win.Spread.CellType.NumberCellType TempCell = new FarPoint.Win.Spread.CellType.NumberCellType();
            TempCell.DecimalPlaces = 4;
            
            tcol++;
            // massOut is kept for the difference, while the cell is filled from a second
            // MassToUnit call.
            massOut = this.MassToUnit();
            shv.Cells[trow, tcol].Value = MassToUnit();
            shv.Cells[trow, tcol].CellType = TempCell;

            tcol++;
            massIn = this.MassFromUnit();
            shv.Cells[trow, tcol].Value = massIn;
            shv.Cells[trow, tcol].CellType = TempCell;
            
            tcol++;
            // Net mass is mass in minus mass out; for 12.5 in and 12.0 out the cell shows 0.5000.
            shv.Cells[trow, tcol].Value = (massIn - massOut);
            shv.Cells[trow, tcol].CellType = TempCell;

            tcol++;
            shv.Cells[trow, tcol].Text = this.HeatTransferDuty.EnergyRate + " " + this.HeatTransferDuty.Unit;

            return trow;
        }

        /// <summary>
        /// MassToUnit and MassFromUnit each build a new MassAndEnergyFlowsProcessUnit and ask it
        /// for this unit's mass figure.
        /// </summary>
        double MassToUnit()
        {
            return new MassAndEnergyFlowsProcessUnit().MassToUnit(this);
        }

        double MassFromUnit()
        {
            return new MassAndEnergyFlowsProcessUnit().MassFromUnit(this);
        }

        /// <summary>
        /// Formats with "{0:f2}", so a volume of 3.14159 becomes "3.14", followed by ", " and the
        /// unit text from the same helper. The decimal separator follows the current culture.
        /// </summary>
        string VolumeToUnit()
        {
            MassAndEnergyFlowsProcessUnit level1 = new MassAndEnergyFlowsProcessUnit();
            int resolution = 2;
            string format = "{0:f" + resolution.ToString() + "}";

            double volumeOut = level1.VolumeToUnit(this);
            string unitType = level1.ProcessStreamVolumeUnits();
            return string.Format(format, volumeOut) + ", " + unitType;
        }

        /// <summary>
        /// Same two-decimal format as VolumeToUnit, applied to the design volume.
        /// </summary>
        string VolumeDesignToUnit()
        {
            MassAndEnergyFlowsProcessUnit level1 = new MassAndEnergyFlowsProcessUnit();
            int resolution = 2;
            string format = "{0:f" + resolution.ToString() + "}";

            double volumeOut = level1.VolumeDesignToUnit(this);
            string unitType = level1.ProcessStreamVolumeUnits();
            return string.Format(format, volumeOut) + ", " + unitType;
        }

        /// <summary>
        /// When events may be raised, any handler registered under "DoubleClick" runs first, and
        /// then a performance form for this unit is shown modally, with or without a handler. After
        /// ShowDialog returns, the form is closed if its result is OK or Cancel.
        /// </summary>
        protected override void OnDoubleClick(DiagramMouseEventArgs e)
        {
            if (CanRaiseEvents())
            {
                DiagramMouseEventHandler handler = Events["DoubleClick"] as DiagramMouseEventHandler;
                if (handler != null)
                {
                    handler(this, e);
                }

                HeapPFDPerformanceForm UIFrm = new HeapPFDPerformanceForm(this);
                UIFrm.ShowDialog();

                if (UIFrm.DialogResult == DialogResult.OK || UIFrm.DialogResult == DialogResult.Cancel)
                {
                    UIFrm.Close();
                }
            }
        }
    }
}
