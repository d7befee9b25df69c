/*
 * Models a screen process unit as a two-dimensional diagram element. It draws itself either as a
 * labelled block or as a five-sided outline, and it holds the unit's process data: reactions,
 * partition curves, operating conditions, oversize moisture and fraction, and energy-balance
 * values. That data is persisted through a versioned structured archive whose read order mirrors
 * the write order. A yellow control point lets the user drag the equipment-tag label, whose
 * position is kept as a location plus an offset from the bounding-box centre so that it follows
 * the unit when the unit moves. The same data is exported as an XML parameter list and as rows of
 * two spreadsheet sheets.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms.Design;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace DorvoTec1
{
	/// <summary>
	/// Besides the drawing members, the class exposes itself through the screen, process-unit,
	/// reactor, design-point and evaporation-rate interfaces; most members are property wrappers
	/// that raise changing and changed events around a field update.
	/// </summary>
	[Serializable]
	[CustomElementType("Screen", "Alex Vermeulen", "Deprecated")]
	[Description("Screen")]
	[CycadElement("Process Unit")]
	[TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	public class Screen1 : Custom2DElement, IScreen, IProcessUnit, IReactor, IDesignPointContainer, IProcessUnitResults, IEvaporationRate
	{
		/// <summary>
		/// Chooses between the two branches of DrawShape; it is read back only from files whose
		/// version is above 1.0.0.1.
		/// </summary>
		private bool drawAsBlock;
		/// <summary>
		/// Reached only through ReactionSingle; it is neither serialized nor cloned.
		/// </summary>
		private Reaction reactionSingle;
		/// <summary>
		/// Built in both constructors with this element as owner; it is not written to the archive.
		/// </summary>
		private ConnectionPointCollection designPoints;
		/// <summary>
		/// Created lazily by BuildControlPoints and then identified by reference in every
		/// element-point callback.
		/// </summary>
		private ControlPoint pTagControlPoint;
		/// <summary>
		/// Offset of the tag label from the bounding-box centre; OnSizePositionChanged adds it to
		/// the centre to rebuild pTagControlPointLocation.
		/// </summary>
		private Point2D pTagControlPointOffset;
		private bool active = true;
		/// <summary>
		/// These two strings are fixed display values; the property grid attaches the reaction and
		/// parameter editors to them through the Reactions and Parameters properties.
		/// </summary>
		private string reactions = "Reactions";
		private string parameters = "Parameters";
		/// <summary>
		/// Written as a count followed by each curve, and read back only from files whose version
		/// is above 1.0.0.3.
		/// </summary>
		private ArrayList partitionCurves = new ArrayList();
		private PartitionCurve partitionOverall = new PartitionCurve();
		private ArrayList reactionList = new ArrayList();
		private ReactionExtList reactionExtList = new ReactionExtList();
		private ArrayList componentsList = new ArrayList();
		private ArrayList selectedList = new ArrayList();
		private PowerAndUnit motorPower = new PowerAndUnit();
		private AreaAndUnit area = new AreaAndUnit();
		private TemperatureAndUnit temperature = new TemperatureAndUnit();
		private PressureAndUnit pressure = new PressureAndUnit();
		/// <summary>
		/// Enum fields such as this one are stored as their integer values, so renumbering the enum
		/// changes the meaning of existing files.
		/// </summary>
		private eEnergyBalance energyBalance = eEnergyBalance.Isothermal;
		private EvaporationRateAndUnit evaporationRate = new EvaporationRateAndUnit();
		private eReactorModel reactorModel = eReactorModel.Conversion;
		private eScreenModel screenModel = eScreenModel.SplitFraction;
		private EnergyRateAndUnit heatTransferDuty = new EnergyRateAndUnit();
		private eVesselMaterialsOfConstruction materialsOfConstruction = eVesselMaterialsOfConstruction.CarbonSteel;
		private EnergyLoss heatloss = new EnergyLoss();
		private ValueAndPercentage overSizeMoisture = new ValueAndPercentage();
		private ValueAndPercentage overSizeFraction = new ValueAndPercentage();
		private Shaftwork shaftWork = new Shaftwork();
		private Style style = new Style();
		/// <summary>
		/// The four connection points are attached to the element only once, in OnAddToDiagram, and
		/// PositionConnectionPoints adjusts the two outlets.
		/// </summary>
		private ConnectionPoint input1 = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.TopLeft, "Inlet");
		private ConnectionPoint output1 = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.TopRight, "Oversize");
		private ConnectionPoint output2 = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.BottomRight, "Undersize");
		/// <summary>
		/// Added to ConnectionPoints as a ConnectionPoint; OnAddToDiagram also hands it this unit's
		/// components list.
		/// </summary>
		private DesignPoint designpt = new DesignPoint(ConnectionPointType.Input, ElementPointPositionType.Center, "Design Point");
		/// <summary>
		/// Starts at -1; the setter changes it without raising change events.
		/// </summary>
		private int processUnitID = -1;
		private string processType = "";
		private string equipmentTag = "";
		private string equipmentDescription = "";
		private string equipmentType = "";
		private eDesignMode designMode = eDesignMode.Simulation;
		/// <summary>
		/// Initial tag position of 0.5 cm by 0.5 cm in element space, before any drag or load
		/// replaces it.
		/// </summary>
		private Point2D pTagControlPointLocation = new Point2D(0.5, 0.5, MeasurementUnitType.Centimeter);
		private int numberOf = 1;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public Screen1()
		{
			// Gives a new screen a 0.75-point outline; the serialization constructor does not set
			// this.
			MeasurementUnit lineWeight = new MeasurementUnit(0.75, MeasurementUnitType.Point);
			Style.OutlineProperties.Weight = new LineWeight(lineWeight);
			designPoints = new ConnectionPointCollection(this);
		}

		/// <summary>
		///  Serialization Constructor
		/// </summary>
		/// <param name="archive"></param>
		[Description("Constructor.")]
		protected Screen1( StructuredDeserializationArchive archive ) : base( archive )
		{
			// The deserialization path does not run the default constructor, so the design-point
			// collection must be created here as well.
			designPoints = new ConnectionPointCollection(this);
		}

		/// <summary>
		/// Writes a structured serialization of the object info part for this element to the archive.
		/// </summary>
		/// <param name="archive">The archive to write the object info part to.</param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
		{
			// The base part is written first because DeserializeObjectInfo reads the base part
			// first; the two sides must stay in the same order.
			base.SerializeObjectInfo( archive );

			archive.WriteVersion(2,0,0,5);

			// The archive is sequential: every value below must be read in exactly this order, and
			// new fields belong after active.
			archive.WriteObject(reactionExtList);
			archive.WriteObject(area);
			archive.WriteObject(motorPower);
			archive.WriteObject(temperature);
			archive.WriteObject(pressure);
			// Enums are written as integers and cast back on read.
			archive.Write((int) energyBalance);
			archive.Write((int) reactorModel);
			archive.Write((int) designMode);
			archive.Write(processUnitID);
			archive.Write(equipmentTag);
			archive.Write(equipmentDescription);
			archive.Write(processType);
			archive.WriteObject(heatTransferDuty);
			archive.WriteObject(evaporationRate);
			archive.Write((int) materialsOfConstruction);
			archive.WriteObject(designpt);
			// Only the tag location is stored; the offset is rebuilt from it on load.
			DomSerializationHelper.WritePoint2D(archive, pTagControlPointLocation);
			archive.Write((int) screenModel);
			archive.WriteObject(heatloss);
			archive.WriteObject(overSizeMoisture);
			archive.WriteObject(overSizeFraction);
			archive.Write(numberOf);
			archive.Write(drawAsBlock);
			archive.Write(equipmentType);
			// The count comes before the curves so that the reader knows how many objects follow,
			// including zero.
			archive.Write(partitionCurves.Count);
			for (int i = 0; i < partitionCurves.Count; i++)
			{
				archive.WriteObject(partitionCurves[i]);
			}
			archive.WriteObject(partitionOverall);
			// Written last because it is the field read only for versions above 1.0.0.4.
			archive.Write(active);
		}
		/// <summary>
		/// Reads a structured serialization of the object info part for this element from the archive.
		/// </summary>
		/// <param name="archive">The archive to read the object info part from.</param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
		{
			base.DeserializeObjectInfo( archive );
			// The returned value is the file's version packed as an integer, comparable with
			// DottedVersion.BuildVersion results.
			int version = (int) archive.ReadVersion(2,0,0,5);
			if (version < DottedVersion.BuildVersion(2,0,0,0)) //original reaction
			{
				int numberOfReactions = archive.ReadInt32();
				for (int i = 0; i < numberOfReactions; i++)
				{
					// The as cast yields null for a stored object of another type, and that null
					// is still added to the list.
					reactionExtList.ReactionList.Add( archive.ReadObject() as Reaction );
				}
			}
			else
				reactionExtList = archive.ReadObject() as ReactionExtList;
			// The fields from area through overSizeFraction are read unconditionally, so every
			// supported file version must contain them in this order.
			area =  ( archive.ReadObject() as AreaAndUnit);
			motorPower =  ( archive.ReadObject() as PowerAndUnit);
			temperature =  ( archive.ReadObject() as TemperatureAndUnit);
			pressure =  ( archive.ReadObject() as PressureAndUnit);
			energyBalance = ((eEnergyBalance) archive.ReadInt32());
			reactorModel = ((eReactorModel) archive.ReadInt32());
			designMode = ((eDesignMode) archive.ReadInt32());
			processUnitID = archive.ReadInt32();
			equipmentTag = archive.ReadString();
			equipmentDescription = archive.ReadString();
			processType = archive.ReadString();
			heatTransferDuty = ( archive.ReadObject() as EnergyRateAndUnit);
			evaporationRate =  ( archive.ReadObject() as EvaporationRateAndUnit);
			materialsOfConstruction = ((eVesselMaterialsOfConstruction) archive.ReadInt32());
			designpt =  ( archive.ReadObject() as DesignPoint);
			pTagControlPointLocation= DomSerializationHelper.ReadPoint2D(archive);
			// The offset is not stored; it is taken from the stored tag location.
			pTagControlPointOffset = new Point2D(pTagControlPointLocation.X - BoundingRectangle.Center.X, pTagControlPointLocation.Y - BoundingRectangle.Center.Y);
			screenModel = ( (eScreenModel) archive.ReadInt32());
			heatloss = archive.ReadObject() as EnergyLoss;
			overSizeMoisture = ( archive.ReadObject() as ValueAndPercentage);
			overSizeFraction = ( archive.ReadObject() as ValueAndPercentage);
			if (version > DottedVersion.BuildVersion(1,0,0,0))
			{
				numberOf = archive.ReadInt32();
			}
			if (version > DottedVersion.BuildVersion(1,0,0,1))
			{
				drawAsBlock = archive.ReadBoolean();
			}
			if (version > DottedVersion.BuildVersion(1,0,0,2))
			{
				equipmentType = archive.ReadString();
			}
			if (version > DottedVersion.BuildVersion(1,0,0,3))
			{
				int count = archive.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					// Appends to the existing list instead of replacing it, so the loaded curves
					// follow any already present.
					partitionCurves.Add(archive.ReadObject() as PartitionCurve);
				}
				partitionOverall = archive.ReadObject() as PartitionCurve;
			}
			if (version > DottedVersion.BuildVersion(1,0,0,4))
			{
				active = archive.ReadBoolean();
			}
		}

		/// <summary>
		/// Clones internal objects.
		/// </summary>
		/// <param name="shallowCopy">The shallow copy.</param>
		/// <param name="resetNontransferableData">if set to <c>true</c> [reset nontransferable data].</param>
		protected override void CloneInternals(  BaseObject shallowCopy, bool resetNontransferableData )
		{
			// The base clone runs first; the fields below are then set on the copy.
			base.CloneInternals( shallowCopy, resetNontransferableData );

			// When the copy is not a Screen1, none of this class's fields are set on it.
			if( !(shallowCopy is Screen1) )
				return;

			(shallowCopy as Screen1).ReactionList = (ReactionExtList) ReactionList.Clone();

			(shallowCopy as Screen1).Area = (AreaAndUnit) Area.Clone();
			(shallowCopy as Screen1).MotorPower = (PowerAndUnit) MotorPower.Clone();
			(shallowCopy as Screen1).Temperature = (TemperatureAndUnit) Temperature.Clone();
			(shallowCopy as Screen1).Pressure = (PressureAndUnit) Pressure.Clone();
			(shallowCopy as Screen1).EnergyBalance = energyBalance;
			(shallowCopy as Screen1).reactorModel = reactorModel;
			(shallowCopy as Screen1).designMode = designMode;
			(shallowCopy as Screen1).equipmentTag = equipmentTag;
			(shallowCopy as Screen1).equipmentDescription = equipmentDescription;
			(shallowCopy as Screen1).ProcessType = processType;
			(shallowCopy as Screen1).heatTransferDuty = (EnergyRateAndUnit) heatTransferDuty.Clone();
			(shallowCopy as Screen1).Style = (Style) Style.Clone();
			(shallowCopy as Screen1).screenModel = screenModel;
			(shallowCopy as Screen1).heatloss = (EnergyLoss) heatloss.Clone();
			(shallowCopy as Screen1).EquipmentType = equipmentType;
			(shallowCopy as Screen1).pTagControlPointLocation = pTagControlPointLocation;
			(shallowCopy as Screen1).pTagControlPointOffset = pTagControlPointOffset;
		}

		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				// FriendlyTypeName and Description both return the same fixed text regardless of
				// instance state.
				return "Screen";
			}
		}
		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "Screen";
			}
		}

		/// <summary>
		/// The text to be displayed as the upper text of the element.
		/// </summary>
		[Category("Appearance")]
		[Description("Text description that is drawn when the unit is drawn as a block.")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[CycadElement()]
		public new string Text
		{
			get
			{
				return base.Text;
			}

			set
			{
				// Nothing happens when the value is unchanged; otherwise the changing event, the
				// update, the repaint and the changed event run in that order.
				if(base.Text != value)
				{
					RaisePropertyChangingEvent("Text", false);
					base.Text = value;
					Invalidate();
					RaisePropertyChangedEvent("Text", false);
				}
			}
		}

		/// <summary>
		/// Determines if the unit is to be drawn as a block, used when the drawing type is a 
		/// Block Flow Diagram
		/// </summary>
		/// 
		[Category("Appearance")]
		[Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram")]
		[CycadElement]
		public bool DrawAsBlock
		{
			get
			{
				return drawAsBlock;
			}
			set
			{
				// A change swaps the shape DrawShape produces, so the element is repainted.
				if (drawAsBlock != value)
				{
				  RaisePropertyChangingEvent("DrawAsBlock");
				  drawAsBlock = value;
				  Invalidate(); 
				  RaisePropertyChangedEvent("DrawAsBlock");
				} 
			}
		}

/// <summary>
		/// Determines of the whole element is visible or invisible.
		/// </summary>
		[Category("Appearance")]
		[Description("Visibility")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[CycadElement()]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}

			set
			{
				if (base.Visible != value)
				{
				  RaisePropertyChangingEvent("Visible", false);
				  base.Visible = value;
				  Invalidate(); 
				  RaisePropertyChangedEvent("Visible", false);
				} 
			}
		}

		[Category("Appearance")]
		[Description("Style")]
		[CycadElement()]
		public new Style Style
		{
			get
			{
				return base.Style;
			}
			set
			{
				// The comparison goes through this property's getter, which returns base.Style.
				if (Style != value)
				{
					RaisePropertyChangingEvent("Style", true);
					base.Style = value;
					Invalidate(); 
					RaisePropertyChangedEvent("Style", true);
				} 
			}
		}

		[Category("Appearance")]
		[Description("Size")]
		[CycadElement()]
		public new Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				if (base.Size != value)
				{
					RaisePropertyChangingEvent("Size", false);
					base.Size = value;
					Invalidate(); 
					RaisePropertyChangedEvent("Size", false);
				} 
			}
		}

		[Category("Appearance")]
		[Description("Opacity")]
		[CycadElement()]
		public new float Opacity
		{
			get
			{
				return base.Opacity;
			}
			set
			{
				if (base.Opacity != value)
				{
					RaisePropertyChangingEvent("Opacity", false);
					base.Opacity = value;
					Invalidate(); 
					RaisePropertyChangedEvent("Opacity", false);
				} 
			}
		}
		[Category("Appearance")]
		[Description("Pinpoint")]
		[CycadElement()]
		public new ElementPinPoint PinPoint
		{
			get
			{
				return base.PinPoint;
			}
			set
			{
				if (base.PinPoint != value)
				{
					// The events carry the name "Pinpoint", so listeners see that spelling rather
					// than the property name.
					RaisePropertyChangingEvent("Pinpoint", false);
					base.PinPoint = value;
					Invalidate(); 
					RaisePropertyChangedEvent("Pinpoint", false);
				} 
			}
		}

		/// <summary>
		/// The connection points of the two-dimensional element.
		/// </summary>
		[Category("Process Unit")]
		[Description("Connection points for the connection of input and output streams to the unit")]
		[CycadElement()]
		public new ConnectionPointCollection ConnectionPoints
		{
			get
			{
				// Read-only; OnAddToDiagram fills it with the inlet, the two outlets and the
				// design point.
				return base.ConnectionPoints;
			}
		}
		/// <summary>
		/// Gets or sets the NumberOf property.
		/// </summary>
		/// 
		[CycadElement()]
		[Category("Process Unit")]
		[Description("The number of pieces of equipment that is represented by this symbol.")]
		public int NumberOf
		{
			get
			{
				return numberOf;
			}
			set
			{
				// The events are raised on every set, even when the value is the same, and the
				// value is stored without a range check.
				RaisePropertyChangingEvent("NumberOf", false);
				numberOf = value;
				RaisePropertyChangedEvent("NumberOf", false);
			}
		}

		
		[Browsable(false)]
		public DesignPoint DesignPoint
		{
			get 
			{
				return designpt;
			}
			set
			{
				// Replaces the design point without raising change events or repainting.
				if(designpt != value)
					designpt = value;
			}
		}

		[Category("Process Unit")]
		[CycadElement()]
		public ConnectionPointCollection DesignPoints
		{
			get
			{
				return designPoints;
			}
			set
			{
				if (designPoints != value)
					designPoints = value;
			}
		}
		
		
		[Browsable(false)]
		public System.Collections.ArrayList ComponentsList
		{
			get 
			{
				return componentsList;
			} 
			set
			{
				// OnAddToDiagram passes the current list to designpt, so a list assigned after
				// that is not passed on until the next OnAddToDiagram.
				componentsList = value;
			}
		}

		/// <summary>
		/// Gets or sets the selected list.
		/// </summary>
		/// 
		[Browsable(false)]
		public System.Collections.ArrayList SelectedList
		{
			get 
			{
				// Both branches return the field's current value, whether or not it is null.
				if (selectedList != null)
				{
					return selectedList;
				} 
				return null;
			} 
			set
			{
				if (selectedList != value)
				{
					// The change events for this list use the name "Selected".
					RaisePropertyChangingEvent("Selected", true);
					selectedList = value;
					RaisePropertyChangedEvent("Selected", true);
				} 
			}
		}

		/// <summary>
		/// Active: Validity of the unit for calculation
		/// </summary>
		/// 
		[Description("Set whether the unit is to be calculated.")]
		[CycadElement()]
		[Category("Calculation")]
		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				if (active != value)
				{
					// Active is serialized last and is read back only from files whose version is
					// above 1.0.0.4.
					RaisePropertyChangingEvent("Active");
					active = value;
					RaisePropertyChangedEvent("Active");
				}
			}
		}
		[Category("Process Unit")]
		[ReadOnly(true)]
		[Description("The ProcessUnitID value, which is set automatically")]
		[CycadElement()]
		public int ProcessUnitID
		{
			get
			{
				return processUnitID;
			}
			set
			{
				// Changed silently, without change events or a repaint.
				if (processUnitID != value)
				{
				  processUnitID = value;
				}
			}
		}

		[Category("Process Unit")]
		[Description("Gets or sets the Process Type.")]
		[CycadElement()]
		public string ProcessType
		{
			get 
			{ 
				// Derives the process type from the runtime type name by taking the segment after
				// the first dot, so "DorvoTec1.Screen1" yields "Screen1". The getter
				// overwrites any value given to the setter, and a type name without a dot would
				// make typeWords[1] throw.
				string typeName = this.ToString();
				string[] typeWords = new string[2]{"",""};
				typeWords = typeName.Split('.');
				processType =typeWords[1];
				return processType; 
			}
			set 
			{
				if (processType != value)
				{
					processType  = value;
				}
			}
		}

		[Category("Process Unit")]
		[Description("The equipment number or tag.")]
		[CycadElement()]
		[Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor),typeof(UITypeEditor))]
		public string EquipmentTag
		{
			get
			{
				return equipmentTag;
			}
			set
			{
				// Only a repaint is requested, because DrawText draws the tag; no property change
				// events are raised.
				if (equipmentTag != value)
				{
					equipmentTag = value;
					Invalidate();
				}
			}
		}

		[Category("Process Unit")]
		[Description("A description of the equipment.")]
		[CycadElement()]
		[Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor),typeof(UITypeEditor))]
		public string EquipmentDescription
		{
			get
			{
				return equipmentDescription;
			}
			set
			{
				if (equipmentDescription != value)
				{
					equipmentDescription = value;
					Invalidate();
				}
			}
		}
		[Category("Process Unit")]
		[Description("The type, model or additional name of the equipment.")]
		[CycadElement()]
		[Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor),typeof(UITypeEditor))]
		public string EquipmentType
		{
			get
			{
				return equipmentType;
			}
			set
			{
				if (equipmentType != value)
				{
					equipmentType = value;
					Invalidate();
				}
			}
		}

		[Category("Reactions")]
		[Description("The type of reactor model to be used.")]
		public eReactorModel ReactorModel
		{
			get
			{
				return reactorModel;
			}
			set
			{
				// Stored silently; it is serialized and cloned, but nothing else in this class
				// reads it.
				if (reactorModel != value)
				{
					reactorModel = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the position of the TagControlPoint.
		/// </summary>
		[ReadOnly(true)]
		[Category("Process Unit")]
		[Description("Position of the TagControlPoint")]
		public Point2D EquipmentTagControlPoint
		{
			get
			{
				// The stored location is in untransformed element space. The getter applies the
				// element transform and the setter inverts it, so setting the value just read
				// leaves the location unchanged and raises no events.
				return GetTransformedPoint(this.pTagControlPointLocation);
			}
			set
			{
				Point2D invertedPoint = GetInvertedPoint(value);
				if (this.pTagControlPointLocation != invertedPoint)
				{
					RaisePropertyChangingEvent("pTagControlPoint");
					// The tag location is treated as geometry, so the size and position events
					// wrap the update inside the property events.
					RaiseSizePositionChangingEvent();
					this.pTagControlPointLocation = invertedPoint;
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("pTagControlPoint");
				}
			}
		}
        /// <summary>
        /// Builds the control points.
        /// </summary>
        /// <returns></returns>
		protected override ControlPointCollection BuildControlPoints()
		{
			// The tag control point is created once and reused, and is added to each rebuilt
			// collection so the yellow handle stays present.
			ControlPointCollection controlPoints = base.BuildControlPoints();
			if (pTagControlPoint == null)
			{
				// Custom position with an empty offset; its location is supplied by
				// GetElementPointLocationCallback instead.
				pTagControlPoint = new ControlPoint(ElementPointPositionType.Custom, Point2DExtended.Empty);
				pTagControlPoint.FillColor = Color.Yellow;
			}
			// Added to every rebuilt collection, so the same handle object appears each time.
			controlPoints.Add(pTagControlPoint);
			return controlPoints;
		}

        /// <summary>
        /// Gets the element point callback supported.
        /// </summary>
        /// <param name="elementPoint">The element point.</param>
        /// <returns></returns>
		public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)
		{
			// Compared by reference, so only the tag handle is taken over here; every other point
			// falls to the base.
			if (elementPoint == this.pTagControlPoint)
			{
				return true;
			}
			return base.GetElementPointCallbackSupported(elementPoint);
		}

        /// <summary>
        /// Gets the element point location callback.
        /// </summary>
        /// <param name="elementPoint">The element point.</param>
        /// <returns></returns>
		public override Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
		{
			if (elementPoint == this.pTagControlPoint)
			{
				// Returns the stored untransformed location, the same value that DrawText recovers
				// with GetInvertedPoint.
				return this.pTagControlPointLocation;
			}
			return base.GetElementPointLocationCallback(elementPoint);
		}

        /// <summary>
        /// Determines whether this instance [can move element point callback] the specified element point.
        /// </summary>
        /// <param name="elementPoint">The element point.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="allowAdjustingOffset">if set to <c>true</c> [allow adjusting offset].</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can move element point callback] the specified element point; otherwise, <c>false</c>.
        /// </returns>
		public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
		{
			// Allows every point to move and never adjusts the requested offset.
			return true;
		}

        /// <summary>
        /// Moves the element point callback.
        /// </summary>
        /// <param name="elementPoint">The element point.</param>
        /// <param name="offset">The offset.</param>
		public override void MoveElementPointCallback(ElementPoint elementPoint, Size2D offset)
		{
			// Only the tag handle is moved here; for any other point the method does nothing and
			// does not call the base.
			if (elementPoint == this.pTagControlPoint)
			{
				// Reads the tag in transformed coordinates and shifts it by the drag offset.
				Point2D tagPoint = EquipmentTagControlPoint;
				tagPoint.Offset((Point2D) offset);
				// The offset is updated before the location is assigned, because
				// OnSizePositionChanged rebuilds the location from centre plus offset. With no
				// transform, centre (2, 1), tag (2.5, 1.5) and a drag of (0.3, -0.2) give a tag of
				// (2.8, 1.3) and an offset of (0.8, 0.3).
				pTagControlPointOffset.X = tagPoint.X - this.BoundingRectangle.Center.X;
				pTagControlPointOffset.Y = tagPoint.Y - this.BoundingRectangle.Center.Y;
				// Going through the property inverts the transform and raises the property and
				// size-position events.
				EquipmentTagControlPoint = tagPoint;
			}
		}

        /// <summary>
        /// Called when [add to diagram].
        /// </summary>
        /// <param name="document">The document.</param>
		protected override void OnAddToDiagram(Document document)
		{
			// The base runs first, before the connection points are set up.
			base.OnAddToDiagram(document);

			// add components
			designpt.ComponentsList = this.componentsList;	
			// Points are added only when the collection is empty, so a second call does not add
			// duplicates; the inlet, oversize, undersize and design points are added in that
			// order.
			if (this.ConnectionPoints.Count == 0 )
			{
				this.ConnectionPoints.Add( input1 );
				this.ConnectionPoints.Add( output1 );			
				this.ConnectionPoints.Add( output2 );			
				// The design point goes in through a cast to ConnectionPoint so that it sits in
				// the same collection as the streams.
				this.ConnectionPoints.Add( (ConnectionPoint) designpt );	
			}
			// Runs on every call, so the outlet offsets follow the current bounding size.
			PositionConnectionPoints();
		}

        /// <summary>
        /// Called when [size position changed].
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnSizePositionChanged(EventArgs e)
		{
			// The base handler runs before the size correction and the tag update.
			base.OnSizePositionChanged(e);

			// A size still in display units is replaced with a default 1.5 cm by 0.5 cm symbol.
			if(base.Size.GetUnitType() == MeasurementUnitType.Display)
				base.Size = new  Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Centimeter), 
					new MeasurementUnit(0.5, MeasurementUnitType.Centimeter));

			// The tag location is recomputed from the bounding-box centre plus the stored offset,
			// so the tag follows the unit when it moves or resizes.
			Point2D offsetPoint = new Point2D(this.BoundingRectangle.Center.X, this.BoundingRectangle.Center.Y);
			offsetPoint.Offset(pTagControlPointOffset);
			pTagControlPointLocation = offsetPoint;
		}

		/// <summary>
		/// Shifts the two outlets from their anchor corners to match the outline DrawShape draws.
		/// The oversize point moves down from the top-right corner by 20% of the height, and the
		/// undersize point moves left from the bottom-right corner by 30% of the width. For a 1.5
		/// cm by 0.5 cm unit these are 0.1 cm down and 0.45 cm left. The inlet keeps its own
		/// offset.
		/// </summary>
		private void PositionConnectionPoints()
		{
			// The new MeasurementUnit is overwritten at once by the bounding width, and the height
			// is handled the same way.
			MeasurementUnit width = new MeasurementUnit();
			width = this.BoundingRectangle.Width;
			MeasurementUnit height = new MeasurementUnit();
			height = this.BoundingRectangle.Height;
			
			Point2D offset = new Point2D();
			//Output - Base
			offset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
			offset.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter);

			// Output1 at the top right moves down to where the sloped top edge meets the right
			// side.
			offset.Y = offset.Y + height * 0.2;
 
			if (output1 != null)
				output1.Offset = new Point2DExtended(offset);

			//Output - Side
			offset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
			offset.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
			// Output2 at the bottom right moves left by 30% of the width, to the lowest vertex of
			// the outline.
			offset.X = offset.X - width* 0.3;
            
			if (output2 != null)
				output2.Offset = new Point2DExtended(offset);
		}

		/// <summary>
		/// Gets or sets the DesignMode.
		/// </summary>
		/// 
		[Category("Process Unit")]
		[Description("Sets the calculation mode.")]
		public eDesignMode DesignMode
		{
			get
			{
				return designMode;
			}
			set
			{
				// Stored silently, without change events.
				if (designMode != value)
				{
					designMode = value;
				}
			}
		}
		/// <summary>
		/// Sets the amount or returns the calculated amount of heat lost or gained from the environment.
		/// </summary>
		[Category("EnergyBalance")]
		[CycadElement()]
		[Description("Sets the amount or returns the calculated amount of heat lost or gained from the environment.")]
		public EnergyLoss HeatLoss
		{
			get
			{
				return heatloss;
			}
			set
			{
				if (heatloss != value)
				{
					RaisePropertyChangingEvent("HeatLoss");
					// The cast only restates the parameter's type; the property raises the
					// HeatLoss events around the update.
					heatloss = (EnergyLoss) value;
					RaisePropertyChangedEvent("HeatLoss");
				}
			}
		}
		/// <summary>
		/// Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring).
		/// </summary>
		[Description("Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring).")]
		public Shaftwork ShaftWork
		{
			get
			{
				return shaftWork;
			}
			set
			{
				if (shaftWork != value)
				{
					RaisePropertyChangingEvent("ShaftWork");
					// Shaft work is not serialized or cloned, but XmlProcessUnit exports its shaft
					// work, motor power and efficiency.
					shaftWork = (Shaftwork) value;
					RaisePropertyChangedEvent("ShaftWork");
				}
			}
		}
		/// <summary>
		/// Gets the Reactions property.
		/// </summary>
		/// 
		[XmlIgnore]
		[Category("Calculation")]
		[Description("Reactions Property Editor")]
		[Hookable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[Editor(typeof(UIReactionEventEditor), typeof(UITypeEditor))]
		public string Reactions
		{
			// Always returns "Reactions"; the value only gives UIReactionEventEditor something to
			// open from the property grid.
			get
			{
				return reactions;
			}
		}			

		/// <summary>
		/// Gets or sets the PartitionCurve.
		/// </summary>
		/// 
		[Browsable(false)]
		public System.Collections.ArrayList PartitionCurves
		{
			get 
			{
				// The null check returns the field's value in both branches.
				if (partitionCurves != null)
				{
					return partitionCurves;
				} 
				return null;
			} 
			set
			{
				if (partitionCurves != value)
				{
					RaisePropertyChangingEvent("PartitionCurves", true);
					// Replacing the list raises events, but the list object is not cloned.
					partitionCurves = value;
					RaisePropertyChangedEvent("PartitionCurves", true);
				} 
			}
		}
		/// <summary>
		/// Partition Overall Curve Property
		/// </summary>
		[Browsable(false)]
		public PartitionCurve PartitionOverall
		{
			get 
			{
				if (partitionOverall != null)
				{
					return partitionOverall;
				} 
				return null;
			} 
			set
			{
				if (partitionOverall != value)
				{
					RaisePropertyChangingEvent("PartitionOverall", true);
					partitionOverall = value;
					RaisePropertyChangedEvent("PartitionOverall", true);
				} 
			}
		}
		/// <summary>
		/// Gets or sets the ReactionList.
		/// </summary>
		/// 
		[Browsable(false)]
		public ReactionExtList ReactionList
		{
			get 
			{
				if (reactionExtList != null)
				{
					return reactionExtList;
				} 
				return null;
			} 
			set
			{
				if (reactionExtList != value)
				{
					RaisePropertyChangingEvent("ReactionList", true);
					reactionExtList = value;
					RaisePropertyChangedEvent("ReactionList", true);
				} 
			}
		}
		[Category("Calculation")]
		[Description("Choose the model type for the calculation of the screen.")]
		[CycadElement()]
		public eScreenModel Model
		{
			get
			{
				return screenModel;
			}
			set
			{
				if (screenModel !=value)
				{
					// Selects the screen calculation model, which is stored as an integer and
					// exported as its enum name.
					RaisePropertyChangingEvent("Model");
					screenModel = value;
					RaisePropertyChangedEvent("Model");
				}
			}
		}
		/// <summary>
		/// Gets or sets the ParametersClass.
		/// </summary>
		/// 
		[XmlIgnore]
		[Category("Calculation")]
		[Description("Edit parameters.")]
		[Hookable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[CycadElement()]
		[Editor(typeof(ValleDex.UIPartitionCurveParameterPropertyEventEditor), typeof(UITypeEditor))]
		public string Parameters
		{
			get
			{
				 return parameters;
			} 
			set
			{
				// Stored without change events; the getter returns whatever was last set.
				parameters = value;
			} 
		}

		[Category("Calculation")]
		[Description("Set the moisture in the oversize stream.")]
		[CycadElement()]
		public ValueAndPercentage MoistureInOversize
		{
			get
			{
				return overSizeMoisture;
			}
			set
			{
				// The events carry the name "Moisture" rather than the property name.
				if (overSizeMoisture != value)
				{
					RaisePropertyChangingEvent("Moisture");
					overSizeMoisture = value;
					RaisePropertyChangedEvent("Moisture");
				}
			}
		}
		[Category("Calculation")]
		[Description("Set the percentage of solids reporting to the oversize stream.")]
		[CycadElement()]
		public ValueAndPercentage Oversize
		{
			get
			{
				return overSizeFraction;
			}
			set
			{
				if (overSizeFraction != value)
				{
					RaisePropertyChangingEvent("Oversize");
					overSizeFraction = value;
					RaisePropertyChangedEvent("Oversize");
				}
			}
		}

		/// <summary>
		/// Gets or sets the MotorPower.
		/// </summary>
		/// 
		[Category("Vessel")]
		[Description("Screen Mixer Power")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public PowerAndUnit MotorPower
		{
			get
			{
				return motorPower;
			}
			set
			{
				if (motorPower != value)
				{
					// The events carry the name "Power".
					RaisePropertyChangingEvent("Power", true);
					motorPower = value;
					RaisePropertyChangedEvent("Power", true);
				}
			}
		}
		/// <summary>
		/// Gets or sets the Area.
		/// </summary>
		/// 
		[Category("Vessel")]
		[Description("Screen Volume")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public AreaAndUnit Area
		{
			get 
			{
				return area;
			} 
			set
			{
				if (area != value)
				{
					RaisePropertyChangingEvent("Area", true);
					area = value;
					RaisePropertyChangedEvent("Area", true);
				} 
			}
		}
		/// <summary>
		/// Gets or sets the MaterialsOfConstruction.
		/// </summary>
		/// 
		[Category("Vessel")]
		[Description("Screen vessel materials of construction")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public eVesselMaterialsOfConstruction MaterialsOfConstruction
		{
			get
			{
				return materialsOfConstruction;
			}
			set
			{
				if (materialsOfConstruction != value)
				{
					RaisePropertyChangingEvent("MaterialsOfConstruction", true);
					materialsOfConstruction = value;
					RaisePropertyChangedEvent("MaterialsOfConstruction", true);
				}
			}
		}
		/// <summary>
		/// Gets or sets the Temperature.
		/// </summary>
		/// 
		[Category("Operating Conditions")]
		[Description("Screen Temperature")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public TemperatureAndUnit Temperature
		{
			get
			{
				return temperature;
			}
			set
			{
				if (temperature != value)
				{
					RaisePropertyChangingEvent("Temperature", true);
					temperature = value;
					RaisePropertyChangedEvent("Temperature", true);
				}
			}
		}
		/// <summary>
		/// Gets or sets the Pressure.
		/// </summary>
		/// 
		[Category("Operating Conditions")]
		[Description("Screen Pressure")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[CycadElement()]
		public PressureAndUnit Pressure
		{
			get
			{
				return pressure;
			}
			set
			{
				if (pressure != value)
				{
					RaisePropertyChangingEvent("Pressure", true);
					pressure = value;
					RaisePropertyChangedEvent("Pressure", true);
				}
			}
		}
		[Category("EnergyBalance")]
		[CycadElement()]
		public eEnergyBalance EnergyBalance
		{
			get
			{
				return energyBalance;
			}
			set
			{
				if (energyBalance != value)
				{
					RaisePropertyChangingEvent("EnergyBalance");
					energyBalance = value;
					RaisePropertyChangedEvent("EnergyBalance");
				}
			}
		}

		/// <summary>
		/// EvaporationRate property.
		/// </summary>
		/// 
		[CycadElement()]
		[Category("Calculation")]
		public EvaporationRateAndUnit EvaporationRate
		{
			get 
			{
				return evaporationRate;
			} 
			set
			{
				if (evaporationRate != value)
				{
					RaisePropertyChangingEvent("EvaporationRate");
					evaporationRate = value;
					RaisePropertyChangedEvent("EvaporationRate");
				} 
			}
		}
		/// <summary>
		/// Gets or sets the HeatTransferDuty.
		/// </summary>
		/// 
		[CycadElement()]
		[Category("EnergyBalance")]
		public EnergyRateAndUnit HeatTransferDuty
		{
			get 
			{
				return heatTransferDuty;
			} 
			set
			{
				if (heatTransferDuty != value)
				{
					RaisePropertyChangingEvent("HeatTransferDuty");
					heatTransferDuty = value;
					RaisePropertyChangedEvent("HeatTransferDuty");
				} 
			}
		}
		[Browsable(false)]
		public Reaction ReactionSingle
		{
			get
			{
				return reactionSingle;
			}
			set
			{
				reactionSingle = value;
			}
		}
		/// <summary>
		/// This member overrides Element.DrawShape.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			// Block mode fills and outlines the bounding rectangle, then writes Text inside it.
			if (drawAsBlock)
			{
				Rendering.FillGeometryPrimitive(engine, this.BoundingRectangle);
				Rendering.DrawGeometryPrimitive(engine, this.BoundingRectangle);
				Rendering.DrawString(engine, Text, BoundingRectangle);
			}
			else
			{
				// The four corners of the bounding rectangle, from which the outline's vertices
				// are derived.
				Point2D p1 = new Point2D();
				p1.Y = this.BoundingRectangle.Top;
				p1.X = this.BoundingRectangle.Left;
				Point2D p2 = new Point2D();
				p2.Y = this.BoundingRectangle.Top;
				p2.X = this.BoundingRectangle.Right;
				Point2D p3 = new Point2D();
				p3.Y = this.BoundingRectangle.Bottom;
				p3.X = this.BoundingRectangle.Left;
				Point2D p4 = new Point2D();
				p4.Y = this.BoundingRectangle.Bottom;
				p4.X = this.BoundingRectangle.Right;

				MeasurementUnit width = new MeasurementUnit();
				width = this.BoundingRectangle.Width;
				MeasurementUnit height = new MeasurementUnit();
				height = this.BoundingRectangle.Height;

				// The two points are reused for each segment. The segments run from the top-left
				// to the right side at 20% of the height, down to 60%, diagonally to the bottom
				// edge 30% of the width in from the right, to the left side at 40% of the height,
				// and back to the top-left. Height fractions are measured from Top toward Bottom.
				Point2D mp;
				Point2D mp2;
				mp = new Point2D();
				mp2 = new Point2D();
				mp.X = p1.X;
				mp.Y = p1.Y;
				mp2.X = p2.X;
				mp2.Y = p2.Y + 0.2 * height;
				Line l1 = new Line(mp, mp2);
				mp.X = p2.X;
				mp.Y = p2.Y + 0.2 * height;
				mp2.X = p2.X;
				mp2.Y = p2.Y + 0.6 * height;
				Line l2 = new Line(mp, mp2);
				mp.X = p2.X;
				mp.Y = p2.Y + 0.6 * height;
				mp2.X = p2.X - 0.3 * width;
				mp2.Y = p4.Y;
				Line l3 = new Line(mp, mp2);
				mp.X = p2.X - 0.3 * width;
				mp.Y = p4.Y;
				mp2.X = p1.X;
				mp2.Y = p1.Y + 0.4 * height;
				Line l4 = new Line(mp, mp2);
				mp.X = p1.X;
				mp.Y = p1.Y + 0.4 * height;
				mp2.X = p1.X;
				mp2.Y = p1.Y;
				Line l5 = new Line(mp, mp2);

				// For a 1.5 cm by 0.5 cm unit, the vertices relative to the top-left corner are
				// (0, 0), (1.5, 0.1), (1.5, 0.3), (1.05, 0.5) and (0, 0.2).
				Polyspline outline = new Polyspline();
				outline.AddToTail(l1);
				outline.AddToTail(l2);
				outline.AddToTail(l3);
				outline.AddToTail(l4);
				outline.AddToTail(l5);
				// The last segment already returns to the start; closing the figure makes it a
				// closed fillable path.
				outline.CloseFigure();

				// Filling before drawing keeps the outline on top of the fill.
				Rendering.FillGeometryPrimitive(engine, outline);
				Rendering.DrawGeometryPrimitive(engine, outline);
			}			
		}

		/// <summary>
		/// Draws the text.
		/// </summary>
		/// <param name="engine">The engine.</param>
		protected override void DrawText(IRenderEngine engine)
		{
			// The base text is drawn first; the equipment tag is then drawn separately in its own
			// box.
			base.DrawText(engine);

			// The using blocks dispose the temporary style and font after drawing.
			using(Style textStyle = new Style())
			{
				textStyle.TextProperties.VerticalAlignment = VerticalAlignment.Top;
				textStyle.TextProperties.HorizontalAlignment = StringAlignment.Near;
				// The new font copies the name, size and style of the element's text font into the
				// temporary style.
				using(Font f = new Font(Style.TextProperties.Font.Name, Style.TextProperties.Font.Size, Style.TextProperties.Font.Style))
				{
					textStyle.TextProperties.Font = f;
					engine.Graphics.SetStyle(textStyle);

					string tag = "";
					// String.Format turns a null tag into an empty string, which the check below
					// then skips.
					tag = String.Format("{0}", equipmentTag);

					Size2D size = Rendering.MeasureString(engine, tag);
					// The box is centred on the tag point in element space. A tag at (3.5, 2.5)
					// with text measuring 1.0 by 0.4 gives a box at (3.0, 2.3) of size 1.0 by 0.4.
					Rectangle2D rect = new Rectangle2D((this.GetInvertedPoint(EquipmentTagControlPoint).X - size.Width/2.0),
						(this.GetInvertedPoint(EquipmentTagControlPoint).Y - size.Height/2.0), size.Width, size.Height);
					ParagraphText paragraphText = new ParagraphText(tag, rect);

					// Tags that are empty or a single space are measured but not drawn; any other
					// tag gets its text and a rectangle around it.
					if (tag != "" && tag != " ")
					{
						paragraphText.RenderFill(engine.Graphics);
						Rendering.DrawRectangle(engine, rect);
					}
				}
			}
		}	

		/// <summary>
		/// Builds a ParameterList element holding the tag, type and main parameters, a nested
		/// EnergyBalanceList, and then the reactions, and appends it to node.
		/// </summary>
		public void XmlProcessUnit(System.Xml.XmlNode node, XmlDocument doc)
		{	
			XmlElement parmList = node.OwnerDocument.CreateElement("ParameterList");
			CycadXml xml = new CycadXml();

			xml.AppendXmlNode(parmList, "EquipmentTag", equipmentTag);
			// Uses the processType field as last set by the getter, the setter or deserialization,
			// without recomputing it.
			xml.AppendXmlNode(parmList, "Type", processType);
			xml.AppendXmlParameterNode(parmList,"Screen Area", Area.Area, Area.Unit);
			xml.AppendXmlParameterNode(parmList,"Temperature", Temperature.Temperature, Temperature.Unit);
			xml.AppendXmlParameterNode(parmList,"Pressure", Pressure.Pressure, Pressure.Unit);
			xml.AppendXmlParameterNode(parmList,"Motor Power", MotorPower.Power, MotorPower.Unit);
			// The energy balance mode appears both in this list and again in the nested
			// EnergyBalanceList.
			xml.AppendXmlParameterNode(parmList, "Energy Balance", energyBalance.ToString(),"");

			xml.AppendXmlParameterNode(parmList,"Evaporation Rate",evaporationRate.EvaporationRate, evaporationRate.Unit);
			xml.AppendXmlParameterNode(parmList, "Screen Model",screenModel.ToString(),"");
			// Only the percentage text is exported for moisture and fraction, with an empty unit.
			xml.AppendXmlParameterNode(parmList, "Oversize Moisture",overSizeMoisture.Percentage.ToString(),"");
			xml.AppendXmlParameterNode(parmList, "Oversize Fraction",overSizeFraction.Percentage.ToString(),"");

			XmlElement EnergyBalanceList;

			EnergyBalanceList = parmList.OwnerDocument.CreateElement("EnergyBalanceList");

			xml.AppendXmlParameterNode(EnergyBalanceList, "Energy Balance", energyBalance.ToString(),"");

			xml.AppendXmlParameterNode(EnergyBalanceList, "Heat Loss Absolute", heatloss.HeatLoss.EnergyRate, heatloss.HeatLoss.Unit);
			xml.AppendXmlParameterNode(EnergyBalanceList, "Heat Loss Model", heatloss.Model.ToString(),"");
			xml.AppendXmlParameterNode(EnergyBalanceList, "Heat Loss Percentage", heatloss.HeatLossPercentage.Percentage, heatloss.HeatLossPercentage.Unit);
			xml.AppendXmlParameterNode(EnergyBalanceList, "Heat Loss Area", heatloss.Area.Area, heatloss.Area.Unit);
			xml.AppendXmlParameterNode(EnergyBalanceList, "Heat Loss Shell Temperature", heatloss.ShellTemperature.Temperature, heatloss.ShellTemperature.Unit);
			xml.AppendXmlParameterNode(EnergyBalanceList, "Heat Loss Coefficient", heatloss.HeatTransferCoefficient.HeatTransferCoefficient, heatloss.HeatTransferCoefficient.Unit );
			xml.AppendXmlParameterNode(EnergyBalanceList, "Shaft Work", shaftWork.ShaftWork.EnergyRate, shaftWork.ShaftWork.Unit);
			xml.AppendXmlParameterNode(EnergyBalanceList, "Motor Power", shaftWork.MotorPower.Power, shaftWork.MotorPower.Unit);
			xml.AppendXmlParameterNode(EnergyBalanceList, "Gearbox Efficiency", shaftWork.Efficiency.Percentage, "");
			xml.AppendXmlParameterNode(EnergyBalanceList, "Heat Duty", heatTransferDuty.EnergyRate, heatTransferDuty.Unit);
			
			// The energy-balance list is attached before the reactions are written, so it precedes
			// them in the parameter list.
			parmList.AppendChild(EnergyBalanceList);

			reactionExtList.XmlWriteReactions(parmList);

			node.AppendChild(parmList);

		}

		/// <summary>
		/// Fills one row of the equipment sheet starting at column col + 1. The column after the
		/// equipment type is skipped, and the row index is returned unchanged.
		/// </summary>
		public int EquipmentList(int row, int col, FarPoint.Win.Spread.SheetView shv)
		{
			int c = col;
			int r = row;

			c++; //TAGS processType
			// An empty equipment type is replaced by processType and stays replaced on this
			// element, not only in the sheet.
			if (equipmentType == "")
			{
				equipmentType = processType;
			}
			shv.Cells[r, c].Text = equipmentType;//TAGS processType
			c++; //TAGS description
			c++; //Temperature
			shv.Cells[r,c].Text = this.Temperature.Temperature + ", " + this.Temperature.Unit;
			c++; //Pressure
			shv.Cells[r, c].Text = this.Pressure.Pressure + ", " + this.Pressure.Unit;
			c++; //Volume
			shv.Cells[r, c].Text = VolumeToUnit();
			c++; //Volume Design
			shv.Cells[r, c].Text = VolumeDesignToUnit();
			c++; //Material of construction
			shv.Cells[r, c].Text = this.MaterialsOfConstruction.ToString();
			double inflow = 0.0;
			double outflow = 0.0;
			FarPoint.Win.Spread.CellType.NumberCellType num;
			num = new FarPoint.Win.Spread.CellType.NumberCellType();
            // One four-decimal number cell type is shared by the inflow, outflow and difference
            // cells.
            num.DecimalPlaces = 4;
			c++; //Mass flow in
			// Each mass call builds a fresh helper and passes this unit to it.
			inflow = this.MassToUnit();
			shv.Cells[r, c].Value = this.MassToUnit();
			shv.Cells[r, c].CellType = num;
			c++; //Mass flow out
			outflow = this.MassFromUnit();
			shv.Cells[r, c].Value = outflow;
			shv.Cells[r, c].CellType = num;
			c++; //Mass difference
			// Outflow minus inflow; 10 in and 9.5 out gives -0.5.
			shv.Cells[r, c].Value = outflow - inflow;
			shv.Cells[r, c].CellType = num;
			c++; //Duty
			// The duty is shown as its value text and unit separated by a space.
			shv.Cells[r, c].Text = this.heatTransferDuty.EnergyRate + " " + this.heatTransferDuty.Unit;
			return r;
		}

		/// <summary>
		/// These helpers each create a MassAndEnergyFlowsProcessUnit and ask it about this unit.
		/// </summary>
		private double MassToUnit()
		{
			MassAndEnergyFlowsProcessUnit MassFlow = new MassAndEnergyFlowsProcessUnit();
			return MassFlow.MassToUnit(this);
		}
		
		private double MassFromUnit()
		{
			MassAndEnergyFlowsProcessUnit MassFlow = new MassAndEnergyFlowsProcessUnit();
			return MassFlow.MassFromUnit(this);
		}
		private string VolumeToUnit()
		{
			MassAndEnergyFlowsProcessUnit VolumeFlow = new MassAndEnergyFlowsProcessUnit();
			int decimalPlaces = 2;
			// Builds the format "{0:f2}", so a volume of 3.14159 is shown as "3.14" followed by a
			// comma and the unit.
			string fvolumeToUnit = "{0:f" + decimalPlaces.ToString() + "}";
			double volume =	VolumeFlow.VolumeToUnit(this);
			string volunit = VolumeFlow.ProcessStreamVolumeUnits();
			return string.Format(fvolumeToUnit, volume) + ", " + volunit;
		}

		/// <summary>
		/// Same as VolumeToUnit, but with the design volume.
		/// </summary>
		private string VolumeDesignToUnit()
		{
			MassAndEnergyFlowsProcessUnit VolumeFlow = new MassAndEnergyFlowsProcessUnit();
			int decimalPlaces = 2;
			string fvolumeToUnit = "{0:f" + decimalPlaces.ToString() + "}";
			double volume =	VolumeFlow.VolumeDesignToUnit(this);
			string volunit = VolumeFlow.ProcessStreamVolumeUnits();
			return string.Format(fvolumeToUnit, volume) + ", " + volunit;
		}

		/// <summary>
		/// Writes the design-criteria block starting two rows below row. Each entry puts its label
		/// in column 1, its value in column 3 and its unit in column 4, under the headings
		/// Equipment, Operating Conditions and Mass Balance, followed by the reactions. The return
		/// value is the next row after them.
		/// </summary>
		public int ProcessDesignCriteria(int row, FarPoint.Win.Spread.SheetView pdc)
		{
			int r = 0;
			r  = row;
			r++;
			r++;
			// Section headings are set in 8-point underlined Arial.
			pdc.Cells[r, 1].Font = new Font("Arial", 8, FontStyle.Underline);
			pdc.Cells[r, 1].Text  = "Equipment";
			r++;
			pdc.Cells[r, 1].Text  = "Type";
			
			// As in EquipmentList, an empty equipment type is filled permanently from processType.
			if (equipmentType == "")
			{
				equipmentType = processType;
			}
			pdc.Cells[r, 3].Text  = equipmentType;
			r++;
			pdc.Cells[r, 1].Text  = "Number of units";
			pdc.Cells[r, 3].Text  = numberOf.ToString();
			r++;
			pdc.Cells[r, 1].Text  = "Volume";
			pdc.Cells[r, 3].Text  = area.Area;
			pdc.Cells[r, 4].Text  = area.Unit;
			r++;
			pdc.Cells[r, 1].Text  = "Materials Of Construction";
			pdc.Cells[r, 3].Text  =  materialsOfConstruction.ToString();
			r++;
			r++;
			pdc.Cells[r, 1].Font = new Font("Arial", 8, FontStyle.Underline);
			pdc.Cells[r, 1].Text = "Operating Conditions";
			r++;
			pdc.Cells[r, 1].Text  = "Temperature";
			pdc.Cells[r, 3].Text  = Temperature.Temperature;
			pdc.Cells[r, 4].Text  = Temperature.Unit;
			r++;
			pdc.Cells[r, 1].Text  = "Pressure";
			pdc.Cells[r, 3].Text  = Pressure.Pressure;
			pdc.Cells[r, 4].Text  = Pressure.Unit;
			r++;
			r++;
			pdc.Cells[r, 1].Font = new Font("Arial", 8, FontStyle.Underline);
			pdc.Cells[r, 1].Text  = "Mass Balance";
			r++;
			pdc.Cells[r, 1].Text  = "Screen Model";
			pdc.Cells[r, 3].Text  = screenModel.ToString();
			r++;
			pdc.Cells[r, 1].Text  = "Oversize Moisture";
			pdc.Cells[r, 3].Text  = overSizeMoisture.Percentage;
			pdc.Cells[r, 4].Text  = overSizeMoisture.Unit;
			r++;
			pdc.Cells[r, 1].Text  = "Oversize Fraction";
			pdc.Cells[r, 3].Text  = overSizeFraction.Percentage;
			pdc.Cells[r, 4].Text  = overSizeFraction.Unit;
			
			double result = 0.0;
			// Text that fails to parse, or that parses to zero, leaves result at 0, so the row is
			// omitted. "0.5" adds the row, while "" or "abc" does not.
			double.TryParse(evaporationRate.EvaporationRate, out result);
			if (result != 0.0)
			{
				r++;
				pdc.Cells[r, 1].Text  = "Evaporation Rate";
				pdc.Cells[r, 3].Text  = evaporationRate.EvaporationRate;
				pdc.Cells[r, 4].Text  = evaporationRate.Unit;
			}
		
			// Right-aligns the value and unit columns for every row from row through r, including
			// the two blank rows at the top.
			for(int i =row; i <=r;i++)
			{
				pdc.Cells[i, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
				pdc.Cells[i, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
			}

			// The reaction writer continues from r, and the row it returns is advanced by one
			// before it is handed back to the caller.
			r = reactionExtList.WriteReactionsPDC(r, pdc, reactionExtList.ReactionList);
			r++;
			return r;
		}

		public override bool CanEditText()
		{
			// Blocks editing the text in place on the diagram; the Text property itself can still
			// be set.
			return false;
		}
	}
}
