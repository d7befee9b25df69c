/*
 * Represents a ball mill trommel as a process unit on a flowsheet diagram. It keeps the unit's
 * process, energy-balance, reaction, breakage and mill data, draws a scalable mill symbol with an
 * equipment tag, and exchanges its data with an archive, with XML and with a spreadsheet sheet.
 * SerializeObjectInfo writes the fields in one fixed order, and DeserializeObjectInfo reads them
 * back in that same order, using the file version to decide which fields an older file holds and
 * in which layout. The tag's place is kept as an offset that MoveElementPointCallback,
 * OnAddToDiagram, OnSizePositionChanged and DeserializeObjectInfo maintain, and RotateTag draws
 * the tag text at that place. XmlProcessUnit writes the inputs into a ParameterList element, and
 * XmlProcessUnitResults reads simulation results from such a list back into millParameters and the
 * breakage list.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;
using Geometry2D = IxdaLio.DrariRix.Geometry2D;


namespace DorvoTec
{
	// <summary>
	// The BallMillTrommel is represented by the shape on the diagram.
	// </summary>

[CustomElementType("BallMillTrommel", "Dana Whitfield", "Deprecated")]
[System.ComponentModel.Description("BallMillTrommel")]
[TypeConverter(typeof(CycadElementTypeConverter))]
[CycadElement("Process Unit")]
[Serializable]
public class BallMillTrommel : Custom2DElement, IMill, IProcessUnit, IReactor, IDesignPointContainer, IProcessUnitResults, IEvaporationRate
	{
		#region Private Fields

		// Catalog Information ***********************

		private bool            active                      = true;
		private bool            drawAsBlock;
        /// <summary>
        /// Only the UndoableProperty accessor touches this field. It is not archived, so an element
        /// loaded from a file starts with it null.
        /// </summary>
        private string          undoableProperty;
        /// <summary>
        /// Fixed text that Parameters returns for display in the property grid. The editing itself
        /// goes through the editor attached to that property, and the string is not archived.
        /// </summary>
        private	string			parameters					= "Parameters";
		/// <summary>
		/// Public as a field and also exposed through BreakageList. XmlProcessUnitResults writes S1
		/// values into its functions by position, and BreakageOverall reads its overall function.
		/// </summary>
		public BreakageAndSelectionList breakageList						= new BreakageAndSelectionList();
        /// <summary>
        /// Fixed text returned by Reactions, which has no setter. The reactions themselves are kept
        /// in reactionExtList.
        /// </summary>
        private	string			reactions					= "Reactions";
		/// <summary>
		/// Only reached through ReactionSingle, and it is not archived.
		/// </summary>
		private	Reaction		reactionSingle;
        private	ArrayList		reactionList				= new ArrayList();
        /// <summary>
        /// Holds the unit's reactions. It is the first object archived in this class's block, and
        /// XmlProcessUnit writes it last into ParameterList.
        /// </summary>
        private ReactionExtList reactionExtList				= new ReactionExtList();
		private ArrayList		componentsList				= new ArrayList();
		/// <summary>
		/// Replaced only through SelectedList, which raises events under the name "Selected". It is
		/// not archived.
		/// </summary>
		private ArrayList		selectedList				= new ArrayList();
		private PowerAndUnit	motorPower					= new PowerAndUnit();

		/// <summary>
		/// Volume, temperature and pressure are archived in this order right after the reaction
		/// list, and written to XML as value and unit pairs.
		/// </summary>
		private VolumeAndUnit		volume						= new VolumeAndUnit();
		private TemperatureAndUnit	temperature					= new TemperatureAndUnit();
		private PressureAndUnit		pressure					= new PressureAndUnit();
        /// <summary>
        /// Archived as an int. XmlProcessUnit writes it twice, once in ParameterList and once in
        /// EnergyBalanceList.
        /// </summary>
        private eEnergyBalance      energyBalance               = eEnergyBalance.On;
        /// <summary>
        /// Archived and cloned with the other energy-balance values, but XmlProcessUnit does not
        /// write it.
        /// </summary>
        private HeatTransferAndUnit heatTransferCoefficient     = new HeatTransferAndUnit();
        /// <summary>
        /// Archived after the heat transfer duty and written to XML through the
        /// EvaporationRateAndUnit writer.
        /// </summary>
        private EvaporationRateAndUnit evaporationRate          = new EvaporationRateAndUnit();
        /// <summary>
        /// Archived as an int right after energyBalance. It changes only through ReactorModel,
        /// which raises no change events.
        /// </summary>
        private	eReactorModel		reactorModel				= eReactorModel.Simple;
        /// <summary>
        /// Decides how breakageList is written to XML. It is archived after the tag location.
        /// </summary>
        private eMillingModel       millingModel                = eMillingModel.Empirical;
        /// <summary>
        /// The heat duty written to EnergyBalanceList and to the last cell that EquipmentList
        /// fills.
        /// </summary>
        private EnergyRateAndUnit	heatTransferDuty			= new EnergyRateAndUnit();
		private EnergyRateAndUnit	heatLoss					= new EnergyRateAndUnit();
        /// <summary>
        /// Archived as an int, and shown by its enum name in EquipmentList.
        /// </summary>
        private eVesselMaterialsOfConstruction materialsOfConstruction = eVesselMaterialsOfConstruction.CarbonSteel;
		private EnergyLoss			heatloss					= new EnergyLoss();
		/// <summary>
		/// Paired with heatloss in the archive and in EnergyBalanceList.
		/// </summary>
		private Shaftwork			shaftWork					= new Shaftwork();
        private MillParameters      millParameters              = new MillParameters();


		private IxdaLio.DrariRix.Style style         = new IxdaLio.DrariRix.Style();
		/// <summary>
		/// The inlet and outlet are added to ConnectionPoints together with designpt, and only when
		/// that collection is empty, in OnAddToDiagram.
		/// </summary>
		private ConnectionPoint			input1					= new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Left, "Inlet");
		private ConnectionPoint			output1			        = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.Right, "Outlet");
		/// <summary>
		/// Has no initializer, so it is null unless the default constructor or
		/// DeserializeObjectInfo creates it. SerializeObjectInfo writes a count of zero when it is
		/// null.
		/// </summary>
		private ConnectionPointCollection designPoints;
		/// <summary>
		/// Bottom design point. It becomes the third connection point, shares componentsList, and
		/// is archived by itself after the designPoints items.
		/// </summary>
		private DesignPoint				designpt				= new DesignPoint(ConnectionPointType.Input, ElementPointPositionType.Bottom, "Design Point");

        // Unit Info *********************************

        private int             processUnitID               = -1;
		/// <summary>
		/// Archived and written to XML from this field. The ProcessType getter overwrites it with a
		/// value taken from the type name whenever that getter runs.
		/// </summary>
		private string          processType                 = "";
		/// <summary>
		/// Drawn by RotateTag as the tag label. An empty string or a single space draws no label.
		/// </summary>
		private string          equipmentTag                = "";
		private string          equipmentDescription        = "";
		/// <summary>
		/// EquipmentList copies processType into this field when it is empty. It is archived and
		/// read back only from files newer than 1.0.0.4.
		/// </summary>
		private string          equipmentType               = "";
		/// <summary>
		/// Archived as an int after reactorModel, and changed only through DesignMode, which raises
		/// no events.
		/// </summary>
		private	eDesignMode		designMode					= eDesignMode.UserDefined;
		/// <summary>
		/// Created once, in BuildControlPoints. The element point callbacks recognise the tag
		/// handle by reference equality with this field.
		/// </summary>
		private ControlPoint    pTagControlPoint;
		/// <summary>
		/// World position of the equipment tag. The 0.5, 0.5 metre default is replaced once
		/// OnAddToDiagram or DeserializeObjectInfo places the tag.
		/// </summary>
		private Point2D			pTagControlPointLocation	= new Point2D(0.5, 0.5, MeasurementUnitType.Meter);
		/// <summary>
		/// Has no initializer and is not archived. DeserializeObjectInfo and
		/// MoveElementPointCallback set it as the tag's distance from the bounding-box center, and
		/// OnAddToDiagram adds half-heights to its Y.
		/// </summary>
		private Point2D			pTagControlPointOffset;
		/// <summary>
		/// False only for a newly built element. Once it is true, OnAddToDiagram stops pushing the
		/// tag below the center, so adding the element again or loading it does not move the tag
		/// further.
		/// </summary>
		private bool			tagLocationPlaced			= false;
		private int             numberOf					= 1;

		#endregion

		#region Constructors and Destructors

			// <summary>
			// The constructor shown below is used to deserialize the class.
			// This is one of the places where new elements must be explicitly
			// added for proper deserialization.
			// An empty, public constructor must exist for proper XML serialization.
			// </summary>
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="archive">The archive the element is read from.</param>
            [ Description( "Constructor." ) ]
			protected BallMillTrommel( StructuredDeserializationArchive archive ) : base( archive )
		{
		}

        // <summary>
        // Default constructor.
        // </summary>
		public BallMillTrommel()
		{
			// The outline weight is set in points, so the symbol's line thickness does not scale
			// with the element's size.
			IxdaLio.DrariRix.Measurement.MeasurementUnit lineWidth = new IxdaLio.DrariRix.Measurement.MeasurementUnit(0.75, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Point);
			Style.OutlineProperties.Weight			= new LineWeight(lineWidth);
			// designPoints is created only here. An element built through the archive constructor
			// starts with it null, and DeserializeObjectInfo allows for that by creating the
			// collection when it reads a count above zero.
			designPoints							= new ConnectionPointCollection(this);
		}

		#endregion

		#region Serialization

			/// <summary>
			/// Writes this class's block after the base class block. Every value written here must
			/// be read at the same position in DeserializeObjectInfo, or all later reads would take
			/// the wrong bytes.
			/// </summary>
			[ Description( "Serializes the object info part for the element." ) ]
			protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
		{
			// The base block comes first, matching the base read at the start of
			// DeserializeObjectInfo.
			base.SerializeObjectInfo(archive);

			// Bump this version whenever a field is added, and write the new field only at the
			// end. DeserializeObjectInfo reads fields in exactly this order and uses the version
			// to skip fields older files never wrote.
			archive.WriteVersion( 2, 0, 0, 11);

			archive.WriteObject(reactionExtList);

            archive.WriteObject(volume);
			archive.WriteObject(temperature);
			archive.WriteObject(pressure);
			// Enums are stored as their int values and cast back on reading, so renumbering an
			// enum's members would change the meaning of existing files.
			archive.Write((int)energyBalance);

			archive.Write((int)reactorModel);
			archive.Write((int)designMode);

            // processUnitID and the three strings are read back in this exact order: ID, tag,
            // description, process type.
            archive.Write(processUnitID);
			archive.Write(equipmentTag);
			archive.Write(equipmentDescription);
			// The field is written, not the ProcessType getter, so whatever the getter last stored
			// is what is saved.
			archive.Write(processType);

			archive.WriteObject(heatTransferCoefficient);
			archive.WriteObject(heatTransferDuty);
            archive.WriteObject(evaporationRate);

			// The materials enum is stored as an int, like the other enums.
			archive.Write( (int)materialsOfConstruction );


			// changed for versioning
			if ( designPoints == null )
				archive.Write((int)0);
			else
			{
				// The count is written before the items so that the reader knows how many design
				// point objects to take before the standalone one.
				archive.Write((int)designPoints.Count);
				for (int i=0;i<designPoints.Count;i++)
					archive.WriteObject(designPoints[i] as DesignPoint);
			}
			// The standalone design point is always written after the collection, so the reader
			// reads it separately whatever the count was.
			archive.WriteObject(designpt);


			// Only the tag location is stored. The reader derives the offset from it and the
			// bounding rectangle.
			DomSerializationHelper.WritePoint2D( archive, pTagControlPointLocation);
			// The milling model comes before the energy-loss objects. The reader only looks for
			// heatloss and shaftWork after it, and only for versions after 1.0.0.1.
			archive.Write((int)millingModel);

            
            // heatloss and then shaftWork, matching the two reads for versions newer than 1.0.0.1.
            archive.WriteObject(heatloss);
			archive.WriteObject(shaftWork);

			// From here on, each field was added in a later file version. The reader only reads
			// each one when the file version is above the version that introduced it.
			archive.Write( (int)numberOf );

			// drawAsBlock, then equipmentType, then the breakage list, then active. Each is gated
			// by its own version check in the reader.
			archive.Write(drawAsBlock);
			archive.Write(equipmentType);

			archive.WriteObject(breakageList);
            archive.Write(active);

            archive.WriteObject(millParameters);


            return;
		}

			/// <summary>
			/// Reads this class's block in the order SerializeObjectInfo writes it. Each version
			/// check decides whether a field exists in the file and in which layout, and a skipped
			/// field keeps the value from its initializer.
			/// </summary>
			[ Description( "Deserializes the object info part for the element." ) ]
			protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
		{
			// Reused for the old reaction count, the design point count and the old breakage
			// function count.
			int count;
            // The base block is read before this class's version, matching the write order.
            base.DeserializeObjectInfo(archive);

			// Check the version.
			int version = archive.ReadVersion( 2, 0, 0, 11);

			// The switch has only a default branch, so every version takes the same path, and the
			// checks inside it do all the version handling.
			switch (version)
			{
				default:
					// element info
					if ( version < DottedVersion.BuildVersion(2, 0, 0, 0) )
					{
						count = archive.ReadInt32();
						for (int j=0;j<count;j++)
						{
							reactionExtList.ReactionList.Add(archive.ReadObject() as Reaction);
						}
					}
					else
					{
						// Newer files hold the whole list as one object. An object of another type
						// gives null through the as-cast.
						reactionExtList = archive.ReadObject() as ReactionExtList;
					}

					// Volume is read here for every version.
					volume		= archive.ReadObject() as VolumeAndUnit;
					
					if ( version < DottedVersion.BuildVersion(1,0,0,2) )
						motorPower = archive.ReadObject() as PowerAndUnit;

					// Temperature, pressure and the energy balance follow in the written order.
					temperature = archive.ReadObject() as TemperatureAndUnit;
					pressure    = archive.ReadObject() as PressureAndUnit;
					energyBalance = (eEnergyBalance)archive.ReadInt32();

					// Reactor model and design mode are cast back from their stored ints.
					reactorModel = (eReactorModel)archive.ReadInt32();
					designMode	= (eDesignMode)archive.ReadInt32();

					// The ID and three strings are read in the order ID, tag, description, process
					// type.
					processUnitID = archive.ReadInt32();
					equipmentTag = archive.ReadString();
					equipmentDescription = archive.ReadString ();
					processType = archive.ReadString();

					// The three energy-related objects are read in the order coefficient, duty,
					// evaporation rate.
					heatTransferCoefficient = archive.ReadObject() as HeatTransferAndUnit;
					heatTransferDuty = archive.ReadObject() as EnergyRateAndUnit ;
					evaporationRate = archive.ReadObject() as EvaporationRateAndUnit;

					// Materials of construction is cast back from its stored int.
					materialsOfConstruction = (eVesselMaterialsOfConstruction)archive.ReadInt32();

					count = 0;
					if ( version != DottedVersion.BuildVersion( 1, 0, 0, 1) )
					{
						count = archive.ReadInt32();
						// Each design point read also replaces designpt, but the unconditional
						// read below then overwrites it with the separately stored design point.
						if ( designPoints == null && count > 0 )
						{
							// The collection is created only when there is at least one item to
							// hold, so a count of zero leaves a null collection null.
							designPoints = new ConnectionPointCollection(this);
						}
						if ( designPoints != null)
						{
							for(int i=0; i<count; i++)
							{
								// Each item is read even though designpt is overwritten, because
								// the archive position must move past every stored item.
								designpt = archive.ReadObject() as DesignPoint;
								if (designPoints != null )
									designPoints.Add(designpt);
							}
						}
					}
					
					// The standalone design point is present in every version, including 1.0.0.1.
					designpt = archive.ReadObject() as DesignPoint;
					
					// The stored tag location is restored. The bounding rectangle used on the next
					// line must already be set by the base block.
					pTagControlPointLocation = DomSerializationHelper.ReadPoint2D( archive);
					// The offset is not stored; it is taken from the stored tag location.
					pTagControlPointOffset = new Point2D( pTagControlPointLocation.X - BoundingRectangle.Center.X, pTagControlPointLocation.Y - BoundingRectangle.Center.Y);
					// Set so that OnAddToDiagram does not push the loaded tag further down.
					tagLocationPlaced = true;
					// The milling model is read before the version-dependent energy-loss fields,
					// matching the write order.
					millingModel = (eMillingModel)archive.ReadInt32();

					if ( version == DottedVersion.BuildVersion( 1, 0, 0, 1) )
						heatLoss  = archive.ReadObject() as EnergyRateAndUnit;
					else
					if ( version > DottedVersion.BuildVersion( 1, 0, 0, 1) )
					{
						heatloss = archive.ReadObject() as EnergyLoss ;
						shaftWork = archive.ReadObject() as Shaftwork ;
					}

					if ( version > DottedVersion.BuildVersion( 1, 0, 0,  2) )
					{
						numberOf = (int) archive.ReadInt32();
					}

					if ( version > DottedVersion.BuildVersion( 1, 0, 0,  3) )
					{
						drawAsBlock = archive.ReadBoolean ();
					}
					if ( version > DottedVersion.BuildVersion( 1, 0, 0, 4) )
					{
						equipmentType = archive.ReadString ();
					}

					if ( version < DottedVersion.BuildVersion( 2, 0, 0, 10) )
					{
						if ( version > DottedVersion.BuildVersion( 1, 0, 0,  5) )
						{
							count = archive.ReadInt32();
							for(int i=0; i<count; i++)
							{
								// Each function is appended to the list's existing functions.
								breakageList.BreakageFunctions.Add( archive.ReadObject() as BreakageAndSelectionFunction);
							}
							// The overall function comes after the individual functions.
							breakageList.BreakageOverall = archive.ReadObject() as BreakageAndSelectionFunction ;
						}
					}
					else
					{
						// The read object replaces the whole list, including anything added
						// before.
						breakageList = archive.ReadObject() as BreakageAndSelectionList ;
					}

					if ( version > DottedVersion.BuildVersion( 1, 0, 0, 6) && version < DottedVersion.BuildVersion( 2, 0, 0, 11) )
						millParameters.MillLoad		= archive.ReadObject() as MassAndUnit;

					if ( version > DottedVersion.BuildVersion( 1, 0, 0, 7) )
						active = archive.ReadBoolean();


					if ( version > DottedVersion.BuildVersion( 2, 0, 0, 8) && version < DottedVersion.BuildVersion( 2, 0, 0, 11) )
					{
                        millParameters.BallDiameter = archive.ReadObject() as LengthAndUnit;
						millParameters.MillLength = archive.ReadObject() as LengthAndUnit;
                        millParameters.MillDiameter = archive.ReadObject() as LengthAndUnit;
                        millParameters.LiftAngle = archive.ReadObject() as DegreeAndUnit;
                        millParameters.TotalCharge = archive.ReadObject() as ValueAndPercentage;
                        millParameters.BallCharge = archive.ReadObject() as ValueAndPercentage;
                        millParameters.InterstitialFilling = archive.ReadObject() as ValueAndPercentage;
                        millParameters.CriticalSpeed = archive.ReadObject() as ValueAndPercentage;
                        millParameters.Powerlosses = archive.ReadObject() as ValueAndPercentage;
                        millParameters.BallDensity  = archive.ReadObject() as DensityAndUnit;
					}

					if(version > DottedVersion.BuildVersion(2, 0, 0, 10))
					{
						millParameters = archive.ReadObject() as MillParameters;
					}
					
					break;

			}

			return;
		}

		// <summary>
		// CloneInternals should perform a deep clone on member objects of the copy.
		// This is used in the Clone and CloneFrom methods.
		// CAUTION!  You need to have all member objects initialized to be able to 
		// clone them.
		// </summary>
		// <param name="shallowCopy">The copy that receives the cloned members.</param>
		// <param name="resetNontransferableData">Whether nontransferable data is reset.</param>
			protected override void CloneInternals( BaseObject shallowCopy, bool resetNontransferableData)
		{
            // The base class copies the inherited state first. The fields below replace shallow
            // references with clones where the copy must not share mutable objects with the
            // original.
            base.CloneInternals( shallowCopy,  resetNontransferableData);
            // A copy of some other type has none of these fields, so it is left as the base class
            // produced it.
            if( !(shallowCopy is BallMillTrommel ) )
                return;

			(shallowCopy as BallMillTrommel).ReactionList						= (ReactionExtList) this.ReactionList.Clone();
			(shallowCopy as BallMillTrommel).Volume								= (VolumeAndUnit) this.Volume.Clone();
			(shallowCopy as BallMillTrommel).Temperature							= (TemperatureAndUnit) this.Temperature.Clone();
			(shallowCopy as BallMillTrommel).Pressure								= (PressureAndUnit) this.Pressure.Clone();
			(shallowCopy as BallMillTrommel).EnergyBalance						= this.energyBalance;

			(shallowCopy as BallMillTrommel).reactorModel							= this.reactorModel;
			(shallowCopy as BallMillTrommel).designMode							= this.designMode;
			(shallowCopy as BallMillTrommel).equipmentTag							= this.equipmentTag;
			(shallowCopy as BallMillTrommel).equipmentDescription					= this.equipmentDescription;
			(shallowCopy as BallMillTrommel).ProcessType							= this.processType;
			(shallowCopy as BallMillTrommel).heatTransferCoefficient				= (HeatTransferAndUnit) this.heatTransferCoefficient.Clone();
            (shallowCopy as BallMillTrommel).heatTransferDuty						= (EnergyRateAndUnit) this.heatTransferDuty.Clone();
            (shallowCopy as BallMillTrommel).Style									= (IxdaLio.DrariRix.Style) this.Style.Clone();
			(shallowCopy as BallMillTrommel).millingModel							= this.millingModel;
			
            (shallowCopy as BallMillTrommel).heatloss								= (EnergyLoss) this.heatloss.Clone();
			(shallowCopy as BallMillTrommel).equipmentType							= this.equipmentType;
			(shallowCopy as BallMillTrommel).pTagControlPointLocation				= this.pTagControlPointLocation;
            (shallowCopy as BallMillTrommel).pTagControlPointOffset					= this.pTagControlPointOffset;
            (shallowCopy as BallMillTrommel).tagLocationPlaced						= this.tagLocationPlaced;

            (shallowCopy as BallMillTrommel).breakageList							= (BreakageAndSelectionList) this.breakageList.Clone();
            (shallowCopy as BallMillTrommel).millParameters							= (MillParameters) this.millParameters.Clone();
        }


		#endregion

		#region Accessors
				/// <summary>
				/// The type name is a fixed string and is hidden from the property grid.
				/// </summary>
				[System.ComponentModel.Browsable(false)]
				public override string FriendlyTypeName
				{
					// Always the same fixed name, whatever the element's state.
					get
					{
						return "BallMillTrommel";		
					}
				}


				/// <summary>
				/// Hides the description from the property grid and returns a fixed text.
				/// </summary>
				[System.ComponentModel.Browsable(false)]
				public override string Description
				{
					get
					{
						return "BallMillTrommel";
					}
				}

				/// The text that is placed on the drawing page if the "block" drawing option was checked
				[System.ComponentModel.Category("Appearance")]
                [System.ComponentModel.Description("Text description that is drawn when the unit is drawn as a block.")]
                [Hookable(true)]
                [Recordable(true)]
                [InvalidateOnChanged(true)]
                [MergableProperty(false)]
				[CycadElement()]
				public new string Text
				{
					// The text lives in the base class. DrawShape draws it only in block form.
					get
					{
						return base.Text;
					}

					// Events fire and the element is redrawn only when the text actually changes.
					set 
					{
						if(base.Text != value)
						{
							this.RaisePropertyChangingEvent("Text", false);
							base.Text = value;
							this.Invalidate();
							this.RaisePropertyChangedEvent("Text", false);
						}
					}
				}

				[System.ComponentModel.Category("Appearance")]
				[System.ComponentModel.Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram")]
				[CycadElement()]
				public bool DrawAsBlock 
				{
					// The setter invalidates the element so that DrawShape runs again and switches
					// between the box and the symbol.
					get { return drawAsBlock; }
					set 
					{
						if ( drawAsBlock != value )
						{
							this.RaisePropertyChangingEvent("DrawAsBlock");
							drawAsBlock = value;
							this.Invalidate();
							this.RaisePropertyChangedEvent("DrawAsBlock");
						}
					}
				}

				/// <summary>
				/// Unlike most setters here, this one does not call Invalidate.
				/// </summary>
				[InvalidateOnChanged(true)]
				[Category("Custom Properties")]
				[System.ComponentModel.Description("Gets or sets the NonUndoableProperty's value.")]
				public string UndoableProperty
				{
					get 
					{
						// Returns null until a value has been set, because the field has no
						// initializer.
						return this.undoableProperty;
					}
					set 
					{
						if ( this.undoableProperty != value )
						{
							this.RaisePropertyChangingEvent("UndoableProperty", false);
							this.undoableProperty = value;
							this.RaisePropertyChangedEvent("UndoableProperty", false);
						}
					}
				}

				/// <summary>
				/// Visibility is kept by the base class. This wrapper only adds events and a redraw
				/// on change.
				/// </summary>
				[System.ComponentModel.Category("Appearance")]
                [System.ComponentModel.Description("Visibility")]
                [Hookable(true)]
                [Recordable(true)]
                [InvalidateOnChanged(true)]
                [MergableProperty(false)]
				[CycadElement()]
				public new bool Visible
				{
					// Reads the base class's visibility flag.
					get
					{
						return ( base.Visible);
					}

					set 
					{
						if(base.Visible != value)
						{
							this.RaisePropertyChangingEvent("Visible", false);
							base.Visible = value;
							this.Invalidate();
							this.RaisePropertyChangedEvent("Visible", false);
						}
					}
				}

				/// <summary>
				/// Style is kept by the base class. CloneInternals clones it so that a copy does
				/// not share its style object.
				/// </summary>
				[System.ComponentModel.Category("Appearance")]
                [System.ComponentModel.Description("Style")]
                [CycadElement()]
				public new IxdaLio.DrariRix.Style Style
				{
					get
					{
						return ( base.Style);
					}

					set 
					{
						// Compares through the getter, which returns base.Style, so this checks
						// the same value that is then replaced.
						if(this.Style != value)
						{
							this.RaisePropertyChangingEvent("Style", true);
							base.Style = value;
							this.Invalidate();
							this.RaisePropertyChangedEvent("Style", true);
						}
					}
				}

				/// <summary>
				/// Size is kept by the base class. OnSizePositionChanged replaces pixel-unit sizes
				/// with 2 by 2 metres.
				/// </summary>
				[System.ComponentModel.Category("Appearance")]
                [System.ComponentModel.Description("Size")]
                [CycadElement()]
				public new IxdaLio.DrariRix.Geometry2D.Size2D Size
				{
					// Reads the base class size.
					get
					{
						return ( base.Size);
					}

					set 
					{
						if(base.Size != value)
						{
							this.RaisePropertyChangingEvent("Size", false);
							base.Size = value;
							this.Invalidate();
							this.RaisePropertyChangedEvent("Size", false);
						}
					}
				}

				/// <summary>
				/// Opacity follows the same changing, set, redraw and changed sequence as the other
				/// appearance setters.
				/// </summary>
				[System.ComponentModel.Category("Appearance")]
                [System.ComponentModel.Description("Opacity")]
                [CycadElement()]
				public new float Opacity 
				{
				// Reads the base class opacity.
				get{ return base.Opacity;}
				set{ if (base.Opacity != value) 
						 { this.RaisePropertyChangingEvent("Opacity", false);base.Opacity = value; this.Invalidate();this.RaisePropertyChangedEvent("Opacity", false);}
					}
				}


				/// <summary>
				/// The events use the name "Pinpoint", not "PinPoint", so listeners that match by
				/// name must use that spelling.
				/// </summary>
				[System.ComponentModel.Category("Appearance")]
                [System.ComponentModel.Description("Pinpoint")]
                [CycadElement()]
				public new IxdaLio.DrariRix.ElementPinPoint PinPoint
				{
					// Reads the base class pin point.
					get
					{
						return base.PinPoint;
					}

					set 
					{
						if(this.PinPoint != value)
						{
							this.RaisePropertyChangingEvent("Pinpoint", false);
							base.PinPoint = value;
							this.Invalidate();
							this.RaisePropertyChangedEvent("Pinpoint", false);
						}
					}
				}

				/// <summary>
				/// Read-only here. Points are added only in OnAddToDiagram.
				/// </summary>
				[System.ComponentModel.Category("Process Unit")]
				[System.ComponentModel.Description("Connection points for the connection of input and output streams to the unit")]
				[CycadElement()]
				public new IxdaLio.DrariRix.ConnectionPointCollection ConnectionPoints
				{
					// Returns the base collection itself, so callers can change its contents.
					get
					{
						return ( base.ConnectionPoints);
					}
				}

				[ CycadElement() ]
				[ Category( "Process Unit" ) ]
				[ Description( "The number of pieces of equipment that is represented by this symbol." ) ]
				public int NumberOf
				{
					get { return( this.numberOf ); }
					// Any int is accepted, including zero or a negative number, and the events
					// fire even when the value is unchanged.
					set 
					{ 
						this.RaisePropertyChangingEvent( "NumberOf", false ); 
						this.numberOf = value;
						this.RaisePropertyChangedEvent( "NumberOf", false ); 
					}
				}

				/// <summary>
				/// Hidden from the grid. Replacing the collection raises no events and does not
				/// change ConnectionPoints.
				/// </summary>
				[ Browsable(false)]
				public ConnectionPointCollection DesignPoints
				{
					// May return null for an element created through the archive constructor whose
					// file held no design points.
					get { return designPoints; }
					set
					{
						if ( designPoints != value )
						{
							designPoints = value;
						}
					}
				}

				[ Browsable(false)]
				public DesignPoint DesignPoint
				{
					// Returns the design point that OnAddToDiagram adds as a connection point and
					// that is archived by itself.
					get { return designpt; }
					set
					{
						if ( designpt != value )
						{
							designpt = value;
						}
					}
				}

				[ Browsable(false)]
				public ArrayList ComponentsList 
				{
					// Replacing the list here does not update designpt.ComponentsList, which keeps
					// the list it was given in OnAddToDiagram.
					get { return componentsList; }
					set { componentsList = value; }
				}

				[Browsable(false)]
				public ArrayList  SelectedList
				{
					// Returns the field whether it is null or not.
					get
					{
						if(selectedList != null)
							return selectedList;
						return null;
					}
					set
					{
						// Change events are raised under the name "Selected", not "SelectedList".
						if(selectedList != value)
						{
							this.RaisePropertyChangingEvent("Selected", true);
							selectedList = value;
							this.RaisePropertyChangedEvent("Selected", true);
						}
					}
				}

				[ Category( "Calculation" ) ]
				[CycadElement()]
				[ Description( "Set whether the unit is to be calculated." )]
				public bool Active 
				{
					get { return active; }
					set 
					{
						// Events fire only on a real change, and no redraw is requested.
						if ( active != value )
						{
							this.RaisePropertyChangingEvent("Active");
							active = value;
							this.RaisePropertyChangedEvent("Active");
						}
					}
				}

				/// <summary>
				/// ReadOnly only affects the property grid. Code can still set the ID, and no
				/// events are raised.
				/// </summary>
				[ Category( "Process Unit" ) ]
				[System.ComponentModel.ReadOnly(true)]
				[CycadElement()]
				[ Description( "The ProcessUnitID value, which is set automatically" )]
				public int ProcessUnitID
				{
					get { return this.processUnitID; }
					set
					{
						if ( this.processUnitID != value )
						{
							this.processUnitID = value;
						}
					}
				}

				/// <summary>
				/// The getter and setter disagree by design of the getter: a value set here lasts
				/// only until the getter runs again.
				/// </summary>
				[ Category( "Process Unit" ) ]
				[CycadElement()]
				[ Description( "Gets or sets the Process Type." ) ] 
				public string ProcessType
				{
					get { 
							// The type name is split on '.', and the part after the first dot
							// becomes the process type. With the namespace DorvoTec this is
							// "BallMillTrommel", and it overwrites any value set earlier.
							string typeName = this.ToString();
							string [] typeWords = {"",""};
							typeWords = typeName.Split('.');
							this.processType = typeWords[1];
							return( this.processType ); 
						}
					// The stored value is archived and written to XML until the next getter call
					// replaces it.
					set 
						{ 
							if ( this.processType != value )
							{
								this.processType = value;
							}
						}
				}

				/// <summary>
				/// The tag is drawn on the diagram by DrawText, so a change needs a redraw.
				/// </summary>
				[ Category( "Process Unit" ) ]
				[CycadElement()]
				[ Description( "The equipment number or tag." ) ]
                [Editor(typeof(MultilineTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
                public string EquipmentTag
				{
					get { return( this.equipmentTag ); }
					set 
					{ 
						if ( this.equipmentTag != value )
						{
							this.equipmentTag = value;
							// Redraws so that the tag label shows the new text.
							this.Invalidate();
						}
					}
				}

				/// <summary>
				/// Description text only. Changing it redraws the element.
				/// </summary>
				[ Category( "Process Unit" ) ]
				[CycadElement()]
				[ Description( "A description of the equipment.") ]
                [Editor(typeof(MultilineTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
                public string EquipmentDescription
				{
					get { return( this.equipmentDescription ); }
					set 
					{ 
						if ( this.equipmentDescription != value )
						{
							this.equipmentDescription = value;
							this.Invalidate();
						}
					}
				}

                /// <summary>
                /// Shown in the first spreadsheet cell that EquipmentList fills. An empty value
                /// there is replaced by processType.
                /// </summary>
                [Category("Process Unit")]
                [CycadElement()]
                [Description("The type, model or additional name of the equipment.")]
                [Editor(typeof(MultilineTextEditor), typeof(System.Drawing.Design.UITypeEditor))]
                public string EquipmentType
				{
					get { return( this.equipmentType ); }
					set 
					{ 
						if ( this.equipmentType != value )
						{
							this.equipmentType = value;
							this.Invalidate();
						}
					}
				}

				/// <summary>
				/// The setter raises no events and requests no redraw.
				/// </summary>
				[ Category( "Reactions" ) ]
				[ Description( "The type of reactor model to be used." ) ]
				public eReactorModel ReactorModel 
				{
					get{ return reactorModel; }
					set 
					{ 
						if ( reactorModel != value )
						{
							reactorModel = value; 		
						}
					}
				}

				/// <summary>
				/// Read-only in the grid. The tag handle is moved through MoveElementPointCallback
				/// instead.
				/// </summary>
				[ Category( "Process Unit" ) ]
				[ReadOnly(true)]
				[ Description( "Position of the TagControlPoint" ) ] 
				public Point2D EquipmentTagControlPoint
				{
					// Returns the tag's world position, which RotateTag uses to center the label.
					get { return( this.pTagControlPointLocation ); }

					set 
					{ 
						// Copied to a local variable before it is compared with the stored
						// location and assigned.
						Point2D p = value;
						if ( this.pTagControlPointLocation != p )
						{
							// Size/position events surround the change so that the control point
							// is redrawn at the new location.
							this.RaisePropertyChangingEvent( "pTagControlPoint" );
							this.RaiseSizePositionChangingEvent();
							this.pTagControlPointLocation = p;
							this.RaiseSizePositionChangedEvent();
							this.RaisePropertyChangedEvent( "pTagControlPoint" );
						}
					}
				}

		#endregion

		#region Rendering Callbacks

			/// <summary>
			/// Extends the base control points with a yellow handle for moving the equipment tag.
			/// </summary>
			protected override ControlPointCollection BuildControlPoints()
			{
				// The base collection is built first, and the tag handle is added to it.
				ControlPointCollection controlPoints = base.BuildControlPoints();
				if ( pTagControlPoint == null)
				{
					// The tag control point is created only once. Later rebuilds do not add it
					// again, even though controlPoints comes fresh from the base class.
					pTagControlPoint = new ControlPoint(IxdaLio.DrariRix.ElementPointPositionType.Floating, Point2DExtended.Empty);
					// Yellow marks the tag handle apart from the base class handles.
					pTagControlPoint.FillColor = Color.Yellow;
					controlPoints.Add( pTagControlPoint );
				}
				
				return controlPoints;
			}
									
			
			
			
			/// <summary>
			/// Claims callback support for the tag handle so that its location and moves are
			/// answered by this class.
			/// </summary>
			public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)
			{
				// Matched by reference against the handle created in BuildControlPoints.
				if( elementPoint == this.pTagControlPoint	)
				{
					return true;
				}
				return base.GetElementPointCallbackSupported (elementPoint);
			}

			/// <summary>
			/// Places the tag handle at the stored tag location, and every other point where the
			/// base class puts it.
			/// </summary>
			public override IxdaLio.DrariRix.Geometry2D.Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
			{
				if( elementPoint == this.pTagControlPoint	)
				{
					// The handle therefore sits where the tag label is drawn.
					return this.pTagControlPointLocation	;
				}
				return base.GetElementPointLocationCallback (elementPoint);
			}

			public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref IxdaLio.DrariRix.Geometry2D.Size2D offset, bool allowAdjustingOffset)
			{
				// Every element point may be moved. Only the tag control point is handled in
				// MoveElementPointCallback, so moves of other points are not applied there.
				return true;
			}

			/// <summary>
			/// Applies a drag of the tag handle. Other points reach this method but are not moved
			/// here.
			/// </summary>
			public override void MoveElementPointCallback(ElementPoint elementPoint, IxdaLio.DrariRix.Geometry2D.Size2D offset)
			{
				if( elementPoint == this.pTagControlPoint	)
				{
					// Starts from the current tag location and shifts it by the drag offset.
					Point2D movedPoint = this.EquipmentTagControlPoint;				
					movedPoint.Offset ( (Point2D)offset );
					// The offset from the bounding-box center is stored, so OnSizePositionChanged
					// can keep the tag at the same relative place when the unit moves.
					this.pTagControlPointOffset.X = movedPoint.X - this.BoundingRectangle.Center.X;
					this.pTagControlPointOffset.Y = movedPoint.Y - this.BoundingRectangle.Center.Y;
					// Assigning through the property raises the change and size-position events
					// that trigger a redraw.
					this.EquipmentTagControlPoint = movedPoint;
				}
			}
			

			/// The BallMillTrommel object has just been added to the document; add points to its
			/// connection point collection.
			protected override void OnAddToDiagram( Document document)
			{
				// Runs the base class logic first, then adds points and places the tag.
				base.OnAddToDiagram(document);
			
				// The design point shares this unit's component list by reference, so later
				// changes to the list are visible through the design point.
				designpt.ComponentsList = this.componentsList;		
				
				// Connection points are only added on the first add. An element loaded from a file
				// already has its points, and they must not be added twice.
				if( ConnectionPoints.Count == 0)
				{
						// Input, output and design point are added in this order, so the design
						// point is the third connection point.
						this.ConnectionPoints.Add( input1);
						this.ConnectionPoints.Add( output1);
						this.ConnectionPoints.Add( designpt);
				}

		
				// The tag position is built from the bounding-box center plus the stored offset.
				Point2D	center				= this.BoundingRectangle.Center;
				// This places the tag 1.5 half-heights below the center. For a height of 2, the
				// offset grows by 1.5. This is done on the first add only, so a re-added, pasted
				// or loaded unit keeps its tag offset.
				if ( !this.tagLocationPlaced )
					this.pTagControlPointOffset.Y += this.BoundingRectangle.Height/2*1.5;
				// Set after the check, so only the very first add changes the offset.
				this.tagLocationPlaced = true;
				// For example, a center at (1, 1) and an offset of (0, 1.5) place the tag at (1,
				// 2.5).
				center.Offset( this.pTagControlPointOffset );
				this.pTagControlPointLocation = center;
                // PositionConnectionPoints returns at once, so the points keep the placements
                // given when they were created.
                PositionConnectionPoints();
            }

			/// <summary>
			/// Keeps the size in metres and moves the tag along when the element is resized or
			/// moved.
			/// </summary>
			protected override void  OnSizePositionChanged(System.EventArgs e)
			{
				// The base handling runs before the size check and the tag update.
				base.OnSizePositionChanged (e);
				// A size given in pixels is replaced by 2 × 2 length units, so the symbol's
				// fractional geometry has a consistent scale.
				if ( this.Size.GetUnitType() == MeasurementUnitType.Pixel)
				{
					// Setting Size here raises its change events again through the Size setter.
					this.Size		= new Size2D( new MeasurementUnit(2.0, MeasurementUnitType.Meter),
						new MeasurementUnit(2.0, MeasurementUnitType.Meter));
				}

				// The tag follows the element by adding the stored offset to Location.
				Point2D p = new Point2D(this.Location.X, this.Location.Y); 
				p.X += this.pTagControlPointOffset.X;
				p.Y += this.pTagControlPointOffset.Y;
				this.pTagControlPointLocation = p;
			}

			/// <summary>
			/// Has no body beyond the return. The Left, Right and Bottom placements given when the
			/// points were created stay as they are.
			/// </summary>
			private void PositionConnectionPoints(  )
			{
				return;
			}
			#endregion

		#region IProcessUnit Implementation

			/// <summary>
			/// Archived as an int after reactorModel.
			/// </summary>
			[Category( "Calculation" ) ]
			[Description( "Sets the calculation mode." )]
			public eDesignMode DesignMode
			{
				// The setter raises no change events.
				get { return designMode; }
				set 
					{ 
						if ( designMode != value )
						{
							designMode = value;
						}
					}
			}			

				[ Category( "EnergyBalance") ]
				[ CycadElement() ]
				[ Description( "Sets the amount or returns the calculated amount of heat lost or gained from the environment." ) ]
				public EnergyLoss HeatLoss
				{
					// Returns the object itself, so changes made through it are not reported by
					// events.
					get{ return heatloss;}
					set
					{
						if(this.heatloss != value)
						{
							this.RaisePropertyChangingEvent("HeatLoss");
							this.heatloss = value;
							this.RaisePropertyChangedEvent("HeatLoss");
						}
					}
				}


				/// <summary>
				/// Archived and written to XML together with HeatLoss.
				/// </summary>
				[ Category( "EnergyBalance") ]
				[ CycadElement() ]
				[ Description( "Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring)." ) ]
				public Shaftwork ShaftWork
				{
					// Returns the object itself.
					get{ return shaftWork;}
					set
					{
						if(this.shaftWork != value)
						{
							this.RaisePropertyChangingEvent("ShaftWork");
							this.shaftWork = value;
							this.RaisePropertyChangedEvent("ShaftWork");
						}
					}
				}

				/// <summary>
				/// XmlIgnore keeps this placeholder out of XML serialization, and the attached
				/// editor handles the reactions.
				/// </summary>
				[System.ComponentModel.Category("Calculation")]
				[System.ComponentModel.Description("Reactions Property Editor")]
				[System.Xml.Serialization.XmlIgnore()]
				[Hookable(true)]
				[InvalidateOnChanged(true)]
				[MergableProperty(false)]
				[CycadElement()]
				[System.ComponentModel.Editor(typeof(UIReactionEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
				public string Reactions
				{
					// The property has no setter, so the grid shows the fixed label only.
					get
					{
						return reactions;
					}
			}

				/// <summary>
				/// Hidden from the grid. CloneInternals gives a copy its own clone of this list.
				/// </summary>
				[ Browsable(false)]
				public ReactionExtList ReactionList
				{
					get
					{
						// Returns the field whether it is null or not.
						if(reactionExtList != null)
							return reactionExtList;
						return null;
					}
					set
					{
						if(reactionExtList != value)
						{
							// Events fire only when a different list object is assigned.
							this.RaisePropertyChangingEvent("ReactionList", true);
							reactionExtList = value;
							this.RaisePropertyChangedEvent("ReactionList", true);
						}
					}
				}


				/// <summary>
				/// Read-only and reads through breakageList on each call, so it follows a replaced
				/// list.
				/// </summary>
				public BreakageAndSelectionFunction BreakageOverall
				{
					// XmlProcessUnitResults writes the overall S1 value through this property.
					get { return this.breakageList.BreakageOverall; }
				}

				/// <summary>
				/// Hidden from the grid. It replaces the whole list and raises events on change.
				/// </summary>
				[ Browsable(false)]
				public BreakageAndSelectionList BreakageList
				{
					get
					{
						// Returns the field whether it is null or not.
						if(breakageList != null)
							return breakageList;
						return null;
					}
					set
					{
						if(breakageList != value)
						{
							this.RaisePropertyChangingEvent("BreakageList", true);
							breakageList = value;
							this.RaisePropertyChangedEvent("BreakageList", true);
						}
					}
				}

				/// <summary>
				/// XmlIgnore keeps this placeholder out of XML serialization, and the attached
				/// editor handles the partition curve parameters.
				/// </summary>
				[System.ComponentModel.Category("Calculation")]
				[System.ComponentModel.Description("Edit parameters.")]
				[System.Xml.Serialization.XmlIgnore()]
				[Hookable(true)]
				[InvalidateOnChanged(true)]
				[MergableProperty(false)]
				[CycadElement()]
				[System.ComponentModel.Editor(typeof(ValleDex.UIPartitionCurveParameterPropertyEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
				public string Parameters
				{
					// Returns the fixed placeholder text, not parameter values.
					get{ return this.parameters; }
					set{ this.parameters = value; }
				}

			[Category( "Calculation" ) ]
			[Description( "Choose the model type for the calculation of the thickener." )]
			[CycadElement()]
			public eMillingModel MillingModel 
			{
				// The events use the name "Model".
				get { return millingModel; }
				set 
				{
					// The model also decides how the breakage list is written in XmlProcessUnit.
					if ( millingModel != value )
					{
						this.RaisePropertyChangingEvent("Model");
						millingModel = value;
						this.RaisePropertyChangedEvent("Model");
					}
				}
			}


			[Category( "MillParameters" ) ]
			[Description( "Set the mill parameters." )]
			[CycadElement()]
			public MillParameters MillParameters 
			{
				// The setter raises events only when a different object is assigned. Changes made
				// inside the object raise none.
				get{ return millParameters; }
				set{ if(millParameters != value){this.RaisePropertyChangingEvent("MillParameters");millParameters = value;this.RaisePropertyChangedEvent("MillParameters");}}
			}

				/// <summary>
				/// Archived right after the reaction list and written to XML as value and unit.
				/// </summary>
				[System.ComponentModel.Category("Calculation")]
                [System.ComponentModel.Description("BallMillTrommel Volume")]
                [Hookable(true)]
                [Recordable(true)]
                [InvalidateOnChanged(true)]
				[CycadElement()]
				public VolumeAndUnit Volume
				{
					// Returns the object itself, which CloneInternals clones for copies.
					get
					{
						return volume;
					}
					set
					{
						if(volume != value)
						{
							this.RaisePropertyChangingEvent("Volume", true);
							volume = value;
							this.RaisePropertyChangedEvent("Volume", true);
						}
					}
				}

				/// <summary>
				/// Archived as an int and listed by name in EquipmentList.
				/// </summary>
				[System.ComponentModel.Category("Vessel")]
                [System.ComponentModel.Description("BallMillTrommel vessel materials of construction")]
                [Hookable(true)]
                [Recordable(true)]
                [InvalidateOnChanged(true)]
				[CycadElement()]
				public eVesselMaterialsOfConstruction MaterialsOfConstruction
				{
					// Reads the stored materials enum.
					get
					{
						return materialsOfConstruction;
					}
					set
					{
						if(materialsOfConstruction != value)
						{
							this.RaisePropertyChangingEvent("MaterialsOfConstruction", true);
							materialsOfConstruction = value;
							this.RaisePropertyChangedEvent("MaterialsOfConstruction", true);
						}
					}
				}

				/// <summary>
				/// Archived after volume. Its value and unit also fill a spreadsheet cell in
				/// EquipmentList.
				/// </summary>
				[System.ComponentModel.Category("Operating Conditions")]
                [System.ComponentModel.Description("BallMillTrommel Temperature")]
                [Hookable(true)]
                [Recordable(true)]
                [InvalidateOnChanged(true)]
				[CycadElement()]
				public TemperatureAndUnit Temperature
				{
					// Returns the object itself.
					get{ return( this.temperature ); }
					set
					{
						if(this.temperature != value)
						{
							this.RaisePropertyChangingEvent("Temperature", true);
							this.temperature = value;
							this.RaisePropertyChangedEvent("Temperature", true);
						}
					}
				}

				/// <summary>
				/// Archived after temperature. Its value and unit also fill a spreadsheet cell in
				/// EquipmentList.
				/// </summary>
				[System.ComponentModel.Category("Operating Conditions")]
                [System.ComponentModel.Description("BallMillTrommel Pressure")]
                [Hookable(true)]
                [Recordable(true)]
                [InvalidateOnChanged(true)]
				[CycadElement()]
				public PressureAndUnit Pressure
				{
					// Returns the object itself.
					get{ return( this.pressure ); }
					set
					{
						if(this.pressure != value)
						{
							this.RaisePropertyChangingEvent("Pressure", true);
							this.pressure = value;
							this.RaisePropertyChangedEvent("Pressure", true);
						}
					}
				}

				/// <summary>
				/// Written to XML twice by XmlProcessUnit.
				/// </summary>
				[System.ComponentModel.Category("EnergyBalance")]
				[CycadElement()]
				public eEnergyBalance EnergyBalance
				{
					// Reads the stored enum.
					get{ return energyBalance;}
					set
					{
						if(energyBalance != value)
						{
							this.RaisePropertyChangingEvent("EnergyBalance");
							energyBalance = value;
							this.RaisePropertyChangedEvent("EnergyBalance");
						}
					}
				}

				/// <summary>
				/// Archived after the heat transfer duty and written by the EvaporationRateAndUnit
				/// writer.
				/// </summary>
				[System.ComponentModel.Category("Calculation")]
                [System.ComponentModel.Description("Set the rate of evaporation of solution from the mill.")]
                [CycadElement()]
				public EvaporationRateAndUnit EvaporationRate
				{
					// Returns the object itself.
					get{ return this.evaporationRate;}
					set
					{
						if(evaporationRate != value)
						{
							this.RaisePropertyChangingEvent("EvaporationRate");
							evaporationRate = value;
							this.RaisePropertyChangedEvent("EvaporationRate");
						}
					}
				}

				/// <summary>
				/// Written to EnergyBalanceList and to the last EquipmentList cell.
				/// </summary>
				[System.ComponentModel.Category("EnergyBalance")]
				[CycadElement()]
				public EnergyRateAndUnit HeatTransferDuty
				{
					// Returns the object itself.
					get{ return( this.heatTransferDuty ); }
					set
					{
						if(this.heatTransferDuty != value)
						{
							this.RaisePropertyChangingEvent("HeatTransferDuty");
							this.heatTransferDuty = value;
							this.RaisePropertyChangedEvent("HeatTransferDuty");
						}
					}
				}

			/// <summary>
			/// Hidden from the grid. It raises no events and is not archived.
			/// </summary>
			[ Browsable(false)]
			public Reaction ReactionSingle 
			{	
				get 
				{ 
					// Returns whatever was last assigned, or null.
					return reactionSingle; 
				}
				set
				{
					reactionSingle = value;
				}
			}

			#endregion

		#region Drawing

		#region DrawShape

			/// <summary>
			/// Draws the element inside its bounding rectangle, either as a labelled box or as the
			/// mill symbol built from fractions of that rectangle.
			/// </summary>
			protected override void DrawShape ( IxdaLio.DrariRix.IRenderEngine engine )
		{
			// The block form draws only the bounding box and the Text property. The detailed
			// symbol below is skipped.
			if ( drawAsBlock )
			{
				// Filled before the outline is drawn, so the fill does not cover the outline.
				Rendering.FillGeometryPrimitive( engine, BoundingRectangle);
				Rendering.DrawGeometryPrimitive( engine, BoundingRectangle  );
				Rendering.DrawString( engine, this.Text, BoundingRectangle );
			}
			else
			{
				// Every vertex below is measured from this top-left corner.
				Point2D location = new Point2D ( BoundingRectangle.Left, BoundingRectangle.Top );
				// Width and height are measurement values, so the fractions below keep the
				// element's unit.
				MeasurementUnit width	= BoundingRectangle.Width;
				MeasurementUnit height	= BoundingRectangle.Height;

				// One point for each outline corner, v1 to v32, and for the ends of the two
				// interior verticals, v33 to v36.
				Point2D v1		= new Point2D();
				Point2D v2		= new Point2D();
				Point2D v3		= new Point2D();
				Point2D v4		= new Point2D();
				Point2D v5		= new Point2D();
				Point2D v6		= new Point2D();
				Point2D v7		= new Point2D();
				Point2D v8		= new Point2D();
				Point2D v9		= new Point2D();
				Point2D v10		= new Point2D();
				Point2D v11		= new Point2D();
				Point2D v12		= new Point2D();
				Point2D v13		= new Point2D();
				Point2D v14		= new Point2D();
				Point2D v15		= new Point2D();
				Point2D v16		= new Point2D();
				Point2D v17		= new Point2D();
				Point2D v18		= new Point2D();
				Point2D v19		= new Point2D();
				Point2D v20		= new Point2D();
				Point2D v21		= new Point2D();
				Point2D v22		= new Point2D();
				Point2D v23		= new Point2D();
				Point2D v24		= new Point2D();
				Point2D v25		= new Point2D();
				Point2D v26		= new Point2D();
				Point2D v27		= new Point2D();
				Point2D v28		= new Point2D();
				Point2D v29		= new Point2D();
				Point2D v30		= new Point2D();
				Point2D v31		= new Point2D();
				Point2D v32		= new Point2D();
				Point2D v33		= new Point2D();
				Point2D v34		= new Point2D();
				Point2D v35		= new Point2D();
				Point2D v36		= new Point2D();


				// All vertices are fractions of the bounding box, so the symbol scales with Size.
				// For example, v3 sits at 3/20 of the width and 3/20 of the height.
				v1.X		= location.X;
				// The outline is symmetric about half the height: a top vertex at fraction f has a
				// bottom partner at 1 − f, for example v3 at 3/20 and v30 at 17/20.
				v1.Y		= location.Y + height*3/10;
				v2.X		= location.X + width*1/20;
				v2.Y		= location.Y + height*3/10;
				v3.X		= location.X + width*3/20;
				v3.Y		= location.Y + height*3/20;
				v4.X		= location.X + width*3/20;
				v4.Y		= location.Y + height*1/10;
				v5.X		= location.X + width*2/10;
				v5.Y		= location.Y + height*1/10;
				v6.X		= location.X + width*2/10;
				v6.Y		= location.Y + height*3/20;
				v7.X		= location.X + width*5/20;
				v7.Y		= location.Y + height*3/20;
				v8.X		= location.X + width*5/20;
				v8.Y		= location.Y ;
				v9.X		= location.X + width*7/20;
				v9.Y		= location.Y;
				v10.X		= location.X + width*7/20;
				v10.Y		= location.Y + height*3/20;
				v11.X		= location.X + width*13/20;
				v11.Y		= location.Y + height*3/20;
				v12.X		= location.X + width*13/20;
				v12.Y		= location.Y + height*1/10;
				v13.X		= location.X + width*7/10;
				v13.Y		= location.Y + height*1/10;
				v14.X		= location.X + width*7/10;
				v14.Y		= location.Y + height*3/20;
				// v15 to v18 trace the drum on the right, from 8/10 of the width to the right edge
				// and from 7/20 to 13/20 of the height.
				v15.X		= location.X + width*8/10;
				v15.Y		= location.Y + height*7/20;
				v16.X		= location.X + width;
				v16.Y		= location.Y + height*7/20;
				v17.X		= location.X + width;
				v17.Y		= location.Y + height*13/20;
				v18.X		= location.X + width*8/10;
				v18.Y		= location.Y + height*13/20;
				v19.X		= location.X + width*7/10;
				v19.Y		= location.Y + height*17/20;
				v20.X		= location.X + width*7/10;
				v20.Y		= location.Y + height*9/10;
				v21.X		= location.X + width*13/20;
				v21.Y		= location.Y + height*9/10;
				v22.X		= location.X + width*13/20;
				v22.Y		= location.Y + height*17/20;
				v23.X		= location.X + width*7/20;
				v23.Y		= location.Y + height*17/20;
				v24.X		= location.X + width*7/20;
				v24.Y		= location.Y + height;
				v25.X		= location.X + width*5/20;
				v25.Y		= location.Y + height;
				v26.X		= location.X + width*5/20;
				v26.Y		= location.Y + height*17/20;
				v27.X		= location.X + width*2/10;
				v27.Y		= location.Y + height*17/20;
				v28.X		= location.X + width*2/10;
				v28.Y		= location.Y + height*9/10;
				v29.X		= location.X + width*3/20;
				v29.Y		= location.Y + height*9/10;
				v30.X		= location.X + width*3/20;
				v30.Y		= location.Y + height*17/20;
				v31.X		= location.X + width*1/20;
				v31.Y		= location.Y + height*7/10;
				v32.X		= location.X;
				v32.Y		= location.Y + height*7/10;
				// v33 to v36 are the ends of two interior verticals at 27/40 and 7/40 of the
				// width.
				v33.X		= location.X + width*27/40;
				v33.Y		= location.Y + height*1/10;
				v34.X		= location.X + width*27/40;
				v34.Y		= location.Y + height*9/10;
				v35.X		= location.X + width*7/40;
				v35.Y		= location.Y + height*1/10;
				v36.X		= location.X + width*7/40;
				v36.Y		= location.Y + height*9/10;

				Geometry2D.Line line1	= new Geometry2D.Line(v1, v2);
				Geometry2D.Line line2	= new Geometry2D.Line(v2, v3);
				Geometry2D.Line line3	= new Geometry2D.Line(v3, v4);
				Geometry2D.Line line4	= new Geometry2D.Line(v4, v5);
				Geometry2D.Line line5	= new Geometry2D.Line(v5, v6);
				Geometry2D.Line line6	= new Geometry2D.Line(v6, v7);
				Geometry2D.Line line7	= new Geometry2D.Line(v7, v8);
				Geometry2D.Line line8	= new Geometry2D.Line(v8, v9);
				Geometry2D.Line line9	= new Geometry2D.Line(v9, v10);
				Geometry2D.Line line10	= new Geometry2D.Line(v10, v11);
				Geometry2D.Line line11	= new Geometry2D.Line(v11, v12);
				Geometry2D.Line line12	= new Geometry2D.Line(v12, v13);
				Geometry2D.Line line13	= new Geometry2D.Line(v13, v14);
				Geometry2D.Line line14	= new Geometry2D.Line(v14, v15);
				Geometry2D.Line line15	= new Geometry2D.Line(v15, v16);
				Geometry2D.Line line16	= new Geometry2D.Line(v16, v17);
				Geometry2D.Line line17	= new Geometry2D.Line(v17, v18);
				Geometry2D.Line line18	= new Geometry2D.Line(v18, v19);
				Geometry2D.Line line19	= new Geometry2D.Line(v19, v20);
				Geometry2D.Line line20	= new Geometry2D.Line(v20, v21);
				Geometry2D.Line line21	= new Geometry2D.Line(v21, v22);
				Geometry2D.Line line22	= new Geometry2D.Line(v22, v23);
				Geometry2D.Line line23	= new Geometry2D.Line(v23, v24);
				Geometry2D.Line line24	= new Geometry2D.Line(v24, v25);
				Geometry2D.Line line25	= new Geometry2D.Line(v25, v26);
				Geometry2D.Line line26	= new Geometry2D.Line(v26, v27);
				Geometry2D.Line line27	= new Geometry2D.Line(v27, v28);
				Geometry2D.Line line28	= new Geometry2D.Line(v28, v29);
				Geometry2D.Line line29	= new Geometry2D.Line(v29, v30);
				Geometry2D.Line line30	= new Geometry2D.Line(v30, v31);
				Geometry2D.Line line31	= new Geometry2D.Line(v31, v32);
				Geometry2D.Line line32	= new Geometry2D.Line(v32, v1);
				Geometry2D.Line line33	= new Geometry2D.Line(v20, v13);
				Geometry2D.Line line34	= new Geometry2D.Line(v25, v8);
				Geometry2D.Line line35	= new Geometry2D.Line(v28, v5);
				Geometry2D.Line line36	= new Geometry2D.Line(v29, v4);
				Geometry2D.Line line37	= new Geometry2D.Line(v31, v2);
				Geometry2D.Line line38	= new Geometry2D.Line(v33, v34);
				Geometry2D.Line line39	= new Geometry2D.Line(v35, v36);

				// Lines 1 to 32 form one closed outline, v1 to v32 and back to v1, so it can be
				// filled. Lines 33 to 39 are interior details drawn on top of it.
				Geometry2D.Polyspline polyspline = new Geometry2D.Polyspline();
				polyspline.AddToTail( line1 );
				polyspline.AddToTail( line2 );
				polyspline.AddToTail( line3 );
				polyspline.AddToTail( line4 );
				polyspline.AddToTail( line5 );
				polyspline.AddToTail( line6 );
				polyspline.AddToTail( line7 );
				polyspline.AddToTail( line8 );
				polyspline.AddToTail( line9 );
				polyspline.AddToTail( line10 );
				polyspline.AddToTail( line11 );
				polyspline.AddToTail( line12 );
				polyspline.AddToTail( line13 );
				polyspline.AddToTail( line14 );
				polyspline.AddToTail( line15 );
				polyspline.AddToTail( line16 );
				polyspline.AddToTail( line17 );
				polyspline.AddToTail( line18 );
				polyspline.AddToTail( line19 );
				polyspline.AddToTail( line20 );
				polyspline.AddToTail( line21 );
				polyspline.AddToTail( line22 );
				polyspline.AddToTail( line23 );
				polyspline.AddToTail( line24 );
				polyspline.AddToTail( line25 );
				polyspline.AddToTail( line26 );
				polyspline.AddToTail( line27 );
				polyspline.AddToTail( line28 );
				polyspline.AddToTail( line29 );
				polyspline.AddToTail( line30 );
				polyspline.AddToTail( line31 );
				polyspline.AddToTail( line32 );

				// The figure must be closed before filling, otherwise the fill would not follow
				// the outline back to v1.
				polyspline.CloseFigure();

				// Spans 8/10 to the full width and 7/20 to 13/20 of the height, the same area as
				// v15 to v18.
				Rectangle2D drum_outline	= new Rectangle2D( 		 
					BoundingRectangle.Left + BoundingRectangle.Width*8/10, 
					BoundingRectangle.Top + BoundingRectangle.Height*7/20, 
					BoundingRectangle.Width*2/10, 
					BoundingRectangle.Height*3/10);

				// Spans 7/20 to 13/20 of the width and 3/20 to 17/20 of the height, matching v10,
				// v11, v22 and v23.
				Rectangle2D gear_outline	= new Rectangle2D( 		 
					BoundingRectangle.Left + BoundingRectangle.Width*7/20, 
					BoundingRectangle.Top + BoundingRectangle.Height*3/20, 
					BoundingRectangle.Width*3/10, 
					BoundingRectangle.Height*7/10);
									

				// Filled before the outline is drawn, so the outline stays visible.
				Rendering.FillGeometryPrimitive( engine, polyspline);
				Rendering.DrawGeometryPrimitive( engine, polyspline);
				
				// The interior lines are drawn after the fill so that they are not covered.
				Rendering.DrawGeometryPrimitive( engine, line33);
				Rendering.DrawGeometryPrimitive( engine, line34);
				Rendering.DrawGeometryPrimitive( engine, line35);
				Rendering.DrawGeometryPrimitive( engine, line36);
				Rendering.DrawGeometryPrimitive( engine, line37);
				Rendering.DrawGeometryPrimitive( engine, line38);
				Rendering.DrawGeometryPrimitive( engine, line39);
				// Only outlined, so the lines inside it stay visible.
				Rendering.DrawRectangle( engine,gear_outline);
				// The drum is filled after the body, so its rectangle covers the body outline
				// where they overlap.
				Rendering.FillGeometryPrimitive( engine, drum_outline);
				// Outlined after its fill, so the rectangle edge stays on top.
				Rendering.DrawRectangle( engine,drum_outline);

				MeasurementUnit drumRight		= new MeasurementUnit();
				MeasurementUnit drumLeft		= new MeasurementUnit();
				Point2D P1		= new Point2D();
				Point2D P2		= new Point2D();

				// The drum's right and left edges, the same x values as v16 and v15.
				drumRight			= location.X + width;
				drumLeft			= location.X + width*8/10;
				// Ten vertical screen lines are spaced across the drum width, which is 2/10 of the
				// total width. With a width of 2, the spacing is 0.04.
				MeasurementUnit column		= (drumRight - drumLeft)/10;

				// The thinner line style is disposed at the end of the block.
				using ( IxdaLio.DrariRix.Style matrixLine = new IxdaLio.DrariRix.Style())
				{
					IxdaLio.DrariRix.Measurement.MeasurementUnit size	= new IxdaLio.DrariRix.Measurement.MeasurementUnit(0.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Point);
					matrixLine.OutlineProperties.Weight = new LineWeight(size);
                    // The grid lines below are drawn with a 0.5 point weight instead of the
                    // element's outline weight.
                    engine.Graphics.SetStyle(matrixLine);


					// i runs from 0 to 9, so the line at i = 10 would fall on the drum's right
					// edge, which the rectangle already draws. With a width of 2, the lines fall
					// at 1.6, 1.64 and on up to 1.96 from the left.
					for (int i = 0; i < 10; i++)
					{
						P1.X = location.X + width*8/10 + column*i;
						// 3.5/10 and 6.5/10 equal 7/20 and 13/20, the top and bottom of the drum.
						P1.Y = location.Y + height*3.5/10;
						P2.X = location.X + width*8/10 + column*i;
						P2.Y = location.Y + height*6.5/10;
						Geometry2D.Line templine = new Geometry2D.Line(P1, P2);
						Rendering.DrawGeometryPrimitive( engine, templine );
					}

					// The horizontal spacing is derived from location.X plus fractions of the
					// height, not from location.Y. The two location.X terms cancel, leaving (0.65
					// − 0.35) × height / 10.
					MeasurementUnit row1		= location.X + height*0.65;
					// The first operand is 0.65 of the height and the second 0.35, so row is 0.03
					// of the height.
					MeasurementUnit row2		= location.X + height*3.5/10;
					MeasurementUnit row			= (row1 - row2)/10;

					// Ten horizontal lines start at the drum top. With a height of 2, row is 0.06,
					// and the lines fall at 0.70, 0.76 and on up to 1.24 below the top.
					for (int i = 0; i < 10; i++)
					{
						P1.X = location.X + width*8/10;
						P1.Y = location.Y + height*3.5/10 + row*i;
						P2.X = location.X + width;
						P2.Y = location.Y + height*3.5/10 + row*i;   
						Geometry2D.Line templine = new Geometry2D.Line(P1, P2);
						Rendering.DrawGeometryPrimitive( engine, templine );
					}
				}
			}
		}

		/// <summary>
		/// Draws the base class text first and then the equipment tag at its own position.
		/// </summary>
		protected override void DrawText ( IxdaLio.DrariRix.IRenderEngine engine )
		{
			// The base text is drawn before the tag, so the tag can appear on top of it.
			base.DrawText( engine );
			// A blank tag or a single space draws no label.
			if ( this.equipmentTag != "" && this.equipmentTag != " " )
			{
				RotateTag( engine);
			}

		}

		/// <summary>
		/// Draws equipmentTag centered on the tag location with a temporary style, under a saved
		/// and then restored graphics state.
		/// </summary>
		private void RotateTag (IxdaLio.DrariRix.IRenderEngine engine)
		{
			using ( IxdaLio.DrariRix.Style labelStyle = new IxdaLio.DrariRix.Style())
			{
				// Text is aligned to the top and near edge of the label rectangle.
				labelStyle.TextProperties.VerticalAlignment = VerticalAlignment.Top;
				labelStyle.TextProperties.HorizontalAlignment = StringAlignment.Near;
				labelStyle.OutlineProperties.Weight = LineWeight.Thin;

				// A new font is built from the element's font name, size and style, and it is
				// disposed after drawing.
				using(System.Drawing.Font font = new System.Drawing.Font( this.Style.TextProperties.Font.Name,
					this.Style.TextProperties.Font.Size,
					this.Style.TextProperties.Font.Style ))
				{

					labelStyle.TextProperties.Font = font;
					// Set before measuring, so MeasureString uses this label font.
					engine.Graphics.SetStyle( labelStyle );
					IRenderGraphics g = engine.Graphics;
					ParagraphText label = new ParagraphText("",Rectangle2D.Empty);
					label.Text = this.equipmentTag;
					// The measured size sets the label rectangle exactly around the text.
					Size2D size =  Rendering.MeasureString(engine, this.equipmentTag);
					// For example, a tag point at (5, 3) and a text size of 2 by 0.5 give a
					// rectangle from (4, 2.75) with width 2 and height 0.5.
					label.BoundingRectangle = new Rectangle2D(EquipmentTagControlPoint.X - size.Width/2, EquipmentTagControlPoint.Y - size.Height/2, size.Width, size.Height );
					// The rotation angle is zero, so the transform leaves the label where it is.
					Angle VA  = new Angle ( 0 , AngleUnitType.Degree);
					// The graphics state is saved before the transform is applied and restored
					// after drawing, so later elements are drawn without it.
					IRenderGraphicsState graphicsState	= g.SaveState();
					// The queue holds one rotation, which turns into the graphics transform.
					TransformOperationQueue opQueue		= new TransformOperationQueue();        
					Point2D rotationCenter = new Point2D();
					if ( label != null )
					{
						// The rotation center is the label's center converted to page coordinates,
						// the coordinates the graphics device draws in.
						rotationCenter		= CoordinateConverter.WorldToPage( this, label.BoundingRectangle.Center);
					}
					if ( label == null )
					{
						return;
					}
					opQueue.Enqueue(new TransformRotate( VA, rotationCenter ) );
					// The composite matrix is built in the graphics unit type, so it matches the
					// page coordinates.
					g.Transform				= opQueue.GetCompositeMatrix( g.UnitType );

					// The label box is outlined at 0.5 point.
					g.OutlineProperties.Weight	= new LineWeight( new MeasurementUnit(0.5, MeasurementUnitType.Point));
					// render the label in its new position and orientation
					CoordinateConverter.WorldToPage( this, label ).RenderFill( g );
					// The box outline is drawn after the text fill, so it frames the label.
					CoordinateConverter.WorldToPage( this, label.BoundingRectangle ).RenderOutline( g );
					//restore the prevoius state of the graphics device.
					g.RestoreState( graphicsState );

				}
			}
		}

		#endregion

		#endregion

		#region Xml

		/// XmlProcessUnit generates the XML parameter list of the process unit.
		public void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			// The list is created in the owner document of node and only appended to node at the
			// end.
			XmlElement parameters = node.OwnerDocument.CreateElement("ParameterList");
			CycadXml utility = new CycadXml();

			// Tag and type are plain nodes with no unit.
			utility.AppendXmlNode(parameters, "EquipmentTag", equipmentTag);
			// processType is written as it is stored in the field. It is only refreshed from the
			// type name when the ProcessType getter runs.
			utility.AppendXmlNode(parameters, "Type", processType);
	
			// Each value is written with its unit, as given by its unit object.
			utility.AppendXmlParameterNode(parameters, "Volume", Volume.Volume, Volume.Unit);
			utility.AppendXmlParameterNode(parameters, "Temperature", Temperature.Temperature, Temperature.Unit);
			utility.AppendXmlParameterNode(parameters, "Pressure", Pressure.Pressure, Pressure.Unit);

			// Enum values are written by name with an empty unit.
			utility.AppendXmlParameterNode(parameters, "Energy Balance", this.energyBalance.ToString(), "");
			utility.AppendXmlParameterNode(parameters, "Milling Model", this.millingModel.ToString(), "");

            // A fresh instance only serves to call the writer. The values written come from
            // this.evaporationRate.
            EvaporationRateAndUnit utilityEvar          = new EvaporationRateAndUnit();
            utilityEvar.XmlWriteEvaporation(this.evaporationRate, parameters);

            // The mill parameters write their own nodes into the same ParameterList.
            this.millParameters.XmlParameters(parameters);
			// The breakage list output depends on the milling model, so the model must be set
			// before this is written.
			this.breakageList.XMLWriteBreakageAndSelectionList(parameters, millingModel);

            // The energy-balance values go in their own child element inside ParameterList.
            // "Energy Balance" therefore appears twice in the output.
            XmlElement energyBalanceList		= parameters.OwnerDocument.CreateElement("EnergyBalanceList");
            // A new utility object is used for the child list, whose values come from the same
            // fields as above.
            utility								= new CycadXml();
            utility.AppendXmlParameterNode(energyBalanceList, "Energy Balance", this.energyBalance.ToString(), "");
            // The heat duty is written with its energy rate and unit.
            utility.AppendXmlParameterNode(energyBalanceList, "Heat Duty", this.heatTransferDuty.EnergyRate, this.heatTransferDuty.Unit);

            // As with the evaporation rate, the fresh objects only call the writers, with the
            // unit's own heat loss and shaft work passed in.
            EnergyLoss utilityHeatLoss = new EnergyLoss();
            utilityHeatLoss.XmlHeatLoss(this.heatloss, energyBalanceList);

			Shaftwork	utilityShaft	= new Shaftwork();
			utilityShaft.XmlShaftwork(this.shaftWork, energyBalanceList);

            // Appended after it is filled, so it follows the breakage list in ParameterList.
            parameters.AppendChild(energyBalanceList);

			// Reactions are the last child of ParameterList.
			this.reactionExtList.XmlWriteReactions(parameters);

			// node only changes here, after the whole list is built.
			node.AppendChild( parameters );

		}

		/// <summary>
		/// Write to the XML node the results after performing a simulation
		/// </summary>
		/// <param name="nodeP">An XmlNode that is the name space of the XML document</param>
		public void XmlProcessUnitResults(XmlNode nodeP)
		{
			// Only a ParameterList that is a direct child of nodeP is read.
			XmlNode pdcNode = nodeP.SelectSingleNode("ParameterList");

			// First level
			if( pdcNode != null )
			{
				// Each child is expected to hold Name, Value and Unit subnodes.
				XmlNodeList childNode = pdcNode.ChildNodes;
				if ( childNode != null)
				{
					for( int i = 0; i < childNode.Count; i++)
					{
						// Children whose Name matches none of the texts below are ignored.
						XmlNode c					= childNode.Item(i);
						XmlNode name				= c.SelectSingleNode("Name");
						XmlNode value				= c.SelectSingleNode("Value");
						XmlNode unit				= c.SelectSingleNode("Unit");
						// This is a plain if rather than else if, so a "Power Bond" entry is also
						// checked against the chain that follows. Each entry's Unit is taken from
						// its Unit text.
						if ( name != null && name.InnerText == "Power Bond" )
						{
							// Results are stored as the text from the XML, value and unit
							// separately.
							millParameters.MillResults.PowerProcess.Power		=	value.InnerText;
							millParameters.MillResults.PowerProcess.Unit         =	unit.InnerText;
						}
						if ( name != null && name.InnerText == "Power Gross" )
						{
							millParameters.MillResults.PowerGross.Power		=	value.InnerText;
							millParameters.MillResults.PowerGross.Unit         =	unit.InnerText;
						}
						else if ( name != null && name.InnerText == "Power Austin" )
						{
							// Each remaining name is matched in order, and the first match ends
							// the checks for this child.
							millParameters.MillResults.PowerAustin.Power		=	value.InnerText;
							millParameters.MillResults.PowerAustin.Unit         =	unit.InnerText;
						}
						else if ( name != null && name.InnerText == "Power Morrell" )
						{
							millParameters.MillResults.PowerMorrell.Power		=	value.InnerText;
							millParameters.MillResults.PowerMorrell.Unit         =	unit.InnerText;
						}
						else if ( name != null && name.InnerText == "Power Overfilling" )
						{
							millParameters.MillResults.PowerOverfilling.Power		=	value.InnerText;
							millParameters.MillResults.PowerOverfilling.Unit         =	unit.InnerText;
						}
						else if ( name != null && name.InnerText == "Diameter" )
						{
							// "Diameter" writes to the mill diameter input, not to MillResults.
							millParameters.MillDiameter.Length		=	value.InnerText;
							millParameters.MillDiameter.Unit         =	unit.InnerText;
						}
						else if ( name != null && name.InnerText == "Power Net" )
						{
							// Net, slurry, feed and product values go into their own MillResults
							// entries.
							millParameters.MillResults.PowerNet.Power		=	value.InnerText;
							millParameters.MillResults.PowerNet.Unit         =	unit.InnerText;
						}
						else if ( name != null && name.InnerText == "Power Slurry" )
						{
							millParameters.MillResults.PowerSlurry.Power		=	value.InnerText;
							millParameters.MillResults.PowerSlurry.Unit         =	unit.InnerText;
						}
                        else if (name != null && name.InnerText == "Feed D80")
                        {
                            millParameters.MillResults.FeedD80.Length = value.InnerText;
                            millParameters.MillResults.FeedD80.Unit = unit.InnerText;
                        }
                        else if (name != null && name.InnerText == "Product D80")
                        {
                            millParameters.MillResults.ProductD80.Length = value.InnerText;
                            millParameters.MillResults.ProductD80.Unit = unit.InnerText;
                        }
                        else if (name != null && name.InnerText == "Specific Energy Gross")
                        {
                            // Specific energy and work index are stored as text like the power
                            // results.
                            millParameters.MillResults.GrossSpecificEnergy.SpecificEnergy = value.InnerText;
                            millParameters.MillResults.GrossSpecificEnergy.Unit = unit.InnerText;
                        }
                        else if (name != null && name.InnerText == "Operating Work Index")
                        {
                            millParameters.MillResults.OperatingWorkIndex.WorkIndex = value.InnerText;
                            millParameters.MillResults.OperatingWorkIndex.Unit = unit.InnerText;
                        }
                        else if (name != null && name.InnerText == "Mill Load")
                        {
							// "Mill Load" writes to the mill load input, not to MillResults.
							millParameters.MillLoad.Mass = value.InnerText;
							millParameters.MillLoad.Unit = unit.InnerText;
                        }
					}
				}
			}

			// Breakage results are only looked for inside ParameterList. A missing ParameterList
			// skips them.
			XmlNode bpNode = pdcNode != null ? pdcNode.SelectSingleNode("BreakageParameterList") : null;
			if( bpNode != null )
			{
				// Each child of BreakageParameterList is one breakage function with its own Name.
				XmlNodeList childNode = bpNode.ChildNodes;
				if ( childNode != null)
				{
					// Holds the current child for both checks below.
					XmlNode c = null;

					for( int i = 0; i < childNode.Count; i++)
					{
						c							= childNode.Item(i);
						XmlNode name				= c.SelectSingleNode("Name");
						// The child named "Overall" updates the overall function, and every other
						// name is handled by the next check.
						if ( name != null && name.InnerText == "Overall" )
						{
							XmlNodeList bcNode		= c.ChildNodes;
							if ( bcNode != null )
							{
								for( int j = 0; j < bcNode.Count; j++)
								{
									XmlNode c1						= bcNode.Item( j );
									XmlNode bname				= c1.SelectSingleNode("Name");
									XmlNode bvalue				= c1.SelectSingleNode("Value");
									// Only the "S1" entry is read, and other parameter names are
									// ignored.
									if ( bname  != null && bname.InnerText == "S1" )
									{
										
										BreakageOverall.ParameterS	=	bvalue.InnerText;
									}
								}
							}
						}

						// Every named child that is not "Overall" sets a function chosen by the
						// child's position.
						if ( name != null && name.InnerText != "Overall" )
						{
							XmlNodeList bcNode		= c.ChildNodes;
							if ( bcNode != null )
							{
								for( int j = 0; j < bcNode.Count; j++)
								{
									XmlNode c2							= bcNode.Item(j);
									XmlNode bname				= c2.SelectSingleNode("Name");
									XmlNode bvalue				= c2.SelectSingleNode("Value");
									if ( bname != null &&bname.InnerText == "S1" )
									{
										
										// The child's position i is used as the index into
										// BreakageFunctions. This assumes the children are in the
										// same order as the list, with "Overall" counted among
										// them.
										this.BreakageList.BreakageFunctions[i].ParameterS  =	bvalue.InnerText;
									}
								}
							}
						
						}
						
					}
				}
			}
		}


		#endregion

		#region Tables methods
		/// <summary>
		/// This method generates a list of the equipment of the flowsheet, with his main characteristics
		/// </summary>
		/// <param name="row">Actual row</param>
		/// <param name="col">Actual column</param>
		/// <param name="shv">Type of the sheet</param>
		/// <returns>A new row position.</returns>
		public int EquipmentList( int row, int col, FarPoint.Win.Spread.SheetView shv )
		{
			int	I	= col;								// First column
			int	J	= row;								// First row

			// One column after the starting column is skipped before the equipment type is
			// written.
			I++;

			// An empty equipment type is permanently replaced by the process type. The element is
			// changed as a side effect of filling the sheet.
			if(equipmentType == "")
				equipmentType					= processType;

			// Each write is followed by I++ so that the next value goes in the next column.
			shv.Cells[J, I].Text			= equipmentType;			I++;

			// One more column is skipped after the equipment type.
			I++;

			// Temperature and pressure are written as "value, unit".
			shv.Cells[J, I].Text			= this.Temperature.Temperature + ", " + this.Temperature.Unit;	I++;
			shv.Cells[J, I].Text			= this.Pressure.Pressure + ", " + this.Pressure.Unit;	I++;
			// Both volumes come from the flow helper, formatted with two decimals.
			shv.Cells[J, I].Text			= VolumeToUnit();							I++;
			shv.Cells[J, I].Text			= this.VolumeDesignToUnit();				I++;
			// No I++ follows here. The I++ below moves past this cell.
			shv.Cells[J, I].Text			= this.materialsOfConstruction.ToString();

			double	massIn			= 0;
			double	massOut			= 0;				

			// One number format with four decimals is shared by the three mass cells.
			FarPoint.Win.Spread.CellType.NumberCellType cell = new FarPoint.Win.Spread.CellType.NumberCellType();
			cell.DecimalPlaces					= 4;											

			I++;

			// The mass into the unit is kept in massIn for the balance cell.
			massIn						= MassToUnit();
			shv.Cells[J, I].Value			= MassToUnit();
			shv.Cells[J, I].CellType		= cell;						I++;
			
			// The mass out of the unit is written from the stored value.
			massOut						= MassFromUnit();
			shv.Cells[J, I].Value			= massOut;
			shv.Cells[J, I].CellType		= cell;						I++;

			// This cell holds mass out minus mass in. For example, 10.5 − 10.0 gives 0.5000 at
			// four decimal places.
			shv.Cells[J, I].Value			= massOut - massIn;
			shv.Cells[J, I].CellType		= cell;						I++;

			// Heat duty is written as "value unit", with a space instead of a comma.
			shv.Cells[J, I].Text			= heatTransferDuty.EnergyRate + " " + heatTransferDuty.Unit;

			// The row that was passed in is returned unchanged. The caller has to advance to the
			// next row itself.
			return( J );
		}

		/// <summary>
		/// Creates a flow helper for each call and asks it for the mass entering this unit.
		/// </summary>
		private double MassToUnit()
			{
				MassAndEnergyFlowsProcessUnit M = new MassAndEnergyFlowsProcessUnit();
			return (M.MassToUnit(this));
		}
		 
		/// <summary>
		/// Creates a flow helper for each call and asks it for the mass leaving this unit.
		/// </summary>
		private double MassFromUnit()
		{
			MassAndEnergyFlowsProcessUnit M = new MassAndEnergyFlowsProcessUnit();
			return (M.MassFromUnit(this));
		}

		/// <summary>
		/// Formats the unit's volume with two decimals and the stream volume unit.
		/// </summary>
		private string VolumeToUnit()
		{
			MassAndEnergyFlowsProcessUnit M = new MassAndEnergyFlowsProcessUnit();

			int			decimalPlaces		= 2;
			// Builds "{0:f2}", so a value of 3.14159 becomes "3.14".
			string		format				= "{0:f" + decimalPlaces.ToString() + "}";
			double		Value				= M.VolumeToUnit(this);
			// The unit text is taken from the helper and appended after ", ".
			string		Unit				= M.ProcessStreamVolumeUnits();

			return (String.Format(format, Value) + ", " + Unit); 
		}

		/// <summary>
		/// Same formatting as VolumeToUnit, but for the design volume.
		/// </summary>
		private string VolumeDesignToUnit()
		{
			MassAndEnergyFlowsProcessUnit M = new MassAndEnergyFlowsProcessUnit();

			int			decimalPlaces		= 2;
			string		format				= "{0:f" + decimalPlaces.ToString() + "}";
			// The design volume comes from the helper's VolumeDesignToUnit.
			double		Value				= M.VolumeDesignToUnit(this);
			string		Unit				= M.ProcessStreamVolumeUnits();

			return (String.Format(format, Value) + ", " + Unit); 
		}

		/// <summary>
		/// Generates a list of the equipment of the flowsheet, with criterias applied
		/// </summary>
		/// <param name="Row">Actual row</param>
		/// <param name="pdc">Type of the sheet</param>
		/// <returns>A new row position.</returns>
		public int ProcessDesignCriteria(int Row, FarPoint.Win.Spread.SheetView pdc)
		{
			// This unit adds no design-criteria content and only moves on by one row.
			return(Row + 1);
		}

		#endregion
		#region Dialogs

		/// <summary>
		/// Indicates if the unit can be edited with editor or not
		/// </summary>
		/// <returns>A boolean that indicate if the unit can be edited</returns>
		public override bool CanEditText()
		{
			// Always false, so this element's text cannot be edited in place.
			return (false);
		} 

		#endregion
	}
}
