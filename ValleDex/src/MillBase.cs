/*
 * Defines a mill process unit that keeps a breakage and selection list, gradation curves, a
 * milling model, a crusher model, mill parameters and a free-text parameters string. Its archive
 * format is versioned: DeserializeObjectInfo reads the sequence SerializeObjectInfo writes, and
 * older stamps take a legacy path or a shortened one. XmlProcessUnit exports the model and
 * parameters and picks either the breakage list or the gradation curves by milling model.
 * XmlProcessUnitResults reads a returned ParameterList back into millParameters and into the S
 * parameters of the breakage functions. Selecting the Kavetsky model seeds breakage functions from
 * the flows of the first input stream.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml;

namespace ValleDex
{
    /// <summary>
	/// 
    /// A mill element. 
    /// It holds a MillParameter , a reference to a Parameter and a MillingModel.
    /// It can be added to a DX drawing. 
    /// It implements the abstract PFDLibProcessUnitBase class.
    /// </summary>
    /// 
    [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	public  class MillBase: PFDLibProcessUnitBase, IMill,IGradationCurves
	{

        #region Private Variables

        /// <summary>
        /// Gradation curves used by the gradation based milling models.
        /// </summary>
        public GradationCurves gradation = new GradationCurves();

        /// <summary>
        /// A function that describes breakage and selection in a mill. 
        /// In the future, we might have a LIST of breakage and selction functions, like in the Webcyc program.
        /// </summary>
        public BreakageAndSelectionList breakageList = new BreakageAndSelectionList();



        /// <summary>
        /// Holds a parameter string for running the Mill.
        /// </summary>
       private string parameters = "Parameters";

        /// <summary>
        /// Govern which model is being run in WEBCYC while running the mill.
        /// </summary>
        public eMillingModel millingModel = eMillingModel.PBM;
        /// <summary>
        /// The crusher model is serialized as an Int32 after the gradation curves and is restored
        /// only from archives newer than 2.0.0.8.
        /// </summary>
        public eCrusherModel crusherModel = eCrusherModel.CrushedP80;

        /// <summary>
        /// XmlProcessUnit writes its parameter output from this object, and XmlProcessUnitResults
        /// writes back into it, including into its own MillResults.
        /// </summary>
        private MillParameters millParameters = new MillParameters();

        /// <summary>
        /// Mill Results
        /// </summary>
        private MillResults millResults = new MillResults();

        #endregion
        #region Connection Points
        /// <summary>
        /// An input stream.
        /// </summary>
        public ConnectionPoint inputRecirculatingLoad = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Center, "Recirculating Load");
        #endregion Connection Points
        #region Constructors
        /// <summary>
        /// the default constructor
        /// </summary>
        /// 
        public MillBase()
		{
            // The default footprint is one metre by one metre.
            this.Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
        }
		#endregion

		#region Serialization

		/// <summary>
		/// Hooking Constructor
		/// </summary>
		/// <param name="archive"></param>
		[Description("Constructor.")]
		protected MillBase(StructuredDeserializationArchive archive) : base(archive)
		{
		}

        /// <summary>
        /// Serialization routine.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The write order below (breakage list, milling model, gradation, crusher model,
            // parameters) is the order the newest branch of DeserializeObjectInfo expects.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 13);
            archive.WriteObject(breakageList);
            archive.Write((int)millingModel);
            archive.WriteObject(gradation);
            archive.Write((int)crusherModel);
            archive.WriteObject(millParameters);
        }

        /// <summary>
        /// Deserialization routine.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Base data is read first, matching the write order.
            base.DeserializeObjectInfo(archive);
            int dVersion = archive.ReadVersion(2, 0, 0, 13);

            if (dVersion < DottedVersion.BuildVersion(2, 0, 0, 11))
            {
                // The legacy layout is a count, then that many functions appended to the list
                // created by the field initializer, then the overall function stored separately.
                int numOfBreakageFunc = archive.ReadInt32();
                for (int i = 0; i < numOfBreakageFunc; i++)
                {
                    breakageList.BreakageFunctions.Add(archive.ReadObject() as BreakageAndSelectionFunction);
                }
                breakageList.BreakageOverall = (archive.ReadObject() as BreakageAndSelectionFunction);
            }
            else
            {
                // Newer archives hold the whole list as one object; as leaves the field null if
                // the object is of another type.
                breakageList = (archive.ReadObject() as BreakageAndSelectionList);
            }

            // The milling model sits right after the breakage data in every layout.
            millingModel = (eMillingModel)(short)archive.ReadInt32();

            if (dVersion > DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                gradation = (archive.ReadObject() as GradationCurves);
                crusherModel = (eCrusherModel)(short)archive.ReadInt32();
            }
            if (dVersion > DottedVersion.BuildVersion(2, 0, 0, 9))
            {
                millParameters = (archive.ReadObject() as MillParameters);
            }
            if (dVersion == DottedVersion.BuildVersion(2, 0, 0, 12))
            {
                millResults = (archive.ReadObject() as MillResults);
            }
                
            
        }
        #endregion

        #region Clone

        /// <summary>
        /// Clone internals.
        /// </summary>
        /// <param name="shallowCopy"></param>
        /// <param name="resetNontransferableData"></param>        
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // Each reference-type member is cloned so the copy and the original share no breakage,
            // gradation, parameter or result objects; the two enums are copied by value.
            if (shallowCopy is MillBase)
            {
                (shallowCopy as MillBase).breakageList = (BreakageAndSelectionList)this.breakageList.Clone();
                (shallowCopy as MillBase).millingModel = this.millingModel;
                (shallowCopy as MillBase).crusherModel = this.crusherModel;
                (shallowCopy as MillBase).gradation = (GradationCurves)this.gradation.Clone();
                (shallowCopy as MillBase).millParameters = (MillParameters)this.millParameters.Clone();
                (shallowCopy as MillBase).millResults = (MillResults)this.millResults.Clone();
            }
        }

       

        #endregion

        /// <summary>
        /// Returns the overall breakage and selection function.
        /// </summary>
        /// 
        public BreakageAndSelectionFunction BreakageOverall
        {
            // This delegates to the list's own overall function, and XmlProcessUnitResults stores
            // the Overall S1 value through it.
            get { return breakageList.BreakageOverall; }
        }

        /// <summary>
        /// The function that describes breakage and selection in the ball mill.
        /// </summary>
        /// 
        [Browsable(false)]
        public BreakageAndSelectionList BreakageList
        {
            get
            {
                // The getter returns the field in either branch, so null comes back when
                // deserialization left it null.
                if (breakageList != null)
                {
                    return breakageList;
                }
                return null;
            }
            set
            {
                if (breakageList != value)
                {
                    // The change events wrap the assignment, so listeners are notified before and
                    // after the list is replaced.
                    RaisePropertyChangingEvent("BreakageList", true);
                    breakageList = value as BreakageAndSelectionList;
                    RaisePropertyChangedEvent("BreakageList", true);
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid; the getter returns the field even when it is null, and
        /// the events carry the name "Gradation Curves" with a space.
        /// </summary>
        [Browsable(false)]
        public GradationCurves GradationCurves
        {
            get
            {
                if (gradation != null)
                {
                    return gradation;
                }
                return null;
            }
            set
            {
                if (gradation != value)
                {
                    RaisePropertyChangingEvent("Gradation Curves", true);
                    gradation = value as GradationCurves;
                    RaisePropertyChangedEvent("Gradation Curves", true);
                }
            }
        }

        /// <summary>
        /// Holds the string "parameters".
        /// </summary>
        /// 
        [System.Xml.Serialization.XmlIgnore]
        [Category("Calculation")]
        [Description("Edit parameters.")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        
        [Editor(typeof(UIPartitionCurveParameterPropertyEventEditor), typeof(UITypeEditor)) ]
        public string Parameters
        {
            get
            {
                return parameters;
            }
            set
            {

                // This property is only a holder for the property editor; the setter assigns
                // without comparing values or raising events.
                this.parameters = value;
            }
        }
        /// <summary>
        /// Used to decide which way to calculate the mill.
        /// </summary>
        [Category("Calculation")]
        [Description("Choose the model type for the calculation of the mill.")]
        [CycadElementAttribute]
        public eMillingModel MillingModel
        {
            get => millingModel;
            // Events use the name "Model". OnModelPropertyChanged runs after them, so the new
            // model is already set when it inspects streams.
            set
            {
                if (millingModel != value)
                {
                    RaisePropertyChangingEvent("Model");
                    millingModel = value;
                    RaisePropertyChangedEvent("Model");
                    OnModelPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Mill Parameters that are used while Running Webcyc.
        /// </summary>
        [Category("Calculation")]
        [Description("Parameters for mill.")]
        [Browsable(false)]
        public MillParameters MillParameters
        {
            get => millParameters;
            // The setter assigns only when the value differs and raises no change events.
            set
            {
                if (millParameters != value)
                {
                    millParameters = value;
                }
            }
        }

        /// <summary>
        /// Acts only when the model is Kavetsky. It takes the first input stream of the unit and,
        /// for each flow marked PSDCheck, adds a BreakageAndSelectionFunction unless one with the
        /// same Component and State already exists. For example, if a PSD-checked solid flow
        /// already has a function and a PSD-checked liquid flow has none, only the liquid flow gets
        /// a new function; flows without PSDCheck are skipped.
        /// </summary>
        private void OnModelPropertyChanged()
        {
            BreakageAndSelectionFunction selectionFunction = null;
            if (this.millingModel == eMillingModel.Kavetsky)
            {
                SimpleElementCollection outputStreams = ( new ProcessUnitHelperClass() ).GetInputStreamsToUnit(this);
                // With no input stream a message is shown and nothing is added, but the new model
                // value stays set.
                if (outputStreams.Count == 0)
                {
                    MessageBox.Show("Please connect a Process Stream to the Process Unit first", "Error", MessageBoxButtons.OK);
                    return;
                }
                    
                ProcessStream outputStream = (ProcessStream)outputStreams[0];
                bool found = false;
                if (outputStream == null)
                {
                    return;
                }
                foreach (Flow flow in outputStream.MBStream.FlowList)
                {
                    if (flow.PSDCheck)
                    {
                        // found is reset for each flow so an earlier match does not carry over to
                        // the next flow.
                        found = false;
                        foreach (BreakageAndSelectionFunction bsf in this.BreakageList.BreakageFunctions)
                        {
                            if (bsf.Component == flow.Component && bsf.State == flow.State)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // The new function is built from the flow's ChemicalFormulaName and
                            // State and appended, so later flows with the same key find it in the
                            // inner loop.
                            selectionFunction = new BreakageAndSelectionFunction(flow.ChemicalFormulaName, flow.State);
                            this.BreakageList.BreakageFunctions.Add(selectionFunction);

                        }


                    }

                }

            }

        }




        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // The check is by the name "Recirculating Load", so repeated additions to a diagram do
            // not add the centre input twice.
            if (!this.ConnectionPoints.Contains("Recirculating Load"))
            {
                this.ConnectionPoints.Add(this.inputRecirculatingLoad);
            }
            this.ColorAllConnectionPoints();
        }


        /// <summary>
        /// This adds no drawing of its own to the base shape.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        /// <summary>
        /// Xml Milling Model
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            // Mill settings are appended to the ParameterList child of node; the later casts to
            // XmlElement need that child to be an element.
            XmlNode paramNode = node.SelectSingleNode("ParameterList");

            CycadXml cxml = new CycadXml();
            // The model name is written as enum text with an empty unit.
            cxml.AppendXmlParameterNode(paramNode, "Milling Model", this.millingModel.ToString(), "");
            //Mill Parameters

            this.millParameters.XmlParameters(paramNode);

            // Tosun and Karra are written from the gradation curves; every other model writes the
            // breakage list and passes the model along.
            if (this.millingModel != eMillingModel.Tosun && this.millingModel != eMillingModel.Karra)
            {
                this.breakageList.XMLWriteBreakageAndSelectionList(paramNode, this.millingModel);
            }
            else
            {
                if (this.millingModel == eMillingModel.Tosun)
                {
                    // Exporting changes the gradation model stored on this object: Tosun sets
                    // Napier_Munn and Karra sets Karra before the data is written.
                    this.gradation.GradationModel = eGradationModel.Napier_Munn;
                    this.gradation.XmlWriteGradationData((XmlElement)paramNode);
                }
                else if (this.millingModel == eMillingModel.Karra)
                {
                    this.gradation.GradationModel = eGradationModel.Karra;
                    this.gradation.XmlWriteGradationData((XmlElement)paramNode);
                }
            }
        }

        /// <summary>
        /// Xml Milling Results
        /// </summary>
        /// <param name="nodeI"></param>
        public override void XmlProcessUnitResults(XmlNode nodeI)
        {
            // Reads each child of ParameterList as a Name, Value and Unit triple and copies the
            // Value and Unit text into the matching member of millParameters, mostly its
            // MillResults. Names that match nothing are ignored, and values stay strings. For
            // example, a child with Name "Power Bond", Value 1200 and Unit kW sets
            // MillResults.PowerProcess to 1200 and kW.
            XmlNode millNode = nodeI.SelectSingleNode("ParameterList");

            if (millNode != null)
            {
                XmlNodeList millNodeList = millNode.ChildNodes;

                if (millNodeList != null)
                {
                    for (int i = 0; i < millNodeList.Count; i++)
                    {
                        XmlNode millNode1 = millNodeList.Item(i);
                        XmlNode NamePrmLst1 = millNode1.SelectSingleNode("Name");
                        XmlNode Value1 = millNode1.SelectSingleNode("Value");
                        XmlNode Unit1 = millNode1.SelectSingleNode("Unit");

                        // "Power Bond" is stored into PowerProcess.
                        if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Power Bond")
                        {
                            this.millParameters.MillResults.PowerProcess.Power = Value1.InnerText;
                            this.millParameters.MillResults.PowerProcess.Unit = Unit1.InnerText;
                        }
                       // This test starts a separate if-else chain, and because the names all
                       // differ, at most one branch runs per child.
                       if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Power Gross")
                        {
                            this.millParameters.MillResults.PowerGross.Power = Value1.InnerText;
                            this.millParameters.MillResults.PowerGross.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Power Austin")
                        {
                            this.millParameters.MillResults.PowerAustin.Power = Value1.InnerText;
                            this.millParameters.MillResults.PowerAustin.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Power Morrell")
                        {
                            this.millParameters.MillResults.PowerMorrell.Power = Value1.InnerText;
                            this.millParameters.MillResults.PowerMorrell.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Power Overfilling")
                        {
                            this.millParameters.MillResults.PowerOverfilling.Power = Value1.InnerText;
                            this.millParameters.MillResults.PowerOverfilling.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Diameter")
                        {
                            // Diameter, Length and Mill Load go to millParameters itself rather
                            // than to its MillResults.
                            this.millParameters.MillDiameter.Length = Value1.InnerText;
                            this.millParameters.MillDiameter.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Length")
                        {
                            this.millParameters.MillLength.Length = Value1.InnerText;
                            this.millParameters.MillLength.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Power Net")
                        {
                            this.millParameters.MillResults.PowerNet.Power = Value1.InnerText;
                            this.millParameters.MillResults.PowerNet.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Power Slurry")
                        {
                            this.millParameters.MillResults.PowerSlurry.Power = Value1.InnerText;
                            this.millParameters.MillResults.PowerSlurry.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Feed D80")
                        {
                            this.millParameters.MillResults.FeedD80.Length = Value1.InnerText;
                            this.millParameters.MillResults.FeedD80.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Product D80")
                        {
                            this.millParameters.MillResults.ProductD80.Length = Value1.InnerText;
                            this.millParameters.MillResults.ProductD80.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Specific Energy Gross")
                        {
                            this.millParameters.MillResults.GrossSpecificEnergy.SpecificEnergy = Value1.InnerText;
                            this.millParameters.MillResults.GrossSpecificEnergy.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Operating Work Index")
                        {
                            this.millParameters.MillResults.OperatingWorkIndex.WorkIndex = Value1.InnerText;
                            this.millParameters.MillResults.OperatingWorkIndex.Unit = Unit1.InnerText;
                        }
                        else if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Mill Load")
                        {
                            this.millParameters.MillLoad.Mass = Value1.InnerText;
                            this.millParameters.MillLoad.Unit = Unit1.InnerText;
                        }
                    }
                }
            }
            // The null-conditional stops a missing ParameterList from throwing here;
            // BreakageParameterList is then looked up among ParameterList's direct children.
            XmlNode BrkPrmLstNode = millNode?.SelectSingleNode("BreakageParameterList");


            if (BrkPrmLstNode != null)
            {
                XmlNodeList brkParamNodeList = BrkPrmLstNode.ChildNodes;

                if (brkParamNodeList != null)
                {
                    XmlNode prmNode1 = null;

                    for (int i = 0; i < brkParamNodeList.Count; i++)
                    {
                        prmNode1 = brkParamNodeList.Item(i);
                        XmlNode NamePrmLst1 = prmNode1.SelectSingleNode("Name");

                        // The S1 value of the Overall entry goes to BreakageOverall, and the S1
                        // values of other entries go to BreakageFunctions.
                        if (NamePrmLst1 != null && NamePrmLst1.InnerText == "Overall")
                        {
                            XmlNodeList brkNodeList = prmNode1.ChildNodes;

                            if (brkNodeList != null)
                            {
                                for (int j = 0; j < brkNodeList.Count; j++)
                                {
                                    XmlNode brkNode1 = brkNodeList.Item(j);
                                    XmlNode Name1 = brkNode1.SelectSingleNode("Name");
                                    XmlNode Value1 = brkNode1.SelectSingleNode("Value");
                                    if (Name1 != null && Name1.InnerText == "S1" )
                                    {
                                        // An existing ParameterS that contains "{" is kept, so the
                                        // result overwrites only values without a brace.
                                        if (!this.BreakageOverall.ParameterS.Contains("{"))
                                        {
                                            this.BreakageOverall.ParameterS = Value1.InnerText;
                                        }
                                    }
                                }
                            }
                        }
                        if (NamePrmLst1 != null && NamePrmLst1.InnerText != "Overall")
                        {
                            XmlNodeList brkNodeList = prmNode1.ChildNodes;

                            if (brkNodeList != null)
                            {
                                for (int j = 0; j < brkNodeList.Count; j++)
                                {
                                    XmlNode brkNode1 = brkNodeList.Item(j);
                                    XmlNode Name1 = brkNode1.SelectSingleNode("Name");
                                    XmlNode Value1 = brkNode1.SelectSingleNode("Value");
                                    if (Name1 != null && Name1.InnerText == "S1")
                                    {
                                        // The function is picked by i, the child's position in
                                        // BreakageParameterList, and the count includes the
                                        // Overall child. With Overall first, the child at position
                                        // 2 updates BreakageFunctions[2], so the two lists must
                                        // line up by position.
                                        this.BreakageList.BreakageFunctions[i].ParameterS = Value1.InnerText;
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
