using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// How the heat loss of a unit is given.
    /// </summary>
    public enum eHeatLossModel
    {
        Absolute,
        Percentage,
        HeatTransferCoefficient
    }

    /// <summary>
    /// The heat lost by a unit: an absolute rate, a percentage of the heat content, or from the
    /// shell area, shell temperature and heat transfer coefficient.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class EnergyLoss : ICloneable, IInlineSerialization
    {
        private eHeatLossModel model = eHeatLossModel.Absolute;
        private EnergyRateAndUnit heatLoss = new EnergyRateAndUnit();
        private ValueAndPercentage heatLossPercentage = new ValueAndPercentage();
        private AreaAndUnit area = new AreaAndUnit();
        private TemperatureAndUnit shellTemperature = new TemperatureAndUnit();
        private HeatTransferAndUnit heatTransferCoefficient = new HeatTransferAndUnit();
        private bool deserializing;

        public EnergyLoss()
        {
        }

        protected EnergyLoss(StructuredDeserializationArchive archive)
        {
        }

        public eHeatLossModel Model
        {
            get { return model; }
            set { model = value; }
        }

        public EnergyRateAndUnit HeatLoss
        {
            get { return heatLoss; }
            set { heatLoss = value; }
        }

        public ValueAndPercentage HeatLossPercentage
        {
            get { return heatLossPercentage; }
            set { heatLossPercentage = value; }
        }

        public AreaAndUnit Area
        {
            get { return area; }
            set { area = value; }
        }

        public TemperatureAndUnit ShellTemperature
        {
            get { return shellTemperature; }
            set { shellTemperature = value; }
        }

        public HeatTransferAndUnit HeatTransferCoefficient
        {
            get { return heatTransferCoefficient; }
            set { heatTransferCoefficient = value; }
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
            archive.Write((int)model);
            archive.WriteObject(heatLoss);
            archive.WriteObject(heatLossPercentage);
            archive.WriteObject(area);
            archive.WriteObject(shellTemperature);
            archive.WriteObject(heatTransferCoefficient);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            model = (eHeatLossModel)archive.ReadInt32();
            heatLoss = archive.ReadObject() as EnergyRateAndUnit;
            heatLossPercentage = archive.ReadObject() as ValueAndPercentage;
            area = archive.ReadObject() as AreaAndUnit;
            shellTemperature = archive.ReadObject() as TemperatureAndUnit;
            heatTransferCoefficient = archive.ReadObject() as HeatTransferAndUnit;
        }

        public object Clone()
        {
            EnergyLoss e = MemberwiseClone() as EnergyLoss;
            e.heatLoss = heatLoss.Clone() as EnergyRateAndUnit;
            e.heatLossPercentage = heatLossPercentage.Clone() as ValueAndPercentage;
            e.area = area.Clone() as AreaAndUnit;
            e.shellTemperature = shellTemperature.Clone() as TemperatureAndUnit;
            e.heatTransferCoefficient = heatTransferCoefficient.Clone() as HeatTransferAndUnit;
            return e;
        }

        /// <summary>
        /// Appends the heat loss parameters of loss under node.
        /// </summary>
        public void XmlHeatLoss(EnergyLoss loss, XmlNode node)
        {
            CycadXml xml = new CycadXml();
            xml.AppendXmlParameterNode(node, "Heat Loss Absolute", loss.HeatLoss.EnergyRate, loss.HeatLoss.Unit);
            xml.AppendXmlParameterNode(node, "Heat Loss Model", loss.Model.ToString(), "");
            xml.AppendXmlParameterNode(node, "Heat Loss Percentage", loss.HeatLossPercentage.Percentage, loss.HeatLossPercentage.Unit);
            xml.AppendXmlParameterNode(node, "Heat Loss Area", loss.Area.Area, loss.Area.Unit);
            xml.AppendXmlParameterNode(node, "Heat Loss Shell Temperature", loss.ShellTemperature.Temperature, loss.ShellTemperature.Unit);
            xml.AppendXmlParameterNode(node, "Heat Loss Coefficient", loss.HeatTransferCoefficient.HeatTransferCoefficient, loss.HeatTransferCoefficient.Unit);
        }

        public override string ToString()
        {
            return "Heat Loss";
        }
    }

    /// <summary>
    /// The work done on a unit by a rotating shaft: the shaft work, the motor power and the
    /// gearbox efficiency.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Shaftwork : ICloneable, IInlineSerialization
    {
        private EnergyRateAndUnit shaftWork = new EnergyRateAndUnit();
        private PowerAndUnit motorPower = new PowerAndUnit();
        private ValueAndPercentage efficiency = new ValueAndPercentage("100.0");
        private bool deserializing;

        public Shaftwork()
        {
        }

        protected Shaftwork(StructuredDeserializationArchive archive)
        {
        }

        public EnergyRateAndUnit ShaftWork
        {
            get { return shaftWork; }
            set { shaftWork = value; }
        }

        public PowerAndUnit MotorPower
        {
            get { return motorPower; }
            set { motorPower = value; }
        }

        public ValueAndPercentage Efficiency
        {
            get { return efficiency; }
            set { efficiency = value; }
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
            archive.WriteObject(shaftWork);
            archive.WriteObject(motorPower);
            archive.WriteObject(efficiency);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            shaftWork = archive.ReadObject() as EnergyRateAndUnit;
            motorPower = archive.ReadObject() as PowerAndUnit;
            efficiency = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            Shaftwork s = MemberwiseClone() as Shaftwork;
            s.shaftWork = shaftWork.Clone() as EnergyRateAndUnit;
            s.motorPower = motorPower.Clone() as PowerAndUnit;
            s.efficiency = efficiency.Clone() as ValueAndPercentage;
            return s;
        }

        /// <summary>
        /// Appends the shaft work parameters of work under node.
        /// </summary>
        public void XmlShaftwork(Shaftwork work, XmlNode node)
        {
            CycadXml xml = new CycadXml();
            xml.AppendXmlParameterNode(node, "Shaft Work", work.ShaftWork.EnergyRate, work.ShaftWork.Unit);
            xml.AppendXmlParameterNode(node, "Motor Power", work.MotorPower.Power, work.MotorPower.Unit);
            xml.AppendXmlParameterNode(node, "Gearbox Efficiency", work.Efficiency.Percentage, "");
        }

        public override string ToString()
        {
            return "Shaft Work";
        }
    }

    /// <summary>
    /// One reaction of a unit: its equation and the conversion of its base component.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Reaction : ICloneable, IInlineSerialization
    {
        private string equation = "";
        private string baseComponent = "";
        private ValueAndPercentage conversion = new ValueAndPercentage("100.0");
        private bool deserializing;

        public Reaction()
        {
        }

        protected Reaction(StructuredDeserializationArchive archive)
        {
        }

        [Description("The reaction equation, e.g. CuO + H2SO4 = CuSO4 + H2O.")]
        public string Equation
        {
            get { return equation; }
            set { equation = value; }
        }

        [Description("The component whose conversion is given.")]
        public string BaseComponent
        {
            get { return baseComponent; }
            set { baseComponent = value; }
        }

        [Description("The conversion of the base component.")]
        public ValueAndPercentage Conversion
        {
            get { return conversion; }
            set { conversion = value; }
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
            archive.Write(equation == null ? "" : equation);
            archive.Write(baseComponent == null ? "" : baseComponent);
            archive.WriteObject(conversion);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            equation = archive.ReadString();
            baseComponent = archive.ReadString();
            conversion = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            Reaction r = MemberwiseClone() as Reaction;
            r.conversion = conversion.Clone() as ValueAndPercentage;
            return r;
        }

        public override string ToString()
        {
            return equation;
        }
    }

    /// <summary>
    /// The reactions of a unit.
    /// </summary>
    [Serializable()]
    public class ReactionExtList : ICloneable, IInlineSerialization
    {
        private ArrayList reactionList = new ArrayList();
        private bool deserializing;

        public ReactionExtList()
        {
        }

        protected ReactionExtList(StructuredDeserializationArchive archive)
        {
        }

        public ArrayList ReactionList
        {
            get { return reactionList; }
            set { reactionList = value; }
        }

        public int Add(Reaction reaction)
        {
            return reactionList.Add(reaction);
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
            archive.Write(reactionList.Count);
            foreach (Reaction r in reactionList)
            {
                archive.WriteObject(r);
            }
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            reactionList = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                reactionList.Add(archive.ReadObject() as Reaction);
            }
        }

        public object Clone()
        {
            ReactionExtList l = new ReactionExtList();
            foreach (Reaction r in reactionList)
            {
                l.reactionList.Add(r.Clone());
            }
            return l;
        }

        /// <summary>
        /// Appends a ReactionList node with one parameter per reaction under node.
        /// </summary>
        public void XmlWriteReactions(XmlNode node)
        {
            CycadXml xml = new CycadXml();
            XmlElement list = node.OwnerDocument.CreateElement("ReactionList");
            foreach (Reaction r in reactionList)
            {
                XmlNode p = xml.AppendXmlParameterNode(list, "Reaction", r.Equation, "");
                xml.AppendXmlNode(p, "BaseComponent", r.BaseComponent);
                xml.AppendXmlNode(p, "Conversion", r.Conversion.Percentage);
            }
            node.AppendChild(list);
        }

        /// <summary>
        /// Writes one row per reaction (equation, base component, conversion) to the process
        /// design criteria sheet below row and returns the last row written.
        /// </summary>
        public int WriteReactionsPDC(int row, FarPoint.Win.Spread.SheetView pdc, ArrayList reactions)
        {
            int ro = row;
            foreach (Reaction r in reactions)
            {
                ro++;
                pdc.Cells[ro, 1].Text = r.Equation;
                pdc.Cells[ro, 3].Text = r.BaseComponent;
                pdc.Cells[ro, 4].Text = r.Conversion.Percentage + " " + r.Conversion.Unit;
            }
            return ro;
        }

        public override string ToString()
        {
            return "Reactions";
        }
    }

    /// <summary>
    /// How a unit is heated or cooled.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HeatTransfer : ICloneable, IInlineSerialization
    {
        private eHeatTransferEquipment heatTransferEquipment = eHeatTransferEquipment.None;
        private bool deserializing;

        public HeatTransfer()
        {
        }

        protected HeatTransfer(StructuredDeserializationArchive archive)
        {
        }

        public eHeatTransferEquipment HeatTransferEquipment
        {
            get { return heatTransferEquipment; }
            set { heatTransferEquipment = value; }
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
            archive.Write((int)heatTransferEquipment);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            heatTransferEquipment = (eHeatTransferEquipment)archive.ReadInt32();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Appends the heat transfer equipment of transfer under node.
        /// </summary>
        public void XmlHeatTransfer(HeatTransfer transfer, XmlElement node)
        {
            new CycadXml().AppendXmlParameterNode(node, "Heat Transfer Equipment", transfer.HeatTransferEquipment.ToString(), "");
        }

        public override string ToString()
        {
            return heatTransferEquipment.ToString();
        }
    }

    /// <summary>
    /// The split of one component (by formula and state) to the first outlet of a separator: an
    /// expression (split value) and a second expression.
    /// </summary>
    [Serializable()]
    public class Separation : ICloneable, IInlineSerialization
    {
        private string chemicalFormulaName = "";
        private string state = "";
        private string component = "";
        private string expression = "0.0";
        private string expression2 = "";
        private bool deserializing;

        public Separation()
        {
        }

        public Separation(string chemicalFormulaName, string state, string component, string expression, string expression2)
        {
            this.chemicalFormulaName = chemicalFormulaName;
            this.state = state;
            this.component = component;
            this.expression = expression;
            this.expression2 = expression2;
        }

        protected Separation(StructuredDeserializationArchive archive)
        {
        }

        public string ChemicalFormulaName
        {
            get { return chemicalFormulaName; }
            set { chemicalFormulaName = value; }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string Component
        {
            get { return component; }
            set { component = value; }
        }

        public string Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        public string Expression2
        {
            get { return expression2; }
            set { expression2 = value; }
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
            archive.Write(chemicalFormulaName == null ? "" : chemicalFormulaName);
            archive.Write(state == null ? "" : state);
            archive.Write(component == null ? "" : component);
            archive.Write(expression == null ? "" : expression);
            archive.Write(expression2 == null ? "" : expression2);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            chemicalFormulaName = archive.ReadString();
            state = archive.ReadString();
            component = archive.ReadString();
            expression = archive.ReadString();
            expression2 = archive.ReadString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Appends a SeparationList node with one parameter per separation under node.
        /// </summary>
        public void XmlWriteSeparations(ArrayList separations, XmlElement node)
        {
            CycadXml xml = new CycadXml();
            XmlElement list = node.OwnerDocument.CreateElement("SeparationList");
            foreach (Separation s in separations)
            {
                XmlElement p = node.OwnerDocument.CreateElement("Parameter");
                xml.AppendXmlNode(p, "Name", s.ChemicalFormulaName);
                xml.AppendXmlNode(p, "Type", s.State);
                xml.AppendXmlNode(p, "Value", s.Expression);
                xml.AppendXmlNode(p, "Value2", s.Expression2);
                list.AppendChild(p);
            }
            node.AppendChild(list);
        }
    }

    /// <summary>
    /// The split of one phase (solids, liquid, gas) to the first outlet of a separator.
    /// </summary>
    [Serializable()]
    public class PhaseSeparation : Separation
    {
        public PhaseSeparation()
        {
        }

        public PhaseSeparation(string chemicalFormulaName, string state, string component, string expression, string expression2)
            : base(chemicalFormulaName, state, component, expression, expression2)
        {
        }

        protected PhaseSeparation(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
    }

    /// <summary>
    /// A process component (species) of the flowsheet: its formula, its state and its name.
    /// </summary>
    [Serializable()]
    public class ProcessComponent : ICloneable, IInlineSerialization
    {
        private string chemicalFormulaName = "";
        private string state = "";
        private string component = "";
        private bool deserializing;

        public ProcessComponent()
        {
        }

        protected ProcessComponent(StructuredDeserializationArchive archive)
        {
        }

        public string ChemicalFormulaName
        {
            get { return chemicalFormulaName; }
            set { chemicalFormulaName = value; }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string Component
        {
            get { return component; }
            set { component = value; }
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
            archive.Write(chemicalFormulaName == null ? "" : chemicalFormulaName);
            archive.Write(state == null ? "" : state);
            archive.Write(component == null ? "" : component);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            chemicalFormulaName = archive.ReadString();
            state = archive.ReadString();
            component = archive.ReadString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return chemicalFormulaName;
        }
    }

    /// <summary>
    /// The flotation rate constants (one separation per component) and the concentrate grade.
    /// </summary>
    [Serializable()]
    public class FlotationRatesList : ICloneable, IInlineSerialization
    {
        private List<Separation> separationList = new List<Separation>();
        private string grade = "0.0";
        private bool deserializing;

        public FlotationRatesList()
        {
        }

        protected FlotationRatesList(StructuredDeserializationArchive archive)
        {
        }

        public List<Separation> SeparationList
        {
            get { return separationList; }
            set { separationList = value; }
        }

        public string Grade
        {
            get { return grade; }
            set { grade = value; }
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
            archive.Write(grade == null ? "" : grade);
            archive.Write(separationList.Count);
            foreach (Separation s in separationList)
            {
                archive.WriteObject(s);
            }
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            grade = archive.ReadString();
            separationList = new List<Separation>();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                separationList.Add(archive.ReadObject() as Separation);
            }
        }

        public object Clone()
        {
            FlotationRatesList f = MemberwiseClone() as FlotationRatesList;
            f.separationList = new List<Separation>();
            foreach (Separation s in separationList)
            {
                f.separationList.Add(s.Clone() as Separation);
            }
            return f;
        }
    }

    /// <summary>
    /// The water reporting to a flotation concentrate.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class WaterInConcentrateCalculation : ICloneable, IInlineSerialization
    {
        private ValueAndPercentage waterRecovery = new ValueAndPercentage();
        private bool deserializing;

        public WaterInConcentrateCalculation()
        {
        }

        protected WaterInConcentrateCalculation(StructuredDeserializationArchive archive)
        {
        }

        [Description("The recovery of the feed water to the concentrate.")]
        public ValueAndPercentage WaterRecovery
        {
            get { return waterRecovery; }
            set { waterRecovery = value; }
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
            archive.WriteObject(waterRecovery);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            waterRecovery = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            WaterInConcentrateCalculation w = MemberwiseClone() as WaterInConcentrateCalculation;
            w.waterRecovery = waterRecovery.Clone() as ValueAndPercentage;
            return w;
        }

        public void XmlWriteWaterInConcentrate(WaterInConcentrateCalculation water, XmlNode node)
        {
            new CycadXml().AppendXmlParameterNode(node, "Water Recovery", water.WaterRecovery.Percentage, water.WaterRecovery.Unit);
        }

        public override string ToString()
        {
            return "Water In Concentrate";
        }
    }

    /// <summary>
    /// The flame of a kiln burner: its length, the position of its 50 % heat release, the nozzle
    /// position and its shape.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FlameDimensions : ICloneable, IInlineSerialization
    {
        private LengthAndUnit flameLength = new LengthAndUnit();
        private ValueAndPercentage flameC50 = new ValueAndPercentage("50.0");
        private LengthAndUnit nozzlePosition = new LengthAndUnit();
        private eFlameShape flameShape = eFlameShape.Cylindrical;
        private bool deserializing;

        public FlameDimensions()
        {
        }

        protected FlameDimensions(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit FlameLength
        {
            get { return flameLength; }
            set { flameLength = value; }
        }

        public ValueAndPercentage FlameC50
        {
            get { return flameC50; }
            set { flameC50 = value; }
        }

        public LengthAndUnit NozzlePosition
        {
            get { return nozzlePosition; }
            set { nozzlePosition = value; }
        }

        public eFlameShape FlameShape
        {
            get { return flameShape; }
            set { flameShape = value; }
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
            archive.WriteObject(flameLength);
            archive.WriteObject(flameC50);
            archive.WriteObject(nozzlePosition);
            archive.Write((int)flameShape);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            flameLength = archive.ReadObject() as LengthAndUnit;
            flameC50 = archive.ReadObject() as ValueAndPercentage;
            nozzlePosition = archive.ReadObject() as LengthAndUnit;
            flameShape = (eFlameShape)archive.ReadInt32();
        }

        public object Clone()
        {
            FlameDimensions f = MemberwiseClone() as FlameDimensions;
            f.flameLength = flameLength.Clone() as LengthAndUnit;
            f.flameC50 = flameC50.Clone() as ValueAndPercentage;
            f.nozzlePosition = nozzlePosition.Clone() as LengthAndUnit;
            return f;
        }

        public override string ToString()
        {
            return "Flame";
        }
    }

    /// <summary>
    /// The shape of a burner flame.
    /// </summary>
    public enum eFlameShape
    {
        Cylindrical,
        Conical
    }

    /// <summary>
    /// One series of x and y values of a result chart (heap leach profiles and histories).
    /// </summary>
    [Serializable()]
    public class XYDataset
    {
        private string name = "";
        private List<double> x = new List<double>();
        private List<double> y = new List<double>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<double> X
        {
            get { return x; }
            set { x = value; }
        }

        public List<double> Y
        {
            get { return y; }
            set { y = value; }
        }
    }

    /// <summary>
    /// Several series of one chart, for example one profile per time.
    /// </summary>
    [Serializable()]
    public class XYDatasets
    {
        private string name = "";
        private List<XYDataset> datasets = new List<XYDataset>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<XYDataset> Datasets
        {
            get { return datasets; }
            set { datasets = value; }
        }
    }
    /// <summary>
    /// The fraction of a stream splitter's feed that goes to one of its outlet streams (by stream number and tag).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Split : ICloneable, IInlineSerialization
    {
        private string processStreamTag = "";
        private int processStreamID = -1;
        private double splitFraction = 0.0;
        private bool deserializing;

        public Split()
        {
        }

        public Split(string processStreamTag, int processStreamID, double splitFraction)
        {
            this.processStreamTag = processStreamTag;
            this.processStreamID = processStreamID;
            this.splitFraction = splitFraction;
        }

        protected Split(StructuredDeserializationArchive archive)
        {
        }

        public string ProcessStreamTag
        {
            get { return processStreamTag; }
            set { processStreamTag = value; }
        }

        public int ProcessStreamID
        {
            get { return processStreamID; }
            set { processStreamID = value; }
        }

        public double SplitFraction
        {
            get { return splitFraction; }
            set { splitFraction = value; }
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
            archive.Write(processStreamID);
            archive.Write(splitFraction);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            processStreamTag = archive.ReadString();
            processStreamID = archive.ReadInt32();
            splitFraction = archive.ReadDouble();
        }

        public object Clone()
        {
            Split c = MemberwiseClone() as Split;
            return c;
        }

        public override string ToString()
        {
            return processStreamTag;
        }
    }
}
