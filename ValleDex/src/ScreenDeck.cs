using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using DorvoTec;


namespace ValleDex
{
    /// <summary>
    /// Property-grid display and in-place saving both rest on the converter and
    /// IInlineSerialization below.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ScreenDeckPropertiesConverter))]

	public class ScreenDeck : System.ICloneable, IInlineSerialization
	{
		#region IInlineSerialization Implementation

		/// <summary>
		/// Field order here is the file format; Deserialize must read the same fields in the same
		/// order and types.
		/// </summary>
		public void Serialize(StructuredSerializationArchive archive)
		{
			// Deserialize compares the version written here against BuildVersion(2, 0, 0, 0) and
			// BuildVersion(2, 0, 0, 1). A field appended after undersizeEfficiency therefore needs
			// a higher version here and a read in Deserialize guarded by a matching version test,
			// like the two tests there.
			archive.WriteVersion(2, 0, 0, 2);
			// Wrapper objects such as ValueAndPercentage and LengthAndUnit go through WriteObject
			// and come back through ReadObject. Doubles, bools and strings use typed Write
			// overloads that pair with ReadDouble, ReadBoolean and ReadString at the same
			// position.
			archive.WriteObject(deck1_oversize);
			archive.WriteObject(deck1_oversize_moisture);
			archive.Write(deck1_wash_ratio);
			archive.Write(deck1_material);
			archive.WriteObject(deck1_aperture);
			archive.WriteObject(deck1_percent_passing);
			archive.WriteObject(deck1_percent_passing_half);
			archive.WriteObject(deck1_percent_open_area);
			archive.Write(deck1_slot_ratio);
			// deck1_transmision_efficiency is a bool, so it goes through the boolean overload and
			// must be read back with ReadBoolean, not as a number.
			archive.Write(deck1_transmision_efficiency);
			archive.WriteObject(deck1_feed_bed_depth);
			archive.WriteObject(deck1_discharge_bed_depth);
			archive.Write(deck1_design_factor);
			archive.Write(deck1_use_simulation_feedrate);
			archive.Write(deck1_basic_capacity);
			archive.Write(deck1_adjusted_capacity);
			archive.WriteObject(deck1_selected_area);
			archive.WriteObject(deck1_partition_curve);
			// Written last so older readers that stop before it stay aligned.
			archive.Write(deck_panel);
			archive.WriteObject(partitionCurvesClass);
			archive.WriteObject(screenAngle);
			archive.WriteObject(wireThickness);
			archive.WriteObject(efficiency);
			archive.WriteObject(undersizeEfficiency);
		}

		/// <summary>
		/// Restores the fields in Serialize's order. A read skipped by a version test leaves that
		/// field as it was before the call, which for a deck from either constructor is its
		/// initializer value.
		/// </summary>
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// Returns the version stored in the file, which may be older than 2.0.0.1.
			int version = archive.ReadVersion(2, 0, 0, 2);

			// A stored object of another type becomes null through the as casts instead of
			// throwing.
			deck1_oversize = archive.ReadObject() as ValueAndPercentage;
			deck1_oversize_moisture = archive.ReadObject() as ValueAndPercentage;
			deck1_wash_ratio = archive.ReadDouble();
			// This read is unconditional, so the RUBBER default of deck1_material is replaced by
			// the stored string for every file and survives only on a deck that was never loaded.
			deck1_material = archive.ReadString();
			deck1_aperture = archive.ReadObject() as LengthAndUnit;
			deck1_percent_passing = archive.ReadObject() as ValueAndPercentage;
			deck1_percent_passing_half = archive.ReadObject() as ValueAndPercentage;
			deck1_percent_open_area = archive.ReadObject() as ValueAndPercentage;
			deck1_slot_ratio = archive.ReadDouble();
			deck1_transmision_efficiency = archive.ReadBoolean();
			deck1_feed_bed_depth = archive.ReadObject() as LengthAndUnit;
			deck1_discharge_bed_depth = archive.ReadObject() as LengthAndUnit;
			deck1_design_factor = archive.ReadDouble();
			deck1_use_simulation_feedrate = archive.ReadBoolean();
			deck1_basic_capacity = archive.ReadDouble();
			deck1_adjusted_capacity = archive.ReadDouble();
			deck1_selected_area = archive.ReadObject() as AreaAndUnit;
			deck1_partition_curve = archive.ReadObject() as PartitionCurve;

			if (version > DottedVersion.BuildVersion(2, 0, 0, 0))
				deck_panel = archive.ReadString();
			if (version > DottedVersion.BuildVersion(2, 0, 0, 1))
			{
				// Once this branch runs, each field below is overwritten. A null returned by
				// ReadObject therefore leaves the property null rather than at its default
				// instance.
				partitionCurvesClass = archive.ReadObject() as PartitionCurves;
				screenAngle = archive.ReadObject() as DegreeAndUnit;
				wireThickness = archive.ReadObject() as LengthAndUnit;
				efficiency = archive.ReadObject() as ValueAndPercentage;
				undersizeEfficiency = archive.ReadObject() as ValueAndPercentage;
			}
		}

		#endregion

		#region Public Members
		/// <summary>
		/// Gives each new deck a fresh GUID; the protected archive constructor skips this. Neither
		/// Serialize nor Deserialize stores objectId, so identity is not carried through a save and
		/// load.
		/// </summary>
		public ScreenDeck()
		{
			objectId = Guid.NewGuid();
		}

		/// <summary>
		/// Leaves objectId empty and parent null; field initializers still supply the defaults.
		/// </summary>
		protected ScreenDeck(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Browsable(false) keeps this flag out of the property grid, so only code sets it.
		/// </summary>
		[Browsable(false)]
		public bool Deserializing
		{
			set { deserializing = value; }
			get { return deserializing; }
		}

		/// <summary>
		/// A shallow copy: the clone shares the ValueAndPercentage, LengthAndUnit, AreaAndUnit and
		/// PartitionCurve instances and keeps the same objectId.
		/// </summary>
		public object Clone()
		{
			// Because only references are copied, mutating an object reached through the clone,
			// such as its DeckAperture, also changes the original. Assigning a new instance
			// through the clone's setter replaces the field in the clone alone.
			return MemberwiseClone();
		}

		/// <summary>
		/// Gets the parent of this object.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		[Browsable(false)]
		public Element Parent
		{
			get { return parent; }
		}
		#endregion

		#region CycadElementAttribute Properties
		/// <summary>
		/// Both raise helpers are empty, so setters currently notify nothing.
		/// </summary>
		private void RaisePropertyChangingEvent(string name)
		{
		}

		private void RaisePropertyChangedEvent(string name)
		{
		}

		/// <summary>
		/// Category and Description are standard ComponentModel attributes: the property grid
		/// groups these properties under Deck Parameters and shows the description as help text for
		/// the selected row.
		/// </summary>
		[Category("Deck Parameters")]
		[Description("Percentage of solids reporting to the oversize stream for deck.")]
		[CycadElement()]
		public virtual ValueAndPercentage DeckOversizePercentage
		{
			set
			{
				// Compares references, so assigning a different instance holding equal values
				// still counts as a change.
				if (deck1_oversize != value)
				{
					// Event names keep the Deck1 prefix although the property is named
					// DeckOversizePercentage.
					RaisePropertyChangingEvent("Deck1OversizePercentage");
					deck1_oversize = value;
					RaisePropertyChangedEvent("Deck1OversizePercentage");
				}
			}
			get { return deck1_oversize; }
		}


		[Category("Deck Parameters")]
		[Description("Moisture in the oversize stream for deck.")]
		[CycadElement()]
		public virtual ValueAndPercentage DeckMoistureInOversize
		{
			set
			{
				if (deck1_oversize_moisture != value)
				{
					RaisePropertyChangingEvent("Deck1MoistureInOversize");
					deck1_oversize_moisture = value;
					RaisePropertyChangedEvent("Deck1MoistureInOversize");
				}
			}
			get { return deck1_oversize_moisture; }
		}

		[Category("Deck Parameters")]
		[Description("Wash water ratio for deck.")]
		[CycadElement()]
		public virtual double DeckWashWaterRatio
		{
			set
			{
				// A double comparison is by value, so assigning the current number is ignored. NaN
				// never equals itself, so assigning NaN over NaN still runs the change path.
				if (deck1_wash_ratio != value)
				{
					RaisePropertyChangingEvent("Deck1WashWaterRatio");
					deck1_wash_ratio = value;
					RaisePropertyChangedEvent("Deck1WashWaterRatio");
				}
			}
			get { return deck1_wash_ratio; }
		}

		[Category("Deck Parameters")]
		[Description("Material type for deck.")]
		[CycadElement()]
		public virtual string DeckMaterialType
		{
			set
			{
				// String != compares contents, so assigning an equal string from another instance
				// is not a change, unlike the reference comparison on the ValueAndPercentage
				// properties above.
				if (deck1_material != value)
				{
					RaisePropertyChangingEvent("Deck1MaterialType");
					deck1_material = value;
					RaisePropertyChangedEvent("Deck1MaterialType");
				}
			}
			get { return deck1_material; }
		}

		[Category("Deck Parameters")]
		[Description("Aperture for deck.")]
		[CycadElement()]
		public virtual LengthAndUnit DeckAperture
		{
			set
			{
				if (deck1_aperture != value)
				{
					RaisePropertyChangingEvent("Deck1Aperture");
					deck1_aperture = value;
					RaisePropertyChangedEvent("Deck1Aperture");
				}
			}
			get { return deck1_aperture; }
		}

		[Category("Deck Parameters")]
		[Description("Percent passing the aperture size for deck.")]
		[CycadElement()]
		public virtual ValueAndPercentage DeckPercentPassing
		{
			set
			{
				if (deck1_percent_passing != value)
				{
					RaisePropertyChangingEvent("Deck1PercentPassing");
					deck1_percent_passing = value;
					RaisePropertyChangedEvent("Deck1PercentPassing");
				}
			}
			get { return deck1_percent_passing; }
		}

		[Category("Deck Parameters")]
		[Description("Percent passing half the aperture size for deck.")]
		[CycadElement()]
		public virtual ValueAndPercentage DeckPercentPassingHalf
		{
			set
			{
				if (deck1_percent_passing_half != value)
				{
					RaisePropertyChangingEvent("Deck1PercentPassingHalf");
					deck1_percent_passing_half = value;
					RaisePropertyChangedEvent("Deck1PercentPassingHalf");
				}
			}
			get { return deck1_percent_passing_half; }
		}

		[Category("Deck Parameters")]
		[Description("Percent open area for deck.")]
		[CycadElement()]
		public virtual ValueAndPercentage DeckPercentOpenArea
		{
			set
			{
				if (deck1_percent_open_area != value)
				{
					RaisePropertyChangingEvent("Deck1PercentOpenArea");
					deck1_percent_open_area = value;
					RaisePropertyChangedEvent("Deck1PercentOpenArea");
				}
			}
			get { return deck1_percent_open_area; }
		}

		[Category("Deck Parameters")]
		[Description("Slot ratio for deck.")]
		[CycadElement()]
		public virtual double DeckSlotRatio
		{
			set
			{
				if (deck1_slot_ratio != value)
				{
					RaisePropertyChangingEvent("Deck1SlotRatio");
					deck1_slot_ratio = value;
					RaisePropertyChangedEvent("Deck1SlotRatio");
				}
			}
			get { return deck1_slot_ratio; }
		}

		/// <summary>
		/// True means the efficiency exceeds 95 percent; it is a flag, not a number.
		/// </summary>
		[Category("Deck Parameters")]
		[Description("Transmission Efficiency is larger than 95% for deck.")]
		[CycadElement()]
		public virtual bool DeckTransmissionEfficiency
		{
			set
			{
				if (deck1_transmision_efficiency != value)
				{
					RaisePropertyChangingEvent("Deck1TransmissionEfficiency");
					deck1_transmision_efficiency = value;
					RaisePropertyChangedEvent("Deck1TransmissionEfficiency");
				}
			}
			get { return deck1_transmision_efficiency; }
		}

		[Category("Deck Parameters")]
		[Description("Feed-end bed depth for deck.")]
		[CycadElement()]
		public virtual LengthAndUnit DeckFeedEndBedDepth
		{
			set
			{
				if (deck1_feed_bed_depth != value)
				{
					RaisePropertyChangingEvent("Deck1FeedEndBedDepth");
					deck1_feed_bed_depth = value;
					RaisePropertyChangedEvent("Deck1FeedEndBedDepth");
				}
			}
			get { return deck1_feed_bed_depth; }
		}

		[Category("Deck Parameters")]
		[Description("Discharge-end bed depth for deck.")]
		[CycadElement()]
		public virtual LengthAndUnit DeckDischargeEndBedDepth
		{
			set
			{
				if (deck1_discharge_bed_depth != value)
				{
					RaisePropertyChangingEvent("Deck1DischargeEndBedDepth");
					deck1_discharge_bed_depth = value;
					RaisePropertyChangedEvent("Deck1DischargeEndBedDepth");
				}
			}
			get { return deck1_discharge_bed_depth; }
		}

		[Category("Deck Parameters")]
		[Description("Design factor for deck.")]
		[CycadElement()]
		public virtual double DeckDesignFactor
		{
			set
			{
				if (deck1_design_factor != value)
				{
					RaisePropertyChangingEvent("Deck1DesignFactor");
					deck1_design_factor = value;
					RaisePropertyChangedEvent("Deck1DesignFactor");
				}
			}
			get { return deck1_design_factor; }
		}

		[Category("Deck Parameters")]
		[Description("Use simulation feedrate for design capacity for deck.")]
		[CycadElement()]
		public virtual bool DeckUseSimulationFeedrate
		{
			set
			{
				if (deck1_use_simulation_feedrate != value)
				{
					RaisePropertyChangingEvent("Deck1UseSimulationFeedrate");
					deck1_use_simulation_feedrate = value;
					RaisePropertyChangedEvent("Deck1UseSimulationFeedrate");
				}
			}
			get { return deck1_use_simulation_feedrate; }
		}

		[Category("Deck Parameters")]
		[Description("Basic capacity for deck.")]
		[CycadElement()]
		public virtual double DeckBasicCapacity
		{
			set
			{
				if (deck1_basic_capacity != value)
				{
					RaisePropertyChangingEvent("Deck1BasicCapacity");
					deck1_basic_capacity = value;
					RaisePropertyChangedEvent("Deck1BasicCapacity");
				}
			}
			get { return deck1_basic_capacity; }
		}

		[Category("Deck Parameters")]
		[Description("Adjusted capacity for deck.")]
		[CycadElement()]
		public virtual double DeckAdjustedCapacity
		{
			set
			{
				if (deck1_adjusted_capacity != value)
				{
					RaisePropertyChangingEvent("Deck1AdjustedCapacity");
					deck1_adjusted_capacity = value;
					RaisePropertyChangedEvent("Deck1AdjustedCapacity");
				}
			}
			get { return deck1_adjusted_capacity; }
		}

		[Category("Deck Parameters")]
		[Description("Selected area for deck.")]
		[CycadElement()]
		public virtual AreaAndUnit DeckSelectedArea
		{
			set
			{
				if (deck1_selected_area != value)
				{
					RaisePropertyChangingEvent("Deck1SelectedArea");
					deck1_selected_area = value;
					RaisePropertyChangedEvent("Deck1SelectedArea");
				}
			}
			get { return deck1_selected_area; }
		}

		[Category("Deck Parameters")]
		[Description("Partition curve for deck.")]
		[CycadElement()]
		public virtual PartitionCurve DeckPartitionCurve
		{
			set
			{
				if (deck1_partition_curve != value)
				{
					RaisePropertyChangingEvent("Deck1PartitionCurve");
					deck1_partition_curve = value;
					RaisePropertyChangedEvent("Deck1PartitionCurve");
				}
			}
			get { return deck1_partition_curve; }
		}

		[Category("Deck Parameters")]
		[Description("Pre-defined panel for deck.")]
		[CycadElement()]
		public virtual string DeckPanel
		{
			set
			{
				if (deck_panel != value)
				{
					// Unlike the other properties, this event name has no Deck1 prefix.
					RaisePropertyChangingEvent("DeckPanel");
					deck_panel = value;
					RaisePropertyChangedEvent("DeckPanel");
				}
			}
			get { return deck_panel; }
		}

		/// <summary>
		/// The overall and per-component partition curves of the deck in a multi-deck screen.
		/// </summary>
		[Category("Deck Parameters")]
		[Description("Partition curves of the deck.")]
		[CycadElement()]
		public virtual PartitionCurves PartitionCurvesClass
		{
			// From here on the setters assign without a change test or raise calls and accept
			// null, which Serialize then hands to WriteObject as it stands.
			set { partitionCurvesClass = value; }
			get { return partitionCurvesClass; }
		}

		[Category("Deck Parameters")]
		[Description("Inclination of the deck.")]
		[CycadElement()]
		public virtual DegreeAndUnit ScreenAngle
		{
			set { screenAngle = value; }
			get { return screenAngle; }
		}

		[Category("Deck Parameters")]
		[Description("Wire thickness of the deck panel.")]
		[CycadElement()]
		public virtual LengthAndUnit WireThickness
		{
			set { wireThickness = value; }
			get { return wireThickness; }
		}

		[Category("Deck Parameters")]
		[Description("Calculated screening efficiency of the deck.")]
		[CycadElement()]
		public virtual ValueAndPercentage Efficiency
		{
			// Nothing in this class computes the efficiency values. They change only through these
			// setters or Deserialize, and a new deck starts them at 100.0.
			set { efficiency = value; }
			get { return efficiency; }
		}

		[Category("Deck Parameters")]
		[Description("Calculated undersize efficiency of the deck.")]
		[CycadElement()]
		public virtual ValueAndPercentage UndersizeEfficiency
		{
			set { undersizeEfficiency = value; }
			get { return undersizeEfficiency; }
		}

		#endregion

		#region Protected Members
		#endregion

		#region Private Members
		private Element parent;
		/// <summary>
		/// Not part of the archive format; only the public constructor sets it, and Clone copies it
		/// unchanged into the copy.
		/// </summary>
		private Guid objectId;

		private bool deserializing = false;
		private double deck1_wash_ratio;
		/// <summary>
		/// Reference fields start as fresh instances, so a new deck's getters return objects rather
		/// than null. Only a setter or Deserialize can put null into them.
		/// </summary>
		private ValueAndPercentage deck1_oversize = new ValueAndPercentage();
		private ValueAndPercentage deck1_oversize_moisture = new ValueAndPercentage();

		/// <summary>
		/// Defaults below apply to new decks and to fields absent from older files.
		/// </summary>
		private string deck1_material = "RUBBER";
		private LengthAndUnit deck1_aperture = new LengthAndUnit();
		private ValueAndPercentage deck1_percent_passing = new ValueAndPercentage();
		private ValueAndPercentage deck1_percent_passing_half = new ValueAndPercentage();
		private ValueAndPercentage deck1_percent_open_area = new ValueAndPercentage();
		/// <summary>
		/// Slot ratio and design factor start at 1.0; wash ratio and capacities start at 0.
		/// </summary>
		private double deck1_slot_ratio = 1.0;

		private bool deck1_transmision_efficiency;
		private LengthAndUnit deck1_feed_bed_depth = new LengthAndUnit();
		private LengthAndUnit deck1_discharge_bed_depth = new LengthAndUnit();
		private double deck1_design_factor = 1.0;
		private bool deck1_use_simulation_feedrate;
		private double deck1_basic_capacity;
		private double deck1_adjusted_capacity;
		private AreaAndUnit deck1_selected_area = new AreaAndUnit();
		private PartitionCurve deck1_partition_curve = new PartitionCurve();
		private string deck_panel = "SQ 1.2 Ap";
		private PartitionCurves partitionCurvesClass = new PartitionCurves();
		private DegreeAndUnit screenAngle = new DegreeAndUnit();
		private LengthAndUnit wireThickness = new LengthAndUnit();
		/// <summary>
		/// Both efficiencies are built from the string 100.0 rather than from the parameterless
		/// constructor used for the other ValueAndPercentage fields.
		/// </summary>
		private ValueAndPercentage efficiency = new ValueAndPercentage("100.0");
		private ValueAndPercentage undersizeEfficiency = new ValueAndPercentage("100.0");

		#endregion

    }

}
