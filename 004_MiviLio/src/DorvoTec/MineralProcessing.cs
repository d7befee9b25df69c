using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// A partition (efficiency) curve of a size separator for one component or overall: its name, the variable it is given by, its unit and up to four parameters (d50, sharpness, short circuit, reference cut point).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PartitionCurve : ICloneable, IInlineSerialization
    {
        private string component = "";
        private string state = "";
        private string partitionCurveName = "Whiten";
        private string partitionCurveVariable = "d50";
        private string partitionCurveUnit = "mm";
        private string partitionCurveParameter1 = "0.0";
        private string partitionCurveParameter2 = "0.0";
        private string partitionCurveParameter3 = "0.0";
        private string partitionCurveParameter4 = "0.0";
        private string targetProductSize = "0.0";
        private string targetPassing = "80.0";
        private bool deserializing;

        public PartitionCurve()
        {
        }

        protected PartitionCurve(StructuredDeserializationArchive archive)
        {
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

        public string PartitionCurveName
        {
            get { return partitionCurveName; }
            set { partitionCurveName = value; }
        }

        public string PartitionCurveVariable
        {
            get { return partitionCurveVariable; }
            set { partitionCurveVariable = value; }
        }

        public string PartitionCurveUnit
        {
            get { return partitionCurveUnit; }
            set { partitionCurveUnit = value; }
        }

        public string PartitionCurveParameter1
        {
            get { return partitionCurveParameter1; }
            set { partitionCurveParameter1 = value; }
        }

        public string PartitionCurveParameter2
        {
            get { return partitionCurveParameter2; }
            set { partitionCurveParameter2 = value; }
        }

        public string PartitionCurveParameter3
        {
            get { return partitionCurveParameter3; }
            set { partitionCurveParameter3 = value; }
        }

        public string PartitionCurveParameter4
        {
            get { return partitionCurveParameter4; }
            set { partitionCurveParameter4 = value; }
        }

        public string TargetProductSize
        {
            get { return targetProductSize; }
            set { targetProductSize = value; }
        }

        public string TargetPassing
        {
            get { return targetPassing; }
            set { targetPassing = value; }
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
            archive.Write(component == null ? "" : component);
            archive.Write(state == null ? "" : state);
            archive.Write(partitionCurveName == null ? "" : partitionCurveName);
            archive.Write(partitionCurveVariable == null ? "" : partitionCurveVariable);
            archive.Write(partitionCurveUnit == null ? "" : partitionCurveUnit);
            archive.Write(partitionCurveParameter1 == null ? "" : partitionCurveParameter1);
            archive.Write(partitionCurveParameter2 == null ? "" : partitionCurveParameter2);
            archive.Write(partitionCurveParameter3 == null ? "" : partitionCurveParameter3);
            archive.Write(partitionCurveParameter4 == null ? "" : partitionCurveParameter4);
            archive.Write(targetProductSize == null ? "" : targetProductSize);
            archive.Write(targetPassing == null ? "" : targetPassing);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            component = archive.ReadString();
            state = archive.ReadString();
            partitionCurveName = archive.ReadString();
            partitionCurveVariable = archive.ReadString();
            partitionCurveUnit = archive.ReadString();
            partitionCurveParameter1 = archive.ReadString();
            partitionCurveParameter2 = archive.ReadString();
            partitionCurveParameter3 = archive.ReadString();
            partitionCurveParameter4 = archive.ReadString();
            targetProductSize = archive.ReadString();
            targetPassing = archive.ReadString();
        }

        public object Clone()
        {
            PartitionCurve c = MemberwiseClone() as PartitionCurve;
            return c;
        }

        public override string ToString()
        {
            return partitionCurveName;
        }
    }

    /// <summary>
    /// The overall partition curve of a separator and the curves of individual components.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PartitionCurves : ICloneable, IInlineSerialization
    {
        private PartitionCurve partitionOverallCurve = new PartitionCurve();
        private ArrayList partitionIndividualCurves = new ArrayList();
        private bool deserializing;

        public PartitionCurves()
        {
        }

        protected PartitionCurves(StructuredDeserializationArchive archive)
        {
        }

        public PartitionCurve PartitionOverallCurve
        {
            get { return partitionOverallCurve; }
            set { partitionOverallCurve = value; }
        }

        public ArrayList PartitionIndividualCurves
        {
            get { return partitionIndividualCurves; }
            set { partitionIndividualCurves = value; }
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
            archive.WriteObject(partitionOverallCurve);
            archive.Write(partitionIndividualCurves.Count);
            for (int i = 0; i < partitionIndividualCurves.Count; i++)
            {
                archive.WriteObject(partitionIndividualCurves[i]);
            }
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            partitionOverallCurve = archive.ReadObject() as PartitionCurve;
            partitionIndividualCurves = new ArrayList();
            int countPartitionIndividualCurves = archive.ReadInt32();
            for (int i = 0; i < countPartitionIndividualCurves; i++)
            {
                partitionIndividualCurves.Add(archive.ReadObject());
            }
        }

        public object Clone()
        {
            PartitionCurves c = MemberwiseClone() as PartitionCurves;
            c.partitionOverallCurve = partitionOverallCurve == null ? null : partitionOverallCurve.Clone() as PartitionCurve;
            c.partitionIndividualCurves = new ArrayList();
            for (int i = 0; i < partitionIndividualCurves.Count; i++)
            {
                c.partitionIndividualCurves.Add((partitionIndividualCurves[i] as ICloneable).Clone());
            }
            return c;
        }

        public override string ToString()
        {
            return "Partition Curves";
        }
    }

    /// <summary>
    /// The overall gradation (product size) curve of a crusher or mill: its model name and parameters, the pebble percentage, and the sizes and fractions passing.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GradationCurve : ICloneable, IInlineSerialization
    {
        private string gradationCurveName = "";
        private string sizeUnit = "mm";
        private string gradationCurveParameter1 = "0.0";
        private string gradationCurveParameter2 = "0.0";
        private string pebblePercentage = "0.0";
        private ArrayList gradationCurveXValues = new ArrayList();
        private ArrayList gradationCurveYValues = new ArrayList();
        private bool deserializing;

        public GradationCurve()
        {
        }

        protected GradationCurve(StructuredDeserializationArchive archive)
        {
        }

        public string GradationCurveName
        {
            get { return gradationCurveName; }
            set { gradationCurveName = value; }
        }

        public string SizeUnit
        {
            get { return sizeUnit; }
            set { sizeUnit = value; }
        }

        public string GradationCurveParameter1
        {
            get { return gradationCurveParameter1; }
            set { gradationCurveParameter1 = value; }
        }

        public string GradationCurveParameter2
        {
            get { return gradationCurveParameter2; }
            set { gradationCurveParameter2 = value; }
        }

        public string PebblePercentage
        {
            get { return pebblePercentage; }
            set { pebblePercentage = value; }
        }

        /// <summary>The sizes (doubles).</summary>
        public ArrayList GradationCurveXValues
        {
            get { return gradationCurveXValues; }
            set { gradationCurveXValues = value; }
        }

        /// <summary>The fractions passing at the sizes (doubles).</summary>
        public ArrayList GradationCurveYValues
        {
            get { return gradationCurveYValues; }
            set { gradationCurveYValues = value; }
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
            archive.Write(gradationCurveName == null ? "" : gradationCurveName);
            archive.Write(sizeUnit == null ? "" : sizeUnit);
            archive.Write(gradationCurveParameter1 == null ? "" : gradationCurveParameter1);
            archive.Write(gradationCurveParameter2 == null ? "" : gradationCurveParameter2);
            archive.Write(pebblePercentage == null ? "" : pebblePercentage);
            WriteDoubles(archive, gradationCurveXValues);
            WriteDoubles(archive, gradationCurveYValues);
        }

        private static void WriteDoubles(StructuredSerializationArchive archive, ArrayList values)
        {
            archive.Write(values.Count);
            foreach (object value in values)
            {
                archive.Write(Convert.ToDouble(value));
            }
        }

        private static ArrayList ReadDoubles(StructuredDeserializationArchive archive)
        {
            ArrayList values = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                values.Add(archive.ReadDouble());
            }
            return values;
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            gradationCurveName = archive.ReadString();
            sizeUnit = archive.ReadString();
            gradationCurveParameter1 = archive.ReadString();
            gradationCurveParameter2 = archive.ReadString();
            pebblePercentage = archive.ReadString();
            gradationCurveXValues = ReadDoubles(archive);
            gradationCurveYValues = ReadDoubles(archive);
        }

        public object Clone()
        {
            GradationCurve c = MemberwiseClone() as GradationCurve;
            c.gradationCurveXValues = new ArrayList(gradationCurveXValues);
            c.gradationCurveYValues = new ArrayList(gradationCurveYValues);
            return c;
        }

        public override string ToString()
        {
            return gradationCurveName;
        }
    }

    /// <summary>
    /// The gradation (product size) model of a crusher or mill and its overall gradation curve.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GradationCurves : ICloneable, IInlineSerialization
    {
        private eGradationModel gradationModel = eGradationModel.Selection;
        private GradationCurve gradationOverallCurve = new GradationCurve();
        private bool deserializing;

        public GradationCurves()
        {
        }

        protected GradationCurves(StructuredDeserializationArchive archive)
        {
        }

        public eGradationModel GradationModel
        {
            get { return gradationModel; }
            set { gradationModel = value; }
        }

        public GradationCurve GradationOverallCurve
        {
            get { return gradationOverallCurve; }
            set { gradationOverallCurve = value; }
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
            archive.Write((int)gradationModel);
            archive.WriteObject(gradationOverallCurve);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            gradationModel = (eGradationModel)archive.ReadInt32();
            gradationOverallCurve = archive.ReadObject() as GradationCurve;
        }

        public object Clone()
        {
            GradationCurves c = MemberwiseClone() as GradationCurves;
            c.gradationOverallCurve = gradationOverallCurve == null ? null : gradationOverallCurve.Clone() as GradationCurve;
            return c;
        }

        /// <summary>
        /// Appends a GradationData node with the gradation model and the overall curve under node.
        /// </summary>
        public void XmlWriteGradationData(XmlElement node)
        {
            CycadXml xml = new CycadXml();
            XmlElement data = node.OwnerDocument.CreateElement("GradationData");
            xml.AppendXmlParameterNode(data, "Gradation Model", gradationModel.ToString(), "");
            xml.AppendXmlParameterNode(data, "Parameter1", gradationOverallCurve.GradationCurveParameter1, gradationOverallCurve.SizeUnit);
            xml.AppendXmlParameterNode(data, "Parameter2", gradationOverallCurve.GradationCurveParameter2, "");
            xml.AppendXmlParameterNode(data, "Pebble Percentage", gradationOverallCurve.PebblePercentage, "%");
            node.AppendChild(data);
        }

        public override string ToString()
        {
            return gradationModel.ToString();
        }
    }

    /// <summary>
    /// The breakage and selection function parameters of one component (or overall) in a population balance mill or crusher model.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BreakageAndSelectionFunction : ICloneable, IInlineSerialization
    {
        private string component = "";
        private string state = "";
        private bool matchP80 = false;
        private string parameterS = "0.0";
        private string parameterS2 = "0.0";
        private string parameterAlpha = "0.0";
        private string parameterGamma = "0.0";
        private string parameterGamma2 = "0.0";
        private string parameterDcrit = "0.0";
        private string parameterK = "0.0";
        private string parameterN1 = "0.0";
        private string parameterN2 = "0.0";
        private string parameterN3 = "0.0";
        private string pebblePercentage = "0.0";
        private bool deserializing;

        public BreakageAndSelectionFunction()
        {
        }

        public BreakageAndSelectionFunction(string component, string state)
        {
            this.component = component;
            this.state = state;
        }

        protected BreakageAndSelectionFunction(StructuredDeserializationArchive archive)
        {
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

        public bool MatchP80
        {
            get { return matchP80; }
            set { matchP80 = value; }
        }

        public string ParameterS
        {
            get { return parameterS; }
            set { parameterS = value; }
        }

        public string ParameterS2
        {
            get { return parameterS2; }
            set { parameterS2 = value; }
        }

        public string ParameterAlpha
        {
            get { return parameterAlpha; }
            set { parameterAlpha = value; }
        }

        public string ParameterGamma
        {
            get { return parameterGamma; }
            set { parameterGamma = value; }
        }

        public string ParameterGamma2
        {
            get { return parameterGamma2; }
            set { parameterGamma2 = value; }
        }

        public string ParameterDcrit
        {
            get { return parameterDcrit; }
            set { parameterDcrit = value; }
        }

        public string ParameterK
        {
            get { return parameterK; }
            set { parameterK = value; }
        }

        public string ParameterN1
        {
            get { return parameterN1; }
            set { parameterN1 = value; }
        }

        public string ParameterN2
        {
            get { return parameterN2; }
            set { parameterN2 = value; }
        }

        public string ParameterN3
        {
            get { return parameterN3; }
            set { parameterN3 = value; }
        }

        public string PebblePercentage
        {
            get { return pebblePercentage; }
            set { pebblePercentage = value; }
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
            archive.Write(component == null ? "" : component);
            archive.Write(state == null ? "" : state);
            archive.Write(matchP80);
            archive.Write(parameterS == null ? "" : parameterS);
            archive.Write(parameterS2 == null ? "" : parameterS2);
            archive.Write(parameterAlpha == null ? "" : parameterAlpha);
            archive.Write(parameterGamma == null ? "" : parameterGamma);
            archive.Write(parameterGamma2 == null ? "" : parameterGamma2);
            archive.Write(parameterDcrit == null ? "" : parameterDcrit);
            archive.Write(parameterK == null ? "" : parameterK);
            archive.Write(parameterN1 == null ? "" : parameterN1);
            archive.Write(parameterN2 == null ? "" : parameterN2);
            archive.Write(parameterN3 == null ? "" : parameterN3);
            archive.Write(pebblePercentage == null ? "" : pebblePercentage);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            component = archive.ReadString();
            state = archive.ReadString();
            matchP80 = archive.ReadBoolean();
            parameterS = archive.ReadString();
            parameterS2 = archive.ReadString();
            parameterAlpha = archive.ReadString();
            parameterGamma = archive.ReadString();
            parameterGamma2 = archive.ReadString();
            parameterDcrit = archive.ReadString();
            parameterK = archive.ReadString();
            parameterN1 = archive.ReadString();
            parameterN2 = archive.ReadString();
            parameterN3 = archive.ReadString();
            pebblePercentage = archive.ReadString();
        }

        public object Clone()
        {
            BreakageAndSelectionFunction c = MemberwiseClone() as BreakageAndSelectionFunction;
            return c;
        }

        public override string ToString()
        {
            return component;
        }
    }

    /// <summary>
    /// The breakage and selection functions of a mill or crusher: one per component and an overall one.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BreakageAndSelectionList : ICloneable, IInlineSerialization
    {
        private List<BreakageAndSelectionFunction> breakageFunctions = new List<BreakageAndSelectionFunction>();
        private BreakageAndSelectionFunction breakageOverall = new BreakageAndSelectionFunction();
        private bool deserializing;

        public BreakageAndSelectionList()
        {
        }

        protected BreakageAndSelectionList(StructuredDeserializationArchive archive)
        {
        }

        public List<BreakageAndSelectionFunction> BreakageFunctions
        {
            get { return breakageFunctions; }
            set { breakageFunctions = value; }
        }

        public BreakageAndSelectionFunction BreakageOverall
        {
            get { return breakageOverall; }
            set { breakageOverall = value; }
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
            archive.Write(breakageFunctions.Count);
            for (int i = 0; i < breakageFunctions.Count; i++)
            {
                archive.WriteObject(breakageFunctions[i]);
            }
            archive.WriteObject(breakageOverall);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            breakageFunctions = new List<BreakageAndSelectionFunction>();
            int countBreakageFunctions = archive.ReadInt32();
            for (int i = 0; i < countBreakageFunctions; i++)
            {
                breakageFunctions.Add(archive.ReadObject() as BreakageAndSelectionFunction);
            }
            breakageOverall = archive.ReadObject() as BreakageAndSelectionFunction;
        }

        public object Clone()
        {
            BreakageAndSelectionList c = MemberwiseClone() as BreakageAndSelectionList;
            c.breakageFunctions = new List<BreakageAndSelectionFunction>();
            for (int i = 0; i < breakageFunctions.Count; i++)
            {
                c.breakageFunctions.Add((BreakageAndSelectionFunction)(breakageFunctions[i] as ICloneable).Clone());
            }
            c.breakageOverall = breakageOverall == null ? null : breakageOverall.Clone() as BreakageAndSelectionFunction;
            return c;
        }

        /// <summary>
        /// Appends a BreakageParameterList node, the overall function first, under node.
        /// </summary>
        public void XMLWriteBreakageAndSelectionList(XmlNode node)
        {
            XMLWriteBreakageAndSelectionList(node, null);
        }

        /// <summary>
        /// As above, with the milling model the functions belong to written first.
        /// </summary>
        public void XMLWriteBreakageAndSelectionList(XmlNode node, object millingModel)
        {
            XmlElement list = node.OwnerDocument.CreateElement("BreakageParameterList");
            if (millingModel != null)
            {
                new CycadXml().AppendXmlParameterNode(list, "Milling Model", millingModel.ToString(), "");
            }
            XmlWriteFunction(list, "Overall", breakageOverall);
            foreach (BreakageAndSelectionFunction f in breakageFunctions)
            {
                XmlWriteFunction(list, f.Component, f);
            }
            node.AppendChild(list);
        }

        private void XmlWriteFunction(XmlElement list, string name, BreakageAndSelectionFunction f)
        {
            CycadXml xml = new CycadXml();
            XmlNode p = xml.AppendXmlParameterNode(list, name, f.ParameterS, "");
            xml.AppendXmlNode(p, "State", f.State);
            xml.AppendXmlNode(p, "Alpha", f.ParameterAlpha);
            xml.AppendXmlNode(p, "Gamma", f.ParameterGamma);
            xml.AppendXmlNode(p, "Dcrit", f.ParameterDcrit);
        }

        public override string ToString()
        {
            return "Breakage and Selection";
        }
    }

    /// <summary>
    /// The calculated results of a mill: feed and product d80, specific energy, operating work index and the power of each power model.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MillResults : ICloneable, IInlineSerialization
    {
        private LengthAndUnit feedD80 = new LengthAndUnit();
        private LengthAndUnit productD80 = new LengthAndUnit();
        private SpecificEnergyAndUnit grossSpecificEnergy = new SpecificEnergyAndUnit();
        private WorkIndexAndUnit operatingWorkIndex = new WorkIndexAndUnit();
        private PowerAndUnit powerAustin = new PowerAndUnit();
        private PowerAndUnit powerGross = new PowerAndUnit();
        private PowerAndUnit powerMorrell = new PowerAndUnit();
        private PowerAndUnit powerNet = new PowerAndUnit();
        private PowerAndUnit powerOverfilling = new PowerAndUnit();
        private PowerAndUnit powerProcess = new PowerAndUnit();
        private PowerAndUnit powerSlurry = new PowerAndUnit();
        private MassFlowAndUnit selectedCapacity = new MassFlowAndUnit();
        private bool deserializing;

        public MillResults()
        {
        }

        protected MillResults(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit FeedD80
        {
            get { return feedD80; }
            set { feedD80 = value; }
        }

        public LengthAndUnit ProductD80
        {
            get { return productD80; }
            set { productD80 = value; }
        }

        public SpecificEnergyAndUnit GrossSpecificEnergy
        {
            get { return grossSpecificEnergy; }
            set { grossSpecificEnergy = value; }
        }

        public WorkIndexAndUnit OperatingWorkIndex
        {
            get { return operatingWorkIndex; }
            set { operatingWorkIndex = value; }
        }

        public PowerAndUnit PowerAustin
        {
            get { return powerAustin; }
            set { powerAustin = value; }
        }

        public PowerAndUnit PowerGross
        {
            get { return powerGross; }
            set { powerGross = value; }
        }

        public PowerAndUnit PowerMorrell
        {
            get { return powerMorrell; }
            set { powerMorrell = value; }
        }

        public PowerAndUnit PowerNet
        {
            get { return powerNet; }
            set { powerNet = value; }
        }

        public PowerAndUnit PowerOverfilling
        {
            get { return powerOverfilling; }
            set { powerOverfilling = value; }
        }

        public PowerAndUnit PowerProcess
        {
            get { return powerProcess; }
            set { powerProcess = value; }
        }

        public PowerAndUnit PowerSlurry
        {
            get { return powerSlurry; }
            set { powerSlurry = value; }
        }

        public MassFlowAndUnit SelectedCapacity
        {
            get { return selectedCapacity; }
            set { selectedCapacity = value; }
        }

        /// <summary>
        /// Appends the mill results (product size, specific energy, powers, capacity) under node.
        /// </summary>
        public void XmlParameters(XmlNode node)
        {
            CycadXml xml = new CycadXml();
            xml.AppendXmlParameterNode(node, "Feed D80", feedD80.Length, feedD80.Unit);
            xml.AppendXmlParameterNode(node, "Product D80", productD80.Length, productD80.Unit);
            xml.AppendXmlParameterNode(node, "Gross Specific Energy", grossSpecificEnergy.SpecificEnergy, grossSpecificEnergy.Unit);
            xml.AppendXmlParameterNode(node, "Operating Work Index", operatingWorkIndex.WorkIndex, operatingWorkIndex.Unit);
            xml.AppendXmlParameterNode(node, "Power Gross", powerGross.Power, powerGross.Unit);
            xml.AppendXmlParameterNode(node, "Power Net", powerNet.Power, powerNet.Unit);
            xml.AppendXmlParameterNode(node, "Selected Capacity", selectedCapacity.MassFlow, selectedCapacity.Unit);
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
            archive.WriteObject(feedD80);
            archive.WriteObject(productD80);
            archive.WriteObject(grossSpecificEnergy);
            archive.WriteObject(operatingWorkIndex);
            archive.WriteObject(powerAustin);
            archive.WriteObject(powerGross);
            archive.WriteObject(powerMorrell);
            archive.WriteObject(powerNet);
            archive.WriteObject(powerOverfilling);
            archive.WriteObject(powerProcess);
            archive.WriteObject(powerSlurry);
            archive.WriteObject(selectedCapacity);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            feedD80 = archive.ReadObject() as LengthAndUnit;
            productD80 = archive.ReadObject() as LengthAndUnit;
            grossSpecificEnergy = archive.ReadObject() as SpecificEnergyAndUnit;
            operatingWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            powerAustin = archive.ReadObject() as PowerAndUnit;
            powerGross = archive.ReadObject() as PowerAndUnit;
            powerMorrell = archive.ReadObject() as PowerAndUnit;
            powerNet = archive.ReadObject() as PowerAndUnit;
            powerOverfilling = archive.ReadObject() as PowerAndUnit;
            powerProcess = archive.ReadObject() as PowerAndUnit;
            powerSlurry = archive.ReadObject() as PowerAndUnit;
            selectedCapacity = archive.ReadObject() as MassFlowAndUnit;
        }

        public object Clone()
        {
            MillResults c = MemberwiseClone() as MillResults;
            c.feedD80 = feedD80 == null ? null : feedD80.Clone() as LengthAndUnit;
            c.productD80 = productD80 == null ? null : productD80.Clone() as LengthAndUnit;
            c.grossSpecificEnergy = grossSpecificEnergy == null ? null : grossSpecificEnergy.Clone() as SpecificEnergyAndUnit;
            c.operatingWorkIndex = operatingWorkIndex == null ? null : operatingWorkIndex.Clone() as WorkIndexAndUnit;
            c.powerAustin = powerAustin == null ? null : powerAustin.Clone() as PowerAndUnit;
            c.powerGross = powerGross == null ? null : powerGross.Clone() as PowerAndUnit;
            c.powerMorrell = powerMorrell == null ? null : powerMorrell.Clone() as PowerAndUnit;
            c.powerNet = powerNet == null ? null : powerNet.Clone() as PowerAndUnit;
            c.powerOverfilling = powerOverfilling == null ? null : powerOverfilling.Clone() as PowerAndUnit;
            c.powerProcess = powerProcess == null ? null : powerProcess.Clone() as PowerAndUnit;
            c.powerSlurry = powerSlurry == null ? null : powerSlurry.Clone() as PowerAndUnit;
            c.selectedCapacity = selectedCapacity == null ? null : selectedCapacity.Clone() as MassFlowAndUnit;
            return c;
        }

        public override string ToString()
        {
            return "Mill Results";
        }
    }

    /// <summary>
    /// The design parameters of a tumbling mill (dimensions, charge, speed, media, liners, drive) and its results.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MillParameters : ICloneable, IInlineSerialization
    {
        private LengthAndUnit millDiameter = new LengthAndUnit();
        private LengthAndUnit millLength = new LengthAndUnit();
        private LengthAndUnit millTrunnion = new LengthAndUnit();
        private LengthAndUnit ballDiameter = new LengthAndUnit();
        private LengthAndUnit targetP80 = new LengthAndUnit();
        private LengthAndUnit bondP80 = new LengthAndUnit();
        private LengthAndUnit productD80 = new LengthAndUnit();
        private ValueAndPercentage totalCharge = new ValueAndPercentage();
        private ValueAndPercentage ballCharge = new ValueAndPercentage();
        private ValueAndPercentage criticalSpeed = new ValueAndPercentage();
        private ValueAndPercentage powerlosses = new ValueAndPercentage();
        private ValueAndPercentage interstitialFilling = new ValueAndPercentage();
        private ValueAndPercentage recirculatingLoad = new ValueAndPercentage();
        private ValueAndPercentage targetRecirculatingLoad = new ValueAndPercentage();
        private MassAndUnit millLoad = new MassAndUnit();
        private PowerAndUnit loadPower = new PowerAndUnit();
        private PowerAndUnit powerProcess = new PowerAndUnit();
        private DegreeAndUnit liftAngle = new DegreeAndUnit();
        private DensityAndUnit ballDensity = new DensityAndUnit();
        private DensityAndUnit ballBulkDensity = new DensityAndUnit();
        private string specificBreakageModel = "";
        private double powerAdjustment = 1.0;
        private bool matchRecirculatingLoad = false;
        private eMillType millType = eMillType.MILL_BALL;
        private eMillLinerType linerType = eMillLinerType.Rubber;
        private eMillLinerProfile linerProfile = eMillLinerProfile.Smooth;
        private eMillLinerCondition linerCondition = eMillLinerCondition.MILL_LINER_NEW;
        private eMillGearing gearing = eMillGearing.Gear;
        private eForged forged = eForged.eIsForged;
        private MillResults millResults = new MillResults();
        private bool deserializing;

        public MillParameters()
        {
        }

        protected MillParameters(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit MillDiameter
        {
            get { return millDiameter; }
            set { millDiameter = value; }
        }

        public LengthAndUnit MillLength
        {
            get { return millLength; }
            set { millLength = value; }
        }

        public LengthAndUnit MillTrunnion
        {
            get { return millTrunnion; }
            set { millTrunnion = value; }
        }

        public LengthAndUnit BallDiameter
        {
            get { return ballDiameter; }
            set { ballDiameter = value; }
        }

        public LengthAndUnit TargetP80
        {
            get { return targetP80; }
            set { targetP80 = value; }
        }

        public LengthAndUnit BondP80
        {
            get { return bondP80; }
            set { bondP80 = value; }
        }

        public LengthAndUnit ProductD80
        {
            get { return productD80; }
            set { productD80 = value; }
        }

        public ValueAndPercentage TotalCharge
        {
            get { return totalCharge; }
            set { totalCharge = value; }
        }

        public ValueAndPercentage BallCharge
        {
            get { return ballCharge; }
            set { ballCharge = value; }
        }

        public ValueAndPercentage CriticalSpeed
        {
            get { return criticalSpeed; }
            set { criticalSpeed = value; }
        }

        public ValueAndPercentage Powerlosses
        {
            get { return powerlosses; }
            set { powerlosses = value; }
        }

        public ValueAndPercentage InterstitialFilling
        {
            get { return interstitialFilling; }
            set { interstitialFilling = value; }
        }

        public ValueAndPercentage RecirculatingLoad
        {
            get { return recirculatingLoad; }
            set { recirculatingLoad = value; }
        }

        public ValueAndPercentage TargetRecirculatingLoad
        {
            get { return targetRecirculatingLoad; }
            set { targetRecirculatingLoad = value; }
        }

        public MassAndUnit MillLoad
        {
            get { return millLoad; }
            set { millLoad = value; }
        }

        public PowerAndUnit LoadPower
        {
            get { return loadPower; }
            set { loadPower = value; }
        }

        public PowerAndUnit PowerProcess
        {
            get { return powerProcess; }
            set { powerProcess = value; }
        }

        public DegreeAndUnit LiftAngle
        {
            get { return liftAngle; }
            set { liftAngle = value; }
        }

        public DensityAndUnit BallDensity
        {
            get { return ballDensity; }
            set { ballDensity = value; }
        }

        public DensityAndUnit BallBulkDensity
        {
            get { return ballBulkDensity; }
            set { ballBulkDensity = value; }
        }

        public string SpecificBreakageModel
        {
            get { return specificBreakageModel; }
            set { specificBreakageModel = value; }
        }

        public double PowerAdjustment
        {
            get { return powerAdjustment; }
            set { powerAdjustment = value; }
        }

        public bool MatchRecirculatingLoad
        {
            get { return matchRecirculatingLoad; }
            set { matchRecirculatingLoad = value; }
        }

        public eMillType MillType
        {
            get { return millType; }
            set { millType = value; }
        }

        public eMillLinerType LinerType
        {
            get { return linerType; }
            set { linerType = value; }
        }

        public eMillLinerProfile LinerProfile
        {
            get { return linerProfile; }
            set { linerProfile = value; }
        }

        public eMillLinerCondition LinerCondition
        {
            get { return linerCondition; }
            set { linerCondition = value; }
        }

        public eMillGearing Gearing
        {
            get { return gearing; }
            set { gearing = value; }
        }

        public eForged Forged
        {
            get { return forged; }
            set { forged = value; }
        }

        public MillResults MillResults
        {
            get { return millResults; }
            set { millResults = value; }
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
            archive.WriteObject(millDiameter);
            archive.WriteObject(millLength);
            archive.WriteObject(millTrunnion);
            archive.WriteObject(ballDiameter);
            archive.WriteObject(targetP80);
            archive.WriteObject(bondP80);
            archive.WriteObject(productD80);
            archive.WriteObject(totalCharge);
            archive.WriteObject(ballCharge);
            archive.WriteObject(criticalSpeed);
            archive.WriteObject(powerlosses);
            archive.WriteObject(interstitialFilling);
            archive.WriteObject(recirculatingLoad);
            archive.WriteObject(targetRecirculatingLoad);
            archive.WriteObject(millLoad);
            archive.WriteObject(loadPower);
            archive.WriteObject(powerProcess);
            archive.WriteObject(liftAngle);
            archive.WriteObject(ballDensity);
            archive.WriteObject(ballBulkDensity);
            archive.Write(specificBreakageModel == null ? "" : specificBreakageModel);
            archive.Write(powerAdjustment);
            archive.Write(matchRecirculatingLoad);
            archive.Write((int)millType);
            archive.Write((int)linerType);
            archive.Write((int)linerProfile);
            archive.Write((int)linerCondition);
            archive.Write((int)gearing);
            archive.Write((int)forged);
            archive.WriteObject(millResults);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            millDiameter = archive.ReadObject() as LengthAndUnit;
            millLength = archive.ReadObject() as LengthAndUnit;
            millTrunnion = archive.ReadObject() as LengthAndUnit;
            ballDiameter = archive.ReadObject() as LengthAndUnit;
            targetP80 = archive.ReadObject() as LengthAndUnit;
            bondP80 = archive.ReadObject() as LengthAndUnit;
            productD80 = archive.ReadObject() as LengthAndUnit;
            totalCharge = archive.ReadObject() as ValueAndPercentage;
            ballCharge = archive.ReadObject() as ValueAndPercentage;
            criticalSpeed = archive.ReadObject() as ValueAndPercentage;
            powerlosses = archive.ReadObject() as ValueAndPercentage;
            interstitialFilling = archive.ReadObject() as ValueAndPercentage;
            recirculatingLoad = archive.ReadObject() as ValueAndPercentage;
            targetRecirculatingLoad = archive.ReadObject() as ValueAndPercentage;
            millLoad = archive.ReadObject() as MassAndUnit;
            loadPower = archive.ReadObject() as PowerAndUnit;
            powerProcess = archive.ReadObject() as PowerAndUnit;
            liftAngle = archive.ReadObject() as DegreeAndUnit;
            ballDensity = archive.ReadObject() as DensityAndUnit;
            ballBulkDensity = archive.ReadObject() as DensityAndUnit;
            specificBreakageModel = archive.ReadString();
            powerAdjustment = archive.ReadDouble();
            matchRecirculatingLoad = archive.ReadBoolean();
            millType = (eMillType)archive.ReadInt32();
            linerType = (eMillLinerType)archive.ReadInt32();
            linerProfile = (eMillLinerProfile)archive.ReadInt32();
            linerCondition = (eMillLinerCondition)archive.ReadInt32();
            gearing = (eMillGearing)archive.ReadInt32();
            forged = (eForged)archive.ReadInt32();
            millResults = archive.ReadObject() as MillResults;
        }

        public object Clone()
        {
            MillParameters c = MemberwiseClone() as MillParameters;
            c.millDiameter = millDiameter == null ? null : millDiameter.Clone() as LengthAndUnit;
            c.millLength = millLength == null ? null : millLength.Clone() as LengthAndUnit;
            c.millTrunnion = millTrunnion == null ? null : millTrunnion.Clone() as LengthAndUnit;
            c.ballDiameter = ballDiameter == null ? null : ballDiameter.Clone() as LengthAndUnit;
            c.targetP80 = targetP80 == null ? null : targetP80.Clone() as LengthAndUnit;
            c.bondP80 = bondP80 == null ? null : bondP80.Clone() as LengthAndUnit;
            c.productD80 = productD80 == null ? null : productD80.Clone() as LengthAndUnit;
            c.totalCharge = totalCharge == null ? null : totalCharge.Clone() as ValueAndPercentage;
            c.ballCharge = ballCharge == null ? null : ballCharge.Clone() as ValueAndPercentage;
            c.criticalSpeed = criticalSpeed == null ? null : criticalSpeed.Clone() as ValueAndPercentage;
            c.powerlosses = powerlosses == null ? null : powerlosses.Clone() as ValueAndPercentage;
            c.interstitialFilling = interstitialFilling == null ? null : interstitialFilling.Clone() as ValueAndPercentage;
            c.recirculatingLoad = recirculatingLoad == null ? null : recirculatingLoad.Clone() as ValueAndPercentage;
            c.targetRecirculatingLoad = targetRecirculatingLoad == null ? null : targetRecirculatingLoad.Clone() as ValueAndPercentage;
            c.millLoad = millLoad == null ? null : millLoad.Clone() as MassAndUnit;
            c.loadPower = loadPower == null ? null : loadPower.Clone() as PowerAndUnit;
            c.powerProcess = powerProcess == null ? null : powerProcess.Clone() as PowerAndUnit;
            c.liftAngle = liftAngle == null ? null : liftAngle.Clone() as DegreeAndUnit;
            c.ballDensity = ballDensity == null ? null : ballDensity.Clone() as DensityAndUnit;
            c.ballBulkDensity = ballBulkDensity == null ? null : ballBulkDensity.Clone() as DensityAndUnit;
            c.millResults = millResults == null ? null : millResults.Clone() as MillResults;
            return c;
        }

        /// <summary>The nominal dry feed rate, t/h.</summary>
        public double nominal_dry_feed_rate;

        /// <summary>The design capacity, t/h.</summary>
        public double design_capacity_mtph;

        /// <summary>
        /// Appends the mill dimensions, charge and power parameters under node.
        /// </summary>
        public void XmlParameters(XmlNode node)
        {
            CycadXml xml = new CycadXml();
            xml.AppendXmlParameterNode(node, "Mill Diameter", millDiameter.Length, millDiameter.Unit);
            xml.AppendXmlParameterNode(node, "Mill Length", millLength.Length, millLength.Unit);
            xml.AppendXmlParameterNode(node, "Total Charge", totalCharge.Percentage, totalCharge.Unit);
            xml.AppendXmlParameterNode(node, "Ball Charge", ballCharge.Percentage, ballCharge.Unit);
            xml.AppendXmlParameterNode(node, "Critical Speed", criticalSpeed.Percentage, criticalSpeed.Unit);
            xml.AppendXmlParameterNode(node, "Ball Diameter", ballDiameter.Length, ballDiameter.Unit);
            xml.AppendXmlParameterNode(node, "Ball Density", ballDensity.Density, ballDensity.Unit);
            xml.AppendXmlParameterNode(node, "Lift Angle", liftAngle.Degree, liftAngle.Unit);
            xml.AppendXmlParameterNode(node, "Interstitial Filling", interstitialFilling.Percentage, interstitialFilling.Unit);
            xml.AppendXmlParameterNode(node, "Power Losses", powerlosses.Percentage, powerlosses.Unit);
            xml.AppendXmlParameterNode(node, "Target P80", targetP80.Length, targetP80.Unit);
            xml.AppendXmlParameterNode(node, "Specific Breakage Model", specificBreakageModel, "");
        }

        public override string ToString()
        {
            return "Mill Parameters";
        }
    }

    /// <summary>
    /// The geometry and operating parameters of a hydrocyclone (cluster).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CycloneParameters : ICloneable, IInlineSerialization
    {
        private LengthAndUnit d50C = new LengthAndUnit();
        private LengthAndUnit d50Target = new LengthAndUnit();
        private LengthAndUnit diameter = new LengthAndUnit();
        private LengthAndUnit vortex = new LengthAndUnit();
        private LengthAndUnit inlet = new LengthAndUnit();
        private LengthAndUnit spigot = new LengthAndUnit();
        private DegreeAndUnit coneAngle = new DegreeAndUnit();
        private ValueAndPercentage passing = new ValueAndPercentage();
        private PressureAndUnit pressureDrop = new PressureAndUnit();
        private PressureAndUnit maxPressureDrop = new PressureAndUnit();
        private ValueAndPercentage terminalDensity = new ValueAndPercentage();
        private ValueAndPercentage split = new ValueAndPercentage();
        private double capacityFactor = 1.0;
        private int numberUnits = 1;
        private bool specifyPressure = false;
        private bool deserializing;

        public CycloneParameters()
        {
        }

        protected CycloneParameters(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit D50C
        {
            get { return d50C; }
            set { d50C = value; }
        }

        public LengthAndUnit D50Target
        {
            get { return d50Target; }
            set { d50Target = value; }
        }

        public LengthAndUnit Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }

        public LengthAndUnit Vortex
        {
            get { return vortex; }
            set { vortex = value; }
        }

        public LengthAndUnit Inlet
        {
            get { return inlet; }
            set { inlet = value; }
        }

        public LengthAndUnit Spigot
        {
            get { return spigot; }
            set { spigot = value; }
        }

        public DegreeAndUnit ConeAngle
        {
            get { return coneAngle; }
            set { coneAngle = value; }
        }

        public ValueAndPercentage Passing
        {
            get { return passing; }
            set { passing = value; }
        }

        public PressureAndUnit PressureDrop
        {
            get { return pressureDrop; }
            set { pressureDrop = value; }
        }

        public PressureAndUnit MaxPressureDrop
        {
            get { return maxPressureDrop; }
            set { maxPressureDrop = value; }
        }

        public ValueAndPercentage TerminalDensity
        {
            get { return terminalDensity; }
            set { terminalDensity = value; }
        }

        public ValueAndPercentage Split
        {
            get { return split; }
            set { split = value; }
        }

        public double CapacityFactor
        {
            get { return capacityFactor; }
            set { capacityFactor = value; }
        }

        public int NumberUnits
        {
            get { return numberUnits; }
            set { numberUnits = value; }
        }

        public bool SpecifyPressure
        {
            get { return specifyPressure; }
            set { specifyPressure = value; }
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
            archive.WriteObject(d50C);
            archive.WriteObject(d50Target);
            archive.WriteObject(diameter);
            archive.WriteObject(vortex);
            archive.WriteObject(inlet);
            archive.WriteObject(spigot);
            archive.WriteObject(coneAngle);
            archive.WriteObject(passing);
            archive.WriteObject(pressureDrop);
            archive.WriteObject(maxPressureDrop);
            archive.WriteObject(terminalDensity);
            archive.WriteObject(split);
            archive.Write(capacityFactor);
            archive.Write(numberUnits);
            archive.Write(specifyPressure);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            d50C = archive.ReadObject() as LengthAndUnit;
            d50Target = archive.ReadObject() as LengthAndUnit;
            diameter = archive.ReadObject() as LengthAndUnit;
            vortex = archive.ReadObject() as LengthAndUnit;
            inlet = archive.ReadObject() as LengthAndUnit;
            spigot = archive.ReadObject() as LengthAndUnit;
            coneAngle = archive.ReadObject() as DegreeAndUnit;
            passing = archive.ReadObject() as ValueAndPercentage;
            pressureDrop = archive.ReadObject() as PressureAndUnit;
            maxPressureDrop = archive.ReadObject() as PressureAndUnit;
            terminalDensity = archive.ReadObject() as ValueAndPercentage;
            split = archive.ReadObject() as ValueAndPercentage;
            capacityFactor = archive.ReadDouble();
            numberUnits = archive.ReadInt32();
            specifyPressure = archive.ReadBoolean();
        }

        public object Clone()
        {
            CycloneParameters c = MemberwiseClone() as CycloneParameters;
            c.d50C = d50C == null ? null : d50C.Clone() as LengthAndUnit;
            c.d50Target = d50Target == null ? null : d50Target.Clone() as LengthAndUnit;
            c.diameter = diameter == null ? null : diameter.Clone() as LengthAndUnit;
            c.vortex = vortex == null ? null : vortex.Clone() as LengthAndUnit;
            c.inlet = inlet == null ? null : inlet.Clone() as LengthAndUnit;
            c.spigot = spigot == null ? null : spigot.Clone() as LengthAndUnit;
            c.coneAngle = coneAngle == null ? null : coneAngle.Clone() as DegreeAndUnit;
            c.passing = passing == null ? null : passing.Clone() as ValueAndPercentage;
            c.pressureDrop = pressureDrop == null ? null : pressureDrop.Clone() as PressureAndUnit;
            c.maxPressureDrop = maxPressureDrop == null ? null : maxPressureDrop.Clone() as PressureAndUnit;
            c.terminalDensity = terminalDensity == null ? null : terminalDensity.Clone() as ValueAndPercentage;
            c.split = split == null ? null : split.Clone() as ValueAndPercentage;
            return c;
        }

        /// <summary>
        /// Appends the cyclone geometry and operating parameters under node.
        /// </summary>
        public void XmlParameters(XmlNode node)
        {
            CycadXml xml = new CycadXml();
            xml.AppendXmlParameterNode(node, "d50c", d50C.Length, d50C.Unit);
            xml.AppendXmlParameterNode(node, "Diameter", diameter.Length, diameter.Unit);
            xml.AppendXmlParameterNode(node, "Vortex", vortex.Length, vortex.Unit);
            xml.AppendXmlParameterNode(node, "Inlet", inlet.Length, inlet.Unit);
            xml.AppendXmlParameterNode(node, "Spigot", spigot.Length, spigot.Unit);
            xml.AppendXmlParameterNode(node, "Cone Angle", coneAngle.Degree, coneAngle.Unit);
            xml.AppendXmlParameterNode(node, "Pressure Drop", pressureDrop.Pressure, pressureDrop.Unit);
            xml.AppendXmlParameterNode(node, "Number Of Units", numberUnits.ToString(), "");
        }

        public override string ToString()
        {
            return "Cyclone Parameters";
        }
    }

    /// <summary>
    /// The electrolysis of an electrowinning cell: current efficiency, cell voltage, electrolyte conductivity, electrode gap and area, and the electrons per atom deposited.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ElectrolysisCurrent : ICloneable, IInlineSerialization
    {
        private ValueAndPercentage currentEfficiency = new ValueAndPercentage("90.0");
        private VoltageAndUnit cellVoltage = new VoltageAndUnit();
        private ElectricalConductivityAndUnit conductivity = new ElectricalConductivityAndUnit();
        private LengthAndUnit electrodeSpacing = new LengthAndUnit();
        private AreaAndUnit electrodeArea = new AreaAndUnit();
        private int numberOfElectrons = 2;
        private string component = "";
        private bool deserializing;

        public ElectrolysisCurrent()
        {
        }

        protected ElectrolysisCurrent(StructuredDeserializationArchive archive)
        {
        }

        public ValueAndPercentage CurrentEfficiency
        {
            get { return currentEfficiency; }
            set { currentEfficiency = value; }
        }

        public VoltageAndUnit CellVoltage
        {
            get { return cellVoltage; }
            set { cellVoltage = value; }
        }

        public ElectricalConductivityAndUnit Conductivity
        {
            get { return conductivity; }
            set { conductivity = value; }
        }

        public LengthAndUnit ElectrodeSpacing
        {
            get { return electrodeSpacing; }
            set { electrodeSpacing = value; }
        }

        public AreaAndUnit ElectrodeArea
        {
            get { return electrodeArea; }
            set { electrodeArea = value; }
        }

        public int NumberOfElectrons
        {
            get { return numberOfElectrons; }
            set { numberOfElectrons = value; }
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
            archive.WriteObject(currentEfficiency);
            archive.WriteObject(cellVoltage);
            archive.WriteObject(conductivity);
            archive.WriteObject(electrodeSpacing);
            archive.WriteObject(electrodeArea);
            archive.Write(numberOfElectrons);
            archive.Write(component == null ? "" : component);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            currentEfficiency = archive.ReadObject() as ValueAndPercentage;
            cellVoltage = archive.ReadObject() as VoltageAndUnit;
            conductivity = archive.ReadObject() as ElectricalConductivityAndUnit;
            electrodeSpacing = archive.ReadObject() as LengthAndUnit;
            electrodeArea = archive.ReadObject() as AreaAndUnit;
            numberOfElectrons = archive.ReadInt32();
            component = archive.ReadString();
        }

        public object Clone()
        {
            ElectrolysisCurrent c = MemberwiseClone() as ElectrolysisCurrent;
            c.currentEfficiency = currentEfficiency == null ? null : currentEfficiency.Clone() as ValueAndPercentage;
            c.cellVoltage = cellVoltage == null ? null : cellVoltage.Clone() as VoltageAndUnit;
            c.conductivity = conductivity == null ? null : conductivity.Clone() as ElectricalConductivityAndUnit;
            c.electrodeSpacing = electrodeSpacing == null ? null : electrodeSpacing.Clone() as LengthAndUnit;
            c.electrodeArea = electrodeArea == null ? null : electrodeArea.Clone() as AreaAndUnit;
            return c;
        }

        public override string ToString()
        {
            return "Electrolysis Current";
        }
    }

    /// <summary>
    /// The speed of a pump and the fraction of its rated speed.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PumpSpeed : ICloneable, IInlineSerialization
    {
        private RotationSpeedAndUnit speed = new RotationSpeedAndUnit();
        private ValueAndPercentage fractionOfRated = new ValueAndPercentage("100.0");
        private bool deserializing;

        public PumpSpeed()
        {
        }

        protected PumpSpeed(StructuredDeserializationArchive archive)
        {
        }

        public RotationSpeedAndUnit Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public ValueAndPercentage FractionOfRated
        {
            get { return fractionOfRated; }
            set { fractionOfRated = value; }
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
            archive.WriteObject(speed);
            archive.WriteObject(fractionOfRated);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            speed = archive.ReadObject() as RotationSpeedAndUnit;
            fractionOfRated = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            PumpSpeed c = MemberwiseClone() as PumpSpeed;
            c.speed = speed == null ? null : speed.Clone() as RotationSpeedAndUnit;
            c.fractionOfRated = fractionOfRated == null ? null : fractionOfRated.Clone() as ValueAndPercentage;
            return c;
        }

        public override string ToString()
        {
            return speed.ToString() + " " + speed.Unit;
        }
    }

    /// <summary>
    /// One named profile (a series along a unit) and the name of its variable.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ProfileData : ICloneable, IInlineSerialization
    {
        private string name = "";
        private string variable = "";
        private bool deserializing;

        public ProfileData()
        {
        }

        public ProfileData(string name, string variable)
        {
            this.name = name;
            this.variable = variable;
        }

        protected ProfileData(StructuredDeserializationArchive archive)
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Variable
        {
            get { return variable; }
            set { variable = value; }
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
            archive.Write(variable == null ? "" : variable);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            name = archive.ReadString();
            variable = archive.ReadString();
        }

        public object Clone()
        {
            ProfileData c = MemberwiseClone() as ProfileData;
            return c;
        }

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Where a stream's particle size distribution comes from (one below eFeedPSDDefinition).
    /// </summary>
    public enum ePSDOrigin : short
    {
        Equation = 0,
        UserData = 1,
        DataBase = 2
    }

    /// <summary>
    /// A particle size distribution: the class sizes and the cumulative values at them, or the
    /// named model (Rosin Rammler, Swebrec, ...) with its parameters, and its P80.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Distribution : ICloneable, IInlineSerialization
    {
        private string psdName = "";
        private string psdType = "Size";
        private string psdFunction = "Distribution";
        private string psdIncrementType = "";
        private string psdUnitXClass = "mm";
        private string psdUnitYClass = "%";
        private int psdDimension = 1;
        private int psdMaxXClass;
        private int psdXClasses;
        private ArrayList psdXSizes = new ArrayList();
        private ArrayList psdXValues = new ArrayList();
        private double psdParameter1;
        private double psdParameter2;
        private double psdParameter3;
        private double psdParameter4;
        private ePSDOrigin psdOrigin = ePSDOrigin.Equation;
        private LengthAndUnit p80 = new LengthAndUnit();
        private bool deserializing;

        public Distribution()
        {
        }

        protected Distribution(StructuredDeserializationArchive archive)
        {
        }

        public string PsdName { get { return psdName; } set { psdName = value; } }

        public string PsdType { get { return psdType; } set { psdType = value; } }

        public string PsdFunction { get { return psdFunction; } set { psdFunction = value; } }

        public string PsdIncrementType { get { return psdIncrementType; } set { psdIncrementType = value; } }

        public string PsdUnitXClass { get { return psdUnitXClass; } set { psdUnitXClass = value; } }

        public string PsdUnitYClass { get { return psdUnitYClass; } set { psdUnitYClass = value; } }

        public int PsdDimension { get { return psdDimension; } set { psdDimension = value; } }

        public int PsdMaxXClass { get { return psdMaxXClass; } set { psdMaxXClass = value; } }

        /// <summary>The number of size classes.</summary>
        public int PsdXClasses { get { return psdXClasses; } set { psdXClasses = value; } }

        /// <summary>The class sizes (doubles).</summary>
        public ArrayList PsdXSizes { get { return psdXSizes; } set { psdXSizes = value; } }

        /// <summary>The cumulative values at the class sizes (doubles).</summary>
        public ArrayList PsdXValues { get { return psdXValues; } set { psdXValues = value; } }

        public double PsdParameter1 { get { return psdParameter1; } set { psdParameter1 = value; } }

        public double PsdParameter2 { get { return psdParameter2; } set { psdParameter2 = value; } }

        public double PsdParameter3 { get { return psdParameter3; } set { psdParameter3 = value; } }

        public double PsdParameter4 { get { return psdParameter4; } set { psdParameter4 = value; } }

        public ePSDOrigin PSDOrigin { get { return psdOrigin; } set { psdOrigin = value; } }

        public LengthAndUnit P80 { get { return p80; } set { p80 = value; } }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(psdName == null ? "" : psdName);
            archive.Write(psdType == null ? "" : psdType);
            archive.Write(psdFunction == null ? "" : psdFunction);
            archive.Write(psdIncrementType == null ? "" : psdIncrementType);
            archive.Write(psdUnitXClass == null ? "" : psdUnitXClass);
            archive.Write(psdUnitYClass == null ? "" : psdUnitYClass);
            archive.Write(psdDimension);
            archive.Write(psdMaxXClass);
            archive.Write(psdXClasses);
            archive.Write(psdXSizes.Count);
            foreach (object size in psdXSizes)
            {
                archive.Write(Convert.ToDouble(size));
            }
            archive.Write(psdXValues.Count);
            foreach (object value in psdXValues)
            {
                archive.Write(Convert.ToDouble(value));
            }
            archive.Write(psdParameter1);
            archive.Write(psdParameter2);
            archive.Write(psdParameter3);
            archive.Write(psdParameter4);
            archive.Write((int)psdOrigin);
            archive.WriteObject(p80);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            psdName = archive.ReadString();
            psdType = archive.ReadString();
            psdFunction = archive.ReadString();
            psdIncrementType = archive.ReadString();
            psdUnitXClass = archive.ReadString();
            psdUnitYClass = archive.ReadString();
            psdDimension = archive.ReadInt32();
            psdMaxXClass = archive.ReadInt32();
            psdXClasses = archive.ReadInt32();
            psdXSizes = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                psdXSizes.Add(archive.ReadDouble());
            }
            psdXValues = new ArrayList();
            count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                psdXValues.Add(archive.ReadDouble());
            }
            psdParameter1 = archive.ReadDouble();
            psdParameter2 = archive.ReadDouble();
            psdParameter3 = archive.ReadDouble();
            psdParameter4 = archive.ReadDouble();
            psdOrigin = (ePSDOrigin)archive.ReadInt32();
            p80 = archive.ReadObject() as LengthAndUnit;
        }

        public object Clone()
        {
            Distribution d = MemberwiseClone() as Distribution;
            d.psdXSizes = new ArrayList(psdXSizes);
            d.psdXValues = new ArrayList(psdXValues);
            d.p80 = p80.Clone() as LengthAndUnit;
            return d;
        }

        /// <summary>
        /// The fraction passing size x (in PsdUnitXClass) of the named model: "Rosin Rammler D80"
        /// (parameter 1 the D80, 2 alpha; 80 % passes the D80), "Gaudin-Meloy" (D1, alpha) or
        /// "Swebrec" (d50, b, F100). Without a model the class values are interpolated.
        /// </summary>
        public double GetDistributionAtSize(double x)
        {
            if (x <= 0)
            {
                return 0.0;
            }
            if (psdName == "Rosin Rammler D80" || psdName == "Rosin Rammler")
            {
                return 1.0 - Math.Exp(Math.Log(0.2) * Math.Pow(x / psdParameter1, psdParameter2));
            }
            if (psdName == "Gaudin-Meloy")
            {
                return Math.Min(1.0, Math.Pow(x / psdParameter1, psdParameter2));
            }
            if (psdName == "Swebrec")
            {
                if (x >= psdParameter3)
                {
                    return 1.0;
                }
                return 1.0 / (1.0 + Math.Pow(Math.Log(psdParameter3 / x) / Math.Log(psdParameter3 / psdParameter1), psdParameter2));
            }
            return Interpolate(x);
        }

        /// <summary>
        /// Fills PsdXSizes with PsdXClasses sizes in the square-root-of-two (Tyler) series, rising
        /// to PsdMaxXClass.
        /// </summary>
        public void CalculateXSizes()
        {
            psdXSizes = new ArrayList();
            for (int i = psdXClasses - 1; i >= 0; i--)
            {
                psdXSizes.Add(psdMaxXClass / Math.Pow(Math.Sqrt(2.0), i));
            }
        }

        /// <summary>
        /// Fills PsdXValues with the model's fraction passing at each of PsdXSizes.
        /// </summary>
        public void CalculateXDistribution()
        {
            psdXValues = new ArrayList();
            foreach (object size in psdXSizes)
            {
                psdXValues.Add(GetDistributionAtSize(Convert.ToDouble(size)));
            }
        }

        private double Interpolate(double x)
        {
            for (int i = 0; i < psdXSizes.Count && i < psdXValues.Count; i++)
            {
                double xi = Convert.ToDouble(psdXSizes[i]);
                if (x <= xi)
                {
                    if (i == 0)
                    {
                        return Convert.ToDouble(psdXValues[0]);
                    }
                    double x0 = Convert.ToDouble(psdXSizes[i - 1]);
                    double y0 = Convert.ToDouble(psdXValues[i - 1]);
                    return y0 + (Convert.ToDouble(psdXValues[i]) - y0) * (x - x0) / (xi - x0);
                }
            }
            return psdXValues.Count > 0 ? Convert.ToDouble(psdXValues[psdXValues.Count - 1]) : 0.0;
        }

        public override string ToString()
        {
            return psdName;
        }
    }

    /// <summary>
    /// The solids properties of a stream that crushers, mills and screens size with: bulk and specific density, clay content, abrasion and work indices, strength, shape and material type.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MaterialProperties : ICloneable, IInlineSerialization
    {
        private DensityAndUnit bulkDensity = new DensityAndUnit();
        private DensityAndUnit specificDensity = new DensityAndUnit();
        private ValueAndPercentage clayPercent = new ValueAndPercentage();
        private AbrasionIndexAndUnit abrasionIndex = new AbrasionIndexAndUnit();
        private WorkIndexAndUnit crusherWorkIndex = new WorkIndexAndUnit();
        private WorkIndexAndUnit bondRodWorkIndex = new WorkIndexAndUnit();
        private WorkIndexAndUnit bondBallWorkIndex = new WorkIndexAndUnit();
        private PressureAndUnit uniaxialCompressiveStrength = new PressureAndUnit();
        private eMaterialShape materialShape = eMaterialShape.Cubical;
        private string materialType = "";
        private bool deserializing;

        public MaterialProperties()
        {
        }

        protected MaterialProperties(StructuredDeserializationArchive archive)
        {
        }

        public DensityAndUnit BulkDensity
        {
            get { return bulkDensity; }
            set { bulkDensity = value; }
        }

        public DensityAndUnit SpecificDensity
        {
            get { return specificDensity; }
            set { specificDensity = value; }
        }

        public ValueAndPercentage ClayPercent
        {
            get { return clayPercent; }
            set { clayPercent = value; }
        }

        public AbrasionIndexAndUnit AbrasionIndex
        {
            get { return abrasionIndex; }
            set { abrasionIndex = value; }
        }

        public WorkIndexAndUnit CrusherWorkIndex
        {
            get { return crusherWorkIndex; }
            set { crusherWorkIndex = value; }
        }

        public WorkIndexAndUnit BondRodWorkIndex
        {
            get { return bondRodWorkIndex; }
            set { bondRodWorkIndex = value; }
        }

        public WorkIndexAndUnit BondBallWorkIndex
        {
            get { return bondBallWorkIndex; }
            set { bondBallWorkIndex = value; }
        }

        public PressureAndUnit UniaxialCompressiveStrength
        {
            get { return uniaxialCompressiveStrength; }
            set { uniaxialCompressiveStrength = value; }
        }

        public eMaterialShape MaterialShape
        {
            get { return materialShape; }
            set { materialShape = value; }
        }

        public string MaterialType
        {
            get { return materialType; }
            set { materialType = value; }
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
            archive.WriteObject(bulkDensity);
            archive.WriteObject(specificDensity);
            archive.WriteObject(clayPercent);
            archive.WriteObject(abrasionIndex);
            archive.WriteObject(crusherWorkIndex);
            archive.WriteObject(bondRodWorkIndex);
            archive.WriteObject(bondBallWorkIndex);
            archive.WriteObject(uniaxialCompressiveStrength);
            archive.Write((int)materialShape);
            archive.Write(materialType == null ? "" : materialType);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            bulkDensity = archive.ReadObject() as DensityAndUnit;
            specificDensity = archive.ReadObject() as DensityAndUnit;
            clayPercent = archive.ReadObject() as ValueAndPercentage;
            abrasionIndex = archive.ReadObject() as AbrasionIndexAndUnit;
            crusherWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            bondRodWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            bondBallWorkIndex = archive.ReadObject() as WorkIndexAndUnit;
            uniaxialCompressiveStrength = archive.ReadObject() as PressureAndUnit;
            materialShape = (eMaterialShape)archive.ReadInt32();
            materialType = archive.ReadString();
        }

        public object Clone()
        {
            MaterialProperties c = MemberwiseClone() as MaterialProperties;
            c.bulkDensity = bulkDensity == null ? null : bulkDensity.Clone() as DensityAndUnit;
            c.specificDensity = specificDensity == null ? null : specificDensity.Clone() as DensityAndUnit;
            c.clayPercent = clayPercent == null ? null : clayPercent.Clone() as ValueAndPercentage;
            c.abrasionIndex = abrasionIndex == null ? null : abrasionIndex.Clone() as AbrasionIndexAndUnit;
            c.crusherWorkIndex = crusherWorkIndex == null ? null : crusherWorkIndex.Clone() as WorkIndexAndUnit;
            c.bondRodWorkIndex = bondRodWorkIndex == null ? null : bondRodWorkIndex.Clone() as WorkIndexAndUnit;
            c.bondBallWorkIndex = bondBallWorkIndex == null ? null : bondBallWorkIndex.Clone() as WorkIndexAndUnit;
            c.uniaxialCompressiveStrength = uniaxialCompressiveStrength == null ? null : uniaxialCompressiveStrength.Clone() as PressureAndUnit;
            return c;
        }

        public override string ToString()
        {
            return "Material Properties";
        }
    }
}
