/*
 * Holds the inputs and results for one screen deck and shows them as property-grid rows under
 * "Deck Parameters". Values are restored by position through the versioned archive, or by element
 * name through flat XML. Both paths work on the same private fields the properties wrap. Clone
 * copies the compound holders, while XmlReadParameters writes into the existing holders, so a copy
 * that shares a holder with its source sees the same values. The converter at the end gives the
 * grid a fixed caption with expandable child rows.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml; 

using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using System.Xml.Serialization;

using DorvoTec;

namespace ZenleTor
{
    /// <summary>
    /// One screen deck's design inputs and results. Persisted twice: field by field in a versioned
    /// archive (Serialize/Deserialize) and as flat XML elements
    /// (XmlWriteParameters/XmlReadParameters).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(JALTELINScreenDeckPropertiesConverter))]
    public class JALTELINScreenDeck : System.ICloneable, IInlineSerialization
    {
        /// <summary>
        /// The write order here is the read order in Deserialize; the archive has no field names,
        /// so any reordering shifts every later value into the wrong field.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            // Raise the last component whenever a field is appended. Deserialize uses it to tell
            // which trailing fields an archive holds. Fields added so far: panel at .1, efficiency
            // at .2, QBanana at .3.
            archive .WriteVersion(2, /*NOOP*/ 0, /*NOOP*/ 0, /*NOOP*/ 3);
            // First field after the version header. The archive is read purely by position, so
            // each WriteObject must meet a ReadObject in Deserialize, and each typed Write must
            // meet the matching ReadDouble, ReadString or ReadBoolean.
            archive .WriteObject(deck1_oversize );
            archive.WriteObject(deck1_oversize_moisture);
            // A double is written with Write and read back with ReadDouble. Changing this field's
            // type changes how it is encoded, and archives that were already saved would then be
            // misread from here on.
            archive .Write(deck1_wash_ratio);
            // The material is a string and is paired with ReadString in Deserialize.
            archive .Write(deck1_material);
            archive .WriteObject(deck1_aperture);
            archive .WriteObject(deck1_percent_passing);
            archive.WriteObject(deck1_percent_passing_half);
            archive .WriteObject(deck1_percent_open_area);
            archive .Write(deck1_slot_ratio );
            // The transmission flag is a bool, so the read side must use ReadBoolean at the same
            // position.
            archive .Write(deck1_transmision_efficiency);
            archive .WriteObject(deck1_feed_bed_depth);
            archive .WriteObject(deck1_discharge_bed_depth);
            archive .Write(deck1_design_factor);
            archive .Write(deck1_use_simulation_feedrate);
            archive .Write(deck1_basic_capacity);
            archive .Write(deck1_adjusted_capacity);
            // The selected area and the partition curve go out as whole objects. Deserialize casts
            // them back with "as", so a different type on read gives null instead of an exception.
            archive .WriteObject(deck1_selected_area);
            archive .WriteObject(deck1_partition_curve );
            // Fields from here down were appended in later versions; new fields go after QBanana,
            // never between existing ones.
            archive .Write(deck_panel);
            // Efficiency is the second appended field. Deserialize reads it only when the stored
            // version is beyond 2.0.0.1.
            archive .WriteObject(deck_efficiency);
            archive .Write(q_banana);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            // Returns the version stored in the archive being read, which may be older than the
            // one passed in.
            int version = archive.ReadVersion(2,/*NOOP*/0,/*NOOP*/0,/*NOOP*/3 );
            // Because of "as", an object of another type comes back as null rather than throwing.
            // A null here makes later code that reads .Percentage, .Length or .Area on this field
            // fail.
            deck1_oversize = archive .ReadObject() as ValueAndPercentage ;
            deck1_oversize_moisture = archive.ReadObject() as ValueAndPercentage;
            // ReadDouble here pairs with Write(deck1_wash_ratio). Swapping it for another read
            // would shift every later field.
            deck1_wash_ratio = archive .ReadDouble ();
            deck1_material = archive .ReadString();
            deck1_aperture = archive .ReadObject() as LengthAndUnit;
            deck1_percent_passing = archive .ReadObject() as ValueAndPercentage ;
            deck1_percent_passing_half = archive.ReadObject() as ValueAndPercentage;
            deck1_percent_open_area = archive .ReadObject() as ValueAndPercentage ;
            deck1_slot_ratio = archive .ReadDouble();
            // The read must be ReadBoolean to match the bool the serializer writes for the
            // transmission flag.
            deck1_transmision_efficiency = archive .ReadBoolean();
            deck1_feed_bed_depth = archive .ReadObject() as LengthAndUnit;
            deck1_discharge_bed_depth = archive .ReadObject() as LengthAndUnit;
            deck1_design_factor = archive .ReadDouble();
            deck1_use_simulation_feedrate = archive .ReadBoolean();
            deck1_basic_capacity = archive .ReadDouble();
            deck1_adjusted_capacity = archive .ReadDouble();
            deck1_selected_area = archive .ReadObject() as AreaAndUnit;
            // After this line the reader sits just past the base field set that every version 2
            // archive has. Only the guarded reads below depend on the stored version.
            deck1_partition_curve = archive .ReadObject() as PartitionCurve ;
            if (version > DottedVersion.BuildVersion(2, /*NOOP*/ 0, /*NOOP*/ 0, /*NOOP*/ 0))
            {
                // This consumes the string the serializer writes right after the partition curve.
                deck_panel = archive.ReadString();
            }

            if (version > DottedVersion.BuildVersion(2, /*NOOP*/ 0, /*NOOP*/ 0, /*NOOP*/ 1))
            {
                // As with the other object reads, a stored object of another type leaves
                // deck_efficiency null.
                deck_efficiency = archive.ReadObject() as ValueAndPercentage;
            }

            if (version > DottedVersion.BuildVersion(2, /*NOOP*/ 0, /*NOOP*/ 0, /*NOOP*/ 2))
            {
                // The reads must stay in the same order as the version guards. Any newer field
                // needs a new guard after this one.
                q_banana = archive.ReadDouble();
            }

        }
        
        /// <summary>
        /// Each new deck gets its own id; clones do not, since MemberwiseClone copies objectId.
        /// </summary>
        public JALTELINScreenDeck()
        {
            // A fresh id is drawn for each deck built this way. The id is written by neither
            // persistence path, so a restored deck keeps the id it got from its constructor.
            objectId = Guid.NewGuid();
        }

        /// <summary>
        /// Only the field initializers run here, so every field starts at the same defaults as in
        /// the public constructor. The archive is not read, and no new id is drawn.
        /// </summary>
        protected JALTELINScreenDeck(StructuredDeserializationArchive archive)
        {
        }
        /// <summary>
        /// Neither persistence path reads or writes this field, and it is exposed only through the
        /// read-only Parent property.
        /// </summary>
        private Element parent = null;
        /// <summary>
        /// Like parent, this is not part of the archive or the XML, and MemberwiseClone copies it
        /// into every clone.
        /// </summary>
        private Guid objectId = Guid.Empty;
        private bool deserializing = false;

        /// <summary>
        /// Hidden from the property grid; the flag is only stored here and nothing in this class
        /// reads it.
        /// </summary>
        [Browsable(false)]
        public bool Deserializing
        {
            get
            {
                return this.deserializing;
            }

            set
            {
                this.deserializing = value;
            }
        }

        //JALTELIN 
        private ValueAndPercentage deck1_oversize = new ValueAndPercentage();

        public object Clone()
        {
            // MemberwiseClone already copies every field, parent and objectId included. The
            // value holders and the partition curve are then cloned, so a copied screen's deck
            // edits stay on the copy; the other assignments copy the same values again.
            JALTELINScreenDeck cloned_object = this.MemberwiseClone() as JALTELINScreenDeck;

            // Each Clone call dereferences its field. A holder that Deserialize left null, because
            // the stored object had another type, makes Clone throw NullReferenceException at that
            // line.
            cloned_object.deck1_oversize = this.deck1_oversize.Clone() as ValueAndPercentage;
            cloned_object.deck1_oversize_moisture = this.deck1_oversize_moisture.Clone() as ValueAndPercentage;
            // Plain doubles, bools and strings are already copied by MemberwiseClone. Strings
            // cannot be changed in place, so sharing one reference between the deck and its copy
            // cannot carry edits across.
            cloned_object.deck1_wash_ratio = this.deck1_wash_ratio;
            cloned_object.deck1_material = this.deck1_material;
            cloned_object.deck1_aperture = this.deck1_aperture.Clone() as LengthAndUnit;
            cloned_object.deck1_percent_passing = this.deck1_percent_passing.Clone() as ValueAndPercentage;
            cloned_object.deck1_percent_passing_half = this.deck1_percent_passing_half.Clone() as ValueAndPercentage;
            cloned_object.deck1_percent_open_area = this.deck1_percent_open_area.Clone() as ValueAndPercentage;
            cloned_object.deck1_slot_ratio = this.deck1_slot_ratio;
            cloned_object.deck1_transmision_efficiency = this.deck1_transmision_efficiency;
            cloned_object.deck1_feed_bed_depth = this.deck1_feed_bed_depth.Clone() as LengthAndUnit;
            cloned_object.deck1_discharge_bed_depth = this.deck1_discharge_bed_depth.Clone() as LengthAndUnit;
            cloned_object.deck1_design_factor = this.deck1_design_factor;
            cloned_object.deck1_use_simulation_feedrate = this.deck1_use_simulation_feedrate;
            cloned_object.deck1_basic_capacity = this.deck1_basic_capacity;
            cloned_object.deck1_adjusted_capacity = this.deck1_adjusted_capacity;
            cloned_object.deck1_selected_area = this.deck1_selected_area.Clone() as AreaAndUnit;
            // Because the curve is cloned, XmlReadParameters on the copy changes only the copy's
            // four curve parameters and leaves the original's alone.
            cloned_object.deck1_partition_curve = this.deck1_partition_curve.Clone() as PartitionCurve;
            cloned_object.deck_panel = this.deck_panel;
            cloned_object.deck_efficiency = this.deck_efficiency.Clone() as ValueAndPercentage;
            cloned_object.q_banana = this.q_banana;
            return cloned_object;
        }

        /// <summary>
        /// Browsable(false) keeps the property out of the property grid.
        /// </summary>
        [Browsable(false)]
        [Recordable(false)]
        [Hookable(false)]
        public Element Parent
        {
            get
            {
                return parent;
            }
        }
        private void RaisePropertyChangingEvent(string nameP)
        {
        }

        private void RaisePropertyChangedEvent(string nameP)
        {
        }

        //Deck
        [Category("Deck Parameters")]
        [Description("Percentage of solids reporting to the oversize stream for deck.")]
        [CycadElement]
        public virtual ValueAndPercentage DeckOversizePercentage
        {
            // The getter hands out the holder itself. Code that changes its Percentage in place,
            // as XmlReadParameters does, updates this deck without going through the setter, so
            // the change events are not raised.
            get
            {
                return deck1_oversize;
            }
            set
            {
                // The events fire only when the value differs under the type's != operator. For
                // double, NaN never equals itself, so assigning NaN always counts as a change.
                if (deck1_oversize != value)
                {
                    // Changing is raised before the store and Changed after it. The name is a
                    // string literal, so renaming the property does not update it.
                    RaisePropertyChangingEvent("Deck1OversizePercentage");
                    deck1_oversize = value;
                    RaisePropertyChangedEvent("Deck1OversizePercentage");
                }
            }
        }

        //JALTELIN 
        private ValueAndPercentage deck1_oversize_moisture = new ValueAndPercentage();

        //Deck
        [Category("Deck Parameters")]
        [Description("Moisture in the oversize stream for deck.")]
        [CycadElement]
        public virtual ValueAndPercentage DeckMoistureInOversize
        {
            get
            {
                return deck1_oversize_moisture;
            }
            set
            {
                // The same guard applies here: assigning the holder already stored is not treated
                // as a change.
                if (deck1_oversize_moisture != value)
                {
                    RaisePropertyChangingEvent("Deck1MoistureInOversize");
                    deck1_oversize_moisture = value;
                    RaisePropertyChangedEvent("Deck1MoistureInOversize");
                }
            }
        }

        //Deck
        ValueAndPercentage deck_efficiency = new ValueAndPercentage();

        //Deck
        [Category("Deck Parameters")]
        [Description("Moisture in the oversize stream for deck.")]
        [CycadElement]
        public virtual ValueAndPercentage DeckEfficiency
        {
            get
            {
                return deck_efficiency;
            }
            set
            {
                // This holder is the one added to the archive at version .2. Cloning it relies on
                // it being non-null.
                if (deck_efficiency != value)
                {
                    RaisePropertyChangingEvent("DeckEfficiency");
                    deck_efficiency = value;
                    RaisePropertyChangedEvent("DeckEfficiency");
                }
            }
        }

        //JALTELIN 
        private double deck1_wash_ratio = 0;

        //Deck
        [Category("Deck Parameters")]
        [Description("Wash water ratio for deck.")]
        [CycadElement]
        public virtual double DeckWashWaterRatio
        {
            get
            {
                return deck1_wash_ratio;
            }
            set
            {
                // The default is 0, which is what both a new deck and a deck built from the
                // archive constructor start with.
                if (deck1_wash_ratio != value)
                {
                    RaisePropertyChangingEvent("Deck1WashWaterRatio");
                    deck1_wash_ratio = value;
                    RaisePropertyChangedEvent("Deck1WashWaterRatio");
                }
            }
        }

        //JALTELIN 
        private string deck1_material = "RUBBER"; 

        //Deck
        [Category("Deck Parameters")]
        [Description("Material type for deck.")]
        [CycadElement]
        public virtual string DeckMaterialType 
        {
            get
            {
                return deck1_material;
            }
            set
            {
                // For strings, != compares content. Assigning an equal string that is a different
                // object is therefore treated as no change and raises no events.
                if (deck1_material != value)
                {
                    RaisePropertyChangingEvent("Deck1MaterialType");
                    deck1_material = value;
                    RaisePropertyChangedEvent("Deck1MaterialType");
                }
            }
        }

        //JALTELIN 
        private LengthAndUnit deck1_aperture = new LengthAndUnit();

        //Deck
        [Category("Deck Parameters")]
        [Description("Aperture for deck.")]
        [CycadElement]
        public virtual LengthAndUnit DeckAperture 
        {
            get
            {
                return deck1_aperture;
            }
            set
            {
                if (deck1_aperture != value)
                {
                    RaisePropertyChangingEvent("Deck1Aperture");
                    deck1_aperture = value;
                    RaisePropertyChangedEvent("Deck1Aperture");
                }
            }
        }

        //JALTELIN 
        ValueAndPercentage deck1_percent_passing = new ValueAndPercentage();
        
        //Deck
        [Category("Deck Parameters")]
        [Description("Percent passing the aperture size for deck.")]
        [CycadElement]
        public virtual ValueAndPercentage DeckPercentPassing
        {
            get
            {
                return deck1_percent_passing;
            }
            set
            {
                if (deck1_percent_passing != value)
                {
                    RaisePropertyChangingEvent("Deck1PercentPassing");
                    deck1_percent_passing = value;
                    RaisePropertyChangedEvent("Deck1PercentPassing");
                }
            }
        }

        //JALTELIN 
        ValueAndPercentage deck1_percent_passing_half = new ValueAndPercentage();

        //Deck
        [Category("Deck Parameters")]
        [Description("Percent passing half the aperture size for deck.")]
        [CycadElement]
        public virtual ValueAndPercentage DeckPercentPassingHalf
        {
            get
            {
                return deck1_percent_passing_half;
            }
            set
            {
                if (deck1_percent_passing_half != value)
                {
                    RaisePropertyChangingEvent("Deck1PercentPassingHalf");
                    deck1_percent_passing_half = value;
                    RaisePropertyChangedEvent("Deck1PercentPassingHalf");
                }
            }
        }

        //JALTELIN 
        ValueAndPercentage deck1_percent_open_area = new ValueAndPercentage();
        
        //Deck
        [Category("Deck Parameters")]
        [Description("Percent open area for deck.")]
        [CycadElement]
        public virtual ValueAndPercentage DeckPercentOpenArea
        {
            get
            {
                return deck1_percent_open_area;
            }
            set
            {
                if (deck1_percent_open_area != value)
                {
                    RaisePropertyChangingEvent("Deck1PercentOpenArea");
                    deck1_percent_open_area = value;
                    RaisePropertyChangedEvent("Deck1PercentOpenArea");
                }
            }
        }

        //JALTELIN
        double deck1_slot_ratio = 1.0;

        //Deck
        [Category("Deck Parameters")]
        [Description("Slot ratio for deck.")]
        [CycadElement]
        public virtual double DeckSlotRatio
        {
            get
            {
                return deck1_slot_ratio;
            }
            set
            {
                // The slot ratio defaults to 1.0, not 0.
                if (deck1_slot_ratio != value)
                {
                    RaisePropertyChangingEvent("Deck1SlotRatio");
                    deck1_slot_ratio = value;
                    RaisePropertyChangedEvent("Deck1SlotRatio");
                }
            }
        }

        //JALTELIN 
        private bool deck1_transmision_efficiency = false;

        //Deck 
        [Category("Deck Parameters")]
        [Description("Transmission Efficiency is larger than 95% for deck.")]
        [CycadElement]
        public virtual bool DeckTransmissionEfficiency
        {
            get
            {
                return deck1_transmision_efficiency;
            }
            set
            {
                // A bool can only flip, so every assignment of the opposite value passes the
                // guard.
                if (deck1_transmision_efficiency != value)
                {
                    RaisePropertyChangingEvent("Deck1TransmissionEfficiency");
                    deck1_transmision_efficiency = value;
                    RaisePropertyChangedEvent("Deck1TransmissionEfficiency");
                }
            }
        }

        //JALTELIN 
        private LengthAndUnit deck1_feed_bed_depth = new LengthAndUnit();

        //Deck
        [Category("Deck Parameters")]
        [Description("Feed-end bed depth for deck.")]
        [CycadElement]
        public virtual LengthAndUnit DeckFeedEndBedDepth
        {
            get
            {
                return deck1_feed_bed_depth;
            }
            set
            {
                if (deck1_feed_bed_depth != value)
                {
                    RaisePropertyChangingEvent("Deck1FeedEndBedDepth");
                    deck1_feed_bed_depth = value;
                    RaisePropertyChangedEvent("Deck1FeedEndBedDepth");
                }
            }
        }

        //JALTELIN 
        private LengthAndUnit deck1_discharge_bed_depth = new LengthAndUnit();

        //Deck
        [Category("Deck Parameters")]
        [Description("Discharge-end bed depth for deck.")]
        [CycadElement]
        public virtual LengthAndUnit DeckDischargeEndBedDepth
        {
            get
            {
                return deck1_discharge_bed_depth;
            }
            set
            {
                if (deck1_discharge_bed_depth != value)
                {
                    RaisePropertyChangingEvent("Deck1DischargeEndBedDepth");
                    deck1_discharge_bed_depth = value;
                    RaisePropertyChangedEvent("Deck1DischargeEndBedDepth");
                }
            }
        }

        //JALTELIN 
        private double deck1_design_factor = 1.0;

        //Deck
        [Category("Deck Parameters")]
        [Description("Design factor for deck.")]
        [CycadElement]
        public virtual double DeckDesignFactor
        {
            get
            {
                return deck1_design_factor;
            }
            set
            {
                // The design factor defaults to 1.0.
                if (deck1_design_factor != value)
                {
                    RaisePropertyChangingEvent("Deck1DesignFactor");
                    deck1_design_factor = value;
                    RaisePropertyChangedEvent("Deck1DesignFactor");
                }
            }
        }

        //JALTELIN 
        private bool deck1_use_simulation_feedrate = false;
        
        //Deck
        [Category("Deck Parameters")]
        [Description("Use simulation feedrate for design capacity for deck.")]
        [CycadElement]
        public virtual bool DeckUseSimulationFeedrate
        {
            get
            {
                return deck1_use_simulation_feedrate;
            }
            set
            {
                // This flag is persisted as a bool in the archive and as text in the XML element
                // UseSim.
                if (deck1_use_simulation_feedrate != value)
                {
                    RaisePropertyChangingEvent("Deck1UseSimulationFeedrate");
                    deck1_use_simulation_feedrate = value;
                    RaisePropertyChangedEvent("Deck1UseSimulationFeedrate");
                }
            }
        }

        //JALTELIN 
        private double deck1_basic_capacity = 0.0;

        //Deck
        [Category("Deck Parameters")]
        [Description("Basic capacity for deck.")]
        [CycadElement]
        public virtual double DeckBasicCapacity
        {
            get
            {
                return deck1_basic_capacity;
            }
            set
            {
                // The basic capacity defaults to 0.0.
                if (deck1_basic_capacity != value)
                {
                    RaisePropertyChangingEvent("Deck1BasicCapacity");
                    deck1_basic_capacity = value;
                    RaisePropertyChangedEvent("Deck1BasicCapacity");
                }
            }
        }

        //JALTELIN 
        private double deck1_adjusted_capacity = 0.0;
        
        //Deck
        [Category("Deck Parameters")]
        [Description("Adjusted capacity for deck.")]
        [CycadElement]
        public virtual double DeckAdjustedCapacity
        {
            get
            {
                return deck1_adjusted_capacity;
            }
            set
            {
                // The adjusted capacity is persisted in both paths. In the XML it sits in element
                // AdjustedCapacity, after Efficiency.
                if (deck1_adjusted_capacity != value)
                {
                    RaisePropertyChangingEvent("Deck1AdjustedCapacity");
                    deck1_adjusted_capacity = value;
                    RaisePropertyChangedEvent("Deck1AdjustedCapacity");
                }
            }
        }

        //JALTELIN 
        double q_banana = 1.0;

        //Deck
        [Category("Deck Parameters")]
        [Description("Q Banana or Q Special.")]
        [CycadElement]
        public virtual double QBanana
        {
            get
            {
                return q_banana;
            }
            set
            {
                if (q_banana != value)
                {
                    RaisePropertyChangingEvent("QBanana");
                    q_banana = value;
                    RaisePropertyChangedEvent("QBanana");
                }
            }
        }

        //JALTELIN 
        private AreaAndUnit deck1_selected_area = new AreaAndUnit();

        //Deck
        [Category("Deck Parameters")]
        [Description("Selected area for deck.")]
        [CycadElement]
        public virtual AreaAndUnit DeckSelectedArea
        {
            get
            {
                return deck1_selected_area;
            }
            set
            {
                // Replacing the whole area holder here breaks any sharing with a clone.
                // XmlReadParameters, by contrast, changes the existing holder's Area.
                if (deck1_selected_area != value)
                {
                    RaisePropertyChangingEvent("Deck1SelectedArea");
                    deck1_selected_area = value;
                    RaisePropertyChangedEvent("Deck1SelectedArea");
                }
            }
        }

        //JALTELIN 
        private PartitionCurve deck1_partition_curve = new PartitionCurve();
        
        //Deck
        [Category("Deck Parameters")]
        [Description("Partition curve for deck.")]
        [CycadElement]
        public virtual PartitionCurve DeckPartitionCurve
        {
            get
            {
                return deck1_partition_curve;
            }
            set
            {
                // The curve's four parameters are flattened to Parameter1 through Parameter4 in
                // the XML. A replacement curve set here is what those calls then read and write.
                if (deck1_partition_curve != value)
                {
                    RaisePropertyChangingEvent("Deck1PartitionCurve");
                    deck1_partition_curve = value;
                    RaisePropertyChangedEvent("Deck1PartitionCurve");
                }
            }
        }

        //JALTELIN 
        private string deck_panel = "SQ 1.2 Ap";
        
        //Deck
        [Category("Deck Parameters")]
        [Description("Pre-defined panel for deck.")]
        [CycadElement]
        public virtual string DeckPanel
        {
            get
            {
                return deck_panel;
            }
            set
            {
                if (deck_panel != value)
                {
                    RaisePropertyChangingEvent("DeckPanel");
                    deck_panel = value;
                    RaisePropertyChangedEvent("DeckPanel");
                }
            }
        }

        /// <summary>
        /// Writes only the numeric part of each compound field (Percentage, Length, Area); units
        /// are not written, so reading back keeps whatever units the target objects already hold.
        /// </summary>
        public void XmlWriteParameters(XmlNode node)
        {
            CycadXml cycad_xml = new CycadXml();

            // Each element takes the text of one value. Compound holders contribute only the
            // numeric member named in the call, such as Percentage, Length or Area.
            cycad_xml.AppendXmlNode(node, "Oversize", deck1_oversize.Percentage.ToString());
            cycad_xml.AppendXmlNode(node, "OverMoisture", deck1_oversize_moisture.Percentage.ToString());
            // double.ToString() with no format uses the current culture, so the text depends on
            // the machine's regional settings. ReadXmlNodeDouble has to parse it back under the
            // same assumption.
            cycad_xml.AppendXmlNode(node, "WashRatio", deck1_wash_ratio.ToString());
            // Calling ToString on the string itself throws if the material is null.
            cycad_xml.AppendXmlNode(node, "DeckMaterial", deck1_material.ToString());
            cycad_xml.AppendXmlNode(node, "Aperture", deck1_aperture.Length.ToString());
            cycad_xml.AppendXmlNode(node, "Passing", deck1_percent_passing.Percentage.ToString());
            cycad_xml.AppendXmlNode(node, "PassingHalf", deck1_percent_passing_half.Percentage.ToString());
            cycad_xml.AppendXmlNode(node, "OpenArea", deck1_percent_open_area.Percentage.ToString());
            cycad_xml.AppendXmlNode(node, "SlotRatio", deck1_slot_ratio.ToString());
            // bool.ToString() gives "True" or "False", and ReadXmlNodeBool reads TransEff back
            // into the flag.
            cycad_xml.AppendXmlNode(node, "TransEff", deck1_transmision_efficiency.ToString());
            cycad_xml.AppendXmlNode(node, "FeedDepth", deck1_feed_bed_depth.Length.ToString());
            cycad_xml.AppendXmlNode(node, "DischargeDepth", deck1_discharge_bed_depth.Length.ToString());
            cycad_xml.AppendXmlNode(node, "DesignFactor", deck1_design_factor.ToString());
            cycad_xml.AppendXmlNode(node, "UseSim", deck1_use_simulation_feedrate.ToString());
            cycad_xml.AppendXmlNode(node, "BasicCapacity", deck1_basic_capacity.ToString());
            // Only the area number is written, taken from the selected-area holder.
            cycad_xml.AppendXmlNode(node, "SelectedArea", deck1_selected_area.Area.ToString());
            cycad_xml.AppendXmlNode(node, "Efficiency", deck_efficiency.Percentage.ToString());
            cycad_xml.AppendXmlNode(node, "AdjustedCapacity", deck1_adjusted_capacity.ToString());
            // As with the material, a null panel string makes this call throw before QBanana and
            // the curve parameters are written.
            cycad_xml.AppendXmlNode(node, "DeckPanel", deck_panel.ToString());
            // QBanana is written as the last scalar before the four curve parameters.
            cycad_xml.AppendXmlNode(node, "QBanana", q_banana.ToString());

            // The partition curve is flattened into four sibling elements rather than a nested
            // node.
            cycad_xml.AppendXmlNode(node, "Parameter1", deck1_partition_curve.PartitionCurveParameter1.ToString());
            // These elements are written with the same names XmlReadParameters looks up for the
            // curve.
            cycad_xml.AppendXmlNode(node, "Parameter2", deck1_partition_curve.PartitionCurveParameter2.ToString());
            cycad_xml.AppendXmlNode(node, "Parameter3", deck1_partition_curve.PartitionCurveParameter3.ToString());
            cycad_xml.AppendXmlNode(node, "Parameter4", deck1_partition_curve.PartitionCurveParameter4.ToString());
        }

        /// <summary>
        /// Assigns into the existing compound objects instead of replacing them. Each must
        /// therefore be non-null, and any clone sharing them sees the new values too.
        /// </summary>
        public void XmlReadParameters(XmlNode node)
        {
            // XmlReadParameters uses the same helper type as the writer.
            CycadXml cycad_xml = new CycadXml();

            // A holder that is null, for example after Deserialize saw an object of another type,
            // throws on its line. Fields above it are already updated by then, and fields below
            // keep their old values.
            deck1_oversize .Percentage = cycad_xml.ReadXmlNode(node, "Oversize");
            deck1_oversize_moisture.Percentage = cycad_xml.ReadXmlNode(node, "OverMoisture");
            // Element names must match those written in XmlWriteParameters exactly, or the value
            // is not found.
            deck1_wash_ratio = cycad_xml.ReadXmlNodeDouble(node, "WashRatio");
            // The material is replaced with the string read back, not assigned into an existing
            // holder.
            deck1_material = cycad_xml.ReadXmlNode(node, "DeckMaterial");
            deck1_aperture .Length = cycad_xml.ReadXmlNode(node, "Aperture");
            deck1_percent_passing .Percentage = cycad_xml.ReadXmlNode(node, "Passing");
            deck1_percent_passing_half.Percentage = cycad_xml.ReadXmlNode(node, "PassingHalf");
            deck1_percent_open_area.Percentage = cycad_xml.ReadXmlNode(node, "OpenArea");
            deck1_slot_ratio = cycad_xml.ReadXmlNodeDouble(node, "SlotRatio");
            // TransEff must hold text that ReadXmlNodeBool accepts, such as the "True" or "False"
            // written by XmlWriteParameters.
            deck1_transmision_efficiency = cycad_xml.ReadXmlNodeBool(node, "TransEff");
            deck1_feed_bed_depth .Length = cycad_xml.ReadXmlNode(node, "FeedDepth");
            deck1_discharge_bed_depth .Length = cycad_xml.ReadXmlNode(node, "DischargeDepth");
            deck1_design_factor = cycad_xml.ReadXmlNodeDouble(node, "DesignFactor");
            deck1_use_simulation_feedrate = cycad_xml.ReadXmlNodeBool(node, "UseSim");
            deck1_basic_capacity = cycad_xml.ReadXmlNodeDouble(node, "BasicCapacity");
            deck1_selected_area .Area = cycad_xml.ReadXmlNode(node, "SelectedArea");
            deck_efficiency.Percentage = cycad_xml.ReadXmlNode(node, "Efficiency");
            deck1_adjusted_capacity = cycad_xml.ReadXmlNodeDouble(node, "AdjustedCapacity");
            // The panel string is replaced outright.
            deck_panel = cycad_xml.ReadXmlNode(node, "DeckPanel");
            // QBanana is read as a double from the element of the same name, matching what
            // XmlWriteParameters writes.
            q_banana = cycad_xml.ReadXmlNodeDouble(node, "QBanana");

            // The curve's parameters are set one by one on the existing curve object. A clone that
            // was made before these lines still holds its own curve, because Clone copied it.
            deck1_partition_curve.PartitionCurveParameter1= cycad_xml.ReadXmlNode(node, "Parameter1");
            deck1_partition_curve.PartitionCurveParameter2 = cycad_xml.ReadXmlNode(node, "Parameter2");
            deck1_partition_curve.PartitionCurveParameter3 = cycad_xml.ReadXmlNode(node, "Parameter3");
            deck1_partition_curve.PartitionCurveParameter4 = cycad_xml.ReadXmlNode(node, "Parameter4");
        }
    }

    /// <summary>
    /// Lets the property grid show a deck as an expandable row with a fixed caption.
    /// </summary>
    class JALTELINScreenDeckPropertiesConverter : System.ComponentModel.ExpandableObjectConverter
    {
        /// <summary>
        /// Called by the property grid when it needs text for the deck row.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destinationType)
        {
            // Both conditions must hold. For example, a request for a string caption of a deck
            // returns the fixed text, while a request for another target type, or for a value that
            // is not a deck, falls through to the base class.
            if (destinationType == typeof(string) && value is JALTELINScreenDeck)
            {
                // Same caption for every deck; only the expanded child properties differ.
                return "ScreenDeck Properties";
            }
            // Any other target type, or a value that is not a deck, gets the standard
            // expandable-object behaviour.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

}
