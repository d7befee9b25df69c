using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The flow of one component of a stream: its rate and unit, the component, its state
    /// ("(s)", "(l)", "(g)"), its formula and the property database it comes from.
    /// </summary>
    [Serializable()]
    public class Flow : ICloneable, IInlineSerialization
    {
        private double flowrate;
        private string component = "";
        private string state = "";
        private string units = "t/h";
        private string chemicalFormula = "";
        private string chemicalFormulaName = "";
        private string dataBase = "";
        private bool psdCheck;
        private bool deserializing;

        public Flow()
        {
        }

        public Flow(double flowrate, string component, string state, string units, string chemicalFormula, string chemicalFormulaName, string dataBase)
        {
            this.flowrate = flowrate;
            this.component = component;
            this.state = state;
            this.units = units;
            this.chemicalFormula = chemicalFormula;
            this.chemicalFormulaName = chemicalFormulaName;
            this.dataBase = dataBase;
        }

        protected Flow(StructuredDeserializationArchive archive)
        {
        }

        public double Flowrate
        {
            get { return flowrate; }
            set { flowrate = value; }
        }

        public string Component
        {
            get { return component; }
            set { component = value; }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string Units
        {
            get { return units; }
            set { units = value; }
        }

        public string ChemicalFormula
        {
            get { return chemicalFormula; }
            set { chemicalFormula = value; }
        }

        public string ChemicalFormulaName
        {
            get { return chemicalFormulaName; }
            set { chemicalFormulaName = value; }
        }

        public string DataBase
        {
            get { return dataBase; }
            set { dataBase = value; }
        }

        /// <summary>
        /// True when the component carries a particle size distribution.
        /// </summary>
        public bool PSDCheck
        {
            get { return psdCheck; }
            set { psdCheck = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(flowrate);
            archive.Write(component == null ? "" : component);
            archive.Write(state == null ? "" : state);
            archive.Write(units == null ? "" : units);
            archive.Write(chemicalFormula == null ? "" : chemicalFormula);
            archive.Write(chemicalFormulaName == null ? "" : chemicalFormulaName);
            archive.Write(dataBase == null ? "" : dataBase);
            archive.Write(psdCheck);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            flowrate = archive.ReadDouble();
            component = archive.ReadString();
            state = archive.ReadString();
            units = archive.ReadString();
            chemicalFormula = archive.ReadString();
            chemicalFormulaName = archive.ReadString();
            dataBase = archive.ReadString();
            psdCheck = archive.ReadBoolean();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// The mass balance of a stream: its component flows and its totals, densities, moisture,
    /// volume flow, temperature and pressure.
    /// </summary>
    [Serializable()]
    public class MassBalanceStream : ICloneable, IInlineSerialization
    {
        private ArrayList flowList = new ArrayList();
        private double streamTotalMass;
        private double streamTotalMassSolid;
        private double streamTotalMassLiquid;
        private double densitySolid;
        private double densityLiquid;
        private double density;
        private double moisture;
        private double volmetricFlow;
        private double temperature;
        private double pressure;
        private Distribution psdOverall = new Distribution();
        private bool psdOverallCheck;
        private MaterialProperties materialProperties = new MaterialProperties();
        private bool deserializing;

        public MassBalanceStream()
        {
        }

        protected MassBalanceStream(StructuredDeserializationArchive archive)
        {
        }

        public ArrayList FlowList
        {
            get { return flowList; }
            set { flowList = value; }
        }

        public double StreamTotalMass
        {
            get { return streamTotalMass; }
            set { streamTotalMass = value; }
        }

        public double StreamTotalMassSolid
        {
            get { return streamTotalMassSolid; }
            set { streamTotalMassSolid = value; }
        }

        public double StreamTotalMassLiquid
        {
            get { return streamTotalMassLiquid; }
            set { streamTotalMassLiquid = value; }
        }

        public double DensitySolid
        {
            get { return densitySolid; }
            set { densitySolid = value; }
        }

        public double DensityLiquid
        {
            get { return densityLiquid; }
            set { densityLiquid = value; }
        }

        public double Density
        {
            get { return density; }
            set { density = value; }
        }

        public double Moisture
        {
            get { return moisture; }
            set { moisture = value; }
        }

        /// <summary>
        /// The volume flow, m3/h.
        /// </summary>
        public double VolmetricFlow
        {
            get { return volmetricFlow; }
            set { volmetricFlow = value; }
        }

        public double Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }

        public double Pressure
        {
            get { return pressure; }
            set { pressure = value; }
        }

        /// <summary>
        /// The particle size distribution of the stream's solids.
        /// </summary>
        public Distribution PSDOverall
        {
            get { return psdOverall; }
            set { psdOverall = value; }
        }

        /// <summary>
        /// True when the stream carries a particle size distribution.
        /// </summary>
        public bool PSDOverallCheck
        {
            get { return psdOverallCheck; }
            set { psdOverallCheck = value; }
        }

        public MaterialProperties MaterialProperties
        {
            get { return materialProperties; }
            set { materialProperties = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(flowList.Count);
            foreach (Flow f in flowList)
            {
                archive.WriteObject(f);
            }
            archive.Write(streamTotalMass);
            archive.Write(streamTotalMassSolid);
            archive.Write(streamTotalMassLiquid);
            archive.Write(densitySolid);
            archive.Write(densityLiquid);
            archive.Write(density);
            archive.Write(moisture);
            archive.Write(volmetricFlow);
            archive.Write(temperature);
            archive.Write(pressure);
            archive.WriteObject(psdOverall);
            archive.Write(psdOverallCheck);
            archive.WriteObject(materialProperties);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            flowList = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                flowList.Add(archive.ReadObject() as Flow);
            }
            streamTotalMass = archive.ReadDouble();
            streamTotalMassSolid = archive.ReadDouble();
            streamTotalMassLiquid = archive.ReadDouble();
            densitySolid = archive.ReadDouble();
            densityLiquid = archive.ReadDouble();
            density = archive.ReadDouble();
            moisture = archive.ReadDouble();
            volmetricFlow = archive.ReadDouble();
            temperature = archive.ReadDouble();
            pressure = archive.ReadDouble();
            psdOverall = archive.ReadObject() as Distribution;
            psdOverallCheck = archive.ReadBoolean();
            materialProperties = archive.ReadObject() as MaterialProperties;
        }

        public object Clone()
        {
            MassBalanceStream m = MemberwiseClone() as MassBalanceStream;
            m.flowList = new ArrayList();
            foreach (Flow f in flowList)
            {
                m.flowList.Add(f.Clone());
            }
            m.psdOverall = psdOverall.Clone() as Distribution;
            m.materialProperties = materialProperties.Clone() as MaterialProperties;
            return m;
        }
    }

    /// <summary>
    /// The tag of a process stream.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ProcessStreamTagAndPosition : ICloneable, IInlineSerialization
    {
        private string processStreamTag = "";
        private bool deserializing;

        public ProcessStreamTagAndPosition()
        {
        }

        protected ProcessStreamTagAndPosition(StructuredDeserializationArchive archive)
        {
        }

        public string ProcessStreamTag
        {
            get { return processStreamTag; }
            set { processStreamTag = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(processStreamTag == null ? "" : processStreamTag);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            processStreamTag = archive.ReadString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return processStreamTag;
        }
    }

    /// <summary>
    /// A process stream: the routed connector that carries material from an outlet of one unit
    /// to an inlet of another, with its number, its tag and its mass balance.
    /// </summary>
    public class ProcessStream : RoutingConnector
    {
        private int processStreamID = -1;
        private ProcessStreamTagAndPosition processStreamTagAndPosition = new ProcessStreamTagAndPosition();
        private MassBalanceStream mbStream = new MassBalanceStream();
        private string connectionTag = "";

        public ProcessStream()
        {
        }

        protected ProcessStream(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(processStreamID);
            archive.WriteObject(processStreamTagAndPosition);
            archive.WriteObject(mbStream);
            archive.Write(connectionTag == null ? "" : connectionTag);
        }

        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(1, 0, 0, 0);
            processStreamID = archive.ReadInt32();
            processStreamTagAndPosition = archive.ReadObject() as ProcessStreamTagAndPosition;
            mbStream = archive.ReadObject() as MassBalanceStream;
            connectionTag = archive.ReadString();
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            if (shallowCopy is ProcessStream)
            {
                (shallowCopy as ProcessStream).processStreamTagAndPosition = processStreamTagAndPosition.Clone() as ProcessStreamTagAndPosition;
                (shallowCopy as ProcessStream).mbStream = mbStream.Clone() as MassBalanceStream;
            }
        }

        [Category("Process Stream")]
        [CycadElement]
        public int ProcessStreamID
        {
            get { return processStreamID; }
            set { processStreamID = value; }
        }

        [Category("Process Stream")]
        [CycadElement]
        public ProcessStreamTagAndPosition ProcessStreamTagAndPosition
        {
            get { return processStreamTagAndPosition; }
            set { processStreamTagAndPosition = value; }
        }

        /// <summary>
        /// The tag of the splitter outlet the stream leaves from.
        /// </summary>
        [Browsable(false)]
        public string ConnectionTag
        {
            get { return connectionTag; }
            set { connectionTag = value; }
        }

        [Browsable(false)]
        public MassBalanceStream MBStream
        {
            get { return mbStream; }
            set { mbStream = value; }
        }
    }

    /// <summary>
    /// Finds the process streams that end at (feed) or start from a unit.
    /// </summary>
    public class ProcessUnitHelperClass
    {
        public SimpleElementCollection GetInputStreamsToUnit(Element unit)
        {
            return GetStreams(unit, PlugPointType.End);
        }

        public SimpleElementCollection GetOutputStreamsFromUnit(Element unit)
        {
            return GetStreams(unit, PlugPointType.Start);
        }

        private static SimpleElementCollection GetStreams(Element unit, PlugPointType end)
        {
            SimpleElementCollection result = new SimpleElementCollection();
            foreach (ConnectionPoint connectionPoint in unit.ConnectionPoints)
            {
                if (connectionPoint.ConnectionsCount == 0)
                {
                    continue;
                }
                foreach (PlugPoint plugPoint in connectionPoint.Connections)
                {
                    if (plugPoint.Owner is ProcessStream && plugPoint.Type == end && !result.Contains(plugPoint.Owner))
                    {
                        result.Add(plugPoint.Owner);
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Sums the mass and volume flows of the streams into and out of a unit, for the equipment
    /// list and the design criteria.
    /// </summary>
    public class MassAndEnergyFlowsProcessUnit
    {
        private ProcessUnitHelperClass helper = new ProcessUnitHelperClass();

        /// <summary>The total mass flow of the streams feeding unit.</summary>
        public double MassToUnit(Element unit)
        {
            double mass = 0;
            foreach (ProcessStream s in helper.GetInputStreamsToUnit(unit))
            {
                mass += s.MBStream.StreamTotalMass;
            }
            return mass;
        }

        /// <summary>The total mass flow of the streams leaving unit.</summary>
        public double MassFromUnit(Element unit)
        {
            double mass = 0;
            foreach (ProcessStream s in helper.GetOutputStreamsFromUnit(unit))
            {
                mass += s.MBStream.StreamTotalMass;
            }
            return mass;
        }

        /// <summary>The total volume flow of the streams feeding unit.</summary>
        public double VolumeToUnit(Element unit)
        {
            double volume = 0;
            foreach (ProcessStream s in helper.GetInputStreamsToUnit(unit))
            {
                volume += s.MBStream.VolmetricFlow;
            }
            return volume;
        }

        /// <summary>
        /// The volume flow feeding unit times the unit's design factor (1 for a unit without
        /// one).
        /// </summary>
        public double VolumeDesignToUnit(Element unit)
        {
            double factor = 1.0;
            PropertyDescriptor designFactor = TypeDescriptor.GetProperties(unit)["DesignFactor"];
            if (designFactor != null && designFactor.PropertyType == typeof(double))
            {
                factor = (double)designFactor.GetValue(unit);
            }
            return VolumeToUnit(unit) * factor;
        }

        /// <summary>The unit of the stream volume flows.</summary>
        public string ProcessStreamVolumeUnits()
        {
            return "m3/h";
        }
    }

    /// <summary>
    /// A design specification attached to a process unit (listed in the unit's UnitDesigners).
    /// </summary>
    [Serializable()]
    public class UnitDesigner : ICloneable, IInlineSerialization
    {
        private string name = "";
        private int processUnitID = -1;
        private int unitDesignerID = -1;
        [NonSerialized()]
        private Element owner;
        private bool deserializing;

        public UnitDesigner()
        {
        }

        protected UnitDesigner(StructuredDeserializationArchive archive)
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int ProcessUnitID
        {
            get { return processUnitID; }
            set { processUnitID = value; }
        }

        public int UnitDesignerID
        {
            get { return unitDesignerID; }
            set { unitDesignerID = value; }
        }

        [Browsable(false)]
        public Element Owner
        {
            get { return owner; }
        }

        public void SetOwner(Element owner)
        {
            this.owner = owner;
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(name == null ? "" : name);
            archive.Write(processUnitID);
            archive.Write(unitDesignerID);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            name = archive.ReadString();
            processUnitID = archive.ReadInt32();
            unitDesignerID = archive.ReadInt32();
        }

        public object Clone()
        {
            UnitDesigner u = MemberwiseClone() as UnitDesigner;
            u.owner = null;
            return u;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
