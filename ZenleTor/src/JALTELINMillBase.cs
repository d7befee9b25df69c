/*
 * Base class for mill process elements. It holds the feed size distribution, feed parameters, mill
 * parameters, breakage and selection list, gradation curves, model choices and results. These are
 * saved in a fixed versioned order, read back in the same order and deep-copied on clone. A
 * calculations object is created lazily, and adding the element to a diagram attaches a
 * "Recirculating Load" input. For XML exchange, XmlProcessUnit writes the model and its data into
 * a ParameterList node chosen by the milling model, and XmlProcessUnitResults copies named result
 * entries from such a node into the results.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;

namespace ZenleTor
{
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINMillBase : JALTELINProcessBase, IMill
    {
        private JALTELINHelperClass helper;

        /// <summary>
        /// Created by the public constructor; the archive constructor leaves it null, and
        /// MillCalculations() creates it on first use.
        /// </summary>
        private JALTELINMillCalculations millCalculations;

        private ProcessStream ps_input;

        private string parameters = "Parameters";

        private MillParameters millParameters = new MillParameters();

        private MillResults millResults = new MillResults();

        private Distribution feed_psd_data = new Distribution();

        private JALTELINCrusherFeedParameters feed_parameters = new JALTELINCrusherFeedParameters();

        /// <summary>
        /// Written to XML only when the milling model is QUADRATIC or CUBIC; its GradationModel is
        /// set to match just before writing.
        /// </summary>
        public GradationCurves gradation = new GradationCurves();

        /// <summary>
        /// Written to XML for every milling model other than QUADRATIC and CUBIC.
        /// </summary>
        public BreakageAndSelectionList breakageList = new BreakageAndSelectionList();

        public eMillingModel millingModel = eMillingModel.Bond;

        public eCrusherModel crusherModel = eCrusherModel.Bond;

        /// <summary>
        /// One instance per element; OnAddToDiagram adds it only if no point with this name is
        /// present yet.
        /// </summary>
        public ConnectionPoint inputRecirculatingLoad = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Automatic, "Recirculating Load");

        public JALTELINMillBase()
        {
            millCalculations = new JALTELINMillCalculations(this);
        }

        [Description("Constructor.")]
        protected JALTELINMillBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The write order here must match the read order in DeserializeObjectInfo one for one.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 5);
            archive.WriteObject(feed_psd_data);
            archive.WriteObject(feed_parameters);
            archive.WriteObject(millParameters);
            archive.WriteObject(breakageList);
            archive.Write((int)millingModel);
            archive.WriteObject(gradation);
            archive.Write((int)crusherModel);
            archive.WriteObject(millResults);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int version = archive.ReadVersion(1, 0, 0, 5);
            feed_psd_data = (archive.ReadObject() as Distribution);
            feed_parameters = (archive.ReadObject() as JALTELINCrusherFeedParameters);
            if (version < DottedVersion.BuildVersion(1, 0, 0, 5))
            {
                archive.ReadObject();
            }
            millParameters = (archive.ReadObject() as MillParameters);
            breakageList = (archive.ReadObject() as BreakageAndSelectionList);
            // Enums are stored as ints and cast back without a range check, so a stored number
            // with no named member gives an unnamed enum value.
            millingModel = (eMillingModel)archive.ReadInt32();
            gradation = (archive.ReadObject() as GradationCurves);
            crusherModel = (eCrusherModel)archive.ReadInt32();
            millResults = (archive.ReadObject() as MillResults);
            AssignPaternity();
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // A copy target of another type gets only the base cloning. Reference members are
            // cloned so the copy does not share them, and the two model enums are copied by value.
            if (shallowCopy is JALTELINMillBase)
            {
                (shallowCopy as JALTELINMillBase).feed_psd_data = (Distribution)feed_psd_data.Clone();
                (shallowCopy as JALTELINMillBase).feed_parameters = (JALTELINCrusherFeedParameters)feed_parameters.Clone();
                (shallowCopy as JALTELINMillBase).millParameters = (MillParameters)millParameters.Clone();
                (shallowCopy as JALTELINMillBase).breakageList = (BreakageAndSelectionList)breakageList.Clone();
                (shallowCopy as JALTELINMillBase).millingModel = millingModel;
                (shallowCopy as JALTELINMillBase).gradation = (GradationCurves)gradation.Clone();
                (shallowCopy as JALTELINMillBase).crusherModel = crusherModel;
                (shallowCopy as JALTELINMillBase).millResults = (MillResults)millResults.Clone();
            }
        }

        /// <summary>
        /// Creates the calculations object on demand, which is needed for elements built through
        /// the archive constructor. Later calls return the same instance.
        /// </summary>
        public JALTELINMillCalculations MillCalculations()
        {
            if (millCalculations == null)
            {
                millCalculations = new JALTELINMillCalculations(this);
            }
            return millCalculations;
        }

        [Browsable(false)]
        public BreakageAndSelectionFunction BreakageOverall
        {
            get
            {
                // Forwards to the breakage list's overall function and returns null when that is
                // unset.
                if (BreakageList.BreakageOverall != null)
                {
                    return BreakageList.BreakageOverall;
                }
                return null;
            }
            set
            {
                if (BreakageList.BreakageOverall != value)
                {
                    BreakageList.BreakageOverall = value;
                }
            }
        }

        [Category("Calculation")]
        [Description("Choose the model type for the calculation of the mill.")]
        [CycadElement]
        public eMillingModel MillingModel
        {
            get
            {
                return millingModel;
            }
            set
            {
                // Unlike MillParameters, changing the model raises no events.
                if (millingModel != value)
                {
                    millingModel = value;
                }
            }
        }

        [Description("Parameters for mill.")]
        [Browsable(false)]
        public MillParameters MillParameters
        {
            get
            {
                return millParameters;
            }
            set
            {
                // Replacing the parameters object raises the XML collection changing event for
                // "Parameters" around the assignment. An equal value, by !=, raises nothing.
                if (millParameters != value)
                {
                    RaiseXmlCollectionChangingEvent(this, "Parameters");
                    millParameters = value;
                    RaiseXmlCollectionChangingEvent(this, "Parameters");
                }
            }
        }

        [Category("Calculation")]
        [Description("Results for mill.")]
        [CycadElement]
        public MillResults MillResults
        {
            get
            {
                return millResults;
            }
            set
            {
                if (millResults != value)
                {
                    millResults = value;
                }
            }
        }

        public virtual double DesignCapacity
        {
            get
            {
                // Reads and writes the design capacity held in MillParameters; the property is
                // virtual so subclasses can supply it differently.
                return MillParameters.design_capacity_mtph;
            }
            set
            {
                if (MillParameters.design_capacity_mtph != value)
                {
                    MillParameters.design_capacity_mtph = value;
                }
            }
        }

        [Category("Feed Parameters")]
        [Description("Feed size distribution.")]
        public virtual Distribution FeedPSDData
        {
            get
            {
                return feed_psd_data;
            }
            set
            {
                if (feed_psd_data != value)
                {
                    feed_psd_data = value;
                }
            }
        }

        [Category("Feed Parameters")]
        [Description("Crusher feed rate from simulation.")]
        public virtual JALTELINCrusherFeedParameters FeedParameters
        {
            get
            {
                return feed_parameters;
            }
            set
            {
                if (feed_parameters != value)
                {
                    feed_parameters = value;
                }
            }
        }

        [Browsable(false)]
        public override string Description => "JALTELINMillBase";

        [Browsable(false)]
        public BreakageAndSelectionList BreakageList
        {
            get
            {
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
                    breakageList = value;
                }
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Checks by name, so adding the element to a diagram again does not add a second
            // recirculating-load point.
            if (!ConnectionPoints.Contains("Recirculating Load"))
            {
                ConnectionPoints.Add(inputRecirculatingLoad);
            }
            AssignPaternity();
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            // The ParameterList child receives the model name, then the parameters and results,
            // then the model-specific data.
            XmlNode xmlNode = node.SelectSingleNode("ParameterList");
            // The model is written with an empty unit.
            new CycadXml().AppendXmlParameterNode(xmlNode, "Milling Model", millingModel.ToString(), "");
            millParameters.XmlParameters(xmlNode);
            millResults.XmlParameters(xmlNode);
            // Models other than QUADRATIC and CUBIC write the breakage list, with MatchP80 set to
            // true on the stored overall function, and this setting stays afterwards. QUADRATIC
            // and CUBIC instead set the matching gradation model and write the gradation data. For
            // example, the default Bond model takes the first branch.
            if (millingModel != eMillingModel.QUADRATIC && millingModel != eMillingModel.CUBIC)
            {
                breakageList.BreakageOverall.MatchP80 = true;
                breakageList.XMLWriteBreakageAndSelectionList(xmlNode, millingModel);
            }
            else if (millingModel == eMillingModel.QUADRATIC)
            {
                gradation.GradationModel = eGradationModel.Quadratic;
                gradation.XmlWriteGradationData((XmlElement)xmlNode);
            }
            else if (millingModel == eMillingModel.CUBIC)
            {
                gradation.GradationModel = eGradationModel.Cubic;
                gradation.XmlWriteGradationData((XmlElement)xmlNode);
            }
        }

        public void XmlProcessUnitResults(XmlNode nodeI)
        {
            XmlNode xmlNode = nodeI.SelectSingleNode("ParameterList");
            // A node without a ParameterList leaves the results unchanged.
            if (xmlNode == null)
            {
                return;
            }
            XmlNodeList childNodes = xmlNode.ChildNodes;
            if (childNodes == null)
            {
                return;
            }
            // Each child entry is matched on the exact text of its Name element; names not listed
            // below are ignored.
            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlNode xmlNode2 = childNodes.Item(i);
                XmlNode xmlNode3 = xmlNode2.SelectSingleNode("Name");
                XmlNode xmlNode4 = xmlNode2.SelectSingleNode("Value");
                XmlNode xmlNode5 = xmlNode2.SelectSingleNode("Unit");
                if (xmlNode3 != null && xmlNode3.InnerText == "Power Gross")
                {
                    millResults.PowerGross.Power = xmlNode4.InnerText;
                    millResults.PowerGross.Unit = xmlNode5.InnerText;
                    continue;
                }
                if (xmlNode3 != null && xmlNode3.InnerText == "Power Overfilling")
                {
                    millResults.PowerOverfilling.Power = xmlNode4.InnerText;
                    millResults.PowerOverfilling.Unit = xmlNode5.InnerText;
                    continue;
                }
                if (xmlNode3 != null && xmlNode3.InnerText == "Power Net")
                {
                    millResults.PowerNet.Power = xmlNode4.InnerText;
                    millResults.PowerNet.Unit = xmlNode5.InnerText;
                    continue;
                }
                if (xmlNode3 != null && xmlNode3.InnerText == "Power Slurry")
                {
                    millResults.PowerSlurry.Power = xmlNode4.InnerText;
                    millResults.PowerSlurry.Unit = xmlNode5.InnerText;
                    continue;
                }
                // Only the unit "mm" triggers conversion; any other unit, such as "micron", is
                // stored as given.
                if (xmlNode3 != null && xmlNode3.InnerText == "Feed D80")
                {
                    millResults.FeedD80.Length = xmlNode4.InnerText;
                    millResults.FeedD80.Unit = xmlNode5.InnerText;
                    if (!(millResults.FeedD80.Unit == "mm"))
                    {
                        continue;
                    }
                    double result = 0.0;
                    // For example, "2.5" mm becomes "2500" micron. The value is parsed as the
                    // results are written, with a dot, and formatted in the current culture. If
                    // parsing fails, the text and the "mm" unit are kept unconverted.
                    if (double.TryParse(millResults.FeedD80.Length, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                    {
                        result *= 1000.0;
                        millResults.FeedD80.Length = result.ToString();
                        millResults.FeedD80.Unit = "micron";
                    }
                }
                else if (xmlNode3 != null && xmlNode3.InnerText == "Product D80")
                {
                    // Follows the same mm-to-micron rule as Feed D80.
                    millResults.ProductD80.Length = xmlNode4.InnerText;
                    millResults.ProductD80.Unit = xmlNode5.InnerText;
                    if (!(millResults.ProductD80.Unit == "mm"))
                    {
                        continue;
                    }
                    double result2 = 0.0;
                    if (double.TryParse(millResults.ProductD80.Length, NumberStyles.Float, CultureInfo.InvariantCulture, out result2))
                    {
                        result2 *= 1000.0;
                        millResults.ProductD80.Length = result2.ToString();
                        millResults.ProductD80.Unit = "micron";
                    }
                }
                else if (xmlNode3 != null && xmlNode3.InnerText == "Specific Energy Gross")
                {
                    // Specific energy and work index are stored as text with their units, without
                    // conversion.
                    millResults.GrossSpecificEnergy.SpecificEnergy = xmlNode4.InnerText;
                    millResults.GrossSpecificEnergy.Unit = xmlNode5.InnerText;
                }
                else if (xmlNode3 != null && xmlNode3.InnerText == "Operating Work Index")
                {
                    millResults.OperatingWorkIndex.WorkIndex = xmlNode4.InnerText;
                    millResults.OperatingWorkIndex.Unit = xmlNode5.InnerText;
                }
            }
        }
    }
}
