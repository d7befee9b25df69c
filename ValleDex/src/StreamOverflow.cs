using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Stream overflow unit.
	/// </summary>
	[CycadElement("StreamOverflow")]
	[CustomElementTypeAttribute("StreamExcess", "Lee Ormond", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class StreamOverflow : PFDLibProcessUnitBase, IStreamDistributor
	{
		/// <summary>
		/// Used to hold hold all processStreams that are connected with drawn
		/// symbol at ProcessStreams connection points.
		/// </summary>
		public ArrayList connectedProcessStreams;

		/// <summary>
		/// This text is returned by the Parameters property as it stands; the value only serves as
		/// the property shown by the parameter editor.
		/// </summary>
		private string parameters = "Parameters";
		
		/// <summary>
		/// Despite its field name, input3 is an output point named "Excess"; input2 is the input
		/// named "Calculated".
		/// </summary>
		private ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.INPUT,
	 		ElementPointPositionType.SOUTHWEST, "Calculated");

		private ConnectionPoint input3 = new ConnectionPoint(ConnectionPointType.OUTPUT,
	 		ElementPointPositionType.NORTHWEST, "Excess");

		public StreamOverflow()
			: base()
		{
			// Default symbol is a 0.5 m square.
			this.Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter), new MeasurementUnit(0.5, MeasurementUnitType.Meter));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected StreamOverflow(StructuredDeserializationArchive archive)
			: base(archive)
		{ }

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Call the base class's implementation of this method
			base.SerializeObjectInfo(archive);

			// Write the version info.
			archive.WriteVersion(2, 0, 0, 1);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// The version here must match the one in SerializeObjectInfo; no extra fields follow
			// it.
			archive.ReadVersion(2, 0, 0, 1);
		}

		/// <summary>
		/// Copies the internals of the current object into the given copy.
		/// </summary>
		/// <param name="shallowCopy">The copy to fill.</param>
		/// <param name="resetNontransferableData">Indicates whether to reset non-transferable data in the object.</param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		[XmlIgnore]
		[Category("Calculation")]
		[Description("Edit split fractions.")]
		[Hookable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[Editor(typeof(UIParameterEventEditor), typeof(UITypeEditor))]
		public string Parameters
		{
			get{ return this.parameters; }
			set{ this.parameters = value; }
		}

		#region Symbol code
		
		protected override void DrawShape(IRenderEngine engine)
		{
			// The drawn diamond is used only when no picture image is set; base.DrawShape still
			// runs in both cases.
			if (this.ElePicture == null || this.ElePicture.Image == null)
			{
				this.DrawSymbol(engine);
			}

			// Draw the base class's shape.
			base.DrawShape(engine);
		}

		/// <summary>
		/// Draws the bounding rectangle with a diamond inside it, joining the midpoints of the four
		/// edges.
		/// </summary>
		protected void DrawSymbol(IRenderEngine engine)
		{
			Point2D			p0			= new Point2D();
			Point2D			p2			= new Point2D();

			Rendering.DrawRectangle(engine, this.BoundingRectangle);

			p0.X = this.BoundingRectangle.Left;
			p0.Y = this.BoundingRectangle.Center.Y;
			p2.X = this.BoundingRectangle.Center.X;
			p2.Y = this.BoundingRectangle.Top;
			Rendering.DrawLine(engine, p0, p2);

			// p0 takes the previous end point, so each line starts where the one before it ended.
			p0 = p2;
			p2.X = this.BoundingRectangle.Right;
			p2.Y = this.BoundingRectangle.Center.Y;
			Rendering.DrawLine(engine, p0, p2);

			p0 = p2;
			p2.X = this.BoundingRectangle.Center.X;
			p2.Y = this.BoundingRectangle.Bottom;
			Rendering.DrawLine(engine, p0, p2);

			p0 = p2;
			p2.X = this.BoundingRectangle.Left;
			p2.Y = this.BoundingRectangle.Center.Y;
			Rendering.DrawLine(engine, p0, p2);
		}

		#endregion

		#region PFD specific logic

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// These are added only when no point of the same name exists, as a pasted copy
			// already holds its own.
			if (!this.ConnectionPoints.Contains(this.input2.Name))
				this.ConnectionPoints.Add(this.input2);
			if (!this.ConnectionPoints.Contains(this.input3.Name))
				this.ConnectionPoints.Add(this.input3);

		    this.ReplaceConnectionPointName("Inlet", "Feed");

			// The limits are set after the "Feed" rename, so every input, including "Feed" and
			// "Calculated", gets a limit of one connection.
			foreach (ConnectionPoint cp in this.ConnectionPoints)
			{
				// Data and design points are skipped so that their connection limits are left as
				// they are.
				if (!(cp is DataPoint) && !(cp is DesignPoint))
				{
					if (cp.Type == ConnectionPointType.OUTPUT)
					{
						// Only an output named "Overflow" is limited to one connection; every
						// other output, including "Excess", accepts any number of connections.
						if (cp.Name == "Overflow")
						{
							cp.ConnectionsLimit = new MaxLimit(1);
						}
						else
						{
							cp.ConnectionsLimit = MaxLimit.NoLimit;
						}
					}

					else if (cp.Type == ConnectionPointType.INPUT)
					{
						cp.ConnectionsLimit = new MaxLimit(1);
					}
				}
			}

			this.PositionConnectionPoints();

			// Make sure the right products are used for the connection point streams.
			this.ColorAllConnectionPoints();

			// Prevent tag being displayed.
			this.EquipmentTagAndPosition.DisplayTag = false;
		}

		protected override void PositionConnectionPoints()
		{
			// Positioning is done whether the inlet is still named "Inlet" or "Inlet1" or has
			// already been renamed, but only "Feed" and "Outlet" are moved here; the "Calculated"
			// and "Excess" points keep their southwest and northwest positions.
			if (this.ConnectionPoints.Contains("Feed") || this.ConnectionPoints.Contains("Inlet") || this.ConnectionPoints.Contains("Inlet1"))
			{
				if (this.DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}

				if (this.ConnectionPoints.Contains("Feed"))
				{
					this.ConnectionPoints["Feed"].PositionType = ElementPointPositionType.WEST;
				}

				if (this.ConnectionPoints.Contains("Outlet"))
				{
					this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.EAST;
				}
			}
		}

		/// <summary>
		/// Reactor reactions.
		/// </summary>
		[Browsable(false)]
		[Editor(typeof(UIReactionEventEditor), typeof(UITypeEditor))]
		public override string Reactions
		{
			get
			{
				// The empty string is returned in every case, so no reactions are shown for this
				// unit.
				return "";
			}
		}

		/// <summary>
		/// Reactor reactions.
		/// </summary>
		[Browsable(false)]
		public override ReactionExtList ReactionList
		{
			get
			{
				if (base.ReactionList != null)
				{
					return base.ReactionList;
				}

				return null;
			}

			set
			{
				if (base.ReactionList != value)
				{
					this.RaisePropertyChangingEvent("ReactionList", true);

					base.ReactionList = value;

					this.RaisePropertyChangedEvent("ReactionList", true);
				}
			}
		}

		/// <summary>
		/// Set the type of energy balance.
		/// </summary>
		[Browsable(false)]
		public override eEnergyBalance EnergyBalance
		{
			get { return base.EnergyBalance; }
			set
			{
				if (base.EnergyBalance != value)
				{
					this.RaisePropertyChangingEvent("EnergyBalance");

					base.EnergyBalance = value;

					this.RaisePropertyChangedEvent("EnergyBalance");
				}
			}
		}

		/// <summary>
		/// Set the heat transfer duty.
		/// </summary>
		[Category("EnergyBalance")]
		[CycadElement]
		public override EnergyRateAndUnit HeatTransferDuty
		{
			get { return base.HeatTransferDuty; }
			set
			{
				if (this.HeatTransferDuty != value)
				{
					this.RaisePropertyChangingEvent("HeatTransferDuty");

					base.HeatTransferDuty = value;

					this.RaisePropertyChangedEvent("HeatTransferDuty");
				}
			}
		}

		/// <summary>
		/// Set the rate of evaporation.
		/// </summary>
		[Browsable(false)]
		public override EvaporationRateAndUnit EvaporationRate
		{
			get { return base.EvaporationRate; }
			set
			{
				if (this.EvaporationRate != value)
				{
					this.RaisePropertyChangingEvent("EvaporationRate");

					base.EvaporationRate = value;

					this.RaisePropertyChangedEvent("EvaporationRate");
				}
			}
		}

		/// <summary>
		/// Sets the amount or returns the calculated amount of volume in the unit.
		/// </summary>
		[Browsable(false)]
		public override VolumeAndUnit Volume
		{
			get { return base.Volume; }
			set
			{
				if (base.Volume != value)
				{
					this.RaisePropertyChangingEvent("Volume", true);

					base.Volume = value;

					this.RaisePropertyChangedEvent("Volume", true);
				}
			}
		}

		/// <summary>
		/// Set the amount of energy loss through the heat transfer area. If this
		/// heat loss is set then it is removed from the heat of reaction or heat transfer duty amount calculated by the unit.
		/// </summary>
		[Browsable(false)]
		public override EnergyLoss HeatLoss
		{
			get { return base.HeatLoss; }
			set
			{
				if (base.HeatLoss != value)
				{
					this.RaisePropertyChangingEvent("HeatLoss");

					base.HeatLoss = value;

					this.RaisePropertyChangedEvent("HeatLoss");
				}
			}
		}

		/// <summary>
		/// Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring).
		/// </summary>
		[Browsable(false)]
		public override Shaftwork ShaftWork
		{
			get { return base.ShaftWork; }
			set
			{
				if (this.ShaftWork != value)
				{
					this.RaisePropertyChangingEvent("ShaftWork");

					base.ShaftWork = value;

					this.RaisePropertyChangedEvent("ShaftWork");
				}
			}
		}

		/// <summary>
		/// Collection of datapoints that can be attached to parameters of the element. The datapoints can be used to control the element at run time or emulator time.
		/// </summary>
		[Browsable(false)]
		public override ConnectionPointCollection Datapoints
		{
			get { return base.Datapoints; }
			set
			{
				// Assignment is skipped when the same collection is passed in, and no change
				// events are raised for these collections.
				if (base.Datapoints != value)
				{
					base.Datapoints = value;
				}
			}
		}

		/// <summary>
		/// Collection of controllerpoints that can be attached to parameters of the element. The controllerpoints can be used to control the element at run time or emulator time.
		/// </summary>
		[Browsable(false)]
		public override ConnectionPointCollection ControllerPoints
		{
			get { return base.ControllerPoints; }
			set
			{
				if (base.ControllerPoints != value)
				{
					base.ControllerPoints = value;
				}
			}
		}

		/// <summary>
		/// Collection of design points that can be attached to parameters of the element.
		/// </summary>
		[Browsable(false)]
		public override ConnectionPointCollection DesignPoints
		{
			get { return base.DesignPoints; }
			set
			{
				if (base.DesignPoints != value)
				{
					base.DesignPoints = value;
				}
			}
		}
		
		/// <summary>
		/// Sets the equipment tag and where in the tag to position the equipment tag name.
		/// </summary>
		[Browsable(false)]
		public override EquipmentTagAndPositionNew EquipmentTagAndPosition
		{
			get
			{
				// The getter copies the tag into EquipmentTag on every read, so that property
				// follows the tag object.
				this.EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;
				return base.EquipmentTagAndPosition;
			}
			set
			{
				// The setter raises change events and invalidates on every assignment, even when
				// the value has not changed.
				this.RaisePropertyChangingEvent("EquipmentTag", false);
				base.EquipmentTagAndPosition = value;
				this.Invalidate();
				this.RaisePropertyChangedEvent("EquipmentTag", false);
			}
		}

		/// <summary>
		/// Sets the equipment description and the equipment type, these are used together for costing.
		/// </summary>
		[Browsable(false)]
		public override EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
		{
			get
			{
				// As with the tag, every read copies the description into EquipmentDescription.
				this.EquipmentDescription = base.EquipmentDescriptionAndType.EquipmentDescription;

				return base.EquipmentDescriptionAndType;
			}
			set
			{
				this.RaisePropertyChangingEvent("EquipmentDescriptionAndType", false);
				base.EquipmentDescriptionAndType = value;
				this.Invalidate();
				this.RaisePropertyChangedEvent("EquipmentDescriptionAndType", false);
			}
		}

		/// <summary>
		/// Use this tofind out how many of the unit that exists.
		/// </summary>
		[Browsable(false)]
		public override int NumberOf
		{
			get
			{
				return base.NumberOf;
			}
			set
			{
				this.RaisePropertyChangingEvent("NumberOf", false);
				base.NumberOf = value;
				this.RaisePropertyChangedEvent("NumberOf", false);
			}
		}

		/// <summary>
		/// Processes the design criteria of the unit.
		/// </summary>
		/// <returns>The resulting count.</returns>
		public int ProcessDesignCriteria()
		{
			// Always returns 1, whatever the state of the unit.
			int numberOf = 0;

			numberOf++;

			return numberOf;
		}

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
		}

		#endregion
	}

}
