/*
 * Defines a flotation separator element that keeps a calculation model choice, a list of flotation
 * rates, a mass pull, water-in-concentrate settings, a gassing rate and a froth surface area.
 * These values travel three ways. The versioned archive stores them, and DeserializeObjectInfo
 * must read them in the same order SerializeObjectInfo writes them. XmlProcessUnit appends them to
 * the ParameterList node found under the unit node after the base call. The property setters
 * change them, and most setters raise changing and changed events around the assignment. When the
 * element is added to a diagram, it rebuilds its connection points as feed, concentrate, tailings
 * and the inherited design point.
 */
using System;
using System.ComponentModel;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System.Xml;

namespace ValleDex
{
    /// <summary>
	/// A flotation tank element. It holds a FlotationRateList.
	/// It can be added to a DX drawing. 
	/// It implements the abstract SeparatorBase class.
	/// </summary>
	internal class FlotationBase: SeparatorBase,IFlotationCell
	{
		#region Private Variables

		/// <summary>
		/// The flotation model used for the calculation.
		/// </summary>
		private eFlotationModel flotationModel = eFlotationModel.RecoverMaterialToConcentrate;

		/// <summary>
		/// The rates go into the archive as one object, and XmlWriteFlotationRates writes them into
		/// the XML as a grade plus one Parameter element per SeparationList entry.
		/// </summary>
		private FlotationRatesList flotationRates = new FlotationRatesList();
        /// <summary>
        /// Gassing rate and froth surface area are exported to XML as value-and-unit pairs named
        /// "Gassing Rate" and "Froth Surface Area".
        /// </summary>
        private VolumeFlowAndUnit gassingRate = new VolumeFlowAndUnit();
        private AreaAndUnit frothSurfaceArea = new AreaAndUnit();

        /// <summary>
        /// Only the Percentage part of the mass pull is exported to XML, and it is written with an
        /// empty unit.
        /// </summary>
        private ValueAndPercentage massPull = new ValueAndPercentage();

        /// <summary>
        /// The water settings are exported as their own WaterRecovery element rather than as a
        /// named parameter.
        /// </summary>
        private WaterInConcentrateCalculation water = new WaterInConcentrateCalculation();

        #endregion
        #region Connection Points
        /// <summary>
        /// The three points are kept as fields so OnAddToDiagram re-adds the same instances each
        /// time; feed enters on the west side, concentrate leaves east and tailings leave south.
        /// </summary>
        private ConnectionPoint feedInput =
			new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.West, "Feed");
		private ConnectionPoint concentrateOutput =
			new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.East, "Concentrate");
		private ConnectionPoint output2 =
			new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.South, "Tailings");
		#endregion Connection Points
		#region Constructors

		/// <summary>
		/// the default constructor
		/// </summary>
		public FlotationBase()
		{
            
		}
		#endregion

		#region Serialization

		/// <summary>
		/// Hooking Constructor
		/// </summary>
		/// <param name="archive"></param>
		[Description("Constructor.")]
		protected FlotationBase(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// Serialization routine.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
            // Base data is written first so that the base class's part comes before this class's
            // version stamp.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
            archive.Write((int)flotationModel);
            archive.WriteObject(massPull);
            archive.WriteObject(flotationRates);
            archive.WriteObject(water);
            archive.WriteObject(gassingRate);
            archive.WriteObject(frothSurfaceArea);
        }

		/// <summary>
		/// Deserialization routine.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);

            // The model was written as an Int32 and is narrowed to short before it becomes the
            // enum, so this read must stay in the same position as the write.
            flotationModel = (eFlotationModel)(short)archive.ReadInt32();
            // Each object read uses as, so an archive holding a different type at this position
            // leaves the field null instead of throwing.
            massPull = (archive.ReadObject() as ValueAndPercentage);
            flotationRates = (archive.ReadObject() as FlotationRatesList);
            water = (archive.ReadObject() as WaterInConcentrateCalculation);
            gassingRate = (archive.ReadObject() as VolumeFlowAndUnit);
            frothSurfaceArea = (archive.ReadObject() as AreaAndUnit);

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
        }
        #endregion
        /// <summary>
		/// The flotation model used for the calculation.
		/// </summary>
        [Category("Calculation")]
        [Description("Sets the Flotation Model. 1. Set the recovery of material to the concentrate. 2. Set recovery of solids to concentrate and specify the solids content to get the correct concentrate. 3. Mass pull model. ")]
        [CycadElement]
        public eFlotationModel Model
        {
            // The setter assigns only when the value differs, and unlike the other setters here it
            // raises no changing or changed events.
            get => flotationModel;
            set
            {
                if (flotationModel != value)
                {
                    flotationModel = value;
                }
            }
        }
		/// <summary>
		/// A FlotationRateList object holding FlotationRates involved in separation.
		/// </summary>
		[Browsable(false)]
		public FlotationRatesList FlotationRatesList
		{
			get
			{
				// The getter returns the field in either branch, so callers get null when
				// deserialization left it null.
				if( flotationRates != null ) 
				{
					return flotationRates;
				}
				return null;
			}
			set
			{
				if( flotationRates != value ) 
				{
					// Listeners see the name "Flotation Rates" with a space, not the property
					// name.
					RaisePropertyChangingEvent( "Flotation Rates", true );
					flotationRates = value as FlotationRatesList;
					RaisePropertyChangedEvent( "Flotation Rates", true );
				}
			}
        }
        /// <summary>
        /// Sets recovery of water to concentrate or tailings
        /// </summary>
        [Category("Calculation")]
        [Description("Model and method for calculation of the water in the concentrate.")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]
        public WaterInConcentrateCalculation WaterInConcentrate
        {
            get
            {
                return water;
            }
            set
            {
                if (water != value)
                {
                    // The events carry the name "Water" rather than WaterInConcentrate.
                    RaisePropertyChangingEvent("Water", true);
                    water = value as WaterInConcentrateCalculation;
                    RaisePropertyChangedEvent("Water", true);
                }
            }
        }
        /// <summary>
		/// Sets the mass pull value for this flotation cell, useful for built-in and generic mass pull models.
		/// </summary>
        [Category("Calculation")]
        [Description("Set the mass pull of feed material to the concentrate stream.\nThis is used as an input parameter in the Mass Pull type models.\nIn other models, it is reported.")]
        [CycadElement]
        public ValueAndPercentage MassPull
        {
            get
            {
                return massPull;
            }
            set
            {
                if (massPull != value)
                {
                    // These events are raised without the extra true argument that the other
                    // setters pass.
                    RaisePropertyChangingEvent("MassPull");
                    massPull = value;
                    RaisePropertyChangedEvent("MassPull");
                }
            }
        }

        /// <summary>
		/// Sets the gassing rate to the flotation cell.
		/// </summary>
        [Category("Calculation")]
        [Description("Gassing rate to the flotation cell. Used if the model is dependent on gassing rate.")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]
        public VolumeFlowAndUnit GassingRate
        {
            get
            {
                return gassingRate;
            }

            set
            {
                if (gassingRate != value)
                {
                    RaisePropertyChangingEvent("GassingRate", true);
                    gassingRate = value;
                    RaisePropertyChangedEvent("GassingRate", true);
                }
            }
        }

        /// <summary>
		/// Sets the cross sectional area in the Flotation Cell.
		/// </summary>
        [Category("Calculation")]
        [Description("Cross sectional area for the cell. The cross sectional area can be used in the flotation rate or recovery models.")]
        [Hookable(true)]
        [Recordable(true)]
        [InvalidateOnChanged(true)]
        [CycadElement]        
        public AreaAndUnit FrothSurfaceArea
        {
            get
            {
                return frothSurfaceArea;
            }

            set
            {
                if (frothSurfaceArea != value)
                {
                    // Listeners receive "CrossSectionalArea", not FrothSurfaceArea, as the changed
                    // name.
                    RaisePropertyChangingEvent("CrossSectionalArea", true);
                    frothSurfaceArea = value;
                    RaisePropertyChangedEvent("CrossSectionalArea", true);
                }
            }
        }

        /// <summary>
        /// Calls the base writer first, then finds the ParameterList child and appends the
        /// flotation settings to it. The rate list and the water settings become nested elements,
        /// and the other values go through AppendXmlParameterNode as name, value and unit.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            // SelectSingleNode looks only at direct children named ParameterList, and
            // paramNode.OwnerDocument is used below, so a missing node would throw there.
            XmlNode paramNode = node.SelectSingleNode("ParameterList");

            XmlElement frList = node.OwnerDocument.CreateElement("FlotationRateList");
            CycadXml cxml = new CycadXml();
            // The rates are written into frList now, but frList joins the tree only at the end,
            // after WaterRecovery.
            this.XmlWriteFlotationRates(this.flotationRates, frList);
            cxml.AppendXmlParameterNode(paramNode, "Gassing Rate", this.GassingRate.VolumeFlow, this.GassingRate.Unit);
            cxml.AppendXmlParameterNode(paramNode, "Froth Surface Area", this.FrothSurfaceArea.Area, this.FrothSurfaceArea.Unit);
            cxml.AppendXmlParameterNode(paramNode, "Flotation Model", this.flotationModel.ToString(),"");
            cxml.AppendXmlParameterNode(paramNode, "Mass Pull", this.massPull.Percentage, "");
            // NumberOf is an inherited value and is written as text with an empty unit.
            cxml.AppendXmlParameterNode(paramNode, "Number Of Cells", this.NumberOf.ToString(), "");

            XmlElement waterRec = paramNode.OwnerDocument.CreateElement("WaterRecovery");
            // The call goes through the property with the field as its argument, and both refer to
            // the same object.
            WaterInConcentrate.XmlWriteWaterInConcentrate(this.water, waterRec);
            
            paramNode.AppendChild(waterRec);
            paramNode.AppendChild(frList);
            // paramNode is already a child of node, so AppendChild moves it to the end of node's
            // children rather than adding a second copy.
            node.AppendChild(paramNode);
        }

        /// <summary>
        /// Builds a FlotationRates element under prmList that holds a Grade parameter and a
        /// FlotationRatesList element with one Parameter per SeparationList entry, each carrying
        /// Name, Type, Value and Value2. An empty SeparationList still writes the empty
        /// FlotationRatesList element, and two entries give two Parameter children in list order.
        /// </summary>
        public void XmlWriteFlotationRates(FlotationRatesList fList, XmlElement prmList)
        {
                XmlElement fRates = prmList.OwnerDocument.CreateElement("FlotationRates");

                CycadXml cxml = new CycadXml();


                XmlElement chPrm = prmList.OwnerDocument.CreateElement("Parameter");
                cxml.AppendXmlNode(chPrm, "Name", "Grade");
                cxml.AppendXmlNode(chPrm, "Value", fList.Grade);

                fRates.AppendChild(chPrm);

                XmlElement fRList = prmList.OwnerDocument.CreateElement("FlotationRatesList");
                for (int i = 0; i < fList.SeparationList.Count; i++)
                {
                        XmlElement srPrm = prmList.OwnerDocument.CreateElement("Parameter");

                        cxml.AppendXmlNode(srPrm, "Name", fList.SeparationList[i].ChemicalFormulaName);
                        cxml.AppendXmlNode(srPrm, "Type", fList.SeparationList[i].State);
                        cxml.AppendXmlNode(srPrm, "Value", fList.SeparationList[i].Expression);
                        cxml.AppendXmlNode(srPrm, "Value2", fList.SeparationList[i].Expression2);

                        fRList.AppendChild(srPrm);
                }
                fRates.AppendChild(fRList);
                  
            prmList.AppendChild(fRates);
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Clearing first means repeated additions to a diagram do not stack duplicate points;
            // the list is then rebuilt in the fixed order feed, concentrate, tailings, design
            // point.
            this.ConnectionPoints.Clear();
            if (this.ConnectionPoints.Count == 0)
            {
                this.ConnectionPoints.Add(feedInput);
                this.ConnectionPoints.Add(concentrateOutput);
                this.ConnectionPoints.Add(output2);
                this.ConnectionPoints.Add(this.designpt);
            }
            // Coloring runs after the rebuild so it applies to the current set of points.
            this.ColorConnectionPoints();
        }
    }
}
