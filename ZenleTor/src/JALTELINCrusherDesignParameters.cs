using System;
using System.ComponentModel;
using System.Linq;
using IxdaLio.Serialization;
using DorvoTec;
using System.Xml;
using IxdaLio.DrariRix;

namespace ZenleTor
{
    // Represents crusher design parameters
    public class JALTELINCrusherDesignParameters : IInlineSerialization, ICloneable
    {
        #region XML

        /// <summary>
        /// This method is used write simulation parameters to a XML file.
        /// </summary>
        /// <param name="node"> XML Node </param>
        public void XmlWriteParameters(XmlNode node)
        {
            // Each field becomes one child element named by its tag string, with its value turned
            // into text by ToString, so booleans come out as True or False. The tag strings must
            // match those that XmlReadParameters looks up, spelling included, because the two
            // methods share nothing else.
            CycadXml xmlhelper = new CycadXml();
            xmlhelper.AppendXmlNode(node, "NumberOf", number_of_crushers.ToString());
            xmlhelper.AppendXmlNode(node, "UseSimulation", use_simulation_for_design.ToString());
            xmlhelper.AppendXmlNode(node, "Availibility", availability.ToString());
            xmlhelper.AppendXmlNode(node, "RunTime", run_time_hrs.ToString());
            xmlhelper.AppendXmlNode(node, "DesignCapacity", design_capacity_mtph.ToString());
            xmlhelper.AppendXmlNode(node, "LinerMaterial", liner_material.ToString());
            xmlhelper.AppendXmlNode(node, "LinerSelection", liner_selection.ToString());
            xmlhelper.AppendXmlNode(node, "CrusherChamber", crusher_chamber.ToString());
            xmlhelper.AppendXmlNode(node, "ApplyFinesDerating", applyFinesDerating.ToString());
            // Only the Length member of the LengthAndUnit object is written here. On read, the
            // text goes back into the Length of the object already held in finesCutOff instead of
            // into a new object.
            xmlhelper.AppendXmlNode(node, "FinesCutOff", finesCutOff.Length.ToString());

            // Not every field goes through XML. design_factor, gradation_data and feed_psd_data
            // appear only in the archive written by Serialize, so an XML read leaves them at
            // whatever this instance already holds.
            xmlhelper.AppendXmlNode(node, "AveragePower", crusher_avg_power_kW.ToString());
            xmlhelper.AppendXmlNode(node, "PeakPower", crusher_peak_power_kW.ToString());
            xmlhelper.AppendXmlNode(node, "RatedPower", crusher_rated_power_kW.ToString());
            xmlhelper.AppendXmlNode(node, "ReductionRatio", reduction_ratio.ToString());
            xmlhelper.AppendXmlNode(node, "ProductP80", product_p80_mm.ToString());
            xmlhelper.AppendXmlNode(node, "MaxCapacity", max_capacity.ToString());

            xmlhelper.AppendXmlNode(node, "EccentricSpeed", crusher_eccentric_speed.ToString());
            xmlhelper.AppendXmlNode(node, "EccentricSpeedPercnt", crusher_eccentric_speed_percent.ToString());
            xmlhelper.AppendXmlNode(node, "FeedFactor", crusher_feed_factor.ToString());
            // The tag EccentricFeedFactor carries crusher_eccentric_speed_category, a string whose
            // default is Standard, and XmlReadParameters reads it back into that same field.
            xmlhelper.AppendXmlNode(node, "EccentricFeedFactor", crusher_eccentric_speed_category.ToString());
            xmlhelper.AppendXmlNode(node, "DesignSpeed", crusher_design_speed_rpm.ToString());
            xmlhelper.AppendXmlNode(node, "Application", crusher_application.ToString());
            xmlhelper.AppendXmlNode(node, "Model", crusher_selected_model.ToString());
            xmlhelper.AppendXmlNode(node, "RecommendedModel", crusher_recommended_model.ToString());
            xmlhelper.AppendXmlNode(node, "RecommendedCrusher", crusher_recommended_crusher.ToString());
            
            xmlhelper.AppendXmlNode(node, "FeedingMethod", crusher_feeding_method.ToString());
            // The closed side setting is written as a double. The open side setting, eccentric
            // throw and mantle size that follow are strings and are written as text with no
            // conversion.
            xmlhelper.AppendXmlNode(node, "ClosedSideSetting", selected_closed_side_setting_mm.ToString());

            xmlhelper.AppendXmlNode(node, "EccentricThrow", eccentric_throw.ToString());
            xmlhelper.AppendXmlNode(node, "MantleSize", mantle_size.ToString());
            xmlhelper.AppendXmlNode(node, "OpenSideSetting", open_side_setting_mm.ToString());
            xmlhelper.AppendXmlNode(node, "MantleSize", mantle_size.ToString());
            xmlhelper.AppendXmlNode(node, "EccentricSpeedType", eccentric_speed_type.ToString());
        }

        /// <summary>
        /// This method is used read simulation parameters from a XML file.
        /// </summary>
        /// <param name="node"> XML Node </param>
        public void XmlReadParameters(XmlNode node)
        {
            // Fields come back by the same tag names. The typed readers for int, bool and double
            // match the field types, and the plain ReadXmlNode fills the string fields.
            CycadXml xmlhelper = new CycadXml();

            number_of_crushers = xmlhelper.ReadXmlNodeInt(node, "NumberOf");
            use_simulation_for_design = xmlhelper.ReadXmlNodeBool(node, "UseSimulation");
            // Availibility has to be spelled exactly as the writer spells it, otherwise the lookup
            // looks for a node the writer never created.
            availability = xmlhelper.ReadXmlNodeDouble(node, "Availibility");
            run_time_hrs = xmlhelper.ReadXmlNodeDouble(node, "RunTime");
            design_capacity_mtph = xmlhelper.ReadXmlNodeDouble(node, "DesignCapacity");

            liner_material = xmlhelper.ReadXmlNode(node, "LinerMaterial");
            liner_selection = xmlhelper.ReadXmlNode(node, "LinerSelection");
            crusher_chamber = xmlhelper.ReadXmlNode(node, "CrusherChamber");
            applyFinesDerating = xmlhelper.ReadXmlNodeBool(node, "ApplyFinesDerating");
            // This line writes into the Length of the LengthAndUnit already held, so finesCutOff
            // must not be null when it runs. The rest of that object keeps its current contents.
            finesCutOff.Length = xmlhelper.ReadXmlNode(node, "FinesCutOff");

            crusher_avg_power_kW = xmlhelper.ReadXmlNodeDouble(node, "AveragePower");
            crusher_peak_power_kW = xmlhelper.ReadXmlNodeDouble(node, "PeakPower");
            crusher_rated_power_kW = xmlhelper.ReadXmlNodeDouble(node, "RatedPower");
            reduction_ratio = xmlhelper.ReadXmlNodeDouble(node, "ReductionRatio");
            product_p80_mm = xmlhelper.ReadXmlNodeDouble(node, "ProductP80");
            max_capacity = xmlhelper.ReadXmlNodeDouble(node, "MaxCapacity");


            crusher_eccentric_speed = xmlhelper.ReadXmlNodeDouble(node, "EccentricSpeed");
            crusher_eccentric_speed_percent = xmlhelper.ReadXmlNodeDouble(node, "EccentricSpeedPercnt");
            crusher_feed_factor = xmlhelper.ReadXmlNodeDouble(node, "FeedFactor");
            crusher_eccentric_speed_category = xmlhelper.ReadXmlNode(node, "EccentricFeedFactor");
            crusher_design_speed_rpm = xmlhelper.ReadXmlNodeDouble(node, "DesignSpeed");
            crusher_application = xmlhelper.ReadXmlNode(node, "Application");
            crusher_selected_model = xmlhelper.ReadXmlNode(node, "Model");
            crusher_recommended_model = xmlhelper.ReadXmlNode(node, "RecommendedModel");
            crusher_recommended_crusher = xmlhelper.ReadXmlNode(node, "RecommendedCrusher");
                        
            crusher_feeding_method = xmlhelper.ReadXmlNode(node, "FeedingMethod");
            selected_closed_side_setting_mm = xmlhelper.ReadXmlNodeDouble(node, "ClosedSideSetting");


            // These four values are plain strings, restored as text and never parsed by this
            // class.
            eccentric_throw = xmlhelper.ReadXmlNode(node, "EccentricThrow");
            mantle_size = xmlhelper.ReadXmlNode(node, "MantleSize");
            open_side_setting_mm = xmlhelper.ReadXmlNode(node, "OpenSideSetting");
            mantle_size = xmlhelper.ReadXmlNode(node, "MantleSize");
            eccentric_speed_type = xmlhelper.ReadXmlNode(node, "EccentricSpeedType");
        }


        #endregion XML

        #region Serialization

        #region Fields

        /// <summary>
        /// Neither constructor body sets anything, so these initialiser values are what every new
        /// instance starts with. They also survive Deserialize for any block that the stored stamp
        /// is too old to contain.
        /// </summary>
        private int number_of_crushers = 1;
        private bool use_simulation_for_design = true;
        /// <summary>
        /// design_factor has no public property and no XML tag. Inside this class, it enters only
        /// through Deserialize or Clone and leaves only through Serialize.
        /// </summary>
        private double design_factor = 1.0;
        private double availability = 100;

        /// <summary>
        /// Default run time of 24; exposed as CrusherRunTime and stored under the XML tag RunTime.
        /// </summary>
        private double run_time_hrs = 24;

        /// <summary>
        /// No initialiser, so a new instance starts with 0.0 until DesignCapacity is set or a
        /// stored value is read.
        /// </summary>
        private double design_capacity_mtph;
        private string liner_material = "SDM (STANDARD DUTY)";
        private string liner_selection = "FINE CHAMBER";
        private string crusher_chamber = "STANDARD HEAD";

        /// <summary>
        /// The object is created up front so that XmlReadParameters can assign its Length directly.
        /// Deserialize replaces it with the stored object.
        /// </summary>
        private LengthAndUnit finesCutOff = new LengthAndUnit();
        private bool applyFinesDerating;

        private double crusher_avg_power_kW = 200;
        private double crusher_peak_power_kW = 300;
        private double crusher_rated_power_kW = 250;
        private double reduction_ratio = 3;
        private double product_p80_mm = 45;
        private double max_capacity = 200;

        /// <summary>
        /// Both distributions travel only through the archive, by WriteObject and ReadObject. They
        /// are reachable through GradationData and FeedPSDData, and Clone shares them instead of
        /// copying them.
        /// </summary>
        private Distribution gradation_data = new Distribution();
        private Distribution feed_psd_data = new Distribution();

        private double crusher_eccentric_speed = 99;
        private double crusher_eccentric_speed_percent = -1;
        private double crusher_feed_factor = 100;
        private string crusher_eccentric_speed_category = "Standard";
        private double crusher_design_speed_rpm = 300;
        private string crusher_application = "SECONDARY";
        private string crusher_selected_model = "RAPTOR 250";
        private string crusher_feeding_method = "CHOKED";

        private double selected_closed_side_setting_mm = 6;
        private string crusher_recommended_model = "";
        private string crusher_recommended_crusher = "";

        /// <summary>
        /// By default, these strings hold both an inch and a millimetre figure as text. Nothing in
        /// this class splits or parses them.
        /// </summary>
        private string eccentric_throw = "1.75 inch, 44.5 mm";
        private string mantle_size = "Standard";
        private string open_side_setting_mm = "5.5 inch, 140 mm";
        private string eccentric_speed_type = "Standard";


        #endregion

        /// <summary>
        /// Both events use PropertyChangedEventHandler, so a PropertyChanging handler also receives
        /// PropertyChangedEventArgs, which carries the name of the property about to change.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;
        [Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
        public event PropertyChangedEventHandler PropertyChanging;

        #region CreationDestruction

        /// <summary>
        /// Default Constructor
        /// </summary>
        public JALTELINCrusherDesignParameters()
        {
        }

        // Deserializing constructor.
        protected JALTELINCrusherDesignParameters(StructuredDeserializationArchive archive)
        {
        }

        #endregion // CreationDestruction

        #region ISerializable Interface

        /// <summary>
        /// Serialize this object to a stream during inline serialization.
        /// </summary>
        /// <param name="archive">The structured serialization archive where this object should be serialized.</param>
        public void Serialize(StructuredSerializationArchive archive)
        {
            // The stamp written first is the value that ReadVersion returns in Deserialize. The
            // write order below must match the read order there field for field, because the
            // archive holds no names, only positions.
            archive.WriteVersion(2, 0, 0, 6);
            //V2.0.0.2
            
            archive.Write(crusher_eccentric_speed);
            archive.Write(crusher_eccentric_speed_percent);
            archive.Write(crusher_feed_factor);
            archive.Write(crusher_application);
            archive.Write(crusher_selected_model);
            archive.Write(crusher_design_speed_rpm);
            archive.Write(crusher_eccentric_speed_category);
            archive.Write(crusher_feeding_method);
            archive.Write(selected_closed_side_setting_mm);
            // These four strings, the eccentric throw, mantle size, open side setting and
            // eccentric speed type, form the block that Deserialize reads only when the stamp is
            // above 2.0.0.2.
            archive.Write(eccentric_throw);
            archive.Write(mantle_size);
            archive.Write(open_side_setting_mm);
            archive.Write(eccentric_speed_type);
            //V2.0.0.3
            archive.Write(number_of_crushers);
            // From number_of_crushers, just above, through finesCutOff comes a block of nineteen
            // values that Deserialize reads only for stamps above 2.0.0.3.
            archive.Write(use_simulation_for_design);
            archive.Write(design_factor);
            archive.Write(availability);
            archive.Write(run_time_hrs);
            archive.Write(design_capacity_mtph);
            archive.Write(liner_selection);
            archive.Write(liner_material);
            archive.Write(crusher_chamber);
            // WriteObject stores the Distribution as a nested object so that ReadObject can return
            // it whole. The matching read casts it back with as.
            archive.WriteObject(gradation_data);
            archive.Write(crusher_avg_power_kW);
            archive.Write(crusher_peak_power_kW);
            archive.Write(crusher_rated_power_kW);
            archive.WriteObject(feed_psd_data);
            archive.Write(reduction_ratio);
            archive.Write(product_p80_mm);
            archive.Write(max_capacity);
            archive.Write(applyFinesDerating);
            archive.WriteObject(finesCutOff);
            //V2.0.0.4
            archive.Write(crusher_recommended_model);
            //V2.0.0.5
            archive.Write(crusher_recommended_crusher);
        }

        /// <summary>
        /// Deserializes this object instance from an archive stream.
        /// </summary>
        /// <param name="archive">The structured archive where this object instance is serialized.</param>
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            // currentVersion is the stamp found in the stream, and each later block runs only if
            // that stamp is greater than the version named in its check. Fields are assigned
            // directly rather than through the properties, so no change events fire here whatever
            // Deserializing holds.
            int currentVersion = archive.ReadVersion(2, 0, 0, 6);

            //V2.0.0.2
            crusher_eccentric_speed = archive.ReadDouble();
            crusher_eccentric_speed_percent = archive.ReadDouble();
            crusher_feed_factor = archive.ReadDouble();
            crusher_application = archive.ReadString();
            crusher_selected_model = archive.ReadString();
            crusher_design_speed_rpm = archive.ReadDouble();
            crusher_eccentric_speed_category = archive.ReadString();
            crusher_feeding_method = archive.ReadString();
            // These nine values are read for every stamp, so this is the part of the layout that
            // every stored stream shares.
            selected_closed_side_setting_mm = archive.ReadDouble();

            if (currentVersion > DottedVersion.BuildVersion(2, 0, 0, 2))
            {
                eccentric_throw = archive.ReadString();
                mantle_size = archive.ReadString();
                open_side_setting_mm = archive.ReadString();
                eccentric_speed_type = archive.ReadString();
            }
            //V2.0.0.3
            if (currentVersion > DottedVersion.BuildVersion(2, 0, 0, 3))
            {
                // The order here mirrors Serialize exactly, including liner_selection before
                // liner_material. Swapping any two reads would shift every later value onto the
                // wrong field.
                number_of_crushers = archive.ReadInt32();
                use_simulation_for_design = archive.ReadBoolean();
                design_factor = archive.ReadDouble();
                availability = archive.ReadDouble();
                run_time_hrs = archive.ReadDouble();
                design_capacity_mtph = archive.ReadDouble();
                liner_selection = archive.ReadString();
                liner_material = archive.ReadString();
                crusher_chamber = archive.ReadString();
                // If the stored object is not a Distribution, the as-cast sets the field to null
                // instead of throwing.
                gradation_data = archive.ReadObject() as Distribution;
                crusher_avg_power_kW = archive.ReadDouble();
                crusher_peak_power_kW = archive.ReadDouble();
                crusher_rated_power_kW = archive.ReadDouble();
                feed_psd_data = archive.ReadObject() as Distribution;
                reduction_ratio = archive.ReadDouble();
                product_p80_mm = archive.ReadDouble();
                max_capacity = archive.ReadDouble();
                applyFinesDerating = archive.ReadBoolean();
                // This replaces the object created by the field initialiser. The as-cast yields
                // null for an object of another type, and XmlReadParameters needs finesCutOff to
                // be non-null.
                finesCutOff = archive.ReadObject() as LengthAndUnit;
            }
            // Read recommended model in v2.0.0.4
            if (currentVersion > DottedVersion.BuildVersion(2, 0, 0, 4))
            {
                // This is the single value of the block for stamps above 2.0.0.4.
                crusher_recommended_model = archive.ReadString();
            }
            // Read recommended crusher in v2.0.0.5
            if (currentVersion > DottedVersion.BuildVersion(2, 0, 0, 5))
            {
                crusher_recommended_crusher = archive.ReadString();
            }

        }

        /// <summary>
        /// Nothing in this class sets the flag. While it is true, the property setters still store
        /// new values, but RaisePropertyChangingEvent and RaisePropertyChangedEvent stay silent.
        /// </summary>
        public bool Deserializing
        {
            get { return deserializing; }
            set
            {
                deserializing = value;
            }
        }

        /// <summary>
        /// Starts false, so a new instance raises change events as soon as handlers are attached.
        /// </summary>
        private bool deserializing = false;

        #endregion // ISerializable Interface


        /// <summary>
        /// Returns a new instance carrying the same values as this one, typed as object as
        /// ICloneable requires.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone already copies every field, including
            // crusher_eccentric_speed_category, the event delegates and the Deserializing flag.
            // Handlers attached to the original therefore also run for changes made on the clone,
            // with the clone as sender.
            JALTELINCrusherDesignParameters clone = MemberwiseClone() as JALTELINCrusherDesignParameters;

            // The assignments below copy the same values a second time. Value and string fields
            // end up independent, but gradation_data, feed_psd_data and finesCutOff still refer to
            // the same objects as the original, so editing one of them through the clone changes
            // the original as well.
            clone.crusher_eccentric_speed = this.crusher_eccentric_speed;
            clone.crusher_eccentric_speed_percent = this.crusher_eccentric_speed_percent;
            clone.crusher_feed_factor = this.crusher_feed_factor;
            clone.crusher_application = this.crusher_application;
            clone.crusher_selected_model = this.crusher_selected_model;
            clone.crusher_design_speed_rpm = this.crusher_design_speed_rpm;
            clone.crusher_feeding_method = this.crusher_feeding_method;
            clone.selected_closed_side_setting_mm = this.selected_closed_side_setting_mm;
            clone.eccentric_throw=this.eccentric_throw;
            clone.mantle_size = this.mantle_size;
            clone.open_side_setting_mm = this.open_side_setting_mm;
            clone.eccentric_speed_type = this.eccentric_speed_type;

            clone.number_of_crushers = this.number_of_crushers;
            clone.use_simulation_for_design = this.use_simulation_for_design;
            clone.design_factor = this.design_factor;
            clone.availability = this.availability;
            clone.run_time_hrs = this.run_time_hrs;
            clone.design_capacity_mtph = this.design_capacity_mtph;
            clone.liner_selection = this.liner_selection;
            clone.liner_material = this.liner_material;
            clone.crusher_chamber = this.crusher_chamber;
            clone.gradation_data = this.gradation_data;
            clone.crusher_avg_power_kW = this.crusher_avg_power_kW;
            clone.crusher_peak_power_kW = this.crusher_peak_power_kW;
            clone.crusher_rated_power_kW = this.crusher_rated_power_kW;
            clone.feed_psd_data = this.feed_psd_data;
            clone.reduction_ratio = this.reduction_ratio;
            clone.product_p80_mm = this.product_p80_mm;
            clone.max_capacity = this.max_capacity;
            clone.finesCutOff = this.finesCutOff;
            clone.applyFinesDerating = this.applyFinesDerating;

            clone.crusher_recommended_model = this.crusher_recommended_model;
            clone.crusher_recommended_crusher = this.crusher_recommended_crusher;

            return clone;
        }

        #endregion // Serialization

        #region Properties

        /// <summary>
        /// Every property below follows one pattern. If the new value differs under !=, the setter
        /// raises PropertyChanging, stores the value and raises PropertyChanged, while an equal
        /// value changes nothing and raises nothing. This property is backed by number_of_crushers,
        /// default 1, with the XML tag NumberOf.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Number of crushers (only used for t/d and t/a calculations).")]
        public virtual Int32 NumberOfCrushers
        {
            get
            {
                return number_of_crushers;
            }
            set
            {
                if (number_of_crushers != value)
                {
                    RaisePropertyChangingEvent("NumberOfCrushers");
                    number_of_crushers = value;
                    RaisePropertyChangedEvent("NumberOfCrushers");
                }
            }
        }


        /// <summary>
        /// Backed by use_simulation_for_design, default true, stored under the XML tag
        /// UseSimulation and in the archive block above 2.0.0.3.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Use simulation data for the sizing calculations.")]
        public virtual Boolean UseSimulationForDesign
        {
            get
            {
                return use_simulation_for_design;
            }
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

        /// <summary>
        /// Backed by availability, default 100, with the XML tag Availibility. As with every double
        /// property here, setting NaN always counts as a change, because NaN != NaN is true.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher availability.")]
        public virtual Double CrusherAvailability
        {
            get
            {
                return availability;
            }
            set
            {
                if (availability != value)
                {
                    RaisePropertyChangingEvent("CrusherAvailability");
                    availability = value;
                    RaisePropertyChangedEvent("CrusherAvailability");
                }
            }
        }

        /// <summary>
        /// Backed by run_time_hrs. Setting the current value again raises no events.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher run time.")]
        public virtual Double CrusherRunTime
        {
            get
            {
                return run_time_hrs;
            }
            set
            {
                if (run_time_hrs != value)
                {
                    RaisePropertyChangingEvent("CrusherRunTime");
                    run_time_hrs = value;
                    RaisePropertyChangedEvent("CrusherRunTime");
                }
            }
        }

        /// <summary>
        /// This property has no Category or Description attribute. Its events carry the name
        /// ApplyFinesDerating, the same name as the field and the XML tag, rather than the property
        /// name, so listeners that filter by name must match that string.
        /// </summary>
        public bool ApplyFinesFactor
        {
            get
            {
                return applyFinesDerating;
            }
            set
            {
                if (applyFinesDerating != value)
                {
                    RaisePropertyChangingEvent("ApplyFinesDerating");
                    applyFinesDerating = value;
                    RaisePropertyChangedEvent("ApplyFinesDerating");
                }
            }
        }

        /// <summary>
        /// Replacing the whole object raises both events. Changing Length on the returned object
        /// raises none, because the getter hands out the held instance itself.
        /// </summary>
        public LengthAndUnit FinesCutOff
        {
            get
            {
                return finesCutOff;
            }
            set
            {
                if (finesCutOff != value)
                {
                    RaisePropertyChangingEvent("FinesCutOff");
                    finesCutOff = value;
                    RaisePropertyChangedEvent("FinesCutOff");
                }
            }
        }

        /// <summary>
        /// Backed by liner_selection, default FINE CHAMBER, with the XML tag LinerSelection.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher selection.")]
        public virtual String LinerSelection
        {
            get
            {
                return liner_selection;
            }
            set
            {
                if (liner_selection != value)
                {
                    RaisePropertyChangingEvent("LinerSelection");
                    liner_selection = value;
                    RaisePropertyChangedEvent("LinerSelection");
                }
            }
        }

        /// <summary>
        /// Backed by liner_material, default SDM (STANDARD DUTY), with the XML tag LinerMaterial.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher material.")]
        public virtual String LinerMaterial
        {
            get
            {
                return liner_material;
            }
            set
            {
                if (liner_material != value)
                {
                    RaisePropertyChangingEvent("LinerMaterial");
                    liner_material = value;
                    RaisePropertyChangedEvent("LinerMaterial");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_chamber, default STANDARD HEAD, with the XML tag CrusherChamber.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher chamber (standard- or short-head).")]
        public virtual String CrusherChamber
        {
            get
            {
                return crusher_chamber;
            }
            set
            {
                if (crusher_chamber != value)
                {
                    RaisePropertyChangingEvent("CrusherChamber");
                    crusher_chamber = value;
                    RaisePropertyChangedEvent("CrusherChamber");
                }
            }
        }

        /// <summary>
        /// The comparison uses whatever != means for Distribution. This value has no XML tag and is
        /// stored only by Serialize, through WriteObject.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Gradation data - product size distribution.")]
        public virtual Distribution GradationData
        {
            get
            {
                return gradation_data;
            }
            set
            {
                if (gradation_data != value)
                {
                    RaisePropertyChangingEvent("GradationData");
                    gradation_data = value;
                    RaisePropertyChangedEvent("GradationData");
                }
            }
        }

        /// <summary>
        /// Backed by feed_psd_data. Like GradationData, it goes only into the archive, and Clone
        /// shares it.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Feed size distribution.")]
        public virtual Distribution FeedPSDData
        {
            get
            {
                return feed_psd_data;
            }
            set
            {
                if (feed_psd_data != value)
                {
                    RaisePropertyChangingEvent("FeedPSDData");
                    feed_psd_data = value;
                    RaisePropertyChangedEvent("FeedPSDData");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_avg_power_kW, default 200. The peak and rated powers that follow
        /// default to 300 and 250.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Required average crusher power kW.")]
        public virtual Double CrusherAveragePowerkW
        {
            get
            {
                return crusher_avg_power_kW;
            }
            set
            {
                if (crusher_avg_power_kW != value)
                {
                    RaisePropertyChangingEvent("CrusherAveragePowerkW");
                    crusher_avg_power_kW = value;
                    RaisePropertyChangedEvent("CrusherAveragePowerkW");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_peak_power_kW, with the XML tag PeakPower.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Required peak crusher power kW.")]
        public virtual Double CrusherPeakPowerkW
        {
            get
            {
                return crusher_peak_power_kW;
            }
            set
            {
                if (crusher_peak_power_kW != value)
                {
                    RaisePropertyChangingEvent("CrusherPeakPowerkW");
                    crusher_peak_power_kW = value;
                    RaisePropertyChangedEvent("CrusherPeakPowerkW");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_rated_power_kW, with the XML tag RatedPower.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher rated power kW.")]
        public virtual Double CrusherRatedPowerkW
        {
            get
            {
                return crusher_rated_power_kW;
            }
            set
            {
                if (crusher_rated_power_kW != value)
                {
                    RaisePropertyChangingEvent("CrusherRatedPowerkW");
                    crusher_rated_power_kW = value;
                    RaisePropertyChangedEvent("CrusherRatedPowerkW");
                }
            }
        }

        /// <summary>
        /// Backed by max_capacity, default 200, with the XML tag MaxCapacity.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher maximum capacity.")]
        public virtual Double MaxCapacity
        {
            get
            {
                return max_capacity;
            }
            set
            {
                if (max_capacity != value)
                {
                    RaisePropertyChangingEvent("CrusherRatedPowerkW");
                    max_capacity = value;
                    RaisePropertyChangedEvent("CrusherRatedPowerkW");
                }
            }
        }

        /// <summary>
        /// Backed by reduction_ratio, default 3, with the XML tag ReductionRatio.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher reduction ratio.")]
        public virtual Double ReductionRatio
        {
            get
            {
                return reduction_ratio;
            }
            set
            {
                if (reduction_ratio != value)
                {
                    RaisePropertyChangingEvent("CrusherRatedPowerkW");
                    reduction_ratio = value;
                    RaisePropertyChangedEvent("CrusherRatedPowerkW");
                }
            }
        }

        /// <summary>
        /// Backed by product_p80_mm, default 45, with the XML tag ProductP80.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher product P80.")]
        public virtual Double ProductP80
        {
            get
            {
                return product_p80_mm;
            }
            set
            {
                if (product_p80_mm != value)
                {
                    RaisePropertyChangingEvent("CrusherRatedPowerkW");
                    product_p80_mm = value;
                    RaisePropertyChangedEvent("CrusherRatedPowerkW");
                }
            }
        }

        /// <summary>
        /// This is the only property in the Feed Parameters category. Its field has no initialiser,
        /// so it reads 0.0 until it is set.
        /// </summary>
        [Category("Feed Parameters")]
        [Description("Crusher feed rate used for sizing.")]
        public virtual Double DesignCapacity
        {
            get
            {
                return design_capacity_mtph;
            }
            set
            {
                if (design_capacity_mtph != value)
                {
                    RaisePropertyChangingEvent("DesignCapacity");
                    design_capacity_mtph = value;
                    RaisePropertyChangedEvent("DesignCapacity");
                }
            }
        }

        /// <summary>
        /// Backed by eccentric_speed_type, default Standard. Unlike most properties here it is not
        /// virtual, so a subclass cannot override it, and its events carry the name
        /// EccentricSpeedType.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher mantle size.")]
        public String CrusherEccentricSpeedType
        {
            get
            {
                return eccentric_speed_type;
            }
            set
            {
                if (eccentric_speed_type != value)
                {
                    RaisePropertyChangingEvent("EccentricSpeedType");
                    eccentric_speed_type = value;
                    RaisePropertyChangedEvent("EccentricSpeedType");
                }
            }
        }

        /// <summary>
        /// Backed by mantle_size, default Standard, and not virtual.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher mantle size.")]
        public String CrusherMantleSize
        {
            get
            {
                return mantle_size;
            }
            set
            {
                if (mantle_size != value)
                {
                    RaisePropertyChangingEvent("GyratoryMantleSize");
                    mantle_size = value;
                    RaisePropertyChangedEvent("GyratoryMantleSize");
                }
            }
        }

        /// <summary>
        /// Backed by eccentric_throw. It is not virtual, and its events carry the name
        /// EccentricThrow.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher eccentric throw.")]
        public String CrusherEccentricThrow
        {
            get
            {
                return eccentric_throw;
            }
            set
            {
                if (eccentric_throw != value)
                {
                    RaisePropertyChangingEvent("EccentricThrow");
                    eccentric_throw = value;
                    RaisePropertyChangedEvent("EccentricThrow");
                }
            }
        }

        /// <summary>
        /// Backed by open_side_setting_mm, a string despite the field name, and stored as text
        /// under the XML tag OpenSideSetting.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher closed side setting.")]
        public virtual String CrusherOpenSideSetting
        {
            get
            {
                return open_side_setting_mm;
            }
            set
            {
                if (open_side_setting_mm != value)
                {
                    RaisePropertyChangingEvent("CrusherOpenSideSetting");
                    open_side_setting_mm = value;
                    RaisePropertyChangedEvent("CrusherOpenSideSetting");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_eccentric_speed, default 99, and read for every archive stamp.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher eccentric speed.")]
        public virtual Double CrusherEccentricSpeed
        {
            get
            {
                return crusher_eccentric_speed;
            }
            set
            {
                if (crusher_eccentric_speed != value)
                {
                    RaisePropertyChangingEvent("CrusherEccentricSpeed");
                    crusher_eccentric_speed = value;
                    RaisePropertyChangedEvent("CrusherEccentricSpeed");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_eccentric_speed_category, default Standard, and stored under the XML
        /// tag EccentricFeedFactor.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher eccentric speed.")]
        public virtual String CrusherEccentricSpeedCategory
        {
            get
            {
                return crusher_eccentric_speed_category;
            }
            set
            {
                if (crusher_eccentric_speed_category != value)
                {
                    RaisePropertyChangingEvent("CrusherEccentricSpeedCategory");
                    crusher_eccentric_speed_category = value;
                    RaisePropertyChangedEvent("CrusherEccentricSpeedCategory");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_eccentric_speed_percent, default -1, with the XML tag
        /// EccentricSpeedPercnt. The second value in the archive, it is read for every stamp.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher eccentric speed percent.")]
        public virtual Double CrusherEccentricSpeedPercent
        {
            get
            {
                return crusher_eccentric_speed_percent;
            }
            set
            {
                if (crusher_eccentric_speed_percent != value)
                {
                    RaisePropertyChangingEvent("CrusherEccentricSpeedPercent");
                    crusher_eccentric_speed_percent = value;
                    RaisePropertyChangedEvent("CrusherEccentricSpeedPercent");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_design_speed_rpm, default 300, with the XML tag DesignSpeed.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher design speed RPM.")]
        public virtual Double CrusherDesignSpeedRPM
        {
            get
            {
                return crusher_design_speed_rpm;
            }
            set
            {
                if (crusher_design_speed_rpm != value)
                {
                    RaisePropertyChangingEvent("CrusherDesignSpeedRPM");
                    crusher_design_speed_rpm = value;
                    RaisePropertyChangedEvent("CrusherDesignSpeedRPM");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_feed_factor, default 100, with the XML tag FeedFactor.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher feed factor.")]
        public virtual Double CrusherFeedFactor
        {
            get
            {
                return crusher_feed_factor;
            }
            set
            {
                if (crusher_feed_factor != value)
                {
                    RaisePropertyChangingEvent("CrusherFeedFactor");
                    crusher_feed_factor = value;
                    RaisePropertyChangedEvent("CrusherFeedFactor");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_application, default SECONDARY. This class compares it only with !=,
        /// so upper and lower case count as different values.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher application (secondary, tertiary or pebble).")]
        public virtual String CrusherApplication
        {
            get
            {
                return crusher_application;
            }
            set
            {
                if (crusher_application != value)
                {
                    RaisePropertyChangingEvent("CrusherApplication");
                    crusher_application = value;
                    RaisePropertyChangedEvent("CrusherApplication");
                }
            }
        }

        /// <summary>
        /// Backed by crusher_selected_model, with the XML tag Model. The recommended model and
        /// recommended crusher below are held separately and do not follow this value.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Selected crusher model.")]
        public virtual String CrusherModel
        {
            get
            {
                return crusher_selected_model;
            }
            set
            {
                if (crusher_selected_model != value)
                {
                    RaisePropertyChangingEvent("CrusherModel");
                    crusher_selected_model = value;
                    RaisePropertyChangedEvent("CrusherModel");
                }
            }
        }

        /// <summary>
        /// This property has no attributes. It starts as an empty string, and its archive value is
        /// read only for stamps above 2.0.0.5.
        /// </summary>
        public virtual String CrusherRecommendedCrusher
        {
            get
            {
                return crusher_recommended_crusher;
            }
            set
            {
                if (crusher_recommended_crusher != value)
                {
                    RaisePropertyChangingEvent("CrusherRecommendedCrusher");
                    crusher_recommended_crusher = value;
                    RaisePropertyChangedEvent("CrusherRecommendedCrusher");
                }
            }
        }

        /// <summary>
        /// This property has no attributes. It starts as an empty string, and its archive value is
        /// read only for stamps above 2.0.0.4.
        /// </summary>
        public virtual String CrusherRecommendedModel
        {
            get
            {
                return crusher_recommended_model;
            }
            set
            {
                if (crusher_recommended_model != value)
                {
                    RaisePropertyChangingEvent("CrusherRecommendedModel");
                    crusher_recommended_model = value;
                    RaisePropertyChangedEvent("CrusherRecommendedModel");
                }
            }
        }


        /// <summary>
        /// Backed by crusher_feeding_method, default CHOKED, with the XML tag FeedingMethod.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher feeding method (Chocked, intermittent).")]
        public virtual String CrusherFeedingMethod
        {
            get
            {
                return crusher_feeding_method;
            }
            set
            {
                if (crusher_feeding_method != value)
                {
                    RaisePropertyChangingEvent("CrusherFeedingMethod");
                    crusher_feeding_method = value;
                    RaisePropertyChangedEvent("CrusherFeedingMethod");
                }
            }
        }

        /// <summary>
        /// Backed by the double selected_closed_side_setting_mm, default 6, which is the last value
        /// in the always-read part of the archive.
        /// </summary>
        [Category("Crusher Parameters")]
        [Description("Crusher closed side setting.")]
        public virtual Double CrusherClosedSideSetting
        {
            get
            {
                return selected_closed_side_setting_mm;
            }
            set
            {
                if (selected_closed_side_setting_mm != value)
                {
                    RaisePropertyChangingEvent("CrusherClosedSideSetting");
                    selected_closed_side_setting_mm = value;
                    RaisePropertyChangedEvent("CrusherClosedSideSetting");
                }
            }
        }

        #endregion // Properties

        #region Private

        /// <summary>
        /// The handler runs only when Deserializing is false and at least one handler is attached.
        /// The name passed in is sent as it stands, so it can differ from the property that called.
        /// </summary>
        void RaisePropertyChangedEvent(string propertyName)
        {
            if (!Deserializing && this.PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// This method mirrors RaisePropertyChangedEvent but is called before the field changes, so
        /// a handler that reads the property here still sees the old value.
        /// </summary>
        void RaisePropertyChangingEvent(string propertyName)
        {
            if (!Deserializing && this.PropertyChanging != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanging(this, e);
            }
        }

        #endregion
    }
}
