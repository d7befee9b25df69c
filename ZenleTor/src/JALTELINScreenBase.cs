/*
 * Defines a screen process unit for a flowsheet diagram. All of its settings live in one parameter
 * object, which the properties expose with change events and which is written to binary archives,
 * XML exports and verbose XML. The first time the feed distribution is needed, the inlet streams
 * on the page are found, their component flows are summed into a new stream, their size
 * distributions are blended, and the feed moisture is derived from liquid against solid flow. The
 * aperture helper then reads values off that distribution at the deck aperture and at half of it,
 * using linear interpolation. Archive reads must follow the same version-dependent order the
 * writes used.
 */
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using DorvoTec;
using ValleDex;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DorneNor.ImageProvider;


namespace ZenleTor
{
    /// <summary>
    /// Screen element built on the process base that also implements IFLSScreen; its three decks
    /// are stored inside screenParameters, not in fields of their own.
    /// </summary>
    public class JALTELINScreenBase : JALTELINProcessBase, IFLSScreen
    {
        /// <summary>
        /// Holds every screen setting, including the three decks and the cached feed stream and
        /// distribution; deserialization, cloning and the Parameters setter each replace it as a
        /// whole.
        /// </summary>
        private JALTELINScreenParameters screenParameters = new JALTELINScreenParameters();
        /// <summary>
        /// Added to ConnectionPoints in OnAddToDiagram, together with outputA.
        /// </summary>
        public ConnectionPoint inputA = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Freehand, "Wash Water");
        /// <summary>
        /// OnAddToDiagram renames "Separated" to "Oversize" after adding this point, and renames
        /// the base "Outlet" to "Undersize".
        /// </summary>
        public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Outgoing, "Separated");
        public JALTELINScreenBase()
        {
            // Default design travel speed, stored as text; 0.35 is turned into a string using the
            // current culture's number format.
            double s_t = 0.35;
            screenParameters.DesignTravelSpeed.Speed = s_t.ToString();

            // A new element starts with 100.0 mm deck apertures.
            ScreenDeck1.DeckAperture.Length = "100.0";
            ScreenDeck1.DeckAperture.Unit = "mm";

            ScreenDeck2.DeckAperture.Length = "100.0";
            ScreenDeck2.DeckAperture.Unit = "mm";

            ScreenDeck3.DeckAperture.Length = "100.0";
            ScreenDeck3.DeckAperture.Unit = "mm";
        }

        /// <summary>
        /// Skips the default speed and apertures set by the public constructor; the field
        /// initialiser still creates a parameter object, which DeserializeObjectInfo then fills or
        /// replaces.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINScreenBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data comes first, so the base read in DeserializeObjectInfo lines up before the
            // screen data.
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 7);
            archive.WriteObject(screenParameters);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            int version = archive.ReadVersion(2, 0, 0, 7);
            if (version < DottedVersion.BuildVersion(2, 0, 0, 7))
            {
                // The model was stored as a 32-bit integer, so it is narrowed to short before the
                // cast to the enum.
                screenParameters.Model = (eScreenModel)(short)archive.ReadInt32();
                screenParameters.NumberOfScreens = archive.ReadInt32();
                screenParameters.NumberOfDecks = archive.ReadInt32();
                screenParameters.DesignFeedrate = archive.ReadObject() as MassFlowAndUnit;
                screenParameters.DesignBulkDensity = archive.ReadObject() as DensityAndUnit;
                screenParameters.DesignFeedMoisture = archive.ReadObject() as ValueAndPercentage;
                screenParameters.DesignWidth = archive.ReadObject() as LengthAndUnit;
                screenParameters.DesignDischargeAngle = archive.ReadObject() as DegreeAndUnit;
                screenParameters.DesignTravelSpeed = archive.ReadObject() as SpeedAndUnit;
                screenParameters.DesignMaterialShape = archive.ReadString();
                screenParameters.DesignWetScreening = archive.ReadBoolean();
                screenParameters.UseSimulationForDesign = archive.ReadBoolean();

                if (version == DottedVersion.BuildVersion(1, 0, 0, 1))
                {
                    object o = archive.ReadObject();
                    object pi = archive.ReadObject();
                    double CMH = archive.ReadDouble();
                    string CMHU = archive.ReadString();
                    object pildim = archive.ReadObject();
                    object filia = archive.ReadObject();
                    object sigma1 = archive.ReadObject();
                    object sigma2 = archive.ReadObject();
                    double wwratio = archive.ReadDouble();
                    bool da = archive.ReadBoolean();
                    object da_a = archive.ReadObject();
                    object da_a_l = archive.ReadObject();
                    double waterdrainage = archive.ReadDouble();
                    bool useh = archive.ReadBoolean();
                    double d50 = archive.ReadDouble();
                    double sharpn = archive.ReadDouble();
                    object dppc = archive.ReadObject();
                    object dmuc = archive.ReadObject();
                }

                if (version > DottedVersion.BuildVersion(2, 0, 0, 0))
                {
                    screenParameters.ScreenDeck1 = archive.ReadObject() as JALTELINScreenDeck;
                }
                if (version > DottedVersion.BuildVersion(2, 0, 0, 1))
                {
                    screenParameters.ScreenDeck2 = archive.ReadObject() as JALTELINScreenDeck;
                    screenParameters.ScreenDeck3 = archive.ReadObject() as JALTELINScreenDeck;
                }
                if (version > DottedVersion.BuildVersion(2, 0, 0, 2) && version < DottedVersion.BuildVersion(2, 0, 0, 6))
                {
                    double r = archive.ReadDouble();
                    double t = archive.ReadDouble();
                }
                if (version > DottedVersion.BuildVersion(2, 0, 0, 3))
                {
                    screenParameters.NominalFeedrate = archive.ReadObject() as MassFlowAndUnit;
                }
                if (version > DottedVersion.BuildVersion(2, 0, 0, 5))
                {
                    screenParameters.FeedMaterialType = archive.ReadString();
                    screenParameters.FeedF100 = archive.ReadString();
                    screenParameters.FeedF80 = archive.ReadString();
                }
            }

            else

            {
                screenParameters = archive.ReadObject() as JALTELINScreenParameters;
            }
            // Runs after screenParameters is in place, as it does again in OnAddToDiagram.
            AssignPaternity();
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The base copies its own state first; only the parameter object is handled here.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            JALTELINScreenBase b = shallowCopy as JALTELINScreenBase;
            // Nothing more to copy when the shallow copy is not a screen of this type.
            if (b == null)
                return;

            // The copy is given its own clone of the parameter object, so changes through one
            // element do not show in the other.
            b.screenParameters = screenParameters.Clone() as JALTELINScreenParameters;
        }

        #region Parameters
        /// <summary>
        /// Replacing the object is bracketed by the XML collection changing and changed events,
        /// which are raised only when the new value differs under !=. Because the decks live inside
        /// this object, assigning it also changes what ScreenDeck1 to ScreenDeck3 return.
        /// </summary>
        [
Category("Screen Parameters"),
Description("Choose the model type for the calculation of the screen.")]
        public JALTELINScreenParameters Parameters
        {
            get { return screenParameters; }
            set
            {
                if (screenParameters != value)
                {
                    RaiseXmlCollectionChangingEvent(this, "Parameters");
                    screenParameters = value;
                    RaiseXmlCollectionChangedEvent(this, "Parameters");
                }
            }
        }
        #endregion

        /// <summary>
        /// Passes straight through to the base Availability; the comparison only skips an unchanged
        /// write, and no change event is raised.
        /// </summary>
        public double ScreenAvailability
        {
            get { return Availability; }
            set
            {
                if (Availability != value)
                {
                    Availability = value;
                }
            }
        }

        /// <summary>
        /// Same pass-through as ScreenAvailability, for the base RunTime.
        /// </summary>
        public double ScreenRunTime
        {
            get { return RunTime; }
            set
            {
                if (RunTime != value)
                {
                    RunTime = value;
                }
            }
        }

        /// <summary>
        /// Reads and writes deck 1 inside screenParameters; listeners receive the property name
        /// "ScreenDeck".
        /// </summary>
        [
Category("Deck Parameters"),
 Description("Deck parameters."),
 CycadElement
        ]
        public JALTELINScreenDeck ScreenDeck1
        {
            get { return screenParameters.ScreenDeck1; }
            set
            {
                if (screenParameters.ScreenDeck1 != value)
                {
                    RaisePropertyChangingEvent("ScreenDeck");
                    screenParameters.ScreenDeck1 = value;
                    RaisePropertyChangedEvent("ScreenDeck");
                }
            }
        }

        /// <summary>
        /// Same pattern for deck 2, with events named "ScreenDeck2".
        /// </summary>
        public JALTELINScreenDeck ScreenDeck2
        {
            get { return screenParameters.ScreenDeck2; }
            set
            {
                if (screenParameters.ScreenDeck2 != value)
                {
                    RaisePropertyChangingEvent("ScreenDeck2");
                    screenParameters.ScreenDeck2 = value;
                    RaisePropertyChangedEvent("ScreenDeck2");
                }
            }
        }

        /// <summary>
        /// Same pattern for deck 3, with events named "ScreenDeck3".
        /// </summary>
        public JALTELINScreenDeck ScreenDeck3
        {
            get { return screenParameters.ScreenDeck3; }
            set
            {
                if (screenParameters.ScreenDeck3 != value)
                {
                    RaisePropertyChangingEvent("ScreenDeck3");
                    screenParameters.ScreenDeck3 = value;
                    RaisePropertyChangedEvent("ScreenDeck3");
                }
            }
        }



        /// <summary>
        /// The decks keep their apertures when added, as when pasted; a new element has them from
        /// the constructor.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Run again on each add, after the base has handled the document.
            AssignPaternity();

            // The renames come after the Add calls, because "Separated" exists only once outputA
            // is in ConnectionPoints.
            ConnectionPoints.Add(inputA);
            ConnectionPoints.Add(outputA);

            ReplaceConnectionPointName("Outlet", "Undersize");
            ReplaceConnectionPointName("Separated", "Oversize");
        }

        /// <summary>
        /// Appends the model, the deck count and deck 1 values under the node's ParameterList
        /// child. It then adds a Deck1PartitionCurveList element holding one "Overall" curve with
        /// four parameters. Only deck 1 is written here.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            var cyxml = new CycadXml();

            var pln = node.SelectSingleNode("ParameterList");
            // Each value is passed as text; the last argument is the unit, which is left empty
            // except for d50.
            var nod0 = cyxml.AppendXmlParameterNode(pln, "Screen Model", screenParameters.Model.ToString(), "");
            var nod1 = cyxml.AppendXmlParameterNode(pln, "Number of decks", screenParameters.NumberOfDecks.ToString(), "");
            var nod2 = cyxml.AppendXmlParameterNode(pln, "Deck 1 Oversize Moisture", ScreenDeck1.DeckMoistureInOversize.Percentage, "");
            var nod3 = cyxml.AppendXmlParameterNode(pln, "Deck 1 Oversize Fraction", ScreenDeck1.DeckOversizePercentage.Percentage, "");
            var nod4 = cyxml.AppendXmlParameterNode(pln, "Deck 1 Wash Water Ratio", ScreenDeck1.DeckWashWaterRatio.ToString(), "");
            var nod5 = cyxml.AppendXmlParameterNode(pln, "Deck 1 Aperture", ScreenDeck1.DeckAperture.Length.ToString(), "");

            // The list element is created from the parameter list's own document so it can be
            // appended there, and it is attached only after its children are built.
            var pcths = pln.OwnerDocument.CreateElement("Deck1PartitionCurveList");
            var Pcn0 = cyxml.AppendXmlPartitionCurveNode(pcths, "Overall", "", ScreenDeck1.DeckPartitionCurve.PartitionCurveName, ScreenDeck1.DeckPartitionCurve.PartitionCurveVariable);
            // Parameter1 is labelled d50 and carries the curve's unit; parameters 2 to 4 are
            // written without a unit.
            var nodpc1 = cyxml.AppendXmlParameterNode(Pcn0, "d50", ScreenDeck1.DeckPartitionCurve.PartitionCurveParameter1.ToString(), ScreenDeck1.DeckPartitionCurve.PartitionCurveUnit);
            var nodpc2 = cyxml.AppendXmlParameterNode(Pcn0, "Sharpness Index", ScreenDeck1.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
            var nodpc3 = cyxml.AppendXmlParameterNode(Pcn0, "Short Circuit Factor", ScreenDeck1.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");
            var nodpc4 = cyxml.AppendXmlParameterNode(Pcn0, "Reference Cutpoint", ScreenDeck1.DeckPartitionCurve.PartitionCurveParameter4.ToString(), "");
            pln.AppendChild(pcths);
        }

        /// <summary>
        /// Empty virtual hook for exporting results; a derived class can override it.
        /// </summary>
        public virtual void XmlProcessUnitResults(XmlNode nodeP)
        {
        }

        /// <summary>
        /// Base data is read first, then the parameter object reads its own entries from the same
        /// node.
        /// </summary>
        public override void XmlProcessUnitReadVerbose(XmlNode node)
        {
            base.XmlProcessUnitReadVerbose(node);
            Parameters.XmlReadParameters(node);
        }

        /// <summary>
        /// Mirrors the verbose read: base first, then the parameter object writes into the same
        /// node.
        /// </summary>
        public override void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnitWriteVerbose(node, doc);
            Parameters.XmlWriteParameters(node);
        }

        /// <summary>
        /// Builds one combined feed stream from all inlet streams and caches it, with its
        /// distribution and moisture, in screenParameters. Returns 1 on success. Returns 0 when
        /// there is no page or the deck count is not 1 to 3, and also, after a message box, when no
        /// inlet stream is found or the first one has no size classes.
        /// </summary>
        private int GetDataFromStream()
        {
            SimpleElementCollection streams = this.GetInputStreamsToUnit() as SimpleElementCollection;
            if (streams == null)
            {
                return 0;
            }

            // Only the first stream's size classes are checked; it also supplies the shape,
            // density and component list.
            if ((streams.Count > 0) && (((ProcessStream)streams[0]).MBStream.PSDOverall.PsdXSizes.Count > 0))
            {
                ProcessStream feedPs = (ProcessStream)streams[0];
                // New stream whose flow list is either seeded from the first feed with zero flows
                // or, if already filled, reset to zero, so the summing loop starts from zero.
                ProcessStream ps = new ProcessStream();

                ps.MBStream.MaterialProperties.MaterialShape = feedPs.MBStream.MaterialProperties.MaterialShape;
                ps.MBStream.MaterialProperties.BulkDensity.Density = feedPs.MBStream.MaterialProperties.BulkDensity.Density;
                if (ps.MBStream.FlowList.Count == 0)
                {
                    for (int cc = 0; cc < feedPs.MBStream.FlowList.Count; cc++)
                    {
                        Flow fe = new Flow(0.0, ((Flow)feedPs.MBStream.FlowList[cc]).Component, ((Flow)feedPs.MBStream.FlowList[cc]).State, ((Flow)feedPs.MBStream.FlowList[cc]).Units, ((Flow)feedPs.MBStream.FlowList[cc]).ChemicalFormula,
                            ((Flow)feedPs.MBStream.FlowList[cc]).ChemicalFormulaName, ((Flow)feedPs.MBStream.FlowList[cc]).DataBase);
                        ps.MBStream.FlowList.Add(fe);
                    }
                }

                else
                {
                    for (int cc = 0; cc < ps.MBStream.FlowList.Count; cc++)
                    {
                        ((Flow)ps.MBStream.FlowList[cc]).Flowrate = 0.0;
                    }
                }
                // The new stream's distribution is emptied so that the first feed's classes can be
                // copied in.
                ps.MBStream.PSDOverallCheck = true;
                Distribution e0 = ps.MBStream.PSDOverall;
                e0.PsdXSizes.Clear();
                e0.PsdXValues.Clear();
                e0.PsdXClasses = 0;
                int k = 1;
                double cw1 = 0.0;
                double fsolid = 0.0;
                // Flows are added component by component by index, so each feed must list its
                // components in the same order as the first.
                foreach (ProcessStream feed in streams)
                {
                    for (int cc = 0; cc < feed.MBStream.FlowList.Count; cc++)
                    {
                        if (((Flow)feed.MBStream.FlowList[cc]).State == "(s)")
                        {
                            // For a solid flow whose formula is "Ore" or whose formula name is
                            // "SiO2", fsolid is the flow summed so far over that plus this feed's
                            // flow. With 30 already summed and 10 in this feed, fsolid = 30 / 40 =
                            // 0.75. For the first feed the sum so far is 0, so fsolid is 0.
                            if ((((Flow)feed.MBStream.FlowList[cc]).ChemicalFormula == "Ore") || (((Flow)feed.MBStream.FlowList[cc]).ChemicalFormulaName == "SiO2"))
                            {
                                double fd = ((Flow)ps.MBStream.FlowList[cc]).Flowrate;
                                cw1 = ((Flow)feed.MBStream.FlowList[cc]).Flowrate;
                                fsolid = fd / (fd + cw1);
                            }
                        }
                        ((Flow)ps.MBStream.FlowList[cc]).Flowrate =
                            ((Flow)ps.MBStream.FlowList[cc]).Flowrate + ((Flow)feed.MBStream.FlowList[cc]).Flowrate;
                    }

                    Distribution d1 = (Distribution)feed.MBStream.PSDOverall.Clone();
                    // The first feed's distribution is copied unchanged, one value per size class.
                    if (k == 1)
                    {
                        e0.PsdXClasses = d1.PsdXClasses;
                        e0.PsdXSizes.Clear();
                        e0.PsdXValues.Clear();
                        for (int ccc = 0; ccc < d1.PsdXClasses; ccc++)
                        {
                            e0.PsdXSizes.Add(d1.PsdXSizes[ccc]);
                            e0.PsdXValues.Add(d1.PsdXValues[ccc]);
                        }
                        // The class count is reset to the number of sizes actually copied.
                        e0.PsdXClasses = e0.PsdXSizes.Count;
                    }
                    else
                    {
                        // Each later feed is blended class by class: the running value is weighted
                        // by fsolid and the new one by 1 − fsolid. With fsolid 0.75, a running 40
                        // and a new 20 give 0.75·40 + 0.25·20 = 35.
                        for (int cc = 0; cc < d1.PsdXClasses; cc++)
                        {

                            double s1 = fsolid * (double)e0.PsdXValues[cc];
                            double s2 = (1.0 - fsolid) * (double)d1.PsdXValues[cc];
                            e0.PsdXValues[cc] = s1 + s2;
                        }
                    }

                    k++;
                }
                // Cached stream; feed_dist, set below, lets FeedDistribution skip this work on
                // later reads.
                screenParameters.ps_input_stream = ps;

                // Sums all solid-state flows of the combined stream.
                double mHmm = 0.0;

                for (int fl = 0; fl < screenParameters.ps_input_stream.MBStream.FlowList.Count; fl++)
                {
                    if (((Flow)screenParameters.ps_input_stream.MBStream.FlowList[fl]).State == "(s)")
                    {
                        mHmm += ((Flow)screenParameters.ps_input_stream.MBStream.FlowList[fl]).Flowrate;
                    }
                }
                double mhmm = feedPs.MBStream.StreamTotalMassSolid;

                // Sums the liquid and aqueous flows.
                double mLi = 0.0;

                for (int fl = 0; fl < screenParameters.ps_input_stream.MBStream.FlowList.Count; fl++)
                {
                    if ((((Flow)screenParameters.ps_input_stream.MBStream.FlowList[fl]).State == "(l)") ||
                        (((Flow)screenParameters.ps_input_stream.MBStream.FlowList[fl]).State == "(aq)"))
                    {
                        mLi += ((Flow)screenParameters.ps_input_stream.MBStream.FlowList[fl]).Flowrate;
                    }
                }
                double mMoisture = feedPs.MBStream.Moisture;
                // Moisture is the liquid share of liquid plus solid flow, in percent: 20 liquid
                // and 80 solid give 100·20/100 = 20, stored as text.
                double temp = 100.0 * (mLi / (mLi + mHmm));
                screenParameters.DesignFeedMoisture.Percentage = temp.ToString();
                screenParameters.feed_dist = screenParameters.ps_input_stream.MBStream.PSDOverall;

            }
            else
            {
                // Reached when no inlet stream is found or the first has no size classes; nothing
                // is cached.
                System.Windows.Forms.MessageBox.Show("You must connect the streams and configure streams before configuring process unit!", "Critical Warning", MessageBoxButtons.OK);
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Filled on demand: the first read with nothing cached calls GetDataFromStream, then
        /// returns whatever feed_dist holds afterwards.
        /// </summary>
        public Distribution FeedDistribution
        {
            get
            {
                if (screenParameters.feed_dist == null)
                {
                    this.GetDataFromStream();
                }
                return this.screenParameters.feed_dist;
            }

        }

        /// <summary>
        /// Returns two values from the feed distribution: index 0 at the deck aperture and index 1
        /// at half of it. If the aperture text fails to parse under the current culture, both are
        /// 0.0. With the default "100.0", the lookups are at 100 and 50.
        /// </summary>
        private double[] Apertures(JALTELINScreenDeck screenDeck)
        {
            double[] ap = new double[2];
            double ap1 = 0.0;
            bool res3 = double.TryParse(screenDeck.DeckAperture.Length, out ap1);
            double fMu = 0.0;
            double fUu = 0.0;
            if (res3)
            {
                // Each FeedDistribution read goes through the getter, so the first one can trigger
                // GetDataFromStream.
                double[] x = new double[FeedDistribution.PsdXClasses];
                double[] y = new double[FeedDistribution.PsdXClasses];
                for (int k = 0; k < FeedDistribution.PsdXClasses; k++)
                {
                    x[k] = (double)FeedDistribution.PsdXSizes[k];
                    y[k] = (double)FeedDistribution.PsdXValues[k];
                }
                // Sizes are the x values and distribution values the y values, both in class
                // order.
                fMu = linear_interpolate(ap1, x, y, "linear");
                fUu = linear_interpolate(ap1 / 2.0, x, y, "linear");
            }
            ap[0] = fMu;
            ap[1] = fUu;
            return ap;
        }

        /// <summary>
        /// Collects the process streams that plug into a connection point named "Inlet" or "inlet"
        /// and tags each with that name. Returns null when the element is not on a page or the deck
        /// count is not 1, 2 or 3; the three deck branches run the same search.
        /// </summary>
        private SimpleElementCollection GetInputStreamsToUnit()
        {
            Page page = (Page)Container;
            if (page == null)
            {
                return null;
            }

            if (Parameters.NumberOfDecks == 1)
            {
                ConnectionPointCollection coPoCoPo = new ConnectionPointCollection(this);
                int conCount = ConnectionPoints.Count;
                int jj = -1;
                SimpleElementCollection inStream = new SimpleElementCollection();
                for (int i = 0; i < ConnectionPoints.Count; i++)
                {
                    ConnectionCollection connectionCollection = ConnectionPoints[i].Connections;
                    string connectionPointName = ConnectionPoints[i].Name;
                    if ((connectionPointName == "Inlet") || (connectionPointName == "inlet"))
                    {
                        foreach (Element element in page.Elements)
                        {
                            if (element is ProcessStream)
                            {

                                for (int ppPo = 0; ppPo < element.PlugPoints.Count; ppPo++)
                                {
                                    // Only a plug point at the stream's end point counts, so a
                                    // stream that merely starts at this unit is not taken as
                                    // input.
                                    if (connectionCollection.Contains(element.PlugPoints[ppPo]) && element.PlugPoints[ppPo].Location == element.EndPoint)
                                    {
                                        // jj follows the index of the stream just added, so its
                                        // tag can be set through the collection.
                                        jj++;
                                        inStream.Add(element);
                                        ((ProcessStream)inStream[jj]).ConnectionTag = connectionPointName;
                                    }
                                }
                            }
                        }
                    }
                }
                return inStream;
            }

            else if (Parameters.NumberOfDecks == 2)
            {
                ConnectionPointCollection coPoCoPo = new ConnectionPointCollection(this);
                int conCount = ConnectionPoints.Count;
                int jj = -1;
                SimpleElementCollection inStream = new SimpleElementCollection();
                for (int i = 0; i < ConnectionPoints.Count; i++)
                {
                    ConnectionCollection connectionCollection = ConnectionPoints[i].Connections;
                    string connectionPointName = ConnectionPoints[i].Name;
                    if ((connectionPointName == "Inlet") || (connectionPointName == "inlet"))
                    {
                        foreach (Element element in page.Elements)
                        {
                            if (element is ProcessStream)
                            {

                                for (int ppPo = 0; ppPo < element.PlugPoints.Count; ppPo++)
                                {
                                    if (connectionCollection.Contains(element.PlugPoints[ppPo]) && element.PlugPoints[ppPo].Location == element.EndPoint)
                                    {
                                        jj++;
                                        inStream.Add(element);
                                        ((ProcessStream)inStream[jj]).ConnectionTag = connectionPointName;
                                    }
                                }
                            }
                        }
                    }
                }
                return inStream;
            }

            else if (Parameters.NumberOfDecks == 3)
            {
                ConnectionPointCollection coPoCoPo = new ConnectionPointCollection(this);
                int conCount = ConnectionPoints.Count;
                int jj = -1;
                SimpleElementCollection inStream = new SimpleElementCollection();
                for (int i = 0; i < ConnectionPoints.Count; i++)
                {
                    ConnectionCollection connectionCollection = ConnectionPoints[i].Connections;
                    string connectionPointName = ConnectionPoints[i].Name;
                    if ((connectionPointName == "Inlet") || (connectionPointName == "inlet"))
                    {
                        foreach (Element element in page.Elements)
                        {
                            if (element is ProcessStream)
                            {

                                for (int ppPo = 0; ppPo < element.PlugPoints.Count; ppPo++)
                                {
                                    if (connectionCollection.Contains(element.PlugPoints[ppPo]) && element.PlugPoints[ppPo].Location == element.EndPoint)
                                    {
                                        jj++;
                                        inStream.Add(element);
                                        ((ProcessStream)inStream[jj]).ConnectionTag = connectionPointName;
                                    }
                                }
                            }
                        }
                    }
                }
                return inStream;
            }

            return null;

        }
        /// <summary>
        /// Finds the first point at or past x_input, scanning in the direction of the data, and
        /// interpolates between that point and the one before it. Whether the data ascend or
        /// descend is judged from the first two x values only.
        /// </summary>
        private double linear_interpolate(double x_input, double[] x_data, double[] y_data, string method)
        {
            double y = 0.0;
            int x_length = x_data.Length;

            // Empty x or y data give 0.0.
            if (x_data.Length == 0)
            {
                return 0.0;
            }
            else if (y_data.Length == 0)
            {
                return 0.0;
            }

            bool sequential = true;
            if (x_data[1] < x_data[0])
                sequential = false;

            int index1 = -1;
            double xxx = 0;
            // Setting i to x_length ends the loop, leaving index1 at the stopping point; if no
            // point qualifies, index1 is x_length − 1.
            for (int i = 0; i < x_length; i++)
            {
                index1 += 1;
                xxx = x_data[i];
                if (sequential)
                {
                    if (xxx >= x_input)
                        i = x_length;
                }
                else
                {
                    if (xxx <= x_input)
                        i = x_length;
                }
            }
            // An input before the first point stops at index 0 and is clamped here, so the first
            // two points are used and the line is extended below them. An input past the last
            // point uses the last two points the same way.
            int index2 = index1 - 1;
            if (index2 < 0)
                index2 = 0;

            if (index2 == x_length - 1)
            {
                if (sequential)
                    y = y_data[x_length - 1];
                else
                    y = y_data[0];
                return y;
            }

            double X1 = x_data[index2];
            double X2 = x_data[index2 + 1];
            double Y1 = y_data[index2];
            double Y2 = y_data[index2 + 1];

            // The "log" mode interpolates ln(y) linearly, which needs positive Y1 and Y2;
            // Apertures passes only "linear".
            if (method == "log")
            {
                y = Math.Exp(Math.Log(Y1) + (x_input - X1) / (X2 - X1) * (Math.Log(Y2) - Math.Log(Y1)));
            }
            else
            {
                // With x = {10, 20, 40}, y = {5, 30, 70} and input 30, the scan stops at index 2,
                // giving X1 = 20, X2 = 40, Y1 = 30, Y2 = 70 and a result of 30 + (10/20)·40 = 50.
                y = Y1 + (x_input - X1) / (X2 - X1) * (Y2 - Y1);
            }
            return y;
        }

    }
}
