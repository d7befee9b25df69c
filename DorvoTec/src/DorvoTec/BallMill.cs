/*
 * Models a ball mill as a flowsheet element. It holds the mill's operating conditions, energy
 * balance, reactions, breakage functions and mill parameters, and draws itself either as a drum
 * symbol or as a plain labelled block with a movable equipment tag. Values come in through
 * property setters, most of which raise changing and changed events. They are saved to a versioned
 * archive and read back with version checks, and written into an XML ParameterList for
 * calculation. Calculated powers, sizes and breakage rates are then read back from a results node
 * into the mill parameters and breakage functions. The tag position is kept as an offset from the
 * shape and recomputed when the unit is added, moved, resized or loaded. EquipmentList writes one
 * summary row into a spreadsheet sheet view.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System.Drawing.Design;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace DorvoTec
{
	/// <summary>
	/// BallMill element.
	/// </summary>
	[Serializable, CustomElementType("BallMill", "Alex", "Deprecated"), Description("BallMill"), CycadElement("Process Unit"), TypeConverter(typeof(CycadElementTypeConverter))]
	public class BallMill : Custom2DElement, IMill, IProcessUnit, IReactor, IDesignPointContainer, IProcessUnitResults, IEvaporationRate
	{
	    private bool drawAsBlock;
	    /// <summary>
	    /// Changing this value raises events but never redraws. It is not written to the archive or
	    /// copied by CloneInternals.
	    /// </summary>
	    private string undoableProperty;
	    /// <summary>
	    /// Reachable only through ReactionSingle. It is neither serialized nor cloned, so it is
	    /// lost on save, load and copy.
	    /// </summary>
	    private Reaction reactionSingle;
	    /// <summary>
	    /// Holds design points separately from ConnectionPoints. It is archived as a count followed
	    /// by each entry, and the archive writer casts every entry to DesignPoint.
	    /// </summary>
	    private ConnectionPointCollection designPoints;
	    /// <summary>
	    /// Created by the first BuildControlPoints call. The element point callbacks compare
	    /// against this exact reference to tell the tag handle from the base class's handles.
	    /// </summary>
	    private ControlPoint pTagControlPoint = null;
	    /// <summary>
	    /// The tag's displacement measured from the bounding-rectangle centre. It is never
	    /// archived; DeserializeObjectInfo rebuilds it from the stored tag location.
	    /// </summary>
	    private Point2D pTagControlPointOffset = new Point2D();
	    /// <summary>
	    /// Guards the one-time downward push of the tag in OnAddToDiagram. Deserialization sets it
	    /// true and CloneInternals copies it, so loaded and copied units keep their saved tag
	    /// offset.
	    /// </summary>
	    private bool tagLocationPlaced = false;

		/// <summary>
		/// Only the outline weight and the design point collection are set up here. The inlet,
		/// outlet and design connection points are attached later, in OnAddToDiagram.
		/// </summary>
		public BallMill()
		{
			// Outline weight of 0.75 point for the drum and block drawings. Style changes made
			// later can replace it.
			MeasurementUnit thick = new MeasurementUnit(0.75, MeasurementUnitType.Point);
			Style.OutlineProperties.Weight = new LineWeight(thick);

			designPoints = new ConnectionPointCollection(this);
		}

		#region Serialization

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected BallMill( StructuredDeserializationArchive archive )
			: base( archive )
		{
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// The base class writes its data first, so the stream layout matches the read order in
			// DeserializeObjectInfo, which also calls its base first.
			base.SerializeObjectInfo (archive);

			int i = 0;
            // The stamp written here is what DeserializeObjectInfo compares against to decide
            // which fields a stream contains. Any change to the write order below needs a new
            // stamp and a matching read branch.
            archive.WriteVersion((byte)2, (byte)0, (byte)0, (byte)11);

            archive.WriteObject(this.reactionExtList);         
			archive.WriteObject(this.volume);
			archive.WriteObject(this.temperature);
			archive.WriteObject(this.pressure);
			// Enums are stored as their integer values. Reordering or renumbering eEnergyBalance,
			// eReactorModel or eDesignMode members would change what old files load as.
			archive.Write((int)this.EnergyBalance);
			archive.Write((int)this.reactorModel);
            archive.Write((int)this.designMode);
            archive.Write(this.processUnitID);
            archive.Write(this.equipmentTag);
            archive.Write(this.equipmentDescription);
            archive.Write(this.processType);
            archive.WriteObject(this.heatTransferCoefficient);
            archive.WriteObject(this.heatTransferDuty);
            archive.WriteObject(this.evaporationRate);
            archive.Write((int)this.materialsOfConstruction);
			// A missing collection is written as a count of zero, so the reader creates no
			// collection and reads no entries.
			if(this.designPoints==null)
			{
				archive.Write(0);
			}
			else
			{
				archive.Write(designPoints.Count);
				for(i=0;i<designPoints.Count;i++)
				{
					// The cast throws InvalidCastException if any connection point in this
					// collection is not a DesignPoint, and that aborts the save part-way through.
					archive.WriteObject((DesignPoint)designPoints[i]);
				}
			}
			// The standalone design point is written after the collection. The reader uses it to
			// overwrite whatever the collection loop last left in designpt.
			archive.WriteObject(this.designpt);

			// Only the tag location is stored. Its offset from the centre is recomputed on load
			// from this point and the loaded bounding rectangle.
			DomSerializationHelper.WritePoint2D(archive, this.pTagControlPointLocation);

			// The fields from here on were added in later versions. Their order must stay aligned
			// with the version-guarded reads at the end of DeserializeObjectInfo.
			archive.Write((int)millingModel);   
			archive.WriteObject(this.heatloss);
			archive.WriteObject(this.shaftWork);
			archive.Write(this.numberOf);
			archive.Write(this.drawAsBlock);
			archive.Write(this.equipmentType);
			archive.WriteObject(this.breakageList);
			archive.Write(this.active);
			archive.WriteObject(this.millParameters);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// The base class data comes first, mirroring SerializeObjectInfo.
			base.DeserializeObjectInfo (archive);

			int i = 0;
			int count = 0;

            // The stored stamp is returned as an integer built the same way as
            // DottedVersion.BuildVersion. That lets every later check compare versions with plain
            // < and > operators.
            int version = archive.ReadVersion((byte)2, (byte)0, (byte)0, (byte)11);

            if (version < DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, (byte)0))
            {
                int k = archive.ReadInt32();
                for (int j = 0; j < k; j++)
				{
					this.reactionExtList.ReactionList.Add(archive.ReadObject() as Reaction);
				}
            }
            else
                this.reactionExtList = archive.ReadObject() as ReactionExtList;

			this.volume = archive.ReadObject() as VolumeAndUnit;
            // Motor power exists only in streams older than 1.0.0.2. It must still be read there
            // to keep the stream position right, but it is never written again.
            if (version < DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)2))
			    this.motorPower = archive.ReadObject() as PowerAndUnit;
			this.temperature = archive.ReadObject() as TemperatureAndUnit;
			this.pressure = archive.ReadObject() as PressureAndUnit;
			this.energyBalance = (eEnergyBalance)archive.ReadInt32();
			this.reactorModel = (eReactorModel)archive.ReadInt32();
			this.designMode = (eDesignMode)archive.ReadInt32();
			this.processUnitID = archive.ReadInt32();
			this.equipmentTag = archive.ReadString();
			this.equipmentDescription = archive.ReadString();
			this.processType = archive.ReadString();
			this.heatTransferCoefficient = archive.ReadObject() as HeatTransferAndUnit;
			this.heatTransferDuty = archive.ReadObject() as EnergyRateAndUnit;
			this.evaporationRate = archive.ReadObject() as EvaporationRateAndUnit;
			this.materialsOfConstruction = (eVesselMaterialsOfConstruction)archive.ReadInt32();

			count = 0;
			if(version!=DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)1))
			{
				count = archive.ReadInt32();

				// A collection is created only when entries are actually present. A count of zero
				// leaves a null collection as it is.
				if(this.designPoints==null && count>0)
					this.designPoints = new ConnectionPointCollection(this);

				if(this.designPoints!=null)
				{
					for(i=0;i<count;i++)
					{
						// Each entry passes through designpt on its way into the collection. After
						// the loop the field briefly holds the last entry, until the next read
						// replaces it with the standalone design point.
						this.designpt = archive.ReadObject() as DesignPoint;
						if(this.designPoints!=null)
							this.designPoints.Add(this.designpt);
					}
				}
			}
			this.designpt = archive.ReadObject() as DesignPoint;

			this.pTagControlPointLocation = DomSerializationHelper.ReadPoint2D(archive);
			// The offset is not stored; it is taken from the stored tag location.
			this.pTagControlPointOffset = new Point2D(this.pTagControlPointLocation.X - this.BoundingRectangle.Center.X, this.pTagControlPointLocation.Y - this.BoundingRectangle.Center.Y);
			// Marking the tag as placed stops OnAddToDiagram from pushing it down again when this
			// loaded unit is added to a diagram.
			this.tagLocationPlaced = true;
			// Stored as an int; see the note on enum values in SerializeObjectInfo.
			this.millingModel = (eMillingModel)archive.ReadInt32();

			if(version == DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)1))
			{
				this.heatLoss = archive.ReadObject() as EnergyRateAndUnit;
			}
			else if(version > DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)1))
			{
				this.heatloss = archive.ReadObject() as EnergyLoss;
				this.shaftWork = archive.ReadObject() as Shaftwork;
			}

			if(version > DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)2))
			{
				this.numberOf = archive.ReadInt32();
			}
			if(version > DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)3))
			{
				this.drawAsBlock = archive.ReadBoolean();
			}
			if(version > DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)4))
			{
				this.equipmentType = archive.ReadString();
			}

            if (version < DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, (byte)10))
            {
                if (version > DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)5))
                {
                    count = archive.ReadInt32();
                    for (i = 0; i < count; i++)
                    {
                        breakageList.BreakageFunctions.Add(archive.ReadObject() as BreakageAndSelectionFunction);
                    }
                    breakageList.BreakageOverall = archive.ReadObject() as BreakageAndSelectionFunction;
                }
            }
            else
                this.breakageList = archive.ReadObject() as BreakageAndSelectionList;

            if (version > DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)6))
            {
                if (version < DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, (byte)11))
					this.millParameters.MillLoad = archive.ReadObject() as MassAndUnit;
			}
			// Active appears after the mill load in every stream that has both, matching the order
			// the older writers used.
			if(version > DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)7))
			{
				this.active = archive.ReadBoolean();
			}

			if(version > DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, (byte)8))
			{
                if (version < DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, (byte)11))
                {
					this.millParameters.BallDiameter = archive.ReadObject() as LengthAndUnit;
					this.millParameters.MillLength = archive.ReadObject() as LengthAndUnit;
					this.millParameters.MillDiameter = archive.ReadObject() as LengthAndUnit;
					this.millParameters.LiftAngle = archive.ReadObject() as DegreeAndUnit;
					this.millParameters.TotalCharge = archive.ReadObject() as ValueAndPercentage;
					this.millParameters.BallCharge = archive.ReadObject() as ValueAndPercentage;
					this.millParameters.InterstitialFilling = archive.ReadObject() as ValueAndPercentage;
					this.millParameters.CriticalSpeed = archive.ReadObject() as ValueAndPercentage;
					this.millParameters.Powerlosses = archive.ReadObject() as ValueAndPercentage;
					this.millParameters.BallDensity = archive.ReadObject() as DensityAndUnit;
				}
			}
            if (version > DottedVersion.BuildVersion((byte)2, (byte)0, (byte)0, (byte)10))
            {
                this.millParameters = archive.ReadObject() as MillParameters;
            }
        }

		#endregion

		/// <summary>
		/// Copies the unit's settings onto a clone. The reaction list, quantities, heat transfer
		/// values, heat loss, style, breakage list and mill parameters are cloned, so the copy shares
		/// no mutable objects with the original.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// The base copy runs first, so the assignments below overwrite any references the
			// shallow copy still shares with this unit.
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// Copying into anything other than a BallMill stops after the base class work.
			if(shallowCopy is BallMill == false)
				return;
            (shallowCopy as BallMill).ReactionList = (ReactionExtList)this.ReactionList.Clone();
			(shallowCopy as BallMill).Volume = (VolumeAndUnit)this.Volume.Clone();
			(shallowCopy as BallMill).Temperature = (TemperatureAndUnit)this.Temperature.Clone();
			(shallowCopy as BallMill).Pressure = (PressureAndUnit)this.Pressure.Clone();
			(shallowCopy as BallMill).EnergyBalance = this.EnergyBalance;

			(shallowCopy as BallMill).reactorModel = this.reactorModel;
			(shallowCopy as BallMill).designMode = this.designMode;
			(shallowCopy as BallMill).equipmentTag = this.equipmentTag;
			(shallowCopy as BallMill).equipmentDescription = this.equipmentDescription;
			(shallowCopy as BallMill).ProcessType = this.processType;
			(shallowCopy as BallMill).heatTransferCoefficient = (HeatTransferAndUnit)this.heatTransferCoefficient.Clone();
			(shallowCopy as BallMill).heatTransferDuty = (EnergyRateAndUnit)this.heatTransferDuty.Clone();
			(shallowCopy as BallMill).Style = (Style)this.Style.Clone();
			(shallowCopy as BallMill).millingModel = this.millingModel;
			(shallowCopy as BallMill).heatloss = (EnergyLoss)this.heatloss.Clone();
			(shallowCopy as BallMill).equipmentType = this.equipmentType;

			(shallowCopy as BallMill).pTagControlPointLocation = this.pTagControlPointLocation;
			(shallowCopy as BallMill).pTagControlPointOffset = this.pTagControlPointOffset;
			(shallowCopy as BallMill).tagLocationPlaced = this.tagLocationPlaced;

            (shallowCopy as BallMill).breakageList = (BreakageAndSelectionList)this.breakageList.Clone();
			(shallowCopy as BallMill).millParameters = (MillParameters)this.millParameters.Clone();
			
		}

		#region ----- Properties -----
		#region ----- Element properties (setters) -----

        /// <summary>
        /// Gets the friendly type name.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyTypeName
        {
            // A fixed name, so every ball mill reports the same friendly type whatever its Text or
            // tag.
            get { return "BallMill"; }
        }

		/// <summary>
		/// Gets the description.
		/// </summary>
		[Browsable(false)]
		public override string Description
		{
			get { return "BallMill"; }
		}

		/// <summary>
		/// Gets or sets the Text block text.
		/// </summary>
		[ Category("Appearance"), Description("Text description that is drawn when the unit is drawn as a block."), Hookable(true), Recordable(true), InvalidateOnChanged(true), MergableProperty(false)]
		[CycadElement]
        public new string Text
		{
			get { return base.Text; }
			set
			{
				// Like the other appearance setters, this one does nothing when the value is
				// unchanged, so an identical assignment raises no events and causes no redraw.
				if(base.Text != value)
				{
					RaisePropertyChangingEvent("Text", false);
					base.Text  = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Text", false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the drawasblock
		/// </summary>
		[Category("Appearance"), Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram")]
		[CycadElement]
        public bool DrawAsBlock
		{
			get { return drawAsBlock; }
			set
			{
				// A redraw is needed because DrawShape switches between the block and the drum
				// drawing on this flag.
				if(drawAsBlock != value)
				{
					RaisePropertyChangingEvent("DrawAsBlock");
					drawAsBlock = value;
					this.Invalidate();
					RaisePropertyChangedEvent("DrawAsBlock");
				}
			}
		}

		/// <summary>
		/// Gets or sets the NonUndoableProperty's value.
		/// </summary>
		[ Category("Custom Properties"), Description("Gets or sets the NonUndoableProperty's value."), InvalidateOnChanged(true)]
		public string UndoableProperty
		{
			get { return undoableProperty; }
			set
			{
				// Only events are raised here; the element is not invalidated.
				if(undoableProperty != value)
				{
					RaisePropertyChangingEvent("UndoableProperty", false);
					undoableProperty = value;
					RaisePropertyChangedEvent("UndoableProperty", false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the element's visibility status.
		/// </summary>
		[ Category("Appearance"), Description("Visibility"), Hookable(true), Recordable(true), InvalidateOnChanged(true), MergableProperty(false)]
		[CycadElement]
        public new bool Visible
		{
			get { return base.Visible; }
			set
			{
				if(base.Visible != value)
				{
					RaisePropertyChangingEvent("Visible", false);
					base.Visible = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Visible", false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the element's style.
		/// </summary>
		[ Category("Appearance"), Description("Style")]
		[CycadElement]
        public new Style Style
		{
			get{ return base.Style; }
			set
			{
				if(this.Style != value)
				{
					RaisePropertyChangingEvent("Style", true);
					base.Style = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Style", true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the element's size.
		/// </summary>
		[ Category("Appearance"), Description("Size")]
		[CycadElement]
        public new Size2D Size
		{
			get { return base.Size; }
			set
			{
				// Assigning a size in display units here still goes through OnSizePositionChanged,
				// which swaps any display-unit size for a fixed 2 cm square.
				if(base.Size != value)
				{
					RaisePropertyChangingEvent("Size", false);
					base.Size = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Size", false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the opacity.
		/// </summary>
		[ Category("Appearance"), Description("Opacity")]
		[CycadElement]
        public new float Opacity
		{
			get { return base.Opacity; }
			set
			{
				if(base.Opacity != value)
				{
					RaisePropertyChangingEvent("Opacity", false);
					base.Opacity = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Opacity", false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the pinpoint.
		/// </summary>
		[ Category("Appearance"), Description("Pinpoint")]
		[CycadElement]
        public new ElementPinPoint PinPoint
		{
			get { return base.PinPoint; }
			set
			{
				if(base.PinPoint != value)
				{
					// The event name is spelled "Pinpoint", not "PinPoint". Handlers that match on
					// the property name must use this spelling.
					RaisePropertyChangingEvent("Pinpoint", false);
					base.PinPoint = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Pinpoint", false);
				}
			}
		}

		/// <summary>
		/// Gets the connection points.
		/// </summary>
		[Category("Process Unit"), Description("Connection points for the connection of input and output streams to the unit")]
		[CycadElement]
        public new ConnectionPointCollection ConnectionPoints
		{
			// Read-only here. Its contents are filled in once, in OnAddToDiagram, when the
			// collection is empty.
			get { return base.ConnectionPoints; }
		}


		/// <summary>
		/// Defaults to one. The setter accepts any int, including zero or negative values, and
		/// raises both events even when the value does not change.
		/// </summary>
		private int numberOf = 1;
		/// <summary>
		/// Gets or sets a value specifying the number of pieces of equipment that is represented by this shape.
		/// </summary>
		[CycadElement]
		[Category("Process Unit"), Description("The number of pieces of equipment that is represented by this symbol.")]
		public int NumberOf
		{
			get { return this.numberOf; }
			set
			{
				RaisePropertyChangingEvent("NumberOf", false);
				this.numberOf = value;
				RaisePropertyChangedEvent("NumberOf", false);
			}
		}
		/// <summary>
		/// Gets or sets the DesignPoints
		/// </summary>
		[Browsable(false)]
		public ConnectionPointCollection DesignPoints
		{
			// Replacing the collection raises no events and does not change which points are in
			// ConnectionPoints.
			get { return designPoints; }
			set
			{
				if(this.designPoints != value)
				{
					this.designPoints = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the DesignPoint
		/// </summary>
		[Browsable(false)]
		public DesignPoint DesignPoint
		{
			// This is the point that OnAddToDiagram adds to ConnectionPoints and hands the
			// components list to. Replacing it after the unit is added does not update either.
			get { return designpt; }
			set
			{
				if(this.designpt != value)
				{
					this.designpt = value;
				}
			}
		}


		/// <summary>
		/// OnAddToDiagram gives this list object to the design point. A list assigned here later
		/// reaches the design point only when the unit is next added to a diagram.
		/// </summary>
		[Browsable(false)]
		public ArrayList ComponentsList
		{
			get { return componentsList; }
			set { componentsList=value; }
		}

		[Browsable(false)]
		public ArrayList SelectedList
		{
			// Returns the field, which may be null; both branches give the same result.
			get 
			{ 
				if(selectedList!=null)
				{
					return selectedList; 
				}
				else return null;
			}
			set 
			{
				if(this.selectedList != value)
				{
					// The events use the name "Selected", not "SelectedList".
					RaisePropertyChangingEvent("Selected", true);
					selectedList = value; 
					RaisePropertyChangedEvent("Selected", true);
				}
			}
		}

		#endregion ----- Element properties -----

		#region ----- Process unit properties -----

		private bool active = true;
		/// <summary>
		/// Gets or sets the Active flag.
		/// </summary>
		[Description("Set whether the unit is to be calculated."), CycadElement] 
		[ Category("Calculation")]
        public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				if(this.active != value)
				{
					RaisePropertyChangingEvent("Active");
					this.active = value;
					RaisePropertyChangedEvent("Active");
				}
			}
		}

		/// <summary>
		/// Gets or sets the ProcessUnitID
		/// </summary>
		[Category("Process Unit"), CycadElement]
		[ReadOnly(true)]
		[Description("The ProcessUnitID value, which is set automatically")]
        public int ProcessUnitID
		{
			// Shown read-only in the property grid but settable from code. It raises no events and
			// starts at -1 until assigned.
			get { return processUnitID; }
			set
			{
				if(processUnitID != value)
				{
					processUnitID = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the process type.
		/// </summary>
		[CycadElement]
		[Category("Process Unit"), Description("Gets or sets the Process Type.")]
        public string ProcessType
		{
			get
			{
				// The type is taken from the text after the first dot of ToString(), and
				// overwrites the stored field on every read; a string with no dot makes typeWords[1]
				// throw an index error.
				string typeName = this.ToString();
				string[] typeWords = new string[2]{"",""};
				typeWords = typeName.Split('.');
				processType = typeWords[1];

				return processType;
			}
			// Any value stored here lasts only until the next read, because the getter overwrites
			// the field with text from ToString().
			set
			{
				if(processType != value)
				{
					processType = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the equipment tag.
		/// </summary>
		[CycadElement]
		[Category("Process Unit"), Description("The equipment number or tag."), Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
        public string EquipmentTag
		{
			get { return equipmentTag; }
			set
			{
				// Invalidating is needed because DrawText draws this tag. No change events are
				// raised for it.
				if(this.equipmentTag != value)
				{
					this.equipmentTag = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the equipment description.
		/// </summary>
		[CycadElement]
		[Category("Process Unit"), Description("A description of the equipment."), Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
        public string EquipmentDescription
		{
			get { return equipmentDescription; }
			set
			{
				if(this.equipmentDescription != value)
				{
					this.equipmentDescription = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the equipment type.
		/// </summary>
		[CycadElement]
		[Category("Process Unit"), Description("The type, model or additional name of the equipment."), Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
        public string EquipmentType
		{
			// If this is still empty when EquipmentList runs, that method copies the process type
			// into it permanently.
			get { return equipmentType; }
			set
			{
				if(this.equipmentType != value)
				{
					this.equipmentType = value;
					this.Invalidate();
				}
			}
		}


		/// <summary>
		/// Gets or sets the ReactorModel.
		/// </summary>
		[Category("Reactions"), Description("The type of reactor model to be used.")]
		public eReactorModel ReactorModel
		{
			// Changes raise no events and cause no redraw.
			get { return reactorModel; }
			set
			{
				if(reactorModel != value)
				{
					reactorModel = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the EquipmentTagControlPoint.
		/// </summary>
		[Category("Process Unit"), Description("Position of the TagControlPoint"), ReadOnly(true)]
        public Point2D EquipmentTagControlPoint
		{
			// The field holds the point before the element's transform. The getter applies
			// GetTransformedPoint, and the setter stores GetInvertedPoint of the incoming value,
			// so a get followed by a set round-trips.
			get{ return this.GetTransformedPoint(this.pTagControlPointLocation); }  
			set
			{
				Point2D invpTagControlPoint = this.GetInvertedPoint(value);

				if(this.pTagControlPointLocation != invpTagControlPoint)
				{
					// The events nest: property changing, then size and position changing, then
					// the update, then the two changed events in reverse order.
					this.RaisePropertyChangingEvent("pTagControlPoint");
					this.RaiseSizePositionChangingEvent();
					this.pTagControlPointLocation = invpTagControlPoint;
					this.RaiseSizePositionChangedEvent();
					this.RaisePropertyChangedEvent("pTagControlPoint");
				}
			}
		}

		#endregion ----- Process unit properties -----
		#endregion ----- Properties -----
		/// <summary>
		/// The yellow tag handle is added on the first build only. A later call finds the field
		/// already set and returns the base collection without the handle.
		/// </summary>
		protected override ControlPointCollection BuildControlPoints()
		{
			ControlPointCollection cpc = base.BuildControlPoints ();

			if(this.pTagControlPoint == null)
			{
				this.pTagControlPoint = new ControlPoint( ElementPointPositionType.Tengent12, Point2DExtended.Empty );
				this.pTagControlPoint.FillColor = Color.Yellow;
				cpc.Add(this.pTagControlPoint);
			}

			return cpc;
		}

		/// <summary>
		/// Claiming the tag handle makes the framework call GetElementPointLocationCallback and
		/// MoveElementPointCallback for it.
		/// </summary>
		public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)
		{
			if(elementPoint == this.pTagControlPoint)
				return true;	

			return base.GetElementPointCallbackSupported (elementPoint);
		}

		/// <summary>
		/// Returns the stored location as it is, without the transform that the
		/// EquipmentTagControlPoint getter applies.
		/// </summary>
		public override Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
		{
			if(elementPoint == this.pTagControlPoint)
				return this.pTagControlPointLocation;

			return base.GetElementPointLocationCallback (elementPoint);
		}

		/// <summary>
		/// Every move is accepted for every point, and the offset is never adjusted.
		/// </summary>
		public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
		{
			return true;
		}

		/// <summary>
		/// Only the tag handle is moved here. Other points are not passed on to the base class, so
		/// this override does nothing for them.
		/// </summary>
		public override void MoveElementPointCallback(ElementPoint elementPoint, Size2D offset)
		{
			if(elementPoint==this.pTagControlPoint)
			{
				// For example, with the centre at (5, 5) cm and the tag at (5, 6.5) cm, dragging
				// by (1, 0) gives (6, 6.5). The offset becomes (1, 1.5), and the setter stores the
				// inverted point.
				Point2D movedPoint = this.EquipmentTagControlPoint;
				movedPoint.Offset(offset);
				this.pTagControlPointOffset.X = movedPoint.X-this.BoundingRectangle.Center.X;
				this.pTagControlPointOffset.Y = movedPoint.Y-this.BoundingRectangle.Center.Y;
				this.EquipmentTagControlPoint = movedPoint;				
			}
		}

        /// <summary>
        /// Called when the element is added to a document
        /// </summary>
        /// <param name="document">The document.</param>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram (document);

			// The design point shares this element's components list object rather than a copy.
			this.designpt.ComponentsList = this.componentsList;

			// Connection points are added only while the collection is empty, so adding the unit
			// again does not duplicate them. The order is inlet, outlet, design point.
			if(ConnectionPoints.Count == 0)
			{
				this.ConnectionPoints.Add(input1);
				this.ConnectionPoints.Add(output1);
				this.ConnectionPoints.Add(this.designpt);
			}

			Point2D moved = this.BoundingRectangle.Center;

			// The tag is pushed down by 1.5 half-heights from the centre; for a 2 cm tall unit
			// that is 1.5 cm below centre, 0.5 cm under the bottom edge. This is done on the
			// first add only, so a re-added, pasted or loaded unit keeps its tag offset.
			if(!tagLocationPlaced)
				pTagControlPointOffset.Y += this.BoundingRectangle.Height/2.0 * 1.5;
			tagLocationPlaced = true;
			// The tag location is the bounding-rectangle centre plus the offset. For a 2 cm unit
			// centred at (4, 4) cm with offset (0, 1.5), the tag sits at (4, 5.5).
			moved.Offset(pTagControlPointOffset);
			pTagControlPointLocation = moved;

			// This call currently has no effect, because PositionConnectionPoints has an empty
			// body.
			PositionConnectionPoints();
		}

        /// <summary>
        /// Handle size changed
        /// </summary>
        /// <param name="e"></param>
		protected override void OnSizePositionChanged(EventArgs e) 
		{
			// The base class handles the change first. The size adjustment and tag update follow.
			base.OnSizePositionChanged (e);

			// A size in display units is replaced by a fixed 2 cm by 2 cm size.
			if(this.Size.GetUnitType()==MeasurementUnitType.Display)
				base.Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Centimeter), new MeasurementUnit(2.0, MeasurementUnitType.Centimeter));
				
			// Here the offset is added to Location, not to the bounding-rectangle centre used in
			// OnAddToDiagram. A Location of (3, 4) cm with offset (0, 1.5) puts the tag at (3,
			// 5.5).
			Point2D movedPoint = new Point2D((IMeasurementUnit)this.Location.X, (IMeasurementUnit)this.Location.Y);
			movedPoint.X = movedPoint.X + this.pTagControlPointOffset.X;
			movedPoint.Y = movedPoint.Y + this.pTagControlPointOffset.Y;
			this.pTagControlPointLocation = movedPoint;
		}

		/// <summary>
		/// Empty, so the connection points keep the positions given by their position types.
		/// </summary>
		private void PositionConnectionPoints()
		{
		}

		/// <summary>
		/// Stays at -1 until something assigns an ID through ProcessUnitID.
		/// </summary>
		private int processUnitID = -1;
		private string processType = "";
		private string equipmentTag = "";
		private string equipmentDescription = "";
		private string equipmentType = "";

		/// <summary>
		/// A fixed label shown in the property grid. The value only opens the partition curve
		/// parameter editor.
		/// </summary>
		private string parameters = "Parameters";
	    /// <summary>
	    /// Public and also exposed through BreakageList. BreakageOverall and the results reader
	    /// both go through this object, so it must not be null when they run.
	    /// </summary>
	    public BreakageAndSelectionList breakageList = new BreakageAndSelectionList();		
		/// <summary>
		/// Austin is the default model. The model is also passed to the breakage list's XML writer.
		/// </summary>
		private eMillingModel millingModel = eMillingModel.Austin;
		private eDesignMode designMode = eDesignMode.Design;

		//CONNECTION POINT
		private ConnectionPoint input1 = new ConnectionPoint(ConnectionPointType.In, ElementPointPositionType.Tengent3, "Inlet");
		/// <summary>
		/// The inlet and outlet are created with the element and added to ConnectionPoints the
		/// first time the unit is added to a diagram.
		/// </summary>
		private ConnectionPoint output1 = new ConnectionPoint(ConnectionPointType.Out, ElementPointPositionType.Tengent5, "Outlet");
		/// <summary>
		/// Archived separately after the design point collection, and handed the components list in
		/// OnAddToDiagram.
		/// </summary>
		private DesignPoint designpt = new DesignPoint(ConnectionPointType.In, ElementPointPositionType.Tengent4, "Design Point"); 

		/// <summary>
		/// A starting value only. OnAddToDiagram, resizing and moving the handle all replace it
		/// with a position derived from the offset.
		/// </summary>
		private Point2D pTagControlPointLocation = new Point2D(0.5, 0.5, MeasurementUnitType.Centimeter);
		/// <summary>
		/// A fixed label; the Reactions property only opens the reaction editor.
		/// </summary>
		private string reactions = "Reactions";
        private ArrayList reactionList = new ArrayList(); 
        private ReactionExtList reactionExtList =  new ReactionExtList();
        

		private ArrayList componentsList = new ArrayList();
		private ArrayList selectedList = new ArrayList();
		private PowerAndUnit motorPower = new PowerAndUnit();
		private VolumeAndUnit volume = new VolumeAndUnit();
		private TemperatureAndUnit temperature = new TemperatureAndUnit();
		private PressureAndUnit pressure = new PressureAndUnit();
		private eEnergyBalance energyBalance = eEnergyBalance.HeatAdded;
		private HeatTransferAndUnit heatTransferCoefficient = new HeatTransferAndUnit();
		private EvaporationRateAndUnit evaporationRate = new EvaporationRateAndUnit();
		private eReactorModel reactorModel = eReactorModel.Isothermal;
		private EnergyRateAndUnit heatTransferDuty = new EnergyRateAndUnit();
		private EnergyRateAndUnit heatLoss = new EnergyRateAndUnit();
		private eVesselMaterialsOfConstruction materialsOfConstruction = eVesselMaterialsOfConstruction.CarbonSteel;
		private EnergyLoss heatloss = new EnergyLoss();
		private Shaftwork shaftWork = new Shaftwork();
        private MillParameters millParameters = new MillParameters();
		/// <summary>
		/// The Style property reads and writes base.Style, not this field.
		/// </summary>
		private Style style = new Style();

		/// <summary>
		/// Reactions Property Editor
		/// </summary>
        [XmlIgnore]
		[Category("Calculation"), Description("Reactions Property Editor"), Hookable(true), InvalidateOnChanged(true), MergableProperty(false)]
		[CycadElement]
        [Editor(typeof(UIReactionEventEditor), typeof(UITypeEditor))]
		public string Reactions
		{
			// Returns the fixed label. The editor attribute is what opens the reaction editor in
			// the grid, and XmlIgnore keeps the label out of XML serialization.
			get {return reactions;}
		}

		[Browsable(false)]
		public ReactionExtList ReactionList  
		{                                                                                
			get 
			{ 
				// Returns the field, which may be null; both branches give the same result.
				if(reactionExtList!=null)
				{
					return reactionExtList; 
				}
				else return null;
			}
			set 
			{
				if(this.reactionExtList != value)
				{
					RaisePropertyChangingEvent("ReactionList", true);
					reactionExtList = value;
					RaisePropertyChangedEvent("ReactionList", true);
				}
			}
		}

        /// <summary>
        /// Gets the Breakage Overall
        /// </summary>
        public BreakageAndSelectionFunction BreakageOverall
        {
            // Reads through breakageList, so a null list makes this throw.
            get { return breakageList.BreakageOverall; }
        }

		/// <summary>
		/// Gets or sets the BreakageList.
		/// </summary>
		[Browsable(false)]
		public BreakageAndSelectionList BreakageList
		{
			get 
			{ 
				if(breakageList!=null)
				{
					return breakageList; 
				}
				else return null;
			}
			set 
			{
				if(this.breakageList != value)
				{
					RaisePropertyChangingEvent("BreakageList", true);
					breakageList = value;
					RaisePropertyChangedEvent("BreakageList", true);
				}
			}
		}

		/// <summary>
		/// Edit parameters.
		/// </summary>
        [XmlIgnore]
		[Category("Calculation"), Description("Edit parameters."), Hookable(true), InvalidateOnChanged(true), MergableProperty(false)]
		[CycadElement]
        [Editor(typeof(ValleDex.UIPartitionCurveParameterPropertyEventEditor), typeof(UITypeEditor))]
		public string Parameters
		{
			// The setter only changes the label text and raises no events.
			get {return parameters;}
			set { parameters = value;}
		}


		/// <summary>
		/// Gets or sets the MillingModel.
		/// </summary>
		[ Category("Calculation"), Description("Choose the model type for the calculation of the ball.")]
		[CycadElement]
        public eMillingModel MillingModel
		{
			get { return millingModel; }
			set
			{
				if(millingModel != value)
				{
					// The events use the name "Model", not "MillingModel".
					RaisePropertyChangingEvent("Model");
					millingModel = value;
					RaisePropertyChangedEvent("Model");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Mill parameters
		/// </summary>
		[CycadElement]
		[Category("MillParameters"), Description("Set Mill parameters.")]
        public MillParameters MillParameters
		{
			get { return this.millParameters; }
			set
			{
				if(this.millParameters != value)
				{
					// Replacing the object changes what XmlProcessUnit writes and what
					// XmlProcessUnitResults fills with calculated values.
					RaisePropertyChangingEvent("MillParameters");
					this.millParameters = value;
					RaisePropertyChangedEvent("MillParameters");
				}
			}
		}

		/// <summary>
		/// Gets or sets the ProcessVolume
		/// </summary>
		[Category("Calculation"), Description("BallMill Volume"), CycadElement, Hookable(true), Recordable(true), InvalidateOnChanged(true)] 
		public VolumeAndUnit Volume
		{
			get { return volume; }
			set
			{
				if(volume != value)
				{
					// Volume, materials, temperature and pressure pass true as the event flag;
					// most other process properties here pass nothing. The setters only replace
					// the object, so changing a value inside the same object raises no events.
					RaisePropertyChangingEvent("Volume", true);
					volume = value;
					RaisePropertyChangedEvent("Volume", true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the VesselMaterialsOfConstruction
		/// </summary>
		[Category("Vessel"), Description("BallMill vessel materials of construction"), CycadElement, Hookable(true), Recordable(true), InvalidateOnChanged(true)] 
		public eVesselMaterialsOfConstruction MaterialsOfConstruction
		{
			get { return materialsOfConstruction; }
			set
			{
				if(materialsOfConstruction != value)
				{
					RaisePropertyChangingEvent("MaterialsOfConstruction", true);
					materialsOfConstruction = value;
					RaisePropertyChangedEvent("MaterialsOfConstruction", true);
				}
			}
		}


		/// <summary>
		/// Gets or sets the TemperatureAndUnit
		/// </summary>
		[Category("Operating Conditions"), Description("BallMill Temperature"), CycadElement, Hookable(true), Recordable(true), InvalidateOnChanged(true)] 
		public TemperatureAndUnit Temperature
		{
			get { return temperature; }
			set
			{
				if(temperature != value)
				{
					RaisePropertyChangingEvent("Temperature", true);
					temperature = value;
					RaisePropertyChangedEvent("Temperature", true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the PressureAndUnit
		/// </summary>
		[Category("Operating Conditions"), Description("BallMill Pressure"), CycadElement, Hookable(true), Recordable(true), InvalidateOnChanged(true)] 
		public PressureAndUnit Pressure
		{
			get { return pressure; }
			set
			{
				if(pressure != value)
				{
					RaisePropertyChangingEvent("Pressure", true);
					pressure = value;
					RaisePropertyChangedEvent("Pressure", true);
				}
			}
		}
		/// <summary>
		/// Gets or sets the EnergyBalance.
		/// </summary>
		[Category("EnergyBalance"), CycadElement]
		public eEnergyBalance EnergyBalance
		{
			// Written to both the ParameterList and the nested EnergyBalanceList in
			// XmlProcessUnit.
			get { return energyBalance; }
			set
			{
				if(energyBalance != value)
				{
					RaisePropertyChangingEvent("EnergyBalance");
					energyBalance = value;
					RaisePropertyChangedEvent("EnergyBalance");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Evaporation Rate.
		/// </summary>
		[Category("Calculation"), Description("Set the rate of evaporation of solution from the mill."), CycadElement]
		public EvaporationRateAndUnit EvaporationRate
		{
			get { return evaporationRate; }
			set
			{
				if(evaporationRate != value)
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
		[Category("EnergyBalance"), CycadElement]
		public EnergyRateAndUnit HeatTransferDuty
		{	
			get { return heatTransferDuty; }
			set
			{
				if(heatTransferDuty != value)
				{
					RaisePropertyChangingEvent("HeatTransferDuty");
					heatTransferDuty = value;
					RaisePropertyChangedEvent("HeatTransferDuty");
				}
			}
		}

		/// <summary>
		/// Gets or sets the HeatLoss.
		/// </summary>
		[Category("EnergyBalance"), CycadElement]
		[Description("Sets the amount or returns the calculated amount of heat lost or gained from the environment.")]
        public EnergyLoss HeatLoss
		{	
			get { return heatloss; }
			set
			{
				if(heatloss != value)
				{
					RaisePropertyChangingEvent("HeatLoss");
					heatloss = value;
					RaisePropertyChangedEvent("HeatLoss");
				}
			}
		}

		/// <summary>
		/// Gets or sets the ShaftWork.
		/// </summary>
		[Category("EnergyBalance"), CycadElement]
		[Description("Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring).")]
        public Shaftwork ShaftWork
		{	
			get { return shaftWork; }
			set
			{
				if(this.shaftWork != value)
				{
					RaisePropertyChangingEvent("ShaftWork");
					this.shaftWork = value;
					RaisePropertyChangedEvent("ShaftWork");
				}
			}
		}

		/// <summary>
		/// Gets or sets the setting for the calculation mode.
		/// </summary>
		[Category("Calculation"), Description("Sets the calculation mode.")]
        public eDesignMode DesignMode
		{
			// Changes raise no events and cause no redraw.
			get
			{return designMode;}
			set
			{
				if(designMode != value)
				{
					designMode = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the ReactionSingle.
		/// </summary>
		[Browsable(false)]
        public Reaction ReactionSingle
		{
			get { return reactionSingle; }
			set
			{
				reactionSingle = value;
			}
		}

		#region ----- Drawing -----

		protected override void DrawShape(IRenderEngine engine)
		{
			// Block mode fills and outlines the bounding rectangle and prints Text inside it, then
			// returns before any drum geometry is built.
			if(drawAsBlock==true) 
			{

				Rendering.FillGeometryPrimitive(engine, this.BoundingRectangle);
				Rendering.DrawGeometryPrimitive(engine, this.BoundingRectangle);
				Rendering.DrawString(engine, this.Text, this.BoundingRectangle);
				return;
			}
			// These six points are the corners and the mid-height points of the left and right
			// edges. All drum geometry below is measured from them.
			Point2D ptoptL = new Point2D();
			ptoptL.Y = this.BoundingRectangle.Top;
			ptoptL.X = this.BoundingRectangle.Left;

			Point2D ptoptR = new Point2D();
			ptoptR.Y = this.BoundingRectangle.Top;
			ptoptR.X = this.BoundingRectangle.Right;

			Point2D ptbotL = new Point2D();
			ptbotL.Y = this.BoundingRectangle.Bottom;
			ptbotL.X = this.BoundingRectangle.Left;

			Point2D ptbotR = new Point2D();
			ptbotR.Y = this.BoundingRectangle.Bottom;
			ptbotR.X = this.BoundingRectangle.Right;

			//Drum Centre
			Point2D ptcentR = new Point2D();
			ptcentR.Y = this.BoundingRectangle.Center.Y;
			ptcentR.X = this.BoundingRectangle.Right;

			Point2D ptcentL = new Point2D();
			ptcentL.Y = this.BoundingRectangle.Center.Y;
			ptcentL.X = this.BoundingRectangle.Left;
		
			//Profiles
			MeasurementUnit supportHeight = new MeasurementUnit();
			// For a 2 cm by 2 cm unit: supportHeight is 20% of the width (0.4 cm), boxheight is
			// 20% of the height (0.4 cm), and boxwidth is 5% of the width (0.1 cm).
			supportHeight = (this.BoundingRectangle.Right-this.BoundingRectangle.Left)*0.2;
			MeasurementUnit boxheight = new MeasurementUnit();
			boxheight = (this.BoundingRectangle.Bottom-this.BoundingRectangle.Top)*0.2;
			MeasurementUnit boxwidth = new MeasurementUnit();
			boxwidth = (this.BoundingRectangle.Right-this.BoundingRectangle.Left)*0.05;

			//Discharge Support Rectangle
			Rectangle2D dischgsuprt = new Rectangle2D((IMeasurementUnit)ptcentL.X, (IMeasurementUnit)(ptcentL.Y-supportHeight/2.0), (IMeasurementUnit)boxwidth, (IMeasurementUnit)supportHeight);	
			// The discharge support is a box one boxwidth wide at the left edge, centred
			// vertically. At 2 cm it spans 0.4 cm of height.
			Rendering.FillRectangle(engine, dischgsuprt);
			Rendering.DrawRectangle(engine, dischgsuprt);

			//Feed Support Rectangle
			Rectangle2D feedsuprt = new Rectangle2D((IMeasurementUnit)(ptcentR.X-boxwidth), (IMeasurementUnit)(ptcentR.Y-supportHeight/2.0), (IMeasurementUnit)boxwidth, (IMeasurementUnit)supportHeight);	
			// The feed support mirrors the discharge support against the right edge.
			Rendering.FillRectangle(engine, feedsuprt);
			Rendering.DrawRectangle(engine, feedsuprt);

			//Lines
			Point2D pt1 = new Point2D();
			Point2D pt2 = new Point2D();
			// The first line runs from the top of the right support to the top edge, two boxwidths
			// in from the right corner. This bevels the drum's end.
			pt1.Y = ptcentR.Y-supportHeight/2.0;
			pt1.X = ptcentR.X-boxwidth;
			pt2.Y = ptoptR.Y;
			pt2.X = ptoptR.X-2.0*boxwidth;
			// pt1 and pt2 are reused for each line. The lines are created one after another in
			// outline order, so their ends meet.
			Line ln1 = new Line(pt1, pt2);
			pt1.Y = ptoptR.Y;
			pt1.X = ptoptR.X-2.0*boxwidth;
			pt2.Y = ptoptL.Y;
			pt2.X = ptoptL.X+2.0*boxwidth;
			Line ln2 = new Line(pt1, pt2);
			pt1.Y = ptoptL.Y;
			pt1.X = ptoptL.X+2.0*boxwidth;
			pt2.Y = ptcentL.Y-supportHeight/2.0;
			pt2.X = ptcentL.X+boxwidth;
			Line ln3 = new Line(pt1, pt2);
			// ln4 starts at the bottom of the left support, leaving the support's height open
			// between ln3 and ln4. ln5 to ln7 then trace the bottom edge, the right bevel and the
			// right support's inner side.
			pt1.Y = ptcentL.Y+supportHeight/2.0;
			pt1.X = ptcentL.X+boxwidth;
			pt2.Y = ptbotL.Y;
			pt2.X = ptbotL.X+2.0*boxwidth;
			Line ln4 = new Line(pt1, pt2);
			pt1.Y = ptbotL.Y;
			pt1.X = ptbotL.X+2.0*boxwidth;
			pt2.Y = ptbotL.Y;
			pt2.X = ptbotR.X-2.0*boxwidth;
			Line ln5 = new Line(pt1, pt2);
			pt1.Y = ptbotL.Y;
			pt1.X = ptbotR.X-2.0*boxwidth;
			pt2.Y = ptcentR.Y+supportHeight/2.0;
			pt2.X = ptbotR.X-boxwidth;
			Line ln6 = new Line(pt1, pt2);
			pt1.Y = ptcentR.Y+supportHeight/2.0;
			pt1.X = ptcentR.X-boxwidth;
			pt2.Y = ptcentR.Y-supportHeight/2.0;
			pt2.X = ptcentR.X-boxwidth;
			Line ln7 = new Line(pt1, pt2);

			//Drum Outline
			Polyspline drmotline = new Polyspline();
			// The seven lines are appended in drawing order, going round from the right support
			// over the top to the left, then along the bottom and back up the right side.
			drmotline.AddToTail (ln1);
			drmotline.AddToTail (ln2);
			drmotline.AddToTail (ln3);
			drmotline.AddToTail (ln4);
			drmotline.AddToTail (ln5);
			drmotline.AddToTail (ln6);
			drmotline.AddToTail (ln7);
            // Closing the figure joins the last point back to the first before the outline is
            // filled and drawn.
            drmotline.CloseFigure();
			Rendering.FillGeometryPrimitive(engine, drmotline);
			Rendering.DrawGeometryPrimitive(engine, drmotline);	

			//Drum Bars
			Rectangle2D drmbars1 = new Rectangle2D((IMeasurementUnit)(ptcentR.X-3.0*boxwidth), (IMeasurementUnit)(ptoptR.Y-boxwidth), (IMeasurementUnit)boxwidth, (IMeasurementUnit)(boxheight*5.0+2.0*boxwidth));	
			Rendering.FillRectangle(engine, drmbars1);
			Rendering.DrawRectangle(engine, drmbars1);
			
		}

        /// <summary>
        /// Draws the text of the element.
        /// </summary>
        /// <param name="engine">The render engine context.</param>
        protected override void DrawText(IRenderEngine engine)
		{
			base.DrawText (engine);
			// The tag is drawn only when it is neither empty nor a single space.
			if( this.equipmentTag != "" && this.equipmentTag != " ")
			{
				this.RotateTag(engine);
			}
		}

		private void RotateTag(IRenderEngine engine) 
		{
			// The temporary style and font are disposed when the using blocks end, after the
			// graphics state has been restored.
			using(Style rotatedStyle = new Style())
			{
				rotatedStyle.TextProperties.VerticalAlignment = VerticalAlignment.Top;
				rotatedStyle.TextProperties.HorizontalAlignment = StringAlignment.Near;
				rotatedStyle.OutlineProperties.Weight = LineWeight.Thin;
				using (Font tempFont = new Font(this.Style.TextProperties.Font.Name, this.Style.TextProperties.Font.Size, this.Style.TextProperties.Font.Style)) 
				{
					rotatedStyle.TextProperties.Font = tempFont;
					engine.Graphics.SetStyle(rotatedStyle);
					IRenderGraphics graphics = engine.Graphics; 
					ParagraphText tagText = new ParagraphText("", Rectangle2D.Empty);
					tagText.Text = this.equipmentTag;
					// The tag's box is sized to the measured text and centred on the transformed
					// tag point. For text 1 cm by 0.4 cm at (4, 5.5), it starts at (3.5, 5.3).
					Size2D textSize = Rendering.MeasureString(engine, this.equipmentTag);
					tagText.BoundingRectangle = new Rectangle2D((IMeasurementUnit)(this.EquipmentTagControlPoint.X-textSize.Width/2.0), (IMeasurementUnit)(this.EquipmentTagControlPoint.Y-textSize.Height/2.0), (IMeasurementUnit)textSize.Width, 
						(IMeasurementUnit)textSize.Height);
					// At zero degrees the rotation transform leaves the text upright. Changing
					// this angle rotates the tag about its centre.
					Angle rotatedAngle = new Angle(0.0, AngleUnitType.Degree);

					// The saved state is restored at the end, so the transform and the 0.5 point
					// outline weight do not leak into later drawing.
					IRenderGraphicsState tempState = graphics.SaveState();

					TransformOperationQueue transQueue = new TransformOperationQueue();

					Point2D pCenter = new Point2D();
					if(tagText!=null)
						pCenter = CoordinateConverter.WorldToPage(this, tagText.BoundingRectangle.Center);
					if(tagText==null)
						return;
					transQueue.Enqueue(new TransformRotate(rotatedAngle, pCenter));
					
					graphics.Transform = transQueue.GetCompositeMatrix(graphics.UnitType);

					graphics.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.5, MeasurementUnitType.Point));
					// The text is filled first, then its bounding box is outlined, so the tag
					// appears inside a thin frame.
					CoordinateConverter.WorldToPage(this, tagText).RenderFill(graphics);
					CoordinateConverter.WorldToPage(this, tagText.BoundingRectangle).RenderOutline(graphics); 

					graphics.RestoreState(tempState);
				}
			}
		}
	
		#endregion ----- Drawing -----

		#region ----- Result generation -----

		#region ----- Process unit interface methods -----

		public void XmlProcessUnit(System.Xml.XmlNode node, XmlDocument doc)
		{
			// Builds the ParameterList in the same document as node. It is attached only at the
			// end, after every child entry has been added.
			XmlElement elst = node.OwnerDocument.CreateElement("ParameterList");
			CycadXml cxml = new CycadXml();
	
			cxml.AppendXmlNode(elst, "EquipmentTag", this.equipmentTag);
			// The process type field is written as it stands. It is the ProcessType getter that
			// refreshes this field from ToString().
			cxml.AppendXmlNode(elst, "Type", this.processType);
			cxml.AppendXmlParameterNode(elst, "Volume", this.Volume.Volume, this.Volume.Unit);
			cxml.AppendXmlParameterNode(elst, "Temperature", this.Temperature.Temperature, this.Temperature.Unit);
			cxml.AppendXmlParameterNode(elst, "Pressure", this.Pressure.Pressure, this.Pressure.Unit);
			cxml.AppendXmlParameterNode(elst, "Energy Balance", this.EnergyBalance.ToString(), "");
			cxml.AppendXmlParameterNode(elst, "Milling Model", this.millingModel.ToString(), "");
			// The new instances of EvaporationRateAndUnit, EnergyLoss and Shaftwork only provide
			// the writer methods. The values written come from this unit's fields.
			new EvaporationRateAndUnit().XmlWriteEvaporation(this.evaporationRate, elst);

            millParameters.XmlParameters(elst);
            // The breakage list writer receives the milling model as well as the target element.
            breakageList.XMLWriteBreakageAndSelectionList(elst, millingModel);

			// The energy balance, heat duty, heat loss and shaft work go into a nested
			// EnergyBalanceList inside the ParameterList.
			XmlElement xml = elst.OwnerDocument.CreateElement("EnergyBalanceList");
			cxml.AppendXmlParameterNode(xml, "Energy Balance", this.EnergyBalance.ToString(), "");
			cxml.AppendXmlParameterNode(xml, "Heat Duty", this.heatTransferDuty.EnergyRate, this.heatTransferDuty.Unit);
			new EnergyLoss().XmlHeatLoss(this.heatloss, xml);
			new Shaftwork().XmlShaftwork(this.shaftWork, xml);
			elst.AppendChild(xml);

			reactionExtList.XmlWriteReactions(elst);

			node.AppendChild(elst);
		}

		public void XmlProcessUnitResults(XmlNode nodeP)
		{
			// Expects a ParameterList whose entries each have Name, Value and optional Unit
			// children. Without a ParameterList, nothing is updated.
			XmlNode parameterListNode = nodeP.SelectSingleNode("ParameterList");

			if(parameterListNode!=null)
			{
				System.Xml.XmlNodeList nodeLst = parameterListNode.ChildNodes;

				if(nodeLst!=null)
				{
					for(int i=0; i<nodeLst.Count; i++)
					{
						XmlNode node = nodeLst.Item(i);
						XmlNode Name = node.SelectSingleNode("Name") ;
						// When a Name matches, its Value node must exist, or reading InnerText
						// throws NullReferenceException.
						XmlNode Value = node.SelectSingleNode("Value") ;
						XmlNode Unit = node.SelectSingleNode("Unit") ;

						if(Name!=null && Name.InnerText == "Power Bond")
						{
							// Results are stored as text. They are matched by exact,
							// case-sensitive name, and names that match nothing are skipped.
							this.millParameters.MillResults.PowerProcess.Power = Value.InnerText;
							// The unit is read from the entry's Unit node and kept as it is when
							// the entry has none.
							if(Unit!=null) this.millParameters.MillResults.PowerProcess.Unit = Unit.InnerText;
						}
						if(Name!=null && Name.InnerText == "Power Gross")
						{
							this.millParameters.MillResults.PowerGross.Power = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.PowerGross.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Power Austin")
						{
							this.millParameters.MillResults.PowerAustin.Power = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.PowerAustin.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Power Morrell")
						{
							this.millParameters.MillResults.PowerMorrell.Power = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.PowerMorrell.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Power Overfilling")
						{
							this.millParameters.MillResults.PowerOverfilling.Power = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.PowerOverfilling.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Diameter")
						{
							// The calculated diameter updates the mill's input parameters, not the
							// results block.
							this.millParameters.MillDiameter.Length = Value.InnerText;
							if(Unit!=null) this.millParameters.MillDiameter.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Power Net")
						{
							this.millParameters.MillResults.PowerNet.Power = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.PowerNet.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Power Slurry")
						{
							this.millParameters.MillResults.PowerSlurry.Power = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.PowerSlurry.Unit = Unit.InnerText;
						}

						else if(Name!=null && Name.InnerText == "Feed D80")
						{
							this.millParameters.MillResults.FeedD80.Length = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.FeedD80.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Product D80")
						{
							this.millParameters.MillResults.ProductD80.Length = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.ProductD80.Unit = Unit.InnerText;
						}
							
						else if(Name!=null && Name.InnerText == "Specific Energy Gross")
						{
							this.millParameters.MillResults.GrossSpecificEnergy.SpecificEnergy = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.GrossSpecificEnergy.Unit = Unit.InnerText;
						}
						else if(Name!=null && Name.InnerText == "Operating Work Index")
						{
							this.millParameters.MillResults.OperatingWorkIndex.WorkIndex = Value.InnerText;
							if(Unit!=null) this.millParameters.MillResults.OperatingWorkIndex.Unit = Unit.InnerText;
						}
							
						else if(Name!=null && Name.InnerText == "Mill Load")
						{
							// The mill load is also written back to the input parameters,
							// replacing the value entered.
							this.millParameters.MillLoad.Mass = Value.InnerText;
							if(Unit!=null) this.millParameters.MillLoad.Unit = Unit.InnerText;
						}
					}
				}
			}
			// The breakage results sit inside the ParameterList. If either node is absent, the
			// breakage functions are left unchanged.
			XmlNode breakageListNode = parameterListNode != null ? parameterListNode.SelectSingleNode("BreakageParameterList") : null;
			
			if(breakageListNode!=null)
			{
                System.Xml.XmlNodeList nodeLst = breakageListNode.ChildNodes;
				
				if(nodeLst!=null)
				{
					XmlNode node = null ;
					for(int i=0; i<nodeLst.Count; i++)
					{
						node = nodeLst.Item(i);
						XmlNode Name = node.SelectSingleNode("Name") ;
						
						// Only the S1 child of the Overall entry is read, into the overall
						// function's ParameterS.
						if(Name!=null && Name.InnerText== "Overall")
						{
                            System.Xml.XmlNodeList nodeLstB = node.ChildNodes;
							if(nodeLstB!=null)
							{
								for(int o=0; o<nodeLstB.Count; o++)
								{
									XmlNode nodeB = nodeLstB.Item(o);
									XmlNode breakageName = nodeB.SelectSingleNode("Name") ;
									XmlNode breakageValue = nodeB.SelectSingleNode("Value") ;
								
									if(breakageName!=null && breakageName.InnerText == "S1")
									{
										this.BreakageOverall.ParameterS = breakageValue.InnerText;
									}
								}
							}
						}
					
						// i counts every child of BreakageParameterList, including the Overall
						// entry. So the entry at position i updates BreakageFunctions[i], and an i
						// past the end of that list throws.
						if(Name!=null && Name.InnerText != "Overall" )
						{
                            System.Xml.XmlNodeList nodeLstB = node.ChildNodes;
							if(nodeLstB!=null)
							{
								for(int o=0; o<nodeLstB.Count; o++)
								{
									XmlNode nodeB = nodeLstB.Item(o);
									XmlNode breakageName = nodeB.SelectSingleNode("Name") ;
									XmlNode breakageValue = nodeB.SelectSingleNode("Value") ;
								
									if(breakageName!=null && breakageName.InnerText == "S1")
									{
										this.BreakageList.BreakageFunctions[i].ParameterS = breakageValue.InnerText;
									}
								}
							}
						}
					}
				}
			}
			

		}

		/// <summary>
		/// Writes one row at row, from column col + 1 onward. For col = 0: type goes in 1, column 2
		/// is skipped, then temperature 3, pressure 4, volume 5, design volume 6, material 7, mass
		/// in 8, mass out 9, difference 10, heat duty 11. The row is returned unchanged.
		/// </summary>
		public int EquipmentList(int row, int col, SheetView shv)
		{
			int i = col;
			int jj = row;

			i = i+1;
			// An empty equipment type is filled permanently from the process type field, so later
			// saves keep the copied text.
			if(this.equipmentType == "")
			{
				this.equipmentType = this.processType;
			}
			shv.Cells[jj, i].Text = this.equipmentType;

			i = i+1;
			i = i+1;

			shv.Cells[jj, i].Text = this.Temperature.Temperature+", "+this.Temperature.Unit;

			i = i+1;
			shv.Cells[jj, i].Text = this.Pressure.Pressure+", "+this.Pressure.Unit;

			i = i+1;
			shv.Cells[jj, i].Text = this.VolumeToUnit();

			i = i+1;
			shv.Cells[jj, i].Text = this.VolumeDesignToUnit();

			i = i+1;
			shv.Cells[jj, i].Text = this.MaterialsOfConstruction.ToString();

			double massIn=0.0;
			double massOut=0.0;

            // The three mass cells share one number cell type showing four decimal places.
            NumberCellType numType = new NumberCellType();
            numType.DecimalPlaces = 4;

			i = i+1;
			massIn = this.MassToUnit();
			shv.Cells[jj, i].Value = this.MassToUnit() ;
			shv.Cells[jj, i].CellType = numType;

			i = i+1;
			massOut = this.MassFromUnit();
			shv.Cells[jj, i].Value = massOut ;
			shv.Cells[jj, i].CellType = numType;

			i = i+1;
			// The cell shows mass out minus mass in. With 10.0 in and 9.5 out it displays -0.5000.
			shv.Cells[jj, i].Value = (massOut-massIn) ;
			shv.Cells[jj, i].CellType = numType;

			i = i+1;
			shv.Cells[jj, i].Text = this.heatTransferDuty.EnergyRate+" "+this.heatTransferDuty.Unit;

        return jj;
		}

		/// <summary>
		/// Each helper call creates a new MassAndEnergyFlowsProcessUnit and passes this unit to it.
		/// </summary>
		private double MassToUnit()
		{
			MassAndEnergyFlowsProcessUnit mass = new MassAndEnergyFlowsProcessUnit();
			return mass.MassToUnit(this);
		}
		private double MassFromUnit()
		{
			MassAndEnergyFlowsProcessUnit mass = new MassAndEnergyFlowsProcessUnit();
			return mass.MassFromUnit(this);

		}

		private string VolumeToUnit()
		{
			MassAndEnergyFlowsProcessUnit mass = new MassAndEnergyFlowsProcessUnit();
			int decplaces = 2;
			// The format string becomes "{0:f2}", so 12.3456 in cubic metres would show as "12.35,
			// " followed by the unit text from ProcessStreamVolumeUnits.
			string fstr = "{0:f"+decplaces.ToString()+"}";
			double value = mass.VolumeToUnit(this);
			string opunit = mass.ProcessStreamVolumeUnits();

			return string.Format(fstr, value) + ", " + opunit;

		}

		private string VolumeDesignToUnit()
		{
			MassAndEnergyFlowsProcessUnit mass = new MassAndEnergyFlowsProcessUnit();
			int decplaces = 2;
			string fstr = "{0:f"+decplaces.ToString()+"}";
			double value = mass.VolumeDesignToUnit(this);
			string opunit = mass.ProcessStreamVolumeUnits();

			return string.Format(fstr, value) + ", " + opunit;
		}

		/// <summary>
		/// Writes nothing to the sheet and returns the next row, so 4 gives 5.
		/// </summary>
		public int ProcessDesignCriteria(int Row, SheetView pdc)
		{
			return Row+1;
		}

		#endregion ----- Process unit interface methods -----

		#endregion ----- Result generation -----

		/// <summary>
		/// Returning false stops the element's text from being edited in place; Text can still be
		/// set through the property.
		/// </summary>
		public override bool CanEditText()
		{
			return false;
		}
	}
}
