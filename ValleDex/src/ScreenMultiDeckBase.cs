/*
 * Adds a multi-deck screen to the separator base. The screen has model-level settings, capacity
 * inputs and an ordered list of ScreenDeck objects. Binary serialization writes and reads these in
 * one fixed order, and cloning gives the target its own copies of every deck and value object. The
 * partition-curve properties forward to the first deck only. When the element is added to a
 * diagram, its connection points are renamed and pruned. XML export writes deck parameters and
 * curves in a layout chosen by the screen model. XML result import copies efficiencies back into
 * the decks by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using DorvoTec;
namespace ValleDex
{
	[TypeConverter(typeof(CycadElementTypeConverter))]
	class ScreenMultiDeckBase : SeparatorBase, IScreenDecks, IScreen
	{
		#region Fields
		private bool wet_screening;
		/// <summary>
		/// Unless changed, the model is the Batemann array variant. That variant makes XML export
		/// write the per-deck overall-curve layout.
		/// </summary>
		private eScreenModel screenModel = eScreenModel.ARRAY_OF_1X1_WITH_BATEMANN;
		private ValueAndPercentage overSizeMoisture = new ValueAndPercentage();
		private ValueAndPercentage overSizeFraction = new ValueAndPercentage();
		/// <summary>
		/// The order of this list matters. Deck 0 backs the partition-curve properties, and XML
		/// results are matched to decks by index.
		/// </summary>
		private List<ScreenDeck> screenDecks = new List<ScreenDeck>();
		private LengthAndUnit width = new LengthAndUnit();
		private DegreeAndUnit discharge_angle = new DegreeAndUnit();
		private SpeedAndUnit travel_speed = new SpeedAndUnit();
		/// <summary>
		/// The default shape string is written to the archive and compared by value in
		/// MaterialShape.
		/// </summary>
		private string material_shape = "CUBICAL";
		#endregion
		#region Constructors
		public ScreenMultiDeckBase()
		{
			
		}

		[Description("Constructor.")]
		protected ScreenMultiDeckBase(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}
		#endregion
		#region Serialization
		/// <summary>
		/// The field order written here must match DeserializeObjectInfo exactly. The sequence is:
		/// model, moisture, oversize fraction, deck count, each deck, width, angle, speed, shape,
		/// wet flag.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Serialize my object info.
			base.SerializeObjectInfo(archive);

			// Serialize my content.
			archive.WriteVersion(1, 0, 0,2);
			// The enum is stored as an Int32 and read back through an Int16 cast.
			archive.Write((int)this.screenModel);
			archive.WriteObject(this.overSizeMoisture);
			archive.WriteObject(this.overSizeFraction);
            // The count is written first so the reader knows how many deck objects follow. With
            // zero decks, only the count is written.
            archive.Write(this.screenDecks.Count);
            if(this.screenDecks.Count > 0)
            {
                for (int i = 0; i < screenDecks.Count; i++)
                {
                    archive.WriteObject(this.screenDecks[i]);
                }
            }
            archive.WriteObject(this.width);
            archive.WriteObject(this.discharge_angle);
            archive.WriteObject(this.travel_speed);
            archive.Write(this.material_shape);
            archive.Write(this.wet_screening);

		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// Deserialize my object info.
			base.DeserializeObjectInfo(archive);

			// Deserialize my content.
			int dataStreamVersion = archive.ReadVersion(1, 0, 0, 2);
            this.screenModel = (eScreenModel)(Int16)archive.ReadInt32();
            this.overSizeMoisture = archive.ReadObject() as ValueAndPercentage;
            this.overSizeFraction = archive.ReadObject() as ValueAndPercentage;
            // Decks are appended to the current list, which the field initializer creates empty.
            // With a stored count of 2, two objects are read and added. An object that is not a
            // ScreenDeck is added as null.
            int screenDecksCount = archive.ReadInt32();
            if (screenDecksCount > 0)
            {
                for (int i = 0; i < screenDecksCount; i++)
                {
                    ScreenDeck item = archive.ReadObject() as ScreenDeck;
                    this.screenDecks.Add(item);
                }
            }
            // Each as cast leaves its field null if the stored object has a different type.
            this.width = archive.ReadObject() as LengthAndUnit;
            this.discharge_angle = archive.ReadObject() as DegreeAndUnit;
            this.travel_speed = archive.ReadObject() as SpeedAndUnit;
            this.material_shape = archive.ReadString();
            this.wet_screening = archive.ReadBoolean();

		}
		#endregion
		#region "Cloning
		/// <summary>
		/// Copy the internal data from the passed item to this item.
		/// </summary>
		/// <param name="shallowCopy">
		/// The item with the data to copy to this item.
		/// </param>
		/// <param name="resetNontransferableData">
		/// Determines whether or not to reset the non-transferable data in this item.
		/// </param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Perform the base clone operation.
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// Clone the rest of this object if the item to be cloned is of my type.
            if (shallowCopy is ScreenMultiDeckBase)
			{
                // Values flow from this instance into the target. Every reference-type field is
                // replaced by a clone, so the two screens share no value objects.
                ScreenMultiDeckBase item = (ScreenMultiDeckBase)shallowCopy;

				//Copy this element
                item.MemberwiseClone();

			    // Clone the rest of this object.
                item.screenModel = this.screenModel;
                item.overSizeMoisture = this.overSizeMoisture.Clone() as ValueAndPercentage;
                item.overSizeFraction = this.overSizeFraction.Clone() as ValueAndPercentage;
                // A fresh list is built from per-deck clones. Editing a deck on one screen
                // therefore leaves the other screen's decks unchanged.
                item.screenDecks = new List<ScreenDeck>();
                for(int i =0;i<this.screenDecks.Count;i++)
                {
                    ScreenDeck deck = new ScreenDeck();
                    deck = (ScreenDeck)this.screenDecks[i].Clone();
                    item.screenDecks.Add(deck);
                }

                item.width = (LengthAndUnit)this.width.Clone();
                item.discharge_angle = (DegreeAndUnit)this.discharge_angle.Clone();
                item.travel_speed = (SpeedAndUnit)this.travel_speed.Clone();
                item.material_shape = this.material_shape;
                item.wet_screening = this.wet_screening;
			}

		}
		#endregion
		#region Properties
		


		/// <summary>
		/// The property is redeclared with new to attach the screen parameter editor and these
		/// attributes. Storage stays in the base class.
		/// </summary>
		[XmlIgnore]
        [Category("Calculation")]
        [Description("Edit parameters.")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        [Editor(typeof(UIScreenParameterEventEditor), typeof(UITypeEditor))]
		public new string Parameters
		{
			get
			{
				return base.Parameters;
			}
			set
			{
				base.Parameters = value;
			}
		}

        public List<ScreenDeck> ScreenDecks
        {
            // The live list is returned. Adding or removing decks through it raises no property
            // events, and only assigning a different list instance does.
            get { return this.screenDecks; }
            set
            {
                if (!ReferenceEquals(this.screenDecks, value))
                {
                    this.RaisePropertyChangingEvent("ScreenDecks");
                    this.screenDecks = value;
                    this.RaisePropertyChangedEvent("ScreenDecks");
                }
            }
        }

        // Model
        [Category("Calculation")]
        [Description("Choose the model type for the calculation of the screen.")]
        [CycadElement]
        public eScreenModel Model
        {
            get { return this.screenModel; }
            set
            {
                // Setting the current model again raises no events. Changing the model decides
                // which deck layout XmlProcessUnit writes.
                if (this.screenModel != value)
                {
                    this.RaisePropertyChangingEvent("Screen Model");
                    this.screenModel = value;
                    this.RaisePropertyChangedEvent("Screen Model");
                }
            }
        }

        // MoistureInOversize
        [Category("Calculation")]
        [Description("Set the moisture in the oversize stream.")]
        [CycadElement]
        public ValueAndPercentage MoistureInOversize
        {
            get { return this.overSizeMoisture; }
            set
            {
                if (!ReferenceEquals(this.overSizeMoisture, value))
                {
                    this.RaisePropertyChangingEvent("Moisture");
                    this.overSizeMoisture = value;
                    this.RaisePropertyChangedEvent("Moisture");
                }
            }
        }

        // Oversize
        [Category("Calculation")]
        [Description("Set the percentage of solids reporting to the oversize stream. Used in Default model.")]
        [CycadElement]
        public ValueAndPercentage Oversize
        {
            get { return this.overSizeFraction; }
            set
            {
                if (!ReferenceEquals(this.overSizeFraction, value))
                {
                    this.RaisePropertyChangingEvent("Oversize");
                    this.overSizeFraction = value;
                    this.RaisePropertyChangedEvent("Oversize");
                }
            }
        }

        // screen width
        [Category("Screen Parameters")]
        [Description(" screen width for capacity calculation.")]
        public LengthAndUnit ScreenWidth
        {
            get { return this.width; }
            set
            {
                if (!ReferenceEquals(this.width, value))
                {
                    this.RaisePropertyChangingEvent("Width");
                    this.width = value;
                    this.RaisePropertyChangedEvent("Width");
                }
            }
        }

        // discharge_angle
        [Category("Screen Parameters")]
        [Description(" discharge angle for capacity calculation.")]
        public DegreeAndUnit DischargeAngle
        {
            get { return this.discharge_angle; }
            set
            {
                if (!ReferenceEquals(this.discharge_angle, value))
                {
                    this.RaisePropertyChangingEvent("DischargeAngle");
                    this.discharge_angle = value;
                    this.RaisePropertyChangedEvent("DischargeAngle");
                }
            }
        }

        // travel_speed
        [Category("Screen Parameters")]
        [Description(" travel speed for capacity calculation.")]
        public SpeedAndUnit TravelSpeed
        {
            get { return this.travel_speed; }
            set
            {
                if (!ReferenceEquals(this.travel_speed, value))
                {
                    this.RaisePropertyChangingEvent("TravelSpeed");
                    this.travel_speed = value;
                    this.RaisePropertyChangedEvent("TravelSpeed");
                }
            }
        }

        [Category("Screen Parameters")]
        [Description(" material shape for capacity calculation.")]
        public string MaterialShape
        {
            get { return this.material_shape; }
            set
            {
                // string.Equals compares by value and accepts null on either side, so an equal
                // string raises no events.
                if (!string.Equals(this.material_shape, value))
                {
                    this.RaisePropertyChangingEvent("MaterialShape");
                    this.material_shape = value;
                    this.RaisePropertyChangedEvent("MaterialShape");
                }
            }
        }

        [Category("Screen Parameters")]
        [Description(" wet screening for capacity calculation.")]
        public bool WetScreening
        {
            get { return this.wet_screening; }
            set
            {
                if (this.wet_screening != value)
                {
                    this.RaisePropertyChangingEvent("WetScreening");
                    this.wet_screening = value;
                    this.RaisePropertyChangedEvent("WetScreening");
                }
            }
        }

		#region IPartitionCurves Members

		/// <summary>
		/// Forwards to the first deck's partition curves. Reading returns null when the deck list
		/// is empty or its first entry is null; writing still indexes deck 0 directly.
		/// </summary>
		[Browsable(false)]
		public ArrayList PartitionCurves
		{
            get 
            {
                // Null is returned when the deck list is empty or the first deck entry is null.
                if (this.screenDecks.Count > 0 && this.screenDecks[0] != null)
                    return this.screenDecks[0].PartitionCurvesClass.PartitionIndividualCurves;
                else
                    return null;
            }
            set
            {
                if (this.screenDecks[0] != null)
                {
                    // Assigning the list deck 0 already holds raises nothing. Otherwise the first
                    // deck's container receives the new list between the two events.
                    if (!ReferenceEquals(this.screenDecks[0].PartitionCurvesClass.PartitionIndividualCurves, value))
                    {
                        this.RaisePropertyChangingEvent("PartitionCurves", true);
                        this.screenDecks[0].PartitionCurvesClass.PartitionIndividualCurves = value;
                        this.RaisePropertyChangedEvent("PartitionCurves", true);
                    }
                }
            }
		}
		#endregion
		/// <summary>
		/// Like PartitionCurves, this reads and writes the overall curve of the first deck only;
		/// reading gives null with no decks, writing needs at least one entry in the deck list.
		/// </summary>
		[Browsable(false)]
		public PartitionCurve PartitionOverall
		{
            get 
            {
                if (this.screenDecks.Count > 0 && this.screenDecks[0] != null)
                {
                    if (this.screenDecks[0].PartitionCurvesClass.PartitionOverallCurve != null)
                        return this.screenDecks[0].PartitionCurvesClass.PartitionOverallCurve;
                    else
                        return null;
                }
                else
                    return null;
            }
            set
            {
                if (this.screenDecks[0] != null)
                {
                    // The overall curve is set on the first deck's container only. Any other decks
                    // keep their own overall curves.
                    if (!ReferenceEquals(this.screenDecks[0].PartitionCurvesClass.PartitionOverallCurve, value))
                    {
                        this.RaisePropertyChangingEvent("PartitionOverall", true);
                        this.screenDecks[0].PartitionCurvesClass.PartitionOverallCurve = value;
                        this.RaisePropertyChangedEvent("PartitionOverall", true);
                    }
                }
            }
		}
        #endregion
		#region CycadPFDBaseElement Overrides

        /// <summary>
        /// Called when a BaseObject is added to a Diagram.
        /// </summary>
        /// <param name="document">
        /// Document to which the Diagram to which we are adding the source
        /// the BaseObject belongs.
        /// </param>
		protected override void OnAddToDiagram(Document document)
		{
			// Call the base implementation
			base.OnAddToDiagram(document);

            // If present, change its name to Undersize
            if (ConnectionPoints.Contains("Outlet"))
            {
                // The Outlet point is renamed by cloning it, setting the clone's name to Undersize
                // and removing the original. The clone is added at the end of the list, so its
                // position changes. If an Undersize point already exists, the clone is discarded
                // and Outlet is only removed.
                int indexOutlet = ConnectionPoints.IndexOf(this.ConnectionPoints["Outlet"]);
                if (indexOutlet >= 0 && indexOutlet < this.ConnectionPoints.Count)
                {
                    ConnectionPoint tempUndersize = (ConnectionPoint)((ElementPoint)ConnectionPoints[indexOutlet]).Clone();
                    tempUndersize.Name = "Undersize";
                    this.ConnectionPoints.RemoveAt(indexOutlet);

                    if (!ConnectionPoints.Contains("Undersize"))
                    {
                        this.ConnectionPoints.Add(tempUndersize);
                    }
                }
            }



            // If present, change its name to Oversize
            if (ConnectionPoints.Contains("Separated"))
            {

                // Separated becomes Oversize in the same way: clone, rename, remove, then append
                // only if no Oversize point exists yet.
                int index = ConnectionPoints.IndexOf(this.ConnectionPoints["Separated"]);
                if (index >= 0 && index < this.ConnectionPoints.Count)
                 {
                   ConnectionPoint tempOversize = (ConnectionPoint)((ElementPoint)ConnectionPoints[index]).Clone();
                   tempOversize.Name = "Oversize";
                   this.ConnectionPoints.RemoveAt(index);

                    if (!ConnectionPoints.Contains("Oversize"))
                    {
                        this.ConnectionPoints.Add(tempOversize);
                    }
                }
              
            }

            // Remove Wash Connection Point
            for(int i=0;i<this.ConnectionPoints.Count;i++)
            {
                // Every Wash point is removed. After each RemoveAt, i is stepped back so the point
                // that shifted into slot i is checked too. For Feed, Wash, Wash, Oversize, both
                // Wash entries at index 1 are removed in turn.
                if(this.ConnectionPoints[i].Name == "Wash")
                {
                    this.ConnectionPoints.RemoveAt(i);
                    i--;
                }
            }
		}
		#endregion
        #region XML Processing (Iteration 2)
        public override void XmlProcessUnitResults(XmlNode nodeP)
        {
            // Results are matched to decks by position. The k-th child of ScreenDeckList updates
            // ScreenDecks[k], so having more XML children than decks throws
            // ArgumentOutOfRangeException.
            XmlNode parameterList = nodeP.SelectSingleNode("ParameterList/ScreenDeckList");
            if (parameterList != null)
            {
                XmlNodeList singleScreenDeckList = parameterList.ChildNodes;
                if (singleScreenDeckList != null)
                {
                    for (int countSingleScreenDeck = 0; countSingleScreenDeck < singleScreenDeckList.Count; countSingleScreenDeck++)
                    {

                        XmlNodeList singleScreenDeckParameterList = singleScreenDeckList.Item(countSingleScreenDeck).ChildNodes;
                        if (singleScreenDeckParameterList != null)
                        {
                            for (int countSingleScreenDeckParameter = 0; countSingleScreenDeckParameter < singleScreenDeckParameterList.Count; countSingleScreenDeckParameter++)
                            {
                                // Each child of a deck element is searched for Name and Value
                                // subnodes. A parameter with no Name is skipped, but a matched
                                // Name without a Value throws.
                                XmlNode singleParameter = singleScreenDeckParameterList.Item(countSingleScreenDeckParameter);
                                XmlNode SingleScreenDeckParameterName = singleParameter.SelectSingleNode("Name");
                                XmlNode SingleScreenDeckParameterValue = singleParameter.SelectSingleNode("Value");
                                if (SingleScreenDeckParameterName != null && SingleScreenDeckParameterName.InnerText == "Screen Efficiency")
                                {
                                    // The value's inner text is stored directly as the percentage
                                    // string, with no parsing.
                                    this.ScreenDecks[countSingleScreenDeck].Efficiency.Percentage = SingleScreenDeckParameterValue.InnerText;
                                }
                                else if (SingleScreenDeckParameterName != null && SingleScreenDeckParameterName.InnerText == "Undersize Efficiency")
                                {
                                    this.ScreenDecks[countSingleScreenDeck].UndersizeEfficiency.Percentage = SingleScreenDeckParameterValue.InnerText;
                                }
                            }
                        }

                    }
                }
            }
        }
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            CycadXml xmlProcessingObject = new CycadXml();
            XmlNode parameterList = node.SelectSingleNode("ParameterList");

            // These three model-level parameters are written for every model, before any deck
            // data.
            xmlProcessingObject.AppendXmlParameterNode(parameterList, "Screen Model", this.screenModel.ToString(), "");
            xmlProcessingObject.AppendXmlParameterNode(parameterList, "Oversize Moisture", this.overSizeMoisture.Percentage, "");
            xmlProcessingObject.AppendXmlParameterNode(parameterList, "Oversize Fraction", this.overSizeFraction.Percentage, "");
            // These three models write every deck with six parameters and only its overall curve.
            // The Spern model is handled below. Any other model writes no ScreenDeckList at all.
            if (this.screenModel == eScreenModel.OPERATING_CURVE_1X1 || this.screenModel == eScreenModel.ARRAY_OF_1X1_WITH_BATEMANN || this.screenModel == eScreenModel.ARRAY_OF_1X1_WITHOUT_BATEMANN)
            {
                XmlElement screenDeckList = parameterList.OwnerDocument.CreateElement("ScreenDeckList");
                for (int i = 0; i < this.screenDecks.Count; i++)
                {
                    XmlElement screenDeck = screenDeckList.OwnerDocument.CreateElement("ScreenDeck");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Oversize Moisture", this.screenDecks[i].DeckMoistureInOversize.Percentage, "");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Oversize Fraction", this.screenDecks[i].DeckOversizePercentage.Percentage, "");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Wash Water Ratio", this.screenDecks[i].DeckWashWaterRatio.ToString(), "");
                    // Only the aperture carries its unit here. Wire thickness and screen angle are
                    // written without one.
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Aperture", this.screenDecks[i].DeckAperture.Length.ToString(), this.screenDecks[i].DeckAperture.Unit);
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Wire Thickness", this.screenDecks[i].WireThickness.Length.ToString(), "");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Screen Angle", this.screenDecks[i].ScreenAngle.ToString(), "");



                    XmlElement selectedPartitionCurves = parameterList.OwnerDocument.CreateElement("PartitionCurveList");
                    //Add as last node
                    XmlNode xmlPartitionOverall = xmlProcessingObject.AppendXmlPartitionCurveNode(selectedPartitionCurves, "Overall", "", this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveName, this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveVariable);
                    xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "d50", this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter1, this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveUnit);
                    xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Sharpness Index", this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter2, "");
                    xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Short Circuit Factor", this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter3, "");
                    xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Reference Cutpoint", this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter4, "");

                    // In this layout the curve list is nested inside its deck element, and each
                    // deck is added to ScreenDeckList in order.
                    screenDeck.AppendChild(selectedPartitionCurves);
                    screenDeckList.AppendChild(screenDeck);
                }

                parameterList.AppendChild(screenDeckList);
            }
            //If model is sperns than write a partition curve per class
            if (this.screenModel == eScreenModel.ARRAY_OF_1X1_WITH_SPERN)
            {
                XmlElement screenDeckList = parameterList.OwnerDocument.CreateElement("ScreenDeckList");
                for (int i = 0; i < this.screenDecks.Count; i++)
                {
                    XmlElement screenDeck = screenDeckList.OwnerDocument.CreateElement("ScreenDeck");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Oversize Moisture", this.screenDecks[i].DeckMoistureInOversize.Percentage, "");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Oversize Fraction", this.screenDecks[i].DeckOversizePercentage.Percentage, "");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Wash Water Ratio", this.screenDecks[i].DeckWashWaterRatio.ToString(), "");
                    xmlProcessingObject.AppendXmlParameterNode(screenDeck, "Aperture", this.screenDecks[i].DeckAperture.Length.ToString(), "");



                    XmlElement selectedPartitionCurves = parameterList.OwnerDocument.CreateElement("PartitionCurveList");
                    for (int j = 0; j < this.screenDecks[i].PartitionCurvesClass.PartitionIndividualCurves.Count; j++)
                    {
                        PartitionCurve individualCurve = (PartitionCurve)this.screenDecks[i].PartitionCurvesClass.PartitionIndividualCurves[j];
                        XmlNode xmlFeed = xmlProcessingObject.AppendXmlPartitionCurveNode(selectedPartitionCurves, individualCurve.Component, individualCurve.State, individualCurve.PartitionCurveName, individualCurve.PartitionCurveVariable);
                        // The d50 unit comes from the deck's overall curve, so that curve must be
                        // non-null even though only individual curves are written.
                        xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "d50", individualCurve.PartitionCurveParameter1.ToString(), this.screenDecks[i].PartitionCurvesClass.PartitionOverallCurve.PartitionCurveUnit);
                        xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "Sharpness Index", individualCurve.PartitionCurveParameter2.ToString(), "");
                        xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "Short Circuit Factor", individualCurve.PartitionCurveParameter3.ToString(), "");
                        xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "Reference Cutpoint", individualCurve.PartitionCurveParameter4.ToString(), "");
                    }
                    // Here the curve list is appended to ScreenDeckList right after its deck
                    // element, not inside it. For two decks the list holds deck, curves, deck,
                    // curves.
                    screenDeckList.AppendChild(screenDeck);
                    screenDeckList.AppendChild(selectedPartitionCurves);
                }

                parameterList.AppendChild(screenDeckList);
            }
        }
        #endregion
    }
}
