/*
 * Defines a screen process element made of a set of design inputs plus a ScreenDeck, each exposed
 * as a property that raises changing and changed events only when the value really changes.
 * SerializeObjectInfo and DeserializeObjectInfo must write and read the same fields in the same
 * order. The version number decides whether legacy values are skipped and whether the deck is
 * read. CloneInternals copies the fields into another element and clones the unit-bearing objects.
 * On a diagram the element adds two connection points and may rename existing ones, and
 * XmlProcessUnit writes the model, deck settings and partition curve as parameter nodes.
 */
using System;
using System.Xml;
using System.ComponentModel;
using DorvoTec;
using ValleDex;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;

namespace ZenleTor
{
	#region class JALTELINScreenBase
	/// <summary>
	/// Derives from JALTELINProcessBase; each serialization, cloning, diagram and XML override here
	/// calls the base first and then adds its own data.
	/// </summary>
	public class JALTELINScreenBase : JALTELINProcessBase
	{
		// Serialized fields
		private eScreenModel            screenModel              = eScreenModel.MostFineDeck;
        /// <summary>
        /// Unit counts default to one screen with one deck; the setters accept any int, including
        /// zero or negative values.
        /// </summary>
        private int                     number_of_screens        = 1;
        private int                     number_of_decks          = 1;
        /// <summary>
        /// Each design quantity starts as its own empty unit object, so a new element never returns
        /// null from these getters; deserialization uses as-casts and stores null if the archive
        /// holds an object of another type.
        /// </summary>
        private MassFlowAndUnit         design_feedrate          = new MassFlowAndUnit();
        private DensityAndUnit          design_bulk_density      = new DensityAndUnit();
        private ValueAndPercentage      design_feed_moisture     = new ValueAndPercentage();
        private LengthAndUnit           design_width             = new LengthAndUnit();
		private DegreeAndUnit           design_discharge_angle   = new DegreeAndUnit();
		private SpeedAndUnit            design_travel_speed      = new SpeedAndUnit();
		string                          design_material_shape    = "CUBICAL";
        bool                            design_wet_screening     = false;
		bool							use_simulation_for_design= true;
		/// <summary>
		/// The deck carries the aperture, oversize moisture, oversize percentage, wash water ratio
		/// and partition curve that XmlProcessUnit exports.
		/// </summary>
		private ScreenDeck				screenDeck				 = new ScreenDeck();
		
		/// <summary>
		/// Created with the instance and added to ConnectionPoints in OnAddToDiagram; the label
		/// strings also serve as lookup keys there.
		/// </summary>
		public ConnectionPoint inputA  = new ConnectionPoint(ConnectionPointType.Input,  ElementPointPositionType.LeftCenter,	"Wash Water");
		/// <summary>
		/// OnAddToDiagram looks up the name "Separated" and changes it to "Oversize" when the base
		/// points include "Outlet".
		/// </summary>
		public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.RightCenter,	"Separated");

		public JALTELINScreenBase()
		{
			// A new element starts with a 100.0 mm deck aperture.
			screenDeck.DeckAperture.Length = "100.0";
			screenDeck.DeckAperture.Unit = "mm";
		}
		/// <summary>
		/// Field initializers still run before this base call, so a deserialized element starts
		/// with fresh unit objects and a deck that lacks the 100 mm aperture the parameterless
		/// constructor sets.
		/// </summary>
		[Description("Constructor.")]
		protected JALTELINScreenBase(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Base data is written first, and DeserializeObjectInfo also reads the base data
			// first, so both sides stay aligned.
			base.SerializeObjectInfo(archive);
			// Serial Version
			archive.WriteVersion(2,0,0,(byte)BuildFlags.ExperimentalVersion);
			// Data
								archive.Write((int)screenModel);
								archive.Write(number_of_screens);
                                archive.Write(number_of_decks);
								archive.WriteObject(design_feedrate);
								archive.WriteObject(design_bulk_density);
								archive.WriteObject(design_feed_moisture);
								archive.WriteObject(design_width);
								archive.WriteObject(design_discharge_angle);
								archive.WriteObject(design_travel_speed);
								archive.Write(design_material_shape);
								archive.Write(design_wet_screening);
								archive.Write(use_simulation_for_design);
								// The deck is written last, and DeserializeObjectInfo reads it
								// back only for versions above 2.0.0 with zero flags; the write
								// order here must match the read order field for field.
								archive.WriteObject(screenDeck);
		}
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// The model is read as an Int32 and narrowed through short before the enum cast, so a
			// value outside the short range would not come back unchanged.
			base.DeserializeObjectInfo(archive);
			// Serial Version
			int versionNo = archive.ReadVersion(2,0,0,(byte)BuildFlags.ExperimentalVersion);
			// Data
								screenModel	= (eScreenModel)(short)archive.ReadInt32();
								number_of_screens     = archive.ReadInt32();
                                number_of_decks       = archive.ReadInt32();
								design_feedrate       = archive.ReadObject() as MassFlowAndUnit;
								design_bulk_density	  = archive.ReadObject() as DensityAndUnit;
								design_feed_moisture  = archive.ReadObject() as ValueAndPercentage;
								design_width          = archive.ReadObject() as LengthAndUnit;
								design_discharge_angle = archive.ReadObject() as DegreeAndUnit;
								design_travel_speed   = archive.ReadObject() as SpeedAndUnit;
								design_material_shape = archive.ReadString();
								design_wet_screening  = archive.ReadBoolean();
								use_simulation_for_design  = archive.ReadBoolean();
			// Old versions
			if (versionNo == DottedVersion.BuildVersion(1,0,0,(byte)BuildFlags.ExperimentalVersion))
			{
							        archive.ReadObject();
							        archive.ReadObject();
							        archive.ReadDouble();
							        archive.ReadString();
							        archive.ReadObject();
							        archive.ReadObject();
							        archive.ReadObject();
							        archive.ReadObject();
							        archive.ReadDouble();
							        archive.ReadBoolean();
							        archive.ReadObject();
							        archive.ReadObject();
							        archive.ReadDouble();
							        archive.ReadBoolean();
							        archive.ReadDouble();
							        archive.ReadDouble();
							        archive.ReadObject();
							        archive.ReadObject();
			}
			if (versionNo > DottedVersion.BuildVersion(2,0,0,0))
			{
								screenDeck = archive.ReadObject() as ValleDex.ScreenDeck;
			}
		}
		/// <summary>
		/// Runs after the base copy. Model is set through its property, so the copy raises change
		/// events when its model differs, while the other members are assigned to fields directly.
		/// Unit objects and the deck are cloned so the copy does not share them with this element,
		/// and strings and value types are copied as they are.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// When the target is some other type the method returns at once, leaving only the base
			// data copied.
			if (!(shallowCopy is JALTELINScreenBase))
				return;
								(shallowCopy as JALTELINScreenBase).Model				   = this.Model;
								(shallowCopy as JALTELINScreenBase).number_of_screens      = this.number_of_screens ;
								(shallowCopy as JALTELINScreenBase).number_of_decks        = this.number_of_decks ;
								(shallowCopy as JALTELINScreenBase).design_feedrate	   = this.design_feedrate.Clone() as MassFlowAndUnit;
								(shallowCopy as JALTELINScreenBase).design_bulk_density   = this.design_bulk_density.Clone() as DensityAndUnit;
								(shallowCopy as JALTELINScreenBase).design_feed_moisture  = this.design_feed_moisture.Clone() as ValueAndPercentage;
								(shallowCopy as JALTELINScreenBase).design_width		   = this.design_width.Clone() as LengthAndUnit;
								(shallowCopy as JALTELINScreenBase).design_discharge_angle = this.design_discharge_angle.Clone() as DegreeAndUnit;
								(shallowCopy as JALTELINScreenBase).design_travel_speed   = this.design_travel_speed.Clone() as SpeedAndUnit;
								(shallowCopy as JALTELINScreenBase).design_material_shape = this.design_material_shape ;
								(shallowCopy as JALTELINScreenBase).design_wet_screening  = this.design_wet_screening ;
								(shallowCopy as JALTELINScreenBase).use_simulation_for_design  = this.use_simulation_for_design ;
								(shallowCopy as JALTELINScreenBase).screenDeck			   = this.ScreenDeck.Clone() as ScreenDeck;
		}
		#region Properties
		/// <summary>
		/// Modelling result
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Choose the model type for the calculation of the screen.")]
		public virtual eScreenModel	Model {
			get { return screenModel; }
			set
			{
				// Every setter in this class follows one pattern: it does nothing when the value
				// compares equal; otherwise it raises changing, assigns the field and raises
				// changed. Listeners therefore still read the old value during the first event and
				// the new one during the second.
				if (screenModel != value)
				{
					RaisePropertyChangingEvent("Model");
					screenModel = value;
					RaisePropertyChangedEvent("Model");					
				}
			}
		}
        /// <summary>
        /// Number of screen units
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Number of screen units.")]
        public virtual int NumberOfScreens
        {
            get { return this.number_of_screens; }
            set
            {
                if (this.number_of_screens != value)
                {
                    RaisePropertyChangingEvent("NumberOfScreens");
                    this.number_of_screens = value;
                    RaisePropertyChangedEvent("NumberOfScreens");
                }
            }
        }
        /// <summary>
        /// Number of decks
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Number of decks.")]
        public virtual int NumberOfDecks
        {
            get { return this.number_of_decks; }
            set
            {
                if (this.number_of_decks != value)
                {
                    RaisePropertyChangingEvent("NumberOfDecks");
                    this.number_of_decks = value;
                    RaisePropertyChangedEvent("NumberOfDecks");
                }
            }
        }
		/// <summary>
		/// UseSimulationForDesign
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Use simulation results for design and sizing.")]
		public virtual bool UseSimulationForDesign {
			get { return use_simulation_for_design; }
			set
			{
				if (use_simulation_for_design != value)
				{
					RaisePropertyChangingEvent("UseSimulationForDesign");
					use_simulation_for_design = value;
					RaisePropertyChangedEvent("UseSimulationForDesign");					
				}
			}
		}
		#region Design
		/// <summary>
		/// DesignFeedrate
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Design feed rate to screen for capacity calculation.")]
		public virtual MassFlowAndUnit DesignFeedrate {
			get { return design_feedrate; }
			set
			{
				// For the unit-object properties != is applied to the objects themselves, so
				// assigning a different object with the same contents still raises both events
				// unless that type overloads the operator.
				if (design_feedrate != value)
				{
					RaisePropertyChangingEvent("DesignFeedrate");
					design_feedrate = value;
					RaisePropertyChangedEvent("DesignFeedrate");					
				}
			}
		}
		/// <summary>
		/// DesignBulkDensity
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Design bulk density for capacity calculation.")]
		public virtual DensityAndUnit DesignBulkDensity {
			get { return design_bulk_density; }
			set
			{
				if (design_bulk_density != value)
				{
					RaisePropertyChangingEvent("DesignBulkDensity");
					design_bulk_density = value;
					RaisePropertyChangedEvent("DesignBulkDensity");					
				}
			}
		}
		/// <summary>
		/// DesignFeedMoisture
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Design feed moisture for capacity calculation.")]
		public virtual ValueAndPercentage DesignFeedMoisture {
			get { return design_feed_moisture; }
			set
			{
				if (design_feed_moisture != value)
				{
					RaisePropertyChangingEvent("DesignFeedMoisture");
					design_feed_moisture = value;
					RaisePropertyChangedEvent("DesignFeedMoisture");					
				}
			}
		}
        /// <summary>
        /// DesignWidth
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design screen width for capacity calculation.")]
        public virtual LengthAndUnit DesignWidth
        {
            get { return design_width; }
            set
            {
                if (design_width != value)
                {
                    RaisePropertyChangingEvent("DesignWidth");
                    design_width = value;
                    RaisePropertyChangedEvent("DesignWidth");
                }
            }
        }
		/// <summary>
		/// DesignDischargeAngle
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Design discharge angle for capacity calculation.")]
		public virtual DegreeAndUnit DesignDischargeAngle {
			get { return design_discharge_angle; }
			set
			{
				if (design_discharge_angle != value)
				{
					RaisePropertyChangingEvent("DesignDischargeAngle");
					design_discharge_angle = value;
					RaisePropertyChangedEvent("DesignDischargeAngle");					
				}
			}
		}
		/// <summary>
		/// DesignTravelSpeed
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Design travel speed for capacity calculation.")]
		public virtual SpeedAndUnit DesignTravelSpeed {
			get { return design_travel_speed; }
			set
			{
				if (design_travel_speed != value)
				{
					RaisePropertyChangingEvent("DesignTravelSpeed");
					design_travel_speed = value;
					RaisePropertyChangedEvent("DesignTravelSpeed");					
				}
			}
		}
		/// <summary>
		/// DesignMaterialShape
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Design material shape for capacity calculation.")]
		public virtual string DesignMaterialShape {
			get { return design_material_shape; }
			set
			{
				// For strings != compares contents, so assigning an equal string raises no events.
				if (design_material_shape != value)
				{
					RaisePropertyChangingEvent("DesignMaterialShape");
					design_material_shape = value;
					RaisePropertyChangedEvent("DesignMaterialShape");					
				}
			}
		}
        /// <summary>
        /// DesignWetScreening
        /// </summary>
        [Category("Screen Parameters")]
        [Description("Design wet screening for capacity calculation.")]
        public virtual bool DesignWetScreening
        {
            get { return design_wet_screening; }
            set
            {
                if (design_wet_screening != value)
                {
                    RaisePropertyChangingEvent("DesignWetScreening");
                    design_wet_screening = value;
                    RaisePropertyChangedEvent("DesignWetScreening");
                }
            }
        }
		#endregion //Design
		#region Screen Deck
		/// <summary>
		/// Screen deck parameters.
		/// </summary>
		[Category("Deck Parameters")]
		[Description("Deck parameters.")]
		[CycadElement]
		public virtual ScreenDeck	ScreenDeck {
			get { return screenDeck; }
			set
			{
				// Only replacing the whole deck object goes through this setter; changes made
				// inside the existing deck do not.
				if (screenDeck != value)
				{
					RaisePropertyChangingEvent("ScreenDeck");
					screenDeck = value;
					RaisePropertyChangedEvent("ScreenDeck");					
				}
			}
		}
		#endregion //Screen Deck
		#endregion
		#region OnAddToDiagram
		/// <summary>
		/// Called when added to a diagram.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			// Base functionality
			base.OnAddToDiagram(document);
			// Determine layout & insert connection points
			ConnectionPoints.Add(inputA);
			// The "Separated" rename below finds outputA only because it is added here first.
			ConnectionPoints.Add(outputA);
			// When the base supplied an "Outlet" point, that point becomes "Undersize" and this
			// element's "Separated" output becomes "Oversize"; otherwise both keep their names.
			if (ConnectionPoints.Contains("Outlet"))
			{
				ConnectionPoints["Outlet"].Name = "Undersize";
			
				if (ConnectionPoints.Contains("Separated"))
					{ConnectionPoints["Separated"].Name = "Oversize";}
				
			}


			// Positioning and colouring run only after all points and names are settled.
			PositionConnectionPoints();
			ColorConnectionPoints();
		}
		#endregion OnAddToDiagram

		#region Serialize to XML
		/// <summary>
		/// Seriailze to Cycad XML
		/// </summary>
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			// The base call runs first; the ParameterList child is then looked up, and
			// SelectSingleNode yields null when no such child exists.
			base.XmlProcessUnit(node, doc);

			CycadXml xml = new CycadXml();

			XmlNode xnparmlist = node.SelectSingleNode("ParameterList");

			// Enum ToString writes the model's member name, not its number.
			xml.AppendXmlParameterNode(xnparmlist, "Screen Model", this.screenModel.ToString(), "");
			xml.AppendXmlParameterNode(xnparmlist, "Number of decks", this.number_of_decks.ToString(), "");
			xml.AppendXmlParameterNode(xnparmlist, "Deck 1 Oversize Moisture", this.ScreenDeck.DeckMoistureInOversize.Percentage, "");
			xml.AppendXmlParameterNode(xnparmlist, "Deck 1 Oversize Fraction", this.ScreenDeck.DeckOversizePercentage.Percentage, "");
			xml.AppendXmlParameterNode(xnparmlist, "Deck 1 Wash Water Ratio", this.ScreenDeck.DeckWashWaterRatio.ToString(), "");
			xml.AppendXmlParameterNode(xnparmlist, "Deck 1 Aperture", this.ScreenDeck.DeckAperture.Length.ToString(), "");

			// The partition curve list is created from the parameter list's own document, filled
			// with the curve node, and then appended at the end.
			XmlElement oversizeNode = xnparmlist.OwnerDocument.CreateElement("Deck1PartitionCurveList");
			XmlNode xnParameter = xml.AppendXmlPartitionCurveNode(oversizeNode, "Overall", "", this.ScreenDeck.DeckPartitionCurve.PartitionCurveName, this.ScreenDeck.DeckPartitionCurve.PartitionCurveVariable);
			// The curve's three generic parameters are exported in order as d50, Sharpness Index
			// and Short Circuit Factor under the "Overall" node.
			xml.AppendXmlParameterNode(xnParameter, "d50", this.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter1.ToString(), "");
			xml.AppendXmlParameterNode(xnParameter, "Sharpness Index", this.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
			xml.AppendXmlParameterNode(xnParameter, "Short Circuit Factor", this.ScreenDeck.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");

			xnparmlist.AppendChild(oversizeNode);
		}
		#endregion Serialize to XML
	}
	#endregion //class JALTELINScreenBase
}
