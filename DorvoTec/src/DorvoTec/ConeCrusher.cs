/*
 * Models a cone crusher as a process unit on a diagram. It holds operating conditions,
 * energy-balance settings, reactions and breakage and selection functions, and exposes them as
 * property-grid properties that mostly raise changing and changed events around each real change.
 * It saves these values to a versioned archive, reads them back from several older formats, and
 * exports them to an XML tree and to a spreadsheet row. When the unit is added to a diagram it
 * creates inlet, outlet and design connection points and places an equipment tag relative to the
 * symbol; a yellow control handle lets the user drag the tag, and the stored offset is reapplied
 * when the unit moves or is resized. DrawShape renders either a detailed symbol built from
 * fractions of the bounding rectangle or a plain block with text, and DrawText adds the equipment
 * tag on top.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Design;
using System.Drawing.Design;

namespace DorvoTec
{
	/// <summary>
	/// This is the class used to model a cone Crusher element, which can be placed in an CycadDOM.
	/// </summary>
	[Serializable()]
	[CycadElement("Process Unit")]
    [CustomElementType("ConeCrusher", "Jordan", "Deprecated")]
    [Description("ConeCrusher")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
    public class ConeCrusher : Custom2DElement, IMill, IProcessUnit, IReactor, IDesignPointContainer, IProcessUnitResults, IEvaporationRate
	{
		/// <summary>
		/// When true, DrawShape draws only a filled rectangle with Text inside instead of the
		/// detailed symbol. The flag is saved and restored with the element, so a loaded unit keeps
		/// its drawing style.
		/// </summary>
		bool drawAsBlock;

		#region Properties

		#region References
		/// <summary>
		/// Backing field for UndoableProperty. It is not part of the archive written by
		/// SerializeObjectInfo and is not copied by CloneInternals.
		/// </summary>
		string undoableProperty;
		/// <summary>
		/// Backing field for the IMill ReactionSingle property. It is held only in memory and is
		/// not written to the archive.
		/// </summary>
		Reaction reactionSingle;
	
		#endregion

		#region Top

		/// <summary>
		/// Whether the unit is to be calculated. It defaults to true, and archives that predate
		/// this field leave the default in place.
		/// </summary>
		bool active = true;
		/// <summary>
		/// Display text for the Parameters property. The value is only a label; the Editor
		/// attribute on Parameters supplies the editing UI.
		/// </summary>
		string parameters = "Parameters";

        /// <summary>
        /// Breakage and selection functions for the crushing model. The field is public and is also
        /// reached through BreakageList and BreakageOverall. On load, newer formats replace it with
        /// a stored list, while older formats append functions one by one to this initialized
        /// instance.
        /// </summary>
        public BreakageAndSelectionList breakageList = new BreakageAndSelectionList();

        /// <summary>
        /// Display text for the read-only Reactions property. The reaction data itself lives in
        /// reactionExtList.
        /// </summary>
        string reactions = "Reactions";
		
		ArrayList reactionList = new ArrayList();
		ReactionExtList reactionExtList = new ReactionExtList();

		/// <summary>
		/// OnAddToDiagram hands this same list object to the design point. Assigning a new list
		/// through ComponentsList after the unit has been added does not change the list the design
		/// point holds.
		/// </summary>
		ArrayList componentsList = new ArrayList();
		ArrayList selectedList = new ArrayList();

		/// <summary>
		/// Filled only when loading archives older than 1.0.0.2. SerializeObjectInfo never writes
		/// it.
		/// </summary>
		PowerAndUnit motorPower = new PowerAndUnit();
		VolumeAndUnit volume = new VolumeAndUnit();
		TemperatureAndUnit temperature = new TemperatureAndUnit();
		PressureAndUnit pressure = new PressureAndUnit();

		/// <summary>
		/// Written as an int and read back through a short cast, as are the other enum fields in
		/// this class.
		/// </summary>
		eEnergyBalance energyBalance = eEnergyBalance.CalculateHeatDuty;
		HeatTransferAndUnit heatTransferCoefficient = new HeatTransferAndUnit();
		EvaporationRateAndUnit evaporationRate = new EvaporationRateAndUnit();
		eReactorModel reactorModel = eReactorModel.Stoichiometric;
        /// <summary>
        /// Selected milling model. XmlProcessUnit also passes it to the breakage list when that
        /// list writes its XML.
        /// </summary>
        eMillingModel crushingModel = eMillingModel.MillAcharEquation;

		EnergyRateAndUnit heatTransferDuty = new EnergyRateAndUnit();
		EnergyRateAndUnit heatLoss = new EnergyRateAndUnit();
		eVesselMaterialsOfConstruction materialsOfConstruction = eVesselMaterialsOfConstruction.MildSteel;

        /// <summary>
        /// Current heat-loss and shaft-work objects. Every save writes both, and they are read back
        /// when the archive version is greater than 1.0.0.1.
        /// </summary>
        EnergyLoss heatloss = new EnergyLoss();
        Shaftwork shaftWork = new Shaftwork();

        /// <summary>
        /// Mill load mass. XmlProcessUnit writes it as "Mill Load" under EquipmentParameterList.
        /// </summary>
        MassAndUnit load = new MassAndUnit();
        #endregion

        #region Appearance

        Style style = new Style();

		// Element Points
		ConnectionPoint input1 = new ConnectionPoint(ConnectionPointType.StreamInlet, ElementPointPositionType.Top, "Inlet");
		ConnectionPoint output1 = new ConnectionPoint(ConnectionPointType.StreamOutlet, ElementPointPositionType.Bottom, "Outlet");
		/// <summary>
		/// OnAddToDiagram adds the inlet, outlet and this design point to ConnectionPoints, but
		/// only when that collection is empty. Deserialization replaces designpt with the design
		/// point stored in the archive.
		/// </summary>
		DesignPoint designpt = new DesignPoint(ConnectionPointType.StreamInlet, ElementPointPositionType.Home, "Design Point");

		#endregion

		#region MineralProcess

		/// <summary>
		/// Starts at -1 until a value is assigned through ProcessUnitID. It is saved and restored
		/// with the element.
		/// </summary>
		int processUnitID = -1;
		/// <summary>
		/// Every read of ProcessType overwrites this field with the type name. Serialization and
		/// XML export therefore write whatever value that getter last stored.
		/// </summary>
		string processType = "";
		string equipmentTag = "";
		string equipmentDescription = "";
		string equipmentType = "";

		eDesignMode designMode = eDesignMode.Simulation;
		/// <summary>
		/// Created only by the public constructor. A deserialized unit gets a collection only when
		/// the archive holds at least one design point; otherwise DesignPoints stays null.
		/// </summary>
		ConnectionPointCollection designPoints;

		/// <summary>
		/// The yellow handle used to drag the equipment tag. BuildControlPoints creates it the
		/// first time it runs.
		/// </summary>
		ControlPoint pTagControlPoint;
		/// <summary>
		/// Position of the tag relative to the symbol. It is not stored in the archive:
		/// deserialization rebuilds it from the stored tag location, and MoveElementPointCallback
		/// updates it when the handle is dragged.
		/// </summary>
		Point2D pTagControlPointOffset;
		/// <summary>
		/// Stays false on a new unit, so the first OnAddToDiagram call pushes the tag below the
		/// symbol. Deserialization sets it to true and CloneInternals copies it, so a loaded or
		/// copied unit keeps its existing offset.
		/// </summary>
		bool tagLocationPlaced = false;

		/// <summary>
		/// Absolute position of the equipment tag, starting at (0.5, 0.5) m. It is stored in the
		/// archive and is what RotateTag centres the tag text on.
		/// </summary>
		Point2D pTagControlPointLocation = new Point2D(0.5, 0.5, MeasurementUnitType.Meter);

		int numberOf = 1;
		#endregion

		#endregion

		#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		public ConeCrusher()
		{
		    // Gives a new unit a 0.5 mm outline through the Style property. The design-point
		    // collection is created on the next line because the deserialization constructor does
		    // not create one.
		    MeasurementUnit weight = new MeasurementUnit(0.5, MeasurementUnitType.Millimeter);
			Style.OutlineProperties.Weight = new LineWeight(weight);

			designPoints = new ConnectionPointCollection(this);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ConeCrusher(StructuredDeserializationArchive archive): base(archive)
		{
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			int i;

			// The base class writes its data first, so this class's data follows it in the
			// archive. DeserializeObjectInfo reads in the same order.
			base.SerializeObjectInfo(archive);
            // Writes the current format number, 2.0.0.10. DeserializeObjectInfo must read each
            // field below in exactly this order and branch on this number. A new field belongs at
            // the end of the write sequence, under a raised version and a matching guarded read.
            archive.WriteVersion(2, 0, 0, 10);

            archive.WriteObject(reactionExtList);

			archive.WriteObject(volume);
			archive.WriteObject(temperature);
			archive.WriteObject(pressure);
			archive.Write((int) energyBalance);
			archive.Write((int) reactorModel);
			archive.Write((int) designMode);

			archive.Write(processUnitID);
			archive.Write(equipmentTag);
			archive.Write(equipmentDescription);
			archive.Write(processType);

			archive.WriteObject(heatTransferCoefficient);
			archive.WriteObject(heatTransferDuty);
			archive.WriteObject(evaporationRate);
			archive.Write((int) materialsOfConstruction);

			// A missing collection is written as count 0, so the reader still finds a count at
			// this position. On reading, a count of 0 leaves DesignPoints null.
			if(designPoints == null)
			{
				archive.Write((int) 0);
			}
			else
			{
				archive.Write(designPoints.Count);

				for(i=0; i < designPoints.Count; i++)
					archive.WriteObject((DesignPoint) designPoints[i]);
			}

			// The unit's own design point is written separately, after the list. The reader reads
			// it at the same position and overwrites whatever the list loop last assigned.
			archive.WriteObject(designpt);

			// Only the absolute tag location is stored here. The tag offset is rebuilt from it on
			// load.
			DomSerializationHelper.WritePoint2D(archive, pTagControlPointLocation);

			archive.Write((int) crushingModel);

            archive.WriteObject(heatloss);
            archive.WriteObject(shaftWork);

            archive.Write((int) numberOf);
            archive.Write(drawAsBlock);

			archive.Write(equipmentType);

			archive.WriteObject(breakageList);	

			archive.WriteObject(load);

			archive.Write(active);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			int i;
			int count;

			// Reads the base data first, mirroring the order in which SerializeObjectInfo wrote
			// it.
			base.DeserializeObjectInfo(archive);
			// The stored version is encoded as a single integer, so it can be compared with
			// DottedVersion.BuildVersion results using <, == and >.
			int version = archive.ReadVersion(2, 0, 0, 10);

            if (version < DottedVersion.BuildVersion(2, 0, 0, 0))
            {
                int n = archive.ReadInt32();
                for (int j = 0; j < n; j++)
                {
                    reactionExtList.ReactionList.Add(archive.ReadObject() as Reaction);
                }
            }
            else
            {
                reactionExtList = archive.ReadObject() as ReactionExtList;
            }

			volume = archive.ReadObject() as VolumeAndUnit;
			if(version < DottedVersion.BuildVersion(1, 0, 0, 2))
				motorPower = archive.ReadObject() as PowerAndUnit;

			temperature = archive.ReadObject() as TemperatureAndUnit;
			pressure = archive.ReadObject() as PressureAndUnit;
			energyBalance = (eEnergyBalance) (short) archive.ReadInt32();
			reactorModel = (eReactorModel) (short) archive.ReadInt32();	
			designMode = (eDesignMode) (short) archive.ReadInt32();

			processUnitID = archive.ReadInt32();
			equipmentTag = archive.ReadString();
			equipmentDescription = archive.ReadString();
			processType = archive.ReadString();

			heatTransferCoefficient = archive.ReadObject() as HeatTransferAndUnit;
			heatTransferDuty = archive.ReadObject() as EnergyRateAndUnit;
			evaporationRate = archive.ReadObject() as EvaporationRateAndUnit;
			materialsOfConstruction = (eVesselMaterialsOfConstruction) (short) archive.ReadInt32();	

			count = 0;
			if(version != DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				count = archive.ReadInt32();

				// A collection is created only when there is something to put in it. An archive
				// with count 0 therefore leaves a deserialized unit's DesignPoints null.
				if(designPoints == null && count > 0)
					designPoints = new ConnectionPointCollection(this);

				if(designPoints != null)
				{
					for(i=0; i < count; i++)
					{
						// Each list entry goes into designpt and then into the collection. The
						// read after the loop overwrites designpt again, so designpt ends up as
						// the separately stored design point rather than the last entry in the
						// list.
						designpt = archive.ReadObject() as DesignPoint;

						if(designPoints != null)
							designPoints.Add(designpt);
					}
				}
			}

			designpt = archive.ReadObject() as DesignPoint;

			pTagControlPointLocation = DomSerializationHelper.ReadPoint2D(archive);
			// The offset is not stored; it is taken from the stored tag location.
			pTagControlPointOffset = new Point2D(pTagControlPointLocation.X - BoundingRectangle.Center.X, pTagControlPointLocation.Y - BoundingRectangle.Center.Y);
			// Marks the tag as already placed, so OnAddToDiagram on a loaded unit keeps the stored
			// position instead of shifting the tag down again.
			tagLocationPlaced = true;

			crushingModel = (eMillingModel) (short) archive.ReadInt32();	

			if(version == DottedVersion.BuildVersion(1, 0, 0, 1))
				heatLoss = archive.ReadObject() as EnergyRateAndUnit;
			else if(version > DottedVersion.BuildVersion(1, 0, 0, 1))
			{
                heatloss = archive.ReadObject() as EnergyLoss;
                shaftWork = archive.ReadObject() as Shaftwork;
			}

            // The checks below use strict "greater than". A field first written in format
            // 1.0.0.N+1 is therefore read only when version > 1.0.0.N.
            if (version > DottedVersion.BuildVersion(1, 0, 0, 2))
            {
                numberOf = archive.ReadInt32();
            }
            if (version > DottedVersion.BuildVersion(1, 0, 0, 3))
            {
                drawAsBlock = archive.ReadBoolean();
            }
            if (version > DottedVersion.BuildVersion(1, 0, 0, 4))
            {
                equipmentType = archive.ReadString();
            }
			if(version < DottedVersion.BuildVersion(2, 0, 0, 10))
			{
				if(version > DottedVersion.BuildVersion(1, 0, 0, 5))
				{
					// count is reused here as the number of breakage functions. Its design-point
					// count value has already been used by this point.
					count = archive.ReadInt32();
					for(i=0; i < count; i++)
						breakageList.BreakageFunctions.Add(archive.ReadObject() as BreakageAndSelectionFunction);

					breakageList.BreakageOverall = archive.ReadObject() as BreakageAndSelectionFunction;
				}
			}
			else
			{
				breakageList = archive.ReadObject() as BreakageAndSelectionList;
			}

			if(version > DottedVersion.BuildVersion(1, 0, 0, 6))
				load = archive.ReadObject() as MassAndUnit;

			if(version > DottedVersion.BuildVersion(1, 0, 0, 7))
				active = archive.ReadBoolean();
		}

		#endregion

		#region Copying

		/// <summary>
		/// Copy framework internals to shallow copy.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Lets the base class copy its own internals first. The next line stops when the copy
			// is not a ConeCrusher, because the assignments below need that type.
			base.CloneInternals(shallowCopy, resetNontransferableData);
			// Value objects below are copied with Clone, so the copy does not share them with the
			// original. Assignments through ReactionList, Volume, Temperature, Pressure,
			// EnergyBalance, ProcessType and Style go through their setters and may raise change
			// events on the copy. The remaining assignments set fields directly and raise no
			// events.
			if(!(shallowCopy is ConeCrusher)) return;

            (shallowCopy as ConeCrusher).ReactionList = (ReactionExtList)this.ReactionList.Clone();
			(shallowCopy as ConeCrusher).Volume = (VolumeAndUnit) this.Volume.Clone();
			(shallowCopy as ConeCrusher).Temperature = (TemperatureAndUnit) this.Temperature.Clone();
			(shallowCopy as ConeCrusher).Pressure = (PressureAndUnit) this.Pressure.Clone();

			(shallowCopy as ConeCrusher).EnergyBalance = this.energyBalance;
			(shallowCopy as ConeCrusher).reactorModel = this.reactorModel;
			(shallowCopy as ConeCrusher).designMode = this.designMode;

			(shallowCopy as ConeCrusher).equipmentTag = this.equipmentTag;
			(shallowCopy as ConeCrusher).equipmentDescription = this.equipmentDescription;
			(shallowCopy as ConeCrusher).ProcessType = this.processType;

			(shallowCopy as ConeCrusher).heatTransferCoefficient = (HeatTransferAndUnit) this.heatTransferCoefficient.Clone();
			(shallowCopy as ConeCrusher).heatTransferDuty = (EnergyRateAndUnit) this.heatTransferDuty.Clone();

			(shallowCopy as ConeCrusher).Style = (Style) this.Style.Clone();

			(shallowCopy as ConeCrusher).crushingModel = this.crushingModel;
			(shallowCopy as ConeCrusher).heatloss = (EnergyLoss) this.heatloss.Clone();
			(shallowCopy as ConeCrusher).equipmentType = this.equipmentType;

			(shallowCopy as ConeCrusher).pTagControlPointLocation = this.pTagControlPointLocation;
			(shallowCopy as ConeCrusher).pTagControlPointOffset = this.pTagControlPointOffset;
			(shallowCopy as ConeCrusher).tagLocationPlaced = this.tagLocationPlaced;
			(shallowCopy as ConeCrusher).breakageList = (BreakageAndSelectionList) this.breakageList.Clone();
		}

		#endregion

		#region MetaData
		/// <summary>
		/// Friendly name of the element.
		/// </summary>
		[Browsable(false)] 
		public override string FriendlyTypeName
		{
			// Returns a fixed name regardless of the instance's state.
			get { return "ConeCrusher"; }
		}

		/// <summary>
		/// Description of element.
		/// </summary>
		[Browsable(false)] 
		public override string Description
		{
			get {return "ConeCrusher";}
		}
        
		/// <summary>
		/// Hides the base Text so it can be shown in the Appearance category. The setter raises
		/// changing and changed events and invalidates the unit only when the value actually
		/// differs. The text is drawn only when DrawAsBlock is true.
		/// </summary>
		[Category("Appearance"), Description("Text description that is drawn when the unit is drawn as a block."), Hookable(true), Recordable(true), InvalidateOnChanged(true), MergableProperty(false), CycadElement()]
		public new string Text
		{
			get {return base.Text;}
			set
			{
				if(base.Text != value)
				{
					this.RaisePropertyChangingEvent("Text", false);
					base.Text = value;
                    Invalidate();
					this.RaisePropertyChangedEvent("Text", false);
				}
			}
		}

		/// <summary>
		/// Changing this flag invalidates the unit so DrawShape redraws it in the other style. An
		/// unchanged value raises no events.
		/// </summary>
		[Category("Appearance"), Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram"), CycadElement()]
		public bool DrawAsBlock
		{
			get {return drawAsBlock;}
			set
			{
				if(drawAsBlock != value)
				{
					this.RaisePropertyChangingEvent("DrawAsBlock");
					drawAsBlock = value;
					Invalidate();
					this.RaisePropertyChangedEvent("DrawAsBlock");
				}
			}
		}

		#region User Properties
		/// <summary>
		/// The setter raises changing and changed events only when the value differs. It does not
		/// call Invalidate itself.
		/// </summary>
		[InvalidateOnChanged(true), Category("Custom Properties"), Description("Gets or sets the NonUndoableProperty's value.")]
		public string UndoableProperty
		{
			get {return undoableProperty;}
			set
			{
				if(undoableProperty != value)
				{
					this.RaisePropertyChangingEvent("UndoableProperty", false);
					undoableProperty = value;
					this.RaisePropertyChangedEvent("UndoableProperty", false);
				}
			}
		}
		#endregion

		#region Appearance
		/// <summary>
		/// Hides the base Visible to add property-grid attributes. It follows the same pattern:
		/// compare, raise changing, assign, invalidate, raise changed.
		/// </summary>
		[Category("Appearance"), Description("Visibility"), Hookable(true), Recordable(true), InvalidateOnChanged(true), MergableProperty(false), CycadElement()]
		public new bool Visible
		{
			get {return base.Visible;}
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
		/// Replacing the style invalidates the unit. The outline weight set in the constructor
		/// lives on the style object that this property returns.
		/// </summary>
		[Category("Appearance"), Description("Style"), CycadElement()]
		public new IxdaLio.DrariRix.Style Style
		{
			get {return base.Style;}
			set
			{
				if(base.Style != value)
				{
					this.RaisePropertyChangingEvent("Style", true);
					base.Style = value;
					this.Invalidate();
					this.RaisePropertyChangedEvent("Style", true);
				}
			}
		}

		/// <summary>
		/// Any size given in Display units is turned into a 2 m by 2 m square by
		/// OnSizePositionChanged after the base class applies it.
		/// </summary>
		[Category("Appearance"), Description("Size"), CycadElement()]
		public new Size2D Size
		{
			get {return base.Size;}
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

		[Category("Appearance"), Description("Opacity"), CycadElement()]
		public new float Opacity
		{
			get {return base.Opacity;}
			set
			{
				if(base.Opacity != value)
				{
					this.RaisePropertyChangingEvent("Opacity", false);
					base.Opacity = value;
					this.Invalidate();
					this.RaisePropertyChangedEvent("Opacity", false);
				}
			}
		}

		[Category("Appearance"), Description("Pinpoint"), CycadElement()]
		public new ElementPinPoint PinPoint
		{
			get {return base.PinPoint;}
			set
			{
				if(base.PinPoint != value)
				{
					this.RaisePropertyChangingEvent("Pinpoint", false);
					base.PinPoint = value;
					this.Invalidate();
					this.RaisePropertyChangedEvent("Pinpoint", false);
				}
			}
		}

		/// <summary>
		/// Exposes the base collection read-only under the Process Unit category. It is filled with
		/// the inlet, outlet and design point in OnAddToDiagram.
		/// </summary>
		[Category("Process Unit"), Description("Connection points for the connection of input and output streams to the unit"), CycadElement()]
		public new ConnectionPointCollection ConnectionPoints
		{
			get {return base.ConnectionPoints;}
		}

		#endregion

		#region MineralProcess

		/// <summary>
		/// Adds the tag handle only in the call that creates it; later calls return the base
		/// collection unchanged. The handle starts at an empty point because its real location
		/// comes from GetElementPointLocationCallback.
		/// </summary>
		protected override ControlPointCollection BuildControlPoints()
		{
			ControlPointCollection controlPoints = base.BuildControlPoints();

			if(pTagControlPoint == null)
			{
				pTagControlPoint = new ControlPoint(ElementPointPositionType.Location, Point2DExtended.Empty);
				pTagControlPoint.FillColor = Color.Yellow;
				controlPoints.Add(pTagControlPoint);
			}

			return controlPoints;
		}

		/// <summary>
		/// Returning true for the tag handle routes its location and movement through the callbacks
		/// below. All other points are left to the base class.
		/// </summary>
		public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)
		{
			if(elementPoint == pTagControlPoint)
				return true;

			return base.GetElementPointCallbackSupported(elementPoint);
		}

		/// <summary>
		/// The tag handle is reported at the stored tag location, so dragging starts from where the
		/// tag is drawn.
		/// </summary>
		public override Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
		{
			if(elementPoint == pTagControlPoint)
				return pTagControlPointLocation;

			return base.GetElementPointLocationCallback(elementPoint);
		}

		/// <summary>
		/// Accepts every move and leaves offset unchanged, whichever element point is dragged.
		/// </summary>
		public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
		{
			return true;
		}

		/// <summary>
		/// Only the tag handle is handled here; moves of other points are not passed to the base.
		/// The new offset is measured from the centre of the bounding rectangle. Assigning
		/// EquipmentTagControlPoint afterwards raises the property and size-position events.
		/// </summary>
		public override void MoveElementPointCallback(ElementPoint elementPoint, Size2D offset)
		{
			if(elementPoint == pTagControlPoint)
			{
				Point2D tagLocation = EquipmentTagControlPoint;
				tagLocation.Offset((Point2D) offset);

				pTagControlPointOffset.X = tagLocation.X - BoundingRectangle.Center.X;
				pTagControlPointOffset.Y = tagLocation.Y - BoundingRectangle.Center.Y;

				EquipmentTagControlPoint = tagLocation;
			}
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram (document);

			// Gives the design point the same components list object that this unit holds.
			designpt.ComponentsList = componentsList;

			// Adding the points only to an empty collection means a unit that is re-added or
			// loaded with points already present does not get duplicates.
			if(ConnectionPoints.Count == 0)
			{
				ConnectionPoints.Add(input1);
				ConnectionPoints.Add(output1);
				ConnectionPoints.Add(designpt);
			}

            Point2D ptLocation = BoundingRectangle.Center;

            // Moves the tag below the centre by three quarters of the height, on the first add
            // only. For a 2 m tall symbol the tag sits 1.5 m below the centre; a re-added, pasted
            // or loaded unit keeps its stored offset.
            if (!tagLocationPlaced)
                pTagControlPointOffset.Y += BoundingRectangle.Height / 2 * 1.5;
            tagLocationPlaced = true;
            // The tag is placed at the centre of the bounding rectangle plus the offset, so a
            // loaded unit reproduces the offset rebuilt in deserialization.
            ptLocation.Offset(pTagControlPointOffset);

			pTagControlPointLocation = ptLocation;
			PositionConnectionPoints();
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);

			// A size given in display units is replaced with a fixed 2 m by 2 m square. Setting
			// Size here may raise this event again, but the second time the size is no longer a
			// display size.
			if (base.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				base.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
            }

			// Recomputes the tag location as Location plus the stored offset after every size or
			// position change, so the tag moves with the unit.
			Point2D ptTagControlPointLocation = new Point2D(this.Location.X, this.Location.Y);

			ptTagControlPointLocation.X = ptTagControlPointLocation.X + pTagControlPointOffset.X;
			ptTagControlPointLocation.Y = ptTagControlPointLocation.Y + pTagControlPointOffset.Y;
			pTagControlPointLocation = ptTagControlPointLocation;
		}

		private void PositionConnectionPoints()
		{
		}

		/// <summary>
		/// The setter changes the mode without raising property-change events or invalidating the
		/// unit.
		/// </summary>
		[Category("Calculation"), Description("Sets the calculation mode.")]
		public eDesignMode DesignMode
		{
			get {return designMode;}
			set
			{
				if(designMode != value)
				{
					designMode = value;
				}
			}
		}

		/// <summary>
		/// Replacing the heat-loss object raises change events. Changes made inside the existing
		/// object do not pass through this setter.
		/// </summary>
		[Category("EnergyBalance"), Description("Sets the amount or returns the calculated amount of heat lost or gained from the environment."), CycadElement()]
		public EnergyLoss HeatLoss
		{
			get {return heatloss;}
			set
			{
				if(heatloss != value)
				{
					this.RaisePropertyChangingEvent("HeatLoss");
					heatloss = value;
					this.RaisePropertyChangedEvent("HeatLoss");
				}
			}
		}

		/// <summary>
		/// Same pattern as HeatLoss. The object is written to the archive and to the
		/// EnergyBalanceList XML element.
		/// </summary>
		[Category("EnergyBalance"), Description("Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring)."), CycadElement()]
		public Shaftwork ShaftWork
		{
			get {return shaftWork;}
			set
			{
				if(shaftWork != value)
				{
					this.RaisePropertyChangingEvent("ShaftWork");
					shaftWork = value;
					this.RaisePropertyChangedEvent("ShaftWork");
				}
			}
		}


        /// <summary>
        /// Read-only display string. The Editor attribute supplies the reaction editor, and the
        /// data it works on is reached through ReactionList.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Category("Calculation"), Description("Reactions Property Editor"), Hookable(true), InvalidateOnChanged(true), MergableProperty(false)]
        [CycadElement()]
        [Editor(typeof(UIReactionEventEditor), typeof(UITypeEditor))]
		public string Reactions
		{
			get {return reactions;}
		}


        /// <summary>
        /// The getter returns the field as is, including null. The setter raises events only when
        /// the reference changes. CloneInternals assigns a cloned list through this setter.
        /// </summary>
        [Browsable(false)]
        public ReactionExtList ReactionList
        {
            get
            {
                if (reactionExtList != null)
                    return reactionExtList;
                else
                    return null;
            }
            set
            {
                if (reactionExtList != value)
                {
                    this.RaisePropertyChangingEvent("ReactionList", true);
                    reactionExtList = value;
                    this.RaisePropertyChangedEvent("ReactionList", true);
                }
            }
        }

        /// <summary>
        /// Reads straight through breakageList, so it depends on that list being non-null.
        /// </summary>
        public BreakageAndSelectionFunction BreakageOverall
        {
            get { return breakageList.BreakageOverall; }
        }

        /// <summary>
        /// The setter raises change events only for a different list reference. Edits made to the
        /// existing list raise none.
        /// </summary>
        [Browsable(false)]
        public BreakageAndSelectionList BreakageList
        {
            get
            {
                if (breakageList != null)
                    return breakageList;
                else
                    return null;
            }
            set
            {
                if (breakageList != value)
                {
                    this.RaisePropertyChangingEvent("BreakageList", true);
                    breakageList = value;
                    this.RaisePropertyChangedEvent("BreakageList", true);
                }
            }
        }

		/// <summary>
		/// Plain get and set with no events. The value is only the label shown for the editor.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		[Category("Calculation"), Description("Edit parameters."), Hookable(true), InvalidateOnChanged(true), MergableProperty(false)]
		[CycadElement()]
        [Editor(typeof(ValleDex.UIPartitionCurveParameterPropertyEventEditor), typeof(UITypeEditor))]
		public string Parameters
		{
			get {return parameters;}
			set {parameters = value;}
		}

		/// <summary>
		/// Raises its events under the name "Model" rather than "MillingModel". The value is also
		/// saved as an int and used when writing breakage XML.
		/// </summary>
		[Category("Calculation"), Description("Choose the model type for the calculation of the thickener."), CycadElement()]
		public eMillingModel MillingModel
		{
			get {return crushingModel;}
			set
			{
				if(crushingModel != value)
				{
					RaisePropertyChangingEvent("Model");
					crushingModel = value;
					RaisePropertyChangedEvent("Model");
				}
			}
		}

		[Category("Calculation"), Description("Set the load of the mill in tonnage of solids excluding media such as balls."), CycadElement()]

		public MassAndUnit Load
		{
			get {return load;}
			set
			{
				if(load != value)
				{
					RaisePropertyChangingEvent("Load");
					load = value;
					RaisePropertyChangedEvent("Load");
				}
			}
		}

        /// <summary>
        /// Volume, materials of construction, temperature and pressure follow the same setter
        /// pattern: no effect for an identical value, otherwise a changing event, the assignment
        /// and a changed event.
        /// </summary>
        [Category("Calculation"), Description("ConeCrusher Volume"), Hookable(true), Recordable(true), InvalidateOnChanged(true), CycadElement()]
		public VolumeAndUnit Volume
		{
			get {return volume;}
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

        [Category("Vessel"), Description("ConeCrusher vessel materials of construction"), Hookable(true), Recordable(true), InvalidateOnChanged(true), CycadElement()]
		public eVesselMaterialsOfConstruction MaterialsOfConstruction
		{
			get {return materialsOfConstruction;}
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

        [Category("Operating Conditions"), Description("ConeCrusher Temperature"), Hookable(true), Recordable(true), InvalidateOnChanged(true), CycadElement()]
		public TemperatureAndUnit Temperature
		{
			get {return temperature;}
			set 
			{
				if(temperature != value)
				{
					this.RaisePropertyChangingEvent("Temperature", true);
					temperature = value;
					this.RaisePropertyChangedEvent("Temperature", true);
				}
			}
		}

        [Category("Operating Conditions"), Description("ConeCrusher Pressure"), Hookable(true), Recordable(true), InvalidateOnChanged(true), CycadElement()]
		public PressureAndUnit Pressure
		{
			get {return pressure;}	
			set 
			{
				if(pressure != value)
				{
					this.RaisePropertyChangingEvent("Pressure", true);
					pressure = value;
					this.RaisePropertyChangedEvent("Pressure", true);
				}
			}
		}

		/// <summary>
		/// Raises change events only on a real change. XmlProcessUnit writes the value twice, once
		/// in ParameterList and once in EnergyBalanceList.
		/// </summary>
		[Category("EnergyBalance"), CycadElement()]
		public eEnergyBalance EnergyBalance
		{
			get {return energyBalance;}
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
		/// The evaporation rate is saved in the archive and written to XML through an
		/// EvaporationRateAndUnit helper instance.
		/// </summary>
		[Category("Calculation"), Description("Set the rate of evaporation of solution from the mill."), CycadElement()]
		public EvaporationRateAndUnit EvaporationRate
		{
			get {return evaporationRate;}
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
		/// The heat duty is also shown in the last column written by EquipmentList, as its rate and
		/// unit.
		/// </summary>
		[Category("EnergyBalance"), CycadElement()]
		public EnergyRateAndUnit HeatTransferDuty
		{
			get {return heatTransferDuty;}
			set
			{
				if(heatTransferDuty != value)
				{
					this.RaisePropertyChangingEvent("HeatTransferDuty");
					heatTransferDuty = value;
					this.RaisePropertyChangedEvent("HeatTransferDuty");
				}
			}
		}

		#region IMill
		/// <summary>
		/// For this unit the getter returns null and the setter discards the value.
		/// </summary>
		[Browsable(false)]
		public MillParameters MillParameters
		{
			get {return null;}
			set {}
		}

		/// <summary>
		/// Plain accessor to reactionSingle with no events.
		/// </summary>
		[Browsable(false)]
		public Reaction ReactionSingle
		{
			get {return reactionSingle;}
			set {reactionSingle = value;}
		}
		#endregion

		/// <summary>
		/// Builds a ParameterList element with the unit's values, adds nested
		/// EquipmentParameterList and EnergyBalanceList elements, then lets the breakage list and
		/// reaction list append their own XML. The finished element is appended to node last.
		/// Elements are created from node.OwnerDocument.
		/// </summary>
		public void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			XmlElement processUnitChildElement = node.OwnerDocument.CreateElement("ParameterList");

            CycadXml cycadXml = new CycadXml();
            cycadXml.AppendXmlNode(processUnitChildElement, "EquipmentTag", equipmentTag);
            // Writes the processType field directly, so the value is whatever ProcessType last
            // stored.
            cycadXml.AppendXmlNode(processUnitChildElement, "Type", processType);
			cycadXml.AppendXmlParameterNode(processUnitChildElement, "Volume", this.Volume.Volume, this.Volume.Unit);
			cycadXml.AppendXmlParameterNode(processUnitChildElement, "Temperature", this.Temperature.Temperature, this.Temperature.Unit);
			cycadXml.AppendXmlParameterNode(processUnitChildElement, "Pressure", this.Pressure.Pressure, this.Pressure.Unit);
            cycadXml.AppendXmlParameterNode(processUnitChildElement, "Energy Balance", this.energyBalance.ToString(), "");
            cycadXml.AppendXmlParameterNode(processUnitChildElement, "Milling Model", crushingModel.ToString(), "");

            // A fresh helper instance writes the unit's evaporation rate into the parameter list.
            new EvaporationRateAndUnit().XmlWriteEvaporation(evaporationRate, processUnitChildElement);

			XmlElement millChildElement = node.OwnerDocument.CreateElement("EquipmentParameterList");
            cycadXml.AppendXmlParameterNode(millChildElement, "Mill Load", load.Mass, load.Unit);
			processUnitChildElement.AppendChild(millChildElement);

			XmlElement energyChildElement = processUnitChildElement.OwnerDocument.CreateElement("EnergyBalanceList");
            cycadXml.AppendXmlParameterNode(energyChildElement, "Energy Balance", this.energyBalance.ToString(), "");
			cycadXml.AppendXmlParameterNode(energyChildElement, "Heat Duty", this.heatTransferDuty.EnergyRate, this.heatTransferDuty.Unit);
            new EnergyLoss().XmlHeatLoss(this.heatloss, energyChildElement);
            new Shaftwork().XmlShaftwork(this.shaftWork, energyChildElement);
			processUnitChildElement.AppendChild(energyChildElement);

            // The crushing model is passed along with the breakage list when it writes its XML.
            breakageList.XMLWriteBreakageAndSelectionList(processUnitChildElement, this.crushingModel);
			reactionExtList.XmlWriteReactions(processUnitChildElement);

			node.AppendChild(processUnitChildElement);
		}

        public void XmlProcessUnitResults(XmlNode nodeP)
		{
		}


		#region IProcessUnit Members

		/// <summary>
		/// Shown read-only in the property grid. The setter stores a new value without raising
		/// events.
		/// </summary>
		[Category("Process Unit"), Description("The ProcessUnitID value, which is set automatically"), CycadElement()]
		[ReadOnly(true)]
		public int ProcessUnitID
		{
			get { return processUnitID; }
			set { if(processUnitID != value) processUnitID = value; }
		}

		[Category("Process Unit"), Description("Gets or sets the Process Type."), CycadElement()]
		public string ProcessType
		{
			// Derived from ToString on every read, and the result is also written to the field.
			// For the type name "DorvoTec.ConeCrusher" this gives "ConeCrusher". A name
			// without a dot would make type[1] out of range.
			get 
			{
				string typeName = this.ToString();
				string[] type = new string[2] {"",""};
				type = typeName.Split(System.Convert.ToChar("."));
				processType = type[1];
				return processType; 
			}
			// A value set here is replaced by the type name on the next read of ProcessType.
			set { if(processType != value) processType = value; }
		}

		/// <summary>
		/// Changing the tag invalidates the unit so DrawText redraws it. No change events are
		/// raised. Tags of "" or " " are not drawn.
		/// </summary>
		[Category("Process Unit"), Description("The equipment number or tag."), Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor), typeof(UITypeEditor)), CycadElement()]
		public string EquipmentTag
		{
			get { return equipmentTag; }
			set 
			{ 
				if(equipmentTag != value)
				{
					equipmentTag = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Invalidates on change like EquipmentTag, with no change events.
		/// </summary>
		[Category("Process Unit"), Description("A description of the equipment."), Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor), typeof(UITypeEditor)), CycadElement()]
		public string EquipmentDescription
		{
			get { return equipmentDescription; }
			set 
			{ 
				if(equipmentDescription != value)
				{
					equipmentDescription = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// EquipmentList fills this field with processType when it is empty, so a unit exported to
		/// a spreadsheet can end up with a non-empty type.
		/// </summary>
		[Category("Process Unit"), Description("The type, model or additional name of the equipment."), Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor), typeof(UITypeEditor)), CycadElement()]
		public string EquipmentType
		{
			get { return equipmentType; }
			set 
			{ 
				if(equipmentType != value)
				{
					equipmentType = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Changes the reactor model without events or invalidation.
		/// </summary>
		[Category("Reactions"), Description("The type of reactor model to be used.")]
		public eReactorModel ReactorModel
		{
			get { return reactorModel; }
			set
			{
				if(reactorModel != value) 
					reactorModel = value;
			}
		}

		/// <summary>
		/// The setter wraps the assignment in property events named "pTagControlPoint", with
		/// size-position events nested inside them. Nothing happens when the location is unchanged.
		/// </summary>
		[Category("Process Unit"), Description("Position of the TagControlPoint"), ReadOnly(true)]
		public Point2D EquipmentTagControlPoint
		{
			get { return pTagControlPointLocation; }
			set
			{
				Point2D ptCenter = value;
				if(pTagControlPointLocation != ptCenter)
				{
					this.RaisePropertyChangingEvent("pTagControlPoint");
					this.RaiseSizePositionChangingEvent();

					pTagControlPointLocation = ptCenter;

					this.RaiseSizePositionChangedEvent();
					this.RaisePropertyChangedEvent("pTagControlPoint");
				}
			}
		}

		#endregion

        /// <summary>
        /// Raises changing and changed events on every assignment, even when the value is the same.
        /// </summary>
        [Category("Process Unit"), Description("The number of pieces of equipment that is represented by this symbol."), CycadElement()]
        public int NumberOf
        {
            get { return numberOf; }
            set
            {
                this.RaisePropertyChangingEvent("NumberOf", false);
                numberOf = value;
                this.RaisePropertyChangedEvent("NumberOf", false);
            }
        }

        #region IDesignPointContainer Members

        /// <summary>
        /// May be null for a unit loaded from an archive with no design points. Assignment raises
        /// no events.
        /// </summary>
        [Browsable(false)]
		public ConnectionPointCollection DesignPoints
		{
			get { return designPoints; }
			set
			{
				if(designPoints != value)
				{
					designPoints = value;
				}
			}
		}

		/// <summary>
		/// The unit's own design point, also placed in ConnectionPoints on the first add.
		/// Assignment raises no events.
		/// </summary>
		[Browsable(false)]
        public DesignPoint DesignPoint
		{
			get { return designpt; }
			set
			{
				if(designpt != value)
				{
					designpt = value;
				}
			}
		}

		#endregion

		#region Calculation
		/// <summary>
		/// Replacing this list does not update the design point, which keeps the list it was given
		/// in OnAddToDiagram.
		/// </summary>
		[Browsable(false)]
		public ArrayList ComponentsList
		{
			get { return componentsList; }
			set { componentsList = value; }
		}

		/// <summary>
		/// Changes raise events under the name "Selected". The getter returns the field, including
		/// null.
		/// </summary>
		[Browsable(false)]
		public ArrayList SelectedList
		{
			get 
			{ 
				if(selectedList != null)
					return selectedList; 
				else
					return null;
			}
			set 
			{ 
				if(selectedList != value)
				{
					this.RaisePropertyChangingEvent("Selected", true);
					selectedList = value;
					this.RaisePropertyChangedEvent("Selected", true);
				}
			}
		}

		/// <summary>
		/// Raises change events only when the flag flips. It is saved last in the archive.
		/// </summary>
		[Category("Calculation"), Description("Set whether the unit is to be calculated."), CycadElement()]
		public bool Active
		{
			get {return active;}
			set
			{
				if(active != value)
				{
					this.RaisePropertyChangingEvent("Active");
					active = value;
					this.RaisePropertyChangedEvent("Active");
				}
			}
		}
		#endregion

		#endregion

		#endregion

		#region Rendering

		/// <summary>
		/// Draws the main shape of the cone crusher.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
            // Every symbol point is a fraction of the bounding rectangle's width and height
            // measured from its Left and Top. The symbol therefore scales with the unit's size.
            if (drawAsBlock == false)
            {
                // The bounding rectangle is filled and outlined first, and every later fill is
                // painted over it. Later shapes in this method cover earlier ones where they
                // overlap.
                Rendering.FillGeometryPrimitive(engine, this.BoundingRectangle);
                Rendering.DrawGeometryPrimitive(engine, this.BoundingRectangle);

                // Worked example: with Left 1 m, Top 0 and a 2 m by 2 m rectangle, p4 at fractions
                // (0.29, 0.15) lands at (1.58 m, 0.30 m).
                Point2D starting = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);

                MeasurementUnit _width = BoundingRectangle.Width;
                MeasurementUnit _height = BoundingRectangle.Height;

                Point2D p1 = new Point2D(starting.X, starting.Y);
                Point2D p2 = new Point2D(starting.X + _width * 0.16, starting.Y);
                Point2D p3 = new Point2D(starting.X + _width * 0.16, starting.Y + _height * 0.03);
                Point2D p4 = new Point2D(starting.X + _width * 0.29, starting.Y + _height * 0.15);
                Point2D p5 = new Point2D(starting.X + _width * 0.33, starting.Y + _height * 0.15);
                Point2D p6 = new Point2D(starting.X + _width * 0.27, starting.Y + _height * 0.26);
                Point2D p7 = new Point2D(starting.X + _width * 0.24, starting.Y + _height * 0.24);
                Point2D p8 = new Point2D(starting.X + _width * 0.18, starting.Y + _height * 0.34);
                Point2D p9 = new Point2D(starting.X + _width * 0.2, starting.Y + _height * 0.36);
                Point2D p10 = new Point2D(starting.X + _width * 0.14, starting.Y + _height * 0.36);
                Point2D p11 = new Point2D(starting.X + _width * 0.14, starting.Y + _height * 0.34);
                Point2D p12 = new Point2D(starting.X + _width * 0.12, starting.Y + _height * 0.34);
                Point2D p13 = new Point2D(starting.X + _width * 0.12, starting.Y + _height * 0.75);
                Point2D p14 = new Point2D(starting.X + _width * 0.05, starting.Y + _height * 0.75);
                Point2D p15 = new Point2D(starting.X + _width * 0.05, starting.Y + _height * 0.71);
                Point2D p16 = new Point2D(starting.X + _width * 0.08, starting.Y + _height * 0.71);
                Point2D p17 = new Point2D(starting.X + _width * 0.08, starting.Y + _height * 0.63);
                Point2D p18 = new Point2D(starting.X + _width * 0.05, starting.Y + _height * 0.63);
                Point2D p19 = new Point2D(starting.X + _width * 0.05, starting.Y + _height * 0.59);
                Point2D p20 = new Point2D(starting.X + _width * 0.08, starting.Y + _height * 0.59);
                Point2D p21 = new Point2D(starting.X + _width * 0.08, starting.Y + _height * 0.36);
                Point2D p22 = new Point2D(starting.X + _width * 0.06, starting.Y + _height * 0.34);
                Point2D p23 = new Point2D(starting.X + _width * 0.0, starting.Y + _height * 0.34);
                Point2D p24 = new Point2D(starting.X + _width * 0.0, starting.Y + _height * 0.27);
                Point2D p25 = new Point2D(starting.X + _width * 0.1, starting.Y + _height * 0.27);
                Point2D p26 = new Point2D(starting.X + _width * 0.1, starting.Y + _height * 0.15);
                Point2D p27 = new Point2D(starting.X + _width * 0.1, starting.Y + _height * 0.1);
                Point2D p28 = new Point2D(starting.X + _width * 0.12, starting.Y + _height * 0.1);
                Point2D p29 = new Point2D(starting.X + _width * 0.12, starting.Y + _height * 0.04);
                Point2D p30 = new Point2D(starting.X + _width * 0.00, starting.Y + _height * 0.04);
                Point2D p31 = new Point2D(starting.X + _width * 0.21, starting.Y + _height * 0.37);
                Point2D p32 = new Point2D(starting.X + _width * 0.325, starting.Y + _height * 0.25);
                Point2D p33 = new Point2D(starting.X + _width * 0.365, starting.Y + _height * 0.15);
                Point2D p34 = new Point2D(starting.X + _width * 0.9, starting.Y + _height * 0.0);
                Point2D p35 = new Point2D(starting.X + _width * 0.74, starting.Y + _height * 0.0);
                Point2D p36 = new Point2D(starting.X + _width * 0.74, starting.Y + _height * 0.03);
                Point2D p37 = new Point2D(starting.X + _width * 0.61, starting.Y + _height * 0.15);
                Point2D p38 = new Point2D(starting.X + _width * 0.57, starting.Y + _height * 0.15);
                Point2D p39 = new Point2D(starting.X + _width * 0.63, starting.Y + _height * 0.26);
                Point2D p40 = new Point2D(starting.X + _width * 0.66, starting.Y + _height * 0.24);
                Point2D p41 = new Point2D(starting.X + _width * 0.72, starting.Y + _height * 0.34);
                Point2D p42 = new Point2D(starting.X + _width * 0.7, starting.Y + _height * 0.36);
                Point2D p43 = new Point2D(starting.X + _width * 0.76, starting.Y + _height * 0.36);
                Point2D p44 = new Point2D(starting.X + _width * 0.76, starting.Y + _height * 0.34);
                Point2D p45 = new Point2D(starting.X + _width * 0.78, starting.Y + _height * 0.34);
                Point2D p46 = new Point2D(starting.X + _width * 0.78, starting.Y + _height * 0.65);
                Point2D p47 = new Point2D(starting.X + _width * 0.85, starting.Y + _height * 0.75);
                Point2D p48 = new Point2D(starting.X + _width * 0.85, starting.Y + _height * 0.71);
                Point2D p49 = new Point2D(starting.X + _width * 0.8, starting.Y + _height * 0.71);
                Point2D p50 = new Point2D(starting.X + _width * 0.8, starting.Y + _height * 0.63);
                Point2D p51 = new Point2D(starting.X + _width * 0.85, starting.Y + _height * 0.63);
                Point2D p52 = new Point2D(starting.X + _width * 0.85, starting.Y + _height * 0.59);
                Point2D p53 = new Point2D(starting.X + _width * 0.81, starting.Y + _height * 0.59);
                Point2D p54 = new Point2D(starting.X + _width * 0.81, starting.Y + _height * 0.36);
                Point2D p55 = new Point2D(starting.X + _width * 0.83, starting.Y + _height * 0.34);
                Point2D p56 = new Point2D(starting.X + _width * 0.9, starting.Y + _height * 0.34);
                Point2D p57 = new Point2D(starting.X + _width * 0.9, starting.Y + _height * 0.27);
                Point2D p58 = new Point2D(starting.X + _width * 0.8, starting.Y + _height * 0.27);
                Point2D p59 = new Point2D(starting.X + _width * 0.8, starting.Y + _height * 0.15);
                Point2D p60 = new Point2D(starting.X + _width * 0.8, starting.Y + _height * 0.1);
                Point2D p61 = new Point2D(starting.X + _width * 0.78, starting.Y + _height * 0.1);
                Point2D p62 = new Point2D(starting.X + _width * 0.78, starting.Y + _height * 0.04);
                Point2D p63 = new Point2D(starting.X + _width * 0.9, starting.Y + _height * 0.04);
                Point2D p64 = new Point2D(starting.X + _width * 0.69, starting.Y + _height * 0.37);
                Point2D p65 = new Point2D(starting.X + _width * 0.58, starting.Y + _height * 0.25);
                Point2D p66 = new Point2D(starting.X + _width * 0.54, starting.Y + _height * 0.15);
                Point2D p67 = new Point2D(starting.X + _width * 0.45, starting.Y + _height * 1.0);
                Point2D p68 = new Point2D(starting.X + _width * 0.36, starting.Y + _height * 1.0);
                Point2D p69 = new Point2D(starting.X + _width * 0.36, starting.Y + _height * 0.95);
                Point2D p70 = new Point2D(starting.X + _width * 0.35, starting.Y + _height * 0.95);
                Point2D p71 = new Point2D(starting.X + _width * 0.28, starting.Y + _height * 0.93);
                Point2D p72 = new Point2D(starting.X + _width * 0.25, starting.Y + _height * 0.9);
                Point2D p73 = new Point2D(starting.X + _width * 0.25, starting.Y + _height * 0.82);
                Point2D p74 = new Point2D(starting.X + _width * 0.23, starting.Y + _height * 0.75);
                Point2D p75 = new Point2D(starting.X + _width * 0.23, starting.Y + _height * 0.62);
                Point2D p76 = new Point2D(starting.X + _width * 0.25, starting.Y + _height * 0.57);
                Point2D p77 = new Point2D(starting.X + _width * 0.25, starting.Y + _height * 0.43);
                Point2D p78 = new Point2D(starting.X + _width * 0.2, starting.Y + _height * 0.47);
                Point2D p79 = new Point2D(starting.X + _width * 0.2, starting.Y + _height * 0.5);
                Point2D p80 = new Point2D(starting.X + _width * 0.18, starting.Y + _height * 0.5);
                Point2D p81 = new Point2D(starting.X + _width * 0.18, starting.Y + _height * 0.47);
                Point2D p82 = new Point2D(starting.X + _width * 0.195, starting.Y + _height * 0.45);
                Point2D p83 = new Point2D(starting.X + _width * 0.195, starting.Y + _height * 0.405);
                Point2D p84 = new Point2D(starting.X + _width * 0.4, starting.Y + _height * 0.25);
                Point2D p85 = new Point2D(starting.X + _width * 0.4, starting.Y + _height * 0.29);
                Point2D p86 = new Point2D(starting.X + _width * 0.39, starting.Y + _height * 0.23);
                Point2D p87 = new Point2D(starting.X + _width * 0.42, starting.Y + _height * 0.18);
                Point2D p88 = new Point2D(starting.X + _width * 0.42, starting.Y + _height * 0.13);
                Point2D p89 = new Point2D(starting.X + _width * 0.48, starting.Y + _height * 0.13);
                Point2D p90 = new Point2D(starting.X + _width * 0.48, starting.Y + _height * 0.18);
                Point2D p91 = new Point2D(starting.X + _width * 0.51, starting.Y + _height * 0.23);
                Point2D p92 = new Point2D(starting.X + _width * 0.5, starting.Y + _height * 0.25);
                Point2D p93 = new Point2D(starting.X + _width * 0.5, starting.Y + _height * 0.29);
                Point2D p94 = new Point2D(starting.X + _width * 0.705, starting.Y + _height * 0.45);
                Point2D p95 = new Point2D(starting.X + _width * 0.7, starting.Y + _height * 0.405);
                Point2D p96 = new Point2D(starting.X + _width * 0.72, starting.Y + _height * 0.47);
                Point2D p97 = new Point2D(starting.X + _width * 0.72, starting.Y + _height * 0.5);
                Point2D p98 = new Point2D(starting.X + _width * 0.7, starting.Y + _height * 0.5);
                Point2D p99 = new Point2D(starting.X + _width * 0.7, starting.Y + _height * 0.47);
                Point2D p100 = new Point2D(starting.X + _width * 0.65, starting.Y + _height * 0.43);
                Point2D p101 = new Point2D(starting.X + _width * 0.65, starting.Y + _height * 0.57);
                Point2D p102 = new Point2D(starting.X + _width * 0.67, starting.Y + _height * 0.62);
                Point2D p103 = new Point2D(starting.X + _width * 0.67, starting.Y + _height * 0.75);
                Point2D p104 = new Point2D(starting.X + _width * 0.67, starting.Y + _height * 0.82);
                Point2D p105 = new Point2D(starting.X + _width * 0.65, starting.Y + _height * 0.9);
                Point2D p106 = new Point2D(starting.X + _width * 0.62, starting.Y + _height * 0.93);
                Point2D p107 = new Point2D(starting.X + _width * 0.55, starting.Y + _height * 0.95);
                Point2D p108 = new Point2D(starting.X + _width * 0.54, starting.Y + _height * 0.95);
                Point2D p109 = new Point2D(starting.X + _width * 0.54, starting.Y + _height * 1.0);
                Point2D p110 = new Point2D(starting.X + _width * 0.45, starting.Y + _height * 1.0);
                Point2D p111 = new Point2D(starting.X + _width * 0.42, starting.Y + _height * 0.50);
                Point2D p112 = new Point2D(starting.X + _width * 0.48, starting.Y + _height * 0.50);
                Point2D p113 = new Point2D(starting.X + _width * 0.38, starting.Y + _height * 0.65);
                Point2D p114 = new Point2D(starting.X + _width * 0.4, starting.Y + _height * 0.65);
                Point2D p115 = new Point2D(starting.X + _width * 0.4, starting.Y + _height * 0.95);
                Point2D p116 = new Point2D(starting.X + _width * 0.5, starting.Y + _height * 0.65);
                Point2D p117 = new Point2D(starting.X + _width * 0.52, starting.Y + _height * 0.65);
                Point2D p118 = new Point2D(starting.X + _width * 0.5, starting.Y + _height * 0.95);
                Point2D p119 = new Point2D(starting.X + _width * 1.0, starting.Y + _height * 0.90);
                Point2D p120 = new Point2D(starting.X + _width * 1.0, starting.Y + _height * 0.70);
                Point2D p121 = new Point2D(starting.X + _width * 0.80, starting.Y + _height * 0.70);
                Point2D p122 = new Point2D(starting.X + _width * 0.80, starting.Y + _height * 0.90);
                Point2D p123 = new Point2D(starting.X + _width * 0.885, starting.Y + _height * 0.90);
                Point2D p124 = new Point2D(starting.X + _width * 0.915, starting.Y + _height * 0.90);
                Point2D p125 = new Point2D(starting.X + _width * 0.915, starting.Y + _height * 0.70);
                Point2D p126 = new Point2D(starting.X + _width * 0.885, starting.Y + _height * 0.70);
                Point2D p127 = new Point2D(starting.X + _width * 0.97, starting.Y + _height * 0.845);
                Point2D p128 = new Point2D(starting.X + _width * 0.97, starting.Y + _height * 0.76);
                Point2D p129 = new Point2D(starting.X + _width * 0.82, starting.Y + _height * 0.76);
                Point2D p130 = new Point2D(starting.X + _width * 0.82, starting.Y + _height * 0.845);
                Point2D p131 = new Point2D(starting.X + _width * 0.97, starting.Y + _height * 0.822);
                Point2D p132 = new Point2D(starting.X + _width * 0.97, starting.Y + _height * 0.783);
                Point2D p133 = new Point2D(starting.X + _width * 0.6, starting.Y + _height * 0.783);
                Point2D p134 = new Point2D(starting.X + _width * 0.6, starting.Y + _height * 0.822);
                Point2D p135 = new Point2D(starting.X + _width * 0.6, starting.Y + _height * 0.813);
                Point2D p136 = new Point2D(starting.X + _width * 0.6, starting.Y + _height * 0.792);
                Point2D p137 = new Point2D(starting.X + _width * 0.52, starting.Y + _height * 0.792);
                Point2D p138 = new Point2D(starting.X + _width * 0.52, starting.Y + _height * 0.813);

                // These segments chain p1 through p30, skipping p7, and the last segment returns
                // to p1, forming one closed outline. p7 is used by the open path s2 below.
                Line l1 = new Line(p1, p2);
                Line l2 = new Line(p2, p3);
                Line l3 = new Line(p3, p4);
                Line l4 = new Line(p4, p5);
                Line l5 = new Line(p5, p6);
                Line l6 = new Line(p6, p8);
                Line l7 = new Line(p8, p9);
                Line l8 = new Line(p9, p10);
                Line l9 = new Line(p10, p11);
                Line l10 = new Line(p11, p12);
                Line l11 = new Line(p12, p13);
                Line l12 = new Line(p13, p14);
                Line l13 = new Line(p14, p15);
                Line l14 = new Line(p15, p16);
                Line l15 = new Line(p16, p17);
                Line l16 = new Line(p17, p18);
                Line l17 = new Line(p18, p19);
                Line l18 = new Line(p19, p20);
                Line l19 = new Line(p20, p21);
                Line l20 = new Line(p21, p22);
                Line l21 = new Line(p22, p23);
                Line l22 = new Line(p23, p24);
                Line l23 = new Line(p24, p25);
                Line l24 = new Line(p25, p26);
                Line l25 = new Line(p26, p27);
                Line l26 = new Line(p27, p28);
                Line l27 = new Line(p28, p29);
                Line l28 = new Line(p29, p30);
                Line l29 = new Line(p30, p1);

                Polyspline s1 = new Polyspline();
                s1.AddToTail(l1);
                s1.AddToTail(l2);
                s1.AddToTail(l3);
                s1.AddToTail(l4);
                s1.AddToTail(l5);
                s1.AddToTail(l6);
                s1.AddToTail(l7);
                s1.AddToTail(l8);
                s1.AddToTail(l9);
                s1.AddToTail(l10);
                s1.AddToTail(l11);
                s1.AddToTail(l12);
                s1.AddToTail(l13);
                s1.AddToTail(l14);
                s1.AddToTail(l15);
                s1.AddToTail(l16);
                s1.AddToTail(l17);
                s1.AddToTail(l18);
                s1.AddToTail(l19);
                s1.AddToTail(l20);
                s1.AddToTail(l21);
                s1.AddToTail(l22);
                s1.AddToTail(l23);
                s1.AddToTail(l24);
                s1.AddToTail(l25);
                s1.AddToTail(l26);
                s1.AddToTail(l27);
                s1.AddToTail(l28);
                s1.AddToTail(l29);
                s1.CloseFigure();

                // Filling before drawing keeps the outline visible on top of the fill.
                Rendering.FillGeometryPrimitive(engine, s1);
                Rendering.DrawGeometryPrimitive(engine, s1);

                // Open paths such as s2, s3, s5, s6, s8, s9 and s10 are only drawn, never filled,
                // so they add lines without covering anything.
                Line l30 = new Line(p26, p4);
                Line l31 = new Line(p4, p7);
                Line l32 = new Line(p7, p6);
                Polyspline s2 = new Polyspline();
                s2.AddToTail(l30);
                s2.AddToTail(l31);
                s2.AddToTail(l32);
                Rendering.DrawGeometryPrimitive(engine, s2);

                Line l33 = new Line(p9, p31);
                Line l34 = new Line(p31, p32);
                Line l35 = new Line(p32, p33);
                Line l36 = new Line(p33, p5);
                Polyspline s3 = new Polyspline();
                s3.AddToTail(l33);
                s3.AddToTail(l34);
                s3.AddToTail(l35);
                s3.AddToTail(l36);
                Rendering.DrawGeometryPrimitive(engine, s3);

                // A second closed outline built the same way from p34 onward, in the other half of
                // the symbol.
                Line l37 = new Line(p34, p35);
                Line l38 = new Line(p35, p36);
                Line l39 = new Line(p36, p37);
                Line l40 = new Line(p37, p38);
                Line l41 = new Line(p38, p39);
                Line l42 = new Line(p39, p41);
                Line l43 = new Line(p41, p42);
                Line l44 = new Line(p42, p43);
                Line l45 = new Line(p43, p44);
                Line l46 = new Line(p44, p45);
                Line l47 = new Line(p45, p46);
                Line l48 = new Line(p46, p53);
                Line l49 = new Line(p53, p54);
                Line l50 = new Line(p54, p55);
                Line l51 = new Line(p55, p56);
                Line l52 = new Line(p56, p57);
                Line l53 = new Line(p57, p58);
                Line l54 = new Line(p58, p59);
                Line l55 = new Line(p59, p60);
                Line l56 = new Line(p60, p61);
                Line l57 = new Line(p61, p62);
                Line l58 = new Line(p62, p63);

                Polyspline s4 = new Polyspline();
                s4.AddToTail(l37);
                s4.AddToTail(l38);
                s4.AddToTail(l39);
                s4.AddToTail(l40);
                s4.AddToTail(l41);
                s4.AddToTail(l42);
                s4.AddToTail(l43);
                s4.AddToTail(l44);
                s4.AddToTail(l45);
                s4.AddToTail(l46);
                s4.AddToTail(l47);
                s4.AddToTail(l48);
                s4.AddToTail(l49);
                s4.AddToTail(l50);
                s4.AddToTail(l51);
                s4.AddToTail(l52);
                s4.AddToTail(l53);
                s4.AddToTail(l54);
                s4.AddToTail(l55);
                s4.AddToTail(l56);
                s4.AddToTail(l57);
                s4.AddToTail(l58);
                s4.CloseFigure();

                Rendering.FillGeometryPrimitive(engine, s4);
                Rendering.DrawGeometryPrimitive(engine, s4);

                Line l59 = new Line(p42, p64);
                Line l60 = new Line(p64, p65);
                Line l61 = new Line(p65, p66);
                Line l62 = new Line(p66, p38);
                Polyspline s5 = new Polyspline();
                s5.AddToTail(l59);
                s5.AddToTail(l60);
                s5.AddToTail(l61);
                s5.AddToTail(l62);
                Rendering.DrawGeometryPrimitive(engine, s5);

                Line l63 = new Line(p59, p37);
                Line l64 = new Line(p37, p40);
                Line l65 = new Line(p40, p39);
                Polyspline s6 = new Polyspline();
                s6.AddToTail(l63);
                s6.AddToTail(l64);
                s6.AddToTail(l65);
                Rendering.DrawGeometryPrimitive(engine, s6);

                // Closed outline of the central body from p67 around to p109. It is filled and
                // drawn over the shapes already painted.
                Line l66 = new Line(p67, p68);
                Line l67 = new Line(p68, p69);
                Line l68 = new Line(p69, p70);
                Line l69 = new Line(p70, p71);
                Line l70 = new Line(p71, p72);
                Line l71 = new Line(p72, p73);
                Line l72 = new Line(p73, p74);
                Line l73 = new Line(p74, p75);
                Line l74 = new Line(p75, p76);
                Line l75 = new Line(p76, p77);
                Line l76 = new Line(p77, p78);
                Line l77 = new Line(p78, p79);
                Line l78 = new Line(p79, p80);
                Line l79 = new Line(p80, p81);
                Line l80 = new Line(p81, p82);
                Line l81 = new Line(p82, p84);
                Line l82 = new Line(p84, p86);
                Line l83 = new Line(p86, p87);
                Line l84 = new Line(p87, p88);
                Line l85 = new Line(p88, p89);
                Line l86 = new Line(p89, p90);
                Line l87 = new Line(p90, p91);
                Line l88 = new Line(p91, p92);
                Line l89 = new Line(p92, p94);
                Line l90 = new Line(p94, p96);
                Line l91 = new Line(p96, p97);
                Line l92 = new Line(p97, p98);
                Line l93 = new Line(p98, p99);
                Line l94 = new Line(p99, p100);
                Line l95 = new Line(p100, p101);
                Line l96 = new Line(p101, p102);
                Line l97 = new Line(p102, p103);
                Line l98 = new Line(p103, p104);
                Line l99 = new Line(p104, p105);
                Line l100 = new Line(p105, p106);
                Line l101 = new Line(p106, p107);
                Line l102 = new Line(p107, p108);
                Line l103 = new Line(p108, p109);

                Polyspline s7 = new Polyspline();
                s7.AddToTail(l66);
                s7.AddToTail(l67);
                s7.AddToTail(l68);
                s7.AddToTail(l69);
                s7.AddToTail(l70);
                s7.AddToTail(l71);
                s7.AddToTail(l72);
                s7.AddToTail(l73);
                s7.AddToTail(l74);
                s7.AddToTail(l75);
                s7.AddToTail(l76);
                s7.AddToTail(l77);
                s7.AddToTail(l78);
                s7.AddToTail(l79);
                s7.AddToTail(l80);
                s7.AddToTail(l81);
                s7.AddToTail(l82);
                s7.AddToTail(l83);
                s7.AddToTail(l84);
                s7.AddToTail(l85);
                s7.AddToTail(l86);
                s7.AddToTail(l87);
                s7.AddToTail(l88);
                s7.AddToTail(l89);
                s7.AddToTail(l90);
                s7.AddToTail(l91);
                s7.AddToTail(l92);
                s7.AddToTail(l93);
                s7.AddToTail(l94);
                s7.AddToTail(l95);
                s7.AddToTail(l96);
                s7.AddToTail(l97);
                s7.AddToTail(l98);
                s7.AddToTail(l99);
                s7.AddToTail(l100);
                s7.AddToTail(l101);
                s7.AddToTail(l102);
                s7.AddToTail(l103);
                s7.CloseFigure();

                Rendering.FillGeometryPrimitive(engine, s7);
                Rendering.DrawGeometryPrimitive(engine, s7);

                // Four straight lines joining matching points on either side of the central body,
                // drawn after it so they appear on top.
                Line l104 = new Line(p76, p101);
                Rendering.DrawGeometryPrimitive(engine, l104);

                Line l105 = new Line(p75, p102);
                Rendering.DrawGeometryPrimitive(engine, l105);

                Line l106 = new Line(p74, p103);
                Rendering.DrawGeometryPrimitive(engine, l106);

                Line l107 = new Line(p73, p104);
                Rendering.DrawGeometryPrimitive(engine, l107);

                Line l108 = new Line(p82, p83);
                Line l109 = new Line(p83, p86);
                Polyspline s8 = new Polyspline();
                s8.AddToTail(l108);
                s8.AddToTail(l109);
                Rendering.DrawGeometryPrimitive(engine, s8);

                Line l110 = new Line(p94, p95);
                Line l111 = new Line(p95, p91);
                Polyspline s9 = new Polyspline();
                s9.AddToTail(l110);
                s9.AddToTail(l111);
                Rendering.DrawGeometryPrimitive(engine, s9);

                Line l112 = new Line(p111, p87);
                Line l113 = new Line(p87, p90);
                Line l114 = new Line(p90, p112);
                Polyspline s10 = new Polyspline();
                s10.AddToTail(l112);
                s10.AddToTail(l113);
                s10.AddToTail(l114);
                Rendering.DrawGeometryPrimitive(engine, s10);

                // An open path that is filled as well as drawn.
                Line l115 = new Line(p115, p113);
                Line l116 = new Line(p113, p114);
                Line l117 = new Line(p114, p85);
                Line l118 = new Line(p85, p93);
                Line l119 = new Line(p93, p116);
                Line l120 = new Line(p116, p117);
                Line l121 = new Line(p117, p118);
                Polyspline s11 = new Polyspline();
                s11.AddToTail(l115);
                s11.AddToTail(l116);
                s11.AddToTail(l117);
                s11.AddToTail(l118);
                s11.AddToTail(l119);
                s11.AddToTail(l120);
                s11.AddToTail(l121);
                Rendering.FillGeometryPrimitive(engine, s11);
                Rendering.DrawGeometryPrimitive(engine, s11);

                Line l122 = new Line(p69, p108);
                Rendering.DrawGeometryPrimitive(engine, l122);

                // The remaining shapes s12 to s16 are closed four-sided figures, each filled and
                // then outlined. Later ones lie on top of earlier ones.
                Line l123 = new Line(p119, p120);
                Line l124 = new Line(p120, p121);
                Line l125 = new Line(p121, p122);
                Line l126 = new Line(p122, p119);
                Polyspline s12 = new Polyspline();
                s12.AddToTail(l123);
                s12.AddToTail(l124);
                s12.AddToTail(l125);
                s12.AddToTail(l126);
                s12.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, s12);
                Rendering.DrawGeometryPrimitive(engine, s12);

                Line l127 = new Line(p123, p124);
                Line l128 = new Line(p124, p125);
                Line l129 = new Line(p125, p126);
                Line l130 = new Line(p126, p123);
                Polyspline s13 = new Polyspline();
                s13.AddToTail(l127);
                s13.AddToTail(l128);
                s13.AddToTail(l129);
                s13.AddToTail(l130);
                s13.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, s13);
                Rendering.DrawGeometryPrimitive(engine, s13);

                Line l131 = new Line(p127, p128);
                Line l132 = new Line(p128, p129);
                Line l133 = new Line(p129, p130);
                Line l134 = new Line(p130, p127);
                Polyspline s14 = new Polyspline();
                s14.AddToTail(l131);
                s14.AddToTail(l132);
                s14.AddToTail(l133);
                s14.AddToTail(l134);
                s14.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, s14);
                Rendering.DrawGeometryPrimitive(engine, s14);

                Line l135 = new Line(p131, p132);
                Line l136 = new Line(p132, p133);
                Line l137 = new Line(p133, p134);
                Line l138 = new Line(p134, p131);
                Polyspline s15 = new Polyspline();
                s15.AddToTail(l135);
                s15.AddToTail(l136);
                s15.AddToTail(l137);
                s15.AddToTail(l138);
                s15.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, s15);
                Rendering.DrawGeometryPrimitive(engine, s15);

                Line l139 = new Line(p135, p136);
                Line l140 = new Line(p136, p137);
                Line l141 = new Line(p137, p138);
                Line l142 = new Line(p138, p135);
                Polyspline s16 = new Polyspline();
                s16.AddToTail(l139);
                s16.AddToTail(l140);
                s16.AddToTail(l141);
                s16.AddToTail(l142);
                s16.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, s16);
                Rendering.DrawGeometryPrimitive(engine, s16);
            }
            else
            {
                // Block mode: the rectangle with the unit's Text drawn inside it.
                Rendering.FillGeometryPrimitive(engine, this.BoundingRectangle);
                Rendering.DrawGeometryPrimitive(engine, this.BoundingRectangle);
                Rendering.DrawString(engine, this.Text, this.BoundingRectangle);
            }
		}

        /// <summary>
        /// Draws the base text first, then the equipment tag, which is skipped only when the tag is
        /// exactly "" or " ".
        /// </summary>
        protected override void DrawText(IRenderEngine engine)
        {
            base.DrawText(engine);

            if (equipmentTag != "" && equipmentTag != " ")
                RotateTag(engine);
		}

		/// <summary>
		/// Draws the equipment tag centred on the tag control point, using a temporary style that
		/// copies the element's font name, size and style. The using blocks dispose that style and
		/// font once drawing ends.
		/// </summary>
		private void RotateTag(IRenderEngine engine)
		{
			using (Style style = new Style())
			{
				style.TextProperties.VerticalAlignment = VerticalAlignment.Top;
                style.TextProperties.HorizontalAlignment = System.Drawing.StringAlignment.Near;
                style.OutlineProperties.Weight = LineWeight.Thin;
				using (Font font = new Font((this.Style.TextProperties.Font.Name), this.Style.TextProperties.Font.Size, this.Style.TextProperties.Font.Style))
				{
					style.TextProperties.Font = font;
					engine.Graphics.SetStyle(style);
					IRenderGraphics gr = engine.Graphics;

					ParagraphText pt = new ParagraphText("", Rectangle2D.Empty);
					pt.Text = this.equipmentTag;
					// The measured size of the tag sets the size of its bounding rectangle.
					Size2D sz = Rendering.MeasureString(engine, equipmentTag);
					// Worked example: with the tag point at (3, 5) and a tag measuring 0.4 by 0.1,
					// the rectangle starts at (2.8, 4.95) and the text is centred on the point.
					pt.BoundingRectangle = new Rectangle2D((this.EquipmentTagControlPoint.X - sz.Width / 2), (this.EquipmentTagControlPoint.Y - sz.Height / 2), sz.Width, sz.Height);

					// The rotation uses an angle of 0 degrees about the text centre.
					Angle angle = new Angle(0, AngleUnitType.Degree);

					// The state saved here is restored after drawing, so the transform and outline
					// weight set below do not carry over to later drawing on the same graphics.
					IRenderGraphicsState savedState = gr.SaveState();
					TransformOperationQueue transforms = new TransformOperationQueue();
					Point2D textCenter = new Point2D();
					if(pt != null)
						textCenter = CoordinateConverter.WorldToPage(this, pt.BoundingRectangle.Center);

					if(pt == null)
						return;

					transforms.Enqueue(new TransformRotate(angle, textCenter));
					gr.Transform = transforms.GetCompositeMatrix(gr.UnitType);
                    gr.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.5, MeasurementUnitType.Millimeter));
					// The tag text and its rectangle are converted from world to page coordinates
					// before rendering, matching the text centre computed above.
					CoordinateConverter.WorldToPage(this, pt).RenderFill(gr);
					CoordinateConverter.WorldToPage(this, pt.BoundingRectangle).RenderOutline(gr);
					gr.RestoreState(savedState);
				}
			}
		}

		#endregion
        /// <summary>
        /// Fills one spreadsheet row starting one column to the right of col. The cells hold the
        /// type, then temperature, pressure, volume, design volume, materials, mass in, mass out,
        /// their difference and heat duty. The returned row is the same as the one passed in.
        /// </summary>
        public int EquipmentList(int row, int col, FarPoint.Win.Spread.SheetView shv)
		{
            int c = col;
            int r = row;

            c++;			
            // An empty type falls back to processType, and the fallback is stored in the field,
            // not just shown in the cell.
            if(equipmentType == "")
                equipmentType = processType;
            shv.Cells[r, c].Text = equipmentType;
            c++;
            // The second increment leaves one column between the type and the temperature
            // unwritten.
            c++;
            shv.Cells[r, c].Text = Temperature.Temperature + ", " + this.Temperature.Unit;
            c++;
            shv.Cells[r, c].Text = Pressure.Pressure + ", " + this.Pressure.Unit;			
            c++;			
            shv.Cells[r, c].Text = VolumeToUnit();			
            c++;
            shv.Cells[r, c].Text = VolumeDesignToUnit();
            c++;
            shv.Cells[r, c].Text = materialsOfConstruction.ToString();
            double massIn = 0.0;
            double massOut = 0.0;
            FarPoint.Win.Spread.CellType.NumberCellType ct = new FarPoint.Win.Spread.CellType.NumberCellType();
            // Mass cells use a number cell type showing four decimal places.
            ct.DecimalPlaces = 4;
            c++;
            massIn = MassToUnit();
            shv.Cells[r, c].Value = MassToUnit();
            shv.Cells[r, c].CellType = ct;			
            c++;
            massOut = MassFromUnit();
            shv.Cells[r, c].Value = massOut;
            shv.Cells[r, c].CellType = ct;			            
            c++;
            // Net mass change, out minus in. For example, 10 in and 9.5 out gives -0.5.
            shv.Cells[r, c].Value = massOut-massIn;
            shv.Cells[r, c].CellType = ct;			            
            c++;
            shv.Cells[r, c].Text = heatTransferDuty.EnergyRate + " " + heatTransferDuty.Unit;
            // The row is returned unchanged, since this method writes a single row.
            return r;
		}

        /// <summary>
        /// Each helper creates a new MassAndEnergyFlowsProcessUnit and passes this unit to it.
        /// </summary>
        private double MassToUnit()
        {
            MassAndEnergyFlowsProcessUnit mf = new MassAndEnergyFlowsProcessUnit();
            return mf.MassToUnit(this);
        }

        private double MassFromUnit()
        {
            MassAndEnergyFlowsProcessUnit mf = new MassAndEnergyFlowsProcessUnit();
            return mf.MassFromUnit(this);
        }
        private string VolumeToUnit()
        {
            MassAndEnergyFlowsProcessUnit mf = new MassAndEnergyFlowsProcessUnit();
            int d = 2;
            // The mask "{0:f2}" gives two decimals, so a volume of 3.14159 becomes "3.14" followed
            // by a comma and the stream volume unit.
            string mask = "{0:f" + d.ToString() + "}";
            double volume = mf.VolumeToUnit(this);
            string volumeUnit = mf.ProcessStreamVolumeUnits();
            return string.Format(mask, volume) + ", " + volumeUnit;
        }
        /// <summary>
        /// Same formatting as VolumeToUnit, applied to the design volume.
        /// </summary>
        private string VolumeDesignToUnit()
        {
            MassAndEnergyFlowsProcessUnit mf = new MassAndEnergyFlowsProcessUnit();
            int d = 2;
            string mask = "{0:f" + d.ToString() + "}";
            double volume = mf.VolumeDesignToUnit(this);
            string volumeUnit = mf.ProcessStreamVolumeUnits();
            return string.Format(mask, volume) + ", " + volumeUnit;
        }

        /// <summary>
        /// Writes nothing to the sheet and returns the next row, so 7 gives 8.
        /// </summary>
        public int ProcessDesignCriteria(int Row, FarPoint.Win.Spread.SheetView pdc)
		{
			int r = Row;
            r = r + 1;
            return r;
		}

        /// <summary>
        /// Reports the text as not editable on the element itself. Text can still be changed
        /// through the Text property.
        /// </summary>
        public override bool CanEditText()
        {
            return false;
        }

	}
}
